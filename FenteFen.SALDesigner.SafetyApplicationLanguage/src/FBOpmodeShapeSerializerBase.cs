namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#pragma warning disable 1591

	#region FBOpmodeShapeSerializerBase 

	[System.CLSCompliant(false)]
	public abstract partial class FBOpmodeShapeSerializerBase : FunctionBlockShapeSerializer
	{
		#region derived classes lookup tables

		/// <summary>
		/// Maps an element tag name to the concrete domain class derived from FBOpmodeShapeBase that
		/// it creates. It is built on demand and cleared by Reset.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Maps a moniker tag name to a descendant domain class. Abstract descendants are included,
		/// since resolving a reference creates nothing.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		#endregion	


		/// <summary>
		/// Constructor.
		/// </summary>
		protected FBOpmodeShapeSerializerBase() : base() 
		{ 
		}

		/// <summary>
		/// <see cref="DomainClassXmlSerializer.Reset"/>
		/// </summary>
		public override void Reset() 
		{
			base.Reset();

			// Both tables are rebuilt on next use, from the serializer directory current at that
			// time.
			derivedClasses = null;
			derivedClassMonikers = null;
		}


		/// <summary>
		/// <see cref="DomainClassXmlSerializer.XmlTagName"/>
		/// </summary>
		public override string XmlTagName
		{
			// The debugger steps over this getter. Saved files are matched against this exact
			// name, so renaming it breaks loading them.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBOpmodeShape"; }
		}

		/// <summary>
		/// <see cref="DomainClassXmlSerializer.MonikerTagName"/>
		/// </summary>
		public override string MonikerTagName
		{
			// References in saved files are matched against this name in TryCreateMonikerInstance.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBOpmodeShapeMoniker"; }
		}

		/// <summary>
		/// <see cref="DomainClassXmlSerializer.MonikerAttributeName"/>
		/// </summary>
		public override string MonikerAttributeName
		{
			// The moniker attribute holds the element Id, the value Write stores under "Id".
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}


		#region FBOpmodeShapeSerializerBase Read() methods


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

			// Attributes are read first, while the reader is still on the start tag.
			// SkipToFirstChild moves the reader away from them.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element or a recorded failure skips all child reading.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				// Extension data is read ahead of the known children.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader); 
					// An element left unread by ReadElements is reported and skipped. Without the
					// skip the loop would stay on the same node.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}

			// Leaves the reader after this element's end, ready for the next sibling.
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


		#region FBOpmodeShapeSerializerBase TryCreateInstance() methods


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
			// Nothing is created after a recorded failure or when the reader is not on an element.
			// Null then means this tag belongs to neither this class nor a registered descendant.
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				System.String localName = reader.LocalName;
				// Own tag is created directly. Other tags are dispatched to the serializer of the
				// matching concrete descendant.
				if (System.String.Compare(localName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						// Built once, on the first foreign tag after construction or Reset.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = null;
					if (derivedClasses.TryGetValue(localName, out domainClass) && (domainClass != null))
					{											
						FBOpmodeShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as FBOpmodeShapeSerializerBase;
						element = serializer.CreateInstance(serializationContext, reader, partition); 
					}
				}
			}
			return element; 
		}


		/// <summary>
		/// Creates an instance of FBOpmodeShape class from the supplied <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">The serialization context used for this serialization operation.</param>
		/// <param name="reader">The reader from which to create the element.</param>
		/// <param name="partition">The <see cref="Microsoft.VisualStudio.Modeling.Partition"/> to which the new element should be added.</param>
		/// <returns>A new instance of <see cref="FBOpmodeShape"/>. If <see cref="SerializationResult.Failed"/> returns <c>true</c> then the <paramref name="serializationContext"/> contains one or more serialization messages.</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{		
				System.Guid elementId;
				// Without an Id the shape is still created with a new Guid, and a MissingId
				// message records the Guid used.
				if (string.IsNullOrEmpty(id))
				{
					elementId = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// Text that does not parse as a Guid throws FormatException, which is reported
					// below as an invalid "Id" value.
					elementId = new System.Guid(id);
				}
				return new FBOpmodeShape(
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
			// Reached only after an invalid-Id message. No shape is created.
			return null;
		}


		/// <summary>
		/// Constructs <c>DomainClassInfo</c> lookup table.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
            // Uses the current culture, the same comparison as the own-tag check in
            // TryCreateInstance.
            this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
            System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> domainDescendants = domainDataDirectory.GetDomainClass(FBOpmodeShapeBase.DomainClassId).AllDescendants;
			if (domainDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in domainDescendants)
				{
					// Only concrete descendants are listed, because CreateInstance must
					// instantiate the class.
					if (!domainClass.ImplementationClass.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							// A serializer with no tag name cannot be matched, so its class is
							// skipped.
							if (!string.IsNullOrEmpty(tagName))
							{
								// Throws ArgumentException if two descendants share a tag name.
								this.derivedClasses.Add(tagName, domainClass); 
							}
						}
					}
				}
			}
		}


		#endregion


		#region FBOpmodeShapeSerializerBase TryCreateMonikerInstance() methods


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
				// The own moniker tag is handled here. Other tags go to the descendant serializer
				// found in derivedClassMonikers.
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
						FBOpmodeShapeSerializerBase serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as FBOpmodeShapeSerializerBase; 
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
			// An absent or empty attribute yields a MissingMoniker message and null. No Guid is
			// made up for a reference.
			if (string.IsNullOrEmpty(attributeValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			
			try
			{
				System.Guid guid = new System.Guid(attributeValue);
				// Rewrites the Id in the "D" layout so it matches what WriteMoniker writes. For
				// example, "0123456789ABCDEF0123456789ABCDEF" becomes
				// "01234567-89ab-cdef-0123-456789abcdef".
				attributeValue = guid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key joins the normalized Id, the relationship id, the FBOpmodeShapeBase class
				// id and the store.
				Microsoft.VisualStudio.Modeling.Moniker moniker = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(attributeValue, relDomainClassId, FBOpmodeShapeBase.DomainClassId, partition.Store), partition.Store); 
				// Keeps the file location and, when the reader supplies it, the line and column of
				// the reference.
				moniker.Location = serializationContext.Location;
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
				// The value reported is the original text, since the normalization above runs only
				// after a successful parse.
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
            System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> domainDescendants = domainDataDirectory.GetDomainClass(FBOpmodeShapeBase.DomainClassId).AllDescendants;
			if (domainDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass in domainDescendants)
				{
					// No abstract check here, so abstract descendants with a serializer are listed
					// too.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// A duplicate moniker tag name throws ArgumentException.
							this.derivedClassMonikers.Add(tagName, domainClass);
						}
					}
				}
			}
		}

		#endregion
	

		#region FBOpmodeShapeSerializerBase Write() methods

	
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
			// The Id in "D" form, the layout CreateMonikerInstance expects after normalizing.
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
				// Namespaces are declared only on a root element with a target namespace. Nested
				// shapes share those of their parent.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// ToString(4) throws ArgumentException if the version has fewer than four
				// components.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Same "D" layout as moniker values, so saved references resolve to this shape.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only for root elements.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Child content is left out after a failure. The end tag below is written regardless,
			// keeping the element closed.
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

			FBOpmodeShape instance = element as FBOpmodeShape;
			// The qualified name is the element Id in "D" form.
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

			// Monikers carry only the Id, so no qualifier is ever added.
			return System.String.Empty; 
		}
	}

	#endregion


	#pragma warning restore 1591
}
