/*
 * Reads and writes FBScaling model elements as XML for the modeling framework's serializer
 * directory, and reads and writes references to them as moniker elements. On load,
 * TryCreateInstance picks a serializer by tag name (its own tag, or a tag from a lazily built
 * table of descendant classes), CreateInstance makes the element from its Id attribute, and Read
 * then fills its attributes and child elements. On save, Write emits the start tag, Id, property
 * attributes, extensions and child elements. The moniker methods follow the same pattern with a
 * second cached table, and Reset clears both caches. Nearly every step first checks
 * serializationContext.Result.Failed and does nothing further once an earlier step has reported
 * failure.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Xml;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// Adds the divisionRounding and multiplicationFirst attributes on top of the inherited analog
    /// function block serialization. It also routes tags of FBScaling descendants to their own
    /// serializers.
    /// </summary>
    public abstract class FBScalingSerializerBase : AnalogFunctionBlockSerializer
    {
        /// <summary>
        /// Maps the XML tag name of each non-abstract FBScaling descendant to its class info. It
        /// stays null until TryCreateInstance first meets a tag that isn't this serializer's own,
        /// and Reset sets it back to null.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Maps moniker tag names of FBScaling descendants, abstract ones included, to their class
        /// info. It is built lazily by TryCreateMonikerInstance and cleared by Reset.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        protected FBScalingSerializerBase()
        {
        }

        /// <summary>
        /// Clearing both tables makes the next unknown tag rebuild them from the serializer
        /// directory and domain data directory current at that time.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

        public override string XmlTagName
        {
            [DebuggerStepThrough()]
            get
            {
                // TryCreateInstance compares this tag against the reader's local name using the
                // current culture, and Write uses it for the start element.
                return ("fBScaling");
            }
        }

        public override string MonikerTagName
        {
            [DebuggerStepThrough()]
            get
            {
                return ("fBScalingMoniker");
            }
        }

        public override string MonikerAttributeName
        {
            [DebuggerStepThrough()]
            get
            {
                // Names the attribute that carries the reference text inside a moniker element.
                // WriteMoniker writes it and CreateMonikerInstance reads it back.
                return ("name");
            }
        }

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
            // Attributes are read first, while the reader is still on the start tag.
            // SkipToFirstChild below moves off that tag.
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // An empty element such as <fBScaling Id="..."/> has no children, so it goes straight
            // to the final Skip.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                // Extension data is read at the first child position, before the loop over
                // ordinary child elements.
                SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
                // ReadElements consumes the children it recognizes. If the reader is still on an
                // element afterwards, that element is unknown: it is reported and skipped, and the
                // loop continues. The loop ends at the end tag, at end of file or on failure.
                while ((!(serializationContext.Result.Failed) && !(reader.EOF) && (reader.NodeType == XmlNodeType.Element)))
                {
                    this.ReadElements(serializationContext, element, reader);
                    if (((!(serializationContext.Result.Failed)
                                && !(reader.EOF))
                                && (reader.NodeType == XmlNodeType.Element)))
                    {
                        ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            // Moves past this element's end (or past the empty element), so the caller's reader
            // ends up on whatever follows it.
            SerializationUtilities.Skip(reader);
        }

        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Inherited attributes are read first. Each own property is read only if nothing has
            // failed so far.
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
            FBScaling fBScaling = element as FBScaling;
            if (!(serializationContext.Result.Failed))
            {
                // A missing attribute gives null and leaves DivisionRounding at the value the
                // element was created with. For example, divisionRounding="abc" fails to parse as
                // int, is reported as ignored, and the property is unchanged.
                string propertyValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "divisionRounding");
                if (propertyValue != null)
                {
                    int value;
                    if (SerializationUtilities.TryGetValue(serializationContext, propertyValue, out value))
                    {
                        fBScaling.DivisionRounding = value;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "divisionRounding", typeof(int), propertyValue);
                    }
                }
            }
            if (!(serializationContext.Result.Failed))
            {
                // Same handling as above for a bool. A value that TryGetValue cannot parse is
                // reported and the property keeps its existing value.
                string propertyValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "multiplicationFirst");
                if (propertyValue != null)
                {
                    bool value;
                    if (SerializationUtilities.TryGetValue(serializationContext, propertyValue, out value))
                    {
                        fBScaling.MultiplicationFirst = value;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "multiplicationFirst", typeof(bool), propertyValue);
                    }
                }
            }
        }

        /// <summary>
        /// FBScaling has no child elements of its own, so only the base class's children are read.
        /// </summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
        }

        /// <summary>
        /// Returns null, rather than throwing, when the context has already failed, the reader is
        /// not on an element, or the tag belongs to neither this class nor a known descendant.
        /// </summary>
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
            ModelElement newElement = null;
            if ((!(serializationContext.Result.Failed)
                        && (!(reader.EOF)
                        && (reader.NodeType == XmlNodeType.Element))))
            {
                // Always check for reading our own tag before asking for derived
                // classes because we need to be able to read ourself in order to
                // create any derived classes
                string localName = reader.LocalName;
                // The own tag is checked first, so the derived-class table is never built when
                // only plain FBScaling elements appear.
                if ((string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0))
                {
                    newElement = this.CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    if ((this.derivedClasses == null))
                    {
                        // Built once on the first tag that isn't ours. Later calls reuse it until
                        // Reset.
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo elementDomainClass = null;
                    if ((this.derivedClasses.TryGetValue(localName, out elementDomainClass)
                                && (elementDomainClass != null)))
                    {
                        // Hands creation to the descendant's own serializer, found by the
                        // descendant's class Id, so the new element is of the derived type that
                        // the tag names.
                        newElement = (serializationContext.Directory.GetSerializer(elementDomainClass.Id) as FBScalingSerializerBase).CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return newElement;
        }

        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // The Id attribute is what Write emits. A missing or empty Id still yields an element,
            // with a freshly generated Guid and a MissingId message.
            string id = reader.GetAttribute("Id");
            try
            {
                Guid instanceId;
                if (string.IsNullOrEmpty(id))
                {
                    instanceId = Guid.NewGuid();

                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, instanceId);
                }
                else
                {
                    // Text that isn't a valid Guid, for example "12", makes the constructor throw
                    // FormatException. That exception is caught below, reported as an invalid Id,
                    // and the method returns null.
                    instanceId = new Guid(id);
                }

                // Passing the Id as a property assignment makes the new element keep the Id stored
                // in the file rather than receive a new one.
                PropertyAssignment[] parameters = new PropertyAssignment[1] {
                    new PropertyAssignment(ElementFactory.IdPropertyAssignment, instanceId)
                };

                // Only the Id is set here. Other properties are filled in later by Read.
                return new FBScaling(partition, parameters);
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
            // Tags are found through each descendant's class Id and that descendant's own
            // serializer. Abstract descendants, descendants without a serializer, and those with
            // an empty tag are left out. Dictionary.Add throws ArgumentException if two
            // descendants report the same tag.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            // Don't do a straight comparison of xml tags because we have to allow for the
            // possibility that someone has edited xml tags, which would screw up the
            // comparison. Instead, compare with Id's instead, which is far safer.
            IList<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBScalingBase.DomainClassId).AllDescendants;
            if (descendants != null)
            {
                foreach (DomainClassInfo descendant in descendants)
                {
                    if (!descendant.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
                        if ((serializer != null))
                        {
                            string descendantTagName = serializer.XmlTagName;
                            if (!(string.IsNullOrEmpty(descendantTagName)))
                            {
                                this.derivedClasses.Add(descendantTagName, descendant);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors TryCreateInstance for moniker tags. It returns null when nothing matches or the
        /// context has already failed.
        /// </summary>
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
            Moniker newMoniker = null;
            if ((!(serializationContext.Result.Failed)
                        && (!(reader.EOF)
                        && (reader.NodeType == XmlNodeType.Element))))
            {
                // Always check for reading our own tag before asking for derived
                // classes because we need to be able to read ourself in order to
                // create any derived classes
                string localName = reader.LocalName;
                if ((string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0))
                {
                    newMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    if ((this.derivedClassMonikers == null))
                    {
                        // Built once on the first moniker tag that isn't ours, then reused until
                        // Reset.
                        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo elementDomainClass = null;
                    if ((this.derivedClassMonikers.TryGetValue(localName, out elementDomainClass)
                                && (elementDomainClass != null)))
                    {
                        // The moniker is created by the serializer of the descendant that the tag
                        // names.
                        newMoniker = (serializationContext.Directory.GetSerializer(elementDomainClass.Id) as FBScalingSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return newMoniker;
        }

        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // The reference text is taken from the "name" attribute. Missing or empty text is
            // reported and yields null instead of a moniker.
            string uniqueId = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
            if (string.IsNullOrEmpty(uniqueId))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            DomainRelationshipXmlSerializer serializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
            // The relationship serializer identified by relDomainClassId turns the name text into
            // a moniker for the source role player. This method gives FBScalingBase's class Id as
            // the target class.
            Moniker moniker = serializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBScalingBase.DomainClassId, uniqueId, partition.Store);
            // Location, and line and column when the reader implements IXmlLineInfo, are stored on
            // the moniker so messages about it can point into the file.
            moniker.Location = serializationContext.Location;
            IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
            if ((xmlLineInfo != null))
            {
                moniker.Line = xmlLineInfo.LineNumber;
                moniker.Column = xmlLineInfo.LinePosition;
            }
            return moniker;
        }

        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Unlike the element table, abstract descendants are not skipped here. Only
            // descendants without a serializer or with an empty moniker tag are left out, and a
            // duplicate tag makes Add throw.
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            // Don't do a straight comparison of monikertags because we have to allow for the
            // possibility that someone has edited monikertags, which would screw up the
            // comparison. Instead, compare with Id's instead, which is far safer.
            IList<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBScalingBase.DomainClassId).AllDescendants;
            if (descendants != null)
            {
                foreach (DomainClassInfo descendant in descendants)
                {
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
                    if ((serializer != null))
                    {
                        string descendantTagName = serializer.MonikerTagName;
                        if (!(string.IsNullOrEmpty(descendantTagName)))
                        {
                            this.derivedClassMonikers.Add(descendantTagName, descendant);
                        }
                    }
                }
            }
        }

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
            // The relationship serializer produces the reference text for element as seen from
            // sourceRolePlayer. It is written as <fBScalingMoniker name="..."/>, which
            // CreateMonikerInstance reads back.
            string monikerAttributeValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
            writer.WriteStartElement(this.MonikerTagName);
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerAttributeValue);
            writer.WriteEndElement();
        }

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
            // The namespace and domain model namespace declarations are written only when root
            // settings supply a target namespace. Otherwise the element is written without a
            // namespace.
            if (rootElementSettings != null
                        && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(this.XmlTagName);
            }

            if ((rootElementSettings != null) && (rootElementSettings.Version != null))
            {
                // Version.ToString(4) writes four components, for example 1.0.0.0. It throws
                // ArgumentException if the version was built with fewer than four components.
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }

            // Written in "D" form, 32 hex digits in hyphenated groups of 8-4-4-4-12. This is the
            // form that CreateInstance parses back with new Guid.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
            this.WritePropertiesAsAttributes(serializationContext, element, writer);

            // If this element is used to represent a root element then perform additional processing for Extensions and Child elements.
            if (rootElementSettings != null
                        && !serializationContext.Result.Failed)
            {
                // Extensions are written only when this element is written as a root, that is,
                // when rootElementSettings is given.
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }

            // We check failure as well before writing any elements in case the property serialization failed. 
            if (!serializationContext.Result.Failed)
            {
                this.WriteElements(serializationContext, element, writer);
            }

            // The end tag is written even after a failure, so the XML stays balanced.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each own attribute is left out when its text equals the default literal, unless
        /// WriteOptionalPropertiesWithDefaultValue is set. On read, a missing attribute keeps the
        /// value the element was created with, so these literals must match that initial value for
        /// a save and load to preserve it.
        /// </summary>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            FBScaling fBScaling = element as FBScaling;
            if (!(serializationContext.Result.Failed))
            {
                int propertyValue = fBScaling.DivisionRounding;
                string serializedValue = SerializationUtilities.GetString(serializationContext, propertyValue);
                if (!(serializationContext.Result.Failed))
                {
                    // For example, DivisionRounding 2 serializes to "2" and is omitted, while 3
                    // serializes to "3" and is written as divisionRounding="3".
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || (string.CompareOrdinal(serializedValue, "2") != 0))
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "divisionRounding", serializedValue);
                    }
                }
            }
            if (!(serializationContext.Result.Failed))
            {
                bool propertyValue = fBScaling.MultiplicationFirst;
                string serializedValue = SerializationUtilities.GetString(serializationContext, propertyValue);
                if (!(serializationContext.Result.Failed))
                {
                    // The comparison is ordinal and case-sensitive. Only text exactly equal to
                    // "true" counts as the default and is omitted.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || (string.CompareOrdinal(serializedValue, "true") != 0))
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "multiplicationFirst", serializedValue);
                    }
                }
            }
        }

        /// <summary>
        /// No own child elements are written, so only the base class's children are written.
        /// </summary>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
        }

        /// <summary>
        /// Builds a slash-separated path from the qualified name of the owning Network and this
        /// element's Name. With no Network, or an empty parent name, the result is "/Name". If the
        /// parent name counts as fully qualified, the result is "Parent/Name". Otherwise it is
        /// "/Parent/Name". For example, parent name "Net1" that is not fully qualified and Name
        /// "Scale1" give "/Net1/Scale1".
        /// </summary>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }
            if ((object)element == null)
            {
                throw new ArgumentNullException("element");
            }
            // If the element is not a root element, then build the qualifier with the qualified
            // name of the parent will the name of the element
            FBScaling elementAsFBScaling = element as FBScaling;
            // The element is cast with as and used directly, so callers must pass an FBScaling.
            string elementName = elementAsFBScaling.Name;
            string parentName = null;
            ModelElement parent = elementAsFBScaling.Network;
            if (parent != null)
            {
                // Recurses through the parent's own serializer, found by the parent's class Id, so
                // the parent's name is built by the same scheme up its ownership chain.
                parentName = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
            }

            if (string.IsNullOrEmpty(parentName))
            {
                return string.Format(CultureInfo.CurrentCulture, "/{0}", elementName);
            }

            if (SimpleMonikerResolver.IsFullyQualified(parentName))
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentName, elementName);
            }

            return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentName, elementName);
        }

        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }
            if ((object)element == null)
            {
                throw new ArgumentNullException("element");
            }
            // The qualifier is whatever the owning Network's serializer returns for it. An element
            // with no Network gets an empty qualifier.
            ModelElement parent = (element as FBScaling).Network;
            if (parent != null)
            {
                return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
            }
            return string.Empty;
        }
    }
}
