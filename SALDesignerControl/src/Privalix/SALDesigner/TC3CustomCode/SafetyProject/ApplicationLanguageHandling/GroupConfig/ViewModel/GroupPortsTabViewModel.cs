/*
 * Drives the Group Ports tab, which lists the group config's ports and lets the user map each port
 * to alias device IOs. The editor command opens the mapping dialog for one GroupPort, restricted
 * by direction, data type and port name. On OK it replaces that port's mappings with the chosen
 * IOs. Each mapping stores SdsId, one-based ChannelId, FunctionId and Direction text, which the
 * alias port converters later match against. Alias device directory changes arrive as weak events
 * and are re-announced as a property change, so bindings on the directory re-evaluate.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Project;
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    public class GroupPortsTabViewModel : GroupConfigBaseTabViewModel, System.Windows.IWeakEventListener
    {
        #region Fields

        /// <summary>
        /// Replaced on reload through OnGroupConfigChanged; GroupPorts and the command read the
        /// current value each time.
        /// </summary>
        protected GroupConfig mGroupConfig;
        bool mIsInOnlineDataView;
        private AliasDeviceDirectory mAliasDeviceDirectory;
        /// <summary>
        /// Created once in the constructor; the protected setter notifies bindings only when a
        /// different command is set.
        /// </summary>
        private ICommand mAliasPortEditorCommand;
        #endregion // Fields

        #region Properties

        /// <summary>
        /// Column header texts come from localized resources.
        /// </summary>
        public string GroupPortHeaderName { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.VariableMappingToolWindow_ColumnHeader_GroupPort; } }

        public string DirectionHeaderName { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.VariableMappingToolWindow_ColumnHeader_Direction; } }

        public string AliasPortsHeaderName { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.VariableMappingToolWindow_ColumnHeader_AliasPorts; } }

        /// <summary>
        /// Raises PropertyChanged only on an actual change. While this is true, the alias port
        /// editor's CanExecute returns false.
        /// </summary>
        public bool IsInOnlineDataView
        {
            get
            {
                return mIsInOnlineDataView;
            }
            protected set
            {
                if (mIsInOnlineDataView != value)
                {
                    mIsInOnlineDataView = value;
                    OnPropertyChanged(nameof(IsInOnlineDataView));
                }
            }
        }

        // GroupPorts
        public ObservableCollection<GroupPort> GroupPorts
        {
            // Read on every access, so after a reload it returns the new config's collection once
            // bindings refresh.
            get
            {
                return mGroupConfig.GroupPortsConfig;
            }
        }

        // AliasDeviceDirectory
        public AliasDeviceDirectory AliasDeviceDirectory
        {
            get
            {
                return mAliasDeviceDirectory;
            }

            // Moves the weak listener from the old directory to the new one. The tab then listens
            // to at most one directory, and the directory does not keep the tab alive.
            private set
            {
                if (mAliasDeviceDirectory != value)
                {
                    if (mAliasDeviceDirectory != null)
                    {
                        AliasDeviceDirectoryChangedWeakEventManager.RemoveListener(mAliasDeviceDirectory, this);
                    }

                    mAliasDeviceDirectory = value;

                    if (mAliasDeviceDirectory != null)
                    {
                        AliasDeviceDirectoryChangedWeakEventManager.AddListener(mAliasDeviceDirectory, this);
                    }

                    OnPropertyChanged(nameof(AliasDeviceDirectory));
                }
            }
        }

        public ICommand AliasPortEditorCommand
        {
            get
            {
                return mAliasPortEditorCommand;
            }
            protected set
            {
                if (mAliasPortEditorCommand != value)
                {
                    mAliasPortEditorCommand = value;
                    OnPropertyChanged(nameof(AliasPortEditorCommand));
                }
            }
        }

        #endregion // Properties

        #region Constructor
        /// <summary>
        /// The parent's AliasDeviceDirectory must already be set; its load handler assigns it
        /// before creating this tab.
        /// </summary>
        public GroupPortsTabViewModel(GroupConfigViewModel parentViewModel, GroupConfig groupConfig)
            : base(parentViewModel)
        {
            TabName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GroupConfigEditor_GroupPortsTabName;
            TabType = GroupConfigViewModelTabType.PortsTab;

            mGroupConfig = groupConfig;

            mAliasDeviceDirectory = parentViewModel.AliasDeviceDirectory;

            mAliasPortEditorCommand = new AliasPortEditorCmd(this);
        }

        #endregion // Constructor

        #region Commands

        /// <summary>
        /// Opens the mapping dialog for the GroupPort passed as the command parameter. Being nested
        /// lets it reach the tab's protected group config.
        /// </summary>
        private class AliasPortEditorCmd : ICommand
        {
            readonly GroupPortsTabViewModel mViewModel;

            public AliasPortEditorCmd(GroupPortsTabViewModel groupPortsTabViewModel)
            {
                if (groupPortsTabViewModel == null) { throw new ArgumentNullException("groupPortsTabViewModel"); }

                mViewModel = groupPortsTabViewModel;
            }

            public bool CanExecute(object parameter)
            {
                return !mViewModel.IsInOnlineDataView;
            }

            /// <summary>
            /// Routing through CommandManager.RequerySuggested means the parent's
            /// InvalidateRequerySuggested calls refresh CanExecute, for example after the online
            /// view changes.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            /// <summary>
            /// Parameters that are not a GroupPort are ignored. Any exception, including one from
            /// the dialog, is written to the trace instead of reaching WPF.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    GroupPort groupPort = parameter as GroupPort;

                    if (groupPort != null)
                    {
                        Execute(groupPort);
                    }
                }
                catch (Exception err)
                {
                    Trace.WriteLine("Error in 'Choose Alias Port' dialog: {0}", err.Message);
                }
            }

            /// <summary>
            /// Throws when the port is null or the group has no folder node; Execute(object)
            /// catches both cases.
            /// </summary>
            protected virtual void Execute(GroupPort groupPort)
            {
                if (groupPort == null) { throw new ArgumentNullException("groupPort"); }

                SafetyFolderNode groupNode = mViewModel.mGroupConfig.GroupNode;
                if (groupNode == null)
                {
                    throw new Exception("The current group node was not found");
                }

                // Configure a the mapping dialog
                MappingDialogSettings settings = new MappingDialogSettings((groupPort.Direction == "input" ?
                        DirectionSettings.In : DirectionSettings.Out));
                // The dialog direction above compares the port's Direction with the text "input";
                // any other value, "In" included, opens it for outputs.
                settings.CurrentGroup = groupNode;
                settings.CurrentObject = mViewModel.mGroupConfig;
                settings.CurrentSelection = groupPort;
                settings.AllowedUsages = UsageSettings.UnusedOnly | UsageSettings.UsedAndUnused;
                // Only BOOL IOs can be chosen, and only one at a time.
                settings.AllowedDataTypes = DataTypeSettings.BOOL;
                settings.AllowedOnlyOneSelection = true;
                // The listed port names restrict the dialog. The first two accept any standard IO
                // but no safety IO; the last three also accept local safety IOs. Other ports keep
                // the MappingDialogSettings defaults.
                switch (groupPort.GroupPortXmlName)
                {
                    case TargetSystemConfigTSafetyPLC.GroupPorts.PLCUseInputsAsSafeInputsDecentralDevices:
                    case TargetSystemConfigTSafetyPLC.GroupPorts.EcSlaveSecModeIn:
                        settings.AllowedStandardIOs = GroupSettings.All;
                        settings.AllowedSafetyIOs = GroupSettings.None;
                        break;
                    case TargetSystemConfigTSafetyPLC.GroupPorts.PLCUseInputsAsSafeInputsOnLocalDevice:
                    case TargetSystemConfigTSafetyPLC.GroupPorts.LocalSecMode:
                    case TargetSystemConfigTSafetyPLC.GroupPorts.PLCUseCouplerInputsAsSafeInputs:
                        settings.AllowedStandardIOs = GroupSettings.All;
                        settings.AllowedSafetyIOs = GroupSettings.Local;
                        break;
                }

                // Create and show the dialog
                MappingDialog dialog = new MappingDialog(settings);
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // Show dialog
                WindowHelper.ShowModal(dialog);
                // Only a DialogResult of true applies changes; cancel or close leaves the existing
                // mappings untouched.
                bool? dialogResult = dialog.DialogResult;

                // Deal with the dialog results
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // Apply changes made in the dialog
                    // Clear the selection
                    groupPort.GroupPortMappings.Clear();
                    // Each selected IO becomes one mapping whose fields are the lookup keys used
                    // by both alias port converters.
                    foreach (IAliasDeviceIO io in dialog.SelectedItems)
                    {
                        // Example: an IO with BitOffsData 0 is stored as ChannelId 1, and the
                        // converters find it again by testing BitOffsData + 1 == 1. Direction is
                        // stored as the text of io.Direction, and the converters compare that text
                        // with "In".
                        GroupPortMapping groupPortMapping = new GroupPortMapping();

                        // Set group name
                        groupPortMapping.GroupName = ((HierarchyNode)io.AliasDevice.GroupNode).Caption;

                        // Set device ID
                        groupPortMapping.SdsId = io.AliasDevice.SdsId;

                        // Set Direction
                        groupPortMapping.Direction = io.Direction.ToString();

                        // Set function ID
                        groupPortMapping.FunctionId = io.FunctionId;

                        // Set channel ID
                        groupPortMapping.ChannelId = io.BitOffsData + 1;

                        groupPort.GroupPortMappings.Add(groupPortMapping);
                    }

                    // Notify about the change
                    mViewModel.OnChanged();
                }
            }
        }
        #endregion // Commands

        #region Event Handling

        /// <summary>
        /// Only swaps the reference. The parent calls CompleteRefresh right after this, and that
        /// call updates the bindings.
        /// </summary>
        public override void OnGroupConfigChanged(GroupConfig groupConfig)
        {
            mGroupConfig = groupConfig;
        }

        /// <summary>
        /// Re-announcing the unchanged reference makes bindings on AliasDeviceDirectory re-evaluate
        /// against the directory's new content.
        /// </summary>
        private void OnAliasDeviceDirectoryChanged(object sender, AliasDeviceDirectoryChangedEventArgs e)
        {
            OnPropertyChanged(nameof(AliasDeviceDirectory));
        }

        #endregion // Event Handling


        #region IWeakEventListener

        /// <summary>
        /// Returning false for any other manager tells WPF the event was not handled by this
        /// listener.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(AliasDeviceDirectoryChangedWeakEventManager))
            {
                OnAliasDeviceDirectoryChanged(sender, e as AliasDeviceDirectoryChangedEventArgs);
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion // IWeakEventListener
    }
}
