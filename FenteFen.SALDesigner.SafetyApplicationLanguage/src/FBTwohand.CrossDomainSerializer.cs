using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>DomainClassXmlSerializer <see cref="FBTwohandSerializer"/> for domain class FBTwohand.</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DslPackage", "1.7.0.0")]
	[CLSCompliant(false)]
	public abstract class FBTwohandSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#region Constructor, Domain Properties
		/// <summary>
		/// FBTwohandSerializerBase Constructor.
		/// </summary>
		protected FBTwohandSerializerBase()
		{
		}

		/// <summary>
		/// Resets cached state.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// Tag Name for the Xml serialized Domain Class.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBTwohand";
			}
		}

		/// <summary>
		/// Tag name for XML reference.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBTwohandMoniker";
			}
		}

		/// <summary>
		/// Specify the name of the attribute used to store the reference.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "name";
			}
		}
		#endregion

		#region Read
		/// <summary>
		/// Read the properties and elements of the class.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Existing Domain Element.</param>
		/// <param name="reader">XmlReader.</param>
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

			#region Read Elements
			// Only read child elements if there has been no failure while reading the attributes
			if (!serializationContext.Result.Failed)
			{
				// close the element tag for the element so that we can start reading the child tags
				if (!reader.IsEmptyElement)
				{
					// We now go to first child to look for extensions.
					SerializationUtilities.SkipToFirstChild(reader);
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					#region Read Embedded Elements
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
							ReadElements(serializationContext, element, reader);
						// No child processed!
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
					#endregion
				}
			}
			SerializationUtilities.Skip(reader);
			#endregion
		}
		/// <summary>
		/// Read the properties of an element from attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Existing Domain Element.</param>
		/// <param name="reader">XmlReader.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Cast to actual element class.
			FBTwohand instanceOfFBTwohand = element as FBTwohand;
			#region Read custom property 'NumberOfInputs'.
			// Only read attributes if there has been no failure.
			if (!serializationContext.Result.Failed)
			{
				// First try to read the property as an attribute.
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				if (attributeValue != null)
				{
					// Convert the external string to internal form.
					short propertyValue;
					if (SerializationUtilities.TryGetValue<short>(serializationContext, attributeValue, out propertyValue))
					{
						instanceOfFBTwohand.NumberOfInputs = propertyValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), attributeValue);
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Read the child elements of the type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Existing Domain Element.</param>
		/// <param name="reader">XmlReader.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion

		#region CreateInstance/TryCreateInstance

		/// <summary>
		/// Create an element if it can be handled by the serializer during a read operation.
		/// Called by the owning element to create the child, if any, based on the XmlTag name,
		/// an XmlReader positioned at the start of the element, and the partition in which
		/// the owner resides.
		/// Only called if you deriving from your owning element and it is not an abstract type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader positioned at the start element of the current type. Must attempt to read to the end element.</param>
		/// <param name="partition">Partition being populated. This will be the partition where the parent resides.</param>
		/// <returns>Handled element or null.</returns>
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
	
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string currentName = reader.LocalName;
				if (String.Compare(currentName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					retVal = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if(derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClasses.TryGetValue(currentName, out derivedClassInfo) && derivedClassInfo != null)
					{
						retVal = ((serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBTwohandSerializerBase).CreateInstance(serializationContext, reader, partition));
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// This method provides the create instance functionality for the owning type. This is
		/// done in this manner to support hierarchies of elements.
		/// A create element method will be added to the owning class. The create methods are created
		/// such that they have a linear hierarchy for backward compatibility.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader positioned at the start element of the current type. Must attempt to read to the end element.</param>
		/// <param name="partition">Partition being populated. This will be the partition where the parent resides.</param>
		/// <returns>Handled element or null.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idValue = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (String.IsNullOrEmpty(idValue))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idValue);
				}
				return new FBTwohand(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
				);
			}
			catch (ArgumentNullException) // Catch the Guid exceptions.
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			return null;
		}
		/// <summary>Construct a dictionary of descendant serializers for abstract FBTwohand.</summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBTwohandBase.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo descendant in descendants)
				{
					if (!descendant.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (derivedSerializer != null)
						{
							string tagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								this.derivedClasses.Add(tagName, descendant);
							}
						}
					}
				}
			}
		}
		#endregion

		#region TryCreateMonikerInstance/CreateMoniker
		/// <summary>
		/// Create a Moniker if it can be handled by the serializer. Called by
		/// the owning element to create the child moniker based on the Xml tag name,
		/// an XmlReader positioned at the start of the element, and the partition in which
		/// the owner resides.
		/// Only called for derived class serializers of an abstract owning element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader positioned at the start element of the moniker. Must attempt to read to the end element.</param>
		/// <param name="sourceRolePlayer">ModelElement pointed to by link.</param>
		/// <param name="relDomainClassId">The relationship domain class used to reference the moniker.</param>
		/// <param name="partition">Partition being loaded.</param>
		/// <returns>Handled element or null. Must return non-null if it handled the moniker.</returns>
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
	
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string currentName = reader.LocalName;
				if (String.Compare(currentName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					retVal = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if(derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(currentName, out derivedClassInfo) && derivedClassInfo != null)
					{
						retVal = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBTwohandSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Create a Moniker that represents the owner. The moniker will be resolved
		/// at a later phase in the deserialization, and will be used to fix-up any instances
		/// of the target element for a relationship. If you have a child element type that
		/// needs to be deserialized polymorphically then you must override the CreateMonikerInstance
		/// to find out which derived type the moniker resolves to.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader positioned at the start element of the moniker. Must attempt to read to the end element.</param>
		/// <param name="sourceRolePlayer">ModelElement pointed to by link.</param>
		/// <param name="relDomainClassId">The relationship domain class used to reference the moniker.</param>
		/// <param name="partition">Partition being loaded.</param>
		/// <returns>Moniker instance.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer owningRelationshipSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker moniker = owningRelationshipSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBTwohandBase.DomainClassId, monikerValue, partition.Store);
			moniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}
		/// <summary>Construct a dictionary of descendant serializers for abstract FBTwohand.</summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBTwohandBase.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo descendant in descendants)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (derivedSerializer != null)
					{
						string tagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							this.derivedClassMonikers.Add(tagName, descendant);
						}
					}
				}
			}
		}
		#endregion

		#region WriteMoniker
		/// <summary>
		/// Moniker serialization entrance point to handle
		/// derived class cases and ensure a properly serialized moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Target element to persist as a moniker.</param>
		/// <param name="writer">XmlWriter.</param>
		/// <param name="sourceRolePlayer">ModelElement pointed to by link.</param>
		/// <param name="relSerializer">The serializer for the relationship used to reference us.</param>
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
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}
		#endregion

		#region Write
		/// <summary>
		/// Write the type.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Existing Domain Element.</param>
		/// <param name="writer">XmlWriter.</param>
		/// <param name="rootElementSettings">The value will be null unless this is a root element..</param>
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
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// If this is a root element, then do whatever is needed for extensions to MSDL if this is a top-level file..
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Allow baseclass to write out any elements.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write the properties of an element as XmlAttribute's or
		/// XmlElement's if this serializer has been configured to write out
		/// properties in this fashion. The writer is guaranteed to be
		/// positioned within an open element and the property should be written out
		/// in such a fashion that the next write operation on the provided XmlWriter
		/// adds its data either as an attribute of the opened element or as a subelement
		/// of the opened element, but not inside the data area of an XmlElement.
		/// It can also be ignored for serializationContext serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Existing Domain Element.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Cast to actual element class.
			FBTwohand instanceOfFBTwohand = element as FBTwohand;
			#region Write custom property 'NumberOfInputs'.
			// Only write values if there has been no failure.
			if (!serializationContext.Result.Failed)
			{
				// Get the value for the property in the external form.
				short propertyValue = instanceOfFBTwohand.NumberOfInputs;
				string stringValue = SerializationUtilities.GetString(serializationContext, propertyValue);
				// We continue only if there is no serialization error from
				// the property value conversion above and it either has a
				// non-default value or the client wants to serialize default values.
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(stringValue, "2") != 0)
					{
						// Write out the property as an attribute.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", stringValue);
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Write the child elements of the type. It can also be ignored for Moniker and Link serializers.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Existing Domain Element.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion

		#region QualifiedName/Monikers
		/// <summary>
		/// Calculates the qualified name for the element.
		/// </summary>
		/// <param name="directory">The directory used to access the domain class serializer.</param>
		/// <param name="element">The element the calculate the name for.</param>
		/// <returns>The qualified name.</returns>
		public override String CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			FBTwohand localElement = element as FBTwohand;
			String localName = localElement.Name;
			//the qualified name of an element is rooted at the owner with a proper separator.
			String ownerQualification = null;
			ModelElement owner = localElement.Network;
			if(owner != null)
			{
				DomainXmlSerializer serializer = directory.GetSerializer(owner.GetDomainClass().Id);
				ownerQualification = serializer.CalculateQualifiedName(directory, owner);
			}
			if(string.IsNullOrEmpty(ownerQualification))
			{
				return String.Format(CultureInfo.CurrentCulture, "/{0}", localName);
			}
			if(SimpleMonikerResolver.IsFullyQualified(ownerQualification))
			{
				return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", ownerQualification, localName);
			}
			return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", ownerQualification, localName);
		}

		/// <summary>
		/// Gets the moniker qualifier for the element.
		/// </summary>
		/// <param name="directory">The directory used to access the domain class serializer.</param>
		/// <param name="element">The element the calculate the qualifier for.</param>
		/// <returns>The qualifier.</returns>
		public override String GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			FBTwohand localElement = element as FBTwohand;
			//the qualifier of a moniker is just the qualified name of the owner.
			ModelElement owner = localElement.Network;
			if(owner != null)
			{
				DomainXmlSerializer serializer = directory.GetSerializer(owner.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, owner);
			}
			return String.Empty;
		}
		#endregion
	}
}
