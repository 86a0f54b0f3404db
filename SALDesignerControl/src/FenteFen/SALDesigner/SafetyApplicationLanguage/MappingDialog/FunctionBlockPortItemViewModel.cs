/*
 * Represents one input or output port of a function block as a selectable leaf in the mapping
 * dialog. Construction inherits the local-group flag from the nearest
 * SafetyApplicationItemViewModel ancestor, expands local items and computes the first visibility.
 * The visibility filter combines direction, local or other toggles, usage, data type,
 * current-object and search conditions. Refresh repeats it. Directions are inverted relative to
 * the port kind: an OutPort reports DirectionSettings.In and an InPort reports Out. That choice
 * drives both filtering and the enabled state.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;
using TC3Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    public class FunctionBlockPortItemViewModel : MappingItemViewModel<FunctionBlockPort>
    {
        #region Members

        private static ImageSource IMAGE_SOURCE_BOOL_OUTPUT_UNUSED;
        private static ImageSource IMAGE_SOURCE_BOOL_OUTPUT_USED;

        private static ImageSource IMAGE_SOURCE_BOOL_INPUT_UNUSED;
        private static ImageSource IMAGE_SOURCE_BOOL_INPUT_USED;
        #endregion

        #region Constructor

        /// <summary>
        /// The four icons are created and frozen once, then shared read-only by every instance.
        /// </summary>
        static FunctionBlockPortItemViewModel()
        {
            IMAGE_SOURCE_BOOL_OUTPUT_UNUSED = ImageConverter.GetImageSourceFromDrawingBitmap(TC3Resources.Images.Mapping_UnSelectFSoE_Out);
            IMAGE_SOURCE_BOOL_OUTPUT_USED = ImageConverter.GetImageSourceFromDrawingBitmap(TC3Resources.Images.Mapping_SelectFSoE_Out);

            IMAGE_SOURCE_BOOL_INPUT_UNUSED = ImageConverter.GetImageSourceFromDrawingBitmap(TC3Resources.Images.Mapping_UnSelectFSoE_In);
            IMAGE_SOURCE_BOOL_INPUT_USED = ImageConverter.GetImageSourceFromDrawingBitmap(TC3Resources.Images.Mapping_SelectFSoE_In);

            IMAGE_SOURCE_BOOL_OUTPUT_UNUSED.Freeze();
            IMAGE_SOURCE_BOOL_OUTPUT_USED.Freeze();
            IMAGE_SOURCE_BOOL_INPUT_UNUSED.Freeze();
            IMAGE_SOURCE_BOOL_INPUT_USED.Freeze();
        }

        /// <summary>
        /// Only an OutPort or an InPort can be wrapped. Both constructors share Initialize.
        /// </summary>
        public FunctionBlockPortItemViewModel(BaseItemViewModel parent, OutPort port, MappingDialogViewModel rootViewModel)
            : base(parent, port, rootViewModel)
        {
            this.Initialize();
        }

        public FunctionBlockPortItemViewModel(BaseItemViewModel parent, InPort port, MappingDialogViewModel rootViewModel)
            : base(parent, port, rootViewModel)
        {
            this.Initialize();
        }

        /// <summary>
        /// The ancestor walk stops at the first SafetyApplicationItemViewModel. Without one, the
        /// port is treated as belonging to another group.
        /// </summary>
        private void Initialize()
        {
            this.IsLocalGroup = false;

            for (BaseItemViewModel foo = this.Parent; foo != null && !this.IsLocalGroup; foo = foo.Parent)
            {
                SafetyApplicationItemViewModel viewModel = foo as SafetyApplicationItemViewModel;
                if (viewModel != null)
                {
                    this.IsLocalGroup = viewModel.IsLocalGroup;
                    break;
                }
            }

            if (this.IsLocalGroup)
            {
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
                return this.Object.PortName;
            }
        }

        protected bool IsLocalGroup { get; set; }

        /// <summary>
        /// Returns if the port is inport, so not outport.
        /// </summary>
        public bool IsInPort
        {
            get
            {
                return this.Object is InPort;
            }
        }

        /// <summary>
        /// Returns if the current viewmodel shows the current
        /// port object for this functionblock. Setting the 
        /// mapping is not possible.
        /// </summary>
        protected bool IsCurrentObject
        {
            get
            {
                // Ports are matched by Id. A match hides the port that the dialog is currently
                // editing.
                return this.RootViewModel.Settings.CurrentObject is FunctionBlockPort &&
                    ((FunctionBlockPort)this.RootViewModel.Settings.CurrentObject).Id == this.Object.Id;
            }
        }

        #endregion

        #region BaseMappingElementViewModel

        /// <summary>
        /// The four branches cover every combination of usage state and port kind. The image is
        /// null only when there is no object.
        /// </summary>
        protected override void UpdateImageSource()
        {
            if (this.Object != null)
            {
                if (!this.IsAlreadyInUse && !this.IsInPort)
                {
                    this.ImageSource = IMAGE_SOURCE_BOOL_OUTPUT_UNUSED;
                }
                else if (this.IsAlreadyInUse && !this.IsInPort)
                {
                    this.ImageSource = IMAGE_SOURCE_BOOL_OUTPUT_USED;
                }
                else if (!this.IsAlreadyInUse && this.IsInPort)
                {
                    this.ImageSource = IMAGE_SOURCE_BOOL_INPUT_UNUSED;
                }
                else if (this.IsAlreadyInUse && this.IsInPort)
                {
                    this.ImageSource = IMAGE_SOURCE_BOOL_INPUT_USED;
                }
                else
                    this.ImageSource = null;
            }
            else
                this.ImageSource = null;
        }

        public override void Refresh(BaseItemViewModel calledFrom)
        {
            base.Refresh(calledFrom);
            OnFilterChanged();
        }
        #endregion
        /// <summary>
        /// Same scheme as the IO leaf: selection forces visibility, and the |= evaluates
        /// GetDirection every time. Otherwise the direction, the local or other toggle, usage, data
        /// type, current-port, variable-type and search conditions must all hold.
        /// </summary>
        protected void OnFilterChanged()
        {
            bool isVisible = this.IsSelected;
            isVisible |= this.RootViewModel.DirectionFilter == this.GetDirection()
                && ((this.RootViewModel.IsLocalFunctionBlockPortSelected && IsLocalGroup) ||
                    (this.RootViewModel.IsOtherFunctionBlockPortSelected && !IsLocalGroup))
                && (!this.IsAlreadyInUse || this.RootViewModel.UsageFilter == UsageSettings.UsedAndUnused || this.IsSelected)
                && this.IsMatchingDataTypesSettings(this.RootViewModel.Settings.AllowedDataTypes)
                && !this.IsCurrentObject
                && this.IsMatchingVariableTypesSettings()
                && this.IsSearchVisible;

            this.IsVisible = isVisible;
            // Because of the inverted mapping, OutPorts (In) are always enabled and InPorts (Out)
            // only while unused.
            this.IsEnabled =
                this.GetDirection() == DirectionSettings.In
                || !this.IsAlreadyInUse;
        }
        /// <summary>
        /// For example, an OutPort is offered when the root DirectionFilter is In, and an InPort
        /// when it is Out.
        /// </summary>
        private DirectionSettings GetDirection()
        {
            if (!this.IsInPort)
            {
                return DirectionSettings.In;
            }
            else
            {
                return DirectionSettings.Out;
            }
        }

        /// <summary>
        /// BOOL matches ports allowing BOOL. INT matches INT or UINT, and DINT matches DINT or
        /// UDINT. A SINT-only setting never matches a port here. With settings INT, a port allowing
        /// UINT matches.
        /// </summary>
        protected bool IsMatchingDataTypesSettings(DataTypeSettings setting)
        {
            if ((setting & DataTypeSettings.BOOL) != 0 && this.Object.PossibleDataTypes.Contains(TwinSAFEFBPortDataType.BOOL))
            {
                return true;
            }
            if ((setting & DataTypeSettings.INT) != 0)
            {
                if (this.Object.PossibleDataTypes.Any(t => t == TwinSAFEFBPortDataType.INT || t == TwinSAFEFBPortDataType.UINT))
                {
                    return true;
                }
            }
            if ((setting & DataTypeSettings.DINT) != 0)
            {
                if (this.Object.PossibleDataTypes.Any(t => t == TwinSAFEFBPortDataType.DINT || t == TwinSAFEFBPortDataType.UDINT))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The variable-type decision is left to the root view model.
        /// </summary>
        protected bool IsMatchingVariableTypesSettings()
        {
            return this.RootViewModel.CanMatchingVariableType(this.Object);
        }
    }
}
