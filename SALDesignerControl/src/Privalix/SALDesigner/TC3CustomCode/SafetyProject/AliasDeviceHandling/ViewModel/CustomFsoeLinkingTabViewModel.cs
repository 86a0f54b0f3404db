/*
 * Backs the linking tab for custom FSoE alias devices. Only manual linking is offered, and
 * hardware address takeover is never available. Mapping, unmapping and lookup of the counterpart
 * go through the device's AutoLinkingHelper, using the same info shape each time. Input and output
 * links and their displayed paths come from the directory's target system process image.
 * CompleteRefresh runs the base refresh and then Refresh, which recomputes the physical device
 * text and hardware address and raises their change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Class holding the linking information of custom FSoE alias devices. 
    /// </summary>
    public class CustomFsoeLinkingTabViewModel : SafeLinkingTabViewModel
    {
        #region Members

        /// <summary>
        /// Static, so the label text is built once when the type is initialized and shared by all
        /// instances.
        /// </summary>
        private static string mPhysicalDeviceLabel = String.Format("{0}:", Resources.GeneralStrings_AliasDevice);

        private bool mIsDisposed = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor. 
        /// </summary>
        public CustomFsoeLinkingTabViewModel(AliasDeviceViewModel parentViewModel, CustomFsoeAliasDevice aliasDevice)
            : base(parentViewModel, aliasDevice)
        {
            TabType = AliasDeviceTabViewModel.AliasDeviceViewModelTabType.LinkingTab;
        }

        #endregion

        #region Properties

        protected CustomFsoeAliasDevice AliasDevice
        {
            get { return mAliasDevice as CustomFsoeAliasDevice; }
        }

        public override bool IsPhysicalDeviceEnabled
        {
            get { return true; }
        }

        public override string PhysicalDeviceLabel
        {
            get { return mPhysicalDeviceLabel; }
        }

        public override string FullNameInput
        {
            get
            {
                string path;

                // Shows the process image's input path, or the not-available text when the
                // directory has no process image or GetPath reports failure; FullNameOutput works
                // the same way for outputs.
                ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

                if (targetSystemProcessImage != null && targetSystemProcessImage.GetPath(mAliasDevice, IoDirection.In, out path))
                {
                    return path;
                }

                return Resources.GeneralStrings_ValueNotAvailable;
            }
        }

        public override string FullNameOutput
        {
            get
            {
                string path;

                ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

                if (targetSystemProcessImage != null && targetSystemProcessImage.GetPath(mAliasDevice, IoDirection.Out, out path))
                {
                    return path;
                }

                return Resources.GeneralStrings_ValueNotAvailable;
            }
        }

        #endregion

        #region SafeLinkingTabViewModel methods

        /// <summary>
        /// <see cref="SafeLinkingTabViewModel.GetLinkingModesEnabledState(LinkingModeEnum)"/> 
        /// </summary>
        protected override bool GetLinkingModesEnabledState(LinkingModeEnum linkingMode)
        {
            // Only Manual is enabled; Automatic, Local and any value not listed keep the false
            // default.
            var linkingModeEnabledState = false;

            switch (linkingMode)
            {
                case LinkingModeEnum.Manual:
                    linkingModeEnabledState = true;
                    break;

                case LinkingModeEnum.Automatic:
                case LinkingModeEnum.Local:
                    linkingModeEnabledState = false;
                    break;
            }
            return linkingModeEnabledState;
        }

        /// <summary>
        /// <see cref="SafeLinkingTabViewModel.CanTakeOverHardwareAddress()"/>.
        /// </summary>
        protected override bool CanTakeOverHardwareAddress()
        {
            // Always false, so the command never runs the empty TakeOverHardwareAddress.
            return false;
        }

        protected override void TakeOverHardwareAddress()
        {
        }

        #endregion

        #region SafeDeviceLinkingTabViewModel Members

        protected override bool CanMapPhysicalDevice()
        {
            // Mapping needs only the helper; unmapping and refreshing additionally need a
            // non-empty CustomFsoeConnectionGuid.
            return this.AliasDevice != null && this.AliasDevice.AutoLinkingHelper != null;
        }

        protected override void MapPhysicalDevice()
        {
            if (CanMapPhysicalDevice())
            {
                // Map, Unmap and Refresh all build the same info: this device with MultiSettingId
                // 1.
                this.AliasDevice.AutoLinkingHelper.Map(new CustomFsoeAliasDeviceAutoLinkingInfo
                {
                    CustomFsoeAliasDevice = this.AliasDevice,
                    MultiSettingId = 1
                });
            }
        }

        protected override bool CanUnmapPhysicalDevice()
        {
            return this.AliasDevice != null && this.AliasDevice.AutoLinkingHelper != null && System.Guid.Empty != this.AliasDevice.CustomFsoeConnectionGuid;
        }

        protected override void UnmapPhysicalDevice()
        {
            if (CanUnmapPhysicalDevice())
            {
                this.AliasDevice.AutoLinkingHelper.Unmap(new CustomFsoeAliasDeviceAutoLinkingInfo
                {
                    CustomFsoeAliasDevice = this.AliasDevice,
                    MultiSettingId = 1
                });
            }
        }

        protected override bool CanRefresh()
        {
            return this.AliasDevice != null && this.AliasDevice.AutoLinkingHelper != null && System.Guid.Empty != this.AliasDevice.CustomFsoeConnectionGuid;
        }

        protected override void Refresh()
        {
            if (CanRefresh())
            {
                var info = new CustomFsoeAliasDeviceAutoLinkingInfo
                {
                    CustomFsoeAliasDevice = this.AliasDevice,
                    MultiSettingId = 1
                };
                List<CustomFsoeAliasDeviceAutoLinkingInfo> linkedInfos = null;

                // A failed lookup, a null list and an empty list all end in the not-available
                // branch below.
                if (this.AliasDevice.AutoLinkingHelper.GetLinkedCounterParts(info, out linkedInfos) && linkedInfos != null && linkedInfos.Any())
                {
                    if (linkedInfos.Count == 1)
                    {
                        // With exactly one counterpart its full path is shown, falling back to the
                        // not-available text when GetPath returns null.
                        string res = linkedInfos.FirstOrDefault()?.GetPath(true);
                        PhysicalDevice = res ?? Resources.GeneralStrings_ValueNotAvailable;
                        SetHardwareAddress(Resources.GeneralStrings_ValueNotAvailableShort);
                    }
                    else
                    {
                        // With several counterparts their names are joined, for example "A, B";
                        // entries that are null or lack a device appear as the not-available text.
                        PhysicalDevice = string.Join(", ", linkedInfos.Select(c => (c != null && c.CustomFsoeAliasDevice != null ? c.GetName(true) : Resources.GeneralStrings_ValueNotAvailable)));
                        SetHardwareAddress(Resources.GeneralStrings_ValueNotAvailableShort);
                    }
                }
                else
                {
                    PhysicalDevice = Resources.GeneralStrings_ValueNotAvailable;
                    SetHardwareAddress(Resources.GeneralStrings_ValueNotAvailableShort);
                }
            }
            else
            {
                // When refresh is impossible, such as when no helper or connection GUID is
                // present, the field is blanked and the address set to 0 instead of showing
                // not-available text.
                PhysicalDevice = string.Empty;
                SetHardwareAddress(0);
            }

            // Raised in every branch so the bindings pick up whichever values were set above.
            OnPropertyChanged("PhysicalDevice", "HardwareAddress", "TakeOverHardwareAddressCmd");
        }

        internal override void CompleteRefresh()
        {
            base.CompleteRefresh();

            // Runs after the base refresh so the physical device text reflects the state the base
            // has just refreshed.
            Refresh();
        }

        #endregion

        #region SafeLinkingTabViewModel methods

        #region commands

        protected override bool CanLinkInput()
        {
            ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

            // Linking is allowed only in manual mode and only when a process image exists that
            // reports it can create the mapping for this direction.
            return (mAliasDevice.LinkingMode == LinkingModeEnum.Manual
                    && targetSystemProcessImage != null
                    && targetSystemProcessImage.CanCreateMapping(mAliasDevice, IoDirection.In));
        }

        protected override void LinkInput()
        {
            if (CanLinkInput())
            {
                List<ITcSmTreeItem> addedMappings;
                List<string> pathNames;
                mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage.CreateMapping(mAliasDevice, IoDirection.In, out pathNames, out addedMappings);
            }
        }

        protected override bool CanLinkOutput()
        {
            ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

            return (mAliasDevice.LinkingMode == LinkingModeEnum.Manual
                    && targetSystemProcessImage != null
                    && targetSystemProcessImage.CanCreateMapping(mAliasDevice, IoDirection.Out));
        }

        protected override void LinkOutput()
        {
            if (CanLinkOutput())
            {
                List<ITcSmTreeItem> addedMappings;
                List<string> pathNames;
                mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage.CreateMapping(mAliasDevice, IoDirection.Out, out pathNames, out addedMappings);
            }
        }

        #endregion

        #endregion

        #region AliasOverviewWindowTabViewModel methods

        /// <summary>
        /// <see cref="AliasDeviceTabViewModel.OnAliasChanged(AliasDevice)"/>.
        /// </summary>
        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // As in the connection tab, the new device must have the same concrete type or an
            // ArgumentException is thrown.
            if (aliasDevice.GetType() != mAliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'aliasDevice' is not of type '{0}'.", mAliasDevice.GetType().Name));
            }

            base.OnAliasChanged(aliasDevice);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Only the flag is set here; the finally block always passes disposal on to the base
            // class.
            try
            {
                if (!mIsDisposed)
                {
                    mIsDisposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
