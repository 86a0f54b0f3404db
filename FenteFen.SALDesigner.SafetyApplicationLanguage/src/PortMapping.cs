namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Namespaces
	using System.ComponentModel;
	using System;
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	#endregion
	/// <summary>
	/// The PortMapping in SafetyApplicationLanguage.
	/// </summary>
	[DomainObjectId("57dfcef3-b268-4e2a-8b35-4b8f21d392b1")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	public abstract partial class PortMappingBase : NamedElement
	{
		#region Constructor, domain class Id
		/// <summary>
		/// Domain Class Id for PortMapping.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("57dfcef3-b268-4e2a-8b35-4b8f21d392b1");

		
		#endregion
		#region DomainProperty Id accessors
		/// <summary>
		/// Domain Property Id accessor for Direction.
		/// </summary>
		public static readonly System.Guid DirectionDomainPropertyId = new System.Guid("29f632a7-cd2f-4522-b81a-df312e71559a");
		/// <summary>
		/// Domain Property Id accessor for DataType.
		/// </summary>
		public static readonly System.Guid DataTypeDomainPropertyId = new System.Guid("ecf0489b-1628-457e-96b2-fdb3c009307b");

		#endregion
		#region Storage, and handling of multiplicities
		/// <summary>
		/// The backing store for the Direction domain property.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("PersistenceRules", "PersistenceRules0005:Persistent properties must be serializable.", Justification = "It is a primitive type.")]
		private string directionPropertyStorage = string.Empty;
		/// <summary>
		/// The backing store for the DataType domain property.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("PersistenceRules", "PersistenceRules0005:Persistent properties must be serializable.", Justification = "It is a primitive type.")]
		private string dataTypePropertyStorage = string.Empty;
		#endregion

		#region Property handling

		#region Property handling: Direction

		/// <summary>
		/// The 'Direction' domain property value handler for the PortMapping domain class.
		/// </summary>
		internal sealed partial class DirectionPropertyHandler : DomainPropertyValueHandler<PortMappingBase, string>
		{
			#region Constructor
			/// <summary>
			/// Private so that only Instance exists.
			/// </summary>
			private DirectionPropertyHandler()
			{
			}
			#endregion
			public sealed override System.Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Must match the DomainObjectId Guid on Direction; the Guid is parsed from a
					// string here, while the other classes build it from its parts.
					return PortMappingBase.DirectionDomainPropertyId;
				}
			}

			/// <summary>
			/// Singleton handler instance.
			/// </summary>
			public static readonly DirectionPropertyHandler Instance = new DirectionPropertyHandler();

			/// <summary>
			/// Gets the value of the 'Direction' domain property.
			/// </summary>
			/// <param name="element">An instance of PortMapping.</param>
			/// <returns>The value of the property.</returns>
			public sealed override string GetValue(PortMappingBase element)
			{
				// Rejects null before the field is read.
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// Direction is a free string with no checked set of values here; it starts as an
				// empty string.
				return element.directionPropertyStorage;
			}

			/// <summary>
			/// Sets the value of the 'Direction' domain property.
			/// </summary>
			/// <param name="element">An instance of PortMapping.</param>
			/// <param name="newValue">The new value of the property.</param>
			public sealed override void SetValue(PortMappingBase element, string newValue)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				string oldValue = this.GetValue(element);
				// Equal strings skip notification, so a repeated assignment adds nothing to the
				// undo stack.
				if (newValue != oldValue)
				{
					// The changing event comes first, then the write, then the changed event; keep
					// this order so subscribers and undo see consistent old and new values.
					this.ValueChanging(element, oldValue, newValue);
					element.directionPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion

		#region Property handling: DataType

		/// <summary>
		/// The 'DataType' domain property value handler for the PortMapping domain class.
		/// </summary>
		internal sealed partial class DataTypePropertyHandler : DomainPropertyValueHandler<PortMappingBase, string>
		{
			#region Constructor
			/// <summary>
			/// Private; use Instance.
			/// </summary>
			private DataTypePropertyHandler()
			{
			}
			#endregion
	public sealed override System.Guid DomainPropertyId
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			// Ties this handler to the DataType property Guid, which must match its
			// DomainObjectId.
			return PortMappingBase.DataTypeDomainPropertyId;
		}
	}

	/// <summary>
	/// Singleton handler instance.
	/// </summary>
	public static readonly DataTypePropertyHandler Instance = new DataTypePropertyHandler();

	/// <summary>
		/// Gets the value of the 'DataType' domain property.
		/// </summary>
		/// <param name="element">An instance of PortMapping.</param>
		/// <returns>The value of the property.</returns>
		public sealed override string GetValue(PortMappingBase element)
		{
			// Null element is rejected before the field is read.
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			// DataType is stored as plain text, empty by default, and its content is not checked
			// here.
			return element.dataTypePropertyStorage;
		}

		/// <summary>
		/// Sets the value of the 'DataType' domain property.
		/// </summary>
		/// <param name="element">An instance of PortMapping.</param>
		/// <param name="newValue">The new value of the property.</param>
		public sealed override void SetValue(PortMappingBase element, string newValue)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			string oldValue = this.GetValue(element);
			// No events are raised when the value is unchanged.
			if (newValue != oldValue)
			{
				// The write needs an open store transaction; the events around it carry the old
				// and new value for undo.
				this.ValueChanging(element, oldValue, newValue);
				element.dataTypePropertyStorage = newValue;
				this.ValueChanged(element, oldValue, newValue);
			}
		}
	}

	#endregion

	#endregion

	#region Property Get/Set for XML

	/// <summary>
	/// Gets or sets the value of the 'Direction' domain property.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping/Direction.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping/Direction.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("29f632a7-cd2f-4522-b81a-df312e71559a")]
	public string Direction
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			// Reads the field directly, so no transaction is needed.
			return this.directionPropertyStorage;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			// Writes always go through the handler so the store records the change.
			PortMappingBase.DirectionPropertyHandler.Instance.SetValue(this, value);
		}
	}

	/// <summary>
	/// Gets or sets the value of the 'DataType' domain property.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping/DataType.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping/DataType.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("ecf0489b-1628-457e-96b2-fdb3c009307b")]
	public string DataType
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			// Direct field read.
			return this.dataTypePropertyStorage;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			// Routed through the handler for events and undo; the store must have a transaction
			// open.
			PortMappingBase.DataTypePropertyHandler.Instance.SetValue(this, value);
		}
	}


	#endregion

		#region Constructor

		/// <summary>
		/// Creates a PortMapping in the Partition.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected PortMappingBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Relationship roles

		/// <summary>
		/// FunctionBlockPort
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort FunctionBlockPort
		{
			// Reads the owning FunctionBlockPort through FunctionBlockPortHasPortMappings; null if
			// the mapping has not been attached yet.
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings.PortMappingDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Reassigning the port moves the mapping to the new owner through the store; null
				// detaches it.
				DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings.PortMappingDomainRoleId, value);
			}
		}

		/// <summary>
		/// AliasPorts
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification="Generated code.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification="Generated code.")]
		public virtual LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort> AliasPorts
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Alias ports are reached through PortMappingHasAliasPorts links, so one mapping
				// can connect one function block port to several alias ports.
				return GetRoleCollection<LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.PortMappingDomainRoleId);
			}
		}


		#endregion
	}

	#region PortMapping
	/// <summary>
	/// The PortMapping in SafetyApplicationLanguage.
	/// </summary>
	[CLSCompliant(true)]
	public partial class PortMapping : PortMappingBase
	{
		#region Constructor

		/// <summary>
		/// Creates a PortMapping in the Store.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public PortMapping(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null) ? store.DefaultPartitionForClass(PortMapping.DomainClassId) : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Creates a PortMapping in the Partition.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public PortMapping(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion
	}
	#endregion

}
