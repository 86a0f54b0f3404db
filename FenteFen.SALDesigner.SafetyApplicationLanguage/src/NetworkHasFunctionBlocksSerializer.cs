using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Security.Permissions;
using System.Globalization;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region NetworkHasFunctionBlocksSerializer class

    /// <summary>
    /// This serializer implements the Domain Xml format for the relationship between a network and function blocks.
    /// </summary>
    public class NetworkHasFunctionBlocksSerializer : NetworkHasFunctionBlockBasesSerializer
    {
        private Dictionary<string, DomainClassInfo> derivedClasses;
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkHasFunctionBlocksSerializer()
        {
        }

        /// <summary>
        /// Resets the serializer so it can be reused to serialize a different model.
        /// </summary>
        public override void Reset()
        {
            // Both lookup tables are cleared so they are rebuilt from the next model's directory
            // on first use.
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

        /// <summary>
        /// Gets the XML tag name for the element.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get { return "networkHasFunctionBlocks"; }
        }

        /// <summary>
        /// Gets the XML tag name for a moniker of the element.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get { return "networkHasFunctionBlocksMoniker"; }
        }

        /// <summary>
        /// Gets the XML attribute name for a moniker of the element.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get { return "Id"; }
        }

        /// <summary>
        /// Reads the content of the specified XML into the element.
        /// </summary>
        /// <param name="serializationContext">Directory, result, and location information.</param>
        /// <param name="element">Element.</param>
        /// <param name="reader">XML reader positioned on the element.</param>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (reader == null)
                throw new ArgumentNullException("reader");

            // Read properties from attributes
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);

            // When reading the attributes has already failed, the content is not read, but the
            // reader is still moved past the element below so the caller stays aligned.
            if (!serializationContext.Result.Failed)
            {
                if (!reader.IsEmptyElement)
                {
                    // Move to first child
                    SerializationUtilities.SkipToFirstChild(reader);

                    // Extensions are read first, before the target, so they are expected ahead of
                    // the function block in the element's content.
                    SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

                    // Read the element(s) at the target end(s)
                    // Read regular target(s)
                    ReadTargetRolePlayer(serializationContext, element, reader);

                    // Process child elements
                    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        // Read context roles
                        base.ReadElements(serializationContext, element, reader);

                        // Anything that base.ReadElements leaves unconsumed is reported and
                        // skipped; without the skip the loop would meet the same element again and
                        // never advance.
                        if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                        {
                            ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                            SerializationUtilities.Skip(reader);
                        }
                    }
                }
                else
                {
                    // An empty element can hold no function block, so it is always reported as a
                    // dangling relationship.
                    ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NetworkHasFunctionBlocks");
                }
            }

            // Move off the element
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Reads the content of XML that corresponds to the role player for the role that target refers to and sets the relationship.
        /// </summary>
        /// <param name="serializationContext">Directory, result, and location information.</param>
        /// <param name="element">Element.</param>
        /// <param name="reader">XML reader positioned on the element.</param>
        protected override void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (reader == null)
                throw new ArgumentNullException("reader");

            DomainClassXmlSerializer targetSerializer;
            ModelElement target = null;
            targetSerializer = serializationContext.Directory.GetSerializer(FunctionBlock.DomainClassId);
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                target = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
                if (target != null)
                {
                    // The role is assigned before the block's own serializer reads its content, so
                    // the block is already attached to the link while its children are read.
                    DomainRoleInfo.SetRolePlayer(element as ElementLink, NetworkHasFunctionBlocks.FunctionBlockDomainRoleId, target);
                    serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Read(serializationContext, target, reader);

                    // Only the first element that creates a function block is taken as the target;
                    // any further elements are left for the child-element loop in Read.
                    break;
                }
                else
                {
                    // Elements ahead of the target that no serializer recognises are reported and
                    // skipped one by one, so a stray element does not end the search for the
                    // block.
                    ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                    SerializationUtilities.Skip(reader);
                }
            }

            // If the loop ends with no target, whether because the content ran out or reading
            // failed, the link is reported as dangling rather than kept with a placeholder role.
            if (target == null)
                ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NetworkHasFunctionBlocks");
        }

        /// <summary>
        /// If the specified element appears to match the serializer's type, create an instance of that element in the specified partition and return it.
        /// </summary>
        /// <param name="serializationContext">Directory, result, and location information.</param>
        /// <param name="reader">XML reader positioned on the element.</param>
        /// <param name="partition">Partition in which to create the instance.</param>
        /// <returns>Created instance.</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (partition == null)
                throw new ArgumentNullException("partition");

            return InternalTryCreateInstance(serializationContext, reader, partition, false);
        }

        /// <summary>
        /// If the specified element appears to match a type derived from the serializer's type, create an instance of that element in the specified partition and return it.
        /// </summary>
        /// <param name="serializationContext">Directory, result, and location information.</param>
        /// <param name="reader">XML reader positioned on the element.</param>
        /// <param name="partition">Partition in which to create the instance.</param>
        /// <returns>Created instance.</returns>
        public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (partition == null)
                throw new ArgumentNullException("partition");

            return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
        }
        private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
        {
            ModelElement element = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string currentNodeName = reader.LocalName;
                // The exact tag is matched only when base types are allowed;
                // TryCreateDerivedInstance passes true so that a tag of this type alone yields
                // nothing there.
                if (!derivedTypesOnly && string.Compare(currentNodeName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The lookup table is built on first use and cached until Reset clears it,
                    // since the set of derived classes depends on the directory and partition of
                    // the model being read.
                    if (null == this.derivedClasses)
                    {
                        // Build a dictionary mapping XML tag names to domain classes.
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo domainClass = null;
                    if (this.derivedClasses.TryGetValue(currentNodeName, out domainClass) &&
                        domainClass != null)
                    {
                        // The cast assumes every derived serializer in the table derives from this
                        // class; a derived serializer of another type would give null here and
                        // throw on the call.
                        element = (serializationContext.Directory.GetSerializer(domainClass.Id) as NetworkHasFunctionBlocksSerializer).CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return element;

        }

        /// <summary>
        /// Creates an element with the specified partition and initial property values.
        /// </summary>
        /// <param name="serializationContext">Directory, result, and location information.</param>
        /// <param name="reader">XML reader positioned on the element.</param>
        /// <param name="partition">Partition in which to create the instance.</param>
        /// <returns>Created instance.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            string attributeValue = reader.GetAttribute("Id");
            try
            {
                System.Guid id;
                // A missing or empty Id does not fail the load: a fresh Guid is generated and a
                // MissingId message records which value was chosen, so the link still gets a
                // unique identity.
                if (string.IsNullOrEmpty(attributeValue))
                {
                    id = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
                }
                else
                {
                    // A non-empty Id that is not a valid Guid throws FormatException or
                    // OverflowException here; the catches below report it as an invalid property
                    // value and the method returns null, so the caller sees no element for this
                    // tag.
                    id = new Guid(attributeValue);
                }

                // Both role players start as placeholders because the target block is read after
                // the link exists; ReadTargetRolePlayer later sets the function block role, and
                // the network role is not set in this class.
                return new NetworkHasFunctionBlocks(partition,
                    new RoleAssignment[]{
                    RoleAssignment.CreatePlaceholderRoleAssignment(NetworkHasFunctionBlocks.NetworkDomainRoleId),
                    RoleAssignment.CreatePlaceholderRoleAssignment(NetworkHasFunctionBlocks.FunctionBlockDomainRoleId),
                    },
                    new PropertyAssignment[]{
                    new PropertyAssignment(ElementFactory.IdPropertyAssignment, id),
                    });
            }
            catch (ArgumentNullException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), attributeValue);
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), attributeValue);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), attributeValue);
            }
            return null;
        }


        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Tags are compared with the current culture, the same comparison used for the direct
            // tag match in InternalTryCreateInstance.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(NetworkHasFunctionBlocks.DomainClassId).AllDescendants;
            if (derivedClasses != null)
            {
                foreach (DomainClassInfo derivedClass in derivedClasses)
                {
                    // Abstract classes are left out because no instance can be created from their
                    // tag; the moniker table below keeps them, since a moniker only names a link
                    // by id.
                    if (!derivedClass.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);

                        if (derivedSerializer != null)
                        {
                            string tagName = derivedSerializer.XmlTagName;
                            if (!String.IsNullOrEmpty(tagName))
                            {
                                // Add throws if two derived serializers share a tag name, so tag
                                // names among descendants must be distinct.
                                this.derivedClasses.Add(tagName, derivedClass);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the specified element appears to match the serializer's moniker type, create a moniker in the specified partition and return it.
        /// </summary>
        /// <param name="serializationContext">Directory, result, and location information.</param>
        /// <param name="reader">XML reader positioned on the element.</param>
        /// <param name="sourceRolePlayer">The element playing the other role of the relationship.</param>
        /// <param name="relDomainClassId">The id for the relationship type.</param>
        /// <param name="partition">The partition in which to create the moniker.</param>
        /// <returns>Created instance.</returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");
            if (partition == null)
                throw new ArgumentNullException("partition");

            Moniker newElement = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string currentNodeName = reader.LocalName;
                // A moniker with this type's own tag is accepted here whether or not derived types
                // are asked for, unlike the element path.
                if (string.Compare(currentNodeName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    newElement = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    if (null == this.derivedClassMonikers)
                    {
                        // Build a dictionary mapping XML tag names to domain classes.
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo domainClass = null;
                    if (this.derivedClassMonikers.TryGetValue(currentNodeName, out domainClass) &&
                        domainClass != null)
                    {
                        newElement = (serializationContext.Directory.GetSerializer(domainClass.Id) as NetworkHasFunctionBlocksSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return newElement;
        }
 
        /// <summary>
        /// Creates a relationship moniker instance from the moniker attribute of the element.
        /// </summary>
        /// <param name="serializationContext">Directory, result, and location information.</param>
        /// <param name="reader">XML reader positioned on the element.</param>
        /// <param name="sourceRolePlayer">The element playing the other role of the relationship.</param>
        /// <param name="relDomainClassId">The id for the relationship type.</param>
        /// <param name="partition">The partition in which to create the moniker.</param>
        /// <returns>Created moniker, or null if the moniker attribute is missing or invalid.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // ReadAttribute gets the source role player as well, so the helper can resolve the
            // attribute in that element's context.
            string id = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
            // A missing or empty moniker id is reported and no moniker is created; unlike
            // CreateInstance, no Guid is generated here.
            if (string.IsNullOrEmpty(id))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
            }
            else
            {
                try
                {
                    // Parsing and then formatting with "D" makes the key match the form Write and
                    // CalculateQualifiedName produce, so a braced or unhyphenated id in the file
                    // still resolves to the same link.
                    Guid resolvedGuid = new System.Guid(id);
                    // If the guid contained "ugly" format (i.e., no leading and/or trailing brackets, etc.), resolve it to the form ToString returns
                    id = resolvedGuid.ToString("D", CultureInfo.CurrentCulture);

                    // The key pairs the id with the relationship id supplied by the caller and
                    // this link's class id, so the same id under another relationship resolves
                    // separately.
                    Moniker newElement = new Moniker(new MonikerKey(id, relDomainClassId, NetworkHasFunctionBlocks.DomainClassId, partition.Store), partition.Store);
                    newElement.Location = serializationContext.Location;
                    // Line and column are recorded only when the reader tracks them, so later
                    // resolution messages can point to the moniker's place in the file.
                    IXmlLineInfo lineInfo = reader as IXmlLineInfo;
                    if (lineInfo != null)
                    {
                        newElement.Line = lineInfo.LineNumber;
                        newElement.Column = lineInfo.LinePosition;
                    }
                    return newElement;
                }
                catch (FormatException)
                {
                    ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), id);
                }
                catch (OverflowException)
                {
                    ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), id);
                }
            }
            return null;
        }

        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(NetworkHasFunctionBlocks.DomainClassId).AllDescendants;
            if (derivedClasses != null)
            {
                foreach (DomainClassInfo derivedClass in derivedClasses)
                {
                    DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);

                    if (derivedSerializer != null)
                    {
                        string tagName = derivedSerializer.MonikerTagName;
                        if (!String.IsNullOrEmpty(tagName))
                        {
                            this.derivedClassMonikers.Add(tagName, derivedClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write the monikers instead of element for references appearing at the source/target role player.
        /// </summary>
        /// <param name="serializationContext">Directory, result, and location information.</param>
        /// <param name="element">Element.</param>
        /// <param name="writer">XML writer.</param>
        /// <param name="sourceRolePlayer">The element playing the other role of the relationship.</param>
        /// <param name="relSerializer">A relationship serializer determined to handle the type of the specified element.</param>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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

            // The moniker value is the link's Id in "D" form, which is the form
            // CreateMonikerInstance turns parsed ids into.
            string qualifiedValue = this.CalculateQualifiedName(serializationContext.Directory, element);

            // Write element start tag
            writer.WriteStartElement(this.MonikerTagName);

            // Write moniker attribute
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedValue);

            // Write element end tag
            writer.WriteEndElement();
        }


        /// <summary>
        /// Writes an element's content.
        /// </summary>
        /// <param name="serializationContext">Directory, result, and location information.</param>
        /// <param name="element">Element whose content to write.</param>
        /// <param name="writer">XML writer.</param>
        /// <param name="rootElementSettings">XML serialization settings for that root element. Null if ModelElement is not a root element.</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (writer == null)
                throw new ArgumentNullException("writer");

            // Write element's start tag
            if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                // If this is a root element, we have to write out its namespace and declare namespaces of other DSLs.
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(XmlTagName);
            }

            // Output the DSL version.
            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                // ToString(4) writes all four parts of the version, so a version with fewer parts
                // set throws here.
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }

            // Output the 'Id'
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

            base.WritePropertiesAsAttributes(serializationContext, element, writer);

            // Write extensions if necessary
            if (rootElementSettings != null && !serializationContext.Result.Failed)
            {
                // Extensions are written only for a root element, yet Read reads them whenever the
                // element has content.
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }
            // Write container content
            ModelElement target = (element as NetworkHasFunctionBlocks).FunctionBlock;
            // The block is written inside the link element, before the child elements, matching
            // the order Read expects: extensions, target, then other elements.
            serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Write(serializationContext, target, writer);

            // Write child elements
            if (!serializationContext.Result.Failed)
            {
                base.WriteElements(serializationContext, element, writer);
            }

            // Write element's end tag
            writer.WriteEndElement();
        }

        /// <summary>
        /// Calculates the qualified name for an element.
        /// </summary>
        /// <param name="directory">Directory for relationship, ID, DomainClass and property information.</param>
        /// <param name="element">Element.</param>
        /// <returns>String value of qualified name.</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");

            // Only the Id makes the qualified name, so the moniker does not depend on the block's
            // name or on the network.
            return (element as NetworkHasFunctionBlocks).Id.ToString("D", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the value to use for the moniker attribute value. This could specify the type to use for resolving the moniker in scenarios where type is available.
        /// This value defaults to the empty string.
        /// </summary>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");
            // The qualifier is always empty, so monikers carry the bare id and resolution relies
            // on the key's class and relationship ids.
            return string.Empty;
        }
        /// <summary>
        /// Gets a value indicating whether the serializer serializes the 'Id' property inline.
        /// </summary>
        public override bool SerializesId
        {
            // True because Write puts the Id inline as an attribute and CreateInstance reads it
            // back from there.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the serializer serializes the relationship in full form.
        /// </summary>
        public override bool UsesFullForm
        {
            // True because the link is always written as its own element containing the function
            // block, not as a bare reference.
            get { return true; }
        }
    }

    #endregion
}
