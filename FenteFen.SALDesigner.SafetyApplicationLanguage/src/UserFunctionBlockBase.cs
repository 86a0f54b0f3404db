/*
 * Defines the abstract domain class for a user function block in a model built on the Visual
 * Studio Modeling SDK. Three properties (SchematicGuid, LibraryGuid, UfbDefCrc) live in private
 * fields, and writes to them pass through singleton value handlers that raise ValueChanging and
 * ValueChanged around each change. The remaining domain properties are calculated: their getters
 * route through handler singletons to the public Get...Value methods, which walk from the block to
 * its Network, the SafetyApplication and its UserFunctionBlockResolver, and fall back to defaults
 * when any link is missing. Role properties expose the linked in, out and parameter ports and the
 * owning Network. Helper methods copy schematic port data into new Meta*Port elements, and the
 * merge overrides link dropped ports into the matching role collection and unlink them again.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Linq;
	using Guid = System.Guid;
	using ModellingCorePropertyAssignment = Microsoft.VisualStudio.Modeling.PropertyAssignment;
	
	
	/// <summary>
	/// Abstract, so only subclasses are created. MergeDisconnect casts this to UserFunctionBlock,
	/// so each concrete instance must be a UserFunctionBlock or derive from it, or that cast
	/// throws.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1affa8fe-cb5a-45b1-95b8-133adacea348")]
	[global::System.ComponentModel.TypeDescriptionProvider(typeof(UserFunctionBlockBaseTypeDescriptionProvider))]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliantAttribute(true)]
	public abstract class UserFunctionBlockBase : FunctionBlockBase
	{
	
		#region Constructor, domain class Id
	
		/// <summary>
		/// Initializes a new instance of <see cref="UserFunctionBlockBase"/>.
		/// </summary>
		protected UserFunctionBlockBase(Partition partition, ModellingCorePropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
	
		/// <summary>
		/// Runs once before the type is first used. It registers the same description provider that
		/// the class attribute names, so TypeDescriptor lookups on this type go through that
		/// provider.
		/// </summary>
		static UserFunctionBlockBase()
		{
			global::System.ComponentModel.TypeDescriptor.AddProvider(new UserFunctionBlockBaseTypeDescriptionProvider(), typeof(UserFunctionBlockBase));
		}
	
		/// <summary>
		/// DomainClass ID defined in Domain Specific Language
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x1affa8fe, 0xcb5a, 0x45b1, 0x95, 0xb8, 0x13, 0x3a, 0xda, 0xce, 0xa3, 0x48);
		#endregion
	
		#region Domain Properties
	
			#region UserFunctionName
			
		/// <summary>
		/// Calculated and read-only, with no setter and no storage field. The value is recomputed
		/// on each read by GetUserFunctionNameValue, which also updates a cached name held on the
		/// instance.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/UserFunctionName.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/UserFunctionName.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/UserFunctionName.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("794a6c36-5352-469a-bb6e-e504897abcee")]
		public string UserFunctionName
		{
			[DebuggerStepThrough]
			get
			{
				// The handler is read through its DomainPropertyValueHandler base, so direct reads
				// in code and the store's generic property access run the same GetValue path.
				return ((global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, string>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.UserFunctionNamePropertyHandler.Instance).GetValue(this);
			}
		}
		
		/// <summary>
		/// Handler implementation for UserFunctionName
		/// </summary>
		internal sealed class UserFunctionNamePropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, string>
		{
			
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private UserFunctionNamePropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.UserFunctionNameDomainPropertyId;
				}
			}
			
			/// <summary>
			/// A calculated handler stores nothing. It rejects a null element and asks the element
			/// to compute the value each time.
			/// </summary>
			public sealed override global::System.String GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.GetUserFunctionNameValue();
			}
			
			/// <summary>
			/// Singleton implementation.
			/// </summary>
			public static readonly UserFunctionNamePropertyHandler Instance = new UserFunctionNamePropertyHandler();
		}
		
		/// <summary>
		/// DomainProperty ID defined in Domain Specific Language
		/// </summary>
		/// <remarks>
		/// Available for cross-references.
		/// </remarks>
		public static readonly global::System.Guid UserFunctionNameDomainPropertyId = new global::System.Guid(0x794a6c36, 0x5352, 0x469a, 0xbb, 0x6e, 0xe5, 0x04, 0x89, 0x7a, 0xbc, 0xee);
				#endregion
				
			#region SchematicGuid
			
		/// <summary>
		/// Hidden from the property browser and shown read-only, but code can still set it.
		/// Together with a library Guid, GetUserFunctionNameValue passes it to the resolver to
		/// produce the block's name.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/SchematicGuid.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/SchematicGuid.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("a8d5e5bd-db98-4b91-bbff-4e0f68735b7f")]
		public global::System.Guid SchematicGuid
		{
			[DebuggerStepThrough]
			get
			{
				// Reads the backing field directly. Only writes go through the handler.
				return this.schematicGuidPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writes go through the handler so that change events fire. Assigning the backing
				// field directly would change the value without any ValueChanging or ValueChanged
				// notification.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.SchematicGuidPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// Handler implementation for SchematicGuid.
		/// </summary>
		internal sealed class SchematicGuidPropertyHandler : DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, global::System.Guid>
		{
			
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private SchematicGuidPropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.SchematicGuidDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the property value.
			/// </summary>
			public sealed override global::System.Guid GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.schematicGuidPropertyStorage;
			}
			
			/// <summary>
			/// Sets the property value.
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element, global::System.Guid newValue)
			{
				// A null element throws before anything is read.
				if (element == null) throw new ArgumentNullException("element");
				global::System.Guid oldValue = this.GetValue(element);
				// Equal values produce no events at all. For example, setting the same Guid twice
				// notifies only on the first call.
				if (newValue != oldValue)
				{
					// ValueChanging fires before the field changes and ValueChanged fires after
					// it. Listeners therefore see the old value in the first event and the new
					// value in the second.
					this.ValueChanging(element, oldValue, newValue);
					element.schematicGuidPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// Singleton implementation.
			/// </summary>
			public static readonly SchematicGuidPropertyHandler Instance = new SchematicGuidPropertyHandler();
		}
		
		/// <summary>
		/// DomainProperty ID defined in Domain Specific Language
		/// </summary>
		/// <remarks>
		/// Available for cross-references.
		/// </remarks>
		public static readonly global::System.Guid SchematicGuidDomainPropertyId = new global::System.Guid(0xa8d5e5bd, 0xdb98, 0x4b91, 0xbb, 0xff, 0x4e, 0xf, 0x68, 0x73, 0x5b, 0x7f);
		#endregion
	
		#region schematicGuidPropertyStorage
	
		/// <summary>
		/// Storage for the SchematicGuid property.
		/// </summary>
		private global::System.Guid schematicGuidPropertyStorage;
	
		#endregion
				
			#region LibraryGuid
			
		/// <summary>
		/// Guid.Empty, which is the field's default, means the block does not come from a library.
		/// IsLibraryGuidEmpty, IsFromLibrary and every library calculated property branch on this
		/// value.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryGuid.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryGuid.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("e3af704c-dd42-4fef-9039-c2208e71d633")]
		public global::System.Guid LibraryGuid
		{
			[DebuggerStepThrough]
			get
			{
				return this.libraryGuidPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryGuidPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// Handler implementation for LibraryGuid.
		/// </summary>
		internal sealed class LibraryGuidPropertyHandler : DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, global::System.Guid>
		{
			
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private LibraryGuidPropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryGuidDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the property value.
			/// </summary>
			public sealed override global::System.Guid GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.libraryGuidPropertyStorage;
			}
			
			/// <summary>
			/// Sets the property value.
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element, global::System.Guid newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				global::System.Guid oldValue = this.GetValue(element);
				// Same compare-then-notify pattern as SchematicGuid. The value is written only
				// when it differs from the current one.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.libraryGuidPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// Singleton implementation.
			/// </summary>
			public static readonly LibraryGuidPropertyHandler Instance = new LibraryGuidPropertyHandler();
		}
		
		/// <summary>
		/// DomainProperty ID defined in Domain Specific Language
		/// </summary>
		/// <remarks>
		/// Available for cross-references.
		/// </remarks>
		public static readonly global::System.Guid LibraryGuidDomainPropertyId = new global::System.Guid(0xe3af704c, 0xdd42, 0x4fef, 0x90, 0x39, 0xc2, 0x20, 0x8e, 0x71, 0xd6, 0x33);
		#endregion
	
		#region libraryGuidPropertyStorage
	
		/// <summary>
		/// Storage for the LibraryGuid property.
		/// </summary>
		private global::System.Guid libraryGuidPropertyStorage;
	
		#endregion
				
			#region UfbDefCrc
			
		/// <summary>
		/// Unsigned 32-bit value, stored like the Guids and shown read-only in the grid through
		/// CrcTypeConverter. It starts at 0 until it is set.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/UfbDefCrc.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/UfbDefCrc.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.TypeConverter(typeof(CrcTypeConverter))]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("729f03d1-a433-4395-bb69-c77698cfb4f8")]
		public uint UfbDefCrc
		{
			[DebuggerStepThrough]
			get
			{
				return this.ufbDefCrcPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.UfbDefCrcPropertyHandler.Instance.SetValue(this, value);
			}
		}
		
		/// <summary>
		/// Handler implementation for UfbDefCrc.
		/// </summary>
		internal sealed class UfbDefCrcPropertyHandler : DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, uint>
		{
			
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private UfbDefCrcPropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.UfbDefCrcDomainPropertyId;
				}
			}
			
			/// <summary>
			/// Gets the property value.
			/// </summary>
			public sealed override uint GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.ufbDefCrcPropertyStorage;
			}
			
			/// <summary>
			/// Sets the property value.
			/// </summary>
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element, uint newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				uint oldValue = this.GetValue(element);
				// No events fire when the new value equals the stored one. For example, writing 0
				// to a fresh block does nothing.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.ufbDefCrcPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// Singleton implementation.
			/// </summary>
			public static readonly UfbDefCrcPropertyHandler Instance = new UfbDefCrcPropertyHandler();
		}
		
		/// <summary>
		/// DomainProperty ID defined in Domain Specific Language
		/// </summary>
		/// <remarks>
		/// Available for cross-references.
		/// </remarks>
		public static readonly global::System.Guid UfbDefCrcDomainPropertyId = new global::System.Guid(0x729f03d1, 0xa433, 0x4395, 0xbb, 0x69, 0xc7, 0x76, 0x98, 0xcf, 0xb4, 0xf8);
		#endregion
	
		#region ufbDefCrcPropertyStorage
	
		/// <summary>
		/// Storage for the UfbDefCrc property.
		/// </summary>
		private uint ufbDefCrcPropertyStorage;
	
		#endregion
				
			#region LibraryName
			
		/// <summary>
		/// Calculated. GetLibraryNameValue returns an empty string unless the block has a library
		/// Guid and a resolver can be reached.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryName.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryName.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryName.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("524d7978-cd6e-4cf9-86c4-29dd51de8ee2")]
		public string LibraryName
		{
			[DebuggerStepThrough]
			get
			{
				return ((global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, string>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryNamePropertyHandler.Instance).GetValue(this);
			}
		}
		
		/// <summary>
		/// Handler implementation for LibraryName
		/// </summary>
		internal sealed class LibraryNamePropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, string>
		{
			
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private LibraryNamePropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryNameDomainPropertyId;
				}
			}
			
			public sealed override global::System.String GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element)
			{
				if (element == null) throw new ArgumentNullException("element");
				// Delegates to the element on every read, so the result follows the current
				// LibraryGuid and resolver rather than any stored value.
				return element.GetLibraryNameValue();
			}
			
			/// <summary>
			/// Singleton implementation.
			/// </summary>
			public static readonly LibraryNamePropertyHandler Instance = new LibraryNamePropertyHandler();
		}
		
		/// <summary>
		/// DomainProperty ID defined in Domain Specific Language
		/// </summary>
		/// <remarks>
		/// Available for cross-references.
		/// </remarks>
		public static readonly global::System.Guid LibraryNameDomainPropertyId = new global::System.Guid(0x524d7978, 0xcd6e, 0x4cf9, 0x86, 0xc4, 0x29, 0xdd, 0x51, 0xde, 0x8e, 0xe2);
				#endregion
				
			#region LibraryVersion
			
		/// <summary>
		/// Calculated like LibraryName, through GetLibraryVersionValue, with an empty string as the
		/// fallback.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryVersion.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryVersion.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryVersion.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("cfd897c5-938f-41fe-b1ef-d4a405478e68")]
		public string LibraryVersion
		{
			[DebuggerStepThrough]
			get
			{
				return ((global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, string>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryVersionPropertyHandler.Instance).GetValue(this);
			}
		}
		
		/// <summary>
		/// Handler implementation for LibraryVersion
		/// </summary>
		internal sealed class LibraryVersionPropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, string>
		{
			
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private LibraryVersionPropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryVersionDomainPropertyId;
				}
			}
			
			public sealed override global::System.String GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.GetLibraryVersionValue();
			}
			
			/// <summary>
			/// Singleton implementation.
			/// </summary>
			public static readonly LibraryVersionPropertyHandler Instance = new LibraryVersionPropertyHandler();
		}
		
		/// <summary>
		/// DomainProperty ID defined in Domain Specific Language
		/// </summary>
		/// <remarks>
		/// Available for cross-references.
		/// </remarks>
		public static readonly global::System.Guid LibraryVersionDomainPropertyId = new global::System.Guid(0xcfd897c5, 0x938f, 0x41fe, 0xb1, 0xef, 0xd4, 0xa4, 0x05, 0x47, 0x8e, 0x68);
				#endregion
				
			#region LibraryDebug
			
		/// <summary>
		/// Calculated through GetLibraryDebugValue. Unlike the string properties, its fallback is
		/// true rather than an empty or false value.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryDebug.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryDebug.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryDebug.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("510ec337-08e8-482e-a5db-c5ab45d6ebee")]
		public bool LibraryDebug
		{
			[DebuggerStepThrough]
			get
			{
				return ((global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, bool>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryDebugPropertyHandler.Instance).GetValue(this);
			}
		}
		
		/// <summary>
		/// Handler implementation for LibraryDebug
		/// </summary>
		internal sealed class LibraryDebugPropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, bool>
		{
			
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private LibraryDebugPropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryDebugDomainPropertyId;
				}
			}
			
			public sealed override global::System.Boolean GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.GetLibraryDebugValue();
			}
			
			/// <summary>
			/// Singleton implementation.
			/// </summary>
			public static readonly LibraryDebugPropertyHandler Instance = new LibraryDebugPropertyHandler();
		}
		
		/// <summary>
		/// DomainProperty ID defined in Domain Specific Language
		/// </summary>
		/// <remarks>
		/// Available for cross-references.
		/// </remarks>
		public static readonly global::System.Guid LibraryDebugDomainPropertyId = new global::System.Guid(0x510ec337, 0x08e8, 0x482e, 0xa5, 0xdb, 0xc5, 0xab, 0x45, 0xd6, 0xeb, 0xee);
				#endregion
				
			#region IsFromLibrary
			
		/// <summary>
		/// Hidden and calculated. It is true exactly when LibraryGuid is not Guid.Empty.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/IsFromLibrary.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/IsFromLibrary.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("854d6d21-3f06-423a-98c8-97d5b252dfde")]
		public bool IsFromLibrary
		{
			[DebuggerStepThrough]
			get
			{
				return ((global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, bool>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.IsFromLibraryPropertyHandler.Instance).GetValue(this);
			}
		}
		
		/// <summary>
		/// Handler implementation for IsFromLibrary
		/// </summary>
		internal sealed class IsFromLibraryPropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, bool>
		{
			
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private IsFromLibraryPropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.IsFromLibraryDomainPropertyId;
				}
			}
			
			public sealed override global::System.Boolean GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.GetIsFromLibraryValue();
			}
			
			/// <summary>
			/// Singleton implementation.
			/// </summary>
			public static readonly IsFromLibraryPropertyHandler Instance = new IsFromLibraryPropertyHandler();
		}
		
		/// <summary>
		/// DomainProperty ID defined in Domain Specific Language
		/// </summary>
		/// <remarks>
		/// Available for cross-references.
		/// </remarks>
		public static readonly global::System.Guid IsFromLibraryDomainPropertyId = new global::System.Guid(0x854d6d21, 0x3f06, 0x423a, 0x98, 0xc8, 0x97, 0xd5, 0xb2, 0x52, 0xdf, 0xde);
				#endregion
				
			#region LibraryCompany
			
		/// <summary>
		/// Calculated through GetLibraryCompanyValue, with an empty string as the fallback.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryCompany.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryCompany.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock/LibraryCompany.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::System.ComponentModel.ReadOnly(true)]
		[global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("b0ccdae2-113f-4afc-a799-fe00cedc2463")]
		public string LibraryCompany
		{
			[DebuggerStepThrough]
			get
			{
				return ((global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, string>)global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryCompanyPropertyHandler.Instance).GetValue(this);
			}
		}
		
		/// <summary>
		/// Handler implementation for LibraryCompany
		/// </summary>
		internal sealed class LibraryCompanyPropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase, string>
		{
			
			/// <summary>
			/// Private constructor for singleton pattern.
			/// </summary>
			private LibraryCompanyPropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.LibraryCompanyDomainPropertyId;
				}
			}
			
			public sealed override global::System.String GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.GetLibraryCompanyValue();
			}
			
			/// <summary>
			/// Singleton implementation.
			/// </summary>
			public static readonly LibraryCompanyPropertyHandler Instance = new LibraryCompanyPropertyHandler();
		}
		
		/// <summary>
		/// DomainProperty ID defined in Domain Specific Language
		/// </summary>
		/// <remarks>
		/// Available for cross-references.
		/// </remarks>
		public static readonly global::System.Guid LibraryCompanyDomainPropertyId = new global::System.Guid(0xb0ccdae2, 0x113f, 0x4afc, 0xa7, 0x99, 0xfe, 0x00, 0xce, 0xdc, 0x24, 0x63);
				#endregion
		
		#endregion
	
		#region Domain Roles
	
			#region InPorts
			/// <summary>
			/// Provides access to the roleplayer of InPorts for this instance.
			/// </summary>
			public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort> InPorts
			{
				[DebuggerStepThrough]
				get
				{
					// Returns a live collection over the links of UserFunctionBlockHasInPorts in
					// which this block plays the user-function-block role. Adding an element to it
					// creates a link, which is how MergeRelate attaches dropped in-ports.
					return base.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId);
				}
			}
			#endregion
			#region OutPorts
			/// <summary>
			/// Provides access to the roleplayer of OutPorts for this instance.
			/// </summary>
			public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort> OutPorts
			{
				[DebuggerStepThrough]
				get
				{
					// Same pattern as InPorts, over the UserFunctionBlockHasOutPorts relationship.
					return base.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId);
				}
			}
			#endregion
			#region ParameterPorts
			/// <summary>
			/// Provides access to the roleplayer of ParameterPorts for this instance.
			/// </summary>
			public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort> ParameterPorts
			{
				[DebuggerStepThrough]
				get
				{
					// Backed by the UserFunctionBlockHasParamPorts relationship. Both
					// AddParameterPort and MergeRelate add elements through this collection.
					return base.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId);
				}
			}
			#endregion
			#region Network
			/// <summary>
			/// Gets or sets the Network that holds this user function block.
			/// </summary>
			public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network Network
			{
				[DebuggerStepThrough]
				get
				{
					// The as cast yields null when no NetworkHasUserFunctionBlocks link exists.
					// The Get...Value methods check for that null before going further.
					return DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks.UserFunctionBlockDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network;
				}
				[DebuggerStepThrough]
				set
				{
					// Sets the single Network this block plays the role in, through the
					// NetworkHasUserFunctionBlocks relationship.
					DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasUserFunctionBlocks.UserFunctionBlockDomainRoleId, value);
				}
			}
			#endregion
		#endregion
	
		#region Overrides
	
			#region IsLibraryGuidEmpty
		/// <summary>
		/// True while LibraryGuid equals Guid.Empty. This is the default for a new block until a
		/// library Guid is assigned.
		/// </summary>
		public bool IsLibraryGuidEmpty
		{
			get
			{
				bool retVal = true;
	
				var _ = this.LibraryGuid;
	
				if (this.LibraryGuid != Guid.Empty)
				{
					retVal = false;
				}
	
				return retVal;
			}
		}
			#endregion
			
			#region LibraryDetails_UfbInstanceName
		/// <summary>
		/// Plain field rather than a domain property, so changes to it bypass store transactions
		/// and change events. When non-empty, it takes priority over the resolver in
		/// GetUserFunctionNameValue.
		/// </summary>
		private string mLibraryDetails_UfbInstanceName = null;
		/// <summary>
		/// The name for a UserFunctionBlock instance used in the Library details panel
		/// </summary>
		public string LibraryDetails_UfbInstanceName
		{
			get
			{
				return this.mLibraryDetails_UfbInstanceName;
			}
			set
			{
				this.mLibraryDetails_UfbInstanceName = value;
			}
		}
	
			#endregion
	
			#region LibraryDetails_UfbIconBackgroundColor
		/// <summary>
		/// Plain field that defaults to Color.Empty, the default value of the Color struct. Like
		/// the instance name, it is not tracked by the store.
		/// </summary>
		private System.Drawing.Color mLibraryDetails_UfbIconBackgroundColor;
		/// <summary>
		/// The background color of the UserFunctionBlock icon for the Library details panel
		/// </summary>
		public System.Drawing.Color LibraryDetails_UfbIconBackgroundColor
		{
			get
			{
				return this.mLibraryDetails_UfbIconBackgroundColor;
			}
			set
			{
				this.mLibraryDetails_UfbIconBackgroundColor = value;
			}
		}
	
			#endregion
	
			#region private string mUpdateUserFunctionName = "safeUserFB"
		/// <summary>
		/// Holds the last computed user function name. It is returned as-is whenever recomputation
		/// is skipped, so it keeps this initial text until a computation succeeds.
		/// </summary>
		private string mUpdateUserFunctionName = "safeUserFB";
			#endregion
			#region public string GetUserFunctionNameValue()
		/// <summary>
		/// Implements getter for derived property UserFunctionName.
		/// </summary>
		public string GetUserFunctionNameValue()
		{
			// Recomputes only outside undo, redo, rollback and serialization transactions, and
			// only when both the Network and its SafetyApplication exist. Otherwise the cached
			// name from the previous successful read is returned.
			if (
				!this.Store.InUndoRedoOrRollback
				&&
				!this.Store.InSerializationTransaction
				&&
				this.Network != null
				&&
				this.Network.SafetyApplication != null
			)
			{
				// A non-empty instance name from the library details panel wins over the resolver
				// and is copied into the cache.
				if (!string.IsNullOrEmpty(this.mLibraryDetails_UfbInstanceName))
				{
					this.mUpdateUserFunctionName = this.mLibraryDetails_UfbInstanceName;
				}
				else if (this.Network.SafetyApplication.UserFunctionBlockResolver != null)
				{
					// Falls back to the application's own LibraryGuid when the block has none. For
					// example, a block with an empty LibraryGuid in an application whose
					// LibraryGuid is G is resolved with (SchematicGuid, G).
					Guid libraryGuid = this.IsLibraryGuidEmpty ?
							this.Network.SafetyApplication.LibraryGuid : this.LibraryGuid;
	
					// If the resolver is null and no instance name is set, neither branch runs and
					// the cached name stays unchanged.
					this.mUpdateUserFunctionName = this.Network.SafetyApplication.UserFunctionBlockResolver.ToString(this.SchematicGuid, libraryGuid);
				}
			}
	
			return this.mUpdateUserFunctionName;
		}
			#endregion
			#region public override string GetDisplayOrderOfExecutionValue()
		/// <summary>
		/// Implements getter for derived property DisplayOrderOfExecution.
		/// </summary>
		public override string GetDisplayOrderOfExecutionValue()
		{
	
			// OrderOfExecutionRange is a pair whose Item1 and Item2 are formatted here. For
			// example, (3,3) gives "3", (3,7) gives "3-7", and a null range gives "1".
			if (this.OrderOfExecutionRange != null)
			{
				if (this.OrderOfExecutionRange.Item1 == this.OrderOfExecutionRange.Item2)
				{
					return this.OrderOfExecutionRange.Item1.ToString();
				}
				else
				{
					return this.OrderOfExecutionRange.Item1.ToString()
						+ "-" +
						this.OrderOfExecutionRange.Item2.ToString();
				}
			}
				return "1";
		}
			#endregion
			#region public bool GetIsFromLibraryValue()
		/// <summary>
		/// Implements getter for derived property IsFromLibrary.
		/// </summary>
		public bool GetIsFromLibraryValue()
		{
			// Simply negates IsLibraryGuidEmpty, so it never consults the resolver.
			return !this.IsLibraryGuidEmpty;
		}
			#endregion
			#region public string GetLibraryCompanyValue()
		/// <summary>
		/// Implements getter for derived property LibraryCompany.
		/// </summary>
		public string GetLibraryCompanyValue()
		{
			// The empty string is the result unless every check below passes.
			string retVal = string.Empty;
	
			var _ = this.LibraryGuid;
	
			// The && checks short-circuit from left to right, so each later member access runs
			// only after the earlier null checks pass. Unlike the user function name, there is no
			// fallback to the application's LibraryGuid: a block without its own Guid always gets
			// the empty string.
			if (this.LibraryGuid != Guid.Empty && this.Network != null && this.Network.SafetyApplication != null && this.Network.SafetyApplication.UserFunctionBlockResolver != null)
			{
				retVal = this.Network.SafetyApplication.UserFunctionBlockResolver.ToLibraryCompany(this.LibraryGuid);
			}
	
			return retVal;
		}
			#endregion
			#region public string GetLibraryNameValue()
		/// <summary>
		/// Implements getter for derived property LibraryName.
		/// </summary>
		public string GetLibraryNameValue()
		{
			string retVal = string.Empty;
	
			var _ = this.LibraryGuid;
	
			// Same guard and result as the company lookup, but it asks the resolver for the
			// library name.
			if (this.LibraryGuid != Guid.Empty && this.Network != null && this.Network.SafetyApplication != null && this.Network.SafetyApplication.UserFunctionBlockResolver != null)
			{
				retVal = this.Network.SafetyApplication.UserFunctionBlockResolver.ToLibraryName(this.LibraryGuid);
			}
	
			return retVal;
		}
			#endregion
			#region public string GetLibraryVersionValue()
		/// <summary>
		/// Implements getter for derived property LibraryVersion.
		/// </summary>
		public string GetLibraryVersionValue()
		{
			string retVal = string.Empty;
	
			var _ = this.LibraryGuid;
	
			// Same guard as the other library lookups. The resolver supplies the version string
			// only when the block has its own non-empty LibraryGuid.
			if (this.LibraryGuid != Guid.Empty && this.Network != null && this.Network.SafetyApplication != null && this.Network.SafetyApplication.UserFunctionBlockResolver != null)
			{
				retVal = this.Network.SafetyApplication.UserFunctionBlockResolver.ToLibraryVersion(this.LibraryGuid);
			}
	
			return retVal;
		}
			#endregion
			#region public bool GetLibraryDebugValue()
		/// <summary>
		/// Implements getter for derived property LibraryDebug.
		/// </summary>
		public bool GetLibraryDebugValue()
		{
			// Defaults to true, so a block that is not from a library, or that cannot reach a
			// resolver, reports true.
			bool retVal = true;
	
			var _ = this.LibraryGuid;
	
			if (this.LibraryGuid != Guid.Empty && this.Network != null && this.Network.SafetyApplication != null && this.Network.SafetyApplication.UserFunctionBlockResolver != null)
			{
				retVal = this.Network.SafetyApplication.UserFunctionBlockResolver.ToLibraryDebug(this.LibraryGuid);
			}
	
			return retVal;
		}
			#endregion
			#region public MetaInPort AddInPort(InPort inp, int portNum, string portName)
		/// <summary>
		/// Creates a new MetaInPort in this element's Store, which must happen inside a store
		/// transaction. The element is returned without being added to any collection here, so the
		/// caller decides where it goes. The source port's FunctionBlockBase must be non-null, or
		/// reading its Id throws.
		/// </summary>
		public MetaInPort AddInPort(InPort inp, int portNum, string portName)
		{
			MetaInPort mip = new MetaInPort(Store);
	
			// Name and PortName both receive the same portName text.
			mip.Name = portName;
			mip.PortName = portName;
			mip.PortNum = portNum;
			mip.VarId = inp.VarId;
			// The schematic ids record which port, and which function block, the copy was taken
			// from.
			mip.SchematicPortId = inp.Id;
			mip.SchematicFunctionblockId = inp.FunctionBlockBase.Id;
	
			// A direct port usage takes precedence: the first usage's variable supplies the id. If
			// there is none, the first global variable reference is resolved instead. If neither
			// exists, SchematicVarId is left at its default.
			if (inp.FbPortUsages.Any())
			{
				mip.SchematicVarId = inp.FbPortUsages[0].Variable.Id;
			}
			else if (inp.FbPortGlobalVariableReferences.Any() && inp.SafetyApplication != null && inp.SafetyApplication.GlobalVariableReferenceResolver != null)
			{
				// Resolves only the first global reference into a variable object. Any further
				// references are ignored.
				var needVariable = inp.SafetyApplication.GlobalVariableReferenceResolver.Resolve<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable>(inp.FbPortGlobalVariableReferences.First());
	
				// A reference that does not resolve leaves SchematicVarId unset instead of
				// failing.
				if (needVariable != null)
				{
					mip.SchematicVarId = needVariable.Id;
				}
			}
	
			mip.Filter = inp.Filter;
	
			mip.PortDataType = inp.PortDataType;
	
			mip.MaxDeviation = inp.MaxDeviation;
	
			return mip;
		}
			#endregion
			#region public MetaOutPort AddOutPort(OutPort outp, int portNum, string portName)
		/// <summary>
		/// Same copy pattern as AddInPort, but with no variable lookup. It also carries ObjectIndex
		/// and both replacement values across. The result is likewise returned unattached.
		/// </summary>
		public MetaOutPort AddOutPort(OutPort outp, int portNum, string portName)
		{
			MetaOutPort mip = new MetaOutPort(Store);
			mip.Name = portName;
			mip.PortName = portName;
			mip.PortNum = portNum;
			mip.ObjectIndex = outp.ObjectIndex;
			mip.VarId = outp.VarId;
			mip.SchematicPortId = outp.Id;
			mip.SchematicFunctionblockId = outp.FunctionBlockBase.Id;
			mip.Filter = outp.Filter;
			mip.PortDataType = outp.PortDataType;
			mip.ReplacementValue = outp.ReplacementValue;
			mip.ReplacementValueGroupNotInRun = outp.ReplacementValueGroupNotInRun;
			return mip;
		}
			#endregion
			#region public void AddParameterPort(ParameterPort paramp, int portNum, string name, string portName)
		/// <summary>
		/// Takes the UseInUserFb flag from the source port itself and forwards to the full
		/// overload.
		/// </summary>
		public void AddParameterPort(ParameterPort paramp, int portNum, string name, string portName)
		{
			this.AddParameterPort(paramp, portNum, name, portName, paramp.UseInUserFb);
		}
			#endregion
			#region public void AddParameterPort(ParameterPort paramp, int portNum, string name, string portName, bool useInUserFb)
		/// <summary>
		/// Unlike AddInPort and AddOutPort, this adds the new MetaParameterPort to this block's
		/// ParameterPorts and returns nothing. Name and PortName come from separate arguments,
		/// while UserFbPortName repeats portName.
		/// </summary>
		public void AddParameterPort(ParameterPort paramp, int portNum, string name, string portName, bool useInUserFb)
		{
			MetaParameterPort mip = new MetaParameterPort(Store);
			mip.Name = name;
			mip.PortName = portName;
			mip.PortNum = portNum;
			mip.SchematicPortId = paramp.Id;
			mip.SchematicFunctionblockId = paramp.FunctionBlockBase.Id;
			// A null or empty Timing becomes "0". For example, "" gives "0" and "250" stays "250".
			mip.Timing = string.IsNullOrEmpty(paramp.Timing) ? "0" : paramp.Timing;
			mip.IsIcon = false;
			mip.UseInUserFb = useInUserFb;
			mip.UserFbPortName = portName;
			mip.Notes = paramp.Notes;
	
			this.ParameterPorts.Add(mip);
		}
			#endregion
			
			#region protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		/// <summary>
		/// Returns whether the element can play a specified domain role in a merge relationship when using a binary merger.
		/// </summary>
		/// <param name="rootElement">The prototype element that identifies the stable characteristic of the element group.</param>
		/// <param name="elementGroupPrototype">The element group that defines the prototype elements in the model.</param>
		/// <returns>true if merge can be supported</returns>
		protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			// A null prototype throws, while a null rootElement skips the port checks and defers
			// to the base class.
			if (elementGroupPrototype == null)
				throw new ArgumentNullException("elementGroupPrototype");
			if (rootElement != null)
			{
				// The domain class is looked up by id in the partition's data directory.
				// IsDerivedFrom is true for the class itself and its subclasses, so subclasses of
				// each port type are accepted too.
				DomainClassInfo rootElementClass = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				if (rootElementClass.IsDerivedFrom(InPort.DomainClassId))
					return true;
				if (rootElementClass.IsDerivedFrom(OutPort.DomainClassId))
					return true;
				if (rootElementClass.IsDerivedFrom(ParameterPort.DomainClassId))
					return true;
			}
			return base.CanMerge(rootElement, elementGroupPrototype);
		}
			#endregion
	
			#region protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		/// <summary>
		/// Establish a relationship with the target element.
		/// </summary>
		/// <param name="sourceElement">Element identified as a merge source by CanMerge.</param>
		/// <param name="elementGroup">The element group that identifies the source element.</param>
		protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
			if (sourceElement == null)
				throw new ArgumentNullException("sourceElement");
			// Types are tried in the order in-port, out-port, parameter port. The first match is
			// linked through its role collection and the method returns, so base.MergeRelate never
			// sees a port.
			InPort sourceElementAsInPort = sourceElement as InPort;
			if (sourceElementAsInPort != null)
			{
				this.InPorts.Add(sourceElementAsInPort);
				return;
			}
			OutPort sourceElementAsOutPort = sourceElement as OutPort;
			if (sourceElementAsOutPort != null)
			{
				this.OutPorts.Add(sourceElementAsOutPort);
				return;
			}
			ParameterPort sourceElementAsParameterPort = sourceElement as ParameterPort;
			if (sourceElementAsParameterPort != null)
			{
				this.ParameterPorts.Add(sourceElementAsParameterPort);
				return;
			}
	
			// An ExtensionElement is left unlinked when the top-level transaction's context info
			// contains this key. Any other extension element, and every other non-port type, goes
			// to the base implementation.
			if (sourceElement is ExtensionElement && sourceElement.Store.TransactionManager.CurrentTransaction.TopLevelTransaction.Context.ContextInfo.ContainsKey("{9DAFD42A-DC0E-4d78-8C3F-8266B2CF8B33}"))
			{
				return;
			}
	
			base.MergeRelate(sourceElement, elementGroup);
		}
			#endregion
	
			#region protected override void MergeDisconnect(ModelElement sourceElement)
		/// <summary>
		/// Remove a relationship with the target element. Override MergeDisconnect to remove
		/// any relationships that were added by MergeRelate.
		/// </summary>
		/// <param name="sourceElement">Element identified as a merge source by CanMerge.</param>
		protected override void MergeDisconnect(ModelElement sourceElement)
		{
			if (sourceElement == null)
				throw new ArgumentNullException("sourceElement");
			// Mirrors MergeRelate, dispatching on the same three port types in the same order.
			InPort sourceElementAsInPort = sourceElement as InPort;
			if (sourceElementAsInPort != null)
			{
				// GetLinks can return more than one link between this block and the port, so every
				// one of them is deleted.
				foreach (UserFunctionBlockHasInPorts link in UserFunctionBlockHasInPorts.GetLinks((global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)this, sourceElementAsInPort))
				{
					// Passing both role ids to Delete stops the deletion from propagating through
					// either role. Only the link is removed, and both the block and the port
					// remain in the model.
					link.Delete( UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId , UserFunctionBlockHasInPorts.InPortDomainRoleId  );
				}
				return;
			}
			OutPort sourceElementAsOutPort = sourceElement as OutPort;
			if (sourceElementAsOutPort != null)
			{
				foreach (UserFunctionBlockHasOutPorts link in UserFunctionBlockHasOutPorts.GetLinks((global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)this, sourceElementAsOutPort))
				{
					link.Delete( UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId , UserFunctionBlockHasOutPorts.OutPortDomainRoleId  );
				}
				return;
			}
			ParameterPort sourceElementAsParameterPort = sourceElement as ParameterPort;
			if (sourceElementAsParameterPort != null)
			{
				foreach (UserFunctionBlockHasParamPorts link in UserFunctionBlockHasParamPorts.GetLinks((global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)this, sourceElementAsParameterPort))
				{
					link.Delete( UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId , UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId  );
				}
				return;
			}
			// Anything that is not one of the three port types falls through to the base
			// implementation.
			base.MergeDisconnect(sourceElement);
		}
	
			#endregion
	
		#endregion
	}
	
}
