/*
 * Pairs a designer root, cast to ActivityBuilder wherever it is read, with its ActivityEntity, and
 * takes the model key from the builder's name. ApplyKey records the current key so that
 * HasKeyChanged can report a later rename.
 */
namespace Solvano.ActivityWorkflowType
{
    using System;
    using System.Activities;
    using Solvano.WorkflowDesigner.Storage.Contracts;

    public class DesignerModel : IDesignerModel
    {
        private string originalKey;

        public DesignerModel(object rootActivity, ActivityEntity activityEntity)
        {
            if (activityEntity == null)
                throw new ArgumentNullException("activityEntity");

            this.RootActivity = rootActivity;
            this.ActivityEntity = activityEntity;
        }

        public object Key
        {
            get { return this.RootActivity == null ? null : ((ActivityBuilder)this.RootActivity).Name; }
        }

        public bool HasKeyChanged
        {
            // Before any ApplyKey call the original key is null, so a model with a named root
            // reports a change. A model loaded as "A.B" and renamed "A.C" also reports true.
            get { return (string)this.Key != this.originalKey; }
        }

        public object RootActivity { get; set; }

        public object PropertyObject
        {
            get { return this.ActivityEntity; }
            // Assigning anything other than an ActivityEntity or null throws InvalidCastException.
            set { this.ActivityEntity = (ActivityEntity)value; }
        }

        public ActivityEntity ActivityEntity { get; private set; }

        public IDesignerModel ApplyKey()
        {
            this.originalKey = (string)this.Key;
            return this;
        }
    }
}
