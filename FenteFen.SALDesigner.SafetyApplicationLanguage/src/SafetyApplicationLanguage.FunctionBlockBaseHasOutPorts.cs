/*
 * Defines the embedding link in the Visual Studio modeling store that ties each OutPort to the
 * FunctionBlock that owns it. It specializes the FunctionBlockBaseHasOutPorts link so that its
 * base-typed FunctionBlockBase end is narrowed to FunctionBlock. A link is built either from a
 * source and target pair, taking the partition from the source, or from a store or partition plus
 * role assignments. Every read and write of an end goes through DomainRoleInfo, keyed by the two
 * static role ids, so those ids, the DomainObjectId attributes and the casts must stay in
 * agreement. The static helpers walk the same links from either end: from an OutPort to its one
 * owner, or from a FunctionBlock to its ports, its links, or its links to one given port.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;


	#region FunctionBlockHasOutPorts

	/// <summary>
	/// DomainRelationship FunctionBlockHasOutPorts domain class.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("61e35b08-78f7-4ab0-a30b-eb658029aa2f")]
	[Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding=true)]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	public class FunctionBlockHasOutPorts : FunctionBlockBaseHasOutPorts
	{
		#region Constructor

		/// <summary>
		/// FunctionBlockHasOutPorts domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x61e35b08, 0x78f7, 0x4ab0, 0xa3, 0x0b, 0xeb, 0x65, 0x80, 0x29, 0xaa, 0x2f);

		/// <summary>
		/// FunctionBlockHasOutPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasOutPorts(FunctionBlock source, OutPort target)
			: base((source != null) ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(FunctionBlockHasOutPorts.FunctionBlockDomainRoleId, source), new RoleAssignment(FunctionBlockHasOutPorts.OutPortDomainRoleId, target) }, null)
		{
		}

		/// <summary>
		/// FunctionBlockHasOutPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasOutPorts(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: base((store != null) ? store.DefaultPartitionForClass(FunctionBlockHasOutPorts.DomainClassId) : null, roleAssignments, null)
		{
		}

		/// <summary>
		/// FunctionBlockHasOutPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasOutPorts(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base((store != null) ? store.DefaultPartitionForClass(FunctionBlockHasOutPorts.DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// FunctionBlockHasOutPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasOutPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// FunctionBlockHasOutPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasOutPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion

		#region Domain Roles

		/// <summary>
		/// DomainRole FunctionBlock domain role id.
		/// </summary>
		public static readonly global::System.Guid FunctionBlockDomainRoleId = new global::System.Guid(0x79f9e35d, 0xf86b, 0x4a9e, 0x92, 0x8f, 0xf3, 0xc0, 0xa0, 0x05, 0x73, 0x1f);

		/// <summary>
		/// Gets or sets the FunctionBlockInstance associated with this FunctionBlockHasOutPorts.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts/FunctionBlock.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts/FunctionBlock.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainRoleAttribute(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = "OutPorts", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts/FunctionBlock.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity = Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("79f9e35d-f86b-4a9e-928f-f3c0a005731f")]
		public virtual FunctionBlock FunctionBlock
		{
			// The get and set accessors are marked DebuggerStepThrough, so the debugger steps over
			// these one-line role accessors instead of entering them.
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			get
			{
				// Looks up the element that plays the FunctionBlock (source) role on this link by
				// its role id, then casts it to FunctionBlock; a player of any other type would
				// make the cast throw InvalidCastException.
				return (FunctionBlock)DomainRoleInfo.GetRolePlayer(this, FunctionBlockHasOutPorts.FunctionBlockDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			set
			{
				// Replaces the source end of this existing link while the OutPort end stays put,
				// so the port moves to the new function block instead of gaining a second owner.
				DomainRoleInfo.SetRolePlayer(this, FunctionBlockHasOutPorts.FunctionBlockDomainRoleId, (global::Microsoft.VisualStudio.Modeling.ModelElement)value);
			}
		}

		/// <summary>
		/// The static GetFunctionBlock method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static FunctionBlock GetFunctionBlock(OutPort element)
		{
			// Starts from the OutPort side and follows the port's link to the opposite end; the as
			// cast gives null instead of throwing when the linked element is not a FunctionBlock.
			return (global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, FunctionBlockHasOutPorts.OutPortDomainRoleId) as FunctionBlock);
		}

		/// <summary>
		/// The static SetFunctionBlock method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static void SetFunctionBlock(OutPort element, FunctionBlock newFunctionBlock)
		{
			// Sets the owner from the port's side; the OutPort role is declared with multiplicity
			// One, so a port is kept to a single owner link rather than collecting more.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, FunctionBlockHasOutPorts.OutPortDomainRoleId, newFunctionBlock);
		}

		/// <summary>
		/// Gets or sets the FunctionBlockInstance associated with this FunctionBlockHasOutPorts.
		/// </summary>
		public override FunctionBlockBase FunctionBlockBase
		{
			// Narrows the base property, so code that only knows FunctionBlockBase reaches the
			// same role player as the typed FunctionBlock property.
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			get
			{
				// Delegates to the typed property, so both names read through the same
				// FunctionBlockDomainRoleId.
				return this.FunctionBlock;
			}
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			set
			{
				// Writing needs a FunctionBlock or null; any other FunctionBlockBase subtype fails
				// this cast with InvalidCastException before the store is changed.
				this.FunctionBlock = (FunctionBlock)value;
			}
		}
		/// <summary>
		/// DomainRole OutPort domain role id.
		/// </summary>
		public static readonly global::System.Guid OutPortDomainRoleId = new global::System.Guid(0xd047107e, 0xfb07, 0x4bb6, 0xa2, 0xfd, 0xa4, 0xd6, 0x73, 0x3c, 0x44, 0xf5);

		/// <summary>
		/// Gets or sets the OutPortInstance associated with this FunctionBlockHasOutPorts.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts/OutPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts/OutPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainRoleAttribute(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = "FunctionBlock", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasOutPorts/OutPort.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("d047107e-fb07-4bb6-a2fd-a4d6733c44f5")]
		public override OutPort OutPort
		{
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			get
			{
				// Reads the target end using this class's own OutPortDomainRoleId, even though the
				// property overrides one declared on the base link.
				return (OutPort)DomainRoleInfo.GetRolePlayer(this, FunctionBlockHasOutPorts.OutPortDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			set
			{
				// Setting a different port re-targets this link, so the previous port is no longer
				// reached through it.
				DomainRoleInfo.SetRolePlayer(this, FunctionBlockHasOutPorts.OutPortDomainRoleId, (global::Microsoft.VisualStudio.Modeling.ModelElement)value);
			}
		}

		/// <summary>
		/// The static GetOutPorts method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<OutPort> GetOutPorts(FunctionBlock element)
		{
			// Returns the ports of a FunctionBlock as a LinkedElementCollection over the links
			// where the block plays the FunctionBlock role; the role id passed is the one played
			// by the element passed in, here the source side.
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<OutPort>, OutPort>(element, FunctionBlockHasOutPorts.FunctionBlockDomainRoleId);
		}

		/// <summary>
		/// The GetLinksToOutPorts method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<FunctionBlockHasOutPorts> GetLinksToOutPorts(FunctionBlock functionBlockInstance)
		{
			// Returns the link objects rather than the ports, for callers that need the link
			// itself, for example to delete one link without going through the port.
			return DomainRoleInfo.GetElementLinks<FunctionBlockHasOutPorts>(functionBlockInstance, FunctionBlockHasOutPorts.FunctionBlockDomainRoleId);
		}

		/// <summary>
		/// The GetLinkToFunctionBlock method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static FunctionBlockHasOutPorts GetLinkToFunctionBlock(OutPort outPortInstance)
		{
			// Gathers every link of this type in which the port plays the OutPort role.
			global::System.Collections.Generic.IList<FunctionBlockHasOutPorts> elementLinks = DomainRoleInfo.GetElementLinks<FunctionBlockHasOutPorts>(outPortInstance, FunctionBlockHasOutPorts.OutPortDomainRoleId);
			// The OutPort role is declared with multiplicity One, so only the first link is used;
			// a port with no link yields null.
			return (elementLinks.Count == 0) ? null : elementLinks[0];
		}

		/// <summary>
		/// The GetLinks method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<FunctionBlockHasOutPorts> GetLinks(FunctionBlock source, OutPort target)
		{
			// Collects every link between this exact pair, so a duplicated link would appear more
			// than once; when nothing matches, the result is an empty list, never null.
			global::System.Collections.Generic.List<FunctionBlockHasOutPorts> result = new global::System.Collections.Generic.List<FunctionBlockHasOutPorts>();
			// Scans outward from the source block, so the work grows with that block's number of
			// out ports and not with the rest of the model.
			foreach (FunctionBlockHasOutPorts link in DomainRoleInfo.GetElementLinks<FunctionBlockHasOutPorts>(source, FunctionBlockHasOutPorts.FunctionBlockDomainRoleId))
			{
				// Equals is called on target, so target must not be null whenever the source has
				// at least one link; a null target with no links just returns an empty list.
				if (target.Equals(link.OutPort))
				{
					result.Add(link);
				}
			}
			// AsReadOnly wraps the list, so callers cannot add to or remove from the returned
			// result.
			return result.AsReadOnly();
		}

		/// <summary>
		/// The GetLink method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static FunctionBlockHasOutPorts GetLink(FunctionBlock source, OutPort target)
		{
			// Same scan as GetLinks, but it returns at the first match, so if there are duplicates
			// only the first one found is returned.
			foreach (FunctionBlockHasOutPorts link in DomainRoleInfo.GetElementLinks<FunctionBlockHasOutPorts>(source, FunctionBlockHasOutPorts.FunctionBlockDomainRoleId))
			{
				// As in GetLinks, target must be non-null as soon as any link is visited.
				if (target.Equals(link.OutPort))
				{
					return link;
				}
			}
			// Reached when the source has no link to target, including when the block has no out
			// ports at all.
			return null;
		}
		#endregion
	}
	#endregion
}
