using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage 
{
	/// <summary>
	/// MetaInPortSerializer serializer.
	/// </summary>
	public class MetaInPortSerializer : InPortSerializer 
	{
		/// <summary>
		/// Cache mapping derived-class XML tag names to their domain classes. It is null until
		/// first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Cache mapping derived-class moniker tag names to their domain classes. It is null until
		/// first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Initializes a new instance of MetaInPortSerializer class.
		/// </summary>
		public MetaInPortSerializer() : base()
		{
		}

		/// <summary>
		/// Resets the serializer for next use.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the caches forces them to be rebuilt against the directory in use at the
			// next read.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// Xml tag name to use.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return @"metaInPort"; }
		}

		/// <summary>
		/// Moniker tag name to use.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return @"metaInPortMoniker"; }
		}

		/// <summary>
		/// Moniker attribute name to use.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return @"name"; }
		}

		/// <summary>
		/// Read this class instance from XML and fixup all cross-relationships due to super type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Root model element to read into.</param>
		/// <param name="reader">XmlReader to read data in.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) 
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException(@"serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException(@"element");
			}
			if (reader == null)
			{
				throw new ArgumentNullException(@"reader");
			}

			// Read in all properties that are serialized as XML attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Skip the rest if there were errors reading the properties
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Skip to first child node
				SerializationUtilities.SkipToFirstChild(reader);

				// Read serialized extensions
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// reader may have been advanced by ReadExtensions
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// Read all nested elements
					ReadElements(serializationContext, element, reader);

					// reader may have been advanced by ReadElements
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// An element that neither extensions nor nested-element reading consumed
						// is reported, then skipped. This guarantees the loop advances instead of
						// spinning on the same node.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(
							serializationContext, 
							reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// reader may have been advanced by ReadPropertiesFromAttributes, or reader's position wasn't changed at all.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read all properties persisted in the XML as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Root model element to read into.</param>
		/// <param name="reader">XmlReader to read data in.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Read properties of base classes
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Base attributes are read first. A failure there leaves Result.Failed set, which
			// skips this class's own attribute.
			MetaInPort targetElement = element as MetaInPort;

			// Read SchematicVarId
			if (!serializationContext.Result.Failed)
			{
				// A null result means the attribute is absent. SchematicVarId then keeps whatever
				// value the element was created with.
				string attribValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, @"schematicVarId");
				if (attribValue != null)
				{
					Guid persistedValue;
					if (SerializationUtilities.TryGetValue(serializationContext, attribValue, out persistedValue))
					{
						targetElement.SchematicVarId = persistedValue;
					}
					else
					{
						// An unparsable value is reported as ignored rather than failing the load,
						// and the property is left unchanged.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, 
							reader, 
							@"schematicVarId", 
							typeof(Guid),
							attribValue);
					}
				}
			}
		}

		/// <summary>
		/// If reader points to the right kind of element with the right kind of substitution group
		/// then deserialize it into a new object of the right type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read data in.</param>
		/// <param name="partition">Partition for this instance.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException(@"serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException(@"reader");
			}
			if (partition == null)
			{
				throw new ArgumentNullException(@"partition");
			}

			// Null tells the caller that this element is neither this class nor a known
			// descendant, so another serializer may try it.
			ModelElement result = null;

			// Skip if serialization already failed, or if the reader's position is not at the beginning of an element
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Get local name for this element
				string localName = reader.LocalName;

				// Check if this serializer has exactly the right tag name
				if (string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
					result = CreateInstance(serializationContext, reader, partition);
				else
				{
					// Construct derivedClasses table if it wasn't created yet
					if (derivedClasses == null)
					{
						// Both lookup tables are built once, on first use, from the directory of
						// the partition passed at that time. They are reused until Reset clears
						// them.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo = null;
					// Check if a class with this Xml tag name exists
					if (derivedClasses.TryGetValue(localName, out derivedClassInfo))
					{
						// A tag that is found always maps to a class. The check only guards the
						// call below.
						if (derivedClassInfo != null)
						{
							MetaInPortSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as MetaInPortSerializer;

							// If this serializer exists, make it deserialize the element.
							result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Create an instance of the serializer's target domain class from the XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read data in.</param>
		/// <param name="partition">Partition for this instance.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			
			// Generate Guid if not specified
			string idString = reader.GetAttribute(@"Id");

			try
			{
				Guid id;
				if (string.IsNullOrEmpty(idString))
				{
					// A missing or empty Id does not stop loading. A fresh Guid is used and the
					// substitution is reported, so references to the old identity cannot resolve.
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed Id throws FormatException or OverflowException. The catches
					// below report it and return null, so no element is created for this XML.
					id = new Guid(idString);
				}

				// And construct it
				return new MetaInPort(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				// Ignore the exception
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext, 
					reader, 
					@"Id", 
					typeof(Guid),
					idString);
			}
			catch (FormatException)
			{
				// Ignore the exception
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext, 
					reader, 
					@"Id", 
					typeof(Guid),
					idString);
			}
			catch (OverflowException)
			{
				// Ignore the exception
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext, 
					reader, 
					@"Id", 
					typeof(Guid),
					idString);
			}

			// Reached only when the Id could not be parsed.
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tag names are matched with the current culture. Add throws if two concrete
			// descendants report the same XML tag name, so tag names must be distinct across the
			// hierarchy.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture); // Key - Xml tag name. Value - serializer for the appropriate type.
		    ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(MetaInPort.DomainClassId).AllDescendants;

			if (allDescendants != null)
			{
				foreach (DomainClassInfo concreteDomainClassInfo in allDescendants)
				{
                    // Abstract classes are left out because this table is used to create
                    // instances, and an abstract class cannot be instantiated.
                    if (!concreteDomainClassInfo.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(concreteDomainClassInfo.Id);
                        if (derivedSerializer != null)
                        {
                            string derivedTagName = derivedSerializer.XmlTagName;

                            // Descendants whose serializer gives no tag name cannot be matched by
                            // tag, so they get no entry.
                            if (!string.IsNullOrEmpty(derivedTagName))
                            {
                                derivedClasses.Add(derivedTagName, concreteDomainClassInfo);
                            }
                        }
                    }
				}
			}
		}

		/// <summary>
		/// If reader points to the right kind of element with the right kind of substitution group
		/// then deserialize it into a new Moniker element of the right type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read data in.</param>
		/// <param name="sourceRolePlayer">The source role player of the moniker.</param>
		/// <param name="relDomainClassId">The containment relationship between the role player and the target.</param>
		/// <param name="partition">Partition for this instance.</param>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException(@"serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException(@"reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException(@"sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new ArgumentNullException(@"partition");
			}

			Moniker result = null;

			// Skip if serialization already failed, or if the reader's position is not at the beginning of an element
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Get local name for this element
				string localName = reader.LocalName;
				
				// Check if this serializer has exactly the right tag name
				if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo = null;
					// Check if a class with this Xml tag name exists
					if (derivedClassMonikers.TryGetValue(localName, out derivedClassInfo))
					{
						if (derivedClassInfo != null)
						{
							MetaInPortSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as MetaInPortSerializer;

							// If this serializer exists, ask it to deserialize the Moniker
							result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Create an instance of the serializer's target Moniker domain class whose targetId is specified in the element's
		/// text content. Because this serializer is only responsible for deserializing a moniker into a moniker of the right type,
		/// we don't really care about the value specified in the text. That's the job of the serializer for the derived Moniker, e.g.,
		/// the LogicalDiagram serializer for a LogicalDiagramMoniker. 
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read data in.</param>
		/// <param name="sourceRolePlayer">The source role player of the moniker.</param>
		/// <param name="relDomainClassId">The containment relationship between the role player and the target.</param>
		/// <param name="partition">Partition for this instance.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Read moniker name
			string reference = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);

			// Check if read failed
			if (string.IsNullOrEmpty(reference))
			{
				// With no name there is nothing to resolve. The reason is recorded and null is
				// returned, so no link is made.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			// Get the serializer for the domain relationship
			DomainRelationshipXmlSerializer relSerializer = 
				serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// Make the moniker
			Moniker retVal = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, MetaInPort.DomainClassId, reference, partition.Store);

			// Update deserialization context. If deserialization fixup is required,
			// the recorded line/col info will facilitate better error reporting
			retVal.Location = serializationContext.Location;
			// Position is copied only when the reader tracks lines. Otherwise the moniker keeps
			// its default line and column.
			IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
			if (xmlLineInfo != null)
			{
				retVal.Line = xmlLineInfo.LineNumber;
				retVal.Column = xmlLineInfo.LinePosition;
			}

			return retVal;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture); // Key - Xml tag name. Value - DomainClassInfo for the appropriate concrete type.
            // Unlike the instance table, abstract descendants are kept here, since a moniker only
            // refers to an existing element of some concrete subtype.
            ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(MetaInPort.DomainClassId).AllDescendants;

            if (allDescendants != null)
            {
                foreach (DomainClassInfo allDescendantClassInfo in allDescendants)
                {
                    DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(allDescendantClassInfo.Id);
                    if (derivedSerializer != null)
                    {
                        string derivedTagName = derivedSerializer.MonikerTagName;

                        if (!string.IsNullOrEmpty(derivedTagName))
                        {
                            // Add throws if two descendants share a moniker tag name.
                            derivedClassMonikers.Add(derivedTagName, allDescendantClassInfo);
                        }
                    }
                }
            }
		}

		
		/// <summary>
		/// Writes a moniker to disk.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">Xml writer to write data.</param>
		/// <param name="sourceRolePlayer">The source role player of the element's moniker</param>
		/// <param name="relSerializer">The serializer for the relationship between the role player and the target element.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException(@"serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException(@"element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException(@"writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException(@"sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new ArgumentNullException(@"relSerializer");
			}

			// The reference text comes from the relationship serializer, so the written name
			// matches what MonikerizeReference expects when reading back.
			string monikerName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write this class instance out as XML.
		/// </summary>
		/// <remarks>
		/// WriteRoot() should only be called externally from VSDesignerSerializerHost.
		/// For other callers, this class is not a root-class anyway, so WriteElement() 
		/// must be called.  WriteRoot() calls WriteElement() in the end.
		/// </remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">Xml writer to write data.</param>
		/// <param name="rootElementSettings">settings for the active serialization operation</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException(@"serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException(@"element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException(@"writer");
			}

			// Start the element out
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// A schema namespace is given only when this element is written as the document
				// root. Namespace declarations are needed only there.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				// at root level, write out the model namespace declaration
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// The version is always written with four components, for example 1.0.0.0.
				// Version.ToString(4) throws if the version was built with fewer than four parts.
				writer.WriteAttributeString(@"dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write out the Id
			writer.WriteAttributeString(@"Id", element.Id.ToString(@"D", CultureInfo.CurrentCulture));

			// Then write out all properties and force extensions in correct order
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only at root level, after attributes and before nested
			// content. Read expects them in that same place, as the first children.
			if (rootElementSettings != null)
			{
				// We are at the root level here, so write any extensions now, inside root start element
				// but before the content.
				if (!serializationContext.Result.Failed)
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write out all embedded/nested elements, if serialization isn't considered to have failed
			// This can happen if an extension or property serialization failed
			if (!serializationContext.Result.Failed)
				WriteElements(serializationContext, element, writer);

			// End element
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write all properties to be serialized as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">Xml writer to write data.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Write out properties defined in superclasses
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			MetaInPort sourceElement = element as MetaInPort;

			// Write out SchematicVarId
			if (!serializationContext.Result.Failed)
			{
				// The Guid is converted through the context so a conversion failure sets
				// Result.Failed, and the attribute is then not written.
				Guid propVal = sourceElement.SchematicVarId;
				string attribValue = SerializationUtilities.GetString(serializationContext, propVal);
				if (!serializationContext.Result.Failed)
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, @"schematicVarId", attribValue);
			}
		}


		/// <summary>
		/// Constructs a string IDREF to the MetaInPort's Moniker from the deserialized XmlReader
		/// together with the fully-qualified type name so that during pass 2 of deserialization, 
		/// it can be resolved to a Moniker. The serializer for Moniker itself cannot do this because
		/// it does not know the full type name. The serializers for classes derived from Moniker must 
		/// implement this method. The caller of this method must contain some logic to decide which
		/// serializer (typically based on the value of "typeName) to invoke to unmarshal the XmlReader.
		/// </summary>
		/// <param name="directory">The global serializer directory.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <returns>The fully-qualified name of the moniker for this model element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException(@"directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException(@"element");
			}
			
			MetaInPort targetElement = element as MetaInPort;
	
			string monikerName = targetElement.Name;
			string qualifierString = null;			
	
			// The port's name is made unique by the owning function block's qualified name, which
			// that block's own serializer computes, possibly recursively up its owners.
			ModelElement qualifierElement = targetElement.FunctionBlockBase;
			if (qualifierElement != null)
				qualifierString = directory.GetSerializer(qualifierElement.GetDomainClass().Id).CalculateQualifiedName(directory, qualifierElement);
	
			// No owning function block gives "/" plus the port name, so a port named "p1" becomes
			// "/p1". With an owner, an already fully qualified owner name such as "/fb1" gets
			// "/p1" appended, giving "/fb1/p1". A bare owner name "fb1" gets a leading slash
			// first, giving "/fb1/p1" as well.
			if(string.IsNullOrEmpty(qualifierString))
				return string.Format(CultureInfo.CurrentCulture, @"/{0}", monikerName);
			else
			{
				if (SimpleMonikerResolver.IsFullyQualified(qualifierString))
					return string.Format(CultureInfo.CurrentCulture, @"{0}/{1}", qualifierString, monikerName);
				else
					return string.Format(CultureInfo.CurrentCulture, @"/{0}/{1}", qualifierString, monikerName);
			}
		}

		/// <summary>
		/// Computes the fully-qualified name of a moniker's qualifier.
		/// </summary>
		/// <param name="directory">The global serializer directory.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <returns>String containing the fully-qualified name of the moniker's qualifier</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException(@"directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException(@"element");
			}

			MetaInPort targetElement = element as MetaInPort;	
			ModelElement qualifierElement = targetElement.FunctionBlockBase;
			if (qualifierElement != null)
				return directory.GetSerializer(qualifierElement.GetDomainClass().Id).GetMonikerQualifier(directory, qualifierElement);
	
			// A port without an owning function block has an empty qualifier.
			return string.Empty;
		}

	}
}
