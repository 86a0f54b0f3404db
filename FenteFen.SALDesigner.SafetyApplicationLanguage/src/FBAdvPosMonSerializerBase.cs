/*
 * Reads and writes FBAdvPosMon model elements as XML, extending the function-block serializer.
 * Reading runs TryCreateInstance, then CreateInstance to build the element with its Guid, then
 * Read to fill the attributes (channelFeedback plus the base attributes) and the child elements,
 * reporting and skipping any tag it does not recognize. Writing emits the start tag, the Id, an
 * optional dslVersion, the attributes, the extensions and the child elements, in that order.
 * References are handled through monikers: TryCreateMonikerInstance and CreateMonikerInstance read
 * a name attribute, WriteMoniker writes one, and CalculateQualifiedName and GetMonikerQualifier
 * build the path from the owning Network. Two tag-name tables, built lazily and cleared by Reset,
 * send the tags of descendant classes to those classes' own serializers.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region Namespaces

    using System.Diagnostics;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text;
    using System.Globalization;
    using System.Xml;

    using Microsoft.VisualStudio.Modeling;
    
    #endregion Namespaces

    #region FBAdvPosMonSerializerBase
    public abstract class FBAdvPosMonSerializerBase : FunctionBlockSerializer
    {
        /// <summary>
        /// Maps the element tag names of non-abstract descendant classes to their class info. It
        /// stays null until TryCreateInstance first meets a tag that is not its own, and Reset
        /// clears it again.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Maps the moniker tag names of descendant classes, abstract ones included, to their class
        /// info. TryCreateMonikerInstance builds it lazily and Reset clears it.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        protected FBAdvPosMonSerializerBase()
        {
        }

        /// <summary>
        /// Drops both lookup tables after resetting the base state, so the next lookup rebuilds
        /// them from the current serializer directory.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

        /// <summary>
        /// Element name that Write emits and that TryCreateInstance matches with a current-culture
        /// compare; a descendant's serializer is also keyed by this value in the lookup table.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "fBAdvPosMon";
            }
        }

        /// <summary>
        /// Tag of a reference element, written by WriteMoniker and matched by
        /// TryCreateMonikerInstance.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "fBAdvPosMonMoniker";
            }
        }
        /// <summary>
        /// Attribute that holds the reference string inside a moniker tag.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {
                return "name";
            }
        }
        
        /// <summary>
        /// Expects the reader on this element's start tag, and always leaves it past the element's
        /// end, whether reading succeeded or failed.
        /// </summary>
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

            // Attributes belong to the start tag, so they are read before the reader moves into
            // the children.
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // A self-closing element has no children, so child parsing is skipped and only the
            // final Skip runs.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                // Moves onto the first child node; extensions are read before the regular child
                // elements.
                SerializationUtilities.SkipToFirstChild(reader);
                SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
                // Loops because ReadElements may stop at a tag it does not know; once that tag is
                // reported and skipped, the next pass can still read the siblings it does
                // recognize.
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    this.ReadElements(serializationContext, element, reader);

                    // Check for unrecognized elements
                    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            // Consumes the rest of this element, so the caller's reader ends up on whatever
            // follows it.
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Base attributes are read first; if the base reports a failure, channelFeedback is not
        /// read at all.
        /// </summary>
        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
            FBAdvPosMon domainElement = element as FBAdvPosMon;
            if (serializationContext.Result.Failed)
            {
                return;
            }


 {
                // A missing attribute returns null and leaves ChannelFeedback unchanged; this
                // matches Write, which omits the attribute when the value serializes to "0".
                string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "channelFeedback");
                if (attributeValue != null)
                {
                    ushort parsedAttributeValue;
                    // Text that does not convert to a ushort is reported as an ignored value and
                    // the property keeps its previous value, so reading goes on instead of
                    // failing.
                    if (SerializationUtilities.TryGetValue<ushort>(serializationContext, attributeValue, out parsedAttributeValue))
                    {
                        domainElement.ChannelFeedback = parsedAttributeValue;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "channelFeedback", typeof(ushort), attributeValue);
                    }
                }
            }
        }

        
        /// <summary>
        /// Reads no child elements of its own; the base serializer reads all of them.
        /// </summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
       
        }

        /// <summary>
        /// Returns null instead of throwing when the context has failed, the node is not an
        /// element, or the tag matches neither this class nor any registered descendant.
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

            ModelElement element = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string elementName = reader.LocalName;
                // An exact match with the class's own tag creates the element directly; any other
                // tag is tried against the descendant serializers.
                if (string.Compare(elementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    element = this.CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // Construct the derived class lookup table, if needed.
                    if (this.derivedClasses == null)
                    {
                        // The table is built once per serializer instance, until Reset, from the
                        // partition's domain data directory.
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    // Lookup the element name in the derived class lookup table
                    DomainClassInfo derivedType = null;
                    // A tag equal to a descendant's XmlTagName finds that descendant, and its
                    // serializer's CreateInstance builds the element, so the element's concrete
                    // type follows the tag.
                    if ((this.derivedClasses.TryGetValue(elementName, out derivedType)) && (derivedType != null))
                    {
                        element = (serializationContext.Directory.GetSerializer(derivedType.Id) as FBAdvPosMonSerializerBase).CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// Builds the element with the Guid from the Id attribute. A missing Id gets a fresh Guid
        /// and a warning; an Id that cannot be parsed is reported and the method returns null.
        /// </summary>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            string idValue = reader.GetAttribute("Id");
            try
            {
                Guid idValueInternal;
                if (string.IsNullOrEmpty(idValue))
                {
                    // Create a new guid since the xml doesn't carry an id.
                    idValueInternal = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idValueInternal);
                }
                else
                {
                    // new Guid(string) throws FormatException or OverflowException on malformed
                    // text such as "abc"; both are caught below and turned into an invalid-value
                    // message.
                    idValueInternal = new Guid(idValue);
                }

                // The Id is supplied at construction through ElementFactory.IdPropertyAssignment,
                // because ModelElement exposes Id only as a read-only property.
                return new FBAdvPosMon(
                    partition,
                    
                    new PropertyAssignment(ElementFactory.IdPropertyAssignment, idValueInternal)
);
             }
            catch (ArgumentNullException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
            }
            
            // Reached only after one of the caught parse exceptions; a null result means no
            // element was created.
            return null;
        }

        /// <summary>
        /// Collects every non-abstract descendant of FBAdvPosMon that has a serializer with a
        /// non-empty tag; abstract classes are left out because no instance of them can be created.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Construct the lookup table.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> allDescendantsOfElement = domainDataDirectory.GetDomainClass(FBAdvPosMon.DomainClassId).AllDescendants;
            if (allDescendantsOfElement != null)
            {
                foreach (DomainClassInfo descendant in allDescendantsOfElement)
                {
                    if (!descendant.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
                        if (serializer != null)
                        {
                            string tagName = serializer.XmlTagName;
                            if (!string.IsNullOrEmpty(tagName))
                            {
                                // Dictionary.Add throws ArgumentException if two descendants
                                // register the same tag name.
                                this.derivedClasses.Add(tagName, descendant);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles references the way TryCreateInstance handles elements: returns null unless the
        /// node is an element carrying this class's moniker tag or a descendant's moniker tag.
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

            Moniker moniker = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string elementName = reader.LocalName;
                if (string.Compare(elementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // Construct the derived class lookup table, if needed.
                    if (this.derivedClassMonikers == null)
                    {
                        // The moniker table is separate from the element table because it is keyed
                        // by MonikerTagName and includes abstract descendants.
                        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    // Lookup the element name in the derived class lookup table
                    DomainClassInfo derivedType = null;
                    if ((this.derivedClassMonikers.TryGetValue(elementName, out derivedType)) && (derivedType != null))
                    {
                        moniker = (serializationContext.Directory.GetSerializer(derivedType.Id) as FBAdvPosMonSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return moniker;
        }

        /// <summary>
        /// Reads the name attribute and lets the relationship's serializer turn it into a moniker
        /// in the store. The moniker records the file location, line and column, so later
        /// resolution messages can point back to the XML.
        /// </summary>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext,sourceRolePlayer, reader, this.MonikerAttributeName);
            // An empty or missing name cannot identify a target, so it is reported and no moniker
            // is created.
            if (string.IsNullOrEmpty(monikerString))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBAdvPosMon.DomainClassId, monikerString, partition.Store);
            moniker.Location = serializationContext.Location;
            // Line and column are set only when the reader implements IXmlLineInfo; otherwise the
            // moniker keeps just the location.
            IXmlLineInfo lineInfo = reader as IXmlLineInfo;
            if (lineInfo != null)
            {
                moniker.Line = lineInfo.LineNumber;
                moniker.Column = lineInfo.LinePosition;
            }
            return moniker;
        }

        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Construct the lookup table.
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> allDescendantsOfElement = domainDataDirectory.GetDomainClass(FBAdvPosMon.DomainClassId).AllDescendants;
            if (allDescendantsOfElement != null)
            {
                foreach (DomainClassInfo descendant in allDescendantsOfElement)
                {
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
                    if (serializer != null)
                    {
                        string tagName = serializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(tagName))
                        {
                            this.derivedClassMonikers.Add(tagName, descendant);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a reference as a fBAdvPosMonMoniker tag with a name attribute; the relationship
        /// serializer produces the reference string for the element as seen from sourceRolePlayer.
        /// </summary>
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

            string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
            writer.WriteStartElement(this.MonikerTagName);
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerString);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Emits the element in a fixed order: start tag, namespaces, dslVersion, Id, attributes,
        /// extensions, child elements and end tag. Attributes must come before any child content,
        /// because XmlWriter adds attributes only to the start tag that is still open.
        /// </summary>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }
            if(element == null)
            {
                throw new ArgumentNullException("element");
            }
            if(writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // With a target namespace, the tag is written in that namespace and the domain model's
            // namespace declarations are added; otherwise the plain tag is written.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(this.XmlTagName);
            }
            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }
            // The "D" format gives the hyphenated 36-character form, which CreateInstance parses
            // back with new Guid.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

            this.WritePropertiesAsAttributes(serializationContext, element, writer);
             // Extensions are written only when rootElementSettings is supplied and nothing has
             // failed so far.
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
        /// Writes the base attributes first, then channelFeedback, which is skipped if the context
        /// has already failed.
        /// </summary>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            FBAdvPosMon domainElement = element as FBAdvPosMon;
            if (!serializationContext.Result.Failed)
            {
                ushort propertyValue = domainElement.ChannelFeedback;
                string valueString = SerializationUtilities.GetString<ushort>(serializationContext, propertyValue);
                if (!serializationContext.Result.Failed)
                {
                    // A value of 0 gives the text "0", so the attribute is omitted unless the
                    // context asks for default values; a value of 5 writes channelFeedback="5".
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueString, "0") != 0)
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "channelFeedback", valueString);
                    }
                }
            }
 
        }

        /// <summary>
        /// Writes no child elements of its own; the base serializer writes all of them.
        /// </summary>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
  
        }

        /// <summary>
        /// Builds the path used to resolve references by name: without a Network it is "/" plus the
        /// name; with one, it is the Network's qualified name, then "/", then the name. For
        /// example, a Network named "/Net1" and a name of "M1" give "/Net1/M1"; a Network name that
        /// IsFullyQualified rejects, such as "Net1", gets a leading slash and gives the same
        /// result.
        /// </summary>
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

            FBAdvPosMon domainiInstance = element as FBAdvPosMon;

            // Get the Name
            string name = domainiInstance.Name;

            // Get the Scope Qualifier
            string scopeMoniker = null;
            // The name is scoped by the owning Network, whose own serializer computes that
            // Network's qualified name recursively.
            ModelElement scopeElement = domainiInstance.Network;
            if (scopeElement != null)
            {
                scopeMoniker = directory.GetSerializer(scopeElement.GetDomainClass().Id).CalculateQualifiedName(directory, scopeElement);
            }

            // Construct the name string to be used by resolver.
            if (string.IsNullOrEmpty(scopeMoniker))
            {
                return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
            }
            else
            {
                if (SimpleMonikerResolver.IsFullyQualified(scopeMoniker))
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", scopeMoniker, name);
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", scopeMoniker, name);
                }
            }
        }

        /// <summary>
        /// Returns the owning Network's qualifier, as computed by that Network's serializer, or an
        /// empty string when there is no Network.
        /// </summary>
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

            FBAdvPosMon domainiInstance = element as FBAdvPosMon;

            ModelElement targetElement = domainiInstance.Network;
            if (targetElement != null)
            {
                return directory.GetSerializer(targetElement.GetDomainClass().Id).GetMonikerQualifier(directory, targetElement);
            }

            return string.Empty;
        }

    }
    #endregion FBAdvPosMonSerializerBase
}
