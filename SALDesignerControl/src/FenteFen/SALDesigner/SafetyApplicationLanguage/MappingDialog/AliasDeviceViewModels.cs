/*
 * Builds the alias-device branch of the mapping dialog tree and decides which alias-device IOs the
 * dialog offers. A folder view model mirrors the project folder hierarchy and creates view models
 * for subfolders and for files that resolve to alias devices. A device view model lists its
 * channels, then its internal channels, then any IOs that sit outside every channel. The IO leaf
 * takes its local-group flag from the nearest GroupItemViewModel ancestor when it is constructed.
 * Its visibility and enabled state are computed from the root view model's filters at construction
 * and again on every Refresh. Four frozen static images supply its icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.VisualStudio.Project;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// Mirrors one safety project folder. It walks the folder's visible children in sibling order,
    /// so the tree keeps the project's order.
    /// </summary>
    public class AliasFolderItemViewModel : MappingItemViewModel<SafetyFolderNode>
    {
        public AliasFolderItemViewModel(BaseItemViewModel parent, SafetyFolderNode obj, MappingDialogViewModel rootModelView) :
            base(parent, obj, rootModelView)
        {
            // Subfolders recurse through a new AliasFolderItemViewModel. Files are resolved
            // through the project's alias device directory by their ID. Any other node type is
            // ignored.
            for (HierarchyNode nextNode = this.Object.FirstVisibleChild; nextNode != null; nextNode = nextNode.NextVisibleSibling)
            {
                if (nextNode is SafetyFolderNode)
                {
                    var nextAliasFolder = nextNode as SafetyFolderNode;
                    var aliasFolderVM = new AliasFolderItemViewModel(this, nextAliasFolder, this.RootViewModel);
                    this.Children.Add(aliasFolderVM);
                }
                else if (nextNode is SafetyFileNode)
                {
                    var nextFileNode = nextNode as SafetyFileNode;
                    // The project manager is cast directly to SafetyProjectNode, so a different
                    // project type throws InvalidCastException here. A file whose ID yields no
                    // alias device (null) gets no child.
                    var nextAliasDevice = ((SafetyProjectNode)this.Object.ProjectMgr).AliasDeviceDirectory.GetAliasDevice(nextFileNode.ID);
                    if (nextAliasDevice != null)
                    {
                        var aliasDeviceViewModel = new AliasDeviceItemViewModel(this, nextAliasDevice, this.RootViewModel);
                        this.Children.Add(aliasDeviceViewModel);
                    }
                }
            }
        }
        public override string Name
        {
            get { return this.Object.Caption; }
        }
    }
    /// <summary>
    /// Children are added in a fixed order: regular channels, then internal channels (only when the
    /// device allows internal IOs), then IOs that belong to no channel.
    /// </summary>
    public class AliasDeviceItemViewModel : MappingItemViewModel<AliasDevice>
    {
        public AliasDeviceItemViewModel(BaseItemViewModel parent, AliasDevice obj, MappingDialogViewModel rootModelView) :
            base(parent, obj, rootModelView)
        {
            foreach (IAliasDeviceChannel next in this.Object.Channels)
            {
                var channelVM = new AliasDeviceChannelItemViewModel(this, next, this.RootViewModel);
                this.Children.Add(channelVM);
            }
            if (this.Object.CanHaveInternalIOs && this.Object.InternalChannels != null)
            {
                foreach (IAliasDeviceChannel next in this.Object.InternalChannels)
                {
                    var channelVM = new AliasDeviceChannelItemViewModel(this, next, this.RootViewModel);
                    this.Children.Add(channelVM);
                }
            }

            // An IO is shown when its SafetyType shares at least one bit with this mask. The test
            // is a bitwise AND, not an equality check.
            var shownSafetyTypes = IoSafetyType.Standard | IoSafetyType.SafetySil1 | IoSafetyType.SafetySil2 | IoSafetyType.SafetySil3 | IoSafetyType.SafetyCustom;
            // Except removes IOs already listed under a channel, so each IO appears once in the
            // tree. Except also drops duplicates within IOs. The query is deferred and runs in the
            // foreach below.
            IEnumerable<IAliasDeviceIO> ioNodes =
                this.Object.IOs
                .Except<IAliasDeviceIO>(this.Object.Channels.SelectMany(i => i.IOs));
            // Loose internal IOs are appended only when the device allows internal IOs and both
            // internal collections are non-null. Otherwise only the regular loose IOs remain.
            if (this.Object.CanHaveInternalIOs && this.Object.InternalIOs != null && this.Object.InternalChannels != null)
            {
                ioNodes = ioNodes.Concat(
                    this.Object.InternalIOs
                    .Except<IAliasDeviceIO>(this.Object.InternalChannels.SelectMany(i => i.IOs)));
            }
            foreach (var next in ioNodes)
            {
                // Loose IOs also need a non-blank DataType to be listed. Channel IOs are filtered
                // by safety type only.
                if ((next.SafetyType & shownSafetyTypes) != 0 && !string.IsNullOrWhiteSpace(next.DataType))
                {
                    var ioNodeVM = new AliasDeviceIOItemViewModel(this, next, this.RootViewModel);
                    this.Children.Add(ioNodeVM);
                }
            }
        }
        public override string Name
        {
            get { return this.Object.Name; }
        }
    }

    /// <summary>
    /// A channel node lists its IOs whose SafetyType overlaps the same mask, with no data-type
    /// check. It always starts expanded.
    /// </summary>
    public class AliasDeviceChannelItemViewModel : MappingItemViewModel<IAliasDeviceChannel>
    {
        public AliasDeviceChannelItemViewModel(BaseItemViewModel parent, IAliasDeviceChannel obj, MappingDialogViewModel rootModelView) :
            base(parent, obj, rootModelView)
        {
            var shownSafetyTypes = IoSafetyType.Standard | IoSafetyType.SafetySil1 | IoSafetyType.SafetySil2 | IoSafetyType.SafetySil3 | IoSafetyType.SafetyCustom;
            foreach (IAliasDeviceIO next in obj.IOs)
            {
                if ((next.SafetyType & shownSafetyTypes) != 0)
                {
                    var ioNodeVM = new AliasDeviceIOItemViewModel(this, next, this.RootViewModel);
                    this.Children.Add(ioNodeVM);
                }
            }
            this.IsExpanded = true;
        }
        public override string Name
        {
            get { return this.Object.Name; }
        }
    }

    /// <summary>
    /// Leaf for one alias-device IO. It supplies the icon and the visibility and enabled state that
    /// decide whether the IO can be picked in the mapping dialog.
    /// </summary>
    public class AliasDeviceIOItemViewModel : MappingItemViewModel<IAliasDeviceIO>
    {
        #region Members

        private static System.Windows.Media.ImageSource IMAGE_SOURCE_BOOL_INPUT_UNUSED;
        private static System.Windows.Media.ImageSource IMAGE_SOURCE_BOOL_INPUT_USED;
        private static System.Windows.Media.ImageSource IMAGE_SOURCE_BOOL_OUTPUT_UNUSED;
        private static System.Windows.Media.ImageSource IMAGE_SOURCE_BOOL_OUTPUT_USED;
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once per type. The four icons are converted and frozen here and then shared by
        /// every instance. Freezing makes a WPF Freezable read-only and usable across threads.
        /// </summary>
        static AliasDeviceIOItemViewModel()
        {
            IMAGE_SOURCE_BOOL_INPUT_UNUSED = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_UnSelectFSoE_In);
            IMAGE_SOURCE_BOOL_INPUT_USED = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_SelectFSoE_In);
            IMAGE_SOURCE_BOOL_OUTPUT_UNUSED = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_UnSelectFSoE_Out);
            IMAGE_SOURCE_BOOL_OUTPUT_USED = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_SelectFSoE_Out);

            IMAGE_SOURCE_BOOL_INPUT_UNUSED.Freeze();
            IMAGE_SOURCE_BOOL_INPUT_USED.Freeze();
            IMAGE_SOURCE_BOOL_OUTPUT_UNUSED.Freeze();
            IMAGE_SOURCE_BOOL_OUTPUT_USED.Freeze();
        }

        /// <summary>
        /// The ancestor walk stops at the first GroupItemViewModel and copies its IsLocalGroup
        /// flag. Without such an ancestor the flag stays false. OnFilterChanged runs last so the
        /// new item starts with the correct visibility and enabled state.
        /// </summary>
        public AliasDeviceIOItemViewModel(BaseItemViewModel parent, IAliasDeviceIO obj, MappingDialogViewModel rootModelView)
            : base(parent, obj, rootModelView)
        {
            this.IsLocalGroup = false;

            for (BaseItemViewModel foo = this.Parent; foo != null && !this.IsLocalGroup; foo = foo.Parent)
            {
                GroupItemViewModel viewModel = foo as GroupItemViewModel;
                if (viewModel != null)
                {
                    this.IsLocalGroup = viewModel.IsLocalGroup;
                    break;
                }
            }

            if (this.IsLocalGroup)
            {
                // Items in the local group are expanded, so their path is open when the dialog
                // shows.
                this.Expand();
            }

            this.OnFilterChanged();
        }
        #endregion

        #region Properties

        public override string Name
        {
            get
            {
                return this.Object.Name;
            }
        }

        /// <summary>
        /// True when any SafetyAny bit is set, so one IO can count as safe and, through
        /// IsStandardIO, not as standard.
        /// </summary>
        public bool IsSafeIO
        {
            get
            {
                return ((this.Object.SafetyType & IoSafetyType.SafetyAny) != 0);
            }
        }


        /// <summary>
        /// Requires the exact Standard value. A SafetyType with any other bit combined is not
        /// treated as standard.
        /// </summary>
        public bool IsStandardIO
        {
            get
            {
                return this.Object.SafetyType == IoSafetyType.Standard;
            }
        }

        /// <summary>
        /// Indicates, if this IO/Port-Decl is an internal IO or a normal IO.
        /// This means it is not connected to a real device and is not a normal IO.
        /// </summary>
        protected bool IsInternalIO
        {
            get
            {
                // Returns false when the IO has no alias device or the device has no internal IO
                // list.
                return this.Object.AliasDevice != null
                    && this.Object.AliasDevice.InternalIOs != null
                    && this.Object.AliasDevice.InternalIOs.Contains(this.Object);
            }
        }
        protected bool IsLocalGroup { get; set; }

        /// <summary>
        /// Returns if the current viewmodel shows the current
        /// io object for this inouts. Setting the mapping is 
        /// not possible.
        /// </summary>
        protected bool BelongsToCurrentObject
        {
            get
            {
                // Matches devices by SdsId. OnFilterChanged uses this to hide every IO of the
                // device currently being edited.
                return this.RootViewModel.Settings.CurrentObject is AliasDevice &&
                    ((AliasDevice)this.RootViewModel.Settings.CurrentObject).SdsId == this.Object.AliasDevice.SdsId;
            }
        }
        #endregion

        #region BaseMappingElementViewModel

        /// <summary>
        /// Only bit sizes 1, 8, 16 and 32 get an icon. A null object, any other size, or a
        /// direction other than In or Out leaves ImageSource unchanged. For example, BitSize 16,
        /// Direction Out and already in use selects the used-output image.
        /// </summary>
        protected override void UpdateImageSource()
        {
            if (Object == null)
            {
                return;
            }
            if (Object.BitSize != 1 && Object.BitSize != 8 && Object.BitSize != 16 && Object.BitSize != 32)
            { 
                return;
            }
            if (!this.IsAlreadyInUse && Object.Direction == IoDirection.In)
            {
                this.ImageSource = IMAGE_SOURCE_BOOL_INPUT_UNUSED;
            }
            else if (this.IsAlreadyInUse && Object.Direction == IoDirection.In)
            {
                this.ImageSource = IMAGE_SOURCE_BOOL_INPUT_USED;
            }
            else if (!this.IsAlreadyInUse && Object.Direction == IoDirection.Out)
            {
                this.ImageSource = IMAGE_SOURCE_BOOL_OUTPUT_UNUSED;
            }
            else if (this.IsAlreadyInUse && Object.Direction == IoDirection.Out)
            {
                this.ImageSource = IMAGE_SOURCE_BOOL_OUTPUT_USED;
            }
        }

        /// <summary>
        /// Recomputes visibility after the base refresh, so a change in usage state shows up in the
        /// tree.
        /// </summary>
        public override void Refresh(BaseItemViewModel calledFrom)
        {
            base.Refresh(calledFrom);
            OnFilterChanged();
        }
        #endregion

        #region Filter Properties

        protected void OnFilterChanged()
        {
            // A selected item stays visible whatever the filters say.
            bool isVisible = this.IsSelected;
            // The |= on bool does not short-circuit, so the whole expression, including
            // GetDirection, is evaluated even for selected items. Otherwise every condition must
            // hold: matching direction, a user filter toggle, a used item only when UsageFilter is
            // UsedAndUnused, an allowed data type, a safe timer only as an input, not part of the
            // current device, an allowed variable type and the search. For example, an unselected
            // output already in use with UsageFilter not UsedAndUnused is hidden.
            isVisible |=
                this.RootViewModel.DirectionFilter == this.GetDirection()
                && this.IsMatchingUserFilters()
                && (!this.IsAlreadyInUse || this.RootViewModel.UsageFilter == UsageSettings.UsedAndUnused || this.IsSelected)
                && this.IsMatchingDataTypeSettings(this.RootViewModel.Settings.AllowedDataTypes)
                && (!this.Object.IsSafeTimer || this.Object.Direction == IoDirection.In)
                && !this.BelongsToCurrentObject
                && this.IsMatchingVariableTypesSettings()
                && this.IsSearchVisible;

            this.IsVisible = isVisible;
            // Inputs stay enabled even when already in use. Outputs are enabled only while unused.
            this.IsEnabled =
                this.GetDirection() == DirectionSettings.In
                || !this.IsAlreadyInUse;
        }

        /// <summary>
        /// Normal and internal IOs are checked against separate sets of four toggles. Each toggle
        /// pairs local or other group with standard or safety IO. An IO that is neither exactly
        /// Standard nor carries a SafetyAny bit never matches.
        /// </summary>
        protected bool IsMatchingUserFilters()
        {
            if (!this.IsInternalIO)
            {
                if ((this.RootViewModel.IsLocalStandardIOSelected && this.IsStandardIO && this.IsLocalGroup)
                    || (this.RootViewModel.IsOtherStandardIOSelected && this.IsStandardIO && !this.IsLocalGroup)
                    || (this.RootViewModel.IsLocalSafetyIOSelected && this.IsSafeIO && this.IsLocalGroup)
                    || (this.RootViewModel.IsOtherSafetyIOSelected && this.IsSafeIO && !this.IsLocalGroup))
                {
                    return true;
                }
            }
            else
            {
                if ((this.RootViewModel.IsLocalInternalStandardIOSelected && this.IsStandardIO && this.IsLocalGroup)
                    || (this.RootViewModel.IsOtherInternalStandardIOSelected && this.IsStandardIO && !this.IsLocalGroup)
                    || (this.RootViewModel.IsLocalInternalSafetyIOSelected && this.IsSafeIO && this.IsLocalGroup)
                    || (this.RootViewModel.IsOtherInternalSafetyIOSelected && this.IsSafeIO && !this.IsLocalGroup))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Any direction other than In or Out throws. OnFilterChanged calls this unconditionally,
        /// so such an IO already fails in the constructor.
        /// </summary>
        protected DirectionSettings GetDirection()
        {
            switch (this.Object.Direction)
            {
                case IoDirection.In: return DirectionSettings.In;
                case IoDirection.Out: return DirectionSettings.Out;
                default: throw new NotImplementedException(this.Object.Direction.ToString());
            }
        }

        /// <summary>
        /// A blank DataType never matches. Otherwise the bit size picks the flag: 1 for BOOL, 8 for
        /// SINT, 16 for INT, 32 for DINT. With settings BOOL|INT, a 16-bit IO matches and an 8-bit
        /// IO does not.
        /// </summary>
        protected bool IsMatchingDataTypeSettings(DataTypeSettings settings)
        {
            if (string.IsNullOrWhiteSpace(this.Object.DataType))
            {
                return false;
            }
            if ((settings & DataTypeSettings.BOOL) != 0 && this.Object.BitSize == 1)
            {
                return true;
            }
            if ((settings & DataTypeSettings.SINT) != 0 && this.Object.BitSize == 8)
            {
                return true;
            }
            if ((settings & DataTypeSettings.INT) != 0 && this.Object.BitSize == 16)
            {
                return true;
            }
            if ((settings & DataTypeSettings.DINT) != 0 && this.Object.BitSize == 32)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The variable-type decision is left entirely to the root view model.
        /// </summary>
        protected bool IsMatchingVariableTypesSettings()
        {
            return this.RootViewModel.CanMatchingVariableType(this.Object);
        }
        #endregion
    }
}
