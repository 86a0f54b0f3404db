/*
 * Sets up dual-channel input settings whose channel interface is limited to 'Single-Channel Both
 * Activated', which is also the default written when the value is empty. The constructor replaces
 * all four states built by the base constructor. It links them so that deactivated states can
 * activate and activated states can switch contact, but no state can deactivate. It then reloads
 * State so that it refers to the new instances rather than the ones from the base constructor.
 */
using System;
using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    internal class DualChannelOneWayInPortSettings : DualChannelInPortSettings
    {
        public DualChannelOneWayInPortSettings(InPort inPort) : base(inPort)
        {
            this.mDeactivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.BreakContact);
            this.mDeactivatedMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.MakeContact);

            this.mActivatedSingleChannelBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.BreakContact);
            this.mActivatedSingleChannelMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.MakeContact);

            this.mDeactivatedBreakContact.NextActivateSingleChannelState = this.mActivatedSingleChannelBreakContact;

            this.mActivatedSingleChannelBreakContact.NextMakeContactState = this.mActivatedSingleChannelMakeContact;
            this.mActivatedSingleChannelMakeContact.NextBreakContactState = this.mActivatedSingleChannelBreakContact;

            this.mDeactivatedMakeContact.NextActivateSingleChannelState = this.mActivatedSingleChannelMakeContact;

            // These explicit nulls remove every deactivate transition from the activated states.
            this.mActivatedSingleChannelBreakContact.NextDeactivateState = null;
            this.mActivatedSingleChannelMakeContact.NextDeactivateState = null;

            this.ReloadCurrentState();
        }

        /// <summary>
        /// Same as the base method except for the default written when the master's
        /// ChannelInterface is null or empty.
        /// </summary>
        public override void EnsureChannelInterfaceInitialized()
        {
            InPort inPort = this.InPort.GetMaster() ?? this.InPort;

            if (inPort != null && 
                string.IsNullOrEmpty(inPort.ChannelInterface) && 
                !inPort.Store.InUndoRedoOrRollback)
            {
                using (Transaction transaction = inPort.Store.TransactionManager.BeginTransaction("Set default Channel Interface"))
                {
                    inPort.ChannelInterface = "Single-Channel Both Activated";
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// This single option matches the default set in EnsureChannelInterfaceInitialized.
        /// </summary>
        public override IEnumerable<string> GetExclusiveChannelInterfaceValues()
        {
            return new List<string> { 
                "Single-Channel Both Activated" };
        }
    }
}
