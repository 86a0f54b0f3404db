/*
 * Turns a parsed ESI document into wrapped devices and modules for one vendor, then records for
 * each device which module idents from its slots name a safety-related module. Clone builds a new
 * instance for the same vendor and fills its lists with clones of each device and module.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	[DebuggerDisplay("{GetType().Name} ({Vendor.Name})")]
	public class EtherCATInfo : System.ICloneable
	{
		#region Fields
		private List<Device> mDevices;

		private List<Module> mModules;
		#endregion

		#region Properties

		protected Base.Vendor Vendor { get; set; }

		public Int32 VendorId { get { return this.Vendor.Id; } }
		public String VendorName { get { return this.Vendor.Name; } }

		/// <summary>
		/// Device is an EtherCAT slave
		/// </summary>
		public IEnumerable<Device> Devices { get { return this.mDevices; } }

		/// <summary>
		/// Metadata that describes a CoE object directory 
		/// and a list of sync channel definitions that can be used for instantiating PDOs.
		/// Own sync manager and fmmu definitions might be placed in a device description file.
		/// </summary>
		public IEnumerable<Module> Modules { get { return this.mModules; } }

		#endregion
		#region Construction

		/// <summary>
		/// Chains to the protected constructor first so both lists exist before anything is added;
		/// all modules must be wrapped before the last loop, which searches them by ident.
		/// </summary>
		internal EtherCATInfo(Base.EtherCATInfo baseEtherCATInfo) : this(baseEtherCATInfo.Vendor)
		{
			foreach (var d in baseEtherCATInfo.GetDevices(true))
			{
				var device = new Device(d);
				this.mDevices.Add(device);
			}

			foreach (var m in baseEtherCATInfo.GetModules(true))
			{
				var module = new Module(m);
				this.mModules.Add(module);
			}

			foreach (Device d in this.mDevices)
			{
				var relatedSafetyModules = new List<UInt32>();
				if (d.Slots != null && d.Slots.Slots != null)
				{
					// Example: slots accepting idents 5, 5 and an absent ident (read as 0) yield
					// the single candidate 5, since Distinct drops the repeat and the filter drops
					// 0.
					foreach (var moduleIndent in d.Slots.Slots
						.SelectMany(s => s.ModuleIdents)
						.Select(m => m.ModuleIdent)
						.Distinct()
						.Where(i => i != 0))
					{
						
						// Takes the first module with a matching ident, so duplicate idents among
						// modules resolve to whichever was listed first.
						var safetyModule = this.mModules.FirstOrDefault(m => m.ModuleIdent == moduleIndent);
						if (safetyModule != null)
						{
							// A module counts as related when it is an FSoE slave module, reuses
							// its PDOs as target settings, or declares any RxPdo, TxPdo or safety
							// parameter mapping entries in its vendor-specific part.
							if (safetyModule.IsFSoESlaveModule || safetyModule.VendorSpecific.ReusePdosAsTargetSettings || safetyModule.BaseModule.VendorSpecific.RxPdos.Count != 0 || safetyModule.BaseModule.VendorSpecific.TxPdos.Count != 0 || safetyModule.BaseModule.VendorSpecific.SafetyParaMappings.Count != 0)
								relatedSafetyModules.Add(moduleIndent);
						}
					}
				}
				// Assigned for every device, including ones without slots, which get an empty list
				// rather than null.
				d.RelatedSafetyModules = relatedSafetyModules;
			}
		
		}

		protected EtherCATInfo(Base.Vendor vendor)
		{
			this.Vendor = vendor;
			this.mDevices = new List<Device>();
			this.mModules = new List<Module>();
		}

		#endregion

		public object Clone()
		{
			var clone = new EtherCATInfo(this.Vendor);
			foreach (var item in this.mDevices)
			{
				clone.mDevices.Add(item.Clone() as Device);
			}
			foreach (var item in this.mModules)
			{
				clone.mModules.Add(item.Clone() as Module);
			}

			return clone;
		}
	}
}
