namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#pragma warning disable 1591

	#region FBEdmShapeSerializerBase 

	[System.CLSCompliant(false)]
	public abstract partial class FBEdmShapeSerializerBase : FunctionBlockShapeSerializer
	{
		#region derived classes lookup tables

		/// <summary>
		/// Maps an element tag name to the concrete domain class derived from FBEdmShapeBase that
		/// it creates. It is filled the first time a tag other than this class's own is met, and
		/// cleared by Reset.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Maps a moniker tag name to a descendant domain class. Unlike derivedClasses it also
		/// keeps abstract descendants, because reading a reference never creates an instance.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		#endregion	


		/// <summary>
		/// Constructor.
		/// </summary>
		protected FBEdmShapeSerializerBase() : base() 
		{ 
		}

		/// <summary>
		/// <see cref="DomainClassXmlSerializer.Reset"/>
		/// </summary>
		public override void Reset() 
		{
			base.Reset();

			// Dropping both tables makes the next lookup rebuild them from the serializer
			// directory then in use, instead of reusing tables from an earlier load.
			derivedClasses = null;
			derivedClassMonikers = null;
		}


		/// <summary>
		/// <see cref="DomainClassXmlSerializer.XmlTagName"/>
		/// </summary>
		public override string XmlTagName
		{
			// The debugger steps over this getter. Changing the string breaks loading of files
			// already saved, since TryCreateInstance matches elements by this exact name.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBEdmShape"; }
		}

		/// <summary>
		/// <see cref="DomainClassXmlSerializer.MonikerTagName"/>
		/// </summary>
		public override string MonikerTagName
		{
			// Changing this name stops references in saved files from matching in
			// TryCreateMonikerInstance.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBEdmShapeMoniker"; }
		}

		/// <summary>
		/// <see cref="DomainClassXmlSerializer.MonikerAttributeName"/>
		/// </summary>
		public override string MonikerAttributeName
		{
			// The moniker attribute carries the element Id, the same value Write stores under
			// "Id".
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}


		#region FBEdmShapeSerializerBase Read() methods


		/// <summary>
		/// Reads the supplied <paramref name="element"/> from the supplied <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">The serialization context used for this serialization operation.</param><param name="element">The model element to read.</param><param name="reader">The reader from which to read the element.</param>
	    public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}			
			if (element == null)
			{ 
				throw new System.ArgumentNullException("element"); 
			}
			if (reader == null) 
			{
				throw new System.ArgumentNullException("reader");
			}

			// Attributes are read while the reader still sits on the start tag. SkipToFirstChild
			// moves it off, and after that they can no longer be read.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// A self-closing element has no children, and after a recorded failure no more content
			// is read. Both cases go straight to the final Skip.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				// Extension data comes first, before the known child elements.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader); 
					// ReadElements stops on an element it does not consume. Reporting and skipping
					// that element lets the loop move on instead of looping on the same node.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}

			// Moves the reader past this element, so the caller continues at the next sibling
			// whether or not the children were read.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}


		/// <summary>
		/// Reads the elements from the supplied reader.
		/// </summary>
		/// <param name="serializationContext">The serialization context used for this serialization operation.</param>
		/// <param name="element">The model element to read.</param>
		/// <param name="reader">The reader from which to read the element.</param>
		protected override void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}


		#endregion


		#region FBEdmShapeSerializerBase TryCreateInstance() methods


		/// <summary>
		/// <see cref="DomainClassXmlSerializer.TryCreateInstance"/>
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{ 
				throw new System.ArgumentNullException("reader"); 
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			Microsoft.VisualStudio.Modeling.ModelElement element = null;
			// Nothing is read after a recorded failure or off an element node. A null result also
			// covers a tag that matches neither this class nor a registered descendant.
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				System.String localName = reader.LocalName;
				// This class's own tag is created here. Any other tag is looked up among the
				// concrete descendants and created by that descendant's serializer.
				if (System.String.Compare(localName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						// The table is built at most once between calls to Reset.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = null;
					if (derivedClasses.TryGetValue(localName, out domainClass) && (domainClass != null))
					{											
						FBEdmShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as FBEdmShapeSerializerBase;
						element = serializer.CreateInstance(serializationContext, reader, partition); 
					}
				}
			}
			return element; 
		}


		/// <summary>
		/// Creates an instance of FBEdmShape class from the supplied <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">The serialization context used for this serialization operation.</param>
		/// <param name="reader">The reader from which to create the element.</param>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> to which the new element should be added.</param>
		/// <returns>A new instance of <see cref="FBEdmShape"/>. If <see cref="SerializationResult.Failed"/> returns <c>true</c> then the <paramref name="serializationContext"/> contains one or more serialization messages.</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{		
				System.Guid elementId;
				// A missing or empty Id is not fatal. The shape still loads with a fresh Guid, and
				// the message records the value chosen.
				if (string.IsNullOrEmpty(id))
				{
					elementId = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// A text that is not a valid Guid throws FormatException. That is reported
					// against "Id" below, and no shape is created.
					elementId = new System.Guid(id);
				}
				return new FBEdmShape(
					partition,
					new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, elementId));
			}
			catch(System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch(System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch(System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			// Reached only after one of the messages above. The reader is left where it was.
			return null;
		}


		/// <summary>
		/// Constructs <c>DomainClassInfo</c> lookup table.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
            // Tag lookups use the current culture, the same comparison TryCreateInstance uses for
            // its own tag.
            this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
            System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> domainDescendants = domainDataDirectory.GetDomainClass(FBEdmShapeBase.DomainClassId).AllDescendants;
			if (domainDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in domainDescendants)
				{
					// Abstract descendants are left out because CreateInstance has to build a
					// concrete shape.
					if (!domainClass.ImplementationClass.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							// A descendant whose serializer gives no tag name cannot be matched
							// and is not added.
							if (!string.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws ArgumentException if two descendants
								// report the same tag name.
								this.derivedClasses.Add(tagName, domainClass); 
							}
						}
					}
				}
			}
		}


		#endregion


		#region FBEdmShapeSerializerBase TryCreateMonikerInstance() methods


		/// <summary>
		/// <see cref="DomainClassXmlSerializer.TryCreateMonikerInstance"/>
		/// </summary>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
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
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}

			Microsoft.VisualStudio.Modeling.Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				System.String localName = reader.LocalName;
				// Same dispatch as TryCreateInstance: the own moniker tag is handled here, and any
				// other tag goes to the matching descendant's serializer.
				if (System.String.Compare(localName, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out domainClass) && (domainClass != null))
					{	
						FBEdmShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as FBEdmShapeSerializerBase; 
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition); 
					}
				}
			}
			return moniker; 
		}


		/// <summary>
		/// Constructs the moniker from the supplied <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">The serialization context used for this serialization operation.</param>
		/// <param name="reader">The reader from which to construct the moniker.</param>
		/// <param name="sourceRolePlayer">The source of the <see cref="Microsoft.VisualStudio.Modeling.DomainRelationshipInfo">DomainRelationship</see> that references the specified moniker.</param>
		/// <param name="relDomainClassId">The <see cref="System.Guid"/> of the <see cref="Microsoft.VisualStudio.Modeling.DomainRelationshipInfo">DomainRelationship</see> that references the specified moniker.</param>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> containing <paramref name="sourceRolePlayer"/>.</param>
		/// <returns>A <see cref="Microsoft.VisualStudio.Modeling.Moniker"/> instance if successful. If <see cref="SerializationResult.Failed">SerializationResult.Failed</see> is <c>true</c> then the <paramref name="serializationContext"/> will contain one or more serialization messages that describe the error.</returns>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing or empty attribute gives a MissingMoniker message and null. Unlike
			// CreateInstance, no Guid is invented, because a reference without an Id has nothing
			// to point to.
			if (string.IsNullOrEmpty(attributeValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			
			try
			{
				System.Guid guid = new System.Guid(attributeValue);
				// Normalizes to the hyphenated "D" layout so the key equals the value WriteMoniker
				// writes. For example, "{01234567-89AB-CDEF-0123-456789ABCDEF}" becomes
				// "01234567-89ab-cdef-0123-456789abcdef".
				attributeValue = guid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the normalized Id, the referring relationship, the
				// FBEdmShapeBase class id and the store.
				Microsoft.VisualStudio.Modeling.Moniker moniker = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(attributeValue, relDomainClassId, FBEdmShapeBase.DomainClassId, partition.Store), partition.Store); 
				// Location, line and column tie the reference to its place in the file.
				moniker.Location = serializationContext.Location;
				// Readers without line information leave Line and Column unset.
				System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker; 
			}
			catch(System.FormatException)
			{
				// The message shows the text as read, because the reassignment above runs only
				// after parsing succeeds.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), attributeValue);
				return null; 
			}	
			catch(System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), attributeValue);
				return null;
			}
		}


		/// <summary>
		/// Constructs <c>DomainClassInfo</c> lookup table.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
            this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
            System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> domainDescendants = domainDataDirectory.GetDomainClass(FBEdmShapeBase.DomainClassId).AllDescendants;
			if (domainDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in domainDescendants)
				{
					// Every descendant with a serializer is included, abstract or not.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Duplicate moniker tag names throw ArgumentException here.
							this.derivedClassMonikers.Add(tagName, domainClass);
						}
					}
				}
			}
		}

		#endregion
	

		#region FBEdmShapeSerializerBase Write() methods

	
		/// <summary>
		/// <see cref="DomainRelationshipXmlSerializer.WriteMoniker"/>
		/// </summary>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{ 
				throw new System.ArgumentNullException("element"); 
			}
			if (writer == null) 
			{
				throw new System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new System.ArgumentNullException("relSerializer");
			}
			// The moniker value is the element Id in "D" form, the layout CreateMonikerInstance
			// normalizes to on read.
			string monikerValue = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}


		/// <summary>
		/// <see cref="DomainClassXmlSerializer.Write"/>
		/// </summary>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{ 
				throw new System.ArgumentNullException("element"); 
			}
			if (writer == null) 
			{
				throw new System.ArgumentNullException("writer");
			}
			// If the element is a root element, we will write out the required namespaces...
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Only a root element with a target namespace declares the domain model
				// namespaces. Nested shapes use those of the enclosing element.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) throws ArgumentException when the version has fewer than
				// four parts, e.g. 1.0 rather than 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Written in the same "D" layout as monikers, so references written elsewhere resolve
			// to this shape on load.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extension data is written only for root elements.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// After a failure the child content is left out, but the end tag below is still
			// written so the element stays closed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Writes element's properties and relationships to the supplied <paramref name="writer"/>.
		/// </summary>
		/// <param name="serializationContext">The serialization context used for this serialization operation.</param>
		/// <param name="element">The model element to write.</param>
		/// <param name="writer">The writer to which to write the element.</param>
		protected override void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}


		#endregion


		/// <summary>
		/// Calculates the qualified name to use as the moniker value for the specified element. 
		/// </summary>
		/// <param name="directory">The <see cref="Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/> containing available serializers.</param>
		/// <param name="element">The element to retrieve the qualified name from.</param>
		/// <returns>A string that contains the qualified name of the specified element.</returns>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{ 
				throw new System.ArgumentNullException("element"); 
			}

			FBEdmShape instance = element as FBEdmShape;
			// The qualified name is just the element Id in "D" form.
			return ((Microsoft.VisualStudio.Modeling.ModelElement)instance).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// Returns the monikerqualifier for the specified element. 
		/// </summary>
		/// <param name="directory">The <see cref="Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/> containing available serializers.</param>
		/// <param name="element">The element to retrieve the moniker qualifier from.</param>
		/// <returns>A string that contains the moniker qualifier of the specified element.</returns>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{ 
				throw new System.ArgumentNullException("element"); 
			}

			// Moniker values are bare Ids, so the qualifier is always empty.
			return System.String.Empty; 
		}
	}

	#endregion


	#region FBEdmShapeSerializer 
	
	/// <summary>
	/// XML serializer for <see cref="FBEdmShape">FBEdmShape</see> domain class.
	/// </summary>
	[System.CLSCompliant(false)]
	public partial class FBEdmShapeSerializer : FBEdmShapeSerializerBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public FBEdmShapeSerializer() : base() 
		{ 
		}
	}
	
	#endregion

	#pragma warning restore 1591
}
