// Stand-in for the DSL Tools modeling framework (not served by any registry): validation in the
// shell (controller, context, error list observer and items), schema and serializer locators,
// the composition container of extensions, subordinate (diagram) files, and message boxes.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Validation;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>The validation controller of a designer in the shell.</summary>
	public class VsValidationController : ValidationController
	{
		public VsValidationController(IServiceProvider serviceProvider) : this(serviceProvider, null)
		{
		}

		public VsValidationController(IServiceProvider serviceProvider, Type modelExplorerToolWindowType)
		{
			this.ServiceProvider = serviceProvider;
			this.ModelExplorerToolWindowType = modelExplorerToolWindowType;
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public Type ModelExplorerToolWindowType { get; private set; }

		protected override ValidationContext CreateValidationContext(IEnumerable<ModelElement> subjects, ValidationCategories categories)
		{
			return new VsValidationContext(categories, subjects, this.ServiceProvider, this.ModelExplorerToolWindowType);
		}

		protected override ValidationContext CreateValidationContext(IEnumerable<ModelElement> subjects, string[] customCategories)
		{
			return new VsValidationContext(customCategories, subjects, this.ServiceProvider, this.ModelExplorerToolWindowType);
		}
	}

	/// <summary>A validation context that can offer navigation commands for its messages.</summary>
	public class VsValidationContext : ValidationContext
	{
		public VsValidationContext(ValidationCategories categories, ModelElement subject, IServiceProvider serviceProvider, Type modelExplorerToolWindowType)
			: this(categories, new[] { subject }, serviceProvider, modelExplorerToolWindowType)
		{
		}

		public VsValidationContext(ValidationCategories categories, IEnumerable<ModelElement> subjects, IServiceProvider serviceProvider, Type modelExplorerToolWindowType)
			: base(categories, subjects)
		{
			this.ServiceProvider = serviceProvider;
			this.ModelExplorerToolWindowType = modelExplorerToolWindowType;
		}

		public VsValidationContext(string[] customCategories, ModelElement subject, IServiceProvider serviceProvider, Type modelExplorerToolWindowType)
			: this(customCategories, new[] { subject }, serviceProvider, modelExplorerToolWindowType)
		{
		}

		public VsValidationContext(string[] customCategories, IEnumerable<ModelElement> subjects, IServiceProvider serviceProvider, Type modelExplorerToolWindowType)
			: base(customCategories, subjects)
		{
			this.ServiceProvider = serviceProvider;
			this.ModelExplorerToolWindowType = modelExplorerToolWindowType;
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public Type ModelExplorerToolWindowType { get; private set; }

		/// <summary>The commands offered on a message in the error list (none by default).</summary>
		protected virtual IList<TaskMenuCommand> GetNavigationCommands(ValidationMessage message)
		{
			return new List<TaskMenuCommand>();
		}
	}

	/// <summary>An entry of the error list.</summary>
	public abstract class ErrorListItem
	{
		protected ErrorListItem(string description, string fileName, int line, int column, TaskPriority priority, TaskErrorCategory category)
		{
			this.Description = description;
			this.FileName = fileName;
			this.Line = line;
			this.Column = column;
			this.Priority = priority;
			this.ErrorCategory = category;
		}

		public string Description { get; private set; }
		public string FileName { get; private set; }
		public int Line { get; private set; }
		public int Column { get; private set; }
		public TaskPriority Priority { get; private set; }
		public TaskErrorCategory ErrorCategory { get; private set; }
		public override string ToString() { return this.ErrorCategory + ": " + this.Description; }
	}

	public class SimpleErrorListItem : ErrorListItem
	{
		public SimpleErrorListItem(string description, string fileName, TaskPriority priority, TaskErrorCategory category)
			: base(description, fileName, 0, 0, priority, category)
		{
		}
	}

	/// <summary>The error list entry of a message of a load or save.</summary>
	public class SerializationErrorListItem : ErrorListItem
	{
		public SerializationErrorListItem(IServiceProvider serviceProvider, SerializationMessage message)
			: base(message.Message, message.Location, message.Line, message.Column, TaskPriority.Normal,
				message.Kind == SerializationMessageKind.Error ? TaskErrorCategory.Error : message.Kind == SerializationMessageKind.Warning ? TaskErrorCategory.Warning : TaskErrorCategory.Message)
		{
			this.SerializationMessage = message;
		}

		public SerializationMessage SerializationMessage { get; private set; }
	}

	/// <summary>The error list entry of a validation message.</summary>
	public class ValidationErrorListItem : ErrorListItem
	{
		public ValidationErrorListItem(ValidationMessage message)
			: base(message.Description, message.File, message.Line, message.Column, TaskPriority.Normal,
				message.Type == ViolationType.Error ? TaskErrorCategory.Error : message.Type == ViolationType.Warning ? TaskErrorCategory.Warning : TaskErrorCategory.Message)
		{
			this.ValidationMessage = message;
		}

		public ValidationMessage ValidationMessage { get; private set; }
	}

	/// <summary>Keeps the validation messages of a controller as error list items.</summary>
	public class ErrorListObserver : ValidationMessageObserver, IDisposable
	{
		private readonly List<ErrorListItem> items = new List<ErrorListItem>();

		public ErrorListObserver(IServiceProvider serviceProvider)
		{
			this.ServiceProvider = serviceProvider;
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public IList<ErrorListItem> Items { get { return this.items; } }

		protected override void OnValidationMessageAdded(ValidationMessage addedMessage)
		{
			// Each message is only kept in Items in this stub and never reaches the shell's Error
			// List window, unlike the DSL Tools observer, which shows validation messages there as
			// tasks.
			this.items.Add(new ValidationErrorListItem(addedMessage));
		}

		protected override void OnValidationMessagesCleared()
		{
			this.items.Clear();
		}

		public void Dispose()
		{
			this.items.Clear();
		}
	}

	/// <summary>Schemas of the shell's XML schema cache; none are known here.</summary>
	public class ModelingSchemaResolver : ISchemaResolver
	{
		public ModelingSchemaResolver(IServiceProvider serviceProvider)
		{
			this.ServiceProvider = serviceProvider;
		}

		public IServiceProvider ServiceProvider { get; private set; }

		public IList<string> ResolveSchema(string targetNamespace)
		{
			return new List<string>();
		}
	}

	/// <summary>Finds the domain models that extend a designer, among the exports of the composition container.</summary>
	public interface IExtensionLocator
	{
		IEnumerable<Type> GetExtendingDomainModels(Type extendedDomainModel);
	}

	/// <summary>Domain model types exported as extensions of a designer's domain model.</summary>
	public class StandardExtensionLocator : IExtensionLocator
	{
		public const string ExtensionContract = "Microsoft.VisualStudio.Modeling.ExtensionEnablement.DomainModelExtension";

		private readonly ExportProvider exportProvider;

		public StandardExtensionLocator(ExportProvider exportProvider)
		{
			this.exportProvider = exportProvider;
		}

		public IEnumerable<Type> GetExtendingDomainModels(Type extendedDomainModel)
		{
			return this.exportProvider.GetExportedValues<Type>(ExtensionContract)
				.Where(t => t != null && Attribute.GetCustomAttributes(t, typeof(DependsOnDomainModelAttribute)).Cast<DependsOnDomainModelAttribute>().Any(a => a.ExtendedDomainModelType == extendedDomainModel))
				.ToList();
		}
	}

	/// <summary>Finds the domain model serializing an XML namespace among the exports of the composition container.</summary>
	public class StandardSerializerLocator : ISerializerLocator
	{
		public const string SerializerContract = "Microsoft.VisualStudio.Modeling.DomainModelSerializer";

		private readonly ExportProvider exportProvider;

		public StandardSerializerLocator(ExportProvider exportProvider)
		{
			this.exportProvider = exportProvider;
		}

		public Type LocateDomainModel(string xmlNamespace)
		{
			return this.exportProvider.GetExports<Type, IDictionary<string, object>>(SerializerContract)
				.Where(e => e.Metadata != null && e.Metadata.TryGetValue("XmlNamespace", out object ns) && string.Equals(ns as string, xmlNamespace, StringComparison.Ordinal))
				.Select(e => e.Value)
				.FirstOrDefault();
		}
	}

	/// <summary>The composition container of modeling extensions (empty unless parts are added to it).</summary>
	public static class ModelingCompositionContainer
	{
		private static readonly CompositionContainer container = new CompositionContainer();

		public static ICompositionService CompositionService { get { return container; } }
		public static ExportProvider ExportProvider { get { return container; } }
	}

	/// <summary>Keeps a subordinate document (the diagram file) locked while its main document is open.</summary>
	public sealed class SubordinateDocumentLockHolder : IDisposable
	{
		private readonly IVsRunningDocumentTable table;

		internal SubordinateDocumentLockHolder(IVsRunningDocumentTable table, DocData subordinateDocData)
		{
			this.table = table;
			this.SubordinateDocData = subordinateDocData;
		}

		public DocData SubordinateDocData { get; private set; }

		public void Dispose()
		{
			if (this.table != null && this.SubordinateDocData != null)
			{
				this.table.UnlockDocument((uint)_VSRDTFLAGS.RDT_EditLock, this.SubordinateDocData.Cookie);
			}
			this.SubordinateDocData = null;
		}
	}

	public static class SubordinateFileHelper
	{
		/// <summary>The item under <paramref name="parentItemId"/> whose name ends with <paramref name="extension"/>; VSITEMID_NIL when none.</summary>
		public static uint GetChildProjectItemId(IVsHierarchy hierarchy, uint parentItemId, string extension)
		{
			object value;
			if (ErrorHandler.Failed(hierarchy.GetProperty(parentItemId, (int)__VSHPROPID.VSHPROPID_FirstChild, out value)))
			{
				return VSConstants.VSITEMID_NIL;
			}
			uint child = ToItemId(value);
			while (child != VSConstants.VSITEMID_NIL)
			{
				object name;
				if (ErrorHandler.Succeeded(hierarchy.GetProperty(child, (int)__VSHPROPID.VSHPROPID_Name, out name)) && name is string && ((string)name).EndsWith(extension, StringComparison.OrdinalIgnoreCase))
				{
					return child;
				}
				if (ErrorHandler.Failed(hierarchy.GetProperty(child, (int)__VSHPROPID.VSHPROPID_NextSibling, out value)))
				{
					break;
				}
				child = ToItemId(value);
			}
			return VSConstants.VSITEMID_NIL;
		}

		private static uint ToItemId(object value)
		{
			if (value is int)
			{
				return unchecked((uint)(int)value);
			}
			return value is uint ? (uint)value : VSConstants.VSITEMID_NIL;
		}

		/// <summary>Edit-locks the subordinate document in the running document table; without the table the holder locks nothing.</summary>
		public static SubordinateDocumentLockHolder LockSubordinateDocument(IServiceProvider serviceProvider, DocData parentDocument, string subordinateFileName, uint subordinateItemId)
		{
			IVsRunningDocumentTable table = serviceProvider == null ? null : serviceProvider.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
			if (table == null)
			{
				return new SubordinateDocumentLockHolder(null, null);
			}
			IVsHierarchy hierarchy;
			uint itemId;
			IntPtr docData;
			uint cookie;
			if (ErrorHandler.Failed(table.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_EditLock, subordinateFileName, out hierarchy, out itemId, out docData, out cookie)) || docData == IntPtr.Zero)
			{
				return null;
			}
			DocData subordinate = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(docData) as DocData;
			System.Runtime.InteropServices.Marshal.Release(docData);
			if (subordinate != null)
			{
				subordinate.Cookie = cookie;
			}
			return new SubordinateDocumentLockHolder(table, subordinate);
		}
	}

	public static class PackageUtility
	{
		/// <summary>Shows a message box through the shell's UI service; without it, through a plain message box.</summary>
		public static DialogResult ShowMessageBox(IServiceProvider serviceProvider, string message, OLEMSGBUTTON buttons, OLEMSGDEFBUTTON defaultButton, OLEMSGICON icon)
		{
			IVsUIShell shell = serviceProvider == null ? null : serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
			if (shell != null)
			{
				Guid empty = Guid.Empty;
				int result;
				shell.ShowMessageBox(0, ref empty, string.Empty, message, string.Empty, 0, buttons, defaultButton, icon, 0, out result);
				return (DialogResult)result;
			}
			MessageBoxButtons boxButtons = buttons == OLEMSGBUTTON.OLEMSGBUTTON_YESNO ? MessageBoxButtons.YesNo : buttons == OLEMSGBUTTON.OLEMSGBUTTON_OKCANCEL ? MessageBoxButtons.OKCancel : buttons == OLEMSGBUTTON.OLEMSGBUTTON_YESNOCANCEL ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.OK;
			return MessageBox.Show(message, string.Empty, boxButtons);
		}
	}
}
