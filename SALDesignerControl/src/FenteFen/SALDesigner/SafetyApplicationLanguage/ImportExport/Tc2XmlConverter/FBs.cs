/*
 * Represents a named, numbered group of FB entries in the converter's XML, and doubles as the
 * editable list of those FBs. Load clears state with Initialize. LoadChildNodes then reads Name,
 * Id and each FB child in turn, passing each element to CheckElementCount and returning as soon as
 * the shared ConversionMessages is failed. Write refuses output when the version is below 1204.0,
 * the Name is blank or the Id is unset. Otherwise it emits Name and Id, then each FB through its
 * own Write.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
	using System;
	using System.Collections.Generic;
	using System.Xml;

	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

	public class FBs : SerializationElement, IList<FB>
	{
		public const string XML_NAME = "FBs";
		private const string XML_ELEMENT_NAME_NAME = "Name";
		private const string XML_ELEMENT_NAME_ID = "Id";

		/// <summary>
		/// Null until an Id is parsed or assigned; IdSpecified and the required-Id check in Write
		/// depend on this.
		/// </summary>
		int? mId;
		List<FB> mItems;

		public Group Group
		{
			get { return Parent as Group; }
		}

		/// <summary>
		/// Whitespace-only names count as unspecified, matching the blank-name check in Write.
		/// </summary>
		public bool NameSpecified
		{
			get { return !string.IsNullOrWhiteSpace(Name); }
		}

		public string Name { get; internal set; }

		public bool IdSpecified
		{
			get
			{
				return mId != null;
			}
		}

		public int Id
		{
			get
			{
				if (mId == null)
					return default(int);

				return mId.Value;
			}
			internal set
			{
				mId = value;
			}
		}

		/// <summary>
		/// Name and Id are plain values rather than elements, so only the FBs appear as children.
		/// </summary>
		public override IEnumerable<SerializationElement> Children
		{
			get
			{
				List<SerializationElement> childrenList = new List<SerializationElement>();

				if (mItems != null)
					childrenList.AddRange(mItems);

				return childrenList;
			}
		}

		public FBs(Group parent)
			: base(parent)
		{
			Initialize();
		}

		private void Initialize()
		{
			Name = default(string);
			mId = default(int?);
			mItems = new List<FB>();
		}

		public override void Load(ConversionMessages result, XmlNode node)
		{
			// Resets Name, Id and the FB list, so a reload does not keep values from an earlier
			// node.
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
				// Only the first Name is read, trimmed; the following CheckElementCount call gets
				// the bounds 0 and 1 for it.
				Name = childNodes[0].InnerText.Trim();
			}
			CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, childNodes, 0, 1);
			if (result.Failed)
				return;

			childNodes = node.SelectNodes(XML_ELEMENT_NAME_ID);
			if (childNodes.Count > 0)
			{
				int parsedValue;
				if (StringParsing.TryParseHexDecValue(childNodes[0].InnerText.Trim(), out parsedValue))
				{
					Id = parsedValue;
				}
				else
				{
					// A value that does not parse is recorded and Id stays unset; the count check
					// below still runs before result.Failed is tested.
					ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ID, childNodes[0].InnerText.Trim(), typeof(int));
				}
			}
			// Bounds 1 and 1 are passed for Id, unlike 0 and 1 for Name, and a failed result ends
			// loading before any FB is read.
			CheckElementCount(result, node, XML_ELEMENT_NAME_ID, childNodes, 1, 1);
			if (result.Failed)
				return;

			childNodes = node.SelectNodes("FB");

			foreach (XmlNode childNode in childNodes)
			{
				// Each FB gets this list as parent and is added even if its own Load recorded a
				// failure; that failure stops loading at the check after the loop.
				FB fb = new FB(this);
				fb.Load(result, childNode);
				this.mItems.Add(fb);
			}
			// Only one bound, 0, is passed here, unlike the pairs used for Name and Id.
			CheckElementCount(result, node, "FB", childNodes, 0);
			if (result.Failed)
				return;
		}

		public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
		{
			if (version < new Version(1204, 0))
				ExportMessages.NotSupportedVersionNumber(result, this, version);

			// All three checks run before result.Failed is tested, so one Write can report a
			// version, a name and an Id problem together.
			if (string.IsNullOrWhiteSpace(Name))
				ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
			if (!IdSpecified)
				ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_ID);

			if (result.Failed)
				return;

			writer.WriteStartElement(XML_NAME);

			writer.WriteElementString(XML_ELEMENT_NAME_NAME, this.Name);
			writer.WriteElementString(XML_ELEMENT_NAME_ID, XmlConvert.ToString(Id));

			// Stops at the first FB that leaves the result failed, before WriteEndElement runs.
			foreach (FB item in this)
			{
				item.Write(result, writer, version);
				if (result.Failed)
					return;
			}
			writer.WriteEndElement();
		}

		#region IList<FB> Members

		public int IndexOf(FB item)
		{
			return mItems.IndexOf(item);
		}

		public void Insert(int index, FB item)
		{
			// IsReadOnly is always false, so these guards never throw as written.
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FB>"));
			mItems.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FB>"));
			mItems.RemoveAt(index);
		}

		public FB this[int index]
		{
			get
			{
				return mItems[index];
			}
			set
			{
				if (this.IsReadOnly)
					throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FB>"));
				mItems[index] = value;
			}
		}

		public void Add(FB item)
		{
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FB>"));
			mItems.Add(item);
		}

		public void Clear()
		{
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FB>"));
			mItems.Clear();
		}

		public bool Contains(FB item)
		{
			return mItems.Contains(item);
		}

		public void CopyTo(FB[] array, int arrayIndex)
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

		public bool Remove(FB item)
		{
			if (this.IsReadOnly)
				throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FB>"));
			return mItems.Remove(item);
		}

		#endregion

		#region IEnumerable<FB> Members

		public IEnumerator<FB> GetEnumerator()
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
