using System ;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams ;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// FunctionBlockPortHasFbPortGlobalVariableReferencesSerializer serializes all instances of class FunctionBlockPortHasFbPortGlobalVariableReferences
	/// </summary>
	public class FunctionBlockPortHasFbPortGlobalVariableReferencesSerializer : DomainRelationshipXmlSerializer
	{
		#region Fields
		/// <summary>
		/// The lookup tables are null until the first tag that is not this class's own. Each is
		/// then built once and reused until Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes an instance of the FunctionBlockPortHasFbPortGlobalVariableReferencesSerializer class.
		/// </summary>
		public FunctionBlockPortHasFbPortGlobalVariableReferencesSerializer()
			: base()
		{
		}
		#endregion
		#region Methods
		/// <summary>
		/// Resets state information.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the tables forces them to be rebuilt from the domain data directory on the
			// next lookup.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion
		#region XmlTagName, MonikerTagName & MonikerAttributeName properties
		/// <summary>
		/// The Xml tag name corresponding to this class.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough()]
			get
			{
				return @"functionBlockPortHasFbPortGlobalVariableReferences";
			}
		}
		/// <summary>
		/// The Xml tag name corresponding to this class's corresponding Moniker class.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough()]
			get
			{
				return @"functionBlockPortHasFbPortGlobalVariableReferencesMoniker";
			}
		}
		/// <summary>
		/// The Xml attribute name corresponding to a class's Moniker property.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough()]
			get
			{
				// The same attribute name is used for a link's own Id and for monikers that refer
				// to it.
				return @"Id";
			}
		}
		#endregion
		#region Read methods
		/// <summary>
		/// Read an instance of FunctionBlockPortHasFbPortGlobalVariableReferences from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element into which to deserialize</param>
		/// <param name="reader">XmlReader containing the relationship</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}

			// Read properties from attributes.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// If reading the attributes failed, no nested content is read. The element is still
			// skipped at the end.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Read nested elements.
					SerializationUtilities.SkipToFirstChild(reader);
					// Deserialize any extensions.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// Read target role players.
					this.ReadTargetRolePlayer(serializationContext, element, reader);
					// Read custom elements.
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						this.ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
						{
							// ReadElements did not consume this element. It must be skipped here,
							// or the loop would stop on the same node forever.
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

							// ignore unrecognized element
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element has no child for the target role player, so the link has no
					// FbPortGlobalVariableReference. It is reported as dangling instead of raising
					// an exception.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FunctionBlockPortHasFbPortGlobalVariableReferences");
				}
			}

			// This runs on every path, including a failed attribute read and an empty element. It
			// leaves the reader past this relationship element, so the caller carries on at the
			// next sibling.
			SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Read one target rolePlayer from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element into which to deserialize</param>
		/// <param name="reader">Xml element from which to read</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}

			ModelElement targetRolePlayer = null;
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(FbPortGlobalVariableReference.DomainClassId);
			// Children that the FbPortGlobalVariableReference serializer cannot create are
			// reported and skipped. The first one it can create becomes the target.
			while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				targetRolePlayer = serializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (targetRolePlayer != null)
				{
					// The target role is filled in before the target's content is read. This
					// replaces the placeholder set up in CreateInstance.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, FunctionBlockPortHasFbPortGlobalVariableReferences.FbPortGlobalVariableReferenceDomainRoleId, targetRolePlayer);
					// The serializer is looked up again for the class actually created, which may
					// be a descendant. The base serializer from the lookup above is not reused.
					serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).Read(serializationContext, targetRolePlayer, reader);
					// Only one target is taken. Any further elements are left for the
					// custom-element loop in Read.
					break;
				}
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				// ignore unrecognized element
				SerializationUtilities.Skip(reader);
			}
			// This covers reaching end of file, reaching a non-element node, or a failed context
			// before any target was created. In each case the target role stays a placeholder.
			if (targetRolePlayer == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FunctionBlockPortHasFbPortGlobalVariableReferences");
			}
		}
		#endregion // Read methods
		#region ReadProperties/Elements methods
		/// <summary>
		/// Reads properties and roles for the implementation class from Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element into which to deserialize</param>
		/// <param name="reader">XmlReader containing the xml</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Let the generated base class read custom properties defined on FunctionBlockPortHasFbPortGlobalVariableReferences.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		/// <summary>
		/// Reads properties and roles from the custom tags defined on FunctionBlockPortHasFbPortGlobalVariableReferences from Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element into which to deserialize</param>
		/// <param name="reader">XmlReader containing the xml</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Let the generated base class read custom tags defined on FunctionBlockPortHasFbPortGlobalVariableReferences.
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion // ReadProperties/Elements methods
		#region TryCreateInstance methods
		/// <summary>
		/// Try to create FunctionBlockPortHasFbPortGlobalVariableReferences instance from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader containing the XML</param>
		/// <param name="partition">Partition into which to deserialize</param>
		/// <returns>FunctionBlockPortHasFbPortGlobalVariableReferences if a valid instance could be created; otherwise, null</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			// derivedTypesOnly is false, so this class's own tag is accepted as well as the tags
			// of its descendants.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, /* derivedTypesOnly */ false);
		}
		/// <summary>
		/// Try to create FunctionBlockPortHasFbPortGlobalVariableReferences instance or one of its derived classes from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader containing the XML</param>
		/// <param name="partition">Partition into which to deserialize</param>
		/// <returns>FunctionBlockPortHasFbPortGlobalVariableReferences or one of its derived classes if a valid instance could
		/// be created; otherwise, null</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			// derivedTypesOnly is true, so only descendant tags can match. The as cast returns
			// null if the created element is not an ElementLink.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, /* derivedTypesOnly */ true) as ElementLink;
		}
		/// <summary>
		/// Implementation of TryCreateInstance.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader containing the XML</param>
		/// <param name="partition">Partition into which to deserialize</param>
		/// <param name="derivedTypesOnly">Only derived types are supported</param>
		/// <returns>FunctionBlockPortHasFbPortGlobalVariableReferences or one of its derived classes if a valid instance could
		/// be created; otherwise, null</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement newInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string XmlTag = reader.LocalName;
				// Create instances of relationships derived from FunctionBlockPortHasFbPortGlobalVariableReferences with xml
				// tags that are different from FunctionBlockPortHasFbPortGlobalVariableReferences
				if (!derivedTypesOnly && (string.Compare(XmlTag, XmlTagName, System.StringComparison.CurrentCulture) == 0))
				{
					// Create instance of FunctionBlockPortHasFbPortGlobalVariableReferences.
					newInstance = CreateInstance(serializationContext, reader, partition);
				}	
				else
				{
					// Lookup derived class information based on XML tag.
					if (this.derivedClasses == null)
					{
						// Build up table of derived type string/DomainClassInfo pairs on demand.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// Find an appropriate DomainClassInfo instance for the XML tag.
					DomainClassInfo foundClass = null;
					// An unknown tag leaves the result null. The caller then decides whether the
					// element is unexpected.
					if (this.derivedClasses.TryGetValue(XmlTag, out foundClass)
							&& (foundClass != null))
					{
						// Create instance of derived class.
						newInstance = (serializationContext.Directory.GetSerializer(foundClass.Id) as FunctionBlockPortHasFbPortGlobalVariableReferencesSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return newInstance;
		}
		/// <summary>
		/// Create a new FunctionBlockPortHasFbPortGlobalVariableReferences instance from XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader containing the xml</param>
		/// <param name="partition">Partition into which to deserialize</param>
		/// <returns>FunctionBlockPortHasFbPortGlobalVariableReferences instance</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				// Create new FunctionBlockPortHasFbPortGlobalVariableReferences instance.
				Guid guid;
				// A missing or empty Id does not stop the load. A fresh Guid is assigned and a
				// MissingId message is recorded, so the link gets a new identity.
				if (string.IsNullOrEmpty(id))
				{
					guid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guid);
				}
				else
				{
					// A malformed Id throws here. The handlers below report it and the method
					// returns null, so no link is created.
					guid = new Guid(id);
				}
				// Both roles start as placeholders. The source FunctionBlockPort is attached by
				// the caller, and the target is attached in ReadTargetRolePlayer.
				return new FunctionBlockPortHasFbPortGlobalVariableReferences(partition,
						new RoleAssignment[]{
									RoleAssignment.CreatePlaceholderRoleAssignment(FunctionBlockPortHasFbPortGlobalVariableReferences.FunctionBlockPortDomainRoleId),
									RoleAssignment.CreatePlaceholderRoleAssignment(FunctionBlockPortHasFbPortGlobalVariableReferences.FbPortGlobalVariableReferenceDomainRoleId)},
										new PropertyAssignment(ElementFactory.IdPropertyAssignment, guid)
							);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}

			return null;
		}
		/// <summary>
		/// Create a Dictionary of xml tag to DomainClassXmlSerializer entries
		/// for all sub-ordinate DomainClasses of FunctionBlockPortHasFbPortGlobalVariableReferences
		/// </summary>
		/// <param name="serializationContext">The serialization context</param>
		/// <param name="domainDataDirectory">The domain data directory</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FunctionBlockPortHasFbPortGlobalVariableReferences.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					// Skip abstract DomainClasses
					if (derivedClass.ImplementationClass.IsAbstract)
					{
						continue ;
					}
					DomainClassXmlSerializer serializerForDerivedClass = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializerForDerivedClass != null)
					{
						string xmlTag = serializerForDerivedClass.XmlTagName;
						// Serializers with no tag are left out, so they can never be matched.
						if (!string.IsNullOrEmpty(xmlTag))
						{
							// Dictionary.Add throws ArgumentException on a duplicate key. The XML
							// tag names of the non-abstract descendants must therefore be unique.
							this.derivedClasses.Add(xmlTag, derivedClass);
						}
					}
				}
			}
		}
		#endregion // TryCreateInstance methods
		#region Moniker methods
		/// <summary>
		/// Try to create a Moniker instance for FunctionBlockPortHasFbPortGlobalVariableReferences from XML.
		/// </summary>
		/// <param name="serializationContext">The serialization context</param>
		/// <param name="reader">XmlReader containing the XML</param>
		/// <param name="sourceRolePlayer">The source role player</param>
		/// <param name="relDomainClassId">The relationship class identifier</param>
		/// <param name="partition">Partition into which to deserialize</param>
		/// <returns>A Moniker for FunctionBlockPortHasFbPortGlobalVariableReferences if a valid Moniker instance could
		/// be created; otherwise, null</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			Moniker retVal = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string XmlTag = reader.LocalName;
				// Create instances of relationships derived from FunctionBlockPortHasFbPortGlobalVariableReferences with xml
				// tags that are different from FunctionBlockPortHasFbPortGlobalVariableReferences
				if (string.Compare(XmlTag, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					// Create instance of FunctionBlockPortHasFbPortGlobalVariableReferences.
					retVal = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Lookup derived class information based on XML tag.
					if (this.derivedClassMonikers == null)
					{
						// Build up table of derived type string/DomainClassInfo pairs on demand.
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// Find an appropriate DomainClassInfo instance for the XML tag.
					DomainClassInfo foundClass = null;
					if (this.derivedClassMonikers.TryGetValue(XmlTag, out foundClass)
							&& (foundClass != null))
					{
						// Create instance of derived class.
						retVal = (serializationContext.Directory.GetSerializer(foundClass.Id) as FunctionBlockPortHasFbPortGlobalVariableReferencesSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// Create a new FunctionBlockPortHasFbPortGlobalVariableReferences Moniker instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader containing the xml</param>
		/// <param name="partition">Partition into which to deserialize</param>
		/// <returns>FunctionBlockPortHasFbPortGlobalVariableReferences instance</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Unlike CreateInstance, no Guid is generated for a missing Id, because a generated id
			// could not point at any existing link. A MissingMoniker message is recorded and null
			// is returned.
			string id = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(id))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid guidId = new Guid(id);
				// The Id is parsed and rewritten in "D" form so it matches the form
				// CalculateQualifiedName writes. For example, the same Guid written in braces or
				// in upper case yields the same moniker key.
				id = guidId.ToString("D", CultureInfo.CurrentCulture);
				Moniker retVal = new Moniker(new MonikerKey(id, relDomainClassId, FunctionBlockPortHasFbPortGlobalVariableReferences.DomainClassId, partition.Store), partition.Store);
				// Location, line and column are kept on the moniker so that errors reported later,
				// when the reference is resolved, can point back into the file. Line and column
				// are set only when the reader implements IXmlLineInfo.
				retVal.Location = serializationContext.Location;

				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					retVal.Line = xmlLineInfo.LineNumber;
					retVal.Column = xmlLineInfo.LinePosition;
				}

				return retVal;
				
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), id);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), id);
			}
			return null;
		}
		/// <summary>
		/// Create a Dictionary of xml tag to DomainClassXmlSerializer entries
		/// for all derived DomainClasses of FunctionBlockPortHasFbPortGlobalVariableReferences
		/// </summary>
		/// <param name="serializationContext">The serialization context</param>
		/// <param name="domainDataDirectory">The domain data directory</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FunctionBlockPortHasFbPortGlobalVariableReferences.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				// Unlike the instance table, abstract descendants are not filtered out here.
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					DomainClassXmlSerializer serializerForDerivedClass = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializerForDerivedClass != null)
					{
						string xmlTag = serializerForDerivedClass.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTag))
						{
							// Dictionary.Add throws on a duplicate key, so the moniker tag names
							// of the descendants must be unique.
							this.derivedClassMonikers.Add(xmlTag, derivedClass);
						}
					}
				}
			}
		}
		/// <summary>
		/// Write a moniker to XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element instance being serialized</param>
		/// <param name="writer">Xml writer</param>
		/// <param name="sourceRolePlayer">The source role player of the link</param>
		/// <param name="relSerializer">The relationship serializer</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new System.ArgumentNullException("relSerializer");
			}
			// The qualifier is the link's Id in "D" form, which is the form CreateMonikerInstance
			// produces when it reads the moniker back.
			string qualifier = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifier);
			writer.WriteEndElement();
		}
		#endregion // Moniker methods
		#region Write methods
		/// <summary>
		/// Serializes an FunctionBlockPortHasFbPortGlobalVariableReferences to Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">FunctionBlockPortHasFbPortGlobalVariableReferences instance being serialized</param>
		/// <param name="writer">Xml writer</param>
		/// <param name="rootElementSettings">Current root element information</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
	
			// If this is a serialized root element, namespaces and a dslVersion attribute must be specified.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				
				// Serialize the namespace URIs of domain models and any domain models they extend.
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			
			if ((rootElementSettings != null) && (rootElementSettings.Version != null))
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
	
			// Serialize the instance identifier as an attribute.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Serialize attributes.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Serialize any extensions.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Serialize one targetRolePlayer as an Xml element.
			ModelElement targetRolePlayer = ((FunctionBlockPortHasFbPortGlobalVariableReferences)element).FbPortGlobalVariableReference;
			// The serializer is chosen from the target's actual class, so descendants of
			// FbPortGlobalVariableReference are written with their own tags.
			serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).Write(serializationContext, targetRolePlayer, writer);

			// Serialize Xml elements.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}
		/// <summary>
		/// Write FunctionBlockPortHasFbPortGlobalVariableReferences attributes to Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">FunctionBlockPortHasFbPortGlobalVariableReferences instance to be serialized</param>
		/// <param name="writer">Xml writer to save to</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Let the generated base class handle any inherited properties and roles on the base class.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		/// <summary>
		/// Write FunctionBlockPortHasFbPortGlobalVariableReferences elements to Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">FunctionBlockPortHasFbPortGlobalVariableReferences instance to be serialized</param>
		/// <param name="writer">Xml writer to save to</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Let the generated base class handle any inherited custom tags on the base class.
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion // Write Methods
		#region Utility methods
		/// <summary>
		/// Get the qualified name for an instance.
		/// </summary>
		/// <param name="directory">Directory of DomainClass serializers</param>
		/// <param name="element">The element being serialized.</param>
		/// <returns>The qualified name for instance</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			// The "D" format gives 32 hexadecimal digits in five hyphen-separated groups. The
			// culture argument does not change it.
			return ((FunctionBlockPortHasFbPortGlobalVariableReferences)element).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Get the Moniker qualifier for an instance. Does the same thing as CalculateQualifiedName but at an earlier stage.
		/// This results in the qualifier being used as the QualifiedName property on the Moniker. Replaces the override
		/// of CalculateQualifiedName in earlier versions of DSL Tools.
		/// </summary>
		/// <param name="directory">Directory of DomainClass serializers</param>
		/// <param name="element">The element being serialized.</param>
		/// <returns>The qualified name for instance</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			// No qualifier is added, so the moniker written by WriteMoniker holds only the Id from
			// CalculateQualifiedName.
			return string.Empty;
		}
		#endregion
		#region Convenience properties
		/// <summary>
		/// Indicates whether the Id property is serialized to, and deserialized from, XML.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Indicates whether the serializer uses the fully qualified or the short-form xml representation.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				// In full form the link is written as an element of its own, with the target role
				// player nested inside, as Write does above.
				return true;
			}
		}
		#endregion
	}
}
