// Stand-in for the DSL Tools modeling framework (not served by any registry): the XML serializer
// bases of shapes, links and diagrams. They read and write the geometry (absolute bounds, edge
// points), the subject moniker, the nested and relative child shapes and the ends of links; the
// generated serializers of a designer derive from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	public abstract class ShapeElementSerializer : DomainClassXmlSerializer
	{
		private const string NestedChildShapesTag = "nestedChildShapes";
		private const string RelativeChildShapesTag = "relativeChildShapes";
		private static readonly object PendingKey = new object();
		private static readonly object TagsKey = new object();

		protected ShapeElementSerializer()
		{
		}

		#region Read

		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			ShapeElement shape = (ShapeElement)element;
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				if (reader.LocalName == NestedChildShapesTag || reader.LocalName == RelativeChildShapesTag)
				{
					this.ReadChildShapes(serializationContext, shape, reader, reader.LocalName == RelativeChildShapesTag);
				}
				else if (!this.ReadShapeElement(serializationContext, shape, reader))
				{
					return;
				}
			}
		}

		/// <summary>Reads one child element of a shape other than its child shape lists; false when it is not one this serializer knows.</summary>
		protected virtual bool ReadShapeElement(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
		{
			if (shape.ModelElement != null)
			{
				return false;
			}
			DomainClassXmlSerializer subjectSerializer = FindSerializerByMonikerTag(serializationContext, shape.Store, reader.LocalName);
			if (subjectSerializer == null)
			{
				return false;
			}
			Moniker moniker = subjectSerializer.TryCreateMonikerInstance(serializationContext, reader, shape, PresentationViewsSubject.DomainClassId, shape.Partition);
			if (moniker != null)
			{
				ModelElement subject = Resolve(serializationContext, shape.Store, moniker);
				if (subject != null)
				{
					shape.Associate(subject);
				}
				else
				{
					Pending(serializationContext).Add(new PendingReference(shape, moniker, Guid.Empty));
				}
			}
			SerializationUtilities.Skip(reader);
			return true;
		}

		private void ReadChildShapes(SerializationContext serializationContext, ShapeElement parent, XmlReader reader, bool relative)
		{
			if (reader.IsEmptyElement)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			SerializationUtilities.SkipToFirstChild(reader);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer childSerializer = FindSerializerByTag(serializationContext, parent.Store, reader.LocalName);
				ShapeElement child = childSerializer == null ? null : childSerializer.TryCreateInstance(serializationContext, reader, parent.Partition) as ShapeElement;
				if (child == null)
				{
					SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, "Unexpected shape element " + reader.LocalName, reader as IXmlLineInfo);
					SerializationUtilities.Skip(reader);
					continue;
				}
				if (relative)
				{
					parent.RelativeChildShapes.Add(child);
				}
				else
				{
					parent.NestedChildShapes.Add(child);
				}
				DomainClassXmlSerializer concrete = serializationContext.Directory.GetSerializer(child.GetDomainClass().Id) ?? childSerializer;
				concrete.Read(serializationContext, child, reader);
			}
			SerializationUtilities.Skip(reader);
		}

		/// <summary>Resolves the references read before their targets were (subjects, link ends).</summary>
		internal static void ResolvePending(SerializationContext serializationContext, Store store)
		{
			List<PendingReference> pending = Pending(serializationContext);
			foreach (PendingReference entry in pending.ToList())
			{
				ModelElement target = Resolve(serializationContext, store, entry.Moniker);
				if (target == null)
				{
					SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, "Cannot resolve the reference " + entry.Moniker.MonikerName, entry.Moniker.Line, entry.Moniker.Column);
					continue;
				}
				ShapeElement shape = entry.Element as ShapeElement;
				LinkShape link = entry.Element as LinkShape;
				if (link != null && entry.RoleId != Guid.Empty)
				{
					if (entry.RoleId == LinkConnectsFromNode.LinkDomainRoleId)
					{
						link.FromShape = target as NodeShape;
					}
					else
					{
						link.ToShape = target as NodeShape;
					}
				}
				else if (shape != null)
				{
					shape.Associate(target);
				}
				pending.Remove(entry);
			}
		}

		internal static List<PendingReference> Pending(SerializationContext serializationContext)
		{
			object value;
			if (!serializationContext.ContextInfo.TryGetValue(PendingKey, out value))
			{
				value = new List<PendingReference>();
				serializationContext.ContextInfo[PendingKey] = value;
			}
			return (List<PendingReference>)value;
		}

		/// <summary>Finds the element a moniker names: by id when it is one, else by qualified name.</summary>
		internal static ModelElement Resolve(SerializationContext serializationContext, Store store, Moniker moniker)
		{
			Guid id;
			if (Guid.TryParse(moniker.MonikerName, out id))
			{
				ModelElement byId = store.ElementDirectory.FindElement(id);
				if (byId != null)
				{
					return byId;
				}
			}
			return new SimpleMonikerResolver(store, serializationContext.Directory).ResolveMoniker(moniker);
		}

		internal static DomainClassXmlSerializer FindSerializerByTag(SerializationContext serializationContext, Store store, string tag)
		{
			return Tags(serializationContext, store).Item1.TryGetValue(tag, out DomainClassXmlSerializer serializer) ? serializer : null;
		}

		internal static DomainClassXmlSerializer FindSerializerByMonikerTag(SerializationContext serializationContext, Store store, string tag)
		{
			return Tags(serializationContext, store).Item2.TryGetValue(tag, out DomainClassXmlSerializer serializer) ? serializer : null;
		}

		/// <summary>The serializers of the store's classes by element tag and by moniker tag.</summary>
		private static Tuple<Dictionary<string, DomainClassXmlSerializer>, Dictionary<string, DomainClassXmlSerializer>> Tags(SerializationContext serializationContext, Store store)
		{
			object value;
			if (!serializationContext.ContextInfo.TryGetValue(TagsKey, out value))
			{
				Dictionary<string, DomainClassXmlSerializer> byTag = new Dictionary<string, DomainClassXmlSerializer>();
				Dictionary<string, DomainClassXmlSerializer> byMonikerTag = new Dictionary<string, DomainClassXmlSerializer>();
				foreach (DomainClassInfo domainClass in store.DomainDataDirectory.DomainClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id);
					if (serializer == null)
					{
						continue;
					}
					if (!string.IsNullOrEmpty(serializer.XmlTagName) && !byTag.ContainsKey(serializer.XmlTagName))
					{
						byTag.Add(serializer.XmlTagName, serializer);
					}
					if (!string.IsNullOrEmpty(serializer.MonikerTagName) && !byMonikerTag.ContainsKey(serializer.MonikerTagName))
					{
						byMonikerTag.Add(serializer.MonikerTagName, serializer);
					}
				}
				value = Tuple.Create(byTag, byMonikerTag);
				serializationContext.ContextInfo[TagsKey] = value;
			}
			return (Tuple<Dictionary<string, DomainClassXmlSerializer>, Dictionary<string, DomainClassXmlSerializer>>)value;
		}

		#endregion

		#region Write

		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			ShapeElement shape = (ShapeElement)element;
			ModelElement subject = shape.ModelElement;
			if (subject != null)
			{
				DomainClassXmlSerializer subjectSerializer = serializationContext.Directory.GetSerializer(subject.GetDomainClass().Id);
				if (subjectSerializer != null)
				{
					subjectSerializer.WriteMoniker(serializationContext, subject, writer, shape, ReferenceSerializer.Instance);
				}
			}
			this.WriteShapeElements(serializationContext, shape, writer);
			WriteChildShapes(serializationContext, shape.NestedChildShapes, NestedChildShapesTag, writer);
			WriteChildShapes(serializationContext, shape.RelativeChildShapes, RelativeChildShapesTag, writer);
		}

		/// <summary>Writes the child elements of a shape other than its subject and child shapes.</summary>
		protected virtual void WriteShapeElements(SerializationContext serializationContext, ShapeElement shape, XmlWriter writer)
		{
		}

		private static void WriteChildShapes(SerializationContext serializationContext, IList<ShapeElement> children, string tag, XmlWriter writer)
		{
			if (children.Count == 0)
			{
				return;
			}
			writer.WriteStartElement(tag);
			foreach (ShapeElement child in children)
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(child.GetDomainClass().Id);
				if (serializer != null)
				{
					serializer.Write(serializationContext, child, writer);
				}
			}
			writer.WriteEndElement();
		}

		#endregion
	}

	/// <summary>A reference read before its target: the shape's subject, or a link's end (by role).</summary>
	internal sealed class PendingReference
	{
		public PendingReference(ModelElement element, Moniker moniker, Guid roleId)
		{
			this.Element = element;
			this.Moniker = moniker;
			this.RoleId = roleId;
		}

		public ModelElement Element { get; private set; }
		public Moniker Moniker { get; private set; }
		public Guid RoleId { get; private set; }
	}

	public abstract class NodeShapeSerializer : ShapeElementSerializer
	{
		protected NodeShapeSerializer()
		{
		}

		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			NodeShape shape = (NodeShape)element;
			string bounds = reader.GetAttribute("absoluteBounds");
			if (!string.IsNullOrEmpty(bounds))
			{
				try
				{
					NodeShape.AbsoluteBoundsPropertyHandler.Instance.SetValue(shape, RectangleD.Parse(bounds));
				}
				catch (FormatException)
				{
					SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, "Invalid absoluteBounds " + bounds, reader as IXmlLineInfo);
				}
			}
			string expanded = reader.GetAttribute("isExpanded");
			bool isExpanded;
			if (!string.IsNullOrEmpty(expanded) && bool.TryParse(expanded, out isExpanded))
			{
				shape.IsExpanded = isExpanded;
			}
		}

		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			NodeShape shape = (NodeShape)element;
			writer.WriteAttributeString("absoluteBounds", shape.AbsoluteBounds.ToString());
			if (!shape.IsExpanded || serializationContext.WriteOptionalPropertiesWithDefaultValue)
			{
				writer.WriteAttributeString("isExpanded", shape.IsExpanded ? "true" : "false");
			}
		}
	}

	public abstract class ImageShapeSerializer : NodeShapeSerializer
	{
	}

	public abstract class GeometryShapeSerializer : NodeShapeSerializer
	{
	}

	public abstract class SwimlaneShapeSerializer : NodeShapeSerializer
	{
	}

	public abstract class PortSerializer : NodeShapeSerializer
	{
	}

	public abstract class DiagramSerializer : NodeShapeSerializer
	{
		protected DiagramSerializer()
		{
		}

		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			string name = reader.GetAttribute("name");
			if (name != null)
			{
				((Diagram)element).Name = name;
			}
		}

		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			string name = ((Diagram)element).Name;
			if (!string.IsNullOrEmpty(name))
			{
				writer.WriteAttributeString("name", name);
			}
		}

		/// <summary>Reads the diagram's content, then resolves the references read before their targets.</summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			ResolvePending(serializationContext, element.Store);
		}
	}

	public abstract class LinkShapeSerializer : ShapeElementSerializer
	{
		private const string NodesTag = "nodes";

		protected LinkShapeSerializer()
		{
		}

		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			LinkShape link = (LinkShape)element;
			string manual = reader.GetAttribute("manuallyRouted");
			bool manuallyRouted;
			if (!string.IsNullOrEmpty(manual) && bool.TryParse(manual, out manuallyRouted))
			{
				link.ManuallyRouted = manuallyRouted;
			}
			string points = reader.GetAttribute("edgePoints");
			if (!string.IsNullOrEmpty(points))
			{
				try
				{
					link.EdgePoints = EdgePointCollection.Parse(points);
				}
				catch (FormatException)
				{
					SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, "Invalid edgePoints " + points, reader as IXmlLineInfo);
				}
			}
		}

		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			LinkShape link = (LinkShape)element;
			if (link.ManuallyRouted)
			{
				writer.WriteAttributeString("manuallyRouted", "true");
			}
			writer.WriteAttributeString("edgePoints", link.EdgePoints.ToString());
		}

		/// <summary>Reads the link's ends: the monikers of its source and target node shapes, in this order.</summary>
		protected override bool ReadShapeElement(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
		{
			if (reader.LocalName != NodesTag)
			{
				return base.ReadShapeElement(serializationContext, shape, reader);
			}
			LinkShape link = (LinkShape)shape;
			if (reader.IsEmptyElement)
			{
				SerializationUtilities.Skip(reader);
				return true;
			}
			SerializationUtilities.SkipToFirstChild(reader);
			int end = 0;
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer nodeSerializer = FindSerializerByMonikerTag(serializationContext, shape.Store, reader.LocalName);
				Moniker moniker = nodeSerializer == null ? null : nodeSerializer.TryCreateMonikerInstance(serializationContext, reader, shape, end == 0 ? LinkConnectsFromNode.DomainClassId : LinkConnectsToNode.DomainClassId, shape.Partition);
				if (moniker != null)
				{
					Guid roleId = end == 0 ? LinkConnectsFromNode.LinkDomainRoleId : LinkConnectsToNode.LinkDomainRoleId;
					Pending(serializationContext).Add(new PendingReference(link, moniker, roleId));
					end++;
				}
				SerializationUtilities.Skip(reader);
			}
			SerializationUtilities.Skip(reader);
			return true;
		}

		protected override void WriteShapeElements(SerializationContext serializationContext, ShapeElement shape, XmlWriter writer)
		{
			LinkShape link = (LinkShape)shape;
			if (link.FromShape == null || link.ToShape == null)
			{
				return;
			}
			writer.WriteStartElement(NodesTag);
			foreach (NodeShape node in new[] { link.FromShape, link.ToShape })
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(node.GetDomainClass().Id);
				if (serializer != null)
				{
					serializer.WriteMoniker(serializationContext, node, writer, link, ReferenceSerializer.Instance);
				}
			}
			writer.WriteEndElement();
		}
	}

	public abstract class BinaryLinkShapeSerializer : LinkShapeSerializer
	{
	}

	/// <summary>The serializers of the design surface a designer's directory adds next to its own:
	/// the link of a shape to its subject, which the subject's serializer asks for when it reads the moniker.</summary>
	public sealed class CoreDesignSurfaceSerializationBehavior : DomainXmlSerializationBehavior
	{
		public static readonly CoreDesignSurfaceSerializationBehavior Instance = new CoreDesignSurfaceSerializationBehavior();

		public override System.Collections.ObjectModel.ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers
		{
			get { return new[] { new DomainXmlSerializerDirectoryEntry(PresentationViewsSubject.DomainClassId, typeof(PresentationViewsSubjectSerializer)) }.ToList().AsReadOnly(); }
		}
	}

	/// <summary>Turns the subject moniker read under a shape into a moniker of PresentationViewsSubject.</summary>
	public sealed class PresentationViewsSubjectSerializer : DomainRelationshipXmlSerializer
	{
	}

	/// <summary>Writes the moniker text of the element a shape shows or a link joins: its qualified name.</summary>
	internal sealed class ReferenceSerializer : DomainRelationshipXmlSerializer
	{
		internal static readonly ReferenceSerializer Instance = new ReferenceSerializer();
	}
}
