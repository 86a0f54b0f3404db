/*
 * Describes one member of a DataType through Name, Type, BitSize and BitOffs elements. Load resets
 * every field through Initialize. LoadChildNodes then reads each element from the node's direct
 * children, taking only the first occurrence of each. Write emits all four in a fixed order and is
 * blocked only by a version below 1204.0.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
	using System;
	using System.Collections.Generic;
	using System.Xml;

	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

	public class SubItem : SerializationElement
	{
		public const string XML_NAME = "SubItem";
		private const string XML_ELEMENT_NAME_NAME = "Name";
		private const string XML_ELEMENT_NAME_TYPE = "Type";
		private const string XML_ELEMENT_NAME_BITSIZE = "BitSize";
		private const string XML_ELEMENT_NAME_BITOFFS = "BitOffs";

		/// <summary>
		/// Both stay null when the element is absent or does not parse, which the matching
		/// Specified properties report.
		/// </summary>
		int? mBitSize;
		int? mBitOffs;

		public DataType DataType
		{
			get { return Parent as DataType; }
		}

		public bool NameSpecified
		{
			get { return !string.IsNullOrWhiteSpace(Name); }
		}

		public string Name { get; internal set; }

		public bool TypeSpecified
		{
			get { return !string.IsNullOrWhiteSpace(Type); }
		}

		public string Type { get; internal set; }

		public bool BitSizeSpecified
		{
			get
			{
				return mBitSize != null;
			}
		}

		/// <summary>
		/// Returns 0 when unset; BitOffs follows the same rule.
		/// </summary>
		public int BitSize
		{
			get
			{
				if (mBitSize == null)
					return default(int);

				return mBitSize.Value;
			}
			internal set
			{
				mBitSize = value;
			}
		}

		public bool BitOffsSpecified
		{
			get
			{
				return mBitOffs != null;
			}
		}

		public int BitOffs
		{
			get
			{
				if (mBitOffs == null)
					return default(int);

				return mBitOffs.Value;
			}
			internal set
			{
				mBitOffs = value;
			}
		}

		/// <summary>
		/// A SubItem has no child elements, so this is always an empty list.
		/// </summary>
		public override IEnumerable<SerializationElement> Children
		{
			get
			{
				return new List<SerializationElement>();
			}
		}

		public SubItem(DataType parent)
			: base(parent)
		{
			Initialize();
		}

		private void Initialize()
		{
			Name = default(string);
			Type = default(string);
			mBitSize = default(int?);
			mBitOffs = default(int?);
		}

		public override void Load(ConversionMessages result, XmlNode node)
		{
			// Resetting first means a reload from a node without, say, BitOffs leaves it unset
			// rather than keeping the earlier value.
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
			XmlNodeList childNodes;
			childNodes = node.SelectNodes(XML_ELEMENT_NAME_NAME);
			if (childNodes.Count > 0)
			{
				// Name and Type are only trimmed, not validated; no element here is required on
				// load, and no count is checked.
				Name = childNodes[0].InnerText.Trim();
			}
			childNodes = node.SelectNodes(XML_ELEMENT_NAME_TYPE);
			if (childNodes.Count > 0)
			{
				Type = childNodes[0].InnerText.Trim();
			}
			childNodes = node.SelectNodes(XML_ELEMENT_NAME_BITSIZE);
			if (childNodes.Count > 0)
			{
				int parsedValue;
				if (StringParsing.TryParseHexDecValue(childNodes[0].InnerText.Trim(), out parsedValue))
				{
					BitSize = parsedValue;
				}
				else
				{
					// A failed parse records a message and leaves BitSize unset, yet BitOffs is
					// still read afterwards, because Load tests result.Failed only at the end.
					ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITSIZE, childNodes[0].InnerText.Trim(), typeof(int));
				}
			}
			childNodes = node.SelectNodes(XML_ELEMENT_NAME_BITOFFS);
			if (childNodes.Count > 0)
			{
				int parsedValue;
				if (StringParsing.TryParseHexDecValue(childNodes[0].InnerText.Trim(), out parsedValue))
				{
					BitOffs = parsedValue;
				}
				else
				{
					ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITOFFS, childNodes[0].InnerText.Trim(), typeof(int));
				}
			}
		}

		public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
		{
			if (version < new Version(1204, 0))
				ExportMessages.NotSupportedVersionNumber(result, this, version);
			if (result.Failed)
				return;
			writer.WriteStartElement(XML_NAME);
			writer.WriteElementString(XML_ELEMENT_NAME_NAME, this.Name);
			writer.WriteElementString(XML_ELEMENT_NAME_TYPE, this.Type);
			// Unset BitSize and BitOffs are written as 0, so an exported SubItem always carries
			// both; for example, a missing BitOffs comes back as 0 on the next load.
			writer.WriteElementString(XML_ELEMENT_NAME_BITSIZE, XmlConvert.ToString(BitSize));
			writer.WriteElementString(XML_ELEMENT_NAME_BITOFFS, XmlConvert.ToString(BitOffs));
			writer.WriteEndElement();
		}
	}
}
