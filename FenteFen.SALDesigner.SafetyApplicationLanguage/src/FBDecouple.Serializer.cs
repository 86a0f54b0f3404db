using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region FBDecoupleSerializerBase class

    /// <summary>
    /// DomainClassXmlSerializer class for FBDecouple.
    /// </summary>
    public abstract class FBDecoupleSerializerBase : FunctionBlockSerializer
    {
        /// <summary>
        /// Maps an XML tag name to a concrete descendant of FBDecoupleBase. It stays null until the
        /// first unmatched tag is read, and Reset clears it so the next load rebuilds it.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Same lazy lookup as derivedClasses, but keyed by moniker tag name. Abstract descendants
        /// are included because only the moniker tag is needed, not an instance.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        /// <summary>
        /// Resets serializer state after an archive has been loaded; must reset all state captured during a load,
        /// for example, any internal caches.
        /// </summary>
        public override void Reset()
        {
            // The base state is reset first, then both lookup tables are dropped so that tag names
            // are computed again against the next load's directory.
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

        #region XmlTagName, MonikerTagName, MonikerAttributeName, ReadPropertiesFromAttributes, ReadPropertiesFromElements, ReadElements

        /// <summary>
        /// XML tag name for FBDecouple serialization.
        /// </summary>
        public override string XmlTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "fBDecouple"; }
        }

        /// <summary>
        /// XML tag name for moniker child element.
        /// </summary>
        public override string MonikerTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "fBDecoupleMoniker"; }
        }

        /// <summary>
        /// XML attribute name for moniker reference to FBDecouple serialization.
        /// </summary>
        public override string MonikerAttributeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "name"; }
        }

        /// <summary>
        /// Reading
        /// </summary>
        /// <param name="serializationContext">The context to be used for xml serialization. <see cref="SerializationContext"/></param>
        /// <param name="element">Model element to be read</param>
        /// <param name="reader">XmlReader to be read from.  Reader will be positioned at start element of this element.
        ///  Upon exit, reader must be positioned after the EndTag of the model element</param>
        ///<exception cref="System.ArgumentNullException">serializationContext is null.</exception>
        ///<exception cref="System.ArgumentNullException">element is null.</exception>
        ///<exception cref="System.ArgumentNullException">reader is null.</exception>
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

            // Properties
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // A failure while reading attributes, or an empty tag, skips all child processing. The
            // final Skip still moves past the element, so the caller stays positioned correctly.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);

                // Extensions
                SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

                // The loop runs only while the reader sits on a child start element. A text node,
                // an end tag or EOF ends it, leaving the closing tag for the final Skip.
                while (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
                {
                    // Reading nested elements
                    this.ReadElements(serializationContext, element, reader);

                    // Check we read at least one property
                    // The code that reads all the properties for this class must leave us in a position
                    // to read another property.
                    if (!serializationContext.Result.Failed &&
                        !reader.EOF &&
                        XmlNodeType.Element == reader.NodeType)
                    {
                        // Found an element that wasn't a valid property or extension; report it.
                        ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        // Unrecognized, throw it away and move on to avoid an infinite loop.
                        SerializationUtilities.Skip(reader);
                    }
                }
            }

            // We are either at the end of this element, or the end of the archive.  If this element
            // isn't empty then we started reading at the start of the element; skip past the closing tag.
            // If we started at the end of the element, Skip will be a noop.
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Read some property attributes of the DomainClass into the modelElement.
        /// </summary>
        /// <param name="serializationContext">The context to be used for xml serialization. <see cref="SerializationContext"/></param>
        /// <param name="element">ModelElement to be read</param>
        /// <param name="reader">XmlReader, opened to start of ModelElement tag.  Will be positioned at the end of the
        /// attributes for this element when this method is finished.</param>
        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);

            // The cast is not checked. An element that is not an FBDecouple gives null here and
            // fails at the property assignment below only when the attribute is present.
            FBDecouple customConnection = element as FBDecouple;

            // The base class may already have failed the load, so this class's own attributes are
            // read only on success.
            if (!serializationContext.Result.Failed)
            {
                string numberOfInputs = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
                // If the attribute is missing, the property keeps its current value. The writer
                // leaves the attribute out when the value is "1", so a file without it is expected
                // to load as 1.
                if (numberOfInputs != null)
                {
                    System.Int16 numberOfInputsValue;
                    // The value must parse as Int16. For example, "70000" overflows and "abc" is
                    // malformed. Both are reported as ignored and the load continues, so the
                    // property is not changed.
                    if (SerializationUtilities.TryGetValue<System.Int16>(serializationContext, numberOfInputs, out numberOfInputsValue))
                    {
                        customConnection.NumberOfInputs = numberOfInputsValue;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(System.Int16), numberOfInputs);
                    }
                }
            }
        }

        /// <summary>
        /// Read all elements embedded within the domain class.
        /// </summary>
        /// <param name="serializationContext">The context to be used for xml serialization. <see cref="SerializationContext"/></param>
        /// <param name="element">ModelElement to be read</param>
        /// <param name="reader">XmlReader, opened to start of ModelElement tag.  Will be positioned at start of the next tag when this method exits.</param>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // No child elements belong to this class itself. All nested content is read by the
            // base serializer.
            base.ReadElements(serializationContext, element, reader);
        }

        #endregion XmlTagName, MonikerTagName, MonikerAttributeName, ReadPropertiesFromAttributes, ReadPropertiesFromElements, ReadElements

        #region TryCreateInstance, CreateInstance

        /// <summary>
        /// This method is called exactly once, by <see cref="DomainXmlSerializerDirectory.TryCreateInstance"/>.
        /// Read model element start tag, check tag name and if recognized, return an appropriate model element.
        /// All serializers in inheritance chain will be asked for instance until one returns one other than null
        /// The reader should be positioned at the start tag of this element.  Upon return, the reader
        /// will be positioned at the end tag of the element for the subclass returning an instance;
        /// you must not call reader.Skip();</summary>
        /// <param name="serializationContext">serializationContext</param>
        /// <param name="reader">Xml reader</param>
        /// <param name="partition">Partition in which to create the model element.</param>
        /// <returns>ModelElement that was created, or null if the reader's current element name did not match an expected
        /// type name.</returns>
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

            ModelElement elementReference = null;
            // Returns null without creating anything if a failure was already recorded or the
            // reader is not on a start element. The directory then asks the next serializer.
            if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
            {
                string nameString = reader.LocalName;
                // The tag comparison uses the current culture and is case sensitive, so
                // "FBDecouple" does not match "fBDecouple". The same comparer is used to build the
                // derived table.
                if (0 == string.Compare(nameString, this.XmlTagName, StringComparison.CurrentCulture))
                {
                    elementReference = this.CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // See if a derived class matches this xml tag name
                    if (this.derivedClasses == null)
                    {
                        // Construct a table of xml tag names for derived classes
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo derivedClass = null;
                    // A tag that matches neither this class nor any concrete descendant gives
                    // null. The cast below assumes each descendant's serializer derives from
                    // FBDecoupleSerializerBase.
                    if (this.derivedClasses.TryGetValue(nameString, out derivedClass) &&
                        derivedClass != null)
                    {
                        // Get a serializer for the derived class and ask it to create us an instance; it can
                        // deal with its own property attributes.
                        elementReference = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FBDecoupleSerializerBase).CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return elementReference;
        }

        /// <summary>
        /// Create an instance of FBDecouple
        /// </summary>
        /// <param name="serializationContext">serializationContext</param>
        /// <param name="reader">Xml reader</param>
        /// <param name="partition">Partition in which to create this instance</param>
        /// <returns>A ModelElement instance that was created</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // The attribute name "Id" is case sensitive and must match what Write emits.
            string attrValueStr = reader.GetAttribute("Id");
            Guid id;

            // Only parse failures are caught. Any exception thrown by the FBDecouple constructor
            // itself reaches the caller.
            try
            {
                // Does this element have an explicit Id value?  If not (missing or an empty string) generate a new value.
                if (string.IsNullOrEmpty(attrValueStr))
                {
                    // When the Id is missing, the element gets a fresh Guid and a message is
                    // logged. References that pointed to the old Id cannot resolve to this
                    // element.
                    id = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
                }
                else
                {
                    // An Id that is present but is not a valid Guid is reported as an invalid
                    // value, and the method returns null, so no element is created.
                    id = new Guid(attrValueStr);
                }
                // The Id is assigned at construction so the store registers the element under the
                // Guid that was read, not a newly generated one.
                return new FBDecouple(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
            }

            catch (ArgumentNullException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), attrValueStr);
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), attrValueStr);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), attrValueStr);
            }

            // Reached only after an Id parse error has been reported. The caller sees this the
            // same way as an unrecognised tag.
            return null;
        }

        #endregion TryCreateInstance, CreateInstance

        #region DerivedClassesLookupTable

        /// <summary>
        /// Built once per load. It lists only concrete descendants, because only those can be
        /// instantiated by CreateInstance.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            // AllDescendants excludes FBDecoupleBase itself, so the class's own tag is handled
            // only by the direct comparison in TryCreateInstance.
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBDecoupleBase.DomainClassId).AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo derivedClass in allDescendants)
                {
                    // Abstract descendants are skipped because they can never be created from XML.
                    if (!derivedClass.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer classXmlSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                        if (classXmlSerializer != null)
                        {
                            string xmlTagName = classXmlSerializer.XmlTagName;
                            // A descendant with no tag name cannot be matched, so it is left out
                            // rather than added under an empty key.
                            if (!string.IsNullOrEmpty(xmlTagName))
                            {
                                // Add throws if two descendants share a tag name. Tag names must
                                // be unique across the hierarchy.
                                this.derivedClasses.Add(xmlTagName, derivedClass);
                            }
                        }
                    }
                }
            }
        }

        #endregion DerivedClassesLookupTable

        #region MonikerMethods

        /// <summary>
        /// This method is called exactly once, by <see cref="DomainXmlSerializerDirectory.TryCreateMonikerInstance"/>.
        /// Read moniker start tag, check tag name and if recognized, return an appropriate moniker element.
        /// All serializers in inheritance chain will be asked for instance until one returns one other than null
        /// The reader should be positioned at the start tag of this moniker element.  Upon return, the reader
        /// will be positioned at the end tag of the moniker element for the subclass returning an instance;
        /// you must not call reader.Skip();</summary>
        /// <param name="serializationContext">serializationContext</param>
        /// <param name="reader">Xml reader</param>
        /// <param name="sourceRolePlayer">ModelElement to playing the source role of the <paramref name="relDomainClassId"/>
        /// relationship this Moniker represents.</param>
        /// <param name="relDomainClassId">ID of the domain class for the relationship.</param>
        /// <param name="partition">Partition in which to create the moniker.</param>
        /// <returns>Moniker object created inside specified store, or null if the currently positioned node does not match
        /// the expected Moniker tag name for this serializer.</returns>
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

            Moniker monikerReference = null;
            if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
            {
                string nameString = reader.LocalName;
                // A moniker is matched only by its moniker tag name. The element tag "fBDecouple"
                // is never accepted here.
                if (0 == string.Compare(nameString, this.MonikerTagName, StringComparison.CurrentCulture))
                {
                    monikerReference = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // See if we have a serializer for a derived class that matches this xml tag name.
                    if (this.derivedClassMonikers == null)
                    {
                        // Construct a table of xml tag names for derived classes
                        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo derivedClass = null;
                    // No matching descendant means null is returned. The caller treats that as
                    // "not handled by this serializer".
                    if (this.derivedClassMonikers.TryGetValue(nameString, out derivedClass) &&
                        derivedClass != null)
                    {
                        // Get a serializer for it and ask it to create an instance of a moniker for this element.
                        monikerReference = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FBDecoupleSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return monikerReference;
        }

        /// <summary>
        /// Create an instance of a moniker referencing FBDecouple
        /// </summary>
        /// <param name="serializationContext">serializationContext</param>
        /// <param name="reader">Xml reader</param>
        /// <param name="sourceRolePlayer">ModelElement to playing the source role of the <paramref name="relDomainClassId"/>
        /// relationship this Moniker represents.</param>
        /// <param name="relDomainClassId">ID of the domain class for the relationship.</param>
        /// <param name="partition">Partition in which to create the moniker.</param>
        /// <returns>ModelElement that was created.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // The moniker is read through sourceRolePlayer because the attribute belongs to the
            // referencing element, not to an FBDecouple that may not be loaded yet.
            string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
            // A missing or empty name attribute is reported, and no moniker is created, so the
            // relationship link from sourceRolePlayer is dropped.
            if (string.IsNullOrEmpty(monikerString))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }

            // The relationship serializer turns the path-style name into a moniker. It is resolved
            // later, after all elements are loaded. The cast assumes relDomainClassId always has a
            // relationship serializer.
            Moniker monikerReference = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBDecoupleBase.DomainClassId, monikerString, partition.Store);
            // File, line and column are kept on the moniker so that a resolution failure can be
            // reported at the source position.
            monikerReference.Location = serializationContext.Location;
            // Line and column are set only when the reader tracks positions. Otherwise they keep
            // their defaults.
            IXmlLineInfo lineInfo = reader as IXmlLineInfo;
            if (lineInfo != null)
            {
                monikerReference.Line = lineInfo.LineNumber;
                monikerReference.Column = lineInfo.LinePosition;
            }
            return monikerReference;
        }

        /// <summary>
        /// Unlike the element table, abstract descendants are included, because a reference can
        /// name any class whose serializer has a moniker tag.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBDecoupleBase.DomainClassId).AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo derivedClass in allDescendants)
                {
                    DomainClassXmlSerializer classXmlSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                    if (classXmlSerializer != null)
                    {
                        string monikerXmlTagName = classXmlSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(monikerXmlTagName))
                        {
                            // Add throws on a duplicate moniker tag name. Each descendant's
                            // moniker tag must be unique.
                            this.derivedClassMonikers.Add(monikerXmlTagName, derivedClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write a moniker tag for this element within the context of the supplied relationship, for the supplied
        /// source role player.
        /// </summary>
        /// <param name="serializationContext">serializationContext</param>
        /// <param name="element">the element being monikerized</param>
        /// <param name="writer">Xml writer</param>
        /// <param name="sourceRolePlayer">The role player the reference is being made from</param>
        /// <param name="relSerializer">The serializer for the relationship we are monikerizing</param>
        /// <exception cref="System.ArgumentNullException">serializationContext is null.</exception>
        /// <exception cref="System.ArgumentNullException">element is null.</exception>
        /// <exception cref="System.ArgumentNullException">writer is null.</exception>
        /// <exception cref="System.ArgumentNullException">sourceRolePlayer is null.</exception>
        /// <exception cref="System.ArgumentNullException">relSerializer is null.</exception>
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

            // The reference string comes from the relationship serializer so that it round-trips
            // through MonikerizeReference on load.
            string serializedMonikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
            writer.WriteStartElement(this.MonikerTagName);
            // The attribute name must match MonikerAttributeName, which is what
            // CreateMonikerInstance reads back.
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, serializedMonikerValue);
            writer.WriteEndElement();
        }
        #endregion MonikerMethods

        #region WriteMethods

        /// <summary>
        /// Write the model element
        /// </summary>
        /// <param name="serializationContext">serializationContext</param>
        /// <param name="element">ModelElement to be written</param>
        /// <param name="writer">XmlWriter to be used</param>
        /// <param name="rootElementSettings">RootElementSettings</param>
        /// <exception cref="System.ArgumentNullException">serializationContext is null.</exception>
        /// <exception cref="System.ArgumentNullException">element is null.</exception>
        /// <exception cref="System.ArgumentNullException">writer is null.</exception>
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

            // If the RootElementSettings object is supplied, and the specify schema namespace, it
            // indicates that this is being serialized as the root element of the file. It needs
            // to specify the additional namespaces used in the various sets of namespaces that cover
            // the serialized elements.
            if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                // Namespaces are declared only for a root element that has a target namespace.
                // Nested elements inherit them from the document root.
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(this.XmlTagName);
            }

            // If we are root we need to specify the version, so we know what version wrote it in case
            // the deserializer needs to know. Normally this is unnecessary as the version info is stored
            // in a dslversion attribute on the root element of the larger document.
            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                // ToString(4) writes all four parts, so a version with an unset build or revision
                // makes this throw.
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }
            // The "D" format gives the hyphenated 36-character form, which new Guid accepts when
            // the element is read back in CreateInstance.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
            this.WritePropertiesAsAttributes(serializationContext, element, writer);

            // Extensions
            if (rootElementSettings != null && !serializationContext.Result.Failed)
            {
                // Extensions are written only for a root element, while Read always attempts to
                // read them.
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }
            // Child elements are skipped after a failure, but WriteEndElement still runs so the
            // XML stays well formed.
            if (!serializationContext.Result.Failed)
            {
                // Write Elements
                this.WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write FBDecouple properties as XML attributes
        /// </summary>
        /// <param name="serializationContext">serializationContext</param>
        /// <param name="element">ModelElement to be written</param>
        /// <param name="writer">XmlWriter to be used</param>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            // The cast is not checked. A non-FBDecouple element fails at the NumberOfInputs read
            // when the base has not failed.
            FBDecouple customConnection = element as FBDecouple;

            if (!serializationContext.Result.Failed)
            {
                System.Int16 numberOfInputs = customConnection.NumberOfInputs;
                string numberOfInputsString = SerializationUtilities.GetString<System.Int16>(serializationContext, numberOfInputs);
                if (!serializationContext.Result.Failed)
                {
                    // Write Optional Attribute
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(numberOfInputsString, "1") != 0)
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", numberOfInputsString);
                    }
                }
            }
        }

        /// <summary>
        /// Write Elements
        /// </summary>
        /// <param name="serializationContext">serializationContext</param>
        /// <param name="element">ModelElement to be written</param>
        /// <param name="writer">XmlWriter to be used</param>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            // This class writes no child elements of its own. Everything is written by the base
            // serializer.
            base.WriteElements(serializationContext, element, writer);
        }

        #endregion WriteMethods

        #region CalculateQualifiedName

        /// <summary>
        /// Calculate qualified name for element
        /// </summary>
        /// <param name="directory">DomainXmlSerializerDirectory to use</param>
        /// <param name="element">ModelElement to compute qualified name</param>
        /// <returns>Lowercase, dotted name that uniquely and tersely identifies this model element within the archive.</returns>
        /// <exception cref="System.ArgumentNullException">directory is null.</exception>
        /// <exception cref="System.ArgumentNullException">element is null.</exception>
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

            FBDecouple customConnection = element as FBDecouple;
            // The name is used as it is. A name containing "/" would add an extra path segment to
            // the result.
            string elementName = customConnection.Name;
            string qualifiedParentName = null;

            // get the parent, if one exists, and get its qualifier
            ModelElement parent = customConnection.Network;
            if (parent != null)
            {
                // The parent's serializer builds its own name recursively, so a chain of networks
                // yields nested segments.
                qualifiedParentName = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
            }

            if (string.IsNullOrEmpty(qualifiedParentName))
            {
                // With no qualified parent, the result is rooted. For example, block "D1" gives
                // "/D1".
                return string.Format(CultureInfo.CurrentCulture, "/{0}", elementName);
            }

            // An already rooted parent name is extended as it is, so no second slash is added. For
            // example, "/N1" and "D1" give "/N1/D1".
            if (SimpleMonikerResolver.IsFullyQualified(qualifiedParentName))
            {
                // append element name to parent's name
                return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifiedParentName, elementName);
            }

            // A parent name that is not rooted is made rooted. For example, "N1" and "D1" give
            // "/N1/D1".
            return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifiedParentName, elementName);
        }

        /// <summary>
        /// Get qualifier for the moniker element.
        /// </summary>
        /// <param name="directory">DomainXmlSerializerDirectory to use</param>
        /// <param name="element">ModelElement element to get qualifier for</param>
        /// <returns>String representing the qualifier</returns>
        /// <exception cref="System.ArgumentNullException">directory is null.</exception>
        /// <exception cref="System.ArgumentNullException">element is null.</exception>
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
            // The cast is not checked. A non-FBDecouple element causes a NullReferenceException on
            // the next line.
            FBDecouple customConnection = element as FBDecouple;

            // Qualify moniker with the qualifier for the parent or owner
            ModelElement root = customConnection.Network;
            // The qualifier is taken from the owning network, so blocks in the same network share
            // it.
            if (root != null)
            {
                return directory.GetSerializer(root.GetDomainClass().Id).GetMonikerQualifier(directory, root);
            }

            // A block with no network has no qualifier. The empty string means its name is
            // resolved without one.
            return string.Empty;
        }
        #endregion CalculateQualifiedName
    }
    #endregion

    #region FBDecoupleSerializer class

    /// <summary>
    /// DomainClassXmlSerializer class for FBDecouple.
    /// </summary>
    public class FBDecoupleSerializer : FBDecoupleSerializerBase
    {
    }
    #endregion
}
