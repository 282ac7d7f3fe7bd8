/*
 * Reloads the designer's toolbox icons from a workflow type's ToolboxCreatorService and turns any
 * failure into a false result plus an error entry. LoadWorkflow and CreateWorkflow use this result
 * as the gate before touching the designer model.
 */
namespace Solvano.WorkflowTypeManagementModule.ViewModels
{
    using System;
    using System.Diagnostics;
    using Solvano.WorkflowDesigner.Storage.Contracts;
    using RehostedDesigner.ToolboxModule.Contracts;
    using Solvano.WorkflowDesigner.Contracts;

    public class ReloadToolbox
    {
        IToolboxViewModel toolboxViewModel;
        IMainViewModel mainViewModel;

        public ReloadToolbox(IMainViewModel mainViewModel, IToolboxViewModel toolboxViewModel)
        {
            this.toolboxViewModel = toolboxViewModel;
            this.mainViewModel = mainViewModel;
        }

        /// <summary>
        /// Returns true only when ReloadToolboxIcons returned without throwing. An
        /// ApplicationException shows its message, any other exception shows a fixed internal error
        /// text, and both are traced in full.
        /// </summary>
        public bool LoadToolbox(IWorkflowType type)
        {
            try
            {
                toolboxViewModel.ReloadToolboxIcons(type.ToolboxCreatorService);
                return true;
            }
            catch (ApplicationException ex)
            {
                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                { 
                    new DesignerErrorDefinition() { ErrorMessage = "Toolbox error: " + ex.Message } 
                });

                Trace.TraceError(ex.ToString());

                return false;
            }
            catch (Exception ex)
            {
                mainViewModel.On_DisplayErrors(new DesignerErrorDefinition[]
                { 
                    new DesignerErrorDefinition() { ErrorMessage = "Toolbox error: internal error" } 
                });

                Trace.TraceError(ex.ToString());

                return false;
            }
        }
    }
}
