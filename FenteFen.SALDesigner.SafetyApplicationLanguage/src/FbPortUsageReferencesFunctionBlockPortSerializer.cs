/*
 * Reads and writes the XML form of the link between an FbPortUsage and its FunctionBlockPort in a
 * Microsoft.VisualStudio.Modeling store, and turns references to such links into monikers and
 * back. On load, TryCreateInstance or TryCreateDerivedInstance chooses this serializer or a
 * descendant's by the element's tag and creates the link with placeholder role players and the Id
 * attribute as its Guid. Read then consumes attributes, extensions, the target moniker and any
 * further children. Write emits the same layout in the same order. Two tag lookup tables are built
 * lazily on first use, cached per instance and dropped by Reset.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
	using Microsoft.VisualStudio.Modeling;
	using System;
	using System.Collections.Generic;
	using System.Xml;

	
	public class FbPortUsageReferencesFunctionBlockPortSerializer : DomainRelationshipXmlSerializer {
		
		/// <summary>
		/// Maps an element tag to a non-abstract class taken from the AllDescendants list of the
		/// link class; null until InternalTryCreateInstance first needs a tag other than its own.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		
		/// <summary>
		/// Maps a moniker tag to a class from the same AllDescendants list, including abstract
		/// classes; null until TryCreateMonikerInstance first meets a foreign moniker tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		public FbPortUsageReferencesFunctionBlockPortSerializer() {
		}
		
		/// <summary>
		/// Clearing both tables makes the next lookup rebuild them from the serializer directory
		/// then in use.
		/// </summary>
		public override void Reset() {
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		/// <summary>
		/// The element name that Write emits and that InternalTryCreateInstance matches; the
		/// derived lookup table is keyed by this same property on each serializer, so changing it
		/// changes what files load.
		/// </summary>
		public override string XmlTagName {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return "fbPortUsageReferencesFunctionBlockPort";
			}
		}
		
		/// <summary>
		/// The element name written by WriteMoniker and matched by TryCreateMonikerInstance.
		/// </summary>
		public override string MonikerTagName {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return "fbPortUsageReferencesFunctionBlockPortMoniker";
			}
		}
		
		/// <summary>
		/// The same attribute name is read by CreateMonikerInstance and written by WriteMoniker, so
		/// both sides stay in step.
		/// </summary>
		public override string MonikerAttributeName {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return "Id";
			}
		}
		
		/// <summary>
		/// Expects the reader on the link's own element, after TryCreateInstance made the link.
		/// Children are read in the order Write puts them: extensions, then the target moniker,
		/// then any further elements. An empty element has no room for a target moniker, so it is
		/// reported as a dangling relationship.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			if ((reader == null)) {
				throw new System.ArgumentNullException("reader");
			}
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// If the attributes failed to read, no children are read, but the final Skip still
			// moves the reader past the element.
			if ((serializationContext.Result.Failed == false)) {
				if ((reader.IsEmptyElement == false)) {
					SerializationUtilities.SkipToFirstChild(reader);
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					this.ReadTargetRolePlayer(serializationContext, element, reader);
					for (
					; ((serializationContext.Result.Failed == false) 
								&& ((reader.EOF == false) && (reader.NodeType == XmlNodeType.Element))); 
					) {
						this.ReadElements(serializationContext, element, reader);
						// An element still under the reader here was not taken by ReadElements; it
						// is reported and skipped so the loop advances instead of seeing the same
						// node again.
						if (((serializationContext.Result.Failed == false) 
									&& ((reader.EOF == false) && (reader.NodeType == XmlNodeType.Element)))) {
							FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else {
					FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FbPortUsageReferencesFunctionBlockPort");
				}
			}
			// Runs on every path, so the caller always continues at the node after this link's
			// element.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Read the serialized object that plays the TargetRolePlayer role
		/// </summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			// Only the first child that yields a moniker sets the FunctionBlockPort role; any
			// earlier child elements are reported as unexpected and skipped. Children after the
			// moniker are left for the loop in Read. If no child yields a moniker, the link is
			// reported as dangling.
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			if ((reader == null)) {
				throw new System.ArgumentNullException("reader");
			}
			Moniker targetRolePlayerMoniker = null;
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(FunctionBlockPort.DomainClassId);
			for (
			; ((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) && (reader.NodeType == XmlNodeType.Element))); 
			) {
				// The element must be this link type or the cast throws. FbPortUsage is passed as
				// the source role player, so the port serializer can resolve a short moniker
				// against that element.
				targetRolePlayerMoniker = serializer.TryCreateMonikerInstance(serializationContext, reader, ((FbPortUsageReferencesFunctionBlockPort)(element)).FbPortUsage, FbPortUsageReferencesFunctionBlockPort.DomainClassId, element.Partition);
				if ((targetRolePlayerMoniker != null)) {
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, FbPortUsageReferencesFunctionBlockPort.FunctionBlockPortDomainRoleId, targetRolePlayerMoniker);
					SerializationUtilities.Skip(reader);
					break;
				}
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			if ((targetRolePlayerMoniker == null)) {
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FbPortUsageReferencesFunctionBlockPort");
			}
		}
		
		/// <summary>
		/// The link reads no attributes of its own here; this override only defers to the base.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		
		/// <summary>
		/// No link-specific child elements; the base handles them, and Read reports whatever it
		/// leaves behind.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			base.ReadElements(serializationContext, element, reader);
		}
		
		/// <summary>
		/// With derivedTypesOnly false, an element carrying this serializer's own tag is created
		/// directly, before any lookup table is used.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((reader == null)) {
				throw new System.ArgumentNullException("reader");
			}
			if ((partition == null)) {
				throw new System.ArgumentNullException("partition");
			}
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		
		/// <summary>
		/// The own tag gets no direct match here; every tag, this class's included, goes through
		/// the derived lookup table. A result that is not an ElementLink comes back as null.
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((reader == null)) {
				throw new System.ArgumentNullException("reader");
			}
			if ((partition == null)) {
				throw new System.ArgumentNullException("partition");
			}
			return (this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink);
		}
		
		/// <summary>
		/// Returns null when the context has failed, the reader is at EOF or not on an element, or
		/// the tag matches nothing. The tag comparison uses the current culture and is
		/// case-sensitive.
		/// </summary>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly) {
			ModelElement newElementLink = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) && (reader.NodeType == XmlNodeType.Element)))) {
				string localName = reader.LocalName;
				if (((derivedTypesOnly == false) 
							&& (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0))) {
					newElementLink = this.CreateInstance(serializationContext, reader, partition);
				}
				else {
					// The table is built once per instance and reused until Reset.
					if ((this.derivedClasses == null)) {
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if ((this.derivedClasses.TryGetValue(localName, out derivedClass) 
								&& (derivedClass != null))) {
						// The matched class's own serializer creates the link, so that class's
						// CreateInstance override applies.
						newElementLink = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FbPortUsageReferencesFunctionBlockPortSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElementLink;
		}
		
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			// A missing or empty Id still yields a link with a fresh Guid, and the gap is reported
			// as MissingId. Text that does not parse as a Guid, for example "abc", throws
			// FormatException, is reported as InvalidPropertyValue, and the method returns null.
			string idValue = reader.GetAttribute("Id");
			try {
				Guid id;
				if ((string.IsNullOrEmpty(idValue) == true)) {
					id = System.Guid.NewGuid();
					FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else {
					id = new Guid(idValue);
				}
				// Both roles start as placeholders; ReadTargetRolePlayer later sets the
				// FunctionBlockPort role from its moniker.
				return new FbPortUsageReferencesFunctionBlockPort(partition, new RoleAssignment[] {
							RoleAssignment.CreatePlaceholderRoleAssignment(FbPortUsageReferencesFunctionBlockPort.FbPortUsageDomainRoleId),
							RoleAssignment.CreatePlaceholderRoleAssignment(FbPortUsageReferencesFunctionBlockPort.FunctionBlockPortDomainRoleId)}, new PropertyAssignment[] {
							new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)});
			}
			catch (System.ArgumentNullException ) {
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (System.FormatException ) {
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (System.OverflowException ) {
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			return null;
		}
		
		/// <summary>
		/// Only classes that are not abstract, have a serializer and have a non-empty tag are
		/// added. Dictionary.Add throws ArgumentException if two such classes share a tag.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> thisAndDescendants = domainDataDirectory.GetDomainClass(FbPortUsageReferencesFunctionBlockPort.DomainClassId).AllDescendants;
			if ((thisAndDescendants != null)) {
				foreach (DomainClassInfo currentDomainClass in thisAndDescendants) {
					if ((currentDomainClass.ImplementationClass.IsAbstract == false)) {
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(currentDomainClass.Id);
						if ((serializer != null)) {
							string xmlTagName = serializer.XmlTagName;
							if ((string.IsNullOrEmpty(xmlTagName) == false)) {
								this.derivedClasses.Add(xmlTagName, currentDomainClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Dispatches like InternalTryCreateInstance, but on the moniker tag and with no
		/// derived-only mode. It returns null when nothing matches, and ReadTargetRolePlayer treats
		/// that as an unexpected element.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((reader == null)) {
				throw new System.ArgumentNullException("reader");
			}
			if ((sourceRolePlayer == null)) {
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if ((partition == null)) {
				throw new System.ArgumentNullException("partition");
			}
			Moniker newMoniker = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) && (reader.NodeType == XmlNodeType.Element)))) {
				string localName = reader.LocalName;
				if ((string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)) {
					newMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else {
					if ((this.derivedClassMonikers == null)) {
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if ((this.derivedClassMonikers.TryGetValue(localName, out derivedClass) 
								&& (derivedClass != null))) {
						newMoniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FbPortUsageReferencesFunctionBlockPortSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}
		
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			// An empty or absent Id is reported as MissingMoniker and yields null, and no parse is
			// attempted.
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if ((string.IsNullOrEmpty(monikerValue) == true)) {
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try {
				// Parsing and reformatting with "D" normalises the key. A value written with
				// braces or upper-case hex becomes lowercase, hyphenated 8-4-4-4-12 digits without
				// braces, the same form CalculateQualifiedName writes, so equal Guids give equal
				// keys.
				Guid tmpGuid = new Guid(monikerValue);
				monikerValue = tmpGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the normalised Id, the relationship class passed in and this
				// link class.
				Moniker newMoniker = new Moniker(new MonikerKey(monikerValue, relDomainClassId, FbPortUsageReferencesFunctionBlockPort.DomainClassId, partition.Store), partition.Store);
				// The file location, plus line and column when the reader supplies IXmlLineInfo,
				// are stored on the moniker with the key.
				newMoniker.Location = serializationContext.Location;
				System.Xml.IXmlLineInfo lineInfo = (reader as System.Xml.IXmlLineInfo);
				if ((lineInfo != null)) {
					newMoniker.Line = lineInfo.LineNumber;
					newMoniker.Column = lineInfo.LinePosition;
				}
				return newMoniker;
			}
			catch (System.FormatException ) {
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
			}
			catch (System.OverflowException ) {
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
			}
			return null;
		}
		
		/// <summary>
		/// Unlike the element table, abstract classes are kept here, since a moniker tag only has
		/// to be recognised and no instance of that class is created.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> thisAndDescendants = domainDataDirectory.GetDomainClass(FbPortUsageReferencesFunctionBlockPort.DomainClassId).AllDescendants;
			if ((thisAndDescendants != null)) {
				foreach (DomainClassInfo currentDomainClass in thisAndDescendants) {
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(currentDomainClass.Id);
					if ((serializer != null)) {
						string monikerTagName = serializer.MonikerTagName;
						if ((string.IsNullOrEmpty(monikerTagName) == false)) {
							this.derivedClassMonikers.Add(monikerTagName, currentDomainClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Writes an element named by MonikerTagName with a single Id attribute holding the link's
		/// Guid. sourceRolePlayer and relSerializer are only checked for null and are not used.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			if ((writer == null)) {
				throw new System.ArgumentNullException("writer");
			}
			if ((sourceRolePlayer == null)) {
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if ((relSerializer == null)) {
				throw new System.ArgumentNullException("relSerializer");
			}
			string monikerValue = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Writes in the order Read expects: the start tag, dslVersion, Id, attributes, extensions,
		/// the target moniker as the first child, then further elements.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) {
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			if ((writer == null)) {
				throw new System.ArgumentNullException("writer");
			}
			// With a target namespace, the element is written in that namespace and the domain
			// model namespaces are declared on it.
			if (((rootElementSettings != null) 
						&& (string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace) == false))) {
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else {
				writer.WriteStartElement(this.XmlTagName);
			}
			if (((rootElementSettings != null) 
						&& (rootElementSettings.Version != null))) {
				// Version.ToString(4) always gives four parts, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when rootElementSettings is given and nothing has failed
			// so far.
			if (((rootElementSettings != null) 
						&& (serializationContext.Result.Failed == false))) {
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Requires the element to be this link with FunctionBlockPort set; GetDomainClass is
			// called on that port.
			FbPortUsageReferencesFunctionBlockPort instanceElementLink = element as FbPortUsageReferencesFunctionBlockPort;
			ModelElement fbPortUsageReferencesFunctionBlockPortTargetRolePlayer = instanceElementLink.FunctionBlockPort;
			DomainClassXmlSerializer targetRolePlayerXmlSerializer = serializationContext.Directory.GetSerializer(fbPortUsageReferencesFunctionBlockPortTargetRolePlayer.GetDomainClass().Id);
			// The port's own serializer writes its moniker, with FbPortUsage as the source, which
			// is the element ReadTargetRolePlayer passes back on load.
			targetRolePlayerXmlSerializer.WriteMoniker(serializationContext, fbPortUsageReferencesFunctionBlockPortTargetRolePlayer, writer, instanceElementLink.FbPortUsage, this);
			// Child elements are skipped once the context has failed, but the end tag below is
			// still written so the XML stays well formed.
			if ((serializationContext.Result.Failed == false)) {
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) {
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer) {
			base.WriteElements(serializationContext, element, writer);
		}
		
		/// <summary>
		/// The link's qualified name is just its Id in "D" form. Because GetMonikerQualifier
		/// returns an empty string, no prefix is ever added to it.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
			if ((directory == null)) {
				throw new System.ArgumentNullException("directory");
			}
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			return (element as FbPortUsageReferencesFunctionBlockPort).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
			if ((directory == null)) {
				throw new System.ArgumentNullException("directory");
			}
			if ((element == null)) {
				throw new System.ArgumentNullException("element");
			}
			return string.Empty;
		}
		
		/// <summary>
		/// A fully qualified string is used as is. Otherwise it is prefixed with the source
		/// element's qualifier and a slash: qualifier "ns" and string "abc" give "ns/abc". With an
		/// empty qualifier the key becomes "/abc". An empty string throws ArgumentNullException.
		/// </summary>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store) {
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((sourceElement == null)) {
				throw new System.ArgumentNullException("sourceElement");
			}
			if ((string.IsNullOrEmpty(monikerString) == true)) {
				throw new System.ArgumentNullException("monikerString");
			}
			if ((store == null)) {
				throw new System.ArgumentNullException("store");
			}
			MonikerKey newMonikerKey = null;
			if (SimpleMonikerResolver.IsFullyQualified(monikerString)) {
				newMonikerKey = new MonikerKey(monikerString, FbPortUsageReferencesFunctionBlockPort.DomainClassId, domainClassId, store);
			}
			else {
				string namespacePart = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				newMonikerKey = new MonikerKey(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", new object[] {
										namespacePart,
										monikerString}), FbPortUsageReferencesFunctionBlockPort.DomainClassId, domainClassId, store);
			}
			return new Moniker(newMonikerKey, store);
		}
		
		/// <summary>
		/// Starts from the target's qualified name. When the target's qualifier is non-empty and
		/// equal to the source's, the qualifier and the following separator are cut off: qualifier
		/// "ns" and "ns/port1" give "port1". The short form is kept only if it does not itself look
		/// fully qualified. The cut assumes the long name begins with the qualifier plus one
		/// character.
		/// </summary>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement) {
			if ((serializationContext == null)) {
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((sourceElement == null)) {
				throw new System.ArgumentNullException("sourceElement");
			}
			if ((targetElement == null)) {
				throw new System.ArgumentNullException("targetElement");
			}
			DomainClassXmlSerializer serializerForTarget = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string longMoniker = serializerForTarget.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string namespacePart = serializerForTarget.GetMonikerQualifier(serializationContext.Directory, targetElement);
			if ((string.IsNullOrEmpty(namespacePart) == false)) {
				string sourceNamespacePart = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if ((string.Compare(namespacePart, sourceNamespacePart, StringComparison.CurrentCulture) == 0)) {
					string shortMoniker = longMoniker.Substring((namespacePart.Length + 1));
					if ((SimpleMonikerResolver.IsFullyQualified(shortMoniker) == false)) {
						longMoniker = shortMoniker;
					}
				}
			}
			return longMoniker;
		}
		
		/// <summary>
		/// True because Write emits the Id attribute and CreateInstance reads it back as the link's
		/// Guid.
		/// </summary>
		public override bool SerializesId {
			get {
				return true;
			}
		}
		
		/// <summary>
		/// Tells the framework that this link is written in the full element form that Write
		/// produces, with a nested target moniker.
		/// </summary>
		public override bool UsesFullForm {
			get {
				return true;
			}
		}
	}
}
