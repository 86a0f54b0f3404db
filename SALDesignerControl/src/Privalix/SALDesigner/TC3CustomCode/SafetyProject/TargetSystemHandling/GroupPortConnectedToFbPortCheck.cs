/*
 * Forbids connecting a TwinSAFE group port of one configured port type to a function block port
 * through a variable. Verify accepts the two usages in either order, picks out the function block
 * side and the group port side, and resolves them through the context. When the resolved group
 * port has the configured type and the function block port belongs to a function block instance,
 * an error is reported and the result is Invalid.
 */
using System;
using System.Globalization;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  sealed internal class GroupPortConnectedToFbPortCheck : IVariableUsagesConstraintCheck
  {
    /// <summary>
    /// The one group port type this instance rejects. A separate instance is needed for each type
    /// that must not be connected to a function block port.
    /// </summary>
    public TwinSAFEGroupAliasPortType GroupPortType { get; private set; }

    public GroupPortConnectedToFbPortCheck(TwinSAFEGroupAliasPortType groupPortType)
    {
      GroupPortType = groupPortType;
    }

    #region IVariableUsagesConstraintCheck Members

    /// <summary>
    /// True lets the caller offer the pair in either order, which is why Verify looks for each kind
    /// on both arguments.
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
        return typeof(IFbPortUsage);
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
      var fbPortRefUsage = (sourceUsage as IFbPortUsage ?? targetUsage as IFbPortUsage);
      // The ?? operators take whichever argument has the matching kind. If both arguments are the
      // same kind, one side stays null and the check below throws.
      var groupPortRefUsage = (sourceUsage as IGroupPortUsage ?? targetUsage as IGroupPortUsage);

      // Ensure that the source usage is a reference usage
      if (fbPortRefUsage == null)
      {
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", VerifiesSourceVariableUsageType.Name));
      }
      // Ensure that the target usage is a definition usage
      if (groupPortRefUsage == null)
      {
        throw new ArgumentException("'sourceUsage' and 'targetUsage'", string.Format("Neither 'sourceUsage' nor 'targetUsage' is of type '{0}'", VerifiesTargetVariableUsageType.Name));
      }

      var result = VerificationResult.Valid;

      FunctionBlockPort fbPort = null;
      FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort groupPort = null;
      ISafetyHierarchyNode fbPortNode = null;
      ISafetyHierarchyNode groupPortNode = null;
      // If the context cannot resolve both usages, the connection is not checked and Valid is
      // returned.
      if (context.TryGetResolvedObjectsAndNodes(
        fbPortRefUsage, groupPortRefUsage,
        out fbPort, out fbPortNode,
        out groupPort, out groupPortNode) == true)
      {
        // Check that group port type matches
        if (groupPort.Type == GroupPortType)
        {
          // Check that FB connected to port corresponds to valid FB instance
          if (fbPort.FbBase != null)
          {
            // The group name is the caption of the folder above the group port's file node, or
            // "(unknown)" when that chain or caption is missing.
            var groupPortNodeSafetyFile = groupPortNode as SafetyFileNode;
            var groupPortNodeSafetyFolder = groupPortNodeSafetyFile?.Parent as SafetyFolderNode;
            string groupPortNodeSafetyFolderCaption =
              ((groupPortNodeSafetyFolder != null) && (string.IsNullOrEmpty(groupPortNodeSafetyFolder.Caption) == false)) ?
                groupPortNodeSafetyFolder.Caption : "(unknown)";
            // The port type is turned into text in the current UI culture, and this text is the
            // name shown for the group port.
            string groupPortType = FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortTypeToStringConverter.Convert(groupPort.Type, CultureInfo.CurrentUICulture);
            // In the interpolated string, the doubled braces become single ones, leaving {0}–{4}
            // as ordinary placeholders for string.Format to fill.
            var msg = string. Format($"Group port '{{4}}' of TwinSAFE group '{{3}}' is connected to a function block port by variable '{{0}}' of {{1}} '{{2}}'.",
              context.VariableName, context.VariableContainerTypeName, context.VariableContainerName,
              groupPortNodeSafetyFolderCaption, groupPortType);
            context.ReportError(msg, fbPortRefUsage, fbPort, groupPortRefUsage, groupPort);
            // Result is set directly rather than combined, since this is the only failure this
            // check can find.
            result = VerificationResult.Invalid;
          }
        }
      }

      // Valid is returned whenever the group port has another type or the function block port has
      // no instance.
      return result;
    }

    #endregion
  }
}
