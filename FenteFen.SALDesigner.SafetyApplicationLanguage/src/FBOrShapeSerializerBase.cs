namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

	#endregion // Using directives

	#region FBOrShapeSerializerBase class

	/// <summary>
	/// Serializer for domain class FBOrShape.
	/// Parent class for FBOrShapeSerializer.
	/// </summary>
	public abstract class FBOrShapeSerializerBase : FunctionBlockShapeSerializer
	{
		#region Fields

		/// <summary>
		/// Maps the XML tag name of each concrete descendant class to its class info, for tags this
		/// serializer does not own itself. Null means not built yet; it is filled on first need and
		/// cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the moniker tag name of each descendant class, abstract ones included, to its class
		/// info. Null means not built yet; like the element table it is rebuilt after Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion // Fields

		#region Constructor: FBOrShapeSerializerBase()

		protected FBOrShapeSerializerBase()
		{
		}
		#endregion // Constructor: FBOrShapeSerializerBase()

		#region Reset

		/// <summary>
		/// Clears our lookup tables to reclaim memory.
		/// </summary>
		public override void Reset()
		{
			// Base state is cleared first; nulling both tables makes the next lookup rebuild them
			// from the directory in use at that time.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion //Reset

		#region XmlTagName getter

		/// <summary>
		/// Gets the tag name to use when writing an element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Must match the tag that TryCreateInstance compares against, or saved shapes of
				// this class will not be recognized on load.
				return "fBOrShape";
			}
		}
		#endregion // XmlTagName getter

		#region MonikerTagName and MonikerAttributeName getters

		/// <summary>
		/// Gets the moniker tag name to use when writing an element.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Tag of the reference element written by WriteMoniker; TryCreateMonikerInstance
				// handles it directly only when the local name matches exactly.
				return "fBOrShapeMoniker";
			}
		}
		/// <summary>
		/// Gets the moniker attribute name to use when writing an element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// The same attribute name Write uses for the element Id, so a moniker value and
				// the shape it points to share one Guid string.
				return "Id";
			}
		}
		#endregion // MonikerTagName and MonikerAttributeName getters

		#region Read

		/// <summary>
		/// Reads an element from the given XmlReader
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory model element to read into.</param>
		/// <param name="reader">XmlReader to read serialized input from.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/><br/><paramref name="element"/> is <see langword="null"/><br/><paramref name="reader"/> is <see langword="null"/></exception>
		/// <exception cref="InvalidOperationException"><paramref name="element"/> is not handled by this serializer.</exception>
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

			// Read attributes
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Properties are read while the reader is still on the start tag, because the
			// attributes can no longer be reached once SkipToFirstChild runs. An empty element has
			// no children, so only the final Skip is needed.
			if (!serializationContext.Result.Failed &&
				!reader.IsEmptyElement)
			{
				// The attributes in the xml are actually stored in child elements of the
				// element being deserialized. So here we move the reader to the first child of this
				// element, if there are any.
				// After we have processed all of the children, the call to Skip (at the very end of this method)
				// will move the reader past the end of this element's tag.
				SerializationUtilities.SkipToFirstChild(reader);

				// DomainPropertyXmlSerializers
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// Loop through the child elements, selecting the appropriate serializer to
				// read each child element into the object graph.
				while (!serializationContext.Result.Failed &&
					!reader.EOF &&
					reader.NodeType == XmlNodeType.Element)
				{
					// Each pass is expected to consume one child element; if it did not, the check
					// below skips that element so the loop cannot spin on the same node.
					this.ReadElements(serializationContext, element, reader);
					// If we haven't moved past the end of the element's tags, then this element
					// was not read properly, and we just skip this element and read any child elements serialized
					// as XmlElements. Since we don't write out any elements other than children
					// of the root element, we use this as a means of forward-compatibility.
					if (!serializationContext.Result.Failed &&
						!reader.EOF &&
						reader.NodeType == XmlNodeType.Element)
					{
						// Reported as a message rather than thrown, so one unknown child does not
						// stop the rest of the file from loading.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Runs on every path, including a failed context, so the caller always finds the
			// reader past this element's end tag.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// This method should call Read() every child element which needs to be deserialized
		/// into the object graph. If a child element is read-only or otherwise
		/// should never be deserialized into the object graph, do not
		/// call Read for this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">In-memory model element into which to read values and objects.</param>
		/// <param name="reader">XmlReader to read serialized input from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Tries to create a new instance from the given XmlReader. Returns <see langword="null"/> if the node cannot be deserialized by the current instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized input from.</param>
		/// <param name="partition">Partition to create the model element instance in.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/><br/><paramref name="reader"/> is <see langword="null"/><br/><paramref name="partition"/> is <see langword="null"/></exception>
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
			// A failed context, end of input or a non-element node all give null without moving
			// the reader.
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The comparison is case-sensitive under the current culture, so "FBOrShape" does
				// not match "fBOrShape".
				if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// Use the local serializer if we can.
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Check our lookup table if we haven't already initialized it
					if (this.derivedClasses == null)
					{
						// Built once and reused; later calls only do a dictionary lookup until
						// Reset clears the table.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo result = null;
					if (this.derivedClasses.TryGetValue(localName, out result) && result != null)
					{
						// A tag found here belongs to a descendant, so creation is handed to that
						// class's serializer. That serializer must derive from
						// FBOrShapeSerializerBase, or the cast gives null and the call throws.
						element = (serializationContext.Directory.GetSerializer(result.Id) as FBOrShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			// Null tells the caller this node is neither an FBOrShape nor a known descendant.
			return element;
		}
		/// <summary>
		/// Helper method to read an instance of this element directly from XML.
		/// Not normally called by the serialization framework.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized input from.</param>
		/// <param name="partition">Partition to create the model element instance in.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			String id = reader.GetAttribute("Id");
			try
			{
				Guid newId;
				// A missing or empty Id does not stop loading: a fresh Guid is used and a
				// MissingId message is logged, so the shape still loads under a new identity.
				if (string.IsNullOrEmpty(id))
				{
					newId = Guid.NewGuid();
					// Domain class id property missing.
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newId);
				}
				else
				{
					// Accepts the usual Guid text forms, such as with or without braces and
					// hyphens; malformed text throws FormatException, which is handled below.
					newId = new Guid(id);
				}
				// Creates the shape with the parsed Id, so monikers that carry the same Guid
				// resolve to it.
				return new FBOrShape(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, newId));
			}
			catch (ArgumentNullException)
			{
				// Invalid property value.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (FormatException)
			{
				// Invalid property value.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (OverflowException)
			{
				// Invalid property value.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			// Reached only after an invalid Id was reported; the caller gets null and no shape is
			// created.
			return null;
		}

		/// <summary>
		/// Construct the derived classes lookup table
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory containing meta-data.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys use current-culture comparison to match the tag comparison in
			// TryCreateInstance.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBOrShapeBase.DomainClassId).AllDescendants;
			// With no descendants the table stays empty, and every unknown tag then gives null.
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					// Abstract descendants are left out because no element of them can be created
					// from XML.
					if (!descendant.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (serializer != null)
						{
							string serializerString = serializer.XmlTagName;
							// Descendants without a serializer or with an empty tag cannot be
							// matched by name and are skipped.
							if (!string.IsNullOrEmpty(serializerString))
							{
								// Add throws ArgumentException if two descendants share a tag
								// name, so tag names must be unique within this hierarchy.
								derivedClasses.Add(serializerString, descendant);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries to create a new instance from the given XmlReader. Returns <see langword="null"/> if the node cannot be deserialized by the current instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized input from.</param>
		/// <param name="sourceRolePlayer">Start of link (role player 0).</param>
		/// <param name="relDomainClassId">Guid handle of the domain relationship.</param>
		/// <param name="partition">Partition to create moniker in. If the model element referenced by the moniker must be created in this pass,
		/// it must also be created in the same partition.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/><br/><paramref name="reader"/> is <see langword="null"/><br/><paramref name="sourceRolePlayer"/> is <see langword="null"/><br/><paramref name="partition"/> is <see langword="null"/></exception>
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
			// As with elements, a failed context, end of input or a non-element node all give
			// null.
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Moniker tags are matched separately from element tags, so a reference is never
				// read as a full shape.
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// Use the local serializer if we can.
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Check our lookup table
					if (this.derivedClassMonikers == null)
					{
						// Built once and reused until Reset clears it.
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo result = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out result) && result != null)
					{
						// Delegates to the descendant's serializer, which must derive from
						// FBOrShapeSerializerBase for the cast to succeed.
						moniker = (serializationContext.Directory.GetSerializer(result.Id) as FBOrShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		/// <summary>
		/// Helper method to create a moniker instance of this element directly from XML.
		/// Normally not called by the serialization framework.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized input from.</param>
		/// <param name="sourceRolePlayer">Start of link (role player 0).</param>
		/// <param name="relDomainClassId">Guid handle of the domain relationship.</param>
		/// <param name="partition">Partition to create moniker in. If the model element referenced by the moniker must be created in this pass,
		/// it must also be created in the same partition.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerIdString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);

			// Domain class id is required. If it is missing, return null.
			if (string.IsNullOrEmpty(monikerIdString))
			{
				// A reference with no Id cannot be resolved; the message is logged and null is
				// returned so loading goes on.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				// Return reference to existing element.
				// If Id not a guid, the FormatException will
				// be caught below.
				Guid monikerId = new Guid(monikerIdString);
				// Normalize for lookup
				monikerIdString = monikerId.ToString("D", CultureInfo.CurrentCulture);

				// Normalizing first makes the key match the "D" string written on save, however
				// the file spelled the Guid. For example, "{0F8FAD5B-D9CB-469F-A165-70867728950E}"
				// becomes "0f8fad5b-d9cb-469f-a165-70867728950e".
				Moniker moniker = new Moniker(new MonikerKey(monikerIdString, relDomainClassId, FBOrShapeBase.DomainClassId, partition.Store), partition.Store);
				// Set SerializationContext and Location as extended properties.
				// They cannot be called explicitly in the constructor.
				moniker.Location = serializationContext.Location;
				// Set Line and Column information if available
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				// Readers that do not implement IXmlLineInfo leave Line and Column at their
				// defaults.
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				// Malformed Id text is reported as an invalid value, and null is returned instead
				// of throwing.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerIdString);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerIdString);
				return null;
			}
		}
		/// <summary>
		/// Construct the derived class monikers lookup table
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory containing meta-data.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBOrShapeBase.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (serializer != null)
					{
						string serializerString = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(serializerString))
						{
							derivedClassMonikers.Add(serializerString, descendant);
						}
					}
				}
			}
		}
		#endregion //Read

		#region Write

		/// <summary>
		/// Writes a moniker for an element being written as part of the relationship sourceRelationship
		/// to an XmlWriter.  The moniker identifies a reference to an element which would otherwise
		/// have no valid representation in the output stream.
		/// This method should produce a reference instead of the full element being written.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory model element being serialized out.</param>
		/// <param name="writer">XmlWriter to write serialized output to.</param>
		/// <param name="sourceRolePlayer">ModelElement at the source (role0) end of the relationship being written.</param>
		/// <param name="relSerializer">Serializer than is writing this relationship.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/><br/><paramref name="element"/> is <see langword="null"/><br/><paramref name="writer"/> is <see langword="null"/><br/><paramref name="sourceRolePlayer"/> is <see langword="null"/><br/><paramref name="relSerializer"/> is <see langword="null"/></exception>
		/// <exception cref="InvalidOperationException"><paramref name="element"/> cannot be referenced by a moniker.</exception>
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

			// Uses the same "D" format as the Id attribute written by Write, so the moniker
			// matches its shape after normalization on load.
			string monikerId = this.CalculateQualifiedName(serializationContext.Directory, element);
			// Written as an element holding only the Id attribute; the referenced shape itself is
			// written elsewhere.
			writer.WriteStartElement(this.MonikerTagName);

			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerId);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the specified <see cref="ModelElement"/> to the given <see cref="XmlWriter"/>
		/// using the specified <see cref="RootElementSettings"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element being serialized.</param>
		/// <param name="writer">XmlWriter to write serialized input to.</param>
		/// <param name="rootElementSettings">Root element why to write the element, or null for none.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/><br/><paramref name="element"/> is <see langword="null"/><br/><paramref name="writer"/> is <see langword="null"/></exception>
		/// <exception cref="InvalidOperationException"><paramref name="element"/> is not handled by this serializer.</exception>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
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

			// The namespace and the domain model namespace declarations are written only when a
			// non-empty target namespace is given.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			if (rootElementSettings != null &&
				rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Custom Attribute
			{
				// All attributes must be written before any child content, because XmlWriter
				// cannot add attributes once the start tag is closed. CreateInstance reads this Id
				// back on load.
				writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			}

			// Write the properties that are encoded as attributes.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only when root settings are supplied.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// DomainPropertyXmlSerializers
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// After a failure no child content is written, but the element is still closed below.
			if (!serializationContext.Result.Failed)
			{
				// Write the child elements of this ModelElement
				this.WriteElements(serializationContext, element, writer);
			}

			// Always closes the start tag, even after a failure, so the writer stays balanced.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the child elements contained by the specified
		/// <see cref="ModelElement"/>. This method is called by the
		/// implementation of Write(SerializationContext, ModelElement, XmlWriter, RootElementSettings)
		/// after all of the properties contained in attributes are written and is expected to call
		/// the Write methods for every child element or embedding relationship
		/// which is embedded in the output.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">ModelElement whose child elements are to be written.</param>
		/// <param name="writer">XmlWriter to write serialized output to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Calculates the id to be used in the qualified name.
		/// </summary>
		/// <param name="directory">Directory with serializers.</param>
		/// <param name="element">ModelElement to compute the id for.</param>
		/// <exception cref="ArgumentNullException"><paramref name="directory"/> is <see langword="null"/><br/><paramref name="element"/> is <see langword="null"/></exception>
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

			// The element must be an FBOrShape: the as-cast gives null for any other type, and
			// reading Id then throws NullReferenceException.
			return ((element as FBOrShape).Id.ToString("D", CultureInfo.CurrentCulture));
		}

		/// <summary>
		/// Calculates the qualifier to be used in the qualified name.
		/// Always returns an empty string. If other elements are referenced by this element,
		/// this method must be overridden and an appropriate qualifier returned.
		/// </summary>
		/// <param name="directory">Directory with serializers.</param>
		/// <param name="element">ModelElement to compute the qualifier for.</param>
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

			// An empty qualifier means the Guid alone identifies the shape in a moniker.
			return string.Empty;
		}
		#endregion //Write
	}
	#endregion // FBOrShapeSerializerBase class
}
