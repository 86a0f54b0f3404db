using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public abstract class FBSBTSerializerBase : AnalogFunctionBlockSerializer
    {
        private Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
        private Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

        /// <summary>
        /// XmlSerializer for FBSBT..
        /// </summary>
        protected FBSBTSerializerBase()
        {
        }

        /// <summary>
        /// Resets serializer's internal data.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

        /// <summary>
        /// Gets the Xml tag name.
        /// </summary>
        public override string XmlTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "fBSBT";
            }
        }

        /// <summary>
        /// Gets the moniker tag name.
        /// </summary>
        public override string MonikerTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "fBSBTMoniker";
            }
        }

        /// <summary>
        /// Gets the moniker attribute name.
        /// </summary>
        public override string MonikerAttributeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "name";
            }
        }

        /// <summary>
        /// Reads xml and create model element.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">The element for this xml serializer.</param>
        /// <param name="reader">XmlReader to read from.</param>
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

            // Read property values from xml attributes.
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);

            // If failed to read properties from attributes, don't proceed with reading subsequent data.
            if (!serializationContext.Result.Failed)
            {
                // Read child elements if not empty.
                if (!reader.IsEmptyElement)
                {
                    // Extensions must be read before the child elements because they are expected
                    // as the first children.
                    SerializationUtilities.SkipToFirstChild(reader);
                    SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

                    // Read child elements if any and the reading has not failed at any step.
                    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        // Try to read the elements.
                        this.ReadElements(serializationContext, element, reader);

                        // Skip to the next child element if we could not read the element.
                        if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                        {
                            // Any element ReadElements leaves unconsumed is reported and skipped,
                            // so unknown child elements do not stop the load.
                            ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

                            // Reads to the next node skipping any sub nodes this node or its child nodes may have.
                            SerializationUtilities.Skip(reader);
                        }
                    }
                }
            }

            // Moving the reader to the next element or to the end of this element.
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Reads property values from xml attributes and sets properties for the objects being deserialized.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">The element for this xml serializer.</param>
        /// <param name="reader">XmlReader to read from.</param>
        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Base attributes are read first so that a failure there stops all four brake-test
            // attributes from being read.
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);

            // The cast is not checked, so this serializer must only be given FBSBT elements or the
            // property assignments below throw.
            FBSBT instance = element as FBSBT;

            // Read BrakeTestInterval.
            if (!serializationContext.Result.Failed)
            {
                // A missing attribute yields null and leaves the property at its model default,
                // which is why the writer may omit values equal to the default.
                string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "brakeTestInterval");
                if (value != null)
                {
                    uint typedValue;
                    // A value that does not parse as uint, for example a negative number or one
                    // above 4294967295, is reported and ignored rather than failing the whole
                    // load.
                    if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue))
                    {
                        instance.BrakeTestInterval = typedValue;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "brakeTestInterval", typeof(uint), value);
                    }
                }
            }

            // Read MaxPositionDeviation.
            if (!serializationContext.Result.Failed)
            {
                string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "maxPositionDeviation");
                if (value != null)
                {
                    uint typedValue;
                    if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue))
                    {
                        instance.MaxPositionDeviation = typedValue;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "maxPositionDeviation", typeof(uint), value);
                    }
                }
            }

            // Read MinDuration.
            if (!serializationContext.Result.Failed)
            {
                string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "minDuration");
                if (value != null)
                {
                    // MinDuration is a ushort, so values above 65535 fail to parse and are ignored
                    // with a message.
                    ushort typedValue;
                    if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue))
                    {
                        instance.MinDuration = typedValue;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "minDuration", typeof(ushort), value);
                    }
                }
            }

            // Read MaxDuration.
            if (!serializationContext.Result.Failed)
            {
                string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "maxDuration");
                if (value != null)
                {
                    // MaxDuration is a ushort, so values above 65535 fail to parse and are ignored
                    // with a message; nothing here checks it against MinDuration.
                    ushort typedValue;
                    if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue))
                    {
                        instance.MaxDuration = typedValue;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "maxDuration", typeof(ushort), value);
                    }
                }
            }
        }

        /// <summary>
        /// Reads child elements, if any, and sets as appropriate.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">The element for this xml serializer.</param>
        /// <param name="reader">XmlReader to read from.</param>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
        }

        /// <summary>
        /// Tries to create the element using the supplied reader.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to create from.</param>
        /// <param name="partition">The partition in which to search for existing elements.</param>
        /// <returns>The new element if one could be created.</returns>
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

            ModelElement result = null;

            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string elementLocalName = reader.LocalName;
                // An element whose tag matches this class exactly is created here; any other tag
                // is looked up among the concrete derived classes.
                if (string.Compare(elementLocalName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    result = this.CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The lookup table is built lazily on first use and cleared by Reset, so it is
                    // rebuilt for each new load.
                    if (this.derivedClasses == null)
                    {
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo domainClass = null;
                    if (this.derivedClasses.TryGetValue(elementLocalName, out domainClass) && domainClass != null)
                    {
                        // The derived class's serializer is assumed to derive from
                        // FBSBTSerializerBase; otherwise the cast yields null and this line
                        // throws.
                        result = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBSBTSerializerBase).CreateInstance(serializationContext, reader, partition);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to create from.</param>
        /// <param name="partition">The partition in which to search for existing elements.</param>
        /// <returns>The new instance if one could be created.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // A missing Id gets a new Guid and a warning, so elements without an Id still load but
            // receive a fresh identity.
            string id = reader.GetAttribute("Id");
            try
            {
                Guid key;
                if (string.IsNullOrEmpty(id))
                {
                    key = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, key);
                }
                else
                {
                    // A malformed Id throws FormatException or OverflowException, caught below;
                    // the element is then skipped and null returned.
                    key = new Guid(id);
                }

                return new FBSBT(
                                    partition,
                                    new PropertyAssignment(ElementFactory.IdPropertyAssignment, key)
                                    );
            }
            catch (ArgumentNullException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
            }

            return null;
        }

        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Only non-abstract descendants with a non-empty tag are registered; two classes
            // sharing a tag make Add throw.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBSBTBase.DomainClassId).AllDescendants;
            if (derivedDomainClasses != null)
            {
                foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
                {
                    // Abstract classes cannot be instantiated, so their tags are left out of the
                    // creation table.
                    if (!derivedDomainClass.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
                        if (xmlSerializer != null)
                        {
                            string tagName = xmlSerializer.XmlTagName;
                            if (!string.IsNullOrEmpty(tagName))
                            {
                                this.derivedClasses.Add(tagName, derivedDomainClass);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries to create the element using the supplied reader.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to create from.</param>
        /// <param name="sourceRolePlayer">The element that the moniker will be set on.</param>
        /// <param name="relDomainClassId">The relationship in which the moniker element is to be set.</param>
        /// <param name="partition">The partition in which the moniked element should be set.</param>
        /// <returns>The new Moniker if one could be created.</returns>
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

            Moniker result = null;

            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string elementLocalName = reader.LocalName;
                if (string.Compare(elementLocalName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    if (this.derivedClassMonikers == null)
                    {
                        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo domainClass = null;
                    if (this.derivedClassMonikers.TryGetValue(elementLocalName, out domainClass) && domainClass != null)
                    {
                        result = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBSBTSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Create a moniker of the type corresponding to the serializer.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader to create from.</param>
        /// <param name="sourceRolePlayer">The element that the moniker will be set on.</param>
        /// <param name="relDomainClassId">The relationship in which the moniker element is to be set.</param>
        /// <param name="partition">The partition in which the moniked element should be set.</param>
        /// <returns>The new Moniker if one could be created.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // The attribute is read against the source role player because the moniker's target
            // element does not exist yet.
            string name = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
            // An empty or missing name cannot be resolved, so a missing-moniker message is
            // recorded and no moniker is created.
            if (string.IsNullOrEmpty(name))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }

            // The relationship serializer builds the moniker from the name within the store; the
            // result is used without a null check.
            Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBSBTBase.DomainClassId, name, partition.Store);
            // Location, line and column are kept so unresolved references can be reported at their
            // place in the file.
            moniker.Location = serializationContext.Location;

            // set the line and column from the xml reader
            IXmlLineInfo lineReader = reader as IXmlLineInfo;
            if (lineReader != null)
            {
                moniker.Line = lineReader.LineNumber;
                moniker.Column = lineReader.LinePosition;
            }

            return moniker;
        }

        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Unlike the creation table, abstract descendants are included here, since a reference
            // may be written under any descendant's moniker tag.
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBSBTBase.DomainClassId).AllDescendants;
            if (derivedDomainClasses != null)
            {
                foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
                {
                    DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
                    if (xmlSerializer != null)
                    {
                        string monikerTagName = xmlSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(monikerTagName))
                        {
                            this.derivedClassMonikers.Add(monikerTagName, derivedDomainClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a Moniker to the xml.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">The element to be written.</param>
        /// <param name="writer">XmlWriter to write to.</param>
        /// <param name="sourceRolePlayer">The element that the moniker will be set on.</param>
        /// <param name="relSerializer">The serializer for the relationship that this moniker is for.</param>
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

            // The relationship serializer supplies the name, so the written reference matches what
            // MonikerizeReference expects on reading.
            string name = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
            writer.WriteStartElement(this.MonikerTagName);
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, name);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes xml for this element's properties and child elements.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">The element to be written.</param>
        /// <param name="writer">XmlWriter to write to.</param>
        /// <param name="rootElementSettings">Settings for writing a root element.</param>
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

            // Only a root element with a schema namespace declares the namespaces; nested elements
            // inherit them from their parent.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(this.XmlTagName);
            }

            // Write version only for root elements.
            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                // The version is written with four parts, for example 1.0.0.0.
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }

            // The Id is always written, so a reload keeps the element's identity.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
            this.WritePropertiesAsAttributes(serializationContext, element, writer);

            // Write extensions and child elements only for root elements.
            if (rootElementSettings != null && !serializationContext.Result.Failed)
            {
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }

            if (!serializationContext.Result.Failed)
            {
                this.WriteElements(serializationContext, element, writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes xml attributes by converting property values to strings.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">The element to be written.</param>
        /// <param name="writer">XmlWriter to write to.</param>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);

            FBSBT instance = element as FBSBT;

            // BrakeTestInterval.
            if (!serializationContext.Result.Failed)
            {
                uint typedValue = instance.BrakeTestInterval;
                string value = SerializationUtilities.GetString(serializationContext, typedValue);
                if (!serializationContext.Result.Failed)
                {
                    // Write only if the value is not the default, or if we are forcing write of default values.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(value, "28800") != 0)
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "brakeTestInterval", value);
                    }
                }
            }

            // MaxPositionDeviation.
            if (!serializationContext.Result.Failed)
            {
                uint typedValue = instance.MaxPositionDeviation;
                string value = SerializationUtilities.GetString(serializationContext, typedValue);
                if (!serializationContext.Result.Failed)
                {
                    // Write only if the value is not the default, or if we are forcing write of default values.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(value, "0") != 0)
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "maxPositionDeviation", value);
                    }
                }
            }

            // MinDuration.
            if (!serializationContext.Result.Failed)
            {
                ushort typedValue = instance.MinDuration;
                string value = SerializationUtilities.GetString(serializationContext, typedValue);
                if (!serializationContext.Result.Failed)
                {
                    // Write only if the value is not the default, or if we are forcing write of default values.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(value, "10") != 0)
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "minDuration", value);
                    }
                }
            }

            // MaxDuration.
            if (!serializationContext.Result.Failed)
            {
                ushort typedValue = instance.MaxDuration;
                string value = SerializationUtilities.GetString(serializationContext, typedValue);
                if (!serializationContext.Result.Failed)
                {
                    // Write only if the value is not the default, or if we are forcing write of default values.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(value, "200") != 0)
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "maxDuration", value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes child elements of an element.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">The element to be written.</param>
        /// <param name="writer">XmlWriter to write to.</param>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
        }

        /// <summary>
        /// Calculates a namespace-independent, fully qualified name.
        /// </summary>
        /// <param name="directory">Directory to get serializers from.</param>
        /// <param name="element">ModelElement that needs the name calculated.</param>
        /// <returns>The qualified name.</returns>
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

            FBSBT instance = element as FBSBT;

            // The qualified name has the form "/network/name" or "qualifier/name"; for example a
            // block named B1 in a network whose qualifier is N1 becomes "/N1/B1".
            string name = instance.Name;
            string qualifier = null;

            // Get moniker for the Network.
            ModelElement network = instance.Network;
            if (network != null)
            {
                // Get serializer for the Network.
                DomainClassXmlSerializer serializer = directory.GetSerializer(network.GetDomainClass().Id);
                qualifier = serializer.CalculateQualifiedName(directory, network);
            }

            // Without a network, or when it has no qualifier, the name stands directly under the
            // root, for example "/B1".
            if (string.IsNullOrEmpty(qualifier))
            {
                return string.Format(
                                        CultureInfo.CurrentCulture,
                                        "/{0}",
                                        name
                                        );
            }

            // A qualifier that is already fully qualified starts with the separator, so no extra
            // leading slash is added.
            if (SimpleMonikerResolver.IsFullyQualified(qualifier))
            {
                return string.Format(
                                        CultureInfo.CurrentCulture,
                                        "{0}/{1}",
                                        qualifier,
                                        name
                                        );
            }

            return string.Format(
                                    CultureInfo.CurrentCulture,
                                    "/{0}/{1}",
                                    qualifier,
                                    name
                                    );
        }

        /// <summary>
        /// Returns the moniker qualifier to be used when resolving a moniker reference within current element's scope.
        /// </summary>
        /// <param name="directory">Directory to get serializers from.</param>
        /// <param name="element">ModelElement that needs the qualifier calculated.</param>
        /// <returns>The moniker qualifier string.</returns>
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

            FBSBT instance = element as FBSBT;

            // Get moniker for the Network.
            ModelElement network = instance.Network;
            if (network != null)
            {
                // Get serializer for the Network.
                DomainClassXmlSerializer serializer = directory.GetSerializer(network.GetDomainClass().Id);
                return serializer.GetMonikerQualifier(directory, network);
            }

            // A block outside any network resolves references with no qualifier.
            return string.Empty;
        }
    }

    /// <summary>
    /// Serializer for FBSBT.
    /// </summary>
    public class FBSBTSerializer : FBSBTSerializerBase
    {
        public FBSBTSerializer()
        {
        }
    }
}
