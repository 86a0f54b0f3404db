using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows;
using System.ComponentModel.Design;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Xml.Serialization;
using System.Diagnostics;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	// Base serialization behavior class for the FBSLI2 element.
	public abstract class FBSLI2SerializerBase : AnalogFunctionBlockSerializer
	{
		/// <summary>
		/// Table of derived domain classes.
		/// KEY = XML Tag Name, VALUE = DomainClassInfo for derived domain class
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Table of derived domain classes.
		/// KEY = XML Tag Name, VALUE = DomainClassInfo for derived domain class
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		// Default constructor is never called, because this class is registered in the singleton directory as 
		// the serializer for FBSLI2. It is the FBSLI2Serializer subclass that is registered in the singleton
		// directory as the serializer for the FBSLI2SerializerBase class. However, we need to define a default
		// constructor explicitly to override the protected default constructor that the OslSerializationBehavior
		// base class defines.
		protected FBSLI2SerializerBase()
		{
		}

		/// <summary>
		/// DomainXmlSerializationBehavior Reset override that releases any resources created during serialization or 
		/// deserialization. If you create any resource objects in the serialization context in TryCreateInstance or 
		/// TryCreateMonikerInstance, then you should release them here.
		/// </summary>
		public override void Reset()
		{
			// The lookup tables are tied to the domain data directory and serializer directory of
			// one context. They are cleared here so the next run rebuilds them against its own
			// directories.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		/// <summary>
		/// The name of the XML tag for an instance of this element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "fBSLI2"; }
		}

		/// <summary>
		/// The name of the XML tag for a moniker to an instance of this element.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "fBSLI2Moniker"; }
		}

		/// <summary>
		/// The name of the XML attribute on the moniker tag that holds the moniker's value.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "name"; }
		}

		/// <summary>
		/// Read an element from the reader. This consists of the element's properties from the attributes and relationships 
		/// from the child elements. If we have a null reader, then we have nothing to attach these properties or roles to so 
		/// we throw an exception.
		/// </summary>
		/// <remarks>
		/// If there is an error reading from the reader, the FAILED flag will be set in the context. We will attempt to
		/// read the element regardless, as best we can. After reading, we check the severity of the messages accumulated
		/// during reading, and if there are any messages with severity 'Error', then we delete the partially read element 
		/// from its partition. This allows us to log any additional errors that occur during the Read without slowing down
		/// the success path. This is a tradeoff; we're assuming that the only realistic input from another application 
		/// will be valid, so optimize for that path.
		/// </remarks>
		/// <param name="serializationContext">SerializationContext to serialize into.</param>
		/// <param name="element">Element to read.</param>
		/// <param name="reader">XmlReader to use; reader is positioned at the start element of the model element.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Validate the arguments.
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

			// Attributes are read first, while the reader is still on the start tag. After
			// SkipToFirstChild the attributes are no longer reachable.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// We continue reading as long as the reader is not at the end element of reader loop and element type is not EndElement
			// and has not yet encountered an error
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Skip to the first child element.
				SerializationUtilities.SkipToFirstChild(reader);
				
				// Read extensions for this class
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				
				// At this point the reader has been moved to element content that is not white space
				while (!serializationContext.Result.Failed &&
					   !reader.EOF &&
					   reader.NodeType == XmlNodeType.Element)
				{
					// Each pass consumes the child elements it recognises. Anything left
					// positioned on an element afterwards was not recognised.
					this.ReadElements(serializationContext, element, reader);

					if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						// The unrecognised element is reported and skipped so the loop always
						// advances. Without the skip the same element would be seen again on every
						// pass and the loop would never end.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}

			// Skip over the end tag before we exit.
			SerializationUtilities.Skip(reader);
		}		

		/// <summary>
		/// Read the properties encoded as attributes into its properties. The function uses the SerializationContext
		/// to serialize the properties. If an exception is encountered the error will be logged on the SerializationContext. 
		/// It might be possible to read part of the properties if we continue accumulating messages for the errors encountered. 
		/// Currently we do not do this, but if the need arises, this would be the way to do so.
		/// </summary>
		/// <param name="serializationContext">Used to serialize the value into properties</param>
		/// <param name="element">The element into which we serialize the properties</param>
		/// <param name="reader">XmlReader to consume. Caller guarantees that reader is positioned on an element.</param>
		/// <reference>
		///  DslModeling!Microsoft.VisualStudio.Modeling.Serialization.ElementSerializer.ReadPropertiesFromAttributes
		/// </reference>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			FBSLI2 instanceOfFBSLI2 = element as FBSLI2;
			// First check that base Read property did not cause any failures, if not
			if (!serializationContext.Result.Failed)
			{
				// Read the property for: OverflowAllowed
				string OverflowAllowedStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "overflowAllowed");
				// A missing attribute leaves the property at whatever value the element was
				// created with.
				if (OverflowAllowedStr != null)
				{
					bool OverflowAllowedValue = default(bool);
					if (SerializationUtilities.TryGetValue<bool>(serializationContext, OverflowAllowedStr, out OverflowAllowedValue))
					{
						instanceOfFBSLI2.OverflowAllowed = OverflowAllowedValue;
					}
					else
					{
						// An unparsable value is logged and ignored, and reading continues with
						// the next attribute. Only failures that set Failed stop the later reads.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "overflowAllowed", typeof(bool), OverflowAllowedStr);

					}
				}
			}
			// First check that base Read property did not cause any failures, if not
			if (!serializationContext.Result.Failed)
			{
				// Read the property for: ExceededSupport
				string ExceededSupportStr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "exceededSupport");
				// As with overflowAllowed, an absent attribute keeps the current value.
				if (ExceededSupportStr != null)
				{
					bool ExceededSupportValue = default(bool);
					if (SerializationUtilities.TryGetValue<bool>(serializationContext, ExceededSupportStr, out ExceededSupportValue))
					{
						instanceOfFBSLI2.ExceededSupport = ExceededSupportValue;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "exceededSupport", typeof(bool), ExceededSupportStr);

					}
				}
			}
		}

		/// <summary>
		/// Read the child elements of the given XmlReader and set them on the given ModelElement. Uses the 
		/// ModelElement.GetUnhandledRoles method to acquire the list of roles implemented by the child elements. It 
		/// calls the ReadElement method to recursively read any child elements into that list.
		/// </summary>
		/// <param name="serializationContext">Used for state information</param>
		/// <param name="element">ModelElement whose roles are being read.</param>
		/// <param name="reader">The XmlReader from which roles are read.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Attempt to create an instance from the XmlReader's current XmlNode. This assumes that the Read method
		/// has already been called on the reader and it is positioned at an element (not an attribute or other
		/// XML construct).
		/// </summary>
		/// <param name="serializationContext">State used during createInstance</param>
		/// <param name="reader">The reader from which the element is read.</param>
		/// <param name="partition">The partition where the new element should be created.</param>
		/// <returns>ModelElement if success, otherwise null</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Validate the parameters.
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

			ModelElement result = null;

			// We must have no errors and the reader must be positioned at an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Compare the tag name of the current node with this class' tag name. If they do not match, then
				// defer to a derived class.
				string tagName = reader.LocalName;
				// Only the exact tag of this class is created here. Any other tag is looked up
				// among derived classes, so a subclass tag read through this serializer still
				// produces the subclass.
				if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					result = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Build the lookup table on first use
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					// Unknown tags fall through and leave the result null. Unlike unexpected child
					// elements, no message is logged here.
					if (this.derivedClasses.TryGetValue(tagName, out derivedClass) && (derivedClass != null))
					{
						FBSLI2SerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBSLI2SerializerBase;
						result = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Create an instance of ModelElement, known to the context in which this method is invoked, from the current
		/// position of the reader.
		/// </summary>
		/// <param name="serializationContext">For state information</param>
		/// <param name="reader">From which property values and role players are acquired. This assumes that the
		/// caller has already ready past the 'START>' tag, the PROPERTIES collection for this element is also
		/// in the START tag as attributes.</param>
		/// <param name="partition">New element is for this partition.</param>
		/// <returns>ModelElement if success, otherwise null</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// We need to create the underlying element as well, and we need the id. If we fail to read the id, we will
			// generate one and report it as a warning.
			string idString = reader.GetAttribute("Id");

			try
			{
				Guid id;
				// A missing or empty Id does not fail the load. A fresh Guid is generated and a
				// warning names it, so the element gets a new identity on every load of such a
				// file.
				if (string.IsNullOrEmpty(idString))
				{
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed Id lands in the catch blocks below. It is reported as an invalid
					// value and the method returns null, so no element is created.
					id = new Guid(idString);
				}

				// The parsed Id is assigned at construction so that monikers written with this Id
				// resolve to this same element.
				return new FBSLI2(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				// All three parse failures are reported the same way, with the raw attribute text.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}

			return null;
		}

		/// <summary>
		/// This is used to initialize derivedClasses - a dictionary of XmlSerializer instances per domain class.
		/// </summary>
		/// <param name="serializationContext">Serialization context that holds the serializer directory</param>
		/// <param name="domainDataDirectory">Set of all domain classes</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The tables use culture-sensitive comparison, matching the string.Compare calls that
			// pick the own tag. Add throws if two derived classes report the same tag name.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Process all non-abstract descendants in the domain model
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBSLI2Base.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo derivedDomainClass in descendants)
				{
					// Make sure we only take non-abstract derived instances
					if (!derivedDomainClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedDomainClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if (derivedDomainClassSerializer != null)
						{
							string tagName = derivedDomainClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Add this derived class to the lookup table
								this.derivedClasses.Add(tagName, derivedDomainClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Attempt to create a moniker instance from the XmlReader's current XmlNode. This assumes that the Read
		/// method has already been called on the reader and it is positioned at an element that is the moniker for
		/// this type (not an attribute or other XmlConstruct).
		/// </summary>
		/// <param name="serializationContext">State used during monikerization.</param>
		/// <param name="reader">Reader from which to read the moniker element.</param>
		/// <param name="sourceRolePlayer">Source role player for the relationship.</param>
		/// <param name="relDomainClassId">DomainClassId of the relationship</param>
		/// <param name="partition">Monikers are created for this partition.</param>
		/// <returns>Moniker if success, otherwise null.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Validate the parameters.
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

			// We must have no errors and the reader must be positioned at an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Compare the tag name of the current node with this class' moniker tag name. If they do not match, 
				// then defer to a derived class.
				string tagName = reader.LocalName;
				if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Build the lookup table on first use
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					// Unknown moniker tags leave the result null without a message.
					if (this.derivedClassMonikers.TryGetValue(tagName, out derivedClass) && (derivedClass != null))
					{
						FBSLI2SerializerBase serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as FBSLI2SerializerBase;
						moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Create a moniker from the given position in the XmlReader. Attempts to read an attribute with the tag 
		/// MonikerAttributeName from the current position in the reader.
		/// </summary>
		/// <param name="serializationContext">Context of the serialization.</param>
		/// <param name="reader">Reader to read the moniker from.</param>
		/// <param name="sourceRolePlayer">Source role player for the relationship.</param>
		/// <param name="relDomainClassId">DomainClassId of the relationship</param>
		/// <param name="partition">Partition where the new element is to be created.</param>
		/// <returns>Moniker created from the reader. Return null if unable to create moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Read moniker attribute.
			string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// An absent or empty name attribute cannot be resolved to a reference. It is reported
			// and null is returned instead of building a moniker.
			if (string.IsNullOrEmpty(monikerString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// Create a new moniker. Since the qualified name is local to the root type, root class id is the same.
			Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBSLI2Base.DomainClassId, monikerString, partition.Store);
				
			// Attach line info to this element - we use line info to attach the error properly to the associated source.
			moniker.Location = serializationContext.Location;
			// The line and column are copied when the reader supports them, so errors on an
			// unresolved reference can point back to the source position. Otherwise the moniker
			// carries only the location.
			IXmlLineInfo xlinfo = reader as IXmlLineInfo;
			if (xlinfo != null)
			{
				moniker.Line = xlinfo.LineNumber;
				moniker.Column = xlinfo.LinePosition;
			}
			return moniker;
		}

		/// <summary>
		/// This is used to initialize derivedClassMonikers - a dictionary of monikers per domain class.
		/// </summary>
		/// <param name="serializationContext">Serialization context that holds the serializer directory</param>
		/// <param name="domainDataDirectory">Set of all domain classes</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// This table includes abstract descendants as well, unlike the instance table.
			// Duplicate moniker tag names make Add throw.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// Process all descendants in the domain model
			ReadOnlyCollection<DomainClassInfo> descendants = domainDataDirectory.GetDomainClass(FBSLI2Base.DomainClassId).AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo derivedDomainClass in descendants)
				{
					DomainClassXmlSerializer derivedDomainClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedDomainClassSerializer != null)
					{
						string tagName = derivedDomainClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Add this derived class to the lookup table
							this.derivedClassMonikers.Add(tagName, derivedDomainClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Perform any necessary serialization of the given element into a moniker for the given relationship. 
		/// For this serializer, we get the moniker for the reference relationship and write it out.
		/// </summary>
		/// <param name="serializationContext">Context of the serialization.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Writer to write the serialized element to.</param>
		/// <param name="sourceRolePlayer">Source role player for the relationship.</param>
		/// <param name="relSerializer">Relationship serializer where this moniker serializer may be embedded.</param>
		/// <seealso cref="DomainClassXmlSerializer.WriteMoniker(SerializationContext, ModelElement, XmlWriter, ModelElement, DomainRelationshipXmlSerializer)"/>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Validate the parameters.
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

			// Serialize the reference relationship to get the moniker string. 
			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			// Write the surrounding element.
			writer.WriteStartElement(this.MonikerTagName);

			// Write out the moniker attribute.
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerString);

			// Close off the element.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write an instance of an element to the XmlWriter where we currently are positioned.
		/// </summary>
		/// <param name="serializationContext">Used for various state information.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">Writer being used for serialization.</param>
		/// <param name="rootElementSettings">If the element being written represents the root of an xml 
		/// serialization, this argument will have the information about the schema namespace and the version. If it represents
		/// a nested element, this argument will be null. </param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Validate the parameters.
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
			
			// Write the root element, owning namespace and metadata version if they are non-null
			// Note we need to do it before writing this element's tag because the schema namespace
			// must be an attribute of the root element tag
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace) )
			{
				// The namespace must go on this start tag because it is the document root. The
				// domain model namespaces are declared immediately after it, before any other
				// attribute is written.
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer,rootElementSettings.SchemaTargetNamespace);		
			}
			else
			{
				// Nested elements inherit the namespace of the root, so only the local tag is
				// written.
				writer.WriteStartElement(this.XmlTagName);
			}

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Write the version
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write out the id.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			// Serialize all the properties into its properties 
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Write extensions for the root element class
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only for the root element and only if writing the
				// properties did not fail.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			
			// Serialize the roles for the element
			if (!serializationContext.Result.Failed)
			{
				// Child roles are skipped after a failure. The end tag is still written below, so
				// the XML stays well formed.
				this.WriteElements(serializationContext, element, writer);
			}

			// Close off the node.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serialize the properties of the element as attributes. The property dispatcher is initialized and then
		/// dispatched to serialize each of its property. If an exception is encountered the error will be logged 
		/// into its serialization context, The function serializes ENCODED properties as attributes.
		/// </summary>
		/// <param name="serializationContext">Pointer to state context of the serialization.</param>
		/// <param name="element">Element to serialize</param>
		/// <param name="writer">Writer that does the serialization</param>
		/// <reference>
		/// DslModeling!Microsoft.VisualStudio.Modeling.Serialization.ElementSerializationBehavior.WritePropertiesAsAttributes
		/// </reference>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			FBSLI2 instanceOfFBSLI2 = element as FBSLI2;
			// Each attribute is written only while no error has been recorded, so a failure stops
			// all later attributes.
			if (!serializationContext.Result.Failed) // Ensure that base.WritePropertiesAsAttributes did not result into any errors
			{
				// Write property: overflowAllowed
				bool OverflowAllowedValue = instanceOfFBSLI2.OverflowAllowed;
				string OverflowAllowedStr = SerializationUtilities.GetString(serializationContext, OverflowAllowedValue);
				// GetString can itself record a failure. In that case the attribute is not
				// written.
				if (!serializationContext.Result.Failed) // Ensure that no errors were encountered during GetString
				{
					// Determine if this property's value is different from the default value. The serializer prunes away the optional
					// attributes that have default values, unless otherwise directed
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						string.CompareOrdinal(OverflowAllowedStr, "true") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "overflowAllowed", OverflowAllowedStr);
					}
				}
			}
			if (!serializationContext.Result.Failed) // Ensure that base.WritePropertiesAsAttributes did not result into any errors
			{
				// Write property: exceededSupport
				bool ExceededSupportValue = instanceOfFBSLI2.ExceededSupport;
				string ExceededSupportStr = SerializationUtilities.GetString(serializationContext, ExceededSupportValue);
				if (!serializationContext.Result.Failed) // Ensure that no errors were encountered during GetString
				{
					// Determine if this property's value is different from the default value. The serializer prunes away the optional
					// attributes that have default values, unless otherwise directed
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						string.CompareOrdinal(ExceededSupportStr, "true") != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "exceededSupport", ExceededSupportStr);
					}
				}
			}
		}

		/// <summary>
		/// Calls a WriteElement method for each role in the given ModelElement that should be serialized by this
		/// ElementSerializationBehavior, then calls the Write method for any child elements that were serialized.
		/// </summary>
		/// <remarks>
		/// The idea here is to iterate through each of the roles implemented by this element. Specifically, we are
		/// iterating through the RoleInfo since its easy to iterate, but each pass through the loop derives the
		/// RelationshipInfo from RoleInfo and then uses that RelationshipInfo from now on, since the information needed
		/// is stored in the relationship.
		/// </remarks>
		/// <param name="serializationContext">Used for state information</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">Writer being used for serialization.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Calculates the qualified name of the given element from its name and the qualified name of its network.
		/// </summary>
		/// <param name="directory">Directory to look up serializer based on model type.</param>
		/// <param name="element">Element to calculate the qualified name for.</param>
		/// <returns>Qualified name of the element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Validate the parameters.
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			FBSLI2 instance = element as FBSLI2;
			// The key is used as is. A null or empty name still yields a path ending in "/", so
			// two unnamed blocks in one network produce the same qualified name.
			string key = instance.Name;
			string containerMoniker = null;
			ModelElement container = instance.Network;
			if (container != null)
			{
				// The network's own serializer computes its name, so qualification recurses up the
				// containment chain. Each level adds one "/name" segment.
				containerMoniker = directory.GetSerializer(container.GetDomainClass().Id).CalculateQualifiedName(directory, container);
			}

			// A block with no network, or whose network yields an empty name, is rooted directly.
			// Name "Limit1" gives "/Limit1".
			if (string.IsNullOrEmpty(containerMoniker))
			{
				// The format uses the current culture, but with only string arguments it has no
				// effect on the output.
				return string.Format(CultureInfo.CurrentCulture, "/{0}", key);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(containerMoniker))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", containerMoniker, key);
			}
			else
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", containerMoniker, key);
			}
		}

		/// <summary>
		/// Gets the moniker qualifier of the given element, taken from its network.
		/// </summary>
		/// <param name="directory">Directory to look up serializer based on model type.</param>
		/// <param name="element">Element to get the moniker qualifier for.</param>
		/// <returns>Moniker qualifier of the network, or an empty string if there is none.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Validate the parameters.
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			ModelElement container = (element as FBSLI2).Network;
			if (container != null)
			{
				// The qualifier is always taken from the network. The block itself adds nothing,
				// so every block in one network shares its qualifier.
				return directory.GetSerializer(container.GetDomainClass().Id).GetMonikerQualifier(directory, container);
			}
			// A block with no network has an empty qualifier rather than null.
			return string.Empty;
		}
	}

	/// <summary>
	/// Concrete serialization behavior class for the FBSLI2 element.
	/// </summary>
	public class FBSLI2Serializer : FBSLI2SerializerBase
	{
	}
}
