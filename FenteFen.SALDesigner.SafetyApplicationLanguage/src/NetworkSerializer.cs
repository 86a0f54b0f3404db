using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer for Network elements. Reads and writes the "Network" tag, with the name, intId,
	/// order and notes attributes and a "functionBlocks" child holding the embedded function
	/// blocks. References to a network are written as "networkMoniker" elements keyed by the "name"
	/// attribute.
	/// </summary>
	public class NetworkSerializer : NamedElementSerializer
	{
		/// <summary>
		/// Maps an element tag name to a concrete descendant domain class. It is built lazily on
		/// the first unknown tag and cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps a moniker tag name to a descendant domain class. It is built lazily and cleared by
		/// Reset, like derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public NetworkSerializer()
		{
		}

		#region Class Overrides

		/// <summary>
		/// Format element state back to a pristine state.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both tables forces a rebuild on the next lookup, so they follow the current
			// serializer directory.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// Get name of the Xml tag for the base type of this class.
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Network"; }
		}

		/// <summary>
		/// Get the name of the Moniker Xml tag for the base type of this class
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "networkMoniker"; }
		}

		/// <summary>
		/// Get the name of the Moniker Xml tag for the base type of this class
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "name"; }
		}

		/// <summary>
		/// Read an element's state from the serialized form.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element being deserialized.</param>
		/// <param name="reader">Reader from which to read the serialized form.</param>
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
			// An empty element such as <Network/> has no children, so skipping to a child here
			// would consume the following sibling.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Position to the first child element after the root
				SerializationUtilities.SkipToFirstChild(reader);
				// Read extension element first.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// Each pass reads the known children. Anything still positioned on an element
				// afterwards is unexpected: it is reported and skipped so the loop keeps moving
				// and cannot spin on the same node.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
				ReadElements(serializationContext, element, reader);
				// Bail on unexpected elements
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					// Skip all nested read close tags for the unknown element.
					SerializationUtilities.Skip(reader);
				}
			}
			}
			// Position to the first child element after the end element of the current root
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Deserialize properties that are serialized as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element being deserialized.</param>
		/// <param name="reader">Reader from which to read the serialized form.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// The element is assumed to be a Network. Any other type would fail with a null
			// reference at the first attribute that is present.
			Network instanceOfNetwork = element as Network;
			if (!serializationContext.Result.Failed)
			{
				string propertyValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "networkName");
				if (propertyValue != null)
				{
					string castValue;
					if (SerializationUtilities.TryGetValue(serializationContext, propertyValue, out castValue))
					{
						instanceOfNetwork.NetworkName = castValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "networkName", typeof(string), propertyValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// intId is set through the domain property directly rather than through a setter
				// on Network. This stores the value even where the public accessor would not allow
				// it.
				string propertyValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "intId");
				if (propertyValue != null)
				{
					int castValue;
					if (SerializationUtilities.TryGetValue(serializationContext, propertyValue, out castValue))
					{
						// A value that cannot be converted is not applied. It is reported as an
						// ignored value and reading carries on with the next attribute.
						instanceOfNetwork.Partition.DomainDataDirectory.GetDomainProperty(Network.IntIdDomainPropertyId).SetValue(instanceOfNetwork, castValue);
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "intId", typeof(int), propertyValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// networkOrderId is parsed as a short, so a value outside -32768..32767 fails the
				// conversion and is ignored with a message.
				string propertyValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "networkOrderId");
				if (propertyValue != null)
				{
					short castValue;
					if (SerializationUtilities.TryGetValue(serializationContext, propertyValue, out castValue))
					{
						instanceOfNetwork.NetworkOrderId = castValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "networkOrderId", typeof(short), propertyValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string propertyValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "notes");
				if (propertyValue != null)
				{
					string castValue;
					if (SerializationUtilities.TryGetValue(serializationContext, propertyValue, out castValue))
					{
						instanceOfNetwork.Notes = castValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "notes", typeof(string), propertyValue);
					}
				}
			}
		}

		/// <summary>
		/// The base class reads its own children first, so any children it consumes come before
		/// "functionBlocks" in the file.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);

			Network instanceOfNetwork = element as Network;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Check for child elements.
				ReadChildElements(serializationContext, instanceOfNetwork, reader);
			}
		}

		/// <summary>
		/// Only a "functionBlocks" element at the current position is handled. The tag match is
		/// case-sensitive and uses the current culture.
		/// </summary>
		private static void ReadChildElements(SerializationContext serializationContext, Network element, XmlReader reader)
		{
			// Role FunctionBlockBases
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element && string.Compare(reader.LocalName, "functionBlocks", System.StringComparison.CurrentCulture) == 0)
			{
			// An empty <functionBlocks/> is skipped as a whole, because descending into it would
			// move into the next sibling.
			if (reader.IsEmptyElement)
			{
					SerializationUtilities.Skip(reader);
				}
				else
				{
					SerializationUtilities.SkipToFirstChild(reader);
					ReadNetworkHasFunctionBlockBasesInstances(serializationContext, element, reader);
					// This skip steps past the closing </functionBlocks> after its children have
					// been read.
					SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Each child is tried first in the full relationship form and then as a bare function
		/// block. A child matching neither is skipped, so one unknown tag does not stop the
		/// remaining blocks from loading.
		/// </summary>
		private static void ReadNetworkHasFunctionBlockBasesInstances(SerializationContext serializationContext, Network element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Deserialize the embedded relationship element.
				NetworkHasFunctionBlockBases networkHasFunctionBlockBases = serializationContext.Directory.GetSerializer(NetworkHasFunctionBlockBases.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as NetworkHasFunctionBlockBases;
				if (networkHasFunctionBlockBases != null)
				{
					// The network end of the link must be set before Read, so the link is attached
					// to this network while its contents are read.
					DomainRoleInfo.SetRolePlayer(networkHasFunctionBlockBases, NetworkHasFunctionBlockBases.NetworkDomainRoleId, element);
					serializationContext.Directory.GetSerializer(networkHasFunctionBlockBases.GetDomainClass().Id).Read(serializationContext, networkHasFunctionBlockBases, reader);
					// The link serializer has moved the reader past the child, so the loop
					// continues with the next child.
					continue;
				}


				FunctionBlockBase functionBlockBase = serializationContext.Directory.GetSerializer(FunctionBlockBase.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FunctionBlockBase;
				if (functionBlockBase != null)
				{
					// The bare element form is still accepted. A message asks for the relationship
					// form, and the block is then linked by adding it to the collection.
					ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(NetworkHasFunctionBlockBases));

					element.FunctionBlockBases.Add(functionBlockBase);
					serializationContext.Directory.GetSerializer(functionBlockBase.GetDomainClass().Id).Read(serializationContext, functionBlockBase, reader);
					continue;
				}

				// Skip invalid or unrecognized Xml element.
				SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
        /// Create an instance this class or of the appropriate derived class if serialized form as
        /// an Xml element matches another registered tag.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="reader">Reader from which to read the serialized form.</param>
        /// <param name="partition">Partition in which the instance should be created.</param>
        /// <returns>Instance of this class or null.</returns>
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
			ModelElement instance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string rootXmlName = reader.LocalName;
				// The tag must match exactly, case-sensitive under the current culture. Other tags
				// are looked up among the descendant classes.
				if (string.Compare(rootXmlName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					instance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// This instance's serializer will not handle this Xml element.
					// Check lookup tables for a derived class that will.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo classInfo = null;
					// An unknown tag returns null, which lets the caller try other serializers or
					// skip the element.
					if ((derivedClasses.TryGetValue(rootXmlName, out classInfo)) && (classInfo != null))
					{
						// The cast assumes every descendant serializer derives from
						// NetworkSerializer. If one does not, this call fails with a null
						// reference.
						instance = (serializationContext.Directory.GetSerializer(classInfo.Id) as NetworkSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Create an instance of the class to be populated by deserialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Reader from which to read the serialized form of this element.</param>
		/// <param name="partition">Partition to access store.</param>
		/// <returns>Instance to populate; otherwise null indicates that serializer should create a new instance of this class.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The Id attribute is required for a stable identity. When it is absent or empty, a
			// new Guid is used and reported, so references to the old id will not resolve.
			string rootIdString = reader.GetAttribute("Id");
			try
			{
				Guid rootId;
				if (string.IsNullOrEmpty(rootIdString))
				{
					rootId = Guid.NewGuid();

					ComponentsSerializationBehaviorSerializationMessages.MissingId(
						serializationContext,
						reader,
						rootId);
				}
				else
				{
					// The string must use one of the formats that Guid accepts, otherwise a
					// FormatException is thrown. Each failure is reported as an invalid Id and the
					// method returns null.
					rootId = new Guid(rootIdString);
				}
				return new Network(
					partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, rootId) //Id
					);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), rootIdString);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), rootIdString);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), rootIdString);
			}
			return null;
		}

		#region Lookup optimization methods
		/// <summary>
		/// Construct a lookup table containing domain classes that derive from this class
		/// based on Xml tag name. This improves read performance by eliminating
		/// multiple iterations over serializers trying to find a match.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">Domain data directory</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Abstract classes are left out because they cannot be created. Adding a second class
			// with the same tag name throws an ArgumentException from Add.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(Network.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = thisClass.AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Duplicate tag names among descendants would throw here, so each
								// concrete descendant needs a unique tag.
								derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Create an instance this class or of the appropriate derived class
		///  for a moniker serialized as an Xml element.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Reader from which to read the serialized form.</param>
		/// <param name="sourceRolePlayer">RolePlayer linked to the returned partially deserialized target.</param>
		/// <param name="relDomainClassId">Parent relationship class instance.</param>
		/// <param name="partition">Owning partition.</param>
		/// <returns>Partially deserialized target element or null.</returns>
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
				string rootXmlName = reader.LocalName;
				if (string.Compare(rootXmlName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// This instance's serializer will not handle this Xml element.
					// Check lookup tables for a derived class that will.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo classInfo = null;
					if ((derivedClassMonikers.TryGetValue(rootXmlName, out classInfo)) && (classInfo != null))
					{
						moniker = (serializationContext.Directory.GetSerializer(classInfo.Id) as NetworkSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Create an instance of the class to be populated by deserialization from the moniker..
		/// Create a moniker for an element of type <see cref="Network"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Reader from which to read the serialized form of this element.</param>
		/// <param name="sourceRolePlayer">Source element calling this instance</param>
		/// <param name="relDomainClassId">DomainClassId of source relationship</param>
		/// <param name="partition">Owning partition</param>
		/// <returns>Moniker to populate; otherwise null indicates that serializer should create a new instance of this element.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is read on behalf of the referring element, because the referenced
			// network may not exist yet.
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing or empty name is reported, and no moniker is created for this reference.
			if (string.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			// The relationship serializer turns the name into an unresolved moniker, which is
			// resolved later. The cast assumes relDomainClassId names a relationship serializer.
			Moniker newMoniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, Network.DomainClassId, monikerValue, partition.Store);
			// The file location, line and column are stored so that a failed resolution can point
			// at this exact spot in the XML.
			newMoniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				newMoniker.Line = lineInfo.LineNumber;
				newMoniker.Column = lineInfo.LinePosition;
			}
			return newMoniker;
		}

		/// <summary>
        /// Construct a lookup table containing domain classes that derive from this class
        /// based on monikerized Xml tag name. This improves read performance by eliminating
        /// multiple iterations over serializers trying to find a match.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="domainDataDirectory">Domain data directory</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(Network.DomainClassId);

			// Unlike the element table, abstract descendants are kept here, because a reference
			// can target an abstract type.
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = thisClass.AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}

		#endregion //Lookup optimization methods

		/// <summary>
        /// Serialize a model element moniker to Xml.
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">Writer to which to write serialized output.</param>
		/// <param name="sourceRolePlayer">Source element of the relationship.</param>
		/// <param name="relSerializer">Serializer for the parent relationship.</param>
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
			// The reference text comes from the relationship serializer. For this serializer it is
			// the value that CreateMonikerInstance reads back from the "name" attribute.
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element) as string;

			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serialize a model element and its state to Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">Writer to which to write serialized output.</param>
		/// <param name="rootElementSettings">Settings instance indicating some generalized information about the writing. A derived serializer class can send an instance of a class that derived from <see cref="Microsoft.VisualStudio.Modeling.RootElementSettings" /> class to provide specific class information.</param>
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
			// Write the beginning of the element
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// Write version as an attribute
			if (rootElementSettings != null && (rootElementSettings.Version != null))
			{
				// Version.ToString(4) needs all four version parts. A version with fewer parts
				// makes this throw an ArgumentException.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Write the element's id
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			// Write the element's properties that are serialized as attributes.
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for a root element. They are read back in Read before
			// any other child.
			if (rootElementSettings != null)
			{
				// Write attributes of extension elements:
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}

			// Write the role properties and embedded child elements.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes properties of an element as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">Writer to which to write serialized output.
		/// Must be positioned on an xml element; attributes will be attached to this element.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			Network instanceOfNetwork = element as Network;

			if (!serializationContext.Result.Failed)
			{
				string propertyValue = instanceOfNetwork.NetworkName as string;
				if (!serializationContext.Result.Failed && propertyValue != null)
				{
					// An empty network name is left out unless default values are requested. On
					// reading, a missing attribute leaves the name at its default.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValue, string.Empty) != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "networkName", propertyValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// intId is always written, including the value 0.
				int propertyValue = instanceOfNetwork.IntId;
				string propertyValueAsString = SerializationUtilities.GetString(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "intId", propertyValueAsString);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				short propertyValue = instanceOfNetwork.NetworkOrderId;
				string propertyValueAsString = SerializationUtilities.GetString(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// -1 counts as the default order and is left out of the file. Any other value,
					// including 0, is written.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueAsString, "-1") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "networkOrderId", propertyValueAsString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string propertyValue = instanceOfNetwork.Notes as string;
				// Notes are written only when they are non-empty, even if default values are
				// requested.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propertyValue))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "notes", propertyValue);
				}
			}
		}

		/// <summary>
		/// Serializes child elements of an element.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">Writer to which to write serialized output.
		/// Must be positioned on the end tag of the element.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);

			Network instanceOfNetwork = element as Network;
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, instanceOfNetwork, writer);
			}
		}

		private static void WriteChildElements(SerializationContext serializationContext, Network element, XmlWriter writer)
		{
			// Role FunctionBlockBases
			ReadOnlyCollection<NetworkHasFunctionBlockBases> functionBlockBasesLinks = NetworkHasFunctionBlockBases.GetLinksToFunctionBlockBases(element);
			// The "functionBlocks" wrapper is written only when at least one link exists. On
			// reading, its absence means the network has no blocks.
			if (!serializationContext.Result.Failed && functionBlockBasesLinks.Count > 0)
			{
				writer.WriteStartElement("functionBlocks");
				foreach (NetworkHasFunctionBlockBases link in functionBlockBasesLinks)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Each link is written in full relationship form, which is the form
					// ReadNetworkHasFunctionBlockBasesInstances expects first.
					serializationContext.Directory.GetSerializer(link.GetDomainClass().Id).Write(serializationContext, link, writer);
				}
				writer.WriteEndElement();
			}

		}

		/// <summary>
		/// Calculate a qualified name for the current element.
		/// </summary>
		/// <param name="directory">Domain data directory</param>
		/// <param name="element">Element being calculated</param>
		/// <returns>Fully qualified name of the element.
		/// The fully qualified name of the model plus the fully qualified name of the parent plus the name of this element.</returns>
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
			Network instanceOfNetwork = element as Network;

			string name = instanceOfNetwork.Name;
			string parentQualifiedName = null;

			// The name is built from the embedding chain. For example, a network "N1" with an
			// unnamed parent gives "/N1", and with a parent "/P" it gives "/P/N1".
			ModelElement parent = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(instanceOfNetwork);
			if (parent != null)
			{
				parentQualifiedName = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
			}
			if (string.IsNullOrEmpty(parentQualifiedName))
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			// A fully qualified parent already starts with "/", so only the separator is added.
			// Otherwise a leading "/" is added to the front.
			if (SimpleMonikerResolver.IsFullyQualified(parentQualifiedName))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentQualifiedName, name);
			}
			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifiedName, name);
		}

		/// <summary>
		/// Determine the qualifier for moniker reference this element.
		/// </summary>
		/// <param name="directory">Domain data directory</param>
		/// <param name="element">Element being monkerized.</param>
		/// <returns>A qualifier string: null indicates none, otherwise "".</returns>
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
			Network instanceOfNetwork = element as Network;

			// A network has no qualifier of its own and takes the one from its embedding parent. A
			// network without a parent gets the empty string.
			ModelElement parent = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(instanceOfNetwork);
			if (parent != null)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
			return string.Empty;
		}
		#endregion //Class Overrides
	}
}
