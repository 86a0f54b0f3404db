namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.CodeDom.Compiler;
	using Microsoft.VisualStudio.Modeling;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.ComponentModel.Design;

	/// <summary>
	/// Serializer FBTofShapeSerializerBase for FBTofShape
	/// </summary>
	public abstract class FBTofShapeSerializerBase : FunctionBlockShapeSerializer
	{
		#region Variables
		/// <summary>
		/// Maps tag name to descendant class. Built on the first unfamiliar tag and set back to
		/// null by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		#region FBTofShapeSerializerBase
			/// <summary>
			/// Constructor 
			/// </summary>
			protected FBTofShapeSerializerBase()
			{ 
			}

			/// <summary>Reset all member variables of this Serializer </summary>
			/// <remarks>This method is called by the owning DomainXmlSerializerDirectory when the store is being destroyed
			/// It gives the Serializer a chance to reset all of its state, thus permitting the serializer directory
			/// to be reused with a new store. </remarks>
			public override void Reset()
			{
				base.Reset();
				// Clearing forces both tables to be rebuilt from the next store's domain data
				// directory on their next use.
				this.derivedClasses = null;
				this.derivedClassMonikers = null;
			}


			#region Name
			/// <summary>
			/// The XML element tag name corresponding to FBTofShape domainclass
			/// </summary>
			public override string XmlTagName
			{
				[DebuggerStepThrough]
				get
				{
					 // Must match the tag that TryCreateInstance compares against; changing it
					 // makes files already saved with this tag unreadable.
					 return "fBTofShape";
				}
			}
			#endregion
			#region Moniker
			/// <summary>
			/// The Moniker XML element tag name corresponding to FBTofShape
			/// </summary>
			public override string MonikerTagName
			{
				[DebuggerStepThrough]
				get
				{
					 // A separate tag for references, so a reference is told apart from the
					 // element itself by its name.
					 return "fBTofShapeMoniker";
				}
			}
			#endregion
			#region MonikerAttributeName
			/// <summary>
			/// XML attribute name to use for the moniker of an instance of FBTofShape
			/// </summary>
			public override string MonikerAttributeName
			{
				[DebuggerStepThrough]
				get
				{
					// The same attribute name as the "Id" literal that Write writes and
					// CreateInstance reads.
					return "Id";
				}

			}
			#endregion

			#region Read
			#region Existing
			/// <summary>
			/// Serializes an instance of FBTofShape from the XMLReader
			/// </summary>
			/// <param name="serializationContext"></param>
			/// <param name="element"></param>
			/// <param name="reader"></param>
			public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
			{
				// Null arguments throw at once, while problems in the XML content are recorded in
				// serializationContext.Result instead.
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

				// Attributes are read first, while the reader still sits on the start tag; after
				// SkipToFirstChild they can no longer be reached.
				ReadPropertiesFromAttributes(serializationContext, element, reader);

				// An empty element has no children, and a failure already recorded stops further
				// reading. Both cases go straight to the final skip.
				if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// Extension data is read right after stepping onto the first child, before the
					// loop over the ordinary child elements.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// An element that ReadElements did not consume is reported and
							// skipped. Without this skip the reader would stay on it, the loop
							// condition would not change, and the loop would never end.
							SerializationUtilities.Skip(reader);
						}
					}
				}
				// Leaves the reader after this element, or after the element itself when it is
				// empty, so the caller continues from there.
				SerializationUtilities.Skip(reader);
			}

			/// <summary>Handle child elements of the instance element.</summary>
			/// <remarks>The default implementation defers to the base serializer.</remarks>
			protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
			{
				base.ReadElements(serializationContext, element, reader);
			}

			#endregion // Existing
			#region DomainClassXmlSerializer Implementation
			/// <summary>
			/// Attempts to create an instance of FBTofShape object encoded at the current element in the instanceXmlReader.
			/// </summary>
			/// <param name="serializationContext">Utility class used to report serialization errors and provide directory service.</param>
			/// <param name="reader">Deserialization reader. Must be positioned on a valid XML element. Will be advanced to EOF or
			/// the next element on return.</param>
			/// <param name="partition">The partition to create this element in.</param>
			/// <returns>Returns an instance of the element in that partition or null if failed.</returns>
			public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
			{
				ModelElement newElement = null;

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

				// Nothing is created once the context has failed or the reader is past the end or
				// not on an element.
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string localName = reader.LocalName;
					if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
					{
						newElement = CreateInstance(serializationContext, reader, partition);
					}
					else
					{
						// Creates a lookup table of domainclasses derived from FBTofShapeBase that opted for serialization
						if (this.derivedClasses == null)
						{
							// Built once on the first unfamiliar tag and kept until Reset clears
							// it, so later lookups reuse it.
							ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
						}

						// Look up the domainclass based on the tag name of the current XML element and 
						// create the derived element
						DomainClassInfo domainClassInfo = null;
						// An unknown tag gives null, and the reader is not moved because nothing
						// in this path reads past the start tag.
						if (this.derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
						{
							// Get the specialized serializer
							DomainClassXmlSerializer specializedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
							FBTofShapeSerializerBase serializerBase = specializedSerializer as FBTofShapeSerializerBase;
							// The derived class's serializer builds the element, so an override of
							// CreateInstance there decides how it is created.
							newElement = serializerBase.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
				return newElement;
			}

			/// <summary>Actually create a new instance of FBTofShape.</summary>
			/// <remarks>Override this method implement behavior for creating FBTofShape with specific property values.</remarks>
			/// <param name="serializationContext">utility passed used to report serialization errors and provide directory service.</param>
			/// <param name="reader">deserialization reader positioned on the element that represents this instance.</param>
			/// <param name="partition">Partition in which to create this element.</param>
			protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
			{
				//  Use the unique identifier from the file
				string idString = reader.GetAttribute("Id");
				try
				{
					Guid id;
					// A missing or empty Id is replaced by a new Guid and reported, and the
					// element is still created. Only a malformed Id makes this method return null.
					if (String.IsNullOrEmpty(idString))
					{
						id = Guid.NewGuid();
						ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
					}
					else
					{
						// Accepts the standard Guid string forms. Any other text throws
						// FormatException and is handled by the catches below.
						id = new Guid(idString);
					}

					// The Id from the file is assigned at creation, so references that
					// WriteMoniker wrote with this Guid name this element.
					return new FBTofShape(
							partition,
							new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
							);
				}
				catch (ArgumentNullException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				}
				catch (FormatException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				}
				catch (OverflowException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				}

				// Reached only after an invalid Id has been reported.
				return null;
			}
			#region Lookup Table for derived classes
			private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
			{
				this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
				// Covers every descendant of FBTofShapeBase known to the domain data directory of
				// the partition being loaded.
				ReadOnlyCollection<DomainClassInfo> descendants =domainDataDirectory.GetDomainClass(FBTofShapeBase.DomainClassId).AllDescendants;
				if (descendants != null)
				{
					foreach (DomainClassInfo subType in descendants)
					{
						// Do not create an entry for abstract classes
						if (subType.ImplementationClass.IsAbstract)
						{
							// An abstract class cannot be instantiated, so its tag could never
							// produce an element.
							continue;
						}

						DomainClassXmlSerializer subTypeSerializer = serializationContext.Directory.GetSerializer(subType.Id);
						if (subTypeSerializer != null)
						{
							string xmlTagName = subTypeSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(xmlTagName))
							{
								// Dictionary.Add throws ArgumentException if two descendants share
								// a tag name. A descendant with no serializer or an empty tag gets
								// no entry and cannot be created through this lookup.
								this.derivedClasses.Add(xmlTagName, subType);
							}
						}
					}
				}
			}
			#endregion
			#endregion //DomainClassXmlSerializer Implementation
			#endregion // Read

			#region IRelationshipDeserializer Implementation

			#region TryCreateMonikerInstance
			/// <summary>
			/// Attempts to create a moniker encoded at the current element in the instanceXmlReader.
			/// </summary>
			/// <param name="serializationContext">Utility class used to report serialization
			/// errors and provide directory service.</param>
			/// <param name="reader">Deserialization reader. Must be positioned on a valid XML element. 
			/// Will be advanced to EOF or the next element on return.</param>
			/// <param name="sourceRolePlayer">Source origin that relationship should project Moniker from.
			/// This will correspond to the sourceRolePlayerForMoniker value that was
			/// returned from the serializer WriteMoniker method.</param>
			/// <param name="relDomainClassId">DomainClass of the ElementLink element being restored.</param>
			/// <param name="partition">Partition containing the element root.</param>
			/// <returns>On success, returns instance of a Moniker that can be resolved relative to the
			/// requested sourceRolePlayer and relDomainClassId. Must return method if 
			/// serializtionContext.Result.Failed is true.</returns>
			public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
			{
				Moniker newMoniker = null;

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

				// Returns null without moving the reader when the context has already failed or
				// the reader is not on an element.
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string localName = reader.LocalName;
					// Matching here is on the moniker tag "fBTofShapeMoniker", not on the element
					// tag "fBTofShape" used by TryCreateInstance.
					if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
					{
						newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
						// Creates a lookup table of domainclasses derived from FBTofShapeBase that opted for serialization
						if (this.derivedClassMonikers == null)
						{
							// Kept apart from the element table, and cleared by Reset in the same
							// way.
							ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						}

						// Look up the domainclass based on the tag name of the current XML element and 
						// create the derived element
						DomainClassInfo domainClassInfo = null;
						if (this.derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
						{
							// Get the specialized serializer
							DomainClassXmlSerializer specializedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
							FBTofShapeSerializerBase serializerBase = specializedSerializer as FBTofShapeSerializerBase;
							// The derived serializer's CreateMonikerInstance builds the moniker,
							// so its override applies.
							newMoniker = serializerBase.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
				return newMoniker;
			}

			/// <summary>Actually create a new instance of FBTofShape Moniker.</summary>
			/// <remarks>Override this method implement behavior for creating a FBTofShape Moniker.</remarks>
			/// <param name="serializationContext">utility passed used to report serialization errors and provide directory service.</param>
			/// <param name="reader">deserialization reader positioned on the element that represents this Moniker.</param>
			/// <param name="sourceRolePlayer">Source origin that relationship should project Moniker from.
			/// This will correspond to the sourceRolePlayerForMoniker value that was
			/// returned from the serializer WriteMoniker method.</param>
			/// <param name="relDomainClassId">DomainClass of the ElementLink element being restored.</param>
			/// <param name="partition">Partition containing the element root.</param>
			protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
			{
				//  Use the unique identifier from the file
				string monikerAttribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
				// A missing or empty attribute is reported and gives no moniker. Because of this
				// early return, the catches below need no ArgumentNullException case.
				if (String.IsNullOrEmpty(monikerAttribute))
				{
					ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
					return null;
				}

				try
				{
					Guid newDomainModelId = new Guid(monikerAttribute);
					// Reparsing and reformatting makes the key independent of how the Guid was
					// spelled in the file. For example, "{6F9619FF-8B86-D011-B42D-00C04FC964FF}"
					// becomes "6f9619ff-8b86-d011-b42d-00c04fc964ff", the same "D" form that
					// CalculateQualifiedName writes, so both spellings give the same key.
					monikerAttribute = newDomainModelId.ToString("D", CultureInfo.CurrentCulture);
					// The key combines the normalised Guid text, the relationship id and the
					// FBTofShapeBase class id. A moniker built here under a derived tag is
					// therefore still keyed on the base class.
					Moniker newMoniker = new Moniker(
						new MonikerKey(
							  monikerAttribute,
							  relDomainClassId,
							  FBTofShapeBase.DomainClassId,
							  partition.Store),
						partition.Store);

					// Subtle Behavior: 
					// The Moniker assigned to a given reference may be a reference DSLDefinition file
					// that differs from the physical file where the deserialized relationship shape element is written.
					// We will overload the concept of source file as the location where any new Monikers resolved during 
					// deserialization will be written to
					IXmlLineInfo readerPosition = reader as IXmlLineInfo;

					// Location, line and column record where the reference was read. Line and
					// column are set only when the reader tracks positions through IXmlLineInfo.
					newMoniker.Location = serializationContext.Location;
					if (readerPosition != null)
					{
						newMoniker.Line = readerPosition.LineNumber;
						newMoniker.Column = readerPosition.LinePosition;
					}						

					return newMoniker;
				}
				catch (FormatException)
				{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerAttribute);
				}
				catch (OverflowException)
				{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerAttribute);
				}
				// Reached only after a malformed Guid has been reported.
				return null;
			}
			#region Lookup Table for derived classes
			private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
			{
				// Unlike the element table, this one keeps abstract descendants: a moniker only
				// refers to an element, nothing is instantiated from it.
				this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
				ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBTofShapeBase.DomainClassId).AllDescendants;
				if (descendants != null)
				{
					foreach (DomainClassInfo subType in descendants)
					{
						DomainClassXmlSerializer subTypeSerializer = serializationContext.Directory.GetSerializer(subType.Id);
						if (subTypeSerializer != null)
						{
							string monikerTagName = subTypeSerializer.MonikerTagName;
							if (!String.IsNullOrEmpty(monikerTagName))
							{
								// Two descendants with the same moniker tag make Add throw
								// ArgumentException.
								this.derivedClassMonikers.Add(monikerTagName, subType);
							}
						}
					}
				}
			}
			#endregion
			#endregion
			#region WriteMoniker
			/// <summary>
			/// Serialize an Moniker class to an XML moniker element. Called from within the serialization of the 
			/// source element in a serialization operation.
			/// </summary>
			/// <param name="serializationContext">context instance for serialization operation.</param>
			/// <param name="element">Element instance</param>
			/// <param name="writer">XML output</param>
			/// <param name="sourceRolePlayer">Source origin that relationship is projecting Moniker from.</param>
			/// <param name="relSerializer">Relationship serializer that is projected moniker from source</param>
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

				// The same "D" Guid form that CreateMonikerInstance normalises to, so a written
				// reference reads back to the same key.
				string attributeValue = CalculateQualifiedName(serializationContext.Directory, element);

				// Write start element
				writer.WriteStartElement(this.MonikerTagName);

				// write moniker attribute name/value
				SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, attributeValue);

				// Close start element
				writer.WriteEndElement();
			}
			#endregion
			#endregion 

			#region Write
			#region DomainClassXmlSerializer Implementation
			/// <summary>
			/// Writes a XML representation of FBTofShape to the XMLWriter using persisted domain properties
			/// </summary>
			/// <param name="serializationContext">Serialization context.</param>
			/// <param name="element">Instance of ModelElement to deserialize into.</param>
			/// <param name="writer">XmlWriter to write serialized output to.</param>
			/// <param name="rootElementSettings">if not null, indicates that an XML root element should be written with XML namespaces for
			/// this ModelElement and its child properties. If null, then assume there's already an XML serialization context
			/// and do not write a root element.</param>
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
				// Only a root call with a target namespace declares namespaces. A nested shape is
				// written without one and takes the default namespace declared on the root.
				if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				{
					// Only way this happens is if this serializer is the serializer for the root tag name for the model
					writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
					SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
				}
				else
				{
					writer.WriteStartElement(this.XmlTagName);
				}

				if (rootElementSettings != null && rootElementSettings.Version != null)
				{
					//  First attribute to be written so a good time to write dsl attributes.
					writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4).ToString(CultureInfo.CurrentCulture));
				}

				// Written in "D" form, for example "6f9619ff-8b86-d011-b42d-00c04fc964ff".
				// CreateInstance reads the same "Id" attribute back, so renaming either side stops
				// elements from keeping their identity.
				writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
				base.WritePropertiesAsAttributes(serializationContext, element, writer);
				// Extension data is written only for a root call, and not after a failure.
				if (rootElementSettings != null && !serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
				// After a failure the children are left out.
				if (!serializationContext.Result.Failed)
				{
					WriteElements(serializationContext, element, writer);
				}
				// Written even after a failure, so the start tag written above is always closed
				// and the output stays well formed.
				writer.WriteEndElement();

			}

			/// <summary>
			/// Method calls DomainClassXmlSerializer's instance where needed
			/// </summary>
			/// <param name="serializationContext">Serialization context.</param>
			/// <param name="element">Instance of ModelElement to deserialize into.</param>
			/// <param name="writer">XmlWriter to write serialized output to.</param>
			protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			#endregion //DomainClassXmlSerializer Implementation
			#endregion //Write

			#region DomainClassXmlSerializerMonikerSupport Implementation
			/// <summary>
			/// Moniker attribute for FBTofShape domainclass instance
			/// </summary>
			/// <param name="directory">DomainXmlSerializerDirector instance to be cached locally by serializer if required</param>
			/// <param name="element">Model Element instance that is to be serialized to the Moniker Qualified Name</param>
			/// <returns>
			/// Guid representing the instance of the element to be serialized in the format 
			/// xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx
			/// </returns>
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


				FBTofShape currentElement = element as FBTofShape;

				// Always the 36-character form, with hyphens and lower-case hex.
				return currentElement.Id.ToString("D", CultureInfo.CurrentCulture);
			}

			/// <summary>
			/// The Moniker qualifier to be used to resolve the element, only accessed
			/// if the relationship is deemed to be a distributed
			/// </summary>
			/// <param name="directory">DomainXmlSerializerDirector instance to be cached locally by serializer if required</param>
			/// <param name="element">Model Element instance that is to be serialized to the Moniker Qualifier</param>
			/// <returns>
			/// The path to the file representing the partition in which the model element instance is stored
			/// This path will be used to resolve a distributed element and to locate the partition in which the element is stored
			/// </returns>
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

				//NOTE: The moniker qualifier is only used for distributed elements. 
				//This is required when a distributed element's parent property/relationship is not accessible from the distributed element
				//In such a scenario, the runtime will append the Location of the partition where the element is available as 
				//part of the moniker path and pass it in to the TryCreateMonikerInstance method shown above

				return string.Empty;
			}
			#endregion // DomainClassXmlSerializerMonikerSupport Implementation
		#endregion
	}

	/// <summary>
	/// Serializer FBTofShapeSerializer for FBTofShape
	/// </summary>
	public class FBTofShapeSerializer : FBTofShapeSerializerBase
	{
		#region FBTofShapeSerializer
			/// <summary>
			/// Constructor 
			/// </summary>
			public FBTofShapeSerializer()
			{
			}
		#endregion
	}

	/// <summary>
	/// Serializer FBTonShapeSerializerBase for FBTonShape
	/// </summary>
	public abstract class FBTonShapeSerializerBase : FunctionBlockShapeSerializer
	{
		#region Variables
		/// <summary>
		/// Tag name to descendant class, built lazily and cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		#region FBTonShapeSerializerBase
			/// <summary>
			/// Constructor 
			/// </summary>
			protected FBTonShapeSerializerBase()
			{ 
			}

			/// <summary>Reset all member variables of this Serializer </summary>
			/// <remarks>This method is called by the owning DomainXmlSerializerDirectory when the store is being destroyed
			/// It gives the Serializer a chance to reset all of its state, thus permitting the serializer directory
			/// to be reused with a new store. </remarks>
			public override void Reset()
			{
				base.Reset();
				// Clearing forces both tables to be rebuilt for the next store.
				this.derivedClasses = null;
				this.derivedClassMonikers = null;
			}


			#region Name
			/// <summary>
			/// The XML element tag name corresponding to FBTonShape domainclass
			/// </summary>
			public override string XmlTagName
			{
				[DebuggerStepThrough]
				get
				{
					 // Must match the tag that TryCreateInstance compares against; changing it
					 // breaks loading of files already saved.
					 return "fBTonShape";
				}
			}
			#endregion
			#region Moniker
			/// <summary>
			/// The Moniker XML element tag name corresponding to FBTonShape
			/// </summary>
			public override string MonikerTagName
			{
				[DebuggerStepThrough]
				get
				{
					 return "fBTonShapeMoniker";
				}
			}
			#endregion
			#region MonikerAttributeName
			/// <summary>
			/// XML attribute name to use for the moniker of an instance of FBTonShape
			/// </summary>
			public override string MonikerAttributeName
			{
				[DebuggerStepThrough]
				get
				{
					// Matches the "Id" attribute used for the element itself.
					return "Id";
				}

			}
			#endregion

			#region Read
			#region Existing
			/// <summary>
			/// Serializes an instance of FBTonShape from the XMLReader
			/// </summary>
			/// <param name="serializationContext"></param>
			/// <param name="element"></param>
			/// <param name="reader"></param>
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

				if (reader == null)
				{
					throw new ArgumentNullException("reader");
				}

				// Attributes must be read before the reader moves into the children.
				ReadPropertiesFromAttributes(serializationContext, element, reader);

				// Empty elements and an already failed context bypass child reading and go
				// directly to the final skip.
				if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skipping the unconsumed element is what lets the loop move on;
							// otherwise the reader stays put and the loop repeats forever.
							SerializationUtilities.Skip(reader);
						}
					}
				}
				// Moves the reader past this element, whether it was empty or had children.
				SerializationUtilities.Skip(reader);
			}

			/// <summary>Handle child elements of the instance element.</summary>
			/// <remarks>The default implementation defers to the base serializer.</remarks>
			protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
			{
				base.ReadElements(serializationContext, element, reader);
			}

			#endregion // Existing
			#region DomainClassXmlSerializer Implementation
			/// <summary>
			/// Attempts to create an instance of FBTonShape object encoded at the current element in the instanceXmlReader.
			/// </summary>
			/// <param name="serializationContext">Utility class used to report serialization errors and provide directory service.</param>
			/// <param name="reader">Deserialization reader. Must be positioned on a valid XML element. Will be advanced to EOF or
			/// the next element on return.</param>
			/// <param name="partition">The partition to create this element in.</param>
			/// <returns>Returns an instance of the element in that partition or null if failed.</returns>
			public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
			{
				ModelElement newElement = null;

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

				// Does nothing after a failure or when the reader is not on an element.
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string localName = reader.LocalName;
					if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
					{
						newElement = CreateInstance(serializationContext, reader, partition);
					}
					else
					{
						// Creates a lookup table of domainclasses derived from FBTonShapeBase that opted for serialization
						if (this.derivedClasses == null)
						{
							// Built lazily and reused until Reset.
							ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
						}

						// Look up the domainclass based on the tag name of the current XML element and 
						// create the derived element
						DomainClassInfo domainClassInfo = null;
						// A tag that is not in the table returns null and leaves the reader where
						// it was.
						if (this.derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
						{
							// Get the specialized serializer
							DomainClassXmlSerializer specializedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
							FBTonShapeSerializerBase serializerBase = specializedSerializer as FBTonShapeSerializerBase;
							// The element is created through the derived serializer, so its own
							// CreateInstance override applies.
							newElement = serializerBase.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
				return newElement;
			}

			/// <summary>Actually create a new instance of FBTonShape.</summary>
			/// <remarks>Override this method implement behavior for creating FBTonShape with specific property values.</remarks>
			/// <param name="serializationContext">utility passed used to report serialization errors and provide directory service.</param>
			/// <param name="reader">deserialization reader positioned on the element that represents this instance.</param>
			/// <param name="partition">Partition in which to create this element.</param>
			protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
			{
				//  Use the unique identifier from the file
				string idString = reader.GetAttribute("Id");
				try
				{
					Guid id;
					// Missing Id: a fresh Guid is used and reported, and the element is still
					// created.
					if (String.IsNullOrEmpty(idString))
					{
						id = Guid.NewGuid();
						ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
					}
					else
					{
						// Malformed text throws and is reported below; no element is created for
						// it.
						id = new Guid(idString);
					}

					return new FBTonShape(
							partition,
							new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
							);
				}
				catch (ArgumentNullException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				}
				catch (FormatException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				}
				catch (OverflowException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				}

				// Reached only after an invalid Id has been reported.
				return null;
			}
			#region Lookup Table for derived classes
			private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
			{
				this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
				// Descendants of FBTonShapeBase, taken from the loading partition's domain data
				// directory.
				ReadOnlyCollection<DomainClassInfo> descendants =domainDataDirectory.GetDomainClass(FBTonShapeBase.DomainClassId).AllDescendants;
				if (descendants != null)
				{
					foreach (DomainClassInfo subType in descendants)
					{
						// Do not create an entry for abstract classes
						if (subType.ImplementationClass.IsAbstract)
						{
							// Abstract classes cannot be instantiated and get no entry.
							continue;
						}

						DomainClassXmlSerializer subTypeSerializer = serializationContext.Directory.GetSerializer(subType.Id);
						if (subTypeSerializer != null)
						{
							string xmlTagName = subTypeSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(xmlTagName))
							{
								// Two descendants with the same tag name make Add throw
								// ArgumentException.
								this.derivedClasses.Add(xmlTagName, subType);
							}
						}
					}
				}
			}
			#endregion
			#endregion //DomainClassXmlSerializer Implementation
			#endregion // Read

			#region IRelationshipDeserializer Implementation

			#region TryCreateMonikerInstance
			/// <summary>
			/// Attempts to create a moniker encoded at the current element in the instanceXmlReader.
			/// </summary>
			/// <param name="serializationContext">Utility class used to report serialization
			/// errors and provide directory service.</param>
			/// <param name="reader">Deserialization reader. Must be positioned on a valid XML element. 
			/// Will be advanced to EOF or the next element on return.</param>
			/// <param name="sourceRolePlayer">Source origin that relationship should project Moniker from.
			/// This will correspond to the sourceRolePlayerForMoniker value that was
			/// returned from the serializer WriteMoniker method.</param>
			/// <param name="relDomainClassId">DomainClass of the ElementLink element being restored.</param>
			/// <param name="partition">Partition containing the element root.</param>
			/// <returns>On success, returns instance of a Moniker that can be resolved relative to the
			/// requested sourceRolePlayer and relDomainClassId. Must return method if 
			/// serializtionContext.Result.Failed is true.</returns>
			public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
			{
				Moniker newMoniker = null;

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

				// Returns null and leaves the reader alone after a failure or when not on an
				// element.
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string localName = reader.LocalName;
					// Compares against the moniker tag, not the element tag.
					if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
					{
						newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
					else
					{
						// Creates a lookup table of domainclasses derived from FBTonShapeBase that opted for serialization
						if (this.derivedClassMonikers == null)
						{
							// Built on first use and cleared by Reset.
							ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
						}

						// Look up the domainclass based on the tag name of the current XML element and 
						// create the derived element
						DomainClassInfo domainClassInfo = null;
						if (this.derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
						{
							// Get the specialized serializer
							DomainClassXmlSerializer specializedSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
							FBTonShapeSerializerBase serializerBase = specializedSerializer as FBTonShapeSerializerBase;
							newMoniker = serializerBase.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
				return newMoniker;
			}

			/// <summary>Actually create a new instance of FBTonShape Moniker.</summary>
			/// <remarks>Override this method implement behavior for creating a FBTonShape Moniker.</remarks>
			/// <param name="serializationContext">utility passed used to report serialization errors and provide directory service.</param>
			/// <param name="reader">deserialization reader positioned on the element that represents this Moniker.</param>
			/// <param name="sourceRolePlayer">Source origin that relationship should project Moniker from.
			/// This will correspond to the sourceRolePlayerForMoniker value that was
			/// returned from the serializer WriteMoniker method.</param>
			/// <param name="relDomainClassId">DomainClass of the ElementLink element being restored.</param>
			/// <param name="partition">Partition containing the element root.</param>
			protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
			{
				//  Use the unique identifier from the file
				string monikerAttribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
				// Missing attribute: reported, and no moniker is returned.
				if (String.IsNullOrEmpty(monikerAttribute))
				{
					ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
					return null;
				}

				try
				{
					Guid newDomainModelId = new Guid(monikerAttribute);
					// The Guid is reparsed and written back in "D" form, so a braced or upper-case
					// spelling in the file gives the same key text that CalculateQualifiedName
					// writes.
					monikerAttribute = newDomainModelId.ToString("D", CultureInfo.CurrentCulture);
					// Keyed on the FBTonShapeBase class id together with the relationship id.
					Moniker newMoniker = new Moniker(
						new MonikerKey(
							  monikerAttribute,
							  relDomainClassId,
							  FBTonShapeBase.DomainClassId,
							  partition.Store),
						partition.Store);

					// Subtle Behavior: 
					// The Moniker assigned to a given reference may be a reference DSLDefinition file
					// that differs from the physical file where the deserialized relationship shape element is written.
					// We will overload the concept of source file as the location where any new Monikers resolved during 
					// deserialization will be written to
					IXmlLineInfo readerPosition = reader as IXmlLineInfo;

					// The file position is stored on the moniker; line and column only when the
					// reader supplies them.
					newMoniker.Location = serializationContext.Location;
					if (readerPosition != null)
					{
						newMoniker.Line = readerPosition.LineNumber;
						newMoniker.Column = readerPosition.LinePosition;
					}						

					return newMoniker;
				}
				catch (FormatException)
				{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerAttribute);
				}
				catch (OverflowException)
				{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerAttribute);
				}
				// Reached only after a malformed Guid has been reported.
				return null;
			}
			#region Lookup Table for derived classes
			private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
			{
				// Abstract descendants are included here, because a moniker creates no instance.
				this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
				ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBTonShapeBase.DomainClassId).AllDescendants;
				if (descendants != null)
				{
					foreach (DomainClassInfo subType in descendants)
					{
						DomainClassXmlSerializer subTypeSerializer = serializationContext.Directory.GetSerializer(subType.Id);
						if (subTypeSerializer != null)
						{
							string monikerTagName = subTypeSerializer.MonikerTagName;
							if (!String.IsNullOrEmpty(monikerTagName))
							{
								// Duplicate moniker tags among descendants make Add throw
								// ArgumentException.
								this.derivedClassMonikers.Add(monikerTagName, subType);
							}
						}
					}
				}
			}
			#endregion
			#endregion
			#region WriteMoniker
			/// <summary>
			/// Serialize an Moniker class to an XML moniker element. Called from within the serialization of the 
			/// source element in a serialization operation.
			/// </summary>
			/// <param name="serializationContext">context instance for serialization operation.</param>
			/// <param name="element">Element instance</param>
			/// <param name="writer">XML output</param>
			/// <param name="sourceRolePlayer">Source origin that relationship is projecting Moniker from.</param>
			/// <param name="relSerializer">Relationship serializer that is projected moniker from source</param>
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

				// The Guid in "D" form; reading it back yields the same moniker key.
				string attributeValue = CalculateQualifiedName(serializationContext.Directory, element);

				// Write start element
				writer.WriteStartElement(this.MonikerTagName);

				// write moniker attribute name/value
				SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, attributeValue);

				// Close start element
				writer.WriteEndElement();
			}
			#endregion
			#endregion 

			#region Write
			#region DomainClassXmlSerializer Implementation
			/// <summary>
			/// Writes a XML representation of FBTonShape to the XMLWriter using persisted domain properties
			/// </summary>
			/// <param name="serializationContext">Serialization context.</param>
			/// <param name="element">Instance of ModelElement to deserialize into.</param>
			/// <param name="writer">XmlWriter to write serialized output to.</param>
			/// <param name="rootElementSettings">if not null, indicates that an XML root element should be written with XML namespaces for
			/// this ModelElement and its child properties. If null, then assume there's already an XML serialization context
			/// and do not write a root element.</param>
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
				// Namespaces are declared only on the root element.
				if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				{
					// Only way this happens is if this serializer is the serializer for the root tag name for the model
					writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
					SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
				}
				else
				{
					writer.WriteStartElement(this.XmlTagName);
				}

				// Version.ToString(4) needs all four version parts, otherwise it throws
				// ArgumentException.
				if (rootElementSettings != null && rootElementSettings.Version != null)
				{
					//  First attribute to be written so a good time to write dsl attributes.
					writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4).ToString(CultureInfo.CurrentCulture));
				}

				// Must stay in step with the "Id" attribute that CreateInstance reads.
				writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
				base.WritePropertiesAsAttributes(serializationContext, element, writer);
				// Extensions are written only when rootElementSettings is given.
				if (rootElementSettings != null && !serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
				}
				if (!serializationContext.Result.Failed)
				{
					WriteElements(serializationContext, element, writer);
				}
				// Always closes the start tag, even after a failure.
				writer.WriteEndElement();

			}

			/// <summary>
			/// Method calls DomainClassXmlSerializer's instance where needed
			/// </summary>
			/// <param name="serializationContext">Serialization context.</param>
			/// <param name="element">Instance of ModelElement to deserialize into.</param>
			/// <param name="writer">XmlWriter to write serialized output to.</param>
			protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			#endregion //DomainClassXmlSerializer Implementation
			#endregion //Write

			#region DomainClassXmlSerializerMonikerSupport Implementation
			/// <summary>
			/// Moniker attribute for FBTonShape domainclass instance
			/// </summary>
			/// <param name="directory">DomainXmlSerializerDirector instance to be cached locally by serializer if required</param>
			/// <param name="element">Model Element instance that is to be serialized to the Moniker Qualified Name</param>
			/// <returns>
			/// Guid representing the instance of the element to be serialized in the format 
			/// xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx
			/// </returns>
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


				FBTonShape currentElement = element as FBTonShape;

				// Always the 36-character hyphenated form.
				return currentElement.Id.ToString("D", CultureInfo.CurrentCulture);
			}

			/// <summary>
			/// The Moniker qualifier to be used to resolve the element, only accessed
			/// if the relationship is deemed to be a distributed
			/// </summary>
			/// <param name="directory">DomainXmlSerializerDirector instance to be cached locally by serializer if required</param>
			/// <param name="element">Model Element instance that is to be serialized to the Moniker Qualifier</param>
			/// <returns>
			/// The path to the file representing the partition in which the model element instance is stored
			/// This path will be used to resolve a distributed element and to locate the partition in which the element is stored
			/// </returns>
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

				//NOTE: The moniker qualifier is only used for distributed elements. 
				//This is required when a distributed element's parent property/relationship is not accessible from the distributed element
				//In such a scenario, the runtime will append the Location of the partition where the element is available as 
				//part of the moniker path and pass it in to the TryCreateMonikerInstance method shown above

				return string.Empty;
			}
			#endregion // DomainClassXmlSerializerMonikerSupport Implementation
		#endregion
	}

	/// <summary>
	/// Serializer FBTonShapeSerializer for FBTonShape
	/// </summary>
	public class FBTonShapeSerializer : FBTonShapeSerializerBase
	{
		#region FBTonShapeSerializer
			/// <summary>
			/// Constructor 
			/// </summary>
			public FBTonShapeSerializer()
			{
			}
		#endregion
	}


}
