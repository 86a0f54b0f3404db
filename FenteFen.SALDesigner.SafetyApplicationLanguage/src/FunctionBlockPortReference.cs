/*
 * Defines a model element that refers to a FunctionBlockPort through the relationship
 * GlobalReferenceLink. It stores two values, a port Guid and a last known path string, and exposes
 * a display name calculated from them. Each stored value is written through its own singleton
 * handler. The handler raises change notifications before and after writing the backing field, and
 * does so only when the value actually differs. The display name is computed on every read: it
 * asks the resolver of the safety application that owns the referenced port to describe this
 * reference. When that gives nothing, it falls back to LastKnownPath, so a reference whose port
 * cannot be reached still shows its saved path.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Diagnostics;
	using System.ComponentModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	
	/// <summary>
	/// DomainClass FunctionBlockPortReference.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	
	[global::System.CLSCompliant(true)]
	
	[DomainObjectId("51c9b056-9143-468a-a825-ba63c5dcdb13")]
	public class FunctionBlockPortReference : ModelElement
	{
		#region Constructor, domain properties and relationships

		#region Static domain property and relationship Ids

		/// <summary>
		/// DomainClass id for FunctionBlockPortReference.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new System.Guid(0x51c9b056, 0x9143, 0x468a, 0xa8, 0x25, 0xba, 0x63, 0xc5, 0xdc, 0xdb, 0x13);
		/// <summary>
		/// Domain Property id for PortId.
		/// </summary>
		public static readonly global::System.Guid PortIdDomainPropertyId = new System.Guid(0xae4ec561, 0x0909, 0x4ab8, 0x9d, 0x4a, 0xc4, 0x6e, 0x09, 0x8a, 0x6b, 0x7f);
		/// <summary>
		/// Domain Property id for LastKnownPath.
		/// </summary>
		public static readonly global::System.Guid LastKnownPathDomainPropertyId = new System.Guid(0xc879a34c, 0x5e88, 0x478f, 0x96, 0xd0, 0x4d, 0x30, 0x0b, 0x4e, 0x91, 0xc6);
		/// <summary>
		/// Domain Property id for DisplayName.
		/// </summary>
		public static readonly global::System.Guid DisplayNameDomainPropertyId = new System.Guid(0xb0354e42, 0xf47c, 0x47e3, 0x8d, 0x2a, 0x24, 0xff, 0x03, 0xe5, 0x5a, 0x57);
		
		#endregion

		#region Constructors
		/// <summary>
		/// FunctionBlockPortReference domain class constructor.
		/// </summary>
		[DebuggerStepThrough]
		public FunctionBlockPortReference(global::Microsoft.VisualStudio.Modeling.Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(FunctionBlockPortReference.DomainClassId) : null), propertyAssignments)
		{
		}
		/// <summary>
		/// FunctionBlockPortReference domain class constructor.
		/// </summary>
		[DebuggerStepThrough]
		public FunctionBlockPortReference(global::Microsoft.VisualStudio.Modeling.Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		/// <summary>
		/// PortId domain property code.
		/// </summary>
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference/PortId.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference/PortId.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("ae4ec561-0909-4ab8-9d4a-c46e098a6b7f")]
		public global::System.Guid PortId
		{
			[DebuggerStepThrough]
			get
			{
				// The getter reads the field directly. Only the setter goes through the handler.
				return this.portIdPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writing through the handler is what raises ValueChanging and ValueChanged.
				// Assigning portIdPropertyStorage directly would skip both.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.PortIdPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Holds Guid.Empty until a value is assigned.
		/// </summary>
		private global::System.Guid portIdPropertyStorage;
		
		/// <summary>
		/// LastKnownPath domain property code.
		/// </summary>
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference/LastKnownPath.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference/LastKnownPath.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("c879a34c-5e88-478f-96d0-4d300b4e91c6")]
		public string LastKnownPath
		{
			[DebuggerStepThrough]
			get
			{
				// Reads the field directly. The setter below routes through
				// LastKnownPathPropertyHandler, for the same reason as PortId.
				return this.lastKnownPathPropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.LastKnownPathPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Starts as string.Empty, so for a fresh element with no reachable resolver,
		/// GetDisplayNameValue returns an empty string rather than null.
		/// </summary>
		private string lastKnownPathPropertyStorage = string.Empty;
		
		/// <summary>
		/// Calculated display name of the referenced port.
		/// </summary>
		[ReadOnly(true)]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference/DisplayName.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference/DisplayName.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainProperty(Kind=DomainPropertyKind.Calculated)]
		[DomainObjectId("b0354e42-f47c-47e3-8d2a-24ff03e55a57")]
		public string DisplayName
		{
			[DebuggerStepThrough]
			get
			{
				// There is no setter or backing field. Each read goes through
				// DisplayNamePropertyHandler to GetDisplayNameValue, and ReadOnly(true) keeps the
				// value uneditable in property grids.
				return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.DisplayNamePropertyHandler.Instance.GetValue(this);
			}
		}
		#region Role get/set
		/// <summary>
		/// Gets or sets the referenced function block port.
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort FunctionBlockPort
		{
			[DebuggerStepThrough]
			get
			{
				// Crosses a GlobalReferenceLink using that link's role id for this element. The
				// result is null when no such link exists or when the far end is not a
				// FunctionBlockPort.
				return DomainRoleInfo.GetLinkedElement(this, GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			}
			[DebuggerStepThrough]
			set
			{
				// Sets the element at the other end of this element's GlobalReferenceLink to
				// value.
				DomainRoleInfo.SetLinkedElement(this, GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId, value);
			}
		}
		#endregion
		/// <summary>
		/// This handler backs PortId. It is a singleton: the constructor is private and the only
		/// instance is the static Instance.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		internal sealed class PortIdPropertyHandler : DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference, global::System.Guid>
		{
			private PortIdPropertyHandler() { }
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.PortIdDomainPropertyId;
				}
			}
			public sealed override global::System.Guid GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference element)
			{
				// A null element is rejected with ArgumentNullException before any field is read.
				if( element == null )
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.portIdPropertyStorage;
			}
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference element, global::System.Guid newValue)
			{
				if( element == null )
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The old value is read first so the comparison below can skip redundant writes.
				global::System.Guid oldValue = GetValue(element);
				// Assigning the value the element already holds does nothing and raises no
				// notifications. For example, setting the same Guid twice fires the events only
				// once.
				if (newValue != oldValue)
				{
					// The field is written between the two notifications. Listeners of
					// ValueChanging still see the old value on the element, and listeners of
					// ValueChanged see the new one.
					ValueChanging(element, oldValue, newValue);
					element.portIdPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// This is the only instance, used by the PortId setter.
			/// </summary>
			public static readonly PortIdPropertyHandler Instance = new PortIdPropertyHandler();
		}
		/// <summary>
		/// Follows the same pattern as PortIdPropertyHandler, applied to LastKnownPath.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		internal sealed class LastKnownPathPropertyHandler : DomainPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference, string>
		{
			private LastKnownPathPropertyHandler() { }
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.LastKnownPathDomainPropertyId;
				}
			}
			public sealed override string GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference element)
			{
				if( element == null )
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.lastKnownPathPropertyStorage;
			}
			public sealed override void SetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference element, string newValue)
			{
				if( element == null )
				{
					throw new global::System.ArgumentNullException("element");
				}
				string oldValue = GetValue(element);
				// String != compares contents, so a different string object with equal text
				// changes nothing. null and empty count as different values.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.lastKnownPathPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			
			/// <summary>
			/// This is the only instance, used by the LastKnownPath setter.
			/// </summary>
			public static readonly LastKnownPathPropertyHandler Instance = new LastKnownPathPropertyHandler();
		}
		#endregion
		#region Property extensions
		/// <summary>
		/// Handler for the calculated DisplayName. It only reads, has no SetValue and no backing
		/// field, and delegates to GetDisplayNameValue.
		/// </summary>
		internal sealed class DisplayNamePropertyHandler : CalculatedPropertyValueHandler<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference, string>
		{
			private DisplayNamePropertyHandler() { }
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.DisplayNameDomainPropertyId;
				}
			}
			public sealed override string GetValue(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference element)
			{
				if( element == null )
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The value is recomputed on each call, so it follows changes to the port's owners
				// or to LastKnownPath without any notification.
				return element.GetDisplayNameValue();
			}
			
			public static readonly DisplayNamePropertyHandler Instance = new DisplayNamePropertyHandler();
		}
		
		/// <summary>
		/// Computes the display text by trying the resolver first and the saved path second. For a
		/// port inside a network of a safety application with a resolver, the result is the
		/// resolver's ToString(this). For an unlinked port, the resolver is null and the result is
		/// LastKnownPath.
		/// </summary>
		public string GetDisplayNameValue()
		{
			// The property walks the whole ownership chain on each access, so it is read once into
			// a local.
			var globalRefLinkResolver = this.GlobalRefLinkResolver;
			// Stays null when there is no resolver, which sends control to the fallback below.
			string reference = null;
			if (globalRefLinkResolver != null) 
			{
				reference = globalRefLinkResolver.ToString(this);
			}
			
			// IsNullOrWhiteSpace also rejects a blank answer from the resolver. For example, a
			// reply of " " falls back to the path.
			if(string.IsNullOrWhiteSpace(reference))
			{
				reference = this.LastKnownPath;
			}
			
			// Can still be null or empty if LastKnownPath itself holds null or empty.
			return reference;
		}
		
		/// <summary>
		/// Get the global reference link resolver from the safety application owning the referenced port.
		/// </summary>
		protected IGlobalRefLinkResolver GlobalRefLinkResolver
		{
			get
			{
				// The property walks port, then FbBase, then Network, then SafetyApplication. A
				// missing step anywhere gives null rather than throwing.
				IGlobalRefLinkResolver retVal = null;
				// The && tests short-circuit from left to right, so each step is dereferenced only
				// after the one before it is known to be non-null. Each test re-reads
				// FunctionBlockPort from the store.
				if (this.FunctionBlockPort != null &&
					this.FunctionBlockPort.FbBase != null &&
					this.FunctionBlockPort.FbBase.Network != null &&
					this.FunctionBlockPort.FbBase.Network.SafetyApplication != null)
				{
					// The application's resolver can itself be null. GetDisplayNameValue handles
					// that case.
					retVal = this.FunctionBlockPort.FbBase.Network.SafetyApplication.GlobalRefLinkResolver;
				}
				return retVal; 
			}
		}
		#endregion
	}
}
