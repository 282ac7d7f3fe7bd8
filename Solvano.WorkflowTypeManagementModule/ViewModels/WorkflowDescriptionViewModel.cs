/*
 * Wraps one stored workflow description for display and editing. It shows a placeholder when the
 * description is empty, offers a shortened form for lists, and reports changes through
 * INotifyPropertyChanged.
 */
namespace Solvano.WorkflowTypeManagementModule.ViewModels
{
    using System;
    using System.ComponentModel;
    using Solvano.WorkflowDesigner.Storage.Contracts;

    public class WorkflowDescriptionViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        readonly IWorkflowDescription _workflowDescription;

        public WorkflowDescriptionViewModel(IWorkflowDescription workflowDescription)
        {
            if (workflowDescription == null)
                throw new ArgumentNullException("workflowDescription");

            _workflowDescription = workflowDescription;
        }
        
        public string Description
        {
            // Null and empty descriptions both read as "No description available", so readers such
            // as ShortDescription and the dialog's search never get null here.
            get { return !string.IsNullOrEmpty(_workflowDescription.Description) ? _workflowDescription.Description : "No description available"; }

            set
            {
                // The comparison uses the stored value, not the placeholder. With a null stored
                // description, setting an empty string still counts as a change and sets
                // DescriptionChanged.
                if (_workflowDescription.Description == value)
                    return;

                DescriptionChanged = true;

                _workflowDescription.Description = value;
                OnPropertyChanged("Description");
                // ShortDescription is derived from Description, so bindings to it are told to
                // refresh too.
                OnPropertyChanged("ShortDescription");
            }
        }

        public string WorkflowName
        { get { return _workflowDescription.WorkflowName; } }

        public string ShortDescription
        {
            get
            {
                // The text is cut to 50 characters, with "..." added only when it was cut; a
                // 60-character text gives 50 characters plus "...", and a 50-character text stays
                // as it is.
                int length = Description.Length < 50 ? Description.Length : 50;

                return Description.Substring(0, length) + (Description.Length > 50 ? "..." : string.Empty);
            }
        }

        public object Key
        { get { return _workflowDescription.Key; } }

        // Inform about the state of workflow description
        public bool DescriptionChanged { get; set;  }
        

        void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
