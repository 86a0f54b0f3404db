namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using Microsoft.VisualStudio.Modeling;
	
	/// <summary>
	/// DomainRelationship XML Serializer class for FunctionBlockPortHasPortMappings.
	/// </summary>
	public class FunctionBlockPortHasPortMappingsSerializer : DomainRelationshipXmlSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
	
		#region Constructor, Reset
	
		/// <summary>
		/// DomainRelationshipXmlSerializer constructor.
		/// </summary>
		public FunctionBlockPortHasPortMappingsSerializer()
			: base()
		{
		}
	
		/// <summary>
		/// Reset the serializer.
		/// </summary>
		public override void Reset()
		{
			// Dropping both cached tables makes the next read rebuild them from the current
			// directory.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#endregion
		#region Xml element names
	
		/// <summary>
		/// Name of the Xml element representing the DomainRelationship.
		/// </summary>
		public override String XmlTagName
		{
			[DebuggerStepThrough]
			get { return "functionBlockPortHasPortMappings"; }
		}
	
		/// <summary>
		/// Name of the Xml element representing the DomainRelationship moniker.
		/// </summary>
		public override String MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "functionBlockPortHasPortMappingsMoniker"; }
		}
	
		#endregion
		#region Xml attribute names
	
		/// <summary>
		/// Name of the Xml attribute representing the DomainRelationship moniker.
		/// </summary>
		public override String MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}
	
		#endregion
		#region Read
	
		#region Read DomainRelationship
		/// <summary>
		/// Deserializes the Xml representing a DomainRelationship into an in-memory DomainRelationship instance.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">element to be deserialized</param>
		/// <param name="reader">xml reader</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// The target role player has to be the first child after any extensions,
					// because it is read before ReadElements. A foreign element placed ahead of it
					// is reported and skipped by ReadTargetRolePlayer.
					ReadTargetRolePlayer(serializationContext, element, reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element has no nested role player to attach, so the link is
					// reported as dangling instead of being read.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FunctionBlockPortHasPortMappings");
				}
			}
			// The reader always moves past this relationship element, whether or not reading
			// succeeded, so the caller carries on at the next sibling.
			SerializationUtilities.Skip(reader);
		}
		#endregion
		#region Read target role player
		/// <summary>
		/// Reads the XML to construct the target role player.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">ModelElement instance corresponding to parent XML element</param>
		/// <param name="reader">xml reader</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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
			ModelElement rolePlayer = null; DomainClassXmlSerializer rolePlayerSerializer = serializationContext.Directory.GetSerializer(PortMappingBase.DomainClassId);
			// Children that no PortMappingBase serializer can create are reported and skipped one
			// by one. The loop stops at the first child that yields an instance, so a link takes
			// only one role player.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				rolePlayer = rolePlayerSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (rolePlayer != null)
				{
					// The link was created with placeholder role assignments. This fills the
					// PortMapping role with the element just built from the nested XML, and only
					// then is that element's own content read.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, FunctionBlockPortHasPortMappings.PortMappingDomainRoleId, rolePlayer);
					serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id).Read(serializationContext, rolePlayer, reader);
					break;
				}
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			// Reached when the children run out or reading fails before any role player is
			// created. The link is then reported as dangling.
			if (rolePlayer == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FunctionBlockPortHasPortMappings");
			}
		}
		#endregion
		#region Read properties
		/// <summary>
		/// Reads property values from the XML attributes. These attributes represent the no-role properties of the relationship.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">ModelElement instance corresponding to parent XML element</param>
		/// <param name="reader">xml reader</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		#endregion
		#region Read nested XML elements
	
		/// <summary>
		/// Reads property values from any nested Xml elements.
		/// These Xml elements represent properties of nested DomainClasses and the nested ModelElement instances.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">ModelElement instance corresponding to parent XML element</param>
		/// <param name="reader">xml reader</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion
		#region Create DomainRelationship instance
		/// <summary>
		/// Factory method for DomainRelationship instances.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="reader">XmlReader positioned at element to be created</param>
		/// <param name="partition">partition into which the instance should be created</param>
		/// <returns>in-memory model element instance</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
	
		/// <summary>
		/// Factory method for derived DomainRelationship instances.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="reader">XmlReader positioned at element to be created</param>
		/// <param name="partition">partition into which the instance should be created</param>
		/// <returns>in-memory model element instance</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
	
		/// <summary>
		/// Internal factory method for DomainRelationship instances.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="reader">XmlReader positioned at element to be created</param>
		/// <param name="partition">partition into which the instance should be created</param>
		/// <param name="derivedTypesOnly">Internal operations only</param>
		/// <returns>in-memory model element instance</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The link's own tag is matched only when derived types are allowed. With
				// derivedTypesOnly set, only descendant tags from the lookup table can produce an
				// instance.
				if (!derivedTypesOnly && 0 == string.Compare(localName, XmlTagName, StringComparison.CurrentCulture))
				{
					result = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The tag lookup is built on first use and cached. Reset clears it, so it is
					// rebuilt against the directory of the next serialization.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo actualClass = null;
					if (derivedClasses.TryGetValue(localName, out actualClass) && actualClass != null)
					{
						// Creation is handed to the serializer registered for the derived class,
						// so that class's own CreateInstance builds the link. The "as" cast yields
						// null if that serializer is not a
						// FunctionBlockPortHasPortMappingsSerializer.
						result = (serializationContext.Directory.GetSerializer(actualClass.Id) as FunctionBlockPortHasPortMappingsSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}
	
		/// <summary>
		/// Create a new instance and set its PropertyAssignments.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="reader">xml reader</param>
		/// <param name="partition">partition into which the instance should be created</param>
		/// <returns>ModelElement instance</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idAttr = reader.GetAttribute("Id");
			try
			{
				System.Guid id;
				// A missing Id does not stop loading: the link gets a fresh Guid and a message is
				// logged. Nothing saved earlier can refer to that new Id.
				if (string.IsNullOrEmpty(idAttr))
				{
					id = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new System.Guid(idAttr);
				}
				// Both roles start as placeholders. Only the PortMapping role is filled in this
				// serializer, by ReadTargetRolePlayer.
				FunctionBlockPortHasPortMappings newElement = new FunctionBlockPortHasPortMappings(partition,
					new RoleAssignment[] {
						RoleAssignment.CreatePlaceholderRoleAssignment(FunctionBlockPortHasPortMappings.FunctionBlockPortDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(FunctionBlockPortHasPortMappings.PortMappingDomainRoleId) },
					new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
				return newElement;
			}
			catch (System.ArgumentNullException)
			{
				// Each of these parse failures is reported against the Id attribute, and the
				// method returns null so the caller sees no instance.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttr);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttr);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttr);
			}
			return null;
		}
	
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys use the current-culture comparer, which matches the comparison against
			// XmlTagName in InternalTryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FunctionBlockPortHasPortMappings.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					// Abstract descendants are left out because they cannot be instantiated. The
					// moniker table further down keeps them, because a moniker only names a link
					// and creates none.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Add throws ArgumentException if two concrete descendants use the
								// same tag name.
								derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion
		#region Moniker methods
	
		/// <summary>
		/// Factory method for DomainRelationship Monikers.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="reader">XmlReader positioned at element to be created</param>
		/// <param name="sourceRolePlayer">The model element referenced by the moniker</param>
		/// <param name="relDomainClassId">the DomainClassId for the relationship being deserialized</param>
		/// <param name="partition">partition into which the instance should be created</param>
		/// <returns>in-memory model element instance</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (0 == string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture))
				{
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo actualClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out actualClass) && actualClass != null)
					{
						result = (serializationContext.Directory.GetSerializer(actualClass.Id) as FunctionBlockPortHasPortMappingsSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}
	
		/// <summary>
		/// Create and deserialize a DomainRelationship Moniker instance.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="reader">xml reader</param>
		/// <param name="sourceRolePlayer">The model element referenced by the moniker</param>
		/// <param name="relDomainClassId">the DomainClassId for the relationship being deserialized</param>
		/// <param name="partition">partition into which the instance should be created</param>
		/// <returns>ModelElement instance</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext,
			XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string linkIdStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(linkIdStr))
			{
				// A moniker element without an Id cannot be resolved, so it is reported and no
				// moniker is returned.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
	
			try
			{
				Guid linkId = new Guid(linkIdStr);
				// The Id is normalised to the hyphenated "D" form, so a value saved with braces or
				// with no hyphens still gives the same key. That form is the one Write and
				// CalculateQualifiedName emit.
				linkIdStr = linkId.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the link Id with both the requested relationship class and this
				// class, and the moniker is resolved against the store later.
				Moniker moniker = new Moniker(new MonikerKey(linkIdStr, relDomainClassId, FunctionBlockPortHasPortMappings.DomainClassId, partition.Store), partition.Store);
				// The file location, plus the line and column when the reader exposes them, let a
				// moniker that cannot be resolved be reported at its place in the file.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo info = reader as IXmlLineInfo;
				if (info != null)
				{
					moniker.Line = info.LineNumber;
					moniker.Column = info.LinePosition;
				}
				return moniker;
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), linkIdStr);
				return null;
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), linkIdStr);
				return null;
			}
		}
	
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the instance table, abstract descendants are included here; the same
			// duplicate-tag rule applies to Add.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FunctionBlockPortHasPortMappings.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}
		#endregion
	
		#endregion // Read
	
		#region Write
	
		#region Write DomainRelationship Moniker
		/// <summary>
		/// Serializes an in-memory DomainRelationship instance to the corresponding DomainRelationship Moniker Xml.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">element to be serialized</param>
		/// <param name="writer">xml writer</param>
		/// <param name="sourceRolePlayer">The model element referenced by the moniker. The model element playing the source role of this relationship instance</param>
		/// <param name="relSerializer">The serializer containing the relationship instance</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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
			// The moniker carries the link's own Guid, the same value written as the Id attribute
			// of the full element.
			string linkIdStr = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, linkIdStr);
			writer.WriteEndElement();
		}
		#endregion
		#region Write DomainRelationship instance
		/// <summary>
		/// Serializes an in-memory DomainRelationship instance to the serialized stream.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">element to be serialized</param>
		/// <param name="writer">xml writer</param>
		/// <param name="rootElementSettings">RootElementSettings</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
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
			// The schema namespace and the domain model namespace declarations are written only
			// when the link is written as a root element with a target namespace.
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
			    // ToString(4) writes all four version components, for example 1.0.0.0.
			    writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Always written, because SerializesId is true and CreateInstance reads this attribute
			// back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are given and nothing has failed so
			// far.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			ModelElement rolePlayer; DomainClassXmlSerializer rolePlayerSerializer;
			// The PortMapping is written nested inside the link element, before the other child
			// elements. Read depends on this order because it takes the role player first.
			rolePlayer = (element as FunctionBlockPortHasPortMappings).PortMapping;
			rolePlayerSerializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
			rolePlayerSerializer.Write(serializationContext, rolePlayer, writer);
			
			// After a failure the remaining child elements are skipped, but the end element is
			// still written so the output stays well formed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
	
		/// <summary>
		/// Writes the properties that represent attributes of the relationship. These properties represent non-role properties
		/// of the relationship. These include primitively-typed properties as well non-embedding, non-reference properties.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">the parent element corresponding to the parent XML element</param>
		/// <param name="writer">Xml writer currently positioned on parent Xml element</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
	
		/// <summary>
		/// Writes the child elements. These elements represent child properties and child elements of the relationship. These include child DomainRoles and
		/// child DomainClasses, as well as non-reference, embedding DomainPropertys. For each model element child instance, the xml serializer is queried to calculate the Id that should be serialized for the element.
		/// Then the element itself is queried to provide the xmlserializer instance that should be used to serialize the instance.
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">the parent element corresponding to the parent XML element</param>
		/// <param name="writer">Xml writer currently positioned on parent Xml element</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
	
		/// <summary>
		/// Method to calculate the value of the Id attribute that should be serialized to identify the instance for references.
		/// </summary>
		/// <param name="directory">directory</param>
		/// <param name="element">model element instance whose Id is to be serialized</param>
		/// <returns>string representing the value of the Id attribute name that should be serialized to identify the instance.</returns>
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
			// Uses the same "D" format as the Id attribute, so monikers and full elements agree.
			return (element as FunctionBlockPortHasPortMappings).Id.ToString("D", CultureInfo.CurrentCulture);
		}
	
		/// <summary>
		/// Method to calculate the value of the Id attribute that should be serialized to
		/// identify a moniker for the instance
		/// </summary>
		/// <param name="directory">directory</param>
		/// <param name="element">model element instance whose Id is to be serialized</param>
		/// <returns>string representing the value of the Id attribute</returns>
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
			// Links of this type add no qualifier to their moniker; the Guid alone identifies
			// them.
			return string.Empty;
		}
	
		/// <summary>
		/// Returns true if links of this class should be serialized with their Id.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				// Keeps the Id attribute in the output, which monikers need in order to find the
				// link.
				return true;
			}
		}
	
		/// <summary>
		/// Returns true if links of this class should be serialized in full form.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				// Links are written as full elements that embed their role player, not in short
				// form.
				return true;
			}
		}
		#endregion
	
		#endregion // Write
	}
}
