#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// Serializer MetaOutPortSerializer for domain class MetaOutPort.
	/// </summary>
	public class MetaOutPortSerializer : OutPortSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		#region Constructor
		/// <summary>
		/// MetaOutPortSerializer Constructor
		/// </summary>
		public MetaOutPortSerializer()
			: base()
		{
		}
		#endregion
		#region Reset
		/// <summary>
		/// XML Serializer reset overridden method.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both tables forces them to be rebuilt from the directory on next use.
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#endregion
		#region Public XmlName/Moniker name methods
		/// <summary>
		/// Returns the XML tag name for this domain class.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Tag names are compared culture-sensitively on read, so changing them breaks
				// loading of existing files.
				return "metaOutPort";
			}
		}
		/// <summary>
		/// Returns the XML tag name of the Moniker element, while getting serialized/de-serialized for a role
		/// with this domain class as the role player.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "metaOutPortMoniker";
			}
		}
		/// <summary>
		/// Returns the serialized name of the "Key" attribute of the Moniker element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// The reference key is stored in the "name" attribute of the moniker element;
				// derived serializers may override it.
				return "name";
			}
		}
		#endregion
		#region Public Read methods

		/// <summary>
		///  Reads an instance of the DomainClass this serializer is set up to read.
		///  Called when the passed in XmlReader.Name matches this.XmlTagName.
		/// </summary>
		/// <remarks>
		///  Precondition: Start of element (on xmlReader.Name == this.XmlTagName).
		///  Postcondition: End of element.
		/// </remarks>
		/// <param name="serializationContext">Serialization context for logging errors.</param>
		/// <param name="element">Existing DomainClass instance.</param>
		/// <param name="reader">XML to read.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element has no children, so descending into it would move the reader into
			// the next sibling.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// Extensions are read before the regular child elements, so they must be written
				// first as well.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// Each pass either consumes a child in ReadElements or skips it below, so the loop
				// always advances until a non-element node, end of input or a failure.
				while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					// ReadElements() will not read anything if the element is not handled, and reader will be stuck.
					// So we log the unexpected element here, and skip to avoid infinite loop.
					if (!serializationContext.Result.Failed && (!reader.EOF && reader.NodeType == XmlNodeType.Element))
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Runs on every path, including failure and empty elements, so the reader always ends
			// past this element as the postcondition requires.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Reads Properties from the attributes of the current element in XML reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context for logging errors.</param>
		/// <param name="element">Existing instance of the model element we are trying to de serialize</param>
		/// <param name="reader">XML reader.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			MetaOutPort customSerializedElement = element as MetaOutPort;
			if (!serializationContext.Result.Failed)
			{
				// Read property SchematicVarId
				string schematicVarIdStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "schematicVarId");
				// An absent attribute leaves SchematicVarId unchanged.
				if (schematicVarIdStr != null)
				{
					Guid schematicVarIdVal;
					// A value that does not parse is logged and ignored, leaving SchematicVarId at
					// its current value instead of failing the load.
					if (SerializationUtilities.TryGetValue(serializationContext, schematicVarIdStr, out schematicVarIdVal))
						customSerializedElement.SchematicVarId = schematicVarIdVal;
					else
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "schematicVarId", typeof(Guid), schematicVarIdStr);
				}
			}
		}
		
		#region TryCreateInstance Method
		
		/// <summary>
		/// Tries to create an instance of the DomainClass handled by this serializer, if the Xml is targeted to the DomainClass
		/// handled by this serializer.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");
			ModelElement modelElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					String elemTag = reader.LocalName;
					// Most of the cases this will be matched so just do the string compare here
					if (String.Compare(elemTag, XmlTagName, StringComparison.CurrentCulture) == 0)
					{
						modelElement = CreateInstance(serializationContext, reader, partition);
					}
					else
					{
						// Check for the sub-classes xml
						if (derivedClasses == null)
							ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

						DomainClassInfo subClassInfo = null;
						// An unknown tag leaves the result null, letting the caller try other
						// serializers.
						if (derivedClasses.TryGetValue(elemTag, out subClassInfo) && subClassInfo != null)
						{
							MetaOutPortSerializer subClassSerializer = serializationContext.Directory.GetSerializer(subClassInfo.Id) as MetaOutPortSerializer;
							// Derived kinds are created through their own serializer so that their
							// own CreateInstance override and element type are used.
							modelElement = subClassSerializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			return modelElement;
		}
		
		/// <summary>
		/// Create an instance of the domain class handled by this serializer. This instance is created with the Id in the Xml,
		/// if the Xml had the Id attribute. Otherwise a new unique Id is generated.
		/// </summary>
		/// <remarks>
		/// The instance is created only the DSL's Partition, without actually adding the instance to the Model.
		/// This is done to be able to resolve any references that other Model Elements might have with this instance.
		/// Once the instance is resolved, the MS infrastructure will then add it to the Model, which then does all the associated 
		/// actions when adding an instance to the Model.
		/// </remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// A missing Id is replaced by a fresh Guid and logged; a present but malformed Id is
			// logged and yields null instead of an element.
			String idToUse = reader.GetAttribute("Id");
			try
			{
				Guid dummyId;
				if (String.IsNullOrEmpty(idToUse))
				{
					dummyId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, dummyId);
				}
				else
				{
					// Throws FormatException or OverflowException for text that is not a Guid;
					// both are caught below and turned into a logged invalid-value message.
					dummyId = new Guid(idToUse);
				}
				MetaOutPort element = new MetaOutPort(partition, 
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, dummyId));
				return element;
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idToUse);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idToUse);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idToUse);
			}
			// Only reached after a malformed Id; callers get null and must not treat it as an
			// element.
			return null;
		}
		
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> subClasses = domainDataDirectory.GetDomainClass(MetaOutPort.DomainClassId).AllDescendants;
			if (subClasses != null)
			{
				foreach (DomainClassInfo subClassInfo in subClasses)
				{
					// Filter out the abstract classes
					if (subClassInfo.ImplementationClass.IsAbstract)
						continue;
					// Note: This is not quite symmetrical with what Build Xsd for Xml does.
					DomainClassXmlSerializer subSerializer = serializationContext.Directory.GetSerializer(subClassInfo.Id);
					if (subSerializer != null)
					{
						String subXmlTagName = subSerializer.XmlTagName;
						if (!String.IsNullOrEmpty(subXmlTagName))
						{
							// Add throws on a duplicate tag, so two concrete descendants must not
							// share an XML tag name.
							derivedClasses.Add(subXmlTagName, subClassInfo);
						}
					}
				}
			}
		}
		#endregion TryCreateInstance Method

		#region TryCreateMonikerInstance Method
		
		/// <summary>
		/// Create Moniker instance if the Xml is targeted to this Moniker or one of its derived Monikers.
		/// </summary>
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
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					String elemTag = reader.LocalName;
					// Most of the cases this will be matched so just do the string compare here
					if (String.Compare(elemTag, MonikerTagName, StringComparison.CurrentCulture) == 0)
					{
						moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
						// See if it is one of the derived Monikers
						if (derivedClassMonikers == null)
							ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						DomainClassInfo derivedMonikerInfo = null;
						if (derivedClassMonikers.TryGetValue(elemTag, out derivedMonikerInfo) && derivedMonikerInfo != null)
						{
							MetaOutPortSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedMonikerInfo.Id) as MetaOutPortSerializer;
							// Derived monikers are created through the derived serializer, which
							// may override the attribute name it reads.
							moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Create Moniker instance using the Xml.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			String monikerStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// An empty or missing key is logged and produces no moniker, so the reference stays
			// unresolved rather than pointing at a bad target.
			if (String.IsNullOrEmpty(monikerStr))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId)
				as DomainRelationshipXmlSerializer;
			// The stored key is turned into a moniker by the relationship's serializer, which
			// decides how the reference text is resolved against the target class.
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, MetaOutPort.DomainClassId, monikerStr, partition.Store);
			// Location, line and column are kept so a later resolution failure can be reported at
			// the source position; line data is only present when the reader implements
			// IXmlLineInfo.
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
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> subClasses = domainDataDirectory.GetDomainClass(MetaOutPort.DomainClassId).AllDescendants;
			if (subClasses != null)
			{
				foreach (DomainClassInfo subClassInfo in subClasses)
				{
					// Note: This is not quite symmetrical with what Build Xsd for Xml does.
					DomainClassXmlSerializer subSerializer = serializationContext.Directory.GetSerializer(subClassInfo.Id);
					if (subSerializer != null)
					{
						String subMonikerTagName = subSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(subMonikerTagName))
						{
							// Add throws on a duplicate tag, so two descendants must not share a
							// moniker tag name.
							derivedClassMonikers.Add(subMonikerTagName, subClassInfo);
						}
					}
				}
			}
		}
		#endregion TryCreateMonikerInstance Method
		#endregion Public Read methods
		#region Public Write methods

		/// <summary>
		/// Writes Moniker Xml for the given instance of the Domain Class handled by this Serializer, if there is anything to
		/// be serialized in the Moniker. Whether or not anything gets written out by the Serializer depends on the actual
		/// implementation of Write.
		/// </summary>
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
			// The reference text comes from the relationship serializer so that writing stays in
			// step with how MonikerizeReference reads it back.
			String monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance
				.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Serializes an instance of the DomainClass this serializer is set up to write
		/// </summary>
		/// <param name="serializationContext">Serialization context for logging errors.</param>
		/// <param name="element">DomainClass instance.</param>
		/// <param name="writer">Writer for Xml to be written into.</param>
		/// <param name="rootElementSettings">XmlSerializationOptions to read settings like co serialized ExtendedProperties on the root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");
			// Only the root element carries the schema namespace and domain model namespace
			// declarations; nested elements inherit them.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			// Write Version
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Write Property Id as an attribute
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only for the root element, since rootElementSettings is
				// present only there.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if (!serializationContext.Result.Failed)
				WriteElements(serializationContext, element, writer);
			// The end tag is written even after a failure, so the XML stays well formed.
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Writes Properties as attributes as a part of the element serialized in Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context for logging errors.</param>
		/// <param name="element">Existing instance of the model element we are trying to serialize</param>
		/// <param name="writer">Xml Reader.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			MetaOutPort customSerializedElement = element as MetaOutPort;
			if (!serializationContext.Result.Failed)
			{
				// Serializing SchematicVarId
				Guid schematicVarIdVal = customSerializedElement.SchematicVarId;
				// Written with the same utility family used to parse it back in
				// ReadPropertiesFromAttributes, so the text form round-trips.
				String schematicVarIdStr = SerializationUtilities.GetString(serializationContext, schematicVarIdVal);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance
						.WriteAttributeString(serializationContext, element, writer, "schematicVarId", schematicVarIdStr);
				}
			}
		}
		#endregion

		#region CalculateQualifiedName Method
		
		/// <summary>
		/// Calculate the qualified name of the given ModelElement. If the given ModelElement is not a TopLevelElement,
		/// then this function finds the parent element, which is a TopLevelElement and calls CalculateQualifiedname on
		/// its Serializer.
		/// </summary>
		/// <remarks>
		/// The Directory parameter is used to find a valid serializer for the given ModelElement.
		/// </remarks>
		public override String CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
			MetaOutPort customSerializedElement = element as MetaOutPort;
			String elemName = customSerializedElement.Name;
			String qualifiedParent = null;
			// The qualified name is built from the owning function block, so a port's name only
			// needs to be unique within its block.
			ModelElement parentElement = customSerializedElement.FunctionBlockBase;
			if (parentElement != null)
			{
				DomainXmlSerializer serializerForParent = directory.GetSerializer(parentElement.GetDomainClass().Id);
				qualifiedParent = serializerForParent.CalculateQualifiedName(directory, parentElement);
			}
			
			// With no parent qualifier the port is rooted at "/", e.g. port "Out1" gives "/Out1";
			// a parent already fully qualified is joined with one "/", e.g. "/Prog/FB1" gives
			// "/Prog/FB1/Out1"; otherwise a leading "/" is added, e.g. "FB1" gives "/FB1/Out1".
			if (String.IsNullOrEmpty(qualifiedParent))
				return string.Format(CultureInfo.CurrentCulture, "/{0}", elemName);
			else if (SimpleMonikerResolver.IsFullyQualified(qualifiedParent))
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifiedParent, elemName);
			else
				return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifiedParent, elemName);
		}
		#endregion
		
		#region GetMonikerQualifier Method
		
		/// <summary>
		/// Get the qualified name, without the local CLASS_NAME/resource_name of the give ModelElement.
		/// </summary>
		/// <remarks>
		/// This method is used for an extended Name Resolution algorithm, where inter-document references can be resolved
		/// without knowing the fully qualified names of the entities. The CLASS_NAME/ resource_name portion is missing
		/// from the GetMonikerQualifier.
		/// </remarks>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
			// The qualifier is the parent's qualifier alone; a port without an owning function
			// block yields an empty qualifier.
			ModelElement parentElement = (element as MetaOutPort).FunctionBlockBase;
			if (parentElement != null)
			{
				DomainXmlSerializer serializerForParent = directory.GetSerializer(parentElement.GetDomainClass().Id);
				return serializerForParent.GetMonikerQualifier(directory, parentElement);
			}
			return String.Empty;
		}
		#endregion

	}
}
#pragma warning restore 1591
