using System;
using System.Text;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;
using GroupPorts = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigTSafetyPLC.GroupPorts;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// The view model (wrapper) for a safety application's group port in the mapping dialog.
    /// </summary>
    public class GroupPortSafeCItemViewModel : MappingItemViewModel<Tuple<GroupPort, Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigTSafetyPLC.GroupPorts>>
    {
        #region Image sources
        private static ImageSource IMAGE_SOURCE_BOOL_OUTPUT_UNUSED = null;
        private static ImageSource IMAGE_SOURCE_BOOL_OUTPUT_USED = null;
        private static ImageSource IMAGE_SOURCE_BOOL_INPUT_UNUSED = null;
        private static ImageSource IMAGE_SOURCE_BOOL_INPUT_USED = null;
        #endregion

        static GroupPortSafeCItemViewModel()
        {
            #region Image sources
            IMAGE_SOURCE_BOOL_OUTPUT_UNUSED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_UnSelectFSoE_Out);
            IMAGE_SOURCE_BOOL_OUTPUT_USED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_SelectFSoE_Out);
            IMAGE_SOURCE_BOOL_INPUT_UNUSED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_UnSelectFSoE_In);
            IMAGE_SOURCE_BOOL_INPUT_USED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_SelectFSoE_In);
            IMAGE_SOURCE_BOOL_OUTPUT_UNUSED.Freeze();
            IMAGE_SOURCE_BOOL_OUTPUT_USED.Freeze();
            IMAGE_SOURCE_BOOL_INPUT_UNUSED.Freeze();
            IMAGE_SOURCE_BOOL_INPUT_USED.Freeze();
            #endregion
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GroupPortSafeCItemViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent item view model.</param>
        /// <param name="port">The group port.</param>
        /// <param name="portType">Type of the port.</param>
        /// <param name="rootViewModel">The root item view model.</param>
        /// <exception>
        /// Thrown if parameter portType is unknown.
        /// </exception>
        public GroupPortSafeCItemViewModel(BaseItemViewModel parent, GroupPort port, GroupPorts portType, MappingDialogViewModel rootViewModel)
            : base(parent, Tuple.Create(port, portType), rootViewModel)
        {
            // Rejects port types that GetDirection cannot map, so an unknown port fails when it is
            // built instead of during filtering.
            switch (portType)
            {
                case GroupPorts.ErrAck:
                case GroupPorts.RunStop:
                case GroupPorts.ComErr:
                case GroupPorts.FbErr:
                case GroupPorts.OutErr:
                    break;
                default:
                    throw new NotImplementedException(string.Format("portType = {0}", portType));
            }

            #region Determine Is local group
            IsLocalGroup = false;
            // Takes the local flag from the nearest enclosing group; if there is none, it stays
            // false.
            for (BaseItemViewModel current = Parent; current != null && !IsLocalGroup; current = current.Parent)
            {
                var groupItem = current as GroupItemViewModel;
                if (groupItem != null)
                {
                    IsLocalGroup = groupItem.IsLocalGroup;
                    break;
                }
            }

            if (IsLocalGroup)
            {
                Expand();
            }
            #endregion

            // Sets the first visibility once IsLocalGroup is known, since base construction ran
            // before it.
            OnFilterChanged();
        }


        public override string Name
        {
            get
            {
                return TwinSAFEGroupPortTypeToStringConverter.Convert(PortType, System.Globalization.CultureInfo.CurrentCulture);
            }
        }


        /// <summary>
        /// Gets the type of the port.
        /// </summary>
        /// <value>
        /// The type of the port.
        /// </value>
        public Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigTSafetyPLC.GroupPorts PortType
        {
            get
            {
                return Object.Item2;
            }
        }


        /// <summary>
        /// Determines whether this instance is a port of the current/active/local group.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a port in the current group; otherwise, <c>false</c>.
        /// </value>
        protected bool IsLocalGroup
        {
            get;
            set;
        }


        protected override void UpdateImageSource()
        {
            var direction = GetDirection();

            // The output ports ComErr, FbErr and OutErr give direction In and get the output
            // images; the input ports ErrAck and RunStop get the input images.
            bool isOutput = (direction == DirectionSettings.In);
            if (!IsAlreadyInUse && isOutput)
            {
                ImageSource = IMAGE_SOURCE_BOOL_OUTPUT_UNUSED;
            }
            else if (IsAlreadyInUse && isOutput)
            {
                ImageSource = IMAGE_SOURCE_BOOL_OUTPUT_USED;
            }
            else if (!IsAlreadyInUse && !isOutput)
            {
                ImageSource = IMAGE_SOURCE_BOOL_INPUT_UNUSED;
            }
            else if (IsAlreadyInUse && !isOutput)
            {
                ImageSource = IMAGE_SOURCE_BOOL_INPUT_USED;
            }
            else
            {
                ImageSource = null;
            }
        }


        /// <summary>
        /// Refreshes this instance's filter settings and visibility.
        /// </summary>
        /// <param name="calledFrom">The view model being responsible for this call.</param>
        public override void Refresh(BaseItemViewModel calledFrom)
        {
            base.Refresh(calledFrom);
            OnFilterChanged();
        }


        /// <summary>
        /// Called when the filter conditions are changed.
        /// </summary>
        protected void OnFilterChanged()
        {
            /*
             * Since this item view model is being called by its parent (model), there is no need to switch visibility of the children.
             * Parent must manage child item view models.
             */
            bool isVisible = IsSelected; // Always visible

            // A selected port always stays visible. Otherwise all filters must match, including
            // BOOL being allowed.
            isVisible |=
                // Matching direction?
                (RootViewModel.DirectionFilter == GetDirection()) &&
                // Matching group?
                ((RootViewModel.IsLocalGroupPortSelected && IsLocalGroup) || (RootViewModel.IsOtherGroupPortSelected && !IsLocalGroup)) &&
                // Matching usage setting?
                ((!IsAlreadyInUse) || (RootViewModel.UsageFilter == UsageSettings.UsedAndUnused) || IsSelected) &&
                // Matching variable types?
                ((RootViewModel.Settings.AllowedDataTypes & DataTypeSettings.BOOL) != 0 && IsMatchingVariableTypesSettings()) &&
                // Filter box contains search text?
                IsSearchVisible;

            IsVisible = isVisible;
            // Input ports, which give direction Out, are disabled once in use. Output ports always
            // stay enabled.
            IsEnabled = GetDirection() == DirectionSettings.In || !IsAlreadyInUse;
        }


        /// <summary>
        /// Gets the direction of this instance.
        /// </summary>
        /// <returns>The direction.</returns>
        /// <exception>
        /// Thrown if port type is unknown.
        /// </exception>
        protected DirectionSettings GetDirection()
        {
            switch (PortType)
            {
                case GroupPorts.ErrAck:
                case GroupPorts.RunStop:
                    return DirectionSettings.Out;
                case GroupPorts.ComErr:
                case GroupPorts.FbErr:
                case GroupPorts.OutErr:
                    return DirectionSettings.In;
                default:
                    throw new NotImplementedException(PortType.ToString());
            }
        }


        /// <summary>
        /// Determines whether this instance matches the variable type settings of this project item view model's root item view model.
        /// </summary>
        /// <returns>A boolean.</returns>
        protected bool IsMatchingVariableTypesSettings()
        {
            return RootViewModel.CanMatchingVariableType(Object);
        }
    }
}
