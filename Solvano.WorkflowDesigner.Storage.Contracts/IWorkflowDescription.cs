/*
 * Describes a stored workflow by name and description, identified by a read-only key.
 */
namespace Solvano.WorkflowDesigner.Storage.Contracts
{
	public interface IWorkflowDescription
	{
		string WorkflowName { get; set; }

		string Description { get; set; }

		object Key { get; }
	}
}
