using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializes an exclusive-or function block. References to it are written as paths built from
	/// its name and its network's path, so renaming a block or its network changes the references
	/// to it.
	/// </summary>
	public abstract class FBXorSerializerBase : FunctionBlockSerializer
	{
		/// <summary>
		/// The tag lookup tables are keyed on descendants of FBXorBase and are rebuilt after Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor

		/// <summary>
		/// Constructs a new instance of the FBXorSerializerBase class
		/// </summary>
		protected FBXorSerializerBase()
			: base()
		{
		}
		#endregion
		/// <summary>
		/// Override of Reset
		/// </summary>
		public override void Reset()
		{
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
				return "fBXor";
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
				return "fBXorMoniker";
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
				// The moniker attribute holds a path of names, not a Guid, unlike the group port
				// reference.
				return "name";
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

			base.ReadPropertiesFromAttributes(serializationContext, element, reader);			

			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);

				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					// ReadElements is called through "this" so a subclass override takes part in
					// the read loop.
					this.ReadElements(serializationContext, element, reader);

					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads all the elements at this level
		/// </summary>
		/// <param name="serializationContext"></param>
		/// <param name="element"></param>
		/// <param name="reader"></param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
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
						// A descendant's serializer must derive from FBXorSerializerBase, or the
						// cast yields null and this line throws.
						element = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBXorSerializerBase).CreateInstance(serializationContext, reader, partition);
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
			// A missing Id gets a fresh Guid and a warning. A malformed Id is recorded as an error
			// and the method returns null.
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
				return new FBXor(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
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
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// The table is built from descendants of FBXorBase, not of FBXor, so any concrete
			// sibling class with a serializer can be created here.
			ReadOnlyCollection <DomainClassInfo> derivedClassesList = domainDataDirectory.GetDomainClass(FBXorBase.DomainClassId).AllDescendants;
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
						moniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as FBXorSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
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
            string uri = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);

			if (string.IsNullOrEmpty(uri))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			// The relationship serializer turns the path back into a moniker, so relDomainClassId
			// must name a relationship that has a serializer. Otherwise the cast gives null and
			// the call throws.
			Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBXorBase.DomainClassId, uri, partition.Store);
			// The result of MonikerizeReference is used without a null check.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
			if (null != xmlLineInfo)
			{
				moniker.Line = xmlLineInfo.LineNumber;
				moniker.Column = xmlLineInfo.LinePosition;
			}
			return moniker;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassesList =  domainDataDirectory.GetDomainClass(FBXorBase.DomainClassId).AllDescendants;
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
			// The relationship serializer decides the reference text, so it must match what
			// MonikerizeReference reads back when the file is loaded.
			string qualifiedName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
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
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));

			//write all properties as attributes
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			if (null != rootElementSettings && !serializationContext.Result.Failed)
			{
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			//write all elements as elements
			if (!serializationContext.Result.Failed)
			{
				// WriteElements is called through "this" so a subclass override can add child
				// elements.
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes out all our child elements.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext chained down from OnDeserializationComplete()</param>
		/// <param name="element">The element to write</param>
		/// <param name="writer">The XmlWriter to write XML to</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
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

			// The element must be an FBXor, because the result is used unchecked.
			FBXor fBXor = element as FBXor;
			string elementUri = fBXor.Name;
			string parentUri = null;
			// The path is built recursively up the network chain. For example, a block named "X1"
			// in a network whose path is "/N1" gives "/N1/X1".
			ModelElement parent = fBXor.Network;
			if (null != parent)
			{
				parentUri = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
			}
			// With no network, or one whose path is empty, the block is rooted. For example, "X1"
			// gives "/X1".
			if (string.IsNullOrEmpty(parentUri))
			{
				//We don't have a parent, so just return our URI relative to the root (i.g /elementUri)
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", elementUri);
			}
			else
			{
				//We have a parent, prepend their URI
				if (SimpleMonikerResolver.IsFullyQualified(parentUri))
				{
					//If the moniker is fully qualified simply return our name prepended to our contextual parent's moniker
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentUri, elementUri);
				}
				else
				{
					//parent moniker is relative to the root, so make it contextually relative by appending a /
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentUri, elementUri);
				}
			}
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
			//Return the moniker by using our parent object
			FBXor fBXor = element as FBXor;
			ModelElement parent = fBXor.Network;
			if (null != parent)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}
			else
			{
				return string.Empty;
			}
		}
		#endregion
	}

	/// <summary>
	/// Serializes a FBXor object into xml format
	/// </summary>
	public class FBXorSerializer : FBXorSerializerBase
	{
	}
}
