/*
 * Models an abstract safety application element in a Visual Studio DSL store. Stored properties
 * keep their values in private fields. Every write goes through a singleton handler that raises
 * change events only when the value really changes. Calculated properties have no stored field and
 * read through Get...Value methods. Setting IsInOnlineDataView drives the main path: its handler
 * locks or unlocks partitions and Network elements, resets group state when the view goes offline,
 * and notifies message, group-port and port properties so that views read them again. Group state,
 * its converter, the group-port values and the CRC text live in plain fields, and their setters
 * notify the store themselves.
 */
using Microsoft.VisualStudio.Modeling.Immutability;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Abstract base for safety application elements, derived from NamedElement and owned by
    /// SafetyApplicationLanguageDomainModel. The TypeDescriptionProvider attribute and the static
    /// constructor both attach SafetyApplicationBaseTypeDescriptionProvider, so property
    /// descriptors for instances come from that provider. ValidationState.Enabled lets the
    /// validation framework run the ValidationMethod members at the end of the class. The
    /// DomainClassId field holds the same value as the DomainObjectId attribute. Its new modifier
    /// hides the inherited NamedElement id, so a lookup through this type gets this class's id.
    /// </summary>
    [global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("c673c166-1722-436a-ade2-72a34cf3abf0")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.ComponentModel.TypeDescriptionProvider(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBaseTypeDescriptionProvider))]
	[global::Microsoft.VisualStudio.Modeling.Validation.ValidationState(global::Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	public abstract class SafetyApplicationBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement
	{
		#region Constructor, domain class id
		/// <summary>
		/// SafetyApplicationBase domain class id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0xc673c166, 0x1722, 0x436a, 0xad, 0xe2, 0x72, 0xa3, 0x4c, 0xf3, 0xab, 0xf0);
		
		/// <summary>
		/// Initializes a new instance of <see cref="SafetyApplicationBase"/>.
		/// </summary>
		/// <param name="partition">Element partition.</param>
		/// <param name="propertyAssignments">New element property assignments.</param>
		protected SafetyApplicationBase(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Runs once, before the first instance is created or any static member is used. It
		/// registers the description provider with TypeDescriptor at runtime, in addition to the
		/// attribute on the class, so the provider is in place even for code that asks
		/// TypeDescriptor about the type directly.
		/// </summary>
		static SafetyApplicationBase()
		{
			// TypeDescriptor.AddProvider puts the new provider at the head of the provider list
			// for SafetyApplicationBase. It is therefore asked before any provider registered
			// earlier for this type.
			global::System.ComponentModel.TypeDescriptor.AddProvider(new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBaseTypeDescriptionProvider(), typeof(SafetyApplicationBase));
		}
		#endregion
		#region CalcultedPropertyHandler: IsInOnlineDataView
		
		/// <summary>
		/// IsInOnlineDataView domain property id.
		/// </summary>
		public static readonly global::System.Guid IsInOnlineDataViewDomainPropertyId = new global::System.Guid(0x52c2a699, 0x68a5, 0x4519, 0xa3, 0x11, 0x4e, 0x20, 0x7a, 0x24, 0xe6, 0x53);
		
		/// <summary>
		/// Backing field for IsInOnlineDataView. It starts false, so a new element begins in the
		/// offline view, and the locking and notification code in the handler's OnValueChanged has
		/// not run for it. The getter reads this field directly. Every write goes through
		/// IsInOnlineDataViewPropertyHandler so that the change events, and with them the side
		/// effects, fire.
		/// </summary>
		private bool isInOnlineDataViewPropertyStorage;
		
		/// <summary>
		/// Browsable(false) keeps this flag out of the property grid, so it changes only through
		/// code that calls the setter or the handler. The resource keys still give it a display
		/// name and description for other designer surfaces.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/IsInOnlineDataView.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/IsInOnlineDataView.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("52c2a699-68a5-4519-a311-4e207a24e653")]
		public bool IsInOnlineDataView
		{
			// DebuggerStepThrough makes the debugger step over these accessors. Stepping into a
			// read of the property goes straight past the field access instead of stopping in it.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return isInOnlineDataViewPropertyStorage; }
			// The setter never writes the field itself. It hands the value to the handler
			// singleton, which compares, raises ValueChanging, stores, and raises ValueChanged.
			// ValueChanged is what reaches OnValueChanged and triggers the locking and refresh
			// work.
			[global::System.Diagnostics.DebuggerStepThrough]
			set { IsInOnlineDataViewPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler the modeling framework uses to read and write IsInOnlineDataView by property id.
		/// It keeps the usual compare, store and notify steps of the other stored properties, and
		/// adds an OnValueChanged override. That override is what turns this flag into the switch
		/// for store locks, group state reset and online value refresh.
		/// </summary>
		internal sealed class IsInOnlineDataViewPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, bool>
		{
			/// <summary>
			/// A private constructor together with the static Instance field gives one shared
			/// handler for this property. The property setter and the framework both use that one
			/// object, so there is no per-element handler state.
			/// </summary>
			private IsInOnlineDataViewPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly IsInOnlineDataViewPropertyHandler Instance = new IsInOnlineDataViewPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return IsInOnlineDataViewDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Is In Online Data View property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override bool GetValue(SafetyApplicationBase element)
			{
				// A null element is rejected with ArgumentNullException, rather than failing with
				// a NullReferenceException on the field read below.
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				// Reads the private field directly. As a nested class, the handler may see it, and
				// the result equals what the public getter returns.
				return element.isInOnlineDataViewPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Is In Online Data View property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, bool newValue)
			{
				// The same null rule applies to writes. It is checked before the old value is
				// read, so no events are raised for a null element.
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				// The old value is captured before the write, so ValueChanging and ValueChanged
				// both receive the pair. ValueChanging must run while the field still holds the
				// old value.
				bool oldValue = element.isInOnlineDataViewPropertyStorage;
				// Only a real change goes further. Setting true when true is already stored raises
				// no events, so OnValueChanged, the lock changes and the port notifications do not
				// run again.
				if (newValue != oldValue)
				{
					// ValueChanging runs while the field still holds the old value, so handlers
					// listening for the change see the old state before it is replaced.
					ValueChanging(element, oldValue, newValue);
					// The field is updated between the two events. Any code reading
					// IsInOnlineDataView from inside ValueChanged therefore already sees the new
					// value.
					element.isInOnlineDataViewPropertyStorage = newValue;
					// ValueChanged leads to OnValueChanged below. That method calls the message
					// and colour properties, whose Get...Value methods test IsInOnlineDataView, so
					// the new value must already be stored at this point or the notifications
					// would report the old view.
					ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// Side effects of switching the view. For true: partitions, the store and Network
			/// elements are locked, group state is kept, the message and colour properties are
			/// notified, the group-port values object is rebuilt with null, and the port properties
			/// are notified. For false: locks are released unless the element is a user FB library
			/// SafetyApplication, group state becomes 0 with no converter, the messages fall back
			/// to null and system colours, and the group-port values object is rebuilt with false.
			/// </summary>
			protected override void OnValueChanged(SafetyApplicationBase element, bool oldValue, bool newValue)
			{
				// The base call comes first, so the framework's default change handling runs
				// before this method's extra steps.
				base.OnValueChanged(element, oldValue, newValue);
			    // Guards the extra work so that it runs only for an actual flip of the flag.
			    // SetValue already filters equal values before ValueChanged is raised.
			    if (oldValue != newValue)
			    {
			        // Locking is applied before any notification. The store's lock state then
			        // already matches the new view when listeners react to the property changes
			        // that follow.
			        element.OnlineViewLocking(newValue);
			        // Only leaving the online view clears group state. Entering it keeps whatever
			        // state and converter are already set, so a converter supplied earlier
			        // produces text as soon as the view turns on.
			        if (!newValue)
			        {
			            // Resets the state to 0 and drops the converter. SetGroupStateValue
			            // notifies only if either differs. For example, state 5 with a converter
			            // becomes 0 with null and raises four notifications, while state 0 with
			            // null already stored raises none.
			            element.SetGroupStateValue(0, null);
			        }
			        // These three notifications are sent even when group state did not change,
			        // because the message and colour getters also test IsInOnlineDataView. With a
			        // converter set and the state unchanged, turning the view on changes the
			        // message from null to the converter's text. Without this call, nothing would
			        // tell the displays to read it again.
			        element.Store.DomainDataDirectory.GetDomainProperty(SafetyApplicationBase.GroupStateMessageDomainPropertyId).NotifyValueChange(element);
			        element.Store.DomainDataDirectory.GetDomainProperty(SafetyApplicationBase.GroupStateMessageBackColorDomainPropertyId).NotifyValueChange(element);
			        element.Store.DomainDataDirectory.GetDomainProperty(SafetyApplicationBase.GroupStateMessageForeColorDomainPropertyId).NotifyValueChange(element);
                    // A new values object replaces the cached one on every flip. It is built with
                    // null on entering the online view and with false on leaving it, which matches
                    // the lazy default in GetOnlineValueGroupPortsValue, and
                    // SetOnlineValueGroupPortsValue notifies OnlineValueGroupPorts when the object
                    // differs.
                    element.SetOnlineValueGroupPortsValue(new GroupPortOnlineViewValues(newValue ? (bool?)null : false));
			        // Walks each network, then its function blocks, then their ports. An empty
			        // network or a block without ports adds no notifications. Nothing on the ports
			        // is written here. The calls only tell the store that these port properties
			        // changed, so anything bound to them reads the current values again.
			        foreach (Network network in element.Networks)
			        {
                        // Function blocks are reached only through the Networks role collection. A
                        // block outside every network of this element is not refreshed.
                        foreach (FunctionBlockBase functionBlock in network.FunctionBlockBases)
			            {
			                // Three input-port properties are notified per in-port. A block with
			                // four in-ports yields twelve notifications.
			                foreach (InPort inPort in functionBlock.InPorts)
			                {
			                    // NotifyValueChange raises the change notification for the port's
			                    // property without assigning it, which is how a value derived from
			                    // the view is refreshed.
			                    element.Store.DomainDataDirectory.GetDomainProperty(InPort.InValueDomainPropertyId).NotifyValueChange(inPort);
			                    element.Store.DomainDataDirectory.GetDomainProperty(InPort.LineDomainPropertyId).NotifyValueChange(inPort);
			                    element.Store.DomainDataDirectory.GetDomainProperty(InPort.NegationDomainPropertyId).NotifyValueChange(inPort);
			                }
			                // Two output-port properties are notified per out-port. A block with
			                // two in-ports and three out-ports yields six plus six notifications.
			                foreach (OutPort outPort in functionBlock.OutPorts)
			                {
			                    // Out-port notifications use the out-port's own property ids,
			                    // looked up in the same DomainDataDirectory as the in-port ids.
			                    element.Store.DomainDataDirectory.GetDomainProperty(OutPort.OutValueDomainPropertyId).NotifyValueChange(outPort);
			                    element.Store.DomainDataDirectory.GetDomainProperty(OutPort.OutCircuitDomainPropertyId).NotifyValueChange(outPort);
			                }
			            }
			        }
			    }
			}
		}
		#endregion
		/// <summary>
		/// Applies or removes store locks to match the online view. With locks set to true, it adds
		/// Add and Delete locks to every partition and to the store, and a Properties lock on each
		/// element whose class is exactly Network. With false it clears those locks, unless this is
		/// a SafetyApplication from the user FB library. It works on all partitions of this
		/// element's store, not only the partition holding this element.
		/// </summary>
		private void OnlineViewLocking(bool locks)
		{
			// The locking branch returns at its end, so each call runs exactly one of the two
			// branches.
			if (locks)
			{
				// Partitions.Values enumerates every partition of the store, so other content in
				// the same store is locked too.
				foreach (global::Microsoft.VisualStudio.Modeling.Partition partition in this.Store.Partitions.Values)
				{
					// The partition lock blocks adding and deleting elements in that partition.
					// Properties of elements other than networks can still be edited.
					partition.SetLocks(global::Microsoft.VisualStudio.Modeling.Immutability.Locks.Add | global::Microsoft.VisualStudio.Modeling.Immutability.Locks.Delete);

					// Scans every element in the partition, so the cost grows with model size
					// rather than with the number of networks.
					foreach (global::Microsoft.VisualStudio.Modeling.ModelElement element in partition.ElementDirectory.AllElements)
					{
						// The exact class id is compared, not IsDerivedFrom, so an element of a
						// class derived from Network is not locked here.
						if (element.GetDomainClass().Id == Network.DomainClassId)
						{
							// Only property edits are locked on networks. Together with the
							// partition Add and Delete locks, the set of elements stays fixed and
							// network properties stay frozen while the view is online.
							element.SetLocks(global::Microsoft.VisualStudio.Modeling.Immutability.Locks.Properties);
						}
					}
				}
				// The store-wide Add and Delete lock is set after the partitions. The return that
				// follows keeps the unlocking code from running in the same call.
				this.Store.SetLocks(global::Microsoft.VisualStudio.Modeling.Immutability.Locks.Add | global::Microsoft.VisualStudio.Modeling.Immutability.Locks.Delete);
				return;
			}

		    // A SafetyApplication whose IsFromUserFbLibrary is true keeps its locks when leaving
		    // the online view. For any other subclass, the as-cast yields null. For a
		    // SafetyApplication with the flag false, the condition fails. In both cases unlocking
		    // continues.
		    var asa = this as SafetyApplication;
			if (asa != null && asa.IsFromUserFbLibrary)
			{
			    return;
			}

		    // Locks.None replaces the previous flags instead of removing only Add and Delete. Any
		    // other lock set on the store is cleared as well, and the store is unlocked before the
		    // partitions.
		    this.Store.SetLocks(global::Microsoft.VisualStudio.Modeling.Immutability.Locks.None);
		    foreach (global::Microsoft.VisualStudio.Modeling.Partition partition in this.Store.Partitions.Values)
		    {
		        // Unlocking scans every element of each partition again, mirroring the scan used
		        // when locking.
		        foreach (global::Microsoft.VisualStudio.Modeling.ModelElement element in partition.ElementDirectory.AllElements)
		        {
		            // Network elements are unlocked by the same exact-class test used when
		            // locking, so the elements touched match in both directions.
		            if (element.GetDomainClass().Id == Network.DomainClassId)
		            {
		                element.SetLocks(global::Microsoft.VisualStudio.Modeling.Immutability.Locks.None);
		            }
		        }

		        // Each partition is unlocked only after its networks have been handled. Like the
		        // store, it is set to Locks.None, which drops every lock flag on it.
		        partition.SetLocks(global::Microsoft.VisualStudio.Modeling.Immutability.Locks.None);
		    }
		}
		
		#region CalcultedPropertyHandler: MapState
		
		/// <summary>
		/// MapState domain property id.
		/// </summary>
		public static readonly global::System.Guid MapStateDomainPropertyId = new global::System.Guid(0x1fab636a, 0xc4c0, 0x4359, 0x95, 0x9f, 0xbf, 0xf9, 0xbc, 0xf2, 0x4b, 0xfb);
		
		/// <summary>
		/// Stored flag that starts false. It has a category resource and no Browsable or ReadOnly
		/// attribute, so the property grid shows it as editable. Writes go through
		/// MapStatePropertyHandler like every other stored property of this class.
		/// </summary>
		private bool mapStatePropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/MapState.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/MapState.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/MapState.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1fab636a-c4c0-4359-959f-bff9bcf24bfb")]
		public bool MapState
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return mapStatePropertyStorage; }
			// Delegates to the handler singleton, so a write from the property grid and a write
			// from code raise the same events.
			[global::System.Diagnostics.DebuggerStepThrough]
			set { MapStatePropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Plain handler with no side effects beyond the framework's change events. MapState
		/// changes do not reach any of the locking or notification code used for the online view.
		/// </summary>
		internal sealed class MapStatePropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, bool>
		{
			private MapStatePropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly MapStatePropertyHandler Instance = new MapStatePropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return MapStateDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the MapState property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override bool GetValue(SafetyApplicationBase element)
			{
				// Same null guard as the other handlers: a null element throws before the field is
				// read.
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.mapStatePropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the MapState property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, bool newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				bool oldValue = element.mapStatePropertyStorage;
				// Equal values return without events. For example, setting false on a new element
				// does nothing and notifies nobody.
				if (newValue != oldValue)
				{
					// The event, store, event order matches the other stored properties, so
					// listeners always see the old value in ValueChanging and the new value after
					// ValueChanged.
					ValueChanging(element, oldValue, newValue);
					element.mapStatePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: MapDiag
		
		/// <summary>
		/// MapDiag domain property id.
		/// </summary>
		public static readonly global::System.Guid MapDiagDomainPropertyId = new global::System.Guid(0x6dd094c1, 0x4152, 0x4dd5, 0xab, 0xfe, 0x07, 0x0b, 0x26, 0x73, 0x29, 0x8c);
		
		/// <summary>
		/// Stored flag that starts false, shown and editable in the property grid under its
		/// category resource. Writes go through MapDiagPropertyHandler.
		/// </summary>
		private bool mapDiagPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/MapDiag.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/MapDiag.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/MapDiag.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("6dd094c1-4152-4dd5-abfe-070b2673298c")]
		public bool MapDiag
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return mapDiagPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { MapDiagPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for MapDiag with the same compare, store and notify behaviour as MapState's
		/// handler, and no override of OnValueChanged.
		/// </summary>
		internal sealed class MapDiagPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, bool>
		{
			private MapDiagPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly MapDiagPropertyHandler Instance = new MapDiagPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return MapDiagDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the MapDiag property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override bool GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.mapDiagPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the MapDiag property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, bool newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				bool oldValue = element.mapDiagPropertyStorage;
				// A write only counts when the bool actually flips. Repeated writes of the same
				// value raise nothing.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.mapDiagPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: GroupOrderId
		
		/// <summary>
		/// GroupOrderId domain property id.
		/// </summary>
		public static readonly global::System.Guid GroupOrderIdDomainPropertyId = new global::System.Guid(0xb34aa3a8, 0x99ae, 0x4951, 0xaf, 0x19, 0x2f, 0x7b, 0xaf, 0x3c, 0xc0, 0x9d);
		
		/// <summary>
		/// Unsigned 16-bit field that starts at 0. Values range from 0 to 65535, and, being a
		/// ushort, it cannot hold a negative number.
		/// </summary>
		private ushort groupOrderIdPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupOrderId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupOrderId.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupOrderId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("b34aa3a8-99ae-4951-af19-2f7baf3cc09d")]
		public ushort GroupOrderId
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return groupOrderIdPropertyStorage; }
			// Code that assigns GroupOrderId still goes through the handler, so the change events
			// fire even though the grid does not allow editing.
			[global::System.Diagnostics.DebuggerStepThrough]
			set { GroupOrderIdPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for GroupOrderId with the same compare, store and notify steps, typed for
		/// ushort.
		/// </summary>
		internal sealed class GroupOrderIdPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, ushort>
		{
			private GroupOrderIdPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly GroupOrderIdPropertyHandler Instance = new GroupOrderIdPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return GroupOrderIdDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the GroupOrderId property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override ushort GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.groupOrderIdPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the GroupOrderId property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, ushort newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				ushort oldValue = element.groupOrderIdPropertyStorage;
				// The comparison is numeric. Assigning 7 when 7 is stored raises nothing, while 7
				// followed by 8 raises both events once.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.groupOrderIdPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: PassificationAllowed
		
		/// <summary>
		/// PassificationAllowed domain property id.
		/// </summary>
		public static readonly global::System.Guid PassificationAllowedDomainPropertyId = new global::System.Guid(0xc3b7ebd9, 0xa609, 0x421a, 0x86, 0x28, 0x4d, 0xab, 0xf2, 0xd9, 0x8a, 0xfe);
		
		/// <summary>
		/// Stored flag that starts false. It is editable in the property grid and written through
		/// PassificationAllowedPropertyHandler.
		/// </summary>
		private bool passificationAllowedPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/PassificationAllowed.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/PassificationAllowed.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/PassificationAllowed.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("c3b7ebd9-a609-421a-8628-4dabf2d98afe")]
		public bool PassificationAllowed
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return passificationAllowedPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { PassificationAllowedPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for PassificationAllowed. It has no side effects of its own and does not touch
		/// the other permission flags, so each one changes independently.
		/// </summary>
		internal sealed class PassificationAllowedPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, bool>
		{
			private PassificationAllowedPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly PassificationAllowedPropertyHandler Instance = new PassificationAllowedPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return PassificationAllowedDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Passification Allowed property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override bool GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.passificationAllowedPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Passification Allowed property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, bool newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				bool oldValue = element.passificationAllowedPropertyStorage;
				// Only a real flip of the flag raises ValueChanging and ValueChanged.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.passificationAllowedPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: TemporaryDeactivationAllowed
		
		/// <summary>
		/// TemporaryDeactivationAllowed domain property id.
		/// </summary>
		public static readonly global::System.Guid TemporaryDeactivationAllowedDomainPropertyId = new global::System.Guid(0xc34f4af4, 0x8951, 0x45f6, 0x89, 0x17, 0x84, 0x9a, 0x75, 0x7f, 0xf6, 0xbf);
		
		/// <summary>
		/// Stored flag that starts false. It is editable in the property grid, written through
		/// TemporaryDeactivationAllowedPropertyHandler, and independent of the other permission
		/// flags.
		/// </summary>
		private bool temporaryDeactivationAllowedPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/TemporaryDeactivationAllowed.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/TemporaryDeactivationAllowed.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/TemporaryDeactivationAllowed.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("c34f4af4-8951-45f6-8917-849a757ff6bf")]
		public bool TemporaryDeactivationAllowed
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return temporaryDeactivationAllowedPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { TemporaryDeactivationAllowedPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for TemporaryDeactivationAllowed with the standard compare, store and notify
		/// steps.
		/// </summary>
		internal sealed class TemporaryDeactivationAllowedPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, bool>
		{
			private TemporaryDeactivationAllowedPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly TemporaryDeactivationAllowedPropertyHandler Instance = new TemporaryDeactivationAllowedPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return TemporaryDeactivationAllowedDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Temporary Deactivation Allowed property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override bool GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.temporaryDeactivationAllowedPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Temporary Deactivation Allowed property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, bool newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				bool oldValue = element.temporaryDeactivationAllowedPropertyStorage;
				// An unchanged value returns early, so ValueChanging and ValueChanged always come
				// as a pair.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.temporaryDeactivationAllowedPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: PermamentDeactivationAllowed
		
		/// <summary>
		/// PermamentDeactivationAllowed domain property id.
		/// </summary>
		public static readonly global::System.Guid PermamentDeactivationAllowedDomainPropertyId = new global::System.Guid(0xeacc48d1, 0xc00f, 0x4853, 0x93, 0x5b, 0x8b, 0xd2, 0xea, 0x27, 0x1d, 0x74);
		
		/// <summary>
		/// Stored flag that starts false, editable and independent. The field and property keep the
		/// spelling Permament used by the property id and resource keys, so a rename must change
		/// all of them together.
		/// </summary>
		private bool permamentDeactivationAllowedPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/PermamentDeactivationAllowed.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/PermamentDeactivationAllowed.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/PermamentDeactivationAllowed.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("eacc48d1-c00f-4853-935b-8bd2ea271d74")]
		public bool PermamentDeactivationAllowed
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return permamentDeactivationAllowedPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { PermamentDeactivationAllowedPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for PermamentDeactivationAllowed with the standard compare, store and notify
		/// steps.
		/// </summary>
		internal sealed class PermamentDeactivationAllowedPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, bool>
		{
			private PermamentDeactivationAllowedPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly PermamentDeactivationAllowedPropertyHandler Instance = new PermamentDeactivationAllowedPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return PermamentDeactivationAllowedDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Permament Deactivation Allowed property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override bool GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.permamentDeactivationAllowedPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Permament Deactivation Allowed property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, bool newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				bool oldValue = element.permamentDeactivationAllowedPropertyStorage;
				// Writing the stored value again is a no-op for events.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.permamentDeactivationAllowedPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: TimeoutPassificationAllowed
		
		/// <summary>
		/// TimeoutPassificationAllowed domain property id.
		/// </summary>
		public static readonly global::System.Guid TimeoutPassificationAllowedDomainPropertyId = new global::System.Guid(0xa14dcc2b, 0x406d, 0x426c, 0xaa, 0x35, 0x9d, 0xf7, 0xa8, 0xb3, 0x16, 0x53);
		
		/// <summary>
		/// Starts at 10000, the same number given by the DefaultValue attribute on the property.
		/// Being a ushort, it accepts 0 to 65535. There is no further range check in the handler,
		/// so any ushort value is stored.
		/// </summary>
		private ushort timeoutPassificationAllowedPropertyStorage = 10000;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/TimeoutPassificationAllowed.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/TimeoutPassificationAllowed.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/TimeoutPassificationAllowed.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(10000)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("a14dcc2b-406d-426c-aa35-9df7a8b31653")]
		public ushort TimeoutPassificationAllowed
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return timeoutPassificationAllowedPropertyStorage; }
			// Writes go through the handler, so a change from 10000 to 5000 raises ValueChanging
			// with 10000 and 5000 before the field is updated.
			[global::System.Diagnostics.DebuggerStepThrough]
			set { TimeoutPassificationAllowedPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for TimeoutPassificationAllowed, typed for ushort, with no clamping or
		/// validation of its own.
		/// </summary>
		internal sealed class TimeoutPassificationAllowedPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, ushort>
		{
			private TimeoutPassificationAllowedPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly TimeoutPassificationAllowedPropertyHandler Instance = new TimeoutPassificationAllowedPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return TimeoutPassificationAllowedDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Timeout Passification Allowed property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override ushort GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.timeoutPassificationAllowedPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Timeout Passification Allowed property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, ushort newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				ushort oldValue = element.timeoutPassificationAllowedPropertyStorage;
				// A write of the current value, such as 10000 on a fresh element, is ignored
				// without events.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.timeoutPassificationAllowedPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: FilesCrcsMismatch
		
		/// <summary>
		/// FilesCrcsMismatch domain property id.
		/// </summary>
		public static readonly global::System.Guid FilesCrcsMismatchDomainPropertyId = new global::System.Guid(0xf77fd817, 0x723d, 0x45e5, 0x92, 0x47, 0x2e, 0xcf, 0x52, 0xba, 0x3e, 0x69);
		
		/// <summary>
		/// Stored flag that starts false. Browsable(false) hides it from the property grid and
		/// ReadOnly(true) marks it read-only for designers. The public setter still lets code
		/// change it through the handler.
		/// </summary>
		private bool filesCrcsMismatchPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/FilesCrcsMismatch.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/FilesCrcsMismatch.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("f77fd817-723d-45e5-9247-2ecf52ba3e69")]
		public bool FilesCrcsMismatch
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return filesCrcsMismatchPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { FilesCrcsMismatchPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for FilesCrcsMismatch with the standard compare, store and notify steps.
		/// </summary>
		internal sealed class FilesCrcsMismatchPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, bool>
		{
			private FilesCrcsMismatchPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly FilesCrcsMismatchPropertyHandler Instance = new FilesCrcsMismatchPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return FilesCrcsMismatchDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Files Crcs Mismatch property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override bool GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.filesCrcsMismatchPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Files Crcs Mismatch property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, bool newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				bool oldValue = element.filesCrcsMismatchPropertyStorage;
				// Only a change between true and false raises events.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.filesCrcsMismatchPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: xmlid
		
		/// <summary>
		/// xmlid domain property id.
		/// </summary>
		public static readonly global::System.Guid xmlidDomainPropertyId = new global::System.Guid(0x9f5a1893, 0x7692, 0x422d, 0xa1, 0x40, 0xfe, 0x46, 0x4b, 0x4d, 0xa6, 0x91);
		
		/// <summary>
		/// Integer field that starts at 0. It is hidden from the property grid and written through
		/// xmlidPropertyHandler. The lower-case handler and property names follow the property's
		/// own name.
		/// </summary>
		private int xmlidPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/xmlid.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/xmlid.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("9f5a1893-7692-422d-a140-fe464b4da691")]
		public int xmlid
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return xmlidPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { xmlidPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for xmlid, typed for int, with the standard compare, store and notify steps.
		/// </summary>
		internal sealed class xmlidPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, int>
		{
			private xmlidPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly xmlidPropertyHandler Instance = new xmlidPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return xmlidDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the xmlid property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override int GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.xmlidPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the xmlid property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, int newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				int oldValue = element.xmlidPropertyStorage;
				// Integer comparison. Assigning the same number again raises no events.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.xmlidPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: AnalogFBOutputReplacementValues
		
		/// <summary>
		/// AnalogFBOutputReplacementValues domain property id.
		/// </summary>
		public static readonly global::System.Guid AnalogFBOutputReplacementValuesDomainPropertyId = new global::System.Guid(0xbe8de286, 0x9c79, 0x42b3, 0xbc, 0x5e, 0xce, 0x8a, 0x3d, 0x90, 0xd9, 0x87);
		
		/// <summary>
		/// Holds a TsGroupAnalogFbOutputReplaceValues. With no initializer, it starts at that
		/// type's default value until assigned.
		/// </summary>
		private global::FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues analogFBOutputReplacementValuesPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/AnalogFBOutputReplacementValues.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/AnalogFBOutputReplacementValues.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/AnalogFBOutputReplacementValues.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("be8de286-9c79-42b3-bc5e-ce8a3d90d987")]
		public global::FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues AnalogFBOutputReplacementValues
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return analogFBOutputReplacementValuesPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { AnalogFBOutputReplacementValuesPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for AnalogFBOutputReplacementValues, typed for
		/// TsGroupAnalogFbOutputReplaceValues, with the standard compare, store and notify steps.
		/// </summary>
		internal sealed class AnalogFBOutputReplacementValuesPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues>
		{
			private AnalogFBOutputReplacementValuesPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly AnalogFBOutputReplacementValuesPropertyHandler Instance = new AnalogFBOutputReplacementValuesPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return AnalogFBOutputReplacementValuesDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Analog FBOutput Replacement Values property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override global::FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.analogFBOutputReplacementValuesPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Analog FBOutput Replacement Values property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues oldValue = element.analogFBOutputReplacementValuesPropertyStorage;
				// Uses the type's != operator, so what counts as a change depends on how
				// TsGroupAnalogFbOutputReplaceValues defines equality.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.analogFBOutputReplacementValuesPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: VerifyAnalogFBInputsIfStart
		
		/// <summary>
		/// VerifyAnalogFBInputsIfStart domain property id.
		/// </summary>
		public static readonly global::System.Guid VerifyAnalogFBInputsIfStartDomainPropertyId = new global::System.Guid(0x98813557, 0x83ba, 0x41e4, 0x85, 0x3f, 0xbf, 0x8b, 0xae, 0xa7, 0x20, 0xd8);
		
		/// <summary>
		/// Stored flag that starts false. It is editable in the property grid and written through
		/// VerifyAnalogFBInputsIfStartPropertyHandler.
		/// </summary>
		private bool verifyAnalogFBInputsIfStartPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/VerifyAnalogFBInputsIfStart.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/VerifyAnalogFBInputsIfStart.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/VerifyAnalogFBInputsIfStart.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("98813557-83ba-41e4-853f-bf8baea720d8")]
		public bool VerifyAnalogFBInputsIfStart
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return verifyAnalogFBInputsIfStartPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { VerifyAnalogFBInputsIfStartPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for VerifyAnalogFBInputsIfStart with the standard compare, store and notify
		/// steps.
		/// </summary>
		internal sealed class VerifyAnalogFBInputsIfStartPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, bool>
		{
			private VerifyAnalogFBInputsIfStartPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly VerifyAnalogFBInputsIfStartPropertyHandler Instance = new VerifyAnalogFBInputsIfStartPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return VerifyAnalogFBInputsIfStartDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Verify Analog FBInputs If Start property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override bool GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.verifyAnalogFBInputsIfStartPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Verify Analog FBInputs If Start property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, bool newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				bool oldValue = element.verifyAnalogFBInputsIfStartPropertyStorage;
				// No events are raised when the flag keeps its value.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.verifyAnalogFBInputsIfStartPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: LoadedDslVersion
		
		/// <summary>
		/// LoadedDslVersion domain property id.
		/// </summary>
		public static readonly global::System.Guid LoadedDslVersionDomainPropertyId = new global::System.Guid(0xf99da983, 0xfd5a, 0x4e9c, 0xbd, 0x28, 0xaa, 0x90, 0x92, 0xcc, 0x1e, 0x5e);
		
		/// <summary>
		/// Starts as 1.0.0.0, the version of a file without a dslVersion attribute.
		/// </summary>
		private string loadedDslVersionPropertyStorage = "1.0.0.0";
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LoadedDslVersion.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LoadedDslVersion.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("f99da983-fd5a-4e9c-bd28-aa9092cc1e5e")]
		internal string LoadedDslVersion
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return loadedDslVersionPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { LoadedDslVersionPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for LoadedDslVersion, typed for string, with the standard compare, store and
		/// notify steps.
		/// </summary>
		internal sealed class LoadedDslVersionPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, string>
		{
			private LoadedDslVersionPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly LoadedDslVersionPropertyHandler Instance = new LoadedDslVersionPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return LoadedDslVersionDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Loaded Dsl Version property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override string GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.loadedDslVersionPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Loaded Dsl Version property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, string newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				string oldValue = element.loadedDslVersionPropertyStorage;
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.loadedDslVersionPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalculatedPropertyHandler: RuntimeVersion
		
		/// <summary>
		/// LatestDslVersion domain property id.
		/// </summary>
		public static readonly global::System.Guid LatestDslVersionDomainPropertyId = new global::System.Guid(0x75e742fb, 0xa650, 0x463c, 0x97, 0xab, 0x04, 0xe0, 0x01, 0x4d, 0x48, 0xb4);
		
		/// <summary>
		/// Calculated kind. No value is kept for this property, and every read calls
		/// GetLatestDslVersionValue. With only a getter, it cannot be assigned, and no change
		/// notification is ever needed for it.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LatestDslVersion.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LatestDslVersion.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("75e742fb-a650-463c-97ab-04e0014d48b4")]
		internal string LatestDslVersion
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return LatestDslVersionPropertyHandler.Instance.GetValue(this); }
		}
		
		/// <summary>
		/// Calculated handler. It overrides only GetValue, so the framework reads the value through
		/// it and never stores one.
		/// </summary>
		internal sealed class LatestDslVersionPropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<SafetyApplicationBase, string>
		{
			private LatestDslVersionPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly LatestDslVersionPropertyHandler Instance = new LatestDslVersionPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return LatestDslVersionDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Latest Dsl Version property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override string GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				// The null guard comes first, then the value is computed from the element on each
				// call.
				return element.GetLatestDslVersionValue();
			}
		}
		internal string GetLatestDslVersionValue()
		{
		    return "1.5.0.0";
		}
		#endregion
		
		#region CalculatedPropertyHandler: GroupState
		
		/// <summary>
		/// GroupState domain property id.
		/// </summary>
		public static readonly global::System.Guid GroupStateDomainPropertyId = new global::System.Guid(0xc59ba472, 0x4610, 0x49a7, 0x9f, 0x48, 0x3a, 0xa0, 0xab, 0xaf, 0xe8, 0xc8);
		
		/// <summary>
		/// The state number is internal, hidden and calculated. It is read through
		/// GroupStatePropertyHandler and changed only through SetGroupStateValue.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupState.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupState.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("c59ba472-4610-49a7-9f48-3aa0abafe8c8")]
		internal int GroupState
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return GroupStatePropertyHandler.Instance.GetValue(this); }
		}
		
		/// <summary>
		/// Calculated handler for GroupState. Reading it never changes anything.
		/// </summary>
		internal sealed class GroupStatePropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<SafetyApplicationBase, int>
		{
			private GroupStatePropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly GroupStatePropertyHandler Instance = new GroupStatePropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return GroupStateDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Group State property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override int GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				// Delegates to GetGroupStateValue, which returns the plain field regardless of
				// IsInOnlineDataView.
				return element.GetGroupStateValue();
			}
		}
		/// <summary>
		/// Group state is kept in a plain field, not in store-managed property storage, so it
		/// starts at 0. Nothing tells listeners that it changed except the NotifyValueChange calls
		/// in SetGroupStateValue.
		/// </summary>
		private int mGroupState;
		/// <summary>
		/// Returns the raw state even while offline. Only the message and colour getters test the
		/// view, and OnValueChanged resets the state to 0 when the view goes offline.
		/// </summary>
		internal int GetGroupStateValue()
		{
			return mGroupState;
		}
		/// <summary>
		/// Updates state and converter together. If either differs, it notifies GroupState and the
		/// three message properties derived from it. The converter is compared by reference, so a
		/// different converter object with the same state still notifies. Passing null as the
		/// converter makes the message getters fall back to null and system colours even while the
		/// view is online.
		/// </summary>
		internal void SetGroupStateValue(int groupState, IGroupStateToTextConverter groupStateConverter)
		{
			if (mGroupState != groupState || mGroupStateConverter != groupStateConverter)
			{
				// Both fields are written before any notification, so listeners reading the
				// message properties see the new state and the new converter together.
				mGroupState = groupState;
				mGroupStateConverter = groupStateConverter;
				// The notifications follow the field writes, which is required because the
				// calculated getters read these fields when listeners ask for the new values.
				this.Store.DomainDataDirectory.GetDomainProperty(GroupStateDomainPropertyId).NotifyValueChange(this);
				this.Store.DomainDataDirectory.GetDomainProperty(GroupStateMessageDomainPropertyId).NotifyValueChange(this);
				this.Store.DomainDataDirectory.GetDomainProperty(GroupStateMessageBackColorDomainPropertyId).NotifyValueChange(this);
				this.Store.DomainDataDirectory.GetDomainProperty(GroupStateMessageForeColorDomainPropertyId).NotifyValueChange(this);
			}
		}
		/// <summary>
		/// Converter that turns mGroupState into text and colours. It is null until
		/// SetGroupStateValue supplies one, and it is reset to null when the online view is left.
		/// </summary>
		private IGroupStateToTextConverter mGroupStateConverter;
		#endregion
		
		#region CalculatedPropertyHandler: GroupStateMessage
		
		/// <summary>
		/// GroupStateMessage domain property id.
		/// </summary>
		public static readonly global::System.Guid GroupStateMessageDomainPropertyId = new global::System.Guid(0xe58027af, 0x8e5f, 0x4249, 0x83, 0xaa, 0x88, 0xea, 0x70, 0xd4, 0xd7, 0xf7);
		
		/// <summary>
		/// The message is calculated, internal and hidden from the property grid. Its value exists
		/// only while the view is online and a converter is set.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupStateMessage.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupStateMessage.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("e58027af-8e5f-4249-83aa-88ea70d4d7f7")]
		internal string GroupStateMessage
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return GroupStateMessagePropertyHandler.Instance.GetValue(this); }
		}
		
		/// <summary>
		/// Calculated handler for GroupStateMessage, with no setter.
		/// </summary>
		internal sealed class GroupStateMessagePropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<SafetyApplicationBase, string>
		{
			private GroupStateMessagePropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly GroupStateMessagePropertyHandler Instance = new GroupStateMessagePropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return GroupStateMessageDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Group State Message property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override string GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				// The message is recomputed on every read, so it always reflects the current
				// state, converter and view flag.
				return element.GetGroupStateMessageValue();
			}
		}
		/// <summary>
		/// Returns the converter's text for the current state only when the online view is on and a
		/// converter is set. In every other case the result is null, for example offline with a
		/// converter still assigned, or online before SetGroupStateValue has supplied one.
		/// </summary>
		internal string GetGroupStateMessageValue()
		{
			string message = null;
			if (IsInOnlineDataView)
			{
				if (mGroupStateConverter != null)
				{
					// The converter receives the raw state number, and its result is returned as
					// is, including a null or empty string.
					message = mGroupStateConverter.GetMessage(mGroupState);
				}
			}
			return message;
		}
		#endregion
		
		#region CalculatedPropertyHandler: GroupStateMessageBackColor
		
		/// <summary>
		/// GroupStateMessageBackColor domain property id.
		/// </summary>
		public static readonly global::System.Guid GroupStateMessageBackColorDomainPropertyId = new global::System.Guid(0x501c3ae4, 0x942b, 0x4fff, 0xaa, 0x35, 0x32, 0x36, 0xd8, 0xe6, 0xaa, 0x5d);
		
		/// <summary>
		/// The back colour is calculated, internal and hidden. It is derived from the same state,
		/// converter and view flag as the message.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupStateMessageBackColor.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupStateMessageBackColor.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("501c3ae4-942b-4fff-aa35-3236d8e6aa5d")]
		internal global::System.Drawing.Color GroupStateMessageBackColor
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return GroupStateMessageBackColorPropertyHandler.Instance.GetValue(this); }
		}
		
		/// <summary>
		/// Calculated handler for GroupStateMessageBackColor, with no setter.
		/// </summary>
		internal sealed class GroupStateMessageBackColorPropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<SafetyApplicationBase, global::System.Drawing.Color>
		{
			private GroupStateMessageBackColorPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly GroupStateMessageBackColorPropertyHandler Instance = new GroupStateMessageBackColorPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return GroupStateMessageBackColorDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Group State Message Back Color property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override global::System.Drawing.Color GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.GetGroupStateMessageBackColorValue();
			}
		}
		/// <summary>
		/// The back colour falls back to SystemColors.Control whenever the view is offline or no
		/// converter is set. Otherwise the converter picks the colour for mGroupState.
		/// </summary>
		internal global::System.Drawing.Color GetGroupStateMessageBackColorValue()
		{
			// The fallback is read from SystemColors on each call, so it follows the current
			// system colour scheme.
			global::System.Drawing.Color color = global::System.Drawing.SystemColors.Control;
			if (IsInOnlineDataView)
			{
				if (mGroupStateConverter != null)
				{
					color = mGroupStateConverter.GetMessageBackColor(mGroupState);
				}
			}
			return color;
		}
		#endregion
		
		#region CalculatedPropertyHandler: GroupStateMessageForeColor
		
		/// <summary>
		/// GroupStateMessageForeColor domain property id.
		/// </summary>
		public static readonly global::System.Guid GroupStateMessageForeColorDomainPropertyId = new global::System.Guid(0xc88f5558, 0x96d0, 0x4699, 0x9f, 0x92, 0x0a, 0xa9, 0xff, 0x13, 0xc1, 0x5a);
		
		/// <summary>
		/// The fore colour is calculated, internal and hidden, and is derived from the same inputs
		/// as the back colour.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupStateMessageForeColor.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/GroupStateMessageForeColor.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("c88f5558-96d0-4699-9f92-0aa9ff13c15a")]
		internal global::System.Drawing.Color GroupStateMessageForeColor
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return GroupStateMessageForeColorPropertyHandler.Instance.GetValue(this); }
		}
		
		/// <summary>
		/// Calculated handler for GroupStateMessageForeColor, with no setter.
		/// </summary>
		internal sealed class GroupStateMessageForeColorPropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<SafetyApplicationBase, global::System.Drawing.Color>
		{
			private GroupStateMessageForeColorPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly GroupStateMessageForeColorPropertyHandler Instance = new GroupStateMessageForeColorPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return GroupStateMessageForeColorDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Group State Message Fore Color property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override global::System.Drawing.Color GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.GetGroupStateMessageForeColorValue();
			}
		}
		/// <summary>
		/// The fore colour falls back to SystemColors.ControlText under the same conditions as the
		/// back colour, so offline text keeps the ordinary control colours.
		/// </summary>
		internal global::System.Drawing.Color GetGroupStateMessageForeColorValue()
		{
			global::System.Drawing.Color color = global::System.Drawing.SystemColors.ControlText;
			if (IsInOnlineDataView)
			{
				if (mGroupStateConverter != null)
				{
					// The converter chooses the text colour from the same state number used for
					// the message and the back colour.
					color = mGroupStateConverter.GetMessageForeColor(mGroupState);
				}
			}
			return color;
		}
		#endregion
		#region CalculatedPropertyHandler: OnlineValueGroupPorts
		
		/// <summary>
		/// OnlineValueGroupPorts domain property id.
		/// </summary>
		public static readonly global::System.Guid OnlineValueGroupPortsDomainPropertyId = new global::System.Guid(0x76fc51b8, 0xa69f, 0x4321, 0xbd, 0xe0, 0x72, 0x21, 0x70, 0x0e, 0x5c, 0xd8);
		
		/// <summary>
		/// The group-port values are calculated, internal and hidden. They are built lazily, and
		/// OnValueChanged replaces them on each switch of the view.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/OnlineValueGroupPorts.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/OnlineValueGroupPorts.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("76fc51b8-a69f-4321-bde0-7221700e5cd8")]
		internal GroupPortOnlineViewValues OnlineValueGroupPorts
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return OnlineValueGroupPortsPropertyHandler.Instance.GetValue(this); }
		}
		
		/// <summary>
		/// Calculated handler for OnlineValueGroupPorts. Every read goes through
		/// GetOnlineValueGroupPortsValue, which may create the cached object.
		/// </summary>
		internal sealed class OnlineValueGroupPortsPropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<SafetyApplicationBase, GroupPortOnlineViewValues>
		{
			private OnlineValueGroupPortsPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly OnlineValueGroupPortsPropertyHandler Instance = new OnlineValueGroupPortsPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return OnlineValueGroupPortsDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Online Value Group Ports property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override GroupPortOnlineViewValues GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.GetOnlineValueGroupPortsValue();
			}
		}
		/// <summary>
		/// Cached values object. It is null until the first read or the first set, and
		/// OnValueChanged replaces it whenever the online flag flips.
		/// </summary>
		private GroupPortOnlineViewValues mOnlineValueGroupPorts = null;
		/// <summary>
		/// Creates the values object on first read: with the online view on it is built with null,
		/// otherwise with false. The instance is then kept, so a flip of the flag alone does not
		/// change it. OnValueChanged replaces it explicitly. Creating it here raises no
		/// notification.
		/// </summary>
		internal GroupPortOnlineViewValues GetOnlineValueGroupPortsValue()
		{
			if (null == mOnlineValueGroupPorts)
			{
			    this.mOnlineValueGroupPorts = new GroupPortOnlineViewValues(IsInOnlineDataView ? null : (bool?)false);
			}
			return mOnlineValueGroupPorts;
		}
		/// <summary>
		/// Stores the new values object and notifies OnlineValueGroupPorts only when it differs
		/// from the cached one under the != operator. Passing the cached instance again does
		/// nothing.
		/// </summary>
		internal void SetOnlineValueGroupPortsValue(GroupPortOnlineViewValues values)
		{
			if (values != mOnlineValueGroupPorts)
			{
				mOnlineValueGroupPorts = values;
				// The notification comes after the field write, so a reader responding to it gets
				// the new object and the lazy creation path is not taken.
				this.Store.DomainDataDirectory.GetDomainProperty(OnlineValueGroupPortsDomainPropertyId).NotifyValueChange(this);
			}
		}
		#endregion
		#region CalcultedPropertyHandler: Notes
		
		/// <summary>
		/// Notes domain property id.
		/// </summary>
		public static readonly global::System.Guid NotesDomainPropertyId = new global::System.Guid(0xbe07ea59, 0x1563, 0x4bab, 0xa3, 0xbc, 0x33, 0x18, 0x9f, 0xcf, 0x36, 0x00);
		
		/// <summary>
		/// Starts as an empty string, not null. A new element's Notes can be read and concatenated
		/// without a null check until something assigns null.
		/// </summary>
		private string notesPropertyStorage = string.Empty;
		
		/// <summary>
		/// MultilineStringEditor lets the property grid edit Notes in a multi-line text box, and
		/// the category resource groups it with the other visible settings.
		/// </summary>
		[global::System.ComponentModel.Editor(typeof(global::System.ComponentModel.Design.MultilineStringEditor), typeof(global::System.Drawing.Design.UITypeEditor))]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/Notes.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/Notes.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/Notes.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("be07ea59-1563-4bab-a3bc-33189fcf3600")]
		public string Notes
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return notesPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { NotesPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for Notes, typed for string, with the standard compare, store and notify steps.
		/// </summary>
		internal sealed class NotesPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, string>
		{
			private NotesPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly NotesPropertyHandler Instance = new NotesPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return NotesDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Notes property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override string GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.notesPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the Notes property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, string newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				string oldValue = element.notesPropertyStorage;
				// The empty string and null differ under !=, so clearing Notes to null from its
				// initial empty value raises change events, while assigning an equal text again
				// does not.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.notesPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: UserFbId
		
		/// <summary>
		/// UserFbId domain property id.
		/// </summary>
		public static readonly global::System.Guid UserFbIdDomainPropertyId = new global::System.Guid(0x1642081a, 0x3bb6, 0x440a, 0x8f, 0xa4, 0x82, 0x17, 0x08, 0xc9, 0xca, 0x4e);
		
		/// <summary>
		/// No initializer, so it holds default(Guid) until assigned. Browsable(false) keeps it out
		/// of the property grid.
		/// </summary>
		private global::System.Guid userFbIdPropertyStorage;
		
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/UserFbId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/UserFbId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1642081a-3bb6-440a-8fa4-821708c9ca4e")]
		public global::System.Guid UserFbId
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return userFbIdPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { UserFbIdPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for UserFbId, typed for Guid, with the standard compare, store and notify steps.
		/// </summary>
		internal sealed class UserFbIdPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, global::System.Guid>
		{
			private UserFbIdPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly UserFbIdPropertyHandler Instance = new UserFbIdPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return UserFbIdDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the User Fb Id property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override global::System.Guid GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.userFbIdPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the User Fb Id property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, global::System.Guid newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				global::System.Guid oldValue = element.userFbIdPropertyStorage;
				// Guid != compares all 128 bits, so only a different id raises events.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.userFbIdPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalcultedPropertyHandler: UserFbIconBackgroundColor
		
		/// <summary>
		/// UserFbIconBackgroundColor domain property id.
		/// </summary>
		public static readonly global::System.Guid UserFbIconBackgroundColorDomainPropertyId = new global::System.Guid(0x715df71e, 0xe36c, 0x46a9, 0xbe, 0x0a, 0xa0, 0xdd, 0x7d, 0x26, 0x36, 0x1f);
		
		/// <summary>
		/// Starts from the text 240, 228, 140, parsed into a Color by
		/// SerializationUtilities.GetValue. The DefaultValue attribute below carries the same text,
		/// so the initial value and the grid's default come from one string.
		/// </summary>
		private global::System.Drawing.Color userFbIconBackgroundColorPropertyStorage = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetValue<global::System.Drawing.Color>("240, 228, 140");
		
		/// <summary>
		/// ColorEditor gives the property grid a colour picker for this property.
		/// </summary>
		[global::System.ComponentModel.Editor(typeof(global::System.Drawing.Design.ColorEditor), typeof(global::System.Drawing.Design.UITypeEditor))]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/UserFbIconBackgroundColor.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/UserFbIconBackgroundColor.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/UserFbIconBackgroundColor.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.DefaultValue(typeof(global::System.Drawing.Color), "240, 228, 140")]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("715df71e-e36c-46a9-be0a-a0dd7d26361f")]
		public global::System.Drawing.Color UserFbIconBackgroundColor
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return userFbIconBackgroundColorPropertyStorage; }
			[global::System.Diagnostics.DebuggerStepThrough]
			set { UserFbIconBackgroundColorPropertyHandler.Instance.SetValue(this, value); }
		}
		
		/// <summary>
		/// Handler for UserFbIconBackgroundColor, typed for Color, with the standard compare, store
		/// and notify steps.
		/// </summary>
		internal sealed class UserFbIconBackgroundColorPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<SafetyApplicationBase, global::System.Drawing.Color>
		{
			private UserFbIconBackgroundColorPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly UserFbIconBackgroundColorPropertyHandler Instance = new UserFbIconBackgroundColorPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return UserFbIconBackgroundColorDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the User Fb Icon Background Color property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override global::System.Drawing.Color GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.userFbIconBackgroundColorPropertyStorage;
			}
			
			/// <summary>
			/// Set the value of the User Fb Icon Background Color property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to set the value for.</param>
			/// <param name="newValue">The value to set.</param>
			public sealed override void SetValue(SafetyApplicationBase element, global::System.Drawing.Color newValue)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				global::System.Drawing.Color oldValue = element.userFbIconBackgroundColorPropertyStorage;
				// Color != compares the ARGB value and also whether the colour is named. A named
				// colour and an ARGB colour with the same components therefore count as different
				// and raise events.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.userFbIconBackgroundColorPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#region CalculatedPropertyHandler: Crc
		
		/// <summary>
		/// Crc domain property id.
		/// </summary>
		public static readonly global::System.Guid CrcDomainPropertyId = new global::System.Guid(0xb87d1896, 0xaa49, 0x416c, 0x93, 0x97, 0xc6, 0x87, 0x79, 0x70, 0x29, 0xd4);
		
		/// <summary>
		/// Calculated and read-only. Reads go through CrcPropertyHandler to GetCrcValue, and there
		/// is no setter. SetCrcValue changes the text without notifying the store.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/Crc.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/Crc.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("b87d1896-aa49-416c-9397-c687797029d4")]
		public string Crc
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return CrcPropertyHandler.Instance.GetValue(this); }
		}
		
		/// <summary>
		/// Holds the formatted CRC text. It is null until SetCrcValue is called, so Crc reads as
		/// null on a new element.
		/// </summary>
		private string mAccCrc;
		/// <summary>
		/// Calculated handler for Crc. It only reads the cached text and never formats or computes
		/// a CRC itself.
		/// </summary>
		internal sealed class CrcPropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<SafetyApplicationBase, string>
		{
			private CrcPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly CrcPropertyHandler Instance = new CrcPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return CrcDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Crc property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override string GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				// The value is whatever SetCrcValue last stored, so two reads without a call in
				// between always match.
				return element.GetCrcValue();
			}
		}
		/// <summary>
		/// Returns the cached text as is, including null before any SetCrcValue call.
		/// </summary>
		private string GetCrcValue()
		{
			return mAccCrc;
		}
		/// <summary>
		/// Formats the number as 0x followed by at least four upper-case hex digits. 255 gives
		/// 0x00FF, 0x1A2B gives 0x1A2B, and 0x12345 gives 0x12345, because X4 pads but never
		/// truncates. It calls no NotifyValueChange for CrcDomainPropertyId, so displays bound to
		/// Crc update only when they next read it.
		/// </summary>
		public void SetCrcValue(uint value)
		{
			mAccCrc = "0x" + value.ToString("X4");
		}
		#endregion
		#region CalculatedPropertyHandler: LibraryName
		
		/// <summary>
		/// LibraryName domain property id.
		/// </summary>
		public static readonly global::System.Guid LibraryNameDomainPropertyId = new global::System.Guid(0x87f89aac, 0x6b49, 0x4b03, 0xbd, 0x36, 0x6d, 0xba, 0x4d, 0x0c, 0xb4, 0xfc);
		
		/// <summary>
		/// Library name is calculated and read-only, with a category resource so that it appears in
		/// the property grid.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LibraryName.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LibraryName.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LibraryName.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("87f89aac-6b49-4b03-bd36-6dba4d0cb4fc")]
		public string LibraryName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return LibraryNamePropertyHandler.Instance.GetValue(this); }
		}
		
		/// <summary>
		/// Calculated handler for LibraryName. Through the virtual method it reaches any override
		/// in a subclass.
		/// </summary>
		internal sealed class LibraryNamePropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<SafetyApplicationBase, string>
		{
			private LibraryNamePropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly LibraryNamePropertyHandler Instance = new LibraryNamePropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return LibraryNameDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Library Name property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override string GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.GetLibraryNameValue();
			}
		}
		/// <summary>
		/// The base version returns an empty string. It is virtual, so a subclass can supply a real
		/// name, and the calculated handler always reads through this method.
		/// </summary>
		public virtual string GetLibraryNameValue()
		{
			return string.Empty;
		}
		#endregion
		
		#region CalculatedPropertyHandler: LibraryVersion
		
		/// <summary>
		/// LibraryVersion domain property id.
		/// </summary>
		public static readonly global::System.Guid LibraryVersionDomainPropertyId = new global::System.Guid(0x4fb47167, 0xbce6, 0x4684, 0x8c, 0x1b, 0xff, 0xc9, 0x54, 0x5b, 0x29, 0xf1);
		
		/// <summary>
		/// Library version is calculated and read-only, shown in the property grid next to the
		/// library name.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LibraryVersion.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LibraryVersion.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication/LibraryVersion.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainProperty(Kind = global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("4fb47167-bce6-4684-8c1b-ffc9545b29f1")]
		public string LibraryVersion
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return LibraryVersionPropertyHandler.Instance.GetValue(this); }
		}
		
		/// <summary>
		/// Calculated handler for LibraryVersion, reading through the virtual
		/// GetLibraryVersionValue.
		/// </summary>
		internal sealed class LibraryVersionPropertyHandler : Microsoft.VisualStudio.Modeling.CalculatedPropertyValueHandler<SafetyApplicationBase, string>
		{
			private LibraryVersionPropertyHandler() { }
			
			// Instance used for static event registration.
			public static readonly LibraryVersionPropertyHandler Instance = new LibraryVersionPropertyHandler();
			
			/// <summary>
			/// Retrieves the Id of the property that this handler Manages
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId{[global::System.Diagnostics.DebuggerStepThrough]get { return LibraryVersionDomainPropertyId; }}
			
			/// <summary>
			/// Get the value of the Library Version property.
			/// </summary>
			/// <param name="element">The SafetyApplicationBase element to get the value for.</param>
			public sealed override string GetValue(SafetyApplicationBase element)
			{
				if (element == null)
					throw new global::System.ArgumentNullException("element");
				return element.GetLibraryVersionValue();
			}
		}
		/// <summary>
		/// The base version returns an empty string. A subclass may override it the same way as
		/// GetLibraryNameValue.
		/// </summary>
		public virtual string GetLibraryVersionValue()
		{
			return string.Empty;
		}
		#endregion

		#region Role collections
		/// <summary>
		/// RoleCollection backing Comments
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment> Comments
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// GetRoleCollection returns the live collection of elements at the other end of
				// SafetyApplicationHasComments links, with this element in the SafetyApplication
				// role. Adding to it creates a link, and removing from it deletes one.
				return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.SafetyApplicationDomainRoleId);
			}
		}
		
		/// <summary>
		/// RoleCollection backing Networks
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network> Networks
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Live collection of networks linked through SafetyApplicationHasNetworks.
				// OnValueChanged walks it to reach every function block and port, and MergeRelate
				// adds merged networks to it.
				return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId);
			}
		}
		
		/// <summary>
		/// RoleCollection backing TwinSAFEGroupAliasPorts
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort> TwinSAFEGroupAliasPorts
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Live collection of group alias ports linked through
				// SafetyApplicationHasTwinSAFEGroupAliasPort. CanMerge and MergeRelate do not
				// handle this kind, so merging an alias port is left to the base class.
				return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId);
			}
		}
		
		/// <summary>
		/// RoleCollection backing Variables
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable> Variables
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Live collection of variables linked through SafetyApplicationHasVariables.
				// MergeRelate adds merged variables here, and MergeDisconnect removes their links.
				return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.SafetyApplicationDomainRoleId);
			}
		}
		#endregion
		#region Element group prototype merging
		/// <summary>
		/// Returns whether the given prototype can be merged into this element.
		/// </summary>
		protected override bool CanMerge(global::Microsoft.VisualStudio.Modeling.ProtoElementBase rootElement, global::Microsoft.VisualStudio.Modeling.ElementGroupPrototype elementGroupPrototype)
		{
			// A null prototype is an error even when rootElement is null.
			if (elementGroupPrototype == null)
				throw new global::System.ArgumentNullException("elementGroupPrototype");
			
			// Without a root element, the decision falls to the base class.
			if (rootElement != null)
			{
				// Looks up the root's domain class in this partition's directory, so inheritance
				// can be tested by class id.
				global::Microsoft.VisualStudio.Modeling.DomainClassInfo rootElementDomainInfo = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				
				// A root that is a Network or derives from it is accepted at once. Comments and
				// variables follow the same rule below.
				if (rootElementDomainInfo.IsDerivedFrom(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network.DomainClassId))
				{
					return true;
				}
				
				if (rootElementDomainInfo.IsDerivedFrom(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.DomainClassId))
				{
					return true;
				}
				
				if (rootElementDomainInfo.IsDerivedFrom(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.DomainClassId))
				{
					return true;
				}
			}
			// Anything else, such as a TwinSAFEGroupAliasPort root, is left to the CanMerge of
			// NamedElement.
			return base.CanMerge(rootElement, elementGroupPrototype);
		}
		
		/// <summary>
		/// Connects a merged element to this element.
		/// </summary>
		protected override void MergeRelate(global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement, global::Microsoft.VisualStudio.Modeling.ElementGroup elementGroup)
		{
			// A null source throws before any link is made.
			if (sourceElement == null)
				throw new global::System.ArgumentNullException("sourceElement");
			
			// The source is tested against Network, Comment and Variable in that order. The first
			// match links it through the matching role collection and returns, so each merged
			// element is linked once.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network sourceNetwork = sourceElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network;
			if (sourceNetwork != null)
			{
				this.Networks.Add(sourceNetwork);
				return;
			}
			
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment sourceComment = sourceElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
			if (sourceComment != null)
			{
				// Comments are linked through SafetyApplicationHasComments by adding to the role
				// collection.
				this.Comments.Add(sourceComment);
				return;
			}
			
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable sourceVariable = sourceElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable;
			if (sourceVariable != null)
			{
				// Variables are linked through SafetyApplicationHasVariables by adding to the role
				// collection.
				this.Variables.Add(sourceVariable);
				return;
			}
			
			// An ExtensionElement is skipped without being linked only when the top-level
			// transaction's context carries this key. Otherwise it falls through to the base
			// merge.
			if (sourceElement is global::Microsoft.VisualStudio.Modeling.ExtensionElement
				&& sourceElement.Store.TransactionManager.CurrentTransaction.TopLevelTransaction.Context.ContextInfo.ContainsKey("{9DAFD42A-DC0E-4d78-8C3F-8266B2CF8B33}"))
			{
				return;
			}
			
			// Every other source, including alias ports, is handled by the base MergeRelate.
			base.MergeRelate(sourceElement, elementGroup);
		}
		
		/// <summary>
		/// Disconnects a merged element from this element.
		/// </summary>
		protected override void MergeDisconnect(global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement)
		{
			// Undoes MergeRelate for the same three kinds. A null source throws first.
			if (sourceElement == null)
				throw new global::System.ArgumentNullException("sourceElement");
			
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network sourceNetwork = sourceElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network;
			if (sourceNetwork != null)
			{
				// The cast of this to SafetyApplication throws InvalidCastException when the
				// runtime type is another subclass of this base. Every link found between this
				// element and the network is deleted, so duplicate links go too, and the loop does
				// nothing when none exists.
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks link in global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.GetLinks((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication)this, sourceNetwork))
				{
					link.Delete(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.NetworkDomainRoleId);
				}
				// Returning after the network case keeps a network from also being passed to the
				// base disconnect.
				return;
			}
			
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment sourceComment = sourceElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
			if (sourceComment != null)
			{
				// Comment links are deleted the same way, with the same cast of this to
				// SafetyApplication.
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments link in global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.GetLinks((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication)this, sourceComment))
				{
					link.Delete(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.SafetyApplicationDomainRoleId, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.CommentDomainRoleId);
				}
				return;
			}
			
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable sourceVariable = sourceElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable;
			if (sourceVariable != null)
			{
				// Variable links are deleted the same way, through SafetyApplicationHasVariables.
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables link in global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.GetLinks((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication)this, sourceVariable))
				{
					link.Delete(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.SafetyApplicationDomainRoleId, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.VariableDomainRoleId);
				}
				return;
			}
			
			// Sources of other kinds, such as alias ports, are disconnected by the base class.
			base.MergeDisconnect(sourceElement);
		}
		#endregion
		#region Validation Methods
		/// <summary>
		/// Validation method for the following validation categories:
		/// Open
		/// Load
		/// Menu
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Load | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu)]
		protected virtual void ValidateMonikerAmbiguity(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			// If this is being called because of deserialization, skip this.
			if (this.Store.InSerializationTransaction)
			{
				// Leaving at once also skips the Reset and Clear at the end, so resolver state
				// built during the serialization transaction is left as it is.
				return;
			}
						
			// retrieve the resolvers
			System.Collections.Generic.IDictionary<System.Guid, Microsoft.VisualStudio.Modeling.IMonikerResolver> resolvers = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.GetMonikerResolvers(this.Store);
			
			// add elements to those resolvers
			foreach (Microsoft.VisualStudio.Modeling.ModelElement element in Store.ElementDirectory.AllElements)
			{
				// retrieve the domain model id
				global::System.Guid domainModelId = element.GetDomainClass().DomainModel.Id;
				
				// retrieve the resolver
				Microsoft.VisualStudio.Modeling.IMonikerResolver resolver;
				// The loop covers every element in the store, not only those of this element's
				// networks. TryGetValue leaves resolver null for a domain model with no entry, and
				// the null check below then skips that element.
				resolvers.TryGetValue(domainModelId, out resolver);
				
				// check if there is a resolver, otherwise ignore it
				if (resolver != null)
				{
					// do custom resolver
					Microsoft.VisualStudio.Modeling.SimpleMonikerResolver simpleResolver = resolver as Microsoft.VisualStudio.Modeling.SimpleMonikerResolver;
					// Only SimpleMonikerResolver instances are given elements. Resolvers of other
					// types are looked up but not used.
					if (simpleResolver != null)
					{
						try
						{
							// Adding each element to the resolver is how a clash is found. A
							// second element with the same moniker throws
							// AmbiguousMonikerException, which is logged, and the scan then goes
							// on with the next element.
							simpleResolver.ProcessAddedElement(element);
						}
						catch (Microsoft.VisualStudio.Modeling.AmbiguousMonikerException amEx)
						{
							// Logs one error per clash with the localized AmbiguousMoniker format,
							// filled with the moniker and both element names. The error code is
							// AmbiguousMoniker, and both this element and the conflicting one are
							// attached to it.
							context.LogError(string.Format(System.Globalization.CultureInfo.CurrentCulture, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("AmbiguousMoniker"), amEx.Moniker, Microsoft.VisualStudio.Modeling.SerializationUtilities.GetElementName(element), Microsoft.VisualStudio.Modeling.SerializationUtilities.GetElementName(amEx.Element)), "AmbiguousMoniker", this, amEx.Element);
						}
					}
				}
			}
			
			// reset the resolvers for possible other models
			foreach (Microsoft.VisualStudio.Modeling.IMonikerResolver resolver in resolvers.Values)
			{
				// The same type test as in the scan picks out which resolvers hold state to reset.
				Microsoft.VisualStudio.Modeling.SimpleMonikerResolver simpleResolver = resolver as Microsoft.VisualStudio.Modeling.SimpleMonikerResolver;
				if (simpleResolver != null)
				{
					// Every simple resolver is reset after the scan, including those for domain
					// models that had no elements, so monikers registered during this check do not
					// stay behind.
					simpleResolver.Reset();
				}
			}
			
			// clear the resolvers, we don't need them anymore because they are created during deserialization.
			resolvers.Clear();
		}
		#endregion
	}
}
