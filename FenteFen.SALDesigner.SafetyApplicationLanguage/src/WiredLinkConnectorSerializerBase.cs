using System.Drawing;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

// Suppression ok here because of the large volume of partial classes
// representing the model for this DSL, each file of which generates this warning.
#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer for WiredLinkConnectorSerializer
	/// </summary>
	public abstract class WiredLinkConnectorSerializerBase : BinaryLinkShapeSerializer
	{
		#region Constructor, Reset
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Default constructor
		/// </summary>
		protected WiredLinkConnectorSerializerBase()
			: base()
		{
		}

		/// <summary>
		/// Resets the serializer instance before being reused.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Both lookup tables are cached per instance, so they are cleared here and rebuilt on
			// the next read against whatever domain data is then in use.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region XMLTagName methods
		/// <summary>
		/// Provides the XML tag name to be used for the element of this type being serialized into an XML doc.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "wiredLinkConnector"; }
		}

		/// <summary>
		/// Provides the Moniker Tag Name to be used in the moniker XML element.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "wiredLinkConnectorMoniker"; }
		}

		/// <summary>
		/// Provides the Name of the Attribute used for the Id value in the Xml reprsentation of a Moniker
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion

		#region Read methods

		/// <summary>
		/// Deserializes a DSL element instance according to the structure defined by this class's odel meta data and structure.
		/// </summary>
		/// <param name="serializationContext">Serialization context used for controlling and retriving serialization
		/// related information.</param>
		/// <param name="element">The element that will be deserialized to the reader.</param>
		/// <param name="reader">Xml reader to retrive the serialized xml from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (reader == null) throw new ArgumentNullException("reader");

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// An empty element such as <wiredLinkConnector ... /> has no children, so child
			// parsing is skipped and only the final Skip moves past it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				// Extension data is read before the regular child elements, matching Write, which
				// emits extensions before WriteElements.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					// Anything ReadElements leaves unconsumed while still positioned on an element
					// is reported and skipped; this guarantees the loop advances and cannot spin
					// on the same node.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Skip runs on every path, including after a failure, so the reader always ends past
			// this element's closing tag for the parent serializer.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Deserialize the properties off the element's attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context used for controlling and retriving serialization related information.</param>
		/// <param name="element">The element that will be deserialized to the reader.</param>
		/// <param name="reader">Xml reader to retrive the serialized xml from.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// If overriding, it is recommended that ReadPropertiesFromAttributes be called.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// "as" gives null for anything that is not a WiredLinkConnector, and the property
			// assignments below would then throw; element must be a WiredLinkConnector.
			WiredLinkConnector instance = element as WiredLinkConnector;
			// Each attribute is read only while the context has not failed, so the first hard
			// error stops further property reads.
			if (!serializationContext.Result.Failed)
			{
				string valueString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "color");
				// A missing attribute leaves the property at its current value, while an
				// unparsable one is reported and ignored rather than failing the load.
				if (valueString != null)
				{
					Color valueValue;
					if (SerializationUtilities.TryGetValue(serializationContext, valueString, out valueValue))
					{
						instance.Color = valueValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "color", typeof(Color), valueString);
					}

				}
			}
			if (!serializationContext.Result.Failed)
			{
				string valueString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "thickness");
				if (valueString != null)
				{
					float valueValue;
					if (SerializationUtilities.TryGetValue(serializationContext, valueString, out valueValue))
					{
						instance.Thickness = valueValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "thickness", typeof(float), valueString);
					}

				}
			}
			if (!serializationContext.Result.Failed)
			{
				string valueString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "expandedManuallyRouted");
				if (valueString != null)
				{
					bool valueValue;
					if (SerializationUtilities.TryGetValue(serializationContext, valueString, out valueValue))
					{
						instance.ExpandedManuallyRouted = valueValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "expandedManuallyRouted", typeof(bool), valueString);
					}

				}
			}
		}

		/// <summary>
		/// Deserializes elements properties onto a <see cref="ModelElement" /> that exist as xml sub-elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context used for controlling and retriving serialization related information.</param>
		/// <param name="element">The element that will be deserialized to the reader.</param>
		/// <param name="reader">Xml reader to retrive the serialized xml from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Attempts to create an instance of WiredLinkConnector from the reader
		/// </summary>
		/// <param name="serializationContext">Serialization context used for controlling and retrieving information.</param>
		/// <param name="reader">Xml reader to retrieve the serialized markup from.</param>
		/// <param name="partition">The partition this instance will be created on.</param>
		/// <returns>An instance of WiredLinkConnector.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{

			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (reader == null) throw new ArgumentNullException("reader");
			if (partition == null) throw new ArgumentNullException("partition");

			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				if (String.Compare(elementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built lazily on the first unrecognised tag and then kept
					// until Reset clears it; every later call reuses it, whatever partition it is
					// given.
					if (derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedDomainClass = null;
					// A tag that is neither this class's nor a known descendant's leaves element
					// null, so the caller gets null rather than an exception and decides how to
					// handle the unknown element.
					if (this.derivedClasses.TryGetValue(elementName, out derivedDomainClass))
					{
						if (derivedDomainClass != null)
						{
							// The "as" cast returns null if the serializer registered for a
							// descendant does not derive from this base, and the next line would
							// then throw NullReferenceException; every descendant's serializer
							// must derive from WiredLinkConnectorSerializerBase.
							WiredLinkConnectorSerializerBase derivedDomainSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as WiredLinkConnectorSerializerBase;
							element = derivedDomainSerializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates an instance for the supplied serialization context and xml reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context used be used for controlling and retriving information related to the serialization.</param>
		/// <param name="reader">Xml reader to retirve the serialized markup from.</param>
		/// <param name="partition">Partition the element being created should belong to.</param>
		/// <returns>An instance of WiredLinkConnector with required and neccessary information initialized.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string serializedId = reader.GetAttribute("Id");
			try
			{
				Guid idGuid;
				// A missing Id is replaced with a fresh Guid and a warning, so the connector still
				// loads; any moniker that pointed at it cannot resolve to the new value.
				if (String.IsNullOrEmpty(serializedId))
				{
					idGuid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idGuid);
				}
				else
				{
					// A malformed Id raises FormatException or OverflowException, handled below by
					// reporting it and returning null, so one bad element does not throw out of
					// the load.
					idGuid = new Guid(serializedId);
				}

				return new WiredLinkConnector(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, idGuid));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), serializedId);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), serializedId);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), serializedId);
			}
			return null;
		}

		/// <summary>
		/// Constructs the derived classes lookup table for efficient element creation.
		/// </summary>
		/// <param name="serializationContext">Serialization context used for controlling and retriving serialization related information.</param>
		/// <param name="domainDataDirectory">Directory containing meta data for this DSL.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tag names are matched with the current culture's comparer, the same comparison
			// TryCreateInstance uses for its own tag, so both paths agree on what counts as a
			// match.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(WiredLinkConnectorBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					// Abstract descendants are left out because no element can be created for
					// them; the moniker table built below keeps them, since a reference may name
					// any class in the hierarchy.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer dcxs = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (dcxs != null)
						{
							string elementName = dcxs.XmlTagName;
							if (!string.IsNullOrEmpty(elementName))
							{
								// Dictionary.Add throws ArgumentException if two descendant
								// serializers report the same tag name, so tag names must be
								// unique across the hierarchy.
								derivedClasses.Add(elementName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Serializes an instance moniker instance for the supplied model element instance into the provided XML writer.
		/// </summary>
		/// <param name="serializationContext">Context for serialization to provided by the caller for controlling serialization behavior.</param>
		/// <param name="reader">Xml reader to retrive the serialized moniker information from.</param>
		/// <param name="sourceRolePlayer">Instance of the source role player.</param>
		/// <param name="relDomainClassId">Domain relationship id for the instantiating relationship for the moniker.</param>
		/// <param name="partition">The partition on which the moniker being created should be placed.</param>
		/// <returns>Instance of the moniker.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (reader == null) throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null) throw new ArgumentNullException("partition");

			Moniker element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				if (String.Compare(elementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedDomainClass = null;
					if (this.derivedClassMonikers.TryGetValue(elementName, out derivedDomainClass))
					{
						if (derivedDomainClass != null)
						{
							// As in TryCreateInstance, a descendant whose serializer is not a
							// WiredLinkConnectorSerializerBase makes this cast null and the
							// following call throw.
							WiredLinkConnectorSerializerBase derivedDomainSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as WiredLinkConnectorSerializerBase;
							element = derivedDomainSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates an instance of the moniker for supplied serialization context and xml reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context used be used for controlling and retriving information related to the serialization.</param>
		/// <param name="reader">Xml reader to retirve the serialized markup from.</param>
		/// <param name="sourceRolePlayer">Instance of the role player whos property represents the relationship.</param>
		/// <param name="relDomainClassId">The classId opf the relationship.</param>
		/// <param name="partition">Partition the element being created should belong to.</param>
		/// <returns></returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string serializedId = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A moniker without an Id is reported and skipped with null instead of failing the
			// whole load.
			if (string.IsNullOrEmpty(serializedId))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid id = new Guid(serializedId);
				// The parsed Guid is written back in "D" form, for example 8-4-4-4-12 lowercase
				// hex digits with hyphens, so references spelled differently still yield the same
				// moniker key that CalculateQualifiedName produces when writing.
				serializedId = id.ToString("D", CultureInfo.CurrentCulture);
				MonikerKey monikerKey = new MonikerKey(serializedId, relDomainClassId, WiredLinkConnectorBase.DomainClassId, partition.Store);
				Moniker moniker = new Moniker(monikerKey, partition.Store);
				// Location, line and column are copied onto the moniker so that a reference which
				// later fails to resolve can be reported at its place in the file.
				moniker.Location = serializationContext.Location;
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
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), serializedId);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), serializedId);
				return null;
			}
		}

		/// <summary>
		/// Constructs the derived class monikers lookup table for efficient element creation.
		/// </summary>
		/// <param name="serializationContext">Serialization context used for controlling and retriving serialization related information.</param>
		/// <param name="domainDataDirectory">Directory containing meta data for this DSL.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(WiredLinkConnectorBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer dcxs = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (dcxs != null)
					{
						string monikerName = dcxs.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerName))
						{
							derivedClassMonikers.Add(monikerName, derivedClass);
						}
					}
				}
			}
		}
		#endregion

		#region Write Methods

		/// <summary>
		/// Serializes an instance of a model element for the supplied model element instance into the provided XML writer.
		/// </summary>
		/// <param name="serializationContext">Context for serialization to provided by the caller for controlling serialization behavior.</param>
		/// <param name="element">An instance of ModelElement to the serialized.</param>
		/// <param name="writer">Provides an interface for which the xml representation of the model element should be writen into</param>
		/// <param name="sourceRolePlayer">Instance of the source role player.</param>
		/// <param name="relSerializer">Instance of the relationship serializer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (writer == null) throw new ArgumentNullException("writer");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");

			// The moniker carries only the referenced connector's Guid, the same value
			// CalculateQualifiedName returns and CreateMonikerInstance rebuilds.
			string serializedId = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, serializedId);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes an instance of a model element for the supplied model element instance into the provided XML writer.
		/// </summary>
		/// <param name="serializationContext">Context for serialization to provided by the caller for controlling serialization behavior.</param>
		/// <param name="element">An instance of ModelElement to the serialized.</param>
		/// <param name="writer">Provides an interface for which the xml representation of the model element should be writen into</param>
		/// <param name="rootElementSettings">Additional settings applicable for the model root. Can be null.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (writer == null) throw new ArgumentNullException("writer");

			// A schema namespace is written only when the connector is serialized as a root with a
			// target namespace; otherwise the tag is written without one.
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

			// The Id is written in "D" form, matching what CreateInstance parses and what monikers
			// refer to.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (rootElementSettings != null)
			{
				// Extensions are not written for invariant fragments
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}

			// Child elements are written only if property and extension writing succeeded, but the
			// end tag is always written so the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes model element properties into the xml as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context used for controlling and retriving serialization related information.</param>
		/// <param name="element">The element that will be serialized into the Xml.</param>
		/// <param name="writer">Xml writer used to write elements into Xml.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// If overriding, it is recommended that WritePropertiesAsAttributes be called.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			WiredLinkConnector instance = element as WiredLinkConnector;
			if (!serializationContext.Result.Failed)
			{
				Color valueValue = instance.Color;
				string valueString = SerializationUtilities.GetString(serializationContext, valueValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "color", valueString);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				float valueValue = instance.Thickness;
				string valueString = SerializationUtilities.GetString(serializationContext, valueValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "thickness", valueString);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				bool valueValue = instance.ExpandedManuallyRouted;
				string valueString = SerializationUtilities.GetString(serializationContext, valueValue);
				if (!serializationContext.Result.Failed)
				{
					// expandedManuallyRouted is left out when its value is "False" unless defaults
					// are requested; on reading, an absent attribute leaves the property
					// unchanged.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueString, "False") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "expandedManuallyRouted", valueString);
					}
				}
			}
		}

		/// <summary>
		/// Serializes model elements properties into the xml as sub elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context used for controlling and retriving serialization related information.</param>
		/// <param name="element">The element that will be serialized into the Xml.</param>
		/// <param name="writer">Xml writer used to write elements into Xml.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Calculate the qualified name for the passed in element.
		/// </summary>
		/// <param name="directory">Directory for getting other serializers.</param>
		/// <param name="element">The model element being serialized</param>
		/// <returns>Qualified name for the element</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) throw new ArgumentNullException("directory");
			if (element == null) throw new ArgumentNullException("element");

			// The qualified name is simply the element's Guid; GetMonikerQualifier returns an
			// empty string, so no qualifier prefixes it.
			return (element as WiredLinkConnector).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the qualifier segments for the element being serialized.
		/// </summary>
		/// <param name="directory">Directory for getting other serializers.</param>
		/// <param name="element">The model element being serialized</param>
		/// <returns>Moniker Qualifier for the element.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) throw new ArgumentNullException("directory");
			if (element == null) throw new ArgumentNullException("element");

			return string.Empty;
		}
		#endregion
	}

	/// <summary>
	/// Serializer for WiredLinkConnectorSerializer
	/// </summary>
	public class WiredLinkConnectorSerializer : WiredLinkConnectorSerializerBase
	{
		#region Constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public WiredLinkConnectorSerializer()
			: base()
		{
		}
		#endregion

	}
}

#pragma warning restore 1591
