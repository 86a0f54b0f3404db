using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainRelationshipXmlSerializer for the FunctionBlockHasOutPorts class.
	/// </summary>
	public class FunctionBlockHasOutPortsSerializer : FunctionBlockBaseHasOutPortsSerializer
	{
		/// <summary>
		/// A lookup table (by prefix), used when reading distinct tags.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// A lookup table (by prefix), used when reading distinct tags in a moniker context.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		/// <summary>
		/// Resets cache and internal members of the serializer
		/// </summary>
		public override void Reset()
		{
			// The lookup tables depend on the serializer directory, so they are cleared and
			// rebuilt on the next read.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#region Overriden properties

		/// <summary>
		/// Gets the XML tag name which represents a FunctionBlockHasOutPorts in this XML format.
		/// <para>This property holds the tag name which is being used by the <see cref="Read"/> and
		/// <see cref="Write"/> in order to file identify a FunctionBlockHasOutPorts XML element within the XML tag.</para>
		/// </summary>
		/// <value>The string 'functionBlockHasOutPorts'.</value>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "functionBlockHasOutPorts";
			}
		}

		/// <summary>
		/// Gets the moniker XML tag name which represents a moniker to an FunctionBlockHasOutPorts in this XML format.
		/// <para>This property holds the tag name which is being used by the <see cref="Read"/> and
		/// <see cref="Write"/> in order to file identify a moniker to an FunctionBlockHasOutPorts XML element within the XML
		/// tag.</para>
		/// </summary>
		/// <value>The string 'functionBlockHasOutPortsMoniker'.</value>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "functionBlockHasOutPortsMoniker";
			}
		}

		/// <summary>
		/// Gets the XML attribute used to represent the moniker to an FunctionBlockHasOutPorts element.
		/// <para>This property holds the attribute name which is being used by the <see cref="Read"/> and
		/// <see cref="Write"/> in order to discover, or write out a moniker to an FunctionBlockHasOutPorts XML element
		/// tag.</para>
		/// </summary>
		/// <value>The string 'Id'.</value>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		#endregion

		#region INSTANCE Methods

		/// <summary>
		/// Reads the content of an FunctionBlockHasOutPorts element in the XML.
		/// <para>Creates an FunctionBlockHasOutPorts instance which represents the deserialized element.</para>
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The FunctionBlockHasOutPorts instance that receives the deserialized data.</param>
		/// <param name="reader">The reader stream positioned on the FunctionBlockHasOutPorts element.</param>
		/// <exception cref="ArgumentNullException">If 'serializationContext' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'element' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'reader' is null.</exception>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check Parameters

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
			
			// Attributes must be read before the reader moves into the children, as attributes can
			// only be read while the reader sits on the start tag.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// The order of the child elements matters: extensions come first, then the
					// target role player, then any other elements, because each reader consumes
					// its part of the stream in turn.
					SerializationUtilities.SkipToFirstChild(reader);
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					base.ReadTargetRolePlayer(serializationContext, element, reader);
					// Elements that no reader claims are reported and skipped one at a time;
					// without the skip the loop would never move forward.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
		          		base.ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// Could not find any matching tag name.
                    		ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader); // Skip over this element.
						}
					}
				}
				else
				{
            		// An empty element has no child for the out port, so the link would have no
            		// target end; it is reported as dangling rather than loaded half-formed.
            		ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FunctionBlockHasOutPorts");
				}
			}
			// Runs on every path, including failure and the empty-element case, so the reader
			// always ends up past this element and the caller can go on with the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Try to create an instance of the FunctionBlockHasOutPorts class or one of its derived types.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader stream positioned on the element.</param>
		/// <param name="partition">The partition in which the created element should reside.</param>
		/// <returns>The element or null if none was read.</returns>
		/// <exception cref="ArgumentNullException">If 'serializationContext' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'reader' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'partition' is null.</exception>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Check Parameters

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

			return InternalTryCreateInstance( serializationContext,  reader,  partition,  false);
		}

		/// <summary>
		/// Try and create an instance of the derived class implied by the element name in the reader.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param> 
		/// <param name="reader">The reader stream positioned on the element.</param>
		/// <param name="partition">The partition in which the created element should reside.</param>
		/// <returns>The element or <see langref="null"/>NOTHING if no instance could be created.</returns>
		/// <exception cref="ArgumentNullException">If 'serializationContext' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'reader' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'partition' is null.</exception>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Check Parameters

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

			return InternalTryCreateInstance( serializationContext,  reader,  partition,  true) as ElementLink;
		}

		/// <summary>
		/// Try and create an instance of either the FunctionBlockHasOutPorts type or an appropriate derived type.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param> 
		/// <param name="reader">The reader stream positioned on the element.</param>
		/// <param name="partition">The partition in which the created element should reside.</param>
		/// <param name="derivedTypesOnly">only create derived class types</param>
		/// <returns>The element or <see langref="null"/>NOTHING if no instance could be created.</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			// Read the list of FunctionBlockHasOutPorts.  
			// If the end tag is reached, with the type matches its, stop.
			ModelElement element = null;
			// The reader must be on a start tag; an end tag, end of file or an earlier failure
			// gives null and leaves the reader where it is.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;

				// Determine whether the XML tag (from the reader) is appropriate for this class.
				if (!derivedTypesOnly && string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// The tag for this exact class creates the instance here; derivedTypesOnly
					// skips this test so that only subclasses are matched.
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
                    // If a lookup table has not been built, build one now.
					if (this.derivedClasses == null)
					{
						// The table is built once on first use and cached until Reset clears it,
						// so it reflects the serializers in the directory at that moment.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (this.derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// A tag that belongs to no known subclass leaves element null, which tells
						// the caller that this serializer did not recognise the element.
						element = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FunctionBlockHasOutPortsSerializer).CreateInstance( serializationContext,  reader,  partition);						
					}
				}
			}
			return element;
		}


		/// <summary>
		/// Creates an FunctionBlockHasOutPorts instance from the attributes available on the reader.
		/// If the reader is not positioned on an FunctionBlockHasOutPorts element, one must be searched for using
		/// <see cref="TryCreateInstance"/>.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader tream, positioned to the right place.</param>
		/// <param name="partition">The partition to place the element into.</param>
		/// <returns>The element (or null if none could be read).</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string guidAttribute = reader.GetAttribute("Id");

			try
			{
				Guid elementGuid;

				if (string.IsNullOrEmpty(guidAttribute))
				{
					// A missing id does not stop loading: a fresh GUID is made and only a message
					// is reported, so the id of this link changes each time such a file is loaded.
					elementGuid = Guid.NewGuid();
            		ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementGuid);
				}
				else
				{
					// An id that does not parse as a GUID throws here; the handlers below turn
					// that into an InvalidPropertyValue message and the method returns null
					// instead of a link.
					elementGuid = new Guid(guidAttribute);
				}

				// Both ends are placeholders because the link element alone does not yet hold the
				// function block and the out port; monikers read later resolve them. The id from
				// the file is kept so other elements that refer to this link by id still resolve
				// after loading.
				return new FunctionBlockHasOutPorts(partition,
					new RoleAssignment[]{
						RoleAssignment.CreatePlaceholderRoleAssignment(FunctionBlockHasOutPorts.FunctionBlockDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(FunctionBlockHasOutPorts.OutPortDomainRoleId),
					},
					new PropertyAssignment[]{
						new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementGuid)
					});
			}
			catch (ArgumentNullException)
			{
				// GetAttribute returns null rather than throwing when the attribute is absent, and
				// that case is already taken by the missing-id branch, so all three handlers
				// report the same message with the raw attribute text.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidAttribute);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidAttribute);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidAttribute);
			}

			// Reached only after one of the handlers reported the id, so a null result always
			// comes with a message in the serialization context.
			return null;
		}

		/// <summary>
		/// Build a lookup table of the xml prefix to the DomainClassInfo instance for derived classes.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param> 
		/// <param name="domainDataDirectory">the domain data directory within which to search for derived classes</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tags are compared with the current culture, the same comparison used for this
			// class's own tag in InternalTryCreateInstance.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassList = domainDataDirectory.GetDomainClass(FunctionBlockHasOutPorts.DomainClassId).AllDescendants;
			if (derivedClassList != null)
			{
				// If the class is not abstract - add it to the table
				foreach (DomainClassInfo domainClass in derivedClassList)
				{
					// Abstract classes can never be instantiated, so their tags are left out and
					// such a tag reads as unrecognised.
					if (domainClass.ImplementationClass.IsAbstract == true)
					{
						continue;
					}
					DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (xmlSerializer != null)
					{
						string tagName = xmlSerializer.XmlTagName; 
						if (!string.IsNullOrEmpty(tagName))
						{
							// Add throws on a duplicate key, so two concrete subclasses with the
							// same tag name stop the table from being built.
							this.derivedClasses.Add(tagName, domainClass);
						}
					}
				}
			}
		}
		#endregion

		#region MONIKER Methods

		/// <summary>
		/// If there is a moniker the tag specified by MonikerTagName, create an instance of the moniker.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader tream, positioned to the right place.</param>
		/// <param name="sourceRolePlayer">The source (owning) end of the relationship.</param>
		/// <param name="relDomainClassId">The implementation class of the relationship to deserialize.</param>
		/// <param name="partition">The partition to place the element into.</param>
		/// <exception cref="ArgumentNullException">If 'serializationContext' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'reader' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'sourceRolePlayer' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'partition' is null.</exception>
		/// <returns>The target director for the relationship or null if none was deserialized.</returns>
		public override Moniker  TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer,Guid relDomainClassId, Partition partition)
		{
			#region Check Parameters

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

			Moniker retMoniker = null;

			// Read the list of FunctionBlockHasOutPorts.  
			// If the end tag is reached, with the type matches its, stop.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;

				// Determine whether the XML tag (from the reader) is appropriate for this class.
				if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// Only the moniker tag is matched here; the tag for the link element itself is
					// handled by TryCreateInstance.
					retMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
                    // If a lookup table has not been built, build one now.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						retMoniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FunctionBlockHasOutPortsSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return retMoniker;
		}

		/// <summary>
		/// Create a moniker from the values in the xml attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader tream, positioned to the right place.</param>
		/// <param name="sourceRolePlayer">The source (owning) end of the relationship.</param>
		/// <param name="relDomainClassId">The implementation class of the relationship to deserialize.</param>
		/// <param name="partition">The partition to place the element into.</param>
		/// <returns>The target director for the relationship or null if none was deserialized.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The id is read through the helper rather than straight from the reader, so the
			// helper decides how the attribute is found for this source role player.
			string guidAttribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(guidAttribute))
			{
            	// A moniker without an id cannot be resolved, so null is returned after the
            	// message instead of making up an id.
            	ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				Guid elementGuid = new Guid(guidAttribute);
				// The GUID is written back in "D" form, for example
				// "0f8fad5b-d9cb-469f-a165-70867728950e", so a braced or upper-case id in the file
				// gives the same key as the id written out by CalculateQualifiedName.
				guidAttribute = elementGuid.ToString("D", CultureInfo.CurrentCulture); // Normalize GUID string

				// The key holds the relationship id and this link's class id along with the GUID,
				// so the same GUID used by another relationship gives a different key.
				Moniker moniker = new Moniker(new MonikerKey(guidAttribute, relDomainClassId, FunctionBlockHasOutPorts.DomainClassId, partition.Store), partition.Store);
				// Location, line and column are kept so that a moniker that later fails to resolve
				// can be reported at its place in the file.
				moniker.Location = serializationContext.Location;

				// Transfer line and position information from the reader to the moniker (if available)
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
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), guidAttribute);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), guidAttribute);
				return null;
			}
		}

		/// <summary>
		/// Build a moniker lookup table of the xml prefix to the DomainClassInfo instance for derived classes.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param> 
		/// <param name="domainDataDirectory">the domain data directory within which to search for derived classses</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract subclasses are kept here, because a moniker only
			// refers to an existing element and never creates one.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassList = domainDataDirectory.GetDomainClass(FunctionBlockHasOutPorts.DomainClassId).AllDescendants;
			if (derivedClassList != null)
			{
				foreach (DomainClassInfo domainClass in derivedClassList)
				{
					DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (xmlSerializer != null)
					{
						string monikerTagName = xmlSerializer.MonikerTagName; 
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							// Add throws if two subclasses share a moniker tag name.
							this.derivedClassMonikers.Add(monikerTagName, domainClass);
						}
					}
				}
			}
		}
		#endregion

		#region WRITER Methods

		/// <summary>
		/// Write a moniker for this class when serialized from a relationship.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element that has just been serialized.</param>
		/// <param name="writer">The output stream of the XmlWriter used for serialization.</param>
		/// <param name="sourceRolePlayer">role player for containment parent</param>
		/// <param name="relSerializer">The serializer for the relationship that is being written instead of the element.</param>
		/// <exception cref="ArgumentNullException">If 'serializationContext' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'element' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'writer' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'sourceRolePlayer' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'relSerializer' is null.</exception>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Check Parameters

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

			String qualifiedname = CalculateQualifiedName(serializationContext.Directory , element);
			writer.WriteStartElement(MonikerTagName);
			// The attribute is written through the helper, which pairs with the helper's
			// ReadAttribute in CreateMonikerInstance.
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedname);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write an FunctionBlockHasOutPorts element and associated attributes to XML.
		/// <para>The root element instance represents a local instance of FunctionBlockHasOutPorts.</para>
		/// </summary>
		/// <remarks>If this element instance is embedded within, or linked from, another model file, the
		/// instance will be seen as a ModelElement for the purpoises of XML serialization.</remarks>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The FunctionBlockHasOutPorts instance to serialize.</param>
		/// <param name="writer">The output stream of the XmlWriter used for serialization.</param>
		/// <param name="rootElementSettings">If element is a root element, the root element settings instance, or <see langword="null"/>.</param>
		/// <exception cref="ArgumentNullException">If 'serializationContext' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'element' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'writer' is null.</exception>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Check Parameters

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

			// A namespace is written only when this link is the root element of a file; nested
			// links inherit the namespace of their parent.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			// Write optional elements
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) throws unless all four parts of the version are set.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write the ID of the element as an attribute
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Write the custom properties this element has
			base.WritePropertiesAsAttributes(serializationContext, element, writer);


			// Extensions are written only for root elements, while Read always reads them.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Custom extensions of FunctionBlockHasOutPorts
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Target role target (is not required to be a legal moniker )
			ModelElement targetRolePlayer = (element as FunctionBlockHasOutPorts).OutPort;
			// The out port is written as a child of the link; Read expects this child through
			// ReadTargetRolePlayer before any other elements.
			serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).Write( serializationContext,  targetRolePlayer, writer);

            // Write other linked elements in custom code.
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			
			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculate a qualified name to the relationship element.
		/// </summary>
		/// <param name="element">The element that has just been serialized.</param>
		/// <param name="directory">directory to use for serializing</param>
		/// <returns>The qualified name which can be used to make a reference to the serialized element from another element.</returns>
		/// <exception cref="ArgumentNullException">If 'directory' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'element' is null.</exception>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Parameters

			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}

			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion

			// The "D" format matches the normalised form used when monikers are read, so written
			// references resolve on load.
			return (element as FunctionBlockHasOutPorts).Id.ToString("D", CultureInfo.CurrentCulture); // Short format GUID string
		}

		/// <summary>
		/// Supplies any prefix concatenations for serializing element to the namespace
		/// referenced by the model file.
		/// </summary>
		/// <param name="directory">Domain model directory to source data from.</param>
		/// <param name="element">element to serialize</param>
		/// <exception cref="ArgumentNullException">If 'directory' is null.</exception>
		/// <exception cref="ArgumentNullException">If 'element' is null.</exception>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Parameters

			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}

			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion

			// An empty qualifier means monikers to this link are plain GUIDs with no prefix.
			return String.Empty; // Relationships don't use prefixes
		}

		/// <summary>
		/// Flag to specify whether elements of this type are serialized with an ID property.
		/// </summary>
		/// <value>Returns <see langword="true"/>.</value>
		public override bool SerializesId
		{
			get 
			{
				// Ids are always written, because monikers to this link are made from its GUID.
				return true;
			}
		}

		/// <summary>
		/// Flag to specify whether serialization of elements of this type should use the full forms of attributes
		/// and elements even if a short form would normally be serialized. This ensures that moniker structures that have
		/// been generated by custom code are serialized correctly to their full format.
		/// </summary>
		/// <value>Returns <see langword="true"/>.</value>
		public override bool UsesFullForm
		{
			get 
			{
				return true;
			}
		}
		#endregion
	}
}
