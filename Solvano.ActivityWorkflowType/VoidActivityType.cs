/*
 * Defines the workflow type for reusable activity modules without a return value, with fixed name,
 * path and description text. The constructor wires its services once: a single storage adapter
 * backs the StorageAdapter property and is also passed to the custom toolbox service, so both
 * refer to the same instance.
 */
using Solvano.WorkflowDesigner.Storage.Contracts;
using System.Linq;
using System.Drawing;
using System.Windows;
using Solvano.GenericAppTree.Contracts;
using RehostedDesigner.Services.Contracts;
using RehostedDesigner.Services;

namespace Solvano.ActivityWorkflowType
{
    internal class VoidActivityType : IWorkflowType, IAppTreeDataProvider
    {
        public VoidActivityType()
        {
            // Created once and shared, so the toolbox service and the StorageAdapter property hold
            // the same adapter.
            var storageAdapter = new ActivityStorageAdapter();
            this.ToolboxCreatorService = new ToolboxCreatorServiceWithCustomActivities(storageAdapter);
            this.StorageAdapter = storageAdapter;
        }
        #region IWorkflowType Members

        public IToolboxCreatorService ToolboxCreatorService
        {
            get;
            // Private setters mean both services are fixed after construction.
            private set;
        }
        public IStorageAdapter StorageAdapter
        {
            get;
            private set;
        }
        public string Description
        {
            //Description of what it does
            get { return "This template does not create a workflow, but an activity-module, that can be reused in other workflows or activities. The activities you create with this template can normally be found in the toolbox after you loaded or created another workflow or activity, if supported by the concerning workflow type. It is possible to define arguments that you can pass into this activity or return from the activity, but there is no pre-defined return value"; }
        }

        public Bitmap Icon
        {
            // No icon is supplied; callers get null.
            get { return null; }
        }

        public string Name
        {
            get { return "Activity without return value"; }
        }

        public string Path
        {
            get { return "Standard"; }
        }

        public bool CanBeDisplayed
        {
            get { return true; }//Should activities be displayed in the AppTree?
        }

        #endregion

        
    }
    
    
}
