using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Diagnostics;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Custom serializer which controls the deserialization of OutPort element 
    /// hierarchies.  The base class SerializationBehaviorSerializer contains most
    /// of the functionality needed to deserialize OutPort model instances, but
    /// provides the ability to rename the xml tags that indicate OutPort elements
    /// or properties of OutPort elements w/o implementing the entire framework.
    /// Overall structure of the serializer is to dispatch to Read/Write (or ReadMoniker/WriteMoniker)
    /// to handle the elements. ReadAttributes/WriteAttributes handle the properties.
    /// </summary>
    /// <remarks>
    /// There are a few virtuals which can be overridden to control the xml tags, but
    /// much greater control is possible.  There is no constraint on how the serialization
    /// is done - e.g. it could be done using separate DOM methods, LINQ/xpath, etc.
    /// </remarks>
    public class OutPortSerializer : FunctionBlockPortSerializer
    {
        /// <summary>
        /// Dictionary from element xml tag name to the type to instantiate for derived classes
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Dictionary from element xml tag name to the type to instantiate for derived classes of Monikers
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        /// <summary>
        /// Construct the serializer.
        /// </summary>
        public OutPortSerializer()
        {
        }

		/// <summary>
		/// Drops both tag lookup tables so that they are rebuilt on next use, against the domain
		/// classes and serializers current at that time.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

        /// <summary>
        /// Override to change the xml tag with which these element appears in the xml.
        /// </summary>
        public override string XmlTagName { [DebuggerStepThrough] get { return "outPort"; } }

        /// <summary>
        /// Override to change the xml tag with which a moniker referring to an OutPort element appears in the xml.
        /// </summary>
        public override String MonikerTagName { [DebuggerStepThrough] get { return "outPortMoniker"; } }

        /// <summary>
        /// Override to change the xml attribute name for the property in a moniker that represents the name of this element.
        /// </summary>
        public override string MonikerAttributeName { [DebuggerStepThrough] get { return "name"; } }

        #region Serializer Implementation

        /// <summary>
        /// Read an OutPort element from xml. Assumes that the caller is positioned
        /// at the opening tag that identifies the OutPort element type and ensures
        /// that the reader is positioned at the closing tag that matches this opening
        /// tag.
        /// <para>
        /// The default implementation reads SourceElements as EmbeddingElements.
        /// </para>
        /// </summary>
        /// <param name="serializationContext">
        /// Provides access to serialization and deserialization utilities.
        /// </param>
        /// <param name="element">
        /// The instance of OutPort being read into.
        /// </param>
        /// <param name="reader">
        /// The source from which the xml is being read. The caller has positioned this
        /// reader at the opening xml tag that identifies the element type.
        /// </param>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Null arguments fail immediately rather than being recorded as serialization
            // messages.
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

            // Deserialize attributes
            ReadPropertiesFromAttributes(serializationContext, element, reader);

            // Deserialize elements
            if (!serializationContext.Result.Failed)
            {
                // Skip past the current properties element to the first sub-element.
                // (This direct skipping callthough is here for perf. 
                // There is nothing of interest at the current node.)
                if (!reader.IsEmptyElement)
				{
					// Read the xml
					SerializationUtilities.SkipToFirstChild(reader);

					// Extension data sits before the child elements, so it is read first, matching
					// the write order in Write.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					// The loop ends at the parent's end tag, at end of file, or as soon as the
					// context fails.
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						// ReadElements consumes the children it recognises and stops on the first
						// one it does not.
						this.ReadElements(serializationContext, element, reader);

						// An element still current here was not recognised. Reporting it and then
						// skipping it makes sure the loop always advances, so it cannot spin on
						// the same node.
						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
						{
							// unrecognized element
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// skip past it
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Typically, this read will position the reader at the next node after the current
			// element, so that this method is called again to process that node. If this.ReadElement()
			// positions the reader at an element we don't understand, we skip it with the next read.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read the element attributes. Read base class attributes first, then read the properties
		/// for this class.
		/// <remarks>Order of reading / order of serialization is important for reading attributes.</remarks>
		/// </summary>
		/// <param name="serializationContext">
		/// Provides access to serialization and deserialization utilities.
		/// </param>
		/// <param name="element">
		/// The instance of OutPort being read into.
		/// </param>
		/// <param name="reader">
		/// The source from which the xml is being read. The caller has positioned this
		/// reader at the opening xml tag that identifies the element type.
		/// </param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
            // Base attributes come first, and the attributes below are read in the same order in
            // which WritePropertiesAsAttributes writes them.
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // Translate from the strongly typed element here.
            OutPort typedElement = element as OutPort;

            if (!serializationContext.Result.Failed) {
                string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "replacementValue");
				if (value != null) {
					// A value that does not parse as long is reported as ignored without failing
					// the context. The property then keeps the value it had before, and the next
					// attribute is still read.
					long typedValue;
					if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue)){
						typedElement.ReplacementValue = typedValue;
					} else {
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, 
							reader,
							"replacementValue",
							typeof(long),
							value);
					}
				}
			}
			if (!serializationContext.Result.Failed) {
                string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "replacementValueGroupNotInRun");
				if (value != null) {
					// Same handling as replacementValue: an unparsable value is reported and
					// skipped, and the property keeps its current value.
					long typedValue;
					if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue)){
						typedElement.ReplacementValueGroupNotInRun = typedValue;
					} else {
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, 
							reader,
							"replacementValueGroupNotInRun",
							typeof(long),
							value);
					}
				}
			}
		}

		/// <summary>
		/// Create a OutPort element, first checking to see if the XmlTagName (that is to
		/// say, the node name) is OutPort. If the XmlTagName is not OutPort, then an 
		/// element derived from OutPort is created using the xml tag to map
		/// the xml tag to the OutPort element. This method only checks against the
		/// XmlTagName supported by this serializer. This is done so serializers
		/// registered for derived OutPort elements are not called.
		/// </summary>
		/// <param name="serializationContext">
		/// Provides access to serialization and deserialization utilities.
		/// </param>
		/// <param name="reader">
		/// The source from which the xml is being read. The caller has positioned this
		/// reader at the opening xml tag that identifies the element type.
		/// </param>
		/// <param name="partition">
		/// The partition in which the OutPort element is placed.
		/// </param>
		/// <returns>An instance of OutPort or null if serialization problems were encountered.</returns>
		/// <remarks>
		/// Should only create the element. Properties are handled after the element
		/// is created. Element references are added after all element instances have
		/// been created.
		/// </remarks>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
            // As in Read, null arguments throw instead of producing messages.
            if (serializationContext == null) {
                throw new ArgumentNullException("serializationContext");
            }
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }
            if (partition == null) {
                throw new ArgumentNullException("partition");
            }

			// Stays null when the context has already failed, the reader is at end of file, or the
			// current node is not an element.
			ModelElement element = null;
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// An exact match on this serializer's own tag creates an OutPort; any other tag is
				// treated as a possible derived class.
				if (string.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// Case in which we can use the serializer to create the right
					// type of element
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// This serializer is registered for the parent domain class,
					// which can be abstract. Find a serializer to create an
					 // instance of the appropriate derived class.
					if (derivedClasses == null)
					{
						// The lookup table is built once, on the first unmatched tag, and reused
						// until Reset clears it.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// A tag that is not in the table yields null, and it is left to the caller to
					// report or skip it.
					if (derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// Creation is handed to the derived class's serializer so that the element
						// gets the derived type.
						element = (serializationContext.Directory.GetSerializer(derivedClass.Id) as OutPortSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

        /// <summary>
        /// Create the OutPort element. Only craete the OutPort element using
        /// the supplied guid. Do *not* merge in any property values, since the
        /// caller uses a default property list that it wants to pass to the element.
        /// Properties are merged in during DeserializeProperties().
        /// </summary>
        /// <param name="serializationContext">
        /// Provides access to serialization and deserialization utilities.
        /// </param>
        /// <param name="reader">
        /// The source from which the xml is being read. The caller has positioned this
        /// reader at the opening xml tag that identifies the element type.
        /// </param>
        /// <param name="partition">
        /// The partition in which the new element is to be created.
        /// </param>
        /// <returns>The OutPort or null if serialization problems were encountered.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {            
			// The Id attribute determines the element's identity, and references to the element
			// resolve against it.
			string id = reader.GetAttribute("Id");
			try
			{
				Guid idGuid;
				// A missing or empty Id is reported, and a fresh Guid is used so that loading can
				// continue. The element then gets a new identity on every load.
				if (string.IsNullOrEmpty(id))
				{
					// Error - a unique identifier is required.
					// Fabricate an id so that deserialization can at least continue.
					idGuid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idGuid);
				}
				else
				{
					// A malformed Id throws here. The catch blocks below turn that into an
					// InvalidPropertyValue message and a null result instead of an exception.
					idGuid = new Guid(id);
				}
				
				// Only the Id is assigned at creation. Property values are merged in later when
				// the attributes are read.
				return new OutPort(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, idGuid));
			}
			catch (ArgumentNullException)
			{
				// Fall-through
			}
			catch (FormatException)
			{
				// Fall-through
			}
			catch (OverflowException)
			{
				// Fall-through
			}

			ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(
				serializationContext,
				reader,
				"Id",
				typeof(Guid),
				id);
			
			return null;
		}

		/// <summary>
		/// Construct the dictionary that maps domain class XmlTagName values to serializers of type
		/// OutPortSerializer that produce instances of derived classes
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="domainDataDirectory"></param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Add throws if two derived classes report the same xml tag name, so tag names must be
			// unique across the descendants of OutPort.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendents = domainDataDirectory.GetDomainClass(OutPort.DomainClassId).AllDescendants;
			if (allDescendents != null)
			{
				foreach (DomainClassInfo derivedDomainClass in allDescendents)
				{
						// Do not check the serializer directory for non-instantiable classes
						if (!derivedDomainClass.ImplementationClass.IsAbstract)
						{
							// Use the serializer to retrieve the xmlTagName
							DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
							if (derivedSerializer != null)
							{
								string xmlTagName = derivedSerializer.XmlTagName;
								if (!string.IsNullOrEmpty(xmlTagName))
								{
									derivedClasses.Add(xmlTagName, derivedDomainClass);
								}
							}
					}
				}
			}
		}

		#region Serialization of monikers
		/// <summary>
		/// Read a moniker element from xml. Assumes that the caller has positioned
		/// the xmlReader at the opening node of the moniker element, and that the
		/// serializer will read a complete moniker element out of the stream.
		/// </summary>
		/// <param name="serializationContext">
		/// Provides access to serialization and deserialization utilities.
		/// </param>
		/// <param name="reader">
		/// The source from which the xml is being read. The caller has positioned this
		/// reader at the opening xml tag that identifies the element type.
		/// </param>
		/// <param name="sourceRolePlayer">
		/// The instance of OutPort the xml identifies with the current serializer.
		/// </param>
		/// <param name="relDomainClassId">
		/// The id of the relationship that has the sourceRolePlayer element in the role that has the reference.
		/// </param>
		/// <param name="partition">
		/// The partition in which the new element is to be created.
		/// </param>
		/// <returns>A moniker element initialized according to the xml in the stream.</returns>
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
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// Case in which we can use the serializer to create the right
					// type of element
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// This serializer is registered for the parent domain class,
					// which can be abstract. Find a serializer to create an
					// instance of the appropriate derived class.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// Unknown moniker tags yield null here, as in TryCreateInstance.
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// The derived class's serializer builds the moniker so that its tag and
						// attribute names are the ones that apply.
						moniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as OutPortSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Create a moniker element and populate it with values from the moniker xml. 
		/// </summary>
		/// <param name="serializationContext">
		/// Provides access to serialization and deserialization utilities.
		/// </param>
		/// <param name="reader">
		/// The source from which the xml is being read. The caller has positioned this
		/// reader at the opening xml tag that identifies the element type.
		/// </param>
		/// <param name="sourceRolePlayer">
		/// The instance of OutPort the xml identifies with the current serializer.
		/// </param>
		/// <param name="relDomainClassId">
		/// The id of the relationship that has the sourceRolePlayer element in the role that has the reference.
		/// </param>
		/// <param name="partition">
		/// The partition in which the new element is to be created.
		/// </param>
		/// <returns>A moniker element initialized according to the xml in the stream.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string name = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A reference without a name cannot be resolved. The problem is reported and null is
			// returned, so no link is created.
			if (string.IsNullOrEmpty(name))
			{
				// An unnamed reference is not sufficient to identify the referred element uniquely.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			
			// Use the serializer to create an instance of type Moniker.  The call to MonikerizeReference will look in the directory to find the right serializer for the class OutPort.Id.
			Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, OutPort.DomainClassId, name, partition.Store);

			// By convention, we set the line/col on monikers if possible.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}

			return moniker;
		}

		/// <summary>
		/// Construct the dictionary that maps domain class MonikerTagName values to serializers of type
		/// OutPortSerializer that produce instances of derived classes
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="domainDataDirectory"></param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, this table has no abstract-class filter. Every descendant
			// with a serializer and a non-empty moniker tag is added, and a duplicated moniker tag
			// also makes Add throw.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendents = domainDataDirectory.GetDomainClass(OutPort.DomainClassId).AllDescendants;
			if (allDescendents != null)
			{
				foreach (DomainClassInfo derivedDomainClass in allDescendents)
				{
					// Use the serializer to retrieve the monikerTagName
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedSerializer != null)
					{
						string monikerTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							derivedClassMonikers.Add(monikerTagName, derivedDomainClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Write an xml moniker that identifies the OutPort instance. Assumes
		/// that the base serializer has already pushed an xml node with the
		/// calculated moniker tag name, so this method must not push the xml node.
		/// </summary>
		/// <param name="serializationContext">Context for serialization work</param>
		/// <param name="element">Instance of the model element referencing the monikerizable element </param>
		/// <param name="writer">Xml stream to write into</param>
		/// <param name="sourceRolePlayer">Source of the reference</param>
		/// <param name="relSerializer">The serializer controlling the referring relationship.</param>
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

			// The reference text is obtained from the relationship's serializer before anything is
			// written, so it matches what MonikerizeReference resolves on load.
			string name = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			// The moniker is written as one empty element whose single name attribute holds the
			// reference.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, name);
			writer.WriteEndElement();
		}

		#endregion

		#region Serialization
		/// <summary>
		/// Serialize an instance of the OutPort Element.
		/// </summary>
		/// <param name="serializationContext">
		/// Provides access to serialization and deserialization utilities.
		/// </param>
		/// <param name="element">The OutPort instance.</param>
		/// <param name="writer">An open xml stream to write the OutPort into.</param>
		/// <param name="rootElementSettings">
		/// Defines how to write the root element. If this parameter is null then merely
		/// signal that the object model is being serialized into a root context. If this parameter
		/// is non-null then use the schema settings to configure an XmlSchema and write the
		/// schema and namespace information before serializing the xml.
		/// </param>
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

			#region Root element handling
			// Non-null rootElementSettings requires that we have to push a schema, namespace info, etc
			if (null != rootElementSettings && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// A root element carries the schema target namespace and the domain model
				// namespace declarations; nested elements are written without a namespace.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			// Always stamp the dslVersion attribute on a root element. In addition to adding knowledge
			// about the version of the DSL that was used to create each element, a non-null dslVersion
			// indicates that the serializer is running in a root context.
			if ((null != rootElementSettings) && (rootElementSettings.Version != null))
				writer.WriteAttributeString("dslVersion", (rootElementSettings.Version.ToString(4)));
			#endregion
			// The "D" format, e.g. 36 characters as 8-4-4-4-12 hex digits with hyphens, is one
			// that the Guid constructor in CreateInstance parses back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only in a root context, which is the case when root element
			// settings are supplied.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Child elements are skipped once the context has failed, but the end tag below is
			// still written so the xml stays well formed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
				
			writer.WriteEndElement();
		}

        /// <summary>
        /// Write all the properties of an instance of OutPort as attributes. Call
        /// the base.WritePropertiesAsAttributes first, then write the properties for
        /// the OutPort.
        /// <remarks>Order of reading / order of serialization is important for reading attributes.</remarks>
        /// </summary>
        /// <param name="serializationContext">
        /// Provides access to serialization and deserialization utilities.
        /// </param>
        /// <param name="element">The instance of OutPort to serialize.</param>
        /// <param name="writer">
        /// An open xml stream to write into. The caller has positioned the writer such that
        /// these attributes will appear in the correct order.
        /// </param>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            // Translate from the strongly typed element here.
            OutPort typedElement = element as OutPort;

			if (!serializationContext.Result.Failed) {
                // replacementValue has no default-value check and is always written, even when it
                // is 0.
                long replacementValue = typedElement.ReplacementValue;
				string propValue = SerializationUtilities.GetString(serializationContext, replacementValue);
				if (!serializationContext.Result.Failed) {
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "replacementValue", propValue);
				}
			}
			if (!serializationContext.Result.Failed) {
                long replacementValueGroupNotInRun = typedElement.ReplacementValueGroupNotInRun;
				string propValue = SerializationUtilities.GetString(serializationContext, replacementValueGroupNotInRun);
				if (!serializationContext.Result.Failed) {
					// replacementValueGroupNotInRun is omitted when it is "0", unless the context
					// asks for default values to be written. On reading, an absent attribute
					// leaves the property untouched, so a file round-trips only while the
					// property's initial value is 0.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue
						|| string.CompareOrdinal(propValue, "0") != 0
					)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "replacementValueGroupNotInRun", propValue);
					}
				}
			}
		}
		#endregion
		#endregion

		#region Qualified name calculation
		/// <summary>
		/// Calculate the qualified name for the OutPort element
        /// If a serializer defines a non-default qualifier attribute (by overriding
        /// MonikerTypeDefined), then the base method will produce the appropriate
        /// value for the qualified name, and this overriding method is not necessary.
        /// You can, however, override this method to produce a different qualified
        /// name if the default value is not what you want when the OutPort
        /// serializer does not provide a qualifier attribute.
        /// </summary>
        /// <param name="directory">The serializer directory.</param>
        /// <param name="element">The model element.</param>
        /// <returns>String representing the calculated qualified name</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
            if (directory == null) {
                throw new ArgumentNullException("directory");
            }
            if (element == null) {
                throw new ArgumentNullException("element");
            }
			
			OutPort typedElement = element as OutPort;

			string name = typedElement.Name;
			string parentName = null;

			ModelElement moniker = typedElement.FunctionBlockBase;
			if (moniker != null)
			{
				// The owning block's own serializer computes its name, so the full path is built
				// up recursively through every owner.
				parentName = directory.GetSerializer(moniker.GetDomainClass().Id).CalculateQualifiedName(directory, moniker);
			}
			if (string.IsNullOrEmpty(parentName))
			{
				// With no owning block, or an owner with an empty name, the port is rooted
				// directly, e.g. name "Q1" gives "/Q1".
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", name);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(parentName))
			{
				// The parent name already starts a full path, so it is used as is, e.g. "/Block1"
				// and "Q1" give "/Block1/Q1".
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentName, name);
			}
			else
			{
				// A relative parent name gets a leading slash, e.g. "Block1" and "Q1" give
				// "/Block1/Q1".
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentName, name);
			}
		}

		/// <summary>
		/// Get the full name of the aggregating elements, to be used as a qualifier.
		/// </summary>
		/// <param name="directory">The serializer directory.</param>
		/// <param name="element">The element whose name is being qualified.</param>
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

			ModelElement moniker = (element as OutPort).FunctionBlockBase;
			if (moniker != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(moniker.GetDomainClass().Id);
				// The qualifier comes entirely from the owning block's serializer; the port adds
				// nothing of its own.
				return serializer.GetMonikerQualifier(directory, moniker);
			}
			// A port with no owning block has an empty qualifier.
			return string.Empty;
		}
		#endregion
  
	}
}
