namespace Solvano.WorkflowTypeManagementModule
{
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// Puts the menu item that opens the workflow type dialog into the main window's menu.
    /// </summary>
    public class WorkflowTypeDialogModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _container;

        public WorkflowTypeDialogModule(IRegionManager regionManager, IUnityContainer container)
        {
            _regionManager = regionManager;
            _container = container;
        }

        public void Initialize()
        {
            var item = new MenuItem { Header = "Workflows..." };
            // Each opening gets a new dialog with a new view model from the container.
            item.Click += (sender, e) =>
            {
                var dialog = _container.Resolve<WorkflowTypeDialog>();
                dialog.Owner = Application.Current.MainWindow;
                dialog.ShowDialog();
            };

            _regionManager.RegisterViewWithRegion("StorageRegion", () => item);
        }
    }
}
