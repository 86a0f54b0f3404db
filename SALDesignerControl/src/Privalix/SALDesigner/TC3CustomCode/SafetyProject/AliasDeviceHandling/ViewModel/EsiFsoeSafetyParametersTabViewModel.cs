/*
 * Two concrete safety-parameter tabs over one alias device that differ in which parameter list
 * they feed the shared base, and in that the local tab can offer and store the incremental
 * download option.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class EsiFsoeSafetyParametersTabViewModel : BaseEsiFsoeSafetyParametersTabViewModel
    {
        public EsiFsoeSafetyParametersTabViewModel(AliasDeviceViewModel parentViewModel, EsiFsoeAliasDevice aliasDevice)
           : base(parentViewModel, aliasDevice)
        {
            TabName = Resources.AliasDeviceEditor_SafetyParameterTabName;
            TabType = AliasDeviceViewModelTabType.SafetyParametersTab;
        }

        /// <summary>
        /// Returns the device's own list; the base rebuilds its rows from it on every read.
        /// </summary>
        protected override List<ObjectTypeItem> GetSafetyParameters()
        {
            return AliasDevice.SafetyUserParameters;
        }
    }

    public class EsiFsoeLocalSafetyParametersTabViewModel : BaseEsiFsoeSafetyParametersTabViewModel
    {
        public EsiFsoeLocalSafetyParametersTabViewModel(AliasDeviceViewModel parentViewModel, EsiFsoeAliasDevice aliasDevice)
           : base(parentViewModel, aliasDevice)
        {
            TabName = Resources.AliasDeviceEditor_SafetyParameterInternalTabName;
            TabType = AliasDeviceViewModelTabType.LocalSafetyParametersTab;
        }

        protected override List<ObjectTypeItem> GetSafetyParameters()
        {
            // Supplies the internal parameter list, so this tab shows entries kept apart from the
            // user safety parameters.
            return AliasDevice.InternalSafetyUserParameters;
        }

        public override bool EnableIncrementalDownloadVisibility
        {
            get
            {
                // Shown only when the TwinSAFE logic supports safe user parameters in FRAM and the
                // device is linked locally.
                return AliasDevice.TwinSAFELogic.IsSupportedSafeUserParamInFRAM
                    && AliasDevice.LinkingMode == LinkingModeEnum.Local;
            }
        }
        
        public override bool EnableIncrementalDownloadIsChecked
        {
            get
            {
                return AliasDevice.IncrementalDownloadEnabled;
            }
            set
            {
                // Writes of an unchanged value, or any write that CanChange refuses, leave the
                // device untouched and raise no notification.
                if (value != AliasDevice.IncrementalDownloadEnabled)
                {
                    if (CanChange())
                    {
                        AliasDevice.IncrementalDownloadEnabled = value;

                        // The property notification is raised before OnChanged reports the
                        // modification.
                        OnPropertyChanged("EnableIncrementalDownloadIsChecked");
                        OnChanged();
                    }
                }
            }
        }
    }
}
