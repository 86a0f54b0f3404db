/*
 * Wraps a base device description in a tree of objects whose children keep a back-reference to
 * their parent. The Device constructor builds DeviceInfo, DeviceType and DeviceSlots, and
 * DeviceInfo builds the vendor-specific part, which builds the TwinSAFE logic part. Optional parts
 * stay null when the description lacks them. Vendor and logic properties read straight from the
 * wrapped base objects.
 */
using System;
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	public class Device : ICloneable
	{
		protected Base.Device BaseDevice { get; set; }
		public DeviceType Type { get; private set; }
		public DeviceInfo Info { get; private set; }
        public DeviceSlots Slots { get; private set; }

		public int VendorId { get { return BaseDevice.Vendor.Id; } }
		public string VendorName { get { return BaseDevice.Vendor.Name; } }

        /// <summary>
        /// False when any link of the chain is missing or LogicType is 0.
        /// </summary>
        public bool IsTwinSAFELogicDevice 
        { 
            get 
            {
                return this.Info != null && this.Info.VendorSpecific != null && this.Info.VendorSpecific.TwinSAFELogic != null && this.Info.VendorSpecific.TwinSAFELogic.LogicType != 0;
            } 
        }

        /// <summary>
        /// Not set by the constructor, so it stays null until code in this assembly assigns it.
        /// </summary>
        public List<uint> RelatedSafetyModules { get; internal set; }

		internal Device(Base.Device baseDevice)
		{
			this.BaseDevice = baseDevice;
            // Info is created before Type and Slots, so it is already set if their constructors
            // read it through the parent. Info and Slots stay null where the description has
            // none, as IsTwinSAFELogicDevice and the slot readers expect.
            this.Info = baseDevice.Info != null ? new DeviceInfo(this, baseDevice.Info) : null;
			this.Type = new DeviceType(this, baseDevice.Type);
            this.Slots = baseDevice.Slots != null ? new DeviceSlots(this, baseDevice.Slots) : null;
		}

		/// <summary>
		/// Builds new wrappers over the same base device; RelatedSafetyModules is not carried over
		/// and is null on the clone.
		/// </summary>
		public object Clone()
		{
			return new Device(BaseDevice);
		}
	}

	public class DeviceInfo
	{
		protected Base.DeviceInfo BaseInfo { get; set; }
		public Device Parent { get; protected set; }
        public DeviceInfoVendorSpecific VendorSpecific { get; internal set; }

		internal DeviceInfo(Device device, Base.DeviceInfo deviceInfo)
		{
			this.Parent = device;
			this.BaseInfo = deviceInfo;
			this.VendorSpecific = deviceInfo.VendorSpecific != null ? new DeviceInfoVendorSpecific(this, deviceInfo.VendorSpecific) : null;
		}
	}

    public class DeviceInfoVendorSpecific
    {
        protected Base.DeviceInfoVendorSpecific BaseVendorSpecific { get; set; }

        public DeviceInfo Parent { get; protected set; }

        /// <summary>
        /// Reaches the owning device through the DeviceInfo parent.
        /// </summary>
        public Device Device
        {
            get
            {
                return Parent.Parent;
            }
        }

        public DeviceInfoTwinSAFELogic TwinSAFELogic { get; protected set; }

        internal DeviceInfoVendorSpecific(DeviceInfo deviceInfo, Base.DeviceInfoVendorSpecific vendorSpecific)
        {
            this.Parent = deviceInfo;
            this.BaseVendorSpecific = vendorSpecific;

            // TwinSAFELogic stays null when the description has no such element.
            if (vendorSpecific.TwinSAFELogic != null)
            {
                this.TwinSAFELogic = new DeviceInfoTwinSAFELogic(this, vendorSpecific.TwinSAFELogic);
            }
        }
    }
}
