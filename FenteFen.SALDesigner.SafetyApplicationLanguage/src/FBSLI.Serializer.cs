using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using System.Runtime.Versioning;
using System.IO;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region FBSLISerializerBase
    /// <summary>
    /// Serializer FBSLISerializerBase for domain class FBSLI.
    /// </summary>
    /// <remarks>Inherits from AnalogFunctionBlockSerializer.</remarks>
    public abstract class FBSLISerializerBase : AnalogFunctionBlockSerializer
    {
        #region Private state for runtime optimization
        /// <summary>
        /// Maps each concrete descendant's XML tag name to its domain class. It is built on first
        /// use and cleared by Reset.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Maps each descendant's moniker tag name to its domain class. It is built on first use
        /// and cleared by Reset.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;
        #endregion

        #region Constructor
        /// <summary>
        /// FBSLISerializerBase Constructor.
        /// </summary>
        protected FBSLISerializerBase()
        {
        }
        #endregion

        #region Overridden business logic
        /// <summary>
        /// Reset any partial state inside the class between Read/TryCreateInstance/CreateInstance and EndRead calls.
        /// Note: remember to call the base class.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Clearing both tables forces them to be rebuilt from the directory the next time a
            // derived tag is met, so no lookup outlives one read.
            derivedClasses = null;
            derivedClassMonikers = null;
        }
        #endregion

        #region Overriden Read methods
        #region XmlTagName
        /// <summary>
        /// The tag name used to identify instances. Guaranteed not to be null or empty.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough] get { return @"fBSLI"; }
        }
        #endregion

        #region MonikerTagName
        /// <summary>
        /// The moniker tag name used to identify moniker instances. Guaranteed not to be null or empty.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough] get { return @"fBSLIMoniker"; }
        }
        #endregion

        #region MonikerAttributeName
        /// <summary>
        /// The moniker attribute name used to identify domain properties on domain roles.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough] get { return @"name"; }
        }
        #endregion

        #region Read
        /// <summary>
        /// Adds the Read(SerializationContext, ModelElement, XmlReader) body.
        /// </summary>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            #region PreConditions
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (reader == null)
                throw new ArgumentNullException("reader");
            #endregion

            // Read Properties
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);

            // Read nested elements.
            if (serializationContext.Result.Failed != true && !reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);

                // Extensions
                SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// Each pass either consumes known children through ReadElements or skips one
				// unknown element. The reader therefore always advances and the loop ends at the
				// parent's end tag, at EOF, or on failure.
				while ((serializationContext.Result.Failed != true) && (reader.EOF != true) && (reader.NodeType == XmlNodeType.Element))
				{
					ReadElements(serializationContext, element, reader);

            		// If the reader is still on an element after ReadElements, no reader claimed
            		// it. Skipping it here lets the loop move on instead of offering the same node
            		// again.
            		if ((serializationContext.Result.Failed != true) && (reader.EOF != true) && (reader.NodeType == XmlNodeType.Element))
            		{
						// Log warning and just skip unrecognized nested elements.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Skips the whole unknown subtree, including its children, so one stray
						// element does not abort the load. Only a warning is logged.
						SerializationUtilities.Skip(reader);
            		}
				}
            }

            // Scan to the end of the current xml element - skip any additional white-space, e.g. empty lines not handled by above (or unrecognized xml element content).
            SerializationUtilities.Skip(reader);
        }
        #endregion

        #region ReadElements

        /// <summary>
        /// Adds the ReadElements(SerializationContext, ModelElement, XmlReader) body.
        /// </summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);
        }
        #endregion

        #region TryCreateInstance

        /// <summary>
        /// Adds the TryCreateInstance(SerializationContext, ModelElement, XmlReader, Type) body.
        /// </summary>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            #region PreConditions
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (partition == null)
                throw new ArgumentNullException("partition");
            #endregion

            ModelElement element = null;

            if (serializationContext.Result.Failed != true && reader.EOF != true && reader.NodeType == XmlNodeType.Element)
            {
                string xmlElementTagName = reader.LocalName;

                // An exact tag match creates this class directly. Any other tag is looked up among
                // the descendants, so a derived block is created by its own serializer.
                if (string.Compare(xmlElementTagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // Check if a derived element.
                    // Construct the derivedClasses lookup table on first demand.
                    if (this.derivedClasses == null)
                    {
                        // The table is built once per serializer between Reset calls. Later
                        // unknown tags reuse it, so the domain directory is not walked again.
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedDomainClass = null;
                    // A tag that matches neither this class nor any descendant leaves element
                    // null. The caller can then offer the node to another serializer.
                    if (this.derivedClasses.TryGetValue(xmlElementTagName, out derivedDomainClass) && derivedDomainClass != null)
                    {
						FBSLISerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as FBSLISerializerBase;
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }

            // The result is null when the context has already failed, the reader is not on an
            // element, the tag is unknown, or the Id was invalid.
            return element;
        }
        #endregion

        #region CreateInstance

        /// <summary>
        /// Adds the CreateInstance(SerializationContext, ModelElement, XmlReader, Type) body.
        /// </summary>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // Get the Id.
            string idString = reader.GetAttribute("Id");
            #region Exception handling.
            try
            {
                Guid id;
                // A missing or empty Id is not fatal. A fresh Guid is made and an error is logged,
                // so the block still loads, but under a new identity.
                if (string.IsNullOrEmpty(idString))
                {
                    id = Guid.NewGuid();
                    // Log error.
                    ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
                }
                else
                {
                    // A malformed Id throws FormatException, which is caught below. An invalid
                    // property value is then logged and null is returned, so the block is dropped.
                    id = new Guid(idString);
                }
                return new FBSLI(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
            }
            catch (ArgumentNullException)
            {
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
            #endregion

            // This is reached only when the Id could not be parsed. No element is created in the
            // partition.
            return null;
        }
        #endregion

        #region ConstructDerivedClassesLookupTable
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Tag names are compared with the current culture, the same way TryCreateInstance
            // compares them.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBSLIBase.DomainClassId).AllDescendants;
            if (derivedDomainClasses != null)
            {
                foreach (DomainClassInfo domainClass in derivedDomainClasses)
                {
                    // Abstract descendants cannot be instantiated, so their tags are left out of
                    // the instance table. The moniker table below keeps them, because a reference
                    // names an element without creating one.
                    if (!domainClass.ImplementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(domainClass.Id);
                        if (derivedClassSerializer != null)
                        {
                            string derivedXmlTagName = derivedClassSerializer.XmlTagName;
                            if (!string.IsNullOrEmpty(derivedXmlTagName))
                            {
                                // Dictionary.Add throws ArgumentException if two descendants share
                                // a tag name. Tag names must therefore be unique across the
                                // hierarchy.
                                this.derivedClasses.Add(derivedXmlTagName, domainClass);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Overridden Moniker Read methods
        #region TryCreateMonikerInstance
        /// <summary>
        /// Adds the TryCreateMonikerInstance(SerializationContext, ModelElement, XmlReader, Type) body.
        /// </summary>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            #region PreConditions
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");
            if (partition == null)
                throw new ArgumentNullException("partition");
            #endregion

            Moniker moniker = null;

            if (serializationContext.Result.Failed != true && reader.EOF != true && reader.NodeType == XmlNodeType.Element)
            {
                string xmlElementTagName = reader.LocalName;

                // The moniker tag differs from the element tag, for example "fBSLIMoniker" against
                // "fBSLI". A reference and a definition are therefore never confused.
                if (string.Compare(xmlElementTagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // Check if a derived element.
                    // Construct the derivedClasses lookup table on first demand.
                    if (this.derivedClassMonikers == null)
                    {
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo derivedDomainClass = null;
                    // An unknown moniker tag leaves moniker null, and nothing is logged here.
                    if (this.derivedClassMonikers.TryGetValue(xmlElementTagName, out derivedDomainClass) && derivedDomainClass != null)
                    {
						FBSLISerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as FBSLISerializerBase;
                		moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }

            return moniker;
        }
        #endregion

        #region CreateMonikerInstance

        /// <summary>
        /// Adds the CreateMonikerInstance(SerializationContext, ModelElement, XmlReader, Type) body.
        /// </summary>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // Get the moniker attribute.
            string monikerAttribute = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
            // A reference without its "name" attribute cannot be resolved. An error is logged and
            // no moniker is created.
            if (string.IsNullOrEmpty(monikerAttribute))
            {
                // Log error.
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }

            DomainRelationshipXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
            // Create a new named moniker
            Moniker moniker = relationshipSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBSLIBase.DomainClassId, monikerAttribute, partition.Store);
            // Location, line and column are recorded so that a reference that later fails to
            // resolve can be reported at its place in the file.
            moniker.Location = serializationContext.Location;

            // Let us also ask the reader if it would like to pass us the line info (in the case of XmlTextReader it does).
            // In the case of other readers (e.g. XmlNodeReader) this is still null after the cast so we just ignore it.
            IXmlLineInfo lineInfo = reader as IXmlLineInfo;
            // Only readers that implement IXmlLineInfo supply positions. With other readers, Line
            // and Column keep whatever value MonikerizeReference gave them.
            if (lineInfo != null)
            {
                moniker.Line = lineInfo.LineNumber;
                moniker.Column = lineInfo.LinePosition;
            }

            // Return the moniker we have found/created
            return moniker;
        }
        #endregion
        #endregion

        #region ConstructDerivedClassMonikersLookupTable
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // The moniker table covers abstract descendants as well, unlike the instance table.
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

            ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBSLIBase.DomainClassId).AllDescendants;
            if (derivedDomainClasses != null)
            {
                foreach (DomainClassInfo domainClass in derivedDomainClasses)
                {
                    DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(domainClass.Id);
                    if (derivedClassSerializer != null)
                    {
                        string derivedMonikerTagName = derivedClassSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(derivedMonikerTagName))
                        {
                            // Duplicate moniker tag names among descendants make Add throw, as in
                            // the instance table.
                            this.derivedClassMonikers.Add(derivedMonikerTagName, domainClass);
                        }
                    }
                }
            }
        }
        #endregion
        #region Overriden Write methods
        #region WriteMoniker
        /// <summary>
        /// Adds the WriteMoniker(SerializationContext, ModelElement, XmlWriter, ModelElement) body.
        /// </summary>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            #region PreConditions
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (writer == null)
                throw new ArgumentNullException("writer");
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");
            if (relSerializer == null)
                throw new ArgumentNullException("relSerializer");
            #endregion

            // Get the moniker from the model element.
            string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

            // Write out the moniker.
            writer.WriteStartElement(this.MonikerTagName);
            // The reference is written as a single "name" attribute, the same one
            // CreateMonikerInstance reads back.
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, monikerValue);
            writer.WriteEndElement();
        }
        #endregion

        #region Write
        /// <summary>
        /// Adds the Write(SerializationContext, ModelElement, XmlWriter, RootElementCommonArgs) body.
        /// </summary>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            #region PreConditions
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (writer == null)
                throw new ArgumentNullException("writer");
            #endregion

            // Write Xml start element and namespace declaration.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                // The namespace is declared only when this block is written as a root with a
                // target namespace. Nested blocks inherit their parent's namespace.
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
                SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(this.XmlTagName);
            }

            // Write ModelElement model element version.
            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }

            // Write id attribute.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

            // Write Properties.
            base.WritePropertiesAsAttributes(serializationContext, element, writer);

            // Write extensions
            if (rootElementSettings != null && serializationContext.Result.Failed != true)
            {
                // Extensions are written only at root level, when rootElementSettings is given.
                // Read, by contrast, reads them for every element.
                SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
            }

            // Write Links out (like properties), but wrapped in tags bearing the elements monikerTagName. 
			// Note that the order of links cannot be guaranteed - the Xsd allows any order for (all)-style DSLs and
            // when mixing links and child elements.
			// (This representation is used since the id for links are
            // not significant, should not be persisted, and otherwise would have to
            // be regenerated everytime the model were loaded or imported).
            if (serializationContext.Result.Failed != true)
            {
                // Children and links are skipped once the context has failed, but the end tag
                // below is still written so the XML stays well formed.
                this.WriteElements(serializationContext, element, writer);
            }

            writer.WriteEndElement();
        }
        #endregion

        #region WriteElements
        /// <summary>
        /// Adds the WriteElements(SerializationContext, ModelElement, XmlWriter) body.
        /// </summary>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
        }
        #endregion
        #endregion

        #region Overriden Helper Methods
        #region CalculateQualifiedName
        /// <summary>
        /// Implements CalculateQualifiedName(DomainXmlSerializerDirectory, ModelElement) body.
        /// </summary>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            #region PreConditions
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");
            #endregion

            // The element is expected to be an FBSLI. The qualified name is built from its Name
            // and its containing Network.
            FBSLI fBSLI = element as FBSLI;
            string name = fBSLI.Name;
            string qualifier = null;
            
			// Get qualifier from container element.
			ModelElement container = fBSLI.Network;
            if (container != null)
            {
                // The container's serializer computes the network's own qualified name, so the
                // path is built recursively up the containment chain.
                qualifier = directory.GetSerializer(container.GetDomainClass().Id).CalculateQualifiedName(directory, container);
            }

			if (String.IsNullOrEmpty(qualifier))
			{
				// With no network or an empty qualifier, the name is rooted alone. For example, a
				// block named "B1" gives "/B1".
				return String.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(qualifier))
			{
				// A qualifier that the resolver already treats as fully qualified is used
				// unchanged as the prefix. For example, a qualifier Q gives "Q/B1".
				return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, name);
			}
			else
			{
				// A qualifier that is not fully qualified is rooted first. For example, a
				// qualifier Q gives "/Q/B1".
				return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifier, name);
			}
        }
        #endregion

        #region GetMonikerQualifier
        /// <summary>
        /// Implements GetMonikerQualifier(DomainXmlSerializerDirectory, ModelElement) body.
        /// </summary>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            #region PreConditions
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");
            #endregion

			// Get qualifier from container element.
			ModelElement container = (element as FBSLI).Network;
            if (container != null)
            {
                return directory.GetSerializer(container.GetDomainClass().Id).GetMonikerQualifier(directory, container);
            }

            // A block outside any network has an empty qualifier.
            return String.Empty;
        }
        #endregion
        #endregion
    }
    #endregion

    #region FBSLISerializer
    /// <summary>
    /// Serializer FBSLISerializer for domain class FBSLI.
    /// </summary>
    /// <remarks>Inherits from FBSLISerializerBase.</remarks>
    public class FBSLISerializer : FBSLISerializerBase
    {
        #region Constructor
        /// <summary>
        /// FBSLISerializer Constructor.
        /// </summary>
        public FBSLISerializer()
        {
        }
        #endregion
    }
    #endregion
}
