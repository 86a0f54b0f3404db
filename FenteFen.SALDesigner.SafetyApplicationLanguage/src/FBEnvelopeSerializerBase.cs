/*
 * Reads and writes FBEnvelope model elements as XML in a Visual Studio Modeling store, and reads
 * and writes the monikers that refer to them from relationships. Read takes the attributes first,
 * then the extensions, then the child elements, and finally steps past the element.
 * TryCreateInstance and TryCreateMonikerInstance dispatch on the current tag: their own tag is
 * handled here, and any other tag is looked up in tables of FBEnvelopeBase descendants. Those
 * tables are built lazily on the first unknown tag and cleared by Reset. Write emits the tag, Id,
 * properties, extensions and children. CalculateQualifiedName and GetMonikerQualifier derive an
 * element's path from its Network.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer Base For FBEnvelope
	/// </summary>
	public abstract class FBEnvelopeSerializerBase : AnalogFunctionBlockSerializer
	{
        /// <summary>
        /// Construct dictionary of subclasses; key = xml tag; value = DomainClassInfo
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;

        /// <summary>
        /// Construct dictionary of moniker subclasses; key = moniker xml tag; value = DomainClassInfo
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Protected constructor for derived serializers
		/// </summary>
        protected FBEnvelopeSerializerBase()
		{
		}

		/// <summary>
		/// Reset
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0#")]
		public override void Reset()
		{
			// The base state is reset first; the two lookup tables are then dropped so the next
			// unknown tag rebuilds them from the directory current at that time.
			base.Reset();
            // A null table is the signal that TryCreateInstance checks before calling
            // ConstructDerivedClassesLookupTable, so it must be cleared rather than emptied.
            this.derivedClasses = null;
            this.derivedClassMonikers = null;
		}

		/// <summary>
		/// Xml tag
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Write emits this tag, and TryCreateInstance compares the reader's local name
				// against it; a descendant's serializer with a different tag is reached through
				// derivedClasses instead.
				return "fBEnvelope";
			}
		}

		/// <summary>
		/// Xml tag read for monikers
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				// WriteMoniker emits this tag for a reference, and TryCreateMonikerInstance
				// matches it when reading one back.
				return "fBEnvelopeMoniker";
			}
		}

		/// <summary>
		/// Attribute that carries the reference key inside a moniker element; CreateMonikerInstance
		/// reads it and WriteMoniker writes it, so both sides use the same name.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
                return "name";
			}
		}

		/// <summary>
		/// Read
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="1#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="2#")]
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{			
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
		
			// Attributes are read while the reader still sits on the start tag, before any
			// movement into children.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
	
			// A self-closing element has no children to read, and a failure already recorded in
			// the context stops all further reading.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// The reader moves to the first child so that extensions, which are read before
				// the loop, come ahead of the regular child elements.
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);										
				// Each pass lets ReadElements consume the children it recognises; the loop ends at
				// the first non-element node, such as this element's end tag.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
		
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// The reader is still on an element that ReadElements left unconsumed, so
						// it is reported and skipped; without the skip the loop would revisit the
						// same node forever.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			
			// Moves past this element's end tag (or past the self-closing element), leaving the
			// caller's reader on the next sibling.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Read Elements
		/// </summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Only delegates to the base class; children specific to FBEnvelope would be read
			// here.
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Checks whether this serializer applies to the xml tag passed in; if yes, attempts to create serializer and passes creation call to it
		/// Careful related class serializers do not have same xml tags
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="1#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="2#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="3#")]
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			if (partition == null) { throw new ArgumentNullException("partition"); }

			ModelElement modelElement = null;
			// Returns null without touching the reader when the context has failed, at end of
			// input, or when the current node is not an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;

				// An exact culture-aware comparison, so a tag that differs only in case does not
				// match.
				if (String.Compare(xmlTagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// The expected xml tag
					modelElement = this.CreateInstance(serializationContext, reader, partition);
				}
                else 
                {
                    // Otherwise the possibility of an unexpected xml tag
                    // check dictionary subclasses 
					if (this.derivedClasses == null)
					{
                        // The table is built on the first tag that differs from this one and is
                        // reused until Reset clears it.
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
                    DomainClassInfo jumpTarget = null;
					// An unknown tag gives null, which lets the caller try other serializers for
					// the same element.
					if (this.derivedClasses.TryGetValue(xmlTagName, out jumpTarget) && (jumpTarget != null))
                    {
                        // Found a match in the dictionary -> call CreateInstance from correct serializer for the real xml tag
						modelElement = ((serializationContext.Directory.GetSerializer(jumpTarget.Id)) as FBEnvelopeSerializerBase).CreateInstance(serializationContext, reader, partition);
                    }
				}
			}
			return modelElement;
		}

		/// <summary>
		/// Creates element
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="1#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="2#")]
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The Id attribute becomes the element's identity; it may be absent.
			string idString = reader.GetAttribute("Id");

			try
			{
				// A missing or empty Id gets a new Guid; a malformed value such as "xyz" makes the
				// Guid constructor throw FormatException, which is caught below.
				Guid id = string.IsNullOrEmpty(idString) ? Guid.NewGuid() : new Guid(idString);

				if (string.IsNullOrEmpty(idString))
				{
					// A generated Id is reported so the user knows the element's identity was not
					// taken from the file.
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}

				// The Id is assigned at construction, so the new element keeps the identity read
				// from the file.
				return new FBEnvelope(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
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

            // Reached only after one of the catch blocks has reported an invalid Id; the element
            // is then not created.
            return null;
		}

        /// <summary>
        /// Construct lookup table of subclasses, so the code can quickly call CreateInstance in the correct derived class serializer
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // all derived (of this serializer) class infos, only if a matching serializer is found
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            // AllDescendants covers every level below FBEnvelopeBase, not only direct subclasses.
            ReadOnlyCollection<DomainClassInfo> derivedClassesOfThisSerializer = domainDataDirectory.GetDomainClass(FBEnvelopeBase.DomainClassId).AllDescendants;
			if (derivedClassesOfThisSerializer != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassesOfThisSerializer)
				{
                    // Only add non-abstract derived classes to the map, since we cannot create an instance
                    // of an abstract class even if we find it in the dictionary.
                    if (!derivedClassInfo.ImplementationClass.IsAbstract)
                    {
						// Descendants without a DomainClassXmlSerializer or with an empty tag are
						// left out and can never be reached by tag.
						DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DomainClassXmlSerializer;
						if (derivedClassSerializer != null)
						{
							string xmlTag = derivedClassSerializer.XmlTagName;
							if (!(string.IsNullOrEmpty(xmlTag)))
                            {
                                // Dictionary.Add throws ArgumentException if two descendants
                                // report the same tag.
                                this.derivedClasses.Add(xmlTag, derivedClassInfo);
                            }
                        }
                    }
				}
            }
        }

		/// <summary>
		/// Try Create Moniker Instance
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="1#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="2#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="3#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="4#")]
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			if (sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if (partition == null) { throw new ArgumentNullException("partition"); }

			Moniker monikerInstance = null;
			// Same guard as TryCreateInstance: when it fails, null is returned and the reader
			// stays where it is.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;

				// The tag is compared against the moniker tag, not the element tag, because this
				// reads a reference rather than an element.
				if (String.Compare(xmlTagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					monikerInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
                else 
                {
                    // check dictionary subclasses 
					if (this.derivedClassMonikers == null)
					{
                        // Built once on the first unknown moniker tag and reused until Reset.
                        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
                    DomainClassInfo jumpTarget = null;
					// An unknown moniker tag gives null so the caller can try another serializer.
					if (this.derivedClassMonikers.TryGetValue(xmlTagName, out jumpTarget) && (jumpTarget != null))
                    {
                        // Found a match in the dictionary -> call CreateMonikerInstance from correct serializer for the real xml tag
						monikerInstance = ((serializationContext.Directory.GetSerializer(jumpTarget.Id)) as FBEnvelopeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
			}
			return monikerInstance;
		}

		/// <summary>
		/// Create Moniker Instance
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="1#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="2#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="4#")]
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
            // Reads the key from the "name" attribute; a missing or empty value is reported and
            // produces no moniker.
            string moniker = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
            if (String.IsNullOrEmpty(moniker))
			{
                ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
            }
			// The relationship's serializer turns the key into an unresolved moniker aimed at
			// FBEnvelopeBase, and the target element is looked up later.
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker monikerInstance = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FBEnvelopeBase.DomainClassId, moniker, partition.Store);

			// The location, line and column are stored so that a later failure to resolve the
			// moniker can point into the file.
			monikerInstance.Location = serializationContext.Location;
			// Report line and column
			IXmlLineInfo iXmlLine = reader as IXmlLineInfo;
			// Line and column are set only when the reader implements IXmlLineInfo.
			if (iXmlLine != null)
			{
			    monikerInstance.Line = iXmlLine.LineNumber;
			    monikerInstance.Column = iXmlLine.LinePosition;
			}
			return monikerInstance;
		}

        /// <summary>
        /// Construct lookup table of moniker subclasses, so the code can quickly call CreateMonikerInstance in the correct derived class serializer
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // all derived (of this serializer) class infos, only if a matching serializer is found
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            // Unlike ConstructDerivedClassesLookupTable, abstract descendants are not filtered out
            // here; only the presence of a serializer and a non-empty moniker tag decide entry.
            ReadOnlyCollection<DomainClassInfo> derivedClassesOfThisSerializer = domainDataDirectory.GetDomainClass(FBEnvelopeBase.DomainClassId).AllDescendants;
			if (derivedClassesOfThisSerializer != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassesOfThisSerializer)
				{
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as DomainClassXmlSerializer;
					if (derivedClassSerializer != null)
					{
						string monikerXmlTag = derivedClassSerializer.MonikerTagName;
						if (!(string.IsNullOrEmpty(monikerXmlTag)))
						{
							// As with the element table, a moniker tag shared by two descendants
							// makes Add throw.
							this.derivedClassMonikers.Add(monikerXmlTag, derivedClassInfo);
						}
                    }
                }
            }
        }

		#region IDomainXmlSerializer Members

		/// <summary>
		/// WriteMoniker
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="1#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="2#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="3#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="4#")]
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (writer == null) { throw new ArgumentNullException("writer"); }
			if (sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if (relSerializer == null) { throw new ArgumentNullException("relSerializer"); }

			// The relationship serializer computes the key for element as seen from
			// sourceRolePlayer; it is written as the single "name" attribute, matching what
			// CreateMonikerInstance reads.
			string moniker = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
            SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, moniker);
			writer.WriteEndElement();
		}
		
		#endregion

		#region IDomainXmlSerializer Members

		/// <summary>
		/// Write Element
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="1#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="2#")]
		[SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (writer == null) { throw new ArgumentNullException("writer"); }

			// A non-empty schema namespace puts the element in that namespace and declares the
			// domain model namespaces on it; otherwise the tag is written without a namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) writes all four components, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			
			// The "D" format gives 32 hex digits with hyphens, which the Guid constructor in
			// CreateInstance parses back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			
			// Properties become attributes here, which mirrors ReadPropertiesFromAttributes in
			// Read.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Extensions are written only when rootElementSettings is supplied and nothing has
			// failed so far.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
	
			// Children are skipped after a failure, but the end element is still written so the
			// output stays balanced.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
	
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write element
		/// </summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// Only delegates to the base class; children specific to FBEnvelope would be written
			// here.
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Calculate qualified name for elements
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="1#")]
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) { throw new ArgumentNullException("directory"); }
			if (element == null) { throw new ArgumentNullException("element"); }

			FBEnvelope fbE = element as FBEnvelope;
			string name = fbE.Name;

			string monikerQualifer = null;
			// Delegate
			ModelElement network = fbE.Network;
			if (network != null)
			{
				// The Network's own serializer supplies the prefix, so the path grows one level
				// for each enclosing container.
				monikerQualifer = directory.GetSerializer(network.GetDomainClass().Id).CalculateQualifiedName(directory, network);
			}
			// With name E1 and no Network, or an empty qualifier, the result is "/E1".
			if (string.IsNullOrEmpty(monikerQualifer))
			{
				return String.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			else
			{
                // With qualifier Q and name E1: if SimpleMonikerResolver accepts Q as fully
                // qualified, the result is "Q/E1"; otherwise a slash is put in front, giving
                // "/Q/E1".
                if (SimpleMonikerResolver.IsFullyQualified(monikerQualifer))
				{
					return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", monikerQualifer, name);
				}
				else
				{
					return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", monikerQualifer, name);
				}
			}
		}
		#endregion

		#region IDomainXmlSerializer Members

		/// <summary>
		/// Get Moniker Qualifier of Element
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="0#")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId="1#")]
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) { throw new ArgumentNullException("directory"); }
			if (element == null) { throw new ArgumentNullException("element"); }

			FBEnvelope fbE = element as FBEnvelope;

			// Delegate
			ModelElement network = fbE.Network;
			if (network != null)
			{
				// The qualifier is the Network's own qualifier; an element without a Network gets
				// an empty string.
				return directory.GetSerializer(network.GetDomainClass().Id).GetMonikerQualifier(directory, network);
			}
			return string.Empty;
		}
		#endregion
    }
}
