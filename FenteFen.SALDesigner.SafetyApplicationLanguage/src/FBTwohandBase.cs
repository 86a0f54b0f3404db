namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling.Design;
	using System.Linq;
	
	
	/// <summary>
	/// There are no comments for FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand in the schema.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("5fbfbfce-5c84-4407-9dae-47b9e9de03ed")]
	public abstract class FBTwohandBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBTwohandBase"/>.
		/// </summary>
		protected FBTwohandBase(Partition partition, PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region DomainClass Id
		
		/// <summary>
		/// DomainClass FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x5fbfbfce, 0x5c84, 0x4407, 0x9d, 0xae, 0x47, 0xb9, 0xe9, 0xde, 0x03, 0xed);
					
		#endregion
		
		#region Domain Properties
		
		#region NumberOfInputs domain property code

		/// <summary>
		/// NumberOfInputs DomainProperty Id.
		/// </summary>
		public static readonly global::System.Guid NumberOfInputsDomainPropertyId = new global::System.Guid(0x51a70f3b, 0x8652,0x401b, 0xb6, 0x0c, 0x74, 0xe6, 0xb0, 0xbe, 0x8c, 0x4b);
		
	

		/// <summary>
		/// Storage for NumberOfInputs.
		/// </summary>
		private short numberOfInputsPropertyStorage = ((short)2);
	
		/// <summary>
		/// There are no comments for NumberOfInputs in the schema.
		/// </summary>
		/// <value>integer</value>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand/NumberOfInputs.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand/NumberOfInputs.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand/NumberOfInputs.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(((short)2))]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("51a70f3b-8652-401b-b60c-74e6b0be8c4b")]
		public short NumberOfInputs
		{
			[DebuggerStepThrough]
			get
			{
				// The field is initialised to 2, which matches the DefaultValue attribute.
				// Changing one without the other would make the default shown by the designer
				// disagree with the actual value.
				return this.numberOfInputsPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// The setter goes through the handler, so the property being hidden and read-only
				// in the grid does not let writes bypass notifications.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandBase.NumberOfInputsPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// NumberOfInputs domain property value handler.
		/// </summary>
		internal sealed class NumberOfInputsPropertyHandler : DomainPropertyValueHandler<FBTwohandBase, short>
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
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandBase.NumberOfInputsDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets value of NumberOfInputs domain property.
			/// </summary>
			/// <param name = "element">DomainPropertyInstance of NumberOfInputs.</param>
			public sealed override short GetValue(FBTwohandBase element)
			{
				// The handler is a shared singleton, so the element must be supplied and must not
				// be null.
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
			public sealed override void SetValue(FBTwohandBase element, short newValue)
			{
				if ((object)element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				short oldValue = this.GetValue(element);
				// Only a real change raises ValueChanging and ValueChanged, so assigning the
				// current value is a no-op.
				if (newValue != oldValue)
				{
					// Notify InstanceModel, if it is available.
					this.ValueChanging(element, oldValue, newValue);
					// The field is written only between the two notifications, so the store
					// observes the old value before the change and the new value after it.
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
		public static readonly global::System.Guid OutValueDomainPropertyId = new global::System.Guid(0x86b60b94,0xbf90,0x4cdc, 0xa6, 0xbf, 0x92, 0xe8, 0x11, 0x2a, 0x36, 0xb0);
		
	

		
	
		/// <summary>
		/// There are no comments for OutValue in the schema.
		/// </summary>
		/// <value>boolean</value>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand/OutValue.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand/OutValue.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("86b60b94-bf90-4cdc-a6bf-92e8112a36b0")]
		public bool OutValue
		{
			[DebuggerStepThrough]
			get
			{
				// OutValue is calculated, with no backing field and no setter. Each read goes
				// through the handler to GetOutValueValue.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandBase.OutValuePropertyHandler.Instance.GetValue(this);
			}
		}
		
		/// <summary>
		/// OutValue domain property value handler.
		/// </summary>
		internal sealed class OutValuePropertyHandler : CalculatedPropertyValueHandler<FBTwohandBase, bool>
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
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandBase.OutValueDomainPropertyId;
				}
			}
			
			
			/// <summary>
			/// Gets value of OutValue domain property.
			/// </summary>
			/// <param name = "element">DomainPropertyInstance of OutValue.</param>
			public sealed override bool GetValue(FBTwohandBase element)
			{
			    if ((object)element == null)
			    {
			        throw new global::System.ArgumentNullException("element");
			    }
				// Delegating to the public method keeps one definition of the output for both the
				// property and direct callers.
				return element.GetOutValueValue();
			}
			
			/// <summary>
			/// Static instance of <see cref="OutValuePropertyHandler"/>.
			/// </summary>
			public static readonly OutValuePropertyHandler Instance = new OutValuePropertyHandler();
		}
		#endregion
		#endregion
		
		#region Method handling DomainProperty OutValue
		
		/// <summary>
		/// This method handles "OutValue" DomainProperty.
		/// </summary>
		public bool GetOutValueValue()
		{
		    // As in FBTon2Base, the output comes from the port with ObjectIndex 1. If several
		    // ports match, the first in OutPorts order is used.
		    OutPort defaultOutPort = this.OutPorts.Where(p => p.ObjectIndex == 1).FirstOrDefault();
		    // A missing index-1 port, or an empty OutPorts, yields false instead of an exception.
		    if (defaultOutPort == null)
		        return false;
            // The value is recomputed on every read and never stored on this block.
            return defaultOutPort.OutValue;

		}
		#endregion
	}
}
