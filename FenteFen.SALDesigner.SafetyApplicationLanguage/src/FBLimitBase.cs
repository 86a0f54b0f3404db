using System;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FB_Limit

	#region FBLimitBase class

	/// <summary>
	/// Defines abstract base class FBLimitBase.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("72b29ff0-9372-4cab-8f3a-fdbc15d521c2")]
	public abstract class FBLimitBase : AnalogFunctionBlock
	{
		#region Methods for calculated properties

		/// <summary>
		/// Gets the backing field of the OutValue_01 property of class FB_Limit.
		/// </summary>
		public bool GetOutValue_01Value()
		{
			// OutValue_01 comes from the port with ObjectIndex 1. A missing port yields false, and
			// if several ports share the index, the first one wins.
			OutPort port = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);

			// no out port means no value.
			return port != null && port.OutValue;
		}

		/// <summary>
		/// Gets the backing field of the OutValue_23 property of class FB_Limit.
		/// </summary>
		public bool GetOutValue_23Value()
		{
			// OutValue_23 comes from the port with ObjectIndex 2, not 23. A missing port yields
			// false.
			OutPort port = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 2);

			// no out port means no value.
			return port != null && port.OutValue;
		}

		/// <summary>
		/// Gets the backing field of the OutValue_45 property of class FB_Limit.
		/// </summary>
		public bool GetOutValue_45Value()
		{
			// OutValue_45 comes from the port with ObjectIndex 3. The numbers in the property
			// names do not match the port indexes, so keep this mapping when renaming.
			OutPort port = this.OutPorts.FirstOrDefault(p => p.ObjectIndex == 3);

			// no out port means no value.
			return port != null && port.OutValue;
		}
		#endregion

		#region Constructor, domain properties

		/// <summary>
		/// FB_Limit domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x72b29ff0, 0x9372, 0x4cab, 0x8f, 0x3a, 0xfd, 0xbc, 0x15, 0xd5, 0x21, 0xc2);

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition">Partition where instance should be created.</param>
		/// <param name="propertyAssignments">New element property assignments.</param>
		protected FBLimitBase(Partition partition, params PropertyAssignment[] propertyAssignments)
			: 
			base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// OutValue_01 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_01DomainPropertyId = new Guid(0xa783589d, 0x663e, 0x461c, 0xab, 0x10, 0xd8, 0x32, 0x4e, 0xe0, 0x4d, 0xcb);

		/// <summary>
		/// Gets the value of the OutValue_01 domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit/OutValue_01.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit/OutValue_01.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("a783589d-663e-461c-ab10-d8324ee04dcb")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		public bool OutValue_01
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Calculated: read from the port with ObjectIndex 1 on each get, with no storage
				// or setter.
				return OutValue_01PropertyHandler.Instance.GetValue(this);
			}
		}
		/// <summary>
		/// OutValue_23 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_23DomainPropertyId = new Guid(0xf411e2b2, 0x6cdc, 0x4dcf, 0x87, 0x02, 0x15, 0xac, 0x21, 0xa0, 0x29, 0xaf);

		/// <summary>
		/// Gets the value of the OutValue_23 domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit/OutValue_23.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit/OutValue_23.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("f411e2b2-6cdc-4dcf-8702-15ac21a029af")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		public bool OutValue_23
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Calculated from the port with ObjectIndex 2.
				return OutValue_23PropertyHandler.Instance.GetValue(this);
			}
		}
		/// <summary>
		/// OutValue_45 domain property Id.
		/// </summary>
		public static readonly Guid OutValue_45DomainPropertyId = new Guid(0xd10dfa8c, 0xcc73, 0x4496, 0x9c, 0x8f, 0x23, 0x61, 0xed, 0x5e, 0x3a, 0x47);

		/// <summary>
		/// Gets the value of the OutValue_45 domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit/OutValue_45.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimit/OutValue_45.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("d10dfa8c-cc73-4496-9c8f-2361ed5e3a47")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[DomainPropertyAttribute(Kind = DomainPropertyKind.Calculated)]
		public bool OutValue_45
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Calculated from the port with ObjectIndex 3.
				return OutValue_45PropertyHandler.Instance.GetValue(this);
			}
		}
		#endregion

		#region Property storage and handler for custom properties whose value is stored in a different way

		#region OutValue_01

		#region class OutValue_01PropertyHandler

		/// <summary>
		/// OutValue_01 domain property code.
		/// </summary>
		internal sealed class OutValue_01PropertyHandler : CalculatedPropertyValueHandler<FBLimitBase, bool>
		{
			private OutValue_01PropertyHandler()
			{
			}

			/// <summary>
			/// OutValue_01 domain property value handler instance.
			/// </summary>
			public static readonly OutValue_01PropertyHandler Instance = new OutValue_01PropertyHandler();

			public sealed override System.Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return OutValue_01DomainPropertyId;
				}
			}

			#region Value accessor

			/// <summary>
			/// Gets the value of a OutValue_01 domain property instance.
			/// </summary>
			/// <param name="element">Element to get property value from.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(FBLimitBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}

				// Forwards to GetOutValue_01Value; a missing port gives false rather than an
				// exception.
				return element.GetOutValue_01Value();
			}

			#endregion
		}

		#endregion

		#endregion

		#region OutValue_23

		#region class OutValue_23PropertyHandler

		/// <summary>
		/// OutValue_23 domain property code.
		/// </summary>
		internal sealed class OutValue_23PropertyHandler : CalculatedPropertyValueHandler<FBLimitBase, bool>
		{
			private OutValue_23PropertyHandler()
			{
			}

			/// <summary>
			/// OutValue_23 domain property value handler instance.
			/// </summary>
			public static readonly OutValue_23PropertyHandler Instance = new OutValue_23PropertyHandler();

			public sealed override System.Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return OutValue_23DomainPropertyId;
				}
			}

			#region Value accessor

			/// <summary>
			/// Gets the value of a OutValue_23 domain property instance.
			/// </summary>
			/// <param name="element">Element to get property value from.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(FBLimitBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}

				// Forwards to GetOutValue_23Value; a missing port gives false.
				return element.GetOutValue_23Value();
			}

			#endregion
		}

		#endregion

		#endregion

		#region OutValue_45

		#region class OutValue_45PropertyHandler

		/// <summary>
		/// OutValue_45 domain property code.
		/// </summary>
		internal sealed class OutValue_45PropertyHandler : CalculatedPropertyValueHandler<FBLimitBase, bool>
		{
			private OutValue_45PropertyHandler()
			{
			}

			/// <summary>
			/// OutValue_45 domain property value handler instance.
			/// </summary>
			public static readonly OutValue_45PropertyHandler Instance = new OutValue_45PropertyHandler();

			public sealed override System.Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					return OutValue_45DomainPropertyId;
				}
			}

			#region Value accessor

			/// <summary>
			/// Gets the value of a OutValue_45 domain property instance.
			/// </summary>
			/// <param name="element">Element to get property value from.</param>
			/// <returns>Property value.</returns>
			public sealed override bool GetValue(FBLimitBase element)
			{
				if (element == null)
				{
					throw new ArgumentNullException("element");
				}

				// Forwards to GetOutValue_45Value; a missing port gives false.
				return element.GetOutValue_45Value();
			}

			#endregion
		}

		#endregion

		#endregion

		#endregion
	}

	#endregion

	#endregion
}
