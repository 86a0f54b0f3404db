#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBDivShapeSerializerBase
	/// <summary>
	/// DomainDataSerializer for DomainClass FBDivShape.
	/// </summary>
	public abstract class FBDivShapeSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShapeSerializer
	{
		#region Caches
		/// <summary>
		/// Lookup tables from a descendant's XML tag name to its class. They stay null until the
		/// first tag that is not this class's own, and are cleared by Reset. The CurrentCulture
		/// comparer matches the comparison used in TryCreateInstance.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		#endregion

	
	
		#region Constructor: FBDivShapeSerializerBase()
		/// <summary>
		/// FBDivShapeSerializerBase Constructor.
		/// </summary>
		protected FBDivShapeSerializerBase()
			: base()
		{
		}
		#endregion
		#region Reset Method
		/// <summary>
		/// Reset this serializer to it's initial state.
		/// </summary>
		public override void Reset()
		{
			// After the caches are cleared, the next unmatched tag rebuilds them from the domain
			// data directory current at that time.
			base.Reset();
			/// reset the descendant cache
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region XmlTagName Property
		/// <summary>
		/// get the XML Tag name for this XML Serializer.
		/// </summary>
		public override string XmlTagName
		{
			// Files are matched against this tag exactly. Renaming it stops TryCreateInstance from
			// recognizing shapes saved under the old tag.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "fBDivShape"; }
		}
		#endregion
		#region MonikerTagName Property
		/// <summary>
		/// get the XML tag name for this serializer's type Moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "fBDivShapeMoniker"; }
		}
		#endregion
		#region MonikerAttributeName Property
		/// <summary>
		/// get the attribute tag name to the unique Id of the serialized object.
		/// </summary>
		public override string MonikerAttributeName
		{
			// CreateInstance and Write use the literal "Id" rather than this property, so changing
			// it here alone splits moniker and element attributes.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion

		#region Read Method
		/// <summary>
		/// Reads an instance of FBDivShape and all its contained and dependent elements.
		/// </summary>
		/// <param name="serializationContext">A surrogate object that holds information about the object to be deserialized.</param>
		/// <param name="element">The deserialized object.</param>
		/// <param name="reader">The reader object passed to this serializer.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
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
			// Attributes are read while the reader is still on the start tag. Moving to the
			// children first would lose them.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <fBDivShape Id="…"/> has no children, so the child loop is
			// skipped. The Skip at the end still moves past the element. A failure while reading
			// attributes also skips the children.
			if ((false == serializationContext.Result.Failed) && (!reader.IsEmptyElement))
			{
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				// Extension data is read before any domain child, so it is expected first among
				// the children.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while ((false == serializationContext.Result.Failed) && (false == reader.EOF) && (global::System.Xml.XmlNodeType.Element == reader.NodeType))
				{
					this.ReadElements(serializationContext, element, reader);
					// If ReadElements left the reader on an element, nothing claimed it. Reporting
					// and skipping it here makes the loop advance, so it cannot spin on the same
					// node.
					if ((false == serializationContext.Result.Failed) && (false == reader.EOF) && (global::System.Xml.XmlNodeType.Element == reader.NodeType))
					{

						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			// Runs on every path, including failure, so the caller is left after this element and
			// can continue with the next sibling.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader); 
		}
		#endregion
		#region ReadElements Method
		/// <summary>
		/// Deserializes child elements held by this element.
		/// </summary>
		/// <param name="serializationContext">A surrogate object containing information about the object to be deserialized.</param>
		/// <param name="element">The element being deserialized into.</param>
		/// <param name="reader">The reader that is positioned at the beginning of a child element.</param>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// FBDivShape adds no child elements of its own. All children come from the base shape
			// serializer.
			base.ReadElements(serializationContext, element, reader); 
		}
		#endregion
		#region TryCreateInstance Method
		/// <summary>
		/// Create an instance of FBDivShape without reading its properties. 
		/// This method should recognize if the serializer is polymorphic, and if so, create the correct specific
		/// type of instance.
		/// Internal use only, should not be called outside of the framework.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to use</param>
		/// <param name="partition">Partition to use</param>
		/// <returns>instance of FBDivShape, or null if no instance should be read</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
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
			global::Microsoft.VisualStudio.Modeling.ModelElement instance = null;
			// Nothing is created once the context has failed, or when the reader is not on an
			// element.
			if ((!serializationContext.Result.Failed) && (false == reader.EOF) && (global::System.Xml.XmlNodeType.Element == reader.NodeType))
			{
				string readerName = reader.LocalName;
				// CurrentCulture comparison is case-sensitive, so a tag spelled "FBDivShape" does
				// not match and falls through to the descendant lookup.
				if(0 == string.Compare(readerName, this.XmlTagName, global::System.StringComparison.CurrentCulture))
				{
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// the derived classes cache may not be constructed yet.
					// there is no way to hook into a callback to construct this
					// cache when the store is fully loaded, so we must lazy-load
					// this cache on demand.
					if(null == derivedClasses)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// A tag that is neither this class's nor a known descendant's leaves the
					// result null, which tells the caller this element is not an FBDivShape.
					if (derivedClasses.TryGetValue(readerName, out derivedClassInfo) &&
						null != derivedClassInfo)
					{
						// Every registered descendant serializer must derive from
						// FBDivShapeSerializerBase. Otherwise the cast yields null and the next
						// call throws NullReferenceException.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShapeSerializerBase;
						instance = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}
		#endregion
		#region CreateInstance Method
		/// <summary>
		/// Create an instance of FBDivShape without reading it's properties.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to use</param>
		/// <param name="partition">Partition to use</param>
		/// <returns>instance of FBDivShape</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				global::System.Guid elementId;
				if (string.IsNullOrEmpty(id))
				{
					// A missing or empty Id still yields an element, with a fresh Guid and a
					// warning. That identity differs on every load until the file is saved again,
					// since Write always writes element.Id.
					elementId = global::System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// Malformed text throws FormatException and out-of-range parts throw
					// OverflowException. Both are reported below, and the method then returns
					// null, so no element is created.
					elementId = new global::System.Guid(id);
				}
				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShape(partition,
					new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, (global::System.Guid)elementId)
				);
			}
			catch(global::System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), id);
			}
			catch(global::System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), id);
			}
			catch(global::System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), id);
			}
			return null;
		}
		#endregion
		#region Serializer Cache Helpers
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			// This local hides the field of the same name. Only this.derivedClasses is the cache
			// being filled.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(FBDivShape.DomainClassId).AllDescendants;
			if (null != derivedClasses)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedClasses)
				{
					// Abstract classes cannot be instantiated, so their tags never map to a
					// creatable shape.
					if (!domainClassInfo.ImplementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer domainClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						if (null != domainClassSerializer)
						{
							string tagName = domainClassSerializer.XmlTagName;
							if (false == string.IsNullOrEmpty(tagName))
							{
								// Tag names must be unique across descendants. A duplicate makes
								// Dictionary.Add throw ArgumentException.
								this.derivedClasses.Add(tagName, domainClassInfo);
							}
						}
					}
				}
			}
		}
		#endregion

		#region TryCreateMonikerInstance Method
		/// <summary>
		/// Create an instance of FBDivShapeMoniker without reading it's properties.
		/// This method should recognize if the serializer is polymorphic, and if so, create the correct specific
		/// type of instance.
		/// Internal use only, should not be called outside of the framework.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to use</param>
		/// <param name="sourceRolePlayer">RolePlayer that contains the DomainRelationshipInfo</param>
		/// <param name="relDomainClassId">The relDomainClassId this Moniker relates to.</param>
		/// <param name="partition">Partition to use</param>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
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
			global::Microsoft.VisualStudio.Modeling.Moniker instance = null;
			if ((!serializationContext.Result.Failed) && (false == reader.EOF) && (global::System.Xml.XmlNodeType.Element == reader.NodeType))
			{
				string readerName = reader.LocalName;
				if (0 == string.Compare(readerName, this.MonikerTagName, global::System.StringComparison.CurrentCulture))
				{
					instance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// the derived classes cache may not be constructed yet.
					// there is no way to hook into a callback to construct this
					// cache when the store is fully loaded, so we must lazy-load
					// this cache on demand.
					if (null == derivedClassMonikers)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// An unknown moniker tag leaves the result null.
					if (derivedClassMonikers.TryGetValue(readerName, out derivedClassInfo) &&
						null != derivedClassInfo)
					{
						// a type has been found for the current xml tag.
						// run the serializer for that type to read/create the Moniker instance.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShapeSerializerBase;
						instance = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return instance;
		}
		#endregion
		#region CreateMonikerInstance Method
		/// <summary>
		/// Create an instance of FBDivShapeMoniker without reading it's properties.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to use</param>
		/// <param name="sourceRolePlayer">RolePlayer that contains the DomainRelationshipInfo</param>
		/// <param name="relDomainClassId">The relDomainClassId this Moniker relates to.</param>
		/// <param name="partition">Partition to use</param>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string monikerAttributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A null or empty Id is reported as a missing moniker, and no moniker is built.
			if (string.IsNullOrEmpty(monikerAttributeValue)) 
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				global::System.Guid elementId = new global::System.Guid(monikerAttributeValue);
				// Reduces the Id to the same "D" form that CalculateQualifiedName writes. Braced,
				// upper-case or unhyphenated spellings of one Guid then give the same 36-character
				// lower-case hyphenated key and resolve to the same element.
				monikerAttributeValue = elementId.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the normalized Id, the relationship and FBDivShape's class, so
				// the same Id under another relationship forms a different key.
				global::Microsoft.VisualStudio.Modeling.Moniker instance = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(monikerAttributeValue, relDomainClassId, FBDivShape.DomainClassId, partition.Store), partition.Store);
				instance.Location = serializationContext.Location;
				// The file position is kept only when the reader supplies line information.
				// Otherwise Line and Column stay unset.
				global::System.Xml.IXmlLineInfo iXmlLineInfo = (reader as global::System.Xml.IXmlLineInfo);
				if (iXmlLineInfo != null)
				{
					instance.Line = iXmlLineInfo.LineNumber;
					instance.Column = iXmlLineInfo.LinePosition;
				}
				return instance; 
			}
			catch (global::System.FormatException)
			{
				// The value reported is still the raw attribute text, because the reassignment to
				// the normalized form only happens after a successful parse.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerAttributeValue);
				return null;
			}
			catch (global::System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerAttributeValue);
				return null;
			}
		}
		#endregion
		#region Serializer Cache Helpers
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(FBDivShape.DomainClassId).AllDescendants;
			if (null != derivedClasses)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedClasses)
				{
					// Unlike the instance table, abstract descendants are kept here. Resolving a
					// moniker builds only a Moniker, never an instance of the class.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer domainClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (null != domainClassSerializer)
					{
						string tagName = domainClassSerializer.MonikerTagName;
						if (false == string.IsNullOrEmpty(tagName))
						{
							// A moniker tag shared by two descendants makes Add throw
							// ArgumentException.
							this.derivedClassMonikers.Add(tagName, domainClassInfo);
						}
					}
				} 
			}
		}
		#endregion

		#region WriteMoniker Method
		/// <summary>
		/// Serializes a monikerized instance of FBDivShape to XML.
		/// </summary>
		/// <param name="serializationContext">A surrogate object that holds information about the object to be serialized.</param>
		/// <param name="element">The object to write to the XML file.</param>
		/// <param name="writer">The writer object to use for serialization output.</param>
		/// <param name="sourceRolePlayer">Source ModelElement for this relationship</param>
		/// <param name="relSerializer">Relationship serializer</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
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
			// The moniker value is the element's Guid in "D" form. It must keep the form
			// CreateMonikerInstance normalizes to, or written references will not match on load.
			string monikerAttributeValue = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerAttributeValue);
			writer.WriteEndElement(); 
		}
		#endregion
		#region Write Method
		/// <summary>
		/// Serializes an instance of FBDivShape and all its contained and dependent elements to XML.
		/// </summary>
		/// <param name="serializationContext">A surrogate object that holds information about the object to be serialized.</param>
		/// <param name="element">The object to write to the XML file.</param>
		/// <param name="writer">The writer object to use for serialization output.</param>
		/// <param name="rootElementSettings">The settings that configure the output of the root element.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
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
			if (rootElementSettings != null && false == string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Only a root element gets a target namespace and the domain model namespace
				// declarations. Nested shapes are written without them.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written in "D" form, which CreateInstance parses back and
			// CreateMonikerInstance normalizes to.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are given. Read, however, calls
			// ReadExtensions for every non-empty element.
			if (rootElementSettings != null && false == serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Child elements are skipped once the context has failed.
			if (false == serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// Written even after a failure, so the writer's element nesting stays balanced.
			writer.WriteEndElement(); 
		}
		#endregion
		#region WriteElements Method
		/// <summary>
		/// Serializes child elements held by this element.
		/// </summary>
		/// <param name="serializationContext">A surrogate object that holds information about the object to be serialized.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">The writer object to use for serialization output.</param>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer); 
		}
		#endregion
		#region CalculateQualifiedName Method
		/// <summary>
		/// Calculates the qualified name for FBDivShape.
		/// </summary>
		/// <param name="directory">Serializer directory</param>
		/// <param name="element">ModelElement to serialize</param>
		/// <returns>Qualified name string</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			// The element must be an FBDivShape or a descendant. Otherwise instance is null and
			// reading Id throws NullReferenceException.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShape instance = (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShape);
			return instance.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}
		#endregion
		#region GetMonikerQualifier Method
		/// <summary>
		/// Gets a prefix that can be used to navigate the tree to an element unique within its parent.
		/// </summary>
		/// <param name="directory">Serializer directory</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <returns>Moniker qualifier string</returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			// element unique within its parent.
			// no qualifier needed
			return global::System.String.Empty;
		}
		#endregion

	}
	#endregion
	#region FBDivShapeSerializer
	/// <summary>
	/// DomainDataSerializer for DomainClass FBDivShape.
	/// </summary>
	public class FBDivShapeSerializer : FBDivShapeSerializerBase
	{
		#region Constructor: FBDivShapeSerializer()
		/// <summary>
		/// FBDivShapeSerializer Constructor.
		/// </summary>
		public FBDivShapeSerializer()
			: base()
		{
		}
		#endregion
	}
	#endregion
	#region FBLimitShapeSerializerBase
	/// <summary>
	/// DomainDataSerializer for DomainClass FBLimitShape.
	/// </summary>
	public abstract class FBLimitShapeSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShapeSerializer
	{
		#region Caches
		/// <summary>
		/// Lookup tables from a descendant's XML tag name to its class. They stay null until the
		/// first tag that is not this class's own, and are cleared by Reset. The CurrentCulture
		/// comparer matches the comparison used in TryCreateInstance.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		#endregion

	
	
		#region Constructor: FBLimitShapeSerializerBase()
		/// <summary>
		/// FBLimitShapeSerializerBase Constructor.
		/// </summary>
		protected FBLimitShapeSerializerBase()
			: base()
		{
		}
		#endregion
		#region Reset Method
		/// <summary>
		/// Reset this serializer to it's initial state.
		/// </summary>
		public override void Reset()
		{
			// After the caches are cleared, the next unmatched tag rebuilds them from the domain
			// data directory current at that time.
			base.Reset();
			/// reset the descendant cache
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region XmlTagName Property
		/// <summary>
		/// get the XML Tag name for this XML Serializer.
		/// </summary>
		public override string XmlTagName
		{
			// Files are matched against this tag exactly. Renaming it stops TryCreateInstance from
			// recognizing shapes saved under the old tag.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "fBLimitShape"; }
		}
		#endregion
		#region MonikerTagName Property
		/// <summary>
		/// get the XML tag name for this serializer's type Moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "fBLimitShapeMoniker"; }
		}
		#endregion
		#region MonikerAttributeName Property
		/// <summary>
		/// get the attribute tag name to the unique Id of the serialized object.
		/// </summary>
		public override string MonikerAttributeName
		{
			// CreateInstance and Write use the literal "Id" rather than this property, so changing
			// it here alone splits moniker and element attributes.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion

		#region Read Method
		/// <summary>
		/// Reads an instance of FBLimitShape and all its contained and dependent elements.
		/// </summary>
		/// <param name="serializationContext">A surrogate object that holds information about the object to be deserialized.</param>
		/// <param name="element">The deserialized object.</param>
		/// <param name="reader">The reader object passed to this serializer.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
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
			// Attributes are read while the reader is still on the start tag. Moving to the
			// children first would lose them.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty <fBLimitShape/> element has no children, so the child loop is skipped. The
			// Skip at the end still moves past the element. A failure while reading attributes
			// also skips the children.
			if ((false == serializationContext.Result.Failed) && (!reader.IsEmptyElement))
			{
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				// Extension data is read before any domain child, so it is expected first among
				// the children.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while ((false == serializationContext.Result.Failed) && (false == reader.EOF) && (global::System.Xml.XmlNodeType.Element == reader.NodeType))
				{
					this.ReadElements(serializationContext, element, reader);
					// If ReadElements left the reader on an element, nothing claimed it. Reporting
					// and skipping it makes the loop advance instead of spinning on the same node.
					if ((false == serializationContext.Result.Failed) && (false == reader.EOF) && (global::System.Xml.XmlNodeType.Element == reader.NodeType))
					{

						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			// Runs on every path, including failure, so the caller is left after this element and
			// can continue with the next sibling.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader); 
		}
		#endregion
		#region ReadElements Method
		/// <summary>
		/// Deserializes child elements held by this element.
		/// </summary>
		/// <param name="serializationContext">A surrogate object containing information about the object to be deserialized.</param>
		/// <param name="element">The element being deserialized into.</param>
		/// <param name="reader">The reader that is positioned at the beginning of a child element.</param>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// FBLimitShape adds no child elements of its own. All children come from the base
			// shape serializer.
			base.ReadElements(serializationContext, element, reader); 
		}
		#endregion
		#region TryCreateInstance Method
		/// <summary>
		/// Create an instance of FBLimitShape without reading its properties. 
		/// This method should recognize if the serializer is polymorphic, and if so, create the correct specific
		/// type of instance.
		/// Internal use only, should not be called outside of the framework.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to use</param>
		/// <param name="partition">Partition to use</param>
		/// <returns>instance of FBLimitShape, or null if no instance should be read</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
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
			global::Microsoft.VisualStudio.Modeling.ModelElement instance = null;
			// Nothing is created once the context has failed, or when the reader is not on an
			// element.
			if ((!serializationContext.Result.Failed) && (false == reader.EOF) && (global::System.Xml.XmlNodeType.Element == reader.NodeType))
			{
				string readerName = reader.LocalName;
				// CurrentCulture comparison is case-sensitive, so a differently cased tag falls
				// through to the descendant lookup.
				if(0 == string.Compare(readerName, this.XmlTagName, global::System.StringComparison.CurrentCulture))
				{
					instance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// the derived classes cache may not be constructed yet.
					// there is no way to hook into a callback to construct this
					// cache when the store is fully loaded, so we must lazy-load
					// this cache on demand.
					if(null == derivedClasses)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// A tag that is neither this class's nor a known descendant's leaves the
					// result null, which tells the caller this element is not an FBLimitShape.
					if (derivedClasses.TryGetValue(readerName, out derivedClassInfo) &&
						null != derivedClassInfo)
					{
						// Every registered descendant serializer must derive from
						// FBLimitShapeSerializerBase. Otherwise the cast yields null and the next
						// call throws NullReferenceException.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShapeSerializerBase;
						instance = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return instance;
		}
		#endregion
		#region CreateInstance Method
		/// <summary>
		/// Create an instance of FBLimitShape without reading it's properties.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to use</param>
		/// <param name="partition">Partition to use</param>
		/// <returns>instance of FBLimitShape</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				global::System.Guid elementId;
				if (string.IsNullOrEmpty(id))
				{
					// A missing or empty Id still yields an element, with a fresh Guid and a
					// warning. That identity changes on every load until the file is saved again.
					elementId = global::System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// Malformed text throws FormatException or OverflowException. Both are
					// reported below, and null is returned, so no element is created.
					elementId = new global::System.Guid(id);
				}
				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShape(partition,
					new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, (global::System.Guid)elementId)
				);
			}
			catch(global::System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), id);
			}
			catch(global::System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), id);
			}
			catch(global::System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), id);
			}
			return null;
		}
		#endregion
		#region Serializer Cache Helpers
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			// This local hides the field of the same name. Only this.derivedClasses is the cache
			// being filled.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(FBLimitShape.DomainClassId).AllDescendants;
			if (null != derivedClasses)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedClasses)
				{
					// Abstract classes cannot be instantiated, so their tags never map to a
					// creatable shape.
					if (!domainClassInfo.ImplementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer domainClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						if (null != domainClassSerializer)
						{
							string tagName = domainClassSerializer.XmlTagName;
							if (false == string.IsNullOrEmpty(tagName))
							{
								// Tag names must be unique across descendants. A duplicate makes
								// Dictionary.Add throw ArgumentException.
								this.derivedClasses.Add(tagName, domainClassInfo);
							}
						}
					}
				}
			}
		}
		#endregion

		#region TryCreateMonikerInstance Method
		/// <summary>
		/// Create an instance of FBLimitShapeMoniker without reading it's properties.
		/// This method should recognize if the serializer is polymorphic, and if so, create the correct specific
		/// type of instance.
		/// Internal use only, should not be called outside of the framework.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to use</param>
		/// <param name="sourceRolePlayer">RolePlayer that contains the DomainRelationshipInfo</param>
		/// <param name="relDomainClassId">The relDomainClassId this Moniker relates to.</param>
		/// <param name="partition">Partition to use</param>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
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
			global::Microsoft.VisualStudio.Modeling.Moniker instance = null;
			if ((!serializationContext.Result.Failed) && (false == reader.EOF) && (global::System.Xml.XmlNodeType.Element == reader.NodeType))
			{
				string readerName = reader.LocalName;
				if (0 == string.Compare(readerName, this.MonikerTagName, global::System.StringComparison.CurrentCulture))
				{
					instance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// the derived classes cache may not be constructed yet.
					// there is no way to hook into a callback to construct this
					// cache when the store is fully loaded, so we must lazy-load
					// this cache on demand.
					if (null == derivedClassMonikers)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// An unknown moniker tag leaves the result null.
					if (derivedClassMonikers.TryGetValue(readerName, out derivedClassInfo) &&
						null != derivedClassInfo)
					{
						// a type has been found for the current xml tag.
						// run the serializer for that type to read/create the Moniker instance.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShapeSerializerBase;
						instance = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return instance;
		}
		#endregion
		#region CreateMonikerInstance Method
		/// <summary>
		/// Create an instance of FBLimitShapeMoniker without reading it's properties.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to use</param>
		/// <param name="sourceRolePlayer">RolePlayer that contains the DomainRelationshipInfo</param>
		/// <param name="relDomainClassId">The relDomainClassId this Moniker relates to.</param>
		/// <param name="partition">Partition to use</param>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string monikerAttributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A null or empty Id is reported as a missing moniker, and no moniker is built.
			if (string.IsNullOrEmpty(monikerAttributeValue)) 
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				global::System.Guid elementId = new global::System.Guid(monikerAttributeValue);
				// Reduces the Id to the same "D" form that CalculateQualifiedName writes. Other
				// spellings of one Guid then give the same 36-character lower-case key.
				monikerAttributeValue = elementId.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the normalized Id, the relationship and FBLimitShape's class,
				// so the same Id under another relationship forms a different key.
				global::Microsoft.VisualStudio.Modeling.Moniker instance = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(monikerAttributeValue, relDomainClassId, FBLimitShape.DomainClassId, partition.Store), partition.Store);
				instance.Location = serializationContext.Location;
				// The file position is kept only when the reader supplies line information.
				// Otherwise Line and Column stay unset.
				global::System.Xml.IXmlLineInfo iXmlLineInfo = (reader as global::System.Xml.IXmlLineInfo);
				if (iXmlLineInfo != null)
				{
					instance.Line = iXmlLineInfo.LineNumber;
					instance.Column = iXmlLineInfo.LinePosition;
				}
				return instance; 
			}
			catch (global::System.FormatException)
			{
				// The value reported is still the raw attribute text, because normalization only
				// happens after a successful parse.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerAttributeValue);
				return null;
			}
			catch (global::System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), monikerAttributeValue);
				return null;
			}
		}
		#endregion
		#region Serializer Cache Helpers
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = domainDataDirectory.GetDomainClass(FBLimitShape.DomainClassId).AllDescendants;
			if (null != derivedClasses)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedClasses)
				{
					// Unlike the instance table, abstract descendants are kept here. Resolving a
					// moniker builds only a Moniker, never an instance of the class.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer domainClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (null != domainClassSerializer)
					{
						string tagName = domainClassSerializer.MonikerTagName;
						if (false == string.IsNullOrEmpty(tagName))
						{
							// A moniker tag shared by two descendants makes Add throw
							// ArgumentException.
							this.derivedClassMonikers.Add(tagName, domainClassInfo);
						}
					}
				} 
			}
		}
		#endregion

		#region WriteMoniker Method
		/// <summary>
		/// Serializes a monikerized instance of FBLimitShape to XML.
		/// </summary>
		/// <param name="serializationContext">A surrogate object that holds information about the object to be serialized.</param>
		/// <param name="element">The object to write to the XML file.</param>
		/// <param name="writer">The writer object to use for serialization output.</param>
		/// <param name="sourceRolePlayer">Source ModelElement for this relationship</param>
		/// <param name="relSerializer">Relationship serializer</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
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
			// The moniker value is the element's Guid in "D" form. It must keep the form
			// CreateMonikerInstance normalizes to, or written references will not match on load.
			string monikerAttributeValue = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerAttributeValue);
			writer.WriteEndElement(); 
		}
		#endregion
		#region Write Method
		/// <summary>
		/// Serializes an instance of FBLimitShape and all its contained and dependent elements to XML.
		/// </summary>
		/// <param name="serializationContext">A surrogate object that holds information about the object to be serialized.</param>
		/// <param name="element">The object to write to the XML file.</param>
		/// <param name="writer">The writer object to use for serialization output.</param>
		/// <param name="rootElementSettings">The settings that configure the output of the root element.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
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
			if (rootElementSettings != null && false == string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Only a root element gets a target namespace and the domain model namespace
				// declarations. Nested shapes are written without them.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) throws ArgumentException unless all four components are set.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written in "D" form, which CreateInstance parses back and
			// CreateMonikerInstance normalizes to.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are given. Read, however, calls
			// ReadExtensions for every non-empty element.
			if (rootElementSettings != null && false == serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Child elements are skipped once the context has failed.
			if (false == serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// Written even after a failure, so the writer's element nesting stays balanced.
			writer.WriteEndElement(); 
		}
		#endregion
		#region WriteElements Method
		/// <summary>
		/// Serializes child elements held by this element.
		/// </summary>
		/// <param name="serializationContext">A surrogate object that holds information about the object to be serialized.</param>
		/// <param name="element">The element being serialized.</param>
		/// <param name="writer">The writer object to use for serialization output.</param>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer); 
		}
		#endregion
		#region CalculateQualifiedName Method
		/// <summary>
		/// Calculates the qualified name for FBLimitShape.
		/// </summary>
		/// <param name="directory">Serializer directory</param>
		/// <param name="element">ModelElement to serialize</param>
		/// <returns>Qualified name string</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			// The element must be an FBLimitShape or a descendant. Otherwise instance is null and
			// reading Id throws NullReferenceException.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShape instance = (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShape);
			return instance.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}
		#endregion
		#region GetMonikerQualifier Method
		/// <summary>
		/// Gets a prefix that can be used to navigate the tree to an element unique within its parent.
		/// </summary>
		/// <param name="directory">Serializer directory</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <returns>Moniker qualifier string</returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			// element unique within its parent.
			// no qualifier needed
			return global::System.String.Empty;
		}
		#endregion

	}
	#endregion
}

#pragma warning restore 1591
