using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Base class for a generated, abstract serializer for FBMonShape. Do not add, modify, or delete methods in this class.
    /// </summary>
    public abstract class FBMonShapeSerializerBase : FunctionBlockShapeSerializer
    {
        #region State
        private Dictionary<string, DomainClassInfo> derivedClasses;
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;
        #endregion // State
        #region Construction
        /// <summary>
        /// Creates an instance.
        /// </summary>
        protected FBMonShapeSerializerBase()
        {
        }

        /// <summary>
        /// Initializes instance state to a default. Called before deserialization on a reused serializer.
        /// </summary>
        public override void Reset()
        {
            // The cached tag tables are dropped, so the next lookup rebuilds them from that
            // partition's domain data directory.
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }
        #endregion // Construction
        #region Serialization
		/// <summary>
		/// The local name of the XML element to read and write.
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "fBMonShape"; }
		}

		/// <summary>
		/// The local name of the XML moniker element to read and write.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "fBMonShapeMoniker"; }
		}

		/// <summary>
		/// The name of the XML attribute holding the moniker value.
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}

		/// <summary>
		/// Initializes the specified ModelElement with information from the provided XmlReader.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="element">ModelElement.</param>
		/// <param name="reader">XmlReader.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (reader == null) throw new ArgumentNullException("reader");

			// Attributes are read first. If they fail, the children are skipped without being
			// parsed.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// A self-closing element has no children to read. After a failure, nothing more is
			// read beyond the final Skip.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				#region Read Elements
				// ReadExtensions comes before ReadElements, so extension elements are only looked
				// for at the start of the children.
				SerializationUtilities.SkipToFirstChild(reader);

				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// Each pass either consumes children in ReadElements or reports and skips one
				// unrecognized element. The reader therefore always moves forward, and the loop
				// ends at the end tag or at the first failure.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);

					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
				#endregion
			}
			// Skip runs even when the element is self-closing or reading failed. This leaves the
			// reader past this element's end tag, so the caller's loop lines up with the next
			// sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads and validates domain class elements from the provided XmlReader.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="element">ModelElement.</param>
		/// <param name="reader">XmlReader.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

        /// <summary>
        /// Create an instance of the type specified by the name of the reader's current element, if supported by this serializer.
        /// </summary>
        /// <param name="serializationContext">Information allowing encapsulation of warnings or errors that occur during serialization.</param>
        /// <param name="reader">The XmlReader.</param>
        /// <param name="partition">The Partition.</param>
        /// <returns>A ModelElement, or null if the reader's current XML fragment cannot be handled by this serializer.</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            if (reader == null) throw new ArgumentNullException("reader");
            if (partition == null) throw new ArgumentNullException("partition");

            ModelElement element = null;
            if (!(serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element))
            {
                string elementName = reader.LocalName;
                // The tag comparison is case-sensitive. "FBMonShape" does not match "fBMonShape".
                if (string.Compare(elementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The table is built on the first tag that is not this class's own tag. It is
                    // then reused until Reset clears it.
                    if (this.derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    DomainClassInfo derivedClassInfo = null;
                    // An unknown tag leaves element null, which tells the caller this serializer
                    // cannot handle the fragment.
                    if (this.derivedClasses.TryGetValue(elementName, out derivedClassInfo) && derivedClassInfo != null)
                    {
                        // The derived class's own serializer creates the instance, so the concrete
                        // shape type matches the tag that was read.
                        element = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBMonShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// Creates an instance on the provided Partition.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader.</param>
        /// <param name="partition">Partition.</param>
        /// <returns>ModelElement.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
			string idString = reader.GetAttribute("Id");
            try
            {
                Guid id;
				// A missing Id still lets the shape load, under a new identity with a warning.
				// That Guid is unrelated to any moniker in the file.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
                	// A malformed Id makes the Guid constructor throw. The catches below report
                	// the text, and the method returns null instead of an element.
                	id = new Guid(idString);
				}
				return new FBMonShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
            }
				catch (ArgumentNullException)
            {
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
            }
				catch (FormatException)
            {
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
            }
				catch (OverflowException)
            {
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
            return null;
        }

        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            // The tables are keyed from FBMonShapeBase descendants, so they only cover classes
            // derived from it.
            ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBMonShapeBase.DomainClassId).AllDescendants;
            if (descendants != null)
            {
                foreach (DomainClassInfo derivedClass in descendants)
                {
                    // Only concrete descendants get an entry, because an element tag has to
                    // produce an instance. The moniker table below keeps abstract descendants too,
                    // since a reference element needs no instance.
                    if (!derivedClass.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                        if (derivedClassSerializer != null)
                        {
                            string derivedClassTagName = derivedClassSerializer.XmlTagName;
                            if (!string.IsNullOrEmpty(derivedClassTagName))
                            {
                                // Dictionary.Add throws ArgumentException if two descendants
                                // report the same tag name, compared under the current culture.
                                derivedClasses.Add(derivedClassTagName, derivedClass);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create an instance of the type specified by the name of the reader's current element, if supported by this serializer.
        /// </summary>
        /// <param name="serializationContext">Information allowing encapsulation of warnings or errors that occur during serialization.</param>
        /// <param name="reader">The XmlReader.</param>
        /// <param name="sourceRolePlayer">The first source.</param>
        /// <param name="relDomainClassId">The DomainRelationshipInfo which relationship the new moniker is a source of</param>
        /// <param name="partition">The Partition.</param>
        /// <returns>A ModelElement, or null if the reader's current XML fragment cannot be handled by this serializer.</returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            if (serializationContext == null) throw new ArgumentNullException("serializationContext");
            if (reader == null) throw new ArgumentNullException("reader");
            if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
            if (partition == null) throw new ArgumentNullException("partition");

            Moniker moniker = null;
            if (!(serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element))
            {
                string elementName = reader.LocalName;
                // Only this class's own moniker tag is handled directly. Derived moniker tags go
                // to their serializers through the table.
                if (string.Compare(elementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // This is built lazily like the element table and cleared by Reset. Duplicate
                    // moniker tag names make Add throw.
                    if (this.derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    DomainClassInfo derivedClassInfo = null;
                    if (this.derivedClassMonikers.TryGetValue(elementName, out derivedClassInfo) && derivedClassInfo != null)
                    {
                        moniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBMonShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return moniker;
        }

        /// <summary>
        /// Create an instance of the current element.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="reader">XmlReader.</param>
        /// <param name="sourceRolePlayer">ModelElement playing SourceRole.</param>
        /// <param name="relDomainClassId">Domain relationship for moniker.</param>
        /// <param name="partition">Partition.</param>
        /// <returns>Moniker to ModelElement.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // An empty attribute is treated the same as a missing one. The reference is reported
            // and yields no moniker.
            string elementMonikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
            if (string.IsNullOrEmpty(elementMonikerString))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }
            try
            {
                Guid guid = new Guid(elementMonikerString);
                // The parsed Guid is rewritten in "D" form, so the key is built from the same
                // string that CalculateQualifiedName and Write emit, whatever spelling the file
                // used. For example, "{0A1B2C3D-...}" in braces and upper case becomes lowercase
                // hex in 8-4-4-4-12 groups with no braces.
                elementMonikerString = guid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
                // This moniker is not bound to an element here. It only records the Id text, the
                // relationship and the FBMonShape class, so a later match is by this exact string.
                MonikerKey monikerKey = new MonikerKey(elementMonikerString, relDomainClassId, FBMonShapeBase.DomainClassId, partition.Store);
                Moniker elementMoniker = new Moniker(monikerKey, partition.Store);
                elementMoniker.Location = serializationContext.Location;
                // Line and column are recorded only when the reader exposes IXmlLineInfo.
                // Otherwise they keep their defaults.
                IXmlLineInfo monikerWithInnerTextInfo = reader as IXmlLineInfo;    // reader could be an XmlValidatingReader
                if (monikerWithInnerTextInfo != null)
                {
                    elementMoniker.Line = monikerWithInnerTextInfo.LineNumber;
                    elementMoniker.Column = monikerWithInnerTextInfo.LinePosition;
                }
                return elementMoniker;
            }
            catch (FormatException)
            {
                // The original attribute text is reported, since the reformatting above never ran.
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), elementMonikerString);
                return null;
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), elementMonikerString);
                return null;
            }
        }

        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBMonShapeBase.DomainClassId).AllDescendants;
            if (descendants != null)
            {
                foreach (DomainClassInfo derivedClass in descendants)
                {
                    DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                    if (derivedClassSerializer != null)
                    {
                        string derivedClassTagName = derivedClassSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(derivedClassTagName))
                        {
                            derivedClassMonikers.Add(derivedClassTagName, derivedClass);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Write an XML representation of a source moniker for an xml relationship element
		/// </summary>
		/// <param name="serializationContext">Information allowing encapsulation of warnings or errors that occur during serialization.</param>
		/// <param name="element">The ModelElement to serialize.</param>
		/// <param name="writer">The XmlWriter.</param>
		/// <param name="sourceRolePlayer">The first source.</param>
		/// <param name="relSerializer">The relationship serializer asking for the XML tag name</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (writer == null) throw new ArgumentNullException("writer");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");

			string elementMonikerString = CalculateQualifiedName(serializationContext.Directory, element);

			// The reference is an empty element holding only the Id, for example
			// <fBMonShapeMoniker Id="..."/>.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, elementMonikerString);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes an instance and its contained elements and attributes to the XmlWriter.
		/// </summary>
		/// <param name="serializationContext">Information allowing encapsulation of warnings or errors that occur during serialization.</param>
		/// <param name="element">The ModelElement to serialize.</param>
		/// <param name="writer">The XmlWriter.</param>
		/// <param name="rootElementSettings">Information about how the model element is being serialized (XML root, part of a document fragment,
		/// or part of an existing document).</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (writer == null) throw new ArgumentNullException("writer");

			// <fBMonShape ... >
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
			// The Id goes out in "D" form. This is the same string CalculateQualifiedName returns,
			// so monikers written by WriteMoniker match the element on reload.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are given. A fragment written with
			// null settings carries none.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write elements excluding "extension element" domain elements.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			// </fBMonShape>
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write domain class property, role and element properties as elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element whose properties are to be serialized.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

        /// <summary>
        /// Determines and sets the moniker qualifier attribute of the instance element.
        /// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement.</param>
		/// <returns>The element's qualified name.</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
			if (directory == null) throw new ArgumentNullException("directory");
			if (element == null) throw new ArgumentNullException("element");

			// The element must be an FBMonShape or a subclass of it, or the cast yields null. The
			// result is the bare Guid with no qualifier, which matches GetMonikerQualifier
			// returning empty.
			return (element as FBMonShape).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Gets the given element's moniker qualifier.
        /// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement.</param>
		/// <returns>The element's moniker qualifier.</returns>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
			if (directory == null) throw new ArgumentNullException("directory");
			if (element == null) throw new ArgumentNullException("element");

            // No qualifier is added, so the Id alone identifies the shape in monikers.
            return string.Empty;
        }
		#endregion
	}
}
