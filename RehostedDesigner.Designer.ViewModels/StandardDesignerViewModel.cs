using System;
using System.Activities.Core.Presentation;
using System.Activities.Presentation;
using System.ComponentModel;
using System.Windows.Threading;
using RehostedDesigner.Designer.ViewModels.Contracts;
using RehostedDesigner.LoadErrorHandling;

namespace RehostedDesigner.Designer.ViewModels {
	/// <summary>
	/// This class also (as well as StandardDesignerSurface) wraps the designer object - but it also provides
	/// a means of refreshing the view when a new workflow is loaded.  
	/// </summary>
	public class StandardDesignerViewModel : 
		INotifyPropertyChanged, //to get the View to notice updates
		ILoadErrorDesignerViewModel, 
		IDesignerViewModel {

		/// <summary>
		/// In ReloadDesigner() and ReloadError(), two different surfaces can get assigned here -
		/// one being StandardDesignerSurface (basically the designer plus some metadata), and the other
		/// being LoadErrorDesignerSurface - a rudimentary way of exposing some error information on load.
		/// Each assignment is followed by a change notification for "CurrentSurface", which lets the view refresh.
		/// </summary>
		public object CurrentSurface { get; private set; }

		/// <summary>
		/// Captured on the thread that constructs the view model, which is expected to be the UI
		/// thread that owns the view.
		/// </summary>
		private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

		public StandardDesignerViewModel() {
			// The view always has a surface to bind to, never null, before anything loads.
			CurrentSurface = new EmptyDesignerSurface();
		}

		/// <summary>
		/// View subscribes to this event so that it can pick up the CurrentSurface updates
		/// </summary>
		public event Action SurfaceChanged;

		/// <summary>
		/// Raises the property change for CurrentSurface as well as SurfaceChanged, so that a view bound
		/// to CurrentSurface re-draws itself.
		/// </summary>
		private void OnSurfaceChanged() {
			OnPropertyChanged("CurrentSurface"); //let the view know to refresh itself, since CurrentSurface changed
			// Checked so a change with no subscribed view is ignored instead of throwing.
			if (SurfaceChanged != null)
				SurfaceChanged();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Process of changing property "CurrentSurface" triggers updating View object.
		/// </summary>
		/// <param name="name">Name of property changing.</param>
		private void OnPropertyChanged(string name) {
			// Copied to a local so a handler removed on another thread between the check and the
			// call cannot cause a null call.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// Given the content that failed to load, create an error wrapper and notify anything waiting.
		/// </summary>
		/// <param name="xaml">Content that failed to load</param>
		public void ReloadError(string xaml) {
			CurrentSurface = new LoadErrorDesignerSurface(xaml);
			// Raised through the dispatcher so the view is notified on its own thread, whichever
			// thread reported the error.
			_dispatcher.Invoke(new Action(OnSurfaceChanged));
		}

		public void ReloadDesigner(object root) {
			WorkflowDesigner designer = null;
			// WorkflowDesigner is a WPF object and must be created on the dispatcher's thread;
			// Invoke blocks, so designer is set before the next line.
			_dispatcher.Invoke(new Action(() =>	designer = ReloadDesignerSTA(root)));
			// Wrapping here publishes a fresh validation error cache on the new designer's
			// context.
			CurrentSurface = new StandardDesignerSurface(designer);
			_dispatcher.Invoke(new Action(OnSurfaceChanged));
		}

		/// <summary>
		/// Set up a new designer, register the designer metadata and load the given root object.
		/// </summary>
		private WorkflowDesigner ReloadDesignerSTA(object root) {
			var designer = new WorkflowDesigner();
			// Registers the built-in activity designers; without it the loaded activities would
			// lack their designers.
			new DesignerMetadata().Register();
			designer.Load(root);
			return designer;
		}
	}
}
