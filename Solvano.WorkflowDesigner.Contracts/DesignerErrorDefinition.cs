/*
 * Holds one error's message text as a settable string.
 */
namespace Solvano.WorkflowDesigner.Contracts
{
    public class DesignerErrorDefinition
    {
        public string ErrorMessage { get; set; }
    }
}
