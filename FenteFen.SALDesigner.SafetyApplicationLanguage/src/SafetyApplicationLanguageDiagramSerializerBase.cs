using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Represents a custom version of the <see cref="DiagramSerializer"/>
    /// for the SafetyApplicationLanguageDiagram class.
    /// </summary>
    public abstract class SafetyApplicationLanguageDiagramSerializerBase
        : DiagramSerializer
    {
        #region Private Fields

        /// <summary>
        /// Maps a descendant's XmlTagName to its class, and only concrete classes with a serializer
        /// and a non-empty tag are entered.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Kept apart from derivedClasses because it is keyed on MonikerTagName and also lists
        /// abstract descendants.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        #endregion // #region Private Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of SafetyApplicationLanguageDiagramSerializerBase.
        /// </summary>
        /// <remarks>
        /// Since this class is an API surface that is consumed by customers,
        /// this constructor is 'protected' rather than 'friend'.
        /// </remarks>
        protected SafetyApplicationLanguageDiagramSerializerBase()
        {
        }

        /// <summary>
        /// Resets the serializer so it can be used to load another model.
        /// </summary>
        public override void Reset()
        {
            // The lookup tables are built lazily from the serializer directory and domain data of
            // one load. Clearing them makes the next load rebuild them against its own context.
            base.Reset();
            derivedClasses = null;
            derivedClassMonikers = null;
        }


        /// <summary>
        /// Read, TryCreateInstance and the derived-class table all match on this name, so it must
        /// stay equal to the tag Write emits.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get { return "safetyApplicationLanguageDiagram"; }
        }


        /// <summary>
        /// WriteMoniker emits this tag and TryCreateMonikerInstance matches on it, so changing it
        /// breaks reading references saved earlier.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get { return "safetyApplicationLanguageDiagramMoniker"; }
        }


        /// <summary>
        /// The diagram's own Id attribute is also written and read as the literal "Id". Monikers
        /// and elements therefore share the attribute name, and both must change together.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get { return "Id"; }
        }
        #endregion // #region Constructor

        #region Read
        ///<summary>
        /// Reads the model element from the model store.
        ///</summary>
        ///<param name="serializationContext">The SerializationContext context.</param>
        ///<param name="element">The element to set.</param>
        ///<param name="reader">The XmlReader reader.</param>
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

            ReadPropertiesFromAttributes(serializationContext, element, reader);

            // If the attributes failed to load, the children are not read, but the element is
            // still skipped below so the reader ends past it.
            if (!serializationContext.Result.Failed)
            {
                // An empty element has no children or close tag, and the final Skip alone consumes
                // it.
                if (!reader.IsEmptyElement)
                {
                    // Extensions are read before any other child, so Write must emit them ahead of
                    // WriteElements.
                    SerializationUtilities.SkipToFirstChild(reader);

                    // read extensions
                    SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(
                        serializationContext, element, reader);

                    // Each pass must move the reader forward. ReadElements consumes the children
                    // it recognises, and any element still current afterwards is reported and
                    // skipped. Without that skip, an unknown child would keep the loop on the same
                    // node forever.
                    while (!serializationContext.Result.Failed &&
                        !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        // read elements
                        ReadElements(serializationContext, element, reader);

                        if (!serializationContext.Result.Failed &&
                            !reader.EOF && reader.NodeType == XmlNodeType.Element)
                        {
                            ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                            // This skip guarantees progress through the loop when ReadElements
                            // leaves an unrecognised element in place.
                            SerializationUtilities.Skip(reader);
                        }
                    }
                }
            }

            // consume the close-tag
            SerializationUtilities.Skip(reader);
        }


        /// <summary>
        ///   Reads the child elements of the current element to instantiate
        ///   and recreate the serialized child model elements.
        /// </summary>
        ///<param name="serializationContext">The SerializationContext context.</param>
        ///<param name="element">The element to set.</param>
        ///<param name="reader">The XmlReader reader.</param>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Derived serializers can override this to read the diagram's own child elements,
            // which are read after extensions.
            base.ReadElements(serializationContext, element, reader);
        }
        #endregion // #region Read

        #region Create Instance

        /// <summary>
        /// Try creating an instance of the SafetyApplicationLanguageDiagram class
        /// from the Xml stream.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext context.</param>
        /// <param name="reader">The XmlReader reader.</param>
        /// <param name="partition">The partition that the new model element is to
        ///   be placed into.</param>
        /// <returns>
        /// A new instance of the SafetyApplicationLanguageDiagram class, or null if
        /// the given Xml element could not be identified to belong to the
        /// SafetyApplicationLanguageDiagram class or it's sub-classes.
        /// </returns>
        /// <remarks>
        /// If the given Xml element belongs to one of the sub-classes then the
        /// serializer for that sub-class is used to create the instance. If all
        /// the sub-classes fail to identify the Xml element then null is
        /// returned.
        /// </remarks>
        public override ModelElement TryCreateInstance(
                    SerializationContext serializationContext,
                    XmlReader reader,
                    Partition partition)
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

            ModelElement newElement = null;
            // Null is returned without consuming input when loading has already failed or the
            // reader is not on an element.
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;
                // The comparison uses the current culture so that it matches the comparer of the
                // derived-class tables, and a tag is recognised the same way on both paths.
                if (String.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    // An exact tag match creates the diagram class itself. Any other tag is looked
                    // up among derived classes.
                    newElement = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // Instantiate the valid serializer based on the Xml tag name.
                    if (derivedClasses == null)
                    {
                        // The table is built once per load, on the first tag that is not this
                        // class's own, and reused until Reset.
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedClass = null;
                    // A tag not found in the table leaves newElement null, so the caller can try
                    // other serializers.
                    if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
                    {
                        SafetyApplicationLanguageDiagramSerializerBase derivedElementSerializer =
                            serializationContext.Directory.GetSerializer(derivedClass.Id) as SafetyApplicationLanguageDiagramSerializerBase;

                        // Delegating to the derived serializer makes its CreateInstance build the
                        // subclass rather than the base diagram.
                        newElement = derivedElementSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            // Null also results when the tag matches neither this class nor any concrete
            // descendant.
            return newElement;
        }

        /// <summary>
        /// Creates an instance of a new model element using data that has been read in.
        /// </summary>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            String idString = reader.GetAttribute("Id");
            try
            {
                Guid idOfNewElement;
                // A missing or empty Id does not abort the load. The diagram gets a new Guid and
                // the generated value is reported, so ids are not stable across loads of such a
                // file.
                if (String.IsNullOrEmpty(idString))
                {
                    idOfNewElement = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idOfNewElement);
                }
                else
                {
                    // The Guid constructor throws FormatException or OverflowException on
                    // malformed text. Those are caught below, reported, and null is returned
                    // instead of an element.
                    idOfNewElement = new Guid(idString);
                }

                ModelElement newElement =
                    new SafetyApplicationLanguageDiagram(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, idOfNewElement));

                return newElement;
            }
            catch (ArgumentNullException)
            {
                // Each parse failure is reported as an invalid Id value and falls through to
                // return null.
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
            }
            return null;
        }

        /// <summary>
        /// Construct a lookup table of derived classes to avoid iteration each time we create
        /// a model element.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext context.</param>
        /// <param name="domainDataDirectory">The DomainDataDirectory containing the derived classes.</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Use the current culture for comparing tags in an Xml document.
            // Not using culture results in a slow string comparison that ends up to be a hot spot in profiling.
            // This is a tradeoff between the CurrentCulture (slow) versus Ordinal (might fail for some languages) comparisons.
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            // AllDescendants excludes the diagram class itself, which is why TryCreateInstance
            // checks XmlTagName before consulting this table.
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(SafetyApplicationLanguageDiagramBase.DomainClassId).AllDescendants;
            if (allDerivedClasses != null)
            {
                foreach (DomainClassInfo derivedClass in allDerivedClasses)
                {
                    // Ignore abstract classes. Creating instances for the type in an Xml stream only makes
                    // sense for the concrete (or non-abstract) classes, particularly for the case of re-hydration.
                    if (!derivedClass.ImplementationClass.IsAbstract)
                    {
                        // Classes without a registered serializer cannot be recognised by tag, so
                        // they are left out.
                        DomainClassXmlSerializer derivedElementSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                        if (derivedElementSerializer != null)
                        {
                            string xmlTagName = derivedElementSerializer.XmlTagName;
                            // An empty tag name would never match an element, so it is not
                            // entered.
                            if (!String.IsNullOrEmpty(xmlTagName))
                            {
                                // Add throws ArgumentException if two concrete descendants'
                                // serializers report the same XmlTagName, so tag names must be
                                // unique within this hierarchy.
                                derivedClasses.Add(xmlTagName, derivedClass);
                            }
                        }
                    }
                }
            }
        }
        #endregion // #region Create Instance

        #region Monikers

        /// <summary>
        /// Try creating a moniker of the SafetyApplicationLanguageDiagram class
        /// from the Xml stream.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext context.</param>
        /// <param name="reader">The XmlReader reader.</param>
        /// <param name="sourceRolePlayer">The ModelElement sourceRolePlayer.</param>
        /// <param name="relDomainClassId">The Guid relDomainClassId.</param>
        /// <param name="partition">The Partition partition.</param>
        /// <returns>
        /// A new instance of the Moniker, or null if
        /// the given Xml element could not be identified to belong to the
        /// SafetyApplicationLanguageDiagram class or it's sub-classes.
        /// </returns>
        /// <remarks>
        /// If the given Xml element belongs to one of the sub-classes then the
        /// serializer for that sub-class is used to create the instance. If all
        /// the sub-classes fail to identify the Xml element then null is
        /// returned.
        /// </remarks>
        public override Moniker TryCreateMonikerInstance(
            SerializationContext serializationContext,
            XmlReader reader,
            ModelElement sourceRolePlayer,
            Guid relDomainClassId,
            Partition partition)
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

            Moniker newMoniker = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;
                if (String.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
                {

                    newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // Instantiate the valid serializer based on the Xml tag name.
                    if (derivedClassMonikers == null)
                    {
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedClass = null;
                    if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
                    {
                        SafetyApplicationLanguageDiagramSerializerBase derivedElementSerializer =
                            serializationContext.Directory.GetSerializer(derivedClass.Id) as SafetyApplicationLanguageDiagramSerializerBase;

                        // The derived serializer builds the moniker so that any override of
                        // CreateMonikerInstance in that subclass applies.
                        newMoniker = derivedElementSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return newMoniker;
        }

        /// <summary>
        /// Creates an instance of a moniker using data that has been read in.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext context.</param>
        /// <param name="reader">The XmlReader reader.</param>
        /// <param name="sourceRolePlayer">The ModelElement sourceRolePlayer.</param>
        /// <param name="relDomainClassId">The Guid relDomainClassId.</param>
        /// <param name="partition">The Partition partition.</param>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // Get the raw string from the attribute. This uses the default prefix.
            String idString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(
                serializationContext,
                sourceRolePlayer,
                reader,
                MonikerAttributeName);
            // Unlike CreateInstance, a missing moniker id is not replaced by a new Guid. The
            // reference cannot be resolved, so it is reported and dropped.
            if (String.IsNullOrEmpty(idString))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }
            try
            {
                Guid monikerId = new Guid(idString);
                // Rewriting the parsed Guid in "D" form makes the moniker key match the form Write
                // and CalculateQualifiedName produce, whatever form the file holds. For example, a
                // braced, upper-case id becomes 36 lower-case hex digits and hyphens with no
                // braces, so both spellings resolve to the same element.
                idString = monikerId.ToString("D", CultureInfo.CurrentCulture);

                // The key always uses the base diagram class id, even when a derived serializer
                // builds this moniker, so references to any subclass resolve against the same key
                // space.
                Moniker newMoniker = new Moniker(
                    new MonikerKey(idString, relDomainClassId, SafetyApplicationLanguageDiagramBase.DomainClassId, partition.Store),
                    partition.Store);
                // Location, line and column record where the reference was read in the file.
                newMoniker.Location = serializationContext.Location;
                IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
                if (xmlLineInfo != null)
                {
                    newMoniker.Line = xmlLineInfo.LineNumber;
                    newMoniker.Column = xmlLineInfo.LinePosition;
                }
                return newMoniker;
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idString);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idString);
            }
            return null;
        }

        /// <summary>
        /// Construct a lookup table of derived classes to avoid iteration each time we create
        /// a model element.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext context.</param>
        /// <param name="domainDataDirectory">The DomainDataDirectory containing the derived classes.</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Use the current culture for comparing tags in an Xml document.
            // Not using culture results in a slow string comparison that ends up to be a hot spot in profiling.
            // This is a tradeoff between the CurrentCulture (slow) versus Ordinal (might fail for some languages) comparisons.
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(SafetyApplicationLanguageDiagramBase.DomainClassId).AllDescendants;
            if (allDerivedClasses != null)
            {
                // Unlike the instance table, abstract descendants are not filtered out here. A
                // moniker only names an element, and nothing is instantiated from the class.
                foreach (DomainClassInfo derivedClass in allDerivedClasses)
                {
                    {
                        DomainClassXmlSerializer derivedElementSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                        if (derivedElementSerializer != null)
                        {
                            string xmlTagName = derivedElementSerializer.MonikerTagName;
                            if (!String.IsNullOrEmpty(xmlTagName))
                            {
                                // Add throws if two descendants share a MonikerTagName, so moniker
                                // tag names must be unique within this hierarchy.
                                derivedClassMonikers.Add(xmlTagName, derivedClass);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serializer WriteMoniker method for the SafetyApplicationLanguageDiagram class.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext context.</param>
        /// <param name="element">The element to set.</param>
        /// <param name="writer">The XmlWriter writer.</param>
        /// <param name="sourceRolePlayer">The sourceRolePlayer to set.</param>
        /// <param name="relSerializer">The DomainRelationshipXmlSerializer relSerializer.</param>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer,
            ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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

            // The qualified name is the bare Id in "D" form, the same text CreateMonikerInstance
            // normalises to, so a written reference reads back to the same key.
            String qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);

            writer.WriteStartElement(MonikerTagName);

            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
                serializationContext,
                element,
                writer,
                MonikerAttributeName,
                qualifiedName);

            // The result is an empty moniker element whose only content is the Id attribute.
            writer.WriteEndElement();
        }
        #endregion // #region Monikers

        #region Write

        /// <summary>
        /// Serializer Write method for the SafetyApplicationLanguageDiagram class.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext context.</param>
        /// <param name="element">The element to set.</param>
        /// <param name="writer">The XmlWriter writer.</param>
        /// <param name="rootElementSettings">The RootElementSettings rootElementSettings.</param>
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

            // If there are namespaces, write them out with the top-level elements.
            if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(XmlTagName);
            }

            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                // Write the dslVersion attribute always for compatibility with V1.1 and V1.2.
                writer.WriteAttributeString(@"dslVersion", rootElementSettings.Version.ToString(4)); // set to include build and revision.
            }

            // Id is written before the other properties so CreateInstance can read it from the
            // start element.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

            WritePropertiesAsAttributes(serializationContext, element, writer);
            if (rootElementSettings != null && !serializationContext.Result.Failed)
            {
                // Extensions are written only when rootElementSettings is given, and before the
                // child elements, because Read expects them directly after the first child.
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(
                        serializationContext, element, writer);
            }
            // A failure in attributes or extensions skips the children, but the end element is
            // still written so the XML stays well-formed.
            if (!serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }

            // Nothing else closes this element; every path through Write reaches this line.
            writer.WriteEndElement();
        }

        /// <summary>
        ///   Writes the child elements under the Element.
        /// </summary>
        /// <param name="serializationContext">The SerializationContext context.</param>
        /// <param name="element">The element to set.</param>
        /// <param name="writer">The XmlWriter writer.</param>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            // Children are written after attributes and extensions, matching the order Read
            // expects.
            base.WriteElements(serializationContext, element, writer);
        }
        #endregion // #region Write

        #region Helper methods

        /// <summary>
        /// Get the fully qualified name of this element.
        /// </summary>
        /// <param name="directory">The DomainXmlSerializerDirectory directory.</param>
        /// <param name="element">The ModelElement element.</param>
        /// <returns>A String containing the fully qualified name.</returns>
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
            SafetyApplicationLanguageDiagram instance = element as SafetyApplicationLanguageDiagram;
            // The name is only the Guid, with no parent path, because element ids are unique by
            // themselves.
            return instance.Id.ToString("D", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Calculates a moniker qualifier string.
        /// </summary>
        /// <param name="directory">The DomainXmlSerializerDirectory directory.</param>
        /// <param name="element">The ModelElement element.</param>
        /// <returns>A String containing the moniker qualifier.</returns>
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
            // No qualifier is added, since the Id alone identifies the diagram.
            return String.Empty;
        }
        #endregion // #region Helper methods
    }
}
