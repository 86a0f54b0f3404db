/*
 * Closes the generic DescriptionExtendedEnumConverter over AliasDeviceAutoLinkingVerificationType
 * and adds no members, so all of its behavior is inherited.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public class AliasDeviceAutoLinkingVerificationTypeToStringConverter : DescriptionExtendedEnumConverter<AliasDeviceAutoLinkingVerificationType>
    {
    }
}
