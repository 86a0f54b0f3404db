/*
 * Keeps the channel settings of an input port whose channel data is shared with a partner port,
 * and converts between the model's string properties and a small state machine. The master port
 * (GetMaster returns null) is channel 1 and uses Deactivate1; its partner is channel 2 and uses
 * Deactivate2. Both ports read and write the master's ChannelInterface and DiscrepancyTime. The
 * constructor builds six InPortSettingsState objects, links their transitions and calls
 * ReloadCurrentState, which sets State and DiscrepancyTime from the model. SetCurrentState writes
 * State back so that the other channel's half of ChannelInterface stays as it was. The remaining
 * overrides derive read-only flags and allowed value lists from the same ChannelInterface string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Settings for inports that can have both types of channel interfaces (monadic and diadic).
    /// </summary>
    internal class TwoChannelInPortSettings : InPortSettings
    {
        /// <summary>
        /// One state for each combination of activation (deactivated, single-channel, two-channel)
        /// and contact type. Each combination occurs exactly once, so filtering by both activation
        /// and contact always leaves one state.
        /// </summary>
        private InPortSettingsState mDeactivatedBreakContact;
        private InPortSettingsState mDeactivatedMakeContact;
        private InPortSettingsState mActivatedSingleChannelBreakContact;
        private InPortSettingsState mActivatedSingleChannelMakeContact;
        private InPortSettingsState mActivatedTwoChannelBreakContact;
        private InPortSettingsState mActivatedTwoChannelMakeContact;

        public TwoChannelInPortSettings(InPort inPort) : base(inPort)
        {
            this.mDeactivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated,
                InPortSettingsState.ContactEnum.BreakContact);
            this.mDeactivatedMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated,
                InPortSettingsState.ContactEnum.MakeContact);
            this.mActivatedSingleChannelBreakContact =
                new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel,
                    InPortSettingsState.ContactEnum.BreakContact);
            this.mActivatedSingleChannelMakeContact =
                new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel,
                    InPortSettingsState.ContactEnum.MakeContact);
            this.mActivatedTwoChannelBreakContact = new InPortSettingsState(
                InPortSettingsState.ActivationEnum.ActivatedTwoChannel,
                InPortSettingsState.ContactEnum.BreakContact);
            this.mActivatedTwoChannelMakeContact = new InPortSettingsState(
                InPortSettingsState.ActivationEnum.ActivatedTwoChannel,
                InPortSettingsState.ContactEnum.MakeContact);
            // Within an activated state the contact can be toggled. Deactivating keeps the contact
            // type, and so does switching between single- and two-channel. The deactivated states
            // get only activation transitions here and no make or break transition.
            this.mDeactivatedBreakContact.NextActivateSingleChannelState = this.mActivatedSingleChannelBreakContact;
            this.mDeactivatedBreakContact.NextActivateTwoChannelState = this.mActivatedTwoChannelBreakContact;
            this.mDeactivatedMakeContact.NextActivateSingleChannelState = this.mActivatedSingleChannelMakeContact;
            this.mDeactivatedMakeContact.NextActivateTwoChannelState = this.mActivatedTwoChannelMakeContact;
            this.mActivatedSingleChannelBreakContact.NextMakeContactState = this.mActivatedSingleChannelMakeContact;
            this.mActivatedSingleChannelBreakContact.NextDeactivateState = this.mDeactivatedBreakContact;
            this.mActivatedSingleChannelBreakContact.NextActivateTwoChannelState = this.mActivatedTwoChannelBreakContact;
            this.mActivatedSingleChannelMakeContact.NextBreakContactState = this.mActivatedSingleChannelBreakContact;
            this.mActivatedSingleChannelMakeContact.NextDeactivateState = this.mDeactivatedMakeContact;
            this.mActivatedSingleChannelMakeContact.NextActivateTwoChannelState =
                this.mActivatedTwoChannelMakeContact;
            this.mActivatedTwoChannelBreakContact.NextMakeContactState = this.mActivatedTwoChannelMakeContact;
            this.mActivatedTwoChannelBreakContact.NextDeactivateState = this.mDeactivatedBreakContact;
            this.mActivatedTwoChannelBreakContact.NextActivateSingleChannelState =
                this.mActivatedSingleChannelBreakContact;
            this.mActivatedTwoChannelMakeContact.NextBreakContactState = this.mActivatedTwoChannelBreakContact;
            this.mActivatedTwoChannelMakeContact.NextDeactivateState = this.mDeactivatedMakeContact;
            this.mActivatedTwoChannelMakeContact.NextActivateSingleChannelState = this.mActivatedSingleChannelMakeContact;
            // Loads the initial State from the model; this needs every state above to be created
            // first.
            this.ReloadCurrentState();
        }

        #region Inherited from FenteFen.SALDesigner.InPortSettings

        /// <summary>
        /// Inverse of SetCurrentState. Example: a partner port whose master holds "Single-Channel 2
        /// Activated" and the make-contact identifier in Deactivate2 gets ActivatedSingleChannel,
        /// then MakeContact. State becomes mActivatedSingleChannelMakeContact and DiscrepancyTime
        /// becomes 0.
        /// </summary>
        public override void ReloadCurrentState()
        {
            IEnumerable<InPortSettingsState> queryOnStates = new[]
            {
                this.mDeactivatedBreakContact, this.mDeactivatedMakeContact, this.mActivatedSingleChannelBreakContact,
                this.mActivatedSingleChannelMakeContact, this.mActivatedTwoChannelBreakContact,
                this.mActivatedTwoChannelMakeContact
            };

            // A null master means this port is the master. Channel properties are always read from
            // the master, so both ports see one shared set of values.
            InPort masterPort = this.InPort.GetMaster();
            bool isMasterPort = masterPort == null;
            InPort usedPort = masterPort ?? InPort;

            InPortSettingsState.ActivationEnum activationState = InPortSettingsState.ActivationEnum.Deactivated;
            // These three values mean the same for both channels; the one-sided values below
            // depend on which side this port is.
            if (usedPort.ChannelInterface == "Single-Channel Both Activated")
            {
                activationState = InPortSettingsState.ActivationEnum.ActivatedSingleChannel;
            }
            else if (usedPort.ChannelInterface == "Two-Channel")
            {
                activationState = InPortSettingsState.ActivationEnum.ActivatedTwoChannel;
            }
            else if (usedPort.ChannelInterface == "Both Deactivated")
            {
                activationState = InPortSettingsState.ActivationEnum.Deactivated;
            }
            else if (isMasterPort)
            {
                // The master is channel 1 and is active only under "Single-Channel 1 Activated".
                // "Single-Channel 2 Activated" and any unknown value, including empty, leave it
                // deactivated.
                if (usedPort.ChannelInterface == "Single-Channel 1 Activated")
                {
                    activationState = InPortSettingsState.ActivationEnum.ActivatedSingleChannel;
                }
                else if (usedPort.ChannelInterface == "Single-Channel 2 Activated")
                {
                    activationState = InPortSettingsState.ActivationEnum.Deactivated;
                }
                else
                {
                    activationState = InPortSettingsState.ActivationEnum.Deactivated;
                }
            }
            else if (usedPort.ChannelInterface == "Single-Channel 2 Activated")
            {
                // The partner port is channel 2, mirroring the master's branch: only
                // "Single-Channel 2 Activated" activates it.
                activationState = InPortSettingsState.ActivationEnum.ActivatedSingleChannel;
            }
            else if (usedPort.ChannelInterface == "Single-Channel 1 Activated")
            {
                activationState = InPortSettingsState.ActivationEnum.Deactivated;
            }
            else
            {
                activationState = InPortSettingsState.ActivationEnum.Deactivated;
            }
            // Narrows the six states to the two with this activation; the contact filter below
            // leaves one.
            queryOnStates = queryOnStates.Where(s => (s.Activation == activationState));

            if (activationState != InPortSettingsState.ActivationEnum.Deactivated)
            {
                // The master's contact type comes from Deactivate1 and the partner's from
                // Deactivate2. Any other value, including empty, falls back to break contact.
                if (isMasterPort && usedPort.Deactivate1 == Resources.SA_FB_Port_Status_MakeContactIdentifier)
                {
                    queryOnStates = queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.MakeContact));
                }
                else if (!isMasterPort && usedPort.Deactivate2 == Resources.SA_FB_Port_Status_MakeContactIdentifier)
                {
                    queryOnStates = queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.MakeContact));
                }
                else if (isMasterPort && usedPort.Deactivate1 == Resources.SA_FB_Port_Status_BreakContactIdentifier)
                {
                    queryOnStates = queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.BreakContact));
                }
                else if (!isMasterPort && usedPort.Deactivate2 == Resources.SA_FB_Port_Status_BreakContactIdentifier)
                {
                    queryOnStates = queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.BreakContact));
                }
                else if (isMasterPort)
                {
                    queryOnStates = queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.BreakContact));
                }
                else if (!isMasterPort)
                {
                    queryOnStates = queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.BreakContact));
                }
            }
            else
            {
                // A deactivated port is always mapped to break contact, whatever its Deactivate
                // field holds.
                queryOnStates = queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.BreakContact)).ToArray();
            }

            // The fallback to deactivated break contact applies only when the filters do not leave
            // exactly one state.
            if (queryOnStates.Count() == 1)
            {
                this.State = queryOnStates.ElementAt(0);
            }
            else
            {
                this.State = this.mDeactivatedBreakContact;
            }

            // Only two-channel mode uses a discrepancy time. The stored string is parsed as an
            // invariant-culture unsigned integer: "250" gives 250, while an empty or unparsable
            // value such as "abc" gives 100.
            if (activationState == InPortSettingsState.ActivationEnum.ActivatedTwoChannel)
            {
                uint in32Value;
                var isUInt32 = uint.TryParse(usedPort.DiscrepancyTime, System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture, out in32Value);
                this.DiscrepancyTime = (uint) (isUInt32 ? in32Value : 100);
            }
            else
            {
                // Other modes report 0, which matches the empty string the Set helpers store for
                // them.
                this.DiscrepancyTime = 0;
            }
        }

        /// <summary>
        /// Writes State back onto the master, or onto this port if it is the master, choosing the
        /// helper by activation. State, and DiscrepancyTime for two-channel, must be set before
        /// calling.
        /// </summary>
        public override void SetCurrentState()
        {
            InPort masterPort = this.InPort.GetMaster();
            bool isMasterPort = masterPort == null;
            InPort usedPort = masterPort ?? InPort;

            switch (this.State.Activation)
            {
                case InPortSettingsState.ActivationEnum.Deactivated:
                    SetDeactivatedState(usedPort, isMasterPort);
                    break;
                case InPortSettingsState.ActivationEnum.ActivatedSingleChannel:
                    SetActivatedSingleChannelState(usedPort, isMasterPort);
                    break;
                case InPortSettingsState.ActivationEnum.ActivatedTwoChannel:
                    SetActivatedTwoChannelState(usedPort, isMasterPort);
                    break;
                default:
                    // Reached only for an activation value other than the three handled above.
                    throw new Exception(ErrorLists.InPortSettings_SetCurrentSateActivationStateNotAllowed);
            }
        }

        /// <summary>
        /// Turns this channel off and keeps the other channel's status. Example: the master leaving
        /// "Two-Channel" or "Single-Channel Both Activated" produces "Single-Channel 2 Activated".
        /// Leaving "Single-Channel 1 Activated" produces "Both Deactivated". Any other value is
        /// left unchanged.
        /// </summary>
        private void SetDeactivatedState(InPort master, bool isMaster)
        {
            if (master.ChannelInterface == "Single-Channel Both Activated" ||
                master.ChannelInterface == "Two-Channel")
            {
                master.ChannelInterface = isMaster ? "Single-Channel 2 Activated" : "Single-Channel 1 Activated";
            }
            else if (isMaster && master.ChannelInterface == "Single-Channel 1 Activated")
            {
                master.ChannelInterface = "Both Deactivated";
            }
            else if (!isMaster && master.ChannelInterface == "Single-Channel 2 Activated")
            {
                master.ChannelInterface = "Both Deactivated";
            }

            // Clears only this channel's contact field. DiscrepancyTime is cleared in every case,
            // because ReloadCurrentState uses it only in two-channel mode.
            if (isMaster)
            {
                master.Deactivate1 = String.Empty;
            }
            else
            {
                master.Deactivate2 = String.Empty;
            }
            master.DiscrepancyTime = String.Empty;
        }

        /// <summary>
        /// Adds this channel to the shared value. If the other channel is on, or the pair was
        /// two-channel, the result is "Single-Channel Both Activated". From "Both Deactivated" only
        /// this side becomes active. A value where this side is already active is left unchanged.
        /// </summary>
        private void SetActivatedSingleChannelState(InPort master, bool isMaster)
        {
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

            SetNegationState(master, isMaster);
            master.DiscrepancyTime = String.Empty;
        }

        /// <summary>
        /// Two-channel mode covers both sides, so ChannelInterface is set no matter which port
        /// calls. Only this channel's contact field is written. DiscrepancyTime is stored as an
        /// invariant-culture string, the form ReloadCurrentState parses back.
        /// </summary>
        private void SetActivatedTwoChannelState(InPort master, bool isMaster)
        {
            if (master.ChannelInterface != "Two-Channel")
            {
                master.ChannelInterface = "Two-Channel";
            }

            SetNegationState(master, isMaster);
            master.DiscrepancyTime = this.DiscrepancyTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Maps the current contact type to its resource identifier and stores it in Deactivate1
        /// for the master or Deactivate2 for the partner. ReloadCurrentState compares against these
        /// same identifiers.
        /// </summary>
        private void SetNegationState(InPort master, bool isMaster)
        {
            var contact = String.Empty;
            switch (this.State.Contact)
            {
                case InPortSettingsState.ContactEnum.BreakContact:
                    contact = Resources.SA_FB_Port_Status_BreakContactIdentifier;
                    break;
                case InPortSettingsState.ContactEnum.MakeContact:
                    contact = Resources.SA_FB_Port_Status_MakeContactIdentifier;
                    break;
                default:
                    // Reached only for a contact value other than break or make.
                    throw new Exception();
            }

            if (isMaster)
            {
                master.Deactivate1 = contact;
            }
            else
            {
                master.Deactivate2 = contact;
            }
        }

        /// <summary>
        /// When the shared ChannelInterface is empty, sets it to "Both Deactivated" inside its own
        /// transaction. It is skipped while the store is in undo, redo or rollback, so those
        /// operations get no extra writes.
        /// </summary>
        public override void EnsureChannelInterfaceInitialized()
        {
            InPort masterPort = (this.InPort.GetMaster()) ?? this.InPort;
            if (masterPort != null &&
                string.IsNullOrEmpty(masterPort.ChannelInterface) && !masterPort.Store.InUndoRedoOrRollback)
            {
                using (Microsoft.VisualStudio.Modeling.Transaction t =
                    masterPort.Store.TransactionManager.BeginTransaction("Set default Channel Interface"))
                {
                    masterPort.ChannelInterface = "Both Deactivated";
                    t.Commit();
                }
            }
        }

        public override PropertyDescriptorStateFlagsCollection GetPropertyDescriptorStateFlagsCollection()
        {
            // executionMode is true in the online data view or for blocks from a user
            // function-block library. It is passed as the second argument of every descriptor.
            var program = this.InPort.SafetyApplication;
            bool executionMode = program.IsInOnlineDataView || program.IsFromUserFbLibrary;

            var masterPort = this.InPort.GetMaster();

            PropertyDescriptorStateFlagsCollection propertyDescriptors = new PropertyDescriptorStateFlagsCollection();
            // The four channel properties also receive the master port, which is null when this
            // port is the master.
            propertyDescriptors[InPort.ChannelInterfaceDomainPropertyId] =
                new PropertyDescriptorStateFlags(InPort.ChannelInterfaceDomainPropertyId, executionMode, true,
                    masterPort);
            propertyDescriptors[InPort.Deactivate1DomainPropertyId] =
                new PropertyDescriptorStateFlags(InPort.Deactivate1DomainPropertyId, executionMode, true, masterPort);
            propertyDescriptors[InPort.Deactivate2DomainPropertyId] =
                new PropertyDescriptorStateFlags(InPort.Deactivate2DomainPropertyId, executionMode, true, masterPort);
            propertyDescriptors[InPort.DiscrepancyTimeDomainPropertyId] = new PropertyDescriptorStateFlags(
                InPort.DiscrepancyTimeDomainPropertyId, executionMode, true, masterPort);
            propertyDescriptors[FunctionBlockPort.AssignedVariableDomainPropertyId] =
                new PropertyDescriptorStateFlags(FunctionBlockPort.AssignedVariableDomainPropertyId, executionMode, true);
            propertyDescriptors[FunctionBlockPort.PortDataTypeDomainPropertyId] =
                new PropertyDescriptorStateFlags(FunctionBlockPort.PortDataTypeDomainPropertyId, executionMode, true);
            // The third argument is true only for non-boolean port data types.
            propertyDescriptors[InPort.MaxDeviationDomainPropertyId] =
                new PropertyDescriptorStateFlags(InPort.MaxDeviationDomainPropertyId, executionMode,
                    !TwinSAFEFBPortDataTypeExtensions.IsBoolValue((TwinSAFEFBPortDataType) this.InPort.PortDataType));
            propertyDescriptors[InPort.ResetTimeDomainPropertyId] =
                new PropertyDescriptorStateFlags(InPort.ResetTimeDomainPropertyId, executionMode, false);
            propertyDescriptors[FunctionBlockPort.NotesDomainPropertyId] =
                new PropertyDescriptorStateFlags(FunctionBlockPort.NotesDomainPropertyId, executionMode, true);

            // For the listed deactivated and single-channel values, a channel's Deactivate field
            // is read-only unless that channel is active, and DiscrepancyTime is always locked.
            // "Two-Channel", empty or any unlisted value adds no read-only flags.
            InPort portToUse = (masterPort ?? this.InPort);
            if (portToUse != null)
            {
                if (portToUse.ChannelInterface == "Both Deactivated")
                {
                    propertyDescriptors[InPort.Deactivate1DomainPropertyId].IsReadOnly = true;
                    propertyDescriptors[InPort.Deactivate2DomainPropertyId].IsReadOnly = true;
                    propertyDescriptors[InPort.DiscrepancyTimeDomainPropertyId].IsReadOnly = true;
                }
                else if (portToUse.ChannelInterface == "Single-Channel 1 Activated")
                {
                    propertyDescriptors[InPort.Deactivate2DomainPropertyId].IsReadOnly = true;
                    propertyDescriptors[InPort.DiscrepancyTimeDomainPropertyId].IsReadOnly = true;
                }
                else if (portToUse.ChannelInterface == "Single-Channel 2 Activated")
                {
                    propertyDescriptors[InPort.Deactivate1DomainPropertyId].IsReadOnly = true;
                    propertyDescriptors[InPort.DiscrepancyTimeDomainPropertyId].IsReadOnly = true;
                }
                else if (portToUse.ChannelInterface == "Single-Channel Both Activated")
                {
                    propertyDescriptors[InPort.DiscrepancyTimeDomainPropertyId].IsReadOnly = true;
                }
            }

            return propertyDescriptors;
        }

        #region Exclusives

        public override IEnumerable<string> GetExclusiveChannelInterfaceValues()
        {
            // The five ChannelInterface values that ReloadCurrentState reads and the Set helpers
            // write.
            return new List<string>
            {"Both Deactivated", "Single-Channel 1 Activated", "Single-Channel 2 Activated", "Single-Channel Both Activated", "Two-Channel"};
        }

        /// <summary>
        /// Channel 1's Deactivate1 may only be empty while channel 1 is off, and break or make
        /// contact while it is on. Returns null when ChannelInterface is none of the five known
        /// values, for example empty.
        /// </summary>
        public override IEnumerable<string> GetExclusiveDeactivate1Values()
        {
            List<String> exclusiveDeactivate = null;
            var masterPort = ((this.InPort.GetMaster()) ?? this.InPort);
            if (masterPort.ChannelInterface == "Both Deactivated" ||
                masterPort.ChannelInterface == "Single-Channel 2 Activated")
            {
                exclusiveDeactivate = new List<string> {String.Empty};
            }
            else if (masterPort.ChannelInterface == "Single-Channel 1 Activated" ||
                     masterPort.ChannelInterface == "Single-Channel Both Activated" ||
                     masterPort.ChannelInterface == "Two-Channel")
            {
                exclusiveDeactivate = new List<string>
                {
                    Resources.SA_FB_Port_Status_BreakContactIdentifier, Resources.SA_FB_Port_Status_MakeContactIdentifier
                };
            }
            return exclusiveDeactivate;
        }

        /// <summary>
        /// Mirror of GetExclusiveDeactivate1Values for channel 2: empty only while channel 2 is
        /// off, break or make contact while it is on, null for an unknown value.
        /// </summary>
        public override IEnumerable<string> GetExclusiveDeactivate2Values()
        {
            List<String> exclusiveDeactivate = null;
            var masterPort = (this.InPort.GetMaster()) ?? this.InPort;
            if (masterPort.ChannelInterface == "Both Deactivated" ||
                masterPort.ChannelInterface == "Single-Channel 1 Activated")
            {
                exclusiveDeactivate = new List<string> {String.Empty};
            }
            else if (masterPort.ChannelInterface == "Single-Channel 2 Activated" ||
                     masterPort.ChannelInterface == "Single-Channel Both Activated" ||
                     masterPort.ChannelInterface == "Two-Channel")
            {
                exclusiveDeactivate = new List<string>
                {
                    Resources.SA_FB_Port_Status_BreakContactIdentifier, Resources.SA_FB_Port_Status_MakeContactIdentifier
                };
            }
            return exclusiveDeactivate;
        }

        #endregion

        #endregion
    }
}
