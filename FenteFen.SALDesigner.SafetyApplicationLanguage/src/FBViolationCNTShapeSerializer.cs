using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

#pragma warning disable 429 // unreachable expression
#pragma warning disable 162 // unreachable code
		

// Microsoft recommends disabling StyleCop errors in auto-generated code 
// https://msdn.microsoft.com/en-us/library/bb383973.aspx
#pragma warning disable 1591 
#pragma warning disable 1570
#pragma warning disable 1584
#pragma warning disable 1658

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// FBViolationCNTShape XML serializer class.
	/// </summary>
	public abstract class FBViolationCNTShapeSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShapeSerializer
	{
		/// <summary>
		/// Lookup table of derived classes, keyed by their XML tag name.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		
		/// <summary>
		/// Lookup table of derived classes, keyed by their moniker XML tag name.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		protected FBViolationCNTShapeSerializerBase()
		{
		}
		
		/// <summary>
		/// Reset state.
		/// </summary>
		public override void Reset()
		{
			// The lookup tables are cleared as well, so the next use rebuilds them from the
			// directory then in effect.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		/// <summary>
		/// Name of this type's xml tag.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Existing files hold this tag, and TryCreateInstance matches against it, so
				// renaming it stops older diagrams from loading as this shape.
				return "fBViolationCNTShape";
			}
		}
		
		/// <summary>
		/// Name of this type's moniker xml tag.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "fBViolationCNTShapeMoniker";
			}
		}
		
		/// <summary>
		/// Name of this type's moniker ID attribute name.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// CreateInstance and Write use the literal "Id" rather than this property. Any
				// change here must be made in all three places.
				return "Id";
			}
		}
		
		/// <summary>
		/// Reads the serialized element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element instance. This will be null if called on a type instead of instance.</param>
		/// <param name="reader">XML reader to read serialized data.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/>, <paramref name="element"/>, or <paramref name="reader"/> is null.</exception>
		/// <exception cref="SerializationException">An error occurred while reading from <paramref name="reader"/>.</exception>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Preconditions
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
			
			// Attributes are read first. Child elements are only processed if this step did not
			// record a failure.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// Only process if all properties were serialized as attributes.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Skip to first child.
				SerializationUtilities.SkipToFirstChild(reader);
				
				// Read custom extension.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				
				// Read one child at a time until we error out or reach the end.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// After this call, a reader still positioned on an element means the child was
					// not recognized.
					this.ReadElements(serializationContext, element, reader);
					
					// Verify that unrecognized element was fully read.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Skipping the unread child guarantees the loop advances; without it the
						// same element would be seen again on every pass.
						SerializationUtilities.Skip(reader);
					}
				}
			}
			
			// This runs even after a failure or for an empty element. It moves the reader past
			// this element's end tag so the caller resumes at the next sibling.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Reads one element.
		/// </summary>
		/// <exception cref="SerializationException">An error occurred while reading from <paramref name="reader"/>.</exception>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Try to create a model element of this serializer type based on type of element found in the <paramref name="reader"/>, and
		/// then read the element into its properties. If new instance is created, it will have been added to
		/// <paramref name="partition"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XML reader to read serialized data.</param>
		/// <param name="partition">Partition, which will own the new element.</param>
		/// <returns>New element or <c>null</c>, if neither this type, not any derived type is recognized at the current <paramref name="reader"/> position.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/>, <paramref name="reader"/>, or <paramref name="partition"/> is null.</exception>
		/// <exception cref="SerializationException">An error occurred while reading from <paramref name="reader"/>.</exception>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Preconditions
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
			
			ModelElement result = null;
			
			// Only process if not failed and we are on a valid element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// LocalName ignores any namespace prefix, so a prefixed tag matches the same as an
				// unprefixed one.
				string localName = reader.LocalName;
				
				// Is it this Xml tag?
				if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					result = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Try to look it up among the derived classes.
					if (this.derivedClasses == null)
					{
						// The table is built lazily on the first tag that is not this type's own,
						// then reused until Reset.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					DomainClassInfo instanceInfo = null;
					// An unknown tag leaves result null without moving the reader, so the caller
					// can offer the element to another serializer.
					if (this.derivedClasses.TryGetValue(localName, out instanceInfo) && instanceInfo != null)
					{
						FBViolationCNTShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(instanceInfo.Id) as FBViolationCNTShapeSerializerBase;
						result = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Create a new model element of this serializer's type, and then read the element into its properties.
		/// If new instance is created, it will have been added to <paramref name="partition"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XML reader to read serialized data.</param>
		/// <param name="partition">Partition, which will own the new element.</param>
		/// <returns>New element and never <c>null</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/>, <paramref name="reader"/>, or <paramref name="partition"/> is null.</exception>
		/// <exception cref="SerializationException">An error occurred while reading from <paramref name="reader"/>.</exception>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string value;
			Guid identifier;
			
			// Read data for ID property.
			value = reader.GetAttribute("Id");
			try
			{
				if (string.IsNullOrEmpty(value))
				{
					// A missing Id gets a fresh Guid and a warning, and the element is still
					// created. Each load of such a file gives it a different Id, so no stored
					// moniker can refer to it.
					identifier = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, identifier);
				}
				else
				{
					// The Guid constructor throws FormatException for text that is not a Guid in
					// one of the accepted layouts.
					identifier = new Guid(value);
				}
				
				// The new shape is added to the partition with the Id read or generated above.
				return new FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNTShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, identifier));
			}
			catch (ArgumentNullException)
			{
				// Each parse failure is reported as an invalid Id, and the method then returns
				// null instead of throwing.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), value);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), value);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), value);
			}
			
			return null;
		}
		
		/// <summary>
		/// Constructs lookup table for all derived types of this serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The current-culture comparer matches the string.Compare used for this type's own
			// tag, so both lookups follow the same matching rule.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			
			ReadOnlyCollection<DomainClassInfo> types = domainDataDirectory.GetDomainClass(FBViolationCNTShapeBase.DomainClassId).AllDescendants;
			if (types != null)
			{
				foreach (DomainClassInfo domainClass in types)
				{
					// Abstract descendants are left out because no instance of them can be
					// created; the moniker table below includes them.
					if (!domainClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws ArgumentException if two concrete
								// descendants' serializers report the same tag name.
								this.derivedClasses.Add(tagName, domainClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Try to create a moniker model element of this serializer type based on type of element found in the <paramref name="reader"/>,
		/// and then initialize it from its serialized data. If new instance is created, it will have been added to
		/// <paramref name="partition"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XML reader to read serialized data.</param>
		/// <param name="sourceRolePlayer">The source role player for the new monikerized reference.</param>
		/// <param name="relDomainClassId">The domain class ID for relationship that we are serializing.</param>
		/// <param name="partition">Partition, which will own the new element.</param>
		/// <returns>New model element or null.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/>, <paramref name="reader"/>,
		/// <paramref name="sourceRolePlayer"/>, or <paramref name="partition"/> is null.</exception>
		/// <exception cref="SerializationException">An error occurred while reading from <paramref name="reader"/>.</exception>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Preconditions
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
			
			Moniker result = null;
			
			// Only process if not failed and we are on a valid element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// As above, the prefix plays no part in matching the moniker tag.
				string localName = reader.LocalName;
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Try to look it up among the derived classes.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					DomainClassInfo instanceInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out instanceInfo) && instanceInfo != null)
					{
						FBViolationCNTShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(instanceInfo.Id) as FBViolationCNTShapeSerializerBase;
						result = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Create a new model moniker element of this serializer's type, and then initialize it from its serialized data.
		/// If new instance is created, it will have been added to <paramref name="partition"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XML reader to read serialized data.</param>
		/// <param name="sourceRolePlayer">The source role player for the new monikerized reference.</param>
		/// <param name="relDomainClassId">The domain class ID for relationship that we are serializing.</param>
		/// <param name="partition">Partition, which will own the new element.</param>
		/// <returns>New model element or null.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/>, <paramref name="reader"/>,
		/// <paramref name="relDomainClassId"/>, <paramref name="sourceRolePlayer"/>, or <paramref name="partition"/> is null.</exception>
		/// <exception cref="SerializationException">An error occurred while reading from <paramref name="reader"/>.</exception>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string idValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(idValue))
			{
				// A reference with no Id is reported and skipped rather than throwing, so loading
				// can continue.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			
			try
			{
				Guid idAsGuid = new Guid(idValue);
				// Normalizing to the "D" format makes the key match what CalculateQualifiedName
				// writes, whatever form the file used. For example, 32 hex digits without hyphens,
				// or the same digits in braces, both become the lowercase 8-4-4-4-12 hyphenated
				// form.
				idValue = idAsGuid.ToString("D", CultureInfo.CurrentCulture);
				// The key ties the Id to the relationship being read and to this domain class. The
				// target element is looked up later, when monikers are resolved, not here.
				Moniker moniker = new Moniker(new MonikerKey(idValue, relDomainClassId, FBViolationCNTShapeBase.DomainClassId, partition.Store), partition.Store);
				// Location, line and column let an unresolved-reference message point at the place
				// in the file.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				// Line information is only available when the reader implements IXmlLineInfo;
				// otherwise line and column stay unset.
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				// ArgumentNullException is not caught here because null and empty values have
				// already returned above.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idValue);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), idValue);
				return null;
			}
		}
		
		/// <summary>
		/// Constructs lookup table for all derived types of this serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The same comparer as the instance table, matching the compare against
			// MonikerTagName.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			
			ReadOnlyCollection<DomainClassInfo> types = domainDataDirectory.GetDomainClass(FBViolationCNTShapeBase.DomainClassId).AllDescendants;
			if (types != null)
			{
				foreach (DomainClassInfo domainClass in types)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Dictionary.Add throws ArgumentException if two descendants'
							// serializers report the same moniker tag name.
							this.derivedClassMonikers.Add(tagName, domainClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Writes the serialized version of relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="sourceRolePlayer">The source role player for the monikerized element.</param>
		/// <param name="relSerializer">Relationship serializer for the sourceRolePlayer.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/>,
		/// <paramref name="element"/>, <paramref name="writer"/>, <paramref name="sourceRolePlayer"/>, or
		/// <paramref name="relSerializer"/> is null.</exception>
		/// <exception cref="SerializationException">An error occurred while writing to <paramref name="writer"/>.</exception>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Preconditions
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
			
			string value;
			
			// Create qualified moniker name.
			value = this.CalculateQualifiedName(serializationContext.Directory, element);
			
			// Write serialized details.
			writer.WriteStartElement(this.MonikerTagName);
			// The moniker carries only the Id attribute, not the shape's other properties.
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, value);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Write out a serialized instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="rootElementSettings">Settings required to serialize element as root-level element on XML file.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/>,
		/// <paramref name="element"/>, or <paramref name="writer"/> is null.</exception>
		/// <exception cref="SerializationException">An error occurred while writing to <paramref name="writer"/>.</exception>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Preconditions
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
			
			// The namespace and the domain model namespace declarations are written only when this
			// shape is the root with a target namespace.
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
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			
			// Write ID property.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			
			// Write all properties as attributes (even those that were specified as elements).
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Write out any custom extensions.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only when root settings are supplied, and only if no
				// error has been recorded so far.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			
			// Write out all custom element children.
			if (!serializationContext.Result.Failed)
			{
				// Children are skipped once an error is recorded, but the end tag below is still
				// written so the XML stays well formed.
				this.WriteElements(serializationContext, element, writer);
			}
			
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Write out elements that were not serialized as attributes of <paramref name="element"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/>,
		/// <paramref name="element"/>, or <paramref name="writer"/> is null.</exception>
		/// <exception cref="SerializationException">An error occurred while writing to <paramref name="writer"/>.</exception>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Calculate unique ID for the given element within serializationContext.Directory. For instance, this will fully qualify the element name.
		/// This ID will be used to refer to specific element.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Element instance</param>
		/// <returns>Unique ID.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="directory"/> or <paramref name="element"/> is null.</exception>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Preconditions
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			
			FBViolationCNTShape actualElement = element as FBViolationCNTShape;
			// The element must be an FBViolationCNTShape; this check runs only in debug builds.
			Debug.Assert(actualElement != null);
			// For example, a 36-character hyphenated string such as the one written as the
			// element's Id attribute.
			return ((ModelElement)actualElement).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Returns string used to prefix all elements created by this serializer type. Used by CalculateQualifiedName().
		/// </summary>
		/// <remarks>
		/// Serializers that have specific XML namespace require prefix value to qualify element ID. That value should not be empty.
		/// </remarks>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Element instance</param>
		/// <returns>Element ID qualifier or empty string.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="directory"/> or <paramref name="element"/> is null.</exception>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Preconditions
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			
			// With an empty qualifier the Guid alone identifies the element.
			return string.Empty;
		}
	}
	
	/// <summary>
	/// FBViolationCNTShape XML serializer class.
	/// </summary>
	public class FBViolationCNTShapeSerializer : FBViolationCNTShapeSerializerBase
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public FBViolationCNTShapeSerializer()
		{
		}
	}
}
