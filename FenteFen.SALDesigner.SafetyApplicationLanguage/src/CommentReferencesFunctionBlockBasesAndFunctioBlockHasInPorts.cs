namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    
    #region RelationshipDomainClasses

	/// <summary>
	/// Reference relationship, not embedding: deleting either end removes only the link and leaves
	/// the Comment and the FunctionBlockBase in place. Both roles are ZeroMany, so one comment may
	/// point at many blocks and one block may carry many comments.
	/// </summary>
	[DomainObjectId("DA515B91-20B6-4F26-A83D-46793FBEF22A")]
	[DomainRelationship()]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	public class CommentReferencesFunctionBlockBases : ElementLink
	{
		#region Constructor, domain class Id
		/// <summary>
		/// Initializes a new instance of <see cref="CommentReferencesFunctionBlockBases"/>.
		/// </summary>
		/// <param name="source">Source for the new relationship.</param>
		/// <param name="target">FunctionBlockBase for the new relationship.</param>
		public CommentReferencesFunctionBlockBases(Comment source, FunctionBlockBase target)
			: base(source != null ? source.Partition : null,
				new RoleAssignment[] { new RoleAssignment(CommentReferencesFunctionBlockBases.CommentDomainRoleId, source),new RoleAssignment(CommentReferencesFunctionBlockBases.FunctionBlockBaseDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="CommentReferencesFunctionBlockBases"/>.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public CommentReferencesFunctionBlockBases(Store store, params RoleAssignment[] roleAssignments) 
			: base(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="CommentReferencesFunctionBlockBases"/>.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of relationship property assignments for the new link.</param>
		public CommentReferencesFunctionBlockBases(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) 
			: base(store != null ? store.DefaultPartitionForClass(CommentReferencesFunctionBlockBases.DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="CommentReferencesFunctionBlockBases"/>.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public CommentReferencesFunctionBlockBases(Partition partition, params RoleAssignment[] roleAssignments) 
			: base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="CommentReferencesFunctionBlockBases"/>.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of relationship property assignments for the new link.</param>
		public CommentReferencesFunctionBlockBases(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments) 
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		/// <summary>
		/// The DomainClass Id for this relationship
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0xda515b91, 0x20b6, 0x4f26, 0xa8, 0x3d, 0x46, 0x79, 0x3f, 0xbe, 0xf2, 0x2a);

        #endregion

 	
    	#region Role instance accessors

		/// <summary>
		/// Gets or sets the Comment of the Id='CommentReferencesFunctionBlockBases' association.
		/// </summary>
		[DomainObjectId("AD20465E-8BBF-4BA6-8510-F4154DBF9A17")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "FunctionBlockBases", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases/Comment.PropertyDisplayName", PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroMany)]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases/Comment.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases/Comment.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public virtual Comment Comment
		{
			[DebuggerStepThrough]
			get
			{
				// Reads the role player straight from the store each time, so the value follows
				// later changes to the link; the cast throws if the player is not a Comment.
				return ((Comment)(DomainRoleInfo.GetRolePlayer(this, CommentReferencesFunctionBlockBases.CommentDomainRoleId)));
			}
			[DebuggerStepThrough]
			set
			{
				// Changing a role player re-points this existing link instead of creating a new
				// one, and it must run inside a store transaction.
				DomainRoleInfo.SetRolePlayer(this, CommentReferencesFunctionBlockBases.CommentDomainRoleId, (ModelElement)value);				
			}
		}
		/// <summary>
		/// Helper method to get the Comment elements linked to the element
		/// playing the 'FunctionBlockBase' role.
		/// </summary>
		/// <param name="element">The element playing the 'FunctionBlockBase'</param>
		[DebuggerStepThrough]
		public static LinkedElementCollection<Comment> GetComments(FunctionBlockBase element)
		{
			// The returned collection is live: adding or removing Comments through it creates or
			// deletes links in the store, so it has to happen inside a transaction.
			return GetRoleCollection<LinkedElementCollection<Comment>, Comment>(element, FunctionBlockBaseDomainRoleId);
		}
		
		/// <summary>
		/// Gets or sets the FunctionBlockBase of the Id='CommentReferencesFunctionBlockBases' association.
		/// </summary>
		[DomainObjectId("4822E461-F7AE-4446-8EA5-946B075B2F4A")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "Comments", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases/FunctionBlockBase.PropertyDisplayName", PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroMany)]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases/FunctionBlockBase.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases/FunctionBlockBase.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public virtual FunctionBlockBase FunctionBlockBase
		{
			[DebuggerStepThrough]
			get
			{
				return ((FunctionBlockBase)(DomainRoleInfo.GetRolePlayer(this, CommentReferencesFunctionBlockBases.FunctionBlockBaseDomainRoleId)));
			}
			[DebuggerStepThrough]
			set
			{
				// Re-points the link to another block inside a transaction; the comment end is
				// left unchanged.
				DomainRoleInfo.SetRolePlayer(this, CommentReferencesFunctionBlockBases.FunctionBlockBaseDomainRoleId, (ModelElement)value);				
			}
		}
		/// <summary>
		/// Helper method to get the FunctionBlockBase elements linked to the element
		/// playing the 'Comment' role.
		/// </summary>
		/// <param name="element">The element playing the 'Comment'</param>
		[DebuggerStepThrough]
		public static LinkedElementCollection<FunctionBlockBase> GetFunctionBlockBases(Comment element)
		{
			// Live collection backed by the store; changes through it create or delete links and
			// need an open transaction.
			return GetRoleCollection<LinkedElementCollection<FunctionBlockBase>, FunctionBlockBase>(element, CommentDomainRoleId);
		}
	    #endregion
	
	    #region RoleId accessors and links getter

		/// <summary>
		/// Gets the Id of the 'Comment' role.
		/// </summary>
		public static readonly System.Guid CommentDomainRoleId = new System.Guid(0xad20465e, 0x8bbf, 0x4ba6, 0x85, 0x10, 0xf4, 0x15, 0x4d, 0xbf, 0x9a, 0x17);

		/// <summary>
		/// Helper method to get read-only links of type 'CommentReferencesFunctionBlockBases'	
		/// in which the element is playing the 'Comment' role.
		/// </summary>
		/// <param name="commentInstance">The element playing the 'Comment'</param>
		/// <returns>Read-only list of links</returns>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<CommentReferencesFunctionBlockBases> GetLinksToFunctionBlockBases(Comment commentInstance)
		{
			return DomainRoleInfo.GetElementLinks<CommentReferencesFunctionBlockBases>(commentInstance, CommentDomainRoleId);
		}
		

		/// <summary>
		/// Gets the Id of the 'FunctionBlockBase' role.
		/// </summary>
		public static readonly System.Guid FunctionBlockBaseDomainRoleId = new System.Guid(0x4822e461, 0xf7ae, 0x4446, 0x8e, 0xa5, 0x94, 0x6b, 0x07, 0x5b, 0x2f, 0x4a);

		/// <summary>
		/// Helper method to get read-only links of type 'CommentReferencesFunctionBlockBases'	
		/// in which the element is playing the 'FunctionBlockBase' role.
		/// </summary>
		/// <param name="functionBlockBaseInstance">The element playing the 'FunctionBlockBase'</param>
		/// <returns>Read-only list of links</returns>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<CommentReferencesFunctionBlockBases> GetLinksToComments(FunctionBlockBase functionBlockBaseInstance)
		{
			return DomainRoleInfo.GetElementLinks<CommentReferencesFunctionBlockBases>(functionBlockBaseInstance, FunctionBlockBaseDomainRoleId);
		}
		
		/// <summary>
		/// Helper method to get read-only instances of links of type 'CommentReferencesFunctionBlockBases'	
		/// in which the opposite end is playing the 'FunctionBlockBase' role.
		/// </summary>
		/// <param name="source">Read-only list of playing the 'Comment'</param>
		/// <param name="target">Read-only list of playing the 'FunctionBlockBase'</param>
		/// <returns>Read-only list of links</returns>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<CommentReferencesFunctionBlockBases> GetLinks(Comment source, FunctionBlockBase target)
		{
			List<CommentReferencesFunctionBlockBases> links = new List<CommentReferencesFunctionBlockBases>();
			// Only the source's own links are scanned, and each candidate is compared by Equals
			// against the target. Because both roles allow many, the same pair may be linked more
			// than once, which is why a list is returned rather than a single link.
			foreach (CommentReferencesFunctionBlockBases link in DomainRoleInfo.GetElementLinks<CommentReferencesFunctionBlockBases>(source, CommentReferencesFunctionBlockBases.CommentDomainRoleId))
			{
				// The call is made on target, so a null target throws NullReferenceException as
				// soon as the source has any link; with no links the loop never runs and an empty
				// list is returned.
				if (target.Equals(link.FunctionBlockBase))
				{
					links.Add(link);
				}
			}
			// The list is wrapped read-only; removing a link must go through the store rather than
			// through this collection.
			return links.AsReadOnly();
		}			
		
		/// <summary>
		/// Helper method to get link of type 'CommentReferencesFunctionBlockBases'	
		/// in which the opposite end is playing the 'FunctionBlockBase' role.
		/// </summary>
		/// <param name="source">Instance playing the 'Comment'</param>
		/// <param name="target">Instance playing the 'FunctionBlockBase'</param>
		/// <returns>Required link or null</returns>
		[DebuggerStepThrough]
		public static CommentReferencesFunctionBlockBases GetLink(Comment source, FunctionBlockBase target)
		{
			// Returns the first matching link in store order and ignores any duplicates after it;
			// null means the pair is not linked.
			foreach (CommentReferencesFunctionBlockBases link in DomainRoleInfo.GetElementLinks<CommentReferencesFunctionBlockBases>(source, CommentReferencesFunctionBlockBases.CommentDomainRoleId))
			{
				// A null target throws here for the same reason as in GetLinks, but only when the
				// source has at least one link.
				if (target.Equals(link.FunctionBlockBase))
				{
					return link;
				}
			}
			return null;
		}
		 #endregion
	}
	#endregion	

	#region RelationshipDomainClasses

	/// <summary>
	/// Embedding relationship derived from FunctionBlockBaseHasInPorts: a FunctionBlock owns its
	/// InPorts. Deleting the block deletes its ports, and copying a block copies both the links and
	/// the ports, as set by the role attributes below.
	/// </summary>
	[DomainObjectId("D1C5BEB0-0162-4EAC-9BC1-6396588D2FE0")]
	[DomainRelationship(IsEmbedding=true)]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	public class FunctioBlockHasInPorts : FunctionBlockBaseHasInPorts
	{
		#region Constructor, domain class Id
		/// <summary>
		/// Initializes a new instance of <see cref="FunctioBlockHasInPorts"/>.
		/// </summary>
		/// <param name="source">Source for the new relationship.</param>
		/// <param name="target">InPort for the new relationship.</param>
		public FunctioBlockHasInPorts(FunctionBlock source, InPort target)
			: base(source != null ? source.Partition : null,
				new RoleAssignment[] { new RoleAssignment(FunctioBlockHasInPorts.FunctionBlockDomainRoleId, source),new RoleAssignment(FunctioBlockHasInPorts.InPortDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="FunctioBlockHasInPorts"/>.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public FunctioBlockHasInPorts(Store store, params RoleAssignment[] roleAssignments) 
			: base(store != null ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="FunctioBlockHasInPorts"/>.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of relationship property assignments for the new link.</param>
		public FunctioBlockHasInPorts(Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) 
			: base(store != null ? store.DefaultPartitionForClass(FunctioBlockHasInPorts.DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="FunctioBlockHasInPorts"/>.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		public FunctioBlockHasInPorts(Partition partition, params RoleAssignment[] roleAssignments) 
			: base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of <see cref="FunctioBlockHasInPorts"/>.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">List of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">List of relationship property assignments for the new link.</param>
		public FunctioBlockHasInPorts(Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments) 
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
	
		/// <summary>
		/// The DomainClass Id for this relationship
		/// </summary>
		public new static readonly System.Guid DomainClassId = new System.Guid(0xd1c5beb0, 0x0162, 0x4eac, 0x9b, 0xc1, 0x63, 0x96, 0x58, 0x8d, 0x2f, 0xe0);

        #endregion

 	
    	#region Role instance accessors

		/// <summary>
		/// Gets or sets the FunctionBlock of the Id='FunctioBlockHasInPorts' association.
		/// </summary>
		[DomainObjectId("973F9605-8A1C-4495-A3D8-F83BA878338F")]
		[DomainRole(DomainRoleOrder.Source, PropertyName = "InPorts", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts/FunctionBlock.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer, Multiplicity = Multiplicity.ZeroMany)]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts/FunctionBlock.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts/FunctionBlock.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public virtual FunctionBlock FunctionBlock
		{
			[DebuggerStepThrough]
			get
			{
				return ((FunctionBlock)(DomainRoleInfo.GetRolePlayer(this, FunctioBlockHasInPorts.FunctionBlockDomainRoleId)));
			}
			[DebuggerStepThrough]
			set
			{
				// Moves this embedding link, and with it the owned port, under another
				// FunctionBlock; it needs an open transaction.
				DomainRoleInfo.SetRolePlayer(this, FunctioBlockHasInPorts.FunctionBlockDomainRoleId, (ModelElement)value);				
			}
		}
		/// <summary>
		/// Helper method to get the value of the linked element of type FunctionBlock.
		/// </summary>
		/// <param name="element">Linked element playing the InPort role.</param>
		/// <returns>FunctionBlock or null</returns>
		[DebuggerStepThrough]
		public static FunctionBlock GetFunctionBlock(InPort element)
		{
			// The as cast yields null both when the port has no owner and when its owner is some
			// other kind of FunctionBlockBase linked through the base relationship.
			return DomainRoleInfo.GetLinkedElement(element, InPortDomainRoleId) as FunctionBlock;
		}
		
		[DebuggerStepThrough]
		public static void SetFunctionBlock(InPort element, FunctionBlock newFunctionBlock)
		{
			// Replaces the port's owning link. Since the InPort role is One, the store moves the
			// port to the new block instead of adding a second owner; this needs an open
			// transaction.
			DomainRoleInfo.SetLinkedElement(element, InPortDomainRoleId, newFunctionBlock);
		}
		
		#region Subclass-introduced relationship hierarchies
		/// <summary>
		/// This override routes the base relationship's FunctionBlockBase role onto the narrower
		/// FunctionBlock role, so both names read and write the same role player. The setter casts,
		/// so assigning a FunctionBlockBase that is not a FunctionBlock throws InvalidCastException
		/// instead of storing a mismatched player.
		/// </summary>
		public override FunctionBlockBase FunctionBlockBase
		{
			[DebuggerStepThrough]
			get
			{
				return FunctionBlock;
			}
			[DebuggerStepThrough]
			set
			{
				FunctionBlock = (FunctionBlock)value;
			}
		}
		#endregion
		#region Subclass-introduced relationship hierarchies

		/// <summary>
		/// Gets or sets the InPort of the Id='FunctioBlockHasInPorts' association.
		/// </summary>
		[DomainObjectId("7FF65EB0-791F-497C-9DBF-16B8DDFA3CED")]
		[DomainRole(DomainRoleOrder.Target, PropertyName = "FunctionBlock", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts/InPort.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.One)]
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts/InPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctioBlockHasInPorts/InPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		public override InPort InPort
		{
			[DebuggerStepThrough]
			get
			{
				return ((InPort)(DomainRoleInfo.GetRolePlayer(this, FunctioBlockHasInPorts.InPortDomainRoleId)));
			}
			[DebuggerStepThrough]
			set
			{
				// Swaps which port this link owns. The earlier port loses its owning link, which
				// the One multiplicity on the InPort role does not allow to stay that way in a
				// valid model.
				DomainRoleInfo.SetRolePlayer(this, FunctioBlockHasInPorts.InPortDomainRoleId, (ModelElement)value);				
			}
		}
		/// <summary>
		/// Helper method to get the InPort elements linked to the element
		/// playing the 'FunctionBlock' role.
		/// </summary>
		/// <param name="element">The element playing the 'FunctionBlock'</param>
		[DebuggerStepThrough]
		public static LinkedElementCollection<InPort> GetInPorts(FunctionBlock element)
		{
			// Live collection of owned ports; removing a port here deletes the embedding link, and
			// because the link propagates delete, the port goes with it.
			return GetRoleCollection<LinkedElementCollection<InPort>, InPort>(element, FunctionBlockDomainRoleId);
		}
		#endregion
	    #endregion
	
	    #region RoleId accessors and links getter

		/// <summary>
		/// Gets the Id of the 'FunctionBlock' role.
		/// </summary>
		public static readonly System.Guid FunctionBlockDomainRoleId = new System.Guid(0x973f9605, 0x8a1c, 0x4495, 0xa3, 0xd8, 0xf8, 0x3b, 0xa8, 0x78, 0x33, 0x8f);

		/// <summary>
		/// Helper method to get the link of type 'FunctioBlockHasInPorts'	
		/// in which the element is playing the 'InPort' role.
		/// </summary>
		/// <param name="inPortInstance">The element playing the 'InPort'</param>
		/// <returns>The link or null</returns>
		[DebuggerStepThrough]
		public static FunctioBlockHasInPorts GetLinkToFunctionBlock(InPort inPortInstance)
		{
			// The InPort role has multiplicity One, so a well-formed model holds at most one such
			// link per port. An empty list means the port is not yet owned, and null is returned
			// then; if more than one link exists, only the first is returned.
			IList<FunctioBlockHasInPorts> links = DomainRoleInfo.GetElementLinks<FunctioBlockHasInPorts>(inPortInstance, InPortDomainRoleId);
			if (links.Count == 0)
			{
				return null;
			}
			return links[0];
		}
		

		/// <summary>
		/// Gets the Id of the 'InPort' role.
		/// </summary>
		public static readonly System.Guid InPortDomainRoleId = new System.Guid(0x7ff65eb0, 0x791f, 0x497c, 0x9d, 0xbf, 0x16, 0xb8, 0xdd, 0xfa, 0x3c, 0xed);

		/// <summary>
		/// Helper method to get read-only links of type 'FunctioBlockHasInPorts'	
		/// in which the element is playing the 'FunctionBlock' role.
		/// </summary>
		/// <param name="functionBlockInstance">The element playing the 'FunctionBlock'</param>
		/// <returns>Read-only list of links</returns>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<FunctioBlockHasInPorts> GetLinksToInPorts(FunctionBlock functionBlockInstance)
		{
			return DomainRoleInfo.GetElementLinks<FunctioBlockHasInPorts>(functionBlockInstance, FunctionBlockDomainRoleId);
		}
		
		/// <summary>
		/// Helper method to get read-only instances of links of type 'FunctioBlockHasInPorts'	
		/// in which the opposite end is playing the 'InPort' role.
		/// </summary>
		/// <param name="source">Read-only list of playing the 'FunctionBlock'</param>
		/// <param name="target">Read-only list of playing the 'InPort'</param>
		/// <returns>Read-only list of links</returns>
		[DebuggerStepThrough]
		public static ReadOnlyCollection<FunctioBlockHasInPorts> GetLinks(FunctionBlock source, InPort target)
		{
			List<FunctioBlockHasInPorts> links = new List<FunctioBlockHasInPorts>();
			// Same pattern as the comment relationship: scan the source's links and keep every one
			// whose InPort equals target. A null target throws once any link is present.
			foreach (FunctioBlockHasInPorts link in DomainRoleInfo.GetElementLinks<FunctioBlockHasInPorts>(source, FunctioBlockHasInPorts.FunctionBlockDomainRoleId))
			{
				if (target.Equals(link.InPort))
				{
					links.Add(link);
				}
			}
			return links.AsReadOnly();
		}			
		
		/// <summary>
		/// Helper method to get link of type 'FunctioBlockHasInPorts'	
		/// in which the opposite end is playing the 'InPort' role.
		/// </summary>
		/// <param name="source">Instance playing the 'FunctionBlock'</param>
		/// <param name="target">Instance playing the 'InPort'</param>
		/// <returns>Required link or null</returns>
		[DebuggerStepThrough]
		public static FunctioBlockHasInPorts GetLink(FunctionBlock source, InPort target)
		{
			// Returns the first link from source whose InPort equals target, or null if none. A
			// null target throws when source owns any port.
			foreach (FunctioBlockHasInPorts link in DomainRoleInfo.GetElementLinks<FunctioBlockHasInPorts>(source, FunctioBlockHasInPorts.FunctionBlockDomainRoleId))
			{
				if (target.Equals(link.InPort))
				{
					return link;
				}
			}
			return null;
		}
		 #endregion
	}
	#endregion	
}
