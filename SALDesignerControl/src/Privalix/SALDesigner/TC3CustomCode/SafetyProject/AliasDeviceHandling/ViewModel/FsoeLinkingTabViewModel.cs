/*
 * Drives the linking tab for an FSoE alias device. It ties the device to a target-system hardware
 * item through the device's ObjectId, shows that item's path and hardware address, and creates
 * input and output mappings. Mapping, unmapping, refreshing and address takeover are allowed only
 * in Automatic mode, while creating links is allowed only in Manual mode. Each operation reads the
 * process image from the device's directory at the time of the call, and a null image leads to the
 * not-available text or to no action. Mapping and unmapping change ObjectId and then call Refresh,
 * which rewrites PhysicalDevice and the hardware address and raises change notifications for the
 * bound view.
 */
using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class FsoeLinkingTabViewModel : SafeLinkingTabViewModel
    {
        #region Attributes

        /// <summary>
        /// Set on the first Dispose call; the base Dispose still runs on every call.
        /// </summary>
        private bool mIsDisposed;

        #endregion Attributes

        public FsoeLinkingTabViewModel(AliasDeviceViewModel parentViewModel, FsoeAliasDevice aliasDevice)
            : base(parentViewModel, aliasDevice)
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
            get { return Resources.AliasDeviceEditor_FsoeAddressLabel; }
        }

        public override string FullNameInput
        {
            get
            {
                string value;
                // The process image is read on every get rather than cached. A null image and a
                // failed GetPath both give the not-available text.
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
                // Same lookup as FullNameInput, but for the output direction.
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

        protected override bool CanTakeOverHardwareAddress()
        {
            // All four conditions must hold: Automatic mode, a nonzero hardware address, a
            // hardware address that differs from SafetyAddress, and a blank address string.
            // Example: with a hardware address of 18 and a SafetyAddress of 5 the result is true.
            // After TakeOverHardwareAddress sets SafetyAddress to 18, the inequality fails and the
            // command turns off.
            return mAliasDevice.LinkingMode == LinkingModeEnum.Automatic &&
                   mHardwareAddressUInt != 0 &&
                   mHardwareAddressUInt != SafetyAddress &&
                   String.IsNullOrWhiteSpace(mHardwareAddressString);
        }

        protected override void TakeOverHardwareAddress()
        {
            if (CanTakeOverHardwareAddress())
            {
                SafetyAddress = mHardwareAddressUInt;
            }
        }

        protected override bool CanMapPhysicalDevice()
        {
            return (mAliasDevice.LinkingMode == LinkingModeEnum.Automatic);
        }

        protected override void MapPhysicalDevice()
        {
            if (CanMapPhysicalDevice())
            {
                ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
                // CanMapPhysicalDevice checks only the mode, so a missing process image is handled
                // here by returning without a change.
                if (targetSystemProcessImage == null)
                {
                    return;
                }

                TCatSysManagerLib.ITcSmTreeItem targetHardware;
                uint targetHardwareId;
                // If SelectTargetHardware returns false, ObjectId and the displayed values are
                // left as they are.
                if (targetSystemProcessImage.SelectTargetHardware(mAliasDevice, out targetHardwareId, out targetHardware))
                {
                    // ObjectId is written, and OnChanged raised, only when a different item was
                    // chosen and editing is allowed. Refresh still runs after any successful
                    // selection, including a reselection of the same item.
                    if (mAliasDevice.ObjectId != targetHardwareId && CanChange())
                    {
                        mAliasDevice.ObjectId = targetHardwareId;
                        OnChanged();
                    }
                    Refresh();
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
                // Setting ObjectId to 0 makes CanRefresh false, so Refresh takes its clearing
                // branch: an empty PhysicalDevice and a hardware address of 0.
                mAliasDevice.ObjectId = 0;
                Refresh();
                OnChanged();
            }
        }

        protected override bool CanRefresh()
        {
            return (mAliasDevice.LinkingMode == LinkingModeEnum.Automatic && mAliasDevice.ObjectId != 0);
        }

        protected override void Refresh()
        {
            if (CanRefresh())
            {
                string path;
                ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
                if (targetSystemProcessImage != null &&
                    targetSystemProcessImage.GetPath(mAliasDevice.ObjectId, out path))
                {
                     // A null image or an ObjectId that no longer resolves gives the not-available
                     // text instead of a path.
                     PhysicalDevice = path;
                }
                else
                {
                     PhysicalDevice = Resources.GeneralStrings_ValueNotAvailable;
                }
                uint safetyAddress;
                // When the device yields no hardware address, the short not-available text is
                // shown instead of a number.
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
           // These notifications are raised in both branches, so the view rereads the path, the
           // address and the takeover command after every refresh.
           OnPropertyChanged("PhysicalDevice");
           OnPropertyChanged("HardwareAddress");
           OnPropertyChanged("TakeOverHardwareAddressCmd");
        }

        protected override bool CanLinkInput()
        {
            ITargetSystemProcessImage targetSystemProcessImage = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
            // Requires Manual mode and a process image that reports it can create the input
            // mapping for this device.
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
            // Exact runtime types are compared, so a subclass of the current device type is also
            // rejected. The ArgumentException names the expected type.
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
                // Placed in finally so that the base Dispose runs even if the derived step throws.
                base.Dispose(disposing);
            }
        }

        #endregion IDisposable
    }
}
