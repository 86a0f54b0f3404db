using System.Linq;
using System.Windows.Media;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// An in port row of the change-port-configuration dialog. A port fed from outside the
    /// selected blocks (a wired or referenced out port of another block, device I/O, a group
    /// port, a global variable, a variable another block writes) must become a port of the user
    /// function block: it is checked and locked. A port fed only from inside stays free.
    /// </summary>
    public class InPortItemViewModel : FunctionBlockPortItemViewModel
    {
        private static ImageSource IMAGE_SOURCE_BOOL_INPUT_UNUSED;
        private static ImageSource IMAGE_SOURCE_BOOL_INPUT_USED;

        static InPortItemViewModel()
        {
            IMAGE_SOURCE_BOOL_INPUT_UNUSED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_UnSelectFSoE_In);
            IMAGE_SOURCE_BOOL_INPUT_USED = ImageConverter.GetImageSourceFromDrawingBitmap(Images.Mapping_SelectFSoE_In);
            IMAGE_SOURCE_BOOL_INPUT_UNUSED.Freeze();
            IMAGE_SOURCE_BOOL_INPUT_USED.Freeze();
        }

        public InPortItemViewModel(MappingDialog.BaseItemViewModel parent, FunctionBlockPortWrapper portWrapper, ChangePortConfigDialogViewModel rootViewModel)
            : base(parent, portWrapper, rootViewModel)
        {
            InPort inp = mPortWrapper.InPort;
            if (inp == null)
            {
                return;
            }
            mName = mPortWrapper.Name;
            mPortName = mPortWrapper.PortName;
            IsEnabled = true;
            IsChecked = false;

            var cpcrr = inp.SafetyApplication.GlobalVariableReferenceResolver;
            bool fedFromOutside =
                inp.IsConnectedToIAliasDeviceIO(cpcrr) ||
                inp.IsConnectedToLocalGroupPort(cpcrr) ||
                inp.IsConnectedToOtherGroupPort(cpcrr) ||
                inp.IsConnectedToOtherGroupFbPort(cpcrr) ||
                inp.FbPortGlobalVariableReferences.Any();

            if (!fedFromOutside)
            {
                // A variable read here is fed from outside unless a selected block writes it.
                foreach (FbPortUsage usage in inp.FbPortUsages)
                {
                    if (!usage.GetCounterParts<FbPortUsage>().Any(cp => rootViewModel.FbbList.Any(i => i.Id == cp.FunctionBlockPort.FbBase.Id)))
                    {
                        fedFromOutside = true;
                    }
                }
            }

            if (!fedFromOutside)
            {
                var sources = inp.SourceFunctionBlockPorts.OfType<OutPort>()
                    .Concat(inp.LocalRefLinkSourceFBPorts.OfType<OutPort>());
                fedFromOutside = sources.Any(outp => !rootViewModel.FbbList.Contains(outp.FunctionBlockBase));
            }

            if (fedFromOutside)
            {
                IsChecked = true;
                IsEnabled = false;
            }
        }

        /// <inheritdoc />
        protected override void UpdateImageSource()
        {
            if (Object != null)
            {
                ImageSource = IsChecked ? IMAGE_SOURCE_BOOL_INPUT_USED : IMAGE_SOURCE_BOOL_INPUT_UNUSED;
            }
            else
            {
                ImageSource = null;
            }
        }
    }
}
