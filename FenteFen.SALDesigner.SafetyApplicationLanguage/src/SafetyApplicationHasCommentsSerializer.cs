using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region SafetyApplicationHasCommentsSerializer
	/// <summary>
	/// Serializer SafetyApplicationHasCommentsSerializer for relationship SafetyApplicationHasComments
	/// </summary>
	public class SafetyApplicationHasCommentsSerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor

		/// <summary>
		/// Constructor for SafetyApplicationHasCommentsSerializer
		/// </summary>
		public SafetyApplicationHasCommentsSerializer()
			: base()
		{
		}

		#endregion  // Constructor
		
		#region SerializationHelpers
        /// <summary>
        /// Clears any caches that need to be cleared before another XML file is processed.
        /// </summary>
		public override void Reset()
		{
			base.Reset();
			// The two lookup tables are built lazily from the serializer directory on first use.
			// Clearing them here forces a rebuild against the directory used for the next file.
			this.derivedClasses = null;
			// Cleared for the same reason as derivedClasses; the moniker table is built separately
			// and lazily as well.
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// Cached Xml tag name for SafetyApplicationHasComments
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "safetyApplicationHasComments"; }
		}

		/// <summary>
		/// Cached Xml tag name for SafetyApplicationHasCommentsMoniker
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "safetyApplicationHasCommentsMoniker"; }
		}

		/// <summary>
		/// Cached Xml attribute name for SafetyApplicationHasCommentsMoniker
		/// </summary>
        public override string MonikerAttributeName
        {
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion  // SerializationHelpers

		#region Public Read method
		/// <summary>
		/// Create and read a SafetyApplicationHasCommentsRelationship
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The model element to read</param>
		/// <param name="reader">Xml reader</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// If reading the attributes already failed, the body is not read at all and only the
			// skip below runs. This leaves the reader past this tag either way.
			if (!serializationContext.Result.Failed)
			{
				// An empty element cannot hold the Comment, so it is reported as a dangling
				// relationship instead of being read.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// Extensions are read before the target role player. ReadTargetRolePlayer
					// treats the first element that yields a Comment as the target.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(
						serializationContext,
						element,
						reader);
					// Exactly one target is consumed here. Any elements left after it are handled
					// by the loop below.
					this.ReadTargetRolePlayer(serializationContext, element, reader);
					while (!serializationContext.Result.Failed &&
						!reader.EOF &&
						reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						// If ReadElements leaves the reader on an element, nothing recognised it.
						// It is reported and skipped so that each pass of the loop moves the
						// reader forward.
						if (!serializationContext.Result.Failed &&
							!reader.EOF &&
							reader.NodeType == XmlNodeType.Element)
						{
                            ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "SafetyApplicationHasComments");
				}
			}
			// Move past this tag
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Create the target element then read it.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The model element to read</param>
		/// <param name="reader">Xml reader</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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
			// Stays null when no child element yields a Comment, which triggers the dangling
			// report at the end.
			ModelElement newElement = null;
			DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(Comment.DomainClassId);
			while (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				// This returns null for a tag that names neither Comment nor a descendant
				// serialized through this serializer. That element is reported and skipped, and
				// the search continues with the next sibling.
				newElement = childSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (newElement != null)
				{
					// The Comment role placeholder from CreateInstance is replaced before the
					// comment's own content is read.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, SafetyApplicationHasComments.CommentDomainRoleId, newElement);
					serializationContext.Directory.GetSerializer(newElement.GetDomainClass().Id).Read(serializationContext, newElement, reader);
					// Only the first Comment found is taken; any further elements stay for the
					// caller's loop.
					break;
				}
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			if (newElement == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "SafetyApplicationHasComments");
			}
		}

		/// <summary>
		/// Read property attributes
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The element currently being read</param>
		/// <param name="reader">The Xml reader</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Read child elements
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The element currently being read</param>
		/// <param name="reader">The Xml reader</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		#endregion  // Read method

		#region Factory Method
		/// <summary>
		/// Factory method for SafetyApplicationHasComments
		/// Used by Serializer for TryCreateInstance ... method
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="partition">Partition</param>
		/// <returns>New SafetyApplicationHasCommentsRelationship</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Factory method for SafetyApplicationHasComments_DERIVED_CLASSES
		/// Used by Serializer for TryCreateDerivedInstance ... method
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="partition">Partition</param>
		/// <returns>New SafetyApplicationHasCommentsRelationship</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement newElement = null;
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				string readerLocalName = reader.LocalName;
				// When derivedTypesOnly is true, this serializer's own tag is never matched, so
				// only descendant classes can be created. The comparison uses CurrentCulture, like
				// the lookup table's comparer.
				if (!derivedTypesOnly && string.Compare(readerLocalName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once per file; Reset sets it back to null.
					if (derivedClasses == null)
					{
						// Create the lookup table
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClasses.TryGetValue(readerLocalName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// Creation is handed to the derived class's serializer so that the link
						// gets that class's type.
						newElement = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as SafetyApplicationHasCommentsSerializer).CreateInstance(
							serializationContext,
							reader,
							partition);
					}
				}
			}
			return newElement;
		}

		/// <summary>
		/// Create actual link
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">The Xml reader</param>
		/// <param name="partition">The partition to create the element on</param>
		/// <returns>A model element</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string attributeValue = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id does not stop loading. A fresh Guid is generated and only
				// a MissingId message is reported.
				if (String.IsNullOrEmpty(attributeValue))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed value throws here. The handlers below report it and the method
					// returns null, so no link is created.
					id = new Guid(attributeValue);
				}
				// Both role players start as placeholders. The Comment role is filled in by
				// ReadTargetRolePlayer once the comment element is found.
				return new SafetyApplicationHasComments(
					partition,
					new RoleAssignment[] { 
						RoleAssignment.CreatePlaceholderRoleAssignment(SafetyApplicationHasComments.SafetyApplicationDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(SafetyApplicationHasComments.CommentDomainRoleId)
					},
					new PropertyAssignment[] { 
						new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) 
					});
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), attributeValue);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), attributeValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), attributeValue);
			}
			return null;
		}

		/// <summary>
		/// A cached Dictionary of XmlTagNames and serializers for derived relationships.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Uses CurrentCulture to match the tag comparison in InternalTryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassCollection = domainDataDirectory.GetDomainClass(SafetyApplicationHasComments.DomainClassId).AllDescendants;
			if (derivedClassCollection != null)
			{
				foreach (DomainClassInfo derivedInfo in derivedClassCollection)
				{
					// Abstract descendants are left out because this table is used to create
					// instances. The moniker table below keeps them.
					if (!derivedInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);
						if (derivedSerializer != null)
						{
							string derivedTagName = derivedSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(derivedTagName))
							{
								// If two descendants share an XmlTagName, Dictionary.Add throws
								// ArgumentException.
								derivedClasses.Add(derivedTagName, derivedInfo);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Factory method for SafetyApplicationHasCommentsMoniker
		/// Used by Serializer for TryCreateMonikerInstance method
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="sourceRolePlayer">source rolePlayer element</param>
		/// <param name="relDomainClassId">relationship classId</param>
		/// <param name="partition">Partition</param>
		/// <returns></returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			Moniker newEntry = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string readerLocalName = reader.LocalName;
				// The serializer's own moniker tag is tried first. Any other tag is looked up
				// among descendant moniker tags.
				if (string.Compare(readerLocalName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newEntry = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						// Create the lookup table
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(readerLocalName, out derivedClassInfo) && derivedClassInfo != null)
					{
						newEntry = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as SafetyApplicationHasCommentsSerializer).CreateMonikerInstance(
							serializationContext,
							reader,
							sourceRolePlayer,
							relDomainClassId,
							partition);
					}
				}
			}
			return newEntry;
		}

		/// <summary>
		/// Factory method to create a SafetyApplicationHasCommentsMoniker element from a moniker
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">The Xml reader</param>
		/// <param name="sourceRolePlayer">source rolePlayer element</param>
		/// <param name="relDomainClassId">relationship classId</param>
		/// <param name="partition">The partition to create the element on</param>
		/// <returns>A model element</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// Unlike CreateInstance, no Guid is generated here. A moniker without an Id is
			// reported as MissingMoniker and yields null.
			if (String.IsNullOrEmpty(attributeValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid id = new Guid(attributeValue);
				// The Id is normalised to the "D" form so the key matches CalculateQualifiedName.
				// For example, "0123456789ABCDEF0123456789ABCDEF" becomes
				// "01234567-89ab-cdef-0123-456789abcdef".
				attributeValue = id.ToString("D", CultureInfo.CurrentCulture);
				Moniker newMoniker = new Moniker(
					new MonikerKey(
						attributeValue,
						relDomainClassId,
						SafetyApplicationHasComments.DomainClassId,
						partition.Store),
					partition.Store);
				// The file location, line and column are kept on the moniker so that a failure to
				// resolve it later can be reported at this position.
				newMoniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					newMoniker.Line = lineInfo.LineNumber;
					newMoniker.Column = lineInfo.LinePosition;
				}
				return newMoniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), attributeValue);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), attributeValue);
				return null;
			}
		}
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		/// <summary>
		/// Abstract descendants are not filtered out here, because a moniker only names a link and
		/// does not create one.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassCollection = domainDataDirectory.GetDomainClass(SafetyApplicationHasComments.DomainClassId).AllDescendants;
			if (derivedClassCollection != null)
			{
				foreach (DomainClassInfo derivedInfo in derivedClassCollection)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedInfo.Id);
					if (derivedSerializer != null)
					{
						string derivedTagName = derivedSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedTagName))
						{
							// Duplicate moniker tag names make Add throw, as in the creation
							// table.
							derivedClassMonikers.Add(derivedTagName, derivedInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Main Serializer method for writing a single moniker
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The element to write otherwise serialize any child elements</param>
		/// <param name="writer">The Xml writer</param>
		/// <param name="sourceRolePlayer">source rolePlayer element</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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

			// The moniker value is the link Id in "D" form. CreateMonikerInstance turns it back
			// into the same key when the file is read.
			string monikerAttributeValue = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
				serializationContext,
				element,
				writer,
				MonikerAttributeName,
				monikerAttributeValue);
			writer.WriteEndElement();
		}
		#endregion  // Factory Method

		#region Write methods
		/// <summary>
		/// Main Serializer method for writing
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The element to write otherwise serialize any child elements</param>
		/// <param name="writer">The Xml writer</param>
		/// <param name="rootElementSettings">Context information for being serialized as part of a root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// This always throws. With UsesFullForm false, this serializer does not write the link
			// as an element of its own.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Write model element properties as attributes
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">The Xml writer</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Write child elements, using serializers where necessary
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">The Xml writer</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion  // Write method

		#region QualifierHelpers

		/// <summary>
		/// Calculate the qualified name of a SafetyApplicationHasComments in the current context.
		/// The Id is used as the qualified name.
		/// </summary>
		/// <param name="directory">Current DomainXmlSerializerDirectory</param>
		/// <param name="element">Element to calculate qualified name for</param>
		/// <returns>A qualifier for moniker or id property fix-up on loading the model</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			// The "D" form gives 36 lowercase hexadecimal characters with hyphens. It must stay
			// identical to the normalisation in CreateMonikerInstance, or written monikers will
			// not resolve.
			return (element as SafetyApplicationHasComments).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Calculates the path qualifier string to go into the Xml moniker attribute.
		/// </summary>
		/// <param name="directory">Current DomainXmlSerializerDirectory</param>
		/// <param name="element">Element to store in the moniker</param>
		/// <returns>Always String.Empty</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			// The Id alone identifies the link, so no path qualifier is added to the moniker.
			return string.Empty;
		}

		/// <summary>
		/// Flag to ensure the Id of this relationship
		/// will always get serialized
		/// </summary>
		public override bool SerializesId
		{
			// Monikers refer to links by Id, so the Id has to be written for them to resolve on
			// load.
			get { return true; }
		}

		#endregion  // QualifierHelpers

		#region Use full form?
		/// <summary>
		/// Flag indicating that this relationship is not serialized in full form
		/// </summary>
		public override bool UsesFullForm
		{
			get { return false; }
		}
		#endregion  // Use full form?
	}
	#endregion  // SafetyApplicationHasCommentsSerializer
}
