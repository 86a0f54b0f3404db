/*
 * Reads and writes Comment model elements as XML. A Comment is written as a "comment" element with
 * "Id", "text" and "currentNetworkOrderId" attributes and two optional groups of links: "networks"
 * and "subjects". Loading starts with TryCreateInstance, which picks a serializer by tag name.
 * CreateInstance then builds the element with its Guid, and Read fills in the attributes and walks
 * the groups through ReadElements, ReadChildElements and the two link readers. Writing mirrors
 * this: Write emits the tag, the Id and the attributes, and then WriteChildElements emits the
 * links. Two lookup tables that map tag names to descendant classes are built on first use and
 * cleared by Reset. Most steps check serializationContext.Result.Failed and add no further content
 * once a failure has been recorded.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	
	/// <summary>
	/// Serializes Comment elements and resolves tag names of descendant classes of Comment to their
	/// own serializers. Each serializer it finds for a descendant is cast to CommentSerializer
	/// before CreateInstance or CreateMonikerInstance is called on it.
	/// </summary>
	public class CommentSerializer : global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer
	{
		
		/// <summary>
		/// Maps the element tag names of non-abstract descendants of Comment to their domain
		/// classes. It stays null until TryCreateInstance first meets a tag other than "comment".
		/// Its keys are compared by the current culture.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		
		/// <summary>
		/// Maps the moniker tag names of descendants of Comment to their domain classes. It is
		/// built lazily by TryCreateMonikerInstance and, unlike derivedClasses, it also holds
		/// abstract descendants.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		
		public CommentSerializer()
		{
		}
		
		/// <summary>
		/// Dropping both tables makes the next lookup rebuild them from the domain directory it is
		/// then given, so no tag mapping from an earlier pass is reused.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		
		/// <summary>
		/// The element tag that TryCreateInstance matches exactly and that Write emits. The moniker
		/// tag and moniker attribute below play the same part for CreateMonikerInstance and
		/// WriteMoniker.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return "comment";
			}
		}
		
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return "commentMoniker";
			}
		}
		
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return "Id";
			}
		}
		
		/// <summary>
		/// Expects the reader to be on the start tag of a comment element. Attributes are read
		/// first; then, if the element has content, extensions and child groups are read in turn.
		/// Whatever happens, the reader ends just past this element.
		/// </summary>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			if ((serializationContext == null))
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((element == null))
			{
				throw new global::System.ArgumentNullException("element");
			}
			if ((reader == null))
			{
				throw new global::System.ArgumentNullException("reader");
			}
			// Attribute values are read before the reader moves into the children, because the
			// reader can only see the attributes while it is still on the start tag.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if ((serializationContext.Result.Failed == false))
			{
				if ((reader.IsEmptyElement == false))
				{
					// The reader moves onto the first child so that the loop below starts on an
					// element node. An empty element has no children, so this step is skipped for
					// it.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// Extension data is read before the domain children, so it is expected to come
					// first inside the element.
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadExtensions(serializationContext, element, reader);
					while (((serializationContext.Result.Failed == false) 
								&& ((reader.EOF == false) 
								&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))))
					{
						// ReadElements reads every group it recognizes and returns when it meets a
						// tag it does not know, leaving the reader on that tag.
						this.ReadElements(serializationContext, element, reader);
						// If the reader is still on an element after ReadElements, that element
						// was not recognized. It is reported and skipped so the loop moves
						// forward. For example, in <comment><networks/><foo/></comment> the
						// networks group is read, foo is reported and skipped, and the loop stops
						// at the end tag.
						if (((serializationContext.Result.Failed == false) 
									&& ((reader.EOF == false) 
									&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))))
						{
							global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// This moves past the end tag, or past the whole element if it was empty, so the
			// caller continues with the next sibling. It also runs after a failure, so the reader
			// is not left inside this element.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}
		
		/// <summary>
		/// Each attribute is optional. A missing attribute leaves the property as the element was
		/// created, and a value that does not convert is reported through IgnoredPropertyValue
		/// rather than failing the load.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment currentElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
			if ((serializationContext.Result.Failed == false))
			{
				string valueToRead = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "text");
				if ((valueToRead != null))
				{
					string propertyValue;
					// The text attribute is converted as a plain string, so a conversion failure
					// here depends only on the conversion routine of SerializationUtilities.
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(serializationContext, valueToRead, out propertyValue))
					{
						currentElement.Text = propertyValue;
					}
					else
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "text", typeof(string), valueToRead);
					}
				}
			}
			if ((serializationContext.Result.Failed == false))
			{
				// currentNetworkOrderId must parse as an int. For example, "7" sets the property
				// to 7, while "abc" produces an ignored-value message and leaves the property
				// unchanged.
				string valueToRead0 = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "currentNetworkOrderId");
				if ((valueToRead0 != null))
				{
					int propertyValue0;
					if (global::Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<int>(serializationContext, valueToRead0, out propertyValue0))
					{
						currentElement.CurrentNetworkOrderId = propertyValue0;
						// This return only skips the message below. No property is read after this
						// one.
						return;
					}
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "currentNetworkOrderId", typeof(int), valueToRead0);
				}
			}
		}
		
		/// <summary>
		/// The base class reads any elements it handles first. The Comment groups are then read
		/// only if no failure occurred and the reader is still on an element.
		/// </summary>
		protected override void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment currentElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))))
			{
				CommentSerializer.ReadChildElements(serializationContext, currentElement, reader);
			}
		}
		
		/// <summary>
		/// Reads the "networks" and "subjects" groups in any order, and reads a group again if it
		/// appears more than once. The first tag with any other name makes the method return
		/// without consuming it, so Read can report it.
		/// </summary>
		private static void ReadChildElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment element, global::System.Xml.XmlReader reader)
		{
			while (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))))
			{
				string localName = reader.LocalName;
				if ((localName == "networks"))
				{
					// An empty group has no children to move into, so it is only skipped. For a
					// non-empty group, the reader moves to its first child, the link reader
					// consumes the children, and the final Skip moves past the group's end tag.
					if ((reader.IsEmptyElement == false))
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
						CommentSerializer.ReadCommentReferencesNetworksInstances(serializationContext, element, reader);
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
					else
					{
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
				else
				{
					if ((localName == "subjects"))
					{
						if ((reader.IsEmptyElement == false))
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
							CommentSerializer.ReadCommentReferencesFunctionBlockBasesInstances(serializationContext, element, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
						else
						{
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
					else
					{
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// Each child of "networks" is expected in full form, as a link element that the
		/// CommentReferencesNetworks serializer reads. A short-form Network moniker is still
		/// accepted, but a warning is reported. A child that is neither form is skipped silently.
		/// </summary>
		private static void ReadCommentReferencesNetworksInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment element, global::System.Xml.XmlReader reader)
		{
			while (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))))
			{
				// TryCreateInstance does not advance the reader, so the same child can be tried as
				// a link first and then as a moniker.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks relElement = serializationContext.Directory.GetSerializer(((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks.DomainClassId))).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks;
				if ((relElement != null))
				{
					// The Comment is set as the source role player before the link serializer
					// reads the child, so the link's other content is read against this element.
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(relElement, global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks.CommentDomainRoleId, element);
					serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(relElement.GetDomainClass())).Id).Read(serializationContext, relElement, reader);
					// The link serializer consumed the whole child, so the loop continues without
					// the Skip below.
					continue;
				}
				// A moniker only records the target's key. The Network it names is resolved after
				// loading, which is why the link can be created before the Network exists.
				global::Microsoft.VisualStudio.Modeling.Moniker moniker = serializationContext.Directory.GetSerializer(((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network.DomainClassId))).TryCreateMonikerInstance(serializationContext, reader, element, ((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks.DomainClassId)), element.Partition);
				if ((moniker != null))
				{
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks));
					// The link is still created from the moniker despite the warning above, so a
					// file in short form keeps its references.
					new global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks(element.Partition, new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks.CommentDomainRoleId, element), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks.NetworkDomainRoleId, moniker));
				}
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
		}
		
		private static void ReadCommentReferencesFunctionBlockBasesInstances(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment element, global::System.Xml.XmlReader reader)
		{
			while (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))))
			{
				// Each child of "subjects" is tried as a short-form FunctionBlockBase moniker
				// first, because that is the form WriteChildElements uses for links of the exact
				// type CommentReferencesFunctionBlockBases.
				global::Microsoft.VisualStudio.Modeling.Moniker moniker = serializationContext.Directory.GetSerializer(((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase.DomainClassId))).TryCreateMonikerInstance(serializationContext, reader, element, ((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.DomainClassId)), element.Partition);
				if ((moniker != null))
				{
					new global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases(element.Partition, new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.CommentDomainRoleId, element), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.FunctionBlockBaseDomainRoleId, moniker));
					// A moniker element carries no content that needs reading, so the reader skips
					// it and moves to the next child.
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					continue;
				}
				System.Type targetClass = typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases);
				// If the child is not a moniker, it is tried as a full-form link. This covers link
				// classes derived from CommentReferencesFunctionBlockBases, which the writer
				// always emits in full form.
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases relElement = ((global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer)(serializationContext.Directory.GetSerializer(((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.DomainClassId))))).TryCreateInstance(serializationContext, reader, element.Partition) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases;
				if ((relElement != null))
				{
					// A full-form link of the exact base type should have been written as a
					// moniker. It is reported as a warning but is still read, so no data is lost.
					if ((relElement.GetType() == targetClass))
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases));
					}
					global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(relElement, global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.CommentDomainRoleId, element);
					serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(relElement.GetDomainClass())).Id).Read(serializationContext, relElement, reader);
					continue;
				}
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
		}
		
		/// <summary>
		/// Returns null, without moving the reader, when a failure has been recorded, when the
		/// reader is not on an element, or when the tag belongs to no known class. This lets
		/// callers try other serializers on the same node.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if ((serializationContext == null))
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((reader == null))
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if ((partition == null))
			{
				throw new global::System.ArgumentNullException("partition");
			}
			global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))))
			{
				string readerTagName = reader.LocalName;
				// An exact match on "comment" creates a plain Comment. Any other tag is looked up
				// among the descendants, which are handled by their own serializers.
				if ((string.Compare(readerTagName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0))
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built the first time a tag other than "comment" appears, so
					// loading a file that holds only plain comments never walks the class
					// hierarchy.
					if ((this.derivedClasses == null))
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = null;
					if ((this.derivedClasses.TryGetValue(readerTagName, out domainClass) 
								&& (domainClass != null)))
					{
						// Only the element is created here. Its properties and children are read
						// later, when the caller calls Read on that descendant's serializer.
						element = (serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(domainClass)).Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentSerializer).CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		
		/// <summary>
		/// Builds the Comment from the "Id" attribute without moving the reader. A missing or empty
		/// Id is replaced by a new Guid and reported. A malformed Id is reported as an invalid
		/// value and returns null, so no element is created.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idStr = reader.GetAttribute("Id");
			try
			{
				global::System.Guid id;
				if (string.IsNullOrEmpty(idStr))
				{
					id = global::System.Guid.NewGuid();
					global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					// The Guid constructor throws FormatException for text such as "xyz" and
					// OverflowException for hex groups that are out of range. Both are caught
					// below and turned into messages.
					id = new global::System.Guid(idStr);
				}
				return new global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment(partition, new global::Microsoft.VisualStudio.Modeling.PropertyAssignment(global::Microsoft.VisualStudio.Modeling.ElementFactory.IdPropertyAssignment, id));
			}
			catch (global::System.ArgumentNullException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idStr);
			}
			catch (global::System.FormatException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idStr);
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(global::System.Guid), idStr);
			}
			return null;
		}
		
		/// <summary>
		/// Registers each non-abstract descendant of Comment under the element tag of its
		/// serializer. Classes with no serializer or no tag are left out, and Dictionary.Add throws
		/// if two descendants share a tag. The enumerator is disposed even if an exception is
		/// thrown.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.DomainClassId))).AllDescendants;
			if ((derivedDomainClasses != null))
			{
				global::System.Collections.Generic.IEnumerator<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> domainClassEnumerator = derivedDomainClasses.GetEnumerator();
				try
				{
					while (domainClassEnumerator.MoveNext())
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = domainClassEnumerator.Current;
						// Abstract classes cannot be created, so no element tag should map to one.
						if ((derivedClass.ImplementationClass.IsAbstract == false))
						{
							global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(derivedClass)).Id);
							if ((derivedSerializer != null))
							{
								string serializerTagName = derivedSerializer.XmlTagName;
								if ((string.IsNullOrEmpty(serializerTagName) == false))
								{
									this.derivedClasses.Add(serializerTagName, derivedClass);
								}
							}
						}
					}
				}
				finally
				{
					domainClassEnumerator.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Works like TryCreateInstance but for moniker tags. It returns null without moving the
		/// reader when the tag is neither "commentMoniker" nor the moniker tag of a descendant.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if ((serializationContext == null))
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((reader == null))
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if ((sourceRolePlayer == null))
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if ((partition == null))
			{
				throw new global::System.ArgumentNullException("partition");
			}
			global::Microsoft.VisualStudio.Modeling.Moniker monikerInstance = null;
			if (((serializationContext.Result.Failed == false) 
						&& ((reader.EOF == false) 
						&& (reader.NodeType == global::System.Xml.XmlNodeType.Element))))
			{
				string readerTagName = reader.LocalName;
				if ((string.Compare(readerTagName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0))
				{
					monikerInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if ((this.derivedClassMonikers == null))
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					global::Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = null;
					if ((this.derivedClassMonikers.TryGetValue(readerTagName, out domainClass) 
								&& (domainClass != null)))
					{
						monikerInstance = (serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(domainClass)).Id) as global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerInstance;
		}
		
		/// <summary>
		/// Builds an unresolved reference to a Comment from the moniker's "Id" attribute. A missing
		/// Id reports MissingMoniker, and a malformed Id reports InvalidPropertyValue. Both cases
		/// return null.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string idStr = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(idStr))
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			try
			{
				global::System.Guid id = new global::System.Guid(idStr);
				// The Guid is written back in "D" form, so equal Guids written differently produce
				// the same key. For example, "{ABCDEF00-0000-0000-0000-000000000001}" becomes
				// "abcdef00-0000-0000-0000-000000000001", which matches what
				// CalculateQualifiedName produces for the target.
				idStr = id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
				// The key combines the Id, the relationship class and the Comment class, so it
				// identifies the kind of reference as well as the target.
				global::Microsoft.VisualStudio.Modeling.Moniker moniker = new global::Microsoft.VisualStudio.Modeling.Moniker(new global::Microsoft.VisualStudio.Modeling.MonikerKey(idStr, relDomainClassId, ((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.DomainClassId)), partition.Store), partition.Store);
				// The file location and the reader's line and column are kept on the moniker so
				// that a reference that cannot be resolved can be reported at its place in the
				// file.
				moniker.Location = serializationContext.Location;
				global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
				if ((lineInfo != null))
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (global::System.FormatException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), idStr);
				return null;
			}
			catch (global::System.OverflowException)
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(global::System.Guid), idStr);
				return null;
			}
		}
		
		/// <summary>
		/// Registers each descendant of Comment under the moniker tag of its serializer. Unlike
		/// ConstructDerivedClassesLookupTable, it does not check IsAbstract. A duplicate tag makes
		/// Dictionary.Add throw.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedDomainClasses = domainDataDirectory.GetDomainClass(((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.DomainClassId))).AllDescendants;
			if ((derivedDomainClasses != null))
			{
				global::System.Collections.Generic.IEnumerator<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> domainClassEnumerator = derivedDomainClasses.GetEnumerator();
				try
				{
					while (domainClassEnumerator.MoveNext())
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = domainClassEnumerator.Current;
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(derivedClass)).Id);
						if ((derivedSerializer != null))
						{
							string serializerMonikerTagName = derivedSerializer.MonikerTagName;
							if ((string.IsNullOrEmpty(serializerMonikerTagName) == false))
							{
								this.derivedClassMonikers.Add(serializerMonikerTagName, derivedClass);
							}
						}
					}
				}
				finally
				{
					domainClassEnumerator.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Writes a reference to the element as &lt;commentMoniker Id="..."/&gt;, the inverse of
		/// CreateMonikerInstance. The Id comes from CalculateQualifiedName. sourceRolePlayer and
		/// relSerializer are only checked for null here.
		/// </summary>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			if ((serializationContext == null))
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((element == null))
			{
				throw new global::System.ArgumentNullException("element");
			}
			if ((writer == null))
			{
				throw new global::System.ArgumentNullException("writer");
			}
			if ((sourceRolePlayer == null))
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if ((relSerializer == null))
			{
				throw new global::System.ArgumentNullException("relSerializer");
			}
			string idValue = this.CalculateQualifiedName(serializationContext.Directory, element);
			writer.WriteStartElement(this.MonikerTagName);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, this.MonikerAttributeName, idValue);
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Writes one full comment element. When root settings are given, the namespace, dslVersion
		/// and extensions are added. The Id, the attributes and the child groups follow the order
		/// in which Read consumes them.
		/// </summary>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if ((serializationContext == null))
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if ((element == null))
			{
				throw new global::System.ArgumentNullException("element");
			}
			if ((writer == null))
			{
				throw new global::System.ArgumentNullException("writer");
			}
			// A target namespace is used only when it is non-empty, and the domain model
			// namespaces are then declared on this element as well.
			if (((rootElementSettings != null) 
						&& (string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace) == false)))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
				global::Microsoft.VisualStudio.Modeling.SerializationUtilities.WriteDomainModelNamespaces(serializationContext.Directory, writer, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (((rootElementSettings != null) 
						&& (rootElementSettings.Version != null)))
			{
				// The version is formatted with all four of its components.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			// The Id is written in "D" form, the same form that CalculateQualifiedName gives to
			// monikers, so references match the element's own Id when they are resolved.
			writer.WriteAttributeString("Id", element.Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture));
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Extensions are written only when root settings are given.
			if (((rootElementSettings != null) 
						&& (serializationContext.Result.Failed == false)))
			{
				global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteExtensions(serializationContext, element, writer);
			}
			if ((serializationContext.Result.Failed == false))
			{
				this.WriteElements(serializationContext, element, writer);
			}
			// The end tag is written even after a failure, so the XML the writer produces stays
			// balanced.
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// The base attributes are written first. Each property is then written only if it differs
		/// from its default, unless WriteOptionalPropertiesWithDefaultValue is set. A null text is
		/// never written.
		/// </summary>
		protected override void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment currentElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
			if ((serializationContext.Result.Failed == false))
			{
				string actualValue = currentElement.Text;
				if (((serializationContext.Result.Failed == false) 
							&& (actualValue != null)))
				{
					// An empty text is left out. When it is read back, the missing attribute
					// leaves the property as the element was created.
					if (((serializationContext.WriteOptionalPropertiesWithDefaultValue == true) 
								|| (string.CompareOrdinal(actualValue, string.Empty) != 0)))
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "text", actualValue);
					}
				}
			}
			if ((serializationContext.Result.Failed == false))
			{
				int actualValue0 = currentElement.CurrentNetworkOrderId;
				// The int is converted to text before the comparison below, so the default test
				// compares strings rather than numbers.
				string valueToWrite = global::Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<int>(serializationContext, actualValue0);
				if ((serializationContext.Result.Failed == false))
				{
					// The value -1 is left out. For example, an id of 3 writes
					// currentNetworkOrderId="3", while -1 writes no attribute.
					if (((serializationContext.WriteOptionalPropertiesWithDefaultValue == true) 
								|| (string.CompareOrdinal(valueToWrite, "-1") != 0)))
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "currentNetworkOrderId", valueToWrite);
					}
				}
			}
		}
		
		/// <summary>
		/// The base class elements are written first, and then the Comment groups, as long as no
		/// failure has been recorded.
		/// </summary>
		protected override void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment currentElement = element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment;
			if ((serializationContext.Result.Failed == false))
			{
				CommentSerializer.WriteChildElements(serializationContext, currentElement, writer);
			}
		}
		
		/// <summary>
		/// Writes the "networks" group and then the "subjects" group. Each group is written only
		/// when the Comment has at least one such link. Network links always use full form.
		/// FunctionBlockBase links use short form for the exact link type and full form for derived
		/// link types. This is the layout that the two link readers expect.
		/// </summary>
		private static void WriteChildElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment element, global::System.Xml.XmlWriter writer)
		{
			System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks> linksToNetworks = global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks.GetLinksToNetworks(element);
			if (((serializationContext.Result.Failed == false) 
						&& (linksToNetworks.Count > 0)))
			{
				writer.WriteStartElement("networks");
				global::System.Collections.Generic.IEnumerator<global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks> linksToNetworksEnum = linksToNetworks.GetEnumerator();
				try
				{
					// The loop stops at the first recorded failure, but the finally block and the
					// end tag still close the group.
					for (
					; (linksToNetworksEnum.MoveNext() 
								&& (serializationContext.Result.Failed == false)); 
					)
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesNetworks linksToNetwork = linksToNetworksEnum.Current;
						// The serializer is looked up from the link's own class, so a derived link
						// class is written by its own serializer.
						serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(linksToNetwork.GetDomainClass())).Id).Write(serializationContext, linksToNetwork, writer);
					}
				}
				finally
				{
					linksToNetworksEnum.Dispose();
				}
				writer.WriteEndElement();
			}
			System.Collections.ObjectModel.ReadOnlyCollection<global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases> linksToFunctionBlockBases = global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.GetLinksToFunctionBlockBases(element);
			if (((serializationContext.Result.Failed == false) 
						&& (linksToFunctionBlockBases.Count > 0)))
			{
				// The relationship serializer is fetched once here and passed to each WriteMoniker
				// call below.
				global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(((global::System.Guid)(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases.DomainClassId))) as global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
				writer.WriteStartElement("subjects");
				global::System.Type targetClass = typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases);
				global::System.Collections.Generic.IEnumerator<global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases> linksToFunctionBlockBasesEnum = linksToFunctionBlockBases.GetEnumerator();
				try
				{
					for (
					; (linksToFunctionBlockBasesEnum.MoveNext() 
								&& (serializationContext.Result.Failed == false)); 
					)
					{
						global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentReferencesFunctionBlockBases linksToFunctionBlockBase = linksToFunctionBlockBasesEnum.Current;
						// A derived link type may carry data of its own, so it is written in full.
						// Only the exact base type is reduced to a moniker of its target.
						if ((linksToFunctionBlockBase.GetType() != targetClass))
						{
							serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(linksToFunctionBlockBase.GetDomainClass())).Id).Write(serializationContext, linksToFunctionBlockBase, writer);
						}
						else
						{
							// The moniker names the FunctionBlockBase that the link points to,
							// written by that element's own serializer.
							global::Microsoft.VisualStudio.Modeling.ModelElement targetReferenceBase = linksToFunctionBlockBase.FunctionBlockBase;
							serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)(targetReferenceBase.GetDomainClass())).Id).WriteMoniker(serializationContext, targetReferenceBase, writer, element, relSerializer);
						}
					}
				}
				finally
				{
					linksToFunctionBlockBasesEnum.Dispose();
				}
				writer.WriteEndElement();
			}
		}
		
		/// <summary>
		/// The qualified name is the element's Guid in "D" form. It is the value that WriteMoniker
		/// writes and that CreateMonikerInstance normalizes to.
		/// </summary>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if ((directory == null))
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if ((element == null))
			{
				throw new global::System.ArgumentNullException("element");
			}
			return (element as global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment).Id.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// The qualifier is empty, so a moniker key depends only on the Guid and the class ids.
		/// </summary>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if ((directory == null))
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if ((element == null))
			{
				throw new global::System.ArgumentNullException("element");
			}
			return string.Empty;
		}
	}
}
