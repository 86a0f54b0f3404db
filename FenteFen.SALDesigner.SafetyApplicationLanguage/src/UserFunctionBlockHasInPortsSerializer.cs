using System;
using System.Diagnostics;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// UserFunctionBlockHasInPorts XML domain relationship serializer.
	/// </summary>
	public class UserFunctionBlockHasInPortsSerializer : FunctionBlockBaseHasInPortsSerializer
	{
		#region Constructor, State
		private Dictionary<string,DomainClassInfo> derivedClasses = null;
		private Dictionary<string,DomainClassInfo> derivedClassMonikers = null;

		/// <summary>
		/// UserFunctionBlockHasInPortsSerializer Constructor.
		/// </summary>
		public UserFunctionBlockHasInPortsSerializer() : base()
		{
		}

		/// <summary>
		/// Reset serializer state.
		/// </summary>
		public override void Reset()
		{
			// Both lookup tables are cleared here so the next pass rebuilds them from its own
			// directory instead of reusing tag maps from an earlier store.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#endregion
		#region Public methods

		#region Instances

		/// <summary>
		/// Get the XML tag name for the instance data element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "userFunctionBlockHasInPorts";
			}
		}
		/// <summary>
		/// Get the XML tag name for the moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "userFunctionBlockHasInPortsMoniker"; }
		}
		/// <summary>
		/// Get the name of the attribute that holds the moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		/// <summary>
		/// UserFunctionBlockHasInPorts read and populate.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="element">Element to populate from the serialized data.</param>
		/// <param name="reader">Reader to populate the element.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <see langword="null" />.</exception>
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

			// Check for element attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Once reading attributes has failed, child elements are not read at all; the element
			// is still skipped below so the document position stays consistent.
			if (serializationContext.Result.Failed == false)
			{
				// Check for child elements
				if (reader.IsEmptyElement == false)
				{
					// Step into document element of this instance.
					SerializationUtilities.SkipToFirstChild(reader);
				
					// Read subelements
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// The contained port is read before the generic child loop, so it must come
					// first among the children, after any extensions. In the written form this
					// order matches Write.
					ReadTargetRolePlayer(serializationContext, element, reader);
					// Handle subelements until done or error
					while ((serializationContext.Result.Failed == false)
						&& (reader.EOF == false)
						&& (reader.NodeType == XmlNodeType.Element))
					{
						// ReadElements is expected to consume the child elements it knows. Any
						// element still current afterwards is reported as unexpected and skipped,
						// which also stops the loop from spinning on the same node.
						ReadElements(serializationContext, element, reader);

						if ((serializationContext.Result.Failed == false)
							&& (reader.EOF == false)
							&& (reader.NodeType == XmlNodeType.Element))
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element carries no contained port, so the link cannot be completed.
					// It is reported as dangling rather than failing the whole load.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "UserFunctionBlockHasInPorts");
				}
			}
			
			
			// Advance reader to next element
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Attempts to create a new instance of the domain class mapped to the current element in the XmlReader.
		/// This is a case of read-ahead for instances.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="reader">Reader to deserialize current element within.</param>
		/// <param name="partition">Partition element should be created within.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="partition"/> is <see langword="null" />.</exception>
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

			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Attempt to create an instance with the tag of a derived domain class.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="reader">Reader to deserialize current element within.</param>
		/// <param name="partition">Partition element should be created within.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="partition"/> is <see langword="null" />.</exception>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		/// <summary>
		/// Try to create an instance of an element.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="reader">Reader to deserialize current element within.</param>
		/// <param name="partition">Partition element should be created within.</param>
		/// <param name="derivedTypesOnly">True if only create derived types.</param>
		/// <returns>Instance or null.</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement retVal = null;
			// Elements are relationship
			if ((serializationContext.Result.Failed == false)
				&& (reader.EOF == false)
				&& (reader.NodeType == XmlNodeType.Element))
			{
				// Check to see if the tagname matches the default serializer.
				string tagName = reader.LocalName;
				// Tag names are compared with the current culture, not ordinally. The
				// derived-class tables use the same comparer so lookups stay consistent with this
				// test.
				if (!(derivedTypesOnly) && (String.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0))
				{
					// This is a UserFunctionBlockHasInPorts instance
					retVal = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Test the non-default tagNames for derived relationships.
					if (derivedClasses == null)
					{
						// Initialize the lookup table
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedRelationshipInfo = null;
					// A derived tag resolves to that class's own serializer. The cast assumes
					// every registered derived serializer derives from this class; any other type
					// yields null and the next line throws.
					if (derivedClasses.TryGetValue(tagName, out derivedRelationshipInfo) && derivedRelationshipInfo != null)
					{
						UserFunctionBlockHasInPortsSerializer derivedClassSerializer = (serializationContext.Directory.GetSerializer(derivedRelationshipInfo.Id) as UserFunctionBlockHasInPortsSerializer);
						retVal = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Attempt to create an instance of the domain class mapped to the current element in the XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="reader">Reader to deserialize current element within.</param>
		/// <param name="partition">Partition element should be created within.</param>
		/// <returns>Instance or null.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Get the id if it was specified on the attribute
			string idAttribute = reader.GetAttribute("Id");
			// One try block covers both Guid parsing and construction of the link. A malformed Id
			// is reported as an invalid property and the method returns null instead of throwing.
			try
			{
				// Set the reflected properties and roles and return.
				Guid id;
				// A missing or empty Id is not an error: a fresh Guid is used and a warning is
				// logged. Such a file still loads, but the link's identity changes on every load.
				if (String.IsNullOrEmpty(idAttribute))
				{
					// No Id value was specified, generate a new Id
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The specified Id could be badly formattted
					id = new Guid( idAttribute);
				}
				// Both roles get placeholder assignments, so the link is created before its role
				// players are known. The source and the port are attached later, when the nesting
				// element and ReadTargetRolePlayer supply them.
				return new UserFunctionBlockHasInPorts(
					partition,
					new RoleAssignment[]{
						RoleAssignment.CreatePlaceholderRoleAssignment(UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(UserFunctionBlockHasInPorts.InPortDomainRoleId)},
					new PropertyAssignment[]{
 						new PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id)});
			}
			catch (System.ArgumentNullException )
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			catch (System.FormatException )
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			catch (System.OverflowException )
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			return null;
		}

		/// <summary>
		/// Build a lookup table between derived relationship tag names and the relationship domain class.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Initialize the table
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Initialize the derived classes.
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(UserFunctionBlockHasInPorts.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendantDomainClassInfo in allDescendants)
				{
					// Abstract descendants are left out because no instance of them can be created
					// from a tag.
					if (!(descendantDomainClassInfo.ImplementationClass.IsAbstract))
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendantDomainClassInfo.Id);
						if (serializer != null)
						{
							string derivedXmlTagName = serializer.XmlTagName;
							if (!(String.IsNullOrEmpty(derivedXmlTagName)))
							{
								// Add throws if two descendant serializers report the same tag
								// name. Tag names must therefore be unique among the concrete
								// descendants.
								this.derivedClasses.Add(derivedXmlTagName, descendantDomainClassInfo);
							}
						}
					}
				}
			}
		}
		#endregion
		#region Monikers
		/// <summary>
		/// Attempt to create a moniker instance with the moniker tagname.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="reader">Reader to deserialize current element within.</param>
		/// <param name="sourceRolePlayer">Source rolePlayer containing relationship.</param>
		/// <param name="relDomainClassId">Relationship domain class id.</param>
		/// <param name="partition">Partition element should be created within.</param>
		/// <returns>Moniker instance or null.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="reader"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="sourceRolePlayer"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="partition"/> is <see langword="null" />.</exception>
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
			// Elements are relationship
			if ((serializationContext.Result.Failed == false)
				&& (reader.EOF == false)
				&& (reader.NodeType == XmlNodeType.Element))
			{
				// Check to see if the tagname matches the default serializer.
				string tagName = reader.LocalName;
				// Both the moniker tag and the instance tag are culture-compared. Derived moniker
				// tags go through their own table, built separately from the instance table.
				if (String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedRelationshipInfo = null;
					if (derivedClassMonikers.TryGetValue(tagName, out derivedRelationshipInfo) && derivedRelationshipInfo != null)
					{
						UserFunctionBlockHasInPortsSerializer derivedClassSerializer = (serializationContext.Directory.GetSerializer(derivedRelationshipInfo.Id) as UserFunctionBlockHasInPortsSerializer);
						moniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Attempt to create an instance of the moniker mapped to the current element in the XmlReader.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="reader">Reader to deserialize current element within.</param>
		/// <param name="sourceRolePlayer">Source rolePlayer containing relationship.</param>
		/// <param name="relDomainClassId">Relationship domain class id.</param>
		/// <param name="partition">Partition element should be created within.</param>
		/// <returns>Moniker instance or null.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Reading goes through the helper rather than reader.GetAttribute, so the helper may
			// alter the raw value before it is parsed.
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (String.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					// Parsing and re-printing with format "D" normalises the text. For example,
					// "{0A1B...}" and "0a1b..." both become the same hyphenated lowercase
					// 36-character form, so monikers match the Ids that Write emits.
					Guid monikerGuid = new Guid(monikerValue);
					// Standardize the moniker value format
					monikerValue = monikerGuid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
					
					// Create a moniker
					Moniker createdMoniker = new Moniker(new MonikerKey(monikerValue, relDomainClassId, UserFunctionBlockHasInPorts.DomainClassId, partition.Store), partition.Store);
					// Location, line and column are recorded so that an unresolved moniker can
					// later be reported at its place in the file.
					createdMoniker.Location = serializationContext.Location;
					IXmlLineInfo lineInfo = (reader as IXmlLineInfo);
					if (lineInfo != null)
					{
						createdMoniker.Line = lineInfo.LineNumber;
						createdMoniker.Column = lineInfo.LinePosition;
					}
					return createdMoniker;
				}
				catch (System.FormatException )
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
				}
				catch (System.OverflowException )
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
				}
				return null;
			}
		}

		/// <summary>
		/// Build a lookup table between derived relationship tag names and the relationship domain class.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Initialize the table
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Initialize the derived classes.
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(UserFunctionBlockHasInPorts.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendantDomainClassInfo in allDescendants)
				{
					// Unlike the instance table, abstract descendants are kept here, because a
					// moniker only names an element and does not create one.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendantDomainClassInfo.Id);
					if (serializer != null)
					{
						string derivedXmlTagName = serializer.MonikerTagName;
						if (!(String.IsNullOrEmpty(derivedXmlTagName)))
						{
							this.derivedClassMonikers.Add(derivedXmlTagName, descendantDomainClassInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Moniker serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Writer for this instance.</param>
		/// <param name="sourceRolePlayer">Source rolePlayer containing relationship.</param>
		/// <param name="relSerializer">Relationship serializer.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="writer"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="sourceRolePlayer"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="relSerializer"/> is <see langword="null" />.</exception>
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

			// The moniker value is just the link's Id in "D" form, the same text Write puts in the
			// Id attribute, so a moniker resolves against the written instance.
			string monikerValue = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}
		#endregion
		#region Moniker/Instance writers
		/// <summary>
		/// UserFunctionBlockHasInPorts serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context for the serialization pass.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Writer for this instance.</param>
		/// <param name="rootElementSettings">Root element settings.</param>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="writer"/> is <see langword="null" />.</exception>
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
			
			// Add schema prefixes if this is a root level item
			if ((rootElementSettings != null) && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			// Add version info for root elements
 			if ((rootElementSettings != null) && (rootElementSettings.Version != null))
			{
 				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

 			// Write the id GUID
 			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			// Write the properties
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write extensions for root level items.
			if ((rootElementSettings != null) && (serializationContext.Result.Failed == false))
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			//The single aggregated role domain element should always serialized
			UserFunctionBlockHasInPorts instanceOfElement = element as UserFunctionBlockHasInPorts;
			// The cast assumes the element is a UserFunctionBlockHasInPorts and that InPort is
			// set. If either does not hold, this throws a NullReferenceException rather than
			// writing a partial element.
			ModelElement subElement = instanceOfElement.InPort;
			// The port is written inside the link through its own class's serializer. This nesting
			// is what the reader's ReadTargetRolePlayer expects to find first.
			serializationContext.Directory.GetSerializer(subElement.GetDomainClass().Id).Write(serializationContext, subElement, writer);

			// Connector targets are written only while the pass has not failed. The end tag is
			// written regardless, so the XML stays well formed.
			if (serializationContext.Result.Failed == false)
			{
				// Serialize any connector targets for the relationship.
				this.WriteElements(serializationContext, element, writer);
			}
			// End instance element
			writer.WriteEndElement();
		}

		/// <summary>
		/// Calculate name for the instance.
		/// </summary>
		/// <param name="directory">XmlSerializerDirectory.</param>
		/// <param name="element">Element to generate name for.</param>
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

			// The as-cast assumes the element is this relationship type. Any other type gives a
			// null result and then a NullReferenceException, not an ArgumentException.
			return (element as UserFunctionBlockHasInPorts).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Calculate qualifier for the instance moniker.
		/// </summary>
		/// <param name="directory">XmlSerializerDirectory.</param>
		/// <param name="element">Element to generate name for.</param>
		/// <exception cref="ArgumentNullException"><paramref name="directory"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> is <see langword="null" />.</exception>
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

			// No qualifier is used, because the Guid Id alone is unique within the store.
			return String.Empty;
		}
		#endregion
		#endregion
		#region Implementation methods
		/// <summary>
		/// Override if the serializer serializes the element id.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				// True means the Id attribute is written by this serializer and read back in
				// CreateInstance. Turning it off would break moniker resolution, because monikers
				// carry that Id.
				return true;
			}
		}
		/// <summary>
		/// Use full serializer form if true.
		/// </summary>
		public override bool UsesFullForm
		{
			get { return true; }
		}
		#endregion
	}
}
