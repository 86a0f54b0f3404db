#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Serializer classes

	#region ParameterPortSerializer
	/// <summary>
	/// Serializes and deserializes instances of type ParameterPort.
	/// </summary>
	public class ParameterPortSerializer : FunctionBlockPortSerializer
	{
		// Dictionaries which improve lookup performance for concrete
		// derived types based on their XmlTag names. The dictionaries
		// get constructed the first time TryCreateInstance or
		// TryCreateMonikerInstance is invoked.
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Initializes a new instance of the ParameterPortSerializer class.
		/// </summary>
		public ParameterPortSerializer()
			: base()
		{
		}

		/// <summary>
		/// Resets the serializer in preparation for serializing a completely
		/// new group of elements.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both tables forces them to be rebuilt from the directory in use on the next
			// read, so lookups never reuse data from an earlier group of elements.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// Name of the xml element on which this serializer works.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return @"parameterPort";
			}
		}

		/// <summary>
		/// Name of the moniker xml element on which this serializer works.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return @"parameterPortMoniker";
			}
		}

		/// <summary>
		/// Name of the moniker attribute.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return @"name";
			}
		}

		/// <summary>
		/// Reads serialized element contents, expecting an xml structure that
		/// is consistent with the content of the WriteXml method for the
		/// particular type. Normally content is read into an existing element,
		/// but if the serialized form encodes Guids or external paths that
		/// exist within an interesting domain model those paths might not be
		/// resolved at first. Deserialization code should record the critical
		/// information from the xml and log deferred actions into the
		/// deserialization context switching on the particular element for a rule
		/// and then resolving the reference and termination with the specified
		/// element for that rule when possible.
		/// Unresolved reads must later be handled by the deserialization engine
		/// by invoking the ResolveReferencesAndComplete method. If that method
		/// fails to fully resolve the reference following a load, consider using
		/// a proxy element to indicate to users that there is something
		/// unresolvable about the model. Consider reading additional custom
		/// contents and returning the failed progress message information as
		/// well.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to read into.</param>
		public override void Read(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}

			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// An empty element has no children to read. The final Skip then consumes the element
			// itself instead of an end tag.
			if (!serializationContext.Result.Failed &&
				!reader.IsEmptyElement)
			{
				Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				// Extensions come before the regular child elements, matching the order in which
				// Write emits them.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while (!serializationContext.Result.Failed &&
					!reader.EOF &&
					reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					// The base serializer consumes the child elements it knows about. Anything
					// still positioned on an element afterwards is unknown to it, so it is
					// reported and skipped. This guarantees the loop advances.
					base.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed &&
						!reader.EOF &&
						reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}

			// Consume the end tag
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads properties encoded as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to read into.</param>
		/// <param name="reader">Xml reader positioned on the first property attribute.</param>
		protected override void ReadPropertiesFromAttributes(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			ParameterPort typedElement = element as ParameterPort;

			// Each attribute is read only while the context has not failed, so the first hard
			// failure stops all further property reads.
			if (!serializationContext.Result.Failed)
			{
				string timing = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(
					serializationContext,
					element,
					reader,
					"timing");
				if (timing != null)
				{
					string timingValue;
					// A value that can't be converted is reported as ignored, and the property
					// keeps its current value rather than being reset.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(serializationContext, timing, out timingValue))
					{
						typedElement.Timing = timingValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "timing", typeof(string), timing);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string isIcon = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(
					serializationContext,
					element,
					reader,
					"isIcon");
				if (isIcon != null)
				{
					bool isIconValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(serializationContext, isIcon, out isIconValue))
					{
						typedElement.IsIcon = isIconValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "isIcon", typeof(bool), isIcon);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string table = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(
					serializationContext,
					element,
					reader,
					"table");
				if (table != null)
				{
					bool tableValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(serializationContext, table, out tableValue))
					{
						typedElement.Table = tableValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "table", typeof(bool), table);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string checkbox = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(
					serializationContext,
					element,
					reader,
					"checkbox");
				if (checkbox != null)
				{
					short checkboxValue;
					// The value must fit in a short. Text outside the range -32768 to 32767, or
					// text that isn't numeric, is ignored with a message.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<short>(serializationContext, checkbox, out checkboxValue))
					{
						typedElement.Checkbox = checkboxValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "checkbox", typeof(short), checkbox);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string userFbPortName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(
						serializationContext,
						element,
						reader,
						"userFbPortName");
				if (userFbPortName != null)
				{
					string userFbPortNameValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(serializationContext, userFbPortName, out userFbPortNameValue))
					{
						typedElement.UserFbPortName = userFbPortNameValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "userFbPortName", typeof(string), userFbPortName);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string useInUserFb = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(
						serializationContext,
						element,
						reader,
						"useInUserFb");
				if (useInUserFb != null)
				{
					bool useInUserFbValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(serializationContext, useInUserFb, out useInUserFbValue))
					{
						typedElement.UseInUserFb = useInUserFbValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, "useInUserFb", typeof(bool), useInUserFb);
					}
				}
			}
		}

		#region Standard class serializer support

		/// <summary>
		/// Creates a new instance of this element and positions the reader to
		/// read the next element. If the reader is not pointing at this
		/// element's tag name, then return null. The input partition should be
		/// used when constructing the new instance. This should only create the
		/// instance and should not otherwise configure it or read beyond the
		/// element's ending tag.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader positioned on the open tag of the element.</param>
		/// <param name="partition">Partition under which new instance should be created.</param>
		/// <returns>Model Element, returns null if the open tag does not match and the element was not created.</returns>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			System.Xml.XmlReader reader,
			Microsoft.VisualStudio.Modeling.Partition partition)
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

			Microsoft.VisualStudio.Modeling.ModelElement newInstance = null;

			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string readerLocalName = reader.LocalName;

				// Standard case, the reader is pointing at the type serialized by this serializer. This method
				// should never get called, if this test fails.
				if (string.Compare(readerLocalName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					newInstance = CreateInstance(serializationContext, reader, partition);
				}
				// Less common alternative case - the reader is pointing at a derived type serialized by this serializer
				else
				{
					// In this case, locate the most derived type and create an instance of the same
					if (derivedClasses == null)
					{
						// The table is built lazily on the first derived tag and reused until
						// Reset.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo = null;
					// A tag that isn't in the table leaves newInstance null. The caller then
					// treats the element as not created by this serializer.
					if (derivedClasses.TryGetValue(readerLocalName, out classInfo) &&
						classInfo != null)
					{
						// The element is created by the derived class's own serializer, so the
						// derived type's CreateInstance decides the concrete class.
						newInstance = (serializationContext.Directory.GetSerializer(classInfo.Id) as ParameterPortSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return newInstance;
		}

		/// <summary>
		/// Creates a new instance of this element. Currently, this is a one step
		/// process in two phases first to create a new model element instance
		/// within the specified partition and second to read in the related
		/// elements. The partition must be non null. The reader must directly
		/// follow the xml start tag associated with this element type and prior
		/// to reading the ending tag.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml reader to read.</param>
		/// <param name="partition">Partition to create a new instance.</param>
		/// <returns>NewInstance.</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			System.Xml.XmlReader reader,
			Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Determine the type of the new instance
			string id = reader.GetAttribute("Id");

			// We support all regular GUID syntaxes
			try
			{
				System.Guid element;
				// A missing or empty Id doesn't stop the load. A fresh Guid is generated and the
				// gap is reported, so the port gets a new identity on every load until the file is
				// saved again.
				if (System.String.IsNullOrEmpty(id))
				{
					element = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, element);
				}
				else
				{
					// Any standard Guid text form is accepted here. A malformed value throws, is
					// caught below and reported, and no element is created.
					element = new System.Guid(id);
				}
				return new ParameterPort(partition,
					new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, element));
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

			// Reached only after an invalid Id has been reported. The caller receives null and no
			// port is created.
			return null;
		}
		
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// The current-culture comparer matches the comparison used in TryCreateInstance.
			derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClassInfos = domainDataDirectory.GetDomainClass(ParameterPort.DomainClassId).AllDescendants;
			if (derivedDomainClassInfos != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedDomainClassInfo in derivedDomainClassInfos)
				{
					// Only concrete descendants are listed, since abstract classes can't be
					// instantiated from a tag.
					if (!derivedDomainClassInfo.ImplementationClass.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClassInfo.Id);
						if (serializer != null)
						{
							string monikerTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(monikerTagName))
							{
								// Dictionary.Add throws if two descendants share a tag name, so
								// tag names must be unique across descendants.
								derivedClasses.Add(monikerTagName, derivedDomainClassInfo);
							}
						}
					}
				}
			}
		}

		#region Moniker support

		/// <summary>
		/// Creates a new moniker instance of this element. If the reader is not
		/// pointing at this element's moniker tag name, then return null. The
		/// input partition should be used when constructing the new instance.
		/// This should only create the instance and should not otherwise
		/// configure it or read beyond the associated ending tag. Where possible,
		/// consider using the ReferenceOrCreateCrossLinkMoniker utility method on
		/// this serializer instead of implementing this abstract on each
		/// instance.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">Xml reader positioned on the open tag of the element.</param>
		/// <param name="sourceRolePlayer">Role player that handles serialization of the cross reference.</param>
		/// <param name="relDomainClassId">ID for the DomainRelationship that owns the serializer for the referenced object.</param>
		/// <param name="partition">Partition under which new instance should be created.</param>
		/// <returns>Moniker, returns null if the open tag does not match and the moniker was not created.</returns>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			System.Xml.XmlReader reader,
			Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			System.Guid relDomainClassId,
			Microsoft.VisualStudio.Modeling.Partition partition)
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

			Microsoft.VisualStudio.Modeling.Moniker newInstance = null;

			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string readerLocalName = reader.LocalName;

				// Standard case, the reader is pointing at the type serialized by this serializer. This method
				// should never get called, if this test fails.
				if (string.Compare(readerLocalName, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					newInstance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				// Less common alternative case - the reader is pointing at a derived type serialized by this serializer
				else
				{
					// In this case, locate the most derived type and create an instance of the same
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo classInfo = null;
					if (derivedClassMonikers.TryGetValue(readerLocalName, out classInfo) &&
						classInfo != null)
					{
						// The moniker is created by the derived class's serializer, using the same
						// source role player and relationship as the caller passed in.
						newInstance = (serializationContext.Directory.GetSerializer(classInfo.Id) as ParameterPortSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return newInstance;
		}

		/// <summary>
		/// Creates a new moniker instance of this element. The partition must be non null.
		/// The reader must directly follow the xml start tag associated with this element
		/// type and prior to reading the ending tag, or be an EmptyElement and the moniker
		/// must be resolvable as an attribute of the source object. Where possible,
		/// consider using the ReferenceOrCreateCrossLinkMoniker utility method on
		/// this serializer instead of implementing this abstract on each instance.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">Xml reader to read.</param>
		/// <param name="sourceRolePlayer">Role player that handles serialization of the cross reference.</param>
		/// <param name="relDomainClassId">ID for the DomainRelationship that owns the serializer for the referenced object.</param>
		/// <param name="partition">Partition to create a new instance.</param>
		/// <returns>Moniker.</returns>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			System.Xml.XmlReader reader,
			Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			System.Guid relDomainClassId,
			Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A reference without a name attribute, or with an empty one, is reported and yields
			// no moniker. The caller then gets null, just as it does for a tag that doesn't match.
			if (string.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// The relationship serializer for relDomainClassId turns the stored name into a
			// moniker. This serializer only supplies the target class and the raw value. The
			// reference is resolved later, not here.
			Microsoft.VisualStudio.Modeling.Moniker newMoniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, ParameterPort.DomainClassId, monikerValue, partition.Store);
			// Location, line and column are recorded on the moniker so that a reference that fails
			// to resolve later can be reported against the place in the file where it was read.
			newMoniker.Location = serializationContext.Location;

			System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
			if (lineInfo != null)
			{
				newMoniker.Line = lineInfo.LineNumber;
				newMoniker.Column = lineInfo.LinePosition;
			}

			return newMoniker;
		}
		
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClassInfos = domainDataDirectory.GetDomainClass(ParameterPort.DomainClassId).AllDescendants;
			if (derivedDomainClassInfos != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedDomainClassInfo in derivedDomainClassInfos)
				{
					// Unlike the element table, abstract descendants are included here, because
					// this table only maps moniker tags to the class being referenced.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClassInfo.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							// A duplicate moniker tag among descendants makes Add throw.
							derivedClassMonikers.Add(monikerTagName, derivedDomainClassInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes out the moniker reference.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="element">Element.</param>
		/// <param name="writer">Xml writer.</param>
		/// <param name="sourceRolePlayer">Role player that handles serialization of the cross reference.</param>
		/// <param name="relSerializer">Rel serializer.</param>
		public override void WriteMoniker(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			System.Xml.XmlWriter writer,
			Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}

			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}

			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}

			if (relSerializer == null)
			{
				throw new System.ArgumentNullException("relSerializer");
			}

			// The relationship serializer decides the stored reference text. This method only
			// wraps it in the moniker tag under the "name" attribute, which CreateMonikerInstance
			// reads back.
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}

		#endregion Moniker support

		/// <summary>
		/// Write an element.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="element">Element.</param>
		/// <param name="writer">Xml writer.</param>
		/// <param name="rootElementSettings">Root element settings.</param>
		public override void Write(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			System.Xml.XmlWriter writer,
			Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}

			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}

			// - Write opening tag
			if (rootElementSettings != null &&
				!string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// The namespace declarations are written only when a target namespace is given.
				// Otherwise the tag is written without a namespace.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			// - For a root element, write out the version stamp.
			if (rootElementSettings != null)
			{
				if (rootElementSettings.Version != null)
				{
					writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
				}
			}

			// - write out the domain model unique id
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			// - Write out the properties as attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// - Write out all the owned extensions
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only for a root element, while Read always tries to read
				// them before the child elements. Keep both orders the same.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// - Write out the child elements
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}

			// - Close the start tag
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes model element properties encoded as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to write out.</param>
		/// <param name="writer">Xml writer.</param>
		protected override void WritePropertiesAsAttributes(
			Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			Microsoft.VisualStudio.Modeling.ModelElement element,
			System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			ParameterPort typedElement = element as ParameterPort;

			if (!serializationContext.Result.Failed)
			{
				string timing = typedElement.Timing;
				// Timing is written whenever it is non-null, including when it is empty, because
				// no default comparison is made for it.
				if (!serializationContext.Result.Failed && timing != null)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "timing", timing);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				bool isIcon = typedElement.IsIcon;
				string isIconString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, isIcon);
				if (!serializationContext.Result.Failed)
				{
					// A false IsIcon is left out of the file unless the context asks for default
					// values to be written. On reading, an absent attribute leaves the property
					// untouched, so the element keeps whatever value it was created with.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						string.CompareOrdinal(isIconString, @"false") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "isIcon", isIconString);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				bool table = typedElement.Table;
				string tableString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, table);
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						string.CompareOrdinal(tableString, @"false") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "table", tableString);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				short checkbox = typedElement.Checkbox;
				string checkboxString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<short>(serializationContext, checkbox);
				if (!serializationContext.Result.Failed)
				{
					// A Checkbox value of 2 is treated as the default and is omitted. Any other
					// value, such as 0 or 1, is always written.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						string.CompareOrdinal(checkboxString, @"2") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "checkbox", checkboxString);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string userFbPortName = typedElement.UserFbPortName;
				if (!serializationContext.Result.Failed && userFbPortName != null)
				{
					// A null UserFbPortName is never written. An empty one is written only when
					// default values are requested.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						string.CompareOrdinal(userFbPortName, string.Empty) != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "userFbPortName", userFbPortName);
					}
				}
			}

			if (!serializationContext.Result.Failed)
			{
				bool useInUserFb = typedElement.UseInUserFb;
				string useInUserFbString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, useInUserFb);
				if (!serializationContext.Result.Failed)
				{
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						string.CompareOrdinal(useInUserFbString, @"False") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "useInUserFb", useInUserFbString);
					}
				}
			}
		}
		#endregion

		#region Qualified name support

		/// <summary>
		/// Calculate a qualified name that is unique within a given domain model
		/// and convenient to use for scoping and specifying namespaces within
		/// Xml documents. If the current implementation is sufficient, it can
		/// safely delegate all functionality back to the element.
		/// </summary>
		/// <param name="directory">Directory collection.</param>
		/// <param name="element">Element.</param>
		/// <returns>Calculated qualified name.</returns>
		public override string CalculateQualifiedName(
			Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory,
			Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}

			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			ParameterPort typedElement = element as ParameterPort;
			string elementName = typedElement.Name;
			string ownerName = null;
			Microsoft.VisualStudio.Modeling.ModelElement owner = typedElement.FunctionBlockBase;
			if (owner != null)
			{
				ownerName = directory.GetSerializer(owner.GetDomainClass().Id).CalculateQualifiedName(directory, owner);
			}
			if (string.IsNullOrEmpty(ownerName))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", elementName);
			}
			// A fully qualified owner name already carries its leading part, so it is only joined
			// with a "/". An owner name "/Root/Block1" with port "P1" gives "/Root/Block1/P1".
			if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(ownerName))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", ownerName, elementName);
			}
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", ownerName, elementName);
		}

		/// <summary>
		/// Get the required top level metamodel qualifier required to moniker-ize elements
		/// This metamodel may not be the direct metamodel.
		/// </summary>
		/// <param name="directory">Directory collection.</param>
		/// <param name="element">Element.</param>
		/// <returns>Calculated qualifier string.</returns>
		public override string GetMonikerQualifier(
			Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory,
			Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}

			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			// The qualifier comes from the owning function block, so all ports of one block share
			// its qualifier. A port with no owner gets an empty qualifier.
			Microsoft.VisualStudio.Modeling.ModelElement owner = (element as ParameterPort).FunctionBlockBase;
			if (owner != null)
			{
				return directory.GetSerializer(owner.GetDomainClass().Id).GetMonikerQualifier(directory, owner);
			}
			return string.Empty;
		}
		#endregion
	}
	#endregion
	#endregion
}
#pragma warning restore 1591
