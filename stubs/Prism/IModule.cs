// Stands in for Prism's IModule (Microsoft.Practices.Prism), which no registry here serves.
namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
