#pragma warning disable 1591  // Disable warnings due to missing XML comments

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// The base serializer for UserFunctionBlockSerializer, which is a serializer for a concrete class.
	/// </summary>
	public abstract class UserFunctionBlockSerializerBase : FunctionBlockBaseSerializer
	{
		#region Fields
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		#endregion

		#region Constructor

		/// <summary>
		/// Protected constructor of UserFunctionBlockSerializerBase. To create an instance of this class use <see cref="UserFunctionBlockSerializer"/>.
		/// </summary>
		protected UserFunctionBlockSerializerBase()
		{
		}
		#endregion

		#region Reset
		/// <summary>
		/// This serializer can be re-used, Call Reset() to reset state.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both tables makes the next TryCreateInstance or TryCreateMonikerInstance
			// rebuild them from the current directory, so a reused serializer does not keep tag
			// mappings from an earlier store.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion // Reset

		#region DomainClassXmlSerializer Overrides

		#region Properties

		/// <summary>
		/// Gets the XML tag used by this serializer for the root tag.
		/// </summary>
		public override global::System.String XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return @"userFunctionBlock"; }
		}

		/// <summary>
		/// Gets the XML tag used by this serializer to represent a moniker for references to the object. 
		/// </summary>
		public override global::System.String MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return @"userFunctionBlockMoniker"; }
		}

		/// <summary>
		/// Gets the name of the moniker attribute.
		/// </summary>
		public override global::System.String MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return @"name"; }
		}
		#endregion // Properties

		#region Read
		/// <summary>
		/// Restores the element from the serialized form using the supplied XmlReader.
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize</param>
		/// <param name="element">element on which to operate.</param>
		/// <param name="reader">XmlReader.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			#region Validate Inputs
			if(serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			#endregion // Validate Inputs

			// Read Properties in attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Child reading is skipped once any earlier step has failed, and for a self-closing
			// tag, where SkipToFirstChild would otherwise move past this element into the next
			// sibling.
			if(!serializationContext.Result.Failed &&
				!reader.IsEmptyElement)
			{
				// If the reader has any child elements they will follow the properties
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

				// Extension data is read before the known children, so it must come first inside
				// the element; Write emits it in the same position.
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// ReadElements may return early on a tag it does not recognise, so this loop
				// reports that tag, skips it, and retries until only end tags or end of file
				// remain.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
				{
					// Read all child elements
					ReadElements(serializationContext, element, reader);

					// If we're seeing an element here we didn't expect to find, there is something wrong; issue a message and skip them.
					if(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}

			// Always consumes the element's end tag, or the whole element when it is empty or
			// reading stopped early, so the caller's reader sits on the next sibling. Removing it
			// would make the parent re-read this block's closing tag.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
	
		}
		#endregion

		#region Read Attributes

		/// <summary>
		/// Reads properties from attributes of the specified classification. Make sure if you add additional
		/// portions in the overrides to call base to read your attributes.
		/// </summary>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> to use.</param>
		/// <param name="element">Element on which to operate and populate with properties read.</param>
		/// <param name="reader">The <see cref="global::System.Xml.XmlReader"/> to read from. The reader is positioned on the node prior to the call.</param>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The cast yields null for an element that is not a UserFunctionBlock, and the
			// property setters below would then throw. Callers must pass only this class or a
			// subclass of it.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock instance = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;


			// Reading domain property: SchematicGuid
			if(!serializationContext.Result.Failed)
			{
				string schematicGuid = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "schematicGuid");
				// A missing attribute leaves the property at its current value. A value that
				// cannot be parsed is reported and ignored, and reading goes on.
				if (schematicGuid != null)
				{
					System.Guid value;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<global::System.Guid>(serializationContext, schematicGuid, out value))
					{
						instance.SchematicGuid = value;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "schematicGuid", typeof(global::System.Guid), schematicGuid);
					}
				}
			}
	
			// Reading domain property: LibraryGuid
			if(!serializationContext.Result.Failed)
			{
				string libraryGuid = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "libraryGuid");
				if (libraryGuid != null)
				{
					System.Guid value;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<global::System.Guid>(serializationContext, libraryGuid, out value))
					{
						instance.LibraryGuid = value;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "libraryGuid", typeof(global::System.Guid), libraryGuid);
					}
				}
			}
	
			// Reading domain property: UfbDefCrc
			if(!serializationContext.Result.Failed)
			{
				string ufbDefCrc = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "ufbDefCrc");
				if (ufbDefCrc != null)
				{
					uint value;
					// The checksum is read as an unsigned 32-bit value, so negative or larger
					// numbers fail to parse and are ignored with a message.
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<global::System.UInt32>(serializationContext, ufbDefCrc, out value))
					{
						instance.UfbDefCrc = value;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "ufbDefCrc", typeof(global::System.UInt32), ufbDefCrc);
					}
				}
			}
		}
		#endregion // Read Attributes

		#region Read Subelements

		/// <summary>
		/// Reads elements. Make sure if you add additional portions in the overrides to call base to read your attributes.
		/// </summary>
		/// <param name="serializationContext">The <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> to use.</param>
		/// <param name="element">Element on which to operate.</param>
		/// <param name="reader">The <see cref="global::System.Xml.XmlReader"/> to read from. The reader is positioned on the node prior to the call.</param>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock instance = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;


			// Reading child elements
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				ReadChildElements(serializationContext, instance, reader);
			}
		}



		/// <summary>
		/// Method to read formfree children of this class.
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
		/// <param name="element">Element on which to operate.</param>
		/// <param name="reader">XmlReader.</param>
		private static void ReadChildElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element, global::System.Xml.XmlReader reader)
		{
			// The child sections may come in any order and may repeat; each recognised section is
			// handled in full before the next tag is checked. The first unknown tag stops the loop
			// and is left for Read to report.
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string nodeName = reader.LocalName;
				// Tag names here are matched ordinally, while TryCreateInstance matches the root
				// tag with the current culture. Keep both in step with the names written by
				// WriteChildElements.
				if (string.Compare(nodeName, @"inPorts", global::System.StringComparison.Ordinal) == 0)
				{
					// An empty "<inPorts/>" has no children to descend into; skipping it keeps
					// SkipToFirstChild from moving into the next section.
					if (reader.IsEmptyElement)
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						continue;
					}

					// Read down to the child element
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

					// This reads every port entry in the section, then Skip below consumes the
					// section's end tag.
					ReadUserFunctionBlockHasInPortsInstances(serializationContext, element, reader);
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
				else if (string.Compare(nodeName, @"outPorts", global::System.StringComparison.Ordinal) == 0)
				{
					if (reader.IsEmptyElement)
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						continue;
					}

					// Read down to the child element
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

					ReadUserFunctionBlockHasOutPortsInstances(serializationContext, element, reader);
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
				else if (string.Compare(nodeName, @"parameterPorts", global::System.StringComparison.Ordinal) == 0)
				{
					if (reader.IsEmptyElement)
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						continue;
					}

					// Read down to the child element
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

					ReadUserFunctionBlockHasParamPortsInstances(serializationContext, element, reader);
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
                else
                {
                    break;
                }
			}
		}

		#region ReadDomainRelationships


		/// <summary>
		/// Method to read UserFunctionBlockHasInPorts instances where this class plays the source role.
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
		/// <param name="element">element on which to operate.</param>
		/// <param name="reader">XmlReader.</param>
		private static void ReadUserFunctionBlockHasInPortsInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element, global::System.Xml.XmlReader reader)
		{
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				// The full form, with the relationship element wrapping its port, is tried first.
				// The relationship serializer then reads the nested port itself.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts relInst = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts;
				if (relInst != null)
				{
					// The owning block is set as role player before Read, so relationship
					// properties read later already see their source end.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(relInst, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.UserFunctionBlockDomainRoleId, element);					
					serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id).Read(serializationContext, relInst, reader);
				}
				else
				{
					// Fallback for a port written directly without its relationship wrapper. It is
					// still loaded, but a warning asks for the full form.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort target = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort;
					if (target != null)
					{
						// One element contained inside the UserFunctionBlockHasInPorts relationship
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(
							serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts));
						// The port is added to InPorts before its own Read, so its properties are
						// read while it already sits in the store under this block.
						element.InPorts.Add(target);
						serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Read(serializationContext, target, reader);
					}
					else
					{
						// A tag that is neither the relationship nor a port is dropped without any
						// message. Continue avoids reading it a second time.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						continue;
					}
				}	
			}
	
		}

		/// <summary>
		/// Method to read UserFunctionBlockHasOutPorts instances where this class plays the source role.
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
		/// <param name="element">element on which to operate.</param>
		/// <param name="reader">XmlReader.</param>
		private static void ReadUserFunctionBlockHasOutPortsInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element, global::System.Xml.XmlReader reader)
		{
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts relInst = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts;
				if (relInst != null)
				{
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(relInst, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.UserFunctionBlockDomainRoleId, element);					
					serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id).Read(serializationContext, relInst, reader);
				}
				else
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort target = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort;
					if (target != null)
					{
						// One element contained inside the UserFunctionBlockHasOutPorts relationship
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(
							serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts));
						element.OutPorts.Add(target);
						serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Read(serializationContext, target, reader);
					}
					else
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						continue;
					}
				}	
			}
		}

		/// <summary>
		/// Method to read UserFunctionBlockHasParamPorts instances where this class plays the source role.
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
		/// <param name="element">element on which to operate.</param>
		/// <param name="reader">XmlReader.</param>
		private static void ReadUserFunctionBlockHasParamPortsInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element, global::System.Xml.XmlReader reader)
		{
			while(!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts relInst = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts;
				if (relInst != null)
				{
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(relInst, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.UserFunctionBlockDomainRoleId, element);					
					serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id).Read(serializationContext, relInst, reader);
				}
				else
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort target = serializationContext.Directory.GetSerializer(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort;
					if (target != null)
					{
						// One element contained inside the UserFunctionBlockHasParamPorts relationship
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(
							serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts));
						element.ParameterPorts.Add(target);
						serializationContext.Directory.GetSerializer(target.GetDomainClass().Id).Read(serializationContext, target, reader);
					}
					else
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						continue;
					}
				}	
			}
		}

		#endregion // ReadDomainRelationships
		#endregion // Read Subelements
	
		#region TryCreateInstance
		/// <summary>
		/// This method will either create and return an instance at current reader position or return null
		/// in case inappropriate XML node is found.
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="partition">Partition to which this element belongs.</param>
		/// <returns>ModelElement or <see langword="null"/></returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region Validate Inputs
			if(serializationContext == null)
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
			#endregion // Validate Inputs

			global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string nodeName = reader.LocalName;
				// Only the exact root tag creates a UserFunctionBlock here. Any other name is
				// looked up among concrete derived classes, so a subclass tag still reaches its
				// own serializer's CreateInstance.
				if (string.Compare(nodeName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once, on the first miss, and kept until Reset. It depends
					// on the partition's domain data directory at that moment.
					if (this.derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					// An unknown tag returns null rather than an error. Callers such as the port
					// readers use null to try other forms or to skip the tag.
					if ((this.derivedClasses.TryGetValue(nodeName, out derivedClass)) && derivedClass != null)
					{
						element = (serializationContext.Directory.GetSerializer(derivedClass.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

            return element;
		}

        /// <summary>
        /// This method returns a new instance for element serialization. Make sure if you add additional
        /// portions in the overrides to call base to create an instance.
        /// </summary>
        /// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
        /// <param name="reader">XmlReader.</param>
        /// <param name="partition">Partition to which this element belongs.</param>
        /// <returns>ModelElement or <see langword="null"/></returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// A missing or empty Id gets a fresh Guid plus a warning. Links that pointed at the
			// old identity will then not resolve to this element.
			string id = reader.GetAttribute("Id");
			try
			{
				global::System.Guid classId;

				if (string.IsNullOrEmpty(id))
				{
					classId = global::System.Guid.NewGuid();
					
					// Issue a warning about assigning a new Id, tell the user to use MergeModels to preserve relationships.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, classId);
				}
				else
				{
					// Guid(string) throws FormatException on text such as "abc"; the catches below
					// turn that into a validation message, and the method returns null instead of
					// throwing.
					classId = new global::System.Guid(id);
				}

				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, classId));
			}
			catch (global::System.ArgumentNullException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), id);
			}
			catch (global::System.FormatException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), id);
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), id);
			}
			return (global::Microsoft.VisualStudio.Modeling.ModelElement)null;
		}
		#endregion  // TryCreateInstance

		#region ConstructDerivedClassesLookupTable
		/// <summary>
		/// Construct a lookup table between the serialized tag and corresponding its serialzer for all the concrete derived classes of <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockSerializer"/>.
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory to traverse the tree of Derived Classes.</param>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Duplicate tag names among descendants would make Add throw. Every concrete derived
			// serializer therefore needs a distinct XmlTagName.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> AllDescendants = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.DomainClassId).AllDescendants;
			if (AllDescendants != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derived in AllDescendants)
				{
					// Abstract classes are left out because no instance of them can be created
					// from a tag.
					if (!derived.ImplementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derived.Id);
						if (serializer != null)
						{
							string serializerXmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(serializerXmlTagName))
							{
								this.derivedClasses.Add(serializerXmlTagName, derived);
							}
						}
					}
				}
			}
		}
		#endregion  // ConstructDerivedClassesLookupTable

		#region Monikers

		#region TryCreateMonikerInstance
		/// <summary>
		///  This method will either create and return an instance for moniker at current reader position or 
		///  return null in case inappropriate XML node is found.
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="sourceRolePlayer">Role player form whom to acquire this moniker.</param>
		/// <param name="relDomainClassId">Guid of relType for which we need to create the moniker..</param>
		/// <param name="partition">Partition to which this element belongs.</param>
		/// <returns>Moniker or <see langword="null"/></returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			#region Validate Inputs
			if(serializationContext == null)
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
			#endregion // Validate Inputs

			global::Microsoft.VisualStudio.Modeling.Moniker newMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string nodeName = reader.LocalName;
				if (string.Compare(nodeName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if ((this.derivedClassMonikers.TryGetValue(nodeName, out derivedClass)) && derivedClass != null)
					{
						newMoniker = (serializationContext.Directory.GetSerializer(derivedClass.Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

            return newMoniker;
		}

		/// <summary>
		/// This method returns a new instance for moniker element serialization. 
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="sourceRolePlayer">Role player form whom to acquire this moniker.</param>
		/// <param name="relDomainClassId">Guid of relType for which we need to create the moniker..</param>
		/// <param name="partition">Partition to which this element belongs.</param>
		/// <returns>Moniker or <see langword="null"/></returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The "name" attribute holds the reference text produced by SerializeReference in
			// WriteMoniker. Without it no link can be resolved, so a message is logged and null is
			// returned.
			string monikerUriValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, "name");
			if (string.IsNullOrEmpty(monikerUriValue))
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, "name");
				return null;
			}

			// Get the serializer for the relationship type.
			global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;

			// Resolution of the reference is handed to the relationship's serializer and is done
			// later against the store. Location, line and column are kept so an unresolved
			// reference can be reported at its place in the file.
			global::Microsoft.VisualStudio.Modeling.Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.DomainClassId, monikerUriValue, partition.Store);
			moniker.Location = serializationContext.Location;			// Snag Location info from serialization context

			// Snag line info from the reader if it's available
			global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}

			return moniker;
		}
		/// <summary>
		/// Construct a lookup table between the serialized moniker tag and corresponding its serialzer for all the concrete derived classes of <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockSerializerBase"/>.
		/// </summary>
		/// <param name="serializationContext">Context object used in Serialize/Deserialize.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory to traverse the tree of Derived Classes.</param>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract descendants are included here, since a moniker
			// only refers to an existing element. Duplicate moniker tag names would make Add
			// throw.
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> AllDescendants = domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockBase.DomainClassId).AllDescendants;
			if (AllDescendants != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derived in AllDescendants)
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derived.Id);
					if (serializer != null)
					{
						string serializerXmlTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(serializerXmlTagName))
						{
							this.derivedClassMonikers.Add(serializerXmlTagName, derived);
						}
					}
				}
			}
		}
		#endregion  // TryCreateMonikerInstance

		#region WriteMoniker
		/// <summary>
		/// Write a Moniker for this object. 
		/// </summary>
		/// <param name="serializationContext">SerializationContext to use.</param>
		/// <param name="element">Element on which to operate.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		/// <param name="sourceRolePlayer">Role player form whom to obtain Moniker.Typically the role player at the source end of the relationship.</param>
		/// <param name="relSerializer">Serializer for the relationship to use.</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			#region Validate Inputs
			if(serializationContext == null)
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
			#endregion // Validate Inputs

			// The written value is whatever the relationship serializer produces for this pair of
			// elements. TryCreateMonikerInstance reads it back from the same "name" attribute.
			string serializedMoniker = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "name", serializedMoniker);		
			writer.WriteEndElement();
		}
		#endregion  // WriteMoniker
		#endregion // Monikers
		#region Write
		/// <summary>
		/// Write this element using the supplied XmlWriter.
		/// </summary>
		/// <param name="serializationContext">SerializationContext to use.</param>
		/// <param name="element">Element on which to operate.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		/// <param name="rootElementSettings">Settings from ModelRoot object.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			#region Validate Inputs
			if(serializationContext == null)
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
			#endregion // Validate Inputs

			#region Emit the XmlTagName
			// A namespace is written only when root settings carry one. Nested blocks are written
			// with null settings and inherit their parent's namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				
				// The root element also needs to serialize all additional namespaces (for things like CustomCode serializers)
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			#endregion

			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written in "D" form, for example
			// "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx". CreateInstance parses it back, so both
			// identity and references survive the round trip.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));

			// Write Properties as attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// Extensions are written only for root elements, yet Read always looks for them. A
			// nested block therefore loads fine without any.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write child elements.
			if(!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}
		#endregion

		#region Write Attributes

		/// <summary>
		/// Writes all properties as attributes. Make sure if you add additional
		/// portions in the overrides to call base to write your attributes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext to use.</param>
		/// <param name="element">Element on which to operate.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock instance = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;

			// Write SchematicGuid
			if (!serializationContext.Result.Failed)
			{
				System.Guid schematicGuid = instance.SchematicGuid;
				string schematicGuidString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<global::System.Guid>(serializationContext, schematicGuid);

				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext ,element ,writer, "schematicGuid", schematicGuidString);
				}
			}
			// Write LibraryGuid
			if (!serializationContext.Result.Failed)
			{
				System.Guid libraryGuid = instance.LibraryGuid;
				string libraryGuidString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<global::System.Guid>(serializationContext, libraryGuid);

				if (!serializationContext.Result.Failed)
				{
					// Unlike the other two attributes, libraryGuid may be left out. Its text is
					// compared with an empty string, which a formatted Guid never equals, so in
					// practice it is always written.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || global::System.String.CompareOrdinal(libraryGuidString, string.Empty) != 0)
					{
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext ,element ,writer, "libraryGuid", libraryGuidString);
					}
				}
			}
			// Write UfbDefCrc
			if (!serializationContext.Result.Failed)
			{
				uint ufbDefCrc = instance.UfbDefCrc;
				string ufbDefCrcString  = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<global::System.UInt32>(serializationContext, ufbDefCrc);

				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext ,element ,writer, "ufbDefCrc", ufbDefCrcString);
				}
			}
		}
		#endregion // Attribute Write

		#region Write Subelements


		#region Child Relationship
		/// <summary>
		/// Writes out all child elements contained by the element. Make sure if you add additional
		/// portions in the overrides to call base to write your attributes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext to use.</param>
		/// <param name="element">Element on which to operate.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock instance = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;

			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, instance, writer);
			}
		}



		/// <summary>
		/// Method to write Form free children of this class.
		/// </summary>
		/// <param name="serializationContext">SerializationContext to use.</param>
		/// <param name="element">Element on which to operate.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		private static void WriteChildElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock element, global::System.Xml.XmlWriter writer)
		{
			#region Write InPorts

			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts> relatedLinks = global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts.GetLinksToInPorts(element);
			// Empty port collections produce no section element at all. The reader treats a
			// missing section the same way as an empty one.
			if (!serializationContext.Result.Failed && relatedLinks.Count > 0)
			{
				writer.WriteStartElement("inPorts");

				foreach(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasInPorts relInst in relatedLinks)
				{
					// Writing stops at the first failure, but the section end tag is still written
					// so the XML stays well formed.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id).Write(serializationContext, relInst, writer);
				}
				writer.WriteEndElement();
			}

			#endregion // Write InPorts
			#region Write OutPorts

			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts> relatedLinks1 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts.GetLinksToOutPorts(element);
			if (!serializationContext.Result.Failed && relatedLinks1.Count > 0)
			{
				writer.WriteStartElement("outPorts");

				foreach(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasOutPorts relInst in relatedLinks1)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id).Write(serializationContext, relInst, writer);
				}
				writer.WriteEndElement();
			}

			#endregion // Write OutPorts
			#region Write ParameterPorts

			global::System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts> relatedLinks2 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts.GetLinksToParameterPorts(element);
			if (!serializationContext.Result.Failed && relatedLinks2.Count > 0)
			{
				writer.WriteStartElement("parameterPorts");

				foreach(global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockHasParamPorts relInst in relatedLinks2)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					serializationContext.Directory.GetSerializer(relInst.GetDomainClass().Id).Write(serializationContext, relInst, writer);
				}
				writer.WriteEndElement();
			}

			#endregion // Write ParameterPorts
		}
		#endregion

		#endregion // Write Subelements

		#region Implementation of IDomainModelXmlSerializer


		#region CalculateQualifiedName
		/// <summary>
		/// Implemented per <see cref="global::Microsoft.VisualStudio.Modeling.DomainModelXmlSerializer.CalculateQualifiedName"/>.
		/// <remarks>Returns a stable moniker string which includes the model name and the Id attributes of the ancestors</remarks>
		/// </summary>
		/// <param name="directory"><see cref="global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/>.</param>
		/// <param name="element"><see cref="global::Microsoft.VisualStudio.Modeling.ModelElement"/>.</param>
		/// <returns><see cref="System.String"/>.</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if(directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			// Get name of the current element.
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock instance = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
			// Building the path relies on Name being unique among the blocks of one network. Two
			// blocks with the same name would give the same moniker.
			string myName = instance.Name;

			// Get the qualifier for the network
			// Find the qualifier from parent.
			string parentQualifier = null;
			global::Microsoft.VisualStudio.Modeling.ModelElement parent = instance.Network;
			if(parent != null)
			{
				parentQualifier = directory.GetSerializer(parent.GetDomainClass().Id).CalculateQualifiedName(directory, parent);
			}

			// No parent qualifier, so return the name only. This should only happen for the "top" parent.
			if(string.IsNullOrEmpty(parentQualifier))
			{
				// A block with no Network, or whose parent gives an empty qualifier, becomes
				// "/Name", for example "/Block1".
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, @"/{0}", myName);
			}

			// Parent qualifier is already absolutely qualified, return it plus this element's name info
			if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(parentQualifier))
			{
				// A fully qualified parent path gets this block's name added, for example parent
				// "/Net1" with name "Block1" gives "/Net1/Block1".
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, @"{0}/{1}", parentQualifier, myName);
			}
			// Parent qualifier is NOT absolutely qualified, we need to make it at least fully qualified		
			return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, @"/{0}/{1}", parentQualifier, myName);
		}

		/// <summary>
		/// Implemented per <see cref="global::Microsoft.VisualStudio.Modeling.DomainModelXmlSerializer.GetMonikerQualifier"/>.
		/// <remarks>We need a qualifying context to be able to add ourselves into the moniker list maintained in Store. <see cref="global::Microsoft.VisualStudio.Modeling.Store.AddMoniker"/>.
		/// We are supposed to tell people how to find us since we are the only one who
		/// knows how our elements are stored.
		/// We can get the <see cref="global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock.Network"/> properties from the element and if it's nonnull get the parent's Qualifier. If it's
		/// null, then the moniker is relative with no qualifier i.e. "Name"</remarks>
		/// </summary>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if(directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if(element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}

			// For related instances, append the qualifier of the related instance into our own. Assume that an empty qualifier
			// just return parent's qualified name as our own Qualifier.

			global::Microsoft.VisualStudio.Modeling.ModelElement parent = (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock).Network;
			// The qualifier comes only from the owning network. A block with no network has an
			// empty qualifier, so its moniker is just its name.
			if(parent != null)
			{
				return directory.GetSerializer(parent.GetDomainClass().Id).GetMonikerQualifier(directory, parent);
			}

			return string.Empty;
		}
		#endregion  // CalculateQualifiedName and GetMonikerQualifier
		#endregion // Implementation of IDomainModelXmlSerializer

		#endregion // DomainClassXmlSerializer Overrides
	}//UserFunctionBlockSerializerBase
}//namespace
#pragma warning restore 1591
