using System;
using System.Xml;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.Generic;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  /// <summary>
  /// Serializer class for FBAdd.
  /// </summary>
  public abstract class FBAddSerializerBase : AnalogFunctionBlockSerializer
  {
    /// <summary>
    /// This table maps the element tags of concrete descendants to their classes. It is filled
    /// lazily in TryCreateInstance.
    /// </summary>
    private Dictionary<string, DomainClassInfo> derivedClasses;
    /// <summary>
    /// This table maps the moniker tags of descendants to their classes. It is filled lazily in
    /// TryCreateMonikerInstance.
    /// </summary>
    private Dictionary<string, DomainClassInfo> derivedClassMonikers;

	/// <summary>
		/// Resets this instance to an uninitialized state.
		/// </summary>
		public override void Reset()
		{
			// Base state is cleared first. Both lookup tables are then dropped so that they are
			// rebuilt against the next directory used.
			base.Reset();

			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
        /// XmlTagName property
        /// </summary>
        public override string XmlTagName
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return "fBAdd";}
        }

		/// <summary>
		/// MonikerTagName property
		/// </summary>
		public override string MonikerTagName
		{
		    [System.Diagnostics.DebuggerStepThrough()]
			get {return "fBAddMoniker";}
		}

        /// <summary>
        /// MonikerAttributeName property
        /// </summary>
        public override string MonikerAttributeName
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return "name"; }
        }


        /// <summary>
        /// Read method an element
        /// </summary>
        /// <param name="serializationContext">Context to be used during serialization</param>
        /// <param name="element">Element obtained for instance creation or null the first time around.</param>
        /// <param name="reader">XmlReader to read the information from.</param>
        public override void Read(
          SerializationContext serializationContext,
          ModelElement element,
          XmlReader reader)
        {
          if (serializationContext == null)
            throw new ArgumentNullException("serializationContext");
          if (element == null)
            throw new ArgumentNullException("element");
          if (reader == null)
            throw new ArgumentNullException("reader");
          
          // Attributes are only available while the reader sits on the start tag, so they must be
          // read before moving to any child.
          this.ReadPropertiesFromAttributes(serializationContext, element, reader);
 
          // Read child nodes
          if (!serializationContext.Result.Failed)
          {
            if (!reader.IsEmptyElement)
            {
              // The reader moves from the start tag to the first child. Extensions are read at
              // that point, before any other child element, so they must stay ahead of the loop.
              SerializationUtilities.SkipToFirstChild(reader);
              // Read SafetyApplicationLanguageExtensions
              SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
              // The loop stops at the first failure, at end of file, or at the first non-element
              // node. That node is normally the parent's end tag, which the Skip below consumes.
              while (   !serializationContext.Result.Failed
                     && !reader.EOF
                     && reader.NodeType == XmlNodeType.Element)
              {
                this.ReadElements(serializationContext, element, reader);

                // Unknown XML element encountered
                if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                	ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					// Skipping the unknown element is what lets the loop advance. Without it,
					// ReadElements would keep seeing the same element and the loop would never
					// end. The element is reported first so that the load result records it.
					SerializationUtilities.Skip(reader);
                }
              }
            }
          }
          // This final Skip runs on every path, including after a failure or for an empty element.
          // It moves the reader past this element's end tag, so the caller's loop resumes at the
          // next sibling.
          SerializationUtilities.Skip(reader);
        }
        
        /// <summary>
		/// ReadElements method to read child elements
		/// </summary>
        /// <param name="serializationContext">Context to be used during serialization</param>
        /// <param name="element">Element obtained for instance creation or null the first time around.</param>
        /// <param name="reader">XmlReader to read the information from.</param>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
        }

        /// <summary>
		/// Try create instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader positioned on source element.</param>
		/// <param name="partition">Partition to be used to create the model element.</param>
		/// <returns>true if instance created successfully; false otherwise.</returns>
        public override ModelElement TryCreateInstance(
          SerializationContext serializationContext,
          XmlReader reader,
          Partition partition)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			if (partition == null)
				throw new System.ArgumentNullException("partition");
			
			//Returned value.
			ModelElement element = null;
			// This returns null when the load has already failed, at end of file, or when the
			// reader is not on an element. A null return tells the caller that this serializer did
			// not create anything.
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				//Check the element Local name to determine what actual class to create.
				string elementName = reader.LocalName;
				// An exact match on "fBAdd" creates an FBAdd. Any other tag is looked up among the
				// non-abstract descendants that have serializers. A tag that matches neither
				// yields null.
				if(String.Compare(elementName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					//This instance is an exact instance of this class.
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					//Construct the derived classes lookup table if not done already.
					if(this.derivedClasses == null)
					{
						// The table is built once, on first need, and kept until Reset clears it.
						// It depends on the serializers registered in the directory at that
						// moment.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					//Resolve this domain class from the lookup table created.
					DomainClassInfo derivedInfo = null;
					if(this.derivedClasses.TryGetValue(elementName, out derivedInfo) && derivedInfo != null)
					{
						FBAddSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as FBAddSerializerBase;
						//Now really create the element and return it.
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
        }


        /// <summary>
        /// CreateInstance method
        /// </summary>
        /// <param name="serializationContext">Context to be used during serialization</param>
        /// <param name="reader">XmlReader to read the information from.</param>
        /// <param name="partition">Partition to be used to create the model element.</param>
        protected override ModelElement CreateInstance(
          SerializationContext serializationContext,
          XmlReader reader,
          Partition partition)
        {

          string idStr = reader.GetAttribute("Id");
		  try
		  {
		  	Guid id;
		  	// A missing or empty Id does not stop loading. A fresh Guid is used, a message is
		  	// recorded, and the block is created with that new identity.
		  	if (String.IsNullOrEmpty(idStr))
		  	{
		  		id = Guid.NewGuid();
		  		ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
		  	}
		  	else
		  	{
		  		// A malformed Id makes XmlConvert throw FormatException. The catches below report
		  		// it as an invalid property value, and the method then returns null instead of
		  		// creating a block.
		  		id = XmlConvert.ToGuid(idStr);
		  	}
            return new FBAdd(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
		  }
		  catch (ArgumentNullException)
		  {
		  	ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
		  } 
		  catch (FormatException)
		  {
		  	ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
		  } 
		  catch (OverflowException)
		  {
		  	ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
		  } 
		  // This null is reached only after one of the handlers above has reported the bad Id.
		  return null;
        }
        
        
        /// <summary>
		/// Construct lookup table for all derived classes of this class for which serializers are available.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">The directory.</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
			// Tags are compared with current-culture rules, the same way the exact-tag check above
			// compares them.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBAddBase.DomainClassId).AllDescendants;
			if(descendants != null)
			{
				foreach(DomainClassInfo derivedInfo in descendants)
				{
					// Abstract descendants are left out because no instance of them can be created
					// from an element tag.
					if(derivedInfo.ImplementationClass.IsAbstract == false)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);
						if(serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							if(!string.IsNullOrEmpty(xmlTagName))
							{
								// Dictionary.Add throws ArgumentException if two descendants
								// report the same XmlTagName. Each concrete descendant must
								// therefore use a distinct tag.
								this.derivedClasses.Add(xmlTagName, derivedInfo);
							}
						}
					}
				}
			}
        }


        /// <summary>
		/// Try create Moniker instance for this class.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="sourceRolePlayer">Source rolePlayer</param>
		/// <param name="relDomainClassId">DomainClass for the relationship whose load is in progress.</param>
		/// <param name="partition">Partition into which the relationship is to be loaded.</param>
		/// <returns>Moniker instance.</returns>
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
			//relDomainClassId can be Guid.Empty
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			//Returned value.
			Moniker moniker = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				//Check the element name to determine what actual class to create.
				string elementName = reader.LocalName;
				// An exact match on "fBAddMoniker" creates a moniker with this serializer. Any
				// other tag is resolved through the descendant table, and an unknown tag yields
				// null.
				if(String.Compare(elementName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					//This instance is an exact instance of this class.
					//Create the element and return it.
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					//Construct the derived classes lookup table if not done already.
					if(this.derivedClassMonikers == null)
					{
						// The table is built once, on first need, and kept until Reset clears it.
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					//Resolve this domain class from the lookup table created.
					DomainClassInfo derivedInfo = null;
					if(this.derivedClassMonikers.TryGetValue(elementName, out derivedInfo) && derivedInfo != null)
					{
						FBAddSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id) as FBAddSerializerBase;
						//Now really create the element and return it.
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}


        /// <summary>
		/// Create Moniker instance for this class.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="sourceRolePlayer">Source rolePlayer</param>
		/// <param name="relDomainClassId">DomainClass for the relationship whose load is in progress.</param>
		/// <param name="partition">Partition into which the relationship is to be loaded.</param>
		/// <returns>Moniker instance.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            //Read Moniker string
			string sMoniker = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An absent or empty "name" attribute is reported, and no moniker is created for this
			// reference.
			if(string.IsNullOrEmpty(sMoniker))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			
			Moniker moniker;

			//Need to resolve the specific reltionship DomainClass which requested this load from 
			DomainRelationshipXmlSerializer relSerializer = (DomainRelationshipXmlSerializer)serializationContext.Directory.GetSerializer(relDomainClassId);
			// The relationship serializer turns the name into an unresolved moniker. The target
			// block is looked up later, when monikers are resolved.
			moniker = relSerializer.MonikerizeReference(
					serializationContext,
					sourceRolePlayer,
					FBAddBase.DomainClassId,
					sMoniker,
					partition.Store);

          
			// The file, line and column are recorded so that a later failure to resolve this
			// reference can point at the element that held it.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}

			return moniker;     
        }


        /// <summary>
		/// Construct lookup table for all derived classes of this class for which serializers are available.
		/// </summary>
		/// <param name="serializationContext">Serialization cotext.</param>
		/// <param name="domainDataDirectory">The directory.</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// Unlike the element table, this one keeps abstract descendants too. It is keyed by
			// MonikerTagName rather than XmlTagName.
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBAddBase.DomainClassId).AllDescendants;
			if(descendants != null)
			{
				foreach(DomainClassInfo derivedInfo in descendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);
					if(serializer != null)
					{
						string xmlTagName = serializer.MonikerTagName;
						if(!string.IsNullOrEmpty(xmlTagName))
						{
							// Add throws on a duplicate MonikerTagName among descendants.
							this.derivedClassMonikers.Add(xmlTagName, derivedInfo);
						}
					}
				}
			}
        }


		/// <summary>
		/// Writes out the Moniker for a model element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element for which Moniker is to be written.</param>
		/// <param name="writer">XmlWriter to output to.</param>
		/// <param name="sourceRolePlayer">Source RolePlayer.</param>
		/// <param name="relSerializer">Serializer for role</param>
        public override void WriteMoniker(
          SerializationContext serializationContext,
          ModelElement element,
          XmlWriter writer,
          ModelElement sourceRolePlayer,
          DomainRelationshipXmlSerializer relSerializer)
        {
          if (serializationContext == null)
            throw new ArgumentNullException("serializationContext");
          if (element == null)
            throw new ArgumentNullException("element");
          if (writer == null)
            throw new ArgumentNullException("writer");
          if (sourceRolePlayer == null)
            throw new ArgumentNullException("sourceRolePlayer");
          if (relSerializer == null)
            throw new ArgumentNullException("relSerializer");

		  // The reference text comes from the relationship serializer. It is written under the
		  // "name" attribute, which is the attribute that CreateMonikerInstance reads back.
		  string sMoniker = relSerializer.SerializeReference(
				serializationContext,
				sourceRolePlayer,
				element);

		  writer.WriteStartElement(MonikerTagName);
		  SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, sMoniker);
		  writer.WriteEndElement();//MonikerTagName
        }


        /// <summary>
		/// Write this class to the writer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Element which has to be serialized</param>
        /// <param name="writer">XmlWriter to output to</param>
        /// <param name="rootElementSettings">Root Element Settings.</param>
        public override void Write(
          SerializationContext serializationContext,
          ModelElement element,
          XmlWriter writer,
          RootElementSettings rootElementSettings)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (writer == null)
                throw new ArgumentNullException("writer");

            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
              {
                // The namespace and its domain model declarations are written only when a root
                // settings object with a target namespace is given. Nested blocks are written
                // without them.
                writer.WriteStartElement(XmlTagName,rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
              } else writer.WriteStartElement(XmlTagName);

            if (rootElementSettings != null && rootElementSettings.Version != null)
	              writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

              // The "D" format gives 32 hex digits in hyphenated groups, e.g. 8-4-4-4-12
              // characters. XmlConvert.ToGuid in CreateInstance reads that form back.
              writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

            // Write properties as attributes
            this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only when root settings are supplied. Read, by contrast,
			// always tries to read them.
			if (rootElementSettings != null)
			{
				// Write SafetyApplicationLanguageExtensions
				if(!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
			}
            // Write child elements
            if (!serializationContext.Result.Failed)
            {
                // Child elements are skipped once the result has failed, but the end tag below is
                // still written so that the XML stays well formed.
                this.WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement();//XmlTagName
        }

        /// <summary>
		/// WriteElements method to Write child elements
		/// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">Element which has to be serialized</param>
        /// <param name="writer">XmlWriter to output to</param>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
        }
        
        /// <summary>
		/// When a final step moniker resolution creates an element, we do not 
		/// want it to be added to any partition. So it is necessary for this
		/// method to return a correct value.
		/// </summary>
		/// <param name="directory">Directory to use while calculating qualified name.</param>
		/// <param name="element">Element which has to be serialized</param>
		/// <returns>QualifiedName of the element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			// The cast throws InvalidCastException for any element that is not an FBAdd.
			FBAdd instance = (FBAdd)element;
			
			//Name value
			string name = instance.Name;

			//Get serializer based on RolePath to parent (using relationship role 'Network')

			string parentQualifiedName = null;

			// The name is qualified by the block's Network, whose own serializer supplies the
			// parent's qualified name.
			ModelElement modelElementPlayingParentRole = instance.Network;

			if (modelElementPlayingParentRole != null)
			{

				parentQualifiedName = directory.GetSerializer(modelElementPlayingParentRole.GetDomainClass().Id).CalculateQualifiedName(directory, modelElementPlayingParentRole);
			}
			if(string.IsNullOrEmpty(parentQualifiedName))
			{
				// With no Network, or with an empty parent name, a block named "Add1" gets
				// "/Add1".
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			// A fully qualified parent is used as is, so the result is "<parent>/Add1". A plain
			// parent name "Net1" gets a leading slash instead, giving "/Net1/Add1".
			if(SimpleMonikerResolver.IsFullyQualified(parentQualifiedName))
			{
				//if parent is from a diffrent model then return
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentQualifiedName, name);
			}
			else
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifiedName, name);
			}
		}
		
		
		/// <summary>
		/// Gets a string that has to be used as the qualifier for Monikers generated for the 'modelElement'
		/// </summary>
		/// <param name="directory">Xml Serializer directory.</param>
		/// <param name="element">Element.</param>
		/// <returns>Qualifier string to be used for Monikers.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			// The cast throws InvalidCastException for any element that is not an FBAdd.
			FBAdd instance = (FBAdd)element;
			

			ModelElement modelElementPlayingParentRole = instance.Network;

			if (modelElementPlayingParentRole != null)
			{
				// The qualifier is taken over from the Network, so every block in one network
				// shares the same qualifier.
				return directory.GetSerializer(modelElementPlayingParentRole.GetDomainClass().Id).GetMonikerQualifier(directory, modelElementPlayingParentRole);
			}

			// A block without a Network has an empty qualifier.
			return string.Empty;
		}

    }
    #region FBAddSerializer
    /// <summary>
    /// Serializer class for FBAdd.
    /// </summary>
    public class FBAddSerializer : FBAddSerializerBase
    {
    }
    #endregion //FBAddSerializer
}
