using System;
using System.Text;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// The view model (wrapper) for a safety application's group port in the mapping dialog.
    /// </summary>
    public class GroupPortItemViewModel : MappingItemViewModel<Tuple<SafetyApplication, TwinSAFEGroupAliasPortType>>
    {
        #region Image sources
        private static ImageSource IMAGE_SOURCE_BOOL_OUTPUT_UNUSED = null;
        private static ImageSource IMAGE_SOURCE_BOOL_OUTPUT_USED = null;
        private static ImageSource IMAGE_SOURCE_BOOL_INPUT_UNUSED = null;
        private static ImageSource IMAGE_SOURCE_BOOL_INPUT_USED = null;
        #endregion

        static GroupPortItemViewModel()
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
        /// Initializes a new instance of the <see cref="GroupPortItemViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent item view model.</param>
        /// <param name="appl">The safety application.</param>
        /// <param name="portType">Type of the port.</param>
        /// <param name="rootViewModel">The root item view model.</param>
        /// <exception>
        /// Thrown if parameter portType is unknown.
        /// </exception>
        public GroupPortItemViewModel(BaseItemViewModel parent, SafetyApplication appl, TwinSAFEGroupAliasPortType portType, MappingDialogViewModel rootViewModel)
            : base(parent, Tuple.Create(appl, portType), rootViewModel)
        {
            // Rejects unsupported port types early, because GetDirection throws for the same
            // values and is called while building.
            switch (portType)
            {
                case TwinSAFEGroupAliasPortType.RunStop:
                case TwinSAFEGroupAliasPortType.ErrAck:
                case TwinSAFEGroupAliasPortType.ModuleFault:
                case TwinSAFEGroupAliasPortType.ComStartup:
                case TwinSAFEGroupAliasPortType.FbDeactive:
                case TwinSAFEGroupAliasPortType.FbRun:
                case TwinSAFEGroupAliasPortType.InRun:
                case TwinSAFEGroupAliasPortType.FbErr:
                case TwinSAFEGroupAliasPortType.ComErr:
                case TwinSAFEGroupAliasPortType.OutErr:
                case TwinSAFEGroupAliasPortType.OtherErr:
                    break;
                default:
                    throw new NotImplementedException(string.Format("portType = {0}", portType));
            }

            #region Determine Is local group
            IsLocalGroup = false;
            // Takes the local flag from the nearest enclosing safety application; if there is
            // none, it stays false.
            for (BaseItemViewModel current = Parent; current != null && !IsLocalGroup; current = current.Parent)
            {
                var safetyApplication = current as SafetyApplicationItemViewModel;
                if (safetyApplication != null)
                {
                    IsLocalGroup = safetyApplication.IsLocalGroup;
                    break;
                }
            }

            if (IsLocalGroup)
            {
                Expand();
            }
            #endregion

            // Sets the first visibility here, because base construction runs before IsLocalGroup
            // is known.
            OnFilterChanged();
        }


        public override string Name
        {
            get
            {
                return TwinSAFEGroupAliasPortTypeToStringConverter.Convert(PortType, System.Globalization.CultureInfo.CurrentCulture);
            }
        }


        /// <summary>
        /// Gets the type of the port.
        /// </summary>
        /// <value>
        /// The type of the port.
        /// </value>
        public TwinSAFEGroupAliasPortType PortType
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

            // Direction is given from the mapping side: In means the port is written by the
            // application. For example, ComErr gives In and gets the output images.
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

            // A selected port is always shown. Otherwise every condition must hold: direction,
            // local or other group, usage, BOOL allowed together with a matching type, and the
            // search text. Example: a used port with the filter not set to UsedAndUnused is hidden
            // unless it is selected.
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
            // Ports with direction Out can take only one user, so they are disabled once in use.
            // Ports with direction In stay enabled.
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
                case TwinSAFEGroupAliasPortType.RunStop:
                case TwinSAFEGroupAliasPortType.ErrAck:
                case TwinSAFEGroupAliasPortType.ModuleFault:
                    return DirectionSettings.Out;
                case TwinSAFEGroupAliasPortType.ComStartup:
                case TwinSAFEGroupAliasPortType.FbDeactive:
                case TwinSAFEGroupAliasPortType.FbRun:
                case TwinSAFEGroupAliasPortType.InRun:
                case TwinSAFEGroupAliasPortType.FbErr:
                case TwinSAFEGroupAliasPortType.ComErr:
                case TwinSAFEGroupAliasPortType.OutErr:
                case TwinSAFEGroupAliasPortType.OtherErr:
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
