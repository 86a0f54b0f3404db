/*
 * Reads and writes the XML form of the link between a user function block and one of its out
 * ports, using the Visual Studio modeling serialization framework. Read takes attributes first,
 * then extensions, then the target role player as the first child, then any further elements, and
 * reports and skips elements it doesn't recognize. TryCreateInstance and TryCreateMonikerInstance
 * compare the element's local name with this serializer's tag names. On a mismatch they look the
 * name up in tables of descendant classes, which are built on the first miss and cleared by Reset.
 * Ids travel as Guids in "D" text form, and Write emits the tag, Id, properties, extensions, the
 * out port in full and then the remaining elements.
 */
using System.CodeDom.Compiler;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;



namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// The DomainXmlSerializer for the <see cref="UserFunctionBlockHasOutPorts"/> class.
	/// </summary>
	public class UserFunctionBlockHasOutPortsSerializer : FunctionBlockBaseHasOutPortsSerializer
	{
		/// <summary>
		/// Maps the XML tag names of concrete descendant link classes to their class info. It stays
		/// null until a tag fails to match XmlTagName, and Reset sets it back to null so the next
		/// file rebuilds it from that file's directory.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the moniker tag names of descendant classes to their class info. Unlike
		/// derivedClasses, this table also includes abstract descendants, because its builder
		/// doesn't filter them out.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Reset the serializer after serializing a file.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Nulling both tables makes the next lookup miss call the table builders again.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#region Tag names

		/// <summary>
		/// Gets the XML tagname.
		/// </summary>
		/// <value>The XML tagname.</value>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return @"userFunctionBlockHasOutPorts"; }
		}


		/// <summary>
		/// Gets the moniker tag name.
		/// </summary>
		/// <value>TThe moniker tag name.</value>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return @"userFunctionBlockHasOutPortsMoniker"; }
		}


		/// <summary>
		/// Gets the moniker attribute name.
		/// </summary>
		/// <value>The moniker attribute name</value>
		public override string MonikerAttributeName
		{
			// This attribute carries the Guid text both when a moniker is written and when one is
			// read.
			[DebuggerStepThrough]
			get { return @"Id"; }
		}
		#endregion
		#region Stored methods

		/// <summary>
		/// Read the attributes and inline elements of an element node
		/// into an instance of a domain model element.</summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed for performance.")]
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

			// A failure while reading attributes stops the parsing of children, but the final Skip
			// still moves the reader past this element.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// The reader is moved onto the first child. Extensions are read before the
					// target role player, so the role player has to follow any extension content.
					SerializationUtilities.SkipToFirstChild(reader);
					// Try to read any extensions
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// The target role player comes before the other child elements; this matches
					// Write, which emits the out port before WriteElements.
					ReadTargetRolePlayer(serializationContext, element, reader);
					// Each pass lets ReadElements consume the elements it recognizes. If the
					// reader still sits on an element afterwards, that element is unexpected: it
					// is reported and skipped, and without the Skip the loop would never advance.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element has no child holding the target role player, so the link is
					// reported as dangling instead of being read.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "UserFunctionBlockHasOutPorts");
				}
			}
			// Runs in every case, so the caller resumes at the sibling after this element.
			SerializationUtilities.Skip(reader);
		}


		/// <summary>
		/// Create an instance of the domain element type from the element node.
		/// </summary>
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
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			// Passing false allows this class's own tag to match as well as descendant tags.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}


		/// <summary>
		/// Create an instance of the derived domain element type from an element node.
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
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
			// Passing true ignores this class's own tag and creates only descendants; the cast
			// yields null when nothing was created.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}


		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)	{
			ModelElement retVal = null;
			// Returns null without moving the reader when the context has already failed, the
			// reader is at EOF or the current node isn't an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				// The comparison is case-sensitive. For example, "userFunctionBlockHasOutPorts"
				// creates this class directly, and any other name is looked up among the
				// descendants.
				if (!derivedTypesOnly && String.Compare(name, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					retVal = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// A name missing from the table, or mapped to null, leaves retVal null so the
					// caller can try other serializers. A match is created by the serializer
					// registered for that descendant.
					if (this.derivedClasses.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						UserFunctionBlockHasOutPortsSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as UserFunctionBlockHasOutPortsSerializer;
						retVal = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return retVal;
		}


		/// <summary>
		/// Create an instance of the domain element type from the element node
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)	{
			// Reads the raw "Id" text, which is parsed below.
			string identifier = reader.GetAttribute(@"Id");
			try
			{
				Guid id;
				// A missing or empty Id doesn't stop creation: a new Guid is generated and a
				// MissingId message records it.
				if (String.IsNullOrEmpty(identifier))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Malformed text throws FormatException or OverflowException; the catches
					// below report it as an invalid Id and fall through to return null.
					id = new Guid(identifier);
				}
				// Both role players are placeholder assignments here, and the only property set is
				// the element Id.
				return new UserFunctionBlockHasOutPorts(
					partition,
					new RoleAssignment[]
					{
						RoleAssignment.CreatePlaceholderRoleAssignment(UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId),
						RoleAssignment.CreatePlaceholderRoleAssignment(UserFunctionBlockHasOutPorts.OutPortDomainRoleId),
					},
					new PropertyAssignment[]{
						new PropertyAssignment(ElementFactory.IdPropertyAssignment, 
							id)});
			}
			catch (ArgumentNullException) 
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), identifier);
			}
			catch (FormatException) 
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), identifier);
			}
			catch (OverflowException) 
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), identifier);
			}
			// Reached only after a caught parse error; null tells the caller that no element was
			// made.
			return null;
		}


		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Uses the same current-culture rules as the String.Compare in
			// InternalTryCreateInstance.
			this.derivedClasses = new Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);

			// AllDescendants covers derived classes at every depth, not only the direct
			// subclasses.
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(UserFunctionBlockHasOutPorts.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					// Abstract classes can't be created from an element, so their tags aren't
					// registered.
					if (derivedDomainClass.ImplementationClass.IsAbstract)
					{
						continue;
					}
					// Descendants with no registered serializer or with an empty tag are left out,
					// so their tags later resolve to no instance.
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedClassSerializer != null)
					{
						string tagName = derivedClassSerializer.XmlTagName;
						if (!String.IsNullOrEmpty(tagName))
						{
							// Dictionary.Add throws ArgumentException if two descendants report
							// the same tag name.
							this.derivedClasses.Add(tagName, derivedDomainClass);
						}
					}
				}

			}
		}


		/// <summary>
		/// Create an instance of the moniker type from the element node.
		/// </summary>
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
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			Moniker retVal = null;
			// Uses the same guard as InternalTryCreateInstance: null is returned without reading
			// when the context failed or the reader isn't on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				// Matches the "userFunctionBlockHasOutPortsMoniker" tag written by WriteMoniker;
				// other names are looked up among the descendant moniker tags.
				if (String.Compare(name, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					retVal = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						UserFunctionBlockHasOutPortsSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as UserFunctionBlockHasOutPortsSerializer;
						retVal = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}


		/// <summary>
		/// Create an instance of the moniker type from the element node
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is read through the serialization helper rather than read straight
			// from the reader.
			string monikerId = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (String.IsNullOrEmpty(monikerId))
			{
				// A moniker with no Id can't be resolved, so the problem is reported and no
				// moniker is made.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				// Enforce "D" format for moniker key on Read
				Guid normalizedKey = new Guid(monikerId);
				// The Guid constructor accepts several textual layouts, such as braced or
				// unhyphenated forms. Rewriting the value in "D" form gives a single key text that
				// matches what CalculateQualifiedName produces on write.
				monikerId = normalizedKey.ToString("D", CultureInfo.CurrentCulture);
				// The key combines the normalized Id, the relationship class passed in by the
				// caller, and this link's class id, and it is bound to the partition's store.
				Moniker retVal = new Moniker(new MonikerKey(monikerId, relDomainClassId, UserFunctionBlockHasOutPorts.DomainClassId, partition.Store), partition.Store);
				// Records where the moniker was read; line and column are added only when the
				// reader exposes IXmlLineInfo.
				retVal.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					retVal.Line = lineInfo.LineNumber;
					retVal.Column = lineInfo.LinePosition;
				}
				return retVal;
			}
			catch (FormatException) 
			{
				// The logged value is the original attribute text, because the assignment of the
				// normalized form never ran.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerId);
				return null;
			}
			catch (OverflowException) 
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(System.Guid), monikerId);
				return null;
			}

		}


		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// No abstract check is made here, so every descendant with a non-empty moniker tag is
			// registered.
			this.derivedClassMonikers = new Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);

			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(UserFunctionBlockHasOutPorts.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedClassSerializer != null)
					{
						string monikerTag = derivedClassSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(monikerTag))
						{
							this.derivedClassMonikers.Add(monikerTag, derivedDomainClass);
						}
					}
				}

			}
		}


		/// <summary>
		/// Write the moniker obtained from the specified RolePlayer.
		/// </summary>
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
			// The moniker text is the element's Guid in "D" form, the same text Write puts in the
			// Id attribute.
			String monikerId = this.CalculateQualifiedName(serializationContext.Directory, element);
			// Produces an empty element such as <userFunctionBlockHasOutPortsMoniker Id="..."/>.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerId);
			writer.WriteEndElement();
		}


		/// <summary>Write a root XmlElement representing the ModelElement.
		/// </summary>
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
			// A target namespace and the domain model namespace declarations are written only when
			// settings with a non-empty namespace are supplied.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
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
				// The version is written with all four of its components.
				writer.WriteAttributeString(@"dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written, in line with SerializesId returning true; Read's
			// CreateInstance parses it back.
			writer.WriteAttributeString(@"Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when rootElementSettings is supplied and nothing has
			// failed yet.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Try to write any extensions
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// The out port is written in full through its own class's serializer, before the other
			// elements, because Read expects the target role player first.
			ModelElement outPort = (element as UserFunctionBlockHasOutPorts).OutPort;
			serializationContext.Directory.GetSerializer(outPort.GetDomainClass().Id).Write(serializationContext, outPort, writer);
			// WriteElements is skipped once the context has failed, but the end tag is still
			// written so the XML stays balanced.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Calculates a qualified name for the given ModelElement.
		/// </summary>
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
			// The "D" form here is the same normalized form that CreateMonikerInstance produces
			// when reading.
			return (element as UserFunctionBlockHasOutPorts).Id.ToString("D", CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// Returns the moniker qualifier for the given ModelElement.
		/// </summary>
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
			// No qualifier is supplied, so the moniker text is just the Guid from
			// CalculateQualifiedName.
			return String.Empty;
		}


		/// <summary>
		/// Gets a value indicating whether the element's ID (the ElementId property generally)
		/// is to be serialized AND is part of the serialized form.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				// The Id is part of the serialized form, so it must be present and parseable on
				// read.
				return true;
			}
		}


		/// <summary>
		/// Gets a value indicating whether the element should serialize in its
		/// full form or serialize using a moniker.
		/// <value><b>True</b> if the element should serialize in full form.</value>
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				// The link is written as a full element with its Id, properties and out port.
				return true;
			}
		}
		#endregion
	}
}
