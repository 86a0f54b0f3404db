#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Linq;
	using System.Windows.Forms;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	/// <summary>
	/// Serializer FBLimitSerializerBase for DomainClass FBLimit
	/// </summary>
	public abstract class FBLimitSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Reset custom lookup tables
		/// </summary>
		public override void Reset()
		{
		    // Both tables are dropped here and rebuilt lazily on the next lookup. This picks up
		    // serializers that were added to or changed in the directory since the tables were
		    // built.
		    base.Reset();
		    
		    this.derivedClasses = null;
		    this.derivedClassMonikers = null;
		}
		
		/// <summary>
		/// Gets the unqualified XML tag name of the xml element representing this type.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough()]
			get
			{
				return "fBLimit";
			}
		}
		/// <summary>
		/// Gets the unqualified XML tag name of the xml element representing this type of moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough()]
			get
			{
				return "fBLimitMoniker";
			}
		}
		/// <summary>
		/// Gets the name of the moniker attribute.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough()]
			get
			{
				return "name";
			}
		}
	
		/// <summary>
		/// Reads the given xml using the given serialization context and populates the given model element with the result.
		/// </summary>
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
		
		    // Read all attributes that map to properties
		    this.ReadPropertiesFromAttributes(serializationContext, element, reader);
		
		    // Attributes are read before any child element, so a failure there stops the read
		    // before children are touched. An empty element like <fBLimit ... /> has no end tag,
		    // so Skip consumes it and the method returns.
		    if (serializationContext.Result.Failed || reader.IsEmptyElement)
		    {
		        // If we failed reading the attributes or we have no child elements, bail out now.
		        SerializationUtilities.Skip(reader);
		        return;
		    }
		    
		    // Move to the first child element, if any.
		    SerializationUtilities.SkipToFirstChild(reader);
		
		    // Read extensions from the model file, if any
		    SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
		
		    // Read all child elements that represent domain relationships or roles
		    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
		    {
		        // ReadElements must advance the reader past every child it recognises. Anything
		        // still sitting on an element afterwards is reported and skipped, so the loop
		        // always makes progress instead of spinning on the same node.
		        this.ReadElements(serializationContext, element, reader);
		        
		        // If we haven't moved, read unexpected XML
		        if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
		        {
		            // If we failed to process an element, report an error so that the services can react
		            // to the unexpected element. 
		            ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
		            SerializationUtilities.Skip(reader);
		        }
		    }
		    
		    // Move to the end tag
		    SerializationUtilities.Skip(reader);
		}
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			//If domain class has child elements, read them
			base.ReadElements(serializationContext, element, reader);
		}
	
		/// <summary>
		/// Gets or creates a model element from the given xml reader using the given serialization context and partition.
		/// </summary>
		/// <returns>Returns the model element for the given xml reader.</returns>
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
		
		    ModelElement result = null;
		
		    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
		    {
		        string xmlElementLocalName = reader.LocalName;    
		        // The exact tag is matched with a culture-sensitive comparison. The derived-class
		        // tables use the same CurrentCulture comparer, so both lookups follow the same
		        // rules.
		        if (string.Compare(xmlElementLocalName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0 )
		        {
		            // Create an element of exactly this type
		            result = this.CreateInstance(serializationContext, reader, partition);
		        }
		        else
		        {
		            // Look for possible derived types
		            if (this.derivedClasses == null)
		            {
		                // Lazy initialize the lookup table, which is cached by the 
		                // base Reset() method in order to live for the lifetime of the serializer or 
		                // until the serializer's directory is reset.
		                this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
		            }
		            DomainClassInfo domainClass = null;
		            // Tags not found in the table, such as elements belonging to other domain
		            // classes, leave result null. That tells the caller this serializer does not
		            // handle the element.
		            if (this.derivedClasses.TryGetValue(xmlElementLocalName, out domainClass) && domainClass != null)
		            {
		                // Note that we pass in this domain class, so it's the virtual method that
		                // decides whether to create it or delegate to a derived type.
		                result = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBLimitSerializerBase).CreateInstance(serializationContext, reader, partition);
		            }
		        }
		    }
		
		    return result;
		}
	
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// If we reached the beginning of this element, create a model element
		    // for it in the partition.
		    string sid = reader.GetAttribute("Id");
		    try
		    {
		        Guid id;
		        // A missing or empty Id does not fail the load. A fresh Guid is generated and a
		        // MissingId message records which one was used, so the element gets a different
		        // identity on every load until the file is saved.
		        if (string.IsNullOrEmpty(sid))
		        {
		            Guid generatedId = Guid.NewGuid();
		            id = generatedId;
		            ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, generatedId);
		        }
		        else
		        {
		            // new Guid(string) throws FormatException or OverflowException on a malformed
		            // value. Those are caught below, reported against the "Id" attribute, and the
		            // method returns null so the caller can go on.
		            id = new Guid(sid);
		        }
		        //No priority, assign Id and create an instance
		        return new FBLimit(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
		    }
		    catch(ArgumentNullException)
		    {
		        ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), sid);
		    }
		    catch(FormatException)
		    {
		        ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), sid);
		    }
		    catch(OverflowException)
		    {
		        ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), sid);
		    }
		    return null;
		}
		
		#region Serialization lookup methods for class FBLimit
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
		    // Dictionary.Add throws ArgumentException if two concrete descendants share an
		    // XmlTagName. Every tag under FBLimit must therefore be unique. Descendants with no
		    // serializer or an empty tag are left out.
		    this.derivedClasses = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
		    ReadOnlyCollection<DomainClassInfo> domainClassInfos = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitBase.DomainClassId).AllDescendants;
		    if (domainClassInfos != null)
		    {
		        foreach (DomainClassInfo classInfo in domainClassInfos)
		        {
		            // Only concrete classes can be instantiated.
		            if (!classInfo.ImplementationClass.IsAbstract) 
		            {
		                DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
		                if (serializer != null)
		                {
		                    string serializerXmlTag = serializer.XmlTagName;
		                    if (!string.IsNullOrEmpty(serializerXmlTag))
		                    {
		                        this.derivedClasses.Add(serializerXmlTag, classInfo);
		                    }
		                }
		            }
		        }
		    }
		}
		#endregion
		
		
		/// <summary>
		/// Gets or creates a moniker from the given xml reader using the given serialization context and partition.
		/// </summary>
		/// <returns>Returns the moniker for the given xml reader.</returns>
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
		
		    Moniker result = null;
		
		    // Monikers follow the same guards as elements: nothing is created after a failure, at
		    // end of input, or off an element.
		    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
		    {
		        string xmlElementLocalName = reader.LocalName;    
		        if (string.Compare(xmlElementLocalName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
		        {
		            // Create a moniker element of exactly this type
		            result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		        }
		        else
		        {
		            // Look for possible moniker of derived types
		            if (this.derivedClassMonikers == null)
		            {
		                // Lazy initialize the lookup table, which is cached by the 
		                // base Reset() method in order to live for the lifetime of the serializer or 
		                // until the serializer's directory is reset.
		                this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
		            }
		            DomainClassInfo domainClass = null;
		            if (this.derivedClassMonikers.TryGetValue(xmlElementLocalName, out domainClass) && domainClass != null)
		            {
		                // Note that we pass in this domain class, so it's the virtual method that
		                // decides whether to create it or delegate to a derived type.
		                result = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBLimitSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		            }
		        }
		    }
		
		    return result;
		}
	
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
		    string referenceKeyValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
		    // A reference without its "name" attribute cannot be resolved. It is reported and null
		    // is returned, so the relationship is not created.
		    if (string.IsNullOrEmpty(referenceKeyValue))
		    {
		        ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
		        return null;
		    }
			
			// The relationship serializer decides how the name is interpreted, for example
			// relative to sourceRolePlayer, and resolves it against FBLimit's domain class.
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker result = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitBase.DomainClassId, referenceKeyValue, partition.Store);
			// Location, line and column are copied onto the moniker so that a later failure to
			// resolve it can point back to this place in the file. Line info exists only when the
			// reader implements IXmlLineInfo.
			result.Location = serializationContext.Location;
		
		    IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
		    if (xmlLineInfo != null)
		    {
		        // Track the element line info of the xml element in the moniker.
		        result.Line = xmlLineInfo.LineNumber;
		        result.Column = xmlLineInfo.LinePosition;
		    }
		    return result;
		}
		
		#region Serialization lookup methods for class FBLimit
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
		    // Unlike the element table, this one also takes abstract descendants, because a
		    // moniker only refers to an element by name and never creates it. Duplicate moniker
		    // tags throw from Add, just as they do in the element table.
		    this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
		    ReadOnlyCollection<DomainClassInfo> domainClassInfos = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitBase.DomainClassId).AllDescendants;
		    if (domainClassInfos != null)
		    {
		        foreach (DomainClassInfo classInfo in domainClassInfos)
		        {
		            DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
		            if (serializer != null)
		            {
		                string serializerMonikerTag = serializer.MonikerTagName;
		                if (!string.IsNullOrEmpty(serializerMonikerTag))
		                {
		                    this.derivedClassMonikers.Add(serializerMonikerTag, classInfo);
		                }
		            }
		        }
		    }
		}
		#endregion
		
		
		
		/// <summary>
		/// Writes a moniker for the given element as xml, using the given serialization context, writing to the given xml writer 
		/// using the role as specified by the role serializer, representing the element by the given source roleplayer.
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
		    if(relSerializer == null)
		    {
		        throw new ArgumentNullException("relSerializer");
		    }
		
		    // The reference text comes from the relationship serializer, so the moniker is written
		    // with exactly the form that relationship resolves when reading. The output is one
		    // empty element, for example <fBLimitMoniker name="..." />.
		    string monikerAttributeValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
				
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerAttributeValue);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Write the given model element as xml using the given serialization context and writing to the given xml writer.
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
		    // The namespace and its prefixes are written only when this element is the file's root
		    // and a target namespace is set. Nested elements inherit the namespace from their
		    // ancestors.
		    if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
		    {
		        writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
		        // Write out xml namespace prefixes for all serializers used in this file's namespace
		        SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
		    }
		    else
		    {
		        writer.WriteStartElement(this.XmlTagName);
		    }
		    if (rootElementSettings != null && rootElementSettings.Version != null)
		    {
		        // Version.ToString(4) requires all four version parts to be defined, otherwise it
		        // throws ArgumentException.
		        writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
		    }
		    // Id is always present
		    writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
		    this.WritePropertiesAsAttributes(serializationContext, element, writer);
		    // Extensions are written only for the root element, matching Read, which reads them
		    // just once per element right after its attributes.
		    if (rootElementSettings != null && !serializationContext.Result.Failed)
		    {
		        // Write extensions from the model file, if any
		    	SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
		    }
		    if (!serializationContext.Result.Failed)
		    {
		        // Write all child elements that represent domain relationships or roles
		        this.WriteElements(serializationContext, element, writer);
		    }
		
		    // The end tag is written even after a failure, so the writer's element nesting stays
		    // balanced.
		    writer.WriteEndElement();
		}
		
		
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			//If domain class has child elements, write them
			base.WriteElements(serializationContext, element, writer);
			
		}
		
		/// <summary>
		/// Creates a qualified name for the given element using given serializer directory.
		/// </summary>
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
		    FBLimit instance = element as FBLimit;
		    string elementName = instance.Name;
		    string parentQualifier = null;
		    
			ModelElement parent;
			// The qualified name is built from the owning Network, which in turn builds its name
			// from its own parent, so the result reflects the whole ownership chain.
			parent = instance.Network;
			if (parent != null)
			{
				// The parent's own serializer is used, so each domain class along the chain
				// contributes its name in its own way.
				parentQualifier = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
			}
		    // Worked examples for a block named "Lim1". With no network, or a network that yields
		    // an empty qualifier, the result is "/Lim1". If the parent returns an already fully
		    // qualified "/Net1", the result is "/Net1/Lim1". If the parent returns a bare "Net1",
		    // it gets a leading slash and the result is also "/Net1/Lim1".
		    if (string.IsNullOrEmpty(parentQualifier))
		    {
		        return string.Format(CultureInfo.CurrentCulture, "/{0}", new object[]{elementName});
		    }
		    else if (SimpleMonikerResolver.IsFullyQualified(parentQualifier))
		    {
		        return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", new object[]{parentQualifier, elementName});
		    }
		    else
		    {
		        return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", new object[]{parentQualifier, elementName});
		    }
		}
		/// <summary>
		/// Return the namespace to use to cluster the given element compared to other elements of the same type.
		/// </summary>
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
		    FBLimit instance = element as FBLimit;
		
			ModelElement parent;
			// Blocks cluster under their network's qualifier. A block with no network falls into
			// the empty qualifier shared by all such blocks.
			parent = instance.Network;
			if (parent != null)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
		    return string.Empty;
		}
	}
	//// Following are the additional serializers that are introduced for supporting classes whose XmlTag can be overridden.
	//// Serializers are created for all the classes which doesnt have an explicit serializer, which serializes the class with its default tag name as defined in the DSL.
	//// These are sufficient to form the lookup table for all the classes and over-riding the serializer to map the changed XmlTag in the xml for de-serialization to corresponding instance.
	//// Classes without these serializers signifies the domain classes which don't have XmlTag overridden, hence reusing the base serializer in this case.
    
	/// <summary>
	/// Serializer FBLimitSerializer for DomainClass FBLimit.
	/// </summary>
	public class FBLimitSerializer : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitSerializerBase
	{
		public FBLimitSerializer()
		{
		}
	}
}
#pragma warning restore 1591
