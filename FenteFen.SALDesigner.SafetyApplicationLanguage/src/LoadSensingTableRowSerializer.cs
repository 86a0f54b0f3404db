using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer LoadSensingTableRowSerializer for DomainClass LoadSensingTableRow.
	/// </summary>
	public class LoadSensingTableRowSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Built lazily on the first unknown tag and reused until Reset, mapping the XML tag of
		/// each concrete derived class to its class info.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tags of derived classes to their class info; filled lazily and cleared by
		/// Reset, like derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor, Reset
		/// <summary>
		/// LoadSensingTableRowSerializer Constructor
		/// </summary>
		public LoadSensingTableRowSerializer()
			: base()
		{
		}

		/// <summary>
		/// Resets state between serialization and deserialization.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			
			// Cleanup lookup tables in case we were asked to serialize a model
			derivedClasses = null;
			// Both tables are cleared so the next read builds them again from the domain data
			// directory of the partition it is given.
			derivedClassMonikers = null;
		}
		#endregion

		#region XmlTagName
		/// <summary>
		/// Returns name of the XML element that should be used by the parent serializer when serializing contents
		/// of a given element.
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "loadSensingTableRow";
			}
		}
		#endregion

		#region MonikerTagName
		/// <summary>
		/// Returns the designated XML name of the element's moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "loadSensingTableRowMoniker";
			}
		}
		#endregion

		#region MonikerAttributeName
		/// <summary>
		/// Returns the designated XML attribute name of the moniker when it is represented in its compact form (as an attribute
		/// rather than a child element).
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		#endregion
		
		#region Read
		/// <summary>
		/// Reads the state of given model element from the specified XML reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of model element to be deserialized.</param>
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
			
			// Attributes are read before any child element, because the reader is still on the
			// start tag; once it moves to a child they are out of reach.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Once the context reports failure, children are not read, but the Skip at the end
			// still moves the reader past this element.
			if(!serializationContext.Result.Failed)
			{
				// An empty element such as <loadSensingTableRow ... /> has no children and no end
				// tag, so SkipToFirstChild must not run for it.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// Extension data is read before the row's own child elements, so it has to
					// come first in the file.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					while (true)
					{
						// The loop ends at failure, end of file or the first node that is not an
						// element, such as this element's end tag.
						if(serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element)
						{
							break;
						}
						ReadElements(serializationContext, element, reader);
						// If ReadElements leaves the reader on an element, nothing consumed it; it
						// is reported as unexpected and skipped so the loop keeps moving instead
						// of repeating on the same node.
						if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Moves the reader past the end of this element in every case, so the parent
			// serializer resumes at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read an element's properties and roles that are serialized as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of a model element.</param>
		/// <param name="reader">XmlReader.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			LoadSensingTableRow newElmt = element as LoadSensingTableRow;
			
			// Each attribute is read only while the context has no failure; after the first
			// failure the remaining attributes keep their default values.
			if(!serializationContext.Result.Failed)
			{
				string attribVal = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "index");
				// An absent attribute leaves the property at its current value; only a present but
				// unparsable value is reported, and then ignored without failing the read.
				if (attribVal != null)
				{
					int val;
					// Index is read as int while the other five values are long, so an index
					// outside the int range is ignored with a message.
					if(SerializationUtilities.TryGetValue<int>(serializationContext, attribVal, out val)) 
					{
						newElmt.Index = val;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "index", typeof(int), attribVal);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string attribVal = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "x");
				if (attribVal != null)
				{
					long val;
					// X and the four Y values accept any 64-bit integer; a decimal such as "1.5"
					// does not parse and is ignored.
					if(SerializationUtilities.TryGetValue<long>(serializationContext, attribVal, out val)) 
					{
						newElmt.X = val;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "x", typeof(long), attribVal);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string attribVal = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "y1");
				if (attribVal != null)
				{
					long val;
					if(SerializationUtilities.TryGetValue<long>(serializationContext, attribVal, out val)) 
					{
						newElmt.Y1 = val;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "y1", typeof(long), attribVal);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string attribVal = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "y2");
				if (attribVal != null)
				{
					long val;
					if(SerializationUtilities.TryGetValue<long>(serializationContext, attribVal, out val)) 
					{
						newElmt.Y2 = val;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "y2", typeof(long), attribVal);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string attribVal = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "wY1");
				if (attribVal != null)
				{
					long val;
					if(SerializationUtilities.TryGetValue<long>(serializationContext, attribVal, out val)) 
					{
						newElmt.WY1 = val;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "wY1", typeof(long), attribVal);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string attribVal = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "wY2");
				if (attribVal != null)
				{
					long val;
					if(SerializationUtilities.TryGetValue<long>(serializationContext, attribVal, out val)) 
					{
						newElmt.WY2 = val;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "wY2", typeof(long), attribVal);
					}
				}
			}
		}

		/// <summary>
		/// Read an element's roles that are serialized as nested XML elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of a model element.</param>
		/// <param name="reader">XmlReader.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// This class adds no nested elements of its own; everything comes from the base class.
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion
		
		#region TryCreateInstance
		/// <summary>
		/// Create an instance of model element defined in the reader called be reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="partition">The partition where this new element will be created.</param>
		/// <returns>The created model element.</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Type.InvokeMember(System.String,System.Reflection.BindingFlags,System.Reflection.Binder,System.Object,System.Object[])", Justification = "InvokeMember here enables creating new instances.")]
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
			if (serializationContext.Result.Failed == false && reader.EOF == false && reader.NodeType == XmlNodeType.Element)
			{
				
				string localName = reader.LocalName;

				// The tag matching this class creates a LoadSensingTableRow directly; any other
				// tag is looked up among derived classes, and a tag not found there leaves the
				// result null.
				if(string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else 
				{
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
				
					DomainClassInfo elementDomainInfo=null;
					// The created element comes from the derived class's own serializer, so the
					// derived class decides how its instance is built.
					if (derivedClasses.TryGetValue(localName, out elementDomainInfo) && elementDomainInfo != null)
					{
						LoadSensingTableRowSerializer serializer = serializationContext.Directory.GetSerializer(elementDomainInfo.Id) as LoadSensingTableRowSerializer;
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			
			return element;
		}

		/// <summary>
		/// Create and initialize an instance of LoadSensingTableRow.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="partition">The partition where this new element will be created.</param>
		/// <returns>The created model element.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string attribValue = reader.GetAttribute("Id");
			try
			{
				// An absent or empty Id attribute does not stop loading: the row gets a fresh
				// Guid, and the MissingId message records which one was chosen, so references to
				// the old id cannot be resolved later.
				Guid elementId = string.IsNullOrEmpty(attribValue)?Guid.NewGuid():new Guid(attribValue);
				if (string.IsNullOrEmpty(attribValue))
				{
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				return new LoadSensingTableRow(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementId));
			}
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attribValue);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attribValue);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attribValue);
			}
			return null;
		}

		/// <summary>
		/// Construct the dictionary matching xml tag to domain class info
		/// Used when struggling with polymorphism
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Directory of domain data.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> all = domainDataDirectory.GetDomainClass(LoadSensingTableRow.DomainClassId).AllDescendants; 
			
			
			if (all != null)
			{
				foreach(DomainClassInfo derived in all)
				{
					// Abstract classes are skipped because no instance of them can be created from
					// a tag.
					if(derived.ImplementationClass.IsAbstract) continue;
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derived.Id);
					if(serializer != null)
					{
						string localName = serializer.XmlTagName;
						// Classes whose serializer has no tag name cannot appear as elements and
						// are left out of the table.
						if(!string.IsNullOrEmpty(localName))
						{
							derivedClasses.Add(localName, derived);
						}
					}
				}
			}
		}
		#endregion
		
		#region TryCreateMonikerInstance
		/// <summary>
		/// Create an instance of a moniker.
		/// Called TryCreateMonikerInstance since the specified reader could include other monikers (or none at all).
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="sourceRolePlayer">Source RolePlayer</param>
		/// <param name="relDomainClassId">Id of a relationship.</param>
		/// <param name="partition">Partitition.</param>
		/// <returns>Moniker representing a target role player in a relationship.</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Type.InvokeMember(System.String,System.Reflection.BindingFlags,System.Reflection.Binder,System.Object,System.Object[])", Justification = "InvokeMember here enables creating new instances.")]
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
			if (serializationContext.Result.Failed == false && reader.EOF == false && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				// Same dispatch as TryCreateInstance, but on moniker tag names, so a reference to
				// a derived row is handled by that class's serializer.
				if(string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else 
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
				
					DomainClassInfo elementDomainInfo=null;
					if (derivedClassMonikers.TryGetValue(localName, out elementDomainInfo) && elementDomainInfo != null)
					{
						LoadSensingTableRowSerializer serializer = serializationContext.Directory.GetSerializer(elementDomainInfo.Id) as LoadSensingTableRowSerializer;
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			
			return moniker;
		}

		/// <summary>
		/// Create an instance of a moniker
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="sourceRolePlayer">ModelElement of Source RolePlayer</param>
		/// <param name="relDomainClassId">Id of a relationship.</param>
		/// <param name="partition">Partitition.</param>
		/// <returns>Moniker representing a target role player in a relationship.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string elementId = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing or empty moniker attribute is reported and yields null rather than an
			// exception, so reading can continue past this reference.
			if (string.IsNullOrEmpty(elementId))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid monikerId = new Guid(elementId);
				// The Id is rewritten in the "D" format (hyphenated, no braces) so that a moniker
				// written as "{...}" or without hyphens produces the same key as the one built
				// from the element's own Id in CalculateQualifiedName.
				elementId = monikerId.ToString("D", CultureInfo.CurrentCulture);
				// The key pairs the id with the relationship and the LoadSensingTableRow class id,
				// so the same Guid string used under another relationship produces a separate
				// moniker.
				Moniker moniker = new Moniker(new MonikerKey(elementId, relDomainClassId, LoadSensingTableRow.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
	
				// Line and column are recorded only when the reader exposes IXmlLineInfo;
				// otherwise the moniker keeps only the file location from the context.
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
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), elementId);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), elementId);
			}
			return null;
		}

		/// <summary>
		/// Construct the dictionary matching xml tag to domain class info
		/// Used when struggling with polymorphism
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Directory of domain data.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> all = domainDataDirectory.GetDomainClass(LoadSensingTableRow.DomainClassId).AllDescendants; 
			
			
			if (all != null)
			{
				foreach (DomainClassInfo derived in all)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derived.Id);
					if (serializer != null)
					{
						string localName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(localName))
						{
							derivedClassMonikers.Add(localName, derived);
						}
					}
				}
			}
		}
		#endregion
		
		#region WriteMoniker
		/// <summary>
		/// Writes out the moniker of the target role player for a embedding relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of a model element.</param>
		/// <param name="writer">XmlWriter.</param>
		/// <param name="sourceRolePlayer">The object serving as the source in this relationship.  This object has already been serialized, so the extension manager may record a reference to element instead.</param>
		/// <param name="relSerializer">Serializer for the relationship.</param>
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
			// The qualifier written here is the row's Id, which is what CreateMonikerInstance
			// parses back as a Guid.
			string qualifier = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifier);
			writer.WriteEndElement();
		}
		#endregion
		
		#region Write
		/// <summary>
		/// Serializes the element to the specified writer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of a model element.</param>
		/// <param name="writer">XmlWriter.</param>
		/// <param name="rootElementSettings">Settings for root element.</param>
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
			// A schema namespace is written only when root settings carry one, meaning this row is
			// the document root; as a nested element it inherits the parent's namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{	
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if(rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written, in "D" format, so that reading restores the same identity
			// through CreateInstance.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only for the root element, matching Read, which asks for them
			// on every element.
			if((rootElementSettings != null) && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if(!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write an element's properties and roles that are serialized as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of a model element.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			LoadSensingTableRow instanceOfLoadSensingTableRow = element as LoadSensingTableRow;
			// Attributes are written in the order index, x, y1, y2, wY1, wY2; each is skipped once
			// the context has failed.
			if(!serializationContext.Result.Failed)
			{
				int propValue = instanceOfLoadSensingTableRow.Index;
				// A failure while converting to text drops that attribute and also stops the ones
				// after it.
				string stringValue = SerializationUtilities.GetString<int>(serializationContext, propValue);

				if(!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "index", stringValue);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				long propValue = instanceOfLoadSensingTableRow.X;
				string stringValue = SerializationUtilities.GetString<long>(serializationContext, propValue);

				if(!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "x", stringValue);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				long propValue = instanceOfLoadSensingTableRow.Y1;
				string stringValue = SerializationUtilities.GetString<long>(serializationContext, propValue);

				if(!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "y1", stringValue);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				long propValue = instanceOfLoadSensingTableRow.Y2;
				string stringValue = SerializationUtilities.GetString<long>(serializationContext, propValue);

				if(!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "y2", stringValue);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				long propValue = instanceOfLoadSensingTableRow.WY1;
				string stringValue = SerializationUtilities.GetString<long>(serializationContext, propValue);

				if(!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "wY1", stringValue);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				long propValue = instanceOfLoadSensingTableRow.WY2;
				string stringValue = SerializationUtilities.GetString<long>(serializationContext, propValue);

				if(!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "wY2", stringValue);
				}
			}
		}

		/// <summary>
		/// Write an element's roles that are serialized as nested XML elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance of a model element.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Nothing is written beyond the base class's nested elements; the row's data lives
			// entirely in attributes.
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion
		
		#region CalculateQualifiedName
		/// <summary>
		/// Called by the serialization process to obtain a qualifier to save into the optional moniker attribute associated with this element.
		/// Distinct model elements within a containment subtree should not return the same qualifier.  If the metadata correctly describes the
		/// uniqueness constraints on a ProgId, the serialization system will ensure that monikers are disambiguated from one another.
		/// </summary>
		/// <param name="directory">Directory of domain classes and relationships for the domain model containing this serializer.  Can be used to retrieve serializers for domain classes and other information about the domain model.</param>
		/// <param name="element">Instance of a model element.</param>
		/// <returns>Qualifier value.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			LoadSensingTableRow instanceOfLoadSensingTableRow = element as LoadSensingTableRow;

			// The qualifier is the element Id in "D" format, the same form CreateMonikerInstance
			// normalizes to, so a written moniker can be matched back to its row on reading.
			return instanceOfLoadSensingTableRow.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		#endregion
		
		#region GetMonikerQualifier
		/// <summary>
		/// Determine the qualifier to use in the moniker for a particular instance.
		/// </summary>
		/// <param name="directory">Directory of domain classes and relationships for the domain model containing this serializer.  Can be used to retrieve serializers for domain classes and other information about the domain model.</param>
		/// <param name="element">Instance of LoadSensingTableRow for which moniker will be generated.</param>
		/// <returns>the string to use for the qualifier; a value of string.Empty means this qualifier should not be used in the moniker for the supplied instance</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			// Returning string.Empty means no qualifier goes into the moniker for any instance;
			// CalculateQualifiedName supplies the identifying Id instead.
			return string.Empty;
		}
		#endregion
	}
}
