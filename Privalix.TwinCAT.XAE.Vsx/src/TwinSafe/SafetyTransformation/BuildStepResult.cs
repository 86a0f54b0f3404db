using Microsoft.VisualStudio.Project;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Holds one build step's MSBuild result together with the step's extra return objects, of any
    /// type.
    /// </summary>
    public class BuildStepResult
    {
        /// <summary>
        /// Takes the build step result
        /// </summary>
        public MSBuildResult StepResult { get; set; }
        /// <summary>
        /// Takes additional return objects of the build step
        /// </summary>
        public object ReturnCollection { get; set; }
    }
}
