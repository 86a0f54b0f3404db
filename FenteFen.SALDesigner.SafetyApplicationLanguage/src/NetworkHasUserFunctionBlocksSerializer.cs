#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region NetworkHasUserFunctionBlocksSerializer class
	/// <summary>
	/// Provides an implementation of the ModelElement serializer class for the <see cref="NetworkHasUserFunctionBlocks" />
	/// domain class. This class is intended to be derived from to form a concrete serializer class.
	/// </summary>
	public class NetworkHasUserFunctionBlocksSerializer : NetworkHasFunctionBlockBasesSerializer
	{
		#region Constructor, domain class dependent protected methods
		/// <summary>
		/// NetworkHasUserFunctionBlocksSerializer Constructor
		/// </summary>
		public NetworkHasUserFunctionBlocksSerializer()
			:
			base()
		{
		}
		#endregion
		#region Type specific Serializer overrides
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		/// <summary>
		/// Release any cached state state that is associated with a particular invocation of the XML serializer.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// The cached tag tables depend on the directory of one serializer invocation. Clearing
			// them makes the next invocation rebuild them.
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		/// <summary>
		/// An XML tag name associated with this class.
		/// </summary>
		/// <value>XmlTagName</value>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Existing model files are read back by this exact tag, with a culture-sensitive
				// comparison. Renaming it stops older files from loading this relationship.
				return "networkHasUserFunctionBlocks";
			}
		}
		/// <summary>
		/// An XML tag name that is used for serializing monikers associated with this class.
		/// </summary>
		/// <value>MonikerTagName</value>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Moniker elements are matched by this tag in TryCreateMonikerInstance, so it has
				// to stay unique among the descendants' moniker tags.
				return "networkHasUserFunctionBlocksMoniker";
			}
		}
		/// <summary>
		/// An XML attribute name that is used in Moniker elements.
		/// </summary>
		/// <value>MonikerAttributeName</value>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The moniker attribute holds the link's Id as a Guid in "D" format, as produced
				// by CalculateQualifiedName.
				return "Id";
			}
		}
		/// <summary>
		/// Read XML serialized data to rehydrate a <see cref="NetworkHasUserFunctionBlocks"/> model element.
		/// </summary>
		/// <param name="serializationContext">A <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>.</param>
		/// <param name="element">The <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> to read serialized data into.</param>
		/// <param name="reader">An <see cref="System.Xml.XmlReader"/>.</param>
		/// <exception cref="ArgumentNullException">The following parameters cannot be <see langword="null"/>: <paramref name="serializationContext"/>, <paramref name="element"/>, <paramref name="reader"/>.</exception>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				// An empty element cannot hold the nested target role player, so the link has no
				// user function block and is reported as dangling.
				if (!reader.IsEmptyElement)
				{
					// When reading a relationship element (which has no attributes),
					// skip all the way to its first child element without using
					// ReadElements.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// Extensions are read before the target role player, in the same order Write
					// emits them, so they stay in front of the nested target element.
					SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					// The target role player has to come first among the child elements. It is
					// read before base.ReadElements, which matches Write, where the target is
					// written before the other child elements.
					ReadTargetRolePlayer(serializationContext, element, reader);

					// Each pass lets the base class take the elements it knows. Anything still
					// sitting on an element afterwards is unknown, so it is reported and skipped
					// to keep the loop moving. The loop ends on failure, end of file or the
					// closing tag.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						base.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
						{
							ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NetworkHasUserFunctionBlocks");
				}
			}
			// Skipping here always runs, even after a failure or an empty element, so the reader
			// ends up past this relationship's element and the caller goes on with the next
			// sibling instead of reading the rest of this element again.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		/// <summary>
		/// Read child XML elements that are relationship target role players. This method
		/// reads model elements that are on the target side of a relationship serialized as a nested element, and
		/// connects them to their parent element using the <see cref="Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer"/> method.
		/// </summary>
		/// <param name="serializationContext">A <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>.</param>
		/// <param name="element">The parent <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> that will play the opposite role in the relationship.</param>
		/// <param name="reader">An <see cref="System.Xml.XmlReader"/>.</param>
		/// <exception cref="ArgumentNullException">The following parameters cannot be <see langword="null"/>: <paramref name="serializationContext"/>, <paramref name="element"/>, <paramref name="reader"/>.</exception>
		protected override void ReadTargetRolePlayer(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			Microsoft.VisualStudio.Modeling.ModelElement createdElement = null;
			// This uses the serializer of the base user function block class. Its
			// TryCreateInstance can then pick any concrete descendant by tag name.
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer myElementSerializer = serializationContext.Directory.GetSerializer(UserFunctionBlockBase.DomainClassId);
			// Elements that no user function block serializer recognises are reported and skipped
			// until one is created. Only the first match is used.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				createdElement = myElementSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (createdElement != null)
				{
					// This replaces the placeholder role assignment made in CreateInstance with
					// the element just created.
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(element as Microsoft.VisualStudio.Modeling.ElementLink, NetworkHasUserFunctionBlocks.UserFunctionBlockDomainRoleId, createdElement);
					// The read is dispatched to the serializer of the created element's actual
					// class, so properties of a derived block are read by that class's serializer.
					serializationContext.Directory.GetSerializer(createdElement.GetDomainClass().Id).Read(serializationContext, createdElement, reader);
					// Relationships have a single role player only, there is no need to look for more
					// [constraints will be checked on commit].
					break;
				}
				else
				{
					ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
			}
			// This is still null only when no element was created, either because nothing matched
			// or because the context failed first. A successful pass leaves the loop through the
			// break with a non-null element.
			if (createdElement == null)
			{
				ComponentsSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NetworkHasUserFunctionBlocks");
			}
		}
		/// <summary>
		/// Creates an instance of the <see cref="NetworkHasUserFunctionBlocks"/> model element from XML
		/// serialization data. The internal method reuses code from the <see cref="InternalTryCreateInstance"/>
		/// helper method and returns <see langword="null" /> for derived model elements (to indicate failure).
		/// </summary>
		/// <param name="serializationContext">A <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>.</param>
		/// <param name="reader">An <see cref="System.Xml.XmlReader"/>.</param>
		/// <param name="partition">A <see cref="Microsoft.VisualStudio.Modeling.Partition"/>.</param>
		/// <returns>A <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> or <see langword="null"/>.</returns>
		/// <exception cref="ArgumentNullException">The following parameters cannot be <see langword="null"/>: <paramref name="serializationContext"/>, <paramref name="reader"/>, <paramref name="partition"/>.</exception>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Create a derived element instance (<paramref name="partition"/>) from XML serialization data
		/// </summary>
		/// <param name="serializationContext">SerializationContext</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="partition">Partition representing the model</param>
		/// <returns><see cref="Microsoft.VisualStudio.Modeling.ElementLink"/> element representing the relationship,
		/// or <see langword="null"/> if no changes were introduced.</returns>
		/// <exception cref="System.ArgumentNullException">One of the parameters is null</exception>
		public override Microsoft.VisualStudio.Modeling.ElementLink TryCreateDerivedInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as Microsoft.VisualStudio.Modeling.ElementLink;
		}

		/// <summary>
		/// Helper method that can create instances of <see cref="NetworkHasUserFunctionBlocks"/> model element or any of its
		/// derived subtypes depending on the value of the <paramref name="derivedTypesOnly"/> parameter.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An <see cref="System.Xml.XmlReader"/>.</param>
		/// <param name="partition">A <see cref="Microsoft.VisualStudio.Modeling.Partition"/>.</param>
		/// <param name="derivedTypesOnly">The method will not create any instances if this parameter is <see langword="false"/>
		/// and the type represented by the XML data specifies an exact match with <see cref="NetworkHasUserFunctionBlocks"/>.</param>
		/// <returns><see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> element representing the relationship,
		/// or <see langword="null"/> if no changes were introduced.</returns>
		/// <exception cref="System.ArgumentNullException">One of the parameters is null</exception>
		private Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition,
			bool derivedTypesOnly)
		{
			Microsoft.VisualStudio.Modeling.ModelElement createdElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// An exact tag match creates this class itself. With derivedTypesOnly set, that
				// branch is skipped and only descendant tags are tried.
				if (!derivedTypesOnly &&
					System.String.Compare(localName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					// Create exact type of model element
					createdElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Check polymorphic cases
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo instanceClass = null;
					if (derivedClasses.TryGetValue(localName, out instanceClass) &&
						instanceClass != null)
					{
						// This assumes the serializer registered for a descendant class derives
						// from this serializer. If it does not, the cast yields null and this call
						// throws.
						createdElement = (serializationContext.Directory.GetSerializer(instanceClass.Id) as NetworkHasUserFunctionBlocksSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return createdElement;
		}

		/// <summary>
		/// Create an instance of a <see cref="NetworkHasUserFunctionBlocks"/> model element from XML serialization data.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An <see cref="System.Xml.XmlReader"/>.</param>
		/// <param name="partition">A <see cref="Microsoft.VisualStudio.Modeling.Partition"/>.</param>
		/// <returns>A <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> or <see langword="null"/>.</returns>
		/// <exception cref="System.ArgumentNullException">One of the input parameters is <see langword="null"/>.</exception>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// The Id attribute is what Write emits because SerializesId is true.
			string id = reader.GetAttribute("Id");
			try
			{
				System.Guid guid;
				// A missing Id is not fatal. A fresh Guid is generated and a message records it,
				// so references to the old identity cannot resolve.
				if (string.IsNullOrEmpty(id))
				{
					guid = System.Guid.NewGuid();
					ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, guid);
				}
				else
				{
					// A malformed Id throws FormatException or OverflowException. The catch blocks
					// report it and the method returns null, so no link is created.
					guid = new System.Guid(id);
				}
				// Both role players start as placeholders. The user function block is filled in
				// when ReadTargetRolePlayer reads the nested element.
				return new NetworkHasUserFunctionBlocks(partition,
					new Microsoft.VisualStudio.Modeling.RoleAssignment[] {
						Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(NetworkHasUserFunctionBlocks.NetworkDomainRoleId),
						Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(NetworkHasUserFunctionBlocks.UserFunctionBlockDomainRoleId)
					},
					new Microsoft.VisualStudio.Modeling.PropertyAssignment[] {
						new Microsoft.VisualStudio.Modeling.PropertyAssignment(Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, guid)
					});
			}
			catch (System.ArgumentNullException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(System.Guid), id);
			}
			return null;
		}

		/// <summary>
		/// Builds a Dictionary that allows us to perform case sensitive lookup
		/// of any element tag name that represents derived model element
		/// types. The lookup will return <see langword="null"/> if the derived type has no XML serializer.
		/// </summary>
		/// <param name="serializationContext">A <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>.</param>
		/// <param name="domainDataDirectory">A <see cref="Microsoft.VisualStudio.Modeling.DomainDataDirectory"/> to use for lookups.</param>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// The table uses culture-sensitive keys, in line with the tag comparison above. Two
			// concrete descendants sharing one XML tag would make Add throw on the duplicate key.
			derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(16, System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(NetworkHasUserFunctionBlocks.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo descendant in allDescendants)
				{
					// Abstract classes cannot be serialized - we only need to search for concrete classes
					if (!descendant.ImplementationClass.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (descendantSerializer != null)
						{
							string tagName = descendantSerializer.XmlTagName;
							// A descendant with an empty tag name cannot be matched against an
							// element, so it is left out.
							if (!string.IsNullOrEmpty(tagName))
							{
								derivedClasses.Add(tagName, descendant);
							}
						}
					}
				}
			}
		}
		#endregion
		#region Moniker Serialization
		/// <summary>
		/// Create a <see cref="NetworkHasUserFunctionBlocks"/> instance using only serialized moniker attributes. If an element
		/// represented by the moniker is not available, Moniker, monikerResolver, and unresolved Uri elements are created.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An <see cref="System.Xml.XmlReader"/>.</param>
		/// <param name="sourceRolePlayer">A <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> which is the source role player: if the serialized relationship uses monikers, then the <paramref name="sourceRolePlayer"/> will be null.</param>
		/// <param name="relDomainClassId">The local <see cref="System.Guid"/> for the relationship being serialized. This cannot be <see cref="System.Guid.Empty" />.</param>
		/// <param name="partition">A <see cref="Microsoft.VisualStudio.Modeling.Partition"/>.</param>
		/// <returns>A model element instance of type <see cref="Microsoft.VisualStudio.Modeling.Moniker"/> or <see langword="null"/>.</returns>
		/// <exception cref="ArgumentNullException">The following parameters cannot be <see langword="null"/>: <paramref name="serializationContext"/>, <paramref name="reader"/>, <paramref name="partition"/>.</exception>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.Moniker createdElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// A moniker element for this exact class creates the moniker directly. Other
				// moniker tags go through the descendant table.
				if (System.String.Compare(localName, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					createdElement = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Check polymorphic cases
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo instanceClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out instanceClass) &&
						instanceClass != null)
					{
						// As with element creation, the descendant's serializer is assumed to
						// derive from this class, or the cast yields null and the call throws.
						createdElement = (serializationContext.Directory.GetSerializer(instanceClass.Id) as NetworkHasUserFunctionBlocksSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return createdElement;
		}

		/// <summary>
		/// Creates an instance of a <see cref="Microsoft.VisualStudio.Modeling.Moniker"/> model element from XML serialization data. The
		/// method is used to represent missing relationship target role players, which may be of type <see cref="NetworkHasUserFunctionBlocks"/> or any descendant.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">An <see cref="System.Xml.XmlReader"/>.</param>
		/// <param name="sourceRolePlayer">A <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> which is the source role player: if the serialized relationship uses monikers, then the <paramref name="sourceRolePlayer"/> will be null.</param>
		/// <param name="relDomainClassId">The local <see cref="System.Guid"/> for the relationship being serialized. This cannot be <see cref="Guid.Empty" />.</param>
		/// <param name="partition">A <see cref="Microsoft.VisualStudio.Modeling.Partition"/>.</param>
		/// <returns>A <see cref="Microsoft.VisualStudio.Modeling.Moniker"/>, or <see langword="null"/>.</returns>
		/// <exception cref="ArgumentNullException">The following parameters cannot be <see langword="null"/>: <paramref name="serializationContext"/>, <paramref name="reader"/>, <paramref name="partition"/>.</exception>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId,
			Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string monikerValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			// A moniker without its Id attribute cannot name its target. It is reported and
			// dropped, and the method returns null rather than throwing.
			if (string.IsNullOrEmpty(monikerValue))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				System.Guid guid = new System.Guid(monikerValue);
				// The Id is normalised to "D" form so it matches the key written by
				// CalculateQualifiedName. For example, 32 hex digits with no hyphens, or a braced
				// form, both become the 36-character 8-4-4-4-12 hyphenated form.
				monikerValue = guid.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the Id, the relationship being read and this class, so the same
				// Id under another relationship makes a different key.
				Microsoft.VisualStudio.Modeling.Moniker moniker = new Microsoft.VisualStudio.Modeling.Moniker(new Microsoft.VisualStudio.Modeling.MonikerKey(monikerValue, relDomainClassId, NetworkHasUserFunctionBlocks.DomainClassId, partition.Store), partition.Store);
				// The file location and line position are kept on the moniker so an unresolved
				// reference can be reported at its place in the file.
				moniker.Location = serializationContext.Location;
				System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (System.FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerValue);
			}
			catch (System.OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), monikerValue);
			}
			return null;
		}
		/// <summary>
		/// Builds a Dictionary that allows us to perform case sensitive lookup
		/// of any element moniker tag name that represents derived element
		/// types. The lookup will return <see langword="null"/> if the derived type has no XML (de)serializer.
		/// </summary>
		/// <param name="serializationContext">Current serialization context.</param>
		/// <param name="domainDataDirectory">A <see cref="Microsoft.VisualStudio.Modeling.DomainDataDirectory"/> to use for lookups.</param>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract descendants are included here, since a moniker
			// can refer to an element through an abstract class's tag.
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(16, System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDescendants = domainDataDirectory.GetDomainClass(NetworkHasUserFunctionBlocks.DomainClassId).AllDescendants;
			if (allDescendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo descendant in allDescendants)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (descendantSerializer != null)
					{
						string tagName = descendantSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							// Duplicate moniker tags across descendants would make Add throw, just
							// as in the element table.
							derivedClassMonikers.Add(tagName, descendant);
						}
					}
				}
			}
		}
		#endregion
		#region Write methods
		/// <summary>
		/// Write a moniker element target role element to an XmlWriter.
		/// </summary>
		/// <param name="serializationContext">A <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/> for traversal.</param>
		/// <param name="element">The <see cref="NetworkHasUserFunctionBlocks"/> to serialize</param>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> to write serialized XML data to.</param>
		/// <param name="sourceRolePlayer">The source role player in the relationship. This can be null,
		/// and should not be part of a serialized representation in such case.</param>
		/// <param name="relSerializer">Provides <see cref="System.Xml.XmlSerializer"/> information for relationships.</param>
		/// <exception cref="ArgumentNullException">The following parameters cannot be <see langword="null"/>: <paramref name="serializationContext"/>, <paramref name="element"/>, <paramref name="writer"/>, <paramref name="sourceRolePlayer"/>, <paramref name="relSerializer"/>.</exception>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new System.ArgumentNullException("relSerializer");
			}
			// The qualified name is just the link's Id, which the reader turns back into a
			// MonikerKey.
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(MonikerTagName);
			SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}
		/// <summary>
		/// Write XmlSerializable element to an XmlWriter.
		/// </summary>
		/// <param name="serializationContext">A <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/> for traversal.</param>
		/// <param name="element">The <see cref="NetworkHasUserFunctionBlocks"/> to serialize</param>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/> to write serialized XML data to.</param>
		/// <param name="rootElementSettings">The required Dsl version attribute. Dsl version cannot be null.</param>
		/// <exception cref="ArgumentNullException">The following parameters cannot be <see langword="null"/>: <paramref name="serializationContext"/>, <paramref name="element"/>, <paramref name="writer"/>.</exception>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			// The namespace is written only when the settings carry one. Otherwise the element is
			// written without a namespace.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Version.ToString(4) throws when the version has fewer than four components, so a
				// version such as 1.0 must be stored as 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is always written in "D" form, so CreateInstance can restore the same
			// identity on load.
			writer.WriteAttributeString("Id", element.Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture));
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are passed. The nested target write
			// below passes none.
			if (rootElementSettings != null && !serializationContext.Result.Failed)
			{
				SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			Microsoft.VisualStudio.Modeling.ModelElement targetElement;
			// The link must have its user function block set. A null target makes the next line
			// throw.
			targetElement = (element as NetworkHasUserFunctionBlocks).UserFunctionBlock;
			// The target is written as a full nested element before the other child elements,
			// matching the order Read expects.
			serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id).Write(serializationContext, targetElement, writer);
			// Remaining child elements are written only while the context has not failed. The end
			// tag is still written, so the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		/// <summary>
		/// An internal helper method that produces qualified (unique) representation of the
		/// <see cref="NetworkHasUserFunctionBlocks"/> class. If the moniker
		/// cannot be determined, this method returns <see cref="System.String.Empty"/>. Such
		/// a moniker will be ignored by the serializer.
		/// </summary>
		/// <param name="directory">A <see cref="Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/>.</param>
		/// <param name="element">The <see cref="NetworkHasUserFunctionBlocks"/> to serialize.</param>
		/// <exception cref="System.ArgumentNullException">One of the parameters is <see langword="null"/>.</exception>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			return (element as NetworkHasUserFunctionBlocks).Id.ToString("D", System.Globalization.CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// An internal helper method that can be used to retrieve a model element qualifier that is
		/// used when serializing relationship targets. The qualifier is based on moniker
		/// element serialization rules (for example: SerializesId).
		/// </summary>
		/// <param name="directory">A <see cref="Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory"/>.</param>
		/// <param name="element">The <see cref="NetworkHasUserFunctionBlocks"/> to serialize.</param>
		/// <returns>A <see cref="System.String"/> representing a relationship role player or <see cref="string.Empty"/> (not <see langword="null"/>).</returns>
		/// <exception cref="System.ArgumentNullException">One of the parameters is <see langword="null"/>.</exception>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			// An empty qualifier means the Id alone identifies the link in monikers.
			return string.Empty;
		}
		#endregion
		#region Xml serialization behavior
		/// <summary>
		/// If <see langword="true" />, then ids (if they exist) on this domain class
		/// will be serialized. The default value is <see langword="true" />.
		/// </summary>
		/// <value>SerializesId</value>
		public override bool SerializesId
		{
			get
			{
				// Turning this off would drop the Id attribute, and every load would then create
				// new Ids and report them as missing.
				return true;
			}
		}
		/// <summary>
		/// If <see langword="true" />, will cause serializer to serialize
		/// full XML sub-tree for model elements. If the value is
		/// <see langword="false" /> then only a link/moniker is serialized.
		/// </summary>
		/// <value>UsesFullForm</value>
		public override bool UsesFullForm
		{
			get
			{
				// Full form writes the whole sub-tree, including the nested user function block,
				// not just a moniker.
				return true;
			}
		}
		#endregion
	}
	#endregion
}
#pragma warning restore 1591
