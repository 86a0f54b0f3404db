using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// FBDivSerializerBase
	/// </summary>
	public abstract class FBDivSerializerBase : AnalogFunctionBlockSerializer
	{
		#region Fields
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion // Fields

		#region Methods

		/// <summary>
		/// Creates a new FBDivSerializerBase instance
		/// </summary>
		protected FBDivSerializerBase()
		{
		}

		/// <summary>
		/// Clears temporary serialization state cached in the serializer instance
		/// between calls to Read or Write
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Dropping the cached lookup tables makes the next read rebuild them from the current
			// domain data directory and serializer directory.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#endregion
		#region Properties

		/// <summary>
		/// Returns the xml element name for the class being serialized
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return @"fBDiv";
			}
		}

		/// <summary>
		/// Xml element name used when serializing monikers for instances of the
		/// class being serialized
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return @"fBDivMoniker";
			}
		}

		/// <summary>
		/// Xml attribute name used when serializing monikers for instances
		/// of the class being serialized
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return @"name";
			}
		}

		#endregion
		#region Read Methods

		/// <summary>
		/// Called by the framework to perform deserialization using the specified serialization context,
		/// model element (if already created), and xml reader
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="element">The model element to deserialize into (may be null on the initial call)</param>
		/// <param name="reader">The xml reader to deserialize from</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			if(serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if(element == null) { throw new ArgumentNullException("element"); }
			if(reader == null) { throw new ArgumentNullException("reader"); }

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// child elements
			if(!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Extensions must be read before the ordinary child elements, because they are
				// expected as the first children.
				SerializationUtilities.SkipToFirstChild(reader);

				// Deserialize extensions
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// Deserialize XmlElement child nodes
				while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					// ReadElements consumes what it recognizes. If the reader still sits on the
					// same kind of node afterwards, the element was unknown, and skipping it here
					// keeps the loop from spinning on one element.
					if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						// This read operation did not consume the XmlElement it just peeked at --
						// that means the element was not recognized and can be safely ignored.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// consume end element
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Deserializes XmlAttributes
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="element">The model element to deserialize into (may be null on the initial call)</param>
		/// <param name="reader">The xml reader to deserialize from</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element ,reader);

			#region Property FBDiv.DivisionRounding
			// The as-cast gives null for any element that is not an FBDiv. A divisionRounding
			// attribute on such an element would then throw when the property is assigned.
			FBDiv fBDiv = element as FBDiv;
			if(!serializationContext.Result.Failed)
			{
				string propertyValue;
				if(null != (propertyValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader , @"divisionRounding")))
				{
					// default storage
					int propertyStorageValue;
					// A value that does not parse as an int is reported and ignored.
					// DivisionRounding keeps whatever value the element already had.
					if(SerializationUtilities.TryGetValue<int>(serializationContext, propertyValue, out propertyStorageValue))
					{
						fBDiv.DivisionRounding = propertyStorageValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"divisionRounding", typeof(int) , propertyValue);
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Deserializes child elements
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="element">The model element to deserialize into</param>
		/// <param name="reader">The xml reader to deserialize from</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		#endregion // Read Methods
		#region Create Instance Methods
		/// <summary>
		/// Called by ToolboxItemSerializer to create an instance.
		/// Evaluates the XmlReader to determine the element type
		/// and create the appropriate instance.
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="reader">The xml reader to deserialize from</param>
		/// <param name="partition">The partition to create an element in</param>
		/// <returns>A new model element instance, or null</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			if(serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if(reader == null) { throw new ArgumentNullException("reader"); }
			if(partition == null) { throw new ArgumentNullException("partition"); }

			ModelElement element = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The comparison follows the current culture, so tag matching, including case
				// rules, can depend on the machine's culture settings.
				if(string.Compare(localName , XmlTagName , StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built lazily on the first tag that is not this class's own. It
					// is kept until Reset, so descendants registered after that point are not seen
					// until Reset clears it.
					if(this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					if(this.derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// The cast assumes the serializer registered for every descendant derives
						// from FBDivSerializerBase. Any other serializer type makes the cast yield
						// null and this call throws a NullReferenceException.
						element = (((serializationContext.Directory.GetSerializer(derivedClass.Id)) as FBDivSerializerBase).CreateInstance(serializationContext, reader, partition));
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Called by framework to create a new model element instance
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="reader">The xml reader to deserialize from</param>
		/// <param name="partition">The partition to create an element in</param>
		/// <returns>A new model element instance</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			// decode id
			string strID = reader.GetAttribute("Id");
			try
			{
				Guid newID;
				// A missing or empty Id is not fatal. A fresh Guid is issued and a warning is
				// logged, so references saved against the old identity cannot resolve to this
				// element.
				if(string.IsNullOrEmpty(strID))
				{
					newID = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newID);
				}
				else
				{
					// Malformed Id text throws FormatException or OverflowException. The handlers
					// below turn that into a logged error and a null result instead of an
					// exception.
					newID = new Guid(strID);
				}
				return new FBDiv(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, newID));
			}
			catch(ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), strID);
			}
			catch(FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), strID);
			}
			catch(OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), strID);
			}
			return null;
		}
		/// <summary>
		/// Prepare lookup table of derived domainclasses by xmltagname
		/// </summary>
		void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The key comparer follows the current culture, matching the culture-sensitive tag
			// comparison in TryCreateInstance.
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass((FBDivBase.DomainClassId)).AllDescendants;
			if(derivedClasses != null)
			{
				foreach(DomainClassInfo derivedClass in derivedClasses)
				{
					// Abstract descendants are skipped because no instance can be created for
					// them, so their element tags never map to a class. The moniker table keeps
					// them, because a reference may name an element through an abstract base tag.
					if(derivedClass.ImplementationClass.IsAbstract) continue;

					DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if(xmlSerializer == null) continue;
					string derivedClassTagName = xmlSerializer.XmlTagName;
					if(string.IsNullOrEmpty(derivedClassTagName)) continue;
					// Dictionary.Add throws if two concrete descendants report the same
					// XmlTagName. The tag names of all concrete descendants must therefore be
					// distinct under the current culture's comparison.
					this.derivedClasses.Add(derivedClassTagName, derivedClass);
				}
			}
		}
		#endregion // Create Instance Methods
		#region Moniker Methods
		/// <summary>
		/// Called by ToolboxItemSerializer to create a Moniker instance.
		/// Evaluates the XmlReader to determine the element type
		/// and create the appropriate instance.
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="reader">The xml reader to deserialize from</param>
		/// <param name="sourceRolePlayer">Source role player of the 'AL' (Containment) relationship containing the instance of this class.</param>
		/// <param name="relDomainClassId">Id of relationship containing us</param>
		/// <param name="partition">The partition to create an element in</param>
		/// <returns>A new moniker instance, or null</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if(serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if(reader == null) { throw new ArgumentNullException("reader"); }
			if(sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if(partition == null) { throw new ArgumentNullException("partition"); }

			Moniker moniker = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if(string.Compare(localName , MonikerTagName , StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if(this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					if(this.derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// This relies on the same assumption as TryCreateInstance: each
						// descendant's serializer must be an FBDivSerializerBase, or the call
						// fails on null.
						moniker = (((serializationContext.Directory.GetSerializer(derivedClass.Id)) as FBDivSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition));
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Called by the framework to create an Moniker instance for this class
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="reader">The xml reader to deserialize from</param>
		/// <param name="sourceRolePlayer">Source role player of the 'AL' (containment) relationship containing the instance of this class. This element's all local properties should be deserialized when this method is called</param>
		/// <param name="relDomainClassId">Id of relationship containing potential parent</param>
		/// <param name="partition">The partition to create an element in</param>
		/// <returns>A new moniker instance, or null on failure</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Look for the 'name' attribute on the corresponding Moniker tag
			string strValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// An absent or empty name attribute gives no reference. It is reported, and null is
			// returned so the caller can skip this moniker.
			if(string.IsNullOrEmpty(strValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// Since a moniker exists, return it.
			Moniker moniker = ((serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBDivBase.DomainClassId, strValue, partition.Store));
			moniker.Location = serializationContext.Location;
			// Line and column are recorded only when the reader carries line information. They let
			// an unresolved reference be reported at its place in the file.
			System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
			if(lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass((FBDivBase.DomainClassId)).AllDescendants;
			if(derivedClasses != null)
			{
				foreach(DomainClassInfo derivedClass in derivedClasses)
				{
					DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if(xmlSerializer == null) continue;
					string derivedClassMonikerTagName = xmlSerializer.MonikerTagName;
					if(string.IsNullOrEmpty(derivedClassMonikerTagName)) continue;
					// Every descendant whose serializer gives a moniker tag is added here,
					// abstract ones included. Add throws on a repeated moniker tag name.
					this.derivedClassMonikers.Add(derivedClassMonikerTagName, derivedClass);
				}
			}
		}

		/// <summary>
		/// Writes a moniker for this element.
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="element">The element in the model to serialize</param>
		/// <param name="writer">The xml writer to serialize to</param>
		/// <param name="sourceRolePlayer">Source role player of the 'AL' (Containment) relationship containing the instance of this class.</param>
		/// <param name="relSerializer">serializer for the containing relationship, which may be queried for the moniker name</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if(serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if(element == null) { throw new ArgumentNullException("element"); }
			if(writer == null) { throw new ArgumentNullException("writer"); }
			if(sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if(relSerializer == null) { throw new ArgumentNullException("relSerializer"); }

			// Serialize into the XML stream a string suitable for deserializing the instance later.
			// This string is usually produced from the instance's [qualified] name,
			// the compartment index, and such.
			string propertyValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			// Write the name and value
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, propertyValue);
			writer.WriteEndElement();
		}
		#endregion // Moniker Methods
		#region Write Methods

		/// <summary>
		/// Called by the framework to write serialization data for the element using the supplied xml writer.
		/// </summary>
		/// <param name="serializationContext">The current serialization context.</param>
		/// <param name="element">The model element that is being serialized.</param>
		/// <param name="writer">The xml writer to serialize to.</param>
		/// <param name="rootElementSettings">The root element settings if this element is serialized as a root element in the selected file extension, or null otherwise.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if(serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if(element == null) { throw new ArgumentNullException("element"); }
			if(writer == null) { throw new ArgumentNullException("writer"); }

			// the top-level DomainClassXmlSerializer passes a non-null RootElementSettings instance and the root element is therefore written based on these settings.
			// a non-null RootElementSettings instance is only needed by serializers of classes which can be root elements in the serialization file generated for the
			// current file extension selection.
			if(rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// must be root element, let's write version numbers
			if(rootElementSettings != null && rootElementSettings.Version != null)
			{
				// ToString(4) always writes all four version parts, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion",  rootElementSettings.Version.ToString(4));
			}

			// write the Id
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			// write properties
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// write extensions if we are creating a top level element
			if(rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// write elements
			if(!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes XmlAttributes
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="element">The model element that is being serialized</param>
		/// <param name="writer">The xml writer to serialize to</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			FBDiv fBDiv = element as FBDiv;
			if(!serializationContext.Result.Failed)
			{
				// DivisionRounding is an optional property with a default as defined in
				// the dsl, if the option to serialize default values is not set, the
				// property will not be serialized
				int propertyStorageValue = fBDiv.DivisionRounding;  // default storage
				string propertyValue = SerializationUtilities.GetString<int>(serializationContext, propertyStorageValue);
				if(!serializationContext.Result.Failed)
				{
					// The attribute is left out when its text equals "2", the default, unless the
					// context asks for defaults to be written. A rounding of 2 therefore
					// round-trips as an absent attribute, and the reader leaves DivisionRounding
					// at its model default rather than setting it. Changing the default in the
					// model without changing this literal would make saved files load with a
					// different value.
					if(serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValue, "2") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "divisionRounding", propertyValue);
					}
				}

			}

		}

		/// <summary>
		/// Serializes child elements
		/// </summary>
		/// <param name="serializationContext">The current serialization context</param>
		/// <param name="element">The model element that is being serialized</param>
		/// <param name="writer">The xml writer to serialize to</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		#endregion // Write Methods
		#region Qualified Name Methods

		/// <summary>
		/// Calculates the qualified name of a model element in the context of the specified xml serialization directory.
		/// <para>Qualified names are used as the values of 'Moniker' xml attributes
		/// (e.g. the 'name' attribute of an Condition's 'conditionMoniker' tag,
		///  or the 'signalName' attribute of an EventReference's 'signalMoniker' tag) .</para>
		/// </summary>
		/// <param name="directory">The xml serialization directory to resolve the serializer from.</param>
		/// <param name="element">The model element whose qualified name is to be calculated.</param>
		/// <returns>The calculated qualified name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if(directory == null) { throw new ArgumentNullException("directory"); }
			if(element == null) { throw new ArgumentNullException("element"); }

			FBDiv fBDiv = element as FBDiv;
			// A null Name formats as empty text, which yields "/" or a trailing slash.
			string Name = fBDiv.Name;
			string parentsName = null;
			ModelElement parent = fBDiv.Network as ModelElement;
			if(parent != null)
			{
				parentsName = (directory.GetSerializer(parent.GetDomainClass().Id)).CalculateQualifiedName(directory, parent);
			}
			// An element without a Network gets a rooted path. For a block named Div1 that is
			// "/Div1".
			if(string.IsNullOrEmpty(parentsName))
			{
				// We're a top-level object, or our parents name could not be calculated (parent is null).
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", Name);
			}
			else if(SimpleMonikerResolver.IsFullyQualified(parentsName))
			{
				// Qualify the child: parentname/elementname
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentsName, Name);
			}
			// Qualify the child: /parentname/elementname
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentsName, Name);
		}

		/// <summary>
		/// Finds the qualifier that is to be used as the value of 'qualifier' attribute of all 'Moniker' xml elements which contain a moniker to this element.
		/// </summary>
		/// <param name="directory">The xml serialization directory to resolve the serializer from.</param>
		/// <param name="element">The model element for which to find the qualifier.</param>
		/// <returns>The qualifier, or String.Empty.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if(directory == null) { throw new ArgumentNullException("directory"); }
			if(element == null) { throw new ArgumentNullException("element"); }

			// Qualify the element with its parent element if it exists.
			ModelElement parentElement = (element as FBDiv).Network as ModelElement;
			// The qualifier comes from the Network that owns the block. A block with no parent has
			// an empty qualifier.
			return parentElement != null ? (directory.GetSerializer(parentElement.GetDomainClass().Id)).GetMonikerQualifier(directory, parentElement) : string.Empty;
		}

		#endregion // Qualified Name Methods
	}

	/// <summary>
	/// FBDivSerializer for xml serialization/deserialization
	/// </summary>
	public class FBDivSerializer : FBDivSerializerBase
	{
		/// <summary>
		/// Constructs an FBDivSerializer
		/// </summary>
		public FBDivSerializer()
		{
		}
	}
}
