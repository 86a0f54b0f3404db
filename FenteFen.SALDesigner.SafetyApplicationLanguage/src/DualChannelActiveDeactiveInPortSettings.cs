/*
 * Narrows the dual-channel input settings to two channel-interface choices: both channels off, or
 * both channels single-channel activated. The base constructor builds and links all four states
 * and loads the current one. This constructor then replaces the two break-contact states with
 * newly linked copies and reloads, so that State refers to the new objects. Property editability
 * follows the base rules. The only difference is the flag passed for the Deactivate properties.
 */
using System;
using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    internal class DualChannelActiveDeactiveInPortSettings : DualChannelInPortSettings
    {
        public DualChannelActiveDeactiveInPortSettings(InPort inPort) : base(inPort)
        {
            // The base constructor has already set these fields, so reassigning them drops the
            // base links for the break-contact pair. The two make-contact states keep the
            // instances the base class created, along with their links.
            this.mDeactivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.BreakContact);

            this.mActivatedSingleChannelBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.BreakContact);

            this.mDeactivatedBreakContact.NextActivateSingleChannelState = this.mActivatedSingleChannelBreakContact;
            this.mActivatedSingleChannelBreakContact.NextDeactivateState = this.mDeactivatedBreakContact;

            // Clearing the make-contact link leaves activate and deactivate as the only
            // transitions between these two break-contact states.
            this.mActivatedSingleChannelBreakContact.NextMakeContactState = null;

            // This must run again because the call made in the base constructor pointed State at
            // the instances just discarded.
            this.ReloadCurrentState();
        }

        /// <summary>
        /// The single-channel 1 and single-channel 2 values of the base list are left out.
        /// </summary>
        public override IEnumerable<string> GetExclusiveChannelInterfaceValues()
        {
            return new List<string> { 
                "Both Deactivated",
                "Single-Channel Both Activated" };
        }

        /// <summary>
        /// Uses the same read-only rules as the base class. The only difference is that Deactivate1
        /// and Deactivate2 get false instead of true as the third flag argument.
        /// </summary>
        public override PropertyDescriptorStateFlagsCollection GetPropertyDescriptorStateFlagsCollection()
        {
            SafetyApplication safetyApplication = this.InPort.SafetyApplication;
            // Online data view or a user FB library seeds every flag as read-only. The checks
            // below can only add read-only, never remove it.
            bool isSafetyApplicationReadOnly = safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary;

            // This is null when this port is itself the master, and it is passed in that state to
            // the channel-interface and Deactivate flags.
            InPort master = this.InPort.GetMaster();

            PropertyDescriptorStateFlagsCollection propDescStateFlagColl = new PropertyDescriptorStateFlagsCollection();

            propDescStateFlagColl[InPort.ChannelInterfaceDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.ChannelInterfaceDomainPropertyId, isSafetyApplicationReadOnly, true, master);
            propDescStateFlagColl[InPort.Deactivate1DomainPropertyId] = new PropertyDescriptorStateFlags(InPort.Deactivate1DomainPropertyId, isSafetyApplicationReadOnly, false, master);
            propDescStateFlagColl[InPort.Deactivate2DomainPropertyId] = new PropertyDescriptorStateFlags(InPort.Deactivate2DomainPropertyId, isSafetyApplicationReadOnly, false, master);
            propDescStateFlagColl[InPort.DiscrepancyTimeDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.DiscrepancyTimeDomainPropertyId, isSafetyApplicationReadOnly, false);
            propDescStateFlagColl[FunctionBlockPort.AssignedVariableDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.AssignedVariableDomainPropertyId, isSafetyApplicationReadOnly, true);
            propDescStateFlagColl[FunctionBlockPort.PortDataTypeDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.PortDataTypeDomainPropertyId, isSafetyApplicationReadOnly, true);
            propDescStateFlagColl[InPort.MaxDeviationDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.MaxDeviationDomainPropertyId, isSafetyApplicationReadOnly, !((TwinSAFEFBPortDataType)this.InPort.PortDataType).IsBoolValue());
            propDescStateFlagColl[InPort.ResetTimeDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.ResetTimeDomainPropertyId, isSafetyApplicationReadOnly, false);
            propDescStateFlagColl[FunctionBlockPort.NotesDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.NotesDomainPropertyId, isSafetyApplicationReadOnly, true);

            // From here on, the shared settings are read from the master, or from this port when
            // it is the master.
            master = master ?? this.InPort;

            if (master != null)
            {
                // With this class's two values, 'Both Deactivated' locks both Deactivate
                // properties and the discrepancy time. 'Single-Channel Both Activated' locks only
                // the discrepancy time. The two single-channel branches apply only if the master
                // already holds one of those values.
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
    }
}
