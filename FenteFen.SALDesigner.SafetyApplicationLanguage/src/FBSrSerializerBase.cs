using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using System.Windows.Forms.Design;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainClassSerializer base for domain class FBSr
	/// </summary>
	public abstract class FBSrSerializerBase : FunctionBlockSerializer
	{
		#region Fields
		/// <summary>
		/// Lookup table of derived classes by XML tag name.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table of derived classes by moniker tag name.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion //Fields

		#region Construction
		/// <summary>
		/// FBSrSerializerBase() Constructor
		/// </summary>
		protected FBSrSerializerBase()
		{
		}

		#endregion //Construction

		#region Methods

		/// <summary>
		///  Called by Read() before reading each serialization stream.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Both lookup tables are dropped here so they are rebuilt against the partition of the
			// next stream.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion //Methods

		#region Properties

		/// <summary>
		/// XmlTagName Property
		/// </summary>
		public override string XmlTagName 
		{
			[DebuggerStepThrough]
			get { return "fBSr"; }
		}

		/// <summary>
		/// MonikerTagName Property
		/// </summary>
		public override string MonikerTagName 
		{
			[DebuggerStepThrough]
			get { return "fBSrMoniker"; }
		}

		/// <summary>
		/// MonikerAttributeName Property
		/// </summary>
		public override string MonikerAttributeName 
		{
			[DebuggerStepThrough]
			get { return "name"; }
		}
		#endregion //Properties

		#region Property Serializer Methods

		/// <summary>
		/// Reads the serialized data representing this element and
		/// updates the state of the model element accordingly.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to be updated.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed
				&& !reader.IsEmptyElement)
			{
				// Extensions are read before the child elements, mirroring Write, which emits them
				// before WriteElements.
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// Each pass lets ReadElements consume what it recognises; anything still on an
				// element afterwards is reported and skipped, so one unknown child cannot stall
				// the loop.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					// If we got this far and we're still on an element, then something is wrong
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves the reader past this element's end tag, or past the whole element when reading
			// stopped early, so the caller resumes on the next sibling.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// ReadPropertiesFromAttributes() Method
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			FBSr fBSr = (element as FBSr);
			#region NumberOfInputs
			if (!serializationContext.Result.Failed)
			{
				string numberOfInputsValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				if (numberOfInputsValue != null)
				{
					short numberOfInputsPropertyValue;
					// A value that does not parse as a short, such as "40000" or "abc", is
					// reported and ignored, keeping the current NumberOfInputs.
					if (SerializationUtilities.TryGetValue<short>(serializationContext, numberOfInputsValue, out numberOfInputsPropertyValue))
					{
						fBSr.NumberOfInputs = numberOfInputsPropertyValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), numberOfInputsValue);
					}
				}
			}
			#endregion //NumberOfInputs
		}

		/// <summary>
		/// ReadElements() Method
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);

		}
		#endregion //Property Serializer Methods

		#region Element Methods
		/// <summary>
		/// Creates a subtype instance of ModelElement and reads the serialized state 
		/// from an XmlReader into the new element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">Partition into which the model element is to be read.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}
			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else 
				{
					// Lookup for readInstance handler for classes in Inheritance hierarchy if any.
					if (null == this.derivedClasses)
					{
						// The table is built once per serializer and kept until Reset clears it,
						// so a later change to the domain data is only seen after a Reset.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					// An unknown tag yields a null result rather than an error, leaving the caller
					// to decide whether the element belongs to another serializer.
					if (this.derivedClasses.TryGetValue(localName, out derivedClassInfo) && null != derivedClassInfo)
					{
						FBSrSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBSrSerializerBase;
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates a new instance of this model element and returns it.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">Partition into which the model element is to be read.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			String idAttributeValue = reader.GetAttribute("Id");
			try
			{
				Guid idPropertyValue;
				if (String.IsNullOrEmpty(idAttributeValue))
				{
					// An element without an Id still loads, under a fresh Guid, and a warning is
					// recorded; references that targeted it by Id cannot resolve to it.
					idPropertyValue = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idPropertyValue);
				}
				else
				{
					// A malformed value throws FormatException or OverflowException, caught below;
					// the error is reported and null is returned instead of an element.
					idPropertyValue = new Guid(idAttributeValue);
				}
				return new FBSr(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, idPropertyValue));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttributeValue);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttributeValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttributeValue);
			}
			return null;
		}

		/// <summary>
		/// If there are any derived classes of this class,
		/// constructs a table of their serializers for faster look-up 
		/// by XML tag name.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys compare with the current culture, matching the String.Compare in
			// TryCreateInstance; Add throws if two non-abstract descendants report the same XML
			// tag name.
			derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses =
				domainDataDirectory.GetDomainClass((FBSrBase.DomainClassId)).AllDescendants;
			if (null != allDerivedClasses)
			{
				foreach (DomainClassInfo descendantClassInfo in allDerivedClasses)
				{
					// Abstract descendants are skipped because no instance of them can be created
					// from a tag.
					if (descendantClassInfo.ImplementationClass.IsAbstract == false)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(descendantClassInfo.Id);
						if (null != derivedSerializer)
						{
							String derivedXmlTagName = derivedSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(derivedXmlTagName))
							{
								derivedClasses.Add(derivedXmlTagName, descendantClassInfo);
							}
						}
					}
				}
			}
		}

		#endregion //Element Methods

		#region Monikerize and Monikerization
		/// <summary>
		/// Reads serialized data to create an element moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="sourceRolePlayer">Source element to be Monikerized</param>
		/// <param name="relDomainClassId">Relationship class Id.</param>
		/// <param name="partition">Parttion into which the Moniker is to be created.</param>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Lookup for readInstance handler for classes in Inheritance hierarchy if any.
					if (null == this.derivedClassMonikers)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedClassInfo) && null != derivedClassInfo)
					{
						FBSrSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBSrSerializerBase;
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates a new instance of the FBSr Moniker and returns it.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="sourceRolePlayer">Source element to be Monikerized</param>
		/// <param name="relDomainClassId">Relationship class Id.</param>
		/// <param name="partition">Parttion into which the Moniker is to be created.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerAttributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// An empty name is treated the same as a missing one, since it could not identify any
			// element.
			if (String.IsNullOrEmpty(monikerAttributeValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer serializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Debug.Assert(serializer != null, "No serializer has been defined for this relationship");
			// Resolution is deferred; the moniker holds the name text and is resolved against the
			// store later.
			Moniker moniker = serializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBSrBase.DomainClassId, monikerAttributeValue, partition.Store);
			// File, line and column are recorded so an unresolved reference can be reported at its
			// place in the file.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (null != lineInfo)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		/// <summary>
		/// If there are any derived classes of this class,
		/// constructs a table of their serializers for faster look-up 
		/// by moniker tag name.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract descendants are kept here, since a moniker only
			// names an existing element and never creates one. Add throws on a duplicate moniker
			// tag name.
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses =
				domainDataDirectory.GetDomainClass((FBSrBase.DomainClassId)).AllDescendants;
			if (null != allDerivedClasses)
			{
				foreach (DomainClassInfo descendantClassInfo in allDerivedClasses)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(descendantClassInfo.Id);
					if (null != derivedSerializer)
					{
						String derivedXmlTagName = derivedSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedXmlTagName))
						{
							derivedClassMonikers.Add(derivedXmlTagName, descendantClassInfo);
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes a serialized moniker for this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">ModelElement being referenced.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="sourceRolePlayer">Element doing the referencing.</param>
		/// <param name="relSerializer">Relationship serializer for this Moniker.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (null == relSerializer)
			{
				throw new ArgumentNullException("relSerializer");
			}
			#region Monikerization
			// The relationship serializer decides the reference text, which may be relative to
			// sourceRolePlayer rather than fully qualified.
			string monikerizedReference = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerizedReference);
			writer.WriteEndElement();
			#endregion //Monikerization
		}
		#endregion //Monikerize and Monikerization

		#region Write Methods

		/// <summary>
		/// Write() Method
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to be written out.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="rootElementSettings">Settings to apply if this element is being serialized as a root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}
			// Only a root element declares the schema namespace and the domain model namespaces;
			// nested elements inherit them from their ancestor.
			if ((null != rootElementSettings) && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if ((null != rootElementSettings) && (null != rootElementSettings.Version))
			{
				// Version is written with four components, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is written in the hyphenated "D" form, for example
			// 00000000-0000-0000-0000-000000000000 shaped text, which CreateInstance parses back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only for a root element.
			if ((null != rootElementSettings) && !serializationContext.Result.Failed)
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
		/// WritePropertiesAsAttributes() Method
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FBSr fBSr = element as FBSr;
			#region NumberOfInputs
			if (!serializationContext.Result.Failed)
			{
				short numberOfInputsValue = fBSr.NumberOfInputs;
				string numberOfInputsStringValue = SerializationUtilities.GetString<short>(serializationContext, numberOfInputsValue);
				if (!serializationContext.Result.Failed)
				{
					// The attribute is left out when it matches the text "2", so files stay small;
					// the reader leaves NumberOfInputs untouched when the attribute is absent,
					// which means the element's own default must also be 2 or a block with two
					// inputs would load with a different count. Setting
					// WriteOptionalPropertiesWithDefaultValue forces the attribute out regardless.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(numberOfInputsStringValue, "2") != 0 )
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", numberOfInputsStringValue);
					}
				}
			}
			#endregion //NumberOfInputs
		}

		/// <summary>
		/// WriteElements() Method
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion //Write Methods

		#region Serializer Support Methods
		/// <summary>
		/// Calculates a qualified name for the specified element.
		/// </summary>
		/// <param name="directory">XmlSerializer directory.</param>
		/// <param name="element">Element of the model.</param>
		/// <returns>Qualified name.</returns>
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
			FBSr fBSr = element as FBSr;
			string name = fBSr.Name;
			string parentQualifiedName = null;
            // The qualified name is built from the owning network's name plus this block's name; a
            // block without a network gets a name from the root, such as "/SR1".
            ModelElement owner = fBSr.Network;
			if (null != owner)
			{
				parentQualifiedName = directory.GetSerializer(owner.GetDomainClass().Id).CalculateQualifiedName(directory, owner);
			}
			if (String.IsNullOrEmpty(parentQualifiedName))
			{
				return String.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			// A parent name that is not yet fully qualified gets a leading slash, so a network
			// "Net1" and block "SR1" give "/Net1/SR1".
			if (!SimpleMonikerResolver.IsFullyQualified(parentQualifiedName))
			{
				return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifiedName, name);
			}
			// A fully qualified parent is used as is, for example "/Net1" and "SR1" give
			// "/Net1/SR1".
			return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentQualifiedName, name);
		}

		/// <summary>
		/// Gets the qualifier for the specified element.
		/// </summary>
		/// <param name="directory">XmlSerializer directory.</param>
		/// <param name="element">ModelElement to get a qualifier for.</param>
		/// <returns>Qualifier.</returns>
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
            // The block has no qualifier of its own; it takes its network's, or an empty string
            // when it has no network.
            ModelElement owner = (element as FBSr).Network;
			if (null != owner)
			{
				return directory.GetSerializer(owner.GetDomainClass().Id).GetMonikerQualifier(directory, owner);
			}
			return string.Empty;
		}
		#endregion //Serializer Support Methods
	}
    /// <summary>
	/// DomainClassSerializer for domain class FBSr
	/// </summary>
	public class FBSrSerializer : FBSrSerializerBase
	{
		#region Construction
		/// <summary>
		/// FBSrSerializer Constructor
		/// </summary>
		public FBSrSerializer() : base()
		{
		}
		#endregion //Construction
	}
}
