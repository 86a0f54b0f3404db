/*
 * Holds the filter options and context that a mapping dialog is opened with: which item groups may
 * be offered, usage, direction, variable and data types, and whether only one item may be chosen.
 * The constructor sets every group to None except safety IOs, which start at Local, and sets usage
 * to UnusedOnly with the direction that was passed in. The project-derived properties resolve
 * through CurrentGroup's parent when a group is set, and otherwise through a project that was
 * assigned directly.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
  public class MappingDialogSettings
  {
    /// <summary>
    /// This field is only read while CurrentGroup is null.
    /// </summary>
    private SafetyProjectNode mCurrentSafetyProjectNode;

    public GroupSettings AllowedFunctionBlockPorts { get; set; }
    public GroupSettings AllowedVariables { get; set; }
    public GroupSettings AllowedSafetyIOs { get; set; }
    public GroupSettings AllowedStandardIOs { get; set; }
    public GroupSettings AllowedGroupPorts { get; set; }
    public GroupSettings AllowedInternalSafetyIOs { get; set; }
    public GroupSettings AllowedInternalStandardIOs { get; set; }
    public UsageSettings AllowedUsages { get; set; }
    public DirectionSettings AllowedDirection { get; set; }
    public VariableTypeSettings AllowedVariableTypes { get; set; }
    public DataTypeSettings AllowedDataTypes { get; set; }

    public bool AllowedOnlyOneSelection { get; set; }

    public object CurrentObject { get; set; }
    public SafetyFolderNode CurrentGroup { get; set; }
    public object CurrentSelection { get; set; }
    /// <summary>
    /// Gets or sets the CurrentSafetyProjectNode. Either set it directly or let it be set by CurrentGroup
    /// </summary>
    public SafetyProjectNode CurrentSafetyProject
    {
      get
      {
        // A set CurrentGroup takes precedence over a directly assigned project. If the group's
        // parent is not a SafetyProjectNode, the result is null even when a project was assigned.
        return CurrentGroup != null ? (CurrentGroup.Parent as SafetyProjectNode) : mCurrentSafetyProjectNode;
      }
      set
      {
        mCurrentSafetyProjectNode = value;
      }
    }

    public AliasDeviceDirectory AliasDeviceDirectory
    {
      get
      {
        // Both derived properties return null when no project resolves, so callers must handle
        // null.
        return (CurrentSafetyProject != null) ? CurrentSafetyProject.AliasDeviceDirectory : null;
      }
    }

    public ApplicationLanguageHandler Applications
    {
      get
      {
        return (CurrentSafetyProject != null) ? CurrentSafetyProject.ApplicationLanguageHandler : null;
      }
    }

    public MappingDialogSettings(DirectionSettings direction)
    {
      AllowedFunctionBlockPorts = GroupSettings.None;
      AllowedVariables = GroupSettings.None;
      AllowedSafetyIOs = GroupSettings.Local;
      AllowedStandardIOs = GroupSettings.None;
      AllowedGroupPorts = GroupSettings.None;
      AllowedInternalSafetyIOs = GroupSettings.None;
      AllowedInternalStandardIOs = GroupSettings.None;

      AllowedDirection = direction;
      AllowedDataTypes = DataTypeSettings.NONE;
      AllowedUsages = UsageSettings.UnusedOnly;
      // Multiple selection is allowed unless the caller sets this flag.
      AllowedOnlyOneSelection = false;
      AllowedVariableTypes = VariableTypeSettings.None;
    }

  }
}
