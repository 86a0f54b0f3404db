using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;
using Microsoft.VisualStudio.Project;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Holds the build data of one group. The three step results are created in the constructor, so
    /// they are never null right after construction. The list properties start as null until they
    /// are assigned.
    /// </summary>
    public class BuildGroupInfoCollection
    {
        //For additional header files which are included in PLC space but stored on a file path which is relative to this file
        // key : the includ path as it is in the include command / value path to the file
        public Dictionary<string, SafetyPLCIncludedHeaderFileInfo> IncludeFileWhiteListInfoCollection { get; set; }

        public FolderNode FolderNode { get; set; }
        public BuildStepResult PreBuildResult { get; set; }
        public BuildStepResult TrafoResult { get; set; }
        public BuildStepResult BuildResult { get; set; }
        public BuildGroupInfoCollection()
        {
            // Creating the step results here lets callers set StepResult without checking for null
            // first.
            PreBuildResult = new BuildStepResult();
            TrafoResult = new BuildStepResult();
            BuildResult = new BuildStepResult();

            WithSafetyWarnings = false;
        }

        public bool WithSafetyWarnings { get; set; }

        public FileNode IoHeaderFileNode { get; set; }

        public string DLLPath { get; set; }

        public List<TransformationBundle> ListOfTransformationBundles { get; set; }
        public List<IoDeviceExchangeData> ListOfAliasDeviceStandardInExchangeData { get; set; }
        public List<IoDeviceExchangeData> ListOfAliasDeviceStandardOutExchangeData { get; set; }
        public List<IoDeviceExchangeData> ListOfAliasDeviceSafetyInExchangeData { get; set; }
        public List<IoDeviceExchangeData> ListOfAliasDeviceSafetyOutExchangeData { get; set; }
        public List<IoDeviceExchangeData> ListOfGrpExchangeData { get; set; }
        public List<ProjectLUTConfig> ListOfLuts { get; set; }

    }
}
