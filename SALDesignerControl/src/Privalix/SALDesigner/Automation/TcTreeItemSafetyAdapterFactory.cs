/*
 * Builds the automation adapter for a safety hierarchy node from its tree item type. Project,
 * alias device and group types get their dedicated adapter classes. Every other type, including
 * the listed file and configuration types, gets the generic adapter, named after the type's enum
 * value.
 */
namespace Privalix.SALDesigner.Automation
{
    using Microsoft.VisualStudio.Project;
    using global::TwinCAT.XAE.Automation;
    using TCatSysManagerLib;

    class TcTreeItemSafetyAdapterFactory : TcTreeItemAdapterFactory<TcSafTreeItemAdapter, HierarchyNode>
    {
        protected override TcSafTreeItemAdapter OnCreate(HierarchyNode vsNode, TREEITEMTYPES type, int subType)
        {
            TcSafTreeItemAdapter adapter = null;

            switch (type)
            {
                case TREEITEMTYPES.TREEITEMTYPE_SAF_APP:
                    adapter = new SafetyTreeItemProjectAdapter(vsNode, subType);
                    break;
                case TREEITEMTYPES.TREEITEMTYPE_SAF_ALIASDEV:
                    adapter = new SafetyTreeItemAliasAdapter(vsNode, subType);
                    break;
                case TREEITEMTYPES.TREEITEMTYPE_SAF_GROUP:
                    adapter = new SafetyTreeItemGroupAdapter(vsNode, subType);
                    break;
                // These labels fall into the default branch and behave exactly like any unlisted
                // type.
                case TREEITEMTYPES.TREEITEMTYPE_SAF_GENERATEDCODE:
                case TREEITEMTYPES.TREEITEMTYPE_SAF_H_FILE:
                case TREEITEMTYPES.TREEITEMTYPE_SAF_C_FILE:
                case TREEITEMTYPES.TREEITEMTYPE_SAF_SDS_FILE:
                case TREEITEMTYPES.TREEITEMTYPE_SAF_SYSTEMCONFIG:
                case TREEITEMTYPES.TREEITEMTYPE_SAF_DEPENDENTFILE:
                default:
                    // Example: TREEITEMTYPE_SAF_C_FILE produces a generic adapter whose sub-type
                    // name is "TREEITEMTYPE_SAF_C_FILE".
                    adapter = new TcSafTreeItemAdapter(vsNode, type, subType, type.ToString());
                    break;
            }

            return adapter;
        }
    }
}
