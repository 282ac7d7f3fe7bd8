// Stands in for Prism's IRegionManager (Microsoft.Practices.Prism), which no registry here serves.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }
}
