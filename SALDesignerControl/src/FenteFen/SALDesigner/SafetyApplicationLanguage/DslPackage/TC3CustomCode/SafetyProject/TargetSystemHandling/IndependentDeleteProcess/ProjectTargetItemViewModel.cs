/*
 * Forms the root of one system manager's device tree. It wraps no tree item and has no parent, so
 * it is labelled with the project name passed in. It matches the filter unconditionally, and its
 * children are one DeviceTargetItemViewModel per child of the item looked up by "TIID".
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    public class ProjectTargetItemViewModel : TargetItemViewModel
    {
        private string mPrjName;

        internal ProjectTargetItemViewModel(SelectTreeFilter filter, SafetyApplicationLanguagePackage package, ITcSysManager4 sysManager, SelectPhysicalTerminalPageViewModel pageViewProvider, string projectName)
            : base(null, null, filter, package, sysManager, pageViewProvider)
        {
            mPrjName = projectName;
        }

        protected override void LoadChildren()
        {
            if (SysManager != null)
            {                
                var devices = SysManager.LookupTreeItem("TIID");
                // The tree item is indexed from 1 up to and including ChildCount, and each device
                // gets a null parent.
                for (int i = 1; i <= devices.ChildCount; i++)
                {
                    var device = new DeviceTargetItemViewModel(devices[i], null, Filter, Package, SysManager, PageViewModel);                   
                    Children.Add(device);
                }
            }
        }
        protected override bool MatchesFilter()
        {
            return true;
        }

        public override string Name
        {
            get
            {
                return mPrjName;
            }
        }
    }
}
