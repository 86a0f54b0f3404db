#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
	
	
	/// <summary>
	/// Provides XML serialization and deserialization for instances of the <see cref="WiredLink"/> domain relationship.
	/// </summary>
	public class WiredLinkSerializer : Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer {
		
		/// <summary>
		/// A lookup table of derived classes keyed by their XML tag name. Used by the deserializer.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		
		/// <summary>
		/// A lookup table of derived classes that implement IElementLinkWithMoniker keyed by the XML tag name to be used for monikers. Used by the deserializer.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Class constructor.
		/// </summary>
		public WiredLinkSerializer() : 
				base() {
		}
		
		/// <summary>
		/// Resets the serializer to a default state.
		/// Called after processing each root element in an X-DSL document stream.
		/// </summary>
		public override void Reset() {
			// Both lookup tables are dropped here so that the next root element rebuilds them from
			// the directory current at that time rather than reusing entries from a previous
			// document.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		/// <summary>
		/// The XML tag name for instances of this domain relationship.
		/// </summary>
		public override string XmlTagName {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return "wiredLink";
			}
		}
		
		/// <summary>
		/// The XML tag name for monikers to instances of this domain relationship.
		/// </summary>
		public override string MonikerTagName {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return "wiredLinkMoniker";
			}
		}
		
		/// <summary>
		/// The XML attribute name that stores the moniker value on monikers to instances of this relationship.
		/// </summary>
		public override string MonikerAttributeName {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return "Id";
			}
		}
		
		/// <summary>
		/// Deserializes the specified semantic model element using the specified reader.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The semantic model element to deserialize the XML data onto.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader) {
			// The reading order below (attributes, extensions, target role player, then child
			// elements) mirrors the order Write emits them in, so reordering either side breaks
			// round-tripping.
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			if (reader == null) {
				throw new System.ArgumentNullException("reader");
			}
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Once the context has failed, nothing more is parsed, but the trailing Skip still
			// runs so the reader leaves this element behind.
			if (!serializationContext.Result.Failed) {
				// An empty element cannot hold the target port moniker, so a self-closing
				// wiredLink is reported as a dangling relationship instead of being read.
				if ((reader.IsEmptyElement == false)) {
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// Extensions must be read before the target moniker because Write places them
					// ahead of it.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					this.ReadTargetRolePlayer(serializationContext, element, reader);
					// Deserialize relationship children and properties
					while ((serializationContext.Result.Failed == false) 
								&& ((reader.EOF == false) 
								&& (reader.NodeType == System.Xml.XmlNodeType.Element))) {
						// Each pass lets the base class consume the elements it recognises;
						// anything still positioned on an element afterwards is unknown, is
						// reported, and is skipped so the loop always advances.
						this.ReadElements(serializationContext, element, reader);
						// Are there any elements we don't understand?
						if ((serializationContext.Result.Failed == false) 
									&& ((reader.EOF == false) 
									&& (reader.NodeType == System.Xml.XmlNodeType.Element))) {
							// Yes, emit an unexpected element error
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else {
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "WiredLink");
				}
			}
			// This always consumes the rest of the wiredLink element, including the empty, failed
			// and dangling cases, so the caller resumes at the next sibling.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Deserializes the target role player.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The semantic model element that will play the related role.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		protected virtual void ReadTargetRolePlayer(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			if (reader == null) {
				throw new System.ArgumentNullException("reader");
			}
			// Relationship TargetFunctionBlockPort (SafetyApplicationLanguage.FunctionBlockPort)
			Microsoft.VisualStudio.Modeling.Moniker targetRolePlayerMoniker = null;
			// Monikers to the target are recognised by the port's serializer, not by this one,
			// because the reference points at a FunctionBlockPort.
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(FunctionBlockPort.DomainClassId);
			// Leading elements that are not a port moniker are reported as unexpected and skipped;
			// the first element that yields a moniker ends the search, so any later monikers are
			// left for ReadElements to flag.
			while (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
				targetRolePlayerMoniker = childSerializer.TryCreateMonikerInstance(
								serializationContext, 
								reader, 
								((WiredLink)(element)).SourceFunctionBlockPort, 
								WiredLink.DomainClassId, 
								element.Partition);
				if ((targetRolePlayerMoniker != null)) {
					// The link was created with placeholder role assignments; this records the
					// target by moniker so it can be resolved once the referenced port has been
					// loaded.
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayerMoniker((element as Microsoft.VisualStudio.Modeling.ElementLink), WiredLink.TargetFunctionBlockPortDomainRoleId, targetRolePlayerMoniker);
					// Skip moves past the moniker element so that ReadElements starts on the next
					// sibling.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					break;
				}
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
			// Has target role player been assigned?
			if ((targetRolePlayerMoniker == null)) {
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "WiredLink");
			}
		}
		
		/// <summary>
		/// Deserializes the element's XML attributes.
		/// </summary>
		/// <remarks>
		/// Only attributes that correspond to properties, relationships, and extensions need to be deserialized here, such as stuff in the dslVersion namespace.
		/// XmlNamespace attributes and declarations your own attributes only need to be handled in the derived Read method. In addition, any dslVersion attribute
		/// has already been read by this point.
		/// </remarks>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The semantic model element to deserialize the XML data onto.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		protected override void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader) {
			// No WiredLink-specific attributes exist; Id is handled in CreateInstance, and the
			// base class reads the remaining property attributes.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Deserializes the element's inner XML.
		/// </summary>
		/// <remarks>
		/// Only XML elements that correspond to properties, relationships, and extensions need to be deserialized here. XML child nodes corresponding to roles (such as elements
		/// found under &lt;Members&gt; and &lt;NestedRoles&gt; tags) should be handled in the BaseReadRelationshipRoles method that is being overridden since those are
		/// part of the Role collection and not the properties collection. The specified reader is positioned at the first inner XML child element.
		/// </remarks>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The semantic model element to deserialize the XML data onto.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		protected override void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader) {
			base.ReadElements(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Constructs an instance of this domain relationship type with the specified partition.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> to place the object in.</param>
		/// <returns>The instantiated object.</returns>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null) {
				throw new System.ArgumentNullException("partition");
			}
			// Passing false means the exact "wiredLink" tag creates this type directly; other tags
			// are looked up among derived classes.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		
		/// <summary>
		/// Constructs a derived instance of this domain relationship type with the specified partition.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> to place the object in.</param>
		public override Microsoft.VisualStudio.Modeling.ElementLink TryCreateDerivedInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null) {
				throw new System.ArgumentNullException("partition");
			}
			// Passing true skips the base tag, so only a concrete derived link type can be
			// produced here.
			return (this.InternalTryCreateInstance(serializationContext, reader, partition, true) as Microsoft.VisualStudio.Modeling.ElementLink);
		}
		
		/// <summary>
		/// Helper method used by TryCreateInstance and TryCreateDerivedInstance which determine the serializer for or create an instance of the domain relationship for the current element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> to place the object in.</param>
		/// <param name="derivedTypesOnly">Only instantiate derived domain classes, not the base domain class.</param>
		private Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition, bool derivedTypesOnly) {
			Microsoft.VisualStudio.Modeling.ModelElement newInstance = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
				// The tag is matched by local name only, with a culture-sensitive ordinal-free
				// comparison, so namespace prefixes do not affect which class is chosen.
				string tagName = reader.LocalName;
				if (((derivedTypesOnly == false) 
							&& (string.Compare(tagName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0))) {
					newInstance = this.CreateInstance(serializationContext, reader, partition);
				}
				else {
					
					// Construct the serializer lookup table if this is the first time that we created an instance.
					if ((this.derivedClasses == null)) {
						// The table is built lazily on first use and lives until Reset, so derived
						// classes registered later in the same root are not seen.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// An unknown tag leaves newInstance null, which callers treat as "not this
					// relationship" rather than as an error.
					if ((this.derivedClasses.TryGetValue(tagName, out derivedClass) && (derivedClass != null))) {
						WiredLinkSerializer serializer = (serializationContext.Directory.GetSerializer((derivedClass.Id)) as WiredLinkSerializer);
						// The derived serializer builds the instance so that its own
						// CreateInstance and Id handling apply.
						newInstance = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newInstance;
		}
		
		/// <summary>
		/// Creates an instance of this domain relationship type based on a specific XML tag.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> to place the object in.</param>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition) {
			// Get the identifier if available
			string id = reader.GetAttribute("Id");
			// A missing Id is not fatal: a fresh Guid is generated and only a warning-style
			// MissingId message is recorded, so the link still loads.
			try {
				System.Guid instanceId;
				if ((string.IsNullOrEmpty(id) == true)) {
					instanceId = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, instanceId);
				}
				else {
					// The Guid constructor accepts several textual forms; for example both
					// "0f8fad5b-d9cb-469f-a165-70867728950e" and the same digits in braces parse
					// to one value.
					instanceId = new System.Guid(id);
				}
				// Create the new instance
				return new WiredLink(partition, new Microsoft.VisualStudio.Modeling.RoleAssignment[] {
								Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(WiredLink.SourceFunctionBlockPortDomainRoleId),
								Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(WiredLink.TargetFunctionBlockPortDomainRoleId)}, new Microsoft.VisualStudio.Modeling.PropertyAssignment[] {
							new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, instanceId)});
			}
			catch (System.ArgumentNullException) {
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (System.FormatException) {
				// A malformed Id is reported with its raw text and the method returns null, so no
				// link is created for that element.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (System.OverflowException) {
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			// Only reached after a parse failure has been reported; a null result tells the caller
			// no instance exists.
			return null;
		}
		
		/// <summary>
		/// Constructs a lookup table of derived domain classes keyed by their XML tag name.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">The domain data directory to retrieve DomainClassInfo objects from.</param>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			// Abstract descendants are left out because they cannot be instantiated; classes with
			// no serializer or an empty tag name are also skipped.
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(WiredLink.DomainClassId).AllDescendants;
			if ((allDerivedClasses != null)) {
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in allDerivedClasses) {
					if ((domainClass.ImplementationClass.IsAbstract == false)) {
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer((domainClass.Id));
						if ((serializer != null)) {
							string xmlTagName = serializer.XmlTagName;
							if ((string.IsNullOrEmpty(xmlTagName) == false)) {
								// Add throws if two concrete descendants share an XML tag name, so
								// tag names must be unique across the hierarchy.
								this.derivedClasses.Add(xmlTagName, domainClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Creates an instance of this domain relationship type.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		/// <param name="sourceRolePlayer">The <see cref="ModelElement"/> that will be the source role player in this domain relationship.</param>
		/// <param name="relDomainClassId">The domain class that the serializer is looking for.</param>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> that the element that will serve as a moniker to the domain element being serialized should be placed in.</param>
		/// <remarks>
		/// This method supports the serializer and is not intended to be part of the Public DSL SDK Authoring API.
		/// This method in generally should only be called by the deserialization framework.
		/// </remarks>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null) {
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null) {
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.Moniker newMoniker = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
				string tagName = reader.LocalName;
				// The exact moniker tag is handled here; other tags fall back to derived
				// serializers, and an unmatched tag returns null so ReadTargetRolePlayer can
				// report it.
				if ((string.Compare(tagName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)) {
					newMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else {
					
					// Construct the serializer moniker lookup table if this is the first time that we created an instance.
					if ((this.derivedClassMonikers == null)) {
						// Unlike the instance table, this one includes abstract descendants, since
						// a moniker only names an element and never instantiates it.
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if ((this.derivedClassMonikers.TryGetValue(tagName, out derivedClass) && (derivedClass != null))) {
						WiredLinkSerializer serializer = (serializationContext.Directory.GetSerializer((derivedClass.Id)) as WiredLinkSerializer);
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}
		
		/// <summary>
		/// Create a moniker instance for this domain relationship type from the Xml.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> to read the XML data from.</param>
		/// <param name="sourceRolePlayer">The <see cref="ModelElement"/> that will be the source role player in this domain relationship.</param>
		/// <param name="relDomainClassId">The domain class that the serializer is looking for.</param>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> that the element that will serve as a moniker to the domain element being serialized should be placed in.</param>
		/// <remarks>
		/// This method supports the serializer and is not intended to be part of the Public DSL SDK Authoring API.
		/// This method in generally should only be called by the deserialization framework.
		/// </remarks>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition) {
			// A missing or empty Id attribute on a moniker is reported and yields null, which the
			// caller then reports as a dangling relationship.
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if ((string.IsNullOrEmpty(monikerValue) == true)) {
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			else {
				try {
					System.Guid convertedGuid = new System.Guid(monikerValue);
					// Normalize the moniker to the standard Guid format.
					monikerValue = convertedGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
					Microsoft.VisualStudio.Modeling.Moniker newMoniker = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(monikerValue, relDomainClassId, WiredLink.DomainClassId, partition.Store), partition.Store);
					// Location, line and column are kept on the moniker so that a later resolution
					// failure can point at the place in the file.
					newMoniker.Location = serializationContext.Location;
					System.Xml.IXmlLineInfo lineInfo = (reader as System.Xml.IXmlLineInfo);
					if ((lineInfo != null)) {
						newMoniker.Line = lineInfo.LineNumber;
						newMoniker.Column = lineInfo.LinePosition;
					}
					return newMoniker;
				}
				catch (System.FormatException) {
					// The message reports the value as read, since the normalisation above never
					// ran.
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerValue);
					return null;
				}
				catch (System.OverflowException) {
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerValue);
					return null;
				}
			}
		}
		
		/// <summary>
		/// Constructs a lookup table of derived domain classes keyed by their moniker XML tag name.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">The domain data directory to retrieve DomainClassInfo objects from.</param>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(WiredLink.DomainClassId).AllDescendants;
			if ((allDerivedClasses != null)) {
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in allDerivedClasses) {
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer((domainClass.Id));
					if ((serializer != null)) {
						string monikerTagName = serializer.MonikerTagName;
						if ((string.IsNullOrEmpty(monikerTagName) == false)) {
							// Add throws if two descendants share a moniker tag name, so moniker
							// tags must be unique across the hierarchy.
							this.derivedClassMonikers.Add(monikerTagName, domainClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Serializes the moniker for the specified element that identifies it in a different XML document.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The instance of the domain class to serialize the moniker for.</param>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> to write XML data to.</param>
		/// <param name="sourceRolePlayer">The <see cref="ModelElement"/> that is the source role player in this domain relationship to serialize the moniker for.</param>
		/// <param name="relSerializer">The DomainRelationshipXmlSerializer that will deserialize this moniker.</param>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			if (writer == null) {
				throw new System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null) {
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null) {
				throw new System.ArgumentNullException("relSerializer");
			}
			// The result is written as <wiredLinkMoniker Id="guid"/>, which CreateMonikerInstance
			// reads back through the same attribute name.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Serializes the specified semantic model element using the supplied arguments.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The instance of the domain class to serialize.</param>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> to write XML data to.</param>
		/// <param name="rootElementSettings">The settings to use when serializing the element which will be written as root. Pass null if this is not a root element.</param>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			if (writer == null) {
				throw new System.ArgumentNullException("writer");
			}
			// Namespace declarations are written only for a root element with a target namespace;
			// nested links inherit the namespace from their parents.
			if (((rootElementSettings != null) 
						&& (string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace) == false))) {
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else {
				writer.WriteStartElement(this.XmlTagName);
			}
			if (((rootElementSettings != null) 
						&& (rootElementSettings.Version != null))) {
				// Version.ToString(4) throws unless the version defines all four components.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Id is always written, independently of WritePropertiesAsAttributes, because
			// CreateInstance reads it to give the link a stable identity.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only for root elements and only while the context has not
			// failed.
			if (((rootElementSettings != null) 
						&& (serializationContext.Result.Failed == false))) {
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			WiredLink instance = (element as WiredLink);
			// The target port must be set; its serializer writes the moniker, which is the child
			// ReadTargetRolePlayer expects before any other elements.
			Microsoft.VisualStudio.Modeling.ModelElement targetRolePlayer = instance.TargetFunctionBlockPort;
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetRolePlayerSerializer = serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
			targetRolePlayerSerializer.WriteMoniker(serializationContext, targetRolePlayer, writer, instance.SourceFunctionBlockPort, this);
			if ((serializationContext.Result.Failed == false)) {
				// Child elements follow the moniker and are skipped once the context has failed,
				// but the end tag is still written so the XML stays well formed.
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Serializes relationship properties as XML attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The instance of the domain class to serialize.</param>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> to write XML data to.</param>
		protected override void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer) {
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		
		/// <summary>
		/// Serializes relationship properties as XML elements and embedded relationships and rolePlayers through their default serializers.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The instance of the domain class to serialize.</param>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> to write XML data to.</param>
		protected override void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer) {
			base.WriteElements(serializationContext, element, writer);
		}
		
		/// <summary>
		/// Determines the name to associate with a serialized element when serializing a reference to the element.
		/// </summary>
		/// <param name="directory">A DomainXmlSerializerDirectory in the current serialization context.</param>
		/// <param name="element">The element for which a qualified name is required.</param>
		/// <returns>A string containing the fully qualified name of the element.</returns>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element) {
			if (directory == null) {
				throw new System.ArgumentNullException("directory");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			// A link's qualified name is just its Guid in "D" form, with no qualifier prefix,
			// matching the empty result of GetMonikerQualifier.
			return (element as WiredLink).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Determines what prefix to prepend when serializing references to an element.
		/// </summary>
		/// <param name="directory">A DomainXmlSerializerDirectory in the current serialization context.</param>
		/// <param name="element">The element for which a qualifier is required.</param>
		/// <returns>A qualifier for monikers to this element type, or null or String.Empty if none is required.</returns>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element) {
			if (directory == null) {
				throw new System.ArgumentNullException("directory");
			}
			if (element == null) {
				throw new System.ArgumentNullException("element");
			}
			// Returning an empty qualifier means references to links are never made relative to a
			// parent.
			return string.Empty;
		}
		
		/// <summary>
		/// Constructs a Moniker for a reference that uses the moniker syntax.
		/// </summary>
		/// <param name="serializationContext">The serialization context that contains information about the serialization process.</param>
		/// <param name="sourceElement">The element referring to <paramref name="monikerString"/>. Use the information from this element to resolve relative identifiers.</param>
		/// <param name="domainClassId">The type of the innermost element identified by this moniker.</param>
		/// <param name="monikerString">The string that should be used to construct the Moniker.</param>
		/// <param name="store">The store in which to look for the element specified by this moniker, or in which to store a placeholder, if the element does not exist yet.</param>
		public override Microsoft.VisualStudio.Modeling.Moniker MonikerizeReference(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement sourceElement, System.Guid domainClassId, string monikerString, Microsoft.VisualStudio.Modeling.Store store) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (sourceElement == null) {
				throw new System.ArgumentNullException("sourceElement");
			}
			// Empty strings are rejected here as well as null, under the same exception type.
			if (string.IsNullOrEmpty(monikerString)) {
				throw new System.ArgumentNullException("monikerString");
			}
			if (store == null) {
				throw new System.ArgumentNullException("store");
			}
			Microsoft.VisualStudio.Modeling.MonikerKey monikerKey = null;
			// A relative moniker is prefixed with the source's qualifier and a slash; for example
			// a qualifier "Model" and a moniker "P1" give "Model/P1", and an empty qualifier gives
			// "/P1".
			if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(monikerString)) {
				monikerKey = new Microsoft.VisualStudio.Modeling.MonikerKey(monikerString, WiredLink.DomainClassId, domainClassId, store);
			}
			else {
				string sourceElementQualifier = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				monikerKey = new Microsoft.VisualStudio.Modeling.MonikerKey(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", sourceElementQualifier, monikerString), WiredLink.DomainClassId, domainClassId, store);
			}
			return new Microsoft.VisualStudio.Modeling.Moniker(monikerKey, store);
		}
		
		/// <summary>
		/// Serializes a reference to <paramref name="targetElement"/> from <paramref name="sourceElement"/>.
		/// </summary>
		/// <param name="serializationContext">The serialization context that contains information about the serialization process.</param>
		/// <param name="sourceElement">The element referring to <paramref name="targetElement"/>. Use the information from this element to relativize the serialization of <paramref name="targetElement"/>.</param>
		/// <param name="targetElement">The element to serialize a reference to.</param>
		public override string SerializeReference(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.ModelElement targetElement) {
			if (serializationContext == null) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if (sourceElement == null) {
				throw new System.ArgumentNullException("sourceElement");
			}
			if (targetElement == null) {
				throw new System.ArgumentNullException("targetElement");
			}
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetClassSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string result = targetClassSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetQualifier = targetClassSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			// Shortening happens only when target and source share a non-empty qualifier; for
			// example a target named "Model/P1" with the qualifier "Model" (length 5) becomes the
			// substring from 6, "P1".
			if ((string.IsNullOrEmpty(targetQualifier) == false)) {
				string sourceQualifier = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if ((string.Compare(targetQualifier, sourceQualifier, System.StringComparison.CurrentCulture) == 0)) {
					string absolute = result.Substring((targetQualifier.Length + 1));
					// The shortened form is used only if it cannot be mistaken for a fully
					// qualified name; otherwise the full name is kept.
					if ((Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(absolute) == false)) {
						result = absolute;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Returns 'false' if the serializer does not need to serialize the Id XML attribute or is not domain model aware.
		/// </summary>
		/// <returns>True if the serializer needs the ID XML attribute for serialization. Otherwise false.</returns>
		public override bool SerializesId {
			get {
				// True because Write always emits the Id attribute and CreateInstance relies on
				// it.
				return true;
			}
		}
		
		/// <summary>
		/// Returns true if references to this relationship are written in full form.
		/// </summary>
		public override bool UsesFullForm {
			get {
				// True means references to WiredLink are written as full moniker elements rather
				// than as shortened attribute values.
				return true;
			}
		}
	}
}
#pragma warning restore 1591
