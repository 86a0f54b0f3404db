using System;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// The view model (wrapper) for a function block in the mapping dialog.
    /// </summary>
    public class FunctionBlockItemViewModel : MappingItemViewModel<FunctionBlockBase>
    {
        private static ImageSource IMAGE_SOURCE_FUNCTIONBLOCK_DEACTIVATED = null;


        static FunctionBlockItemViewModel()
        {
            IMAGE_SOURCE_FUNCTIONBLOCK_DEACTIVATED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_DeactivateFunctionBlock);
            IMAGE_SOURCE_FUNCTIONBLOCK_DEACTIVATED.Freeze();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionBlockItemViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent item view model.</param>
        /// <param name="fb">The function block.</param>
        /// <param name="rootViewModel">The root item view model.</param>
        public FunctionBlockItemViewModel(BaseItemViewModel parent, FunctionBlockBase fb, MappingDialogViewModel rootViewModel)
            : base(parent, fb, rootViewModel)
        {
            #region (Safety) output ports
            // Output ports are added before input ports, so they come first in the tree.
            foreach (var functionBlockOutPort in Object.OutPorts)
            {
                var functionBlockPortViewModel = new FunctionBlockPortItemViewModel(this, functionBlockOutPort, RootViewModel);
                Children.Add(functionBlockPortViewModel);
            }
            #endregion
            #region (Safety) input ports
            foreach (var functionBlockInPort in Object.InPorts)
            {
                var functionBlockPortViewModel = new FunctionBlockPortItemViewModel(this, functionBlockInPort, RootViewModel);
                Children.Add(functionBlockPortViewModel);
            }
            #endregion

            // Expanded only when the dialog looks for ports with direction In, so their ports are
            // visible straight away.
            IsExpanded = RootViewModel.Settings.AllowedDirection == DirectionSettings.In;
        }


        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public override string Name
        {
            get
            {
                return Object.InstanceName;
            }
        }


        protected override void UpdateImageSource()
        {
            // Set only once; the function block image is static and does not depend on usage.
            if (ImageSource == null)
            {
                ImageSource = IMAGE_SOURCE_FUNCTIONBLOCK_DEACTIVATED;
            }
        }
    }
}
