using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Base serializer for the FBCompare block in the model XML file. It reads and writes the
	/// compareMode attribute and moniker references by name. It also routes unknown element tags to
	/// the serializers of concrete classes derived from FBCompareBase. The two tag lookup tables
	/// are built on first use and are kept until Reset.
	/// </summary>
	public abstract class FBCompareSerializerBase : AnalogFunctionBlockSerializer
	{
		/// <summary>
		/// Table of derived class tags - which are dynamically constructed
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Table of derived class monikers tags - which are dynamically constructed
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// XmlSerializer constructor
		/// </summary>
		protected FBCompareSerializerBase()
		{
		}

		#region Operational Methods
        /// <summary>
        /// This method resets any instance data in the serializer before the serializer is called
        /// to serialize or deserialize the next file    
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Clearing both tables makes the next file rebuild them from that file's serializer
            // directory, instead of reusing tag mappings from an earlier run.
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

		#region Read
		/// <summary>
		/// Gets the XmlTagName for this class
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBCompare"; }
		}

		/// <summary>
		/// Gets the MonikerTagName for this class
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBCompareMoniker"; }
		}

		/// <summary>
		/// Gets the MonikerAttributeName for this class
		/// </summary> 
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "name"; }
		}

		/// <summary>
		/// Reads an FBCompare instance (class type) from file
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">ModelElement to deserialize into</param>
		/// <param name="reader">Xml Reader to use</param>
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

			// Deserialize properties
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Deserialize child elements
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// ReadElements consumes only the child elements it recognises. If the reader still
				// sits on an element afterwards, that element is unknown. It is reported and
				// skipped, so every pass either moves the reader forward or ends the loop.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// This will skip the current node if it's not recognized
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			//Finished reading element - skip to next node
			SerializationUtilities.Skip(reader);
		}


		/// <summary>
		/// Reads properties from attributes
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement</param>
		/// <param name="reader">XmlReader - position at the FBCompare element </param>
		/// <remarks>The properties to read are the properties of the current class and the base classes of that class</remarks>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			FBCompare instanceElement = element as FBCompare;

			if (!serializationContext.Result.Failed)
			{
				string value;
				value = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "compareMode");
				// A missing compareMode attribute leaves CompareMode at its current value. Only a
				// present but non-integer value is reported.
				if (value != null)
				{
					int typedValue;
					if (SerializationUtilities.TryGetValue<System.Int32>(serializationContext, value, out typedValue))
					{
						// The value is assigned only when it parses as Int32. A value such as
						// "abc" or "99999999999" is reported and ignored, and reading goes on.
						instanceElement.CompareMode = typedValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "compareMode", typeof(int), value);
					}
				}
			}
		}

		/// <summary>
		/// Reads elements from the xml element
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement</param>
		/// <param name="reader">XmlReader</param>
		/// <remarks>The elements to read are owned by the current class and base class</remarks>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);


		}

		/// <summary>
		/// Tries to create an instance of FBCompare class at the current position of the reader
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="partition">Partition</param>
		/// <returns>FBCompare or null</returns>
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
			// Check to see if there is anything to read
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;

				// Create the instance, it's a class type with no constructor params, so just pass the partition
				if (String.Compare(elementName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else // check if it is a derived class
				{
					// The table is built once per serializer instance and then reused for every
					// element until Reset.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					// An unmatched tag returns null. This is how a caller learns that the element
					// at the reader is not an FBCompare of any kind.
					if (derivedClasses.TryGetValue(elementName, out derivedClass) && derivedClass != null)
					{
						// The result of the cast is used without a null check, so each derived
						// class's serializer must derive from FBCompareSerializerBase.
						FBCompareSerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBCompareSerializerBase;
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates an instance of FBCompare 
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="partition">Partition</param>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid guid;
				// A missing Id still yields an element with a fresh Guid, so reading can go on.
				// The missing Id is reported to the context.
				if (string.IsNullOrEmpty(id))
				{
					// If there is no Id attribute, use a new Guid though serialization will fail later.
					guid = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guid);
				}
				else
				{
					// A malformed Id string throws FormatException or OverflowException. Both are
					// caught below, reported as an invalid Id, and the method returns null.
					guid = new Guid(id);
				}

				return new FBCompare(partition,
				new PropertyAssignment(ElementFactory.IdPropertyAssignment, guid)
				);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			return null;
		}
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The comparer uses the current culture, matching the String.Compare check in
			// TryCreateInstance. Tag lookups therefore behave the same on both paths.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// The table covers descendants of FBCompareBase, not only of FBCompare.
			IList<DomainClassInfo> classesDerivedFrom = domainDataDirectory.GetDomainClass(FBCompareBase.DomainClassId).AllDescendants;

			if (classesDerivedFrom != null)
			{
				foreach (DomainClassInfo currentClassInfo in classesDerivedFrom)
				{
					// Abstract classes are left out because no element of them can be created from
					// a tag. The moniker table below keeps them, since a reference tag alone
					// creates no instance.
					if (!currentClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer currentClassSerializer = serializationContext.Directory.GetSerializer(currentClassInfo.Id);
						if (currentClassSerializer != null)
						{
							string currentXmlTagName = currentClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(currentXmlTagName))
							{
								// Dictionary.Add throws ArgumentException if two non-abstract
								// descendants share an XmlTagName. Descendants with no serializer
								// or an empty tag are skipped.
								derivedClasses.Add(currentXmlTagName, currentClassInfo);
							}
						}
					}
				}
			}
		}
		#endregion // Read

		#region Write


		/// <summary>
		/// Tries to create an instance of Moniker referencing FBCompare at the current position of the reader
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader</param>
		/// <param name="partition">Partition</param>
		/// <returns>Moniker or null</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			else if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			else if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			else if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			Moniker monikerElement = null;

			// Instantiate element if there is one to read.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Create the element, looking for the moniker element or one of its derived types
				string elementName = reader.LocalName;
				// As with element tags, an exact match on fBCompareMoniker is handled here, and
				// any other tag is tried against the derived moniker table.
				if (String.Compare(elementName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					monikerElement = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Lazily construct derivedClasses dictionary since it's needed now
					if (derivedClassMonikers == null)
					{
						// This table is built lazily, once per serializer until Reset.
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(elementName, out derivedClass) && derivedClass != null)
					{
						FBCompareSerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBCompareSerializerBase;
						monikerElement = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerElement;
		}

		/// <summary>
		/// Creates a moniker instance (class type) from the XmlReader
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="sourceRolePlayer">Source of the DomainRole</param>
		/// <param name="relDomainClassId">Relationship domain class id</param>
		/// <param name="partition">Partition</param>
		/// <returns>Moniker instance</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Get the moniker value from the attribute
			string monikerName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A reference with no name attribute cannot be resolved. It is reported as a missing
			// moniker, and null is returned.
			if (string.IsNullOrEmpty(monikerName))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// Get the relationship serializer for the relationship
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;

			// Moniker serialization only supports monikers that are in the current file at this time
			Moniker monikerRef = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBCompareBase.DomainClassId, monikerName, partition.Store);
			// Location, line and column are stored on the moniker so that a later failure to
			// resolve it can point back to the spot in the file. Line and column are set only when
			// the reader supplies line information.
			monikerRef.Location = serializationContext.Location;
			IXmlLineInfo readerLineInfo = reader as IXmlLineInfo;
			if (readerLineInfo != null)
			{
				monikerRef.Line = readerLineInfo.LineNumber;
				monikerRef.Column = readerLineInfo.LinePosition;
			}

			return monikerRef;
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			IList<DomainClassInfo> classesDerivedFrom = domainDataDirectory.GetDomainClass(FBCompareBase.DomainClassId).AllDescendants;

			if (classesDerivedFrom != null)
			{
				foreach (DomainClassInfo currentClassInfo in classesDerivedFrom)
				{
					DomainClassXmlSerializer currentClassSerializer = serializationContext.Directory.GetSerializer(currentClassInfo.Id);
					if (currentClassSerializer != null)
					{
						string currentMonikerTagName = currentClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(currentMonikerTagName))
						{
							derivedClassMonikers.Add(currentMonikerTagName, currentClassInfo);
						}
					}
				}
			}
		}


		/// <summary>
		/// Writes the moniker attribute for the specified element 
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement to write</param>
		/// <param name="writer">XmlWriter</param>	
		/// <param name="sourceRolePlayer">ModelElement that will be serialized in the nested relationship list</param>
		/// <param name="relSerializer">Relationship Xml serializer - has the relationship focus information</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			else if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			else if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			else if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			else if (relSerializer == null)
			{
				throw new ArgumentNullException("relSerializer");
			}

			// Get the moniker name
			string monikerName = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			// Element Start
			writer.WriteStartElement(MonikerTagName);

			// Only supports monikers that are in the current file at this time
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerName);

			// Element End
			// Since this serializer is specifically for FBCompare, 
			// FBCompareSerializerBase.WriteElements should never be executed.
			writer.WriteEndElement();
		}
		#endregion // Write

		#region Methods overridden to enforce order of child elements in generated xml

		/// <summary>
		/// Writes an instance of FBCompare to Xml
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">ModelElement to write</param>
		/// <param name="writer">XmlWriter</param>
		/// <param name="rootElementSettings">RootElementSettings for this element - may be null</param>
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

			// Element Start
			// Need to check to see if we are serializing this element as the root
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			// Write out namespace and serializer version
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) gives all four parts, for example 1.0.0.0. It throws
				// ArgumentException if the version was built with fewer than four components.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4)); // VersionQuadFormat=Major.Minor.Build.Revision
			}
			// Write out the element id
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Write the attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write the named elements
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}


			// Element End
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the attributes for the specified element, including all inherited attributes
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement to write</param>
		/// <param name="writer">XmlWriter</param>	
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			FBCompare instanceElement = element as FBCompare;

			if (!serializationContext.Result.Failed)
			{
				System.Int32 instanceElementCompareModeValue = instanceElement.CompareMode;

				// Write the custom attributes
				string serialized;
				serialized = SerializationUtilities.GetString(serializationContext, instanceElementCompareModeValue);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "compareMode", serialized);
				}
			}
		}


		/// <summary>
		/// Writes the child elements for the specified element, including all child elements from inherited attributes
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="element">ModelElement to write</param>
		/// <param name="writer">XmlWriter</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);


		}
		#endregion // Methods overridden to enforce order of child elements in generated xml

		#region Monikers

		/// <summary>
		/// Returns the full xml qualified name from the root partition to the specified element.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement</param>
		/// <returns>Xml moniker name</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			else if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			FBCompare instanceElement = element as FBCompare;
			string name = instanceElement.Name;
			string qualifier = null;
			ModelElement container = instanceElement.Network;
			if (container != null)
			{
				// The container's own serializer supplies the qualifier, so a name is built up
				// through every enclosing level.
				qualifier = directory.GetSerializer(container.GetDomainClass().Id).CalculateQualifiedName(directory, container);
			}

			// For a block named Cmp1: with no qualifier the result is "/Cmp1". With the fully
			// qualified qualifier "/Net1" it is "/Net1/Cmp1". With the relative qualifier "Net1"
			// it is also "/Net1/Cmp1".
			if (string.IsNullOrEmpty(qualifier))
				// This must be a top-level in the directory itself
				return String.Format(CultureInfo.CurrentCulture, "/{0}", name);
			else if (SimpleMonikerResolver.IsFullyQualified(qualifier))
				// The qualifier is already a full moniker
				return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, name);
			else
				// Qualifier is not fully qualified and must be refered to relative to the role player
				return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifier, name);
		}

		/// <summary>
		/// Returns only the qualifier portion of the full moniker for backward compatibility checking
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory</param>
		/// <param name="element">ModelElement</param> 
		/// <returns>Xml qualified name</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			else if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			FBCompare instanceElement = element as FBCompare;
			ModelElement container = instanceElement.Network;
			if (container != null)
			{
				return directory.GetSerializer(container.GetDomainClass().Id).GetMonikerQualifier(directory, container);
			}
			// A block with no Network has an empty qualifier. CalculateQualifiedName then treats
			// it as top-level.
			return string.Empty;
		}

		#endregion // Monikers
		#endregion // Operational Methods
	}

	/// <summary>
	/// FBCompare serializer
	/// </summary>
	public class FBCompareSerializer : FBCompareSerializerBase
	{
		/// <summary>
		/// FBCompareSerializer constructor
		/// </summary>
		public FBCompareSerializer()
		{
		}
	}
}
