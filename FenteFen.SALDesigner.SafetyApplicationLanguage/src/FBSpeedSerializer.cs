namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel.Design;
	using System.Diagnostics;
	using System.Globalization;
	using System.Runtime.CompilerServices;
	using Microsoft.VisualStudio.Modeling;
	using System.Xml;


	/// <summary>
	/// Provides serialization methods for the <see cref="FBSpeedBase"/> domain class.
	/// </summary>
	public abstract class FBSpeedSerializerBase : AnalogFunctionBlockSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructors
		#pragma warning disable 1591

		protected FBSpeedSerializerBase()
		{
		}

		#pragma warning restore 1591
		#endregion // Constructors

		#region DomainClassXmlSerializer Implementation
		/// <summary>
		/// Resets the serializer.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the cached lookup tables forces them to be rebuilt from the current domain
			// data directory on the next read.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion // DomainClassXmlSerializer Implementation

		#region Top-level XML element naming
		/// <summary>
		/// Gets the name of the top-level XML element that corresponds to the <see cref="FBSpeedBase" /> domain class.
		/// </summary>
		/// <value>"fBSpeed".</value>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "fBSpeed";
			}
		}

		/// <summary>
		/// Gets the tag name used to persist the <see cref="FBSpeedMoniker"/> type.
		/// </summary>
		/// <value>"fBSpeedMoniker".</value>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "fBSpeedMoniker";
			}
		}

		/// <summary>
		/// Gets the attribute name used to persist the moniker value.
		/// </summary>
		/// <value>'name'.</value>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "name";
			}
		}
		#endregion // Top-level XML element naming

		#region Reading
		#pragma warning disable 1591

		/// <summary>
		/// Reads an element corresponding to this class from the current position of the specified XmlReader.
		/// </summary>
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

			// Properties.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Nested elements.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Extensions must be read before the regular child elements, because they are
				// expected to come first under the element.
				SerializationUtilities.SkipToFirstChild(reader);
				// Read any extensions first
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);

					// ReadElements returned while still positioned on an element it did not
					// consume, so that element is reported and skipped to avoid looping on it
					// forever.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Encountered an unexpected element.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// Moves past the end of this element, or past the empty element, so the caller resumes
			// at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the properties that are serialized as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">FBSpeedBase instance to be serialized.</param>
		/// <param name="reader"><see cref="XmlReader"/> to be read from.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			FBSpeed element_ = element as FBSpeed;

			if (!serializationContext.Result.Failed)
			{
				string stringValue = null;

				// "Overflow" property.
				stringValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "overflow");
				// An absent overflow attribute leaves the property untouched, so the element keeps
				// whatever value it was created with; an unparsable value is reported and ignored
				// rather than failing the read.
				if (stringValue != null)
				{
					bool boolValue;
					if (SerializationUtilities.TryGetValue<bool>(serializationContext, stringValue, out boolValue))
					{
						element_.Overflow = boolValue;
					}
					else
					{
						// Invalid property value.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "overflow", typeof(bool), stringValue);
					}
				}
			}
		}

		/// <summary>
		/// Reads a collection of nested elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">FBSpeedBase instance to be serialized.</param>
		/// <param name="reader"><see cref="XmlReader"/> to be read from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Creates a <see cref="ModelElement"/> instance from XML element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader"><see cref="XmlReader"/> to be read from.</param>
		/// <param name="partition"><see cref="Partition"/> to create the <see cref="ModelElement"/> instance in.</param>
		/// <returns>Instance of <see cref="ModelElement"/> that can be deserialized from the XML element.</returns>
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

			ModelElement element = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The current element does not match this serializers tag name, so check the derived classes.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClassInfo = null;
					// Tag names not found among the derived classes yield a null element, letting
					// the caller try other serializers; the cast below assumes every registered
					// descendant serializer derives from this base.
					if (this.derivedClasses.TryGetValue(tagName, out domainClassInfo) && domainClassInfo != null)
					{
						FBSpeedSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBSpeedSerializerBase;
						element = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Creates instance of the <see cref="FBSpeedBase"/> class.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader"><see cref="XmlReader"/> to be read from.</param>
		/// <param name="partition"><see cref="Partition"/> to create the <see cref="ModelElement"/> instance in.</param>
		/// <returns>Instance of <see cref="FBSpeedBase"/> that can be deserialized from the specified <see cref="XmlReader"/>.</returns>
		/// <remarks>
		/// This method assigns an id to the returned instance.
		/// </remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string stringValue = reader.GetAttribute("Id");

			try
			{
				Guid id;

				// A missing or empty Id does not stop loading; a fresh Guid is assigned and a
				// message records it, so references that relied on the old Id will not resolve.
				if (string.IsNullOrEmpty(stringValue))
				{
					id = Guid.NewGuid();

					// The element did not have an Id attribute, use a newly created id.
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(stringValue);
				}

				return new FBSpeed(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), stringValue);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), stringValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), stringValue);
			}

			// Element failed to instantiate because of invalid Id.
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys are compared with the current culture, matching the comparison used against
			// XmlTagName; a duplicate tag name among descendants makes Add throw.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> domainClassInfos = domainDataDirectory.GetDomainClass(FBSpeedBase.DomainClassId).AllDescendants;

			if (domainClassInfos != null)
			{
				foreach (DomainClassInfo childDomainClassInfo in domainClassInfos)
				{
					// Abstract descendants cannot be instantiated from XML, so they are left out
					// of the element lookup; the moniker table below keeps them, since references
					// may name any descendant.
					if (childDomainClassInfo.ImplementationClass.IsAbstract)
					{
						// Skip abstract classes.
						continue;
					}

					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(childDomainClassInfo.Id);
					if (serializer != null)
					{
						string tagName = serializer.XmlTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							this.derivedClasses.Add(tagName, childDomainClassInfo);
						}
					}
				}
			}
		}
		#endregion // Reading

		#region Moniker reading
		/// <summary>
		/// Creates a moniker instance from the specified XML element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader"><see cref="XmlReader"/> to be read from.</param>
		/// <param name="sourceRolePlayer"><see cref="ModelElement"/> role player for an outgoing relationship.</param>
		/// <param name="relDomainClassId">Id of the role this <see cref="Moniker"/> plays in.</param>
		/// <param name="partition"><see cref="Partition"/> to create the <see cref="Moniker"/> instance in.</param>
		/// <returns><see cref="Moniker"/> instance.</returns>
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

			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// The current element does not match this serializers tag name, so check the derived classes.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClassInfo = null;
					// An unknown moniker tag yields a null moniker so the caller can try another
					// serializer.
					if (this.derivedClassMonikers.TryGetValue(tagName, out domainClassInfo) && domainClassInfo != null)
					{
						FBSpeedSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBSpeedSerializerBase;
						moniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Creates <see cref="FBSpeedMoniker"/> instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader"><see cref="XmlReader"/> to be read from.</param>
		/// <param name="sourceRolePlayer"><see cref="ModelElement"/> role player for an outgoing relationship.</param>
		/// <param name="relDomainClassId">Id of the role this <see cref="Moniker"/> plays in.</param>
		/// <param name="partition"><see cref="Partition"/> to create the <see cref="Moniker"/> instance in.</param>
		/// <returns>The created <see cref="Moniker"/>, or null if the moniker attribute is missing.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string stringValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// Without the name attribute there is nothing to resolve, so the moniker is reported
			// missing and null is returned.
			if (string.IsNullOrEmpty(stringValue))
			{
				// Missing moniker attribute.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBSpeedBase.DomainClassId, stringValue, partition.Store);
			// Recording file, line and column lets an unresolved reference be reported at its
			// position in the XML file.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo IXmlLineInfo = reader as IXmlLineInfo;
			if (IXmlLineInfo != null)
			{
				moniker.Line = IXmlLineInfo.LineNumber;
				moniker.Column = IXmlLineInfo.LinePosition;
			}

			return moniker;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> domainClassInfos = domainDataDirectory.GetDomainClass(FBSpeedBase.DomainClassId).AllDescendants;

			if (domainClassInfos != null)
			{
				foreach (DomainClassInfo childDomainClassInfo in domainClassInfos)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(childDomainClassInfo.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							this.derivedClassMonikers.Add(tagName, childDomainClassInfo);
						}
					}
				}
			}
		}
		#endregion // Moniker reading

		#region Writing
		/// <summary>
		/// Writes a <see cref="Moniker"/> of the specified <see cref="ModelElement"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element"><see cref="FBSpeedBase"/> instance.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to be written to.</param>
		/// <param name="sourceRolePlayer">Source role player for a monikerized relationship.</param>
		/// <param name="relSerializer"><see cref="DomainRelationshipXmlSerializer"/> for a monikerized relationship.</param>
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

			// The reference text comes from the relationship serializer, so the same block may be
			// written differently depending on which relationship refers to it.
			string serializedValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element) as string;

			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, serializedValue);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes an instance of the FBSpeedBase domain class.
		/// </summary>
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

			// A schema target namespace is only applied when writing a root element; nested
			// elements inherit the namespace from their parent.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// Version.
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// The version is written with four components, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write the implied Id property.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for a root element and before nested elements, matching
			// the order Read expects.
			if((rootElementSettings != null) && (serializationContext.Result.Failed == false))
			{
				// Write any extension information first
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Elements.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			// Emit the end element.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the properties that are serialized as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element"><see cref="FBSpeedBase"/> instance to be serialized.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to be written to.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FBSpeed element_ = element as FBSpeed;

			if (!serializationContext.Result.Failed)
			{
				bool propertyValue = element_.Overflow;
				string stringValue = SerializationUtilities.GetString<bool>(serializationContext, propertyValue);

				if (!serializationContext.Result.Failed)
				{
					// The overflow attribute is omitted when the value serializes to "true", so a
					// missing attribute must read back as true; it is written only for false or
					// when the context asks for default values to be written.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(stringValue, "true") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "overflow", stringValue);
					}
				}
			}
		}

		/// <summary>
		/// Writes nested elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element"><see cref="FBSpeedBase"/> instance to be serialized.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to be written to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion // Writing

        #region Naming
        /// <summary>
        /// Calculates a qualified name for a <see cref="FBSpeed"/> element.
        /// </summary>
        /// <param name="directory">This serializer directory.</param>
        /// <param name="element">Element to calculate name for.</param>
        /// <returns><see cref="String"/> representation of the full name of the specified element.</returns>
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

            FBSpeed domainClassElement = element as FBSpeed;
            string name = domainClassElement.Name;
            string parentQualifiedName = null;

            ModelElement parentElement = domainClassElement.Network;
            if (parentElement != null)
            {
                parentQualifiedName = directory.GetSerializer(parentElement.GetDomainClass().Id).CalculateQualifiedName(directory, parentElement);
            }

            // With no parent network, or one whose name is empty, the block is named from the
            // root, for example "/Speed1".
            if (string.IsNullOrEmpty(parentQualifiedName))
            {
                return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
            }

            // CalculateQualifiedName overrides of types of directly located on a Document may already be fully qualified, so
            // check whether we got back something already fully qualified before we do this.
            if (SimpleMonikerResolver.IsFullyQualified(parentQualifiedName))
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentQualifiedName, name);
            }

            return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifiedName, name);
        }

        /// <summary>
        /// Gets the value to be used as a qualifier
        /// </summary>
        /// <param name="directory">This serializer directory.</param>
        /// <param name="element">FBSpeed instance to serialize </param>
        /// <returns>Value to serialize as a qualifier</returns> 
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

            FBSpeed domainClassElement = element as FBSpeed;
            ModelElement parentElement = domainClassElement.Network;
            // The qualifier is inherited from the containing network; a block without one has an
            // empty qualifier.
            if (parentElement != null)
            {
                return directory.GetSerializer(parentElement.GetDomainClass().Id).GetMonikerQualifier(directory, parentElement);
            }

            return String.Empty;
        }
        #endregion //Naming

		#pragma warning restore 1591

	} // end of FBSpeedSerializerBase

	#pragma warning disable 1591

	/// <summary>
	/// Provides serialization methods for the <see cref="FBSpeed"/> domain class.
	/// </summary>
	public class FBSpeedSerializer: FBSpeedSerializerBase
	{
		#region Constructors
		public FBSpeedSerializer()
		{
		}
		#endregion //Constructors
	} // end of FBSpeedSerializer

	#pragma warning restore 1591

} // namespace FenteFen.SALDesigner.SafetyApplicationLanguage
