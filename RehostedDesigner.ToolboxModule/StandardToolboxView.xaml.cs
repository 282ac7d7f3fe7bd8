namespace RehostedDesigner.ToolboxModule
{
    using RehostedDesigner.ToolboxModule.Contracts;
    using System.Windows.Controls;

    public partial class StandardToolboxView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the StandardToolboxView class.
        /// </summary>
        /// <param name="viewModel">The view model</param>
        public StandardToolboxView(IToolboxViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;

            // Set the culture so that Resources can be localized.
            string culture = this.Dispatcher.Thread.CurrentCulture.Name;
            // Culture names are reapplied through GetCultureInfo so that both the formatting and
            // resource lookup cultures of the interface thread match the current culture.
            this.Dispatcher.Thread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo(culture);
            this.Dispatcher.Thread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(culture);
            // Without this, WPF bindings format with a default language rather than the thread
            // culture.
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(culture);
        }
    }
}
