namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	
	/// <summary>
	/// DomainRelationship UserFunctionBlockHasInPorts.<br/>
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding = true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("05d66011-4b65-49df-954d-846b64bf5182")]
	public class UserFunctionBlockHasInPorts : FunctionBlockBaseHasInPorts
	{
		#region Constructor, domain model reflection
		
		/// <summary>
		/// Constructor.<br/>
		/// Creates a UserFunctionBlockHasInPorts link in the same Partition as the given UserFunctionBlock.
		/// </summary>
		/// <param name="source">UserFunctionBlock to use as the source of the relationship.</param>
		/// <param name="target">InPort to use as the target of the relationship.</param>
		public UserFunctionBlockHasInPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort target)
			: 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.InPortDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// Constructor.<br/>
		/// Creates the link in the default partition of the given store.
		/// </summary>
		/// <param name="store">Store where the relationship must be created.</param>
		/// <param name="roleAssignments">Role assignments for the new instance.</param>
		public UserFunctionBlockHasInPorts(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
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
		public UserFunctionBlockHasInPorts(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Constructor called when links and shapes are created.
		/// </summary>
		/// <param name="partition">Partition where the relationship must be created.</param>
		/// <param name="roleAssignments">Role assignments for the new instance.</param>
		public UserFunctionBlockHasInPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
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
		public UserFunctionBlockHasInPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Domain Model relationship UserFunctionBlockHasInPorts.
		/// DomainClass id: 05d66011-4b65-49df-954d-846b64bf5182.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x05d66011, 0x4b65, 0x49df, 0x95, 0x4d, 0x84, 0x6b, 0x64, 0xbf, 0x51, 0x82);
		
		/// <summary>
		/// UserFunctionBlockHasInPorts domain role UserFunctionBlock.
		/// Role id: 4453041c-6641-41aa-9a0b-f0503ede8941.
		/// </summary>
		public static readonly global::System.Guid UserFunctionBlockDomainRoleId = new global::System.Guid(0x4453041c, 0x6641, 0x41aa, 0x9a, 0x0b, 0xf0, 0x50, 0x3e, 0xde, 0x89, 0x41);
		
		/// <summary>
		/// UserFunctionBlockHasInPorts domain role InPort.
		/// Role id: 22ed34ab-5c07-4e7b-a1b4-6c6efd2d65d8.
		/// </summary>
		public static readonly global::System.Guid InPortDomainRoleId = new global::System.Guid(0x22ed34ab, 0x5c07, 0x4e7b, 0xa1, 0xb4, 0x6c, 0x6e, 0xfd, 0x2d, 0x65, 0xd8);
		#endregion
		
		#region Public properties
		/// <summary>
		/// Get the UserFunctionBlock.<br/>
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts/UserFunctionBlock.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts/UserFunctionBlock.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole((global::Microsoft.VisualStudio.Modeling.DomainRoleOrder)0, PropertyName = "InPorts", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts/UserFunctionBlock.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("4453041c-6641-41aa-9a0b-f0503ede8941")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock UserFunctionBlock
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cast assumes the player in this role is a UserFunctionBlock; the DomainRole
				// attribute on this property marks it as the source side, with multiplicity
				// ZeroMany, so one block may own any number of these links.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting the source role moves the link to another block; because the
				// relationship is embedding, the InPort then belongs to the new block and the old
				// block no longer lists it.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Returns the UserFunctionBlock to which an InPort element is linked.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock GetUserFunctionBlock(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort element)
		{
			// The InPort side has multiplicity One, so at most one block is linked; the "as" cast
			// yields null both when no link exists and when the linked element is not a
			// UserFunctionBlock.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.InPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
		}
		
		/// <summary>
		/// Links an InPort element to the specified UserFunctionBlock element.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetUserFunctionBlock(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock newUserFunctionBlock)
		{
			// This replaces any existing link from the port rather than adding a second one, since
			// the port role allows only one owner.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.InPortDomainRoleId, newUserFunctionBlock);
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
				// UserFunctionBlock is assigned, so only user blocks can own ports through this
				// link.
				this.UserFunctionBlock = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)value;
			}
		}
		
		/// <summary>
		/// Get the InPort.<br/>
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts/InPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts/InPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole((global::Microsoft.VisualStudio.Modeling.DomainRoleOrder)1, PropertyName = "UserFunctionBlock", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts/InPort.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("22ed34ab-5c07-4e7b-a1b4-6c6efd2d65d8")]
		public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort InPort
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The InPort role carries PropagatesDelete, so deleting a block deletes its
				// in-ports with it, and DoNotPropagateCopy, so copying a port alone does not bring
				// its owner along.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.InPortDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Reassigning the target role swaps which InPort this link embeds; the previous
				// port is left without an owner through this link.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.InPortDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Returns an enumerable collection of InPort elements linked
		/// to the specified UserFunctionBlock element.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort> GetInPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element)
		{
			// The returned collection is live: adding to or removing from it creates or deletes
			// UserFunctionBlockHasInPorts links in the store, so changes must happen inside a
			// transaction.
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId);
		}
		
		/// <summary>
		/// Returns the links to the InPort elements
		/// where the UserFunctionBlock element is the UserFunctionBlock.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts> GetLinksToInPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock userFunctionBlockInstance)
		{
			// This returns the link objects rather than the ports, for callers that need
			// link-level data or want to delete a single link.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts>(userFunctionBlockInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId);
		}
		
		/// <summary>
		/// Returns the link to the UserFunctionBlock element
		/// where the InPort element is the InPort.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts GetLinkToUserFunctionBlock(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort inPortInstance)
		{
			// The InPort role has multiplicity One, so this list holds at most one link in a
			// consistent model.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts>(inPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.InPortDomainRoleId);
			// An unparented port, for example one still being created or just detached, has no
			// link, and null is returned instead of indexing an empty list.
			if (links.Count == 0)
			{
				return null;
			}
			// Only the first link is returned; with multiplicity One there should be no others.
			return links[0];
		}
	
		/// <summary>
		/// Returns the links to the InPort elements
		/// where the UserFunctionBlock element is the UserFunctionBlock
		/// and the InPort element is the InPort.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort target)
		{
			// A list is built even though multiplicity should allow at most one match, so callers
			// get a uniform read-only collection that is empty when nothing matches.
			System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts> retVal = new System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts>();
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId))
			{
				// Matching calls Equals on target, so a null target throws NullReferenceException
				// as soon as the source has any link; a block with no links returns empty without
				// touching target.
				if (target.Equals(link.InPort))
				{
					retVal.Add(link);
				}
			}
			// The list is wrapped read-only so callers cannot add links through it; links are
			// created only through the constructors or role collections.
			return retVal.AsReadOnly();
		}
		/// <summary>
		/// Returns the link
		/// where the UserFunctionBlock element is the UserFunctionBlock
		/// and the InPort element is the InPort.<br/>
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort target)
		{
			// This scans every in-port link of the source, so the cost grows with the number of
			// ports on the block.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId))
			{
				// As in GetLinks, a null target throws here once a link is found to compare
				// against.
				if (target.Equals(link.InPort))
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
