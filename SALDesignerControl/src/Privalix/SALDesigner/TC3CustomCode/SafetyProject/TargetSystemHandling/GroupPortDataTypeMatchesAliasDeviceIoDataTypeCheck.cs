/*
 * Checks a connection in which a variable links an alias device I/O to a TwinSAFE group port,
 * comparing the group port's fixed BOOL type with the I/O's bit size and signedness. Verify
 * accepts the two usages in either order and resolves them through the context. The bit-size check
 * comes first, and the sign check runs only while the result still carries CurrentValid.
 * IsAllowedMismatchingSign decides whether a sign mismatch is an error or a warning.
 */
using System;
using System.Globalization;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  sealed internal class GroupPortDataTypeMatchesAliasDeviceIoDataTypeCheck : IVariableUsagesConstraintCheck
  {
    /// <summary>
    /// When true, a sign mismatch that passes the bit-size check is only a warning. When false, it
    /// is an error that makes the result invalid.
    /// </summary>
    public bool IsAllowedMismatchingSign { get; private set; }

    public GroupPortDataTypeMatchesAliasDeviceIoDataTypeCheck(bool isAllowedMismatchingSign)
    {
      IsAllowedMismatchingSign = isAllowedMismatchingSign;
    }

    #region IVariableUsagesConstraintCheck Members

    /// <summary>
    /// True means either argument may be the alias device I/O, so both are searched for each kind.
    /// </summary>
    public bool CanBeUsedWithSwappedSourceAndTarget
    {
      get
      {
        return true;
      }
    }

    public Type VerifiesSourceVariableUsageType
    {
      get
      {
        return typeof(IAliasDeviceIoUsage);
      }
    }

    public Type VerifiesTargetVariableUsageType
    {
      get
      {
        return typeof(IGroupPortUsage);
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
      var aliasDeviceIoRefUsage =
        (sourceUsage as IAliasDeviceIoUsage ?? targetUsage as IAliasDeviceIoUsage);

      // If both arguments are alias device I/O usages, or both are group port usages, one of these
      // stays null and an ArgumentException follows.
      var groupPortRefUsage =
        (sourceUsage as IGroupPortUsage ?? targetUsage as IGroupPortUsage);

      // Ensure that the source usage is a reference usage
      if (aliasDeviceIoRefUsage == null)
      {
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", VerifiesSourceVariableUsageType.Name));
      }
      // Ensure that the target usage is a definition usage
      if (groupPortRefUsage == null)
      {
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", VerifiesTargetVariableUsageType.Name));
      }

      var result = VerificationResult.Valid;

      IAliasDeviceIO aliasDeviceIo = null;
      FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort groupPort = null;
      ISafetyHierarchyNode aliasDeviceIoNode = null;
      ISafetyHierarchyNode groupPortNode = null;
      // The check is skipped with Valid if resolution fails or the I/O is not attached to an alias
      // device. The message and error need that device's name and group.
      if ((context.TryGetResolvedObjectsAndNodes(
        aliasDeviceIoRefUsage, groupPortRefUsage,
        out aliasDeviceIo, out aliasDeviceIoNode,
        out groupPort, out groupPortNode) == true)
        && (aliasDeviceIo.AliasDevice != null))
      {
        // Check that bit size matches
        var groupPortDataType = TwinSAFEFBPortDataType.BOOL;
        // A group port is a one-bit BOOL signal, as the group port checks against function block
        // ports and other group ports take it.
        var groupPortBitSize = (int)groupPortDataType.GetBitSize();
        // For example, an 8-bit I/O does not match the BOOL size and is reported as an error,
        // while an I/O of the same size as BOOL goes on to the sign check.
        if (groupPortBitSize != aliasDeviceIo.BitSize)
        {
          var groupPortNodeSafetyFile = groupPortNode as SafetyFileNode;
          var groupPortNodeSafetyFolder = groupPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string groupPortNodeSafetyFolderCaption =
            ((groupPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(groupPortNodeSafetyFolder.Caption) == false)) ?
              groupPortNodeSafetyFolder.Caption : "(unknown)";
          // The group port is named by its port type converted to text in the current UI culture.
          string groupPortType = FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(groupPort.Type, CultureInfo.CurrentUICulture);
          // {5}–{6} give the group port's size and type, {10}–{11} give the I/O's, and '{8}.{9}'
          // names the alias device as its group caption followed by its own name.
          var msg = string.Format(
            "The group port '{4}' of TwinSAFE group '{3}' has the {5} bit data type '{6}', but it is connected to the {10} bit '{11}' I/O '{7}'" +
            " of alias device '{8}.{9}' by variable '{0}' of {1} '{2}'.",
            context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
            groupPortNodeSafetyFolderCaption, groupPortType, groupPortBitSize, groupPortDataType, aliasDeviceIo.Name,
            aliasDeviceIo.AliasDevice.GroupNode.Caption, aliasDeviceIo.AliasDevice.Name,
            aliasDeviceIo.BitSize, aliasDeviceIo.DataType);
          // The error is attached to the I/O usage, the I/O and its alias device, and to the group
          // port usage and the group port.
          context.ReportError(msg,
            aliasDeviceIoRefUsage, aliasDeviceIo, aliasDeviceIo.AliasDevice,
            groupPortRefUsage, groupPort);
          result &= VerificationResult.Invalid;
        }

        // Check that signed/unsigned doesn't differ
        // IMPORTANT: This must occur after the bit size check, because it assumes that bitsize matches
        //            and might throw an exception otherwise
        var groupPortIsSigned = groupPortDataType.IsSigned();
        // A sign mismatch is considered only while result still carries CurrentValid. The bit-size
        // branch is the only earlier step that changes result.
        if ((groupPortIsSigned != aliasDeviceIo.IsSigned) && (result.HasFlag(VerificationResult.CurrentValid)))
        {
          var groupPortNodeSafetyFile = groupPortNode as SafetyFileNode;
          var groupPortNodeSafetyFolder = groupPortNodeSafetyFile?.Parent as SafetyFolderNode;
          string groupPortNodeSafetyFolderCaption =
            ((groupPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(groupPortNodeSafetyFolder.Caption) == false)) ?
              groupPortNodeSafetyFolder.Caption : "(unknown)";
          const string signedString = "signed";
          const string unsignedString = "unsigned";
          string groupPortType = FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(groupPort.Type, CultureInfo.CurrentUICulture);
          var msg = string.Format(
            "The group port '{4}' of TwinSAFE group '{3}' has the {5} data type '{6}', but it is connected to the {10} '{11}' I/O '{7}'" +
            " of alias device '{8}.{9}' by variable '{0}' of {1} '{2}'",
            context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
            groupPortNodeSafetyFolderCaption, groupPortType, groupPortIsSigned ? signedString : unsignedString, groupPortDataType,
            aliasDeviceIo.Name, aliasDeviceIo.AliasDevice.GroupNode.Caption, aliasDeviceIo.AliasDevice.Name,
            aliasDeviceIo.IsSigned ? signedString : unsignedString, aliasDeviceIo.DataType);
          // Without permission for mismatched signs, the message gets the target-system clause and
          // becomes an error.
          if (!IsAllowedMismatchingSign)
          {
            msg = string.Format("{0}, {1}.", msg, "which is not supported by the selected target system");
            context.ReportError(msg,
              aliasDeviceIoRefUsage, aliasDeviceIo, aliasDeviceIo.AliasDevice,
              groupPortRefUsage, groupPort);
            result &= VerificationResult.Invalid;
          }
          else
          {
            msg = string.Format("{0}.", msg);
            context.ReportWarning(msg,
              aliasDeviceIoRefUsage, aliasDeviceIo, aliasDeviceIo.AliasDevice,
              groupPortRefUsage, groupPort);
            // A permitted mismatch is only reported as a warning, and combining with Valid adds no
            // Invalid to the result.
            result &= VerificationResult.Valid;
          }
        }
      }

      // Valid comes back unless the bit-size check, or a disallowed sign mismatch, ANDed in
      // Invalid.
      return result;
    }

    #endregion
  }
}
