/*
 * Backs a WPF linking tab over one SafetyAliasDevice, exposing labels, state and commands that the
 * view binds to. Edits to linking mode, safe address and dynamic-portion address are written
 * straight into the device, only when CanChange allows, and each applied edit is reported through
 * OnChanged. Derived classes supply the hardware-address, physical-device, refresh and
 * input/output link actions through abstract Can/Do pairs. Private wrappers put the parent's
 * AreTabsEnabled gate in front of each check. The constructor subscribes to the target system
 * handler's Saved event and Dispose removes it, and Refresh runs at construction, on every save
 * and on every alias change.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Internal.VisualStudio.PlatformUI;
using System.Text;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
	public abstract class SafeLinkingTabViewModel : AliasDeviceTabViewModel
	{
		/// <summary>
		/// The device being edited; OnAliasChanged replaces it, so code should not cache values
		/// taken from it.
		/// </summary>
		protected SafetyAliasDevice mAliasDevice;

		private DelegateCommand mTakeOverHardwareAddressCmd = null;
		private DelegateCommand mMapPhysicalDeviceCmd = null;
		private DelegateCommand mUnmapPhysicalDeviceCmd = null;
		private DelegateCommand mRefreshCmd = null;
		private DelegateCommand mLinkInputCmd = null;
		private DelegateCommand mLinkOutputCmd = null;
		private DelegateCommand mRefreshLinkedToCmd = null;

		private DelegateCommand mLinkDynPortSafetyAddressCmd = null;
		private DelegateCommand mUnlinkDynPortSafetyAddressCmd = null;

		protected string mPhysicalDevice = null;

		/// <summary>
		/// Numeric hardware address shown when mHardwareAddressString is blank; both are written
		/// only through the SetHardwareAddress overloads.
		/// </summary>
		protected uint mHardwareAddressUInt = 0;
		protected string mHardwareAddressString = null;

		private ObservableCollection<LinkingModeComboBoxItem> mLinkingModes = null;

		private bool mIsDisposed = false;

		public abstract string FullNameInput
		{
			get;
		}

		public abstract string FullNameOutput
		{
			get;
		}

		protected abstract bool CanTakeOverHardwareAddress();

		protected abstract void TakeOverHardwareAddress();

		protected abstract bool CanMapPhysicalDevice();

		protected abstract void MapPhysicalDevice();

		protected abstract bool CanUnmapPhysicalDevice();

		protected abstract void UnmapPhysicalDevice();

		protected abstract bool CanRefresh();

		protected abstract void Refresh();

		protected abstract bool CanLinkInput();

		protected abstract void LinkInput();

		protected abstract bool CanLinkOutput();

		protected abstract void LinkOutput();

		protected SafeLinkingTabViewModel(AliasDeviceViewModel parentViewModel, SafetyAliasDevice aliasDevice)
			: base(parentViewModel)
		{
			TabName = Resources.AliasDeviceEditor_LinkingTabName;
			TabType = AliasDeviceViewModelTabType.LinkingTab;
			mAliasDevice = aliasDevice;
			// Each command's can-execute goes through an Internal wrapper, so a derived check
			// never runs while the parent has its tabs disabled.
			mTakeOverHardwareAddressCmd = new DelegateCommand(param => TakeOverHardwareAddress(), param => CanTakeOverHardwareAddressInternal());
			mMapPhysicalDeviceCmd = new DelegateCommand(param => MapPhysicalDevice(), param => CanMapPhysicalDeviceInternal());
			mUnmapPhysicalDeviceCmd = new DelegateCommand(param => UnmapPhysicalDevice(), param => CanUnmapPhysicalDeviceInternal());
			mRefreshCmd = new DelegateCommand(param => Refresh(), param => CanRefreshInternal());
			mLinkInputCmd = new DelegateCommand(param => LinkInputInternal(), param => CanLinkInputInternal());
			mLinkOutputCmd = new DelegateCommand(param => LinkOutputInternal(), param => CanLinkOutputInternal());
			mRefreshLinkedToCmd = new DelegateCommand(param => RefreshLinkedTo(), param => CanRefreshLinkedTo());

			// These two commands use the virtual dynamic-portion methods directly, with no
			// Internal wrapper; their Can methods test AreTabsEnabled themselves.
			mLinkDynPortSafetyAddressCmd = new DelegateCommand(param => LinkDynPortSafeAddress(), param => CanLinkDynPortSafeAddress());
			mUnlinkDynPortSafetyAddressCmd = new DelegateCommand(param => UnlinkDynPortSafeAddress(), param => CanUnlinkDynPortSafeAddress());

			// The subscription needs the whole chain to be non-null; Dispose tests the same chain
			// before unsubscribing.
			if ((mAliasDevice.AliasDeviceDirectory != null) &&
				(mAliasDevice.AliasDeviceDirectory.SafetyProjectNode != null) &&
				(mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler != null))
			{
				mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.Saved += TargetSystemHandler_Saved;
			}

			// In C# this virtual call runs before a derived constructor body, so an override sees
			// only fields that were set by initializers or by this base constructor.
			Refresh();
		}
		private void TargetSystemHandler_Saved(object sender, TargetSystemConfigSavedEventArgs e)
		{
			// A save may change what Refresh reads, so the tab reloads when allowed;
			// CompleteRefresh runs even when Refresh is skipped.
			if (CanRefresh())
			{
				Refresh();
			}

			CompleteRefresh();
		}

		#region Safety Address
		public virtual string SafetyAddressLabel
		{
			get
			{
				return Resources.GeneralStrings_SafeAddress_Colon;
			}
		}

		/// <summary>
		/// The safe address can be edited in every linking mode except Local.
		/// </summary>
		public virtual bool IsSafetyAddressEnabled
		{
			get
			{
				return LinkingMode != LinkingModeEnum.Local;
			}
		}

		public virtual uint SafetyAddress
		{
			get
			{
				return mAliasDevice.SafeAddress;
			}
			// The change notifications are raised even when the value is refused, so the bound
			// control reads the stored address back and drops the rejected input.
			set
			{
				if ((mAliasDevice.SafeAddress != value) && CanChange())
				{
					mAliasDevice.SafeAddress = value;
					OnChanged();
				}

				OnPropertyChanged("SafetyAddress");
				OnPropertyChanged("TakeOverHardwareAddressCmd");
			}
		}
		#endregion Safety Address

		#region Dynamic Portion Safety Address
		public string DynamicPortionSafetyAddressLabel
		{
			get
			{
				return Resources.AliasDeviceEditor_DynamicPortionSafeAddressLabel;
			}
		}

		public bool IsDynamicPortionSafetyAddressEnabled
		{
			get
			{
				// The dynamic portion applies only to FSoE slave devices.
				return mAliasDevice.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_slave;
			}
		}

		public virtual string DynamicPortionSafetyAddress
		{
			get
			{
				var dir = mAliasDevice.AliasDeviceDirectory;
				// The whole chain is dereferenced here without null checks, so the directory,
				// project node and language handler must exist whenever this getter runs.
				var appLang = mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl;

				if (mAliasDevice.DynamicPortionSafetyAddress != null)
					return SafetyAliasDeviceComErrAckToStringConverter.ToString(mAliasDevice.DynamicPortionSafetyAddress, dir, appLang);

				return null;
			}
		}

		public ICommand LinkDynPortSafetyAddressCmd
		{
			get
			{
				return mLinkDynPortSafetyAddressCmd;
			}
		}

		public ICommand UnlinkDynPortSafetyAddressCmd
		{
			get
			{
				return mUnlinkDynPortSafetyAddressCmd;
			}
		}
		#endregion Dynamic Portion Safety Address

		#region Command: Take Over Hardware Address
		public ICommand TakeOverHardwareAddressCmd
		{
			get
			{
				return mTakeOverHardwareAddressCmd;
			}
		}

		public virtual string TakeOverHardwareAddressCmdTooltip
		{
			get
			{
				return Resources.AliasDeviceEditor_TakeOverHardwareAddressTooltip;
			}
		}
		#endregion Command: Take Over Hardware Address

		#region Linking Mode
		public virtual string LinkingModeLabel
		{
			get
			{
				return Resources.AliasDeviceEditor_LinkingModeLabel;
			}
		}

		public virtual ObservableCollection<LinkingModeComboBoxItem> LinkingModes
		{
			get
			{
				// The items are created once, one for each enum value, with the enum name as
				// display text; later calls reuse the same collection instances.
				if (mLinkingModes == null)
				{
					var helper = new List<LinkingModeComboBoxItem>();
					var values = Enum.GetValues(typeof(LinkingModeEnum)).Cast<LinkingModeEnum>();

					foreach (var value in values)
					{
						var enabled = true;
						helper.Add(new LinkingModeComboBoxItem(value, value.ToString(), enabled));
					}

					mLinkingModes = new ObservableCollection<LinkingModeComboBoxItem>(helper);
				}

				// The enabled state is recomputed on every read, so a fresh binding read reflects
				// the current target system configuration.
				var values2 = Enum.GetValues(typeof(LinkingModeEnum)).Cast<LinkingModeEnum>();

				foreach (var linkingMode in values2)
				{
					var item = mLinkingModes.FirstOrDefault(i => i.Value == linkingMode);

					if (item != null)
					{
						item.IsEnabled = GetLinkingModesEnabledState(linkingMode);
					}
				}

				return mLinkingModes;
			}
		}

		public virtual LinkingModeEnum LinkingMode
		{
			get
			{
				return mAliasDevice.LinkingMode;
			}
			set
			{
				if ((value != mAliasDevice.LinkingMode) && CanChange())
				{
					mAliasDevice.LinkingMode = value;
					OnPropertyChanged("LinkingMode");
					// One mode change affects every member named here, so all of them are re-read
					// together.
					OnPropertyChanged("IsLinkingModeAutomatic", "IsLinkingModeNotLocal", "SafetyAddress", "IsSafetyAddressEnabled", "TakeOverHardwareAddressCmd", "PhysicalDevice", "IsPhysicalDeviceEnabled", "HardwareAddress", "MapPhysicalDeviceCmd", "UnmapPhysicalDeviceCmd", "RefreshCmd", "LinkInputCmd", "LinkOutputCmd");
					OnChanged();
				}
			}
		}

		public bool IsLinkingModeAutomatic
		{
			get
			{
				return LinkingMode == LinkingModeEnum.Automatic;
			}
		}

		public bool IsLinkingModeNotLocal
		{
			get
			{
				return LinkingMode != LinkingModeEnum.Local;
			}
		}
		#endregion Linking Mode

		#region Physical Device
		public virtual bool IsPhysicalDeviceEnabled
		{
			get
			{
				// Mapping a physical device is available only in Automatic mode.
				return IsLinkingModeAutomatic;
			}
		}

		public virtual string PhysicalDeviceLabel
		{
			get
			{
				return Resources.GeneralStrings_PhysicalDevice_Colon;
			}
		}

		public virtual string PhysicalDevice
		{
			get
			{
				return mPhysicalDevice;
			}
			protected set
			{
				if (mPhysicalDevice != value)
				{
					mPhysicalDevice = value;
					OnPropertyChanged("PhysicalDevice");
				}
			}
		}

		public ICommand MapPhysicalDeviceCmd
		{
			get
			{
				return mMapPhysicalDeviceCmd;
			}
		}

		public virtual string MapPhysicalDeviceCmdTooltip
		{
			get
			{
				return Resources.AliasDeviceEditor_MapPhysicalDeviceButtonTooltip;
			}
		}

		public ICommand UnmapPhysicalDeviceCmd
		{
			get
			{
				return mUnmapPhysicalDeviceCmd;
			}
		}

		public virtual string UnmapPhysicalDeviceCmdTooltip
		{
			get
			{
				return Resources.AliasDeviceEditor_UnmapPhysicalDeviceButtonTooltip;
			}
		}
		#endregion Physical Device

		#region Hardware Address
		public virtual string HardwareAddressLabel
		{
			get
			{
				return Resources.AliasDeviceEditor_FsoeHardwareAddressLabel;
			}
		}

		public virtual string HardwareAddress
		{
			get
			{
				string value;

				// A non-blank message takes precedence over the number. Example: number 17 with a
				// null message shows "17", while ObjectId 0 shows an empty string whatever was
				// set.
				if (string.IsNullOrWhiteSpace(mHardwareAddressString))
				{
					value = mHardwareAddressUInt.ToString();
				}
				else
				{
					value = mHardwareAddressString;
				}

				if (mAliasDevice.ObjectId == 0)
				{
					value = string.Empty;
				}

				return value;
			}
		}

		public ICommand RefreshCmd
		{
			get
			{
				return mRefreshCmd;
			}
		}

		public virtual string RefreshCmdTooltip
		{
			get
			{
				return Resources.AliasDeviceEditor_RefreshButtonTooltip;
			}
		}
		#endregion Hardware Address

		#region I/O
		public virtual string InputLabel
		{
			get
			{
				return Resources.AliasDeviceEditor_InputLabel;
			}
		}

		public virtual string OutputLabel
		{
			get
			{
				return Resources.AliasDeviceEditor_OutputLabel;
			}
		}

		public virtual string FullNameInputLabel
		{
			get
			{
				return Resources.AliasDeviceEditor_FullNameLabel;
			}
		}

		public virtual string FullNameOutputLabel
		{
			get
			{
				return Resources.AliasDeviceEditor_FullNameLabel;
			}
		}

		public ICommand LinkInputCmd
		{
			get
			{
				return mLinkInputCmd;
			}
		}

		public ICommand LinkOutputCmd
		{
			get
			{
				return mLinkOutputCmd;
			}
		}

		public string LinkCmdTooltip
		{
			get
			{
				return Resources.AliasDeviceEditor_StandardLinkButtonTooltip;
			}
		}

		public string LinkedToInputLabel
		{
			get
			{
				return Resources.AliasDeviceEditor_LinkedToLabel;
			}
		}

		public string LinkedToOutputLabel
		{
			get
			{
				return Resources.AliasDeviceEditor_LinkedToLabel;
			}
		}

		public string RefreshLinkedToTooltip
		{
			get
			{
				return Resources.AliasDeviceEditor_RefreshLinkedToTooltip;
			}
		}

		public string LinkedToInput
		{
			get
			{
				// Each read asks the process image again; RefreshLinkedTo triggers that re-read by
				// raising the change notification.
				return GetLinkedToText(IoDirection.In);
			}
		}

		public string LinkedToOutput
		{
			get
			{
				return GetLinkedToText(IoDirection.Out);
			}
		}

		public ICommand RefreshLinkedToCmd
		{
			get
			{
				return mRefreshLinkedToCmd;
			}
		}
		#endregion I/O

		#region Info Tab
		public virtual string NameLabel
		{
			get
			{
				return Resources.GeneralStrings_Name_Colon;
			}
		}

		public virtual string Name
		{
			get
			{
				string name;
				// When there is no process image, or it reports no name, the not-available text is
				// shown.
				var imageHelper = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

				if ((imageHelper != null) &&
					imageHelper.GetName(mAliasDevice, out name))
				{
					return name;
				}

				return Resources.GeneralStrings_ValueNotAvailable;
			}
		}
		#endregion Info Tab

		/// <summary>
		/// Manual is always selectable; Automatic is blocked for an external target system; Local
		/// needs the target configuration to accept this device type as local. An enum value not
		/// listed in the switch stays disabled.
		/// </summary>
		protected virtual bool GetLinkingModesEnabledState(LinkingModeEnum linkingMode)
		{
			var result = false;

			switch (linkingMode)
			{
				case LinkingModeEnum.Automatic:
					result = !GetIsTargetSystemExternal();
					break;

				case LinkingModeEnum.Manual:
					result = true;
					break;

				case LinkingModeEnum.Local:
					result = GetSupportsTargetSystemThisAsLocal();
					break;
			}

			return result;
		}

		protected bool GetIsTargetSystemExternal()
		{
			return (mAliasDevice.AliasDeviceDirectory != null) &&
				(mAliasDevice.AliasDeviceDirectory.TargetSystemConfig != null) &&
				(mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.IsExternal);
		}

		protected bool GetSupportsTargetSystemThisAsLocal()
		{
			return (mAliasDevice.AliasDeviceDirectory != null) &&
				(mAliasDevice.AliasDeviceDirectory.TargetSystemConfig != null) &&
				(mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations != null) &&
				(mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.SupportedLocalIOAliasDeviceConfigurations.CanBeLocal(mAliasDevice.Type));
		}

		/// <summary>
		/// Passes a null message so that the number is what gets displayed.
		/// </summary>
		protected virtual void SetHardwareAddress(uint address)
		{
			SetHardwareAddress(address, null);
		}

		/// <summary>
		/// Keeps the stored number; the message hides it only while it is non-blank.
		/// </summary>
		protected virtual void SetHardwareAddress(string message)
		{
			mHardwareAddressString = message;
			OnPropertyChanged("HardwareAddress");
		}

		protected virtual void SetHardwareAddress(uint address, string message)
		{
			mHardwareAddressUInt = address;
			mHardwareAddressString = message;
			OnPropertyChanged("HardwareAddress");
		}

		private bool CanTakeOverHardwareAddressInternal()
		{
			return AliasDeviceViewModel.AreTabsEnabled && CanTakeOverHardwareAddress();
		}

		private bool CanMapPhysicalDeviceInternal()
		{
			return AliasDeviceViewModel.AreTabsEnabled && CanMapPhysicalDevice();
		}

		private bool CanUnmapPhysicalDeviceInternal()
		{
			return AliasDeviceViewModel.AreTabsEnabled && CanUnmapPhysicalDevice();
		}

		private bool CanRefreshInternal()
		{
			return AliasDeviceViewModel.AreTabsEnabled && CanRefresh();
		}

		private bool CanLinkInputInternal()
		{
			return AliasDeviceViewModel.AreTabsEnabled && CanLinkInput();
		}

		private void LinkInputInternal()
		{
			// After linking, the linked-to texts are re-read so the view shows the new target.
			LinkInput();
			RefreshLinkedTo();
		}

		private bool CanLinkOutputInternal()
		{
			return AliasDeviceViewModel.AreTabsEnabled && CanLinkOutput();
		}

		private void LinkOutputInternal()
		{
			LinkOutput();
			RefreshLinkedTo();
		}

		private bool CanRefreshLinkedTo()
		{
			var imageHelper = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

			// The command is offered when the process image can create a mapping in at least one
			// direction.
			return AliasDeviceViewModel.AreTabsEnabled &&
				IsLinkingModeNotLocal &&
				(imageHelper != null) &&
				(
					CanRefreshLinkedTo(imageHelper, IoDirection.In) ||
					CanRefreshLinkedTo(imageHelper, IoDirection.Out)
				);
		}

		private bool CanRefreshLinkedTo(ITargetSystemProcessImage imageHelper, IoDirection direction)
		{
			return AliasDeviceViewModel.AreTabsEnabled &&
				IsLinkingModeNotLocal &&
				(imageHelper != null) &&
				imageHelper.CanCreateMapping(mAliasDevice, direction);
		}

		private void RefreshLinkedTo()
		{
			// Each direction raises its own notification only when that direction passes its
			// check.
			var imageHelper = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
			RefreshLinkedTo(imageHelper, IoDirection.In);
			RefreshLinkedTo(imageHelper, IoDirection.Out);
		}

		private void RefreshLinkedTo(ITargetSystemProcessImage imageHelper, IoDirection direction)
		{
			if (CanRefreshLinkedTo(imageHelper, direction))
			{
				switch (direction)
				{
					case IoDirection.In:
						OnPropertyChanged("LinkedToInput");
						break;

					case IoDirection.Out:
						OnPropertyChanged("LinkedToOutput");
						break;
				}
			}
		}

		private string GetLinkedToText(IoDirection direction)
		{
			// Returned unchanged when there is no process image or GetLinkedToPaths reports
			// failure, which separates "unknown" from the empty string used for "not linked".
			var value = Resources.GeneralStrings_ValueNotAvailable;
			var imageHelper = mAliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;

			if (imageHelper == null)
			{
				return value;
			}

			List<string> paths;

			if (imageHelper.GetLinkedToPaths(mAliasDevice, direction, out paths))
			{
				value = GetLinkedToText(paths);
			}

			return value;
		}

		private string GetLinkedToText(List<string> linkedToPaths)
		{
			// A null or empty list means no link and gives an empty string.
			if ((linkedToPaths == null) || (linkedToPaths.Count == 0))
			{
				return string.Empty;
			}

			// A single path is returned whole, without being split.
			if (linkedToPaths.Count == 1)
			{
				return linkedToPaths[0];
			}

			// Blank entries are dropped only for counting; if exactly one path remains, it is
			// returned whole.
			var validLinkedToPaths = from p in linkedToPaths
									 where !string.IsNullOrWhiteSpace(p)
									 select p;

			if (validLinkedToPaths.Count() == 0)
			{
				return string.Empty;
			}

			if (validLinkedToPaths.Count() == 1)
			{
				return validLinkedToPaths.First();
			}

			var text = new StringBuilder();
			var separatorNeeded = false;

			// Several paths are joined using only the last segment of each. Example:
			// ["Dev^Term^Var", "X\tY"] gives "Var, Y"; null paths and paths that split into
			// nothing are skipped without adding a separator.
			foreach (var path in linkedToPaths)
			{
				if (path == null)
				{
					continue;
				}

				var parts = path.Split(new char[] { '^', '\t' }, StringSplitOptions.RemoveEmptyEntries);

				if (parts.Length == 0)
				{
					continue;
				}

				if (separatorNeeded)
				{
					text.Append(", ");
				}

				text.Append(parts.Last());
				separatorNeeded = true;
			}

			return text.ToString();
		}

		protected virtual bool CanLinkDynPortSafeAddress()
		{
			// Needs support both on the device and in the target system configuration; a missing
			// configuration disables the command.
			return AliasDeviceViewModel != null &&
				AliasDeviceViewModel.AreTabsEnabled &&
				mAliasDevice.IsDynamicPortionSafetyAddressSupported &&
				mAliasDevice.AliasDeviceDirectory.TargetSystemConfig != null &&
				mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.IsDynamicPortionSafeAddressSupported;
		}

		protected virtual void LinkDynPortSafeAddress()
		{
			if (CanChange())
			{
				// The dialog is limited to a single USINT source, and function block ports and
				// group ports are excluded.
				var settings = new MappingDialogSettings(DirectionSettings.In)
				{
					CurrentGroup = mAliasDevice.GroupNode,
					CurrentObject = mAliasDevice,
					CurrentSelection = mAliasDevice.DynamicPortionSafetyAddress,

					AllowedUsages = UsageSettings.UnusedOnly | UsageSettings.UsedAndUnused,
					AllowedFunctionBlockPorts = GroupSettings.None,
					AllowedGroupPorts = GroupSettings.None,
					AllowedSafetyIOs = GroupSettings.Local,
					AllowedStandardIOs = GroupSettings.All,
					AllowedDataTypes = DataTypeSettings.USINT,
					AllowedVariableTypes = VariableTypeSettings.Both,
				};

				var mappingDialog = new MappingDialog(settings)
				{
					WindowStartupLocation = WindowStartupLocation.CenterOwner
				};

				// The dialog is modal, so SelectedItems is final when the code below reads it.
				WindowHelper.ShowModal(mappingDialog);

				// A null DialogResult counts as cancel and leaves the device unchanged.
				if (mappingDialog.DialogResult ?? false)
				{
					if (mappingDialog.SelectedItems.Count == 0)
					{
						// Confirming with nothing selected stores an empty link object, which
						// clears the link.
						mAliasDevice.DynamicPortionSafetyAddress = new SafetyAliasDeviceComErrAck();
					}
					else if (mappingDialog.SelectedItems.Count == 1)
					{
						var target = mappingDialog.SelectedItems[0];

						if (target is IAliasDeviceIO)
						{
							// Only an IAliasDeviceIO can be linked; any other selected item also
							// clears the link.
							mAliasDevice.DynamicPortionSafetyAddress = new SafetyAliasDeviceComErrAck((IAliasDeviceIO)target);
						}
						else
						{
							mAliasDevice.DynamicPortionSafetyAddress = new SafetyAliasDeviceComErrAck();
						}
					}
					else
					{
						// A selection of more than one item is rejected by throwing rather than by
						// picking one.
						throw new InvalidOperationException();
					}

					OnChanged();
				}

				// Raised after cancel as well, so the view always re-reads both values.
				OnPropertyChanged("DynamicPortionSafetyAddress");
                OnPropertyChanged("IsDynamicPortionSafetyAddressEnabled");
			}
		}

		protected virtual bool CanUnlinkDynPortSafeAddress()
		{
			// Unlinking is offered only while a link object exists and its type is not Unset.
			return AliasDeviceViewModel != null
				&& AliasDeviceViewModel.AreTabsEnabled
				&& mAliasDevice.DynamicPortionSafetyAddress != null
				&& mAliasDevice.DynamicPortionSafetyAddress.Type != SafetyAliasDeviceComErrAck.LinkType.Unset;
		}

		protected virtual void UnlinkDynPortSafeAddress()
		{
			if (CanChange())
			{
				// An empty link object is stored instead of null, so DynamicPortionSafetyAddress
				// stays non-null after unlinking.
				mAliasDevice.DynamicPortionSafetyAddress = new SafetyAliasDeviceComErrAck();
				OnChanged();
			}

			OnPropertyChanged("DynamicPortionSafetyAddress");
            OnPropertyChanged("IsDynamicPortionSafetyAddressEnabled");
		}
		#region Overrides of AliasDeviceViewModel
		public override void OnAliasChanged(AliasDevice aliasDevice)
		{
			// The runtime types must match exactly; a subclass or base class of the current device
			// type throws.
			if (aliasDevice.GetType() != mAliasDevice.GetType())
			{
				throw new ArgumentException(string.Format("'aliasDevice' is not of type '{0}'.", mAliasDevice.GetType().Name));
			}
			mAliasDevice = (SafetyAliasDevice)aliasDevice;

			Refresh();
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			try
			{
				// The guard makes repeated calls a no-op for this class, while base.Dispose still
				// runs every time because it sits in the finally block.
				if (!mIsDisposed)
				{
					if (disposing)
					{
						if (mLinkInputCmd != null)
						{
							mLinkInputCmd.Dispose();
							mLinkInputCmd = null;
						}

						if (mLinkOutputCmd != null)
						{
							mLinkOutputCmd.Dispose();
							mLinkOutputCmd = null;
						}

						if (mRefreshLinkedToCmd != null)
						{
							mRefreshLinkedToCmd.Dispose();
							mRefreshLinkedToCmd = null;
						}

						if (mMapPhysicalDeviceCmd != null)
						{
							mMapPhysicalDeviceCmd.Dispose();
							mMapPhysicalDeviceCmd = null;
						}

						if (mRefreshCmd != null)
						{
							mRefreshCmd.Dispose();
							mRefreshCmd = null;
						}

						if (mTakeOverHardwareAddressCmd != null)
						{
							mTakeOverHardwareAddressCmd.Dispose();
							mTakeOverHardwareAddressCmd = null;
						}

						if (mUnmapPhysicalDeviceCmd != null)
						{
							mUnmapPhysicalDeviceCmd.Dispose();
							mUnmapPhysicalDeviceCmd = null;
						}

						if ((mAliasDevice.AliasDeviceDirectory != null) &&
							(mAliasDevice.AliasDeviceDirectory.SafetyProjectNode != null) &&
							(mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler != null))
						{
							// Removing the handler keeps the target system handler from holding on
							// to this view model and from refreshing it after disposal.
							mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.Saved -= TargetSystemHandler_Saved;
						}
					}

					mIsDisposed = true;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
	}
}
