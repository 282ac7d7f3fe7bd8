/*
 * Loads a stored workflow by key on a background task, in the same way as the create path. The
 * type's toolbox is reloaded, then the designer model is fetched through the type's
 * StorageAdapter, kept in the shared WorkflowStorageData and shown in the designer. A
 * LoadWorkflowException takes a separate path: when the designer view model supports it, the
 * faulty XAML is shown in an error view and the load still counts as a success. Results are posted
 * as status text and errors go to On_DisplayErrors.
 */
namespace Solvano.WorkflowTypeManagementModule.ViewModels
{
    using System;
    using System.Windows;
    using System.Threading.Tasks;
    using System.Diagnostics;
    using Solvano.WorkflowDesigner.Contracts;
    using Solvano.WorkflowDesigner.Storage.Contracts;
    using RehostedDesigner.LoadErrorHandling;
    using RehostedDesigner.Designer.ViewModels.Contracts;

    public class LoadWorkflow
    {
        ReloadToolbox reloadToolbox;
        IMainViewModel mainViewModel;
        WorkflowStorageData storageData;
        IDesignerViewModel designerViewModel;

        public LoadWorkflow(IMainViewModel mainViewModel, WorkflowStorageData storageData, IDesignerViewModel designerViewModel,
            ReloadToolbox reloadToolbox)
        {
            this.reloadToolbox = reloadToolbox;
            this.mainViewModel = mainViewModel;
            this.storageData = storageData;
            this.designerViewModel = designerViewModel;
        }

        public void Load(IWorkflowType type, object key)
        {
            // Load returns as soon as the task starts. LoadDesignerModel runs only when the
            // toolbox loaded, and EndProgress runs after each of the three outcomes.
            Task loader = new Task(() =>
            {
                mainViewModel.PostStatus("Loading ...");
                mainViewModel.BeginProgress();

                if (!this.reloadToolbox.LoadToolbox(type))
                {
                    mainViewModel.PostStatus("Load Toolbox failed");
                }
                else if (!this.LoadDesignerModel(type, key))
                {
                    mainViewModel.PostStatus("Load failed");
                }
                else
                {
                    mainViewModel.PostStatus("Load succeded");
                }

                mainViewModel.EndProgress();
            });

            loader.Start();
        }

        /// <summary>
        /// Handles a model whose XAML could not be loaded. The error view gets
        /// loadEx.XAMLDefinition, storageData takes loadEx.DesignerModel, and true is returned, so
        /// Load reports success. Without ILoadErrorDesignerViewModel support it only shows "Invalid
        /// xaml" and returns false.
        /// </summary>
        bool LoadErrorDesignerModel(LoadWorkflowException loadEx)
        {
            if (!(this.designerViewModel is ILoadErrorDesignerViewModel))
            {
                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                { 
                    new DesignerErrorDefinition() { ErrorMessage = "Invalid xaml" } 
                });

                return false;
            }

            try
            {
                ((ILoadErrorDesignerViewModel)this.designerViewModel).ReloadError(loadEx.XAMLDefinition);
                // The model is stored only after ReloadError returned, so a failing error view
                // leaves the previous model in storageData.
                this.storageData.DesignerModel = loadEx.DesignerModel;

                return true;
            }
            catch (ApplicationException ex)
            {
                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                { 
                    new DesignerErrorDefinition() { ErrorMessage = "Load invalid xaml error: " + ex.Message } 
                });

                Trace.TraceError(ex.Message);

                return false;
            }
            catch (Exception ex)
            {
                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                { 
                    new DesignerErrorDefinition() { ErrorMessage = "Load invalid xaml error: internal error" } 
                });

                Trace.TraceError(ex.Message);

                return false;
            }
        }

        bool LoadDesignerModel(IWorkflowType type, object key)
        {
            try
            {
                // We keep typeof last created or loaded workflow for save
                this.storageData.WorkflowType = type;
                // A null result is stored as well. It is then reported as "Nothing to load" and
                // false is returned without reloading the designer.
                this.storageData.DesignerModel = type.StorageAdapter.GetDesignerModel(key);

                if (this.storageData.DesignerModel != null)
                {
                    this.designerViewModel.ReloadDesigner(this.storageData.DesignerModel.RootActivity);
                    return true;
                }

                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                { 
                    new DesignerErrorDefinition() { ErrorMessage = "Load error: Nothing to load" } 
                });

                return false;
            }
            catch (LoadWorkflowException ex)
            {
                // A LoadWorkflowException is caught first and hands the outcome to
                // LoadErrorDesignerModel, whose result becomes this method's result.
                return LoadErrorDesignerModel(ex);
            }
            catch (ApplicationException ex)
            {
                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                { 
                    new DesignerErrorDefinition() { ErrorMessage = "Load error: " + ex.Message } 
                });

                Trace.TraceError(ex.ToString());

                return false;
            }
            catch (Exception ex)
            {
                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                {
                    new DesignerErrorDefinition() { ErrorMessage = "Load error: internal error" } 
                });

                Trace.TraceError(ex.ToString());

                return false;
            }
        }
    }
}
