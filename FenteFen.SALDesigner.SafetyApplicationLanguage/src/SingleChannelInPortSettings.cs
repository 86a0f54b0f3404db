/*
 * Maps an InPort's ChannelInterface and Deactivate1 strings onto four linked InPortSettingsState
 * objects, and writes the chosen state back. The four states are deactivated or activated
 * single-channel, each with break or make contact. The constructor builds and links the states,
 * then ReloadCurrentState selects State from the port; SetCurrentState performs the reverse
 * mapping. The remaining methods supply the allowed values for each port property, fill in a
 * default ChannelInterface inside a store transaction, and build per-property flags, making
 * Deactivate1 read-only while the port is deactivated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  internal class SingleChannelInPortSettings : InPortSettings
  {
    /// <summary>
    /// Protected so a subclass can replace the four states with different links; ReloadCurrentState
    /// chooses among whatever these fields hold.
    /// </summary>
    protected InPortSettingsState mDeactivatedBreakContact;
    protected InPortSettingsState mDeactivatedMakeContact;
    protected InPortSettingsState mActivatedBreakContact;
    protected InPortSettingsState mActivatedMakeContact;

    public SingleChannelInPortSettings(InPort inPort)
      : base(inPort)
    {
      this.mDeactivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.BreakContact);
      this.mDeactivatedMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated, InPortSettingsState.ContactEnum.MakeContact);
      this.mActivatedBreakContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.BreakContact);
      this.mActivatedMakeContact = new InPortSettingsState(InPortSettingsState.ActivationEnum.ActivatedSingleChannel, InPortSettingsState.ContactEnum.MakeContact);

      // Deactivated states lead to the activated state with the same contact. Activated states
      // toggle contact between each other, and each deactivates to the deactivated state of its
      // own contact.
      this.mDeactivatedBreakContact.NextActivateSingleChannelState = this.mActivatedBreakContact;

      this.mActivatedBreakContact.NextMakeContactState = this.mActivatedMakeContact;
      this.mActivatedBreakContact.NextDeactivateState = this.mDeactivatedBreakContact;

      this.mActivatedMakeContact.NextBreakContactState = this.mActivatedBreakContact;
      this.mActivatedMakeContact.NextDeactivateState = this.mDeactivatedMakeContact;

      this.mDeactivatedMakeContact.NextActivateSingleChannelState = this.mActivatedMakeContact;

      // Runs last because it filters the four fields built above.
      this.ReloadCurrentState();
    }

    /// <summary>
    /// Example: "Activated" with the make-contact identifier keeps both activated states, then only
    /// mActivatedMakeContact. "Activated" with an empty or unknown Deactivate1 gives break contact.
    /// Any other ChannelInterface yields mDeactivatedBreakContact, so mDeactivatedMakeContact is
    /// never chosen here, since a deactivated port's Deactivate1 is cleared and carries no contact.
    /// </summary>
    public override void ReloadCurrentState()
    {
      IEnumerable<InPortSettingsState> matchingStates = new[] { this.mDeactivatedBreakContact, this.mDeactivatedMakeContact, this.mActivatedBreakContact, this.mActivatedMakeContact };

      if (this.InPort.ChannelInterface == "Activated")
      {
        matchingStates = matchingStates.Where(s => s.Activation == InPortSettingsState.ActivationEnum.ActivatedSingleChannel);

        if (this.InPort.Deactivate1 == Resources.SA_FB_Port_Status_MakeContactIdentifier)
        {
          matchingStates = matchingStates.Where(s => s.Contact == InPortSettingsState.ContactEnum.MakeContact);
        }
        else if (this.InPort.Deactivate1 == Resources.SA_FB_Port_Status_BreakContactIdentifier)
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
    /// A deactivated state writes an empty Deactivate1 whatever its contact, and an activated state
    /// writes the identifier for its contact. Unknown enum values throw a plain Exception.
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

            case InPortSettingsState.ContactEnum.MakeContact:
              this.InPort.Deactivate1 = Resources.SA_FB_Port_Status_MakeContactIdentifier;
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
    /// for MaxDeviation is true only for non-boolean port data types.
    /// </summary>
    public override PropertyDescriptorStateFlagsCollection GetPropertyDescriptorStateFlagsCollection()
    {
      SafetyApplication safetyApplication = this.InPort.SafetyApplication;
      bool isPropertyGridActive = safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary;

      var collection = new PropertyDescriptorStateFlagsCollection();

      collection[InPort.ChannelInterfaceDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.ChannelInterfaceDomainPropertyId, isPropertyGridActive, true);
      collection[InPort.Deactivate1DomainPropertyId] = new PropertyDescriptorStateFlags(InPort.Deactivate1DomainPropertyId, isPropertyGridActive, true);
      collection[InPort.Deactivate2DomainPropertyId] = new PropertyDescriptorStateFlags(InPort.Deactivate2DomainPropertyId, isPropertyGridActive, false);
      collection[InPort.DiscrepancyTimeDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.DiscrepancyTimeDomainPropertyId, isPropertyGridActive, false);
      collection[FunctionBlockPort.AssignedVariableDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.AssignedVariableDomainPropertyId, isPropertyGridActive, true);
      collection[FunctionBlockPort.PortDataTypeDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.PortDataTypeDomainPropertyId, isPropertyGridActive, true);
      collection[InPort.MaxDeviationDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.MaxDeviationDomainPropertyId, isPropertyGridActive, !((TwinSAFEFBPortDataType)this.InPort.PortDataType).IsBoolValue());
      collection[InPort.ResetTimeDomainPropertyId] = new PropertyDescriptorStateFlags(InPort.ResetTimeDomainPropertyId, isPropertyGridActive, false);
      collection[FunctionBlockPort.NotesDomainPropertyId] = new PropertyDescriptorStateFlags(FunctionBlockPort.NotesDomainPropertyId, isPropertyGridActive, true);

      // The Deactivate1 entry was added above, so the indexer finds it; a deactivated port allows
      // only an empty Deactivate1, so the field is locked.
      if (this.InPort.ChannelInterface == "Deactivated")
      {
        collection[InPort.Deactivate1DomainPropertyId].IsReadOnly = true;
      }

      return collection;
    }

    public override IEnumerable<string> GetExclusiveChannelInterfaceValues()
    {
      return new List<string>(new[] { "Deactivated", "Activated" });
    }

    /// <summary>
    /// Follows ChannelInterface and matches what ReloadCurrentState recognizes and SetCurrentState
    /// writes; returns null when ChannelInterface is neither value.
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
        values = new List<string>(new[] { Resources.SA_FB_Port_Status_BreakContactIdentifier, Resources.SA_FB_Port_Status_MakeContactIdentifier });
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
