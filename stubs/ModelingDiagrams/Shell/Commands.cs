// Stand-in for the DSL Tools modeling framework (not served by any registry): the command sets of
// modeling designers (their menu commands are made and handed to the menu command service; the
// selection they act on comes from the selection monitor) and the clipboard commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>A menu command whose status is asked for each time the menu shows (before its status is queried).</summary>
	public class DynamicStatusMenuCommand : Microsoft.VisualStudio.Shell.OleMenuCommand
	{
		public DynamicStatusMenuCommand(EventHandler statusHandler, EventHandler invokeHandler, CommandID id)
			: base(invokeHandler, null, statusHandler, id)
		{
		}
	}

	/// <summary>A command of a task (error list) item's context menu.</summary>
	/// <summary>A command offered on an error list entry: its text, its rank among the entry's commands, and what it does.</summary>
	public abstract class TaskMenuCommand
	{
		protected TaskMenuCommand(int priority)
		{
			this.Priority = priority;
		}

		public int Priority { get; private set; }
		public abstract string MenuText { get; }
		public abstract void DoCommand();
	}

	public static class CommonModelingCommands
	{
		private static readonly Guid CommandSetGuid = new Guid("d7ef2e6f-3b0f-4a52-9b8a-5a3f1b0f7c11");
		public static readonly CommandID ValidateModel = new CommandID(CommandSetGuid, 0x0101);
		public static readonly CommandID Validate = new CommandID(CommandSetGuid, 0x0102);
	}

	/// <summary>Commands of a modeling designer; they act on the current document and selection.</summary>
	public abstract class CommandSet
	{
		private IMonitorSelectionService monitorSelection;

		protected CommandSet(IServiceProvider serviceProvider)
		{
			this.ServiceProvider = serviceProvider;
		}

		public IServiceProvider ServiceProvider { get; private set; }

		/// <summary>Makes the commands and adds them to the menu command service.</summary>
		public virtual void Initialize()
		{
			IMenuCommandService service = this.ServiceProvider == null ? null : this.ServiceProvider.GetService(typeof(IMenuCommandService)) as IMenuCommandService;
			if (service == null)
			{
				return;
			}
			foreach (MenuCommand command in this.GetMenuCommands())
			{
				service.AddCommand(command);
			}
		}

		protected virtual IList<MenuCommand> GetMenuCommands()
		{
			return new List<MenuCommand>();
		}

		protected IMonitorSelectionService MonitorSelection
		{
			get
			{
				if (this.monitorSelection == null && this.ServiceProvider != null)
				{
					this.monitorSelection = this.ServiceProvider.GetService(typeof(IMonitorSelectionService)) as IMonitorSelectionService;
				}
				return this.monitorSelection;
			}
		}

		protected ModelingDocData CurrentDocData
		{
			get { return this.MonitorSelection == null ? null : this.MonitorSelection.CurrentDocument as ModelingDocData; }
		}

		protected ModelingDocView CurrentModelingDocView
		{
			get { return this.MonitorSelection == null ? null : this.MonitorSelection.CurrentDocumentView as ModelingDocView; }
		}

		protected DiagramDocView CurrentDocView
		{
			get { return this.CurrentModelingDocView as DiagramDocView; }
		}

		/// <summary>The selected objects of the current window.</summary>
		protected ICollection CurrentSelection
		{
			get { return this.MonitorSelection == null || this.MonitorSelection.CurrentSelection == null ? new object[0] : this.MonitorSelection.CurrentSelection; }
		}

		/// <summary>The selected objects of the current document view.</summary>
		protected ICollection CurrentDocumentSelection
		{
			get { return this.CurrentModelingDocView == null ? new object[0] : this.CurrentModelingDocView.SelectedElements; }
		}

		protected bool IsSingleSelection()
		{
			return this.CurrentSelection.Count == 1;
		}

		protected bool IsSingleDocumentSelection()
		{
			return this.CurrentDocumentSelection.Count == 1;
		}

		/// <summary>The one selected object; null unless exactly one is selected.</summary>
		protected object SingleSelection
		{
			get { return this.IsSingleSelection() ? this.CurrentSelection.Cast<object>().First() : null; }
		}

		protected virtual void ProcessOnStatusDeleteCommand(MenuCommand command)
		{
			command.Visible = true;
			command.Enabled = this.CurrentSelection.OfType<object>().Any(o => o is ModelElement && !(o is Diagram));
		}
	}

	/// <summary>Cut, copy and paste of model elements through the clipboard and the diagram's element operations; a paste goes into the selected element.</summary>
	public abstract class ClipboardCommandSet : CommandSet
	{
		protected ClipboardCommandSet(IServiceProvider serviceProvider) : base(serviceProvider)
		{
		}

		/// <summary>The model elements behind the current selection (the subjects of selected shapes).</summary>
		protected ICollection SelectedElements
		{
			get
			{
				List<ModelElement> elements = new List<ModelElement>();
				foreach (object selected in this.CurrentSelection)
				{
					PresentationElement presentation = selected as PresentationElement;
					ModelElement element = presentation != null ? presentation.ModelElement : selected as ModelElement;
					if (element != null && !elements.Contains(element))
					{
						elements.Add(element);
					}
				}
				return elements;
			}
		}

		private Diagram CurrentDiagram
		{
			get { return this.CurrentDocView == null ? null : this.CurrentDocView.CurrentDiagram; }
		}

		/// <summary>Where a paste goes: the element behind the one selected item, else the current diagram's element.</summary>
		protected ModelElement TargetElement
		{
			get
			{
				ICollection selected = this.SelectedElements;
				if (selected.Count == 1)
				{
					return selected.Cast<ModelElement>().First();
				}
				return this.CurrentDiagram == null ? null : this.CurrentDiagram.ModelElement;
			}
		}

		protected virtual void ProcessOnStatusCopyCommand(MenuCommand command)
		{
			command.Visible = true;
			command.Enabled = this.SelectedElements.Count > 0;
		}

		protected virtual void ProcessOnStatusCutCommand(MenuCommand command)
		{
			this.ProcessOnStatusCopyCommand(command);
		}

		protected virtual void ProcessOnStatusPasteCommand(MenuCommand command)
		{
			Diagram diagram = this.CurrentDiagram;
			command.Visible = true;
			command.Enabled = diagram != null && this.TargetElement != null && diagram.ElementOperations.CanMerge(this.TargetElement, Clipboard.GetDataObject());
		}

		protected virtual void ProcessOnMenuCopyCommand()
		{
			Diagram diagram = this.CurrentDiagram;
			if (diagram == null)
			{
				return;
			}
			DataObject data = new DataObject();
			diagram.ElementOperations.Copy(data, this.SelectedElements.Cast<ModelElement>().ToList(), ClosureType.CopyClosure);
			Clipboard.SetDataObject(data);
		}

		protected virtual void ProcessOnMenuCutCommand()
		{
			Diagram diagram = this.CurrentDiagram;
			if (diagram == null)
			{
				return;
			}
			List<ModelElement> elements = this.SelectedElements.Cast<ModelElement>().ToList();
			this.ProcessOnMenuCopyCommand();
			using (Transaction transaction = diagram.Store.TransactionManager.BeginTransaction("Cut"))
			{
				foreach (ModelElement element in elements.Where(e => !e.IsDeleted))
				{
					element.Delete();
				}
				transaction.Commit();
			}
		}

		protected virtual void ProcessOnMenuPasteCommand()
		{
			Diagram diagram = this.CurrentDiagram;
			if (diagram == null || this.TargetElement == null)
			{
				return;
			}
			using (Transaction transaction = diagram.Store.TransactionManager.BeginTransaction("Paste"))
			{
				diagram.ElementOperations.Merge(this.TargetElement, Clipboard.GetDataObject());
				transaction.Commit();
			}
		}
	}
}
