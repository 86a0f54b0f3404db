using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer FunctioBlockHasInPortsSerializer for the SafetyApplicationLanguage DomainModel.
	/// </summary>
	public class FunctioBlockHasInPortsSerializer : FunctionBlockBaseHasInPortsSerializer
	{
		#region Constructor, Factory

		/// <summary>
		/// Constructor.
		/// </summary>
		public FunctioBlockHasInPortsSerializer() : base()
		{
		}

		/// <summary>
		/// Clears the cached lookup tables of derived classes.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Both lookup tables are built lazily on first use from the current serialization
			// directory; clearing them here forces a rebuild against whatever directory the next
			// load uses.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// A list of derived DomainClass names.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;

		/// <summary>
		/// Lookup table of derived DomainClass monikers.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;

		/// <summary>
		/// Provides the tag name that serves as the root element when this serializer persists an instance.
		/// </summary>
		/// <value>The serializer xml root element name.</value>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "functioBlockHasInPorts"; }
		}
		/// <summary>
		/// Provides the tag name that serves as the root element when this serializer persists relationship monikers.
		/// </summary>
		/// <value>The serializer xml moniker root element name.</value>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "functioBlockHasInPortsMoniker"; }
		}

		/// <summary>
		/// Provides the attribute name that serves as the attribute that serializes a relationship moniker.
		/// </summary>
		/// <value>The moniker attribute name.</value>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return
					"Id";
			}
		}
		#endregion

		#region Overriden Methods

		/// <summary>
		/// Called when reader is positioned at the root element.  Should not consume whitespace past the end walue of the element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to deserialize into, or null.</param>
		/// <param name="reader">The reader to read the serialized data from.</param>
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

ReadPropertiesFromAttributes(serializationContext, element, reader);
if (!serializationContext.Result.Failed)
{
	if (!reader.IsEmptyElement)
	{
		SerializationUtilities.SkipToFirstChild(reader);
		SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
		// The target role player (the in-port) is read before any other child elements, mirroring
		// Write, which emits the in-port immediately after the attributes and extensions.
		ReadTargetRolePlayer(serializationContext, element, reader);
		// Each pass must consume at least one element; if ReadElements leaves the reader on an
		// element it did not recognise, that element is reported and skipped below, so the loop
		// always advances.
		while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
		{
			ReadElements(serializationContext, element, reader);
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				// Skip unrecognized xml input element. This also prevents infinite loop.
				SerializationUtilities.Skip(reader);
			}
		}
	}
	else
	{
		// An empty element has no child for the in-port, so the link cannot be completed; this is
		// reported rather than thrown, and reading continues.
		ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FunctioBlockHasInPorts");
	}
}
			// Runs on every path, including failure and the empty-element case, so the reader
			// always ends past this element and the caller can continue with the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Test whether the reader is positioned at one of the applicable root elements.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader to use for this serializer.</param>
		/// <param name="partition">The partition in which the instance should be created.</param>
		/// <returns>The <b>ModelElement</b> instance that was created, or null if the reader is not positioned at an applicable element.</returns>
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
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Test whether the reader is positioned at one of the applicable root element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader to use for this serializer.</param>
		/// <param name="partition">The partition in which the instance should be created.</param>
		/// <returns>The <b>ElementLink</b> instance that was created, or null if the reader is not positioned at an applicable element.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement instance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// When only derived types are wanted, an exact match on this class's own tag is
				// ignored and only the derived-class table is consulted.
				if (!derivedTypesOnly
				 && String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once and then reused until Reset, so serializers
					// registered after the first lookup are not seen until then.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					// A tag unknown to both this class and its descendants leaves the result null,
					// which tells the caller that this serializer does not apply.
					if (derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// The cast assumes every non-abstract descendant's serializer derives from
						// this serializer; if it does not, the cast yields null and the call
						// throws.
						instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FunctioBlockHasInPortsSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return instance;
		}

		/// <summary>
		/// Create an instance of the domain class associated with this serializer, as long as the attributes in the reader indicate that the serializer serialized this data.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The <b>XmlReader</b> to read the serialized data from.</param>
		/// <param name="partition">The partition in which the instance should be created.</param>
		/// <returns>The <b>ModelElement</b> instance that was created, or null if the current element isn't an instance that was serialized by this serializer.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idValue = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id does not fail the load: a fresh Guid is generated and a
				// message is logged, so the link still gets created, but with an identity that
				// differs from run to run.
				if (string.IsNullOrEmpty(idValue))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idValue);
				}
				// Both role players start as placeholders; the real function block and in-port are
				// attached later, as the elements around this one are read.
				return new FunctioBlockHasInPorts(partition, new RoleAssignment[]{
						RoleAssignment.CreatePlaceholderRoleAssignment(FunctioBlockHasInPorts.FunctionBlockDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(FunctioBlockHasInPorts.InPortDomainRoleId)
					}, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
				);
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

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FunctioBlockHasInPorts.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClassinfo in derivedDomainClasses)
				{
					// Abstract descendants are skipped because no instance of them can be created
					// from XML; the moniker table below does not skip them, since it only resolves
					// references.
					if (!derivedDomainClassinfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClassinfo.Id);
						if (derivedSerializer != null)
						{
							string derivedSerializerTagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedSerializerTagName))
							{
								// Dictionary.Add throws if two descendants share a tag name, so
								// tag names must be unique across the hierarchy.
								derivedClasses.Add(derivedSerializerTagName, derivedDomainClassinfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Test whether the reader is positioned at one of the applicable root element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader to use for this serializer.</param>
		/// <param name="sourceRolePlayer">The ModelElement that plays the source role of this relationship (if any).</param>
		/// <param name="relDomainClassId">The Id of the domain class for this relationship.</param>
		/// <param name="partition">The partition in which the instance should be created.</param>
		/// <returns>The <b>Moniker</b> instance that was created, or null if the reader is not positioned at an applicable element.</returns>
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

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (String.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						moniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FunctioBlockHasInPortsSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Create a moniker instance, as long as the attributes in the reader indicate that the serializer serialized this data.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader to read the serialized data from.</param>
		/// <param name="sourceRolePlayer">The ModelElement that plays the source role of this relationship (if any).</param>
		/// <param name="relDomainClassId">The Id of the domain class for this relationship.</param>
		/// <param name="partition">The partition in which the instance should be created.</param>
		/// <returns>The Moniker instance that was created, or null.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string idValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute
				(
					serializationContext, 
					sourceRolePlayer, 
					reader, 
					MonikerAttributeName
				);
			// A reference without an Id is reported and dropped, so the link stays unresolved
			// instead of pointing to a wrong element.
			if (string.IsNullOrEmpty(idValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				Guid idValueGuid = new Guid(idValue);
				// The Id is normalised to the lowercase hyphenated "D" form, for example
				// "{0A1B...}" becomes "0a1b...", so its key matches the text written by
				// CalculateQualifiedName whatever spelling the file used.
				idValue = idValueGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(idValue, relDomainClassId, FunctioBlockHasInPorts.DomainClassId, partition.Store), partition.Store);

				// Location, line and column are recorded so that a reference that cannot later be
				// resolved can be reported at its place in the file.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo readerLineInfo = reader as IXmlLineInfo;
				if (readerLineInfo != null)
				{
					moniker.Line = readerLineInfo.LineNumber;
					moniker.Column = readerLineInfo.LinePosition;
				}
				
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idValue);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idValue);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FunctioBlockHasInPorts.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClassinfo in derivedDomainClasses)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClassinfo.Id);
					if (derivedSerializer != null)
					{
						string derivedSerializerTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedSerializerTagName))
						{
							// As with the instance table, duplicate moniker tag names among
							// descendants make Add throw.
							derivedClassMonikers.Add(derivedSerializerTagName, derivedDomainClassinfo);
						}
					}
				}
			}
		}
		/// <summary>
		/// Called to serialize a ModelElement when it plays the source role of a relationship.  The source role and target role are
		/// passed in so that monilkers can be written accordingly.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to serialize.</param>
		/// <param name="writer">The <b>XmlWriter</b> to write the serialized data to.</param>
		/// <param name="sourceRolePlayer">The ModelElement that plays the source role of this relationship (if any).</param>
		/// <param name="relSerializer">The serializer element for the relationship in which this moniker resides.</param>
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

			// A reference to the link is stored as its Id alone, since GetMonikerQualifier
			// contributes an empty qualifier.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);

			writer.WriteStartElement(MonikerTagName);
SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString
	(
		serializationContext, 
		element, 
		writer, 
		MonikerAttributeName, 
		qualifiedName
	);
			writer.WriteEndElement();

		}

		/// <summary>
		/// Serializes the given relationship instance into XML.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element to serialize.</param>
		/// <param name="writer">The writer to use for this serializer.</param>
		/// <param name="rootElementSettings">Settings indicating that the element being serialized is a root element.</param>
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

			// A namespace is declared only when this element is written as a document root and a
			// target namespace is set; nested links inherit the namespace of their parent.
			if ((rootElementSettings != null)
				 &&
			    !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null
				&&
				rootElementSettings.Version != null)
			{
				// ToString(4) writes all four version parts, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only for root elements, and only while no earlier step has
			// failed.
			if ((rootElementSettings != null)
				 && !serializationContext.Result.Failed)
			{
			    SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
// The cast assumes that this serializer is only ever handed a FunctioBlockHasInPorts; the in-port
// is written as a nested child, and Read expects it in exactly this position.
ModelElement child0 = (element as FunctioBlockHasInPorts).InPort;
serializationContext.Directory.GetSerializer(child0.GetDomainClass().Id).Write(serializationContext, child0, writer);

			// The remaining child elements are skipped after a failure, but the end tag is still
			// written, so the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		/// <summary>
		/// Use a simple guid version of the element id, the implied getMonikerQualifier here is string.empty. 
		/// </summary>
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

		// This must produce the same "D" format that CreateMonikerInstance normalises to, or saved
		// references would not resolve when the file is loaded again.
		return (element as FunctioBlockHasInPorts).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);}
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

		return string.Empty;}
			/// <summary>
		/// The default for this serializer is <b>true</b>.
		/// </summary>
		/// <value>
		/// Indicates whether the Id should be serialized and used to create instances.
		/// </value>
		public override bool SerializesId
		{
			get
			{
				// The Id attribute is always written and is read back in CreateInstance, so links
				// keep their identity across a save and reload.
				return true;
			}
		}

		/// <summary>
		/// Indicates whether to use nested relationship serializers to represent references to this instance in other parts of the model.
		/// </summary>
		/// <value>
		/// The default for this serializer should almost always be <b>true</b>.
		/// </value>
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
