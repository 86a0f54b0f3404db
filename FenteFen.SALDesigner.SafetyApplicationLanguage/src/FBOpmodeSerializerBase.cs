using System;
using System.Diagnostics;
using System.Drawing.Design;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Reads and writes FBOpmode elements and references to them, adding the numberOfInputs
	/// attribute to what the base function block serializer handles.
	/// </summary>
	public abstract class FBOpmodeSerializerBase : FunctionBlockSerializer
	{
		#region Type specific Xml Serialization methods
		/// <summary>
		/// Derived type names to element dictionary lazy initialized when needed.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Derived type serializers Moniker names to serializer Id dictionary lazy initialized when needed.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Called by Xml Deserialization framework to reset serializer instance.
		/// </summary>
		public override void Reset()
		{
			// Clearing both tables forces them to be rebuilt against the directory of the next
			// serialization run.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}

		/// <summary>
		/// Overriden to return the xml tag name that is used to serialize instance of this class.
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBOpmode" ;
			}
		}

		/// <summary>
		/// Overriden to return the xml tag name that is used to serialize instance of this class's moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "fBOpmodeMoniker" ;
			}
		}

		/// <summary>
		/// Overriden to return the xml attribute name that is used to serialize instance of this class's moniker.
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "name" ;
			}
		}

		/// <inheritdoc />
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}

			// Read the instance properties from the Xml attributes
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Child elements are only read when attribute reading succeeded; a self-closing tag
			// has no children to visit.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Moves to first xml child element 
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

				// Read any extension elements
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				#region Read roles/relationships
				// Each pass lets ReadElements consume the elements it knows; anything left at the
				// reader afterwards is unknown, reported and skipped so the loop always advances.
				while (!serializationContext.Result.Failed
					   && !reader.EOF
					   && reader.NodeType == global::System.Xml.XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);

					// if any unknown elements are present, report them and skip
					if (!serializationContext.Result.Failed
						&& !reader.EOF
						&& reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
				#endregion
			}

			// Skip to next sibling element once we are done with 
			// any Xml subtree belonging to instance.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read the instance properties of the custom class FBOpmode from the Xml attributes
		/// </summary>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			FBOpmode typedElement = element as FBOpmode;
	
			// Let base class read its properties
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// If no errors then read NumberOfInputs property 
			if (!serializationContext.Result.Failed)
			{
				// Read NumberOfInputs property value

				// Read to Xml attribute
				string attrValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "numberOfInputs");

				// Validate XML attribute value string
				if (attrValue != null)
				{
					// Only replaced when the attribute is present and parses as a 16-bit integer;
					// a value such as "40000" or "abc" is reported as ignored and the element
					// keeps its current NumberOfInputs instead of failing the load.
					short NumberOfInputs = 0;
					
					// Parse xml attribute value
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<short>(serializationContext, attrValue, out NumberOfInputs))
					{
						// Set the property value
						typedElement.NumberOfInputs = NumberOfInputs;
					}
					else
					{
						// Report that the property value is invalid
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, (string)"numberOfInputs", typeof(global::System.Int16), attrValue);
					}
				}
			}

		}


		/// <summary>
		/// Read in nested elements for FBOpmode
		/// </summary>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{

			base.ReadElements(serializationContext, element, reader);
		}


		/// <inheritdoc />
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}

			global::Microsoft.VisualStudio.Modeling.ModelElement newInstance = null;
			if (!serializationContext.Result.Failed  && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				// Create an instance using actual tag found
				if (string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// Create an instance of the correct type if XmlReader indicates a variable.
					newInstance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Lazy initialize and populate derived type serializer Moniker names dictionary
					if (derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// If the element to create corresponds to some other derived class then forward Instance creation
					// request to that derived class serializer.
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// Tags that match neither this class nor any concrete descendant leave
					// newInstance null, which tells the caller this serializer does not own the
					// element.
					if (derivedClasses.TryGetValue(localName, out derivedClass) &&
						null != derivedClass)
					{
						// Assumes every descendant's serializer derives from this base; any other
						// serializer type makes the cast yield null and this call throw.
						newInstance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FBOpmodeSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newInstance;
		}
		
		/// <summary>
		/// Create domain instance on which this serializer operates.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Read the instance Id property
			string id = reader.GetAttribute("Id");
			// A malformed Id is reported as an invalid property value and yields null rather than
			// an exception, so one bad Id does not abort the whole load.
			try
			{	// Create a new instance
				Guid instanceId;
				// A missing or empty Id still produces an element, with a freshly generated Guid,
				// and only a warning is logged; references written against the old Id will not
				// resolve.
				if (string.IsNullOrEmpty(id))
				{
					// generate new Guid and report missing id
					instanceId = Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, instanceId);
				}
				else
				{
					instanceId = new Guid(id);
				}

				return new FBOpmode(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, instanceId));
			}
			// Looks like the the property value in file is incorrect, report error
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, (string)"Id", typeof(global::System.Guid), id);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, (string)"Id", typeof(global::System.Guid), id);
			}
			catch (global::System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, (string)"Id", typeof(global::System.Guid), id);
			}
			return null;
		}

		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
			global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>((global::System.StringComparer.CurrentCulture));
			global::System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBOpmodeBase.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach(global::Microsoft.VisualStudio.Modeling.DomainClassInfo descendant in allDescendants)
				{
					// Abstract descendants are skipped because no element can be instantiated from
					// their tag.
					if(! descendant.ImplementationClass.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer funcSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if(funcSerializer != null)
						{
							string tagName = funcSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								// Add throws if two concrete descendants share a tag name, so
								// XmlTagName must be unique across the hierarchy.
								derivedClasses.Add(tagName, descendant);
							}
						}
					}
				}
			}
		}
		
		
		/// <inheritdoc />
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}

			Moniker newMonikerInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				// Create an moniker instance using actual tag found
				if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// Create an instance of the correct type if XmlReader indicates a variable.
					newMonikerInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if(derivedClassMonikers == null)
					{
						// Lazy initialize and populate derived type serializer Moniker names dictionary
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					// If the element to create corresponds to some other derived class then forward monikers instance creation
					// request to that derived class serializer.
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass) &&
						null != derivedClass)
					{
						newMonikerInstance = (serializationContext.Directory.GetSerializer(derivedClass.Id) as FBOpmodeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMonikerInstance;
		}
		
		/// <summary>
		/// Create a moniker for object being deserialized.
		/// This method should be overridden for derived class which needs a use a moniker.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Read the moniker value
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An empty name attribute is treated the same as a missing one: reported and no
			// moniker returned, so the reference stays unresolved.
			if (string.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			// Create a moniker instance
			var newMonikerInstance = (serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, FBOpmodeBase.DomainClassId, monikerValue, partition.Store);
			// Location, line and column are recorded so an unresolved reference can later be
			// reported at its place in the file.
			newMonikerInstance.Location = serializationContext.Location;
			IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
			if(xmlLineInfo != null)
			{
				newMonikerInstance.Line = xmlLineInfo.LineNumber;
				newMonikerInstance.Column = xmlLineInfo.LinePosition;
			}
			return newMonikerInstance;
		}

		/// <summary>
		/// Unlike the instance table, abstract descendants are kept here, since a reference may
		/// name any class in the hierarchy.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
		                                                      global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>((global::System.StringComparer.CurrentCulture));
			global::System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(FBOpmodeBase.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach(global::Microsoft.VisualStudio.Modeling.DomainClassInfo descendant in allDescendants)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer funcSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if(funcSerializer != null)
					{
						string tagName = funcSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Duplicate moniker tag names across descendants make Add throw on
							// first use.
							derivedClassMonikers.Add(tagName, descendant);
						}
					}
				}
			}
		}

		/// <summary>
		/// Write out a moniker to reference the element.
		/// This method should be overridden for derived class which needs a use a moniker.
		/// </summary>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new global::System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new global::System.ArgumentNullException("relSerializer");
			}

			// calculate moniker value
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

			// write moniker start element
			writer.WriteStartElement(this.MonikerTagName);

			// write moniker value
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerValue);

			// write moniker end element
			writer.WriteEndElement();
		}


		/// <inheritdoc />
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new global::System.ArgumentNullException("writer");
			}

			// If element is to be written to a separate Xml file then
			// we need to write it as an Xml root element.
			if (rootElementSettings != null &&
				!string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Write root element with schema namespace
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);

				// Write DomainModel XML namespace declarations
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				// Write element's open start tag (not Root DomainModel element)
				writer.WriteStartElement(this.XmlTagName);
			}
				
			// Write the DSL version used to serialize this model
			// Only required for root DomainModel elements.
			if (rootElementSettings != null &&
				rootElementSettings.Version != null)
			{
				// Version is written with four components, as in 1.0.0.0.
				writer.WriteAttributeString(
					"dslVersion",
					rootElementSettings.Version.ToString(4));
			}

			// Write out Id attribute for this element
			writer.WriteAttributeString(
				"Id",
				element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
				
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write any extension elements for Root DomainModel 
			if (rootElementSettings != null &&
				!serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Nested elements are skipped after a failure, but the end tag is still written to
			// keep the XML well formed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write out attribute corresponding to the instance properties 
		/// for FBOpmode if any exists 			
		/// </summary>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			FBOpmode typedElement = element as FBOpmode;
			
			// Let base class write its properties
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// If no errors then write NumberOfInputs property 
			if (!serializationContext.Result.Failed)
			{

				// Get NumberOfInputs property value
				short NumberOfInputs = typedElement.NumberOfInputs;
				
				// Convert the short property value to string
				string attrValue = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<System.Int16>(serializationContext, NumberOfInputs);
								
				// If no errors then write a valid Xml attribute value
				if (!serializationContext.Result.Failed)
				{
					// Write the value only if requested by the user or if the propertyvalue is non default
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue ||
						string.CompareOrdinal(attrValue, "2") != 0)
					{
						// Write to the Xml attribute
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "numberOfInputs", attrValue);
					}
				}
			}
		}

		/// <summary>
		/// Write out nested elements for FBOpmode
		/// </summary>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{

			base.WriteElements(serializationContext, element, writer);
		}

		/// <inheritdoc />
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			// The cast is not checked, so passing anything other than an FBOpmode throws when Name
			// is read.
			FBOpmode typedElement = (element as FBOpmode);

			// The result is "/" plus the name when there is no parent path, "parent/name" when the
			// parent path is fully qualified, else "/parent/name"; for a block named Op1 under
			// network N1 with an unqualified path this gives "/N1/Op1".
			string uriName = typedElement.Name;
			string parentPathName = null;
			
			// Get Qualification for Model relation
			global::Microsoft.VisualStudio.Modeling.ModelElement parentElement = typedElement.Network;
			if(null != parentElement)
			{
				// find the serializer for domain class specified
				global::Microsoft.VisualStudio.Modeling.DomainXmlSerializer domainXmlSerializer = directory.GetSerializer(parentElement.GetDomainClass().Id);
				// The parent path comes from the network's own serializer, so the name nests under
				// however that serializer qualifies the network.
				parentPathName = domainXmlSerializer.CalculateQualifiedName(directory, parentElement);
			}
			
			// if parent does not exist return the name without the model qualification
			if(string.IsNullOrEmpty(parentPathName))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture,"/{0}", uriName); 
			}
			
			// if parent exists, then check if it is fully qualified or not
			if(global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(parentPathName))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture,"{0}/{1}", parentPathName, uriName);
			}
			else
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentPathName, uriName);
			}
		}

		/// <inheritdoc />
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			FBOpmode typedElement = (element as FBOpmode);

			global::Microsoft.VisualStudio.Modeling.ModelElement model = typedElement.Network;
			if (model != null)
			{
				// The qualifier is taken from the owning network; a block with no network gets an
				// empty qualifier.
				return directory.GetSerializer(model.GetDomainClass().Id).GetMonikerQualifier(directory, model);
			}
			return string.Empty;
		}
		#endregion

	}
}
