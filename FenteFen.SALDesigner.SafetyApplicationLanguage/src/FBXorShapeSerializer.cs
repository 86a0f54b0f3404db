namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Using Directives

	using Microsoft.VisualStudio.Modeling;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;

	#endregion

	/// <summary>
	/// Reads and writes FBXorShape as "fBXorShape" with an Id attribute, and references to it as
	/// "fBXorShapeMoniker" with an Id attribute. Descendant tags are resolved through lazily built
	/// lookup tables.
	/// </summary>
	public abstract class FBXorShapeSerializerBase : FunctionBlockShapeSerializer
	{

		#region Dictionaries for polymorphism support

		/// <summary>
		/// Maps XML tag name to the corresponding domain class. This dictionary is used by 
		/// TryCreateInstance. This dictionary is created on demand.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;

		/// <summary>
		/// Maps Moniker XML tag name to the corresponding domain class. This dictionary is used by 
		/// TryCreateMonikerInstance. This dictionary is created on demand.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;

		#endregion

		#region Constructor, state
		/// <summary>
		/// FBXorShapeSerializerBase Constructor
		/// </summary>
		protected FBXorShapeSerializerBase()
		{
		}

		/// <summary>
		/// Reset derived classes dictionaries
		/// </summary>
		public override void Reset()
		{
			// Base state is reset first. The lookup tables are then dropped so the next lookup
			// rebuilds them from the directory in use at that time.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#endregion

		#region Base class overrides

		/// <summary>
		/// This tag is written by Write and matched against reader.LocalName when reading. Files
		/// saved under an earlier tag would no longer be recognized.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "fBXorShape"; }
		}

		/// <summary>
		/// This is the element name for references to this shape, and it is matched in
		/// TryCreateMonikerInstance.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "fBXorShapeMoniker"; }
		}

		/// <summary>
		/// This is the attribute that carries the referenced Guid inside the reference element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Validate input parameters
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
			#endregion
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Attributes are read first even when the tag is self-closing, so an empty element
			// still gets its properties. Only the child content is passed over when the element is
			// empty or reading has already failed.
			if (serializationContext.Result.Failed || reader.IsEmptyElement)
			{
				// if we don't have any element (even extensions) then 
				// we don't attempt to read child elements, so there's 
				// nothing else to do. If there are any errors then
				// the context will record what went wrong
				// Note: we used to return altogether whenever context.Result.Failed
				// is true, but that led to the continued deserialization of file 
				// was prevented.
				SerializationUtilities.Skip(reader); // Bad file or failed context, just move on.
				// Skip has already moved past this element, so the caller continues with what
				// follows, even after a failure.
				return;
			}
			// ReadExtensions and the loop below both expect the reader to start on the first
			// child, not on this start tag.
			SerializationUtilities.SkipToFirstChild(reader); // Skip past opening tag

			/*
			   <Extensions> (optional) - handled by derived classes
				 .
				 .
				 .
			  </Extensions>
			*/

			// Read extensions if any (extensions are optional)
			// Remaining properties as well as relationships to child objects 
			// are implemented in domain class specific serializer. However
			// serialization code generates stub method Read<Class>Extensions for 
			// each domain class to read extensions, so we delegate reading extensions
			// to specialized serializer
			SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

			// The loop ends on failure, at end of input, or on this element's end tag. The end tag
			// is left for the final skip.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Check the element name for each nested ModelElement
				#region Nested Elements
				ReadElements(serializationContext, element, reader);
				#endregion

				// Skip subsequent code in the loop body
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// Unexpected element encountered
					ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					// ReadElements left this element in place, so it is one no handler claimed.
					// Without this skip the loop would meet the same element on every pass and
					// never advance. Skipping it after the message lets loading go on past unknown
					// content.
					SerializationUtilities.Skip(reader);
				}
			}
			// Consumes this element's end tag, so the caller's reader moves on to the next
			// sibling.
			SerializationUtilities.Skip(reader); // Skip past closing tag
		}

		/// <summary>
		/// Read embedded elements
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">model element</param>
		/// <param name="reader"><see cref="T:System.Xml.XmlReader"/></param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>Create an instance of the element</summary>
		/// <param name="serializationContext">Context for the serialization operation.</param>
		/// <param name="reader"><see cref="T:System.Xml.XmlReader"/> pointed at the element that corresponds to this instance</param>
		/// <param name="partition">The <see cref="T:Microsoft.VisualStudio.Modeling.Partition"/> where the element will be placed</param>
		/// <returns>A new instance of the class. Null if one could not be created.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Validate input parameters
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
			#endregion
			ModelElement instance = null;
			// No creation is tried once the context has failed, at end of input, or when the
			// reader is not on an element; null is returned.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string currentTag = reader.LocalName;
				// This is the same CurrentCulture comparison the lookup tables use, so a tag
				// matches the same way here and in the derived-class path.
				if (string.Compare(currentTag, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Check all derived types if any
					if (derivedClasses == null)
					{
						// The table is built on the first tag that is not this class's own, and
						// then reused until Reset clears it.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domClass = null;
					// A tag that is neither this class's nor a known descendant's leaves the
					// result null, and the caller decides what to do.
					if (derivedClasses.TryGetValue(currentTag, out domClass) && domClass != (DomainClassInfo)null)
					{
						// The descendant's own serializer creates the object, so it is of the
						// derived type and uses that serializer's id handling.
						instance = (serializationContext.Directory.GetSerializer(domClass.Id) as FBXorShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// Creates and initializes new instances of the domain class. SHOULD be overriden by derived classes.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization operation.</param>
		/// <param name="reader"><see cref="T:System.Xml.XmlReader"/> pointed at the element that corresponds to this instance</param>
		/// <param name="partition">The <see cref="T:Microsoft.VisualStudio.Modeling.Partition"/> where the element will be placed</param>
		/// <returns>A new instance of the class.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Default implementation is used to create new instances of concrete domain classes. 
			// Create method should read only ID and let main Read() method to handle other properties 
			// and relationships.
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id does not stop loading. A fresh Guid is created and
				// MissingId is recorded, so the shape loads under an id that no saved reference
				// can name.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// new Guid(string) accepts the 32-digit form with or without hyphens, braces
					// or parentheses. Other text throws FormatException, which is caught below: a
					// message is recorded and null is returned.
					id = new Guid(idString);
				}

				return new FBXorShape(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
					);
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
			// Null means no shape was created; by this point InvalidPropertyValue has already been
			// recorded.
			return null;
		}

		/// <summary>
		/// Construct lookup dictionaries. When failed, dictionaries are left uninitialized to be able to re-try.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// To accelarate construction of derived classes we can avoid calling 
			// domainDataDirectory.GetDescendants(DomainClassId) since it creates expensive 
			// reflection serializers for all descendant domain classes which we are not
			// going to use. Instead we can check all domain classes for being descendants.
			// This will save us some time but cost us memory to store an array of 
			// ALL domain classes.
			// Currently we believe there is negligible performance differnce in using either
			// techniques. If we ever find that technique is not right we might switch to the
			// first implementation.
			// Since we cannot reliably cache reflection serializer into DomainClassInfo we 
			// create new dictionaries each time Reset() method is called. Hopefully we will
			// find a better caching place in the future.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// AllDescendants does not include the class itself. Its own tag is matched directly in
			// TryCreateInstance before this table is consulted.
			var domainClass = domainDataDirectory.GetDomainClass(FBXorShapeBase.DomainClassId);

			// Descendants do not include domainClass itself so we need to handle it separately
			// if we want to handle the element of base type.
			var allTypes = domainClass.AllDescendants;
			if (allTypes != null)
			{
				foreach (var domType in allTypes)
				{
					// Abstract descendants cannot be created, so their tags never need to resolve
					// to an instance and are left out of this table.
					if (domType.ImplementationClass.IsAbstract)
					{
						// Abstract classes creation of which never be requested
						continue;
					}

					// Since there is no GetClassId or something similar we have to look into serializer directory.
					var serializer = serializationContext.Directory.GetSerializer(domType.Id);
					// A descendant with no serializer in the directory, or with an empty tag,
					// cannot be mapped and is left out.
					if (serializer == null)
					{
						continue;
					}

					string tagName = serializer.XmlTagName;
					if (!string.IsNullOrEmpty(tagName))
					{
						// Add throws ArgumentException when two descendants report the same tag
						// name, so each concrete descendant needs its own tag.
						derivedClasses.Add(tagName, domType);
					}
				}
			}
		}

		/// <summary>
		/// Creates and initializes a new instance of the domain class moniker. 
		/// </summary>
		/// <param name="serializationContext">Context for the serialization operation.</param>
		/// <param name="reader"><see cref="T:System.Xml.XmlReader"/> pointed at the element that corresponds to this instance</param>
		/// <param name="sourceRolePlayer">The element that should be assigned to a role player from a 
		/// non-embedding side. See remarks for more details.</param>
		/// <param name="relDomainClassId">The identifier of the containing relationship</param>
		/// <param name="partition">The <see cref="T:Microsoft.VisualStudio.Modeling.Partition"/> where the element will be placed</param>
		/// <returns>A new instance of the class.</returns>
		/// <remarks><para>The <paramref name="sourceRolePlayer"/> can be used to assign the moniker to the 
		/// related element at a particular role if the relationship is defined with the following attributes:
		/// [DeserializationFixupRolePlayer(MonikerSourceRolePlayer = XXX)] . 
		/// If such an attribute is not applied to the relationship or if MonikerSourceRolePlayer is not defined 
		/// then the parameter will always be null.</para>
		/// <para>XXX is generated automatically for the domain specific relationships, and it cannot be assumed that
		/// the parameter corresponds to a particular role type.</para></remarks>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Validate input parameters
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
			#endregion
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string currentTag = reader.LocalName;
				if (string.Compare(currentTag, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Check all derived types if any
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domClass = null;
					if (derivedClassMonikers.TryGetValue(currentTag, out domClass) && domClass != (DomainClassInfo)null)
					{
						moniker = (serializationContext.Directory.GetSerializer(domClass.Id) as FBXorShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates and initializes a new instance of the domain class moniker. SHOULD be overriden by derived classes.
		/// </summary>
		/// <param name="serializationContext">Context for the serialization operation.</param>
		/// <param name="reader"><see cref="T:System.Xml.XmlReader"/> pointed at the element that corresponds to this instance</param>
		/// <param name="sourceRolePlayer">The element that should be assigned to a role player from a 
		/// non-embedding side. See remarks for more details.</param>
		/// <param name="relDomainClassId">The identifier of the containing relationship</param>
		/// <param name="partition">The <see cref="T:Microsoft.VisualStudio.Modeling.Partition"/> where the element will be placed</param>
		/// <returns>A new instance of the class.</returns>
		/// <remarks><para>The <paramref name="sourceRolePlayer"/> can be used to assign the moniker to the 
		/// related element at a particular role if the relationship is defined with the following attributes:
		/// [DeserializationFixupRolePlayer(MonikerSourceRolePlayer = XXX)] . 
		/// If such an attribute is not applied to the relationship or if MonikerSourceRolePlayer is not defined 
		/// then the parameter will always be null.</para></remarks>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Use the built-in generated Moniker class for this relationship to create the Moniker
			// Note the Id property is always serialized as an attribute on the MonikerTagName XML element.
			string monikerId = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing Id records MissingMoniker and returns null without creating a reference.
			if (string.IsNullOrEmpty(monikerId))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				// use CultureInfo.CurrentCulture, since moniker keys uses culture specific comparer
				Guid newId = new Guid(monikerId);
				// Turns the id into the lowercase 8-4-4-4-12 form that Write and
				// CalculateQualifiedName produce. A reference written as "{A1B2...}" with braces
				// or upper-case hex then gives the same 36-character key (32 hex digits plus 4
				// hyphens) as the saved shape, and the two match.
				monikerId = newId.ToString("D", CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(
					new MonikerKey(monikerId, relDomainClassId, FBXorShapeBase.DomainClassId, partition.Store),
					partition.Store);
				moniker.Location = serializationContext.Location; // serializationContext.Result should already have the location specified
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				// Line and column are set only when the reader tracks positions through
				// IXmlLineInfo; otherwise they keep their defaults.
				if (xmlLineInfo != null)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}

				return moniker;
			}
			catch (FormatException)
			{
				// Id text that is not a Guid is reported and gives null, the same as a missing Id.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerId);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerId);
			}
			return null;
		}

		/// <summary>
		/// Construct lookup dictionaries. When failed, dictionaries are left uninitialized to be able to re-try.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// To accelarate construction of derived classes we can avoid calling 
			// domainDataDirectory.GetDescendants(DomainClassId) since it creates expensive 
			// reflection serializers for all descendant domain classes which we are not
			// going to use. Instead we can check all domain classes for being descendants.
			// This will save us some time but cost us memory to store an array of 
			// ALL domain classes.
			// Currently we believe there is negligible performance differnce in using either
			// techniques. If we ever find that technique is not right we might switch to the
			// first implementation.
			// Since we cannot reliably cache reflection serializer into DomainClassInfo we 
			// create new dictionaries each time Reset() method is called. Hopefully we will
			// find a better caching place in the future.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			var domainClass = domainDataDirectory.GetDomainClass(FBXorShapeBase.DomainClassId);

			// Descendants do not include domainClass itself so we need to handle it separately
			// if we want to handle the element of base type.
			var allTypes = domainClass.AllDescendants;
			if (allTypes != null)
			{
				// Unlike the instance table, abstract descendants are not filtered here, so the
				// reference tag of an abstract descendant also resolves.
				foreach (var domType in allTypes)
				{
					// Since there is no GetClassId or something similar we have to look into serializer directory.
					var serializer = serializationContext.Directory.GetSerializer(domType.Id);
					if (serializer == null)
					{
						continue;
					}

					string tagName = serializer.MonikerTagName;
					if (!string.IsNullOrEmpty(tagName))
					{
						derivedClassMonikers.Add(tagName, domType);
					}
				}
			}
		}
		#endregion

		#region Serialization Methods

		/// <summary>
		/// Serializes a domain relationship inline within a domain class element.  
		/// </summary>
		/// <param name="serializationContext">Context for the serialization operation.</param>
		/// <param name="element">The <see cref="T:Microsoft.VisualStudio.Modeling.ModelElement"/> to be serialized into <paramref name="writer"/>.</param>
		/// <param name="writer"><see cref="T:System.Xml.XmlWriter"/> pointed at the XML element that corresponds to the parent domain class instance of the link. </param>
		/// <param name="sourceRolePlayer">The active role player</param>
		/// <param name="relSerializer">Serializer for the relationship if someone needs to serialize additional data (properties or embedded elements).
		/// This parameter can safely be ignored if the relationship has no additional data to be saved.
		/// </param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Validate input parameters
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
			#endregion
			// The reference text is the shape's Guid in "D" form, the same text Write puts in the
			// shape's Id attribute. CreateMonikerInstance normalizes to that form when reading it
			// back, so both sides meet on one key.
			string relId = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			// Element Id property must be serialized as attribute always, or a readable name defined by customer for easy-visualization in XML.
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, relId);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the specified <see cref="T:Microsoft.VisualStudio.Modeling.ModelElement"/> to an XML file.  
		/// </summary>
		/// <param name="serializationContext">Context for the serialization operation.</param>
		/// <param name="element">The <see cref="T:Microsoft.VisualStudio.Modeling.ModelElement"/> to be serialized into <paramref name="writer"/>.</param>
		/// <param name="writer"><see cref="T:System.Xml.XmlWriter"/> pointed at the XML element that corresponds to the parent domain class instance of the link. </param>
		/// <param name="rootElementSettings">Rules that apply globally to serialize an entire model. 
		/// Usually the settings are available only to the root element of a model file (if it has one). Can be null.</param>
		/// <remarks>May be overiden by derived classes if needed.</remarks>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Validate input parameters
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
			#endregion

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// The namespace declarations go only on an element written with a target
				// namespace; other shapes use the plain tag.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);

				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Element Id property must be serialized as attribute always, or a readable name defined by customer for easy-visualization in XML.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Base class properties
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only when root settings are given. A shape written with null
			// settings gets none.
			if (rootElementSettings != null)
			{
				// Write extensions before nested elements, or something nasty happens
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}

			// Base class relationships, plus nested elements
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			// The end tag is written even after a failure, so the start tag written above is
			// always closed.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write embedded relationships and elements
		/// </summary>
		/// <param name="serializationContext">context</param>
		/// <param name="element">model element</param>
		/// <param name="writer"><see cref="T:System.Xml.XmlWriter"/></param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Calculate the qualified name of an element
		/// </summary>
		/// <param name="directory">An <see cref="T:Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/> that contains all domain classes with all of their properties and roles laid out in output parameters. Cannot be null.</param>
		/// <param name="element">The element to be serialized. Cannot be null.</param>
		/// <returns>Qualified name of the element. It must be unique within the store. <see cref="GetMonikerQualifier"/> is usually used to construct a qualified name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Validate input parameters
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			// The element must be an FBXorShape or a subclass of it.
			return (element as FBXorShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>Gets any qualifier information that's specific to the class type for use by <see cref="CalculateQualifiedName"/>.</summary>
		/// <param name="directory">An <see cref="T:Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/> that contains all domain classes with all of their properties and roles laid out in output parameters. Cannot be null.</param>
		/// <param name="element">The element to be serialized. Cannot be null.</param>
		/// <returns>Any distinguishing qualifier. Null or empty string if none is required.</returns>
		/// <remarks>When creating a name for an element, a qualifier is required in cases in which the element name is
		/// not unique in the file it is being loaded from within the entire store. See the CalculateQualifiedName method for more 
		/// details.
		/// 
		/// CalculateQualifiedName from the SingleClassXmlSerializerBase returns the element Id as a string. GetMonikerQualifier
		/// returns a blank string, since the Id is guarenteed unique.
		/// 
		/// For example, if two elements within a given file have both been assigned a name of "Dog",
		/// the qualifier is required to differentiated between each the two. This qualifier allows the building of a unique name,
		/// even within the same file, for each element - Dog (dog1) and Dog (dog2).
		/// 
		/// Custom serializers deriving directly or indirectly from the SingleClassXmlSerializerBase
		/// will be able to override the method CalculateQualifiedName if a more specific naming convention 
		/// must be defined.
		/// </remarks>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Validate input parameters
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			// Empty, because the Guid name from CalculateQualifiedName is already unique in the
			// store.
			return string.Empty;
		}

		#endregion
	}

	/// <summary>
	/// A concrete subclass; all behavior comes from FBXorShapeSerializerBase.
	/// </summary>
	public class FBXorShapeSerializer : FBXorShapeSerializerBase
	{
		/// <summary>
		/// FBXorShapeSerializer Constructor
		/// </summary>
		public FBXorShapeSerializer()
		{
		}
	}
}
