namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	
	public class VariableSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Both caches are filled lazily on first use. Reset sets them back to null, so each
		/// serializing session rebuilds them from its own directory.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses; //cache of domain classes based on xml tag name
		private Dictionary<string, DomainClassInfo> derivedClassMonikers; //cache of domain classes based on xml moniker tag name

		#region Constructor
		public VariableSerializer() : base()
		{
		}
		#endregion

		#region SerializationHelperOverridesMethods
		/// <summary>
		/// Resets the serializer.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// XML tag name of the element.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "variable"; }
		}

		/// <summary>
		/// XML tag name of a moniker for the element.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "variableMoniker"; }
		}

		/// <summary>
		/// Qualified name attribute for an element moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion
		
		#region Read
		/// <summary>
		/// Read the custom element from passed-in Xml and serialize to ModelElement.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An instance of ModelElement to serialize into.</param>
		/// <param name="reader">An open reader positioned at the start tag for ModelElement.</param>
		/// <remarks>Upon return, the reader is positioned at the end tag for the ModelElement.</remarks>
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
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Children are read only when the attributes were read without failure. For a
			// self-closing element there is nothing to descend into.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// ReadExtensions runs before the relationship children, so any extension data has
				// to come first among the children.
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					// ReadElements stops at the first element it does not recognise. That element
					// is reported and skipped, and the loop then tries again, so one unknown tag
					// does not end reading of the later children.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Skip runs on every path, including a failed read or an empty element, so the reader
			// always leaves past this element's end tag and the parent can go on with the next
			// sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read the element properties from attributes if any and assigns it to passed-in ModelElement
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">ModelElement to be deserialized</param>
		/// <param name="reader">XmlReader cursur is at the start of element</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The as cast gives null for an element that is not a Variable. The property sets
			// below then throw, so callers must pass a Variable.
			Variable serializedElement = element as Variable;
			// Each attribute is read only while the context has not failed. A value that cannot be
			// converted is logged and left at the element's default instead of failing the whole
			// load.
			if (!serializationContext.Result.Failed)
			{
				String stringValue_Name = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "name");
				// A missing attribute gives null and leaves the property unchanged.
				if (stringValue_Name != null)
				{
					String unescapedValue_Name;
					if (SerializationUtilities.TryGetValue(serializationContext, stringValue_Name, out unescapedValue_Name))
					{
						serializedElement.Name = unescapedValue_Name;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(string), stringValue_Name);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				String stringValue_Comment = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "comment");
				if (stringValue_Comment != null)
				{
					String unescapedValue_Comment;
					if (SerializationUtilities.TryGetValue(serializationContext, stringValue_Comment, out unescapedValue_Comment))
					{
						serializedElement.Comment = unescapedValue_Comment;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "comment", typeof(string), stringValue_Comment);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				String stringValue_IsLocal = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "isLocal");
				if (stringValue_IsLocal != null)
				{
					bool unescapedValue_IsLocal;
					if (SerializationUtilities.TryGetValue(serializationContext, stringValue_IsLocal, out unescapedValue_IsLocal))
					{
						serializedElement.IsLocal = unescapedValue_IsLocal;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "isLocal", typeof(bool), stringValue_IsLocal);
					}
				}
			}
		}

		/// <summary>
		/// Reads DomainRelationship child elements for ModelElement from Xml
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">ModelElement to be deserialized.</param>
		/// <param name="reader">Xml reader used by the serializer to read the file. The reader must be positioned at the 
		/// Element node from where to start the deserialization.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			Variable serializedElement = element as Variable;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				ReadChildElements(serializationContext, serializedElement, reader);
			}
		}

		/// <summary>
		/// Reads child elements of type DomainRelationship for Variable from Xml
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Variable that contains the DomainRelationships.</param>
		/// <param name="reader">Xml reader used by the serializer to read the file. The reader must be positioned at the 
		/// Element node from where to start the deserialization.</param>
		private static void ReadChildElements(SerializationContext serializationContext, Variable element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Only sourceUsages and targetUsages are handled here. Any other tag returns to
				// Read, which reports it as unexpected.
				switch(reader.LocalName)
				{
					case "sourceUsages":
						// An empty wrapper such as <sourceUsages/> has no child to read and is
						// skipped, so no link is made.
						if (reader.IsEmptyElement)
						{
							SerializationUtilities.Skip(reader);
							continue;
						}
						SerializationUtilities.SkipToFirstChild(reader);
						VariableSerializer.ReadVariableHasSourceUsagesInstance(serializationContext, element, reader);
						// This Skip moves the reader past the wrapper's end tag after the single
						// instance inside it has been read.
						SerializationUtilities.Skip(reader);
						continue;
					case "targetUsages":
						if (reader.IsEmptyElement)
						{
							SerializationUtilities.Skip(reader);
							continue;
						}
						SerializationUtilities.SkipToFirstChild(reader);
						VariableSerializer.ReadVariableHasTargetUsagesInstance(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
						continue;
					default:
						//Reader points to an XmlElement which is not for the current ModelClass or its base ModelClasses.
						return;
				}
			}
		}

		/// <summary>
		/// Reads single instance of VariableHasSourceUsages from Xml
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Variable that contains the DomainRelationship.</param>
		/// <param name="reader">Xml reader used by the serializer to read the file. The reader must be positioned at the 
		/// Element node from where to start the deserialization.</param>
		private static void ReadVariableHasSourceUsagesInstance(SerializationContext serializationContext, Variable element, XmlReader reader)
		{
			// Only the first link is kept: once the variable already has a source-usages link, any
			// later one is skipped whole, so a duplicate in the file never replaces the first.
			if (DomainRoleInfo.GetElementLinks<VariableHasSourceUsages>(element, VariableHasSourceUsages.VariableDomainRoleId).Count > 0)
			{
				// This is not the instance we are looking for, just skip it.
				SerializationUtilities.Skip(reader);
				return;
			}
			// Child elements that neither this relationship's serializer nor the VariableUsages
			// serializer can create are skipped one by one, and the first one that can be created
			// ends the loop.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				VariableHasSourceUsages instance = serializationContext.Directory.GetSerializer(VariableHasSourceUsages.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as VariableHasSourceUsages;
				if (instance != null)
				{
					// The role player is set before Read so that the relationship's own serializer
					// finds its Variable end already in place while it reads the rest.
					DomainRoleInfo.SetRolePlayer(instance, VariableHasSourceUsages.VariableDomainRoleId, element);
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Read(serializationContext, instance, reader);
					return;
				}
				else
				{
					// A bare VariableUsages element without the relationship wrapper is still
					// accepted, but a message is logged first and the link is then made through
					// the SourceUsages property.
					VariableUsages instanceVariableUsages = serializationContext.Directory.GetSerializer(VariableUsages.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as VariableUsages;
					if (instanceVariableUsages != null)
					{
						ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(VariableHasSourceUsages));
						element.SourceUsages = instanceVariableUsages;
						serializationContext.Directory.GetSerializer(instanceVariableUsages.GetDomainClass().Id).Read(serializationContext, instanceVariableUsages, reader);
						return;
					}
					else
					{
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Reads single instance of VariableHasTargetUsages from Xml
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Variable that contains the DomainRelationship.</param>
		/// <param name="reader">Xml reader used by the serializer to read the file. The reader must be positioned at the 
		/// Element node from where to start the deserialization.</param>
		private static void ReadVariableHasTargetUsagesInstance(SerializationContext serializationContext, Variable element, XmlReader reader)
		{
			// Only the first link is kept: once the variable already has a target-usages link, any
			// later one is skipped whole, so a duplicate in the file never replaces the first.
			if (DomainRoleInfo.GetElementLinks<VariableHasTargetUsages>(element, VariableHasTargetUsages.VariableDomainRoleId).Count > 0)
			{
				// This is not the instance we are looking for, just skip it.
				SerializationUtilities.Skip(reader);
				return;
			}
			// Child elements that neither this relationship's serializer nor the VariableUsages
			// serializer can create are skipped one by one, and the first one that can be created
			// ends the loop.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				VariableHasTargetUsages instance = serializationContext.Directory.GetSerializer(VariableHasTargetUsages.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as VariableHasTargetUsages;
				if (instance != null)
				{
					// The role player is set before Read so that the relationship's own serializer
					// finds its Variable end already in place while it reads the rest.
					DomainRoleInfo.SetRolePlayer(instance, VariableHasTargetUsages.VariableDomainRoleId, element);
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Read(serializationContext, instance, reader);
					return;
				}
				else
				{
					// A bare VariableUsages element without the relationship wrapper is still
					// accepted, but a message is logged first and the link is then made through
					// the TargetUsages property.
					VariableUsages instanceVariableUsages = serializationContext.Directory.GetSerializer(VariableUsages.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as VariableUsages;
					if (instanceVariableUsages != null)
					{
						ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(VariableHasTargetUsages));
						element.TargetUsages = instanceVariableUsages;
						serializationContext.Directory.GetSerializer(instanceVariableUsages.GetDomainClass().Id).Read(serializationContext, instanceVariableUsages, reader);
						return;
					}
					else
					{
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Try to create an instance of element for Xml tag from passed-in reader using given partition
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml Reader used by the serializer to read the file. The reader must be positioned 
		/// at the Element node for the element.</param>
		/// <param name="partition">Create element in this partition.</param>
		/// <returns>A new instance of ModelElement, null if not able to create for the reader.</returns>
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
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The tag name is compared with the current culture, and the derived-class table
				// uses the same comparer, so both lookups match tag names the same way.
				if (String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					// Tags for derived Variable classes are handed to that class's serializer. The
					// cast assumes every such serializer derives from VariableSerializer. An
					// unknown tag gives a null result.
					if (this.derivedClasses.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						element = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as VariableSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates an instance of element for Xml tag from passed-in reader using given partition
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml Reader used by the serializer to read the file. The reader must be positioned 
		/// at the Element node for the element.</param>
		/// <param name="partition">Create element in this partition.</param>
		/// <returns>A new instance of ModelClass, null if not able to create for the reader.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Find element id to force the use of a specified id.
			string idValue = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id gets a fresh Guid and a logged message, so the element is
				// still created but nothing stored in the file can point to it.
				if (string.IsNullOrEmpty(idValue))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed Id lands in one of the catch blocks below. The message is logged
					// and null is returned, so no element is created.
					id = (new Guid(idValue));
				}
				return new Variable(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
				);
			}
			catch (ArgumentNullException)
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
			return null;
		}

		/// <summary>
		/// Constructs class lookup table shared/cached for whole serializing session
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory used for serializing session</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allChildClasses = domainDataDirectory.GetDomainClass(Variable.DomainClassId).AllDescendants;
			if (allChildClasses != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allChildClasses)
				{
					// Abstract classes are left out because they cannot be instantiated. The
					// moniker table below keeps them, since a moniker only refers to an element
					// and never creates one.
					if (derivedClassInfo.ImplementationClass.IsAbstract)
					{
						continue;
					}
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (derivedClassSerializer != null)
					{
						string derivedClassXmlTagName = derivedClassSerializer.XmlTagName;
						if (!string.IsNullOrEmpty(derivedClassXmlTagName))
						{
							// Add throws if two derived serializers report the same tag name, so
							// tag names must be unique across descendants.
							this.derivedClasses.Add(derivedClassXmlTagName, derivedClassInfo);
						}
					}
				}
			}
		}
		#endregion

		#region ReadMoniker
		/// <summary>
		/// Try to read a forward reference (a Moniker) for this element and return it.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader passed to the serializer to read from Xml</param>
		/// <param name="sourceRolePlayer">The parent element of this element, and the source role player of this relationship.</param>
		/// <param name="relDomainClassId">Identifier of the relationship in which this element is a target.</param>
		/// <param name="partition">The partition that the Node is in.</param>
		/// <remarks>Upon return from the method, the reader is positioned at the Xml end tag for the ModelElement.</remarks>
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
				string localName = reader.LocalName;
				if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedClassInfo) && derivedClassInfo != null)
					{
						moniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as VariableSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates a moniker to reference the Variable in the current partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader passed to the serializer to read from Xml</param>
		/// <param name="sourceRolePlayer">The parent element of this element, and the source role player of this relationship.</param>
		/// <param name="relDomainClassId">Identifier of the relationship in which this element is a target.</param>
		/// <param name="partition">The partition that the Node is in.</param>
		/// <returns>A moniker instance resolving to a Variable element.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is read in the context of sourceRolePlayer, because the referenced
			// Variable may not have been loaded yet.
			string moniker = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(moniker))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid monikerId = new Guid(moniker);
				// The Id is normalised to the "D" form, for example 8-4-4-4-12 lowercase hex with
				// hyphens. This matches what CalculateQualifiedName writes, so moniker keys
				// compare equal whatever form the file used.
				moniker = monikerId.ToString("D", CultureInfo.CurrentCulture);
				// The moniker is only a forward reference keyed by Id, relationship and class. It
				// is resolved against the store later, not here.
				Moniker monikerInstance = new Moniker(new MonikerKey(moniker, relDomainClassId, Variable.DomainClassId, partition.Store), partition.Store);
				monikerInstance.Location = serializationContext.Location;
				// The line and column are kept only when the reader supplies them, so that a
				// moniker that cannot be resolved can be reported at its place in the file.
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					monikerInstance.Line = xmlLineInfo.LineNumber;
					monikerInstance.Column = xmlLineInfo.LinePosition;
				}
				return monikerInstance;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), moniker);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), moniker);
			}
			return null;
		}

		/// <summary>
		/// Constructs moniker lookup table shared/cached for whole serializing session
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory used for serializing session</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allChildClasses = domainDataDirectory.GetDomainClass(Variable.DomainClassId).AllDescendants;
			if (allChildClasses != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allChildClasses)
				{
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (derivedClassSerializer != null)
					{
						string derivedClassMonikerTagName = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedClassMonikerTagName))
						{
							// Add throws if two descendants share a moniker tag name.
							this.derivedClassMonikers.Add(derivedClassMonikerTagName, derivedClassInfo);
						}
					}
				}
			}
		}
		#endregion

		#region WriteMoniker
		/// <summary>
		/// Writes a moniker to Xml for this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to which the moniker refers.</param>
		/// <param name="writer">Xml writer to write serialized data to Xml</param>
		/// <param name="sourceRolePlayer">The parent element of this element, and the source role player of the relationship.</param>
		/// <param name="relSerializer">Relationship serializer that will write the moniker.</param>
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
			// Get qualified name based on the Directory level configuration
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		#endregion

		#region Write
		/// <summary>
		/// Writes the element to Xml including the element and child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The element to serialize.</param>
		/// <param name="writer">Xml writer to write serialized data to Xml</param>
		/// <param name="rootElementSettings">Null if element is not a root element, not null otherwise.</param>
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
			// Only a root element declares the schema namespace and the domain model namespaces.
			// Nested variables inherit them from their ancestors.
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
			// The Id is always written, so that CreateInstance can recreate the element under the
			// same Guid and monikers stay valid.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write the element properties to attributes
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">ModelElement to be serialized</param>
		/// <param name="writer">XmlWriter cursur is at the beginning of start tag of the element</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			Variable serializedElement = element as Variable;
			if (!serializationContext.Result.Failed)
			{
				string name = serializedElement.Name;
				// Empty names and comments are left out. On reading, a missing attribute leaves
				// the property unchanged, so null and empty both come back as the property's
				// default.
				if (!serializationContext.Result.Failed && !String.IsNullOrEmpty(name))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "name", name);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string comment = serializedElement.Comment;
				if (!serializationContext.Result.Failed && !String.IsNullOrEmpty(comment))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "comment", comment);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				bool isLocal = serializedElement.IsLocal;
				// isLocal is always written, even when false, unlike name and comment.
				string stringValue_IsLocal = SerializationUtilities.GetString(serializationContext, isLocal);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "isLocal", stringValue_IsLocal);
				}
			}
		}

		/// <summary>
		/// Writes child elements of type DomainRelationship for ModelClass to Xml
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">ModelClass whose child elements to be serialized.</param>
		/// <param name="writer">Xml writer to write serialized data to Xml</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			Variable serializedElement = element as Variable;
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, serializedElement, writer);
			}
		}

		/// <summary>
		/// Serializes all the DomainRelationship instances for this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Variable for which to write elements.</param>
		/// <param name="writer">Xml writer to write serialized data to Xml</param>
		private static void WriteChildElements(SerializationContext serializationContext, Variable element, XmlWriter writer)
		{
			// At most one link of each kind is written, which matches the reader keeping only the
			// first one.
			VariableHasSourceUsages linkToSource = VariableHasSourceUsages.GetLinkToSourceUsages(element);
			if (!serializationContext.Result.Failed && linkToSource != null)
			{
				writer.WriteStartElement("sourceUsages");
				serializationContext.Directory.GetSerializer(linkToSource.GetDomainClass().Id).Write(serializationContext, linkToSource, writer);
				writer.WriteEndElement();
			}
			VariableHasTargetUsages linkToTarget = VariableHasTargetUsages.GetLinkToTargetUsages(element);
			if (!serializationContext.Result.Failed && linkToTarget != null)
			{
				writer.WriteStartElement("targetUsages");
				serializationContext.Directory.GetSerializer(linkToTarget.GetDomainClass().Id).Write(serializationContext, linkToTarget, writer);
				writer.WriteEndElement();
			}
		}
		#endregion

		#region Moniker qualification

		/// <summary>
		/// The moniker qualifier is configurable at runtime based on the location of the serializer in the model hierarchy.
		/// Each model element must choose a globally unique name scheme with respect to the other element types in its immediate model.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory for the serializing session</param>
		/// <param name="element">Variable instance to return qualified name for</param>
		/// <returns>Qualified name for element monikers</returns>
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
			// Monikers are qualified by Id alone in "D" form. They do not depend on the name, so
			// renaming a variable does not break references to it.
			return (element as Variable).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Get qualifier between the source role player (containing element) name and qualified name
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory for the serializing session</param>
		/// <param name="element">Variable instance to return qualification string for</param>
		/// <returns>Empty string</returns>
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
			// With qualification by Id alone there is no text to place between the parent and the
			// qualified name.
			return string.Empty;
		}

		#endregion
	}
}
