/*
 * Wraps a Visual Studio error list provider so callers can add, find and remove error-list entries
 * for this extension. The provider is created lazily from a COM service provider given to the
 * constructor or to UpdateSite, and every public add or remove method goes through the
 * ErrorListProvider property, returning quietly when it yields null. The add methods turn a text
 * category into an error category, keep running totals, skip entries that match an existing task,
 * and then show the list. Removal collects matching tasks first, then deletes them in one batch
 * with refreshes suspended. SuppressMessages turns off every add and remove call, and Dispose
 * clears the list before releasing the provider.
 */
#region *** Using directives ***
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Windows;
using System.Media;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xaml;
using Microsoft;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using ErrorTask = Microsoft.VisualStudio.Shell.ErrorTask;
using IServiceProvider = System.IServiceProvider;
using ServiceProvider = Microsoft.VisualStudio.Shell.ServiceProvider;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using VSOLEInterop = Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
#endregion

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling {
	/// <summary>
	/// Handles Error Lists.
	/// </summary>
	public class ErrorListHandler : IDisposable, IEnumerable {
		/// <summary>
		/// When true, the add and remove methods return before touching the list; Clear, Count and
		/// enumeration ignore it.
		/// </summary>
		bool mSuppressMessages;
		ErrorListProvider _errorListProvider;
        /// <summary>
        /// _errors and _warnings count every report passed in, duplicates included, and they rise
        /// even when no provider can be created, because the increment comes before the null check;
        /// info messages are not counted.
        /// </summary>
        int _errors;
		int _warnings;
		/// <summary>
		/// _uniqueErrors and _uniqueWarnings rise only when a task is actually added to the list.
		/// </summary>
		int _uniqueErrors;
		int _uniqueWarnings;

        /// <summary>
        /// Source for the lazily created provider; it stays null after the parameterless
        /// constructor until UpdateSite sets it.
        /// </summary>
        private Microsoft.VisualStudio.OLE.Interop.IServiceProvider mServiceProvider;

        /// <summary>
        /// Gets or sets SuppressMessages. 
        /// </summary>
        public bool SuppressMessages {
			get {return mSuppressMessages;}
			set {mSuppressMessages = value;}
		}

		/// <summary>
		/// is disposed? 
		/// </summary>
        bool _isDisposed;
        public bool IsDisposed { get { return _isDisposed; } }

        /// <summary>
        /// this is where we talk to the error list.
        /// </summary>
        protected ErrorListProvider ErrorListProvider {
            get {
                // The provider is built on first access, and only while not disposed and once a
                // service provider is known; otherwise this returns null, which is why every
                // caller checks for null.
                if (null == _errorListProvider && !IsDisposed && null != mServiceProvider) {
                    _errorListProvider = new ErrorListProvider(new ServiceProvider(mServiceProvider));
                    _errorListProvider.ProviderName = "Factory Guide Errors";
                    _errorListProvider.ProviderGuid = new Guid("5A10E43F-8D1D-4026-98C0-E6B502058901");
                }
                return _errorListProvider;
            }
        }
        
		/// <summary>
		/// Initializes a new instance of the ErrorListHandler class.
		/// </summary>
		public ErrorListHandler(Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider) {
            this.mServiceProvider = serviceProvider;
		}

		/// <summary>
		/// Leaves the service provider unset, so no provider can be created and the add and remove
		/// methods do nothing until UpdateSite is called.
		/// </summary>
		public ErrorListHandler() {
		}

        /// <summary>
        /// Removes every GeneralErrorTask whose SubCat equals subCat; tasks of other types are
        /// skipped, and no match means nothing is removed.
        /// </summary>
        public void RemoveMessagesOfCode(string subCat) {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (mSuppressMessages) {
                return;
            }

            // Reading the property here forces lazy creation, which is why the loop below can use
            // the backing field directly.
            if (ErrorListProvider == null) {
                return;
            }

            // Matches are gathered into a separate list so the Tasks collection is not changed
            // while it is being enumerated.
            List<Microsoft.VisualStudio.Shell.ErrorTask> tasks = new List<Microsoft.VisualStudio.Shell.ErrorTask>();
            
            foreach (TaskListItem task in _errorListProvider.Tasks) {
                GeneralErrorTask generalErrorTask = task as GeneralErrorTask;

                if (generalErrorTask != null && generalErrorTask.SubCat == subCat)
                {
                    tasks.Add(generalErrorTask);
                }
            }

            Remove(tasks);
        }

        /// <summary>
        /// Remove messages by IVsHierarchy
        /// </summary>
        public void Remove(params IVsHierarchy[] hierarchyItems) {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (mSuppressMessages) {
                return;
            }

            if (hierarchyItems == null || !hierarchyItems.Any()) {
                return;
            }

            if (ErrorListProvider == null) {
                return;
            }

            List<Microsoft.VisualStudio.Shell.ErrorTask> tasks = new List<Microsoft.VisualStudio.Shell.ErrorTask>();
            foreach(var task in _errorListProvider.Tasks) {
                Microsoft.VisualStudio.Shell.ErrorTask errorTask = task as Microsoft.VisualStudio.Shell.ErrorTask;
                if(errorTask != null && hierarchyItems.Any(i => IsSameHierarchyItem(i, errorTask.HierarchyItem))) {
                    tasks.Add(errorTask);
                }
            }
            Remove(tasks);
        }

        /// <summary>
        /// Remove the given list of tasks from error list.
        /// </summary>
        private void Remove(IEnumerable<Microsoft.VisualStudio.Shell.ErrorTask> toRemove) {

            if (toRemove == null || !toRemove.Any()) {
                return;
            }
            try {
                ErrorListProvider.SuspendRefresh();

                foreach (Microsoft.VisualStudio.Shell.ErrorTask task in toRemove) {
                    ErrorListProvider.Tasks.Remove(task);
                }
            } finally {
                ErrorListProvider.ResumeRefresh();
            }
        }

        /// <summary>
        /// compare if two hierarchy items are the same 
        /// </summary>
        private bool IsSameHierarchyItem(IVsHierarchy a, IVsHierarchy b) {

            if (a == null || b == null) {
                return false;
            }
            // Same managed reference is the same item, so the marshalling below is skipped.
            if (a == b) {
                return true;
            }
            IntPtr unknownPointerA = IntPtr.Zero;
            IntPtr unknownPointerB = IntPtr.Zero;

            try {
                // GetIUnknownForObject adds a reference to each pointer, so both are released in
                // the finally block even when the comparison returns early.
                unknownPointerA = Marshal.GetIUnknownForObject(a);
                unknownPointerB = Marshal.GetIUnknownForObject(b);

                return unknownPointerA == unknownPointerB;
            } finally {
                if (IntPtr.Zero != unknownPointerA) {
                    Marshal.Release(unknownPointerA);
                }
                if (IntPtr.Zero != unknownPointerB) {
                    Marshal.Release(unknownPointerB);
                }
            }
        }

        /// <summary>
        /// Takes the OLE service provider from the given site; a provider that has already been
        /// created is kept, so this only has an effect before the first access to
        /// ErrorListProvider.
        /// </summary>
        public void UpdateSite(System.IServiceProvider mSite)
        {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }

            Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = mSite.GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider)) as Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
            mServiceProvider = serviceProvider;

        }

        /// <summary>
        /// Add a new error message to the Error List Provider and into the Error List itself.
        /// This error message is for the case that the selected target device for code generation is not available
        /// </summary>
        public void AddAdsTerminalNotAvailableErrorMessage() {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (mSuppressMessages) {
                return;
            }

            // The message is fixed: an empty path and line and column 0 are stored as -1 and -1,
            // so a second call finds the first task as a duplicate and adds nothing.
            string text = "Terminal is not available";
            string subCat = "terminalNotAvailable";

            string path = "";
            int line = 0;
            int column = 0;

            TaskPriority priority = TaskPriority.High;
            Microsoft.VisualStudio.Shell.TaskErrorCategory cat = Microsoft.VisualStudio.Shell.TaskErrorCategory.Error;

            // cat is fixed to Error here, so only _errors grows on this path.
            switch (cat) {

                case Microsoft.VisualStudio.Shell.TaskErrorCategory.Error:
                    _errors++;
                    break;

                case Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning:
                    _warnings++;
                    break;

                default:
                    break;
            }

            // search for duplicate
            bool dup = false;
            if (ErrorListProvider == null) {
                return;
            }
            // A task counts as a duplicate when category, document, zero-based line and column,
            // and text all match; the stored line is compared after the same minus-one shift
            // applied below.
            foreach(Microsoft.VisualStudio.Shell.ErrorTask task in ErrorListProvider.Tasks) {

                if(task.ErrorCategory == cat && 
                    task.Document == path &&
                    task.Line == line - 1 &&
                    task.Column == column - 1 &&
                    task.Text == text) {

                    dup = true;
                    break;
                }
            }

            if (!dup) {
                GeneralErrorTask gen = new GeneralErrorTask();
                gen.SubCat = subCat;
                gen.Document = path;
                gen.Line = line - 1;
                gen.Column = column - 1;
                gen.Text = text;
                gen.Priority = priority;
                gen.ErrorCategory = cat;
                gen.Category = TaskCategory.Misc;
                // NavigateTo opens the task's document in the primary view when the user activates
                // the entry.
                gen.Navigate += new EventHandler(NavigateTo);
                ErrorListProvider.Tasks.Add(gen);

                switch(cat) {
                    case Microsoft.VisualStudio.Shell.TaskErrorCategory.Error:
                        _uniqueErrors++;
                        break;

                    case Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning:
                        _uniqueWarnings++;
                        break;

                    default:
                        break;
                }            
            }

        }

        /// <summary>
        /// Add a new error message to the Error List Provider and into the Error List itself.
        /// Is dependent on SuppressMessages
        /// </summary>
        public void AddErrorTask(GeneralErrorTask inputTask) {

            if (inputTask == null) {
                throw new ArgumentNullException("inputTask");
            }

            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            if (mSuppressMessages) { 
                return; 
            }

            // search for duplicate
            bool dup = false;
            if (ErrorListProvider == null) {
                return;
            }
            // Duplicate detection is left to GeneralErrorTask.IsSameAs, checked against each
            // existing task.
            foreach (GeneralErrorTask task in ErrorListProvider.Tasks) {
                if (inputTask.IsSameAs(task)) {
                    dup = true;
                    break;
                }
            }

            if (!dup) {
                // Navigate event
                inputTask.Navigate += new EventHandler(NavigateToErrorListTaskElement);

                // Help event
                inputTask.Help += new EventHandler(InputTask_Help);

                // add task
                ErrorListProvider.Tasks.Add(inputTask);

                switch (inputTask.ErrorCategory) {
                    case Microsoft.VisualStudio.Shell.TaskErrorCategory.Error:
                        _uniqueErrors++;
                        break;

                    case Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning:
                        _uniqueWarnings++;
                        break;

                    default:
                        break;
                }

                // show the Error List
                ErrorListProvider.Show();
            }

        }

        /// <summary>
        /// Show Help File
        /// </summary>
        private void InputTask_Help(object sender, EventArgs e) {
        }

        /// <summary>
        /// Causes the document defined in the error task to be displayed
        /// </summary>
        private void NavigateToErrorListTaskElement(object sender, EventArgs e) {
            ((GeneralErrorTask) (sender)).NavigateToElement(_errorListProvider);
        }

        /// <summary>
        /// Add a new error message to the Error List Provider and into the Error List itself.
        /// Is dependent of SuppressMessages
        /// This error message has a hierarchy that is linked back to the device that causes the error. So that the user can select that item in the SolutionExplorer.
        /// </summary>
        public void AddErrorMessageWithLink(
            string text,
            string code,
            string path,
            int line,
            int column,
            string cat,
            string subcat,
            IVsHierarchy hierarchy) {

                // Same flow as AddErrorMessage, but the task also carries the hierarchy item,
                // which lets Remove(IVsHierarchy[]) find and delete it later.
                if (IsDisposed) {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (mSuppressMessages) {
                    return;
                }

                TaskPriority priority = TaskPriority.High;
                Microsoft.VisualStudio.Shell.TaskErrorCategory errorCategory;

                // Only the exact strings "error" and "info" are recognised; anything else,
                // including null or "Error", becomes a Warning.
                if (cat == "error") {
                    errorCategory = Microsoft.VisualStudio.Shell.TaskErrorCategory.Error;
                }
                else if (cat == "info") {
                    errorCategory = Microsoft.VisualStudio.Shell.TaskErrorCategory.Message;
                }
                else {
                    errorCategory = Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning;
                }

                switch (errorCategory) {
                    case Microsoft.VisualStudio.Shell.TaskErrorCategory.Error:
                        _errors++;
                        break;

                    case Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning:
                        _warnings++;
                        break;

                    default:
                        break;
                }

                bool dup = false;
                if (ErrorListProvider == null) {
                    return;
                }
                // The duplicate check ignores the hierarchy, so the same message for a different
                // item at the same position is not added again.
                foreach (GeneralErrorTask task in ErrorListProvider.Tasks) {

                    if (task.ErrorCategory == errorCategory &&
                        task.Document == path &&
                        task.Line == line - 1 &&
                        task.Column == column - 1 &&
                        task.Text == text) {

                        dup = true;
                        break;
                    }
                }

                if (!dup) {
                    GeneralErrorTask gen = new GeneralErrorTask();
                    gen.SubCat = subcat;
                    gen.Document = path;
                    gen.Line = line - 1;
                    gen.Column = column - 1;
                    gen.Text = text;
                    gen.Priority = priority;
                    gen.ErrorCategory = errorCategory;
                    gen.Category = TaskCategory.Misc;
                    // CanDelete lets the user remove the entry from the error list by hand.
                    gen.CanDelete = true;
                    // Stored so the entry is linked to its hierarchy item and can later be matched
                    // by COM identity in Remove(IVsHierarchy[]).
                    gen.HierarchyItem = hierarchy;
                    gen.Navigate += new EventHandler(NavigateTo);
                    ErrorListProvider.Tasks.Add(gen);

                    switch (errorCategory) {
                        case Microsoft.VisualStudio.Shell.TaskErrorCategory.Error:
                            _uniqueErrors++;
                            break;

                        case Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning:
                            _uniqueWarnings++;
                            break;

                        default:
                            break;
                    }

                    ErrorListProvider.Show();

                }

        }

        /// <summary>
        /// Add a new error message to the Error List Provider and into the Error List itself.
		/// Is dependent of SuppressMessages
        /// </summary>		
		public void AddErrorMessage(
            string text,
		    string code,
		    string path,
		    int line,
		    int column,
		    string cat,
            string subcat) {

            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (mSuppressMessages) { 
                return; 
            }

		    Microsoft.VisualStudio.Shell.TaskPriority priority = Microsoft.VisualStudio.Shell.TaskPriority.High;
            Microsoft.VisualStudio.Shell.TaskErrorCategory errorCategory;

            // Maps the text category to an error category, for example "info" gives Message, which
            // changes neither _errors nor _warnings.
            if (cat == "error") {
                errorCategory = Microsoft.VisualStudio.Shell.TaskErrorCategory.Error;
            }
            else if (cat == "info") {
                errorCategory = Microsoft.VisualStudio.Shell.TaskErrorCategory.Message;
            }
            else {
                errorCategory = Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning;
            }

            switch (errorCategory) {
                case Microsoft.VisualStudio.Shell.TaskErrorCategory.Error:
                    _errors++;
                    break;

                case Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning:
                    _warnings++;
                    break;
                default:
                    break;
            }

            // search for duplicate
            bool dup = false;
            if (ErrorListProvider == null) {
                return;
            }
            // A message repeated with the same category, path, position and text is counted in
            // _errors or _warnings but not added a second time.
            foreach (GeneralErrorTask task in ErrorListProvider.Tasks) {

                if (task.ErrorCategory == errorCategory &&
                    task.Document == path &&
                    task.Line == line - 1 &&
                    task.Column == column - 1 &&
                    task.Text == text) {

                    dup = true;
                    break;
                }
            }

            if (!dup) {
                GeneralErrorTask gen = new GeneralErrorTask();
                gen.SubCat = subcat;
                gen.Document = path;
                gen.Line = line - 1;
                gen.Column = column - 1;
                gen.Text = text;
                gen.Priority = priority;
                gen.ErrorCategory = errorCategory;
                gen.Category = TaskCategory.Misc;
                gen.CanDelete = true;
                // No Navigate handler is attached here, unlike the linked and terminal messages.
                ErrorListProvider.Tasks.Add(gen);

                switch (errorCategory) {
                    case Microsoft.VisualStudio.Shell.TaskErrorCategory.Error:
                        _uniqueErrors++;
                        break;

                    case Microsoft.VisualStudio.Shell.TaskErrorCategory.Warning:
                        _uniqueWarnings++;
                        break;
                    default:
                        break;
                }

                ErrorListProvider.Show();

            }

        }

        /// <summary>
        /// Clears all of the error messages we have from the error list. 
        /// </summary>
        public void Clear() {
            if (IsDisposed) {
                throw new InvalidOperationException();
            }

            if (_errorListProvider != null) {
                _errorListProvider.Tasks.Clear();
            }
        }

        /// <summary>
        /// returns the number of messages in the error list.
        /// </summary>
        public int Count {
            get {
                // Reads the backing field, so asking for the count never creates the provider; it
                // is 0 when disposed or before first use.
                if ((!IsDisposed) && (null != _errorListProvider)) {
                    return _errorListProvider.Tasks.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Causes the document defined in the error task to be displayed
        /// </summary>
        void NavigateTo(object sender, EventArgs arguments) {

            if (sender == null) {
                throw new ArgumentException("sender parm cannot be null");
            }

            GeneralErrorTask task = sender as GeneralErrorTask;

            // Navigation always uses the primary logical view of the task's document.
            Guid logView = VSConstants.LOGVIEWID_Primary;
            _errorListProvider.Navigate(task, logView);

        }

        /// <summary>
        /// Returns true of string parameter contains a Hyper link
        /// </summary>
        static bool ContainsLink(string text) {
            if (text == null) {
                throw new ArgumentNullException("text");
            }

            string pattern = @"((https?|ftp|gopher|telnet|file|notes|ms-help):((//)|(\\\\))+[\w\d:#@%/;$()~_?\+-=\\\.&]*)";
            return Regex.Match(text, pattern).Success;
        }

        /// <summary>
        /// Shows Help File of Task
        /// </summary>
        static void task_Help(object sender, EventArgs e) {
        }


		#region Helper methods

        #region IDisposable Members

        /// <summary>
        /// Performs necessary dispose operations.
        /// </summary>
        /// <param name="disposing">if we're disposing</param>
        protected virtual void Dispose(bool disposing) {
            if (!_isDisposed) {
                try {
                    if (disposing) {
                        if (_errorListProvider != null) {
                            // Clear runs while _isDisposed is still false, so its disposed check
                            // does not throw here.
                            Clear();
                            _errorListProvider.Dispose();
                            _errorListProvider = null;
                        }
                    }
                } finally {
                    _isDisposed = true;
                }
            }
        }

        ///<summary>
        ///Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        ///</summary>
        ///<filterpriority>2</filterpriority>
        public void Dispose() {
            this.Dispose(true);
            // Suppressing finalization keeps the garbage collector from calling a finalizer for an
            // object that is already disposed.
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Enumerates messages.
        /// </summary>
        public IEnumerator GetEnumerator() {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Unlike the add and remove methods, which return quietly when no provider can be
            // created, enumeration throws.
            if (ErrorListProvider == null) {
                throw new Exception(string.Format("Cannot get {0} in {1}.", typeof(ErrorListProvider).Name, GetType().Name));
            }

            return ErrorListProvider.Tasks.GetEnumerator();
        }
		#endregion
	}

}
