using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer FBSLI2ShapeSerializerBase for FBSLI2Shape.
	/// </summary>
	public abstract class FBSLI2ShapeSerializerBase : AnalogFunctionBlockShapeSerializer
	{
		#region Fields

		/// <summary>
		/// The lookup table from xml tag names to classes that inherit from FBSLI2ShapeBase.
		/// </summary>
		private System.Collections.Generic.Dictionary<string,DomainClassInfo> derivedClasses = null;

		/// <summary>
		/// The lookup table from qualified moniker names to classes that inherit from FBSLI2ShapeBase.
		/// </summary>
		private System.Collections.Generic.Dictionary<string,DomainClassInfo> derivedClassMonikers = null;
		#endregion

		/// <summary>
		/// FBSLI2ShapeSerializerBase Constructor
		/// </summary>
		protected  FBSLI2ShapeSerializerBase()
		{
		}

		/// <summary>
		/// Reset the state. This is called between read and write operations.
		/// </summary>
		public override void Reset()
		{
			// The lookup tables depend on the serializer directory of the current operation, so
			// they are dropped and rebuilt on next use.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// Xml tag name. May not be null or empty.
		/// </summary>
		public override string XmlTagName
		{
			// Reading matches elements by this exact name, so changing it stops existing files
			// from loading these shapes.
			[DebuggerStepThrough] get { return "fBSLI2Shape"; }
		}

		/// <summary>
		/// Tag name to use when writing moniker elements. May not be null or empty.
		/// </summary>
		public override string MonikerTagName
		{
			// References are recognized by this exact tag when reading, so it must stay stable
			// across saves and loads.
			[DebuggerStepThrough] get { return "fBSLI2ShapeMoniker"; }
		}

		/// <summary>
		/// Attribute name to use when persisting moniker elements. May not be null or empty.
		/// </summary>
		public override string MonikerAttributeName
		{
			// The attribute that holds the referenced element's Id, both when writing a moniker
			// and when reading one back.
			[DebuggerStepThrough] get { return "Id"; }
		}

		/// <summary>
		/// Read subordinate XML elements. Subordinate XML elements are REALLY subordinate, that is you should see them nested in the containing element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The FBSLI2ShapeBase instance deserialized from the attribute we are currently reading.</param>
		/// <param name="reader">The reader.</param>
		/// <exception cref="System.ArgumentNullException">if the serializationContext parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the element parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the reader parameter is null.</exception>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			// Attributes belong to the current element node, so they must be read before the
			// reader moves to the first child.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element has no children to read. After a failure, nothing more is read
			// beyond the final skip.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				// Read Extensions
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// ReadElements consumes the child elements it recognizes. Any element still
				// current afterwards is unknown, so it is reported and skipped instead of failing
				// the load, which lets a partly unknown model still open.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// Process any base class elements we may have.
					ReadElements(serializationContext, element, reader);

					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Report and skip any element that is not recognized.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Skipping the whole unknown element, children included, moves the loop on
						// to the next sibling.
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Need to end read
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read sub-elements.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The FBSLI2ShapeBase instance deserialized from the attribute we are currently reading.</param>
		/// <param name="reader">The reader.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// This shape adds no sub-elements of its own. All child elements are read by the base
			// serializer.
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Create an instance of FBSLI2Shape using the Id read from the current element.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader.</param>
		/// <param name="partition">The partition in which to create the instance.</param>
		/// <returns>The instance created or null if the instance could not be created.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid elementId;
				// A missing Id does not stop loading. A fresh Guid is used and the substitution is
				// reported, so the shape still gets created.
				if (string.IsNullOrEmpty(id))
				{
					elementId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// Parses any format Guid accepts, for example with or without braces or
					// hyphens. Text that is not a Guid throws FormatException, which is reported
					// below and yields null.
					elementId = new Guid(id);
				}
				return new FBSLI2Shape(partition,
				  new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementId));
			}
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			// Reached only after one of the reported failures. A null result means no element was
			// created for this XML.
			return null;
		}

		#region TryCreateInstance

		/// <summary>
		/// If this DomainClassXmlSerializer can read the current position on the reader, 
		/// construct an instance of the correct DomainClass and return it.  Otherwise, return
		/// null and don't move the reader.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">if the serializationContext parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the reader parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the partition parameter is null.</exception>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader whose current location should be inspected to
		/// determine if this deserializer can recognize the XML there.</param>
		/// <param name="partition">The partition in which to create the instance.</param>
		/// <returns>The instance created or null if the instance could not be created.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");
      
			ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;

				// The comparison is case-sensitive, so a tag differing only in case is not matched
				// here.
				if (string.Compare(name, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					result = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// We may not recognize the name, but since this DomainClassXmlSerializer represents our
					// base class, we may have a serializer for a class which inherits from this one.
					if (this.derivedClasses == null)
					{
						// We need to construct a lookup table.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					// Only a tag of a non-abstract descendant with a serializer is found.
					// Otherwise the result stays null and the reader is not moved.
					if (this.derivedClasses.TryGetValue(name, out domainClass) && domainClass != null)
					{
						// The derived serializer's CreateInstance is used, so the instance has the
						// derived type, with the same Id handling.
						result = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBSLI2ShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Construct a lookup table from XmlTagName to DomainClassInfo using all the classes which inherit from FBSLI2ShapeBase.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory to be used to find derived domain classes.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new System.Collections.Generic.Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBSLI2ShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo domainClass in derivedDomainClasses)
				{
					// Ignore AbstractClasses
					if (domainClass.ImplementationClass.IsAbstract)
						continue;

					// Get the Xml Serializer to determine the tag name.
					DomainClassXmlSerializer descendentSerializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (descendentSerializer != null)
					{
						string tagName = descendentSerializer.XmlTagName;
						// Descendants reporting no tag name are left out and cannot be matched by
						// name.
						if (!string.IsNullOrEmpty(tagName))
						{
							// Dictionary.Add throws on a duplicate key, so two non-abstract
							// descendants whose serializers report the same XmlTagName make this
							// table fail to build.
							this.derivedClasses.Add(tagName, domainClass);
						}
					}
				}
			}
		}
		#endregion TryCreateInstance

		#region CreateMonikerInstance

		/// <summary>
		/// If this DomainClassXmlSerializer can read the current position on the reader, 
		/// construct an instance of the correct Moniker and return it.  Otherwise, return
		/// null and don't move the reader.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">if the serializationContext parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the reader parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the sourceRolePlayer parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the partition parameter is null.</exception>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader whose current location should be inspected to
		/// determine if this deserializer can recognize the XML there.</param>
		/// <param name="sourceRolePlayer">The source role player for the relationship, which
		/// should also be used in the created moniker's key.</param>
		/// <param name="relDomainClassId">The relationship implementation class domain
		/// class id, which should also be used in the created moniker's key.</param>
		/// <param name="partition">The partition in which to create the instance.</param>
		/// <returns>The instance created or null if the instance could not be created.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null)
				throw new ArgumentNullException("partition");
      
			Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;

				// Same case-sensitive match as for element tags, here against the moniker tag.
				if (string.Compare(name, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// We may not recognize the name, but since our base class serializer represent our
					// base class, we may have a serializer for a class which inherits from ours.
					if (this.derivedClassMonikers == null)
					{
						// We need to construct a lookup table.
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					if (this.derivedClassMonikers.TryGetValue(name, out domainClass) && domainClass != null)
					{
						result = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBSLI2ShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;

		}
		/// <summary>
		/// Reads the current position as a moniker.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader whose current location should be inspected to determine if this deserializer can recognize the XML there.</param>
		/// <param name="sourceRolePlayer">The source role player for the relationship, which should also be used in the created moniker's key.</param>
		/// <param name="relDomainClassId">The relationship implementation class domain class id, which should also be used in the created moniker's key.</param>
		/// <param name="partition">The partition in which to create the instance.</param>
		/// <returns>The instance created or null if the instance could not be created.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string rawValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing or empty reference Id is reported and yields no moniker. Because of this
			// check, parsing below never sees null.
			if (string.IsNullOrEmpty(rawValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				// Need to normalize id
				Guid id = new Guid(rawValue);
				// Normalizes the Id to the "D" form used when writing, so an Id written as
				// "{12345678-90AB-CDEF-1234-567890ABCDEF}" becomes
				// "12345678-90ab-cdef-1234-567890abcdef" and yields the same moniker key as an Id
				// already in that form.
				rawValue = id.ToString("D", CultureInfo.CurrentCulture);
				// The key is built with the base class id, so a reference to any shape derived
				// from FBSLI2ShapeBase is resolved under the same class.
				Moniker result = new Moniker(new MonikerKey(rawValue, relDomainClassId, FBSLI2ShapeBase.DomainClassId, partition.Store), partition.Store);
				// Records the file, line and column where the reference was read, when the reader
				// supplies line information.
				result.Location = serializationContext.Location;
				var xmlLineInfo = reader as System.Xml.IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					result.Line = xmlLineInfo.LineNumber;
					result.Column = xmlLineInfo.LinePosition;
				}
				return result;
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), rawValue);
				return null;
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), rawValue);
				return null;
			}
		}

		/// <summary>
		/// Construct a lookup table from MonikerTagName to DomainClassInfo using all the classes which inherit from FBSLI2ShapeBase.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory to be used to find derived domain classes.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBSLI2ShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo domainClass in derivedDomainClasses)
				{
					// Get the Xml Serializer to determine the tag name.
					DomainClassXmlSerializer descendentSerializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (descendentSerializer != null)
					{
						string tagName = descendentSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Duplicate moniker tag names among descendants make Add throw, as in
							// the element table. Unlike that table, abstract descendants are not
							// filtered out here.
							this.derivedClassMonikers.Add(tagName, domainClass);
						}
					}
				}
			}
		}
		#endregion CreateMonikerInstance

		#region WriteMoniker
		/// <summary>
		/// Write an element as it should appear when another element refers to it using a DomainModelReference property.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">if the serializationContext parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the element parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the writer parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the sourceRolePlayer parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the relSerializer parameter is null.</exception>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The instance of FBSLI2ShapeBase</param>
		/// <param name="writer">The output to be written.</param>
		/// <param name="sourceRolePlayer">The role player which will refer to this element.</param>
		/// <param name="relSerializer">The DomainRelationshipXmlSerializer responsible for managing the reference to this element.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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
      

			// Writes the reference as an element holding the target's Id in "D" form, the same
			// form that reading normalizes to.
			string value = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, value);
			writer.WriteEndElement();
		}
		#endregion WriteMoniker

		#region Write
		/// <summary>
		/// Write FBSLI2Shape instance, optionally as a root element.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">if the serializationContext parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the element parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the writer parameter is null.</exception>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The model element instance to be written.</param>
		/// <param name="writer">The output to be written.</param>
		/// <param name="rootElementSettings">The properties of the root element to be written.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");
			// Only a root element with a target namespace carries the namespace and the domain
			// model namespace declarations.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Include namespace and namespace declarations for models and serializers.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				// Write the element without a namespace.
				writer.WriteStartElement(this.XmlTagName);
			}
			// The version is written only for a root element with a version. ToString(4) needs all
			// four version parts to be defined, or it throws.
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written in "D" form, which is what CreateInstance reads back and
			// what monikers refer to.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Write Extensions
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
		    // Children are skipped after a failure, but the end tag below is still written, so the
		    // element is always closed.
		    if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		#endregion Write

		#region Element Handlers

		/// <summary>
		/// Write sub-elements.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The FBSLI2ShapeBase instance deserialized from the attribute we are currently writing.</param>
		/// <param name="writer">The output to be written.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// This shape adds no sub-elements of its own. All child elements are written by the
			// base serializer.
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Calculate the qualified name under which the given element is referenced.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">if the directory parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the element parameter is null.</exception>
		/// <param name="directory">The directory.</param>
		/// <param name="element">The model element instance.</param>
		/// <returns>The qualified name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
	    	// The qualified name is the plain Id in "D" form, matching the Id attribute written by
	    	// Write.
	    	return (element as FBSLI2Shape).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Derived classes can override to more properly customize the name under which
		/// the given element can be referenced.  Does nothing in this base implementation.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">if the directory parameter is null.</exception>
		/// <exception cref="System.ArgumentNullException">if the element parameter is null.</exception>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
	    	// No qualifier is added, so a reference is identified by the Id alone.
	    	return string.Empty;
		}
		#endregion Element Handlers
	} // End public abstract class FBSLI2ShapeSerializerBase

	/// <summary>
	/// Serializer FBSLI2ShapeSerializer for FBSLI2Shape
	/// </summary>
	public class FBSLI2ShapeSerializer : FBSLI2ShapeSerializerBase
	{

		/// <summary>
		/// FBSLI2ShapeSerializer Constructor
		/// </summary>
		public FBSLI2ShapeSerializer()
		{
		}
	} // End public class FBSLI2ShapeSerializer
} // End namespace FenteFen.SALDesigner.SafetyApplicationLanguage
