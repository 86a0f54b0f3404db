// Stand-in for Visual Studio's UI context manager (SVsUIContextManager): keeps which UI contexts are
// active and tells the listeners advised for them when one changes; the VS Shell library's UIContext
// reads and watches the contexts through it (the editor waits for the toolbox's). Written from the callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Shell.Interop;

namespace Host
{
    public class UIContextManager : IVsUIContextManager
    {
        private readonly Dictionary<Guid, bool> states = new Dictionary<Guid, bool>();
        private readonly Dictionary<uint, KeyValuePair<IVsUIContextEvents, Guid?>> listeners = new Dictionary<uint, KeyValuePair<IVsUIContextEvents, Guid?>>();
        private uint lastCookie;

        public bool AreUIContextsAvailable { get { return true; } }

        public UIContextState GetUIContextState(in Guid uiContext)
        {
            bool active;
            return !states.TryGetValue(uiContext, out active) ? UIContextState.NeverSet : active ? UIContextState.Active : UIContextState.Inactive;
        }

        public void SetUIContextState(in Guid uiContext, bool isActive)
        {
            bool active;
            bool changed = !states.TryGetValue(uiContext, out active) || active != isActive;
            states[uiContext] = isActive;
            if (!changed)
                return;
            Guid context = uiContext;
            foreach (var listener in listeners.Values.Where(l => l.Value == null || l.Value == context).ToList())
                listener.Key.OnContextChanged(context, isActive);
        }

        public uint AdviseUIContextEvents(IVsUIContextEvents callback)
        {
            listeners[++lastCookie] = new KeyValuePair<IVsUIContextEvents, Guid?>(callback, null);
            return lastCookie;
        }

        public uint AdviseSpecificUIContextEvents(IVsUIContextEvents callback, in Guid uiContext)
        {
            listeners[++lastCookie] = new KeyValuePair<IVsUIContextEvents, Guid?>(callback, uiContext);
            return lastCookie;
        }

        public void UnadviseUIContextEvents(uint cookie) { listeners.Remove(cookie); }
    }
}
