/*
 * Decides which safety functions on a motion channel the user may toggle. The device model's
 * supported set is intersected with the set allowed for the channel's encoder type. Each function
 * on the channel is then forced on, left changeable, or cleared and locked. The encoder table is
 * built once in the static constructor and only read afterwards.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public static class SafeMotionSafetyFunctionUpdator
    {
        /// <summary>
        /// Multiturn allows everything Singleturn does plus SLP, and None allows only STO_SS1.
        /// </summary>
        static Dictionary<SafeEncoderType, HashSet<string>> EncoderAllowedSafetyFunctions;
        static SafeMotionSafetyFunctionUpdator()
        {
            EncoderAllowedSafetyFunctions = new Dictionary<SafeEncoderType, HashSet<string>>();
            EncoderAllowedSafetyFunctions.Add(SafeEncoderType.None, new HashSet<string>(new[]
            {
                "STO_SS1",
            }));
            EncoderAllowedSafetyFunctions.Add(SafeEncoderType.Singleturn, new HashSet<string>(new[]
            {
                "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS",
            }));
            EncoderAllowedSafetyFunctions.Add(SafeEncoderType.Multiturn, new HashSet<string>(new[]
            {
                "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS", "SLP",
            }));
        }

        public static void EnableDisableSafetyFunctions(DeviceModel model, Channel channel)
        {
            if (channel == null) { throw new ArgumentNullException("channel"); }
            if (channel.SafetyFunctions == null) { throw new ArgumentException("'channel' has not set 'SafetyFunctions'.", "channel"); }

            HashSet<string> allowedFunctionNames = null;

            // The first merge starts from null and simply copies the model's set. The second
            // intersects that copy with the encoder set. For example, model {STO_SS1, SLS, SLP}
            // with a Singleturn encoder gives {STO_SS1, SLS}.
            allowedFunctionNames = MergeAllowedSafetyFunctions(model.SupportedSafetyFunctions, allowedFunctionNames);
            allowedFunctionNames = MergeAllowedSafetyFunctions(GetEncoderAllowedSafetyFunctions(model, channel), allowedFunctionNames);

            foreach (var safetyFunction in channel.SafetyFunctions)
            {
                // STO_SS1 is selected and locked even if the intersection lacks it.
                if (safetyFunction.FunctionName == "STO_SS1")
                {
                    safetyFunction.IsSelected = true;
                    safetyFunction.IsSelectedChangeable = false;
                }
                else if (allowedFunctionNames.Contains(safetyFunction.FunctionName))
                {
                    // Allowed functions keep their current selection; only changeability is set.
                    safetyFunction.IsSelectedChangeable = true;
                }
                else
                {
                    safetyFunction.IsSelected = false;
                    safetyFunction.IsSelectedChangeable = false;
                }
            }
        }

        /// <summary>
        /// A null b means there is no earlier set, so a is copied. Either way the result is a new
        /// set, never a or b itself.
        /// </summary>
        private static HashSet<string> MergeAllowedSafetyFunctions(HashSet<string> a, HashSet<string> b)
        {
            if (a == null) { throw new ArgumentNullException("a"); }

            HashSet<string> c = null;
            if (b != null)
            {
                c = new HashSet<string>(a.Intersect(b));
            }
            else
            {
                c = new HashSet<string>(a);
            }
            return c;
        }

        private static HashSet<string> GetEncoderAllowedSafetyFunctions(DeviceModel model, Channel channel)
        {
            // A missing channel or feedback falls back to None. An encoder type absent from the
            // table makes the indexer throw KeyNotFoundException; the ?? covers only a null entry.
            var encoderType = (SafeEncoderType)(channel != null && channel.Feedback != null ? channel.Feedback.SafeEncoderType : SafeEncoderType.None);
            var result = EncoderAllowedSafetyFunctions[encoderType] ?? new HashSet<string>();
            return result;
        }
    }
}
