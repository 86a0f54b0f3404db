using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region TwinSAFEGroupAliasPortSerializer

	#region Base

	/// <summary>
	/// Serializes and deserializes Model Elements of type 'TwinSAFEGroupAliasPort' and child types.
	/// </summary>
	/// <remarks>
	/// This class is uses custom serialization instead of the standard DSL Tools generated serialization.
	/// Code generation settings are:
	/// - Serializer name: 'TwinSAFEGroupAliasPort'
	/// - Code generation strategy: 'None'
	/// - Serializer base class: 'NamedElementSerializer'
	/// - Tag name to use: 'twinSAFEGroupAliasPort'
	/// - Is base class: True
	/// </remarks>
	public abstract class TwinSAFEGroupAliasPortSerializerBase : NamedElementSerializer
	{
		/// <summary>
		/// Lookup table with an entry per possible derived type.
		/// This exists to provide an efficient way of determining whether a given xml element name is possible,
		/// and to provide the matching domain class in that case.
		/// This is initialised on first use.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;

		/// <summary>
		/// Lookup table with an entry per possible derived type.
		/// This exists to provide an efficient way of determining whether a given moniker element name is possible,
		/// and to provide the matching moniker domain class in that case.
		/// This is initialised on first use.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;

		/// <summary>
		/// Initialises a new TwinSAFEGroupAliasPortSerializerBase instance.
		/// </summary>
		protected TwinSAFEGroupAliasPortSerializerBase()
			: base()
		{
		}

		/// <summary>
		/// Reset the serializer.
		/// </summary>
		public override void Reset()
		{
			// The cached tables belong to one directory and partition, so they are dropped to be
			// rebuilt on next use.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// Gets the XML tag name to use for elements of type TwinSAFEGroupAliasPort.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return @"twinSAFEGroupAliasPort"; }
		}

		/// <summary>
		/// Gets the XML tag name to use for monikers.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return @"twinSAFEGroupAliasPortMoniker"; }
		}

		/// <summary>
		/// Gets the XML attribute name to use for the moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return @"name"; }
		}

		/// <summary>
		/// Reads serialized versions of element and adds it to the partition provided
		/// </summary>
		/// <param name="serializationContext">Serialization context/</param>
		/// <param name="element">Model element to be updated.</param>
		/// <param name="reader">Xml reader providing input data.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			// Attributes belong to the start tag, so they must be read before the reader moves on
			// to the children.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Extensions come first among the children. They are read before any nested
					// element, matching the order WriteExtensions uses on save.
					SerializationUtilities.SkipToFirstChild(reader);
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Read each nested element.
						ReadElements(serializationContext, element, reader);
 
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// The loop failed to read increment the reader
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// An element that no nested reader consumed must be skipped here.
							// Otherwise the reader stays on the same node and the enclosing loop
							// never ends.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// This final skip always runs, even after a failure, so the reader leaves this
			// element's start tag, or its end tag if it has children. Callers rely on the reader
			// sitting on the next sibling when Read returns.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads this element and any sub-elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element into which information is deserialized.</param>
		/// <param name="reader">Input stream.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			TwinSAFEGroupAliasPort instance = element as TwinSAFEGroupAliasPort;

			if (!serializationContext.Result.Failed)
			{
				// A missing attribute leaves the property at its default. A value that does not
				// parse as int (for example "abc") is reported as ignored, and reading goes on
				// with the default.
				string attribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, @"sdsId");
				if (attribute != null)
				{
					int value;
					if (SerializationUtilities.TryGetValue(serializationContext, attribute, out value))
						instance.sdsId = value;
					else
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"sdsId", typeof(int), attribute);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string attribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, @"channelId");
				if (attribute != null)
				{
					int value;
					if (SerializationUtilities.TryGetValue(serializationContext, attribute, out value))
						instance.channelId = value;
					else
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"channelId", typeof(int), attribute);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// The XML attribute is "portName" but it holds the Type property. The name must
				// stay the same as the one written in WritePropertiesAsAttributes, or saved files
				// lose their type on reload.
				string attribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, @"portName");
				if (attribute != null)
				{
					TwinSAFEGroupAliasPortType value;
					if (SerializationUtilities.TryGetValue(serializationContext, attribute, out value))
						instance.Type = value;
					else
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"portName", typeof(TwinSAFEGroupAliasPortType), attribute);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string attribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, @"functionId");
				if (attribute != null)
				{
					int value;
					if (SerializationUtilities.TryGetValue(serializationContext, attribute, out value))
						instance.FunctionId = value;
					else
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"functionId", typeof(int), attribute);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string attribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, @"notes");
				if (attribute != null)
				{
					string value;
					if (SerializationUtilities.TryGetValue(serializationContext, attribute, out value))
						instance.Notes = value;
					else
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, @"notes", typeof(string), attribute);
				}
			}
		}

		/// <summary>
		/// Reads this element and any sub-elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element of type 'TwinSAFEGroupAliasPort' into which information is deserialized.</param>
		/// <param name="reader">Input stream.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			TwinSAFEGroupAliasPort instance = element as TwinSAFEGroupAliasPort;

			// The base class may already have consumed its own elements, so the reader position is
			// checked again before children are read.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				ReadChildElements(serializationContext, instance, reader);
			}
		}

		/// <summary>
		/// Reads immediate child elements of property/element roles for the element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element of type 'TwinSAFEGroupAliasPort' into which information is deserialized.</param>
		/// <param name="reader">Input stream.</param>
		private static void ReadChildElements(SerializationContext serializationContext, TwinSAFEGroupAliasPort element, XmlReader reader)
		{
			// Only one "groupPortGlobalVariableReferences" container is handled per call. The loop
			// in Read calls again for any further elements.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element && string.Compare(reader.LocalName, @"groupPortGlobalVariableReferences", StringComparison.CurrentCulture) == 0)
			{
				if (reader.IsEmptyElement)
				{
					SerializationUtilities.Skip(reader);
				}
				else
				{
					SerializationUtilities.SkipToFirstChild(reader);
					// Each child is either a full-form link (the relationship element wrapping its
					// target) or a bare target. After the last child, the skip below consumes the
					// container's end tag.
					ReadTwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferencesInstances(serializationContext, element, reader);					
					SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Reads domain relationship instances from xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element of type 'TwinSAFEGroupAliasPort' into which information is deserialized.</param>
		/// <param name="reader">Input stream.</param>
		private static void ReadTwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferencesInstances(SerializationContext serializationContext, TwinSAFEGroupAliasPort element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Give the relationship serializer a chance to create an instance. If declined, then create a target instance.
				TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences relInstance = serializationContext.Directory.GetSerializer(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences;
				// Full form is preferred: the relationship serializer creates the link element
				// itself. Only when it declines is the child tried as a bare
				// GroupPortGlobalVariableReference.
				if (relInstance != null)
				{
					// The source role is set before the link is read, so the relationship
					// serializer sees a link already attached to this port while it reads the
					// target.
					DomainRoleInfo.SetRolePlayer(relInstance, TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId, element);
					serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id).Read(serializationContext, relInstance, reader);
				}
				else
				{
					GroupPortGlobalVariableReference targetInstance = serializationContext.Directory.GetSerializer(GroupPortGlobalVariableReference.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as GroupPortGlobalVariableReference;
					if (targetInstance != null)
					{
						// Short form is still accepted but reported as a warning. Adding the
						// target to the collection creates the link that full form would have
						// carried explicitly.
						ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences));
						element.GroupPortGlobalVariableReferences.Add(targetInstance);
						serializationContext.Directory.GetSerializer(targetInstance.GetDomainClass().Id).Read(serializationContext, targetInstance, reader);
					}
					else
					{
						// A child that neither serializer recognises is skipped without a message,
						// and the remaining children are still read.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Tries to create a model element for the xml located in the reader.
		/// If this serializer does not deal with this element then null is returned.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to perform serialization.</param>
		/// <param name="reader">Input stream.</param>
		/// <param name="partition">Domain model partition.</param>
		/// <returns>Model Element created; expected type is TwinSAFEGroupAliasPort.</returns>
		/// <remarks>If reading from a non-empty partition this element may only want to deserialize additional state - for
		/// example a new view for a model element. In that case, if possible, the element is returned.</remarks>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;
				// The tag must match exactly, including case. Any other tag is looked up among
				// derived types only.
				if (string.Compare(xmlTagName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					//Is this Xml actually for this type ? Note that we should also pass elements for derived types to this serializer ... 
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// CreateInstance did not create an instance for this serializer, but there is the possibility that the xml
					// was for a derived type, in which case attempt to find and use an appropriate serializer.
					if (this.derivedClasses == null)
					{
						// The table is built lazily on the first tag that does not match this
						// type. Reset clears it so it is rebuilt against the current directory.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					if (this.derivedClasses.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
					{
						TwinSAFEGroupAliasPortSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as TwinSAFEGroupAliasPortSerializerBase;
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates a model element instance for the xml located in the reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to perform serialization.</param>
		/// <param name="reader">Input stream.</param>
		/// <param name="partition">Domain model partition.</param>
		/// <returns>Model Element created; expected type is TwinSAFEGroupAliasPort.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string guidString = reader.GetAttribute(@"Id");
			try
			{
				Guid guid;
				// With no Id a fresh Guid is generated and a warning is recorded. The element
				// still loads, but anything that referred to it by its old Id cannot find it.
				if (string.IsNullOrEmpty(guidString))
				{
					guid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guid);
				}
				else
				{
					// Text that is not a Guid throws. It is caught below, reported as an invalid
					// Id, and null is returned so the caller skips the element.
					guid = new Guid(guidString);
				}
				// The Id is assigned at construction because an element's Id cannot be changed
				// afterwards.
				return new TwinSAFEGroupAliasPort(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, guid));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), guidString);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), guidString);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), guidString);
			}
			return null;
		}

		/// <summary>
		/// Creates a lookup table to find the derived class for a given xml tag name.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to perform serialization.</param>
		/// <param name="domainDataDirectory">Domain data directory for the store.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allClasses = domainDataDirectory.GetDomainClass(TwinSAFEGroupAliasPortBase.DomainClassId).AllDescendants;
			if (allClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allClasses)
				{
					// Abstract descendants get no entry because no instance of them can be
					// created. The moniker table below includes them.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedSerializer != null)
						{
							string derivedXmlTagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedXmlTagName))
							{
								// Dictionary.Add throws if two descendants use the same tag name,
								// so each tag name must be unique among the descendants.
								this.derivedClasses.Add(derivedXmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries to create a moniker instance for the xml located in the reader.
		/// If this serializer does not deal with this element then null is returned.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to perform serialization.</param>
		/// <param name="reader">Input stream.</param>
		/// <param name="sourceRolePlayer">Source model element the moniker will be stored on.</param>
		/// <param name="relDomainClassId">Domain relationship class id of the incoming reference relationship.</param>
		/// <param name="partition">Domain model partition.</param>
		/// <returns>Model element moniker created; expected type is TwinSAFEGroupAliasPort.</returns>
		/// <remarks>If reading from a non-empty partition this element may attempt to reuse an existing moniker.</remarks>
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

			Moniker targetMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// Is this Xml about this type
					targetMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// TryCreateMonikerInstance did not create an instance for this serializer, but there is the possibility that the xml
					// was for a derived type, in which case attempt to find and use an appropriate serializer.
					if (this.derivedClassMonikers == null)
					{
						// This is built once per serializer, like the element table, and cleared
						// by Reset.
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						TwinSAFEGroupAliasPortSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as TwinSAFEGroupAliasPortSerializerBase;
						targetMoniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return targetMoniker;
		}

		/// <summary>
		/// Creates a moniker instance for the xml located in the given reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to perform serialization.</param>
		/// <param name="reader">Input stream.</param>
		/// <param name="sourceRolePlayer">Source model element the moniker will be stored on.</param>
		/// <param name="relDomainClassId">Domain relationship class id of the incoming reference relationship.</param>
		/// <param name="partition">Domain model partition.</param>
		/// <returns>Model element moniker created; expected type is TwinSAFEGroupAliasPort.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string name = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A reference without a name attribute yields no moniker, and the error is recorded
			// against the reader position.
			if (string.IsNullOrEmpty(name))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
				
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// The relationship serializer turns the possibly relative name into a moniker that is
			// resolved later, once all elements are loaded.
			Moniker targetMoniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, TwinSAFEGroupAliasPortBase.DomainClassId, name, partition.Store);
			// Location, line and column are kept so an unresolved reference can be reported at its
			// place in the file.
			targetMoniker.Location = serializationContext.Location;
				
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				targetMoniker.Line = lineInfo.LineNumber;
				targetMoniker.Column = lineInfo.LinePosition;
			}
				
			return targetMoniker;
		}

		/// <summary>
		/// Creates a lookup table to find the derived class for a given moniker tag name.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to perform serialization.</param>
		/// <param name="domainDataDirectory">Domain data directory for the store.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allClasses = domainDataDirectory.GetDomainClass(TwinSAFEGroupAliasPortBase.DomainClassId).AllDescendants;
			if (allClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allClasses)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
							
					if (derivedSerializer != null)
					{
						string derivedXmlTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedXmlTagName))
						{
							this.derivedClassMonikers.Add(derivedXmlTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves a moniker only model element (expected type TwinSAFEGroupAliasPort) to xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to perform serialization.</param>
		/// <param name="element">Model element to be serialized - expected type is TwinSAFEGroupAliasPort.</param>
		/// <param name="writer">Output stream.</param>
		/// <param name="sourceRolePlayer">Source model element to use in reference resolution.</param>
		/// <param name="relSerializer">Relationship serializer to use for finding local references.</param>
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

			// The relationship serializer produces the reference text, which may be shortened
			// relative to the source role player.
			string nameValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, nameValue);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Saves an element and any sub-elements to xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context used to perform serialization.</param>
		/// <param name="element">Model element to be serialized - expected type is TwinSAFEGroupAliasPort.</param>
		/// <param name="writer">Output stream.</param>
		/// <param name="rootElementSettings">The settings associated with rooted elements - null if this is not a rooted element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The "D" format writes 32 hex digits in hyphenated groups, 8-4-4-4-12. CreateInstance
			// parses this form back with new Guid.
			writer.WriteAttributeString(@"Id", element.Id.ToString(@"D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for a rooted element, matching where ReadExtensions is
			// called on load.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			// The end tag is written whatever happened before, keeping every started element
			// closed.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write properties which are serialized as attributes for this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element of type 'TwinSAFEGroupAliasPort' to be serialized.</param>
		/// <param name="writer">Output stream.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			TwinSAFEGroupAliasPort instance = element as TwinSAFEGroupAliasPort;

			if (!serializationContext.Result.Failed)
			{
				// sdsId : System.Int32
				int valuesdsId = instance.sdsId;
				string xmlsdsId = SerializationUtilities.GetString(serializationContext, valuesdsId);
				// GetString can mark the context as failed. The attribute is written only when the
				// conversion succeeded.
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, @"sdsId", xmlsdsId);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// channelId : System.Int32
				int valuechannelId = instance.channelId;
				string xmlchannelId = SerializationUtilities.GetString(serializationContext, valuechannelId);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, @"channelId", xmlchannelId);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// portName : FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType
				TwinSAFEGroupAliasPortType valueType = instance.Type;
				string xmlType = SerializationUtilities.GetString(serializationContext, valueType);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, @"portName", xmlType);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// functionId : System.Int32
				int valueFunctionId = instance.FunctionId;
				string xmlFunctionId = SerializationUtilities.GetString(serializationContext, valueFunctionId);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, @"functionId", xmlFunctionId);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				// notes : System.String
				string valueNotes = instance.Notes;

				// Notes are written only when they are non-empty. On reload an absent attribute
				// leaves Notes at its default, so null and "" both come back as the default value.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(valueNotes))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, @"notes", valueNotes);
				}
			}
		}

		/// <summary>
		/// Writes child model elements and any sub-elements to xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element of type 'TwinSAFEGroupAliasPort' to be serialized.</param>
		/// <param name="writer">Output stream.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			TwinSAFEGroupAliasPort instance = element as TwinSAFEGroupAliasPort;

			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, instance, writer);
			}
		}

		/// <summary>
		/// Perform the writing of immediate child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element of type 'TwinSAFEGroupAliasPort' to be serialized.</param>
		/// <param name="writer">Output stream.</param>
		private static void WriteChildElements(SerializationContext serializationContext, TwinSAFEGroupAliasPort element, XmlWriter writer)
		{
			//ChildElement: [GroupPortGlobalVariableReferences]
			ReadOnlyCollection<TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences> links = TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GetLinksToGroupPortGlobalVariableReferences(element);
			// The container element is written only when at least one link exists. The reader
			// accepts both an absent container and an empty one.
			if (!serializationContext.Result.Failed && links.Count > 0)
			{
				writer.WriteStartElement(@"groupPortGlobalVariableReferences");
				foreach (TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences link in links)
				{
					// Stopping early still lets the end element below be written, so the XML stays
					// well formed after a failure.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					serializationContext.Directory.GetSerializer(link.GetDomainClass().Id).Write(serializationContext, link, writer);
				}
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Create a string that is a valid XML Qualified Name for the element.
		/// </summary>
		/// <param name="directory">Domain xml serializer directory to be used to qualify the name.</param>
		/// <param name="element">Model element to be serialized - expected type is TwinSAFEGroupAliasPort.</param>
		/// <returns>The String form of the element's qualified name.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			TwinSAFEGroupAliasPort instance = element as TwinSAFEGroupAliasPort;
			string name = instance.Name;
			string parentName = null;
			ModelElement parent = instance.SafetyApplication;
			if (parent != null)
			{
				parentName = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
			}
			if (string.IsNullOrEmpty(parentName))
			{
				// Here there is no parent name. For a port named P1 the result is "/P1".
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(parentName))
			{
				// A fully qualified parent such as "/App" gives "/App/P1".
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentName, name);
			}
			else
			{
				// A parent name that is not fully qualified, such as "App", is rooted, giving
				// "/App/P1".
				return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentName, name);
			}
		}

		/// <summary>
		/// Get the element being used as the qualifier.
		/// </summary>
		/// <param name="directory">Domain xml serializer directory to be used to qualify the name.</param>
		/// <param name="element">Model element to be serialized - expected type is TwinSAFEGroupAliasPort.</param>
		/// <returns>The String form of the element's qualifier element.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			TwinSAFEGroupAliasPort instance = element as TwinSAFEGroupAliasPort;
			ModelElement parent = instance.SafetyApplication;
			if (parent != null)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}

			// A port without a SafetyApplication has an empty qualifier.
			return string.Empty;
		}
	}
	#endregion //Base
    
    #region TwinSAFEGroupAliasPortSerializer

	/// <summary>
	/// Serializes and deserializes elements and monikers of type 'TwinSAFEGroupAliasPort'.
	/// </summary>
	/// <remarks>
	/// This class is uses custom serialization instead of the standard DSL Tools generated serialization.
	/// </remarks>
	public class TwinSAFEGroupAliasPortSerializer : TwinSAFEGroupAliasPortSerializerBase
	{
		/// <summary>
		/// Initialises a new TwinSAFEGroupAliasPortSerializer instance.
		/// </summary>
		public TwinSAFEGroupAliasPortSerializer()
			: base()
		{
		}
	}

	#endregion //TwinSAFEGroupAliasPortSerializer
    
	#endregion //TwinSAFEGroupAliasPortSerializer
}
