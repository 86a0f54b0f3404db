/*
 * Models the input-port settings as a graph of state objects, each fixing one activation and one
 * contact value. The public Next* fields hold the permitted successors and are not set anywhere in
 * this class. Next follows one link and copies the current discrepancy time onto the target. The
 * Can* properties report a transition as allowed only when its link is non-null. Discrepancy time
 * steps in tens between 100 and 2500 and wraps at either end. IDataErrorInfo flags values outside
 * that grid, but only in two-channel mode.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System.ComponentModel;
	using ResourcesProperties = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

	internal class InPortSettingsState : IInPortSettingsState, IDataErrorInfo
	{
		// Activation
		internal enum ActivationEnum
		{
			Deactivated,
			ActivatedSingleChannel,
			ActivatedTwoChannel
		}

		// Contact
		internal enum ContactEnum
		{
			BreakContact,
			MakeContact
		}

		/// <summary>
		/// A null link means that transition is not offered from this state. CanNext and the Can*
		/// properties depend on this.
		/// </summary>
		public InPortSettingsState NextDeactivateState = null;
		public InPortSettingsState NextActivateSingleChannelState = null;
		public InPortSettingsState NextActivateTwoChannelState = null;
		public InPortSettingsState NextBreakContactState = null;
		public InPortSettingsState NextMakeContactState = null;

		internal ActivationEnum Activation { get; private set; }

		internal ContactEnum Contact { get; private set; }

		/// <summary>
		/// Create the current instance.
		/// </summary>
		/// <param name="activation">The table to determine the activation state.</param>
		/// <param name="contact">The table to determine the contact fo the signal.</param>
		public InPortSettingsState(ActivationEnum activation, ContactEnum contact)
		{
			this.Activation = activation;
			this.Contact = contact;
		}

		public bool CanNext(ActivationEnum activation)
		{
			return this.Next(activation) != null;
		}

		public bool CanNext(ContactEnum contact)
		{
			return this.Next(contact) != null;
		}

		public InPortSettingsState Next(ActivationEnum activation)
		{
			InPortSettingsState result = null;
			switch (activation)
			{
				case ActivationEnum.Deactivated:
					result = this.NextDeactivateState;
					break;
				case ActivationEnum.ActivatedSingleChannel:
					result = this.NextActivateSingleChannelState;
					break;
				case ActivationEnum.ActivatedTwoChannel:
					result = this.NextActivateTwoChannelState;
					break;
				default:
					result = null;
					break;
			}
			if (result != null)
			{
				// The discrepancy time is written onto the successor object itself, so the value
				// survives the state change. Any other holder of that successor sees the new value
				// too.
				result.DiscrepancyTime = this.DiscrepancyTime;
			}
			return result;
		}

		public InPortSettingsState Next(ContactEnum contact)
		{
			InPortSettingsState result = null;
			switch (contact)
			{
				case ContactEnum.BreakContact:
					result = this.NextBreakContactState;
					break;
				case ContactEnum.MakeContact:
					result = this.NextMakeContactState;
					break;
				default:
					result = null;
					break;
			}
			if (result != null)
			{
				result.DiscrepancyTime = this.DiscrepancyTime;
			}
			// An undefined enum value falls to default and yields null, so CanNext reports false
			// for it.
			return result;
		}

		#region IInPortSettingsState Members

		public bool IsActivatedSingleChannel
		{
			get { return ActivationEnum.ActivatedSingleChannel == this.Activation; }
		}

		public bool IsActivatedTwoChannel
		{
			get { return ActivationEnum.ActivatedTwoChannel == this.Activation; }
		}

		public bool IsDeactivated
		{
			get { return this.Activation == ActivationEnum.Deactivated; }
		}

		public bool IsBreakContact
		{
			get { return this.Contact == ContactEnum.BreakContact; }
		}

		public bool IsMakeContact
		{
			get { return ContactEnum.MakeContact == this.Contact; }
		}

		public bool CanActivateSingleChannel
		{
			get { return this.CanNext(ActivationEnum.ActivatedSingleChannel); }
		}

		public bool CanActivateTwoChannel
		{
			get { return this.CanNext(ActivationEnum.ActivatedTwoChannel); }
		}

		public bool CanDeactivate
		{
			get { return this.CanNext(ActivationEnum.Deactivated); }
		}

		public bool CanBreakContact
		{
			get { return this.CanNext(ContactEnum.BreakContact); }
		}

		public bool CanMakeContact
		{
			get { return this.CanNext(ContactEnum.MakeContact); }
		}

		public uint DiscrepancyTime { get; set; }

		public void IncreaseDiscrepancyTime()
		{
			// The value is rounded down to a multiple of 10, then 10 is added. 123 becomes 130,
			// and 0 becomes 10, which is below 100 and so resets to 100. 2500 becomes 2510, which
			// is above 2500 and wraps to 100.
			uint temp = (this.DiscrepancyTime / 10u) * 10u + 10u;
			this.DiscrepancyTime = temp < 100u || temp > 2500u ? 100u : temp;
		}

		public void DecreaseDiscrepancyTime()
		{
			// The value is rounded up to a multiple of 10, then 10 is taken off. 123 rounds to 130
			// and gives 120. 100 gives 100, which is below 110 and wraps to 2500. 0 also wraps to
			// 2500.
			uint temp = ((this.DiscrepancyTime + 10u - 1u) / 10u) * 10u;
			this.DiscrepancyTime = temp < 100u + 10u || temp > 2500u + 10u ? 2500u : temp - 10u;
		}
		#endregion

		#region IDataErrorInfo Members

		public string Error
		{
			// No object-level error is ever reported. All validation is per column.
			get { return null; }
		}

		public string this[string columnName]
		{
			get
			{
				// Only DiscrepancyTime in two-channel mode is checked. Every other column or mode
				// returns an empty string, which means no error.
				if (columnName == "DiscrepancyTime" && this.IsActivatedTwoChannel)
				{
					if (this.DiscrepancyTime < 100u || this.DiscrepancyTime > 2500u || this.DiscrepancyTime % 10u != 0)
					{
						// The format arguments are the current value, the minimum, the maximum and
						// the step. They match the bounds that IncreaseDiscrepancyTime and
						// DecreaseDiscrepancyTime use.
						return string.Format(ResourcesProperties.ErrorLists.InPortSettings_DiscrepancyTimeIsNotSupported,
							this.DiscrepancyTime, 100, 2500, 10);
					}
				}
				return string.Empty;
			}
		}

		#endregion
	}
}
