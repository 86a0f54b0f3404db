namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Owner of the documentation's strings: the print classes read them through a
    /// ComponentResourceManager of this type, which finds PrintDocumentDialog.resx by its name.
    /// </summary>
    public class PrintDocumentDialog
    {
        /// <summary>The documentation settings the dialog prints with; the property page takes changes from it.</summary>
        public Privalix.SALDesigner.TC3CustomCode.SafetyProject.DocumentationSetting DocumentationSetting { get; set; }
    }
}
