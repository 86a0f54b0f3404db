using System;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    /// <summary>
    /// The view model (wrapper) for a network in the mapping dialog.
    /// </summary>
    public class NetworkItemViewModel : MappingItemViewModel<Network>
    {
        private static ImageSource IMAGE_SOURCE_NETWORK_DEACTIVATED = null;


        static NetworkItemViewModel()
        {
            IMAGE_SOURCE_NETWORK_DEACTIVATED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_DeactivateNetwork);
            IMAGE_SOURCE_NETWORK_DEACTIVATED.Freeze();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkItemViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent item view model.</param>
        /// <param name="network">The network.</param>
        /// <param name="rootViewModel">The root item view model.</param>
        public NetworkItemViewModel(BaseItemViewModel parent, Network network, MappingDialogViewModel rootViewModel)
            : base(parent, network, rootViewModel)
        {
            // Function block children are added in the network's order.
            foreach (var functionBlockBase in network.FunctionBlockBases)
            {
                var functionBlockBaseVM = new FunctionBlockItemViewModel(this, functionBlockBase, RootViewModel);
                Children.Add(functionBlockBaseVM);
            }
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
                return Object.NetworkName;
            }
        }


        protected override void UpdateImageSource()
        {
            // Set only once; the network image never depends on usage.
            if (ImageSource == null)
            {
                ImageSource = IMAGE_SOURCE_NETWORK_DEACTIVATED;
            }
        }
    }
}
