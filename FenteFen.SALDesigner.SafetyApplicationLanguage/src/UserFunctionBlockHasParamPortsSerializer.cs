using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;
using Microsoft.Win32;
using Microsoft.VisualStudio.Modeling.Design;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// <para>XmlSerializer that handles serialization of instances of the UserFunctionBlockHasParamPorts relationship, together with the embedded ParameterPort target role player.</para>
	/// </summary>
	public class UserFunctionBlockHasParamPortsSerializer : FunctionBlockBaseHasParamPortsSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Initializes a new instance of UserFunctionBlockHasParamPortsSerializer.
		/// </summary>
		public UserFunctionBlockHasParamPortsSerializer()
		{
		}

		/// <summary>
		/// Resets transient state on member variables after read or write operations have finished.
		/// </summary>
		public override void Reset()
		{
			// The lookup tables depend on the directory and store in use during one operation.
			// Clearing them here forces a rebuild on the next read.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// XML tag name corresponding to the tag name for the UserFunctionBlockHasParamPorts domain class.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "userFunctionBlockHasParamPorts";
			}
		}

		/// <summary>
		/// XML tag name corresponding to the className attribute on the moniker (to deal with inheritance).
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "userFunctionBlockHasParamPortsMoniker";
			}
		}

		/// <summary>
		/// XML tag name corresponding to the attribute on the moniker pointing to data needed to create a new moniker
		/// for a ModelElement (e.g., domain property value).
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}

		/// <summary>
		/// Deserializes an instance of the UserFunctionBlockHasParamPorts domain class from XML, together with its embedded ParameterPort.
		/// </summary>
		/// <param name="serializationContext">Serialization content.</param>
		/// <param name="element">The semantic model element to serialize the XML form of.</param>
		/// <param name="reader">XmlReader to read the serialized form from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			// Read custom XML attributes (or properties)
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// if not reading an instance was successful, then see if there are child elements to read
			if (!serializationContext.Result.Failed)
			{
				// loop until EOF or encountering an error
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);

					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// The embedded ParameterPort must be the first child after any extensions,
					// because it is read here once, before the loop. Write emits it in that same
					// position, so the two orders have to change together.
					this.ReadTargetRolePlayer(serializationContext, element, reader); // parameterPort -> Aquí llama al serializador de parameterPort y lo lee.
					// Each pass lets ReadElements consume the children it recognizes. The loop
					// stops at the end tag, at end of file, or once a failure has been recorded.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// An element that ReadElements left unread is reported and skipped, so
							// one unknown child does not stop the remaining children from being
							// read.
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// embedded relationship was empty in xml
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "UserFunctionBlockHasParamPorts");
				}
			}

			// This always runs, even after a failure or an empty element, so the reader ends up
			// past this relationship's element and the parent serializer resumes at the next
			// sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Attempts to create an instance of this domain class. 
		/// Used by association serializers to create instances of moniker qualified relationships derived from this class.
		/// If this class does not allow instantiation then no instance is created.
		/// This method does not read or serialize any child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the serialized form from.</param>
		/// <param name="partition">Partition of the store to create the new instance in.</param>
		/// <returns>A ModelElement instance of this XmlSerializer's domain class.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Attempts to create an instance of a derived class of this domain class.
		/// Used by parent serializers to create instances of derived child classes.
		/// If this class does not allow instantiation then no instance is created.
		/// This method does not read or serialize any child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the serialized form from.</param>
		/// <param name="partition">Partition of the store to create the new instance in.</param>
		/// <returns>A ElementLink instance of this XmlSerializer's domain class.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		/// <summary>
		/// Attempts to create an instance of a derived class of this domain class.
		/// Used by parent serializers to create instances of derived child classes.
		/// If this class does not allow instantiation then no instance is created.
		/// This method does not read or serialize any child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the serialized form from.</param>
		/// <param name="partition">Partition of the store to create the new instance in.</param>
		/// <param name="derivedTypesOnly">If true only derived implementation classes are considered, otherwise consider self implementation class as well.</param>
		/// <returns>A ModelElement instance of this XmlSerializer's domain class.</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement child = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Note serialization of nested classes does not add namespace prefix to the class name, so use LocalName
				string className = reader.LocalName;
				// When derivedTypesOnly is true, an element carrying this class's own tag is never
				// instantiated here. Only tags registered for descendants can produce an instance.
				if (!derivedTypesOnly && String.Compare(className, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// This exact type can be serialized by the serializer for this exact domain class, so create an instance.
					child = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once per read and then reused until Reset clears it.
					if (this.derivedClasses == null)
					{
						// Lazily construct a lookup table of DomainClassInfos for derived classes of UserFunctionBlockHasParamPorts,
						// keyed by XmlTagNames for those derived classes, so that we do not need to always create new instances to compare XmlTagNames with serializer.XmlTagName
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					// A tag that is neither this class's tag nor a known descendant's tag leaves
					// child null. The caller has to handle that case.
					if (this.derivedClasses.TryGetValue(className, out domainClassInfo) && domainClassInfo != null)
					{
						// The tag matched a concrete descendant, so creation is delegated to that
						// class's own serializer. That serializer is assumed to derive from this
						// one, because the cast targets UserFunctionBlockHasParamPortsSerializer.
						child = ((serializationContext.Directory.GetSerializer(domainClassInfo.Id)) as UserFunctionBlockHasParamPortsSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return child;
		}

		/// <summary>
		/// A protected method for instantiating a ModelElement, because Xsd:Any does not take into account Constructors. This method 
		/// extracts the element id, creates an instance of the model element, and adds it to the partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the serialized form from.</param>
		/// <param name="partition">Partition of the store to create the new instance in.</param>
		/// <returns>ModelElement instance of this XmlSerializer's domain class.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// A missing or empty Id is not an error. A fresh Guid is generated and a warning is
			// logged, so any moniker that referred to the old id will no longer match this link. A
			// malformed Id is reported instead, and the method returns null without creating a
			// link.
			string temp = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (string.IsNullOrEmpty(temp))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(temp);
				}
				// Both role players start as placeholders. The user function block and the
				// ParameterPort are attached afterwards, as the parent and the embedded child are
				// read.
				return new UserFunctionBlockHasParamPorts(partition,
					new RoleAssignment[]{
						RoleAssignment.CreatePlaceholderRoleAssignment(UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId), // each RoleAssignment object specifies the relationship type and role player for a role that needs to be set during instance creation.
						RoleAssignment.CreatePlaceholderRoleAssignment(UserFunctionBlockHasParamPorts.ParameterPortDomainRoleId)},
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) 
				);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), temp);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), temp);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), temp);
			}
			return null;
		}

		/// <summary>
		/// Constructs a lookup table of DomainClassInfos for derived concrete classes of this serializer's domain class,
		/// keyed by XmlTagNames for those derived classes, so that we do not need to always
		/// create new instances to compare XmlTagNames with serializer.XmlTagName
		/// </summary>
		/// <param name="serializationContext">The serialization context for this action.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys compare with the current culture, the same way the exact-tag check above does.
			// Add throws if two descendants report the same XmlTagName.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(UserFunctionBlockHasParamPorts.DomainClassId).AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					// Abstract descendants are left out because no instance of them can be
					// created. A tag naming one of them is therefore treated as unknown.
					if (!derivedClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							string derivedXmlTagName = serializer.XmlTagName;
							// Descendants whose serializer has no tag name cannot appear as
							// elements, so they get no entry.
							if (!string.IsNullOrEmpty(derivedXmlTagName))
							{
								derivedClasses.Add(derivedXmlTagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Attempts to create an instance of this domain class. 
		/// Used by association serializers to create instances of moniker qualified relationships derived from this class.
		/// If this class does not allow instantiation then no instance is created.
		/// This method does not read or serialize any child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the serialized form from.</param>
		/// <param name="sourceRolePlayer">Instance of the semantic model accessor that the moniker is on.</param>
		/// <param name="relDomainClassId">Guid for the relationship that contains the moniker.</param>
		/// <param name="partition">Partition of the store to put moniker in.</param>
		/// <returns>A Moniker instance of this XmlSerializer's domain class.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			Moniker moniker = null;

			// if not reading the instance was successful, then see if a mapping is registered for the element
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Note serialization of nested classes does not add namespace prefix to the class name, so use LocalName
				string className = reader.LocalName;
				// A moniker element for this exact class is resolved here. Any other tag goes
				// through the descendant lookup, and an unknown tag leaves the result null.
				if (String.Compare(className, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// This exact type can be serialized by the serializer for this exact domain class, so create an instance.
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						// Lazily construct a lookup table of DomainClassInfos for derived classes of UserFunctionBlockHasParamPorts,
						// keyed by XmlTagNames for those derived classes, so that we do not need to always
						// create new instances to compare XmlTagNames with serializer.XmlTagName
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(className, out domainClassInfo) && domainClassInfo != null)
					{
						moniker = ((serializationContext.Directory.GetSerializer(domainClassInfo.Id)) as UserFunctionBlockHasParamPortsSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Deserializes an instance of moniker qualified identifier for this relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read the serialized form from.</param>
		/// <param name="sourceRolePlayer">Instance of the semantic model accessor that the moniker is on.</param>
		/// <param name="relDomainClassId">Guid for the relationship that contains the moniker.</param>
		/// <param name="partition">Partition of the store to put moniker in.</param>
		/// <returns>A Moniker instance of this XmlSerializer's domain class.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string qualifier = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// If the Id qualifier is missing, a message is logged and no moniker is created, so
			// the reference is dropped rather than left dangling.
			if (string.IsNullOrEmpty(qualifier))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid id = new Guid(qualifier);
				// The id is rewritten in "D" form so the moniker key matches the string
				// CalculateQualifiedName produces for the target link. For example, an attribute
				// value in another accepted Guid form, such as one wrapped in braces or in upper
				// case, becomes the plain lowercase 8-4-4-4-12 form of 36 characters. Without this
				// step, equal ids written differently would produce different keys.
				qualifier = id.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the normalized id with both the containing relationship's class
				// and this relationship's class. A moniker therefore resolves only to a
				// UserFunctionBlockHasParamPorts link with that Id, looked up in the store of the
				// given partition.
				Moniker moniker = new Moniker(new MonikerKey(qualifier, relDomainClassId, UserFunctionBlockHasParamPorts.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				// Line and column are recorded only when the reader tracks positions, so that a
				// moniker that later fails to resolve can be reported at its place in the file.
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), qualifier);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), qualifier);
				return null;
			}
		}

		/// <summary>
		/// Constructs a lookup table of DomainClassInfos for derived concrete classes of this serializer's domain class,
		/// keyed by MonikerTagNames for those derived classes, so that we do not need to always
		/// create new instances to compare MonikerTagNames with serializer.MonikerTagName
		/// </summary>
		/// <param name="serializationContext">The serialization context for this action.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// This table is keyed by MonikerTagName rather than XmlTagName, and a duplicate tag
			// among descendants makes Add throw.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(UserFunctionBlockHasParamPorts.DomainClassId).AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					// could check for abstract here, but it doesn't matter here
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						string derivedXmlTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedXmlTagName))
						{
							derivedClassMonikers.Add(derivedXmlTagName, derivedClassInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Serializes an instance of moniker qualified identifier of this relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An instance of a semantic model accessor to serialize.</param>
		/// <param name="writer">XmlWriter to write the serialized form to.</param>
		/// <param name="sourceRolePlayer">Role player that is the target of this monikerized role.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer for the relationship with the monikerized role player; used to determine proper qualification for the moniker and the element.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new ArgumentNullException("relSerializer");
			}
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);

			// A moniker is a single empty element that carries only the link's Id, in the form
			// produced by CalculateQualifiedName.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement(); // end of moniker
		}

		/// <summary>
		/// Writes the XML representation of UserFunctionBlockHasParamPorts to the XmlWriter given using the created serialization context, together with its embedded ParameterPort.
		/// </summary>
		/// <param name="serializationContext">Provides information on the location of the element being serialized.</param>
		/// <param name="element">The semantic model element to serialize the XML form of.</param>
		/// <param name="writer">Used to write the serialized form of the model.</param>
		/// <param name="rootElementSettings">Defines if this element will be serialized as a root element or as an embedded element. Null if element is serialized as an embedded element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}

			// A namespace and the domain model namespace declarations are written only when this
			// link is the document root and a target namespace is set. Embedded links inherit the
			// namespace of their parent element.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			// minimal serialization: a primary key (identifier property) will always be serialized, and only non-default properties values will be serialized - see prop.ShouldSerializeValue(element), also note that the schema should have mimOccurs set to zero for all properties - except the identifier property
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) needs all four version components to be defined, otherwise
				// it throws.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The element id is always serialized.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for a root element and only while no failure has been
			// recorded. An embedded link writes none.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Get the role player
			ModelElement parameterPort = (element as UserFunctionBlockHasParamPorts).ParameterPort;
			// write the embedded ParameterPort element
			serializationContext.Directory.GetSerializer(parameterPort.GetDomainClass().Id).Write(serializationContext, parameterPort, writer);
			// Remaining child elements are written only if writing the port succeeded. The closing
			// tag below is written in either case, so the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculates a unique qualified name for this ModelElement instance.
		/// </summary>
		/// <param name="directory">The DomainXmlSerializerDirectory used for serialization and deserialization.</param>
		/// <param name="element">The semantic model element to compute the qualified name for.</param>
		/// <returns>Qualified name for the ModelElement instance (format supported by this serialier's MonikerAttributeName property).</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			// The qualified name is the link's own Id in "D" form. This is the same string
			// CreateMonikerInstance builds a key from, which is what lets written monikers resolve
			// on read.
			return (element as UserFunctionBlockHasParamPorts).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// String that uniquely qualifies this moniker
		/// </summary>
		/// <param name="directory">The DomainXmlSerializerDirectory used for serialization and deserialization.</param>
		/// <param name="element">The semantic model element to compute the qualified name for.</param>
		/// <returns>An empty string that can be used as the MonikerTagName property is not read or written.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			// The qualifier is always empty, because the Id alone identifies the link.
			return string.Empty;
		}

		/// <summary>
		/// Returns true since the id property is serialized for UserFunctionBlockHasParamPorts
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				// Because of this, the Id attribute is always written, and readers can rely on it
				// to rebuild monikers that point at this link.
				return true;
			}
		}

		/// <summary>
		/// Returns true since the full form is always serialized
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				// The full form means the link is always written as its own element wrapping the
				// embedded ParameterPort, never reduced to just the port.
				return true;
			}
		}
	}
}
