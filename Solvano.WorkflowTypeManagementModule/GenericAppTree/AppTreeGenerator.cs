namespace Solvano.GenericAppTree
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solvano.GenericAppTree.Contracts;

    /// <summary>
    /// Builds the app tree: a folder node for each segment of the providers' paths, and a leaf
    /// node under them for each provider that can be displayed.
    /// </summary>
    public class AppTreeGenerator
    {
        public AppTreeContainer Generate(IEnumerable<IAppTreeDataProvider> providers)
        {
            var root = new AppTreeContainer();

            foreach (var provider in providers.Where(item => item.CanBeDisplayed))
            {
                AppTreeNode folder = root;
                foreach (var segment in (provider.Path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var next = folder.Children.FirstOrDefault(node => node.DataContext == null && node.Name == segment);
                    if (next == null)
                    {
                        next = new AppTreeNode(root, segment, null);
                        folder.Children.Add(next);
                    }
                    folder = next;
                }

                folder.Children.Add(new AppTreeNode(root, provider.Name, provider));
            }

            return root;
        }
    }
}
