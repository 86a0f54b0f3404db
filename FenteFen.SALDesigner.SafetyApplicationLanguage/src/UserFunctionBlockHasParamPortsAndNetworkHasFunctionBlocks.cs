namespace FenteFen.SALDesigner.SafetyApplicationLanguage
	{
		#pragma warning disable 1591
		
		#region UserFunctionBlockHasParamPorts domain relationship
	
		/// <summary>
		/// Represents the domain relationship 'UserFunctionBlockHasParamPorts'.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainObjectId("8de3ab98-08d9-4cd9-a426-c1b794a67347")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
		[global::System.CLSCompliant(true)]
		[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
		public partial class UserFunctionBlockHasParamPorts : FunctionBlockBaseHasParamPorts
		{
			#region Domain role Ids
					
			/// <summary>
			/// GUID domain class Id.
			/// </summary>            
			public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x8de3ab98U, 0x8d9, 0x4cd9, 0xa4, 0x26, 0xc1, 0xb7, 0x94, 0xa6, 0x73, 0x47);
			
			/// <summary>
			/// GUID for the UserFunctionBlock domain role.
			/// </summary>
			public static readonly global::System.Guid UserFunctionBlockDomainRoleId = new global::System.Guid(0x6c9406f8U, 0xf60a, 0x4ee9, 0xbc, 0xe6, 0x28, 0x12, 0x0a, 0x85, 0x32, 0xf7);
									
			/// <summary>
			/// GUID for the ParameterPort domain role.
			/// </summary>
			public static readonly global::System.Guid ParameterPortDomainRoleId = new global::System.Guid(0x0fd66bc3U, 0xf787, 0x4e15, 0xab, 0x20, 0xfb, 0xaf, 0x4a, 0xb3, 0x39, 0x19);
			#endregion
			#region Constructor, domain role player properties
			
			/// <summary>
			/// Creates a <see cref="UserFunctionBlockHasParamPorts" /> link in the same partition as the given UserFunctionBlock.
			/// </summary>
			/// <param name="source">UserFunctionBlock to use as the source of the relationship.</param>
			/// <param name="target">ParameterPort to use as the target of the relationship.</param>
			public UserFunctionBlockHasParamPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort target)
				: 
					base(((source != null) ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId, target) }, ((global::Microsoft.VisualStudio.Modeling.PropertyAssignment[])null))
			{
			}
					
			/// <summary>
			/// Creates an instance of the <see cref="UserFunctionBlockHasParamPorts" /> domain relationship. The instance
			/// will be created and added to a new default partition of the model.
			/// </summary>
			/// <param name="store">Store where the domain relationship is to be created.</param>
			/// <param name="roleAssignments"><see cref="Microsoft.VisualStudio.Modeling.RoleAssignment" /> list to play relationship roles.</param>
			public UserFunctionBlockHasParamPorts(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
				: 
					base(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, ((global::Microsoft.VisualStudio.Modeling.PropertyAssignment[])null))
			{
			}
					
			/// <summary>
			/// Creates an instance of the <see cref="UserFunctionBlockHasParamPorts" /> domain relationship. The instance
			/// will be created and added to a new default partition of the model.
			/// </summary>
			/// <param name="store">Store where the domain relationship is to be created.</param>
			/// <param name="roleAssignments"><see cref="Microsoft.VisualStudio.Modeling.RoleAssignment" /> list to play relationship roles.</param>
			/// <param name="propertyAssignments"><see cref="Microsoft.VisualStudio.Modeling.PropertyAssignment" /> list of attribute properties to be set during instance creation.</param>
			public UserFunctionBlockHasParamPorts(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
				: 
					base(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
			{
			}
					
			/// <summary>
			/// Creates an instance of the <see cref="UserFunctionBlockHasParamPorts" /> domain relationship. The instance
			/// will be created and added to the partition provided.
			/// </summary>
			/// <param name="partition">Partition where the domain relationship is to be created.</param>
			/// <param name="roleAssignments"><see cref="Microsoft.VisualStudio.Modeling.RoleAssignment" /> list to play relationship roles.</param>
			public UserFunctionBlockHasParamPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
				: 
					base(partition, roleAssignments, ((global::Microsoft.VisualStudio.Modeling.PropertyAssignment[])null))
			{
			}
					
			/// <summary>
			/// Creates an instance of the <see cref="UserFunctionBlockHasParamPorts" /> domain relationship. The instance
			/// will be created and added to the partition provided.
			/// </summary>
			/// <param name="partition">Partition where the domain relationship is to be created.</param>
			/// <param name="roleAssignments"><see cref="Microsoft.VisualStudio.Modeling.RoleAssignment" /> list to play relationship roles.</param>
			/// <param name="propertyAssignments"><see cref="Microsoft.VisualStudio.Modeling.PropertyAssignment" /> list of attribute properties to be set during instance creation.</param>
			public UserFunctionBlockHasParamPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
				: 
					base(partition, roleAssignments, propertyAssignments)
			{
			}
			#endregion
			/// <summary>
			/// Domain role 'UserFunctionBlock'.
			/// </summary>
			[Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="ParameterPorts", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts/UserFunctionBlock.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
			[Microsoft.VisualStudio.Modeling.DomainObjectId("6c9406f8-f60a-4ee9-bce6-28120a8532f7")]
			[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts/UserFunctionBlock.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
			[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts/UserFunctionBlock.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
			public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock UserFunctionBlock
			{
				// DebuggerStepThrough makes the debugger step over this accessor, so stepping into
				// a role read lands in the caller's next statement instead of here.
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					// A direct cast, not 'as'. If the player stored under
					// UserFunctionBlockDomainRoleId is some other element type, this throws
					// InvalidCastException rather than returning null. Because the source role is
					// typed as UserFunctionBlock, a well-formed link always holds one here.
					return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId)));
				}
				[global::System.Diagnostics.DebuggerStepThrough()]
				set
				{
					// Setting the source player moves this link, and the parameter port it embeds,
					// under the new UserFunctionBlock. The link object itself is kept, not
					// recreated, so code holding a reference to it still sees the same instance.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId, value);
				}
			}
			
			#region UserFunctionBlock collection and element linking methods
			/// <summary>
			/// <para>Gets a linked element role collection for the specified domain role.</para>
			/// <para>Implements linked element collection property accessor 'FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.ParameterPorts'.</para>
			/// </summary>
			/// <param name="element"><see cref="ModelElement" /> linked to this role.</param>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort> GetParameterPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element)
			{
				// Returns the collection bound to the UserFunctionBlock side of this relationship,
				// keyed by UserFunctionBlockDomainRoleId. The ParameterPorts property on
				// UserFunctionBlock is implemented through this method, so changing the role id
				// here changes what that property shows.
				return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId);
			}
						
			/// <summary>
			/// <para>Gets relationship links to the model element instances playing the specified relationship role. If no instance is playing the role, empty collection will be returned.</para>
			/// </summary>
			/// <param name="userFunctionBlockInstance">Model element to which this relationship role instance belongs.</param>
			/// <returns>Collection of <see cref="UserFunctionBlockHasParamPorts" /> type model element linking instances of the role player object.</returns>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts> GetLinksToParameterPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock userFunctionBlockInstance)
			{
				// Returns the links, not the ports. Use this when the link itself is needed, for
				// example to delete one embedding without touching other links of the block. When
				// the block has no ports, the collection is empty, not null.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts>(userFunctionBlockInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId);
			}
			#endregion
			
			/// <summary>
			/// Function block role inherited from the base relationship, mapped to the 'UserFunctionBlock' role.
			/// </summary>
			public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase FunctionBlockBase
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					// The base relationship FunctionBlockBaseHasParamPorts exposes its source as
					// FunctionBlockBase. This maps it onto the UserFunctionBlock role, so code
					// written against the base type reads the same player as code using this
					// class.
					return this.UserFunctionBlock;
				}
				[global::System.Diagnostics.DebuggerStepThrough()]
				set
				{
					// The cast throws InvalidCastException when value is a FunctionBlockBase that
					// is not a UserFunctionBlock. This keeps the base-typed setter from placing
					// another kind of block on the source role of this link. Null passes the cast
					// unchanged.
					this.UserFunctionBlock = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)value;
				}
			}
			/// <summary>
			/// Domain role 'ParameterPort'.
			/// </summary>
			[Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="UserFunctionBlock", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts/ParameterPort.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
			[Microsoft.VisualStudio.Modeling.DomainObjectId("0fd66bc3-f787-4e15-ab20-fbaf4ab33919")]
			[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts/ParameterPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
			[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts/ParameterPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
			public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort ParameterPort
			{
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					// Direct cast, so a player of the wrong type under ParameterPortDomainRoleId
					// throws instead of yielding null.
					return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId)));
				}
				[global::System.Diagnostics.DebuggerStepThrough()]
				set
				{
					// The ParameterPort role has multiplicity One, so a port is expected to sit in
					// exactly one such link. Pointing this link at a different port leaves the
					// previous port without this owner.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId, value);
				}
			}
			
			#region ParameterPort collection and element linking methods
			/// <summary>
			/// <para>Gets a linked element role instance for the specified domain role.</para>
			/// <para>Implements linked element accessor property 'FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.UserFunctionBlock'.</para>
			/// </summary>
			/// <param name="element"><see cref="ModelElement" /> containing relationship role properties.</param>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock GetUserFunctionBlock(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort element)
			{
				// The lookup uses 'as', so it returns null when the port has no link of this
				// relationship, and also when the linked element is not a UserFunctionBlock.
				// Callers must handle null; it never throws for a mismatched type the way the
				// instance role getters do.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
			}
			
			/// <summary>
			/// <para>Sets the role player of the specified domain role.</para>
			/// <para>Implements linked element accessor property 'FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.UserFunctionBlock'.</para>
			/// </summary>
			/// <param name="element"><see cref="ModelElement" /> containing relationship role properties.</param>
			/// <param name="newUserFunctionBlock">New role instance to be set.</param>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static void SetUserFunctionBlock(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock newUserFunctionBlock)
			{
				// Replaces whatever UserFunctionBlock link the port currently has under
				// ParameterPortDomainRoleId with one to newUserFunctionBlock. This is the setter
				// behind ParameterPort.UserFunctionBlock.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId, newUserFunctionBlock);
			}
			
			/// <summary>
			/// <para>Gets the relationship link that connects the given ParameterPort to its UserFunctionBlock.</para>
			/// </summary>
			/// <param name="parameterPortInstance">Model element to which this relationship role instance belongs.</param>
			/// <returns>The first link found, or null if there is none.</returns>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts GetLinkToUserFunctionBlock(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort parameterPortInstance)
			{
				// The search runs from the port side, using ParameterPortDomainRoleId, so only
				// links in which this port plays the target role are returned.
				global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts> linksToRolePlayer = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts>(parameterPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId);
				// Multiplicity One on the ParameterPort role means at most one link is normally
				// found. An empty list yields null rather than an exception.
				if ((linksToRolePlayer.Count == 0))
				{
					// Null here means the port is not yet, or no longer, embedded in a
					// UserFunctionBlock.
					return null;
				}
				else
				{
					// If more than one link were ever present, only the first in the list order is
					// returned and the rest are ignored.
					return linksToRolePlayer[0];
				}
			}
			#endregion
		
			#region Custom UserFunctionBlockHasParamPorts domain relationship code
		
			/// <summary>
			/// Gets all relationships that link the 'source' UserFunctionBlock
			/// with the 'target' ParameterPort
			/// passed as parameters
			/// If no relationships are found, empty collection is returned.
			/// </summary>
			/// <param name="source">Source role element.</param>
			/// <param name="target">Target role element.</param>
			/// <returns></returns>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::System.Collections.ObjectModel.ReadOnlyCollection<UserFunctionBlockHasParamPorts> GetLinks(UserFunctionBlock source, ParameterPort target)
			{
				// A fresh list is built on every call, so later changes to the model are not
				// reflected in a result already returned.
				System.Collections.Generic.List<UserFunctionBlockHasParamPorts> linksFound = new System.Collections.Generic.List<UserFunctionBlockHasParamPorts>();
		
				// The scan walks every port link of source, so its cost grows with the number of
				// ports on the block. For example, a block with 12 ports makes 12 comparisons even
				// when the match is first. The lookup starts from source, so a null source is
				// passed straight into GetElementLinks.
				foreach (UserFunctionBlockHasParamPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<UserFunctionBlockHasParamPorts>(source, UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId))
				{
					// Equals is called on target, so a null target throws NullReferenceException
					// on the first link. With a block that has no ports, the loop body never runs
					// and a null target goes unnoticed.
					if(target.Equals(link.ParameterPort))
					{
						// Every matching link is collected, so if the same block embeds the same
						// port through more than one link, all of them are returned, not just the
						// first.
						linksFound.Add(link);
					}
				}
		
				// AsReadOnly wraps the local list. Callers cannot add to or remove from it, and an
				// empty result is an empty collection, never null.
				return linksFound.AsReadOnly();
			}
		
			/// <summary>
			/// Gets a relationship that links 'target' ParameterPort
			/// with a specified 'source' UserFunctionBlock
			/// passed as parameters
			/// </summary>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static UserFunctionBlockHasParamPorts GetLink(UserFunctionBlock source, ParameterPort target)
			{
				// Same scan as GetLinks, but it stops at the first match. Of several links between
				// the same pair, only the earliest in the source's link order is returned.
				foreach (UserFunctionBlockHasParamPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<UserFunctionBlockHasParamPorts>(source, UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId))
				{
					// A null target throws here, as in GetLinks, unless the block has no port
					// links at all.
					if(target.Equals(link.ParameterPort))
					{
						return link;
					}
				}
		
				// Null means source does not embed target through this relationship.
				return null;
			}
		
			#endregion
		}
	
		#endregion
        
		#region NetworkHasFunctionBlocks domain relationship
	
		/// <summary>
		/// Represents the domain relationship 'NetworkHasFunctionBlocks'.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainObjectId("8ac80fa0-5669-41e2-bdfb-bf28bbd3a332")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
		[global::System.CLSCompliant(true)]
		[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding = true)]
		public partial class NetworkHasFunctionBlocks : NetworkHasFunctionBlockBases
		{
			#region Domain role Ids
					
			/// <summary>
			/// GUID domain class Id.
			/// </summary>            
			public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x8ac80fa0U, 0x5669, 0x41e2, 0xbd, 0xfb, 0xbf, 0x28, 0xbb, 0xd3, 0xa3, 0x32);
			
			/// <summary>
			/// GUID for the Network domain role.
			/// </summary>
			public static readonly global::System.Guid NetworkDomainRoleId = new global::System.Guid(0xd917da0cU, 0x6097, 0x4763, 0x80, 0x0d, 0xf2, 0xb6, 0x4a, 0x7a, 0xb4, 0xad);
									
			/// <summary>
			/// GUID for the FunctionBlock domain role.
			/// </summary>
			public static readonly global::System.Guid FunctionBlockDomainRoleId = new global::System.Guid(0xbeb3016du, 0xa428, 0x4ebf, 0xae, 0xc0, 0xf0, 0x6c, 0xb9, 0xd3, 0xc4, 0x90);
			#endregion
			#region Constructor, domain role player properties
			
			/// <summary>
			/// Creates a <see cref="NetworkHasFunctionBlocks" /> link in the same partition as the given Network.
			/// </summary>
			/// <param name="source">Network to use as the source of the relationship.</param>
			/// <param name="target">FunctionBlock to use as the target of the relationship.</param>
			public NetworkHasFunctionBlocks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock target)
				: 
					base(((source != null) ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.NetworkDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.FunctionBlockDomainRoleId, target) }, ((global::Microsoft.VisualStudio.Modeling.PropertyAssignment[])null))
			{
			}
					
			/// <summary>
			/// Creates an instance of the <see cref="NetworkHasFunctionBlocks" /> domain relationship. The instance
			/// will be created and added to a new default partition of the model.
			/// </summary>
			/// <param name="store">Store where the domain relationship is to be created.</param>
			/// <param name="roleAssignments"><see cref="Microsoft.VisualStudio.Modeling.RoleAssignment" /> list to play relationship roles.</param>
			public NetworkHasFunctionBlocks(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
				: 
					base(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, ((global::Microsoft.VisualStudio.Modeling.PropertyAssignment[])null))
			{
			}
					
			/// <summary>
			/// Creates an instance of the <see cref="NetworkHasFunctionBlocks" /> domain relationship. The instance
			/// will be created and added to a new default partition of the model.
			/// </summary>
			/// <param name="store">Store where the domain relationship is to be created.</param>
			/// <param name="roleAssignments"><see cref="Microsoft.VisualStudio.Modeling.RoleAssignment" /> list to play relationship roles.</param>
			/// <param name="propertyAssignments"><see cref="Microsoft.VisualStudio.Modeling.PropertyAssignment" /> list of attribute properties to be set during instance creation.</param>
			public NetworkHasFunctionBlocks(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
				: 
					base(((store != null) ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
			{
			}
					
			/// <summary>
			/// Creates an instance of the <see cref="NetworkHasFunctionBlocks" /> domain relationship. The instance
			/// will be created and added to the partition provided.
			/// </summary>
			/// <param name="partition">Partition where the domain relationship is to be created.</param>
			/// <param name="roleAssignments"><see cref="Microsoft.VisualStudio.Modeling.RoleAssignment" /> list to play relationship roles.</param>
			public NetworkHasFunctionBlocks(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
				: 
					base(partition, roleAssignments, ((global::Microsoft.VisualStudio.Modeling.PropertyAssignment[])null))
			{
			}
					
			/// <summary>
			/// Creates an instance of the <see cref="NetworkHasFunctionBlocks" /> domain relationship. The instance
			/// will be created and added to the partition provided.
			/// </summary>
			/// <param name="partition">Partition where the domain relationship is to be created.</param>
			/// <param name="roleAssignments"><see cref="Microsoft.VisualStudio.Modeling.RoleAssignment" /> list to play relationship roles.</param>
			/// <param name="propertyAssignments"><see cref="Microsoft.VisualStudio.Modeling.PropertyAssignment" /> list of attribute properties to be set during instance creation.</param>
			public NetworkHasFunctionBlocks(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
				: 
					base(partition, roleAssignments, propertyAssignments)
			{
			}
			#endregion
			/// <summary>
			/// Domain role 'Network'.
			/// </summary>
			[Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="FunctionBlocks", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks/Network.PropertyDisplayName", PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
			[Microsoft.VisualStudio.Modeling.DomainObjectId("d917da0c-6097-4763-800d-f2b64a7ab4ad")]
			[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks/Network.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
			[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks/Network.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
			public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network Network
			{
				// DebuggerStepThrough makes the debugger skip this accessor when stepping.
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					// Direct cast, so a non-Network player under NetworkDomainRoleId throws
					// InvalidCastException instead of returning null. The override narrows the
					// base relationship's Network role to this class's role id.
					return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.NetworkDomainRoleId)));
				}
				[global::System.Diagnostics.DebuggerStepThrough()]
				set
				{
					// Setting the source player moves this link, and the function block it embeds,
					// to another Network, keeping the same link instance.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.NetworkDomainRoleId, value);
				}
			}
			
			#region Network collection and element linking methods
			/// <summary>
			/// <para>Gets a linked element role instance for the specified domain role.</para>
			/// <para>Implements linked element accessor property 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.Network'.</para>
			/// </summary>
			/// <param name="element"><see cref="ModelElement" /> containing relationship role properties.</param>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network GetNetwork(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock element)
			{
				// Searches from the function block side with FunctionBlockDomainRoleId. Through
				// 'as', it returns null when the block has no such link or the linked element is
				// not a Network. The FunctionBlock role allows ZeroOne, so null is a normal answer
				// for a block that is not placed in any network.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.FunctionBlockDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network;
			}
			
			/// <summary>
			/// <para>Sets the role player of the specified domain role.</para>
			/// <para>Implements linked element accessor property 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock.Network'.</para>
			/// </summary>
			/// <param name="element"><see cref="ModelElement" /> containing relationship role properties.</param>
			/// <param name="newNetwork">New role instance to be set.</param>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static void SetNetwork(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network newNetwork)
			{
				// This is the setter behind FunctionBlock.Network. It replaces the block's current
				// link of this relationship with one to newNetwork.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.FunctionBlockDomainRoleId, newNetwork);
			}
			#endregion
			/// <summary>
			/// Domain role 'FunctionBlock'.
			/// </summary>
			[Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="Network", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks/FunctionBlock.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
			[Microsoft.VisualStudio.Modeling.DomainObjectId("beb3016d-a428-4ebf-aec0-f06cb9d3c490")]
			[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks/FunctionBlock.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
			[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks/FunctionBlock.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
			public virtual new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock FunctionBlock
			{
				// DebuggerStepThrough makes the debugger skip this accessor when stepping.
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					// The property is declared 'new', so it hides the base member of the same
					// name. Code typed as the base relationship reaches this player only through
					// FunctionBlockBase below. The direct cast throws for a player of the wrong
					// type.
					return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.FunctionBlockDomainRoleId)));
				}
				[global::System.Diagnostics.DebuggerStepThrough()]
				set
				{
					// Setting the target player re-points this link to another function block.
					// Multiplicity ZeroOne on that role means a block is expected to belong to at
					// most one Network through this relationship.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.FunctionBlockDomainRoleId, value);
				}
			}
			
			#region FunctionBlock collection and element linking methods
			/// <summary>
			/// <para>Gets a linked element role collection for the specified domain role.</para>
			/// <para>Implements linked element collection property accessor 'FenteFen.SALDesigner.SafetyApplicationLanguage.Network.FunctionBlocks'.</para>
			/// </summary>
			/// <param name="element"><see cref="ModelElement" /> linked to this role.</param>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock> GetFunctionBlocks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network element)
			{
				// Returns the collection bound to the Network side of this relationship, keyed by
				// NetworkDomainRoleId. Network.FunctionBlocks is implemented through this method,
				// and it holds only FunctionBlock targets of this relationship.
				return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.NetworkDomainRoleId);
			}
			
			/// <summary>
			/// Function block role inherited from the base relationship, mapped to the 'FunctionBlock' role.
			/// </summary>
			public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase FunctionBlockBase
			{
				// DebuggerStepThrough makes the debugger skip this accessor when stepping.
				[global::System.Diagnostics.DebuggerStepThrough()]
				get
				{
					// Maps the base relationship's FunctionBlockBase role onto the FunctionBlock
					// role, so base-typed code and this class read the same player.
					return this.FunctionBlock;
				}
				// DebuggerStepThrough makes the debugger skip this accessor when stepping.
				[global::System.Diagnostics.DebuggerStepThrough()]
				set
				{
					// The cast throws InvalidCastException for a FunctionBlockBase that is not a
					// FunctionBlock, so only FunctionBlock instances can be placed through the
					// base-typed setter. Null passes the cast unchanged.
					this.FunctionBlock = (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock)value;
				}
			}
			
			/// <summary>
			/// <para>Gets relationship links to the model element instances playing the specified relationship role. If no instance is playing the role, empty collection will be returned.</para>
			/// </summary>
			/// <param name="networkInstance">Model element to which this relationship role instance belongs.</param>
			/// <returns>Collection of <see cref="NetworkHasFunctionBlocks" /> type model element linking instances of the role player object.</returns>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks> GetLinksToFunctionBlocks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network networkInstance)
			{
				// Returns the links from the Network side. When the network has no function
				// blocks, the collection is empty, not null.
				return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks>(networkInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.NetworkDomainRoleId);
			}
						
			
			/// <summary>
			/// <para>Gets the relationship link that connects the given FunctionBlock to its Network.</para>
			/// </summary>
			/// <param name="functionBlockInstance">Model element to which this relationship role instance belongs.</param>
			/// <returns>The first link found, or null if there is none.</returns>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks GetLinkToNetwork(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock functionBlockInstance)
			{
				// Only links in which this function block plays the target role of this
				// relationship are found.
				global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks> linksToRolePlayer = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks>(functionBlockInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkHasFunctionBlocks.FunctionBlockDomainRoleId);
				// ZeroOne on the FunctionBlock role means an empty result is expected for a block
				// outside any network, and this yields null instead of throwing.
				if ((linksToRolePlayer.Count == 0))
				{
					// Null means the block is currently not embedded in a Network through this
					// relationship.
					return null;
				}
				else
				{
					// If several links were present, only the first in list order is returned.
					return linksToRolePlayer[0];
				}
			}
			#endregion
		
			#region Custom NetworkHasFunctionBlocks domain relationship code
		
			/// <summary>
			/// Gets all relationships that link the 'source' Network
			/// with the 'target' FunctionBlock
			/// passed as parameters
			/// If no relationships are found, empty collection is returned.
			/// </summary>
			/// <param name="source">Source role element.</param>
			/// <param name="target">Target role element.</param>
			/// <returns></returns>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static global::System.Collections.ObjectModel.ReadOnlyCollection<NetworkHasFunctionBlocks> GetLinks(Network source, FunctionBlock target)
			{
				// A new list is built per call, so the result is a snapshot taken at the time of
				// the call.
				System.Collections.Generic.List<NetworkHasFunctionBlocks> linksFound = new System.Collections.Generic.List<NetworkHasFunctionBlocks>();
		
				// The cost is one comparison per function block in source. For example, a network
				// with 40 blocks is scanned fully when target is not among them.
				foreach (NetworkHasFunctionBlocks link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<NetworkHasFunctionBlocks>(source, NetworkHasFunctionBlocks.NetworkDomainRoleId))
				{
					// Equals is called on target, so a null target throws NullReferenceException
					// as soon as the network has at least one link.
					if(target.Equals(link.FunctionBlock))
					{
						// All matching links are kept, so duplicate links between the same Network
						// and FunctionBlock are all returned.
						linksFound.Add(link);
					}
				}
		
				// The result is read-only. It is an empty collection, never null, when nothing
				// matches.
				return linksFound.AsReadOnly();
			}
		
			/// <summary>
			/// Gets a relationship that links 'target' FunctionBlock
			/// with a specified 'source' Network
			/// passed as parameters
			/// </summary>
			[global::System.Diagnostics.DebuggerStepThrough()]
			public static NetworkHasFunctionBlocks GetLink(Network source, FunctionBlock target)
			{
				// Stops at the first match. Of duplicate links between the pair, only the earliest
				// in the network's link order is returned.
				foreach (NetworkHasFunctionBlocks link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<NetworkHasFunctionBlocks>(source, NetworkHasFunctionBlocks.NetworkDomainRoleId))
				{
					// A null target throws here, unless the network has no function block links at
					// all.
					if(target.Equals(link.FunctionBlock))
					{
						return link;
					}
				}
		
				// Null means target is not embedded in source through this relationship.
				return null;
			}
		
			#endregion
		}
	
		#endregion
		#pragma warning restore 1591
	}
