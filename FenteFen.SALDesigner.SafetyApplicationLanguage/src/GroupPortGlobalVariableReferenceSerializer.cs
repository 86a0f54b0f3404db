using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializes a group port global variable reference by its Guid. Both the element and any
	/// reference to it carry the Id in "D" form, so a reference stays valid when the element is
	/// moved or renamed.
	/// </summary>
	public class GroupPortGlobalVariableReferenceSerializer : GlobalVariableReferenceSerializer
	{
		/// <summary>
		/// Lookup from the XML tag name of each concrete descendant class to its class info. It is
		/// built on first use and cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Lookup from the moniker tag name of each descendant class to its class info. Abstract
		/// classes are included here, unlike in derivedClasses.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructor
		/// </summary>
		public GroupPortGlobalVariableReferenceSerializer()
		{
		}

		/// <summary>
		/// Override of Reset
		/// </summary>
		public override void Reset()
		{
			// Drops both lookup tables so they are rebuilt against the next directory. Without
			// this, tags from an earlier load could route to stale classes.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#region Overrides

		/// <summary>
		/// Gets the XML tag name
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "groupPortGlobalVariableReference";
			}
		}

		/// <summary>
		/// Gets the moniker tag name
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "groupPortGlobalVariableReferenceMoniker";
			}
		}

		/// <summary>
		/// Gets the moniker attribute name
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}

		/// <summary>
		/// Override of Read
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="element"></param>
		/// <param name="reader"></param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			// Attributes are read before any child, so a failure here skips the children entirely.
			// The reader is still advanced past the element afterwards.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);			

			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Extensions must be read first, before the loop, because the loop reports any
				// element it does not recognise as unexpected.
				SerializationUtilities.SkipToFirstChild(reader);

				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// Each pass lets the base consume the children it knows. Anything left at Element
				// is reported and skipped so the loop always makes progress.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					base.ReadElements(serializationContext, element, reader);

					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Always runs, even after a failure, so the reader ends past this element and the
			// caller can continue with its siblings.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Override of TryCreateInstance
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="reader"></param>
		/// <param name="partition"></param>
		/// <returns></returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}
			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// An exact tag match creates this class. Any other tag is tried against the
				// descendant table, and null comes back when neither matches.
				if (0 == string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture))
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (null == derivedClasses)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClass = null;
					if (derivedClasses.TryGetValue(localName, out domainClass) && (DomainClassInfo)null != domainClass)
					{
						// A descendant's serializer is assumed to derive from this serializer. If
						// it does not, the "as" cast yields null and this line throws.
						element = (serializationContext.Directory.GetSerializer(domainClass.Id) as GroupPortGlobalVariableReferenceSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		#endregion

		#region Create Instance
		/// <summary>
		/// Creates an instance of the element
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="reader"></param>
		/// <param name="partition"></param>
		/// <returns></returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// A missing or empty Id is not an error. A fresh Guid is made and a warning is
			// recorded, so the element still loads but under a new identity.
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idString);
				}
				// On any caught parse failure the error is recorded and null is returned instead
				// of throwing, so loading continues with the next element.
				return new GroupPortGlobalVariableReference(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)		//Guid constructor throws a nullref when the string is null
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (FormatException)			//The string is not formatted correctly
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (OverflowException)		//Means we overflowed, but we don't have defined what to do on overflow case
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			return null;
		}
		#endregion

		#region Derived Classes
		/// <summary>
		/// Only concrete descendants that have a serializer and a non-empty tag are added. Add
		/// throws if two descendants share a tag.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// The lookup starts from GroupPortGlobalVariableReference itself, so only classes
			// derived from it can be resolved here.
			ReadOnlyCollection <DomainClassInfo> derivedClassesList = domainDataDirectory.GetDomainClass(GroupPortGlobalVariableReference.DomainClassId).AllDescendants;
			if (derivedClassesList != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClassesList)
				{
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null) // if we have a serializer for the element, use it
						{
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								derivedClasses.Add(xmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Monikers

		/// <summary>
		/// Tries to create an instance of this element from a moniker
		/// </summary>
		/// <param name="serializationContext">The SerializationContext chained down from OnDeserializationComplete()</param>
		/// <param name="reader">The XmlReader to read XML from</param>
		/// <param name="sourceRolePlayer">The element at the source end of the relationship which will be instantiated from this moniker</param>
		/// <param name="relDomainClassId">The class Id of the relationship relating sourceRolePlayer to this element</param>
		/// <param name="partition">The partition containing the store</param>
		/// <returns>The created moniker</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// The matching and fallback rules are the same as in TryCreateInstance, but they
				// apply to moniker tags and the moniker table.
				if (0 == string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture))
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (null == derivedClassMonikers)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo domainClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out domainClass) && (DomainClassInfo)null != domainClass)
					{
						moniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as GroupPortGlobalVariableReferenceSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Gets the Moniker for an element
		/// </summary>
		/// <param name="serializationContext">The SerializationContext chained down from OnDeserializationComplete()</param>
		/// <param name="reader">The XmlReader to read XML from</param>
		/// <param name="sourceRolePlayer">The element at the source end of the relationship which will be instantiated from this moniker</param>
		/// <param name="relDomainClassId">The class Id of the relationship relating sourceRolePlayer to this element</param>
		/// <param name="partition">The partition containing the store</param>
		/// <returns>The created moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
            // The moniker value is expected to be the target's Guid, which is what WriteMoniker
            // writes.
            string uri = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);

			if (string.IsNullOrEmpty(uri))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				// Parsing and re-formatting makes differently written forms of the same Guid, such
				// as braces or upper case, produce one key so they resolve to one target.
				Guid id = new Guid(uri);
                //Normalize the uri
				uri = id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key ties the normalised Id to the relationship and the target class, and the
				// moniker is resolved later against the store.
				Moniker moniker = new Moniker(new MonikerKey(uri, relDomainClassId, GroupPortGlobalVariableReference.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				// The line and column are recorded only when the reader can supply them, so an
				// unresolved reference can be reported at its place in the file.
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				if (null != xmlLineInfo)
				{
					moniker.Line = xmlLineInfo.LineNumber;
					moniker.Column = xmlLineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)			//The string is not formatted correctly
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), uri);
				return null;
			}
			catch (OverflowException)		//Means we overflowed, but we don't have defined what to do on overflow case
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), uri);
				return null;
			}
		}

		/// <summary>
		/// Unlike the element table, abstract descendants are not filtered out here. Add throws on
		/// a duplicate moniker tag.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassesList =  domainDataDirectory.GetDomainClass(GroupPortGlobalVariableReference.DomainClassId).AllDescendants;
			if (derivedClassesList != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClassesList)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (serializer != null) // if we have a serializer for the element, use it
					{
						string xmlTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTagName))
						{
							derivedClassMonikers.Add(xmlTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the moniker (instead of the object itself) when the object is at the target end of a reference relationship
		/// </summary>
		/// <param name="serializationContext">The SerializationContext chained down from OnDeserializationComplete()</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">The XmlWriter to write XML to</param>
		/// <param name="sourceRolePlayer">The element at the source end of the relationship which will be instantiated from this moniker</param>
		/// <param name="relSerializer">The domain relationship serializer</param>
		public override void  WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}
			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (null == relSerializer)
			{
				throw new ArgumentNullException("relSerializer");
			}
			// The qualified name here is just the element's Guid, so sourceRolePlayer and
			// relSerializer are checked but do not affect the output.
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		#endregion

		#region Write
		/// <summary>
		/// Override of Write
		/// </summary>
		/// <param name="serializationContext">The SerializationContext chained down from OnDeserializationComplete()</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">The XmlWriter to write XML to</param>
		/// <param name="rootElementSettings">Settings about how to write the root element - only available when writing a root element</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			if (null == writer)
			{
				throw new ArgumentNullException("writer");
			}
			// The namespace and the dslVersion are written only when this element is the document
			// root.
			if (null != rootElementSettings && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}

			if (null != rootElementSettings && null != rootElementSettings.Version)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written, because CreateInstance needs it to keep the element's
			// identity across a save and a load.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			//write all properties as attributes
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only at the root and only if nothing has failed yet. Child
			// elements are likewise skipped after a failure, but the end tag is always written.
			if (null != rootElementSettings && !serializationContext.Result.Failed)
			{
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			//write all elements as elements
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		#endregion

		#region Qualified Name

		/// <summary>
		/// Calculates the qualified name given the element
		/// </summary>
		/// <param name="directory">The serializer directory</param>
		/// <param name="element">The element whose qualified name to calculate</param>
		/// <returns>The string representation of the qualified name</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			// The result is not checked for null, so a non-GroupPortGlobalVariableReference
			// element throws here.
			GroupPortGlobalVariableReference groupPortGlobalVariableReference = element as GroupPortGlobalVariableReference;
			//Monikerize ourself using our identifier
			return groupPortGlobalVariableReference.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the moniker qualifier - used by the serialization framework
		/// </summary>
		/// <param name="directory">The serializer directory</param>
		/// <param name="element">The element whose qualifier to get</param>
		/// <returns>The qualifier</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}
			// Id monikers are global, so no qualifier is needed and an empty one is always
			// returned.
			return string.Empty;
		}
		#endregion
	}
}
