/*
 * Declares view-model calls to begin and end progress, post a status message, and show a sequence
 * of error definitions.
 */
using System.Collections.Generic;
using System.Security;

namespace Solvano.WorkflowDesigner.Contracts
{
    public interface IMainViewModel
    {
        void BeginProgress();
        void EndProgress();

        void PostStatus(string message);
        void On_DisplayErrors(IEnumerable<DesignerErrorDefinition> errors);
    }
}
