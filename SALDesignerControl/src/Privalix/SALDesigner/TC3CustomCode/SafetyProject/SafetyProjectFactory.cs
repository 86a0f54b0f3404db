using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.XmlConverter;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Creates the safety project nested under a node of the host's system manager: the package
    /// holds one, the host calls it with its hierarchy, the item id of the nested node and the
    /// project file. The project belongs to the package and is sited on it.
    /// </summary>
    [Guid(GuidList.GUID_PROJECT_FACTORY_STRING)]
    public class SafetyProjectFactory
    {
        private readonly Package mPackage;

        public SafetyProjectFactory(Package package)
        {
            mPackage = package;
        }

        /// <summary>
        /// Creates the project node under the host's node, sites it and initializes it from the
        /// project file as a project factory does; the host then asks the project
        /// (IVsProjectUpgrade) whether it needs an upgrade.
        /// </summary>
        public SafetyProjectNode CreateProject(IVsHierarchy sysmanHierarchy, int idNestedNode, string fileName)
        {
            // An exported project (XML) is converted first: the importer writes the project's files
            // and names its project file, the project is created from that file and then handed back
            // to the importer.
            var importer = new XmlImporter();
            if (importer.IsExtensionSupported(Path.GetExtension(fileName)))
            {
                importer.StartNewConversion((SafetyApplicationLanguagePackage)mPackage, (ITcSysManager6)sysmanHierarchy, (uint)idNestedNode, fileName);
                fileName = importer.State == SafetyProjectImporterState.Started ? importer.PreAggregate() : null;
                if (importer.State != SafetyProjectImporterState.Preaggregated)
                {
                    importer.EndConversion();
                    return null;
                }
            }

            var project = new SafetyProjectNode(sysmanHierarchy, idNestedNode);
            project.Package = mPackage;
            project.SetSite((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)mPackage);

            Guid iidProject = typeof(IVsHierarchy).GUID;
            IntPtr projectPointer;
            int canceled;
            int hr = project.InitializeForOuter(fileName, Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName), (uint)__VSCREATEPROJFLAGS.CPF_OPENFILE, ref iidProject, out projectPointer, out canceled);
            if (projectPointer != IntPtr.Zero)
            {
                Marshal.Release(projectPointer);
            }
            if (importer.State == SafetyProjectImporterState.Preaggregated && hr == 0 && canceled == 0)
            {
                importer.PostAggregate(project);
            }
            importer.EndConversion();
            return hr == 0 && canceled == 0 ? project : null;
        }
    }
}
