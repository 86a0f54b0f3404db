/*
 * Stands for a top-level device in the target-selection tree. Its children are only the box items
 * directly under its tree item, and it never matches the filter, so the device itself cannot be
 * selected.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    public class DeviceTargetItemViewModel : TargetItemViewModel
    {        
        internal DeviceTargetItemViewModel(ITcSmTreeItem tcSmTreeItem, TargetItemViewModel parent, SelectTreeFilter filter, SafetyApplicationLanguagePackage package, ITcSysManager4 sysManager, ITargetItemViewProvider pageViewProvider)
            : base(tcSmTreeItem, parent, filter, package, sysManager, pageViewProvider)
        {
        }            

        protected override void LoadChildren()
        {
            foreach (ITcSmTreeItem smtreeItem in TcSmTreeItem)
            {
                if (smtreeItem.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_BOX)
                {
                    Children.Add(new BoxTargetItemViewModel(smtreeItem, this, Filter, Package, SysManager, PageViewModel));
                }
            }
        }

        protected override bool MatchesFilter() 
        { 
            // Returning false keeps devices out of the selection; only the boxes below them can
            // match.
            return false;
        }
    }
}
