using System.Collections.Generic;
using System.IO;
using System.Xaml;

namespace Solvano.ActivityWorkflowType
{
    /// <summary>
    /// Writes XAML as XamlXmlWriter does, but declares the designer's view-state namespace on the
    /// root object and marks it mc:Ignorable, so the XAML also loads outside the designer.
    /// </summary>
    public class IgnorableXamlXmlWriter : XamlXmlWriter
    {
        private const string ViewStateNamespace = "http://schemas.microsoft.com/netfx/2009/xaml/activities/presentation";
        private const string CompatibilityNamespace = "http://schemas.openxmlformats.org/markup-compatibility/2006";

        private readonly Dictionary<string, string> rootPrefixes = new Dictionary<string, string>();
        private bool rootStarted;

        public IgnorableXamlXmlWriter(TextWriter textWriter, XamlSchemaContext schemaContext)
            : base(textWriter, schemaContext)
        {
        }

        public override void WriteNamespace(NamespaceDeclaration namespaceDeclaration)
        {
            if (!rootStarted)
            {
                rootPrefixes[namespaceDeclaration.Namespace] = namespaceDeclaration.Prefix;
            }
            base.WriteNamespace(namespaceDeclaration);
        }

        public override void WriteStartObject(XamlType type)
        {
            if (rootStarted)
            {
                base.WriteStartObject(type);
                return;
            }

            rootStarted = true;
            string viewStatePrefix = DeclareOnRoot(ViewStateNamespace, "sap");
            DeclareOnRoot(CompatibilityNamespace, "mc");
            base.WriteStartObject(type);
            base.WriteStartMember(new XamlDirective(CompatibilityNamespace, "Ignorable"));
            base.WriteValue(viewStatePrefix);
            base.WriteEndMember();
        }

        /// <summary>
        /// Returns the root's prefix of the namespace, declaring it first when the root lacks it.
        /// </summary>
        private string DeclareOnRoot(string xamlNamespace, string prefix)
        {
            string declaredPrefix;
            if (rootPrefixes.TryGetValue(xamlNamespace, out declaredPrefix))
            {
                return declaredPrefix;
            }
            base.WriteNamespace(new NamespaceDeclaration(xamlNamespace, prefix));
            return prefix;
        }
    }
}
