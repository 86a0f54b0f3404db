using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Represents a base class for serializers of instances of 
	/// <see cref="AssociationLink"/>.
	/// </summary>
	public class AssociationLinkSerializer : BinaryLinkShapeSerializer
	{
        /// <summary>
        /// Lazily built map from the XML tag of each concrete descendant of AssociationLink to its
        /// domain class. It is null until a tag other than "associationLink" is read.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Moniker-tag counterpart of derivedClasses. It is built separately, on the first
        /// unrecognised moniker tag.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Derives from BinaryLinkShapeSerializer, which supplies the child element handling used
		/// by Read and Write.
		/// </summary>
		public AssociationLinkSerializer() : base()
		{
		}

		/// <summary>
		/// Resets the serializer.
		/// </summary>
		public override void Reset()
		{
            // Cached tables are cleared so that the next read rebuilds them against the current
            // serializer directory.
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
		}

		/// <summary>
		/// Returns the name of the XML start tag that should be written.
		/// </summary>
		public override string XmlTagName
		{
			// This name is matched case sensitively on read. Files already saved with a different
			// tag will not load as AssociationLink.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "associationLink"; }
		}

		/// <summary>
		/// Returns the name of the XML start tag that should be written when writing a moniker.
		/// </summary>
		public override string MonikerTagName 
		{ 
			// References to a link are written under this tag and accepted only under it or a
			// descendant's moniker tag.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "associationLinkMoniker"; }
		}

		/// <summary>
		/// Returns the attribute name that should be used when writing monikers. 
		/// </summary>
		/// <value>This implementation returns 'Id'.</value>
		public override string MonikerAttributeName
		{ 
			// Must stay the same for writing and reading, or saved references will not resolve.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		/// <summary>
		/// Reads an element of type 'AssociationLink'.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">An empty element that should be hooked up to the store.</param>
		/// <param name="reader">The SerializationReader to read from.</param>
		/// <remarks>
		/// The element was created with <see cref="M:CreateInstance(SerializationContext,XmlReader,Partition)"/>
		/// and needs to be hooked up to the store.
		/// 
		/// Precondition: The reader is positioned on the start element of the element. The
		/// attributes have not been read yet.
		/// 
		/// This method is responsible for reading attributes (for example by calling
		/// <see cref="M:ReadPropertiesFromAttributes(SerializationContext,ModelElement,XmlReader)"/>), 
		/// for reading out nested elements (for example by calling 
		/// <see cref="M:ReadElements(SerializationContext,ModelElement,XmlReader)"/>), 
		/// and for leaving the reader in the correct position on return.
		/// </remarks>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check parameters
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
			#endregion

			// Attributes are read while the reader is still on the start tag. SkipToFirstChild
			// moves it away from there.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// A self-closing link tag has no children or end tag. The final Skip consumes it on
			// its own.
			if (!serializationContext.Result.Failed
				&& !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				// Extension data must come ahead of the regular children in the file.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				while (
					!serializationContext.Result.Failed
					&& !reader.EOF
					&& reader.NodeType == XmlNodeType.Element)
				{
					// This calls BinaryLinkShapeSerializer.ReadElements directly. An override of
					// ReadElements in a class derived from this one is not used by this Read.
					base.ReadElements(serializationContext, element, reader);
					
					if (!serializationContext.Result.Failed
						&& !reader.EOF
						&& reader.NodeType == XmlNodeType.Element)
					{
						// An unrecognised element is reported and skipped. The loop then continues
						// so that later known children are still read.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// read off the end tag of the element
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Tries to create a new element of type AssociationLink.
		/// </summary>
		/// <param name="serializationContext">How much to serialize.</param>
		/// <param name="reader">The SerializationReader to read from.</param>
		/// <param name="partition">The Partition the element should be created in.</param>
		/// <returns>An empty element that needs to be hooked up to the store by Read().</returns>
		/// <remarks>Needs to create an empty instance of the correct type.
		/// It also needs to determine the correct type when type inheritance was used.</remarks>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
            #region Check parameters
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
            #endregion

            ModelElement element = null;

            if (!serializationContext.Result.Failed
                && !reader.EOF
                && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;

                // The comparison is case sensitive. A differently cased tag goes through the
                // derived-class lookup instead.
                if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    // The element is the expected class type.
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The element has a different name. Try to find a derived class with such a name.

                    if (this.derivedClasses == null)
                    {
                        // The table is built once and kept until Reset.
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedDomainClass = null;
                    if (this.derivedClasses.TryGetValue(localName, out derivedDomainClass)
                        && derivedDomainClass != null)
                    {
                        // The serializer registered for the derived link class must inherit from
                        // AssociationLinkSerializer. Its CreateInstance is used so that the
                        // derived type is created.
                        AssociationLinkSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as AssociationLinkSerializer;
                        element = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }

            // Null when the tag matches no known link type or the context has failed, so the
            // caller can try another serializer.
            return element;
		}

		/// <summary>
		/// Creates a new element of type AssociationLink.
		/// </summary>
		/// <param name="serializationContext">How much to serialize.</param>
		/// <param name="reader">The SerializationReader to read from.</param>
		/// <param name="partition">The Partition the element should be created in.</param>
		/// <returns>An empty element that needs to be hooked up to the store by Read().</returns>
		/// <remarks>Needs to create an empty instance of the correct type.
		/// It also needs to determine the correct type when type inheritance was used.
		/// This implementation is only called when the reader is positioned on an
		/// XML start tag with the name <see cref="P:XmlTagName"/> or with
		/// the name that a derived class uses. Typically it should not
		/// be necessary to override this method. Simple cases will be
		/// handled by SerializationUtilities.CreateDefaultInstance.</remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader,
			Partition partition)
		{
			// The 'Id' attribute is mandatory.
			string id = reader.GetAttribute("Id");
			try
			{
				Guid newGuid;
				// A missing Id still produces a link, with a fresh GUID and a warning. No saved
				// reference can name that GUID.
				if (string.IsNullOrEmpty(id))
				{
					// Attribute does not exist or is empty => assign a random GUID instead and log a warning message.
					newGuid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newGuid);
				}
				else
				{
					// Attribute exists => create the element with the specified GUID.
					newGuid = new Guid(id);
				}

			// The link keeps the GUID from the file, so saved monikers with that Id resolve to it.
			return new AssociationLink(
				partition,
				new PropertyAssignment(ElementFactory.IdPropertyAssignment, newGuid)
			);
			}
			catch (ArgumentNullException)
			{
				// Attribute value is null
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (FormatException)
			{
				// Attribute value is empty
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (OverflowException)
			{
				// Guid attribute value has too many characters.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}

			// An exception occurred. 
			return null;
		}

        /// <summary>
        /// Constructs a table that maps XML element start tags to domain class descriptors.
        /// </summary>
        /// <param name="serializationContext">Serialization Context.</param>
        /// <param name="domainDataDirectory">Directory for domain meta information.</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Perform a case sensitive comparison for all of the
            // element names. Ordinal string comparison would also
            // be correct, but much slower.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            // Find all of the element types that inherit (either
            // directly or indirectly) from AssociationLink.
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> subclasses = domainDataDirectory.GetDomainClass(AssociationLink.DomainClassId).AllDescendants;
            if (subclasses != null)
            {
                foreach (DomainClassInfo derivedDomainClass in subclasses)
                {
                    // Abstract descendants cannot be created from XML, so their tags are left out.
                    if (!derivedDomainClass.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
                        if (serializer != null)
                        {
                            string derivedTagName = serializer.XmlTagName;
                            if (!string.IsNullOrEmpty(derivedTagName))
                            {
                                // Dictionary.Add throws ArgumentException if two concrete
                                // descendants share a tag name.
                                this.derivedClasses.Add(derivedTagName, derivedDomainClass);
                            }
                        }
                    }
                    else
                    {
                        // Note: Do not issue warning messages about abstract
                        // classes here as this would otherwise create
                        // unnecessary warning messages for serialization
                        // of classes that use the 'New' menu command.
                    }
                }
            }
        }

		/// <summary>
		/// Tries to create a new moniker of type AssociationLinkMoniker.
		/// </summary>
		/// <param name="serializationContext">How much to serialize.</param>
		/// <param name="reader">The SerializationReader to read from.</param>
		/// <param name="sourceRolePlayer">The ModelElement that the moniker part 
		/// of the relationship that we will build should point to.</param>
		/// <param name="relDomainClassId">The GUID of the model relationship that we will build
		/// will have this moniker as the role player.</param>
		/// <param name="partition">The Partition the moniker should be created in.</param>
		/// <returns>An empty moniker that needs to be hooked up to the store by ReadMoniker().</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext,
			XmlReader reader,
			ModelElement sourceRolePlayer,
			Guid relDomainClassId,
			Partition partition)
		{
			#region Check parameters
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
            #endregion

            Moniker theMoniker = null;

            if (!serializationContext.Result.Failed
                && !reader.EOF
                && reader.NodeType == XmlNodeType.Element)
            {
                string localName = reader.LocalName;

                if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    // The element is the expected class type.
                    theMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // The element has a different name. Try to find a derived class with such a name.

                    if (this.derivedClassMonikers == null)
                    {
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedDomainClass = null;
                    if (this.derivedClassMonikers.TryGetValue(localName, out derivedDomainClass)
                        && derivedDomainClass != null)
                    {
						// The derived serializer must inherit from AssociationLinkSerializer for
						// its CreateMonikerInstance to be called.
						AssociationLinkSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as AssociationLinkSerializer;
						theMoniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }

            return theMoniker;
        }

		/// <summary>
		/// Creates a new moniker of type AssociationLinkMoniker.
		/// </summary>
		/// <param name="serializationContext">How much to serialize and where to report failures.</param>
		/// <param name="reader">The SerializationReader to read from.</param>
		/// <param name="sourceRolePlayer">The ModelElement that should be moniker part 
		/// of the relationship that we will build.</param>
		/// <param name="relDomainClassId">The GUID of the model relationship that we will build
		/// will have this moniker as the role player.</param>
		/// <param name="partition">The Partition the moniker should be created in.</param>
		/// <returns>An empty moniker that needs to be hooked up to the store by ReadMoniker().</returns>
		/// <remarks>Needs to create an initialized moniker of the correct type.
		/// It also needs to determine the correct type when type inheritance was used.</remarks>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext,
			XmlReader reader,
			ModelElement sourceRolePlayer,
			Guid relDomainClassId,
			Partition partition)
		{
            string qualifier = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An empty Id is reported and gives null, leaving that end of the relationship unset.
			if (string.IsNullOrEmpty(qualifier))
			{
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			// Create moniker
			try
			{
                // Normalising to "D" form makes references written in other GUID formats, such as
                // braces or upper case, match the form CalculateQualifiedName writes.
                Guid id = new Guid(qualifier);
                qualifier = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key always names AssociationLink as the target class, even when a derived
				// serializer builds the moniker.
				Moniker newMoniker = new Moniker(new MonikerKey(qualifier, relDomainClassId, AssociationLink.DomainClassId, partition.Store), 
					partition.Store);
				newMoniker.Location = serializationContext.Location;
				// The line and column let a moniker that fails to resolve be reported at its place
				// in the file.
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					newMoniker.Line = lineInfo.LineNumber;
					newMoniker.Column = lineInfo.LinePosition;
				}
				return newMoniker;
			}
			catch (FormatException)
			{
				// Attribute value is empty
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), qualifier);
				return null;
			}
			catch (OverflowException)
			{
				// Guid attribute value has too many characters.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), qualifier);
				return null;
			}

		}

        /// <summary>
        /// Constructs a table that maps XML element start tags to domain class descriptors.
        /// </summary>
        /// <param name="serializationContext">Serialization Context.</param>
        /// <param name="domainDataDirectory">Directory for domain meta information.</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Perform a case sensitive comparison for all of the
            // element names. Ordinal string comparison would also
            // be correct, but much slower.
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            // Find all of the element types that inherit (either
            // directly or indirectly) from AssociationLink.
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> subclasses = domainDataDirectory.GetDomainClass(AssociationLink.DomainClassId).AllDescendants;
            if (subclasses != null)
            {
                foreach (DomainClassInfo derivedDomainClass in subclasses)
                {
                    // Abstract descendants are kept here too, unlike in the element table. Add
                    // throws ArgumentException on a duplicate moniker tag.
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
                    if (serializer != null)
                    {
                        string derivedTagName = serializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(derivedTagName))
                        {
                            this.derivedClassMonikers.Add(derivedTagName, derivedDomainClass);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Writes a AssociationLinkMoniker.
		/// </summary>
		/// <param name="serializationContext">How much to serialize.</param>
		/// <param name="element">The ModelElement to be written.</param>
		/// <param name="writer">Where to write to.</param>
		/// <param name="sourceRolePlayer">The other end of the link.</param>
		/// <param name="relSerializer">The relationship serializer.</param>
		/// <remarks>Precondition: Write actions need to have been performed.
		/// This method is responsible for writing the attributes and elements
		/// for the current element, and for leaving the writer in the
		/// correct position.</remarks>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, 
			ModelElement sourceRolePlayer, 
			DomainRelationshipXmlSerializer relSerializer)
		{
			#region Check parameters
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
			#endregion

            // The moniker text is the link's GUID in "D" form, the same form that reading
            // normalises to.
            string qualifier = this.CalculateQualifiedName(serializationContext.Directory, element);

			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifier);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes a AssociationLink.
		/// </summary>
		/// <param name="serializationContext">How much to serialize.</param>
		/// <param name="element">The ModelElement to be written.</param>
		/// <param name="writer">Where to write to.</param>
		/// <param name="rootElementSettings">The RootElementSettings for the root
		/// element. This is only set if the element being written is the root
		/// element of an XML instance document. A custom serializer may choose to
		/// not serialize things that will be contributed by the extended serializer.
		/// </param>
		/// <remarks>Precondition: Write actions need to have been performed.
		/// This method is responsible for writing the attributes and elements
		/// for the current element, and for leaving the writer in the
		/// correct position.</remarks>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer,
			RootElementSettings rootElementSettings)
		{
			#region Check parameters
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
			#endregion

            // Namespace declarations are written only when the link is the document root.
            if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(this.XmlTagName);
            }

            // write out version data on the root element
            if (rootElementSettings != null && rootElementSettings.Version != null)
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// The Id attribute is always written, because CreateInstance and saved references
			// depend on it.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
		
			// Extensions are written only for the root element.
			if (rootElementSettings != null
				&& !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			if (!serializationContext.Result.Failed)
			{
				// This calls BinaryLinkShapeSerializer.WriteElements directly, so WriteElements
				// overrides in derived serializers are not used here. On failure, children are
				// left out, but the end element is still written.
				base.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculates the qualified name for an instance of AssociationLink.
		/// </summary>
		/// <param name="directory">The DomainXmlSerializerDirectory.</param>
		/// <param name="element">The target element.</param>
		/// <returns>The qualifier.</returns>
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

			// element must be an AssociationLink. The "D" text matches what CreateMonikerInstance
			// normalises to.
			return (element as AssociationLink).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Returns the XML fragment for specifying the element that should
		/// be returned as a root element when creating a monoker pointing to the passed in element.
		/// </summary>
		/// <param name="directory">The DomainXmlSerializerDirectory.</param>
		/// <param name="element">The target element.</param>
		/// <returns>The XML fragment.</returns>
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

            // An empty qualifier means the GUID alone identifies the link in a moniker.
            return string.Empty;
		}

	}

}
