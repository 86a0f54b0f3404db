#pragma warning disable 1591
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Using directives

	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;

	using Microsoft.VisualStudio.Modeling;

	#endregion

	/// <summary>
	/// Base XML serializer for GlobalReferenceLink.
	/// </summary>
	public class GlobalReferenceLinkSerializer : DomainRelationshipXmlSerializer
	{		
		#region Variables

		/// <summary>
		/// A lookup table for derived classes.
		/// Takes XML tags as key and type as values.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		
		/// <summary>
		/// A lookup table for derived class monikers.
		/// Takes XML tags as key and type as values.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		/// <summary>
		/// General Constructor
		/// </summary>
		public GlobalReferenceLinkSerializer(): base()
		{
		}

		/// <summary>Resets this instance to its initial state (e.g., for use in a loop).</summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both tables makes them rebuild on next use against the directory of the
			// next operation.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#region Abstract implementations
		/// <summary>Gets tag name for relationship element.</summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "globalReferenceLink";
			}
		}

		/// <summary>Gets tag name for moniker element.</summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "globalReferenceLinkMoniker";
			}
		}

		/// <summary>Gets attribute name for moniker attribute.</summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		#endregion

		//Load methods
		/// <summary>Reads an element and its children and create any necessary links to wire the element into the model.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="element">The model element into whom all data will be deserialized.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		/// <exception cref="System.ArgumentNullException">If reader is null.</exception>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Sanity Checks
			if (serializationContext == null)
			{
				throw (new ArgumentNullException("serializationContext"));
			}
			if (element == null)
			{
				throw (new ArgumentNullException("element"));
			}
			if (reader == null)
			{
				throw (new ArgumentNullException("reader"));
			}
			#endregion

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Moves the reader onto the first child; extensions must come first, then the
					// target, and then any remaining child elements, matching the order in which
					// Write emits them.
					SerializationUtilities.SkipToFirstChild(reader);

					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					this.ReadTargetRolePlayer(serializationContext, element, reader);

					// Each pass lets ReadElements consume the children it knows; anything still
					// positioned on an element afterwards is unknown and is skipped, so the loop
					// always advances.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element cannot carry the target role player, so the link is
					// reported as dangling instead of being wired up.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "GlobalReferenceLink");
				}
			}
			// Always runs, even after a failure, so the reader is left past this element's end tag
			// and the caller can continue with its siblings.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>If the current xml element contains an element for the link's target domain role, then
		/// construct the target domain item and set it as the role player for this element.
		/// </summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="element">The model element into whom all data will be deserialized.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <exception cref="System.ArgumentNullException">If SerializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		/// <exception cref="System.ArgumentNullException">If reader is null.</exception>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader) 
		{
			#region Sanity Checks
			if (serializationContext == null)
			{
				throw (new ArgumentNullException("serializationContext"));
			}
			if (element == null)
			{
				throw (new ArgumentNullException("element"));
			}
			if (reader == null)
			{
				throw (new ArgumentNullException("reader"));
			}
			#endregion
			ModelElement target = null;

			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(FunctionBlockPortReference.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				target = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (target != null)
				{
					// The role player must be assigned before the target is read, so that anything
					// the target serializer does while reading already sees it attached to this
					// link.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId, target);
					serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Read(serializationContext, target, reader);
					// Only the first element that creates a target is used; later elements are
					// left for the loop in Read, which reports them as unexpected.
					break;
				}
				else
				{
					// Elements before the target that cannot be turned into a port reference are
					// reported and skipped one at a time, so one bad child does not stop the
					// search.
					ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			
			// Also reached when the child list was empty or loading had already failed, so a link
			// without a target is always reported as dangling.
			if (target == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "GlobalReferenceLink");
			}
		}
		
		/// <summary>Reads an element and its starting from its attributes.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="element">The model element into whom all data will be deserialized.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		/// <exception cref="System.ArgumentNullException">If reader is null.</exception>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>Reads the child elements of the root element.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="element">The model element into whom all data will be deserialized.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		/// <exception cref="System.ArgumentNullException">If reader is null.</exception>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>Creates an instance (or increments the count for an existing instance) of GlobalReferenceLink.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <param name="partition">The partition for the model element.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If reader is null.</exception>
		/// <exception cref="System.ArgumentNullException">If partition is null.</exception>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Sanity Checks
			if (serializationContext == null)
			{
				throw (new ArgumentNullException("serializationContext"));
			}
			if (reader == null)
			{
				throw (new ArgumentNullException("reader"));
			}
			if (partition == null)
			{
				throw (new ArgumentNullException("partition"));
			}
			#endregion

			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>Creates an instance (or increments the count for an existing instance) of GlobalReferenceLink or any
		/// of its derived classes.
		/// </summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <param name="partition">The partition for the model element.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If reader is null.</exception>
		/// <exception cref="System.ArgumentNullException">If partition is null.</exception>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Sanity Checks
			if (serializationContext == null)
			{
				throw (new ArgumentNullException("serializationContext"));
			}
			if (reader == null)
			{
				throw (new ArgumentNullException("reader"));
			}
			if (partition == null)
			{
				throw (new ArgumentNullException("partition"));
			}
			#endregion
 
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		/// <summary>Creates or referentially counts an instance of type GlobalReferenceLink or any of its derieved classes.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <param name="partition">The partition for the model element.</param>
		/// <param name="derivedTypesOnly">Specifies whether an instance of type GlobalReferenceLink can be created.</param>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement instance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTag = reader.LocalName;
				// When derivedTypesOnly is true, a tag naming this exact class is not accepted and
				// only derived-class tags can produce an instance.
				if (!derivedTypesOnly && String.Compare(xmlTag, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{	// Looking for derived types
					// The table is built once, on first use, and cleared again by Reset; the tag
					// match uses culture-sensitive comparison, matching the comparer used to build
					// the table.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// An unknown tag returns null instead of throwing, leaving the caller to
					// report or skip the element.
					if (this.derivedClasses.TryGetValue(xmlTag, out derivedClass) && derivedClass != null)
					{
						// Creation is delegated to the derived class's own serializer so its id
						// handling and role placeholders apply; this cast assumes that serializer
						// derives from GlobalReferenceLinkSerializer.
						instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as GlobalReferenceLinkSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}

		/// <summary>Creates an instance (or increments the count for an existing instance).</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <param name="partition">The partition for the model element.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The attribute may be absent; a null or empty value is treated as missing rather than
			// as a parse error, so loading continues with a fresh id.
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (String.IsNullOrEmpty(idString))
				{  // If the Id is omitted, we must generate one at this point.
					// The generated id is reported through MissingId so the file can be corrected;
					// without it the link would silently get a new identity on every load.
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Malformed text throws FormatException, which is caught below and reported as
					// an invalid property value; the method then returns null instead of failing
					// the whole load.
					id = new Guid(idString);
				}		
				// Both role players start as placeholders; the target is filled in later by
				// ReadTargetRolePlayer, and the source is set by the caller that owns this link.
				return new GlobalReferenceLink(partition, new RoleAssignment[] { RoleAssignment.CreatePlaceholderRoleAssignment(GlobalReferenceLink.FunctionBlockPortDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(GlobalReferenceLink.FunctionBlockPortReferenceDomainRoleId) }, new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			// Reached only when the id could not be parsed; callers treat null as "no instance
			// created" and report the element as unexpected or dangling.
			return null;
		}
		
		/// <summary> 
		/// Builds up the lookup table for for derived classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the current serialization operation.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory from which to obtain the DomainClassInfo for the GlobalReferenceLink class.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>( StringComparer.CurrentCulture );
			
			// AllDescendants covers the whole inheritance tree, not only direct subclasses, so any
			// derived tag can be resolved in a single lookup.
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(GlobalReferenceLink.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					Type derived = derivedClass.ImplementationClass;
					// Abstract classes have no element of their own to create, so they are left
					// out of the tag table.
					if (!derived.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DomainClassXmlSerializer;
						if (derivedSerializer != null)
						{
							string derivedXmlTag = derivedSerializer.XmlTagName;
							// Classes whose serializer has no tag name cannot be matched by tag
							// and are not added.
							if (!string.IsNullOrEmpty(derivedXmlTag))
							{
								// Add throws if two derived classes share a tag name, so derived
								// tags must be unique within this hierarchy.
								this.derivedClasses.Add(derivedXmlTag, derivedClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>Creates an instance (or increments the count for an existing instance) of moniker type GlobalReferenceLink or any
		/// of its derived classes.
		/// </summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <param name="sourceRolePlayer">The source role player for the domain relationship that this moniker 
		/// identifies.</param>
		/// <param name="relDomainClassId">The domain class id for the domain relationship that this moniker identifies.</param>
		/// <param name="partition">The partition for the model element.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If reader is null.</exception>
		/// <exception cref="System.ArgumentNullException">If sourceRolePlayer is null.</exception>
		/// <exception cref="System.ArgumentNullException">If partition is null.</exception>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Sanity Checks
			if (serializationContext == null)
			{
				throw (new ArgumentNullException("serializationContext"));
			}
			if (reader == null)
			{
				throw (new ArgumentNullException("reader"));
			}
			if (sourceRolePlayer == null)
			{
				throw (new ArgumentNullException("sourceRolePlayer"));
			}
			if (partition == null)
			{
				throw (new ArgumentNullException("partition"));
			}
			#endregion

			Moniker monikerInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTag = reader.LocalName;
				// A moniker of this exact class is always accepted here, unlike element creation,
				// which offers a derived-only mode.
				if (String.Compare(xmlTag, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					monikerInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{	// Looking for derived types
					// Built once, on first use, and cleared by Reset; unlike the element table,
					// abstract classes are kept, since a moniker only names an element and does
					// not create one.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(xmlTag, out derivedClass) && derivedClass != null)
					{
						monikerInstance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as GlobalReferenceLinkSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerInstance;
		}
		
		/// <summary>Create an instance of the moniker that identifies this model element.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="reader">The reader from which the xml data is to be read.</param>
		/// <param name="sourceRolePlayer">The source role player for the domain relationship that this moniker 
		/// identifies.</param>
		/// <param name="relDomainClassId">The domain class id for the domain relationship that this moniker identifies.</param>
		/// <param name="partition">The partition for the model element.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is read through the helper with the source role player, so any
			// extension handling of attributes applies to moniker references as well.
			string idString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (String.IsNullOrEmpty(idString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid monikerIdGuid = new Guid(idString);
				// Round-tripping through Guid gives a single normal form, so ids written with
				// different case or braces resolve to the same moniker key.
				idString = monikerIdGuid.ToString("D", CultureInfo.CurrentCulture);
				Moniker monikerInstance = new Moniker(new MonikerKey(idString, relDomainClassId, GlobalReferenceLink.DomainClassId, partition.Store), partition.Store);			
				// Location, line and column are recorded so that a reference which cannot be
				// resolved later can be reported at its place in the file.
				monikerInstance.Location = serializationContext.Location;
				IXmlLineInfo xmlInfo = reader as IXmlLineInfo;
				if (xmlInfo != null)
				{
					monikerInstance.Line = xmlInfo.LineNumber;
					monikerInstance.Column = xmlInfo.LinePosition;
				}
				return monikerInstance;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idString);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idString);
				return null;
			}
		}
		
		/// <summary> 
		/// Builds up the lookup table for for derived classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the current serialization operation.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory from which to obtain the DomainClassInfo for the GlobalReferenceLink class.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>( StringComparer.CurrentCulture );
			
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(GlobalReferenceLink.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DomainClassXmlSerializer;
					if (derivedSerializer != null)
					{
						string derivedMonikerTag = derivedSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedMonikerTag))
						{
							// Add throws on a duplicate moniker tag, so moniker tag names must be
							// unique among derived classes.
							this.derivedClassMonikers.Add(derivedMonikerTag, derivedClass);
						}
					}
				}
			}
		}

		//Save methods		
		/// <summary>Serializes an instance of a class derived from DomainRelationshipXmlSerializer.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="element">The model element from which data will be serialized.</param>
		/// <param name="writer">The writer to which the xml data is to be written.</param>
		/// <param name="sourceRolePlayer">The source role player for this moniker.</param>
		/// <param name="relSerializer">The serializer for the relationship.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		/// <exception cref="System.ArgumentNullException">If writer is null.</exception>
		/// <exception cref="System.ArgumentNullException">If sourceRolePlayer is null.</exception>
		/// <exception cref="System.ArgumentNullException">If relSerializer is null.</exception>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Sanity Checks
			if (serializationContext == null)
			{
				throw (new ArgumentNullException("serializationContext"));
			}
			if (element == null)
			{
				throw (new ArgumentNullException("element"));
			}
			if (writer == null)
			{
				throw (new ArgumentNullException("writer"));
			}
			if (sourceRolePlayer == null)
			{
				throw (new ArgumentNullException("sourceRolePlayer"));
			}
			if (relSerializer == null)
			{
				throw (new ArgumentNullException("relSerializer"));
			}
			#endregion

			// The moniker carries the link's own id in "D" form, which is the same text Write puts
			// in the Id attribute, so the reference resolves on load.
			string idString = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, idString);
			writer.WriteEndElement();
		}
		#region env dependent members

		/// <summary>Serializes an instance of a class derived from DomainRelationshipXmlSerializer.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="element">The model element from which data will be serialized.</param>
		/// <param name="writer">The writer to which the xml data is to be written.</param>
		/// <param name="rootElementSettings">Settings that are common to all the root elements of a model, that gets passed onto the elements of the model.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		/// <exception cref="System.ArgumentNullException">If writer is null.</exception>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Sanity Checks
			if (serializationContext == null)
			{
				throw (new ArgumentNullException("serializationContext"));
			}
			if (element == null)
			{
				throw (new ArgumentNullException("element"));
			}
			if (writer == null)
			{
				throw (new ArgumentNullException("writer"));
			}
			#endregion

			// The namespace and its declarations are written only for a root element that has a
			// target namespace; nested links inherit the enclosing namespace.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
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
				// ToString(4) needs all four version parts to be set; a version with fewer parts
				// throws here.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4)); 
			}
			// The id is written before any other properties, and CreateInstance reads it back from
			// the same attribute.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only for root elements and only when writing has not
				// failed; Read expects them before the target element.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// The target is written as the first child because ReadTargetRolePlayer looks for it
			// straight after the extensions; a link whose target is not set cannot be written.
			ModelElement child0 = (element as GlobalReferenceLink).FunctionBlockPortReference;	
			serializationContext.Directory.GetSerializer(child0.GetDomainClass().Id).Write(serializationContext, child0, writer);

			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}
		#endregion
		/// <summary>Serializes attributes of an instance of element.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="element">The model element from which data will be serialized.</param>
		/// <param name="writer">The writer to which the xml data is to be written.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		/// <exception cref="System.ArgumentNullException">If writer is null.</exception>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		
		/// <summary>Serializes child elements of this element.</summary>
		/// <param name="serializationContext">Context object for serialization/deserialization.</param>
		/// <param name="element">The model element into whom all data will be deserialized.</param>
		/// <param name="writer">The writer to which the xml data is to be written.</param>
		/// <exception cref="System.ArgumentNullException">If serializationContext is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		/// <exception cref="System.ArgumentNullException">If writer is null.</exception>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>Calculates qualified name for this instance of GlobalReferenceLink.</summary>
		/// <param name="directory">DomainXmlTableDirectory instance for this serialization.</param>
		/// <param name="element">The model element whose qualified name has to be calculated.</param>
		/// <exception cref="System.ArgumentNullException">If directory is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Sanity Checks
			if (directory == null)
			{
				throw (new ArgumentNullException("directory"));
			}
			if (element == null)
			{
				throw (new ArgumentNullException("element"));
			}
			#endregion

			// The qualified name is just the id, so monikers are unique only through the GUID, and
			// the qualifier is always empty.
			return (element as GlobalReferenceLink).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		
		/// <summary>Returns the qualifier xml content for the element's moniker</summary>
		/// <param name="directory">DomainXmlTableDirectory instance for this serialization.</param>
		/// <param name="element">The model element from which moniker namespaces will be serialized.</param>
		/// <exception cref="System.ArgumentNullException">If directory is null.</exception>
		/// <exception cref="System.ArgumentNullException">If element is null.</exception>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Sanity Checks
			if (directory == null)
			{
				throw (new ArgumentNullException("directory"));
			}
			if (element == null)
			{
				throw (new ArgumentNullException("element"));
			}
			#endregion

			return String.Empty;
		}		
		
		#region Overriden Methods
		/// <summary>
		/// Gets value indicating whether ID will be serialized.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether moniker will be serialized in full form.
		/// False means that moniker will be serialized in the form of a reference.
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
#pragma warning restore 1591
