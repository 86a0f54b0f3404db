/*
 * Backs a connection tab for a safety alias device by reading and writing connection, partner,
 * mapping and safe-timer settings directly on the held SafetyAliasDevice. Most setters follow one
 * pattern: they write only when the value differs and CanChange() allows it, then raise a
 * property-change notification and call OnChanged(). The constructor builds the spin, ComErrAck
 * and custom-CRC commands, each pairing an action with a can-execute check, and most checks also
 * require AliasDeviceViewModel.AreTabsEnabled. Derived classes must supply Watchdog and can
 * override the virtual defaults for type settings, safe parameters, CRC and mapping availability.
 * OnAliasChanged swaps the held device, and Dispose releases the commands and clears the reference
 * before the base class disposes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Microsoft.Internal.VisualStudio.PlatformUI;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Abstract base for a connection tab: it keeps no copy of the settings, so every getter
    /// reflects the current state of mAliasDevice.
    /// </summary>
    public abstract class SafeConnectionTabViewModel : AliasDeviceTabViewModel
    {
        #region Member Definitions
        /// <summary>
        /// Device that every property reads and writes; OnAliasChanged replaces it, and it is null
        /// after Dispose(true).
        /// </summary>
        protected SafetyAliasDevice mAliasDevice = null;

        /// <summary>
        /// Commands for the connection-ID spinner; they are created in the constructor and disposed
        /// and nulled in Dispose.
        /// </summary>
        private DelegateCommand mIncreaseConnIdCmd;
        private DelegateCommand mDecreaseConnIdCmd;

        private DelegateCommand mLinkComErrAckCmd;
        private DelegateCommand mUnlinkComErrAckCmd;

        private DelegateCommand mEditCustomCrcCmd;

        /// <summary>
        /// Guards Dispose so the command cleanup runs only once.
        /// </summary>
        private bool mIsDisposed = false;
        #endregion

        #region De-/Constructors
        /// <summary>
        /// Each command ignores its parameter and calls a protected virtual method, so derived
        /// classes change command behaviour by overriding those methods, not by replacing the
        /// commands.
        /// </summary>
        public SafeConnectionTabViewModel(AliasDeviceViewModel parentViewModel, SafetyAliasDevice aliasDevice)
            : base(parentViewModel)
        {
            // init tab name 
            TabName = Resources.AliasDeviceEditor_ConnectionTabName;

            // store alias device
            mAliasDevice = aliasDevice;

            // connection settings group
            mIncreaseConnIdCmd = new DelegateCommand(param => this.IncreaseConnId(), param => this.CanIncreaseConnId());
            mDecreaseConnIdCmd = new DelegateCommand(param => this.DecreaseConnId(), param => this.CanDecreaseConnId());

            // partner settings group
            mLinkComErrAckCmd = new DelegateCommand(param => this.LinkComErrAck(), param => this.CanLinkComErrAck());
            mUnlinkComErrAckCmd = new DelegateCommand(param => this.UnlinkComErrAck(), param => this.CanUnlinkComErrAck());

            // safe parameters group
            mEditCustomCrcCmd = new DelegateCommand(param => this.EditCustomCrc(), param => this.CanEditCustomCrcInternal());
        }
        #endregion

        #region Properties
        #region Public
        #region Header (Static)
        public string ConnectionSettingsHeader
        {
            get { return Resources.AliasDeviceEditor_ConnectionSettingsHeader; }
        }

        #region Spinner Controls

        public string ConnNoLabel
        {
            get { return Resources.AliasDeviceEditor_ConnNoLabel; }
        }

        public string ConnIdLabel
        {
            get { return Resources.AliasDeviceEditor_ConnIdLabel; }
        }

        #endregion Spinner Controls

        #region Mode Combo Box
        public string ModeLabel
        {
            get { return Resources.AliasDeviceEditor_ModeLabel; }
        }
        #endregion Mode Combo Box

        public string TypeLabel
        {
            get { return Resources.GeneralStrings_Type_Colon; }
        }

        public string TypeToolTip
        {
            // Returns null when no type settings exist or they are disabled, so a bound ToolTip
            // shows nothing in that state.
            get { return HasTypeSettings && TypeSettingsEnabled ? Resources.AliasDeviceEditor_TypeToolTip : null; }
        }

        public string PartnerSettingsHeader
        {
            get { return Resources.AliasDeviceEditor_PartnerSettingsHeader; }
        }

        #region Watchdog
        public string WatchdogLabel
        {
            get { return Resources.AliasDeviceEditor_WatchdogLabel; }
        }

        /// <summary>
        /// Abstract because the base class has no storage for the watchdog; each derived tab maps
        /// it to its own device setting.
        /// </summary>
        public abstract uint Watchdog
        {
            get;
            set;
        }
        #endregion Watchdog

        #region CRC
        public virtual string CrcLabel
        {
            get { return Resources.AliasDeviceEditor_GeneratorPolynomialLabel; }
        }

        public string EditLabel
        {
            get { return Resources.GeneralStrings_Edit; }
        }

        public string ModuleFaultIsComErrLabel
        {
            get { return Resources.AliasDeviceEditor_ModuleFaultIsComErrLabel; }
        }
        #endregion PartnerSettings

        #region Connection Variables 
        public string ConnectionVariablesHeader
        {
            get { return Resources.AliasDeviceEditor_ConnectionVariablesHeader; }
        }

        public string InfoDataHeader
        {
            get { return Resources.AliasDeviceEditor_InfoDataHeader; }
        }

        #region Safe Parameters
        public virtual string SafeParametersHeader
        {
            get { return Resources.AliasDeviceEditor_SafeParametersHeader; }
        }

        public virtual string SafeParametersLabel
        {
            get { return Resources.AliasDeviceEditor_SafeParametersLabel; }
        }
        #endregion Safe Parameters
        #endregion Connection Variables

        #region SafeTimer
        public string SafeTimerHeader
        {
            get { return Resources.AliasDeviceEditor_SafeTimerHeader; }
        }

        public string UseSafeTimerLabel
        {
            get { return Resources.AliasDeviceEditor_UseSafeTimerLabel; }
        }
        #endregion SafeTimer
        #endregion Header (Static)

        #region Connection Settings
        public virtual bool IsConnectionSettingsEnabled
        {
            // disable controls for local connection, because they are not available
            get { return mAliasDevice.ConnectionNo > 0; }
        }

        #region Spinner Controls
        public virtual uint ConnNo
        {
            get { return (uint)mAliasDevice.ConnectionNo; }
        }

        public virtual uint ConnId
        {
            get
            {
                return ((uint)mAliasDevice.ConnectionId);
            }
            // Protected, so only the spin commands change it. The value is capped at int.MaxValue
            // because the device stores an int, and nothing is written, notified or marked changed
            // when the value is equal or CanChange() refuses.
            protected set
            {
                if (mAliasDevice.ConnectionId != value && value <= int.MaxValue && CanChange())
                {
                    mAliasDevice.ConnectionId = (int)value;

                    OnPropertyChanged("ConnId");
                    OnChanged();
                }
            }
        }

        public ICommand IncreaseConnIdCmd { get { return mIncreaseConnIdCmd; } }

        public ICommand DecreaseConnIdCmd { get { return mDecreaseConnIdCmd; } }
        #endregion Spinner Controls 

        #region Mode Combo Box
        /// <summary>
        /// Combines the tab-wide enable state with the overridable CanMapInputsImpl, so a derived
        /// rule can only narrow availability and never bypass a disabled tab.
        /// </summary>
        public bool CanMapInputs
        {
            get
            {
                return AliasDeviceViewModel.AreTabsEnabled && CanMapInputsImpl;
            }
        }

        public bool CanMapOutputs
        {
            get
            {
                return AliasDeviceViewModel.AreTabsEnabled && CanMapOutputsImpl;
            }
        }

        #region Derived Classes
        // derived classes might override the following protected properties
        protected virtual bool CanMapInputsImpl
        {
            get
            {
                // The default ties input mapping to the shared link-mode and target-config rule
                // below.
                return CanMapInputsOutputs;
            }
        }

        protected virtual bool CanMapOutputsImpl
        {
            get
            {
                return CanMapInputsOutputs;
            }
        }

        /// <summary>
        /// False for a Local link, when the directory has no target config, or when that config
        /// lacks connection info data. The null check comes before the member access, so a missing
        /// config yields false and does not throw.
        /// </summary>
        private bool CanMapInputsOutputs
        {
            get
            {
                return (LinkingModeEnum.Local != mAliasDevice.LinkingMode)
                    && (mAliasDevice.AliasDeviceDirectory.TargetSystemConfig != null)
                    && (mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.ConnectionInfoDataSupported)
                    ;
            }
        }
        #endregion Derived Classes
        #region Handling CanMapDiag
        /// <summary>
        /// Same pattern as CanMapInputs: the tab enable state AND the overridable diag rule.
        /// </summary>
        public bool CanMapDiag
        {
            get
            {
                return AliasDeviceViewModel.AreTabsEnabled && CanMapDiagImpl;
            }
        }

        public bool CanMapState
        {
            get
            {
                return AliasDeviceViewModel.AreTabsEnabled && CanMapDiagState;
            }
        }

        #region Derived Classes
        // derived classes might override the following protected properties
        protected virtual bool CanMapDiagImpl
        {
            get
            {
                return CanMapDiagState;
            }
        }

        protected virtual bool CanMapStateImpl
        {
            get
            {
                return CanMapDiagState;
            }
        }

        /// <summary>
        /// Uses the same three conditions as CanMapInputsOutputs: not Local, a target config
        /// present, and connection info data supported.
        /// </summary>
        private bool CanMapDiagState
        {
            get
            {
                return (LinkingModeEnum.Local != mAliasDevice.LinkingMode)
                    && (mAliasDevice.AliasDeviceDirectory.TargetSystemConfig != null)
                    && (mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.ConnectionInfoDataSupported)
                    ;
            }
        }
        #endregion Derived Classes
        #endregion Handling CanMapDiag
        #endregion Mode Combo Box

        #region PartnerSettings
        #region ModuleFaultIsComErr
        public virtual bool ModuleFaultIsComErr
        {
            get { return mAliasDevice.ModuleFaultIsComErr; }
            // Writes only on a real change allowed by CanChange(); the notification and
            // OnChanged() happen only in that case.
            set
            {
                if (mAliasDevice.ModuleFaultIsComErr != value && CanChange())
                {
                    mAliasDevice.ModuleFaultIsComErr = value;

                    OnPropertyChanged("ModuleFaultIsComErr");
                    OnChanged();
                }
            }
        }
        #endregion ModuleFaultIsComErr

        #region ComErrAck
        public virtual string ComErrAck
        {
            get
            {
                // The directory is passed to the converter along with the device's ComErrAck link
                // to resolve the linked item into display text.
                var aliasDeviceDirectory = mAliasDevice.AliasDeviceDirectory;
                // The cast uses 'as', so when the project's application language is not a
                // SafetyDsl, the converter receives null.
                var safetyDsl = mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl;

                return SafetyAliasDeviceComErrAckToStringConverter.ToString(mAliasDevice.ComErrAck, aliasDeviceDirectory, safetyDsl);
            }
        }
        #endregion ComErrAck
        #endregion PartnerSettings

        #region Operation Mode
        public bool IsProfiSafeConnection
        {
            // The combined enum packs a type part and a mode part; masking with TypeMask keeps
            // only the type, which is compared with the PROFIsafe type value cast into the
            // combined enum.
            get { return ((ConnectionTypeAndMode & ConnectionTypeAndModeEnum.TypeMask) == (ConnectionTypeAndModeEnum)ConnectionTypeEnum.PROFIsafe); }
        }

        public bool IsNotProfiSafeConnection
        {
            get { return !IsProfiSafeConnection; }
        }

        public bool IsCustomCrcConnection
        {
            get { return ((ConnectionTypeAndMode & ConnectionTypeAndModeEnum.TypeMask) == (ConnectionTypeAndModeEnum)ConnectionTypeEnum.TwinSafeScCustomCrc); }
        }

        public bool IsNotCustomCrcConnection
        {
            get { return !IsCustomCrcConnection; }
        }

        public bool IsMasterConnection
        {
            // Masks with ModeMask so that only the mode part is compared, regardless of which
            // connection type is set.
            get { return (ConnectionTypeAndMode & ConnectionTypeAndModeEnum.ModeMask) == (ConnectionTypeAndModeEnum)ConnectionModeEnum.master; }
        }

        public bool IsSlaveConnection
        {
            get { return (ConnectionTypeAndMode & ConnectionTypeAndModeEnum.ModeMask) == (ConnectionTypeAndModeEnum)ConnectionModeEnum.slave; }
        }

        /// <summary>
        /// Builds a fresh collection on each read from the device's possible values, so a binding
        /// shows the current list only after it re-reads the property.
        /// </summary>
        public virtual ObservableCollection<TypeAndModeComboBoxItem> ConnectionTypeAndModes
        {
            get
            {
                var items = new List<TypeAndModeComboBoxItem>();
                foreach (var modeAndType in mAliasDevice.PossibleConnectionTypeAndModes)
                {
                    // The text comes from the enum's TypeDescriptor converter, so it follows
                    // whatever converter is registered for ConnectionTypeAndModeEnum.
                    var description = TypeDescriptor.GetConverter(modeAndType).ConvertToString(modeAndType);
                    // Every entry is created enabled here; a derived override can build items with
                    // enabled set to false.
                    var enabled = true;
                    var item = new TypeAndModeComboBoxItem(modeAndType, description, enabled);
                    items.Add(item);
                }

                var collection = new ObservableCollection<TypeAndModeComboBoxItem>(items);
                return collection;
            }
        }

        public virtual ConnectionTypeAndModeEnum ConnectionTypeAndMode
        {
            get { return mAliasDevice.ConnectionTypeAndMode; }
            set
            {
                // Writes only on a real change that CanChange() allows.
                if (mAliasDevice.ConnectionTypeAndMode != value && CanChange())
                {
                    mAliasDevice.ConnectionTypeAndMode = value;

                    // Many getters derive from the type and mode through the masks or through the
                    // target config, so each dependent property is announced here to make bound
                    // controls re-read it.
                    OnPropertyChanged("ConnectionMode");
                    OnPropertyChanged("IsProfiSafeConnection");
                    OnPropertyChanged("IsNotProfiSafeConnection");
                    OnPropertyChanged("IsCustomCrcConnection");
                    OnPropertyChanged("IsNotCustomCrcConnection");
                    OnPropertyChanged("IsMasterConnection");
                    OnPropertyChanged("IsSlaveConnection");
                    OnPropertyChanged("IsModuleFaultIsComErrEnabled");
                    OnPropertyChanged("IsSafeParametersEnabled");
                    OnPropertyChanged("CanMapInputs");
                    OnPropertyChanged("CanMapOutputs");
                    OnPropertyChanged("CanMapDiag");
                    OnPropertyChanged("CanMapState");
                    OnPropertyChanged("HasTypeSettings");
                    OnPropertyChanged("TypeSettingsEnabled");
                    OnPropertyChanged("TypeSettings");
                    OnPropertyChanged("TypeSetting");
                    OnPropertyChanged("TypeToolTip");

                    OnChanged();
                }
            }
        }

        #region CustomCrc Settings
        public virtual bool IsCustomCrcSupported
        {
            get
            {
                var modeAndTypes = mAliasDevice.PossibleConnectionTypeAndModes;
                // Clearing the low eight bits of each possible value keeps its type part, e.g. a
                // value 0x00000301 becomes 0x00000300 before the comparison.
                var types = System.Linq.Enumerable.Select(modeAndTypes, x => (ConnectionTypeEnum)((uint)x & 0xFFFFFF00u));
                // True if at least one possible type-and-mode value has the custom-CRC type,
                // whatever its mode.
                var isSupported = System.Linq.Enumerable.Contains(types, ConnectionTypeEnum.TwinSafeScCustomCrc);
                return isSupported;
            }
        }

        /// <summary>
        /// Defaults to 0; tabs that support a custom CRC override this and Crc.
        /// </summary>
        public virtual ushort CustomCrc
        {
            get { return 0; }
        }

        public virtual ushort Crc
        {
            get { return 0; }
        }
        #endregion CustomCrc Settings
        #endregion Operation Mode

        #region ConnectionVariables
        #region CRC
        public virtual bool IsModuleFaultIsComErrEnabled
        {
            get
            {
                // Support is decided by the target config for the currently selected type and
                // mode, which is why the ConnectionTypeAndMode setter re-announces this property.
                return AliasDeviceViewModel.AreTabsEnabled
                    && mAliasDevice.AliasDeviceDirectory.TargetSystemConfig != null
                    && mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.ConnectionModuleFaultIsComErrSupported(ConnectionTypeAndMode);
            }
        }
        #endregion CRC

        #region Safe Parameters
        public virtual bool IsConnectionVariablesEnabled
        {
            // Connection variables are disabled only for a Local link; every other linking mode
            // enables them.
            get { return !(LinkingModeEnum.Local == mAliasDevice.LinkingMode); }
        }
        #endregion Safe Parameters
        #endregion ConnectionVariables

        #region ComErrAck
        public bool IsComErrAckEnabled
        {
            get
            {
                // Requires device support, then accepts either target-config support or an
                // existing link whose type is not Unset. An already linked acknowledge therefore
                // keeps the control enabled even when the target config is null or lacks support.
                return mAliasDevice.IsComErrAckSupported
                    && ((mAliasDevice.AliasDeviceDirectory.TargetSystemConfig != null && mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.ConnectionErrAckSupported)
                        || (mAliasDevice.ComErrAck != null && mAliasDevice.ComErrAck.Type != SafetyAliasDeviceComErrAck.LinkType.Unset)
                        )
                    ;
            }
        }

        public ICommand LinkComErrAckCmd { get { return mLinkComErrAckCmd; } }

        public ICommand UnlinkComErrAckCmd { get { return mUnlinkComErrAckCmd; } }
        #endregion ComErrAck

        #region SafetyParameters
        public ICommand EditCustomCrcCmd { get { return mEditCustomCrcCmd; } }
        #endregion SafetyParameters
        #endregion Connection Settings

        #region Mapping Outputs
        /// <summary>
        /// The getter returns false whenever mapping is unavailable, whatever flag is stored on the
        /// device, so an unavailable mapping always shows as unchecked.
        /// </summary>
        public virtual bool MapInputs
        {
            get
            {
                return CanMapInputsImpl && mAliasDevice.MapInputs;
            }
            set
            {
                if (mAliasDevice.MapInputs != value && CanChange())
                {
                    mAliasDevice.MapInputs = value;

                    OnChanged();
                }
                // Raised even when the write was skipped or refused, so a bound checkbox re-reads
                // and shows the stored value.
                OnPropertyChanged("MapInputs");
            }
        }

        public virtual bool MapOutputs
        {
            get
            {
                return CanMapOutputsImpl && mAliasDevice.MapOutputs;
            }
            set
            {
                if (mAliasDevice.MapOutputs != value && CanChange())
                {
                    mAliasDevice.MapOutputs = value;

                    OnChanged();
                }
                OnPropertyChanged("MapOutputs");
            }
        }

        public virtual bool MapDiag
        {
            // Same pattern as MapInputs, gated by the overridable CanMapDiagImpl.
            get
            {
                return CanMapDiagImpl && mAliasDevice.MapDiag;
            }
            set
            {
                if (mAliasDevice.MapDiag != value && CanChange())
                {
                    mAliasDevice.MapDiag = value;

                    OnChanged();
                }
                OnPropertyChanged("MapDiag");
            }
        }

        public virtual bool MapState
        {
            get
            {
                // Gated by CanMapStateImpl, whose default is the shared diag/state rule.
                return CanMapStateImpl && mAliasDevice.MapState;
            }
            set
            {
                if (mAliasDevice.MapState != value && CanChange())
                {
                    mAliasDevice.MapState = value;

                    OnChanged();
                }
                OnPropertyChanged("MapState");
            }
        }
        #endregion Mapping Outputs

        #region Type Settings
        /// <summary>
        /// The base tab has no type settings; derived tabs override this group together.
        /// </summary>
        public virtual bool HasTypeSettings
        {
            get { return false; }
        }

        public virtual bool TypeSettingsEnabled
        {
            get { return false; }
        }

        public virtual ObservableCollection<Tc2ConnectionTypeSetting> TypeSettings
        {
            // Returns a new empty collection on each read, so the combo box bound to it has no
            // entries by default.
            get { return new ObservableCollection<Tc2ConnectionTypeSetting>(); }
        }

        public virtual uint TypeSetting
        {
            get { return 0; }
            // The value is discarded, but the notification makes a binding re-read the getter,
            // which is always 0 here.
            set { OnPropertyChanged("TypeSetting"); }
        }
        #endregion Type Settings

        #region Safe Parameters
        /// <summary>
        /// Safe parameters are hidden, disabled and null unless a derived tab overrides these
        /// members.
        /// </summary>
        public virtual bool IsSafeParametersVisible
        {
            get { return false; }
        }

        public virtual bool IsSafeParametersEnabled
        {
            get { return false; }
        }

        public virtual string SafeParameters
        {
            get { return null; }
            // The value is discarded; the notification makes the binding fall back to the null
            // getter.
            set { OnPropertyChanged("SafeParameters"); }
        }

        public virtual string SafeParametersResult
        {
            get { return null; }
        }
        #endregion Safe Parameters

        #region SafeTimer
        public bool IsSafeTimerSettingVisible  // check, if there is a safe timer at all
        {
            get
            {
                // Visible only when the stored target config is a TargetSystemConfigTSafetyPLC and
                // the device can provide a safe timer; both are required.
                return (
                    (mAliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigTSafetyPLC)
                    && mAliasDevice.CanProvideSafeTimer
                    );
            }
        }

        public bool IsSafeTimerSettingEnabled  // enable, if there is a SafeTimer is provided by the selected alias device.
        {
            get { return mAliasDevice.ProvidesSafeTimer; }
        }

        public bool IsUseAsSafeTimerReferenceChecked
        {
            get { return mAliasDevice.UseAsSafeTimerReference; }
            set
            {
                // Writes only on a real change allowed by CanChange(); the notification below is
                // raised either way.
                if (mAliasDevice.UseAsSafeTimerReference != value && CanChange())
                {
                    mAliasDevice.UseAsSafeTimerReference = value;

                    OnChanged();
                }
                OnPropertyChanged("IsUseAsSafeTimerReferenceChecked");
            }
        }
        #endregion SafeTimer
        #endregion Public
        #endregion Properties

        #region Operations
        #region Connection Settings
        /// <summary>
        /// The upper bound matches the int.MaxValue cap in the ConnId setter, so the increase
        /// command is disabled before the setter would refuse the value.
        /// </summary>
        protected virtual bool CanIncreaseConnId()
        {
            return AliasDeviceViewModel.AreTabsEnabled && ConnId < int.MaxValue;
        }

        /// <summary>
        /// Reads ConnId, adds one and writes through the protected setter, so the CanChange() check
        /// and the notifications apply; e.g. 5 becomes 6.
        /// </summary>
        protected virtual void IncreaseConnId()
        {
            ++ConnId;
        }

        protected virtual bool CanDecreaseConnId()
        {
            // Disabled at 1, so spinning down stops at 1: from 2 the command sets 1 and then greys
            // out.
            return AliasDeviceViewModel.AreTabsEnabled && ConnId > 1;
        }

        protected virtual void DecreaseConnId()
        {
            --ConnId;
        }

        #region ComErrAck
        protected virtual bool CanLinkComErrAck()
        {
            // Unlike IsComErrAckEnabled, linking also needs a target config that supports error
            // acknowledge; an existing link alone does not enable this command.
            return AliasDeviceViewModel.AreTabsEnabled &&
                mAliasDevice.IsComErrAckSupported &&
                mAliasDevice.AliasDeviceDirectory.TargetSystemConfig != null &&
                mAliasDevice.AliasDeviceDirectory.TargetSystemConfig.ConnectionErrAckSupported;
        }

        /// <summary>
        /// Opens the mapping dialog modally and turns its result into a new ComErrAck link: no
        /// selection clears the link, one item links it by type, and more than one throws.
        /// </summary>
        protected virtual void LinkComErrAck()
        {
            if (CanChange())
            {
                // The dialog is opened in the In direction; the settings below restrict what it
                // offers.
                var mappingDialogSettings = new MappingDialogSettings(DirectionSettings.In);

                // required settings (not to be changed)
                {
                    mappingDialogSettings.CurrentGroup = mAliasDevice.GroupNode;
                    mappingDialogSettings.CurrentObject = mAliasDevice;
                    // The current link is passed as the selection so the dialog can start with it
                    // preselected.
                    mappingDialogSettings.CurrentSelection = mAliasDevice.ComErrAck;
                }

                // handling of already used/unused variables
                {
                    // Both usage flags are combined, so variables can be offered whether or not
                    // they are already in use.
                    mappingDialogSettings.AllowedUsages = UsageSettings.UnusedOnly | UsageSettings.UsedAndUnused;
                }

                // source settings
                {
                    // Only standard I/Os are offered as sources; function block ports, group ports
                    // and safety I/Os are all excluded.
                    mappingDialogSettings.AllowedFunctionBlockPorts = GroupSettings.None;
                    mappingDialogSettings.AllowedGroupPorts = GroupSettings.None;
                    mappingDialogSettings.AllowedSafetyIOs = GroupSettings.None;
                    mappingDialogSettings.AllowedStandardIOs = GroupSettings.All;
                }

                // data settings
                {
                    // Restricted to BOOL, as the acknowledge is a single signal.
                    mappingDialogSettings.AllowedDataTypes = DataTypeSettings.BOOL;
                    mappingDialogSettings.AllowedVariableTypes = VariableTypeSettings.Both;
                }

                var aliasDeviceViewModelDirectory = new MappingDialog(mappingDialogSettings);
                aliasDeviceViewModelDirectory.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                // Blocks until the dialog closes; its result is read only afterwards.
                WindowHelper.ShowModal(aliasDeviceViewModelDirectory);

                // DialogResult is nullable, and only an explicit true counts; a cancelled or
                // closed dialog leaves the link unchanged.
                if (aliasDeviceViewModelDirectory.DialogResult.HasValue && aliasDeviceViewModelDirectory.DialogResult.Value)
                {
                    // An empty confirmed selection clears the link by storing a
                    // parameterless-constructed SafetyAliasDeviceComErrAck.
                    if (aliasDeviceViewModelDirectory.SelectedItems.Count == 0)
                    {
                        mAliasDevice.ComErrAck = new SafetyAliasDeviceComErrAck();
                    }
                    else if (aliasDeviceViewModelDirectory.SelectedItems.Count == 1)
                    {
                        var item = aliasDeviceViewModelDirectory.SelectedItems[0];
                        // The type checks run in order, and the first one that matches decides
                        // which SafetyAliasDeviceComErrAck constructor builds the link.
                        if (item is IAliasDeviceIO)
                        {
                            mAliasDevice.ComErrAck = new SafetyAliasDeviceComErrAck((IAliasDeviceIO)item);
                        }
                        else if (item is OutPort)
                        {
                            mAliasDevice.ComErrAck = new SafetyAliasDeviceComErrAck((OutPort)item);
                        }
                        else if (item is Tuple<SafetyApplication, TwinSAFEGroupAliasPortType>)
                        {
                            var tuple = item as Tuple<SafetyApplication, TwinSAFEGroupAliasPortType>;
                            // A group alias port is stored as the application's Id and
                            // GroupOrderId plus the port type, not as the tuple itself.
                            mAliasDevice.ComErrAck = new SafetyAliasDeviceComErrAck(tuple.Item1.Id, tuple.Item1.GroupOrderId, tuple.Item2);
                        }
                        else
                        {
                            // never reach this case w/ current implementation of mapping dialog
                            System.Diagnostics.Debug.Assert(false);

                            // clear ComErrAck on safety case
                            mAliasDevice.ComErrAck = new SafetyAliasDeviceComErrAck();
                        }
                    }
                    else
                    {
                        // never reach this case w/ current implementation of mapping dialog
                        System.Diagnostics.Debug.Assert(false);

                        // Throwing here skips OnChanged() and the notifications at the end of the
                        // method, because the exception leaves the method.
                        throw new InvalidOperationException();
                    }

                    // Runs only after a confirmed dialog that produced a new link or cleared one.
                    OnChanged();
                }
            }

            // Raised even when CanChange() refused or the dialog was cancelled, so bound controls
            // always re-read the link text and enable state.
            OnPropertyChanged("ComErrAck");
            OnPropertyChanged("IsComErrAckEnabled");
        }

        protected virtual bool CanUnlinkComErrAck()
        {
            // Requires an existing link whose type is not Unset; a null ComErrAck disables
            // unlinking.
            return AliasDeviceViewModel.AreTabsEnabled && mAliasDevice.ComErrAck != null && mAliasDevice.ComErrAck.Type != SafetyAliasDeviceComErrAck.LinkType.Unset;
        }

        protected virtual void UnlinkComErrAck()
        {
            if (CanChange())
            {
                // Stores the same parameterless-constructed value that LinkComErrAck uses for an
                // empty selection.
                mAliasDevice.ComErrAck = new SafetyAliasDeviceComErrAck();

                OnChanged();
            }

            // Raised whether or not the link was cleared, as in LinkComErrAck.
            OnPropertyChanged("ComErrAck");
            OnPropertyChanged("IsComErrAckEnabled");
        }
        #endregion ComErrAck

        #region CustomCrc
        private bool CanEditCustomCrcInternal()
        {
            return AliasDeviceViewModel.AreTabsEnabled && CanEditCustomCrc();
        }

        /// <summary>
        /// The default false keeps the edit command disabled; a derived tab that returns true must
        /// also override EditCustomCrc, since the base version throws.
        /// </summary>
        public virtual bool CanEditCustomCrc()
        {
            return false;
        }

        public virtual void EditCustomCrc()
        {
            throw new NotImplementedException();
        }
        #endregion CustomCrc
        #endregion Connection Settings

        #region Alias Device
        /// <summary>
        /// Accepts only a device whose runtime type exactly matches the current one; a subclass or
        /// base of that type also throws. On success it only swaps the reference and raises no
        /// notifications.
        /// </summary>
        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            if (aliasDevice.GetType() != mAliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'aliasDevice' is not of type '{0}'.", mAliasDevice.GetType().Name));
            }

            mAliasDevice = (SafetyAliasDevice)aliasDevice;
        }
        #endregion Alias Device
        #endregion Operations

        #region IDisposable
        /// <summary>
        /// Executes the tasks defined by the dispose parameter. Can be called by 
        /// any consumer in order to release resources that are being used.
        /// </summary>
        /// <param name="disposing">If set to true execution is triggered by user code, otherwise
        /// it is trggered by the runtime for cleanup purposes.</param>
        protected override void Dispose(bool disposing)
        {
            // The finally block makes base.Dispose run even if disposing a command throws.
            try
            {
                // A second call skips the cleanup but still reaches base.Dispose through the
                // finally block.
                if (!mIsDisposed)
                {
                    // When called with disposing false, only the disposed flag is set; the
                    // commands and device reference are left alone.
                    if (disposing)
                    {
                        // get rid of all managed resources
                        if (mDecreaseConnIdCmd != null)
                        {
                            mDecreaseConnIdCmd.Dispose();
                            mDecreaseConnIdCmd = null;
                        }

                        if (mIncreaseConnIdCmd != null)
                        {
                            mIncreaseConnIdCmd.Dispose();
                            mIncreaseConnIdCmd = null;
                        }

                        if (mLinkComErrAckCmd != null)
                        {
                            mLinkComErrAckCmd.Dispose();
                            mLinkComErrAckCmd = null;
                        }

                        if (mUnlinkComErrAckCmd != null)
                        {
                            mUnlinkComErrAckCmd.Dispose();
                            mUnlinkComErrAckCmd = null;
                        }

                        if (mEditCustomCrcCmd != null)
                        {
                            mEditCustomCrcCmd.Dispose();
                            mEditCustomCrcCmd = null;
                        }

                        if (mAliasDevice != null)
                        {
                            // Dropping the reference leaves any later property read to fail on
                            // null, so the tab must not be used after disposal.
                            mAliasDevice = null;
                        }
                    }
                    // get rid of unmanaged resources
                    mIsDisposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion IDisposable
    }

    /// <summary>
    /// Combo-box entry that pairs a ConnectionTypeAndModeEnum value with its display text and
    /// enabled flag; it fills ConnectionTypeAndModes.
    /// </summary>
    public class TypeAndModeComboBoxItem : ValueDescriptionComboBoxItem<ConnectionTypeAndModeEnum>
    {
        public TypeAndModeComboBoxItem(ConnectionTypeAndModeEnum modeAndType, string description, bool enabled)
            : base(modeAndType, description, enabled)
        {

        }
    }

    /// <summary>
    /// Combo-box entry for a numeric type setting with its display text and enabled flag; it is the
    /// element type of TypeSettings.
    /// </summary>
    public class Tc2ConnectionTypeSetting : ValueDescriptionComboBoxItem<uint>
    {
        public Tc2ConnectionTypeSetting(uint type, string description, bool enabled)
            : base(type, description, enabled)
        {

        }
    }
}
