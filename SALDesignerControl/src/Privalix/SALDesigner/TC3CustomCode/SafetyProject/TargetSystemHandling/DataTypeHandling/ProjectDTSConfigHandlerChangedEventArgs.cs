/*
 * Event data describing one change to a ProjectDTSConfig. Each of its three constructors accepts
 * only certain change kinds and throws ArgumentException for any other. The constructor used
 * decides which of OldValue, NewValue, OldName and NewName are filled, and the rest stay null.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling
{
  public class ProjectDTSConfigHandlerChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Set once by a constructor, this tells a handler which of the value and name properties carry
    /// data.
    /// </summary>
    public ProjectDTSConfigHandlerChangedType ChangedType { get; private set; }

    public ProjectDTSConfig OldValue { get; private set; }

    public ProjectDTSConfig NewValue { get; private set; }

    public string OldName { get; private set; }

    public string NewName { get; private set; }

    /// <summary>
    /// Accepts only Added or Removed, and the single value goes to NewValue for Added and to
    /// OldValue for Removed. For example, Removed with config c gives OldValue = c and NewValue =
    /// null.
    /// </summary>
    public ProjectDTSConfigHandlerChangedEventArgs(ProjectDTSConfigHandlerChangedType changedType, ProjectDTSConfig value)
    {
      switch (changedType)
      {
        case ProjectDTSConfigHandlerChangedType.ProjectDTSConfigAdded:
        case ProjectDTSConfigHandlerChangedType.ProjectDTSConfigRemoved:
          ChangedType = changedType;
          // All four are cleared first, so the branch below fills exactly one of them.
          OldValue = null;
          NewValue = null;
          NewName = null;
          OldName = null;
          if (changedType == ProjectDTSConfigHandlerChangedType.ProjectDTSConfigAdded)
          {
            NewValue = value;
          }
          else if (changedType == ProjectDTSConfigHandlerChangedType.ProjectDTSConfigRemoved)
          {
            OldValue = value;
          }
          break;

        default:
          throw new ArgumentException(string.Format("Constructor can only be called with changeType='{0}' or changedType='{1}'.",
                                                     ProjectDTSConfigHandlerChangedType.ProjectDTSConfigAdded,
                                                     ProjectDTSConfigHandlerChangedType.ProjectDTSConfigRemoved));
      }
    }

    /// <summary>
    /// Accepts only Renamed. The config is reported as NewValue while OldValue stays null, and both
    /// names are stored as given without any check.
    /// </summary>
    public ProjectDTSConfigHandlerChangedEventArgs(ProjectDTSConfigHandlerChangedType changedType, ProjectDTSConfig value, string oldName, string newName)
    {
      if (changedType != ProjectDTSConfigHandlerChangedType.ProjectDTSConfigRenamed)
        throw new ArgumentException(string.Format("Constructor can only be called with changeType='{0}'.", ProjectDTSConfigHandlerChangedType.ProjectDTSConfigRenamed));

      ChangedType = changedType;
      OldValue = null;
      NewValue = value;
      OldName = oldName;
      NewName = newName;
    }

    /// <summary>
    /// Accepts only Changed or Reloaded, storing both configs and leaving both names null.
    /// </summary>
    public ProjectDTSConfigHandlerChangedEventArgs(ProjectDTSConfigHandlerChangedType changedType, ProjectDTSConfig oldValue, ProjectDTSConfig newValue)
    {
      switch (changedType)
      {
        case ProjectDTSConfigHandlerChangedType.ProjectDTSConfigChanged:
        case ProjectDTSConfigHandlerChangedType.ProjectDTSConfigReloaded:
          ChangedType = changedType;
          OldValue = oldValue;
          NewValue = newValue;
          OldName = null;
          NewName = null;
          break;

        default:
          throw new ArgumentException(string.Format("Constructor can only be called with changeType='{0}' or changeType='{1}'.",
                                                     ProjectDTSConfigHandlerChangedType.ProjectDTSConfigChanged,
                                                     ProjectDTSConfigHandlerChangedType.ProjectDTSConfigReloaded));
      }
    }
  }
}
