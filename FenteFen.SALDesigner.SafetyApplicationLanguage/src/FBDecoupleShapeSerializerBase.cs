using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Serializer class
	/// <summary>
	/// XmlSerializer class.<br/>
	/// Base class for shape FBDecoupleShape.
	/// </summary>
	public abstract class FBDecoupleShapeSerializerBase : FunctionBlockShapeSerializer
	{
		/// <summary>
		/// Maps XML tag to the descendant class it creates. Null until first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag to the descendant class it refers to. Null until first needed.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructors

		/// <summary>
		/// Constructor for derived serializers.
		/// </summary>
		protected FBDecoupleShapeSerializerBase()
		{
		}

		#endregion

		#region Reset

		/// <summary>
		/// Reinitialize this instance.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both tables makes the next lookup rebuild them against the directory in use
			// at that time.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region Serialization methods

		/// <summary>
		/// Retrieves the tag name associated with this serializer type.<br/>
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "fBDecoupleShape"; }
		}

		/// <summary>
		/// Retrieves the tag name associated with this serializer type.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "fBDecoupleShapeMoniker"; }
		}

		/// <summary>
		/// Retrieves the attribute name associated with the moniker for this serializer type.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		/// <summary>
		/// Deserializes an instance of type FBDecoupleShapeBase.<br/>
		/// The new instance is put in the specified partition.
		/// </summary>
		/// <param name="serializationContext">The context to report serialization messages (errors) to.</param>
		/// <param name="element">Not used.</param>
		/// <param name="reader"><see cref="XmlReader"/> to retrieve the deserialized data from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if ((object)reader == null)
			{
				throw new ArgumentNullException("reader");
			}

			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element has no children to read, and after a failure nothing more is read.
			// The trailing Skip still runs in both cases.
			if (!serializationContext.Result.Failed &&  !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// Extensions are read before the regular child elements, matching the order Write
				// emits them.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				while (!serializationContext.Result.Failed &&  !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					// Anything still positioned on an element after ReadElements is unknown here.
					// It is reported and skipped so the loop moves forward instead of rereading
					// the same node.
					if (!serializationContext.Result.Failed &&  !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This moves the reader past this element's end tag, or past the empty element, so the
			// caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads all child-elements from the XmlReader in a correctly 
		/// sequenced order. This is important since code from a baseclass might expect 
		/// (string-)properties to be initialized for example.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">element instance to read data into.</param>
		/// <param name="reader">Reader instance which will read child-elements data.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Attempts to create an instance of FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecoupleShapeBase.<br/>
		/// The new instance is put in the specified partition.
		/// </summary>
		/// <param name="serializationContext">The context to report serialization messages (errors) to.</param>
		/// <param name="reader"><see cref="XmlReader"/> to retrieve the deserialized data from.</param>
		/// <param name="partition">The <see cref="Partition"/> where to put the new instance.</param>
		/// <returns>The created instance if successful, <see langword="null"/> otherwise.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if ((object)partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			// Stays null when the context has already failed, the reader is at the end, or it is
			// not on an element.
			ModelElement createdElement = null;

			if (!serializationContext.Result.Failed &&  !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Tag matching is an ordinal-sensitive comparison under the current culture and is
				// case sensitive, so the tag must match XmlTagName exactly in case.
				if (String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					createdElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
 					// The derived-tag table is built lazily on the first tag that is not this
 					// serializer's own. It lasts until Reset, which clears it so the next load
 					// rebuilds it from that load's directory.
 					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					// A tag that matches neither this class nor any derived class yields null here
					// with no message, so the caller decides whether an unknown element is an
					// error.
					if (this.derivedClasses.TryGetValue(localName, out derivedClass) &&  derivedClass != null)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						// Creation is delegated to the derived class's own serializer, so that
						// serializer's CreateInstance decides which shape type is created. That
						// serializer must derive from FBDecoupleShapeSerializerBase.
						createdElement = (serializer as FBDecoupleShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return createdElement;
		}

		/// <summary>
		/// Creates the instance of FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecoupleShapeBase in the specified partition.<br/>
		/// The new instance is put in the specified partition.
		/// </summary>
		/// <param name="serializationContext">The context to report serialization messages (errors) to.</param>
		/// <param name="reader"><see cref="XmlReader"/> with the data for the new instance.</param>
		/// <param name="partition">The <see cref="Partition"/> where to create the new instance.</param>
		/// <returns>The created instance if successful, <see langword="null"/> otherwise.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idStr = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (String.IsNullOrEmpty(idStr))
				{
					// A missing Id does not stop the load. The shape gets a fresh Id, but no
					// reference in the file can name that Id, so nothing there links to it.
					id = Guid.NewGuid();
					// Missing ID
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
					// continue with newly generated ID...
				}
				else
				{
					// A malformed Id throws FormatException or OverflowException. Either one is
					// reported below and no shape is created.
					id = new Guid(idStr);
				}

				// The shape keeps the Id read from the file so monikers written against that Id
				// resolve to it.
				return new FBDecoupleShape(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idStr);
			}
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// AllDescendants covers every level below FBDecoupleShapeBase, not only its immediate
			// subclasses.
			ReadOnlyCollection<DomainClassInfo> directDerived = domainDataDirectory.GetDomainClass(FBDecoupleShapeBase.DomainClassId).AllDescendants;

			if (directDerived != null)
			{
				foreach (DomainClassInfo childClassInfo in directDerived)
				{
					// Abstract descendants are left out because no instance of them can be
					// created. The moniker table below keeps them.
					if (!childClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(childClassInfo.Id);
						if (childSerializer != null)
						{
							String derivedTag = childSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(derivedTag))
							{
								// Add throws ArgumentException if two descendants' serializers
								// report the same tag, so tag names must be unique within this
								// hierarchy.
								this.derivedClasses.Add(derivedTag, childClassInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Attempts to create a <see cref="Moniker"/> instance for the current instance.<br/>
		/// The new instance is put in the specified partition.
		/// </summary>
		/// <param name="serializationContext">The context to report serialization messages (errors) to.</param>
		/// <param name="reader"><see cref="XmlReader"/> with the data for the moniker.</param>
		/// <param name="sourceRolePlayer">The <see cref="ModelElement"/>, the moniker reference is contained in.</param>
		/// <param name="relDomainClassId">The <see cref="Guid"/> id of the relationship used for the reference.</param>
		/// <param name="partition">The <see cref="Partition"/> where to put the new instance.</param>
		/// <returns>The created instance if successful, <see langword="null"/> otherwise.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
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
			if ((object)partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			// Stays null under the same conditions as in TryCreateInstance, and also when the tag
			// is unknown.
			Moniker createdMoniker = null;
			if (!serializationContext.Result.Failed &&  !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					createdMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
 					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedClass) &&  derivedClass != null)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						createdMoniker = (serializer as FBDecoupleShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return createdMoniker;
		}

		/// <summary>
		/// Attempts to create a moniker instance for the FBDecoupleShapeBase.
		/// </summary>
		/// <param name="serializationContext">The context to report serialization messages (errors) to.</param>
		/// <param name="reader"><see cref="XmlReader"/> to retrieve the deserialized data from.</param>
		/// <param name="sourceRolePlayer">The owner of the FBDecoupleShapeBase instance.</param>
		/// <param name="partition">The partition the instance should be put into.</param>
		/// <param name="relDomainClassId">The relationship id of the element.</param>
		/// <returns>The created instance if successful, <see langword="null"/> otherwise.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is read through the language helper rather than directly from the
			// reader, so any handling the helper applies to attribute values is kept.
			string monikerAttribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// An empty or absent Id attribute is reported and gives no moniker, so the reference
			// stays unresolved rather than pointing at a wrong element.
			if (String.IsNullOrEmpty(monikerAttribute))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				Guid monikerAttributeGuid = new Guid(monikerAttribute);
				// The parsed Id is rewritten in "D" form so the moniker key has the same form
				// CalculateQualifiedName writes. A braced or upper-case Id in the file becomes 32
				// lower-case hex digits in 8-4-4-4-12 groups, and the reference still resolves.
				monikerAttribute = monikerAttributeGuid.ToString("D", CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(monikerAttribute, relDomainClassId, FBDecoupleShapeBase.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				// Line and column are kept only when the reader can supply them. They let an
				// unresolved reference be reported at its place in the file.
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerAttribute);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerAttribute);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> directDerived = domainDataDirectory.GetDomainClass(FBDecoupleShapeBase.DomainClassId).AllDescendants;
			if (directDerived != null)
			{
				foreach (DomainClassInfo childClassInfo in directDerived)
				{
					// Every descendant with a serializer is listed here, whether abstract or not,
					// since a reference may use an abstract class's moniker tag.
					DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(childClassInfo.Id);
					if (childSerializer != null)
					{
						String derivedTag = childSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedTag))
						{
							// Two descendants with the same moniker tag also make Add throw.
							this.derivedClassMonikers.Add(derivedTag, childClassInfo);
						}
					}
				}
			}
		}


		/// <summary>
		/// Serializes a <see cref="ModelElement"/> additionally to the <see cref="XmlReader"/> into the well-known
		/// output format of the DomainModel.  This method is called via <see cref="SerializationUtilities.WriteLinkedElement"/>
		/// and only used for target-embedding relationship serializers. It is the responsibility of the consumer of the
		/// serialized data to appropriately use a <see cref="DeserializationContinuationJob"/> to record the correct 
		/// continuation.<br/>
		/// </summary>
		/// <exception cref="ArgumentNullException">If <paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="element"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="writer"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="sourceRolePlayer"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="relSerializer"/> is <see langword="null"/>.</exception>
		/// <param name="serializationContext">The <see cref="SerializationContext"/> to serialize with.</param>
		/// <param name="element">The current element to serializes.</param>
		/// <param name="writer"><see cref="XmlWriter"/> to serialize with.</param>
		/// <param name="sourceRolePlayer">The parent of serialized data.</param>
		/// <param name="relSerializer">The serializer of the relationship containing the data.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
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

			// The moniker value is the element's Id in "D" form, the same form
			// CreateMonikerInstance parses and normalises to.
			string monikerAttributeValueStr = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerAttributeValueStr);
			writer.WriteEndElement();
		}
		#endregion
		#region Write methods

		/// <summary>
		/// Serializes an instance of FBDecoupleShapeBase to the Xml Writer.
		/// </summary>
		/// <exception cref="ArgumentNullException">If <paramref name="serializationContext"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="element"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="writer"/> is <see langword="null"/>.</exception>
		/// <param name="serializationContext">The <see cref="SerializationContext"/> to serialize with.</param>
		/// <param name="element">The model element of type FBDecoupleShapeBase to serialize.</param>
		/// <param name="writer">The Xml writer to write the serialized data to.</param>
		/// <param name="rootElementSettings">Settings for the Xml element corresponding to this DomainClass.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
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

			// Namespace declarations are written only when this element is the document root with
			// a target namespace. Nested elements inherit them from the root.
			if (rootElementSettings != null &&  !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Write root element with namespaces
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null &&  rootElementSettings.Version != null)
			{
				// Version.ToString(4) throws ArgumentException if the version lacks any of its
				// four components.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The Id is written before the other attributes in "D" form, which CreateInstance
			// parses back with new Guid.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when this element is written as a root, that is, when
			// root settings are given.
			if (rootElementSettings != null &&  !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// After a failure the children are left out, but the end tag below is still written so
			// the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write all element- (and not property-) like items in the proper sequence that shall be persisted.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Instance to write data from.</param>
		/// <param name="writer">Writer instance of underlaying xml stream.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion

		#region QualifiedName calculations

		/// <summary>
		/// If a subclass qualified its moniker this is where to calculate the qualified
		/// name.<br/>
		/// The directory provides access to other classes <see cref="DomainClassInfo"/>
		/// via <c>directory.FindDomainClass(Type)</c> and <c>directory.FindDomainClass(Guid)</c>.
		/// </summary>
		/// <param name="directory"><see cref="DomainDataDirectory"/> to the directory of all known DomainClasses.</param>
		/// <param name="element">The <see cref="ModelElement"/> to find the qualified name for.</param>
		/// <returns>If a subclass qualified its moniker this is where to calculate the qualified
		/// name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			// The element must be an FBDecoupleShape. Otherwise the cast yields null and reading
			// Id throws NullReferenceException.
			return (element as FBDecoupleShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Returns the qualifier portion of the moniker for the specified element.<br/>
		/// The directory provides access to other classes <see cref="DomainClassInfo"/>
		/// via <c>directory.FindDomainClass(Type)</c> and <c>directory.FindDomainClass(Guid)</c>.
		/// </summary>
		/// <param name="directory"><see cref="DomainDataDirectory"/> to the directory of all known DomainClasses.</param>
		/// <param name="element">The <see cref="ModelElement"/> to find the moniker qualifier for.</param>
		/// <returns>Returns the qualifier portion of the moniker for the specified element.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			// Monikers of this shape carry no qualifier. The Id alone identifies the shape within
			// the store.
			return string.Empty;
		}
		#endregion
	}
	#endregion
}
