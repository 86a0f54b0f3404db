// Stand-in for Visual Studio's internal interop assembly (Microsoft.Internal.VisualStudio.Interop):
// the private side of the UI context manager that the VS Shell library looks for when it registers a
// UI context (a dialog page waits for one). A manager that does not have it is asked for the
// context's state directly.
using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.Internal.VisualStudio.Shell.Interop
{
    /// <summary>A UI context's state as the manager reports it under its lock.</summary>
    public struct ContextStateInfo
    {
        public UIContextState State;
    }

    /// <summary>Called with the states of the asked contexts while the manager holds its lock.</summary>
    public delegate void UnderLockCallback(ContextStateInfo[] contexts);

    /// <summary>The UI context manager's private interface.</summary>
    public interface IVsUIContextManagerPrivate
    {
        void InvokeCallbackUnderLock(Guid[] contexts, UnderLockCallback callback);
    }
}
