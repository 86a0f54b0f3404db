/*
 * Wraps the text of a Name element that belongs to a DataType and has no child elements of its
 * own. Load takes the text from the node, and Write emits it back inside a Name element.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
	using System;
	using System.Collections.Generic;
	using System.Xml;

	public class Name : SerializationElement
	{
		public const string XML_NAME = "Name";

		public DataType DataType
		{
			get { return Parent as DataType; }
		}

		public bool TextSpecified
		{
			// Whitespace-only text counts as unspecified.
			get { return !string.IsNullOrWhiteSpace(Text); }
		}

		public string Text { get; internal set; }

		public override IEnumerable<SerializationElement> Children
		{
			get
			{
				return new List<SerializationElement>();
			}
		}

		public Name(DataType parent)
			: base(parent)
		{
			Initialize();
		}

		private void Initialize()
		{
			Text = default(string);
		}

		public override void Load(ConversionMessages result, XmlNode node)
		{
			Initialize();

			if (node == null)
				ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");

			if (result.Failed)
				return;

			LoadChildNodes(result, node);

			if (result.Failed)
				return;
		}

		private void LoadChildNodes(ConversionMessages result, XmlNode node)
		{
			XmlNode childNode;
			// Only the first child node's InnerText is taken and, unlike the other elements, it is
			// not trimmed; an empty element leaves Text null.
			childNode = node.FirstChild;
			if (childNode != null)
				Text = childNode.InnerText;
			if (result.Failed)
				return;
		}

		public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
		{
			// Versions below 1204.0 are reported and nothing is written.
			if (version < new Version(1204, 0))
				ExportMessages.NotSupportedVersionNumber(result, this, version);
			if (result.Failed)
				return;
			writer.WriteStartElement(XML_NAME);
			writer.WriteString(this.Text);
			writer.WriteEndElement();
		}
	}
}
