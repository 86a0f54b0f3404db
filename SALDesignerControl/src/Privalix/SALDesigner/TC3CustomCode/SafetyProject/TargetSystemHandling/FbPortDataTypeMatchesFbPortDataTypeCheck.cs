/*
 * Checks a connection in which one variable links two function block ports, and reports when their
 * data types differ in bit size or in signedness. Verify resolves both usages to their ports and
 * tree nodes through the context and runs the bit-size check first. The sign check runs only while
 * the result still carries CurrentValid, so a bit-size error is not followed by a sign report on
 * the same call. IsAllowedMismatchingSign, fixed at construction, decides whether a sign mismatch
 * is an error or only a warning.
 */
using System;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Source and target stay in fixed roles: the source port's values reach the target port, and the
  /// messages name the target port first.
  /// </summary>
  sealed internal class FbPortDataTypeMatchesFbPortDataTypeCheck : IVariableUsagesConstraintCheck
  {
    /// <summary>
    /// When true, a sign mismatch between ports of equal bit size is reported as a warning and
    /// leaves the result valid. When false, it is an error.
    /// </summary>
    public bool IsAllowedMismatchingSign { get; private set; }

    public FbPortDataTypeMatchesFbPortDataTypeCheck(bool isAllowedMismatchingSign)
    {
      IsAllowedMismatchingSign = isAllowedMismatchingSign;
    }

    #region IVariableUsagesConstraintCheck Members

    /// <summary>
    /// False means the caller must pass the two port usages in source-then-target order and must
    /// not retry them swapped.
    /// </summary>
    public bool CanBeUsedWithSwappedSourceAndTarget
    {
      get
      {
        return false;
      }
    }

    public Type VerifiesSourceVariableUsageType
    {
      get
      {
        return typeof(IFbPortUsage);
      }
    }

    public Type VerifiesTargetVariableUsageType
    {
      get
      {
        return typeof(IFbPortUsage);
      }
    }

    public VerificationResult Verify(IVariableUsage sourceUsage, IVariableUsage targetUsage, IVariableConstraintCheckerContext context)
    {
      if (sourceUsage == null)
      {
        throw new ArgumentNullException("sourceUsage");
      }
      if (targetUsage == null)
      {
        throw new ArgumentNullException("targetUsage");
      }
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }

      // Determine the variable usage of referencing location.
      var sourceFbPortUsage = (sourceUsage as IFbPortUsage);
      // Both sides are cast to the same interface, because this check only pairs one function
      // block port with another.
      var targetFbPortUsage = (targetUsage as IFbPortUsage);

      // Ensure that the source usage is a reference usage
      if (sourceFbPortUsage == null)
      {
        // A usage of the wrong kind is a caller error, so it throws instead of being skipped as
        // valid.
        throw new ArgumentException("'sourceUsage'", string.Format("'sourceUsage' is not of type '{0}'", VerifiesSourceVariableUsageType.Name));
      }
      // Ensure that the target usage is a definition usage
      if (targetFbPortUsage == null)
      {
        throw new ArgumentException("'targetUsage'", string.Format("'targetUsage' is not of type '{0}'", VerifiesTargetVariableUsageType.Name));
      }

      // The result starts as Valid, and each failing check ANDs Invalid into it, so one failure is
      // enough to make the result invalid.
      var result = VerificationResult.Valid;

      FunctionBlockPort sourceFbPort = null;
      FunctionBlockPort targetFbPort = null;
      ISafetyHierarchyNode sourceFbPortNode = null;
      ISafetyHierarchyNode targetFbPortNode = null;
      // If the context cannot resolve both usages, or either port is not attached to a function
      // block instance, no check runs and Valid is returned.
      if ((context.TryGetResolvedObjectsAndNodes(
        sourceFbPortUsage, targetFbPortUsage,
        out sourceFbPort, out sourceFbPortNode,
        out targetFbPort, out targetFbPortNode) == true)
        && (sourceFbPort.FbBase != null)
        && (targetFbPort.FbBase != null))
      {
        // Check that bit size matches
        var sourceFbPortDataType = (TwinSAFEFBPortDataType)sourceFbPort.PortDataType;
        // The port data type is cast to TwinSAFEFBPortDataType to get its bit size, and the size
        // is then cast to int so the two sides compare as plain numbers.
        var sourceFbPortBitSize = (int)sourceFbPortDataType.GetBitSize();
        var targetFbPortDataType = (TwinSAFEFBPortDataType)targetFbPort.PortDataType;
        var targetFbPortBitSize = (int)targetFbPortDataType.GetBitSize();
        // For example, a 16-bit source port wired to an 8-bit target port takes this branch and
        // reports an error, while two ports of the same size fall through to the sign check.
        if (sourceFbPortBitSize != targetFbPortBitSize)
        {
          // The group name for the message comes from the folder that holds the port's file node.
          // It falls back to "(unknown)" when the node is not a SafetyFileNode, its parent is not
          // a SafetyFolderNode, or the caption is empty.
          var sourceFbPortNodeSafetyFile = sourceFbPortNode as SafetyFileNode;
          var sourceFbPortNodeSafetyFolder = sourceFbPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string sourceFbPortNodeSafetyFolderCaption =
            ((sourceFbPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(sourceFbPortNodeSafetyFolder.Caption) == false)) ?
              sourceFbPortNodeSafetyFolder.Caption : "(unknown)";
          var targetFbPortNodeSafetyFile = targetFbPortNode as SafetyFileNode;
          var targetFbPortNodeSafetyFolder = targetFbPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string targetFbPortNodeSafetyFolderCaption =
            ((targetFbPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(targetFbPortNodeSafetyFolder.Caption) == false)) ?
              targetFbPortNodeSafetyFolder.Caption : "(unknown)";
          // Placeholders {3}–{7} describe the target port, {8}–{12} describe the source port, and
          // {0}–{2} describe the linking variable.
          var msg = string.Format("The port '{4}' of function block '{5}' of TwinSAFE group '{3}' has the {6} bit data type '{7}', but it is connected to the {11} bit '{12}' port '{9}' of function block '{10}'" +
            " in TwinSAFE group '{8}' by variable '{0}' of {1} '{2}'.",
            context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
            targetFbPortNodeSafetyFolderCaption, targetFbPort.PortName, targetFbPort.FbBase.InstanceName, targetFbPortBitSize, targetFbPortDataType,
            sourceFbPortNodeSafetyFolderCaption, sourceFbPort.PortName, sourceFbPort.FbBase.InstanceName,
            sourceFbPortBitSize, sourceFbPortDataType);
          // Passing both usages, both ports and both function blocks lets the error be attached to
          // every element involved in the connection.
          context.ReportError(msg,
            sourceFbPortUsage, sourceFbPort, sourceFbPort.FbBase,
            targetFbPortUsage, targetFbPort, targetFbPort.FbBase);
          result &= VerificationResult.Invalid;
        }

        // Check that signed/unsigned doesn't differ
        // IMPORTANT: This must occur after the bit size check, because it assumes that bitsize matches
        //            and might throw an exception otherwise
        var sourceFbPortIsSigned = sourceFbPortDataType.IsSigned();
        var targetFbPortIsSigned = targetFbPortDataType.IsSigned();
        // The sign mismatch is looked at only while result still carries CurrentValid. The
        // bit-size branch is the only earlier step that changes result.
        if ((sourceFbPortIsSigned != targetFbPortIsSigned) && (result.HasFlag(VerificationResult.CurrentValid)))
        {
          var sourceFbPortNodeSafetyFile = sourceFbPortNode as SafetyFileNode;
          var sourceFbPortNodeSafetyFolder = sourceFbPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string sourceFbPortNodeSafetyFolderCaption =
            ((sourceFbPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(sourceFbPortNodeSafetyFolder.Caption) == false)) ?
              sourceFbPortNodeSafetyFolder.Caption : "(unknown)";
          var targetFbPortNodeSafetyFile = targetFbPortNode as SafetyFileNode;
          var targetFbPortNodeSafetyFolder = targetFbPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string targetFbPortNodeSafetyFolderCaption =
            ((targetFbPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(targetFbPortNodeSafetyFolder.Caption) == false)) ?
              targetFbPortNodeSafetyFolder.Caption : "(unknown)";
          const string signedString = "signed";
          const string unsignedString = "unsigned";
          // This message has no closing period, because the branch below appends either the
          // target-system clause or a plain period.
          var msg = string.Format("The port '{4}' of function block '{5}' of TwinSAFE group '{3}' has the {6} data type '{7}', but it is connected to the {11} '{12}' port '{9}' of function block '{10}'" +
            " in TwinSAFE group '{8}' by variable '{0}' of {1} '{2}'",
            context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
            targetFbPortNodeSafetyFolderCaption, targetFbPort.PortName, targetFbPort.FbBase.InstanceName, targetFbPortIsSigned ? signedString : unsignedString, targetFbPortDataType,
            sourceFbPortNodeSafetyFolderCaption, sourceFbPort.PortName, sourceFbPort.FbBase.InstanceName, sourceFbPortIsSigned ? signedString : unsignedString, sourceFbPortDataType);
          // With mismatches disallowed, the message gains the target-system clause and is reported
          // as an error.
          if (!IsAllowedMismatchingSign)
          {
            msg = string.Format("{0}, {1}.", msg, "which is not supported by the selected target system");
            context.ReportError(msg,
            sourceFbPortUsage, sourceFbPort, sourceFbPort.FbBase,
            targetFbPortUsage, targetFbPort, targetFbPort.FbBase);
            result &= VerificationResult.Invalid;
          }
          else
          {
            msg = string.Format("{0}.", msg);
            context.ReportWarning(msg,
            sourceFbPortUsage, sourceFbPort, sourceFbPort.FbBase,
            targetFbPortUsage, targetFbPort, targetFbPort.FbBase);
            // The allowed mismatch becomes only a warning, and combining with Valid adds no
            // Invalid to the result.
            result &= VerificationResult.Valid;
          }
        }
      }

      // The result returned is Valid unless one of the branches above ANDed in Invalid.
      return result;
    }

    #endregion
  }
}
