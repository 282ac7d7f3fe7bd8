using System;
using Solvano.WorkflowDesigner.Storage.Contracts;

namespace Solvano.ActivityWorkflowType
{
    /// <summary>
    /// Simple workflow description whose key is fixed at construction and cannot be null.
    /// </summary>
    public class WorkflowDescription : IWorkflowDescription
    {
      
        private string workflowName;
      
        private string description;

        private object key;

        public WorkflowDescription(object key)
        {
            // Rejecting null here keeps Key non-null for the object's whole life, since its setter
            // is private.
            if (key == null)
                throw new ArgumentNullException("key");

            Key = key;
        }

        /// <summary>
        /// Name of the workflow. 
        /// </summary>
        public string WorkflowName
        {
            get { return workflowName; }
            set { workflowName = value; }
        }

        /// <summary>
        /// Description of the Workflow
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Key of the workflow. You pass it at instantiation.
        /// </summary>
        public object Key
        {
            get { return key; }
            // Private so the key can only be set once, through the constructor.
            private set { key = value; }
        }
    }
}
