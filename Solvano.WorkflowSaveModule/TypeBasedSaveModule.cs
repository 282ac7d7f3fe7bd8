/*
 * Loads a menu item from a XAML resource dictionary, binds it to the injected view model and
 * registers it with a named region when the module initializes.
 */
using System;
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;

namespace Solvano.WorkflowSaveModule
{
    public class TypeBasedSaveModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly object _dataContext;

        /// <summary>
        /// Unity supplies dataContext from its registration named WorkflowSaveViewModel.
        /// </summary>
        public TypeBasedSaveModule(IRegionManager regionManager, [Dependency("WorkflowSaveViewModel")] object dataContext)
        {
            _regionManager = regionManager;
            _dataContext = dataContext;
        }

        public void Initialize()
        {
            var menuItems = new ResourceDictionary {Source = new Uri("/Solvano.WorkflowSaveModule;component/MenuItems.xaml", UriKind.RelativeOrAbsolute)};
            // The cast throws if the saveItem entry is not a MenuItem.
            var item = (System.Windows.Controls.MenuItem)menuItems["saveItem"];
            item.DataContext = _dataContext;

            // The factory returns the same item instance on every call.
            _regionManager.RegisterViewWithRegion("StorageRegion", () => item);
        }
    }
}
