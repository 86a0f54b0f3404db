/*
 * Reads and writes one SafetyApplicationHasNetworks link as XML, nesting its Network role player
 * inside the link's own element. Read takes attributes first, then extensions, then the single
 * Network child, then any remaining child elements, and Write emits them in that same order so the
 * two stay compatible. Instance and moniker creation match the current tag name against this
 * class's own tags first, then against tag tables for descendant link classes. Those tables are
 * built lazily into two fields and kept until Reset clears them. Links are referenced by monikers
 * whose value is the link's Id Guid in "D" format.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	//An instance of this serializer is employed to serialize
	//an instance of the SafetyApplicationHasNetworks domain relationship.
	public class SafetyApplicationHasNetworksSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Maps the XML tag name of each non-abstract descendant link class to its domain class. It
		/// stays null until a tag other than this class's own is seen, and Reset sets it back to
		/// null.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of descendant link classes to their domain classes; unlike
		/// derivedClasses, abstract descendants are kept here.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor
        
        public SafetyApplicationHasNetworksSerializer()
            : base()
        {
        }

        #endregion
        
        /// <summary>
        /// Drops both lookup tables so the next read rebuilds them from the serializer directory
        /// then in use.
        /// </summary>
        public override void Reset()
        {
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
        }
		
		#region Properties

		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "safetyApplicationHasNetworks";
			}
		}
		
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "safetyApplicationHasNetworksMoniker";
			}
		}
		
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The moniker uses the same attribute name that Write puts on the full element,
				// and its value is the link's Guid.
				return "Id";
			}
		}
		#endregion
		#region Serialization

		#region Read instance

		/// <summary>
		/// Expects the reader on the link's start tag and always leaves it past that element, even
		/// when reading fails part way.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (reader == null) throw new ArgumentNullException("reader");

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// If attribute reading failed, the body is not parsed at all, and the Skip at the end
			// discards the whole element.
			if (!serializationContext.Result.Failed)
			{
				// An empty element cannot hold a Network child, so the link would have no target
				// and is reported as dangling.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// The Network element must be the first child after extensions, matching the
					// order Write uses.
					this.ReadTargetRolePlayer(serializationContext, element, reader);

					// Each pass lets ReadElements consume what it recognises; an element still
					// left over is reported and skipped, and the loop tries again. The loop stops
					// at the end tag, at EOF, or on failure.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "SafetyApplicationHasNetworks");
				}
			} 

			// Moves past this element's end tag so the caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Walks sibling elements until one can be created as a Network. Unknown elements before it
		/// are reported and skipped, and the loop stops after the first match, so only one Network
		/// is attached.
		/// </summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (reader == null) throw new ArgumentNullException("reader");

			ModelElement targetRolePlayer = null;

			DomainClassXmlSerializer rolePlayerSerializer = serializationContext.Directory.GetSerializer(Network.DomainClassId);

			// Deserialize the role player instance.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// The Network serializer may return an instance of a class derived from Network,
				// which is why the actual class Id is used below to choose the serializer that
				// reads it.
				targetRolePlayer = rolePlayerSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				
				if (targetRolePlayer != null)
				{
					DomainRoleInfo.SetRolePlayer(element as ElementLink, SafetyApplicationHasNetworks.NetworkDomainRoleId, targetRolePlayer);
					Guid classId = targetRolePlayer.GetDomainClass().Id;
					serializationContext.Directory.GetSerializer(classId).Read(serializationContext, targetRolePlayer, reader);
					break;
				}
				else
				{
					ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}					
			}

			// Reached when the children ran out, reading failed, or EOF came before any Network
			// element could be created.
			if (targetRolePlayer == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "SafetyApplicationHasNetworks");
			}
		}
		
		/// <summary>
		/// Only forwards to the base; the link declares no attribute properties of its own here.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) 
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		/// <summary>
		/// Only forwards to the base; it is called in Read's loop after the Network child.
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) 
		{				
			base.ReadElements(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Accepts this class's own tag or any descendant's tag.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (reader == null) throw new ArgumentNullException("reader");
			if (partition == null) throw new ArgumentNullException("partition");
			
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Accepts only descendant tags, so an element carrying this class's own tag yields null.
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (reader == null) throw new ArgumentNullException("reader");
			if (partition == null) throw new ArgumentNullException("partition");
			
			ModelElement element = this.InternalTryCreateInstance(serializationContext, reader, partition, true);
			
			return (element as ElementLink);
		}
		
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				// Tag names are compared case-sensitively under the current culture.
				if (!derivedTypesOnly && String.Compare(name, XmlTagName, StringComparison.CurrentCulture) == 0)
					element = CreateInstance(serializationContext, reader, partition);
				else
				{
					if (this.derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					DomainClassInfo domainClass = null;
					// The descendant's own serializer creates the element, so the instance has the
					// derived link type; tags found in neither place leave the result null.
					if (derivedClasses.TryGetValue(name, out domainClass) && domainClass != null)
						element = (serializationContext.Directory.GetSerializer(domainClass.Id) as SafetyApplicationHasNetworksSerializer).CreateInstance(serializationContext, reader, partition);
				}
			}
			
			return element;
		}
		
		/// <summary>
		/// A missing Id still produces a link, with a fresh Guid and a MissingId message; a
		/// malformed Id produces null. Both roles start as placeholders, and ReadTargetRolePlayer
		/// later fills in the Network role.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) 
		{
			// Extract the Id from the XmlReader.  Create a new one if missing.
			string idValue = reader.GetAttribute("Id"); 
			try 
			{			
				Guid id;			
				if (String.IsNullOrEmpty(idValue))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A string that does not parse as a Guid, such as "abc", throws
					// FormatException and is reported through the catch blocks below.
					id = new Guid(idValue);
				}
				return new SafetyApplicationHasNetworks(partition, new RoleAssignment[]{RoleAssignment.CreatePlaceholderRoleAssignment(SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId),RoleAssignment.CreatePlaceholderRoleAssignment(SafetyApplicationHasNetworks.NetworkDomainRoleId)}
					, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
				);
			}
			catch(ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			// Only reached after an invalid Id has been reported; callers treat null as "not
			// created".
			return null;
		}
		
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Filled with a fresh dictionary on each call, which happens only while the field is
			// null.
			this.derivedClasses = new Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);
			
            ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(SafetyApplicationHasNetworks.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo childDomainClass in descendants)
				{
					// Abstract descendants are left out because no instance of them can be
					// created.
					if (childDomainClass.ImplementationClass.IsAbstract)
			            continue;
					DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(childDomainClass.Id);
					if (childSerializer != null)
					{
						string childXmlTagName = childSerializer.XmlTagName;
                        // If two descendants share a tag name, Dictionary.Add throws
                        // ArgumentException.
                        if (!String.IsNullOrEmpty(childXmlTagName))
							derivedClasses.Add(childXmlTagName, childDomainClass);
					}
				}
			}
		}
		#endregion
		
		#region Read Moniker
		/// <summary>
		/// Works like InternalTryCreateInstance, but for moniker tags, and it returns a reference
		/// to be resolved rather than a created link.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (reader == null) throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null) throw new ArgumentNullException("partition");
			
			Moniker targetMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				if (String.Compare(name, MonikerTagName, StringComparison.CurrentCulture) == 0)
					targetMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				else
				{
					if (this.derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					DomainClassInfo domainClass = null;
					if (derivedClassMonikers.TryGetValue(name, out domainClass) && domainClass != null)
						targetMoniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as SafetyApplicationHasNetworksSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return targetMoniker;
		}
		
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The helper reads the attribute with the source role player as context.
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (String.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				Guid id = new Guid(monikerValue);
				// Rewrites the parsed Guid in "D" format so it matches what CalculateQualifiedName
				// writes. For example, an uppercase value in braces becomes lowercase, hyphenated,
				// and without braces.
				monikerValue = id.ToString("D", CultureInfo.CurrentCulture);

				// The key combines the Guid with the relationship class Id and this link class Id,
				// so the lookup is scoped to this kind of link.
				Moniker targetMoniker = new Moniker(new MonikerKey(monikerValue, relDomainClassId, SafetyApplicationHasNetworks.DomainClassId, partition.Store), partition.Store);
				// Stores the file, line and column where the moniker was read, using line data
				// only when the reader provides it.
				targetMoniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					targetMoniker.Line   = lineInfo.LineNumber;
					targetMoniker.Column = lineInfo.LinePosition;
				}
				return targetMoniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerValue);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerValue);
				return null;
			}
		}
		
		/// <summary>
		/// Built once, on the first unmatched moniker tag; abstract descendants are not skipped
		/// here.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);
						
            ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(SafetyApplicationHasNetworks.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo childDomainClass in descendants)
				{
					DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(childDomainClass.Id);
					if (childSerializer != null)
					{
						string childMonikerTagName = childSerializer.MonikerTagName;
                        if (!String.IsNullOrEmpty(childMonikerTagName))
							this.derivedClassMonikers.Add(childMonikerTagName, childDomainClass);
					}
				}
			}
		}
		#endregion
		#region Write instance

		/// <summary>
		/// Writes an empty element, for example a safetyApplicationHasNetworksMoniker element whose
		/// Id holds the link Guid, which TryCreateMonikerInstance reads back.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{			
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (writer == null) throw new ArgumentNullException("writer");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");
			
			string monikerValue = CalculateQualifiedName(serializationContext.Directory, element);
			
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}

		/// <summary>
		/// The order of writes here is the order Read and ReadTargetRolePlayer expect: attributes,
		/// extensions, the Network child, then element properties.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{			
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null) throw new ArgumentNullException("element");
			if (writer == null) throw new ArgumentNullException("writer");

			// Namespace declarations are written only when root settings give a target namespace.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
				writer.WriteStartElement(XmlTagName);

			// Version.ToString(4) throws ArgumentException if the version defines fewer than four
			// components.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// The Id is always written, so CreateInstance can rebuild the link with the same Guid
			// and monikers can point at it.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture)); 

			WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Extensions are written only when root settings are supplied.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			SafetyApplicationHasNetworks link = element as SafetyApplicationHasNetworks;
			// The Network is written in full inside this element, by the serializer for its actual
			// class.
			ModelElement targetRolePlayer = link.Network;
			serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).Write(serializationContext, targetRolePlayer, writer);
			
			// Serialize this element's element property values.
			if (!serializationContext.Result.Failed)
				WriteElements(serializationContext, element, writer);

			// Write the closing tag for this element.
			writer.WriteEndElement();
		}
		
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) 
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer) 
		{			
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Gives the link Guid in "D" format, the same form CreateMonikerInstance produces when it
		/// normalises a value it reads.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{			
			if (directory == null) throw new ArgumentNullException("directory");
			if (element == null) throw new ArgumentNullException("element");
			
			SafetyApplicationHasNetworks link = element as SafetyApplicationHasNetworks;
			return link.Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Monikers for this link carry no qualifier, so the Guid alone identifies the link.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{	
			if (directory == null) throw new ArgumentNullException("directory");
			if (element == null) throw new ArgumentNullException("element");
			
			return String.Empty;	
		}
		
		/// <summary>
		/// Tells the framework that the Id attribute is written for this link, as Write does.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The link is written as its own element wrapping its Network, rather than as a bare
		/// reference.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				return true;
			}
		}

		#endregion

		#endregion	
	}
}
