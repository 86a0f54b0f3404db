using System;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Guid = System.Guid;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer for DomainRelationship LoadSensingHasTable.
	/// </summary>
	public class LoadSensingHasTableSerializer : DomainRelationshipXmlSerializer
	{

		/// <summary>
		/// Derived class hash table.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Moniker to derived class hash table.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Create serializer.
		/// </summary>
		public LoadSensingHasTableSerializer() : base()
		{
		}



		/// <summary>
		/// Reset this serializer.
		/// </summary>
		public override void Reset()
		{

			// The tag lookup tables are rebuilt lazily on next use, so clearing them here makes a
			// reset serializer pick up the current directory's serializers.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}



		/// <summary>
		/// This serializer's XmlTagName.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Read and TryCreateInstance dispatch on this exact tag. Changing it makes
				// existing files unreadable.
				return "loadSensingHasTable";
			}
		}

		/// <summary>
		/// This serializer's MonikerTagName.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// TryCreateMonikerInstance dispatches on this exact tag, so it must stay equal to
				// what WriteMoniker writes.
				return "loadSensingHasTableMoniker";
			}
		}

		/// <summary>
		/// This serializer's MonikerAttributeName.
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This is the attribute name both written and read for monikers. Write and
				// CreateInstance also use the literal "Id".
				return "Id";
			}
		}



		/// <summary>
		/// Read an element and optionally its subelements. This method must move the reader beyond the end of the element.
		/// </summary>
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
			// Read attributes
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// If reading the attributes failed, children are not read. The element is still
			// skipped below.
			if (!serializationContext.Result.Failed)
			{
				// Traverse the subtree rooted at this element
				if (!reader.IsEmptyElement)
				{
					// Move beyond the "open" tag of this XmlElement, skipping any whitespace
					SerializationUtilities.SkipToFirstChild(reader);

					// Read semantic extensions in the subtree (if any) plus skip extension element
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// The target role player has to be read before the remaining child elements,
					// because Write emits extensions, then the table row, then other children.
					// Reordering either side breaks round-tripping.
					ReadTargetRolePlayer(serializationContext, element, reader);

					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);

						// If ReadElements consumed nothing, the element is reported and skipped
						// here. Without this the reader would not advance and the loop would never
						// end.
						if (!(serializationContext.Result.Failed) && !(reader.EOF) && reader.NodeType == XmlNodeType.Element)
						{
							// Report an error in case nothing read the current element
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skip the element
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// We expected a moniker for the target role but did not get one
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "LoadSensingHasTable");
				}
			}
			// This runs on every path, including failure and empty elements, so the reader always
			// ends past this element as the Read contract requires.
			SerializationUtilities.Skip(reader);
		}



		/// <summary>
		///  Read element(s) matching this element's target role.
		/// </summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Validate arguments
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

			// Read target element
			ModelElement targetElement = null;
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(LoadSensingTableRow.DomainClassId);

			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Create an instance of the target
				targetElement = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				// If an instance was created the read was successful
				if (targetElement != null)
				{
					// Set the role player
					DomainRoleInfo.SetRolePlayer(element as ElementLink, FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.LoadSensingTableRowDomainRoleId, targetElement);
					// The row is read with the serializer of the class actually created, which can
					// be a descendant of LoadSensingTableRow, not with targetSerializer.
					serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id).Read(serializationContext, targetElement, reader);

					// Only the first element that yields an instance becomes the role player. Any
					// later elements are left for ReadElements in the caller's loop.
					break;
				}

				// Report an error in case nothing read the current element
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				// Skip the element
				SerializationUtilities.Skip(reader);
			}

			// Report an error in case nothing read the current element
			if (targetElement == null)
			{
				// This is reached when no element produced a row, including when the subtree had
				// no elements left, so the link is reported as dangling.
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "LoadSensingHasTable");
			}
		}



		/// <summary>
		///  Read element's attribute(s).
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="element">element to populate with attributes</param>
		/// <param name="reader">Xml source</param>
		/// <remarks>
		/// Central extension point for handcrafted code. May be moved to handcrafted partial class or entirely overridden.
		/// </remarks>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Read sub-element(s)
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Try to create an instance of the ModelElement subclass indicated by the Xml tag at the currrent reader position.
		/// The tags of subclasses influence the name of the DomainClass capable of processing the tag. For example:
		/// \<channel/\> is processed by DomainClass Channel, while \<channel xmlns:p="http://schemas.microsoft.com/dsltools/Components" p:type="CheckedChannel"/\>
		/// is processed by a more specialized DomainClass CheckedChannel.
		/// Fails if the indicated subclass does not derive from this serializer's DomainClass.
		/// Returns null if an instance could not be created.
		/// Returns null and reports an error if no serializer was found for a subclass.
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="reader">Xml source</param>
		/// <param name="partition">Partition to hold the ModelElement</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			// Passing false accepts this class's own tag as well as the tags of descendants.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}



		/// <summary>
		/// Try to create an instance of the ElementLink subclass indicated by the Xml tag at the currrent reader position.
		/// The tags of subclasses influence the name of the DomainClass capable of processing the tag. For example:
		/// \<channel/\> is processed by DomainClass Channel, while \<channel xmlns:p="http://schemas.microsoft.com/dsltools/Components" p:type="CheckedChannel"/\>
		/// is processed by a more specialized DomainClass CheckedChannel.
		/// Fails if the indicated subclass does not derive from this serializer's DomainClass.
		/// Returns null if an instance could not be created.
		/// Returns null and reports an error if no serializer was found for a subclass.
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="reader">Xml source</param>
		/// <param name="partition">Partition to hold the ModelElement</param>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");
			
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}



		/// <summary>
		/// Try to create an instance of the indicated class of ModelElements.
		/// </summary>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement result = null;

			// Is this an Xml element?
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Yes: Dispatch on whether it is for this class or for a derived class
				string tag = reader.LocalName;
				// With derivedTypesOnly set, this class's own tag is never matched, so
				// TryCreateDerivedInstance creates only instances of descendants.
				if (!derivedTypesOnly && String.Compare(tag, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// This serializer handles it
					result = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// This serializer does not handle the specific class - find a suitable serializer

					// Is the hash table created?
					if (this.derivedClasses == null)
					{
						// Create the hash table
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// Look up the class
					DomainClassInfo serializerDomainClass = null; // null means the class was cached negative
					// A tag missing from the table leaves the result null without reporting
					// anything. The caller decides whether that is an error.
					if (this.derivedClasses.TryGetValue(tag, out serializerDomainClass) && serializerDomainClass != null)
					{
						// Hash table yielded a target class - let it do the job
						result = (serializationContext.Directory.GetSerializer(serializerDomainClass.Id) as LoadSensingHasTableSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}



		/// <summary>
		///  Create a new ModelElement according to the Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="reader">Xml source</param>
		/// <param name="partition">Optional desired partition for the result</param>
		/// <returns>New ModelElement - if not null, should have Partition set around return to ensure eventing.</returns>
		/// <remarks>Central extension point for handcrafted code. May be moved to handcrafted partial class or entirely overridden.</remarks>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string xmlValue = reader.GetAttribute("Id");
			try
			{
				Guid g;
				// A missing or empty Id still yields a link with a fresh Guid; MissingId only
				// reports it. An Id that does not parse makes this method return null.
				if (string.IsNullOrEmpty(xmlValue))
				{
					// Missing or empty Id
					g = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, g);
				}
				else
				{
					// Guid(string) accepts the "D", "N", "B", "P" and "X" forms. Anything else
					// throws FormatException, which is reported below.
					g = new Guid(xmlValue);
				}

				// Both role players start as placeholders. The table row is set later by
				// ReadTargetRolePlayer, and the other end is supplied when the link is attached to
				// its source.
				return new LoadSensingHasTable(partition,
					new RoleAssignment[] {
						RoleAssignment.CreatePlaceholderRoleAssignment(LoadSensingHasTable.FBLoadSensingDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(LoadSensingHasTable.LoadSensingTableRowDomainRoleId) },
					new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, g) });
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), xmlValue);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), xmlValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), xmlValue);
			}

			return null;
		}

		/// <summary>
		/// Build derived classes hashtable, mapping the tag at which that specific class should be serialized to
		/// the domain class handling it. (e.g. must map tag <c>checker</c> to <c>Condition</c> as well as
		/// <c>CheckedChannel</c> to <c>CheckedChannel</c>)
		/// </summary>
		/// <param name="serializationContext">serialization context containing serializers per domain class</param>
		/// <param name="domainDataDirectory">directory holding all domain classes</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Create a hash table mapping local class names (which are the Xml tags) to domain classes
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// AllDescendants excludes LoadSensingHasTable itself, whose own tag is handled by the
			// direct comparison before the lookup.
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(LoadSensingHasTable.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo dci in derivedDomainClasses)
				{
					// Only process non-abstract classes
					if (!dci.ImplementationClass.IsAbstract)
					{
						// Get the serializer and add it to the hash table if possible
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(dci.Id);
						if (serializer != null)
						{ 
							// Hash element class
							string tag = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tag))
							{
								// Dictionary.Add throws ArgumentException if two descendants share
								// an XmlTagName, so tags must be unique within this hierarchy.
								this.derivedClasses.Add(tag, dci);
							}
						}
					}
				}
			}
		}



		/// <summary>
		/// Try to create a Moniker (convert textual information into object reference).
		/// Monikers act as placeholders for objects that are temporarily missing during serialization.
		/// Example: a \<conditionMoniker\> as sourceRolePlayer appears in the Hmi/Conditions link between a ConditionChecker and an Condition instead of \<condition\>. It is the object that plugs the hole in this model fragment until the Condition element is read.
		/// Returns null if no Xml element was present.
		/// Returns null and reports an error if creation failed.
		/// Later on, the moniker will be resolved into a true object.
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="reader">Xml element that represents the Moniker</param>
		/// <param name="sourceRolePlayer">Source of link</param>
		/// <param name="relDomainClassId">ClassId of this relationship</param>
		/// <param name="partition">Partition to hold the Moniker</param>
		/// <returns>moniker constructed or null if creation failed</returns>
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

			// Is this an Xml element?
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Yes: Dispatch on whether it is for this class or for a derived class
				string tag = reader.LocalName;
				if (String.Compare(tag, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// This serializer handles it
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// This serializer does not handle the specific class - find a suitable serializer

					// Is the hash table created?
					if (this.derivedClassMonikers == null)
					{
						// Create the hash table
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// Look up the class
					DomainClassInfo serializerDomainClass = null; // null means the class was cached negative
					if (this.derivedClassMonikers.TryGetValue(tag, out serializerDomainClass) && serializerDomainClass != null)
					{
						// Hash table yielded a target class - let it do the job
						moniker = (serializationContext.Directory.GetSerializer(serializerDomainClass.Id) as LoadSensingHasTableSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}



		/// <summary>
		/// Create a new Monikers according to the Xml.
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="reader">Xml element containing the information about the moniker</param>
		/// <param name="sourceRolePlayer">Source of link</param>
		/// <param name="relDomainClassId">ClassId of this relationship</param>
		/// <param name="partition">Partition to hold the Moniker</param>
		/// <returns>Moniker constructed or null for failure</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string text = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A null or empty Id is reported as a missing moniker and yields null, so the Guid
			// parsing below only ever sees non-empty text.
			if (string.IsNullOrEmpty(text))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);

				return null;
			}
			else
			{
				try
				{
					// Create the moniker
					Guid g = new Guid(text);
					// Normalising to the "D" form makes every accepted spelling of the same Guid
					// produce one moniker key, matching the form written by
					// CalculateQualifiedName. For example, a braced 38-character value and a
					// 32-digit value both become the same 36-character lowercase string with four
					// hyphens.
					text = g.ToString("D", CultureInfo.CurrentCulture);
					// The key combines the normalised Id with both the relationship class and
					// LoadSensingHasTable, so equal Ids under different relationships do not
					// collide.
					MonikerKey key = new MonikerKey(text, relDomainClassId, FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable.DomainClassId, partition.Store);
					Moniker m = new Moniker(key, partition.Store);
					// Location, line and column are kept on the moniker so an unresolved reference
					// can be reported at its place in the file. Line and column stay unset when
					// the reader gives no line information.
					m.Location = serializationContext.Location; // Track the source of the fragment if line-column information is set
					IXmlLineInfo lineInfo = reader as IXmlLineInfo;
					if (lineInfo != null)
					{
						m.Line = lineInfo.LineNumber;
						m.Column = lineInfo.LinePosition;
					}
					return m;
				}
				catch (FormatException)
				{
					// No ArgumentNullException handler is needed here, because null or empty text
					// returns earlier.
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), text);
					return null;
				}
				catch (OverflowException)
				{
					ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), text);
					return null;
				}
			}
		}

		/// <summary>
		/// Build monikers derived classes hashtable, mapping the tag at which that specific class should be serialized to
		/// the domain class handling it.
		/// </summary>
		/// <param name="serializationContext">serialization context containing serializers per domain class</param>
		/// <param name="domainDataDirectory">directory holding all domain classes</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Create a hash table mapping local class names (which are the Xml tags) to domain classes
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(LoadSensingHasTable.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo dci in derivedDomainClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(dci.Id);
					if (serializer != null)
					{ 
						// Hash element class
						string tag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tag))
						{
							// As above, two descendants with the same MonikerTagName make Add
							// throw. Unlike the element table, abstract classes are included here.
							this.derivedClassMonikers.Add(tag, dci);
						}
					}
				}
			}
		}



		/// <summary>
		/// Serialize element as Moniker.
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="element">Element to provide data</param>
		/// <param name="writer">Xml sink</param>
		/// <param name="sourceRolePlayer">Source of link this moniker points to</param>
		/// <param name="relSerializer">relSerializer</param>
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

			// Write start tag
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			// This writes a loadSensingHasTableMoniker element whose Id is in the "D" form that
			// CreateMonikerInstance normalises to when reading.
			writer.WriteStartElement(this.MonikerTagName);

			// Write the attribute
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);

			// Write end tag
			writer.WriteEndElement();
		}



		/// <summary>
		/// Serialize element and it's subelements.
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="element">Element to serialize</param>
		/// <param name="writer">Xml sink</param>
		/// <param name="rootElementSettings">If present indicates settings to write as part of root element, otherwise no root element is allowed
		/// </param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Write headers
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Namespace declarations are written only when this link is the root of the
				// document and a target namespace is given.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) throws ArgumentException unless the version defines all four
				// components.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written, matching SerializesId, and CreateInstance reads it back.
			// The "D" form keeps it equal to the moniker text.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Write attributes
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write semantic extensions (if any)
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only for a root element. Read looks for them first,
				// before the table row, so this order must stay.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write role player
			ModelElement rolePlayer = (element as FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable).LoadSensingTableRow;
			// The link must have its table row set. The row is written inline as a full element
			// rather than as a moniker, and Read expects it as the first child after extensions.
			serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id).Write(serializationContext, rolePlayer, writer);

			// Write child elements
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			// Write end tag
			writer.WriteEndElement();
		}



		/// <summary>
		/// Write properties.
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="element">Root element to serialize</param>
		/// <param name="writer">Xml sink</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
        }

		/// <summary>
		/// Write elements
		/// </summary>
		/// <param name="serializationContext">Serialization directory</param>
		/// <param name="element">Root element to serialize</param>
		/// <param name="writer">Xml sink</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}



		/// <summary>
		/// Generates a unique String for element that can be resolved back into element. Qualifier information is being excluded.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory used to allow using already-registered serializers in resolving and qualifying names in serialization scope instead of blindly allocating a new serializer.</param>
		/// <param name="element">Element to represent</param>
		/// <returns>String that can resolve back into element - this String will be used in an xml attribute as the value or qualifier</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");
			// This must stay in the "D" form so monikers written from it match the normalised keys
			// built in CreateMonikerInstance.
			return (element as FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingHasTable).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// In case of monikers, the reference must be qualified with a string resolving the ambiguity with respect to enclosing domain models.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			// Return the namespace of the domain model for a non-empty result if qualification is necessary
			return String.Empty; // no qualification required
		}

		/// <summary>
		/// Handcrafted code may override this to make this serializer use \<xyElement/\> forms instead of \<xyElementMoniker/\> forms.
		/// </summary>
		public override bool SerializesId 
		{ 
			// Returning true makes the Id attribute part of the full element form written by
			// Write.
			get { return true; }
		}

		/// <summary>
		/// Handcrafted code may soverride this to make this serializer use descriptive forms instead of Html-embeddable forms.
		/// </summary>
		public override bool UsesFullForm
		{
			get { return true; }
		}
	}
}
