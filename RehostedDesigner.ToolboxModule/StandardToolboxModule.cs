/*
 * Prism module that, on Initialize, registers the injected StandardToolboxView with the region
 * named ToolboxRegion so the region manager displays it there.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using RehostedDesigner.ToolboxModule;

namespace RehostedDesigner.ToolboxModule
{
    public class StandardToolboxModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly StandardToolboxView _myView;

        /// <summary>
        /// The ctor for UnityContainer
        /// </summary>
        /// <param name="regionManager"></param>
        /// <param name="myView"></param>
        public StandardToolboxModule(IRegionManager regionManager, StandardToolboxView myView)
        {
            _myView = myView;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            // The lambda returns the constructor-injected view, so each time the region asks for
            // content it gets that same instance.
            _regionManager.RegisterViewWithRegion("ToolboxRegion", () => _myView);
        }
    }
}
