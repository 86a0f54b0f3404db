namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The control of the project documentation page: its settings in a grid, enabled once the
    /// page has a project to document.
    /// </summary>
    public class DocumentationControl : PropertyPageGridPanel
    {
        public DocumentationControl(ProjectDocumentationPropertyPage page) : base(page)
        {
            Enabled = false;
        }

        public void Initialize(SafetyProjectNode safetyProjectNode)
        {
            Enabled = safetyProjectNode != null;
        }
    }
}
