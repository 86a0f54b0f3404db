/*
 * Provides the process image tab view models for FSoE alias devices. It has an abstract FSoE tab
 * base whose message size entries show both the total bytes and the safe data bytes, an IO view
 * model for user-defined safety IOs, and a concrete tab for FSoE devices whose process image can
 * be customized. The concrete tab lists the device's safety IOs for each direction, sorted by bit
 * offset in the message, and picks a view model for each IO from its runtime type. Edits are
 * written to the alias device first; then property notifications are raised, the affected lists
 * are rebuilt and the parent is told through OnChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
	public abstract class FsoeAliasDeviceProcessImageTabViewModel : AliasDeviceProcessImageTabViewModel
	{
		#region Constructor / Destructor
		// ---------------------------------------------------------------------
		// Constructor / Destructor
		// ---------------------------------------------------------------------

		public FsoeAliasDeviceProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, FsoeAliasDevice aliasDevice) : base(parentViewModel, aliasDevice)
		{
		}
		#endregion

		#region MessageSizeViewModel
		// ---------------------------------------------------------------------
		// MessageSizeViewModel
		// ---------------------------------------------------------------------

		public class FsoeMessageSizeViewModel : AliasDeviceProcessImageTabViewModel.MessageSizeViewModel
		{
			// -----------------------------------------------------------------
			// Properties
			// -----------------------------------------------------------------

			private string mDisplaySize;
			/// <summary>
			/// The text is built on first read and cached, so a later change to Size would not
			/// change it; PossibleMessageSizes creates new instances on each read, so each list
			/// gets fresh text.
			/// </summary>
			public override string DisplaySize
			{
				get
				{
					if (mDisplaySize == null)
					{
						if (Size > 0)
						{
							// Integer division rounds down: Size 7 gives (1+3)/2 = 2 and Size 14
							// gives (8+3)/2 = 5. Six bytes are taken off the total before halving.
							int safeDataSize = ((Size - 6) + 3) / 2;
							// The cache starts as null, and += on a null string yields just the
							// formatted text.
							mDisplaySize += string.Format("{0} Bytes ({1} Bytes Safe Data)",
								Size, safeDataSize);
						}
						else
						{
							// A size of zero or less is cached as empty text, so the null check
							// does not run again on every read.
							mDisplaySize = string.Empty;
						}
					}
					return mDisplaySize;
				}
			}

			// -----------------------------------------------------------------
			// Constructor / Destructor
			// -----------------------------------------------------------------

			public FsoeMessageSizeViewModel(int size)
				: base(size)
			{
			}
		}
		#endregion
	}

	/// <summary>
	/// Used for IOs whose name, data type and bit size are all set by the user.
	/// </summary>
	public class CustomSafetyAliasDeviceIOViewModel : AliasDeviceIOViewModel
	{
		protected CustomSafetyAliasDeviceIO IO { get { return AliasDeviceIO as CustomSafetyAliasDeviceIO; } }

		public CustomSafetyAliasDeviceIOViewModel(AliasDeviceProcessImageTabViewModel parentViewModel, CustomSafetyAliasDeviceIO io)
			: base(parentViewModel, io)
		{
		}

		/// <summary>
		/// Unlike the ESI-based IO view model, this one does not check the IO name, so an IO with
		/// an empty name can still be edited.
		/// </summary>
		public override bool CanEdit()
		{
			return ParentViewModel != null &&
				ParentViewModel.AliasDeviceViewModel != null &&
				ParentViewModel.AliasDeviceViewModel.AreTabsEnabled;
		}

		public override void Edit()
		{
			var dataType = new CustomSafetyAliasDeviceIoMappingDialog.DataType(IO.DataType, IO.BitSize);
			var dlg = new CustomSafetyAliasDeviceIoMappingDialog(IO.Name, dataType);
			Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dlg);
			if (dlg.DialogResult != null && dlg.DialogResult.Value)
			{
				// CanChange is asked only after the dialog closes, so if changes are not allowed,
				// what the user entered is dropped and the IO stays as it was.
				if (ParentViewModel.CanChange())
				{
					IO.Name = dlg.IoName;
					// The data type and the bit size are both taken from the same selected entry,
					// so they stay consistent with each other.
					IO.DataType = dlg.SelectedDataType.Name;
					IO.BitSize = dlg.SelectedDataType.BitSize;
					OnPropertyChanged(string.Empty);
					ParentViewModel.OnChanged();
				}
			}
		}
	}

	/// <summary>
	/// Used when the alias device is a CustomFsoeAliasDevice; the AliasDevice property is null for
	/// any other device type.
	/// </summary>
	public class CustomFsoeProcessImageTabViewModel : FsoeAliasDeviceProcessImageTabViewModel
	{
		#region Private properties
		// ---------------------------------------------------------------------
		// Private properties
		// ---------------------------------------------------------------------

		protected CustomFsoeAliasDevice AliasDevice { get { return mAliasDevice as CustomFsoeAliasDevice; } }
		#endregion

		#region Public properties
		// ---------------------------------------------------------------------
		// Public properties
		// ---------------------------------------------------------------------

		public override List<MessageSizeViewModel> PossibleInputMessageSizes { get { return PossibleMessageSizes; } }
		public override int InputMessageSize
		{
			get { return AliasDevice.InputMessageSize; }
			set
			{
				// Nothing happens when the value is unchanged or changes are blocked. Otherwise
				// the model is updated before the input list is rebuilt, because the rebuild reads
				// the device's IOs at the new size.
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
		/// Inputs and outputs share the same list of sizes.
		/// </summary>
		private List<MessageSizeViewModel> PossibleMessageSizes
		{
			get
			{
				var messageSizes = new List<MessageSizeViewModel>();

				if (AliasDevice != null)
				{
					foreach (var size in AliasDevice.PossibleMessageSizes)
					{
						messageSizes.Add(new FsoeMessageSizeViewModel(size));
					}
				}

				return messageSizes;
			}
		}
		#endregion

		#region Constructor / Destructor
		// ---------------------------------------------------------------------
		// Constructor / Destructor
		// ---------------------------------------------------------------------

		public CustomFsoeProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, CustomFsoeAliasDevice aliasDevice) : base(parentViewModel, aliasDevice)
		{
		}
		#endregion

		#region Overrides
		// ---------------------------------------------------------------------
		// Overrides
		// ---------------------------------------------------------------------

		protected override void RefreshInputViewModels()
		{
			// An IO is kept when its safety type has at least one of the SafetyAny flags set.
			// Sorting by BitOffsMessage keeps the rows in the order the IOs appear in the message.
			var ios = mAliasDevice.IOs
				.Where(io => io.Direction == IoDirection.In)
				.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0)
				.OrderBy(io => io.BitOffsMessage)
				.ToList();

			// The list is rebuilt from scratch, so the existing view models are dropped and the
			// bindings see new ones.
			InputViewModels.Clear();
			foreach (var io in ios)
			{
				// IOs defined by the user get the editable custom view model; all other IOs get
				// the plain base view model.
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
			// Only the exact same runtime type is accepted; a subclass of the current device type
			// is rejected too.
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
			// A non-null AliasDevice means the cast succeeded and the device is customizable.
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
				// The dialog edits every IO for the given direction at once, not only the selected
				// item.
				var dlg = new CustomSafetyAliasDeviceIoMappingDialogEx(aliasDevice, direction);
				// With no selected item, null is passed so that nothing is preselected.
				dlg.Preselect(item != null ? item.AliasDeviceIO : null);
				Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(dlg);
				// Unlike the size setters, this path does not check CanChange before it writes to
				// the device.
				if (dlg.DialogResult != null && dlg.DialogResult.Value)
				{
					// set the size of the data area as the bitsize of the last physical IO at these mappings
					var dataSize = dlg.ConfiguredIAliasDeviceIOs.Max(io => io.BitOffsData + io.BitSize);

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
	}
	#endregion
}
