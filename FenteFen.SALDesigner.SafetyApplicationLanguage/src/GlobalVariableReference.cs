namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
    using System.Linq;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	/// <summary>
	/// Base class for model elements that reference a global variable.
	/// </summary>
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainObjectId("68e0a849-685f-481a-9eb0-96e58ea60fe1")]
	public abstract class GlobalVariableReference : ModelElement
	{
		#region Constructor, domain class id
		
		/// <summary>
		/// GlobalVariableReference domain class id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x68e0a849, 0x685f, 0x481a, 0x9e, 0xb0, 0x96, 0xe5, 0x8e, 0xa6, 0x0f, 0xe1);

		/// <summary>
		/// Initializes a new instance of <see cref="GlobalVariableReference"/>.
		/// </summary>
		/// <param name="partition">Partition where the model element will be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values.</param>
        protected GlobalVariableReference(Partition partition, PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		
		#region Properties

        /// <summary>
        /// Gets whether this reference assigns a value to the variable.
        /// </summary>
        public abstract bool AssignsValueToVariable
        {
            get;
        }

        /// <summary>
        /// Walks up the model tree from this element until the <see cref="SafetyApplication"/> root is reached.
        /// Returns null if not part of an <see cref="SafetyApplication"/>
        /// </summary>
        public SafetyApplication SafetyApplication
		{
            // The walk climbs embedding links only. A reference that sits in a store but is not
            // embedded under a SafetyApplication gives null.
            get
            {
                ModelElement modelElement = this;

                while (modelElement != null)
                {
                    // The check runs before moving up, so calling this on a SafetyApplication
                    // returns that element itself.
                    if (modelElement is SafetyApplication) { break; }
                    // This picks the first role this class plays as the embedded child, meaning
                    // the role opposite an embedding role. The order of the roles decides which
                    // parent is chosen when a class can be embedded in more than one place.
                    var parentDomainRole = modelElement.GetDomainClass().AllDomainRolesPlayed.FirstOrDefault(domainRole => !domainRole.IsEmbedding && domainRole.OppositeDomainRole.IsEmbedding);
                    // When there is no embedding parent role, or the role has no linked element,
                    // the loop ends with null. A detached element therefore never loops forever.
                    modelElement = parentDomainRole != null ? DomainRoleInfo.GetLinkedElement(modelElement, parentDomainRole.Id) : null;
                }
                return modelElement as SafetyApplication;
            }
		}

		/// <summary>
		/// The model element this reference is attached to.
		/// </summary>
		public ModelElement AttachedTo
		{
			// This returns the owning element through DslHelper. GetCounterParts depends on it
			// being an IUsageTargetSpecifier.
			get {  return DslHelper.GetParentingModelElement(this); }
		}

        /// <summary>
        /// The resolver of the <see cref="SafetyApplication"/> this reference belongs to, or null.
        /// </summary>
        public IGlobalVariableReferenceResolver GlobalVariableReferenceResolver
        {
            get
            {
                SafetyApplication parent = SafetyApplication;
                // This is null both when the reference is outside a SafetyApplication and when the
                // application has no resolver. Each access walks the model tree again.
                return parent == null ? null : parent.GlobalVariableReferenceResolver;
            }
        }

        /// <summary>
        /// Provides the calculated DisplayName value. The resolver's text wins, and LastKnownPath
        /// is only the fallback.
        /// </summary>
        public string GetDisplayNameValue()
        {
            string displayName = null;

            // The property is read twice, and each read walks the tree. The resolver could be
            // fetched once into a local without changing the result.
            if (GlobalVariableReferenceResolver != null)
            {
                displayName = GlobalVariableReferenceResolver.ToString(this);
            }

            // Whitespace-only text from the resolver counts as no name. LastKnownPath starts as an
            // empty string, so the result can be empty but is null only if that path was set to
            // null.
            if (string.IsNullOrWhiteSpace(displayName))
            {
                displayName = LastKnownPath;
            }

            return displayName;
        }

		/// <summary>
		/// Domain property for the <see cref="VariableId"/> domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference/VariableId.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference/VariableId.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("c5bcf614-b4e6-4c83-9d0e-09873cf074fb")]
		public Guid VariableId
		{
			[DebuggerStepThrough]
			get
			{
				return this.variableIdPropertyStorage;
			}
		
			[DebuggerStepThrough]
			set
			{
				GlobalVariableReference.VariableIdPropertyHandler.Instance.SetValue(this, value);
			}
		}
		private Guid variableIdPropertyStorage;

		/// <summary>
		/// The domain property id for the <see cref="VariableId"/> domain property.
		/// </summary>
		public static readonly Guid VariableIdDomainPropertyId = new Guid(0xc5bcf614, 0xb4e6, 0x4c83, 0x9d, 0x0e, 0x09, 0x87, 0x3c, 0xf0, 0x74, 0xfb);
		
        /// <summary>
		/// Domain property for the <see cref="LastKnownPath"/> domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference/LastKnownPath.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference/LastKnownPath.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainObjectId("6e2f7871-5d72-497a-8e0f-9b66dbc1a940")]
		public string LastKnownPath
		{
			[DebuggerStepThrough]
			get
			{
				return this.lastKnownPathPropertyStorage;
			}
		
			[DebuggerStepThrough]
			set
			{
				GlobalVariableReference.LastKnownPathPropertyHandler.Instance.SetValue(this, value);
			}
		}
		private string lastKnownPathPropertyStorage = string.Empty;

		/// <summary>
		/// The domain property id for the <see cref="LastKnownPath"/> domain property.
		/// </summary>
		public static readonly Guid LastKnownPathDomainPropertyId = new Guid(0x6e2f7871, 0x5d72, 0x497a, 0x8e, 0x0f, 0x9b, 0x66, 0xdb, 0xc1, 0xa9, 0x40);
		
        /// <summary>
		/// Domain property for the <see cref="DisplayName"/> domain property.
		/// </summary>
		[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference/DisplayName.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalVariableReference/DisplayName.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		[DomainPropertyAttribute(Kind=DomainPropertyKind.Calculated)]
        [ReadOnly(true)]
		[DomainObjectId("f5db7573-be96-4261-9332-a71e391fb43d")]
		public string DisplayName
		{
			[DebuggerStepThrough]
			get
			{
				// This has no setter. The value is computed on every read by GetDisplayNameValue,
				// so it reflects the current resolver and path without any stored state.
				return GlobalVariableReference.DisplayNamePropertyHandler.Instance.GetValue(this);
			}
		
		}

		/// <summary>
		/// The domain property id for the <see cref="DisplayName"/> domain property.
		/// </summary>
		public static readonly Guid DisplayNameDomainPropertyId = new Guid(0xf5db7573, 0xbe96, 0x4261, 0x93, 0x32, 0xa7, 0x1e, 0x39, 0x1f, 0xb4, 0x3d);
		#endregion
		
		#region Calculated property storage

		/// <summary>
		/// The value handler for the DisplayName property.
		/// description: Provides a display name for the referenced variable
		/// </summary>
		internal sealed class DisplayNamePropertyHandler : CalculatedPropertyValueHandler<GlobalVariableReference, string>
		{
			private DisplayNamePropertyHandler()
			{}
			
			public override sealed Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get {  return GlobalVariableReference.DisplayNameDomainPropertyId; }
			}
			
			public static readonly DisplayNamePropertyHandler Instance = new DisplayNamePropertyHandler();

			/// <summary>
			/// Gets the value for the DisplayName property.
			/// description: Provides a display name for the referenced variable
			/// </summary>
			public override sealed string GetValue(GlobalVariableReference element)
			{
				// The store can invoke handlers directly, so the null guard cannot rely on the
				// property getter alone.
				if (element == null) { throw new ArgumentNullException("element"); }
				return element.GetDisplayNameValue();
			}
		}
		#endregion
		#region Property Value Handlers

		/// <summary>
		/// Property Value handler for the VariableId domain property.
		/// </summary>
		internal sealed class VariableIdPropertyHandler : DomainPropertyValueHandler<GlobalVariableReference, Guid>
		{
			#region Constructor, domain property id, handler instance

			private VariableIdPropertyHandler()
			{
			}


            /// <summary>
			/// VariableId domain property Id.
			/// </summary>
			public override sealed Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return GlobalVariableReference.VariableIdDomainPropertyId;
				}
			}
		
			/// <summary>
			/// A singleton instance for this handler.
			/// </summary>
			public static readonly VariableIdPropertyHandler Instance = new VariableIdPropertyHandler();
			#endregion
			
			#region Value handling methods
			
			/// <summary>
			/// Gets the value for the VariableId domain property.
			/// </summary>
			public override sealed Guid GetValue(GlobalVariableReference element)
			{
				if (element == null) { throw new global::System.ArgumentNullException("element"); }
				return element.variableIdPropertyStorage;
			}
			
			/// <summary>
			/// Sets the value for the VariableId domain property.
			/// </summary>
			public override sealed void SetValue(GlobalVariableReference element, Guid newValue)
			{
				if (element == null) { throw new global::System.ArgumentNullException("element"); }
				Guid oldValue = GetValue(element);
				// Assigning an equal Guid raises no change events and records no undo entry.
				if (newValue != oldValue)
				{
					// ValueChanging must run before the field write and ValueChanged after it. The
					// store's rules, events and undo depend on seeing the old and new values in
					// that order.
					ValueChanging(element, oldValue, newValue);
					element.variableIdPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
		}
		
		/// <summary>
		/// Property Value handler for the LastKnownPath domain property.
		/// </summary>
		internal sealed class LastKnownPathPropertyHandler : DomainPropertyValueHandler<GlobalVariableReference, string>
		{
			#region Constructor, domain property id, handler instance

			private LastKnownPathPropertyHandler()
			{
			}


            /// <summary>
			/// LastKnownPath domain property Id.
			/// </summary>
			public override sealed Guid DomainPropertyId
			{
				[DebuggerStepThrough]
				get
				{
					return GlobalVariableReference.LastKnownPathDomainPropertyId;
				}
			}
		
			/// <summary>
			/// A singleton instance for this handler.
			/// </summary>
			public static readonly LastKnownPathPropertyHandler Instance = new LastKnownPathPropertyHandler();
			#endregion
			
			#region Value handling methods
			
			/// <summary>
			/// Gets the value for the LastKnownPath domain property.
			/// </summary>
			public override sealed string GetValue(GlobalVariableReference element)
			{
				if (element == null) { throw new global::System.ArgumentNullException("element"); }
				return element.lastKnownPathPropertyStorage;
			}
			
			/// <summary>
			/// Sets the value for the LastKnownPath domain property.
			/// </summary>
			public override sealed void SetValue(GlobalVariableReference element, string newValue)
			{
				if (element == null) { throw new global::System.ArgumentNullException("element"); }
				string oldValue = GetValue(element);
				// The comparison is by string value, so assigning an equal path is a no-op. Null
				// and empty count as different values.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.lastKnownPathPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
			#endregion
		}
		#endregion
        #region Model dependent code

        /// <summary>
        /// The resolver argument is unused. Only the local store is searched, so only this model's
        /// references are matched.
        /// </summary>
        public bool IsConnectedToLocalGroupFbPort(IGlobalVariableReferenceResolver variableResolver)
        {
            // are there other FbPortGlobalVariableReferences of the opposite direction that have the same VariableId 
            // and that are child of a FunctionBlockPort?
            return Store.ElementDirectory.FindElements<FbPortGlobalVariableReference>()
                .Any(r => r.VariableId == VariableId
                    && !ReferenceEquals(r, this)
                    && r.FunctionBlockPort != null
                    && !r.IsDeleted
                    && !r.IsDeleting
					&& r.AssignsValueToVariable != AssignsValueToVariable
                );
        }

        /// <summary>
        /// A usage whose FbPortId is not found in this store, or is not a FunctionBlockPort here,
        /// counts as a port belonging to another group.
        /// </summary>
        public bool IsConnectedToOtherGroupFbPort(IGlobalVariableReferenceResolver variableResolver)
        {
            // A null result means the variable, the attached usage target, or the targeted usages
            // could not be found. In that case there is no connection.
            var usages = GetCounterParts<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IFbPortUsage>(variableResolver);
            return usages != null && usages
                    .Any(u => Store.ElementDirectory.FindElement(u.FbPortId) as FunctionBlockPort == null);
        }

        /// <summary>
        /// All GroupPortGlobalVariableReferences with the same VariableId count, with no check of
        /// direction, unlike the function block port case.
        /// </summary>
        public bool IsConnectedToLocalGroupPort(IGlobalVariableReferenceResolver variableResolver)
        {
            // are there other GroupPortGlobalVariableReferences that have the same VariableId?
            return Store.ElementDirectory.FindElements<GroupPortGlobalVariableReference>()
                .Any(r => r.VariableId == VariableId
                    && !ReferenceEquals(r, this)
                    && !r.IsDeleted
                    && !r.IsDeleting
                );
        }

        /// <summary>
        /// Only usages whose port resolves in this store to a TwinSAFEGroupAliasPort count.
        /// </summary>
        public bool IsConnectedToOtherGroupPort(IGlobalVariableReferenceResolver variableResolver)
        {
            var usages = GetCounterParts<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IGroupPortUsage>(variableResolver);
            return usages != null && usages
                    .Any(u => Store.ElementDirectory.FindElement(u.GroupPortId) is TwinSAFEGroupAliasPort);
        }

        public bool IsConnectedToIAliasDeviceIO(IGlobalVariableReferenceResolver variableResolver)
        {
            var usages = GetCounterParts<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IAliasDeviceIoUsage>(variableResolver);
            // Any usage of this type outside the own usage target counts as a connection to device
            // I/O.
            return usages != null && usages.Any();
        }

        /// <summary>
        /// All variables are defind in TcSmPrjLib. Access to variables defind in this assembly can only be made
        /// with an instance of IGlobalVariableReferenceResolver. This method therefore does not return
        /// a variable instance directly but a object, which can be queried using the built in queries to 
        /// IGlobalVariableReferenceResolver
        /// </summary>
        /// <returns>Instance of IVariable</returns>
        public Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable GetVariable(IGlobalVariableReferenceResolver variableResolver)
        {
            // An explicit resolver takes precedence. Otherwise the SafetyApplication's resolver is
            // used.
            var resolver = variableResolver ?? GlobalVariableReferenceResolver;
            if (resolver == null)
            {
                // This throws only when both resolvers are missing. A resolver that exists but
                // cannot resolve the variable returns its own result, which may be null.
                throw new ArgumentNullException("variableResolver");
            }

            return resolver.Resolve<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable>(this);
        }

        /// <summary>
        /// Determines the list of object instances in the VariableUsages of the IVariable instance
        /// associated with this GlobalVariableReference instance which do not belong to the "usage target"
        /// that the AttachedTo instance has.
        /// </summary>
        /// <param name="variableResolver"></param>
        /// <returns>Enumeration of Usage instances</returns>
        public IEnumerable<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage> GetCounterParts(IGlobalVariableReferenceResolver variableResolver)
        {
            return GetCounterParts<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage>(variableResolver);
        }

        /// <summary>
        /// Determines the list of object instances in the VariableUsages of the IVariable instance
        /// associated with this GlobalVariableReference instance which do not belong to the "usage target"
        /// that the AttachedTo instance has.
        /// </summary>
        /// <param name="variableResolver"></param>
        /// <returns>Enumeration of usage instances typed to T</returns>
        public IEnumerable<T> GetCounterParts<T>(IGlobalVariableReferenceResolver variableResolver)
            where T : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariableUsage
        {
            // get all the usages of that instance
            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IVariable variable = GetVariable(variableResolver);

            if (variable == null)
            {
                return null;
            }

            // An attached element that does not provide a usage target cannot separate its own
            // usages from the others, so the result is null instead of all usages.
            var usageTarget = AttachedTo as Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.IUsageTargetSpecifier;

            if (usageTarget == null)
            {
                return null;
            }

            var targetedUsages = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.UsageTargetSpecifierHelper.GetTargetedUsages(variable, usageTarget);
            if (targetedUsages == null)
            {
                return null;
            }

            // This removes the single usage group that belongs to our own target and flattens the
            // remaining groups into individual usages. For example, with groups {A: 2 usages, B: 3
            // usages} and own group A, the result is B's 3 usages filtered to T.
            return variable.Usages.Except(new[] { targetedUsages })
                .SelectMany(us => us.Usages)
                .OfType<T>();
        }
        #endregion

    }
}
