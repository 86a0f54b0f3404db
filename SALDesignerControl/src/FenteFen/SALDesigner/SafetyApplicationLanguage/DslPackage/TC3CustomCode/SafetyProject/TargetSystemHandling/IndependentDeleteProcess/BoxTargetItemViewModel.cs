/*
 * Stands for a box in the target-selection tree. It builds child view models for nested boxes and
 * terminals. Its own checkbox is shown and markable only when IsVisible is false and the box's
 * target-system subtype is one of the filter's allowed types.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    public class BoxTargetItemViewModel : TargetItemViewModel
    {
        internal BoxTargetItemViewModel(ITcSmTreeItem tcSmTreeItem, TargetItemViewModel parent, SelectTreeFilter filter, SafetyApplicationLanguagePackage package, ITcSysManager4 sysManager, ITargetItemViewProvider pageViewProvider)
            : base(tcSmTreeItem, parent, filter, package, sysManager, pageViewProvider)
        {
            // All three checkbox flags start cleared, so a box that does not match stays a plain
            // node that cannot be marked.
            IsCheckBoxMarked = false;
            IsCheckBoxMarkable = false;
            IsCheckBoxVisible = false;
            if (IsVisible == false && MatchesFilter())
            {
                IsCheckBoxVisible = true;
                IsCheckBoxMarkable = true;
            }
        }

        protected override void LoadChildren()
        {
            // Child items of any other type are skipped. A nested box becomes another
            // BoxTargetItemViewModel, which loads its own children in turn.
            foreach (ITcSmTreeItem smtreeItem in TcSmTreeItem)
            {
                TargetItemViewModel model = null;

                if (smtreeItem.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_BOX)
                {
                    model = new BoxTargetItemViewModel(smtreeItem, this, Filter, Package, SysManager, PageViewModel);
                }

                if (smtreeItem.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_TERM)
                {
                    model = new TerminalTargetItemViewModel(smtreeItem, this, Filter, Package, SysManager, PageViewModel);
                }

                if (model != null)
                {
                    Children.Add(model);
                }
            }
        }

        protected override bool MatchesFilter() 
        { 
            // A missing filter, allowed-type list or subtype counts as no match instead of raising
            // an error.
            if (Filter == null || Filter.AllowedTypes == null || TargetSystemSubType == null)
            {
                return false;
            }
            return (Filter.AllowedTypes.Contains(TargetSystemSubType));
        }
    }
}
