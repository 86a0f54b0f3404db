/*
 * Provides the process image tab view model for PROFIsafe alias devices. Its message size entries
 * show the total bytes and the safe data bytes, where the safe data is four bytes less than the
 * total. The tab lists the device's safety IOs for each direction, lets the user customize them
 * through a mapping dialog, and can reload the process image from the linked IO tree item when the
 * device is linked by hand. Edits go to the alias device first; then the view lists are refreshed
 * and the parent is told through OnChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
	public class ProfiSafeProcessImageTabViewModel : AliasDeviceProcessImageTabViewModel
	{
		#region MessageSizeViewModel
		// ---------------------------------------------------------------------
		// MessageSizeViewModel
		// ---------------------------------------------------------------------

		public class ProfiSafeMessageSizeViewModel : AliasDeviceProcessImageTabViewModel.MessageSizeViewModel
		{
			// -----------------------------------------------------------------
			// Properties
			// -----------------------------------------------------------------

			private string mDisplaySize;
			/// <summary>
			/// The text is built once and cached. There is no check for size zero or less, so Size
			/// 4 shows 0 bytes of safe data and Size 12 shows 8.
			/// </summary>
			public override string DisplaySize
			{
				get
				{
					if (mDisplaySize == null)
					{
						int safeDataSize = Size - 4;
						mDisplaySize += string.Format("{0} Bytes ({1} Bytes Safe Data)",
							Size, safeDataSize);
					}
					return mDisplaySize;
				}
			}

			// -----------------------------------------------------------------
			// Constructor / Destructor
			// -----------------------------------------------------------------

			public ProfiSafeMessageSizeViewModel(int size)
				: base(size)
			{
			}
		}
		#endregion

		// ---------------------------------------------------------------------
		// Private properties
		// ---------------------------------------------------------------------

		protected ProfiSafeAliasDevice AliasDevice { get { return mAliasDevice as ProfiSafeAliasDevice; } }

		// ---------------------------------------------------------------------
		// Public properties
		// ---------------------------------------------------------------------

		public override List<MessageSizeViewModel> PossibleInputMessageSizes { get { return PossibleMessageSizes; } }
		/// <summary>
		/// Nothing happens when the value is unchanged or changes are blocked. The model is updated
		/// before the rebuild, so the refreshed input list reflects the new size.
		/// </summary>
		public override int InputMessageSize
		{
			get { return AliasDevice.InputMessageSize; }
			set
			{
				if (AliasDevice.InputMessageSize != value && CanChange())
				{
					AliasDevice.InputMessageSize = value;
					OnPropertyChanged("InputMessageSize");
					RefreshInputViewModels();
					OnChanged();
				}
			}
		}

		public override List<MessageSizeViewModel> PossibleOutputMessageSizes { get { return PossibleMessageSizes; } }
		public override int OutputMessageSize
		{
			get { return AliasDevice.OutputMessageSize; }
			set
			{
				if (AliasDevice.OutputMessageSize != value && CanChange())
				{
					AliasDevice.OutputMessageSize = value;
					OnPropertyChanged("OutputMessageSize");
					RefreshOutputViewModels();
					OnChanged();
				}
			}
		}

		/// <summary>
		/// New view model instances are created on every read.
		/// </summary>
		private List<MessageSizeViewModel> PossibleMessageSizes
		{
			get
			{
				var messageSizes = new List<MessageSizeViewModel>();

				if (AliasDevice != null)
				{
					foreach(var size in AliasDevice.PossibleMessageSizes)
					{
						messageSizes.Add(new ProfiSafeMessageSizeViewModel(size));
					}
				}

				return messageSizes;
			}
		}

		/// <summary>
		/// A size of exactly 4 gives false whatever the base class rules say; a size of 5 hands the
		/// decision to the base class.
		/// </summary>
		public override bool IsMapInputInfoDataEnabled
		{
			get
			{
				// if the size is not enough to cover just the
				// two required PROFIsafe bytes, then...
				return (InputMessageSize > 4) && 
					// ...do the rest of the tests as in the base class
					base.IsMapInputInfoDataEnabled;
			}
		}

		public override bool IsMapOutputInfoDataEnabled
		{
			get
			{
				// if the size is not enough to cover just the
				// two required PROFIsafe bytes, then...
				return (OutputMessageSize > 4) && 
					// ...do the rest of the tests as in the base class
					base.IsMapOutputInfoDataEnabled;
			}
		}

		/// <summary>
		/// Turns on the command whose availability is decided by CanGetProcessImageFromTreeItem.
		/// </summary>
		public override bool IsGettingProcessImageFromTreeItemSupported { get { return true; } }

		// ---------------------------------------------------------------------
		// Constructor / Destructor
		// ---------------------------------------------------------------------

		public ProfiSafeProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, ProfiSafeAliasDevice aliasDevice) : base(parentViewModel, aliasDevice)
		{
		}

		#region Overrides
		// ---------------------------------------------------------------------
		// Overrides
		// ---------------------------------------------------------------------

		protected override void RefreshInputViewModels()
		{
			// The IOs are filtered by direction and by having any SafetyAny flag set, then ordered
			// by bit offset in the message.
			var ios = mAliasDevice.IOs
				.Where(io => io.Direction == IoDirection.In)
				.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
				.OrderBy(io => io.BitOffsMessage)
				.ToList();

			InputViewModels.Clear();
			foreach (var io in ios)
			{
				// The runtime type of each IO decides whether its row can be edited through the
				// custom IO dialog.
				if (io is CustomSafetyAliasDeviceIO)
				{
					InputViewModels.Add(new CustomSafetyAliasDeviceIOViewModel(this, (CustomSafetyAliasDeviceIO)io));
				}
				else
				{
					InputViewModels.Add(new AliasDeviceIOViewModel(this, io));
				}
			}
		}

		protected override void RefreshOutputViewModels()
		{
			var ios = mAliasDevice.IOs
				.Where(io => io.Direction == IoDirection.Out)
				.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
				.OrderBy(io => io.BitOffsMessage)
				.ToList();

			OutputViewModels.Clear();
			foreach (var io in ios)
			{
				if (io is CustomSafetyAliasDeviceIO)
				{
					OutputViewModels.Add(new CustomSafetyAliasDeviceIOViewModel(this, (CustomSafetyAliasDeviceIO)io));
				}
				else
				{
					OutputViewModels.Add(new AliasDeviceIOViewModel(this, io));
				}
			}
		}

		public override void OnAliasChanged(AliasDevice aliasDevice)
		{
			// The runtime types must match exactly, or an ArgumentException naming the expected
			// type is thrown.
			if (aliasDevice.GetType() != AliasDevice.GetType())
			{
				var cx = string.Format("'aliasDevice' is not of type '{0}'.",
					AliasDevice.GetType());
				throw new ArgumentException(cx);
			}
			base.OnAliasChanged(aliasDevice);
		}

		protected override bool CanEditImpl(AliasDeviceIOViewModel item, IoDirection direction)
		{
			// The cast succeeds only for ProfiSafeAliasDevice, and such a device can always be
			// edited here.
			if (AliasDevice != null)
			{
				// process image can be customized:
				// --> allow always editing, disregarding the base rules of AliasDeviceProcessImageTabViewModel
				return true;
			}

			return base.CanEditImpl(item, direction);
		}

		protected override void EditImpl(AliasDeviceIOViewModel item, IoDirection direction)
		{
			if (AliasDevice != null)
			{
				// process image can be customized
				ICustomizableProcessImageAliasDevice aliasDevice = AliasDevice;
				// The dialog edits the whole set of data IOs for the given direction.
				var dlg = new CustomSafetyAliasDeviceIoMappingDialogEx(aliasDevice, direction);
				dlg.Preselect(item != null ? item.AliasDeviceIO : null);
				Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dlg);
				// On OK, the data size is the highest end bit: an IO at data bit 8 with 16 bits
				// gives 24. When no IOs are configured, the data size is 0.
				if (dlg.DialogResult != null && dlg.DialogResult.Value)
				{
					// set the size of the data area as the bitsize of the last physical IO at these mappings
					var dataSize = dlg.ConfiguredIAliasDeviceIOs.Select(io => io.BitOffsData + io.BitSize).DefaultIfEmpty().Max();

					// save the changes
					aliasDevice.SetDataIOs(direction, dataSize, dlg.ConfiguredIAliasDeviceIOs);

					// refresh
					CompleteRefresh();
					OnChanged();
				}
			}
			else
			{
				// process image cannot be customized
				base.EditImpl(item, direction);
			}
		}

		/// <summary>
		/// A reload is possible only when the device is linked by hand, has an ObjectId above zero,
		/// and its directory has a safety project node.
		/// </summary>
		protected override bool CanGetProcessImageFromTreeItem(object param)
		{
			return AliasDevice != null && 
				AliasDevice.AliasDeviceDirectory != null && 
				AliasDevice.AliasDeviceDirectory.SafetyProjectNode != null && 
				AliasDevice.LinkingMode == LinkingModeEnum.Manual && 
				AliasDevice.ObjectId > 0;
		}

		protected override void GetProcessImageFromTreeItem(object param)
		{
			if (CanGetProcessImageFromTreeItem(param) && CanChange())
			{
				// The result is stored and the refresh runs first, so the view shows whatever
				// state the device is left in even when the reload fails.
				bool result = AliasDevice.TryRefreshProcessImageFromIoTreeItem();
				CompleteRefresh();
				OnChanged();
				if (!result)
				{
                    // The error dialog is shown on top of other windows, with one OK button and a
                    // warning icon.
                    bool topMost = true;
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs.ScrollableMessageDialog.ShowModal(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.AliasDeviceEditor_Error_FailedToGetProcessImageFromIOTreeItem, null, topMost, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}
		#endregion
	}
}
