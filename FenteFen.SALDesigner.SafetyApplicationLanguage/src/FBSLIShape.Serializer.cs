using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// The XML serializer for the FBSLIShape class. Manages the persistence of the object in x2sal files.
	/// </summary>
	public abstract class FBSLIShapeSerializerBase : AnalogFunctionBlockShapeSerializer
	{
		/// <summary>
		/// Built lazily on the first tag that does not match this class and kept until Reset. It
		/// maps each XML tag name of a non-abstract descendant class to that class.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Built lazily in the same way, but it holds moniker tag names and includes abstract
		/// descendants as well.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		#region Constructor methods
		
		/// <summary>
		/// The base is abstract, and FBSLIShapeSerializer below is the concrete type that adds
		/// nothing to it.
		/// </summary>
		protected FBSLIShapeSerializerBase()
		{
		}
		
		/// <summary>
		/// Resets the current instance of this serializer so it can be reused to read or write another model.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the tables makes the next model rebuild them from its own directory.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion
		
		#region Read methods
		
		/// <summary>
		/// The XML Tag Name of the FBSLIShape in an x2sal file. (Read-only)
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBSLIShape";
			}
		}
		
		/// <summary>
		/// The XML Tag Name of the FBSLIShape moniker in an x2sal file. (Read-only)
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBSLIShapeMoniker";
			}
		}
		
		/// <summary>
		/// The name of the Id attribute in an x2sal file. (Read-only)
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		
		/// <summary>
		/// Called by the framework when an element is to be read from the file.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the read is taking place.</param>
		/// <param name="reader">The reader from which to read the element.</param>
		/// <param name="element">The element to be read from the file.</param>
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
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// After a failed attribute read, or on an empty element, the whole element is skipped
			// so that the reader sits past it for the caller.
			if (serializationContext.Result.Failed || reader.IsEmptyElement)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			// Extensions are read before the other children, so they must come first inside the
			// element.
			SerializationUtilities.SkipToFirstChild(reader);
			SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
			// Each pass lets ReadElements consume the children it knows. If it stops on another
			// element, that element is reported and skipped, so every pass moves the reader
			// forward and the loop ends at the closing tag, at EOF or on failure.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				this.ReadElements(serializationContext, element, reader);
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			// This consumes the closing tag, so the caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Allows subclasses of the FBSLIShape class to override the Read process.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the read is taking place.</param>
		/// <param name="reader">The reader from which to read the element.</param>
		/// <param name="element">The element to be read from the file.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion
		
		#region Class resolution methods
		
		/// <summary>
		/// Called by the framework when an element is going to be read from the file and an instance of the right class is to be created.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the read is taking place.</param>
		/// <param name="reader">The reader from which to create the element.</param>
		/// <param name="partition">The partition in which to create the element.</param>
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
			
			// Make sure there haven't been errors and the input is valid.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Check the tag name against the class's tag name.
				string tagName = reader.LocalName;
				// Tag names must match exactly, compared with the current culture, and namespace
				// prefixes are ignored because LocalName is used.
				if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Haven't found a match. See if any of the subclasses match the tag name.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					// See if a matching subclass was found
					DomainClassInfo derivedClass = null;
					// A tag that matches neither this class nor any descendant leaves instance
					// null, and the reader is not moved.
					if (this.derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// Creation is passed to the descendant's own serializer so that its
						// CreateInstance builds the derived type.
						instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FBSLIShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}
		
		/// <summary>
		/// Allows subclasses of the FBSLIShape class to override the instance creation process.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the read is taking place.</param>
		/// <param name="reader">The reader from which to read the element.</param>
		/// <param name="partition">The parition in which to create the element.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Initialize the Id property.
			string id = reader.GetAttribute("Id");
			try
			{
				Guid idGuid;
				// A missing or empty Id does not stop loading. The element gets a fresh Guid and a
				// MissingId message is reported. Monikers elsewhere in the file that hold the old
				// value cannot match this new Id.
				if (string.IsNullOrEmpty(id))
				{
					idGuid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idGuid);
				}
				else
				{
					// new Guid(string) throws FormatException or OverflowException on text that is
					// not a Guid. These are caught below and turned into an InvalidPropertyValue
					// message.
					idGuid = new Guid(id);
				}
				PropertyAssignment[] initPropertyValues;
				initPropertyValues = new[] {
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, idGuid)
				};
				FBSLIShape newElement;
				newElement = new FBSLIShape(partition, initPropertyValues);
				return newElement;
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			// After a reported Id error no element is created, and the caller receives null.
			return null;
		}
		
		/// <summary>
		/// A looked up table for all the derived classes of the FBSLIShape class. Speeds up the serializer performance.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the read is taking place.</param>
		/// <param name="domainDataDirectory">The domain data directory that contains all the modelling metadata.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Descendant tag names must be unique. Dictionary.Add throws ArgumentException if two
			// serializers report the same XmlTagName.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses;
			allDerivedClasses = domainDataDirectory.GetDomainClass(FBSLIShapeBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					// Abstract classes are left out because no instance of them can be created, so
					// their tags never resolve here.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								this.derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion
		
		#region Monikers
		
		/// <summary>
		/// Called by the framework when a moniker is to be read from the file.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the read is taking place.</param>
		/// <param name="reader">The reader from which to create the element.</param>
		/// <param name="sourceRolePlayer">The source side of the relationship in which the moniker is being read.</param>
		/// <param name="relDomainClassId">The Id of the relationship in which the moniker is being read.</param>
		/// <param name="partition">The partition in which to create the element.</param>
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
			Moniker instance = null;
			
			// Make sure there haven't been errors and the input is valid.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Check the tag name against the class's tag name.
				string tagName = reader.LocalName;
				if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Haven't found a match. See if any of the subclasses match the tag name.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					
					// See if a matching subclass was found
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						instance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FBSLIShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return instance;
		}
		
		/// <summary>
		/// Allows subclasses of the FBSLIShape class to override the moniker instance creation process.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the read is taking place.</param>
		/// <param name="reader">The reader from which to create the moniker.</param>
		/// <param name="sourceRolePlayer">The element that is playing the source role in the relationship.</param>
		/// <param name="relDomainClassId">The relationship in which the moniker is being created.</param>
		/// <param name="partition">The partition in which to create the element.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An empty or missing Id attribute produces a MissingMoniker message and no moniker.
			if (string.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid monikerGuid;
				monikerGuid = new Guid(monikerValue);
				// The Guid is normalized to the "D" form so it matches what CalculateQualifiedName
				// writes. For example, "{0F8FAD5B-D9CB-469F-A165-70867728950E}" becomes
				// "0f8fad5b-d9cb-469f-a165-70867728950e".
				monikerValue = monikerGuid.ToString("D", CultureInfo.CurrentCulture);
				Moniker moniker;
				// The key combines the normalized Id, the relationship id and the FBSLIShape
				// domain class id. It is resolved later against elements whose qualified name
				// equals the Id.
				moniker = new Moniker(new MonikerKey(monikerValue, relDomainClassId, FBSLIShapeBase.DomainClassId, partition.Store), partition.Store);
				// Location, line and column are attached so that an unresolved moniker can be
				// reported at its place in the file. Line and column are set only when the reader
				// implements IXmlLineInfo.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo;
				lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
				return null;
			}
		}
		
		/// <summary>
		/// A looked up table for all the derived classes of the FBSLIShape class. Speeds up the serializer performance.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the read is taking place.</param>
		/// <param name="domainDataDirectory">The domain data directory that contains all the modelling metadata.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract descendants are included here, because a moniker
			// only builds a key and creates no instance. The same uniqueness rule applies, since a
			// duplicate moniker tag makes Add throw.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses;
			allDerivedClasses = domainDataDirectory.GetDomainClass(FBSLIShapeBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							this.derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Called by the framework when a moniker is to be written to the file.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the write is taking place.</param>
		/// <param name="element">The element being used to write the new XML element.</param>
		/// <param name="writer">The XML writer to which to write the new element.</param>
		/// <param name="sourceRolePlayer">The source side of the relationship for which the moniker is to be written.</param>
		/// <param name="relSerializer">The XML serializer of the relationship between the sourceRolePlayer and the element for which the moniker is to be written.</param>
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
			string monikerValue;
			// The written moniker value is the element's Id in "D" form, which matches the
			// normalization done when reading.
			monikerValue = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}
		#endregion
		
		#region Write methods
		/// <summary>
		/// Called by the framework when an element is written to the file.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the write is taking place.</param>
		/// <param name="element">The element being used to write the new XML element.</param>
		/// <param name="writer">The XML writer to which to write the new element.</param>
		/// <param name="rootElementSettings">The settings to use if this element is being written as the root element of the file.</param>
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
			// The target namespace and the domain model namespaces are written only when this
			// element is the root and a namespace is set.
			if ((rootElementSettings != null) && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if ((rootElementSettings != null) && (rootElementSettings.Version != null))
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is written first as an attribute in "D" form. CreateInstance reads it back by
			// the name "Id".
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only for the root element and only if nothing has failed so
			// far.
			if ((rootElementSettings != null) && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Children are skipped after a failure, but the end element is still written so the
			// XML stays balanced.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Allows subclasses of the FBSLIShape class to override the Write process.
		/// </summary>
		/// <param name="serializationContext">The serialization context in which the write is taking place.</param>
		/// <param name="element">The element being used to write the new XML element.</param>
		/// <param name="writer">The XML writer to which to write the new element.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		
		/// <summary>
		/// Resolves the supplied element to the qualified name (XML path) used by x2sal files to identify the element.
		/// </summary>
		/// <param name="directory">The domain model's XML serialization directory.</param>
		/// <param name="element">The element to be qualified.</param>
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
			string qualifiedName;
			// The element must be an FBSLIShape, because any other type yields null from the cast
			// and the Id access throws.
			qualifiedName = (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLIShape).Id.ToString("D", CultureInfo.CurrentCulture);
			return qualifiedName;
		}
		
		/// <summary>
		/// Retrieves the scoping moniker of the supplied element.
		/// </summary>
		/// <param name="directory">The domain model's XML serialization directory.</param>
		/// <param name="element">The element for which to find the scoping moniker.</param>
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
			// The empty qualifier means monikers for this shape are not scoped by any parent. The
			// Id alone identifies the element.
			return string.Empty;
		}
		#endregion
	}
	
	/// <summary>
	/// The serializer class for the FBSLIShape class.
	/// </summary>
	public class FBSLIShapeSerializer : FBSLIShapeSerializerBase
	{
		public FBSLIShapeSerializer()
		{
		}
	}
}
