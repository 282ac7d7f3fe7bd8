/*
 * Extends the designer toolbox with activities loaded at runtime: the base service's standard
 * categories are kept, and one extra category holding the executable activities is appended.
 */
using System.Collections.Generic;
using System.Linq;
using RehostedDesigner.Services;
using System.Activities.Presentation.Toolbox;
using Solvano.WorkflowDesigner.Storage.Contracts;

namespace Solvano.ActivityWorkflowType
{
    public class ToolboxCreatorServiceWithCustomActivities : ToolboxCreatorService
    {
        
        private ActivityStorageAdapter activityStorageAdapter;
        
        public ToolboxCreatorServiceWithCustomActivities(ActivityStorageAdapter activityStorageAdapter) 
        {
            this.activityStorageAdapter = activityStorageAdapter;
        }

        public override IEnumerable<ToolboxCategory> GetToolboxCategories()
        {
            // A new loader runs on every call, so the custom category reflects the activities
            // found at that moment.
            var activityLoader = new CompiledActivityLoader();
            activityLoader.LoadActivities(true);

            //Standard tools first, then our custom activities in their own category
            var result = base.GetToolboxCategories().ToList();
            var customActivities = new ToolboxCategory("Custom Activities");
            // Each entry's value becomes the tool and its key the display name.
            foreach (var item in activityLoader.GetExecutableActivities())
                customActivities.Tools.Add(new ToolboxItemWrapper(item.Value, item.Key));

            result.Add(customActivities);

            return result;
        }
    }
}
