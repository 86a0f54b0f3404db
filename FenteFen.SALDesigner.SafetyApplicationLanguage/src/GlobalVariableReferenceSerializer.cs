/*
 * Reads and writes global variable reference elements as XML through the Visual Studio modeling
 * serializer framework. GlobalVariableReferenceSerializer has no tag of its own. It reads and
 * writes the variableId and lastKnownPath attributes, and it passes element and moniker creation
 * to a descendant's serializer, which it finds by tag name in lookup tables built on first use.
 * FbPortGlobalVariableReferenceSerializer handles the fbPortGlobalVariableReference element: it
 * creates the element from its Id attribute, reads attributes and then children, writes the whole
 * element, and writes and resolves monikers that carry the Id as a hyphenated GUID. Each class
 * caches its own two tables, and Reset clears them so the next lookup rebuilds them from the
 * domain data directory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Serializer for the GlobalVariableReference domain class. Its tag, moniker tag and moniker
    /// attribute names are all empty, so it never reads or writes an element by itself. Read, Write
    /// and CreateInstance throw NotSupportedException, and TryCreateInstance and
    /// TryCreateMonikerInstance hand the work to a descendant's serializer.
    /// </summary>
    public class GlobalVariableReferenceSerializer:Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer
    {
        /// <summary>
        /// Maps a descendant's XmlTagName to its DomainClassInfo for element creation. It is null
        /// until first needed and again after Reset. Because it is private, a subclass keeps its
        /// own separate table.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Maps a descendant's MonikerTagName to its DomainClassInfo for moniker resolution. It is
        /// built on first use, like derivedClasses.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        public GlobalVariableReferenceSerializer()
        {
        }

        /// <summary>
        /// Drops both cached tables, so TryCreateInstance and TryCreateMonikerInstance rebuild them
        /// on their next call from whatever serializers the directory then holds.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            derivedClasses = null;
            derivedClassMonikers = null;
        }

        /// <summary>
        /// Empty, so the lookup tables never record this tag; the table builders skip any empty tag
        /// name.
        /// </summary>
        public override string XmlTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return string.Empty; }
        }

        public override string MonikerTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return string.Empty; }
        }

        public override string MonikerAttributeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return string.Empty; }
        }

        /// <summary>
        /// Only a subclass can read a whole element; this class contributes attribute reading
        /// through ReadPropertiesFromAttributes.
        /// </summary>
        public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Called after the element exists (FbPortGlobalVariableReferenceSerializer.Read calls it
        /// first). The framework attributes are read by the base, and then the two reference
        /// attributes are read, each only while the context has not failed.
        /// </summary>
        protected override void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
        {
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
            GlobalVariableReference reference = element as GlobalVariableReference;

            if (!serializationContext.Result.Failed)
            {
                // A null result means the attribute is absent, and VariableId then keeps its
                // current value.
                string variableIdText = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "variableId");
                if (variableIdText != null)
                {
                    Guid variableId;
                    // Text that does not parse as a GUID is reported through IgnoredPropertyValue,
                    // and VariableId is not assigned.
                    if (SerializationUtilities.TryGetValue<Guid>(serializationContext, variableIdText, out variableId))
                    {
                        reference.VariableId = variableId;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "variableId", typeof(Guid), variableIdText);
                    }
                }
            }

            if (!serializationContext.Result.Failed)
            {
                // WritePropertiesAsAttributes writes lastKnownPath only when it is non-empty, so
                // the attribute may be absent; LastKnownPath then keeps its existing value.
                string lastKnownPathText = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "lastKnownPath");
                if (lastKnownPathText != null)
                {
                    string lastKnownPath;
                    if (SerializationUtilities.TryGetValue<string>(serializationContext, lastKnownPathText, out lastKnownPath))
                    {
                        reference.LastKnownPath = lastKnownPath;
                    }
                    else
                    {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "lastKnownPath", typeof(string), lastKnownPathText);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an element for the tag under the reader by looking the tag up among the
        /// descendants of GlobalVariableReference. Because XmlTagName is empty here, no tag ever
        /// matches this class itself. It returns null when the context has failed, when the reader
        /// is at end or not on an element, or when the tag is not in the table. For example, if a
        /// descendant's serializer reports the tag fbPortGlobalVariableReference, a start tag of
        /// that name is routed to that serializer.
        /// </summary>
        public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (partition == null)
                throw new ArgumentNullException("partition");

            ModelElement result = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;
                // Built on first use from the partition's domain data directory and reused on
                // later calls until Reset.
                if (derivedClasses == null)
                {
                    ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                }
                DomainClassInfo derivedClass = null;
                if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
                {
                    // The cast expects the descendant's serializer to derive from this class.
                    // CreateInstance is virtual, so the call runs the descendant's override, not
                    // the throwing one below.
                    GlobalVariableReferenceSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as GlobalVariableReferenceSerializer;
                    result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
                }
            }
            return result;
        }

        /// <summary>
        /// TryCreateInstance only dispatches to descendants, so it never calls this for this
        /// class's own tag.
        /// </summary>
        protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fills derivedClasses with every non-abstract descendant of GlobalVariableReference whose
        /// registered serializer has a non-empty XmlTagName. Keys compare using the current culture
        /// and are case-sensitive. Dictionary.Add throws ArgumentException if two descendants
        /// report the same tag.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(GlobalVariableReference.DomainClassId).AllDescendants;
            if (descendants != null)
            {
                foreach (DomainClassInfo descendant in descendants)
                {
                    if (descendant.ImplementationClass.IsAbstract)
                        continue;
                    // Descendants without a registered serializer are left out, so their tags are
                    // not recognised.
                    DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
                    if (descendantSerializer != null)
                    {
                        string tagName = descendantSerializer.XmlTagName;
                        if (!string.IsNullOrEmpty(tagName))
                        {
                            derivedClasses.Add(tagName, descendant);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like TryCreateInstance but is keyed by moniker tag, and it yields a Moniker
        /// instead of an element. sourceRolePlayer and relDomainClassId go unchanged to the
        /// descendant's CreateMonikerInstance.
        /// </summary>
        public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");
            if (partition == null)
                throw new ArgumentNullException("partition");

            Moniker result = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;
                if (derivedClassMonikers == null)
                {
                    ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                }
                DomainClassInfo derivedClass = null;
                if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
                {
                    GlobalVariableReferenceSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as GlobalVariableReferenceSerializer;
                    result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the GUID from the attribute named by MonikerAttributeName. It builds a Moniker
        /// keyed by that GUID, the relationship id and the GlobalVariableReference class id. A
        /// missing or empty attribute is reported as MissingMoniker and gives null.
        /// </summary>
        protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
            if (string.IsNullOrEmpty(monikerString))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }
            try
            {
                // Reformatting to "D" makes the key match CalculateQualifiedName's output whatever
                // GUID layout the file used. For example, a 32-digit value without hyphens and a
                // braced value both become the 36-character 8-4-4-4-12 form.
                Guid id = new Guid(monikerString);
                monikerString = id.ToString("D", CultureInfo.CurrentCulture);
                Moniker moniker = new Moniker(new MonikerKey(monikerString, relDomainClassId, GlobalVariableReference.DomainClassId, partition.Store), partition.Store);
                // The location, line and column let messages about this moniker point at its place
                // in the file. Line and column are set only when the reader implements
                // IXmlLineInfo.
                moniker.Location = serializationContext.Location;
                IXmlLineInfo lineInfo = reader as IXmlLineInfo;
                if (lineInfo != null)
                {
                    moniker.Line = lineInfo.LineNumber;
                    moniker.Column = lineInfo.LinePosition;
                }
                return moniker;
            }
            catch (FormatException)
            {
                // new Guid throws FormatException for text that is not a GUID. The value is
                // reported as invalid, and no moniker is returned.
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
                return null;
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
                return null;
            }
        }

        /// <summary>
        /// Like ConstructDerivedClassesLookupTable, but keyed by MonikerTagName, and it does not
        /// skip abstract descendants.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(GlobalVariableReference.DomainClassId).AllDescendants;
            if (descendants != null)
            {
                foreach (DomainClassInfo descendant in descendants)
                {
                    DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
                    if (descendantSerializer != null)
                    {
                        string monikerTagName = descendantSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(monikerTagName))
                        {
                            derivedClassMonikers.Add(monikerTagName, descendant);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Elements of this class are not written as monikers here. The call reports
        /// CannotMonikerizeElement and writes nothing.
        /// </summary>
        public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
        {
            ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "GlobalVariableReference");
        }

        /// <summary>
        /// Writing a whole element is left to a subclass such as
        /// FbPortGlobalVariableReferenceSerializer.Write, which calls WritePropertiesAsAttributes
        /// below.
        /// </summary>
        public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes the two reference attributes after the framework attributes. variableId is
        /// written whenever the context is still sound after conversion. lastKnownPath is written
        /// only when non-empty, which matches ReadPropertiesFromAttributes leaving the property
        /// unchanged when the attribute is absent.
        /// </summary>
        protected override void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
        {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            GlobalVariableReference reference = element as GlobalVariableReference;

            if (!serializationContext.Result.Failed)
            {
                Guid variableId = reference.VariableId;
                string variableIdText = SerializationUtilities.GetString<Guid>(serializationContext, variableId);
                // If the context has failed after conversion, the variableId attribute is skipped.
                if (!serializationContext.Result.Failed)
                {
                    SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "variableId", variableIdText);
                }
            }

            if (!serializationContext.Result.Failed)
            {
                string lastKnownPath = reference.LastKnownPath;
                if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(lastKnownPath))
                {
                    SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "lastKnownPath", lastKnownPath);
                }
            }
        }

        /// <summary>
        /// The qualified name is the element Id in hyphenated "D" form. CreateMonikerInstance
        /// produces the same text from a moniker attribute, so monikers that were written and read
        /// back carry the same key.
        /// </summary>
        public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");

            GlobalVariableReference reference = element as GlobalVariableReference;
            return reference.Id.ToString("D", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns an empty qualifier once both arguments are non-null.
        /// </summary>
        public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");

            return string.Empty;
        }
    }
    /// <summary>
    /// Serializer for the fbPortGlobalVariableReference element. It accepts its own tag directly
    /// and falls back to its descendants' tags. It creates the element from its Id attribute, and
    /// it writes the element and its moniker in the form its read paths expect.
    /// </summary>
    public class FbPortGlobalVariableReferenceSerializer:GlobalVariableReferenceSerializer
    {
        /// <summary>
        /// This class's own table, built on first use, for descendants of
        /// FbPortGlobalVariableReference. It is separate from the base class's private table of the
        /// same name.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        public FbPortGlobalVariableReferenceSerializer()
        {
        }

        /// <summary>
        /// Clears the base tables through base.Reset, then this class's own tables, so both levels
        /// rebuild on their next use.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            derivedClasses = null;
            derivedClassMonikers = null;
        }

        /// <summary>
        /// Write emits this tag and TryCreateInstance matches it exactly, so renaming it stops
        /// files already written with this name from loading.
        /// </summary>
        public override string XmlTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "fbPortGlobalVariableReference"; }
        }

        public override string MonikerTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "fbPortGlobalVariableReferenceMoniker"; }
        }

        /// <summary>
        /// Attribute that holds the GUID in moniker elements. It has the same name as the Id
        /// attribute that Write and CreateInstance use on the element itself.
        /// </summary>
        public override string MonikerAttributeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return "Id"; }
        }

        /// <summary>
        /// Reads the element the reader is positioned on, after TryCreateInstance has created it:
        /// attributes first, then children. On return the reader is past the element, whether the
        /// element was empty, fully read, or the context failed.
        /// </summary>
        public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (reader == null)
                throw new ArgumentNullException("reader");

            // Runs GlobalVariableReferenceSerializer.ReadPropertiesFromAttributes, which reads
            // variableId and lastKnownPath after the framework's own attribute reading.
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);

            // An empty element such as <fbPortGlobalVariableReference Id="..." /> has no children,
            // so child reading is skipped and only the final Skip runs.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                // Extension data is read at the first child position, before ReadElements runs.
                SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

                // ReadElements consumes the children it recognises. If the reader is still on an
                // element afterwards, that element is unknown, so it is reported and skipped, and
                // the loop calls ReadElements again for the next sibling. The loop ends at the
                // closing tag, at end of input, or when the context fails.
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    base.ReadElements(serializationContext, element, reader);
                    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }

            // Moves the reader past this element so the caller continues with the next sibling.
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// The element's own tag is matched first, using a current-culture, case-sensitive
        /// comparison, and the element is created here. Any other tag goes through the descendant
        /// table. Returns null when nothing matches or the reader is not on an element.
        /// </summary>
        public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (partition == null)
                throw new ArgumentNullException("partition");

            ModelElement result = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;
                if (string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    result = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    if (derivedClasses == null)
                    {
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo derivedClass = null;
                    if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
                    {
                        FbPortGlobalVariableReferenceSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FbPortGlobalVariableReferenceSerializer;
                        result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates the element with the GUID from the Id attribute as its identity, so monikers
        /// that carry that Id key to it. A missing or empty Id gets a fresh GUID and a MissingId
        /// report. An Id that cannot be parsed is reported as invalid and yields null, so no
        /// element is created.
        /// </summary>
        protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            string idText = reader.GetAttribute("Id");
            try
            {
                Guid id;
                if (string.IsNullOrEmpty(idText))
                {
                    // A freshly generated GUID cannot equal any Id text that monikers in the file
                    // carry, so such monikers will not key to this element.
                    id = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
                }
                else
                {
                    id = new Guid(idText);
                }
                return new FbPortGlobalVariableReference(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
            }
            catch (ArgumentNullException)
            {
                // Each catch reports the Id text as invalid and falls through to return null.
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idText);
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idText);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idText);
            }
            return null;
        }

        /// <summary>
        /// Same as the base class's table builder but rooted at FbPortGlobalVariableReference, so
        /// only its descendants are recognised here.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FbPortGlobalVariableReference.DomainClassId).AllDescendants;
            if (descendants != null)
            {
                foreach (DomainClassInfo descendant in descendants)
                {
                    if (descendant.ImplementationClass.IsAbstract)
                        continue;
                    DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
                    if (descendantSerializer != null)
                    {
                        string tagName = descendantSerializer.XmlTagName;
                        if (!string.IsNullOrEmpty(tagName))
                        {
                            derivedClasses.Add(tagName, descendant);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This class's own moniker tag, fbPortGlobalVariableReferenceMoniker, is handled here.
        /// Other tags go to descendant serializers through derivedClassMonikers.
        /// </summary>
        public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");
            if (partition == null)
                throw new ArgumentNullException("partition");

            Moniker result = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;
                if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    if (derivedClassMonikers == null)
                    {
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo derivedClass = null;
                    if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
                    {
                        FbPortGlobalVariableReferenceSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FbPortGlobalVariableReferenceSerializer;
                        result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the GUID from the moniker element's Id attribute, normalises it to "D" form, and
        /// keys the moniker to FbPortGlobalVariableReference.DomainClassId. Missing, malformed or
        /// overflowing values are reported and give null.
        /// </summary>
        protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
        {
            string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
            if (string.IsNullOrEmpty(monikerString))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }
            try
            {
                Guid id = new Guid(monikerString);
                monikerString = id.ToString("D", CultureInfo.CurrentCulture);
                Moniker moniker = new Moniker(new MonikerKey(monikerString, relDomainClassId, FbPortGlobalVariableReference.DomainClassId, partition.Store), partition.Store);
                moniker.Location = serializationContext.Location;
                IXmlLineInfo lineInfo = reader as IXmlLineInfo;
                if (lineInfo != null)
                {
                    moniker.Line = lineInfo.LineNumber;
                    moniker.Column = lineInfo.LinePosition;
                }
                return moniker;
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
                return null;
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
                return null;
            }
        }

        /// <summary>
        /// Moniker tag table for this class's descendants. Unlike the element table, it does not
        /// skip abstract classes.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FbPortGlobalVariableReference.DomainClassId).AllDescendants;
            if (descendants != null)
            {
                foreach (DomainClassInfo descendant in descendants)
                {
                    DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
                    if (descendantSerializer != null)
                    {
                        string monikerTagName = descendantSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(monikerTagName))
                        {
                            derivedClassMonikers.Add(monikerTagName, descendant);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a reference as an empty element, such as &lt;fbPortGlobalVariableReferenceMoniker
        /// Id="..."/&gt;. The Id text comes from CalculateQualifiedName, so CreateMonikerInstance
        /// reads back the same key.
        /// </summary>
        public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
        {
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

            string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
            writer.WriteStartElement(MonikerTagName);
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the whole element in this order: start tag, optional root namespace and version,
        /// Id, the other attributes, extensions when root settings are given, children, and end
        /// tag. The Id is written explicitly because CreateInstance reads it back to restore the
        /// element's identity.
        /// </summary>
        public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (writer == null)
                throw new ArgumentNullException("writer");

            // Root settings with a target namespace put the element in that schema namespace and
            // add the domain model namespace declarations.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(XmlTagName);
            }

            // ToString(4) writes all four parts, for example 1.0.0.0. It throws ArgumentException
            // if the Version lacks a build or revision number.
            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }

            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

            // Resolves to GlobalVariableReferenceSerializer.WritePropertiesAsAttributes, which
            // adds variableId and lastKnownPath. All attributes must come before WriteElements,
            // because XmlWriter cannot add attributes once child content has started.
            base.WritePropertiesAsAttributes(serializationContext, element, writer);

            // Extensions are written only when rootElementSettings is supplied.
            if (rootElementSettings != null && !serializationContext.Result.Failed)
            {
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }

            if (!serializationContext.Result.Failed)
            {
                base.WriteElements(serializationContext, element, writer);
            }

            // The closing tag is written even after a failure, which keeps the writer's element
            // nesting balanced.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns the element Id in "D" form. WriteMoniker stores this as the value of the
        /// moniker's Id attribute.
        /// </summary>
        public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");

            FbPortGlobalVariableReference reference = element as FbPortGlobalVariableReference;
            return reference.Id.ToString("D", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// No qualifier is added, so the Id text alone forms the moniker value.
        /// </summary>
        public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");

            return string.Empty;
        }
    }
}
