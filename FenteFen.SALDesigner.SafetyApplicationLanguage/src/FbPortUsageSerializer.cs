using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.VisualStudio.Modeling;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FbPortUsageSerializer class

	/// <summary>
	/// Xml Serializer for FbPortUsage
	/// </summary>
	public class FbPortUsageSerializer : VariableUsageSerializer
	{
		#region Private Fields

		/// <summary>
		/// Built on first use by TryCreateInstance and maps each concrete descendant's XML tag name
		/// to its domain class. Reset clears it so the next file rebuilds it.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Built on first use by TryCreateMonikerInstance and maps each descendant's moniker tag
		/// name to its domain class. Reset clears it along with derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of FbPortUsageSerializer.
		/// </summary>
		public FbPortUsageSerializer()
			: base()
		{
		}

		#endregion

		#region DomainClassXmlSerializer Overrides

		/// <summary>
		/// Resets the Xml Serializer in preparation to read (or write) a new resource file.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both caches makes the next read rebuild them from the serializer directory
			// of that session, not the one used before.
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// Get the name of the element that represents instances of FbPortUsage in the Xml Schema.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// This tag name is used both to write the element and to recognise it on read.
				// Changing it makes existing files unreadable.
				return "fbPortUsage";
			}
		}

		/// <summary>
		/// Get the qualified name of the element that represents instances of FbPortUsage as
		/// an element reference in the Xml Schema.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				// This tag name marks a reference to a usage rather than a full usage. It is both
				// written and matched on read.
				return "fbPortUsageMoniker";
			}
		}

		/// <summary>
		/// Returns the name of the identifying attribute as used by this serializer.
		/// This is the attribute that will contain the result of CalculateQualifiedName 
		/// as produced by this serializer, and will be used from a Moniker element to 
		/// resolve the reference properly.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// The moniker attribute holds the value from CalculateQualifiedName and has the
				// same name as the Id attribute of the full element.
				return "Id";
			}
		}

		/// <summary>
		/// Serializes a XML document to restore an instance of a FbPortUsage.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to which the restored data will be assigned</param>
		/// <param name="reader">XmlReader to read the XML from</param>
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

			// Read the properties from the element node.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// If there were no errors during Xml validation and the element does not appear to be
			// empty then check for content.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				// Extensions are read before the known child elements. They are written in that
				// same order, so this order has to stay the same on both sides.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// Read any elements that this element has.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);

					// Check for elements that we don't know about.
					if (!serializationContext.Result.Failed && !reader.EOF &&
						reader.NodeType == XmlNodeType.Element)
					{
						// Unknown elements are reported and skipped, so the loop always makes
						// progress instead of stopping on the first element it does not recognise.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This runs even after a failure or an empty element, so the caller always finds the
			// reader past this element's end tag.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read all the child elements of an element in the XML file.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to which the restored data will be assigned</param>
		/// <param name="reader">XmlReader to read the XML from</param>
		protected override void ReadElements(SerializationContext serializationContext, 
			ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);

			var fbPortUsage = element as FbPortUsage;
			if (!serializationContext.Result.Failed && !reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				// This is reached only while the reader still sits on an element after the base
				// class has taken the child elements it knows.
				ReadChildElements(serializationContext, fbPortUsage, reader);
			}
		}

		/// <summary>
		/// Read all the child elements of an element in the XML file.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">FbPortUsage whose child elements are being read</param>
		/// <param name="reader">XmlReader to read the XML from</param>
		private static void ReadChildElements(SerializationContext serializationContext, 
			FbPortUsage element, XmlReader reader)
		{
			// Read the element that holds the referenced function block port.
			if (!serializationContext.Result.Failed && !reader.EOF &&	reader.NodeType == XmlNodeType.Element)
			{
				// This name must match the wrapper written in WriteChildElements, or saved links
				// are reported as unexpected on reload.
				if (StringComparer.CurrentCulture.Compare(reader.LocalName, "functionBlockPort") == 0)
				{
					// An empty functionBlockPort element is read as "no link" rather than as an
					// error.
					if (reader.IsEmptyElement)
					{
						// Skip to the next element.
						SerializationUtilities.Skip(reader);
						return;
					}

					// Move to the first child element.
					SerializationUtilities.SkipToFirstChild(reader);

					// Read the object related to the element by the reference relationship.
					ReadFbPortUsageReferencesFunctionBlockPortInstance(serializationContext, element, reader);

					// Skip to the next element.
					SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// A relationship target can be read in either its full form or as a moniker.  A moniker is a
		/// qualified name that allows the model to link against an object in another file (or in in this
		/// file, if there is an object somewhere else in the model with a proper qualified name).
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">FbPortUsage whose child elements are being read</param>
		/// <param name="reader">XmlReader to read the XML from</param>
		private static void ReadFbPortUsageReferencesFunctionBlockPortInstance (SerializationContext serializationContext, 
			FbPortUsage element, XmlReader reader)
		{
			// A usage holds at most one link to a port. If a link is already in place, the whole
			// functionBlockPort content is skipped, so only the first one read counts.
			if (DomainRoleInfo.GetElementLinks<FbPortUsageReferencesFunctionBlockPort>(element, 
				FbPortUsageReferencesFunctionBlockPort.FbPortUsageDomainRoleId).Count > 0)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			// Child elements that are neither a full link nor a moniker are skipped, and the loop
			// tries the next one. The first element that yields a link ends the loop through the
			// break below, so any later siblings are left for the final skip of the caller.
			while (!serializationContext.Result.Failed && !reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				// Attempt to deserialize as a real instance of the object.
				var instance = serializationContext.Directory.GetSerializer(FbPortUsageReferencesFunctionBlockPort.DomainClassId).
					TryCreateInstance(serializationContext, reader, element.Partition) as FbPortUsageReferencesFunctionBlockPort;
				if (instance != null)
				{
					// Link the instance inside the relationship with the parent
					DomainRoleInfo.SetRolePlayer(instance, FbPortUsageReferencesFunctionBlockPort.FbPortUsageDomainRoleId, element);

					// Deserialize the instance.
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).
						Read(serializationContext, instance, reader);
				}
				else
				{
					// Attempt to deserialize as a linked moniker.
					var monikerInstance = serializationContext.Directory.GetSerializer(FunctionBlockPort.DomainClassId).
						TryCreateMonikerInstance(serializationContext, reader, element, 
						FbPortUsageReferencesFunctionBlockPort.DomainClassId, element.Partition);
					// A moniker here is reported as a message, but the link is still built from
					// it. Reading continues with the moniker resolved later.
					if (monikerInstance != null)
					{
						// Read the instance as a fully formed instance, but where the first element is 
						// a moniker tag. The instance is passed as the first parameter to the constructor
						// so that it can be stored in the Partition properly and become part of the model.
						ComponentsSerializationBehaviorSerializationMessages.
							ExpectingFullFormRelationship(serializationContext, reader, 
								typeof(FbPortUsageReferencesFunctionBlockPort));
						// Constructing the link with the partition and both role assignments is
						// what adds it to the store. The new object needs no reference kept.
						new FbPortUsageReferencesFunctionBlockPort( element.Partition,
										new RoleAssignment[]{
							new RoleAssignment( FbPortUsageReferencesFunctionBlockPort.FbPortUsageDomainRoleId,
													element),
							new RoleAssignment( FbPortUsageReferencesFunctionBlockPort.FunctionBlockPortDomainRoleId,
													monikerInstance)});
						// The moniker element has no content worth reading, so the reader just
						// moves past it.
						SerializationUtilities.Skip(reader);
					}
					else
					{
						// Skip to the next element.
						SerializationUtilities.Skip(reader);
						continue;
					}
				}
				break;
			}
		}

		/// <summary>
		/// Create an instance of a class given the XML element name that identifies the type
		/// of the class.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader to read the XML from</param>
		/// <param name="partition">Model partition into which the instance should be inserted</param>
		/// <returns>A new instance of the class</returns>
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
			// Null is the result when the reader is not on an element, the context has already
			// failed, or the tag name is not known.
			ModelElement element = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				bool hasCorrectName = StringComparer.CurrentCulture.Compare(localName, this.XmlTagName) == 0;
				if (hasCorrectName)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Construct a lookup table for mapping names to derived classes, if it hasn't already been done.
					if (this.derivedClasses == null)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					DomainClassInfo domainClass;
					// A tag that is not this class's own name is looked up among the concrete
					// descendants, and the descendant's serializer creates the instance. A tag
					// that matches neither leaves the result null.
					if (this.derivedClasses.TryGetValue(localName, out domainClass) && domainClass != null)
						element = (serializationContext.Directory.GetSerializer(domainClass.Id) as FbPortUsageSerializer).CreateInstance(serializationContext, reader, partition);
				}
			}
			return element;
		}

		/// <summary>
		/// Instantiates an instance of the class from an XmlReader.
		/// </summary>
		/// <param name="serializationContext">SerializationContext for the entire VSContent file.</param>
		/// <param name="reader">XmlReader to read the XML from</param>
		/// <param name="partition">Partition the FbPortUsage to create will be placed in</param>
		/// <returns>The new instance</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The Id attribute becomes the element's identity in the store, which lets monikers
			// elsewhere resolve to it.
			var id = reader.GetAttribute("Id");

			try
			{
				Guid idOfTheInstance;
				if (string.IsNullOrEmpty(id))
				{
					// A missing Id does not fail the read. A fresh identifier is made and a
					// message records it, so links to the old identity cannot resolve.
					idOfTheInstance = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, idOfTheInstance);
				}
				else
				{
					// A malformed Id is caught below. It is reported, and null is returned instead
					// of an element.
					idOfTheInstance = new Guid(id);
				}
				return new FbPortUsage(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, idOfTheInstance));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext, reader, "Id", typeof(Guid), id);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext, reader, "Id", typeof(Guid), id);
			}

			return null;
		}

		/// <summary>
		/// Construct the lookup tables used to quickly match element names to serializer classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">DomainDataDirectory for the model the serializers are hooked in to</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo> (StringComparer.CurrentCulture);
			var allDescendants = domainDataDirectory.GetDomainClass(FbPortUsage.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach(DomainClassInfo subclass in allDescendants)
				{
					// Abstract classes cannot be instantiated, so their tags are left out of the
					// table.
					if (subclass.ImplementationClass.IsAbstract)
						continue;

					var serializer = serializationContext.Directory.GetSerializer(subclass.Id);
					if (serializer != null)
					{
						var tagName = serializer.XmlTagName;
						if (!string.IsNullOrEmpty(tagName))
							this.derivedClasses.Add(tagName, subclass);
					}
				}
			}
		}

		/// <summary>
		/// Create an instance of a class as a Moniker, given the XML element name that identifies the type
		/// of the class.
		/// </summary>
		/// <param name="serializationContext">The context for the entire Serialization session.</param>
		/// <param name="reader">The XmlReader to read the XML from</param>
		/// <param name="sourceRolePlayer">Source of the relationship this Moniker is being read for</param>
		/// <param name="relDomainClassId">Metaclass ID of the relationship this Moniker is being read for</param>
		/// <param name="partition">The partition that is being used to deserialize the current model</param>
		/// <returns>The new instance</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, 
			XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				bool hasCorrectName = StringComparer.CurrentCulture.Compare(localName, this.MonikerTagName) == 0;
				if (hasCorrectName)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Construct a lookup table for mapping names to derived classes, if it hasn't already been done.
					if (this.derivedClassMonikers == null)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					DomainClassInfo domainClass;
					if (this.derivedClassMonikers.TryGetValue(localName, out domainClass) && domainClass != null)
						moniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as FbPortUsageSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return moniker;
		}

		/// <summary>
		/// Instantiate a Moniker, given an XmlReader.
		/// </summary>
		/// <param name="serializationContext">The context for the entire Serialization session.</param>
		/// <param name="reader">The XmlReader to read the XML from</param>
		/// <param name="sourceRolePlayer">Source of the relationship this Moniker is being read for</param>
		/// <param name="relDomainClassId">Metaclass ID of the relationship this Moniker is being read for</param>
		/// <param name="partition">Partition the Moniker to create will be placed in</param>
		/// <returns>The new instance</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, 
			ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Get the qualified name attribute.
			var qualifiedName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An empty or missing Id on a moniker is reported, and no moniker is created.
			if (string.IsNullOrEmpty(qualifiedName))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			try
			{
				// Parsing and then reformatting as "D" turns every accepted Guid spelling into one
				// key. For example, 32 plain hex digits or a braced form both become the
				// hyphenated 8-4-4-4-12 text that CalculateQualifiedName writes, so the moniker
				// can match.
				Guid identifier = new Guid(qualifiedName);
				qualifiedName = identifier.ToString("D", CultureInfo.CurrentCulture);
				var monikerResult = new Moniker(new MonikerKey(qualifiedName, relDomainClassId, FbPortUsage.DomainClassId, partition.Store), partition.Store);
				// File, line and column are kept on the moniker so that a later failure to resolve
				// it can point to the spot in the file.
				monikerResult.Location = serializationContext.Location;
				var lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					monikerResult.Line = lineInfo.LineNumber;
					monikerResult.Column = lineInfo.LinePosition;
				}
				return monikerResult;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext, reader, MonikerAttributeName, typeof(Guid), qualifiedName);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext, reader, MonikerAttributeName, typeof(Guid), qualifiedName);
				return null;
			}
		}

		/// <summary>
		/// Construct the lookup tables used to quickly match element names to monikers.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="domainDataDirectory">DomainDataDirectory for the model the serializers are hooked in to</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo> (StringComparer.CurrentCulture);
			var allDescendants = domainDataDirectory.GetDomainClass(FbPortUsage.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach(DomainClassInfo subclass in allDescendants)
				{
					// Unlike the instance table, abstract descendants are kept here, because a
					// moniker only refers to an element and does not create one.
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(subclass.Id);
					if (serializer != null)
					{
						var tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
							this.derivedClassMonikers.Add(tagName, subclass);
					}
				}
			}
		}

		/// <summary>
		/// Serializes the XML for a FbPortUsage.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">ModelElement to write as XML</param>
		/// <param name="writer">XmlWriter to write the XML to</param>
		/// <param name="sourceRolePlayer">Source ModelElement for this reference</param>
		/// <param name="relSerializer">Serializer for the relationship</param>
		public override void WriteMoniker(SerializationContext serializationContext, 
			ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer,
			DomainRelationshipXmlSerializer relSerializer)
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
			var qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			// A moniker carries only the Id. Its tag and attribute names must match MonikerTagName
			// and MonikerAttributeName for CreateMonikerInstance to read it back.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the XML for a FbPortUsage.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">ModelElement to write as XML</param>
		/// <param name="writer">XmlWriter to write the XML to</param>
		/// <param name="rootElementSettings">Information about the root element if this element is being written as a root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, 
			XmlWriter writer, RootElementSettings rootElementSettings)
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

			// Determine if this element should serialize itself as a root element.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			// Write the element version.
			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Write the Id attribute.
			writer.WriteAttributeString("Id",
				element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Write the properties as attributes.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// If writing this element as a root node, write any extensions next.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write the child elements
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			// End the element.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write all the child elements of an element in the XML file.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to which the restored data will be assigned</param>
		/// <param name="writer">XmlWriter to write the XML to</param>
		protected override void WriteElements(SerializationContext serializationContext, 
			ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			var fbPortUsage = element as FbPortUsage;
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, fbPortUsage, writer);
			}
		}

		/// <summary>
		/// Write all the child elements of an element in the XML file.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">FbPortUsage whose child elements are being written</param>
		/// <param name="writer">XmlWriter to write the XML to</param>
		private static void WriteChildElements(SerializationContext serializationContext, 
			FbPortUsage element, XmlWriter writer)
		{
			// Write the link to the referenced function block port.
			var linkInstanceToFunctionBlockPort = FbPortUsageReferencesFunctionBlockPort.GetLinkToFunctionBlockPort(element);
			if (!serializationContext.Result.Failed && linkInstanceToFunctionBlockPort != null)
			{
				// This is the wrapper that ReadChildElements looks for by name. The link itself is
				// written inside it by the serializer of the link's own domain class.
				writer.WriteStartElement("functionBlockPort");
				serializationContext.Directory.GetSerializer(linkInstanceToFunctionBlockPort.GetDomainClass().Id).
					Write(serializationContext, linkInstanceToFunctionBlockPort, writer);
				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Calculate an XML Fully Qualified Name for the element. This will be used as the XML Id for 
		/// the element.
		/// </summary>		
		/// <param name="directory">DomainClassDirectory for domain</param>
		/// <param name="element">Element to calculate the fully qualified name for.</param>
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
			FbPortUsage fbPortUsage = element as FbPortUsage;
		
			// The store Id serves as the qualified name, in the same "D" form as the Id attribute,
			// so monikers and elements agree.
			return fbPortUsage.Id.ToString("D", CultureInfo.CurrentCulture);

		}

		/// <summary>
		/// Method that may be overridden if other information is needed when the qualified name is used to create a moniker. 
		/// </summary>
		/// <param name="directory">DomainClassDirectory for domain model</param>
		/// <param name="element">Element to calculate the fully qualified name for.</param>
		/// <returns>An Xml namespace</returns>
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
			// An empty qualifier means monikers for this class carry no namespace part and are
			// matched on the Id alone.
			return string.Empty;
		}

		#endregion
	}
	#endregion
}
