#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBCamMonitorBase serializer

	/// <summary>Base XML serialization behavior for FBCamMonitor domain class.</summary>
	public abstract class FBCamMonitorSerializerBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockSerializer
	{
		#region Constructor

		/// <summary>FBCamMonitorSerializerBase Constructor.</summary>
		protected FBCamMonitorSerializerBase()
		{
		}

		#endregion

		#region FBCamMonitor specific override methods and helpers

		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		///<summary>Reset the serializer for re-use.</summary>
		public override void Reset()
		{
			base.Reset();
			// Clearing both tables forces them to be rebuilt on next use, so a re-used serializer
			// picks up the descendants of the directory it is handed then.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region Serialization XML tag names

		/// <summary>Xml tag name for writing/reading FBCamMonitor instance.</summary>
		public override string XmlTagName 
		{ 
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{ 
				return "fBCamMonitor";
			}
		}

		/// <summary>Xml tag name for writing/reading FBCamMonitor relationship monikers, which is used to reference this element from other serializers.</summary>
		public override string MonikerTagName 
		{ 
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{ 
				return "fBCamMonitorMoniker";
			}
		}

		/// <summary>Xml attribute for writing/reading monikers of all FBCamMonitor relationships.</summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "name";
			}
		}

		#endregion

		#region Read and Write

		/// <summary>Perform the Xml deserialization for the specified element.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="element">The element that is to receive the deserialized value.</param>
		/// <param name="reader">XmlReader containing the serialization data.</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				// serializationContext not provided, specify error
				throw new global::System.ArgumentNullException("serializationContext");
			}

			if (element == null)
			{
				// Element not provided, specify error
				throw new global::System.ArgumentNullException("element");
			}

			if (reader == null)
			{
				// XmlReader not provided, specify error
				throw new global::System.ArgumentNullException("reader");
			}

			// Read attributes as properties
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Read child elements contained in the element.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Move reader to first child element
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

				// Read <Extends> tag
				SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);

				// Read elements
				while (!serializationContext.Result.Failed &&
						!reader.EOF &&
						reader.NodeType == global::System.Xml.XmlNodeType.Element)
				{
					// ReadElements consumes every child it recognises. If the reader still sits on
					// an element afterwards, that child is unknown, so it is reported and skipped
					// to keep the loop moving.
					this.ReadElements(serializationContext, element, reader);

					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						// Encountered an unrecognized element
						ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

						// Skip the element, and its children
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}

			// Skip to the end tag from the end of the current element.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>Reads attributes as properties.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="element">The element that is to receive the deserialized value.</param>
		/// <param name="reader">XmlReader positioned on the element.</param>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Read domain properties from element's attributes.
			FBCamMonitor targetElement = element as FBCamMonitor;
			#region StopDetectionTime domain attribute
			// Each attribute block runs only while the context has not failed. After the first
			// hard failure, all later attributes keep their current values.
			if (!serializationContext.Result.Failed)
			{
				// Get the actual domain attribute value from current Xml element
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "stopDetectionTime");
				// A missing attribute leaves the property at whatever value the new element
				// already holds. That is what makes omitting defaults on write safe.
				if (attributeValue != null)
				{
					ushort newValue;
					// A value that does not parse as ushort, for example "70000" or "-1", only
					// records a warning and keeps the current value. The remaining attributes are
					// still read.
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, attributeValue, out newValue))
					{
						// Set the property value
						targetElement.StopDetectionTime = newValue;
					}
					else
					{
						// Invalid property value for current property, issue warning and use property's default value
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "stopDetectionTime", typeof(ushort), attributeValue);
					}
				}
			}
			#endregion
			#region AllowedPositionJitter domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Get the actual domain attribute value from current Xml element
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "allowedPositionJitter");
				if (attributeValue != null)
				{
					ushort newValue;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, attributeValue, out newValue))
					{
						// Set the property value
						targetElement.AllowedPositionJitter = newValue;
					}
					else
					{
						// Invalid property value for current property, issue warning and use property's default value
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "allowedPositionJitter", typeof(ushort), attributeValue);
					}
				}
			}
			#endregion
			#region OperationMode domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Get the actual domain attribute value from current Xml element
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "operationMode");
				if (attributeValue != null)
				{
					int newValue;
					// OperationMode is parsed as int, so negative text is accepted here, unlike
					// the ushort and uint fields.
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, attributeValue, out newValue))
					{
						// Set the property value
						targetElement.OperationMode = newValue;
					}
					else
					{
						// Invalid property value for current property, issue warning and use property's default value
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "operationMode", typeof(int), attributeValue);
					}
				}
			}
			#endregion
			#region ExcentricMode domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Get the actual domain attribute value from current Xml element
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "excentricMode");
				if (attributeValue != null)
				{
					bool newValue;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, attributeValue, out newValue))
					{
						// Set the property value
						targetElement.ExcentricMode = newValue;
					}
					else
					{
						// Invalid property value for current property, issue warning and use property's default value
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "excentricMode", typeof(bool), attributeValue);
					}
				}
			}
			#endregion
			#region PendulumMode domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Get the actual domain attribute value from current Xml element
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "pendulumMode");
				if (attributeValue != null)
				{
					bool newValue;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, attributeValue, out newValue))
					{
						// Set the property value
						targetElement.PendulumMode = newValue;
					}
					else
					{
						// Invalid property value for current property, issue warning and use property's default value
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "pendulumMode", typeof(bool), attributeValue);
					}
				}
			}
			#endregion
			#region PressStartDelayTime domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Get the actual domain attribute value from current Xml element
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "pressStartDelayTime");
				if (attributeValue != null)
				{
					ushort newValue;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, attributeValue, out newValue))
					{
						// Set the property value
						targetElement.PressStartDelayTime = newValue;
					}
					else
					{
						// Invalid property value for current property, issue warning and use property's default value
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "pressStartDelayTime", typeof(ushort), attributeValue);
					}
				}
			}
			#endregion
			#region MoveDetectionTime domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Get the actual domain attribute value from current Xml element
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "moveDetectionTime");
				if (attributeValue != null)
				{
					ushort newValue;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, attributeValue, out newValue))
					{
						// Set the property value
						targetElement.MoveDetectionTime = newValue;
					}
					else
					{
						// Invalid property value for current property, issue warning and use property's default value
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "moveDetectionTime", typeof(ushort), attributeValue);
					}
				}
			}
			#endregion
			#region MinPositionChange domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Get the actual domain attribute value from current Xml element
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "minPositionChange");
				if (attributeValue != null)
				{
					uint newValue;
					// MinPositionChange is a uint, so it accepts values up to 4294967295 while the
					// time fields stop at 65535.
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue(serializationContext, attributeValue, out newValue))
					{
						// Set the property value
						targetElement.MinPositionChange = newValue;
					}
					else
					{
						// Invalid property value for current property, issue warning and use property's default value
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "minPositionChange", typeof(uint), attributeValue);
					}
				}
			}
			#endregion
		}

		/// <summary>Reads child elements from xml.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="element">The element that is to receive the deserialized value.</param>
		/// <param name="reader">XmlReader positioned on a child element.</param>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			// handle child elements from parent classes first
			base.ReadElements(serializationContext, element, reader);
		}

		/// <summary>Try to create an instance of the element that is described in the xml element.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="reader">XmlReader containing the serialization data. The reader is positioned on the element to create.</param>
		/// <param name="partition">The partition where the instance is going to be stored</param>
		/// <returns>An instance of the element if the operation was successful, else null.</returns>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				// serializationContext not provided, specify error
				throw new global::System.ArgumentNullException("serializationContext");
			}

			if (reader == null)
			{
				// XmlReader not provided, specify error
				throw new global::System.ArgumentNullException("reader");
			}

			if (partition == null)
			{
				// Partition not provided, specify error
				throw new global::System.ArgumentNullException("partition");
			}

			global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Tag names are compared culture-sensitively and case-sensitively. Only an exact
				// "fBCamMonitor" creates this class directly; any other tag goes through the
				// derived-class table.
				if (string.Compare(localName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// Try to create instance of current domain class
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Element described in Xml is a derived class, use serializer for it.
					if (this.derivedClasses == null)
					{
						// The table is built lazily on first need and then reused for the lifetime
						// of the serializer, until Reset clears it.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = null;
					// A tag that is neither this class nor a registered descendant leaves element
					// null. The caller then sees no instance.
					if (this.derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						element = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBCamMonitorSerializerBase).CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return element;
		}

		/// <summary>Helper method for creating instances</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="reader">XmlReader containing the serialization data. The reader is positioned on the element to create.</param>
		/// <param name="partition">The partition where the instance is going to be stored</param>
		/// <returns>An instance of the element if the operation was successful, else null.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				// Create element
				global::System.Guid elementId;
				// An absent or empty Id is not an error: a fresh Guid is generated and a warning
				// is recorded. References that pointed at the old Id will not resolve to this
				// element.
				if (string.IsNullOrEmpty(idString))
				{
					// ID not present, generate new instance Guid
					elementId = global::System.Guid.NewGuid();

					// Issue warning that current instance is being assigned a new ID
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, elementId);
				}
				else
				{
					// Converting ID from Xml element
					elementId = new global::System.Guid(idString);
				}
				
				return new FBCamMonitor(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, elementId));
			}
			catch (global::System.ArgumentNullException)
			{
				// Invalid Id specified, issue warning
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			catch(global::System.FormatException)
			{
				// Invalid Id specified, issue warning
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			catch(global::System.OverflowException)
			{
				// Invalid Id specified, issue warning
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}

			// Reached only after one of the Id warnings above, so no element was created.
			return null;
		}

		/// <summary>Build a dictionary of xml tag names and domain class information for all derived classes.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="domainDataDirectory">The domain data directory to use.</param>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Create a table to store Xml tag names and domain class info.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);

			// Get all derived classes from our base class
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses =
				domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in allDerivedClasses)
				{
					// Skip over abstract classes, since we cannot create instances of abstract classes
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer domainClassSerializer =
							serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (domainClassSerializer != null)
						{
							string derivedClassTagName = domainClassSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedClassTagName))
							{
								// Dictionary.Add throws ArgumentException if two non-abstract
								// descendants report the same XmlTagName, so tag names must be
								// unique across the hierarchy.
								this.derivedClasses.Add(derivedClassTagName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>Try to create a moniker instance that is described in the xml element.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="reader">XmlReader containing the serialization data.</param>
		/// <param name="sourceRolePlayer">The instance of element that will be the senderole player of the relationship.</param>
		/// <param name="relDomainClassId">Domain class Id for the containment relationship in which the moniker is being referenced.</param>
		/// <param name="partition">The partition where the instance is going to be stored</param>
		/// <returns>An instance of the moniker if the operation was successful, else null.</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader,
			global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			global::System.Guid relDomainClassId,
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				// serializationContext not provided, specify error
				throw new global::System.ArgumentNullException("serializationContext");
			}

			if (reader == null)
			{
				// XmlReader not provided, specify error
				throw new global::System.ArgumentNullException("reader");
			}

			if (sourceRolePlayer == null)
			{
				// Source role player for moniker reference not provided, specify error
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}

			if (partition == null)
			{
				// Partition not provided, specify error
				throw new global::System.ArgumentNullException("partition");
			}

			global::Microsoft.VisualStudio.Modeling.Moniker monikerInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Moniker tags follow the same matching rule as element tags: exact,
				// culture-sensitive, against "fBCamMonitorMoniker".
				if (string.Compare(localName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// Try to create instance of current domain class
					monikerInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Element described in Xml is a derived class, use serializer for it.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClassInfo = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						monikerInstance = (serializationContext.Directory.GetSerializer(domainClassInfo.Id) as FBCamMonitorSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return monikerInstance;
		}

		/// <summary>Helper method for creating instances</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="reader">XmlReader containing the serialization data.</param>
		/// <param name="sourceRolePlayer">The instance of element that will be the senderole player of the relationship.</param>
		/// <param name="relDomainClassId">Domain class Id for the containment relationship in which the moniker is being referenced.</param>
		/// <param name="partition">The partition where the instance is going to be stored</param>
		/// <returns>An instance of the element if the operation was successful, else null.</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(
			global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext,
			global::System.Xml.XmlReader reader,
			global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer,
			global::System.Guid relDomainClassId,
			global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string name = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// An absent or empty name attribute cannot be resolved into a reference. A warning is
			// issued and no moniker is created.
			if (string.IsNullOrEmpty(name))
			{
				// Missing moniker for reference. This should never happen if serializer is generated correctly
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}

			// The relationship's serializer turns the raw name into a moniker scoped to
			// FBCamMonitorBase, so references resolve against the base class and any descendant.
			global::Microsoft.VisualStudio.Modeling.Moniker monikerInstance = (serializationContext.Directory.GetSerializer(relDomainClassId) as global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer).MonikerizeReference(serializationContext, sourceRolePlayer, global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.DomainClassId, name, partition.Store);

			// Save location for error reporting
			monikerInstance.Location = serializationContext.Location;

			// Save Xml location for better error reporting
			global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
			// Line and column are recorded only when the reader exposes line info. Otherwise the
			// moniker carries just the context location.
			if (lineInfo != null)
			{
				monikerInstance.Line = lineInfo.LineNumber;
				monikerInstance.Column = lineInfo.LinePosition;
			}

			return monikerInstance;
		}

		/// <summary>Build a dictionary of xml tag names and domain class information for all derived classes.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="domainDataDirectory">The domain data directory to use.</param>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Create a table to store Xml tag names and domain class info.
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);

			// Get all derived classes from our base class
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses =
				domainDataDirectory.GetDomainClass(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorBase.DomainClassId).AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass in allDerivedClasses)
				{
					// Unlike the instance table, this one does not filter out abstract
					// descendants. Every descendant with a serializer and a moniker tag name is
					// listed.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer domainClassSerializer =
						serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (domainClassSerializer != null)
					{
						string derivedClassTagName = domainClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedClassTagName))
						{
							// A duplicate MonikerTagName among descendants throws here, just as in
							// the instance table.
							this.derivedClassMonikers.Add(derivedClassTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>Perform Xml serialization for Moniker of an instance of current element.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="element">Element whose moniker is being serialized.</param>
		/// <param name="writer">XmlWriter to write serialized data to.</param>
		/// <param name="sourceRolePlayer">The instance of element that will be the source role player of the relationship.</param>
		/// <param name="relSerializer">DomainRelationship serializer responsible for the relationship containing the element.</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				// serializationContext not provided, specify error
				throw new global::System.ArgumentNullException("serializationContext");
			}

			if (element == null)
			{
				// Element not provided, specify error
				throw new global::System.ArgumentNullException("element");
			}

			if (writer == null)
			{
				// XmlWriter not provided, specify error
				throw new global::System.ArgumentNullException("writer");
			}

			if (sourceRolePlayer == null)
			{
				// Source role player not specified, specify error
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}

			if (relSerializer == null)
			{
				// Relationship serializer not specified, specify error
				throw new global::System.ArgumentNullException("relSerializer");
			}

			// Use the relationship serializer to prepare a properly qualified moniker string for serialization
			string monikerValue = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			// The resulting XML has the form <fBCamMonitorMoniker name="..."/>, which
			// TryCreateMonikerInstance reads back.
			writer.WriteStartElement(this.MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}

		/// <summary>Perform Xml serialization for the specified element or any derived type.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="element">Element to write.</param>
		/// <param name="writer">XmlWriter.</param>
		/// <param name="rootElementSettings">Root element specific settings. Only non null for root instance.</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				// serializationContext not provided, specify error
				throw new global::System.ArgumentNullException("serializationContext");
			}

			if (element == null)
			{
				// Element not provided, specify error
				throw new global::System.ArgumentNullException("element");
			}

			if (writer == null)
			{
				// XmlWriter not provided, specify error
				throw new global::System.ArgumentNullException("writer");
			}

			// Write Xmlns.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// Write start tag with namespace information
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);

				// Write xmlns:... and xsi:schemaLocation attributes for all the namespaces used by dsl.
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				// Write start tag
				writer.WriteStartElement(this.XmlTagName);
			}

			// Version.ToString(4) throws ArgumentException if the version defines fewer than four
			// components, so the root version must be fully specified.
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Write DSL version string
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write Id so we can persist element reference
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));

			// Write all attributes
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write extensions (if any)
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				// Extensions are written only for the root element, which is the only call where
				// rootElementSettings is non-null.
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write child elements
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			// Write end element
			writer.WriteEndElement();
		}

		/// <summary>Writes element properties as XML attributes to the file.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="element">Element whose properties are to be written.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);

			// Write domain attributes as properties
			FBCamMonitor modelElement = element as FBCamMonitor;
			#region StopDetectionTime domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Retrieve the value from current domain property
				ushort propertyValue = modelElement.StopDetectionTime;

				// Convert domain property value to a string.
				string propertyValueString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<ushort>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// The attribute is left out whenever its text equals "10", so a
					// StopDetectionTime of 10 comes back on load only because an absent attribute
					// leaves the property untouched (see the null check when reading). If the
					// default changes, this literal must change with it. Setting
					// WriteOptionalPropertiesWithDefaultValue forces the attribute out anyway.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, "10") != 0)
					{
						// Write out the property Xml
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "stopDetectionTime", propertyValueString);
					}
				}
			}
			#endregion
			#region AllowedPositionJitter domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Retrieve the value from current domain property
				ushort propertyValue = modelElement.AllowedPositionJitter;

				// Convert domain property value to a string.
				string propertyValueString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<ushort>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// "0" is the skipped default for AllowedPositionJitter. It has to match the
					// value the element starts with, or a stored 0 would load as something else.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, "0") != 0)
					{
						// Write out the property Xml
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "allowedPositionJitter", propertyValueString);
					}
				}
			}
			#endregion
			#region OperationMode domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Retrieve the value from current domain property
				int propertyValue = modelElement.OperationMode;

				// Convert domain property value to a string.
				string propertyValueString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<int>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// OperationMode skips "0". Negative values are still written, because only the
					// exact text "0" matches.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, "0") != 0)
					{
						// Write out the property Xml
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "operationMode", propertyValueString);
					}
				}
			}
			#endregion
			#region ExcentricMode domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Retrieve the value from current domain property
				bool propertyValue = modelElement.ExcentricMode;

				// Convert domain property value to a string.
				string propertyValueString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, propertyValue);
				// Boolean modes have no default comparison, so excentricMode is always written,
				// even with WriteOptionalPropertiesWithDefaultValue off.
				if (!serializationContext.Result.Failed)
				{
					// Write out the property Xml
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "excentricMode", propertyValueString);
				}
			}
			#endregion
			#region PendulumMode domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Retrieve the value from current domain property
				bool propertyValue = modelElement.PendulumMode;

				// Convert domain property value to a string.
				string propertyValueString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<bool>(serializationContext, propertyValue);
				// pendulumMode is likewise written unconditionally, whatever its value.
				if (!serializationContext.Result.Failed)
				{
					// Write out the property Xml
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "pendulumMode", propertyValueString);
				}
			}
			#endregion
			#region PressStartDelayTime domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Retrieve the value from current domain property
				ushort propertyValue = modelElement.PressStartDelayTime;

				// Convert domain property value to a string.
				string propertyValueString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<ushort>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// PressStartDelayTime skips "0" under the same round-trip rule.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, "0") != 0)
					{
						// Write out the property Xml
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "pressStartDelayTime", propertyValueString);
					}
				}
			}
			#endregion
			#region MoveDetectionTime domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Retrieve the value from current domain property
				ushort propertyValue = modelElement.MoveDetectionTime;

				// Convert domain property value to a string.
				string propertyValueString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<ushort>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// MoveDetectionTime uses the same rule with "10" as its skipped default. A
					// saved value of 10 produces no attribute.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, "10") != 0)
					{
						// Write out the property Xml
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "moveDetectionTime", propertyValueString);
					}
				}
			}
			#endregion
			#region MinPositionChange domain attribute
			if (!serializationContext.Result.Failed)
			{
				// Retrieve the value from current domain property
				uint propertyValue = modelElement.MinPositionChange;

				// Convert domain property value to a string.
				string propertyValueString = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<uint>(serializationContext, propertyValue);
				if (!serializationContext.Result.Failed)
				{
					// MinPositionChange skips "0". The uint text is compared as a string, so a
					// value such as "00" could never be produced here.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(propertyValueString, "0") != 0)
					{
						// Write out the property Xml
						SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "minPositionChange", propertyValueString);
					}
				}
			}
			#endregion
		}

		/// <summary>Writes child elements to xml.</summary>
		/// <param name="serializationContext">Active <see cref="global::Microsoft.VisualStudio.Modeling.SerializationContext"/> for this serialization session.</param>
		/// <param name="element">Element whose child elements are to be written.</param>
		/// <param name="writer">XmlWriter.</param>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			// Child elements from parent classes.
			base.WriteElements(serializationContext, element, writer);
		}

		#endregion

		#region Reference Helpers

		/// <summary>Retrieve the moniker qualifier that can uniquely identify current element.</summary>
		/// <param name="directory">The DomainXmlSerializerDirectory to use to resolve serializers for non-root elements.</param>
		/// <param name="element">The element to provide the qualifier for</param>
		/// <returns>A string representing the requested qualifier.</returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				// DomainXmlSerializerDirectory not provided, specify error
				throw new global::System.ArgumentNullException("directory");
			}

			if (element == null)
			{
				// Element not provided, specify error
				throw new global::System.ArgumentNullException("element");
			}

			FBCamMonitor targetElement = element as FBCamMonitor;
			string elementName = targetElement.Name;
			string resolver = null;
			global::Microsoft.VisualStudio.Modeling.ModelElement parentElement = targetElement.Network;
			if (parentElement != null)
			{
				// The parent's own serializer computes its qualifier, so the result nests as deep
				// as the Network's chain of containers goes.
				resolver = directory.GetSerializer(parentElement.GetDomainClass().Id).CalculateQualifiedName(directory, parentElement);
			}

			if (string.IsNullOrEmpty(resolver))
			{
				// With no usable parent qualifier, the name is rooted alone. For example, a block
				// named "Cam1" gives "/Cam1".
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}", elementName);
			}

			if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(resolver))
			{
				// A parent qualifier that is already fully qualified is only extended. For
				// example, "/Net1" and "Cam1" give "/Net1/Cam1".
				return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", resolver, elementName);
			}

			// A relative parent qualifier gets a leading slash. For example, "Net1" and "Cam1"
			// also give "/Net1/Cam1".
			return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", resolver, elementName);
		}

		/// <summary>Retrieve the moniker qualifier for the provenance parent of type 'Network' that can uniquely identify the current element.</summary>
		/// <param name="directory">The DomainXmlSerializerDirectory to use to resolve serializers for non-root elements.</param>
		/// <param name="element">The element to provide the qualifier for</param>
		/// <returns>A string representing the requested qualifier.</returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				// DomainXmlSerializerDirectory not provided, specify error
				throw new global::System.ArgumentNullException("directory");
			}

			if (element == null)
			{
				// Element not provided, specify error
				throw new global::System.ArgumentNullException("element");
			}

			FBCamMonitor targetElement = element as FBCamMonitor;
			global::Microsoft.VisualStudio.Modeling.ModelElement parentProvenanceElement = targetElement.Network;
			if (parentProvenanceElement != null)
			{
				// The qualifier is taken entirely from the Network's serializer; the block's own
				// name plays no part in it.
				return directory.GetSerializer(parentProvenanceElement.GetDomainClass().Id).GetMonikerQualifier(directory, parentProvenanceElement);
			}

			// A block with no Network has an empty qualifier.
			return string.Empty;
		}
		#endregion
	}
	#endregion

	#region FBCamMonitor serializer
	/// <summary>XML serialization behavior for FBCamMonitor domain class.</summary>
	public class FBCamMonitorSerializer : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorSerializerBase
	{
		#region Constructor

		/// <summary>FBCamMonitorSerializer Constructor.</summary>
		public FBCamMonitorSerializer()
			: base()
		{
		}

		#endregion
	}
	#endregion
}

#pragma warning restore 1591
