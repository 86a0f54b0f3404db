using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializes the CommentReferencesNetworks link. The link element carries its own Id, and the
	/// Network end is written as a moniker child. Only the Network end is read or written here. The
	/// Comment end is taken from the link as it already stands.
	/// </summary>
	public class CommentReferencesNetworksSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Lookup tables from XML tag to derived domain class. They are built on first use, reused
		/// after that, and cleared by Reset. Keys are compared with the current culture, the same
		/// way tag names are compared when read.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same as derivedClasses, but keyed by the moniker tag of each derived class.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Deserialization constructor for CommentReferencesNetworksSerializer.
		/// </summary>
		public CommentReferencesNetworksSerializer ()
		    : base ()
		{
		}
		
		/// <summary>
		/// Reset the serializer back into its default state so that it can be used to
		/// serialize again.
		/// </summary>
		public override void Reset ()
		{
			base.Reset ();
			// Clearing the tables makes the next read rebuild them from the current domain data
			// directory.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// XML tag used to denote a Domain Relationship in an XML stream.
		/// </summary>
		/// <value>Returns "commentReferencesNetworks".</value>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "commentReferencesNetworks";
			}
		}

		/// <summary>
		/// XML tag used to denote a Domain Relationship moniker in an XML stream.  A moniker is a
		/// qualified name and GUID used to identify a Domain Relationship.
		/// </summary>
		/// <value>Returns "commentReferencesNetworksMoniker"</value>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "commentReferencesNetworksMoniker";
			}
		}

		/// <summary>
		/// XML attribute used to denote a Domain Relationship moniker in an XML stream.  A moniker is a
		/// qualified name and GUID used to identify a Domain Relationship.
		/// </summary>
		/// <value>Returns "Id".</value>
		public override string MonikerAttributeName 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		
		/// <summary>
		/// Populate the element based on the XML provided.  The XmlReader provided must be positioned on
		/// the beginning element tag associated with this element.
		/// Upon completion, the XmlReader should be positioned after the end element tag associated with
		/// this element.
		/// </summary>
		/// <remarks>
		/// Normally, when an XML serializer fails, it will attempt repair.  To cause repair to fail, set
		/// the serializationContext.Result.Failed to true.  If repair is not desirable, call Skip before
		/// setting this property.
		/// </remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">XmlReader.</param>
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

			// Attributes are read before any child element. If this fails, all children are
			// skipped, and the reader still moves past the end tag of this element.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				// Check to see if there is anything more to parse
				if (!reader.IsEmptyElement)
				{
					// Skip past the current element
					SerializationUtilities.SkipToFirstChild(reader);

					// Extensions are read first, so in the file they must come before the Network
					// moniker. Whatever follows them is searched for that moniker.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// This consumes children up to and including the first Network moniker. It
					// reports and skips any unknown element found before it.
					ReadTargetRolePlayer(serializationContext, element, reader); 

					// Parse the sub elements in any order
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						// Reads the children that remain after the moniker.
						ReadElements(serializationContext, element, reader);

						// If the sub-parse did not make any progress report & skip
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// ReadElements left the reader on an element it did not consume.
							// Skipping it lets the loop move forward instead of seeing the same
							// node again.
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element has no Network moniker, so the link would have no target.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "CommentReferencesNetworks");
				}
			}
			
			// Skip over this element
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read the Network Role Player Reference
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">Element to populate with data</param>
		/// <param name="reader">XmlReader</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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

			Moniker monikerInstance = null;
			// The Network serializer decides which tags count as a Network moniker. This includes
			// tags of classes derived from Network.
			DomainClassXmlSerializer rolePlayerSerializer = serializationContext.Directory.GetSerializer(Network.DomainClassId);

			// The loop stops at the first moniker it accepts, when a failure is recorded, at the
			// end of input, or at any node that is not an element, such as the parent's end tag.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Requires the element to be a CommentReferencesNetworks, because its Comment is
				// passed as the source role player.
				monikerInstance = rolePlayerSerializer.TryCreateMonikerInstance(serializationContext, reader, (element as CommentReferencesNetworks).Comment, CommentReferencesNetworks.DomainClassId, element.Partition);
                if (monikerInstance != null)
                {
                    // Only the moniker is stored here. The Network role is resolved against the
                    // real element later, so the target may appear later in the file.
                    Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, CommentReferencesNetworks.NetworkDomainRoleId, monikerInstance);
                    // The moniker element is skipped before leaving the loop, so the caller goes
                    // on at the next sibling.
                    SerializationUtilities.Skip(reader);
                    break;
                }

				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}

			// The value is still null if there were no children, if no child was a moniker, or if
			// a failure stopped the loop early.
			if (monikerInstance == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "CommentReferencesNetworks");
			}
		}

		/// <summary>
		/// Populates the properties of a Relationship from incoming xml attributes.  Should only be used by a
		/// MultipleRelationshipXmlSerializer or an R-Tree Serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">XmlReader.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Parses the child elements only.  Should only be used by a
		/// MultipleRelationshipXmlSerializer or an R-Tree Serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">XmlReader.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
	
		/// <summary>
		/// Instantiate an instance of the class targeted by this
		/// serializer. Do not populate the properties. The reader is
		/// passed in so that attributes like Id can be read.
		/// </summary>
		/// <param name="serializationContext">Details for serialization.</param>
		/// <param name="reader">XmlReader with attributes for the target element.</param>
		/// <returns>Relationship instance or null.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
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
			// false: this class's own tag creates this class, and other tags are looked up among
			// derived classes.
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Create an instance of the class derived from the class targeted by this
		/// serializer based on the xml element passed in or return null. Do not
		/// populate the properties of the instance. The reader is
		/// passed in so that attributes like Id can be read.
		/// </summary>
		/// <param name="serializationContext">Details for serialization.</param>
		/// <param name="reader">XmlReader with attributes for the target element.</param>
		/// <returns>Relationship instance or null.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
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
			// true: only derived-class tags are accepted, even if the tag matches this class's own
			// tag.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		/// <summary>
		/// Instantiate an instance of the class targeted by this
		/// serializer or the class from which the element type passed in is derived (if true) or
		/// of the class targeted by this serializer (if false).
		/// Do not populate the properties. The reader is
		/// passed in so that attributes like Id can be read.
		/// </summary>
		/// <param name="serializationContext">Details for serialization.</param>
		/// <param name="reader">XmlReader with attributes for the target element.</param>
		/// <param name="elementType">Element type for which to create an instance.</param>
		/// <param name="derivedTypesOnly">If false, attempt to create an instance of the class targeted by this serializer. Otherwise,
		/// attempt to create an instance of a class derived from the class targeted by this serializer.</param>
		/// <returns>ModelElement instance or null.</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
			// Returns null without reading anything if a failure is already recorded or the reader
			// is not on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string serializedTagName = reader.LocalName;
				if (!derivedTypesOnly && (System.String.Compare(serializedTagName, XmlTagName, System.StringComparison.CurrentCulture) == 0))
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else 
				{
					if (derivedClasses == null)
					{ 
						// The table is built lazily on the first tag that does not match this
						// class's own tag.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo classInfo = null;
					if (derivedClasses.TryGetValue(serializedTagName, out classInfo) && classInfo != null)
					{
						// Requires the serializer registered for each derived class to be a
						// CommentReferencesNetworksSerializer. With any other type, the as-cast
						// gives null and the call throws.
						element = (serializationContext.Directory.GetSerializer(classInfo.Id) as CommentReferencesNetworksSerializer).CreateInstance(serializationContext, reader, partition);	
					}
				}
			}
			return element;
		}

		/// <summary>Create a new instance of ModelElement and populate it.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="reader">XmlReader.</param>
		/// <returns>New domain model element.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// A missing attribute and an empty one are treated the same way below.
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id = Guid.Empty;
				
				if (string.IsNullOrEmpty(idString))
				{
					// A new Guid keeps the link loadable. The warning records that its identity
					// was not read from the file.
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else 
				{
					// A string that is not a Guid throws here. The handlers below report it and
					// return null, so no link is created.
					id = new Guid(idString);
				}
				// Both roles start as placeholders so the link can exist before its ends are
				// known. ReadTargetRolePlayer later attaches the Network end through a moniker.
				return new CommentReferencesNetworks(partition,
					new RoleAssignment[] {RoleAssignment.CreatePlaceholderRoleAssignment(CommentReferencesNetworks.CommentDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(CommentReferencesNetworks.NetworkDomainRoleId)}, 
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			return null;
		}

		/// <summary>
		/// Construct subtype lookup table for this serializer.
		/// Tags in the table are derived from class names.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Uses the same current-culture comparison as the tag test in
			// InternalTryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(CommentReferencesNetworks.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo domainClass in descendants)
				{
					// Abstract classes are left out because no instance of them can be created.
					// The moniker table further down does not filter them.
					if (!domainClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null) 
						{
							string xmlTag = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTag))
							{
								// Add throws ArgumentException if two derived classes have the
								// same tag, so tags must be unique among descendants.
								derivedClasses.Add(xmlTag, domainClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Create a local moniker with a fully-qualified name and instantiate it.
		/// The reader is passed in in case additional information on the current tag is 
		/// needed.
		/// </summary>
		/// <remarks>This method is called for model elements that are references to root or non-contained
		/// elements serialized earlier in the stream that have not yet been instantiated in the store. This method generates
		/// a placeholder moniker for the target of the reference that will be re-hooked up after the target of the relationship
		/// is instantiated.</remarks> 
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">Optional XmlReader.</param>
		/// <param name="sourceRolePlayer">ModelElement that defines the domain role played by the moniker.</param>
		/// <param name="relDomainClassId">GUID of the relationship associated with the moniker.</param>
		/// <param name="store">Store to instantiate the moniker in.</param>
		/// <returns>Moniker instance or nul if unable to create a moniker.</returns>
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
				string serializedTagName = reader.LocalName;
				// A tag that exactly matches this class's own moniker tag goes directly to this
				// class. Any other tag goes through the derived-class moniker table.
				if (System.String.Compare(serializedTagName, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else 
				{
					if (derivedClassMonikers == null)
					{ 
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo classInfo = null;
					if (derivedClassMonikers.TryGetValue(serializedTagName, out classInfo) && classInfo != null)
					{
						moniker = (serializationContext.Directory.GetSerializer(classInfo.Id) as CommentReferencesNetworksSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);	
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Create a local moniker with a fully-qualified name and instantiate it.
		/// </summary>
		/// <remarks>This method is called for model elements that are references to root or non-contained
		/// elements serialized earlier in the stream that have not yet been instantiated in the store. This method generates
		/// a placeholder moniker for the target of the reference that will be re-hooked up after the target of the relationship
		/// is instantiated.</remarks> 
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="reader">Optional XmlReader.</param>
		/// <param name="sourceRolePlayer">ModelElement that defines the domain role played by the moniker.</param>
		/// <param name="relDomainClassId">GUID of the relationship associated with the moniker.</param>
		/// <param name="store">Store to instantiate the moniker in.</param>
		/// <returns>Moniker instance or null if unable to create a moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The Guid is read from the "Id" attribute of the moniker element.
			string monikerStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerStr))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null; 
			}
			try
			{
				// Parsing and writing the Guid back in "D" form makes the key match
				// CalculateQualifiedName. For example, 32 hex digits without hyphens become the
				// 8-4-4-4-12 grouped form, 36 characters long.
				Guid sourceId = new Guid(monikerStr);
				monikerStr = sourceId.ToString("D", CultureInfo.CurrentCulture);		
				Moniker m = new Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(monikerStr, relDomainClassId, CommentReferencesNetworks.DomainClassId, partition.Store), partition.Store);
				// The source location and line position stay with the moniker, so a moniker that
				// cannot be resolved can be traced to its place in the file.
				m.Location = serializationContext.Location;
				
				// Line and column are only set when the reader exposes line information.
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					m.Line = lineInfo.LineNumber;
					m.Column = lineInfo.LinePosition;
				}
				return m;
			}
			catch (FormatException)
			{
				// monikerStr still holds the raw text here, because it is only reassigned after a
				// successful parse.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerStr);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerStr);
				return null;
			}
		}
		
		/// <summary>
		/// Construct subtype moniker lookup table for this serializer.
		/// Tags in the table are derived from class names.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(CommentReferencesNetworks.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo domainClass in descendants)
				{
					// Abstract classes are kept here. Any descendant that has a serializer and a
					// moniker tag is accepted.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null) 
					{
						string xmlTag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTag))
						{
							derivedClassMonikers.Add(xmlTag, domainClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Write the moniker version of the ModelElement.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to write.</param>
		/// <param name="writer">XmlWriter.</param>
		/// <param name="sourceRolePlayer">Source role playing the moniker being written.</param>
		/// <param name="relSerializer">Relationship serializer doing the write.</param>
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

			// For this class, the qualified name is the link's Id in "D" form.
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedName);		
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Write the XML version of the ModelElement.  The serializer will be called
		/// to serialize elements that are serialized as properties and elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to write.</param>
		/// <param name="writer">XmlWriter.</param>
		/// <param name="rootElementSettings">If the ModelElement is being written as the first XML tag in an XML node group, then this
		/// is the settings associated with the serialization. If the ModelElement is not being written as the first XML tag in a node group,
		/// then this value will be null.</param>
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

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// The target namespace and the domain model namespace declarations are written
				// only on a root element. Nested elements do not repeat them.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
			// ToString(4) throws ArgumentException if the Version has fewer than four components,
			// for example one built as 1.0.
			writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Written in "D" form, the same form CreateInstance parses back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when this link is the root element. Read looks for them
			// in every case.
			if (rootElementSettings != null && ! serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			CommentReferencesNetworks instance = element as CommentReferencesNetworks;	
			// Requires the Network end to be set. A null target throws on the next line.
			ModelElement target = instance.Network;
			// The target's own serializer writes the moniker, and it is written before the child
			// elements. Read expects this order, with the moniker found before the remaining
			// children.
			serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).WriteMoniker(serializationContext, target, writer, instance.Comment, this);
			// Once a failure is recorded, child elements are not written, but the element is still
			// closed.
			if (!serializationContext.Result.Failed )
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();			
		}

		/// <summary>
		/// Writes the properties of a Relationship as attributes.  Should only be used by a
		/// MultipleRelationshipXmlSerializer or an R-Tree Serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Writes the child elements only.  Should only be used by a
		/// MultipleRelationshipXmlSerializer or an R-Tree Serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}		

		/// <summary>
		/// Calculate fully qualified name for the ModelElement passed in.
		/// </summary>
		/// <param name="directory">Serialization directory.</param>
		/// <param name="element">Element to calculate qualified name.</param>
		/// <returns>Fully qualified name.</returns>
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
			
			// This is the bare Guid with no scope prefix. This matches the empty string from
			// GetMonikerQualifier.
			return ((element as CommentReferencesNetworks).Id.ToString("D", CultureInfo.CurrentCulture));
		}
		
		/// <summary>
		/// Calculate the scope for the ModelElement passed in to resolve non-fully qualified monikers that result from
		/// SerializeReference calls.
		/// </summary>
		/// <param name="directory">Serialization directory.</param>
		/// <param name="element">Element for calculating scope.</param>
		/// <returns>Scope string for the element passed in.</returns>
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
			
			// Because the scope is empty, SerializeReference never shortens the name when this
			// serializer is the target's.
			return string.Empty;
		}
		
		/// <summary>
		/// Returns true if a moniker should be resolved into a ModelElement reference or false if an ElementHook
		/// should be used.
		/// </summary>
		/// <remarks>When resolving monikers and this property is false, an ElementHook will be used to resolve the
		/// moniker.  If the MonikerizeReference method is called for an element and this property is false,
		/// then the ElementHook used to resolve the moniker will be stored in the source element's ElementHooks
		/// collection.  The hook is preserved in this way in case the serializer is used for multiple passes
		/// and the moniker needs to be reserialized without breaking the link it resolves to.If this
		/// property is true, then the moniker will be resolved to a ModelElement reference and the hook will
		/// be removed from the MonikerHooks collection when the reference is established.</remarks>
		public override bool SerializesId
		{
			get
			{
				// The Id attribute is always written by Write and read by CreateInstance.
				return true;
			}
		}
		
		/// <summary>
		/// Returns true if a moniker should be resolved using FullReferenceResolver or false if it should
		/// be resolved using ReferenceResolver.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Create a moniker for for an element being serialized as a reference.
		/// </summary>
		/// <remarks>This method should create a moniker for an element being serialized as a reference that will be resolved using a ReferenceResolver.
		/// This method should never be called for a serializer that has UsesFullForm equal to true.</remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="sourceElement">Model element providing the resource bing serialized.</param>
		/// <param name="domainClassId">GUID for the class of the element being serialized as a reference.</param>
		/// <param name="monikerString">Moniker string for the element being serialized as a reference.  The string value returned from CalculateQualifiedName when the element was serialized.</param>
		/// <param name="store">Store to create moniker for.</param>
		/// <returns>Moniker.</returns>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			// An empty string also throws ArgumentNullException, not only null.
			if (string.IsNullOrEmpty(monikerString))
			{
				throw new ArgumentNullException("monikerString");
			}
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			
			MonikerKey monikerKey = null;
			// A fully qualified string is used as is. A short name is prefixed with the source's
			// scope, so scope "A" and name "B" give the key "A/B".
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				monikerKey = new MonikerKey(monikerString, CommentReferencesNetworks.DomainClassId, domainClassId, store);
			}
			else 
			{
				string sourceScope = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				monikerKey = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", sourceScope, monikerString), CommentReferencesNetworks.DomainClassId, domainClassId, store);
			}
			return new Moniker(monikerKey, store);
		}

		/// <summary>
		/// Serialize a domain relationship reference.  
		/// When having a serializer in an elementgroup partition and the relationship connects elements
		/// in different elementgroup partitions. This method is called on the reference side that is not in the serializer partition.
		/// So reference elements should not be assumed to be in the same partition as the relationship is in.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="sourceElement">Source role element.</param>
		/// <param name="targetElement">Target role element.</param>
		/// <returns>String reference.</returns>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			if (targetElement == null)
			{
				throw new ArgumentNullException("targetElement");
			}
			
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string qualifiedName = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetScope = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			// A name can be shortened only when the target has a scope and the source shares it.
			if (!string.IsNullOrEmpty(targetScope))
			{
				string sourceScope = serializationContext.Directory.GetSerializer( sourceElement.GetDomainClass().Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (string.Compare(targetScope, sourceScope, System.StringComparison.CurrentCulture) == 0) 
				{
					// Removes the scope and the one separator after it, so "A/B" with scope "A"
					// gives "B". This requires the qualified name to start with the scope followed
					// by a single character.
					string shortName = qualifiedName.Substring(targetScope.Length+1);
					// The short form is used only if it does not itself look fully qualified.
					// Otherwise the full name is kept.
					if (! SimpleMonikerResolver.IsFullyQualified(shortName))
					{
						qualifiedName = shortName;
					}
				}
			}
			return qualifiedName;
		}
	}
}
