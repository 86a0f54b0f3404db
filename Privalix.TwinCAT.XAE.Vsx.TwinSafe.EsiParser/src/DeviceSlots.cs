/*
 * Builds a tree of wrappers over parsed slot data: a device owns a slot list, each slot owns the
 * module idents it accepts, and every node keeps a link to its parent so any node can reach the
 * owning device. The whole tree is built eagerly in the constructors, while instance limits and
 * ident values are read from the wrapped objects on demand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	[DebuggerDisplay( "{GetType().Name} ({Slots.Count})" )]
	public class DeviceSlots
	{
		#region Properties

		protected Base.DeviceSlots BaseSlots { get; set; }

		public Device Parent { get; private set; }

		public List<DeviceSlot> Slots { get; private set; }
		#endregion

		#region Construction

		internal DeviceSlots( Device device, Base.DeviceSlots deviceSlots )
		{
			Parent = device;

			BaseSlots = deviceSlots;

			// Must run after BaseSlots is assigned, because it enumerates BaseSlots.Slots; a null
			// slot collection there would throw.
			InitializeSlots();
		}

		protected void InitializeSlots()
		{
			// A fresh list on each call, in the same order as the base slots, so calling it again
			// discards the previous wrappers.
			Slots = new List<DeviceSlot>();

			foreach ( var baseSlot in BaseSlots.Slots )
			{
				var slot = new DeviceSlot( this, baseSlot );
				Slots.Add( slot );
			}
		}

		#endregion
	}

	[System.Diagnostics.DebuggerDisplay( "{GetType().Name} ({MinInstances} .. {MaxInstances})" )]
	public class DeviceSlot
	{
		#region Properties

		protected Base.DeviceSlot BaseSlot { get; set; }

		public DeviceSlots Parent { get; private set; }

		public Device Device { get { return Parent.Parent; } }

		public uint? MinInstances { get { return BaseSlot.MinInstances; } }
		public uint? MaxInstances { get { return BaseSlot.MaxInstances; } }

		public List<DeviceSlotModuleIdent> ModuleIdents { get; private set; }

		#endregion

		#region Construction

		public DeviceSlot( DeviceSlots slots, Base.DeviceSlot baseSlot )
		{
			Parent = slots;

			BaseSlot = baseSlot;

			ModuleIdents = new List<DeviceSlotModuleIdent>();

			foreach ( var item in baseSlot.ModuleIdents )
			{
				var moduleIdent = new DeviceSlotModuleIdent( this, item );
				ModuleIdents.Add( moduleIdent );
			}
		}
		#endregion
	}

	[System.Diagnostics.DebuggerDisplay( "{GetType().Name} ({ModuleIdent, X8})" )]
	public class DeviceSlotModuleIdent
	{
		#region Properties

		protected Base.DeviceSlotModuleIdent BaseModuleIdent { get; set; }

		public DeviceSlot Parent { get; private set; }

		/// <summary>
		/// Three hops up the parent chain: slot, slot list, then device.
		/// </summary>
		public Device Device { get { return Parent.Parent.Parent; } }

		public UInt32 ModuleIdent
		{
			get
			{
				// A missing ident is reported as 0, so a stored 0 and a missing ident look the
				// same here; EtherCATInfo skips both when collecting related safety modules.
				if ( BaseModuleIdent.ModuleIdent.HasValue )
				{
					return BaseModuleIdent.ModuleIdent.Value;
				}

				return 0;
			}
		}

		public Boolean Default { get { return BaseModuleIdent.Default; } }

		#endregion

		#region Construction

		public DeviceSlotModuleIdent( DeviceSlot slot, Base.DeviceSlotModuleIdent baseModuleIdent )
		{
			Parent = slot;

			BaseModuleIdent = baseModuleIdent;
		}
		#endregion
	}
}
