using System;
using System.Runtime.CompilerServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Traces the entry and exit of a method of the safety project (used in a using block).
    /// </summary>
    internal sealed class MethodTraceSAF : IDisposable
    {
        private readonly string mMethod;

        public MethodTraceSAF([CallerMemberName] string method = null)
        {
            mMethod = method;
            SafetyModule.Trace.TraceInformation("Enter {0}", mMethod);
        }

        /// <summary>
        /// Traces the call with its arguments, formatted.
        /// </summary>
        public MethodTraceSAF(string format, params object[] args)
            : this(string.Format(format, args))
        {
        }

        public void Dispose()
        {
            SafetyModule.Trace.TraceInformation("Leave {0}", mMethod);
        }
    }
}
