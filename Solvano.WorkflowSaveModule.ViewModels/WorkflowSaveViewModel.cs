/*
 * Saves the workflow open in the current designer surface through the storage adapter of its
 * workflow type, and reports progress through status messages on the main view model. The save
 * command starts Save on a worker task. Save copies the designer's root activity into the shared
 * storage data, stops if the surface reports errors, and asks for confirmation when a changed key
 * matches an already stored workflow. It then stores the model and deletes the overridden entry.
 * UI work is marshalled through the dispatcher captured at construction.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Activities.Presentation;
using System.Activities.Presentation.Services;
using System.Activities.Presentation.Validation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RehostedDesigner.Designer.ViewModels.Contracts;
using Solvano.WorkflowDesigner.Contracts;

using Solvano.WorkflowDesigner.Storage.Contracts;
using Solvano.WorkflowTypeManagementModule.ViewModels;

namespace Solvano.WorkflowSaveModule.ViewModels
{
	public class WorkflowSaveViewModel
	{
		private readonly IDesignerViewModel _designerViewModel;
		private readonly WorkflowStorageData _storageData;
		private readonly IMainViewModel _mainViewModel;
		private RelayCommand _saveCommand;
		/// <summary>
		/// Taken from the constructing thread, so this view model is expected to be created on the
		/// UI thread that shows the dialog and requeries commands.
		/// </summary>
		private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

		public WorkflowSaveViewModel(IDesignerViewModel designerViewModel, IMainViewModel mainViewModel, WorkflowStorageData storageData)
		{
			_storageData = storageData;
			_mainViewModel = mainViewModel;
			_designerViewModel = designerViewModel;
		}

		public RelayCommand SaveCommand
		{
			get
			{
				// Created once on first access; each execution starts Save on a new Task, and the
				// command is enabled only with a model and an IDesignerSurface as the current
				// surface.
				_saveCommand = _saveCommand ??
					new RelayCommand(obj => new Task(Save).Start(),
						obj => _storageData.DesignerModel != null && _designerViewModel.CurrentSurface is IDesignerSurface);
				return _saveCommand;
			}
		}

		private void Save()
		{
			_mainViewModel.PostStatus("Saving workflow ...");
			var surface = (IDesignerSurface)_designerViewModel.CurrentSurface;
			// Copies the designer's current root activity into the model before validation; these
			// steps sit outside the try, so exceptions here bypass the handlers below.
			_storageData.DesignerModel.RootActivity = surface.Designer.Context.Services.GetService<ModelService>().Root.GetCurrentValue();
			if (!ValidateDesigner(surface)) return;
			try
			{
				IDesignerModel existingData;
				if (!ValidateOverride(out existingData)) return;
				// An InvalidOperationException is not an ApplicationException, so this case
				// reaches the general handler and shows as an internal error.
				if (this._storageData.WorkflowType == null)
					throw new InvalidOperationException("no workflow type");
				// A false result from the adapter is reported as a cancellation, not an error.
				if (_storageData.WorkflowType.StorageAdapter.SaveDesignerModel(_storageData.DesignerModel))
				{
					// The overridden workflow is deleted only once the new one is stored, and not
					// when the save has just replaced it under the same key.
					if (existingData != null && !Equals(existingData.Key, _storageData.DesignerModel.Key))
						_storageData.WorkflowType.StorageAdapter.DeleteDesignerModel(existingData.Key);
					_storageData.DesignerModel.ApplyKey();
					_mainViewModel.PostStatus("Workflow saved");
				}
				else
				{
					_mainViewModel.PostStatus("Save canceled");
				}
			}
			catch (ApplicationException ex)
			{
				_mainViewModel.On_DisplayErrors(new[] { new DesignerErrorDefinition { ErrorMessage = ex.Message } });
				_mainViewModel.PostStatus("Save error");
			}
			catch (Exception ex)
			{
				_mainViewModel.PostStatus("Save error: Internal error");
				Trace.TraceError(ex.Message);
			}
			finally
			{
				// Runs after every return or exception inside the try, so command states are
				// re-evaluated on the UI thread once the worker finishes.
				_dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
			}
		}

		private bool ValidateOverride(out IDesignerModel existingData)
		{
			existingData = null;
			if (_storageData.DesignerModel != null
			   && _storageData.DesignerModel.HasKeyChanged)
			{
				// A stored model is looked up only when the key has changed.
				existingData = _storageData.WorkflowType.StorageAdapter.GetDesignerModel(_storageData.DesignerModel.Key);
				if (existingData != null)
				{
					// Defaults to No, and Invoke is synchronous, so the user's answer is set
					// before it is checked.
					MessageBoxResult result = MessageBoxResult.No;
					_dispatcher.Invoke(new Action(() => result = MessageBox.Show("An existing workflow will be overriden, do you want to continue?", "confirm save", MessageBoxButton.YesNo, MessageBoxImage.Question)));
					if (result == MessageBoxResult.No)
					{
						_dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
						_mainViewModel.PostStatus("Save canceled");
						return false;
					}
				}
			}
			return true;
		}

		private bool ValidateDesigner(IDesignerSurface surface)
		{
			var lastError = surface.GetLastErrors();
			// An empty error list lets the save proceed.
			if (lastError.Count == 0)
				return true;

			_mainViewModel.On_DisplayErrors(lastError.Select(el => new DesignerErrorDefinition { ErrorMessage = el.Message }));

			// Needed here because Save returns before its try/finally when validation fails.
			_dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
			_mainViewModel.PostStatus("Save error");
			return false;
		}
	}
}
