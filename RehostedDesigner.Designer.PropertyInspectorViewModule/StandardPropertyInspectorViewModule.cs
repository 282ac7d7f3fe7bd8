/*
 * A Prism module that receives the inspector view through its constructor and, when Initialize
 * runs, registers that view with the designer's property-inspector region.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace RehostedDesigner.Designer.PropertyInspectorViewModule
{
    public class StandardPropertyInspectorViewModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly StandardPropertyInspectorView _value;

        public StandardPropertyInspectorViewModule(IRegionManager regionManager, StandardPropertyInspectorView value)
        {
            _value = value;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            // The lambda returns the one injected instance on every call, so the region gets that
            // same view object each time.
            _regionManager.RegisterViewWithRegion("DesignerPropertyInspectorViewRegion", () => _value);
        }
    }
}
