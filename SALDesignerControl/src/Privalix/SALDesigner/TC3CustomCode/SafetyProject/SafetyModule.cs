using System;
using System.Diagnostics;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The trace of the safety project module: messages of loading and upgrading projects go to
    /// the trace listeners of the source "SafetyModule".
    /// </summary>
    internal class SafetyModule
    {
        internal static readonly SafetyModule Trace = new SafetyModule();

        private readonly TraceSource mSource = new TraceSource("SafetyModule", SourceLevels.All);

        internal void TraceInformation(string format, params object[] args)
        {
            mSource.TraceInformation(format, args);
        }

        internal void TraceError(string format, params object[] args)
        {
            mSource.TraceEvent(TraceEventType.Error, 0, format, args);
        }

        internal void TraceError(Exception ex)
        {
            mSource.TraceEvent(TraceEventType.Error, 0, ex.ToString());
        }
    }
}
