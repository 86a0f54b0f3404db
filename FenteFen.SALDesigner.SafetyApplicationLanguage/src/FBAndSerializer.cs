namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Design;
	using System.IO;
	using System.Windows.Forms;
	using System.Xml;

	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	
	/// <summary>
	/// The base class providing the actual xml serializer implementation for class FBAnd. 
	/// </summary>
	/// <remarks>
	/// This is the top-most class in the serializer hierarchy of FBAnd.
	/// </remarks>
	public abstract class FBAndSerializerBase : FunctionBlockSerializer
	{
		#region Cached metadata

		/// <summary>
		/// Lookup table for all of the derived classes for associated domain class 'FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd'.  Derived classes are added as necessary 
		/// by the XmlTagName property.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table for all of the derived classes for associated domain class 'FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd'.  Derived classes are added as necessary 
		/// by the MonikerTagName property.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion // Cached metadata

		#region Constructor/Reset
		/// <summary>
		/// FBAndSerializerBase Constructor.
		/// </summary>
		protected FBAndSerializerBase()
		{
		}

		/// <summary>
		/// Resets the serializer to a like-new state.
		/// </summary>
		/// <remarks>
		/// WARNING: This method is not intended to be called by user code.
		/// </remarks>
		public override void Reset()
		{
			// reset the base implementation.
			base.Reset();
			// Clearing both tables makes the next TryCreateInstance or TryCreateMonikerInstance
			// call rebuild them from current metadata.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion //Constructor/Reset

		#region Public Serialization Methods

		#region Metadata serialization
		/// <summary>
		/// The default xml element name associated with class FBAnd.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// This tag must differ from every descendant's tag, or TryCreateInstance would
				// create an FBAnd for the descendant's element.
				return "fBAnd";
			}
		}

		/// <summary>
		/// The default moniker element name associated with class FBAnd.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "fBAndMoniker";
			}
		}

		/// <summary>
		/// The moniker xml attribute name associated with class FBAnd.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// References to a block are written and read through this attribute, so blocks
				// within one network are told apart by their names.
				return "name";
			}
		}

		#endregion Metadata serialization

		#region Read methods

		/// <summary>
		/// Reads a FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd instance from the xml input provided.
		/// </summary>
		/// <param name="serializationContext">The decl context.</param>
		/// <param name="element">The given ModelElement instance populated in the resulting model.</param>
		/// <param name="reader">The given xml input from which to deserialize.</param>
		/// <returns>void</returns>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Sanity checks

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

			#endregion // Sanity checks			

			#region Perform serialization

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <fBAnd/> has no children to walk, and a failure while
			// reading attributes stops all further reading of this element.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// move to the first child node
				SerializationUtilities.SkipToFirstChild(reader);

				// Read any custom extensions.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// while all attempted element reads succeeded, and the reader hasn't hit the first non-element node (ie: the end tag)
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// Read in sub Elements.
					this.ReadElements(serializationContext, element, reader);

					// if we failed to read each child, but current node is an element type we couldn't successfully process
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// A nested element with this block's own tag should have been consumed by
						// ReadElements; reaching here with it means the element loop would
						// otherwise report it as unexpected.
						Debug.Assert(reader.LocalName != this.XmlTagName, "Should have been read by ReadElements");
						
						// any default error...
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

						// Skip the outermost element ourselves.
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This runs whether or not children were read, so the reader always ends past this
			// element's end tag and the caller can continue with the next sibling.
			SerializationUtilities.Skip(reader);	// Skip the outermost node
						
			#endregion // Perform serialization
		}

		/// <summary>
		/// Reads the custom attributes defined on the given element, applying each to the passed in element instance.
		/// </summary>
		/// <param name="serializationContext">The decl context.</param>
		/// <param name="element">The given ModelElement instance populated in the resulting model.</param>
		/// <param name="reader">The given xml input from which to deserialize.</param>
		/// <returns>void</returns>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// invoke base (implemented by our base serializer) to read in all inherited custom attributes.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			FBAnd instanceOfFBAnd = element as FBAnd;
			if (!serializationContext.Result.Failed)
			{
				#region Read property NumberOfInputs

				string valueOfNumberOfInputs = ((SafetyApplicationLanguageSerializationHelper)SafetyApplicationLanguageSerializationHelper.Instance).ReadAttribute(serializationContext, element, reader, "numberOfInputs");
				// A missing attribute leaves NumberOfInputs untouched, which is how a value
				// written with the default omitted comes back as the default.
				if (valueOfNumberOfInputs != null)
				{
					short decodedValueOfNumberOfInputs;
					// Values that do not parse as a short, such as "abc" or "40000", are reported
					// as ignored and do not fail the load; the block keeps its current value.
					if (SerializationUtilities.TryGetValue<short>(
					    serializationContext, 
					    valueOfNumberOfInputs, 
					    out decodedValueOfNumberOfInputs))
					{	// could read the value as a applicable property value, so assign the value.
						// instanceOfFBAnd comes from an "as" cast, so this assignment assumes the
						// element passed in really is an FBAnd.
						instanceOfFBAnd.NumberOfInputs = decodedValueOfNumberOfInputs;
					}
					else
					{	// could not read the value as a applicable property value, so generate error WarningIgnoredPropertyValue.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), valueOfNumberOfInputs);
					}
				}

				#endregion //Read property NumberOfInputs
			}
		}

		/// <summary>
		/// Read in elements.
		/// </summary>
		/// <param name="serializationContext">The decl context.</param>
		/// <param name="element">The given ModelElement instance populated in the resulting model.</param>
		/// <param name="reader">The given xml input from which to deserialize.</param>
		/// <returns>void</returns>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Calls try to create an instance.  
		/// </summary>
		/// <remarks>
		/// The current instance is not created, but could be the result when overridden in the serializer that derived from this one.
		/// </remarks>
		/// <param name="serializationContext">The decl context.</param>
		/// <param name="reader">The given xml input from which to deserialize.</param>
		/// <param name="partition">The given ModelElement to populate.</param>
		/// <returns>Model element to read in if suceeded, otherwise defer to the base's reading code.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Sanity checks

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

			#endregion // Sanity checks			
			
			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlElementName = reader.LocalName;	

				// The element's own tag is matched first; only other tag names fall back to the
				// derived-class table.
				if (string.Compare(xmlElementName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);	// create the parent FBAnd instance.
				}
				else
				{
					// The table is built lazily on first use and cleared by Reset, so metadata
					// changes take effect after a reset.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo currentDomainClass;
					// Tag names not belonging to FBAnd or any registered descendant yield null,
					// which tells the caller this serializer did not recognise the element.
					if (this.derivedClasses.TryGetValue(xmlElementName, out currentDomainClass) && currentDomainClass != null)
					{
						// next invoke the code generated serializer that maps to the current element, and allow it to create the element
						element = (serializationContext.Directory.GetSerializer(currentDomainClass.Id) as FBAndSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Internal implementation of CreateInstance specialized to create an instance of the associated domain class
		/// when reading the associated xml element.
		/// </summary>
		/// <param name="serializationContext">The decl context.</param>
		/// <param name="reader">The given xml input from which to deserialize.</param>
		/// <param name="partition">The given ModelElement to populate.</param>
		/// <returns>The created element instance.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string valueOfId = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id is not an error: a fresh Guid is generated and only a
				// warning is recorded, so the element still loads.
				if (string.IsNullOrEmpty(valueOfId))
				{
					// Input may include no id, in which case we generate one and warn			
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed Id throws here and is turned into an InvalidPropertyValue
					// message below, after which null is returned and no element is created.
					id = new System.Guid(valueOfId);
				}		
				return new FBAnd(
					partition, 
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), valueOfId);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), valueOfId);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), valueOfId);
			}

			// Fall through to indicate that instance didn't get created.
			return null;
		}

		/// <summary>
		/// Creates a lookup table between known 'xml element name' and corresponding 'domain class info' for
		/// all domain classes that derive from FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd.
		/// </summary>
		/// <remarks>
		/// This method is expected to be called exactly once by the 'TryCreateInstance' method.  
		/// </remarks>		
		/// <param name="serializationContext">The serialization context used to get the serializer.</param>
		/// <param name="domainDataDirectory">The domain data directory contains Meta-data info.</param>
		/// <returns>void</returns>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Lookups use the current culture, matching the comparison in TryCreateInstance.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			
			ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBAndBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo info in allDerivedClasses)
				{
					// Do not include abstract classes.
					if (!info.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer domainClassXmlSerializer = serializationContext.Directory.GetSerializer(info.Id);
						if (domainClassXmlSerializer != null)
						{
							// If the class being serialized has an element tag name, we add it to our lookup table so we can do an optimal look up later on.
							string xmlElementName = domainClassXmlSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlElementName))
							{
								// Add throws on a duplicate key, so two non-abstract descendants
								// sharing one XmlTagName would break table construction.
								this.derivedClasses.Add(xmlElementName, info);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Calls try to create a moniker instance.  
		/// </summary>
		/// <remarks>
		/// The current instance is not created, but could be the result when overridden in the serializer that derived from this one.
		/// </remarks>
		/// <param name="serializationContext">The decl context.</param>
		/// <param name="reader">The given xml input from which to deserialize.</param>
		/// <param name="sourceRolePlayer">The ModelElement role player to populate.</param>
		/// <param name="relDomainClassId">The related DomainClass Guid Id.</param>
		/// <param name="partition">The given ModelElement to populate.</param>
		/// <returns>The moniker element to read in if suceeded, otherwise defer to the base's reading code.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Sanity checks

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

			#endregion // Sanity checks			


			Moniker moniker = null; 
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlElementName = reader.LocalName;	

				if (string.Compare(xmlElementName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);	// create the parent FBAnd instance.
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo currentDomainClass;
					if (this.derivedClassMonikers.TryGetValue(xmlElementName, out currentDomainClass) && currentDomainClass != null)
					{
						// next invoke the code generated serializer that maps to the current element, and allow it to create the element
						moniker = (serializationContext.Directory.GetSerializer(currentDomainClass.Id) as FBAndSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}

				}
			}
			return moniker;
		}

		/// <summary>
		/// Internal implementation of CreateMonikerInstance specialized to create an instance of the associated domain class
		/// when reading the associated xml element.
		/// </summary>
		/// <param name="serializationContext">The decl context.</param>
		/// <param name="reader">The given xml input from which to deserialize.</param>
		/// <param name="sourceRolePlayer">The ModelElement role player to populate.</param>
		/// <param name="relDomainClassId">The related DomainClass Guid Id.</param>
		/// <param name="partition">The given ModelElement to populate.</param>
		/// <returns>The created moniker instance.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerValue = ((SafetyApplicationLanguageSerializationHelper)SafetyApplicationLanguageSerializationHelper.Instance).ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A reference without a name attribute, or with an empty one, is reported as a missing
			// moniker and produces no link.
			if (string.IsNullOrEmpty(monikerValue))
			{
				// generate an error for the missing moniker
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			// Create moniker for roleplayer and hook it up
			DomainRelationshipXmlSerializer domainRelationshipXmlSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// The name is turned into an unresolved reference to an FBAnd; it is resolved against
			// the store later, not here.
			Moniker moniker = domainRelationshipXmlSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBAndBase.DomainClassId, monikerValue, partition.Store);
			moniker.Location = serializationContext.Location;
			
			// Line and column are recorded only when the reader tracks positions, so error
			// messages for unresolved references can point into the file.
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		/// <summary>
		/// Creates a lookup table between known 'moniker element name' and corresponding 'domain class info' for
		/// all domain classes that derive from FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd.
		/// </summary>
		/// <remarks>
		/// This method is expected to be called exactly once by the 'TryCreateMonikerInstance' method.  
		/// </remarks>		
		/// <param name="serializationContext">The serialization context used to get the serializer.</param>
		/// <param name="domainDataDirectory">The domain data directory contains Meta-data info.</param>
		/// <returns>void</returns>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBAndBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo info in allDerivedClasses)
				{
					// Unlike the element table, abstract descendants are included here, since a
					// reference may name any descendant.
					DomainClassXmlSerializer domainClassXmlSerializer = serializationContext.Directory.GetSerializer(info.Id);
					if (domainClassXmlSerializer != null)
					{
						// If the class being serialized has an element tag name, we add it to our lookup table so we can do an optimal look up later on.
						string xmlElementName = domainClassXmlSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlElementName))
						{
							// Add throws if two descendants share a moniker tag name.
							this.derivedClassMonikers.Add(xmlElementName, info);
						}
					}
				}
			}
		}

		#endregion // Read methods
		
		#region Write methods

		/// <summary>
		/// Writes a moniker instance from the element provided to the xml output provided.
		/// </summary>
		/// <param name="serializationContext">The encl context.</param>
		/// <param name="element">The given ModelElement instance to serialize from.</param>
		/// <param name="writer">The given xml output to which to serialize.</param>
		/// <param name="sourceRolePlayer">The ModelElement role player to populate.</param>
		/// <param name="relSerializer">The related DomainRelation instance to serialize from</param>
		/// <returns>void</returns>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Sanity checks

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
			#endregion // Sanity checks			
			// The relationship serializer decides the reference text, so the name written here is
			// whatever form it chooses, qualified or not.
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			((SafetyApplicationLanguageSerializationHelper)SafetyApplicationLanguageSerializationHelper.Instance).WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes an instance of FenteFen.SALDesigner.SafetyApplicationLanguage.FBAnd to the xml output provided.
		/// </summary>
		/// <param name="serializationContext">The encl context.</param>
		/// <param name="element">The given ModelElement instance to serialize from.</param>
		/// <param name="writer">The given xml output to which to serialize.</param>
		/// <param name="rootElementSettings">The ModelElement role player to populate.</param>
		/// <returns>void</returns>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Sanity checks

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
			#endregion // Sanity checks			

			// write the outermost element.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Write under the default namespace...explicitly qualify this element...
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);

				// Ensure that direct children will also have their xml tag's explicitly qualified, 
				// but use the correct schema target namespace instead.
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				// just write with no namespace qualification!
				writer.WriteStartElement(this.XmlTagName);
			}

			// Write the version of the DSL version
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// First write out the unique id...

			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			

			// Next write out any custom attributes.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Write out the extensions made by any serilization extensions preceding any elements.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
				
			// Write out the rest of the sub elements.

			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			// close the outermost element.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the custom attributes defined on the given element as xml attributes to the xml output provided.
		/// </summary>
		/// <param name="serializationContext">The encl context.</param>
		/// <param name="element">The given ModelElement instance to serialize from.</param>
		/// <param name="writer">The given xml output to which to serialize.</param>
		/// <returns>void</returns>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// invoke base (implemented by our base serializer) to write out all inherited custom attributes.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// continue writing out all of the custom attributes on the current component
			FBAnd instanceOfFBAnd = element as FBAnd;  
			if (!serializationContext.Result.Failed)
			{
				#region Write property NumberOfInputs
				
				short valueToWriteForNumberOfInputs = instanceOfFBAnd.NumberOfInputs;
				// The comparison below is against the formatted string, not the short, so the
				// format produced here must render two as exactly "2" for the default check to
				// work.
				string valueStringToWriteForNumberOfInputs = SerializationUtilities.GetString<short>(serializationContext, valueToWriteForNumberOfInputs);
				if (!serializationContext.Result.Failed)
				{
					// The attribute is omitted when it equals the default "2", so a reader that
					// finds no numberOfInputs attribute must leave the property at its default;
					// changing the default here without changing the domain property would
					// silently change loaded files. WriteOptionalPropertiesWithDefaultValue forces
					// it out regardless.
					if ((serializationContext.WriteOptionalPropertiesWithDefaultValue) || String.CompareOrdinal(valueStringToWriteForNumberOfInputs, "2") != 0)
					{
						((SafetyApplicationLanguageSerializationHelper)SafetyApplicationLanguageSerializationHelper.Instance).WriteAttributeString(serializationContext, element, writer, "numberOfInputs", valueStringToWriteForNumberOfInputs);
					}
				}

				#endregion //Write property NumberOfInputs
			}
		}

		/// <summary>
		/// Write sub elements.
		/// </summary>
		/// <param name="serializationContext">The encl context.</param>
		/// <param name="element">The given ModelElement instance to serialize from.</param>
		/// <param name="writer">The given xml output to which to serialize.</param>
		/// <returns>void</returns>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Defer to base class (if it has any impl.) to write out any mixins that it defines before the rest of our content.
			base.WriteElements(serializationContext, element, writer);
		}
		
		/// <summary>
		/// Calculates the fully qualified name of the ModelElement provided.
		/// </summary>
		/// <param name="directory">The owning directory for all related serializers.</param>
		/// <param name="element">The element for which a qualified name needs to be calculated.</param>
		/// <returns>string value of the fully qualified name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Sanity checks

			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion // Sanity checks			

			// instance comes from an "as" cast, so a non-FBAnd element here fails on the next
			// line.
			FBAnd instance = element as FBAnd;
			string instanceName = instance.Name;
			string qualifierName = null;

			// The qualified name is the network's qualified name followed by the block name; a
			// block with no network is named "/Name".
			ModelElement owner = instance.Network;
			if (owner != null)
			{
				// Let the owner serializer calculate the qualified name, since this implementation may be overridden.
				qualifierName = directory.GetSerializer(owner.GetDomainClass().Id).CalculateQualifiedName(directory, owner);
			}

			// For example, a block "And1" in a network whose qualified name is empty becomes
			// "/And1".
			if (string.IsNullOrEmpty(qualifierName))
			{
				return string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "/{0}", instanceName);
			}

			// If the qualifierName doesn't already include some root information, prepend a '/' to make it fully qualified...
			if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(qualifierName))
			{
				return string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0}/{1}", qualifierName, instanceName);
			}

			return string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "/{0}/{1}", qualifierName, instanceName);
		}
		#endregion // Write methods

		#region Qualified Name methods

		/// <summary>
		/// Determines the qualifier aka the container aka the owner for the element provided.
		/// </summary>
		/// <param name="directory">The gihen owning directory for all related serializers.</param>
		/// <param name="element">The element for which an owner is being queried.</param>
		/// <returns>The qualified name of the owner for the current element, or string.Empty if no implicit qualification can be assumed from the given element.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Sanity checks
			
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion // Sanity checks

			FBAnd instance = element as FBAnd;
			// Recursively navigate up all owners aka qualifiers aka containers to determine the fully qualified name.
			ModelElement parent = instance.Network;
			if (parent != null)
			{
				// Qualification is delegated upward, so the qualifier comes from the network's own
				// serializer rather than from this block.
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
			// A block outside any network has no implicit qualifier, so its references must carry
			// the full name.
			return string.Empty;
		}
		#endregion // Qualified Name methods

		#endregion // Public Serialization Methods

	}

	/// <summary>
	/// The default xml serializer implementation for class FBAnd, which maps an instance of this class to 
	/// xml form, and vice-versa.
	/// </summary>
	/// <remarks>
	/// FBAndSerializer provides an extensibility point for custom serialization behavior for
	/// instances of class FBAnd.
	/// </remarks>
	public class FBAndSerializer : FBAndSerializerBase
	{	
		/// <summary>
		/// Default constructor.
		/// </summary>
		public FBAndSerializer()
		{
		}
	}
}
