#region usings

using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  #region FBTofSerializerBase

  /// <summary>
  /// Serializer for FBTof elements. It reads and writes the element, monikers that point to it, and
  /// its qualified name. Concrete subclasses of FBTofBase are routed to their own serializers by
  /// XML tag name.
  /// </summary>
  public abstract class FBTofSerializerBase : FunctionBlockSerializer
  {
    #region Type-specific

    /// <summary>
    /// Maps a derived class's element tag name to its class info. Built lazily on first lookup and
    /// cleared by Reset, so one instance can be reused across loads.
    /// </summary>
    private Dictionary<string, DomainClassInfo> derivedClasses;
    /// <summary>
    /// Maps a derived class's moniker tag name to its class info. Built lazily and cleared by
    /// Reset, like derivedClasses.
    /// </summary>
    private Dictionary<string, DomainClassInfo> derivedClassMonikers;

    protected FBTofSerializerBase()
    {
    }

    /// <summary>
    /// Reset the state of the instance which can be used to deserialize a new input using the same state.
    /// </summary>
    public override void Reset()
    {
      base.Reset();
      // Nulling both tables makes the next lookup rebuild them from the partition's
      // DomainDataDirectory. That directory may differ between loads.
      derivedClasses = null;
      derivedClassMonikers = null;
    }

    #endregion

    #region Basic Identity

    /// <summary>
    /// Gets Xml tag name for this class.
    /// </summary>
    public override string XmlTagName
    {
      [DebuggerStepThrough]
      get
      {
        return @"fBTof";
      }
    }

    /// <summary>
    /// Gets Xml tag name for a Moniker for this class.
    /// </summary>
    public override string MonikerTagName
    {
      [DebuggerStepThrough]
      get
      {
        return @"fBTofMoniker";
      }
    }

    /// <summary>
    /// Gets the Xml attribute name corresponding to Name property.
    /// </summary>
    public override string MonikerAttributeName
    {
      [DebuggerStepThrough]
      get
      {
        return @"name";
      }
    }

    #endregion Basic Identity

    #region Read

    /// <summary>
    /// Read an Xml reader into a model.
    /// </summary>
    /// <param name="serializationContext">context.</param>
    /// <param name="element">The model element being deserialized into.</param>
    /// <param name="reader">Xml reader.</param>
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

      ReadPropertiesFromAttributes(serializationContext, element, reader);
      // An empty element such as <fBTof .../> has no children to skip to. The final Skip still
      // moves past it.
      if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
      {
        SerializationUtilities.SkipToFirstChild(reader);

        // Extensions are read before any child elements, so they must come first under the
        // element.
        SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

        // Loops until the reader leaves element content. Any child that ReadElements does not
        // consume is reported and skipped, so an unknown element cannot stall the loop.
        while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
        {
          ReadElements(serializationContext, element, reader);
          if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
          {
            ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
            SerializationUtilities.Skip(reader);
          }
        }
      }
      // Moves past the end of this element, so the caller's reader sits on the next sibling, as
      // ReadElements promises.
      SerializationUtilities.Skip(reader);
    }

    /// <summary>
    /// Set the properties on the model element class using the Xml at reader.
    /// It assumes that the current node of the reader has all the attributes.
    /// </summary>
    /// <param name="serializationContext">Context.</param>
    /// <param name="element">The model element being deserialized into.</param>
    /// <param name="reader">Xml reader.</param>
    protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
    {
      // Base properties are read first. A failure there stops the numberOfInputs read below.
      base.ReadPropertiesFromAttributes(serializationContext, element, reader);
      
      // The as-cast yields null for a non-FBTof element. That would throw at the assignment below,
      // so callers must pass an FBTof.
      FBTof modelElement = element as FBTof;
      if (!serializationContext.Result.Failed)
      {
        string valueAsString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
        // A missing attribute leaves NumberOfInputs at its default. WritePropertiesAsAttributes
        // omits the attribute when the value is "2".
        if (valueAsString != null)
        {
          short value;
          // A text value that is not a valid short, e.g. "40000", which exceeds 32767, is reported
          // as ignored. It is not treated as fatal, and the property keeps its prior value.
          if (SerializationUtilities.TryGetValue<short>(serializationContext, valueAsString, out value))
          {
            modelElement.NumberOfInputs = value;
          }
          else
          {
            ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), valueAsString);
          }
        }
      }
    }

    /// <summary>
    /// Read the elements at the reader and add to the element as appropriate.
    /// It assumes that the current node of the reader is the containing element.
    /// On return, the reader is expected to be at the next element after the containing element.
    /// </summary>
    /// <param name="serializationContext">Context.</param>
    /// <param name="element">The model element being deserialized into.</param>
    /// <param name="reader">Xml reader.</param>
    protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
    {
      base.ReadElements(serializationContext, element, reader);
    }

    /// <summary>
    /// Creates the model element and sets the properties on it using the Xml at reader.
    /// It assumes that the current node is the containing element.
    /// It must try to create an instance of the expected type or of some type that is derived from the expected type.
    /// If it fails to create an instance of the expected type or of some type that is derived from the expected type,
    /// then it must return null.
    /// </summary>
    /// <param name="serializationContext">Context.</param>
    /// <param name="reader">Xml reader for the model element element.</param>
    /// <param name="partition">The partition where the created model element should be added.</param>
    /// <returns>The created model element, possibly null.</returns>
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

      ModelElement createdInstance = null;
      if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
      {
        string xmlTagName = reader.LocalName;
        // An exact tag match creates an FBTof directly. Any other tag is looked up among the
        // concrete derived classes.
        if (String.Compare(xmlTagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
        {
          createdInstance = CreateInstance(serializationContext, reader, partition);
        }
        else
        {
          if (derivedClasses == null)
          {
            ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
          }

          DomainClassInfo domainClassInfo = null;
          // An unknown tag returns null, so the caller can try another serializer.
          if (derivedClasses.TryGetValue(xmlTagName, out domainClassInfo) && domainClassInfo != null)
          {
            // The cast assumes every derived class's serializer derives from FBTofSerializerBase.
            // Otherwise this call throws NullReferenceException.
            createdInstance = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBTofSerializerBase).CreateInstance(serializationContext, reader, partition);
          }
        }
      }
      return createdInstance;
    }

    /// <summary>
    /// Creates a model element using the Xml and assigns the specified id to it.
    /// </summary>
    /// <param name="serializationContext">Context.</param>
    /// <param name="reader">Xml reader for the model element element.</param>
    /// <param name="partition">The partition where the created model element should be added.</param>
    /// <returns>The created model element, possibly null.</returns>
    protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
    {
      string attrValue = reader.GetAttribute("Id");
      try
      {
        Guid id;
        // A missing Id is not fatal. A fresh Guid is generated and a MissingId message is logged,
        // so references written with the old Id cannot resolve to this element.
        if (String.IsNullOrEmpty(attrValue))
        {
          id = Guid.NewGuid();
          ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
        }
        else
        {
          // The Guid constructor throws FormatException or OverflowException on malformed text.
          // The catches below turn these into an InvalidPropertyValue message and a null result.
          id = new Guid(attrValue);
        }

        // The Id is assigned at construction, so the element keeps the identity recorded in the
        // file.
        PropertyAssignment[] propertyAssignments = new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) };
        return new FBTof(partition, propertyAssignments);
      }
      catch (ArgumentNullException)
      {
        ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attrValue);
      }
      catch (FormatException)
      {
        ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attrValue);
      }
      catch (OverflowException)
      {
        ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attrValue);
      }

      return null;
    }

    private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
    {
      derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
      ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBTofBase.DomainClassId).AllDescendants;
      if (allDescendants != null)
      {
        foreach (DomainClassInfo domainClassInfo in allDescendants)
        {
          // Abstract classes cannot be instantiated, so their tags are left out. Compare the
          // moniker table below, which keeps them.
          if (!domainClassInfo.ImplementationClass.IsAbstract)
          {
            DomainClassXmlSerializer propertySerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
            if (propertySerializer != null)
            {
              string xmlTagName = propertySerializer.XmlTagName;
              if (!string.IsNullOrEmpty(xmlTagName))
              {
                // Dictionary.Add throws if two derived serializers share an XmlTagName. Tag names
                // must therefore be unique across descendants.
                this.derivedClasses.Add(xmlTagName, domainClassInfo);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Creates a Moniker and resolves the model element later.
    /// </summary>
    /// <param name="serializationContext">Context.</param>
    /// <param name="reader">Xml reader for the Moniker element.</param>
    /// <param name="sourceRolePlayer">Source rolePlayer.</param>
    /// <param name="relDomainClassId">Property where this reference is referencing to.</param>
    /// <param name="partition">The partition where the created model element should be added.</param>
    /// <returns>The created Moniker, possibly null.</returns>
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
        string xmlTagName = reader.LocalName;
        // The moniker tag is matched like the element tag, with derived moniker tags resolved
        // through derivedClassMonikers.
        if (String.Compare(xmlTagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
        {
          moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }
        else
        {
          if (derivedClassMonikers == null)
          {
            ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
          }

          DomainClassInfo domainClassInfo = null;
          if (derivedClassMonikers.TryGetValue(xmlTagName, out domainClassInfo) && domainClassInfo != null)
          {
            moniker = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBTofSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
          }
        }
      }
      return moniker;
    }

    /// <summary>
    /// Creates a moniker using the Xml at reader.
    /// </summary>
    /// <param name="serializationContext">Context.</param>
    /// <param name="reader">Xml reader.</param>
    /// <param name="sourceRolePlayer">Source rolePlayer.</param>
    /// <param name="relDomainClassId">Property where this reference is referencing to.</param>
    /// <param name="partition">The partition where the created model element should be added.</param>
    /// <returns>The created Moniker, possibly null.</returns>
    protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
    {
      string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
      // Without the name attribute there is nothing to resolve. The problem is reported and null
      // is returned instead of a dangling moniker.
      if (string.IsNullOrEmpty(monikerString))
      {
        ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
        return null;
      }

      // The moniker is built by the relationship's serializer. relDomainClassId must identify a
      // DomainRelationshipXmlSerializer, or relSerializer is null and the next call throws.
      DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
      Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBTofBase.DomainClassId, monikerString, partition.Store);
      // The file location, plus the line and column when the reader supplies them, are recorded so
      // that an unresolved moniker can be reported at its source position.
      moniker.Location = serializationContext.Location;

      var lineInfo = reader as IXmlLineInfo;
      if (lineInfo != null)
      {
        moniker.Line = lineInfo.LineNumber;
        moniker.Column = lineInfo.LinePosition;
      }
      return moniker;
    }

    private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
    {
      derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
      ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBTofBase.DomainClassId).AllDescendants;
      if (allDescendants != null)
      {
        foreach (DomainClassInfo domainClassInfo in allDescendants)
        {
          DomainClassXmlSerializer propertySerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
          if (propertySerializer != null)
          {
            string monikerTagName = propertySerializer.MonikerTagName;
            if (!string.IsNullOrEmpty(monikerTagName))
            {
              // Includes abstract classes, since a reference may name any descendant type.
              // Duplicate moniker tag names make Add throw.
              this.derivedClassMonikers.Add(monikerTagName, domainClassInfo);
            }
          }
        }
      }
    }
    #endregion Read

    #region Write

    /// <summary>
    /// Write a moniker to using the Xml writer.
    /// </summary>
    /// <param name="serializationContext">Context.</param>
    /// <param name="element">The model element being serialized.</param>
    /// <param name="writer">Xml writer.</param>
    /// <param name="sourceRolePlayer">The RolePlayer where the Reference Role needs to be serialized.</param>
    /// <param name="relSerializer">The relationship serializer that has to query for a string.</param>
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

      // The reference text comes from the relationship serializer, so the written form matches
      // what MonikerizeReference resolves on load.
      string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
      writer.WriteStartElement(this.MonikerTagName);
      SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerString);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Write a model element into an Xml writer.
    /// </summary>
    /// <param name="serializationContext">context.</param>
    /// <param name="element">Model element to write.</param>
    /// <param name="writer">Xml writer.</param>
    /// <param name="rootElementSettings">The root element settings. If this is the root element, then the settings will be not be null.</param>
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

      // Only the root element carries the target namespace and the domain model namespace
      // declarations. Nested elements are written without a namespace.
      if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
      {
        writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
        SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
      }
      else
        writer.WriteStartElement(this.XmlTagName);

      if (rootElementSettings != null && rootElementSettings.Version != null)
      {
        // ToString(4) writes all four version parts, e.g. 1.0.0.0.
        writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
      }

      // The "D" format writes the hyphenated 36-character form, which new Guid(string) in
      // CreateInstance parses back.
      writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

      WritePropertiesAsAttributes(serializationContext, element, writer);
      // Extensions are written only for the root element, and only before child elements. This
      // mirrors the order in Read.
      if (rootElementSettings != null && !serializationContext.Result.Failed)
      {
        SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
      }
      if (!serializationContext.Result.Failed)
      {
        WriteElements(serializationContext, element, writer);
      }
      writer.WriteEndElement();
    }

    /// <summary>
    /// Write a the properties of a model element as Xml attributes.
    /// </summary>
    /// <param name="serializationContext">Context.</param>
    /// <param name="element">The model element being serialized.</param>
    /// <param name="writer">Writer.</param>
    protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
    {
      base.WritePropertiesAsAttributes(serializationContext, element, writer);
      
      FBTof modelElement = element as FBTof; 
      if (!serializationContext.Result.Failed)
      {
        short valueAsPrimitive = modelElement.NumberOfInputs;
        string valueStr = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<short>(serializationContext, valueAsPrimitive);
        if (!serializationContext.Result.Failed)
        {
          // "2" is treated as the default number of inputs. It is written only when it differs or
          // when defaults are requested, e.g. a value of 3 writes numberOfInputs="3".
          if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(valueStr, "2") != 0)
          {
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", valueStr);
          }
        }
      }
    }

    /// <summary>
    /// Write the elements.
    /// </summary>
    /// <param name="serializationContext">Context.</param>
    /// <param name="element">The element.</param>
    /// <param name="writer">The writer.</param>
    protected override void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
    {
      base.WriteElements(serializationContext, element, writer);
    }

    #endregion Write

    #region Qualifiers

    /// <summary>
    /// Calculates the qualified name that would uniquely identify this element.
    /// </summary>
    /// <param name="directory">The directory to use to get the serializer.</param>
    /// <param name="element">The model element.</param>
    /// <returns>The uniquely qualified name. If not found, returns empty string.</returns>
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

      // Assumes element is an FBTof. A non-FBTof gives null and throws at Name.
      FBTof modelElement = element as FBTof; 
      string name = modelElement.Name;
      string parentName = null;
      // The qualified name is built from the containing Network's own qualified name. With no
      // Network the name is rooted directly.
      ModelElement parent = modelElement.Network;
      if (parent != null)
      {
        parentName = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
      }
      // Example: no parent name and Name "T1" gives "/T1".
      if (string.IsNullOrEmpty(parentName))
      {
        return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
      }
      // A fully qualified parent name such as "/Net1" gives "/Net1/T1". A bare parent name "Net1"
      // gets a leading slash, giving "/Net1/T1".
      if (SimpleMonikerResolver.IsFullyQualified(parentName))
      {
        return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentName, name);
      }
      return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentName, name);
    }

    /// <summary>
    /// Gets the moniker's qualifier.
    /// </summary>
    /// <param name="directory">The directory to use to get the serializer.</param>
    /// <param name="element">The model element.</param>
    /// <returns>XmlQualifiedName.Name for the qualifier. Non-empty if qualified.If empty string is returned, we assume that the Moniker does not have a namespace and is not qualified.</returns>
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

      // The qualifier is inherited from the containing Network. An FBTof with no Network is
      // unqualified and returns an empty string.
      ModelElement parent = (element as FBTof).Network;
      if (parent != null)
      {
        return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
      }
      return string.Empty;
    }
    #endregion Qualifiers

  }

  #endregion

  #region FBTofSerializer

  public class FBTofSerializer : FBTofSerializerBase
    {
      public FBTofSerializer()
      {
      }
    }

  #endregion
}
