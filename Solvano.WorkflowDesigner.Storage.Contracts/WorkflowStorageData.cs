/*
 * Holds a designer model and its workflow type, and raises PropertyChanged with the property's
 * name each time either setter runs.
 */
using System.ComponentModel;

namespace Solvano.WorkflowDesigner.Storage.Contracts
{
	public class WorkflowStorageData : INotifyPropertyChanged
	{
		private IDesignerModel designerModel;
		private IWorkflowType workflowType;
		public IDesignerModel DesignerModel
		{
			get { return designerModel; }
			// Raises the event even when the new value equals the current one.
			set
			{
				designerModel = value;
				On_PropertyChanged("DesignerModel");
			}
		}
		public IWorkflowType WorkflowType
		{
			get { return workflowType; }
			set
			{
				workflowType = value;
				On_PropertyChanged("WorkflowType");
			}
		}

		/// <summary>
		/// Does nothing when no handler is subscribed.
		/// </summary>
		private void On_PropertyChanged(string name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

	}
}
