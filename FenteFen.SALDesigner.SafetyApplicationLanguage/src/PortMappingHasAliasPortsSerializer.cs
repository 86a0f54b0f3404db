namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// Serializer for the PortMappingHasAliasPorts relationship
    /// </summary>
    public class PortMappingHasAliasPortsSerializer : DomainRelationshipXmlSerializer
    {
        /// <summary>
        /// Hash table mapping SR element tags to actual derived classes (for reading)
        /// </summary>
        private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;

        /// <summary>
        /// Hash table mapping SR element tags to actual derived classes (for writing)
        /// </summary>
        private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;

        /// <summary>
        /// Constructor for PortMappingHasAliasPortsSerializer
        /// </summary>
        public PortMappingHasAliasPortsSerializer()
            : base()
        {
        }

        /// <summary>
        /// Reset this serializer to its initial state.
        /// </summary>
        public override void Reset()
        {
            // The base state is reset before the local lookup tables are dropped. Both tables are
            // rebuilt on their next use.
            base.Reset();

            // Clean up local cache.
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

        /// <summary>
        /// Gets the XML tag name for the relationship.
        /// </summary>
        public override string XmlTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return @"portMappingHasAliasPorts";
            }
        }

        /// <summary>
        /// Gets the XML tag name for the moniker.
        /// </summary>
        public override string MonikerTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return @"portMappingHasAliasPortsMoniker";
            }
        }

        /// <summary>
        /// Moniker attribute name
        /// </summary>
        public override string MonikerAttributeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return @"Id";
            }
        }

        /// <summary>
        /// Actual deserializer for the PortMappingHasAliasPorts relationship (called by the overriden TryCreateRelationshipInstance when XML tag is recognized
        /// </summary>
        /// <param name="serializationContext"></param>
        /// <param name="element"></param>
        /// <param name="reader"></param>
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

            // Attributes are read first, while the reader is still on the start tag. Moving into
            // child elements first would lose them.
            ReadPropertiesFromAttributes(serializationContext, element, reader);

            // Children are only read if attribute reading did not fail. The closing Skip below
            // still runs, so the reader leaves this element either way.
            if(! serializationContext.Result.Failed)
            {
                if (!reader.IsEmptyElement)
                {
                    // Moves the reader inside the start tag so that extension elements and the
                    // target role player can be read as children.
                    SerializationUtilities.SkipToFirstChild(reader);

                    // extension element(s) on the relationship
                    SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

                    // actual role player for relationship target role (AliasPort)
                    ReadTargetRolePlayer(serializationContext, element, reader);

                    // Loop until failure, end of input or a non-element node such as the closing
                    // tag. Each pass either lets ReadElements consume content or skips one
                    // unexpected element, so the reader always advances and the loop ends.
                    while (! serializationContext.Result.Failed && ! reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        // in case derived class overrode this, give it a chance to read its own stuff.
                        ReadElements(serializationContext, element, reader);

                        // we should get another element once we call ReadElements but if we don't consume it here we'll end up in a loop
                        if (! serializationContext.Result.Failed && ! reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
                        {
                            ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                            SerializationUtilities.Skip(reader);
                        }
                    }
                }
                else
                {
                    // An empty element cannot hold the AliasPort role player, so the link would be
                    // left with only a placeholder target.
                    ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, @"PortMappingHasAliasPorts");
                }
            }

            // SR-specific: consume close tag so caller does not have to worry about that DSL trivia
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Deserializes the target (i.e. embedded role player) for the PortMappingHasAliasPorts relationship - in this
        /// case there are multiple allowable embedded classes (one for each target role) so we need to look up the appropriate serializer, etc.
        /// </summary>
        /// <param name="serializationContext"></param>
        /// <param name="element">ElementLink object representing the PortMappingHasAliasPorts relationship</param>
        /// <param name="reader"></param>
        protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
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
            ModelElement rp = null;

            DomainClassXmlSerializer AliasPortSerializer = serializationContext.Directory.GetSerializer(AliasPortBase.DomainClassId);
            while (! serializationContext.Result.Failed)
            {
                if (reader.EOF || reader.NodeType != System.Xml.XmlNodeType.Element)
                {
                    break;
                }

                rp = AliasPortSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
                if (rp != null)
                {
                    // The link was created with placeholder role assignments, so the AliasPort
                    // role is bound here before the role player's own serializer reads its
                    // content. If no element matches, the role stays a placeholder and a dangling
                    // relationship is reported below.
                    DomainRoleInfo.SetRolePlayer(element as ElementLink, PortMappingHasAliasPorts.AliasPortDomainRoleId, rp);
                    // Look up the serializer by the role player's actual domain class, not
                    // AliasPortBase. A derived alias port then reads its own properties and
                    // children.
                    serializationContext.Directory.GetSerializer(rp.GetDomainClass().Id).Read(serializationContext, rp, reader);
                    // Only one target role player is taken. Any later elements are left for the
                    // loop in Read, which passes them to ReadElements or reports them as
                    // unexpected.
                    break;
                }
                // This element is not an alias port, so it is reported and skipped, and the search
                // goes on with the next sibling.
                ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                SerializationUtilities.Skip(reader);
            }

            if (rp == null)
            {
                ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, @"PortMappingHasAliasPorts");
            }
        }

        /// <summary>
        /// Reads properties of element from its attributes.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">The element.</param>
        /// <param name="reader">The XmlReader which provides the XML to read from.</param>
        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
        {
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
        }

        /// <summary>
        /// Reads any nested elements of PortMappingHasAliasPorts.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">The model element</param>
        /// <param name="reader">The XmlReader which provides the XML to read from.</param>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
        }

        /// <summary>
        /// Attempts to create instance from the xml representation, returns null on failure
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The XmlReader which provides the XML to create the instance from.</param>
        /// <param name="partition">The partition.</param>
        /// <returns>The model element that was created.</returns>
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

            return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
        }

        /// <summary>
        /// Attempts to create derived instance from the xml representation, returns null on failure
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The XmlReader which provides the XML to create the instance from.</param>
        /// <param name="partition">The partition.</param>
        /// <returns>The model element that was created.</returns>
        public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
        {
            // Validate parameters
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
            return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
        }

        /// <summary>
        /// Creates an instance of the element using the tag from the ReaderState.LocalName
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The XmlReader which provides the XML to create the instance from.</param>
        /// <param name="partition">The partition.</param>
        /// <param name="derivedTypesOnly">if set to true, do not attempt to read the parent type.</param>
        /// <returns>The model element that was created</returns>
        private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition, bool derivedTypesOnly)
        {
            ModelElement newElement = null;

            if (! serializationContext.Result.Failed)
            {
                if (! reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    string xmlTagName = reader.LocalName;
                    // The base tag is matched only when derivedTypesOnly is false, so
                    // TryCreateDerivedInstance never creates a plain PortMappingHasAliasPorts.
                    if (!derivedTypesOnly && String.Compare(xmlTagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                    {
                        newElement = this.CreateInstance(serializationContext, reader, partition);
                    }
                    else
                    {
                        // The derived-tag table is built lazily on first use and cleared by Reset.
                        // It is then rebuilt for the next context and partition.
                        if (this.derivedClasses == null)
                        {
                            this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                        }
                        DomainClassInfo derivedClass = null;
                        // An unknown tag is not an error here. The method returns null and leaves
                        // the caller to report or skip the element.
                        if (this.derivedClasses.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
                        {
                            // The serializer registered for the derived class is cast to this type
                            // so its protected CreateInstance can be called. This assumes every
                            // descendant's serializer derives from
                            // PortMappingHasAliasPortsSerializer; otherwise the cast yields null
                            // and the call throws.
                            newElement = (serializationContext.Directory.GetSerializer(derivedClass.Id) as PortMappingHasAliasPortsSerializer).CreateInstance(serializationContext, reader, partition);
                        }
                    }
                }
            }
            return newElement;
        }

        /// <summary>
        /// Creates an instance of PortMappingHasAliasPorts with the given Id.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The XmlReader which provides the XML to create the instance from.</param>
        /// <param name="partition">The partition.</param>
        /// <returns>The element that was created.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
        {
            string idValue = reader.GetAttribute(@"Id");
            try
            {
                // A missing or empty Id gets a fresh Guid so the load can go on. This is reported
                // as a warning-style message rather than a failure. An Id that is present but
                // malformed raises FormatException, which is handled below.
                Guid id = string.IsNullOrEmpty(idValue) ? Guid.NewGuid() : new Guid(idValue);
                if(string.IsNullOrEmpty(idValue))
                {
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
                }
                // Both roles start as placeholders. ReadTargetRolePlayer fills the AliasPort role,
                // and the PortMapping role is expected to be bound by the caller that owns this
                // link.
                return new PortMappingHasAliasPorts(partition, new RoleAssignment[] {RoleAssignment.CreatePlaceholderRoleAssignment(PortMappingHasAliasPorts.PortMappingDomainRoleId),RoleAssignment.CreatePlaceholderRoleAssignment(PortMappingHasAliasPorts.AliasPortDomainRoleId)},new PropertyAssignment[] {new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
            }
            catch (ArgumentNullException)
            {
                // Each parse failure is recorded in the serialization context and the method
                // returns null. No exception leaves this method for a bad Id.
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), idValue);
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), idValue);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), idValue);
            }
            return null;
        }

        /// <summary>
        /// Construct a mapping of xml tag names to domain class info - called by TryCreateInstance when it hits an unexpected tag
        /// </summary>
        /// <param name="serializationContext"></param>
        /// <param name="domainDataDirectory"></param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Tags are keyed with a culture-sensitive comparer, matching the CurrentCulture
            // comparison used against XmlTagName.
            this.derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClasses =
                domainDataDirectory.GetDomainClass(PortMappingHasAliasPorts.DomainClassId).AllDescendants;
            if (derivedClasses != null)
            {
                foreach (DomainClassInfo domainClassInfo in derivedClasses)
                {
                    // Abstract descendants cannot be instantiated, so they get no tag. The moniker
                    // table below keeps them, because a moniker only names a link and does not
                    // create one.
                    if (!domainClassInfo.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
                        if (serializer != null)
                        {
                            string qualifiedName = serializer.XmlTagName;

                            if (!string.IsNullOrEmpty(qualifiedName))
                            {
                                // Dictionary.Add throws ArgumentException if two non-abstract
                                // descendants share a tag name. Tag names must therefore be unique
                                // across the hierarchy.
                                this.derivedClasses.Add(qualifiedName, domainClassInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to create a moniker instance from the xml representation, returns null on failure
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The XmlReader which provides the XML to create the instance from.</param>
        /// <param name="sourceRolePlayer">The source role player</param>
        /// <param name="relDomainClassId">The id of the relationship domain class</param>
        /// <param name="partition">The partition.</param>
        /// <returns></returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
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

            Moniker createdMoniker = null;

            if (! serializationContext.Result.Failed)
            {
                if (! reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    string xmlTagName = reader.LocalName;
                    if (String.Compare(xmlTagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                    {
                        createdMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                    else
                    {
                        if (this.derivedClassMonikers == null)
                        {
                            // This table is separate from derivedClasses, because moniker tags
                            // differ from element tags and abstract classes are included.
                            this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                        }
                        DomainClassInfo derivedClass = null;
                        if (this.derivedClassMonikers.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
                        {
                            createdMoniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as PortMappingHasAliasPortsSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                        }
                    }
                }
            }

            return createdMoniker;
        }

        /// <summary>
        /// Creates a moniker for an instance of PortMappingHasAliasPorts with the given qualified name.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The XmlReader which provides the XML to create the instance from.</param>
        /// <param name="sourceRolePlayer">The source role player</param>
        /// <param name="relDomainClassId">The id of the relationship domain class</param>
        /// <param name="partition">The partition.</param>
        /// <returns>Instance of PortMappingHasAliasPorts</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
        {
            //read the key name corresponding to this target 
            string monikerKey = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
            // A missing Id makes the reference unusable, so it is reported and no moniker is
            // created. Unlike CreateInstance, no Guid is generated here.
            if (string.IsNullOrEmpty(monikerKey))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            try
            {
                Guid monikerKeyGuid = new Guid(monikerKey);
                // Parsing and reformatting as "D" normalizes the key, for example braces or upper
                // case removed. It then matches the form written by CalculateQualifiedName and the
                // moniker resolves against the link's Id.
                monikerKey = monikerKeyGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
                // The moniker is unresolved here; it holds the key, the relationship class and
                // this link class for later resolution in the same store.
                Moniker monikerInstance = new Moniker(new MonikerKey(monikerKey, relDomainClassId, PortMappingHasAliasPorts.DomainClassId, partition.Store), partition.Store);
                monikerInstance.Location = serializationContext.Location;
                // Line and column are recorded only when the reader supplies line info, so
                // resolution errors can point at the source position.
                System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
                if (lineInfo != null)
                {
                    	monikerInstance.Line = lineInfo.LineNumber;
                    	monikerInstance.Column = lineInfo.LinePosition;
                }
                return monikerInstance;
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerKey);
                return null;
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerKey);
                return null;
            }
        }

        /// <summary>
        ///  Construct a mapping of xml tag names to domain class info for monikers - called when we hit an unexpected tag
        /// </summary>
        /// <param name="serializationContext"></param>
        /// <param name="domainDataDirectory"></param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClasses =
                domainDataDirectory.GetDomainClass(PortMappingHasAliasPorts.DomainClassId).AllDescendants;
            if (derivedClasses != null)
            {
                foreach (DomainClassInfo domainClassInfo in derivedClasses)
                {
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
                    if (serializer != null)
                    {
                        string qualifiedName = serializer.MonikerTagName;

                        if (!string.IsNullOrEmpty(qualifiedName))
                        {
                            this.derivedClassMonikers.Add(qualifiedName, domainClassInfo);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Writes a moniker for the given instance of a PortMappingHasAliasPorts.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">The element that moniker should be created.</param>
        /// <param name="writer">The XmlWriter that is used to write to.</param>
        /// <param name="sourceRolePlayer">The source role player</param>
        /// <param name="relSerializer">The serializer for the PortMappingHasAliasPorts</param>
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
            // The moniker value is the link's own Id in "D" format, the same form
            // CreateMonikerInstance normalizes to on reading.
            string monikerValue = this.CalculateQualifiedName(serializationContext.Directory, element);
            writer.WriteStartElement(this.MonikerTagName);
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerValue);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write the specified model element instance.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">The element that should be serialized.</param>
        /// <param name="writer">The XmlWriter that is used to write to.</param>
        /// <param name="rootElementSettings">Settings for SchemaTargetNamespace and version for the root element, always null
        /// when called from outside partner serializers. May be null when serializing unrooted element</param>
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
            // A namespace and its model namespace declarations are written only when this link is
            // the document root and a target namespace is given. Otherwise the element inherits
            // the enclosing namespace.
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
                // Version.ToString(4) throws if the version has fewer than four components, so a
                // root version must define all four parts.
                writer.WriteAttributeString(@"dslVersion", rootElementSettings.Version.ToString(4));
            }
            // The Id is always written, consistent with SerializesId. CreateInstance on reading
            // then restores the same identity.
            writer.WriteAttributeString(@"Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
            WritePropertiesAsAttributes(serializationContext, element, writer);

            // Extensions are written only when rootElementSettings is given, that is for a root
            // element.
            if (rootElementSettings != null && ! serializationContext.Result.Failed)
            {
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }

            // write the role player of the target domain role, AliasPort
            ModelElement TargetRolePlayer = (element as PortMappingHasAliasPorts).AliasPort;
            serializationContext.Directory.GetSerializer(TargetRolePlayer.GetDomainClass().Id).Write(serializationContext, TargetRolePlayer, writer);

            // Extra child elements are written only if writing so far has not failed. The end tag
            // is still written so the XML stays well formed.
            if (! serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes PortMappingHasAliasPorts properties that are serialized as XmlAttribute.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">Model element instance that should be serialized.</param>
        /// <param name="writer">The XmlWriter that is used to write to.</param>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
        {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
        }

        /// <summary>
        /// Writes PortMappingHasAliasPorts properties that are serialized as XmlElements, XmlLists or XmlCDataElements.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">Model element instance that should be serialized.</param>
        /// <param name="writer">The XmlWriter that is used to write to.</param>
        /// <remarks>If the property is not set there will be no xml written.</remarks>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
        }

        /// <summary>
        /// Calculates the qualified name for the given instance of a model element.
        /// </summary>
        /// <param name="directory">The serialization directory.</param>
        /// <param name="element">The element whose qualified name should be calculated.</param>
        /// <returns>Qualified name for the given element.</returns>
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

            // The link is identified by its Guid alone, so references do not depend on names or on
            // the role players.
            return ((ModelElement)(element as PortMappingHasAliasPorts)).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the moniker qualifier that are need for the given instance of a model element.
        /// </summary>
        /// <param name="directory">The serialization directory.</param>
        /// <param name="element">The element whose qualified name qualifier should be retrieved.</param>
        /// <returns>Qualifiers namespace prefix for the given element.</returns>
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

            // An empty qualifier means monikers for this link carry no namespace prefix; the Guid
            // alone is unique.
            return string.Empty;
        }

        /// <summary>
        /// Get if the serializer serializes Id attribute
        /// </summary>
        public override bool SerializesId
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true if the serializer uses its full form even when referencing
        /// an element from an external file.
        /// </summary>
        public override bool UsesFullForm
        {
            get
            {
                // Links are written in full form even when referenced from another file, with
                // their Id and embedded role player.
                return true;
            }
        }


    }
}
