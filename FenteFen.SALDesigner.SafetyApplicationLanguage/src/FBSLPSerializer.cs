using SerializationUtilities = Microsoft.VisualStudio.Modeling.SerializationUtilities;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBSLPSerializerBase
	/// <summary>
	/// Provides serialization and deserialization support for instances of the <see cref="FBSLP"/> class.
	/// </summary>
	/// <seealso cref="FBSLP"/>
	public abstract class FBSLPSerializerBase : FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockSerializer
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="FBSLPSerializerBase"/> class.
		/// </summary>
		protected FBSLPSerializerBase()
		{
		}
		#endregion // Constructors

		#region Overrides
		/// <summary>
		/// Reset the state of the serializer before serialization/deserialization.
		/// </summary>
		/// <remarks>
		/// The domain model serializer can be re-used in serialization/deserialization. 
		/// It should preserve the information it holds (obtained from the serialization context in this case)
		/// across calls to TryCreateInstance() or WriteRootElement().
		/// However, it might also cache what it receives from the serialization context.
		/// Hence it is a good idea to attempt resetting the instance in TryCreateInstance() and WriteRootElement().
		/// </remarks>
		public override void Reset()
		{
			base.Reset();

			// Gets rid of cached derived class lookups
			this.derivedClasses = null;

			// Gets rid of cached derived class moniker lookups
			this.derivedClassMonikers = null;
		}
		#endregion // Overrides

		#region Contants
		/// <summary>
		/// A constant that exposes the fBSLP tag's name
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBSLP";
			}
		}
		/// <summary>
		/// A constant that exposes the fBSLPMoniker tag's name
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBSLPMoniker";
			}
		}
		/// <summary>
		/// A constant that exposes the moniker tag's attribute name.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "name";
			}
		}
		#endregion // Constants

		#region Reading
		/// <summary>
		/// Reads an instance of a <see cref="FBSLP"/> class or a specialization of it from the serialization context.
		/// </summary>
		/// <param name="serializationContext">The serialization context to read from.</param>
		/// <param name="element">An empty element of a suitable type for the serializer to deserialize into.</param>
		/// <param name="reader">The XML reader to read the serialized data from.</param>
		/// <exception cref="System.ArgumentNullException">When <paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="element"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="reader"/> is <see langword="null"/>.</exception>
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

			// Attributes are read before any child elements, and a failure here stops the child
			// loop from starting.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// An empty element such as <fBSLP ... /> has no children, so the reader must not step
			// into it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// Extensions sit before the known child elements, so they are read first, right
				// after moving to the first child.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// The loop keeps going until a non-element node (the end tag) or a failure. Each
				// pass either consumes known elements or skips one unknown one, so the reader
				// always moves forward.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);

					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						// We read an element but we don't know it; skip it.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// We need to skip down one more because we aren't aware of the tag.
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// Move to next node.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// When the specialization class of FBSLP overrides this method then no 
		/// FBSLP base type properties are read.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element serialized as an xml attribute.</param>
		/// <param name="reader">The reader to read the serialized data from.</param>
		protected override void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The cast is not checked. The element passed in must be an FBSLP or a subclass.
			FBSLP instanceOfFBSLP = element as FBSLP;

			{
				// read OperationMode attribute
				if (!serializationContext.Result.Failed)
				{
					// read operationMode attribute
					string operationModeValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "operationMode");
					// A missing attribute keeps the element's existing value. A value that does
					// not parse is logged as ignored and also keeps the existing value, and
					// reading goes on.
					if (operationModeValue != null)
					{
						int operationModePropertyValue;
						if (SerializationUtilities.TryGetValue<int>(serializationContext, operationModeValue, out operationModePropertyValue))
						{
							instanceOfFBSLP.OperationMode = operationModePropertyValue;

						}
						else
						{
							// Log a serialization message 
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "operationMode", typeof(int), operationModeValue);
						}
					}
				}
			}
			{
				// read ScalingFactorNominator attribute
				if (!serializationContext.Result.Failed)
				{
					// read scalingFactorNominator attribute
					string scalingFactorNominatorValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "scalingFactorNominator");
					if (scalingFactorNominatorValue != null)
					{
						double scalingFactorNominatorPropertyValue;
						if (SerializationUtilities.TryGetValue<double>(serializationContext, scalingFactorNominatorValue, out scalingFactorNominatorPropertyValue))
						{
							instanceOfFBSLP.ScalingFactorNominator = scalingFactorNominatorPropertyValue;

						}
						else
						{
							// Log a serialization message 
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "scalingFactorNominator", typeof(double), scalingFactorNominatorValue);
						}
					}
				}
			}
			{
				// read ScalingFactorDenominator attribute
				if (!serializationContext.Result.Failed)
				{
					// read scalingFactorDenominator attribute
					string scalingFactorDenominatorValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "scalingFactorDenominator");
					if (scalingFactorDenominatorValue != null)
					{
						double scalingFactorDenominatorPropertyValue;
						if (SerializationUtilities.TryGetValue<double>(serializationContext, scalingFactorDenominatorValue, out scalingFactorDenominatorPropertyValue))
						{
							instanceOfFBSLP.ScalingFactorDenominator = scalingFactorDenominatorPropertyValue;

						}
						else
						{
							// Log a serialization message 
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "scalingFactorDenominator", typeof(double), scalingFactorDenominatorValue);
						}
					}
				}
			}
			{
				// read ScalingUnit attribute
				if (!serializationContext.Result.Failed)
				{
					// read scalingUnit attribute
					string scalingUnitValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "scalingUnit");
					if (scalingUnitValue != null)
					{
						string scalingUnitPropertyValue;
						if (SerializationUtilities.TryGetValue<string>(serializationContext, scalingUnitValue, out scalingUnitPropertyValue))
						{
							instanceOfFBSLP.ScalingUnit = scalingUnitPropertyValue;

						}
						else
						{
							// Log a serialization message 
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "scalingUnit", typeof(string), scalingUnitValue);
						}
					}
				}
			}
			{
				// read EncoderMask attribute
				if (!serializationContext.Result.Failed)
				{
					// read encoderMask attribute
					string encoderMaskValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "encoderMask");
					if (encoderMaskValue != null)
					{
						ulong encoderMaskPropertyValue;
						if (SerializationUtilities.TryGetValue<ulong>(serializationContext, encoderMaskValue, out encoderMaskPropertyValue))
						{
							instanceOfFBSLP.EncoderMask = encoderMaskPropertyValue;

						}
						else
						{
							// Log a serialization message 
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "encoderMask", typeof(ulong), encoderMaskValue);
						}
					}
				}
			}
			{
				// read EncoderSubMask attribute
				if (!serializationContext.Result.Failed)
				{
					// read encoderSubMask attribute
					string encoderSubMaskValue = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "encoderSubMask");
					if (encoderSubMaskValue != null)
					{
						ulong encoderSubMaskPropertyValue;
						if (SerializationUtilities.TryGetValue<ulong>(serializationContext, encoderSubMaskValue, out encoderSubMaskPropertyValue))
						{
							instanceOfFBSLP.EncoderSubMask = encoderSubMaskPropertyValue;

							// This return is the last statement that could run anyway, so it skips
							// nothing. Any attribute read added after EncoderSubMask would be
							// skipped whenever encoderSubMask parses successfully, so new reads
							// belong before this block or this return must go.
							return;
						}
						else
						{
							// Log a serialization message 
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "encoderSubMask", typeof(ulong), encoderSubMaskValue);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the elements of a <see cref="FBSLP"/> element.
		/// </summary>
		/// <param name="serializationContext">The serialization context to read from.</param>
		/// <param name="element">The <see cref="FBSLP"/> element to deserialize to.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> from which to read the serialized <see cref="FBSLP"/> element.</param>
		protected override void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Tries to create an instance of the element class that is represented by the next serialized content in the <paramref name="reader"/> object.
		/// </summary>
		/// <param name="serializationContext">The serialization context to read from.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> from which to read the serialized <see cref="FBSLP"/> element.</param>
		/// <param name="partition">An object that implements the <see cref="Microsoft.VisualStudio.Modeling.Partition"/> interface.</param>
		/// <exception cref="System.ArgumentNullException">When <paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="reader"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="partition"/> is <see langword="null"/>.</exception>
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

			Microsoft.VisualStudio.Modeling.ModelElement createdElement = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string tagName = reader.LocalName;

				// An exact tag match creates an FBSLP directly. Any other tag is looked up among
				// the tag names of non-abstract descendant classes. A tag matching neither leaves
				// createdElement null, so the caller can try another serializer.
				if (0 == string.Compare(tagName, XmlTagName, System.StringComparison.CurrentCulture))
				{
					// create one instance, no need for derived classes info

					createdElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// this class was derived- try to find the actual derived class, then serializer, then create instance
					if (this.derivedClasses == null)
					{
						// The table is built once, on first need, and kept until Reset clears it.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// did not find "tagName" in cache, that means the existing serializer cannot handle this element- it was not
					// derived correctly
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo instantiableSerializableOrderedLinkDomainClass = null;
					// Only tags found in the cache with a non-null class are handled. The lookup
					// is culture-sensitive, matching the comparer given to the dictionary.
					if (derivedClasses.TryGetValue(tagName, out instantiableSerializableOrderedLinkDomainClass)
						&& instantiableSerializableOrderedLinkDomainClass != null)
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPSerializerBase derivedClassSerializer =
							serializationContext.Directory.GetSerializer(instantiableSerializableOrderedLinkDomainClass.Id)
							as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPSerializerBase;

						createdElement = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return createdElement;
		}

		/// <summary>
		/// When a derived class overrides this method then no base element instance is created.
		/// </summary>
		/// <param name="serializationContext">The serialization context to read from.</param>
		/// <param name="reader">>The <see cref="System.Xml.XmlReader"/> from which to read the serialized <see cref="FBSLP"/> element.</param>
		/// <param name="partition">An object that implements the <see cref="Microsoft.VisualStudio.Modeling.Partition"/> interface.</param>
		/// <returns><c>null</c> if there are not enough information to create an instance.</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The Id attribute keeps element identity across save and load, so monikers and links
			// written with this Id resolve to the same element.
			string idString = reader.GetAttribute("Id");
			try
			{
				System.Guid idAsGuid;
				// A missing or empty Id does not stop loading. A fresh Guid is used and a warning
				// is logged, so links that referred to the old Id will not find this element.
				if (string.IsNullOrEmpty(idString))
				{
					idAsGuid = System.Guid.NewGuid();

					// No Id attribute present in <fBSLP> so we use a new Guid instead and add a serialization warning to the context.
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idAsGuid);
				}
				else
				{
					// Guid parsing throws FormatException or OverflowException for bad text. Both
					// are caught below, logged as invalid values, and turn into a null result
					// instead of an exception.
					idAsGuid = new System.Guid(idString);
				}
				return new FBSLP(partition, new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, idAsGuid));
			}
			catch (System.ArgumentNullException) // Thrown when idString is null
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (System.FormatException) // Thrown when idString is malformated
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			catch (System.OverflowException) // Thrown when idString is too long
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idString);
			}
			// Reached only after a logged Id error, so callers see null together with a message in
			// the context.
			return null;
		}

		#region Fast xml tag name lookup support

		/// <summary>
		/// Constructs a case-sensitive dictionary of derived DomainClass names to DomainClassInfo
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Building the table uses Add, so two descendant serializers reporting the same tag
			// name throw ArgumentException here. Tag names of derived classes must be unique.
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedDomainClasses)
				{
					// Abstract descendants are left out because no element of them can be created.
					// Their subclasses still appear, since AllDescendants lists the whole subtree.
					if (domainClassInfo.ImplementationClass.IsAbstract == false) // avoid unused abstract classes
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						if (serializer != null)
						{
							string derivedClassTagName = serializer.XmlTagName;
							// Classes without a serializer or with an empty tag name cannot be
							// recognised by tag, so they are not entered.
							if (!string.IsNullOrEmpty(derivedClassTagName))
							{
								this.derivedClasses.Add(derivedClassTagName, domainClassInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores case-sensitive lookup of derived XML tag names to derived DomainClasses
		/// </summary>
		private System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses = null;

		#endregion // Fast xml tag name lookup support

		#endregion // Reading

		#region Moniker Reading

		/// <summary>
		/// Tries to create a moniker for a <see cref="FBSLP"/> from the serialization context.
		/// </summary>
		/// <param name="serializationContext">The serialization context to read from.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> from which to read the serialized link moniker.</param>
		/// <param name="sourceRolePlayer">The role player of the source <see cref="FBSLP"/>.</param>
		/// <param name="relDomainClassId">The GUID that represents the moniker in the underlying domain model.</param>
		/// <param name="partition">A <see cref="Microsoft.VisualStudio.Modeling.Partition"/> object.</param>
		/// <returns>A <see cref="Microsoft.VisualStudio.Modeling.Moniker"/> instance or null.</returns>
		/// <exception cref="System.ArgumentNullException">When <paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="reader"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="sourceRolePlayer"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="partition"/> is <see langword="null"/>.</exception>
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

			Microsoft.VisualStudio.Modeling.Moniker createdMoniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string tagName = reader.LocalName;

				if (0 == string.Compare(tagName, MonikerTagName, System.StringComparison.CurrentCulture))
				{
					// create one instance, no need for derived classes info

					createdMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// this class was derived- try to find the actual derived class, then serializer, then create instance
					if (this.derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// did not find "tagName" in cache, that means the existing serializer cannot handle this element- it was not
					// derived correctly
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo instantiableSerializableOrderedLinkDomainClass = null;
					if (derivedClassMonikers.TryGetValue(tagName, out instantiableSerializableOrderedLinkDomainClass)
						&& instantiableSerializableOrderedLinkDomainClass != null)
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPSerializerBase derivedClassSerializer =
							serializationContext.Directory.GetSerializer(instantiableSerializableOrderedLinkDomainClass.Id)
							as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPSerializerBase;

						createdMoniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return createdMoniker;
		}

		/// <summary>
		/// Creates an instance of the 'base' moniker class of <see cref="FBSLP"/>.
		/// </summary>
		/// <param name="serializationContext">The serialization context to read from.</param>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/> from which to read the serialized moniker.</param>
		/// <param name="sourceRolePlayer">The source role player of the moniker.</param>
		/// <param name="relDomainClassId">The GUID that represents the link in underlying domain model (eg. this.DomainClassId).</param>
		/// <param name="partition">A <see cref="Microsoft.VisualStudio.Modeling.Partition"/> object.</param>
		/// <returns>A <see cref="Microsoft.VisualStudio.Modeling.Moniker"/> instance or null.</returns>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string monikerString = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A reference without a name attribute cannot be resolved, so a message is logged and
			// null is returned.
			if (string.IsNullOrEmpty(monikerString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// The name text is handed to the relationship's serializer, which turns it into a
			// moniker resolved later against FBSLPBase elements. relDomainClassId must belong to a
			// relationship whose serializer is a DomainRelationshipXmlSerializer.
			Microsoft.VisualStudio.Modeling.Moniker retVal = (serializationContext.Directory.GetSerializer(relDomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPBase.DomainClassId, monikerString, partition.Store);
			// The file location and line/column are kept on the moniker so that a failed
			// resolution can be reported at the right place.
			retVal.Location = serializationContext.Location;
			System.Xml.IXmlLineInfo xmlLineInfo = reader as System.Xml.IXmlLineInfo;
			if (xmlLineInfo != null)
			{
				retVal.Line = xmlLineInfo.LineNumber;
				retVal.Column = xmlLineInfo.LinePosition;
			}
			return retVal;
		}

		#region Fast xml tag name lookup support

		/// <summary>
		/// Constructs a case-sensitive dictionary of derived DomainClass names to DomainClassInfo
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);

			System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedDomainClasses)
				{
					// Unlike the element table, this one does not filter out abstract classes.
					// References may name any descendant whose serializer gives a moniker tag, and
					// duplicate moniker tag names make Add throw.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if (serializer != null)
					{
						string derivedClassTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedClassTagName))
						{
							this.derivedClassMonikers.Add(derivedClassTagName, domainClassInfo);
						}
					}

				}
			}
		}

		/// <summary>
		/// Stores case-sensitive lookup of derived XML tag names to derived DomainClasses
		/// </summary>
		private System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers = null;

		#endregion // Fast xml tag name lookup support

		#endregion // Moniker Reading

		#region Writing

		/// <summary>
		/// Writes out a moniker for an instance of the <see cref="FBSLP"/> 
		/// class as an XML element.
		/// </summary>
		/// <param name="serializationContext">The serialization context to write to.</param>
		/// <param name="element">The <see cref="FBSLP"/> to create a moniker for.</param>
		/// <param name="writer">The XML writer to write xml content to.</param>
		/// <param name="sourceRolePlayer">The source role player of the moniker</param>.
		/// <param name="relSerializer">The <see cref="Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer"/> object which should be used to convert information about the dangling link to xml.</param>
		/// <exception cref="System.ArgumentNullException">When <paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="element"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="writer"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="sourceRolePlayer"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="relSerializer"/> is <see langword="null"/>.</exception>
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

			// The reference text comes from the relationship serializer, so it matches what
			// MonikerizeReference reads back from the same attribute.
			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes an <see cref="FBSLP"/> instance using the <paramref name="serializationContext"/>, its attributes and elements.
		/// </summary>
		/// <param name="serializationContext">The serialization context to write to.</param>
		/// <param name="element">The <see cref="FBSLP"/> instance to write. If the element is a root element <paramref name="rootElementSettings"/> needs to be non-null.</param>
		/// <param name="writer">The XML writer to write xml content to.</param>
		/// <param name="rootElementSettings">Used to determine if the <paramref name="element"/> is a root. If <paramref name="element"/> is a root, then this argument is non-null; otherwise it is null.</param>
		/// <exception cref="System.ArgumentNullException">When <paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="element"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="writer"/> is <see langword="null"/>.</exception>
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

			// Only a root element with a target namespace gets the namespace and all domain model
			// namespace declarations. Nested elements inherit them.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);

				// add the namespace of the domain model so that all namespaces are defined at the root element
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			// write DslVersion attribute
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// The version is written with four parts, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// write Id attribute
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			// Attributes have to be written before extensions and child elements, because
			// XmlWriter cannot add attributes once content has started.
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// write embedded extensions only on the root element
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			// Close element
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes <see cref="FBSLP"/> element attributes, including
		/// specializations of it.
		/// </summary>
		/// <param name="serializationContext">The serialization context to write to.</param>
		/// <param name="element">The <see cref="FBSLP"/> being serialized as an xml attribute.</param>
		/// <param name="writer">The XML writer to write xml content to.</param>
		protected override void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FBSLP instanceOfFBSLP = element as FBSLP;

			{
				if (!serializationContext.Result.Failed)
				{
					// write the OperationMode attribute.
					int operationModeValue = instanceOfFBSLP.OperationMode;
					string operationModeValueString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<int>(serializationContext, operationModeValue);
					if (!serializationContext.Result.Failed)
					{
						// The attribute is left out when its text equals "1" and the context does
						// not ask for default values. The reader then leaves the property at
						// whatever value the new element already holds, so this string must match
						// the property's default for a save and load to give back the same value.
						if (serializationContext.WriteOptionalPropertiesWithDefaultValue || 0 != string.CompareOrdinal(operationModeValueString, "1"))
						{
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "operationMode", operationModeValueString);
						}
					}
				}
			}
			{
				if (!serializationContext.Result.Failed)
				{
					// write the ScalingFactorNominator attribute.
					double scalingFactorNominatorValue = instanceOfFBSLP.ScalingFactorNominator;
					string scalingFactorNominatorValueString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<double>(serializationContext, scalingFactorNominatorValue);
					if (!serializationContext.Result.Failed)
					{
						// Same omission rule as operationMode. The comparison is on the formatted
						// string, so a nominator that formats as "1" is not written and relies on
						// the element's default being 1 again on load.
						if (serializationContext.WriteOptionalPropertiesWithDefaultValue || 0 != string.CompareOrdinal(scalingFactorNominatorValueString, "1"))
						{
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "scalingFactorNominator", scalingFactorNominatorValueString);
						}
					}
				}
			}
			{
				if (!serializationContext.Result.Failed)
				{
					// write the ScalingFactorDenominator attribute.
					double scalingFactorDenominatorValue = instanceOfFBSLP.ScalingFactorDenominator;
					string scalingFactorDenominatorValueString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<double>(serializationContext, scalingFactorDenominatorValue);
					if (!serializationContext.Result.Failed)
					{
						// Same omission rule for the denominator. On load a missing attribute
						// leaves the property untouched rather than setting it to 1.
						if (serializationContext.WriteOptionalPropertiesWithDefaultValue || 0 != string.CompareOrdinal(scalingFactorDenominatorValueString, "1"))
						{
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "scalingFactorDenominator", scalingFactorDenominatorValueString);
						}
					}
				}
			}
			{
				if (!serializationContext.Result.Failed)
				{
					// write the scalingUnit attribute.
					string scalingUnitValue = instanceOfFBSLP.ScalingUnit;
					if (!serializationContext.Result.Failed && scalingUnitValue != null)
					{
						// "mm" is treated as the default unit and is not written unless defaults
						// are requested. A null unit is never written at all, so after a reload it
						// comes back as whatever the element's default is, not null.
						if (serializationContext.WriteOptionalPropertiesWithDefaultValue || 0 != string.CompareOrdinal(scalingUnitValue, "mm"))
						{
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "scalingUnit", scalingUnitValue);
						}
					}
				}
			}
			{
				if (!serializationContext.Result.Failed)
				{
					// write the EncoderMask attribute.
					ulong encoderMaskValue = instanceOfFBSLP.EncoderMask;
					string encoderMaskValueString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<ulong>(serializationContext, encoderMaskValue);
					if (!serializationContext.Result.Failed)
					{
						// A ulong formatted by GetString is a digit string and does not compare
						// equal to string.Empty. This condition therefore lets the mask through to
						// WriteAttributeString even when defaults are not requested, including the
						// value 0.
						if (serializationContext.WriteOptionalPropertiesWithDefaultValue || 0 != string.CompareOrdinal(encoderMaskValueString, string.Empty))
						{
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "encoderMask", encoderMaskValueString);
						}
					}
				}
			}
			{
				if (!serializationContext.Result.Failed)
				{
					// write the EncoderSubMask attribute.
					ulong encoderSubMaskValue = instanceOfFBSLP.EncoderSubMask;
					string encoderSubMaskValueString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<ulong>(serializationContext, encoderSubMaskValue);
					if (!serializationContext.Result.Failed)
					{
						// Same condition as encoderMask. The sub-mask is passed on to be written
						// whatever its value.
						if (serializationContext.WriteOptionalPropertiesWithDefaultValue || 0 != string.CompareOrdinal(encoderSubMaskValueString, string.Empty))
						{
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "encoderSubMask", encoderSubMaskValueString);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the elements of an <see cref="FBSLP"/> instance.
		/// </summary>
		/// <param name="serializationContext">The serialization context to write to.</param>
		/// <param name="element">An <see cref="FBSLP"/> instance to write.</param>
		/// <param name="writer">The XML writer to write xml content to.</param>
		protected override void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion // Writing

		#region Qualifiers

		/// <summary>
		/// Returns the qualified name of a <see cref="FBSLP"/>.
		/// </summary>
		/// <param name="directory">The serialization directory.</param>
		/// <param name="element">A <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> object that contains qualifier information.</param>
		/// <exception cref="System.ArgumentNullException">When <paramref name="directory"/> is <see langword="null"/>.</exception>
		/// <exception cref="System.ArgumentNullException">When <paramref name="element"/> is <see langword="null"/>.</exception>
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

			// Default for FBSLP is to create the qualified name
			// from the qualifier elements name and the FBSLP 
			// element name hence we do that here.
			FBSLP owningElement = element as FBSLP;
			// The cast is unchecked, so the element must be an FBSLP. A null Name still formats,
			// as an empty segment.
			string elementName = owningElement.Name;
			string qualifierName = null;
			Microsoft.VisualStudio.Modeling.ModelElement qualifier = owningElement.Network;

			if (qualifier != null)
			{
				qualifierName = directory.GetSerializer(qualifier.GetDomainClass().Id).CalculateQualifiedName(directory, qualifier);
			}
			// With no Network, or a Network with no qualified name, the result is "/" plus the
			// name. For example, the name "L1" gives "/L1".
			if (string.IsNullOrEmpty(qualifierName))
			{
				// FBSLP is orphand and has no moniker
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", elementName);
			}

			if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(qualifierName))
			{
				// qualifiername = meta://projectA
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", qualifierName, elementName);
			}
			else
			{
				// qualifiername = /parent
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", qualifierName, elementName);
			}
		}

		/// <summary>
		/// Returns a part of the fully qualified name (also called qualified name) of the element.
		/// </summary>
		/// <remarks>Part means everything but the name of the element itself (e.g. namespace for classes)</remarks>
		/// <param name="directory">An <see cref="Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/> object.</param>
		/// <param name="element">A <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> object that contains qualifier information.</param>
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
			// For some element the qualifier is taken to the parent element,
			// In the case of FBSLP, the parent element is similar to the qualifier element in that it the
			// element that provides every instance with a unique context.
			FBSLP owningElement = element as FBSLP;
			// The Network's qualifier stands for this element's qualifier. Without a Network the
			// qualifier is empty.
			Microsoft.VisualStudio.Modeling.ModelElement parent = owningElement.Network;

			if (parent != null)
			{
				// The moniker qualifier of the parent is used instead of its qualified name
				// to avoid a lot of string parsing.
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
			return string.Empty;
		}
		#endregion " Qualifiers "
	}
	#endregion // FBSLPSerializerBase

	#region FBSLPSerializer
	/// <summary>
	/// Provides serialization and deserialization support for instances of the <see cref="FBSLP"/> class.
	/// </summary>
	/// <seealso cref="FBSLP"/>
	public class FBSLPSerializer : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPSerializerBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FBSLPSerializer"/> class.
		/// </summary>
		public FBSLPSerializer()
			: base()
		{
		}
	}
	#endregion // FBSLPSerializer
}
