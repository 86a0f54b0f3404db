/*
 * Reads and writes network swim lane shapes as XML for a Visual Studio modeling designer, both as
 * full elements and as references (monikers) that carry only a GUID. When loading,
 * TryCreateInstance looks at the reader's current tag. If the tag is this class's own, it builds
 * the element here; otherwise it hands off to the serializer of a concrete descendant class found
 * through a tag lookup table. Read then fills the new element from its attributes and child
 * elements. Moniker reading uses the same dispatch through a second table. Both tables are built
 * lazily on first use and discarded by Reset. When saving, Write emits the start tag, the optional
 * namespace and version, the Id, the properties and the children, while WriteMoniker emits a short
 * reference element whose Id matches CalculateQualifiedName.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public abstract class NetworkSwimLaneSerializerBase : SwimlaneShapeSerializer
    {
        /// <summary>
        /// Maps the XML tag of each non-abstract descendant of NetworkSwimLaneBase to its class
        /// info. It stays null until TryCreateInstance first meets a tag other than XmlTagName, and
        /// Reset sets it back to null.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Maps moniker tag names to descendant class info. Unlike derivedClasses, its builder does
        /// not skip abstract classes, so they are included too.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        protected NetworkSwimLaneSerializerBase()
        {
        }
        /// <summary>
        /// Clearing both tables makes the next lookup rebuild them from the serializer directory
        /// and domain data directory passed in at that point.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

        public override string XmlTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "networkSwimLane"; }
        }
        public override string MonikerTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "networkSwimLaneMoniker"; }
        }
        public override string MonikerAttributeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "Id"; }
        }

        /// <summary>
        /// Attributes are read first. If that fails, or the element has no content, the method goes
        /// straight to the final Skip without reading children.
        /// </summary>
        public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
        {
            if (serializationContext == null)
            {
                throw new System.ArgumentNullException("serializationContext");
            }
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            if (reader == null)
            {
                throw new System.ArgumentNullException("reader");
            }
            ReadPropertiesFromAttributes(serializationContext, element, reader);
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                // Moves the reader onto the first child node so that extensions, and then the
                // known child elements, can be read in document order.
                SerializationUtilities.SkipToFirstChild(reader);
                SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

                // The loop ends on failure, at EOF, or on any non-element node such as the closing
                // tag. Reporting and skipping an element that ReadElements left unconsumed moves
                // the reader forward, so an unknown child cannot cause an endless loop.
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    ReadElements(serializationContext, element, reader);
                    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            // Moves the reader past the rest of this lane's element, so the caller resumes at the
            // following sibling.
            SerializationUtilities.Skip(reader);
        }
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
        }
        /// <summary>
        /// Creates nothing and returns null when the tag is unknown or the context has already
        /// failed. For example, "networkSwimLane" is built here, a tag registered by a derived
        /// serializer is built by that serializer, and any other tag yields null.
        /// </summary>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
        {
            if (serializationContext == null)
            {
                throw new System.ArgumentNullException("serializationContext");
            }
            if (reader == null)
            {
                throw new System.ArgumentNullException("reader");
            }
            if (partition == null)
            {
                throw new System.ArgumentNullException("partition");
            }
            ModelElement instance = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
            {
                var localName = reader.LocalName;

                // Uses a culture-sensitive comparison, which is the same comparer the lookup
                // tables use for their keys.
                if (String.Compare(localName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
                {
                    instance = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    if (this.derivedClasses == null)
                    {
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedClass = null;
                    if (this.derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
                    {
                        // Delegates so that the derived class's own serializer constructs the
                        // element of that more specific type.
                        instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as NetworkSwimLaneSerializerBase).CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return instance;
        }
        /// <summary>
        /// An empty or absent Id does not stop loading: a new GUID is generated, a MissingId
        /// message is logged, and the element is still created. A non-empty Id that is not a valid
        /// GUID logs InvalidPropertyValue and returns null.
        /// </summary>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
        {
            string id = reader.GetAttribute("Id");
            try
            {
                Guid idGuid;
                if (String.IsNullOrEmpty(id))
                {
                    idGuid = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idGuid);
                }
                else
                {
                    idGuid = new Guid(id);
                }
                // Assigning the Id at construction keeps the stored identity, which is what
                // monikers elsewhere in the file point to.
                return new NetworkSwimLane(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, idGuid));
            }
            catch (ArgumentNullException)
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
            return null;
        }

        /// <summary>
        /// Abstract descendants are skipped because no instance of them can be created. Classes
        /// with no serializer, or with an empty tag, are also left out. Two descendants with the
        /// same tag would make Dictionary.Add throw.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            var allDescendants = domainDataDirectory.GetDomainClass(NetworkSwimLaneBase.DomainClassId).AllDescendants;
            if (allDescendants != null)
            {
                foreach (var subClass in allDescendants)
                {
                    if (!subClass.ImplementationClass.IsAbstract)
                    {
                        var subClassSerializer = serializationContext.Directory.GetSerializer(subClass.Id);
                        if (subClassSerializer != null)
                        {
                            var subClassTag = subClassSerializer.XmlTagName;
                            if (!String.IsNullOrEmpty(subClassTag))
                            {
                                this.derivedClasses.Add(subClassTag, subClass);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors TryCreateInstance for reference elements. It matches MonikerTagName and falls
        /// back to the moniker table for descendant tags.
        /// </summary>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            if (serializationContext == null)
            {
                throw new System.ArgumentNullException("serializationContext");
            }
            if (reader == null)
            {
                throw new System.ArgumentNullException("reader");
            }
            if (sourceRolePlayer == null)
            {
                throw new System.ArgumentNullException("sourceRolePlayer");
            }
            if (partition == null)
            {
                throw new System.ArgumentNullException("partition");
            }
            Moniker moniker = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
            {
                var localName = reader.LocalName;

                if (String.Compare(localName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
                {
                    moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    if (this.derivedClassMonikers == null)
                    {
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedClassMoniker = null;
                    if (this.derivedClassMonikers.TryGetValue(localName, out derivedClassMoniker) && derivedClassMoniker != null)
                    {
                        moniker = (serializationContext.Directory.GetSerializer(derivedClassMoniker.Id) as NetworkSwimLaneSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return moniker;
        }
        /// <summary>
        /// The Id attribute is read through the helper. If it is missing or empty, MissingMoniker
        /// is logged and null is returned, so the reference is dropped rather than created
        /// unresolved.
        /// </summary>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            string monikerData = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
            if (String.IsNullOrEmpty(monikerData))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            try
            {
                var idGuid = new Guid(monikerData);
                // Re-formats the parsed GUID as "D" (hyphenated, no braces). The same GUID written
                // with braces, or without them, therefore produces the same key text as
                // CalculateQualifiedName.
                monikerData = idGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
                // The key combines the normalized Id, the relationship class and
                // NetworkSwimLaneBase's class id, all scoped to the partition's store.
                var moniker = new Moniker(new MonikerKey(monikerData, relDomainClassId, NetworkSwimLaneBase.DomainClassId, partition.Store), partition.Store);
                // Records the serialization location on the moniker, and the line and column when
                // the reader exposes IXmlLineInfo.
                moniker.Location = serializationContext.Location;
                var lineInfo = reader as System.Xml.IXmlLineInfo;
                if (lineInfo != null)
                {
                    moniker.Line = lineInfo.LineNumber;
                    moniker.Column = lineInfo.LinePosition;
                }
                return moniker;
            }
            catch (System.FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerData);
                return null;
            }
            catch (System.OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerData);
                return null;
            }
        }

        /// <summary>
        /// Builds the moniker table over every descendant, abstract ones included. Classes without
        /// a serializer or without a moniker tag are skipped, and a duplicate tag would make Add
        /// throw.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            var allDescendants = domainDataDirectory.GetDomainClass(NetworkSwimLaneBase.DomainClassId).AllDescendants;
            if (allDescendants != null)
            {
                foreach (var subClass in allDescendants)
                {
                    var subClassSerializer = serializationContext.Directory.GetSerializer(subClass.Id);
                    if (subClassSerializer != null)
                    {
                        var subClassTag = subClassSerializer.MonikerTagName;
                        if (!String.IsNullOrEmpty(subClassTag))
                        {
                            this.derivedClassMonikers.Add(subClassTag, subClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes an element such as networkSwimLaneMoniker with an Id attribute set to
        /// CalculateQualifiedName. sourceRolePlayer and relSerializer are only checked for null
        /// here.
        /// </summary>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            if (serializationContext == null)
            {
                throw new System.ArgumentNullException("serializationContext");
            }
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            if (writer == null)
            {
                throw new System.ArgumentNullException("writer");
            }
            if (sourceRolePlayer == null)
            {
                throw new System.ArgumentNullException("sourceRolePlayer");
            }
            if (relSerializer == null)
            {
                throw new System.ArgumentNullException("relSerializer");
            }
            string id = CalculateQualifiedName(serializationContext.Directory, element);
            writer.WriteStartElement(this.MonikerTagName);
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, id);
            writer.WriteEndElement();
        }
        public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
        {
            if (serializationContext == null)
            {
                throw new System.ArgumentNullException("serializationContext");
            }
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            if (writer == null)
            {
                throw new System.ArgumentNullException("writer");
            }
            // The namespace declarations are written only when the settings give a target
            // namespace. Otherwise the tag is written without a namespace.
            if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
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
            // Writes the Id in "D" form so that CreateInstance can parse it back to the same GUID
            // on load.
            writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
            WritePropertiesAsAttributes(serializationContext, element, writer);
            // Extensions are written only when rootElementSettings is supplied and nothing has
            // failed so far. The children that follow are skipped after a failure, but the end tag
            // is still written so the document stays well formed.
            if (rootElementSettings != null && !serializationContext.Result.Failed)
            {
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }
            if (!serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Only forwards to the base class, so child element output is the base class's behavior.
        /// </summary>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
        }

        /// <summary>
        /// Produces the element's Id in "D" form, the same text CreateMonikerInstance builds from a
        /// parsed moniker. This is why written references and loaded elements produce the same Id
        /// text.
        /// </summary>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null)
            {
                throw new System.ArgumentNullException("directory");
            }
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            return (element as NetworkSwimLane).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Returns an empty qualifier, so references are identified by the GUID alone, without any
        /// prefix.
        /// </summary>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null)
            {
                throw new System.ArgumentNullException("directory");
            }
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }
            return String.Empty;
        }
    }
    /// <summary>
    /// Concrete serializer that adds nothing to the base class. It exists so that an instance can
    /// be created, since the base class is abstract.
    /// </summary>
    public class NetworkSwimLaneSerializer : NetworkSwimLaneSerializerBase
    {
        public NetworkSwimLaneSerializer()
        {
        }
    }
}
