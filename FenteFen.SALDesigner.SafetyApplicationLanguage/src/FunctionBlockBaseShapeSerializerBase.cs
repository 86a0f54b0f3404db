/*
 * Serializes an abstract shape class that is never read or written under its own tag. Read,
 * CreateInstance and Write throw NotSupportedException, and WriteMoniker only reports that the
 * element cannot be referenced. On load, the class acts as a dispatcher: TryCreateInstance and
 * TryCreateMonikerInstance look the current tag up in tables of descendant classes and hand
 * creation to the matching descendant's serializer. The tables are built lazily and cleared by
 * Reset. Qualified names are the element Id in "D" Guid form.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Xml.Serialization;
using System.Xml;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	public abstract class FunctionBlockBaseShapeSerializerBase : ImageShapeSerializer
	{
		/// <summary>
		/// Maps the element tag of each non-abstract FunctionBlockBaseShape descendant to its class
		/// info. It is built on the first TryCreateInstance call.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps the moniker tag of each descendant to its class info. It is built on the first
		/// TryCreateMonikerInstance call.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		protected FunctionBlockBaseShapeSerializerBase()
			: base()
		{
		}

		/// <summary>
		/// Clears both caches after the base reset, so they are rebuilt on next use.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			this.derivedClasses = null;
			this.derivedClassMonikers = null;
		}

		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		#region Read Support

		/// <summary>
		/// Shape content is never read at this level; elements are read by the serializer of their
		/// concrete class.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// There is no own-tag branch, so every element goes through the descendant table. The
		/// result is a descendant's instance, or null when the tag is unknown, the reader is not on
		/// an element, or the context has already failed.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			ModelElement modelElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagNameStr = reader.LocalName;
				if (this.derivedClasses == null)
				{
					this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}

				DomainClassInfo derivedClassInfo = null;
				// The descendant's registered serializer creates the element. For example, an
				// element whose tag equals a descendant's XmlTagName yields that descendant's
				// shape.
				if (this.derivedClasses.TryGetValue(xmlTagNameStr, out derivedClassInfo) && (derivedClassInfo != null))
				{
					// Note that an instance of this class might be re-usable here rather than constantly creating new ones on-demand.
					modelElement = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockBaseShapeSerializerBase).CreateInstance(serializationContext, reader, partition);
				}
			}
			return modelElement;
		}

		/// <summary>
		/// This class cannot be created directly; instances come only from descendants'
		/// CreateInstance, reached through TryCreateInstance.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Walks all descendants of FunctionBlockBaseShape and keeps the non-abstract ones whose
		/// serializer has a non-empty tag. A tag shared by two descendants makes Add throw
		/// ArgumentException.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(FunctionBlockBaseShape.DomainClassId).AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					if (!derivedClassInfo.ImplementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
						if (serializer != null)
						{
							string tagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tagName))
							{
								this.derivedClasses.Add(tagName, derivedClassInfo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the same dispatch as TryCreateInstance, but on moniker tags. The
		/// CreateMonikerInstance of the matched descendant's serializer builds the reference, since
		/// the call is virtual.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string xmlTagNameStr = reader.LocalName;
				if (this.derivedClassMonikers == null)
				{
					this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}

				DomainClassInfo derivedClassInfo = null;
				if (this.derivedClassMonikers.TryGetValue(xmlTagNameStr, out derivedClassInfo) && (derivedClassInfo != null))
				{
					// Note that an instance of this class might be re-usable here rather than constantly creating new ones on-demand.
					moniker = (serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as FunctionBlockBaseShapeSerializerBase).CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return moniker;
		}

		/// <summary>
		/// Parses the attribute as a Guid and rewrites it in "D" form, so it matches
		/// CalculateQualifiedName. A missing value logs MissingMoniker and an unparsable one logs
		/// InvalidPropertyValue; both return null.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string attr = SafetyApplicationLanguageSerializationHelper.Instance.ReadAttribute(serializationContext, sourceRolePlayer, reader, MonikerAttributeName);
			if (string.IsNullOrEmpty(attr))
			{
				ComponentsSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid id = new Guid(attr);
				attr = id.ToString("D", CultureInfo.CurrentCulture);
				// The key's target class is FunctionBlockBaseShape, and the key is resolved to an
				// element later.
				Moniker moniker = new Moniker(new MonikerKey(attr, relDomainClassId, FunctionBlockBaseShape.DomainClassId, partition.Store), partition.Store);
				moniker.Location = serializationContext.Location;
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (lineInfo != null)
				{
					moniker.Line = lineInfo.LineNumber;
					moniker.Column = lineInfo.LinePosition;
				}
				return moniker;
			}
			catch (FormatException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), attr);
			}
			catch (OverflowException)
			{
				ComponentsSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(System.Guid), attr);
			}
			return null;
		}

		/// <summary>
		/// Abstract descendants are not skipped here; only those without a serializer or moniker
		/// tag are left out. A duplicate tag throws on Add.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			ReadOnlyCollection<DomainClassInfo> derivedClassInfos = domainDataDirectory.GetDomainClass(FunctionBlockBaseShape.DomainClassId).AllDescendants;
			if (derivedClassInfos != null)
			{
				foreach (DomainClassInfo derivedClassInfo in derivedClassInfos)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id);
					if (serializer != null)
					{
						string tagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tagName))
						{
							this.derivedClassMonikers.Add(tagName, derivedClassInfo);
						}
					}
				}
			}
		}

		#endregion

		#region Write Support

		/// <summary>
		/// Writes no XML. It only logs CannotMonikerizeElement to the context.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			ComponentsSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "FunctionBlockBaseShape");
		}

		/// <summary>
		/// Shapes are written by the serializer of their concrete class, never at this level.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns the Id in "D" form, the same text CreateMonikerInstance produces when parsing,
		/// so written and read keys match.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			return (element as FunctionBlockBaseShape).Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The qualifier is empty because the Id alone identifies the shape.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			return String.Empty;
		}

		#endregion
	}
}
