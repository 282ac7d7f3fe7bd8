namespace RehostedDesigner.LoadErrorHandling {
	/// <summary>
	/// A designer view model that can show a definition that failed to load.
	/// </summary>
	public interface ILoadErrorDesignerViewModel {
		void ReloadError(string xaml);
	}
}
