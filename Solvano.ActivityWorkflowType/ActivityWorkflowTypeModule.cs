using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Unity;
using Solvano.WorkflowDesigner.Storage.Contracts;

namespace Solvano.ActivityWorkflowType
{
    /// <summary>
    /// Registers the activity workflow type. Initialize runs on the UI thread, whose dispatcher
    /// the type's storage adapter captures.
    /// </summary>
    public class ActivityWorkflowTypeModule : IModule
    {
        private readonly IUnityContainer _container;

        public ActivityWorkflowTypeModule(IUnityContainer container)
        {
            _container = container;
        }

        public void Initialize()
        {
            // Named, because ResolveAll returns only named registrations.
            _container.RegisterInstance<IWorkflowType>("VoidActivityType", new VoidActivityType());
        }
    }
}
