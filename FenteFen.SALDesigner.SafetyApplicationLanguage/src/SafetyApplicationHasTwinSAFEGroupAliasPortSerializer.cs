/*
 * Reads and writes the XML form of a domain relationship link between a safety application and a
 * TwinSAFEGroupAliasPort, and the monikers that refer to such links by Id. Each link is written in
 * full form: one element carrying the link's Id guid, with the target role player's element nested
 * inside it. Reading reverses this. TryCreateInstance builds the link with placeholder roles, then
 * Read fills in the target role player from the nested element. Derived link classes are matched
 * by tag name through two lookup tables that are built on first use and cleared by Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	public class SafetyApplicationHasTwinSAFEGroupAliasPortSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Maps the XML tag name of each non-abstract descendant link class to its class info;
		/// stays null until InternalTryCreateInstance first needs a derived tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of descendant link classes to their class info; unlike
		/// derivedClasses it also includes abstract descendants, and it is built lazily by
		/// TryCreateMonikerInstance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		public SafetyApplicationHasTwinSAFEGroupAliasPortSerializer()
		{
		}
		/// <summary>
		/// Dropping both tables makes the next derived-tag lookup rebuild them from the serializer
		/// directory in use at that time.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "safetyApplicationHasTwinSAFEGroupAliasPort";
			}
		}
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "safetyApplicationHasTwinSAFEGroupAliasPortMoniker";
			}
		}
		/// <summary>
		/// The same attribute name is read by CreateMonikerInstance and written by WriteMoniker;
		/// CreateInstance and Write use a literal "Id" for the link's own element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		/// <summary>
		/// Expects the link to exist already and the reader to sit on its start element. Attributes
		/// are read first, then extensions, then the target role player, then any further child
		/// elements. The closing Skip always moves the reader past this element, even after a
		/// failure, so the caller's loop continues at the next sibling.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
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
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// When attribute reading has failed, no children are read, but the element is still
			// skipped below.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					this.ReadTargetRolePlayer(serializationContext, element, reader);
					// ReadElements is given each remaining child element. If it leaves the reader
					// on an element it did not consume, that element is reported and skipped so
					// the loop always advances.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// A self-closing link element cannot contain the nested target role player, so
					// the link is reported as dangling.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "SafetyApplicationHasTwinSAFEGroupAliasPort");
				}
			}
			SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Scans child elements until the TwinSAFEGroupAliasPortBase serializer can create an
		/// instance from one. Elements before that one are reported as unexpected and skipped. The
		/// break stops at the first created element, so later siblings are left for Read's loop.
		/// </summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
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
			ModelElement modelElement = null;
			// This serializer is chosen by the base class id; the one that reads the body is
			// chosen below by the created element's actual class.
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(TwinSAFEGroupAliasPortBase.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				modelElement = serializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (modelElement != null)
				{
					// The created element becomes the link's target role before its own body is
					// read.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId, modelElement);
					DomainClassXmlSerializer serializer2 = serializationContext.Directory.GetSerializer(modelElement.GetDomainClass().Id);
					// The element's serializer consumes its content, leaving the reader after it
					// for Read's loop.
					serializer2.Read(serializationContext, modelElement, reader);
					break;
				}
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			// No element was created when the link has no child elements, the reader reached EOF,
			// or an earlier step failed.
			if (modelElement == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "SafetyApplicationHasTwinSAFEGroupAliasPort");
			}
		}
		/// <summary>
		/// Adds nothing to the base behaviour; a serializer derived from this one can override it
		/// to read extra attributes.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		/// <summary>
		/// Creates a link when the reader is on this class's own tag or on the tag of a
		/// non-abstract descendant.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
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
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		/// <summary>
		/// Passing true ignores this class's own tag, so only descendant tags yield a link; the
		/// result is returned as an ElementLink.
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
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
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		/// <summary>
		/// Returns null when the context has already failed, the reader is not on an element, or
		/// the tag matches neither this class nor a known descendant. Tag names are compared with
		/// the current culture.
		/// </summary>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement modelElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Example: with derivedTypesOnly false and the tag
				// "safetyApplicationHasTwinSAFEGroupAliasPort", this serializer creates the link
				// directly; any other tag goes to the descendant table.
				if (!derivedTypesOnly && string.Compare(localName, this.XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					modelElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					if (this.derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						// Creation is delegated to the descendant's serializer so that the derived
						// link class is built, not this one.
						SafetyApplicationHasTwinSAFEGroupAliasPortSerializer safetyApplicationHasTwinSAFEGroupAliasPortSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as SafetyApplicationHasTwinSAFEGroupAliasPortSerializer;
						modelElement = safetyApplicationHasTwinSAFEGroupAliasPortSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return modelElement;
		}
		/// <summary>
		/// A missing or empty Id attribute gets a fresh guid and a MissingId message, and the link
		/// is still created. Malformed Id text is reported as an invalid property value, and null
		/// is returned. Both roles start as placeholders; the target role is filled by
		/// ReadTargetRolePlayer.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			string attribute = reader.GetAttribute("Id");
			try
			{
				Guid guid;
				if (string.IsNullOrEmpty(attribute))
				{
					guid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guid);
				}
				else
				{
					// The Guid string constructor throws FormatException or OverflowException on
					// bad text; the catch blocks below turn these into a message instead of
					// letting them escape.
					guid = new Guid(attribute);
				}
				return new SafetyApplicationHasTwinSAFEGroupAliasPort(partition, new RoleAssignment[]
				{
					RoleAssignment.CreatePlaceholderRoleAssignment(SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId),
					RoleAssignment.CreatePlaceholderRoleAssignment(SafetyApplicationHasTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId)
				}, new PropertyAssignment[]
				{
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, guid)
				});
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attribute);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attribute);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), attribute);
			}
			return null;
		}
		/// <summary>
		/// Collects descendants that are non-abstract, have a registered serializer, and have a
		/// non-empty tag name. Dictionary.Add throws ArgumentException if two descendants share a
		/// tag name.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(SafetyApplicationHasTwinSAFEGroupAliasPort.DomainClassId).AllDescendants;
			// A null descendant list leaves the table empty but non-null, so it is not rebuilt on
			// every call.
			if (allDescendants == null)
			{
				return;
			}
			foreach (DomainClassInfo current in allDescendants)
			{
				if (!current.ImplementationClass.IsAbstract)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(current.Id);
					if (serializer != null)
					{
						string xmlTagName = serializer.XmlTagName;
						if (!string.IsNullOrEmpty(xmlTagName))
						{
							this.derivedClasses.Add(xmlTagName, current);
						}
					}
				}
			}
		}
		/// <summary>
		/// Works like InternalTryCreateInstance but for moniker tags, and with no derived-only
		/// mode. It returns null for an unknown tag or when the reader is not positioned on an
		/// element.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, this.MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						// The moniker is built by the descendant's serializer, so its key uses
						// that serializer's CreateMonikerInstance.
						SafetyApplicationHasTwinSAFEGroupAliasPortSerializer safetyApplicationHasTwinSAFEGroupAliasPortSerializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as SafetyApplicationHasTwinSAFEGroupAliasPortSerializer;
						moniker = safetyApplicationHasTwinSAFEGroupAliasPortSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		/// <summary>
		/// Reads the Id attribute, parses it as a guid, and rewrites it in "D" form (hyphenated, no
		/// braces). This way a braced or unhyphenated guid yields the same key text that
		/// CalculateQualifiedName writes. The key combines that text, the referring relationship's
		/// class id and this link class's id.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string text = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(text))
			{
				// A moniker without an Id cannot be resolved, so it is reported and no moniker is
				// returned.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				Guid guid = new Guid(text);
				text = guid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(text, relDomainClassId, SafetyApplicationHasTwinSAFEGroupAliasPort.DomainClassId, partition.Store), partition.Store);
				// Recording the file location, line and column lets a later resolution failure
				// point back at this XML element.
				moniker.Location = serializationContext.Location;
				System.Xml.IXmlLineInfo xmlLineInfo = reader as System.Xml.IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}
				return moniker;
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), text);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), text);
			}
			return null;
		}
		/// <summary>
		/// Unlike ConstructDerivedClassesLookupTable, abstract descendants are not filtered out
		/// here, because a moniker may name a link whose declared class is abstract.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(SafetyApplicationHasTwinSAFEGroupAliasPort.DomainClassId).AllDescendants;
			if (allDescendants == null)
			{
				return;
			}
			foreach (DomainClassInfo current in allDescendants)
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(current.Id);
				if (serializer != null)
				{
					string monikerTagName = serializer.MonikerTagName;
					if (!string.IsNullOrEmpty(monikerTagName))
					{
						this.derivedClassMonikers.Add(monikerTagName, current);
					}
				}
			}
		}
		/// <summary>
		/// Writes an empty moniker element whose Id attribute holds the link's qualified name.
		/// sourceRolePlayer and relSerializer are only checked for null.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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
			// This text is the "D"-form guid, which CreateMonikerInstance parses back to the same
			// key.
			string text = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, text);
			writer.WriteEndElement();
		}
		/// <summary>
		/// Mirrors Read. The start tag and the optional namespace declarations come first, then
		/// dslVersion, Id and property attributes, then extensions, then the nested target role
		/// player, then other child elements. The end element is written even if an earlier step
		/// failed.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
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
			// Namespace declarations are emitted only when root settings carry a target namespace,
			// which is the case when this link is the document root.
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
				// Version.ToString(4) always writes four components; it throws if the version has
				// fewer than four defined components.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only when root settings were supplied.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			// The target role player is written inside the link element, using the serializer of
			// its concrete class, so ReadTargetRolePlayer can find and recreate it.
			ModelElement twinSAFEGroupAliasPort = (element as SafetyApplicationHasTwinSAFEGroupAliasPort).TwinSAFEGroupAliasPort;
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(twinSAFEGroupAliasPort.GetDomainClass().Id);
			serializer.Write(serializationContext, twinSAFEGroupAliasPort, writer);
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		/// <summary>
		/// The qualified name is just the link's Id in "D" form; no parent path is involved.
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
			return (element as SafetyApplicationHasTwinSAFEGroupAliasPort).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Links of this type need no moniker qualifier, so an empty string is returned.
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
			return string.Empty;
		}
		/// <summary>
		/// True because Write always emits the link's Id attribute, and CreateInstance reads it
		/// back.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// True because each link is written as its own element that contains the target role
		/// player, rather than only as a moniker.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				return true;
			}
		}
	}
}
