/*
 * Supplies the process-image tab for an EsiFsoeAliasDevice, where input and output message sizes
 * are computed from the device's IO bit sizes and cannot be chosen. The refresh overrides clear
 * and refill the base class's input and output collections with the device's safety IOs, each
 * wrapped in the view model for its concrete type. Editing either defers to the base
 * implementation or opens a mapping dialog. CanEditImpl and EditImpl test the same mappability
 * condition, and an accepted dialog stores the new mappings, rebuilds the view and reports the
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Microsoft.Internal.VisualStudio.PlatformUI;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class EsiFsoeProcessImageTabViewModel : FsoeAliasDeviceProcessImageTabViewModel
    {
        #region Properties
        /// <summary>
        /// Typed view of the base field; the as cast yields null when the device is not an
        /// EsiFsoeAliasDevice.
        /// </summary>
        protected EsiFsoeAliasDevice AliasDevice
        {
            get { return mAliasDevice as EsiFsoeAliasDevice; }
        }

        /// <summary>
        /// Offers a single entry equal to the computed input size, so there is nothing else to
        /// select.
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
                // Sums the bit sizes of every input IO, including ones without a safety flag, and
                // rounds up to whole bytes: IOs of 1, 8 and 16 bits give (25 + 7) / 8 = 4, and no
                // inputs give 0.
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
                // Same rounding for outputs, e.g. 9 bits give (9 + 7) / 8 = 2 bytes.
                return ((mAliasDevice.IOs.Where(io => io.Direction == IoDirection.Out).Sum(io => io.BitSize) + 7) / 8);
            }
            set
            {
                //cannot be set
            }
        }
        #endregion

        public EsiFsoeProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, EsiFsoeAliasDevice aliasDevice) : base(parentViewModel, aliasDevice)
        {

        }

        protected override void RefreshInputViewModels()
        {
            // Lists only inputs that carry a safety flag, ordered by their bit offset in the
            // message, so the rows can be fewer than the IOs counted in InputMessageSize.
            List<IAliasDeviceIO> ioList = mAliasDevice.IOs.Where(io => io.Direction == IoDirection.In)
                                                                   .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                                                                   .OrderBy(io => io.BitOffsMessage)
                                                                   .ToList();
            // Cleared before refilling so repeated refreshes do not duplicate rows.
            InputViewModels.Clear();
            foreach (IAliasDeviceIO io in ioList)
            {
                // EsiFsoe IOs get their own row view model; any other IO falls back to the generic
                // one.
                if (io is EsiFsoeAliasDeviceIO)
                {
                    InputViewModels.Add(new EsiFsoeAliasDeviceIOViewModel(this, io as EsiFsoeAliasDeviceIO));
                }
                else
                {
                    InputViewModels.Add(new AliasDeviceIOViewModel(this, io));
                }
            }
        }

        protected override void RefreshOutputViewModels()
        {
            // Output counterpart of the input refresh, with the same safety filter and ordering.
            List<IAliasDeviceIO> ioList = mAliasDevice.IOs.Where(io => io.Direction == IoDirection.Out)
                                                                   .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
                                                                   .OrderBy(io => io.BitOffsMessage)
                                                                   .ToList();
            OutputViewModels.Clear();
            foreach (IAliasDeviceIO io in ioList)
            {
                if (io is EsiFsoeAliasDeviceIO)
                {
                    OutputViewModels.Add(new EsiFsoeAliasDeviceIOViewModel(this, io as EsiFsoeAliasDeviceIO));
                }
                else
                {
                    OutputViewModels.Add(new AliasDeviceIOViewModel(this, io));
                }
            }
        }

        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // Requires the exact same runtime type as the current device, so even a derived type
            // is rejected before the base class sees it.
            if (aliasDevice.GetType() != AliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'aliasDevice' is not of type '{0}'.", AliasDevice.GetType()));
            }
            base.OnAliasChanged(aliasDevice);
        }

        protected override bool CanEditImpl(AliasDeviceIOViewModel item, IoDirection direction)
        {
            // Device types listed for the Ax5805 mapping dialog keep the base editing behaviour.
            if (Ax5805IoMappingDialog.SupportedTypes.Contains(AliasDevice.Type))
            {
                return base.CanEditImpl(item, direction);
            }

            Pdo dummyPdoIn = null;
            IEnumerable<ObjectTypeItem> dummyPossibleIOs = null;
            // The && order reads the PDO only after GetMappableItems returned true; a fixed PDO,
            // an empty candidate list or a device that can have internal IOs falls through to the
            // base decision.
            if(AliasDevice.GetMappableItems(direction, false, out dummyPdoIn, out dummyPossibleIOs) && !dummyPdoIn.IsFixed && dummyPossibleIOs.Count() > 0 && !AliasDevice.CanHaveInternalIOs)
            {
                return true;
            }
            return base.CanEditImpl(item, direction);
        }

        protected override void EditImpl(AliasDeviceIOViewModel item, IoDirection direction)
        {
            if (Ax5805IoMappingDialog.SupportedTypes.Contains(AliasDevice.Type))
            {
                base.EditImpl(item, direction);
                return;
            }

            Pdo dummyPdoIn = null;
            IEnumerable<ObjectTypeItem> dummyPossibleIOs = null;
            // Same condition as CanEditImpl, so the dialog opens exactly where editing was
            // offered.
            if (AliasDevice.GetMappableItems(direction, false, out dummyPdoIn, out dummyPossibleIOs) && !dummyPdoIn.IsFixed && dummyPossibleIOs.Count() > 0 && !AliasDevice.CanHaveInternalIOs)
            {
                EsiFsoeAliasDeviceIoMappingDialogEx dialog = new EsiFsoeAliasDeviceIoMappingDialogEx(AliasDevice, direction);
                WindowHelper.ShowModal(dialog);

                // DialogResult is nullable and only an explicit true counts; CanChange is checked
                // after the dialog has closed.
                if (dialog.DialogResult != null && dialog.DialogResult.Value && CanChange())
                {
                    // Mappings are stored before CompleteRefresh so the rebuilt rows reflect them,
                    // and OnChanged then reports the change.
                    AliasDevice.SetMappings(direction, dialog.ResultMappings);
                    CompleteRefresh();
                    OnChanged();
                }
            }
            else
            {
                base.EditImpl(item, direction);
            }
        }
    }
}
