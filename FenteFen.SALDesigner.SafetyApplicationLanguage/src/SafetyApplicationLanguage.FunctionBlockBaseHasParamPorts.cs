/*
 * Defines the embedding link in the Visual Studio modeling store that attaches each ParameterPort
 * to its owning FunctionBlock. It narrows the FunctionBlockBaseHasParamPorts link so that its
 * FunctionBlockBase end must be a FunctionBlock. A link is created either from a block and port
 * pair, whose partition comes from the block, or from a store or partition with explicit role
 * assignments. Both ends are read and written through DomainRoleInfo using the two static role ids
 * declared here, which must keep matching their DomainObjectId attributes. The static helpers
 * navigate the links from either end: a port to its single owner, or a block to its parameter
 * ports, to all its links, or to the links reaching one port.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FunctionBlockHasParamPorts

	using System;
	using System.Runtime.InteropServices;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;


	/// <summary>
	/// DomainRelationship FunctionBlockHasParamPorts domain class.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("b609eb18-f8e8-4100-9f7c-fbcbe8d6b3fa")]
	[Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding=true)]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	public class FunctionBlockHasParamPorts : FunctionBlockBaseHasParamPorts
	{
		#region Constructor

		/// <summary>
		/// FunctionBlockHasParamPorts domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xb609eb18, 0xf8e8, 0x4100, 0x9f, 0x7c, 0xfb, 0xcb, 0xe8, 0xd6, 0xb3, 0xfa);

		/// <summary>
		/// FunctionBlockHasParamPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasParamPorts(FunctionBlock source, ParameterPort target)
			: base((source != null) ? source.Partition : null, new RoleAssignment[] { new RoleAssignment(FunctionBlockHasParamPorts.FunctionBlockDomainRoleId, source), new RoleAssignment(FunctionBlockHasParamPorts.ParameterPortDomainRoleId, target) }, null)
		{
		}

		/// <summary>
		/// FunctionBlockHasParamPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasParamPorts(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: base((store != null) ? store.DefaultPartitionForClass(FunctionBlockHasParamPorts.DomainClassId) : null, roleAssignments, null)
		{
		}

		/// <summary>
		/// FunctionBlockHasParamPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasParamPorts(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base((store != null) ? store.DefaultPartitionForClass(FunctionBlockHasParamPorts.DomainClassId) : null, roleAssignments, propertyAssignments)
		{
		}

		/// <summary>
		/// FunctionBlockHasParamPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasParamPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{
		}

		/// <summary>
		/// FunctionBlockHasParamPorts domain relationship constructor.
		/// </summary>
		public FunctionBlockHasParamPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion

		#region Domain Roles

		/// <summary>
		/// DomainRole FunctionBlock domain role id.
		/// </summary>
		public static readonly global::System.Guid FunctionBlockDomainRoleId = new global::System.Guid(0x0034e6ad, 0xdc59, 0x41d3, 0x97, 0xe9, 0x82, 0xee, 0x99, 0xf3, 0xc0, 0xc4);

		/// <summary>
		/// Gets or sets the FunctionBlockInstance associated with this FunctionBlockHasParamPorts.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts/FunctionBlock.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts/FunctionBlock.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainRoleAttribute(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = "ParameterPorts", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts/FunctionBlock.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagatesCopyToLinkAndOppositeRolePlayer, Multiplicity = Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("0034e6ad-dc59-41d3-97e9-82ee99f3c0c4")]
		public virtual FunctionBlock FunctionBlock
		{
			// These accessors carry DebuggerStepThrough, so stepping in a debugger passes over
			// them instead of stopping inside.
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			get
			{
				// Fetches the source-role player of this link through FunctionBlockDomainRoleId
				// and casts it; if the player were not a FunctionBlock, the cast would throw
				// InvalidCastException.
				return (FunctionBlock)DomainRoleInfo.GetRolePlayer(this, FunctionBlockHasParamPorts.FunctionBlockDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			set
			{
				// Moves this link's source end to another block; the ParameterPort end is
				// unchanged, so the port changes owner rather than gaining a second one.
				DomainRoleInfo.SetRolePlayer(this, FunctionBlockHasParamPorts.FunctionBlockDomainRoleId, (global::Microsoft.VisualStudio.Modeling.ModelElement)value);
			}
		}

		/// <summary>
		/// The static GetFunctionBlock method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static FunctionBlock GetFunctionBlock(ParameterPort element)
		{
			// Resolves the owner from the port's side by following the link opposite the
			// ParameterPort role; the as cast returns null rather than throwing if the element
			// found is not a FunctionBlock.
			return (global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, FunctionBlockHasParamPorts.ParameterPortDomainRoleId) as FunctionBlock);
		}

		/// <summary>
		/// The static SetFunctionBlock method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static void SetFunctionBlock(ParameterPort element, FunctionBlock newFunctionBlock)
		{
			// Assigns the owner starting from the port; the ParameterPort role has multiplicity
			// One, so each port keeps a single owner link.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, FunctionBlockHasParamPorts.ParameterPortDomainRoleId, newFunctionBlock);
		}

		/// <summary>
		/// Gets or sets the FunctionBlockInstance associated with this FunctionBlockHasParamPorts.
		/// </summary>
		public override FunctionBlockBase FunctionBlockBase
		{
			// Overrides the base-typed end, so code working with FunctionBlockBase sees the same
			// player as the FunctionBlock property.
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			get
			{
				// Forwards to the typed property, so both properties read the same role id.
				return this.FunctionBlock;
			}
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			set
			{
				// Accepts only a FunctionBlock or null; passing another FunctionBlockBase subtype
				// throws InvalidCastException here, before the link is modified.
				this.FunctionBlock = (FunctionBlock)value;
			}
		}
		/// <summary>
		/// DomainRole ParameterPort domain role id.
		/// </summary>
		public static readonly global::System.Guid ParameterPortDomainRoleId = new global::System.Guid(0x449ccdd0, 0xc88e, 0x4040, 0xb5, 0xeb, 0x69, 0xde, 0xbd, 0x35, 0x61, 0x8b);

		/// <summary>
		/// Gets or sets the ParameterPortInstance associated with this FunctionBlockHasParamPorts.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts/ParameterPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts/ParameterPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainRoleAttribute(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = "FunctionBlock", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockHasParamPorts/ParameterPort.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("449ccdd0-c88e-4040-b5eb-69debd35618b")]
		public override ParameterPort ParameterPort
		{
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			get
			{
				// Reads the target end through this class's own ParameterPortDomainRoleId, even
				// though the property overrides one declared on the base link.
				return (ParameterPort)DomainRoleInfo.GetRolePlayer(this, FunctionBlockHasParamPorts.ParameterPortDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThroughAttribute()]
			set
			{
				// Pointing the link at another ParameterPort detaches the previous port from this
				// link.
				DomainRoleInfo.SetRolePlayer(this, FunctionBlockHasParamPorts.ParameterPortDomainRoleId, (global::Microsoft.VisualStudio.Modeling.ModelElement)value);
			}
		}

		/// <summary>
		/// The static GetParameterPorts method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<ParameterPort> GetParameterPorts(FunctionBlock element)
		{
			// Yields the parameter ports of a block as a LinkedElementCollection keyed on the
			// source role id, because the element passed in is the block, which plays the
			// FunctionBlock role.
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<ParameterPort>, ParameterPort>(element, FunctionBlockHasParamPorts.FunctionBlockDomainRoleId);
		}

		/// <summary>
		/// The GetLinksToParameterPorts method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<FunctionBlockHasParamPorts> GetLinksToParameterPorts(FunctionBlock functionBlockInstance)
		{
			// Hands back the links rather than the ports, for when the link object itself is
			// needed, such as removing one link.
			return DomainRoleInfo.GetElementLinks<FunctionBlockHasParamPorts>(functionBlockInstance, FunctionBlockHasParamPorts.FunctionBlockDomainRoleId);
		}

		/// <summary>
		/// The GetLinkToFunctionBlock method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static FunctionBlockHasParamPorts GetLinkToFunctionBlock(ParameterPort parameterPortInstance)
		{
			// Retrieves all links of this type in which the port plays the ParameterPort role.
			global::System.Collections.Generic.IList<FunctionBlockHasParamPorts> elementLinks = DomainRoleInfo.GetElementLinks<FunctionBlockHasParamPorts>(parameterPortInstance, FunctionBlockHasParamPorts.ParameterPortDomainRoleId);
			// Because the ParameterPort role allows exactly one owner, only the first link is
			// taken; a port without a link gives null.
			return (elementLinks.Count == 0) ? null : elementLinks[0];
		}

		/// <summary>
		/// The GetLinks method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<FunctionBlockHasParamPorts> GetLinks(FunctionBlock source, ParameterPort target)
		{
			// Builds a fresh list of every link joining this block and this port, so duplicates
			// are all included; no match yields an empty list, not null.
			global::System.Collections.Generic.List<FunctionBlockHasParamPorts> result = new global::System.Collections.Generic.List<FunctionBlockHasParamPorts>();
			// Walks only the source block's own parameter-port links, so the cost follows that
			// block's port count.
			foreach (FunctionBlockHasParamPorts link in DomainRoleInfo.GetElementLinks<FunctionBlockHasParamPorts>(source, FunctionBlockHasParamPorts.FunctionBlockDomainRoleId))
			{
				// target.Equals is invoked for each link, so a null target fails once any link
				// exists; with no links, a null target simply gives an empty result.
				if (target.Equals(link.ParameterPort))
				{
					result.Add(link);
				}
			}
			// The list is wrapped read-only, so callers cannot change the returned collection.
			return result.AsReadOnly();
		}

		/// <summary>
		/// The GetLink method.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public static FunctionBlockHasParamPorts GetLink(FunctionBlock source, ParameterPort target)
		{
			// Uses the same walk as GetLinks but stops at the first link whose port equals target,
			// so later duplicates are ignored.
			foreach (FunctionBlockHasParamPorts link in DomainRoleInfo.GetElementLinks<FunctionBlockHasParamPorts>(source, FunctionBlockHasParamPorts.FunctionBlockDomainRoleId))
			{
				// As in GetLinks, target has to be non-null once any link is checked.
				if (target.Equals(link.ParameterPort))
				{
					return link;
				}
			}
			// Returned when no link from this block reaches target, which includes a block with no
			// parameter ports.
			return null;
		}
		#endregion
	}
	#endregion
}
