/*
 * Reads and writes the VariableUsagesHasUsages relationship as XML for the modeling store, using
 * the serializer directory in the SerializationContext to reach the serializers of other domain
 * classes. Loading starts with TryCreateInstance, which matches the element's tag against this
 * relationship's tag or a derived class's tag and creates a link with placeholder roles and the
 * file's Id. Read then fills the link from the same element: attributes, extensions, the embedded
 * VariableUsage, then any other child elements. References are read through
 * TryCreateMonikerInstance into Monikers keyed on the Id, and are written by WriteMoniker, while
 * Write emits the full form with the VariableUsage nested inside. Two tag lookup tables for
 * derived classes are built lazily on first need and cleared by Reset.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using XmlNodeType = System.Xml.XmlNodeType;
	using XmlReader = System.Xml.XmlReader;
	using XmlWriter = System.Xml.XmlWriter;
	using IXmlLineInfo = System.Xml.IXmlLineInfo;
	using Version = System.Version;
	using System.Collections.ObjectModel;
	
	
	/// <summary>
	/// Serializer VariableUsagesHasUsagesSerializer for domain relationship VariableUsagesHasUsages.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Generated code.")]
	public class VariableUsagesHasUsagesSerializer : DomainRelationshipXmlSerializer
	{	
		/// <summary>
		/// Maps the XmlTagName of each non-abstract descendant class to its DomainClassInfo; null
		/// until ConstructDerivedClassesLookupTable first runs.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of descendant classes to their DomainClassInfo; unlike the table
		/// above it also takes abstract descendants. Null until first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// VariableUsagesHasUsagesSerializer Constructor
		/// </summary>
		public VariableUsagesHasUsagesSerializer() : base()
		{
		}
		
		/// <summary>
		/// Resets local data 
		/// <see cref="DomainXmlSerializer"/>
		/// </summary>
		public override void Reset()
		{
			// Base state is reset first; nulling both tables below makes the next TryCreate call
			// rebuild them from the directory and partition it is given.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#region  XmlOptions properties

		/// <summary>
		/// Gets the value for IRelationshipXmlSerializationBehavior.XmlTagName
		/// for relationship VariableUsagesHasUsages
		/// <see cref="IRelationshipXmlSerializationBehavior"/>
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// InternalTryCreateInstance compares the reader's LocalName against this tag, and
				// Write emits it as the full-form element.
				return "variableUsagesHasUsages";
			}
		}
		
		/// <summary>
		/// Gets the value for IRelationshipXmlSerializationBehavior.MonikerTagName
		/// for relationship VariableUsagesHasUsages
		/// <see cref="IRelationshipXmlSerializationBehavior"/>
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Tag of the short reference element that WriteMoniker writes and
				// TryCreateMonikerInstance matches.
				return "variableUsagesHasUsagesMoniker";
			}
		}

		/// <summary>
		/// Gets the value for IRelationshipXmlSerializationBehavior.MonikerAttributeName
		/// for relationship VariableUsagesHasUsages
		/// <see cref="IRelationshipXmlSerializationBehavior"/>
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// Attribute name used both on the moniker element and when reading it back; its
				// value is the link Id as a GUID string.
				return "Id";
			}
		}

		#endregion

		#region Read Methods
		
		/// <summary>
		/// Reads a relationship, its properties and navigation properties from XML
		/// for relationship VariableUsagesHasUsages
		/// <see cref="IRelationshipXmlSerializationBehavior.Read"/>
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");
			
			// Attributes can only be read while the reader is still on the start tag, so this must
			// come before moving to the children.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Any failure recorded during attribute reading stops further work; Skip moves past
			// the whole element so an enclosing read loop resumes at the next sibling.
			if (serializationContext.Result.Failed)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			
			// An empty element has no child that could supply the VariableUsage, so the link is
			// reported as dangling and skipped.
			if (reader.IsEmptyElement)
			{
			    ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "VariableUsagesHasUsages");
				SerializationUtilities.Skip(reader);
				return;
			}
			
			// Children are expected in this order: extensions, then the VariableUsage element,
			// then any remaining elements handled by the loop below.
			SerializationUtilities.SkipToFirstChild(reader);
			SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
			this.ReadTargetRolePlayer(serializationContext, element, reader);
			// Each remaining child goes to ReadElements; if that leaves the reader on an element
			// it did not consume, the element is reported and skipped so every pass advances the
			// reader.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Read the properties, roles and nesting relationships of this model element.
				this.ReadElements(serializationContext, element, reader);
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			// Moves past the end tag of the relationship element, leaving the reader on the next
			// sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads VariableUsagesHasUsages's target role player
		/// </summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");
			
			ModelElement targetRolePlayer = null;
			
			// The VariableUsage serializer decides which child element can become the target role
			// player.
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(VariableUsage.DomainClassId);
			
			// Scans sibling elements until one yields a role player; the loop stops on a failed
			// result, end of input, or a non-element node such as the parent's end tag.
			while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				// Check for a valid XML element name, else discard and continue.
				targetRolePlayer = serializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (targetRolePlayer != null)
				{ 
					// Fills the VariableUsage role, replacing the placeholder set by
					// CreateInstance; the serializer of the element's actual class then reads its
					// content.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, VariableUsagesHasUsages.VariableUsageDomainRoleId, targetRolePlayer);
					serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).Read(serializationContext, targetRolePlayer, reader);
					// Only the first accepted element becomes the role player; later children are
					// left for the ReadElements loop in Read.
					break;
				}
				// An element the VariableUsage serializer does not accept is reported and skipped,
				// and the scan continues with the next sibling.
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			
			// Reached when no child was accepted, so the VariableUsage role keeps its placeholder.
			if (targetRolePlayer == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "VariableUsagesHasUsages");
			}
		}

		/// <summary>
		/// Reads relationship properties from the Xml for relationship VariableUsagesHasUsages
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Reads the elements, roles and nesting relationships for an instance
		/// of relationship VariableUsagesHasUsages.
		/// <see cref="DomainRelationshipXmlSerializer.ReadElements"/>
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Read relationship properties, roles and nested relationships
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Creates a instance of VariableUsagesHasUsages and reads the relationship properties
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");
			// Passing false lets this relationship's own tag match as well as the tags of derived
			// classes.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Creates a instance of VariableUsagesHasUsages derived types and reads the relationship properties
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");
			// Passing true ignores this relationship's own tag, so only a derived class's tag can
			// produce an element; no match yields null.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
			// Returns null without touching the reader if the context has failed, input is
			// exhausted, or the reader is not on an element; callers treat null as "not this
			// relationship".
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Check for a valid XML element name for this relationships or derived
				string tagName = reader.LocalName;
				// Example: tag "variableUsagesHasUsages" with derivedTypesOnly false creates the
				// link here; the same tag with derivedTypesOnly true falls through to the derived
				// table, which holds only descendants' tags.
				if (!derivedTypesOnly && string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else 
				{
					// The table is built on the first tag that is not this relationship's own and
					// reused until Reset.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass;
					// A matching derived tag hands creation to that class's serializer, so its
					// CreateInstance override builds the derived link; the cast expects that
					// serializer to derive from this one.
					if (this.derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						element = (serializationContext.Directory.GetSerializer(derivedClass.Id) as VariableUsagesHasUsagesSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates a instance of VariableUsagesHasUsages
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id gets a fresh GUID and a MissingId message, so loading
				// continues with a new identity instead of failing.
				if (String.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The Guid constructor throws FormatException on malformed text; the handlers
					// below catch it.
					id = new Guid(idString);
				}
				// Both roles start as placeholders: ReadTargetRolePlayer later fills the
				// VariableUsage role, and the VariableUsages role is not set here. The Id
				// assignment keeps the identity given in the file.
				return new VariableUsagesHasUsages(partition,
					new RoleAssignment[]{
						RoleAssignment.CreatePlaceholderRoleAssignment(VariableUsagesHasUsages.VariableUsagesDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(VariableUsagesHasUsages.VariableUsageDomainRoleId)},
					new PropertyAssignment[]{
						new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)});
			}
			catch(ArgumentNullException)
			{
				// Each parse failure records an invalid-value message with the raw text, and the
				// method returns null instead of throwing.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch(FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch(OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			return (ModelElement)null;
		}
		
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Uses the same culture-sensitive comparison as the direct tag check in
			// InternalTryCreateInstance, so both paths match tags the same way.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// AllDescendants includes classes derived directly or indirectly from the
			// relationship.
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(VariableUsagesHasUsages.DomainClassId).AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					// Abstract classes cannot be instantiated, so they get no entry in this table.
					if (!derivedClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							// Descendants whose serializer is missing or has no tag are left out;
							// if two descendants share a tag, Dictionary.Add throws
							// ArgumentException.
							if (!string.IsNullOrEmpty(tagName))
							{
								this.derivedClasses.Add(tagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}

		#endregion
		
		#region CreateMonikerInstance Methods
		
		/// <summary>
		/// Attempts to create an instance of type <see cref="Moniker"/>
		/// <see cref="DomainRelationshipXmlSerializer.TryCreateMonikerInstance"/>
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
			Moniker result = (Moniker)null;
			// Same guards as InternalTryCreateInstance: with no usable element under the reader,
			// null is returned and nothing is consumed.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// Check for a valid XML element name for this relationship or derived.
				if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// The relationship's own moniker tag is always tried first; there is no
					// derived-only mode for monikers.
					result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else 
				{
					// Built on the first unmatched tag and kept until Reset.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass;
					if (this.derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// A derived moniker tag delegates to that class's serializer, which is
						// cast to this serializer type.
						result = (serializationContext.Directory.GetSerializer(derivedClass.Id) as VariableUsagesHasUsagesSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates an instance of type <see cref="Moniker"/>
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is read through the language's serialization helper, which also
			// receives the source role player.
			string idString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A missing or empty Id yields a MissingMoniker message and no moniker.
			if (String.IsNullOrEmpty(idString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return (Moniker)null;
			}
			try
			{
			
				// Parsing and reformatting in "D" form puts the key in the same text form that
				// CalculateQualifiedName writes: braced or uppercase input becomes lowercase
				// hyphenated 8-4-4-4-12 digits.
				Guid id = new Guid(idString);
				idString = id.ToString("D", CultureInfo.CurrentCulture);
			    // The key combines the normalized Id, the relationship class Id given by the
			    // caller, this relationship's class Id and the store.
			    Moniker moniker = new Moniker(new MonikerKey(idString, relDomainClassId, VariableUsagesHasUsages.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
 				// Readers that do not implement IXmlLineInfo leave the moniker's Line and Column
 				// unset.
 				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
  
			    return moniker;
			}
			catch(FormatException)
			{
				// Malformed text records an invalid-value message and yields null rather than an
				// exception.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), idString);
				return (Moniker)null;
			}
			catch(OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), idString);
				return (Moniker)null;
			}
		}
		
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike ConstructDerivedClassesLookupTable, no abstract-class filter is applied here.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(VariableUsagesHasUsages.DomainClassId).AllDescendants;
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

		#region Write Methods
		
		/// <summary>
		/// Writes a relationship for an instance of VariableUsagesHasUsages
		/// in the form of a moniker. 
		/// <see cref="DomainRelationshipXmlSerializer.WriteMoniker"/>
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
			// For this relationship the qualifier is the link's Id in "D" form, the same form
			// CreateMonikerInstance normalizes to when reading.
			string qualifier = this.CalculateQualifiedName(serializationContext.Directory, element);
  
			writer.WriteStartElement(this.MonikerTagName);
  
			// Writes the moniker attribute for this VariableUsagesHasUsages.
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifier); 
			writer.WriteEndElement();

		}

		/// <summary>
		/// Writes a relationship, its properties and navigation properties to XML
		/// for relationship VariableUsagesHasUsages
		/// <see cref="IRelationshipXmlSerializationBehavior.Write"/>
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");
			// A schema namespace is given only through root settings; the element is then written
			// in that namespace and the domain model namespace declarations are added to it.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != (Version)null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written, as SerializesId promises, so CreateInstance can restore
			// the same identity when reading.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are present and nothing has failed so
			// far.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// The VariableUsage is written as a nested child after the attributes and before the
			// other elements, the position where ReadTargetRolePlayer looks for it.
			ModelElement variableUsage = (element as VariableUsagesHasUsages).VariableUsage;
			serializationContext.Directory.GetSerializer(variableUsage.GetDomainClass().Id).Write(serializationContext, variableUsage, writer);
			// After a failure the remaining elements are skipped, but the end tag is still written
			// so the XML stays well formed.
			if (!serializationContext.Result.Failed)
				this.WriteElements(serializationContext, element, writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the relationship properties for relationship VariableUsagesHasUsages
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// WritePropertiesAsAttributes writes all properties of the relationship as
			// XML attributes.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Writes the elements, roles and nesting relationships for relationship VariableUsagesHasUsages
		/// <see cref="DomainRelationshipXmlSerializer.WriteElements"/>
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// WriteElements writes all elements of the relationship.
			base.WriteElements(serializationContext, element, writer);
		}
		
		#endregion

		#region IRelationshipXmlSerializationBehavior Implementation
		/// <summary>
		/// Gets the value for IRelationshipXmlSerializationBehavior.SerializesId
		/// for relationship VariableUsagesHasUsages
		/// <see cref="IRelationshipXmlSerializationBehavior"/>
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				// True means the full form carries an Id attribute, which Write emits and
				// CreateInstance reads.
				return true;
			}
		}
		
		/// <summary>
		/// Gets the value for IRelationshipXmlSerializationBehavior.UsesFullForm
		/// for relationship VariableUsagesHasUsages
		/// <see cref="IRelationshipXmlSerializationBehavior"/>
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				// True selects the full form, which nests the VariableUsage inside the
				// relationship element.
				return true;
			}
		}
		
		/// <summary>
		/// Gets the value for IRelationshipXmlSerializationBehavior.CalculateQualifiedName
		/// for relationship VariableUsagesHasUsages
		/// <see cref="IRelationshipXmlSerializationBehavior.CalculateQualifiedName"/>
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
			// The qualified name is the link's Id alone, formatted as in Write.
			return (element as VariableUsagesHasUsages).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Gets the value for IRelationshipXmlSerializationBehavior.GetMonikerQualifier
		/// for relationship VariableUsagesHasUsages
		/// <see cref="IRelationshipXmlSerializationBehavior.GetMonikerQualifier"/>
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
			// No qualifier is added, so a moniker for this relationship relies on the Id alone.
			return string.Empty;
		}
		#endregion
	}
}
