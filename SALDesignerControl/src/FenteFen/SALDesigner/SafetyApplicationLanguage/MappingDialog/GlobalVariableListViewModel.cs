/*
 * Creates one child node for every usage of every variable in a global variable list, flattened
 * under the list's node in enumeration order.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    public class GlobalVariableListViewModel : MappingItemViewModel<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableList>
    {
        public GlobalVariableListViewModel(BaseItemViewModel parent, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableList gvl, MappingDialogViewModel rootViewModel)
            : base(parent, gvl, rootViewModel)
        {
            foreach (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariable item in gvl)
            {
                foreach (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL.GlobalVariableUsages usage in item.Usages)
                {
                    VariableUsagesItemViewModel itemViewModel = new VariableUsagesItemViewModel(this, usage, RootViewModel);
                    this.Children.Add(itemViewModel);
                }
            }
        }

        public override string Name
        {
            get
            {
                return this.Object.VariableContainerName;
            }
            // Assignments are ignored. Name always reads the list's container name.
            set
            {
            }
        }
    }
}
