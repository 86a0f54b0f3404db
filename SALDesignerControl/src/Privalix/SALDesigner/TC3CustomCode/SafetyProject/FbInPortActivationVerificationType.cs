/*
 * Chooses how strictly function block in-ports are checked: they must be both activated and
 * connected, or either one is enough.
 */
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The attached converter supplies the string form; the Description texts give the display
    /// wording.
    /// </summary>
    [TypeConverter(typeof(FbInPortActivationVerificationTypeToStringConverter))]
    public enum FbInPortActivationVerificationType : uint
    {
        [Description("Strict activated & connected (recommended)")]
        Strict = 0,
        [Description("Activated or connected allowed")]
        ActivatedOrConnectedAllowed = 1
    }
}
