using Microsoft.VisualStudio.Modeling;
using System;
using System.Xml;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// This is an abstract base class for serializing elements of type FBCounterShape and all its descendants.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated Code.")]
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated Code.")]
	[SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Generated Code.")]
	public abstract class FBCounterShapeSerializerBase
		: AnalogFunctionBlockShapeSerializer
	{
		#region Domain class serializer implementation

		/// <summary>
		/// Lookup table of the XML tags of derived classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table of the moniker XML tags of derived classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructor for FBCounterShapeSerializerBase.
		///</summary>
		protected FBCounterShapeSerializerBase()
			: base()
		{
		}

		/// <summary>
		/// Reset this instance to its virgin state. The behavior is as if a new instance was just constructed,
		/// but this method can be invoked on existing instances.
		/// </summary>
		/// <remarks>The default implement is to set all resolved and unresolved ambiguities to null.</remarks>
		public override void Reset()
		{
			base.Reset();
			// Both lookup tables are rebuilt lazily on the next tag that does not match this
			// class, so clearing them here makes a reset instance pick up the current serializer
			// directory.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region XML tag name
		/// <summary>
		/// XmlTagName of the Domain Class element for instance of the domain class FBCounterShape
		/// </summary>
		public override string XmlTagName { [System.Diagnostics.DebuggerStepThrough] get { return @"fBCounterShape"; } }

		/// <summary>
		/// XmlTagName of the domain class moniker
		/// </summary>
		public override string MonikerTagName { [System.Diagnostics.DebuggerStepThrough] get { return @"fBCounterShapeMoniker"; } }

		/// <summary>
		/// Xml attribute used for the moniker key for the instance of the moniker - reserved for future use;
		/// </summary>
		public override string MonikerAttributeName { [System.Diagnostics.DebuggerStepThrough] get { return @"Id"; } }
		#endregion

		#region Read

		/// <summary>
		/// Read the attributes and sub-elements of the current XML element.
		/// </summary>
		/// <remarks>When this method is called the the Node cursor of the reader points to the XML element,
		/// that need to be processed. And when this method returns the Node cursor must still point to the
		/// when it was called.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="element">ModelBus instance that the deserialized data should be applied on.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check Preconditions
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
			#endregion

			// Serialize properties that have been made XmlAttribute.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// skip the current element, otherwise it has already reached the end of the current element and it should not be skipped.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// now check if the element has no child elements - in that case the reader has already read the element - no need to skip to next element.
				Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				
				// Read unknown extensions
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// iterate over child elements
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					// serialize the child elements
					this.ReadElements(serializationContext, element, reader);

					// Expecting here that there wasn't an unexpected xsd structure.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						// A child element that ReadElements left unconsumed is reported and
						// skipped, so the loop moves on to the next sibling instead of stopping at
						// the same node.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Skipping keeps the reader moving forward; without it an unexpected
						// element would be seen again on every pass of the loop.
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}

			// skip the current element
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		#endregion

		#region ReadElements

		/// <summary>
		/// Read the sub-elements of the current DomainClass element - call the base serializer for AnalogFunctionBlockShape
		/// </summary>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="element">ModelBus instance that the deserialized data should be applied on.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The counter shape adds no child elements of its own, so reading children is left to
			// the base serializer.
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion

		#region TryCreateInstance

		/// <summary>
		/// Try to create an instance of the parameter based on the info in the Xml Element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">Partition where this instance is to be created.</param>
		/// <returns>ModelElement instance created as a copy of the XmlElement.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Check Preconditions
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
			#endregion

			ModelElement result = null;
			// The result stays null when an earlier error was logged or the reader is not on a
			// start element; the caller gets no element and no exception.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string LocalName = reader.LocalName;
				// This uses a culture-sensitive ordinal-free comparison with the current culture,
				// the same rule the lookup tables use, so a tag matches here and in the table
				// alike.
				if (0 == String.Compare(LocalName, this.XmlTagName, StringComparison.CurrentCulture))
				{
					//everything checks out.
					result = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// reader is at the start of an element other than fBCounterShape - attempt to resolve with this root type nevertheless.
					// Try to construct the derived classes lookup table - if it hasn't already been created.
					if (this.derivedClasses == null)
					{
						// Built once per instance and kept until Reset; later unmatched tags reuse
						// it.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass;
					// A tag that is neither this class's nor any concrete descendant's leaves the
					// result null.
					if (this.derivedClasses.TryGetValue(LocalName, out derivedClass) && derivedClass != null)
					{
						// The descendant's own serializer creates the element, so the concrete
						// subtype named by the tag is instantiated rather than FBCounterShape.
						FBCounterShapeSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBCounterShapeSerializerBase;
						result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Create an instance of the parameter based on the info in the Xml Element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">Partition where this instance is to be created.</param>
		/// <returns>ModelElement instance created as a copy of the XmlElement.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// GetAttribute returns null when the attribute is absent, which takes the same path as
			// an empty value.
			string AttributeValue = reader.GetAttribute(@"Id");
			try
			{
				System.Guid id;

				// Guid does not have an Empty - so, exceptions could get thrown if the xml had empty - generate an id instead.
				if (String.IsNullOrEmpty(AttributeValue))
				{
					// A missing or empty Id still yields an element, with a fresh id, and a
					// MissingId message is logged rather than failing the load.
					id = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed value throws FormatException here, and the handlers below log it
					// and return null instead of an element.
					id = new System.Guid(AttributeValue);
				}

				// The element keeps the id from the file, so monikers elsewhere in the document
				// that name this id can resolve to it.
				return new FBCounterShape(partition, new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id));
			}
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(System.Guid), AttributeValue);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(System.Guid), AttributeValue);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(System.Guid), AttributeValue);
			}
			// Reached only after one of the handlers has logged an invalid Id.
			return null;
		}

		/// <summary>
		/// Construct a dictionary associating the XML tag of derived class with the all derived class's DomainClassInfo.
		/// </summary>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="domainDataDirectory">DomainDataDirectory containing DomainDataDirectory objects.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The comparer matches the String.Compare rule in TryCreateInstance, so lookups here
			// follow the same culture-dependent equality.
			Dictionary<string, DomainClassInfo> derivedClassesLookupTable = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBCounterShapeBase.DomainClassId).AllDescendants;

			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDerivedClasses)
				{
					// Abstract descendants are left out because an instance cannot be created for
					// them; the moniker table keeps them, since a moniker only names an element
					// and creates none.
					if (!domainClassInfo.ImplementationClass.IsAbstract)
					{
						// Get the DomainClassXmlSerializer for this instance.
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						if (serializer != null)
						{
							string TagName = serializer.XmlTagName;
							if (!String.IsNullOrEmpty(TagName))
							{
								// Dictionary.Add throws ArgumentException if two concrete
								// descendants report the same tag name, so tag names must be
								// unique within the hierarchy.
								derivedClassesLookupTable.Add(TagName, domainClassInfo);
							}
						}
					}
				}
			}
			// The field is assigned only once the table is complete, so a throw while building
			// leaves it null and the build is tried again next time.
			this.derivedClasses = derivedClassesLookupTable;
		}
		#endregion

		#region TryCreateMonikerInstance

		/// <summary>
		/// Try to create an instance of the specified moniker and add it to the root list.
		/// </summary>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="sourceRolePlayer">The source role player of the parent relationship.</param>
		/// <param name="relDomainClassId">The domain class id of the relationship that contains this moniker.</param>
		/// <param name="partition">Partition where this instance is to be created.</param>
		/// <returns>The moniker that was created.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Check Preconditions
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
			#endregion

			Moniker moniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string LocalName = reader.LocalName;

				// Only the moniker tag is accepted here, not the element tag; fBCounterShape would
				// go through the lookup table and miss.
				if (0 == String.Compare(LocalName, this.MonikerTagName, StringComparison.CurrentCulture))
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// reader is at the start of an element other than fBCounterShapeMoniker - attempt to resolve with this root type nevertheless.
					// Try to construct the derived classes lookup table - if it hasn't already been created.
					if (this.derivedClassMonikers == null)
					{
						// Built once per instance and kept until Reset, like the instance table.
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass;
					if (this.derivedClassMonikers.TryGetValue(LocalName, out derivedClass) && derivedClass != null)
					{
						FBCounterShapeSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBCounterShapeSerializerBase;
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Create an instance of the given moniker.
		/// </summary>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="sourceRolePlayer">The source role player of the parent relationship.</param>
		/// <param name="relDomainClassId">The domain class id of the relationship that contains this moniker.</param>
		/// <param name="partition">Partition where this instance is to be created.</param>
		/// <returns>The moniker that was created.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// A missing attribute gives null or empty and is handled below, which is why the catch
			// blocks do not need ArgumentNullException.
			string monikerAttributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);

			if (String.IsNullOrEmpty(monikerAttributeValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				// @Id is a Guid, ensure it's valid
				Guid guidValue = new Guid(monikerAttributeValue);
				// guid properties of monikers are serialized using the "D" format, so make sure
				// that's how we serialize it here.
				monikerAttributeValue = guidValue.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key always carries FBCounterShapeBase.DomainClassId, even when a derived
				// serializer builds the moniker through the lookup table.
				Moniker result = new Moniker(new MonikerKey(monikerAttributeValue, relDomainClassId, FBCounterShapeBase.DomainClassId, partition.Store), partition.Store);

				// set the location of the moniker for error reporting during resolution
				result.Location = serializationContext.Location;
				// Line and column are set only when the reader exposes IXmlLineInfo; otherwise the
				// moniker carries just the file location for resolution errors.
				IXmlLineInfo LineInfo = reader as IXmlLineInfo;
				if (LineInfo != null)
				{
					result.Line = LineInfo.LineNumber;
					result.Column = LineInfo.LinePosition;
				}

				return result;
			}
			catch (System.FormatException)
			{
				// Returning null after logging lets the caller go on reading the remaining
				// elements.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerAttributeValue);
				return null;
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerAttributeValue);
				return null;
			}
		}

		/// <summary>
		/// Construct a dictionary associating the XML tag of a derived class moniker with the all derived class's DomainClassInfo.
		/// </summary>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="domainDataDirectory">DomainDataDirectory containing DomainDataDirectory objects.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Dictionary<string, DomainClassInfo> derivedMonikersLookupTable = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBCounterShapeBase.DomainClassId).AllDescendants;

			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo domainClassInfo in allDerivedClasses)
				{
					// Get the DomainClassXmlSerializer for this instance.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					// Descendants without a registered serializer are left out, so their moniker
					// tags are never recognized here.
					if (serializer != null)
					{
						string TagName = serializer.MonikerTagName;

						if (!String.IsNullOrEmpty(TagName))
						{
							// As with the instance table, a duplicate moniker tag among
							// descendants makes Add throw.
							derivedMonikersLookupTable.Add(TagName, domainClassInfo);
						}
					}
				}
			}
			this.derivedClassMonikers = derivedMonikersLookupTable;
		}
		#endregion

		#region WriteMoniker

		/// <summary>
		/// Save the moniker to this element.
		/// </summary>
		/// <remarks>
		/// The implementation of this method must add child elements or attributes to the current element.
		/// 
		/// NOTE: it must not modify the Xml stream itself - in particular it must not write any
		/// EndElements or the serializer will fail.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="element">The element to be saved.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="sourceRolePlayer">The source role player of the parent relationship.</param>
		/// <param name="relSerializer">The relSerializer for the relationship.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Check Preconditions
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
			#endregion

			// Serialize the moniker name.
			string monikerName = this.CalculateQualifiedName(serializationContext.Directory, element);

			// The moniker element holds only the Id attribute; its value is the element id in "D"
			// form, matching what CreateMonikerInstance normalizes on read.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerName);
			writer.WriteEndElement();
		}
		#endregion

		#region Write

		/// <summary>
		/// Save the specified element including all properties, sub-elements and relationships.
		/// </summary>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="element">The element to be saved.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="rootElementSettings">Optional RootElementSettings, will be non-null if this call
		/// is for the root element of an Xml document.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Check Preconditions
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
			#endregion

			// The namespace and the domain model namespace declarations are written only on a
			// document root that has a schema namespace; nested shapes inherit it.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Serialize the Id of the element.
			writer.WriteAttributeString(@"Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Serialize properties that have been made XmlAttribute.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// write out if any extension info exists.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extension data is written only for the root element, matching the read side,
				// which reads extensions right after the first child.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// After a failure the children are not written, but the start element is still closed
			// below so the XML stays balanced.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			// Always reached once the start element is written, so every WriteStartElement above
			// is closed even when serialization has failed.
			writer.WriteEndElement();
		}
		#endregion

		#region WriteElements
		
		/// <summary>
		/// Serializes the sub-elements of the current DomainClass - call the base type.
		/// </summary>
		/// <param name="serializationContext">SerializationContext that is to be logged to if there are any errors</param>
		/// <param name="element">The element to be saved.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// The counter shape adds no child elements of its own, so writing children is left to
			// the base serializer.
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion

		#region CalculateQualifiedName
		/// <summary>
		/// Override this method if the given domain class (non abstract) must have different domain qualified names
		/// for different instances.
		///  This method must return the name of the specified model element so that the element name is part of the qualified name
		/// </summary>
		/// <param name="directory">The serializer directory to look the serializer.</param>
		/// <param name="element">The element whose name is requested.</param>
		/// <returns>The qualified name for the given domain class instance.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{

			#region Check Preconditions
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			#endregion

			// The element must be an FBCounterShape; the "as" cast gives null for any other type
			// and the call to Id then throws NullReferenceException. The qualified name is just
			// the id in "D" form, so it matches the Id attribute written by Write.
			return ((element as FBCounterShape)).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		#endregion

		#region GetMonikerQualifier
		/// <summary>
		/// This method is used to determine if moniker fix up is required to fix up an instance of the domain
		/// model type that the serializer serializes.
		/// <para>Default implementation returns empty string meaning that it does not need any monikerfix up.</para>
		/// <para>Override this method if the given domain class (non abstract) instances can only be resolved using
		/// unresolved monikers. Examples include the cases where the domain class is non-instantiatible through
		/// constructor chaining.</para>
		/// </summary>
		/// <param name="directory">The serializer directory to look the serializer.</param>
		/// <param name="element">The element whose qualifier is requested.</param>
		/// <returns>The qualifier to use for moniker fixup, and creation of monikers to fix up.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Preconditions
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			#endregion

			// An empty qualifier means these shapes need no moniker fix-up; they are resolved by
			// id alone.
			return string.Empty;
		}
		#endregion
	}
}
