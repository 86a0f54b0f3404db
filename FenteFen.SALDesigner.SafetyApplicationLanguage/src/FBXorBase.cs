using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using System;
using System.ComponentModel;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBXorBase
	/// <summary>
	/// Represents the generated code class for domain class FBXor.
	/// </summary>
	// Mark class as CLS compliant (it is by default).
	[CLSCompliant(true)]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("ca874d03-daec-4d62-9007-4c0315fd9364")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	public abstract class FBXorBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock
	{
		#region Constructor
		/// <summary>
		/// FBXor domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where instance will be stored.</param>
		/// <param name="propertyAssignments">PropertyAssignment array that contains property-value pairs that will be used to initialize property values during element creation.</param>
		protected FBXorBase(Partition partition, PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion

		/// <summary>
		/// Method to get property value for 'OutValue_01' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_01.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_01.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("475fc404-0fa4-4b24-9611-6b9deb810bcf")]
		public bool OutValue_01
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A calculated domain property has no stored backing value. Reads go through the
				// singleton handler, so the same value is seen whether it is read here or through
				// the store's property API by DomainPropertyId.
				return FBXorBase.OutValue_01PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Method to get property value for 'OutValue_23' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_23.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_23.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("e2a6706b-42af-42b6-97b0-e5140927983c")]
		public bool OutValue_23
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This value is derived from the port with ObjectIndex 9 and is never set, which
				// is why the property is marked ReadOnly and has no setter.
				return FBXorBase.OutValue_23PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Method to get property value for 'OutValue_45' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_45.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_45.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("975164f2-428d-4cc7-a094-5449370c53d5")]
		public bool OutValue_45
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This value is derived from the port with ObjectIndex 10 and is read-only.
				return FBXorBase.OutValue_45PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Method to get property value for 'OutValue_67' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_67.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_67.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("52435b2d-21fb-4b45-9a20-793380f23b1e")]
		public bool OutValue_67
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This value is derived from the port with ObjectIndex 11 and is read-only.
				return FBXorBase.OutValue_67PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Method to get property value for 'OutValue_89' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_89.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_89.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("c765eb65-edae-471c-889d-1fe7be40c3b0")]
		public bool OutValue_89
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This value is derived from the port with ObjectIndex 12 and is read-only.
				return FBXorBase.OutValue_89PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Method to get property value for 'OutValue_1011' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_1011.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_1011.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("49e5a7a0-2141-4792-8987-0a321ce701e9")]
		public bool OutValue_1011
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This value is derived from the port with ObjectIndex 13 and is read-only.
				return FBXorBase.OutValue_1011PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Method to get property value for 'OutValue_1213' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_1213.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_1213.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("f3006e39-4b69-4ef5-a67d-542c38fd4a6e")]
		public bool OutValue_1213
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This value is derived from the port with ObjectIndex 14 and is read-only.
				return FBXorBase.OutValue_1213PropertyHandler.Instance.GetValue(this);
			}
		}

		/// <summary>
		/// Method to get property value for 'OutValue_1415' domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_1415.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor/OutValue_1415.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainProperty(Kind = DomainPropertyKind.Calculated)]
		[DomainObjectId("5fb7099a-ca35-4b40-a77a-8bac9371fc78")]
		public bool OutValue_1415
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This value is derived from the port with ObjectIndex 15 and is read-only.
				return FBXorBase.OutValue_1415PropertyHandler.Instance.GetValue(this);
			}
		}

		#region DomainClassId

		/// <summary>
		///  DomainClass FBXor Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xca874d03, 0xdaec, 0x4d62, 0x90, 0x07, 0x4c, 0x03, 0x15, 0xfd, 0x93, 0x64);
		#endregion

		#region OutValue_01 domain property code

		/// <summary>
		/// OutValue_01 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_01DomainPropertyId = new Guid(0x475fc404, 0x0fa4, 0x4b24, 0x96, 0x11, 0x6b, 0x9d, 0xeb, 0x81, 0x0b, 0xcf);
		
		/// <summary>
		/// Provides calculated property value handling for the OutValue_01 domain property.
		/// </summary>
		internal sealed class OutValue_01PropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase, bool>
		{
			#region Constructor, domain property Id
			
			/// <summary>
			/// Hidden constructor.
			/// </summary>
			private OutValue_01PropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets calculated property identifier handled by this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must return the same Guid as the DomainObjectId on OutValue_01. If the
					// two differ, the store would not match this handler to the property.
					return FBXorBase.OutValue_01DomainPropertyId;
				}
			}

			#endregion
			#region GetValue method

			/// <summary>
			/// Gets calculated property value.
			/// </summary>
			/// <param name="element">FBXor instance for getting property value.</param>
			/// <returns>
			/// Property value.
			/// </returns>
			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase element)
			{
				// A null element is rejected with ArgumentNullException here before the
				// calculation runs. The property getter always passes this, so only direct calls
				// to the handler can reach this branch.
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				// This delegates to the instance calculation, which keeps the port-index lookup in
				// one place and leaves the handler free of any knowledge about ports.
				return element.GetOutValue_01Value();
			}
			#endregion
			#region Singleton

			/// <summary>
			/// Returns singleton instance of the OutValue_01PropertyHandler class.
			/// </summary>
			public static readonly OutValue_01PropertyHandler Instance = new OutValue_01PropertyHandler();
			#endregion
		}
		#endregion
		#region OutValue_23 domain property code

		/// <summary>
		/// OutValue_23 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_23DomainPropertyId = new Guid(0xe2a6706b, 0x42af, 0x42b6, 0x97, 0xb0, 0xe5, 0x14, 0x09, 0x27, 0x98, 0x3c);
		
		/// <summary>
		/// Provides calculated property value handling for the OutValue_23 domain property.
		/// </summary>
		internal sealed class OutValue_23PropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase, bool>
		{
			#region Constructor, domain property Id
			
			/// <summary>
			/// Hidden constructor.
			/// </summary>
			private OutValue_23PropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets calculated property identifier handled by this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must match the DomainObjectId on OutValue_23, or the handler and the
					// property would be disconnected.
					return FBXorBase.OutValue_23DomainPropertyId;
				}
			}

			#endregion
			#region GetValue method

			/// <summary>
			/// Gets calculated property value.
			/// </summary>
			/// <param name="element">FBXor instance for getting property value.</param>
			/// <returns>
			/// Property value.
			/// </returns>
			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase element)
			{
				// Null is rejected before the calculation runs, as in every handler here.
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValue_23Value();
			}
			#endregion
			#region Singleton

			/// <summary>
			/// Returns singleton instance of the OutValue_23PropertyHandler class.
			/// </summary>
			public static readonly OutValue_23PropertyHandler Instance = new OutValue_23PropertyHandler();
			#endregion
		}
		#endregion
		#region OutValue_45 domain property code

		/// <summary>
		/// OutValue_45 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_45DomainPropertyId = new Guid(0x975164f2, 0x428d, 0x4cc7, 0xa0, 0x94, 0x54, 0x49, 0x37, 0x0c, 0x53, 0xd5);
		
		/// <summary>
		/// Provides calculated property value handling for the OutValue_45 domain property.
		/// </summary>
		internal sealed class OutValue_45PropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase, bool>
		{
			#region Constructor, domain property Id
			
			/// <summary>
			/// Hidden constructor.
			/// </summary>
			private OutValue_45PropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets calculated property identifier handled by this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must match the DomainObjectId on OutValue_45.
					return FBXorBase.OutValue_45DomainPropertyId;
				}
			}

			#endregion
			#region GetValue method

			/// <summary>
			/// Gets calculated property value.
			/// </summary>
			/// <param name="element">FBXor instance for getting property value.</param>
			/// <returns>
			/// Property value.
			/// </returns>
			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValue_45Value();
			}
			#endregion
			#region Singleton

			/// <summary>
			/// Returns singleton instance of the OutValue_45PropertyHandler class.
			/// </summary>
			public static readonly OutValue_45PropertyHandler Instance = new OutValue_45PropertyHandler();
			#endregion
		}
		#endregion
		#region OutValue_67 domain property code

		/// <summary>
		/// OutValue_67 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_67DomainPropertyId = new Guid(0x52435b2d, 0x21fb, 0x4b45, 0x9a, 0x20, 0x79, 0x33, 0x80, 0xf2, 0x3b, 0x1e);
		
		/// <summary>
		/// Provides calculated property value handling for the OutValue_67 domain property.
		/// </summary>
		internal sealed class OutValue_67PropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase, bool>
		{
			#region Constructor, domain property Id
			
			/// <summary>
			/// Hidden constructor.
			/// </summary>
			private OutValue_67PropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets calculated property identifier handled by this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must match the DomainObjectId on OutValue_67.
					return FBXorBase.OutValue_67DomainPropertyId;
				}
			}

			#endregion
			#region GetValue method

			/// <summary>
			/// Gets calculated property value.
			/// </summary>
			/// <param name="element">FBXor instance for getting property value.</param>
			/// <returns>
			/// Property value.
			/// </returns>
			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValue_67Value();
			}
			#endregion
			#region Singleton

			/// <summary>
			/// Returns singleton instance of the OutValue_67PropertyHandler class.
			/// </summary>
			public static readonly OutValue_67PropertyHandler Instance = new OutValue_67PropertyHandler();
			#endregion
		}
		#endregion
		#region OutValue_89 domain property code

		/// <summary>
		/// OutValue_89 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_89DomainPropertyId = new Guid(0xc765eb65, 0xedae, 0x471c, 0x88, 0x9d, 0x1f, 0xe7, 0xbe, 0x40, 0xc3, 0xb0);
		
		/// <summary>
		/// Provides calculated property value handling for the OutValue_89 domain property.
		/// </summary>
		internal sealed class OutValue_89PropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase, bool>
		{
			#region Constructor, domain property Id
			
			/// <summary>
			/// Hidden constructor.
			/// </summary>
			private OutValue_89PropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets calculated property identifier handled by this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must match the DomainObjectId on OutValue_89.
					return FBXorBase.OutValue_89DomainPropertyId;
				}
			}

			#endregion
			#region GetValue method

			/// <summary>
			/// Gets calculated property value.
			/// </summary>
			/// <param name="element">FBXor instance for getting property value.</param>
			/// <returns>
			/// Property value.
			/// </returns>
			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValue_89Value();
			}
			#endregion
			#region Singleton

			/// <summary>
			/// Returns singleton instance of the OutValue_89PropertyHandler class.
			/// </summary>
			public static readonly OutValue_89PropertyHandler Instance = new OutValue_89PropertyHandler();
			#endregion
		}
		#endregion
		#region OutValue_1011 domain property code

		/// <summary>
		/// OutValue_1011 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_1011DomainPropertyId = new Guid(0x49e5a7a0, 0x2141, 0x4792, 0x89, 0x87, 0x0a, 0x32, 0x1c, 0xe7, 0x01, 0xe9);
		
		/// <summary>
		/// Provides calculated property value handling for the OutValue_1011 domain property.
		/// </summary>
		internal sealed class OutValue_1011PropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase, bool>
		{
			#region Constructor, domain property Id
			
			/// <summary>
			/// Hidden constructor.
			/// </summary>
			private OutValue_1011PropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets calculated property identifier handled by this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must match the DomainObjectId on OutValue_1011.
					return FBXorBase.OutValue_1011DomainPropertyId;
				}
			}

			#endregion
			#region GetValue method

			/// <summary>
			/// Gets calculated property value.
			/// </summary>
			/// <param name="element">FBXor instance for getting property value.</param>
			/// <returns>
			/// Property value.
			/// </returns>
			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValue_1011Value();
			}
			#endregion
			#region Singleton

			/// <summary>
			/// Returns singleton instance of the OutValue_1011PropertyHandler class.
			/// </summary>
			public static readonly OutValue_1011PropertyHandler Instance = new OutValue_1011PropertyHandler();
			#endregion
		}
		#endregion
		#region OutValue_1213 domain property code

		/// <summary>
		/// OutValue_1213 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_1213DomainPropertyId = new Guid(0xf3006e39, 0x4b69, 0x4ef5, 0xa6, 0x7d, 0x54, 0x2c, 0x38, 0xfd, 0x4a, 0x6e);
		
		/// <summary>
		/// Provides calculated property value handling for the OutValue_1213 domain property.
		/// </summary>
		internal sealed class OutValue_1213PropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase, bool>
		{
			#region Constructor, domain property Id
			
			/// <summary>
			/// Hidden constructor.
			/// </summary>
			private OutValue_1213PropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets calculated property identifier handled by this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must match the DomainObjectId on OutValue_1213.
					return FBXorBase.OutValue_1213DomainPropertyId;
				}
			}

			#endregion
			#region GetValue method

			/// <summary>
			/// Gets calculated property value.
			/// </summary>
			/// <param name="element">FBXor instance for getting property value.</param>
			/// <returns>
			/// Property value.
			/// </returns>
			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValue_1213Value();
			}
			#endregion
			#region Singleton

			/// <summary>
			/// Returns singleton instance of the OutValue_1213PropertyHandler class.
			/// </summary>
			public static readonly OutValue_1213PropertyHandler Instance = new OutValue_1213PropertyHandler();
			#endregion
		}
		#endregion
		#region OutValue_1415 domain property code

		/// <summary>
		/// OutValue_1415 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_1415DomainPropertyId = new Guid(0x5fb7099a, 0xca35, 0x4b40, 0xa7, 0x7a, 0x8b, 0xac, 0x93, 0x71, 0xfc, 0x78);
		
		/// <summary>
		/// Provides calculated property value handling for the OutValue_1415 domain property.
		/// </summary>
		internal sealed class OutValue_1415PropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase, bool>
		{
			#region Constructor, domain property Id
			
			/// <summary>
			/// Hidden constructor.
			/// </summary>
			private OutValue_1415PropertyHandler()
			{
			}
			
			/// <summary>
			/// Gets calculated property identifier handled by this handler.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get
				{
					// This must match the DomainObjectId on OutValue_1415.
					return FBXorBase.OutValue_1415DomainPropertyId;
				}
			}

			#endregion
			#region GetValue method

			/// <summary>
			/// Gets calculated property value.
			/// </summary>
			/// <param name="element">FBXor instance for getting property value.</param>
			/// <returns>
			/// Property value.
			/// </returns>
			public sealed override bool GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}
				return element.GetOutValue_1415Value();
			}
			#endregion
			#region Singleton

			/// <summary>
			/// Returns singleton instance of the OutValue_1415PropertyHandler class.
			/// </summary>
			public static readonly OutValue_1415PropertyHandler Instance = new OutValue_1415PropertyHandler();
			#endregion
		}
		#endregion

		#region Calculations
		/// <summary>
		/// These Get...Value methods are the only place where the calculated outputs are derived.
		/// The handlers and property getters above just forward to them. The result is recomputed
		/// on every read and never stored, so it always reflects the current OutPorts.
		/// </summary>
		public bool GetOutValue_01Value()
		{
      // Reads the first OutPort whose ObjectIndex is 8; OutValue_01 maps to index 8, OutValue_23
      // to 9, and so on up to OutValue_1415 at 15, so each name pair maps to an index that is 8
      // plus half its lower digit. If no port carries index 8, the result is false rather than an
      // exception. If several ports share index 8, only the first in OutPorts order counts, so
      // reordering OutPorts can change the result.
      OutPort first = this.OutPorts.FirstOrDefault((p) => p.ObjectIndex == 8);
      // The null check must stay ahead of the && because && short-circuits; without it, a block
      // with no port at index 8 would throw a NullReferenceException whenever the designer reads
      // this calculated property.
      return null != first && first.OutValue;
		}
		
		public bool GetOutValue_23Value()
		{
			// OutValue_23 is taken from the port with ObjectIndex 9. Its default is false when no
			// such port exists, and when indexes repeat, the earliest matching port in OutPorts
			// wins.
			OutPort first = this.OutPorts.FirstOrDefault((p) => p.ObjectIndex == 9);
			// The null guard turns a missing port into false. Keep it, because the property getter
			// and its handler have no other way to report a missing port.
			return null != first && first.OutValue;
		}
		
		public bool GetOutValue_45Value()
		{
			// OutValue_45 is taken from the port with ObjectIndex 10. Changing this number moves
			// the output onto another port; it does not rename the property.
			OutPort first = this.OutPorts.FirstOrDefault((p) => p.ObjectIndex == 10);
			// A missing port reads as false here as well, so false alone cannot tell an unset port
			// apart from an absent one.
			return null != first && first.OutValue;
		}
		
		public bool GetOutValue_67Value()
		{
			// OutValue_67 is taken from the port with ObjectIndex 11. The same rules apply: the
			// first match wins, and a missing port gives false.
			OutPort first = this.OutPorts.FirstOrDefault((p) => p.ObjectIndex == 11);
			return null != first && first.OutValue;
		}
		
		public bool GetOutValue_89Value()
		{
			// OutValue_89 is taken from the port with ObjectIndex 12.
			OutPort first = this.OutPorts.FirstOrDefault((p) => p.ObjectIndex == 12);
			return null != first && first.OutValue;
		}
		
		public bool GetOutValue_1011Value()
		{
			// OutValue_1011 is taken from the port with ObjectIndex 13.
			OutPort first = this.OutPorts.FirstOrDefault((p) => p.ObjectIndex == 13);
			return null != first && first.OutValue;
		}
		public bool GetOutValue_1213Value()
		{
			// OutValue_1213 is taken from the port with ObjectIndex 14.
			OutPort first = this.OutPorts.FirstOrDefault((p) => p.ObjectIndex == 14);
			return null != first && first.OutValue;
		}
		public bool GetOutValue_1415Value()
		{
			// OutValue_1415 is taken from the port with ObjectIndex 15, the last of the eight
			// consecutive indexes from 8 to 15 that this block reads.
			OutPort first = this.OutPorts.FirstOrDefault((p) => p.ObjectIndex == 15);
			return null != first && first.OutValue;
		}
		#endregion
	}
	#endregion
}
