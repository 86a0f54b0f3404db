using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualStudio.Modeling;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// XML serializer for 'FBEnvelopeShape'.
	/// </summary>
	public abstract class FBEnvelopeShapeSerializerBase : AnalogFunctionBlockShapeSerializer
	{
		/// <summary>
		/// Lazily built map from a derived class's element tag to its class info; null means not
		/// built yet, and Reset returns it to null.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same for moniker tags; built separately because it also includes abstract descendants.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		// constructor
		//=============
		protected FBEnvelopeShapeSerializerBase() : base() {}
		
		/// <summary>
		/// Drops both lookup tables so they are rebuilt from the current directory the next time an
		/// unmatched tag is seen.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		
		#region Properties
		//============
		/// <summary>
		/// The xml tag for the root element.
		/// </summary>
		/// <value>Always 'FBEnvelopeShape'.</value>
		public override string XmlTagName
		{
			// The tag actually starts with a lowercase 'f', and tags are compared
			// case-sensitively, so files must use exactly "fBEnvelopeShape".
			[DebuggerStepThrough]
			get { return "fBEnvelopeShape"; }
		}
		/// <summary>
		/// The xml tag for the root element for monikers for the domain class.
		/// </summary>
		/// <value>Always 'FBEnvelopeShapeMoniker'.</value>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "fBEnvelopeShapeMoniker"; }
		}
		/// <summary>
		/// Specifies the name of the id attribute on the moniker element.
		/// </summary>
		/// <value>returns 'Id'.</value>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id";	}
		}
		#endregion
		
		#region Read
		//======
		/// <summary>
		/// Deserializes xml into an existing instance of <see cref="FBEnvelopeShape"/>.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element being deserialized into.</param>
		/// <param name="reader">XmlReader to read the values from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if(serializationContext == null)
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
			
			// Attributes are read first because they live on the start tag; child content follows.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// An empty element has no children to read, and after a failure nothing more is read.
			// Both cases still fall through to the final skip.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// We are here when: PropertiesAsElements config has been specified and reader is not at the end of an empty element.
				
				// advance to next element
				SerializationUtilities.SkipToFirstChild(reader);
				
				// Read Extensions
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// ReadElements consumes the child elements it knows. Anything still positioned on
				// an element afterwards is unexpected.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element ) 
				{
					// reads 'NestedChildShapes'
					ReadElements(serializationContext, element, reader);
					if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// The unexpected element is reported and skipped so the loop moves
						// forward; without the skip the reader would stay on it and the loop would
						// never end.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// skip to the end of the element and read the next one
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// advance to the end of this element before returning
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Deserializes extra elements.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element being deserialized into.</param>
		/// <param name="reader">XmlReader to read the values from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Tries to deserialize the element represented in the Xml and instantiates 
		/// an instance of the derived class in the specified partition.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">XmlReader to read the values from.</param>
		/// <param name="partition">Partition in which the element is being created.</param>
		/// <returns>On success - an instance, if failed to deserialize - null.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if(serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if(reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if(partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			
			// ModelElements instance that represents the element in the Xml.
			ModelElement instance = null;
			
			// Check for Xml errors and that the reader is at the << current element>> (e.g. FBEnvelopeShape)
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element )
			{
				string xmlElementName = reader.LocalName;
				// Culture-sensitive, case-sensitive match; an element with this exact tag becomes
				// a plain FBEnvelopeShape.
				if(string.Compare(xmlElementName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{	// if the element is same as the DomainClass for which the serializer is written then use the the object COM 
					// activator
					instance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{	// attempt to construct a derived class from inside of 'FBEnvelopeShape' serializer
					// The table is built once, on the first tag that does not match this class,
					// and is reused until Reset.
					if(this.derivedClasses == null)
					{	// construct a look up table
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// see whether we have the serializer for the corresponding class
					DomainClassInfo derivedClassInfo = null;
					// Unknown tags, and tags of abstract or serializer-less descendants, are not
					// in the table, so the method returns null for them.
					if(this.derivedClasses.TryGetValue(xmlElementName, out derivedClassInfo) && (derivedClassInfo != null) )
					{
						// The derived class's own serializer creates the instance, so the element
						// gets the derived type and that serializer's Id handling.
						instance = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBEnvelopeShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}
		/// <summary>
		/// Instantiates an instance of the domain class specified in the Xml and adds to the specified partition.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">XmlReader to read the values from.</param>
		/// <param name="partition">Partition in which the element is being created.</param>
		/// <returns>New instance of 'FBEnvelopeShape'.</returns>
		
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{	
			// used to reference the created object on success
			ModelElement instance;

			// The Id attribute is the element's identity; monikers written elsewhere refer to it.
			string guidAttribute = reader.GetAttribute("Id");
			
			try
			{
				Guid guidValue;
				
				if(string.IsNullOrEmpty(guidAttribute))
				{	// generate a new guid
					// A missing or empty Id still loads the shape, but with a fresh identity on
					// every load, and a message is recorded.
					guidValue = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guidValue);
				}
				else
				{	// attempt to parse the specified guid
					// Accepts any Guid string format, for example with or without braces or
					// hyphens.
					guidValue = new Guid(guidAttribute);
				}

				instance = new FBEnvelopeShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, guidValue));
			}
			catch (ArgumentNullException)
			{
				// Any parse failure is reported as an invalid Id value, and null is returned
				// instead of throwing.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidAttribute);
				return null;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidAttribute);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidAttribute);
				return null;
			}
			
			return instance;
		}
		
		/// <summary>
		/// Constructs a look up table that contains xmlTagNames for all the derived classes.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">The domainDataDirectory has the domainDataDirectory that has the information about all the domain classes.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{	// case sensitive string comparisions
			// Keys use culture-sensitive, case-sensitive comparison. Add throws if two descendants
			// share a tag name.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> derivedClass = domainDataDirectory.GetDomainClass(FBEnvelopeShapeBase.DomainClassId).AllDescendants;

			if( derivedClass != null)
			{
				foreach(DomainClassInfo derivedClassInfo in derivedClass)
				{	// abstract classes do not have any serializers
					// Abstract descendants cannot be instantiated, so they get no entry.
					if(derivedClassInfo.ImplementationClass.IsAbstract == true)
					{
						continue;
					}
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if(serializer == null)
					{	// derived class serializer is not found - be forgiving
						// A descendant without a registered serializer is skipped rather than
						// treated as an error.
						continue;
					}
					string xmlTagName = serializer.XmlTagName;
					// not checking for the null return value, as we need to add only those that have the xmlTag names specified in the config.
					if(string.IsNullOrEmpty(xmlTagName))
					{
						continue;
					}
					this.derivedClasses.Add(xmlTagName, derivedClassInfo);
				}
			}
		}
		#endregion
		
		#region Monikers
		//==========
		/// <summary>
		/// Tries to instantiates a moniker of the corresponding domain class specified in the Xml and 
		/// creates a new moniker with the same guid and domain class id and adds to the specified partition. 
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">XmlReader to read the values from.</param>
		/// <param name="sourceRolePlayer">SourceRolePlayer of this element.</param>
		/// <param name="relDomainClassId">Relationship id to use (from SourceRolePlayer to this element).</param>
		/// <param name="partition">Partition in which the element is being created.</param>
		/// <returns>On success - moniker; on failure null</returns>
		
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if(serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if(reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if(sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if(partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			
			// Moniker instance that represents the element in the Xml
			Moniker instance = null;
			
			// Check for Xml errors and that the reader is at the << current element>> (e.g. FBEnvelopeShapeMoniker)
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlElementName = reader.LocalName;
				// Moniker tags are matched the same way as element tags, case-sensitively.
				if(string.Compare(xmlElementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{	// Is the element the same as the DomainClass for which the serializer is written
					instance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition); 
				}
				else
				{	// attempt to construct a derived class from inside of 'FBEnvelopeShape' serializer
					// Built once, on the first moniker tag that does not match, like the element
					// table.
					if(this.derivedClassMonikers == null)
					{	// construct a look up table
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// see whether we have the serializer for the corresponding moniker class
					DomainClassInfo derivedClassInfo = null;
					// Unknown moniker tags yield null.
					if(this.derivedClassMonikers.TryGetValue(xmlElementName, out derivedClassInfo) && (derivedClassInfo != null) )
					{
						instance = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBEnvelopeShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}							
				}
			}
			
			return instance;
		}
		
		/// <summary>
		/// Instantiates a moniker of the corresponding domain class specified in the Xml and 
		/// creates a new moniker with the same guid and domain class id and adds to the specified partition. 
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">XmlReader to read the values from.</param>
		/// <param name="sourceRolePlayer">SourceRolePlayer of this element.</param>
		/// <param name="relDomainClassId">Relationship id to use (from SourceRolePlayer to this element).</param>
		/// <param name="partition">Partition in which the element is being created.</param>
		/// <returns>On success - moniker; on failure null</returns>

		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The moniker's Id attribute holds the referenced element's Guid.
			string qualifiedName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if(string.IsNullOrEmpty(qualifiedName))
			{
				// A missing reference is reported, and null is returned so no moniker is created.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				Guid id = new Guid(qualifiedName);
				// The Id is normalised to "D" form so the key matches what CalculateQualifiedName
				// writes. For example, "0123456789abcdef0123456789abcdef" becomes
				// "01234567-89ab-cdef-0123-456789abcdef". The culture argument does not change
				// Guid formatting.
				qualifiedName = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);

				// The key combines the normalised Id, the relationship and this class's id; the
				// target is resolved later through the store.
				Moniker instance = new Moniker(new MonikerKey(qualifiedName, relDomainClassId, FBEnvelopeShape.DomainClassId, partition.Store), partition.Store);
				// File location and line info are kept so an unresolved reference can be reported
				// at its place in the file.
				instance.Location = serializationContext.Location;

				IXmlLineInfo info = reader as IXmlLineInfo;
				if(info != null)
				{	// store the line no. and the col. no. with the moniker
					instance.Line = info.LineNumber;
					instance.Column = info.LinePosition;
				}
				return instance;
			}
			catch (FormatException)
			{
				// Only format and overflow errors can occur here, because null and empty were
				// rejected above.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), qualifiedName);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), qualifiedName);
				return null;
			}
		}
		
		/// <summary>
		/// Constructs a look up table that contains xmlTagNames for all the derived classes moniker
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">The domainDataDirectory has the domainDataDirectory that has the information about all the domain classes.</param>

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{	// case sensitive string comparisions
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> derivedClass = domainDataDirectory.GetDomainClass(FBEnvelopeShape.DomainClassId).AllDescendants;

			// Unlike the element table, abstract descendants are kept here; an entry only needs a
			// serializer and a non-empty moniker tag.
			if( derivedClass != null) 
			{
				foreach(DomainClassInfo derivedClassInfo in derivedClass)
				{	
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if(serializer == null)
					{   // be forgiving
						continue;
					}
					string monikerTagName = serializer.MonikerTagName;
					// not checking for the null return value, as we need to add only those that have the xmlTag names specified in the config.
					if(string.IsNullOrEmpty(monikerTagName))
					{
						continue;
					}
					// Throws if two descendants share a moniker tag.
					this.derivedClassMonikers.Add(monikerTagName, derivedClassInfo);
				}
			}
		}
		#endregion
		
		#region Write
		//=================
		/// <summary>
		/// Writes a moniker for the 'FBEnvelopeShape' instance.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">ModelElement reference to the 'FBEnvelopeShape' instance to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized Xml with.</param>
		/// <param name="sourceRolePlayer">>SourceRolePlayer of this element.<</param>
		/// <param name="relSerializer">>Relationship serializer.<</param>

		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{	
			if(serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			if(writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			if(sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if(relSerializer == null)
			{
				throw new ArgumentNullException("relSerializer");
			}
			
			// The qualified name is the element's Guid in "D" form, the same form that
			// CreateMonikerInstance produces when reading.
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			
			// A moniker is a single element with only the Id attribute and no children.
			writer.WriteStartElement(this.MonikerTagName);  // <MonikerTagName>
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement(); // </MonikerTagName>
		}
		
		/// <summary>
		/// Serializes an instance of 'FBEnvelopeShape' into Xml. 
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">ModelElement reference to the instance to serialize. This should
		/// be an instance of 'FBEnvelopeShape'.</param>
		/// <param name="writer">XmlWriter to write serialized Xml with.</param>
		/// <param name="rootElementSettings">Settings used to write root xml elements for models.</param>
		
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if(serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			if(writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			
			// Writes the <FBEnvelopeShape..>
			if(rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Use the specified namespace to write the root element tag.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				// Namespace declarations are written only when a target namespace is given.
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			
			// add the DSL version.
			if(rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			
			// All attributes must be written before any child content, because an XmlWriter cannot
			// add attributes once content has started.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only when root settings are supplied, and only if nothing has
			// failed so far.
			if(rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// After a failure no children are written, but the end tag below is still emitted, so
			// the writer stays balanced.
			if(!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			// standard closure for this element
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Serializes the extra elements.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The 'FBEnvelopeShape' instance being serialized.</param>
		/// <param name="writer">XmlWriter to write serialized Xml with.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion
		
		
		#region Support
		//=============
		/// <summary>
		/// Calculates the qualified name of the specified model element.
		/// </summary>
		/// <param name="directory">Directory to use when resolving Moniker serializers.</param>
		/// <param name="element">Model element to calculated the qualified name for.</param>
		/// <returns>Qualified name for the specified element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if(directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			
			// Uses the same "D" format as the Id attribute written by Write, so references match
			// on load.
			return ((element as FBEnvelopeShape).Id).ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Overridden method to return the serialization Qualifier for complex or extension properties.
		/// </summary>
		/// <param name="directory">Directory to use when resolving Moniker serializers.</param>
		/// <param name="element">Model element to get the Qualifier for.</param>
		/// <returns>Qualifier for the specified element.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if(directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			
			// This shape's monikers carry no qualifier, only the Guid.
			return string.Empty;
		}
		#endregion Support
	}
	
	/// <summary>
	/// serializer for 'FBEnvelopeShapeSerializer'.
	/// </summary>
	public class FBEnvelopeShapeSerializer : FBEnvelopeShapeSerializerBase
	{
		// constructor
		//==========
		public FBEnvelopeShapeSerializer() : base() {}
		
	}
}
