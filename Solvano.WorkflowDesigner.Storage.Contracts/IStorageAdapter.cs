/*
 * Declares the storage operations for workflows: listing their descriptions and creating, loading
 * by key, saving and deleting designer models.
 */
using System.Collections.Generic;

namespace Solvano.WorkflowDesigner.Storage.Contracts
{
	public interface IStorageAdapter
	{
		IEnumerable<IWorkflowDescription> GetAllWorkflowDescriptions();
		IDesignerModel CreateNewDesignerModel();
		/// <summary>
		/// Tells callers whether CreateNewDesignerModel is available.
		/// </summary>
		bool CanCreateNewDesignerModel { get; }
		IDesignerModel GetDesignerModel(object key);
		bool SaveDesignerModel(IDesignerModel designerModel);
		bool DeleteDesignerModel(object key);
	}
}
