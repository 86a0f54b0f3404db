/*
 * Models one usage of a global variable that carries three integer identifiers (SdsId, ChannelId,
 * FunctionId), writes them as XML child elements after the base elements, and reads them back.
 * Each identifier setter, when CanChange allows, stores the value and reports an undoable change
 * holding the old and new values, then raises a property-changed notification. The online value
 * comes from this instance, or else from the first sibling usage of the same variable that has
 * one. The constructor and CopyFrom raise IsInitializing while they reset and copy, then restore
 * its earlier value so nested calls keep the outer state.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.ComponentModel;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL
{
	public class GlobalVariableAliasDeviceIoUsage : GlobalVariableUsage, IAliasDeviceIoUsage, IVariableUsage, IAliasDeviceIoSpecifier, IUsageTargetSpecifier, INotifyPropertyChanged
	{
		private const string XML_SDSID = "SdsId";
		private const string XML_CHANNELID = "ChannelId";
		private const string XML_FUNCTIONID = "FunctionId";
		private int mSdsId;
		private int mChannelId;
		private int mFunctionId;
		private FenteFen.SALDesigner.SafetyApplicationLanguage.OnlineValue mOnlineValue;

		public GlobalVariableAliasDeviceIoUsage()
		{
			bool wasInitializing = base.IsInitializing;
			try
			{
				base.IsInitializing = true;
				this.InitDefaults();
			}
			finally
			{
				base.IsInitializing = wasInitializing;
			}
		}

		public override FenteFen.SALDesigner.SafetyApplicationLanguage.OnlineValue OnlineValue
		{
			get
			{
				// A value set on this instance takes priority over any sibling's value.
				if (null != this.mOnlineValue)
				{
					return this.mOnlineValue;
				}
				GlobalVariableUsages globalVariableUsages = null;
				// The TargetVariable check picks the target usage list; only when it is null is
				// the source list tried.
				if (base.VariableUsages.TargetVariable != null)
				{
					globalVariableUsages = base.VariableUsages.Variable.TargetUsages;
				}
				else if (base.VariableUsages.SourceVariable != null)
				{
					globalVariableUsages = base.VariableUsages.Variable.SourceUsages;
				}
				if (globalVariableUsages != null)
				{
					foreach (GlobalVariableUsage usage in globalVariableUsages.Usages)
					{
						// Alias usages are read through the field, not the property, so the search
						// does not recurse into this getter; this instance is skipped the same
						// way, since its own field is null here.
						GlobalVariableAliasDeviceIoUsage globalVariableAliasDeviceIoUsage = usage as GlobalVariableAliasDeviceIoUsage;
						if (globalVariableAliasDeviceIoUsage != null)
						{
							if (null == globalVariableAliasDeviceIoUsage.mOnlineValue)
							{
								continue;
							}
							return globalVariableAliasDeviceIoUsage.mOnlineValue;
						}
						if (null != usage.OnlineValue)
						{
							return usage.OnlineValue;
						}
					}
				}
				// No usage in the chosen list had a value, or no list was chosen.
				return null;
			}
			set
			{
				// Only a new reference is stored and announced; the previous value is passed along
				// so handlers see both.
				if (value != this.mOnlineValue)
				{
					FenteFen.SALDesigner.SafetyApplicationLanguage.OnlineValue onlineValue = this.mOnlineValue;
					this.mOnlineValue = value;
					base.OnPropertyChanged("OnlineValue");
					base.OnOnlineValueChanged(onlineValue, value);
				}
			}
		}

		protected override void WriteElements(XmlWriter writer)
		{
			base.WriteElements(writer);
			// XmlConvert writes culture-invariant text, which ReadElement parses back with
			// XmlConvert.ToInt32.
			writer.WriteElementString("SdsId", XmlConvert.ToString(this.SdsId));
			writer.WriteElementString("ChannelId", XmlConvert.ToString(this.ChannelId));
			writer.WriteElementString("FunctionId", XmlConvert.ToString(this.FunctionId));
		}

		protected override void ReadElement(XmlReader reader)
		{
			// Text, whitespace and other non-element nodes are ignored.
			if (reader.NodeType != XmlNodeType.Element)
			{
				return;
			}
			string s;
			switch (reader.LocalName)
			{
			case "SdsId":
				// ReadElementString moves the reader past the element; non-numeric or out-of-range
				// text makes ToInt32 throw.
				s = reader.ReadElementString();
				this.SdsId = XmlConvert.ToInt32(s);
				break;
			case "ChannelId":
				s = reader.ReadElementString();
				this.ChannelId = XmlConvert.ToInt32(s);
				break;
			case "FunctionId":
				s = reader.ReadElementString();
				this.FunctionId = XmlConvert.ToInt32(s);
				break;
			default:
				base.ReadElement(reader);
				break;
			}
		}

		public override object Clone()
		{
			GlobalVariableAliasDeviceIoUsage globalVariableAliasDeviceIoUsage = new GlobalVariableAliasDeviceIoUsage();
			globalVariableAliasDeviceIoUsage.CopyFrom(this);
			return globalVariableAliasDeviceIoUsage;
		}

		public override void CopyFrom(GlobalVariableUsage copyFrom)
		{
			bool wasInitializing = base.IsInitializing;
			try
			{
				base.IsInitializing = true;
				// Resetting first means a source that is not an alias usage leaves all three
				// identifiers at 0.
				this.InitDefaults();
				base.CopyFrom(copyFrom);
				GlobalVariableAliasDeviceIoUsage globalVariableAliasDeviceIoUsage = copyFrom as GlobalVariableAliasDeviceIoUsage;
				if (globalVariableAliasDeviceIoUsage != null)
				{
					this.SdsId = globalVariableAliasDeviceIoUsage.SdsId;
					this.ChannelId = globalVariableAliasDeviceIoUsage.ChannelId;
					this.FunctionId = globalVariableAliasDeviceIoUsage.FunctionId;
				}
			}
			finally
			{
				base.IsInitializing = wasInitializing;
			}
		}

		public bool TargetAssignsValueToVariable
		{
			get
			{
				return base.IsAssignment;
			}
		}

		public int SdsId
		{
			get
			{
				return this.mSdsId;
			}
			set
			{
				if (value != this.mSdsId)
				{
					// When CanChange refuses, the field stays unchanged but the notification below
					// is still raised.
					if (this.CanChange())
					{
						int oldValue = this.mSdsId;
						int newValue = value;
						this.mSdsId = newValue;
						this.OnChanged(new ModelHierarchyItemChangedEventArgs(this, oldValue, newValue, delegate
						{
							// Undo and redo go back through this setter, so they are subject to
							// the same equality and CanChange checks.
							this.SdsId = oldValue;
						}, delegate
						{
							this.SdsId = newValue;
						}, Resources.ChangeVariableUsageName));
					}
					this.OnPropertyChanged("SdsId");
				}
			}
		}

		public int ChannelId
		{
			get
			{
				return this.mChannelId;
			}
			set
			{
				if (value != this.mChannelId)
				{
					if (this.CanChange())
					{
						int oldValue = this.mChannelId;
						int newValue = value;
						this.mChannelId = newValue;
						this.OnChanged(new ModelHierarchyItemChangedEventArgs(this, oldValue, newValue, delegate
						{
							this.ChannelId = oldValue;
						}, delegate
						{
							this.ChannelId = newValue;
						}, Resources.ChangeVariableUsageName));
					}
					this.OnPropertyChanged("ChannelId");
				}
			}
		}

		public int FunctionId
		{
			get
			{
				return this.mFunctionId;
			}
			set
			{
				if (value != this.mFunctionId)
				{
					if (this.CanChange())
					{
						int oldValue = this.mFunctionId;
						int newValue = value;
						this.mFunctionId = newValue;
						this.OnChanged(new ModelHierarchyItemChangedEventArgs(this, oldValue, newValue, delegate
						{
							this.FunctionId = oldValue;
						}, delegate
						{
							this.FunctionId = newValue;
						}, Resources.ChangeVariableUsageName));
					}
					this.OnPropertyChanged("FunctionId");
				}
			}
		}

		private void InitDefaults()
		{
			// These go through the setters, so a value already at 0 raises nothing; a fresh
			// instance therefore produces no events.
			this.SdsId = 0;
			this.ChannelId = 0;
			this.FunctionId = 0;
		}
	}
}
