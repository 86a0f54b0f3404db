#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer FunctionBlockPortSerializer for FunctionBlockPort.
	/// </summary>
	public class FunctionBlockPortSerializer : NamedElementSerializer
	{
		#region Constructor, State
		/// <summary>
		/// Default Constructor
		/// </summary>
		public FunctionBlockPortSerializer() : base()
		{
		}

		/// <summary>
		/// Reset to initial serializer state
		/// </summary>
		public override void Reset()
		{
			// Both lookup tables are dropped so the next read rebuilds them against whatever
			// domain data directory and serializer directory are in use then.
			base.Reset();

			// Reset lookup tables
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion Constructor, State

		/// <summary>
		/// Gets the XmlTagName
		/// </summary>
		public override global::System.String XmlTagName
		{
			// An empty tag name marks this serializer as the abstract base. The lookup tables skip
			// empty names, so tags resolve only to concrete descendants.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the MonikerTagName.
		/// </summary>
		public override global::System.String MonikerTagName
		{
			// An empty moniker tag name keeps this base out of the moniker lookup table.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the MonikerAttributeName.
		/// </summary>
		public override global::System.String MonikerAttributeName
		{
			// Left empty on this base; CreateMonikerInstance passes it straight to ReadAttribute,
			// so a meaningful value has to come from a derived serializer.
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		#region Read
		/// <summary>
		/// Reads an element..
		/// element can be read either as attributes or elements...see Write
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="element">element instance to read into</param>
		/// <param name="reader">reader to read XML</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// FunctionBlockPort is an abstract class and should not be serialized.
			throw new global::System.NotSupportedException();
		}

		/// <summary>
		/// Reads properties as attributes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext token.</param>
		/// <param name="element">The element for which properties are read.</param>
		/// <param name="reader">Reader to read the XML.</param>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort modelElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			// Every attribute is guarded by the failure flag, so once one step fails the remaining
			// attributes are not read. A missing attribute leaves the property at its current
			// value, normally its default.
			if(!serializationContext.Result.Failed)
			{
				string valueAttributeValue0 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "portName");
				if(valueAttributeValue0 != null)
				{
					global::System.String valueValue0;
					// A value that cannot be converted is reported through IgnoredPropertyValue
					// and the property keeps its previous value, so loading goes on instead of
					// stopping.
					if(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, valueAttributeValue0, out valueValue0))
					{
						modelElement.PortName = valueValue0;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "portName", typeof(global::System.String), valueAttributeValue0);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string valueAttributeValue1 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "portNum");
				if(valueAttributeValue1 != null)
				{
					global::System.Int32 valueValue1;
					// Integers go through the same conversion. For example, portNum="3" sets
					// PortNum to 3, while portNum="x" leaves it unchanged and reports a warning.
					if(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, valueAttributeValue1, out valueValue1))
					{
						modelElement.PortNum = valueValue1;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "portNum", typeof(global::System.Int32), valueAttributeValue1);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string valueAttributeValue2 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "objectIndex");
				if(valueAttributeValue2 != null)
				{
					global::System.Int32 valueValue2;
					if(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, valueAttributeValue2, out valueValue2))
					{
						modelElement.ObjectIndex = valueValue2;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "objectIndex", typeof(global::System.Int32), valueAttributeValue2);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string valueAttributeValue3 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "varId");
				if(valueAttributeValue3 != null)
				{
					global::System.Int32 valueValue3;
					if(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, valueAttributeValue3, out valueValue3))
					{
						modelElement.VarId = valueValue3;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "varId", typeof(global::System.Int32), valueAttributeValue3);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string valueAttributeValue4 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "filter");
				if(valueAttributeValue4 != null)
				{
					global::System.Int32 valueValue4;
					if(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, valueAttributeValue4, out valueValue4))
					{
						modelElement.Filter = valueValue4;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "filter", typeof(global::System.Int32), valueAttributeValue4);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string valueAttributeValue5 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "portDataType");
				if(valueAttributeValue5 != null)
				{
					global::System.Int32 valueValue5;
					if(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, valueAttributeValue5, out valueValue5))
					{
						modelElement.PortDataType = valueValue5;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "portDataType", typeof(global::System.Int32), valueAttributeValue5);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				// The attribute is named assignedVariable, but it feeds the
				// AssignedVariablePreVariable property. WritePropertiesAsAttributes writes the
				// same pair, so both names must change together.
				string valueAttributeValue6 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "assignedVariable");
				if(valueAttributeValue6 != null)
				{
					global::System.String valueValue6;
					if(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, valueAttributeValue6, out valueValue6))
					{
						// The value is set through the domain property's metadata rather than the
						// CLR setter. Both end up storing AssignedVariablePreVariable on the
						// element.
						modelElement.Partition.DomainDataDirectory.GetDomainProperty(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.AssignedVariablePreVariableDomainPropertyId).SetValue(modelElement, valueValue6);
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "assignedVariable", typeof(global::System.String), valueAttributeValue6);
					}
				}
			}
			if(!serializationContext.Result.Failed)
			{
				string valueAttributeValue7 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "notes");
				if(valueAttributeValue7 != null)
				{
					global::System.String valueValue7;
					if(global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, valueAttributeValue7, out valueValue7))
					{
						modelElement.Notes = valueValue7;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "notes", typeof(global::System.String), valueAttributeValue7);
					}
				}
			}
		}

		/// <summary>
		/// Reads all children for this element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="element">element instance for which elements are being read</param>
		/// <param name="reader">reader to read XML</param>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort modelElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			// Children are read only when the reader sits on an element start. End tags, text and
			// end of file leave the element without children.
			if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				ReadChildElements(serializationContext, modelElement, reader);
			}
		}

		/// <summary>
		/// Reads a sequence of child elements for an element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="element">element to read into</param>
		/// <param name="reader">reader to read XML</param>
		private static void ReadChildElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element, global::System.Xml.XmlReader reader)
		{
			// The wrapper elements may come in any order and may repeat. Each pass consumes
			// exactly one wrapper, so the loop always advances.
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				switch(reader.LocalName)
				{
					case "targetFunctionBlockPorts":
						// A self-closing wrapper has no children, so it is skipped whole. Calling
						// SkipToFirstChild on it would step past the wrapper.
						if(!reader.IsEmptyElement)
						{
							// This moves from the wrapper's start tag onto its first child, which
							// is where the per-link readers expect to start.
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortSerializer.ReadWiredLinkInstances(serializationContext, element, reader);
							// This consumes the wrapper's end tag after the items are read,
							// leaving the reader on the next sibling.
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						break;
					case "portMappings":
						if(!reader.IsEmptyElement)
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortSerializer.ReadFunctionBlockPortHasPortMappingsInstances(serializationContext, element, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						break;
					case "functionBlockPortReferences":
						if(!reader.IsEmptyElement)
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortSerializer.ReadGlobalReferenceLinkInstances(serializationContext, element, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						break;
					case "localRefLinkTargetFBPorts":
						if(!reader.IsEmptyElement)
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortSerializer.ReadLocalReferenceLinkInstances(serializationContext, element, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						break;
					case "fbPortGlobalVariableReferences":
						if(!reader.IsEmptyElement)
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortSerializer.ReadFunctionBlockPortHasFbPortGlobalVariableReferencesInstances(serializationContext, element, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						break;
					default:
						// An unknown tag ends child reading and leaves the reader on that element,
						// so the caller decides what to do with it. Any known wrappers after it
						// are not read here.
						return;
				}
			}
		}

		/// <summary>
		/// Reads a sequence of WiredLink relationship instances
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="element">element for which instances are being read</param>
		/// <param name="reader">reader to read XML</param>
		private static void ReadWiredLinkInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element, global::System.Xml.XmlReader reader)
		{
			// Each pass consumes one child element, either through a serializer's Read or through
			// Skip. That keeps the loop moving even over items it does not recognize.
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink instance = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink;
				if (instance != null)
				{
					// Set target
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(instance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.SourceFunctionBlockPortDomainRoleId, element);

					// Read link instance from Xml
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Read(serializationContext, instance, reader);
				}
				else
				{
					// This may be an improperly serialized relationship (source)-->(target)
					global::Microsoft.VisualStudio.Modeling.Moniker targetMoniker = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.DomainClassId).TryCreateMonikerInstance(serializationContext, reader, element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.DomainClassId, element.Partition);
					if (targetMoniker != null)
					{
						// It is an improperly serialized relationship (source)-->(target)
						// Throw a warning message, and still create a relationship.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink));

						// create instance
						new global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink(element.Partition,
							new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.SourceFunctionBlockPortDomainRoleId, element),
							new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.TargetFunctionBlockPortDomainRoleId, (global::Microsoft.VisualStudio.Modeling.Moniker)targetMoniker));
						// Nothing has read the short-form element, so it must be skipped here.
						// Otherwise the loop would see the same element again and never end.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
					else
					{
						// It is not a recognized type, skip it.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Reads a sequence of FunctionBlockPortHasPortMappings relationship instances
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="element">element for which instances are being read</param>
		/// <param name="reader">reader to read XML</param>
		private static void ReadFunctionBlockPortHasPortMappingsInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element, global::System.Xml.XmlReader reader)
		{
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings instance = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings;
				if (instance != null)
				{
					// Set target
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(instance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings.FunctionBlockPortDomainRoleId, element);

					// Read link instance from Xml
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Read(serializationContext, instance, reader);
				}
				else
				{
					// This may be an improperly serialized embedding
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping portMapping = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMappingBase.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.PortMapping;
					// Short form: the mapping itself appears without its relationship element. It
					// is treated as a PortMapping after creation through the PortMappingBase
					// serializer. An element of another PortMappingBase kind fails the cast and is
					// skipped.
					if (portMapping != null)
					{
						// It is an improperly serialized embedding.
						// Throw a warning message, and still create the model element.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings));

						// create instance
						element.PortMappings.Add(portMapping);

						// Read path element instance from Xml
						serializationContext.Directory.GetSerializer(portMapping.GetDomainClass().Id).Read(serializationContext, portMapping, reader);
					}
					else
					{
						// It is not a recognized type, skip it.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Reads a sequence of GlobalReferenceLink relationship instances
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="element">element for which instances are being read</param>
		/// <param name="reader">reader to read XML</param>
		private static void ReadGlobalReferenceLinkInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element, global::System.Xml.XmlReader reader)
		{
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink instance = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink;
				if (instance != null)
				{
					// Set target
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(instance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink.FunctionBlockPortDomainRoleId, element);

					// Read link instance from Xml
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Read(serializationContext, instance, reader);
				}
				else
				{
					// This may be an improperly serialized embedding
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference functionBlockPortReference = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortReference;
					// Short form of the global reference link: the embedded reference appears
					// without its relationship element. It is accepted with a warning, embedded in
					// this port, and then read in full.
					if (functionBlockPortReference != null)
					{
						// It is an improperly serialized embedding.
						// Throw a warning message, and still create the model element.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink));

						// create instance
						element.FunctionBlockPortReferences.Add(functionBlockPortReference);

						// Read path element instance from Xml
						serializationContext.Directory.GetSerializer(functionBlockPortReference.GetDomainClass().Id).Read(serializationContext, functionBlockPortReference, reader);
					}
					else
					{
						// It is not a recognized type, skip it.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Reads a sequence of LocalReferenceLink relationship instances
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="element">element for which instances are being read</param>
		/// <param name="reader">reader to read XML</param>
		private static void ReadLocalReferenceLinkInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element, global::System.Xml.XmlReader reader)
		{
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink instance = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink;
				if (instance != null)
				{
					// Set target
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(instance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.SourceFunctionBlockPortDomainRoleId, element);

					// Read link instance from Xml
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Read(serializationContext, instance, reader);
				}
				else
				{
					// This may be an improperly serialized relationship (source)-->(target)
					global::Microsoft.VisualStudio.Modeling.Moniker targetMoniker = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.DomainClassId).TryCreateMonikerInstance(serializationContext, reader, element, global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.DomainClassId, element.Partition);
					// Short form of the local reference link. As with wired links, this port
					// becomes the source and the moniker is the target port, resolved later.
					if (targetMoniker != null)
					{
						// It is an improperly serialized relationship (source)-->(target)
						// Throw a warning message, and still create a relationship.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink));

						// create instance
						new global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink(element.Partition,
							new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.SourceFunctionBlockPortDomainRoleId, element),
							new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.TargetFunctionBlockPortDomainRoleId, (global::Microsoft.VisualStudio.Modeling.Moniker)targetMoniker));
						// This consumes the short-form element, which nothing else reads.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
					else
					{
						// It is not a recognized type, skip it.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Reads a sequence of FunctionBlockPortHasFbPortGlobalVariableReferences relationship instances
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="element">element for which instances are being read</param>
		/// <param name="reader">reader to read XML</param>
		private static void ReadFunctionBlockPortHasFbPortGlobalVariableReferencesInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element, global::System.Xml.XmlReader reader)
		{
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences instance = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences;
				if (instance != null)
				{
					// Set target
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(instance, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences.FunctionBlockPortDomainRoleId, element);

					// Read link instance from Xml
					serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id).Read(serializationContext, instance, reader);
				}
				else
				{
					// This may be an improperly serialized embedding
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference fbPortGlobalVariableReference = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FbPortGlobalVariableReference;
					// Short form of the global variable reference embedding. It is accepted with a
					// warning, added to this port, and then read in full.
					if (fbPortGlobalVariableReference != null)
					{
						// It is an improperly serialized embedding.
						// Throw a warning message, and still create the model element.
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences));

						// create instance
						element.FbPortGlobalVariableReferences.Add(fbPortGlobalVariableReference);

						// Read path element instance from Xml
						serializationContext.Directory.GetSerializer(fbPortGlobalVariableReference.GetDomainClass().Id).Read(serializationContext, fbPortGlobalVariableReference, reader);
					}
					else
					{
						// It is not a recognized type, skip it.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Creates an element instance based on the reader content
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="reader">reader associated with element being serialized that provides hints on which instance to create</param>
		/// <param name="partition">partition in which to create element</param>
		/// <returns>new element</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Arguments are checked up front so a null shows up as ArgumentNullException rather
			// than a failure deep inside a lookup.
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			if (partition == null) throw new global::System.ArgumentNullException("partition");

			// Null is returned when the context has already failed, when the reader is not on an
			// element start, or when the tag is not known.
			global::Microsoft.VisualStudio.Modeling.ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;

				// Construct a lookup table from XmlTagName to DomainClass
				if (this.derivedClasses == null)
				{
					this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
				// An unknown tag, or a table entry holding null, leaves the result null. Callers
				// treat null as "not this kind of element" and either try the short form or skip
				// the element.
				if (this.derivedClasses.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
				{
					// The work is handed to the serializer registered for the concrete class. That
					// serializer must derive from FunctionBlockPortSerializer, or the cast yields
					// null and the call throws NullReferenceException. This class's own
					// CreateInstance is never reached this way because its empty tag name keeps it
					// out of the table.
					result = ((serializationContext.Directory.GetSerializer(derivedClass.Id)) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortSerializer).CreateInstance(serializationContext, reader, partition);
				}
			}
			return result;
		}

		/// <summary>
		/// Creates an element instance based on the reader content
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="reader">reader associated with element being serialized that provides hints on which instance to create</param>
		/// <param name="partition">partition in which to create element</param>
		/// <returns>new element</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// This method should not be called.
			throw new global::System.NotSupportedException();
		}

		/// <summary>
		/// Constructs a map from XmlTagName to DomainClass
		/// Note: all XmlTagNames need to be unique.
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="domainDataDirectory">domain data directory</param>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// The table is built lazily, once per serializer instance, and kept until Reset. The
			// comparer is culture-sensitive, so a tag only matches an entry that is equal under
			// the current culture. Dictionary.Add throws ArgumentException when two concrete
			// descendants report the same XmlTagName, so tag names must be unique across the
			// FunctionBlockPort hierarchy.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedFBClasses = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.DomainClassId).AllDescendants;
			if (allDerivedFBClasses != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in allDerivedFBClasses)
				{
					// Abstract descendants are left out because no instance of them can be
					// created. Only concrete classes can be the target of a tag lookup in
					// TryCreateInstance.
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;

							// Add XmlTagName if it is not empty
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// A serializer with an empty tag name is never added. That is why
								// this abstract base, whose XmlTagName is empty, cannot be picked
								// for its own tags.
								this.derivedClasses.Add(xmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates a moniker based on the reader content
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="reader">reader associated with element being serialized that provides hints on which instance to create</param>
		/// <param name="sourceRolePlayer">source role player for a role in which this element is being embedded</param>
		/// <param name="relDomainClassId">relationship domain class id in which this element is being embedded</param>
		/// <param name="partition">partition in which to create moniker</param>
		/// <returns>new moniker</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The source role player is required because the moniker is resolved relative to it.
			if (serializationContext == null) throw new global::System.ArgumentNullException("serializationContext");
			if (reader == null) throw new global::System.ArgumentNullException("reader");
			if (sourceRolePlayer == null) throw new global::System.ArgumentNullException("sourceRolePlayer");
			if (partition == null) throw new global::System.ArgumentNullException("partition");

			global::Microsoft.VisualStudio.Modeling.Moniker result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string xmlTagName = reader.LocalName;

				// Construct a lookup table from XmlTagName to DomainClass
				if (this.derivedClassMonikers == null)
				{
					this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
				if (this.derivedClassMonikers.TryGetValue(xmlTagName, out derivedClass) && derivedClass != null)
				{
					// This dispatches the same way as TryCreateInstance, and the same cast rule
					// applies. CreateMonikerInstance on the derived serializer reads the moniker
					// attribute that serializer names.
					result = ((serializationContext.Directory.GetSerializer(derivedClass.Id)) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortSerializer).CreateMonikerInstance(serializationContext,reader,sourceRolePlayer,relDomainClassId,partition);
				}
			}
			return result;
		}

		/// <summary>
		/// Creates a moniker based on the reader content
		/// </summary>
		/// <param name="serializationContext">SerializationContext token</param>
		/// <param name="reader">reader associated with element being serialized that provides hints on which instance to create</param>
		/// <param name="sourceRolePlayer">source role player for a role in which this element is being embedded</param>
		/// <param name="relDomainClassId">relationship domain class id in which this element is being embedded</param>
		/// <param name="partition">partition in which to create moniker</param>
		/// <returns>new moniker</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// MonikerAttributeName is empty on this class, so the call only means something on a
			// derived serializer that overrides it. A missing or empty attribute reports
			// MissingMoniker and returns null, and the caller then skips the element.
			string monikerString = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerString))
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			// The relationship serializer turns the string into a moniker that is resolved later,
			// so the target port need not be loaded yet. It must be a
			// DomainRelationshipXmlSerializer, or the cast yields null and the call throws.
			global::Microsoft.VisualStudio.Modeling.Moniker moniker =
				(serializationContext.Directory.GetSerializer(relDomainClassId) as global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer).MonikerizeReference(
				serializationContext, sourceRolePlayer, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.DomainClassId,
				monikerString, partition.Store);

			// File, line and column are stored on the moniker so that an unresolved reference
			// reported after loading can point back to its place in the file. Readers without
			// IXmlLineInfo leave the line and column unset.
			moniker.Location = serializationContext.Location;
			global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		/// <summary>
		/// Constructs a map from Moniker Tag Name to DomainClass
		/// Note: all MonikerTagNames need to be unique.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// The moniker table follows the same rules as the instance table: lazy,
			// culture-sensitive, and Add throws on a duplicate moniker tag name.
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedFBClasses = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.DomainClassId).AllDescendants;
			if (allDerivedFBClasses != null)
			{
				// Unlike the instance table, abstract descendants are not filtered out here. A
				// moniker only refers to an element and does not create one, so any descendant
				// whose serializer reports a moniker tag name gets an entry.
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in allDerivedFBClasses)
				{
					{
						{
							global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
							if (serializer != null)
							{
								string monikerTagName = serializer.MonikerTagName;

								// Add XmlTagName if it is not empty
								if (!string.IsNullOrEmpty(monikerTagName))
								{
									this.derivedClassMonikers.Add(monikerTagName, derivedClass);
								}
							}
						}
					}
				}
			}
		}
		#endregion Read

		#region Write
		/// <summary>
		/// Write a moniker.
		/// </summary>
		/// <param name="serializationContext">SerializationContext token.</param>
		/// <param name="element">Model Element being moniker.</param>
		/// <param name="writer">writer to write XML.</param>
		/// <param name="sourceRolePlayer">Source role player for a role in which this element is being embedded.</param>
		/// <param name="relSerializer">serializer of the relationship in which this element is being embedded.</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// A port cannot be written as a moniker. This reports an error through the context and
			// writes nothing.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "FunctionBlockPort");
		}

		/// <summary>
		/// Writes an element..
		/// element can be read either as attributes or elements...see Write
		/// </summary>
		/// <param name="serializationContext">SerializationContext token.</param>
		/// <param name="element">Model Element being serialized.</param>
		/// <param name="writer">writer to write XML.</param>
		/// <param name="rootElementSettings">root element write settings.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			// FunctionBlockPort is an abstract class and should not be serialized.
			throw new global::System.NotSupportedException();
		}

		/// <summary>
		/// Writes properties as attributes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext token.</param>
		/// <param name="element">The element for which properties are writen.</param>
		/// <param name="writer">Writer to write the XML.</param>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort modelElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			// As on read, each attribute is written only while the context has not failed, so the
			// output stops at the first failing step.
			if(!serializationContext.Result.Failed)
			{
				// Property portName with property name PortName, type System.String
				global::System.String portNameValue = modelElement.PortName;
				// Null and empty names are not written. On load the missing attribute leaves the
				// property at its default, so an empty name comes back as that default.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(portNameValue))
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
						serializationContext, element, writer,
						"portName", portNameValue);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				// Property portNum with property name PortNum, type System.Int32
				global::System.Int32 portNumValue = modelElement.PortNum;
				// Integer properties are always written, including zero. For example, PortNum 0 is
				// written as portNum="0".
				string portNumValueToWrite = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, portNumValue);

				if (!serializationContext.Result.Failed)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
						serializationContext, element, writer,
						"portNum", portNumValueToWrite);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				// Property objectIndex with property name ObjectIndex, type System.Int32
				global::System.Int32 objectIndexValue = modelElement.ObjectIndex;
				string objectIndexValueToWrite = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, objectIndexValue);

				if (!serializationContext.Result.Failed)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
						serializationContext, element, writer,
						"objectIndex", objectIndexValueToWrite);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				// Property varId with property name VarId, type System.Int32
				global::System.Int32 varIdValue = modelElement.VarId;
				string varIdValueToWrite = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, varIdValue);

				if (!serializationContext.Result.Failed)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
						serializationContext, element, writer,
						"varId", varIdValueToWrite);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				// Property filter with property name Filter, type System.Int32
				global::System.Int32 filterValue = modelElement.Filter;
				string filterValueToWrite = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, filterValue);

				if (!serializationContext.Result.Failed)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
						serializationContext, element, writer,
						"filter", filterValueToWrite);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				// Property portDataType with property name PortDataType, type System.Int32
				global::System.Int32 portDataTypeValue = modelElement.PortDataType;
				string portDataTypeValueToWrite = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, portDataTypeValue);

				if (!serializationContext.Result.Failed)
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
						serializationContext, element, writer,
						"portDataType", portDataTypeValueToWrite);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				// Property assignedVariable with property name AssignedVariablePreVariable, type System.String
				global::System.String assignedVariableValue = modelElement.AssignedVariablePreVariable;
				// An empty assigned variable is left out, the same way as portName and notes.
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(assignedVariableValue))
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
						serializationContext, element, writer,
						"assignedVariable", assignedVariableValue);
				}
			}
			if(!serializationContext.Result.Failed)
			{
				// Property notes with property name Notes, type System.String
				global::System.String notesValue = modelElement.Notes;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(notesValue))
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(
						serializationContext, element, writer,
						"notes", notesValue);
				}
			}
		}

		/// <summary>
		/// Writes all children for this element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext token.</param>
		/// <param name="element">The element for which child elements are write.</param>
		/// <param name="writer">Writer to write the XML.</param>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort modelElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			// Child wrappers are written after the attributes, since XmlWriter cannot add
			// attributes once child content has started.
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, modelElement, writer);
			}
		}

		/// <summary>
		/// Writes a sequence of child elements for an element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext token.</param>
		/// <param name="element">The element for which child elements are write.</param>
		/// <param name="writer">Writer to write the XML.</param>
		private static void WriteChildElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort element, global::System.Xml.XmlWriter writer)
		{
			// Fetch all elements for this container
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink> allTargetFunctionBlockPorts = global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink.GetLinksToTargetFunctionBlockPorts(element);
			// An empty collection writes no wrapper at all. ReadChildElements accepts a missing
			// wrapper, so this round-trips to an empty collection.
			if (!serializationContext.Result.Failed && allTargetFunctionBlockPorts.Count > 0)
			{
				writer.WriteStartElement("targetFunctionBlockPorts");
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLink targetFunctionBlockPortsItem in allTargetFunctionBlockPorts)
				{
					// The loop stops at the first failed item, but the wrapper is still closed
					// below, so the element nesting in the output stays balanced.
					if (serializationContext.Result.Failed)
					{
						break;
					}

					// Serialize targetFunctionBlockPortsItem
					serializationContext.Directory.GetSerializer(targetFunctionBlockPortsItem.GetDomainClass().Id).Write(serializationContext, targetFunctionBlockPortsItem, writer);
				}
				// The wrapper is closed even after a break, matching the start element written
				// above.
				writer.WriteEndElement();
			}

			// Fetch all elements for this container
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings> allPortMappings = global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings.GetLinksToPortMappings(element);
			// Mappings are written in their full form, as relationship elements. That is the form
			// ReadFunctionBlockPortHasPortMappingsInstances expects without a warning.
			if (!serializationContext.Result.Failed && allPortMappings.Count > 0)
			{
				writer.WriteStartElement("portMappings");
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasPortMappings portMappingsItem in allPortMappings)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}

					// Serialize portMappingsItem
					serializationContext.Directory.GetSerializer(portMappingsItem.GetDomainClass().Id).Write(serializationContext, portMappingsItem, writer);
				}
				writer.WriteEndElement();
			}

			// Fetch all elements for this container
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink> allFunctionBlockPortReferences = global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink.GetLinksToFunctionBlockPortReferences(element);
			// The wrapper is named after the relationship, functionBlockPortReferences.
			// ReadChildElements matches the same tag, so the two must change together.
			if (!serializationContext.Result.Failed && allFunctionBlockPortReferences.Count > 0)
			{
				writer.WriteStartElement("functionBlockPortReferences");
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.GlobalReferenceLink functionBlockPortReferencesItem in allFunctionBlockPortReferences)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}

					// Serialize functionBlockPortReferencesItem
					serializationContext.Directory.GetSerializer(functionBlockPortReferencesItem.GetDomainClass().Id).Write(serializationContext, functionBlockPortReferencesItem, writer);
				}
				writer.WriteEndElement();
			}

			// Fetch all elements for this container
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink> allLocalRefLinkTargetFBPorts = global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink.GetLinksToLocalRefLinkTargetFBPorts(element);
			// The wrapper tag localRefLinkTargetFBPorts must match the case in ReadChildElements.
			if (!serializationContext.Result.Failed && allLocalRefLinkTargetFBPorts.Count > 0)
			{
				writer.WriteStartElement("localRefLinkTargetFBPorts");
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.LocalReferenceLink localRefLinkTargetFBPortsItem in allLocalRefLinkTargetFBPorts)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}

					// Serialize localRefLinkTargetFBPortsItem
					serializationContext.Directory.GetSerializer(localRefLinkTargetFBPortsItem.GetDomainClass().Id).Write(serializationContext, localRefLinkTargetFBPortsItem, writer);
				}
				writer.WriteEndElement();
			}

			// Fetch all elements for this container
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences> allFbPortGlobalVariableReferences = global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences.GetLinksToFbPortGlobalVariableReferences(element);
			// This is the last wrapper written. The reader accepts any order, so this order only
			// affects how the file looks.
			if (!serializationContext.Result.Failed && allFbPortGlobalVariableReferences.Count > 0)
			{
				writer.WriteStartElement("fbPortGlobalVariableReferences");
				foreach (global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortHasFbPortGlobalVariableReferences fbPortGlobalVariableReferencesItem in allFbPortGlobalVariableReferences)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}

					// Serialize fbPortGlobalVariableReferencesItem
					serializationContext.Directory.GetSerializer(fbPortGlobalVariableReferencesItem.GetDomainClass().Id).Write(serializationContext, fbPortGlobalVariableReferencesItem, writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Calculates the Fully Qualified Name for an element
		/// The namespace portion is based on the ownership hierarchy.
		/// </summary>
		/// <param name="directory">directory to use to calculate</param>
		/// <param name="element">element involved in calculation</param>
		/// <returns>Fully Qualified Name of the element</returns>
		public override global::System.String CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			if (element == null) throw new global::System.ArgumentNullException("element");

			// Generate name based off this class, and name of this instance
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort modelElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			// A port whose Name is empty still gets a path. For example, no owner gives "/".
			string fqName = modelElement.Name;
			// Find embedding container for namespace
			string namespaceName = null;
			// The qualifier comes from the embedding owner, worked out recursively up the
			// ownership chain.
			global::Microsoft.VisualStudio.Modeling.ModelElement owner = global::Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(modelElement);
			if (owner != null)
			{
				namespaceName = directory.GetSerializer(owner.GetDomainClass().Id).CalculateQualifiedName(directory, owner);
			}
			// Compute namespace
			if (string.IsNullOrEmpty(namespaceName))
			{
				// With no owner, or an owner whose name is empty, the path is rooted at the port.
				// For example, a port named P gives "/P".
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}", fqName);
			}
			else if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(namespaceName))
			{
				// An owner path that is already fully qualified is used as it is. For example,
				// owner "/B" and port P give "/B/P".
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", namespaceName, fqName);
			}
			else
			{
				// Otherwise a leading slash is added. For example, owner "B" and port P give
				// "/B/P".
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", namespaceName, fqName);
			}
		}

		/// <summary>
		/// Calculates the Monkier Qualifier based on the ownership hierarchy
		/// </summary>
		/// <param name="directory">directory to use to calculate</param>
		/// <param name="element">element involved in calculation</param>
		/// <returns>The moniker qualifier name of the element</returns>
		public override global::System.String GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// Calculate a relative name based on the owner
			if (directory == null) throw new global::System.ArgumentNullException("directory");
			if (element == null) throw new global::System.ArgumentNullException("element");

			// Generate name based off this class, and name of this instance
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort modelElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort;
			// Find embedding container
			global::Microsoft.VisualStudio.Modeling.ModelElement owner = global::Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(modelElement);
			// The moniker qualifier comes only from the owner; the port's own name plays no part.
			if (owner != null)
			{
				// Calculate name from owner's name
				return directory.GetSerializer(owner.GetDomainClass().Id).GetMonikerQualifier(directory, owner);
			}
			// An element without an embedding owner has no qualifier.
			return string.Empty;
		}
		#endregion Write

		#region Private Data
		/// <summary>
		/// This maps an XML tag to a concrete descendant class. It is null until first use and
		/// cleared by Reset.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// This maps a moniker tag to a descendant class, abstract ones included. It is null until
		/// first use and cleared by Reset.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		#endregion
	}
}
#pragma warning restore 1591
