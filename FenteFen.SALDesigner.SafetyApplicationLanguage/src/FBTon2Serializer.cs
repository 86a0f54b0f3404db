using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Drawing = global::System.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBTon2SerializerBase
	/// <summary>
	/// Provides serialization and deserialization helpers for the FBTon2
	/// domain class. This class provides methods for working with
	/// XML elements that serialize FBTon2s.
	/// </summary>
	public abstract class FBTon2SerializerBase : FunctionBlockSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		protected FBTon2SerializerBase()
		{
		}

		#endregion
		#region Resetting state
		/// <summary>
		/// Clear all cached serializer state.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the cached tables makes the next read rebuild them, so a serializer reused
			// with a different directory does not resolve tags against stale classes.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		#endregion
		#region Name of root XML element
		/// <summary>
		/// Returns the name of the root XML element for this class.
		/// </summary>
		/// <value>This serializer returns "fBTon2".</value>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get {
				return "fBTon2";
			}
		}

		#endregion
		#region Name of moniker XML element
		/// <summary>
		/// Returns the name of the moniker XML element for this class.
		/// </summary>
		/// <value>This serializer returns "fBTon2Moniker".</value>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get {
				return "fBTon2Moniker";
			}
		}

		#endregion
		#region Name of the member of the FBTon2 moniker that contains the target's moniker name
		/// <summary>
		/// Returns the name of the moniker attribute.
		/// </summary>
		/// <value>This serializer returns "name".</value>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get {
				return "name";
			}
		}

		#endregion
		#region Deserialization

		/// <summary>
		/// Reads an instance of FBTon2 from the current element in the XML reader.
		/// </summary>
		/// <remarks>
		/// Reads the properties from the attributes of the current XML element.
		/// If serializationContext.Result indicates success afterwards,
		/// then processes any child extensions of the current XML element by calling
		/// SafetyApplicationLanguageSerializationHelper::ReadExtensions(SerializationContext, ModelElement, XmlReader)
		/// and reads the embedded elements.
		/// </remarks>
		/// <param name="serializationContext">Serialization context used during streaming and resource tracking.</param>
		/// <param name="element">ModelElement that is populated from the current XML element.</param>
		/// <param name="reader">XML reader providing the serialized format of the element. Reading begins at the current value of the XmlReader.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			if(reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Extensions must be read before embedded elements. ReadExtensions expects to sit
				// on the first child, and ReadElements then continues from wherever extensions
				// stopped.
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// ReadElements consumes only children it recognises. Any element still current
				// afterwards is unknown: it is reported and skipped, and the loop retries. The
				// loop ends at the end tag, at EOF, or on the first failure.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Runs on every path, including empty elements and failures. It consumes the rest of
			// this element, so the reader ends up past its end tag and the caller continues at the
			// next sibling. Without it the caller would re-read this element's content.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the attributes of the current element in the XmlReader and sets properties on the ModelElement.
		/// </summary>
		/// <remarks>
		/// Calls the base class implementation of ReadPropertiesFromAttributes(SerializationContext, ModelElement, XmlReader).
		/// If serializationContext.Result indicates success after calling the
		/// base ReadPropertiesFromAttributes method, then sets the NumberOfInputs
		/// property on the FBTon2. Sets StartsWithRemainingTime
		/// property on the FBTon2. Reading begins at the current value of the XmlReader.
		/// </remarks>
		/// <param name="serializationContext">Serialization context used during streaming and resource tracking.</param>
		/// <param name="element">ModelElement on which properties are set.</param>
		/// <param name="reader">XmlReader providing attributes of the serialized element. Reading begins at the current value of the XmlReader.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The base reads the inherited attributes first. A failure there stops this class from
			// reading its own attributes.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			FBTon2 instance = element as FBTon2;
			// Each attribute is tried only while no earlier step has failed. A value that cannot
			// be parsed is reported as ignored, the property keeps its current value, and reading
			// goes on.
			if (!serializationContext.Result.Failed)
			{
				string valueString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				if (valueString != null)
				{
					Int16 value;
					// The text must parse as an Int16, so a number outside -32768..32767 is
					// treated as unparseable and ignored.
					if (SerializationUtilities.TryGetValue(serializationContext, valueString, out value))
					{
						instance.NumberOfInputs = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(Int16), valueString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string valueString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "startsWithRemainingTime");
				if (valueString != null)
				{
					bool value;
					if (SerializationUtilities.TryGetValue(serializationContext, valueString, out value))
					{
						instance.StartsWithRemainingTime = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "startsWithRemainingTime", typeof(bool), valueString);
					}
				}
			}
		}
		/// <summary>
		/// Called by FBTon2SerializerBase::Read(SerializationContext, ModelElement, XmlReader)
		/// to read serialized embedded elements of the current element.
		/// </summary>
		/// <remarks>
		/// Calls the base class implementation to read serialized embedded elements of the current element.
		/// </remarks>
		/// <param name="serializationContext">Serialization context used during streaming and resource tracking.</param>
		/// <param name="element">ModelElement on which properties are set.</param>
		/// <param name="reader">XmlReader providing the serialized elements. Reading begins at the current value of the XmlReader.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Tries to create an instance of the domain class based on the XML element in the reader.
		/// </summary>
		/// <remarks>
		/// If the current XML element name is not the XML element name for this XML serializer class, but is associated with
		/// a domain class that is derived from the domain class associated with this XML serializer class, then the
		/// derived domain class's XML serializer creates the instance. Otherwise a call is delegated to the virtual method
		/// CreateInstance, where the name of the current XML element must be the XML element name for this XML serializer class.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext for the serialization engine. Records serialization failures.</param>
		/// <param name="reader">XmlReader pointing at an XML description of the serialized element. Reading begins at the current value of the XmlReader.</param>
		/// <param name="partition">Partition that will hold the ModelElement once instantiated.</param>
		/// <returns>An instance of the domain class.</returns>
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
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				// Tag names are matched with the current culture, not ordinally. The lookup tables
				// use the same comparer so both paths agree.
				if (string.Compare(name, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built lazily on first use and cached until Reset. It reflects
					// the domain data directory in use at that moment.
					if(this.derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// Tag names matching neither this class nor a known descendant yield null with
					// no message. The caller decides how to handle an unrecognised element.
					if (derivedClasses.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						FBTon2SerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBTon2SerializerBase;
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		/// <summary>
		/// Create an instance of the class FBTon2.
		/// </summary>
		/// <remarks>
		/// The value of the "Id" XmlReader attribute is used to construct the ModelElement.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext for the serialization engine. Records serialization failures.</param>
		/// <param name="reader">XmlReader pointing at an XML description of the serialized element. Reading begins at the current value of the XmlReader.</param>
		/// <param name="partition">Partition that will hold the ModelElement once instantiated.</param>
		/// <returns>A ModelElement representing an instance of the FBTon2 class.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid guid;
				// A missing or empty Id is not fatal. A fresh Guid is generated and reported, and
				// the element is still created, so references that used the old identity will not
				// resolve to it.
				if (string.IsNullOrEmpty(id))
				{
					guid = Guid.NewGuid();

					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guid);
				}
				else
				{
					// A malformed Id is reported through one of the catch blocks below, and no
					// element is created (null is returned).
					guid = new Guid(id);

				}
				return new FBTon2(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, guid));
			}
			catch (ArgumentNullException ) // empty Guid
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (FormatException )
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (OverflowException )
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			return null;
		}

		/// <summary>
		/// Maps each XML tag name to a concrete descendant of FBTon2, so a derived element found
		/// where an FBTon2 is expected is created by its own serializer. Abstract descendants are
		/// left out because they cannot be instantiated.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBTon2Base.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo derivedClassInfo in descendants)
				{
					if (!derivedClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if(serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws if two descendants report the same tag
								// name. Tag names must be unique among descendants.
								derivedClasses.Add(tagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates a moniker from the serialized format.
		/// </summary>
		/// <remarks>
		/// Tries to create an instance of the moniker based on the serialized data in the XmlReader. If the
		/// serialized element refers to a derived class for the moniker's domain class, then the call is delegated to
		/// the serializer for the derived class. Otherwise, a call is delegated to the virtual method CreateMonikerInstance,
		/// where the name of the current XML element must be the XML element name for the moniker's XML serializer class.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext for the serialization engine. Records serialization failures.</param>
		/// <param name="reader">XmlReader pointing at an XML description of the serialized moniker.</param>
		/// <param name="sourceRolePlayer">ModelElement that plays the role containing the moniker.</param>
		/// <param name="relDomainClassId">DomainClass Id of the relationship containing the moniker.</param>
		/// <param name="partition">Partition that will hold the target element.</param>
		/// <returns>A Moniker representing the Target of a model relationship.</returns>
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
				string name = reader.LocalName;
				if ( string.Compare(name, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						FBTon2SerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBTon2SerializerBase;
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		/// <summary>
		/// Create a local moniker for the class FBTon2.
		/// </summary>
		/// <remarks>
		/// The serializer of the relationship is asked to monikerize the reference by calling
		/// DomainRelationshipXmlSerializer::MonikerizeReference(SerializationContext, ModelElement, Guid, string, Store).
		/// Sets the Location of the created Moniker to the current SerializationContext.Location value.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext for the serialization engine. Records serialization failures.</param>
		/// <param name="reader">XmlReader pointing to the serialized moniker. Reading begins at the current value of the XmlReader.</param>
		/// <param name="sourceRolePlayer">ModelElement that plays the role containing the moniker.</param>
		/// <param name="relDomainClassId">DomainClass Id of the relationship containing the moniker.</param>
		/// <param name="partition">Partition that will hold the target element.</param>
		/// <returns>A Moniker representing the Target of a model relationship.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string name = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// Without the name attribute no reference can be built. This is reported and null is
			// returned, so the caller gets no moniker for this link.
			if (string.IsNullOrEmpty(name))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// The relationship's serializer decides how the name is resolved; this class only
			// supplies its own domain class id and the raw name.
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBTon2Base.DomainClassId, name, partition.Store);
			moniker.Location = serializationContext.Location;
			// Line and column are filled in only when the reader tracks positions. This lets a
			// later failure to resolve the moniker point back into the file.
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				// Set it if we have it; otherwise, leave the default values
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		/// <summary>
		/// Same as the element table, but keyed by moniker tag name. Abstract descendants are kept
		/// here, since a reference may be declared against an abstract class.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBTon2Base.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo derivedClassInfo in descendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							derivedClassMonikers.Add(tagName, derivedClassInfo);
						}
					}
				}
			}
		}

		#endregion
		#region Serialization
		/// <summary>
		/// Serializes a moniker.
		/// </summary>
		/// <remarks>
		/// Calls DomainRelationshipXmlSerializer::SerializeReference(SerializationContext, ModelElement, ModelElement)
		/// on the DomainRelationshipXmlSerializer instance given by relSerializer, and writes the serialized reference
		/// to the XmlWriter.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext for the serialization engine. Records serialization failures.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter to which the serialized format is written.</param>
		/// <param name="sourceRolePlayer">ModelElement that plays the role containing the moniker.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer instance that provides role player serialization information.</param>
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
			// The relationship serializer produces the reference text. The result must be readable
			// by MonikerizeReference for the link to round-trip.
			string serializedName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, serializedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the serialized form of an instance of FBTon2 to an XmlWriter.
		/// </summary>
		/// <param name="serializationContext">Serialization context used during streaming and resource tracking.</param> 
		/// <param name="element">ModelElement instance that is serialized.</param> 
		/// <param name="writer">XmlWriter that is used to save model data.</param> 
		/// <param name="rootElementSettings">Information about the file being saved. May be null if the class is being serialized as an embedded element.</param> 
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
			// The schema namespace and domain model namespaces are declared only when this element
			// is a file root with a target namespace. Embedded elements inherit them.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null)
			{
				if (rootElementSettings.Version != null)
				{
					// Version.ToString(4) throws ArgumentException unless all four components
					// (major, minor, build, revision) are defined.
					writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
				}
			}
			// The Id is written in "D" form: 32 hex digits in groups of 8-4-4-4-12 separated by
			// hyphens. CreateInstance parses this form back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only for a root element, and skipped once the context has
			// failed.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The end tag is always written, even after a failure, so the XML stays balanced.
			writer.WriteEndElement();
		}
		/// <summary>
		/// Writes the attributes of an element to the serialized form.
		/// </summary>
		/// <param name="serializationContext">Serialization context used during streaming and resource tracking.</param>
		/// <param name="element">ModelElement instance that is serialized.</param> 
		/// <param name="writer">XmlWriter that is used to save model data.</param> 
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Inherited attributes are written before this class's own, and a base failure
			// suppresses them.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FBTon2 instance = element as FBTon2;

			if (!serializationContext.Result.Failed)
			{
				Int16 value = instance.NumberOfInputs;
				string valueString = SerializationUtilities.GetString(serializationContext, value);
				if (!serializationContext.Result.Failed)
				{
					// NumberOfInputs is written only when it differs from "2", unless the context
					// asks for defaults to be written. On load, a missing attribute leaves the
					// property untouched (see ReadPropertiesFromAttributes). A saved value of 2
					// therefore comes back as whatever a newly created FBTon2 holds. Change this
					// literal only together with the model's default for the property.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || 0 !=string.CompareOrdinal(valueString, "2"))
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", valueString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				bool value = instance.StartsWithRemainingTime;
				string valueString = SerializationUtilities.GetString(serializationContext, value);
				if (!serializationContext.Result.Failed)
				{
					// Same rule as above for StartsWithRemainingTime. The check is an ordinal
					// match against "False", so the default is omitted only when the text from
					// GetString matches "False" exactly, including case.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || 0 !=string.CompareOrdinal(valueString, "False"))
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "startsWithRemainingTime", valueString);
					}
				}
			}
		}
		/// <summary>
		/// Serializes model elements embedded in the specified model element.
		/// </summary>
		/// <param name="serializationContext">Serialization context used during streaming and resource tracking.</param>
		/// <param name="element">ModelElement instance that is serialized.</param> 
		/// <param name="writer">XmlWriter that is used to save model data.</param> 
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion
		#region Element qualified name
		#region Element qualified name overload with DomainXmlSerializerDirectory parameter
		/// <summary>
		/// Calculates qualified name of the given model element.
		/// </summary>
		/// <param name="directory">Directory object capable of locating other serializers.</param> 
		/// <param name="element">Model element instance for which the qualified name has to be calculated.</param>
		/// <returns>Qualified name.</returns>
		/// <remarks>
		/// Combines the qualified name of the element's network, if any, with the element's name.
		/// </remarks>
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
			// The qualified name is the element's Name placed under its network's qualified name.
			// It is what a "name" moniker must match to find this block.
			FBTon2 instance = element as FBTon2;
			string localSegment = instance.Name;
			string qualifier = null;
			ModelElement networkOfFBTon2 = instance.Network;
			if (networkOfFBTon2 != null)
			{
				qualifier = directory.GetSerializer(networkOfFBTon2.GetDomainClass().Id).CalculateQualifiedName(directory, networkOfFBTon2);
			}
			if (string.IsNullOrEmpty(qualifier))
			{
				// With no network, or a network whose name is empty, the result is "/" plus the
				// name. For example, a Name of "T1" gives "/T1".
				return string.Format(CultureInfo.CurrentCulture, "/{0}", localSegment);
			}
			// A qualifier that is already fully qualified is used as is. Otherwise a leading "/"
			// is added, so qualifier "N" with Name "T1" gives "/N/T1".
			if (SimpleMonikerResolver.IsFullyQualified(qualifier))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, localSegment);
			}
			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifier, localSegment);
		}
		#endregion
		#region Moniker qualifier
		/// <summary>
		/// Get serialized form of the link on a moniker pointing at the current model element.
		/// </summary>
		/// <param name="directory">Directory object capable of locating other serializers.</param> 
		/// <param name="element">ModelElement instance that is serialized.</param> 
		/// <returns>Model element's serialized form.</returns>
		/// <remarks>Delegates to the serializer of the element's network; returns an empty string if there is no network.</remarks>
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
			// The qualifier comes entirely from the containing network. A block outside any
			// network has an empty qualifier.
			FBTon2 instance = element as FBTon2;
			ModelElement networkOfFBTon2 = instance.Network;
			if (networkOfFBTon2 != null)
			{
				return directory.GetSerializer(networkOfFBTon2.GetDomainClass().Id).GetMonikerQualifier(directory, networkOfFBTon2);
			}
			return string.Empty;
		}
		#endregion
		#endregion
	}
	#endregion
	#region FBTon2Serializer
	/// <summary>
	/// Provides serialization and deserialization helpers for the FBTon2
	/// domain class. This class provides methods for working with
	/// XML elements that serialize FBTon2s.
	/// </summary>
	public class FBTon2Serializer : FBTon2SerializerBase
	{
		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public FBTon2Serializer()
			: base()
		{
		}
		#endregion
	}
	#endregion
}
