/*
 * Models a dual-channel input as a pair of ports whose shared settings live on the master port.
 * ChannelInterface says which of the two channels is active, Deactivate1 holds the master's
 * contact type, and Deactivate2 holds the other port's. Each port gets four linked states,
 * combining deactivated or single-channel activated with break or make contact. ReloadCurrentState
 * reads the master's strings into State, and SetCurrentState writes State back. The property-flag
 * and allowed-value methods derive their editing rules from the same ChannelInterface value. A
 * port counts as master when GetMaster returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region Dual Channel

    internal class DualChannelInPortSettings : InPortSettings
    {
        /// <summary>
        /// ReloadCurrentState picks among these four states by matching Activation and Contact.
        /// Subclasses may replace and relink them.
        /// </summary>
        protected InPortSettingsState mDeactivatedBreakContact;
        protected InPortSettingsState mDeactivatedMakeContact;

        protected InPortSettingsState mActivatedSingleChannelBreakContact;
        protected InPortSettingsState mActivatedSingleChannelMakeContact;

        public DualChannelInPortSettings(InPort inPort) : base(inPort)
        {
            this.mDeactivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.BreakContact);
            this.mDeactivatedMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.MakeContact);

            this.mActivatedSingleChannelBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.BreakContact);
            this.mActivatedSingleChannelMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.MakeContact);

            // The links form two toggles: activate/deactivate within one contact type, and
            // make/break only while activated. The deactivated states get no contact link.
            this.mDeactivatedBreakContact.NextActivateSingleChannelState = this.mActivatedSingleChannelBreakContact;
            this.mActivatedSingleChannelBreakContact.NextDeactivateState = this.mDeactivatedBreakContact;

            this.mActivatedSingleChannelBreakContact.NextMakeContactState = this.mActivatedSingleChannelMakeContact;
            this.mActivatedSingleChannelMakeContact.NextBreakContactState = this.mActivatedSingleChannelBreakContact;
            this.mActivatedSingleChannelMakeContact.NextDeactivateState = this.mDeactivatedMakeContact;

            this.mDeactivatedMakeContact.NextActivateSingleChannelState = this.mActivatedSingleChannelMakeContact;

            // Selects the initial State from the master's current property values.
            this.ReloadCurrentState();
        }

        #region InPortSettingsBase Members

        /// <summary>
        /// Resolves State with two filters. The first picks the activation of this port's channel
        /// from ChannelInterface. The second picks the contact type from Deactivate1 for the
        /// master, or from Deactivate2 for the other port. Example: a non-master port whose master
        /// holds 'Single-Channel 2 Activated' and a Deactivate2 equal to the make-contact
        /// identifier ends in mActivatedSingleChannelMakeContact.
        /// </summary>
        public override void ReloadCurrentState()
        {
            IEnumerable<InPortSettingsState> states = new[] {
                this.mDeactivatedBreakContact, this.mDeactivatedMakeContact,
                this.mActivatedSingleChannelBreakContact, this.mActivatedSingleChannelMakeContact};

            InPort master = this.InPort.GetMaster();
            // GetMaster returns null for the master itself, which owns channel 1; any other port
            // owns channel 2.
            bool isMaster = master == null;

            master = master ?? this.InPort;

            InPortSettingsState.ActivationEnum activationState = InPortSettingsState.ActivationEnum.Deactivated;

            // 'Two-Channel' counts as activated for both ports, the same as 'Single-Channel Both
            // Activated'.
            if (master.ChannelInterface == "Single-Channel Both Activated" ||
                master.ChannelInterface == "Two-Channel")
            {
                activationState = InPortSettingsState.ActivationEnum.ActivatedSingleChannel;
            }
            else if (master.ChannelInterface == "Both Deactivated")
            {
                activationState = InPortSettingsState.ActivationEnum.Deactivated;
            }
            else if (isMaster)
            {
                // For the master only channel 1 counts, so 'Single-Channel 2 Activated' and any
                // empty or unknown value map to Deactivated.
                if (master.ChannelInterface == "Single-Channel 1 Activated")
                {
                    activationState = InPortSettingsState.ActivationEnum.ActivatedSingleChannel;
                }
                else if (master.ChannelInterface == "Single-Channel 2 Activated")
                {
                    activationState = InPortSettingsState.ActivationEnum.Deactivated;
                }
                else
                {
                    activationState = InPortSettingsState.ActivationEnum.Deactivated;
                }
            }
            else if (master.ChannelInterface == "Single-Channel 2 Activated")
            {
                // This mirrors the master case: the other port is active only when channel 2 is.
                activationState = InPortSettingsState.ActivationEnum.ActivatedSingleChannel;
            }
            else if (master.ChannelInterface == "Single-Channel 1 Activated")
            {
                activationState = InPortSettingsState.ActivationEnum.Deactivated;
            }
            else
            {
                activationState = InPortSettingsState.ActivationEnum.Deactivated;
            }

            // Keeps the two states with the resolved activation; the contact filter below picks
            // one of them.
            states = states.Where(s => s.Activation == activationState);

            // A Deactivate value that matches neither identifier falls through to the last
            // branches and resolves to break contact.
            if (activationState != InPortSettingsState.ActivationEnum.Deactivated)
            {
                if (isMaster && master.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                {
                    states = states.Where(s => s.Contact == InPortSettingsState.ContactEnum.MakeContact);
                }
                else if (!isMaster && master.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier)
                {
                    states = states.Where(s => s.Contact == InPortSettingsState.ContactEnum.MakeContact);
                }
                else if (isMaster && master.Deactivate1 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier)
                {
                    states = states.Where(s => s.Contact == InPortSettingsState.ContactEnum.BreakContact);
                }
                else if (!isMaster && master.Deactivate2 == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier)
                {
                    states = states.Where(s => s.Contact == InPortSettingsState.ContactEnum.BreakContact);
                }
                else if (isMaster)
                {
                    states = states.Where(s => s.Contact == InPortSettingsState.ContactEnum.BreakContact);
                }
                else if (!isMaster)
                {
                    states = states.Where(s => s.Contact == InPortSettingsState.ContactEnum.BreakContact);
                }
            }
            else
            {
                // Deactivated always resolves to break contact, so this method never selects
                // mDeactivatedMakeContact.
                states = states.Where(s => s.Contact == InPortSettingsState.ContactEnum.BreakContact);
            }

            // Each state has a distinct pair of activation and contact, so one match is expected.
            // If filtering does not leave exactly one state, State falls back to deactivated break
            // contact.
            if (states.Count() == 1)
            {
                this.State = states.ElementAt(0);
            }
            else
            {
                this.State = this.mDeactivatedBreakContact;
            }
        }

        /// <summary>
        /// Works as the inverse of ReloadCurrentState: it turns State into ChannelInterface and
        /// Deactivate values on the master. Any activation other than the two handled ones throws.
        /// </summary>
        public override void SetCurrentState()
        {
            InPort master = this.InPort.GetMaster();
            bool isMaster = master == null;

            master = master ?? this.InPort;

            switch (this.State.Activation)
            {
                case InPortSettingsState.ActivationEnum.Deactivated:
                    this.SetDeactivatedState(master, isMaster);
                    break;

                case InPortSettingsState.ActivationEnum.ActivatedSingleChannel:
                    this.SetActivatedSingleChannelState(master, isMaster);
                    break;

                default:
                    throw new Exception(ErrorLists.InPortSettings_SetCurrentSateActivationStateNotAllowed);
            }
        }

        /// <summary>
        /// Removes this port's channel from ChannelInterface and keeps the other channel's status.
        /// Example: the master deactivating under 'Single-Channel Both Activated' or 'Two-Channel'
        /// leaves 'Single-Channel 2 Activated'. The other port deactivating under 'Single-Channel 2
        /// Activated' gives 'Both Deactivated'. Values where this channel is already off stay as
        /// they are. This port's Deactivate field is then cleared to an empty string.
        /// </summary>
        private void SetDeactivatedState(InPort master, bool isMaster)
        {
            // change the channel interface if it needs to be changed
            if (master.ChannelInterface == "Single-Channel Both Activated" ||
                master.ChannelInterface == "Two-Channel")
            {
                master.ChannelInterface = isMaster ? 
                    "Single-Channel 2 Activated" :
                    "Single-Channel 1 Activated";
            }
            else if (isMaster && master.ChannelInterface == "Single-Channel 1 Activated")
            {
                master.ChannelInterface = "Both Deactivated";
            }
            else if (!isMaster && master.ChannelInterface == "Single-Channel 2 Activated")
            {
                master.ChannelInterface = "Both Deactivated";
            }
            // set the Deactivate property
            if (isMaster)
            {
                master.Deactivate1 = string.Empty;
            }
            else
            {
                master.Deactivate2 = string.Empty;
            }
        }

        /// <summary>
        /// Adds this port's channel to ChannelInterface. From the other channel alone or from
        /// 'Two-Channel' the value becomes 'Single-Channel Both Activated'. From 'Both Deactivated'
        /// it becomes this port's single-channel value. The contact identifier is written
        /// afterwards, so the Deactivate field ends up holding one of the two identifiers that
        /// ReloadCurrentState recognises.
        /// </summary>
        private void SetActivatedSingleChannelState(InPort master, bool isMaster)
        {
            // change the channel interface if it needs to be changed
            if (isMaster)
            {
                if (master.ChannelInterface == "Single-Channel 2 Activated" ||
                    master.ChannelInterface == "Two-Channel")
                {
                    master.ChannelInterface = "Single-Channel Both Activated";
                }
                else if (master.ChannelInterface == "Both Deactivated")
                {
                    master.ChannelInterface = "Single-Channel 1 Activated";
                }
            }
            else
            {
                if (master.ChannelInterface == "Single-Channel 1 Activated" ||
                    master.ChannelInterface == "Two-Channel")
                {
                    master.ChannelInterface = "Single-Channel Both Activated";
                }
                else if (master.ChannelInterface == "Both Deactivated")
                {
                    master.ChannelInterface = "Single-Channel 2 Activated";
                }
            }
            this.SetNegationState(master, isMaster);
        }

        /// <summary>
        /// Maps State.Contact to the resource identifier that ReloadCurrentState compares against.
        /// It stores the result in Deactivate1 for the master, or in Deactivate2 otherwise.
        /// </summary>
        private void SetNegationState(InPort master, bool isMaster)
        {
            string desiredValue = string.Empty;
            switch (this.State.Contact)
            {
                case InPortSettingsState.ContactEnum.BreakContact:
                    desiredValue = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier;
                    break;

                case InPortSettingsState.ContactEnum.MakeContact:
                    desiredValue = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier;
                    break;

                default:
                    throw new Exception();
            }

            if (isMaster)
            {
                master.Deactivate1 = desiredValue;
            }
            else
            {
                master.Deactivate2 = desiredValue;
            }
        }

        /// <summary>
        /// Gives the master an initial 'Both Deactivated' when its ChannelInterface is null or
        /// empty.
        /// </summary>
        public override void EnsureChannelInterfaceInitialized()
        {
            InPort inPort = this.InPort.GetMaster() ?? this.InPort;

            // Skipped during undo, redo or rollback, so that replayed or reverted changes are not
            // mixed with a new property write.
            if (inPort != null && 
                string.IsNullOrEmpty(inPort.ChannelInterface) && 
                !inPort.Store.InUndoRedoOrRollback)
            {
                // Property changes in a modeling store need an open transaction. Disposing it
                // without Commit rolls the change back.
                using (Transaction transaction = inPort.Store.TransactionManager.BeginTransaction("Set default Channel Interface"))
                {
                    inPort.ChannelInterface = "Both Deactivated";
                    transaction.Commit();
                }
            }
        }

        #endregion InPortSettingsBase Members

        /// <summary>
        /// Builds per-property editing flags. Every flag is seeded read-only only in online data
        /// view or for a user FB library, and the master's ChannelInterface then locks further
        /// properties.
        /// </summary>
        public override PropertyDescriptorStateFlagsCollection GetPropertyDescriptorStateFlagsCollection()
        {
            SafetyApplication safetyApplication = this.InPort.SafetyApplication;
            bool isSafetyApplicationReadOnly = safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary;

            InPort master = this.InPort.GetMaster();

            PropertyDescriptorStateFlagsCollection propDescStateFlagColl = new PropertyDescriptorStateFlagsCollection();

            propDescStateFlagColl[InPort.ChannelInterfaceDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.ChannelInterfaceDomainPropertyId, isSafetyApplicationReadOnly, true, master);
            propDescStateFlagColl[InPort.Deactivate1DomainPropertyId] = new PropertyDescriptorStateFlags(InPort.Deactivate1DomainPropertyId, isSafetyApplicationReadOnly, true, master);
            propDescStateFlagColl[InPort.Deactivate2DomainPropertyId] = new PropertyDescriptorStateFlags(InPort.Deactivate2DomainPropertyId, isSafetyApplicationReadOnly, true, master);
            propDescStateFlagColl[InPort.DiscrepancyTimeDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.DiscrepancyTimeDomainPropertyId, isSafetyApplicationReadOnly, false);
            propDescStateFlagColl[FunctionBlockPort.AssignedVariableDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.AssignedVariableDomainPropertyId, isSafetyApplicationReadOnly, true);
            propDescStateFlagColl[FunctionBlockPort.PortDataTypeDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.PortDataTypeDomainPropertyId, isSafetyApplicationReadOnly, true);
            // For MaxDeviation, the third argument is true only for non-Boolean port data types.
            // The cast requires PortDataType to be a TwinSAFEFBPortDataType.
            propDescStateFlagColl[InPort.MaxDeviationDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.MaxDeviationDomainPropertyId, isSafetyApplicationReadOnly, !((TwinSAFEFBPortDataType)this.InPort.PortDataType).IsBoolValue());
            propDescStateFlagColl[InPort.ResetTimeDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.ResetTimeDomainPropertyId, isSafetyApplicationReadOnly, false);
            propDescStateFlagColl[FunctionBlockPort.NotesDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.NotesDomainPropertyId, isSafetyApplicationReadOnly, true);

            master = master ?? this.InPort;

            if (master != null)
            {
                // Locks the Deactivate field of each inactive channel, and locks the discrepancy
                // time for all four listed values. Any other value, such as 'Two-Channel' or an
                // empty string, leaves the flags as constructed.
                if (master.ChannelInterface == "Both Deactivated")
                {
                    propDescStateFlagColl[InPort.Deactivate1DomainPropertyId].IsReadOnly = true;
                    propDescStateFlagColl[InPort.Deactivate2DomainPropertyId].IsReadOnly = true;

                    propDescStateFlagColl[InPort.DiscrepancyTimeDomainPropertyId].IsReadOnly = true;
                }
                else if (master.ChannelInterface == "Single-Channel 1 Activated")
                {
                    propDescStateFlagColl[InPort.Deactivate2DomainPropertyId].IsReadOnly = true;
                    propDescStateFlagColl[InPort.DiscrepancyTimeDomainPropertyId].IsReadOnly = true;
                }
                else if (master.ChannelInterface == "Single-Channel 2 Activated")
                {
                    propDescStateFlagColl[InPort.Deactivate1DomainPropertyId].IsReadOnly = true;
                    propDescStateFlagColl[InPort.DiscrepancyTimeDomainPropertyId].IsReadOnly = true;
                }
                else if (master.ChannelInterface == "Single-Channel Both Activated")
                {
                    propDescStateFlagColl[InPort.DiscrepancyTimeDomainPropertyId].IsReadOnly = true;
                }
            }
            return propDescStateFlagColl;
        }

        /// <summary>
        /// Offers four values. 'Two-Channel' is read and rewritten by the methods above but is not
        /// offered here.
        /// </summary>
        public override IEnumerable<string> GetExclusiveChannelInterfaceValues()
        {
            return new List<string> { 
                "Both Deactivated",
                "Single-Channel 1 Activated",
                "Single-Channel 2 Activated",
                "Single-Channel Both Activated" };
        }

        /// <summary>
        /// Allowed Deactivate1 values follow channel 1. When it is off, the list holds only an
        /// empty string; when it is on, it holds the break and make identifiers. Any other
        /// ChannelInterface, such as 'Two-Channel' or an empty value, returns null.
        /// </summary>
        public override IEnumerable<string> GetExclusiveDeactivate1Values()
        {
            List<string> result = null;
            InPort master = this.InPort.GetMaster() ?? this.InPort;

            if (master.ChannelInterface == "Both Deactivated"
                || master.ChannelInterface == "Single-Channel 2 Activated")
            {
                result = new List<string> { string.Empty };
            }
            else if (master.ChannelInterface == "Single-Channel 1 Activated"
                     || master.ChannelInterface == "Single-Channel Both Activated")
            {
                result = new List<string> {
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier, 
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier};
            }

            return result;
        }

        /// <summary>
        /// Mirrors GetExclusiveDeactivate1Values for channel 2 and Deactivate2.
        /// </summary>
        public override IEnumerable<string> GetExclusiveDeactivate2Values()
        {
            List<string> result = null;
            InPort master = this.InPort.GetMaster() ?? this.InPort;

            if (master.ChannelInterface == "Both Deactivated"
                || master.ChannelInterface == "Single-Channel 1 Activated")
            {
                result = new List<string> { string.Empty };
            }
            else if (master.ChannelInterface == "Single-Channel 2 Activated"
                     || master.ChannelInterface == "Single-Channel Both Activated")
            {
                result = new List<string> { 
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_BreakContactIdentifier, 
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SA_FB_Port_Status_MakeContactIdentifier};
            }

            return result;
        }
    }
    #endregion
}
