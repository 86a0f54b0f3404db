/*
 * Holds the localized names and descriptions of one VsDirSetting element, together with its
 * numeric Priority. The constructor reads Priority and sorts the Name and Description children
 * into two collections keyed by locale id. On every read, the Name and Description properties
 * choose one text based on the current UI culture, falling back step by step.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
	[DebuggerDisplay("Name = {Name}, Description = {Description}, Priority = {Priority}")]
	public class VsDirSetting
	{
		const string XML_ATTR_PRIORITY	= "Priority";
		const string XML_ATTR_LCID		= "LcId";

		const string XML_ELEMENT_NAME			= "Name";
		const string XML_ELEMENT_DESCRIPTION	= "Description";

		/// <summary>
		/// Keyed by LCID. A second Name or Description child with the same LcId makes
		/// KeyedCollection.Add throw ArgumentException, which escapes the constructor.
		/// </summary>
		private LcIdStrings mNames;
		private LcIdStrings mDescriptions;

		public uint Priority { get; private set; }
		public string Name 
		{ 
			get
			{
				return GetValue(mNames);
			}
		}

		public string Description
		{
			get
			{
				return GetValue(mDescriptions);
			}
		}


		public VsDirSetting(XmlNode node, Version fileFormatVersion)
		{
			if (fileFormatVersion != new Version(1, 0, 0, 0))
			{
				throw new NotImplementedException(string.Format("Creating VsDirSetting object loaded from file with FileFormatVersion='{0}' is not implemented yet", fileFormatVersion));
			}

			mNames = new LcIdStrings();
			mDescriptions = new LcIdStrings();

			XmlAttribute attr = node.Attributes.GetNamedItem(XML_ATTR_PRIORITY) as XmlAttribute;
			// Priority is required and unsigned: a missing attribute throws NullReferenceException
			// and a negative value throws OverflowException.
			Priority = uint.Parse(attr.Value);

			foreach (XmlNode child in node.ChildNodes)
			{
				switch (child.Name)
				{
					case XML_ELEMENT_NAME:
						AddName(child);
						break;

					case XML_ELEMENT_DESCRIPTION:
						AddDescription(child);
						break;

					default:
						Trace.WriteLine(string.Format("Ignoring unexpected element '{0}'", child.Name));
						break;
				}
			}
		}


		/// <summary>
		/// Lookup order is the current UI culture, then 1033, then the first entry added, else
		/// null. Example: under de-DE (1031) with entries for 1033 and 1036, there is no 1031
		/// entry, so the 1033 text is returned.
		/// </summary>
		private string GetValue(LcIdStrings lcIdStrings)
		{
			int lcId = CultureInfo.CurrentUICulture.LCID;
			if(lcIdStrings.Contains(lcId))
			{
				return lcIdStrings[lcId].Text;
			}

			lcId = 1033; // en-US
			if(lcIdStrings.Contains(lcId))
			{
				return lcIdStrings[lcId].Text;
			}

			if(0 < lcIdStrings.Count)
			{
				// The collection keeps insertion order, so this is the first such element in
				// document order.
				return lcIdStrings.ElementAt(0).Text;
			}

			return null;
		}

		private void AddName(XmlNode node)
		{
			int lcId = GetLcId(node);
			string text = GetText(node);

			mNames.Add(new LcIdString(lcId, text));
		}

		private void AddDescription(XmlNode node)
		{
			int lcId = GetLcId(node);
			string text = GetText(node);

			mDescriptions.Add(new LcIdString(lcId, text));
		}

		private int GetLcId(XmlNode node)
		{
			return int.Parse(((XmlAttribute)node.Attributes.GetNamedItem(XML_ATTR_LCID)).Value);
		}

		/// <summary>
		/// Only direct XmlText children are concatenated; CDATA sections, whitespace nodes and text
		/// inside nested elements are not included.
		/// </summary>
		private string GetText(XmlNode node)
		{
			StringBuilder sb = new StringBuilder();

			foreach(XmlNode child in node.ChildNodes)
			{
				XmlText text = child as XmlText;
				if(null != text)
				{
					sb.Append(text.Value);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Lets GetValue look a text up by locale id.
		/// </summary>
		private class LcIdStrings : KeyedCollection<int, LcIdString>
		{
			protected override int GetKeyForItem(LcIdString item)
			{
				return item.LcId;
			}
		}

		private class LcIdString
		{
			public int LcId { get; private set; }
			public string Text { get; private set; }

			public LcIdString(int lcId, string text)
			{
				LcId = lcId;
				Text = text;
			}
		}
	}
}
