using System;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Custom Serializer Providers
	#region FBScalingShapeSerializerBase
	/// <summary>
	/// FBScalingShapeSerializerBase provides the base class for an XmlSerializer that serializes domain model instances
	/// of the FBScalingShape class and its derived classes.
	/// </summary>
	public abstract partial class FBScalingShapeSerializerBase : AnalogFunctionBlockShapeSerializer
	{
		/// <summary>
		/// This private member caches information about all the concrete classes derived
		/// from FBScalingShape class.
		/// Information in the cache is indexed by element names that are used in XML files.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// This private member caches information about all the concrete classes derived
		/// from FBScalingShape archetype.
		/// Information in the cache is indexed by element names that are used in the monikers in XML files.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;
		/// <summary>
		/// Constructs a new instance of FBScalingShapeSerializerBase.
		/// </summary>
		protected FBScalingShapeSerializerBase()
			: base()
		{
		}
		/// <summary>
		/// Resets internal members of the serializer.
		/// </summary>
		public override void Reset()
		{
			// Both caches are dropped so that the next TryCreateInstance or
			// TryCreateMonikerInstance rebuilds them from the partition passed at that time.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		/// <summary>
		/// Gets the XML tag name for this type of domain model classes.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBScalingShape"; }
		}
		/// <summary>
		/// Gets the XML tag name for this type of monikers.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBScalingShapeMoniker"; }
		}
		/// <summary>
		/// Gets the XML attribute name for this type of monikers.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		/// <summary>
		/// Reads a domain model instance of the FBScalingShape class from XML file.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance that will be associated with the domain model instance being read.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			#endregion
			#region Read "EmbeddingMake.FBScalingShape" element
			// Attributes are read while the reader is still on the start tag. Moving to the first
			// child before this would lose them.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element has no children and no end tag, so only its attributes are read and
			// the final Skip moves past it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Skip reading the current element.
				SerializationUtilities.SkipToFirstChild(reader);
				// Read extensions for the current element
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// The loop stops on a recorded failure, at end of input, or at a non-element node
				// such as this element's end tag.
				while ((!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element)))
				{
					// Read child XML elements for current XML element
					this.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
					{
						// Found an unexpected XML element
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Skipping the unexpected element is what moves the reader forward.
						// Without it the loop would meet the same element again and never end.
						SerializationUtilities.Skip(reader);
					}
				}
			}
			#endregion
			// Skip reading the current element.
			SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Reads child XML elements from a domain model instance of the FBScalingShape class from XML file.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance that will be associated with the domain model instance being read.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		/// <summary>
		/// Tries to create an instance of a domain model class that may be the concrete class of this type
		/// or one of its derived classes.
		/// </summary>
		/// <remarks>
		/// If a domain model class that is not the concrete class of this type is requested, we attempt to
		/// find the serializer for the specified class. If we find one, we pass the call directly to that serializer.
		/// If not, we return a null reference.
		/// This approach makes dependency between serializers only as needed, and thus resolves the potentional
		/// circular dependency problem.
		/// We check the current XML element against the set of element names in the derived classes first
		/// against element names of any derived classes. If it matches one of the derived classes, we
		/// load and call the serializer for the derived class directly.
		/// This approach avoids the possibly lengthy dependency link to all derived classes where most of them
		/// are not used in the same XML file at all.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		/// <param name="partition">Partition where the root element instance will be stored.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			if (partition == null)
				throw new System.ArgumentNullException("partition");
			#endregion
			ModelElement createdElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				string elementLocalName = reader.LocalName;
				// Tag names are matched case-sensitively under current-culture rules, the same
				// comparer used for the lookup table keys.
				if (string.Compare(elementLocalName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					createdElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built on first need from the partition's
					// DomainDataDirectory. Later calls reuse it until Reset clears it.
					if (derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClasses.TryGetValue(elementLocalName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The serializer registered for the matched class must derive from
						// FBScalingShapeSerializerBase. Its protected CreateInstance is only
						// reachable through this type.
						createdElement = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBScalingShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			// Null means this serializer did not produce an element. Either a failure was already
			// recorded, the reader was not on an element, the tag was unknown, or the Id was
			// malformed.
			return createdElement;
		}
		/// <summary>
		/// Actually crates an instance of a domain model class.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		/// <param name="partition">Partition where the root element instance will be stored.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			string idStr = reader.GetAttribute("Id");
			try
			{
				System.Guid id;
				if (string.IsNullOrEmpty(idStr))
				{
					// A missing or empty Id does not stop loading. A fresh GUID is issued,
					// MissingId is reported, and the element is still created. No moniker in the
					// file can refer to it, since the new id appears nowhere in the file.
					id = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The Guid constructor accepts 32 hex digits with or without hyphens, braces
					// or parentheses. Any other text raises FormatException, which the catch below
					// reports before returning null.
					id = new System.Guid(idStr);
				}
				// Assigning the id at construction keeps the id read from the file, which is the
				// value monikers use to refer to this element.
				FBScalingShape element = new FBScalingShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
				return element;
			}
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idStr);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idStr);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idStr);
			}
			return null;
		}
		/// <summary>
		/// Creates the cache lookup table for derived classes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The current-culture comparer matches the string.Compare used in TryCreateInstance,
			// so a tag is matched the same way on both paths.
			derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			// Candidates come from AllDescendants of FBScalingShapeBase. A class with no
			// registered serializer or an empty tag name is left out.
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBScalingShapeBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allDerivedClasses)
				{
					// Abstract classes are skipped because no instance of them can be created from
					// an element.
					if (!derivedClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// Dictionary.Add throws ArgumentException on a duplicate key. Two
								// concrete descendants sharing an XmlTagName therefore abort
								// building this table.
								this.derivedClasses.Add(xmlTagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Tries to create an instance of a moniker class that may be the concrete class of
		/// referencing domain model archetype or one of its derivatives.
		/// </summary>
		/// <remarks>
		/// If a moniker class that is not the concrete class of the referencing domain model archetype,
		/// we attempt to find the serializer for the moniker class for the specified domain model archetype.
		/// If we find one, we pass the call directly to that serializer. If not, we return a null reference.
		/// This approach makes dependency between serializers only as needed, and thus eliminate the potentional
		/// circular dependency problem.
		/// We check the current XML element name against the derived classes tag names. If it matches one of the
		/// derived classes, we load and call the serializer for that derived class directly.
		/// This approach avoids the possibly lengthy dependency link to all derivative classes where most of them
		/// are not used in the same XML file at all.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		/// <param name="sourceRolePlayer">Owner of the direct embedment link.</param>
		/// <param name="relDomainClassId">Domain relationship class id.</param>
		/// <param name="partition">Partition where the root element instance will be stored.</param>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			if (sourceRolePlayer == null)
				throw new System.ArgumentNullException("sourceRolePlayer");
			if (partition == null)
				throw new System.ArgumentNullException("partition");
			#endregion
			Moniker createdMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				string elementLocalName = reader.LocalName;
				if (string.Compare(elementLocalName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					createdMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// The moniker table is built lazily and kept until Reset, separately from the
					// element table.
					if (derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(elementLocalName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The serializer registered for the matched class must derive from
						// FBScalingShapeSerializerBase to reach its CreateMonikerInstance.
						createdMoniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBScalingShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			// Null means no moniker was produced. Either a failure was already recorded, the tag
			// was unknown, or the Id was missing or malformed.
			return createdMoniker;
		}
		/// <summary>
		/// Actually crates an instance of a moniker class.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		/// <param name="sourceRolePlayer">Owner of the direct embedment link.</param>
		/// <param name="relDomainClassId">Domain relationship class id.</param>
		/// <param name="partition">Partition where the root element instance will be stored.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			string idStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An empty or absent reference is reported as a missing moniker and yields null
			// without any parse attempt.
			if (string.IsNullOrEmpty(idStr))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				System.Guid id = new System.Guid(idStr);
				// Normalizes the id to the 36-character lowercase hyphenated "D" form so the
				// moniker key matches what CalculateQualifiedName writes. For example, a value
				// given as 32 hex digits without hyphens, or wrapped in braces, yields the same
				// key as its hyphenated form. The culture argument has no effect on Guid
				// formatting.
				idStr = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// In this implementation the key always names FBScalingShapeBase's domain class,
				// together with the relationship id, whatever tag led here.
				Moniker moniker = new Moniker(new MonikerKey(idStr, relDomainClassId, FBScalingShapeBase.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				// Line and column are recorded only when the reader exposes them through
				// IXmlLineInfo. They let later messages about this reference point into the file.
				System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), idStr);
				return null;
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), idStr);
				return null;
			}
		}
		/// <summary>
		/// Creates the cache lookup table for derived classes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBScalingShapeBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							// Abstract descendants are included here, unlike in the element table.
							// This table only picks the serializer that builds a moniker key, and
							// no instance is created.
							this.derivedClassMonikers.Add(monikerTagName, derivedClassInfo);
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes a moniker.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance associated with the domain model instance being written.</param>
		/// <param name="writer">Xml writer used to write the domain model instance.</param>
		/// <param name="sourceRolePlayer">Owner of the direct embedment link.</param>
		/// <param name="relSerializer">Domain class xml serializer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (writer == null)
				throw new System.ArgumentNullException("writer");
			if (sourceRolePlayer == null)
				throw new System.ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null)
				throw new System.ArgumentNullException("relSerializer");
			#endregion
			// The qualified name is the element id in "D" form, the same form
			// CreateMonikerInstance normalizes to. Written and read references therefore compare
			// equal.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		/// <summary>
		/// Writes a domain model instance to XML file.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance associated with the domain model instance being written.</param>
		/// <param name="writer">Xml writer used to write the domain model instance.</param>
		/// <param name="rootElementSettings">Settings that will be written to the root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (writer == null)
				throw new System.ArgumentNullException("writer");
			#endregion

			#region Write "EmbeddingMake.FBScalingShape" element
			// We will write out default namespace declaration if this is a root element in serialized xml file and if
			// the targetNamespace is not in the mapped namespaces table maintained by SerializationUtilities.
			if ((rootElementSettings != null) && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if ((rootElementSettings != null) && (rootElementSettings.Version != null))
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Write out all the properties that are persistent as XML attributes belonging to this element.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			// Attributes must be written before any extension or child element, because XmlWriter
			// cannot add attributes once element content has started.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Write extensions if this is not a moniker type serialization and we are in extensible mode.
			if ((rootElementSettings != null) && !serializationContext.Result.Failed)
			{
				// Extensions are written only when root settings are given, and always before
				// child elements. This matches Read, which reads extensions immediately after
				// entering the element and before the child loop.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write elements, properties of which are stored as subelements.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even when a failure skipped the children, so the document
			// stays balanced.
			writer.WriteEndElement();
			#endregion
		}
		/// <summary>
		/// Writes subelements of a domain model instance to XML file.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance associated with the domain model instance being written.</param>
		/// <param name="writer">Xml writer used to write the domain model instance.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		/// <summary>
		/// Calculates the qualified name of the specified element.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Element instance.</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Parameters validation
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			if (element == null)
				throw new System.ArgumentNullException("element");
			#endregion
			// The element must be an FBScalingShape or a subclass. Any other type makes the cast
			// yield null and the Id access throw.
			return ((element as FBScalingShape).Id).ToString("D", System.Globalization.CultureInfo.CurrentCulture); // We use GUID as the qualified name to ensure unique.
		}
		/// <summary>
		/// Gets the qualifier part of the moniker.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Element instance.</param>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Parameters validation
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			if (element == null)
				throw new System.ArgumentNullException("element");
			#endregion
			// No qualifier is needed because ids are unique across the model, so a moniker is the
			// bare id.
			return string.Empty; // All elements in model are already having a unique id over all.
		}
	}
	/// <summary>
	/// FBScalingShapeSerializer provides the actual class located in the assembly output file.
	/// </summary>
	public partial class FBScalingShapeSerializer : FBScalingShapeSerializerBase
	{
		/// <summary>
		/// Constructs a new instance of FBScalingShapeSerializer.
		/// </summary>
		public FBScalingShapeSerializer()
			: base()
		{
		}
	}
	#endregion
	#region FBSubShapeSerializerBase
	/// <summary>
	/// FBSubShapeSerializerBase provides the base class for an XmlSerializer that serializes domain model instances
	/// of the FBSubShape class and its derived classes.
	/// </summary>
	public abstract partial class FBSubShapeSerializerBase : AnalogFunctionBlockShapeSerializer
	{
		/// <summary>
		/// This private member caches information about all the concrete classes derived
		/// from FBSubShape class.
		/// Information in the cache is indexed by element names that are used in XML files.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// This private member caches information about all the concrete classes derived
		/// from FBSubShape archetype.
		/// Information in the cache is indexed by element names that are used in the monikers in XML files.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;
		/// <summary>
		/// Constructs a new instance of FBSubShapeSerializerBase.
		/// </summary>
		protected FBSubShapeSerializerBase()
			: base()
		{
		}
		/// <summary>
		/// Resets internal members of the serializer.
		/// </summary>
		public override void Reset()
		{
			// Clearing the caches makes the next lookup rebuild them from the partition then in
			// use.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		/// <summary>
		/// Gets the XML tag name for this type of domain model classes.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBSubShape"; }
		}
		/// <summary>
		/// Gets the XML tag name for this type of monikers.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBSubShapeMoniker"; }
		}
		/// <summary>
		/// Gets the XML attribute name for this type of monikers.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		/// <summary>
		/// Reads a domain model instance of the FBSubShape class from XML file.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance that will be associated with the domain model instance being read.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			#endregion
			#region Read "EmbeddingMake.FBSubShape" element
			// Attributes must be read before the reader moves off the start tag.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// For an empty element only attributes are read, and the final Skip steps past it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Skip reading the current element.
				SerializationUtilities.SkipToFirstChild(reader);
				// Read extensions for the current element
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				while ((!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element)))
				{
					// Read child XML elements for current XML element
					this.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
					{
						// Found an unexpected XML element
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Skipping the unexpected element advances the reader. Without it the loop
						// would revisit the same element forever.
						SerializationUtilities.Skip(reader);
					}
				}
			}
			#endregion
			// Skip reading the current element.
			SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Reads child XML elements from a domain model instance of the FBSubShape class from XML file.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance that will be associated with the domain model instance being read.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		/// <summary>
		/// Tries to create an instance of a domain model class that may be the concrete class of this type
		/// or one of its derived classes.
		/// </summary>
		/// <remarks>
		/// If a domain model class that is not the concrete class of this type is requested, we attempt to
		/// find the serializer for the specified class. If we find one, we pass the call directly to that serializer.
		/// If not, we return a null reference.
		/// This approach makes dependency between serializers only as needed, and thus resolves the potentional
		/// circular dependency problem.
		/// We check the current XML element against the set of element names in the derived classes first
		/// against element names of any derived classes. If it matches one of the derived classes, we
		/// load and call the serializer for the derived class directly.
		/// This approach avoids the possibly lengthy dependency link to all derived classes where most of them
		/// are not used in the same XML file at all.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		/// <param name="partition">Partition where the root element instance will be stored.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			if (partition == null)
				throw new System.ArgumentNullException("partition");
			#endregion
			ModelElement createdElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				string elementLocalName = reader.LocalName;
				if (string.Compare(elementLocalName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					createdElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Built once on first use and reused until Reset.
					if (derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClasses.TryGetValue(elementLocalName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The serializer registered for the matched class must derive from
						// FBSubShapeSerializerBase, so its protected CreateInstance can be called
						// through this type.
						createdElement = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBSubShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			// Null covers a recorded failure, a reader not on an element, an unknown tag, or a
			// malformed Id.
			return createdElement;
		}
		/// <summary>
		/// Actually crates an instance of a domain model class.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		/// <param name="partition">Partition where the root element instance will be stored.</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			string idStr = reader.GetAttribute("Id");
			try
			{
				System.Guid id;
				if (string.IsNullOrEmpty(idStr))
				{
					// A missing or empty Id gets a fresh GUID and a MissingId report, and the
					// element is still created. No reference in the file can point to that new id.
					id = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Malformed id text raises FormatException or OverflowException. The catches
					// below report it as an invalid Id value and return null.
					id = new System.Guid(idStr);
				}
				// Constructing with the file's id keeps references written as that id pointing at
				// this element.
				FBSubShape element = new FBSubShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
				return element;
			}
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idStr);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idStr);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), idStr);
			}
			return null;
		}
		/// <summary>
		/// Creates the cache lookup table for derived classes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Uses the same current-culture comparer as the string.Compare in TryCreateInstance.
			derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBSubShapeBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allDerivedClasses)
				{
					// Abstract classes are skipped since no instance can be created for them.
					if (!derivedClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// Two concrete descendants with the same XmlTagName make Add throw
								// ArgumentException.
								this.derivedClasses.Add(xmlTagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Tries to create an instance of a moniker class that may be the concrete class of
		/// referencing domain model archetype or one of its derivatives.
		/// </summary>
		/// <remarks>
		/// If a moniker class that is not the concrete class of the referencing domain model archetype,
		/// we attempt to find the serializer for the moniker class for the specified domain model archetype.
		/// If we find one, we pass the call directly to that serializer. If not, we return a null reference.
		/// This approach makes dependency between serializers only as needed, and thus eliminate the potentional
		/// circular dependency problem.
		/// We check the current XML element name against the derived classes tag names. If it matches one of the
		/// derived classes, we load and call the serializer for that derived class directly.
		/// This approach avoids the possibly lengthy dependency link to all derivative classes where most of them
		/// are not used in the same XML file at all.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		/// <param name="sourceRolePlayer">Owner of the direct embedment link.</param>
		/// <param name="relDomainClassId">Domain relationship class id.</param>
		/// <param name="partition">Partition where the root element instance will be stored.</param>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			if (sourceRolePlayer == null)
				throw new System.ArgumentNullException("sourceRolePlayer");
			if (partition == null)
				throw new System.ArgumentNullException("partition");
			#endregion
			Moniker createdMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))
			{
				string elementLocalName = reader.LocalName;
				if (string.Compare(elementLocalName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					createdMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built lazily and kept until Reset.
					if (derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(elementLocalName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// The matched class's serializer must derive from FBSubShapeSerializerBase
						// to reach its CreateMonikerInstance.
						createdMoniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBSubShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return createdMoniker;
		}
		/// <summary>
		/// Actually crates an instance of a moniker class.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="reader">Xml reader used to read the domain model instane.</param>
		/// <param name="sourceRolePlayer">Owner of the direct embedment link.</param>
		/// <param name="relDomainClassId">Domain relationship class id.</param>
		/// <param name="partition">Partition where the root element instance will be stored.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			string idStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An empty or absent reference is reported as a missing moniker and returns null.
			if (string.IsNullOrEmpty(idStr))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				System.Guid id = new System.Guid(idStr);
				// The id is normalized to the 36-character lowercase hyphenated "D" form so the
				// key matches what CalculateQualifiedName writes. A brace-wrapped or hyphen-free
				// value therefore gives the same key as the hyphenated one.
				idStr = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key names FBSubShapeBase's domain class and the given relationship id,
				// whatever tag led here.
				Moniker moniker = new Moniker(new MonikerKey(idStr, relDomainClassId, FBSubShapeBase.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), idStr);
				return null;
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), idStr);
				return null;
			}
		}
		/// <summary>
		/// Creates the cache lookup table for derived classes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBSubShapeBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClassInfo in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							// Unlike the element table, abstract descendants are kept, since a
							// moniker key is built without creating an instance. A duplicate
							// moniker tag name makes Add throw.
							this.derivedClassMonikers.Add(monikerTagName, derivedClassInfo);
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes a moniker.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance associated with the domain model instance being written.</param>
		/// <param name="writer">Xml writer used to write the domain model instance.</param>
		/// <param name="sourceRolePlayer">Owner of the direct embedment link.</param>
		/// <param name="relSerializer">Domain class xml serializer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (writer == null)
				throw new System.ArgumentNullException("writer");
			if (sourceRolePlayer == null)
				throw new System.ArgumentNullException("sourceRolePlayer");
			if (relSerializer == null)
				throw new System.ArgumentNullException("relSerializer");
			#endregion
			// The element id in "D" form is written, matching the normalization in
			// CreateMonikerInstance.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		/// <summary>
		/// Writes a domain model instance to XML file.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance associated with the domain model instance being written.</param>
		/// <param name="writer">Xml writer used to write the domain model instance.</param>
		/// <param name="rootElementSettings">Settings that will be written to the root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Parameters validation
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (writer == null)
				throw new System.ArgumentNullException("writer");
			#endregion

			#region Write "EmbeddingMake.FBSubShape" element
			// We will write out default namespace declaration if this is a root element in serialized xml file and if
			// the targetNamespace is not in the mapped namespaces table maintained by SerializationUtilities.
			if ((rootElementSettings != null) && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if ((rootElementSettings != null) && (rootElementSettings.Version != null))
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Write out all the properties that are persistent as XML attributes belonging to this element.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			// Attributes go out before extensions and children, because XmlWriter cannot add
			// attributes after element content has begun.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Write extensions if this is not a moniker type serialization and we are in extensible mode.
			if ((rootElementSettings != null) && !serializationContext.Result.Failed)
			{
				// Extensions precede the child elements, matching Read, which reads extensions
				// before its child loop.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write elements, properties of which are stored as subelements.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even when a recorded failure skipped the children.
			writer.WriteEndElement();
			#endregion
		}
		/// <summary>
		/// Writes subelements of a domain model instance to XML file.
		/// </summary>
		/// <param name="serializationContext">SerializationContext object.</param>
		/// <param name="element">Element instance associated with the domain model instance being written.</param>
		/// <param name="writer">Xml writer used to write the domain model instance.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		/// <summary>
		/// Calculates the qualified name of the specified element.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Element instance.</param>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Parameters validation
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			if (element == null)
				throw new System.ArgumentNullException("element");
			#endregion
			// The element must be an FBSubShape or a subclass, otherwise the cast yields null and
			// the Id access throws.
			return ((element as FBSubShape).Id).ToString("D", System.Globalization.CultureInfo.CurrentCulture); // We use GUID as the qualified name to ensure unique.
		}
		/// <summary>
		/// Gets the qualifier part of the moniker.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Element instance.</param>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Parameters validation
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			if (element == null)
				throw new System.ArgumentNullException("element");
			#endregion
			// The moniker is the bare id, since ids are unique across the model.
			return string.Empty; // All elements in model are already having a unique id over all.
		}
	}
	#endregion
	#endregion
}
