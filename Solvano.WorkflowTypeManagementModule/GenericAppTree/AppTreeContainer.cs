namespace Solvano.GenericAppTree
{
    using System;

    /// <summary>
    /// The root of the app tree, which reports every node that has just been selected.
    /// </summary>
    public class AppTreeContainer : AppTreeNode
    {
        public AppTreeContainer()
            : base(null, null, null)
        {
        }

        public event Action<AppTreeNode> SelectionChanged;

        internal void On_SelectionChanged(AppTreeNode node)
        {
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(node);
            }
        }
    }
}
