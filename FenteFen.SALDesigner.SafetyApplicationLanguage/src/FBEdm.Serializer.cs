using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer to read and write elements.
	/// </summary>
	public abstract class FBEdmSerializerBase : FunctionBlockSerializer
	{
		#region Specialized class tables
		#region Derived classes
		/// <summary>
		/// Map of xml element names and supported derived classes.
		/// </summary>
		/// <remarks>Incoming xml element names change from tag name to tag name as each element is successfully deserialized.</remarks>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		#endregion
		#region Monikerized derived classes
		/// <summary>
		/// Map of xml element names and supported monikerized derived classes.
		/// </summary>
		/// <remarks>Incoming xml element names change from tag name to tag name as each element is successfully deserialized.</remarks>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion
		#endregion

		/// <summary>
		/// Initializes a new instance of FBEdmSerializerBase.
		/// </summary>
		/// <remarks>Instances of this class is created by the frameowrk. You should nost instantiate this type directly.</remarks>
		protected FBEdmSerializerBase()
		{
		}

		#region DomainClassXmlSerializer Members

		public override void Reset()
		{
			base.Reset();
			// Clearing both lookup tables forces them to be rebuilt from the current domain data
			// directory on the next read.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		#endregion

		#region DomainElementXmlSerializer Members

		/// <summary>Name of the xml tag for this element. This is the default tag name; for derived classes, the actual name is returned by serializers enumerated by derivedClasses dictionary.</summary>
		/// <value>A text string.</value>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "fBEdm"; }
		}

		#endregion

		#region IDomainModelXmlMonikerResolver Members
		/// <summary>Name of the xml tag for the moniker for this element. This is the default moniker tag name; for derived monikers, the actual name is returned by serializers enumerated by derivedClassMonikers dictionary.</summary>
		/// <value>A text string.</value>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "fBEdmMoniker"; }
		}

		/// <summary>Name of the xml attribute that carries the moniker for this element. This is same for all derived classes and monikers.</summary>
		/// <value>A text string.</value>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "name"; }
		}
		#endregion
		#region Read element
		/// <summary>
		/// Reads this element from specified xml stream.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="element">Element to read data into.</param>
		/// <param name="reader"><see cref="XmlReader"/> on top of the stream containing the serialized data.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Child content is only read when the attribute pass succeeded and the element has a
			// body; a self-closing tag has no children to descend into.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Extensions are read first, directly after moving to the first child, so they
				// must appear before the modelled child elements in the file.
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// The loop repeats because ReadElements consumes only the children it recognises;
				// an unknown element in between is reported and skipped, and reading then resumes
				// with the next sibling.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{   // Unexpected element!
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);	// Lets drop the unexpected element and recover!
					}
				}
			}
			// This final skip always runs, even after a failure, so the reader ends past this
			// element's end tag and the parent can continue with the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read properties of the current element from byte stream.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="element">Element to read data into.</param>
		/// <param name="reader"><see cref="XmlReader"/> on top of the stream containing the serialized data.</param>
		[SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes")]	// For XmlReader parameter
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "element")]	// Base class method signature
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The cast gives null for an element that is not an FBEdm, and the dereference below
			// would then throw; callers pass only elements created for this serializer.
			FBEdm fBEdmInstance = element as FBEdm;
			if (!serializationContext.Result.Failed)
			{
				string valueNumberOfInputs = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				// A missing attribute leaves NumberOfInputs at whatever value the element already
				// holds; this pairs with the writer omitting the attribute when it equals "2".
				if (valueNumberOfInputs != null)
				{
					short specificValueNumberOfInputs;
					// A value that does not parse as a 16-bit integer, such as "abc" or "40000",
					// is reported as ignored and not as a failure, so loading goes on with the
					// previous value.
					if (SerializationUtilities.TryGetValue<short>(serializationContext, valueNumberOfInputs, out specificValueNumberOfInputs))
					{
						fBEdmInstance.NumberOfInputs = specificValueNumberOfInputs;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), valueNumberOfInputs);
					}
				}
			}
		}
		/// <summary>
		/// Reads child elements by serializing each element.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="element">Element to read data into.</param>
		/// <param name="reader"><see cref="XmlReader"/> on top of the stream containing the serialized data.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		/// <summary>
		/// Try to create instance of this element, or an element derived from this element. As a side-effect of this call, the reader is repositioned on first child element of current element.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="reader"><see cref="XmlReader"/> on top of the stream containing the serialized data.</param>
		/// <param name="partition">Partition in which this instance is to be created.</param>
		/// <returns>An element if reader is positioned on the starting tag for this element, null otherwise.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]	// Code Analysis bug
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement createdInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlElementName = reader.LocalName;
				// Tag names are compared culture-sensitively, with the same rule as the lookup
				// tables built below, so a tag that matches neither the base tag nor any derived
				// tag yields null rather than an error.
				if (String.Compare(xmlElementName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{   // Create instance of base class
					createdInstance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{   // Create instance of appropriate derived class
					// The table is built lazily on first use and kept until Reset clears it; a
					// serializer reused across stores with different domain directories must be
					// reset in between.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					DomainClassInfo domainClass = null;
					// An unknown tag, or a tag mapped to no class, leaves the result null and the
					// reader where it was, so the caller can try another serializer on the same
					// element.
					if (derivedClasses.TryGetValue(xmlElementName, out domainClass) && domainClass != null)
					{
						// The derived serializer is cast to this base type, so every concrete
						// descendant registered in the table must have a serializer derived from
						// FBEdmSerializerBase, or this line throws a NullReferenceException.
						createdInstance = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBEdmSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return createdInstance;
		}

		/// <summary>
		/// Try creating new instance of this type.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="reader"><see cref="XmlReader"/> on top of the stream containing the serialized data.</param>
		/// <param name="partition">Partition in which element is to be created.</param>
		/// <returns>New <see cref="ModelElement"/> is a ok, null for error.</returns>
		[SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes")]	// For XmlReader parameter
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The Id attribute name is case-sensitive and matches the attribute written by Write.
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// An absent or empty Id does not stop loading: a fresh Guid is issued and
				// reported, but references to this element saved under its old identity can no
				// longer resolve to it.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idString);
				}
				// The Id is assigned during construction so the element keeps the identity stored
				// in the file.
				return new FBEdm(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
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
			return null;
		}

		#region Private methods
		/// <summary>
		/// Create a map of the xml tag and serializer of derived domain classes of this element.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="domainDataDirectory"><see cref="DomainDataDirectory"/> in which the domain model is defined.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// AllDescendants covers every level of inheritance below FBEdmBase, not only direct
			// subclasses.
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> subclasses = domainDataDirectory.GetDomainClass(FBEdmBase.DomainClassId).AllDescendants;
			if (subclasses != null)
			{
				foreach (DomainClassInfo derivedClass in subclasses)
				{
					// Abstract classes cannot be instantiated, so they are kept out of the element
					// table; the moniker table below keeps them, because a reference may name an
					// abstract type.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{   // Concrete classes only
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string derivedXmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedXmlTagName))
							{
								// Add throws if two concrete descendants share one tag name, so
								// tag names must be unique across the hierarchy.
								derivedClasses.Add(derivedXmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion
		#endregion
		#region Monikerize derived element
		/// <summary>
		/// Try to create a moniker of this element, or a moniker of an element derived from this element. As a side-effect of this call, the reader is repositioned on first child element of current element.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="reader"><see cref="XmlReader"/> on top of the stream containing the serialized data.</param>
		/// <param name="sourceRolePlayer">Generic source role player.</param>
		/// <param name="relDomainClassId">Identifier of the <see cref="DomainRelationshipInfo"/> for which role player serializer has issued a reference to this element.</param>
		/// <param name="partition">Partition in which the reference is being resolved.</param>
		/// <returns>A moniker if reader is positioned on the starting tag the moniker of this element, null otherwise.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]	// Code Analysis bug
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null)
				throw new ArgumentNullException("partition");

			#region Abstract class handling
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlElementName = reader.LocalName;
				// This mirrors TryCreateInstance, but it matches moniker tag names and uses a
				// separate lazily built table.
				if (String.Compare(xmlElementName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{   // Create instance of base class moniker
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{   // Create instance of appropriate derived class moniker
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					DomainClassInfo domainClass = null;
					// An unknown moniker tag returns null, leaving the caller to report it or try
					// another serializer.
					if (derivedClassMonikers.TryGetValue(xmlElementName, out domainClass) && domainClass != null)
					{
						moniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBEdmSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			#endregion
			return moniker;
		}

		/// <summary>
		/// Try to create a moniker of this element.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="reader"><see cref="XmlReader"/> on top of the stream containing the serialized data.</param>
		/// <param name="sourceRolePlayer">Generic source role player.</param>
		/// <param name="relDomainClassId">Identifier of the <see cref="DomainRelationshipInfo"/> for which role player serializer has issued a reference to this element.</param>
		/// <param name="partition">Partition in which reference is being resolved.</param>
		/// <returns>A moniker if reader is positioned on its starting tag, null otherwise.</returns>
		[SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes")]	// For XmlReader parameter
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A reference without its name attribute is reported and dropped, since there is
			// nothing to resolve.
			if (string.IsNullOrEmpty(monikerName))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			// The reference is resolved through the serializer of the relationship that holds it,
			// always with FBEdmBase as the target class, so derived elements are looked up in the
			// same name space.
			Moniker monikerInstance = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBEdmBase.DomainClassId, monikerName, partition.Store);
			// Location, line and column are recorded so an unresolved reference can later be
			// reported at its place in the file; line details only exist when the reader tracks
			// line information.
			monikerInstance.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				monikerInstance.Line = lineInfo.LineNumber;
				monikerInstance.Column = lineInfo.LinePosition;
			}
			return monikerInstance;
		}

		#region Private methods
		/// <summary>
		/// Create a map of the xml tag and serializer of derived monkerized domain classes of this element.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="domainDataDirectory"><see cref="DomainDataDirectory"/> in which the domain model is defined.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> subclasses = domainDataDirectory.GetDomainClass(FBEdmBase.DomainClassId).AllDescendants;
			if (subclasses != null)
			{
				foreach (DomainClassInfo derivedClass in subclasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string derivedMonikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedMonikerTagName))
						{
							derivedClassMonikers.Add(derivedMonikerTagName, derivedClass);
						}
					}
				}
			}
		}
		#endregion
		#endregion
		#region Write element
		/// <summary>
		/// Serializes a reference to this element as a moniker.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="element">Element to be referenced.</param>
		/// <param name="writer"><see cref="XmlWriter"/> on top of the stream to serialize to.</param>
		/// <param name="sourceRolePlayer">Source role player of the relationship that holds the reference.</param>
		/// <param name="relSerializer">Serializer of the relationship that holds the reference.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]	// Code Analysis bug
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null)
				throw new ArgumentNullException("relSerializer");

			// The reference text comes from the relationship serializer, which keeps what is
			// written here consistent with MonikerizeReference on load.
			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes this element to specified xml stream.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="element">Element to serialize data from.</param>
		/// <param name="writer"><see cref="XmlWriter"/> on top of the stream to serialize to.</param>
		/// <param name="rootElementSettings">An optional settings object to match the Id of a root element with an established reference.</param>
		[SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.Compare(System.String,System.String)")]
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]	// Code Analysis bug
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Only a root element carries the schema namespace and namespace declarations; nested
			// elements inherit the namespace from their parents.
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
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The "D" format gives the hyphenated 36-character form, which new Guid(string) parses
			// back when the file is read.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only for root elements, but Read looks for them on every
			// element that has children.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The end tag is always written, even after a failure, so the open element is closed
			// before the writer moves on.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write attributes that are backed by properties.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="element">Element whose properties are to be serialized.</param>
		/// <param name="writer">The xml stream into which properties are to be written.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]	// Code Analysis bug
		[SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes")]	// For XmlWriter parameter
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FBEdm fBEdmInstance = element as FBEdm;
			if (!serializationContext.Result.Failed)
			{
				short valueNumberOfInputs = fBEdmInstance.NumberOfInputs;
				string valueNumberOfInputsAsString = SerializationUtilities.GetString<short>(serializationContext, valueNumberOfInputs);
				if (!serializationContext.Result.Failed)
				{
					// "2" is the default for numberOfInputs; it is left out unless default values
					// are requested, and reading a file without the attribute leaves the property
					// as the element holds it.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueNumberOfInputsAsString, "2") != 0)
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", valueNumberOfInputsAsString);
				}
			}
		}
		/// <summary>
		/// Write element children.
		/// </summary>
		/// <param name="serializationContext"><see cref="SerializationContext"/> for this element.</param>
		/// <param name="element">The element whole children are to be serialized.</param>
		/// <param name="writer">The xml stream into which children are to be written.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Resolves a fully qualified reference name to an element of the type serialized by this serializer.
		/// </summary>
		/// <param name="directory"><see cref="DomainXmlSerializerDirectory"/>.</param>
		/// <param name="element">Element whose qualified name is needed.</param>
		/// <returns>A string that resolves to this element from the root of the hierarchy of which the element is a part.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]	// Code Analysis bug
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			FBEdm elementInstance = element as FBEdm;
			// The qualified name is built from the element's Name, so names must be unique inside
			// one network for references to resolve.
			string rootRelativeElementName = elementInstance.Name;
			string parentQualifier = null;
			ModelElement parent = elementInstance.Network;
			if (parent != null)
				parentQualifier = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);

			// Without a parent, or with a parent that has an empty qualifier, the name is rooted
			// directly, for example "/Block1".
			if (string.IsNullOrEmpty(parentQualifier))
				return (String.Format(CultureInfo.CurrentCulture, "/{0}", rootRelativeElementName));
			// A parent qualifier that is already fully qualified is extended as it stands, for
			// example "/Net/Block1"; otherwise a leading slash is added first.
			if (SimpleMonikerResolver.IsFullyQualified(parentQualifier))
				return (String.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentQualifier, rootRelativeElementName));
			return (String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifier, rootRelativeElementName));
		}

		/// <summary>
		/// Generates the moniker qualifier for the specified element.
		/// </summary>
		/// <param name="directory"><see cref="DomainXmlSerializerDirectory"/>.</param>
		/// <param name="element">Element for which a fully qualified moniker name is needed.</param>
		/// <returns>A string that resolves to the specified <paramref name="element"/>.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]	// Code Analysis bug
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			FBEdm elementInstance = element as FBEdm;
			ModelElement parent = elementInstance.Network;
			// The qualifier is delegated to the containing network, so all elements in one network
			// share its qualifier; an element with no network has an empty qualifier.
			if (parent != null)
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			return String.Empty;
		}
		#endregion
	}
	/// <summary>
	/// Serializer to read and write elements.
	/// </summary>
	public class FBEdmSerializer : FBEdmSerializerBase
	{
		/// <summary>
		/// Initializes a new instance of FBEdmSerializer.
		/// </summary>
		/// <remarks>Instances of this class is created by the frameowrk. You should nost instantiate this type directly.</remarks>
		public FBEdmSerializer()
		{
		}
	}
}
