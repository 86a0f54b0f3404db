/*
 * Reads and writes analog function block shapes as XML, and resolves references to them. On load,
 * TryCreateInstance and TryCreateMonikerInstance match the current element's local name first
 * against this class's own tag and then against the tags of descendant classes. The descendant
 * lookup tables are built lazily on the first miss and cached until Reset, and a matched
 * descendant's own serializer does the creating. CreateInstance fixes the shape's identity from
 * the Id attribute, and Read then fills in its properties and children. On save, Write emits the
 * element with its Id, while WriteMoniker emits a reference keyed by the same Id in "D" Guid form,
 * which CreateMonikerInstance parses back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	public abstract class AnalogFunctionBlockShapeSerializerBase : FunctionBlockShapeSerializer
	{
		/// <summary>
		/// Maps the element tag of each non-abstract descendant domain class to its class info. It
		/// stays null until the first TryCreateInstance call that misses this class's own tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps descendant moniker tags to class info. It is filled by
		/// ConstructDerivedClassMonikersLookupTable on the first TryCreateMonikerInstance miss.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		protected AnalogFunctionBlockShapeSerializerBase()
			: base()
		{
		}

		/// <summary>
		/// Drops both cached tables after the base reset, so the next lookup rebuilds them from the
		/// directory current at that time.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "analogFunctionBlockShape";
			}
		}

		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "analogFunctionBlockShapeMoniker";
			}
		}

		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}

		#region Read Support

		/// <summary>
		/// Expects the reader to be on this shape's start element and the element to be already
		/// created with its Id. Reading goes attributes first, then extension elements, then child
		/// elements, and leaves the reader past the element.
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

			// Read XML Attributes
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// An empty element such as <analogFunctionBlockShape Id="..."/> has no children, so
			// reading goes straight to the final skip.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Move to first XML child node
				SerializationUtilities.SkipToFirstChild(reader);

				if (!serializationContext.Result.Failed)
				{
					// Read XML Extension Elements
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					// Loops while the reader is on an element start. ReadElements consumes the
					// children it recognizes, and the loop ends at text or an end tag.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed)
						{
							// Check for unrecognized node
							if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
							{
								// Any child still current after ReadElements was not recognized.
								// It is reported and skipped, so the next pass sees a new node
								// instead of looping on the same one.
								ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
								SerializationUtilities.Skip(reader);
							}
						}
					} // end while
				}
			}
			// Moves past the closing tag or the empty element, so the caller's reader ends up on
			// the following node whether or not reading failed.
			SerializationUtilities.Skip(reader);
		}

		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Returns null without throwing when the context has already failed, when the reader is at
		/// the end or not on an element, or when the tag matches neither this class nor a known
		/// descendant.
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

			ModelElement modelElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagNameStr = reader.LocalName;
				// An exact match on "analogFunctionBlockShape" creates the shape here. Any other
				// name goes through the descendant table.
				if (String.Compare(xmlTagNameStr, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					modelElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (this.derivedClasses == null)
					{
						// The table is built once, on first need, and reused for later calls until
						// Reset.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo = null;
					// The table maps the tag to a descendant class. That class's registered
					// serializer is fetched by class id and its CreateInstance runs, so the
					// descendant's own type is created.
					if (this.derivedClasses.TryGetValue(xmlTagNameStr, out derivedClassInfo) && (derivedClassInfo != null))
					{
						// Note that an instance of this class might be re-usable here rather than constantly creating new ones on-demand.
						modelElement = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as AnalogFunctionBlockShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return modelElement;
		}

		/// <summary>
		/// Identity comes from the Id attribute. When the attribute is missing or empty, a new Guid
		/// is generated and MissingId is logged, so the shape still loads. Unparsable values log
		/// InvalidPropertyValue and return null.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string xmlStr = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (string.IsNullOrEmpty(xmlStr))
				{
					id = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Accepts any form the Guid constructor parses, for example braced or plain
					// hyphenated 32-digit hex.
					id = new Guid(xmlStr);
				}
				// Only the Id is assigned at creation; the other properties are set later by Read.
				return new AnalogFunctionBlockShape(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
				);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), xmlStr);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), xmlStr);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), xmlStr);
			}
			return null;
		}

		/// <summary>
		/// Walks every descendant of AnalogFunctionBlockShape. It skips abstract implementation
		/// classes, classes without a serializer and empty tags, and maps each remaining tag to its
		/// class. Two descendants sharing a tag make Dictionary.Add throw ArgumentException.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(AnalogFunctionBlockShape.DomainClassId).AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					if (!derivedClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								this.derivedClasses.Add(tagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the same dispatch as TryCreateInstance, but on moniker tags. The own tag
		/// "analogFunctionBlockShapeMoniker" is handled here; otherwise a descendant's moniker tag
		/// is looked up.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagNameStr = reader.LocalName;
				if (String.Compare(xmlTagNameStr, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(xmlTagNameStr, out derivedClassInfo) && (derivedClassInfo != null))
					{
						// Note that an instance of this class might be re-usable here rather than constantly creating new ones on-demand.
						moniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as AnalogFunctionBlockShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Reads the "Id" attribute through the helper; a missing or empty value logs
		/// MissingMoniker and returns null. The value is parsed and re-rendered in "D" form, so a
		/// braced upper-case Guid becomes lowercase hyphenated text without braces and matches
		/// CalculateQualifiedName output.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string attr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(attr))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid id = new Guid(attr);
				attr = id.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the normalized id, the relationship class and this shape class
				// in the store. It is resolved to an element later, not here.
				Moniker moniker = new Moniker(new MonikerKey(attr, relDomainClassId, AnalogFunctionBlockShape.DomainClassId, partition.Store), partition.Store);
				// Location, line and column let later resolution messages point at this moniker in
				// the file. Line and column are set only when the reader tracks positions.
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
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), attr);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), attr);
			}
			return null;
		}

		/// <summary>
		/// Unlike the element table, abstract descendants are not filtered out here. Only
		/// descendants with a serializer and a non-empty moniker tag are added, and a repeated tag
		/// makes Add throw ArgumentException.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(AnalogFunctionBlockShape.DomainClassId).AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							this.derivedClassMonikers.Add(tagName, derivedClassInfo);
						}
					}
				}
			}
		}

		#endregion

		#region Write Support

		/// <summary>
		/// Writes an empty reference element such as &lt;analogFunctionBlockShapeMoniker
		/// Id="..."/&gt;, whose value comes from CalculateQualifiedName so that
		/// CreateMonikerInstance can read it back. sourceRolePlayer and relSerializer are only
		/// null-checked here.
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
			string attrStr = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, attrStr);
			writer.WriteEndElement();
		}

		/// <summary>
		/// The output order suits Read: start tag, optional dslVersion, Id and other attributes,
		/// then extensions and child elements, then the end tag.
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

			// With a target namespace, the element is written in that namespace and the domain
			// model namespace declarations are added. Without one, a plain tag is written.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			if (rootElementSettings != null && (rootElementSettings.Version != null))
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write XML Attributes
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			// The Id is written as its own attribute because CreateInstance reads it before Read
			// processes the remaining attributes.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only when root settings are passed. With null settings, only
			// attributes and children are written.
			if (rootElementSettings != null)
			{
				if (!serializationContext.Result.Failed)
				{
					// Write XML Extension Elements
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}
			// A failure while writing attributes skips the children, but the end element is still
			// written.
			if (!serializationContext.Result.Failed)
			{
				// Write XML Child Elements
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// The qualified name is just the shape's Id in "D" form, for example lowercase hyphenated
		/// hex with no braces.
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
			return (element as AnalogFunctionBlockShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// No qualifier is added; the Id alone identifies the shape.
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
			return String.Empty;
		}

		#endregion
	}
}
