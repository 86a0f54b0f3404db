namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using System.Xml;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Drawing;
	#region CommentBoxShape
	/// <summary>
	/// The serializer for CommentBoxShape objects.  Reads and writes CommentBoxShape instances stored as 
	///  &amp;lt;commentBoxShape&amp;gt; elements.  Also handles reading domain-derived instances
	///  and can write or read domain monikers for an instance of this class.
	/// </summary>
	public abstract class CommentBoxShapeSerializerBase : NodeShapeSerializer
	{
		/// <summary>
		/// Lookup table of derived class tag names to their domain classes.
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Lookup table of derived class moniker tag names to their domain classes.
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructor
		/// </summary>
		protected CommentBoxShapeSerializerBase()
		{
		}

		/// <summary>
		/// Clears the cached lookup tables.
		/// </summary>
		public override void Reset()
		{
			// The tables are dropped after the base reset. They are rebuilt lazily on first use,
			// so descendants registered after the reset are picked up.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// Return Xml tag name for this serializer
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "commentBoxShape"; }
		}
		/// <summary>
		/// Return moniker Xml tag name for this serializer
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "commentBoxShapeMoniker"; }
		}
		/// <summary>
		/// Return moniker's attribute name for unique Id
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#region Reading
		/// <summary>
		/// Reads CommentBoxShape element for operation 'Load'.
		/// </summary>
		/// <param name="serializationContext">context for serialization</param>
		/// <param name="element">Preexisting element to modify, is null if element does not already exist</param>
		/// <param name="reader">The XmlReader to read the data from.  At the end of the call, this must be positioned at the EndElement for the same tag with which it started.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Assertions and initial code verification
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
			#endregion
			// Read XML attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Child elements are read only when the attribute pass succeeded and the element has
			// content. An empty element such as <commentBoxShape Id="..."/> goes straight to the
			// final Skip.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Extensions must be read before the loop because they appear as the first
				// children. Moving this call would make ReadElements meet them first and report
				// them as unexpected.
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// Each pass lets ReadElements consume the children it knows. Whatever is still
				// positioned on an element afterwards is reported and skipped, so one unknown
				// child cannot stall the loop.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// Read XML elements
					ReadElements(serializationContext, element, reader);
					// Catch unrecognized xml elements
					if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This consumes the end tag, or the empty element itself, and leaves the reader at the
			// next sibling as callers require. It runs even after a failure.
			SerializationUtilities.Skip(reader); //EndElement
			return;
		}
		/// <summary>
		/// Deserialize domain attributes from the reader's attribute set
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <Param name="element">Associated element.</Param>
		/// <Param name="reader">Reader positioned at an XmlElement</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Type specific attribute processing
			// Read XML attributes for this type
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The element must be a CommentBoxShape. Any other type gives a null instance here,
			// and a present alignment attribute would then fail when assigned.
			CommentBoxShape instance = element as CommentBoxShape;
			// Read all attributes as properties
			if (!serializationContext.Result.Failed)
			{
				string attribValue = null;
				// A missing alignment attribute leaves the property at its current value. The
				// writer omits the attribute when the value is MiddleCenter, so MiddleCenter is
				// expected to be the default that loading relies on.
				attribValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "alignment");
				if (attribValue != null)
				{
					ContentAlignment alignment;
					// Text that does not parse as a ContentAlignment name is ignored with a
					// warning. It is not an error, so loading continues with the unchanged value.
					if (SerializationUtilities.TryGetValue<ContentAlignment>(serializationContext, attribValue, out alignment))
					{
						instance.Alignment = alignment;
					}
					else
					{
						// Propagate structured warning "IgnoredPropertyValue" since this is not a synthesized 
						// attribute and warnings of this type will not be propagated by default.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "alignment", typeof(ContentAlignment), attribValue);
					}
				}
			}
			#endregion
		}
		/// <summary>
		/// Read all serialized elements.  
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <Param name="element">Associated element.</Param>
		/// <param name="reader">XmlReader to read from.  This must be positioned at the top of the loop.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Tries to create the correct instance of CommentBoxShape from the xml reader.  This method supports 
		/// deserialization of derived classes for which no serializer can be found by examining the
		/// element's tag name for derived types before falling back on it's own serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">The XmlReader to read the data from.  At the end of the call, this must be positioned at the EndElement for the same tag with which it started.</param>
		/// <param name="partition">A partition to create the new element in</param>
		/// <returns>CommentBoxShape</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Assertions and initial code verification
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
			#endregion
			ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// Tag matching here and in the lookup tables uses the current culture, not ordinal
				// comparison, so the two must stay consistent. A tag equal to this serializer's
				// own name is built directly. Any other tag goes to a derived class's serializer.
				if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					result = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// First check to see if we have a cached table of derived class tag names to 
					//  domain class Ids.  If not, construct it.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					// An unknown tag leaves result null and the reader where it is. The caller
					// then decides whether to report or skip the element.
					if (derivedClasses.TryGetValue(tagName, out derivedClassInfo) && (derivedClassInfo != null))
					{
						// The cast assumes every serializer registered for a descendant class
						// derives from CommentBoxShapeSerializerBase. If one does not, the cast
						// yields null and the call throws NullReferenceException.
						result = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as CommentBoxShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads CommentBoxShape instance creation data from an xml stream, if it's not already been 
		///  created as a side effect of reading a monikerized object.  If the actual instance of 
		///  CommentBoxShape is a derived class, this method is not guaranteed to return the correct
		///  type.  Use TryCreateInstance instead.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">The XmlReader to read the data from.  At the end of the call, this must be positioned at the EndElement for the same tag with which it started.</param>
		/// <param name="partition">A partition to create the new element in</param>
		/// <returns>CommentBoxShape</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			String id = reader.GetAttribute("Id");
			try
			{
				Guid elementId;
				// A missing or empty Id is not fatal. A fresh Guid is generated and a MissingId
				// message is recorded, so the shape loads but gets a new identity. Any moniker in
				// the file that pointed at the old Id will not resolve to it.
				if (String.IsNullOrEmpty(id))
				{
					elementId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// new Guid(string) throws FormatException for text that is not a Guid and
					// ArgumentNullException for null. Both are caught below and reported as
					// InvalidPropertyValue, and the method then returns null instead of a shape.
					elementId = new Guid(id);
				}

				return new CommentBoxShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementId));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
			}

			return null;
		}

		/// <summary>
		/// Builds a lookup table mapping element tag names for derived classes of 
		///  CommentBoxShape to their associated domain class Ids, for deserialization of derived types.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">DomainDataDirectory used to look up stuff.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Create a new table
			derivedClasses = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> childInfoCollection = domainDataDirectory.GetDomainClass(CommentBoxShapeBase.DomainClassId).AllDescendants;
			if (childInfoCollection != null)
			{
				foreach (DomainClassInfo info in childInfoCollection)
				{
					// Abstract descendants are left out because no instance of them can be
					// created. The moniker table below keeps them, since a reference may name an
					// abstract type.
					if (!info.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
						if (serializer != null)
						{
							string tag = serializer.XmlTagName;
							if (!String.IsNullOrEmpty(tag))
							{
								// Dictionary.Add throws ArgumentException if two descendant
								// serializers report the same tag. Each derived tag name must
								// therefore be unique under current-culture comparison.
								derivedClasses.Add(tag, info);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads a CommentBoxShape's moniker and calls serializationContext.Store.ElementDirectory.GetElement(moniker) 
		///  to find element related to this moniker using a source element and source element Id as a backup, if 
		///  moniker fails.  If the desired instance is of a derived class, this method is not guaranteed to return 
		///  the correct type.  Use TryCreateMonikerInstance instead
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Reader to read from. Reader should be positioned on an element with the tag name given by the XmlTagName property</param>
		/// <param name="sourceRolePlayer">The source of a relationship that is trying to find an embedded element.</param>
		/// <param name="relDomainClassId">The domain class of the monikerized relationship.</param>
		/// <param name="partition">A partition to create an element with.  This is really only needed for placeholder models that can't find their target proper.</param>
		/// <returns>A moniker for a CommentBoxShape object, or null on error</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext,
			XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An absent or empty Id attribute yields a MissingMoniker warning and a null moniker.
			// The relationship is then dropped rather than loading with a broken reference.
			if (string.IsNullOrEmpty(monikerValue))
			{
				// Propagate structured warning "MissingMoniker" it is not synthesized.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				// Uses ToString("D", IFormatProvider) instead of "ToString()" to ensure
				// culturally correct Guid strings
				Guid elementId = new Guid(monikerValue);
				// The parsed Guid is written back in "D" form, for example
				// 0f8fad5b-d9cb-469f-a165-70867728950e. Ids written in another accepted Guid
				// layout, such as with braces, then produce the same moniker key as the element's
				// own Id, which is also written in "D" form.
				monikerValue = elementId.ToString("D", CultureInfo.CurrentCulture);

				// The key combines the Id text, the relationship class and this shape's domain
				// class. Resolution later matches on all three.
				Moniker result = new Moniker(new MonikerKey(monikerValue, relDomainClassId, CommentBoxShapeBase.DomainClassId, partition.Store), partition.Store);
				// Location, line and column are copied only so that an unresolved moniker can be
				// reported at its place in the file. Readers that do not implement IXmlLineInfo
				// leave them unset.
				result.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					result.Line = lineInfo.LineNumber;
					result.Column = lineInfo.LinePosition;
				}

				return result;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
			}

			return null;
		}

		/// <summary>
		/// Tries to create an instance of Moniker from the xml reader.  This method supports deserialization of
		///  monikers for derived classes by examining the moniker tag name element for derived types 
		///  before falling back on CommentBoxShapeSerializer's to create the moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">The XmlReader to read the data from.  At the end of the call, this must be positioned at the EndElement for the same tag with which it started.</param>
		/// <param name="sourceRolePlayer">The source of a relationship that is trying to find an embedded element.</param>
		/// <param name="relDomainClassId">The domain class of the monikerized relationship.</param>
		/// <param name="partition">A partition to create the new element in.  
		///  This is really only needed for placeholder models that can't find their target properly.</param>
		/// <returns>Moniker</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Assertions and initial code verification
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
			#endregion
			Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// First check to see if we have a cached table of derived class tag names to 
					//  domain class Ids.  If not, construct it.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClassInfo) && (derivedClassInfo != null))
					{
						result = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as CommentBoxShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Builds a lookup table mapping element tag names for derived classes of 
		///  CommentBoxShape to their associated domain class Ids, for deserialization of derived type
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">DomainDataDirectory used to look up serializers.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Create a new table
			derivedClassMonikers = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> childInfoCollection = domainDataDirectory.GetDomainClass(CommentBoxShapeBase.DomainClassId).AllDescendants;
			if (childInfoCollection != null)
			{
				foreach (DomainClassInfo info in childInfoCollection)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
					if (serializer != null)
					{
						string tag = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(tag))
						{
							// Add throws on a duplicate moniker tag, the same as in the element
							// table.
							derivedClassMonikers.Add(tag, info);
						}
					}
				}
			}
		}
		#endregion // Reading

		#region Writing
		/// <summary>
		/// Writes a CommentBoxShape element as a moniker with a read-only reference to another,
		/// embedded, element
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">The element to write as a moniker</param>
		/// <param name="writer">XmlWriter to write to</param>
		/// <param name="sourceRolePlayer">The source of the relationship that's Xml element is being written.
		///  This information is needed to determined if this moniker should be written using the current
		///  qualification state or an alternate reference.</param>
		/// <param name="relSerializer">Serializer for the relationship involved</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Assertions and initial code verification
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
			#endregion
			#region Moniker Writing
			// The moniker value is the bare Id, so it resolves only within the same file.
			string monikerValue = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
			#endregion // Moniker Writing
		}
		/// <summary>
		/// Writes a CommentBoxShape element using one of the write strategies
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">The element to write as a moniker</param>
		/// <param name="writer">XmlWriter to write to</param>
		/// <param name="rootElementSettings">Settings required for writing root elements. Not present
		///  if element being written is not a root object.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Assertions and initial code verification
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
			#endregion
			// Only a root element with a target namespace gets a namespace declaration. Nested
			// shapes inherit the namespace from their parent element.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// A root element with it's own namespace is being written.  
				// This requires an xml namespace definition.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null)
			{
				// If we're writing any version info into the file, write the metamodel version as well
				if (rootElementSettings.Version != null)
				{
					writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
				}
			}
			// Write Id property as an XML attribute
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			// Write all additional properties as XML attributes
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only for root elements, which matches reading them as the
			// first children.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// Write any additional serialized elements
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even after a failure, so the XML output stays well formed.
			writer.WriteEndElement();
		}
		/// <summary>
		/// Serialize domain properties as XmlAttributes
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">The element to write as a moniker</param>
		/// <param name="writer">XmlWriter to write to</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			#region Type specific attribute processing
			// Serialize XML Attributes owned by this type
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			CommentBoxShape instance = element as CommentBoxShape;
			if (!serializationContext.Result.Failed)
			{
				ContentAlignment alignmentValue = instance.Alignment;
				string alignment = SerializationUtilities.GetString<ContentAlignment>(serializationContext, alignmentValue);
				if (!serializationContext.Result.Failed)
				{
					// The attribute is written only when it differs from MiddleCenter, unless the
					// context asks for defaults to be written. The comparison is on the enum's
					// string form, so renaming that text changes which values are omitted.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(alignment, "MiddleCenter") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "alignment", alignment);
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Writes all subordinate XmlElements to the writer. Must write element tag and attributes,
		/// subordinate serializer is responsible for WriteEndElement.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <Param name="element">The element to write as a moniker</Param>
		/// <param name="writer">XmlWriter to write to</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion
		#region Utility methods
		/// <summary>
		/// Calculates the qualified name to be used for a monikerized reference, if such a reference is required.
		/// </summary>
		/// <param name="directory">Directory for referenced serializers</param>
		/// <param name="element">The element to calculate the moniker name for.</param>
		/// <returns>The appropriate qualified moniker name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Assertions and initial code verification
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			// By default, qualified names for monikers are simple Id's for targeted element, which works within a file scope.
			return (element as CommentBoxShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Get the current moniker qualifier to write out for a nested monikerized delegation.  Derived serializers that
		/// perform qualification must override this method.
		/// </summary>
		/// <param name="directory">Directory for referenced serializers</param>
		/// <param name="element">The element to get the moniker qualifier for</param>
		/// <returns>Qualification context string to use when writing out a target moniker element name</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Assertions and initial code verification
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			// An empty qualifier leaves the enclosing qualification unchanged, because Ids are
			// already unique within the file.
			return String.Empty; // Do not alter qualification state
		}
		#endregion
	}
	/// <summary>
	/// The serializer for CommentBoxShape objects that are actually created.
	/// </summary>
	public class CommentBoxShapeSerializer : CommentBoxShapeSerializerBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CommentBoxShapeSerializer()
		{
		}
	}
	#endregion
	#region FunctionBlockShape
	/// <summary>
	/// The serializer for FunctionBlockShape objects. Handles reading domain-derived instances
	///  and can read domain monikers for an instance of this class.
	/// </summary>
	public abstract class FunctionBlockShapeSerializerBase : FunctionBlockBaseShapeSerializer
	{
		/// <summary>
		/// Lookup table of derived class tag names to their domain classes.
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Lookup table of derived class moniker tag names to their domain classes.
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructor
		/// </summary>
		protected FunctionBlockShapeSerializerBase()
		{
		}

		/// <summary>
		/// Clears the cached lookup tables.
		/// </summary>
		public override void Reset()
		{
			// The tables are cleared so that they are rebuilt from the current domain directory on
			// next use.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// Return Xml tag name for this serializer
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return String.Empty; }
		}
		/// <summary>
		/// Return moniker Xml tag name for this serializer
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return String.Empty; }
		}
		/// <summary>
		/// Return moniker's attribute name for unique Id
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return String.Empty; }
		}
		#region Reading
		/// <summary>
		/// Reading the abstract class FunctionBlockShape directly is not supported.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Associated element.</param>
		/// <param name="reader">Reader positioned at an XmlElement</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Derived serializers must override Read. An instance of this abstract shape cannot be
			// read directly.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Tries to create the correct instance of FunctionBlockShape from the xml reader by examining the
		/// element's tag name for derived types.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">The XmlReader to read the data from.  At the end of the call, this must be positioned at the EndElement for the same tag with which it started.</param>
		/// <param name="partition">A partition to create the new element in</param>
		/// <returns>FunctionBlockShape</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Assertions and initial code verification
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
			#endregion
			ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// No direct tag match exists for this abstract class, so only tags registered by
				// concrete derived serializers produce an instance. Any other tag returns null.
				string tagName = reader.LocalName;
				{
					// First check to see if we have a cached table of derived class tag names to 
					//  domain class Ids.  If not, construct it.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClasses.TryGetValue(tagName, out derivedClassInfo) && (derivedClassInfo != null))
					{
						// The derived serializer must inherit FunctionBlockShapeSerializerBase for
						// this cast to succeed. Its CreateInstance must be overridden, because the
						// one in this class throws.
						result = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creating an instance of the abstract class FunctionBlockShape is not supported.
		/// Use TryCreateInstance instead.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">The XmlReader to read the data from.</param>
		/// <param name="partition">A partition to create the new element in</param>
		/// <returns>FunctionBlockShape</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Builds a lookup table mapping element tag names for derived classes of 
		///  FunctionBlockShape to their associated domain class Ids, for deserialization of derived types.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">DomainDataDirectory used to look up stuff.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Create a new table
			derivedClasses = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> childInfoCollection = domainDataDirectory.GetDomainClass(FunctionBlockShapeBase.DomainClassId).AllDescendants;
			if (childInfoCollection != null)
			{
				foreach (DomainClassInfo info in childInfoCollection)
				{
					// Abstract descendants are excluded because their CreateInstance would throw
					// NotSupportedException.
					if (!info.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
						if (serializer != null)
						{
							string tag = serializer.XmlTagName;
							if (!String.IsNullOrEmpty(tag))
							{
								// A duplicate XmlTagName among descendants makes Add throw
								// ArgumentException.
								derivedClasses.Add(tag, info);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads a FunctionBlockShape's moniker and calls serializationContext.Store.ElementDirectory.GetElement(moniker) 
		///  to find element related to this moniker using a source element and source element Id as a backup, if 
		///  moniker fails.  If the desired instance is of a derived class, this method is not guaranteed to return 
		///  the correct type.  Use TryCreateMonikerInstance instead
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Reader to read from. Reader should be positioned on an element with the tag name given by the XmlTagName property</param>
		/// <param name="sourceRolePlayer">The source of a relationship that is trying to find an embedded element.</param>
		/// <param name="relDomainClassId">The domain class of the monikerized relationship.</param>
		/// <param name="partition">A partition to create an element with.  This is really only needed for placeholder models that can't find their target proper.</param>
		/// <returns>A moniker for a FunctionBlockShape object, or null on error</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext,
			XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// For this class the attribute name is empty. This method is only reached through a
			// derived serializer that overrides MonikerAttributeName.
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerValue))
			{
				// Propagate structured warning "MissingMoniker" it is not synthesized.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				// Uses ToString("D", IFormatProvider) instead of "ToString()" to ensure
				// culturally correct Guid strings
				Guid elementId = new Guid(monikerValue);
				monikerValue = elementId.ToString("D", CultureInfo.CurrentCulture);

				// The key is built with FunctionBlockShape's domain class Id, not the concrete
				// derived class Id.
				Moniker result = new Moniker(new MonikerKey(monikerValue, relDomainClassId, FunctionBlockShapeBase.DomainClassId, partition.Store), partition.Store);
				result.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					result.Line = lineInfo.LineNumber;
					result.Column = lineInfo.LinePosition;
				}

				return result;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerValue);
			}

			return null;
		}

		/// <summary>
		/// Tries to create an instance of Moniker from the xml reader by examining the moniker tag name
		///  element for derived types.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">The XmlReader to read the data from.  At the end of the call, this must be positioned at the EndElement for the same tag with which it started.</param>
		/// <param name="sourceRolePlayer">The source of a relationship that is trying to find an embedded element.</param>
		/// <param name="relDomainClassId">The domain class of the monikerized relationship.</param>
		/// <param name="partition">A partition to create the new element in.  
		///  This is really only needed for placeholder models that can't find their target properly.</param>
		/// <returns>Moniker</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Assertions and initial code verification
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
			#endregion
			Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				{
					// First check to see if we have a cached table of derived class tag names to 
					//  domain class Ids.  If not, construct it.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClassInfo) && (derivedClassInfo != null))
					{
						// The derived serializer's own CreateMonikerInstance is used. That lets it
						// supply its own moniker attribute name and domain class in the key.
						result = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Builds a lookup table mapping element tag names for derived classes of 
		///  FunctionBlockShape to their associated domain class Ids, for deserialization of derived type
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">DomainDataDirectory used to look up serializers.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Create a new table
			derivedClassMonikers = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> childInfoCollection = domainDataDirectory.GetDomainClass(FunctionBlockShapeBase.DomainClassId).AllDescendants;
			if (childInfoCollection != null)
			{
				foreach (DomainClassInfo info in childInfoCollection)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
					if (serializer != null)
					{
						string tag = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(tag))
						{
							derivedClassMonikers.Add(tag, info);
						}
					}
				}
			}
		}
		#endregion // Reading

		#region Writing
		/// <summary>
		/// Reports that a FunctionBlockShape element cannot be written as a moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">The element to write as a moniker</param>
		/// <param name="writer">XmlWriter to write to</param>
		/// <param name="sourceRolePlayer">The source of the relationship that's Xml element is being written.</param>
		/// <param name="relSerializer">Serializer for the relationship involved</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Writing a moniker records an error in the context rather than throwing, so saving
			// continues and reports the reference as not supported.
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "FunctionBlockShape");
		}
		/// <summary>
		/// Writing the abstract class FunctionBlockShape directly is not supported.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">XmlWriter to write to</param>
		/// <param name="rootElementSettings">Settings required for writing root elements. Not present
		///  if element being written is not a root object.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Concrete function block shapes must be written by their own serializers. Reaching
			// this method means no derived serializer was found.
			throw new NotSupportedException();
		}
		#endregion
		#region Utility methods
		/// <summary>
		/// Calculates the qualified name to be used for a monikerized reference, if such a reference is required.
		/// </summary>
		/// <param name="directory">Directory for referenced serializers</param>
		/// <param name="element">The element to calculate the moniker name for.</param>
		/// <returns>The appropriate qualified moniker name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Assertions and initial code verification
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			// By default, qualified names for monikers are simple Id's for targeted element, which works within a file scope.
			return (element as FunctionBlockShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Get the current moniker qualifier to write out for a nested monikerized delegation.  Derived serializers that
		/// perform qualification must override this method.
		/// </summary>
		/// <param name="directory">Directory for referenced serializers</param>
		/// <param name="element">The element to get the moniker qualifier for</param>
		/// <returns>Qualification context string to use when writing out a target moniker element name</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Assertions and initial code verification
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			// Returning an empty string keeps the current qualification state.
			return String.Empty; // Do not alter qualification state
		}
		#endregion
	}
	/// <summary>
	/// The serializer for FunctionBlockShape objects that are actually created.
	/// </summary>
	public class FunctionBlockShapeSerializer : FunctionBlockShapeSerializerBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FunctionBlockShapeSerializer()
		{
		}
	}
	#endregion
}
