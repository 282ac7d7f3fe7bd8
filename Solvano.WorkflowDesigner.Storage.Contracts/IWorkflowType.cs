/*
 * Ties a workflow type, which also supplies app-tree data, to its toolbox creator service and its
 * storage adapter.
 */
using Solvano.GenericAppTree.Contracts;
using RehostedDesigner.Services.Contracts;

namespace Solvano.WorkflowDesigner.Storage.Contracts
{
	public interface IWorkflowType : IAppTreeDataProvider
	{
		IToolboxCreatorService ToolboxCreatorService { get; }

		IStorageAdapter StorageAdapter { get; }

		string Description { get; }
	}
}
