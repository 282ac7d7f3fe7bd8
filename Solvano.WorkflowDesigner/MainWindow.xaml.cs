namespace Solvano.WorkflowDesigner
{
    using System;
    using System.Windows;
    using Solvano.WorkflowDesigner.Storage.Contracts;

    /// <summary>
    /// The shell: the regions the modules fill, the status bar, the error popup, and a property
    /// grid of the open workflow's own properties.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(WorkflowStorageData storageData)
        {
            InitializeComponent();

            // The model changes on worker threads; the grid is a control of this thread.
            storageData.PropertyChanged += (sender, e) => Dispatcher.BeginInvoke(new Action(() =>
                workflowProperties.SelectedObject = storageData.DesignerModel == null ? null : storageData.DesignerModel.PropertyObject));
        }
    }
}
