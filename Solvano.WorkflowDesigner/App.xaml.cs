namespace Solvano.WorkflowDesigner
{
    using System;
    using System.Windows;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Unity;
    using RehostedDesigner.Designer.PropertyInspectorViewModule;
    using RehostedDesigner.Designer.ViewModels;
    using RehostedDesigner.Designer.ViewModels.Contracts;
    using RehostedDesigner.Designer.ViewModule;
    using RehostedDesigner.Services;
    using RehostedDesigner.Services.Contracts;
    using RehostedDesigner.ToolboxModule;
    using RehostedDesigner.ToolboxModule.Contracts;
    using Solvano.ActivityWorkflowType;
    using Solvano.WorkflowDesigner.Contracts;
    using Solvano.WorkflowDesigner.Storage.Contracts;
    using Solvano.WorkflowDesigner.ViewModels;
    using Solvano.WorkflowSaveModule;
    using Solvano.WorkflowSaveModule.ViewModels;
    using Solvano.WorkflowTypeManagementModule;

    /// <summary>
    /// Joins the parts in one container on the UI thread, whose dispatcher the view models and the
    /// storage adapter capture, then shows the main window and initializes the modules.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var container = new UnityContainer();
            container.RegisterType<IMainViewModel, MainViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<WorkflowStorageData>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDesignerViewModel, StandardDesignerViewModel>(new ContainerControlledLifetimeManager());
            // Registered before the toolbox view model, whose constructor loads the tools of it.
            container.RegisterType<IToolboxCreatorService, ToolboxCreatorService>();
            container.RegisterType<IToolboxViewModel, StandardToolboxViewModel>(new ContainerControlledLifetimeManager());
            container.RegisterType<object, WorkflowSaveViewModel>("WorkflowSaveViewModel");
            container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());

            var mainWindow = container.Resolve<MainWindow>();
            mainWindow.DataContext = container.Resolve<IMainViewModel>();
            MainWindow = mainWindow;
            mainWindow.Show();

            // The regions are found in MainWindow, so the modules start after it is set.
            foreach (Type module in new[] { typeof(ActivityWorkflowTypeModule), typeof(StandardToolboxModule), typeof(StandardViewModule),
                typeof(StandardPropertyInspectorViewModule), typeof(TypeBasedSaveModule), typeof(WorkflowTypeDialogModule) })
            {
                ((IModule)container.Resolve(module)).Initialize();
            }
        }
    }
}
