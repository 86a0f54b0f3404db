using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using Microsoft.VisualStudio;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Holds the project's version history entries and converts them to and from an XML fragment.
    /// </summary>
    public class ProjectVersionHistoryList
    {
        public const string XML_PROJECT_VERSION_HISTORIES = "ProjectVersionHistories";

        private XmlNamespaceManager mNamespaces;

        public List<ProjectVersionHistory> ProjectVersionHistories
        {
            get;
            set;
        }

        public ProjectVersionHistoryList()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.ProjectVersionHistories = new List<ProjectVersionHistory>();
        }

        public void Load(XmlNode node)
        {
            // Clears the list first, so loading replaces the existing entries instead of adding to
            // them.
            Initialize();
            LoadChildNodes(node);
        }

        /// <summary>
        /// The XPath starts with "//", so it matches every ProjectVersionHistory element in the
        /// owning document, not only those under the given node. mNamespaces must already be set by
        /// SetProjectVersionHistoriesXML for the "ns" prefix to resolve.
        /// </summary>
        private void LoadChildNodes(XmlNode node)
        {
            // Load items:
            XmlNodeList listNodes = node.SelectNodes("//ns:ProjectVersionHistory", mNamespaces);
            foreach (XmlNode listNode in listNodes)
            {
                // Each entry gets this list and the same namespace manager, so its own queries can
                // use the "ns" prefix.
                ProjectVersionHistory listItem = new ProjectVersionHistory(this, mNamespaces);
                listItem.Load(listNode);
                this.ProjectVersionHistories.Add(listItem);
            }
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XML_PROJECT_VERSION_HISTORIES);

            // Save items:
            foreach (ProjectVersionHistory projectVersionHistory in this.ProjectVersionHistories)
            {
                projectVersionHistory.Write(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns the list as an XML fragment with no declaration. An empty list still produces
        /// the single empty ProjectVersionHistories element.
        /// </summary>
        public string GetProjectVersionHistoriesXML()
        {
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(stringWriter))
                {
                    // The writer is disposed before the StringWriter is read, so all output has
                    // been flushed by then.
                    Write(writer);
                }

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(stringWriter.ToString());

                // XmlWriter.Create writes an XML declaration by default. It is removed so the text
                // can be embedded inside another document.
                if (doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    doc.RemoveChild(doc.FirstChild);
                }

                return doc.InnerXml;
            }
        }

        /// <summary>
        /// Null or empty content, or content without a ProjectVersionHistories element, leaves the
        /// current list unchanged. Malformed XML throws from LoadXml.
        /// </summary>
        public void SetProjectVersionHistoriesXML(string content)
        {
            if (!string.IsNullOrEmpty(content))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the content are never
                // fetched.
                doc.XmlResolver = null;
                doc.LoadXml(content);

                // Create a default namespace manager:
                //  NOTE: Need a namespace manager, because .Net has a "bug" in finding the source file elemnts
                //  with the XmlDocument.SelectNodes()
                this.mNamespaces = new XmlNamespaceManager(doc.NameTable);
                // Note: Do not change the namespace and its prefix:
                this.mNamespaces.AddNamespace("ns", "http://schemas.microsoft.com/developer/msbuild/2003");
                // XPath 1.0 has no default namespace, so elements in the MSBuild namespace can
                // only be matched through a bound prefix. This is the reason for the manager
                // above.
                XmlNode node = doc.SelectSingleNode("//ns:ProjectVersionHistories", this.mNamespaces);

                if (node != null)
                {
                    this.Load(node);
                }
            }
        }
    }

    /// <summary>
    /// Watches one project item's file and reloads that item once about a second after the first
    /// qualifying change. Ignore, suspend and dispose all control whether the shell advise is
    /// registered.
    /// </summary>
    internal class FileChangedListener : IServiceProvider, Microsoft.VisualStudio.Shell.Interop.IVsDocDataFileChangeControl, Microsoft.VisualStudio.Shell.Interop.IVsFileChangeEvents, IDisposable
    {
        private Microsoft.VisualStudio.Shell.Interop.IVsFileChangeEx mVsFileChangeEx;
        private uint mVsFileChangeCookie;
        /// <summary>
        /// Add is requested from the shell but never starts the timer on its own. Attr starts it,
        /// yet the tick reloads only for Size, Time or Del.
        /// </summary>
        private const Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS FILE_CHANGE_FLAGS =
            Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Attr |
            Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Time |
            Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Size |
            Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Del |
            Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Add;

        private Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS mFileChangeFlags;
        private IServiceProvider mServiceProvider;
        private System.Windows.Forms.Timer mFileChangeTrigger;
        private const int FILE_CHANGE_TRIGGER_DELAY = 1000;

        public Microsoft.VisualStudio.Project.HierarchyNode HierarchyNode
        {
            get
            {
                // The mProjectNode field is the very top node, not the actual item which had the ItemId associated with it
                // ProjectNode implements NodeFromItemId generally by delegating to the item's parent node
                // Going through ProjectNode.NodeFromItemId rather than mProjectNode.NodeFromItemId (which is really
                // just ProjectNode.NodeFromItemId by inheritance) makes sure we can find items
                // even if they're not actually a child of this file's immediate parent

                // mProjectNode can become null, if project is closed during file change notification
                if (mProjectNode != null)
                {
                    // get the node from ID. (may return null).
                    return mProjectNode.NodeFromItemId(mItemId);
                }
                return null;
            }
            private set
            {
                if (value == null)
                {
                    throw new InvalidOperationException("Cannot set to null");
                }
                if (value.ProjectMgr == null)
                {
                    throw new InvalidOperationException("HierarchyNode does not have a valid set ProjectMgr");
                }
                // Project node and item id must be set before the getter is used on the next line,
                // because the file name is read through it.
                this.mProjectNode = value.ProjectMgr;
                this.mItemId = value.ID;
                this.mFileName = this.HierarchyNode.GetMkDocument();
            }
        }

        // Support for ignoring file changes.
        private Microsoft.VisualStudio.Project.ProjectNode mProjectNode;
        private uint mItemId;
        private string mFileName;
        private int mIgnoreFileChangeLevel;

        // Suspend / Resume support
        private bool mIsSuspended;
        private bool mIsDisposed;
        public bool IsDisposed
        {
            get { return mIsDisposed; }
        }

        public string FileName
        {
            get
            {
                return mFileName;
            }
        }
        #region ctor
        /// <summary>
        /// The service provider is stored first because GetService delegates to it.
        /// </summary>
        public FileChangedListener(IServiceProvider serviceProvider, Microsoft.VisualStudio.Project.HierarchyNode hierNode)
        {
            // Store the service provider
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            this.mServiceProvider = serviceProvider;

            // Get the file change service
            mVsFileChangeEx = GetService(typeof(Microsoft.VisualStudio.Shell.Interop.SVsFileChangeEx)) as Microsoft.VisualStudio.Shell.Interop.IVsFileChangeEx;
            if (mVsFileChangeEx == null)
            {
                throw new InvalidOperationException();
            }

            if (hierNode == null)
            {
                throw new ArgumentNullException("hierNode");
            }
            if (hierNode.ProjectMgr == null)
            {
                throw new InvalidOperationException("hierNode does not have a valid set ProjectMgr");
            }
            // Store the HierarchyNode
            HierarchyNode = hierNode;

            // auto start
            Start();
        }
        #endregion

        #region Rename / Suspend / Resume
        private object mLock = new object();

        /// <summary>
        /// The advise is bound to a path, so it is dropped and registered again under the new name.
        /// When suspended, only the name changes and the next Resume uses it.
        /// </summary>
        public void RenameItem(string oldFileName, string newFileName)
        {
            lock (mLock)
            {
                if (!mIsSuspended)
                {
                    Suspend();
                    mFileName = newFileName;
                    Resume();
                }
                else
                {
                    mFileName = newFileName;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread as a WinForms timer tick. It reloads only if the timer was still
        /// enabled, since a Suspend in between clears it and the pending flags are then dropped.
        /// </summary>
        private void OnFileChangeEvent(object sender, EventArgs e)
        {
            try
            {
                Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS fileChangeFlags;
                if (this.DisableTimer(out fileChangeFlags))
                {
                    if (fileChangeFlags.HasFlag(Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Size) ||
                        fileChangeFlags.HasFlag(Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Time) ||
                        fileChangeFlags.HasFlag(Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Del))
                    {
                        this.OnReload(false);
                    }
                }
            }
            catch (Exception)
            {
                // eat any and all exceptions, there is no way for a customer to handle these otherwise
                // (they're due to file changes on disk, etc, so there's not things they can prevent anyway)
            }
        }

        private void OnReload(bool flag)
        {
            // we know the item id available when we ask for FileChangedListner for the document.
            // GetMkDocument is done thru NodeFromItemId which too asks for HierarchyNode itself.
            // Use HierarchyNode for reload.
            if (this.HierarchyNode != null)
            {
                // reload old item
                this.HierarchyNode.ReloadItem(0);
            }
        }

        /// <summary>
        /// A cookie of 0 means not advised. Returns S_FALSE when already in the requested state. On
        /// a disposed instance a start request falls through and unadvises instead.
        /// </summary>
        private int SetFileChangeNotification(bool fStart)
        {
            int result = VSConstants.E_FAIL;
            if (fStart && !this.mIsDisposed)
            {
                if (mVsFileChangeCookie == 0)
                {
                    result = mVsFileChangeEx.AdviseFileChange(this.FileName, (uint)FILE_CHANGE_FLAGS, this, out mVsFileChangeCookie);
                    if (mVsFileChangeCookie == 0)
                    {
                        result = VSConstants.E_FAIL;
                    }
                }
                else
                {
                    result = VSConstants.S_FALSE;
                }
            }
            else if (mVsFileChangeCookie != 0)
            {
                result = mVsFileChangeEx.UnadviseFileChange(this.mVsFileChangeCookie);

                // The cookie is cleared even if UnadviseFileChange failed, so a later start
                // registers afresh.
                mVsFileChangeCookie = 0;

                // Even if this failed, disable filechange trigger.
                this.DisableTimer();
            }
            else
            {
                result = VSConstants.S_FALSE;
            }
            return result;
        }

        private void Start()
        {
            lock (mLock)
            {
                // Filechange timer to avoid too many filechange events to be sent by the shell.
                mFileChangeTrigger = new System.Windows.Forms.Timer();
                mFileChangeTrigger.Interval = FILE_CHANGE_TRIGGER_DELAY;
                // The timer is never restarted by later changes, so a burst collapses into one
                // tick about 1000 ms after its first qualifying change.
                mFileChangeTrigger.Tick += new EventHandler(this.OnFileChangeEvent);
                mFileChangeTrigger.Enabled = false;
                this.Reset();
            }
        }

        public void Resume()
        {
            lock (mLock)
            {
                if (!this.mIsDisposed)
                {
                    if (this.mIsSuspended)
                    {
                        this.mIsSuspended = false;
                        // While an ignore is outstanding, the advise is restored later by
                        // IgnoreFileChanges(0) instead of here.
                        if (mIgnoreFileChangeLevel == 0)
                        {
                            SetFileChangeNotification(true);
                        }
                    }
                }
                else
                {
                    throw new ObjectDisposedException("FileChangedListener");
                }
            }
        }

        public void Suspend()
        {
            lock (mLock)
            {
                if (!mIsSuspended)
                {
                    this.mIsSuspended = true;
                    this.SetFileChangeNotification(false);
                }
            }
        }

        /// <summary>
        /// Forces a fresh advise and discards any outstanding ignore count.
        /// </summary>
        public void Reset()
        {
            lock (mLock)
            {
                if (!this.mIsDisposed)
                {
                    this.Suspend();
                    mIgnoreFileChangeLevel = 0;
                    this.Resume();
                }
                else
                {
                    throw new ObjectDisposedException("FileChangedListener");
                }
            }
        }
        #endregion

        private bool DisableTimer()
        {
            Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS junkFlags;
            return DisableTimer(out junkFlags);
        }

        /// <summary>
        /// Takes the accumulated flags and stops the timer under the same lock FilesChanged uses.
        /// Changes that arrive afterwards start a new cycle with fresh flags. Returns false if no
        /// tick was pending.
        /// </summary>
        private bool DisableTimer(out Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS fileChangeFlags)
        {
            if (this.mIsDisposed)
            {
                throw new ObjectDisposedException("FileChangedListener");
            }
            fileChangeFlags = 0;
            bool retVal = false;

            lock (mFileChangeTrigger)
            {
                if (mFileChangeTrigger.Enabled)
                {
                    mFileChangeTrigger.Enabled = false;
                    fileChangeFlags = mFileChangeFlags;
                    mFileChangeFlags = 0;
                    retVal = true;
                }
            }
            return retVal;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.mIsDisposed)
            {
                lock (mLock)
                {
                    if (disposing)
                    {
                        // Stop handling File Change events
                        this.SetFileChangeNotification(false);

                        // Release the timer object:
                        if (this.mFileChangeTrigger != null)
                        {
                            this.mFileChangeTrigger.Dispose();
                            this.mFileChangeTrigger = null;
                        }
                    }
                    // Set last, because SetFileChangeNotification(false) calls DisableTimer, which
                    // throws once this flag is true.
                    this.mIsDisposed = true;
                }
            }
        }

        public object GetService(Type serviceType)
        {
            return this.mServiceProvider.GetService(serviceType);
        }

        /// <summary>
        /// Ignore next file changes
        /// </summary>
        /// <param name="fIgnore">Specifies if the caller asks to start ignoring the file (nonzero) or to stop ignoring it.</param>
        /// <returns></returns>
        public int IgnoreFileChanges(int fIgnore)
        {
            int retVal = VSConstants.S_OK;

            // Note that the only possibility for this call to fail is if we failed to register 
            // for file change notifications, which is a rare scenario. This parameter is, therefore,
            // ignored in this transformer We still increment and decrement files change notifications, 
            // however, so that an outstanding Ignore in VSMDProjectNode::PerformOperationOnMultipleNode() 
            // doesn't leave the shell ignoring changes constantly.
            lock (mLock)
            {
                // The ignore level counts nested requests. Only the 0 to 1 step unadvises. For
                // example, two ignores and then two un-ignores give one unadvise and one advise.
                if (fIgnore != 0)
                {
                    mIgnoreFileChangeLevel++;

                    // Do not call SetFileChangeNotification again, 
                    // if we try to ignore again, while an ignore is on 
                    // since we would destroy our mVsFileChangeCookie.
                    if (this.mIgnoreFileChangeLevel == 1)
                    {
                        retVal = this.SetFileChangeNotification(false);
                    }
                }
                else
                {
                    //Decrement the ignore file level
                    if (mIgnoreFileChangeLevel > 0)
                    {
                        // Extra un-ignore calls keep the level at 0 instead of going negative.
                        mIgnoreFileChangeLevel--;
                    }

                    //if the ignore list is zero, we should listen on future file change events  
                    if (mIgnoreFileChangeLevel == 0 && !mIsSuspended)
                    {
                        if (File.Exists(FileName))
                        {
                            retVal = this.SetFileChangeNotification(true);
                        }
                        else
                        {
                            // If the file is gone, the listener stays suspended until someone
                            // calls Resume.
                            this.Suspend();
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Not supported!
        /// </summary>
        /// <param name="pszDirectory"></param>
        /// <returns></returns>
        public int DirectoryChanged(string pszDirectory)
        {
            //we don't support notification for these.
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Called when changes to a file are detected on disk. 
        /// Starts a timer, and when the timer is completet fires the filechange event.
        /// </summary>
        /// <param name="cChanges">Array size</param>
        /// <param name="rgpszFile">Array containing the changed filenames</param>
        /// <param name="rggrfChange">Array containing masks of enum _VSFILECHANGEFLAGS</param>
        /// <returns>Return value.</returns>
        public int FilesChanged(uint cChanges, string[] rgpszFile, uint[] rggrfChange)
        {
            if ((cChanges == 0) || (rgpszFile == null) || (rggrfChange == null))
            {
                return VSConstants.E_INVALIDARG;
            }
            // should never happen since we unadvise from VsShell, but no hurt in doing all possible checks.
            lock (mLock)
            {
                // Changes reported while ignoring are dropped entirely and never start the timer.
                if (mIgnoreFileChangeLevel > 0)
                {
                    return VSConstants.S_OK;
                }
            }

            if (this.IsDisposed)
            {
                return VSConstants.E_UNEXPECTED;
            }

            for (uint i = 0; i < cChanges; i++)
            {
                // Null or empty entries are skipped. Path comparison ignores case under the
                // current culture.
                if ((!string.IsNullOrEmpty(rgpszFile[i])) && (string.Compare(rgpszFile[i], this.FileName, true, System.Globalization.CultureInfo.CurrentCulture) == 0))
                {
                    lock (mFileChangeTrigger)
                    {
                        // Flags from several notifications are OR-ed together until the tick
                        // consumes them.
                        mFileChangeFlags |= (Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS)rggrfChange[i];
                        if (mFileChangeFlags.HasFlag(Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Time) ||
                            mFileChangeFlags.HasFlag(Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Size) ||
                            mFileChangeFlags.HasFlag(Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Attr) ||
                            mFileChangeFlags.HasFlag(Microsoft.VisualStudio.Shell.Interop._VSFILECHANGEFLAGS.VSFILECHG_Del))
                        {
                            if (!mFileChangeTrigger.Enabled)
                            {
                                mFileChangeTrigger.Enabled = true;
                            }
                        }
                    }
                }
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Dispose Method. Suppresses the finalizer
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
