/*
 * Builds the add-columns tree level for one network of a safety application. Each function block
 * base of the network gets a child node, which is kept only if it has children of its own. The
 * node is named after the network and shares one frozen deactivated-network icon.
 */
using System.Linq;
using System.Windows.Media;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    public class NetworkItemViewModel : AddColumnsItemViewModel<Network>
    {
        public override string Name
        {
            get
            {
                return Object.NetworkName;
            }
        }

        public NetworkItemViewModel(BaseItemViewModel parent, Network network, AddColumnsViewModel rootViewModel) :
            base(parent, network, rootViewModel)
        {
            // Children follow the order of the network's function block bases.
            foreach (var fbb in network.FunctionBlockBases)
            {
                var fbbVM = new FunctionBlockItemViewModel(this, fbb, this.RootViewModel);
                if (fbbVM.Children.Any())
                {
                    Children.Add(fbbVM);
                }
            }
        }

        private static ImageSource IMAGE_SOURCE_NETWORK_DEACTIVATED;
        static NetworkItemViewModel()
        {
            IMAGE_SOURCE_NETWORK_DEACTIVATED = global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_DeactivateNetwork);
            IMAGE_SOURCE_NETWORK_DEACTIVATED.Freeze();
        }
        protected override void UpdateImageSource()
        {
            if (ImageSource == null)
            {
                // Only an unset icon is replaced, leaving an image set earlier.
                ImageSource = IMAGE_SOURCE_NETWORK_DEACTIVATED;
            }
        }
    }
}
