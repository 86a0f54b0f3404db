/*
 * Represents a terminal in the target tree as a leaf that loads no children. It matches the filter
 * only when the filter's allowed types include the terminal's subtype.
 */
using System.Linq;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    /// <summary>
    ///     Item is a terminal
    /// </summary>
    internal class TerminalTargetItemViewModel : TargetItemViewModel
    {
        public TerminalTargetItemViewModel(ITcSmTreeItem tcSmTreeItem, TargetItemViewModel parent,
            SelectTreeFilter filter, SafetyApplicationLanguagePackage package,
            ITcSysManager4 sysManager, ITargetItemViewProvider pageViewProvider)
            : base(tcSmTreeItem, parent, filter, package, sysManager, pageViewProvider)
        {
        }

        protected override void LoadChildren()
        {
        }

        protected override bool MatchesFilter()
        {
            // A missing filter, missing AllowedTypes or missing subtype each give false, so the
            // terminal is excluded rather than throwing.
            return Filter?.AllowedTypes != null && TargetSystemSubType != null &&
                   Filter.AllowedTypes.Contains(TargetSystemSubType);
        }
    }
}
