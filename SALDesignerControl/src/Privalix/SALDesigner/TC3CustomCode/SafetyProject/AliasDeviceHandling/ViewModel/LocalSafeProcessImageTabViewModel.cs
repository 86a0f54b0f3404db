/*
 * Presents the local (internal) process image of an alias device as an editor tab. Input and
 * output sizes are worked out from the device's internal IOs rather than stored. The refresh
 * methods rebuild the IO row lists from those same IOs. The "map info data" checkboxes read and
 * write the selection state of those lists, with the device's input and output mapping modes
 * deciding whether each checkbox is usable and whether it has three states. The input and output
 * members mirror each other and differ only in direction and in which mapping mode they read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class LocalSafeProcessImageTabViewModel : AliasDeviceProcessImageTabViewModel
    {

        public LocalSafeProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, AliasDevice aliasDevice)
            : base(parentViewModel, aliasDevice)
        {
            TabName = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.AliasDeviceEditor_ProcessImageInternalTabName;
            TabType = AliasDeviceViewModelTabType.LocalProcessImageTab;
        }

        public override List<MessageSizeViewModel> PossibleInputMessageSizes
        {
            get
            {
                // A new single-entry list is built on every read from the current
                // InputMessageSize, so the only size offered always matches the IOs and cannot be
                // chosen otherwise.
                return new List<MessageSizeViewModel>() { new InternalProcessImageSizeViewModel(InputMessageSize) };
            }
        }
        public override int InputMessageSize
        {
            get
            {
                // With no internal IO collection, the size stays 0.
                int messageSizeInternal = 0; //in bytes
                if (mAliasDevice.InternalIOs != null)
                {
                    // Bits of incoming IOs without the ProtocolData flag are summed and rounded up
                    // to whole bytes. For example, IOs of 1, 1 and 8 bits give (10 + 7) / 8 = 2
                    // bytes, and no matching IOs give (0 + 7) / 8 = 0.
                    messageSizeInternal = (mAliasDevice.InternalIOs
                        .Where(io => (io.Direction == IoDirection.In) && ((io.SafetyType & IoSafetyType.ProtocolData) == 0))
                        .Sum(io => io.BitSize) + 7) / 8;
                }
                return messageSizeInternal;
            }
            // Assignments are discarded because the size is derived from the IOs alone.
            set { }
        }
        public override List<MessageSizeViewModel> PossibleOutputMessageSizes
        {
            get
            {
                return new List<MessageSizeViewModel>() { new InternalProcessImageSizeViewModel(OutputMessageSize) };
            }
        }
        public override int OutputMessageSize
        {
            get
            {
                int messageSizeInternal = 0; //in bytes
                if (mAliasDevice.InternalIOs != null)
                {
                    // Same rounding as the input size, over outgoing non-protocol IOs; 9 bits, for
                    // instance, give (9 + 7) / 8 = 2 bytes.
                    messageSizeInternal = (mAliasDevice.InternalIOs
                        .Where(io => (io.Direction == IoDirection.Out) && ((io.SafetyType & IoSafetyType.ProtocolData) == 0))
                        .Sum(io => io.BitSize) + 7) / 8;
                }
                return messageSizeInternal;
            }
            // Assignments are discarded; the value is always recomputed from the IOs.
            set { }
        }
        /// <summary>
        /// Size entry for the internal process image, whose display text shows only the data byte
        /// count.
        /// </summary>
        public class InternalProcessImageSizeViewModel : MessageSizeViewModel
        {
            private string mDisplaySize;
            public override string DisplaySize
            {
                get
                {
                    // The text is built once and cached. Size is fixed at construction, so the
                    // cache cannot go stale. A size of 4 gives "4 Bytes Data", and a size of 0
                    // gives an empty string.
                    if (mDisplaySize == null)
                    {
                        mDisplaySize = string.Empty;
                        if (Size > 0)
                        {
                            mDisplaySize += $"{Size} Bytes Data";
                        }
                    }
                    return mDisplaySize;
                }
            }
            public InternalProcessImageSizeViewModel(int size)
                : base(size)
            {
            }
        }
        
        protected override void RefreshInputViewModels()
        {
            // The list is emptied first so repeated refreshes do not duplicate rows.
            InputViewModels.Clear();
            // Only incoming IOs carrying at least one of the Standard, SIL or custom safety flags
            // get a row, so IOs with none of these flags are left out. Rows are ordered by bit
            // offset in the message so the list follows the message layout.
            foreach (IAliasDeviceIO inputIO in mAliasDevice.InternalIOs
                .Where(io => io.Direction == IoDirection.In)
                .Where(io => (io.SafetyType & (IoSafetyType.Standard
                    | IoSafetyType.SafetySil1
                    | IoSafetyType.SafetySil2
                    | IoSafetyType.SafetySil3
                    | IoSafetyType.SafetyCustom)) != 0)
                .OrderBy(io => io.BitOffsMessage)
                .ToList())
            {
                // IOs of the EsiFsoe type get the local process IO row type; every other IO gets
                // the generic alias device IO row.
                if (inputIO is EsiFsoeAliasDeviceIO)
                {
                    InputViewModels.Add(new LocalProcessIOViewModel(this, inputIO as EsiFsoeAliasDeviceIO));
                }
                else
                {
                    InputViewModels.Add(new AliasDeviceIOViewModel(this, inputIO));
                }
            }
        }
        protected override void RefreshOutputViewModels()
        {
            // Cleared before rebuilding, with the same filter, ordering and row choice as the
            // input list.
            OutputViewModels.Clear();
            foreach (IAliasDeviceIO outputIO in mAliasDevice.InternalIOs
                .Where(io => io.Direction == IoDirection.Out)
                .Where(io => (io.SafetyType & (IoSafetyType.Standard
                    | IoSafetyType.SafetySil1
                    | IoSafetyType.SafetySil2
                    | IoSafetyType.SafetySil3
                    | IoSafetyType.SafetyCustom)) != 0)
                .OrderBy(io => io.BitOffsMessage)
                .ToList())
            {
                if (outputIO is EsiFsoeAliasDeviceIO)
                {
                    OutputViewModels.Add(new LocalProcessIOViewModel(this, outputIO as EsiFsoeAliasDeviceIO));
                }
                else
                {
                    OutputViewModels.Add(new AliasDeviceIOViewModel(this, outputIO));
                }
            }
        }



        public override bool IsInputInfoDataMappable
        {
            get
            {
                // Only a SafetyAliasDevice carries mapping modes; any other device makes input
                // info data unmappable.
                SafetyAliasDevice aliasDevice = mAliasDevice as SafetyAliasDevice;
                if (aliasDevice == null)
                    return false;
                // None is the only mode that turns mapping off; a mode value outside the listed
                // cases throws.
                switch (aliasDevice.MapLocalInputsInfoDataMode)
                {
                    case MapIoInfoDataMode.None:
                        return false;
                    case MapIoInfoDataMode.Complete:
                    case MapIoInfoDataMode.ByteWise:
                    case MapIoInfoDataMode.BitWise:
                        return true;
                    default:
                        throw new NotImplementedException($"Case '{aliasDevice.MapLocalOutputsInfoDataMode}' is not implemented (yet).");
                }
            }
        }

        public override bool IsMapInputInfoDataEnabled
        {
            get
            {
                // All conditions must hold: a parent view model with tabs enabled, a mode that
                // allows mapping, and at least one selectable input row. Short-circuiting keeps
                // the null checks ahead of the member accesses.
                return (AliasDeviceViewModel != null)
                        && (AliasDeviceViewModel.AreTabsEnabled)
                        && (IsInputInfoDataMappable)
                        && (InputViewModels != null)
                        && (InputViewModels.AnySelectable);
            }
        }

        public override bool? IsMapInputInfoDataSelected
        {
            get
            {
                // Passes the input list's nullable AllSelected value straight through.
                return InputViewModels.AllSelected;
            }
            set
            {
                bool? propertyValue = value;
                // The rows are changed, and OnChanged raised, only when the value differs from the
                // current aggregate and CanChange permits it.
                if ((propertyValue != IsMapInputInfoDataSelected) && CanChange())
                {
                    InputViewModels.AllSelected = value;
                    OnChanged();
                }

                // Raised even when the change was skipped or refused, so a bound checkbox re-reads
                // and shows the real state.
                OnPropertyChanged(nameof(IsMapInputInfoDataSelected));
            }
        }

        public override bool IsMapInputInfoDataThreeState
        {
            get
            {
                SafetyAliasDevice aliasDevice = mAliasDevice as SafetyAliasDevice;
                if (aliasDevice == null)
                    return false;
                // ByteWise and BitWise give a three-state checkbox; None and Complete give a plain
                // two-state one.
                switch (aliasDevice.MapLocalInputsInfoDataMode)
                {
                    case MapIoInfoDataMode.None:
                    case MapIoInfoDataMode.Complete:
                        return false;
                    case MapIoInfoDataMode.ByteWise:
                    case MapIoInfoDataMode.BitWise:
                        return true;
                    default:
                        throw new NotImplementedException($"Case '{aliasDevice.MapLocalOutputsInfoDataMode}' is not implemented (yet).");
                }
            }
        }

        public override bool IsOutputInfoDataMappable
        {
            get
            {
                // Output mappability follows the output mapping mode, with the same rules as the
                // input side.
                SafetyAliasDevice aliasDevice = mAliasDevice as SafetyAliasDevice;
                if (aliasDevice == null)
                    return false;
                switch (aliasDevice.MapLocalOutputsInfoDataMode)
                {
                    case MapIoInfoDataMode.None:
                        return false;
                    case MapIoInfoDataMode.Complete:
                    case MapIoInfoDataMode.ByteWise:
                    case MapIoInfoDataMode.BitWise:
                        return true;
                    default:
                        throw new NotImplementedException($"Case '{aliasDevice.MapLocalOutputsInfoDataMode}' is not implemented (yet).");
                }
            }
        }

        public override bool IsMapOutputInfoDataEnabled
        {
            get
            {
                // Same enabling conditions as the input checkbox, checked against the output rows.
                return (AliasDeviceViewModel != null)
                        && (AliasDeviceViewModel.AreTabsEnabled)
                        && (IsOutputInfoDataMappable)
                        && (OutputViewModels != null)
                        && (OutputViewModels.AnySelectable);
            }
        }

        public override bool? IsMapOutputInfoDataSelected
        {
            get
            {
                return OutputViewModels.AllSelected;
            }
            set
            {
                bool? propertyValue = value;
                // Mirrors the input setter: the rows are only updated when the value differs and
                // CanChange permits it.
                if ((propertyValue != IsMapOutputInfoDataSelected) && CanChange())
                {
                    OutputViewModels.AllSelected = value;
                    OnChanged();
                }

                // Always notifies so the bound control reflects the actual aggregate after a
                // refused or unchanged set.
                OnPropertyChanged(nameof(IsMapOutputInfoDataSelected));
            }
        }


        public override bool IsMapOutputInfoDataThreeState
        {
            get
            {
                SafetyAliasDevice aliasDevice = mAliasDevice as SafetyAliasDevice;
                if (aliasDevice == null)
                    return false;
                // Three-state only for ByteWise and BitWise output mapping modes.
                switch (aliasDevice.MapLocalOutputsInfoDataMode)
                {
                    case MapIoInfoDataMode.None:
                    case MapIoInfoDataMode.Complete:
                        return false;
                    case MapIoInfoDataMode.ByteWise:
                    case MapIoInfoDataMode.BitWise:
                        return true;
                    default:
                        throw new NotImplementedException($"Case '{aliasDevice.MapLocalOutputsInfoDataMode}' is not implemented (yet).");
                }
            }
        }

    }
}
