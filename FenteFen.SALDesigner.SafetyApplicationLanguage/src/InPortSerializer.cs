namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Xml;
	using System.Globalization;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Serializer implementation for InPort.
	/// </summary>
	public class InPortSerializer : FunctionBlockPortSerializer
	{
		#region Member variables

		// Derived class lookup table by xml tag (pre-constructed +
		// runtime constructed for user-defined models).
		private Dictionary<string, DomainClassInfo> derivedClasses;

		// Derived class moniker lookup table by xml tag (pre-constructed +
		// runtime constructed for user-defined models).
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion Member variables

		#region Constructor/Destructor

		/// <summary>
		/// InPortSerializer ctor
		/// </summary>
		public InPortSerializer()
		{
		}
		#endregion Constructor/Destructor

		#region Public methods

		/// <summary>
		/// Resets the serializer to its initial state.
		/// </summary>
		public override void Reset()
		{
			// The base state is cleared first, then both tag lookup tables are dropped so that
			// they are rebuilt from the serializer directory the next time a derived tag is met.
			base.Reset();

			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#endregion Public methods

		#region Public properties

		/// <summary>
		/// The root name of the XML tag used to serialize root elements created by this serializer.
		/// </summary>
		public override string XmlTagName
		{
			// DebuggerStepThrough keeps the debugger from stepping into this constant getter.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "inPort"; }
		}

		/// <summary>
		/// The root name of the XML tag used for monikers of elements of the kind serialized by this serializer.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "inPortMoniker"; }
		}

		/// <summary>
		/// The name of the moniker attribute (used {#MonikerTagName}s).
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "name"; }
		}
		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Read the InPort into the ModelElement.
		/// </summary>
		/// <param name="serializationContext">XML serialization context.</param>
		/// <param name="element">ModelElement instance to be initialized from the Xml reader.</param>
		/// <param name="reader">XmlReader instance to read the Xml from.</param>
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
			if(reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <inPort ... /> has no children, so only the attributes
			// above apply. Once the context has failed, nothing further is read.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				// Deserialize extended properties.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// ReadElements consumes the child elements it knows. Any element still current
				// afterwards is reported and skipped, and the loop goes on until the end tag of
				// this element is reached.
				while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// Read optional elements
					ReadElements(serializationContext, element, reader);

					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Skip to next element
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This runs whether or not children were read. It moves the reader past this element's
			// end tag, or past the empty element, so the caller is left on the next sibling.
			SerializationUtilities.Skip(reader);
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Read all of the properties for InPort.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">ModelElement to be hydrated.</param>
		/// <param name="reader">XmlReader from which the ModelElement will be hydrated.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			InPort instance = element as InPort;

			// Every attribute is optional. A null read means the attribute is absent, and the
			// property then keeps its current value. Each block is also skipped once an earlier
			// step has failed the context.
			if (!serializationContext.Result.Failed)
			{
				// Read the ChannelInterface property
				string channelInterfaceStringValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "channelInterface");
				if (channelInterfaceStringValue != null)
				{
					string value;
					if (SerializationUtilities.TryGetValue<string>(serializationContext, channelInterfaceStringValue, out value))
					{
						instance.ChannelInterface = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "channelInterface", typeof(string), channelInterfaceStringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Read the DiscrepancyTime property
				string discrepancyTimeStringValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "discrepancyTime");
				if (discrepancyTimeStringValue != null)
				{
					string value;
					if (SerializationUtilities.TryGetValue<string>(serializationContext, discrepancyTimeStringValue, out value))
					{
						instance.DiscrepancyTime = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "discrepancyTime", typeof(string), discrepancyTimeStringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Read the Deactivate1 property
				string deactivate1StringValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "deactivate1");
				if (deactivate1StringValue != null)
				{
					string value;
					if (SerializationUtilities.TryGetValue<string>(serializationContext, deactivate1StringValue, out value))
					{
						instance.Deactivate1 = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "deactivate1", typeof(string), deactivate1StringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Read the Deactivate2 property
				string deactivate2StringValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "deactivate2");
				if (deactivate2StringValue != null)
				{
					string value;
					if (SerializationUtilities.TryGetValue<string>(serializationContext, deactivate2StringValue, out value))
					{
						instance.Deactivate2 = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "deactivate2", typeof(string), deactivate2StringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Read the MaxDeviation property
				string maxDeviationStringValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "maxDeviation");
				if (maxDeviationStringValue != null)
				{
					long value;
					// MaxDeviation is a 64-bit value. Text that does not parse as a long is
					// reported as ignored and leaves the property unchanged.
					if (SerializationUtilities.TryGetValue<long>(serializationContext, maxDeviationStringValue, out value))
					{
						instance.MaxDeviation = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "maxDeviation", typeof(long), maxDeviationStringValue);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				// Read the ResetTime property
				string resetTimeStringValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "resetTime");
				if (resetTimeStringValue != null)
				{
					ushort value;
					// ResetTime only accepts 0 through 65535. A value such as "70000" or "-1" does
					// not parse, so it is reported as ignored and the property keeps the value it
					// already had.
					if (SerializationUtilities.TryGetValue<ushort>(serializationContext, resetTimeStringValue, out value))
					{
						instance.ResetTime = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "resetTime", typeof(ushort), resetTimeStringValue);
					}
				}
			}
		}

		/// <summary>
		/// Try to create a new ModelElement based on an XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader from which the ModelElement will be hydrated.</param>
		/// <param name="partition">Partition into which the element should be written.</param>
		/// <returns>ModelElement</returns>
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
			ModelElement newElement = null;
			// Nothing is created when the context has already failed, when the reader is at end of
			// file, or when it is not positioned on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// An exact match on "inPort" builds this class directly. Any other tag is looked
				// up among the concrete descendants of InPort.
				if (String.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once on first use and kept until Reset clears it.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo actualClass = null;
					// A tag that matches no descendant leaves the result null, so the caller
					// decides what to do with the element.
					if (derivedClasses.TryGetValue(localName, out actualClass) &&
						actualClass != null)
					{
						// Any serializer registered for an InPort descendant is expected to derive
						// from InPortSerializer, because the cast result is used directly.
						InPortSerializer derivedSerializer = serializationContext.Directory.GetSerializer(actualClass.Id) as InPortSerializer;
						newElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}

		/// <summary>
		/// Create an instance of the ModelElement from the XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">
		/// XmlReader from which the ModelElement element type will be determined. 
		/// Serializer should NOT advance the position inside the reader.
		/// </param>
		/// <param name="partition">Partition into which the element should be written.</param>
		/// <returns>InPort instance.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The reader must not advance here. Reading the attribute by name leaves the position
			// unchanged.
			string idStringValue = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// If the id is not present, we need to generate a new one, even though an archived Xml instance is being loaded
				if (String.IsNullOrEmpty(idStringValue))
				{
					// A missing or empty Id still yields an element. A fresh Guid is generated and
					// reported, so references that pointed at the old Id will not resolve to it.
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Malformed Id text makes the Guid constructor throw. The handlers below
					// report this and the method returns null, so no element is created for it.
					id = new Guid(idStringValue);
				}
				return new InPort(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch(ArgumentNullException)
            {
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStringValue);
            }
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStringValue);
            }
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStringValue);
            }
			return null;
		}

		/// <summary>
		/// Construct lookup table to associate sub elements based on tag.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The comparer matches the culture-sensitive comparison used against XmlTagName when
			// creating instances.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// iterate over the domain model's classes and put all xmlTags and classInfo's in the Dictionary
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(InPort.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					if (descendant.ImplementationClass.IsAbstract == false)	// work-around for dynamically-generated models --- IsAbstract is always false for their implementation classes!
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (derivedSerializer != null)
						{
							string xmlTag = derivedSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(xmlTag))
							{
								// Dictionary.Add throws if two descendants declare the same tag,
								// so every XML tag must be unique among the InPort descendants.
								derivedClasses.Add(xmlTag, descendant);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Try to create a Moniker that corresponds to this Xml tag.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader to read the moniker value from.</param>
		/// <param name="sourceRolePlayer">Moniker's source role player.</param>
		/// <param name="relDomainClassId">Moniker's relationship's class.</param>
		/// <param name="partition">Partition to create the moniker in.</param>
		/// <returns>Moniker.</returns>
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
			Moniker newMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// An exact match on "inPortMoniker" is resolved here. Any other tag goes through
				// the table of descendant moniker tags.
				if (String.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo actualClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out actualClass) &&
						actualClass != null)
					{
						InPortSerializer derivedSerializer = serializationContext.Directory.GetSerializer(actualClass.Id) as InPortSerializer;
						newMoniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}

		/// <summary>
		/// Create a Moniker that corresponds to the XmlTag of this serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader to read the moniker value from.</param>
		/// <param name="sourceRolePlayer">Moniker's source role player.</param>
		/// <param name="relDomainClassId">Moniker's relationship's class.</param>
		/// <param name="partition">Partition to create the moniker in.</param>
		/// <returns>Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A reference without a name cannot be resolved, so it is reported and no moniker is
			// produced.
			if (String.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// The relationship's serializer turns the name into a moniker. The moniker is resolved
			// against InPort elements later, not here.
			Moniker newMoniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, InPort.DomainClassId, monikerValue, partition.Store);
			// The file location, line and column are kept on the moniker so that a reference that
			// later fails to resolve can be reported where it was written.
			newMoniker.Location = serializationContext.Location;

			IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
			if (xmlLineInfo != null)
			{
				newMoniker.Line = xmlLineInfo.LineNumber;
				newMoniker.Column = xmlLineInfo.LinePosition;
			}
			return newMoniker;
		}

		/// <summary>
		/// Construct lookup table to associate sub monikers based on tag.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, this table does not filter out abstract descendants. Any
			// descendant with a serializer and a moniker tag can therefore be named by reference.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// iterate over the domain model's classes and put all xmlTags and classInfo's in the Dictionary
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(InPort.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (derivedSerializer != null)
					{
						string xmlTag = derivedSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(xmlTag))
						{
							// As with the element table, a moniker tag repeated across descendants
							// makes Add throw.
							derivedClassMonikers.Add(xmlTag, descendant);
						}
					}
				}
			}
		}

		/// <summary>
		/// Write a Moniker, corresponding to this serializer, to XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">ModelElement instance to be persisted in a Xml writer.</param>
		/// <param name="writer">XmlWriter instance to write the Xml to.</param>
		/// <remarks>Warning: this method is called under a read lock on the document data.</remarks>
		/// <param name="sourceRolePlayer">Moniker's source role player.</param>
		/// <param name="relSerializer">Serializer for the Moniker's relationship's class.</param>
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
			if(writer == null)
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

			// The reference text comes from the relationship serializer, so it matches what
			// MonikerizeReference expects when the file is read back.
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write the InPort instance to Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">ModelElement instance to be persisted in a Xml writer.</param>
		/// <param name="writer">XmlWriter instance to write the Xml to.</param>
		/// <param name="rootElementSettings">Serializer hints.</param>
		/// <remarks>Warning: this method is called under a read lock on the document data.</remarks>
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
			if(writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			// The schema namespace and the domain model namespaces are only written when settings
			// name a target namespace, which is the case when this element is the document root.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// ToString(4) requires all four version components. A version built with only
				// major and minor throws here.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Format "D" gives 32 hex digits in 8-4-4-4-12 groups with hyphens and no braces,
			// which the Guid constructor accepts on read.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are only written when root settings are supplied. This differs from Read,
			// which always tries to read extensions.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Serialize extended properties.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Child elements are written only while the context is still valid. The end tag is
			// always written, so the XML stays balanced even after a failure.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write all of the properties for this serializer as attributes (if any exist).
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="element">ModelElement.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			InPort domainInstance = element as InPort;

			// A null ChannelInterface is never written. An empty one is written only when the
			// context asks for optional properties with default values.
			if (!serializationContext.Result.Failed)
			{
				// Write the value of ChannelInterface
				string channelInterfaceXmlValue = domainInstance.ChannelInterface;
				// Skip serialization if the value is null (an uninitialized value)
				if (!serializationContext.Result.Failed && channelInterfaceXmlValue != null)
				{
					// Skip serialization if the value is the default value, but the
					// serialization type is set to skip default values.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						String.CompareOrdinal(channelInterfaceXmlValue, String.Empty) != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "channelInterface", channelInterfaceXmlValue);
					}
				}
			}
			// DiscrepancyTime follows the same rule: null is never written, and empty is written
			// only when default values are requested.
			if (!serializationContext.Result.Failed)
			{
				// Write the value of DiscrepancyTime
				string discrepancyTimeXmlValue = domainInstance.DiscrepancyTime;
				// Skip serialization if the value is null (an uninitialized value)
				if (!serializationContext.Result.Failed && discrepancyTimeXmlValue != null)
				{
					// Skip serialization if the value is the default value, but the
					// serialization type is set to skip default values.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						String.CompareOrdinal(discrepancyTimeXmlValue, String.Empty) != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "discrepancyTime", discrepancyTimeXmlValue);
					}
				}
			}
			// Unlike ChannelInterface, an empty Deactivate1 is never written whatever the write
			// option. On read, the absent attribute leaves the property as it was.
			if (!serializationContext.Result.Failed)
			{
				// Write the value of Deactivate1
				string deactivate1XmlValue = domainInstance.Deactivate1;
				// Skip serialization if the value is null (an uninitialized value)
				if (!serializationContext.Result.Failed && deactivate1XmlValue != null)
				{
					// Skip serialization if the value is empty.
					if (!String.IsNullOrEmpty(deactivate1XmlValue))
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "deactivate1", deactivate1XmlValue);
					}
				}
			}
			// An empty Deactivate2 is likewise never written, regardless of the write option.
			if (!serializationContext.Result.Failed)
			{
				// Write the value of Deactivate2
				string deactivate2XmlValue = domainInstance.Deactivate2;
				// Skip serialization if the value is null (an uninitialized value)
				if (!serializationContext.Result.Failed && deactivate2XmlValue != null)
				{
					// Skip serialization if the value is empty.
					if (!String.IsNullOrEmpty(deactivate2XmlValue))
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "deactivate2", deactivate2XmlValue);
					}
				}
			}
			// Numeric properties are always written, including a value of 0, so a saved file
			// always carries maxDeviation and resetTime.
			if (!serializationContext.Result.Failed)
			{
				// Write the value of MaxDeviation
				long maxDeviationXmlValue = domainInstance.MaxDeviation;
				string maxDeviationStringValue = SerializationUtilities.GetString<long>(serializationContext, maxDeviationXmlValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "maxDeviation", maxDeviationStringValue);
				}
			}
			// ResetTime is written as its decimal text. Values stay within 0 through 65535, so the
			// text always parses back on read.
			if (!serializationContext.Result.Failed)
			{
				// Write the value of ResetTime
				ushort resetTimeXmlValue = domainInstance.ResetTime;
				string resetTimeStringValue = SerializationUtilities.GetString<ushort>(serializationContext, resetTimeXmlValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "resetTime", resetTimeStringValue);
				}
			}
		}

		/// <summary>
		/// Computes the path to this element relative to the directory.
		/// </summary>
		/// <param name="directory">The directory.</param>
		/// <param name="element">The element.</param>
		/// <returns>Qualified name (path) that corresponds to this moniker.</returns>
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
			InPort instance = element as InPort;
			string name = instance.Name;
			string parentMoniker = null;

			// Identify the containing parent
			ModelElement parent = instance.FunctionBlockBase;
			if (parent != null)
			{
				parentMoniker = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
			}
			if (String.IsNullOrEmpty(parentMoniker))
			{
				// With no parent, or a parent without a name, port "P1" becomes "/P1".
				return String.Format(CultureInfo.CurrentCulture, "/{0}", name);	// Make it a fully qualified root element
			}
			if (SimpleMonikerResolver.IsFullyQualified(parentMoniker))
			{
				// For example, parent "/Root/Block" and port "P1" give "/Root/Block/P1".
				return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentMoniker, name);
			}
			// A parent name that is not fully qualified, such as "Block", gets a leading slash:
			// "/Block/P1".
			return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentMoniker, name);
		}

		/// <summary>
		/// Provides the moniker qualifier for the element (if available).
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <returns>Qualifier clause for the current element's kind inside the moniker (if available).</returns>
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
			// Identify the containing parent
			ModelElement parent = (element as InPort).FunctionBlockBase;
			// The qualifier is taken from the containing function block, so ports share the
			// qualifier of their parent.
			if (parent != null)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
			// A port with no containing block has an empty qualifier.
			return string.Empty;
		}
		#endregion Protected methods
	}
}
