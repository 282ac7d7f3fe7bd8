namespace RehostedDesigner.Designer.ViewModels {
    /// <summary>
    ///     A well-named wrapper for StandardDesignerViewModel's default displayed
    ///     surface. Where there isn't anything loaded yet so just a string.
    /// </summary>
    public class EmptyDesignerSurface {

        public string AlternativeText {
            // Fixed text shown before any workflow has been opened or created.
            get { return "No content: Open or create a workflow"; }
        }

    }
}
