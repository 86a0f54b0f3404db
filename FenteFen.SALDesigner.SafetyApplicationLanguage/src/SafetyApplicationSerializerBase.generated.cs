/*
 * Converts SafetyApplication model elements to and from XML for the modeling store. Reading starts
 * at TryCreateInstance, which uses the element's tag name to pick this class or a descendant and
 * creates the element from its Id attribute. Read then fills properties from attributes, and fills
 * comments, networks, alias ports and variables from wrapper child elements; each child goes to
 * the serializer registered for its domain class. Writing mirrors this: Write emits the tag, Id
 * and attributes, then WriteChildElements emits one wrapper per non-empty relationship. References
 * to a SafetyApplication are written as moniker elements with a name attribute and resolved
 * through a relationship serializer. Two lazily built tag lookup tables are shared across calls
 * and cleared by Reset.
 */
#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	
	
	/// <summary>
	/// Serializer of class: 'SafetyApplication' from DSL:'http://FenteFen.SALDesigner/SALDesigner.SafetyApplicationLanguage'.
	/// </summary>
	public abstract class SafetyApplicationSerializerBase : NamedElementSerializer
	{
		/// <summary>
		/// Maps the element tag names of non-abstract descendants of SafetyApplicationBase's domain
		/// class to their class info. It is built on the first TryCreateInstance call whose tag is
		/// not this class's own tag, and reused until Reset sets it back to null. Keys compare with
		/// current-culture rules, the same comparison TryCreateInstance uses for its own tag.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same idea for moniker tag names, used by TryCreateMonikerInstance. Unlike
		/// derivedClasses, it also holds abstract descendants, because
		/// ConstructDerivedClassMonikersLookupTable does not filter on IsAbstract.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Protected because the class is abstract, so instances come only from a derived
		/// serializer. Both lookup fields start null, so the tables are built on first need rather
		/// than here.
		/// </summary>
		protected SafetyApplicationSerializerBase()
		{
		}
		
		/// <summary>
		/// Clears the serializer's state.
		/// </summary>
		public override void Reset()
		{
			// The base state is cleared first. Both tables are then dropped, so the next tag
			// lookup rebuilds them from the domain data and serializer directory current at that
			// time, not from tags gathered earlier.
			base.Reset();
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		
		/// <summary>
		/// Gets the name of the tag that represents this class.
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// TryCreateInstance compares the incoming element name against this exact string
				// with current-culture rules, and Write uses it as the start tag. Files written
				// earlier load only while both sides keep this value.
				return "safetyApplication";
			}
		}
		
		/// <summary>
		/// Gets the XML tag name of the element that represents an instance of this class' moniker.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// WriteMoniker writes references under this tag, and TryCreateMonikerInstance
				// checks for it before building a moniker from the current element.
				return "safetyApplicationMoniker";
			}
		}
		
		/// <summary>
		/// Gets the XML tag name of the attribute that stores the moniker of an instance of this class.
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Names the attribute inside the moniker element that carries the reference text.
				// CreateMonikerInstance reads it and WriteMoniker writes it through this same
				// property, so the two stay in step.
				return "name";
			}
		}
		
		/// <summary>
		/// Instantiates the actual model element from the current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">Main serialization context.</param>
		/// <param name="element">Element instance to be deserialized.</param>
		/// <param name="reader">XmlReader to load from.</param>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// All three arguments are required. A null argument throws before the reader is moved,
			// so the caller's reader position is untouched.
			if ((serializationContext == null))
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((element == null))
			{
				throw new System.ArgumentNullException("element");
			}
			if ((reader == null))
			{
				throw new System.ArgumentNullException("reader");
			}
			// Attributes must be read while the reader still sits on the start tag. Once the
			// reader moves into the children, the attributes are no longer on the current node, so
			// this step has to come first.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as a self-closing safetyApplication tag has no children and no
			// end tag, so the whole child section is passed over and only the final Skip moves
			// past it. A failure raised while reading attributes also suppresses all child
			// processing.
			if ((!serializationContext.Result.Failed && !reader.IsEmptyElement))
			{
				// Moves from the start tag to the first child node, where ReadExtensions and
				// ReadElements expect to begin.
				Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
				// Extension data is read before the regular children, through the shared helper
				// instance fetched just above.
				serializationHelper.ReadExtensions(serializationContext, element, reader);
				// Each pass lets ReadElements consume every child it recognises. The loop ends at
				// failure, end of input, or a non-element node such as this element's end tag.
				while ((!serializationContext.Result.Failed && (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
				{
					this.ReadElements(serializationContext, element, reader);
					// If ReadElements returns while still on an element, that element's tag is not
					// one of the four known wrappers. It is reported as unexpected and skipped, so
					// the next pass starts on the following sibling instead of stopping on the
					// same node forever.
					if ((!serializationContext.Result.Failed && (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves the reader past this element, either its end tag or the self-closing element
			// itself, so the caller's loop continues with the next sibling.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Loads the class element with attributes from current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">Main deserialization context.</param>
		/// <param name="element">Element to be deserialised.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		protected override void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// NamedElementSerializer reads the attributes it owns first; this override then adds
			// the SafetyApplication-specific ones on top.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The setters below dereference typedElement, so element has to be a SafetyApplication
			// or a subclass of it.
			FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication typedElement = (element as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication);
			// Every attribute block below follows the same rule. It is passed over once the
			// context has failed. A null string means nothing was read, and the property keeps its
			// current value. A string that TryGetValue cannot convert is reported through
			// IgnoredPropertyValue and also leaves the property unchanged, and reading goes on
			// with the next attribute.
			if ((!serializationContext.Result.Failed))
			{
				string mapStateStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "mapState");
				if ((mapStateStringValue != null))
				{
					bool mapStateValue;
					// The text is converted to bool by the modeling library's TryGetValue with the
					// current context, and MapState is assigned only when that conversion
					// succeeds.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(serializationContext, mapStateStringValue, out mapStateValue))
					{
						typedElement.MapState = mapStateValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "mapState", typeof(bool), mapStateStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				// Same pattern as mapState. An unconvertible mapDiag text is reported with its raw
				// value and the expected bool type.
				string mapDiagStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "mapDiag");
				if ((mapDiagStringValue != null))
				{
					bool mapDiagValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(serializationContext, mapDiagStringValue, out mapDiagValue))
					{
						typedElement.MapDiag = mapDiagValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "mapDiag", typeof(bool), mapDiagStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				// groupOrderId is held as a ushort, so only texts that TryGetValue can turn into a
				// value from 0 to 65535 reach the setter; any other text is reported and ignored.
				string groupOrderIdStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "groupOrderId");
				if ((groupOrderIdStringValue != null))
				{
					ushort groupOrderIdValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<ushort>(serializationContext, groupOrderIdStringValue, out groupOrderIdValue))
					{
						typedElement.GroupOrderId = groupOrderIdValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "groupOrderId", typeof(ushort), groupOrderIdStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				// Boolean flag read with the same pattern. An absent attribute leaves
				// PassificationAllowed as the element already had it.
				string passificationAllowedStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "passificationAllowed");
				if ((passificationAllowedStringValue != null))
				{
					bool passificationAllowedValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(serializationContext, passificationAllowedStringValue, out passificationAllowedValue))
					{
						typedElement.PassificationAllowed = passificationAllowedValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "passificationAllowed", typeof(bool), passificationAllowedStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				// Boolean flag. Conversion failure goes through IgnoredPropertyValue, and the
				// element keeps its prior value.
				string temporaryDeactivationAllowedStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "temporaryDeactivationAllowed");
				if ((temporaryDeactivationAllowedStringValue != null))
				{
					bool temporaryDeactivationAllowedValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(serializationContext, temporaryDeactivationAllowedStringValue, out temporaryDeactivationAllowedValue))
					{
						typedElement.TemporaryDeactivationAllowed = temporaryDeactivationAllowedValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "temporaryDeactivationAllowed", typeof(bool), temporaryDeactivationAllowedStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				// The attribute name is spelled exactly as the writer spells it ("permament"), and
				// the two must match for a round trip to restore this flag.
				string permamentDeactivationAllowedStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "permamentDeactivationAllowed");
				if ((permamentDeactivationAllowedStringValue != null))
				{
					bool permamentDeactivationAllowedValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(serializationContext, permamentDeactivationAllowedStringValue, out permamentDeactivationAllowedValue))
					{
						typedElement.PermamentDeactivationAllowed = permamentDeactivationAllowedValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "permamentDeactivationAllowed", typeof(bool), permamentDeactivationAllowedStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				// This attribute may be missing from saved files, because the writer leaves it out
				// when its text equals "10000". A missing attribute leaves the property untouched,
				// so a round trip depends on the element's starting value for that case.
				string timeoutPassificationAllowedStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "timeoutPassificationAllowed");
				if ((timeoutPassificationAllowedStringValue != null))
				{
					ushort timeoutPassificationAllowedValue;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<ushort>(serializationContext, timeoutPassificationAllowedStringValue, out timeoutPassificationAllowedValue))
					{
						typedElement.TimeoutPassificationAllowed = timeoutPassificationAllowedValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "timeoutPassificationAllowed", typeof(ushort), timeoutPassificationAllowedStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				string xmlidStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "xmlid");
				if ((xmlidStringValue != null))
				{
					int xmlidValue;
					// Parsed as int and stored in the element's lowercase xmlid member. The writer
					// always emits it, so files from this serializer normally carry it.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<int>(serializationContext, xmlidStringValue, out xmlidValue))
					{
						typedElement.xmlid = xmlidValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "xmlid", typeof(int), xmlidStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				string analogFBOutputReplacementValuesStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "analogFBOutputReplacementValues");
				if ((analogFBOutputReplacementValuesStringValue != null))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues analogFBOutputReplacementValuesValue;
					// The text must convert to a member of the TsGroupAnalogFbOutputReplaceValues
					// enumeration through TryGetValue. Unknown names are reported with the enum
					// type and ignored.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues>(serializationContext, analogFBOutputReplacementValuesStringValue, out analogFBOutputReplacementValuesValue))
					{
						typedElement.AnalogFBOutputReplacementValues = analogFBOutputReplacementValuesValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "analogFBOutputReplacementValues", typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues), analogFBOutputReplacementValuesStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				string verifyAnalogFBInputsIfStartStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "verifyAnalogFBInputsIfStart");
				if ((verifyAnalogFBInputsIfStartStringValue != null))
				{
					bool verifyAnalogFBInputsIfStartValue;
					// Boolean flag read with the same pattern as the others.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<bool>(serializationContext, verifyAnalogFBInputsIfStartStringValue, out verifyAnalogFBInputsIfStartValue))
					{
						typedElement.VerifyAnalogFBInputsIfStart = verifyAnalogFBInputsIfStartValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "verifyAnalogFBInputsIfStart", typeof(bool), verifyAnalogFBInputsIfStartStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				string notesStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "notes");
				if ((notesStringValue != null))
				{
					string notesValue;
					// Converted string-to-string. The writer leaves notes out when they are null
					// or empty, so a missing attribute usually means there were no notes, and the
					// property stays as it was.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(serializationContext, notesStringValue, out notesValue))
					{
						typedElement.Notes = notesValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "notes", typeof(string), notesStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				string userFbIdStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "userFbId");
				if ((userFbIdStringValue != null))
				{
					System.Guid userFbIdValue;
					// Parsed as a Guid. Malformed text is reported as an ignored value of type
					// Guid, and UserFbId keeps its prior value.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<System.Guid>(serializationContext, userFbIdStringValue, out userFbIdValue))
					{
						typedElement.UserFbId = userFbIdValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "userFbId", typeof(global::System.Guid), userFbIdStringValue);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				string userFbIconBackgroundColorStringValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "userFbIconBackgroundColor");
				if ((userFbIconBackgroundColorStringValue != null))
				{
					System.Drawing.Color userFbIconBackgroundColorValue;
					// Converted to a System.Drawing.Color. The writer may leave this attribute out
					// when its text equals the default literal, so a missing attribute leaves the
					// colour untouched.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<System.Drawing.Color>(serializationContext, userFbIconBackgroundColorStringValue, out userFbIconBackgroundColorValue))
					{
						typedElement.UserFbIconBackgroundColor = userFbIconBackgroundColorValue;
					}
					else
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "userFbIconBackgroundColor", typeof(global::System.Drawing.Color), userFbIconBackgroundColorStringValue);
					}
				}
			}
		}
		
		/// <summary>
		/// Loads any child elements from current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">Main deserialization context.</param>
		/// <param name="element">Element to be deserialised.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		protected override void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Children known to the base serializer are read first. The four SafetyApplication
			// wrappers are handled only if the reader is still positioned on an element
			// afterwards.
			base.ReadElements(serializationContext, element, reader);
			FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication typedElement = (element as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication);
			if ((!serializationContext.Result.Failed
						&& (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
			{
				// Static helper that receives the already typed element, so the per-relationship
				// readers can use its role collections directly.
				SafetyApplicationSerializerBase.ReadChildElements(serializationContext, typedElement, reader);
			}
		}

		/// <summary>
		/// Read children from current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">The current deserialization context.</param>
		/// <param name="element">The current deserialized element.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private static void ReadChildElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element, System.Xml.XmlReader reader)
		{
			// Wrappers may appear in any order and more than once. A repeated wrapper adds further
			// children to the same collections rather than replacing earlier ones.
			while ((!serializationContext.Result.Failed
						&& (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
			{
				// Matching uses only the local name, so a namespace prefix on the wrapper tag does
				// not affect which branch is chosen.
				switch (reader.LocalName)
				{
					case @"comments":
					{
						// An empty wrapper has no children and no end tag. Skip moves past it
						// without calling the instance reader, so the collection is left as it
						// was.
						if (reader.IsEmptyElement)
						{
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							// SkipToFirstChild enters the wrapper, the instance reader consumes
							// children until it meets a non-element node (the wrapper's end tag),
							// and Skip then steps past that end tag.
							Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationSerializerBase.ReadSafetyApplicationHasCommentsInstances(serializationContext, element, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						break;	
					}
					case @"networks":
					{
						if (reader.IsEmptyElement)
						{
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							// Same enter, read and leave sequence as for comments, with the
							// networks relationship reader doing the middle step.
							Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationSerializerBase.ReadSafetyApplicationHasNetworksInstances(serializationContext, element, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						break;	
					}
					case @"twinSAFEGroupAliasPorts":
					{
						if (reader.IsEmptyElement)
						{
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							// Same sequence for the alias ports wrapper.
							Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationSerializerBase.ReadSafetyApplicationHasTwinSAFEGroupAliasPortInstances(serializationContext, element, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						break;	
					}
					case @"variables":
					{
						if (reader.IsEmptyElement)
						{
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							// Same sequence for the variables wrapper.
							Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationSerializerBase.ReadSafetyApplicationHasVariablesInstances(serializationContext, element, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						break;	
					}
					default:
						// Any other tag ends this method without consuming the node. The caller's
						// loop in Read then reports it as unexpected and skips it.
						return;
				}
			}
		}

		/// <summary>
		/// Read all instances of 'SafetyApplicationHasComments' class at current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">The current deserialization context.</param>
		/// <param name="element">The current deserialized element.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		private static void ReadSafetyApplicationHasCommentsInstances(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element, System.Xml.XmlReader reader)
		{
			// Comments prefer the short form, in which a child names a Comment directly. A link
			// element is accepted only as a fallback. This is the reverse of the other three
			// relationships below.
			while ((!serializationContext.Result.Failed
						&& (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
			{
				// The Comment serializer returns null unless the tag belongs to Comment or a
				// non-abstract descendant of it. A null result sends control on to the link form.
				FenteFen.SALDesigner.SafetyApplicationLanguage.Comment target = serializationContext.Directory.GetSerializer(FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
				if ((target != null))
				{
					// The comment is added to the collection before its contents are read, so it
					// is already embedded when its own serializer runs. That serializer is looked
					// up by the created object's actual class, which may be a subclass of Comment.
					element.Comments.Add(target);
					serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Read(serializationContext, target, reader);
					continue;
				}
				// Fallback for a full-form link element. A link of exactly this relationship type
				// is read but reported, because the writer stores such links in short form. Links
				// of a subclass are taken silently, matching WriteChildElements, which writes only
				// those in full form.
				System.Type expectedClassType = typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments);
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments link = serializationContext.Directory.GetSerializer(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments;
				if ((link != null))
				{
					if ((link.GetType() == expectedClassType))
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments));
					}
					// The SafetyApplication end of the link is set to this element before the
					// link's own serializer reads the rest, including the other role player.
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(link, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.SafetyApplicationDomainRoleId, element);
					serializationContext.Directory.GetSerializer(link.GetDomainClass().Id).Read(serializationContext, link, reader);
				}
				else
				{
					// The child matched neither form. It is skipped without any message, so
					// unknown entries inside the comments wrapper are dropped.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Read all instances of 'SafetyApplicationHasNetworks' class at current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">The current deserialization context.</param>
		/// <param name="element">The current deserialized element.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		private static void ReadSafetyApplicationHasNetworksInstances(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element, System.Xml.XmlReader reader)
		{
			// Networks prefer the full form. A link element is tried first, matching the writer,
			// which always writes each link through its own serializer.
			while ((!serializationContext.Result.Failed
						&& (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks link = serializationContext.Directory.GetSerializer(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks;
				if ((link != null))
				{
					// The link's SafetyApplication role is bound to this element first, so the
					// link's serializer only has to resolve the network side.
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(link, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.SafetyApplicationDomainRoleId, element);
					serializationContext.Directory.GetSerializer(link.GetDomainClass().Id).Read(serializationContext, link, reader);
					continue;
				}
				// Fallback: a bare Network element is still accepted. It is reported through
				// ExpectingFullFormRelationship, then added to element.Networks to connect it to
				// this SafetyApplication before its own contents are read.
				FenteFen.SALDesigner.SafetyApplicationLanguage.Network target = serializationContext.Directory.GetSerializer(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FenteFen.SALDesigner.SafetyApplicationLanguage.Network;
				if ((target != null))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks));
					element.Networks.Add(target);
					serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Read(serializationContext, target, reader);
					continue;
				}
				// Neither a link nor a network matched, so the child is skipped without a message.
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// Read all instances of 'SafetyApplicationHasTwinSAFEGroupAliasPort' class at current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">The current deserialization context.</param>
		/// <param name="element">The current deserialized element.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		private static void ReadSafetyApplicationHasTwinSAFEGroupAliasPortInstances(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element, System.Xml.XmlReader reader)
		{
			while ((!serializationContext.Result.Failed
						&& (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
			{
				// Full link form is tried first, as for networks; on success the link's
				// SafetyApplication role is bound to this element before the link reads itself.
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort link = serializationContext.Directory.GetSerializer(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort;
				if ((link != null))
				{
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(link, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.SafetyApplicationDomainRoleId, element);
					serializationContext.Directory.GetSerializer(link.GetDomainClass().Id).Read(serializationContext, link, reader);
					continue;
				}
				// The serializer registered for TwinSAFEGroupAliasPortBase creates the instance,
				// and the result is kept only if it is a TwinSAFEGroupAliasPort. Any other result
				// counts as null and ends in the Skip below.
				FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort target = serializationContext.Directory.GetSerializer(FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort;
				if ((target != null))
				{
					// A bare port is accepted but reported as expecting the full relationship
					// form, then added to TwinSAFEGroupAliasPorts before its serializer reads it.
					FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort));
					element.TwinSAFEGroupAliasPorts.Add(target);
					serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Read(serializationContext, target, reader);
					continue;
				}
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// Read all instances of 'SafetyApplicationHasVariables' class at current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">The current deserialization context.</param>
		/// <param name="element">The current deserialized element.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		private static void ReadSafetyApplicationHasVariablesInstances(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element, System.Xml.XmlReader reader)
		{
			while ((!serializationContext.Result.Failed
						&& (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
			{
				// Variables follow the same link-first pattern as networks and alias ports.
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables link = serializationContext.Directory.GetSerializer(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables;
				if ((link != null))
				{
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(link, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.SafetyApplicationDomainRoleId, element);
					serializationContext.Directory.GetSerializer(link.GetDomainClass().Id).Read(serializationContext, link, reader);
					continue;
				}
				FenteFen.SALDesigner.SafetyApplicationLanguage.Variable target = serializationContext.Directory.GetSerializer(FenteFen.SALDesigner.SafetyApplicationLanguage.Variable.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FenteFen.SALDesigner.SafetyApplicationLanguage.Variable;
				if ((target != null))
				{
					// A bare Variable element is reported, added to element.Variables, and then
					// read by the serializer of its actual class.
					FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables));
					element.Variables.Add(target);
					serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Read(serializationContext, target, reader);
					continue;
				}
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
		}
		
		/// <summary>
		/// Tries to create an instance from current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">Main deserialization context.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		/// <param name="partition">Partition where instance will be created.</param>
		/// <returns>The instance, or null if instance for deserialisation not be found.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062")]
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The three arguments are required; a null one throws before anything is read.
			if ((serializationContext == null))
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((reader == null))
			{
				throw new System.ArgumentNullException("reader");
			}
			if ((partition == null))
			{
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.ModelElement retVal = null;
			// Without a failure and an element under the reader, the method returns null, which
			// callers take to mean the XML element does not belong to this class.
			if ((!serializationContext.Result.Failed && (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
			{
				string currentElementName = reader.LocalName;
				// An exact match on this class's own tag creates the instance here. Anything else
				// is checked against the descendant table.
				if (global::System.String.Compare(currentElementName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					retVal = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The descendant table is built once per serializer state, on the first tag
					// that is not this class's own, and kept until Reset.
					if ((this.derivedClasses == null))
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo descendantClassInfo = null;
					// For a tag found in the table, the descendant's serializer creates the
					// instance. Every such serializer is cast to SafetyApplicationSerializerBase,
					// so descendants are expected to use serializers derived from this class. A
					// tag not in the table leaves retVal null.
					if (this.derivedClasses.TryGetValue(currentElementName, out descendantClassInfo))
					{
						if ((descendantClassInfo != null))
						{
							retVal = (serializationContext.Directory.GetSerializer(descendantClassInfo.Id) as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationSerializerBase).CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Factory method for creating instance of the class from DSL:'http://FenteFen.SALDesigner/SALDesigner.SafetyApplicationLanguage'.
		/// </summary>
		/// <param name="serializationContext">Main deserialization context.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		/// <param name="partition">Partition where instance will be created.</param>
		/// <returns>Instance of 'SafetyApplication'.</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// GetAttribute gives null when the Id attribute is absent, and that case is handled by
			// the empty check below.
			string idAttribute = reader.GetAttribute("Id");
			try
			{
				System.Guid id;
				// A missing or empty Id gets a freshly generated Guid, reported through MissingId,
				// and loading goes on with that new identity.
				if (string.IsNullOrEmpty(idAttribute))
				{
					id = global::System.Guid.NewGuid();
					FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The text must be a Guid in a form the Guid constructor accepts, such as 32
					// hex digits in hyphenated groups. Text like "abc" throws FormatException and
					// is caught below.
					id = new System.Guid(idAttribute);
				}
				// The Id is passed as a property assignment at construction, so the element exists
				// in the partition with that identity from the start.
				return new FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication(partition,
					new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id));
			}
			catch (global::System.ArgumentNullException)
			{
				// All three caught exception types are handled the same way: the Id is reported as
				// an invalid Guid value with its raw text, and control falls through to return
				// null.
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idAttribute);
			}
			catch (global::System.FormatException)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idAttribute);
			}
			catch (global::System.OverflowException)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idAttribute);
			}
			// Null tells the caller that no element was created. The instance readers in this
			// class handle a null by trying the other form or skipping the XML element.
			return null;
		}
		
		/// <summary>
		/// Generates lookup table of ClassInfos for all derived classes of 'SafetyApplication'.
		/// </summary>
		/// <param name="serializationContext">Main deserialization context.</param>
		/// <param name="domainDataDirectory">Domain Data Directory.</param>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Keys use the current-culture comparer, the same comparison TryCreateInstance applies
			// to its own tag.
			this.derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			// Descendants are taken from SafetyApplicationBase's domain class in the directory
			// passed in, and a null collection leaves the table empty.
			global::System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.DomainClassId).AllDescendants;
			if ((derivedClassInfos != null))
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedClassInfos)
				{
					// Abstract classes are left out because they cannot be instantiated, so their
					// tags never resolve to a creatable class.
					if (!domainClassInfo.ImplementationClass.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
						// A descendant is entered only if it has a registered serializer with a
						// non-empty tag name. Dictionary.Add throws if two descendants report the
						// same tag.
						if ((serializer != null))
						{
							string tagName = serializer.XmlTagName;
							if ((string.IsNullOrEmpty(tagName) == false))
							{
								this.derivedClasses.Add(tagName, domainClassInfo);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Tries to create a moniker given the current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">Main deserialization context.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		/// <param name="sourceRolePlayer">Link may need it to ressurect moniker.</param>
		/// <param name="relDomainClassId">Link may need it to ressurect moniker.</param>
		/// <param name="partition">Partition where link will be loaded.</param>
		/// <returns>If xml tag was found.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062")]
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// All four arguments are required; relDomainClassId is a value type and needs no
			// check.
			if ((serializationContext == null))
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((reader == null))
			{
				throw new System.ArgumentNullException("reader");
			}
			if ((sourceRolePlayer == null))
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if ((partition == null))
			{
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.Moniker retVal = null;
			// Returns null unless the reader is on an element and the context has not failed.
			if ((!serializationContext.Result.Failed && (!reader.EOF && (reader.NodeType == System.Xml.XmlNodeType.Element))))
			{
				string elementName = reader.LocalName;
				// This class's own moniker tag is handled directly; other tags go through the
				// moniker table.
				if (global::System.String.Compare(elementName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					retVal = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built lazily, once per serializer state, and cleared by Reset along with the
					// class table.
					if ((this.derivedClassMonikers == null))
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo descendantClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(elementName, out descendantClassInfo))
					{
						if ((descendantClassInfo != null))
						{
							// A descendant's moniker tag is passed to that class's serializer,
							// which must also derive from this class for the cast to work.
							retVal = (serializationContext.Directory.GetSerializer(descendantClassInfo.Id) as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Factory method for creating a moniker given the current XmlReader position.
		/// </summary>
		/// <param name="serializationContext">Main deserialization context.</param>
		/// <param name="reader">Xml reader to load the information from.</param>
		/// <param name="sourceRolePlayer">Link may need it to ressurect moniker.</param>
		/// <param name="relDomainClassId">Link may need it to ressurect moniker.</param>
		/// <param name="partition">Partition where link will be loaded.</param>
		/// <returns>The relationship moniker.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122")]
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The reference text comes from the attribute named by MonikerAttributeName, read
			// through the helper with sourceRolePlayer as the element context.
			string monikerValue = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A missing or empty value is reported through MissingMoniker, and no moniker is
			// produced.
			if (string.IsNullOrEmpty(monikerValue))
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			// The relationship serializer named by relDomainClassId turns the text into a Moniker.
			// It is resolved against SafetyApplicationBase's class id in the partition's store.
			Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relationshipSerializer = (serializationContext.Directory.GetSerializer(relDomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer);
			Microsoft.VisualStudio.Modeling.Moniker retVal = relationshipSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.DomainClassId, monikerValue, partition.Store);
			// The moniker records the source location of the reference. Line and column are filled
			// only when the reader implements IXmlLineInfo, and otherwise keep whatever
			// MonikerizeReference gave them.
			retVal.Location = serializationContext.Location;
			System.Xml.IXmlLineInfo lineInfo = (reader as System.Xml.IXmlLineInfo);
			if ((lineInfo != null))
			{
				retVal.Line = lineInfo.LineNumber;
				retVal.Column = lineInfo.LinePosition;
			}
			return retVal;
		}
		
		/// <summary>
		/// Generates lookup table of ClassInfos for all derived classes of 'SafetyApplication'.
		/// </summary>
		/// <param name="serializationContext">Main deserialization context.</param>
		/// <param name="domainData">Domain Data.</param>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainData)
		{
			// The comparer matches the current-culture comparison in TryCreateMonikerInstance.
			this.derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassInfos = domainData.GetDomainClass(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase.DomainClassId).AllDescendants;
			if ((derivedClassInfos != null))
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo in derivedClassInfos)
				{
					// No IsAbstract check here, so an abstract descendant with a serializer and a
					// moniker tag is also entered. Duplicate moniker tags make Add throw.
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id);
					if ((serializer != null))
					{
						string tagName = serializer.MonikerTagName;
						if ((string.IsNullOrEmpty(tagName) == false))
						{
							this.derivedClassMonikers.Add(tagName, domainClassInfo);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Writes moniker of a given model element to current XmlWriter position.
		/// </summary>
		/// <param name="serializationContext">Main serialization context.</param>
		/// <param name="element">Element whose moniker should be written.</param>
		/// <param name="writer">XmlWriter to save information to.</param>
		/// <param name="sourceRolePlayer">Link might need it to calculate moniker.</param>
		/// <param name="relSerializer">Link needs it to calculate moniker.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062")]
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// All five arguments are required, and each null throws before anything is written.
			if ((serializationContext == null))
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((element == null))
			{
				throw new System.ArgumentNullException("element");
			}
			if ((writer == null))
			{
				throw new System.ArgumentNullException("writer");
			}
			if ((sourceRolePlayer == null))
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if ((relSerializer == null))
			{
				throw new System.ArgumentNullException("relSerializer");
			}
			// The relationship serializer computes the reference text from sourceRolePlayer and
			// element. It is written as a single element carrying one attribute, the form
			// CreateMonikerInstance reads back.
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
            FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
			serializationHelper.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Serializes the element to current XmlWriter position.
		/// </summary>
		/// <param name="serializationContext">Main serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">XmlWriter to save information to.</param>
		/// <param name="rootElementSettings">Settings in case that element is a root element.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062")]
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if ((serializationContext == null))
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if ((element == null))
			{
				throw new System.ArgumentNullException("element");
			}
			if ((writer == null))
			{
				throw new System.ArgumentNullException("writer");
			}
			// Only a root element with a non-empty target namespace is written in that namespace,
			// together with the domain model namespace declarations. Nested elements are written
			// with the bare tag.
			if (((rootElementSettings != null)
						&& (string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace) == false)))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (((rootElementSettings != null)
						&& (rootElementSettings.Version != null)))
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The "D" format writes the Guid as 32 hex digits in hyphenated 8-4-4-4-12 groups,
			// which the Guid constructor in CreateInstance parses back.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			// Attributes must be written while the start tag is still open, before any extension
			// or child element reaches the XmlWriter.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (((rootElementSettings != null)
						&& !serializationContext.Result.Failed))
			{
				// Extension data is written only for root elements, and only if attribute writing
				// did not fail.
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if ((!serializationContext.Result.Failed))
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// The end element is written even after a failure, so start and end tags in the output
			// stay balanced.
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Saves the class' properties as xml attributes to current XmlWriter position.
		/// </summary>
		/// <param name="serializationContext">Main serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">XmlWriter to save information to.</param>
		protected override void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			// Base attributes come first, matching the read order in ReadPropertiesFromAttributes.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication typedElement = (element as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication);
			if ((!serializationContext.Result.Failed))
			{
				// Each block checks for failure, converts the property with GetString, and writes
				// it only if that conversion did not fail. Most properties are always written,
				// whatever their value.
				bool mapStateValue = typedElement.MapState;
				string mapStateString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, mapStateValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "mapState", mapStateString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				bool mapDiagValue = typedElement.MapDiag;
				string mapDiagString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, mapDiagValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "mapDiag", mapDiagString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				// The ushort is formatted through GetString, for example 3 becomes "3", and is
				// always written.
				ushort groupOrderIdValue = typedElement.GroupOrderId;
				string groupOrderIdString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<ushort>(serializationContext, groupOrderIdValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "groupOrderId", groupOrderIdString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				bool passificationAllowedValue = typedElement.PassificationAllowed;
				string passificationAllowedString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, passificationAllowedValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "passificationAllowed", passificationAllowedString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				bool temporaryDeactivationAllowedValue = typedElement.TemporaryDeactivationAllowed;
				string temporaryDeactivationAllowedString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, temporaryDeactivationAllowedValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "temporaryDeactivationAllowed", temporaryDeactivationAllowedString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				// The attribute name keeps the same spelling the reader looks for, so the flag
				// round-trips.
				bool permamentDeactivationAllowedValue = typedElement.PermamentDeactivationAllowed;
				string permamentDeactivationAllowedString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, permamentDeactivationAllowedValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "permamentDeactivationAllowed", permamentDeactivationAllowedString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				ushort timeoutPassificationAllowedValue = typedElement.TimeoutPassificationAllowed;
				string timeoutPassificationAllowedString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<ushort>(serializationContext, timeoutPassificationAllowedValue);
				if ((!serializationContext.Result.Failed))
				{
					// A value equal to "10000" is left out unless the context asks for optional
					// defaults. For example, 10000 formats to "10000", CompareOrdinal returns 0,
					// and nothing is written; 5000 formats to "5000" and is written.
					if ((serializationContext.WriteOptionalPropertiesWithDefaultValue || (string.CompareOrdinal(timeoutPassificationAllowedString, "10000") != 0)))
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
						serializationHelper.WriteAttributeString(serializationContext, element, writer, "timeoutPassificationAllowed", timeoutPassificationAllowedString);
					}
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				// xmlid is always written, whatever its value.
				int xmlidValue = typedElement.xmlid;
				string xmlidString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<int>(serializationContext, xmlidValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "xmlid", xmlidString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues analogFBOutputReplacementValuesValue = typedElement.AnalogFBOutputReplacementValues;
				string analogFBOutputReplacementValuesString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<FenteFen.SALDesigner.SafetyApplicationLanguage.TsGroupAnalogFbOutputReplaceValues>(serializationContext, analogFBOutputReplacementValuesValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "analogFBOutputReplacementValues", analogFBOutputReplacementValuesString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				bool verifyAnalogFBInputsIfStartValue = typedElement.VerifyAnalogFBInputsIfStart;
				string verifyAnalogFBInputsIfStartString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, verifyAnalogFBInputsIfStartValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "verifyAnalogFBInputsIfStart", verifyAnalogFBInputsIfStartString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				string notesValue = typedElement.Notes;
				// Notes need no conversion because they are already a string. They are left out
				// when null or empty, so reading back leaves the property untouched.
				if ((!serializationContext.Result.Failed && !string.IsNullOrEmpty(notesValue)))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "notes", notesValue);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				System.Guid userFbIdValue = typedElement.UserFbId;
				string userFbIdString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<System.Guid>(serializationContext, userFbIdValue);
				if ((!serializationContext.Result.Failed))
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
					serializationHelper.WriteAttributeString(serializationContext, element, writer, "userFbId", userFbIdString);
				}
			}
			if ((!serializationContext.Result.Failed))
			{
				System.Drawing.Color userFbIconBackgroundColorValue = typedElement.UserFbIconBackgroundColor;
				string userFbIconBackgroundColorString = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<global::System.Drawing.Color>(serializationContext, userFbIconBackgroundColorValue);
				if ((!serializationContext.Result.Failed))
				{
					// The colour is left out when its formatted text equals this literal exactly.
					// The comparison is ordinal, so only identical text, including spacing, counts
					// as the default.
					if ((serializationContext.WriteOptionalPropertiesWithDefaultValue || (string.CompareOrdinal(userFbIconBackgroundColorString, "240, 228, 140") != 0)))
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper serializationHelper = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance;
						serializationHelper.WriteAttributeString(serializationContext, element, writer, "userFbIconBackgroundColor", userFbIconBackgroundColorString);
					}
				}
			}
		}
		
		/// <summary>
		/// Saves any child elements to current XmlWriter position.
		/// </summary>
		/// <param name="serializationContext">Main serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">XmlWriter to save information to.</param>
		protected override void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			// Base children are written first and the four wrappers after them, the same order
			// ReadElements reads them in.
			base.WriteElements(serializationContext, element, writer);
			FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication typedElement = (element as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication);
			if ((!serializationContext.Result.Failed))
			{
				SafetyApplicationSerializerBase.WriteChildElements(serializationContext, typedElement, writer);
			}
		}

		/// <summary>
		/// Writes child elements to current XmlWriter position.
		/// </summary>
		/// <param name="serializationContext">The current serialization context.</param>
		/// <param name="element">The current serialized element.</param>
		/// <param name="writer">Xml writer to save the information to.</param>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private static void WriteChildElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication element, System.Xml.XmlWriter writer)
		{
			// A wrapper is written only when there is at least one link, so empty collections
			// produce no XML at all.
			System.Collections.ObjectModel.ReadOnlyCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments> linksToComments = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments.GetLinksToComments(element);
			if ((!serializationContext.Result.Failed && (linksToComments.Count > 0)))
			{
				writer.WriteStartElement(@"comments");
				global::System.Type expectedLinkType = typeof(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments);
				foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasComments instance in linksToComments)
				{
					// The loop stops at the first failure, but WriteEndElement below still closes
					// the wrapper.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					// Links whose type is a subclass of SafetyApplicationHasComments are written
					// in full form by their own serializer. Links of exactly this type write only
					// their Comment (short form), which the reader tries first.
					if ((instance.GetType() != expectedLinkType))
					{
						serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Write(serializationContext, instance, writer);
						continue;
					}
					Microsoft.VisualStudio.Modeling.ModelElement target = instance.Comment;
					serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Write(serializationContext, target, writer);
				}
				writer.WriteEndElement();
			}
			// Networks are always written in full form, each link by the serializer of its actual
			// class, matching the reader's link-first order.
			System.Collections.ObjectModel.ReadOnlyCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks> linksToNetworks = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks.GetLinksToNetworks(element);
			if ((!serializationContext.Result.Failed && (linksToNetworks.Count > 0)))
			{
				writer.WriteStartElement(@"networks");
				foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasNetworks instance in linksToNetworks)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Write(serializationContext, instance, writer);
				}
				writer.WriteEndElement();
			}
			// Same full-form writing for alias port links; the wrapper appears only when at least
			// one link exists.
			System.Collections.ObjectModel.ReadOnlyCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort> linksToTwinSAFEGroupAliasPorts = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort.GetLinksToTwinSAFEGroupAliasPorts(element);
			if ((!serializationContext.Result.Failed && (linksToTwinSAFEGroupAliasPorts.Count > 0)))
			{
				writer.WriteStartElement(@"twinSAFEGroupAliasPorts");
				foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasTwinSAFEGroupAliasPort instance in linksToTwinSAFEGroupAliasPorts)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Write(serializationContext, instance, writer);
				}
				writer.WriteEndElement();
			}
			// Same full-form writing for variable links.
			System.Collections.ObjectModel.ReadOnlyCollection<FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables> linksToVariables = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables.GetLinksToVariables(element);
			if ((!serializationContext.Result.Failed && (linksToVariables.Count > 0)))
			{
				writer.WriteStartElement(@"variables");
				foreach (FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationHasVariables instance in linksToVariables)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Write(serializationContext, instance, writer);
				}
				writer.WriteEndElement();
			}
		}
		
		/// <summary>
		/// Calculates fully qualified name for the given model element.
		/// </summary>
		/// <param name="directory">Serializer directory. Needs to calculate qualified name.</param>
		/// <param name="element">Element whose name to calculate.</param>
		/// <returns>Qualified name.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062")]
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// Both arguments are required; a null one throws.
			if ((directory == null))
			{
				throw new System.ArgumentNullException("directory");
			}
			if ((element == null))
			{
				throw new System.ArgumentNullException("element");
			}
			FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication typedElement = (element as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication);
			string selfName = typedElement.Name;
			string containerName = null;
			// The embedding parent's serializer computes the parent's qualified name, so the path
			// is built by recursion up the embedding chain.
			Microsoft.VisualStudio.Modeling.ModelElement container = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(typedElement);
			if ((container != null))
			{
				containerName = directory.GetSerializer(container.GetDomainClass().Id).CalculateQualifiedName(directory, container);
			}
			// Worked cases with selfName "App": with no container, or an empty container name, the
			// result is "/App". With container name "Root" that is not fully qualified, it is
			// "/Root/App". With a fully qualified container name "/Root", it is "/Root/App".
			if (string.IsNullOrEmpty(containerName))
			{
				return global::System.String.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}", selfName);
			}
			else
			{
				if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(containerName))
				{
					return global::System.String.Format(global::System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", containerName, selfName);
				}
				else
				{
					return global::System.String.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", containerName, selfName);
				}
			}
		}
		
		/// <summary>
		/// Calculates the qualifier part of the moniker for the given model element.
		/// </summary>
		/// <param name="directory">Serializer directory. Needs to calculate qualified name.</param>
		/// <param name="element">Element whose moniker qualifier to calculate.</param>
		/// <returns>Moniker qualifier.</returns>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062")]
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if ((directory == null))
			{
				throw new System.ArgumentNullException("directory");
			}
			if ((element == null))
			{
				throw new System.ArgumentNullException("element");
			}
			// The qualifier is delegated to the embedding parent's serializer. With no parent, the
			// result is an empty string.
			Microsoft.VisualStudio.Modeling.ModelElement container = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement((element as FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication));
			if ((container != null))
			{
				return directory.GetSerializer(container.GetDomainClass().Id).GetMonikerQualifier(directory, container);
			}
			return string.Empty;
		}
	}
}
#pragma warning restore 1591
