/*
 * Holds one data-type entry from the converter's XML: a Name child, an optional BitSize and any
 * number of SubItem children. It also acts as the editable list of those SubItems. Load resets all
 * state through Initialize, then LoadChildNodes fills it from the node's direct children. Write
 * emits the same elements in the order Name, BitSize, SubItems, and each SubItem writes itself.
 * Both directions report problems into the shared ConversionMessages and stop once it is marked
 * failed.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;

	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

	public class DataType : SerializationElement, IList<SubItem>
	{
		public const string XML_NAME = "DataType";
		private const string XML_ELEMENT_NAME_NAME = "Name";
		private const string XML_ELEMENT_NAME_BITSIZE = "BitSize";
		private const string XML_ELEMENT_NAME_SUBITEM = "SubItem";

		/// <summary>
		/// Backing list for both the IList members and Children; Initialize replaces it with an
		/// empty list, so it is not null after construction.
		/// </summary>
		List<SubItem> mItems;
		Name mName;
		/// <summary>
		/// Null means no BitSize element was loaded or set; BitSizeSpecified tests exactly this.
		/// </summary>
		int? mBitSize;

		public LinkedInVar LinkedInVar
		{
			get
			{
				return Parent as LinkedInVar;
			}
		}

		public LinkedOutVar LinkedOutVar
		{
			get
			{
				return Parent as LinkedOutVar;
			}
		}

		public bool BitSizeSpecified
		{
			get
			{
				return mBitSize != null;
			}
		}

		/// <summary>
		/// Reads 0 when unset, so a caller that must tell a missing value from an explicit 0 has to
		/// check BitSizeSpecified first.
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

		/// <summary>
		/// Only the Name setter turns this true. Initialize assigns mName directly, so the
		/// placeholder Name created there does not count as specified.
		/// </summary>
		public bool NameSpecified { get; private set; }
		public Name Name
		{
			get { return mName; }
			internal set { mName = value; NameSpecified = true; }
		}

		/// <summary>
		/// Builds a fresh list on each call: the Name object first, then the SubItems in stored
		/// order.
		/// </summary>
		public override IEnumerable<SerializationElement> Children
		{
			get
			{
				List<SerializationElement> childrenList = new List<SerializationElement>();

				if (Name != null)
					childrenList.Add(Name);

				if (mItems != null)
					childrenList.AddRange(mItems);

				return childrenList;
			}
		}

		public DataType(LinkedInVar parent)
			: base(parent)
		{
			Initialize();
		}

		public DataType(LinkedOutVar parent)
			: base(parent)
		{
			Initialize();
		}

		private void Initialize()
		{
			mBitSize = default(int?);

			// A placeholder Name keeps Name non-null, so Write and Children can use it even when
			// the XML has no Name element.
			mName = new Name(this);
			mItems = new List<SubItem>();
		}

		public override void Load(ConversionMessages result, XmlNode node)
		{
			// Clears earlier contents, so loading twice does not append new SubItems to the old
			// ones.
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
			// SelectNodes with a bare element name matches only direct children; just the first
			// BitSize is used and any extras are ignored.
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
					ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITSIZE, childNodes[0].InnerText.Trim(), typeof(int));
				}
			}
			childNodes = node.SelectNodes(XML_ELEMENT_NAME_NAME);
			if (childNodes.Count > 0)
			{
				// A fresh Name replaces the placeholder through the setter, which also sets
				// NameSpecified.
				Name = new Name(this);
				Name.Load(result, childNodes[0]);
			}
			childNodes = node.SelectNodes(XML_ELEMENT_NAME_SUBITEM);
			foreach (XmlNode childNode in childNodes)
			{
				SubItem subItem = new SubItem(this);
				// Each SubItem is added even if its Load recorded a failure; Load checks
				// result.Failed only after all children are read.
				subItem.Load(result, childNode);
				this.mItems.Add(subItem);
			}
		}

		public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
		{
			// Versions below 1204.0 are reported, for example 1203.9, because major is compared
			// before minor.
			if (version < new Version(1204, 0))
				ExportMessages.NotSupportedVersionNumber(result, this, version);
			if (result.Failed)
				return;
			writer.WriteStartElement(XML_NAME);

			writer.WriteElementString(XML_ELEMENT_NAME_NAME, this.Name.Text);
			// An unset BitSize is written as 0, so a round trip turns a missing element into an
			// explicit 0.
			writer.WriteElementString(XML_ELEMENT_NAME_BITSIZE, XmlConvert.ToString(BitSize));
			foreach (SubItem item in this)
			{
				item.Write(result, writer, version);
				// Stops at the first SubItem that leaves the result failed, before WriteEndElement
				// runs.
				if (result.Failed)
					return;
			}
			writer.WriteEndElement();
		}

		#region IList<SubItem> Members

		public int IndexOf(SubItem item)
		{
			return mItems.IndexOf(item);
		}

		public void Insert(int index, SubItem item)
		{
			// IsReadOnly is always false here, so these guards never throw as written.
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SubItem>"));
			mItems.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SubItem>"));
			mItems.RemoveAt(index);
		}

		public SubItem this[int index]
		{
			get
			{
				return mItems[index];
			}
			set
			{
				if (this.IsReadOnly)
					throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SubItem>"));
				mItems[index] = value;
			}
		}

		public void Add(SubItem item)
		{
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SubItem>"));
			mItems.Add(item);
		}

		public void Clear()
		{
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SubItem>"));
			mItems.Clear();
		}

		public bool Contains(SubItem item)
		{
			return mItems.Contains(item);
		}

		public void CopyTo(SubItem[] array, int arrayIndex)
		{
			mItems.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return mItems.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(SubItem item)
		{
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SubItem>"));
			return mItems.Remove(item);
		}

		#endregion

		#region IEnumerable<SubItem> Members

		public IEnumerator<SubItem> GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)mItems).GetEnumerator();
		}

		#endregion
	}
}
