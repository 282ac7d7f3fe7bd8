namespace RehostedDesigner.LoadErrorHandling {
	/// <summary>
	/// The surface shown in place of a designer when a definition failed to load.
	/// </summary>
	public interface ILoadErrorDesignerSurface {
		string XAML { get; }
	}
}
