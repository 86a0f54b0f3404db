/*
 * Reads and writes FBMon model elements as XML for a Visual Studio Modeling SDK store, and reads
 * and writes name-based references (monikers) to them. Read fills the element's attributes and
 * then walks its child elements. TryCreateInstance and TryCreateMonikerInstance look at the
 * current tag: an exact match is handled here, while other tags are looked up in per-instance
 * tables of descendant classes and passed to that class's serializer. The tables are built lazily
 * on the first unmatched tag and dropped by Reset. Write emits the start tag, Id, property
 * attributes, extensions and children, and qualified names are built by climbing through the
 * element's Network parent.
 */
using System;

using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.Generic;
using System.Xml;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBMon

	/// <summary>
	/// Holds all the serialization logic for FBMon; the concrete FBMonSerializer only inherits it.
	/// The two lookup tables are cached on the instance, so one serializer serves many reads until
	/// Reset is called.
	/// </summary>
	public abstract class FBMonSerializerBase : FunctionBlockSerializer
	{
		#region Fields

		/// <summary>
		/// Maps the XML tag of each non-abstract descendant of FBMonBase to its class info. It
		/// stays null until TryCreateInstance meets a tag other than XmlTagName.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of FBMonBase descendants to their class info. Unlike
		/// derivedClasses, abstract classes are not filtered out. It stays null until the first
		/// unmatched moniker tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion // Fields

		#region Constructors

		protected FBMonSerializerBase()
		{
		}

		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Dropping both tables makes the next unmatched tag rebuild them from the directory
		/// current at that time.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#region Serialization Methods

		#region XmlTagName

		/// <summary>
		/// Matched against reader.LocalName in TryCreateInstance using a current-culture
		/// comparison.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBMon";
			}
		}

		#endregion // XmlTagName

		#region MonikerTagName

		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBMonMoniker";
			}
		}

		#endregion // MonikerTagName

		#region MonikerAttributeName

		/// <summary>
		/// The reference string sits in this attribute, both when WriteMoniker writes a moniker and
		/// when CreateMonikerInstance reads one.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "name";
			}
		}

		#endregion // MonikerAttributeName

		#region Read Methods

		/// <summary>
		/// Expects the reader on the element's start tag. Attributes are read first. Then, unless
		/// the element is empty or a failure has been recorded, the reader moves into the children,
		/// reads extensions, and loops over child elements until a non-element node, EOF or a
		/// failure.
		/// </summary>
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
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					// ReadElements only delegates to the base and may consume nothing. Reporting
					// and skipping a leftover element here is what guarantees each pass of the
					// loop advances the reader.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Runs even after a failure. It moves the reader past the end tag, or past the empty
			// element, so the caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Inherited attributes are read first, then each FBMon attribute, each only while no
		/// failure is recorded. A missing attribute leaves the property unchanged. A value that
		/// does not parse, such as numberOfInputs="abc", is reported as ignored and the property is
		/// also left unchanged.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The element is expected to be an FBMon; the property assignments below go through
			// this cast.
			FBMon fBMon = element as FBMon;
			if (!serializationContext.Result.Failed)
			{
				string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				if (value != null)
				{
					short value2;
					if (SerializationUtilities.TryGetValue<short>(serializationContext, value, out value2))
					{
						fBMon.NumberOfInputs = value2;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), value);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "safeInputsAfterDiscError");
				if (value != null)
				{
					bool value2;
					if (SerializationUtilities.TryGetValue<bool>(serializationContext, value, out value2))
					{
						fBMon.SafeInputsAfterDiscError = value2;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "safeInputsAfterDiscError", typeof(bool), value);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "manualFunctionTest");
				if (value != null)
				{
					bool value2;
					if (SerializationUtilities.TryGetValue<bool>(serializationContext, value, out value2))
					{
						fBMon.ManualFunctionTest = value2;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "manualFunctionTest", typeof(bool), value);
					}
				}
			}
		}

		/// <summary>
		/// FBMon adds no child elements of its own; only those handled by the base serializer are
		/// read.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Returns null when a failure is recorded, the reader is at EOF or not on an element, or
		/// the tag is unknown. The exact tag "fBMon" creates an FBMon here; any other tag is
		/// resolved through derivedClasses, and creation goes to that class's serializer.
		/// </summary>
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
				string tagName = reader.LocalName;
				if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Built only once per instance; later unmatched tags reuse the table until
					// Reset clears it.
					if (this.derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClass = null;
					if (this.derivedClasses.TryGetValue(tagName, out domainClass) && (domainClass != null))
					{
						// The descendant's serializer is expected to derive from
						// FBMonSerializerBase, since CreateInstance is called on it through that
						// cast.
						element = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBMonSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Reads the Id attribute. If it is missing or empty, a new Guid is generated and a
		/// MissingId message recorded, so the element is still created. If it is malformed, for
		/// example Id="xyz" raising FormatException, an InvalidPropertyValue message is recorded
		/// and null is returned.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idString);
				}
				// The element is created in the given partition with the id from the file through
				// the Id property assignment, so references to that id keep pointing at it.
				FBMon fBMon = new FBMon(partition, new PropertyAssignment[]{new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)});
				return fBMon;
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

		/// <summary>
		/// Walks every descendant of FBMonBase's domain class. It skips classes whose
		/// implementation type is abstract, classes with no registered serializer, and classes
		/// whose serializer gives an empty tag name. Because Dictionary.Add is used, two
		/// descendants sharing a tag make the build throw ArgumentException.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBMonBase.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo domainClass in allDescendants)
				{
					if (!domainClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								this.derivedClasses.Add(xmlTagName, domainClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors TryCreateInstance for moniker tags. It returns null under the same conditions,
		/// and "fBMonMoniker" is handled here while other tags go through derivedClassMonikers.
		/// </summary>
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
				if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClass = null;
					if (this.derivedClassMonikers.TryGetValue(tagName, out domainClass) && (domainClass != null))
					{
						moniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBMonSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Reads the name attribute. If it is absent or empty, MissingMoniker is recorded and null
		/// returned. Otherwise the relationship's serializer, found by relDomainClassId, turns the
		/// name into a moniker aimed at FBMonBase.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string name = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(name))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBMonBase.DomainClassId, name, partition.Store);
			// File location, and line and column when the reader supplies IXmlLineInfo, are stored
			// on the moniker so a reference that later fails to resolve can be reported at its
			// place in the file.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
			if (xmlLineInfo != null)
			{
				moniker.Line = xmlLineInfo.LineNumber;
				moniker.Column = xmlLineInfo.LinePosition;
			}
			return moniker;
		}

		/// <summary>
		/// Same walk as ConstructDerivedClassesLookupTable, but without the abstract check, so
		/// every descendant with a non-empty moniker tag is entered. Duplicate tags make Add throw.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBMonBase.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo domainClass in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							this.derivedClassMonikers.Add(monikerTagName, domainClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a single empty element such as &lt;fBMonMoniker name="..."/&gt;, where the name
		/// value is the reference string produced by the relationship serializer for this source
		/// and target.
		/// </summary>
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

			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}
		#endregion // Read Methods

		#region Write Methods 

		/// <summary>
		/// Writes the start tag, in the schema target namespace when rootElementSettings gives one,
		/// then an optional dslVersion attribute and the Id. Properties, extensions and children
		/// follow; extensions are written only when rootElementSettings is non-null, and property
		/// and child steps are skipped once a failure is recorded. The end tag is always written,
		/// keeping the XML balanced.
		/// </summary>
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

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				//If target namespace is non-empty, use that as the default namespace for all XML elements
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace/* defaultlocalNamespace */);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The "D" format gives 32 hex digits in hyphenated groups, which the Guid constructor
			// in CreateInstance parses back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			if (rootElementSettings != null)
			{
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Inherited attributes come first. numberOfInputs is left out when its string form is "2",
		/// unless WriteOptionalPropertiesWithDefaultValue is set: a value of 2 writes nothing,
		/// while 3 writes numberOfInputs="3". The two booleans are always written.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FBMon fBMon = element as FBMon;
			if (!serializationContext.Result.Failed)
			{
				short value = fBMon.NumberOfInputs;
																string valueString = SerializationUtilities.GetString<short>(serializationContext, value);
																if (!serializationContext.Result.Failed)
				{
																		if (serializationContext.WriteOptionalPropertiesWithDefaultValue || (string.CompareOrdinal(valueString, "2") != 0))
					{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", valueString);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				bool value = fBMon.SafeInputsAfterDiscError;
				string valueString = SerializationUtilities.GetString<bool>(serializationContext, value);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "safeInputsAfterDiscError", valueString);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				bool value = fBMon.ManualFunctionTest;
				string valueString = SerializationUtilities.GetString<bool>(serializationContext, value);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "manualFunctionTest", valueString);
				}
			}
		}

		/// <summary>
		/// FBMon adds no child elements of its own; only the base serializer's children are
		/// written.
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		/// <summary>
		/// Builds a slash-separated path from the Network parent's qualified name, computed
		/// recursively by the parent's serializer. With no parent, or an empty parent name, the
		/// result is "/" plus the name. A parent name the resolver deems fully qualified gets
		/// "/name" appended directly; otherwise a leading slash is added as well.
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

			FBMon actualElement = element as FBMon;
			string name = actualElement.Name as string;
			string parentElementName = null;
			ModelElement parent = actualElement.Network;
			if (parent != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(parent.GetDomainClass().Id);
				parentElementName = serializer.CalculateQualifiedName(directory, parent);
			}

			if (string.IsNullOrEmpty(parentElementName))
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			if (SimpleMonikerResolver.IsFullyQualified(parentElementName))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentElementName, name);
			}
			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentElementName, name);
		}

		/// <summary>
		/// The qualifier is taken entirely from the Network parent's serializer, and is the empty
		/// string when the element has no Network.
		/// </summary>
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

			ModelElement parent = (element as FBMon).Network;
			if (parent != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(parent.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, parent);
			}
			return string.Empty;
		}
		#endregion // Write Methods

		#endregion // Serialization Methods
		#endregion // Methods
	}

	/// <summary>
	/// Concrete serializer with no members of its own; all behavior comes from FBMonSerializerBase.
	/// </summary>
	public class FBMonSerializer : FBMonSerializerBase
	{
	}


	#endregion
}
