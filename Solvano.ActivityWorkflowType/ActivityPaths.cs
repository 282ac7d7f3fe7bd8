using System;
using System.IO;

namespace Solvano.ActivityWorkflowType
{
    /// <summary>
    /// Folders under the application folder, each created when first asked for: ActivitiesFolder
    /// holds the stored activity libraries, LoadedActivitiesFolder the copies that the toolbox
    /// loads.
    /// </summary>
    public static class ActivityPaths
    {
        public static string ActivitiesFolder
        {
            get { return GetFolder("Activities"); }
        }

        public static string LoadedActivitiesFolder
        {
            get { return GetFolder("LoadedActivities"); }
        }

        private static string GetFolder(string name)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
