/*
 * Variant of the break-contact single-channel settings in which an activated port has no way back:
 * the constructor replaces both inherited states, leaves the activated one without a
 * NextDeactivateState, and reloads State. New ports default to "Activated", the only
 * ChannelInterface value offered.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  internal class BreakContactOnlySingleChannelOneWayInPortSettings : BreakContactOnlySingleChannelInPortSettings
  {
    public BreakContactOnlySingleChannelOneWayInPortSettings(InPort inPort)
      : base(inPort)
    {
      // The base constructor has already built, linked and selected its own states; these replace
      // them, so ReloadCurrentState must run again to point State at the new objects.
      this.mDeactivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.BreakContact);
      this.mActivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.BreakContact);

      this.mDeactivatedBreakContact.NextActivateSingleChannelState = this.mActivatedBreakContact;

      this.mActivatedBreakContact.NextDeactivateState = null;

      this.ReloadCurrentState();
    }

    public override void EnsureChannelInterfaceInitialized()
    {
      if ((this.InPort != null) && string.IsNullOrEmpty(this.InPort.ChannelInterface) && !this.InPort.Store.InUndoRedoOrRollback)
      {
        using (var transaction = this.InPort.Store.TransactionManager.BeginTransaction("Set default Channel Interface"))
        {
          this.InPort.ChannelInterface = "Activated";
          transaction.Commit();
        }
      }
    }

    public override IEnumerable<string> GetExclusiveChannelInterfaceValues()
    {
      return new List<string>(new[] { "Activated" });
    }
  }
}
