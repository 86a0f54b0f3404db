using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Relationship between variable and target usages
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[System.CLSCompliant(true)]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Generated code.")]
	[DomainRelationship(IsEmbedding = true)]
	[DomainObjectId("95394a97-e38a-4a85-a817-f46a9fe97b43")]
	public partial class VariableHasTargetUsages : VariableHasUsages
	{
		#region Constructor, domain class and relationship Ids
	
		/// <summary>
		/// VariableHasTargetUsages domain relationship id. 
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x95394a97, 0xe38a, 0x4a85, 0xa8, 0x17, 0xf4, 0x6a, 0x9f, 0xe9, 0x7b, 0x43);
	
		/// <summary>
		/// VariableDomainRole domain role id.
		/// </summary>
		public static readonly global::System.Guid VariableDomainRoleId = new global::System.Guid(0x2FFAF8A2, 0x9290, 0x4B61, 0x87, 0x45, 0x5E, 0x00, 0x30, 0x61, 0x2E, 0xE6);	
	
		/// <summary>
		/// VariableUsagesDomainRole domain role id.
		/// </summary>
		public static readonly global::System.Guid VariableUsagesDomainRoleId = new global::System.Guid(0x56577683, 0xF7A1, 0x4702, 0x9D, 0x74, 0xBE, 0x3B, 0xD1, 0x42, 0xEA, 0x46);
	

		/// <summary>
		/// Constructor which takes the SourceRole and TargetRole.
		/// Not intended for direct use, use instead Create method.
		/// </summary>
		/// <param name="source">RoleAssignment for first role supported by this type.</param>
		/// <param name="target">RoleAssignment for second role supported by this type.</param>
		public VariableHasTargetUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages target) : 
				base((source != null) ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(VariableHasTargetUsages.VariableDomainRoleId, source), new RoleAssignment(VariableHasTargetUsages.VariableUsagesDomainRoleId, target) }, null)
		{
		}

		/// <summary>
		/// Constructor for <see cref="VariableHasTargetUsages"/> which takes role assignments
		/// that specify the participants in the relationship. Not intended for direct use, 
		/// use instead Create method.
		/// </summary>
		/// <param name="store">Context store.</param>
		/// <param name="roleAssignments">RoleAssignment for each role supported by this type.</param>
		public VariableHasTargetUsages(global::Microsoft.VisualStudio.Modeling.Store store, params RoleAssignment[] roleAssignments) : 
				base( (store != null) ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// Constructor for <see cref="VariableHasTargetUsages"/> which takes role assignments
		/// and property assignments. Not intended
		/// for direct use, use instead Create method.
		/// </summary>
		/// <param name="store">Context store.</param>
		/// <param name="roleAssignments">RoleAssignment for each role supported by this type.</param>
		/// <param name="propertyAssignments">PropertyAssignment for each property supported by this type.</param>
		public VariableHasTargetUsages(global::Microsoft.VisualStudio.Modeling.Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : 
				base( (store != null) ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor for <see cref="VariableHasTargetUsages"/> which takes role assignments
		/// that specify the participants in the relationship.
		/// created in given partition, with given Id. Not intended
		/// for direct use, use instead Create method.
		/// </summary>
		/// <param name="partition">The element will be created in this partition. This
		/// must not be a null parameter. A default partition can be retrieved
		/// using the <see cref="Microsoft.VisualStudio.Modeling.Store.DefaultPartition"/> property on the context store.</param>
		/// <param name="roleAssignments">RoleAssignment for each role supported by this type.</param>
		public VariableHasTargetUsages(global::Microsoft.VisualStudio.Modeling.Partition partition, params RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// Constructor for <see cref="VariableHasTargetUsages"/> which takes role assignments
		/// and property assignments. created in given partition, with given Id. Not intended
		/// for direct use, use instead Create method.
		/// </summary>
		/// <param name="partition">The element will be created in this partition. This
		/// must not be a null parameter. A default partition can be retrieved
		/// using the <see cref="Microsoft.VisualStudio.Modeling.Store.DefaultPartition"/> property on the context store.</param>
		/// <param name="roleAssignments">RoleAssignment for each role supported by this type.</param>
		/// <param name="propertyAssignments">PropertyAssignment for each property supported by this type.</param>
		public VariableHasTargetUsages(global::Microsoft.VisualStudio.Modeling.Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties
		// NOTE: Custom attributes on the property are inherited by subclasses.
		#region Variable domain role

		/// <summary>
		/// Provides strongly typed access to the role property that returns the wrapped role in the relationship <see cref="VariableHasTargetUsages"/>. Source role Variable. Multiplicity One.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages/Variable.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages/Variable.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropagatesCopy=PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity = Multiplicity.One, PropertyName = "TargetUsages", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages/Variable.PropertyDisplayName")]
		[DomainObjectId("2ffaf8a2-9290-4b61-8745-5e0030612ee6")]
		public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable Variable
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cast never fails on a live link: the store only lets a Variable play this
				// role, and the override keeps the base VariableHasUsages contract while narrowing
				// access to this embedding's role id.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable)DomainRoleInfo.GetRolePlayer(this, VariableDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Reassigning the role player moves this link to another Variable inside the
				// current transaction; the Multiplicity One on the source side means a Variable
				// may hold only one such link, so the store rejects or replaces a second one at
				// commit.
				DomainRoleInfo.SetRolePlayer(this, VariableDomainRoleId, value);
			}
		}

		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable GetSourceVariable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages element)
		{
			// Navigation starts from the usages container and walks to the opposite end, so the
			// role id passed is the container's own role, not the Variable's. Returns null when
			// the container has no parent link or the argument is not a ModelElement.
			return DomainRoleInfo.GetLinkedElement(element as ModelElement, VariableUsagesDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable;
		}

		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetSourceVariable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable newVariable)
		{
			// Passing null removes the existing link, and because this role propagates delete,
			// removing the parent link this way deletes the VariableUsages container and
			// everything embedded under it.
			DomainRoleInfo.SetLinkedElement(element as ModelElement, VariableUsagesDomainRoleId, newVariable);
		}		
		#endregion
		#region VariableUsages domain role

		/// <summary>
		/// Provides strongly typed access to the role property that returns the wrapped role in the relationship <see cref="VariableHasTargetUsages"/>. Target role VariableUsages. Multiplicity ZeroOne.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages/VariableUsages.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages/VariableUsages.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropagatesDelete=true, PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.ZeroOne, PropertyName = "SourceVariable", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages/VariableUsages.PropertyDisplayName")]
		[DomainObjectId("56577683-f7a1-4702-9d74-be3bd142ea46")]
		public override global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages VariableUsages
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cast relies on the store having accepted only a VariableUsages for this
				// role; a null result means the link is being constructed or torn down.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages)DomainRoleInfo.GetRolePlayer(this, VariableUsagesDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Setting a different container detaches the old one from this link; with
				// PropagatesDelete on the target role, deleting the link later removes whichever
				// container is assigned at that moment.
				DomainRoleInfo.SetRolePlayer(this, VariableUsagesDomainRoleId, value);
			}
		}

		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages GetTargetUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable element)
		{
			// The Variable side has multiplicity ZeroOne toward its container, so a single linked
			// element is the most this can return; null means the Variable has no container yet.
			return DomainRoleInfo.GetLinkedElement(element as ModelElement, VariableDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages;
		}

		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetTargetUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages newVariableUsages)
		{
			// Assigning a new container replaces the previous link rather than adding a second
			// one, because the role is single-valued. Passing null unlinks and, through delete
			// propagation, removes the old container.
			DomainRoleInfo.SetLinkedElement(element as ModelElement, VariableDomainRoleId, newVariableUsages);
		}		
		#endregion
		#endregion

		#region Linking/Unlinking support

		/// <summary>
		/// Gets link instance of type VariableHasTargetUsages connecting the two provided instances.
		/// </summary>
		/// <param name="variableInstance">ModelElement instance participating in VariableHasTargetUsages.Variable role.</param>
		/// <returns>Link instance of type VariableHasTargetUsages connecting the provided instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static VariableHasTargetUsages GetLinkToTargetUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable variableInstance)
		{
			// Querying from the Variable's role returns every VariableHasTargetUsages link it
			// plays; multiplicity keeps that to at most one entry.
			global::System.Collections.Generic.IList<VariableHasTargetUsages> links = DomainRoleInfo.GetElementLinks<VariableHasTargetUsages>(variableInstance, VariableHasTargetUsages.VariableDomainRoleId);
			// An empty list is normal for a Variable without a container, and null is returned
			// instead of throwing so callers can test for absence.
			if (links.Count == 0)
				return  null;
			else
				return links[0];
		}

		/// <summary>
		/// Gets link instance of type VariableHasTargetUsages connecting the two provided instances.
		/// </summary>
		/// <param name="variableUsagesInstance">ModelElement instance participating in VariableHasTargetUsages.VariableUsages role.</param>
		/// <returns>Link instance of type VariableHasTargetUsages connecting the provided instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static VariableHasTargetUsages GetLinkToSourceVariable(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages variableUsagesInstance)
		{
			// The container may be embedded by only one parent, so the list holds zero or one
			// links.
			global::System.Collections.Generic.IList<VariableHasTargetUsages> links = DomainRoleInfo.GetElementLinks<VariableHasTargetUsages>(variableUsagesInstance, VariableHasTargetUsages.VariableUsagesDomainRoleId);
			// Zero links means the container is orphaned, which happens while it is being created
			// or deleted.
			if (links.Count == 0)
				return  null;
			else
				return links[0];
		}

		/// <summary>
		/// Gets all link instances of type VariableHasTargetUsages connecting the given instances.
		/// </summary>
		/// <param name="source">ModelElement instance participating in VariableHasTargetUsages.Variable role.</param>
		/// <param name="target">ModelElement instance participating in VariableHasTargetUsages.VariableUsages role.</param>
		/// <returns>Read only collection of all link instances of type VariableHasTargetUsages connecting the provided instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<VariableHasTargetUsages> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages target)
		{
			// Only links from the source side are read, then filtered by target, so a null source
			// is passed straight to the store and a null target throws at the Equals call below.
			global::System.Collections.ObjectModel.ReadOnlyCollection<VariableHasTargetUsages> links = DomainRoleInfo.GetElementLinks<VariableHasTargetUsages>(source, VariableHasTargetUsages.VariableDomainRoleId);
			global::System.Collections.Generic.List<VariableHasTargetUsages> returnValue = new global::System.Collections.Generic.List<VariableHasTargetUsages>();
			foreach (VariableHasTargetUsages link in links)
			{
				// Equality is tested on the target instance; duplicates cannot normally arise
				// here, so the result holds zero or one link.
				if (target.Equals(link.VariableUsages))
					returnValue.Add(link);
			}
			// The copy is wrapped read-only so callers cannot alter it; it does not track later
			// changes in the store.
			return returnValue.AsReadOnly();
		}

		/// <summary>
		/// Gets link instance of type VariableHasTargetUsages connecting the two provided instances.
		/// </summary>
		/// <param name="source">ModelElement instance participating in VariableHasTargetUsages.Variable role.</param>
		/// <param name="target">ModelElement instance participating in VariableHasTargetUsages.VariableUsages role.</param>
		/// <returns>Link instance of type VariableHasTargetUsages connecting the provided instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static VariableHasTargetUsages GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages target)
		{
			// Same scan as GetLinks but stops at the first match, which is enough because a
			// Variable has at most one link of this kind.
			foreach(VariableHasTargetUsages link in DomainRoleInfo.GetElementLinks<VariableHasTargetUsages>(source, VariableHasTargetUsages.VariableDomainRoleId))
			{
				// A null target throws here once any link exists; with no links the loop never
				// runs and null is returned.
				if (target.Equals(link.VariableUsages))
					return link;
			}
			// Null means the two elements are not linked by this relationship.
			return null;
		}
		#endregion
	}
	/// <summary>
	/// Embedding relationship between a VariableUsages container and its usages.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[System.CLSCompliant(true)]
	[DomainRelationship(IsEmbedding = true)]
	[DomainObjectId("d6180f78-0df6-4f50-8cd8-40cfd5027d2e")]
	public partial class VariableUsagesHasUsages : ElementLink
	{
		#region Constructor, domain class and relationship Ids
	
		/// <summary>
		/// VariableUsagesHasUsages domain relationship id. 
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xD6180F78, 0xDF6, 0x4F50, 0x8C, 0xD8, 0x40, 0xCF, 0xD5, 0x2, 0x7D, 0x2E);
	
		/// <summary>
		/// VariableUsagesDomainRole domain role id.
		/// </summary>
		public static readonly global::System.Guid VariableUsagesDomainRoleId = new System.Guid(0x24CD2B22, 0x097B, 0x4E8F, 0x97, 0xEB, 0xD6, 0x46, 0x48, 0xE7, 0xA4, 0x9F);	
	
		/// <summary>
		/// VariableUsageDomainRole domain role id.
		/// </summary>
		public static readonly global::System.Guid VariableUsageDomainRoleId = new System.Guid(0xDEF439FB, 0x3588, 0x428D, 0xA3, 0xA6, 0x1C, 0xE5, 0xE9, 0x9A, 0x7A, 0x6F);	
	

		/// <summary>
		/// Constructor which takes the SourceRole and TargetRole.
		/// Not intended for direct use, use instead Create method.
		/// </summary>
		/// <param name="source">RoleAssignment for first role supported by this type.</param>
		/// <param name="target">RoleAssignment for second role supported by this type.</param>
		public VariableUsagesHasUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage target) : 
				base((source != null) ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(VariableUsagesHasUsages.VariableUsagesDomainRoleId, source), new RoleAssignment(VariableUsagesHasUsages.VariableUsageDomainRoleId, target) }, null)
		{
		}

		/// <summary>
		/// Constructor for <see cref="VariableUsagesHasUsages"/> which takes role assignments
		/// that specify the participants in the relationship. Not intended for direct use, 
		/// use instead Create method.
		/// </summary>
		/// <param name="store">Context store.</param>
		/// <param name="roleAssignments">RoleAssignment for each role supported by this type.</param>
		public VariableUsagesHasUsages(global::Microsoft.VisualStudio.Modeling.Store store, params RoleAssignment[] roleAssignments) : 
				base( (store != null) ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, null)
		{
		}
	
		/// <summary>
		/// Constructor for <see cref="VariableUsagesHasUsages"/> which takes role assignments
		/// and property assignments. Not intended
		/// for direct use, use instead Create method.
		/// </summary>
		/// <param name="store">Context store.</param>
		/// <param name="roleAssignments">RoleAssignment for each role supported by this type.</param>
		/// <param name="propertyAssignments">PropertyAssignment for each property supported by this type.</param>
		public VariableUsagesHasUsages(global::Microsoft.VisualStudio.Modeling.Store store, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) : 
				base( (store != null) ? store.DefaultPartitionForClass(DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor for <see cref="VariableUsagesHasUsages"/> which takes role assignments
		/// that specify the participants in the relationship.
		/// created in given partition, with given Id. Not intended
		/// for direct use, use instead Create method.
		/// </summary>
		/// <param name="partition">The element will be created in this partition. This
		/// must not be a null parameter. A default partition can be retrieved
		/// using the <see cref="Microsoft.VisualStudio.Modeling.Store.DefaultPartition"/> property on the context store.</param>
		/// <param name="roleAssignments">RoleAssignment for each role supported by this type.</param>
		public VariableUsagesHasUsages(global::Microsoft.VisualStudio.Modeling.Partition partition, params RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// Constructor for <see cref="VariableUsagesHasUsages"/> which takes role assignments
		/// and property assignments. created in given partition, with given Id. Not intended
		/// for direct use, use instead Create method.
		/// </summary>
		/// <param name="partition">The element will be created in this partition. This
		/// must not be a null parameter. A default partition can be retrieved
		/// using the <see cref="Microsoft.VisualStudio.Modeling.Store.DefaultPartition"/> property on the context store.</param>
		/// <param name="roleAssignments">RoleAssignment for each role supported by this type.</param>
		/// <param name="propertyAssignments">PropertyAssignment for each property supported by this type.</param>
		public VariableUsagesHasUsages(global::Microsoft.VisualStudio.Modeling.Partition partition, RoleAssignment[] roleAssignments, params PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Domain Properties
		// NOTE: Custom attributes on the property are inherited by subclasses.
		#region VariableUsages domain role

		/// <summary>
		/// Provides strongly typed access to the role property that returns the wrapped role in the relationship <see cref="VariableUsagesHasUsages"/>. Source role VariableUsages. Multiplicity ZeroMany.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages/VariableUsages.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages/VariableUsages.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Source, PropagatesCopy=PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity = Multiplicity.ZeroMany, PropertyName = "Usages", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages/VariableUsages.PropertyDisplayName")]
		[DomainObjectId("24cd2b22-097b-4e8f-97eb-d64648e7a49f")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages VariableUsages
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The source role has ZeroMany multiplicity, so one container can own many such
				// links, but each link names exactly one container.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages)DomainRoleInfo.GetRolePlayer(this, VariableUsagesDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Moving a usage to another container reparents it; the usage must always have one
				// container, so it cannot be left without one at commit.
				DomainRoleInfo.SetRolePlayer(this, VariableUsagesDomainRoleId, value);
			}
		}

		[global::System.Diagnostics.DebuggerStepThrough]
		public static VariableUsages GetVariableUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage element)
		{
			// Walks from a usage to its owning container using the usage's own role id; null when
			// the usage is not yet embedded.
			return DomainRoleInfo.GetLinkedElement(element as ModelElement, VariableUsageDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages;
		}

		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetVariableUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages newVariableUsages)
		{
			// Assigning null removes the embedding link, and since the usage role propagates
			// delete, the usage itself is deleted with it.
			DomainRoleInfo.SetLinkedElement(element as ModelElement, VariableUsageDomainRoleId, newVariableUsages);
		}		
		#endregion
		#region VariableUsage domain role

		/// <summary>
		/// Provides strongly typed access to the role property that returns the wrapped role in the relationship <see cref="VariableUsagesHasUsages"/>. Target role VariableUsage. Multiplicity ExactlyOne.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages/VariableUsage.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages/VariableUsage.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainRole(DomainRoleOrder.Target, PropagatesDelete=true, PropagatesCopy=PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Multiplicity.One, PropertyName = "VariableUsages", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsagesHasUsages/VariableUsage.PropertyDisplayName")]
		[DomainObjectId("def439fb-3588-428d-a3a6-1ce5e99a7a6f")]
		public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage VariableUsage
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cast holds because only VariableUsage elements are accepted for the target
				// role.
				return (global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage)DomainRoleInfo.GetRolePlayer(this, VariableUsageDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Replacing the usage on an existing link detaches the old usage from its
				// container.
				DomainRoleInfo.SetRolePlayer(this, VariableUsageDomainRoleId, value);
			}
		}

		/// <summary>
		/// Gets a collection of property of type VariableUsage for from VariableUsagesVariableUsages.Usages
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage> GetUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages element)
		{
			// The returned collection is live: adding to it creates VariableUsagesHasUsages links
			// and removing from it deletes links, which in turn deletes the removed usages through
			// delete propagation. An empty container yields an empty collection, not null.
			return ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage>(element as ModelElement, VariableUsagesDomainRoleId);
		}
		#endregion
		#endregion

		#region Linking/Unlinking support

		/// <summary>
		/// Gets link instances of type VariableUsagesHasUsages connecting to given VariableUsages instance.
		/// </summary>
		/// <param name="variableUsagesInstance">ModelElement instance participating in VariableUsagesHasUsages.VariableUsages role.</param>
		/// <returns>Read only collection of link instances of type VariableUsagesHasUsages connecting to given VariableUsages instance.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<VariableUsagesHasUsages> GetLinksToUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages variableUsagesInstance)
		{
			// Returns every embedding link owned by the container, in the store's link order;
			// empty when the container has no usages.
			return DomainRoleInfo.GetElementLinks<VariableUsagesHasUsages>(variableUsagesInstance, VariableUsagesHasUsages.VariableUsagesDomainRoleId);
		}

		/// <summary>
		/// Gets link instance of type VariableUsagesHasUsages connecting the two provided instances.
		/// </summary>
		/// <param name="variableUsageInstance">ModelElement instance participating in VariableUsagesHasUsages.VariableUsage role.</param>
		/// <returns>Link instance of type VariableUsagesHasUsages connecting the provided instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static VariableUsagesHasUsages GetLinkToVariableUsages(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage variableUsageInstance)
		{
			// Multiplicity One on the usage side means a usage has at most one parent link, so
			// only the first entry matters.
			global::System.Collections.Generic.IList<VariableUsagesHasUsages> links = DomainRoleInfo.GetElementLinks<VariableUsagesHasUsages>(variableUsageInstance, VariableUsagesHasUsages.VariableUsageDomainRoleId);
			// Returns null rather than throwing while the usage is not yet embedded.
			if (links.Count == 0)
				return  null;
			else
				return links[0];
		}

		/// <summary>
		/// Gets all link instances of type VariableUsagesHasUsages connecting the given instances.
		/// </summary>
		/// <param name="source">ModelElement instance participating in VariableUsagesHasUsages.VariableUsages role.</param>
		/// <param name="target">ModelElement instance participating in VariableUsagesHasUsages.VariableUsage role.</param>
		/// <returns>Read only collection of all link instances of type VariableUsagesHasUsages connecting the provided instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<VariableUsagesHasUsages> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage target)
		{
			// Links are read from the container side, then filtered by target.
			global::System.Collections.ObjectModel.ReadOnlyCollection<VariableUsagesHasUsages> links = DomainRoleInfo.GetElementLinks<VariableUsagesHasUsages>(source, VariableUsagesHasUsages.VariableUsagesDomainRoleId);
			global::System.Collections.Generic.List<VariableUsagesHasUsages> returnValue = new global::System.Collections.Generic.List<VariableUsagesHasUsages>();
			foreach (VariableUsagesHasUsages link in links)
			{
				// A null target throws here whenever the container has any usages.
				if (target.Equals(link.VariableUsage))
					returnValue.Add(link);
			}
			// A read-only snapshot; later link changes do not show up in it.
			return returnValue.AsReadOnly();
		}

		/// <summary>
		/// Gets link instance of type VariableUsagesHasUsages connecting the two provided instances.
		/// </summary>
		/// <param name="source">ModelElement instance participating in VariableUsagesHasUsages.VariableUsages role.</param>
		/// <param name="target">ModelElement instance participating in VariableUsagesHasUsages.VariableUsage role.</param>
		/// <returns>Link instance of type VariableUsagesHasUsages connecting the provided instances.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static VariableUsagesHasUsages GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsages source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsage target)
		{
			// Returns the first link whose usage matches; a usage can be embedded once, so there
			// is no later match to miss.
			foreach(VariableUsagesHasUsages link in DomainRoleInfo.GetElementLinks<VariableUsagesHasUsages>(source, VariableUsagesHasUsages.VariableUsagesDomainRoleId))
			{
				// Comparison uses Equals on the target instance, so a null target throws as soon
				// as a link is found.
				if (target.Equals(link.VariableUsage))
					return link;
			}
			// Null means the usage is not embedded in this container.
			return null;
		}
		#endregion
	}
}
