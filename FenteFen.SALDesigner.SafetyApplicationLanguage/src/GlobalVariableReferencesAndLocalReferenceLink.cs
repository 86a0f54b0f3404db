#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FbPortGlobalVariableReference

	/// <summary>
	/// DomainClass FbPortGlobalVariableReference.
	/// A reference to a port of a Function Block instance.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("0000823e-3fc0-48e1-8077-963ef20da195")]
	public partial class FbPortGlobalVariableReference : global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference
	{
		#region Constructor, domain class Id

		/// <summary>
		/// FbPortGlobalVariableReference domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x0000823e, 0x3fc0, 0x48e1, 0x80, 0x77, 0x96, 0x3e, 0xf2, 0x0d, 0xa1, 0x95);

		/// <summary>
		/// FbPortGlobalVariableReference constructor.
		/// </summary>
		/// <param name="store">Store in which element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element has been created.</param>
		public FbPortGlobalVariableReference(global::Microsoft.VisualStudio.Modeling.Store store,params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((global::Microsoft.VisualStudio.Modeling.Partition)(store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
		{
		}

		/// <summary>
		/// FbPortGlobalVariableReference constructor.
		/// </summary>
		/// <param name="partition">Partition in which element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element has been created.</param>
		public FbPortGlobalVariableReference(global::Microsoft.VisualStudio.Modeling.Partition partition,params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion
		#region Custom Code
		/// <summary>
		/// A reference assigns a value only when it is bound to an OutPort. Any other
		/// FunctionBlockPort subtype gives false, and so does a reference with no port linked yet,
		/// for example one whose link was just deleted.
		/// </summary>
		public override bool AssignsValueToVariable
        {
            get 
            {
                // The port is read into a local once, because each FunctionBlockPort read is a
                // fresh role lookup in the store; the null test and the type test then both look
                // at the same element.
                FunctionBlockPort functionBlockPort = FunctionBlockPort;
                // Worked cases: no link gives null and so false; a linked InPort fails the OutPort
                // test and gives false; a linked OutPort gives true.
                return functionBlockPort != null && functionBlockPort is OutPort;
            }
        }
		#endregion
		#region Relationship properties

		/// <summary>
		/// Gets or sets value of relationship FunctionBlockPortHasFbPortGlobalVariableReferences target role FunctionBlockPort.
		/// A Function Block's in-/output. Target instances.
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort FunctionBlockPort
		{
			// DebuggerStepThrough makes the debugger step over this generated accessor instead of
			// into it.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Finds the element at the opposite end of the
				// FunctionBlockPortHasFbPortGlobalVariableReferences link, where this reference
				// plays the FbPortGlobalVariableReference role. The 'as' cast turns a missing link
				// into null, so callers such as AssignsValueToVariable must expect null.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences.FbPortGlobalVariableReferenceDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Changes the link to the given port. Like any change to store elements, this has
				// to run inside an open store transaction.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences.FbPortGlobalVariableReferenceDomainRoleId, value);
			}
		}
		#endregion
	}
	#endregion
	#region GroupPortGlobalVariableReference

	// Type has been customized
	/// <summary>
	/// DomainClass GroupPortGlobalVariableReference.
	/// A reference to a TwinSAFE group's port
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("313de6e9-d678-4eb4-84a9-4ab48a5d9661")]
	public partial class GroupPortGlobalVariableReference : global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference
	{
		#region Constructor, domain class Id

		/// <summary>
		/// GroupPortGlobalVariableReference domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x313de6e9, 0xd678, 0x4eb4, 0x84, 0xa9, 0x4a, 0xb4, 0x8a, 0x5d, 0x96, 0x61);

		#region Custom Code
		/// <summary>
		/// Unlike the function block variant, the answer comes from the alias port's Type rather
		/// than from the port's runtime class, so group ports of any class qualify when their type
		/// reports IsOutput.
		/// </summary>
		public override bool AssignsValueToVariable
        {
            get
            {
                // When no TwinSAFEGroupAliasPort is linked, the null-conditional skips the Type
                // lookup and yields null, which '?? false' turns into false. Otherwise the result
                // is exactly the IsOutput value of the linked port's Type.
                return this.TwinSAFEGroupAliasPort?.Type.IsOutput() ?? false;
            }
        }
		#endregion
		#endregion
		#region Constructor

		/// <summary>
		/// GroupPortGlobalVariableReference constructor.
		/// </summary>
		/// <param name="store">Store in which element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element has been created.</param>
		public GroupPortGlobalVariableReference(global::Microsoft.VisualStudio.Modeling.Store store,params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((global::Microsoft.VisualStudio.Modeling.Partition)(store == null ? null : store.DefaultPartitionForClass(DomainClassId)), propertyAssignments)
		{
		}

		/// <summary>
		/// GroupPortGlobalVariableReference constructor.
		/// </summary>
		/// <param name="partition">Partition in which element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once element has been created.</param>
		public GroupPortGlobalVariableReference(global::Microsoft.VisualStudio.Modeling.Partition partition,params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion
		#region Relationship properties

		/// <summary>
		/// Gets or sets value of relationship TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences target role TwinSAFEGroupAliasPort.
		/// The used port of a TwinSAFE group instance.
		/// </summary>
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort TwinSAFEGroupAliasPort
		{
			// Generated accessor that the debugger steps over.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Looks up the alias port joined through
				// TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences, with this element in
				// the GroupPortGlobalVariableReference role. The result is null when no such link
				// exists, which AssignsValueToVariable handles with its null-conditional.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Replaces the current alias port link with one to the given port. It must run
				// inside a store transaction, and AssignsValueToVariable then reflects the new
				// port's type right away.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId, value);
			}
		}
		#endregion
	}
	#endregion
	#region LocalReferenceLink

	/// <summary>
	/// DomainRelationship LocalReferenceLink.
	/// A local variable reference link.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("c0f08cb4-0b16-40f6-af17-c181dc258e8b")]
	public partial class LocalReferenceLink : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain class Id

		/// <summary>
		/// LocalReferenceLink domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xc0f08cb4, 0x0b16, 0x40f6, 0xaf, 0x17, 0xc1, 0x81, 0xdc, 0x25, 0x8e, 0x8b);

		/// <summary>
		/// LocalReferenceLink domain relationship constructor.
		/// </summary>
		public LocalReferenceLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort target)
			: base(source != null ? source.Partition : null, new global::Microsoft.VisualStudio.Modeling.RoleAssignment[]{new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.SourceFunctionBlockPortDomainRoleId, source),
				new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.TargetFunctionBlockPortDomainRoleId, target)}, null)
		{
		}

		/// <summary>
		/// LocalReferenceLink domain relationship constructor.
		/// </summary>
		public LocalReferenceLink(global::Microsoft.VisualStudio.Modeling.Store store,params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: base(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, null)
		{
		}

		/// <summary>
		/// LocalReferenceLink domain relationship constructor.
		/// </summary>
		/// <param name="store">Store in which relationship instance is to be created.</param><param name="roleAssignments">List of relationship role assignments for the new link.</param><param name="propertyAssignments">List of domain property id/value pairs to set once the link has been created.</param>
		public LocalReferenceLink(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// LocalReferenceLink domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition in which relationship instance is to be created.</param><param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public LocalReferenceLink(global::Microsoft.VisualStudio.Modeling.Partition partition,params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// LocalReferenceLink domain relationship constructor.
		/// </summary>
		/// <param name="partition">Partition in which relationship instance is to be created.</param><param name="roleAssignments">List of relationship role assignments for the new link.</param><param name="propertyAssignments">List of domain property id/value pairs to set once the link has been created.</param>
		public LocalReferenceLink(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		#endregion
		#region Custom Code
        /// <summary>
        /// Returns whichever end of the link is an InPort, so callers need not know whether the
        /// input was placed in the source or the target role.
        /// </summary>
        public InPort InPort 
        { 
            get { return GetSourceOrTargetAs<InPort>(); } 
        }
        /// <summary>
        /// Returns whichever end of the link is an OutPort, whatever the direction the link was
        /// drawn in.
        /// </summary>
        public OutPort OutPort 
        { 
            get { return GetSourceOrTargetAs<OutPort>(); } 
        }

        /// <summary>
        /// Checks the source role first, then the target role, and returns the first player of type
        /// T. Example: with source = OutPort A and target = InPort B, asking for InPort gives A as
        /// InPort = null, then B; asking for OutPort gives A at once. If both ends are of type T
        /// the source wins. If neither is, the result is null.
        /// </summary>
        protected T GetSourceOrTargetAs<T>() where T : FunctionBlockPort
        {
            // The 'as' cast gives null rather than throwing when the source port is of another
            // subtype, which is what lets the target be tried next.
            T port = SourceFunctionBlockPort as T;
            if (port == null)
            {
                // This is only reached when the source is not a T. If the target is not a T
                // either, port stays null and null is returned.
                port = TargetFunctionBlockPort as T;
            }
            return port;
        }

        #endregion
        #region Domain role SourceFunctionBlockPort
		/// <summary>
		/// DomainRole SourceFunctionBlockPort.
		/// The reference port assigned to another port.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink/SourceFunctionBlockPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink/SourceFunctionBlockPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = "LocalRefLinkTargetFBPorts", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink/SourceFunctionBlockPort.PropertyDisplayName", PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("31431818-dba8-422e-8240-7e1762804f40")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort SourceFunctionBlockPort
		{
			// Generated accessor that the debugger steps over.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the player of the source role of this link instance. The direct cast is
				// valid because the role is declared with type FunctionBlockPort.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.SourceFunctionBlockPortDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Re-points the source end of this existing link to another port without creating
				// a new link. This needs an open store transaction.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.SourceFunctionBlockPortDomainRoleId, value);
			}
		}
		/// <summary>
		/// Get the target LinkedElementCollection&lt;FunctionBlockPort&gt; for LocalRefLinkSourceFBPorts.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort> GetLocalRefLinkSourceFBPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element)
		{
			// Returns the ports at the source end of every link whose target is element. That is
			// why the target role id is passed: element plays the target role, and the collection
			// holds the opposite players. The role declared as Target exposes this collection as
			// LocalRefLinkSourceFBPorts, so the names cross over. An element with no incoming
			// links gives an empty collection.
			return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.TargetFunctionBlockPortDomainRoleId);
		}
		#endregion
		#region Domain role TargetFunctionBlockPort
		/// <summary>
		/// DomainRole TargetFunctionBlockPort.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink/TargetFunctionBlockPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink/TargetFunctionBlockPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = "LocalRefLinkSourceFBPorts", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink/TargetFunctionBlockPort.PropertyDisplayName", PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("efc693d3-32e3-4207-9c3d-4cb9e4a54e7e")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort TargetFunctionBlockPort
		{
			// Generated accessor that the debugger steps over.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the player of the target role of this link. The cast matches the declared
				// role type.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.TargetFunctionBlockPortDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Moves the target end of this link to a different port inside the current
				// transaction.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.TargetFunctionBlockPortDomainRoleId, value);
			}
		}
		/// <summary>
		/// Get the source LinkedElementCollection&lt;FunctionBlockPort&gt; for LocalRefLinkTargetFBPorts.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort> GetLocalRefLinkTargetFBPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element)
		{
			// This mirrors GetLocalRefLinkSourceFBPorts. Element is matched in the source role, so
			// the collection lists the target ports of its outgoing links. Both roles are
			// ZeroMany, so a port may have any number of them, including none.
			return GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.SourceFunctionBlockPortDomainRoleId);
		}
		#endregion
		#region Role IDs
		/// <summary>
		/// LocalReferenceLink's SourceFunctionBlockPort domain role Id.
		/// </summary>
		public static readonly global::System.Guid SourceFunctionBlockPortDomainRoleId = new global::System.Guid(0x31431818, 0xdba8, 0x422e, 0x82, 0x40, 0x7e, 0x17, 0x62, 0x80, 0x4f, 0x40);
		/// <summary>
		/// LocalReferenceLink's TargetFunctionBlockPort domain role Id.
		/// </summary>
		public static readonly global::System.Guid TargetFunctionBlockPortDomainRoleId = new global::System.Guid(0xefc693d3, 0x32e3, 0x4207, 0x9c, 0x3d, 0x4c, 0xb9, 0xe4, 0xa5, 0x4e, 0x7e);
		#endregion
		#region Relationship collection accessors, GetLinks, GetLinksTo and GetLink ...

		/// <summary>
		/// Gets read-only collection of links targetin to specified source through LocalReferenceLink.SourceFunctionBlockPort role.
		/// </summary>
		/// <param name="sourceFunctionBlockPortInstance">LocalReferenceLink.SourceFunctionBlockPort role player.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink> GetLinksToLocalRefLinkTargetFBPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort sourceFunctionBlockPortInstance)
		{
			// Gets the link objects themselves, rather than the linked ports, for which the given
			// port is the source, in other words its outgoing LocalReferenceLinks. GetLinks and
			// GetLink below build on this method.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink>(sourceFunctionBlockPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.SourceFunctionBlockPortDomainRoleId);
		}

		/// <summary>
		/// Gets read-only collection of links targetin to specified source through LocalReferenceLink.TargetFunctionBlockPort role.
		/// </summary>
		/// <param name="targetFunctionBlockPortInstance">LocalReferenceLink.TargetFunctionBlockPort role player.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink> GetLinksToLocalRefLinkSourceFBPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort targetFunctionBlockPortInstance)
		{
			// The same lookup for the target role: it returns the links that point into the given
			// port.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink>(targetFunctionBlockPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.TargetFunctionBlockPortDomainRoleId);
		}

		/// <summary>
		/// Gets read-only collection of LocalReferenceLink links connecting specified source and target.
		/// </summary>
		/// <param name="source">LocalReferenceLink.SourceFunctionBlockPort role player.</param>
		/// <param name="target">LocalReferenceLink.TargetFunctionBlockPort role player.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort target)
		{
			// Collects every outgoing link of source whose target equals target. The result can
			// hold more than one link or none, since the method does not assume a single link per
			// pair.
			global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink> retVal = new global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink>();
			// Only the source's outgoing links are scanned, so the cost grows with the source's
			// fan-out, not with the size of the model.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink link in global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.GetLinksToLocalRefLinkTargetFBPorts(source))
			{
				// Precondition: target must be non-null whenever source has at least one outgoing
				// link, because Equals is called on target. A null link target simply fails to
				// match.
				if (target.Equals(link.TargetFunctionBlockPort))
					retVal.Add(link);
			}
			// The caller gets a read-only wrapper, so the returned collection cannot be used to
			// add or remove entries.
			return retVal.AsReadOnly();
		}

		/// <summary>
		/// Gets LocalReferenceLink link connecting specified source and target.
		/// </summary>
		/// <param name="source">LocalReferenceLink.SourceFunctionBlockPort role player.</param>
		/// <param name="target">LocalReferenceLink.TargetFunctionBlockPort role player.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort target)
		{
			// Same scan as GetLinks, but it stops at the first match in the order GetElementLinks
			// returns. Use GetLinks when every link between the pair is needed.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink link in global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.GetLinksToLocalRefLinkTargetFBPorts(source))
			{
				// The same non-null precondition on target applies here as in GetLinks.
				if (target.Equals(link.TargetFunctionBlockPort))
					return link;
			}
			// Null means no link runs from source to target. A link from target back to source is
			// not found, because only source's outgoing links are searched.
			return null;
		}
		#endregion
	}
	#endregion
}
#pragma warning restore 1591
