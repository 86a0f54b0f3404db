//-------------------------------------------------------------------------------------
//Filename:     ParameterPortItemViewModel.cs
//-------------------------------------------------------------------------------------

using System.Windows.Media;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// This class defines ParameterPortItem ViewModel that represents one mapping line
    /// </summary>
    public class ParameterPortItemViewModel : FunctionBlockPortItemViewModel
    {
        #region data

        /// <summary>
        /// The Parameter Port instance
        /// </summary>
        private ParameterPort mParamp;

        /// <summary>
        /// The Unselected Parameter Port ImageSource
        /// </summary>
        private static ImageSource IMAGE_SOURCE_BOOL_PARAM_UNUSED;

        /// <summary>
        /// The Selected Parameter Port ImageSource
        /// </summary>
        private static ImageSource IMAGE_SOURCE_BOOL_PARAM_USED;

        #endregion
        #region methods


        /// <inheritdoc />
        public override bool IsCheckboxEnabled => IsEnabled;

        /// <inheritdoc />
        public override bool IsCheckboxVisible => true;


        /// <summary>
        /// Static Constructor for ParameterPortItemViewModel
        /// </summary>
        static ParameterPortItemViewModel()
        {
            // Both images are created once per type and shared by every instance of this view
            // model.
            IMAGE_SOURCE_BOOL_PARAM_UNUSED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_UnSelectFSoE_Param);
            IMAGE_SOURCE_BOOL_PARAM_USED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_SelectFSoE_Param);
            // Freezing makes the shared images read-only, so all instances can use them and they
            // can be used across threads.
            IMAGE_SOURCE_BOOL_PARAM_UNUSED.Freeze();
            IMAGE_SOURCE_BOOL_PARAM_USED.Freeze();
        }


        /// <summary>
        /// ParameterPortItemViewModel Constructor
        /// </summary>
        /// <param name="parent">The parent</param>
        /// <param name="portWrapper">The BaseConnectorWrapper</param>
        public ParameterPortItemViewModel(MappingDialog.BaseItemViewModel parent, FunctionBlockPortWrapper portWrapper, ChangePortConfigDialogViewModel rootViewModel) : base(parent, portWrapper, rootViewModel)
        {
            mParamp = mPortWrapper.ParameterPort;
            mName = mPortWrapper.Name;
            mPortName = mPortWrapper.PortName;
            // By default the user can toggle a parameter. IsCheckboxEnabled returns IsEnabled, and
            // the checkbox is always visible.
            IsEnabled = true;
            // A parameter already used in the user function block is locked as checked and
            // disabled, so the user cannot clear it.
            if (mParamp.UseInUserFb)
            {
                IsEnabled = false;
                IsChecked = true;
                // The parameter's name in the user function block replaces the port name shown
                // here.
                mPortName = mParamp.UserFbPortName;
                // The name is also written back to the wrapper, so the wrapper carries the same
                // name as this item.
                mPortWrapper.PortName = mPortName;
            }
        }

        /// <inheritdoc />
        protected override void UpdateImageSource()
        {
            // Without an Object no image is shown; otherwise the selected or unselected parameter
            // image is chosen from IsChecked.
            if (Object != null)
            {
                if (!IsChecked)
                {
                    ImageSource = IMAGE_SOURCE_BOOL_PARAM_UNUSED;
                }
                else
                {
                    ImageSource = IMAGE_SOURCE_BOOL_PARAM_USED;
                }
            }
            else
            {
                ImageSource = null;
            }
        }
        #endregion
    }
}
