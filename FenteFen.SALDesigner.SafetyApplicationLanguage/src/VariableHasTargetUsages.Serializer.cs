namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Provides XML serialization and deserialization for VariableHasTargetUsages domain relationship instances.
	/// </summary>
	public class VariableHasTargetUsagesSerializer : VariableHasUsagesSerializer
	{
		#region Constructors
		
		public VariableHasTargetUsagesSerializer()
		{
		}
		#endregion
		
		#region Overrides
		
		/// <summary>
		/// <para>Provides the serializer with a chance to clear any state</para>
		/// <para>that is waiting for the end of the serialization session.</para>
		/// </summary>
		/// <remarks>
		/// <para>Typically, during deserialization, when a derived type's serializer</para>
		/// <para>is not available, the deserializer will use a base serializer. In an</para>
		/// <para>abstract sense, using the base serializer is an optimization that avoids</para>
		/// <para>the overhead of constructing serializers for every concrete derived type.</para>
		/// <para></para>
		/// <para>Certain minimal state is maintained though. For example, at the start</para>
		/// <para>of deserialization a the base serializer will build up a lookup table</para>
		/// <para>to recognize derived tags. A derived type's serializer may need to do</para>
		/// <para>the same, in which case it needs to clear out its table, to avoid</para>
		/// <para>wasting memory for the rest of the session.</para>
		/// <para></para>
		/// <para>If a derived type's serializer has updated the state of the base serializer,</para>
		/// <para>it should reset that state too (i.e. update the state of its base).</para>
		/// </remarks>
		public override void Reset()
		{
			// The base state is reset first. The tables below are then dropped so they are rebuilt
			// on the next lookup, and their memory is freed for the rest of the session.
			base.Reset();
			
			// this == the serializer for VariableHasTargetUsages
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Gets the xml tag name for the VariableHasTargetUsages class.
		/// </summary>
		public override string XmlTagName
		{
			// This tag is the element name in saved files. Changing it makes existing files
			// unreadable.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "variableHasTargetUsages"; }
		}
		
		/// <summary>
		/// Gets the moniker tag name for the VariableHasTargetUsages class.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "variableHasTargetUsagesMoniker"; }
		}
		
		/// <summary>
		/// Gets the name of the moniker attribute in the xml for the VariableHasTargetUsages class.
		/// </summary>
		public override string MonikerAttributeName
		{
			// This attribute name is shared by the element's Id and by moniker references.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return "Id"; }
		}
		
		#endregion
		
		#region Methods
		
		/// <summary>
		/// <para>Reads an instance of VariableHasTargetUsages or a class</para>
		/// <para>that derives from VariableHasTargetUsages from</para>
		/// <para>the current position of an xml reader.</para>
		/// </summary>
		/// <param name="serializationContext">
		/// The serialization context.
		/// </param>
		/// <param name="element">
		/// <para>The model element whose properties and relationships</para>
		/// <para>are to be modified by the xml, or null if instance is to be created.</para>
		/// </param>
		/// <param name="reader">
		/// The source of the xml.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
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
			
			// Attributes are only available while the reader is on the start tag, so they must be
			// read before stepping into the children.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// Read the child elements, if any.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					
					// Children are read in the order Write emits them: extensions first, then the
					// inline target role player, then any remaining elements. Reordering either
					// side breaks round-tripping.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					
					base.ReadTargetRolePlayer(serializationContext, element, reader);

					// ReadElements consumes only the child elements it recognises. If the reader
					// still sits on an element afterwards, that element is unknown. It is reported
					// and skipped so the loop always moves forward instead of seeing the same node
					// again.
					while (!(serializationContext.Result.Failed || reader.EOF || (reader.NodeType != global::System.Xml.XmlNodeType.Element)))
					{
						ReadElements(serializationContext, element, reader);
						if(!(serializationContext.Result.Failed || reader.EOF || (reader.NodeType != global::System.Xml.XmlNodeType.Element)))
						{
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element cannot hold the target role player. The link is reported as
					// dangling instead of being completed.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "VariableHasTargetUsages");
				}
			}
			
			// This runs even after a failure or an empty element. It moves the reader past this
			// relationship's end tag, so the caller continues at the next sibling rather than
			// inside this element.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// <para>Creates an instance of VariableHasTargetUsages </para>
		/// <para>from the current node of the given xml reader if it</para>
		/// <para>is of the apropriate type.</para>
		/// </summary>
		/// <value>
		/// A a new instance of VariableHasTargetUsages </value>
		/// <param name="serializationContext">
		/// The serialization context.
		/// </param>
		/// <param name="reader">
		/// The source of the xml.
		/// </param>
		/// <param name="partition">
		/// The partition in which to put the new model element.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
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
			
			// Both this class's tag and its descendants' tags are accepted.
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		
		/// <summary>
		/// <para>Creates an instance of either VariableHasTargetUsages </para>
		/// <para>or one of its derived classes from the current</para>
		/// <para>node of the given xml reader if it is of the</para>
		/// <para>apropriate type.</para>
		/// </summary>
		/// <value>
		/// A a new instance of VariableHasTargetUsages </value>
		/// <param name="serializationContext">
		/// The serialization context.
		/// </param>
		/// <param name="reader">
		/// The source of the xml.
		/// </param>
		/// <param name="partition">
		/// The partition in which to put the new model element.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
		public override global::Microsoft.VisualStudio.Modeling.ElementLink TryCreateDerivedInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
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

			// Only descendant tags are accepted here. The own tag yields null.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as global::Microsoft.VisualStudio.Modeling.ElementLink;
		}
		
		/// <summary>
		/// <para>Tries to create an instance of VariableHasTargetUsages or one</para>
		/// <para>of its derived classes from the current node of the given xml reader.</para>
		/// </summary>
		/// <value>
		/// A new instance of VariableHasTargetUsages </value>
		/// <param name="serializationContext">
		/// The serialization context.
		/// </param>
		/// <param name="reader">
		/// The source of the xml.
		/// </param>
		/// <param name="partition">
		/// The partition in which to put the new model element.
		/// </param>
		/// <param name="derivedTypesOnly">
		/// <c>true</c> to only allow instantiation from the tags for derived classes.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
		private global::Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition, bool derivedTypesOnly)
		{
			global::Microsoft.VisualStudio.Modeling.ModelElement modelElement = null;
			// Nothing is read when an error is already recorded, the reader is at end of file, or
			// it is not positioned on an element. Null is returned in those cases.
			if (!(serializationContext.Result.Failed || reader.EOF || reader.NodeType != global::System.Xml.XmlNodeType.Element))
			{
				string elementName = reader.LocalName;
				// The own tag is accepted only when derived types are not being asked for. The
				// comparison uses the current culture and is case-sensitive, the same as the
				// lookup tables.
				if (!derivedTypesOnly && string.Compare(elementName, XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					modelElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built on first need and then reused until Reset clears
					// it.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					// A tag matching neither this class nor a known descendant yields null. The
					// caller decides what to do with an unrecognised element.
					if (derivedClasses.TryGetValue(elementName, out derivedClassInfo) && derivedClassInfo != null)
					{
						// Creation is delegated to the descendant's own serializer so the concrete
						// derived type is constructed.
						modelElement = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsagesSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return modelElement;
		}
		
		/// <summary>
		/// <para>Creates an instance of VariableHasTargetUsages from the given xml reader.</para>
		/// </summary>
		/// <value>
		/// an instance of VariableHasTargetUsages </value>
		/// <param name="serializationContext">
		/// The serialization context.
		/// </param>
		/// <param name="reader">
		/// The source of the xml.
		/// </param>
		/// <param name="partition">
		/// The partition in which to put the new model element.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				global::System.Guid id;
				// A missing Id does not stop loading. A fresh Guid is generated and reported, so
				// the link gets a new identity and references to its old Id will not find it.
				if (string.IsNullOrEmpty(idString))
				{
					id = global::System.Guid.NewGuid();
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// Text that is not a valid Guid throws FormatException or OverflowException.
					// It is reported below and the method returns null, so no element is created.
					id = new global::System.Guid(idString);
				}
				
				// Both role players are placeholders here because they are not known yet. The
				// target is filled in later by ReadTargetRolePlayer in Read.
				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages(partition, new global::Microsoft.VisualStudio.Modeling.RoleAssignment[]
					{
					global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.VariableDomainRoleId),
					global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.VariableUsagesDomainRoleId),
					},
					new global::Microsoft.VisualStudio.Modeling.PropertyAssignment[]
					{
					new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id),
					});}
			catch (global::System.ArgumentNullException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			catch (global::System.FormatException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			return null;
		}
		
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// The comparer matches the culture-sensitive string.Compare used for the direct tag
			// check.
			derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerived = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.DomainClassId).AllDescendants;
			if (allDerived != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo in allDerived)
				{
					// Abstract descendants are left out because no instance of them can be created
					// from XML.
					if (!derivedClassInfo.ImplementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (derivedSerializer != null)
						{
							string derivedXmlTagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedXmlTagName))
							{
								// Dictionary.Add throws ArgumentException if two descendants share
								// a tag name. Descendants without a serializer or tag name are not
								// added.
								derivedClasses.Add(derivedXmlTagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// <para>Attempts to create a moniker for a VariableHasTargetUsages</para>
		/// <para>or an instance of one of its derived classes from the</para>
		/// <para>specified reader.</para>
		/// </summary>
		/// <value>
		/// <para>an instance of VariableHasTargetUsagesMoniker or</para>
		/// <para>one of its derived classes.</para>
		/// </value>
		/// <param name="serializationContext">
		/// The serialization context.
		/// </param>
		/// <param name="reader">
		/// The xml reader from which to read to serialize the model element.
		/// </param>
		/// <param name="sourceRolePlayer">
		/// The element playing role source.
		/// </param>
		/// <param name="relDomainClassId">
		/// The unique identifier of the relationship.
		/// </param>
		/// <param name="partition">
		/// The partition in which to put the new model element.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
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

			global::Microsoft.VisualStudio.Modeling.Moniker moniker = null;
			
			// The same guard as for elements applies: no moniker is created after a failure, at
			// end of file, or off an element.
			if (!(serializationContext.Result.Failed || reader.EOF || reader.NodeType != global::System.Xml.XmlNodeType.Element))
			{
				string elementName = reader.LocalName;
				// The moniker tag differs from the element tag, so references and full elements
				// are told apart by name.
				if (string.Compare(elementName, MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo = null;
					if (derivedClassMonikers.TryGetValue(elementName, out derivedClassInfo) && derivedClassInfo != null)
					{
						moniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsagesSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			
			return moniker;
		}
		
		/// <summary>
		/// <para>Creates a VariableHasTargetUsagesMoniker from an xml reader.</para>
		/// </summary>
		/// <value>
		/// an instance of VariableHasTargetUsagesMoniker
		/// </value>
		/// <param name="serializationContext">
		/// The serialization context.
		/// </param>
		/// <param name="reader">
		/// The xml reader from which to read to serialize the model element.
		/// </param>
		/// <param name="sourceRolePlayer">
		/// The element playing role source.
		/// </param>
		/// <param name="relDomainClassId">
		/// The unique identifier of the relationship.
		/// </param>
		/// <param name="partition">
		/// The partition in which to put the new model element.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string monikerId = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A reference with no Id cannot be resolved. It is reported and skipped rather than
			// given a new Guid.
			if (string.IsNullOrEmpty(monikerId))
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				global::System.Guid id = new global::System.Guid(monikerId);
				// The Guid is re-formatted in "D" form so that spellings of the same Guid give the
				// same moniker key as CalculateQualifiedName. For example, 32 hex digits without
				// hyphens become the 36-character 8-4-4-4-12 form.
				monikerId = id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				global::Microsoft.VisualStudio.Modeling.Moniker moniker = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(monikerId, relDomainClassId, global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.DomainClassId, partition.Store), partition.Store);
				// File location, line and column are kept on the moniker so a reference that later
				// fails to resolve can be reported at its position. Line and column are recorded
				// only when the reader implements IXmlLineInfo.
				moniker.Location = serializationContext.Location;
				global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (global::System.FormatException)
			{
				// Parsing failed before the reassignment above, so monikerId still holds the raw
				// attribute text for the message.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(global::System.Guid), monikerId);
				return null;
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(global::System.Guid), monikerId);
				return null;
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerived = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages.DomainClassId).AllDescendants;
			if (allDerived != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClassInfo in allDerived)
				{
					// Unlike the element table, this table also includes abstract descendants.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (derivedSerializer != null)
					{
						string derivedXmlMonikerTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedXmlMonikerTagName))
						{
							derivedClassMonikers.Add(derivedXmlMonikerTagName, derivedClassInfo);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// <para>Write the VariableHasTargetUsages monikerTag element with its attributes.</para>
		/// </summary>
		/// <param name="serializationContext">
		/// The serialization context.
		/// </param>
		/// <param name="element">
		/// The model element to be serialized.
		/// </param>
		/// <param name="writer">
		/// The xml writer.
		/// </param>
		/// <param name="sourceRolePlayer">
		/// The element playing role source.
		/// </param>
		/// <param name="relSerializer">
		/// The serializer for this relationship.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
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
			// The moniker carries the same "D"-form Guid that CreateMonikerInstance normalises to,
			// so written references resolve on reload.
			string qualifiedId = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedId);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// <para>Write the instance of VariableHasTargetUsagesas an element with</para>
		/// <para>the subinstances of the instance.</para>
		/// </summary>
		/// <param name="serializationContext">
		/// The serialization context.
		/// </param>
		/// <param name="element">
		/// The model element to be serialized.
		/// </param>
		/// <param name="writer">
		/// The xml writer.
		/// </param>
		/// <param name="rootElementSettings">
		/// Additional settings that should only apply to root elements.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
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
			
			// The schema namespace and the domain model namespaces are declared only when this
			// link is written as a root element with a target namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			
			// The Id is always written as an attribute named like MonikerAttributeName.
			// CreateInstance reads it back so the link keeps its identity across save and load.
			writer.WriteAttributeString("Id", ((global::Microsoft.VisualStudio.Modeling.ModelElement)element).Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for a root element and only while no error has been
			// recorded.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write the target node.
			global::Microsoft.VisualStudio.Modeling.ModelElement targetNode = ((global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages)element).VariableUsages;
			// The serializer is looked up for the target's actual domain class, so a derived
			// target writes its own tag. The target is always written in full inside this element,
			// consistent with UsesFullForm.
			serializationContext.Directory.GetSerializer(targetNode.GetDomainClass().Id).Write(serializationContext, targetNode, writer);

			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}
		
		/// <summary>
		/// <para>Calculates the qualified name for the specified global::Microsoft.VisualStudio.Modeling.ModelElement</para>
		/// </summary>
		/// <param name="directory">
		/// The xml serializer directory.
		/// </param>
		/// <param name="element">
		/// An instance of the element for which to calculate the qualified name.
		/// </param>
		/// <exception cref="ArgumentNullException" >
		/// When any argument is null.
		/// </exception>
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
			// The qualified name is the bare Guid in "D" form with no path prefix. This is why
			// GetMonikerQualifier has nothing to add.
			return ((global::Microsoft.VisualStudio.Modeling.ModelElement)(element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.VariableHasTargetUsages)).Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// <para>Gets the moniker qualifier for the specified global::Microsoft.VisualStudio.Modeling.ModelElement</para>
		/// </summary>
		/// <remarks>
		/// <para>This implementation captures information during deserialization that would allow</para>
		/// <para>to distinquish between two ModelElements, one of which is a deleted node.</para>
		/// <para>The info captured here attempts to capture this information by saving the namespace of the serializer</para>
		/// <para>from within which relative forms of references would have USED the global::Microsoft.VisualStudio.Modeling.ModelElement.</para>
		/// </remarks>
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
			// An empty qualifier means monikers for this link are matched by Id alone.
			return string.Empty;
		}
		
		public override bool SerializesId
		{
			get { return true; }
		}
		
		public override bool UsesFullForm
		{
			get { return true; }
		}
		
		#endregion
		
		#region Private Members
		/// <summary>
		/// Null until first needed, and reset to null by Reset.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		#endregion
	}
}
