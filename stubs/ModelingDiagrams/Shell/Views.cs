// Stand-in for the DSL Tools modeling framework (not served by any registry): the editor factory,
// document views, diagram views, tool windows and the selection monitor of modeling designers.
// The factory creates document data and views for real; the views show nothing here. The selection
// monitor follows the frames the shell activates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>Makes the document data and views of a modeling designer's files.</summary>
	public abstract class ModelingEditorFactory : IVsEditorFactory
	{
		protected ModelingEditorFactory(IServiceProvider serviceProvider)
		{
			this.ServiceProvider = serviceProvider;
		}

		public IServiceProvider ServiceProvider { get; private set; }

		public abstract ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId);

		protected abstract ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption);

		/// <summary>The physical view opened for a logical view: the designer ("Design") for the primary and designer views; empty for views the factory does not open.</summary>
		protected virtual string MapLogicalView(Guid logicalView, object viewContext)
		{
			if (logicalView == VSConstants.LOGVIEWID_Primary || logicalView == VSConstants.LOGVIEWID_Designer)
			{
				return "Design";
			}
			return string.Empty;
		}

		/// <summary>Makes (or reuses) the document data of <paramref name="fileName"/>, loads it when new, and makes and loads its view; the shell activates the view when it shows the view's window frame.</summary>
		public ModelingDocView CreateEditor(string fileName, IVsHierarchy hierarchy, uint itemId, ModelingDocData existingDocData, string physicalView, out string editorCaption)
		{
			ModelingDocData docData = existingDocData;
			if (docData == null)
			{
				docData = this.CreateDocData(fileName, hierarchy, itemId);
				docData.Hierarchy = hierarchy;
				docData.ItemId = itemId;
				docData.Load(fileName);
			}
			ModelingDocView view = this.CreateDocView(docData, physicalView, out editorCaption);
			if (view != null)
			{
				docData.DocViews.Add(view);
				view.Load();
			}
			return view;
		}

		int IVsEditorFactory.SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
		{
			return VSConstants.S_OK;
		}

		int IVsEditorFactory.Close()
		{
			return VSConstants.S_OK;
		}

		int IVsEditorFactory.MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
		{
			pbstrPhysicalView = this.MapLogicalView(rguidLogicalView, null);
			return string.IsNullOrEmpty(pbstrPhysicalView) ? VSConstants.E_NOTIMPL : VSConstants.S_OK;
		}

		int IVsEditorFactory.CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid, IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption, out Guid pguidCmdUI, out int pgrfCDW)
		{
			ModelingDocData existing = punkDocDataExisting == IntPtr.Zero ? null : Marshal.GetObjectForIUnknown(punkDocDataExisting) as ModelingDocData;
			ModelingDocView view = this.CreateEditor(pszMkDocument, pvHier, itemid, existing, pszPhysicalView, out pbstrEditorCaption);
			ppunkDocView = view == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(view);
			ppunkDocData = existing == null && view != null ? Marshal.GetIUnknownForObject(view.DocData) : IntPtr.Zero;
			pguidCmdUI = this.GetType().GUID;
			pgrfCDW = 0;
			return view == null ? VSConstants.E_FAIL : VSConstants.S_OK;
		}
	}

	/// <summary>A window showing a modeling document; it draws nothing here.</summary>
	public abstract class ModelingDocView : IDisposable
	{
		protected ModelingDocView(ModelingDocData docData, IServiceProvider serviceProvider)
		{
			this.DocData = docData;
			this.ServiceProvider = serviceProvider;
		}

		public ModelingDocData DocData { get; private set; }
		public IServiceProvider ServiceProvider { get; private set; }
		public IVsWindowFrame Frame { get; set; }
		public virtual IWin32Window Window { get { return null; } }
		public object PrimarySelection { get { return this.SelectedElements.Cast<object>().FirstOrDefault(); } }
		public virtual ICollection SelectedElements { get { return new object[0]; } }
		public IHelpService SelectionHelpService { get { return this.GetService(typeof(IHelpService)) as IHelpService; } }
		protected virtual CommandID ContextMenuId { get { return null; } }
		protected virtual string DefaultToolboxTabName { get { return string.Empty; } }
		protected virtual int DefaultToolboxTabToolboxItemsCount { get { return 0; } }

		public event EventHandler SelectionChanged;

		public object GetService(Type serviceType)
		{
			return this.ServiceProvider == null ? null : this.ServiceProvider.GetService(serviceType);
		}

		/// <summary>Brings the view's window to the front.</summary>
		public void Show()
		{
			if (this.Frame != null)
			{
				this.Frame.Show();
			}
		}

		/// <summary>Fills the view from the document data; false when the document cannot be shown.</summary>
		protected virtual bool LoadView()
		{
			return this.DocData != null;
		}

		/// <summary>Loads the view (as the shell does when it opens the window).</summary>
		public bool Load()
		{
			return this.LoadView();
		}

		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if (this.SelectionChanged != null)
			{
				this.SelectionChanged(this, e);
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && this.DocData != null)
			{
				this.DocData.DocViews.Remove(this);
			}
		}
	}

	/// <summary>A document view showing diagrams through a diagram view.</summary>
	public abstract class DiagramDocView : ModelingDocView
	{
		private VSDiagramView designer;

		protected DiagramDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}

		/// <summary>The diagram view of this window, made on first use.</summary>
		public VSDiagramView CurrentDesigner
		{
			get
			{
				if (this.designer == null)
				{
					this.designer = this.CreateDiagramView();
					this.designer.DocView = this;
				}
				return this.designer;
			}
		}

		public Diagram CurrentDiagram
		{
			get { return this.designer != null ? this.designer.Diagram : null; }
		}

		public override ICollection SelectedElements
		{
			get { return this.designer == null ? new object[0] : this.designer.Selection.RepresentedElements; }
		}

		/// <summary>Whether the diagram's context menu is open (never here: no menu is shown).</summary>
		public bool IsContextMenuShowing { get; protected set; }

		/// <summary>Where the mouse was when the context menu was opened, in diagram coordinates.</summary>
		public PointD ContextMenuMousePosition { get; protected set; }

		/// <summary>Selects the shapes of the given objects (shapes, or model elements shown on the current diagram).</summary>
		public int SelectObjects(uint count, object[] objects, uint flags)
		{
			List<DiagramItem> items = new List<DiagramItem>();
			Diagram diagram = this.CurrentDiagram;
			foreach (object item in objects.Take((int)count))
			{
				ShapeElement shape = item as ShapeElement;
				if (shape == null && item is ModelElement && diagram != null)
				{
					shape = PresentationViewsSubject.GetPresentation((ModelElement)item).OfType<ShapeElement>().FirstOrDefault(s => s.Diagram == diagram);
				}
				if (shape != null)
				{
					items.Add(new DiagramItem(shape));
				}
			}
			this.CurrentDesigner.Selection.Set(items);
			this.OnSelectionChanged(EventArgs.Empty);
			return VSConstants.S_OK;
		}

		public virtual VSDiagramView CreateDiagramView()
		{
			return new VSDiagramView();
		}
	}

	/// <summary>A document view showing one diagram.</summary>
	public abstract class SingleDiagramDocView : DiagramDocView
	{
		protected SingleDiagramDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}

		public Diagram Diagram
		{
			get { return this.CurrentDiagram; }
			set { this.CurrentDesigner.Diagram = value; }
		}

		/// <summary>The view's window: its diagram view.</summary>
		public override IWin32Window Window
		{
			get { return this.CurrentDesigner; }
		}
	}

	/// <summary>The diagram view hosted in a document window.</summary>
	public class VSDiagramView : DiagramView
	{
		public DiagramDocView DocView { get; internal set; }

		public DocData DocData
		{
			get { return this.DocView != null ? this.DocView.DocData : null; }
		}
	}

	/// <summary>A tool window of a modeling designer; it shows nothing here but follows the active document.</summary>
	public abstract class ToolWindow : IDisposable
	{
		private ModelingDocView currentView;

		protected ToolWindow(IServiceProvider serviceProvider)
		{
			this.ServiceProvider = serviceProvider;
			IMonitorSelectionService monitor = this.GetService(typeof(IMonitorSelectionService)) as IMonitorSelectionService;
			if (monitor != null)
			{
				monitor.DocumentWindowChanged += this.OnMonitorDocumentWindowChanged;
			}
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public abstract string WindowTitle { get; }
		protected virtual int BitmapResource { get { return 0; } }
		protected virtual int BitmapIndex { get { return 0; } }
		public object Content { get; set; }
		public IVsWindowFrame Frame { get; set; }
		public virtual IWin32Window Window { get { return null; } }

		public object GetService(Type serviceType)
		{
			return this.ServiceProvider == null ? null : this.ServiceProvider.GetService(serviceType);
		}

		public void Show()
		{
			if (this.Frame != null)
			{
				this.Frame.Show();
			}
		}

		private void OnMonitorDocumentWindowChanged(object sender, MonitorSelectionEventArgs e)
		{
			ModelingDocView newView = e.NewValue as ModelingDocView;
			ModelingDocView oldView = this.currentView;
			this.currentView = newView;
			this.OnDocumentWindowChanged(oldView, newView);
		}

		protected virtual void OnDocumentWindowChanged(ModelingDocView oldView, ModelingDocView newView)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			IMonitorSelectionService monitor = this.GetService(typeof(IMonitorSelectionService)) as IMonitorSelectionService;
			if (monitor != null)
			{
				monitor.DocumentWindowChanged -= this.OnMonitorDocumentWindowChanged;
			}
		}
	}

	public class MonitorSelectionEventArgs : EventArgs
	{
		public MonitorSelectionEventArgs(object oldValue, object newValue)
		{
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		public object OldValue { get; private set; }
		public object NewValue { get; private set; }
	}

	/// <summary>
	/// The current window, document and selection as the shell reports them: it listens to the shell's
	/// selection monitor (SVsShellMonitorSelection), whose active window frame and document frame give
	/// the current window and document view (the frame's doc view), and raises its events on their changes.
	/// </summary>
	public class MonitorSelectionService : IMonitorSelectionService, IVsSelectionEvents
	{
		private object currentWindow;
		private object currentDocumentView;

		public MonitorSelectionService(IServiceProvider serviceProvider)
		{
			this.ServiceProvider = serviceProvider;
			IVsMonitorSelection shell = serviceProvider == null ? null : serviceProvider.GetService(typeof(SVsShellMonitorSelection)) as IVsMonitorSelection;
			uint cookie;
			if (shell != null)
			{
				shell.AdviseSelectionEvents(this, out cookie);
			}
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public object CurrentWindow { get { return this.currentWindow; } }
		public object CurrentDocumentView { get { return this.currentDocumentView; } }

		public object CurrentDocument
		{
			get
			{
				ModelingDocView view = this.currentDocumentView as ModelingDocView;
				return view != null ? view.DocData : null;
			}
		}

		public ICollection CurrentSelection
		{
			get
			{
				ModelingDocView view = this.currentWindow as ModelingDocView;
				return view != null ? view.SelectedElements : new object[0];
			}
		}

		public event EventHandler<MonitorSelectionEventArgs> DocumentWindowChanged;
		public event EventHandler<MonitorSelectionEventArgs> WindowChanged;
		public event EventHandler<MonitorSelectionEventArgs> SelectionChanged;

		/// <summary>The view a window frame shows (its VSFPROPID_DocView).</summary>
		private static object ViewOf(object frame)
		{
			object view = null;
			IVsWindowFrame windowFrame = frame as IVsWindowFrame;
			if (windowFrame != null)
			{
				windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out view);
			}
			return view;
		}

		int IVsSelectionEvents.OnElementValueChanged(uint elementid, object varValueOld, object varValueNew)
		{
			object old;
			if (elementid == (uint)VSConstants.VSSELELEMID.SEID_WindowFrame)
			{
				old = this.currentWindow;
				this.currentWindow = ViewOf(varValueNew);
				if (old != this.currentWindow && this.WindowChanged != null)
				{
					this.WindowChanged(this, new MonitorSelectionEventArgs(old, this.currentWindow));
				}
			}
			else if (elementid == (uint)VSConstants.VSSELELEMID.SEID_DocumentFrame)
			{
				old = this.currentDocumentView;
				this.currentDocumentView = ViewOf(varValueNew);
				if (old != this.currentDocumentView && this.DocumentWindowChanged != null)
				{
					this.DocumentWindowChanged(this, new MonitorSelectionEventArgs(old, this.currentDocumentView));
				}
			}
			return VSConstants.S_OK;
		}

		int IVsSelectionEvents.OnSelectionChanged(IVsHierarchy pHierOld, uint itemidOld, IVsMultiItemSelect pMISOld, ISelectionContainer pSCOld, IVsHierarchy pHierNew, uint itemidNew, IVsMultiItemSelect pMISNew, ISelectionContainer pSCNew)
		{
			if (this.SelectionChanged != null)
			{
				this.SelectionChanged(this, new MonitorSelectionEventArgs(pSCOld, pSCNew));
			}
			return VSConstants.S_OK;
		}

		int IVsSelectionEvents.OnCmdUIContextChanged(uint dwCmdUICookie, int fActive)
		{
			return VSConstants.S_OK;
		}
	}

	/// <summary>The shell's current window, document and selection, with change events (a service the package proffers, so it has a Guid).</summary>
	[Guid("abd638b8-3a00-403f-abb1-af32a294ea8e")]
	public interface IMonitorSelectionService
	{
		object CurrentWindow { get; }
		object CurrentDocument { get; }
		object CurrentDocumentView { get; }
		ICollection CurrentSelection { get; }
		event EventHandler<MonitorSelectionEventArgs> DocumentWindowChanged;
		event EventHandler<MonitorSelectionEventArgs> WindowChanged;
		event EventHandler<MonitorSelectionEventArgs> SelectionChanged;
	}
}
