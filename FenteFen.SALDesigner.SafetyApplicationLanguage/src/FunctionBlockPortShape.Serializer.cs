#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FunctionBlockPortShapeSerializer
	/// <summary>
	/// Serializer FunctionBlockPortShapeSerializerBase for FunctionBlockPortShape.
	/// </summary>
	public class FunctionBlockPortShapeSerializer : FunctionBlockPortShapeSerializerBase
	{
	}

	/// <summary>
	/// Serializer FunctionBlockPortShapeSerializerBase for FunctionBlockPortShape.
	/// </summary>
	public abstract class FunctionBlockPortShapeSerializerBase : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShapeSerializer
	{
		#region Constructor, Reset
		/// <summary>
		/// .ctor
		/// </summary>
		protected FunctionBlockPortShapeSerializerBase()
		{
		}

		/// <summary>
		/// Cleanup the serializer.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Both lookup tables are dropped here so that they are rebuilt the next time they are
			// needed. They are built only once and then cached, so a serializer reused for another
			// directory or domain model would otherwise resolve tag names against stale entries.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region MonikerTagName
		/// <summary>
		/// XML tag name of the given element.
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "functionBlockPortShape"; }
		}
		/// <summary>
		/// Moniker tag name of the given element.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "functionBlockPortShapeMoniker"; }
		}
		/// <summary>
		/// XML attribute name of the given element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion

		#region Read, ReadElements
		/// <summary>
		/// Reads an xml file and deserializes a domain model element and its children.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the directory being read.</param>
		/// <param name="element">ModelElement instance to deserialize the xml into.</param>
		/// <param name="reader">Xml reader for the file containing the model element's data.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}

			// Read all properties from attributes if any.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Process the element tree if not short-circuiting from a property-deserialization error.
			if (!serializationContext.Result.Failed)
			{
				// An empty element has no children. Its properties are already read, and only the
				// final Skip is needed.
				if (!reader.IsEmptyElement)
				{
					// Move the xml reader down an element so that child serializers can read the current
					// element without checking for tag names.  If we're on the last element of a pair of
					// start/end tags move back to the end tag.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

					// Deserialize model element extensions.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					// The loop ends when the reader reaches the end tag or a non-element node, or
					// when an earlier step has failed.
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
					{
						this.ReadElements(serializationContext, element, reader);

						// ReadElements loops until the reader is no longer on an element node.  If
						// that is the case report an error.
						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
						{
							// The unexpected element is reported but not treated as fatal.
							// Skipping it lets the remaining children still be read.
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

							// Let's try to cover up and skip this to whoever is normal processing
							// this element tree.
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Move down past the end element if necessary.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Extend the existing ReadElements to read sub-elements of the current element.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the directory being read.</param>
		/// <param name="element">ModelElement instance to deserialize the xml into.</param>
		/// <param name="reader">Xml reader for the file containing the model element's data.</param>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// This shape adds no child elements of its own, so child reading is left entirely to
			// the node shape serializer.
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion

		#region TryCreateInstance, CreateInstance
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Create an new element in the partition based on the name of the element
		/// and that class's xml serializer.
		/// </summary>
		/// <param name="serializationContext">SerializationContext for the read operation.</param>
		/// <param name="reader">The xml reader which can provide information on the element to be created.</param>
		/// <param name="partition">Partition into which to place the element.</param>
		/// <returns>Instance of a newly created element.</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}

			// Null is returned when the context has already failed or the reader is not positioned
			// on an element.
			global::Microsoft.VisualStudio.Modeling.ModelElement newInstance = null;
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
				{
					string localName = reader.LocalName;
					// The comparison uses the current culture and is case-sensitive, so the tag
					// must match "functionBlockPortShape" exactly. Any other tag falls through to
					// the lookup of derived classes.
					if (string.Compare(localName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
					{
						// This is the default case - go ahead and create a ModelElement since the xml tag
						// specifies the ModelElement corresponding to this.
						newInstance = this.CreateInstance(serializationContext, reader, partition);
					}
					else
					{
						// This is the case where the xml tag has no corresponding ModelElement.  We can use
						// the xml tag as a parameter though in finding the proper element to create.

						// Is the current xml tag a derived DomainClassXmlSerializer that can handle it?
						if (this.derivedClasses == null)
						{
							// The table is built on the first tag that does not match and stays in
							// place until Reset. Classes added to the directory after that are not
							// seen.
							this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
						}

						global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = null;
						// A tag that neither this class nor any concrete descendant claims leaves
						// newInstance null. No error is reported here, so the caller decides
						// whether an unknown element is a failure.
						if ((this.derivedClasses.TryGetValue(localName, out domainClassInfo)) && (domainClassInfo != null))
						{
							// Yup, a derived class handles that tag name.
							newInstance = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FunctionBlockPortShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}

			return newInstance;
		}

		/// <summary>
		/// Create an element in the partition.
		/// This is guaranteed to only be called when the xml tag name matches
		/// the result of the XmlTag method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext for the read operation.</param>
		/// <param name="reader">An xml reader that can provide any other information on the element being created.</param>
		/// <param name="partition">Partition into which to place the element.</param>
		/// <returns>Instance of the newly created element.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Must match the "Id" attribute written by Write, so that a saved shape keeps its
			// identity when it is loaded again.
			string idValue = reader.GetAttribute("Id");
			try
			{
				global::System.Guid id;
				// A missing or empty Id does not stop loading. A fresh Guid is generated and only
				// a message is recorded, so any monikers in the file that pointed at the old
				// identity will not resolve to this shape.
				if (string.IsNullOrEmpty(idValue))
				{
					id = global::System.Guid.NewGuid();
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Accepts any format the Guid constructor parses, such as braced, hyphenated
					// or 32 plain hex digits. Text it cannot parse raises FormatException, which
					// is reported below.
					id = new global::System.Guid(idValue);
				}

				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape(
					partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id));
			}
			catch (global::System.ArgumentNullException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idValue);
			}
			catch (global::System.FormatException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idValue);
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idValue);
			}
			// Reached only after an invalid Id has been reported, so callers must treat null as
			// "no element created", not as a crash.
			return null;
		}

		/// <summary>
		/// A possible TryCreateInstance call on this serializer was passed an xml tag name
		/// that was not the xml tag name for this ModelElement class.
		/// Check derived classes for another possible class to handle the xml tag.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the directory being read.</param>
		/// <param name="domainDataDirectory">Directory for the current DomainModel, allowing access to tag name information about all the other classes in the DomainModel.</param>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);

			// AllDescendants covers every level of inheritance, not just direct subclasses.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape.DomainClassId).AllDescendants;
			if (derivedClasses != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo in derivedClasses)
				{
					// Only concrete classes are instantiated.
					if (!derivedClassInfo.ImplementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws if two descendants share a tag name, so
								// tag names must be unique across the hierarchy.
								this.derivedClasses.Add(tagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}
		#endregion

		#region TryCreateMonikerInstance, CreateMonikerInstance
		private global::System.Collections.Generic.Dictionary<string,global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Create an new moniker in the partition based on the name of the element
		/// and that class's xml serializer.
		/// </summary>
		/// <param name="serializationContext">SerializationContext for the read operation.</param>
		/// <param name="reader">The xml reader which can provide information on the element to be created.</param>
		/// <param name="sourceRolePlayer">Source element for navigation if Moniker is serialized as Role.</param>
		/// <param name="relDomainClassId">DomainClass identifier for relationship for navigation if Moniker is serialized as Role.</param>
		/// <param name="partition">Partition into which to place the element.</param>
		/// <returns>Instance of a newly created moniker.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			// sourceRolePlayer is required here even though it is only passed through.
			// ReadAttribute and the extension helpers receive it.
			if (sourceRolePlayer == null)
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}

			global::Microsoft.VisualStudio.Modeling.Moniker moniker = null;
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
				{
					string localName = reader.LocalName;
					// Uses the same culture-sensitive, case-sensitive rule as TryCreateInstance.
					// The exact tag is "functionBlockPortShapeMoniker".
					if (string.Compare(localName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
					{
						// This is the default case - go ahead and create a Moniker with a class handling the xml tag.
						moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
						// This is the case where the xml tag has no corresponding ModelElement.  We can use
						// the xml tag as a parameter though in finding the proper element to create.

						// Is the current xml tag a derived DomainClassXmlSerializer that can handle it?
						if (this.derivedClassMonikers == null)
						{
							this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						}

						global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = null;
						// An unmatched moniker tag yields null without a message, leaving the
						// decision to the caller.
						if ((this.derivedClassMonikers.TryGetValue(localName, out domainClassInfo)) && (domainClassInfo != null))
						{
							// Yup, a derived class handles that tag name.
							moniker = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FunctionBlockPortShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Create moniker in the partition.
		/// This is guaranteed to only be called when the xml tag name matches
		/// the result of the XmlTag method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext for the read operation.</param>
		/// <param name="reader">An xml reader that can provide any other information on the element being created.</param>
		/// <param name="sourceRolePlayer">Source element for navigation if Moniker is serialized as Role.</param>
		/// <param name="relDomainClassId">DomainClass identifier for relationship for navigation if Moniker is serialized as Role.</param>
		/// <param name="partition">Partition into which to place the element.</param>
		/// <returns>Instance of the newly created moniker.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// MonikerTargetFormat as Moniker
			string monikerKey = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A reference with no Id attribute cannot be resolved. The problem is reported and
			// null is returned instead of a half-built moniker.
			if (string.IsNullOrEmpty(monikerKey))
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				global::System.Guid monikerGuid = new global::System.Guid(monikerKey);
				// The key is normalized to the "D" form so that it compares equal to the Id
				// written by Write and by CalculateQualifiedName. For example,
				// "0123456789ABCDEF0123456789ABCDEF" becomes
				// "01234567-89ab-cdef-0123-456789abcdef".
				monikerKey = monikerGuid.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);

				global::Microsoft.VisualStudio.Modeling.Moniker moniker = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(monikerKey, relDomainClassId, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape.DomainClassId, partition.Store), partition.Store);
				// Location, line and column are recorded so that a moniker that later fails to
				// resolve can be reported at its place in the file.
				moniker.Location = serializationContext.Location;
				global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (global::System.FormatException)
			{
				// monikerKey still holds the raw attribute text here, because it is only
				// overwritten after a successful parse. The message therefore shows what was in
				// the file.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerKey);
				return null;
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerKey);
				return null;
			}
		}

		/// <summary>
		/// A possible TryCreateMonikerInstance call on this serializer was passed an xml tag name
		/// that was not the xml tag name for this ModelElement class.
		/// Check derived classes for another possible class to handle the xml tag.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the directory being read.</param>
		/// <param name="domainDataDirectory">Directory for the current DomainModel, allowing access to tag name information about all the other classes in the DomainModel.</param>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			// Unlike the element table, abstract descendants are not filtered out here. A moniker
			// only names an existing element and never instantiates the class.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape.DomainClassId).AllDescendants;
			if (derivedClasses != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo in derivedClasses)
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Add throws on a duplicate moniker tag name among descendants.
							this.derivedClassMonikers.Add(tagName, derivedClassInfo);
						}
					}
				}
			}
		}
		#endregion

		#region WriteMoniker
		/// <summary>
		/// Write a moniker reference.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the file being written.</param>
		/// <param name="element">ModelElement instance to serialize from.</param>
		/// <param name="writer">Xml writer for the file being written.</param>
		/// <param name="sourceRolePlayer">Source element for navigation if Moniker is serialized as Role.</param>
		/// <param name="relSerializer">Relationship serializer for navigation if relationship is serialized as Role.</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new global::System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new global::System.ArgumentNullException("relSerializer");
			}

			// Calculate the relative moniker path
			string name = this.CalculateQualifiedName(serializationContext.Directory, element);

			// Write the start element (no namespace needed in Moniker case)
			writer.WriteStartElement(this.MonikerTagName);

			// MonikerTargetFormat as Moniker
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, name);
			// Each reference is a single empty element that carries only the Id attribute.
			writer.WriteEndElement();
		}
		#endregion

		#region Write, WriteElements
		/// <summary>
		/// Serializes a domain model element and its children into an xml file.
		/// </summary>
		/// <param name="serializationContext">SerializationContext for the file being written.</param>
		/// <param name="element">ModelElement instance to serialize from.</param>
		/// <param name="writer">Xml writer for the file being written.</param>
		/// <param name="rootElementSettings">Information about the current file (version, Ids, etc.). Could be null if this is not a root element.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new global::System.ArgumentNullException("writer");
			}
			if ((rootElementSettings != null) && (!string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace)))
			{
				// The namespace is written only for a root element whose settings name one. Nested
				// shapes inherit it from their ancestor.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				// Namespace declarations for the domain models are emitted once on the root, so
				// that descendants can use them without redeclaring them.
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// Write version attribute if this is a file-scoped root element.
			if ((rootElementSettings != null) && (rootElementSettings.Version != null))
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write attribute for the Id property.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));

			// Write all properties as attributes.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Serialize model element extensions.
			if (rootElementSettings != null)
			{
				// Extensions are written only for an element written as a file root, and only if
				// nothing has failed so far.
				if (!serializationContext.Result.Failed)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}

			// Write all named child elements.
			if (!serializationContext.Result.Failed)
			{
				// Child elements are skipped once the context has failed, but the end element
				// below is still written so the XML stays well formed.
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Write child element, if any.
		/// </summary>
		/// <param name="serializationContext">SerializationContext for the file being written.</param>
		/// <param name="element">ModelElement instance to serialize from.</param>
		/// <param name="writer">Xml writer for the file being written.</param>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			// No extra child elements are written for this shape beyond those of the base node
			// shape.
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion

		#region Naming
		/// <summary>
		/// XmlTag to fullName relative to the current DomainModel.
		/// </summary>
		/// <param name="directory">XML serializer directory for the current DomainModel.</param>
		/// <param name="element">ModelElement instance to provide name information from.</param>
		/// <returns>Fully qualified name of the element from which to read or write, relative to the current DomainModel.</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			// The qualified name is just the element's Guid in the "D" form. Monikers therefore
			// resolve by identity, not by a name path.
			return ((element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape).Id).ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Given the context, determines the relative moniker path for an element.
		/// </summary>
		/// <param name="directory">XML serializer directory for the current DomainModel.</param>
		/// <param name="element">ModelElement instance to provide name information from.</param>
		/// <returns>Relative moniker path.</returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			// No qualifier is needed, because the Guid-based moniker already identifies the shape
			// within the store.
			return string.Empty;
		}
		#endregion
	}
	#endregion
}
#pragma warning restore 1591
