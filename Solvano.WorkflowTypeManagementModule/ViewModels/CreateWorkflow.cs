/*
 * Creates a new workflow of a chosen type on a background task. The type's toolbox is reloaded
 * first, and only if that succeeds is a fresh designer model made, stored in the shared
 * WorkflowStorageData and shown in the designer. Each outcome is posted as status text between
 * BeginProgress and EndProgress, and errors reach the user through On_DisplayErrors.
 */
namespace Solvano.WorkflowTypeManagementModule.ViewModels
{
    using System.Threading.Tasks;
    using System;
    using System.Windows;
    using System.Diagnostics;
    using Solvano.WorkflowDesigner.Contracts;
    using Solvano.WorkflowDesigner.Storage.Contracts;
    using RehostedDesigner.Designer.ViewModels.Contracts;

    public class CreateWorkflow
    {
        IMainViewModel mainViewModel;
        WorkflowStorageData storageData;
        ReloadToolbox reloadToolbox;
        IDesignerViewModel designerViewModel;

        public CreateWorkflow(IMainViewModel mainViewModel, WorkflowStorageData storageData, ReloadToolbox reloadToolbox,
            IDesignerViewModel designerViewModel)
        {
            this.mainViewModel = mainViewModel;
            this.storageData = storageData;
            this.reloadToolbox = reloadToolbox;
            this.designerViewModel = designerViewModel;
        }

        public void New(IWorkflowType type)
        {
            // The work runs on a new Task, so New returns at once and the calls on mainViewModel
            // happen off the calling thread. Create runs only when LoadToolbox returned true.
            Task loader = new Task(() =>
            {
                mainViewModel.PostStatus("Creating new workflow ...");
                mainViewModel.BeginProgress();

                if (!this.reloadToolbox.LoadToolbox(type)) { 
                    mainViewModel.PostStatus("Load Toolbox failed");
                }
                else if (!this.Create(type))
                {
                    mainViewModel.PostStatus("Create failed");
                }
                else
                {
                    mainViewModel.PostStatus("Create succeded");
                }

                mainViewModel.EndProgress();
            });

            loader.Start();
        }

        /// <summary>
        /// Returns true once the new model is stored and the designer is reloaded. Every exception
        /// is caught, shown as one error entry and traced, so the caller only ever sees false.
        /// </summary>
        bool Create(IWorkflowType type)
        {
            try
            {
                // The model is created before the type is stored, so if creation throws,
                // storageData keeps the previous type with the previous model.
                storageData.DesignerModel = type.StorageAdapter.CreateNewDesignerModel();
                // We keep typeof last created workflow for save
                storageData.WorkflowType = type;

                // If ReloadDesigner throws, storageData already holds the new model and type even
                // though Create returns false.
                designerViewModel.ReloadDesigner(storageData.DesignerModel.RootActivity);

                return true;
            }
            catch (ApplicationException ex)
            {
                // An ApplicationException's message is shown to the user. Any other exception
                // shows only a fixed internal error text, and the details go to the trace.
                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                { new DesignerErrorDefinition()
                    { ErrorMessage = "Create error: " + ex.Message } });

                Trace.TraceError(ex.ToString());

                return false;
            }
            catch (Exception ex)
            {
                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                { 
                    new DesignerErrorDefinition() { ErrorMessage = "Create error: Internal error" } 
                });

                Trace.TraceError(ex.ToString());

                return false;
            }
        }
    }
}
