/*
 * Implements five constraint checks. Each one looks at a pair of variable usages that links an
 * alias device I/O to either a function block port or a TwinSAFE group port. It reports
 * connections that the selected target system rejects or only tolerates. Every Verify first checks
 * its arguments and picks out the two usage kinds from whichever argument holds them. It then asks
 * the context to resolve both usages to model objects and to find the hierarchy node that contains
 * the variable's container. When resolution succeeds and the device kind, the I/O membership and,
 * for the group checks, the configured port type all match, a message is built and passed to the
 * context's ReportError or ReportWarning, and the returned VerificationResult reflects that
 * finding.
 */
using System;
using System.Globalization;

using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Reports an error when a function block port is wired through a variable to an I/O in a safety
  /// alias device's internal I/O list. An I/O from the regular I/O list does not match, and no
  /// setting turns this finding into a warning.
  /// </summary>
  internal sealed class FbPortConnectedToLogicInternalIoCheck : IVariableUsagesConstraintCheck
  {
    #region Properties

    #region IVariableUsagesConstraintCheck
    /// <summary>
    /// Returning true lets callers pass the two usages in either order. Verify looks for each usage
    /// kind in both arguments instead of relying on position.
    /// </summary>
    public bool CanBeUsedWithSwappedSourceAndTarget { get { return true; } }

    /// <summary>
    /// Also supplies the type name quoted in the exception when neither argument is a function
    /// block port usage.
    /// </summary>
    public Type VerifiesSourceVariableUsageType { get { return typeof(IFbPortUsage); } }

    /// <summary>
    /// Likewise supplies the type name quoted when neither argument is an alias device I/O usage.
    /// </summary>
    public Type VerifiesTargetVariableUsageType { get { return typeof(IAliasDeviceIoUsage); } }
    #endregion
    #endregion


    #region Verification
    #region IVariableUsagesConstraintCheck
    /// <summary>
    /// Returns Valid unless a finding is reported. Throws when an argument is null or when the pair
    /// lacks one usage of each expected kind.
    /// </summary>
    public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
    {
      // The arguments are checked before any cast, so a null reaches the caller as an
      // ArgumentNullException that names the parameter.
      if (sourceUsage == null)
        throw new ArgumentNullException("sourceUsage");

      if (targetUsage == null)
        throw new ArgumentNullException("targetUsage");

      if (context == null)
        throw new ArgumentNullException("context");


      // Tries the source first and then the target, so a swapped pair still resolves. For example,
      // with an alias device I/O usage as source and a function block port usage as target, the
      // first cast yields null and the second yields the target.
      IFbPortUsage fbPortUsage = sourceUsage as IFbPortUsage ?? targetUsage as IFbPortUsage;
      // A pair without a function block port usage is outside this check and fails with an
      // exception rather than a result.
      if (fbPortUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesSourceVariableUsageType.Name));

      IAliasDeviceIoUsage aliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage ?? targetUsage as IAliasDeviceIoUsage;
      if (aliasDeviceIoUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesTargetVariableUsageType.Name));


      // Stays Valid when resolution fails or when any condition below is unmet, so an unresolved
      // pair produces no finding.
      VerificationResult result = VerificationResult.Valid;
      IAliasDeviceIO hardwareChannelConnectedToFbPortUsage = null;
      FunctionBlockPort targetFunctionBlockPort = null;
      ISafetyHierarchyNode variableContainer = null;
      ISafetyHierarchyNode containingFolderOfVariableContainer = null;
      // Resolves the I/O usage to its hardware channel and the port usage to the function block
      // port. It also yields the variable's container and the node that holds it, and that node
      // feeds the group caption in the message. The body runs only when this call returns true.
      if (context.TryGetResolvedObjectsAndNodes<IAliasDeviceIO, FunctionBlockPort>(aliasDeviceIoUsage, fbPortUsage, out hardwareChannelConnectedToFbPortUsage, out variableContainer, out targetFunctionBlockPort, out containingFolderOfVariableContainer))
      {
        // Both objects are dereferenced when the message is built, so the check ends here without
        // a finding if either one is missing.
        if ((hardwareChannelConnectedToFbPortUsage.AliasDevice != null) &&
            (targetFunctionBlockPort != null))
        {
          // Evaluation order matters: the short-circuit && skips the later tests for devices that
          // cannot have internal I/Os, and the null test on InternalIOs runs before Contains.
          if ((hardwareChannelConnectedToFbPortUsage.AliasDevice is SafetyAliasDevice) &&
              (hardwareChannelConnectedToFbPortUsage.AliasDevice.CanHaveInternalIOs) &&
              (hardwareChannelConnectedToFbPortUsage.AliasDevice.InternalIOs != null) &&
              (hardwareChannelConnectedToFbPortUsage.AliasDevice.InternalIOs.Contains(hardwareChannelConnectedToFbPortUsage)))
          {
            // The containing node must be a file node whose parent is a folder node. That folder's
            // caption names the TwinSAFE group in the message.
            SafetyFileNode fileNode = containingFolderOfVariableContainer as SafetyFileNode;
            SafetyFolderNode folderNode = (fileNode != null) ? (fileNode.Parent as SafetyFolderNode) : null;
            // Falls back to "(unknown)" when the node is not a file node, its parent is not a
            // folder node, or the caption is null or empty, so the message can still be built.
            string parentCaption = ((folderNode != null) && (!string.IsNullOrEmpty(folderNode.Caption))) ? (folderNode.Caption) : ("(unknown)");

            // The placeholders do not follow argument order: {3} is the I/O name, {4}.{5} are the
            // device's group caption and device name, {6} is the caption found above and {7} is
            // the port's local reference path. For example, I/O "In1" of device "Dev1" in group
            // "G1" appears as "'In1' of alias device 'G1.Dev1'".
            string message = string.Format("The logic internal I/O '{3}' of alias device '{4}.{5}' is connected to function block port '{7}' in TwinSAFE group '{6}' by variable '{0}' of {1} '{2}'",
                                           context.VariableName,
                                           context.VariableContainerTypeName,
                                           context.VariableContainerName,
                                           hardwareChannelConnectedToFbPortUsage.Name,
                                           hardwareChannelConnectedToFbPortUsage.AliasDevice.GroupNode.Caption,
                                           hardwareChannelConnectedToFbPortUsage.AliasDevice.Name,
                                           parentCaption,
                                           targetFunctionBlockPort.LocalReferenceLinkPath);

            // The first format string ends without a full stop, and this call adds the reason
            // clause after a comma and then closes the sentence.
            message = string.Format("{0}, {1}.",
                                    message,
                                    "which is not supported by the selected target system");

            // Passes both usages along with the resolved channel, device and port, so the context
            // can tie the error to every object involved.
            context.ReportError(message, aliasDeviceIoUsage, hardwareChannelConnectedToFbPortUsage, hardwareChannelConnectedToFbPortUsage.AliasDevice, fbPortUsage, targetFunctionBlockPort);
            // Combines Invalid into the result with a bitwise AND. The error itself has already
            // been reported through the context.
            result &= VerificationResult.Invalid;
          }
        }
      }

      return result;
    }
    #endregion
    #endregion
  }


  /// <summary>
  /// Reports an error when an I/O of a standard alias device is wired to a group port of the type
  /// given at construction. Ports of other types are ignored.
  /// </summary>
  internal sealed class GroupPortConnectedToStandardIoCheck : IVariableUsagesConstraintCheck
  {
    #region Initialization
    /// <summary>
    /// The port type is fixed for the life of the instance, so each port type to be checked needs
    /// its own instance.
    /// </summary>
    public GroupPortConnectedToStandardIoCheck(TwinSAFEGroupAliasPortType groupPortType)
    {
      this.GroupPortType = groupPortType;
    }
    #endregion


    #region Properties

    #region Own
    /// <summary>
    /// Compared for equality with the resolved port's Type in Verify.
    /// </summary>
    public TwinSAFEGroupAliasPortType GroupPortType { get; private set; }
    #endregion


    #region IVariableUsagesConstraintCheck
    public bool CanBeUsedWithSwappedSourceAndTarget { get { return true; } }

    public Type VerifiesSourceVariableUsageType { get { return typeof(IAliasDeviceIoUsage); } }

    public Type VerifiesTargetVariableUsageType { get { return typeof(IGroupPortUsage); } }
    #endregion
    #endregion


    #region Verification
    #region IVariableUsagesConstraintCheck
    /// <summary>
    /// Returns Valid unless a standard alias device I/O is found on a port of the configured type.
    /// Throws on null arguments or on a pair without both usage kinds.
    /// </summary>
    public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
    {
      if (sourceUsage == null)
        throw new ArgumentNullException("sourceUsage");

      if (targetUsage == null)
        throw new ArgumentNullException("targetUsage");

      if (context == null)
        throw new ArgumentNullException("context");


      // As in the other checks, each usage kind is searched for in both arguments, so either order
      // is accepted.
      IAliasDeviceIoUsage aliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage ?? targetUsage as IAliasDeviceIoUsage;
      if (aliasDeviceIoUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesSourceVariableUsageType.Name));

      IGroupPortUsage groupPortUsage = sourceUsage as IGroupPortUsage ?? targetUsage as IGroupPortUsage;
      if (groupPortUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesTargetVariableUsageType.Name));


      VerificationResult result = VerificationResult.Valid;
      IAliasDeviceIO hardwareChannelConnectedToGroupPortUsage = null;
      TwinSAFEGroupAliasPort connectedGroupPort = null;
      ISafetyHierarchyNode variableContainer = null;
      ISafetyHierarchyNode containingFolderOfVariableContainer = null;
      // Resolves the I/O usage to its hardware channel and the group port usage to the group port.
      // The containing node comes back alongside and is used for the group caption.
      if (context.TryGetResolvedObjectsAndNodes<IAliasDeviceIO, TwinSAFEGroupAliasPort>(aliasDeviceIoUsage, groupPortUsage, out hardwareChannelConnectedToGroupPortUsage, out variableContainer, out connectedGroupPort, out containingFolderOfVariableContainer))
      {
        // Only ports whose Type equals the configured GroupPortType are checked. The AliasDevice
        // null test guards the dereferences below.
        if ((connectedGroupPort.Type == this.GroupPortType) &&
            (hardwareChannelConnectedToGroupPortUsage.AliasDevice != null))
        {
          // The I/O must be one of the device's regular IOs; InternalIOs is not consulted here.
          if ((hardwareChannelConnectedToGroupPortUsage.AliasDevice is StandardAliasDevice) &&
              (hardwareChannelConnectedToGroupPortUsage.AliasDevice.IOs.Contains(hardwareChannelConnectedToGroupPortUsage)))
          {
            SafetyFileNode fileNode = containingFolderOfVariableContainer as SafetyFileNode;
            SafetyFolderNode folderNode = (fileNode != null) ? (fileNode.Parent as SafetyFolderNode) : null;
            string parentCaption = ((folderNode != null) && (!string.IsNullOrEmpty(folderNode.Caption))) ? (folderNode.Caption) : ("(unknown)");

            // Turns the port type into display text for the current UI culture, so the message
            // names the port by its type.
            string connectedGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(connectedGroupPort.Type, CultureInfo.CurrentUICulture);

            // Here {3}.{4} are the device's group caption and name, {5} is the caption found above
            // and {6} is the port type text; the I/O name is not included. The string carries its
            // own full stop because no reason clause is appended.
            string message = string.Format("A Standard Alias Device (in this case '{3}.{4}') is connected to group port '{6}' of TwinSAFE group '{5}' by variable '{0}' of {1} '{2}'.",
                                           context.VariableName,
                                           context.VariableContainerTypeName,
                                           context.VariableContainerName,
                                           hardwareChannelConnectedToGroupPortUsage.AliasDevice.GroupNode.Caption,
                                           hardwareChannelConnectedToGroupPortUsage.AliasDevice.Name,
                                           parentCaption,
                                           connectedGroupPortType);

            context.ReportError(message, aliasDeviceIoUsage, hardwareChannelConnectedToGroupPortUsage, hardwareChannelConnectedToGroupPortUsage.AliasDevice, groupPortUsage, connectedGroupPort);
            // Sets the result to Invalid; nothing else changes it before the return.
            result = VerificationResult.Invalid;
          }
        }
      }

      return result;
    }
    #endregion
    #endregion
  }


  /// <summary>
  /// Handles a safety alias device I/O wired to a group port of the configured type when the device
  /// belongs to a different TwinSAFE group than the variable's folder. The constructor flag decides
  /// whether the finding is an error or a warning.
  /// </summary>
  internal sealed class GroupPortConnectedToOtherGroupsExternalSafeIoCheck : IVariableUsagesConstraintCheck
  {
    #region Initialization
    /// <summary>
    /// allowedToConnectToTwinSafePlc true turns the finding into a warning. False turns it into an
    /// error that marks the result as not valid.
    /// </summary>
    public GroupPortConnectedToOtherGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType groupPortType, bool allowedToConnectToTwinSafePlc)
    {
      this.GroupPortType = groupPortType;
      this.IsAllowed = allowedToConnectToTwinSafePlc;
    }
    #endregion


    #region Properties

    #region Own
    /// <summary>
    /// Only ports of exactly this type are examined.
    /// </summary>
    public TwinSAFEGroupAliasPortType GroupPortType { get; private set; }

    /// <summary>
    /// Read in Verify to choose between ReportError and ReportWarning.
    /// </summary>
    public bool IsAllowed { get; private set; }
    #endregion


    #region IVariableUsagesConstraintCheck
    public bool CanBeUsedWithSwappedSourceAndTarget { get { return true; } }

    public Type VerifiesSourceVariableUsageType { get { return typeof(IAliasDeviceIoUsage); } }

    public Type VerifiesTargetVariableUsageType { get { return typeof(IGroupPortUsage); } }
    #endregion
    #endregion


    #region Verification
    #region IVariableUsagesConstraintCheck
    public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
    {
      if (sourceUsage == null)
        throw new ArgumentNullException("sourceUsage");

      if (targetUsage == null)
        throw new ArgumentNullException("targetUsage");

      if (context == null)
        throw new ArgumentNullException("context");


      // Each usage kind is taken from whichever argument carries it, which matches the
      // swapped-order support declared above.
      IAliasDeviceIoUsage aliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage ?? targetUsage as IAliasDeviceIoUsage;
      if (aliasDeviceIoUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesSourceVariableUsageType.Name));

      IGroupPortUsage groupPortUsage = sourceUsage as IGroupPortUsage ?? targetUsage as IGroupPortUsage;
      if (groupPortUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesTargetVariableUsageType.Name));


      VerificationResult result = VerificationResult.Valid;
      IAliasDeviceIO hardwareChannelConnectedToGroupPortUsage = null;
      TwinSAFEGroupAliasPort connectedGroupPort = null;
      ISafetyHierarchyNode variableContainer = null;
      ISafetyHierarchyNode containingFolderOfVariableContainer = null;
      // Same resolution as in the other group port checks; the containing node is what the group
      // comparison relies on.
      if (context.TryGetResolvedObjectsAndNodes<IAliasDeviceIO, TwinSAFEGroupAliasPort>(aliasDeviceIoUsage, groupPortUsage, out hardwareChannelConnectedToGroupPortUsage, out variableContainer, out connectedGroupPort, out containingFolderOfVariableContainer))
      {
        if ((connectedGroupPort.Type == this.GroupPortType) &&
            (hardwareChannelConnectedToGroupPortUsage.AliasDevice != null))
        {
          // Besides the device kind and I/O membership, this requires a containing node, because
          // the group comparison below needs a folder node to compare against.
          if ((hardwareChannelConnectedToGroupPortUsage.AliasDevice is SafetyAliasDevice) &&
              (hardwareChannelConnectedToGroupPortUsage.AliasDevice.IOs.Contains(hardwareChannelConnectedToGroupPortUsage)) &&
              (containingFolderOfVariableContainer != null))
          {
            SafetyFileNode fileNode = containingFolderOfVariableContainer as SafetyFileNode;
            SafetyFolderNode folderNode = (fileNode != null) ? (fileNode.Parent as SafetyFolderNode) : null;
            // The finding applies only when the device's group node ID differs from the folder's
            // ID, meaning the I/O belongs to another group. When no folder node can be found,
            // nothing is reported.
            if ((folderNode != null) &&
                (hardwareChannelConnectedToGroupPortUsage.AliasDevice.GroupNode.ID != folderNode.ID))
            {
              // folderNode is already known to be non-null here, so only a null or empty caption
              // falls back to "(unknown)".
              string parentCaption = (!string.IsNullOrEmpty(folderNode.Caption)) ? (folderNode.Caption) : ("(unknown)");

              string connectedGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(connectedGroupPort.Type, CultureInfo.CurrentUICulture);

              string message = string.Format("A Safety Alias Device (in this case '{3}.{4}') is connected to group port '{6}' of TwinSAFE group '{5}' by variable '{0}' of {1} '{2}'",
                                               context.VariableName,
                                               context.VariableContainerTypeName,
                                               context.VariableContainerName,
                                               hardwareChannelConnectedToGroupPortUsage.AliasDevice.GroupNode.Caption,
                                               hardwareChannelConnectedToGroupPortUsage.AliasDevice.Name,
                                               parentCaption,
                                               connectedGroupPortType);

              // When connection is not allowed, the finding is an error and the reason clause is
              // appended. When it is allowed, the finding is only a warning.
              if (!this.IsAllowed)
              {
                message = string.Format("{0}, {1}.",
                                        message,
                                        "which is not supported by the selected target system");

                context.ReportError(message, aliasDeviceIoUsage, hardwareChannelConnectedToGroupPortUsage, hardwareChannelConnectedToGroupPortUsage.AliasDevice, groupPortUsage, connectedGroupPort);
                // Clears the bits of Valid from the result by ANDing with their complement, so the
                // returned value no longer carries Valid.
                result &= ~VerificationResult.Valid;
              }
              else
              {
                // The warning text gets no reason clause; this call only closes the sentence with
                // a full stop.
                message = string.Format("{0}.",
                                        message);

                context.ReportWarning(message, aliasDeviceIoUsage, hardwareChannelConnectedToGroupPortUsage, hardwareChannelConnectedToGroupPortUsage.AliasDevice, groupPortUsage, connectedGroupPort);
                // result still equals Valid here, and ANDing Valid with itself leaves it
                // unchanged, so a warning does not affect validity.
                result &= VerificationResult.Valid;
              }
            }
          }
        }
      }

      return result;
    }
    #endregion
    #endregion
  }


  /// <summary>
  /// Mirrors the previous check for the opposite case: it reports when the safety alias device
  /// belongs to the same group as the variable's folder, with the same choice between error and
  /// warning.
  /// </summary>
  internal sealed class GroupPortConnectedToSameGroupsExternalSafeIoCheck : IVariableUsagesConstraintCheck
  {
    #region Initialization
    /// <summary>
    /// Passing true makes the finding a warning with a Valid result. Passing false makes it an
    /// error and clears Valid.
    /// </summary>
    public GroupPortConnectedToSameGroupsExternalSafeIoCheck(TwinSAFEGroupAliasPortType groupPortType, bool allowedToConnectToTwinSafePlc)
    {
      this.GroupPortType = groupPortType;
      this.IsAllowed = allowedToConnectToTwinSafePlc;
    }
    #endregion


    #region Properties

    #region Own
    public TwinSAFEGroupAliasPortType GroupPortType { get; private set; }

    /// <summary>
    /// Selects the ReportError or ReportWarning branch in Verify.
    /// </summary>
    public bool IsAllowed { get; private set; }
    #endregion


    #region IVariableUsagesConstraintCheck
    public bool CanBeUsedWithSwappedSourceAndTarget { get { return true; } }

    public Type VerifiesSourceVariableUsageType { get { return typeof(IAliasDeviceIoUsage); } }

    public Type VerifiesTargetVariableUsageType { get { return typeof(IGroupPortUsage); } }
    #endregion
    #endregion


    #region Verification
    #region IVariableUsagesConstraintCheck
    public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
    {
      if (sourceUsage == null)
        throw new ArgumentNullException("sourceUsage");

      if (targetUsage == null)
        throw new ArgumentNullException("targetUsage");

      if (context == null)
        throw new ArgumentNullException("context");


      IAliasDeviceIoUsage aliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage ?? targetUsage as IAliasDeviceIoUsage;
      if (aliasDeviceIoUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesSourceVariableUsageType.Name));

      IGroupPortUsage groupPortUsage = sourceUsage as IGroupPortUsage ?? targetUsage as IGroupPortUsage;
      if (groupPortUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesTargetVariableUsageType.Name));


      VerificationResult result = VerificationResult.Valid;
      IAliasDeviceIO hardwareChannelConnectedToGroupPortUsage = null;
      TwinSAFEGroupAliasPort connectedGroupPort = null;
      ISafetyHierarchyNode variableContainer = null;
      ISafetyHierarchyNode containingFolderOfVariableContainer = null;
      // Resolves both usages and returns the node that contains the variable's container, which
      // supplies the folder used for the group comparison.
      if (context.TryGetResolvedObjectsAndNodes<IAliasDeviceIO, TwinSAFEGroupAliasPort>(aliasDeviceIoUsage, groupPortUsage, out hardwareChannelConnectedToGroupPortUsage, out variableContainer, out connectedGroupPort, out containingFolderOfVariableContainer))
      {
        if ((connectedGroupPort.Type == this.GroupPortType) &&
            (hardwareChannelConnectedToGroupPortUsage.AliasDevice != null))
        {
          // No separate null test on the containing node is needed: a null node casts to a null
          // file node, which leaves folderNode null and skips the finding.
          if ((hardwareChannelConnectedToGroupPortUsage.AliasDevice is SafetyAliasDevice) &&
              (hardwareChannelConnectedToGroupPortUsage.AliasDevice.IOs.Contains(hardwareChannelConnectedToGroupPortUsage)))
          {
            SafetyFileNode fileNode = containingFolderOfVariableContainer as SafetyFileNode;
            SafetyFolderNode folderNode = (fileNode != null) ? (fileNode.Parent as SafetyFolderNode) : null;
            // Equal IDs mean the device and the variable's folder refer to the same group node.
            // Differing IDs are handled by the other-groups check.
            if ((folderNode != null) &&
                (hardwareChannelConnectedToGroupPortUsage.AliasDevice.GroupNode.ID == folderNode.ID))
            {
              string parentCaption = (!string.IsNullOrEmpty(folderNode.Caption)) ? (folderNode.Caption) : ("(unknown)");

              string connectedGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(connectedGroupPort.Type, CultureInfo.CurrentUICulture);

              // The text is the same as in the other-groups check; only the ID comparison above
              // tells the two findings apart.
              string message = string.Format("A Safety Alias Device (in this case '{3}.{4}') is connected to group port '{6}' of TwinSAFE group '{5}' by variable '{0}' of {1} '{2}'",
                                               context.VariableName,
                                               context.VariableContainerTypeName,
                                               context.VariableContainerName,
                                               hardwareChannelConnectedToGroupPortUsage.AliasDevice.GroupNode.Caption,
                                               hardwareChannelConnectedToGroupPortUsage.AliasDevice.Name,
                                               parentCaption,
                                               connectedGroupPortType);

              if (!this.IsAllowed)
              {
                message = string.Format("{0}, {1}.",
                                        message,
                                        "which is not supported by the selected target system");

                context.ReportError(message, aliasDeviceIoUsage, hardwareChannelConnectedToGroupPortUsage, hardwareChannelConnectedToGroupPortUsage.AliasDevice, groupPortUsage, connectedGroupPort);
                // Clears Valid from the result, as the error branch of the other-groups check
                // does.
                result &= ~VerificationResult.Valid;
              }
              else
              {
                message = string.Format("{0}.",
                                        message);

                context.ReportWarning(message, aliasDeviceIoUsage, hardwareChannelConnectedToGroupPortUsage, hardwareChannelConnectedToGroupPortUsage.AliasDevice, groupPortUsage, connectedGroupPort);
                // Leaves the result Valid, because nothing has changed it before this point.
                result &= VerificationResult.Valid;
              }
            }
          }
        }
      }

      return result;
    }
    #endregion
    #endregion
  }


  /// <summary>
  /// Reports an error when an I/O from a safety alias device's internal I/O list is wired to a
  /// group port of the configured type. Unlike the function block port check, the port type must
  /// match first.
  /// </summary>
  internal sealed class GroupPortConnectedToLogicInternalIoCheck : IVariableUsagesConstraintCheck
  {
    #region Initialization
    public GroupPortConnectedToLogicInternalIoCheck(TwinSAFEGroupAliasPortType groupPortType)
    {
      this.GroupPortType = groupPortType;
    }
    #endregion


    #region Properties

    #region Own
    public TwinSAFEGroupAliasPortType GroupPortType { get; private set; }
    #endregion


    #region IVariableUsagesConstraintCheck
    public bool CanBeUsedWithSwappedSourceAndTarget { get { return true; } }

    public Type VerifiesSourceVariableUsageType { get { return typeof(IAliasDeviceIoUsage); } }

    public Type VerifiesTargetVariableUsageType { get { return typeof(IGroupPortUsage); } }
    #endregion
    #endregion


    #region Verification
    #region IVariableUsagesConstraintCheck
    /// <summary>
    /// Returns Valid unless a logic internal I/O is found on a port of the configured type. Throws
    /// on null arguments or on a pair without both usage kinds.
    /// </summary>
    public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
    {
      if (sourceUsage == null)
        throw new ArgumentNullException("sourceUsage");

      if (targetUsage == null)
        throw new ArgumentNullException("targetUsage");

      if (context == null)
        throw new ArgumentNullException("context");


      IAliasDeviceIoUsage aliasDeviceIoUsage = sourceUsage as IAliasDeviceIoUsage ?? targetUsage as IAliasDeviceIoUsage;
      if (aliasDeviceIoUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesSourceVariableUsageType.Name));

      IGroupPortUsage groupPortUsage = sourceUsage as IGroupPortUsage ?? targetUsage as IGroupPortUsage;
      if (groupPortUsage == null)
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", this.VerifiesTargetVariableUsageType.Name));


      VerificationResult result = VerificationResult.Valid;
      IAliasDeviceIO hardwareChannelConnectedToGroupPortUsage = null;
      TwinSAFEGroupAliasPort connectedGroupPort = null;
      ISafetyHierarchyNode variableContainer = null;
      ISafetyHierarchyNode containingFolderOfVariableContainer = null;
      // The body runs only when both usages resolve. Otherwise the method returns Valid without a
      // finding.
      if (context.TryGetResolvedObjectsAndNodes<IAliasDeviceIO, TwinSAFEGroupAliasPort>(aliasDeviceIoUsage, groupPortUsage, out hardwareChannelConnectedToGroupPortUsage, out variableContainer, out connectedGroupPort, out containingFolderOfVariableContainer))
      {
        // The port type is compared before anything else. The alias device needs no null test,
        // because the cast below yields null for a missing device.
        if (connectedGroupPort.Type == this.GroupPortType)
        {
          // The as-cast covers both a null AliasDevice and a device that is not a safety alias
          // device; either case ends the check without a finding.
          SafetyAliasDevice groupedStandardSafetyDevice = hardwareChannelConnectedToGroupPortUsage.AliasDevice as SafetyAliasDevice;
          // CanHaveInternalIOs and the null test on InternalIOs are evaluated before Contains, so
          // Contains never runs on a missing list.
          if ((groupedStandardSafetyDevice != null) &&
              (groupedStandardSafetyDevice.CanHaveInternalIOs) &&
              (groupedStandardSafetyDevice.InternalIOs != null) &&
              (groupedStandardSafetyDevice.InternalIOs.Contains(hardwareChannelConnectedToGroupPortUsage)))
          {
            SafetyFileNode fileNode = containingFolderOfVariableContainer as SafetyFileNode;
            SafetyFolderNode folderNode = (fileNode != null) ? (fileNode.Parent as SafetyFolderNode) : null;
            // Falls back to "(unknown)" when no folder node is found above the containing node or
            // when its caption is empty.
            string parentCaption = ((folderNode != null) && (!string.IsNullOrEmpty(folderNode.Caption))) ? (folderNode.Caption) : ("(unknown)");

            string connectedGroupPortType = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(connectedGroupPort.Type, CultureInfo.CurrentUICulture);

            // Same layout as the function block port message, except that {7} is the port type
            // text instead of a reference path.
            string message = string.Format("The logic internal I/O '{3}' of alias device '{4}.{5}' is connected to group port '{7}' of TwinSAFE group '{6}' by variable '{0}' of {1} '{2}'",
                                           context.VariableName,
                                           context.VariableContainerTypeName,
                                           context.VariableContainerName,
                                           hardwareChannelConnectedToGroupPortUsage.Name,
                                           hardwareChannelConnectedToGroupPortUsage.AliasDevice.GroupNode.Caption,
                                           hardwareChannelConnectedToGroupPortUsage.AliasDevice.Name,
                                           parentCaption,
                                           connectedGroupPortType);

            // Appends the reason clause after a comma and closes the sentence.
            message = string.Format("{0}, {1}.",
                                    message,
                                    "which is not supported by the selected target system");

            // Passes both usages along with the resolved channel, device and group port, so the
            // context can link the error to each of them.
            context.ReportError(message, aliasDeviceIoUsage, hardwareChannelConnectedToGroupPortUsage, hardwareChannelConnectedToGroupPortUsage.AliasDevice, groupPortUsage, connectedGroupPort);
            // Combines Invalid into the result with a bitwise AND after the error has been
            // reported.
            result &= VerificationResult.Invalid;
          }
        }
      }

      // Returns Valid when resolution failed or no condition matched.
      return result;
    }
    #endregion
    #endregion
  }
}
