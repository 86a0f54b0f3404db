namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	
	/// <summary>
	/// DomainRelationship UserFunctionBlockHasOutPorts.<br/>
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding = true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("b8abd8ab-9a64-45ec-b415-c19760e50e52")]
	public class UserFunctionBlockHasOutPorts : FunctionBlockBaseHasOutPorts
	{
		#region Constructor, domain model reflection
		
		/// <summary>
		/// Constructor.<br/>
		/// Creates a UserFunctionBlockHasOutPorts link in the same Partition as the given UserFunctionBlock.
		/// </summary>
		/// <param name="source">UserFunctionBlock to use as the source of the relationship.</param>
		/// <param name="target">OutPort to use as the target of the relationship.</param>
		public UserFunctionBlockHasOutPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort target)
			: 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.OutPortDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// Constructor.<br/>
		/// Creates the link in the default partition of the given store.
		/// </summary>
		/// <param name="store">Store where the relationship must be created.</param>
		/// <param name="roleAssignments">Role assignments for the new instance.</param>
		public UserFunctionBlockHasOutPorts(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Constructor.<br/>
		/// Creates the link in the default partition of the given store.
		/// </summary>
		/// <param name="store">Store where the relationship must be created.</param>
		/// <param name="roleAssignments">Role assignments for the new instance.</param>
		/// <param name="propertyAssignments">Optional property assignments for the new instance.</param>
		public UserFunctionBlockHasOutPorts(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Constructor called when links and shapes are created.
		/// </summary>
		/// <param name="partition">Partition where the relationship must be created.</param>
		/// <param name="roleAssignments">Role assignments for the new instance.</param>
		public UserFunctionBlockHasOutPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Constructor called when links and shapes are created.
		/// </summary>
		/// <param name="partition">Partition where the relationship must be created.</param>
		/// <param name="roleAssignments">Role assignments for the new instance.</param>
		/// <param name="propertyAssignments">Optional property assignments for the new instance.</param>
		public UserFunctionBlockHasOutPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Domain Model relationship UserFunctionBlockHasOutPorts.
		/// DomainClass id: b8abd8ab-9a64-45ec-b415-c19760e50e52.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xb8abd8ab, 0x9a64, 0x45ec, 0xb4, 0x15, 0xc1, 0x97, 0x60, 0xe5, 0x0e, 0x52);
		
		/// <summary>
		/// UserFunctionBlockHasOutPorts domain role UserFunctionBlock.
		/// Role id: da620238-393b-4557-9712-ebd7f1342a07.
		/// </summary>
		public static readonly global::System.Guid UserFunctionBlockDomainRoleId = new global::System.Guid(0xda620238, 0x393b, 0x4557, 0x97, 0x12, 0xeb, 0xd7, 0xf1, 0x34, 0x2a, 0x07);
		
		/// <summary>
		/// UserFunctionBlockHasOutPorts domain role OutPort.
		/// Role id: 38ade950-ce07-4568-9b1a-0def38b5ee50.
		/// </summary>
		public static readonly global::System.Guid OutPortDomainRoleId = new global::System.Guid(0x38ade950, 0xce07, 0x4568, 0x9b, 0x1a, 0x0d, 0xef, 0x38, 0xb5, 0xee, 0x50);
		#endregion
		
		#region Public properties
		/// <summary>
		/// Get the UserFunctionBlock.<br/>
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts/UserFunctionBlock.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts/UserFunctionBlock.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole((global::Microsoft.VisualStudio.Modeling.DomainRoleOrder)0, PropertyName = "OutPorts", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts/UserFunctionBlock.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("da620238-393b-4557-9712-ebd7f1342a07")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock UserFunctionBlock
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cast assumes the player in this role is a UserFunctionBlock; the DomainRole
				// attribute marks it as the source side, with multiplicity ZeroMany, so one block
				// may own any number of out-port links.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting the source role moves the link to another block; because the
				// relationship is embedding, the OutPort then belongs to the new block and the old
				// block no longer lists it.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Returns the UserFunctionBlock to which an OutPort element is linked.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock GetUserFunctionBlock(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element)
		{
			// The OutPort side has multiplicity One, so at most one block is linked; the "as" cast
			// yields null both when no link exists and when the linked element is not a
			// UserFunctionBlock.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.OutPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
		}
		
		/// <summary>
		/// Links an OutPort element to the specified UserFunctionBlock element.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetUserFunctionBlock(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock newUserFunctionBlock)
		{
			// This replaces any existing owner link of the port rather than adding a second one,
			// since the port role allows only one owner.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.OutPortDomainRoleId, newUserFunctionBlock);
		}
		
		/// <summary>
		/// Get or sets the FunctionBlockBase.
		/// </summary>
		public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase FunctionBlockBase
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The base relationship exposes the owner as a FunctionBlockBase; this override
				// routes it through the typed role so both properties read the same role player.
				return this.UserFunctionBlock;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The hard cast throws InvalidCastException when a FunctionBlockBase that is not a
				// UserFunctionBlock is assigned, so only user blocks can own out-ports through
				// this link.
				this.UserFunctionBlock = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)value;
			}
		}
		
		/// <summary>
		/// Get the OutPort.<br/>
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts/OutPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts/OutPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole((global::Microsoft.VisualStudio.Modeling.DomainRoleOrder)1, PropertyName = "UserFunctionBlock", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts/OutPort.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("38ade950-ce07-4568-9b1a-0def38b5ee50")]
		public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort OutPort
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The OutPort role carries PropagatesDelete, so deleting a block deletes its
				// out-ports too, and DoNotPropagateCopy, so copying a port alone does not copy its
				// owner.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.OutPortDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Reassigning the target role swaps which OutPort this link embeds; the previous
				// port loses its owner through this link.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.OutPortDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Returns an enumerable collection of OutPort elements linked
		/// to the specified UserFunctionBlock element.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort> GetOutPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element)
		{
			// The returned collection is live: changing it creates or deletes
			// UserFunctionBlockHasOutPorts links in the store, so changes must happen inside a
			// transaction.
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId);
		}
		
		/// <summary>
		/// Returns the links to the OutPort elements
		/// where the UserFunctionBlock element is the UserFunctionBlock.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts> GetLinksToOutPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock userFunctionBlockInstance)
		{
			// This returns the link objects rather than the ports, for callers that need the links
			// themselves, for example to delete a single one.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts>(userFunctionBlockInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId);
		}
		
		/// <summary>
		/// Returns the link to the UserFunctionBlock element
		/// where the OutPort element is the OutPort.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts GetLinkToUserFunctionBlock(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort outPortInstance)
		{
			// The OutPort role has multiplicity One, so this list holds at most one link in a
			// consistent model.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts>(outPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.OutPortDomainRoleId);
			// A port with no owner yet, or one just detached, has no link, and null is returned
			// instead of indexing an empty list.
			if (links.Count == 0)
			{
				return null;
			}
			// Only the first link is returned; with multiplicity One there should be no others.
			return links[0];
		}
	
		/// <summary>
		/// Returns the links to the OutPort elements
		/// where the UserFunctionBlock element is the UserFunctionBlock
		/// and the OutPort element is the OutPort.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort target)
		{
			// A list is built even though at most one match is expected, so callers always get a
			// read-only collection that is empty when nothing matches.
			System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts> retVal = new System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts>();
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId))
			{
				// Matching calls Equals on target, so a null target throws NullReferenceException
				// as soon as the source has any link; a block with no links returns empty.
				if (target.Equals(link.OutPort))
				{
					retVal.Add(link);
				}
			}
			// The result is read-only so callers cannot add links through it.
			return retVal.AsReadOnly();
		}
		/// <summary>
		/// Returns the link
		/// where the UserFunctionBlock element is the UserFunctionBlock
		/// and the OutPort element is the OutPort.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort target)
		{
			// This scans every out-port link of the source, so the cost grows with the number of
			// ports on the block.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId))
			{
				// As in GetLinks, a null target throws here once a link is found to compare
				// against.
				if (target.Equals(link.OutPort))
				{
					return link;
				}
			}
			// Null means the port is not owned by this block, even if another block owns it.
			return null;
		}
	
		#endregion
	}
}
