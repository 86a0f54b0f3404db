using System.ComponentModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomToolboxHandling
{
    public static partial class CustomToolboxItemManager
    {
        /// <summary>
        /// Makes the toolbox item of a user function block: its prototype copies the block (with
        /// its ports) when dragged onto a diagram; its id joins the project's session guid and the
        /// definition's id, as RemoveCustomToolboxItem looks it up; it shows only on safety
        /// application diagrams.
        /// </summary>
        private static CustomModelingToolboxItem CreateCustomModelingToolBoxItem(SafetyProjectNode spn, UserFunctionBlock ufb, ToolboxItemViewModel toolboxItemInfo)
        {
            if (ufb == null)
            {
                return null;
            }

            string id = spn.SessionProjectGuid.ToString() + "_" + ufb.SchematicGuid.ToString();
            var filters = new[] { new ToolboxItemFilterAttribute(SafetyApplicationLanguageToolboxHelperBase.ToolboxFilterString, ToolboxItemFilterType.Require) };
            return new CustomModelingToolboxItem(
                id,
                0,
                toolboxItemInfo.Name,
                Images.FileNode_UserFb,
                toolboxItemInfo.Category,
                toolboxItemInfo.Category,
                toolboxItemInfo.Name,
                toolboxItemInfo.Description,
                CreateElementToolPrototype(ufb.Store, ufb),
                filters,
                toolboxItemInfo.Version,
                toolboxItemInfo.Company);
        }
    }
}
