namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Globalization;
    using global::System.IO;
    using global::System.Reflection;
    using global::System.Resources;
    using global::System.Windows.Forms;
    using global::System.Xml;
    using global::Microsoft.VisualStudio.Modeling;
    using global::Microsoft.VisualStudio.Modeling.Design;
    using global::Microsoft.VisualStudio.Modeling.Diagrams;

	/// <summary>
	/// DomainRelationshipSerializer for 'VariableHasUsages'.
	/// </summary>
	public class VariableHasUsagesSerializer : DomainRelationshipXmlSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructors
		/// <summary>
		/// VariableHasUsagesSerializer Constructor
		/// </summary>
		public VariableHasUsagesSerializer()
			: base()
		{
		}
		#endregion
		#region Methods
			#region Lookup table methods
		/// <summary>
		/// Used by DomainModel XML serializer generator tool
		/// to reset derived classes lookup table.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
			#endregion
			#region Serialization
		/// <summary>
		/// DomainRelationship XmlTagName.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}
		/// <summary>
		/// DomainRelationship serialization method.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			throw new NotSupportedException();
		}
			#endregion
			#region Serialization of LinkElement
		/// <summary>
		/// Serialization helper method for Target role player.
		/// </summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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
			ModelElement targetRolePlayer = null;
			#region Get Target Serializer
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(VariableUsages.DomainClassId);
			#endregion
			#region Serialize <VariableUsages>

			while (!serializationContext.Result.Failed &&
				!reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// TryCreateInstance only builds the element without reading it; the Read call
				// below then consumes it, which is why both happen before the loop breaks.
				targetRolePlayer = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (targetRolePlayer != null)
				{
					#region Connect Target using Role
					DomainRoleInfo.SetRolePlayer(element as ElementLink, VariableHasUsages.VariableUsagesDomainRoleId, targetRolePlayer);
					serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).Read(serializationContext, targetRolePlayer, reader);
					#endregion
					// Only the first recognised child becomes the target role player; any further
					// elements are left for the caller's loop, which reads them as extra elements
					// or reports them as unexpected.
					break;
				}
				else
				{
					ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					// An unrecognised element is reported and skipped so the loop can move on to
					// the next sibling instead of stopping at the first unknown tag.
					SerializationUtilities.Skip(reader);
				}
			}
			#endregion
			#region If no valid Element is read raise dangling relationship
			// The target stays null when no child produced an instance, when the content ran out,
			// or when serialization had already failed, so all of these cases are reported as a
			// dangling relationship.
			if (targetRolePlayer == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "VariableHasUsages");
			}
			#endregion
		}
			#endregion
			#region Serialization of properties using Attributes and Elements
		/// <summary>
		/// Load properties from Attributes.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		/// <summary>
		/// Attempts to create a VariableHasUsages object from information in an XML
		/// and the label. Because various implementations of the generated model may be loaded at any
		/// given time, the first thing we need to do is to determine what type of VariableHasUsages To look
		/// for.
		/// Will return null if the next element in the stream is not a start element, if we don't actually
		/// create the element because of an error, or if the label doesn't fit (and
		/// ReturnValueOnTypeMismatch is set to Fail) or is not one we know of (ReturnValueOnUnknownLabel
		/// is Fail).
		/// </summary>
		/// <param name="serializationContext">The serializationContext containing local serialization information.</param>
		/// <param name="reader">XmlReader containing the xml data, with the reader.Name being the graph type name.</param>
		/// <param name="partition">The partition in which the object should be created.</param>
		/// <returns>The newly-created ModelElement object, or null if none was created.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			ModelElement modelElement = null;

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

			if (serializationContext.Result.Failed)
			{
				return modelElement;	//serialization error occurred elsewhere
			}

			if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				//Construct cache
				if (derivedClasses == null)
				{
					ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}

				DomainClassInfo domainClassInfo = null;

				// A tag that no concrete descendant claims returns null, with no message at this
				// level; the caller decides whether that counts as an error.
				if (derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
				{
					// Every entry in the table comes from a descendant of VariableHasUsages, so
					// its serializer is expected to be a VariableHasUsagesSerializer; a serializer
					// of any other type would give null here and fail on the next line.
					VariableHasUsagesSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as VariableHasUsagesSerializer;
					modelElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
				}
			}
			return modelElement;
		}
		/// <summary>
		/// Create an instance of <see cref="VariableHasUsages"/>
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Load an element from an XmlReader and create an ElementLink from it in the specified partition
		/// </summary>
		/// <param name="serializationContext">The serializationContext containing local serialization information.</param>
		/// <param name="reader">XmlReader containing the xml data, with the reader.Name being the graph type name.</param>
		/// <param name="partition">The partition in which the object should be created.</param>
		/// <returns>The newly-created ModelElement object, or null if none was created.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return TryCreateInstance(serializationContext, reader, partition) as ElementLink;
		}
		/// <summary>
		/// ConstructDerivedClassesLookupTable.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys are compared with the current culture, and each tag must be unique; Add throws
			// if two concrete descendants report the same XmlTagName.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(VariableHasUsages.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDerivedClasses)
				{
					// Abstract descendants cannot be created from XML, so their tags are left out
					// of the table.
					if (domainClassInfo.ImplementationClass.IsAbstract)
						continue;

					DomainClassXmlSerializer derived = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (derived != null)
					{
						string xmlTagName = derived.XmlTagName;
						// A serializer with an empty tag name, such as this base class, has no
						// element form and cannot be looked up by name.
						if (!string.IsNullOrEmpty(xmlTagName))
						{
							derivedClasses.Add(xmlTagName, domainClassInfo);
						}
					}
				}
			}
		}
			#endregion
		#endregion
		#region Monikerization
			#region Monikerization of LinkElement
		/// <summary>
		/// Attempts to create a Moniker object from an XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader pointing to the moniker to create.</param>
		/// <param name="sourceRolePlayer">ModelElement referencing relationship moniker.</param>
		/// <param name="relDomainClassId">The relationship DomainClass id.</param>
		/// <param name="partition">The partition in which the object should be created.</param>
		/// <returns>Moniker if anything was created, null otherwise.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader,
			ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			if (serializationContext.Result.Failed)
			{
				return moniker;	//serialization error occurred elsewhere
			}

			if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				//Construct cache
				if (derivedClassMonikers == null)
				{
					ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}

				DomainClassInfo domainClassInfo = null;
				if (derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
				{
					// The serializer found here must be a VariableHasUsagesSerializer; any other
					// type would give null and fail on the next call.
					VariableHasUsagesSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as VariableHasUsagesSerializer;
					moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return moniker;
		}
		/// <summary>
		/// Create an instance of <see cref="VariableHasUsages"/>
		/// <para/>
		/// Load an element from an XmlReader and create a moniker from it in the specified partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader pointing to the moniker to create.</param>
		/// <param name="sourceRolePlayer">ModelElement referencing relationship moniker.</param>
		/// <param name="relDomainClassId">The relationship DomainClass id.</param>
		/// <param name="partition">The partition in which the object should be created.</param>
		/// <returns>Moniker if anything was created, null otherwise.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader,
			ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				//Roundtrip Guid to account for missing dashes
				Guid id = new Guid(monikerString);
				monikerString = id.ToString("D", CultureInfo.CurrentCulture);
				// The key joins the normalized id with the relationship class id and this domain
				// class id, so the same GUID used under a different relationship gives a different
				// key.
				Moniker moniker = new Moniker(new MonikerKey(monikerString, relDomainClassId, VariableHasUsages.DomainClassId, partition.Store), partition.Store);

				// This moniker only records where the reference appeared; the Store resolves it
				// later, and a failed lookup is reported at that location.
				moniker.Location = serializationContext.Location; //most likely referenced model file
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					// Line and column are set only when the reader carries line information;
					// otherwise they keep their default values.
					moniker.Line = lineInfo.LineNumber; //Approximation: the relationship moniker location
					moniker.Column = lineInfo.LinePosition; //Approximation: the relationship moniker location
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
				return null;
			}
		}
		/// <summary>
		/// ConstructDerivedClassMonikersLookupTable.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, this one also keeps abstract descendants, because a
			// moniker only references an existing link and does not create it.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(VariableHasUsages.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDerivedClasses)
				{
					DomainClassXmlSerializer derived = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (derived != null)
					{
						string monikertTagName = derived.MonikerTagName;
						if (!string.IsNullOrEmpty(monikertTagName))
						{
							// Add throws if two descendants report the same moniker tag name.
							derivedClassMonikers.Add(monikertTagName, domainClassInfo);
						}
					}
				}
			}
		}
		/// <summary>
		/// DomainRelationship MonikerTagName.
		/// </summary>
		public override String MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}
		/// <summary>
		/// DomainRelationship MonikerAttributeName.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// Serializes a <typeparamref name="VariableHasUsagesMoniker"/> which will be read back by TryCreateMonikerInstance.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// The base relationship has no moniker tag, so a request to write a moniker is only
			// reported as a message and nothing is written.
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "VariableHasUsages");
		}
			#endregion
		#endregion
		#region Write (used by M2TTemplate) - will not be supported
		/// <summary>
		/// DomainRelationship write method.
		/// </summary>
		/// <remarks>
		/// This method is to be called by code generated Xml Serializers only. It is
		/// not to be called by M2T templates since they cannot correctly infer the
		/// relationship type to call this serializer. The calling serializer (the 
		/// one for Variable, or VariableUsages) when deriving from this base
		/// class will have access to the relationship type via their own generated
		/// serializer. Their serializer constructors will contain a call to 
		/// InitializeRelationship with the appropriate value for type. This call 
		/// allows this class to generically handle role data in a model independent 
		/// fashion. Note also that these models 'own' the relationships, so
		/// they serialize the relationship info nested inside the LinkElement and MultiLinkElement
		/// class tags themselves. Relationships never own Link or MultiLink classes.
		/// Relationships will always own the ends of their role classes. 
		/// </remarks>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Write properties as Attributes.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		#endregion
		#region Miscellaneous methods
		/// <summary>
		/// Calculates a name-based based qualifier for element that can be monikerized. For now this must return a globally unique id. Specify
		/// <see cref="UsesFullForm"/> = False if element can be written in abbreviated moniker form. E.g. Diagram Views.
		/// </summary>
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

			// The qualified name is the link's own Id in "D" form, which is the same form
			// CreateMonikerInstance turns a read value into, so written and read keys match.
			return (element as VariableHasUsages).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// GetMonikerQualifier.
		/// </summary>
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
			// An empty qualifier means the moniker is qualified by the Id alone, with no extra
			// scoping part.
			return string.Empty;
		}
		/// <summary>
		/// The Id is always written out.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// This relationship class uses the full typed form.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				return true;
			}
		}
		#endregion
	}
	/// <summary>
	/// DomainRelationshipSerializer for 'VariableHasSourceUsages'.
	/// </summary>
	public class VariableHasSourceUsagesSerializer : VariableHasUsagesSerializer {
		/// <summary>
		/// These fields hide the base fields of the same name, so this class keeps its own lookup
		/// tables, restricted to descendants of VariableHasSourceUsages.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructors
		/// <summary>
		/// VariableHasSourceUsagesSerializer Constructor
		/// </summary>
		public VariableHasSourceUsagesSerializer()
			: base()
		{
		}
		#endregion
		#region Methods
			#region Lookup table methods
		/// <summary>
		/// Used by DomainModel XML serializer generator tool
		/// to reset derived classes lookup table.
		/// </summary>
		public override void Reset()
		{
			// The base Reset runs as well, so the base class tables are cleared along with this
			// class's own tables.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
			#endregion
			#region Serialization
		/// <summary>
		/// DomainRelationship XmlTagName.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "variableHasSourceUsages";
			}
		}
		/// <summary>
		/// DomainRelationship serialization method.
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

			// Attributes are read while the reader is still on the start tag; after
			// SkipToFirstChild they can no longer be reached.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);

					#region Load Extensions
					// Extensions are read before the role player, so an extensions block placed
					// first is consumed before ReadTargetRolePlayer looks at the content.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					#endregion

	
					#region Load Child Elements
					// The target role player has to be the first real child; anything after it
					// goes through ReadElements, and whatever ReadElements leaves behind is
					// reported and skipped.
					ReadTargetRolePlayer(serializationContext, element, reader);
					while (!serializationContext.Result.Failed &&
						!reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed &&
							!reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
					#endregion
				}
				else
				{
					// An empty element such as <variableHasSourceUsages Id="..."/> has no child to
					// supply the target role player, so the link is reported as dangling.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "VariableHasSourceUsages");
				}
			}
			// This runs on every path, including after a failure, so the reader always ends up
			// past the whole relationship element.
			SerializationUtilities.Skip(reader);
		}
			#endregion
			#region Serialization of properties using Attributes and Elements
		/// <summary>
		/// Attempts to create a VariableHasSourceUsages object from information in an XML
		/// and the label. Because various implementations of the generated model may be loaded at any
		/// given time, the first thing we need to do is to determine what type of VariableHasSourceUsages To look
		/// for.
		/// Will return null if the next element in the stream is not a start element, if we don't actually
		/// create the element because of an error, or if the label doesn't fit (and
		/// ReturnValueOnTypeMismatch is set to Fail) or is not one we know of (ReturnValueOnUnknownLabel
		/// is Fail).
		/// General XML format for VariableHasSourceUsages follows this example:
		/// <variableHasSourceUsages Id="bae03c47-966b-497c-af5d-bbb0cbe73eec">
		///     <!--Child Elements-->
		/// </variableHasSourceUsages>
		/// </summary>
		/// <param name="serializationContext">The serializationContext containing local serialization information.</param>
		/// <param name="reader">XmlReader containing the xml data, with the reader.Name being the graph type name.</param>
		/// <param name="partition">The partition in which the object should be created.</param>
		/// <returns>The newly-created ModelElement object, or null if none was created.</returns>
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
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		/// <summary>
		/// Load an element from an XmlReader and create an ElementLink from it in the specified partition
		/// </summary>
		/// <param name="serializationContext">The serializationContext containing local serialization information.</param>
		/// <param name="reader">XmlReader containing the xml data, with the reader.Name being the graph type name.</param>
		/// <param name="partition">The partition in which the object should be created.</param>
		/// <returns>The newly-created ModelElement object, or null if none was created.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement modelElement = null;

			if (serializationContext.Result.Failed)
			{
				return modelElement;	//serialization error occurred elsewhere
			}

			if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				// With derivedTypesOnly set, even an exact tag match is skipped, so
				// TryCreateDerivedInstance only ever returns instances of subclasses.
				if (!derivedTypesOnly &&
					string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					modelElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					//Construct cache
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClassInfo = null;

					if (derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						// The serializer found here must be a VariableHasSourceUsagesSerializer;
						// any other type would give null and fail on the next call.
						VariableHasSourceUsagesSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as VariableHasSourceUsagesSerializer;
						modelElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return modelElement;
		}
		/// <summary>
		/// Create an instance of <see cref="VariableHasSourceUsages"/>
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id does not stop the load: a new GUID is created and the
				// substitution is reported.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idString);
				}

				// Both roles start as placeholders, because Read sets the target through
				// ReadTargetRolePlayer; the source role is left to the serializer of the element
				// that contains this one.
				return new VariableHasSourceUsages(partition,
					new RoleAssignment[] {
						RoleAssignment.CreatePlaceholderRoleAssignment(VariableHasSourceUsages.VariableDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(VariableHasSourceUsages.VariableUsagesDomainRoleId),
					},
					new PropertyAssignment[] {
						new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
					}
				);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			return null;
		}
		/// <summary>
		/// ConstructDerivedClassesLookupTable.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(VariableHasSourceUsages.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDerivedClasses)
				{
					if (domainClassInfo.ImplementationClass.IsAbstract)
						continue;

					DomainClassXmlSerializer derived = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (derived != null)
					{
						string xmlTagName = derived.XmlTagName;
						if (!string.IsNullOrEmpty(xmlTagName))
						{
							derivedClasses.Add(xmlTagName, domainClassInfo);
						}
					}
				}
			}
		}
			#endregion
		#endregion
		#region Monikerization
			#region Monikerization of LinkElement
		/// <summary>
		/// Attempts to create a Moniker object from an XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader pointing to the moniker to create.</param>
		/// <param name="sourceRolePlayer">ModelElement referencing relationship moniker.</param>
		/// <param name="relDomainClassId">The relationship DomainClass id.</param>
		/// <param name="partition">The partition in which the object should be created.</param>
		/// <returns>Moniker if anything was created, null otherwise.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader,
			ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			if (serializationContext.Result.Failed)
			{
				return moniker;	//serialization error occurred elsewhere
			}

			if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// A tag that exactly matches this class's moniker tag is handled directly; any
				// other tag is looked up among descendants.
				if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					//Construct cache
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClassInfo = null;
					if (derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						// The serializer found here must be a VariableHasSourceUsagesSerializer;
						// any other type would give null and fail on the next call.
						VariableHasSourceUsagesSerializer derivedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as VariableHasSourceUsagesSerializer;
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		/// <summary>
		/// Create an instance of <see cref="VariableHasSourceUsages"/>
		/// <para/>
		/// Load an element from an XmlReader and create a moniker from it in the specified partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader pointing to the moniker to create.</param>
		/// <param name="sourceRolePlayer">ModelElement referencing relationship moniker.</param>
		/// <param name="relDomainClassId">The relationship DomainClass id.</param>
		/// <param name="partition">The partition in which the object should be created.</param>
		/// <returns>Moniker if anything was created, null otherwise.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader,
			ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				//Roundtrip Guid to account for missing dashes
				Guid id = new Guid(monikerString);
				monikerString = id.ToString("D", CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(monikerString, relDomainClassId, VariableHasSourceUsages.DomainClassId, partition.Store), partition.Store);

				moniker.Location = serializationContext.Location; //most likely referenced model file
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber; //Approximation: the relationship moniker location
					moniker.Column = lineInfo.LinePosition; //Approximation: the relationship moniker location
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
				return null;
			}
		}
		/// <summary>
		/// ConstructDerivedClassMonikersLookupTable.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Abstract descendants are kept here as well, because a moniker only references a link
			// and never creates one.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(VariableHasSourceUsages.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDerivedClasses)
				{
					DomainClassXmlSerializer derived = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (derived != null)
					{
						string monikertTagName = derived.MonikerTagName;
						if (!string.IsNullOrEmpty(monikertTagName))
						{
							derivedClassMonikers.Add(monikertTagName, domainClassInfo);
						}
					}
				}
			}
		}
		/// <summary>
		/// DomainRelationship MonikerTagName.
		/// </summary>
		public override String MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "variableHasSourceUsagesMoniker";
			}
		}
		/// <summary>
		/// DomainRelationship MonikerAttributeName.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		/// <summary>
		/// Serializes a <typeparamref name="VariableHasSourceUsagesMoniker"/> which will be read back by TryCreateMonikerInstance.
		/// </summary>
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
			// The value written is the link's Id in "D" form, which CreateMonikerInstance reads
			// back and normalizes the same way, so the reference resolves on load.
			string monikerString = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			// The attribute is named by MonikerAttributeName, here "Id", and must match the name
			// CreateMonikerInstance reads.
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}
			#endregion
		#endregion
		#region Write (used by M2TTemplate) - will not be supported
		/// <summary>
		/// Serializes an element from a ModelElement via an XML stream.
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

			// If we're an root element (unembedded), write our namespace attributes
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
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
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4)); //Major, Minor, Build, Revision
			}

			// The Id is written before the other attributes and child elements so that
			// CreateInstance can read it from the start tag.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);


			#region Serialize Extensions
			//Notes: <extensions> tags have to exist in the ROOT element
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			#endregion


			// The target element is written nested inside the link, which is the layout
			// ReadTargetRolePlayer expects as the first child. A link with no target role player
			// would fail here.
			ModelElement targetRolePlayer = (element as VariableHasSourceUsages).VariableUsages;
			DomainClassInfo targetInfo = targetRolePlayer.GetDomainClass();

			serializationContext.Directory.GetSerializer(targetInfo.Id).Write(serializationContext, targetRolePlayer, writer);

			if (!serializationContext.Result.Failed)
			{
				// Extra elements are written after the target, which is the same order Read uses
				// when it calls ReadElements.
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}
		#endregion
		#region Miscellaneous methods
		/// <summary>
		/// Calculates a name-based based qualifier for element that can be monikerized. For now this must return a globally unique id. Specify
		/// <see cref="UsesFullForm"/> = False if element can be written in abbreviated moniker form. E.g. Diagram Views.
		/// </summary>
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

			return (element as VariableHasSourceUsages).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// GetMonikerQualifier.
		/// </summary>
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
			return string.Empty;
		}
		/// <summary>
		/// The Id is always written out.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// This relationship class uses the full typed form.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				return true;
			}
		}
		#endregion
	}
}
