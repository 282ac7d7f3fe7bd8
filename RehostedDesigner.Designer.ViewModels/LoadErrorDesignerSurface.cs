using RehostedDesigner.LoadErrorHandling;

namespace RehostedDesigner.Designer.ViewModels {
    /// <summary>
    /// This object is exposed when a load error occurs.
    /// </summary>
    public class LoadErrorDesignerSurface : ILoadErrorDesignerSurface {
        /// <summary>
        /// Store the XAML that caused the error so that we can nicely display it
        /// </summary>
        public LoadErrorDesignerSurface(string xaml) {
            // Kept as given, even when null or empty, since it is the text that failed to load.
            XAML = xaml;
        }

        public string XAML { get; set; }

        public string AlternativeText {
            // Fixed text shown alongside the stored XAML.
            get { return "Load error, workflow could not be displayed"; }
        }
    }
}
