namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using DerivedClasses = System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>;

	/// <summary>
	/// Provides the methods necessary to read and write a <see cref="FBTon"/> as XML data.
	/// </summary>
	/// <remarks>You can derive from this class to create your own format-specific serializer.</remarks>
	[CLSCompliant(false)]
	public abstract class FBTonSerializerBase : FunctionBlockSerializer
	{
		private DerivedClasses derivedClasses;
		private DerivedClasses derivedClassMonikers;
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBTonSerializerBase"/>.
		/// </summary>
		protected FBTonSerializerBase()
		{
		}

		/// <summary>
		/// Called to reset the state of the deserializer before deserialization begins.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// The fixed XmlTag name for the <see cref="FBTon"/> XML data root element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough()]
			get
			{
				return "fBTon";
			}
		}

		/// <summary>
		/// The fixed XmlTag name for the <see cref="FBTon"/> moniker XML data.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough()]
			get
			{
				return "fBTonMoniker";
			}
		}

		/// <summary>
		/// The fixed XmlAttribute name for <see cref="FBTon"/> moniker data.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough()]
			get
			{
				return "name";
			}
		}

		#region Read

		/// <summary>
		/// Reads the attributes and child elements of a <see cref="FBTon"/>.
		/// Called from <see cref="TryCreateInstance(SerializationContext,XmlReader,Partition)"/>,
		/// and overridden by any serializer that derives from this serializer.
		/// </summary>
		/// <param name="serializationContext">context information to use during the deserializing</param>
		/// <param name="element">The existing <see cref="FBTon"/> instance to be deserialized into.</param>
		/// <param name="reader">The XmlReader to read the serialized data into a <see cref="FBTon"/>;
		/// Note that the <see cref="XmlReader"/> must be positioned on the first child node on exit.
		/// </param>
		[CLSCompliant(false)]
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

			// Read the attributes first to load the key properties for this instance
			// This allows the instance to be cached in the serialization context using these keys.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Attribute reading can mark the result as failed; in that case child content is not
			// read, but the reader is still moved past this element below so the caller stays in
			// step.
			if (!serializationContext.Result.Failed)
			{
				// is the element empty?(has no inner content, no child elements.)
				if (!reader.IsEmptyElement)
				{
					// skip to the next element
					SerializationUtilities.SkipToFirstChild(reader);

					#region Read XmlElement Extensions

					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					#endregion // ReadExtensions

					// Loop over the child nodes expecting only elements - otherwise flag a schema violation
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// The element serializer will return without doing anything if this node is not CurrentExpectedTag
						ReadElements(serializationContext, element, reader);
						// If we are still the current node and it is an element, then this is a schema violation - mark to skip and proceed
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// Flag a schema violation warning
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
	
							// get past this problem
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Skip past the end element of this FBTon element - before returning.
			SerializationUtilities.Skip(reader);
		}
		#region Read Attributes

		/// <summary>
		/// Called when <see cref="Read"/> reads the attributes from an <see cref="FBTon"/>'s properties.
		/// </summary>
		/// <param name="serializationContext">context information to use during the deserializing</param>
		/// <param name="element">The <see cref="FBTon"/> element to deserialize.</param>
		/// <param name="reader">The XmlReader to read attribute data from.
		/// Note that the reader must be positioned on the element itself (on exit the position of the reader will be unchanged).
		/// </param>
		[CLSCompliant(false)]
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// The cast is not checked; this serializer expects to be handed only FBTon instances,
			// and any other element would make the property access below throw.
			FBTon instanceOfFBTon = element as FBTon;
			// Read numberOfInputs
			if (!serializationContext.Result.Failed)
			{
				string attribValueToRead = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				// A missing attribute leaves NumberOfInputs untouched, so the element keeps
				// whatever value it was created with, which is how the omitted default written by
				// WritePropertiesAsAttributes comes back.
				if (attribValueToRead != null)
				{
					short valueConvertedLocal;
					// A value that does not parse as a short, for example "70000" or "abc", is
					// reported as ignored rather than failing the whole load; the property keeps
					// its previous value.
					if (SerializationUtilities.TryGetValue<short>(serializationContext, attribValueToRead, out valueConvertedLocal))
					{
						instanceOfFBTon.NumberOfInputs = valueConvertedLocal;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), attribValueToRead);
					}
				}
			}
		}
		#endregion // ReadPropertiesFromAttributes

		#region Read Child Elements

		/// <summary>
		/// Called when <see cref="Read"/> reads the child elements of an element.
		/// </summary>
		/// <param name="serializationContext">Context information to use during the deserializing</param>
		/// <param name="element">The <see cref="FBTon"/> element to deserialize.</param>
		/// <param name="reader">The XmlReader to read child element data from.
		/// Note that the reader must be positioned on the element itself (on exit the position of the reader will be unchanged).
		/// </param>
		[CLSCompliant(false)]
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// first, try to read any elements specific to the base class - that return without trying
			// to deserialize any elements of the derived class.
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion // ReadElements

		#endregion // Read

		#region Instance Creation during deserialization

		/// <summary>
		/// Used to create an <see cref="FBTon"/> instance of an appropriate type based on
		/// an element tag name during deserialization of a DslModel.
		/// </summary>
		/// <param name="serializationContext">context information to use during deserialization</param>
		/// <param name="reader">The XmlReader to read data from. The reader must be positioned on the Element tag on entry.
		/// Upon exit the reader is positioned on the EndElement tag.
		/// </param>
		/// <param name="partition">A parameter to specify the partition to create the new class in</param>
		/// <returns>ModelElement or null</returns>
		[CLSCompliant(false)]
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
			string readFromXmlTag;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				readFromXmlTag = reader.LocalName;
				// An exact tag match creates an FBTon directly; any other tag is looked up among
				// the concrete descendants, so a derived block type written under its own tag is
				// still created by its own serializer.
				if (string.Compare(readFromXmlTag, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built once, on first need, and kept until Reset clears
					// it, so a reset before each load picks up the current domain directory.
					if (this.derivedClasses == null)
					{
						// Construct derived class lookup table
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					// An unknown tag leaves the result null, and the caller decides how to treat
					// an element this serializer cannot create.
					if (this.derivedClasses.TryGetValue(readFromXmlTag, out domainClassInfo) &&
						(domainClassInfo != default(DomainClassInfo)))
					{
						// The cast assumes every descendant's serializer derives from
						// FBTonSerializerBase so that its protected CreateInstance can be reached.
						element = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBTonSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates a new <see cref="FBTon"/> with the Id read from the element tag the reader is positioned on.
		/// </summary>
		/// <param name="serializationContext">context information to use during deserialization</param>
		/// <param name="reader">The XmlReader to read data from. The reader must be positioned on the Element tag on entry.</param>
		/// <param name="partition">A parameter to specify the partition to create the new class in</param>
		/// <returns>The new instance, or null if the Id attribute is invalid.</returns>
		[CLSCompliant(false)]
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idValue = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id does not stop loading: a new Guid is generated and
				// reported, so the element is created with a fresh identity.
				if (string.IsNullOrEmpty(idValue))
				{
					// No Id present - use a fresh one and report it
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed Id string throws, and the catch blocks below turn that into a
					// reported invalid value and a null result instead of an exception.
					id = new Guid(idValue);
				}
				return new FBTon(partition, new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			return null;
		}

		/// <summary>
		/// Called when <see cref="TryCreateInstance(SerializationContext,XmlReader,Partition)"/> doesnt find a derived class monikers based lookup table within DomainModelInfo.
		/// </summary>
		/// <remarks>
		/// This construction involves iterating over all the derived classes of this Domain Class and using the Xml tag names
		/// to construct a look up table and cache it within DomainModelInfo to return instance.
		/// </remarks>
		/// <param name="serializationContext">context information to use during deserialization</param>
		/// <param name="domainDataDirectory">Directory that provides information on specific objects within a domain model.</param> 
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new DerivedClasses(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassesOfClass = domainDataDirectory.GetDomainClass(FBTonBase.DomainClassId).AllDescendants;
			if (derivedClassesOfClass != null)
			{
				foreach (DomainClassInfo subClass in derivedClassesOfClass)
				{
					// Abstract classes are left out because no instance of them can be created
					// from a tag.
					if (!subClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(subClass.Id);
						if (serializer != null)
						{
							string subClassXmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(subClassXmlTagName))
							{
								// Add throws on a duplicate key, so two concrete descendants
								// sharing one XML tag name would stop the table from being built.
								this.derivedClasses.Add(subClassXmlTagName, subClass);
							}
						}
					}
				}
			}
		}

		#endregion // Instance Creation during deserialization

		#region Instance creation for moniker elements during deserialization

		/// <summary>
		/// Used to create an instance of a moniker of an appropriate type based on
		/// the moniker tag name during deserialization.
		/// </summary>
		/// <param name="serializationContext">context information to use during deserialization</param>
		/// <param name="reader">The XmlReader to read data from. The reader must be positioned on the Element tag on entry.
		/// Upon exit the reader is positioned on the EndElement tag.
		/// </param>
		/// <param name="sourceRolePlayer">The source <see cref="ModelElement"/> that forms a part of the relationship containing the target of this moniker.</param>
		/// <param name="relDomainClassId">The <see cref="Guid"/> of the <see cref="DomainRelationshipInfo"/> containing this moniker's target.</param>
		/// <param name="partition">A parameter to specify the partition in which the <see cref="Moniker"/> target is being searched. </param>
		/// <returns>Instance of the correct Moniker type based on the Xml Moniker Tag name.</returns>
		[CLSCompliant(false)]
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
			string readFromXmlTag;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				readFromXmlTag = reader.LocalName;
				// Moniker tags are resolved the same way as element tags: an exact match here,
				// otherwise the descendant table keyed by moniker tag names.
				if (string.Compare(readFromXmlTag, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(readFromXmlTag, out domainClassInfo) &&
						(domainClassInfo != default(DomainClassInfo)))
					{
						moniker = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBTonSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Called from <see cref="TryCreateMonikerInstance"/> to create a moniker for <see cref="FBTon"/>".
		/// </summary>
		/// <param name="serializationContext">context information to use during deserialization</param>
		/// <param name="reader">The XmlReader to read data from. The reader must be positioned on the start element tag for ModelElement on entry.
		/// Upon exit the reader is positioned on the end element tag for ModelElement.
		/// </param>
		/// <param name="sourceRolePlayer">The source element that forms a part of the relationship containing the target of this moniker.</param>
		/// <param name="relDomainClassId">The <see cref="Guid"/> of the <see cref="DomainRelationshipInfo"/> containing this moniker's target.</param>
		/// <param name="partition">A parameter to specify the partition in which the object to which the moniker refers resides.</param>
		[CLSCompliant(false)]
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A reference without a name attribute is reported and yields null, so the caller sees
			// an unresolved reference rather than an exception.
			if (string.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;

			// The relationship serializer turns the name into a moniker that is resolved later
			// against the store; the result is not yet a found element.
			Moniker monikerReferenced = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBTonBase.DomainClassId, monikerValue, partition.Store);
			monikerReferenced.Location = serializationContext.Location;
			// Line and column are set only when the reader tracks positions, so messages about an
			// unresolved reference can point into the file.
			IXmlLineInfo xmlLineInfo = (reader as IXmlLineInfo);
			if (xmlLineInfo != null)
			{
				monikerReferenced.Line = xmlLineInfo.LineNumber;
				monikerReferenced.Column = xmlLineInfo.LinePosition;
			}
			return monikerReferenced;
		}

		/// <summary>
		/// Called when <see cref="TryCreateMonikerInstance(SerializationContext,XmlReader,ModelElement,Guid,Partition)"/> doesnt find a derived class monikers based lookup table within DomainModelInfo.
		/// </summary>
		/// <remarks>
		/// This construction involves iterating over all the derived classes of this Domain Class and using the Xml tag names
		/// to construct a look up table and cache it within DomainModelInfo to return instance.
		/// </remarks>
		/// <param name="serializationContext">context information to use during deserialization</param>
		/// <param name="domainDataDirectory">Directory that provides information on specific objects within a domain model.</param> 
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new DerivedClasses(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassesOfClass = domainDataDirectory.GetDomainClass(FBTonBase.DomainClassId).AllDescendants;
			if (derivedClassesOfClass != null)
			{
				// Unlike the element table, abstract descendants are kept here, because a
				// reference may name a moniker tag of any descendant class.
				foreach (DomainClassInfo subClass in derivedClassesOfClass)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(subClass.Id);
					if (serializer != null)
					{
						string subClassXmlTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(subClassXmlTagName))
						{
							this.derivedClassMonikers.Add(subClassXmlTagName, subClass);
						}
					}
				}
			}
		}
		#endregion // Instance Creation for moniker elements during deserialization

		#region Instance serialization

		/// <summary>
		/// Writes a moniker for the instance to XmlWriter
		/// </summary>
		/// <param name="serializationContext">context information to use during the serialization</param> 
		/// <param name="element">The <see cref="FBTon"/> element to be serialized</param> 
		/// <param name="writer">The target XmlWriter</param> 
		/// <param name="sourceRolePlayer">Element thats the source for the the given element.</param>
		/// <param name="relSerializer">Serializer performing the serialization.</param>
		[CLSCompliant(false)]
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

			// The reference text comes from the relationship serializer so that writing matches
			// how CreateMonikerInstance later reads it through MonikerizeReference.
			string referenceString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, referenceString);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the model data as Xml.
		/// </summary>
		/// <param name="serializationContext">context information to use during the serialization</param> 
		/// <param name="element">The <see cref="FBTon"/> element to be serialized</param> 
		/// <param name="writer">The target XmlWriter</param> 
		/// <param name="rootElementSettings">RootElementSettings that specify  specific settings used when serializing a root level element.</param>
		[CLSCompliant(false)]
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
			string schemaTargetNamespace;
			// The namespace is written only for a root element with a non-empty target namespace;
			// nested elements inherit it from their parent.
			if (rootElementSettings != null && !string.IsNullOrEmpty(schemaTargetNamespace = rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, schemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, schemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Write Instance Id as an attribute
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			// Write properties as attributes
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Write extensions as XmlElements
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Write the child elements - return if an error occurs
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// The end tag is always written, even after a failure, so the XML stays well formed.
			writer.WriteEndElement();
		}
		#region Write Attributes

		/// <summary>
		/// Write all the properties serialized as XML Attributes.
		/// </summary>
		/// <param name="serializationContext">context information to use during the serialization</param> 
		/// <param name="element">The <see cref="FBTon"/> element to be serialized</param> 
		/// <param name="writer">The target XmlWriter</param> 
		[CLSCompliant(false)]
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			FBTon instanceOfFBTon = element as FBTon;

			// Serialize property NumberOfInputs.
			if (!serializationContext.Result.Failed)
			{
				// get property value from instance
				short valueToRead = instanceOfFBTon.NumberOfInputs;
				// string representation for the property value
				string stringValueToWrite = SerializationUtilities.GetString<short>(serializationContext, valueToRead);
				// The attribute is omitted when the text is exactly "2", the default, unless the
				// context asks for defaults to be written; a reader that finds no attribute leaves
				// the property at its default, so the round trip gives the same value. Comparison
				// is ordinal on the formatted string, not on the short itself.
				if (!serializationContext.Result.Failed && (serializationContext.WriteOptionalPropertiesWithDefaultValue || (String.CompareOrdinal(stringValueToWrite, "2") != 0)))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", stringValueToWrite);
				}
			}
		}
		#endregion // WritePropertiesAsAttributes

		#region Write Child Elements

		/// <summary>
		/// Write all child elements when overriding WriteRootElement by writing out child elements after the properties were written
		/// as attributes of the parent element.
		/// </summary> 
		/// <param name="serializationContext">context information to use during the serialization</param> 
		/// <param name="element">The <see cref="FBTon"/> element to be serialized</param> 
		/// <param name="writer">The target XmlWriter</param> 
		[CLSCompliant(false)]
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// first, try to write any elements specific to the base class - that return without trying
			// to serialize any elements of the derived class.
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion // Write Child Elements

		#endregion // Write

		#region Per element for moniker creation

		/// <summary>
		/// Calculates the qualified name given the Network.
		/// </summary>
		/// <param name="directory">The <see cref="DomainXmlSerializerDirectory"/> managing serialization of different types.</param>
		/// <param name="element">Element on which qualified name is required.</param>
		/// <returns>The qualified name.</returns>
		[CLSCompliant(false)]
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
			FBTon instanceOfFBTon = element as FBTon;
			// The cast is not checked; a non-FBTon element would fail at this property access.
			string elementName = instanceOfFBTon.Name;
			string containingElementName = null;
			ModelElement containingElement = instanceOfFBTon.Network;
			if (containingElement != null)
			{
				containingElementName = directory.GetSerializer(containingElement.GetDomainClass().Id).CalculateQualifiedName(directory, containingElement);
			}
			// With no network, or a network whose qualified name is empty, the result is rooted at
			// "/", for example "/T1".
			if (string.IsNullOrEmpty(containingElementName))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", elementName);
			}
			// A fully qualified network name is used as it stands, for example "/Net1" gives
			// "/Net1/T1"; otherwise a leading "/" is added, giving "/Net1/T1" from "Net1".
			if (SimpleMonikerResolver.IsFullyQualified(containingElementName))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", containingElementName, elementName);
			}
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", containingElementName, elementName);
		}

		/// <summary>
		/// Returns a moniker qualifier given the Network as a string.
		/// </summary>
		/// <param name="directory">The <see cref="DomainXmlSerializerDirectory"/> managing serialization of different types.</param>
		/// <param name="element">The Element for which to obtain the moniker qualifier</param>
		/// <returns>The moniker qualifier.</returns>
		[CLSCompliant(false)]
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
			FBTon instanceOfFBTon = element as FBTon;
			ModelElement containingElement = instanceOfFBTon.Network;
			// The qualifier is taken from the containing network, so all blocks in one network
			// share it; a block with no network gets an empty qualifier.
			if (containingElement != null)
			{
				return directory.GetSerializer(containingElement.GetDomainClass().Id).GetMonikerQualifier(directory, containingElement);
			}
			return string.Empty;
		}
		#endregion // Per element for moniker creation
	}
	/// <summary>
	/// Provides the methods necessary to read and write a <see cref="FBTon"/> as XML data.
	/// </summary>
	[CLSCompliant(false)]
	public class FBTonSerializer : FBTonSerializerBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FBTonSerializer"/>.
		/// </summary>
		public FBTonSerializer()
		{
		}
	}
}
