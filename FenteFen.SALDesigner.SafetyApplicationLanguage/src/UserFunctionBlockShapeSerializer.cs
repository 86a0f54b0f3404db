namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using System.Collections.ObjectModel;
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	/// <summary>
	/// Provides XML serialization for instances of class UserFunctionBlockShape.
	/// </summary>
	public abstract class UserFunctionBlockShapeSerializerBase: FunctionBlockBaseShapeSerializer
	{
	    /// <summary>
			/// Resets the serializer to a clean state for reuse. Overriding this
			/// method is an alternative to attaching an event handler to the
			/// ResetTransactionEvent event.
			/// </summary>
			public override void Reset()
	        {
			    // The lookup tables depend on the serializer directory of the context that built
			    // them, so they are cleared here and rebuilt lazily on the next lookup.
			    base.Reset();
	            derivedClasses = null;
	            derivedClassMonikers = null;
	        }
	        /// <summary>
	        /// Maps a descendant's XmlTagName to its domain class. It is filled on the first tag
	        /// that does not match this class, and only with non-abstract descendants that have a
	        /// serializer.
	        /// </summary>
	        private Dictionary<string, DomainClassInfo> derivedClasses;
			/// <summary>
			/// Returns the root xml tag for instances of the
			/// UserFunctionBlockShape class.
			/// </summary>
			public override string XmlTagName
			{
				[DebuggerStepThrough]
				get
				{
					// This tag name is part of the saved file format. TryCreateInstance matches
					// incoming elements against it, so changing it stops existing files from
					// loading this shape.
					return "userFunctionBlockShape";
				}
			}
			/// <summary>
			/// Maps a descendant's MonikerTagName to its domain class, built lazily like
			/// derivedClasses.
			/// </summary>
			private Dictionary<string, DomainClassInfo> derivedClassMonikers;
			/// <summary>
			/// Returns the root xml tag for monikers of instances of the
			/// UserFunctionBlockShape class.
			/// </summary>
			public override string MonikerTagName
			{
				[DebuggerStepThrough]
				get
				{
					return "userFunctionBlockShapeMoniker";
				}
			}
			/// <summary>
			/// Returns the xml attribute name for monikers of instances of the
			/// UserFunctionBlockShape class.
			/// </summary>
			public override string MonikerAttributeName
			{
				[DebuggerStepThrough]
				get
				{
					// The same "Id" name is written and read as a literal for the element itself
					// in Write and CreateInstance, so the two must stay in step.
					return "Id";
				}
			}
			/// <summary>
			/// Reads properties and elements of the specified element from XmlReader.
			/// The reader should be positioned on an XmlNode of type Element
			/// corresponding to the ModelElement being deserialized by this
			/// serializer or any of the classes that define its hierarchy.
			/// </summary>
			/// <param name="serializationContext">The serialization context to
			/// use.</param>
			/// <param name="element">The ModelElement being deserialized</param>
			/// <param name="reader">The reader from which to deserialize the
			/// ModelElement</param>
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
				// Attributes are read before any child. An empty element has no children, and the
				// final Skip still moves past it.
				this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
				if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
			
					// Extensions are read before the child element loop, so they must come first
					// among the children in the file.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
			
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
			
						// this should only happen if the input document is not well-formed
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			
				// This moves the reader past the end of this element, so the caller is positioned
				// on the next sibling.
				SerializationUtilities.Skip(reader);
			}
			/// <summary>
			/// Reads child elements of the specified UserFunctionBlockShape from
			/// the XmlReader. The reader should be positioned on a child XmlNode
			/// of type Element. This method is called in a loop until none of
			/// the children can be read. The base class implementation can be
			/// overriden to control the enumeration of children.
			/// </summary>
			/// <param name="serializationContext">The serialization context to
			/// use.</param>
			/// <param name="element">The model element whose child elements are
			/// being deserialized</param>
			/// <param name="reader">The reader from which to deserialize the
			/// model element</param>
			protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
			{
				base.ReadElements(serializationContext, element, reader);
			}
			/// <summary>
			/// Instantiates an instance of the UserFunctionBlockShape class.
			/// This method may return null if the type defined by the XML cannot
			/// be instantiated.
			/// </summary>
			/// <param name="serializationContext">The serialization context to
			/// use.</param>
			/// <param name="reader">The reader from which to deserialize the
			/// model element</param>
			/// <param name="partition">The partition that the new model element
			/// will belong to.</param>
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
			    ModelElement createdElement = null;
			
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string name = reader.LocalName;
			
					// An exact tag match creates this class. Any other tag is tried against the
					// derived class table, and an unknown tag gives null.
					if (String.Compare(name, this.XmlTagName, StringComparison.CurrentCulture) == 0)
					{
						createdElement = this.CreateInstance(serializationContext, reader, partition);
					}
					else
					{
					    if (derivedClasses == null)
					    {
					        // This is built once per Reset cycle from the partition's domain
					        // directory.
					        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					    }
					    DomainClassInfo matchingDomainClass = null;
					    if (derivedClasses.TryGetValue(name, out matchingDomainClass) && matchingDomainClass != null)
					    {
					        UserFunctionBlockShapeSerializerBase matchingSerializer = serializationContext.Directory.GetSerializer(matchingDomainClass.Id) as UserFunctionBlockShapeSerializerBase;
					        createdElement = matchingSerializer.CreateInstance(serializationContext, reader, partition);
					    }
					}
				}
			
				return createdElement;
			}
			/// <summary>
			/// Creates an instance of the specified element. Typically called
			/// from TryCreateInstance.
			/// </summary>
			/// <param name="serializationContext">The serialization context to
			/// use.</param>
			/// <param name="reader">The reader from which to deserialize the
			/// model element</param>
			/// <param name="partition">The partition that the new model element
			/// will belong to.</param>
			protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
			{
				string idString = reader.GetAttribute("Id");
			
				try
				{
					Guid idValue;
			
					// A missing Id does not fail the load. A fresh Guid is generated and only a
					// message is reported, so every reload gives that shape a new identity and
					// monikers saved for the old one no longer resolve.
					if (string.IsNullOrEmpty(idString))
					{
						idValue = Guid.NewGuid();
			
						ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idValue);
					}
					else
					{
						// Guid parsing failures are caught below and reported as a serialization
						// message. The method then returns null instead of throwing.
						idValue = new Guid(idString);
					}
			
					return new UserFunctionBlockShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, idValue));
				}
				catch (ArgumentNullException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				}
				catch (FormatException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				}
				catch (OverflowException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				}
				return null;
			}
			/// <summary>
			/// Constructs derived class to partition look up table
			/// </summary>
			private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
			{
			    // The comparer must match the one TryCreateInstance relies on. Add throws if two
			    // non-abstract descendants share a tag name.
			    this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			    ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(UserFunctionBlockShape.DomainClassId).AllDescendants;
			    if (derivedDomainClasses != null)
			    {
			        foreach(DomainClassInfo derivedDomainClass in derivedDomainClasses)
			        {
			            // Abstract classes cannot be instantiated, so their tags are left out.
			            // Such a tag then falls through to a null result.
			            if (!derivedDomainClass.ImplementationClass.IsAbstract)
			            {
			                DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
			                if (serializer != null)
			                {
			                    string rootName = serializer.XmlTagName;
			                    if (! string.IsNullOrEmpty(rootName))
			                    {
			                        derivedClasses.Add(rootName, derivedDomainClass);
			                    }
			                }
			            }
			        }
			    }
			}
			/// <summary>
			/// Instantiates an instance of the UserFunctionBlockShape class that
			/// contains the specified moniker. This method may return null if
			/// the type defined by the XML cannot be instantiated.
			/// </summary>
			/// <param name="serializationContext">The serialization context to
			/// use.</param>
			/// <param name="reader">The reader from which to deserialize the
			/// moniker to the model element.</param>
			/// <param name="sourceRolePlayer">The source element that the
			/// returned moniker will belong to.</param>
			/// <param name="relDomainClassId">An EmbedsRelationship that stores
			/// the returned moniker to the element.</param>
			/// <param name="partition">The partition that the new moniker will
			/// belong to.</param>
			/// <returns>Returns an instance of Moniker if successfully created,
			/// otherwise returns null</returns>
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
			    Moniker createdMoniker = null;
			
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string name = reader.LocalName;
					// Monikers are matched on MonikerTagName, not XmlTagName. This means a
					// reference and a full shape can be told apart in the same file.
					if (String.Compare(name, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
					{
						createdMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
					    if (this.derivedClassMonikers == null)
					    {
					        // The table is built once and reused until Reset.
					        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					    }
					    DomainClassInfo matchingDomainClass = null;
					    if (derivedClassMonikers.TryGetValue(name, out matchingDomainClass) && matchingDomainClass != null)
					    {
					        UserFunctionBlockShapeSerializerBase matchingSerializer = serializationContext.Directory.GetSerializer(matchingDomainClass.Id) as UserFunctionBlockShapeSerializerBase;
					        createdMoniker = matchingSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					    }
					}
				}
			
				return createdMoniker;
			}
			/// <summary>
			/// Creates an instance of the specified Moniker element. This method
			/// will be called by TryCreateMonikerInstance.
			/// </summary>
			/// <param name="serializationContext">The serialization context to
			/// use.</param>
			/// <param name="reader">The reader from which to deserialize the
			/// moniker to the model element.</param>
			/// <param name="sourceRolePlayer">The source element that the
			/// returned moniker will belong to.</param>
			/// <param name="relDomainClassId">An EmbedsRelationship that stores
			/// the returned moniker to the element.</param>
			/// <param name="partition">The partition that the new moniker will
			/// belong to.</param>
			protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
			{
				string valueString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			
				// A missing or empty reference attribute is reported and yields no moniker, so
				// that relationship link is dropped, not guessed.
				if (string.IsNullOrEmpty(valueString))
				{
					ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
					return null;
				}
				try
				{
					Guid guidValue = new Guid(valueString);
					// Normalising to "D" format makes the key match the one CalculateQualifiedName
					// writes. For example, an Id stored with braces or without hyphens becomes the
					// 36-character hyphenated form xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx.
					valueString = guidValue.ToString("D", CultureInfo.CurrentCulture);
					Moniker moniker = new Moniker(new MonikerKey(valueString, relDomainClassId, UserFunctionBlockShape.DomainClassId, partition.Store), partition.Store);
					// The location, line and column are kept on the moniker, so an error raised
					// when it later fails to resolve can point into the file.
					moniker.Location = serializationContext.Location;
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
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), valueString);
				}
				catch (OverflowException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), valueString);
				}
				return null;
			}
			/// <summary>
			/// Constructs derived class to partition look up table
			/// </summary>
			private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
			{
			    this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			    // Abstract descendants are not filtered out here, unlike in the element table. A
			    // moniker creates no instance of the class, only a reference key.
			    ReadOnlyCollection<DomainClassInfo> derivedDomainClasses= domainDataDirectory.GetDomainClass(UserFunctionBlockShape.DomainClassId).AllDescendants;
			    if (derivedDomainClasses != null)
			    {
			        foreach(DomainClassInfo derivedDomainClass in derivedDomainClasses)
			        {
			            DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
			            if (serializer != null)
			            {
			                string rootName = serializer.MonikerTagName;
			                if (! string.IsNullOrEmpty(rootName))
			                {
			                    derivedClassMonikers.Add(rootName, derivedDomainClass);
			                }
			            }
			        }
			    }
			}
			/// <summary>
			/// Writes a moniker to the specified XmlWriter. The writer should be
			/// positioned at XmlNode of type Element.
			/// </summary>
			/// <param name="serializationContext">The serialization context to
			/// use.</param>
			/// <param name="element">The ModelElement being serialized.</param>
			/// <param name="writer">The writer to which to serialize the
			/// ModelElement.</param>
			/// <param name="sourceRolePlayer">The source element that the
			/// returned moniker will belong to.</param>
			/// <param name="relSerializer">The relationship serializer that will
			/// serialize the relationship to the model element</param>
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
				// The reference is the element's Id. GetMonikerQualifier returns an empty
				// qualifier, so the Id alone has to identify the shape.
				string valueString = CalculateQualifiedName(serializationContext.Directory, element);
			
				writer.WriteStartElement(this.MonikerTagName);
				SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, valueString);
				writer.WriteEndElement();
			}
			/// <summary>
			/// Writes the UserFunctionBlockShape to the specified XmlWriter.
			/// </summary>
			/// <param name="serializationContext">The serialization context to
			/// use.</param>
			/// <param name="element">The ModelElement to serialize.</param>
			/// <param name="writer">The writer to which to serialize the
			/// UserFunctionBlockShape.</param>
			/// <param name="rootElementSettings">If this ModelElement is a root
			/// element, this parameter provides additional information about the
			/// element. Otherwise it is null.</param>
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
			    // Only a root element with a target namespace declares the namespaces. Nested
			    // shapes inherit them from their ancestors.
			    if (rootElementSettings != null && ! string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			    {
			        writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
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
			    // Id is written first, ahead of the other properties, in the same "D" format that
			    // monikers use.
			    writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
				WritePropertiesAsAttributes(serializationContext, element, writer);
				// Extensions are written only for root elements, mirroring ReadExtensions, which
				// reads them as the first children.
				if (rootElementSettings!=null && !serializationContext.Result.Failed)
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				
				if (!serializationContext.Result.Failed)
					this.WriteElements(serializationContext, element, writer);
			
				// The end tag is written even after a failure, so the writer's element nesting
				// stays balanced.
				writer.WriteEndElement();
			}
			/// <summary>
			/// Write the child elements of the specified element to XmlWriter.
			/// </summary>
			/// <param name="serializationContext">The serialization context to
			/// use.</param>
			/// <param name="element">The ModelElement whose child elements are
			/// being serialized.</param>
			/// <param name="writer">The writer to which to serialize the data for
			/// the model element.</param>
			protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			/// <summary>
			/// Calculates the qualified name for the specified ModelElement. This
			/// name will be used in creating an expanded element moniker.
			/// </summary>
			/// <param name="directory">A serialization helper that allows the
			/// method to search for serializers supporting a certain class
			/// hierarchy.</param>
			/// <param name="element">The ModelElement for which the qualified
			/// name is to be returned.</param>
			/// <returns>The qualified name of the ModelElement</returns>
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
			
				// The "D" format must stay identical to the one CreateMonikerInstance normalises
				// to, or saved references will not resolve on load.
				string name = (element as UserFunctionBlockShape).Id.ToString("D", CultureInfo.CurrentCulture);
				
			
				return name;
			}
			/// <summary>
			/// Returns the XML qualifier for the specified element moniker.
			/// </summary>
			/// <param name="directory">A serialization helper that allows the
			/// method to search for serializers supporting a certain class
			/// hierarchy.</param>
			/// <param name="element">The ModelElement for which the moniker is
			/// to be returned.</param>
			/// <returns>The moniker qualifier attribute for the
			/// ModelElement</returns>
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
			    // No qualifier is used, because monikers of this class are resolved by Id alone.
			    return string.Empty;
			}
		}
	/// <summary>
	/// Provides XML serialization for instances of class UserFunctionBlockShape.
	/// </summary>
	[CLSCompliant(true)]
	public class UserFunctionBlockShapeSerializer: FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockShapeSerializerBase
	{
	    /// <summary>
		/// Constructor.
		/// </summary>
		public UserFunctionBlockShapeSerializer () : base()
		{
		}
	}
} // namespace FenteFen.SALDesigner.SafetyApplicationLanguage
