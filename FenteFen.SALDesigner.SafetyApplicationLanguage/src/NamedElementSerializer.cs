using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Serializes instances of NamedElement.
    /// </summary>
	public class NamedElementSerializer : DomainClassXmlSerializer
	{
		// Concrete derived classes of NamedElement, keyed by their Xml tags.
		private Dictionary<string, DomainClassInfo> derivedClasses;
		// Derived classes of NamedElement, keyed by their moniker tags.
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Constructor

		/// <summary>
		/// Default NamedElementSerializer serializer constructor.
		/// </summary>
		public NamedElementSerializer()
		{
		}

		#endregion
		#region DomainClassXmlSerializer Overrides

		/// <summary>
		/// Resets the domain class Xml serializer back to its initial startup values.
		/// When overriding: call the base implementation after resetting your own serializer state.
		/// </summary>
		public override void Reset()
		{
			// Base state is reset last, after this class's tables, as the summary requires for
			// overriding serializers.
			base.Reset();

			// Do any other NamedElementSerializer cleanup.
			derivedClasses = null;
			// Clearing both tables forces them to be rebuilt against the next domain directory on
			// first use.
			derivedClassMonikers = null;
		}

        /// <summary>
        /// Gets the provider part of a qualified XmlTag which tells the serializer to use the default.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the provider part of a qualified XmlTag which tells the serializer to use the default.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the provider part of a qualified moniker attribute name which tells the serializer
        /// to use the default.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get { return string.Empty; }
        }

        /// <summary>
        /// Reads a NamedElement.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">A NamedElement.</param>
        /// <param name="reader">XML reader.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// This serializer only dispatches to derived serializers; reading a bare NamedElement
			// is never supported.
			throw new NotSupportedException();
		}
		/// <summary>
		/// This function can be overridden by class-specific serializer. I.e. FooSerializer.
		/// Base DomainClassSerializer's version reads all properties serialized as Xml-attributes
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			NamedElement namedElement = element as NamedElement;
			// The name is read only while earlier attribute reads have not failed, so one error
			// does not cascade into further messages.
			if (!serializationContext.Result.Failed)
			{
				string attrValueOfRawName = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "name");
				if (attrValueOfRawName != null)
				{
					string readName;
					// A value that cannot be converted is reported and ignored, leaving Name at
					// its existing value instead of stopping the load.
					if (SerializationUtilities.TryGetValue<string>(serializationContext, attrValueOfRawName, out readName))
					{
						namedElement.Name = readName;
					}
					else
					{
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "name", typeof(string), attrValueOfRawName );
					}
				}
			}
		}
		/// <summary>
		/// Create an instance of a NamedElement or an instance
		/// of a child class of NamedElement.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="partition">A Partition in the Store being deserialized into.</param>
		/// <returns>A NamedElement instance.</returns>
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
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string name = reader.LocalName;
					// The table is built once on first use and reused until Reset clears it, so a
					// change to the domain directory after the first read is not seen before a
					// reset.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable( serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClassInfo = null;
					// An unknown tag leaves element null, which tells the caller this serializer
					// does not handle the node rather than failing the read.
					if (derivedClasses.TryGetValue(name, out derivedClassInfo))
					{
						if (derivedClassInfo != null)
						{
							// The as cast yields null if the registered serializer for a
							// descendant is not a NamedElementSerializer, and the next call would
							// then throw; every descendant serializer must derive from this class.
							NamedElementSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as NamedElementSerializer;
							element = serializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			return element;
		}
		/// <summary>
		/// This function cannot be called on NamedElementSerializer as it's
		/// the base serializer for all derived classes of NamedElement.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext.</param>
		/// <param name="reader">A XmlReader.</param>
		/// <param name="partition">An open Partition where the instance will be created.</param>
		/// <returns>The new instance.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			throw new NotSupportedException();
		}
		// Constructs a table of all NamedElement derived classes, keyed as their Xml tags.
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The ordinal culture comparer means tag lookup follows current-culture string
			// equality; Add throws if two concrete descendants share one XML tag, so tags must be
			// unique across the hierarchy.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// Get a list of all domain classes derived from NamedElement.
			DomainClassInfo ancestor = domainDataDirectory.GetDomainClass(NamedElement.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = ancestor.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo classInfo in allDerivedClasses)
				{
					// Abstract descendants are skipped because no instance can be created for
					// them, so their tags never resolve to a class on read.
					if (!classInfo.ImplementationClass.IsAbstract) // Only interested in concrete classes.
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
						if (serializer != null)
						{
							string xmlTag = serializer.XmlTagName;
							// Classes whose serializer returns an empty tag, as this one does, are
							// left out, so this base class itself never appears in the table.
							if (!string.IsNullOrEmpty(xmlTag))
							{
								derivedClasses.Add(xmlTag, classInfo);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns the deserialized instance of a moniker.
		/// </summary>
		/// <param name="serializationContext">A serialization context.</param>
		/// <param name="reader">An XmlReader.</param>
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship domain class or a serializable type.</param>
		/// <param name="partition">A Partition.</param>
		/// <exception cref="System.ArgumentNullException">
		/// SerializationContext, XmlReader, Source role player, Partition cannot be null.
		/// </exception>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			if (!serializationContext.Result.Failed)
			{
                if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.LocalName;
                    if (derivedClassMonikers == null)
                    {
                        ConstructDerivedClassMonikersLookupTable( serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo derivedClassInfo = null;
                    if (derivedClassMonikers.TryGetValue(name, out derivedClassInfo))
                    {
                        if (derivedClassInfo != null)
                        {
                            // The same rule applies here: a descendant's serializer must derive
                            // from NamedElementSerializer or the call below throws on null.
                            NamedElementSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as NamedElementSerializer;
                            moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                        }
                    }
                }
			}
			return moniker;
		}
		/// <summary>
		/// This function cannot be called on NamedElementSerializer as it's
		/// the base serializer for all derived classes of NamedElement.
		/// </summary>
		/// <param name="serializationContext">A SerializationContext.</param>
		/// <param name="reader">A XmlReader.</param>
		/// <param name="sourceRolePlayer">.</param>
		/// <param name="relDomainClassId">.</param>
		/// <param name="partition">A Partition.</param>
		/// <returns>The moniker.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute( serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A null or empty attribute yields a MissingMoniker message and null instead of an
			// exception, so loading can continue.
			if(string.IsNullOrEmpty(monikerString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker( serializationContext, reader, MonikerAttributeName);
				return null;
			}

			// All relationships that have NamedElement as source role player will
			// use this one to create the moniker.
			Moniker moniker = (serializationContext.Directory.GetSerializer(relDomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer).MonikerizeReference( serializationContext, sourceRolePlayer, NamedElement.DomainClassId, monikerString, partition.Store);
			// Location, line and column are copied so an unresolved moniker can later be reported
			// at its place in the file.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
			if(xmlLineInfo != null)
			{
				moniker.Line = xmlLineInfo.LineNumber;
				moniker.Column = xmlLineInfo.LinePosition;
			}
			return moniker;
		}

		// Constructs a table of all NamedElement derived classes, keyed as their moniker tags.
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract descendants are included here, since a reference
			// may point at any descendant; duplicate moniker tags still make Add throw.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			// Get a list of all domain classes derived from NamedElement.
			DomainClassInfo ancestor = domainDataDirectory.GetDomainClass(NamedElement.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = ancestor.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo classInfo in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id);
					if (serializer != null)
					{
						string xmlTag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTag))
						{
							derivedClassMonikers.Add(xmlTag, classInfo);
						}
					}
				}
			}
		}
        /// <summary>
        /// Cannot serialize a NamedElement into a moniker.
        /// </summary>
        /// <param name="serializationContext">Serialization context.</param>
        /// <param name="element">NamedElement.</param>
        /// <param name="writer">The XML writer.</param>
        /// <param name="sourceRolePlayer">The element being serialized.</param>
        /// <param name="relSerializer">Relationship serializer.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// References to a NamedElement cannot be written from here; a message is reported and
			// nothing is written.
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement( serializationContext, "NamedElement");
		}
		#endregion
		#region DomainInstanceXmlSerializer Overrides
        /// <summary>
        /// Writes a NamedElement.
        /// </summary>
        /// <param name="serializationContext">A SerializationContext.</param>
        /// <param name="element">A NamedElement.</param>
        /// <param name="writer">An XmlWriter.</param>
        /// <param name="rootElementSettings">Root element settings that get set on root elements.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Writing is likewise left to the serializers of concrete derived classes.
			throw new NotSupportedException();
		}
		/// <summary>
		/// Writes NamedElement-specific items as xml attributes.
		/// </summary>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			NamedElement namedElement = element as NamedElement;
			// Writing stops as soon as the base attributes have reported a failure, so no partial
			// name attribute is emitted after an error.
			if (!serializationContext.Result.Failed)
			{
				string nameToUse = namedElement.Name;
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "name", nameToUse);
				}
			}
		}
		/// <summary>
		/// Returns the qualified name for NamedElement instances.
		/// </summary>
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

			NamedElement namedElement = element as NamedElement;
			// The as cast makes namedElement null when element is not a NamedElement, and reading
			// Name would then throw; callers must pass NamedElement instances.
			string retVal = namedElement.Name;
			string parentQualifiedName = null;
			// The qualified name is built recursively up the embedding chain; each parent's
			// serializer decides its own part.
			ModelElement parent = DomainClassInfo.FindEmbeddingElement(namedElement);
			if (parent != null)
			{
				parentQualifiedName = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName( directory, parent);
			}
			// With no parent, or a parent whose name is empty, the result is rooted, for example a
			// name of Pump gives "/Pump".
			if (string.IsNullOrEmpty(parentQualifiedName))
			{
				return string.Format( System.Globalization.CultureInfo.CurrentCulture,
					"/{0}", retVal);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(parentQualifiedName))
			{
				return string.Format( System.Globalization.CultureInfo.CurrentCulture,
					"{0}/{1}", parentQualifiedName, retVal);
			}
			else
			{
				return string.Format( System.Globalization.CultureInfo.CurrentCulture,
					"/{0}/{1}", parentQualifiedName, retVal);
			}
		}
		/// <summary>
		/// Returns the qualifier string if the parent model element is not null;
		/// associated with this model element. Otherwise the empty string.
		/// </summary>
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

			// The qualifier comes only from the embedding chain; a top-level element gives the
			// empty string.
			ModelElement parent = DomainClassInfo.FindEmbeddingElement(element as NamedElement);
			if (parent != null)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier( directory, parent);
			}
			return string.Empty;
		}
		#endregion
    }
}
