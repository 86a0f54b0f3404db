/*
 * Reads and writes FBAddShape elements as XML, building on the analog function block shape
 * serializer. Loading starts at TryCreateInstance, which matches the current element's tag against
 * "fBAddShape" or, failing that, against a lazily built table of tag names of concrete descendant
 * classes, and lets the matching serializer create the element. Read then fills that element from
 * its attributes, extension data and child elements. References to shapes follow the same pattern
 * through moniker tags, turning an Id attribute into a Moniker keyed by that id. Writing emits the
 * element with its Id, properties and children, and WriteMoniker emits a reference carrying the
 * same Id text; both lookup tables are cached per serializer and cleared by Reset.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// <para>Serializer for:</para>
	/// <para>FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddShape</para>
	/// </summary>
	public abstract class FBAddShapeSerializerBase : AnalogFunctionBlockShapeSerializer
	{
		/// <summary>
		/// Construct a FBAddShapeSerializerBase
		/// </summary>
		protected FBAddShapeSerializerBase()
		{
		}
		/// <summary>
		/// Clears both cached tag tables along with the base state, so the next TryCreateInstance
		/// or TryCreateMonikerInstance call rebuilds them from the domain data directory of the
		/// partition it receives.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#region Fields
		/// <summary>
		/// Maps the XML tag name of each non-abstract descendant domain class of FBAddShape to its
		/// class info; it stays null until TryCreateInstance first meets a tag other than this
		/// serializer's own, and keys compare with current-culture rules.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of descendant classes to their class info; unlike derivedClasses
		/// it keeps abstract descendants too, and TryCreateMonikerInstance builds it on first need.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion
		#region DomainClassSerializer Methods
		#region XmlTagName Method
		/// <summary>
		/// Element name used when writing an FBAddShape and when TryCreateInstance decides whether
		/// the current element is this exact class rather than a descendant.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBAddShape";
			}
		}
		#endregion
		#region MonikerTagName Method
		/// <summary>
		/// Element name for a reference to an FBAddShape, written by WriteMoniker and matched by
		/// TryCreateMonikerInstance.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBAddShapeMoniker"; }
		}
		#endregion
		#region MonikerAttributeName Method
		/// <summary>
		/// Attribute inside a moniker element that holds the referenced shape's id;
		/// CreateMonikerInstance reads it and WriteMoniker writes it.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion
		#region Read Method
		/// <summary>
		/// Fills an element that already exists from a reader positioned on its start tag, and
		/// leaves the reader past that element's end.
		/// </summary>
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
			// Attributes are read first, while the reader still sits on the start tag; once it
			// moves to the children they are no longer reachable.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <fBAddShape Id="..." /> has no children, so only the final
			// Skip runs; a failure while reading attributes skips the children as well.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// Extension data precedes the regular child elements, so it is read right after
				// stepping onto the first child.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// ReadElements consumes the children it recognizes; if it stops on an element it
				// did not consume, that element is reported as unexpected and skipped, and the
				// loop tries again, so one unknown child does not end reading of the later ones.
				while ((!serializationContext.Result.Failed) && (!reader.EOF && (reader.NodeType == XmlNodeType.Element)))
				{
					this.ReadElements(serializationContext, element, reader);
					if ((!serializationContext.Result.Failed) && (!reader.EOF && (reader.NodeType == XmlNodeType.Element)))
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves past the end tag, or past the empty element, so the caller's reader lands on
			// whatever follows this element.
			SerializationUtilities.Skip(reader);
		}
		#endregion
		#region ReadElements Method
		/// <summary>
		/// Adds no children of its own; every known child element is handled by the analog function
		/// block shape serializer.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion
		#region TryCreateInstance Method
		/// <summary>
		/// Returns a new element when the reader is on an element whose tag is this class's or a
		/// concrete descendant's, and null otherwise, so a caller can offer one element to several
		/// serializers in turn.
		/// </summary>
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
			ModelElement element = null;
			// Nothing is created once the context has failed, at end of input, or when the reader
			// is not on an element node.
			if (!serializationContext.Result.Failed && ((!reader.EOF) && (reader.NodeType == XmlNodeType.Element)))
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The descendant table is built once, on the first tag that is not this
					// class's own, and reused for every later tag until Reset.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					// A tag registered by a concrete subclass's serializer is created by that
					// serializer, so the new element has the subclass type; a tag found in neither
					// place leaves element null.
					if (this.derivedClasses.TryGetValue(localName, out domainClass) && domainClass != null)
					{
						// The found serializer is cast to this base type so that its protected
						// CreateInstance can be called; descendant serializers are expected to
						// derive from FBAddShapeSerializerBase.
						element = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBAddShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		#endregion
		#region CreateInstance Method
		/// <summary>
		/// Creates an FBAddShape in the partition with the Id attribute as its element id, so
		/// references written with that id can match it.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string value = reader.GetAttribute("Id");
			try
			{
				System.Guid id;
				// A missing or empty Id does not stop loading: a fresh Guid is used instead, and a
				// missing-id message recording that Guid is added to the context.
				if (string.IsNullOrEmpty(value))
				{
					id = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Malformed Id text makes the Guid constructor throw; the catch blocks below
					// turn that into an invalid-property message and a null result instead of an
					// exception.
					id = new System.Guid(value);
				}
				return new FBAddShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), value);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), value);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), value);
			}
			// Reached only after one of the catch blocks, so the caller receives null when the Id
			// cannot be parsed.
			return null;
		}
		#endregion
		#region ConstructDerivedClassesLookupTable Method
		/// <summary>
		/// Fills derivedClasses from every descendant of FBAddShape in the directory, skipping
		/// classes whose implementation is abstract and so cannot be created, classes with no
		/// serializer, and serializers with an empty tag name.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBAddShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClassInfo in derivedDomainClasses)
				{
					if (!derivedDomainClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedDomainClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClassInfo.Id);
						if (derivedDomainClassSerializer != null)
						{
							string derivedXmlTagName = derivedDomainClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedXmlTagName))
							{
								// Dictionary.Add throws on a duplicate key, so no two concrete
								// descendants may report the same tag name.
								derivedClasses.Add(derivedXmlTagName, derivedDomainClassInfo);
							}
						}
					}
				}
			}
		}
		#endregion
		#region TryCreateMonikerInstance Method
		/// <summary>
		/// Moniker counterpart of TryCreateInstance: returns a Moniker for an FBAddShape reference
		/// when the current tag is this class's moniker tag or a descendant's, and null otherwise.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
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
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && (!reader.EOF && (reader.NodeType == XmlNodeType.Element)))
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built on the first unmatched tag and kept until Reset, just like
					// derivedClasses.
					if (derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out domainClass) && domainClass != null)
					{
						// Handing the work to the descendant's serializer makes the moniker carry
						// that descendant's own domain class id.
						moniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBAddShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		#endregion
		#region CreateMonikerInstance Method
		/// <summary>
		/// Reads the Id attribute, normalizes it and wraps it in a Moniker keyed by id,
		/// relationship class and this domain class within the partition's store.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			string id = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A missing Id is reported and yields null rather than a moniker with an empty key.
			if (string.IsNullOrEmpty(id))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				System.Guid idAsGuid = new System.Guid(id);
				// Parsing and reformatting puts the id into D format (32 lowercase hex digits in
				// groups of 8-4-4-4-12, separated by hyphens, with no braces), the same text Write
				// and CalculateQualifiedName produce, so an id written with braces or in uppercase
				// still gives the same key.
				id = idAsGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(id, relDomainClassId, FBAddShapeBase.DomainClassId, partition.Store), partition.Store);
				// Location, line and column let messages about this reference point at the moniker
				// in the file; line and column are set only when the reader implements
				// IXmlLineInfo.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (System.FormatException)
			{
				// There is no ArgumentNullException catch here, unlike in CreateInstance, because
				// a null or empty id has already returned above.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), id);
				return null;
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), id);
				return null;
			}
		}
		#endregion
		#region ConstructDerivedClassMonikersLookupTable Method
		/// <summary>
		/// Same scan as ConstructDerivedClassesLookupTable but over moniker tag names and without
		/// the abstract-class filter, so moniker tags of abstract descendants are matched too.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBAddShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClassInfo in derivedDomainClasses)
				{
					DomainClassXmlSerializer derivedDomainClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClassInfo.Id);
					if (derivedDomainClassSerializer != null)
					{
						string monikerTagName = derivedDomainClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							// Add throws if two descendants share a moniker tag name, so those
							// names must be distinct.
							derivedClassMonikers.Add(monikerTagName, derivedDomainClassInfo);
						}
					}
				}
			}
		}
		#endregion
		#region WriteMoniker Method
		/// <summary>
		/// Writes a reference to element as a moniker element with one Id attribute;
		/// sourceRolePlayer and relSerializer are only checked for null here.
		/// </summary>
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
			string id = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			// The id comes from CalculateQualifiedName, so a reference carries the same D-format
			// Guid text that Write puts on the element itself.
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, id);
			writer.WriteEndElement();
		}
		#endregion
		#region Write Method
		/// <summary>
		/// Writes the whole element: start tag, optional namespaces and version, Id, properties,
		/// extension data and children, then the end tag.
		/// </summary>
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
			// When settings supply a schema target namespace, the element is written in it and the
			// domain model namespaces are declared on it; otherwise the plain tag is used.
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
				// The version is written with all four parts, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Id is written first among the attributes, in the D format that CreateInstance parses
			// back into the element id.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extension data is written only when root settings are supplied and nothing has
			// failed so far.
			if (rootElementSettings != null)
			{
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}
			// After a failure the children are skipped, but the end tag below is still written so
			// the element is closed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		#endregion
		#region WriteElements Method
		/// <summary>
		/// Adds no children of its own; child elements come entirely from the base serializer.
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion
		#region CalculateQualifiedName Method
		/// <summary>
		/// The qualified name is only the element's Guid id in D format, which WriteMoniker stores
		/// in the moniker attribute; element is used as an FBAddShape.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods.", MessageId = "1", Justification = "This is generated code a check would have been performed previous to call here.")]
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
			return (element as FBAddShape).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		#endregion
		#region GetMonikerQualifier Method
		/// <summary>
		/// Always returns an empty string: monikers for this class carry only the id, with no
		/// qualifier.
		/// </summary>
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
			return string.Empty;
		}
		#endregion
		#endregion
	}
}
