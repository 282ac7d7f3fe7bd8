/*
 * A property-inspector control that binds to the designer view model passed to its constructor,
 * then sets the dispatcher thread's culture, its UI culture and the control's XAML language to the
 * thread's current culture name.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using RehostedDesigner.Designer.ViewModels.Contracts;

namespace RehostedDesigner.Designer.PropertyInspectorViewModule
{
    public partial class StandardPropertyInspectorView : UserControl
    {
        public StandardPropertyInspectorView(IDesignerViewModel designerViewModel)
        {
            InitializeComponent();
            DataContext = designerViewModel;

            // Setting Language matters because WPF bindings format numbers and dates by the
            // element's language, not by the thread's culture.
            var cultureName = Dispatcher.Thread.CurrentCulture.Name;
            Dispatcher.Thread.CurrentCulture = CultureInfo.GetCultureInfo(cultureName);
            Dispatcher.Thread.CurrentUICulture = CultureInfo.GetCultureInfo(cultureName);
            Language = XmlLanguage.GetLanguage(cultureName);
        }
    }
}
