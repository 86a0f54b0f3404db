namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBLoadSensingShape class
	
	/// <summary>
	/// Base XML serializer for the <see cref="FBLoadSensingShape"/> domain class.
	/// </summary>
	public abstract class FBLoadSensingShapeSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShapeSerializer
	{
		/// <summary>
		/// Lookup table of derived domain classes, keyed by XML tag name.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table of derived domain classes, keyed by moniker tag name.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Initializes a new instance of the <see cref="FBLoadSensingShapeSerializerBase"/> class.
		/// </summary>
		protected FBLoadSensingShapeSerializerBase()
			: base()
		{
		}
		
		#region Serializer reset method
		/// <summary>
		/// Resets the serializer.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both caches makes the next lookup rebuild them from the current domain data
			// directory and serializer directory.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion // Serializer reset method
		
		#region Read-related methods
		#region XmlTagName property
		/// <summary>
		/// Gets the XML tag name that identifies the <see cref="FBLoadSensingShape"/> class element.
		/// </summary>
		/// <value>The XML tag name that identifies the <see cref="FBLoadSensingShape"/> class element.</value>
		public override string XmlTagName
		{
			// This value is matched exactly in TryCreateInstance and must differ from every
			// descendant's tag. Changing it stops existing files from loading through this
			// serializer.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "fBLoadSensingShape"; }
		}
		#endregion // XmlTagName property

		#region MonikerTagName property
		/// <summary>
		/// Gets the XML tag name that identifies a moniker of the <see cref="FBLoadSensingShape"/> class.
		/// </summary>
		/// <value>The XML tag name that identifies a moniker of the <see cref="FBLoadSensingShape"/> class.</value>
		public override string MonikerTagName
		{
			// This is matched exactly in TryCreateMonikerInstance and written by WriteMoniker, so
			// both sides have to agree on it.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "fBLoadSensingShapeMoniker"; }
		}
		#endregion // MonikerTagName property

		#region MonikerAttributeName property
		/// <summary>
		/// Gets the name of the XML attribute that holds the moniker value.
		/// </summary>
		/// <value>The name of the XML attribute that holds the moniker value.</value>
		public override string MonikerAttributeName
		{
			// This names the moniker attribute on both read and write.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion // MonikerAttributeName property

		#region Main Read method
		/// <summary>
		/// Reads data from the specified <paramref name="reader"/> and uses the data to initialize
		/// the specified <paramref name="element"/>.
		/// </summary>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/>
		/// that provides services and context data for serialization.</param>
		/// <param name="element">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> instance to initialize.</param>
		/// <param name="reader">The XML reader to read from.</param>
		public override void Read(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::Microsoft.VisualStudio.Modeling.ModelElement element,
			global::System.Xml.XmlReader reader)
		{
			#region Validate parameters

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
			#endregion

			#region Start of Read method
			#region Read in properties

			// Read in properties that are XML attributes.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			#endregion

			#region Process child elements

			// An empty element such as <fBLoadSensingShape/> has no children and no separate end
			// tag, so child processing is skipped. The final Skip then moves past the element
			// itself.
			if (!serializationContext.Result.Failed && (reader.IsEmptyElement == false))
			{
				// Move to the first child element (if there is one).
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

				// Read extensions.
				((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper)global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance).ReadExtensions(serializationContext, element, reader);

				// This loop runs while the reader sits on a start element. Each pass either
				// consumes recognized children through ReadElements or skips one unknown subtree,
				// so the reader always advances.
				while ((!serializationContext.Result.Failed) && (reader.EOF == false) && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
				{
					// Try to read in child elements defined by this serializer and its base serializers.
					this.ReadElements(serializationContext, element, reader);

					// ReadElements leaves the reader where it was when no tag matches. Without
					// this report-and-skip step the loop would call it again on the same element
					// forever.
					if ((!serializationContext.Result.Failed) && (reader.EOF == false) && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
					{
						// This is not a valid child element.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

						// Skip over the entire (sub)tree.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			#endregion
			#endregion // Start of Read method

			// Move past end element of current element (if we are not already at one).
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		#endregion // Main Read method

		#region ReadElements method
		/// <summary>
		/// Reads in all of the child elements specified by this serializer in the semantic model, and all
		/// of its base serializers in the semantic model.
		/// </summary>
		/// <remarks>This child elements (if any) will be read starting at reader's current position.
		/// In the case that there are no child elements to read in, this method is a no op, and the reader
		/// state will be unchanged.
		/// Child element tag names must not conflict with any of the other element tag names in this serializer and/or any
		/// serializers deriving from this serializer.</remarks>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> that provides services and context data for serialization.</param>
		/// <param name="element">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> instance to initialize.</param>
		/// <param name="reader">The XML reader to read from.</param>
		protected override void ReadElements(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::Microsoft.VisualStudio.Modeling.ModelElement element,
			global::System.Xml.XmlReader reader)
		{
			// This serializer defines no child elements of its own; all children are read by
			// AnalogFunctionBlockShapeSerializer.
			base.ReadElements(serializationContext, element, reader);
			
			
		}
		#endregion // ReadElements method

		#region TryCreateInstance methods
		/// <summary>
		/// Tries to create a new in-memory instance from the specified <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/>
		/// that provides services and context data for serialization.</param>
		/// <param name="reader">The XML reader to read from.</param>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> in which the element will eventually live.
		/// Do not add the new element to any <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/>, just use the partition for service access.</param>
		/// <returns>
		/// 	A new model element created from the specified data, or <see langword="null"/> if the
		/// specified XML is not valid for an element of this type.
		/// </returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader,
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region Validate parameters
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
			#endregion

			// Null is the result for any reader position or tag that this serializer and its
			// descendants do not handle.
			global::Microsoft.VisualStudio.Modeling.ModelElement returnElement = null;

			// The reader must sit on a start element. At end of file, on text, or after an earlier
			// failure, no element is created.
			if ((!serializationContext.Result.Failed) && (reader.EOF == false) && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
			{
				string readerLocalName = reader.LocalName;

				// Is localName field initialized, and does this serializer correspond to the reader's current local name?
				if (string.Compare(readerLocalName, XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					returnElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					#region Create derived classes instance
					// The current element's local name does not match this serializer XmlTagName, so try to instantiate a derived class...

					// Create the list of derived classes, if needed.
					if (this.derivedClasses == null)
					{
						// The table is built once, on the first tag that is not this class's own,
						// and is then reused until Reset clears it.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// Lookup the derived class.
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = null;
					// A tag found neither here nor as XmlTagName leaves the result null, which
					// tells the caller the element is not this class or any descendant.
					if ((this.derivedClasses.TryGetValue(readerLocalName, out domainClass)) && (domainClass != (global::Microsoft.VisualStudio.Modeling.DomainClassInfo)null))
					{
						// Creation is handed to the descendant's own serializer, so the
						// descendant's shape class is constructed with that serializer's Id
						// handling.
						returnElement = (serializationContext.Directory.GetSerializer(domainClass.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
					#endregion
				}
			}

			return returnElement;
		}

		/// <summary>
		/// Creates a new model element instance from the specified <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/>
		/// that provides services and context data for serialization.</param>
		/// <param name="reader">The XML reader to read from.</param>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> in which the element will eventually live.
		/// Do not add the new element to any <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/>, just use the partition for service access.</param>
		/// <returns>
		/// 	A new model element created from the specified data, or <see langword="null"/> if the
		/// specified XML is not valid for an element of this type.
		/// </returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader,
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{			
			string readIdAttrValue = reader.GetAttribute("Id");
			try
			{
				global::System.Guid id;

				// A missing attribute (GetAttribute returns null) and an empty one both get a
				// fresh Guid. The element still loads, but its id matches nothing else written in
				// the file, so a MissingId message records the substitution.
				if (string.IsNullOrEmpty(readIdAttrValue))
				{
					id = global::System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The Guid constructor accepts the hyphenated, braced, parenthesized, 32-digit
					// and hex-structure forms. Any other text throws, and the element is then not
					// created.
					id = new global::System.Guid(readIdAttrValue);
				}

				// The id is assigned through a PropertyAssignment at construction, so the shape
				// carries the file's id from the moment it exists.
				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShape(partition,
					new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id)
				);
			}
			catch (global::System.ArgumentNullException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), readIdAttrValue);
			}
			catch (global::System.FormatException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), readIdAttrValue);
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), readIdAttrValue);
			}
			// This is reached only when a catch handled a bad Id. The caller gets null, the same
			// result as for a tag this serializer does not recognize.
			return null;
		}

		#region Construct derived class lookup table helper method

		/// <summary>
		/// Constructs the derived classes lookup table.
		/// </summary>
		/// <remarks>This helper method helps accelerate performance by pulling the derived classes once per (FBLoadSensingShape) serializer.</remarks>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> that provides services and context data for serialization.</param>
		/// <param name="domainDataDirectory">The domain metadata directory.</param>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Construct a lookup table of derived domain classes.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);

			// AllDescendants covers every level below FBLoadSensingShape, not only direct
			// subclasses. A tag of any deeper subclass is therefore looked up here.
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(FBLoadSensingShape.DomainClassId).AllDescendants;
			if (derivedClassInfos != (global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo>)null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedClassInfos)
				{
					// Abstract descendants are left out because this table is used only to pick a
					// serializer that constructs an element.
					if (domainClassInfo.ImplementationClass.IsAbstract == false)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						if (derivedClassSerializer != null)
						{
							string derivedClassTagName = derivedClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedClassTagName))
							{
								// Dictionary.Add throws ArgumentException on a duplicate key.
								// Every concrete descendant therefore needs an XmlTagName distinct
								// from all the others, and a descendant with an empty tag name is
								// never found by tag.
								this.derivedClasses.Add(derivedClassTagName, domainClassInfo);
							}
						}
					}
				}
			}
		}
		#endregion // Construct derived class lookup table helper method
		#endregion // TryCreateInstance methods
		#endregion // Read-related methods

		#region Write-related methods

		#region TryCreateMonikerInstance methods
		/// <summary>
		/// Tries to create a new in-memory moniker instance from the specified <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> that provides services and context data for serialization.</param>
		/// <param name="reader">The XML reader to read from.</param>
		/// <param name="sourceRolePlayer">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> that will play the source role of the <see cref="global::Microsoft.VisualStudio.Modeling.ElementLink"/>
		/// to be created using resulting moniker.</param>
		/// <param name="relDomainClassId">The <see cref="global::System.Guid"/> for the <see cref="global::Microsoft.VisualStudio.Modeling.DomainRelationship"/>
		/// of the <see cref="global::Microsoft.VisualStudio.Modeling.ElementLink"/> to the <paramref name="sourceRolePlayer"/> that uses resulting moniker.</param>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> in which the element will eventually live.
		/// Do not add the new element to any <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/>, just use the partition for service access.</param>
		/// <returns>
		/// A new moniker created from the specified data, or <see langword="null"/> if the specified XML is not valid for a moniker of this type.
		/// </returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader,
			global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			global::System.Guid relDomainClassId,
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region Validate parameters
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
			#endregion

			global::Microsoft.VisualStudio.Modeling.Moniker returnMoniker = null;

			// The same preconditions as TryCreateInstance apply; otherwise the result stays null.
			if ((!serializationContext.Result.Failed) && (reader.EOF == false) && (reader.NodeType == global::System.Xml.XmlNodeType.Element))
			{
				string readerLocalName = reader.LocalName;

				// Is localName field initialized, and does this serializer correspond to the reader's current local name?
				if (string.Compare(readerLocalName, MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					returnMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					#region Create derived classes moniker instance
					// The current element's local name does not match this serializer MonikerTagName, so try to instantiate a derived class...

					// Create the list of derived class monikers, if needed.
					if (this.derivedClassMonikers == null)
					{
						// This is built lazily like the element table, and is separate from it
						// because moniker tag names differ from element tag names.
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// Lookup the derived class.
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = null;
					if ((this.derivedClassMonikers.TryGetValue(readerLocalName, out domainClass)) && (domainClass != (global::Microsoft.VisualStudio.Modeling.DomainClassInfo)null))
					{
						// The descendant's serializer builds the moniker, so any override it has
						// of CreateMonikerInstance applies.
						returnMoniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					#endregion
				}
			}
			return returnMoniker;
		}

		/// <summary>
		/// Creates a new model element moniker instance from the specified <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> that provides services and context data for serialization.</param>
		/// <param name="reader">The XML reader to read from.</param>
		/// <param name="sourceRolePlayer">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> that will play the source role of the <see cref="global::Microsoft.VisualStudio.Modeling.ElementLink"/>
		/// to be created using resulting moniker.</param>
		/// <param name="relDomainClassId">The <see cref="global::System.Guid"/> for the <see cref="global::Microsoft.VisualStudio.Modeling.DomainRelationship"/>
		/// of the <see cref="global::Microsoft.VisualStudio.Modeling.ElementLink"/> to the <paramref name="sourceRolePlayer"/> that uses resulting moniker.</param>
		/// <param name="partition">The <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/> in which the element will eventually live.
		/// Do not add the new element to any <see cref="global::Microsoft.VisualStudio.Modeling.Partition"/>, just use the partition for service access.</param>
		/// <returns>
		/// 	A new moniker created from the specified data, or <see langword="null"/> if the
		/// specified XML is not valid for a moniker of this type.
		/// </returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader,
			global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			global::System.Guid relDomainClassId,
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region For QualifiedNames, follow moniker reference aliases if needed.
			// For QualifiedNames, follow moniker reference aliases if needed.
			string monikerAttributeValue = ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper)global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance).ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			#endregion // For QualifiedNames, follow moniker reference aliases if needed.

			// A missing attribute and an empty one are handled alike. Unlike CreateInstance, no
			// Guid is generated here: the problem is reported and no moniker is returned.
			if (string.IsNullOrEmpty(monikerAttributeValue))
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				// Normalize the Guid.
				global::System.Guid monikerId = new global::System.Guid(monikerAttributeValue);
				// Normalizing means the parsed Guid is rewritten in "D" form, which is 36
				// characters: 32 hex digits in groups of 8-4-4-4-12 with hyphens. The same id
				// written with braces, parentheses or no hyphens therefore yields the same key
				// text that CalculateQualifiedName writes.
				monikerAttributeValue = monikerId.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				
				// The key combines the normalized id, the relationship id and FBLoadSensingShape's
				// class id. A derived serializer that does not override this method builds its
				// keys with this same class id.
				global::Microsoft.VisualStudio.Modeling.Moniker returnMoniker = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(monikerAttributeValue, relDomainClassId, FBLoadSensingShape.DomainClassId, partition.Store), partition.Store);

				#region Record diagnostic info for moniker
				// Record location and line/column info, used for diagnostics.
				returnMoniker.Location = serializationContext.Location;
				// Line and column are recorded only when the reader implements IXmlLineInfo.
				// Otherwise they keep their default values and only Location identifies the
				// source.
				global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
				if (lineInfo != (global::System.Xml.IXmlLineInfo)null)
				{
					returnMoniker.Line = lineInfo.LineNumber;
					returnMoniker.Column = lineInfo.LinePosition;
				}
				#endregion

				#region Return created Moniker
				// Return the created Moniker.
				return returnMoniker;
				#endregion
			}
			catch (global::System.FormatException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(global::System.Guid), monikerAttributeValue);
				return null;
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(global::System.Guid), monikerAttributeValue);
				return null;
			}
		}

		#region Construct derived class moniker lookup table helper method

		/// <summary>
		/// Constructs the derived class monikers lookup table.
		/// </summary>
		/// <remarks>This helper method helps accelerate performance by pulling the derived class monikers once per (FBLoadSensingShape) serializer.</remarks>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> that provides services and context data for serialization.</param>
		/// <param name="domainDataDirectory">The domain metadata directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Construct a lookup table of derived domain classes.
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);

			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(FBLoadSensingShape.DomainClassId).AllDescendants;
			if (derivedClassInfos != (global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo>)null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedClassInfos)
				{
					// Unlike the element table, abstract descendants are not filtered out here,
					// since a moniker builds no instance of the class it points to.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (derivedClassSerializer != (global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer)null)
					{
						string derivedClassTagName = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedClassTagName))
						{
							// As in the element table, two descendants sharing a MonikerTagName
							// make Add throw when the table is built.
							this.derivedClassMonikers.Add(derivedClassTagName, domainClassInfo);
						}
					}
				}
			}
		}

		#endregion // Construct derived class moniker lookup table helper method
		#endregion // TryCreateMonikerInstance methods		

		#region WriteMoniker method
		/// <summary>
		/// Writes a moniker for the specified <paramref name="element"/> to the specified <paramref name="writer"/>.
		/// </summary>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> that provides services and context data for serialization.</param>
		/// <param name="element">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> to write a moniker for.</param>
		/// <param name="writer">The XML writer to write the moniker to.</param>
		/// <param name="sourceRolePlayer">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> that plays the source role of the <see cref="global::Microsoft.VisualStudio.Modeling.ElementLink"/>
		/// using the moniker being written.</param>
		/// <param name="relSerializer">The <see cref="global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer"/> for the <see cref="global::Microsoft.VisualStudio.Modeling.DomainRelationship"/>
		/// of the <see cref="global::Microsoft.VisualStudio.Modeling.ElementLink"/> of the <paramref name="sourceRolePlayer"/> using the moniker.</param>
		public override void WriteMoniker(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::Microsoft.VisualStudio.Modeling.ModelElement element,
			global::System.Xml.XmlWriter writer,
			global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			#region Validate parameters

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
			#endregion

			// The moniker value is the element's id in "D" form, the same text that
			// CreateMonikerInstance produces when it normalizes on read.
			string monikerAttributeValue = this.CalculateQualifiedName(serializationContext.Directory, element);

			#region Write out the XML moniker
			// The moniker is a separate child element tagged MonikerTagName that holds only the Id
			// attribute.
			writer.WriteStartElement(MonikerTagName);
			((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper)global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance).WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerAttributeValue);
			writer.WriteEndElement();
			#endregion
		}
		#endregion // WriteMoniker method
		#region Main Write method
		/// <summary>
		/// Writes data from the specified <paramref name="element"/> to the specified <paramref name="writer"/>.
		/// </summary>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> that provides services and context data for serialization.</param>
		/// <param name="element">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> to write data from.</param>
		/// <param name="writer">The XML writer to write to.</param>
		/// <param name="rootElementSettings">The <see cref="global::Microsoft.VisualStudio.Modeling.RootElementSettings"/> that specifies additional information for serializing
		/// the root element, or <see langword="null"/> if the <paramref name="element"/> is not a root element.</param>
		public override void Write(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::Microsoft.VisualStudio.Modeling.ModelElement element,
			global::System.Xml.XmlWriter writer,
			global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			#region Validate parameters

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
			#endregion

			#region Start of Write method

			#region Write out schema target namespace (if this is a root model element).
			// Write the  target namespace, if needed.
			// NOTE: (schemaTargetNamespace != null) is true for elements that are root model elements.
			if ((rootElementSettings != (global::Microsoft.VisualStudio.Modeling.RootElementSettings)null) && (string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace) == false))
			{
				// Only a root element declares the schema target namespace and the domain model
				// namespaces. Nested elements are written without a namespace argument.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			#endregion

			#region Write out DSL version number (if this is a root model element).
			// NOTE: (rootElementSettings != null) is true for elements that are root model elements.
			if ((rootElementSettings != (global::Microsoft.VisualStudio.Modeling.RootElementSettings)null) && (rootElementSettings.Version != (global::System.Version)null))
			{
				// Version.ToString(4) needs all four components to be defined. A version built
				// from two or three parts has undefined trailing components and makes this call
				// throw.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			#endregion

			// The id is written in "D" form under the literal name "Id", which CreateInstance
			// reads back. This literal is separate from MonikerAttributeName, so renaming one does
			// not rename the other.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));

			#region Write out attributes
			// Write all attribute serializers.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			#endregion
			
			#region Write out extensions
			// Write the extensions.
			if ((rootElementSettings != (global::Microsoft.VisualStudio.Modeling.RootElementSettings)null) && !serializationContext.Result.Failed)
			{
				((global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper)global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance).WriteExtensions(serializationContext, element, writer);
			}
			#endregion

			#region Write child elements
			// Once a failure is recorded, children are no longer written, but the end tag below is
			// still emitted.
			if (!serializationContext.Result.Failed)
			{
				// We can now write the element's child elements (if any).
				this.WriteElements(serializationContext, element, writer);
			}
			#endregion
			#endregion // Start of Write method

			// This closes the element opened by either WriteStartElement call above, on every path
			// that gets this far.
			writer.WriteEndElement();
		}
		#endregion // Main Write method

		#region WriteElements method
		/// <summary>
		/// Writes any child elements defined by this serializer and its base serializers. If
		/// no elements are written, then this method is a no-op.
		/// </summary>
		/// <remarks>This method will be invoked whenever this element serializer is the topmost serializer and _this_ serializer
		/// should not write the end element as the <see cref="Write(SerializationContext, ModelElement, XmlWriter, RootElementSettings)"/> method will do that for the topmost serializer.
		/// </remarks>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> that provides services and context data for serialization.</param>
		/// <param name="element">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> to write data from.</param>
		/// <param name="writer">The XML writer to write from.</param>
		protected override void WriteElements(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::Microsoft.VisualStudio.Modeling.ModelElement element,
			global::System.Xml.XmlWriter writer)
		{
			// All children are written by the base serializer; the end tag is left to Write.
			base.WriteElements(serializationContext, element, writer);

			
		}
		#endregion // WriteElements method
		#endregion // Write-related methods

		#region CalculateQualifiedName method
		/// <summary>
		/// Calculates the QualifiedName that represents a unique identifier for this element.
		/// </summary>
		/// <remarks>This default implementation works for most FBLoadSensingShape implementations,
		/// but can be overridden to provide more specialized behavior.</remarks>
		/// <param name="directory">The <see cref="global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/> that contains the serializers for the domain model itself.</param>
		/// <param name="element">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> to calculate the QualifiedName for.</param>
		/// <returns>A QualifiedName that represents a unique identifier for this element.</returns>
		public override string CalculateQualifiedName(
			global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory,
			global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Validate parameters
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}

			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			#endregion // Validate parameters

			// The element must be an FBLoadSensingShape or a descendant of it; its id alone forms
			// the qualified name.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShape fBLoadSensingShapeElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShape;

			return fBLoadSensingShapeElement.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}
		#endregion // CalculateQualifiedName method
		#region GetMonikerQualifier method
		/// <summary>
		/// Gets a string qualifier for the Moniker Name Attribute.
		/// </summary>
		/// <param name="directory">The <see cref="global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/> that contains the serializers for the domain model itself.</param>
		/// <param name="element">The <see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/> for which to generate a qualifier string.</param>
		/// <returns>A string to be used to qualify a moniker reference.</returns>
		public override string GetMonikerQualifier(
			global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory,
			global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			#region Validate parameters

			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}

			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			#endregion

			// No qualifier is ever added: the Guid by itself identifies the referenced shape.
			return string.Empty;
		}
		#endregion // GetMonikerQualifier method
	}
	#endregion // FBLoadSensingShape class

	#region FBLoadSensingShape class

	/// <summary>
	/// The default XML serializer for the <see cref="FBLoadSensingShape"/> domain class.
	/// </summary>
	public class FBLoadSensingShapeSerializer : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShapeSerializerBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FBLoadSensingShapeSerializer"/> class.
		/// </summary>
		public FBLoadSensingShapeSerializer()
			: base()
		{
		}
	}
	#endregion // FBLoadSensingShape class
}
