// Stands in for Prism's RegionManager (Microsoft.Practices.Prism), which no registry here serves.
// A region is an element of the main window marked with the attached property RegionName; a view
// registered with it becomes the content of a ContentControl or an item of an ItemsControl.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Practices.Prism.Regions
{
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager));

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject element, string value)
        {
            element.SetValue(RegionNameProperty, value);
        }

        public void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            var host = FindRegion(Application.Current.MainWindow, regionName);
            var itemsHost = host as ItemsControl;
            if (itemsHost != null)
                itemsHost.Items.Add(getContentDelegate());
            else
                ((ContentControl)host).Content = getContentDelegate();
        }

        private static DependencyObject FindRegion(DependencyObject element, string regionName)
        {
            if (GetRegionName(element) == regionName)
                return element;

            return LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>()
                .Select(child => FindRegion(child, regionName))
                .FirstOrDefault(host => host != null);
        }
    }
}
