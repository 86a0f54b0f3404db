/*
 * One-way variant of the four-state single-channel settings. The constructor replaces the
 * inherited states and links them like the base, except that neither activated state has a
 * NextDeactivateState, then reloads State. Contact can still switch between the activated states.
 * New ports default to "Activated", the only ChannelInterface value offered.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  internal class SingleChannelOneWayInPortSettings : SingleChannelInPortSettings
  {
    public SingleChannelOneWayInPortSettings(InPort inPort)
      : base(inPort)
    {
      // Replaces the states the base constructor already built and selected; State still points at
      // the discarded objects until ReloadCurrentState runs below.
      this.mDeactivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.BreakContact);
      this.mDeactivatedMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.MakeContact);
      this.mActivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.BreakContact);
      this.mActivatedMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.MakeContact);

      this.mDeactivatedBreakContact.NextActivateSingleChannelState = this.mActivatedBreakContact;

      this.mActivatedBreakContact.NextMakeContactState = this.mActivatedMakeContact;

      this.mActivatedMakeContact.NextBreakContactState = this.mActivatedBreakContact;

      this.mDeactivatedMakeContact.NextActivateSingleChannelState = this.mActivatedMakeContact;

      // Clearing these removes every path from an activated state back to a deactivated one.
      this.mActivatedBreakContact.NextDeactivateState = null;
      this.mActivatedMakeContact.NextDeactivateState = null;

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
