namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{

	/// <summary>
	/// DomainRelationship FunctionBlockBaseHasInPorts.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.Displa" +
		"yName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
		"x")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.Desc" +
		"ription", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
		"x")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding=true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("73411124-2378-4350-aaf2-e5e4673c3ca3")]
	public abstract partial class FunctionBlockBaseHasInPorts : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		/// <summary>
		/// The Domain Class id for the DomainRelationship 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts'.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x73411124, 0x2378, 0x4350, 0xaa, 0xf2, 0xe5, 0xe4, 0x67, 0x3c, 0x3c, 0xa3);
		
		/// <summary>
		/// RoleInfo FunctionBlockBase for the DomainRole FunctionBlockBaseHasInPorts.FunctionBlockBase
		/// </summary>
		public static readonly global::System.Guid FunctionBlockBaseDomainRoleId = new global::System.Guid(0x85a36e96, 0x5537, 0x4780, 0xbe, 0xd7, 0xbd, 0xab, 0x66, 0x8b, 0x32, 0x51);
		
		/// <summary>
		/// RoleInfo InPort for the DomainRole FunctionBlockBaseHasInPorts.InPort
		/// </summary>
		public static readonly global::System.Guid InPortDomainRoleId = new global::System.Guid(0x84e4f5a8, 0x95dc, 0x44d2, 0x8d, 0xe8, 0x04, 0x91, 0x1d, 0x7a, 0x7a, 0xe4);
		
		#region Constructors
		/// <summary>
		/// FunctionBlockBaseHasInPorts domain relationship constructor.
		/// </summary>
		/// <param name='partition'>Partition where this element is to be created.</param>
		/// <param name='roleAssignments'>Keys for initializing the roleplayers of this DomainRelationship.</param>
		/// <param name='propertyAssignments'>Keys for initializing the properties of this DomainRelationship.</param>
		protected FunctionBlockBaseHasInPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		
		#region Domain role properties.
		/// <summary>
		/// Source role 'FunctionBlockBase' has type FunctionBlockBase.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts/" +
			"FunctionBlockBase.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts/" +
			"FunctionBlockBase.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="InPorts", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts/Fun" +
			"ctionBlockBase.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("85a36e96-5537-4780-bed7-bdab668b3251")]
		public abstract global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase FunctionBlockBase
		{
			// The block side is the embedding parent (ZeroMany, so a block may have no ports).
			// Copying a block copies its InPorts links and the ports with them.
			get;
			set;
		}
		/// <summary>
		/// Target role 'InPort' has type InPort.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts/" +
			"InPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts/" +
			"InPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="FunctionBlockBase", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts/In" +
			"Port.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("84e4f5a8-95dc-44d2-8de8-04911d7a7ae4")]
		public abstract global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort InPort
		{
			// Each InPort must have exactly one owning block. Copying a port alone does not pull
			// its owner into the copy.
			get;
			set;
		}
		#endregion
		#region Role accessors
		/// <summary>
		/// Gets the FunctionBlockBase that owns the given InPort.
		/// </summary>
		/// <returns>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase that plays the source role of 'FunctionBlockBaseHasInPorts' for the given InPort</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase GetFunctionBlockBase(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort element)
		{
			// The lookup starts from the port, so it passes the port-side role id; passing the
			// block-side id would search the wrong end of the link. The 'as' cast yields null when
			// the port has no owning link yet or the linked element is not a FunctionBlockBase.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement((global::Microsoft.VisualStudio.Modeling.ModelElement)element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.InPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;
		}
		
		/// <summary>
		/// Sets the FunctionBlockBase that owns the given InPort.
		/// </summary>
		/// <param name='newFunctionBlockBase'>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase that plays the source role of 'FunctionBlockBaseHasInPorts' for the given InPort</param>
		/// <remarks>Setting the role player is the same as linking or relinking the FunctionBlockBaseHasInPorts relationship.</remarks>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static void SetFunctionBlockBase (global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase newFunctionBlockBase)
		{
			// This is keyed on the port-side role, whose multiplicity is One, so it replaces the
			// port's single owner link rather than adding a second one. As the remarks say, this
			// is the same as linking or relinking the port.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement((global::Microsoft.VisualStudio.Modeling.ModelElement)element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.InPortDomainRoleId, (global::Microsoft.VisualStudio.Modeling.ModelElement)newFunctionBlockBase);
		}
		
		/// <summary>
		/// Gets the InPorts owned by the given FunctionBlockBase.
		/// </summary>
		/// <returns>global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection`1[[FenteFen.SALDesigner.SafetyApplicationLanguage.InPort]] that play the target role of 'FunctionBlockBaseHasInPorts'</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort> GetInPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase element)
		{
			// This starts from the block, so it uses the block-side role id and returns the ports
			// at the opposite end. The collection is read-only, so ports are added or removed by
			// creating or deleting FunctionBlockBaseHasInPorts links, not through this result.
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>((global::Microsoft.VisualStudio.Modeling.ModelElement)element, FunctionBlockBaseHasInPorts.FunctionBlockBaseDomainRoleId);
		}
		
		/// <summary>
		/// Gets the collection of FunctionBlockBaseHasInPorts links from the given FunctionBlockBase.
		/// </summary>
		/// <param name='functionBlockBaseInstance'>source instance of FunctionBlockBaseHasInPorts.</param>
		/// <returns>Read-only list of FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts objects</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts> GetLinksToInPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase functionBlockBaseInstance)
		{
			// This returns the link objects rather than the ports, for callers that need the link
			// itself, for example to delete one embedding without deleting the block.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts>((global::Microsoft.VisualStudio.Modeling.ModelElement)functionBlockBaseInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.FunctionBlockBaseDomainRoleId);
		}
		/// <summary>
		/// Gets the link to FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts of which the passed FenteFen.SALDesigner.SafetyApplicationLanguage.InPort instance is the target.
		/// </summary>
		/// <param name='inPortInstance'>Target instance of the element-link.</param>
		/// <returns>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts link</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts GetLinkToFunctionBlockBase(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort inPortInstance)
		{
			// The port-side role has multiplicity One, so this list holds at most one link in a
			// consistent model.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts>((global::Microsoft.VisualStudio.Modeling.ModelElement)inPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.InPortDomainRoleId);
			// An empty list means the port is not embedded in any block, for example while it is
			// being created or after it has been unlinked. In that case the method returns null
			// rather than throwing.
			if ((links.Count == 0))
			{
				return null;
			}
			// Only the first link is taken; the One multiplicity on the port role is what makes
			// this the owner.
			return links[0];
		}
		/// <summary>
		/// Gets the collection of links of type 'FunctionBlockBaseHasInPorts' for the given source and target.
		/// </summary>
		/// <param name='source'>Instance of 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase'.</param>
		/// <param name='target'>Instance of 'FenteFen.SALDesigner.SafetyApplicationLanguage.InPort'.</param>
		/// <returns>Read-only list of 'FunctionBlockBaseHasInPorts' links.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort target)
		{
			global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts> linksCollection = new global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts>();
			// Only links leaving the given source are walked, so links to the same port from
			// another block are never returned.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts>((global::Microsoft.VisualStudio.Modeling.ModelElement)source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.FunctionBlockBaseDomainRoleId))
			{
				// The call goes through target, so a null target throws NullReferenceException
				// here once the source has at least one link. With no links the loop body never
				// runs and the result is empty.
				if (((object)target).Equals(link.InPort))
				{
					linksCollection.Add(link);
				}
			}
			// A fresh list is built on every call; an empty read-only list means no link joins
			// this source and target.
			return linksCollection.AsReadOnly();
		}
		
		/// <summary>
		/// Gets the 'FunctionBlockBaseHasInPorts' link for the given source and target.
		/// </summary>
		/// <param name='source'>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase </param>
		/// <param name='target'>FenteFen.SALDesigner.SafetyApplicationLanguage.InPort </param>
		/// <returns>Returns link between the given source and target else returns null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort target)
		{
			// This delegates to GetLinks and keeps the first match, so it inherits the same
			// null-target behaviour.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts> links = global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasInPorts.GetLinks(source, target);
			if ((links.Count > 0))
			{
				return links[0];
			}
			// Null is returned when the port is not embedded in this particular block, even if
			// another block owns it.
			return null;
		}
		#endregion
	}

	/// <summary>
	/// DomainRelationship FunctionBlockBaseHasOutPorts.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.D" +
		"isplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
		"x")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.De" +
		"scription", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
		"x")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding=true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("13be713e-a816-41fa-81ea-886d0ba88355")]
	public abstract partial class FunctionBlockBaseHasOutPorts : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		/// <summary>
		/// The Domain Class id for the DomainRelationship 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts'.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x13be713e, 0xa816, 0x41fa, 0x81, 0xea, 0x88, 0x6d, 0x0b, 0xa8, 0x83, 0x55);
		
		/// <summary>
		/// RoleInfo FunctionBlockBase for the DomainRole FunctionBlockBaseHasOutPorts.FunctionBlockBase
		/// </summary>
		public static readonly global::System.Guid FunctionBlockBaseDomainRoleId = new global::System.Guid(0x00e84a33, 0xc875, 0x4a00, 0x90, 0xbd, 0x57, 0x54, 0xaa, 0x2c, 0x09, 0x58);
		
		/// <summary>
		/// RoleInfo OutPort for the DomainRole FunctionBlockBaseHasOutPorts.OutPort
		/// </summary>
		public static readonly global::System.Guid OutPortDomainRoleId = new global::System.Guid(0x95e2b29f, 0x6fb6, 0x4d18, 0xad, 0xbe, 0xed, 0x36, 0xd4, 0xa4, 0x76, 0x81);
		
		#region Constructors
		/// <summary>
		/// FunctionBlockBaseHasOutPorts domain relationship constructor.
		/// </summary>
		/// <param name='partition'>Partition where this element is to be created.</param>
		/// <param name='roleAssignments'>Keys for initializing the roleplayers of this DomainRelationship.</param>
		/// <param name='propertyAssignments'>Keys for initializing the properties of this DomainRelationship.</param>
		protected FunctionBlockBaseHasOutPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		
		#region Domain role properties.
		/// <summary>
		/// Source role 'FunctionBlockBase' has type FunctionBlockBase.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts" +
			"/FunctionBlockBase.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts" +
			"/FunctionBlockBase.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="OutPorts", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts" +
			"/FunctionBlockBase.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("00e84a33-c875-4a00-90bd-5754aa2c0958")]
		public abstract global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase FunctionBlockBase
		{
			// As the embedding parent, the block owns zero or more OutPorts, and copying the block
			// copies the links and the ports.
			get;
			set;
		}
		/// <summary>
		/// Target role 'OutPort' has type OutPort.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts" +
			"/OutPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts" +
			"/OutPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="FunctionBlockBase", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts" +
			"/OutPort.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("95e2b29f-6fb6-4d18-adbe-ed36d4a47681")]
		public abstract global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort OutPort
		{
			// Each OutPort has exactly one owning block, and copying the port does not copy that
			// owner.
			get;
			set;
		}
		#endregion
		#region Role accessors
		/// <summary>
		/// Gets the FunctionBlockBase that owns the given OutPort.
		/// </summary>
		/// <returns>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase that plays the source role of 'FunctionBlockBaseHasOutPorts' for the given OutPort</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase GetFunctionBlockBase(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element)
		{
			// This mirrors the InPorts lookup. The port-side role id is passed; the result is null
			// when the port has no owner or the linked element is not a FunctionBlockBase.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement((global::Microsoft.VisualStudio.Modeling.ModelElement)element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.OutPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;
		}
		
		/// <summary>
		/// Sets the FunctionBlockBase that owns the given OutPort.
		/// </summary>
		/// <param name='newFunctionBlockBase'>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase that plays the source role of 'FunctionBlockBaseHasOutPorts' for the given OutPort</param>
		/// <remarks>Setting the role player is the same as linking or relinking the FunctionBlockBaseHasOutPorts relationship.</remarks>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static void SetFunctionBlockBase (global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase newFunctionBlockBase)
		{
			// The OutPort role has multiplicity One, so this relinks the port to
			// newFunctionBlockBase instead of giving it a second owner.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement((global::Microsoft.VisualStudio.Modeling.ModelElement)element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.OutPortDomainRoleId, (global::Microsoft.VisualStudio.Modeling.ModelElement)newFunctionBlockBase);
		}
		
		/// <summary>
		/// Gets the OutPorts owned by the given FunctionBlockBase.
		/// </summary>
		/// <returns>global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection`1[[FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort]] that play the target role of 'FunctionBlockBaseHasOutPorts'</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort> GetOutPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase element)
		{
			// This uses the block-side role id to list the OutPorts the block embeds. The
			// collection is read-only, so changes go through the links.
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort>((global::Microsoft.VisualStudio.Modeling.ModelElement)element, FunctionBlockBaseHasOutPorts.FunctionBlockBaseDomainRoleId);
		}
		
		/// <summary>
		/// Gets the collection of FunctionBlockBaseHasOutPorts links from the given FunctionBlockBase.
		/// </summary>
		/// <param name='functionBlockBaseInstance'>source instance of FunctionBlockBaseHasOutPorts.</param>
		/// <returns>Read-only list of FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts objects</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts> GetLinksToOutPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase functionBlockBaseInstance)
		{
			// This returns the embedding links themselves rather than the ports at their far end.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts>((global::Microsoft.VisualStudio.Modeling.ModelElement)functionBlockBaseInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.FunctionBlockBaseDomainRoleId);
		}
		/// <summary>
		/// Gets the link to FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts of which the passed FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort instance is the target.
		/// </summary>
		/// <param name='outPortInstance'>Target instance of the element-link.</param>
		/// <returns>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts link</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts GetLinkToFunctionBlockBase(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort outPortInstance)
		{
			// The One multiplicity on the OutPort role means at most one link is expected here.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts>((global::Microsoft.VisualStudio.Modeling.ModelElement)outPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.OutPortDomainRoleId);
			// This case covers a port that is not yet embedded or has been detached; null is
			// returned instead of throwing.
			if ((links.Count == 0))
			{
				return null;
			}
			return links[0];
		}
		/// <summary>
		/// Gets the collection of links of type 'FunctionBlockBaseHasOutPorts' for the given source and target.
		/// </summary>
		/// <param name='source'>Instance of 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase'.</param>
		/// <param name='target'>Instance of 'FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort'.</param>
		/// <returns>Read-only list of 'FunctionBlockBaseHasOutPorts' links.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort target)
		{
			global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts> linksCollection = new global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts>();
			// Only links owned by source are scanned; links from other blocks to the same port are
			// ignored.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts>((global::Microsoft.VisualStudio.Modeling.ModelElement)source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.FunctionBlockBaseDomainRoleId))
			{
				// Equals is called on target, so a null target throws NullReferenceException when
				// the source has links.
				if (((object)target).Equals(link.OutPort))
				{
					linksCollection.Add(link);
				}
			}
			// The result is a new list; when it is empty, the source does not own this port.
			return linksCollection.AsReadOnly();
		}
		
		/// <summary>
		/// Gets the 'FunctionBlockBaseHasOutPorts' link for the given source and target.
		/// </summary>
		/// <param name='source'>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase </param>
		/// <param name='target'>FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort </param>
		/// <returns>Returns link between the given source and target else returns null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort target)
		{
			// This takes the first match from GetLinks, with the same behaviour for a null target.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts> links = global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasOutPorts.GetLinks(source, target);
			if ((links.Count > 0))
			{
				return links[0];
			}
			return null;
		}
		#endregion
	}

	/// <summary>
	/// DomainRelationship FunctionBlockBaseHasParamPorts.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts" +
		".DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
		"x")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts." +
		"Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
		"x")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding=true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("b229f3c5-9b83-4261-b4f4-1156d2ad4eac")]
	public abstract partial class FunctionBlockBaseHasParamPorts : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		/// <summary>
		/// The Domain Class id for the DomainRelationship 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts'.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xb229f3c5, 0x9b83, 0x4261, 0xb4, 0xf4, 0x11, 0x56, 0xd2, 0xad, 0x4e, 0xac);
		
		/// <summary>
		/// RoleInfo FunctionBlockBase for the DomainRole FunctionBlockBaseHasParamPorts.FunctionBlockBase
		/// </summary>
		public static readonly global::System.Guid FunctionBlockBaseDomainRoleId = new global::System.Guid(0xcfb6c6b4, 0x94e3, 0x4545, 0x9c, 0x3d, 0xb2, 0x2c, 0x4c, 0x1d, 0x1c, 0x2f);
		
		/// <summary>
		/// RoleInfo ParameterPort for the DomainRole FunctionBlockBaseHasParamPorts.ParameterPort
		/// </summary>
		public static readonly global::System.Guid ParameterPortDomainRoleId = new global::System.Guid(0x232b5e97, 0x62fe, 0x472a, 0xb8, 0x43, 0x43, 0x5e, 0xe6, 0x3a, 0x11, 0xb0);
		
		#region Constructors
		/// <summary>
		/// FunctionBlockBaseHasParamPorts domain relationship constructor.
		/// </summary>
		/// <param name='partition'>Partition where this element is to be created.</param>
		/// <param name='roleAssignments'>Keys for initializing the roleplayers of this DomainRelationship.</param>
		/// <param name='propertyAssignments'>Keys for initializing the properties of this DomainRelationship.</param>
		protected FunctionBlockBaseHasParamPorts(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		#endregion
		
		#region Domain role properties.
		/// <summary>
		/// Source role 'FunctionBlockBase' has type FunctionBlockBase.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPort" +
			"s/FunctionBlockBase.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPort" +
			"s/FunctionBlockBase.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="ParameterPorts", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPort" +
			"s/FunctionBlockBase.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("cfb6c6b4-94e3-4545-9c3d-b22c4c1d1c2f")]
		public abstract global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase FunctionBlockBase
		{
			// The block embeds zero or more ParameterPorts, and a copy of the block carries its
			// links and ports along.
			get;
			set;
		}
		/// <summary>
		/// Target role 'ParameterPort' has type ParameterPort.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPort" +
			"s/ParameterPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPort" +
			"s/ParameterPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelRes" +
			"x")]
		[global::Microsoft.VisualStudio.Modeling.DomainRole(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="FunctionBlockBase", PropertyDisplayNameKey="FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPort" +
			"s/ParameterPort.PropertyDisplayName", PropagatesDelete=true, PropagatesCopy=global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("232b5e97-62fe-472a-b843-435ee63a11b0")]
		public abstract global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort ParameterPort
		{
			// Each ParameterPort belongs to exactly one block, and copying a port does not copy
			// its block.
			get;
			set;
		}
		#endregion
		#region Role accessors
		/// <summary>
		/// Gets the FunctionBlockBase that owns the given ParameterPort.
		/// </summary>
		/// <returns>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase that plays the source role of 'FunctionBlockBaseHasParamPorts' for the given ParameterPort</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase GetFunctionBlockBase(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort element)
		{
			// The port-side role id is passed here. The result is null when the ParameterPort is
			// unowned or the linked element is not a FunctionBlockBase.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement((global::Microsoft.VisualStudio.Modeling.ModelElement)element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts.ParameterPortDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase;
		}
		
		/// <summary>
		/// Sets the FunctionBlockBase that owns the given ParameterPort.
		/// </summary>
		/// <param name='newFunctionBlockBase'>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase that plays the source role of 'FunctionBlockBaseHasParamPorts' for the given ParameterPort</param>
		/// <remarks>Setting the role player is the same as linking or relinking the FunctionBlockBaseHasParamPorts relationship.</remarks>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static void SetFunctionBlockBase (global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase newFunctionBlockBase)
		{
			// Because the ParameterPort role is One, this moves the port to newFunctionBlockBase
			// rather than adding a second owner.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement((global::Microsoft.VisualStudio.Modeling.ModelElement)element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts.ParameterPortDomainRoleId, (global::Microsoft.VisualStudio.Modeling.ModelElement)newFunctionBlockBase);
		}
		
		/// <summary>
		/// Gets the ParameterPorts owned by the given FunctionBlockBase.
		/// </summary>
		/// <returns>global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection`1[[FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort]] that play the target role of 'FunctionBlockBaseHasParamPorts'</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort> GetParameterPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase element)
		{
			// The role exposed here is named ParameterPorts, while the relationship is named
			// ParamPorts; the block-side role id selects the ports this block embeds.
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.ReadOnlyLinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort>((global::Microsoft.VisualStudio.Modeling.ModelElement)element, FunctionBlockBaseHasParamPorts.FunctionBlockBaseDomainRoleId);
		}
		
		/// <summary>
		/// Gets the collection of FunctionBlockBaseHasParamPorts links from the given FunctionBlockBase.
		/// </summary>
		/// <param name='functionBlockBaseInstance'>source instance of FunctionBlockBaseHasParamPorts.</param>
		/// <returns>Read-only list of FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts objects</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts> GetLinksToParameterPorts(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase functionBlockBaseInstance)
		{
			// This returns the embedding links for the block, for callers that work on links
			// rather than ports.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts>((global::Microsoft.VisualStudio.Modeling.ModelElement)functionBlockBaseInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts.FunctionBlockBaseDomainRoleId);
		}
		/// <summary>
		/// Gets the link to FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts of which the passed FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort instance is the target.
		/// </summary>
		/// <param name='parameterPortInstance'>Target instance of the element-link.</param>
		/// <returns>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts link</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts GetLinkToFunctionBlockBase(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort parameterPortInstance)
		{
			// At most one link is expected here, because each ParameterPort has a single owner.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts>((global::Microsoft.VisualStudio.Modeling.ModelElement)parameterPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts.ParameterPortDomainRoleId);
			// An unembedded ParameterPort yields null here rather than an exception.
			if ((links.Count == 0))
			{
				return null;
			}
			return links[0];
		}
		/// <summary>
		/// Gets the collection of links of type 'FunctionBlockBaseHasParamPorts' for the given source and target.
		/// </summary>
		/// <param name='source'>Instance of 'FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase'.</param>
		/// <param name='target'>Instance of 'FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort'.</param>
		/// <returns>Read-only list of 'FunctionBlockBaseHasParamPorts' links.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort target)
		{
			global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts> linksCollection = new global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts>();
			// Only links from source are examined, so the same port under another block is never
			// matched.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts>((global::Microsoft.VisualStudio.Modeling.ModelElement)source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts.FunctionBlockBaseDomainRoleId))
			{
				// A null target throws NullReferenceException here as soon as one link is visited.
				if (((object)target).Equals(link.ParameterPort))
				{
					linksCollection.Add(link);
				}
			}
			// An empty result means this block does not embed the given ParameterPort.
			return linksCollection.AsReadOnly();
		}
		
		/// <summary>
		/// Gets the 'FunctionBlockBaseHasParamPorts' link for the given source and target.
		/// </summary>
		/// <param name='source'>FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase </param>
		/// <param name='target'>FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort </param>
		/// <returns>Returns link between the given source and target else returns null.</returns>
		[global::System.Diagnostics.DebuggerStepThrough()]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort target)
		{
			// This returns the first match or null, and shares the null-target behaviour of
			// GetLinks.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts> links = global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseHasParamPorts.GetLinks(source, target);
			if ((links.Count > 0))
			{
				return links[0];
			}
			return null;
		}
		#endregion
	}
}
