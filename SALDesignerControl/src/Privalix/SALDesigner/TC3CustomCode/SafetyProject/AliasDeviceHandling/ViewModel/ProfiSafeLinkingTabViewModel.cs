/*
 * Drives the linking tab for a ProfiSafe alias device. It links the device to a target-system
 * hardware item through ObjectId, shows its path and hardware address, and creates input and
 * output mappings. Unlike the FSoE variant, taking over the hardware address is never offered.
 * Mapping a new item asks the user whether to load the process image from the IO tree item. Every
 * Refresh also tries to pull F-parameters from that item. Automatic and Manual linking modes are
 * enabled, Local is not, and link creation requires Manual mode with an available process image.
 */
using System;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class ProfiSafeLinkingTabViewModel : SafeLinkingTabViewModel
    {
        #region Attributes

        /// <summary>
        /// Set on the first Dispose call; the base Dispose still runs every time.
        /// </summary>
        private bool mIsDisposed;

        #endregion Attributes

        public ProfiSafeLinkingTabViewModel(AliasDeviceViewModel parentViewModel, ProfiSafeAliasDevice aliasDevice) : base(parentViewModel, aliasDevice)
        {
            TabType = AliasDeviceViewModelTabType.LinkingTab;
        }

        #region Properties

        /// <summary>
        /// Gets the text for the SAFEaddress label.
        /// This text depends on the <see cref="AliasDevice.AliasDeviceType">type</see> of the 
        /// <see cref="AliasDevice"/> this ViewModel belongs to.
        /// The text semantically reflects the role/function of the printed value.
        /// </summary>
        public override string SafetyAddressLabel
        {
            get { return Resources.GeneralStrings_SafeAddress_Colon; }
        }

        public override string FullNameInput
        {
            get
            {
                string value;
                // A null process image or a failed GetPath gives the not-available text.
                ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
                if (targetSystemProcessImage != null &&
                    targetSystemProcessImage.GetPath(mAliasDevice, IoDirection.In, out value))
                {
                    return value;
                }
                return Resources.GeneralStrings_ValueNotAvailable;
            }
        }

        public override string FullNameOutput
        {
            get
            {
                string value;
                ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
                if (targetSystemProcessImage != null &&
                    targetSystemProcessImage.GetPath(mAliasDevice, IoDirection.Out, out value))
                {
                    return value;
                }
                return Resources.GeneralStrings_ValueNotAvailable;
            }
        }

        #endregion

        /// <summary>
        /// Determines if the hardware address is possible to take over.
        /// Doesn't make sense for ProfiSafe devices
        /// </summary>
        /// <returns>Returns always false</returns>
        protected override bool CanTakeOverHardwareAddress()
        {
            return false;
        }

        /// <summary>
        /// Takes over hardware address. Not possible for ProfiSafeAliasDevice
        /// </summary>
        /// <exception cref="NotSupportedException">ProfiSafe AliasDevices don't take over the hardware address, since it doesn't have any meaning </exception>
        protected override void TakeOverHardwareAddress()
        {
            throw new NotSupportedException();
        }

        protected override bool CanMapPhysicalDevice()
        {
            // Unlike the mode-only check used for unmapping, mapping also requires a process image
            // to be present.
            ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
            return (mAliasDevice.LinkingMode == LinkingModeEnum.Automatic && targetSystemProcessImage != null);
        }

        protected override void MapPhysicalDevice()
        {
            if (CanMapPhysicalDevice())
            {
                ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
                // Repeats the null check because the image is read again after
                // CanMapPhysicalDevice.
                if (targetSystemProcessImage == null)
                {
                    return;
                }

                TCatSysManagerLib.ITcSmTreeItem targetHardware;
                uint targetHardwareId;
                if (targetSystemProcessImage.SelectTargetHardware(mAliasDevice, out targetHardwareId, out targetHardware))
                {
                    // The rest of the method runs only when a different item was chosen and
                    // editing is allowed. Reselecting the current item therefore neither prompts
                    // nor refreshes.
                    if (mAliasDevice.ObjectId != targetHardwareId && CanChange())
                    {
                        mAliasDevice.ObjectId = targetHardwareId;

                        bool showAsModalDialog = true;
                        // Yes is the default button. Answering No keeps the new ObjectId but
                        // leaves the process image as it was.
                        var dialogResult = ScrollableMessageDialog.ShowModal(Resources.AliasDeviceEditor_Question_GetProcessImageFromIOTreeItem, null,
                                                                                                         showAsModalDialog,
                                                                                                         System.Windows.Forms.MessageBoxButtons.YesNo,
                                                                                                         System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        if (System.Windows.Forms.DialogResult.Yes == dialogResult)
                        {
                            // A failed load only shows a warning. The link to the new item is
                            // kept, and Refresh and OnChanged still follow.
                            if (!((ProfiSafeAliasDevice) this.mAliasDevice).TryRefreshProcessImageFromIoTreeItem())
                            {
                                ScrollableMessageDialog.ShowModal(Resources.AliasDeviceEditor_Error_FailedToGetProcessImageFromIOTreeItem, null, showAsModalDialog,
                                                                              System.Windows.Forms.MessageBoxButtons.OK,
                                                                              System.Windows.Forms.MessageBoxIcon.Exclamation);
                            }
                        }
                        // Refresh runs before OnChanged, so the path, address and F-parameters are
                        // updated before the change is reported.
                        Refresh();
                        OnChanged();
                    }
                }
            }
        }

        protected override bool CanUnmapPhysicalDevice()
        {
            return (mAliasDevice.LinkingMode == LinkingModeEnum.Automatic && mAliasDevice.ObjectId != 0);
        }

        protected override void UnmapPhysicalDevice()
        {
            if (CanChange())
            {
                mAliasDevice.ObjectId = 0;
                // ObjectId 0 makes CanRefresh false, so Refresh clears the path and address but
                // still calls the F-parameter refresh.
                Refresh();
                OnChanged();
            }
        }

        protected override bool CanRefresh()
        {
            return (mAliasDevice.LinkingMode == LinkingModeEnum.Automatic && mAliasDevice.ObjectId != 0);
        }

        protected override bool GetLinkingModesEnabledState(LinkingModeEnum linkingMode)
        {
            var isEnabled = false;
            // Automatic and Manual are enabled; Local and any value not listed fall through as
            // disabled.
            switch (linkingMode)
            {
                case LinkingModeEnum.Automatic:
                case LinkingModeEnum.Manual:
                    isEnabled = true;
                    break;
                case LinkingModeEnum.Local:
                    isEnabled = false;
                    break;
                default:
                    break;
            }
            return isEnabled;
        }

        protected override void Refresh()
        {
            if (CanRefresh())
            {
                string path;
                ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
                // The path comes from looking up ObjectId in the process image. A missing image or
                // an unknown id gives the not-available text.
                if (targetSystemProcessImage != null &&
                    targetSystemProcessImage.GetPath(mAliasDevice.ObjectId, out path))
                {
                     PhysicalDevice = path; 
                }
                else
                {
                     PhysicalDevice = Resources.GeneralStrings_ValueNotAvailable;
                }
                uint safetyAddress;
                // A device without a hardware address shows the short not-available text.
                if (mAliasDevice.GetHardwareAddress(out safetyAddress))
                {
                    SetHardwareAddress(safetyAddress);
                }
                else
                {
                    SetHardwareAddress(Resources.GeneralStrings_ValueNotAvailableShort);
                }
            }
            else
            {
                 PhysicalDevice = String.Empty; 
                 SetHardwareAddress((uint)0);
            }
            //Take over parameters F_CRC_Length, F_SIL, F_CycleTime from process image (if available) via softlink (ObjectId)
            ((ProfiSafeAliasDevice) mAliasDevice).TryRefreshFParameterFromIoTreeItem();
            // These notifications are raised on every call, in both branches, so the bound fields
            // and the takeover command are reread.
            OnPropertyChanged("PhysicalDevice");
            OnPropertyChanged("HardwareAddress");
            OnPropertyChanged("TakeOverHardwareAddressCmd");
        }

        protected override bool CanLinkInput()
        {
            ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
            // Requires Manual mode and a process image that reports it can create the input
            // mapping.
            return mAliasDevice.LinkingMode == LinkingModeEnum.Manual && targetSystemProcessImage != null && targetSystemProcessImage.CanCreateMapping(mAliasDevice, IoDirection.In);
        }

        protected override void LinkInput()
        {
            if (CanLinkInput())
            {
                System.Collections.Generic.List< TCatSysManagerLib.ITcSmTreeItem > createdMappings;
                System.Collections.Generic.List< string> creationMessages;
                mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage.CreateMapping(mAliasDevice, IoDirection.In, out creationMessages, out createdMappings);
            }
        }

        protected override bool CanLinkOutput()
        {
            ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
            // Same conditions as CanLinkInput, checked for the output direction.
            return mAliasDevice.LinkingMode == LinkingModeEnum.Manual && targetSystemProcessImage != null && targetSystemProcessImage.CanCreateMapping(mAliasDevice, IoDirection.Out);
        }

        protected override void LinkOutput()
        {
            if (CanLinkOutput())
            {
                System.Collections.Generic.List< TCatSysManagerLib.ITcSmTreeItem > createdMappings;
                System.Collections.Generic.List< string> creationMessages;
                mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage.CreateMapping(mAliasDevice, IoDirection.Out, out creationMessages, out createdMappings);
            }
        }

        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // Exact runtime types are compared, so a device of another type, or a subclass, throws
            // ArgumentException naming the expected type.
            if (aliasDevice.GetType() != mAliasDevice.GetType())
            {
                throw new ArgumentException(String.Format("'aliasDevice' is not of type '{0}'.", mAliasDevice.GetType().Name));
            }

            base.OnAliasChanged(aliasDevice);
        }

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!mIsDisposed)
                {
                    mIsDisposed = true;
                }
            }
            finally
            {
                // The base Dispose runs in finally, so it is reached even if the step above
                // throws.
                base.Dispose(disposing);
            }
        }

        #endregion IDisposable
    }
}
