using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer FBSrShapeSerializerBase for shape FBSrShape.
	/// </summary>
	/// <remarks>
	/// The FBSrShapeSerializer and FBSrShapeSerializerBase classes are separated to
	/// make upgrading easier.  Any custom serialization code should be added to the FBSrShapeSerializer class.
	/// </remarks>
	[CLSCompliant(false)]
	public abstract class FBSrShapeSerializerBase : FunctionBlockShapeSerializer
	{
		/// <summary>
		/// Maps the XML tag of each concrete descendant of FBSrShape to its domain class. It is
		/// built lazily and stays null until first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the moniker tag of each descendant to its domain class. It is built lazily and
		/// stays null until first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// FBSrShapeSerializerBase Constructor
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
		protected FBSrShapeSerializerBase()
		{
		}

		/// <summary>
		/// Reset the serializer for reuse.
		/// </summary>
		public override void Reset()
		{
			// Clearing both lookup tables makes them be rebuilt from the directory on next use, so
			// a reused serializer does not keep classes found during an earlier serialization.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// The baseline name for this element type.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "fBSrShape"; }
		}

		/// <summary>
		/// The baseline name for this element type.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "fBSrShapeMoniker"; }
		}

		/// <summary>
		/// The name of the Id attribute for this moniker type.
		/// </summary>
		public override string MonikerAttributeName
		{
			// This attribute name must match the "Id" read in CreateInstance and written by Write.
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		#region methods related to read and create
		/// <summary>
		/// Read the XML into the specified root model element and its associated diagram.
		/// </summary>
		/// <param name="serializationContext">The context for the serialization action.</param>
		/// <param name="element">The root model element for deserialization</param>
		/// <param name="reader">The XmlReader used to scan the input</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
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

			// Attributes are read while the reader is still on the start tag, because moving to
			// the first child would lose them.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// An empty element has no children, and after a failure no further content is read.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// Extensions are read before the element's own children, matching the order Write
				// uses.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// ReadElements consumes the child elements it recognises. If the reader still sits
				// on an element afterwards, that element is unknown, so it is reported and skipped
				// to make the loop always advance.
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
			// Runs on every path, including failure and empty elements, so the reader ends past
			// this element and the caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the child XmlElements of the given shape
		/// </summary>
		/// <param name="serializationContext">The serialization context</param>
		/// <param name="element">The shape whose child XmlNodes are about to be read</param>
		/// <param name="reader">The XmlReader from which we get the XmlNodes</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		/// <summary>
		/// Try to create an instance corresponding to the given element
		/// </summary>
		/// <param name="serializationContext">The serialization context</param>
		/// <param name="reader">The XmlReader</param>
		/// <param name="partition">The target partition</param>
		/// <returns>The created element</returns>
		/// <remarks>
		/// Based on the XmlTagName of the given element, this method determines corresponding
		/// type of shape/connector to create and then calls the corresponding serializer
		/// to create an instance.
		/// </remarks>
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
			ModelElement element = null;
			if (!serializationContext.Result.Failed
				&& !reader.EOF
				&& reader.NodeType == XmlNodeType.Element)
			{
				String tagName = reader.LocalName;
				if (String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once, on the first tag that does not match this type, and
					// kept until Reset.
					if (this.derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo classInfo = null;
					// An unknown tag leaves the result null, which tells the caller that this
					// element is neither an FBSrShape nor one of its descendants.
					if (this.derivedClasses.TryGetValue(tagName, out classInfo) && classInfo != null)
					{
						// The serializer registered for a derived class is used as an
						// FBSrShapeSerializerBase, so derived shape serializers are expected to
						// derive from this class.
						FBSrShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as FBSrShapeSerializerBase;
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Create a new model element.
		/// </summary>
		/// <param name="serializationContext">The current serialization action.</param>
		/// <param name="reader">The reader that will produce the new element.</param>
		/// <param name="partition">The intended partition for the new element.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid idAsGuid;
				// A missing Id does not stop loading: a fresh Guid is generated, the problem is
				// reported, and the shape is still created. Only an Id that is present but not a
				// valid Guid makes this method return null.
				if (string.IsNullOrEmpty(id))
				{
					// Report error, missing Id.
					idAsGuid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idAsGuid);
				}
				else
				{
					idAsGuid = new Guid(id);
				}
				// The Id is assigned at creation, so monikers that name this Id resolve to this
				// shape.
				return new FBSrShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, idAsGuid));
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
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBSrShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo domainClass in derivedDomainClasses)
				{
					// Abstract classes are left out because no instance of them can be created
					// from XML.
					if (domainClass.ImplementationClass.IsAbstract)
					{
						continue;
					}
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer == null)
					{
						continue;
					}
					string tagName = serializer.XmlTagName;
					if (!string.IsNullOrEmpty(tagName))
					{
						// Add throws ArgumentException if two concrete descendants use the same
						// tag name.
						this.derivedClasses.Add(tagName, domainClass);
					}
				}
			}
		}

		/// <summary>
		/// Try create an instance corresponding to the given element
		/// </summary>
		/// <param name="serializationContext">The serialization context</param>
		/// <param name="reader">The XmlReader</param>
		/// <param name="sourceRolePlayer">The owner of the moniker</param>
		/// <param name="relDomainClassId">The relationship to be established</param>
		/// <param name="partition">The target partition</param>
		/// <remarks>
		/// Based on the moniker tag name of the given element - it determines corresponding
		/// type of model element to create and then calls the corresponding serializer
		/// to create an instance.
		/// </remarks>
		/// <returns>The created moniker</returns>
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
			if (!serializationContext.Result.Failed
				&& !reader.EOF
				&& reader.NodeType == XmlNodeType.Element)
			{
				String tagName = reader.LocalName;
				if (String.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo classInfo = null;
					if (this.derivedClassMonikers.TryGetValue(tagName, out classInfo) && classInfo != null)
					{
						FBSrShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as FBSrShapeSerializerBase;
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Create and get the moniker instance.
		/// </summary>
		/// <param name="serializationContext">The serialization context</param>
		/// <param name="reader">The XmlReader containing the moniker data</param>
		/// <param name="sourceRolePlayer">The owner model element</param>
		/// <param name="relDomainClassId">The relationship guid</param>
		/// <param name="partition">The partition for the moniker</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string id = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing reference Id is reported and yields null instead of throwing.
			if (string.IsNullOrEmpty(id))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid idAsGuid = new Guid(id);
				// The Guid is parsed and written back in "D" form so that every accepted spelling
				// yields the same key. For example "0123456789ABCDEF0123456789ABCDEF" becomes
				// "01234567-89ab-cdef-0123-456789abcdef", the same text CalculateQualifiedName
				// writes for that element.
				id = idAsGuid.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the Id with the relationship and this shape's class, so the
				// reference can be matched to its target later.
				Moniker moniker = new Moniker(new MonikerKey(id, relDomainClassId, FBSrShapeBase.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				// Line and column are only recorded when the reader tracks positions. They locate
				// the reference in messages if it cannot be resolved.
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
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), id);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), id);
				return null;
			}
		}

		/// <summary>
		/// Unlike the instance lookup table, abstract descendants are kept here, since a moniker
		/// only names an element and creates no instance of its class.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBSrShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo domainClass in derivedDomainClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer == null)
					{
						continue;
					}
					string tagName = serializer.MonikerTagName;
					if (!string.IsNullOrEmpty(tagName))
					{
						this.derivedClassMonikers.Add(tagName, domainClass);
					}
				}
			}
		}
		#endregion

		#region methods related to write
		/// <summary>
		/// Writes the moniker for the given element
		/// </summary>
		/// <param name="serializationContext">The current serialization action.</param>
		/// <param name="element">The element to be written.</param>
		/// <param name="writer">The XML writer.</param>
		/// <param name="sourceRolePlayer">The source role player.</param>
		/// <param name="relSerializer">The relationship serializer.</param>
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

			// Computed before the start tag is written, so an exception here leaves no unclosed
			// element.
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);

			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Write the specified element to a serialized format via an XmlWriter.
		/// </summary>
		/// <param name="serializationContext">The context for the serialization action.</param>
		/// <param name="element">The model element to serialize.</param>
		/// <param name="writer">The XmlWriter that will receive the serialized data.</param>
		/// <param name="rootElementSettings">If this is a root element, stores information about the root element for the serializer.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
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

			// Namespace declarations are written only when this shape is the root element and a
			// target namespace is given.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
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
				// ToString(4) needs a version with all four components, such as 1.0.0.0. A version
				// with fewer components makes it throw ArgumentException.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Written in "D" form, the same form used by CalculateQualifiedName and
			// CreateMonikerInstance, so references to this shape resolve on the next load.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Write the properties of the current element as attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// NOTE: since this call to Write is for a root element, we pass non-null rootElementSettings
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are only written for a root element.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// After a failure the children are skipped, but the end tag is still written so the
			// output stays well-formed XML.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write element specific sub-elements.
		/// </summary>
		/// <param name="serializationContext">The context for this serialization action.</param>
		/// <param name="element">The model element containing information to serialize.</param>
		/// <param name="writer">The output writer.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Public implementation of CalculateQualifiedName.
		/// </summary>
		/// <param name="directory">The serializer directory.</param>
		/// <param name="element">The element in question.</param>
		/// <returns>The qualified name.</returns>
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

			return ((ModelElement)(element as FBSrShape)).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Returns the location of the moniker in the serialized model.
		/// </summary>
		/// <param name="directory">The serializer directory.</param>
		/// <param name="element">The element in question.</param>
		/// <returns>A string indicating where in the serialized model the moniker will be stored.</returns>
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
			// No qualifier is added, because the Guid text returned by CalculateQualifiedName
			// identifies the shape on its own.
			return string.Empty;
		}
		#endregion
	}
}
