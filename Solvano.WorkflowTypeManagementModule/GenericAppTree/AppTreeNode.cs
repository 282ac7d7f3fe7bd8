namespace Solvano.GenericAppTree
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// A node of the app tree: a folder of its Path, or the leaf of one data provider.
    /// </summary>
    public class AppTreeNode : INotifyPropertyChanged
    {
        readonly AppTreeContainer container;
        bool isSelected;

        public AppTreeNode(AppTreeContainer container, string name, object dataContext)
        {
            this.container = container;
            this.Name = name;
            this.DataContext = dataContext;
            this.Children = new List<AppTreeNode>();
        }

        public string Name { get; private set; }

        public object DataContext { get; private set; }

        public List<AppTreeNode> Children { get; private set; }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected == value) return;
                this.isSelected = value;
                this.On_PropertyChanged("IsSelected");

                // Only a node that has just been selected is handed to the container.
                if (value && this.container != null)
                {
                    this.container.On_SelectionChanged(this);
                }
            }
        }

        void On_PropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
