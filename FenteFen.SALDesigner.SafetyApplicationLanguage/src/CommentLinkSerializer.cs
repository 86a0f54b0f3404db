namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Resources;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;


	/// <summary>
	/// XML serializer for CommentLink.
	/// </summary>
	public class CommentLinkSerializer : BinaryLinkShapeSerializer
	{
		#region Declarations

		/// <summary>
		/// Maps the XML tag names of non-abstract descendants of CommentLink to their class info.
		/// It is built on first use and cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the moniker tag names of all descendants to their class info. Abstract descendants
		/// are included here, unlike in derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion Declarations

		#region Constructor, Resets

		/// <summary>
		/// CommentLink XML serializer constructor.
		/// </summary>
		public CommentLinkSerializer()
			: base()
		{
		}

		/// <summary>
		/// Called by framework to clear any state variables.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Nulling both tables makes the next lookup rebuild them from the directory in use at
			// that time.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#endregion Constructor, Resets

		#region Tag names

		#region XmlTagName

		/// <summary>
		/// XML tag name.
		/// </summary>
		public override string XmlTagName
		{ 
			[DebuggerStepThrough]
			get { return "commentLink"; }
		}

		#endregion XmlTagName

		#region MonikerTagName

		/// <summary>
		/// XML tag name for the moniker of this element.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "commentLinkMoniker"; }
		}

		#endregion MonikerTagName

		#region MonikerAttributeName

		/// <summary>
		///  The name of the attribute for the model element moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		#endregion MonikerAttributeName

		#endregion Tag names

		#region Read methods

		#region Read

		/// <summary>
		/// Reads the XML element and populates the model element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">CommentLink instance.</param>
		/// <param name="reader">XML reader.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// Extensions are read before ReadElements, so they must be the first children of
				// the element.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// The loop stops at the closing tag (a non-element node), at end of file or on the
				// first failure. The skip below ensures each pass consumes at least one element.
				while (!serializationContext.Result.Failed && (!reader.EOF && reader.NodeType == XmlNodeType.Element))
				{
					this.ReadElements(serializationContext, element, reader);

					// If the current element is still unconsumed then report the unexpected XML element.
					if ((!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element))
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Runs on every path, including a failed read and an empty element, so the reader
			// always leaves this element before the caller continues.
			SerializationUtilities.Skip(reader);
		}

		#endregion Read

		#region TryCreateInstance

		/// <summary>
		/// Attempts to create an instance of model element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XML reader.</param>
		/// <param name="partition">Partition</param>
		/// <returns>Created CommentLink object on success else null.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement element = null;
			// On a failed context or a non-element node, nothing is read and null is returned.
			if (!serializationContext.Result.Failed && (!reader.EOF && reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// The XML element corresponds directly to this domain class.
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// See if the XML element corresponds to a derived domain class of this
					// domain class; if so then invoke that domain class' serializer to create
					// the model element.
					if (this.derivedClasses == null)
					{
						// Built lazily the first time a tag does not match commentLink.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo elementClassInfo = null;
					// An unknown tag yields null rather than an error, so the caller can offer the
					// element to other serializers.
					if (this.derivedClasses.TryGetValue(localName, out elementClassInfo) && elementClassInfo != null)
					{
						// A descendant's serializer must derive from CommentLinkSerializer.
						// Otherwise the cast yields null and the call below cannot run.
						var derivedSerializer = serializationContext.Directory.GetSerializer(elementClassInfo.Id) as CommentLinkSerializer;
						Debug.Assert(derivedSerializer != null);
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		/// <summary>
		/// Creates an instance of CommentLink.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XML reader.</param>
		/// <param name="partition">Partition</param>
		/// <returns>Created CommentLink object.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// A missing Id is not fatal: a fresh Guid is used and a MissingId message is logged.
			// An unparsable Id, such as "abc", is reported and no element is created.
			string strId = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (String.IsNullOrEmpty(strId))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(strId);
				}
				// The Id is set at construction so the link keeps the identity stored in the file,
				// and monikers that hold this Id can resolve to it.
				PropertyAssignment[] extraProperties = new PropertyAssignment[]
				{
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id),

				};
				return new CommentLink(partition, extraProperties);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), strId);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), strId);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), strId);
			}
			return null;
		}

		/// <summary>
		/// Only concrete descendants get an entry because only they can be instantiated. Add throws
		/// if two descendants share a tag name.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(CommentLink.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string derivedClassTagName = serializer.XmlTagName;
							if (!String.IsNullOrEmpty(derivedClassTagName))
							{
								this.derivedClasses.Add(derivedClassTagName, derivedClass);
							}
						}
					}
				}
			}
		}

		#endregion TryCreateInstance

		#region TryCreateMonikerInstance

		/// <summary>
		/// Attempts to create a moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XML reader.</param>
		/// <param name="sourceRolePlayer">Source role player model element.</param>
		/// <param name="relDomainClassId">Domain class identifier of the relationship.</param>
		/// <param name="partition">Partition</param>
		/// <returns>Created moniker object on success else null.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null)
				throw new ArgumentNullException("partition");

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && (!reader.EOF && reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// See if the XML element corresponds to a derived domain class of this
					// domain class; if so then invoke that domain class' serializer to create
					// the model element.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo monikerClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out monikerClassInfo) && monikerClassInfo != null)
					{
						var derivedSerializer = serializationContext.Directory.GetSerializer(monikerClassInfo.Id) as CommentLinkSerializer;
						Debug.Assert(derivedSerializer != null);
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates a moniker instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XML reader.</param>
		/// <param name="sourceRolePlayer">Source role player model element.</param>
		/// <param name="relDomainClassId">Domain class identifier of the relationship.</param>
		/// <param name="partition">Partition.</param>
		/// <returns>Created moniker object.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// An empty or absent Id logs MissingMoniker and yields no moniker.
			string value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (String.IsNullOrEmpty(value))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid monikerId = new Guid(value);
				// Normalises to the "D" form so the key matches CalculateQualifiedName. For
				// example, "{3F2504E0-4F89-11D3-9A0C-0305E82C3301}" becomes
				// "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
				value = monikerId.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the normalised Id, the relationship's class id and
				// CommentLink's class id within this store.
				MonikerKey key = new MonikerKey(value, relDomainClassId, CommentLink.DomainClassId, partition.Store);
				Moniker moniker = new Moniker(key, partition.Store);
				// Records where the moniker was read, so messages about it can point to its place
				// in the file.
				moniker.Location = serializationContext.Location;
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
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), value);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), value);
				return null;
			}
		}

		/// <summary>
		/// Unlike the element table, abstract descendants are included. Add throws on a duplicate
		/// moniker tag name.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(CommentLink.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null)
					{
						string derivedClassMonikerTagName = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedClassMonikerTagName))
						{
							this.derivedClassMonikers.Add(derivedClassMonikerTagName, derivedClass);
						}
					}
				}
			}
		}

		#endregion TryCreateMonikerInstance

		#endregion Read methods

		#region Write methods

		#region WriteMoniker

		/// <summary>
		/// Serializes the moniker of a model element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">CommentLink instance.</param>
		/// <param name="writer">XML writer.</param>
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relSerializer">Serializer of relationship.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
                        if (element == null)
                                throw new ArgumentNullException("element");
                        if (writer == null)
				throw new ArgumentNullException("writer");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null)
				throw new ArgumentNullException("relSerializer");

			// The Id attribute receives the "D"-form Guid, which CreateMonikerInstance parses back
			// into the same key.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		#endregion WriteMoniker

		#region Write

		/// <summary>
		/// Composes an XML element describing the provided model element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">CommentLink instance.</param>
		/// <param name="writer">XML writer.</param>
		/// <param name="rootElementSettings">Root element settings.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Namespace declarations are written only when a target namespace is given.
			if ((rootElementSettings != null) && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// Only written when a version is supplied. Version.ToString(4) needs all four
			// components set, for example 1.0.0.0.
			if ((rootElementSettings != null) && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// Always written and in "D" form, so CreateInstance can restore the same Id on load.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when rootElementSettings is given.
			if ((rootElementSettings != null) && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// After a failure, child elements are left out but the end tag below is still written,
			// so the open element is closed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		#endregion Write

		#region CalculateQualifiedName

		/// <summary>
		/// Calculates a unique string for different instances of this element type.
		/// </summary>
		/// <param name="directory">Domain XML serializer directory.</param>
		/// <param name="element">CommentLink instance.</param>
		/// <returns>Unique string for the CommentLink instance.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			// The element must be a CommentLink; any other type gives a null from the cast.
			return (element as CommentLink).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}

		#endregion CalculateQualifiedName

		#region GetMonikerQualifier

		/// <summary>
		/// Calculates the qualifier which is added to the moniker of the element.
		/// </summary>
		/// <param name="directory">Domain XML serializer directory.</param>
		/// <param name="element">CommentLink instance.</param>
		/// <returns>String qualifier.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			// The Guid alone identifies the link, so no qualifier is added.
			return String.Empty;
		}

		#endregion GetMonikerQualifier

		#endregion Write methods
	}
}
