using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    /// <summary>
    /// Command "Generate Documentation" of a safety project: opens the project's documentation
    /// property page, where the documentation settings are chosen and the PDF is generated.
    /// </summary>
    internal class GenerateDocumentationMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public GenerateDocumentationMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.GenerateDocumentationCmdId)
        {
        }

        protected override void QueryStatus()
        {
            var safetyProject = GetSelectedSafetyProject(true);
            Visible = safetyProject != null;
            Supported = safetyProject != null;
            Enabled = safetyProject != null;
        }

        protected override void QueryText()
        {
            Text = Resources.Command_Text_GenerateDocumentation;
        }

        protected override void Invoke(EventArgs e)
        {
            var safetyProject = GetSelectedSafetyProject(true);
            safetyProject?.OpenPropertyPage(typeof(ProjectDocumentationPropertyPage).GUID);
        }
    }
}
