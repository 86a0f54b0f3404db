#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	
	/// <summary>
	/// Base class for custom XML serializer for <see cref="ParamPortShape"/>.
	/// </summary>
	public abstract class ParamPortShapeSerializerBase : FunctionBlockPortShapeSerializer
	{
		/// <summary>
		/// Both tables map a tag name to a descendant domain class. They are built lazily on first
		/// use and compared with the current culture's rules.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ParamPortShapeSerializerBase"/> class.
		/// </summary>
		protected ParamPortShapeSerializerBase()
		{
		}
		
		/// <summary>
		/// Reset the serializer so it can be used again.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the tables forces them to be rebuilt from the directory passed on the next
			// read.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		/// <summary>
		/// Gets the XML tag name for the instance data root element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// This name identifies the element in saved files, and the subtype lookup of a
				// base serializer is keyed by it. Renaming it stops existing files from loading.
				return "paramPortShape";
			}
		}
		
		/// <summary>
		/// Gets the XML tag name for the moniker root element.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Moniker elements in saved files and the moniker lookup of a base serializer are
				// matched by this name.
				return "paramPortShapeMoniker";
			}
		}
		
		/// <summary>
		/// Gets the name of the attribute for a moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// This is the same attribute name that Write and CreateInstance use for the
				// element's identity. Each moniker therefore holds the Id of the shape it refers
				// to.
				return "Id";
			}
		}
		
		/// <summary>
		/// Reads an element from an XML stream, processes it and applies the appropriate settings to the model element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An empty or non-existent domain model element that matches the DomainClassInfo for this serializer. Implementations will apply settings from the XML to this model element.</param>
		/// <param name="reader">Xml Reader containing the contents of the element to be processed.</param>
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
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// After a failed attribute read, or for a self-closing element, child content is not
			// processed. The reader is still advanced past the element below.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// Extension data is read before the domain property elements, so it is expected as
				// the leading children of the element.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while (!serializationContext.Result.Failed &&
					   !reader.EOF &&
					   reader.NodeType == XmlNodeType.Element)
				{
					// ReadElements consumes every child element it recognizes. If the reader still
					// sits on an element afterwards, that element is unknown. It must be skipped
					// here, or the loop would see the same element again and never end.
					this.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed &&
						!reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Don't recognize this element, report it and jump to the end of it
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This runs on every path, including a failed read and an empty element. It moves the
			// reader past this element's end, so the caller resumes on the next sibling.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Reads domain properties and relationships from their respective XML elements. 
		/// This function is overridden with an empty implementation in classes with no properties and relationships.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An empty or non-existent domain model element that matches the DomainClassInfo for this serializer. Implementations will apply settings from the XML to this model element.</param>
		/// <param name="reader">Xml Reader containing the contents of the element to be processed.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Attempts to instantiate a model element instance, if the current element in the serialized XML stream matches the 
		/// serialized Xml tag for this serializer or a descendant (subtype) of this serializer. 
		/// This method is called by the related model classes serialization class (such as ModelSerializer) to load models.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Stream from which Xml is read. Current element is examined to determine if it is for this model element serializer or for derived model elements.</param>
		/// <param name="partition">Partition for the element to be created.</param>
		/// <returns>ModelElement instance appropriate for the current Xml element.</returns>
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
			ModelElement retVal = null;
			if (!serializationContext.Result.Failed && 
				!reader.EOF && 
				reader.NodeType == XmlNodeType.Element)
			{
				string elementTagName = reader.LocalName;
				
				// The tag of this class is tried first. Only other tags go through the subtype
				// table, so the table never needs an entry for this class itself.
				if (0 == string.Compare(elementTagName, this.XmlTagName, StringComparison.CurrentCulture))
				{
					retVal = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Lazily construct the derivedClasses hashtable.
					if (this.derivedClasses == null)
					{
						// The table is built on the first tag that is not this class's own, using
						// the domain data directory of the partition passed in at that time. It
						// stays in use until Reset clears it.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// A tag that matches no subtype leaves the result null. The caller can then
					// offer the element to other serializers.
					if (this.derivedClasses.TryGetValue(elementTagName, out derivedClass) && derivedClass != null)
					{
						// We don't need to verify the element before we return since the call below would not have found a match.
						retVal = (serializationContext.Directory.GetSerializer(derivedClass.Id) as ParamPortShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Called when a new element for this model element is created from the XML stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An Xml Reader rooted at the beginning of this element.</param>
		/// <param name="partition">Partition for the element to be created.</param>
		/// <returns>An unintialized model element.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing Id does not stop loading. A fresh Guid is generated and reported, so
				// the shape still gets created, under an identity that differs on every load.
				if (string.IsNullOrEmpty(idString))
				{
					// Missing Id
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idString);
				}
				return new ParamPortShape(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				// Id to Guid
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (FormatException)
			{
				// Id to Guid
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (OverflowException)
			{
				// Id to Guid
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			// An Id that cannot be parsed is reported as an invalid value, and no element is
			// created for this XML element.
			return null;
		}
		/// <summary>
		/// Creates the lookup table so we know what class/element to create when reading XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">The domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Only concrete descendants with a serializer and a non-empty tag name are added,
			// because only they can be instantiated. Two descendants sharing a tag name make Add
			// throw ArgumentException.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> serializableDescendents = domainDataDirectory.GetDomainClass(ParamPortShapeBase.DomainClassId).AllDescendants;
			if (serializableDescendents != null)
			{
				foreach (DomainClassInfo info in serializableDescendents)
				{
					// Ignore abstract classes.
					if (!info.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
						if (serializer != null)
						{
							string xmlName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlName))
							{
								this.derivedClasses.Add(xmlName, info);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Attempts to instantiate a moniker instance, if the current element in the serialized XML stream matches the 
		/// serialized Xml tag for this serializer or a descendant (subtype) of this serializer. 
		/// This method is called by the deserialization context when resolving cross-building-block relationships.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Stream from which Xml is read. Current element is examined to determine if it is for this serializer or its descendants (subtypes).</param>
		/// <param name="sourceRolePlayer">RolePlayer instance for this moniker</param>
		/// <param name="relDomainClassId">DomainRelationshipClass guid. Required for moniker constructors.</param>
		/// <param name="partition">All monikers are located in a single partition. This Partition can be used as the Store in the moniker constructor.</param>
		/// <returns>Appropriate moniker instance. May be null if serialization error prevented instantiation or if there is no available serializer for the moniker element.</returns>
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
			Moniker retVal = null;
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				string elementTagName = reader.LocalName;
				
				if (0 == string.Compare(elementTagName, this.MonikerTagName, StringComparison.CurrentCulture))
				{
					retVal = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Lazily construct the derivedClassMonikers hashtable.
					if (this.derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(elementTagName, out derivedClass) && derivedClass != null)
					{
						// We don't need to verify the element before we return since the call below would not have found a match.
						retVal = (serializationContext.Directory.GetSerializer(derivedClass.Id) as ParamPortShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Creates a new moniker element from the XML stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An Xml Reader rooted at the beginning of this element.</param>
		/// <param name="sourceRolePlayer">A ModelElement to use in the construction of the moniker. This parameter can be null if the containing element is already read and has been resolved (for example, if we are in the listener). The serializer should throw an exception if this condition isn't the case.</param>
		/// <param name="relDomainClassId">The guid of the relationship domain class, for example, used to construct ModelElementMonikerKey.</param>
		/// <param name="partition">Partition for the element to be created.</param>
		/// <returns>An unintialized moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerAttributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing or empty attribute is reported, and no moniker is created for this
			// reference.
			if (string.IsNullOrEmpty(monikerAttributeValue))
			{
				// Missing moniker
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			
			try
			{
				// A malformed value throws FormatException here. That case is reported below and
				// yields a null moniker rather than an exception.
				Guid attributeId = new Guid(monikerAttributeValue);
				//Ensure the guid is in a normalized string form.
				monikerAttributeValue = attributeId.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				Moniker retVal = new Moniker(new MonikerKey(monikerAttributeValue, relDomainClassId, ParamPortShapeBase.DomainClassId, partition.Store), partition.Store);
				retVal.Location = serializationContext.Location;
				// Line and column are recorded only when the reader exposes line information. This
				// lets a moniker that later fails to resolve be reported at its position in the
				// file.
				if (reader is IXmlLineInfo)
				{
					retVal.Line = (reader as IXmlLineInfo).LineNumber;
					retVal.Column = (reader as IXmlLineInfo).LinePosition;
				}
				return retVal;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerAttributeValue);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerAttributeValue);
				return null;
			}
		}
		
		/// <summary>
		/// Creates the lookup table so we know what class/element to create when reading XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">The domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the instance table, abstract descendants are kept here. A moniker only refers
			// to an existing element, so nothing needs to be instantiated. Duplicate moniker tag
			// names make Add throw ArgumentException.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> serializableDescendents = domainDataDirectory.GetDomainClass(ParamPortShapeBase.DomainClassId).AllDescendants;
			if (serializableDescendents != null)
			{
				foreach (DomainClassInfo info in serializableDescendents)
				{
					// Include abstract classes since all of the types exist in a single function.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
					if (serializer != null)
					{
						string xmlName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlName))
						{
							this.derivedClassMonikers.Add(xmlName, info);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Writes a moniker tag for this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized. Must be an element for which this serializer is responsible.</param>
		/// <param name="writer">An Xml Writer to which the element will be serialized.</param>
		/// <param name="sourceRolePlayer">RolePlayer instance for this moniker</param>
		/// <param name="relSerializer">Can be used to get attribute information for moniker definition on this side of the relationship</param>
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
			// The moniker value is the shape's Id in "D" form. This is the same text Write puts in
			// the "Id" attribute, which lets the reference be matched to the element on load.
			string serializedQualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, serializedQualifiedName);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Writes a complete element, including all children elements for which there is also an Xml serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized. Must be an element for which this serializer is responsible.</param>
		/// <param name="writer">An Xml Writer to which the element will be serialized.</param>
		/// <param name="rootElementSettings">Provides details about the serialization request that are useful when serializing the root element</param>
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
			// A namespace is written only when a target namespace is given. The domain model
			// namespace declarations are then added to the element.
			if (rootElementSettings != null &&
				!string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			
			if (rootElementSettings != null &&
				rootElementSettings.Version != null)
			{
				// Version.ToString(4) needs all four components to be defined. A version with no
				// build or revision number throws ArgumentException here.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			
			// The Id is written first as a "D"-format Guid. CreateInstance reads it back from this
			// attribute to restore the same identity.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Extensions are written only when root settings are passed, and only if nothing has
			// failed so far.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			
			// After a failure no child elements are written. The end tag below is still written,
			// so the open element is always closed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Writes domain properties and relationships into their respective XML elements. 
		/// This function is overridden with an empty implementation in classes with no properties and relationships.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to be serialized. Must be an element for which this serializer is responsible.</param>
		/// <param name="writer">An Xml Writer to which the element will be serialized.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		
		/// <summary>
		/// Calculate the qualified name of an element
		/// </summary>
		/// <param name="directory">Versioned domain data and serializers</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <returns>String</returns>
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
			// The element must be a ParamPortShape. Any other type gives null here and fails on
			// the next line.
			ParamPortShape tempElement = element as ParamPortShape;
			return tempElement.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Returns the qualifier used with the moniker
		/// </summary>
		/// <param name="directory">Versioned domain data and serializers</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <returns>Absolute path of the building block</returns>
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
			// The moniker carries no qualifier. The plain Id from CalculateQualifiedName alone
			// identifies the shape.
			return String.Empty;
		}
	}
	
	/// <summary>
	/// Serialize <see cref="ParamPortShape"/> instances.
	/// </summary>
	public class ParamPortShapeSerializer : ParamPortShapeSerializerBase
	{
	}
}
#pragma warning restore 1591
