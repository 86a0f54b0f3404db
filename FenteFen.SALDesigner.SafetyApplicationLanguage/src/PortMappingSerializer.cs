using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Base Serializer

	/// <summary>
	/// FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping serializer base class.
	/// </summary>
	/// <remarks>Not intended for outside use, but must be public based on code gen strategy.</remarks>
	public abstract class PortMappingSerializerBase : NamedElementSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		protected PortMappingSerializerBase()
			: base()
		{
		}

		#endregion

		#region Methods

		/// <summary>Resets the state of this serializer.</summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the tables makes them be rebuilt from the domain classes on their next use.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#endregion

		#region Properties

		/// <summary>Returns the name of Xml element to serialize.</summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "portMapping"; }
		}

		/// <summary>
		/// Returns the name of Xml element to serialize moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "portMappingMoniker"; }
		}

		/// <summary>
		/// Returns the name of that XML attribute whose value will be serialized as the moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "name";
			}
		}

		#endregion

		#region ISerializer methods and shor-cuts

		/// <summary>Reads element, reading child elements recursively.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory model element, under which the serialized model element is to be parsed.</param>
		/// <param name="reader"><see cref="System.Xml.XmlReader"/> instance from which to parse the serialized model element.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Child elements are read only when attributes were read without failure and the
			// element has content; an empty element has no children to visit.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				// Extensions are read before the child elements, matching the order in which Write
				// puts them.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					// When ReadElements stops on an element it did not consume, that element is
					// reported and skipped, so the loop always moves forward.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This final Skip moves past the end of the element, or past the element itself when
			// it was empty, so the caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>Reads the properties for the given element from its Xml attributes.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory model element, under which the serialized model element is to be parsed.</param>
		/// <param name="reader"><see cref="System.Xml.XmlReader"/> instance from which to parse the serialized model element.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			PortMapping instance = element as PortMapping;

			if (!serializationContext.Result.Failed)
			{
				string attribValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "direction");
				if (attribValue != null)
				{
					string xmlStorageValue;
					// A value that cannot be converted to the stored string is logged and ignored,
					// leaving the property as it was and not failing the read.
					if (SerializationUtilities.TryGetValue(serializationContext, attribValue, out xmlStorageValue))
					{
						instance.Direction = xmlStorageValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "direction", typeof(string), attribValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string attribValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "dataType");
				if (attribValue != null)
				{
					string xmlStorageValue;
					if (SerializationUtilities.TryGetValue(serializationContext, attribValue, out xmlStorageValue))
					{
						instance.DataType = xmlStorageValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "dataType", typeof(string), attribValue);
					}
				}
			}
		}

		/// <summary>Reads child elements, recursively.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory model element, under which the serialized model elements are to be parsed.</param>
		/// <param name="reader"><see cref="System.Xml.XmlReader"/> instance from which to parse the serialized model elements.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);

			PortMapping parent = element as PortMapping;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				ReadChildElements(serializationContext, parent, reader);
			}
		}
		#region ReadChildInstances
		private static void ReadChildElements(SerializationContext serializationContext, PortMapping element, XmlReader reader)
		{
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element && string.Compare(reader.LocalName, "aliasPorts", StringComparison.CurrentCulture) == 0)
            {
                // An empty wrapper has no children and no end tag, so SkipToFirstChild must not
                // run; skipping it moves past the element and leaves the port mapping with no
                // alias ports.
                if (reader.IsEmptyElement)
                {
                    SerializationUtilities.Skip(reader);
                    return;
                }
                SerializationUtilities.SkipToFirstChild(reader);

                // This call leaves the reader on the wrapper's end tag or a non-element node, and
                // the Skip that follows moves past the end of the wrapper.
                ReadPortMappingHasAliasPortsInstances(serializationContext, element, reader);

                SerializationUtilities.Skip(reader);
            } 
		}
		private static void ReadPortMappingHasAliasPortsInstances(SerializationContext serializationContext, PortMapping element, XmlReader reader)
		{
			// Each pass either reads one child or skips it, so the reader always advances and the
			// loop ends at the wrapper's end tag or on a failed result.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// The full form is a relationship element that the link serializer recognizes; the
				// link is created first and the port mapping is set as its source role player
				// before Read fills in the link and its target.
				PortMappingHasAliasPorts instance = serializationContext.Directory.GetSerializer(PortMappingHasAliasPorts.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as PortMappingHasAliasPorts;
				if (instance != null)
				{
					// The role player is set before Read, because reading the link's content needs
					// the source end of the link in place.
					DomainRoleInfo.SetRolePlayer(instance, PortMappingHasAliasPorts.PortMappingDomainRoleId, element);
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Read(serializationContext, instance, reader);
				}
				else
				{
                    // A bare alias port element, without its link wrapper, is still accepted: a
                    // warning is logged and the link is made by adding the port to the collection.
                    AliasPort port = serializationContext.Directory.GetSerializer(AliasPortBase.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as AliasPort;
					if (port != null)
					{
						ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(PortMappingHasAliasPorts));
						// The port joins the collection before it is read, so its content is read
						// while it is already attached to this port mapping.
						element.AliasPorts.Add(port);
						serializationContext.Directory.GetSerializer(port.GetDomainClass().Id).Read(serializationContext, port, reader);
					}
					else
					{
						// A child that neither the link nor the alias port serializer recognizes
						// is dropped without any message.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		#endregion
		#region TryCreateInstance methods
		/// <summary>
		/// Tries to create an instance of the model class from the Xml node.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> instance.</param>
		/// <param name="reader"><see cref="System.Xml.XmlReader"/> instance from which to parse the serialized model element.</param>
		/// <param name="partition">Partition.</param>
		/// <returns>A model element. null if the serializer does not recognize the xml element; an instance of FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping if start node is for this classs; otherwise an instance of some derived class.</returns>
		/// <remarks>
		/// This method does not assign any values to properties or child instances.
		/// These are assigned in the Read method.
		/// </remarks>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement element = null;
			//  If this is a class with derived classes, code generation will have generated class-specific serializers
			//  where each of those override this method to handle each of its derived classes. In the generated code,
			//  the base is called only if none of the overrides handled the schema element. The code below handles
			//  derived cases where either 1) the default CreateInstance is thus applicable, or 2) the model has
			//  references to its host DSL which has derived classes, but the referencing class itself has no derived
			//  classes. The latter is an error situation while it handles cases for derived classes that are abstract.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				if (string.Compare(elementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built on first use and kept until Reset, so it reflects the
					// domain classes of the first partition that reaches this point.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// Tag names are matched with the same current-culture rule used for the
					// comparison above and for the table's key comparer.
					if (this.derivedClasses.TryGetValue(elementName, out derivedClass) && derivedClass != null)
					{
						// The cast holds for every entry, because the table lists only descendants
						// of PortMapping, whose serializers derive from this base; CreateInstance
						// on that serializer then builds the derived type.
						element = (serializationContext.Directory.GetSerializer(derivedClass.Id) as PortMappingSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates an instance of the model class from the Xml node.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> instance.</param>
		/// <param name="reader"><see cref="System.Xml.XmlReader"/> instance from which to parse the serialized model element.</param>
		/// <param name="partition">Partition.</param>
		/// <returns>An instance of FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping.</returns>
		/// <remarks>
		/// This method does not assign any values to properties or child instances.
		/// These are assigned in the Read method.
		/// </remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				// A missing Id is not an error: a fresh Guid is generated and a warning is logged,
				// so the element loads but gets a new identity, and references that used the old
				// identity do not resolve to it.
				Guid id = string.IsNullOrEmpty(idString) ? Guid.NewGuid() : new Guid(idString);
				if (string.IsNullOrEmpty(idString))
				{
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				return new PortMapping(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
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

			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> candidates = domainDataDirectory.GetDomainClass(PortMappingBase.DomainClassId).AllDescendants;
			if (candidates != null)
			{
				foreach (DomainClassInfo candidate in candidates)
				{
					// Abstract descendants are left out because they cannot be instantiated from
					// an element.
					if (candidate.ImplementationClass.IsAbstract) // count only instantiable classes
					{
						continue;
					}
					DomainClassXmlSerializer candidateSerializer = serializationContext.Directory.GetSerializer(candidate.Id); // ensure that such serializer exists
					if (candidateSerializer != null) // it always exists but this is the only way to access it
					{
						// Descendants whose serializer has an empty tag name can never match an
						// element and are not added to the table.
						string candidateElementName = candidateSerializer.XmlTagName;
						if (!string.IsNullOrEmpty(candidateElementName))
						{
							this.derivedClasses.Add(candidateElementName, candidate);
						}
					}
				}
			}
		}
		#endregion
		#endregion

		#region Moniker methods
		/// <summary>
		/// TryCreateMonikerInstance override.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> instance.</param>
		/// <param name="reader"><see cref="System.Xml.XmlReader"/> instance from which to parse the serialized model element.</param>
		/// <param name="sourceRolePlayer">Role player for which we are trying to create reference to a model element.</param>
		/// <param name="relDomainClassId">Parent element domain class id.</param>
		/// <param name="partition">Partition.</param>
		/// <returns>null if the serializer does not recognize the Xml element or the moniker emulating model element reached through given relationship otherwise.</returns>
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

			Moniker element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				if (string.Compare(elementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Unlike the element table, this table also holds abstract descendants, since
					// a reference may name an element of any descendant type.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(elementName, out derivedClass) && derivedClass != null)
					{
						element = (serializationContext.Directory.GetSerializer(derivedClass.Id) as PortMappingSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates an instance of the model class from the Xml node.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> instance.</param>
		/// <param name="reader"><see cref="System.Xml.XmlReader"/> instance from which to parse the serialized model element.</param>
		/// <param name="sourceRolePlayer">Role player for which we are trying to create reference to a model element.</param>
		/// <param name="relDomainClassId">Parent element domain class id.</param>
		/// <param name="partition">Partition.</param>
		/// <returns>An instance of FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping.</returns>
		/// <remarks>May return an existing element.</remarks>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string refName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A reference with no name cannot be resolved; a message is logged and null is
			// returned, so the caller sees no moniker.
			if (string.IsNullOrEmpty(refName))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			// relDomainClassId must name a relationship whose serializer is a
			// DomainRelationshipXmlSerializer; the resolution of refName to an element happens
			// later, through the returned moniker.
			Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, PortMappingBase.DomainClassId, refName, partition.Store);
			// Location, line and column let resolution errors point to this spot in the file; line
			// info is set only when the reader supplies it.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> candidates = domainDataDirectory.GetDomainClass(PortMappingBase.DomainClassId).AllDescendants;
			if (candidates != null)
			{
				foreach (DomainClassInfo candidate in candidates)
				{
					DomainClassXmlSerializer candidateSerializer = serializationContext.Directory.GetSerializer(candidate.Id); // ensure that such serializer exists
					if (candidateSerializer != null) // it always exists but this is the only way to access it
					{
						string candidateElementName = candidateSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(candidateElementName))
						{
							this.derivedClassMonikers.Add(candidateElementName, candidate);
						}
					}
				}
			}
		}
		#endregion
		#region Write methods and shortcuts
		/// <summary>
		/// WriteMoniker override.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> instance.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer"><see cref="System.Xml.XmlWriter"/> instance to which to write the serialized model element.</param>
		/// <param name="sourceRolePlayer">Role player for which we are trying to write reference to a model element.</param>
		/// <param name="relSerializer">Relationship serializer to use for writing references.</param>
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

			// The relationship serializer builds the reference string, so how a name is qualified
			// is decided there and not by this class.
			string refName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, refName);
			writer.WriteEndElement();
		}

		/// <summary>Writes element, writing child elements recursively.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer"><see cref="System.Xml.XmlWriter"/> instance to which to write the serialized element.</param>
		/// <param name="rootElementSettings">Settings used for custom serialization of model references.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Only a root element carries the schema namespace and the model namespace
			// declarations; nested elements are written without a namespace.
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
				// The version is written with all four parts, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written, in "D" form with hyphens, which CreateInstance parses back
			// into the same Guid on reading.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are given, while Read always tries to
			// read them; on reading they come before the child elements.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>Serializes properties of the element to Xml attributes.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer"><see cref="System.Xml.XmlWriter"/> instance to which to write the serialized element.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			PortMapping instance = element as PortMapping;
			if (!serializationContext.Result.Failed)
			{
				string propStorageValue = instance.Direction;

				if ((!serializationContext.Result.Failed) && 
					!string.IsNullOrEmpty(propStorageValue)) // suppress empty values
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "direction", propStorageValue);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string propStorageValue = instance.DataType;

				if ((!serializationContext.Result.Failed) && 
					!string.IsNullOrEmpty(propStorageValue)) // suppress empty values
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "dataType", propStorageValue);
				}
			}
		}

		/// <summary>Serializes elements: properties and child elements.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer"><see cref="System.Xml.XmlWriter"/> instance to which to write the serialized element.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);

			PortMapping instance = element as PortMapping;
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, instance, writer);
			}
		}
		#region WriteChildElements
		private static void WriteChildElements(SerializationContext serializationContext, PortMapping element, XmlWriter writer)
		{
			System.Collections.ObjectModel.ReadOnlyCollection<PortMappingHasAliasPorts> linksToAliasPorts = PortMappingHasAliasPorts.GetLinksToAliasPorts(element);
			// No wrapper is written when there are no alias ports, and on reading a missing
			// wrapper leaves the collection empty.
			if (!serializationContext.Result.Failed && linksToAliasPorts.Count > 0)
			{
				writer.WriteStartElement("aliasPorts");
				foreach (PortMappingHasAliasPorts instance in linksToAliasPorts)
				{
					// A failure stops the loop, but the wrapper is still closed so the XML stays
					// well formed.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Each link is written through its own serializer, which gives the full
					// relationship form that ReadPortMappingHasAliasPortsInstances expects first.
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Write(serializationContext, instance, writer);
				}
				writer.WriteEndElement();
			}
		}
		#endregion
		#endregion
		#region IDslSerializationHelper implementation

		/// <summary>Returns the qualified name for a given element.</summary>
		/// <param name="directory">XML serializer directory.</param>
		/// <param name="element">Referenced model element.</param>
		/// <returns>The fully qualified name for a given element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			PortMapping instance = element as PortMapping;
			string name = instance.Name;
			string parentsQualifier = null;
			// The qualified name is built from the chain of embedding parents, each parent's
			// serializer giving its own part.
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(instance as ModelElement);
			if (embeddingElement != null)
			{
				parentsQualifier = directory.GetSerializer(embeddingElement.GetDomainClass().Id).CalculateQualifiedName(directory, embeddingElement);
			}

			// With no parent qualifier, a port mapping named "P1" gives "/P1".
			if (string.IsNullOrEmpty(parentsQualifier))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", name);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(parentsQualifier))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentsQualifier, name);
			}
			else
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentsQualifier, name);
			}
		}

		/// <summary>
		/// Gets the qualifier part for a moniker of an element - the part relative to parent element.
		/// </summary>
		/// <param name="directory">XML serializer directory.</param>
		/// <param name="element">The moniker element for which to get the qualifier.</param>
		/// <returns>The moniker qualifier for a model element that is not in root.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			PortMapping instance = element as PortMapping;
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(instance as ModelElement);
			// The qualifier comes from the nearest embedding element; an element that is not
			// embedded has an empty qualifier.
			if (embeddingElement != null)
			{
				return directory.GetSerializer(embeddingElement.GetDomainClass().Id).GetMonikerQualifier(directory, embeddingElement);
			}

			return String.Empty;
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping serializer class.
	/// </summary>
	public class PortMappingSerializer : PortMappingSerializerBase
	{
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public PortMappingSerializer()
			: base()
		{
		}
		#endregion
	}
}
