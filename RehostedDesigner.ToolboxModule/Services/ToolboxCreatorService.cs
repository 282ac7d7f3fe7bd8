namespace RehostedDesigner.Services
{
    using System;
    using System.Activities.Presentation.Toolbox;
    using System.Activities.Statements;
    using System.Collections.Generic;
    using RehostedDesigner.Services.Contracts;

    /// <summary>
    /// Toolbox of the built-in activities, grouped in the standard categories.
    /// </summary>
    public class ToolboxCreatorService : IToolboxCreatorService
    {
        public virtual IEnumerable<ToolboxCategory> GetToolboxCategories()
        {
            // A new list on every call, so a caller may add its own categories to it.
            return new List<ToolboxCategory>
            {
                CreateCategory("Control Flow", typeof(Sequence), typeof(If), typeof(While), typeof(DoWhile), typeof(Parallel), typeof(Pick)),
                CreateCategory("Flowchart", typeof(Flowchart), typeof(FlowDecision)),
                CreateCategory("Primitives", typeof(Assign), typeof(Delay), typeof(InvokeMethod), typeof(WriteLine)),
                CreateCategory("Error Handling", typeof(TryCatch), typeof(Throw), typeof(Rethrow)),
            };
        }

        private static ToolboxCategory CreateCategory(string name, params Type[] activityTypes)
        {
            var category = new ToolboxCategory(name);
            foreach (var activityType in activityTypes)
                category.Tools.Add(new ToolboxItemWrapper(activityType));

            return category;
        }
    }
}
