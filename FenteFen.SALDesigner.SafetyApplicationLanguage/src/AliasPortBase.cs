/*
 * Holds the stored values of an alias port element (sdsId, channelId, FunctionId, ChannelName,
 * HintSdsFile) and its link to an owning PortMapping inside a Visual Studio modeling Store. Each
 * public getter reads its private field directly. Each setter passes the new value to a
 * per-property singleton handler. The handler compares the new value with the current one and,
 * only when they differ, brackets the field write with ValueChanging and ValueChanged so the Store
 * hears of it. PortMapping has no field; it asks the Store for the element across the
 * PortMappingHasAliasPorts relationship.
 */
using System;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainClass AliasPort 
	/// </summary>
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[DomainObjectId("bdcddd13-b86f-4ce2-bcb3-0a2d1fca1283")]
	[CLSCompliant(true)]
	public abstract partial class AliasPortBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement
	{
		#region Fields
		/// <summary>
		/// Read by the sdsId getter and written through sdsIdPropertyHandler; a new element starts
		/// at 0.
		/// </summary>
		private int sdsIdPropertyStorage;
		/// <summary>
		/// Same pattern as sdsId; starts at 0 and is written through channelIdPropertyHandler.
		/// </summary>
		private int channelIdPropertyStorage;
		/// <summary>
		/// Starts as string.Empty rather than null, so HintSdsFile on a fresh element returns an
		/// empty string; null can still be stored later if null is assigned.
		/// </summary>
		private string hintSdsFilePropertyStorage = string.Empty;
		/// <summary>
		/// Also starts as string.Empty, so ChannelName on a fresh element is never null.
		/// </summary>
		private string channelNamePropertyStorage = string.Empty;
		/// <summary>
		/// Starts at 0 and is written only through FunctionIdPropertyHandler's SetValue.
		/// </summary>
		private int functionIdPropertyStorage;
		#endregion // Fields

		#region Domain Properties
		/// <summary>
		/// DomainProperty sdsId 
		/// </summary>
		[DomainObjectId("ef33270f-ea90-4e09-9bbe-3af5139d0431")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/sdsId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/sdsId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public int sdsId
		{
			// DebuggerStepThrough makes the debugger step over this accessor rather than into it.
			[DebuggerStepThrough]
			get
			{
				// Reads the field directly, with no handler call and no change notification.
				return this.sdsIdPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writing through the handler rather than the field means an equal value is
				// ignored and a different one is reported through ValueChanging and ValueChanged;
				// assigning the field here would skip both.
				sdsIdPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// DomainProperty channelId 
		/// </summary>
		[DomainObjectId("715b3572-2904-48c9-91fb-8e30adba991d")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/channelId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/channelId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public int channelId
		{
			[DebuggerStepThrough]
			get
			{
				// Direct field read, like sdsId.
				return this.channelIdPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Same handler route as sdsId, so an unchanged channelId raises nothing.
				channelIdPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// DomainProperty HintSdsFile 
		/// </summary>
		[DomainObjectId("4931e114-2124-44ae-b1f1-b19af5e67674")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/HintSdsFile.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/HintSdsFile.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public string HintSdsFile
		{
			[DebuggerStepThrough]
			get
			{
				// Returns string.Empty on a new element, but can return null once null has been
				// assigned through the setter.
				return this.hintSdsFilePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Null is passed on unchecked; the handler counts a move from string.Empty to null
				// as a change and raises events for it.
				HintSdsFilePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// DomainProperty ChannelName 
		/// </summary>
		[DomainObjectId("5057c556-ab67-4908-ac72-79569c44a2bf")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/ChannelName.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/ChannelName.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public string ChannelName
		{
			[DebuggerStepThrough]
			get
			{
				return this.channelNamePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Routes through ChannelNamePropertyHandler, which compares names by content
				// before writing.
				ChannelNamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// DomainProperty FunctionId 
		/// </summary>
		[DomainObjectId("be816345-56fc-4c2a-8499-3eaa94078d2d")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/FunctionId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort/FunctionId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public int FunctionId
		{
			[DebuggerStepThrough]
			get
			{
				return this.functionIdPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// FunctionId follows the same handler route as the other integer properties.
				FunctionIdPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion // Domain Properties

		#region Domain Roles
		/// <summary>
		/// Gets or sets the PortMapping that owns this alias port.
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping PortMapping
		{
			[DebuggerStepThrough]
			get
			{
				// Finds the element linked to this one where this plays the AliasPort role of
				// PortMappingHasAliasPorts; the as cast yields null when that result is null or is
				// not a PortMapping.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.AliasPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping;
			}
			[DebuggerStepThrough]
			set
			{
				// Sets the link through the same relationship role, so ownership lives in a link
				// element in the Store rather than in a field of this class.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingHasAliasPorts.AliasPortDomainRoleId, value);
			}
		}
		#endregion // Domain Roles

		#region Constructor, domain class Id
		/// <summary>
		/// AliasPortBase domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xBDCDDD13, 0xB86F, 0x4CE2, 0xBC, 0xB3, 0x0A, 0x2D, 0x1F, 0xCA, 0x12, 0x83);
		/// <summary>
		/// Initializes a new instance of <see cref="AliasPortBase"/>.
		/// </summary>
		/// <param name="partition">Partition where the instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties qualified by domain role name to initialize.</param>
		protected AliasPortBase(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion // Constructor, domain class Id

		#region Property handlers
		#region sdsIdPropertyHandler
		/// <summary>
		/// Domain property 'sdsId'.
		/// </summary>
		public static readonly global::System.Guid sdsIdDomainPropertyId = new global::System.Guid(0xEF33270F, 0xEA90, 0x4E09, 0x9B, 0xBE, 0x3A, 0xF5, 0x13, 0x9D, 0x04, 0x31);
		internal sealed partial class sdsIdPropertyHandler : DomainPropertyValueHandler<AliasPortBase, int>
		{
			/// <summary>
			/// The private constructor makes Instance the only object of this handler; it keeps no
			/// state and is shared by every AliasPortBase.
			/// </summary>
			private sdsIdPropertyHandler() {}
	
			/// <summary>
			/// Reports the identifier of the property this handler serves; it is sealed so no
			/// subclass can point the handler at another property.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return sdsIdDomainPropertyId; }
			}
	
			public sealed override int GetValue(AliasPortBase element)
			{
				// Throws ArgumentNullException before any field access if no element is given.
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.sdsIdPropertyStorage;
			}
	
			public sealed override void SetValue(AliasPortBase element, int newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				// Reads the current value through GetValue, which repeats the null check.
				int oldValue = GetValue(element);
				// Worked case: with sdsId at 5, setting 5 skips the block, so nothing is written
				// and no events fire; setting 7 calls ValueChanging(5, 7), writes 7, then calls
				// ValueChanged(5, 7).
				if (newValue != oldValue)
				{
					// Called before the write, while the field still holds oldValue.
					ValueChanging(element, oldValue, newValue);
					element.sdsIdPropertyStorage = newValue;
					// Called after the write, so anything reacting to the change already sees
					// newValue in the field.
					ValueChanged(element, oldValue, newValue);
				}
			}
			#region Define Singleton Instance
			// This is a singleton, stateless instance the property handler.
			public static readonly sdsIdPropertyHandler Instance = new sdsIdPropertyHandler();
			#endregion // Define Singleton Instance
		}
		#endregion // sdsIdPropertyHandler

		#region channelIdPropertyHandler
		/// <summary>
		/// Domain property 'channelId'.
		/// </summary>
		public static readonly global::System.Guid channelIdDomainPropertyId = new global::System.Guid("715b3572-2904-48c9-91fb-8e30adba991d");
		internal sealed partial class channelIdPropertyHandler : DomainPropertyValueHandler<AliasPortBase, int>
		{
			private channelIdPropertyHandler() {}
	
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return channelIdDomainPropertyId; }
			}
	
			public sealed override int GetValue(AliasPortBase element)
			{
				// Same null guard as the other handlers.
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.channelIdPropertyStorage;
			}
	
			public sealed override void SetValue(AliasPortBase element, int newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				int oldValue = GetValue(element);
				// Integer comparison: setting channelId from 2 to 2 does nothing, while 2 to 4
				// raises both events around the write.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.channelIdPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			#region Define Singleton Instance
			// This is a singleton, stateless instance the property handler.
			public static readonly channelIdPropertyHandler Instance = new channelIdPropertyHandler();
			#endregion // Define Singleton Instance
		}
		#endregion // channelIdPropertyHandler

		#region HintSdsFilePropertyHandler
		/// <summary>
		/// Domain property 'HintSdsFile'.
		/// </summary>
		public static readonly global::System.Guid HintSdsFileDomainPropertyId = new global::System.Guid(0x4931E114, 0x2124, 0x44AE, 0xB1, 0xF1, 0xB1, 0x9A, 0xF5, 0xE6, 0x76, 0x74);
		internal sealed partial class HintSdsFilePropertyHandler : DomainPropertyValueHandler<AliasPortBase, string>
		{
			private HintSdsFilePropertyHandler() {}
	
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return HintSdsFileDomainPropertyId; }
			}
	
			public sealed override string GetValue(AliasPortBase element)
			{
				// Throws for a null element; a null stored string is returned as is.
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.hintSdsFilePropertyStorage;
			}
	
			public sealed override void SetValue(AliasPortBase element, string newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = GetValue(element);
				// String != compares content, not references: replacing "A" with a different
				// string object holding "A" raises nothing, while going from string.Empty to null
				// counts as a change.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					// May store null, after which the getter returns null instead of the initial
					// empty string.
					element.hintSdsFilePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			#region Define Singleton Instance
			// This is a singleton, stateless instance the property handler.
			public static readonly HintSdsFilePropertyHandler Instance = new HintSdsFilePropertyHandler();
			#endregion // Define Singleton Instance
		}
		#endregion // HintSdsFilePropertyHandler

		#region ChannelNamePropertyHandler
		/// <summary>
		/// Domain property 'ChannelName'.
		/// </summary>
		public static readonly global::System.Guid ChannelNameDomainPropertyId = new global::System.Guid(0x5057C556, 0xAB67, 0x4908, 0xAC, 0x72, 0x79, 0x56, 0x9C, 0x44, 0xA2, 0xBF);
		internal sealed partial class ChannelNamePropertyHandler : DomainPropertyValueHandler<AliasPortBase, string>
		{
			private ChannelNamePropertyHandler() {}
	
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return ChannelNameDomainPropertyId; }
			}
	
			public sealed override string GetValue(AliasPortBase element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.channelNamePropertyStorage;
			}
	
			public sealed override void SetValue(AliasPortBase element, string newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				// Uses the same content comparison as HintSdsFile, so renaming to an identical
				// name leaves the field and events untouched.
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					// Written between the two events so the field and the reported old and new
					// values stay in step.
					element.channelNamePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			#region Define Singleton Instance
			// This is a singleton, stateless instance the property handler.
			public static readonly ChannelNamePropertyHandler Instance = new ChannelNamePropertyHandler();
			#endregion // Define Singleton Instance
		}
		#endregion // ChannelNamePropertyHandler

		#region FunctionIdPropertyHandler
		/// <summary>
		/// Domain property 'FunctionId'.
		/// </summary>
		public static readonly global::System.Guid FunctionIdDomainPropertyId = new global::System.Guid(0xBE816345, 0x56FC, 0x4C2A, 0x84, 0x99, 0x3E, 0xAA, 0x94, 0x07, 0x8D, 0x2D);
		internal sealed partial class FunctionIdPropertyHandler : DomainPropertyValueHandler<AliasPortBase, int>
		{
			private FunctionIdPropertyHandler() {}
	
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return FunctionIdDomainPropertyId; }
			}
	
			public sealed override int GetValue(AliasPortBase element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.functionIdPropertyStorage;
			}
	
			public sealed override void SetValue(AliasPortBase element, int newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				// Worked case: setting FunctionId from 0 to 3 calls ValueChanging(0, 3), stores 3,
				// then calls ValueChanged(0, 3); setting 3 again does nothing.
				int oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.functionIdPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			#region Define Singleton Instance
			// This is a singleton, stateless instance the property handler.
			public static readonly FunctionIdPropertyHandler Instance = new FunctionIdPropertyHandler();
			#endregion // Define Singleton Instance
		}
		#endregion // FunctionIdPropertyHandler
		#endregion // Property handlers

	}
}
