using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Solvano.ActivityWorkflowType
{
    /// <summary>
    /// Loads the stored activity libraries from their copies in
    /// ActivityPaths.LoadedActivitiesFolder and keeps each compiled activity type under its
    /// activity name.
    /// </summary>
    public class CompiledActivityLoader
    {
        private readonly Dictionary<string, Type> activities = new Dictionary<string, Type>();

        public void LoadActivities(bool copyMissing)
        {
            string copyFolder = ActivityPaths.LoadedActivitiesFolder;
            foreach (string file in Directory.GetFiles(ActivityPaths.ActivitiesFolder, "*.dll"))
            {
                // Every save compiles a new assembly name, so a copy named after it is never
                // overwritten while it is loaded.
                string copy = Path.Combine(copyFolder, AssemblyName.GetAssemblyName(file).Name + ".dll");
                if (copyMissing && !File.Exists(copy))
                {
                    File.Copy(file, copy);
                }
                if (!File.Exists(copy))
                {
                    continue;
                }

                Type compiledActivityType = Assembly.LoadFrom(copy).GetType("DynamicActivities.CompiledActivity", false);
                if (compiledActivityType == null || !typeof(ICompiledActivity).IsAssignableFrom(compiledActivityType))
                {
                    continue;
                }
                ICompiledActivity instance = (ICompiledActivity)Activator.CreateInstance(compiledActivityType);
                activities[instance.ActivityName] = compiledActivityType;
            }
        }

        /// <summary>
        /// Pairs of activity name and compiled activity type.
        /// </summary>
        public IEnumerable<KeyValuePair<string, Type>> GetExecutableActivities()
        {
            return activities;
        }
    }
}
