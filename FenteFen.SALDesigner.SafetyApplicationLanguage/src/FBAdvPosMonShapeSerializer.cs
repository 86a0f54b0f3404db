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
	/// Represents the base class for all serializers of instances of 
	/// <see cref="FBAdvPosMonShapeBase"/> or its subclasses (with the exception
	/// of classes that are both custom and abstract).
	/// </summary>
	public abstract class FBAdvPosMonShapeSerializerBase : FunctionBlockShapeSerializer
	{
        /// <summary>
        /// Built on first use and then reused. Maps the XML tag name of each concrete descendant of
        /// FBAdvPosMonShapeBase to its domain class, so TryCreateInstance can accept derived
        /// elements. Stays null until a tag other than XmlTagName is read.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Same kind of lookup as derivedClasses, keyed by moniker tag name. It is built separately
        /// because moniker tags differ from element tags.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Constructor of the serializer.
		/// </summary>
		protected FBAdvPosMonShapeSerializerBase() : base()
		{
		}

		/// <summary>
		/// Resets the serializer.
		/// </summary>
		public override void Reset()
		{
            // Both tables are dropped so that the next read rebuilds them from the current
            // serializer directory. A table built for one directory is never reused for another.
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
		}


		/// <summary>
		/// Returns the name of the XML start tag that should be written.
		/// </summary>
		public override string XmlTagName
		{
			// On read, this name is compared case sensitively with the tag in the file. Changing
			// its text or casing means files already saved under the old tag no longer load as
			// this type.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBAdvPosMonShape"; }
		}

		/// <summary>
		/// Returns the name of the XML start tag that should be written when writing a moniker.
		/// </summary>
		public override string MonikerTagName 
		{ 
			// Every reference to a shape is written under this tag. TryCreateMonikerInstance only
			// accepts this tag or the moniker tag of a descendant.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBAdvPosMonShapeMoniker"; }
		}

		/// <summary>
		/// Returns the attribute name that should be used when writing monikers. 
		/// </summary>
		/// <value>This implementation returns 'Id'.</value>
		public override string MonikerAttributeName
		{ 
			// Moniker text goes into this attribute when writing and is read from it when loading.
			// Both sides must use the same name or references will not resolve.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		/// <summary>
		/// Reads an element of type 'FBAdvPosMonShape'.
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

			// Attributes must be read first. The reader only exposes them while it sits on the
			// start tag, and SkipToFirstChild moves it off that tag.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// A self-closing tag has no children and no end tag. Skipping to a first child from
			// there would move into the following sibling's content.
			if (!serializationContext.Result.Failed
				&& !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				// Extension data is read before the loop, so in the file it must come ahead of the
				// regular child elements.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// ReadElements consumes the children it recognises. The loop ends on the parent's
				// end tag, at end of file, or once the context is marked failed.
				while (
					!serializationContext.Result.Failed
					&& !reader.EOF
					&& reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					
					if (!serializationContext.Result.Failed
						&& !reader.EOF
						&& reader.NodeType == XmlNodeType.Element)
					{
						// Anything still on an element at this point was not recognised. It is
						// reported and skipped, and the loop goes round again so that known
						// children after it are still read.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// read off the end tag of the element
			SerializationUtilities.Skip(reader);
		}
        
        /// <summary>
        /// Reads all elements whose parent is an instance of type 'FBAdvPosMonShape' or whose
        /// parent is derived from 'FBAdvPosMonShape'.
        /// </summary>
        /// <param name="serializationContext">The serialization context.</param>
        /// <param name="element">An empty element that should be hooked up to the store.</param>
        /// <param name="reader">The SerializationReader to read from.</param>
        /// <remarks>
        /// Precondition: The reader is positioned on the first child of the specified element. If the element
        /// has no children, the reader is positioned on the end element of the parent element. If the element
        /// has a content property, the reader is positioned on the child node that contains the
        /// XML serialization for it.
        /// 
        /// This method is responsible for reading child elements and for leaving the reader in the correct position
        /// on return.
        /// 
        /// The parent of the current element is an instance of 'FBAdvPosMonShape' or derived from 'FBAdvPosMonShape'
        /// </remarks>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // This class adds no child elements of its own. Every child comes from the
            // FunctionBlockShapeSerializer logic.
            base.ReadElements(serializationContext, element, reader);
        }

        /// <summary>
        /// Tries to create a new element of type FBAdvPosMonShape.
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

                // The comparison is case sensitive, so "FBAdvPosMonShape" does not match
                // "fBAdvPosMonShape" and falls through to the derived-class lookup.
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
                        // The table is built once, on the first unrecognised tag, and then kept
                        // until Reset.
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedDomainClass = null;
                    if (this.derivedClasses.TryGetValue(localName, out derivedDomainClass)
                        && derivedDomainClass != null)
                    {
                        // The serializer registered for the derived class must inherit from
                        // FBAdvPosMonShapeSerializerBase. Its own CreateInstance is called so that
                        // the object is created with the derived type.
                        FBAdvPosMonShapeSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as FBAdvPosMonShapeSerializerBase;
                        element = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }

            // The result is null when the tag matches neither this class nor any descendant, or
            // when the context has already failed. The caller can then offer the element to
            // another serializer.
            return element;
        }

        /// <summary>
        /// Creates a new element of type FBAdvPosMonShape.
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
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // The 'Id' attribute is mandatory.
            string id = reader.GetAttribute("Id");
            try
            {
                Guid newGuid;
                // When the Id is missing, the element is still created with a fresh GUID and a
                // warning is logged. Nothing in the file carries that new GUID, so saved
                // references cannot point at this element.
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

                // Creating the element with the file's GUID keeps the link to saved monikers.
                // Those monikers hold the same Id text.
                return new FBAdvPosMonShape(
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
            // directly or indirectly) from FBAdvPosMonShape.
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> subclasses = domainDataDirectory.GetDomainClass(FBAdvPosMonShapeBase.DomainClassId).AllDescendants;
            if (subclasses != null)
            {
                foreach (DomainClassInfo derivedDomainClass in subclasses)
                {
                    // Abstract descendants cannot be instantiated from XML, so their tags are left
                    // out of the table.
                    if (!derivedDomainClass.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
                        if (serializer != null)
                        {
                            string derivedTagName = serializer.XmlTagName;
                            if (!string.IsNullOrEmpty(derivedTagName))
                            {
                                // Dictionary.Add throws ArgumentException when two concrete
                                // descendants report the same XML tag name.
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
		/// Tries to create a new moniker of type FBAdvPosMonShapeMoniker.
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
                        // Same lazy build as the element table, cleared by Reset.
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedDomainClass = null;
                    if (this.derivedClassMonikers.TryGetValue(localName, out derivedDomainClass)
                        && derivedDomainClass != null)
                    {
						// As with elements, the derived serializer must inherit from this base so
						// that its CreateMonikerInstance is the one used.
						FBAdvPosMonShapeSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as FBAdvPosMonShapeSerializerBase;
						theMoniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }

            return theMoniker;
        }

		/// <summary>
		/// Creates a new moniker of type FBAdvPosMonShapeMoniker.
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
            // The qualifier is the raw Id text of the referenced shape, taken from the
            // MonikerAttributeName attribute.
            string qualifier = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A missing or empty Id is reported and yields null. The relationship being read then
			// has no moniker for this end.
			if (string.IsNullOrEmpty(qualifier))
			{
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			// Create moniker
			try
			{
                // The text is parsed and re-emitted in "D" form so that it matches what
                // CalculateQualifiedName writes, whatever form the file used. For example,
                // "{3F2504E0-4F89-11D3-9A0C-0305E82C3301}" becomes
                // "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
                Guid id = new Guid(qualifier);
                qualifier = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key always names FBAdvPosMonShapeBase as the target class, even when a
				// derived serializer builds the moniker.
				Moniker newMoniker = new Moniker(new MonikerKey(qualifier, relDomainClassId, FBAdvPosMonShapeBase.DomainClassId, partition.Store), 
					partition.Store);
				newMoniker.Location = serializationContext.Location;
				// Position data is attached when the reader can supply it, so that a moniker which
				// later fails to resolve can be reported at its place in the file.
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
				// Malformed GUID text is reported against the attribute and yields null. No
				// exception leaves this method for these formats.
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
            // directly or indirectly) from FBAdvPosMonShape.
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> subclasses = domainDataDirectory.GetDomainClass(FBAdvPosMonShapeBase.DomainClassId).AllDescendants;
            if (subclasses != null)
            {
                foreach (DomainClassInfo derivedDomainClass in subclasses)
                {
                    // Unlike the element table, this one keeps abstract descendants as well,
                    // provided they have a serializer with a moniker tag. Add throws
                    // ArgumentException on a duplicate moniker tag.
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
		/// Writes a FBAdvPosMonShapeMoniker.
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

            // Writes the shape's GUID in "D" form. That is the same text CreateMonikerInstance
            // normalises to on read, so written references resolve on load.
            string qualifier = this.CalculateQualifiedName(serializationContext.Directory, element);

			// sourceRolePlayer and relSerializer are only checked for null and play no part in the
			// output.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifier);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes a FBAdvPosMonShape.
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

            // The schema namespace and the domain model namespace declarations are written only
            // when this shape is the document root.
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

			// Id is always written, even when it is not root, because CreateInstance and the
			// monikers rely on it.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
		
			// Extensions are written only for the root element, which mirrors what Read expects at
			// the start of the children.
			if (rootElementSettings != null
				&& !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// On failure, child elements are left out, but the end element is still written so
			// that the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the elements for a FBAdvPosMonShape.
		/// </summary>
		/// <param name="serializationContext">How much to serialize.</param>
		/// <param name="element">The ModelElement to be written.</param>
		/// <param name="writer">Where to write to.</param>
		/// <remarks>Precondition: Write actions need to have been performed.
		/// This method is responsible for writing the elements
		/// for the current element, and for leaving the writer in the
		/// correct position.</remarks>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Calculates the qualified name for an instance of FBAdvPosMonShape.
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

			// element must be an FBAdvPosMonShape. The "D" form here is the form that moniker
			// reading normalises to.
			return (element as FBAdvPosMonShape).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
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

            // An empty qualifier means the GUID alone is the moniker text, with no enclosing root
            // fragment.
            return string.Empty;
		}

	}

	/// <summary>
	/// Represents a base class for serializers of instances of 
	/// <see cref="FBAdvPosMonShape"/>.
	/// </summary>
	public class FBAdvPosMonShapeSerializer : FBAdvPosMonShapeSerializerBase
	{
		/// <summary>
		/// Constructor of the serializer.
		/// </summary>
		public FBAdvPosMonShapeSerializer() : base()
		{
		}        
	}
}
