using Microsoft.Practices.Unity;
using RehostedDesigner.ToolboxModule.Contracts;
using System.Windows.Threading;
using RehostedDesigner.Services.Contracts;
using System.Activities.Presentation.Toolbox;
using System.Linq;

namespace RehostedDesigner.ToolboxModule
{
    using System;

    /// <summary>
    /// Class implements the view model for the standard toolbox. It contains the command to load the
    /// toolbox elements. These elements are made available by the normal toolbox service.
    /// </summary>
    public class StandardToolboxViewModel : IToolboxViewModel
    {
        ToolboxControl _toolBox;

        /// <summary>
        /// Control on the GUI side.
        /// </summary>
        public ToolboxControl ToolBox
        {
            get { return _toolBox; }
            private set { _toolBox = value; }
        }

        /// <summary>
        /// Main ctor.
        /// </summary>
        /// <param name="container"></param>
        public StandardToolboxViewModel(IUnityContainer container)
        {
            ToolBox = new ToolboxControl();

            //If the container already has a toolbox service, resolve it and load the toolbox elements
            if (container.IsRegistered<IToolboxCreatorService>())
            {
                // Field initializers run before this body, so _dispatcher is already set when the
                // reload is queued.
                this.ReloadToolboxIcons(container.Resolve<IToolboxCreatorService>());
            }
        }

        /// <summary>
        /// Loads the toolbox items from the toolbox service into the view.
        /// </summary>
        /// <param name="toolboxService">The toolbox service</param>
        public void ReloadToolboxIcons(IToolboxCreatorService toolboxService)
        {
            var categories = toolboxService.GetToolboxCategories();
            // The categories are fetched on the calling thread, but the control's collection is
            // changed only on the stored dispatcher's thread. BeginInvoke returns at once, so the
            // list is updated after this method returns.
            _dispatcher.BeginInvoke(new Action( () =>
                {
                    ToolBox.Categories.Clear();
                    // Clearing first means a repeated reload replaces the categories instead of
                    // duplicating them.
                    categories.ToList().ForEach(cat => ToolBox.Categories.Add(cat));
                }));
        }

        /// <summary>
        /// Stores the dispatcher of the UI thread for use in double dispatch operations.
        /// </summary>
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
    }
}
