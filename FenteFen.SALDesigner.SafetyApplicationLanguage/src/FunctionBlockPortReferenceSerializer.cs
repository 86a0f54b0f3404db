using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using ComponentsSerializationBehaviorSerializationMessages = FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer FunctionBlockPortReference for domain class SafetyApplicationLanguage.FunctionBlockPortReference.
	/// </summary>
	public class FunctionBlockPortReferenceSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// This maps XML tag names of concrete descendant classes to their domain class. It stays
		/// null until first needed.
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClasses;
		/// <summary>
		/// This maps moniker tag names of all descendants, including abstract ones, to their domain
		/// class. It stays null until first needed.
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// FunctionBlockPortReferenceSerializer Constructor
		/// </summary>
		public FunctionBlockPortReferenceSerializer() : base()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Reset the serializer by clearing any cached state.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1818:DoNotCallOverridableMethodsInConstructors")]
		public override void Reset()
		{
			base.Reset();
			// Clearing the caches forces both lookup tables to be rebuilt from the domain data
			// directory on next use. This matters if the serializer directory has changed.
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#endregion
		#region Public Properties
		/// <summary>
		/// Gets the local XML element name corresponding to the domain class.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "functionBlockPortReference"; }
		}
		/// <summary>
		/// Gets the local XML element name that will be used for monikers corresponding to the domain class.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "functionBlockPortReferenceMoniker"; }
		}
		/// <summary>
		/// Gets the local XML attribute name that will be used for the attribute corresponding to the moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion
		#region Deserialization helpers
		/// <summary>
		/// Deserializes an instance of the type with the root element as given by <see cref="XmlTagName"/>.
		/// Extension elements should be deserialized in <see cref="ReadElements"/>, and attributes in
		/// <see cref="ReadPropertiesFromAttributes"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="element">Element of the relevant type.</param>
		/// <param name="reader">XML reader positioned on an element matching <see cref="XmlTagName"/>.  Upon
		/// exit from this method, the reader must be positioned on node corresponding to the end of the element
		/// representing this type.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check Arguments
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
			// Read in properties that were emitted as attributes, as well as identifying
			// sub-elements that are not identifying things other than extensions.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Read in extensions if we have non-empty element.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// The reader is moved onto the first child so that extensions and child elements
				// are read from inside this element.
				SerializationUtilities.SkipToFirstChild(reader);
				// Check for extensions.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// elements are read, and we should be sitting on the end tag for the current element.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// ReadElements is expected to consume every child it recognizes. Whatever
					// element remains afterwards is treated as unexpected content.
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Unexpected element - ignore error and skip extra content
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// ReadElements left the reader on an element it did not consume, so it is
						// reported and skipped. Without this skip the reader would not advance and
						// the loop would never end.
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Skip to the end of the current element.
			SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Read in properties of the element being deserialized that were emitted as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">Current model element being deserialized.</param>
		/// <param name="reader">XML reader positioned on the element that is to be deserialized.</param>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Microsoft.VisualStudio.Modeling.PropertyData.SetValueHandler(Microsoft.VisualStudio.Modeling.ModelElement,System.Object)")]
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "string")]
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "boolean")]
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The element must be a FunctionBlockPortReference or a descendant. For any other type
			// the as-cast gives null and the property assignments below would throw.
			var instance = element as FunctionBlockPortReference;
			if (!serializationContext.Result.Failed)
			{
				// An absent attribute leaves PortId at its default. Attributes are read only while
				// no failure has been recorded.
				var readOnlyAttributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "portId");
				if (readOnlyAttributeValue != null)
				{
					#region Handle PortId ReadOnly element.
					Guid normalizedPropertyValue;
					// An unparseable value is reported as ignored and does not fail the load.
					// PortId keeps its current value.
					if (SerializationUtilities.TryGetValue(serializationContext, readOnlyAttributeValue, out normalizedPropertyValue))
					{
						instance.PortId = normalizedPropertyValue;
					}
					else
					{
						// This is reported as a warning-level message, and reading continues with
						// the next attribute.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "portId", typeof(Guid), readOnlyAttributeValue);
					}
					#endregion
				}
			}
			if (!serializationContext.Result.Failed)
			{
				var readOnlyAttributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "lastKnownPath");
				// An absent lastKnownPath leaves the property unchanged. This is also what happens
				// after writing an empty path, since the write side omits it.
				if (readOnlyAttributeValue != null)
				{
					#region Handle LastKnownPath ReadOnly element.
					string normalizedPropertyValue;
					if (SerializationUtilities.TryGetValue(serializationContext, readOnlyAttributeValue, out normalizedPropertyValue))
					{
						instance.LastKnownPath = normalizedPropertyValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "lastKnownPath", typeof(string), readOnlyAttributeValue);
					}
					#endregion
				}
			}
		}
		/// <summary>
		/// Read elements of the specified XmlReader on the model element.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">Current model element being deserialized.</param>
		/// <param name="reader">XML reader to read elements from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		/// <summary>
		/// Attempts to create an instance of a derived type indicated by the tag name of the provided reader. 
		/// The base implementation simply returns null if not given a tag name the same as this class' tag name.
		/// Subclasses should override, checking the tag names for validity.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">XmlReader from which the tag name is fetched.</param>
		/// <param name="partition">Partition</param>
		/// <returns>Instance of the type given the tag name.  Null is returned if the tag name is not recognized.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Check Arguments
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
			// Attempt to create the appropriate type.
			ModelElement newElement = null;
			if (!serializationContext.Result.Failed
					&& !reader.EOF
					&& (reader.NodeType == XmlNodeType.Element))
			{
				String tagName = reader.LocalName;
				// The comparison is case-sensitive. An exact match creates this class; any other
				// tag is looked up among the descendants.
				if (String.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built lazily, on the first tag that does not match this class.
					// It stays cached until Reset clears it.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					if (derivedClasses.TryGetValue(tagName, out domainClassInfo)
							&& (domainClassInfo != null))
					{
						// Creation is delegated to the descendant's own serializer, so the element
						// is built as the derived domain class and not as this one.
						var serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FunctionBlockPortReferenceSerializer;
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			// The result is null when the context has already failed, the reader is not on an
			// element, or the tag is not recognized.
			return newElement;
		}
		/// <summary>
		/// Creates an instance of the XML element assumed to be positioned at the
		/// current XmlReader position.  The reader is assumed to be pointing at a node
		/// identified by our domain-specific tag name.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="reader">Node pointing to our tagname.</param>
		/// <param name="partition">Partition in which the new element will be put.</param>
		/// <returns>Instance of the given type at the specified location.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idAttributeValue = reader.GetAttribute("Id");
			try
			{
				Guid elementId;
				// A missing or empty Id does not stop loading. A fresh Guid is generated and
				// reported as a missing Id, so references to the element saved elsewhere cannot
				// resolve to it.
				if (string.IsNullOrEmpty(idAttributeValue))
				{
					elementId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// A malformed Id makes the Guid constructor throw. The handlers below report
					// it as an invalid value and the method returns null instead of an element.
					elementId = new Guid(idAttributeValue);
				}
				return new FunctionBlockPortReference(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementId));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttributeValue);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttributeValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttributeValue);
			}
			// This is reached only through one of the exception handlers above.
			return null;
		}
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Using the built in StringComparer.CurrentCulture for a case-sensitive comparison.
			derivedClasses = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);
			var derivedDomainClasses = domainDataDirectory.GetDomainClass(FunctionBlockPortReference.DomainClassId).AllDescendants;
			// The null check covers a domain class that reports no descendants, in which case the
			// table stays empty.
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					// Abstract descendants are left out because an element read from XML must be
					// constructed. Their tag names are then unknown to TryCreateInstance, which
					// returns null for them.
					if (!derivedDomainClass.ImplementationClass.IsAbstract)
					{
						var derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if (derivedClassSerializer != null)
						{
							String tagName = derivedClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws ArgumentException if two descendant
								// serializers share a tag name. Tag names must be unique across
								// the hierarchy.
								derivedClasses.Add(tagName, derivedDomainClass);
							}
						}
					}
				}
			}
		}
		#endregion
		#region Moniker Deserialization Support
		/// <summary>
		/// Attempts to create an instance of a derived moniker type indicated by the tag name of the provided reader. 
		/// The base implementation simply returns null if not given a tag name the same as this class' tag name.
		/// Subclasses should override, checking the tag names for validity.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">XmlReader from which the tag name is fetched.</param>
		/// <param name="sourceRolePlayer">Role player for the source role on the relationship being serialized</param>
		/// <param name="relDomainClassId">Id of the relationship containing this moniker</param>
		/// <param name="partition">Partition</param>
		/// <returns>Instance of the type given the tag name.  Null is returned if the tag name is not recognized.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{

			#region Check Arguments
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
			// Attempt to create the appropriate type.
			Moniker newMoniker = null;
			if (!serializationContext.Result.Failed
					&& !reader.EOF
					&& (reader.NodeType == XmlNodeType.Element))
			{
				String tagName = reader.LocalName;
				if (String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					if (derivedClassMonikers.TryGetValue(tagName, out domainClassInfo)
							&& (domainClassInfo != null))
					{
						var serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FunctionBlockPortReferenceSerializer;
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}
		/// <summary>
		/// Creates an instance of the XML element for a Moniker assumed to be positioned at the
		/// current XmlReader position.  The reader is assumed to be pointing at a node
		/// identified by our domain-specific tag name.  Gets the key for the moniker from the
		/// "Id" attribute but clients should override for more sophisticated implementations.
		/// </summary>
		/// <param name="serializationContext">SerializationContext.</param>
		/// <param name="reader">Node pointing to our tagname.</param>
		/// <param name="sourceRolePlayer">Role player for the source role on the relationship being serialized</param>
		/// <param name="relDomainClassId">Id of the relationship containing this moniker</param>
		/// <param name="partition">Partition in which the new Moniker will be put.</param>
		/// <returns>New or resolved instance of the moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			String idAttributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing or empty Id attribute yields no moniker, so the relationship link is
			// dropped after the message is reported.
			if (string.IsNullOrEmpty(idAttributeValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				var elementId = new Guid(idAttributeValue);
				// Create a new moniker with our domain class outside of our base type.
				idAttributeValue = elementId.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the normalized Id, the relationship and this domain class.
				// Resolution later matches an element on these values.
				Moniker moniker = new Moniker(new MonikerKey(idAttributeValue, relDomainClassId, FunctionBlockPortReference.DomainClassId, partition.Store), partition.Store);
				// Location, line and column let later messages about an unresolved moniker point
				// to the position in the file. Line and column are set only when the reader
				// supplies line information.
				moniker.Location = serializationContext.Location;
				var lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idAttributeValue);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idAttributeValue);
				return null;
			}
		}
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Using the built in StringComparer.CurrentCulture for a case-sensitive comparison.
			derivedClassMonikers = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);
			var derivedDomainClasses = domainDataDirectory.GetDomainClass(FunctionBlockPortReference.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					// Unlike the instance lookup table, abstract descendants are kept here. A
					// moniker only names an existing element and never constructs one.
					var derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedClassSerializer != null)
					{
						String monikerTagName = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							// As with element tags, duplicate moniker tag names among descendants
							// make Add throw.
							derivedClassMonikers.Add(monikerTagName, derivedDomainClass);
						}
					}
				}
			}
		}
		#endregion
		#region Serialization helpers
		/// <summary>
		/// Write a model element - used for writing a model element as a moniker in a serialized model.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The model element being serialized as a moniker.</param>
		/// <param name="writer">XML writer to write output to.</param>
		/// <param name="sourceRolePlayer">Role player for the source role on the relationship being serialized</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer that is serializing the moniker.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Check Arguments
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

			// The moniker value is the bare element Id in "D" form. It is the same text that Write
			// emits as the element's Id attribute.
			var idValue = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, idValue);
			writer.WriteEndElement();
		}
		/// <summary>
		/// Serialize a model element instance.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The model element being serialized.</param>
		/// <param name="writer">XML writer to write output to.</param>
		/// <param name="rootElementSettings">Specifies how the element is being serialized.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Check Arguments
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
			#region Used Namespace retrieval
			// Retrieve the used namespaces from the element (extensions only) and use that namespace if one is defined
			// Output the namespaces if we have specified a root element
			// Note that the URI used for the extensions has to be included in the top element of the file.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// If the target namespace is the default then do not create a prefix
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				// Domain model namespaces are declared only when this element is written as the
				// root of a file.
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			#endregion
			#region dslVersion
			// Add additional overal model attributes
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// dslVersion is written only for a root element. Version.ToString(4) throws
				// ArgumentException unless all four version components are defined.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			#endregion

			// The Id is written first so that CreateInstance can read it back and restore the same
			// element identity. The "D" form is culture-independent.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when serializing as a root element.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even after a failure, so the XML written so far stays
			// well-formed.
			writer.WriteEndElement();
		}
		/// <summary>
		/// Writes the properties of an element as XML attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The model element being serialized.</param>
		/// <param name="writer">XML writer to write output to.</param>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "Microsoft.VisualStudio.Modeling.PropertyData.GetValueHandler(Microsoft.VisualStudio.Modeling.ModelElement)")]
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			var instance = element as FunctionBlockPortReference;
			if (!serializationContext.Result.Failed)
			{
				#region Write PortId property.
				// PortId is a Guid and is written on every save, including when it holds its
				// default value.
				var normalizedPropertyValue = instance.PortId;
				var readOnlyAttributeValue = SerializationUtilities.GetString(serializationContext, normalizedPropertyValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "portId", readOnlyAttributeValue);
				}
				#endregion
			}
			if (!serializationContext.Result.Failed)
			{
				#region Write LastKnownPath property.
				// A null or empty path is omitted rather than written as an empty attribute.
				var normalizedPropertyValue = instance.LastKnownPath;
				// Check for null or empty element.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(normalizedPropertyValue))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "lastKnownPath", normalizedPropertyValue);
				}
				#endregion
			}
		}
		/// <summary>
		/// Write elements which need to be serialized into the XML file for the given model element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The model element being serialized.</param>
		/// <param name="writer">XML writer to write output to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		/// <summary>
		/// This function determines the qualifier used by the XML schema to determine the relative root of
		/// the value stored in the moniker. The default will be an empty string which specifies that the
		/// the table is relative to the document root.
		/// 
		/// The syntax for the format is 
		/// /prefix:RootTagname/prefix:ChildTagname.
		/// 
		/// However, the tagname and child tagname can be contained in other namespaces (specified by the prefix).
		/// So long as the prefix:RootTagname  maps to a namespace URI recognized
		/// by the DomainXmlSerializerDirectory provided. The prefix added into the moniker qualifier, is the zero based index 
		/// of the DomainXmlSerializerDirectory containing the namespace in the array provided, returned from 
		/// GetSerializationDirectories(..).
		/// 
		/// In this case, the '/' at the front of the tagname is required to distinguish from an XPath expressin.
		/// </summary>
		/// <param name="directory">Directory</param>
		/// <param name="element">Element</param>
		/// <returns>string</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Arguments
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			// The qualified name is just the Id, which is why GetMonikerQualifier returns an empty
			// qualifier. The element must be a FunctionBlockPortReference, or the as-cast gives
			// null and this line throws.
			return (element as FunctionBlockPortReference).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Retrieves root table name to use in the monikers for this element.
		/// Generally these will be the name of the parent for the element.
		/// Returns empty by default.
		/// </summary>
		/// <param name="directory">Directory</param>
		/// <param name="element">Element</param>
		/// <returns>String for the current Moniker qualifier</returns>
		public override String GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Arguments
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			// An empty qualifier makes the moniker relative to the document root. This relies on
			// element Ids being unique within the document.
			return string.Empty;
		}
		#endregion
	}
}
