using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// XML serializer class for relationship FunctionBlockBaseHasOutPorts.
	/// </summary>
	public class FunctionBlockBaseHasOutPortsSerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor
		
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public FunctionBlockBaseHasOutPortsSerializer():base()
		{
		}
		
		#endregion		
		
		#region Fields and Properties
		
        /// <summary>
        /// Lazily built lookups from tag name to concrete subclass, cached until Reset.
        /// </summary>
        private Dictionary<String, DomainClassInfo> derivedClasses;
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;
        
        #region Cleanup
        
        /// <summary>
        /// Resets the serializer.
        /// </summary>
        public override void Reset()
        {
        	// Clearing both tables forces a rebuild on the next read, against the directory
        	// current then.
        	base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
        }
		#endregion		
		
        /// <summary>
        /// XML tagname for this relationship XML element - empty string for embedding relationship
        /// </summary>
        public override string XmlTagName
        {
            // The debugger steps over this constant getter.
            [DebuggerStepThrough]
            get
            {return String.Empty;}
        }
        /// <summary>
        /// Moniker tagname - embedding relationships have no monikers - empty string
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get
            {return string.Empty;}
        }
        /// <summary>
        /// Moniker Attribute name - embedding relationships have no monikers - empty string
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {return string.Empty;}
        }
		#endregion
		
		#region Reading
		
		/// <summary>
		/// Not supported, there is no serialized representation of relationship itself - only representation of child elements on target role
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element instance to read serialized data into.</param>
		/// <param name="reader">Xml reader to consume data from.</param>
		/// <exception cref="NotSupportedException">Always thrown: There is no representation of relationship, only of its role playing model element.</exception>
		/// <remarks>Read of derived elements is invoked separately via <see cref="TryCreateDerivedInstance">TryCreateDerivedInstance</see>.</remarks>
		public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// throw an exception -- there is no representation of relationship, only of its child element
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Reads the target role player and sets it as the target role player for the link or embedding. 
		/// This method should consume xml from the current reader position 
		/// to the end of the current element before returning. Any events fired 
		/// during this call should use element as the resolved parent.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element instance to read serialized data into.</param>
		/// <param name="reader">Xml reader to consume data from.</param>
		/// <remarks>Override this method to implement custom Role Player reading logic.</remarks>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext">serializationContext</paramref> is a null reference (Nothing in Visual Basic).-or-<paramref name="element">element</paramref> is a null reference (Nothing in Visual Basic).-or-<paramref name="reader">reader</paramref> is a null reference (Nothing in Visual Basic).</exception>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			#region Parameters check
			
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (element == null)			 throw new ArgumentNullException("element");
			if (reader == null)			 throw new ArgumentNullException("reader");
			
			#endregion
			
			ModelElement roleElement = null;
			// Fetched once for the OutPort base class. TryCreateInstance on it picks the concrete
			// OutPort class from the current tag name.
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(OutPort.DomainClassId);
			// Stops on an earlier failure, at end of input, or at a non-element node such as the
			// parent's end tag, so the read stays inside the enclosing element.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				roleElement = serializer.TryCreateInstance( serializationContext, reader, element.Partition );
				if (roleElement != null)
				{
					// The OutPort role player is set before the port's content is read, so events
					// during the read see the port attached to its block.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, FunctionBlockBaseHasOutPorts.OutPortDomainRoleId, roleElement);

					// Reads with the serializer for the port's actual class, which may be a
					// subclass of OutPort.
					serializationContext.Directory.GetSerializer(roleElement.GetDomainClass().Id).Read( serializationContext, roleElement, reader );
					// Only the first recognised element becomes the target. Later siblings are
					// left for the caller.
					break;
				}
				// An unrecognised element is reported without stopping the load.
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				// Skipping the element and all its children advances the reader, so the loop
				// always makes progress.
				SerializationUtilities.Skip( reader );
			}
			// No port found leaves the link without a target. This is reported as a message, not
			// thrown.
			if (roleElement == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "FunctionBlockBaseHasOutPorts");
			}
		}

		/// <summary>
		/// Reads properties from Xml XmlAttributes on the element passed in as a parameter.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element instance to read serialized data into.</param>
		/// <param name="reader">Xml reader to consume data from.</param>
		/// <remarks>Link Serializer does not implement this method by default because neither links nor embeddings have mapped Xml Attributes.
		/// Override this method to implement custom attribute reading logic.
		/// Embedding relationship serializer does not implement this method by default -- embedding relationship
		/// has no XML representation. This form of behavior (that is, does not implement the general methodology) is only
		/// expected for embedding relationships.
		/// </remarks>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext">serializationContext</paramref> is a null reference (Nothing in Visual Basic).-or-<paramref name="element">element</paramref> is a null reference (Nothing in Visual Basic).-or-<paramref name="reader">reader</paramref> is a null reference (Nothing in Visual Basic).</exception>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader)
		{
			// Delegates to the base implementation, kept as the place for custom attribute
			// reading.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Tries to create an instance of the appropriate base type or derived type of this serializer given the current Xml tag name. 
		/// The method should return null if we do not recognize the current XmlTagName
		/// </summary>
		/// <param name="serializationContext">Information about serialization environment</param>
		/// <param name="reader">Xml reader to consume data from.</param>
		/// <param name="partition">Parent partition to create new model element in.</param>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			#region Parameters check

			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (reader == null) throw new ArgumentNullException("reader");
			if (partition == null) throw new ArgumentNullException("partition");
			
			#endregion
			
			ModelElement  modelElement = null;
			// After a failed result, no element is created and null is returned.
			if ( !serializationContext.Result.Failed
				&& !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) //May be called after xml header was read by outside code on an Xml reader constructed from header 
			{
				// Matching uses the local name only, ignoring any namespace prefix.
				string currentTagName = reader.LocalName;
				//Determine whether we handle this xml element 
				if (derivedClasses == null)
					ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

				DomainClassInfo derivedClassInfo;
				// An unrecognised tag returns null so other serializers may try the element.
				if (derivedClasses.TryGetValue(currentTagName, out derivedClassInfo) && derivedClassInfo != null)
				{
					// Creation goes to the serializer registered for the matched subclass.
					FunctionBlockBaseHasOutPortsSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockBaseHasOutPortsSerializer;
					modelElement = serializer.CreateInstance(serializationContext, reader, partition);
				}
			}
			return modelElement;
		}

		/// <summary>
		/// Creates an element of the exact type (not Abstract or derived type) for which this serializer is defined.
		/// </summary>
		/// <param name="serializationContext">Information about serialization environment</param>
		/// <param name="reader">Xml reader to consume data from.</param>
		/// <param name="partition">Parent partition to create new model element in.</param>
		/// <returns>New instance of model element.</returns>
		/// <exception cref="NotSupportedException">Always thrown: There is no representation of relationship, only of its role playing model element.</exception>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			// throw an exception -- there is nothing to serialize for this relationship
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Implements <see cref="DomainRelationshipXmlSerializer.TryCreateDerivedInstance">DomainRelationshipXmlSerializer.TryCreateDerivedInstance</see>
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition) 
		{
			// Null when nothing was created or the created element is not a link.
			return TryCreateInstance(serializationContext, reader, partition) as ElementLink;
		}
		
		/// <summary>
		/// Helper to construct lookup table on first use providing information about element names
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Current-culture, case-sensitive comparison: tags differing only in case are
			// distinct.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FunctionBlockBaseHasOutPorts.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach ( DomainClassInfo directDerivation in allDescendants )
				{
					//Skip abstract classes
					if (directDerivation.ImplementationClass.IsAbstract)
					{
						// Abstract classes cannot be created, so they are left out.
						continue;
					}
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(directDerivation.Id);
					if (derivedSerializer != null)
					{
						String elementName = derivedSerializer.XmlTagName;
					   	// Classes with an empty tag name have no XML element. This relationship's
					   	// own tag is empty, so it is never listed.
					   	if (!String.IsNullOrEmpty(elementName))
					   	{
	   						// Add throws if two subclasses use the same tag name.
	   						derivedClasses.Add(elementName, directDerivation );
					   	}
					}
				}
			}
		}

		/// <summary>
		/// Tries to create a moniker instance from the serialized model element given the current xml reader.
		/// The method should return null if we do not recognize the current XmlTagName
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader to consume data from.</param>
		/// <param name="sourceRolePlayer">The source role player.</param>
		/// <param name="relDomainClassId">DomainClassId for relationship which we are serializing</param>
		/// <param name="partition">Parent partition for model element.</param>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Parameters check

			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (reader == null) throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null) throw new ArgumentNullException("partition");

			#endregion
			
			Moniker moniker = null;
			// Does nothing after a failure or when the reader is not on an element.
			if (!serializationContext.Result.Failed
				&& !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) //May be called after xml header was read by outside code on an Xml reader constructed from header 
			{
				string currentTagName = reader.LocalName;
				//Determine whether we handle this xml element 
				if (derivedClassMonikers == null)
					ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

				DomainClassInfo derivedClassInfo;
				// An unknown moniker tag yields null, not an exception.
				if (derivedClassMonikers.TryGetValue(currentTagName, out derivedClassInfo) && derivedClassInfo != null)
				{
					FunctionBlockBaseHasOutPortsSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockBaseHasOutPortsSerializer;
					moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return moniker;
		}

		/// <summary>
		/// Creates a moniker instance from the serialized model element given the current xml reader.
		/// This will not be called if <see cref="DomainClassXmlSerializer.SerializesId">SerializesId</see>
		/// is set to false since we cannot recreate a moniker without a moniker element id unless we serialized it!
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml reader to consume data from.</param>
		/// <param name="sourceRolePlayer">The source role player.</param>
		/// <param name="relDomainClassId">DomainClassId for relationship which we are serializing</param>
		/// <param name="partition">Parent partition for model element.</param>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Get and verify moniker element Id
			String monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A missing or empty id is reported and no moniker is made, leaving the reference
			// unresolved.
			if (String.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				// Parses the id and rewrites it in "D" form. For example, a braced "{...}" id
				// becomes 8-4-4-4-12 hex groups with hyphens, so differently formatted ids give
				// one key.
				Guid convertedValue = new Guid(monikerValue);
				monikerValue = convertedValue.ToString("D", CultureInfo.CurrentCulture);
			}
			catch (FormatException )
			{
				// Non-Guid text is reported and null returned. Loading continues.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerValue);
				return null;
			}
			catch (OverflowException )
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerValue);
				return null;
			}

			// The key pairs the normalised id with the relationship being read and this class. It
			// is resolved after all elements are loaded.
			Moniker moniker = new Moniker(new MonikerKey(monikerValue, relDomainClassId, FunctionBlockBaseHasOutPorts.DomainClassId, partition.Store), partition.Store);
			//Set location information for deferred reference
			moniker.Location = serializationContext.Location;
			// Position is kept only when the reader supplies line information, for messages if
			// resolution later fails.
			IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
			if (xmlLineInfo != null)
			{
				moniker.Line = xmlLineInfo.LineNumber;
				moniker.Column = xmlLineInfo.LinePosition;
			}

			return moniker;
		}

		/// <summary>
		/// Helper to construct lookup table for moniker tags on first use - 
		/// tracking which serializer and which monikerTag go together
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Abstract subclasses are not excluded here, unlike the element table. Only an empty
			// moniker tag is.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FunctionBlockBaseHasOutPorts.DomainClassId).AllDescendants;

			if (allDescendants != null)
			{
				foreach ( DomainClassInfo directDerivation in allDescendants )
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(directDerivation.Id);
					if (derivedSerializer != null)
					{
						String monikerTag = derivedSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(monikerTag))
						{
	   						// A duplicate moniker tag across descendants makes Add throw.
	   						derivedClassMonikers.Add(monikerTag, directDerivation );
						}
					}
				}
			}
		}
		
		#endregion
		
		#region Writing
		
		/// <summary>
		/// This type of serializer cannot serialize elements.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Writes no XML and only reports the attempt.
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "FunctionBlockBaseHasOutPorts");
		}

		/// <summary>
		/// This serializer does not allow serializing relationship separately -- embedded relationships are serialized
		/// together with the target element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to serialize.</param>
		/// <param name="writer">Xml writer to send serialized output to.</param>
		/// <param name="rootElementSettings">Settings for root element</param>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// throw an exception -- we really don't serialize relationship itself separately
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writes properties that serialize as Xml attributes on the element passed in as a parameter.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to serialize.</param>
		/// <param name="writer">Xml writer to send serialized output to.</param>
		/// <remarks>Link Serializer does not implement this method by default -- its properties are not serialized into attributes -- they are serialized into elements to prevent loss of reference between the attribute name and link element id. 
		/// Override this method to implement custom attribute writing logic. Embedding relationship serializer does not implement this method by default -- embedding relationship
		/// has no XML representation. This form of behavior (that is, does not implement the general methodology) is only
		/// expected for embedding relationships.</remarks>
		/// <exception cref="ArgumentNullException"><paramref name="serializationContext">serializationContext</paramref> is a null reference (Nothing in Visual Basic).-or-<paramref name="element">element</paramref> is a null reference (Nothing in Visual Basic).-or-<paramref name="writer">writer</paramref> is a null reference (Nothing in Visual Basic).</exception>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer)
		{
			// Delegates to the base implementation. The link adds no attributes of its own.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		#endregion
		
		#region Custom moniker handling

		/// <summary>
		/// Calculates qualified name for an instance -- we will use global element id, not the local label
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Parameters check
			
			if ( directory == null ) throw new ArgumentNullException( "directory" );
			if ( element == null ) throw new ArgumentNullException( "element" );
			
			#endregion
			
			ModelElement relationship = element as FunctionBlockBaseHasOutPorts;
			// The "D" format matches the form CreateMonikerInstance produces, so names and keys
			// compare equal.
			return relationship.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Never used since we don't have moniker tags (this is an embedding relationship) - returns empty string
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Parameters check
			
			if ( directory == null ) throw new ArgumentNullException( "directory" );
			if ( element == null ) throw new ArgumentNullException( "element" );
			
			#endregion

			// Empty because this embedding has no moniker qualifier.
			return string.Empty;
		}
		
		#endregion

		#region Serialize identity

        /// <summary>
        /// External links currently require identity serialization to enable 
        /// Undo/Redo functionality.
        /// </summary>
		public override bool SerializesId
		{
			// Writing the link id lets the same identity return on reload, which undo and redo
			// depend on.
			get { return true; }
		}
		
		#endregion
		
		#region Serialize Full Form
		
        /// <summary>
        /// We serialize full form on the relationship going from the Parent 
        /// to the OutPort role.
        /// </summary>
		public override bool UsesFullForm
		{
			// Full form is always used when this relationship is written from the block side.
			get { return true; }
		}
		#endregion
	}
}
