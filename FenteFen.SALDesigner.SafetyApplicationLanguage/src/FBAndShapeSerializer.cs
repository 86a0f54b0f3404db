using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
/// <summary>Strongly typed XML serializer for the FBAndShape class.</summary>
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>Provides a base implementation of a strongly typed XML serializer.</summary>
	public abstract class FBAndShapeSerializerBase : FunctionBlockShapeSerializer
	{
		/// <summary>
		/// Lookup tables from XML tag name to a concrete derived domain class. They are built on
		/// the first tag that is not this class's own, and null means not built yet.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// The same lookup for moniker tag names. It is filled independently of derivedClasses and,
		/// unlike it, does not skip abstract classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>Constructs the FBAndShapeSerializerBase instance.</summary>
		protected FBAndShapeSerializerBase ()
		{
		}
		
		/// <summary>Resets the serializer to read a new file.</summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the tables makes the next read rebuild them from the DomainDataDirectory of
			// that read's partition.
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		
		#region XML tag/atribute name overrides
		
		/// <summary>Gets the element name for FBAndShape instances.</summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough()]
			get { return "fBAndShape"; }
		}
		
		/// <summary>Gets the element name for FBAndShapeMoniker instances.</summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough()]
			get { return "fBAndShapeMoniker"; }
		}
		
		/// <summary>Gets the attribute name for FBAndShapeMoniker instances.</summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough()]
			get
			{
				// Leverage the Element Id (Guid) for the Moniker Id
				return "Id";
			}
		}
		
		#endregion
		
		/// <summary>Deserializes XML to an instance of an DomainClass.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An element to deserialize into.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="element"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="reader"/> is <see langword="null"/>.
		/// </exception>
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
			
            // Read attributes that map to properties
            ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Read attributes that map to elements
			// none
			
			if (!serializationContext.Result.Failed)
			{
    			// Read true child elements
				if (!reader.IsEmptyElement)
				{
					// Skip past the current element to move forward to first child
					SerializationUtilities.SkipToFirstChild(reader);
					// Extensions are read after moving onto the first child and before any child
					// element is handled.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					
					// The loop stops on the first failure, at end of file, or when the reader
					// reaches a non-element node such as the closing tag of this element.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// Unknown child element found. Log error and skip it
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skipping is what moves the reader forward. Without it the loop would
							// hand the same unknown element to ReadElements again and never end.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			
			// Read past the current element
			SerializationUtilities.Skip(reader);
        }
        /// <summary>
        /// This only delegates to the base. Any element the reader is still on when it returns is
        /// treated by Read as unknown, logged and skipped.
        /// </summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
        }
		
		/// <summary>Create instance of FBAndShape class.</summary>
		/// <remarks>
		/// Handles XSD native types polymorphism as well as creating instance of <paramref name="reader"/> LocalName when no serializer is available.
		/// If <paramref name="serializationContext"/> Result is successful return a new instance otherwise return null.
		/// </remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">Partition to create instance in.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="reader"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="partition"/> is <see langword="null"/>.
		/// </exception>
		/// <returns>Model element instance.</returns>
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
			
			ModelElement obj = null;
			// If the context has already failed, the reader is at end of file, or it is not on an
			// element, null is returned and nothing is consumed.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string reference = reader.LocalName;
				
				// The lookup tables use StringComparer.CurrentCulture, so both this check and the
				// table lookup compare tag names the same way.
				if (String.Compare(reference, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// Tag name matches my own
					obj = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built only when a tag other than this class's own is met.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					// A tag that names no known derived class leaves obj null without logging
					// anything here.
					if (derivedClasses.TryGetValue(reference, out domainClass) && domainClass != null)
					{
						// Found custom name of derived domain class (i.e. class is not abstract)
						// Find serializer associated with this derived class and use it to create model element.
						FBAndShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as FBAndShapeSerializerBase;
						// The derived class's own serializer creates the element, so its
						// CreateInstance override decides the runtime type and how the Id is read.
						obj = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return obj;
		}

		/// <summary>Create instance of FBAndShape class.</summary>
		/// <remarks>
		/// If <paramref name="serializationContext"/> Result is successful return a new instance otherwise return null.
		/// </remarks>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">Partition to create instance in.</param>
		/// <returns>Model element instance.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
            string guidReference = reader.GetAttribute("Id");
            try
			{
                Guid guid;
                // A missing Id does not stop loading. A fresh Guid is made and a message is
                // logged, but any moniker elsewhere in the file that named this shape cannot match
                // the new Id.
                if (string.IsNullOrEmpty(guidReference))
                {
                    guid = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guid);
                }
                else
                {
				    // A malformed string throws FormatException, which is caught below. The
				    // element is then not created and null is returned.
				    guid = new Guid(guidReference);
				}
				// The Id is assigned at construction so the element keeps the identity from the
				// file, which monikers on other elements are resolved against.
				return new FBAndShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, guid));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidReference);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidReference);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), guidReference);
			}
			// Reached only after one of the catches has logged the bad Id value.
			return null;
		}
		
		#region GetDerivedClass
		
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tag name is a derived class name. Resolve domain class using
			// tag name (via this suplied domain data directory)
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// AllDescendants covers every level of derived class, not only direct subclasses of
			// FBAndShapeBase.
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBAndShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo info in derivedDomainClasses)
				{
					// We only need to know the Tag names for concrete classes
					if (!info.ImplementationClass.IsAbstract)
					{
						// Descendants with no registered serializer, or with an empty tag name,
						// cannot be matched by tag and are left out.
						DomainClassXmlSerializer instance = serializationContext.Directory.GetSerializer(info.Id);
						if (instance != null)
						{
							string name = instance.XmlTagName;
							if (!string.IsNullOrEmpty(name))
							{
								// Dictionary.Add throws on a duplicate key, so two concrete
								// descendants whose serializers report the same XmlTagName make
								// building this table throw; tag names must be unique among them.
								derivedClasses.Add(name, info);
							}
						}
					}
				}
			}
		}
		#endregion
		
		/// <summary>Deserializes XML to an instance of a Moniker.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="sourceRolePlayer">Source rolePlayer.</param>
		/// <param name="relDomainClassId">Domain Id.</param>
		/// <param name="partition">Partition to create instance in.</param>
		/// <returns>A Moniker.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="reader"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="sourceRolePlayer"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="partition"/> is <see langword="null"/>.
		/// </exception>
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
			
			Moniker retVal = null;
			// As in TryCreateInstance, null is returned when the context has failed, the reader is
			// at end of file, or it is not on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tag = reader.LocalName;
				if (String.Compare(tag, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// Tag name matches my own
					retVal = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					// A tag matching no descendant's moniker tag name leaves retVal null without
					// logging.
					if (derivedClassMonikers.TryGetValue(tag, out domainClass) && domainClass != null)
					{
						// Found custom name of derived domain class (i.e. class is not abstract)

						// Find serializer associated with this derived class and use it to create the Moniker.
						FBAndShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as FBAndShapeSerializerBase;
						retVal = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}
		
		/// <summary>Serializes a FBAndShape instance using an XmlReader.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="sourceRolePlayer">Source rolePlayer.</param>
		/// <param name="relDomainClassId">Domain class id.</param>
		/// <param name="partition">Partition to create instance in.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="reader"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="sourceRolePlayer"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="partition"/> is <see langword="null"/>.
		/// </exception>
		/// <returns>A Moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			
			// Load the Id property value as a string.
			string refidString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// An empty or missing reference attribute is logged and yields no moniker, and the
			// reader is not advanced.
			if (String.IsNullOrEmpty(refidString))
			{
				// Missing reference identity explicit XML
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			
			// The key built here must equal the string CalculateQualifiedName produces for the
			// target, which is also the "D" form. For example,
			// "{0f8fad5b-d9cb-469f-a165-70867728950e}" in the file becomes
			// "0f8fad5b-d9cb-469f-a165-70867728950e", so braced, parenthesised or unhyphenated Ids
			// still resolve.
			try
			{
				// The Id may be badly formed and an exception will be thrown.
				Guid id = new Guid(refidString);
				
				// Re-establish the Id as a Guid based string in case the original string is in some other format
				// and '{' '}' or '()' need to be added, otherwise use a "Hyphenated format" GUID.
				refidString = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				
				// Return a new Moniker
				Moniker moniker = new Moniker(
					new MonikerKey(
						refidString,
						relDomainClassId,
						FBAndShapeBase.DomainClassId,
						partition.Store), partition.Store);
				// Location, line and column let reference resolution report where in the file an
				// unresolved moniker came from.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				// Readers that do not implement IXmlLineInfo leave Line and Column at their
				// defaults.
				if (null != xmlLineInfo)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				// Badly formed reference identity XML
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), refidString);
				return null;
			}
			catch (OverflowException)
			{
				// Badly formed reference identity XML
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), refidString);
				return null;
			}
		}
		
		#region GetDerivedClass Moniker
		
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tag name is a derived class name. Resolve domain class using
			// tag name (via this suplied domain data directory)
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// Abstract descendants are included here, so a moniker tag can map to a class that can
			// never be instantiated.
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBAndShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo info in derivedDomainClasses)
				{
					DomainClassXmlSerializer instance = serializationContext.Directory.GetSerializer(info.Id);
					if (instance != null)
					{
						string name = instance.MonikerTagName;
						if (!string.IsNullOrEmpty(name))
						{
							// Add throws on a duplicate key, so moniker tag names must be unique
							// among all descendants, abstract ones included.
							derivedClassMonikers.Add(name, info);
						}
					}
				}
			}
		}
		#endregion
		
		/// <summary>Serializes a FBAndShape element.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An element to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="sourceRolePlayer">Source rolePlayer.</param>
		/// <param name="relSerializer">Element Serializer.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="element"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="writer"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="sourceRolePlayer"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="relSerializer"/> is <see langword="null"/>.
		/// </exception>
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
			
			// The reference is the target element's Id in "D" form. CreateMonikerInstance
			// normalizes what it reads to that same form.
			string reference = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			// The attribute name is MonikerAttributeName, the same one CreateMonikerInstance reads
			// back.
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, reference);
			writer.WriteEndElement();
        }
		
		/// <summary>Serializes an instance of an DomainClass to XML.</summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An element to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="rootElementSettings">Root element settings.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="serializationContext"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="element"/> is <see langword="null"/>.
		///     <br /> -or- <br /><paramref name="writer"/> is <see langword="null"/>.
		/// </exception>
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
			// Namespace declarations are written only when a target namespace is supplied.
			// Otherwise the element is written with no namespace.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Create the Xml namespace / schema association ( xmlns stuff )
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			
			// Write out the version information if we have any root element information.
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Serialize version of domain
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			
			// Write attribute that maps to Id
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			
			// Write attributes that map to properties
			WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Extensions are written only when root element settings are supplied.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// After a failure, child elements are left out but the end tag below is still written,
			// so the start and end tags stay paired.
			if (!serializationContext.Result.Failed)
			{
				// Write child elements
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
        }
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
        }
		
		/// <summary>Calculates a qulified name of the element.</summary>
		/// <remarks>Qualified name is a string that uniquely identifies an element.</remarks>
		/// <param name="directory">DomainXmlSerializerDirectory for the serializer.</param>
		/// <param name="element">ModelElement to get the qualified name for.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="directory"/> is <see langword="null"/>, or
		/// <br /> <paramref name="element"/> is <see langword="null"/>.
		/// </exception>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			
			// The result is the element Id in "D" form, matching the Id attribute that Write emits
			// and the key CreateMonikerInstance builds, so references written here resolve on
			// load.
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}

			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			
			// Leverage the Element Id (Guid) for the Moniker Id
			return (element as FBAndShape).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>Gets the moniker qualifier.</summary>
		/// <remarks>In general a moniker has two potentially qualified string identifiers.
		/// First identifier usually corresponds to the master element and can be obtained by
		/// calling <see cref="DomainXmlSerializer.CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element )"/> method.
		/// Second identifier usually corresponds to the proxy element and can be obtained using this method.
		/// </remarks>
		/// <param name="directory">DomainXmlSerializerDirectory for the serializer.</param>
		/// <param name="element">ModelElement to get the qualifier for.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="directory"/> is <see langword="null"/>, or
		/// <br /> <paramref name="element"/> is <see langword="null"/>.
		/// </exception>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// An empty qualifier means a reference is identified by the Id alone.
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}

			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			
			// No additional qualification beyond the reference Id.
			return String.Empty;
		}
	}
	
	#region FBAndShapeSerializer
	
	/// <summary>Strongly typed XML serializer for the FBAndShape class.</summary>
	public class FBAndShapeSerializer : FBAndShapeSerializerBase
	{
	}
	#endregion
}
