/*
 * Provides the settings for an input port treated as a single-channel port on its own, whose
 * channel properties are held at their current values. The constructor creates four states, one
 * for each combination of activation and contact, without linking any transitions.
 * ReloadCurrentState picks State from the port's own ChannelInterface and Deactivate1.
 * SetCurrentState writes nothing back, and the exclusive value lists offer only the current
 * values.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Implements a maximal restricted monadic channel interface.
    /// Concretely, it means that the inport can only be parameterized like any monadic inport
    /// not connected to any master.
    /// </summary>
    internal class UnchangeableSingleChannelInPortSettings : InPortSettings
    {
        /// <summary>
        /// Covers deactivated or single-channel activation combined with break or make contact. No
        /// Next transitions are assigned between these states.
        /// </summary>
        private InPortSettingsState mDeactivatedBreakContact;
        private InPortSettingsState mDeactivatedMakeContact;
        private InPortSettingsState mActivatedBreakContact;
        private InPortSettingsState mActivatedMakeContact;

        public UnchangeableSingleChannelInPortSettings(InPort inPort) : base(inPort)
        {
            this.mDeactivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated,
                InPortSettingsState.ContactEnum.BreakContact);
            this.mDeactivatedMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated,
                InPortSettingsState.ContactEnum.MakeContact);
            this.mActivatedBreakContact =
                new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel,
                    InPortSettingsState.ContactEnum.BreakContact);
            this.mActivatedMakeContact =
                new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel,
                    InPortSettingsState.ContactEnum.MakeContact);
            // Picks the initial State from the model once all four states exist.
            this.ReloadCurrentState();
        }

        #region Inherited from FenteFen.SALDesigner.InPortSettings

        /// <summary>
        /// Prepares the InPortSettings for use.
        /// Currently, it reads the management properties of the attached InPort 
        /// and restores the appropriate state.
        /// </summary>
        public override void ReloadCurrentState()
        {
            var queryOnStates = new[]
                {this.mDeactivatedBreakContact, this.mDeactivatedMakeContact, this.mActivatedBreakContact, this.mActivatedMakeContact};

            // Reads this port's own properties and never consults a master. Only "Activated"
            // selects an activated state; "Deactivated", empty or any other value gives
            // deactivated break contact. Example: "Activated" with the make-contact identifier in
            // Deactivate1 gives mActivatedMakeContact.
            if (this.InPort.ChannelInterface == "Activated")
            {
                queryOnStates = queryOnStates.Where(s => (s.Activation ==
                                                               InPortSettingsState.ActivationEnum.ActivatedSingleChannel)).ToArray();
                if (InPort.Deactivate1 == Resources.SA_FB_Port_Status_MakeContactIdentifier)
                {
                    queryOnStates =
                        queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.MakeContact)).ToArray();
                }
                else if (InPort.Deactivate1 == Resources.SA_FB_Port_Status_BreakContactIdentifier)
                {
                    queryOnStates =
                        queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.BreakContact)).ToArray();
                }
                else
                {
                    // An empty or unrecognized Deactivate1 falls back to break contact.
                    queryOnStates =
                        queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.BreakContact)).ToArray();
                }
            }
            else if (this.InPort.ChannelInterface == "Deactivated")
            {
                queryOnStates = queryOnStates.Where(s => (s.Activation ==
                                                               InPortSettingsState.ActivationEnum.Deactivated)).ToArray();
                queryOnStates =
                    queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.BreakContact)).
                        ToArray();
            }
            else
            {
                queryOnStates = queryOnStates.Where(s => (s.Activation ==
                                                               InPortSettingsState.ActivationEnum.Deactivated)).ToArray();
                queryOnStates =
                    queryOnStates.Where(s => (s.Contact == InPortSettingsState.ContactEnum.BreakContact)).
                        ToArray();
            }

            // Each combination is unique, so the filters leave exactly one state; the fallback
            // covers any other count.
            if (queryOnStates.Count() == 1)
            {
                this.State = queryOnStates.ElementAt(0);
            }
            else
            {
                this.State = this.mDeactivatedBreakContact;
            }
        }

        /// <summary>
        /// Does nothing, so changes to State are not written back to the port.
        /// </summary>
        public override void SetCurrentState()
        {
        }

        /// <summary>
        /// Sets an empty ChannelInterface on this port to "Deactivated" in its own transaction;
        /// skipped during undo, redo or rollback.
        /// </summary>
        public override void EnsureChannelInterfaceInitialized()
        {
            if (this.InPort != null &&
                string.IsNullOrEmpty(this.InPort.ChannelInterface) && !this.InPort.Store.InUndoRedoOrRollback)
            {
                using (Microsoft.VisualStudio.Modeling.Transaction t =
                    this.InPort.Store.TransactionManager.BeginTransaction("Set default Channel Interface"))
                {
                    this.InPort.ChannelInterface = "Deactivated";
                    t.Commit();
                }
            }
        }

        public override PropertyDescriptorStateFlagsCollection GetPropertyDescriptorStateFlagsCollection()
        {
            var program = this.InPort.SafetyApplication;
            // executionMode is true in the online data view or for user library blocks.
            // ChannelInterface and Deactivate1 get true in its place whatever the mode.
            // Deactivate2 and DiscrepancyTime get false as the third argument. MaxDeviation gets
            // true there only for non-boolean data types.
            bool executionMode = program.IsInOnlineDataView || program.IsFromUserFbLibrary;

            PropertyDescriptorStateFlagsCollection propertyDescriptors = new PropertyDescriptorStateFlagsCollection
            {
                [InPort.ChannelInterfaceDomainPropertyId] =
                    new PropertyDescriptorStateFlags(InPort.ChannelInterfaceDomainPropertyId, true, true),
                [InPort.Deactivate1DomainPropertyId] =
                    new PropertyDescriptorStateFlags(InPort.Deactivate1DomainPropertyId, true, true),
                [InPort.Deactivate2DomainPropertyId] =
                    new PropertyDescriptorStateFlags(InPort.Deactivate2DomainPropertyId, executionMode, false),
                [InPort.DiscrepancyTimeDomainPropertyId] =
                    new PropertyDescriptorStateFlags(InPort.DiscrepancyTimeDomainPropertyId, executionMode, false),
                [FunctionBlockPort.AssignedVariableDomainPropertyId] =
                    new PropertyDescriptorStateFlags(FunctionBlockPort.AssignedVariableDomainPropertyId, executionMode, true),
                [FunctionBlockPort.PortDataTypeDomainPropertyId] =
                    new PropertyDescriptorStateFlags(FunctionBlockPort.PortDataTypeDomainPropertyId, executionMode, true),
                [InPort.MaxDeviationDomainPropertyId] = new PropertyDescriptorStateFlags(
                    InPort.MaxDeviationDomainPropertyId, executionMode,
                    !TwinSAFEFBPortDataTypeExtensions.IsBoolValue((TwinSAFEFBPortDataType) this.InPort.PortDataType)),
                [InPort.ResetTimeDomainPropertyId] =
                    new PropertyDescriptorStateFlags(InPort.ResetTimeDomainPropertyId, executionMode, false),
                [FunctionBlockPort.NotesDomainPropertyId] =
                    new PropertyDescriptorStateFlags(FunctionBlockPort.NotesDomainPropertyId, executionMode, true)
            };
            return propertyDescriptors;
        }

        #region Exclusives

        /// <summary>
        /// Offers only the current value, so the value list cannot switch the channel interface.
        /// </summary>
        public override IEnumerable<string> GetExclusiveChannelInterfaceValues()
        {
            return new List<string> {this.InPort.ChannelInterface};
        }

        /// <summary>
        /// Offers only the current value, so the contact type cannot be switched through the value
        /// list.
        /// </summary>
        public override IEnumerable<string> GetExclusiveDeactivate1Values()
        {
            return new List<string> {this.InPort.Deactivate1};
        }

        /// <summary>
        /// Returns null rather than a list of values for the second channel's field.
        /// </summary>
        public override IEnumerable<string> GetExclusiveDeactivate2Values()
        {
            return null;
        }

        #endregion

        #endregion
    }
}
