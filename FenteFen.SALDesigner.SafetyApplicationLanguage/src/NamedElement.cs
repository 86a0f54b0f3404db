/*
 * Defines an abstract model element base that carries a Name string in the modeling store. Reads
 * of Name return the private backing field directly, while writes go through a singleton property
 * handler. The handler compares the old and new values and only when they differ raises the
 * changing and changed notifications around the field update. The handler can also get and set
 * Name on any NamedElement without going through the public property.
 */
using System;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("d5c51e14-fd52-459d-ad9c-b8f47eb4fb71")]
	[System.CLSCompliant(true)]
	[DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]

	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	public abstract class NamedElement : ModelElement
	{

		#region Domain properties
		
		/// <summary>
		/// Name is marked as the element's name and hidden from the property browser; its default
		/// of an empty string matches the field initializer below.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("8f81abee-8783-42de-97ab-de04ceb8961c")]
		[System.ComponentModel.DefaultValue("")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement/Name.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[System.ComponentModel.Browsable(false)]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NamedElement/Name.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.ElementName]
		public string Name
		{
			[DebuggerStepThrough]
			get
			{
				// The getter bypasses the handler and reads the stored value directly, so no
				// notifications are involved in a read.
				return this.namePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Writes go through the handler so that change notifications fire; assigning the
				// value already stored does nothing.
				NamePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Starts as an empty string rather than null, in line with the DefaultValue attribute on
		/// the property.
		/// </summary>
		private global::System.String namePropertyStorage = global::System.String.Empty;
		
		
		#endregion // Domain properties
		
		#region Extension element type initialization

		/// <summary>
		/// DomainClass ID for NamedElement.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0xd5c51e14, 0xfd52, 0x459d, 0xad, 0x9c, 0xb8, 0xf4, 0x7e, 0xb4, 0xfb, 0x71);
		#endregion

		#region Constructor, partition

		/// <summary>
		/// Derived classes pass the target partition and any initial property assignments straight
		/// to the base constructor.
		/// </summary>
		[DebuggerStepThrough]
		protected NamedElement(Partition partition, params PropertyAssignment[] propertyAssignments)
				: 
				base(partition, propertyAssignments)
		{
		}
		#endregion // Constructor, partition

		#region Property Handler, Name

		#region NamePropertyHandler

		/// <summary>
		/// DomainProperty Id for Name.
		/// </summary>
		public static readonly global::System.Guid NameDomainPropertyId = new Guid(0x8f81abee, 0x8783, 0x42de, 0x97, 0xab, 0xde, 0x4, 0xce, 0xb8, 0x96, 0x1c);
		
		
		/// <summary>
		/// Provides access to the Name property handler without requiring that the
		/// containing class be instantiated.
		/// </summary>
		internal sealed class NamePropertyHandler : DomainPropertyValueHandler<NamedElement, global::System.String>
		{
			
			/// <summary>
			/// Private constructor to force consumers to fetch the instance instead of instantiating.
			/// </summary>
			private NamePropertyHandler(){}

            /// <summary>
            /// Singleton property accessor.
            /// </summary>
            public static readonly NamePropertyHandler Instance = new NamePropertyHandler();
			
			/// <summary>
			/// Gets the Domain Property ID.
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId { [DebuggerStepThrough] get { return NameDomainPropertyId; } }
			
			/// <summary>
			/// Gets the value from the given element.
			/// </summary>
			public sealed override global::System.String GetValue(NamedElement element)
			{
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				return element.namePropertyStorage;
			}
			
			/// <summary>
			/// Sets the value on the given element.
			/// </summary>
			public sealed override void SetValue(NamedElement element, global::System.String newValue)
			{
				if(element == null)
				{
					throw new global::System.ArgumentNullException("element");
				}
				// The old value is read through GetValue, so it is the same value the public
				// getter would return.
				global::System.String oldValue = GetValue(element); 
				// String inequality compares contents, so setting "A" over "A" skips everything,
				// while null over "" counts as a change.
				if (newValue != oldValue)
				{
					// The order matters: ValueChanging runs while the old value is still stored,
					// and ValueChanged runs after the new value is in place, each receiving both
					// values.
					ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion
		#endregion  // Property Handler, Name

	}

}
