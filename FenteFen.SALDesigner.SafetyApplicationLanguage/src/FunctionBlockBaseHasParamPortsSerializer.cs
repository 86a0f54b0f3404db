namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Drawing.Design;
	using System.Globalization;
	using System.IO;
	using System.Xml;
	using System.Resources;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using EnvDTE;
	using System.Windows.Forms;

	#region FunctionBlockBaseHasParamPortsSerializer class definition
	/// <summary>
	/// This class provides VMM serialization/deserialization capabilities to
	/// instances of the 'FunctionBlockBaseHasParamPorts' (root) domain class.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The purpose of this class is to provide XML serialization/deserialization code
	/// for channels of the 'FunctionBlockBaseHasParamPorts' (root) domain class.
	/// The code in this class knows what the layout of the XmlSchema (that defines
	/// the ways in which an instance of the 'FunctionBlockBaseHasParamPorts' domain class
	/// can legally appear in a valid VMM model file that conforms to a specific DSL schema,
	/// and what the serialized form of a channel instance will look like, as
	/// defined by that schema.
	/// </para>
	/// <para>
	/// The code refers back to the corresponding serialization/deserialization
	/// code in 'SafetyApplicationLanguageSerializationHelper' class whenever such code makes
	/// a call to the 'SafetyApplicationLanguageSerializer' class as a collection of channels
	/// (using multiple calls to <see cref="DomainClassXmlSerializer.Read"/> and
	///  <see cref="DomainClassXmlSerializer.Write"/>).
	/// </para>
	/// </remarks>
	public class FunctionBlockBaseHasParamPortsSerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor
		/// <summary>
		/// Constructor. Constructs a FunctionBlockBaseHasParamPortsSerializer instance
		/// </summary>
		public FunctionBlockBaseHasParamPortsSerializer()
		{
		}
		#endregion

		#region State management
		/// <summary>
		/// Release any state that is cached in this instance after a read or a write operation
		/// </summary>
		public override void Reset()
		{
			// The base state is cleared first; both lookup tables are then dropped so the next
			// read rebuilds them from the current domain data directory.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region Serialization/Deserialization methods
		#region Class and member fields and properties
		/// <summary>
		/// The XML tag name of the relationship when it is serialized as a normal element (XML element or XML attribute)
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// The XML tag name of the relationship when it is serialized as a Moniker element (XML element or XML attribute)
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// The name of the attribute used to serialize Monikers
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}
		#endregion

		#region Read
		/// <summary>
		/// Process an element that was annotated to indicate this Read method must be called when it is found in an XML file
		/// </summary>
		/// <param name="serializationContext">The serialization context</param>
		/// <param name="element">
		/// The in-memory element that "owns" the element being read. This is an IElementLink instance, i.e. a relationship
		/// </param>
		/// <param name="reader">XmlReader to read serialized data from</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Links of this relationship are not read through this entry point; the target port is
			// read by ReadTargetRolePlayer instead.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Reads serialized information (from XML element content) about a target role player related to the specified element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">In-memory model element that owns and will have the deserialized role player.</param>
		/// <param name="reader">Domain model data is serialized to an XmlReader that reads its content.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// All three arguments are required; each is checked separately so the exception names
			// the one that was null.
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


			ModelElement childInstance = null;
			DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(ParameterPort.DomainClassId);
			// Stops at the first element that yields a ParameterPort, at the end of input, at a
			// non-element node, or once the serialization result has failed, so later siblings are
			// left for the caller.
			while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				childInstance = childSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (childInstance != null)
				{
                    // The target role must be set on the link before the port's own Read runs, so
                    // that the port is already attached to this relationship while its content is
                    // read.
                    DomainRoleInfo.SetRolePlayer(element as ElementLink, FunctionBlockBaseHasParamPorts.ParameterPortDomainRoleId, childInstance);
					serializationContext.Directory.GetSerializer(childInstance.GetDomainClass().Id).Read(serializationContext, childInstance, reader);
					// Only one target role player is read per link; anything after the accepted
					// port is not consumed here.
					break;
				}
				// An element no ParameterPort serializer accepts is reported and then skipped as a
				// whole subtree, so the loop always moves forward and cannot spin on the same
				// node.
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			// childInstance stays null when no element produced a port, including when the loop
			// never ran because the reader was at EOF or not on an element; the link is then
			// reported as dangling.
			if (childInstance == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FunctionBlockBaseHasParamPorts");
			}

		}

		/// <summary>
		/// Reads serialized information about the properties of a custom serialized element and sets the
		/// corresponding properties on an in-memory model element instance instance.
		/// </summary>
		/// <param name="serializationContext">current SerializationContext</param>
		/// <param name="element">
		/// model element to deserialize into, it should have been created already using the CreateInstance method 
		/// </param>
		/// <param name="reader">Input stream for serialized data.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

        /// <summary>
        /// Create domain class instance for derived domain classes
        /// </summary>
        /// <param name="serializationContext">serialization context</param>
        /// <param name="reader">Input stream for serialized data</param>
        /// <param name="partition">ModelElement must live in this partition</param>
        /// <returns>The model element instance created</returns>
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
            ModelElement instance = null;
            if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
            {
                string xmlTag = reader.LocalName;
                // The tag table is built lazily on first use and kept until Reset clears it, so
                // one build serves every link read in the same load.
                if (this.derivedClasses == null)
                {
                    ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                }
                DomainClassInfo derivedClass;
                // Only tags of concrete descendant classes are in the table; this class has an
                // empty XmlTagName, so an unknown tag, or one for this class itself, leaves
                // instance null instead of throwing.
                if (this.derivedClasses.TryGetValue(xmlTag, out derivedClass) && derivedClass != null)
                {
                    // Creation is delegated to the serializer registered for the matched derived
                    // class, so the link is built with that subclass's CreateInstance override.
                    instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FunctionBlockBaseHasParamPortsSerializer).CreateInstance(serializationContext, reader, partition);
                }
            }
            return instance;
        }

        /// <summary>
        /// Creates an instance of FunctionBlockBaseHasParamPorts
        /// </summary>
        /// <param name="serializationContext">current serialization context</param>
        /// <param name="reader">Input stream for serialized data.</param>
        /// <param name="partition">ModelElement must live in this partition</param>
        /// <returns>The model element instance created</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // Instances are only ever created through TryCreateInstance, which dispatches to a
            // derived class's serializer.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Create an instance of an IElementLink that may or may not have a corresponding
        /// MonikerAttributeName attribute. The instance created may always be of a domain class
        /// derived from the one that the serializer was defined for.
        /// </summary>
        /// <param name="serializationContext">current serialization context</param>
        /// <param name="reader">Input stream for serialized data.</param>
        /// <param name="partition">ModelElement must live in this partition</param>
        /// <returns>The model element instance created</returns>
        public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return this.TryCreateInstance(serializationContext, reader, partition) as ElementLink;
        }

        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Tags are matched case-sensitively with current-culture rules. Add throws
            // ArgumentException if two descendants declare the same tag.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> subClasses = domainDataDirectory.GetDomainClass(FunctionBlockBaseHasParamPorts.DomainClassId).AllDescendants;
            if (subClasses != null)
            {
                foreach (DomainClassInfo classInfo in subClasses)
                {
                    // Abstract classes cannot be instantiated, so they get no entry; the moniker
                    // table below keeps them, since a reference may name any descendant.
                    if (!classInfo.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
                        if (serializer != null)
                        {
                            string xmlTag = serializer.XmlTagName;
                            // A descendant whose serializer has an empty tag, as this class has,
                            // cannot be matched by element name and is left out.
                            if (!string.IsNullOrEmpty(xmlTag))
                            {
                                this.derivedClasses.Add(xmlTag, classInfo);
                            }
                        }
                    }
                }
            }
        }

        private Dictionary<string, DomainClassInfo> derivedClasses = null;
		#endregion

		#region Moniker read
		/// <summary>
		/// Creates a Moniker instance that represents the IElementLink instance to be created
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="reader">Input stream for serialized data.</param>
		/// <param name="sourceRolePlayer">The element that would play the Source role in the relationship to be created</param>
		/// <param name="relDomainClassId">The Id of the element that represents the IElementLink derived type to create</param>
		/// <param name="partition">
		/// The partition new model elements created before the relationship is traversed should be placed into
		/// </param>
		/// <returns>Moniker to the relationship instance being deserialized; null if failed to deserialize</returns>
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
			Moniker instance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				string xmlTag = reader.LocalName;
				// Built lazily like the instance table and cleared together with it in Reset.
				if (this.derivedClassMonikers == null)
				{
					ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				DomainClassInfo derivedClass;
				// A tag not found in the table yields a null moniker; the caller then treats the
				// reference as unreadable.
				if (this.derivedClassMonikers.TryGetValue(xmlTag, out derivedClass) && derivedClass != null)
				{
					instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FunctionBlockBaseHasParamPortsSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return instance;
		}
		
		/// <summary>
		/// Create an instance of the IElementLink that represents the relationship being deserialized
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="reader">Input stream for serialized data.</param>
		/// <param name="sourceRolePlayer">The element that would play the Source role in the relationship to be created</param>
		/// <param name="relDomainClassId">The Id of the element that represents the IElementLink derived type to create</param>
		/// <param name="partition">
		/// The partition new model elements created before the relationship is traversed should be placed into
		/// </param>
		/// <returns>The element link instance created</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
            // The moniker attribute value must be a GUID naming the link; a missing or empty value
            // is reported and gives no moniker.
            string guidString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
            if (string.IsNullOrEmpty(guidString))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            // Guid's constructor throws FormatException for text it cannot parse, so a malformed
            // value is reported as an invalid property value and null is returned.
            try
            {
                // Parse guidString to make sure this is a well-formed guid
                Guid guid = new Guid(guidString);
                // We know the format is allright (it would raise an exception if not) - use the current culture string version.
                guidString = guid.ToString("D", CultureInfo.CurrentCulture);
                // The key is rewritten in "D" form, 32 hex digits grouped 8-4-4-4-12 with hyphens
                // and no braces, so the same GUID written in braces or another accepted layout
                // resolves to the same key as one written by CalculateQualifiedName.
                Moniker moniker = new Moniker(new MonikerKey(guidString, relDomainClassId, FunctionBlockBaseHasParamPorts.DomainClassId, partition.Store), partition.Store);
                // Location, line and column are kept on the moniker so that a reference that later
                // fails to resolve can be reported at its place in the file.
                moniker.Location = serializationContext.Location;
                // Line details are only available when the reader implements IXmlLineInfo;
                // otherwise line and column keep their defaults.
                IXmlLineInfo lineInfo = reader as IXmlLineInfo;
                if (lineInfo != null)
                {
                    moniker.Line = lineInfo.LineNumber;
                    moniker.Column = lineInfo.LinePosition;
                }
                return moniker;
            }
            catch (FormatException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName,
                    typeof(Guid), guidString);
            }
            catch (OverflowException)
            {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName,
                    typeof(Guid), guidString);
            }
            return null;
		}
		
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Same comparer and duplicate rule as the instance table: a repeated moniker tag
			// throws on Add.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> subClasses = domainDataDirectory.GetDomainClass(FunctionBlockBaseHasParamPorts.DomainClassId).AllDescendants;
			if (subClasses != null)
			{
				foreach (DomainClassInfo classInfo in subClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
					if (serializer != null)
					{
						string xmlMonikerTag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlMonikerTag))
						{
							this.derivedClassMonikers.Add(xmlMonikerTag, classInfo);
						}
					}
				}
			}
		}

		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;
		#endregion
		#region Write
		/// <summary>
		/// Convert an instance of FunctionBlockBaseHasParamPorts domain class to its equivalent Moniker element (XML element or an XML attribute)
		/// </summary>
		/// <param name="serializationContext">current SerializationContext</param>
		/// <param name="element">model element to serialize as a moniker</param>
		/// <param name="writer">Output stream to for serialized data.</param>
		/// <param name="sourceRolePlayer">The model element the holding the value for the attribute to be serialized</param>
		/// <param name="relSerializer">The relationship serializer being used to serialize the moniker</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// This link cannot be written as a moniker reference; the call only reports that
			// through the serialization messages and writes nothing.
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "FunctionBlockBaseHasParamPorts");
		}

		/// <summary>
		/// Write the serialized instance of the FunctionBlockBaseHasParamPorts domain class to the XML stream provided
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="element">model element to serialize</param>
		/// <param name="writer">Output stream for serialized data.</param>
		/// <param name="rootElementSettings">Hints for root element headers</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Links of this relationship are never written as standalone root elements through
			// this serializer.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Writes the attributes and/or attribute elements for the ModelElement corresponding to owning-domElement.
		/// </summary>
		/// <param name="serializationContext">current serialization context</param>
		/// <param name="element">domElement that owns the relationship to serialize.</param>
		/// <param name="writer">Output stream for serialized data (XmlElement or XmlAttribute).</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		#endregion

		/// <summary>
		/// This Id is unique across all instances of FunctionBlockBaseHasParamPorts
		/// </summary>
		/// <param name="directory">Current Serializer Directory instance</param>
		/// <param name="element">FunctionBlockBaseHasParamPorts instance for which the name is to be constructed</param>
		/// <returns>The unique Id for the instance</returns>
		/// <remarks>XmlAttribute-serialized relationships don't get individual Ids</remarks>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
            // The qualified name is the link's own element Id in "D" form, the same layout
            // CreateMonikerInstance normalises to, so written names and read keys compare equal.
            // The element must be a FunctionBlockBaseHasParamPorts.
            return ((Microsoft.VisualStudio.Modeling.ModelElement)(element as FunctionBlockBaseHasParamPorts)).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// This qualifier is used to give moniker-based references unique Id.
		/// </summary>
		/// <param name="directory">Current Serializer Directory instance</param>
		/// <param name="element">FunctionBlockBaseHasParamPorts instance for which the moniker qualifier is to be constructed</param>
		/// <returns>The unique Moniker Qualifier for the instance</returns>
		/// <remarks>XmlAttribute-serialized relationships don't get individual Ids</remarks>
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
			// No qualifier is added, so the Id alone has to be unique among all links of this
			// relationship.
			return string.Empty;
		}
		#endregion

		#region Ids and properties
		/// <summary>
		/// Determines whether a relationship serializer should serialize the instance Guids of the two ends
		/// of the relationships, as a 'relationship Id'.
		/// </summary>
		/// <remarks>
		/// We return true as we always serialize the Ids (eitherly in an attribute on the relationship element,
		/// or as an element Id on a nested element serializer of the relationship's source role player).
		/// </remarks>
		public override bool SerializesId
		{
			// Always true: both ends' Ids are serialized for every link.
			get { return true; }
		}

		/// <summary>
		/// Determines whether the full form should be used when serializing this class.
		/// Derived types may override this and return false if the full form is not
		/// needed (i.e. all instances of this type are just serialized as MonikerAttributeName.
		/// </summary>
		public override bool UsesFullForm
		{
			// Always true, so links are written in full form rather than only as a moniker
			// attribute.
			get { return true; }
		}
		#endregion
	}
	#endregion
}
