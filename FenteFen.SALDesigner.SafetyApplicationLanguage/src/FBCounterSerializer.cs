#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
	
	
	/// <summary>
	/// Serializer for FBCounter.
	/// </summary>
	public abstract class FBCounterSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockSerializer {
		
		/// <summary>
		/// Dictionary mapping xml tag names to derived DomainClassInfos.
		/// We use this rather than (IEqualityComparer)DomainRoleInfo.TagEqualityComparer because that assumes that the XmlSerializerDirectory has Serializers registered for all derived classes, which may not be true if the XmlSerializerDirectory and DomainModel are mismatched.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		
		/// <summary>
		/// Dictionary mapping XMLMoniker tag name to DomainClassInfo.
		/// We use this rather than (IEqualityComparer)DomainRoleInfo.TagEqualityComparer because that assumes that the XmlSerializerDirectory has Serializers registered for all derived classes, which may not be true if the XmlSerializerDirectory and DomainModel are mismatched.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Resets the serializer.
		/// </summary>
		public override void Reset() {
			// The lookup tables are dropped so that they are rebuilt on next use for whatever
			// directory and domain model are then in effect.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#region DomainClassXmlSerializer Members

		/// <summary>
		/// Returns the XML tag name of this element (class) for XmlSerialization.
		/// </summary>
		public override string XmlTagName {
			[global::System.Diagnostics.DebuggerStepThrough()]
			get {
				return "fBCounter";
			}
		}

		/// <summary>
		/// Returns the XML tag name to be used when serializing a moniker for this element (class) for XmlSerialization.
		/// </summary>
		public override string MonikerTagName {
			[global::System.Diagnostics.DebuggerStepThrough()]
			get {
				return "fBCounterMoniker";
			}
		}
		
		/// <summary>
		/// Returns the name of the serialized property that contains moniker data for this element (class) inside a XmlMoniker attribute and zero or more XmlMonikerSegment elements.
		/// </summary>
		public override string MonikerAttributeName {
			[global::System.Diagnostics.DebuggerStepThrough()]
			get {
				return "name";
			}
		}

		/// <summary>
		/// Reads a element (class) using a DomainClassXmlSerializer.
		/// </summary>
		/// <remarks>
		/// Reads an element from the current position of a XmlReader using this DomainClassXmlSerializer. 
		/// The serializationContext parameter contains context informaton that can be used during the 
		/// Read (for example: the Store where elements are to be created).
		/// Any errors that occur should be stored into the SerializationContext.Result. This will cause
		/// the entire serialization operation to fail.
		/// </remarks>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader) {
			if ((serializationContext == null)) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((element == null)) {
				throw new global::System.ArgumentNullException("element");
			}
			if ((reader == null)) {
				throw new global::System.ArgumentNullException("reader");
			}
			// Attributes are read first, while the reader still sits on the start tag. After
			// SkipToFirstChild they are no longer available.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <fBCounter ... /> has no children, so only its attributes
			// are read.
			if (((serializationContext.Result.Failed == false) 
						&& (reader.IsEmptyElement == false))) {
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				// Extension data is read before the known children, in the same order Write emits
				// it.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// Loop while we are in range
				while (((serializationContext.Result.Failed == false) 
							&& ((reader.EOF == false) 
							&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
					// ReadElements consumes only the child elements it recognises. Any element
					// left under the reader afterwards is unknown to this class.
					this.ReadElements(serializationContext, element, reader);
					if (((serializationContext.Result.Failed == false) 
								&& ((reader.EOF == false) 
								&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
						// An unrecognised child is reported and skipped rather than left in place.
						// Without the Skip, the loop would see the same element again and never
						// end.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			// This Skip always runs, also on failure or for an empty element, so the reader leaves
			// this element behind and the caller continues at the next sibling. Removing it would
			// make the parent read this element's end tag as its own.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Reads child elements using a DomainClassXmlSerializer.
		/// </summary>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader) {
			base.ReadElements(serializationContext, element, reader);
		}

		#endregion

		#region DomainClassXmlSerializer Factory Members

		/// <summary>
		/// Tries to create an instance using a DomainClassXmlSerializer.
		/// </summary>
		/// <remarks>
		/// Attempts to create a element (class) instance given the current position of the XmlReader. These 
		/// may be lightweight instances and fleshed out when Read is called. The serializationContext parameter
		/// contains context informaton that can be used during the Read (for example: the Store where elements 
		/// are to be created). Any errors that occur should be stored into the SerializationContext.Result. 
		/// This will cause the entire serialization operation to fail.
		/// </remarks>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			if ((serializationContext == null)) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((reader == null)) {
				throw new global::System.ArgumentNullException("reader");
			}
			if ((partition == null)) {
				throw new global::System.ArgumentNullException("partition");
			}
			global::Microsoft.VisualStudio.Modeling.ModelElement retVal = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
				string elementName = reader.LocalName;
				// An exact match on this class's own tag creates an FBCounter. Any other tag is
				// looked up among the descendants.
				if ((string.Compare(elementName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)) {
					retVal = this.CreateInstance(serializationContext, reader, partition);
				}
				else {
					// Look for a derived class with this tag
					if ((this.derivedClasses == null)) {
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// An unknown tag leaves retVal null, so the caller can try other serializers.
					if ((this.derivedClasses.TryGetValue(elementName, out derivedClass) 
								&& (derivedClass != null))) {
						// The derived class's serializer must derive from FBCounterSerializerBase,
						// since its protected CreateInstance is reached through this cast.
						retVal = (serializationContext.Directory.GetSerializer(derivedClass.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Creates a new FBCounter instance.
		/// </summary>
		/// <remarks>
		/// This instance may be lightweight (not have all its properties or roles) set. It's properties and roles can be modified in the InitializationCallback.
		/// If the id is not found in the reader, then the id generator is used to generate a new id.
		/// </remarks>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			string idAttrValue = reader.GetAttribute("Id");
			try {
				global::System.Guid id;
				// A missing or empty Id is reported, but loading goes on with a freshly generated
				// Guid. References that pointed to the old element by Id cannot find it.
				if (string.IsNullOrEmpty(idAttrValue)) {
					id = global::System.Guid.NewGuid();
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else {
					// A malformed Id, such as "12x", makes the Guid constructor throw
					// FormatException. That is turned into an InvalidPropertyValue message, and
					// null is returned below.
					id = new System.Guid(idAttrValue);
				}
				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id));
			}
			catch (global::System.ArgumentNullException) {
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttrValue);
			}
			catch (global::System.FormatException) {
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttrValue);
			}
			catch (global::System.OverflowException) {
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idAttrValue);
			}
			// Null is reached only after one of the handlers above has recorded an error.
			return null;
		}
		
		/// <summary>
		/// Creates the Lookup Table of the derived classes.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			// Tags are compared with the current culture, matching the string.Compare used in
			// TryCreateInstance. Add throws if two non-abstract descendants report the same
			// XmlTagName.
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(((System.Collections.Generic.IEqualityComparer<string>)(System.StringComparer.CurrentCulture)));
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(FBCounterBase.DomainClassId).AllDescendants;
			if ((derivedClasses != null)) {
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in derivedClasses) {
					// Abstract descendants are left out because no instance of them can be created
					// from a tag.
					if ((derivedClass.ImplementationClass.IsAbstract == false)) {
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if ((derivedClassSerializer != null)) {
							string derivedClassTagName = derivedClassSerializer.XmlTagName;
							if ((string.IsNullOrEmpty(derivedClassTagName) == false)) {
								this.derivedClasses.Add(derivedClassTagName, derivedClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Tries to create a moniker instance using a DomainClassXmlSerializer.
		/// </summary>
		/// <remarks>
		/// Attempts to create a moniker instance given the current position of the XmlReader. These 
		/// may be lightweight instances and fleshed out when Read is called. The serializationContext parameter
		/// contains context informaton that can be used during the Read (for example: the Store where elements 
		/// are to be created). Any errors that occur should be stored into the SerializationContext.Result. 
		/// This will cause the entire serialization operation to fail.
		/// </remarks>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			if ((serializationContext == null)) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((reader == null)) {
				throw new global::System.ArgumentNullException("reader");
			}
			if ((sourceRolePlayer == null)) {
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if ((partition == null)) {
				throw new global::System.ArgumentNullException("partition");
			}
			global::Microsoft.VisualStudio.Modeling.Moniker retVal = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == System.Xml.XmlNodeType.Element)))) {
				string elementName = reader.LocalName;
				
				if ((string.Compare(elementName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)) {
					retVal = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else {
					// Look for a derived class with this tag
					if ((this.derivedClassMonikers == null)) {
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// Derived moniker tags are resolved the same way as element tags, with their
					// own lazily built table.
					if ((this.derivedClassMonikers.TryGetValue(elementName, out derivedClass) 
								&& (derivedClass != null))) {
						retVal = (serializationContext.Directory.GetSerializer(derivedClass.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Creates a moniker to a FBCounter using the information inside the reader.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			// The name of the element (and/or any elements inside).
			string qualifiedName = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A reference without a name attribute cannot be resolved. It is reported, and no
			// moniker is returned.
			if (string.IsNullOrEmpty(qualifiedName)) {
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			global::System.Guid domainClassId = FBCounterBase.DomainClassId;
			// relDomainClassId must identify a relationship whose serializer is a
			// DomainRelationshipXmlSerializer. Otherwise relSerializer is null and the next line
			// throws.
			global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
			global::Microsoft.VisualStudio.Modeling.Moniker monikerTo = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, domainClassId, qualifiedName, partition.Store);
			// Location, line and column are kept so that a reference that fails to resolve later
			// can be reported at its place in the file.
			monikerTo.Location = serializationContext.Location;
			global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
			if ((lineInfo != null)) {
				monikerTo.Line = lineInfo.LineNumber;
				monikerTo.Column = lineInfo.LinePosition;
			}
			return monikerTo;
		}
		
		/// <summary>
		/// Creates the Lookup Table of the derived classes.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			// Unlike the element table, abstract descendants are kept here. A reference may name
			// any descendant that has a serializer and a moniker tag. Add throws on a duplicate
			// moniker tag name.
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(((System.Collections.Generic.IEqualityComparer<string>)(System.StringComparer.CurrentCulture)));
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(FBCounterBase.DomainClassId).AllDescendants;
			if ((derivedClasses != null)) {
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in derivedClasses) {
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if ((derivedClassSerializer != null)) {
						string derivedClassMonikerName = derivedClassSerializer.MonikerTagName;
						if ((string.IsNullOrEmpty(derivedClassMonikerName) == false)) {
							this.derivedClassMonikers.Add(derivedClassMonikerName, derivedClass);
						}
					}
				}
			}
		}
		
		#endregion
		
		#region DomainClassXmlSerializer Moniker Members.
		
		/// <summary>
		/// Writes out the moniker tag.
		/// </summary>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer) {
			if ((serializationContext == null)) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((element == null)) {
				throw new global::System.ArgumentNullException("element");
			}
			if ((writer == null)) {
				throw new global::System.ArgumentNullException("writer");
			}
			if ((sourceRolePlayer == null)) {
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if ((relSerializer == null)) {
				throw new global::System.ArgumentNullException("relSerializer");
			}
			// The name is computed before the start tag is written. The relationship serializer
			// decides how the reference is qualified relative to sourceRolePlayer.
			string qualifiedName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			// Written as <fBCounterMoniker name="..."/>. The tag and attribute names must match
			// MonikerTagName and MonikerAttributeName used on reading.
			writer.WriteStartElement(this.MonikerTagName);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		
		#endregion
		
		#region DomainClassXmlSerializer Write Members.
		
		/// <summary>
		/// Writes out the written for each of the instances.
		/// </summary>
		/// <remarks>
		/// Writes out the element (class) using this DomainClassXmlSerializer. The various settings used for the Write (for example,
		/// whether to write properties as Element or Attribute, or XML Namespace information) is stored in the 
		/// rootElementSettings. The serializationContext is previided to find information about 
		/// the serialization operation (for example: the location used for monikers).
		/// </remarks>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings) {
			if ((serializationContext == null)) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((element == null)) {
				throw new global::System.ArgumentNullException("element");
			}
			if ((writer == null)) {
				throw new global::System.ArgumentNullException("writer");
			}
			// The target namespace and domain model namespaces are declared only on a root element
			// that has a namespace in its settings. Nested elements inherit them.
			if (((rootElementSettings != null) 
						&& (string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace) == false))) {
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else {
				writer.WriteStartElement(this.XmlTagName);
			}
			if (((rootElementSettings != null) 
						&& (rootElementSettings.Version != null))) {
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Format "D" gives 32 hex digits in hyphenated groups, for example
			// "6f9619ff-8b86-d011-b42d-00c04fc964ff". CreateInstance parses that back with new
			// Guid(string).
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			// Attributes must be written before any child element, because XmlWriter cannot add
			// attributes once element content has started.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (((rootElementSettings != null) 
						&& (serializationContext.Result.Failed == false))) {
				// Extensions are written only when rootElementSettings is given, and before the
				// child elements, the order in which Read expects them.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// After a failure no children are written, but WriteEndElement still runs, so the open
			// tag is always closed.
			if ((serializationContext.Result.Failed == false)) {
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Writes out the written out for each of the child elements.
		/// </summary>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer) {
			base.WriteElements(serializationContext, element, writer);
		}
		
		#endregion
		
		#region Qualified Name methods
		
		/// <summary>
		/// Calculates the qualified name of the ModelElement using the XmlSerializerDirectory and the XmlSerializer of ModelElement.
		/// </summary>
		/// <remarks>This qualified name can then be used in monikerizing the ModelElement.</remarks>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element) {
			if ((directory == null)) {
				throw new global::System.ArgumentNullException("directory");
			}
			if ((element == null)) {
				throw new global::System.ArgumentNullException("element");
			}
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter uxFBCounter = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter;
			// The assert is active only in debug builds. In a release build, a non-FBCounter
			// element makes uxFBCounter null, and the next line throws NullReferenceException.
			System.Diagnostics.Debug.Assert((uxFBCounter != null), ("Note that element may be any class in the domain, not just FBCounter.\r\n" +
					"Expected element to be of type FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter"));
					
			// Name may be null or empty. It is then formatted as an empty segment, for example
			// "/Net1/".
			string uxName = uxFBCounter.Name;
			string uxQualifier = null;
			
			// This code assumes that the element is not subject to pruning (that it will not have been dirtied and will only participate in 1 EmbeddingLink).
			// The current implementation of qualified name proposed (::/path) assumes that we will use ONLY 1 EmbeddingLink in the qualified name. 
			global::Microsoft.VisualStudio.Modeling.ModelElement uxNetwork = uxFBCounter.Network;
			if ((uxNetwork != null)) {
				// The network's own serializer supplies the prefix, so the name is built
				// recursively up the embedding chain.
				uxQualifier = directory.GetSerializer((uxNetwork.GetDomainClass()).Id).CalculateQualifiedName(directory, uxNetwork);
			}
			if (string.IsNullOrEmpty(uxQualifier)) {
				// Note that we only get here if all EmbeddingLink-participating ModelElements return null or empty string
				// In this case, we know the name of this element must be unique, 
				// since it is directly in the root (and there is no name of this element has to be unique within the same parent).
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}", uxName);
			}
			else {
				// Qualified name must be constructed as "parent-qualified-name/FBCounter"
				if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(uxQualifier)) {
					// Any possible qualifier which is not a root should already be fully qualifed
					// but this check provides additional safety
					return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", uxQualifier, uxName);
				}
				else {
					// A qualifier without a leading slash is made fully qualified here. For
					// example, "Net1" and "C1" also give "/Net1/C1", so both forms produce the
					// same reference.
					return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", uxQualifier, uxName);
				}
			}
		}

		/// <summary>
		/// Returns the qualifier to make this name unique.
		/// </summary>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element) {
			if ((directory == null)) {
				throw new global::System.ArgumentNullException("directory");
			}
			if ((element == null)) {
				throw new global::System.ArgumentNullException("element");
			}
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter uxFBCounter = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter;
			System.Diagnostics.Debug.Assert((uxFBCounter != null), ("Note that element may be any class in the domain, not just FBCounter.\r\n" +
					"Expected element to be of type FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounter"));
					
			// The qualifier is whatever the owning network's serializer returns, so blocks in the
			// same network share it.
			global::Microsoft.VisualStudio.Modeling.ModelElement uxNetwork = uxFBCounter.Network;
			if ((uxNetwork != null)) {
				return directory.GetSerializer((uxNetwork.GetDomainClass()).Id).GetMonikerQualifier(directory, uxNetwork);
			}
			// A block with no network has an empty qualifier, so its name alone identifies it.
			return string.Empty;
		}
		#endregion
	}
	
	/// <summary>
	/// Serializer for FBCounter.
	/// </summary>
	public class FBCounterSerializer : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterSerializerBase {
	}
}
#pragma warning restore 1591
