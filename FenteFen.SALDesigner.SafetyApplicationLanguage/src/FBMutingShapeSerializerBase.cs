using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Reads and writes FBMutingShape as an "fBMutingShape" element carrying an "Id" Guid
    /// attribute, and writes references to it as "fBMutingShapeMoniker" elements. Tags of
    /// descendant domain classes are dispatched to their own serializers. An instance can be reused
    /// after Reset.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class FBMutingShapeSerializerBase : FunctionBlockShapeSerializer
    {
        #region Fields
        /// <summary>
        /// Both tables map an Xml tag name to a descendant domain class of FBMutingShapeBase. They
        /// stay null until the first tag that is not this class's own. Reset clears them, so they
        /// are rebuilt against the next context's serializer directory.
        /// </summary>
        Dictionary<string, DomainClassInfo> derivedClasses;
        Dictionary<string, DomainClassInfo> derivedClassMonikers;
        #endregion // Fields
        #region Xml serialization
        /// <summary>
        /// Resets the state of the serializer instance so that it can be reused for 
        /// serialization or deserialization of a DSL model without creating a new instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Dropping the cached tables forces a rebuild on next use. Keeping them would carry
            // tag lookups from the previous directory into the next run.
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

        /// <summary>
        /// The tag name of the element representing FBMutingShape in the Xml model file.
        /// </summary>
        public override string XmlTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "fBMutingShape";
            }
        }
        /// <summary>
        /// The tag name of the element representing a moniker for FBMutingShape in the Xml model file.
        /// </summary>
        public override string MonikerTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "fBMutingShapeMoniker";
            }
        }
        /// <summary>
        /// The name of an attribute of the moniker Xml element representing a moniker for FBMutingShape.
        /// </summary>
        public override string MonikerAttributeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "Id";
            }
        }

        /// <summary>
        /// Read a representation of FBMutingShape and its contents from the specified Xml reader. It is assumed that
        /// the current element of the reader is of this exact type, to be precise: the tag name of the element and its
        /// unqualified namespace are the same as those specified by this instance of the serializer.
        /// If the input is a model file, the document tag itself is read before invoking this method, 
        /// so the Xml reader at input would point to a FBMutingShape element, not the model document. 
        /// On successful completion of this method, the reader must be positioned at the end element corresponding to 
        /// the start element. An end element, if present, is skipped.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">The model element being deserialized from input.</param>
        /// <param name="reader">The Xml reader from which the instance of the type FBMutingShape is to be read. This is Xml reader wrapping the block containing the model element.</param>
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
            // Attributes are read first. A failure here is recorded in the context result and
            // stops all child reading below.
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // Child elements are read only if the attributes were read without error and the
            // element is not self-closing. In every case the final Skip below moves past the
            // element.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);

                // Extensions are read at the first child position, before the regular child
                // elements are handed to ReadElements.
                SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    ReadElements(serializationContext, element, reader);
                    // Anything still at an element node after ReadElements was claimed by no
                    // serializer. It is reported and skipped, so the loop always advances and
                    // never spins on the same node.
                    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader); // Report error
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            // Leaves the reader past this element's end tag, as the contract in the summary
            // requires.
            SerializationUtilities.Skip(reader);
        }
        /// <summary>
        /// Read from Xml the representation of all elements that constitute FBMutingShape. This includes ca_stopattr elements,
        /// rl_stopattr elements that are all relationships in which this element is the source role, as well as
        /// any annotation elements that follow in the input.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">The model element being deserialized from input.</param>
        /// <param name="reader">The Xml reader from which the instance of the type FBMutingShape is to be read.</param>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Adds no elements of its own; every child element is read by
            // FunctionBlockShapeSerializer.
            base.ReadElements(serializationContext, element, reader);
        }

        /// <summary>
        /// Checks whether the current element at the input Xml reader represents an instance of the class
        /// FBMutingShapeSerializerBase.FBMutingShapeSerializer or one of its derived classes, and if so create and return the corresponding instance.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The Xml reader from which the instance of the model element is to be read.</param>
        /// <param name="partition">Partition in which the read model element is to be created.</param>
        /// <returns>The model element if the check succeeds; otherwise null.</returns>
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
                // Only an exact tag match creates this type directly. Any other tag is looked up
                // among the derived classes.
                if (string.Compare(elementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The table is built lazily on the first unmatched tag. A file holding only
                    // this exact type therefore never walks the domain class descendants.
                    if (this.derivedClasses == null)
                    {
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo derivedClass = null;
                    // An unknown tag leaves element null, which tells the caller that this
                    // serializer does not handle the element.
                    if (this.derivedClasses.TryGetValue(elementName, out derivedClass) && derivedClass != null)
                    {
                        // The derived class's own serializer creates the instance, so its Id
                        // handling and element type apply instead of this class's.
                        element = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FBMutingShapeSerializerBase).CreateInstance(
                            serializationContext, reader, partition);
                    }
                }
            }
            return element;
        }
        /// <summary>
        /// Create an instance of this class and set persistent properties from Xml attributes of the current element of the Xml reader.
        /// This method is invoked on the most derived serializer class, so any most derived properties are set from attributes.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The Xml reader from which the instance of the model element is to be read.</param>
        /// <param name="partition">Partition in which the read model element is to be created.</param>
        /// <returns>The instance of FBMutingShape.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
            String idValue = reader.GetAttribute("Id" /* MSDSLLOC s2023*/);
            try
            {
                Guid instanceId;
                if (string.IsNullOrEmpty(idValue))
                {
					// A missing Id does not stop the read. A fresh Guid is generated, the error is
					// reported, and the element is still created. Because Write emits element.Id,
					// that new identity only persists once the model is saved.
					instanceId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, instanceId); // Report error
                }
                else
                {
                    // A malformed value ends in one of the catch blocks below. The error is
                    // reported and null is returned, so no element is created.
                    instanceId = new Guid(idValue);
                }
                return new FBMutingShape(partition,
                    new PropertyAssignment(ElementFactory.IdPropertyAssignment, instanceId));
            }
            catch (ArgumentNullException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
                    reader, "Id" /* MSDSLLOC s2024*/, typeof(Guid), idValue);
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
                    reader, "Id" /* MSDSLLOC s2024*/, typeof(Guid), idValue);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
                    reader, "Id" /* MSDSLLOC s2024*/, typeof(Guid), idValue);
            }
            return null;
		}
        /// <summary>
        /// Construct a look-up table for derived classes.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="domainDataDirectory">The data directory to resolve identifiers with.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(FBMutingShapeBase.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClassesLocal = baseClass.AllDescendants;
            // A descendant with no registered serializer or an empty tag name is left out. Its
            // elements then fall through TryCreateInstance, which returns null for them.
            if (derivedClassesLocal != null)
            {
                foreach (DomainClassInfo derivedClass in derivedClassesLocal)
                {
					// Concrete classes only
                    if (!derivedClass.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer elementSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                        if (elementSerializer != null) // Have serializer for known type
                        {
                            string derivedElementTagName = elementSerializer.XmlTagName;
                            if (!string.IsNullOrEmpty(derivedElementTagName))
                            {
                                // Add throws ArgumentException when two concrete descendants share
                                // a tag name, so each derived tag must be unique below
                                // FBMutingShapeBase.
                                this.derivedClasses.Add(derivedElementTagName, derivedClass);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the current element at the input Xml reader represents a moniker to an instance of the class
        /// FBMutingShapeSerializerBase.FBMutingShapeSerializer or one of its derived classes, and if so create and return the corresponding moniker instance.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The Xml reader from which the moniker is to be read.</param>
        /// <param name="sourceRolePlayer">The source role of the incoming relationship of the parent element.</param>
        /// <param name="relDomainClassId">The relationship in which FBMutingShape must play the target role to.</param>
        /// <param name="partition">Partition in which the moniker is to be resolved.</param>
        /// <returns>An instance of FBMutingShape if the check succeeds; otherwise null.</returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, 
            XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
                string elementName  = reader.LocalName;
                if (string.Compare(elementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    if (this.derivedClassMonikers == null)
                    {
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo derivedClass = null;
                    if (this.derivedClassMonikers.TryGetValue(elementName, out derivedClass) && derivedClass != null)
                    {
                        moniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FBMutingShapeSerializerBase).CreateMonikerInstance(
                            serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return moniker;
        }
        /// <summary>
        /// Create a moniker from the input Xml reader. 
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="reader">The Xml reader to read the moniker from.</param>
        /// <param name="sourceRolePlayer">The source role of the incoming relationship of the parent element.</param>
        /// <param name="relDomainClassId">The relationship in which FBMutingShape must play the target role to.</param>
        /// <param name="partition">Partition to resolve the moniker with.</param>
        /// <returns>The corresponding moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, 
            XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
            string idAttribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
            // An absent or empty Id attribute is reported as a missing moniker and yields null, so
            // no reference is created. Since null and empty have already returned, only format and
            // overflow errors remain to be caught below.
            if (string.IsNullOrEmpty(idAttribute))	
            {
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName); // Report error
                return null;
            }
            try
            {
                Guid instanceId = new Guid(idAttribute);
                // The parsed Guid is written back in "D" form so that the moniker key matches the
                // ids that Write and CalculateQualifiedName emit, whatever spelling the file used.
                // A braced, uppercase value of 38 characters becomes 36 lowercase characters: 32
                // hex digits in groups of 8-4-4-4-12, joined by four hyphens.
                idAttribute = instanceId.ToString("D", CultureInfo.CurrentCulture);
                MonikerKey key = new MonikerKey(idAttribute, relDomainClassId, FBMutingShapeBase.DomainClassId, partition.Store);
                Moniker moniker = new Moniker(key, partition.Store);
                moniker.Location = serializationContext.Location;
                // check whether the reader supports line/column reporting
				IXmlLineInfo location = reader as IXmlLineInfo;
                // Only readers that implement IXmlLineInfo supply a position. Otherwise Line and
                // Column stay unset and only the file location is recorded.
                if (location != null)
                {
                    moniker.Line = location.LineNumber;
                    moniker.Column = location.LinePosition;
                }
                return moniker;
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
                    reader, this.MonikerAttributeName, typeof(Guid), idAttribute);
                return null;
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
                    reader, this.MonikerAttributeName, typeof(Guid), idAttribute);
                return null;
            }
        }
        /// <summary>
        /// Construct a monikers look-up table for derived classes.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="domainDataDirectory">The data directory to resolve identifiers with.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(FBMutingShapeBase.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClassesLocal = baseClass.AllDescendants;
            if (derivedClassesLocal != null)
            {
                // Unlike the element table, abstract descendants are kept here too. The same
                // duplicate rule applies, because Add throws on a repeated moniker tag name.
                foreach (DomainClassInfo derivedClass in derivedClassesLocal)
                {
                    DomainClassXmlSerializer elementSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                    if (elementSerializer != null) // Have serializer for known type
                    {
                        string derivedMonikerTagName = elementSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(derivedMonikerTagName))
                        {
                            this.derivedClassMonikers.Add(derivedMonikerTagName, derivedClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the Xml representation of an instance of the class FBMutingShape to its moniker.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">The model element to be represented as moniker.</param>
        /// <param name="writer">The Xml writer to send serialized output to.</param>
        /// <param name="sourceRolePlayer">The source role of the incoming relationship of the parent element.</param>
        /// <param name="relSerializer">The relationship serializer for this model element.</param>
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

            // The qualified name is the element's Guid in "D" form, which CreateMonikerInstance
            // reads back from the same attribute.
            string fullyQualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);

            writer.WriteStartElement(this.MonikerTagName);
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, fullyQualifiedName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write an instance of the type FBMutingShape to the specified Xml writer. This instance should represent a complete
        /// document. The serializer will write it using the canonical tag name for this element type.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">The FBMutingShape instance to be serialized.</param>
        /// <param name="writer">The Xml writer to send serialized output to.</param>
        /// <param name="rootElementSettings">Optional specification of additional top-level settings to write.</param>
        public override void Write(SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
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

            // The target namespace and the domain model namespace declarations are written only
            // when the root settings name a schema target namespace. Otherwise the element is
            // written without a namespace.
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
            // The Id is written in the same 36-character "D" form that CreateInstance parses back.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

            this.WritePropertiesAsAttributes(serializationContext, element, writer);

            // Extensions are written only when root settings are supplied and no error has been
            // recorded so far.
            if (rootElementSettings != null && !serializationContext.Result.Failed)
            {
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }

            // Child elements are skipped after a failure, but the end tag below is still written
            // so the output stays well-formed.
            if (!serializationContext.Result.Failed)
            {
                this.WriteElements(serializationContext, element, writer);
            }

            writer.WriteEndElement();
        }
        /// <summary>
        /// Write Xml representation of all elements that constitute FBMutingShape. This includes ca_stopattr elements,
        /// rl_stopattr elements of which this model element is the source, and any child element instances.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">The FBMutingShape instance to be serialized.</param>
        /// <param name="writer">The Xml writer to send serialized output to.</param>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            // Adds no elements of its own; every child element is written by
            // FunctionBlockShapeSerializer.
            base.WriteElements(serializationContext, element, writer);
        }

        /// <summary>
        /// Calculates a qualifier string for the Id of the element being written.
        /// In other words, the string should identify the element, e.g. the name of its parent or something like that.
        /// </summary>
        /// <param name="directory">The domain directory to resolve identifiers with.</param>
        /// <param name="element">The element to be identified.</param>
        /// <returns>The qualified name string uniquely identifying the model element in its context.</returns>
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
            // This string is also the moniker Id, so it must stay in a form that
            // CreateMonikerInstance can parse.
            return (element as FBMutingShape).Id.ToString("D", CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// This method calculates a qualifier string for the provided model element to describe it in the scope of its parent.
        /// </summary>
        /// <param name="directory">The domain directory serving the current serialization.</param>
        /// <param name="element">The model element to write a moniker for.</param>
        /// <returns>A string unique in the scope of the parent element.</returns>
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
            // An empty qualifier adds no parent context; the Guid alone identifies the element.
            return string.Empty;
        }
        #endregion // Xml serialization
    }
}
