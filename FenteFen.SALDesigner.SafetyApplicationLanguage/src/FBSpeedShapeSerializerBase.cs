/*
 * Reads and writes FBSpeedShape diagram elements as XML for the modeling framework, along with the
 * moniker elements that refer to a shape by its Guid. Read fills properties from attributes
 * through the base class, then walks child elements and reports and skips any it does not
 * recognize. Write emits the start tag, the Id and the attributes, then the child elements.
 * TryCreateInstance and TryCreateMonikerInstance dispatch on the current tag name: this class's
 * own tag is built here, and any other tag is looked up in a cached table of descendant classes
 * and handed to that descendant's serializer. Reset discards both cached tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// DomainClass FBSpeedShape.
    /// </summary>
	public abstract class FBSpeedShapeSerializerBase : AnalogFunctionBlockShapeSerializer
	{
		/// <summary>
		/// Maps an element tag name to a concrete descendant domain class. It is built on the first
		/// TryCreateInstance call that meets a tag other than this class's own, and null means it
		/// has not been built yet.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps a moniker tag name to a descendant domain class. It is built lazily by
		/// TryCreateMonikerInstance, and unlike derivedClasses its builder also keeps abstract
		/// descendants.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		protected FBSpeedShapeSerializerBase()
		{
		}

		// This serializer does not support root element creation.  If you need
		// root element support then add or uncomment the ReadRootElement() 
		// and/or WriteRootElement() methods.

		#region Methods

		/// <summary>
		/// Called by deserialization framework to reset this serializer.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Setting both tables to null makes the next lookup rebuild them from the directory
			// and data directory in use at that time.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		#endregion

		#region Tag names

		/// <summary>
		/// Element name written by Write and matched against reader.LocalName in TryCreateInstance.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "fBSpeedShape"; }
		}

		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "fBSpeedShapeMoniker"; }
		}

		/// <summary>
		/// Attribute that carries the shape's Guid inside a moniker element. Reading and writing
		/// use this same name, so the two stay symmetric.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		#endregion

		#region Read

		/// <summary>
		/// Expects the reader on this element's start tag and leaves it past the element's end tag,
		/// whether or not the element is empty.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			// Properties stored as XML attributes.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Nested XML elements.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Moves to the first child node. Extension data is read at that position, before
				// any domain child elements.
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// ReadElements consumes the children it recognizes. The loop runs until reading
				// fails, the input ends, or the reader reaches a non-element node such as the
				// closing tag.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Anything left over here is not recognized.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Skipping the unrecognized element lets the loop move forward; without
						// this step the same element would be seen again on every pass.
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// Move past the closing tag of this element.
			SerializationUtilities.Skip(reader);
		}

		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Adds no child elements of its own, so reading them is left entirely to the base
			// class.
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Returns null when the context has already failed, when the reader is not on an element,
		/// or when the tag matches neither this class's tag nor any known descendant tag.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The comparison is culture-aware and case-sensitive, so "FBSpeedShape" does not
				// match "fBSpeedShape".
				if (string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					result = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					DomainClassInfo derivedClass = null;
					if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// The descendant's own serializer builds the element, so the created
						// object has the derived type that the tag names.
						FBSpeedShapeSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBSpeedShapeSerializerBase;
						result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Takes the element Id from the Id attribute. A missing or empty attribute gets a fresh
		/// Guid and a MissingId message. Text that cannot be parsed as a Guid is reported as an
		/// invalid value, and the method returns null.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idText = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (string.IsNullOrEmpty(idText))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idText);
				}
				// Assigning the parsed id through IdPropertyAssignment keeps the element's
				// identity from the file, which the Guid-based monikers depend on.
				return new FBSpeedShape(partition, new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idText);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idText);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idText);
			}
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Uses the same culture comparer as the tag comparison in TryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBSpeedShapeBase.DomainClassId).AllDescendants;
			// When there are no descendants, the table stays empty but non-null, so it is not
			// rebuilt on later calls.
			if (descendants == null)
				return;

			foreach (DomainClassInfo descendant in descendants)
			{
				// Abstract descendants are left out because an element cannot be created for them.
				if (descendant.ImplementationClass.IsAbstract)
					continue;

				DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
				if (descendantSerializer != null)
				{
					string tagName = descendantSerializer.XmlTagName;
					// Descendants with no serializer or with an empty tag are left out.
					// Dictionary.Add throws ArgumentException if two descendants report the same
					// tag name.
					if (!string.IsNullOrEmpty(tagName))
						derivedClasses.Add(tagName, descendant);
				}
			}
		}

		/// <summary>
		/// Does the same tag dispatch as TryCreateInstance, but on moniker tags, and it produces an
		/// unresolved reference instead of an element.
		/// </summary>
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

			Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						FBSpeedShapeSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBSpeedShapeSerializerBase;
						result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// If the Id attribute is missing or empty, a MissingMoniker message is recorded and
			// null is returned.
			string monikerText = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerText))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				// Normalize the identifier before building the moniker key.
				Guid id = new Guid(monikerText);
				// Braced or uppercase Guid text is rewritten in the lowercase hyphenated "D" form.
				// This matches the text that CalculateQualifiedName writes, so equal ids give
				// equal moniker keys.
				monikerText = id.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the id text, the relationship's domain class and the
				// FBSpeedShape domain class, which ties the reference to this class within the
				// store.
				Moniker moniker = new Moniker(new MonikerKey(monikerText, relDomainClassId, FBSpeedShapeBase.DomainClassId, partition.Store), partition.Store);

				// Stores where the reference appeared. Line and column are set only when the
				// reader exposes IXmlLineInfo.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerText);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerText);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike ConstructDerivedClassesLookupTable, this builder does not skip abstract
			// descendants.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBSpeedShapeBase.DomainClassId).AllDescendants;
			if (descendants == null)
				return;

			foreach (DomainClassInfo descendant in descendants)
			{
				DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
				if (descendantSerializer != null)
				{
					string monikerTagName = descendantSerializer.MonikerTagName;
					if (!string.IsNullOrEmpty(monikerTagName))
						derivedClassMonikers.Add(monikerTagName, descendant);
				}
			}
		}

		#endregion

		#region Write

		/// <summary>
		/// Writes an element such as &lt;fBSpeedShapeMoniker Id="..."/&gt;, taking the Id value
		/// from CalculateQualifiedName.
		/// </summary>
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

			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// The start tag gets a namespace only when the root element settings supply a schema
		/// target namespace. In that case the domain model namespace declarations are also written
		/// onto it.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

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
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Writes the Id in the same "D" format that CalculateQualifiedName produces and that
			// moniker reading normalizes to, so references written elsewhere resolve back to this
			// element.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only when root element settings are given.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);

			// If writing attributes failed, the child elements are skipped, but the end tag below
			// is still written.
			if (!serializationContext.Result.Failed)
				WriteElements(serializationContext, element, writer);

			writer.WriteEndElement();
		}

		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		#endregion

		#region Moniker support

		/// <summary>
		/// The qualified name is the shape's Id alone in "D" format, so it does not depend on any
		/// parent or name.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			FBSpeedShape shape = element as FBSpeedShape;
			return shape.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The empty qualifier means nothing beyond the Guid scopes these monikers.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			return string.Empty;
		}

		#endregion
	}
}
