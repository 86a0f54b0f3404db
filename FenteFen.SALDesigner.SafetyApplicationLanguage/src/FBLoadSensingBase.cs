/*
 * Adds to an analog function block a stored Outside flag and a collection of load-sensing table
 * rows held in a Visual Studio modeling Store. The Outside getter reads its field directly. The
 * setter hands the value to a singleton handler, which writes it only when it differs and brackets
 * that write with ValueChanging and ValueChanged. The rows are not kept in a field; the collection
 * is obtained from the Store through the FBLoadSensing role of the LoadSensingHasTable
 * relationship.
 */
using System;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainClass FBLoadSensing
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("3a4a7a9e-078f-4960-be27-da6bdfb248ec")]
	public abstract partial class FBLoadSensingBase : FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlock
	{
		#region Fields
		/// <summary>
		/// False on a new element; read by the Outside getter and written through
		/// OutsidePropertyHandler.
		/// </summary>
		private bool outsidePropertyStorage;
		#endregion // Fields

		#region Domain Properties
		/// <summary>
		/// DomainProperty Outside 
		/// </summary>
		[DomainObjectId("e28bd0a2-5c90-49a1-858f-bb97b7a41ee5")]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing/Outside.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing/Outside.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing/Outside.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public bool Outside
		{
			[DebuggerStepThrough]
			get
			{
				// Direct field read, with no handler call and no notification.
				return this.outsidePropertyStorage;
			}
			[DebuggerStepThrough]
			set
			{
				// Goes through the handler, so setting the same value changes nothing and a real
				// change is reported to the Store.
				OutsidePropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion // Domain Properties

		#region Collection Properties
		/// <summary>
		/// Collection of LoadSensingTableRow.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow> LoadSensingTableRows
		{
			[DebuggerStepThrough]
			get
			{
				// Returns the rows linked where this block plays the FBLoadSensing role of
				// LoadSensingHasTable. The property has no setter, so membership is changed
				// through the returned collection or the links themselves.
				return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow>(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.FBLoadSensingDomainRoleId);
			}
		}
		#endregion // Collection Properties

		#region Constructor, domain class Id
		/// <summary>
		/// FBLoadSensingBase domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x3A4A7A9E, 0x078F, 0x4960, 0xBE, 0x27, 0xDA, 0x6B, 0xDF, 0xB2, 0x48, 0xEC);
		/// <summary>
		/// Initializes a new instance of <see cref="FBLoadSensingBase"/>.
		/// </summary>
		/// <param name="partition">Partition where the instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties qualified by domain role name to initialize.</param>
		protected FBLoadSensingBase(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion // Constructor, domain class Id

		#region Property handlers
		#region OutsidePropertyHandler
		/// <summary>
		/// Domain property 'Outside'.
		/// </summary>
		public static readonly global::System.Guid OutsideDomainPropertyId = new global::System.Guid(0xE28BD0A2, 0x5C90, 0x49A1, 0x85, 0x8F, 0xBB, 0x97, 0xB7, 0xA4, 0x1E, 0xE5);
		internal sealed partial class OutsidePropertyHandler : DomainPropertyValueHandler<FBLoadSensingBase, bool>
		{
			/// <summary>
			/// The private constructor leaves Instance as the single, stateless handler shared by
			/// every FBLoadSensingBase.
			/// </summary>
			private OutsidePropertyHandler() {}
	
			public sealed override global::System.Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return OutsideDomainPropertyId; }
			}
	
			public sealed override bool GetValue(FBLoadSensingBase element)
			{
				// Throws ArgumentNullException for a missing element before reading the field.
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.outsidePropertyStorage;
			}
	
			public sealed override void SetValue(FBLoadSensingBase element, bool newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				bool oldValue = GetValue(element);
				// For a bool, only a real flip passes: false to true calls ValueChanging(false,
				// true), stores true, then calls ValueChanged(false, true); assigning true again
				// skips all three steps.
				if (newValue != oldValue)
				{
					// Called while the field still holds the old flag.
					ValueChanging(element, oldValue, newValue);
					element.outsidePropertyStorage = newValue;
					// Called after the write, so observers read the new flag from the element.
					ValueChanged(element, oldValue, newValue);
				}
			}
			#region Define Singleton Instance
			// This is a singleton, stateless instance the property handler.
			public static readonly OutsidePropertyHandler Instance = new OutsidePropertyHandler();
			#endregion // Define Singleton Instance
		}
		#endregion // OutsidePropertyHandler
		#endregion // Property handlers

	}
}
