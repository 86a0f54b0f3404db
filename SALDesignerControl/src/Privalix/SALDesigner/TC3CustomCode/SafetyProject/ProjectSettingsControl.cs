namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The control of the project settings page: its verification and dialog settings in a grid.
    /// </summary>
    public class ProjectSettingsControl : PropertyPageGridPanel
    {
        public ProjectSettingsControl(ProjectSettingsPropertyPage page) : base(page)
        {
        }
    }
}
