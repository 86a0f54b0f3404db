// Stand-in for the DSL Tools modeling framework (not served by any registry): the package base of
// modeling designers. It keeps the tool windows the designer registers and the element locator,
// and puts the designer's toolbox items into the shell's toolbox when the toolbox asks for them.
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	public abstract class ModelingPackage : Microsoft.VisualStudio.Shell.Package
	{
		private readonly Dictionary<Type, ToolWindow> toolWindows = new Dictionary<Type, ToolWindow>();
		private readonly List<Type> toolWindowTypes = new List<Type>();
		private ModelElementLocator locator;

		/// <summary>Offers the selection monitor of the package's editors as a service.</summary>
		protected override void Initialize()
		{
			base.Initialize();
			((System.ComponentModel.Design.IServiceContainer)this).AddService(typeof(IMonitorSelectionService), new MonitorSelectionService(this), true);
			// The toolbox resets the package's items (IVsPackage.ResetDefaults) when it is initialized or upgraded.
			this.ToolboxInitialized += (sender, e) => this.SetupDynamicToolbox();
			this.ToolboxUpgraded += (sender, e) => this.SetupDynamicToolbox();
		}

		/// <summary>Registers a tool window type; it is made on its first request.</summary>
		protected void AddToolWindow(Type toolWindowType)
		{
			if (!this.toolWindowTypes.Contains(toolWindowType))
			{
				this.toolWindowTypes.Add(toolWindowType);
			}
		}

		/// <summary>The tool window of the given type; made (with this package as service provider) when <paramref name="create"/> is set.</summary>
		public ToolWindow GetToolWindow(Type toolWindowType, bool create)
		{
			ToolWindow window;
			if (!this.toolWindows.TryGetValue(toolWindowType, out window) && create)
			{
				window = (ToolWindow)Activator.CreateInstance(toolWindowType, new object[] { this });
				this.toolWindows.Add(toolWindowType, window);
			}
			return window;
		}

		/// <summary>The designer's toolbox items.</summary>
		protected abstract IList<ModelingToolboxItem> CreateToolboxItems();

		/// <summary>Puts the designer's toolbox items into the toolbox service, each under its tab, replacing the items of the same ids.</summary>
		protected virtual void SetupDynamicToolbox()
		{
			IToolboxService toolbox = this.GetService(typeof(IToolboxService)) as IToolboxService;
			if (toolbox == null)
			{
				return;
			}
			List<ModelingToolboxItem> items = this.CreateToolboxItems().Where(i => i != null).ToList();
			foreach (ModelingToolboxItem old in toolbox.GetToolboxItems().OfType<ModelingToolboxItem>().Where(o => items.Any(i => i.Id == o.Id)).ToList())
			{
				toolbox.RemoveToolboxItem(old);
			}
			foreach (ModelingToolboxItem item in items)
			{
				toolbox.AddToolboxItem(item, item.TabName);
			}
		}

		public ModelElementLocator Locator
		{
			get { return this.locator ?? (this.locator = this.CreateLocator()); }
		}

		protected virtual ModelElementLocator CreateLocator()
		{
			return new ModelElementLocator(this);
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					foreach (ToolWindow window in this.toolWindows.Values)
					{
						window.Dispose();
					}
					this.toolWindows.Clear();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
	}

	public static class ModelingServiceProviderExtensions
	{
		/// <summary>The package's tool window of the given type, through the package the provider serves.</summary>
		public static ToolWindow GetToolWindow(this IServiceProvider serviceProvider, Type toolWindowType, bool create)
		{
			ModelingPackage package = serviceProvider as ModelingPackage ?? serviceProvider.GetService(typeof(Microsoft.VisualStudio.Shell.Package)) as ModelingPackage;
			return package == null ? null : package.GetToolWindow(toolWindowType, create);
		}
	}

	/// <summary>Finds the view showing a diagram item and selects the item there.</summary>
	public class ModelElementLocator
	{
		public ModelElementLocator(IServiceProvider serviceProvider)
		{
			this.ServiceProvider = serviceProvider;
		}

		public IServiceProvider ServiceProvider { get; private set; }

		/// <summary>The open view showing <paramref name="diagram"/>, if any.</summary>
		public virtual DiagramDocView FindDocView(Guid logicalView, Diagram diagram)
		{
			foreach (DiagramClientView view in diagram.ClientViews)
			{
				VSDiagramView vsView = view.DiagramView as VSDiagramView;
				if (vsView != null && vsView.DocView != null)
				{
					return vsView.DocView;
				}
			}
			return null;
		}

		/// <summary>The open view showing the shape's diagram, if any (the view is found, not opened, here).</summary>
		public virtual DiagramDocView FindAndOpenDocView(Guid logicalView, ShapeElement shape)
		{
			return shape == null || shape.Diagram == null ? null : this.FindDocView(logicalView, shape.Diagram);
		}

		/// <summary>Selects the shape (or, given, the items) in the view showing its diagram.</summary>
		public bool NavigateTo(Guid logicalView, ShapeElement shape, ICollection<DiagramItem> selection = null)
		{
			if (shape == null)
			{
				return false;
			}
			if (selection != null && selection.Count > 0)
			{
				return this.NavigateTo(logicalView, selection.First(), selection.Skip(1).ToList(), true);
			}
			return this.NavigateTo(logicalView, new DiagramItem(shape), null, true);
		}

		/// <summary>Selects <paramref name="targetDiagramItem"/> in the view showing its diagram; false when no view shows it.</summary>
		public virtual bool NavigateTo(Guid logicalView, DiagramItem targetDiagramItem, ICollection<DiagramItem> extendedSelection = null, bool changeSelection = true)
		{
			if (targetDiagramItem == null || targetDiagramItem.Shape == null)
			{
				return false;
			}
			DiagramDocView docView = this.FindDocView(logicalView, targetDiagramItem.Shape.Diagram);
			if (docView == null || docView.CurrentDesigner == null)
			{
				return false;
			}
			if (changeSelection)
			{
				List<DiagramItem> items = new List<DiagramItem> { targetDiagramItem };
				if (extendedSelection != null)
				{
					items.AddRange(extendedSelection);
				}
				docView.CurrentDesigner.Selection.Set(items);
			}
			return true;
		}
	}
}
