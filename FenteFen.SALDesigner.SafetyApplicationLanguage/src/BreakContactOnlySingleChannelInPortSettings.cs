/*
 * Maps an InPort's ChannelInterface and Deactivate1 strings onto one of two linked
 * InPortSettingsState objects, and writes the selected state back. The two states are deactivated
 * and activated single-channel, both with break contact. The constructor builds and links them,
 * then ReloadCurrentState picks State from the port's current values; SetCurrentState performs the
 * reverse step. The remaining methods list the values each port property may take, fill in a
 * default ChannelInterface inside a store transaction, and build per-property descriptor flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  internal class BreakContactOnlySingleChannelInPortSettings : InPortSettings
  {
    /// <summary>
    /// Protected so a subclass can rebuild both states with different links after this constructor
    /// has run; ReloadCurrentState chooses among whatever objects these fields hold.
    /// </summary>
    protected InPortSettingsState mDeactivatedBreakContact;
    protected InPortSettingsState mActivatedBreakContact;

    public BreakContactOnlySingleChannelInPortSettings(InPort inPort)
      : base(inPort)
    {
      this.mDeactivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.BreakContact);
      this.mActivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.BreakContact);

      // The deactivated state leads forward to the activated one, and the activated state leads
      // back through NextDeactivateState, making a two-way pair; no other Next link is assigned
      // here.
      this.mDeactivatedBreakContact.NextActivateSingleChannelState = this.mActivatedBreakContact;

      this.mActivatedBreakContact.NextDeactivateState = this.mDeactivatedBreakContact;

      // Runs last because ReloadCurrentState filters the two fields built above.
      this.ReloadCurrentState();
    }

    /// <summary>
    /// Example: ChannelInterface "Activated" with any Deactivate1 leaves only
    /// mActivatedBreakContact. "Deactivated", null or any other text leaves only
    /// mDeactivatedBreakContact.
    /// </summary>
    public override void ReloadCurrentState()
    {
      IEnumerable<InPortSettingsState> matchingStates = new[] { this.mDeactivatedBreakContact, this.mActivatedBreakContact };

      if (this.InPort.ChannelInterface == "Activated")
      {
        matchingStates = matchingStates.Where(s => s.Activation == InPortSettingsState.ActivationEnum.ActivatedSingleChannel);

        // Both branches apply the same break-contact filter, so Deactivate1 does not change the
        // result here.
        if (this.InPort.Deactivate1 == Resources.SA_FB_Port_Status_BreakContactIdentifier)
        {
          matchingStates = matchingStates.Where(s => s.Contact == InPortSettingsState.ContactEnum.BreakContact);
        }
        else
        {
          matchingStates = matchingStates.Where(s => s.Contact == InPortSettingsState.ContactEnum.BreakContact);
        }
      }
      else if (this.InPort.ChannelInterface == "Deactivated")
      {
        matchingStates = matchingStates.Where(s => s.Activation == InPortSettingsState.ActivationEnum.Deactivated);
        matchingStates = matchingStates.Where(s => s.Contact == InPortSettingsState.ContactEnum.BreakContact);
      }
      else
      {

        matchingStates = matchingStates.Where(s => s.Activation == InPortSettingsState.ActivationEnum.Deactivated);
        matchingStates = matchingStates.Where(s => s.Contact == InPortSettingsState.ContactEnum.BreakContact);
      }

      // Zero or several matches fall back to the deactivated break-contact state.
      if (matchingStates.Count() == 1)
      {
        this.State = matchingStates.ElementAt(0);
      }
      else
      {
        this.State = this.mDeactivatedBreakContact;
      }
    }

    /// <summary>
    /// Inverse of ReloadCurrentState: deactivated writes "Deactivated" and an empty Deactivate1,
    /// and activated writes "Activated" and the break-contact identifier. Any other activation or
    /// contact throws a plain Exception.
    /// </summary>
    public override void SetCurrentState()
    {
      switch (this.State.Activation)
      {
        case InPortSettingsState.ActivationEnum.Deactivated:
          this.InPort.ChannelInterface = "Deactivated";
          this.InPort.Deactivate1 = string.Empty;
          break;

        case InPortSettingsState.ActivationEnum.ActivatedSingleChannel:
          this.InPort.ChannelInterface = "Activated";
          switch (this.State.Contact)
          {
            case InPortSettingsState.ContactEnum.BreakContact:
              this.InPort.Deactivate1 = Resources.SA_FB_Port_Status_BreakContactIdentifier;
              break;

            default:
              throw new Exception();
          }

          break;

        default:
          throw new Exception();
      }
    }

    public override void EnsureChannelInterfaceInitialized()
    {
      // Fills only an empty or null ChannelInterface, and skips undo, redo and rollback so no new
      // change is made while the store replays history; the Modeling store needs a transaction for
      // the write.
      if ((this.InPort != null) && string.IsNullOrEmpty(this.InPort.ChannelInterface) && !this.InPort.Store.InUndoRedoOrRollback)
      {
        using (var transaction = this.InPort.Store.TransactionManager.BeginTransaction("Set default Channel Interface"))
        {
          this.InPort.ChannelInterface = "Deactivated";
          transaction.Commit();
        }
      }
    }

    /// <summary>
    /// Each entry takes isPropertyGridActive from the owning SafetyApplication. The third argument
    /// for MaxDeviation is true only when the port data type is not a boolean value.
    /// </summary>
    public override PropertyDescriptorStateFlagsCollection GetPropertyDescriptorStateFlagsCollection()
    {
      SafetyApplication safetyApplication = this.InPort.SafetyApplication;
      bool isPropertyGridActive = safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary;

      return new PropertyDescriptorStateFlagsCollection()
      {
        [InPort.ChannelInterfaceDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.ChannelInterfaceDomainPropertyId, isPropertyGridActive, true),
        [InPort.Deactivate1DomainPropertyId] = new PropertyDescriptorStateFlags(InPort.Deactivate1DomainPropertyId, isPropertyGridActive, false),
        [InPort.Deactivate2DomainPropertyId] = new PropertyDescriptorStateFlags(InPort.Deactivate2DomainPropertyId, isPropertyGridActive, false),
        [InPort.DiscrepancyTimeDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.DiscrepancyTimeDomainPropertyId, isPropertyGridActive, false),
        [FunctionBlockPort.AssignedVariableDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.AssignedVariableDomainPropertyId, isPropertyGridActive, true),
        [FunctionBlockPort.PortDataTypeDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.PortDataTypeDomainPropertyId, isPropertyGridActive, true),
        [InPort.MaxDeviationDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.MaxDeviationDomainPropertyId, isPropertyGridActive, !((TwinSAFEFBPortDataType)this.InPort.PortDataType).IsBoolValue()),
        [InPort.ResetTimeDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.ResetTimeDomainPropertyId, isPropertyGridActive, false),
        [FunctionBlockPort.NotesDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.NotesDomainPropertyId, isPropertyGridActive, true),
      };
    }

    public override IEnumerable<string> GetExclusiveChannelInterfaceValues()
    {
      return new List<string>(new[] { "Deactivated", "Activated" });
    }

    /// <summary>
    /// Matches what SetCurrentState writes: an empty string when deactivated, the break-contact
    /// identifier when activated, and null when ChannelInterface is neither.
    /// </summary>
    public override IEnumerable<string> GetExclusiveDeactivate1Values()
    {
      List<string> values = null;
      if (this.InPort.ChannelInterface == "Deactivated")
      {
        values = new List<string>(new[] { string.Empty });
      }
      else if (this.InPort.ChannelInterface == "Activated")
      {
        values = new List<string>(new[] { Resources.SA_FB_Port_Status_BreakContactIdentifier });
      }

      return values;
    }

    /// <summary>
    /// SetCurrentState never writes Deactivate2.
    /// </summary>
    public override IEnumerable<string> GetExclusiveDeactivate2Values()
    {
      return null;
    }
  }
}
