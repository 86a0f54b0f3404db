/*
 * Defines the domain-model side of an abstract function block: stored properties for instance
 * name, notes, execution order and its size, four status flags and a state text, plus two
 * calculated properties. It also defines the links to the owning network, the ports and the
 * attached comments, and the rules for merging comments onto a block. Every stored property's
 * setter goes through a singleton handler. The handler compares the old and new value and, only
 * when they differ, raises the changing step, writes the private field, then raises the changed
 * step. Calculated values come from methods in the other partial part of the class. A comment
 * merged onto a block is linked both to the block and to the safety application reached through
 * Network, so merge and disconnect both need that path to be present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Microsoft.Win32;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.Diagnostics;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{

	#region FunctionBlockBase
	[ValidationState(ValidationState.Enabled)]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("2f546014-af45-4960-828d-a6c2f36a9a0b")]
	public abstract partial class FunctionBlockBase : NamedElement
	{
		#region Constructors, domain class Id

		/// <summary>
		/// FunctionBlockBase domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid("2f546014-af45-4960-828d-a6c2f36a9a0b");

		/// <summary>
		/// FunctionBlockBase Constructor. This method is called when a new instance of an existing class is created 
		/// (i.e. a new instance of an existing element).
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values, that need to be initialized during element creation.</param>
		protected FunctionBlockBase(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments) { }
		#endregion // Constructor

		#region Domain Properties

		#region InstanceName Domain Property
		/// <summary>
		/// InstanceName domain property Id.
		/// </summary>
		public static readonly Guid InstanceNameDomainPropertyId = new Guid("7d5e9335-2f7c-434e-9476-636ad0f72de9");

		/// <summary>
		/// Storage for InstanceName
		/// </summary>
		private string instanceNamePropertyStorage = string.Empty;

		/// <summary>
		/// InstanceName Domain Property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/InstanceName.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/InstanceName.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/InstanceName.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("7d5e9335-2f7c-434e-9476-636ad0f72de9")]
		public string InstanceName
		{
			// The getter reads the backing field directly. Writes never touch the field here; they
			// go through InstanceNamePropertyHandler.
			[DebuggerStepThrough]
			get { return this.instanceNamePropertyStorage; }
			// Assigning the field directly would skip the handler's changing and changed steps, so
			// the store would not learn of the edit. An equal value is a no-op inside the handler.
			[DebuggerStepThrough]
			set { InstanceNamePropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion // InstanceName Domain Property
		
		#region IsOnline Domain Property
		/// <summary>
		/// IsOnline domain property Id.
		/// </summary>
		public static readonly Guid IsOnlineDomainPropertyId = new Guid("d0d8b17d-c472-4a32-b651-e42f68b93856");

		/// <summary>
		/// IsOnline Domain Property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/IsOnline.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/IsOnline.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("d0d8b17d-c472-4a32-b651-e42f68b93856")]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.Calculated)]
		public bool IsOnline
		{
			// There is no storage or setter for IsOnline. Each read asks the handler, which calls
			// GetIsOnlineValue. That returns false while the block has no Network or the network
			// has no SafetyApplication, and otherwise mirrors
			// SafetyApplication.IsInOnlineDataView.
			[DebuggerStepThrough]
			get { return IsOnlinePropertyHandler.Instance.GetValue(this); }
		}
		#endregion // IsOnline Domain Property
	
		#region DisplayOrderOfExecution Domain Property
		/// <summary>
		/// DisplayOrderOfExecution domain property Id.
		/// </summary>
		public static readonly Guid DisplayOrderOfExecutionDomainPropertyId = new Guid("00659a62-da12-4897-b274-98bf03f91856");

		/// <summary>
		/// DisplayOrderOfExecution Domain Property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/DisplayOrderOfExecution.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/DisplayOrderOfExecution.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[ReadOnly(true)]
		[DomainObjectId("00659a62-da12-4897-b274-98bf03f91856")]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.Calculated)]
		public string DisplayOrderOfExecution
		{
			// Computed on every read from OrderOfExecution by GetDisplayOrderOfExecutionValue,
			// which subclasses may override. With the base logic, an order of 7 shows "7", and an
			// order of 0 or a negative order shows "1".
			[DebuggerStepThrough]
			get { return DisplayOrderOfExecutionPropertyHandler.Instance.GetValue(this); }
		}
		#endregion // DisplayOrderOfExecution Domain Property
		
		#region OrderOfExecutionSize Domain Property
		/// <summary>
		/// OrderOfExecutionSize domain property Id.
		/// </summary>
		public static readonly Guid OrderOfExecutionSizeDomainPropertyId = new Guid("68d0f739-a183-4a4a-9442-9f3d08ff796d");

		/// <summary>
		/// Storage for OrderOfExecutionSize
		/// </summary>
		private Int64 orderOfExecutionSizePropertyStorage = 1L;

		/// <summary>
		/// OrderOfExecutionSize Domain Property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/OrderOfExecutionSize.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/OrderOfExecutionSize.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DefaultValue(1L)]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("68d0f739-a183-4a4a-9442-9f3d08ff796d")]
		public Int64 OrderOfExecutionSize
		{
			// The field starts at 1, matching the DefaultValue(1L) attribute, so a new block
			// covers one execution slot until told otherwise.
			[DebuggerStepThrough]
			get { return this.orderOfExecutionSizePropertyStorage; }
			// This handler has no OnValueChanged override, so changing the size sends no notice
			// for DisplayOrderOfExecution. OrderOfExecutionRange is a plain property and is not
			// notified either.
			[DebuggerStepThrough]
			set { OrderOfExecutionSizePropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion // OrderOfExecutionSize Domain Property
		
		#region OrderOfExecution Domain Property
		/// <summary>
		/// OrderOfExecution domain property Id.
		/// </summary>
		public static readonly Guid OrderOfExecutionDomainPropertyId = new Guid("19258e39-f0cd-452d-a1c2-4ea0b44aa1f9");

		/// <summary>
		/// Storage for OrderOfExecution
		/// </summary>
		private Int64 orderOfExecutionPropertyStorage;

		/// <summary>
		/// OrderOfExecution Domain Property.
		/// </summary>
		[Editor(typeof(FBOrderOfExecutionUIEditor), typeof(global::System.Drawing.Design.UITypeEditor))]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/OrderOfExecution.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/OrderOfExecution.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("19258e39-f0cd-452d-a1c2-4ea0b44aa1f9")]
		public Int64 OrderOfExecution
		{
			// The field starts at 0. OrderOfExecutionRange and the display value both treat 0 as
			// slot 1.
			[DebuggerStepThrough]
			get { return this.orderOfExecutionPropertyStorage; }
			// Unlike the other setters, a real change here also makes the handler announce a
			// change of DisplayOrderOfExecution, so views showing the calculated text refresh.
			[DebuggerStepThrough]
			set { OrderOfExecutionPropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion // OrderOfExecution Domain Property
		
		#region Notes Domain Property
		/// <summary>
		/// Notes domain property Id.
		/// </summary>
		public static readonly Guid NotesDomainPropertyId = new Guid("43e4c6e4-a660-4157-aecc-f493721a6783");

		/// <summary>
		/// Storage for Notes
		/// </summary>
		private string notesPropertyStorage = string.Empty;

		/// <summary>
		/// Notes Domain Property.
		/// </summary>
		[Editor(typeof(global::System.ComponentModel.Design.MultilineStringEditor), typeof(global::System.Drawing.Design.UITypeEditor))]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/Notes.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[CategoryResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/Notes.Category", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/Notes.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("43e4c6e4-a660-4157-aecc-f493721a6783")]
		public string Notes
		{
			// Edited in the property grid with the multiline string editor; the stored value
			// starts as an empty string.
			[DebuggerStepThrough]
			get { return this.notesPropertyStorage; }
			// Goes through NotesPropertyHandler's compare-then-write path like every other stored
			// property.
			[DebuggerStepThrough]
			set { NotesPropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion // Notes Domain Property
		
		#region isInRun Domain Property
		/// <summary>
		/// isInRun domain property Id.
		/// </summary>
		public static readonly Guid isInRunDomainPropertyId = new Guid("2a5eadb4-1644-4a11-b194-f803b62ecdb9");

		/// <summary>
		/// Storage for isInRun
		/// </summary>
		private bool isInRunPropertyStorage;

		/// <summary>
		/// isInRun Domain Property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/isInRun.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/isInRun.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("2a5eadb4-1644-4a11-b194-f803b62ecdb9")]
		public bool isInRun
		{
			// Hidden from the property grid and marked read-only there, yet code can still set it
			// through the public setter below.
			[DebuggerStepThrough]
			get { return this.isInRunPropertyStorage; }
			// A change raises the store's changing and changed steps, so rules or views watching
			// isInRun see it.
			[DebuggerStepThrough]
			set { isInRunPropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion // isInRun Domain Property
		
		#region isInError Domain Property
		/// <summary>
		/// isInError domain property Id.
		/// </summary>
		public static readonly Guid isInErrorDomainPropertyId = new Guid("4a68c38d-479b-470e-bc05-757b0e09547c");

		/// <summary>
		/// Storage for isInError
		/// </summary>
		private bool isInErrorPropertyStorage;

		/// <summary>
		/// isInError Domain Property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/isInError.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/isInError.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("4a68c38d-479b-470e-bc05-757b0e09547c")]
		public bool isInError
		{
			// Like isInRun, this flag starts false and is hidden and read-only in the grid.
			[DebuggerStepThrough]
			get { return this.isInErrorPropertyStorage; }
			// Writing the same value twice causes no notification, because the handler compares
			// first.
			[DebuggerStepThrough]
			set { isInErrorPropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion // isInError Domain Property
		
		#region isInSafe Domain Property
		/// <summary>
		/// isInSafe domain property Id.
		/// </summary>
		public static readonly Guid isInSafeDomainPropertyId = new Guid("d881564a-b090-49b1-a36e-79027b9cfd96");

		/// <summary>
		/// Storage for isInSafe
		/// </summary>
		private bool isInSafePropertyStorage;

		/// <summary>
		/// isInSafe Domain Property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/isInSafe.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/isInSafe.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("d881564a-b090-49b1-a36e-79027b9cfd96")]
		public bool isInSafe
		{
			// Starts false; only code can change it, since the grid shows it as read-only and
			// hides it.
			[DebuggerStepThrough]
			get { return this.isInSafePropertyStorage; }
			[DebuggerStepThrough]
			set { isInSafePropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion // isInSafe Domain Property
		
		#region isInStart Domain Property
		/// <summary>
		/// isInStart domain property Id.
		/// </summary>
		public static readonly Guid isInStartDomainPropertyId = new Guid("02049fc1-f37b-43fe-b32a-f0c7f72bc36b");

		/// <summary>
		/// Storage for isInStart
		/// </summary>
		private bool isInStartPropertyStorage;

		/// <summary>
		/// isInStart Domain Property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/isInStart.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/isInStart.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("02049fc1-f37b-43fe-b32a-f0c7f72bc36b")]
		public bool isInStart
		{
			// Starts false and follows the same hidden, read-only pattern as the other status
			// flags.
			[DebuggerStepThrough]
			get { return this.isInStartPropertyStorage; }
			[DebuggerStepThrough]
			set { isInStartPropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion // isInStart Domain Property
		
		#region state Domain Property
		/// <summary>
		/// state domain property Id.
		/// </summary>
		public static readonly Guid stateDomainPropertyId = new Guid("9bd82149-e2c0-498d-8c25-7c208685f025");

		/// <summary>
		/// Storage for state
		/// </summary>
		private string statePropertyStorage = string.Empty;

		/// <summary>
		/// state Domain Property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/state.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase/state.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Browsable(false)]
		[ReadOnly(true)]
		[DomainObjectId("9bd82149-e2c0-498d-8c25-7c208685f025")]
		public string state
		{
			// The state text starts as an empty string, not null. The handler's comparison treats
			// null and empty as different values.
			[DebuggerStepThrough]
			get { return this.statePropertyStorage; }
			[DebuggerStepThrough]
			set { statePropertyHandler.Instance.SetValue(this, value); }
		}
		#endregion // state Domain Property
		#endregion // Domain Properties

		#region Domain Roles

		#region Network DomainRole
		/// <summary>
		/// Network Domain Role.
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network Network
		{
			// Resolves the element on the other end of the NetworkHasFunctionBlockBases link. The
			// as-cast yields null when there is no link.
			[DebuggerStepThrough]
			get { return DomainRoleInfo.GetLinkedElement(this, NetworkHasFunctionBlockBases.FunctionBlockBaseDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network; }
			// Setting the role creates or replaces the NetworkHasFunctionBlockBases link for this
			// block; the link, not a field, holds the relationship.
			[DebuggerStepThrough]
			set { DomainRoleInfo.SetLinkedElement(this, NetworkHasFunctionBlockBases.FunctionBlockBaseDomainRoleId, value); }
		}
		#endregion // Network DomainRole
		
		#region InPorts DomainRole
		/// <summary>
		/// InPorts ReadOnly Domain Role collection.
		/// </summary>
		public virtual ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort> InPorts
		{
			// A read-only view of the ports linked through FunctionBlockBaseHasInPorts. Ports
			// cannot be added through this collection.
			[DebuggerStepThrough]
			get { return this.GetRoleCollection<ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>(FunctionBlockBaseHasInPorts.FunctionBlockBaseDomainRoleId); }
		}
		#endregion // InPorts DomainRole
		
		#region OutPorts DomainRole
		/// <summary>
		/// OutPorts ReadOnly Domain Role collection.
		/// </summary>
		public virtual ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort> OutPorts
		{
			// Read-only view of the OutPort elements linked through FunctionBlockBaseHasOutPorts;
			// it is enumerated when the online state changes.
			[DebuggerStepThrough]
			get { return this.GetRoleCollection<ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort>(FunctionBlockBaseHasOutPorts.FunctionBlockBaseDomainRoleId); }
		}
		#endregion // OutPorts DomainRole
		
		#region ParameterPorts DomainRole
		/// <summary>
		/// ParameterPorts ReadOnly Domain Role collection.
		/// </summary>
		public virtual ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort> ParameterPorts
		{
			// Read-only view of the parameter ports linked through FunctionBlockBaseHasParamPorts.
			[DebuggerStepThrough]
			get { return this.GetRoleCollection<ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort>(FunctionBlockBaseHasParamPorts.FunctionBlockBaseDomainRoleId); }
		}
		#endregion // ParameterPorts DomainRole
		
		#region Comments DomainRole
		/// <summary>
		/// Comments Domain Role collection.
		/// </summary>
		public virtual LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment> Comments
		{
			// Unlike the port collections, this one is writable. Adding a comment creates a
			// CommentReferencesFunctionBlockBases link, which MergeRelate relies on.
			[DebuggerStepThrough]
			get { return this.GetRoleCollection<LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment>(CommentReferencesFunctionBlockBases.FunctionBlockBaseDomainRoleId); }
		}
		#endregion // Comments DomainRole
		#endregion // Domain Roles

		#region CanMerge, Merge and MergeRelate

		#region CanMerge override
		/// <summary>
		/// Determines whether the given ProtoElementBase can be merged into the current element.
		/// </summary>
		/// <param name="rootElement">The root ProtoElementBase which is to be merged with the current element.</param>
		/// <param name="elementGroupPrototype">Represents the ElementGroupPrototype that encompasses the given rootElement.</param>
		/// <returns>True, if merge is successful, otherwise false.</returns>
		protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			// A null prototype is rejected outright, whereas a null rootElement is allowed and
			// simply falls through to the base check.
			if (elementGroupPrototype == null)
			{
				throw new ArgumentNullException("elementGroupPrototype");
			}

			// Any root whose domain class is Comment or derives from it is accepted, so comments
			// can be dropped onto a block. Every other kind of element is left to the base
			// decision.
			if (rootElement != null && Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId).IsDerivedFrom(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.DomainClassId))
			{
				return true;
			}

			// For non-comment roots the base class decides, which keeps the default merge rules of
			// NamedElement.
			return base.CanMerge(rootElement, elementGroupPrototype);
		}
		#endregion // CanMerge override

		#region Merge override
		/// <summary>
		/// MergeRelate processing
		/// </summary>
		/// <param name="sourceElement">ModelElement which is the source of merge and relate.</param>
		/// <param name="elementGroup">ElementGroup for the given source element.</param>
		protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
			// Unlike CanMerge, a null source here is an error, because merging needs an actual
			// element to link.
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}

			// A comment gets special handling, and the base merge is skipped for it.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment comment = sourceElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
			if (comment != null)
			{ this.Comments.Add(comment);
				// At this point the reference link between block and comment already exists.
				// Ownership is added next, through the path Network then SafetyApplication.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = this.Network;
				if (network == null)
				{
					// The block must sit in a network for a comment to be merged onto it. Without
					// one, this throws after the reference link was added above.
					throw new InvalidOperationException("Null encountered while traversing path 'NetworkHasFunctionBlockBases.Network/!Network/SafetyApplicationHasNetworks.SafetyApplication/!SafetyApplication/SafetyApplicationHasComments.Comments'.");
				}
				SafetyApplication safetyApplication = network.SafetyApplication;
				if (safetyApplication == null)
				{
					throw new InvalidOperationException("Null encountered while traversing path 'NetworkHasFunctionBlockBases.Network/!Network/SafetyApplicationHasNetworks.SafetyApplication/!SafetyApplication/SafetyApplicationHasComments.Comments'.");
				}
				// The comment is also made part of the safety application's comments, so it is
				// both owned there and linked to this block.
				safetyApplication.Comments.Add(comment);
				// Returning here keeps base.MergeRelate from also relating the comment to this
				// block.
				return;
			}
			else if (sourceElement is ExtensionElement)
			{
				// An extension element is skipped when the top-level transaction's context carries
				// this key. Without the key, it falls through to the base merge.
				if (sourceElement.Store.TransactionManager.CurrentTransaction.TopLevelTransaction.Context.ContextInfo.ContainsKey("{9DAFD42A-DC0E-4d78-8C3F-8266B2CF8B33}"))
				{
					return;
				}
			}
			// All other source elements, and extension elements without the context key, get the
			// base class's relate behaviour.
			base.MergeRelate(sourceElement, elementGroup);
		}
		#endregion // Merge override

		#region MergeDisconnect override
		/// <summary>
		/// MergeDisconnect processing
		/// </summary>
		/// <param name="sourceElement">ModelElement which is the source of the merge.</param>
		protected override void MergeDisconnect(ModelElement sourceElement)
		{
			// Mirrors MergeRelate: comments are unlinked in two steps, and every other element
			// goes to the base class.
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment comment = sourceElement as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
			if (comment != null)
			{
				// GetLinks returns every reference link between this comment and this block, so
				// duplicate links are all removed.
				foreach (CommentReferencesFunctionBlockBases link in CommentReferencesFunctionBlockBases.GetLinks(comment, this))
				{
					link.Delete(
	CommentReferencesFunctionBlockBases.FunctionBlockBaseDomainRoleId,
	CommentReferencesFunctionBlockBases.CommentDomainRoleId);
				}
				// The ownership link is found through the same Network then SafetyApplication path
				// as in MergeRelate, and the same two null cases throw.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network network = this.Network;
				if (network == null)
				{
					throw new InvalidOperationException("Null encountered while traversing path 'NetworkHasFunctionBlockBases.Network/!Network/SafetyApplicationHasNetworks.SafetyApplication/!SafetyApplication/SafetyApplicationHasComments.Comments'.");
				}
				SafetyApplication safetyApplication = network.SafetyApplication;
				if (safetyApplication == null)
				{
					throw new InvalidOperationException("Null encountered while traversing path 'NetworkHasFunctionBlockBases.Network/!Network/SafetyApplicationHasNetworks.SafetyApplication/!SafetyApplication/SafetyApplicationHasComments.Comments'.");
				}
				// Deleting the SafetyApplicationHasComments link removes the comment from the
				// application's comments, undoing the second half of MergeRelate.
				foreach (SafetyApplicationHasComments link in SafetyApplicationHasComments.GetLinks(safetyApplication, comment))
				{
					link.Delete(
	SafetyApplicationHasComments.SafetyApplicationDomainRoleId,
	SafetyApplicationHasComments.CommentDomainRoleId);
				}
				// Returning skips base.MergeDisconnect, matching the early return in MergeRelate.
				return;
			}
			// Non-comment elements are disconnected by the base class.
			base.MergeDisconnect(sourceElement);
		}
		#endregion // MergeDisconnect override
		#endregion // CanMerge, Merge and MergeRelate

		#region Property Handler helpers
		#region IsOnlinePropertyHandler.cs
		/// <summary>
		/// The handler for the calculated IsOnline value. It is a single shared instance with no
		/// storage, and it reads through the element on every call.
		/// </summary>
		internal sealed class IsOnlinePropertyHandler : CalculatedPropertyValueHandler<FunctionBlockBase, bool>  
		{
			private IsOnlinePropertyHandler() { }

			public static readonly IsOnlinePropertyHandler Instance = new IsOnlinePropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return IsOnlineDomainPropertyId; }
			}

			/// <summary>
			/// Delegates to GetIsOnlineValue, so the result always reflects the current network and
			/// application links.
			/// </summary>
			public sealed override bool GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				return element.GetIsOnlineValue();
			}

			/// <summary>
			/// When the computed value flips, the handler re-announces IsOnline and the Line and
			/// Negation properties of every in-port. It also re-announces OutValue for every
			/// out-port, so anything bound to those values refreshes.
			/// </summary>
			protected override void OnValueChanged(FunctionBlockBase element, bool oldValue, bool newValue)
			{
				base.OnValueChanged(element, oldValue, newValue);

				// When the old and new values are equal, no notices are sent, so repeated
				// evaluations of an unchanged state are quiet.
				if (oldValue != newValue)
				{
					element.Store.DomainDataDirectory.GetDomainProperty(FunctionBlockBase.IsOnlineDomainPropertyId).NotifyValueChange(element);
					foreach (InPort inPort in element.InPorts)
					{
						element.Store.DomainDataDirectory.GetDomainProperty(InPort.LineDomainPropertyId).NotifyValueChange(inPort);
						element.Store.DomainDataDirectory.GetDomainProperty(InPort.NegationDomainPropertyId).NotifyValueChange(inPort);
					}
					foreach (OutPort outPort in element.OutPorts)
						element.Store.DomainDataDirectory.GetDomainProperty(OutPort.OutValueDomainPropertyId).NotifyValueChange(outPort);
				}
			}
		}
		#endregion // IsOnlinePropertyHandler.cs
		#region OrderOfExecutionPropertyHandler.cs
		/// <summary>
		/// Stores OrderOfExecution and, unlike the other stored handlers, ties it to the calculated
		/// display text.
		/// </summary>
		internal sealed class OrderOfExecutionPropertyHandler : DomainPropertyValueHandler<FunctionBlockBase, Int64>
		{
			private OrderOfExecutionPropertyHandler() { }

			public static readonly OrderOfExecutionPropertyHandler Instance = new OrderOfExecutionPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return OrderOfExecutionDomainPropertyId; }
			}

			/// <summary>
			/// Reads the private field directly; the handler is nested in the class, which gives it
			/// access.
			/// </summary>
			public sealed override Int64 GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				return element.orderOfExecutionPropertyStorage;
			}

			/// <summary>
			/// A null element throws; otherwise the value is compared before anything is raised.
			/// </summary>
			public sealed override void SetValue(FunctionBlockBase element, Int64 newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				Int64 oldValue = GetValue(element);
				// For example, setting 3 when the value is already 3 does nothing: no events and
				// no write.
				if (newValue != oldValue)
				{
					// The order matters: the changing step sees the old value still in place, the
					// field is written, and only then does the changed step run.
					ValueChanging(element, oldValue, newValue);
					element.orderOfExecutionPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// Runs after a real change and additionally marks DisplayOrderOfExecution as changed,
			/// because that value is derived from this one.
			/// </summary>
			protected override void OnValueChanged(FunctionBlockBase element, Int64 oldValue, Int64 newValue)
			{
				base.OnValueChanged(element, oldValue, newValue);

				// update the calculated property DisplayOrderOfExecution if the OrderOfExecution changed
				if (oldValue != newValue)
					element.Store.DomainDataDirectory.GetDomainProperty(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId).NotifyValueChange(element);
			}
		}
		#endregion // OrderOfExecutionPropertyHandler.cs
		#region InstanceNamePropertyHandler.cs
		/// <summary>
		/// Handles InstanceName with the shared compare-then-write pattern.
		/// </summary>
		internal sealed class InstanceNamePropertyHandler : DomainPropertyValueHandler<FunctionBlockBase, string>
		{
			private InstanceNamePropertyHandler() { }

			public static readonly InstanceNamePropertyHandler Instance = new InstanceNamePropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return InstanceNameDomainPropertyId; }
			}

			public sealed override string GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				// Returns the raw backing field, which starts as an empty string.
				return element.instanceNamePropertyStorage;
			}

			public sealed override void SetValue(FunctionBlockBase element, string newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				// String != compares contents, so assigning an equal but separate string causes no
				// change. Null and empty count as different.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.instanceNamePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // InstanceNamePropertyHandler.cs
		#region DisplayOrderOfExecutionPropertyHandler.cs
		/// <summary>
		/// The handler for the calculated display text. It has no storage, and it is re-announced
		/// by OrderOfExecutionPropertyHandler.
		/// </summary>
		internal sealed class DisplayOrderOfExecutionPropertyHandler : CalculatedPropertyValueHandler<FunctionBlockBase, string>
		{
			private DisplayOrderOfExecutionPropertyHandler() { }

			public static readonly DisplayOrderOfExecutionPropertyHandler Instance = new DisplayOrderOfExecutionPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return DisplayOrderOfExecutionDomainPropertyId; }
			}

			public override string GetValue(FunctionBlockBase element)
			{
				if (element == null) 
					throw new ArgumentNullException("element");

				// Delegates to GetDisplayOrderOfExecutionValue, which is virtual, so a subclass
				// can change the text shown for its order.
				return element.GetDisplayOrderOfExecutionValue();
			}
		}
		#endregion // DisplayOrderOfExecutionPropertyHandler.cs
		#region OrderOfExecutionSizePropertyHandler.cs
		/// <summary>
		/// Stores OrderOfExecutionSize without sending any extra notices after a change.
		/// </summary>
		internal sealed class OrderOfExecutionSizePropertyHandler : DomainPropertyValueHandler<FunctionBlockBase, Int64>
		{
			private OrderOfExecutionSizePropertyHandler() { }

			public static readonly OrderOfExecutionSizePropertyHandler Instance = new OrderOfExecutionSizePropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return OrderOfExecutionSizeDomainPropertyId; }
			}

			public sealed override Int64 GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				return element.orderOfExecutionSizePropertyStorage;
			}

			/// <summary>
			/// The value is not range-checked here; OrderOfExecutionRange is what handles a zero or
			/// negative size.
			/// </summary>
			public sealed override void SetValue(FunctionBlockBase element, Int64 newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				Int64 oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.orderOfExecutionSizePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // OrderOfExecutionSizePropertyHandler.cs
		#region NotesPropertyHandler.cs
		/// <summary>
		/// Stores Notes using the same guarded pattern: a null element throws, and an equal value
		/// is ignored.
		/// </summary>
		internal sealed class NotesPropertyHandler : DomainPropertyValueHandler<FunctionBlockBase, string>
		{
			private NotesPropertyHandler() { }

			public static readonly NotesPropertyHandler Instance = new NotesPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return NotesDomainPropertyId; }
			}

			public sealed override string GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				return element.notesPropertyStorage;
			}

			public sealed override void SetValue(FunctionBlockBase element, string newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.notesPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // NotesPropertyHandler.cs
		#region isInRunPropertyHandler.cs
		/// <summary>
		/// Stores the isInRun flag; only a true/false flip triggers the changing and changed steps.
		/// </summary>
		internal sealed class isInRunPropertyHandler : DomainPropertyValueHandler<FunctionBlockBase, bool>
		{
			private isInRunPropertyHandler() { }

			public static readonly isInRunPropertyHandler Instance = new isInRunPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return isInRunDomainPropertyId; }
			}

			public sealed override bool GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				return element.isInRunPropertyStorage;
			}

			public sealed override void SetValue(FunctionBlockBase element, bool newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.isInRunPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // isInRunPropertyHandler.cs
		#region isInErrorPropertyHandler.cs
		/// <summary>
		/// Stores the isInError flag with the same flip-only notification.
		/// </summary>
		internal sealed class isInErrorPropertyHandler : DomainPropertyValueHandler<FunctionBlockBase, bool>
		{
			private isInErrorPropertyHandler() { }

			public static readonly isInErrorPropertyHandler Instance = new isInErrorPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return isInErrorDomainPropertyId; }
			}

			public sealed override bool GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				return element.isInErrorPropertyStorage;
			}

			public sealed override void SetValue(FunctionBlockBase element, bool newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.isInErrorPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // isInErrorPropertyHandler.cs
		#region isInSafePropertyHandler.cs
		/// <summary>
		/// Stores the isInSafe flag with the same flip-only notification.
		/// </summary>
		internal sealed class isInSafePropertyHandler : DomainPropertyValueHandler<FunctionBlockBase, bool>
		{
			private isInSafePropertyHandler() { }

			public static readonly isInSafePropertyHandler Instance = new isInSafePropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return isInSafeDomainPropertyId; }
			}

			public sealed override bool GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				return element.isInSafePropertyStorage;
			}

			public sealed override void SetValue(FunctionBlockBase element, bool newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.isInSafePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // isInSafePropertyHandler.cs
		#region isInStartPropertyHandler.cs
		/// <summary>
		/// Stores the isInStart flag with the same flip-only notification.
		/// </summary>
		internal sealed class isInStartPropertyHandler : DomainPropertyValueHandler<FunctionBlockBase, bool>
		{
			private isInStartPropertyHandler() { }

			public static readonly isInStartPropertyHandler Instance = new isInStartPropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return isInStartDomainPropertyId; }
			}

			public sealed override bool GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				return element.isInStartPropertyStorage;
			}

			public sealed override void SetValue(FunctionBlockBase element, bool newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				bool oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.isInStartPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // isInStartPropertyHandler.cs
		#region statePropertyHandler.cs
		/// <summary>
		/// Stores the state text; as with the other string handlers, null and empty are distinct
		/// values.
		/// </summary>
		internal sealed class statePropertyHandler : DomainPropertyValueHandler<FunctionBlockBase, string>
		{
			private statePropertyHandler() { }

			public static readonly statePropertyHandler Instance = new statePropertyHandler();

			public sealed override Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get { return stateDomainPropertyId; }
			}

			public sealed override string GetValue(FunctionBlockBase element)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				return element.statePropertyStorage;
			}

			public sealed override void SetValue(FunctionBlockBase element, string newValue)
			{
				if (element == null)
					throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.statePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // statePropertyHandler.cs

		#endregion // Property Handler helpers
	}
	#endregion // FunctionBlockBase
}
