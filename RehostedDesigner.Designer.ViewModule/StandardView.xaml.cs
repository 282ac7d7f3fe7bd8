/*
 * Builds the designer control, binds it to the given view model and aligns the dispatcher thread's
 * culture with the control's language, so values shown through bindings use that culture.
 */
namespace RehostedDesigner.Designer.ViewModule
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using RehostedDesigner.Designer.ViewModels.Contracts;

    /// <summary>
    /// Interaction logic for StandardView.xaml
    /// </summary>
    public partial class StandardView : UserControl
    {
        public StandardView(IDesignerViewModel designerViewModel)
        {
            InitializeComponent();

            DataContext = designerViewModel;

            // GetCultureInfo returns a cached read-only culture for the same name, and setting
            // Language makes bindings format with it rather than WPF's default en-US.
            var culture = this.Dispatcher.Thread.CurrentCulture.Name;
            this.Dispatcher.Thread.CurrentCulture = CultureInfo.GetCultureInfo(culture);
            this.Dispatcher.Thread.CurrentUICulture = CultureInfo.GetCultureInfo(culture);
            this.Language = XmlLanguage.GetLanguage(culture); 
        }
    }
}
