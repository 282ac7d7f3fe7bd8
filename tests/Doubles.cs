// Doubles for the WPF and System.Activities ends, which do not load under Mono. The toolbox
// service stays null: any class implementing IToolboxCreatorService names ToolboxCategory.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using RehostedDesigner.Designer.ViewModels.Contracts;
using RehostedDesigner.LoadErrorHandling;
using RehostedDesigner.Services.Contracts;
using RehostedDesigner.ToolboxModule.Contracts;
using Solvano.WorkflowDesigner.Contracts;
using Solvano.WorkflowDesigner.Storage.Contracts;

namespace Solvano.WorkflowDesigner.Tests
{
    /// <summary>
    /// Records every status and error message and sets Ended when a job ends. The lists are filled
    /// under a lock because posts may come from a thread other than the test's.
    /// </summary>
    class MainViewModelDouble : IMainViewModel
    {
        public readonly List<string> Statuses = new List<string>();
        public readonly List<string> Errors = new List<string>();
        /// <summary>
        /// Ended is never reset, so a test can only wait for the first EndProgress of its instance.
        /// </summary>
        public readonly ManualResetEventSlim Ended = new ManualResetEventSlim();

        public void BeginProgress() { }

        public void EndProgress() { Ended.Set(); }

        public void PostStatus(string message) { lock (Statuses) Statuses.Add(message); }

        /// <summary>
        /// Keeps only each error's message, in the order the errors were given.
        /// </summary>
        public void On_DisplayErrors(IEnumerable<DesignerErrorDefinition> errors)
        {
            foreach (var error in errors)
                lock (Errors) Errors.Add(error.ErrorMessage);
        }
    }

    /// <summary>
    /// Records every root loaded and the last error XAML. CurrentSurface can be set so that a test
    /// chooses which surface is on show.
    /// </summary>
    class DesignerDouble : IDesignerViewModel, ILoadErrorDesignerViewModel
    {
        public readonly List<object> Roots = new List<object>();
        public string ErrorXaml;

        public object CurrentSurface { get; set; }

        public void ReloadDesigner(object root) { Roots.Add(root); }

        public void ReloadError(string xaml) { ErrorXaml = xaml; }
    }

    class ToolboxDouble : IToolboxViewModel
    {
        public readonly List<IToolboxCreatorService> Services = new List<IToolboxCreatorService>();
        public Exception Failure;

        /// <summary>
        /// When Failure is set, it is thrown before anything is recorded, so a failed reload leaves
        /// Services empty.
        /// </summary>
        public void ReloadToolboxIcons(IToolboxCreatorService toolboxService)
        {
            if (Failure != null) throw Failure;
            Services.Add(toolboxService);
        }
    }

    /// <summary>
    /// A model whose key never changes: Key is null and ApplyKey returns the same instance.
    /// </summary>
    class ModelDouble : IDesignerModel
    {
        public ModelDouble(object root) { RootActivity = root; }

        public object Key { get { return null; } }
        public bool HasKeyChanged { get { return false; } }
        public object RootActivity { get; set; }
        public object PropertyObject { get; set; }

        public IDesignerModel ApplyKey() { return this; }
    }

    /// <summary>
    /// Acts as its own storage adapter. Tests fill Descriptions and Stored, or set CreateFailure or
    /// LoadFailure to make the matching call throw.
    /// </summary>
    class WorkflowTypeDouble : IWorkflowType, IStorageAdapter
    {
        public readonly List<IWorkflowDescription> Descriptions = new List<IWorkflowDescription>();
        public readonly Dictionary<object, IDesignerModel> Stored = new Dictionary<object, IDesignerModel>();
        /// <summary>
        /// Every create returns this same instance, so tests can compare it with Assert.Same.
        /// </summary>
        public readonly IDesignerModel Created = new ModelDouble(new object());
        public Exception CreateFailure;
        public Exception LoadFailure;

        public WorkflowTypeDouble(string name, string path, bool canBeDisplayed = true)
        {
            Name = name;
            Path = path;
            CanBeDisplayed = canBeDisplayed;
        }

        public string Name { get; private set; }
        public string Path { get; private set; }
        public bool CanBeDisplayed { get; private set; }
        public Bitmap Icon { get { return null; } }
        public string Description { get { return "Type " + Name; } }
        public IToolboxCreatorService ToolboxCreatorService { get { return null; } }
        public IStorageAdapter StorageAdapter { get { return this; } }

        public IEnumerable<IWorkflowDescription> GetAllWorkflowDescriptions() { return Descriptions; }

        public bool CanCreateNewDesignerModel { get { return true; } }

        public IDesignerModel CreateNewDesignerModel()
        {
            if (CreateFailure != null) throw CreateFailure;
            return Created;
        }

        /// <summary>
        /// For an unknown key, TryGetValue leaves model null, and null is returned instead of an
        /// exception.
        /// </summary>
        public IDesignerModel GetDesignerModel(object key)
        {
            if (LoadFailure != null) throw LoadFailure;
            IDesignerModel model;
            Stored.TryGetValue(key, out model);
            return model;
        }

        public bool SaveDesignerModel(IDesignerModel designerModel) { throw new NotSupportedException(); }

        public bool DeleteDesignerModel(object key) { throw new NotSupportedException(); }
    }
}
