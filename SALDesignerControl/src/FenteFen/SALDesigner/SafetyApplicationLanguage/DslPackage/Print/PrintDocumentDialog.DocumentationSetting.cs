namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public partial class PrintDocumentDialog
    {
        /// <summary>The documentation settings the dialog prints with; the property page takes changes from it.</summary>
        public Privalix.SALDesigner.TC3CustomCode.SafetyProject.DocumentationSetting DocumentationSetting { get; set; }
    }
}
