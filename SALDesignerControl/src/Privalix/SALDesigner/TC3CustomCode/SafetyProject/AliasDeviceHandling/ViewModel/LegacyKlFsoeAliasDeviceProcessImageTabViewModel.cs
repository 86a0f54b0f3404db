/*
 * Provides the process-image tab for a LegacyKlFsoeAliasDevice, where message sizes are computed
 * from the IO bit sizes and cannot be set. Both refresh overrides go through one helper that picks
 * the input or output collection by direction, lists the safety IOs in message bit order and wraps
 * each in the view model for its concrete type. No editing methods are overridden here, and
 * OnAliasChanged only accepts a device of the exact current type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class LegacyKlFsoeAliasDeviceProcessImageTabViewModel : FsoeAliasDeviceProcessImageTabViewModel
    {
        #region Properties
        protected LegacyKlFsoeAliasDevice AliasDevice
        {
            get { return mAliasDevice as LegacyKlFsoeAliasDevice; }
        }

        /// <summary>
        /// A single entry equal to the computed input size.
        /// </summary>
        public override List<MessageSizeViewModel> PossibleInputMessageSizes
        {
            get
            {
                return new List<MessageSizeViewModel>
                {
                    new FsoeMessageSizeViewModel(InputMessageSize)
                };
            }
        }
        public override int InputMessageSize
        {
            get
            {
                // Total bits of all input IOs rounded up to bytes: 12 bits give (12 + 7) / 8 = 2.
                return ((mAliasDevice.IOs.Where(io => io.Direction == IoDirection.In).Sum(io => io.BitSize) + 7) / 8);
            }
            set
            {
                // cannot be set
            }
        }

        public override List<MessageSizeViewModel> PossibleOutputMessageSizes
        {
            get
            {
                return new List<MessageSizeViewModel>
                {
                    new FsoeMessageSizeViewModel(OutputMessageSize)
                };
            }
        }

        public override int OutputMessageSize
        {
            get
            {
                // Output counterpart; no outputs give (0 + 7) / 8 = 0.
                return ((mAliasDevice.IOs.Where(io => io.Direction == IoDirection.Out).Sum(io => io.BitSize) + 7) / 8);
            }
            set
            {
                //cannot be set
            }
        }
        #endregion

        public LegacyKlFsoeAliasDeviceProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, LegacyKlFsoeAliasDevice aliasDevice) : base(parentViewModel, aliasDevice)
        {

        }

        protected override void RefreshInputViewModels()
        {
            RefreshViewModels(IoDirection.In);
        }

        protected override void RefreshOutputViewModels()
        {
            RefreshViewModels(IoDirection.Out);
        }

        private void RefreshViewModels(IoDirection direction)
        {
            // Any direction other than In selects the output collection.
            ObservableCollection<AliasDeviceIOViewModel> collection = direction == IoDirection.In ? InputViewModels : OutputViewModels;
            // IOs without a safety flag are left out here even though they still count toward the
            // message sizes.
            List<IAliasDeviceIO> ioList = mAliasDevice.IOs.Where(io => io.Direction == direction)
                                                                   .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                                                                   .OrderBy(io => io.BitOffsMessage)
                                                                   .ToList();
            // Cleared first so a repeated refresh does not duplicate rows.
            collection.Clear();
            foreach (IAliasDeviceIO io in ioList)
            {
                // Legacy IOs get the renameable row; any other IO gets the generic row.
                if (io is LegacyKlFsoeAliasDeviceIO)
                {
                    collection.Add(new LegacyKlFsoeAliasDeviceIOViewModel(this, io as LegacyKlFsoeAliasDeviceIO));
                }
                else
                {
                    collection.Add(new AliasDeviceIOViewModel(this, io));
                }
            }
        }

        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // An exact runtime type match is required, so derived types are refused before the
            // base class takes the new device.
            if (aliasDevice.GetType() != AliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'aliasDevice' is not of type '{0}'.", AliasDevice.GetType()));
            }
            base.OnAliasChanged(aliasDevice);
        }
    }
}
