using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;

using System.Xml;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainModel serialization class: Contains behavior methods to perform deserialization, resolution (TryCreateInstance),
	/// TryCreateMonikerInstance, Write, and WriteMoniker for instances of FBViolationCNT and derived classes.
	/// </summary>
	public abstract class FBViolationCNTSerializerBase : AnalogFunctionBlockSerializer
	{
		#region Member Variables

		/// <summary>
		/// Maps each concrete descendant's XmlTagName to its class info. It stays null until the
		/// first tag that is not this class's own is read, and Reset sets it back to null so it is
		/// rebuilt from the current domain data directory.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same idea as derivedClasses but keyed by MonikerTagName. It is built separately because
		/// it also includes abstract descendants, which can still be the target of a reference.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion
        #region Construction
        /// <summary>
        /// Constructor
        /// </summary>
        protected FBViolationCNTSerializerBase()
            : base()
		{
		}
        #endregion
		#region Overriden methods
        /// <summary>
        /// Reset the DomainModel serializer
        /// </summary>
		public override void Reset()
		{
			// Call Base class
			base.Reset();
			// Clearing both caches forces a rebuild on the next lookup. Otherwise a serializer
			// reused across stores could resolve tags against descendants from an earlier
			// directory.
			derivedClasses = null;
			derivedClassMonikers = null;
		}
        #region Properties
        /// <summary>
        /// XmlTagName for the derived DomainModel
        /// </summary>
        /// <value>class XmlTagName string</value>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get { return "fBViolationCNT"; }
        }
        /// <summary>
        /// MonikerTagName for the derived DomainModel
        /// </summary>
        /// <value>class MonikerTagName string</value>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get { return "fBViolationCNTMoniker"; }
        }
        /// <summary>
        /// MonikerAttributeName for the derived DomainModel
        /// </summary>
        /// <value>class MonikerAttributeName string</value>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get { return "name"; }
        }
        #endregion
        #region Read methods

        /// <summary>
        /// Called by Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) of base class when instance of element is created.
        /// Read element attribute and sub element.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">ModelElement object instantiated by TryCreateInstance</param>
        /// <param name="reader">XmlReader</param>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            if (element == null) throw new ArgumentNullException("element");
            if (reader == null) throw new ArgumentNullException("reader");
            // Read in element properties serialized as attributes
            ReadPropertiesFromAttributes(serializationContext, element, reader);
            // If not failed and has child then read child elements
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                // Moves onto the first child node so that extensions and child elements are read
                // from inside this element rather than from its start tag.
                SerializationUtilities.SkipToFirstChild(reader);
                // Read extensions
                SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

                // Loop around reader - with checks that we're at an element, not an attribute,
                // we haven't read too far, we didn't fail.
                while ((!serializationContext.Result.Failed) &&
                        (!reader.EOF) &&
                        (XmlNodeType.Element == reader.NodeType))
                {
                    // ReadElements is expected to consume every child it recognises. If the reader
                    // is still on an element afterwards, that element is unknown to this class.
                    ReadElements(serializationContext, element, reader);
                    if (!serializationContext.Result.Failed && !reader.EOF &&
                        reader.NodeType == XmlNodeType.Element)
                    {
                        // An unknown child is reported and skipped rather than failing the load,
                        // so files with extra markup still open. Skipping also advances the
                        // reader, which keeps this loop from spinning on the same node.
                        ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            // We've successfully read all the properties of this element, skip its closing tag.
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Called by Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) of base class when instance of element is created.
        /// Read element attribute and sub element.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">ModelElement object instantiated by TryCreateInstance</param>
        /// <param name="reader">XmlReader</param>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
        }

        /// <summary>
        /// Called by Read(SerializationContext serializationContext, Partition partition, XmlReader reader, String elementLocalName, DomainModel preLoadDomainModel) in Partition class for the element to be read.
        /// Depending on the XmlNodeType, an instance of the element will be created and returned.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="partition">Partition where element will be placed</param>
        /// <returns>ModelElement object instantiated</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            if (reader == null) throw new ArgumentNullException("reader");
            if (partition == null) throw new ArgumentNullException("partition");
            ModelElement element = null;
            if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
            {
                string tagName = reader.LocalName;
                // If the readers tagName is the same as the XmlTagName of the current element being serialized instantiate an element.
                if (String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // Check to see if any derived classes of the element being serialized match the reader's tagName.  If there is a match, 
                    // the object's serializer is initialized and its CreateInstance method is called to create the object.
                    if (derivedClasses == null)
                    {
                        // The table is built lazily on the first tag that is not this class's own,
                        // so a file containing only exact matches never walks the descendant list.
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo classInfo = null;
                    if (derivedClasses.TryGetValue(tagName, out classInfo) && (classInfo != null))
                    {
                        // The serializer found for a descendant is cast to this base type so that
                        // its CreateInstance is reached. A descendant's own CreateInstance
                        // constructs that descendant type, not FBViolationCNT.
                        element = ((serializationContext.Directory.GetSerializer(classInfo.Id) as FBViolationCNTSerializerBase).CreateInstance(serializationContext, reader, partition));
                    }
                }
            }
            // Returns null when the tag matches neither this class nor a known descendant, or when
            // the context has already failed. The caller then treats the node as belonging to some
            // other serializer.
            return element;
        }

        /// <summary>
        /// Called by TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition).
        /// Instantiate element and return
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="partition">Partition where element will be placed</param>
        /// <returns>ModelElement object instantiated</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // Reads the element's persisted identity. Keeping the same Guid across a save and load
            // preserves the element's identity in the store.
            string id = reader.GetAttribute("Id");
            try
            {
                Guid myId;
                if (string.IsNullOrEmpty(id))
                {
                    // A missing or empty Id still yields an element. It gets a fresh Guid and a
                    // warning naming that Guid, so the load continues.
                    myId = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, myId);
                }
                else
                {
                    // Accepts the usual Guid string forms. For example, "D" format is 32 hex
                    // digits in 8-4-4-4-12 groups, which is exactly what Write emits.
                    myId = new Guid(id);
                }
                return new FBViolationCNT(partition,
                    new PropertyAssignment(ElementFactory.IdPropertyAssignment, myId));
            }
            catch (ArgumentNullException)
            {
                // Each parse failure is reported as an invalid Id value. The method then returns
                // null, so no element is created for this node.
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

        /// <summary>
        /// Constructs a directory of derived classes of the element being serialized.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="domainDataDirectory">domainDataDirectory</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            // Lists every domain class that derives from FBViolationCNT at any depth, not only
            // direct subclasses.
            ReadOnlyCollection<DomainClassInfo> descendantClasses = domainDataDirectory.GetDomainClass(FBViolationCNTBase.DomainClassId).AllDescendants;
            if (descendantClasses != null)
            {
                foreach (DomainClassInfo subClass in descendantClasses)
                {
                    // Do not process abstract domain classes
                    if (subClass.ImplementationClass.IsAbstract) continue;
                    DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(subClass.Id);
                    if (xmlSerializer != null)
                    {
                        string xmlTagName = xmlSerializer.XmlTagName;
                        // Descendants whose serializer has no XML tag cannot appear as elements,
                        // so they are left out of the table.
                        if (!string.IsNullOrEmpty(xmlTagName))
                        {
                            // Add is used rather than the indexer, so two descendants mapping to
                            // the same tag are not silently merged.
                            this.derivedClasses.Add(xmlTagName, subClass);
                        }
                    }
                }
            }
        }
        #endregion
        #region Moniker methods
        /// <summary>
        /// Called by ElementFactory.GetElement(..) to resolve a element's moniker.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="sourceRolePlayer">ModelElement</param>
        /// <param name="relDomainClassId">Relationship domain id</param>
        /// <param name="partition">Partition to hold instance of element</param>
        /// <returns>ModelElement object instantiated</returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            if (reader == null) throw new ArgumentNullException("reader");
            if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
            if (partition == null) throw new ArgumentNullException("partition");
            Moniker element = null;
            // As in TryCreateInstance, a failed context or a reader not positioned on an element
            // yields a null moniker.
            if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
            {
                string tagName = reader.LocalName;
                // If the readers tagName is the same as the MonikerTagName of the current element being serialized create a moniker.
                if (String.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    element = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // Check to see if any derived classes of the element being serialized matches the reader's tagName.
                    // If there is a match, the object's serializer is initialized and its CreateMonikerInstance method is called to create a moniker to the object.
                    if (derivedClassMonikers == null)
                    {
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo classInfo = null;
                    if (derivedClassMonikers.TryGetValue(tagName, out classInfo) && (classInfo != null))
                    {
                        // Reference resolution goes through the descendant's serializer, so its
                        // MonikerAttributeName and qualifier rules apply instead of this class's.
                        element = (serializationContext.Directory.GetSerializer(classInfo.Id) as FBViolationCNTSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return element;
        }
        /// <summary>
        /// Called by TryCreateMonikerInstance to instantiate a moniker.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="sourceRolePlayer">ModelElement</param>
        /// <param name="relDomainClassId">Relationship domain id</param>
        /// <param name="partition">Partition to hold instance of element</param>
        /// <returns>ModelElement object instantiated</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // The reference name comes from the "name" attribute, for example
            // <fBViolationCNTMoniker name="/Net1/Counter1" />.
            string monikerName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
            if (string.IsNullOrEmpty(monikerName))
            {
                // A reference without a name cannot be resolved later, so it is reported and
                // dropped instead of yielding a moniker with no name.
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }
            // Return the moniker for ElementFactory.GetElement(..) to perform model fixup
            Moniker element = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBViolationCNTBase.DomainClassId, monikerName, partition.Store);
            // The file location, line and column are stored on the moniker so that an unresolved
            // reference can be reported at its place in the file.
            element.Location = serializationContext.Location;
            // Line info is available only when the reader implements IXmlLineInfo. Otherwise the
            // moniker carries just the file location.
            IXmlLineInfo lineInfo = reader as IXmlLineInfo;
            if (lineInfo != null)
            {
                element.Line = lineInfo.LineNumber;
                element.Column = lineInfo.LinePosition;
            }
            return element;
        }
        /// <summary>
        /// Constructs a directory of derived classes of the element being serialized.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="domainDataDirectory">domainDataDirectory</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> descendantClasses = domainDataDirectory.GetDomainClass(FBViolationCNTBase.DomainClassId).AllDescendants;
            if (descendantClasses != null)
            {
                foreach (DomainClassInfo subClass in descendantClasses)
                {
                    // Unlike the element table, abstract descendants are kept here. Only a
                    // non-empty moniker tag is required.
                    DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(subClass.Id);
                    if (xmlSerializer != null)
                    {
                        string xmlTagName = xmlSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(xmlTagName))
                        {
                            this.derivedClassMonikers.Add(xmlTagName, subClass);
                        }
                    }
                }
            }
        }
        #endregion
        #region Write methods

        /// <summary>
        /// Called by Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) of base class for the element being serialized.
        /// Serialize a moniker.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">ModelElement</param>
        /// <param name="writer">XmlWriter</param>
        /// <param name="sourceRolePlayer">Source element</param>
        /// <param name="relSerializer">XmlSerializer of the relationship class</param>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            if (element == null) throw new ArgumentNullException("element");
            if (writer == null) throw new ArgumentNullException("writer");
            if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
            if (relSerializer == null) throw new ArgumentNullException("relSerializer");
            // The relationship serializer decides how the target is named, such as a full or
            // relative path. This method only wraps that string in the moniker tag, and it is the
            // counterpart of CreateMonikerInstance.
            string monikerName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
            writer.WriteStartElement(this.MonikerTagName);
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Called by Write(XmlWriter writer, Partition partition, DomainModel domainModel, RootElementSettings rootElementSettings, SerializationContext serializationContext) in Partition class to
        /// serialize the element to XML.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">ModelElement object instantiated by TryCreateInstance</param>
        /// <param name="writer">XmlWriter</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            if (element == null) throw new ArgumentNullException("element");
            if (writer == null) throw new ArgumentNullException("writer");
            
            // If serializing out root element include target namespace attribute and namespace declarations for any dsl models.
            if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                // Only a root element carries the schema namespace and the namespace declarations
                // of the loaded domain models. Nested elements inherit them from the root.
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);

                // Build a simple attributes for each namespace.  The domain model will get it's own [xmlns:xxx] attribute from above, so next we do this for all domain models that are 
                // loaded into our domain data directory.
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(XmlTagName);
            }

            // LoadVersion number needs to be serialized to be used to determine if there are any unused markup extensions
            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                // Four-part version, for example 1.0.0.0. On load it is compared against the
                // current model version to find unused markup extensions.
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }

            // "D" format, for example 01234567-89ab-cdef-0123-456789abcdef. CreateInstance parses
            // this form back into the same Guid.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
		                // Attributes must all be written before any child element. XmlWriter does
		                // not allow attributes after child content has started.
		                WritePropertiesAsAttributes(serializationContext, element, writer);

            // Write extensions i.e. mark up extensions
            if ((rootElementSettings != null) && !serializationContext.Result.Failed)
            {
                // Markup extensions are written only when root settings are supplied and nothing
                // has failed yet.
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }

            // Serialize sub elements
            if (!serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }
            // The end element is always written, even after a failure, so the document's element
            // nesting stays balanced.
            writer.WriteEndElement();
        }
        /// <summary>
        /// Called by Write(XmlWriter writer, Partition partition, DomainModel domainModel, RootElementSettings rootElementSettings, SerializationContext serializationContext) of base class 
        /// to write out element's child elements.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">ModelElement object instantiated by TryCreateInstance</param>
        /// <param name="writer">XmlWriter</param>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
        }
        #endregion
        #region Qualification
        /// <summary>
        /// Build moniker string
        /// </summary>
        /// <param name="directory">Directory where the serializer will be obtained</param>
        /// <param name="element">ModelElement to be monikerized</param>
        /// <returns>Qualified name</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null) throw new ArgumentNullException("directory");
            if (element == null) throw new ArgumentNullException("element");
            // The qualified name is built as a path from the enclosing Network. For a counter "C1"
            // in a network qualified as "/N1" the result is "/N1/C1", and without a network it is
            // "/C1".
            FBViolationCNT currentElement = element as FBViolationCNT;
            string name = currentElement.Name;
            string parentQualifiedName = null;
            // Find the serializer responsible for building the moniker for the parent element by calling directory's GetSerializer and pass in the domain id for the parent element.
            // Call parent's serializer's CalculateQualifiedName method
            ModelElement parentElement = currentElement.Network;
            if (parentElement != null)
            {
                // The parent's own serializer computes its part of the path, so nesting rules
                // defined for the Network class are applied recursively.
                parentQualifiedName = directory.GetSerializer(parentElement.GetDomainClass().Id).CalculateQualifiedName(directory, parentElement);
            }
            if (String.IsNullOrEmpty(parentQualifiedName))
            {
                return String.Format(CultureInfo.CurrentCulture, "/{0}", name);
            }
            // An already rooted parent path is joined with one slash. A relative one gets a
            // leading slash, so the result is always rooted.
            if (SimpleMonikerResolver.IsFullyQualified(parentQualifiedName))
            {
                return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentQualifiedName, name);
            }
            return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifiedName, name);
        }
        /// <summary>
        /// Returns the qualifier from the parent element passed in
        /// </summary>
        /// <param name="directory">Directory where the serializer will be obtained</param>
        /// <param name="element">ModelElement </param>
        /// <returns>moniker qualifier</returns>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            // Find the serializer responsible to calculate the moniker qualifier for the parent element and call its GetMonikerQualifier method.
            if (directory == null) throw new ArgumentNullException("directory");
            if (element == null) throw new ArgumentNullException("element");
            // The qualifier is taken from the Network, so all counters inside one network share
            // it. Without a Network the qualifier is an empty string.
            ModelElement parentElement = (element as FBViolationCNT).Network;
            if (parentElement != null)
            {
                return directory.GetSerializer(parentElement.GetDomainClass().Id).GetMonikerQualifier(directory, parentElement);
            }
            return string.Empty;
        }
        #endregion
		#endregion
	}
}
