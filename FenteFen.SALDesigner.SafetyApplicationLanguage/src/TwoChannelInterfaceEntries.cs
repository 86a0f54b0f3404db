/*
 * Holds the fixed display strings for the two-channel interface states: both channels off, one
 * single channel or both single channels active, and two-channel mode.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Contains constant strings for TwoChannelInterface
    /// </summary>
    class TwoChannelInterfaceEntries
    {
        public const string Deactivated = "Both Deactivated";
        public const string Activated1 = "Single-Channel 1 Activated";
        public const string Activated2 = "Single-Channel 2 Activated";
        public const string ActivatedBoth = "Single-Channel Both Activated";
        public const string TwoChannel = "Two-Channel";
    }
}
