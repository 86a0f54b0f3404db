namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// Base implementation of FBEstopSerializer.
	/// </summary>
	public abstract class FBEstopSerializerBase : FunctionBlockSerializer
	{
		
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Resets the cached data related to the specified serialization context
		/// so it will not hold on to the data in the future.
		/// </summary>
		public override void Reset()
		{
			// The lookup tables are also dropped so they are rebuilt from the next context's
			// directory instead of reusing serializers from an earlier one.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		/// <summary>
		/// Returns the XML tag name of the element that this serializer serializes in an XML file.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return "fBEstop";
			}
		}
		
		/// <summary>
		/// Returns the XML tag name of the moniker element that this serializer serializes in an XML file.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return "fBEstopMoniker";
			}
		}
		
		/// <summary>
		/// Returns the name of XML attribute that holds the moniker name.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return "name";
			}
		}

		#region Serialization Methods

		/// <summary>
		/// Reads an instance out of the XML file.
		/// If the provided instance cannot be read from the file or validated, the serializationContext
		/// error is updated accordingly.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="element">The <see cref="ModelElement"/> instance to populate from the file.</param>
		/// <param name="reader">The XmlReader to use to read xml from the file.</param>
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
			
			// Read properties from attributes.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Children are read only when the attributes loaded without failure, but the reader is
			// still moved past the element below, so the caller resumes at the next sibling either
			// way.
			if (!serializationContext.Result.Failed)
			{
				// If then element is not empty, read the children.
				if (!reader.IsEmptyElement)
				{
					// Move the read pointer to the first child.
					SerializationUtilities.SkipToFirstChild(reader);
					
					// Extensions are read before the known child elements, so they must appear
					// first inside the element.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					// Read child elements.
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
					{
						this.ReadElements(serializationContext, element, reader);
						// ReadElements consumes only the children it recognizes; if the reader is
						// still on an element afterwards, that element is unknown and is skipped
						// with a warning so the loop always advances.
						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
						{
							// If the current node is not one of the expected children,
							// then skip until the end of that node.
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			
			// Move the read pointer to the end of current element.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Reads properties from XML attributes.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="element">The <see cref="ModelElement"/> instance to populate from the file.</param>
		/// <param name="reader">The XmlReader to use to read xml from the file.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// The cast has no null check, so this method only works when element is an FBEstop or
			// derived from it; any other element throws when a property is assigned.
			FBEstop fBEstop = element as FBEstop;
			
			// Deserialize property 'NumberOfInputs'.
			if (!serializationContext.Result.Failed)
			{
				string serializedValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				// A missing attribute is not an error; the property keeps the value it had when
				// the instance was created.
				if (serializedValue != null)
				{
					short deserializedValue;
					// A value that does not parse as a 16-bit integer, such as "abc" or "40000",
					// is reported and ignored rather than failing the load, leaving the property
					// unchanged.
					if (SerializationUtilities.TryGetValue(serializationContext, serializedValue, out deserializedValue))
					{
						fBEstop.NumberOfInputs = deserializedValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(System.Int16), serializedValue);
					}
					
				}
			}

			// Deserialize property 'SafeInputsAfterDiscError'.
			if (!serializationContext.Result.Failed)
			{
				string serializedValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "safeInputsAfterDiscError");
				if (serializedValue != null)
				{
					bool deserializedValue;
					// A value that does not parse as a boolean is reported and ignored, so the
					// element still loads with the property unchanged.
					if (SerializationUtilities.TryGetValue(serializationContext, serializedValue, out deserializedValue))
					{
						fBEstop.SafeInputsAfterDiscError = deserializedValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "safeInputsAfterDiscError", typeof(System.Boolean), serializedValue);
					}
				}
			}
			
		}
		
		/// <summary>
		/// Reads child elements from the XML.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="element">The <see cref="ModelElement"/> instance to populate from the file.</param>
		/// <param name="reader">The XmlReader to use to read xml from the file.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Tries to create an instance of DomainClass this serializer represents or a derived instance if derived classes are supported.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="reader">The XmlReader to use to read xml from the file.</param>
		/// <param name="partition">The <see cref="Partition"/> to create an element in,
		/// or a currently deserializing element that is the parent of the element being deserialized.</param>
		/// <returns>An instance of DomainClass this serializer represents or a derived instance if derived classes are supported,
		/// or null if no instance could be created.</returns>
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
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				// Tag names are compared with the current culture and case-sensitively, matching
				// the culture-based lookup tables built below.
				if (string.Compare(localName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					// An element of this class has been found.
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table of derived tags is built lazily on the first unmatched tag and
					// kept until Reset clears it.
					if (this.derivedClasses == null)
					{
						// Constructs the lookup table that links class xml names with class ids.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					DomainClassInfo derivedClassInfo = null;
					// A tag that matches neither this class nor a derived one yields null, which
					// tells the caller this serializer does not handle the element.
					if (this.derivedClasses.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// An element of a class derived from this class has been found.
						element = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBEstopSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			
			return element;
		}
		
		/// <summary>
		/// Creates a new instance of DomainClass this serializer represents.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="reader">The XmlReader to use to read xml from the file.</param>
		/// <param name="partition">The <see cref="Partition"/> to create an element in,
		/// or a currently deserializing element that is the parent of the element being deserialized.</param>
		/// <returns>An instance of DomainClass this serializer represents.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid fBEstopId;
				// A missing or empty Id gets a fresh Guid and a warning, so the element loads but
				// references stored against its old identity cannot match it.
				if (string.IsNullOrEmpty(id))
				{
					// If no Id is defined, we will create a new Guid.
					fBEstopId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, fBEstopId);
				}
				else
				{
					// Convert the xml's string id to Guid.
					fBEstopId = new Guid(id);
				}
				
				return new FBEstop(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, fBEstopId));
			}
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			
			// Reached only when the Id could not be parsed; the caller receives no element.
			return null;
		}
		
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> derivedInfos = domainDataDirectory.GetDomainClass(FBEstop.DomainClassId).AllDescendants;
			if (derivedInfos != null)
			{
				foreach (DomainClassInfo derivedInfo in derivedInfos)
				{
					// Abstract descendants are left out because no instance of them can be created
					// from a tag.
					if (!derivedInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);
						if (derivedSerializer != null)
						{
							string xmlTagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// Add throws if two concrete descendants use the same tag name, so
								// tag names must be unique within this hierarchy.
								this.derivedClasses.Add(xmlTagName, derivedInfo);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Tries to create a moniker instance of type DomainClass this serializer represents.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="reader">The XmlReader to use to read xml from the file.</param>
		/// <param name="sourceRolePlayer">The source of the relationship this moniker is being deserialized.
		/// The source is a role played by an instance monikerized in the moniker data being deserialized.</param>
		/// <param name="relDomainClassId">The ID of the relationship connecting a source a a target.</param>
		/// <param name="partition">The <see cref="Partition"/> to create a moniker in,
		/// or a currently deserializing element that is the parent of the element being deserialized.</param>
		/// <returns>A moniker instance of DomainClass this serializer represents.</returns>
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
				string localName = reader.LocalName;
				
				// Moniker tags are matched the same way as element tags, using the current culture
				// and case-sensitively.
				if (string.Compare(localName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					// A moniker element of this class has been found.
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						// Constructs the lookup table that links moniker class xml names with class ids.
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					DomainClassInfo derivedClassInfo = null;
					// An unmatched moniker tag yields null so the caller can try another
					// serializer.
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// A moniker element of a class derived from this class has been found.
						moniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBEstopSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			
			return moniker;
		}
		
		/// <summary>
		/// Creates a new moniker instance of type DomainClass this serializer represents.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="reader">The XmlReader to use to read xml from the file.</param>
		/// <param name="sourceRolePlayer">The source of the relationship this moniker is being deserialized.
		/// The source is a role played by an instance monikerized in the moniker data being deserialized.</param>
		/// <param name="relDomainClassId">The ID of the relationship connecting a source a a target.</param>
		/// <param name="partition">The <see cref="Partition"/> to create a moniker in,
		/// or a currently deserializing element that is the parent of the element being deserialized.</param>
		/// <returns>A moniker instance of DomainClass this serializer represents.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string moniker = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An empty or missing name attribute is reported and gives no moniker, because a
			// reference cannot be resolved without a name.
			if (string.IsNullOrEmpty(moniker))
			{
				// A moniker is mandatory for this class since instances of it may not be created without a valid role.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			// Resolution is left to the relationship's serializer, which must be a
			// DomainRelationshipXmlSerializer, or this line throws.
			Microsoft.VisualStudio.Modeling.Moniker result = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBEstop.DomainClassId, moniker, partition.Store);
			
			// The file location and, when the reader offers it, the line and column are kept on
			// the moniker so an unresolved reference can be reported at its place in the file.
			result.Location = serializationContext.Location;

			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				result.Line = lineInfo.LineNumber;
				result.Column = lineInfo.LinePosition;
			}
			
			return result;
		}
		
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> derivedInfos = domainDataDirectory.GetDomainClass(FBEstop.DomainClassId).AllDescendants;
			if (derivedInfos != null)
			{
				// Unlike the element table, abstract descendants are included here, because a
				// reference may name any descendant, not only ones this serializer creates.
				foreach (DomainClassInfo derivedInfo in derivedInfos)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);
					if (derivedSerializer != null)
					{
						string xmlTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTagName))
						{
							// A duplicate moniker tag among descendants makes Add throw, as in the
							// element table.
							this.derivedClassMonikers.Add(xmlTagName, derivedInfo);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Stores the moniker resolving information into specified file.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="element">The source <see cref="ModelElement"/> instance to serialize.</param>
		/// <param name="writer">The XmlWriter to use to write xml to the file.</param>
		/// <param name="sourceRolePlayer">The source of the relationship this moniker is being serialized.
		/// The source is a role played by an instance monikerized in the moniker data being serialized.</param>
		/// <param name="relSerializer">The serializer of the relationship connecting the source and target of the relationship this moniker is being serialized.</param>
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
			
			// Serialize the reference.
			string reference = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			
			writer.WriteStartElement(this.MonikerTagName);
			
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, reference);
			// Write the end tag of the element.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Stores the instance data of the source <see cref="ModelElement"/> into specified XML file.
		/// If the provided instance cannot be written or validated, the serializationContext
		/// error is updated accordingly.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="element">The source <see cref="ModelElement"/> instance to serialize.</param>
		/// <param name="writer">The XmlWriter to use to write xml to the file.</param>
		/// <param name="rootElementSettings">The DSL Version and schema namespace settings for a root element.</param>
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

			// Write the element's tag.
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
				// The version is written with all four components, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write the element's internal ID.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			
			// Write properties as attributes.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for a root element, that is, when settings are supplied.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			if (!serializationContext.Result.Failed)
			{
				// Write child elements.
				this.WriteElements(serializationContext, element, writer);
			}
			
			// Write the end tag of the element.
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Writes properties hosted as XML attributes.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="element">The source <see cref="ModelElement"/> instance to serialize.</param>
		/// <param name="writer">The XmlWriter to use to write xml to the file.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// As on reading, the cast is not checked, so element must be an FBEstop.
			FBEstop fBEstop = element as FBEstop;
			
			// Serialize property 'NumberOfInputs'
			if (!serializationContext.Result.Failed)
			{
				short serializationTarget = fBEstop.NumberOfInputs;
				string serializedValue = SerializationUtilities.GetString(serializationContext, serializationTarget);
				if (!serializationContext.Result.Failed)
				{
					// NumberOfInputs is left out of the file when it serializes to "2" and
					// optional defaults are not requested, so a missing attribute on read leaves
					// the property at whatever the new instance already holds; changing the model
					// default without changing this literal would silently alter old files.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || (0 != System.String.CompareOrdinal(serializedValue, "2")))
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", serializedValue);
					}
				}
			}
			
			// Serialize property 'SafeInputsAfterDiscError'
			if (!serializationContext.Result.Failed)
			{
				bool serializationTarget = fBEstop.SafeInputsAfterDiscError;
				string serializedValue = SerializationUtilities.GetString(serializationContext, serializationTarget);
				if (!serializationContext.Result.Failed)
				{
					// Unlike NumberOfInputs, this value is always written, even when it equals its
					// default, so reading never depends on the model's default for it.
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "safeInputsAfterDiscError", serializedValue);
				}
			}
			
		}
		
		/// <summary>
		/// Writes child elements.
		/// </summary>
		/// <param name="serializationContext">The context used during the current serialization operation.</param>
		/// <param name="element">The source <see cref="ModelElement"/> instance to serialize.</param>
		/// <param name="writer">The XmlWriter to use to write xml to the file.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion
		
		/// <summary>
		/// Returns the fully qualified name of the instance that would be serialized for the specified element.
		/// </summary>
		/// <param name="directory">The serializer directory that contains all serializers defined in a
		/// domain model and referenced domain models.</param>
		/// <param name="element">The <see cref="ModelElement"/> instance to qualify.</param>
		/// <returns>The fully qualified name.</returns>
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
			
			FBEstop fBEstop = element as FBEstop;
			// Qualified names take the form "/Network/Name": a parent qualifier that is already
			// fully qualified is joined with one slash, otherwise a leading slash is added. With
			// no parent or an empty parent qualifier the result is "/Name".
			string qualifiedName = fBEstop.Name;

			string parentQualifier = null;
			ModelElement parent = fBEstop.Network;
			if (parent != null)
			{
				// The parent's own serializer computes its qualifier, so naming rules depend on
				// the Network's serializer.
				parentQualifier = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
			}

			if (string.IsNullOrEmpty(parentQualifier))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", qualifiedName);
			}
			if (SimpleMonikerResolver.IsFullyQualified(parentQualifier))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentQualifier, qualifiedName);
			}
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifier, qualifiedName);
		}
		
		/// <summary>
		/// Returns the moniker qualifier for the element.
		/// </summary>
		/// <param name="directory">The serializer directory that contains all serializers defined in a
		/// domain model and referenced domain models.</param>
		/// <param name="element">The <see cref="ModelElement"/> instance to monikerize.</param>
		/// <returns>The qualifer of the moniker.</returns>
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
			// Blocks are scoped by the Network that contains them; a block with no Network gets an
			// empty qualifier.
			ModelElement parent = (element as FBEstop).Network;
			if (parent != null)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
			return string.Empty;
		}
	}
}
