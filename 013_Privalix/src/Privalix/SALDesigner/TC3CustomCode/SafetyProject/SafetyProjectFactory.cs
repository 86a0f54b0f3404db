using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Creates the safety project nested under a node of the host's system manager: the package
    /// holds one, the host calls it with its hierarchy, the item id of the nested node and the
    /// project file.
    /// </summary>
    [Guid(GuidList.GUID_PROJECT_FACTORY_STRING)]
    public class SafetyProjectFactory
    {
        private readonly Microsoft.VisualStudio.OLE.Interop.IServiceProvider mSite;

        public SafetyProjectFactory(Microsoft.VisualStudio.OLE.Interop.IServiceProvider site)
        {
            mSite = site;
        }

        /// <summary>
        /// Creates the project node under the host's node, sites it and loads the project file; the
        /// host then asks the project (IVsProjectUpgrade) whether it needs an upgrade.
        /// </summary>
        public SafetyProjectNode CreateProject(IVsHierarchy sysmanHierarchy, int idNestedNode, string fileName)
        {
            var project = new SafetyProjectNode(sysmanHierarchy, idNestedNode);
            project.SetSite(mSite);

            Guid iidProject = typeof(IVsHierarchy).GUID;
            int canceled;
            project.Load(fileName, Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName), (uint)__VSCREATEPROJFLAGS.CPF_OPENFILE, ref iidProject, out canceled);
            return canceled == 0 ? project : null;
        }
    }
}
