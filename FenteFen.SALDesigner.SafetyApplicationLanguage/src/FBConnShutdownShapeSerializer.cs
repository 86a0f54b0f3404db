using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBConnShutdownShapeSerializerBase

	/// <summary>
	/// DomainClassXmlSerializer for FBConnShutdownShape.
	/// </summary>
	[CLSCompliant(true)]
	public abstract class FBConnShutdownShapeSerializerBase : FunctionBlockShapeSerializer
	{
		#region Constructor
		/// <summary>
		/// Constructs a FBConnShutdownShapeSerializerBase.
		/// </summary>
		protected FBConnShutdownShapeSerializerBase()
		{
		}

		/// <summary>
		/// Reset this instance.
		/// </summary>
		public override void Reset()
		{
			// Clearing both tables forces them to be rebuilt from the domain data directory on the
			// next lookup that misses.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Xml tag name for this element.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Descendant serializers must use different tag names, because the lookup tables
				// are keyed on them.
				return @"fBConnShutdownShape";
			}
		}

		/// <summary>
		/// Xml tag name for monikers of this element.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return @"fBConnShutdownShapeMoniker";
			}
		}

		/// <summary>
		/// Xml attribute name for the moniker (if any) for this element.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return @"Id";
			}
		}
		#endregion

		#region Methods

		#region ReadXml
		/// <summary>
		/// Read the element for the FBConnShutdownShape.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext used in this serialization operation</param>
		/// <param name="element">The ModelElement for this element.</param>
		/// <param name="reader">XmlReader to read from.</param>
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

			// Attributes are read before any child element, so ReadElements and the extensions
			// already see the element's property values.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Exit if reading attributes failed
			if (serializationContext.Result.Failed)
			{
				// Skip consumes the rest of this element, up to and including its end tag. The
				// caller's reader is then positioned on the next sibling, as on success.
				SerializationUtilities.Skip(reader);
				return;
			}

			if (!reader.IsEmptyElement)
			{
				// Read elements
				SerializationUtilities.SkipToFirstChild(reader);

				// Read Extensions first to make sure all shape property behavior works correctly
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// ReadElements consumes only the child tags it recognises. Any element still under
				// the reader after it returns is unknown; it is reported, skipped, and the loop
				// runs again. The loop stops at the end tag, on EOF, or once the result has
				// failed.
				while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This runs for empty and non-empty elements alike. It leaves the reader past this
			// element so the caller can continue with the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read any subsidiary elements.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext used in this serialization operation</param>
		/// <param name="element">The ModelElement for this xml element.</param>
		/// <param name="reader">XmlReader to read from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// This shape adds no child elements of its own, so reading them is left entirely to
			// the base serializer.
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// This method will either create an element given an element that is either of
		/// this type or can be substituted by this type OR it will thunk off to a subtype
		/// that can instantiate the given element.
		/// 
		/// Note: The element must NOT be returned in the partition passed in.  You MUST
		/// return it in the partition of your choosing.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use.</param>
		/// <param name="reader">The reader pointed at the start tag of the xml element to be created/verified.</param>
		/// <param name="partition">The partition which will be the partition of the element when it is created.</param>
		/// <returns>The element to be read into or NULL if no element of this type or its subtypes can be found with matching xml.</returns>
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
			if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
			{
				string tagName = reader.LocalName;
				// The tag match is case-sensitive. "FBConnShutdownShape" does not match
				// "fBConnShutdownShape" and falls through to the derived-class lookup.
				if (string.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// find if any derived class serializer can handle this xml element
					if (derivedClasses == null)
					{
						// The table is built once, on first miss, and reused until Reset clears
						// it.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo;
					// A tag that matches neither this class nor any concrete descendant leaves the
					// result null. The caller then gets null and can try other serializers.
					if (derivedClasses.TryGetValue(tagName, out derivedClassInfo) && derivedClassInfo != null) // valid derived class Info was found that can handle this xml element
					{
						// This relies on every descendant's registered serializer deriving from
						// FBConnShutdownShapeSerializerBase. The result of the cast is used
						// directly.
						element = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBConnShutdownShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Helper method to create a FBConnShutdownShape
		/// </summary>
		/// <param name="serializationContext">The serialization context to use.</param>
		/// <param name="reader">The reader pointed at the start tag of the element to be created/verified.</param>
		/// <param name="partition">The partition which will be the partition of the element.</param>
		/// <returns>The element to be read into.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid elementId;
				// A missing Id does not stop loading. The shape gets a fresh Guid and a message is
				// logged. References written elsewhere in the file under the old id cannot match
				// that new Guid.
				if (string.IsNullOrEmpty(id))
				{
					elementId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// new Guid throws FormatException or OverflowException on malformed text. Each
					// is turned into a logged message plus a null result rather than an exception.
					elementId = new Guid(id);
				}
				return new FBConnShutdownShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, elementId));
			}
			catch (ArgumentNullException) // Empty guid string results in this exception.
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

		/// <summary>
		/// Constructs a lookup table of tagName ==&gt; XmlSerializer for xml tags that represent element that derive from this element.
		/// </summary>
		/// <param name="serializationContext">The serializationContext used in this serialization operation.</param>
		/// <param name="domainDataDirectory">The domainDataDirectory to use to fetch the class information.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys use the same case-sensitive comparison as the direct tag match in
			// TryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBConnShutdownShape.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					// Abstract descendants cannot be instantiated, so their element tags are never
					// registered here.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						// A descendant with no registered serializer is left out of the table.
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id);
						if (serializer == null)
						{
							continue;
						}
						string tagName = serializer.XmlTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Add throws if two descendants report the same XmlTagName, so element
							// tag names must be unique across the hierarchy.
							derivedClasses.Add(tagName, derivedClass);
						}
					}
				}
			}
		}
		#endregion ReadXml

		#region ReadMoniker
		/// <summary>
		/// Helper method to create a Moniker.
		/// This method will either create a moniker given a moniker element that is either of
		/// this type or can be substituted by this type OR it will thunk off to a subtype
		/// that can instantiate the given element.
		/// 
		/// Note: The Moniker must NOT be returned in the partition passed in.  You MUST
		/// return it in the directory specified in your DomainXmlSerialierDirectory.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext used in this serialization operation</param>
		/// <param name="reader">The reader pointed at the start tag of the xml element to be created/verified.</param>
		/// <param name="sourceRolePlayer">sourceRolePlayer for the moniker to be created</param>
		/// <param name="relDomainClassId">relDomainClassId for the moniker to be created</param>
		/// <param name="partition">The partition which will be the partition of the element when it is created.</param>
		/// <returns>The element to be read into or null if no element of this type or its subtypes can be found with matching xml.</returns>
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
			if (!serializationContext.Result.Failed && !reader.EOF && (XmlNodeType.Element == reader.NodeType))
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// find if any derived class serializer can handle this xml element
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo;
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClassInfo) && derivedClassInfo != null) // valid derived class Info was found that can handle this xml element
					{
						moniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FBConnShutdownShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}

		/// <summary>
		/// Helper method to create a Moniker
		/// </summary>
		/// <param name="serializationContext">The SerializationContext used in this serialization operation</param>
		/// <param name="reader">The reader pointed at the start tag of the element to be created/verified.</param>
		/// <param name="sourceRolePlayer">sourceRolePlayer for the moniker to be created</param>
		/// <param name="relDomainClassId">relDomainClassId for the moniker to be created</param>
		/// <param name="partition">The partition which will be the partition of the element.</param>
		/// <returns>The element to be read into.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute name comes from MonikerAttributeName, so it is "Id", the same
			// attribute Write uses for the element itself.
			string key = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);

			// A moniker without a key cannot be resolved; it is reported and dropped.
			if (string.IsNullOrEmpty(key))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			try
			{
				Guid monikerGuid = new Guid(key);
				// The key is normalised to the "D" form used by CalculateQualifiedName. This way a
				// reference written with braces or in upper case still matches the target. For
				// example, "{...}" with 32 upper-case hex digits becomes the 36-character
				// lower-case hyphenated form.
				key = monikerGuid.ToString("D", (IFormatProvider)CultureInfo.CurrentCulture);
				Moniker moniker = new Moniker(new MonikerKey(key, relDomainClassId, FBConnShutdownShape.DomainClassId, partition.Store), partition.Store);
				// The file location and line/column are kept on the moniker so a reference that
				// fails to resolve can be reported at its place in the file. Line data exists only
				// for readers that implement IXmlLineInfo.
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), key);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), key);
			}
			return null;
		}

		/// <summary>
		/// Constructs a lookup table of tagName ==&gt; XmlSerializer for xml tags that represent monikers that derive from this element.
		/// </summary>
		/// <param name="serializationContext">The serializationContext used in this serialization operation.</param>
		/// <param name="domainDataDirectory">The domainDataDirectory to use to fetch the class information.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> allDerivedClasses = domainDataDirectory.GetDomainClass(FBConnShutdownShape.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				// Unlike the element table, abstract descendants are included here, since a
				// reference may name a type that is never itself instantiated.
				foreach (DomainClassInfo derivedClass in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(((DomainObjectInfo)(derivedClass)).Id);
					if (serializer == null)
					{
						continue;
					}
					string tagName = serializer.MonikerTagName;
					if (!string.IsNullOrEmpty(tagName))
					{
						// Add throws on a duplicate, so moniker tag names must also be unique
						// across descendants.
						derivedClassMonikers.Add(tagName, derivedClass);
					}
				}
			}
		}
		#endregion ReadMoniker

		#region WriteMoniker
		/// <summary>
		/// Write a Moniker to the specified location.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext used in this serialization operation</param>
		/// <param name="element">The ModelElement for this element.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		/// <param name="sourceRolePlayer">sourceRolePlayer for the moniker to be written</param>
		/// <param name="relSerializer">relationship serializer for relationship that contains this moniker</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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

			// The key is the target's Id in "D" form. That is the same text CreateMonikerInstance
			// produces after normalising, so written references round-trip.
			string key = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, key);
			writer.WriteEndElement();
		}
		#endregion WriteMoniker

		#region Write Xml
		/// <summary>
		/// Write the element for the FBConnShutdownShape.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext used in this serialization operation</param>
		/// <param name="element">The ModelElement for this element.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		/// <param name="rootElementSettings">Settings for root element.</param>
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

			// Only a root element carries the schema namespace and the domain model namespace
			// declarations. Nested shapes are written in the default namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) throws ArgumentException unless Build and Revision are both
				// defined. The version must therefore have all four fields, e.g. 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4)); // 4 is field count, see Version.ToString(int) documentation
			}
			// Id is always written, so on read the missing-Id branch in CreateInstance is taken
			// only for hand-edited or foreign files.
			writer.WriteAttributeString("Id", element.Id.ToString("D", (IFormatProvider)CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write Extensions first to mirrors reading order
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only when this shape is the root of the file, that is,
				// when rootElementSettings is present.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// After a failure, children are not written. The end tag below is still emitted so the
			// writer's element nesting stays balanced.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write the subsidiary elements.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext used in this serialization operation</param>
		/// <param name="element">The ModelElement for this element.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion Write Xml

		#region General Implementation
		/// <summary>
		/// Given a ModelElement, calculate it's fully qualified name.
		/// </summary>
		/// <param name="directory">The directory to use.</param>
		/// <param name="element">The element for which to compute the moniker.</param>
		/// <returns>Qualified name or null if none found.</returns>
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
			FBConnShutdownShape elementInstance = element as FBConnShutdownShape;
			// Callers must pass an FBConnShutdownShape. The result of the cast is dereferenced
			// without a check.
			return elementInstance.Id.ToString("D", (IFormatProvider)CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Get the empty string as we never write a moniker qualifier.
		/// </summary>
		/// <param name="directory">The directory to use.</param>
		/// <param name="element">The element for which to get the monikerQualifier.</param>
		/// <returns>The empty string</returns>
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

			return string.Empty;
		}
		#endregion General Implementation
		#endregion Methods

		#region Member Variables
		/// <summary>
		/// Tag-name-to-class caches for descendants, built lazily on first miss. derivedClasses
		/// holds element tags of concrete descendants; derivedClassMonikers holds moniker tags of
		/// all descendants.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion
	}
	#endregion FBConnShutdownShapeSerializerBase

	#region FBConnShutdownShapeSerializer
	/// <summary>
	/// XmlSerializer for FBConnShutdownShape, modified to the user's requirement.
	/// </summary>
	[CLSCompliant(true)]
	public class FBConnShutdownShapeSerializer : FBConnShutdownShapeSerializerBase
	{
	}
	#endregion FBConnShutdownShapeSerializer
}
