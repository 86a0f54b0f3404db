/*
 * Reads and writes FBMul model elements as XML for the SafetyApplicationLanguage domain model,
 * covering both full elements and moniker references to them. Reading goes through
 * TryCreateInstance, which builds an FBMul when the tag is "fBMul", or otherwise hands off to the
 * serializer of a known descendant class through a lookup table built on first need. Read then
 * fills the new element from attributes, extensions and child elements. TryCreateMonikerInstance
 * and CreateMonikerInstance do the same for references, with a second lookup table keyed by
 * moniker tag. Write and WriteMoniker produce the matching XML, and the qualifier methods build
 * names and moniker qualifiers from the owning Network. Both lookup tables are per-instance state
 * that Reset clears.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer class for FBMul DomainClass.
	/// </summary>
	public class FBMulSerializer : FBMulSerializerBase
	{
		/// <summary>
		/// FBMulSerializer constructor
		/// </summary>
		public FBMulSerializer()
			: base()
		{
		}
	}

	/// <summary>
	/// Serializer base class for FBMul DomainClass.
	/// </summary>
	public abstract class FBMulSerializerBase : AnalogFunctionBlockSerializer
	{
		/// <summary>
		/// Maps the XML tag name of each non-abstract descendant of FBMul to its class info. It
		/// stays null until TryCreateInstance meets a tag other than "fBMul", and Reset sets it
		/// back to null.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the moniker tag name of each descendant of FBMul to its class info. It is filled
		/// lazily by TryCreateMonikerInstance and cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// FBMulSerializerBase constructor
		/// </summary>
		protected FBMulSerializerBase() : base()
		{
		}

		/// <summary>
		/// Reset instance variables to ready for new file load
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Nulling both tables makes the next lookup rebuild them from the serializer directory
			// and domain data of the next load.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		#region Overridden methods.
		#region Finding serializers.
		/// <summary>
		/// XmlTagName.
		/// </summary>
		public override string XmlTagName
		{
			// Tag compared against reader.LocalName in TryCreateInstance with a case- and
			// culture-sensitive comparison, so "FBMul" would not match.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBMul"; }
		}

		/// <summary>
		/// MonikerTagName.
		/// </summary>
		public override string MonikerTagName
		{
			// Element name that WriteMoniker emits for a reference and that
			// TryCreateMonikerInstance matches when reading one back.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBMulMoniker"; }
		}

		/// <summary>
		/// MonikerAttributeName.
		/// </summary>
		public override string MonikerAttributeName
		{
			// Attribute that carries the serialized reference string, written by WriteMoniker and
			// read by CreateMonikerInstance.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "name"; }
		}
		#endregion // Finding serializers.
		#region Read methods.
		/// <summary>
		/// Read instance.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement</param>
		/// <param name="reader">XmlReader</param>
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

			// Attributes are read before any child content; if they record a failure, children are
			// not read, but the reader is still moved past the element below.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Read child elements until failure or EOF or end element.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// The reader moves onto the first child, and extensions are read first, so
				// ReadElements only sees the remaining children.
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// ReadElements consumes the child elements it recognises. An element still waiting
				// afterwards is reported and skipped, so each pass moves the reader forward
				// instead of stopping on the same node.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);

					// Check for bad XML.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// Moves the reader past this element, whether it was empty, fully read or abandoned
			// after a failure, so the caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read child elements until failure or EOF or end element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement</param>
		/// <param name="reader">XmlReader</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// FBMul adds no child elements of its own; all child reading is done by the analog
			// function block serializer.
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// CreateInstance
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="partition">Partition</param>
		/// <returns>ModelElement</returns>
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

			ModelElement element = null;

			// Returns null when the context has failed or the reader is not on an element, so the
			// caller can treat the node as not belonging to this serializer.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				if (string.Compare(reader.LocalName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The descendant table is built only the first time a non-matching tag is
					// seen.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo info = null;
					// A tag found in the table dispatches to that descendant's serializer, so an
					// element written by a subclass is created as the subclass.
					if (this.derivedClasses.TryGetValue(reader.LocalName, out info) && (info != null))
					{
						element = (serializationContext.Directory.GetSerializer(info.Id) as FBMulSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			// Null here also means the tag is neither "fBMul" nor the tag of any registered
			// non-abstract descendant.
			return element;
		}

		/// <summary>
		/// CreateInstance
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="partition">Partition</param>
		/// <returns>FBMul</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idAttribute = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id does not stop loading: a fresh Guid is generated and a
				// MissingId message is recorded, so the element gets a new identity.
				if (string.IsNullOrEmpty(idAttribute))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed Id string makes the Guid constructor throw; the handlers below
					// report it as an invalid "Id" value.
					id = new Guid(idAttribute);
				}

				// The Id is assigned while constructing the element, so the Id written by Write in
				// "D" format comes back as the same element identity.
				return new FBMul(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
				);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
			}
			// Reached only after an invalid Id was reported; no element is created and the caller
			// gets null.
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The current-culture comparer matches the culture-sensitive tag comparison that
			// TryCreateInstance uses before consulting this table.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);		//locale culture
			IList<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBMulBase.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo descendant in descendants)
				{
					// Abstract descendants are left out because only concrete classes are created
					// from element tags.
					if (!descendant.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							// Descendants whose serializer gives no tag name are skipped. Two
							// descendants with the same tag name would make Dictionary.Add throw.
							if (!string.IsNullOrEmpty(tagName))
							{
								this.derivedClasses.Add(tagName, descendant);
							}
						}
					}
				}
			}
		}
		#endregion // Read methods.
		#region Monikerize methods.
		/// <summary>
		/// TryCreateMonikerInstance
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="sourceRolePlayer">ModelElement</param>
		/// <param name="relDomainClassId">Guid</param>
		/// <param name="partition">Partition</param>
		/// <returns>Moniker</returns>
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

			Moniker moniker = null;

			// Uses the same guard as TryCreateInstance: a failed context or a non-element node
			// yields a null moniker.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				if (string.Compare(reader.LocalName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo info = null;
					// A moniker tag of a descendant dispatches to that descendant's serializer, so
					// the reference is built against the subclass's moniker rules.
					if (this.derivedClassMonikers.TryGetValue(reader.LocalName, out info) && (info != null))
					{
						moniker = (serializationContext.Directory.GetSerializer(info.Id) as FBMulSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// CreateMonikerInstance
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="sourceRolePlayer">ModelElement</param>
		/// <param name="relDomainClassId">Guid</param>
		/// <param name="partition">Partition</param>
		/// <returns>Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The reference string is read from the "name" attribute through the language's
			// serialization helper.
			string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An absent or empty reference is reported as a missing moniker and yields null, so no
			// unresolved reference is created.
			if (string.IsNullOrEmpty(monikerString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			// The relationship's own serializer turns the string into a Moniker aimed at the FBMul
			// domain class. The moniker is resolved against the store later rather than here.
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBMulBase.DomainClassId, monikerString, partition.Store);
			// The file location, and the line and column when the reader exposes IXmlLineInfo, are
			// stored on the moniker so a failed resolution can be reported at the right spot.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, this one has no abstract-class filter, so any descendant
			// with a moniker tag is included.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);		//locale culture
			IList<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBMulBase.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo descendant in descendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							this.derivedClassMonikers.Add(monikerTagName, descendant);
						}
					}
				}
			}
		}
		#endregion // Monikerize methods.
		#region Write methods.
		/// <summary>
		/// Write the element as a moniker.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement</param>
		/// <param name="writer">XmlWriter</param>
		/// <param name="sourceRolePlayer">ModelElement</param>
		/// <param name="relSerializer">Relationship serializer</param>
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

			// The relationship serializer produces the reference string, written as one attribute,
			// e.g. <fBMulMoniker name="..."/>, which CreateMonikerInstance reads back.
			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write methods.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement</param>
		/// <param name="writer">XmlWriter</param>
		/// <param name="rootElementSettings">RootElementSettings</param>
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
			// With a schema namespace the element is written in that namespace along with the
			// domain model namespace declarations; without one it is written unqualified.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// ToString(4) writes all four version components, e.g. 1.0.0.0. A Version missing
				// its build or revision part makes this call throw.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The "D" format gives 32 hex digits with hyphens, which the Guid constructor in
			// CreateInstance accepts when reading back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root element settings are supplied and nothing has
			// failed so far.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Children are skipped once the context has failed, but the end element is still
			// written so the start tag is closed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write out any child elements.
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement</param>
		/// <param name="writer">XmlWriter</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Child element writing is left entirely to the analog function block serializer.
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion // Write methods.
		#region Qualifier methods.
		/// <summary>
		/// Calculate qualified name of element given directory
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement</param>
		/// <returns>String</returns>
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

			FBMul relElement = element as FBMul;
			string elementName = relElement.Name;
			string owningName = null;
			ModelElement owner = relElement.Network;
			if (owner != null)
			{
				// The owner's qualified name comes from the owner's own serializer, so the name is
				// built up recursively through the containers.
				owningName = directory.GetSerializer(owner.GetDomainClass().Id).CalculateQualifiedName(directory, owner);
			}
			// The name is built from the owner's qualified name and the element's Name. With no
			// owner or an empty owner name, an element "M1" gives "/M1". With owner name "N" it
			// gives "/N/M1", unless SimpleMonikerResolver.IsFullyQualified accepts "N", in which
			// case it gives "N/M1".
			if (string.IsNullOrEmpty(owningName))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", elementName);		//locale culture
			}
			else if (SimpleMonikerResolver.IsFullyQualified(owningName))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", owningName, elementName);		//locale culture
			}
			else
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", owningName, elementName);		//locale culture
			}
		}

		/// <summary>
		/// Get the qualifier to use when generating monikers.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement</param>
		/// <returns>String</returns>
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

			// The moniker qualifier is taken from the containing Network's serializer, so every
			// element in a Network shares the Network's qualifier.
			ModelElement container = (element as FBMul).Network;
			if (container != null)
			{
				return directory.GetSerializer(container.GetDomainClass().Id).GetMonikerQualifier(directory, container);
			}

			// An FBMul with no Network gets an empty qualifier.
			return string.Empty;
		}
		#endregion // Qualifier methods
		#endregion // Overridden methods.
	}
}
