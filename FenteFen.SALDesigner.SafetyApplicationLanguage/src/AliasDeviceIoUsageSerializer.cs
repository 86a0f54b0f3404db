using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Security.Permissions;
using System.Xml;
using System.Text;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer for AliasDeviceIoUsage. An instance is written as '&lt;aliasDeviceIoUsage Id="[ElementId]" .../&gt;',
	/// an instance reference as '&lt;aliasDeviceIoUsageMoniker Id="[ElementId]"/&gt;'.
	/// </summary>
	public class AliasDeviceIoUsageSerializer : FenteFen.SALDesigner.SafetyApplicationLanguage.VariableUsageSerializer
	{
		/// <summary>
		/// Both tables are built lazily on the first unmatched tag and kept until Reset, so a
		/// serializer directory that changes needs Reset to be called.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;


		/// <summary>
		/// AliasDeviceIoUsageSerializer constructor. 
		/// </summary>
		public AliasDeviceIoUsageSerializer()
		{
		}

		/// <summary>
		/// Reset internal caches. 
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the caches forces both lookup tables to be rebuilt from the current domain
			// data directory on next use.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// XML tag name for serialization of an instance.
		/// </summary>
		/// <value>'aliasDeviceIoUsage'</value>
		public override string XmlTagName 
		{
			[DebuggerStepThrough]
			get { return "aliasDeviceIoUsage"; }
		}

		/// <summary>
		/// XML tag name for serialization of an instance reference.
		/// </summary>
		/// <value>'aliasDeviceIoUsageMoniker'</value>
		public override string MonikerTagName 
		{
			[DebuggerStepThrough]
			get { return "aliasDeviceIoUsageMoniker"; }
		}

		/// <summary>
		/// XML attribute name for serialization of an instance reference to uniquely identify the referenced instance.
		/// </summary>
		/// <value>'Id'.</value>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}
		
		#region Read methods

		/// <summary>
		/// Deserialize an element for AliasDeviceIoUsage.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// read the embedded element only if we were able to recreate the containing element (the tag name matched)
			// continue reading until we reach the element following the corresponding XML tag.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// we still have more content to parse on the stream
				SerializationUtilities.SkipToFirstChild(reader);

				// Extension data is read before the known child elements, so it must be the first
				// content inside the tag.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
							
				// The loop stops at the first non-element node, at end of stream, or once any
				// failure is recorded in the result.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					base.ReadElements(serializationContext, element, reader);
					// If the base reader left the reader on an element, that element was not
					// recognised; it is reported and skipped so later siblings can still be read.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// we encountered an unexpected element when we try to deserialize the element.
						// warn and skip it so the rest of the childrens can be deserialized correctly if possible.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

						// skip this element.
						SerializationUtilities.Skip(reader);
					}
				}
			}
			
			// move the reader past this element, before returning back to the caller
			SerializationUtilities.Skip(reader);
		}


		/// <summary>
		/// Deserialize the attributes of the given element.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// call the base class to read properties from the base types
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			AliasDeviceIoUsage aliasDeviceIoUsage = element as AliasDeviceIoUsage;

			// Each attribute is read only while no failure is recorded; a missing attribute leaves
			// the property at its current value.
			if (!serializationContext.Result.Failed)
			{
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "sdsId");
				if (attributeValue != null)
				{
					int value;
					// A value that does not parse as an int is reported as ignored and does not
					// fail the read, so the property keeps its previous value.
					if (SerializationUtilities.TryGetValue<int>(serializationContext, attributeValue, out value))
						aliasDeviceIoUsage.sdsId = value;
					else
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "sdsId", typeof(int), attributeValue);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "channelId");
				if (attributeValue != null)
				{
					int value;
					if (SerializationUtilities.TryGetValue<int>(serializationContext, attributeValue, out value))
						aliasDeviceIoUsage.channelId = value;
					else
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "channelId", typeof(int), attributeValue);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "functionId");
				if (attributeValue != null)
				{
					int value;
					if (SerializationUtilities.TryGetValue<int>(serializationContext, attributeValue, out value))
						aliasDeviceIoUsage.FunctionId = value;
					else
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "functionId", typeof(int), attributeValue);
				}
			}
		}


		/// <summary>
		/// Create a new instance of an element described by the XML tag at the current position.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement newElement = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// match...
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// construct the XML-tag to class mapping table, if the table doesn't already exist
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					// attempt to see if the tagname matches any of the known derived classes of the 
					// domain class
					DomainClassInfo domainClass = null;
					// A tag that matches neither this serializer's tag nor any registered
					// descendant tag leaves newElement null, so the caller sees that no instance
					// was created.
					if (derivedClasses.TryGetValue(tagName, out domainClass))
					{
						if (domainClass != null)
						{
							// find the xml serializer for the derived class and have it create 
							// the element
							newElement = (serializationContext.Directory.GetSerializer(domainClass.Id) as AliasDeviceIoUsageSerializer).CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			
			return newElement;
		}


		/// <summary>
		/// Create a new instance of an element for AliasDeviceIoUsage or its derived classes.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string attributeValue = reader.GetAttribute("Id");
			// Only ArgumentNullException, FormatException and OverflowException are turned into
			// serialization messages; in those cases the method returns null and no element is
			// created.
			try
			{
				Guid id;
				// A missing or empty "Id" is tolerated: a fresh Guid is generated and a warning is
				// recorded, but no moniker in the file can refer to this element.
				if (string.IsNullOrEmpty(attributeValue))
				{
					// generate a warning message if the 'Id' attribute is missing
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// get existing id
					id = new Guid(attributeValue);
				}

				// The Guid read from the file becomes the element's store id, so monikers written
				// as that same Guid in "D" form resolve back to this instance after loading.
				return new AliasDeviceIoUsage(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				// generate an error message on parsing error 
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attributeValue);
			}
			catch (FormatException) 
			{
				// generate an error message on parsing error
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attributeValue);
			}
			catch (OverflowException) 
			{
				// generate an error message on parsing error
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attributeValue);
			}

			return null;
		}


		/// <summary>
		/// Go over the set of derived classes for the domain class,
		/// and construct a hash table that maps the name of the XML
		/// tag to the associated DomainClassInfo 
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// construct the lookup table
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> subClasses = 
				domainDataDirectory.GetDomainClass(AliasDeviceIoUsage.DomainClassId).AllDescendants;
			if (subClasses != null)
			{
				foreach (DomainClassInfo subClass in subClasses)
				{
					// Abstract descendants are skipped because they cannot be instantiated, so
					// their tags never map to a class here.
					if (!subClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = 
							serializationContext.Directory.GetSerializer(subClass.Id);
						if (serializer != null)
						{
							// make some attempt to check if we are handling the 
							// proper subtype by matching the XML tag 
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
								this.derivedClasses.Add(xmlTagName, subClass);
						}
					}
				}
			}			
		}
	

		/// <summary>
		/// Go over the set of derived classes for the domain class,
		/// and construct a hash table that maps the name of the XML
		/// moniker tag to the associated DomainClassInfo 
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// construct the lookup table
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> subClasses = 
				domainDataDirectory.GetDomainClass(AliasDeviceIoUsage.DomainClassId).AllDescendants;
			if (subClasses != null)
			{
				// Unlike the instance table, abstract descendants are kept, because a reference
				// may name an element through any class in the hierarchy.
				foreach (DomainClassInfo subClass in subClasses)
				{
					DomainClassXmlSerializer serializer = 
						serializationContext.Directory.GetSerializer(subClass.Id);
					if (serializer != null)
					{
						// make some attempt to check if we are handling the 
						// proper subclass by matching the XML tag 
						string xmlTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTagName))
							this.derivedClassMonikers.Add(xmlTagName, subClass);
					}
				}
			}			
		}
	

		/// <summary>
		/// Deserialize an instance reference of AliasDeviceIoUsage.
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

			Moniker resultMoniker = null;
		
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTag = reader.LocalName;
				if (string.Compare(xmlTag, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// can this serializer handle it?
					resultMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// construct the XML-tag to class mapping table, if the table doesn't already exist
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					// attempt to see if the tagname matches any of the known derived classes of the 
					// domain class
					DomainClassInfo domainClass = null;
					// As for instances, a tag matching no known moniker tag yields a null moniker
					// rather than an error.
					if (derivedClassMonikers.TryGetValue(xmlTag, out domainClass))
					{
						if (domainClass != null)
						{
							// find the xml serializer for the derived class and have it create 
							// the element
							resultMoniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as AliasDeviceIoUsageSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}

			return resultMoniker;
		}


		/// <summary>
		/// Create a new moniker for an element of AliasDeviceIoUsage or its derived classes.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string xmlValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// An absent or empty "Id" on a reference is reported and yields a null moniker.
			if (string.IsNullOrEmpty(xmlValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
			}
			else 
			{
				try 
				{
					// get the textual content from the element
					string qualifiedName = xmlValue;
					// The Guid constructor accepts several textual layouts (with or without
					// hyphens or braces); converting to the "D" form below makes every reference
					// to the same element produce the same moniker key, whichever layout the file
					// used.
					Guid id = new Guid(qualifiedName);
					
					// transform to a string id for the moniker
					qualifiedName = id.ToString("D", CultureInfo.CurrentCulture);

					// create a moniker
					Moniker moniker = new Moniker(new MonikerKey(qualifiedName, relDomainClassId, AliasDeviceIoUsage.DomainClassId, partition.Store), partition.Store);

					// set location and file source info
					moniker.Location = serializationContext.Location;
					IXmlLineInfo lineInfo = reader as IXmlLineInfo;
					if (lineInfo != null)
					{
						moniker.Line = lineInfo.LineNumber;
						moniker.Column = lineInfo.LinePosition;
					}

					// done
					return moniker;
				}
				// can be generated from Guid constructor
				catch (FormatException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), xmlValue);
				}
				catch (OverflowException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), xmlValue);
				}
			}

			// failure 
			return null;
		}

		#endregion

		#region Write methods

		/// <summary>
		/// Serialize an instance reference of AliasDeviceIoUsage.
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

			// The moniker text is the referenced element's id, so the reference resolves to it
			// only while that id is unchanged.
			string text = this.CalculateQualifiedName(serializationContext.Directory, element);

			// construct an XML tag for the instance reference
			writer.WriteStartElement(this.MonikerTagName);
			// serialize the textual content of the tag if there is any
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, text);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serialize an element for AliasDeviceIoUsage.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

			// write the start tag for the serialized element. If there is no schema target namespace
			// then use the default namespace 
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// for root elements, we need to write out the version name
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// write out the element id as an attribute 
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// write out the list of properties as attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for root elements, and before the nested elements so
			// that Read finds them first.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			if (!serializationContext.Result.Failed)
			{
				// serialize the nested elements of the base types
				base.WriteElements(serializationContext, element, writer);
			}

			// must close what we started.
			writer.WriteEndElement();
		}


		/// <summary>
		/// Serialize the attributes of the given element.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// call the base class to write properties from the base types
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			AliasDeviceIoUsage aliasDeviceIoUsage = element as AliasDeviceIoUsage;

			// Each attribute is written only while no failure has been recorded, and only if
			// converting the int to text did not itself record a failure.
			if (!serializationContext.Result.Failed)
			{
				int value = aliasDeviceIoUsage.sdsId;
				string text = SerializationUtilities.GetString<int>(serializationContext, value);
				if (!serializationContext.Result.Failed)
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "sdsId", text);
			}

			if (!serializationContext.Result.Failed)
			{
				int value = aliasDeviceIoUsage.channelId;
				string text = SerializationUtilities.GetString<int>(serializationContext, value);
				if (!serializationContext.Result.Failed)
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "channelId", text);
			}

			if (!serializationContext.Result.Failed)
			{
				int value = aliasDeviceIoUsage.FunctionId;
				string text = SerializationUtilities.GetString<int>(serializationContext, value);
				if (!serializationContext.Result.Failed)
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "functionId", text);
			}
		}

	
		/// <summary>
		/// Given an instance of AliasDeviceIoUsage, generate a text for its qualified name.
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="element"></param>
		/// <returns>Qualified name of the instance in string format.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			AliasDeviceIoUsage aliasDeviceIoUsage = element as AliasDeviceIoUsage;
			// The qualified name is the element id in "D" form, the same text written as its "Id"
			// attribute.
			return aliasDeviceIoUsage.Id.ToString("D", CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// Generate an optional qualifier for the moniker tag
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			// no special qualifier for the moniker tag  
			return string.Empty;
		}

		#endregion
	}
}
