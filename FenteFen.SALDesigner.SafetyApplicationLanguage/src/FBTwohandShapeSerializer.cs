using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	///<summary>
	///Base object that implements XML serialization for FBTwohandShape instances.
	///Do not write code in this class.  To customize XML deserialization,
	///write code in the FBTwohandShapeSerializer class instead.
	///</summary>
	public abstract class FBTwohandShapeSerializerBase : FunctionBlockShapeSerializer
	{
		/// <summary>
		/// Maps an XML element tag name to a descendant domain class. It is built lazily on the
		/// first tag that does not match XmlTagName, and it uses the same culture-sensitive
		/// comparison as the tag checks.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps a moniker tag name to a descendant domain class. It is built lazily, like
		/// derivedClasses, and is separate because it is keyed by MonikerTagName.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		///<summary>
		///Resets the serializer to its initial state.
		///</summary>
		public override void Reset()
		{
			// make sure to call the base class first
			base.Reset();
			
			// reset the serializer's per-run state here
			derivedClasses = null;
			// Clearing both tables forces them to be rebuilt from the domain directory on the next
			// run.
			derivedClassMonikers = null;
		}
		
		///<summary>
		///Gets the XML tag name used for FBTwohandShape instances.
		///</summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Changing this tag name means files already saved with it are no longer
				// recognized when read.
				return "fBTwohandShape";
			}
		}
		
		///<summary>
		///Gets the XML tag name used for FBTwohandShape monikers.
		///</summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Moniker elements in saved files are matched by this exact name.
				return "fBTwohandShapeMoniker";
			}
		}
		
		///<summary>
		///Gets the XML attribute name used to store FBTwohandShape moniker Ids.
		///</summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The same attribute name is used by Write, by CreateInstance and by the monikers.
				return "Id";
			}
		}

		///<summary>
		///Reads properties and child elements from the XML.
		///</summary>
		///<param name="serializationContext">The serialization context.</param>
		///<param name="element">The instance to be serialized. This must be an instance of the corresponding ModelElement class for this serializer, or one of its subclasses.</param>
		///<param name="reader">The XmlReader to read data from.</param>
		///<remarks>
		///This is the System.Xml.Serialization.IXmlSerializable.ReadXml method.
		///
		///When ReadXml is called, the reader is positioned on the opening tag of the element which is to be deserialized. When
		///it returns, it must be positioned after the closing tag of the element. ReadXml should be implemented to correctly handle any inner XML.
		///The contents of the inner XML is defined in the .dsl.
		///
        ///This publicly visible method is the entry point for the Xml deserialization.
        ///It handles the standard error conditions and then calls the non-public overridable
        ///Read method to perform the actual deserialization of fragment under the root
        ///element and its subelements.
		///</remarks>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// These argument checks throw before the reader is touched, so a null argument never
			// leaves the reader moved.
			if (serializationContext == null)
			{ throw new ArgumentNullException("serializationContext"); }
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			// Attributes are read first. If that fails, or if the element is empty, no children
			// are read.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Moves the reader onto the first child node, since the element is known not to be
				// empty.
				SerializationUtilities.SkipToFirstChild(reader);
				// Extension data is read before the regular child elements, so it has to appear
				// first inside the element.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while (!serializationContext.Result.Failed && (!reader.EOF && reader.NodeType == XmlNodeType.Element))
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// ReadElements stops at the first element it does not handle. Reporting
						// and skipping that element lets the loop move forward instead of stopping
						// on the same node again.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// Always runs, even after failure or on an empty element, so the reader ends after
			// this element's closing tag as ReadXml requires.
			SerializationUtilities.Skip(reader);
		}

		///<summary>
		///Reads child elements from the XML.
		///</summary>
		///<param name="serializationContext">The serialization context.</param>
		///<param name="element">The instance to be serialized. This must be an instance of the corresponding ModelElement class for this serializer, or one of its subclasses.</param>
		///<param name="reader">The XmlReader to read data from.</param>
		/// <remarks>
		/// On entry to the this method, the reader should be positioned before the first child (if any), or just after the opening start tag
        /// if there are no children.  On exit from this method, the reader should be positioned just after the closing tag
        /// of the element being deserialized.
		/// 
		///This internal method will be called only if the reader is not positioned on an empty element,
		///and if serializationContext.Result.Failed is false.
		///
		///</remarks>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// handle relationships and custom elements
			base.ReadElements(serializationContext, element, reader);
		}
		
		///<summary>
		///Try to create the appropriate type of instance of FBTwohandShape.
		///</summary>
		///<param name="serializationContext">The serialization context.</param>
		///<param name="reader">The XmlReader to read data from.</param>
		///<param name="partition">The partition to put the newly created instance into.</param>
		///<returns>An instance of FBTwohandShape or one of its subclasses, or null if the namespace cannot be resolved.</returns>
		///<remarks>
		///Normally the serializer can call CreateInstance to create a new model element of the correct type. However, if the element in the
		///XML being deserialized is derived from this serializer's class, the serializer defers to that derived class's serializer.
		///</remarks>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{ throw new ArgumentNullException("serializationContext"); }
			if (reader == null)
			{ throw new ArgumentNullException("reader"); }
			if (partition == null)
			{ throw new ArgumentNullException("partition"); }
			// Stays null when the context has already failed, the reader is not on an element, or
			// the tag is unknown.
			ModelElement fbTwohandShapeInstance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// An exact tag match creates this class directly. Any other tag is looked up among
				// the descendants.
				if (string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// No side effects beyond creating the instance. A null result here means the
					// Id was invalid and has already been reported.
					fbTwohandShapeInstance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					// A tag that belongs to no descendant leaves the result null, and the caller
					// decides what to do with it.
					if (derivedClasses.TryGetValue(localName, out domainClass) && domainClass != null)
					{
						// The derived class's own serializer creates the instance, so a subclass
						// shape gets its own type and not a plain FBTwohandShape.
						fbTwohandShapeInstance = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBTwohandShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return fbTwohandShapeInstance;
		}

		///<summary>
		///Create an instance of FBTwohandShape per the currently set XML tag.
		///</summary>
		///<param name="serializationContext">The serialization context.</param>
		///<param name="reader">The XmlReader to read data from.</param>
		///<param name="partition">The partition to put the newly created instance into.</param>
		///<returns>An instance of FBTwohandShape or one of its subclasses.</returns>
		///<remarks>
		///Creates an instance of the class that this serializer handles. There are no side effects such as changing the model state,
		///or making calls to other serializers. Validation should not be done here, except for critical error checks.
		///</remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string elementId = reader.GetAttribute("Id");
			
			try
			{
				Guid guid;
				if (string.IsNullOrEmpty(elementId))
				{
					// A missing Id does not stop loading. The element gets a fresh GUID and a
					// warning is reported. Because the file held no Id, no moniker in the file can
					// refer to this element.
					guid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guid);
				}
				else
				{
					// A malformed Id string throws FormatException or OverflowException here. The
					// catch blocks below report it, and the method then returns null, so no
					// element is created.
					guid = new Guid(elementId);
				}
				
				return new FBTwohandShape(partition, 
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, guid)
				);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), elementId);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), elementId);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), elementId);
			}
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Uses the same culture-sensitive comparison as the tag check in TryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBTwohandShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					// Abstract descendants are left out because no instance of them can be
					// created. The moniker table below keeps them, since a moniker only names an
					// element and never creates one.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws ArgumentException if two non-abstract
								// descendants report the same XML tag name.
								derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}
		
		///<summary>
		///Try to create the appropriate type of Moniker instance for FBTwohandShape.
		///</summary>
		///<param name="serializationContext">The serialization context.</param>
		///<param name="reader">The XmlReader to read data from.</param>
		///<param name="sourceRolePlayer">The source role player for the relationship.</param>
		///<param name="relDomainClassId">Element's relationship to use when resolving this moniker</param>
		///<param name="partition">The partition to retrieve instance values from.</param>
		///<returns>An instance of FBTwohandShape monikers or one of its subclasses.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{ throw new ArgumentNullException("serializationContext"); }
			if (reader == null)
			{ throw new ArgumentNullException("reader"); }
			if (sourceRolePlayer == null)
			{ throw new ArgumentNullException("sourceRolePlayer"); }
			if (partition == null)
			{ throw new ArgumentNullException("partition"); }
				
			Moniker fbTwohandShapeMoniker = null;
			
			// Returns null without reading when the context has already failed or the reader is
			// not on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					fbTwohandShapeMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					DomainClassInfo domainClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out domainClass) && domainClass != null)
					{
						fbTwohandShapeMoniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBTwohandShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return fbTwohandShapeMoniker;
		}

		///<summary>
		///Create a Moniker instance of FBTwohandShape per the currently set XML tag.
		///</summary>
		///<param name="serializationContext">The serialization context.</param>
		///<param name="reader">The XmlReader to read data from.</param>
		///<param name="sourceRolePlayer">The source role player for the relationship.</param>
		///<param name="relDomainClassId">Element's relationship to use when resolving this moniker</param>
		///<param name="partition">The partition to retrieve instance values from.</param>
		///<returns>An instance of FBTwohandShape Moniker or one of its subclasses.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// FBTwohandShape uses the Id as its key.
			string monikerAsString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing reference Id is reported and yields null rather than throwing, so loading
			// can go on and collect further messages.
			if (string.IsNullOrEmpty(monikerAsString))
			{
				// Missing required attribute. Display error message and return null.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				Guid guid = new Guid(monikerAsString);
				// Normalizes whatever GUID form the file holds to the hyphenated 36-character "D"
				// form. For example, a 32-digit "N" value or a braced "B" value becomes the same
				// string that CalculateQualifiedName writes, so the keys compare equal.
				monikerAsString = guid.ToString("D", CultureInfo.CurrentCulture);
				// The key uses FBTwohandShapeBase.DomainClassId, not the runtime subclass.
				// Monikers for derived shapes therefore resolve within the same key space as the
				// base class.
				Moniker fbTwohandShapeMoniker = new Moniker(new MonikerKey(monikerAsString, relDomainClassId, FBTwohandShapeBase.DomainClassId, partition.Store), partition.Store);
				
				// Source location is only recorded when the reader supplies line info. This lets a
				// later message about this moniker point at the place in the file.
				fbTwohandShapeMoniker.Location = serializationContext.Location;
				IXmlLineInfo info = reader as IXmlLineInfo;
				if (info != null)
				{
					fbTwohandShapeMoniker.Line = info.LineNumber;
					fbTwohandShapeMoniker.Column = info.LinePosition;
				}
				return fbTwohandShapeMoniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerAsString);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerAsString);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBTwohandShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					// Unlike the element table, this one includes abstract descendants.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Like the element table, this throws if two descendants share a
							// moniker tag name.
							derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}
		
		///<summary>
		///Write a Moniker that points to this element using the serializer.
		///</summary>
		///<param name="serializationContext">The serialization context.</param>
		///<param name="element">The instance to be serialized. This must be an instance of the corresponding ModelElement class for this serializer, or one of its subclasses.</param>
		///<param name="writer">The XmlWriter to write data to.</param>
		///<param name="sourceRolePlayer">The source role player for the relationship.</param>
		///<param name="relSerializer">The relationship serializer used to serialize the relationship.</param>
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
			
			// The written Id is the element's GUID in "D" form, which matches the normalization
			// done when the moniker is read back.
			string monikerQualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerQualifiedName);
			writer.WriteEndElement();
		}

		 ///<summary>
		 ///Writes an XML representation of one instance of FBTwohandShape.
		 ///</summary>
		 ///<param name="serializationContext">The serialization context.</param>
		 ///<param name="element">The instance to be serialized. This must be an instance of the corresponding ModelElement class for this serializer, or one of its subclasses.</param>
		 ///<param name="writer">The XmlWriter to write data to.</param>
		 ///<param name="rootElementSettings">Additional information pertaining to the current serialization; may be null.</param>
		 ///<remarks>
		 ///This is the System.Xml.Serialization.IXmlSerializable.WriteXml method.
		 ///
		 ///When WriteXml is called, the writer looks like it does when WriteStartElement is just called for this element.
		 ///When this method returns, the contents of the element being written should be fully written out. Calling WriteEndElement is not necessary:
		 ///this method is responsible for making sure that all opened blocks (for example, Write*, WriteStartElement) are closed.
		 ///The contents to be written out inside the element are defined in the dsl.
		 ///
		 ///This publicly visible method is the entry point for the Xml serialization.
		 ///It handles the standard error conditions and then calls the non-public overridable
		 ///Write method to perform the actual serialization of fragment under the root
		 ///element and its subelements.
		 ///</remarks>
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
			
			// The namespace and the domain model namespace declarations are written only when
			// settings with a target namespace are given.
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
				// Writes all four components of the version, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Written in the same "D" format that CreateMonikerInstance produces, so references to
			// this element resolve against this value.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are supplied, while Read always tries
			// to read them.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// Runs even when writing failed partway, so the element opened above is always closed
			// and the writer stays balanced.
			writer.WriteEndElement();
		 }

		///<summary>
		///Write the child elements of the FBTwohandShape instance to the XML.
		/// <param name="serializationContext">The serialization context.</param>
		///<param name="element">The instance to be serialized. This must be an instance of the corresponding ModelElement class for this serializer, or one of its subclasses.</param>
		/// <param name="writer">The XmlWriter to write data to.</param>
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// handle relationships and custom elements
			base.WriteElements(serializationContext, element, writer);
		}
		
		///<summary>
		///Calculate the qualified name of an element using its directory.
		///</summary>
		///<param name="directory">The DomainXmlSerializerDirectory to use when resolving the name.</param>
		///<param name="element">The instance to be serialized. This must be an instance of the corresponding ModelElement class for this serializer, or one of its subclasses.</param>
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
			
			return (element as FBTwohandShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		
		///<summary>
		///Gets a string that is set as a tag attribute value to uniquely identify a FBTwohandShape from monikers in the same document.
		///</summary>
		///<param name="directory">The DomainXmlSerializerDirectory to use when resolving the name.</param>
		///<param name="element">The instance to be serialized. This must be an instance of the corresponding ModelElement class for this serializer, or one of its subclasses.</param>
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
			// No qualifier is needed, because the GUID alone identifies the shape among monikers
			// in the document.
			return string.Empty;
		}
	}
	
	///<summary>
	///Serializes FBTwohandShape instances to Xml format.
	///</summary>
	public class FBTwohandShapeSerializer : FBTwohandShapeSerializerBase
	{
		/// <summary>
		/// Initializes a new instance of the FBTwohandShapeSerializer class.
		/// </summary>
		public FBTwohandShapeSerializer()
			: base()
		{
		}
	}
}
