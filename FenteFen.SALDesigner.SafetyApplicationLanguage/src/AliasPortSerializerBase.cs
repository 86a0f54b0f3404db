using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Base class used to serialize and deserialize model type AliasPort.
	/// </summary>
	public abstract class AliasPortSerializerBase : NamedElementSerializer
	{
		/// <summary>
		/// Maps the XML tag name of each concrete descendant of AliasPort to its domain class. It
		/// is built lazily on first need and cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the moniker tag name of each descendant of AliasPort to its domain class. Unlike
		/// derivedClasses, abstract descendants are included here.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		protected AliasPortSerializerBase()
		{
		}
		#endregion
		#region ReferenceTypeSerializer methods
		///  <summary>
		///  Reset the cached data (if any) in this serializer before starting.
		///  </summary>
		public override void Reset()
		{
			base.Reset();
			// The tables must be dropped because they hold serializers from one serialization
			// context's directory, and a later run may use a different directory.
			derivedClasses = null;
			derivedClassMonikers = null;
		}
	
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Method called when deserializing an element to get the tag name corresponding to the type AliasPort or
		/// any of its derived types.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames", MessageId = "XmlTagName", Justification="Need to use XmlTagName here for consistency.")]
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "aliasPort"; }
		}
	
		/// <summary>
		/// Method called when serializing a model type whose members reference AliasPort instances,
		/// to get the tag name corresponding to the type AliasPort or any of its derived types.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "aliasPortMoniker"; }
		}
	
		/// <summary>
		/// Method called when serializing a model type whose members reference AliasPort instances,
		/// to get the name of the attribute to use when serializing AliasPort instances. The value of
		/// the attribute is the qualified name of the referenced element.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames", MessageId = "MonikerAttributeName", Justification="Need to use MonikerAttributeName here for consistency.")]
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "name"; }
		}
		#endregion

		#region Read
		/// <summary>
		/// Core method to read an XML stream and populate an instance of AliasPort or any
		/// of its derived types. This method calls ReadPropertiesFromAttributes and ReadElements
		/// to ensure a consistent behaviour. This method will keep calling ReadElements as long as 
		/// the reader still has child nodes available.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">AliasPort instance to populate.</param>
		/// <param name="reader">XmlReader to read from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check Parameters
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
			#endregion
			
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// A failed attribute read or a self-closing tag means there are no children to read.
			// Skip below still moves the reader past the element.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
	
				// Read Extensions.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
	
				// Each pass lets ReadElements consume the child elements it recognises. Anything
				// left on an element is reported as unexpected and skipped, so that the loop
				// always makes progress and cannot spin on one node.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						#region Handle Unexpected Element
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
						#endregion
					}
				}
			}
	
			// Make sure we read all the way to the end tag
			SerializationUtilities.Skip(reader);
		}
	
		/// <summary>
		/// Method called from Read to populate properties of AliasPort or its derived types from XML attributes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">AliasPort instance to populate.</param>
		/// <param name="reader">XmlReader to read attributes from.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check Parameters
			#endregion
			
			// Base attributes, such as the name, are read first. A failure there stops all four
			// blocks below, because each one checks Result.Failed.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
	
			// FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.sdsId processing
			AliasPort targetAliasPort = element as AliasPort;
			if (!serializationContext.Result.Failed)
			{
				string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "sdsId");
				// A missing attribute leaves the property at its current value. An unparsable
				// value is reported and ignored, and the read does not fail.
				if (value != null)
				{
					int typedValue;
					if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue))
					{
						targetAliasPort.sdsId = typedValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "sdsId", typeof(int), value);
					}
				}
			}
			// FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.channelId processing
			if (!serializationContext.Result.Failed)
			{
				string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "channelId");
				if (value != null)
				{
					int typedValue;
					if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue))
					{
						targetAliasPort.channelId = typedValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "channelId", typeof(int), value);
					}
				}
			}
			// FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.channelName processing
			if (!serializationContext.Result.Failed)
			{
				string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "channelName");
				if (value != null)
				{
					string typedValue;
					if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue))
					{
						targetAliasPort.ChannelName = typedValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "channelName", typeof(string), value);
					}
				}
			}
			// FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.functionId processing
			if (!serializationContext.Result.Failed)
			{
				string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "functionId");
				if (value != null)
				{
					int typedValue;
					if (SerializationUtilities.TryGetValue(serializationContext, value, out typedValue))
					{
						targetAliasPort.FunctionId = typedValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "functionId", typeof(int), value);
					}
				}
			}
		}
	
		/// <summary>
		/// Method called from Read to populate properties AliasPort, its derived types, inherited properties or non-serializable
		/// properties from embedded XML elements.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement instance to populate.</param>
		/// <param name="reader">XmlReader to read elements from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check Parameters
			#endregion
			
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion
		#region TryCreateInstance
		/// <summary>
		/// Factory method called while deserializing. Either returns an instance of the type AliasPort
		/// corresponding to the XML element name, or uses the algorithm tp dispatch to a derived type.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader to read values from.</param>
		/// <param name="partition">
		/// Partition that the newly created ModelElement will be added to M.Partition will be called 
		/// on the created instance. 
		/// </param>
		/// <returns>Created element or null.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Check Parameters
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
			#endregion
	
			ModelElement newElement = null;
	
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlRootName = reader.LocalName;
	
				// The comparison is exact and case-sensitive, so only a tag of exactly "aliasPort"
				// creates the base type here.
				if (string.Compare(xmlRootName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Reflect on types derived from AliasPort to see if there is a matching  XmlTagName.
					if (derivedClasses == null)
					{
						// The table is built once per serializer instance, using the partition
						// seen first. Later calls reuse it until Reset.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					// An unknown tag returns null, which tells the caller that this serializer
					// does not handle the element.
					if (derivedClasses.TryGetValue(xmlRootName, out domainClass) && domainClass != null)
					{
						AliasPortSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as AliasPortSerializerBase;
						// The serializer is taken from the directory by domain class id and cast
						// without a check. A derived class registered with a serializer that does
						// not inherit from this base would throw here.
						newElement = serializer.CreateInstance(serializationContext, reader, partition); 

					}
				}
			}
	
			return newElement;
		}
	
		/// <summary>
		/// Method called from TryCreateInstance to instantiate an instance of type AliasPort.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader to read values from.</param>
		/// <param name="partition">
		/// Partition that the newly created ModelElement will be added to-Partition will be called on the created 
		/// instance. This partition will also be the partition() of the Store.DefaultPartition.
		/// </param>
		/// <returns>ModelElement instance that was created or Null</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Check Parameters
			#endregion
	
	        string idString = reader.GetAttribute("Id");
			try 
			{
				Guid id;
				// An element without an Id still loads: a fresh Guid is assigned and a warning is
				// recorded. As a result, the element gets a different id each time the file is
				// loaded until it is saved.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
	   				// ISSUE: For compatibility with older serializers, need to continue accepting documents
				    // with elements that lack ids. Assign Ids on read.
	   				ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed Id falls into the catch blocks below. The problem is recorded as
					// an invalid value, and null is returned instead of an exception being thrown.
					id = new Guid(idString);
				}
						
				return new AliasPort(partition,
						new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
					);
			}
			catch(ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch(FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch(OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
		return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{	
			// Tag lookup uses the current culture and is case-sensitive. Two descendants that
			// share a tag name make Add throw.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(AliasPortBase.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach(DomainClassInfo domainClass in descendants)
				{
					// Abstract descendants are left out because they cannot be instantiated from
					// an XML element.
					if(!domainClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if(!string.IsNullOrEmpty(tagName))
							{
								derivedClasses.Add(tagName, domainClass);
							}
						}
					}
				}
			}
		}
		#endregion
		#region TryCreateMonikerInstance
		/// <summary>
		/// Factory method called while deserializing Monikers. Either returns an instance of the type AliasPortMoniker
		/// corresponding to the XML element name, or uses the algorithm to dispatch to a derived type.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader to read values from.</param>
		/// <param name="sourceRolePlayer">
		/// ModelElement that plays the source role of the new relationship for which this moniker 
		/// will be used when it gets resolved. 
		/// </param>
		/// <param name="relDomainClassId">
		/// Domain class id of the relationship for which this moniker will be used when it gets resolved.
		/// </param>
		/// <param name="partition">
		/// Partition that the newly created ModelElement-Partition will be called on the created 
		/// instance. This partition will also be the partition() of the Store.DefaultPartition.
		/// </param>
		/// <returns>Created moniker or null.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Check Parameters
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
			#endregion
	
			Moniker newMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlRootName = reader.LocalName;
	
				if (string.Compare(xmlRootName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Reflect on types derived from AliasPort to see if there is a matching  MonikerTagName.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					// An unknown moniker tag yields null, so the caller can try other serializers.
					if (derivedClassMonikers.TryGetValue(xmlRootName, out domainClass) && domainClass != null)
					{
						AliasPortSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as AliasPortSerializerBase;
	
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition); 
					}
				}
			}
	
			return newMoniker;
		}
	
		/// <summary>
		/// Method called from TryCreateMonikerInstance to instantiate an instance of type AliasPortMoniker.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader to read values from.</param>
		/// <param name="sourceRolePlayer">
		/// ModelElement that plays the source role of the new relationship for which this moniker 
		/// will be used when it gets resolved.
		/// </param>
		/// <param name="relDomainClassId">
		/// Domain class id of the relationship for which this moniker will be used when it gets resolved.
		/// </param>
		/// <param name="partition">
		/// Partition that the newly created AliasPortMoniker where relationship-Partition will be 
		/// called on the created instance. This partition will also be the partition() of the 
		/// Store.DefaultPartition.
		/// </param>
		/// <returns>Moniker instance created, or null.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Check Parameters
			#endregion
	
			// read the serialized "name" attribute
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A null or empty name attribute is reported as a missing moniker, and no reference is
			// created.
			if (string.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			// The relationship's serializer turns the name into an unresolved moniker, and the
			// reference is resolved later against the store. This requires relDomainClassId to map
			// to a DomainRelationshipXmlSerializer; otherwise the call throws a
			// NullReferenceException.
			Moniker resultMoniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, AliasPortBase.DomainClassId, monikerValue, partition.Store);
			// Keeping the file location, line and column lets resolution errors point back to the
			// referencing XML.
			resultMoniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				resultMoniker.Line = lineInfo.LineNumber;
				resultMoniker.Column = lineInfo.LinePosition;
			}
			return resultMoniker;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{	
			// The key rules are the same as for derivedClasses: culture-sensitive and
			// case-sensitive, and a duplicate moniker tag makes Add throw.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(AliasPortBase.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach(DomainClassInfo domainClass in descendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if(!string.IsNullOrEmpty(tagName))
						{
							derivedClassMonikers.Add(tagName, domainClass);
						}
					}
				}
			}
		}
		#endregion
		#region Write
		/// <summary>
		/// Method called when serializing a model type whose members reference AliasPort instances, and 
		/// calls are made to the WriteMoniker method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement whose moniker will be serialized.</param>
		/// <param name="writer">XmlWriter to write values to.</param>
		/// <param name="sourceRolePlayer">
		/// ModelElement that plays the source role of the serialized relationship for which this 
		/// moniker is used to resolve the reference
		/// </param>
		/// <param name="relSerializer">
		/// DomainRelationshipXmlSerializer that called this instance.
		/// </param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Check Parameters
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
			#endregion
	
			// The relationship serializer decides the reference text, which is normally a
			// qualified name, so reading and writing stay symmetric through MonikerizeReference.
			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Core method to write out the XML representation of ModelElement instance of type AliasPort
		/// or one of its derived types.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement instance to write out as XML.</param>
		/// <param name="writer">XmlWriter to write values to.</param>
		/// <param name="rootElementSettings">
		/// RootElementSettings instance that provides additional information about the element is to be serialized. 
		/// The rootElementSettings may be null, for example when not writing the root element.
		/// If not null, and the ModelElement also implements IExternalModelRoot, then IExternalModelRoot.ModelSchemaUri
		/// takes precedence over any RootElementSettings.SchemaTargetNamespace that's passed in. 
		/// Also ModelElement.DomainModel is used to check the version number of the schema.
		/// </param>
		/// <remarks>This method is called if the type AliasPort is not abstract. If it is abstract the methods
		/// WritePropertiesAsAttributes and WriteElements are also public, but are not reimplemented in this class.</remarks>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Check Parameters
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
	        
	        // rootElementSettings could be null for cases when we are not writing the root element.
			#endregion
	
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// A namespace is set only on a root element with a schema namespace. Nested
				// elements inherit it from their ancestors.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
	
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// The version is written with four components, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written in the hyphenated "D" form, so that CreateInstance can
			// parse it back into the same Guid.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
	
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Only serialize Extensions as part of root elements.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even after a failure, so the writer's element nesting stays
			// balanced.
			writer.WriteEndElement();
		}
	
		/// <summary>
		/// Method called from Write to output attributes to XML.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">AliasPort instance to write as XML.</param>
		/// <param name="writer">XmlWriter to write attributes to.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			#region Check Parameters
			#endregion
			
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.sdsId processing
			AliasPort targetAliasPort = element as AliasPort;
			if (!serializationContext.Result.Failed)
			{
				int propValue = targetAliasPort.sdsId;
				string serializedValue = SerializationUtilities.GetString(serializationContext, propValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "sdsId", serializedValue);
				}
			}
			// FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.channelId processing
			if (!serializationContext.Result.Failed)
			{
				int propValue = targetAliasPort.channelId;
				string serializedValue = SerializationUtilities.GetString(serializationContext, propValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "channelId", serializedValue);
				}
			}
			// FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.channelName processing
			if (!serializationContext.Result.Failed)
			{
				string propValue = targetAliasPort.ChannelName;
				// A null or empty ChannelName is not written. On read, a missing channelName
				// attribute leaves the property unchanged.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propValue))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "channelName", propValue);
				}
			}
			// FenteFen.SALDesigner.SafetyApplicationLanguage.AliasPort.functionId processing
			if (!serializationContext.Result.Failed)
			{
				int propValue = targetAliasPort.FunctionId;
				string serializedValue = SerializationUtilities.GetString(serializationContext, propValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "functionId", serializedValue);
				}
			}
		}
	
		/// <summary>
		/// Method called from Write to output child XML elements which are not attributes
		/// representing properties of type AliasPort, or one of its derived types.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement instance to write as XML.</param>
		/// <param name="writer">XmlWriter to write child elements to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			#region Check Parameters
			#endregion
			
			base.WriteElements(serializationContext, element, writer);
		}
		
		#endregion
		#region CalculateQualifedName and GetMonikerQualifier
		/// <summary>
		/// Method called from method CreateResolvedReference when resolving a moniker (see the concrete class MonikerSerializerBase).
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory that provides a mapping from
		/// DomainClassXmlSerializer.Id to base XML serializers for domain classes, relationships, and types.</param>
		/// <param name="element">ModelElement whose qualified name to calculate.</param>
		/// <returns>Fully qualified name, or a relative name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Parameters
	        if (directory == null)
	        {
		        throw new ArgumentNullException("directory");
	        }
	        
	        if (element == null)
	        {
		        throw new ArgumentNullException("element");
	        }
			#endregion
	
			AliasPort targetElement = element as AliasPort;
			// The cast is unchecked, so the element must be an AliasPort.
			string name = targetElement.Name;
			string qualifier = null;
			// The PortMapping is used as the parent, so the name is qualified through the parent's
			// own serializer, recursively up the chain.
			ModelElement parentElement = targetElement.PortMapping;
			if (parentElement != null)
			{
				qualifier = directory.GetSerializer(parentElement.GetDomainClass().Id).CalculateQualifiedName(directory, parentElement);
			}

			// An AliasPort with no PortMapping, or whose parent yields an empty qualifier, gets an
			// absolute name. For example, a port named "p1" gets "/p1".
			if(string.IsNullOrEmpty(qualifier))
			{
				return string.Format(
					CultureInfo.CurrentCulture,
					@"/{0}",
					name);
			}
			// (qualifier) is the fully qualified name of the parent
			else if (SimpleMonikerResolver.IsFullyQualified(qualifier))
			{
	            // If the parent's qualifier is already fully qualified, such as "/m/pm", the name
	            // is appended to give "/m/pm/p1".
	            return string.Format(
	                CultureInfo.CurrentCulture, 
	                @"{0}/{1}", 
	                qualifier, 
	                name);
			}
			else
			{
	            // If the parent's qualifier is relative, such as "pm", it is made absolute to give
	            // "/pm/p1".
	            return string.Format(
	                CultureInfo.CurrentCulture, 
	                @"/{0}/{1}", 
	                qualifier, 
	                name);
			}
	
		}
		
		/// <summary>
		/// Method called when serializing a model type whose members reference AliasPort instances, and 
		/// calls are made to the XmlSerializationHost.MonikerResolver.ResolveMoniker method.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory that provides a mapping from
		/// DomainClassXmlSerializer.Id to base XML serializers for domain classes, relationships, and types.</param>
		/// <param name="element">ModelElement whose moniker qualifer should be returned.</param>
		/// <returns>String name.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Parameters
	        if (directory == null)
	        {
		        throw new ArgumentNullException("directory");
	        }
	        
	        if (element == null)
	        {
		        throw new ArgumentNullException("element");
	        }
			#endregion

			// The qualifier comes from the PortMapping chain. A port with no mapping has an empty
			// qualifier.
			ModelElement parentElement = (element as AliasPort).PortMapping;
			if (parentElement != null)
			{
				return directory.GetSerializer(parentElement.GetDomainClass().Id).GetMonikerQualifier(directory, parentElement);
			}
			return String.Empty;
		}
		#endregion
	}
}
