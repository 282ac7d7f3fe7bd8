/*
 * Prism module whose Initialize registers the injected StandardView with the region named
 * DesignerViewRegion, so that region displays this single view instance.
 */
namespace RehostedDesigner.Designer.ViewModule
{
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using System.Windows;

    public class StandardViewModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly StandardView _value;

        public StandardViewModule(IRegionManager regionManager, StandardView value)
        {
            _value = value;
            _regionManager = regionManager;
        }

        #region IModule Members

        public void Initialize()
        {
            // The lambda returns the same stored instance on every call, so the region never
            // receives a fresh view.
            _regionManager.RegisterViewWithRegion("DesignerViewRegion", () => _value);
        }

        #endregion
    }
}
