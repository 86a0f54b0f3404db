/*
 * Describes an input port in an implicit single-channel mode, where the port's state is fixed
 * rather than read from the port. The constructor builds one deactivated break-contact state and
 * ReloadCurrentState reports it, while SetCurrentState clears the channel interface and first
 * deactivation value on the port. The property grid gets one flag entry per port property, all
 * read-only together when the application is in online data view or comes from a user function
 * block library.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  using System;
  using System.Collections.Generic;
  using FenteFen.SALDesigner.SafetyApplicationLanguage;

  internal class ImplicitSingleChannelInPortSettings : InPortSettings
  {
    /// <summary>
    /// Created once in the constructor and handed out unchanged each time ReloadCurrentState runs.
    /// </summary>
    private InPortSettingsState mDeactivatedBreakContact;
    public bool HasResetTime { get; set; }

    /// <summary>
    /// Passes false, so the reset-time entry in the property grid gets false as its third flag.
    /// </summary>
    public ImplicitSingleChannelInPortSettings(InPort inPort) : /* Overload for when the IMPLICIT variant does not determine the presence of a reset time. */
      this(inPort, false)
    {
    }

    public ImplicitSingleChannelInPortSettings(InPort inPort
                                             , bool hasResetTime
                                              ) : base(inPort)
    {
      HasResetTime = hasResetTime;

      this.mDeactivatedBreakContact 
        = new InPortSettingsState(InPortSettingsState.ActivationEnum.Deactivated
                                , InPortSettingsState.ContactEnum.BreakContact
                                 );

      // Runs after the field is assigned; any earlier and State would be set to null.
      this.ReloadCurrentState();
    }

    public override void ReloadCurrentState()
    {
      State = this.mDeactivatedBreakContact;
    }

    /// <summary>
    /// Writes empty strings to both values; Deactivate2 and the discrepancy time are left as they
    /// are.
    /// </summary>
    public override void SetCurrentState()
    {
      this.InPort.ChannelInterface = String.Empty;
      this.InPort.Deactivate1      = String.Empty;
    }

    public override void EnsureChannelInterfaceInitialized() { }

    public override PropertyDescriptorStateFlagsCollection GetPropertyDescriptorStateFlagsCollection()
    {
      SafetyApplication safetyApplication        = this.InPort.SafetyApplication;
      // Either condition alone makes every entry below read-only.
      bool              isReadOnlyPropertyGrid   = (safetyApplication.IsInOnlineDataView || safetyApplication.IsFromUserFbLibrary);
      // A direct cast, so a port data type of another class throws InvalidCastException here.
      Boolean           isMaxDeviationSupported  = ((TwinSAFEFBPortDataType)this.InPort.PortDataType).IsBoolValue() == false; /* Only non-BOOL values show a max deviation. */

        return new PropertyDescriptorStateFlagsCollection
                  {
                   { InPort.ChannelInterfaceDomainPropertyId, new PropertyDescriptorStateFlags(InPort.ChannelInterfaceDomainPropertyId, isReadOnlyPropertyGrid, false) },
                   { InPort.Deactivate1DomainPropertyId     , new PropertyDescriptorStateFlags(InPort.Deactivate1DomainPropertyId     , isReadOnlyPropertyGrid, false) },
                   { InPort.Deactivate2DomainPropertyId     , new PropertyDescriptorStateFlags(InPort.Deactivate2DomainPropertyId     , isReadOnlyPropertyGrid, false) },
                   { InPort.DiscrepancyTimeDomainPropertyId , new PropertyDescriptorStateFlags(InPort.DiscrepancyTimeDomainPropertyId , isReadOnlyPropertyGrid, false) },
                   { FunctionBlockPort.AssignedVariableDomainPropertyId     , new PropertyDescriptorStateFlags(FunctionBlockPort.AssignedVariableDomainPropertyId     , isReadOnlyPropertyGrid,  true ) },
                   { FunctionBlockPort.PortDataTypeDomainPropertyId         , new PropertyDescriptorStateFlags(FunctionBlockPort.PortDataTypeDomainPropertyId         , isReadOnlyPropertyGrid,  true ) },
                   { InPort.MaxDeviationDomainPropertyId     , new PropertyDescriptorStateFlags(InPort.MaxDeviationDomainPropertyId     , isReadOnlyPropertyGrid,  isMaxDeviationSupported ) },
                   { InPort.ResetTimeDomainPropertyId     , new PropertyDescriptorStateFlags(InPort.ResetTimeDomainPropertyId     , isReadOnlyPropertyGrid,  HasResetTime ) },
                   { FunctionBlockPort.NotesDomainPropertyId                , new PropertyDescriptorStateFlags(FunctionBlockPort.NotesDomainPropertyId                , isReadOnlyPropertyGrid,  true ) },
                  };
    }

    /// <summary>
    /// All three return null rather than an empty sequence, so callers must handle null.
    /// </summary>
    public override IEnumerable<string> GetExclusiveChannelInterfaceValues() { return null; }
    public override IEnumerable<string> GetExclusiveDeactivate1Values()      { return null; }
    public override IEnumerable<string> GetExclusiveDeactivate2Values()      { return null; }
  }
}
