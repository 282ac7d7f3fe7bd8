namespace Solvano.WorkflowDesigner.Storage.Contracts
{
	public interface IDesignerModel
	{
		/// <summary>
		/// Key can change through ApplyKey; HasKeyChanged tells whether an update is pending.
		/// </summary>
		object Key { get; }
		bool HasKeyChanged { get; }

		object RootActivity { get; set; }
		object PropertyObject { get; set; }

		/// <summary>
		/// Applies updated key, and returns the current model.
		/// </summary>
		IDesignerModel ApplyKey();
	}
}
