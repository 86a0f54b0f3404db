namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer for DomainRelationship 'SafetyApplicationHasVariables'
	/// </summary>
	public class SafetyApplicationHasVariablesSerializer : global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Lazily built cache of tag name to concrete descendant class, used by
		/// InternalTryCreateInstance. Null means not built yet, and Reset returns it to null.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// Lazily built cache of moniker tag name to descendant class, used by
		/// TryCreateMonikerInstance. It is built separately because moniker tag names differ from
		/// element tag names.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		/// <summary>
		/// Default Constructor.
		/// </summary>
		public SafetyApplicationHasVariablesSerializer() : base() { }

		/// <summary>
		/// Resets any internal state held by this Serializer.
		/// </summary>
		public override void Reset() 
		{
			base.Reset();
			// Clearing both caches makes the next lookup rebuild them from the current directory
			// instead of reusing tables from an earlier load.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// Name of the relationship's XML tag.
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "safetyApplicationHasVariables"; }
		}
		/// <summary>
		/// Name of the relationship's associated Moniker XML tag.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "safetyApplicationHasVariablesMoniker"; }
		}
		/// <summary>
		/// Name of the relationship's moniker attribute name.
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}

		/// <summary>
		/// Handles the XML deserialization of an instance of SafetyApplicationHasVariables.
		/// </summary>
		public override void Read(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			// Attributes are read first. If they fail, the children are never looked at, and the
			// final Skip below moves past the whole element.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// If we are successful and the reader is not an empty element, process the xml.
			if (!serializationContext.Result.Failed)
			{
				// A self-closing tag cannot contain the Variable role player, so the link is
				// reported as dangling instead of being read.
				if (!reader.IsEmptyElement)
				{
					// Skip past the outermost element so processing can begin in its content.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// Extensions are read before the role player because the reader only moves
					// forward. Anything they consume is no longer seen by ReadTargetRolePlayer.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// Allow serializers to handle the xml input
					this.ReadTargetRolePlayer(serializationContext, element, reader);
					// Each pass either lets ReadElements consume the current child or reports and
					// skips it. This keeps the loop moving forward, so an unknown child cannot
					// stall it.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
						{
							// The element we are readying is still in the "to be processed" state, which means
							// it was unclaimed, which might suggest that there's an xml schema problem (which we add to the errorCollection)
							// In any case, there's no point in pursuing it further, so we can skip it and move on.
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "SafetyApplicationHasVariables");
				}
			}
			// Skip to the end of the element as there is possibly additional text, which is irrelevant
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Allows custom handling of the read process if the SafetyApplicationHasVariables is the focus
		/// </summary>
		/// <remarks>
		/// If the incoming model does not conform to the expected XML schema of the DSL, you may throw
		/// a SerializationException so that the deserializer will stop processing and report a
		/// failed status. Example:
		/// throw new global::Microsoft.VisualStudio.Modeling.SerializationException(StringResourcesStringsResources.ExampleErrorMessage);
		/// </remarks>
		protected virtual void ReadTargetRolePlayer(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			global::Microsoft.VisualStudio.Modeling.ModelElement roleStart = null;
			// Only the Variable class serializer is asked to recognize a child here. Its
			// TryCreateInstance decides which tags count as a role player.
			global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				// The first child that yields a Variable wins and the loop stops. Children before
				// it are reported and skipped, and children after it go back to the loop in Read.
				roleStart = serializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (roleStart != null)
				{
					// Only the Variable role is filled here. CreateInstance left it as a
					// placeholder.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(element as global::Microsoft.VisualStudio.Modeling.ElementLink, global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.VariableDomainRoleId, roleStart);
					// The serializer is looked up from the created instance's own class, which may
					// be a descendant of Variable, so that class's content is read by its own
					// rules.
					serializationContext.Directory.GetSerializer(roleStart.GetDomainClass().Id).Read(serializationContext, roleStart, reader);
					break;
				}
				else
				{
					// There's no entry for the target tag name in the DomainClass hierarchy that we are authorized to serialize.
					// So, let's skip the content of the role player and move on.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
			}
			// No child produced a Variable: either there were no element children or none was
			// recognized. The link is reported as dangling and its Variable role stays a
			// placeholder.
			if (roleStart == null)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "SafetyApplicationHasVariables");
			}
		}
		
		/// <summary>
		/// Tries to deserialize all properties that are serialized as XML attributes.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		/// <summary>
		/// Override to this role using the standard rules.
		/// </summary>
		protected override void ReadElements(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Handles overall DeserializationAction.LoadElement behavior for DomainRelationships.
		/// </summary>
		/// <remarks>
		/// Attempts to instantiate DomainClass SafetyApplicationHasVariables.
		/// </remarks>
		/// <param name="serializationContext">
		/// Current Serialization Context
		/// </param>
		/// <param name="reader">
		/// XmlReader for reading input XML.
		/// </param>
		/// <param name="partition">
		/// Destination Partition to recieve the instance.
		/// </param>
		/// <returns>
		/// If successful, returns a SafetyApplicationHasVariables instance.
		/// </returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null) {
				throw new global::System.ArgumentNullException("partition");
			}
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Handles DeserializationAction.CreateIfNotLoaded behavior for DomainRelationships.
		/// </summary>
		/// <remarks>
		/// Attempts to instantiate DomainClass SafetyApplicationHasVariables or any of its derived Classes.
		/// </remarks>
		/// <param name="serializationContext">
		/// Current Serialization Context
		/// </param>
		/// <param name="reader">
		/// XmlReader for reading input XML.
		/// </param>
		/// <param name="partition">
		/// Destination Partition to recieve the instance.
		/// </param>
		/// <returns>
		/// If successful, returns a SafetyApplicationHasVariables or subclass instance.
		/// </returns>
		public override global::Microsoft.VisualStudio.Modeling.ElementLink TryCreateDerivedInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null) {
				throw new global::System.ArgumentNullException("partition");
			}
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as global::Microsoft.VisualStudio.Modeling.ElementLink;
		}

		/// <summary>
		/// Internal helper for instance creation that handles both.
		/// SafetyApplicationHasVariables and derived classes.
		/// </summary>
		private global::Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition, bool derivedTypesOnly)
		{
			global::Microsoft.VisualStudio.Modeling.ModelElement instance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// An exact tag match creates the base link, except when only derived types are
				// wanted (TryCreateDerivedInstance). Those requests always go to the lookup table.
				if (!derivedTypesOnly && string.Compare(tagName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (this.derivedClasses == null)
					{
						// The table is built once per serializer and kept until Reset.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// An unknown tag returns null without reporting anything. The caller decides
					// whether this is an error.
					if (this.derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// The descendant's own serializer is used so its CreateInstance builds the
						// descendant type, not this one.
						instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariablesSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Creates an instance of SafetyApplicationHasVariables
		/// </summary>
		/// <returns>
		/// Instance of SafetyApplicationHasVariables
		/// </returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The Id attribute becomes the element's identity. Monikers elsewhere in the file
			// point at it, so it is kept exactly when it parses.
			string raw_instanceId = reader.GetAttribute("Id");
			try
			{
				global::System.Guid instanceId;
				// Check for a null or empty value
				if(string.IsNullOrEmpty(raw_instanceId))
				{
					// A missing or empty Id does not stop the load. A fresh identifier is
					// generated and reported, but any moniker that pointed at the old identity
					// cannot match this one.
					instanceId = global::System.Guid.NewGuid();
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, instanceId);
				}
				else
				{
					// Malformed text throws FormatException, for example "abc". That exception is
					// caught below, reported as an invalid Id, and the method returns null.
					instanceId = new global::System.Guid(raw_instanceId);
				}
				// Both roles start as placeholders. ReadTargetRolePlayer fills the Variable role
				// after the child element has been read.
				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables(partition,
					new global::Microsoft.VisualStudio.Modeling.RoleAssignment	[]
					{
						global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.SafetyApplicationDomainRoleId),
						global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.VariableDomainRoleId)
					},
					new global::Microsoft.VisualStudio.Modeling.PropertyAssignment[]
					{
						new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, instanceId),
					}); // Type SafetyApplicationHasVariables
			}
			catch (global::System.ArgumentNullException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), raw_instanceId);
			}
			catch (global::System.FormatException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), raw_instanceId);
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), raw_instanceId);
			}
			// Null tells InternalTryCreateInstance and its callers that no instance was made. The
			// problem has already been reported.
			return null; // Signal a failure to create
		}

		/// <summary>
		/// Constructs a Dictionary of XmlTagName/DomainClassInfo pairings to use on the current instance.
		/// </summary>
		/// <remarks>
		/// Moved out of TryCreateDerivedInstance, as it portends bad performance.
		/// </remarks>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Culture-sensitive comparison here matches the string.Compare used for the direct tag
			// check in InternalTryCreateInstance, so both paths treat tag names alike.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(SafetyApplicationHasVariables.DomainClassId).AllDescendants;
			if (derivedClasses != null) {
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in derivedClasses) {
					// Abstract descendants are left out because CreateInstance has to construct a
					// concrete link.
					if (!derivedClass.ImplementationClass.IsAbstract) {
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null) {
							string typeName = serializer.XmlTagName;
							// Descendants whose serializer has no tag name cannot be reached from
							// XML and are left out.
							if(!string.IsNullOrEmpty(typeName))
							{
								// Dictionary.Add throws ArgumentException if two concrete
								// descendants share a tag name, so tag names must be unique across
								// the hierarchy.
								this.derivedClasses.Add(typeName , derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Attempt to create a Moniker from XML input if this element implements an inlined moniker.
		/// </summary>
		/// <remarks>
		/// Attempts to instantiate DomainClass SafetyApplicationHasVariables or any of its derived Classes.
		/// </remarks>
		/// <param name="serializationContext">
		/// Current Serialization Context
		/// </param>
		/// <param name="reader">
		/// XmlReader for reading input XML.
		/// </param>
		/// <param name="sourceRolePlayer">
		/// ModelElement that is the source of association.
		/// </param>
		/// <param name="relDomainClassId">
		/// Relationship Dlass Id.
		/// </param>
		/// <param name="partition">
		/// Destination Partition to recieve the instance.
		/// </param>
		/// <returns>
		/// If successful, returns a Moniker.
		/// </returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new global::System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null) {
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null) {
				throw new global::System.ArgumentNullException("partition");
			}
			global::Microsoft.VisualStudio.Modeling.Moniker entity = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// The direct tag match has no derived-only switch, unlike
				// InternalTryCreateInstance.
				if (string.Compare(tagName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					entity = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						entity = (serializationContext.Directory.GetSerializer(derivedClass.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariablesSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return entity;
		}
		/// <summary>
		/// Creates an instance of SafetyApplicationHasVariables
		/// </summary>
		/// <param name="serializationContext">The context to use for this unit of serialization</param>
		/// <param name="reader">The XmlReader from which to read</param>
		/// <param name="sourceRolePlayer">
		/// The source roleplayer of the moniker to create
		/// </param>
		/// <param name="relDomainClassId">The DomainClass id of the model relationship attached to the moniker to create</param>
		/// <param name="partition">The partition for the new element</param>
		/// <returns>Moniker</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The attribute is read through the helper with the source role player. The helper can
			// therefore take part in how the reference text is obtained.
			string raw_referencedElementId = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(raw_referencedElementId))
			{
				// An empty or missing reference is reported and gives no moniker. Resolution is
				// never attempted.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				// Parsing and then reformatting in "D" form gives every accepted spelling one key.
				// For example, "0123456789abcdef0123456789abcdef" becomes
				// "01234567-89ab-cdef-0123-456789abcdef", the same form that WriteMoniker and
				// Write emit.
				global::System.Guid referencedElementId = new global::System.Guid(raw_referencedElementId);
				raw_referencedElementId = referencedElementId.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the element id, the relationship class and this link's class
				// within the store. It is resolved against loaded elements later, so the target
				// may appear anywhere in the file.
				global::Microsoft.VisualStudio.Modeling.Moniker moniker = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(raw_referencedElementId, relDomainClassId, SafetyApplicationHasVariables.DomainClassId, partition.Store), partition.Store);
				// The file, line and column are kept on the moniker so an unresolved reference can
				// be reported at its source position. The position is only available when the
				// reader tracks line info.
				moniker.Location = serializationContext.Location;
				global::System.Xml.IXmlLineInfo xmlLineInfoProvider = reader as global::System.Xml.IXmlLineInfo;
				if (xmlLineInfoProvider != null)
				{
					moniker.Line = xmlLineInfoProvider.LineNumber;
					moniker.Column = xmlLineInfoProvider.LinePosition;
				}
				return moniker;
			}
			catch (global::System.FormatException)
			{
				// At this point the variable still holds the original text, because it is only
				// overwritten after a successful parse. The report therefore shows what the file
				// contained.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(global::System.Guid), raw_referencedElementId);
				return null;
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(global::System.Guid), raw_referencedElementId);
				return null;
			}
		}
		/// <summary>
		/// Constructs a Dictionary of XmlTagName/DomainClassInfo pairings to use on the current instance.
		/// </summary>
		/// <remarks>
		/// Moved out of TryCreateDerivedMonikerInstance, as it portends bad performance.
		/// </remarks>
		/// <param name="serializationContext">The context to use for this unit of serialization</param>
		/// <param name="domainDataDirectory">DomainDataDirectory object</param>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			// Unlike the element table, abstract descendants are kept here, because a moniker only
			// names an existing element and constructs no instance of the class.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(SafetyApplicationHasVariables.DomainClassId).AllDescendants;
			if (derivedClasses != null) {
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in derivedClasses) {
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null) {
						string monikerTypeName = serializer.MonikerTagName;
						if(!string.IsNullOrEmpty(monikerTypeName))
						{
							// As with the element table, a duplicate moniker tag name among
							// descendants makes Add throw ArgumentException.
							this.derivedClassMonikers.Add(monikerTypeName , derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles XML serialization of a SafetyApplicationHasVariables instance.
		/// If a relationship is held at the target roleplayer, then this method
		/// is performed on the opposite serializer (see method implementation).
		/// However, if this relationship is has a pure-Moniker relationship instance, then this
		/// method is executed on the aggregated element.
		/// </summary>
		public override void WriteMoniker(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null) {
				throw new global::System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null) {
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null) {
				throw new global::System.ArgumentNullException("relSerializer");
			}
			// The reference text is the link's own Id in "D" form. It has to stay parseable as a
			// Guid or CreateMonikerInstance will reject it on load.
			string id = this.CalculateQualifiedName(serializationContext.Directory, element);

			writer.WriteStartElement(this.MonikerTagName);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, id);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Handles XML serialization of a SafetyApplicationHasVariables instance.
		/// </summary>
		public override void Write(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null) {
				throw new global::System.ArgumentNullException("writer");
			}
			// The namespace and the domain model namespace declarations are written only when root
			// settings supply a target namespace, that is, when this link is the document root.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) throws ArgumentException unless the version defines all four
				// components.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// This Id is the one CreateInstance reads back. The same "D" format makes it
			// round-trip and match the monikers that point at it.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only when root settings are given, and only if nothing
				// has failed so far.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// The Variable is written as the first child, before other elements. Read expects this
			// order, because ReadTargetRolePlayer looks for the role player before ReadElements
			// runs.
			global::Microsoft.VisualStudio.Modeling.ModelElement roleGet = (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables).Variable;
			serializationContext.Directory.GetSerializer(roleGet.GetDomainClass().Id).Write(serializationContext, roleGet, writer);
			// Other child elements are skipped after a failure. The end tag below is still
			// written, so the open start element is always closed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes all properties that are implemented as XML attributes.
		/// </summary>
		protected override void WritePropertiesAsAttributes(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Override to this role using the standard rules.
		/// </summary>
		protected override void WriteElements(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Returns the fully qualified SafetyApplicationHasVariablesSerializer name, suitable for confirming that the correct serializer is being run.
		/// </summary>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null) {
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			// The qualified name is just the link's Id, with no qualifier added
			// (GetMonikerQualifier returns empty). References are therefore resolved by identifier
			// alone.
			return (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables).Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the qualifier for SafetyApplicationHasVariables moniker.
		/// </summary>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null) {
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null) {
				throw new global::System.ArgumentNullException("element");
			}
			return string.Empty;
		}

		/// <summary>
		/// True if this serializer implements the serialization and deserialization of the Id property.
		/// </summary>
		public override bool SerializesId { get { return true; } }

		/// <summary>
		/// Discovering this value is true is required for implementing Full Form serialization and deserialization (Since DSL Version 1.1).
		/// </summary>
		public override bool UsesFullForm { get { return true; } }
	}
}
