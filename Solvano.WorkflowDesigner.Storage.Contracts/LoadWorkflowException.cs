/*
 * An exception for a workflow that fails to load. Besides the usual message and inner exception,
 * it has settable properties for the XAML definition and the designer model involved.
 */
using System;
using System.Runtime.Serialization;

namespace Solvano.WorkflowDesigner.Storage.Contracts
{
	public class LoadWorkflowException : Exception
	{
		private string _XAMLDefinition;
		private IDesignerModel _DesignerModel;

		#region constructors
		public LoadWorkflowException()
			: base()
		{
		}

		public LoadWorkflowException(string message)
			: base(message)
		{
		}

		public LoadWorkflowException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Restores only the base exception state, so XAMLDefinition and DesignerModel stay null
		/// after deserialization.
		/// </summary>
		public LoadWorkflowException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
		public string XAMLDefinition
		{
			get { return _XAMLDefinition; }
			set { _XAMLDefinition = value; }
		}
		public IDesignerModel DesignerModel
		{
			get { return _DesignerModel; }
			set { _DesignerModel = value; }
		}

	}
}
