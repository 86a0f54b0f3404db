/*
 * Presents a single channel over a safety alias device: it keeps the parent device, exposes only
 * those parent IOs whose safety type has a SafetyAny bit set, and names itself from a fixed prefix
 * and Id + 1, giving "Channel 1".
 */
using System.Collections.Generic;
using System.Linq;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class CustomSafetyAliasDeviceChannel : IAliasDeviceChannel
    {
        private SafetyAliasDevice mParentAliasDevice;
        private string mChannelName = "Channel";

  
        #region IAliasDevice

        public List<IAliasDeviceIO> IOs
	    {
            //return all ios of the parent alias device that has safety type
            get {return  mParentAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).ToList(); }
	    }


        public int Id
	    {
            get { return 0; /*has no mean in this use case*/ }
	    }

        public string Name
	    {
            get { return string.Format("{0} {1}", mChannelName, Id + 1); }
	    }

        public AliasDevice AliasDevice
	    {
            get { return mParentAliasDevice; }
	    }


        #endregion


        #region own implementation details


        public CustomSafetyAliasDeviceChannel(SafetyAliasDevice parentAliasDevice)
        {
            mParentAliasDevice = parentAliasDevice;
        }

      

        #endregion

    }
}
