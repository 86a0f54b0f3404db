namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	using System.Xml;

	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Validation;


	/// <summary>
	/// Serializes instances of <see cref="NetworkHasFunctionBlockBases"/> and its descendants.
	/// </summary>
	/// <remarks>
	/// An XML serializer defines how elements are read from and written to an XML representation
	/// of the model.
	/// </remarks>
	public class NetworkHasFunctionBlockBasesSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Lookup table that maps tag names to concrete derived domain classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table that maps moniker tag names to derived domain classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructs a <see cref="NetworkHasFunctionBlockBasesSerializer"/>.
		/// </summary>
		public NetworkHasFunctionBlockBasesSerializer()
			: base()
		{
		}

		/// <summary>
		/// Resets state of the serializer.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the tables makes the next lookup rebuild them from the domain data
			// directory in use at that time.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		/// <summary>
		/// Tag name of the XML element that represents type NetworkHasFunctionBlockBases in the XML representation
		/// of the model.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "networkHasFunctionBlockBases";
			}
		}

		/// <summary>
		/// Tag name of the XML element that represents type NetworkHasFunctionBlockBasesMoniker in the XML representation of the model.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "networkHasFunctionBlockBasesMoniker";
			}
		}

		/// <summary>
		/// Tag name of the attribute that stores moniker in the XML representation of the model.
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
		/// Constructs an instance of <see cref="NetworkHasFunctionBlockBases"/> from a XML representation
		/// of the model.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of derived type whose base type is <see cref="NetworkHasFunctionBlockBases"/>. In most cases you can
		/// ignore this argument and just construct an instance of <see cref="NetworkHasFunctionBlockBases"/> but if you need to inject a
		/// a specific instance or derived type of <see cref="NetworkHasFunctionBlockBases"/> then you can either use that instance or modify its state</param>
		/// <param name="reader"> The <see cref="XmlReader"/> to read from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Validate arguments.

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

			#endregion

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// If reading the attributes already failed, the nested content is not parsed. The
			// element is still skipped as a whole at the end.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);

					// Extensions are read before the role player, so they have to come first among
					// the children on disk.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					// The function block must be the first nested element after any extensions.
					// Read consumes it before the loop below, and Write emits it in that same
					// place.
					this.ReadTargetRolePlayer(serializationContext, element, reader);
					// Any element left after ReadElements returns is unknown to this link. It is
					// reported and skipped, so one stray child does not stop the rest from
					// loading.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// Reporting alone does not move the reader; the Skip below is what
							// keeps this loop from repeating on the same element.
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// A self-closing link element has no nested function block, so the link has no
					// target and is reported as dangling.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NetworkHasFunctionBlockBases");
				}
			}
			// Runs on every path, success or failure, so the reader always ends past this link's
			// element and the caller's loop resumes at the next sibling. Without it, a failed read
			// would leave the reader inside the element.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the target role player.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element whose serializer should read the target role player.</param>
		/// <param name="reader">Reader to read from.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Validate arguments.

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

			#endregion

			ModelElement rolePlayer = null;

			// The FunctionBlockBase serializer also recognises tags of derived block types, so any
			// concrete block kind can sit here.
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(FunctionBlockBase.DomainClassId);

			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Returns null when the current tag is not a block type. In that case the element
				// is reported and skipped, and the next sibling is tried.
				rolePlayer = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (rolePlayer != null)
				{
					// Fills the placeholder role that CreateInstance left for the function block.
					DomainRoleInfo.SetRolePlayer(
						 element as ElementLink,
						 NetworkHasFunctionBlockBases.FunctionBlockBaseDomainRoleId,
						 rolePlayer);
					// The block's own concrete serializer reads its content. A derived block type
					// then reads its own properties, not only the base ones.
					serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id).Read(serializationContext, rolePlayer, reader);

					// We must read exactly one element, so break here
					break;
				}

				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}

			// Also reached when the loop ends at EOF, at an end tag or on a failed context before
			// any block was found.
			if (rolePlayer == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NetworkHasFunctionBlockBases");
			}
		}

		/// <summary>
		/// Reads properties of <see cref="NetworkHasFunctionBlockBases"/> serialized as attributes of an XML element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of derived type whose base type is <see cref="NetworkHasFunctionBlockBases"/>. In most cases you can
		/// ignore this argument but if you need to inject a a specific instance or derived type of <see cref="NetworkHasFunctionBlockBases"/>
		/// then you can either modify its state or use the instance</param>
		/// <param name="reader">Reader to read from.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Reads elements of <see cref="NetworkHasFunctionBlockBases"/> serialized as nested XML elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of derived type whose base type is <see cref="NetworkHasFunctionBlockBases"/>. In most cases you can
		/// ignore this argument but if you need to inject a a specific instance or derived type of <see cref="NetworkHasFunctionBlockBases"/>
		/// then you can either modify its state or use the instance.</param>
		/// <param name="reader">Reader to read from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Attempts to create an instance of a specific type of <see cref="NetworkHasFunctionBlockBases"/> in a model.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader to read XML element from.</param>
		/// <param name="partition">Partition where instance of <see cref="NetworkHasFunctionBlockBases"/> should be created.</param>
		/// <returns>Instance of <see cref="NetworkHasFunctionBlockBases"/> if the specific type of <see cref="NetworkHasFunctionBlockBases"/> can be created,
		/// <b>null</b> otherwise.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Validate arguments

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
			#endregion
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);

		}

		/// <summary>
		/// Attempts to create an instance of a specific type of <see cref="NetworkHasFunctionBlockBases"/> in a model.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader to read XML element from.</param>
		/// <param name="partition">Partition where instance of <see cref="NetworkHasFunctionBlockBases"/> should be created.</param>
		/// <returns>Instance of <see cref="NetworkHasFunctionBlockBases"/> if the specific type of <see cref="NetworkHasFunctionBlockBases"/> can be created,
		/// <b>null</b> otherwise.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Validate arguments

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
			#endregion

			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		/// <summary>
		/// Common code for TryCreateInstance and TryCreateDerivedInstance
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader to read XML element from.</param>
		/// <param name="partition">Partition where instance of <see cref="NetworkHasFunctionBlockBases"/> should be created.</param>
		/// <param name="derivedTypesOnly">Should this method create only derived classes of the current class</param>
		/// <returns>Instance of <see cref="NetworkHasFunctionBlockBases"/> if the specific type of <see cref="NetworkHasFunctionBlockBases"/> can be created,
		/// <b>null</b> otherwise.</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement newInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				// TryCreateDerivedInstance sets derivedTypesOnly, so its own tag is accepted only
				// through TryCreateInstance. Tags compare with the current culture.
				if (!derivedTypesOnly && string.Compare(elementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newInstance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built lazily on first use and kept until Reset.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo runtimeTypeInfo = null;
					// An unknown tag leaves newInstance null, and the caller treats that as "not
					// this type".
					if (this.derivedClasses.TryGetValue(elementName, out runtimeTypeInfo) && runtimeTypeInfo != null)
					{
						// The derived type's serializer creates the instance, so the created link
						// has the concrete derived class.
						newInstance = (serializationContext.Directory.GetSerializer(runtimeTypeInfo.Id) as NetworkHasFunctionBlockBasesSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newInstance;
		}

		/// <summary>
		/// Creates an instance of <see cref="NetworkHasFunctionBlockBases"/> in a model.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader to read XML element from.</param>
		/// <param name="partition">Partition where instance of <see cref="NetworkHasFunctionBlockBases"/> should be created.</param>
		/// <returns>Instance of <see cref="NetworkHasFunctionBlockBases"/> .</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idStr = reader.GetAttribute("Id");

			try
			{
				Guid id;
				// A missing Id does not reject the element. A fresh Guid is used and the
				// substitution is reported, so the element still loads but gets a new identity on
				// each load.
				if (string.IsNullOrEmpty(idStr))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Guid parsing throws FormatException or OverflowException on bad text. Both
					// are caught below and reported as an invalid Id.
					id = new Guid(idStr);
				}
				// Both role players start as placeholders. ReadTargetRolePlayer fills the function
				// block side, so the link is incomplete until then.
				return new NetworkHasFunctionBlockBases(
								partition,
								new RoleAssignment[] {
									RoleAssignment.CreatePlaceholderRoleAssignment(NetworkHasFunctionBlockBases.NetworkDomainRoleId),
									RoleAssignment.CreatePlaceholderRoleAssignment(NetworkHasFunctionBlockBases.FunctionBlockBaseDomainRoleId)
								},
								new PropertyAssignment[] {
									new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
								}
							);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
			}

			// Reached only after an invalid Id has been reported; callers get null and no link is
			// created.
			return null;
		}
        /// <summary>
        /// Constructs a lookup table that maps tag names to runtime meta types that are derived from NetworkHasFunctionBlockBases 
        /// and are concrete classes.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="domainDataDirectory">Directory that should be asked for meta types.</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Tag lookup uses the same current-culture comparison as the tag check in
            // InternalTryCreateInstance.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> allDomainClasses
                = domainDataDirectory.GetDomainClass(NetworkHasFunctionBlockBases.DomainClassId).AllDescendants;
            if (allDomainClasses != null)
            {
                foreach (DomainClassInfo runtimeType in allDomainClasses)
                {
                    // Abstract descendants are left out of this table because they cannot be
                    // instantiated from a tag.
                    if (!runtimeType.ImplementationClass.IsAbstract)
                    {
                        // The element defines a concrete class.
                        DomainClassXmlSerializer derivedElementSerializer
                            = serializationContext.Directory.GetSerializer(runtimeType.Id);

                        if (derivedElementSerializer != null)
                        {
                            string derivedElementTag = derivedElementSerializer.XmlTagName;
                            // Serializers with no tag name are not reachable by tag and are not
                            // added.
                            if (!string.IsNullOrEmpty(derivedElementTag))
                            {
                                // Dictionary.Add throws if two concrete descendants report the
                                // same tag name.
                                this.derivedClasses.Add(derivedElementTag, runtimeType);
                            }
                        }
                    }
                }
            }
        }

	/// <summary>
	/// Attempts to create an instance of a specific type of <see cref="NetworkHasFunctionBlockBases"/> in a model.
	/// </summary>
	/// <param name="serializationContext">Serialization context.</param> 
	/// <param name="reader">Reader to read XML element from.</param>
	/// <param name="sourceRolePlayer">Source role player of element's moniker.</param>
	/// <param name="relDomainClassId">Id of the relationship that owns <see cref="NetworkHasFunctionBlockBases"/> instance.</param>
	/// <param name="partition">Partition where instance of <see cref="NetworkHasFunctionBlockBases"/> should be created.</param>
	/// <returns>Instance of <see cref="NetworkHasFunctionBlockBases"/> if the specific type of <see cref="NetworkHasFunctionBlockBases"/> can be created, 
	/// <b>null</b> otherwise.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Validate arguments.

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
			#endregion
			Moniker newInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				// The plain moniker tag creates a moniker for this class. Other tags go through
				// the table of derived moniker tags.
				if (string.Compare(elementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built lazily like the element table and cleared by Reset.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo runtimeTypeInfo = null;
					// Unlike the element table, this one includes abstract descendants, because a
					// moniker only names an element and does not instantiate it.
					if (this.derivedClassMonikers.TryGetValue(elementName, out runtimeTypeInfo) && runtimeTypeInfo != null)
					{
						// The derived serializer builds the moniker, so each type keeps its own
						// moniker format.
						newInstance = (serializationContext.Directory.GetSerializer(runtimeTypeInfo.Id) as NetworkHasFunctionBlockBasesSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newInstance;
		}

		/// <summary>
		/// Tries to create an instance of <see cref="NetworkHasFunctionBlockBases"/> in a model.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader to read XML element from.</param>
		/// <param name="sourceRolePlayer">Source role player of element's moniker.</param>
		/// <param name="relDomainClassId">Id of the relationship that owns <see cref="NetworkHasFunctionBlockBases"/> instance.</param>
		/// <param name="partition">Partition where instance of <see cref="NetworkHasFunctionBlockBases"/> should be created.</param>
		/// <returns>Instance of <see cref="NetworkHasFunctionBlockBases"/> .</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is read through the helper rather than straight from the reader, with
			// the source role player as context.
			string monikerStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);

			// An empty or absent Id cannot name anything, so it is reported and no moniker is
			// produced.
			if (string.IsNullOrEmpty(monikerStr))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{

				// Parsing to a Guid and back makes equal ids written in different text forms, such
				// as with or without braces, match.
				Guid functionBlockBaseId = new Guid(monikerStr);
				// The "D" form is 32 hex digits in 8-4-4-4-12 groups with hyphens. It matches what
				// CalculateQualifiedName writes, so the moniker key can resolve to the element.
				monikerStr = functionBlockBaseId.ToString("D", CultureInfo.CurrentCulture);
				// The key pairs the id with the owning relationship and this link class, so the
				// same id under different relationships gives different keys.
				Moniker moniker = new Moniker(new MonikerKey(monikerStr, relDomainClassId,
															NetworkHasFunctionBlockBases.DomainClassId, partition.Store), partition.Store);
				// Location, line and column let a moniker that never resolves be reported at its
				// place in the file.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}

				return moniker;

			}

			catch (FormatException)
			{
				// monikerStr still holds the original attribute text here, because reassigning it
				// happens only after a successful parse.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerStr);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerStr);
			}
			return null;

		}

        /// <summary>
        /// Constructs a lookup table that maps tag names to runtime meta types that are derived from NetworkHasFunctionBlockBases.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="domainDataDirectory">Directory that should be asked for meta types.</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> allDomainClasses
                = domainDataDirectory.GetDomainClass(NetworkHasFunctionBlockBases.DomainClassId).AllDescendants;
            if (allDomainClasses != null)
            {
                foreach (DomainClassInfo runtimeType in allDomainClasses)
                {
                    DomainClassXmlSerializer derivedElementSerializer
                        = serializationContext.Directory.GetSerializer(runtimeType.Id);

                    if (derivedElementSerializer != null)
                    {
                        string derivedElementTag = derivedElementSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(derivedElementTag))
                        {
                            this.derivedClassMonikers.Add(derivedElementTag, runtimeType);
                        }
                    }
                }
            }
        }
	/// <summary>
	/// Writes moniker of an element <see cref="SafetyApplicationLanguage.NetworkHasFunctionBlockBases"/> as an XML representation
	/// of the model.
	/// </summary>
	/// <param name="serializationContext">Serialization context.</param>
	/// <param name="element">Element to be written as an XML element.</param>
	/// <param name="writer">Writer to use when writing the element.</param>
	/// <param name="sourceRolePlayer">Source role player of element's moniker.</param>
	/// <param name="relSerializer">Serializer of the relationship that owns <see cref="SafetyApplicationLanguage.NetworkHasFunctionBlockBases"/>.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Validate arguments.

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
			#endregion

			// The moniker text is the link's own Id, so it round-trips through
			// CreateMonikerInstance.
			string monikerQualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);

			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer,
																   this.MonikerAttributeName,
																   monikerQualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes <see cref="NetworkHasFunctionBlockBases"/> as an XML element and its descendants.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element <see cref="NetworkHasFunctionBlockBases"/> to be serialized as an XML representation
		/// of the model.</param>
		/// <param name="writer">Writer to use when writing the element.</param>
		/// <param name="rootElementSettings">Settings of the root element of the XML representation of the model.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Validate arguments.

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
			#endregion

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
                // The schema namespace is written only when root settings give one, which normally
                // means this link is the document root.
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
                writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// ToString(4) always writes four components; for example, a version of 1.2 is
				// written as 1.2.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is written in "D" form, the same form that CreateInstance parses back and
			// that monikers use.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are present, yet Read always looks
			// for them, so the read side accepts either case.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// The function block is written nested inside the link, right after the attributes and
			// extensions. This is the position ReadTargetRolePlayer expects on load.
			ModelElement targetRolePlayer = (element as NetworkHasFunctionBlockBases).FunctionBlockBase;
			// The block's concrete serializer writes it, so its derived tag name is what the
			// target lookup sees on load.
			serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).Write(serializationContext, targetRolePlayer, writer);

			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes properties of <see cref="NetworkHasFunctionBlockBases"/> as attributes of an XML element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be written as an XML element.</param>
		/// <param name="writer">Writer to use when writing the element.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Writes nested elements of <see cref="NetworkHasFunctionBlockBases"/> serialized as XML elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be written as an XML element.</param>
		/// <param name="writer">Writer to use when writing the element.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Provides qualified name of the specified element.
		/// </summary>
		/// <param name="directory">Directory that contains serializers.</param>
		/// <param name="element">Element whose qualified name should be obtained.</param>
		/// <returns>Qualified name of the element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Validate arguments.

			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion

			// The qualified name is the link Id in "D" form; for example, an id prints as 36
			// characters with four hyphens.
			return (element as NetworkHasFunctionBlockBases).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Provides qualified name of an element that matches the specified moniker.
		/// </summary>
		/// <param name="directory">Directory that contains serializers.</param>
		/// <param name="element">Element whose qualified name is used to construct a moniker.</param>
		/// <returns>Moniker's qualifier of an element.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Validate arguments.

			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			#endregion

			// Link Ids are globally unique, so monikers need no qualifier.
			return String.Empty;
		}

		/// <summary>
		/// Indicates whether elements have ids.
		/// </summary>
		/// <returns><c>true</c>.</returns>
		public override bool SerializesId
		{
			get
			{
				// Every link element carries an Id attribute, which monikers resolve against.
				return true;
			}
		}

		/// <summary>
		/// Indicates whwther elements use the fully named form.
		/// </summary>
		/// <returns><c>true</c>.</returns>
		public override bool UsesFullForm
		{
			get
			{
                // Links are written as full elements with their nested role player and not in a
                // shortened form; Read relies on this.
                return true;
			}
		}
	}
}
