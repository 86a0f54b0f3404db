/*
 * Presents a device as a single channel whose Id is fixed at 0, so Name reads "Channel 1". IOs
 * picks the device's IOs whose SafetyType shares any bit with SafetyAny. The device reference is
 * set once by the constructor and exposed both as the base AliasDevice and as the typed device.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class LegacyKlFsoeAliasDeviceChannel : IAliasDeviceChannel
    {
        private LegacyKlFsoeAliasDevice mAliasDevice;
        private string mLegacyKlChannelName = "Channel";

        #region Constructors

        public LegacyKlFsoeAliasDeviceChannel(LegacyKlFsoeAliasDevice aliasDevice)
        {
            LegacyKlFsoeAliasDevice = aliasDevice;
        }

        #endregion

        #region Properties

        public List<IAliasDeviceIO> IOs
        {
            get
            {
                // A new list is built on every read, so adding to or removing from the result
                // leaves the device's own IO list unchanged.
                return AliasDevice.IOs.Where(io => 0 != (io.SafetyType & IoSafetyType.SafetyAny)).ToList();
            }
        }

        public int Id
        {
            get { return 0; }
        }

        public string Name
        {
            // Id is 0, so adding 1 gives a one-based label: "Channel" and 0 + 1 format to "Channel
            // 1".
            get { return string.Format("{0} {1}", mLegacyKlChannelName, Id + 1); }
        }

        public AliasDevice AliasDevice
        {
            get { return this.LegacyKlFsoeAliasDevice; }
        }

        public LegacyKlFsoeAliasDevice LegacyKlFsoeAliasDevice
        {
            get
            {
                return mAliasDevice;
            }
            protected set
            {
                mAliasDevice = value;
            }
        }

        #endregion
    }
}
