namespace RehostedDesigner.Designer.ViewModels.Contracts {
	/// <summary>
	/// The designer's view model: the surface on show and the means to load a new root into it.
	/// </summary>
	public interface IDesignerViewModel {
		object CurrentSurface { get; }

		void ReloadDesigner(object root);
	}
}
