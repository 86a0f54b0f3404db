#pragma warning disable 1591
namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
	
	
	/// <summary>
    /// Base class for the FBMuting serializer.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DsltGen", "12.0.0.0")]
	public abstract class FBMutingSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockSerializer {		
		
		/// <summary>
		/// Lookup table of derived domain classes by XML tag name.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		
		/// <summary>
		/// Lookup table of derived domain classes by moniker tag name.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Protected default constructor.
		/// </summary>
		protected FBMutingSerializerBase() {
			
		}
		
		/// <summary>
		/// Resets all internal class state. This can be used for "pooling" of serializer instances.
		/// </summary>
		public override void Reset() {
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		/// <summary>
		/// Gets the name of the XML tag for this domain class instance.
		/// </summary>
		public override string XmlTagName {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return "fBMuting";
			}
		}
		
		/// <summary>
		/// Gets the name of the XML tag for this domain relationship instance's associated <see cref="Moniker"/> element.
		/// </summary>
		/// <remarks>
		/// This will return <see cref="NullReferenceException"/> if this class does not serialize any domain relationships.
		/// </remarks>
		public override string MonikerTagName {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return "fBMutingMoniker";
			}
		}
		
		/// <summary>
		/// Gets the name of the XML attribute representing the target moniker for this domain relationship instance's associated <see cref="Moniker"/> element.
		/// </summary>
		/// <remarks>
		/// This will return <see cref="NullReferenceException"/> if this class does not serialize any domain relationships.
		/// </remarks>
		public override string MonikerAttributeName {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return "name";
			}
		}
		
		/// <summary>
		/// Reads the class and the rest of its content from the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element"><see cref="ModelElement"/> for the associated class.</param>
		/// <param name="reader"><see cref="XmlReader"/> to read from.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
			if ((serializationContext == null)) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((element == null)) {
				throw new global::System.ArgumentNullException("element");
			}
			if ((reader == null)) {
				throw new global::System.ArgumentNullException("reader");
			}
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (((serializationContext.Result.Failed == false) 
						&& (reader.IsEmptyElement == false))) {
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while ((((serializationContext.Result.Failed == false) 
							&& (reader.EOF == false)) 
							&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))) {
					ReadElements(serializationContext, element, reader);
					if ((((serializationContext.Result.Failed == false) 
								&& (reader.EOF == false)) 
								&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))) {
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Reads the appropriate properties of this class which are represented as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element"><see cref="ModelElement"/> for the associated class.</param>
		/// <param name="reader"><see cref="XmlReader"/> to read from.</param>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting modelElement = (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting);
			if ((serializationContext.Result.Failed == false)) {
				string serializedValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				if ((serializedValue != null)) {
					short propertyValue;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, serializedValue, out propertyValue)) {
						modelElement.NumberOfInputs = propertyValue;
					}
					else {
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), serializedValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string serializedValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "sequentialInputs");
				if ((serializedValue != null)) {
					bool propertyValue;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, serializedValue, out propertyValue)) {
						modelElement.SequentialInputs = propertyValue;
					}
					else {
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "sequentialInputs", typeof(bool), serializedValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string serializedValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "backwardsMode");
				if ((serializedValue != null)) {
					bool propertyValue;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, serializedValue, out propertyValue)) {
						modelElement.BackwardsMode = propertyValue;
					}
					else {
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "backwardsMode", typeof(bool), serializedValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				string serializedValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "oSSDCheckOptional");
				if ((serializedValue != null)) {
					bool propertyValue;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, serializedValue, out propertyValue)) {
						modelElement.OSSDCheckOptional = propertyValue;
					}
					else {
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "oSSDCheckOptional", typeof(bool), serializedValue);
					}
				}
			}
		}
		
		/// <summary>
		/// Reads the element's subelements from the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element"><see cref="ModelElement"/> for the associated class.</param>
		/// <param name="reader"><see cref="XmlReader"/> to read from.</param>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
			base.ReadElements(serializationContext, element, reader);
		}
		
		/// <summary>
		/// Initializes the new <see cref="ModelElement"/> from the specified <see cref="XmlReader"/> or returns null if the reader does not represent an instance of this domain class.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader"><see cref="XmlReader"/> to read from.</param>
		/// <param name="partition"><see cref="Partition"/> where the new instance will be created.</param>
		/// <returns>Unlinked initialized <see cref="ModelElement"/> instance or null if <paramref name="reader"/> does not represent an instance of this domain class.</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			if ((serializationContext == null)) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((reader == null)) {
				throw new global::System.ArgumentNullException("reader");
			}
			if ((partition == null)) {
				throw new global::System.ArgumentNullException("partition");
			}
			global::Microsoft.VisualStudio.Modeling.ModelElement result = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == global::System.Xml.XmlNodeType.Element)))) {
				string localName = reader.LocalName;
				if ((string.Compare(localName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)) {
					result = CreateInstance(serializationContext, reader, partition);
				}
				else {
					if ((this.derivedClasses == null)) {
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo instanceDomainClass = null;
					if (((this.derivedClasses.TryGetValue(localName, out instanceDomainClass) == true) 
								&& (instanceDomainClass != null))) {
						result = (serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(instanceDomainClass)).Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Initializes the new <see cref="ModelElement"/> from the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader"><see cref="XmlReader"/> to read from.</param>
		/// <param name="partition"><see cref="Partition"/> where the new instance will be created.</param>
		/// <returns>Unlinked initialized <see cref="ModelElement"/> instance.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			string idValue = reader.GetAttribute("Id");
			try {
				System.Guid elementId;
				if (string.IsNullOrEmpty(idValue)) {
					elementId = System.Guid.NewGuid();
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else {
					elementId = new System.Guid(idValue);
				}
				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, elementId));
			}
			catch (global::System.ArgumentNullException) {
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idValue);
			}
			catch (global::System.FormatException) {
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idValue);
			}
			catch (global::System.OverflowException) {
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idValue);
			}
			return null;
		}
		
		/// <summary>
		/// Helper method to construct the lookup table <see cref="DomainClassInfo"/> instances for all derived classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory"><see cref="DomainDataDirectory"/> to query metadata from.</param>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDomainDescendants = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.DomainClassId).AllDescendants;
			if ((allDomainDescendants != null)) {
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in allDomainDescendants) {
					if (domainClass.ImplementationClass.IsAbstract == false) {
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer domainClassSerializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if ((domainClassSerializer != null)) {
							string tagName = domainClassSerializer.XmlTagName;
							if (string.IsNullOrEmpty(tagName) == false) {
								this.derivedClasses.Add(tagName, domainClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Initializes the new <see cref="Moniker"/> from the specified <see cref="XmlReader"/> or returns null if the reader does not represent a <see cref="Moniker"/> for an instance of this domain class.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader"><see cref="XmlReader"/> to read from.</param>
		/// <param name="sourceRolePlayer"><see cref="ModelElement"/> whose serializer created current relationship serializer, this instance is serializing/deserializing for.</param>
		/// <param name="relDomainClassId">The domain class ID for the relationship being constructed.</param>
		/// <param name="partition"><see cref="Partition"/> where the new instance will be created.</param>
		/// <returns>Unlinked initialized <see cref="Moniker"/> instance or null if <paramref name="reader"/> does not represent an instance of this domain class.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition) {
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
			global::Microsoft.VisualStudio.Modeling.Moniker result = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == global::System.Xml.XmlNodeType.Element)))) {
				string localName = reader.LocalName;
				if ((string.Compare(localName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)) {
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else {
					if ((this.derivedClassMonikers == null)) {
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo instanceDomainClass = null;
					if (((this.derivedClassMonikers.TryGetValue(localName, out instanceDomainClass) == true) 
								&& (instanceDomainClass != null))) {
						result = (serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(instanceDomainClass)).Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Initializes the new <see cref="Moniker"/> from the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader"><see cref="XmlReader"/> to read from.</param>
		/// <param name="sourceRolePlayer"><see cref="ModelElement"/> whose serializer created current relationship serializer, this instance is serializing/deserializing for.</param>
		/// <param name="relDomainClassId">The domain class ID for the relationship being constructed.</param>
		/// <param name="partition"><see cref="Partition"/> where the new instance will be created.</param>
		/// <returns>Unlinked initialized <see cref="Moniker"/> instance.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition) {
			string monikerValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerValue)) {
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			global::Microsoft.VisualStudio.Modeling.Moniker targetMoniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.DomainClassId, monikerValue, partition.Store);
			targetMoniker.Location = serializationContext.Location;
			global::System.Xml.IXmlLineInfo lineInfo = (reader as global::System.Xml.IXmlLineInfo);
			if ((lineInfo != null)) {
				targetMoniker.Line = lineInfo.LineNumber;
				targetMoniker.Column = lineInfo.LinePosition;
			}
			return targetMoniker;
		}
		
		/// <summary>
		/// Helper method to construct the lookup table <see cref="DomainClassInfo"/> instances for all derived classes' Monikers.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory"><see cref="DomainDataDirectory"/> to query metadata from.</param>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDomainDescendants = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingBase.DomainClassId).AllDescendants;
			if ((allDomainDescendants != null)) {
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in allDomainDescendants) {
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer domainClassSerializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if ((domainClassSerializer != null)) {
						string tagName = domainClassSerializer.MonikerTagName;
						if (string.IsNullOrEmpty(tagName) == false) {
							this.derivedClassMonikers.Add(tagName, domainClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Serializes a Moniker for the specified element using the specified <see cref="XmlWriter"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An instance of a class which this instance is responsible for serializing.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to write to.</param>
		/// <param name="sourceRolePlayer"><see cref="ModelElement"/> whose serializer created current relationship serializer, this instance is serializing for.</param>
		/// <param name="relSerializer"><see cref="DomainRelationshipXmlSerializer"/> that created current FBMutingSerializerBase instance.</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer) {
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
			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Serializes the instance element using the specified <see cref="XmlWriter"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The instance of a class which this instance is responsible for serializing.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to write to.</param>
		/// <param name="rootElementSettings">Optional settings for the root element. If not specified, XML namespaces are not output.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings) {
			if ((serializationContext == null)) {
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((element == null)) {
				throw new global::System.ArgumentNullException("element");
			}
			if ((writer == null)) {
				throw new global::System.ArgumentNullException("writer");
			}
			if (((rootElementSettings != null) 
						&& (string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace) == false))) {
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else {
				writer.WriteStartElement(this.XmlTagName);
			}
			if (((rootElementSettings != null) 
						&& ((object)rootElementSettings.Version != null))) {
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			if (((rootElementSettings != null) 
						&& (serializationContext.Result.Failed == false))) {
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if ((serializationContext.Result.Failed == false)) {
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Outputs property values via the specified <see cref="XmlWriter"/> as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The instance of a class which the serializer is responsible for serializing.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to write to.</param>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer) {
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting modelElement = (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting);
			if ((serializationContext.Result.Failed == false)) {
				short propertyValue = modelElement.NumberOfInputs;
				string serializedValue = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, propertyValue);
				if ((serializationContext.Result.Failed == false)) {
					if ((serializationContext.WriteOptionalPropertiesWithDefaultValue 
								|| (string.CompareOrdinal("2", serializedValue) != 0))) {
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", serializedValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				bool propertyValue = modelElement.SequentialInputs;
				string serializedValue = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, propertyValue);
				if ((serializationContext.Result.Failed == false)) {
					if ((serializationContext.WriteOptionalPropertiesWithDefaultValue 
								|| (string.CompareOrdinal("false", serializedValue) != 0))) {
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "sequentialInputs", serializedValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				bool propertyValue = modelElement.BackwardsMode;
				string serializedValue = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, propertyValue);
				if ((serializationContext.Result.Failed == false)) {
					if ((serializationContext.WriteOptionalPropertiesWithDefaultValue 
								|| (string.CompareOrdinal("false", serializedValue) != 0))) {
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "backwardsMode", serializedValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false)) {
				bool propertyValue = modelElement.OSSDCheckOptional;
				string serializedValue = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, propertyValue);
				if ((serializationContext.Result.Failed == false)) {
					if ((serializationContext.WriteOptionalPropertiesWithDefaultValue 
								|| (string.CompareOrdinal(string.Empty, serializedValue) != 0))) {
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "oSSDCheckOptional", serializedValue);
					}
				}
			}
		}
		
		/// <summary>
		/// Serializes the element's related subelements using the specified <see cref="XmlWriter"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The instance of a class which this instance is responsible for serializing.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to write to.</param>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer) {
			base.WriteElements(serializationContext, element, writer);
		}
		
		/// <summary>
		/// Returns qualified name of the element.
		/// </summary>
		/// <param name="directory"><see cref="DomainXmlSerializerDirectory"/> to retrieve serializers for parent elements.</param>
		/// <param name="element"><see cref="ModelElement"/> to be qualified.</param>
		/// <returns>Qualified name of the element.</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element) {
			if ((directory == null)) {
				throw new global::System.ArgumentNullException("directory");
			}
			if ((element == null)) {
				throw new global::System.ArgumentNullException("element");
			}
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting instance = (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting);
			string localName = instance.Name;
			string parentQualifiedName = null;
			global::Microsoft.VisualStudio.Modeling.ModelElement parent = instance.Network;
			if ((parent != null)) {
				parentQualifiedName = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
			}
			if (string.IsNullOrEmpty(parentQualifiedName)) {
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}", localName);
			}
			else {
				if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(parentQualifiedName)) {
					return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentQualifiedName, localName);
				}
				else {
					return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifiedName, localName);
				}
			}
		}
		
		/// <summary>
		/// Returns the moniker qualifier of the element.
		/// </summary>
		/// <param name="directory"><see cref="DomainXmlSerializerDirectory"/> to retrieve serializers for parent elements.</param>
		/// <param name="element"><see cref="ModelElement"/> to calculate the moniker qualifier for.</param>
		/// <returns>A qualifier to resolve an element in a file in which it is serialized. This does not include the element's own qualified name.</returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element) {
			if ((directory == null)) {
				throw new global::System.ArgumentNullException("directory");
			}
			if ((element == null)) {
				throw new global::System.ArgumentNullException("element");
			}
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting instance = (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting);
			global::Microsoft.VisualStudio.Modeling.ModelElement parent = instance.Network;
			if ((parent != null)) {
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
			return string.Empty;
		}
	}
	
	/// <summary>
    /// Instantiable serializer for the FBMuting domain class.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("DsltGen", "12.0.0.0")]
	public class FBMutingSerializer : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingSerializerBase {				
	}
}
#pragma warning restore 1591
