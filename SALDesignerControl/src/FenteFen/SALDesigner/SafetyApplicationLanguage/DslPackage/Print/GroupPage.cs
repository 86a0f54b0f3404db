using System.Text;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Title page of a safety group; it has only the frame and the group name as page info.
    /// </summary>
    public class GroupPage : PdfPageBase
    {
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="safetyProjectDocument"></param>
        /// <param name="safetyName"></param>
        public GroupPage(SafetyProjectDocument safetyProjectDocument, string safetyName)
            : base(safetyProjectDocument)
        {
            PageInfo = Resources.GetString("PDF_TwinSAFEGroup") + " " + safetyName;
        }

        /// <summary>
        /// Draw Method which You have to override with Graphic-Commands for every Page-Class
        /// </summary>
        public override void Draw()
        {
            // The frame is drawn in Draw rather than the constructor, unlike the table pages,
            // which draw it when built.
            DrawFrame();
        }
    }
}
