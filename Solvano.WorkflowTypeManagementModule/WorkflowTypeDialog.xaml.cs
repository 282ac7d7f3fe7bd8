namespace Solvano.WorkflowTypeManagementModule
{
    using System.Windows;
    using Solvano.WorkflowTypeManagementModule.ViewModels;

    /// <summary>
    /// The dialog of workflow types and their stored workflows; it closes when its view model sets
    /// DialogResult.
    /// </summary>
    public partial class WorkflowTypeDialog : Window
    {
        public WorkflowTypeDialog(WorkflowTypeDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "DialogResult")
                {
                    DialogResult = viewModel.DialogResult;
                }
            };
        }
    }
}
