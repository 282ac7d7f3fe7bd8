using System.Activities.Presentation.Validation;
using System.Collections.Generic;

namespace RehostedDesigner.Designer.ViewModels
{
    /// <summary>
    /// When a workflow is validated, the designer raises this event with its list of errors.
    /// To handle this event, StandardDesignerSurface publishes this object as an IValidationErrorService,
    /// and this object stores the validation errors. StandardDesignerSurface retrieves them in
    /// GetLastErrors().
    /// </summary>
    public class CacheValidationErrorService : IValidationErrorService {
        public CacheValidationErrorService() {
            // Starts as an empty list so GetLastErrors never returns null before the designer has
            // validated anything.
            this.Errors = new List<ValidationErrorInfo>();
        }

        public void ShowValidationErrors(IList<ValidationErrorInfo> errors) {
            // Keeps the designer's list itself rather than a copy, replacing whatever the previous
            // validation left.
            this.Errors = errors;
        }

        public IList<ValidationErrorInfo> Errors { get; private set; }
    }
}
