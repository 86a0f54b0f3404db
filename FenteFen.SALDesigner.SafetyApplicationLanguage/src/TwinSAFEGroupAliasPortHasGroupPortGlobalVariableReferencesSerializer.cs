using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Collections.ObjectModel;
using EDC = System.ComponentModel.Design;
using System.Resources;
using System.Windows;
using System.Xml;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Validation;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// The serializer for the DomainRelationship GroupPortGlobalVariableReference.
	/// </summary>
	public class TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferencesSerializer : DomainRelationshipXmlSerializer
	{

		/// <summary>
		/// Override of the IXmlSerializer Reset method. See <see cref="DomainXmlSerializer.Reset"/>
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// The lookup tables are built lazily on first use. Clearing them makes the next lookup
			// rebuild them from the current directory.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// Override of the IXmlSerializer XmlTagName property. See <see cref="DomainXmlSerializer.XmlTagName"/>
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "twinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences"; }
		}

		/// <summary>
		/// Override of the IXmlSerializer MonikerTagName property. See <see cref="DomainXmlSerializer.MonikerTagName"/>
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "twinSAFEGroupAliasPortHasGroupPortGlobalVariableReferencesMoniker"; }
		}

		/// <summary>
		/// Override of the IXmlSerializer MonikerAttributeName property. See <see cref="DomainXmlSerializer.MonikerAttributeName"/>
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}


		#region Read methods

		/// <summary>
		///   Called to deserialize all properties and nested elements of a ModelElement instance.
		/// </summary>
		/// <remarks>Known sub-classes of the ModelElement class will already have been instantiated 
		/// and will be passed in here. Failures reported by this method result in the 
		/// unused instance being deleted.  This method does not create instances. 
		/// Because this method is called during the Read stage, references to other 
		/// instances may not be valid. It is primarily used to add extension elements 
		/// to the instance. </remarks>
		/// <param name="serializationContext">
		///   Context for error reporting and access to serializers.
		/// </param>
		/// <param name="element">
		///   ModelElement instance to fill in.
		/// </param>
		/// <param name="reader">
		///   XmlReader to read element information from.
		/// </param>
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

			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// If reading attributes failed, the body is not read, but the trailing skip below
			// still runs so the reader moves past this element.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);

					// Extensions are read before the target role player. This mirrors Write, which
					// emits extensions ahead of the nested target element.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

					// The target must come first among the children, because ReadTargetRolePlayer
					// consumes elements until it can create a target. Any element it cannot use is
					// reported and skipped.
					ReadTargetRolePlayer(serializationContext, element, reader);

					// ReadElements returns when it meets an element it does not handle. Any
					// element still left is reported and skipped, so each pass consumes input and
					// the loop ends.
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
					// An empty element cannot hold the nested target, so the link cannot be
					// completed.
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences");
				}	
			}

			// We're either at the EndElement or an empty element, so to be consistent with the other serializers, also skip the trailing node.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the target role player.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element.</param>
		/// <param name="reader">The reader.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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

			// Use a DomainClassXmlSerializer to read the target through the reader
			ModelElement targetRolePlayer = null;
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(GroupPortGlobalVariableReference.DomainClassId);

			// Non-matching elements are reported and skipped until one can be created as a target.
			// After the first target, the loop breaks, so at most one target is ever assigned.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				targetRolePlayer = targetSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (targetRolePlayer != null)
				{
					// The target role is set before the target's own Read runs, replacing the
					// placeholder assigned in CreateInstance.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId, targetRolePlayer);
					// The serializer is looked up for the created instance's actual class. That
					// class may be a descendant whose serializer reads extra content.
					serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id).Read(serializationContext, targetRolePlayer, reader);
					break;
				}
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}

			// If no target role player has been assigned, then this is a 'Dangling' relationship.
			if (targetRolePlayer == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences");
			}

		}

		/// <summary>
		/// Reads any simple properties that have been persisted as XML attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The domain model element.</param>
		/// <param name="reader">The reader.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Reads any child elements that have been persisted as nested child XML elements.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The domain model element.</param>
		/// <param name="reader">The reader.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		///   Called to instantiate an instance of this class.
		/// </summary>
		/// <remarks>This method will only be called with ModelElement classes that are known
		/// to be instantiable (Serializer.IsGenericInstanceFactory is false). Failures reported
		/// by this method prevent Read from being called for this instance.</remarks>
		/// <param name="serializationContext">
		///   Context for error reporting and access to serializers.
		/// </param>
		/// <param name="reader">
		///   Xml reader to read element information from.
		/// </param>
		/// <param name="partition">
		///   Partition to contain the instance.
		/// </param>
		/// <returns>
		///   The new ModelElement instance or null is returned if a new instance could not be created.
		/// </returns>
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

			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		///   Attempt to create an instance of a derived class from the current element. 
		/// </summary>
		/// <param name="serializationContext">
		///   Context for error reporting and access to serializers.
		/// </param>
		/// <param name="reader">
		///   Xml reader to read element information from.
		/// </param>
		/// <param name="partition">
		///   Partition to contain the instance.
		/// </param>
		/// <returns>
		///   The new ElementLink instance or null is returned if a new instance of a derived class could not be created.
		/// </returns>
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

			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// When only derived types are wanted, this class's own tag is never matched
				// directly. It falls through to the descendant table, which does not contain it.
				if ((!derivedTypesOnly && string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0))
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					if (derivedClasses.TryGetValue(localName, out domainClass) && domainClass!= null)
					{
						// The serializer registered for a descendant class is cast to this
						// serializer type to reach CreateInstance. If it is some other type, the
						// cast yields null.
						element = (serializationContext.Directory.GetSerializer(domainClass.Id) as TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferencesSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="reader">The reader.</param>
		/// <param name="partition">The partition.</param>
		/// <returns>ModelElement.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition)
		{
			string idText = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing Id does not abort the load. A fresh Guid is generated and the problem
				// is reported as a warning, so the link gets a new identity on each such load.
				if (string.IsNullOrEmpty(idText))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Text that is not a valid Guid throws FormatException or OverflowException.
					// Both are reported below as an invalid Id, and null is returned, so Read is
					// never called for that element.
					id =  new Guid(idText);
				}
				// Neither role player is known when the link is created, so both roles get
				// placeholders. The target is assigned later in ReadTargetRolePlayer, once the
				// nested element has been read.
				return new TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences(partition, new RoleAssignment[]
					{
						RoleAssignment.CreatePlaceholderRoleAssignment(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.TwinSAFEGroupAliasPortDomainRoleId), // twinSAFEGroupAliasPort
						RoleAssignment.CreatePlaceholderRoleAssignment(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.GroupPortGlobalVariableReferenceDomainRoleId), // groupPortGlobalVariableReference
					}, new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) }
					);
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idText);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idText);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idText);
			}
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tag names are compared with the current culture, matching the comparison in
			// InternalTryCreateInstance. Two descendants with the same tag name would make Add
			// throw.
			derivedClasses = new Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo domainClass in allDerivedClasses)
				{
					// Abstract descendants are left out because they cannot be instantiated.
					// Classes with no serializer or an empty tag name are also skipped.
					if (!domainClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								derivedClasses.Add(xmlTagName, domainClass);
							}
						}
					}
				}
			}
		}
		#endregion // Read methods

		#region TryCreateMonikerInstance methods
		/// <summary>
		///   Called to attempt to create a Moniker instance from the current XmlNode. 
		///   The current XmlNode may be either a moniker element or a ModelElement with 
		///   a nested moniker element. This method is only called if 
		///   IsGenericMonikerFactory is false.
		/// </summary>
		/// <param name="serializationContext">
		///   Context for error reporting and access to serializers.
		/// </param>
		/// <param name="reader">
		///   XmlReader to read element information from.
		/// </param>
		/// <param name="sourceRolePlayer">
		///   In the case of a ElementLink, the source role player of this relationship.
		/// </param>
		/// <param name="relDomainClassId">
		///   The DomainClass of the relationship for this Moniker instance. 
		///   A relSerializer's supported DomainClass is the DomainClass 
		///   returned from calling TryCreateMonikerInstance.GetDomainClass().Id.
		/// </param>
		/// <param name="partition">The Partition that this Moniker instance should be contained in.</param>
		/// <returns>
		///   The new Moniker instance or null is returned if a new instance could not be created.
		/// </returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if(null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if(null == reader)
			{
				throw new ArgumentNullException("reader");
			}
			if(null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if(null == partition)
			{
				throw new ArgumentNullException("partition");
			}
	
			Moniker moniker = null;
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				//If we found the exact xml element that this DomainSerializer can create instances of, create an instance. 
				if(string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					//Lazily construct a dictionary of derloyed xml element names as keys and DomainClassInfo as values to do dispatching
					//to the proper DomainRelationshipXmlSerializer to create the Moniker instance. We only need to construct this table if
					//we don't find the exact element that this DomainSerializer can create an instance of above. 
					if(derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					if(derivedClassMonikers.TryGetValue(localName, out domainClass) && domainClass!= null)
					{
						//Depending on what's in the table, use the proper serializer to create a Moniker instance of the current XML element type.
						moniker = (serializationContext.Directory.GetSerializer(domainClass.Id) as TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferencesSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		/// <summary>
		///   Called to create a Moniker instance from the current XmlNode.
		/// </summary>
		/// <remarks>This method is called with the reader at either a moniker or a ModelElement with
		/// a nested moniker child.
		/// </remarks>
		/// <param name="serializationContext">
		///   Context for error reporting and access to serializers.
		/// </param>
		/// <param name="reader">
		///   XmlReader to read element information from.
		/// </param>
		/// <param name="sourceRolePlayer">
		///   In the case of a ElementLink, the source role player of this relationship.
		/// </param>
		/// <param name="relDomainClassId">
		///   The DomainClass of the relationship for this Moniker instance. 
		///   A relSerializer's supported DomainClass is the DomainClass 
		///   returned from calling TryCreateMonikerInstance.GetDomainClass().Id.
		/// </param>
		/// <param name="partition">The Partition that this Moniker instance should be contained in.</param>
		/// <returns>
		///   The new Moniker instance or null is returned if a new instance could not be created.
		/// </returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{

			// A missing or empty Id is reported as a missing moniker and no moniker is created.
			// Text that does not parse as a Guid is reported as an invalid property value, and
			// null is returned.
			string qualifier = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(qualifier))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid id = new Guid(qualifier);
				// Parsing and re-rendering in the "D" format makes the key match what
				// CalculateQualifiedName writes. For example, a braced, upper-case Guid parses to
				// the same value and becomes 32 lower-case hex digits with hyphens and no braces,
				// so differently spelled references resolve to the same link.
				qualifier = id.ToString("D", CultureInfo.CurrentCulture);;
				// The key combines the link's Id, the relationship class asked for, and this
				// relationship class, all scoped to the partition's store.
				Moniker m=new Moniker(new MonikerKey(qualifier, relDomainClassId, TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.DomainClassId, partition.Store), partition.Store);
				m.Location = serializationContext.Location;
				// Try adding line information to enhance error messages on link resolution failure.
				IXmlLineInfo infoProvider = reader as IXmlLineInfo;
				if (infoProvider != null)
				{
					m.Line = infoProvider.LineNumber;
					m.Column = infoProvider.LinePosition;
				}
				return m;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), qualifier);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), qualifier);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the instance table, abstract descendants are kept here, since a moniker only
			// names a link and never creates one.
			derivedClassMonikers = new Dictionary<string,DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo domainClass in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer != null)
					{
						string monikerTagName= serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							derivedClassMonikers.Add(monikerTagName, domainClass);
						}
					}
				}
			}
		}
		#endregion // TryCreateMonikerInstance methods

		#region Write methods

		/// <summary>
		/// Called by the core SerializationEngine to serialize a model element as an empty XmlTag (containing no nested children) into the xmlWriter.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The model element instance to be serialized.</param>
		/// <param name="writer">XML writer</param>
		/// <param name="sourceRolePlayer">The source role player.</param>
		/// <param name="relSerializer">The rel serializer.</param>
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
			// The written Id equals the link's own Id, which is what CreateMonikerInstance parses
			// and normalizes when the reference is read back.
			string qualifier = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifier);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Called by the core SerializationEngine to serialize a model element and all its sub elements into the xmlWriter.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The model element instance to be serialized.</param>
		/// <param name="writer">The xml writer.</param>
		/// <param name="rootElementSettings">The root element settings.</param>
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

			// Write Xml Element tag
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Namespace declarations are only emitted when a target namespace is given, which
				// is the case when this link is written as a document root.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
					// Version.ToString(4) requires all four version components to be defined. A
					// version with only major and minor set would throw here.
					writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// Id
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));


			// Persist the model element's properties that have been modelled as xml attributes.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Serialize any extensions to the Model Element instance
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Serialize Target Role Player
			ModelElement instance = (element as TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences).GroupPortGlobalVariableReference;
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
			targetSerializer.Write(serializationContext, instance, writer);

			// Serialize child model elements
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			//write the ending XmlElement tag
			writer.WriteEndElement();
		}

		/// <summary>
		/// Override of WritePropertiesAsAttributes that handles all xml attribute properties of the ModelElement.
		/// </summary>
		/// <param name="serializationContext">The serialization context.</param>
		/// <param name="element">The element.</param>
		/// <param name="writer">The writer.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Called by the core DomainModel serialization engine to gather all ModelElements that are children of element 
		/// including all AggregatingChildren. Write the XML form of the model element and all children into the xmlWriter.
		/// </summary>
		/// <param name="serializationContext">The serializationContext context.</param>
		/// <param name="element">The model element instance to be serialized.</param>
		/// <param name="writer">The xml writer.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Called by the core SerializationEngine to construct a unique moniker qualified name for the ModelElement element.
		/// </summary>
		/// <param name="directory">The DomainModel serializer directory.</param>
		/// <param name="element">The model element to construct a moniker for.</param>
		/// <returns>The calculated moniker.</returns>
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
			// The qualified name is the link's Guid in "D" format, the same text as the Id
			// attribute written by Write.
			return ((ModelElement)(element as TwinSAFEGroupAliasPortHasGroupPortGlobalVariableReferences)).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Called by the core SerializationEngine to construct a Moniker qualifier string for ModelElement element.
		/// </summary>
		/// <param name="directory">The DomainModel serializer directory.</param>
		/// <param name="element">The model element to construct a moniker for.</param>
		/// <returns>The calculated moniker qualifier.</returns>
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
			// Not a qualified moniker.
			return string.Empty;
		}
		#endregion // Write methods

		#region Serializer settings
		/// <summary>
		/// Returns true if this class serializes its own identifier.
		/// </summary>
		public override bool SerializesId
		{
			get { return true; }
		}

		/// <summary>
		/// Returns true if this serializer serializes in the "FullForm," for this class (without using a <c>reference</c> element). 
		/// </summary>
		/// <remarks>Some classes may require a full form in one context and a reference form in another.</remarks>
		public override bool UsesFullForm
		{
			get { return true; }
		}
		#endregion // Serializer settings

		#region Variables (private)
		/// <summary>
		/// The dictionary between relationship xml element names and domain class infos.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// The dictionary between moniker element names and domain class infos.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion // Variables (private)
	}
}
