namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Owner of the documentation's strings: the print classes read them through a
    /// ComponentResourceManager of this type, which finds PrintDocumentDialog.resx by its name.
    /// </summary>
    public partial class PrintDocumentDialog
    {
    }
}
