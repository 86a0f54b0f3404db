using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Class representing base serializer for FBMulShape.
	/// </summary>
	public abstract class FBMulShapeSerializerBase : AnalogFunctionBlockShapeSerializer
	{
		// These dictionaries are build lazily on first use.
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Built lazily like derivedClasses, but also holds abstract descendants, since a moniker
		/// names an existing element rather than creating one.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Default constructor.
		/// </summary>
		protected FBMulShapeSerializerBase()
			: base()
		{
		}

		#region Overrides

		/// <summary>
		/// Resets cached serializer state. This method is called by the framework before and after serialization operations.
		/// </summary>
		public override void Reset()
		{
			// Base state is reset first, then both lookup tables are dropped so the next lookup
			// rebuilds them from the current directory.
			base.Reset();
			
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Tag name for Xml serialization.
		/// </summary>
		public override string XmlTagName
		{
			// Saved files depend on this tag. Changing it stops existing files from matching in
			// TryCreateInstance.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBMulShape"; }
		}

		/// <summary>
		/// Tag name for Xml serialization of a moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "fBMulShapeMoniker"; }
		}

		/// <summary>
		/// Attribute name for the Xml serialization of a moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			// The moniker uses the same attribute name as the element's own Id attribute in Write.
			[System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		#endregion

		#region Base class overrides.

		/// <summary>
		/// Reads the properties and child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to deserialize to.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null) throw new ArgumentNullException(nameof(serializationContext));
			if (element == null) throw new ArgumentNullException(nameof(element));
			if (reader == null) throw new ArgumentNullException(nameof(reader));

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// When the element is empty or reading its attributes failed, no children are read and
			// only the final skip runs.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Extensions are read first, directly after moving onto the first child, before
				// any other child element.
				SerializationUtilities.SkipToFirstChild(reader);
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
				// Each pass either consumes known children or skips one unknown element, so the
				// reader always advances and the loop ends at this element's end tag.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// Unrecognized element, log an error and skip.
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Without this skip the reader would stay on the unknown element and the
						// loop would never end.
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// This moves the reader past this element's end, or past the empty element, so the
			// caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Reads the child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to deserialize to.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// This shape adds no child elements of its own, so reading is left entirely to the
			// base serializer.
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Checks if the specified xml element can be deserialized to an instance of model class supported by this serializer or any of its derived classes.  If so, creates an instance partitioned into the specified partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">Partition to create the model element in.</param>
		/// <returns>Created model element instance. Check the SerializationResult of the serialization context for any errors that may have occurred during the instance creation.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null) throw new ArgumentNullException(nameof(serializationContext));
			if (reader == null) throw new ArgumentNullException(nameof(reader));
			if (partition == null) throw new ArgumentNullException(nameof(partition));

			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				// Pros: Not need to access DomainModel.
				// Cons: May not work for formats non-compatible with .NET framework but still possible to deserialize them.
				// Recommendation: Put domain class name as an attribute to the xml and change this.
				if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Find the correct serializer to handle this. Check for derived classes of this domain class.
					if (derivedClasses == null)
					{
						// The table is built once and reused until Reset clears it. It uses the
						// DomainDataDirectory of the partition passed on the first call that needs
						// it.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// A tag that no descendant uses leaves element null and logs nothing here, so
					// callers must handle a null result.
					if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// The serializer registered for a derived class must derive from
						// FBMulShapeSerializerBase, because the result of this cast is called
						// without a null check.
						FBMulShapeSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id)
							as FBMulShapeSerializerBase;
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Deserializes the properties to create instance of FBMulShape.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="partition">Partition to create the element in.</param>
		/// <returns>Element that was deserialized or null if element could not be deserialized.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idValue = reader.GetAttribute("Id");
			try
			{
				Guid id;
				// A missing or empty Id still creates the element, with a fresh Guid and a
				// warning. A malformed Id instead logs an error and returns null.
				if (string.IsNullOrEmpty(idValue))
				{
					// No valid Id was set so set it to a new Guid and log a warning.
					id = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idValue);
				}
				// The Id is set at construction, so the element keeps the identifier from the file
				// that monikers elsewhere refer to.
				return new FBMulShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idValue);
			}
			return null;
		}

		/// <summary>
		/// The method creates lookup table of domain classes derived from this
		/// domain class(including self first) that are serialized to XML
		/// with a different Xml tag name than the one specified in this serializer.
		/// Serializers for domain classes lacking a serializer will be ignored.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Directory containing domain data.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Add throws on a duplicate key, so each non-abstract descendant with a serializer
			// must use a distinct non-empty XML tag name.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBMulShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					// We don't need serializer lookup table for abstract classes as abstract class cannot have instances.
					if (derivedDomainClass.ImplementationClass.IsAbstract)
						continue;

					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedClassSerializer != null)
					{
						string derivedXmlTagName = derivedClassSerializer.XmlTagName;
						if (!string.IsNullOrEmpty(derivedXmlTagName))
						{
							derivedClasses.Add(derivedXmlTagName, derivedDomainClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks if the specified xml element represents a moniker for an instance of the model class supported by this serializer or any of its derived classes. If so, resolves it to a new or existing moniker for some instance in the partitioned into the specified partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="sourceRolePlayer">Source element on the opposite site if the role.</param>
		/// <param name="relDomainClassId">DomainClassId of the relationship having the role containing this moniker.</param>
		/// <param name="partition">Partition to create the model element in.</param>
		/// <returns>Created moniker instance. Check the SerializationResult of the serialization context for any errors that may have occurred during the instance creation.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null) throw new ArgumentNullException(nameof(serializationContext));
			if (reader == null) throw new ArgumentNullException(nameof(reader));
			if (sourceRolePlayer == null) throw new ArgumentNullException(nameof(sourceRolePlayer));
			if (partition == null) throw new ArgumentNullException(nameof(partition));
			
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				// Pros: Not need to access DomainModel.
				// Cons: May not work for formats non-compatible with .NET framework but still possible to deserialize them.
				// Recommendation: Put domain class name as an attribute to the xml and change this.
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Find the correct serializer to handle this. Check for derived classes of this domain class.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						FBMulShapeSerializerBase derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id)
							as FBMulShapeSerializerBase;
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		
		/// <summary>
		/// Resolves the moniker to an instance of the subclass of ModelElement specified in the reader. This method is used to read a moniker for an instance of the ModelElement subclass represented by this serializer. Quite often this method will just deserialize and create a new moniker instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read serialized data from.</param>
		/// <param name="sourceRolePlayer">Source element on the opposite site if the role.</param>
		/// <param name="relDomainClassId">DomainClassId of the relationship having the role containing this moniker.</param>
		/// <param name="partition">Partition to create the element in.</param>
		/// <returns>Moniker that was deserialized or null if moniker could not be deserialized.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerQualifiedNameValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A missing or empty moniker attribute is logged as an error and yields null instead
			// of a moniker.
			if (string.IsNullOrEmpty(monikerQualifiedNameValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				// Any format Guid accepts is allowed here. For example,
				// "0123456789abcdef0123456789abcdef" or the same digits in braces both parse.
				Guid id = new Guid(monikerQualifiedNameValue);
				// The value is rewritten to the "D" form, e.g.
				// "01234567-89ab-cdef-0123-456789abcdef". This makes the key text match what
				// CalculateQualifiedName writes, however the file spelled it.
				monikerQualifiedNameValue = id.ToString("D", CultureInfo.CurrentCulture);
				// The key is built with FBMulShapeBase.DomainClassId and the role's relationship
				// id, not the class named by the reader's tag.
				Moniker moniker = new Moniker(new MonikerKey(monikerQualifiedNameValue, relDomainClassId, FBMulShapeBase.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				// The file position is recorded only when the reader supplies line information.
				// Otherwise Line and Column keep their defaults.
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
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerQualifiedNameValue);
				return null;
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), monikerQualifiedNameValue);
				return null;
			}
		}

		/// <summary>
		/// The method creates lookup table of domain classes derived from this
		/// domain class(including self first) that are serialized to XML
		/// with a different moniker Xml tag name than the one specified in this serializer.
		/// Serializers for domain classes lacking a serializer will be ignored.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Directory containing domain data.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the instance table, abstract descendants are kept here. Add throws if two
			// descendants share a moniker tag name.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture); 
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(FBMulShapeBase.DomainClassId).AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedClassSerializer != null)
					{
						string derivedMonikerTagName = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedMonikerTagName))
						{
							derivedClassMonikers.Add(derivedMonikerTagName, derivedDomainClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Serializes the moniker for an instance of the model element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Model element to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="sourceRolePlayer">Source element on the opposite site if the role.</param>
		/// <param name="relSerializer">Serializer of the relationship having the role containing this moniker.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null) throw new ArgumentNullException(nameof(serializationContext));
			if (element == null) throw new ArgumentNullException(nameof(element));
			if (writer == null) throw new ArgumentNullException(nameof(writer));
			if (sourceRolePlayer == null) throw new ArgumentNullException(nameof(sourceRolePlayer));
			if (relSerializer == null) throw new ArgumentNullException(nameof(relSerializer));

			string monikerQualifiedNameValue = this.CalculateQualifiedName(serializationContext.Directory, element);
			// This produces an empty fBMulShapeMoniker element whose Id attribute holds the
			// "D"-form Guid that CreateMonikerInstance parses.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerQualifiedNameValue);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes ModelElement to the specied xml writer in an xml format supported by this serializer. 
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="rootElementSettings">Settings that control the addition of the root element. If null then root element info will not be added.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) throw new ArgumentNullException(nameof(serializationContext));
			if (element == null) throw new ArgumentNullException(nameof(element));
			if (writer == null) throw new ArgumentNullException(nameof(writer));

			// A namespace is used only when the root settings supply one. The domain model
			// namespace declarations then go on this element.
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
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// The Id is written in "D" form under the same attribute name that CreateInstance
			// reads back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write extensions if we serialize root.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// After an error the children are left out, but the end element is still written so
			// the XML stays balanced.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the necessary child elements for the specified ModelElement that require serialization.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// This method computes the base of the file name that is used in monikers to refer to this element, i.e. the first part of the QualifiedName property of a Moniker. It consists of the names of all the named elements the uniquely identify this element.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">ModelElement to calculate moniker's QualidiedName for.</param>
		/// <returns>QualifiedName of a moniker for an instance of the model element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) throw new ArgumentNullException(nameof(directory));
			if (element == null) throw new ArgumentNullException(nameof(element));
			// The element must be an FBMulShape or derived from it, since the cast result is used
			// without a null check.
			return (element as FBMulShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Returns the moniker uri.
		/// </summary>
		/// <param name="directory">Serializer directory.</param>
		/// <param name="element">Model element to get the moniker for.</param>
		/// <returns>Uri of the moniker.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) throw new ArgumentNullException(nameof(directory));
			if (element == null) throw new ArgumentNullException(nameof(element));
			// The qualifier is always empty, so a written moniker carries only the element's Guid.
			return string.Empty;
		}

		#endregion
	}
}
