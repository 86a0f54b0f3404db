namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.IO;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Validation;
	using Microsoft.VisualStudio.Modeling.Immutability;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	#region InPortShapeSerializer
	/// <summary>
	/// An xml serializer for InPortShapeBase. Serializes this element so that it is compatible with an xml schema that has a root 
	/// element of type 'inPortShape' in namespace 'http://FenteFen.SALDesigner.SafetyApplicationLanguage'..
	/// </summary>
	public abstract class InPortShapeSerializerBase : FunctionBlockPortShapeSerializer
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		protected InPortShapeSerializerBase()
		{
		}

		#endregion

		#region Reset
		/// <summary>
		/// Reset this instance.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the cached lookup tables makes them rebuild on next use, against the
			// current domain directory.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region XmlTagName
		/// <summary>
		/// Gets the name of the XmlTagName element.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "inPortShape";
			}
		}
		#endregion

		#region MonikerTagName
		/// <summary>
		/// Gets the name of the MonikerTagName element.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "inPortShapeMoniker";
			}
		}
		#endregion

		#region MonikerAttributeName
		/// <summary>
		/// Gets the name of the IdAttribute element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		#endregion

		#region Read
		/// <summary>
		/// Deserializes xml to create an instance of InPortShapeBase.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if(reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}

			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Child content is only read when the attributes were read without error and the
			// element has children. An empty element such as <inPortShape Id="..."/> has nothing
			// to descend into.
			if(!serializationContext.Result.Failed && !(reader.IsEmptyElement))
			{
				SerializationUtilities.SkipToFirstChild(reader);

				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);

					// Whatever ReadElements left unconsumed at this level is reported as
					// unexpected and skipped. Without the skip the loop would meet the same
					// element again and never end.
					if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// This final skip moves the reader past the end of this element, empty or not, so the
			// caller's reader is left on the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Deserializes xml to set a property/ajust the state of this instance.
		/// </summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion

		#region TryCreateInstance
		/// <summary>
		/// Create an instance of InPortShapeBase. Returns null if an instance could not be created based on
		/// the given xml data.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if(partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			ModelElement element = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				// An exact tag match creates this class directly. Any other tag is looked up among
				// the descendants, so a subclass can appear in the file under its own tag and
				// still be read through this serializer.
				if(string.Compare(elementName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built lazily on the first unmatched tag and kept until Reset
					// clears it. This means it reflects the domain directory of the first
					// partition that was read.
					if(this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedDomainClass = null;
					// An unknown tag leaves element null and returns it. The method does not
					// throw, which lets the caller try other serializers.
					if(this.derivedClasses.TryGetValue(elementName, out derivedDomainClass) && derivedDomainClass != null)
					{
						// The cast assumes every descendant's serializer derives from
						// InPortShapeSerializerBase. If one does not, the cast gives null and the
						// call throws.
						element = (serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as InPortShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Creates an instance of InPortShapeBase.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idAttribute = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A shape with no Id attribute still loads: it gets a fresh Guid, and the missing
				// id is reported through MissingId. References in the file cannot point at that
				// new Guid, so any monikers that named this shape stay unresolved.
				if(string.IsNullOrEmpty(idAttribute))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idAttribute);
				}
				return new InPortShape(partition,  new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch(ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			catch(FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			catch(OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			return null;
		}

		/// <summary>
		/// Create a look up table to all non-abstract derived classes of InPortShape. 
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> allDerived = domainDataDirectory.GetDomainClass(InPortShapeBase.DomainClassId).AllDescendants;
			if(allDerived != null)
			{
				foreach(DomainClassInfo descendant in allDerived)
				{
					// Only concrete classes go into this table because instances are created from
					// it. The moniker table below leaves out this filter, since a reference may
					// name an abstract type.
					if(!descendant.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if(serializer != null)
						{
							string elementName = serializer.XmlTagName;
							if(!string.IsNullOrEmpty(elementName))
							{
								// Add throws ArgumentException if two descendants share a tag
								// name, so tag names must be unique within the hierarchy.
								this.derivedClasses.Add(elementName, descendant);
							}
						}
					}
				}
			}
		}
		#endregion

		#region TryCreateMonikerInstance
		/// <summary>
		/// Create an instance of Moniker. Returns null if an instance could not be created based on
		/// the given xml data.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if(sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if(partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			// It is assumed that the reader is positioned on a non-empty Element
			// node primed to be read.
			Moniker moniker = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				if(string.Compare(elementName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if(this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClass = null;
					if(this.derivedClassMonikers.TryGetValue(elementName, out domainClass) && domainClass != null)
					{
						// As with element tags, a descendant's moniker tag is handed to that
						// descendant's serializer. The cast requires that serializer to derive
						// from this base.
						moniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as InPortShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Creates an instance of Moniker.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string idAttribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A reference with no Id cannot be resolved, so it is reported as a missing moniker
			// and no Moniker is returned. Unlike CreateInstance, no new id is made up here,
			// because a fresh Guid would point at nothing.
			if(string.IsNullOrEmpty(idAttribute))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid idAttributeGuid = new Guid(idAttribute);
				// The parsed Guid is formatted again in "D" form so that every accepted spelling
				// of the same id yields one moniker key. For example, "{0A1B...}" and "0a1b..."
				// with no braces both become the lowercase hyphenated form that
				// CalculateQualifiedName produces, so the reference resolves to the shape
				// whichever way it was written.
				idAttribute = idAttributeGuid.ToString("D", CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(idAttribute, relDomainClassId, InPortShapeBase.DomainClassId, partition.Store), partition.Store);
				// The file location, line and column are kept on the moniker so that an unresolved
				// reference can be reported at its place in the source.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if(lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch(FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idAttribute);
				return null;
			}
			catch(OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idAttribute);
				return null;
			}
		}

		/// <summary>
		/// Create a look up table to all non-abstract derived classes of InPortShape. 
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> allDerived = domainDataDirectory.GetDomainClass(InPortShapeBase.DomainClassId).AllDescendants;
			if(allDerived != null)
			{
				foreach(DomainClassInfo descendant in allDerived)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if(serializer != null)
					{
						string elementName = serializer.MonikerTagName;
						if(!string.IsNullOrEmpty(elementName))
						{
							// Add throws if two descendants share a moniker tag name.
							this.derivedClassMonikers.Add(elementName, descendant);
						}
					}
				}
			}
		}
		#endregion

		#region WriteMoniker
		/// <summary>
		/// Serializes 'referencedElement' to an xml moniker using 'serializationContext'.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if(writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			if(sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if(relSerializer == null)
			{
				throw new System.ArgumentNullException("relSerializer");
			}

			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);

			// A moniker is an element that holds only the Id attribute. The referenced shape
			// itself is written elsewhere.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		#endregion
	
		#region Write
			/// <summary>
		/// Serializes element to xml using the current writer.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if(writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			// The namespace declarations are only written when a schema target namespace is
			// supplied. In practice that happens when this shape is the root of the document.
			if(rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			if(rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Write the dslVersion attribute as the first attribute of the element.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The Id is always written in "D" form, so CreateInstance reads back the same Guid and
			// references from other elements still resolve.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for a root element, and only while no error has been
			// recorded.
			if(rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			if(!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes specific elements of 'element' to Xml using 'writer'. This method is normally
		/// called just after the opening tag has been emitted.
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion

		#region CalculateQualifiedName
		/// <summary>
		/// Computes the qualified name for an element of type InPortShape.
		/// By default a qualified name is a string of the element id, but additional serializers can override this behavior to return a unique string
		/// constructed using domain properties relevant for a specific domain class, such as UML namespaced addressing scheme.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if(directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			// The cast is unchecked: an element that is not an InPortShape gives null here and the
			// Id access then throws NullReferenceException. The "D" format gives the 36-character
			// hyphenated form, so this value matches the Id attribute that Write emits and the
			// normalized key that CreateMonikerInstance builds on load.
			return (element as InPortShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		#endregion

		#region GetMonikerQualifier
		/// <summary>
		/// Overridable method to return a string which uniquely qualifies the moniker. Useful to distinguish duplicate monikers referring
		/// to different elements. Returns a string that consolidates a series of identifiers without any extra characters by default.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if(directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			// An empty qualifier means monikers to these shapes are told apart by Id alone.
			return string.Empty;
		}
		#endregion
	}

	/// <summary>
	/// An xml serializer for InPortShape.
	/// </summary>
	public class InPortShapeSerializer : InPortShapeSerializerBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public InPortShapeSerializer()
		{
		}
	}
	#endregion

	#region OutPortShapeSerializer
	/// <summary>
	/// An xml serializer for OutPortShapeBase. Serializes this element so that it is compatible with an xml schema that has a root 
	/// element of type 'outPortShape' in namespace 'http://FenteFen.SALDesigner.SafetyApplicationLanguage'..
	/// </summary>
	public abstract class OutPortShapeSerializerBase : FunctionBlockPortShapeSerializer
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		protected OutPortShapeSerializerBase()
		{
		}

		#endregion

		#region Reset
		/// <summary>
		/// Reset this instance.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing the cached lookup tables makes them rebuild on next use.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region XmlTagName
		/// <summary>
		/// Gets the name of the XmlTagName element.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "outPortShape";
			}
		}
		#endregion

		#region MonikerTagName
		/// <summary>
		/// Gets the name of the MonikerTagName element.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "outPortShapeMoniker";
			}
		}
		#endregion

		#region MonikerAttributeName
		/// <summary>
		/// Gets the name of the IdAttribute element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		#endregion

		#region Read
		/// <summary>
		/// Deserializes xml to create an instance of OutPortShapeBase.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if(reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}

			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Child content is only read when the attributes were read without error and the
			// element has children; an empty element has nothing to descend into.
			if(!serializationContext.Result.Failed && !(reader.IsEmptyElement))
			{
				SerializationUtilities.SkipToFirstChild(reader);

				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);

					// An element ReadElements did not consume is reported and skipped; without the
					// skip the loop would see it again and never end.
					if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// The reader is always moved past this element, leaving the caller positioned on the
			// next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Deserializes xml to set a property/ajust the state of this instance.
		/// </summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion

		#region TryCreateInstance
		/// <summary>
		/// Create an instance of OutPortShapeBase. Returns null if an instance could not be created based on
		/// the given xml data.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if(partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			ModelElement element = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				if(string.Compare(elementName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if(this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedDomainClass = null;
					if(this.derivedClasses.TryGetValue(elementName, out derivedDomainClass) && derivedDomainClass != null)
					{
						// The cast assumes every descendant's serializer derives from
						// OutPortShapeSerializerBase. If one does not, the cast gives null and the
						// call throws.
						element = (serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as OutPortShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Creates an instance of OutPortShapeBase.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idAttribute = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if(string.IsNullOrEmpty(idAttribute))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idAttribute);
				}
				return new OutPortShape(partition,  new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch(ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			catch(FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			catch(OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			return null;
		}

		/// <summary>
		/// Create a look up table to all non-abstract derived classes of OutPortShape. 
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> allDerived = domainDataDirectory.GetDomainClass(OutPortShapeBase.DomainClassId).AllDescendants;
			if(allDerived != null)
			{
				foreach(DomainClassInfo descendant in allDerived)
				{
					if(!descendant.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if(serializer != null)
						{
							string elementName = serializer.XmlTagName;
							if(!string.IsNullOrEmpty(elementName))
							{
								// Add throws if two concrete descendants share a tag name.
								this.derivedClasses.Add(elementName, descendant);
							}
						}
					}
				}
			}
		}
		#endregion

		#region TryCreateMonikerInstance
		/// <summary>
		/// Create an instance of Moniker. Returns null if an instance could not be created based on
		/// the given xml data.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if(sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if(partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			// It is assumed that the reader is positioned on a non-empty Element
			// node primed to be read.
			Moniker moniker = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				if(string.Compare(elementName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if(this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClass = null;
					if(this.derivedClassMonikers.TryGetValue(elementName, out domainClass) && domainClass != null)
					{
						// A descendant's moniker tag is handed to that descendant's serializer,
						// which must derive from this base.
						moniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as OutPortShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Creates an instance of Moniker.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string idAttribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if(string.IsNullOrEmpty(idAttribute))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid idAttributeGuid = new Guid(idAttribute);
				idAttribute = idAttributeGuid.ToString("D", CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(idAttribute, relDomainClassId, OutPortShapeBase.DomainClassId, partition.Store), partition.Store);
				// The location, line and column are kept so that an unresolved reference can be
				// reported where it occurs.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if(lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch(FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idAttribute);
				return null;
			}
			catch(OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), idAttribute);
				return null;
			}
		}

		/// <summary>
		/// Create a look up table to all non-abstract derived classes of OutPortShape. 
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> allDerived = domainDataDirectory.GetDomainClass(OutPortShapeBase.DomainClassId).AllDescendants;
			if(allDerived != null)
			{
				foreach(DomainClassInfo descendant in allDerived)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if(serializer != null)
					{
						string elementName = serializer.MonikerTagName;
						if(!string.IsNullOrEmpty(elementName))
						{
							// Add throws if two descendants share a moniker tag name.
							this.derivedClassMonikers.Add(elementName, descendant);
						}
					}
				}
			}
		}
		#endregion

		#region WriteMoniker
		/// <summary>
		/// Serializes 'referencedElement' to an xml moniker using 'serializationContext'.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if(writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			if(sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if(relSerializer == null)
			{
				throw new System.ArgumentNullException("relSerializer");
			}

			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);

			// A moniker element holds only the Id attribute of the referenced shape.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		#endregion
	
		#region Write
			/// <summary>
		/// Serializes element to xml using the current writer.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if(serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if(writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			if(rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// The version attribute appears only on a root element, with four components.
			if(rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Write the dslVersion attribute as the first attribute of the element.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The Id is written in "D" form so that loading restores the same Guid and monikers
			// still match it.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			if(rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			if(!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes specific elements of 'element' to Xml using 'writer'. This method is normally
		/// called just after the opening tag has been emitted.
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion

		#region CalculateQualifiedName
		/// <summary>
		/// Computes the qualified name for an element of type OutPortShape.
		/// By default a qualified name is a string of the element id, but additional serializers can override this behavior to return a unique string
		/// constructed using domain properties relevant for a specific domain class, such as UML namespaced addressing scheme.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if(directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			// The cast is unchecked: an element that is not an OutPortShape gives null here and
			// the Id access then throws NullReferenceException. The "D" format gives the same form
			// as the Id attribute that Write emits and as the key that CreateMonikerInstance
			// builds, so a written moniker resolves on reload.
			return (element as OutPortShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		#endregion

		#region GetMonikerQualifier
		/// <summary>
		/// Overridable method to return a string which uniquely qualifies the moniker. Useful to distinguish duplicate monikers referring
		/// to different elements. Returns a string that consolidates a series of identifiers without any extra characters by default.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if(directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			// An empty qualifier means monikers are told apart by Id alone.
			return string.Empty;
		}
		#endregion
	}
	#endregion
}
