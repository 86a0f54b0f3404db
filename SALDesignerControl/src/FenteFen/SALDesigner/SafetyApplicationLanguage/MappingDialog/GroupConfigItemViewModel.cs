/*
 * Wraps a group configuration as a mapping-tree node with one port child per entry in
 * GroupPortsConfig, each typed by that entry's GroupPortXmlName.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    public class GroupConfigItemViewModel : MappingItemViewModel<GroupConfig>
    {

        public GroupConfigItemViewModel(GroupItemViewModel parent, GroupConfig grpConfig, MappingDialogViewModel rootViewModel)
            : base(parent, grpConfig, rootViewModel)
        {
         
            foreach (var groupPort in grpConfig.GroupPortsConfig)
            {

                var portVM = new GroupPortSafeCItemViewModel(this, groupPort, groupPort.GroupPortXmlName , RootViewModel);
                Children.Add(portVM);

            }
           

        }


        public override string Name
        {
            get
            {
                // This node has no caption of its own and shows the parent group's name, so it
                // reads the same as its group.
                return Parent.Name;
            }
        }


    }
}
