namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Xml;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Microsoft.VisualStudio.Modeling;
	
	/// <summary>
	/// FunctionBlockHasParamPortsSerializer provides the serialization methods for the domain relationship 'FunctionBlockHasParamPorts'.
	/// </summary>
	public class FunctionBlockHasParamPortsSerializer : FunctionBlockBaseHasParamPortsSerializer {
		
		#region Fields
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion // Fields
		#region Constructor
		
		/// <summary>
		/// Constructor for domain relationship FunctionBlockHasParamPortsXmlSerializer 
		/// </summary>
		public FunctionBlockHasParamPortsSerializer() {
		}
		#endregion // Constructor
		
		#region Methods
		/// <summary>
		/// Resets all of the serializer's state in preparation from it to be reused.
		/// </summary>
		public override void Reset() {
			base.Reset();
			// The lookup tables are cleared so they are built again, possibly from another domain
			// directory, on next use.
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#endregion // Methods
		#region Properties
		/// <summary>
		/// Tag name of Xml element used to serialize instances of domain relationship FunctionBlockHasParamPorts.
		/// </summary>
		public override string XmlTagName {
			[DebuggerStepThrough()]
			get { return "functionBlockHasParamPorts"; }
		}
		
		/// <summary>
		/// Tag name of Xml element used to serialize monikers referencing domain relationship FunctionBlockHasParamPorts.
		/// </summary>
		public override string MonikerTagName {
			[DebuggerStepThrough()]
			get { return "functionBlockHasParamPortsMoniker"; }
		}
		
		/// <summary>
		/// Default name for the attribute used to serialize the referece moniker.
		/// </summary>
		public override string MonikerAttributeName {
			[DebuggerStepThrough()]
			get { return "Id"; }
		}
		#endregion // Properties
		#region Reading
		/// <summary>
		/// Reads the contents of the XmlReader's current element into the specified domain relationship instance.
		/// Precondition: element.Store == serializationContext.Store
		/// Precondition: reader != null
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");
		
			// Read base attributes and elements
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// When attribute reading has failed, the children are not read at all. The element is
			// only skipped.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Leaves the start tag so that extensions and children are read from the first
					// child. An element with no children can still fall through to the final Skip.
					SerializationUtilities.SkipToFirstChild(reader);
		
					// Read extensions
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// The target role player has to be read before the other child elements. Write
					// emits the parameter port first, right after the extensions, and the reader
					// follows that order.
					ReadTargetRolePlayer(serializationContext, element, reader);
					// Loops while the current node is an element. Each pass lets ReadElements take
					// what it knows, then reports and skips one unknown element. This means every
					// pass moves the reader forward, so the loop cannot spin on an unknown tag.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
		
						// Unrecognized element.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element cannot hold the target role player, so the link has no
					// port. This is reported, and the element is still skipped below.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FunctionBlockHasParamPorts");
				}
			}
			// Runs on every path, including failure and empty elements, so the reader always ends
			// up past this element. Without it, the caller would re-read the same element or stop
			// in the middle of it.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Attempts to create an instance of a FunctionBlockHasParamPorts domain relationship.
		/// Precondition: serializationContext != null.
		/// Precondition: reader != null
		/// Precondition: partition != null.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader from which the domain element was read.</param>
		/// <param name="partition">Partition in which the new element should be created.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");
		
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		
		/// <summary>
		/// Attempts to create an instance of a domain model element.
		/// If the XML element name corresponds to the domain element type name, an instance of the type is created.
		/// Otherwise, the name is matched to directly derived types.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader from which the domain element was read.</param>
		/// <param name="partition">Partition in which the new element should be created.</param>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");
		
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		
		/// <summary>
		/// Internal worker function to create an instance of a FunctionBlockHasParamPorts domain relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader from which the domain element was read.</param>
		/// <param name="partition">Partition in which the new element should be created.</param>
		/// <param name="derivedTypesOnly">If false, matches on the domain element type name are allowed.
		/// Otherwise, only directly derived types are considered.</param>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly) {
			ModelElement newElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
				string name = reader.LocalName;
				// When derivedTypesOnly is true, an exact match on this type's own tag is skipped
				// on purpose. Only descendants are created in that case.
				if (!derivedTypesOnly && string.Compare(name, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else {
					// The table is built once, on first use, and kept until Reset. The domain
					// directory from the first partition used decides its contents.
					if (derivedClasses == null) {
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
		
					DomainClassInfo derivedClassInfo = null;
					// An unknown tag leaves newElement null. The caller then treats this element
					// as not a FunctionBlockHasParamPorts.
					if (derivedClasses.TryGetValue(name, out derivedClassInfo)
						&& derivedClassInfo != null) {
						// The derived serializer's own CreateInstance builds the concrete derived
						// link type. The result is cast to this serializer type, so a derived
						// serializer of another type gives null here.
						newElement = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockHasParamPortsSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}
		#endregion // Reading
		#region Creation
		/// <summary>
		/// Creates an instance of a FunctionBlockHasParamPorts class.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader from which the domain element was read.</param>
		/// <param name="partition">Partition in which the new element should be created.</param>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Object is added to a collection and disposed of elsewhere.")]
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
		
			// Try to read the unique qualified name from XML
			string id = reader.GetAttribute("Id");
			try
			{
				// Use full qualified name to create instance if possible
				Guid derivedInstanceGuid;
				// A missing or empty Id does not fail the load. A new Guid is generated and a
				// MissingId message records it, so the link gets a fresh identity on every load of
				// that file.
				if (string.IsNullOrEmpty(id))
				{
					derivedInstanceGuid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, derivedInstanceGuid);
				}
				else {
					// The Guid constructor throws FormatException or OverflowException for
					// malformed text. These are caught below, reported, and turn into a null
					// result rather than an exception.
					derivedInstanceGuid = new Guid(id);
				}
		
				// Create the instance.
				return new FunctionBlockHasParamPorts(partition, new RoleAssignment[]{RoleAssignment.CreatePlaceholderRoleAssignment(FunctionBlockHasParamPorts.FunctionBlockDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(FunctionBlockHasParamPorts.ParameterPortDomainRoleId)}, new PropertyAssignment(ElementFactory.IdPropertyAssignment, derivedInstanceGuid));
			}
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			// Reached only after an invalid Id has been reported.
			return null;
		}
		
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			// The string comparer must match the CurrentCulture comparison that
			// InternalTryCreateInstance uses for the exact tag.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedTypes = domainDataDirectory.GetDomainClass(FunctionBlockHasParamPorts.DomainClassId).AllDescendants;
			if (allDerivedTypes != null) {
				foreach (DomainClassInfo derivedClass in allDerivedTypes) {
					// Abstract descendants are left out because no instance of them can be created
					// from XML.
					if (!derivedClass.ImplementationClass.IsAbstract) {
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null) {
							string derivedTypeName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedTypeName)) {
								// Add throws if two descendants share one XmlTagName, so tag names
								// must be unique across the hierarchy.
								derivedClasses.Add(derivedTypeName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion // Creation
		#region Moniker Serialization
		/// <summary>
		/// Attempts to create a moniker instance of a FunctionBlockHasParamPorts domain relationship.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null)
				throw new ArgumentNullException("partition");
		
			Moniker newMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
				string name = reader.LocalName;
				if (string.Compare(name, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else {
					if (derivedClassMonikers == null) {
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
		
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(name, out derivedClassInfo)
						&& derivedClassInfo != null) {
						// The derived serializer builds the moniker under its own rules. The cast
						// to this serializer type gives null for any other serializer type.
						newMoniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockHasParamPortsSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}
		
		/// <summary>
		/// Creates a moniker instance of a FunctionBlockHasParamPorts domain relationship.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			string rolePlayerQualifiedName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A moniker with no Id attribute is reported and dropped. No link is resolved for it.
			if (string.IsNullOrEmpty(rolePlayerQualifiedName))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
		
			try
			{
				Guid rolePlayerId = new Guid(rolePlayerQualifiedName); 
				// Rewrites the id in the "D" form, for example
				// 0f8fad5b-d9cb-469f-a165-70867728950e. A moniker written in another Guid format
				// then resolves to the same key that CalculateQualifiedName produces.
				rolePlayerQualifiedName = rolePlayerId.ToString("D", CultureInfo.CurrentCulture);
				Moniker newMoniker = new Moniker(new MonikerKey(rolePlayerQualifiedName, relDomainClassId, FunctionBlockHasParamPorts.DomainClassId, partition.Store), partition.Store);
				newMoniker.Location = serializationContext.Location;
				// Line and column are set only when the reader tracks positions. Otherwise they
				// keep their defaults.
				IXmlLineInfo xmlInfo = reader as IXmlLineInfo;
				if (xmlInfo != null)
				{
					newMoniker.Line = xmlInfo.LineNumber;
					newMoniker.Column = xmlInfo.LinePosition;
				}
				return newMoniker;
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), rolePlayerQualifiedName);
				return null;
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), rolePlayerQualifiedName);
				return null;
			}
		}
		
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedTypes = domainDataDirectory.GetDomainClass(FunctionBlockHasParamPorts.DomainClassId).AllDescendants;
			if (allDerivedTypes != null) {
				foreach (DomainClassInfo derivedClass in allDerivedTypes) {
					// Unlike the class table, abstract descendants are kept here. A moniker only
					// refers to an existing link and creates no instance.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null) {
						string monikerTypeName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTypeName)) {
							// Add throws on a duplicate MonikerTagName among descendants.
							derivedClassMonikers.Add(monikerTypeName, derivedClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Serializes a moniker for an instance of FunctionBlockHasParamPorts domain relationship.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null)
				throw new ArgumentNullException("relSerializer");
		
			// The qualified name is the link's own Guid, not the role player's name. This matches
			// what CreateMonikerInstance parses back.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		#endregion // Moniker Serialization
		#region Writing
		/// <summary>
		/// Writes the contents of the specified domain relationship instance to the XmlWriter.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) {
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");
		
			// A namespace is written only for a root element with a non-empty target namespace.
			// Nested links are written without one.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
		
			// Write root element attributes
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
		
			// Write element id
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
		
			// Write element attributes as XML attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);
		
			// Write extensions that want to participate in root element serialization.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
		
			// Write referenced rolePlayer
			ModelElement targetRolePlayer = (element as FunctionBlockHasParamPorts).ParameterPort;
			// The parameter port is written inline, in full, inside the link element. On read,
			// ReadTargetRolePlayer expects to find it there.
			serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).Write(serializationContext, targetRolePlayer, writer);
		
			// Write child elements
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
		
			// The end element is always written, even after a failure, so the XML stays well
			// formed.
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Computes a string uniquely identifying the specified element. C#/Xml identifier constraints should be honored.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
		
			// The as-cast has no check, so an element of another type throws a
			// NullReferenceException.
			return ((element as FunctionBlockHasParamPorts).Id).ToString("D", CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Derives and returns the qualifier portion of a moniker from the specified element. 
		/// If a non-empty string is returned, it will be used to construct the fully qualified name portion of a moniker,
		/// in the format "namespace.qualifier".If string.Empty is returned, the moniker will be constructed using the
		/// canonical rules for fully qualified names.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
			// An empty qualifier means monikers fall back to the default naming rules.
			return string.Empty;
		}
		#endregion // Writing
		#region Serializer behavior Properties
		/// <summary>
		/// Whether FunctionBlockHasParamPortsXmlSerializer contributes the id in serialization.
		/// </summary>
		public override bool SerializesId { 
			// Returning true makes every link carry an Id attribute. CreateInstance and the
			// monikers depend on that attribute.
			get { return true; }
		}
		
		/// <summary>
		/// Whether the full form is used in serialization.
		/// </summary>
		public override bool UsesFullForm { 
			get { return true; }
		}
		#endregion // Serializer behavior Properties
	}
}
