using System.Activities.Presentation;
using System.Activities.Presentation.Validation;
using System.Collections.Generic;

namespace RehostedDesigner.Designer.ViewModels.Contracts {
	/// <summary>
	/// A loaded designer together with the validation errors it last reported.
	/// </summary>
	public interface IDesignerSurface {
		WorkflowDesigner Designer { get; }

		IList<ValidationErrorInfo> GetLastErrors();
	}
}
