using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// DomainClass FBLoadSensingSerializerBase
	/// </summary>
	public abstract class FBLoadSensingSerializerBase : AnalogFunctionBlockSerializer
	{
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructor
		/// </summary>
		protected FBLoadSensingSerializerBase() {
		}

		/// <summary>
		/// Resets the serializer.
		/// </summary>
		/// <remarks>Is called before the serialize is starting.</remarks>
		public override void Reset() {
			// Clearing the lookup tables forces them to be rebuilt against the directory of the
			// next serialization run.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// XmlTagName Property
		/// </summary>
		public override string XmlTagName 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBLoadSensing";
			}
		}

		/// <summary>
		/// MonikerTagName Property
		/// </summary>
		public override string MonikerTagName 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBLoadSensingMoniker";
			}
		}

		/// <summary>
		/// MonikerAttributeName Property
		/// </summary>
		public override string MonikerAttributeName 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "name";
			}
		}

		/// <summary>
		/// Serializes the element from the XML reader.
		/// </summary>
		/// <param name="serializationContext">A serialization context.</param>
		/// <param name="element">The instance of the <see cref="ModelElement"/>-derived class being serialized.</param>
		/// <param name="reader">An XML Reader that is wrapping the input stream.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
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

			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// Each pass lets ReadElements consume what it recognizes; an element still left
				// afterwards is reported and skipped so the loop always moves forward and an
				// unknown tag cannot stall it.
				while (!serializationContext.Result.Failed && (!reader.EOF && reader.NodeType == XmlNodeType.Element))
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves the reader past this element's end tag, or past the empty element, so the
			// caller continues on the next sibling whether or not the body was read.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads all the properties stored as attributes for the current element instance.
		/// </summary>
		/// <param name="serializationContext">A serialization context.</param>
		/// <param name="element">The instance of the <see cref="ModelElement"/>-derived class being serialized.</param>
		/// <param name="reader">An XML Reader that is wrapping the input stream.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			FBLoadSensing dslclass = element as FBLoadSensing;

			if (!serializationContext.Result.Failed)
			{
				string outsideString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "outside");
				if (outsideString != null)
				{
					bool outsideValue;
					if (SerializationUtilities.TryGetValue(serializationContext, outsideString, out outsideValue))
						dslclass.Outside = outsideValue;
					else
					{
						// Invalid property value - recover by ignoring the value
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "outside", typeof(bool), outsideString);
					}
				}
			}
		}

		/// <summary>
		/// Reads all the child elements that pertain to the current element instance.
		/// </summary>
		/// <param name="serializationContext">A serialization context.</param>
		/// <param name="element">The instance of the <see cref="ModelElement"/>-derived class being serialized.</param>
		/// <param name="reader">An XML Reader that is wrapping the input stream.</param>
		/// <remarks>This method uses the <see cref="XmlReader"/> to query element content. 
		/// If the <see cref="XmlReader"/> exposes a Document Object Model (DOM), 
		/// you can use a <see cref="System.Xml.XmlDocument"/> to provide more complex 
		/// queries over the element content.</remarks>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) {
			base.ReadElements(serializationContext, element, reader);
			FBLoadSensing dslclass = element as FBLoadSensing;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				ReadChildElements(serializationContext, dslclass, reader);
			}
		}

		private static void ReadChildElements(SerializationContext serializationContext, FBLoadSensing element, XmlReader reader) {
			// Only a child named exactly "loadSensingTableRows" is consumed here; any other
			// element is left in place for the caller to report as unexpected.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element && string.Compare(reader.LocalName, "loadSensingTableRows", StringComparison.CurrentCulture) == 0)
			{
				// An empty "<loadSensingTableRows/>" has no end tag, so it is skipped whole;
				// stepping to a first child would read past it into the next sibling.
				if (reader.IsEmptyElement)
				{
					SerializationUtilities.Skip(reader);
				}
				else
				{
					SerializationUtilities.SkipToFirstChild(reader);
					ReadLoadSensingHasTableInstances(serializationContext, element, reader);
					// Leaves the closing tag of the "loadSensingTableRows" wrapper after the rows
					// have been read.
					SerializationUtilities.Skip(reader);
				}
			}
		}

		private static void ReadLoadSensingHasTableInstances(SerializationContext serializationContext, FBLoadSensing element, XmlReader reader) {
			while (!serializationContext.Result.Failed && (!reader.EOF && reader.NodeType == XmlNodeType.Element))
			{
				// Each child under "loadSensingTableRows" is first tried as the full link form;
				// the link's FBLoadSensing role is set to this block before its own serializer
				// reads it, so the link is connected to its source before its contents are read.
				LoadSensingHasTable loadSensingHasTable = serializationContext.Directory.GetSerializer(LoadSensingHasTable.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as LoadSensingHasTable;
				if (loadSensingHasTable != null)
				{
					DomainRoleInfo.SetRolePlayer(loadSensingHasTable, LoadSensingHasTable.FBLoadSensingDomainRoleId, element);
					serializationContext.Directory.GetSerializer(loadSensingHasTable.GetDomainClass().Id).Read(serializationContext, loadSensingHasTable, reader);
				}
				else
				{
					// Fallback for the short form, where a row element appears directly without
					// its link wrapper: a warning is reported, then the row is attached through
					// the LoadSensingTableRows collection so the link is created implicitly, and
					// the row is read in place.
					LoadSensingTableRow loadSensingHasTable2 = serializationContext.Directory.GetSerializer(LoadSensingTableRow.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as LoadSensingTableRow;
					if (loadSensingHasTable2 != null)
					{
						ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(LoadSensingHasTable));
						element.LoadSensingTableRows.Add(loadSensingHasTable2);
						serializationContext.Directory.GetSerializer(loadSensingHasTable2.GetDomainClass().Id).Read(serializationContext, loadSensingHasTable2, reader);
					}
					else
					// The element could not be deserialized so skip over it in the XmlReader
					{
						// Unknown children are skipped so the loop advances; without this Skip the
						// reader would stay on the same element and the loop would never end.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Returns a new element that can be populated by the caller.
		/// </summary>
		/// <param name="serializationContext">A serialization context.</param>
		/// <param name="reader">An XML Reader that is wrapping the input stream.</param>
		/// <param name="partition">The partition that will contain the serialized element.</param>
		/// <remarks>This method will use the name of the element to locate the class
		/// serializer for the derived class, and delegate creation of the instance to it,
		/// ending the recursion of this method.
		/// <para>If no suitable constructor can be located then this method will return null.</para></remarks>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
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
				throw new ArgumentNullException("partition");
			}

			ModelElement newElement = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				var currentNodeName = reader.LocalName;
				// An exact tag match creates this class; any other tag is looked up among the
				// concrete descendants of FBLoadSensingBase and creation is handed to that class's
				// serializer. An unknown tag gives null and the caller decides what to do with it.
				if (string.Compare(currentNodeName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built lazily on first use and is cleared by Reset, so it
					// reflects the directory of the current load.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClasses.TryGetValue(currentNodeName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The cast assumes every serializer registered for a descendant derives
						// from FBLoadSensingSerializerBase; a null from the cast would throw here.
						newElement = ((serializationContext.Directory.GetSerializer(derivedClassInfo.Id)) as FBLoadSensingSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}

		/// <summary>
		/// Creates a new instance of the element.
		/// </summary>
		/// <param name="serializationContext">A serialization context.</param>
		/// <param name="reader">An XML Reader that is wrapping the input stream.</param>
		/// <param name="partition">The partition that will contain the serialized element.</param>
		/// <returns>ModelElement</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) {
			string valueString = reader.GetAttribute("Id");
			try
			{
				Guid newId;
				// A missing or empty Id is not fatal: a fresh Guid is generated and a warning is
				// reported, so the element still loads but gets a new identity on each load.
				if (string.IsNullOrEmpty(valueString))
				{
					newId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newId);
				}
				else
				{
					newId = new Guid(valueString);
				}
				return new FBLoadSensing(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, newId));
			}
			catch (ArgumentNullException) {
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), valueString);
			}
			catch (System.FormatException) {
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), valueString);
			}
			catch (OverflowException) {
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), valueString);
			}
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			var allDerivedClasses = domainDataDirectory.GetDomainClass(FBLoadSensingBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (var entry in allDerivedClasses)
				{
					// Abstract classes cannot be instantiated, so only concrete descendants are
					// mapped to element tags.
					if (entry.ImplementationClass.IsAbstract == false)
					{
						var serializer = serializationContext.Directory.GetSerializer(entry.Id);
						if (serializer != null)
						{
							var tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Dictionary.Add throws if two descendants declare the same tag
								// name, so element tag names must be unique across the hierarchy.
								derivedClasses.Add(tagName, entry);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a new <see cref="Moniker"/> that can be resolved by the caller.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">An XML Reader that is wrapping the input stream. The element
		/// must be positioned at the open tag of the moniker element.</param>
		/// <param name="sourceRolePlayer">The role player at the near end of the relationship</param>
		/// <param name="relDomainClassId">Domain relationship associated with the moniker</param>
		/// <param name="partition">The partition that will contain the serialized element.</param>
		/// <remarks>The element instance will be created by a class serializer capable of handling 
		/// the kind of element. If a suitable class serializer cannot be located then the method
		/// will return null. If the XmlReader is not positioned on an opening tag then the method
		/// will also return null.</remarks>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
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

			Moniker newMoniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				var currentNodeName = reader.LocalName;
				if (string.Compare(currentNodeName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(currentNodeName, out derivedClassInfo) && derivedClassInfo != null)
					{
						newMoniker = ((serializationContext.Directory.GetSerializer(derivedClassInfo.Id)) as FBLoadSensingSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}

		/// <summary>
		/// Returns a new element Moniker
		/// </summary>
		/// <param name="serializationContext">A serialization context.</param>
		/// <param name="reader">An XML Reader that is wrapping the input stream.</param>
		/// <param name="sourceRolePlayer">The role player at the near end of the relationship</param>
		/// <param name="relDomainClassId">Domain relationship associated with the moniker</param>
		/// <param name="partition">The partition that will contain the serialized element.</param>
		/// <returns>Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			string valueString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A reference without a name cannot be resolved; it is reported and null is returned
			// rather than creating an empty moniker.
			if (string.IsNullOrEmpty(valueString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			// Location, line and column are recorded so an unresolved reference can be reported at
			// its place in the file.
			Moniker newMoniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBLoadSensingBase.DomainClassId, valueString, partition.Store);
			newMoniker.Location = serializationContext.Location;
			var lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				newMoniker.Line = lineInfo.LineNumber;
				newMoniker.Column = lineInfo.LinePosition;
			}
			return newMoniker;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			var allDerivedClasses = domainDataDirectory.GetDomainClass(FBLoadSensingBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (var entry in allDerivedClasses)
				{
					// Unlike the element table, abstract descendants are also included, because a
					// reference names an existing element and creates nothing.
					var serializer = serializationContext.Directory.GetSerializer(entry.Id);
					if (serializer != null)
					{
						var tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							derivedClassMonikers.Add(tagName, entry);
						}
					}
				}
			}
		}

	   /// <summary>
		/// Serializes the Moniker of an element to the XML writer.
		/// </summary>
		/// <param name="serializationContext">A serialization context</param>
		/// <param name="element">The element to serialize</param>
		/// <param name="writer">An XmlWriter to receive the serialized XML.</param>
		/// <param name="sourceRolePlayer">The embedding element</param>
		/// <param name="relSerializer">The Serializer for the relationship</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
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
			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerString);
			// The element is written as a child tag named by MonikerTagName carrying one "name"
			// attribute; CreateMonikerInstance reads the same attribute back, so the tag, the
			// attribute name and the reference string from relSerializer must stay in step across
			// writing and reading.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the element to the XML writer.
		/// </summary>
		/// <param name="serializationContext">A serialization context.</param>
		/// <param name="element">The instance of the <see cref="ModelElement"/>-derived class being serialized.</param>
		/// <param name="writer">An <see cref="XmlWriter"/> to receive the serialized XML.</param>
		/// <param name="rootElementSettings">If this is non-null then the element being serialized is a root element and
		/// the settings object can be used to control additional settings associated with the root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings) {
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

			// Only a root element with a target namespace writes the namespace and the domain
			// model namespace declarations; nested elements inherit them from their parent.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
				writer.WriteStartElement(XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null) writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// Id is always written in "D" form, such as 00000000-0000-0000-0000-000000000000 style
			// with hyphens, which is the form CreateInstance parses back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for the root element, matching ReadExtensions on the
			// read side.
			if (rootElementSettings != null && !serializationContext.Result.Failed) SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
				WriteElements(serializationContext, element, writer);

			writer.WriteEndElement();
		}
		/// <summary>
		/// Serializes the properties as attributes to the XML writer.
		/// </summary>
		/// <param name="serializationContext">A serialization context.</param>
		/// <param name="element">The instance of the <see cref="ModelElement"/>-derived class being serialized.</param>
		/// <param name="writer">An XML Writer that can receive the serializer output.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) {
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FBLoadSensing dslclass = element as FBLoadSensing;
			if (!serializationContext.Result.Failed)
			{
				bool outsideValue = dslclass.Outside;
				string outsideValueAsString = SerializationUtilities.GetString(serializationContext, outsideValue);
				if (!serializationContext.Result.Failed)
				{
					// The attribute is left out when it equals "false" unless the context asks for
					// default values, so files stay small; the reader leaves Outside untouched
					// when the attribute is absent, which relies on false being the default of the
					// property.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(outsideValueAsString, "false") != 0)
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "outside", outsideValueAsString);
				}
			}
		}

		/// <summary>
		/// Serializes any children of the specified element. Since this is in the context of an element start
		/// tag, attribute values cannot anymore be written at this stage.
		/// </summary>
		/// <param name="serializationContext">A serialization context</param>
		/// <param name="element">The instance of the <see cref="ModelElement"/>-derived class being serialized</param>
		/// <param name="writer">An <see cref="XmlWriter"/> to receive the serialized XML</param>
		/// <remarks>This method is called after the <see cref="WritePropertiesAsAttributes"/> method.</remarks>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer) {
			base.WriteElements(serializationContext, element, writer);
			FBLoadSensing elementInstance = (element as FBLoadSensing);
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, elementInstance, writer);
			}
		}

		private static void WriteChildElements(SerializationContext serializationContext, FBLoadSensing element, XmlWriter writer) {
			// Write the role(s) that this element plays
			System.Collections.ObjectModel.ReadOnlyCollection<LoadSensingHasTable> loadSensingHasTables = LoadSensingHasTable.GetLinksToLoadSensingTableRows(element);
			// The "loadSensingTableRows" wrapper is written only when at least one row link
			// exists, so a block without rows produces no empty wrapper.
			if (!serializationContext.Result.Failed && loadSensingHasTables.Count > 0)
			{
				writer.WriteStartElement("loadSensingTableRows");
				foreach (LoadSensingHasTable loadSensingHasTable in loadSensingHasTables)
				{
					// Stops writing further rows once an error is recorded, but the wrapper is
					// still closed so the XML stays well formed.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					serializationContext.Directory.GetSerializer(loadSensingHasTable.GetDomainClass().Id).Write(serializationContext, loadSensingHasTable, writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Calculate QualifiedName for an Element
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
			 if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
            // The cast assumes the element is an FBLoadSensing; any other type leads to a
            // NullReferenceException on the next line.
            FBLoadSensing instance =element as FBLoadSensing;
			string unqualifiedName = instance.Name;
			string qualifier = null;
			ModelElement dslParent = instance.Network;
			if (dslParent != null)
			{
				qualifier = directory.GetSerializer(dslParent.GetDomainClass().Id).CalculateQualifiedName(directory, dslParent);
			}
			// Builds the path from the Network's qualified name. With no qualifier, a block named
			// "LS1" gives "/LS1"; with a fully qualified parent "/Net1" it gives "/Net1/LS1";
			// otherwise a leading slash is added, giving "/Net1/LS1" from "Net1".
			if (string.IsNullOrEmpty(qualifier)) return string.Format(CultureInfo.CurrentCulture, "/{0}", unqualifiedName);
			else if (SimpleMonikerResolver.IsFullyQualified(qualifier)) return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, unqualifiedName);
			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifier, unqualifiedName);
		}

		/// <summary>
		/// Retrieve the qualifying path from an element
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
			 if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			// A block outside any Network has an empty qualifier; otherwise the qualifier is
			// delegated to the Network's serializer.
			ModelElement dslParent = (element as FBLoadSensing).Network;
			if (dslParent != null)
			{
				return directory.GetSerializer(dslParent.GetDomainClass().Id).GetMonikerQualifier(directory, dslParent);
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// DomainClass FBLoadSensingSerializer
	/// </summary>
	public class FBLoadSensingSerializer : FBLoadSensingSerializerBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FBLoadSensingSerializer()
		{
		}
	}
}
