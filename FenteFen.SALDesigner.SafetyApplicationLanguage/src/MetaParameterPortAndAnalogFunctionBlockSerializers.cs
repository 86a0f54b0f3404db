/*
 * Reads and writes MetaParameterPort and AnalogFunctionBlock model elements as DSL XML and builds
 * the qualified names used in monikers that refer to them. MetaParameterPortSerializer handles its
 * own "metaParameterPort" elements, adding two Guid attributes to what ParameterPortSerializer
 * reads and writes. For any other tag it hands creation to a descendant class's serializer, found
 * through lookup tables that are built on first use and cleared by Reset.
 * AnalogFunctionBlockSerializerBase has empty tag names and cannot read, write or create elements
 * itself. It only dispatches tags and moniker tags to the serializers of descendants of
 * AnalogFunctionBlockBase. Both build qualified names by prefixing the element's name with its
 * owner's qualified name: FunctionBlockBase for ports and Network for analog blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region MetaParameterPortSerializer

	/// <summary>
	/// Serializer class for MetaParameterPort.
	/// </summary>
	public class MetaParameterPortSerializer : ParameterPortSerializer
	{
		/// <summary>
		/// Maps each XML tag name to a concrete descendant class of MetaParameterPort. It stays
		/// null until TryCreateInstance meets a tag other than this class's own, is then built
		/// once, and is kept until Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;
		/// <summary>
		/// Maps moniker tag names to descendant classes. Unlike derivedClasses, it also holds
		/// abstract descendants, because ConstructDerivedClassMonikersLookupTable does not filter
		/// on IsAbstract.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;

		/// <summary>
		/// Constructs MetaParameterPortSerializer object.
		/// </summary>
		public MetaParameterPortSerializer(){}

		/// <summary>
		/// Resets the internal state of this serializer. Please call base.Reset if you override this method. The Reset method 
		/// is invoked during deserialization, after element tree root is loaded. Inside this method you can remove any states that 
		/// do not apply when loading the next element tree, or reset static fields. The deserialization uses only one instance of any DomainClassXmlSerializer object.
		/// </summary>
		public override void Reset()
		{
			// The base reset runs first, so state held by ParameterPortSerializer is cleared as
			// well as the two tables below.
			base.Reset();

			// Setting the tables to null forces TryCreateInstance and TryCreateMonikerInstance to
			// rebuild them from the domain data directory of the next load.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// XmlTag name for the current class.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "metaParameterPort"; }
		}

		/// <summary>
		/// XmlTag name for the moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "metaParameterPortMoniker"; }
		}

		/// <summary>
		/// XmlAttribute name for the moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "name"; }
		}

		/// <summary>
		/// Reads one extension relationship instance with the specified serialization context,  model element from which to read, context for XML read operations, and element to read.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// All three arguments are checked before the reader is touched, so a null argument
			// throws without moving the reader.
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
			
			// Attributes are read while the reader still sits on the start element.
			// SkipToFirstChild moves off that element, so this call must come first.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// An empty element such as <metaParameterPort Id="..."/>, or a failure while reading
			// attributes, skips all child handling. The final Skip below still runs in either
			// case.
			if (!(serializationContext.Result.Failed || reader.IsEmptyElement))
			{
				SerializationUtilities.SkipToFirstChild(reader);

				// extension elements.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				
				//base element and relationship elements
				while (!(serializationContext.Result.Failed || reader.EOF || reader.NodeType != XmlNodeType.Element))
				{
					// The base serializer consumes the child elements it recognises and returns
					// when it meets one it does not know or runs out of elements.
					base.ReadElements(serializationContext, element, reader);

					//unknown node encountered. Report error, skip the unknown node and advance to next node.
					if (! serializationContext.Result.Failed && ! reader.EOF  && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Runs on every path, including empty and failed elements, and moves the reader past
			// this element for the caller.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads properties from XML attributes.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Inherited attributes are read first. If that fails, the Result.Failed checks below
			// leave this class's two attributes unread.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The cast gives null for any element that is not a MetaParameterPort, so callers pass
			// only MetaParameterPort instances here.
			MetaParameterPort instance = element as MetaParameterPort;
			
			if (! serializationContext.Result.Failed)
			{
				// When the attribute is absent, attrVal is null and SchematicPortId keeps its
				// current value. A value present but not parseable as a Guid, such as "abc", is
				// reported as ignored and also leaves the property unchanged.
				string attrVal = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "schematicPortId");
				if ( attrVal != null)
				{
					Guid value;
					if (SerializationUtilities.TryGetValue<Guid>(serializationContext, attrVal, out value))
					{
						instance.SchematicPortId = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "schematicPortId", typeof(Guid), attrVal);
					}
				}
			}
			
			if (! serializationContext.Result.Failed)
			{
				// Read with the same rules as schematicPortId. This read depends only on
				// Result.Failed, not on whether the first Guid parsed.
				string attrVal = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "schematicFunctionblockId");
				if ( attrVal != null)
				{
					Guid value;
					if (SerializationUtilities.TryGetValue<Guid>(serializationContext, attrVal, out value))
					{
						instance.SchematicFunctionblockId = value;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "schematicFunctionblockId", typeof(Guid), attrVal);
					}
				}
			}
		}
		
		/// <summary>
		/// Create a model element with the specified serialization context, Xml reader and target partition.
		/// </summary>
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
			
			// Acts only when the reader is on an element start and earlier steps have not failed.
			// Otherwise null is returned and nothing is consumed.
			if (! serializationContext.Result.Failed && ! reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;

				// The comparison is case-sensitive under the current culture. "metaParameterPort"
				// matches, but "MetaParameterPort" falls through to the descendant lookup.
				if (string.Compare(xmlTagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built lazily on the first foreign tag and reused for later
					// calls until Reset clears it.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// A tag registered by a concrete descendant's serializer selects that class,
					// and that serializer's CreateInstance builds the element. A tag nobody
					// registered returns null. The cast assumes every descendant serializer
					// derives from MetaParameterPortSerializer.
					if (this.derivedClasses.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
					{
						instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as MetaParameterPortSerializer).CreateInstance(serializationContext, reader, partition);
					}					
				}
			}
			return instance;
		}

		/// <summary>
		/// Create instance based on the specified serialization context, XML reader and partition.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			ModelElement instance = null;
			// The Id is taken straight from the reader, not through the serialization helper used
			// for other attributes.
			string id = reader.GetAttribute("Id");
            
			try
			{
				Guid guidId;
				// A missing or empty Id still creates the element: it gets a fresh Guid, and a
				// missing-Id message is reported.
				if(string.IsNullOrEmpty(id))
				{
					guidId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guidId);
				}
				else
				{
					// new Guid throws FormatException for malformed text. The catches below report
					// the bad value, and the method returns null, so no element is created.
					guidId = new Guid(id);
				}
				// The Id is fixed at construction through ElementFactory.IdPropertyAssignment
				// rather than assigned afterwards.
				instance = new MetaParameterPort(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, guidId) );
			}
			catch(ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch(FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch(OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			return instance;
		}

		/// <summary>
		/// Constructs domain element lookup tables.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys use the current culture, matching the string.Compare used for this class's own
			// tag in TryCreateInstance.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// AllDescendants includes indirect subclasses, so a class two levels below
			// MetaParameterPort is also reachable by its tag.
			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(MetaParameterPort.DomainClassId).AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					// Abstract classes are left out because no instance of them can be created
					// from an element.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer ser = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (ser != null)
						{
							string derivedXmlTagName = ser.XmlTagName;
							// A serializer whose XmlTagName is empty is not registered, so no tag
							// can select it.
							if (!string.IsNullOrEmpty(derivedXmlTagName))
							{
								// Dictionary.Add throws ArgumentException if two descendants'
								// serializers report the same tag name.
								this.derivedClasses.Add(derivedXmlTagName, derivedClass);
							}
						}
					}
				}
			}			
		}

		/// <summary>
		/// Reads an extended link to a moniker.
		/// </summary>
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
			
			// Mirrors TryCreateInstance: nothing happens unless the reader is on an element start
			// and earlier steps have not failed.
			if (! serializationContext.Result.Failed && ! reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;
				// This class's own moniker tag, "metaParameterPortMoniker", is handled here
				// directly. Any other tag goes through the descendant table.
				if (string.Compare(xmlTagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
					{
						// The moniker is created by the matching descendant's serializer, so its
						// own MonikerAttributeName and CreateMonikerInstance apply.
						moniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as MetaParameterPortSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary> 
        /// Generate/Reads moniker element based on context and specified parameters.
        /// </summary> 
        /// <remarks> 
        /// This method reads/writes if serialization context is loading/saving 
        /// </remarks> 
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        { 
            // Reads the reference text from the "name" attribute. A null or empty value reports a
            // missing moniker, and the method returns null.
            string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
            if (string.IsNullOrEmpty(monikerString))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            // The relationship serializer for relDomainClassId turns the reference text into a
            // Moniker for a MetaParameterPort. The cast assumes relDomainClassId names a
            // relationship whose serializer is a DomainRelationshipXmlSerializer.
            Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, MetaParameterPort.DomainClassId, monikerString, partition.Store);
            // Location, line and column are recorded so a moniker that later fails to resolve can
            // be reported at its place in the file. Readers without IXmlLineInfo leave line and
            // column unset.
            moniker.Location = serializationContext.Location;
            IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
            if (xmlLineInfo != null)
            {
                moniker.Line = xmlLineInfo.LineNumber;
                moniker.Column = xmlLineInfo.LinePosition;
            }
            return moniker; 
        } 

		/// <summary>
		/// Constructs moniker lookup tables.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(MetaParameterPort.DomainClassId).AllDescendants;
			if (derivedClasses != null)
			{
				// No abstract filter here. A moniker names an existing element, so an abstract
				// descendant's serializer can still contribute a moniker tag.
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					DomainClassXmlSerializer ser = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (ser != null)
					{
						string derivedXmlTagName = ser.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedXmlTagName))
						{
							// Dictionary.Add throws ArgumentException if two serializers report
							// the same moniker tag.
							this.derivedClassMonikers.Add(derivedXmlTagName, derivedClass);
						}
					}
				}
			}			
		}

		/// <summary>
		/// Writes moniker.
		/// </summary>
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

			// The relationship serializer decides the reference text, for example a qualified name
			// built by CalculateQualifiedName.
			string qualifiedName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			// Produces <metaParameterPortMoniker name="..."/>, the form CreateMonikerInstance
			// reads back.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes model element with the specified serialization context, target model element,target writer, and type element.
		/// </summary>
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


			// As a root element with a schema namespace, the element is written in that namespace
			// with the domain model namespace declarations. Otherwise it is written without a
			// namespace.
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

			// The "D" format writes 32 hex digits in hyphenated groups, which new Guid(id) in
			// CreateInstance parses back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Attributes must be written before any child element, because XmlWriter cannot add
			// attributes once content has started.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only when rootElementSettings is supplied, and only if
			// nothing has failed so far.
			if (rootElementSettings != null)
			{
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// Child elements are skipped after any failure, but WriteEndElement still runs so
				// the start element opened above is closed.
				base.WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes properties in element as XML attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization Context.</param>
		/// <param name="element">Current model element.</param>
		/// <param name="writer">XML data writer to which the model element is serialized.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
  			// Inherited attributes are written first, then the two Guids. Both Guids are always
  			// written, even when equal to Guid.Empty.
  			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			MetaParameterPort instance = element as MetaParameterPort;
			
			if (! serializationContext.Result.Failed)
			{
				Guid value = instance.SchematicPortId;
				string strValue = SerializationUtilities.GetString<Guid>(serializationContext, value);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "schematicPortId", strValue);
				}
			}
			
			if (! serializationContext.Result.Failed)
			{
				Guid value = instance.SchematicFunctionblockId;
				string strValue = SerializationUtilities.GetString<Guid>(serializationContext, value);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "schematicFunctionblockId", strValue);
				}
			}
		}

		/// <summary> 
		/// MonikerTypeConverter: CalculateQualifiedName 
		/// </summary> 
		/// <param name="directory">Domain class directory</param> 
		/// <param name="element">ModelElement</param> 
		/// <returns>Qualified name</returns> 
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

			// For a port "P1" whose owner's qualified name is "Q", the result is "/Q/P1". If
			// IsFullyQualified accepts "Q", it is "Q/P1". With no owner or an empty qualifier, it
			// is "/P1".
			MetaParameterPort instance = element as MetaParameterPort;
			string name = instance.Name;
			string qualifier = null;
			// The owner's own serializer computes its qualified name, so the path is built
			// recursively up the ownership chain.
			ModelElement owner = instance.FunctionBlockBase; 
			if (owner != null)
			{
				qualifier = directory.GetSerializer(owner.GetDomainClass().Id).CalculateQualifiedName(directory, owner);
			}
			if (string.IsNullOrEmpty(qualifier))
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			if (SimpleMonikerResolver.IsFullyQualified(qualifier))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, name);
			}
			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifier, name);
		}

		/// <summary> 
		/// MonikerTypeConverter: GetMonikerQualifier 
		/// </summary> 
		/// <param name="directory">Domain class directory</param> 
		/// <param name="element">ModelElement</param> 
		/// <returns>Qualifier</returns> 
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

			MetaParameterPort instance = element as MetaParameterPort;
			// The qualifier comes from the owning function block's serializer. An unowned port
			// gets an empty qualifier.
			ModelElement parent = instance.FunctionBlockBase;
			if (parent != null)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
			return string.Empty;			
		}
	}
	#endregion    
}


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region AnalogFunctionBlockSerializerBase

	/// <summary>
	/// Serializer class for AnalogFunctionBlock.
	/// </summary>
	public abstract class AnalogFunctionBlockSerializerBase : FunctionBlockSerializer
	{
		/// <summary>
		/// Maps tag names to concrete descendants of AnalogFunctionBlockBase. It is built on first
		/// use in TryCreateInstance and cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;
		/// <summary>
		/// Maps moniker tags to descendants of AnalogFunctionBlockBase, including abstract ones. It
		/// is built on first use in TryCreateMonikerInstance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;

		/// <summary>
		/// Constructs AnalogFunctionBlockSerializerBase object.
		/// </summary>
		protected AnalogFunctionBlockSerializerBase(){}

		/// <summary>
		/// Resets the internal state of this serializer. Please call base.Reset if you override this method. The Reset method 
		/// is invoked during deserialization, after element tree root is loaded. Inside this method you can remove any states that 
		/// do not apply when loading the next element tree, or reset static fields. The deserialization uses only one instance of any DomainClassXmlSerializer object.
		/// </summary>
		public override void Reset()
		{
			// The base reset runs first, then both lookup tables are dropped so the next load
			// rebuilds them.
			base.Reset();

			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// XmlTag name for the current class.
		/// </summary>
		public override string XmlTagName
		{
			// The empty tag names give this serializer no element form of its own. Since the
			// lookup builders skip empty names, any serializer inheriting these properties
			// unchanged, AnalogFunctionBlockSerializer included, is never registered.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// XmlTag name for the moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// XmlAttribute name for the moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Reads one extension relationship instance with the specified serialization context,  model element from which to read, context for XML read operations, and element to read.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Reading is not done at this level. Any subclass that does not override Read throws
			// NotSupportedException when asked to read.
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Create a model element with the specified serialization context, Xml reader and target partition.
		/// </summary>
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

			// Unlike MetaParameterPortSerializer, there is no check for an own tag. Every tag goes
			// through the descendant lookup, and an unregistered tag returns null.
			if (! serializationContext.Result.Failed && ! reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;
				if (this.derivedClasses == null)
				{
					this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				DomainClassInfo derivedClass = null;
				if (this.derivedClasses.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
				{
					// The cast assumes each registered descendant's serializer derives from
					// AnalogFunctionBlockSerializerBase. Creation runs through that serializer's
					// CreateInstance override.
					instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as AnalogFunctionBlockSerializerBase).CreateInstance(serializationContext, reader, partition);
				}
			}
			return instance;
		}

		/// <summary>
		/// Create instance based on the specified serialization context, XML reader and partition.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Throws unless a subclass overrides it. TryCreateInstance calls it only on
			// serializers found in the lookup table.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Constructs domain element lookup tables.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// Descendants are taken from AnalogFunctionBlockBase, including indirect ones, and
			// abstract classes and empty tag names are then excluded.
			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(AnalogFunctionBlockBase.DomainClassId).AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer ser = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (ser != null)
						{
							string derivedXmlTagName = ser.XmlTagName;
							if (!string.IsNullOrEmpty(derivedXmlTagName))
							{
								this.derivedClasses.Add(derivedXmlTagName, derivedClass);
							}
						}
					}
				}
			}			
		}

		/// <summary>
		/// Reads an extended link to a moniker.
		/// </summary>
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
			// Acts only on an element start with no earlier failure. Otherwise null is returned
			// without touching the reader.
			if (! serializationContext.Result.Failed && ! reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;
				if (this.derivedClassMonikers == null)
				{
					this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				DomainClassInfo derivedClass = null;
				if (this.derivedClassMonikers.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
				{
					// The descendant serializer's CreateMonikerInstance runs, so its own
					// MonikerAttributeName supplies the attribute read there.
					moniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as AnalogFunctionBlockSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return moniker;
		}

		/// <summary> 
        /// Generate/Reads moniker element based on context and specified parameters.
        /// </summary> 
        /// <remarks> 
        /// This method reads/writes if serialization context is loading/saving 
        /// </remarks> 
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        { 
            // MonikerAttributeName is virtual. When this runs on a descendant serializer, that
            // serializer's attribute name is used instead of the empty one here.
            string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
            if (string.IsNullOrEmpty(monikerString))
            {
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            // The reference is resolved against the AnalogFunctionBlockBase domain class,
            // whichever descendant serializer handled the tag.
            Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, AnalogFunctionBlockBase.DomainClassId, monikerString, partition.Store);
            moniker.Location = serializationContext.Location;
            IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
            if (xmlLineInfo != null)
            {
                moniker.Line = xmlLineInfo.LineNumber;
                moniker.Column = xmlLineInfo.LinePosition;
            }
            return moniker; 
        } 

		/// <summary>
		/// Constructs moniker lookup tables.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(AnalogFunctionBlockBase.DomainClassId).AllDescendants;
			if (derivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClasses)
				{
					DomainClassXmlSerializer ser = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (ser != null)
					{
						string derivedXmlTagName = ser.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedXmlTagName))
						{
							this.derivedClassMonikers.Add(derivedXmlTagName, derivedClass);
						}
					}
				}
			}			
		}

		/// <summary>
		/// Writes moniker.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Nothing is written to the XML. Instead, a message reports that "AnalogFunctionBlock"
			// elements cannot be written as monikers.
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "AnalogFunctionBlock");
		}

		/// <summary>
		/// Writes model element with the specified serialization context, target model element,target writer, and type element.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Writing is not supported at this level. Subclasses that do not override Write throw
			// when asked to write.
			throw new NotSupportedException();
		}

		/// <summary> 
		/// MonikerTypeConverter: CalculateQualifiedName 
		/// </summary> 
		/// <param name="directory">Domain class directory</param> 
		/// <param name="element">ModelElement</param> 
		/// <returns>Qualified name</returns> 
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

			// For a block "B1" whose Network's qualified name is "N", the result is "/N/B1", or
			// "N/B1" when IsFullyQualified accepts "N". A block with no Network gets "/B1".
			AnalogFunctionBlock instance = element as AnalogFunctionBlock;
			string name = instance.Name;
			string qualifier = null;
			ModelElement owner = instance.Network; 
			if (owner != null)
			{
				qualifier = directory.GetSerializer(owner.GetDomainClass().Id).CalculateQualifiedName(directory, owner);
			}
			if (string.IsNullOrEmpty(qualifier))
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			if (SimpleMonikerResolver.IsFullyQualified(qualifier))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, name);
			}
			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifier, name);
		}

		/// <summary> 
		/// MonikerTypeConverter: GetMonikerQualifier 
		/// </summary> 
		/// <param name="directory">Domain class directory</param> 
		/// <param name="element">ModelElement</param> 
		/// <returns>Qualifier</returns> 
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

			AnalogFunctionBlock instance = element as AnalogFunctionBlock;
			// The qualifier is delegated to the Network's serializer. A block with no Network gets
			// an empty qualifier.
			ModelElement parent = instance.Network;
			if (parent != null)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
			return string.Empty;			
		}
	}
	#endregion    
}


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region AnalogFunctionBlockSerializer

	/// <summary>
	/// Serializer class for AnalogFunctionBlock.
	/// </summary>
	public class AnalogFunctionBlockSerializer : AnalogFunctionBlockSerializerBase
	{
		/// <summary>
		/// Constructs AnalogFunctionBlockSerializer object.
		/// </summary>
		public AnalogFunctionBlockSerializer(){}
	}
	#endregion    
}
