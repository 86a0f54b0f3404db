using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Base of the data types of alias devices: the process image type of the device it belongs
    /// to. Sizes, names and declarations come from the derived types.
    /// </summary>
    public abstract class AliasDeviceDataType : DataType
    {
        protected AliasDeviceDataType(AliasDevice aliasDevice)
        {
            AliasDevice = aliasDevice;
        }

        public AliasDevice AliasDevice { get; private set; }

        public override object Object
        {
            get { return AliasDevice; }
        }
    }
}
