/*
 * Binds one configuration and platform of a SafetyProjectNode to the project-system base class and
 * gives builds of this configuration to a SafetyBuildableProjectConfig made for it.
 */
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// A configuration of the safety project; builds through SafetyBuildableProjectConfig.
    /// </summary>
    internal class SafetyProjectConfig : ProjectConfig
    {
        public SafetyProjectConfig(SafetyProjectNode project, string configuration, string platform)
            : base(project, configuration, platform)
        {
        }

        /// <summary>
        /// The cast throws InvalidCastException if ProjectMgr is not a SafetyProjectNode.
        /// </summary>
        internal SafetyProjectNode getProjectNode()
        {
            return (SafetyProjectNode)this.ProjectMgr;
        }

        protected override BuildableProjectConfig CreateBuildableProjectConfig()
        {
            return new SafetyBuildableProjectConfig(this);
        }
    }
}
