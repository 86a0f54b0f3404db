using System.Collections.Generic;
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// The Extended Safety Project Configs need additional information to build and transform a TwinSAFE project.
    /// That's why this class was added. It contains the BuildType information (e.g. are we in deploy mode or normal project build mode).
    /// Parameters from the main build process, which executes the XSLT based transformation are stored in an instance of this class.
    /// These paramaters are delivered to the "pre event" methods as input and the "post event" methods as output.
    /// </summary>
    public class ExtendedSafetyProjectBuildProcessExchangeData
    {
        public ExtendedSafetyProjectBuildProcessExchangeData()
        {
            // A build group error does not stop the build unless this is set.
            StopOnBuildGroupError = false;
        }

        public BuildType BuildType { get; set; }
        public IVsHierarchy Hierarchy { get; set; }

        public List<BuildGroupInfoCollection> BuildGroupInfoCollection { get; set; }

        public bool StopOnBuildGroupError { get; set; }
        public IVsOutputWindowPane OutputPane { get; set; }
        public Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling.ErrorListHandler ErrorListHandler { get; set; }

        public string BuildTarget { get; set; }
        public string ConfigName { get; set; }
        public string ConfigPlatForm { get; set; }

        /// <summary>
        /// Holds the project CRC for the current build.
        /// </summary>
        public int ProjectCRC { get; set; }

        public DirectoryInfo ProjectDirectory { get; set; }

        /// <summary>
        /// Collects the paths of the files that are to be deployed.
        /// </summary>
        public List<string> ListOfPathsOfFilesToBeDeployed { get; set; }

        /// <summary>
        /// Holds the overall MSBuild result, separate from the per-group step results in
        /// BuildGroupInfoCollection.
        /// </summary>
        public MSBuildResult BuildResult { get; set; }
    }
}
