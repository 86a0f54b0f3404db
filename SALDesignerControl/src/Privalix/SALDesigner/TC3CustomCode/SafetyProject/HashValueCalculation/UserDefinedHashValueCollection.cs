/*
 * Holds one user-defined hash value definition: a name, a comment, a changeable flag and a per-id
 * map of checked flags whose default is unchecked, read from and written to XML. Setters go
 * through CanEdit, which allows a change while initializing or serializing, when there is no
 * owning HashValueDefinitions or no callback, or when the owner's QueryCanChangeCallback agrees.
 * CanChange also needs IsChangeable, and it gates the checked flags. ReadXml resets everything
 * through InitDefaults and then fills it from child elements. WriteElements leaves out values
 * equal to their defaults unless the owner handles a baseline file.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
	public class UserDefinedHashValueCollection : HashValueDefinitionBase
	{
		private bool mIsChangeable;

		protected Dictionary<string, bool> CheckedValuesDict { get; set; }

		public override bool IsDefaultChangeable
		{
			get
			{
				return true;
			}
		}

		public override bool IsChangeable
		{
			get
			{
				return mIsChangeable;
			}
			set
			{
				// Setting the same value returns at once, with no events.
				if (value == mIsChangeable)
				{
					return;
				}

				if (CanEdit())
				{
					mIsChangeable = value;
					OnIsChangeableChanged();
				}
				// This is raised even when CanEdit refused and the field kept its old value, so
				// listeners read back the current value.
				OnPropertyChanged(XML_CHANGEABLE);
			}
		}

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				if (value != base.Name)
				{
					if (CanEdit())
					{
						base.Name = value;
					}
					else
					{
						// Redo change in GUI
						OnPropertyChanged(XML_NAME);
					}
				}
			}
		}

		public override string Comment
		{
			get
			{
				return base.Comment;
			}
			set
			{
				if (value != base.Comment)
				{
					if (CanEdit())
					{
						base.Comment = value;
					}
					else
					{
						// Redo change in GUI
						OnPropertyChanged(XML_COMMENT);
					}
				}
			}
		}

		/// <summary>
		/// Factory default for checked attribute.
		/// </summary>
		public override bool DefaultIsChecked
		{
			get
			{
				return false;
			}
		}

		public UserDefinedHashValueCollection() : base()
		{
			// The previous flag is restored rather than cleared, because the two-argument
			// constructor chains here while it has initialization set itself.
			bool oldStatus = IsInitializing;
			try
			{
				IsInitializing = true;
				InitDefaults();
			}
			finally
			{
				IsInitializing = oldStatus;
			}
		}

		/// <summary>
		/// Chaining to the parameterless constructor first sets the defaults; this one then assigns
		/// name, comment and a new Guid, while ReadXml instead takes the id from the Id element.
		/// </summary>
		public UserDefinedHashValueCollection(string name, string comment) : this()
		{
			bool oldStatus = IsInitializing;
			try
			{
				IsInitializing = true;
				Name = name;
				Comment = comment;
				mId = Guid.NewGuid();
			}
			finally
			{
				IsInitializing = oldStatus;
			}
		}

		/// <summary>
		/// Sets all members to factory defaults. Used by constructors and ReadXml().
		/// </summary>
		private void InitDefaults()
		{
			IsChangeable = true;
			Name = null;
			Comment = null;
			// Dictionaries are created only when null and are otherwise cleared in place, so a
			// repeated ReadXml on the same instance starts from empty maps.
			if (CheckedValuesDict == null)
			{
				CheckedValuesDict = new Dictionary<string, bool>();
			}
			CheckedValuesDict.Clear();
			if (CalculatedHashValuesDict == null)
			{
				CalculatedHashValuesDict = new Dictionary<string, byte[]>();
			}
			CalculatedHashValuesDict.Clear();
			if (CalculatedRootHashValuesDict == null)
			{
				CalculatedRootHashValuesDict = new Dictionary<string, byte[]>();
			}
			CalculatedRootHashValuesDict.Clear();
		}

		/// <summary>
		/// Helper function: Checks if this instance may be changed.
		/// </summary>
		protected bool CanChange()
		{
			// Name and comment need only CanEdit and stay editable when IsChangeable is false;
			// checked flags need both.
			return IsChangeable && CanEdit();
		}

		/// <summary>
		/// Helper function: Checks if this instance may be edited regardless if IsChangeable.
		/// </summary>
		protected virtual bool CanEdit()
		{
			// With no owner or no callback this is true; otherwise the owner's callback decides,
			// unless initializing or serializing.
			return IsSerializing || IsInitializing || (HashValueDefinitions == null) || (HashValueDefinitions.QueryCanChangeCallback == null) || HashValueDefinitions.QueryCanChangeCallback();
		}

		/// <summary>
		/// Removes all checked values whose id is not contained in keepIds.
		/// </summary>
		/// <param name="keepIds">Ids whose checked values are kept.</param>
		public override void Prune(ICollection<string> keepIds)
		{
			// Keys are collected first, because removing from a dictionary while enumerating its
			// Keys throws InvalidOperationException.
			List<string> deletables = new List<string>();
			foreach (string id in CheckedValuesDict.Keys)
			{
				if (!keepIds.Contains(id))
				{
					deletables.Add(id);
				}
			}
			foreach (string id in deletables)
			{
				CheckedValuesDict.Remove(id);
			}
		}

		internal override HashValueDefinitionBase Copy()
		{
			var copy = (UserDefinedHashValueCollection)base.Copy();
			// The checked map is copied, so the copy and this instance never share it.
			copy.CheckedValuesDict = new Dictionary<string, bool>(CheckedValuesDict);
			return copy;
		}

		protected override void OnHashValueDefinitionChanged(string id, bool isChecked)
		{
			// Changes made while loading or initializing raise no change event.
			if (!IsSerializing && !IsInitializing)
			{
				base.OnHashValueDefinitionChanged(id, isChecked);
			}
		}

		public override bool GetIsChecked(string id, out bool result)
		{
			// This always returns true; an id with no entry gets DefaultIsChecked and is stored,
			// e.g. unknown "A" gives false and adds "A" = false.
			if (!CheckedValuesDict.TryGetValue(id, out result))
			{
				// No explicit value => Use factory default value.
				result = DefaultIsChecked;
				CheckedValuesDict[id] = result;
			}
			return true;
		}

		public override void SetIsChecked(string id, bool value)
		{
			// A new id or a differing value is stored only if CanChange allows it; otherwise the
			// call leaves the map unchanged without notice.
			if (!CheckedValuesDict.ContainsKey(id) || (value != CheckedValuesDict[id]))
			{
				if (CanChange())
				{
					CheckedValuesDict[id] = value;
					OnHashValueDefinitionChanged(id, value);
				}
			}
		}

		public override void ReadXml(XmlReader reader)
		{
			try
			{
				// IsSerializing ends as false whatever its earlier value was.
				IsSerializing = true;
				InitDefaults();
				reader.MoveToContent();
				ReadAttributes(reader);
				ReadElements(reader);
			}

			finally
			{
				IsSerializing = false;
			}
		}

		private void ReadAttributes(XmlReader reader)
		{
		}

		private void ReadElements(XmlReader reader)
		{
			// For a definition at depth 1, children at depth 2 are handled; the loop stops once
			// the reader has moved past its end element to a node at depth 1 or less.
			int startLevel = (reader.NodeType != XmlNodeType.None) ? reader.Depth : -1;
			var wasEmpty = reader.IsEmptyElement;

			reader.ReadStartElement();

			if (!wasEmpty)
			{
				do
				{
					bool shouldContinue;
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							ReadElement(reader);
							shouldContinue = true;
							break;
						case XmlNodeType.EndElement:
							shouldContinue = false;
							break;
						default:
							shouldContinue = false;
							break;
					}

					// Safety net if something goes wrong.
					if (!shouldContinue)
					{
						if (!reader.Read())
						{
							// No more nodes to read without reading parent's end element. Stop loop.
							break;
						}
					}
				}
				while ((startLevel < reader.Depth) || ((startLevel == reader.Depth) && (reader.NodeType == XmlNodeType.EndElement)));
			}
		}

		protected virtual void ReadElement(XmlReader reader)
		{
			if (reader.NodeType != XmlNodeType.Element)
			{
				return;
			}

			string content;
			switch (reader.LocalName)
			{
				case XML_ID:
					content = reader.ReadElementContentAsString();
					// Guid.Parse throws FormatException on an id that is not a Guid.
					mId = Guid.Parse(content);
					return;
				case XML_NAME:
					content = reader.ReadElementContentAsString();
					Name = content;
					return;
				case XML_COMMENT:
					content = reader.ReadElementContentAsString();
					Comment = content;
					return;
				case XML_CHANGEABLE:
					// The xsd boolean forms are accepted: "true", "false", "1" and "0".
					bool changeable = reader.ReadElementContentAsBoolean();
					IsChangeable = changeable;
					return;
				case XML_SELECTION:
					ReadSingleSelection(reader);
					return;
				default:
					reader.Skip();
					return;
			}
		}

		protected virtual void ReadSingleSelection(XmlReader reader)
		{
			var id = reader.GetAttribute(XML_ID);
			var isSelected = XmlConvert.ToBoolean(reader.GetAttribute(XML_ISSELECTED));
			// Add throws ArgumentException if the same id appears twice in one definition.
			CheckedValuesDict.Add(id, isSelected);

			// Any child content of a selection element is read past and ignored until the reader
			// leaves it.
			int startLevel = (reader.NodeType != XmlNodeType.None) ? reader.Depth : -1;
			bool wasEmpty = reader.IsEmptyElement;

			reader.ReadStartElement();

			if (!wasEmpty)
			{
				do
				{
					bool shouldContinue;
					switch (reader.NodeType)
					{
						case XmlNodeType.EndElement:
							shouldContinue = false;
							break;
						default:
							shouldContinue = false;
							break;
					}

					// Safety net if something goes wrong.
					if (!shouldContinue)
					{
						if (!reader.Read())
						{
							// No more nodes to read without reading parent's end element. Stop loop.
							break;
						}
					}
				}
				while ((startLevel < reader.Depth) || ((startLevel == reader.Depth) && (reader.NodeType == XmlNodeType.EndElement)));
			}
		}

		protected override void WriteAttributes(XmlWriter writer)
		{
		}

		protected override void WriteElements(XmlWriter writer)
		{
			writer.WriteElementString(XML_ID, Id.ToString());
			if (Name != default(string))
			{
				// Only a non-empty, whitespace-only value goes into CDATA; "" and ordinary text
				// are written as plain element content, e.g. "  " becomes CDATA.
				if (!string.IsNullOrWhiteSpace(Name) || string.IsNullOrEmpty(Name))
				{
					writer.WriteElementString(XML_NAME, Name);
				}
				else
				{
					writer.WriteStartElement(XML_NAME);
					writer.WriteCData(Name);
					writer.WriteEndElement();
				}
			}

			if (Comment != default(string))
			{
				if (!string.IsNullOrWhiteSpace(Comment) || string.IsNullOrEmpty(Comment))
				{
					writer.WriteElementString(XML_COMMENT, Comment);
				}
				else
				{
					writer.WriteStartElement(XML_COMMENT);
					writer.WriteCData(Comment);
					writer.WriteEndElement();
				}
			}

			// IsDefaultChangeable is true, so the element is written only for false; when it is
			// missing, reading keeps true from InitDefaults.
			if (IsChangeable != IsDefaultChangeable)
			{
				writer.WriteStartElement(XML_CHANGEABLE);
				writer.WriteValue(IsChangeable);
				writer.WriteEndElement();
			}
			// Without an owner the file is treated as non-baseline.
			bool handlingBaselineFile = (HashValueDefinitions != null) && HashValueDefinitions.HandlingBaselineFile;
			// write hash value only for baseline file.
			if (handlingBaselineFile)
			{
				if (!string.IsNullOrEmpty(HashValueOfCompleteDefinition))
				{
					writer.WriteElementString(XML_HASH, HashValueOfCompleteDefinition);
				}
			}

			// As there are usually hundreds of equal <selection> XML nodes, it makes sense to ouput only explicit values that differ from factory defaults.
			// This reduces file size and increases performance of GUI significantly.
			if (CheckedValuesDict != null)
			{
				foreach (var id2 in CheckedValuesDict.Keys)
				{
					// Outside a baseline only true flags are written, since the default is false;
					// e.g. {A=true, B=false} writes only A, and on reading B is absent and
					// GetIsChecked reports false.
					if (handlingBaselineFile || (DefaultIsChecked != CheckedValuesDict[id2]))
					{
						writer.WriteStartElement(XML_SELECTION);
						writer.WriteStartAttribute(XML_ID);
						writer.WriteString(id2);
						writer.WriteEndAttribute();
						writer.WriteAttributeString(XML_ISSELECTED, XmlConvert.ToString(CheckedValuesDict[id2]));
						writer.WriteEndElement();
					}
				}
			}
		}

		internal void CheckAsComplement(UserDefinedHashValueCollection complementDefinition, HashValueList treeList)
		{
			var complementDefaultIsChecked = complementDefinition.DefaultIsChecked;
			foreach (var node in treeList)
			{
				// Only leaf nodes are of intrinsic interest/underlying configured checked/unchecked state.
				if ((node.Children == null) || (node.Children.Count == 0))
				{
					bool complementIsChecked = false;
					// An id the complement never stored takes the complement's default, false, and
					// so becomes checked here.
					if (!complementDefinition.CheckedValuesDict.TryGetValue(node.Id, out complementIsChecked))
					{
						complementIsChecked = complementDefaultIsChecked;
					}
					// Each leaf goes through SetIsChecked, so CanChange still applies and may
					// leave flags unchanged.
					SetIsChecked(node.Id, !complementIsChecked);
				}
			}
		}
	}
}
