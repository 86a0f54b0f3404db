namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.Text;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Additional methods required by the framework for this element that are not already in the normal XML serializer. 
	/// This is defined as partial class so you can add on to it if needed.
	/// </summary>
	public abstract partial class FBConnShutdownSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#region Additional overrides.  These are defined in the 'light' version of the serialization helper so you can add on to the Read and Write processing if needed.

		/// <summary>
		/// Do not call directly - called from base Serializer class.  TO BE CALLED ONLY BY FRAMEWORK.
		/// This method may be silent or throw an exception in the case of a programming error such as passing a
		/// null serializationContext.  The method can throw a DeserializationException only if no resilence
		/// plan is specified in the serializationContext.  See SerializationContext.ResilencePlan for more
		/// information.
		/// </summary>
		/// <remarks>
		/// Reset can be overridden to restore the serialization state as part of a resilience plan.
		/// </remarks>
		public override void Reset()
		{
			// Both lookup tables are dropped so they are rebuilt against the next context and
			// directory rather than reused from an earlier load.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		#endregion

		#region XmlSerializer Overrides

		/// <summary>
		/// XML serialized tag name for the element this serializer handles.
		/// Assumes that the current element position in the XmlWriter in the
		/// serialization context is at the parent element containing the element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return @"fBConnShutdown"; }
		}
		/// <summary>
		/// XML serialized tag name for the moniker of the element this serializer handles.
		/// Assumes that the current element position in the XmlWriter in the
		/// serialization context is at the parent element containing the element.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return @"fBConnShutdownMoniker"; }
		}
		/// <summary>
		/// XML serialized attribute name of the element this serializer handles.
		/// Assumes that the current element position in the XmlWriter in the
		/// serialization context is at the attribute.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return @"name"; }
		}

		/// <summary>
		/// Do not call directly - called from base Serializer class.  TO BE CALLED ONLY BY FRAMEWORK.
		/// This method will throw an exception on any failure (stream exception, reader validation
		/// exception or programming exception). The caller must ensure that exceptions are handled
		/// appropriately. The serialization context has a Result property that will indicate any
		/// serializer that failed.
		/// </summary>
		/// <param name="serializationContext">Serialization context that collects results and has
		/// some serialization settings.</param>
		/// <param name="element">This object will have the metadata serialized into it.</param>
		/// <param name="reader">This reader, set at the current element and attribute in the
		/// metadata subtree of the XML.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			
			// We already have all of our attribute information, read out all the child elements
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <fBConnShutdown ... /> has no children, so child reading is
			// skipped and only the final Skip moves the reader past it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				

				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				
				// Each pass hands the current child to ReadElements; any element still sitting on
				// the reader afterwards was not consumed, so it is reported and skipped to keep
				// the loop moving and avoid spinning on the same node.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// UNEXPECTED
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
				
			}
			// Move past this element
			SerializationUtilities.Skip(reader);
		}

		/// <summary>Read all attributes that map to properties into the backing store.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to which the attributes should be applied.</param>
		/// <param name="reader">Xml Reader, must be positioned on the element node.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			#region Deserialize \NumberOfInputs

			// The cast with "as" yields null for an element of another class, and the assignment
			// below would then throw; this serializer expects only FBConnShutdown or a class
			// derived from it.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown targetElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown;
			if (!serializationContext.Result.Failed)
			{
				// A null result means the attribute is absent, and the property then keeps
				// whatever value the new element was created with; only a present but unparsable
				// value is reported, and it is ignored rather than failing the load.
				string attributeToRead = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				if (attributeToRead != null)
				{
					short valueToRestore;
					// The text must parse as a short, so a value such as "40000" or "abc" falls to
					// the else branch and the property is not changed.
					if (SerializationUtilities.TryGetValue<short>(serializationContext, attributeToRead, out valueToRestore))
					{targetElement.NumberOfInputs = valueToRestore;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), attributeToRead);
					}
				}
			}
			#endregion
		}

		/// <summary>Read all child elements that map to properties into the backing store.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to which the child should be applied.</param>
		/// <param name="reader">Xml Reader, must be positioned on the element node.</param>
		protected override void ReadElements(SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Do not call directly - called from base Serializer class.  TO BE CALLED ONLY BY FRAMEWORK.
		/// This serializer has a unique tag name for its element for primary relationships. It should
		/// create its element as the primary element type it is responsible for. The serialization
		/// context should be modified with the current location of this serializer in the XML document
		/// before this call is made (there is a default setting of this that will be used when <see cref="TryCreateMonikerInstance(SerializationContext, XmlReader, ModelElement, Guid, Partition)"/>
		/// is called).
		/// </summary>
		/// <param name="serializationContext">Serialization context that collects results and has
		/// some serialization settings.</param>
		/// <param name="reader">This reader, set at the current element node of the subclass.
		/// The value of serializationContext.Location can be used if you do not call this function from another serializer.</param>
		/// <param name="partition">The model partition to store this element in.</param>
		/// <returns>Element instance (created from reader) or null. If null is returned the framework
		/// may auto-create an instance and call DeserializePropertiesAndRelationships with the auto-created instance.</returns>
		/// <remarks>
		/// Do not use the ResolveId method with inherited classes, it will not return the key for inherited elements.  It
		/// will also not return the correct key until after DeserializeProperties and CreateMetadataElement are called first to setup the mapping
		/// between the id and the key for objects in the directory.  SetId is also not implemented for inherited classes as it
		/// cannot access the internal mapping like a base class can.
		/// </remarks>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}
			
			global::Microsoft.VisualStudio.Modeling.ModelElement retVal = null;
			if (!serializationContext.Result.Failed)
			{
				// Only read this element if the context is not failed
				if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string tagName = reader.LocalName;
					// Try to compare with my own tag name first, and if that succeeds, call my own serializer
					if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0) // 1st compare my own tag
					{
						retVal = CreateInstance(serializationContext, reader, partition);
					}
					else
					{
						// Construct the lookup table of all available descendants of this type
						if (this.derivedClasses == null)
						{
							this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
						}

						// Try to find one of my descendants that matches the tagName
						DomainClassInfo concreteClass = null;
						// An unknown tag leaves retVal null, which tells the framework this
						// serializer did not recognise the element.
						if (this.derivedClasses.TryGetValue(tagName, out concreteClass) && concreteClass != null)
						{
							// The descendant's serializer is assumed to derive from
							// FBConnShutdownSerializerBase; if it does not, the "as" cast gives
							// null and the call below throws.
							FBConnShutdownSerializerBase serializer = serializationContext.Directory.GetSerializer(concreteClass.Id) as FBConnShutdownSerializerBase;
							retVal = serializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Do not call directly - called from base Serializer class.  TO BE CALLED ONLY BY FRAMEWORK.
		/// This serializer has a unique tag name for its element for primary relationships. It should
		/// create its element as the primary element type it is responsible for. The serialization
		/// context should be modified with the current location of this serializer in the XML document
		/// before this call is made (there is a default setting of this that will be used when <see cref="CreateMonikerInstance(SerializationContext, XmlReader, ModelElement, Guid, Partition)"/>
		/// is called).
		/// </summary>
		/// <param name="serializationContext">Serialization context that collects results and has
		/// some serialization settings.</param>
		/// <param name="reader">This reader, set at the current element node of the subclass.</param>        
		/// <param name="sourceRolePlayer">Metadata element that should be passed to the returned moniker.</param>
		/// <param name="relDomainClassId">Class id of the relationship that is being resolved.</param>
		/// <param name="partition">The model partition to store this element in.</param>
		/// <returns>Element instance (created from reader) or null. If null is returned the framework
		/// may auto-create an instance and call DeserializePropertiesAndRelationships with the auto-created instance.</returns>
		/// <remarks>
		/// Do not use the ResolveId method with inherited classes, it will not return the key for inherited elements.  It
		/// will also not return the correct key until after DeserializeProperties and CreateMetadataElement are called first to setup the mapping
		/// between the id and the key for objects in the directory.  SetId is also not implemented for inherited classes as it
		/// cannot access the internal mapping like a base class can.
		/// </remarks>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}
			
			global::Microsoft.VisualStudio.Modeling.Moniker retVal = null;
			if (!serializationContext.Result.Failed)
			{
				// Only read this element if the context is not failed
				if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string tagName = reader.LocalName;
					// Try to compare with my own tag name first, and if that succeeds, call my own serializer
					if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0) // 1st compare my own tag
					{
						retVal = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
						// Construct the lookup table of all available descendants of this type
						if (this.derivedClassMonikers == null)
						{
							this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						}

						// Try to find one of my descendants that matches the tagName
						DomainClassInfo concreteClass = null;
						if (this.derivedClassMonikers.TryGetValue(tagName, out concreteClass) && concreteClass != null)
						{
							FBConnShutdownSerializerBase serializer = serializationContext.Directory.GetSerializer(concreteClass.Id) as FBConnShutdownSerializerBase;
							retVal = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Instance creation piece of the standard CreateInstance factory.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Xml source.</param>
		/// <param name="partition">Target partition for creation.</param>
		/// <returns>New instance.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Read in id
			string idString = reader.GetAttribute("Id");
			try
			{
				global::System.Guid newId;
				// A missing Id is not fatal: a fresh Guid is made and a warning is recorded, so
				// the element loads but will not match references that used its old Id.
				if (string.IsNullOrEmpty(idString))
				{
					newId = global::System.Guid.NewGuid();
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newId);
				}
				else
				{
					// A malformed Id throws FormatException or OverflowException, caught below;
					// the element is then not created and null is returned after the message is
					// logged.
					newId = new global::System.Guid(idString);
				}
				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, newId));
			}
			catch (global::System.ArgumentNullException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			catch (global::System.FormatException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			return null; // Fallthrough failure case
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Constructs the dictionary of derivedClasses that can be derived from this serializer.
		/// This is called dynamically the first time anything is serialized by this serializer
		/// only if an instance of this class occurs in a position where a derived class is
		/// expected.
		/// </summary>
		/// <param name="serializationContext">Serialization context that collects results and has
		/// some serialization settings.</param>
		/// <param name="domainDataDirectory">The domain data directory for the metamodel that contains
		/// this serialization directory to look up domain class info.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys are compared with the current culture to match the string.Compare used on
			// incoming tag names.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownBase.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					// Abstract classes are left out because no instance of them can be created
					// from a tag.
					if (!descendant.ImplementationClass.IsAbstract)
					{
						// Eagerly look up the serializer and see if it has an explicit xml tag
						DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (xmlSerializer != null)
						{
							string tagName = xmlSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Add throws if two concrete descendants share the same tag name,
								// so tag names must be unique within this hierarchy.
								this.derivedClasses.Add(tagName, descendant);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Constructs the dictionary of derivedClasses that can be derived from this serializer.
		/// This is called dynamically the first time anything is serialized by this serializer
		/// only if an instance of this class occurs in a position where a derived class is
		/// expected.
		/// </summary>
		/// <param name="serializationContext">Serialization context that collects results and has
		/// some serialization settings.</param>
		/// <param name="domainDataDirectory">The domain data directory for the metamodel that contains
		/// this serialization directory to look up domain class info.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownBase.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					// Look for even abstract derived types as the moniker will only exist if
					// the serializer is not abstract
					// Eagerly look up the serializer and see if it has an explicit xml tag
					DomainClassXmlSerializer xmlSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (xmlSerializer != null)
					{
						string tagName = xmlSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// As above, a repeated moniker tag among descendants makes Add throw.
							this.derivedClassMonikers.Add(tagName, descendant);
						}
					}
				}
			}
		}

		#endregion

		#region Moniker methods
		/// <summary>
		/// Instance creation piece of the standard CreateInstance moniker factory.
		/// This method should be called only by framework code or unit tests.
		/// </summary>
		/// <param name="serializationContext">Serialization context that collects results and has
		/// some serialization settings.</param>
		/// <param name="reader">Xml source.</param>
		/// <param name="sourceRolePlayer">Metadata element that owns this element's reference.
		/// By default, this is used as the source role player.</param>
		/// <param name="relDomainClassId">Class id of relationship that contains the rolePlayer.</param>
		/// <param name="partition">Target partition for creation.</param>
		/// <returns>New moniker instance.</returns>
		/// <remarks>
		/// Do not use the ResolveId method with inherited classes, it will not return the key for inherited elements.  It
		/// will also not return the correct key until after DeserializeProperties and CreateMetadataElement are called first to setup the mapping
		/// between the id and the key for objects in the directory.  SetId is also not implemented for inherited classes as it
		/// cannot access the internal mapping like a base class can.
		/// </remarks>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Read in 'name' attribute value to create moniker
			String monikerName = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			//However, it is an error if no value is present
			if (string.IsNullOrEmpty(monikerName))
			{
				// No moniker present
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			// Create moniker
			DomainRelationshipXmlSerializer serializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker retVal = serializer.MonikerizeReference(serializationContext, sourceRolePlayer, FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownBase.DomainClassId, monikerName, partition.Store);
			// Location, line and column are recorded so an unresolved reference can later be
			// reported at its place in the file; line data is only available when the reader
			// implements IXmlLineInfo.
			retVal.Location = serializationContext.Location;
			IXmlLineInfo lines = reader as IXmlLineInfo;
			if (lines != null)
			{
				retVal.Line = lines.LineNumber;
				retVal.Column = lines.LinePosition;
			}
			return retVal;
		}

		/// <summary>
		/// Write out moniker element if needed by relationship parent.
		/// </summary>   
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to add.</param>
		/// <param name="writer">Xml Writer to write to.</param>
		/// <param name="sourceRolePlayer">Element that owns the reference to element being serialized.</param>
		/// <param name="relSerializer">The serializer that does the serialization for sourceRolePlayer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new global::System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new global::System.ArgumentNullException("relSerializer");
			}
			// This instance's domain class is not being considered in the monikerization calculation
			// Write out moniker element information if needed
			string monikerName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			// Moniker Name
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerName);
			writer.WriteEndElement();
		}
		#endregion

		#region Generic Write Calls - must be defined in the 'base' implementation so they can be called
		/// <summary>
		/// Do not call directly - called from base Serializer class.  TO BE CALLED ONLY BY FRAMEWORK.
		/// This method will throw an exception on any failure (stream exception, reader validation
		/// exception or programming exception). The caller must ensure that exceptions are handled
		/// appropriately. The serializationContext has a Result property that will indicate any
		/// serializer that failed.
		/// </summary>
		/// <param name="serializationContext">Serialization context that collects results and has
		/// some serialization settings.</param>
		/// <param name="element">This object will have the metadata serialized into it.</param>
		/// <param name="writer">This writer, set at the current element and attribute in the
		/// metadata subtree of the XML.</param>
		/// <param name="rootElementSettings">Root element setting parameters cached from WriteRootElement.  May be null if
		/// being called from an improper source.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new global::System.ArgumentNullException("writer");
			}
			// A namespace is written only when this element is the document root; nested elements
			// inherit the namespace from the enclosing element.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			
			// Write out 'Id' attribute
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for the root case, matching the comment that embedded
			// serialization does not write them here.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{// Only need to do this if we are actually saving out the element. Embedded serialization doesn't
			// do the write extensions here.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			
			if (!serializationContext.Result.Failed) WriteElements(serializationContext, element, writer);
			// The end tag is written even when the context has failed, so the XML stays well
			// formed.
			writer.WriteEndElement();
		}

		/// <summary>Write all attributes that map to properties.</summary>
		/// <param name="serializationContext">Serialization context.</param>>
		/// <param name="element">Element to serialize attributes from.</param>
		/// <param name="writer">XmlWriter to send output to.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			#region Serialize \NumberOfInputs
			// Same expectation as on read: a non-FBConnShutdown element makes targetElement null
			// and the property access below throws.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown targetElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown;
			if (!serializationContext.Result.Failed)
			{
				short valueToWrite = targetElement.NumberOfInputs;
				// The comparison against "2" is made on this string, not on the number, so it
				// relies on the short being rendered as plain digits.
				string serializedValue = SerializationUtilities.GetString<short>(serializationContext, valueToWrite);
				if (!serializationContext.Result.Failed)
				{
					// The attribute is omitted when the text equals "2", so a block with two
					// inputs is saved without numberOfInputs unless the context asks for optional
					// defaults; on load a missing attribute leaves NumberOfInputs untouched, so
					// the element's own default must stay 2 or such files would reload with a
					// different count.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(serializedValue, "2") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", serializedValue); 
					}
				}
			}
			#endregion
		}

		/// <summary>Write all relationships that should be serialized as child elements.</summary> 
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion

		#region Qualified Monikerization

		/// <summary>
		/// Create a qualified name (a path) for the moniker.  The path is relative to the database
		/// root directory.  i.e. /Parent/Child
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Element to be monikerized.  Will be an instance of the class handled by this serializer.</param>
		/// <returns>A calculated path.</returns>
		/// <remarks>
		/// The path returned should not contain the root element name as a part of it.  The directory
		/// name for each part of the path should be retrieved from its serializer by using 
		/// directory.GetSerializer(element.GetType()).
		/// </remarks>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown target = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown;

			String targetName = target.Name;

			String containerPath = null;
			ModelElement container = target.Network as ModelElement;
			if (container != null)
			{
				// The container's own serializer computes its path, so the name is built up
				// recursively from the outermost container.
				containerPath = directory.GetSerializer(container.GetDomainClass().Id).CalculateQualifiedName(directory, container);
			}
			// A block with no Network, or whose container path is empty, gets a root path such as
			// "/Shutdown1".
			if (string.IsNullOrEmpty(containerPath))
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}", targetName);
			}
			else if(SimpleMonikerResolver.IsFullyQualified(containerPath))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", containerPath, targetName);
			}
			else
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", containerPath, targetName);
			}
		}

		/// <summary>
		/// If this element is used in a relationship that uses moniker qualification, this method will be called at serialization time to get the path
		/// to be prepended by the moniker if the target metadata element is not in the model being serialized.
		/// For most metadata elements, you can simply call this method on the container/parent and return the resulting path.
		/// Essentially the path returned needs to point to the location where the target element is expected to be visible in the context of the model
		/// in which this element is being referenced.  This is typically the location where the target element is shared more broadly, but
		/// this may vary depending on the particular scenarios.  This is typically not the path of the target element itself if the target is shareable.
		///
		/// For shared metadata (typically not child metadata), typical no-code-solution versions of the code might look like the examples
		/// shown here.  These implementations might change depending on how and where shared metadata is expected to exist for your domain's serialization layout.
		/// Modify this method as you need to in order to get the correct path to prepend.
		/// </summary>
		/// <example>
		/// For serialization of metadata elements in the same model (non-monikerized references), GetMonikerQualifier should not be called.
		/// <code>
		/// return null;
		/// </code>
		/// For shared metadata references in the same model but with different container elements, this might be the code you need to return the path from the container serializer.
		/// <code>
		/// return this.GetDomainClass().AllReferences[0].Serializer.GetMonikerQualifier(serializationContext, directory, element);
		/// </code>
		/// For shared metadata with a fixed store/xmldocument location.
		/// <code>
		/// return "/SharedPath";
		/// </code>
		/// For shared metadata with a location that is relative to this element's store/xmldocument location, this is an example of prepending a relative path.
		/// <code>
		/// return "\\Shared\\" + elementInstance.Store.Name;
		/// </code>
		/// </example>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Element being serialized by this serializer and requires the prepending path.</param>
		/// <returns>The path where the target element should appear in the context of the model where this element's reference being serialized lives.</returns>
		/// <remarks>
		/// The path returned should not contain the root element name as a part of it.  The directory
		/// name for each part of the path should be retrieved from its serializer by using 
		/// directory.GetSerializer(element.GetType()).
		/// </remarks>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if ( directory == null )
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if ( element == null )
			{
				throw new global::System.ArgumentNullException("element");
			}
			
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown target = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdown;

			// NOTE: The container serializer may not be an instance of ModelXmlSerializer if the element's partition
			// is not the same partition as before.  In the original document, the container (model in this casse) is a
			// non-isolated partition, but the elements inside of it are isolated in their own partition.  The serializer
			// will not be pointing to the right serializer in this case.  In this case, you must prepend the path to the
			// partition store's document location to get the right graph that contains the target element.
			ModelElement fBConnShutdownContainer = target.Network;
			// The qualifier is taken from the container, since a block is visible where its
			// Network is; a block with no Network has an empty qualifier.
			if (fBConnShutdownContainer != null)
			{
				return directory.GetSerializer(fBConnShutdownContainer.GetDomainClass().Id).GetMonikerQualifier(directory, fBConnShutdownContainer);
			}
			return string.Empty;
		}
		#endregion
	}
}
