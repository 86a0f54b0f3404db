#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.IO;
	using System.Globalization;
	using System.Xml;
	using System.Xml.Schema;
	using Microsoft.VisualStudio.Modeling;
	
	/// <summary>
	/// VariableUsages Xml serializer
	/// </summary>
	public class VariableUsagesSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Xml serializer constructor
		/// </summary>
		public VariableUsagesSerializer()
		{
		}
		
		private Dictionary<string, DomainClassInfo> derivedClasses;
		
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Resets the serializer object's state
		/// </summary>
		/// <remarks>Called when serialization operation is finished with 
		/// this instance.
		/// </remarks>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		#region Code Generated Serialization methods
		
		/// <summary>
		/// Serializes the XML element name of this element
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "variableUsages"; }
		}
		
		/// <summary>
		/// Serializes the XML Moniker's tag name
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "variableUsagesMoniker"; }
		}
		
		/// <summary>
		/// Serializes the Moniker's attribute name
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}
		
		/// <summary>
		/// Read the serialized domain element from an XML element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory ModelElement for the XML element currently being deserialized.</param>
		/// <param name="reader">XmlReader positioned on the XML element currently being deserialized.</param>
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
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Attribute reading can fail the context; children are only read when it has not
			// failed and the element has content, since an empty element has no end tag to walk
			// into.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// The loop repeats ReadElements so child elements in an order other than the
				// expected one are still picked up on a later pass.
				while (((!serializationContext.Result.Failed && !reader.EOF) && (reader.NodeType == XmlNodeType.Element)))
				{
					this.ReadElements(serializationContext, element, reader);
					// Anything still positioned on an element after ReadElements was not
					// recognised; it is reported and skipped so the loop cannot stall on the same
					// node.
					if (((!serializationContext.Result.Failed && !reader.EOF) 
								&& (reader.NodeType == XmlNodeType.Element)))
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Always runs, even after a failure or for an empty element, so the reader ends past
			// this element and the caller's loop sees the next sibling.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Deserialize the XML attributes of this Xml element. 
		/// Each DomainClassXmlSerializer supports this method.
		/// Method may be called even if element is empty
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">Element being deserialized</param>
		/// <param name="reader">XmlReader</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Serializes the child Properties and Elements of this DomainClass
		/// Serializes Roles where this DomainClass is the Role Player
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Model element to serialize</param>
		/// <param name="reader">Xml Reader</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			// The cast gives null for a non-VariableUsages element; ReadChildElements would then
			// fail when it adds usages.
			VariableUsages elementOfDomainClass = element as VariableUsages;
			if (((!serializationContext.Result.Failed && !reader.EOF) 
						&& (reader.NodeType == XmlNodeType.Element)))
			{
				ReadChildElements(serializationContext, elementOfDomainClass, reader);
			}
		}
		
		private static void ReadChildElements(SerializationContext serializationContext, VariableUsages element, XmlReader reader)
		{
			// Only a "usages" child is handled here; any other element is left unread for Read to
			// report as unexpected.
			if ((!serializationContext.Result.Failed && !reader.EOF) && ((reader.NodeType == XmlNodeType.Element) && (String.Compare(reader.LocalName, "usages", StringComparison.CurrentCulture) == 0)))
			{
				// An empty "usages" element has no children and no end tag, so it is skipped whole
				// instead of stepping into it.
				if (reader.IsEmptyElement)
				{
					SerializationUtilities.Skip(reader);
					return;
				}
				SerializationUtilities.SkipToFirstChild(reader);
				ReadVariableUsagesHasUsagesInstances(serializationContext, element, reader);
				// Moves past the closing "usages" tag after the inner loop stops on a non-element
				// node.
				SerializationUtilities.Skip(reader);
			}
		}
		
		/// <summary>
		/// Reads all instances of relationship VariableUsagesHasUsages.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory VariableUsages instance that will get the deserialized data.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		private static void ReadVariableUsagesHasUsagesInstances(SerializationContext serializationContext, VariableUsages element, XmlReader reader)
		{
			while (((!serializationContext.Result.Failed && !reader.EOF) && (reader.NodeType == XmlNodeType.Element)))
			{
				// Full form: each child is a link element whose own serializer creates it, with
				// the usage nested inside it.
				VariableUsagesHasUsages newLink = serializationContext.Directory.GetSerializer(VariableUsagesHasUsages.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as VariableUsagesHasUsages;
				if ((newLink != null))
				{
					// The source role is set before Read so the link is attached to this
					// VariableUsages while its nested target is read.
					DomainRoleInfo.SetRolePlayer(((ElementLink)(newLink)), VariableUsagesHasUsages.VariableUsagesDomainRoleId, element);
					serializationContext.Directory.GetSerializer(((DomainObjectInfo)(newLink.GetDomainClass())).Id).Read(serializationContext, newLink, reader);
				}
				else
				{
					// Maybe the relationship is serialized in short-form by mistake.
					VariableUsage newUsage = serializationContext.Directory.GetSerializer(VariableUsage.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as VariableUsage;
					if ((newUsage != null))
					{
						ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(VariableUsagesHasUsages));
						// Adding to Usages creates the link implicitly, which is what the
						// full-form branch builds explicitly.
						element.Usages.Add(newUsage);
						serializationContext.Directory.GetSerializer(((DomainObjectInfo)(newUsage.GetDomainClass())).Id).Read(serializationContext, newUsage, reader);
					}
					else
					{
						// No Valid child elements for this tag
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		
		/// <summary>
		/// For each element which matches a domain class, get or create a serializer which can process the tag
		/// and deserialize for this tag and sub-tags
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader"></param>
		/// <param name="partition"></param>
		/// <returns></returns>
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
			if (((!serializationContext.Result.Failed && !reader.EOF) && (reader.NodeType == XmlNodeType.Element)))
			{
				string localNameOfTag = reader.LocalName;
				if ((string.Compare(localNameOfTag, XmlTagName, StringComparison.CurrentCulture) == 0))
				{
					// Tag matches the name of this class (this is not an abstract class)
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// See if the tag matches the name of a non-abstract derived class
					if ((this.derivedClasses == null))
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// A tag matching no concrete derived class leaves element null, so callers can
					// try other serializers.
					if ((this.derivedClasses.TryGetValue(localNameOfTag, out derivedClass) 
								&& (derivedClass != null)))
					{
						// Creation goes through the derived class's serializer so it builds the
						// derived type; the cast assumes that serializer derives from
						// VariableUsagesSerializer.
						element = (serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id) as VariableUsagesSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		
		/// <summary>
		/// Create an instance of this DomainClass
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="partition">Partition for the new element</param>
		/// <returns>The created element</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid domainElementId;
				// A missing Id does not fail the load: a new Guid is generated and a warning is
				// recorded, so identity is not kept across saves for such elements.
				if (string.IsNullOrEmpty(idString))
				{
					domainElementId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, domainElementId);
				}
				else
				{
					// A malformed Id string throws FormatException here and is reported by the
					// catch blocks below, which then return null.
					domainElementId = new Guid(idString);
				}
				// Create an initialized instance of the element
				return new VariableUsages(partition, 
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, domainElementId)
				);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			// Reached only after an Id error was reported; null tells the caller no element was
			// created.
			return null;
		}
		
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tag lookups use culture-sensitive ordinal-free comparison to match how tags are
			// compared in TryCreateInstance.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> concreteDescendants = domainDataDirectory.GetDomainClass(VariableUsages.DomainClassId).AllDescendants;
			if ((concreteDescendants != null))
			{
				foreach (DomainClassInfo derivedClass in concreteDescendants)
				{
					// Abstract descendants cannot be created, so they get no entry in the tag
					// table.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id);
						if ((derivedClassSerializer != null))
						{
							string xmlTag = derivedClassSerializer.XmlTagName;
							// Serializers with an empty tag name, such as for abstract classes,
							// are left out, so an empty tag never matches.
							if (!string.IsNullOrEmpty(xmlTag))
							{
								// Add throws if two derived classes share one tag name, so tag
								// names must be unique among descendants.
								this.derivedClasses.Add(xmlTag, derivedClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// For each element which matches a Moniker, get or create a serializer which can process the tag
		/// and deserialize a Moniker for this tag. Monikers are similar to the qualified Id
		/// for an element.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xm.Reader, captured at the beginning of moniker</param>
		/// <param name="sourceRolePlayer">Source ModelElement</param>
		/// <param name="relDomainClassId">Guid for the relationship this moniker belongs to</param>
		/// <param name="partition">The Partition associated with this RolePlayer</param>
		/// <returns></returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			if (((!serializationContext.Result.Failed && !reader.EOF) && (reader.NodeType == XmlNodeType.Element)))
			{
				string name = reader.LocalName;
				if ((string.Compare(name, MonikerTagName, StringComparison.CurrentCulture) == 0))
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// See if the Moniker tag matches one of our derived elements
					if ((this.derivedClassMonikers == null))
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if ((this.derivedClassMonikers.TryGetValue(name, out derivedClass) 
								&& (derivedClass != null)))
					{
						moniker = (serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id) as VariableUsagesSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		
		/// <summary>
		/// Create a Moniker to this DomainClass
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">Xml reader, positioned at the beginning of the moniker</param>
		/// <param name="sourceRolePlayer">The RolePlayer for the source DomainClass instance of the relationship</param>
		/// <param name="relDomainClassId">The Guid for the DomainRelationship this moniker is for</param>
		/// <param name="partition">Partition this moniker should live in</param>
		/// <returns>Created moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerIdString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A missing or empty Id attribute is reported and gives no moniker, so the reference
			// stays unresolved rather than pointing at a wrong element.
			if (string.IsNullOrEmpty(monikerIdString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid monikerGuid = new System.Guid(monikerIdString);
				// The Guid is normalised to "D" form, e.g. "{A1B2...}" becomes "a1b2...-..." with
				// hyphens and no braces, so it matches the key written by CalculateQualifiedName.
				monikerIdString = monikerGuid.ToString("D", CultureInfo.CurrentCulture);
				// The key pairs the Id with the relationship and target class, so resolution later
				// looks only among VariableUsages elements.
				Moniker moniker = new Moniker(new MonikerKey(monikerIdString, relDomainClassId, VariableUsages.DomainClassId, partition.Store), partition.Store);
				// File, line and column are kept so an unresolved reference can be reported at its
				// place in the file.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo info = reader as IXmlLineInfo;
				if ((info != null))
				{
					moniker.Line = info.LineNumber;
					moniker.Column = info.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerIdString);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerIdString);
				return null;
			}
		}
		
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> concreteDescendants = domainDataDirectory.GetDomainClass(VariableUsages.DomainClassId).AllDescendants;
			if ((concreteDescendants != null))
			{
				foreach (DomainClassInfo derivedClass in concreteDescendants)
				{
					// Unlike the element table, abstract descendants are not skipped here; only an
					// empty moniker tag name keeps a class out.
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id);
					if ((derivedClassSerializer != null))
					{
						string xmlTag = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTag))
						{
							this.derivedClassMonikers.Add(xmlTag, derivedClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Serialize the Moniker for a valid DomainClass instance
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Model element the current DomainRelationship</param>
		/// <param name="writer">Xml Writer</param>
		/// <param name="sourceRolePlayer">sourceRolePlayer</param>
		/// <param name="relSerializer">relSerializer</param>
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
			// The written Id is the same "D"-form Guid that CreateMonikerInstance rebuilds, so a
			// saved reference reads back to the same key.
			string idString = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, idString);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Serializes an instance of this DomainClass to Xml
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Model element to serialize</param>
		/// <param name="writer">Xml Writer</param>
		/// <param name="rootElementSettings">RootElementSettings to use</param>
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
			// The namespace and domain model namespaces are only written when this is a root
			// element with a target namespace; nested elements inherit them.
			if ((rootElementSettings != null) 
						&& !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if ((rootElementSettings != null) 
						&& (rootElementSettings.Version != null))
			{
				// Version.ToString(4) throws if the version has fewer than four components, so
				// root settings must carry a full version.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is written before other attributes so the reader can create the element with
			// its identity before reading the rest.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are only written for root elements, matching Read, which reads them only
			// after stepping into the content.
			if ((rootElementSettings != null) && !serializationContext.Result.Failed)
			{
				// Allow serializer to serializer extensions
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even after a failure so the XML stays well formed.
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Serialize the properties recognized for this class.
		/// This method is never called for DomainClasses with Custom Serializations.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">ModelElement being serialized.</param>
		/// <param name="writer">XmlWriter used to serialize this element.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		
		/// <summary>
		/// Serializes the child Properties and Elements of this DomainClass.
		/// Serializes Roles where this DomainClass is the Role Player.
		/// This method is not called for Custom Serialization
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">Model element to serialize</param>
		/// <param name="writer">Xml Writer</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			VariableUsages elementOfDomainClass = element as VariableUsages;
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, elementOfDomainClass, writer);
			}
		}
		
		private static void WriteChildElements(SerializationContext serializationContext, VariableUsages element, XmlWriter writer)
		{
			ReadOnlyCollection<VariableUsagesHasUsages> matches = VariableUsagesHasUsages.GetLinksToUsages(element);
			// No "usages" element is written when there are no links, so an empty list and a
			// missing element read back the same way.
			if ((!serializationContext.Result.Failed && (matches.Count > 0)))
			{
				writer.WriteStartElement("usages");
				foreach (VariableUsagesHasUsages customSerializationMatch in matches)
				{
					// Stops writing further links once one has failed, but the enclosing end tag
					// is still written.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Each link is written by its own class's serializer, producing the full form
					// that ReadVariableUsagesHasUsagesInstances expects first.
					serializationContext.Directory.GetSerializer(((DomainObjectInfo)(customSerializationMatch.GetDomainClass())).Id).Write(serializationContext, customSerializationMatch, writer);
				}
				writer.WriteEndElement();
			}
		}
		
		/// <summary>
		/// Calculates the qualified Id for this DomainClass, which is typically a concatenation of
		/// the Id and class Id.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <returns>Calculated name</returns>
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
			// The element must be a VariableUsages; any other type makes the cast null and Id
			// access throws.
			return (element as VariableUsages).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Gets the string to place before a qualified name in a moniker.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <returns>Qlified name to place before a model in moniker.</returns>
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
			// An empty qualifier means monikers hold only the Guid, so Ids must be unique among
			// VariableUsages.
			return string.Empty;
		}
		#endregion
	}

	/// <summary>
	/// VariableUsage Xml serializer
	/// </summary>
	public class VariableUsageSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Xml serializer constructor
		/// </summary>
		public VariableUsageSerializer()
		{
		}
		
		private Dictionary<string, DomainClassInfo> derivedClasses;
		
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Resets the serializer object's state
		/// </summary>
		/// <remarks>Called when serialization operation is finished with 
		/// this instance.
		/// </remarks>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		#region Code Generated Serialization methods
		
		/// <summary>
		/// Serializes the XML element name of this element
		/// </summary>
		public override string XmlTagName
		{
			// The empty tag name keeps this class out of any derived tag table, so only concrete
			// derived tags are matched.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}
		
		/// <summary>
		/// Serializes the XML Moniker's tag name
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}
		
		/// <summary>
		/// Serializes the Moniker's attribute name
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}
		
		/// <summary>
		/// Read the serialized domain element from an XML element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory ModelElement for the XML element currently being deserialized.</param>
		/// <param name="reader">XmlReader positioned on the XML element currently being deserialized.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Reading is done by the derived class serializers selected in TryCreateInstance,
			// never by this one.
			throw new System.NotSupportedException();
		}
		
		/// <summary>
		/// Deserialize the XML attributes of this Xml element. 
		/// Each DomainClassXmlSerializer supports this method.
		/// Method may be called even if element is empty
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">Element being deserialized</param>
		/// <param name="reader">XmlReader</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		
		/// <summary>
		/// For each element which matches a domain class, get or create a serializer which can process the tag
		/// and deserialize for this tag and sub-tags
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader"></param>
		/// <param name="partition"></param>
		/// <returns></returns>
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
			if (((!serializationContext.Result.Failed && !reader.EOF) && (reader.NodeType == XmlNodeType.Element)))
			{
				string localNameOfTag = reader.LocalName;
				// This is an abstract class, so no match for the tag itself.
				// See if the tag matches the name of a non-abstract derived class
				if ((this.derivedClasses == null))
				{
					this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				DomainClassInfo derivedClass = null;
				if ((this.derivedClasses.TryGetValue(localNameOfTag, out derivedClass) 
							&& (derivedClass != null)))
				{
					// The cast assumes the derived serializer derives from
					// VariableUsageSerializer; otherwise this call throws.
					element = (serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id) as VariableUsageSerializer).CreateInstance(serializationContext, reader, partition);
				}
			}
			return element;
		}
		
		/// <summary>
		/// Create an instance of this DomainClass
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="partition">Partition for the new element</param>
		/// <returns>The created element</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Instances are only created through derived serializers, since this class is
			// abstract.
			throw new System.NotSupportedException();
		}
		
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> concreteDescendants = domainDataDirectory.GetDomainClass(VariableUsage.DomainClassId).AllDescendants;
			if ((concreteDescendants != null))
			{
				foreach (DomainClassInfo derivedClass in concreteDescendants)
				{
					// Abstract descendants are skipped because they cannot be instantiated.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id);
						if ((derivedClassSerializer != null))
						{
							string xmlTag = derivedClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTag))
							{
								// Add throws on a duplicate tag, so derived class tag names must
								// be distinct.
								this.derivedClasses.Add(xmlTag, derivedClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// For each element which matches a Moniker, get or create a serializer which can process the tag
		/// and deserialize a Moniker for this tag. Monikers are similar to the qualified Id
		/// for an element.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xm.Reader, captured at the beginning of moniker</param>
		/// <param name="sourceRolePlayer">Source ModelElement</param>
		/// <param name="relDomainClassId">Guid for the relationship this moniker belongs to</param>
		/// <param name="partition">The Partition associated with this RolePlayer</param>
		/// <returns></returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			if (((!serializationContext.Result.Failed && !reader.EOF) && (reader.NodeType == XmlNodeType.Element)))
			{
				string name = reader.LocalName;
				// This is an abstract class, so no match for the moniker tag itself.
				// See if the Moniker tag matches one of our derived elements
				if ((this.derivedClassMonikers == null))
				{
					this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				DomainClassInfo derivedClass = null;
				if ((this.derivedClassMonikers.TryGetValue(name, out derivedClass) 
							&& (derivedClass != null)))
				{
					moniker = (serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id) as VariableUsageSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return moniker;
		}
		
		/// <summary>
		/// Create a Moniker to this DomainClass
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">Xml reader, positioned at the beginning of the moniker</param>
		/// <param name="sourceRolePlayer">The RolePlayer for the source DomainClass instance of the relationship</param>
		/// <param name="relDomainClassId">The Guid for the DomainRelationship this moniker is for</param>
		/// <param name="partition">Partition this moniker should live in</param>
		/// <returns>Created moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerIdString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// Because this class's attribute name is empty, a moniker read through this serializer
			// directly finds no Id and is reported as missing.
			if (string.IsNullOrEmpty(monikerIdString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid monikerGuid = new System.Guid(monikerIdString);
				// Normalised to "D" form so the key matches what CalculateQualifiedName produces.
				monikerIdString = monikerGuid.ToString("D", CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(monikerIdString, relDomainClassId, VariableUsage.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				IXmlLineInfo info = reader as IXmlLineInfo;
				if ((info != null))
				{
					moniker.Line = info.LineNumber;
					moniker.Column = info.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerIdString);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerIdString);
				return null;
			}
		}
		
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> concreteDescendants = domainDataDirectory.GetDomainClass(VariableUsage.DomainClassId).AllDescendants;
			if ((concreteDescendants != null))
			{
				foreach (DomainClassInfo derivedClass in concreteDescendants)
				{
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id);
					if ((derivedClassSerializer != null))
					{
						string xmlTag = derivedClassSerializer.MonikerTagName;
						// Empty moniker tag names, like this class's own, are left out of the
						// table.
						if (!string.IsNullOrEmpty(xmlTag))
						{
							this.derivedClassMonikers.Add(xmlTag, derivedClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Serialize the Moniker for a valid DomainClass instance
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Model element the current DomainRelationship</param>
		/// <param name="writer">Xml Writer</param>
		/// <param name="sourceRolePlayer">sourceRolePlayer</param>
		/// <param name="relSerializer">relSerializer</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Writing a reference to this abstract class is reported as an error instead of
			// producing a moniker element.
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "VariableUsage");
		}
		
		/// <summary>
		/// Serializes an instance of this DomainClass to Xml
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Model element to serialize</param>
		/// <param name="writer">Xml Writer</param>
		/// <param name="rootElementSettings">RootElementSettings to use</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Writing is done by the derived class serializers, never by this one.
			throw new System.NotSupportedException();
		}
		
		/// <summary>
		/// Serialize the properties recognized for this class.
		/// This method is never called for DomainClasses with Custom Serializations.
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="element">ModelElement being serialized.</param>
		/// <param name="writer">XmlWriter used to serialize this element.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		
		/// <summary>
		/// Calculates the qualified Id for this DomainClass, which is typically a concatenation of
		/// the Id and class Id.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <returns>Calculated name</returns>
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
			// The element must be a VariableUsage; any other type makes the cast null and Id
			// access throws.
			return (element as VariableUsage).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Gets the string to place before a qualified name in a moniker.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <returns>Qlified name to place before a model in moniker.</returns>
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
			// No qualifier, so monikers to usages hold only the Guid.
			return string.Empty;
		}
		#endregion
	}
}
