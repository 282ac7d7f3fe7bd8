/*
 * Backs a dialog where the user picks a workflow type from a tree built from the IWorkflowType
 * registrations resolved from the Unity container, then browses, searches, loads, creates or
 * deletes workflows of that type. Selecting a type clears the list and fetches that type's
 * descriptions on a background task, and a newer selection cancels the older fetch through a
 * CancellationTokenSource. The workflow list is shared with background tasks and guarded by
 * syncSelection. The load and new commands set DialogResult and then hand the work to LoadWorkflow
 * or CreateWorkflow.
 */
namespace Solvano.WorkflowTypeManagementModule.ViewModels
{
    using System.Linq;
    using System.Threading.Tasks;
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows;
    using System.Diagnostics;
    using Solvano.WorkflowDesigner.Contracts;
    using Solvano.WorkflowDesigner.Storage.Contracts;
    using Solvano.GenericAppTree;
    using Microsoft.Practices.Unity;

    public class WorkflowTypeDialogViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the workflows of the selected type. It is read and written from the UI and from
        /// background tasks, each time under syncSelection.
        /// </summary>
        List<WorkflowDescriptionViewModel> allWorkflows = new List<WorkflowDescriptionViewModel>();
        IMainViewModel mainViewModel;
        CreateWorkflow workflowCreator;
        LoadWorkflow workflowLoader;
        RelayCommand loadCommand;
        RelayCommand deleteCommand;
        RelayCommand newCommand;
        IWorkflowType selectedWorkflowType;
        object syncSelection = new object();
        CancellationTokenSource selectionCTokenSource;
        string searchText;

        public WorkflowTypeDialogViewModel(CreateWorkflow workflowCreator, LoadWorkflow workflowLoader,
            IMainViewModel mainViewModel, IUnityContainer container)
        { 
            this.mainViewModel = mainViewModel;
            this.workflowLoader = workflowLoader;
            this.workflowCreator = workflowCreator;
            this.Progressing = false;
            this.ProgressOpacity = 0;
            var workflowTypes = container.ResolveAll<IWorkflowType>().ToArray();
            // Generate tree of workflow types
            this.Root = new AppTreeGenerator().Generate(workflowTypes);
            this.Root.SelectionChanged += Root_SelectionChanged;
        }

        /// <summary>
        /// Nodes whose DataContext is not an IWorkflowType leave the selection unchanged. For a
        /// type node, the setter reloads the list and SelectedWorkflowType is then announced.
        /// </summary>
        void Root_SelectionChanged(AppTreeNode sender)
        {
            // If workflow type was selected
            if (!(sender.DataContext is IWorkflowType)) return;
            this.SelectedWorkflowType = (IWorkflowType)sender.DataContext;
            this.On_PropertyChanged("SelectedWorkflowType");
        }

        public RelayCommand LoadCommand
        {
            get
            {
                // Each command is built once on first read and reused. Load needs both a type and
                // a workflow, and DialogResult is raised before Load starts its background task,
                // which returns at once.
                this.loadCommand = this.loadCommand ??
                    new RelayCommand(obj =>
                    {
                        DialogResult = true;
                        this.On_PropertyChanged("DialogResult");

                        // Start reload of toolbox in designer
                        workflowLoader.Load(SelectedWorkflowType, SelectedWorkflow.Key);
                    }, obj => this.SelectedWorkflowType != null && this.SelectedWorkflow != null);

                return this.loadCommand;
            }
        }

        public RelayCommand DeleteCommand
        {
            get
            {
                this.deleteCommand = this.deleteCommand ??
                    new RelayCommand(obj =>
                    {
                        mainViewModel.PostStatus("Deleting workflow");

                        // The confirmation runs on the calling thread before any background work.
                        // Answering No leaves the "Deleting workflow" status as posted.
                        var result = MessageBox.Show("Delete workflow?", "Confirm delete", MessageBoxButton.YesNo, MessageBoxImage.Question);

                        if (result == MessageBoxResult.No) return;

                        // Deletion runs in the background on the type and workflow selected when it
                        // was confirmed, and changes allWorkflows under syncSelection.
                        var workflowType = SelectedWorkflowType;
                        var workflow = this.SelectedWorkflow;
                        Task deleter = new Task(() =>
                        {
                            try
                            {
                                // The list entry is removed only after the storage delete
                                // returned, so a failed delete keeps the workflow listed and posts
                                // the error as status.
                                workflowType.StorageAdapter.DeleteDesignerModel(workflow.Key);

                                lock (this.syncSelection)
                                {
                                    // If the list was rebuilt for another type while the delete
                                    // ran, Remove finds nothing and leaves the list unchanged,
                                    // because List.Remove returns false for a missing item.
                                    allWorkflows.Remove(workflow);
                                    On_PropertyChanged("AllWorkflows");
                                }

                                mainViewModel.PostStatus("Delete succeeded");
                            }
                            catch (ApplicationException ex)
                            {
                                mainViewModel.PostStatus("Error while deleting workflow: " + ex.Message);
                                Trace.TraceError(ex.Message);
                            }
                            catch (Exception ex)
                            {
                                mainViewModel.PostStatus("Error while deleting workflow: internal error");
                                Trace.TraceError("{0} at {1}", ex.Message, ex.StackTrace);
                            }
                        });

                        deleter.Start();
                        
                    }, obj => this.SelectedWorkflowType != null && this.SelectedWorkflow != null);

                return this.deleteCommand;
            }
        }

        public RelayCommand NewCommand
        {
            get
            {
                // New is enabled only when the selected type's StorageAdapter reports
                // CanCreateNewDesignerModel.
                this.newCommand = this.newCommand ??
                    new RelayCommand(obj =>
                    {
                        this.DialogResult = true;
                        On_PropertyChanged("DialogResult");

                        this.workflowCreator.New(SelectedWorkflowType);

                    }, obj => this.SelectedWorkflowType != null && this.SelectedWorkflowType.StorageAdapter.CanCreateNewDesignerModel);

                return this.newCommand;
            }
        }

        // List of:
        // Name and key
        public IEnumerable<WorkflowDescriptionViewModel> AllWorkflows
        { 
            get
            {
                // The list is copied under syncSelection before filtering, so the enumeration works
                // on a snapshot of allWorkflows.
                lock (this.syncSelection)
                {
                    return this.allWorkflows.ToArray().Where(MatchesSearchCriteria).ToArray();
                }
            }
        }

        /// <summary>
        /// An empty or null search text matches every entry. Otherwise the match is a
        /// case-insensitive substring test on Description and then on WorkflowName, so "abc"
        /// matches "XABCY". Because Description returns a placeholder for empty descriptions, a
        /// search for "description" also matches those entries.
        /// </summary>
        private bool MatchesSearchCriteria(WorkflowDescriptionViewModel value)
        {
            if (string.IsNullOrEmpty(this.searchText)) return true;

            if (value.Description != null)
            {
                if (value.Description.ToLower().Contains(this.searchText.ToLower())) return true;
            }

            if (value.WorkflowName != null)
            {
                if (value.WorkflowName.ToLower().Contains(this.searchText.ToLower())) return true;
            }

            return false;
        }

        // Available workflow types creator for create and load workflow descriptions
        public IWorkflowType SelectedWorkflowType
        { 
            get {return this.selectedWorkflowType; } 
            set 
            {
                // Setting the same type again does nothing, so the running fetch and the current
                // list stay as they are.
                if (this.selectedWorkflowType == value) return;
                this.selectedWorkflowType = value;

                // Cancel previous selection
                if (this.selectionCTokenSource != null)
                {
                    // The older fetch sees the cancellation only at its check after
                    // GetAllWorkflowDescriptions returns. Its result is dropped, but its storage
                    // call is not stopped.
                    if (!this.selectionCTokenSource.IsCancellationRequested)
                    {
                        this.selectionCTokenSource.Cancel();
                    }
                }

                lock (this.syncSelection)
                {
                    // The list is emptied at once so the view does not show the previous type's
                    // workflows while the new fetch runs.
                    this.allWorkflows.Clear();
                    On_PropertyChanged("AllWorkflows");
                }

                if (value == null)
                {
                    // A null type goes through SelectionEnd with no items, which also clears the
                    // search text and ends progress.
                    this.SelectionEnd(new IWorkflowDescription[] { });
                    return;
                }

                this.selectionCTokenSource = new CancellationTokenSource();
                var cToken = this.selectionCTokenSource.Token;

                // The token is also passed to StartNew, so a fetch cancelled before its task
                // starts never runs.
                Task.Factory.StartNew(() => this.SelectWorkflowType(cToken), cToken);
            }
        }

        /// <summary>
        /// Replaces the list with the fetched descriptions and resets the search text under
        /// syncSelection. Any AllWorkflows read that a handler makes on this same thread takes the
        /// same lock again, which the reentrant lock allows.
        /// </summary>
        void SelectionEnd(IEnumerable<IWorkflowDescription> workflowDescriptions)
        {
            lock (this.syncSelection)
            {
                this.allWorkflows.Clear();
                this.SearchText = null;

                foreach (IWorkflowDescription workflowDescr in workflowDescriptions)
                {
                    this.allWorkflows.Add(new WorkflowDescriptionViewModel(workflowDescr));
                }

                this.On_PropertyChanged("AllWorkflows");

                this.End_Progress();
            }
        }

        void SelectWorkflowType(System.Threading.CancellationToken ct)
        {
            try
            {
                this.Begin_Progress();

                // The type is read from the field when the task runs, not captured at selection
                // time.
                var workflowDescriptions = this.selectedWorkflowType.StorageAdapter.GetAllWorkflowDescriptions();

                // A cancelled fetch returns without touching the list or the progress state.
                if (ct.IsCancellationRequested) return;

                this.SelectionEnd(workflowDescriptions);
            }
            catch (ApplicationException ex)
            {
                // On failure the list stays empty from the setter's Clear. Progress is ended here
                // because SelectionEnd is not reached.
                mainViewModel.PostStatus("Error while loading descriptions: " + ex.Message);
                Trace.TraceError(ex.Message);
                this.End_Progress();
            }
            catch (Exception ex)
            {
                mainViewModel.PostStatus("Error while loading descriptions: internal error");
                Trace.TraceError("{0} at {1}", ex.Message, ex.StackTrace);
                this.End_Progress();
            }
        }

        // Tree of available workflow types
        public AppTreeContainer Root { get; private set; }

        /// <summary>
        /// ProgressOpacity is 0.5 while descriptions are being fetched and 0 otherwise.
        /// Begin_Progress and End_Progress set it together with Progressing.
        /// </summary>
        public double ProgressOpacity { get; private set; }
        public bool Progressing { get; private set; }

        public bool? DialogResult { get; set; }

        public WorkflowDescriptionViewModel SelectedWorkflow { get; set; }

        public string SearchText
        { 
            get { return this.searchText; }
            set
            {
                // Every change, including the reset to null in SelectionEnd, also refreshes
                // AllWorkflows, because the filter reads searchText.
                this.searchText = value;

                On_PropertyChanged("SearchText");
                On_PropertyChanged("AllWorkflows");
            }
        }

        void Begin_Progress()
        {
            this.ProgressOpacity = 0.5;
            this.Progressing = true;

            On_PropertyChanged("ProgressOpacity");
            On_PropertyChanged("Progressing");
        }

        void End_Progress()
        {
            this.ProgressOpacity = 0;
            this.Progressing = false;

            On_PropertyChanged("ProgressOpacity");
            On_PropertyChanged("Progressing");
        }

        void On_PropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
