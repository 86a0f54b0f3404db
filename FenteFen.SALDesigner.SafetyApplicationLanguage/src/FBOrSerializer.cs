namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.CodeDom.Compiler;
	using System.Diagnostics;
	using System.Globalization;
	using System.Resources;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Immutability;
	using Microsoft.VisualStudio.Modeling.Validation;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	// Disable warning about missing documentation for generated code.
	#pragma warning disable 1591

	#region FBOrSerializerBase

	/// <summary>
	/// Double derived element custom serialization behavior.
	/// </summary>
	public abstract class FBOrSerializerBase : FunctionBlockSerializer
	{
		/// <summary>
		/// Dictionary to use to lookup derived xml tags.
		/// Important: We'll use the CurrentCulture for the element names, 
		/// which means we'll find a 'partial' match with the domain class for
		/// Turkish language.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Dictionary to use to lookup derived moniker xml tags.
		/// </summary>
		/// <see cref="derivedClasses"/> .
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Default constructor.
		/// </summary>
		protected FBOrSerializerBase()
		{
		}

		/// <summary>
		/// Reset state.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both lookup tables makes them be rebuilt from the next partition's domain
			// data directory the next time they are needed.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// The xml tag name to be used for reading and writing this element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "fBOr";
			}
		}

		/// <summary>
		/// The xml tag name to be used for reading and writing a moniker to this element.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "fBOrMoniker";
			}
		}

		/// <summary>
		/// The attribute name for the moniker in the MonikerTagName element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "name";
			}
		}

		/// <summary>
		/// Reads the XML representation of an DomainModel element into an actual ModelElement instance.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The ModelElement instance being read.</param>
		/// <param name="reader">An XmlReader instance.</param>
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

			// Child content is read only for a non-empty element whose attributes loaded without
			// failing; either way the element is always skipped past below.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Move to the first child node.
				SerializationUtilities.SkipToFirstChild(reader);

				// Read child elements.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// Read elements until we hit the end of the FBOr element.
				// Note that we need to watch the reader.EOF property as some of the methods
				// for reading the inner elements will automatically advance us to the next node.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// Each pass must consume at least one element. Any element still left is
					// reported and skipped, which keeps the loop from running forever on content
					// it does not recognize.
					ReadElements(serializationContext, element, reader);

					// Check that we advanced past the current node.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Raise a warning only (not an error) for an unexpected element.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

						// Skip past this element as it didn't get consumed.
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// Skip the end tag.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads an element or a relationship from an XML reader where applicable, and sets a property on the DomainModel,
		/// a DomainProperty, with the value read.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The ModelElement instance being read.</param>
		/// <param name="reader">An XmlReader instance.</param>
		/// <remarks>If an error occurs while reading a value, raise an error message through the serializationContext argument.</remarks>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{

			// Base attributes are read first; the NumberOfInputs step below runs only if they did
			// not fail the context.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			FBOr elementInstance = element as FBOr;


			// NumberOfInputs
			if (!serializationContext.Result.Failed)
			{
				string valueAsString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				// A missing attribute returns null here and leaves the property untouched; this is
				// the counterpart of the write side that omits the default.
				if (valueAsString != null)
				{
					short newValue;
					if (SerializationUtilities.TryGetValue(serializationContext, valueAsString, out newValue))
					{
						elementInstance.NumberOfInputs = newValue;
					}
					else
					{
						// A value that does not parse as a short, such as "abc" or "70000", is
						// reported and skipped, so NumberOfInputs keeps whatever value it already
						// had and reading goes on.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), valueAsString);
					}
				}
			}


		}

		/// <summary>
		/// Reads an element or a relationship from an XML reader where applicable, and sets a property on the DomainModel,
		/// a DomainProperty, with the value read.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The ModelElement instance being read.</param>
		/// <param name="reader">An XmlReader instance.</param>
		/// <remarks>If an error occurs while reading a value, raise an error message through the serializationContext argument.</remarks>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Tries to create an instance of the element.
		/// </summary>
        /// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">An XmlReader instance.</param>
		/// <param name="partition">The partition to deserialize into.</param>
		/// <returns>A ModelElement instance of the read xml; or null.</returns>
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

			ModelElement instance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (this.derivedClasses == null)
					{
						// The lookup table is built once, on first use, and cached until Reset
						// clears it.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClass = null;
					if (
						this.derivedClasses.TryGetValue(tagName, out domainClass) &&
						domainClass != null)
					{
						// The tag belongs to a derived class, so creation is handed to that
						// class's own serializer. That serializer must derive from
						// FBOrSerializerBase, or the cast yields null and the call throws.
						instance = (serializationContext.Directory.GetSerializer((domainClass).Id) as FBOrSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Creates an instance from Xml, a Guid taken from a 'Id' attribute on the Xml element, together with the partition
		/// passed into the CreateInstance method.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">An XmlReader instance.</param>
		/// <param name="partition">The partition to create this instance into.</param>
		/// <returns>A ModelElement instance of type FBOr, or null.</returns> 		
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid elementId;
				if (string.IsNullOrEmpty(id))
				{
					// A missing Id does not stop loading: a fresh Guid is created and reported, so
					// every load gives that element a new identity.
					elementId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// A malformed Id throws FormatException here; the handlers below turn each
					// case into a message and null, so one bad element does not abort the whole
					// file.
					elementId = new Guid(id);
				}

				return new FBOr(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementId));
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
		/// Constructs the derived classes from the partition's domain data directory Xml tag and IDomainClassXmlSerializer.XmlTagName.
		/// </summary>
        /// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory for the domain model we're reading.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Important: We'll use the CurrentCulture for the element names, which means we'll find a 
			// 'partial' match with the domain class for Turkish language.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBOrBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					// Abstract classes are left out because no instance of them can be created
					// from XML.
					if (!(derivedClass).ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer info = serializationContext.Directory.GetSerializer((derivedClass).Id);
						if (info != null)
						{
							string key = info.XmlTagName;
							if (!string.IsNullOrEmpty(key))
							{
								// Add throws if two derived classes share a tag name under the
								// current-culture comparison, so tag names must stay distinct.
								this.derivedClasses.Add(key, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries to create a moniker instance. Monikers are used to refer to other elements from this element.
		/// </summary>
        /// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">An XmlReader instance.</param>
		/// <param name="sourceRolePlayer">The element that contains the moniker reference.</param>
		/// <param name="relDomainClassId">The domain relationship GUID that is being deserialized.</param>
		/// <param name="partition">The partition to create this moniker into.</param>
		/// <returns>A Moniker or null.</returns>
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
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClass = null;
					if (
						this.derivedClassMonikers.TryGetValue(tagName, out domainClass) &&
						domainClass != null)
					{
						// As in TryCreateInstance, the derived class's serializer must derive from
						// FBOrSerializerBase for this cast to succeed.
						moniker = (serializationContext.Directory.GetSerializer((domainClass).Id) as FBOrSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates a moniker instance from Xml output. Monikers are used to refer to other elements from this element.
		/// </summary>
        /// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">An XmlReader instance.</param>
		/// <param name="sourceRolePlayer">The element that contains the moniker reference.</param>
		/// <param name="relDomainClassId">The domain relationship GUID that is being deserialized.</param>
		/// <param name="partition">The partition to create this moniker into.</param>
		/// <returns>A moniker of name 'MonikerName' or null.</returns>    
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);

			// A missing or empty name attribute is reported and null is returned, so the reference
			// is dropped and no moniker is created.
			if (string.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			// The relationship serializer turns the name into a reference of type FBOrBase; it is
			// resolved to an element only later, which is why no lookup happens here.
			Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBOrBase.DomainClassId, monikerValue, partition.Store);
			moniker.Location = serializationContext.Location;

			// The line and column are copied only when the reader can report them, so messages
			// about an unresolved reference can point to where it was written.
			IXmlLineInfo lineInfoReader = reader as IXmlLineInfo;
			if (lineInfoReader != null)
			{
				moniker.Line = lineInfoReader.LineNumber;
				moniker.Column = lineInfoReader.LinePosition;
			}

			return moniker;
		}

		/// <summary>
		/// Constructs the derived classes from the partition's domain data directory Xml tag and IDomainClassXmlSerializer.XmlTagName.
		/// </summary>
        /// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory for the domain model we're reading.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Important: We'll use the CurrentCulture for the element names, which means we'll find a 
			// 'partial' match with the domain class for Turkish language.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBOrBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					// Unlike the element table, abstract classes are kept here, since a moniker
					// only refers to an element and creates nothing.
					DomainClassXmlSerializer info = serializationContext.Directory.GetSerializer((derivedClass).Id);
					if (info != null)
					{
						string key = info.MonikerTagName;
						if (!string.IsNullOrEmpty(key))
						{
							this.derivedClassMonikers.Add(key, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a moniker to the xml.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element for this moniker instance.</param>
		/// <param name="writer">Xml writer.</param>
		/// <param name="sourceRolePlayer">Element with the moniker.</param>
		/// <param name="relSerializer">Relationship xml serializer.</param>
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

			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			writer.WriteStartElement(MonikerTagName);
			// The attribute name is the same "name" that CreateMonikerInstance reads, so written
			// references can be read back.
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write method for FBOr.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The ModelElement instance for this intance..</param>
		/// <param name="writer">An XmlWriter to write the xml contents.</param>
		/// <param name="rootElementSettings">Settings to use for the root element. Only used when this intance is being serialized as the root element.</param>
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
				// The namespace declarations are written only when this element is the document
				// root and a target namespace is given.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The Id is written before the other attributes, and CreateInstance reads it back from
			// this attribute when loading.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);

			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only for the root element; Read reads them for every
				// non-empty element.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			if (!serializationContext.Result.Failed)
			{
				// Child elements are skipped once the context has failed, but the end tag below is
				// still written so the XML stays well formed.
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes out the elment's properties as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">ModelElement instance to serialize.</param>
		/// <param name="writer">XmlWriter to use.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{

			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FBOr elementInstance = element as FBOr;


			// NumberOfInputs
			if (!serializationContext.Result.Failed)
			{
				short propertyValue = elementInstance.NumberOfInputs;
				string valueAsString = SerializationUtilities.GetString(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// The value is compared as text against "2", the default input count, and the
					// attribute is left out unless the context asks for defaults to be written. A
					// block with 2 inputs writes no numberOfInputs attribute, and reading it back
					// leaves the property at its default.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueAsString, "2") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", valueAsString);
					}
				}
			}


		}

		/// <summary>
		/// Writes out the elment's relations.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">ModelElement instance to serialize.</param>
		/// <param name="writer">XmlWriter to use.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}


		/// <summary>
		/// Calculates a Qualified Name for the element. This is generally made up of the
		/// name of the element and any parents it has. This is used for generating unique
		/// monikers for elements. Old monikers are supported when the Qualified Name is changed
		/// via the MonikerResolver. If your element has a name, you can make your
		/// life much easier by leaving this method as-is. If you don't have this method
		/// attached to your domain class, your class id will be prepended to the Id of
		/// the instance. If your element does not have an xml serializer behavior class at 
		/// all, a random unique string will be generated (so long as your code does not return
		/// a null or empty string). Note that this is only used when your class does
		/// not include a custom override of DomainXmlSerializer.GetMonikerQualifier.
		/// </summary>
		/// <param name="directory">Serializer directory that can provide serializers for other element types.</param>
		/// <param name="element">Element to calculate qualified name for.</param>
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

			FBOr instance = element as FBOr;
			// This assumes element is an FBOr; any other type makes instance null, and this line
			// then throws.
			string name = instance.Name;
			string qualifier = null;

			// The qualified name is built by recursing through the containing network's
			// serializer, so the name's uniqueness depends on the names of the block's parents.
			ModelElement parentInstance = instance.Network;
			// A block outside a network has no qualifier, which leads to the root form below.
			if (parentInstance != null)
			{
				qualifier = directory.GetSerializer(parentInstance.GetDomainClass().Id).CalculateQualifiedName(directory, parentInstance);
			}

			if(string.IsNullOrEmpty(qualifier))
			{
				// With no parent network, or a parent that yields an empty qualifier, the result
				// is rooted at "/" alone, so a block named "Or1" becomes "/Or1".
				return string.Format( CultureInfo.CurrentCulture, @"/{0}", name);
			}
			else if(SimpleMonikerResolver.IsFullyQualified(qualifier))
			{
				// A qualifier that is already fully qualified is used as given and only the name
				// is appended; "/Net1" with "Or1" gives "/Net1/Or1" rather than a doubled leading
				// slash.
				return string.Format( CultureInfo.CurrentCulture, @"{0}/{1}", qualifier, name);
			}
			else
			{
				// A qualifier that is not fully qualified gets a leading "/" added, so "Net1" with
				// "Or1" also becomes "/Net1/Or1".
				return string.Format( CultureInfo.CurrentCulture, @"/{0}/{1}", qualifier, name);
			}
		}

		/// <summary>
		/// Find the element to use for determining moniker uniquness.
		/// </summary>
		/// <param name="directory">Serialization directory.</param>
		/// <param name="element">The current element type.</param>
		/// <returns>Qualifier.</returns>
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

			// The qualifier is inherited from the containing network; a block with no network has
			// an empty qualifier.
			ModelElement parentInstance =  (element as FBOr).Network;
			if (parentInstance != null)
			{
				return directory.GetSerializer(parentInstance.GetDomainClass().Id).GetMonikerQualifier(directory, parentInstance);
			}
			return string.Empty;
		}

	}
	#endregion

	#region FBOrSerializer
	/// <summary>
	/// Serializer designed to work with FBOr.
	/// </summary>
	public class FBOrSerializer : FBOrSerializerBase
	{
	}
	#endregion
	#pragma warning restore 1591
}
