#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region GroupPortUsageReferencesTwinSAFEGroupAliasPortSerializer domain class

	/// <summary>
	/// Serializes domain relationship GroupPortUsageReferencesTwinSAFEGroupAliasPort.
	/// </summary>
	public class GroupPortUsageReferencesTwinSAFEGroupAliasPortSerializer : global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer
	{
		#region Private instance data
		/// <summary>
		/// These tables map XML tag names to concrete subclasses and moniker tag names to
		/// subclasses. Both are null until first needed.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		#endregion

		#region Constructor
		/// <summary>
		/// GroupPortUsageReferencesTwinSAFEGroupAliasPortSerializer Constructor
		/// </summary>
		public GroupPortUsageReferencesTwinSAFEGroupAliasPortSerializer()
			: base()
		{
		}
		#endregion

		#region Reset method
		/// <summary>
		/// Clear internal lookup tables.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Both tables are dropped so the next lookup rebuilds them from the directory of the
			// next serialization run.
			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}
		#endregion

		#region XmlTagName property
		/// <summary>
		/// The xml tag name for this element type
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Existing files are matched against this tag, so renaming it stops them from
				// loading.
				return "groupPortUsageReferencesTwinSAFEGroupAliasPort";
			}
		}
		#endregion

		#region MonikerTagName property
		/// <summary>
		/// The xml tag name for a moniker for this element type
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "groupPortUsageReferencesTwinSAFEGroupAliasPortMoniker";
			}
		}
		#endregion

		#region MonikerAttributeName property
		/// <summary>
		/// The xml attribute name for a moniker for this element type
		/// </summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// This single attribute name is used both when writing a moniker and when reading
				// one back.
				return "Id";
			}
		}
		#endregion

		#region Read methods
		/// <summary>
		/// Populate a GroupPortUsageReferencesTwinSAFEGroupAliasPort instance with data from an xml reader positioned at the correct position
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="element">Element to load. Must not be null</param>
		/// <param name="reader">Reader to load from. Must not be null</param>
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
			// Attributes are read first. If they fail, the child elements are not parsed at all,
			// and the Skip below discards them.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				// A self-closing element cannot hold the target moniker, so it is reported as a
				// dangling relationship instead of being loaded half-linked.
				if (!(reader.IsEmptyElement))
				{
					// The reader moves onto the first child. Extensions are read before the role
					// player, matching the order that Write emits them.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// Read possible extensions
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// Read the role playing elements
					this.ReadTargetRolePlayer(serializationContext, element, reader);
					// Read possible child elements
					while (!serializationContext.Result.Failed && !(reader.EOF) && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						// ReadElements left an element unconsumed. It is reported and skipped so
						// the loop always advances and cannot spin on the same node.
						if (!serializationContext.Result.Failed && !(reader.EOF) && reader.NodeType == global::System.Xml.XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "GroupPortUsageReferencesTwinSAFEGroupAliasPort");
				}
			}
			// Every path ends here, including a failed attribute read. This consumes the rest of
			// the relationship element, so the caller's reader is always positioned after it.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read the role playing elements
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="element">Element to load. Must not be null</param>
		/// <param name="reader">Reader to load from. Must not be null</param>
		protected virtual void ReadTargetRolePlayer(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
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
			// This stays null unless a recognised moniker is found. Null triggers the dangling
			// report at the end.
			global::Microsoft.VisualStudio.Modeling.Moniker rolePlayerMoniker = null;

			// Find the Moniker for role TwinSAFEGroupAliasPort
			global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer roleTwinSAFEGroupAliasPortSerializer = serializationContext.Directory.GetSerializer(TwinSAFEGroupAliasPortBase.DomainClassId);
			while (!serializationContext.Result.Failed && !(reader.EOF) && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				// The direct cast throws if the element is not this relationship. GroupPortUsage
				// is passed as the source role player because monikers are resolved relative to
				// it.
				rolePlayerMoniker = roleTwinSAFEGroupAliasPortSerializer.TryCreateMonikerInstance(serializationContext, reader, ((global::Microsoft.VisualStudio.Modeling.ModelElement)((FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort)element).GroupPortUsage), GroupPortUsageReferencesTwinSAFEGroupAliasPort.DomainClassId, element.Partition);
				if (rolePlayerMoniker != null)
				{
					// Set the moniker on the relationship
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayerMoniker(element as global::Microsoft.VisualStudio.Modeling.ElementLink, GroupPortUsageReferencesTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId, rolePlayerMoniker);
					// Only the first recognised moniker is taken. Skip consumes it, and any later
					// child elements fall through to Read's loop, which reports them as
					// unexpected.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					break;
				}
				// A non-moniker element before the moniker is reported and skipped. The scan
				// continues until a moniker, a failure, or the end of the children.
				ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
			// This is also reached when the children ran out or the context failed before a
			// moniker was found.
			if (rolePlayerMoniker == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "GroupPortUsageReferencesTwinSAFEGroupAliasPort");
			}
		}

		/// <summary>
		/// Populate a GroupPortUsageReferencesTwinSAFEGroupAliasPort instance with data from attributes
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="element">Element to load. Must not be null</param>
		/// <param name="reader">Reader to load from. Must not be null</param>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Process all elements in a specific order
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="element">Element to load. Must not be null</param>
		/// <param name="reader">Reader to load from. Must not be null</param>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
		}
		#endregion

		#region Create methods
		/// <summary>
		/// Create an instance from a moniker
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="reader">XmlReader to create from. May not be null</param>
		/// <param name="partition">Partition to create in. May not be null</param>
		/// <returns>Create domain element</returns>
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
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Create a derived relationship instance from a moniker
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="reader">XmlReader to create from. May not be null</param>
		/// <param name="partition">Partition to create in. May not be null</param>
		/// <returns>Create domain element</returns>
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
			// The result is null if the reader is not on a recognised subclass tag, or if the
			// created element is not an ElementLink.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as global::Microsoft.VisualStudio.Modeling.ElementLink;
		}

		/// <summary>
		/// Internal version of TryCreate Instance that can be restricted to only evaluate base or derived relationship instances.
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="reader">XmlReader to create from. May not be null</param>
		/// <param name="partition">Partition to create in. May not be null</param>
		/// <param name="derivedTypesOnly">If true, then do not test the current element against this relationship class</param>
		/// <returns>Create domain element</returns>
		private global::Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition, bool derivedTypesOnly)
		{
			global::Microsoft.VisualStudio.Modeling.ModelElement retVal = null;
			if (!serializationContext.Result.Failed && !(reader.EOF) && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string nodeName = reader.LocalName;
				// An exact current-culture match on this serializer's own tag. When
				// derivedTypesOnly is true this test is bypassed, so only subclass tags can
				// produce an instance.
				if (!derivedTypesOnly && string.Compare(nodeName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					retVal = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built lazily on the first tag that is not this class's own, and
					// reused until Reset.
					if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo info;
					// An unknown tag returns null without reporting anything. The caller decides
					// whether that is an error.
					if (this.derivedClasses.TryGetValue(nodeName, out info) && info != null)
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPortSerializer serializer = serializationContext.Directory.GetSerializer(info.Id) as FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPortSerializer;
						retVal = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			// Null is returned if the context has failed, the reader is not on an element, or the
			// tag is unknown.
			return retVal;
		}

		/// <summary>
		/// Create an instance from a moniker
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="reader">XmlReader to create from. May not be null</param>
		/// <param name="partition">Partition to create in. May not be null</param>
		/// <returns>Create domain element</returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				global::System.Guid id;
				// A missing or empty Id does not stop loading. A fresh Guid is generated and
				// reported, so the link gets a new identity on each load, and any moniker written
				// with the old id cannot resolve to it.
				if (string.IsNullOrEmpty(idString))
				{
					id = global::System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// A malformed string throws FormatException or OverflowException. It is caught
					// below, reported as an invalid Id, and no element is created (null is
					// returned).
					id = new global::System.Guid(idString);
				}
				// Both roles start as placeholders. The target is filled in later from its moniker
				// by ReadTargetRolePlayer.
				return new GroupPortUsageReferencesTwinSAFEGroupAliasPort(
					partition,
					new global::Microsoft.VisualStudio.Modeling.RoleAssignment[]{
						global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(GroupPortUsageReferencesTwinSAFEGroupAliasPort.GroupPortUsageDomainRoleId),
						global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(GroupPortUsageReferencesTwinSAFEGroupAliasPort.TwinSAFEGroupAliasPortDomainRoleId)},
					new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id));
			}
			catch (global::System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			catch (global::System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			catch (global::System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idString);
			}
			return null;
		}

		/// <summary>
		/// Initialize internal lookups containing derived information about this relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context with directory and result</param>
		/// <param name="domainDataDirectory">Domain data directory</param>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Dictionary.Add below throws ArgumentException if two concrete subclasses share an
			// XML tag name, so tag names must be unique across descendants.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> subclasses = domainDataDirectory.GetDomainClass(GroupPortUsageReferencesTwinSAFEGroupAliasPort.DomainClassId).AllDescendants;
			if (subclasses != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo current in subclasses)
				{
					// Abstract subclasses are left out because no instance of them can be created
					// from a tag. The moniker table below keeps them.
					if (!current.ImplementationClass.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(current.Id);
						if (serializer != null)
						{
							string name = serializer.XmlTagName;
							// A subclass whose serializer has no tag name is not registered and
							// cannot be created from XML.
							if (!string.IsNullOrEmpty(name))
							{
								this.derivedClasses.Add(name, current);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Moniker methods
		/// <summary>Create an instance from a moniker</summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="reader">XmlReader to create from. May not be null</param>
		/// <param name="sourceRolePlayer">RolePlayer on the source side of the relationship</param>
		/// <param name="relDomainClassId">class id of the relationship from the containing element</param>
		/// <param name="partition">Partition to create in. May not be null</param>
		/// <returns>Created moniker instance</returns>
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
			global::Microsoft.VisualStudio.Modeling.Moniker retVal = null;
			if (!serializationContext.Result.Failed && !(reader.EOF) && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string nodeName = reader.LocalName;
				// Monikers are matched on MonikerTagName, never on XmlTagName, so a full element
				// in a moniker position is not accepted here.
				if (string.Compare(nodeName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					retVal = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// The moniker table is built lazily, separately from the instance table, and
					// is cleared by Reset.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo info;
					if (this.derivedClassMonikers.TryGetValue(nodeName, out info) && info != null)
					{
						FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPortSerializer serializer = serializationContext.Directory.GetSerializer(info.Id) as FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPortSerializer;
						retVal = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}

		/// <summary>Create an instance from a moniker</summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="reader">XmlReader to create from. May not be null</param>
		/// <param name="sourceRolePlayer">RolePlayer on the source side of the relationship</param>
		/// <param name="relDomainClassId">class id of the relationship from the containing element</param>
		/// <param name="partition">Partition to create in. May not be null</param>
		/// <returns>Created moniker instance</returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The Id attribute is read through the serialization helper in the context of the
			// source role player, not straight from the reader.
			string idString = FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			// A missing or empty reference is reported once and yields no moniker, so the Guid
			// parse below never sees an empty string.
			if (string.IsNullOrEmpty(idString))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				global::System.Guid id = new global::System.Guid(idString);
				// The id is parsed and then reformatted as "D", so every accepted spelling gives
				// the same key. For example, "{00112233-4455-6677-8899-AABBCCDDEEFF}" and
				// "00112233445566778899aabbccddeeff" both become
				// "00112233-4455-6677-8899-aabbccddeeff". Write and CalculateQualifiedName also
				// use "D", so saved references match their targets.
				idString = id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the normalised id, the relationship id passed in by the caller,
				// and this relationship's class id. All three must agree for the moniker to
				// resolve to the link.
				global::Microsoft.VisualStudio.Modeling.Moniker retVal = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(idString, relDomainClassId, GroupPortUsageReferencesTwinSAFEGroupAliasPort.DomainClassId, partition.Store), partition.Store);
				// The file location, line and column are kept on the moniker so a failed
				// resolution can be reported at the right place. Line and column are set only when
				// the reader implements IXmlLineInfo.
				retVal.Location = serializationContext.Location;
				global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					retVal.Line = lineInfo.LineNumber;
					retVal.Column = lineInfo.LinePosition;
				}
				return retVal;
			}
			catch (global::System.FormatException)
			{
				// ArgumentNullException needs no handler here because null and empty ids already
				// returned above.
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), idString);
				return null;
			}
			catch (global::System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), idString);
				return null;
			}
		}

		/// <summary>
		/// Initialize internal lookup containing derived information about this relationship.
		/// </summary>
		/// <param name="serializationContext">Serialization context with directory and result</param>
		/// <param name="domainDataDirectory">Domain data directory</param>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> subclasses = domainDataDirectory.GetDomainClass(GroupPortUsageReferencesTwinSAFEGroupAliasPort.DomainClassId).AllDescendants;
			if (subclasses != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo current in subclasses)
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(current.Id);
					if (serializer != null)
					{
						string name = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(name))
						{
							this.derivedClassMonikers.Add(name, current);
						}
					}
				}
			}
		}

		/// <summary>
		/// Write a pointer to this element as a moniker
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="element">Element to serialize the moniker for</param>
		/// <param name="writer">Writer to serialize to</param>
		/// <param name="sourceRolePlayer">RolePlayer on the source side of the relationship</param>
		/// <param name="relSerializer">Relationship serializer</param>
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
			// The link is written as a reference by its own Id in "D" form, under the same
			// attribute name that CreateMonikerInstance reads back.
			string qualifiedName = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		#endregion

		#region Write methods
		/// <summary>
		/// Write the xml for this element
		/// </summary>
		/// <param name="serializationContext">Context information for the serialization process</param>
		/// <param name="element">Element to write</param>
		/// <param name="writer">Writer to serialize to</param>
		/// <param name="rootElementSettings">Settings to add to the root xml element for this model</param>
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
			// A namespace and the domain model namespace declarations are emitted only when the
			// root settings supply a target namespace.
			if (rootElementSettings != null && !(string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace)))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written, because SerializesId is true and CreateInstance reads it
			// back. Omitting it would give the link a new Guid on every load.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are given, and only if nothing has
			// failed so far.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}

			// Write relationship monikers for role players of non-canonical relationships
			FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort relationship = element as FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort;
			// The element must be this relationship with its TwinSAFEGroupAliasPort role set.
			// Otherwise the as-cast or the GetDomainClass call dereferences null. The target's own
			// serializer writes the moniker, with GroupPortUsage as the source role player.
			global::Microsoft.VisualStudio.Modeling.ModelElement targetRolePlayer = relationship.TwinSAFEGroupAliasPort;
			serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)targetRolePlayer.GetDomainClass()).Id).WriteMoniker(serializationContext, targetRolePlayer, writer, relationship.GroupPortUsage, this);

			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serialize all properties for this element as xml attributes
		/// </summary>
		/// <param name="serializationContext">Context information for the serialization process</param>
		/// <param name="element">Element to serialize</param>
		/// <param name="writer">Writer to serialize to</param>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Serialize all nested elements
		/// </summary>
		/// <param name="serializationContext">Context information for the serialization process</param>
		/// <param name="element">Element to serialize</param>
		/// <param name="writer">Writer to serialize to</param>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
		}
		#endregion

		#region Other methods
		/// <summary>
		/// Calculate the local, possibly qualified id for a domain element. This is the
		/// same string the moniker writer would use in a reference to this element.
		/// </summary>
		/// <param name="element">Element to calculate the name for</param>
		/// <param name="directory">DomainXmlSerializationDirectory</param>
		/// <returns>String</returns>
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
			// The qualified name is only the link's Id, with no qualifier. This matches
			// GetMonikerQualifier returning an empty string.
			return (element as FenteFen.SALDesigner.SafetyApplicationLanguage.GroupPortUsageReferencesTwinSAFEGroupAliasPort).Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Calculate the qualifier string for the element. The returned
		/// string must uniquely qualify the element. For example, it should
		/// be the id of the parent element if the supplied element is fully
		/// contained within its parent.
		/// </summary>
		/// <param name="element">Element to calculate the qualifier for</param>
		/// <param name="directory">DomainXmlSerializationDirectory</param>
		/// <returns>String</returns>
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
			// An empty qualifier means SerializeReference never shortens a reference to this type.
			// When such an element is the source in MonikerizeReference, an unqualified "abc"
			// becomes "/abc".
			return string.Empty;
		}

		/// <summary>
		/// Moniker string comes in, resolve it to a local or cross model type and get the key for the
		/// resulting moniker.
		/// 
		/// The monikerString can be any of:
		/// - id
		/// - qualifier/id
		/// - namespace/qualifier/id
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="sourceElement">Source element being processed</param>
		/// <param name="domainClassId">Domain Class Id for the element the moniker is linked to</param>
		/// <param name="monikerString">A possible unqualified moniker string generated by SerializeReference</param>
		/// <param name="store">Current store</param>
		/// <returns>Created moniker</returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker MonikerizeReference(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement, global::System.Guid domainClassId, string monikerString, global::Microsoft.VisualStudio.Modeling.Store store)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new global::System.ArgumentNullException("sourceElement");
			}
			// An empty string is rejected with ArgumentNullException, just as null is.
			if (string.IsNullOrEmpty(monikerString))
			{
				throw new global::System.ArgumentNullException("monikerString");
			}
			if (store == null)
			{
				throw new global::System.ArgumentNullException("store");
			}
			global::Microsoft.VisualStudio.Modeling.MonikerKey monikerKey = null;
			// A fully qualified string is used unchanged. Otherwise the source element's qualifier
			// is prefixed as "qualifier/id".
			if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				monikerKey = new global::Microsoft.VisualStudio.Modeling.MonikerKey(monikerString, GroupPortUsageReferencesTwinSAFEGroupAliasPort.DomainClassId, domainClassId, store);
			}
			else
			{
				string qualifier = serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)sourceElement.GetDomainClass()).Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				monikerKey = new global::Microsoft.VisualStudio.Modeling.MonikerKey(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString), GroupPortUsageReferencesTwinSAFEGroupAliasPort.DomainClassId, domainClassId, store);
			}
			return new global::Microsoft.VisualStudio.Modeling.Moniker(monikerKey, store);
		}

		/// <summary>
		/// Create a unqualified moniker string for the target moniker
		/// </summary>
		/// <param name="serializationContext">Current serialization context</param>
		/// <param name="sourceElement">Source element being processed</param>
		/// <param name="targetElement">Target element of the reference</param>
		/// <returns>String containing moniker data</returns>
		public override string SerializeReference(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement, global::Microsoft.VisualStudio.Modeling.ModelElement targetElement)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new global::System.ArgumentNullException("sourceElement");
			}
			if (targetElement == null)
			{
				throw new global::System.ArgumentNullException("targetElement");
			}

			// if the two elements have equal qualifiers then we can use a short form moniker
			global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetElementSerializer = serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)targetElement.GetDomainClass()).Id);
			string monikerString = targetElementSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetQualifier = targetElementSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			// Shortening happens only when the target has a non-empty qualifier that equals the
			// source's qualifier.
			if (!string.IsNullOrEmpty(targetQualifier))
			{
				string sourceQualifier = serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)sourceElement.GetDomainClass()).Id).GetMonikerQualifier(serializationContext.Directory, sourceElement);
				// The target's full name is expected to start with the qualifier and a slash. For
				// example, qualifier "q" and name "q/abc" give "abc". The short form is kept only
				// if it does not itself look fully qualified.
				if (string.Compare(targetQualifier, sourceQualifier, global::System.StringComparison.CurrentCulture) == 0)
				{
					// further check that the caluclated moniker name is not a fully qualified moniker.
					string startOfMonikerString = monikerString.Substring(targetQualifier.Length + 1);
					if (!(global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(startOfMonikerString)))
					{
						monikerString = startOfMonikerString;
					}
				}
			}
			return monikerString;
		}

		/// <summary>
		/// This relationship serializes its id
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				// Write always emits the Id attribute and CreateInstance reads it, so this must
				// stay true while those two methods do so.
				return true;
			}
		}

		/// <summary>
		/// This relationship always uses full form monikers
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				// References to this relationship are written in full form, by Id.
				return true;
			}
		}
		#endregion
	}
	#endregion
}
#pragma warning restore 1591
