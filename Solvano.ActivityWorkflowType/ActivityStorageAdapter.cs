/*
 * Keeps each custom activity as a compiled library in a storage folder, named after the activity,
 * and converts designer models into such libraries and back. Saving serializes the ActivityBuilder
 * root to XAML, fills a template with the XAML, description and name, and compiles it to a
 * temporary file. That file is then copied into the folder. Listing and loading copy a stored
 * library to a temporary file, load it, and create its DynamicActivities.CompiledActivity class to
 * read the name, description and XAML. Loading parses the XAML on the dispatcher captured at
 * construction, and a failed parse is raised with the raw XAML attached.
 */
namespace Solvano.ActivityWorkflowType
{
    using System;
    using System.Activities;
    using System.Activities.XamlIntegration;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows.Threading;
    using System.Xaml;
    using Microsoft.CSharp;
    using Solvano.WorkflowDesigner.Storage.Contracts;

    public class ActivityStorageAdapter : IStorageAdapter
    {
        private string loadedActivitiesFolder = ActivityPaths.LoadedActivitiesFolder;
        private string activitiesFolder = ActivityPaths.ActivitiesFolder;
        /// <summary>
        /// Captured when the adapter is built, so the XAML parsing in GetDesignerModel runs on the
        /// thread that created the adapter.
        /// </summary>
        private Dispatcher dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

        public ActivityStorageAdapter()
        {
            // Handles assemblies the runtime cannot find by scanning loadedActivitiesFolder for a
            // file whose full assembly name matches the request, then loading the first match. With
            // no match the handler returns null and resolution fails as it normally would. Each new
            // adapter registers one more handler.
            AppDomain.CurrentDomain.AssemblyResolve +=
                (sender, e) =>
                Directory.EnumerateFiles(loadedActivitiesFolder)
                         .Where(item => AssemblyName.GetAssemblyName(item).FullName == e.Name)
                         .Select(item => Assembly.LoadFrom(item))
                         .FirstOrDefault();
        }

        public IEnumerable<IWorkflowDescription> GetAllWorkflowDescriptions()
        {
            List<WorkflowDescription> result = new List<WorkflowDescription>();

            foreach (string file in Directory.GetFiles(activitiesFolder, "*.dll"))
            {
                // LoadFrom runs on a temporary copy, so the stored library itself is not held open
                // and SaveDesignerModel or DeleteDesignerModel can still overwrite or remove it.
                string tmpFile = Path.GetTempFileName();
                File.Copy(file, tmpFile, true);
                Assembly assembly = Assembly.LoadFrom(tmpFile);
                //Create instance of CompiledActivity
                Type compiledActivityType = assembly.GetType("DynamicActivities.CompiledActivity", false);
                // Libraries without a CompiledActivity class that implements ICompiledActivity are
                // skipped rather than failing the whole listing.
                if (compiledActivityType == null || !typeof(ICompiledActivity).IsAssignableFrom(compiledActivityType))
                {
                    continue;
                }
                ICompiledActivity instance = (ICompiledActivity)Activator.CreateInstance(compiledActivityType);

                // The activity name from the compiled class goes to the constructor and is also
                // set as WorkflowName.
                result.Add(new WorkflowDescription(instance.ActivityName)
                               {
                                   Description = instance.Description,
                                   WorkflowName = instance.ActivityName,
                               });
            }

            return result;
        }

        public IDesignerModel CreateNewDesignerModel()
        {
            // New models start with a fixed dotted name, which passes the name checks in
            // SaveDesignerModel. ApplyKey is not called here, so HasKeyChanged reports true for
            // them.
            return new DesignerModel(new ActivityBuilder() { Name = "CustomActivities.Activity1" }, new ActivityEntity());
        }

        public bool CanCreateNewDesignerModel
        {
            get { return true; }
        }

        public IDesignerModel GetDesignerModel(object key)
        {
            // The key is the activity name, so a key of "A.B" maps to "A.B.dll" in the storage
            // folder. When that file is absent, null is returned.
            string file = Path.Combine(activitiesFolder, string.Format("{0}.dll", key));
            if (!File.Exists(file))
            {
                return null;
            }

            string tmpFile = Path.GetTempFileName();
            File.Copy(file, tmpFile, true);
            Assembly assembly = Assembly.LoadFrom(tmpFile);
            //Create instance of CompiledActivity
            Type compiledActivityType = assembly.GetType("DynamicActivities.CompiledActivity", false);
            // A library without a matching class yields null, while a library whose XAML fails to
            // parse throws below.
            if (compiledActivityType == null || !typeof(ICompiledActivity).IsAssignableFrom(compiledActivityType))
            {
                return null;
            }

            ICompiledActivity instance = (ICompiledActivity)Activator.CreateInstance(compiledActivityType);

            object workflow = null;
            // Invoke blocks until the delegate has run, so workflow is set before it is tested
            // below. Any parse exception is caught inside the delegate and leaves workflow null.
            dispatcher.Invoke(
                (Action)
                (() =>
                 {
                     try
                     {
                         workflow =
                             XamlServices.Load(
                                 ActivityXamlServices.CreateBuilderReader(new XamlXmlReader(new StringReader(instance.XAML))));
                     }
                     catch
                     {
                         workflow = null;
                     }
                 }));

            if (workflow == null)
            {
                // The raw XAML is attached, together with a model that has no root but keeps the
                // stored description, so the caller can still show the definition.
                LoadWorkflowException ex = new LoadWorkflowException { XAMLDefinition = instance.XAML };
                ex.DesignerModel = new DesignerModel(null, new ActivityEntity { Description = instance.Description });
                throw ex;
            }

            // ApplyKey records the loaded name as the original key, so a later rename shows up in
            // HasKeyChanged.
            return new DesignerModel(workflow, new ActivityEntity { Description = instance.Description }).ApplyKey();
        }

        public bool SaveDesignerModel(IDesignerModel designerModel)
        {
            //tight coupling hin oder her: completly useless for every other IDesignerModel...
            DesignerModel designerModelInternal = (DesignerModel)designerModel;

            //get the NAME
            var name = ((ActivityBuilder)designerModelInternal.RootActivity).Name;
            // The name becomes the library file name. For example, "Custom.Activity1" passes both
            // checks, while "Activity1" is rejected.
            if (string.IsNullOrEmpty(name))
            {
                throw new ApplicationException("activity name must not be empty");
            }
            if (!name.Contains('.'))
            {
                throw new ApplicationException("activity name must contain dot seperator");
            }

            //serialize object
            StringBuilder builder = new StringBuilder();
            StringWriter textWriter = new StringWriter(builder);
            XamlWriter xmlWriter = new IgnorableXamlXmlWriter(textWriter, new XamlSchemaContext());
            // The builder writer emits the ActivityBuilder in the x:Class activity XAML form,
            // which CreateBuilderReader in GetDesignerModel reads back into a builder.
            XamlWriter writer = ActivityXamlServices.CreateBuilderWriter(xmlWriter);
            XamlServices.Save(writer, designerModelInternal.RootActivity);

            //get the XAML
            string xaml = builder.ToString();

            //get the Description
            string description = designerModelInternal.ActivityEntity.Description;

            //compile
            string fileName = Path.Combine(Path.GetTempPath(), string.Format("{0}.dll", Guid.NewGuid().ToString()));
            // Compiling to a GUID-named temporary file means a failed compile leaves the stored
            // library untouched.
            CompilerResults results = CompileAssembly(xaml, description, name, fileName);
            // Every compiler message, warnings included, is traced before errors stop the save.
            foreach (CompilerError error in results.Errors)
            {
                Trace.TraceError(error.ErrorText);
            }

            if (results.Errors.HasErrors)
            {
                throw new ApplicationException("Assembly could not be compiled");
            }

            //copy to target
            File.Copy(fileName, Path.Combine(activitiesFolder, string.Format("{0}.dll", name)), true);
            // The stored library is replaced only after a compile without errors, overwriting any
            // library of the same name, and the temporary output is then removed.
            File.Delete(fileName);

            return true;
        }

        public bool DeleteDesignerModel(object key)
        {
            string file = Path.Combine(activitiesFolder, string.Format("{0}.dll", key));
            // Returns false without error when no library exists for the key.
            if (File.Exists(file))
            {
                File.Delete(file);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads template.txt from the application folder, substitutes the three values, and
        /// compiles the result into a library written to fileName. The caller checks the returned
        /// errors.
        /// </summary>
        private CompilerResults CompileAssembly(string xaml, string description, string activityName, string fileName)
        {
            string sourceTemplate;
            using (StreamReader reader = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "template.txt")))
            {
                // Double quotes in the inserted values are doubled, as the template's verbatim
                // strings need, so each value reads back unchanged from the compiled class. A null
                // value removes its placeholder, because Replace with null deletes the matched text.
                xaml = xaml == null ? null : xaml.Replace("\"", "\"\"");
                description = description == null ? null : description.Replace("\"", "\"\"");
                activityName = activityName == null ? null : activityName.Replace("\"", "\"\"");

                sourceTemplate = reader.ReadToEnd();
                // Each placeholder is replaced at every place it appears in the template, not only
                // the first.
                sourceTemplate = sourceTemplate.Replace("{0}", xaml);
                sourceTemplate = sourceTemplate.Replace("{1}", description);
                sourceTemplate = sourceTemplate.Replace("{2}", activityName);
            }
            CSharpCodeProvider provider = new CSharpCodeProvider();
            // The library is written to disk rather than kept in memory, because SaveDesignerModel
            // copies it from fileName.
            CompilerParameters options = new CompilerParameters { OutputAssembly = fileName, GenerateExecutable = false, GenerateInMemory = false, IncludeDebugInformation = false };

            // Adds the adapter's own library from the application folder, so the generated source
            // can use its types.
            options.ReferencedAssemblies.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Solvano.ActivityWorkflowType.dll"));
            options.ReferencedAssemblies.Add("System.dll");
            options.ReferencedAssemblies.Add("System.Core.dll");
            options.ReferencedAssemblies.Add("System.Drawing.dll");
            options.ReferencedAssemblies.Add("WPF\\WindowsBase.dll");
            options.ReferencedAssemblies.Add("System.Activities.dll");
            options.ReferencedAssemblies.Add("System.Activities.Core.Presentation.dll");
            options.ReferencedAssemblies.Add("System.Activities.Presentation.dll");
            options.ReferencedAssemblies.Add("System.Xml.dll");
            options.ReferencedAssemblies.Add("System.Xaml.dll");

            return provider.CompileAssemblyFromSource(options, sourceTemplate);
        }
    }
}
