// Stands in for Visual Studio's selection monitor (SVsShellMonitorSelection) and its document
// window frames. The selection monitor keeps the current selection (none until the host sets one),
// the UI contexts and the element values (the active window frame and document frame); it tells its
// sinks when an element value changes, and an exception a sink throws is written to the activity log
// while the other sinks are still told, as Visual Studio does. A document window frame holds what the
// editor factory made (doc view, doc data) with the document's moniker and caption; shown, it becomes
// the active window and document frame. A tool window's frame holds its view.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Host
{
    /// <summary>Visual Studio's selection monitor (SVsShellMonitorSelection, also as that service type, which a service container asks of it): the current selection, element values and UI contexts.</summary>
    public class MonitorSelection : IVsMonitorSelection, SVsShellMonitorSelection
    {
        private readonly List<Guid> contexts = new List<Guid>();
        private readonly HashSet<uint> active = new HashSet<uint>();
        private readonly List<IVsSelectionEvents> sinks = new List<IVsSelectionEvents>();
        private readonly Dictionary<uint, object> elements = new Dictionary<uint, object>();
        private readonly IVsActivityLog log;

        /// <param name="log">Where an exception thrown by a sink is written (none: it is dropped).</param>
        public MonitorSelection(IVsActivityLog log = null) { this.log = log; }

        /// <summary>The selected hierarchy (null: nothing selected) and item.</summary>
        public IVsHierarchy Hierarchy { get; set; }
        public uint ItemId { get; set; } = VSConstants.VSITEMID_ROOT;

        public int GetCurrentSelection(out IntPtr ppHier, out uint pitemid, out IVsMultiItemSelect ppMIS, out IntPtr ppSC)
        {
            ppHier = Hierarchy == null ? IntPtr.Zero : System.Runtime.InteropServices.Marshal.GetComInterfaceForObject(Hierarchy, typeof(IVsHierarchy));
            pitemid = Hierarchy == null ? VSConstants.VSITEMID_NIL : ItemId;
            ppMIS = null;
            ppSC = IntPtr.Zero;
            return VSConstants.S_OK;
        }

        public int GetCurrentElementValue(uint elementid, out object pvarValue)
        {
            elements.TryGetValue(elementid, out pvarValue);
            return VSConstants.S_OK;
        }

        /// <summary>Sets an element value (the active window or document frame) and tells the sinks of the change.</summary>
        public void SetElementValue(VSConstants.VSSELELEMID element, object value)
        {
            object old;
            elements.TryGetValue((uint)element, out old);
            if (old == value)
                return;
            elements[(uint)element] = value;
            foreach (IVsSelectionEvents sink in sinks.Where(s => s != null).ToList())
            {
                try
                {
                    sink.OnElementValueChanged((uint)element, old, value);
                }
                catch (Exception ex)
                {
                    Exception stop = ex.GetBaseException();
                    log?.LogEntry((uint)__ACTIVITYLOG_ENTRYTYPE.ALE_ERROR, sink.GetType().FullName, string.Format("{0} changed: {1} in {2}.{3}: {4}{5}{6}",
                        element, stop.GetType().FullName, stop.TargetSite?.DeclaringType?.FullName, stop.TargetSite?.Name, stop.Message, Environment.NewLine, stop.StackTrace));
                }
            }
        }

        public int GetCmdUIContextCookie(ref Guid rguidCmdUI, out uint pdwCmdUICookie)
        {
            if (!contexts.Contains(rguidCmdUI))
                contexts.Add(rguidCmdUI);
            pdwCmdUICookie = (uint)contexts.IndexOf(rguidCmdUI) + 1;
            return VSConstants.S_OK;
        }

        public int IsCmdUIContextActive(uint dwCmdUICookie, out int pfActive)
        {
            pfActive = active.Contains(dwCmdUICookie) ? 1 : 0;
            return VSConstants.S_OK;
        }

        public int SetCmdUIContext(uint dwCmdUICookie, int fActive)
        {
            if (fActive != 0)
                active.Add(dwCmdUICookie);
            else
                active.Remove(dwCmdUICookie);
            return VSConstants.S_OK;
        }

        public int AdviseSelectionEvents(IVsSelectionEvents pSink, out uint pdwCookie)
        {
            sinks.Add(pSink);
            pdwCookie = (uint)sinks.Count;
            return VSConstants.S_OK;
        }

        public int UnadviseSelectionEvents(uint dwCookie)
        {
            if (dwCookie > 0 && dwCookie <= sinks.Count)
                sinks[(int)dwCookie - 1] = null;
            return VSConstants.S_OK;
        }
    }

    /// <summary>
    /// A window's frame: a document window's holds the doc view and doc data an editor factory made,
    /// the document's moniker and caption; a tool window's holds its view only.
    /// </summary>
    public class WindowFrame : IVsWindowFrame
    {
        private readonly MonitorSelection selection;
        private readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        private bool shown;

        /// <summary>A tool window's frame: its view (VSFPROPID_DocView); shown, it is not made the active frame.</summary>
        public WindowFrame(object view)
        {
            properties[(int)__VSFPROPID.VSFPROPID_DocView] = view;
        }

        /// <summary>A document window's frame; shown, it becomes the selection monitor's active window and document frame.</summary>
        public WindowFrame(MonitorSelection selection, object docView, object docData, string moniker, string caption) : this(docView)
        {
            this.selection = selection;
            properties[(int)__VSFPROPID.VSFPROPID_DocData] = docData;
            properties[(int)__VSFPROPID.VSFPROPID_pszMkDocument] = moniker;
            properties[(int)__VSFPROPID.VSFPROPID_EditorCaption] = caption;
        }

        public int GetProperty(int propid, out object pvar)
        {
            return properties.TryGetValue(propid, out pvar) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        }

        /// <summary>Shows the window; a document window is activated: it becomes the active window frame and document frame.</summary>
        public int Show()
        {
            shown = true;
            if (selection == null)
                return VSConstants.S_OK;
            selection.SetElementValue(VSConstants.VSSELELEMID.SEID_WindowFrame, this);
            selection.SetElementValue(VSConstants.VSSELELEMID.SEID_DocumentFrame, this);
            return VSConstants.S_OK;
        }

        public int ShowNoActivate() { shown = true; return VSConstants.S_OK; }
        public int Hide() { shown = false; return VSConstants.S_OK; }
        public int IsVisible() { return shown ? VSConstants.S_OK : VSConstants.S_FALSE; }
        public int IsOnScreen(out int pfOnScreen) { pfOnScreen = shown ? 1 : 0; return VSConstants.S_OK; }

        public int CloseFrame(uint grfSaveOptions) { shown = false; return VSConstants.S_OK; }
        public int QueryViewInterface(ref Guid riid, out IntPtr ppv) { ppv = IntPtr.Zero; return VSConstants.E_NOINTERFACE; }
        public int GetFramePos(VSSETFRAMEPOS[] pdwSFP, out Guid pguidRelativeTo, out int px, out int py, out int pcx, out int pcy) { pguidRelativeTo = Guid.Empty; px = py = pcx = pcy = 0; return VSConstants.E_NOTIMPL; }
        public int SetFramePos(VSSETFRAMEPOS dwSFP, ref Guid rguidRelativeTo, int x, int y, int cx, int cy) { return VSConstants.E_NOTIMPL; }
        public int GetGuidProperty(int propid, out Guid pguid) { pguid = Guid.Empty; return VSConstants.E_NOTIMPL; }
        public int SetGuidProperty(int propid, ref Guid rguid) { return VSConstants.E_NOTIMPL; }
        public int SetProperty(int propid, object var) { properties[propid] = var; return VSConstants.S_OK; }
    }
}
