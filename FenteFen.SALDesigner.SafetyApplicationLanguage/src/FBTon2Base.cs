namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling.Design;
	using System.Linq;
	
	
	/// <summary>
	/// There are no comments for FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2 in the schema.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("a93bd6fd-e161-44fe-a0d7-3308c398a34b")]
	public abstract class FBTon2Base : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBTon2Base"/>.
		/// </summary>
		protected FBTon2Base(Partition partition, PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region DomainClass Id
		
		/// <summary>
		/// DomainClass FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2 domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xA93BD6FD, 0xE161, 0x44FE, 0xA0, 0xD7, 0x33, 0x08, 0xC3, 0x98, 0xA3, 0x4B);
					
		#endregion
		
		#region Domain Properties
		
		#region NumberOfInputs domain property code

		/// <summary>
		/// NumberOfInputs DomainProperty Id.
		/// </summary>
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0xE6FA9682, 0x5F95, 0x4E3F, 0xB4, 0x0E, 0xE5, 0xBF, 0x25, 0x37, 0x1B, 0x3D);
		
	

		/// <summary>
		/// Storage for NumberOfInputs.
		/// </summary>
		private short numberOfInputsPropertyStorage = ((short)2);
	
		/// <summary>
		/// There are no comments for NumberOfInputs in the schema.
		/// </summary>
		/// <value>integer</value>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(((short)2))]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("E6FA9682-5F95-4E3F-B40E-E5BF25371B3D")]
		public short NumberOfInputs
		{
			[DebuggerStepThrough]
			get
			{
				// The getter reads the field directly and skips the handler's null check, because
				// this is never null here.
				return this.numberOfInputsPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// The setter routes through the handler instead of writing the field, so every
				// change goes through the modeling store's notifications.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Base.NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// NumberOfInputs domain property value handler.
		/// </summary>
		internal sealed class NumberOfInputsPropertyHandler : DomainPropertyValueHandler<FBTon2Base, short>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			private NumberOfInputsPropertyHandler() { }
			
			/// <summary>
			/// DomainProperty NumberOfInputs Id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Base.NumberOfInputsDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets value of NumberOfInputs domain property.
			/// </summary>
			/// <param name = "element">DomainPropertyInstance of NumberOfInputs.</param>
			public sealed override short GetValue(FBTon2Base element)
			{
				// The handlers are shared static instances, so the element is passed in and must
				// not be null.
				if ((object)element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.numberOfInputsPropertyStorage;
			}
			
			/// <summary>
			/// Sets new value for NumberOfInputs domain property.
			/// </summary>
			/// <param name = "element">DomainPropertyInstance of NumberOfInputs.</param>
			/// <param name = "newValue">New value for NumberOfInputs domain property.</param>
			public sealed override void SetValue(FBTon2Base element, short newValue)
			{
				if ((object)element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The old value is read through the handler rather than the field, so the
				// comparison uses the same access path as GetValue.
				short oldValue = this.GetValue(element);
				// Equal values return early, so assigning the current value raises neither the
				// changing nor the changed notification.
				if (newValue != oldValue)
				{
					// Notify InstanceModel, if it is available.
					this.ValueChanging(element, oldValue, newValue);
					// The field is written only between ValueChanging and ValueChanged. Writing it
					// outside that pair would bypass the store's change tracking for this
					// property.
					element.numberOfInputsPropertyStorage = newValue;
					// Notify InstanceModel, if it is available.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// Static instance of <see cref="NumberOfInputsPropertyHandler"/>.
			/// </summary>
			public static readonly NumberOfInputsPropertyHandler Instance = new NumberOfInputsPropertyHandler();
		}
		#endregion
		#region OutValue domain property code

		/// <summary>
		/// OutValue DomainProperty Id.
		/// </summary>
		public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0xBB73EE50, 0xA73F, 0x418A, 0x90, 0xEA, 0xDA, 0xFD, 0x8A, 0xB7, 0x99, 0xCC);
		
	

		
	
		/// <summary>
		/// There are no comments for OutValue in the schema.
		/// </summary>
		/// <value>boolean</value>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("BB73EE50-A73F-418A-90EA-DAFD8AB799CC")]
		public bool OutValue
		{
			[DebuggerStepThrough]
			get
			{
				// OutValue has no storage field and no setter. The handler computes it on each
				// read by delegating to GetOutValueValue.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Base.OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// OutValue domain property value handler.
		/// </summary>
		internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBTon2Base, bool>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			private OutValuePropertyHandler() { }
			
			/// <summary>
			/// DomainProperty OutValue Id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Base.OutValueDomainPropertyId;
				}
			}
			
			
			/// <summary>
			/// Gets value of OutValue domain property.
			/// </summary>
			/// <param name = "element">DomainPropertyInstance of OutValue.</param>
			public sealed override bool GetValue(FBTon2Base element)
			{
			    if ((object)element == null)
			    {
			        throw new global::System.ArgumentNullException("element");
			    }
				// Delegating keeps the calculation in a single public method that both the
				// property and direct callers share.
				return element.GetOutValueValue();
			}
			
			/// <summary>
			/// Static instance of <see cref="OutValuePropertyHandler"/>.
			/// </summary>
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
		}
		#endregion
		#region StartsWithRemainingTime domain property code

		/// <summary>
		/// StartsWithRemainingTime DomainProperty Id.
		/// </summary>
		public static readonly global::System.Guid StartsWithRemainingTimeDomainPropertyId = new global::System.Guid(0x5E22D93D, 0x4EFA, 0x4EDD, 0x9A, 0x6F, 0x76, 0x4D, 0x2E, 0x7D, 0x7B, 0xC4);
		
	

		/// <summary>
		/// Storage for StartsWithRemainingTime.
		/// </summary>
		private bool startsWithRemainingTimePropertyStorage;
	
		/// <summary>
		/// There are no comments for StartsWithRemainingTime in the schema.
		/// </summary>
		/// <value>boolean</value>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2/StartsWithRemainingTime.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2/StartsWithRemainingTime.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2/StartsWithRemainingTime.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("5E22D93D-4EFA-4EDD-9A6F-764D2E7D7BC4")]
		public bool StartsWithRemainingTime
		{
			[DebuggerStepThrough]
			get
			{
				// The field starts as false, so a new block does not start with the remaining time
				// until this is set.
				return this.startsWithRemainingTimePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// The change goes through the handler so the store sees it, rather than a direct
				// write to startsWithRemainingTimePropertyStorage.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Base.StartsWithRemainingTimePropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// StartsWithRemainingTime domain property value handler.
		/// </summary>
		internal sealed class StartsWithRemainingTimePropertyHandler : DomainPropertyValueHandler<FBTon2Base, bool>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			private StartsWithRemainingTimePropertyHandler() { }
			
			/// <summary>
			/// DomainProperty StartsWithRemainingTime Id.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Base.StartsWithRemainingTimeDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets value of StartsWithRemainingTime domain property.
			/// </summary>
			/// <param name = "element">DomainPropertyInstance of StartsWithRemainingTime.</param>
			public sealed override bool GetValue(FBTon2Base element)
			{
				if ((object)element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.startsWithRemainingTimePropertyStorage;
			}
			
			/// <summary>
			/// Sets new value for StartsWithRemainingTime domain property.
			/// </summary>
			/// <param name = "element">DomainPropertyInstance of StartsWithRemainingTime.</param>
			/// <param name = "newValue">New value for StartsWithRemainingTime domain property.</param>
			public sealed override void SetValue(FBTon2Base element, bool newValue)
			{
				if ((object)element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				bool oldValue = this.GetValue(element);
				// As with NumberOfInputs, an unchanged value raises no notifications.
				if (newValue != oldValue)
				{
					// Notify InstanceModel, if it is available.
					this.ValueChanging(element, oldValue, newValue);
					// The store happens between the changing and changed notifications, matching
					// the NumberOfInputs handler.
					element.startsWithRemainingTimePropertyStorage = newValue;
					// Notify InstanceModel, if it is available.
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// Static instance of <see cref="StartsWithRemainingTimePropertyHandler"/>.
			/// </summary>
			public static readonly StartsWithRemainingTimePropertyHandler Instance = new StartsWithRemainingTimePropertyHandler();
		}
		#endregion
		#endregion
		
		#region Method handling DomainProperty OutValue
		
		/// <summary>
		/// This method handles "OutValue" DomainProperty.
		/// </summary>
		public bool GetOutValueValue()
		{
		    // The output is taken from the port whose ObjectIndex is 1, not from the first port in
		    // OutPorts, so reordering the collection does not change which port is read. If
		    // several ports carry index 1, the first of them in collection order wins.
		    OutPort defaultOutPort = this.OutPorts.Where(p => p.ObjectIndex == 1).FirstOrDefault();
		    // A block with no port at index 1, including one with no out ports at all, reports
		    // false rather than throwing.
		    if (defaultOutPort == null)
		        return false;
            // Nothing is cached here, so every read of OutValue walks OutPorts again and reflects
            // the port's current value.
            return defaultOutPort.OutValue;
		}
		#endregion
	}
}
