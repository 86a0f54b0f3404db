namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.CodeDom;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Xml;
	using System.Xml.Serialization;
	using Microsoft.VisualStudio.Modeling;


	/// <summary>
	/// LocalReferenceLinkSerializer is responsible for serializing LocalReferenceLink
	/// instances of the LocalReferenceLink class.
	/// </summary>
	public class LocalReferenceLinkSerializer : DomainRelationshipXmlSerializer
	{
		#region Members

		// mapping from class XmlTagName to DomainClassInfo
		private Dictionary<string, DomainClassInfo> derivedClasses;

		// mapping from class MonikerTagName to DomainClassInfo
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion Members

		#region Constructor, destructor, finalizer

		/// <summary>
		/// Constructs a LocalReferenceLinkSerializer object.
		/// </summary>
		public LocalReferenceLinkSerializer()
			: base()
		{
		}

		#endregion Constructor, destructor, finalizer

		#region Properties

		/// <summary>
		/// Gets the XML tag name associated with the domain relationship class serialized by this relationship serializer.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "localReferenceLink"; }
		}

		/// <summary>
		/// Gets the XML tag name associated with a moniker for the domain relationship class serialized by this relationship serializer.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "localReferenceLinkMoniker"; }
		}

		/// <summary>
		/// Gets the name of the attribute that is used to store the moniker for this link.	
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		#endregion Properties

		#region Methods

		#region Reset override

		/// <summary>
		/// Resets the serializer on completion of all Read Operations
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// The lookup tables are built lazily from the serializer directory in use. Clearing
			// them here forces a rebuild on the next read, so a table is never reused against a
			// different directory.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		#endregion Reset override

		#region ReadMethods

		/// <summary>
		/// Deserializes one LocalReferenceLink instance from XML.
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

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Note: read the extension point BEFORE processing target role to ensure customization is loaded before
			// serialized elements that reference it.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);

					// Extensions are read before the target role, so customizations are loaded
					// before the serialized elements that refer to them. Moving this call after
					// ReadTargetRolePlayer would break that order.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// (Read Target Role?)
					this.ReadTargetRolePlayer(serializationContext, element, reader);

					// Read nested, contained elements (if any)
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						// ReadElements is expected to consume every child it recognizes. Any
						// element still current afterwards is reported and skipped, so the loop
						// always advances and cannot spin forever.
						this.ReadElements(serializationContext, element, reader);

						// make sure the reader has advanced if we are looping a certain way
						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// we are stuck, try to read past the element
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// A self-closing link element has no target-port moniker, so the link cannot
					// be completed and is reported as dangling.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "LocalReferenceLink");
				}
			}

			// Moves the reader past the link's own end tag, which leaves it on the next sibling
			// for the caller. This runs even when the read failed.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read the TargetRolePlayer moniker from XML.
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

			Moniker targetRolePlayer = null;
			DomainClassXmlSerializer targetRolePlayerSerializer = serializationContext.Directory.GetSerializer(FunctionBlockPort.DomainClassId);
			while (!serializationContext.Result.Failed && (!reader.EOF && (reader.NodeType == XmlNodeType.Element)))
			{
				// Elements that do not resolve to a moniker are reported and skipped. Only the
				// first one that resolves is used. The source port is passed in so that a relative
				// reference can be qualified against it.
				targetRolePlayer = targetRolePlayerSerializer.TryCreateMonikerInstance(serializationContext, reader, ((LocalReferenceLink)element).SourceFunctionBlockPort, LocalReferenceLink.DomainClassId, element.Partition);
				if (targetRolePlayer != null)
				{
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, LocalReferenceLink.TargetFunctionBlockPortDomainRoleId, targetRolePlayer);
					SerializationUtilities.Skip(reader);
					// After the first target is found the loop stops, and any later elements are
					// left for the caller's ReadElements loop.
					break;
				}
				else
				{
					ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			// The link is dangling when the children run out without a resolvable target, or when
			// the context fails first.
			if (targetRolePlayer == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "LocalReferenceLink");
			}
		}

		/// <summary>
		/// Reads the properties of the LocalReferenceLink instance from its XML attributes.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Reads child elements (if any) of the LocalReferenceLink instance.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Tries to create a domain class specific element serializer associated with the domain relationship class
		/// for the <paramref name="reader"/> and <paramref name="partition"/> indicated.
		/// If successful, the method returns the result of the create instance call on that element serializer.
		/// If there is no serializer/deserializer that supports the given <paramref name="reader"/> and <paramref name="partition"/> then
		/// the return value is null (no instance is created and no exception is thrown).
		/// </summary>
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
		/// Tries to find a serializer for a domain class derived from the domain relationship associated with this serializer.
		/// This supports polymorphic instance creation for link tags by attempting to find a serializer
		/// for any descendants of the domain relationship which has the <paramref name="reader"/> tag.
		/// If found, this serializer will create an instance of the appropriate descendant type.
		/// This is generally only required if the tag is for an element that is not contained within the relationship
		/// tag in the stream. Contained elements can be obtained a simpler way through the <see cref="TryCreateInstance"/> method.
		/// </summary>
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

		/// <summary>
		/// Creates an element, if possible, that matches the name of the given <paramref name="reader"/>.
		/// If <paramref name="derivedTypesOnly"/> is <see langword="true"/>, then only derived types that
		/// appear in the model's serializer section are constructed. Otherwise, the tag name of the given
		/// <paramref name="reader"/> must match the XmlTagName of this serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context to send errors to</param>
		/// <param name="reader">Reader to read element name from.</param>
		/// <param name="partition">Partition used to look up serializer tag names.</param>
		/// <param name="derivedTypesOnly">
		/// If <see langword="true"/>, it is required that the given XML
		/// does not contain the same tag name as specified in this serializer's
		/// <see cref="DomainXmlSerializer.XmlTagName"/> property. Only derived types
		/// will be considered when creating a type from the <paramref name="reader"/>.
		/// </param>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
			if (!serializationContext.Result.Failed && (!reader.EOF && (reader.NodeType == XmlNodeType.Element)))
			{
				string localName = reader.LocalName;
				// A tag equal to this serializer's own tag creates this class directly. Any other
				// tag, and every tag in derived-only mode, is looked up among the derived classes.
				if (!derivedTypesOnly && (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0))
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						// Built once on first use and then reused until Reset clears it.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// The derived class's serializer is cast to LocalReferenceLinkSerializer,
						// which assumes that every registered descendant's serializer derives from
						// this one. If a descendant's serializer does not, the cast yields null
						// and the call throws NullReferenceException.
						element = (serializationContext.Directory.GetSerializer(derivedClass.Id) as LocalReferenceLinkSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Create an instance of LocalReferenceLink.
		/// </summary>
		/// <returns>The newly created instance.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// A missing or empty Id does not abort the load. A new Guid is generated, and the
			// missing Id is reported through MissingId.
			String id = reader.GetAttribute("Id");
			try
			{
				Guid idValue;
				if (string.IsNullOrEmpty(id))
				{
					idValue = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idValue);
				}
				else
				{
					idValue = new Guid(id);
				}

				// Both role players start as placeholders. The target is filled in later from its
				// moniker by ReadTargetRolePlayer, and the links are resolved once the whole file
				// has been read.
				return new LocalReferenceLink(
					partition,
					new RoleAssignment[]{
						RoleAssignment.CreatePlaceholderRoleAssignment( LocalReferenceLink.SourceFunctionBlockPortDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment( LocalReferenceLink.TargetFunctionBlockPortDomainRoleId)
					},
					new PropertyAssignment[] {
						new PropertyAssignment(ElementFactory.IdPropertyAssignment, idValue)
					});
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			// Reached only when the Id attribute could not be parsed as a Guid. In that case no
			// link is created, and the error is already recorded in the context.
			return null;
		}

		#region Helper methods

		/// <summary>
		/// Maps each XML tag name to a non-abstract descendant of LocalReferenceLink, for
		/// polymorphic element creation. Abstract descendants are left out because no instance of
		/// them can be created. Descendants whose serializer is missing or has an empty tag are
		/// also left out. Two descendants with the same tag make Add throw ArgumentException.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// only include the non-abstract descendants of the relationship
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(LocalReferenceLink.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo info in allDescendants)
				{
					if (!info.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
						if (serializer != null)
						{
							string tag = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tag))
							{
								derivedClasses.Add(tag, info);
							}
						}
					}
				}
			}
		}

		#endregion Helper methods

		#endregion ReadMethods

		#region WriteMethods

		/// <summary>
		/// Tries to create a moniker associated with the domain class specific element serializer associated with the domain relationship class
		/// for the <paramref name="reader"/> and <paramref name="partition"/> indicated.
		/// If successful, the method returns the result of the create moniker instance call on that element serializer.
		/// If there is no serializer/deserializer that supports the given <paramref name="reader"/> and <paramref name="partition"/> then
		/// the return value is <see langword="null"/> (no instance is created and no exception is thrown).
		/// </summary>
		/// <returns>The created moniker, or <see langword="null"/>.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			if (!serializationContext.Result.Failed && (!reader.EOF && (reader.NodeType == XmlNodeType.Element)))
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						// Built once on first use and then reused until Reset clears it.
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// The same cast assumption applies here as for element creation: a
						// descendant whose serializer does not derive from this class makes the
						// call throw NullReferenceException.
						moniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as LocalReferenceLinkSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Creates the moniker from Xml.
		/// </summary>
		/// <returns>The newly created moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			String sValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(sValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					// new Guid accepts several textual forms. Re-emitting the value in "D" form
					// makes equal identifiers give equal moniker keys. For example, "{0123...}"
					// and "0123..." both become the hyphenated form without braces.
					Guid idValue = new Guid(sValue);
					// overwrite monikerString with canonical form in order to maintain canonicity of object references in linked and owned files.
					sValue = idValue.ToString("D", CultureInfo.CurrentCulture);
					Moniker moniker = new Moniker(new MonikerKey(sValue, relDomainClassId, LocalReferenceLink.DomainClassId, partition.Store), partition.Store);

					// Set location inside the Moniker
					moniker.Location = serializationContext.Location;
					IXmlLineInfo lineInfo = reader as IXmlLineInfo;
					if (lineInfo != null)
					{
						// Line and column are kept so that a moniker which later fails to resolve
						// can be reported at its position in the file.
						moniker.Line = lineInfo.LineNumber;
						moniker.Column = lineInfo.LinePosition;
					}
					return moniker;
				}
				catch (FormatException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), sValue);
					return null;
				}
				catch (OverflowException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), sValue);
					return null;
				}
			}
		}

		#region Helper methods

		/// <summary>
		/// Maps each moniker tag name to a descendant of LocalReferenceLink. Unlike the element
		/// table, abstract descendants are kept, because a moniker only refers to an existing link
		/// and creates nothing. A duplicate moniker tag makes Add throw ArgumentException.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(LocalReferenceLink.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo info in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
					if (serializer != null)
					{
						string tag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tag))
						{
							derivedClassMonikers.Add(tag, info);
						}
					}
				}
			}
		}

		#endregion Helper methods


		/// <summary>
		/// Writes a moniker for the given element - if any - using the given XML writer.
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

			// For this class the qualified name is just the link's Id in "D" form, because
			// UsesFullForm is true and the qualifier is empty.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write the domain class as an XML element.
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
			// If the schema namespace is not specified, assume default namespace and do not redeclare the targetNamespace
			// Links may not be root elements, so we allow this to be null.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// The namespace is declared only when a target namespace is given. Otherwise the
				// element inherits the enclosing default namespace. rootElementSettings may be
				// null, because a link may appear without being a root element.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// write the dsl version, if any
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) throws ArgumentException when the version has fewer than
				// four components set.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The Id is always written, which keeps it consistent with SerializesId returning
			// true. CreateInstance reads this same attribute back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			// Write out the properties
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// (Write extensions?)
			if (rootElementSettings != null)
			{
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}

			// (Write target role?)
			LocalReferenceLink theLink = element as LocalReferenceLink;
			// Assumes that element is a LocalReferenceLink with a target port set. If either is
			// missing, this line throws NullReferenceException.
			ModelElement targetRolePlayer = theLink.TargetFunctionBlockPort;
			// Delegates to the target port's own serializer, so the moniker element written here
			// is the one that ReadTargetRolePlayer later parses.
			serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).WriteMoniker(serializationContext, targetRolePlayer, writer, theLink.SourceFunctionBlockPort, this);

			// Write the nested child elements
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the properties of the LocalReferenceLink instance as XML attributes.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Writes child elements (if any) of the LocalReferenceLink instance.
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		#endregion WriteMethods

		#region Helpers

		/// <summary>
		/// Indicates whether this serializer's domain class serializes an Id attribute,
		/// which would mean that moniker attributes are not required.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Indicates that this serializer uses the full form (qualified name) for monikers.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Calculates a fully qualified name, used in the serializer section of the model file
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

			return ((element as LocalReferenceLink)).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the qualifier computed earlier in CalculateQualifiedName.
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

			// Links have no qualifier, so references to a link are always written as a bare Id.
			return string.Empty;
		}

		/// <summary>
		/// Generates a moniker from the given reference
		/// </summary>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			// An empty moniker string is also rejected with ArgumentNullException, not only a null
			// one.
			if (string.IsNullOrEmpty(monikerString))
			{
				throw new ArgumentNullException("monikerString");
			}
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}

			MonikerKey monikerKey = null;
			// A fully qualified string is used as it is. Otherwise it is prefixed with the source
			// element's qualifier, giving the form "qualifier/monikerString". For example,
			// qualifier "A" and "x" become "A/x".
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				monikerKey = new MonikerKey(monikerString, LocalReferenceLink.DomainClassId, domainClassId, store);
			}
			else
			{
				string qualifier = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				monikerKey = new MonikerKey(String.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString), LocalReferenceLink.DomainClassId, domainClassId, store);
			}

			return new Moniker(monikerKey, store);
		}

		/// <summary>
		/// Serializes a reference to a target object relative to a source object into a string.
		/// </summary>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			if (targetElement == null)
			{
				throw new ArgumentNullException("targetElement");
			}

			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string qualifiedName = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetMonikerQualifier = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			if (!String.IsNullOrEmpty(targetMonikerQualifier))
			{
				string sourceMonikerQualifier = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (String.Compare(targetMonikerQualifier, sourceMonikerQualifier, StringComparison.CurrentCulture) == 0)
				{
					// If target qualifier same as source qualifier, make it unqualified for the serailization back. 
					// Note (and assumption): unqualified referencing is not allowed to span partition boundaries.
					string unqualifiedName = qualifiedName.Substring(targetMonikerQualifier.Length + 1);
					// The shorter name is used only if it still reads as unqualified. Otherwise
					// the reader would take it as fully qualified and resolve it to the wrong
					// element.
					if (!SimpleMonikerResolver.IsFullyQualified(unqualifiedName))
					{
						qualifiedName = unqualifiedName;
					}
				}
			}

			return qualifiedName;
		}
		#endregion Helpers

		#endregion Methods


	}
}
