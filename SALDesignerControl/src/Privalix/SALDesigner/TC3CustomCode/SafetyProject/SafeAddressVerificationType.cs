/*
 * How safe addresses are checked: unique across the project, the TwinCAT2Style rule, or multiple
 * use allowed.
 */
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The attached converter supplies the string form; the Description texts give the display
    /// wording.
    /// </summary>
    [TypeConverter(typeof(SafeAddressVerificationTypeToStringConverter))]
    public enum SafeAddressVerificationType : uint
    {
        [Description("Project wide unique (recommended)")]
        ProjectWideUnique = 0,
        [Description("Similar to TwinCAT 2")]
        TwinCAT2Style = 1,
        [Description("Allow multiple usage")]
        MultipleUsageAllowed = 2
    }
}
