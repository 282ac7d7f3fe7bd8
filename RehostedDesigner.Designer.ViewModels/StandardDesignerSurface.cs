using System.Activities.Presentation;
using System.Activities.Presentation.Validation;
using System.Collections.Generic;
using RehostedDesigner.Designer.ViewModels.Contracts;

namespace RehostedDesigner.Designer.ViewModels {
    /// <summary>
    /// Like most of these classes, it's useful to have a wrapper at times to know something's our designer view/surface/wrapper.
    /// </summary>
    public class StandardDesignerSurface : IDesignerSurface {
        private readonly CacheValidationErrorService _cves;

        public StandardDesignerSurface(WorkflowDesigner designer) {
            this.Designer = designer;

            // One cache per designer, so errors from a previously loaded workflow never leak into
            // this one.
            _cves = new CacheValidationErrorService();
            // Must be published on this designer's context before validation runs, or the designer
            // has no service to send its errors to.
            this.Designer.Context.Services.Publish<IValidationErrorService>(_cves);
        }

        /// <summary>
        /// Returns the validation errors cached by the published validation error service
        /// </summary>
        public IList<ValidationErrorInfo> GetLastErrors() {
            return _cves.Errors;
        }

        public WorkflowDesigner Designer { get; set; }
    }
}
