namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Namespaces

	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics;
	using System.Globalization;
	using Microsoft.VisualStudio.Modeling;
	using System.Xml;
	#endregion
	/// <summary>
	/// Xml serialization code for GroupPortUsage
	/// </summary>
	public class GroupPortUsageSerializer : VariableUsageSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// GroupPortUsage serializer constructor
		/// </summary>
		public GroupPortUsageSerializer() : base()
		{
			// Nothing
		}
		#endregion // Constructor

		#region Read
		/// <summary>
		/// Reset this serializer
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// The tag lookup tables depend on the serializer directory and the domain data.
			// Clearing them makes the next load rebuild them.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		/// <summary>
		/// Gets the Xml tag name for this element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "groupPortUsage";
			}
		}
		/// <summary>
		/// Gets the Xml tag name used to serialize instances of this element as monikers.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "groupPortUsageMoniker";
			}
		}
		/// <summary>
		/// Gets the name of the property that contains the moniker of the element.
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
		/// Read an XmlElement into the passed ModelElement.
		/// </summary>
		/// <param name="serializationContext">SerializationContext used for the operation.</param>
		/// <param name="element">ModelElement to read the file into.</param>
		/// <param name="reader">Stream to read the file from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			// Read the properties that are serialized as XmlAttributes.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				// An empty element has no children. Skipping to the first child would instead move
				// into the next sibling.
				if (!reader.IsEmptyElement)
				{
					// Move past the attributes on this node to
					// start reading the children
					SerializationUtilities.SkipToFirstChild(reader);
					
					// Check if this element has extensions serialized as child elements
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// Each pass must consume at least one element. ReadElements consumes what it
					// knows, and any element it leaves gets reported and skipped, so the loop
					// cannot stall on an unknown child.
					while (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
					{
						// Read xml elements serialized as child elements.
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
						{
							// Unexpected Element
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Move past the closing element on this node.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read an XmlElement into the passed ModelElement.
		/// </summary>
		/// <param name="serializationContext">SerializationContext used for the operation.</param>
		/// <param name="element">ModelElement to read the file into.</param>
		/// <param name="reader">Stream to read the file from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			GroupPortUsage instance = element as GroupPortUsage;
			// Base class children are read first. The alias-port child is handled only if the
			// reader still sits on an element afterwards, so the order of child elements in the
			// file matters.
			if (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
			{
				ReadChildElements(serializationContext, instance, reader);
			}
		}
		
		private static void ReadChildElements(SerializationContext serializationContext, GroupPortUsage element, XmlReader reader)
		{
			// The wrapper name is matched case-sensitively with the current culture. Any other tag
			// is left for Read to report as unexpected.
			if (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType && String.Compare(reader.LocalName, "twinSAFEGroupAliasPort", StringComparison.CurrentCulture) == 0)
			{
				if (reader.IsEmptyElement)
				{
					// Skip empty element.
					SerializationUtilities.Skip(reader);
				}
				else
				{
					// Move past the TwinSAFEGroupPortUsageReferencesTwinSAFEGroupAliasPort element
					SerializationUtilities.SkipToFirstChild(reader);
					ReadGroupPortUsageReferencesTwinSAFEGroupAliasPortInstance(serializationContext, element, reader);
					// Move past the TwinSAFEGroupPortUsageReferencesTwinSAFEGroupAliasPort closing element
					SerializationUtilities.Skip(reader);
				}
			}
		}
		/// <summary>
		/// Reads the alias-port link nested under the "twinSAFEGroupAliasPort" wrapper. At most one
		/// link is kept: if the usage already has one, the whole content is skipped. The first
		/// child that yields a link ends the loop, and any later siblings are left for the caller's
		/// closing skip.
		/// </summary>
		private static void ReadGroupPortUsageReferencesTwinSAFEGroupAliasPortInstance(SerializationContext serializationContext, GroupPortUsage element, XmlReader reader)
		{
			// A usage holds at most one link to an alias port, so a second wrapper, or content
			// read after a link exists, is skipped rather than adding a duplicate link.
			if (0 < DomainRoleInfo.GetElementLinks<GroupPortUsageReferencesTwinSAFEGroupAliasPort>(element, GroupPortUsageReferencesTwinSAFEGroupAliasPort.GroupPortUsageDomainRoleId).Count)
			{
				SerializationUtilities.Skip(reader);
				return;
			}

			while (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
			{
				// The full relationship form is tried first. Only when it does not match is the
				// child read as a bare moniker of the alias port.
				GroupPortUsageReferencesTwinSAFEGroupAliasPort instance = serializationContext.Directory.GetSerializer(GroupPortUsageReferencesTwinSAFEGroupAliasPort.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as GroupPortUsageReferencesTwinSAFEGroupAliasPort;
				if (null != instance)
				{
					// The usage role is assigned before the link serializer reads, so reads inside
					// the link can reach its source role player.
					DomainRoleInfo.SetRolePlayer(instance, GroupPortUsageReferencesTwinSAFEGroupAliasPort.GroupPortUsageDomainRoleId, element);
					// Now read more properties and elements of the serialized subobjects

					Guid serializerId = instance.GetDomainClass().Id;
					
					serializationContext.Directory.GetSerializer(serializerId).Read(serializationContext, instance, reader);
					return;
				}
				// Moniker form: the child names the alias port by id only. It is resolved later
				// through the moniker, after every element in the file has been created.
				Moniker createdMoniker = serializationContext.Directory.GetSerializer(FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase.DomainClassId).TryCreateMonikerInstance(serializationContext, reader, element, FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort.DomainClassId, element.Partition);
				if (null != createdMoniker)
				{
					// A bare moniker is still accepted, but a message is logged because the full
					// relationship form is the expected one.
					ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(
						serializationContext, reader, typeof(GroupPortUsageReferencesTwinSAFEGroupAliasPort));
					instance = new GroupPortUsageReferencesTwinSAFEGroupAliasPort(
						element.Partition,
						new RoleAssignment(GroupPortUsageReferencesTwinSAFEGroupAliasPort.GroupPortUsageDomainRoleId, element),
						new RoleAssignment(GroupPortUsageReferencesTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId, createdMoniker));
					// The moniker element has no content to read, so it is skipped here to leave
					// the reader after it.
					SerializationUtilities.Skip(reader);
					return;
				}
				// Move past the closing element on the instance.
				SerializationUtilities.Skip(reader);
				// If we got this far, we may have another instance.
			}
		}
		/// <summary>
		/// Deserializes this elements into an actual element instance.
		/// </summary>
		/// <param name="serializationContext">SerializationContext used for this operation.</param>
		/// <param name="reader">XmlReader positioned at the root of a file.</param>
		/// <param name="partition">The partition that the element will be added to on successful serialization.</param>
		/// <returns>A new element instance. If serializationContext.Result indicates failure, the value returned is undefined.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
	
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}
			ModelElement createdInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
			{
				String tagName = reader.LocalName;
				// An exact tag match creates a GroupPortUsage. Any other tag is looked up among
				// concrete derived classes, and an unknown tag returns null without an error.
				if (0 == String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture))
				{
					createdInstance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built lazily on first use and kept until Reset clears
					// it, so a new table is built for the next load.
					if (null == derivedClasses)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass;
					if (derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// The derived serializer is assumed to be a GroupPortUsageSerializer. If
						// it is not, the cast yields null and the call throws.
						createdInstance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as GroupPortUsageSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return createdInstance;
		}

		[SuppressMessage("Microsoft.Security", "CA1305", Justification = "This code will be compiled for specific language Visualization.")]
		/// <summary>
		/// Create an instance of this element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext used for this operation.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="partition">The partition that the element will be added to on successful serialization.</param>
		/// <returns>The instance.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806: IgnoreErrorCodesForUnusedVariables", MessageId = "idAttr", Justification = "This variable is used in all codepaths at this time.")]
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			String idAttr = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id is replaced by a fresh Guid so loading can go on. A
				// message is still logged, because references that pointed at the old id cannot
				// resolve to it.
				if (string.IsNullOrEmpty(idAttr))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The text must parse as a Guid. A bad value is reported through the catches
					// below and null is returned, so no element is created.
					id = new Guid(idAttr);
				}
				return new GroupPortUsage(partition
					,new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttr);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttr);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttr);
			}
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(GroupPortUsage.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					// Abstract descendants cannot be instantiated, so their tags are left out of
					// the table. The moniker table keeps them, since a moniker may point to any
					// subtype.
					if (!descendant.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Add throws on duplicates, so two descendants whose serializers
								// share a tag name would stop the table from being built.
								derivedClasses.Add(tagName, descendant);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Read an XmlElement into a Moniker
		/// </summary>
		/// <param name="serializationContext">SerializationContext used for the operation.</param>
		/// <param name="reader">Stream to read the file from.</param>
		/// <param name="sourceRolePlayer">ModelElement to assign as the role player on the relationship, if available.</param>
		/// <param name="relDomainClassId">Relationship domain class id to create a Moniker for.</param>
		/// <param name="partition">The partition that the element will be added to on successful serialization.</param>
		/// <returns>A new moniker instance. If serializationContext.Result indicates failure, the value returned is undefined.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}
			Moniker createdInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && XmlNodeType.Element == reader.NodeType)
			{
				String tagName = reader.LocalName;
				if (0 == String.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture))
				{
					createdInstance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (null == derivedClassMonikers)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass;
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						createdInstance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as GroupPortUsageSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return createdInstance;
		}

		[SuppressMessage("Microsoft.Security", "CA1305", Justification = "This code will be compiled for specific language Visualization.")]
		/// <summary>
		/// Create a Moniker for this element type from a serialized element
		/// </summary>
		/// <param name="serializationContext">SerializationContext used for this operation.</param>
		/// <param name="reader">Stream to read the file from.</param>
		/// <param name="sourceRolePlayer">ModelElement to assign as the role player on the relationship, if available.</param>
		/// <param name="relDomainClassId">Relationship domain class id to create a Moniker for.</param>
		/// <param name="partition">The partition that the element will be added to on successful serialization.</param>
		/// <returns>The moniker instance.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806: IgnoreErrorCodesForUnusedVariables", MessageId = "idStr", Justification = "This variable is used in all codepaths at this time.")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806: IgnoreErrorCodesForUnusedVariables", MessageId = "relDomainClassId", Justification = "This variable is used in all codepaths at this time.")]
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// An empty or missing id is reported and yields null rather than a moniker with no
			// key.
			String idStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(idStr))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker( serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid guid = new Guid(idStr);
				// The id is written back in "D" form, for example 8-4-4-4-12 hex digits with
				// hyphens, so the key matches what CalculateQualifiedName writes whatever brace or
				// hyphen style was in the file.
				idStr = guid.ToString("D", CultureInfo.CurrentCulture);
				Moniker createdInstance = new Moniker(new MonikerKey(idStr, relDomainClassId, FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsage.DomainClassId, partition.Store), partition.Store);
				// The file location and line numbers are kept so that an unresolved moniker can be
				// reported at its source position.
				createdInstance.Location = serializationContext.Location;
				IXmlLineInfo p = reader as IXmlLineInfo;
				if(p != null)
				{
					createdInstance.Line = p.LineNumber;
					createdInstance.Column = p.LinePosition;
				}
				return createdInstance;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue( serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idStr);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue( serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idStr);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(GroupPortUsage.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							derivedClassMonikers.Add(tagName, descendant);
						}
					}
				}
			}
		}
		#endregion // Read
		#region Write

		/// <summary>
		/// Serializes a Moniker reference as a xml element
		/// </summary>
		/// <param name="serializationContext">SerializationContext used for the operation.</param>
		/// <param name="element">Model element to use to generate a moniker.</param>
		/// <param name="writer">Stream to write the file to.</param>
		/// <param name="sourceRolePlayer">ModelElement to assign as the role player on the relationship, if available.</param>
		/// <param name="relSerializer">The relationship serializer we're invoking inside.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (null == relSerializer)
			{
				throw new ArgumentNullException("relSerializer");
			}
			// The moniker holds only the element's Guid in "D" form. GetMonikerQualifier returns
			// empty, so no qualifier is added.
			String str = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, str);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the passed element instance into the passed XmlWriter.
		/// </summary>
		/// <param name="serializationContext">SerializationContext used for the operation.</param>
		/// <param name="element">Model element to serialize.</param>
		/// <param name="writer">Stream to write the file to.</param>
		/// <param name="rootElementSettings">Optional settings used when this element is determined as a root element. May be null.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}
			// Only a root element carries the schema namespace declarations. Nested elements
			// inherit the namespace from the enclosing document.
			if (null != rootElementSettings && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if(rootElementSettings != null && null != rootElementSettings.Version)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Id is always written so that monikers elsewhere in the file can resolve to this
			// element on load.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Write element properties.
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Check to see if we have any extensions that should go as child elements
            if (rootElementSettings != null && !serializationContext.Result.Failed)
            {
               SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }

			if (!serializationContext.Result.Failed)
			{
				// Write any child elements properties.
				// WriteElements isn't guaranteed to write elements so we still need to close the node.
				WriteElements(serializationContext, element, writer);
			}

			// Close this node.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the passed element instance into the passed XmlWriter.
		/// </summary>
		/// <param name="serializationContext">SerializationContext used for the operation.</param>
		/// <param name="element">Model element to serialize.</param>
		/// <param name="writer">Stream to write the file to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			GroupPortUsage instance = element as GroupPortUsage;
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, instance, writer);
			}
		}
		
		private static void WriteChildElements(SerializationContext serializationContext, GroupPortUsage element, XmlWriter writer)
		{
			GroupPortUsageReferencesTwinSAFEGroupAliasPort source = GroupPortUsageReferencesTwinSAFEGroupAliasPort.GetLinkToTwinSAFEGroupAliasPort(element);
			if (!serializationContext.Result.Failed && null != source)
			{
				// The wrapper name must match the one ReadChildElements looks for, or the link is
				// lost on reload. The link is written in full form, not as a moniker.
				writer.WriteStartElement("twinSAFEGroupAliasPort");
				serializationContext.Directory.GetSerializer(source.GetDomainClass().Id).Write(serializationContext, source, writer);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Used to access ID on the root element.
		/// </summary>
		/// <param name="directory">Directory used for the operation</param>
		/// <param name="element">Element to serialize</param>
		/// <returns>String</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			// Throws NullReferenceException if element is not a GroupPortUsage.
			return (element as GroupPortUsage).Id.ToString("D", CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// Returns an empty string because the moniker attribute serializes qualified values.
		/// </summary>
		/// <param name="directory">Directory used for the operation</param>
		/// <param name="element">Model element to serialize.</param>
		/// <returns>Empty string</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			return string.Empty;
		}

		#endregion // Write
	}
}
