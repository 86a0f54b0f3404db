/*
 * Serializes the abstract FunctionBlockBase domain class with the Visual Studio Modeling SDK,
 * mostly by handing work to the serializers of its concrete descendants. When reading, it maps the
 * local name of the current XML element to a concrete descendant domain class and forwards element
 * or moniker creation to that class's serializer. Two lookup tables do this mapping: they are
 * built lazily on the first create call, kept across calls, and dropped by Reset. The class also
 * reads and writes four shared attributes (instanceName, orderOfExecutionSize, orderOfExecution,
 * notes) and derives qualified names and moniker qualifiers from the element's Network.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using Microsoft.VisualStudio.Modeling;


	/// <summary>
	/// DomainClass FunctionBlockBase XML Serializer.
	/// </summary>
	public class FunctionBlockBaseSerializer : NamedElementSerializer

	{
		/// <summary>
		/// Maps each XML tag name of a non-abstract descendant to its domain class for
		/// TryCreateInstance; null until the first lookup and again after Reset.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;


		/// <summary>
		/// Maps each moniker tag name of a descendant to its domain class for
		/// TryCreateMonikerInstance; built on first use and cleared by Reset, like derivedClasses.
		/// </summary>
		private System.Collections.Generic.Dictionary<string,  DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructor
		/// </summary>
		public FunctionBlockBaseSerializer()

		{

		}

		/// <summary>
		/// Reset any cached state
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both tables makes the next create call rebuild them from the current
			// directory and domain data.
			this.derivedClasses = null;

			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// Gets XML tag name
		/// </summary>
		public override string XmlTagName
		{
			// The empty tag name keeps this class out of its own lookup tables, since both
			// builders skip empty names; only descendants supply real tags.
			[System.Diagnostics.DebuggerStepThrough]
			get { return String.Empty; }
		}

		/// <summary>
		/// Gets moniker tag name
		/// </summary>
		public override string MonikerTagName
		{
			// Also empty, so moniker lookups resolve only to descendants with a moniker tag name.
			[System.Diagnostics.DebuggerStepThrough]
			get { return String.Empty; }
		}

		/// <summary>
		/// Gets moniker attribute name
		/// </summary>
		public override string MonikerAttributeName
		{
			// Virtual: CreateMonikerInstance reads the attribute named by whichever serializer
			// instance it runs on, and this base class names none.
			[System.Diagnostics.DebuggerStepThrough]
			get { return String.Empty; }
		}

		/// <summary>
		/// Reads the domain model element XML serialization
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Deserialized element</param>
		/// <param name="reader">XmlReader with domain model to deserialize</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// Whole-element reading is unsupported at this level; elements are created and read
			// through the concrete descendants' serializers.
			throw new System.NotSupportedException();
		}
		/// <summary>
		/// Read the properties from attributes
		/// </summary>
		/// <param name="serializationContext">SerializationContext context</param>
		/// <param name="element">Deserialized element</param>
		/// <param name="reader">XmlReader</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// Base attributes are read first; each attribute below is read only while the context
			// has not failed, so the first failure skips the rest.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			FunctionBlockBase domainElement = element as FunctionBlockBase;
			if (!serializationContext.Result.Failed)
			{
			    // A null result means the attribute is absent, and the property keeps its current
			    // value.
			    string serializedValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "instanceName");
				if (serializedValue != null)
				{
					string InstanceNameValue;
					// When the text cannot be converted to the target type, the value is not
					// assigned and a message is reported instead.
					if (SerializationUtilities.TryGetValue(serializationContext, serializedValue, out InstanceNameValue))
					{
						domainElement.InstanceName = InstanceNameValue;
					}
					else
					{
						// Reports the ignored value with its attribute name and expected type;
						// reading continues with the next attribute if the context is still not
						// failed.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "instanceName", typeof(System.String), serializedValue);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
			    // Parsed as Int64; for example "3" sets OrderOfExecutionSize to 3, while
			    // non-numeric text such as "x" is reported and ignored.
			    string serializedValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "orderOfExecutionSize");
				if (serializedValue != null)
				{
					System.Int64 OrderOfExecutionSizeValue;
					if (SerializationUtilities.TryGetValue(serializationContext, serializedValue, out OrderOfExecutionSizeValue))
					{
						domainElement.OrderOfExecutionSize = OrderOfExecutionSizeValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "orderOfExecutionSize", typeof(System.Int64), serializedValue);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
			    // Same pattern as orderOfExecutionSize, parsed as Int64.
			    string serializedValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "orderOfExecution");
				if (serializedValue != null)
				{
					System.Int64 OrderOfExecutionValue;
					if (SerializationUtilities.TryGetValue(serializationContext, serializedValue, out OrderOfExecutionValue))
					{
						domainElement.OrderOfExecution = OrderOfExecutionValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "orderOfExecution", typeof(System.Int64), serializedValue);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
			    // Notes are read as a plain string through the same conversion and reporting path.
			    string serializedValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "notes");
				if (serializedValue != null)
				{
					string NotesValue;
					if (SerializationUtilities.TryGetValue(serializationContext, serializedValue, out NotesValue))
					{
						domainElement.Notes = NotesValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "notes", typeof(System.String), serializedValue);
					}
				}
			}

		}
		/// <summary>
		/// Tries to create instance of abstract DomainClass
		/// </summary>
		/// <param name="serializationContext">SerializationContext context</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="partition">Element partition</param>
		/// <returns>new element if creation succeeded and the reader was on the correct element, null otherwise</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{

			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}

			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			ModelElement modelElement = null;
		    
		    // Creation is attempted only when the context has not failed and the reader sits on an
		    // element start; otherwise null is returned and nothing is read.
		    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				// The element's local name, without namespace prefix, is the lookup key, compared
				// case-sensitively under the current culture.
				string typeName = reader.LocalName;

				// Built lazily from the partition's domain data on the first call and reused
				// afterwards.
				if (this.derivedClasses == null)
				{
					this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}

				DomainClassInfo concreteClass = null;
				// An unknown tag, for example the element of another domain class, yields null so
				// the caller can try other serializers.
				if (this.derivedClasses.TryGetValue(typeName, out concreteClass) && concreteClass != null)
				{
					// Creation is forwarded to the concrete class's serializer, which is expected
					// to derive from this class; its CreateInstance builds the element of the
					// actual type.
					modelElement = (serializationContext.Directory.GetSerializer(concreteClass.Id) as FunctionBlockBaseSerializer).CreateInstance(serializationContext, reader, partition);
				}
			}
			return modelElement;
		}

		/// <summary>
		/// Creates instance of actual class
		/// </summary>
		/// <param name="serializationContext">SerializationContext context</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="partition">Element partition</param>
		/// <returns>new element</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			// Abstract class: there is no direct instance to create, so only the forwarding path
			// in TryCreateInstance produces elements.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Construct lookup table of derived class XML name to domain class
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="domainDataDirectory">Domain data</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys are compared with the current culture and are case-sensitive.
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
            // AllDescendants covers every level of inheritance below FunctionBlockBase, not only
            // direct subclasses.
            System.Collections.Generic.IEnumerable<DomainClassInfo> directSucceedingClasses = domainDataDirectory.GetDomainClass(FunctionBlockBase.DomainClassId).AllDescendants;
			if (directSucceedingClasses != null)
			{
				foreach (DomainClassInfo inheritingDomainClass in directSucceedingClasses)
				{
					if (!inheritingDomainClass.ImplementationClass.IsAbstract) //Cannot be instantiated by definition; therefore, not serialized
					{
						DomainClassXmlSerializer succeedingClassSerializer = serializationContext.Directory.GetSerializer(inheritingDomainClass.Id);
						if (succeedingClassSerializer != null)
						{
							// Descendants whose serializer reports an empty tag name are skipped,
							// so they cannot be created from XML through this table.
							string typeName = succeedingClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(typeName))
							{
								// Add throws if two descendants report the same tag name, so tag
								// names must be unique among descendants.
								this.derivedClasses.Add(typeName, inheritingDomainClass);
							}
						}
					}

				}
			}
		}

		/// <summary>
		/// Tries to create instance of abstract DomainClass
		/// </summary>
		/// <param name="serializationContext">SerializationContext context</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="sourceRolePlayer">Moniker role player</param>
		/// <param name="relDomainClassId">Relationship DomainClass id</param>
		/// <param name="partition">Element partition</param>
		/// <returns>Moniker</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{

			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			Moniker moniker = null;
		    
		    // Same preconditions as TryCreateInstance: no failure so far and the reader on an
		    // element start; otherwise null.
		    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{

				string typeName = reader.LocalName;

				// Built lazily on first use, independently of the element table.
				if (this.derivedClassMonikers == null)
				{
					this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}

				DomainClassInfo concreteClass = null;
				// A tag that maps to no descendant yields a null moniker.
				if (this.derivedClassMonikers.TryGetValue(typeName, out concreteClass) && concreteClass != null)
				{
					// Forwarded to the concrete serializer so that its MonikerAttributeName names
					// the attribute that is read.
					moniker =  (serializationContext.Directory.GetSerializer(concreteClass.Id) as FunctionBlockBaseSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return moniker;
		}
		/// <summary>
		/// Creates Moniker DomainClass actual instance
		/// </summary>
		/// <param name="serializationContext">SerializationContext context</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="sourceRolePlayer">Moniker role player</param>
		/// <param name="relDomainClassId">Relationship DomainClass id</param>
		/// <param name="partition">Element partition</param>
		/// <returns>Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Reads the reference text from the attribute named by the running serializer's
			// MonikerAttributeName.
			string qualifiedName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);


			// A missing or empty reference is reported as a missing moniker and produces no
			// moniker.
			if (String.IsNullOrEmpty(qualifiedName))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}


			// The relationship's serializer turns the qualified name into a moniker that targets
			// FunctionBlockBase.
			DomainRelationshipXmlSerializer relXmlSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker moniker = relXmlSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FunctionBlockBase.DomainClassId, qualifiedName, partition.Store);
			// The moniker records the file location and, when the reader offers line information,
			// the line and column of the reference.
			moniker.Location = serializationContext.Location;
			System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}
		/// <summary>
		/// Construct lookup table of monikerizable derived class XML name to domain class
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="domainDataDirectory">Domain data</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract descendants are not skipped here; only an empty
			// moniker tag name excludes a class.
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
            System.Collections.Generic.IEnumerable<DomainClassInfo> directSucceedingClasses = domainDataDirectory.GetDomainClass(FunctionBlockBase.DomainClassId).AllDescendants;
			if (directSucceedingClasses != null)
			{
				foreach (DomainClassInfo inheritingDomainClass in directSucceedingClasses)
				{
					DomainClassXmlSerializer succeedingClassSerializer = serializationContext.Directory.GetSerializer(inheritingDomainClass.Id);
					if (succeedingClassSerializer != null)
					{
						string typeName = succeedingClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(typeName))
						{
							// Add throws on a duplicate moniker tag name among descendants.
							this.derivedClassMonikers.Add(typeName, inheritingDomainClass);
						}
					}

				}
			}
		}

		/// <summary>
		/// Write the domain model element XML serialization
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Serialized element</param>
		/// <param name="writer">XmlWriter with domain model to serialize</param>
		/// <param name="sourceRolePlayer">RolePlayer</param>
		/// <param name="relSerializer">Relationship Serializer</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Writes nothing to the writer; only a cannot-monikerize message is reported for this
			// class.
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "FunctionBlockBase");
		}

		/// <summary>
		/// Write the domain model element XML serialization
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Serialized element</param>
		/// <param name="writer">XmlWriter with domain model to serialize</param>
		/// <param name="rootElementSettings">Settings for this root element</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Whole-element writing is unsupported at this level, as with Read.
			throw new System.NotSupportedException();
		}
		/// <summary>
		/// Write the properties to attributes
		/// </summary>
		/// <param name="serializationContext">SerializationContext context</param>
		/// <param name="element">Serialized element</param>
		/// <param name="writer">XmlWriter</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			// Base attributes are written first; each attribute below is written only while the
			// context has not failed.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FunctionBlockBase domainElement = element as FunctionBlockBase;
			if (!serializationContext.Result.Failed)
			{
				System.String InstanceNameVal = (System.String)(domainElement.InstanceName);
				// instanceName is omitted when null or empty.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(InstanceNameVal))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "instanceName", InstanceNameVal);
				}			}

            if (!serializationContext.Result.Failed)
            {
                // Converted to its string form before the default check below.
                System.Int64 OrderOfExecutionSizeVal = (System.Int64)(domainElement.OrderOfExecutionSize);
                string OrderOfExecutionSizeValSerialized = SerializationUtilities.GetString(serializationContext, OrderOfExecutionSizeVal);
                if (!serializationContext.Result.Failed) //If there was an error during serialization, the returned value must not be used.
                {
                    // The value "1" is treated as the default: a size of 1 is left out unless
                    // WriteOptionalPropertiesWithDefaultValue is set, while a size of 3 is always
                    // written as "3".
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(OrderOfExecutionSizeValSerialized, "1") != 0)
                    {
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "orderOfExecutionSize", OrderOfExecutionSizeValSerialized);
					}
				}
			}

            if (!serializationContext.Result.Failed)
            {
                // orderOfExecution has no default check and is written whenever no failure has
                // occurred, including for 0.
                System.Int64 OrderOfExecutionVal = (System.Int64)(domainElement.OrderOfExecution);
                string OrderOfExecutionValSerialized = SerializationUtilities.GetString(serializationContext, OrderOfExecutionVal);
                if (!serializationContext.Result.Failed) //If there was an error during serialization, the returned value must not be used.
                {
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "orderOfExecution", OrderOfExecutionValSerialized);
				}			}
			if (!serializationContext.Result.Failed)
			{
				System.String NotesVal = (System.String)(domainElement.Notes);
				// Notes are omitted when null or empty.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(NotesVal))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "notes", NotesVal);
				}			}
		}
		/// <summary>
		/// Calculate qualified name
		/// </summary>
		/// <param name="directory">Xml serializer directory</param>
		/// <param name="element">Element to calculate name</param>
		/// <returns>Qualified name string</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			// Qualified name is the block's Name appended to the qualified name of its Network,
			// when a Network is set.
			string elementName = ((FunctionBlockBase)element).Name;
		    ModelElement actualRolePlayer = ((FunctionBlockBase) element).Network;
		    string rolePlayerName = null;
			if (actualRolePlayer != null)
			{
				// The Network's own serializer computes its qualified name, so qualification is
				// built up through the containment chain.
				DomainXmlSerializer xmlSerializer = directory.GetSerializer(actualRolePlayer.GetDomainClass().Id);
				rolePlayerName = xmlSerializer.CalculateQualifiedName(directory, actualRolePlayer);
			}

			// With no Network, or an empty Network name, the name is rooted directly; a block
			// named B1 gives "/B1".
			if (string.IsNullOrEmpty(rolePlayerName))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", elementName);
			}
			else
			{
				// A Network name that already counts as fully qualified is used as is, with "/"
				// and the block name appended.
				if (SimpleMonikerResolver.IsFullyQualified(rolePlayerName))
				{
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", rolePlayerName, elementName);
				}
				else
				{
					// Otherwise a leading slash is added; Network "N1" and block "B1" give
					// "/N1/B1".
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", rolePlayerName, elementName);
				}
			}

		}

		/// <summary>
		/// Calculate monikerization qualifier
		/// </summary>
		/// <param name="directory">Xml serializer directory</param>
		/// <param name="element">Element to calculate name</param>
		/// <returns>Full qualified name</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			// The qualifier comes from the Network's serializer, so blocks share the qualifier of
			// the Network they belong to.
			ModelElement actualRolePlayer = ((FunctionBlockBase)element).Network;
			if (actualRolePlayer != null)
			{
				DomainXmlSerializer xmlSerializer = directory.GetSerializer(actualRolePlayer.GetDomainClass().Id);
				return xmlSerializer.GetMonikerQualifier(directory, actualRolePlayer);
			}

			// A block with no Network has an empty qualifier.
			return string.Empty;
		}
	}
}
