#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainRelationship SafetyApplicationHasComments.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComment" +
		"s.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComment" +
		"s.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("717acf73-30d4-44c2-9299-4c38036735aa")]
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding=true)]
	public class SafetyApplicationHasComments : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		
		#region Constructor, domain class Id
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SafetyApplicationHasComments"/> class
		/// relating an existing <see cref="SafetyApplication"/> instance to a new <see cref="Comment"/> instance.
		/// </summary>
		/// <param name="source">The source of the link.</param>
		/// <param name="target">The target of the link.</param>
		public SafetyApplicationHasComments(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment target) : 
				base((source != null) ? source.Partition : null, new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(SafetyApplicationHasComments.SafetyApplicationDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(SafetyApplicationHasComments.CommentDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SafetyApplicationHasComments"/> class
		/// relating existing <see cref="SafetyApplication"/> and <see cref="Comment"/> instances.
		/// </summary>
		/// <param name="store">The <see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where the element is to be created.</param>
		/// <param name="roleAssignments">A list of relationship role assignments for the new link.</param>
		public SafetyApplicationHasComments(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base((store != null) ? store.DefaultPartitionForClass(SafetyApplicationHasComments.DomainClassId) : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SafetyApplicationHasComments"/> class
		/// relating existing <see cref="SafetyApplication"/> and <see cref="Comment"/> instances.
		/// </summary>
		/// <param name="store">The <see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where the element is to be created.</param>
		/// <param name="roleAssignments">A list of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">A list of property assignments for the new link.</param>
		public SafetyApplicationHasComments(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base((store != null) ? store.DefaultPartitionForClass(SafetyApplicationHasComments.DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SafetyApplicationHasComments"/> class.
		/// </summary>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">A list of relationship role assignments for the new link.</param>
		public SafetyApplicationHasComments(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SafetyApplicationHasComments"/> class
		/// relating existing <see cref="SafetyApplication"/> and <see cref="Comment"/> instances.
		/// </summary>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">A list of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">A list of property assignments for the new link.</param>
		public SafetyApplicationHasComments(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// DomainClass Id for 
		/// DomainRelationship FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("717acf73-30d4-44c2-9299-4c38036735aa");
		#endregion
		#region Domain Role Ids
		/// <summary>
		/// Domain Role 'SafetyApplication' Id.
		/// </summary>
		public static readonly System.Guid SafetyApplicationDomainRoleId = new System.Guid("9565e926-a9f8-4a87-b082-61e84fb9ac93");
		
		/// <summary>
		/// Domain Role 'Comment' Id.
		/// </summary>
		public static readonly System.Guid CommentDomainRoleId = new System.Guid("b018b737-02ff-4560-99bc-85e1c2861442");
		#endregion
		#region Domain Role Properties
		#region Source domain role 'SafetyApplication' navigation property
		/// <summary>
		/// AGGREGATES Source domain role.
		/// </summary>   
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComment" +
			"s/SafetyApplication.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComment" +
			"s/SafetyApplication.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainRole(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="Comments", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComment" +
			"s/SafetyApplication.PropertyDisplayName", PropagatesCopy=Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity=Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("9565e926-a9f8-4a87-b082-61e84fb9ac93")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication SafetyApplication
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, SafetyApplicationDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, SafetyApplicationDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the SafetyApplication linked to the given Comment.
		/// </summary>   
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication GetSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment element)
		{
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, SafetyApplicationHasComments.CommentDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication;
		}
		
		/// <summary>
		/// Sets the SafetyApplication linked to the given Comment.
		/// </summary>   
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static void SetSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication newSafetyApplication)
		{
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, SafetyApplicationHasComments.CommentDomainRoleId, newSafetyApplication);
		}
		#endregion
		#region Target domain role 'Comment' navigation property
		/// <summary>
		/// Target domain role.
		/// </summary>   
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComment" +
			"s/Comment.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComment" +
			"s/Comment.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainRole(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="SafetyApplication", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComment" +
			"s/Comment.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("b018b737-02ff-4560-99bc-85e1c2861442")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment Comment
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, CommentDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, CommentDomainRoleId, value);
			}
		}
		#endregion
		#endregion
		#region Role Collections
		
		/// <summary>
		/// Gets a <see cref="FenteFen.SALDesigner.SafetyApplicationLanguage.Comment"/> collection instance that can be
		/// used to iterate all Comments entities related to
		/// SafetyApplication instances via a
		/// SafetyApplicationHasComments instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment> GetComments(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element)
		{
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment>(element, SafetyApplicationHasComments.SafetyApplicationDomainRoleId);
		}

		/// <summary>
		/// Gets a <see cref="SafetyApplicationHasComments"/> collection instance that can be
		/// used to iterate all SafetyApplicationHasComments links to
		/// Comment instances via a
		/// SafetyApplicationHasComments instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments> GetLinksToComments(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplicationInstance)
		{
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments>(safetyApplicationInstance, SafetyApplicationHasComments.SafetyApplicationDomainRoleId);
		}
		#endregion
		
		#region Role navigation through properties


		/// <summary>
		/// Gets the single SafetyApplicationHasComments link to an instance of the  FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication class that
		/// is related via the Comments role.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments GetLinkToSafetyApplication(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment commentInstance)
		{
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments> links = 
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments>(commentInstance, SafetyApplicationHasComments.CommentDomainRoleId);
			return links.Count == 0 ? null : (SafetyApplicationHasComments)links[0];
		}

		#endregion
		
		#region DomainRelationship implementation
		
		
		/// <summary>
		/// Gets all SafetyApplicationHasComments for supplied SafetyApplication and Comment instances.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment target)
		{
			System.Collections.Generic.List<SafetyApplicationHasComments> result = new System.Collections.Generic.List<SafetyApplicationHasComments>();
			foreach (SafetyApplicationHasComments link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments>(source, SafetyApplicationHasComments.SafetyApplicationDomainRoleId))
			{
				if (target.Equals(link.Comment))
				{
					result.Add(link);
				}
			}

			return result.AsReadOnly();
		}
		
		/// <summary>
		/// Gets the SafetyApplicationHasComments for supplied SafetyApplication and Comment instances.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static SafetyApplicationHasComments GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment target)
		{
			foreach (SafetyApplicationHasComments link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments>(source, SafetyApplicationHasComments.SafetyApplicationDomainRoleId))
			{
				if (target.Equals(link.Comment))
				{
					return link;
				}
			}

			return null;
		}

		#endregion
	}
	/// <summary>
	/// DomainRelationship FunctionBlockPortHasPortMappings.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHas" +
		"PortMappings.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHas" +
		"PortMappings.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("7cbbbfd7-0f76-40bd-8ed8-1389c24764dd")]
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding=true)]
	public class FunctionBlockPortHasPortMappings : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		
		#region Constructor, domain class Id
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionBlockPortHasPortMappings"/> class
		/// relating an existing <see cref="FunctionBlockPort"/> instance to a new <see cref="PortMapping"/> instance.
		/// </summary>
		/// <param name="source">The source of the link.</param>
		/// <param name="target">The target of the link.</param>
		public FunctionBlockPortHasPortMappings(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping target) : 
				base((source != null) ? source.Partition : null, new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(FunctionBlockPortHasPortMappings.FunctionBlockPortDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(FunctionBlockPortHasPortMappings.PortMappingDomainRoleId, target) }, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionBlockPortHasPortMappings"/> class
		/// relating existing <see cref="FunctionBlockPort"/> and <see cref="PortMapping"/> instances.
		/// </summary>
		/// <param name="store">The <see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where the element is to be created.</param>
		/// <param name="roleAssignments">A list of relationship role assignments for the new link.</param>
		public FunctionBlockPortHasPortMappings(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base((store != null) ? store.DefaultPartitionForClass(FunctionBlockPortHasPortMappings.DomainClassId) : null, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionBlockPortHasPortMappings"/> class
		/// relating existing <see cref="FunctionBlockPort"/> and <see cref="PortMapping"/> instances.
		/// </summary>
		/// <param name="store">The <see cref="global::Microsoft.VisualStudio.Modeling.Store"/> where the element is to be created.</param>
		/// <param name="roleAssignments">A list of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">A list of property assignments for the new link.</param>
		public FunctionBlockPortHasPortMappings(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base((store != null) ? store.DefaultPartitionForClass(FunctionBlockPortHasPortMappings.DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionBlockPortHasPortMappings"/> class.
		/// </summary>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">A list of relationship role assignments for the new link.</param>
		public FunctionBlockPortHasPortMappings(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionBlockPortHasPortMappings"/> class
		/// relating existing <see cref="FunctionBlockPort"/> and <see cref="PortMapping"/> instances.
		/// </summary>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> where the new element is to be created.</param>
		/// <param name="roleAssignments">A list of relationship role assignments for the new link.</param>
		/// <param name="propertyAssignments">A list of property assignments for the new link.</param>
		public FunctionBlockPortHasPortMappings(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		
		/// <summary>
		/// DomainClass Id for 
		/// DomainRelationship FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("7cbbbfd7-0f76-40bd-8ed8-1389c24764dd");
		#endregion
		#region Domain Role Ids
		/// <summary>
		/// Domain Role 'FunctionBlockPort' Id.
		/// </summary>
		public static readonly System.Guid FunctionBlockPortDomainRoleId = new System.Guid("7ef54b0b-612c-4653-8f60-958d0e6c8082");
		
		/// <summary>
		/// Domain Role 'PortMapping' Id.
		/// </summary>
		public static readonly System.Guid PortMappingDomainRoleId = new System.Guid("e4844501-fd3c-4e69-b72f-67941d81d77f");
		#endregion
		#region Domain Role Properties
		#region Source domain role 'FunctionBlockPort' navigation property
		/// <summary>
		/// AGGREGATES Source domain role.
		/// </summary>   
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHas" +
			"PortMappings/FunctionBlockPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHas" +
			"PortMappings/FunctionBlockPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainRole(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="PortMappings", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHas" +
			"PortMappings/FunctionBlockPort.PropertyDisplayName", PropagatesCopy=Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity=Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("7ef54b0b-612c-4653-8f60-958d0e6c8082")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort FunctionBlockPort
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, FunctionBlockPortDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, FunctionBlockPortDomainRoleId, value);
			}
		}
		
		/// <summary>
		/// Gets the FunctionBlockPort linked to the given PortMapping.
		/// </summary>   
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort GetFunctionBlockPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping element)
		{
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, FunctionBlockPortHasPortMappings.PortMappingDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
		}
		
		/// <summary>
		/// Sets the FunctionBlockPort linked to the given PortMapping.
		/// </summary>   
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static void SetFunctionBlockPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort newFunctionBlockPort)
		{
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, FunctionBlockPortHasPortMappings.PortMappingDomainRoleId, newFunctionBlockPort);
		}
		#endregion
		#region Target domain role 'PortMapping' navigation property
		/// <summary>
		/// Target domain role.
		/// </summary>   
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHas" +
			"PortMappings/PortMapping.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHas" +
			"PortMappings/PortMapping.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainRole(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="FunctionBlockPort", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHas" +
			"PortMappings/PortMapping.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=Microsoft.VisualStudio.Modeling.Multiplicity.ZeroOne)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("e4844501-fd3c-4e69-b72f-67941d81d77f")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping PortMapping
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, PortMappingDomainRoleId)));
			}
			[global::System.Diagnostics.DebuggerStepThrough()]
			set
			{
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, PortMappingDomainRoleId, value);
			}
		}
		#endregion
		#endregion
		#region Role Collections
		
		/// <summary>
		/// Gets a <see cref="FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping"/> collection instance that can be
		/// used to iterate all PortMappings entities related to
		/// FunctionBlockPort instances via a
		/// FunctionBlockPortHasPortMappings instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping> GetPortMappings(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element)
		{
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping>(element, FunctionBlockPortHasPortMappings.FunctionBlockPortDomainRoleId);
		}

		/// <summary>
		/// Gets a <see cref="FunctionBlockPortHasPortMappings"/> collection instance that can be
		/// used to iterate all FunctionBlockPortHasPortMappings links to
		/// PortMapping instances via a
		/// FunctionBlockPortHasPortMappings instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings> GetLinksToPortMappings(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort functionBlockPortInstance)
		{
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings>(functionBlockPortInstance, FunctionBlockPortHasPortMappings.FunctionBlockPortDomainRoleId);
		}
		#endregion
		
		#region Role navigation through properties


		/// <summary>
		/// Gets the single FunctionBlockPortHasPortMappings link to an instance of the  FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort class that
		/// is related via the PortMappings role.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings GetLinkToFunctionBlockPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping portMappingInstance)
		{
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings> links = 
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings>(portMappingInstance, FunctionBlockPortHasPortMappings.PortMappingDomainRoleId);
			return links.Count == 0 ? null : (FunctionBlockPortHasPortMappings)links[0];
		}

		#endregion
		
		#region DomainRelationship implementation
		
		
		/// <summary>
		/// Gets all FunctionBlockPortHasPortMappings for supplied FunctionBlockPort and PortMapping instances.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping target)
		{
			System.Collections.Generic.List<FunctionBlockPortHasPortMappings> result = new System.Collections.Generic.List<FunctionBlockPortHasPortMappings>();
			foreach (FunctionBlockPortHasPortMappings link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings>(source, FunctionBlockPortHasPortMappings.FunctionBlockPortDomainRoleId))
			{
				if (target.Equals(link.PortMapping))
				{
					result.Add(link);
				}
			}

			return result.AsReadOnly();
		}
		
		/// <summary>
		/// Gets the FunctionBlockPortHasPortMappings for supplied FunctionBlockPort and PortMapping instances.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static FunctionBlockPortHasPortMappings GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping target)
		{
			foreach (FunctionBlockPortHasPortMappings link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings>(source, FunctionBlockPortHasPortMappings.FunctionBlockPortDomainRoleId))
			{
				if (target.Equals(link.PortMapping))
				{
					return link;
				}
			}

			return null;
		}

		#endregion
	}
}
#pragma warning restore 1591
