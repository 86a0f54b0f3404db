using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer for ComponentShape. This serializer is used when a single ComponentShape is serialized independet of any owner element.
	/// It serialized a ComponentShapeMoniker to identify the owner element followed by the ComponentShape.
	/// Derived shape class instances passed to this serializer are serialized to the same XML element as ComponentShape using a list of derived shape classes built up using the XmlTagName of each derived shape class.
	/// Only shape classes with XmlTagName set to their own names can be used to serialize derived shape class instances when the owner shape type is not known.
	/// For example a derived shape class called DerivedComponentShape will serialize to ComponentShape and will serialize back to DerivedComponentShape provided that it has set an Xml tag name which is CustomTagName.
	/// If a class derived from DerivedComponentShape is added to the DSL schema and it wanted to serialize as ComponentShape then it will have to set an Xml tag name which is CustomTagName.
	/// It will not be able to serialize as another derived shape class of ComponentShape unless ComponentShape itself does.
	/// </summary>
	public class ComponentShapeSerializer : NodeShapeSerializer
	{
		#region Fields

		/// <summary>
		/// Maps a descendant's XmlTagName to its class info. It is null until the first unmatched
		/// tag in TryCreateInstance builds it, and again after Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;
		/// <summary>
		/// Same as derivedClasses, but keyed by MonikerTagName and used by
		/// TryCreateMonikerInstance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public ComponentShapeSerializer() : base()
		{
		}

		#endregion

		#region Reset

		/// <summary>
		/// Resets the serializer instance so that it can be used again to serialize or deserialize another object without constructing a new serializer instance
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			// Delete unnecessary dictionaries created in this serializer
			this.derivedClasses = null;
			// Clearing the tables forces a rebuild on next use, so a later run against another
			// serializer directory gets fresh tag mappings.
			this.derivedClassMonikers = null;
		}

		#endregion

		#region XmlTagName Property

		/// <summary>
		/// Typically all fields/properties which need to be serialized have corresponding Xml attributes/elements in an XML file which identifies that particular field/property when deserializing. This XML tag is read by the xml serializers
		/// to identify the incoming Xml element when deserializing. 
		/// When serializing derived shape classes the XmlTagName of the BaseShape can be used. This property can be overriden on the derived classes to return the same Xml tag name as the base class
		/// However, when deserializing for e.g. the BaseShape class, the XmlTagName of all the derived classes of it are looked up to see if any of those tag names are found on the incoming Xml element
		/// and if so that derived class serializer is used to deserialize the incoming Xml to set values on the same instance of BaseShape (or set on an instance of the derived shape()).
		/// Please see the implementation of TryCreateInstance method to see the above in action.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Loading matches elements against this exact string, so changing it stops shapes
				// in existing files from being recognized.
				return "componentShape";
			}
		}

		/// <summary>
		/// Moniker tag name used when serializing and deserializing relationships which use this class as a source/target.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Saved moniker elements are matched by this exact string. WriteMoniker emits it
				// and TryCreateMonikerInstance expects it.
				return "componentShapeMoniker";
			}
		}

		/// <summary>
		/// Moniker attribute name used when serializing and deserializing relationships which use this class as a source/target.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// This is the same attribute that Write and CreateInstance use for the shape's own
				// identifier, so a moniker's value equals the Id of the shape it names.
				return "Id";
			}
		}

		#endregion

		#region Read method

		/// <summary>
		/// ReadFromXml method to deserialize this class from the incoming XmlReader.
		/// This method will read namespaces, attributes, custom serialized data, elements from the incoming Xml on the reader and set them onto the specified element and its properties.
		/// The read methods all take the reader as an out parameter and advance it to the next element to read as they process the incoming Xml.
		/// </summary>
		/// <param name="serializationContext"> context</param>
		/// <param name="element">element to deserialize</param>
		/// <param name="reader">reader to read the XML data from</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The reader must be on the shape's start element. Attributes are read first, then
			// child elements.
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

			// Read properties
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Child elements are not read once reading the properties has failed. An empty element
			// has no children to step into.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Skip to first child element
				SerializationUtilities.SkipToFirstChild(reader);

				// Read optional Extensions AFTER reading and setting all the elements and namespaces on the XML, otherwise these custom serialized data bits could most likely be lost as we will typically 
				// not know how to serialize the parent element/namespaces which could be there. If an element does not implement custom deserialization (see the CustomCode attribute possibilities on the
				// DSL Schema Xml Serialization Behavior) and yet serializes custom data bits then that element will lose those custom data bits during future serialization calls from the DSl, since DSL has no way
				// to serialize the parent element or namespaces read into the XmlReader from a previous deserialization call.
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);

					// ReadElements consumes only the children it recognizes, so still being on an
					// element means an unknown one. It is reported and skipped so the loop moves
					// on instead of stopping on the same node forever.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Unexpected Xml element inside ComponentShape element. Generate serialization error
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}

			}
			// This moves past the end tag, or past the empty element, and leaves the reader on
			// whatever follows this shape.
			SerializationUtilities.Skip(reader);
		}

		#endregion

		#region Shape Factory methods for ComponentShape

		/// <summary>
		/// Factory method to create a new instance of ComponentShape, use this method when serializing to create a ComponentShape.
		/// </summary>
		/// <param name="serializationContext"> context</param>
		/// <param name="reader">reader</param>
		/// <param name="partition">partition in which to create element</param>
		/// <returns>new element</returns>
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

			// Stays null when the node is not an element or its tag matches neither this class nor
			// any listed descendant.
			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// An exact match on this class's own tag creates a plain ComponentShape.
				if (String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built on the first miss and kept until Reset.
					if (derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo classInfo = null;
					if (derivedClasses.TryGetValue(localName, out classInfo) && classInfo != null)
					{
						// The descendant's own serializer creates the instance, so the shape loads
						// as the derived type rather than as ComponentShape.
						element = (serializationContext.Directory.GetSerializer(classInfo.Id) as ComponentShapeSerializer).CreateInstance(serializationContext, reader, partition);
					}

				}
			}

			return element;
		}

		/// <summary>
		/// Factory method to create a new instance of ComponentShape, use this method to deserialize or create a new instance of ComponentShape.
		/// </summary>
		/// <param name="serializationContext"> context</param>
		/// <param name="reader">reader</param>
		/// <param name="partition">partition in which to create element</param>
		/// <returns>new element</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// If an ID has been set on the incoming Xml then use the same else create a new one
			string idString = reader.GetAttribute("Id");
			// A malformed Id is reported through the serialization context and null is returned
			// instead of throwing.
			try
			{
				Guid id;
				if (string.IsNullOrEmpty(idString))
				{
					// The shape still loads, under a new random identifier that no saved moniker
					// can refer to.
					id = Guid.NewGuid();
					// Missing unique Id attribute. Generate serialization warning
					FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Text that is not a Guid in any accepted form raises FormatException, and
					// out-of-range parts raise OverflowException. Both are caught below.
					id = new Guid(idString);
				}

				return new ComponentShape(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				// Invalid Id property value. Generate serialization error
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (FormatException)
			{
				// Invalid Id property value. Generate serialization error
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (OverflowException)
			{
				// Invalid Id property value. Generate serialization error
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}

			// This is reached only after an invalid Id has been reported. Null means no shape was
			// created.
			return null;
		}

		#endregion

		#region ConstructDerivedClassesLookupTable method

		/// <summary>
		/// Only concrete descendants are listed, since an abstract class cannot be instantiated
		/// from XML. Two descendants with the same tag name make Add throw.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys use the current culture, the same comparison TryCreateInstance applies to this
			// class's own tag.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(ComponentShape.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo info in allDerivedClasses)
				{
					if (info.ImplementationClass.IsAbstract == false)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);	
						// Some designers may not have a serializer for shape types of it's shape elements hierarchy. So let it be null if missing
						if (serializer != null)	
						{
							string localName = serializer.XmlTagName;
							// Descendants whose serializer gives no tag name cannot be matched and
							// are left out.
							if (!string.IsNullOrEmpty(localName))
							{
								derivedClasses.Add(localName, info);
							}                            
						}
					}
				}
			}
		}

		#endregion

		#region Moniker instantiation and serialization methods

		/// <summary>
		/// Create moniker (non element) based instances. This methods should be overridden by type serializers that participate
		/// in model element serialization to support root element serialization as well. The default implementation 
		/// of this method issues an error message indicating that the primary moniker type is not supported.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="reader">reader</param>
		/// <param name="sourceRolePlayer">role player for related element</param>
		/// <param name="relDomainClassId">domain class id of relationship robe element</param>
		/// <param name="partition">partition</param>
		/// <returns>new instance of moniker</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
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
			// Like TryCreateInstance, this yields null for a non-element node or an unknown
			// moniker tag.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo classInfo = null;
					if (derivedClassMonikers.TryGetValue(localName, out classInfo) && classInfo != null)
					{
						moniker = (serializationContext.Directory.GetSerializer(classInfo.Id) as ComponentShapeSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}

				}
			}
			return moniker;
		}

		/// <summary>
		/// Create a moniker instance.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="reader">reader</param>
		/// <param name="sourceRolePlayer">role player for related element</param>
		/// <param name="relDomainClassId">domain class id of relationship robe element</param>
		/// <param name="partition">partition</param>
		/// <returns>new instance of moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			// An empty or absent value is reported as a missing moniker, and no reference is
			// created.
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerValue))
			{
				// Missing unique moniker attribute. Generate serialization error
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				// Monikers are resolved by their string key, and Write and CalculateQualifiedName
				// produce Ids in "D" form. The value is therefore rewritten into that form so the
				// key matches. For example, 32 hex digits without hyphens, or a value in braces,
				// become the hyphenated 8-4-4-4-12 digit form.
				Guid monikerId = new Guid(monikerValue);
				// Re-Serialize the moniker ID in a canonical form
				monikerValue = monikerId.ToString("D", CultureInfo.CurrentCulture);
				// The key is built with ComponentShape.DomainClassId whatever tag was read,
				// including tags dispatched from a descendant.
				Moniker moniker = new Moniker(new MonikerKey(monikerValue, relDomainClassId, ComponentShape.DomainClassId, partition.Store), partition.Store);
				// Add the location
				moniker.Location = serializationContext.Location;
				// Reset the line and column
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				// Only readers that implement IXmlLineInfo supply a position. Otherwise the
				// moniker keeps no line or column for error messages.
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}

				return moniker;
			}
			catch (FormatException)
			{
				// Invalid moniker attribute value. Generate serialization error
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
				return null;
			}
			catch (OverflowException)
			{
				// Invalid moniker attribute value. Generate serialization error
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
				return null;
			}
		}

		#endregion

		#region ConstructDerivedClassMonikersLookupTable method

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike ConstructDerivedClassesLookupTable, this does not filter out abstract
			// descendants. Duplicate moniker tag names make Add throw.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(ComponentShape.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo info in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);	
					// Some designers may not have a serializer for shape types of it's shape elements hierarchy. So let it be null if missing
					if (serializer != null)	
					{
						string localName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(localName))
						{
							derivedClassMonikers.Add(localName, info);
						}                       
					}
				}
			}
		}

		#endregion

		#region WriteMoniker method

		/// <summary>
		/// Write moniker data in XML
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">model element to serialize</param>
		/// <param name="writer">Xml writer</param>
		/// <param name="sourceRolePlayer">Role player for related element</param>
		/// <param name="relSerializer">Serializer of the source relationship. This can be used by external serializers to get the qualified name</param>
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

			// The reference is written as the shape's Id in "D" form, the string
			// CreateMonikerInstance turns back into the moniker key.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);

			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		#endregion

		#region Write method

		/// <summary>
		/// Serialize to specified element. This assumes that the current location is at the end of the current element.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">model element to serialize</param>
		/// <param name="writer">Xml writer</param>
		/// <param name="rootElementSettings">Root element settings</param>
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

			// Only a root element with a target namespace gets that namespace and the domain model
			// namespace declarations.
			if (rootElementSettings != null)
			{
				if (!String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				{
					// Write out the ComponentShape element with the target namespace
					writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);

					// Write namespace attribute for all serializers
					SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
				}
				else
				{
					// Write out the ComponentShape element without the target namespace
					writer.WriteStartElement(this.XmlTagName);
				}
			}
			else
			{
				// No root element settings (this is a non root model element)
				writer.WriteStartElement(this.XmlTagName);
			}

			// Write out attributes
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// This can be used by ReadPropertiesFromAttributes method to avoid deserializing incompatible properties
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4)); // Include all four components
			}

			// Written in "D" form (hyphenated 8-4-4-4-12 hex digits), so CreateInstance restores
			// the same identity and monikers written by WriteMoniker keep resolving.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write extensions BEFORE writing the elements, otherwise this could cause XmlReader.Skip().ReadEndElement() to throw as there would be data after the reader has advanced
			// if all known elements on the current scope have been loaded and processed.
			if (rootElementSettings != null)
			{
				// Extensions are written only for a root element, and not after an earlier step
				// has failed.
				if (!serializationContext.Result.Failed)
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}

			// Write elements
			if (!serializationContext.Result.Failed)
			{
				// After a failure the child elements are left out, but the end tag below is still
				// written so the XML stays well formed.
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		#endregion

		#region CalculateQualifiedName method

		/// <summary>
		/// Calculates and returns the qualified name of the specified element. A qualified name is a unique string identifier that can be used
		/// for cross-document references, during element deserialization. Qualfied names can be absolute (unique in a store) or relative (unique in a document)
		/// as determined by the serializer. For example, an element with an intrinsic "Name" could use the the qualified name of Namespace.Name.
		/// </summary>
		/// <param name="directory">XML serializer directory</param>
		/// <param name="element">model element to serialize</param>
		/// <returns>qualified name of element</returns>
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

			ComponentShape instance = element as ComponentShape;
			// The Id alone serves as the qualified name. It must stay in the same "D" form used by
			// Write and CreateMonikerInstance.
			return instance.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Get the source/target qualifier for writing moniker tags, or an empty string for none.
		/// </summary>
		/// <param name="directory">Serialization directory</param>
		/// <param name="element">model element to serialize</param>
		/// <returns>moniker qualifier</returns>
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

			// No qualifier is written, so a moniker carries the Id only.
			return String.Empty;
		}

		#endregion
	}
}
