using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Serializer for FunctionBlock. It only adds the mapState, mapDiag and functionName attributes
	/// and the three port collections to what the base serializer handles. Because its tag and
	/// moniker names are empty, it never reads or writes a whole element itself. It dispatches to
	/// the serializers of concrete descendants, or it is called by them through the base Read and
	/// Write paths.
	/// </summary>
	public class FunctionBlockSerializer : FunctionBlockBaseSerializer
	{
		#region Tag/Attribute name serialization behavior overrides
		
		/// <summary>
		/// Maps a derived class's XML tag name to its class info. It is built lazily on the first
		/// TryCreateInstance call and cleared by Reset. The comparer is culture sensitive, so the
		/// matching of tag names follows the current culture.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps a derived class's moniker tag name to its class info. It is built lazily on the
		/// first TryCreateMonikerInstance call and cleared by Reset.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		
		/// <summary>
		/// Override for FunctionBlockBaseSerializer
		/// </summary>
		/// <returns>Nothing.</returns>
		public override void Reset()
		{
			// Both lookup tables are dropped after the base reset. The next create call then
			// rebuilds them from the current domain data directory, so they never reflect a stale
			// directory.
			base.Reset();
			derivedClasses = null;
			derivedClassMonikers = null;
		}
		
		/// <summary>
		/// Some derived types cannot be serialized to XML because their attributes and/or 
		/// relationships do not have serializers or might have conflicting XML names.
		/// </summary>
		/// <returns>The tag name (not prefixed) for the specified element in the XML file.</returns>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Element "type" is not serialized for derived type "FunctionBlock".
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Abstract types are not instantiable, but they still must have a serializer.  Therefore
		/// they get an empty tag name to simplify the process of calling the appropriate serializers
		/// when something is abstract.  
		/// </summary>
		/// <returns>The tag name (not prefixed) for the specified element in the XML file.</returns>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Monikers not serialized for element "type" which derives from abstract type FunctionBlock.
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Abstract types are not instantiable, but they still must have a serializer.  Therefore
		/// they get an empty tag name to simplify the process of calling the appropriate serializers
		/// when something is abstract.  
		/// </summary>
		/// <returns>The tag name (not prefixed) for the specified element in the XML file.</returns>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Element "type" for derived type "FunctionBlock" does not have a moniker attribute specified.
				return string.Empty;
			}
		}
		#endregion
		
		#region Read overrides
		
		/// <summary>
		/// Deserialize an XML element.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">The ModelElement to deserialize into.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <returns>Nothing.</returns>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// FunctionBlock is never read as a standalone element. A concrete derived serializer
			// reads it and reaches ReadPropertiesFromAttributes and ReadElements through the base
			// class.
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Deserialize attributes.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">The ModelElement to deserialize into.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <returns>Nothing.</returns>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The base attributes are read first so that the base properties are set before the
			// FunctionBlock ones. Each step below is skipped once the context has failed.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			
			// Type check the element parameter once to avoid lots of casts in the code below.
			FunctionBlock modelElement = element as FunctionBlock;
			
			// Properties
			
			// Deserialize attribute "mapState".
			if (!serializationContext.Result.Failed)
			{
				// If the attribute is missing, this returns null and MapState keeps its current
				// value. An unparsable value is reported and ignored, and does not fail the load.
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "mapState");
				if (attributeValue != null)
				{
					bool newValue;
					if (SerializationUtilities.TryGetValue<bool>(serializationContext, attributeValue, out newValue))
					{
						modelElement.MapState = newValue;
					}
					else
					{
						// The value of attribute mapState should be a boolean but the serialized data could not be parsed as one.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "mapState", typeof(bool), attributeValue);
					}
				}
			}
			
			// Deserialize attribute "mapDiag".
			if (!serializationContext.Result.Failed)
			{
				// This follows the same rule as mapState: a missing attribute leaves MapDiag
				// unchanged, and a bad value is reported and ignored.
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "mapDiag");
				if (attributeValue != null)
				{
					bool newValue;
					if (SerializationUtilities.TryGetValue<bool>(serializationContext, attributeValue, out newValue))
					{
						modelElement.MapDiag = newValue;
					}
					else
					{
						// The value of attribute mapDiag should be a boolean but the serialized data could not be parsed as one.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "mapDiag", typeof(bool), attributeValue);
					}
				}
			}
			
			// Deserialize attribute "functionName".
			if (!serializationContext.Result.Failed)
			{
				// A missing functionName attribute leaves FunctionName unchanged. The writer omits
				// the attribute for a null or empty name, so such a name loads back as whatever
				// the default is.
				string attributeValue = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, element, reader, "functionName");
				if (attributeValue != null)
				{
					string newValue;
					if (SerializationUtilities.TryGetValue<string>(serializationContext, attributeValue, out newValue))
					{
						modelElement.FunctionName = newValue;
					}
					else
					{
						// The value of attribute functionName should be a string but the serialized data could not be parsed as one.
						ComponentsSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "functionName", typeof(string), attributeValue);
					}
				}
			}
		}
		
		/// <summary>
		/// Deserialize elements.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">The ModelElement to deserialize into.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <returns>Nothing.</returns>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Base child elements come first. The reader is then positioned at the first element
			// this class knows about, or past the end of the content.
			base.ReadElements(serializationContext, element, reader);
			
			// Type check the element parameter once to avoid lots of casts in the code below.
			FunctionBlock modelElement = element as FunctionBlock;
			
			// Child elements
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				XmlNodeType.Element == reader.NodeType)
			{
				// This is only entered when the reader is at an element start, so text or an end
				// tag here leaves the reader untouched.
				ReadChildElements(serializationContext, modelElement, reader);
			}
		}
		
		/// <summary>
		/// Static method used to deserialize child elements.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">The FunctionBlock to deserialize into.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <returns>Nothing.</returns>
		private static void ReadChildElements(SerializationContext serializationContext, FunctionBlock element, XmlReader reader)
		{
			// The wrappers may come in any order and may repeat. The loop stops at the first
			// element with an unknown name and leaves the reader on it for the caller.
			while (!serializationContext.Result.Failed &&
					!reader.EOF &&
					reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				// inPorts is an exact, case-sensitive match of the local name, so a namespace
				// prefix does not matter.
				if (elementName == "inPorts")
				{
					// An empty wrapper such as <inPorts/> has no end tag. Calling SkipToFirstChild
					// on it would move the reader past the element, so it is skipped whole
					// instead.
					if (reader.IsEmptyElement)
					{
						// Empty collection wrapper element
						SerializationUtilities.Skip(reader);
					}
					else
					{
						// The reader steps into the wrapper, the instance loop reads up to its end
						// tag, and Skip then moves past that end tag. If this order changes, the
						// loop will stop at the wrong element.
						SerializationUtilities.SkipToFirstChild(reader);
						ReadFunctioBlockHasInPortsInstances(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
					}
				}
				else if (elementName == "outPorts")
				{
					if (reader.IsEmptyElement)
					{
						// Empty collection wrapper element
						SerializationUtilities.Skip(reader);
					}
					else
					{
						SerializationUtilities.SkipToFirstChild(reader);
						ReadFunctionBlockHasOutPortsInstances(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
					}
				}
				else if (elementName == "parameterPorts")
				{
					if (reader.IsEmptyElement)
					{
						// Empty collection wrapper element
						SerializationUtilities.Skip(reader);
					}
					else
					{
						SerializationUtilities.SkipToFirstChild(reader);
						ReadFunctionBlockHasParamPortsInstances(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
					}
				}
				else
				{
					// An unknown element ends the port section. It is not skipped, so a later
					// serializer can still read it.
					break;
				}
			}
		}
		
		/// <summary>
		/// Repeatedly deserialize relationship instances and their role targets.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">The FunctionBlock to deserialize relationship instances into.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <returns>Nothing.</returns>
		private static void ReadFunctioBlockHasInPortsInstances(SerializationContext serializationContext, FunctionBlock element, XmlReader reader)
		{
			// This reads each child of the inPorts wrapper. It accepts two forms: the full
			// relationship element, or a bare InPort element. A bare port is accepted with a
			// warning.
			while (!serializationContext.Result.Failed &&
					!reader.EOF &&
					reader.NodeType == XmlNodeType.Element)
			{
				// TryCreateInstance returns null when the tag does not name a
				// FunctioBlockHasInPorts type. The fallback below then tries an InPort.
				FunctioBlockHasInPorts relationship = serializationContext.Directory.GetSerializer(FunctioBlockHasInPorts.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FunctioBlockHasInPorts;
				
				if (relationship != null)
				{
					// Relationship instance
					DomainRoleInfo.SetRolePlayer(relationship, FunctioBlockHasInPorts.FunctionBlockDomainRoleId, element);
					serializationContext.Directory.GetSerializer(relationship.GetDomainClass().Id).Read(serializationContext, relationship, reader);
				}
				else
				{
					// Relationship target
					InPort targetRole = serializationContext.Directory.GetSerializer(InPort.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as InPort;
					
					if (targetRole != null)
					{
						// Short form: the warning is recorded, and the port is linked by adding it
						// to InPorts before its own contents are read.
						ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(FunctioBlockHasInPorts));
						element.InPorts.Add(targetRole);
						serializationContext.Directory.GetSerializer(targetRole.GetDomainClass().Id).Read(serializationContext, targetRole, reader);
					}
					else
					{
						// An unknown child is skipped along with its subtree, so one bad entry
						// does not stop the rest from loading.
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		
		/// <summary>
		/// Repeatedly deserialize relationship instances and their role targets.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">The FunctionBlock to deserialize relationship instances into.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <returns>Nothing.</returns>
		private static void ReadFunctionBlockHasOutPortsInstances(SerializationContext serializationContext, FunctionBlock element, XmlReader reader)
		{
			// This reads out ports with the same two accepted forms as
			// ReadFunctioBlockHasInPortsInstances.
			while (!serializationContext.Result.Failed &&
					!reader.EOF &&
					reader.NodeType == XmlNodeType.Element)
			{
				FunctionBlockHasOutPorts relationship = serializationContext.Directory.GetSerializer(FunctionBlockHasOutPorts.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FunctionBlockHasOutPorts;
				
				if (relationship != null)
				{
					// Relationship instance
					DomainRoleInfo.SetRolePlayer(relationship, FunctionBlockHasOutPorts.FunctionBlockDomainRoleId, element);
					serializationContext.Directory.GetSerializer(relationship.GetDomainClass().Id).Read(serializationContext, relationship, reader);
				}
				else
				{
					// Relationship target
					OutPort targetRole = serializationContext.Directory.GetSerializer(OutPort.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as OutPort;
					
					if (targetRole != null)
					{
						ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(FunctionBlockHasOutPorts));
						element.OutPorts.Add(targetRole);
						serializationContext.Directory.GetSerializer(targetRole.GetDomainClass().Id).Read(serializationContext, targetRole, reader);
					}
					else
					{
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		
		/// <summary>
		/// Repeatedly deserialize relationship instances and their role targets.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">The FunctionBlock to deserialize relationship instances into.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <returns>Nothing.</returns>
		private static void ReadFunctionBlockHasParamPortsInstances(SerializationContext serializationContext, FunctionBlock element, XmlReader reader)
		{
			// This reads parameter ports with the same two accepted forms as
			// ReadFunctioBlockHasInPortsInstances.
			while (!serializationContext.Result.Failed &&
					!reader.EOF &&
					reader.NodeType == XmlNodeType.Element)
			{
				FunctionBlockHasParamPorts relationship = serializationContext.Directory.GetSerializer(FunctionBlockHasParamPorts.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as FunctionBlockHasParamPorts;
				
				if (relationship != null)
				{
					// Relationship instance
					DomainRoleInfo.SetRolePlayer(relationship, FunctionBlockHasParamPorts.FunctionBlockDomainRoleId, element);
					serializationContext.Directory.GetSerializer(relationship.GetDomainClass().Id).Read(serializationContext, relationship, reader);
				}
				else
				{
					// Relationship target
					ParameterPort targetRole = serializationContext.Directory.GetSerializer(ParameterPort.DomainClassId).TryCreateInstance(serializationContext, reader, element.Partition) as ParameterPort;
					
					if (targetRole != null)
					{
						ComponentsSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(FunctionBlockHasParamPorts));
						element.ParameterPorts.Add(targetRole);
						serializationContext.Directory.GetSerializer(targetRole.GetDomainClass().Id).Read(serializationContext, targetRole, reader);
					}
					else
					{
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		
		/// <summary>
		/// Create an instance of FunctionBlock that best 
		/// matches the current element.  Call CreateInstance 
		/// on the type serializer returned by the element's XmlTagName.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <param name="partition">The partition to create the instance in.</param>
		/// <returns>A concrete, serializable type.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			ModelElement instance = null;
			
			// If the context has failed or the reader is not on an element, this returns null
			// without consuming any input. Callers rely on null to fall back to a different type.
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				XmlNodeType.Element == reader.NodeType)
			{
				string currentTagName = reader.LocalName;
				if (derivedClasses == null)
				{
					// calculate all the derived classes.
					ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				DomainClassInfo derivedClassInfo = null;
				// A tag that is unknown or abstract gives null. The cast assumes every concrete
				// descendant's serializer derives from FunctionBlockSerializer.
				if (derivedClasses.TryGetValue(currentTagName, out derivedClassInfo) &&
					derivedClassInfo != null)
				{
					// We found a derived class, call CreateInstance on it.
					instance = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockSerializer).CreateInstance(serializationContext, reader, partition);
				}
			}
			return instance;
		}
		
		/// <summary>
		/// Force callers to call TryCreateInstance instead.  Required by generated code.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <param name="partition">The partition to create the instance in.</param>
		/// <returns>A concrete, serializable type.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Instances are only created through TryCreateInstance on a concrete descendant's
			// serializer, which supplies its own CreateInstance.
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Find all derived types for the current type, and save a mapping between
		/// their xml tag name and their class data.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory to use to get the derived classes.</param>
		/// <returns>Nothing.</returns>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Abstract descendants and descendants with an empty tag name, such as this class
			// itself, are left out of the table. If two descendants share a tag name, Add throws.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassesList = domainDataDirectory.GetDomainClass(FunctionBlock.DomainClassId).AllDescendants;
			if (derivedClassesList != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClassesList)
				{
					if (!derivedClass.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer xsz = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (xsz != null)
						{
							string tagName = xsz.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								derivedClasses.Add(tagName, derivedClass);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Uses the derived class Tag/Attribute names to instantiate
		/// the correct derived class.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <param name="sourceRolePlayer">The relationship source of the element being monikerized.</param>
		/// <param name="relDomainClassId">The id of the relationship that holds the moniker.</param>
		/// <param name="partition">The partition create the instance in.</param>
		/// <returns>A concrete, serializable type.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			Moniker instance = null;
			
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				XmlNodeType.Element == reader.NodeType)
			{
				string currentTagName = reader.LocalName;
				if (derivedClassMonikers == null)
				{
					// calculate all the derived classes.
					ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				DomainClassInfo derivedClassInfo = null;
				if (derivedClassMonikers.TryGetValue(currentTagName, out derivedClassInfo) &&
					derivedClassInfo != null)
				{
					// We found a derived class, call CreateInstance on it.
					instance = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockSerializer).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return instance;
		}
		
		
		/// <summary>
		/// Force callers to call TryCreateMonikerInstance instead.  Required by generated code.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="reader">The XmlReader to deserialize from.</param>
		/// <param name="sourceRolePlayer">The relationship source of the element being monikerized.</param>
		/// <param name="relDomainClassId">The id of the relationship that holds the moniker.</param>
		/// <param name="partition">The partition create the instance in.</param>
		/// <returns>A concrete, serializable type.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// This reads the attribute named by the derived serializer's MonikerAttributeName. For
			// FunctionBlock itself that name is empty, so this path is only meaningful on
			// descendants.
			string monikerString = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, this.MonikerAttributeName);
			if (string.IsNullOrEmpty(monikerString))
			{
				// A moniker value must be specified for attribute attrib on element elem.
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				// When the moniker is missing, it is reported and null is returned, so the
				// reference is dropped rather than aborting the load.
				return null;
			}
			
			DomainRelationshipXmlSerializer sourceRolePlayerSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// The moniker is resolved through the relationship's serializer, so qualification
			// rules belong to that relationship and not to this class.
			Moniker instance = sourceRolePlayerSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, FunctionBlock.DomainClassId, monikerString, partition.Store);
			// The file, line and column are recorded so that resolution errors later can point to
			// the source position. Line and column are only set when the reader exposes line info.
			instance.Location = serializationContext.Location;
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				instance.Line = lineInfo.LineNumber;
				instance.Column = lineInfo.LinePosition;
			}
			
			return instance;
		}
		
		/// <summary>
		/// Find all derived types for the current type, and save a mapping between
		/// their moniker tag name and their class data.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="domainDataDirectory">The DomainDataDirectory to use to get the derived classes.</param>
		/// <returns>Nothing.</returns>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the tag table, this one does not filter out abstract classes. Only an empty
			// moniker tag name excludes a class. A duplicate tag name makes Add throw.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassesList = domainDataDirectory.GetDomainClass(FunctionBlock.DomainClassId).AllDescendants;
			if (derivedClassesList != null)
			{
				foreach (DomainClassInfo derivedClass in derivedClassesList)
				{
					DomainClassXmlSerializer xsz = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (xsz != null)
					{
						string tagName = xsz.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							derivedClassMonikers.Add(tagName, derivedClass);
						}
					}
				}
			}
		}
		
		#endregion
		
		#region Write overrides
		
		/// <summary>
		/// Write a moniker for FunctionBlock.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">The FunctionBlock to write a moniker for.</param>
		/// <param name="writer">The XmlWriter to serialize the ModelElement to.</param>
		/// <param name="sourceRolePlayer">The relationship source of the element being monikerized</param>
		/// <param name="relSerializer">The serializer of the relationship that holds the element being monikerized.</param>
		/// <returns>Nothing.</returns>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Cannot write moniker attribute for element type "FunctionBlock" with global moniker.
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "FunctionBlock");
		}
		
		/// <summary>
		/// Serialize the specified model element to a file.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized output to.</param>
		/// <param name="rootElementSettings">XmlRootAttribute settings to use for the serialized model element.</param>
		/// <returns>Nothing.</returns>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// FunctionBlock is never written as a standalone element. A concrete derived
			// serializer writes it and calls WritePropertiesAsAttributes and WriteElements through
			// the base class.
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Serialize properties of a ModelElement as attributes of the XmlElement, and its 
		/// relationships or embedded elements as sub-elements.
		/// 
		/// This method does not take into account the inheritance hierarchy of a ModelElement instance.  
		/// To serialize an instance of ModelElement completely, call <see cref="FunctionBlockSerializer.Write" />
		/// instead.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized output to.</param>
		/// <returns>Nothing.</returns>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			// The base attributes are written first. The order of attributes in the file is base
			// attributes, then mapState, then mapDiag, then functionName.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Type check the element parameter once to avoid lots of casts in the code below.
			FunctionBlock modelElement = element as FunctionBlock;
			
			// Properties
			
			// Attribute mapState serializes property MapState.
			if (!serializationContext.Result.Failed)
			{
				// Both flags are always written, even when false, so loading gives the same value
				// whatever the default is.
				bool value = modelElement.MapState;
				string valueString = SerializationUtilities.GetString<bool>(serializationContext, value);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "mapState", valueString);
				}
			}
			
			// Attribute mapDiag serializes property MapDiag.
			if (!serializationContext.Result.Failed)
			{
				bool value = modelElement.MapDiag;
				string valueString = SerializationUtilities.GetString<bool>(serializationContext, value);
				if (!serializationContext.Result.Failed)
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "mapDiag", valueString);
				}
			}
			
			// Attribute functionName serializes FunctionName.
			if (!serializationContext.Result.Failed)
			{
				string value = modelElement.FunctionName;
				// An empty or null FunctionName writes no attribute. On load, the property then
				// keeps its default.
				if (!serializationContext.Result.Failed &&
					!string.IsNullOrEmpty(value))
				{
					SafetyApplicationLanguageSerializationHelper.Instance.WriteAttributeString(serializationContext, element, writer, "functionName", value);
				}
			}
		}
		
		/// <summary>
		/// The XmlWriter should be positioned at the element's closing tag when 
		/// this method exits.  It should not write the opening or closing tag
		/// for the ModelElement.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter to write serialized output to.</param>
		/// <returns>Nothing.</returns>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			
			// Type check the element parameter once to avoid lots of casts in the code below.
			FunctionBlock modelElement = element as FunctionBlock;
			
			// Child Elements
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, modelElement, writer);
			}
		}
		
		/// <summary>
		/// Static method used to serialize child attributes and elements.
		/// </summary>
		/// <param name="serializationContext">The SerializationContext to use to collect any serialization errors that occur.</param>
		/// <param name="element">The FunctionBlock to serialize.</param>
		/// <param name="writer">The XmlWriter to serialize the model element to.</param>
		/// <returns>Nothing.</returns>
		private static void WriteChildElements(SerializationContext serializationContext, FunctionBlock element, XmlWriter writer)
		{
			// Serialize roles.
			
			ReadOnlyCollection<FunctioBlockHasInPorts> inPortsLinkList = FunctioBlockHasInPorts.GetLinksToInPorts(element);
			// No wrapper is written for an empty collection, so the reader never sees an empty
			// inPorts. It still accepts one.
			if (!serializationContext.Result.Failed &&
				inPortsLinkList.Count > 0)
			{
				writer.WriteStartElement("inPorts");
				foreach (FunctioBlockHasInPorts relationship in inPortsLinkList)
				{
					// On failure the loop stops, but the wrapper is still closed so the XML stays
					// well formed.
					if (serializationContext.Result.Failed)
					{
						break;
					}
					
					// InPort
					serializationContext.Directory.GetSerializer(relationship.GetDomainClass().Id).Write(serializationContext, relationship, writer);
				}
				writer.WriteEndElement();
			}
			ReadOnlyCollection<FunctionBlockHasOutPorts> outPortsLinkList = FunctionBlockHasOutPorts.GetLinksToOutPorts(element);
			if (!serializationContext.Result.Failed &&
				outPortsLinkList.Count > 0)
			{
				writer.WriteStartElement("outPorts");
				foreach (FunctionBlockHasOutPorts relationship in outPortsLinkList)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					
					// OutPort
					serializationContext.Directory.GetSerializer(relationship.GetDomainClass().Id).Write(serializationContext, relationship, writer);
				}
				writer.WriteEndElement();
			}
			ReadOnlyCollection<FunctionBlockHasParamPorts> parameterPortsLinkList = FunctionBlockHasParamPorts.GetLinksToParameterPorts(element);
			if (!serializationContext.Result.Failed &&
				parameterPortsLinkList.Count > 0)
			{
				writer.WriteStartElement("parameterPorts");
				foreach (FunctionBlockHasParamPorts relationship in parameterPortsLinkList)
				{
					if (serializationContext.Result.Failed)
					{
						break;
					}
					
					// ParameterPort
					serializationContext.Directory.GetSerializer(relationship.GetDomainClass().Id).Write(serializationContext, relationship, writer);
				}
				writer.WriteEndElement();
			}
		}
		#endregion
		
		#region Helpers
		
		/// <summary>
		/// Create a fully-qualified moniker to the specified element according to the rules of this domain model's serialization behavior.
		/// </summary>
		/// <param name="directory">Collection of XML serializers that services may use to serialize elements and moniker references to other elements.</param>
		/// <param name="element">ModelElement to create a fully-qualified moniker to.</param>
		/// <returns>The absolute, fully-qualified moniker.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			
			// The parent's name is built recursively through its own serializer. With no Network,
			// the name is rooted as "/name". For example, parent "/Net1" and name "FB2" give
			// "/Net1/FB2", and a non-qualified parent "Net1" gives "/Net1/FB2".
			FunctionBlock typedElement = element as FunctionBlock;
			string name = typedElement.Name;
			string parent = null;
			
			ModelElement parentElement = typedElement.Network;
			if (parentElement != null)
			{
				parent = directory.GetSerializer(parentElement.GetDomainClass().Id).CalculateQualifiedName(directory, parentElement);
			}
			
			if (string.IsNullOrEmpty(parent))
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}", name);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(parent))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", parent, name);
			}
			else
			{
				return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", parent, name);
			}
		}
		
		/// <summary>
		/// Get the moniker qualifier of the element, taken from its parent network.
		/// </summary>	
		/// <param name="directory">Collection of serializers to recursively collect names from.</param>
		/// <param name="element">The ModelElement to collect the qualifier name from.</param>
		/// <returns>The qualifier of the parent network, or an empty string if there is none.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			FunctionBlock typedElement = element as FunctionBlock;
			// The qualifier always comes from the Network. A block without one has an empty
			// qualifier.
			ModelElement parentElement = typedElement.Network;
			if (parentElement != null)
			{
				return directory.GetSerializer(parentElement.GetDomainClass().Id).GetMonikerQualifier(directory, parentElement);
			}
			return string.Empty;
		}
		#endregion
	}
}
