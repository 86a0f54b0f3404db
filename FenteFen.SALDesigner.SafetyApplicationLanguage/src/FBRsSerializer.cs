/*
 * Reads and writes FBRs model elements as XML in a Microsoft.VisualStudio.Modeling store, and
 * handles the monikers used to refer to them. On reading, TryCreateInstance picks a serializer by
 * the element's tag, CreateInstance builds the element from its Id, and Read fills it from
 * attributes, then extension data, then child elements. Two tag lookup tables for descendant
 * classes are built lazily and cleared by Reset. References are written as a moniker element
 * holding a name attribute. On reading, that name is turned into a Moniker through the
 * relationship's serializer, whose qualified names come from recursing up the containing Network.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public abstract class FBRsSerializerBase : FunctionBlockSerializer
    {
        /// <summary>
        /// Maps XML tag names of non-abstract descendants of FBRs to their domain class info. It
        /// stays null until TryCreateInstance first meets a tag other than this serializer's own,
        /// and Reset sets it back to null.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses = null;
        /// <summary>
        /// Maps moniker tag names of descendants to their domain class info. Unlike derivedClasses,
        /// it also includes abstract descendants; it is built lazily by TryCreateMonikerInstance.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;
		
        protected FBRsSerializerBase()	{
        }
		
        /// <summary>
        /// Drops both cached tables so the next lookup rebuilds them from the serializer directory
        /// then in use, rather than keeping tags gathered earlier.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
        }

        /// <summary>
        /// Used both to recognise this class in TryCreateInstance and as the element name written
        /// by Write. A derived serializer with its own tag is found through derivedClasses instead.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get { return "fBRs"; }
        }

        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get { return "fBRsMoniker"; }
        }

        /// <summary>
        /// Names the attribute on the moniker element that carries the reference string;
        /// CreateMonikerInstance reads it and WriteMoniker writes it.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get { return "name"; }
        }
        /// <summary>
        /// Expects the reader on this element's start tag. Attributes are read first; child content
        /// is read only if nothing has failed and the element is not self-closing. Any element
        /// still current after ReadElements is reported as unexpected and skipped, so one unknown
        /// child does not stop the remaining ones from being read.
        /// </summary>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            if (serializationContext == null) {
                throw new ArgumentNullException("serializationContext");
            }
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // A self-closing element has no children and no end tag, so moving to a first child
            // would step outside it.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement) {
                SerializationUtilities.SkipToFirstChild(reader);
                SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
                    this.ReadElements(serializationContext, element, reader);
                    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
                        ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            // Runs even after a failure, leaving the reader past this element so the caller
            // continues at the next sibling.
            SerializationUtilities.Skip(reader);
        }
        /// <summary>
        /// Reads the base attributes, then numberOfInputs. If the attribute is absent, the property
        /// keeps its current value. A value that is not a valid short, such as "abc", is reported
        /// as ignored, and reading carries on without changing the property.
        /// </summary>
        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);

            // element is expected to either be FBRs, or an element which derives from FBRs.
            FBRs fbRs = element as FBRs;

            // Skips this attribute once the base attribute reading has already failed.
            if (!serializationContext.Result.Failed) {
                string attributeString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");
                if (attributeString != null) {
                    short num_fbrs_inputs;
                    if (SerializationUtilities.TryGetValue<short>(serializationContext, attributeString, out num_fbrs_inputs))
                    {
                        fbRs.NumberOfInputs = num_fbrs_inputs;
                    }
                    else {
                        ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "numberOfInputs", typeof(short), attributeString);
                    }
                }
            }
        }
        /// <summary>
        /// Adds nothing beyond the base class's child elements. Anything the base leaves unread is
        /// treated as unexpected by the loop in Read.
        /// </summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
        }
        /// <summary>
        /// Returns null when the context has failed, when the reader is not on an element, or when
        /// the tag matches neither this class nor any known descendant. For the tag "fBRs" it
        /// builds an FBRs directly. For a descendant's tag, it hands the work to that descendant's
        /// serializer, so the subclass element is created.
        /// </summary>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            if (serializationContext == null) {
                throw new ArgumentNullException("serializationContext");
            }
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }
            if (partition == null) {
                throw new ArgumentNullException("partition");
            }
            ModelElement element = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
                string localName = reader.LocalName;
                // check for element of requested type
                if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0) {
                    element = this.CreateInstance(serializationContext, reader, partition);
                }
                else {
                    // find the derived type with a matching XmlTagName
                    if (this.derivedClasses == null) {
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo domainClassInfo = null;
                    // A tag with no entry, or an entry holding null, leaves element null.
                    if (this.derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null) {
                        // Calls the descendant's own serializer, so that serializer's
                        // CreateInstance override builds the matching subclass.
                        element = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBRsSerializerBase).CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return element;
        }
        /// <summary>
        /// Takes the element Id from the "Id" attribute. If it is missing or empty, a new Guid is
        /// generated and a MissingId message is logged, but the element is still created. A
        /// malformed value such as "xyz" makes the Guid constructor throw FormatException, which is
        /// reported as an invalid Id and yields null. This method always creates a plain FBRs, so a
        /// subclass needs its own override to create its own type.
        /// </summary>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            string idAttribute = reader.GetAttribute("Id");
            try {
                Guid id;
                if (string.IsNullOrEmpty(idAttribute)) {
                    id = Guid.NewGuid();
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
                }
                else {
                    // Parses the "D" form that Write produces, among the other formats that the
                    // Guid constructor accepts.
                    id = new Guid(idAttribute);
                }
                return new FBRs(partition,
                    new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));

            } catch (ArgumentNullException) {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
            } catch (FormatException) {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
            } catch (OverflowException) {
                ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idAttribute);
            }
            return null;
        }
        /// <summary>
        /// Only non-abstract descendants are entered, because only they can be instantiated.
        /// Descendants with no serializer or an empty tag are left out. If two descendants share a
        /// tag, Dictionary.Add throws ArgumentException.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Construct the list of derived objects
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> domainClasses = domainDataDirectory.GetDomainClass(FBRs.DomainClassId).AllDescendants;
            if (domainClasses != null) {
                foreach (DomainClassInfo domainClassInfo in domainClasses) {
                    if (!domainClassInfo.ImplementationClass.IsAbstract) {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
                        if (serializer != null) {
                            string tag = serializer.XmlTagName;
                            if (!string.IsNullOrEmpty(tag)) {
                                this.derivedClasses.Add(tag, domainClassInfo);
                            }
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Mirrors TryCreateInstance for references: the tag "fBRsMoniker" is handled here, and a
		/// descendant's moniker tag is delegated to that descendant's serializer. It returns null
		/// when nothing matches.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			if (serializationContext == null) {
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null) {
				throw new ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null) {
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null) {
				throw new ArgumentNullException("partition");
			}
			
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
				string localName = reader.LocalName;
				// check for element of requested type
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0) {
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else {
					// find the derived type with a matching XmlTagName
					if (this.derivedClassMonikers == null) {
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null) {
						moniker = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBRsSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		/// <summary>
		/// Reads the reference string from the name attribute. If it is missing or empty, a
		/// MissingMoniker message is logged and null is returned.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerValue)) {
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			// Asks the serializer of the relationship identified by relDomainClassId to turn the
			// string into a Moniker aimed at the FBRs domain class in this store.
			DomainRelationshipXmlSerializer relSerializer = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer);
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBRs.DomainClassId, monikerValue, partition.Store);
			// Records the file location, and the line and column where the reader supports
			// IXmlLineInfo, so messages about this reference can point into the source file.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null) {
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

        /// <summary>
        /// Unlike ConstructDerivedClassesLookupTable, this includes abstract descendants, since a
        /// reference only names an element and does not create one. Duplicate moniker tags make Add
        /// throw.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Construct the list of derived object monikers
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            ReadOnlyCollection<DomainClassInfo> domainClasses = domainDataDirectory.GetDomainClass(FBRs.DomainClassId).AllDescendants;
            if (domainClasses != null) {
                foreach (DomainClassInfo domainClassInfo in domainClasses) {
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
                    if (serializer != null) {
                        string tag = serializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(tag)) {
                            this.derivedClassMonikers.Add(tag, domainClassInfo);
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Lets the relationship serializer produce the reference string, then writes it as a
		/// self-closing element, e.g. &lt;fBRsMoniker name="..."/&gt;.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
			if (serializationContext == null) {
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null) {
				throw new ArgumentNullException("element");
			}
			if (writer == null) {
				throw new ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null) {
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null) {
				throw new ArgumentNullException("relSerializer");
			}
			
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}
        /// <summary>
        /// The start tag carries the schema target namespace and the domain model namespace
        /// declarations only when root settings supply a namespace. dslVersion is written only when
        /// root settings give a version. Extensions are written only for a root element, and child
        /// elements only when nothing has failed. The end tag is written in every case, so the XML
        /// stays balanced after a failure.
        /// </summary>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            if (serializationContext == null) {
                throw new ArgumentNullException("serializationContext");
            }
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (writer == null) {
                throw new ArgumentNullException("writer");
            }
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace)) {
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else {
                writer.WriteStartElement(this.XmlTagName);
            }
            if (rootElementSettings != null && rootElementSettings.Version != null) {
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4)); // 4=>"Major.Minor.Build.Revision"
            }
            // "D" is the 32-digit hyphenated Guid form, which CreateInstance parses back.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
            this.WritePropertiesAsAttributes(serializationContext, element, writer);
            if (rootElementSettings != null && !serializationContext.Result.Failed) {
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }
            if (!serializationContext.Result.Failed) {
                this.WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// Writes numberOfInputs after the base attributes. The value "2" is treated as a default
        /// and is left out unless the context asks for defaults to be written: for example, 2
        /// writes nothing, while 3 writes numberOfInputs="3".
        /// </summary>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            // element is expected to either be FBRs, or an element which derives from FBRs.
            FBRs fbRs = element as FBRs;
            if (!serializationContext.Result.Failed)
            {
                short val = fbRs.NumberOfInputs;

                // If converting the short to a string fails, the context is marked failed and the
                // attribute is not written.
                string attributeString = SerializationUtilities.GetString<short>(serializationContext, val);
                if (!serializationContext.Result.Failed) {
                        if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(attributeString, "2") != 0)
                    {
                        SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", attributeString);
                    }
                }
            }
        }
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
        }
		/// <summary>
		/// Builds the path from the element's Name and its container's qualified name. With no
		/// Network, or when the container's name is empty, the result is "/rs1" for Name "rs1".
		/// When SimpleMonikerResolver considers the parent name fully qualified, the result is the
		/// parent name plus "/rs1". Otherwise a leading slash is added, so a parent "net" gives
		/// "/net/rs1".
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
			if (directory == null) {
				throw new ArgumentNullException("directory");
			}
			if (element == null) {
				throw new ArgumentNullException("element");
			}
			
            FBRs instance = element as FBRs;
			string qualifiedName = instance.Name;

			// compute the qualified name for the container, recursing if necessary
			string parentQualifiedName = null;
			ModelElement containerElement = instance.Network;
			if (containerElement != null) {
				// Recurses through the container's own serializer, so each level up the chain adds
				// its part of the path.
				parentQualifiedName = directory.GetSerializer(containerElement.GetDomainClass().Id).CalculateQualifiedName(directory, containerElement);
			}

			if (string.IsNullOrEmpty(parentQualifiedName)) {
			    return string.Format(CultureInfo.CurrentCulture, "/{0}", qualifiedName);
			}
			else if(SimpleMonikerResolver.IsFullyQualified(parentQualifiedName)) {
			    return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parentQualifiedName, qualifiedName);
			}

			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifiedName, qualifiedName);
		}
		/// <summary>
		/// The qualifier comes entirely from the container chain, found by recursing through each
		/// container's serializer. An element with no Network gets the empty string.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
			if (directory == null) {
				throw new ArgumentNullException("directory");
			}
			if (element == null) {
				throw new ArgumentNullException("element");
			}
			
			ModelElement containerElement = (element as FBRs).Network;
			if (containerElement != null)
				return directory.GetSerializer(containerElement.GetDomainClass().Id).GetMonikerQualifier(directory, containerElement);
				
			return string.Empty;
		}
    }

	/// <summary>
	/// Concrete serializer for FBRs that adds nothing to FBRsSerializerBase.
	/// </summary>
	public class FBRsSerializer : FBRsSerializerBase {
		public FBRsSerializer() {
		}
	}
}
