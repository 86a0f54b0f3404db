/*
 * Decides whether replacement values matter for an output port. It walks each object the resolver
 * reports as connected to the port and returns true at the first qualifying connection. A
 * connection qualifies if it is a function block port in another safety application or any
 * standard alias device IO. A locally linked safety alias device also qualifies, as does a
 * globally linked one whose group differs from the port's folder node. Deleted or deleting ports,
 * and ports with no such connection, give false.
 */
using System;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
  using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
  using Microsoft.VisualStudio.Modeling;



  public static class AreReplacementValuesRelevantChecker
  {
    public static bool AreReplacementValuesRelevant(OutPort port, 
                                                    ConnectedToResolver resolver)
    {
      if (port == null)
      {
        throw new ArgumentNullException(nameof(port));
      }

      if (resolver == null)
      {
        throw new ArgumentNullException(nameof(resolver));
      }

      if (port.IsDeleted ||
          port.IsDeleting)
      {
        return false;
      }

      SafetyFolderNode portSafetyFolderNode = null;

      // Find all connections (functionblock:FunctionBlockPort or aliasdevice:IAliasDeviceIO) from that port
      foreach (object connection in resolver.GetConnectedObjects(port))
      {
        // Variable in other function block
        if (connection is FunctionBlockPort otherFBPort)
        {
          // A missing application on either side counts as different, so this case also returns
          // true.
          if (otherFBPort.SafetyApplication == null ||
              port.SafetyApplication == null ||
              otherFBPort.SafetyApplication.Id != port.SafetyApplication.Id)
          {
            return true;
          }
        }
        else if (connection is IAliasDeviceIO ioElement)
        {
          // Other alias devices always have to be updated
          if (ioElement.AliasDevice is StandardAliasDevice)
          {
            return true;
          }
          // Safety alias devices only if linked locally or located in another group.
          else if (ioElement.AliasDevice is SafetyAliasDevice sAliasDevice)
          {
            switch (sAliasDevice.LinkingMode)
            {
              case LinkingModeEnum.Local:
                return true;
              case LinkingModeEnum.Global:
              default:
                if (sAliasDevice.GroupNode != null)
                {
                  // The port's folder node is looked up lazily, only when a global safety device
                  // with a group is met, and is reused for later connections. A null result is
                  // retried on the next such connection.
                  if (portSafetyFolderNode == null &&
                      port.SafetyApplication != null &&
                      resolver.SafetyProjectNode != null &&
                      resolver.SafetyProjectNode.ApplicationLanguageHandler != null &&
                      resolver.SafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage is Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl safetyDsl)
                  {
                    portSafetyFolderNode = safetyDsl.GetFolderNodeByModel(port.SafetyApplication);
                  }

                  // When no folder node is found, the device is treated like one in the same group
                  // and the loop moves on.
                  if (portSafetyFolderNode != null &&
                      portSafetyFolderNode.ID != sAliasDevice.GroupNode.ID)
                  {
                    return true;
                  }
                }
                break;
            }
          }
        }
      }

      return false;
    }
  }
}
