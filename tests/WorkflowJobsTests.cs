/*
 * Runs the dialog's jobs and the Save command's conditions through a Unity container joined much
 * as the application start joins it, with doubles registered in place of the main, designer and
 * toolbox view models. Loading, creating and listing run asynchronously, so tests wait in one of
 * two ways: WaitFor polls a condition, and WaitForEnd blocks until the main view model's
 * EndProgress is called. The asserts then check what landed in WorkflowStorageData, which roots or
 * error XAML reached the designer, and which statuses and error messages were posted. xUnit builds
 * a new instance for each test, so every test starts from empty doubles.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using Microsoft.Practices.Unity;
using RehostedDesigner.Designer.ViewModels;
using RehostedDesigner.Designer.ViewModels.Contracts;
using RehostedDesigner.ToolboxModule.Contracts;
using Solvano.ActivityWorkflowType;
using Solvano.WorkflowDesigner.Contracts;
using Solvano.WorkflowDesigner.Storage.Contracts;
using Solvano.WorkflowSaveModule;
using Solvano.WorkflowSaveModule.ViewModels;
using Solvano.WorkflowTypeManagementModule.ViewModels;
using Xunit;

namespace Solvano.WorkflowDesigner.Tests
{
    /// <summary>
    /// The jobs of the dialog and of the Save command, through a container joined as the start
    /// joins it, with doubles only at the WPF and System.Activities ends.
    /// </summary>
    public class WorkflowJobsTests
    {
        readonly UnityContainer container = new UnityContainer();
        readonly MainViewModelDouble main = new MainViewModelDouble();
        readonly DesignerDouble designer = new DesignerDouble();
        readonly ToolboxDouble toolbox = new ToolboxDouble();
        readonly WorkflowStorageData storageData = new WorkflowStorageData();
        /// <summary>
        /// Paths "Standard" and "More/Extra" give one top-level folder and one nested folder, so
        /// both tree shapes are covered.
        /// </summary>
        readonly WorkflowTypeDouble standard = new WorkflowTypeDouble("Standard type", "Standard");
        readonly WorkflowTypeDouble extra = new WorkflowTypeDouble("Extra type", "More/Extra");

        /// <summary>
        /// The two workflow types are registered with names, as ActivityWorkflowTypeModule
        /// registers its own, so the dialog finds both of them.
        /// </summary>
        public WorkflowJobsTests()
        {
            container.RegisterInstance<IMainViewModel>(main);
            container.RegisterInstance(storageData);
            container.RegisterInstance<IDesignerViewModel>(designer);
            container.RegisterInstance<IToolboxViewModel>(toolbox);
            container.RegisterInstance<IWorkflowType>("standard", standard);
            container.RegisterInstance<IWorkflowType>("extra", extra);
        }

        /// <summary>
        /// SpinUntil polls for up to ten seconds and returns false on timeout, which fails the test
        /// instead of hanging it.
        /// </summary>
        static void WaitFor(Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)));
        }

        void WaitForEnd()
        {
            Assert.True(main.Ended.Wait(TimeSpan.FromSeconds(10)));
        }

        /// <summary>
        /// Setting SelectedWorkflowType starts an asynchronous listing. The list is only complete
        /// once it reaches the expected count and Progressing is false.
        /// </summary>
        WorkflowTypeDialogViewModel ListWorkflows(WorkflowTypeDouble type, int count)
        {
            var dialog = container.Resolve<WorkflowTypeDialogViewModel>();
            dialog.SelectedWorkflowType = type;
            WaitFor(() => dialog.AllWorkflows.Count() == count && !dialog.Progressing);
            return dialog;
        }

        [Fact]
        public void BrowseAndSearch()
        {
            // This type shares the path "Standard" but cannot be displayed. The Single call below
            // therefore proves it is left out of the tree.
            container.RegisterInstance<IWorkflowType>("hidden", new WorkflowTypeDouble("Hidden type", "Standard", false));
            extra.Descriptions.Add(new WorkflowDescription("Extra.Invoice") { WorkflowName = "Extra.Invoice", Description = "Sends a bill" });
            extra.Descriptions.Add(new WorkflowDescription("Extra.Mail") { WorkflowName = "Extra.Mail", Description = "Reads the MAILBOX" });
            var dialog = container.Resolve<WorkflowTypeDialogViewModel>();

            var folders = dialog.Root.Children;
            Assert.Equal(new[] { "Standard", "More" }, folders.Select(node => node.Name));
            Assert.Same(standard, folders[0].Children.Single().DataContext);
            var extraNode = folders[1].Children.Single(node => node.Name == "Extra").Children.Single();
            Assert.Equal("Extra type", extraNode.Name);

            // Selecting a leaf goes through the container's SelectionChanged and makes the dialog
            // select that type, which then lists its two workflows.
            extraNode.IsSelected = true;
            WaitFor(() => dialog.AllWorkflows.Count() == 2 && !dialog.Progressing);
            Assert.Same(extra, dialog.SelectedWorkflowType);

            // The search is case-insensitive and matches names as well as descriptions. "INVOICE"
            // finds the name "Extra.Invoice", and "mailbox" finds only the description "Reads the
            // MAILBOX".
            dialog.SearchText = "INVOICE";
            Assert.Equal(new[] { "Extra.Invoice" }, dialog.AllWorkflows.Select(item => item.WorkflowName));
            dialog.SearchText = "mailbox";
            Assert.Equal(new[] { "Extra.Mail" }, dialog.AllWorkflows.Select(item => item.WorkflowName));
        }

        [Fact]
        public void NewCreatesAWorkflowOfTheSelectedType()
        {
            var dialog = ListWorkflows(standard, 0);

            dialog.NewCommand.Execute(null);
            WaitForEnd();

            Assert.True(dialog.DialogResult);
            // The double's toolbox service is null, so this only shows that the toolbox was
            // reloaded exactly once, with the type's own value.
            Assert.Same(standard.ToolboxCreatorService, toolbox.Services.Single());
            Assert.Same(standard, storageData.WorkflowType);
            Assert.Same(standard.Created, storageData.DesignerModel);
            Assert.Same(standard.Created.RootActivity, designer.Roots.Single());
            Assert.Equal("Create succeded", main.Statuses.Last());
        }

        [Fact]
        public void LoadOpensTheSelectedWorkflow()
        {
            var stored = new ModelDouble(new object());
            standard.Stored["Standard.Saved"] = stored;
            standard.Descriptions.Add(new WorkflowDescription("Standard.Saved") { WorkflowName = "Standard.Saved" });
            var dialog = ListWorkflows(standard, 1);
            dialog.SelectedWorkflow = dialog.AllWorkflows.Single();

            dialog.LoadCommand.Execute(null);
            WaitForEnd();

            Assert.True(dialog.DialogResult);
            Assert.Same(stored.RootActivity, designer.Roots.Single());
            Assert.Same(stored, storageData.DesignerModel);
            Assert.Equal("Load succeded", main.Statuses.Last());
        }

        [Fact]
        public void LoadShowsAnInvalidDefinitionOnTheErrorSurface()
        {
            var broken = new ModelDouble(null);
            // A LoadWorkflowException carries the raw XAML and a model. The XAML goes to the error
            // surface, no root is loaded, and the model still becomes the current one.
            standard.LoadFailure = new LoadWorkflowException { XAMLDefinition = "<Activity />", DesignerModel = broken };

            container.Resolve<LoadWorkflow>().Load(standard, "Standard.Broken");
            WaitForEnd();

            Assert.Equal("<Activity />", designer.ErrorXaml);
            Assert.Same(broken, storageData.DesignerModel);
            Assert.Empty(designer.Roots);
        }

        [Fact]
        public void LoadReportsNothingToLoad()
        {
            // No model is stored under this key, so GetDesignerModel returns null, and the job
            // reports that there is nothing to load.
            container.Resolve<LoadWorkflow>().Load(standard, "Standard.Missing");
            WaitForEnd();

            Assert.Equal(new[] { "Load error: Nothing to load" }, main.Errors);
            Assert.Equal("Load failed", main.Statuses.Last());
        }

        [Fact]
        public void ToolboxErrorStopsTheLoad()
        {
            // The toolbox reload happens before the type is stored, so when it fails, WorkflowType
            // stays null and the load ends with a toolbox error.
            toolbox.Failure = new ApplicationException("no tools");

            container.Resolve<LoadWorkflow>().Load(standard, "Standard.Saved");
            WaitForEnd();

            Assert.Equal(new[] { "Toolbox error: no tools" }, main.Errors);
            Assert.Equal("Load Toolbox failed", main.Statuses.Last());
            Assert.Null(storageData.WorkflowType);
        }

        [Theory]
        [InlineData(true, "Create error: no storage")]
        [InlineData(false, "Create error: Internal error")]
        public void CreateReportsItsErrors(bool applicationError, string message)
        {
            // The message of an ApplicationException is shown as it is. Any other exception type
            // is reported only as "Internal error".
            standard.CreateFailure = applicationError
                ? (Exception)new ApplicationException("no storage")
                : new InvalidOperationException("no storage");
            var previous = new ModelDouble(new object());
            storageData.WorkflowType = extra;
            storageData.DesignerModel = previous;

            container.Resolve<CreateWorkflow>().New(standard);
            WaitForEnd();

            Assert.Equal(new[] { message }, main.Errors);
            Assert.Equal("Create failed", main.Statuses.Last());
            Assert.Empty(designer.Roots);
            // The open workflow stays paired with its own type, so a later save uses its adapter.
            Assert.Same(extra, storageData.WorkflowType);
            Assert.Same(previous, storageData.DesignerModel);
        }

        [Fact]
        public void CommandsNeedATypeAndAWorkflow()
        {
            var dialog = container.Resolve<WorkflowTypeDialogViewModel>();
            // With no type selected, New cannot run. Load and Delete also need a selected
            // workflow.
            Assert.False(dialog.NewCommand.CanExecute(null));

            standard.Descriptions.Add(new WorkflowDescription("Standard.Saved"));
            dialog = ListWorkflows(standard, 1);
            Assert.True(dialog.NewCommand.CanExecute(null));
            Assert.False(dialog.LoadCommand.CanExecute(null));
            Assert.False(dialog.DeleteCommand.CanExecute(null));

            dialog.SelectedWorkflow = dialog.AllWorkflows.Single();
            Assert.True(dialog.LoadCommand.CanExecute(null));
            Assert.True(dialog.DeleteCommand.CanExecute(null));
        }

        [Fact]
        public void DescriptionsAreShortenedForTheList()
        {
            // Up to 50 characters are kept as they are. 51 characters are cut to 50 plus "...",
            // and an empty description gets a placeholder text.
            var fifty = new string('a', 50);
            Func<string, WorkflowDescriptionViewModel> item = text => new WorkflowDescriptionViewModel(new WorkflowDescription("k") { Description = text });

            Assert.Equal("No description available", item("").Description);
            Assert.Equal(fifty, item(fifty).ShortDescription);
            Assert.Equal(fifty + "...", item(fifty + "b").ShortDescription);
        }

        [Fact]
        public void DeleteRemovesTheStoredLibrary()
        {
            // This writes a real file into the application's Activities folder. The adapter
            // deletes key + ".dll", so the second call finds nothing and returns false.
            var library = Path.Combine(ActivityPaths.ActivitiesFolder, "Tests.Deleted.dll");
            File.WriteAllText(library, "");
            var adapter = new ActivityStorageAdapter();

            Assert.True(adapter.DeleteDesignerModel("Tests.Deleted"));
            Assert.False(File.Exists(library));
            Assert.False(adapter.DeleteDesignerModel("Tests.Deleted"));
        }

        [Fact]
        public void SaveNeedsAModelOnADesignerSurface()
        {
            container.RegisterType<object, WorkflowSaveViewModel>("WorkflowSaveViewModel");
            var save = (WorkflowSaveViewModel)container.Resolve<object>("WorkflowSaveViewModel");
            // An error surface is not a designer surface, so Save stays disabled even after a
            // model is set.
            designer.CurrentSurface = new LoadErrorDesignerSurface("<Activity />");
            Assert.False(save.SaveCommand.CanExecute(null));

            storageData.DesignerModel = new ModelDouble(new object());
            Assert.False(save.SaveCommand.CanExecute(null));
        }

        [Fact]
        public void SaveMenuIsBuiltWhereItsModuleLoadsIt()
        {
            var library = typeof(TypeBasedSaveModule).Assembly;
            // WPF compiles MenuItems.xaml into the assembly's g.resources as the lower-cased key
            // menuitems.baml, so finding that key proves the menu is built into this assembly.
            using (var reader = new ResourceReader(library.GetManifestResourceStream("Solvano.WorkflowSaveModule.g.resources")))
            {
                // TypeBasedSaveModule loads "/Solvano.WorkflowSaveModule;component/MenuItems.xaml".
                Assert.Contains("menuitems.baml", reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key));
            }
        }
    }
}
