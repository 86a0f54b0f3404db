namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainRelationship TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding = true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("2f8a9789-bfab-4b4a-84f8-f2eee9af6634")]
	public class TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain class Id
        /// <summary>
        /// TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences domain class Id.
        /// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x2f8a9789, 0xbfab, 0x4b4a, 0x84, 0xf8, 0xf2, 0xee, 0xe9, 0xaf, 0x66, 0x34);

        /// <summary>
        /// Constructor.
        /// </summary>
		public TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference target)
			: 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(TwinSAFEGroupAliasPortDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(GroupPortGlobalVariableReferenceDomainRoleId, target))
		{
		}

        /// <summary>
        /// Constructor.
        /// </summary>
		public TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments)
		{
		}

        /// <summary>
        /// Constructor.
        /// </summary>
		public TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base((store != null ? store.DefaultPartitionForClass(DomainClassId) : null), roleAssignments, propertyAssignments)
		{
		}

        /// <summary>
        /// Constructor.
        /// </summary>
		public TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments)
			: 
				base(partition, roleAssignments)
		{
		}

        /// <summary>
        /// Constructor.
        /// </summary>
		public TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, roleAssignments, propertyAssignments)
		{
		}

		#endregion
		#region Domain role TwinSAFEGroupAliasPort
		/// <summary>
		/// TwinSAFEGroupAliasPort domain role Id.
		/// </summary>
		public static readonly global::System.Guid TwinSAFEGroupAliasPortDomainRoleId = new global::System.Guid(0x33a47703, 0xa31c, 0x4f51, 0xa6, 0xdb, 0xb0, 0x29, 0x2e, 0x99, 0x8a, 0x0b);

		/// <summary>
		/// DomainRole TwinSAFEGroupAliasPort.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences/TwinSAFEGroupAliasPort.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences/TwinSAFEGroupAliasPort.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute((global::Microsoft.VisualStudio.Modeling.DomainRoleOrder)0, PropertyName = "GroupPortGlobalVariableReferences", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences/TwinSAFEGroupAliasPort.PropertyDisplayName", PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.PropagateCopyToLinkAndOppositeRolePlayer, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("33a47703-a31c-4f51-a6db-b0292e998a0b")]
        public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort TwinSAFEGroupAliasPort
		{
            [global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The cast is needed because DomainRoleInfo returns a plain ModelElement. The link
				// is embedding, and this role has multiplicity ZeroMany, so one port can own many
				// references through separate links.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId)));
			}
            [global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Changing the role player is a store change, so it must run inside an open
				// Modeling SDK transaction. Assigning a different port moves this reference to
				// that port.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId, value);
			}
		}

        /// <summary>
        /// Get the related TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences elements.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference> GetGroupPortGlobalVariableReferences(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort element)
		{
			// The returned collection is a live view over the links, not a snapshot. Adding or
			// removing items creates or deletes links, so it needs a transaction. The order
			// follows the link order in the store.
			return global::Microsoft.VisualStudio.Modeling.ModelElement.GetRoleCollection<global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference>, global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference>(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId);
		}

        /// <summary>
        /// Gets the ReadOnlyCollection containing all found links
        /// </summary>
        /// <remarks>
        /// The method assumes the availability of a ModelElement derived class in
        /// the target role
        /// </remarks>
        /// <param name="twinSAFEGroupAliasPortInstance">Instance playing the source role.</param>
        [global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences> GetLinksToGroupPortGlobalVariableReferences(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort twinSAFEGroupAliasPortInstance)
		{
			// Zero or more links come back, because the port role is ZeroMany. A port with no
			// references yields an empty collection, not null.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences>(twinSAFEGroupAliasPortInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId);
		}
		#endregion
		#region Domain role GroupPortGlobalVariableReference
		/// <summary>
		/// GroupPortGlobalVariableReference domain role Id.
		/// </summary>
		public static readonly global::System.Guid GroupPortGlobalVariableReferenceDomainRoleId = new global::System.Guid(0x896cb41a, 0x69a4, 0x47f3, 0x8a, 0x9d, 0x61, 0x05, 0xab, 0x3e, 0x0f, 0x9c);

		/// <summary>
		/// DomainRole GroupPortGlobalVariableReference.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences/GroupPortGlobalVariableReference.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences/GroupPortGlobalVariableReference.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute((global::Microsoft.VisualStudio.Modeling.DomainRoleOrder)1, PropertyName = "TwinSAFEGroupAliasPort", PropertyDisplayNameKey = "FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences/GroupPortGlobalVariableReference.PropertyDisplayName", PropagatesDelete = true, PropagatesCopy = global::Microsoft.VisualStudio.Modeling.PropagatesCopyOption.DoNotPropagateCopy, Multiplicity = global::Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("896cb41a-69a4-47f3-8a9d-6105ab3e0f9c")]
        public virtual global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference GroupPortGlobalVariableReference
		{
            [global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The reference role has multiplicity One and PropagatesDelete. Each reference is
				// meant to have exactly one owning port, and it is deleted along with its
				// embedding link.
				return ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference)(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId)));
			}
            [global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Repointing the reference side moves the link to another reference object. The
				// old reference loses this link, and the new one gains it.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId, value);
			}
		}

        /// <summary>
        /// Gets the TwinSAFEGroupAliasPort linked to the specified element.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort GetTwinSAFEGroupAliasPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference element)
		{
			// The lookup starts from the reference side. Because that role is One, at most one
			// port is expected. The "as" cast returns null when the reference has no link yet.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort;
		}

        /// <summary>
        /// Sets the reference to the first linked element playing the TwinSAFEGroupAliasPort role with a new value.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough]
		public static void SetTwinSAFEGroupAliasPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort newTwinSAFEGroupAliasPort)
		{
			// This replaces the reference's owning port rather than adding a second one, which
			// keeps multiplicity One. Like any store change, it needs a transaction.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId, newTwinSAFEGroupAliasPort);
		}

        /// <summary>
        /// Get the TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences element for the specified element.
        /// </summary>
        /// <remarks>
        /// The method assumes the availability of a ModelElement derived class in
        /// the specified role
        /// </remarks>
        /// <param name="groupPortGlobalVariableReferenceInstance">Instance of the element playing the target role.</param>
        [global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences GetLinkToTwinSAFEGroupAliasPort(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference groupPortGlobalVariableReferenceInstance)
		{
			// The links are looked up from the reference (target) side. Multiplicity One means the
			// list should hold zero or one entry.
			global::System.Collections.Generic.IList<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences> links = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences>(groupPortGlobalVariableReferenceInstance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId);
			// An unlinked reference is reported as null rather than as an exception. Callers must
			// handle null, for example for a reference that has not yet been attached to a port.
			if (links.Count == 0)
			{
				return null;
			}
			// Only the first link is returned. With multiplicity One there should be no second
			// link to lose.
			return links[0];
		}
		#endregion
		#region Static methods
		/// <summary>
		/// Gets all links of type TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences between the specified element instances.
		/// </summary>
        [global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences> GetLinks(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference target)
		{
			// Every link enumerated below already has the given source. The filter keeps only
			// those whose reference equals the target, so despite its name, this list holds links
			// that match both ends.
			global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences> linksWithMatchingSource = new global::System.Collections.Generic.List<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences>();
            // Enumeration starts from the source port, so the cost grows with the number of
            // references that port owns, not with the size of the store.
            foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId))
            {
                // The target must not be null. If the port has at least one link, a null target
                // throws a NullReferenceException. If the port has no links, the loop never runs
                // and the result is empty.
                if (target.Equals(link.GroupPortGlobalVariableReference))
                {
                    linksWithMatchingSource.Add(link);
                }
            }
            // The caller gets a read-only wrapper over a fresh list. Later store changes do not
            // alter it, and an empty result is an empty collection, never null.
            return linksWithMatchingSource.AsReadOnly();
		}

        /// <summary>
        /// Gets the first link of type TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences between the specified element instances.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough]
		public static global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences GetLink(global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortGlobalVariableReference target)
		{
			// This is the same scan as GetLinks, but it stops at the first match in link order.
			// The same non-null target rule applies.
			foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences link in global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences>(source, global::FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId))
			{
				if (target.Equals(link.GroupPortGlobalVariableReference))
				{
					return link;
				}
			}
			// When no link joins the two elements, the result is null rather than an exception.
			return null;
		}
		#endregion
	}
	/// <summary>
	/// Provides keyword help for elements and their editors.
	/// </summary>
	public class SafetyApplicationLanguageHelpKeywordHelper : global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageHelpKeywordHelperBase
	{
		#region Constructor and singleton access

		/// <summary>
		/// Protected constructor.
		/// </summary>
		protected SafetyApplicationLanguageHelpKeywordHelper() :
			base()
		{
		}
		
		/// <summary>
		/// Gets the shared instance of this class; none is provided, so this is always null.
		/// </summary>
        public static SafetyApplicationLanguageHelpKeywordHelper Instance
		{
			get
			{
				return null;
			}
		}
		#endregion
    
	}
	/// <summary>
	/// Provides keyword help for elements and their editors.
	/// </summary>
	public abstract class SafetyApplicationLanguageHelpKeywordHelperBase
	{
		#region Fields
		/// <summary>
		/// The field stays null until the first lookup. Keys take three forms: an element's runtime
		/// type full name, "relationship full name/role name", or "declaring class full
		/// name/property name".
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, string> helpKeywords;
		#endregion
    
		#region Constructor
		/// <summary>
		/// Protected constructor.
		/// </summary>
        protected SafetyApplicationLanguageHelpKeywordHelperBase()
		{
		}
		#endregion
		#region Initialization code

		/// <summary>
		/// Initializes the dictionary containing keywords for this DSL.
		/// </summary>
		/// <remarks>
		/// This method is called by the GetHelpKeyword methods, if and when there is
		/// a demand for help keywords for elements in this DSL.
		/// Override this method to add keywords or to modify the help keywords dictinary.
		/// </remarks>
		protected virtual void Initialize()
		{
            // This replaces whatever dictionary existed, discarding entries added earlier through
            // HelpKeywords. The field is private, so an override that adds keywords must call this
            // base method first and then add through HelpKeywords. If it does neither, the field
            // stays null and the TryGetValue call in each getter dereferences null.
            helpKeywords = new global::System.Collections.Generic.Dictionary<string, string>(0);
		}
		
		/// <summary>
		/// Gets the dictionary mapping from element types in the DSL to corresponding keywords.
		/// </summary>
        protected global::System.Collections.Generic.IDictionary<string, string> HelpKeywords
		{
			get
			{
				// This creates the dictionary on first access without calling Initialize. If a
				// derived class adds entries here before the first lookup, the field is already
				// non-null, so Initialize never runs for that instance.
				if (helpKeywords == null) 
				{
					// The capacity of 10 differs from the 0 used in Initialize. That affects only
					// preallocation, never which keys exist.
					helpKeywords = new global::System.Collections.Generic.Dictionary<string, string>(10);
				}
				return helpKeywords;
			}
		}
		#endregion
		#region Keyword getter
        /// <summary>
        /// Gets the help keyword for the specified model element.
        /// </summary>
        public virtual string GetHelpKeyword(global::Microsoft.VisualStudio.Modeling.ModelElement modelElement)
        {
            // The argument is checked before initialization, so a null argument never triggers
            // Initialize.
            if (modelElement == null)
            {
                throw new global::System.ArgumentNullException("modelElement");
            }
            // Initialize runs at most once per instance, provided it leaves the field non-null.
            // Later calls reuse the same dictionary.
            if (helpKeywords == null)
            {
                Initialize();
            }
            string helpKeyword;
            // The key is the exact runtime type name, so a subclass does not inherit its base
            // class's keyword. For a TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences
            // link, the key is
            // "FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences".
            if (helpKeywords.TryGetValue(modelElement.GetType().FullName, out helpKeyword))
            {
                return helpKeyword;
            }
            // A missing keyword yields an empty string rather than null, so callers can pass the
            // result on without a null check.
            return string.Empty;
        }

        /// <summary>
        /// Gets the help keyword for the specified domain role.
        /// </summary>
        public virtual string GetDomainRoleHelpKeyword(global::Microsoft.VisualStudio.Modeling.DomainRoleInfo domainRole)
        {
            if (domainRole == null)
            {
                throw new global::System.ArgumentNullException("domainRole");
            }
            if (helpKeywords == null)
            {
                Initialize();
            }
            string helpKeyword;
            // The key joins the relationship's implementation class name and the role name with
            // "/". For the port role of the relationship above, that is
            // "FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences/TwinSAFEGroupAliasPort",
            // provided the role is named TwinSAFEGroupAliasPort.
            if (helpKeywords.TryGetValue(domainRole.DomainRelationship.ImplementationClass.FullName + "/" + domainRole.Name, out helpKeyword))
            {
                return helpKeyword;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the help keyword for the specified domain property.
        /// </summary>
        public virtual string GetDomainPropertyHelpKeyword(global::Microsoft.VisualStudio.Modeling.DomainPropertyInfo domainProperty)
        {
            if (domainProperty == null)
            {
                throw new global::System.ArgumentNullException("domainProperty");
            }
            if (helpKeywords == null)
            {
                Initialize();
            }
            string helpKeyword;
            // Unlike element keywords, this uses the class that declares the property, not the
            // runtime type of any element. A property defined on a base class therefore has a
            // single entry, keyed by the base class name, which serves every subclass.
            if (helpKeywords.TryGetValue(domainProperty.DomainClass.ImplementationClass.FullName + "/" + domainProperty.Name, out helpKeyword))
            {
                return helpKeyword;
            }
            return string.Empty;
        }   
		#endregion    
	}
}
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region SafetyApplicationBaseTypeDescriptionProvider

    /// <summary>
    /// The sealed class only supplies a public parameterless constructor. The inherited
    /// CreateTypeDescriptor decides which descriptor is built, so behavioural changes belong in the
    /// base. The same split repeats for every provider below.
    /// </summary>
    internal sealed class SafetyApplicationBaseTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBaseTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public SafetyApplicationBaseTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class SafetyApplicationBaseTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the SafetyApplicationBaseTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			// A new descriptor is created on every call and bound to this element and its parent
			// provider. Nothing is cached here, so per-element state must not be expected to
			// survive between calls.
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBaseTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region FunctionBlockTypeDescriptionProvider

    internal sealed class FunctionBlockTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public FunctionBlockTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class FunctionBlockTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the FunctionBlockTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			// This follows the same pattern as the provider above, and only the descriptor type
			// differs. Keep each provider paired with its own descriptor type, or the property
			// grid will describe the wrong class.
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region FunctionBlockPortTypeDescriptionProvider

    internal sealed class FunctionBlockPortTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public FunctionBlockPortTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class FunctionBlockPortTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the FunctionBlockPortTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			// The descriptor is built per call for the given element, as in the other providers.
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region InPortTypeDescriptionProvider

    internal sealed class InPortTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public InPortTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class InPortTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the InPortTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region OutPortTypeDescriptionProvider

    internal sealed class OutPortTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public OutPortTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class OutPortTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the OutPortTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region ParameterPortTypeDescriptionProvider

    internal sealed class ParameterPortTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPortTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public ParameterPortTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class ParameterPortTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the ParameterPortTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPortTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region NetworkTypeDescriptionProvider

    internal sealed class NetworkTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public NetworkTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class NetworkTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the NetworkTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.NetworkTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region UserFunctionBlockBaseTypeDescriptionProvider

    /// <summary>
    /// The pattern is the same as for the other providers. The descriptor built is
    /// UserFunctionBlockBaseTypeDescriptor.
    /// </summary>
    internal sealed class UserFunctionBlockBaseTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBaseTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public UserFunctionBlockBaseTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class UserFunctionBlockBaseTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the UserFunctionBlockBaseTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBaseTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region MetaInPortTypeDescriptionProvider

    internal sealed class MetaInPortTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPortTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public MetaInPortTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class MetaInPortTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the MetaInPortTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaInPortTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region MetaOutPortTypeDescriptionProvider

    internal sealed class MetaOutPortTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPortTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public MetaOutPortTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class MetaOutPortTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the MetaOutPortTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaOutPortTypeDescriptor(parent, element); 
		}

    }

    #endregion


    #region MetaParameterPortTypeDescriptionProvider

    internal sealed class MetaParameterPortTypeDescriptionProvider : global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPortTypeDescriptionProviderBase
    {
        /// <summary>
        /// Instantiates the type description provider.
        /// </summary>
        public MetaParameterPortTypeDescriptionProvider()
		{
		 }
    }
	
    /// <summary>
    /// Provides TypeDescriptor for efficient handling of properties.
    /// </summary>
    internal abstract class MetaParameterPortTypeDescriptionProviderBase : global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptionProvider
    {
		/// <summary>
		/// Creates the MetaParameterPortTypeDescriptor.
		/// </summary>
		/// <param name="parent">Parent type description provider.</param>
		/// <param name="element">Element instance the descriptor is used for.</param>
		/// <returns>Custom type descriptor.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Design.ElementTypeDescriptor CreateTypeDescriptor(	global::System.ComponentModel.ICustomTypeDescriptor parent, 
																						global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{ 
			return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.MetaParameterPortTypeDescriptor(parent, element); 
		}

    }

    #endregion

}
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// These are the file-format version thresholds. The string and Version forms must describe the
    /// same value, so each Version below is parsed from its string rather than written out
    /// separately.
    /// </summary>
    internal static class SerializationConstants
    {
        public const string FixedFBConnShutdownConnectionIdsDslVersionString = "1.1.0.0";
        public const string FirstVariableIncludingDslVersionString = "1.2.0.0";

        /// <summary>
        /// No constant exists for 1.4.0.0. That version gets no threshold of its own and counts as
        /// at or above every named threshold shown here.
        /// </summary>
        public const string FirstUserFBsDslVersionString = "1.3.0.0";

        /// <summary>
        /// This must remain the highest version in the class. A threshold above it would mark a
        /// file in the current format as older than that threshold.
        /// </summary>
        public const string LatestDslVersionString = "1.5.0.0";

        /// <summary>
        /// Each string must parse as System.Version, with two to four numeric parts. A malformed
        /// string throws during static initialization, which surfaces as a
        /// TypeInitializationException on the first use of any member of this class.
        /// </summary>
        public static readonly global::System.Version FixedFBConnShutdownConnectionIdsDslVersion = new System.Version(SerializationConstants.FixedFBConnShutdownConnectionIdsDslVersionString);
        public static readonly global::System.Version FirstVariableIncludingDslVersion = new global::System.Version(SerializationConstants.FirstVariableIncludingDslVersionString);

        public static readonly global::System.Version FirstUserFBsDslVersion = new global::System.Version(SerializationConstants.FirstUserFBsDslVersionString);

        /// <summary>
        /// These are static readonly fields rather than const, because System.Version is a class.
        /// Editing a string above therefore changes both forms together.
        /// </summary>
        public static readonly global::System.Version LatestDslVersion = new global::System.Version(SerializationConstants.LatestDslVersionString);
    }
}
