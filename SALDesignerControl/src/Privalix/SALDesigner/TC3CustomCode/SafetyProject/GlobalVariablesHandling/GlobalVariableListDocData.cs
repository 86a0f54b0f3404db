/*
 * Edits a global variable list file in Visual Studio. The GlobalVariableList file model is
 * obtained from and written back through a GlobalVariablesDirectory, which is reached through the
 * hierarchy the document belongs to. The text buffer and text image interfaces are exposed by
 * forwarding each call to a GlobalVariableListTextBuffer and a GlobalVariableListTextImage, both
 * created on first use. Replacing the model raises PropertyChanged for GlobalVariableList. The
 * model's change-query callback checks editability and makes sure an editor window is open. The
 * static Open finds existing document data through the node's DocumentManager, or opens a document
 * to create it.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.Find.GlobalVariableList;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Project;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Windows.Data;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
    using Microsoft.VisualStudio;

    /// <summary>
    /// Document data for the global variable list editor. (declares all members of all document data interfaces
    /// are delegated to <see cref="GlobalVariableListTextBuffer"/> and <see cref="GlobalVariableListTextImage"/>)
    /// </summary>
    public class GlobalVariableListDocData : FileModelDocData<GlobalVariableList>,
                                             VsTextBuffer,
                                             VsTextImage,
                                             INotifyPropertyChanged
    {
        /// <summary>
        /// The text buffer used by the document data.
        /// </summary>
        GlobalVariableListTextBuffer mTextBuffer = null;

        /// <summary>
        /// The text image used by the document data.
        /// </summary>
        GlobalVariableListTextImage mTextImage = null;

        /// <summary>
        /// The moniker. Usually the file path, but not necessarily.
        /// </summary>
        string mMoniker;

        /// <summary>
        /// Gets or sets the text buffer of the document data
        /// </summary>
        public GlobalVariableListTextBuffer TextBuffer
        {
            // Creates a buffer owned by this instance whenever the field is null, so the getter
            // does not return null, even after null has been assigned through the setter.
            get
            {
                if (mTextBuffer == null)
                {
                    mTextBuffer = new GlobalVariableListTextBuffer(this);
                }

                return mTextBuffer;
            }

            set
            {
                mTextBuffer = value;
            }
        }

        /// <summary>
        /// Gets or sets the text image of the document data.
        /// </summary>
        internal GlobalVariableListTextImage TextImage
        {
            // The first read builds the image over the current TextBuffer, creating that buffer
            // too if needed. Assigning a new TextBuffer later does not rebuild an image that
            // already exists; it keeps wrapping the buffer it was built with.
            get
            {
                if (mTextImage == null)
                {
                    mTextImage = new GlobalVariableListTextImage(this.TextBuffer);
                }

                return mTextImage;
            }

            set
            {
                mTextImage = value;
            }
        }

        /// <summary>
        /// Gets the moniker.
        /// </summary>
        public string Moniker
        {
            get
            {
                return mMoniker;
            }
        }

        /// <summary>
        /// Builds the display text of a variable usage by choosing a multi-value converter from the
        /// interfaces the usage implements and passing it the using object together with the
        /// project's cross-file reference updater. The checks run in sequence without else, so a
        /// usage that implements several of these interfaces ends up with the converter of the last
        /// match, with alias device IO winning over FB port, and FB port over group port.
        /// </summary>
        internal string GetVariableUsageName(IVariableUsage usage)
        {
            var projectNode = (SafetyProjectNode)SafetyFileNode.ProjectMgr;
            // Brings the usage's using object in line with the project before the converters read
            // it. The `as` cast passes null for usages that are not GlobalVariableUsage.
            projectNode.GlobalVariablesDirectory.SyncUsingObjectWithProject(usage as GlobalVariableUsage);

            IMultiValueConverter converter = null;
            // Converter input layout: slot 0 holds the port or the usage, chosen per usage kind
            // below; slot 1 holds the cross-file reference updater; slot 2 stays null.
            var parameters = new object[3] { null, projectNode.CrossFileReferenceUpdator, null };

            if (usage is IGroupPortUsage)
            {
                converter = new GroupPortUsageToStringConverter();
                // `as` gives null in slot 0 if the using object is not a TwinSAFEGroupAliasPort,
                // and that null is passed on to the converter.
                parameters[0] = usage.UsingObject as TwinSAFEGroupAliasPort;
            }

            if (usage is IFbPortUsage)
            {
                converter = new FbPortUsageToStringConverter();
                parameters[0] = usage.UsingObject as FunctionBlockPort;
            }

            if (usage is IAliasDeviceIoUsage)
            {
                converter = new AliasDeviceIoUsageToStringConverter();
                // Alias device IO conversion gets the whole usage, not its using object as the two
                // port cases do.
                parameters[0] = usage;
            }

            // Converts to a string in the current UI culture. The `as string` turns any non-string
            // result into null.
            return converter.Convert(parameters, typeof(string), null, CultureInfo.CurrentCulture) as string;
        }

        /// <summary>
        /// Creates an instance of <see cref="GlobalVariableListDocData"/>.
        /// </summary>
        /// <param name="package">The managed package.</param>
        /// <param name="moniker">The moniker of the document.</param>
        public static GlobalVariableListDocData Create(Package package, String moniker)
        {
            // Factory used instead of the lazy getters: it sets the moniker and wires a fresh
            // buffer and image explicitly, so the image is guaranteed to wrap the same buffer that
            // is stored in TextBuffer.
            GlobalVariableListDocData result = null;

            result = new GlobalVariableListDocData(package, GlobalVariableListEditorFactory.GuidEditorFactory);
            if (result != null)
            {
                // initialize underlying text buffer
                result.mMoniker = moniker;
                // The buffer is created before the image because the image is built on top of it.
                GlobalVariableListTextBuffer vb = new GlobalVariableListTextBuffer(result);

                // initialize underlying text image
                GlobalVariableListTextImage vi = new GlobalVariableListTextImage(vb);

                result.TextBuffer = vb;

                // Newly created document data starts out marked as modified.
                result.TextBuffer.IsDirty = true;

                // hook up our own text image
                result.TextImage = vi;
            }

            return result;
        }

        #region VsTextImage Members

        /// <summary>
        /// Each VsTextImage member below follows the same pattern. The call is forwarded to
        /// TextImage with its result code returned unchanged. The fallback sets out values to -1,
        /// null or 0 and returns E_NOTIMPL.
        /// </summary>
        public int GetCharSize(out int pcch)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.GetCharSize(out pcch);
            }

            pcch = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int GetLineSize(out int pcLines)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.GetLineSize(out pcLines);
            }

            pcLines = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int GetOffsetOfTextAddress(TextAddress ta, out int piOffset)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.GetOffsetOfTextAddress(ta, out piOffset);
            }

            piOffset = -1;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// The caller provides the pta array and the image fills its first element with the address
        /// for iOffset.
        /// </summary>
        public int GetTextAddressOfOffset(int iOffset, TextAddress[] pta)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.GetTextAddressOfOffset(iOffset, pta);
            }

            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Text edits made through the image interface are applied to the wrapped image, and
        /// through it to the buffer it was built on.
        /// </summary>
        public int Replace(uint dwFlags, TextSpan[] pts, int cch, string pchText, TextSpan[] ptsChanged)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.Replace(dwFlags, pts, cch, pchText, ptsChanged);
            }

            return VSConstants.E_NOTIMPL;
        }

        public int GetSpanLength(TextSpan[] pts, out int pcch)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.GetSpanLength(pts, out pcch);
            }

            pcch = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int GetTextBSTR(TextSpan[] pts, out string pbstrText)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.GetTextBSTR(pts, out pbstrText);
            }

            pbstrText = null;
            return VSConstants.E_NOTIMPL;
        }

        public int GetText(TextSpan[] pts, int cch, ushort[] psz)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.GetText(pts, cch, psz);
            }

            return VSConstants.E_NOTIMPL;
        }

        public int GetLineLength(int iLine, out int piLength)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.GetLineLength(iLine, out piLength);
            }

            piLength = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int GetLine(uint grfGet, int iLine, int iStartIndex, int iEndIndex, LINEDATAEX[] pLineData)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.GetLine(grfGet, iLine, iStartIndex, iEndIndex, pLineData);
            }

            return VSConstants.E_NOTIMPL;
        }

        public int ReleaseLine(LINEDATAEX[] pLineData)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.ReleaseLine(pLineData);
            }

            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// The cookie returned here identifies the subscription and has to be passed to
        /// UnadviseTextImageEvents to end it.
        /// </summary>
        public int AdviseTextImageEvents(IVsTextImageEvents pSink, out uint pCookie)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.AdviseTextImageEvents(pSink, out pCookie);
            }

            pCookie = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int UnadviseTextImageEvents(uint Cookie)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.UnadviseTextImageEvents(Cookie);
            }

            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// LockImage and UnlockImage are meant to be called in pairs with matching flags, and both
        /// are forwarded to the same image instance.
        /// </summary>
        public int LockImage(uint grfLock)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.LockImage(grfLock);
            }

            return VSConstants.E_NOTIMPL;
        }

        public int UnlockImage(uint grfLock)
        {
            if (this.TextImage != null)
            {
                return this.TextImage.UnlockImage(grfLock);
            }

            return VSConstants.E_NOTIMPL;
        }
        #endregion

        #region VsTextBuffer Members

        /// <summary>
        /// Each VsTextBuffer member below forwards to TextBuffer and returns its result code
        /// unchanged. The fallback mirrors the image members: out values become -1, null, 0 or
        /// Guid.Empty, and the result is E_NOTIMPL.
        /// </summary>
        public int LockBuffer()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.LockBuffer();
            }

            return VSConstants.E_NOTIMPL;
        }

        public int UnlockBuffer()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.UnlockBuffer();
            }

            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Replaces the buffer content with the first iLength characters of pszText, through the
        /// buffer implementation.
        /// </summary>
        public int InitializeContent(string pszText, int iLength)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.InitializeContent(pszText, iLength);
            }

            return VSConstants.E_NOTIMPL;
        }

        public int GetStateFlags(out uint pdwReadOnlyFlags)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetStateFlags(out pdwReadOnlyFlags);
            }

            pdwReadOnlyFlags = 0;
            return VSConstants.E_NOTIMPL;
        }

        public int SetStateFlags(uint dwReadOnlyFlags)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.SetStateFlags(dwReadOnlyFlags);
            }

            return VSConstants.E_NOTIMPL;
        }

        public int GetPositionOfLine(int iLine, out int piPosition)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetPositionOfLine(iLine, out piPosition);
            }

            piPosition = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int GetPositionOfLineIndex(int iLine, int iIndex, out int piPosition)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetPositionOfLineIndex(iLine, iIndex, out piPosition);
            }

            piPosition = -1;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// On the fallback path both line and column are set to -1 in one chained assignment.
        /// </summary>
        public int GetLineIndexOfPosition(int iPosition, out int piLine, out int piColumn)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetLineIndexOfPosition(iPosition, out piLine, out piColumn);
            }

            piLine = piColumn = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int GetLengthOfLine(int iLine, out int piLength)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetLengthOfLine(iLine, out piLength);
            }

            piLength = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int GetLineCount(out int piLineCount)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetLineCount(out piLineCount);
            }

            piLineCount = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int GetSize(out int piLength)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetSize(out piLength);
            }

            piLength = -1;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// The language service ID is stored by the buffer, so a Set followed by a Get works
        /// against the same buffer object.
        /// </summary>
        public int GetLanguageServiceID(out Guid pguidLangService)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetLanguageServiceID(out pguidLangService);
            }

            pguidLangService = Guid.Empty;
            return VSConstants.E_NOTIMPL;
        }

        public int SetLanguageServiceID(ref Guid guidLangService)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.SetLanguageServiceID(ref guidLangService);
            }

            return VSConstants.E_NOTIMPL;
        }

        public int GetUndoManager(out IOleUndoManager ppUndoManager)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetUndoManager(out ppUndoManager);
            }

            ppUndoManager = null;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// The reserved members are forwarded like all the others, so the interface is implemented
        /// in full by delegation.
        /// </summary>
        public int Reserved1()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved1();
            }

            return VSConstants.E_NOTIMPL;
        }

        public int Reserved2()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved2();
            }

            return VSConstants.E_NOTIMPL;
        }

        public int Reserved3()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved3();
            }

            return VSConstants.E_NOTIMPL;
        }

        public int Reserved4()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved4();
            }

            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// fUndoable is an int flag, as the COM interface defines it, and is passed on unchanged.
        /// </summary>
        public int Reload(int fUndoable)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reload(fUndoable);
            }

            return VSConstants.E_NOTIMPL;
        }

        public int LockBufferEx(uint dwFlags)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.LockBufferEx(dwFlags);
            }

            return VSConstants.E_NOTIMPL;
        }

        public int UnlockBufferEx(uint dwFlags)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.UnlockBufferEx(dwFlags);
            }

            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Returns the line and the index within that line that mark the end of the buffer.
        /// </summary>
        public int GetLastLineIndex(out int piLine, out int piIndex)
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.GetLastLineIndex(out piLine, out piIndex);
            }

            piLine = piIndex = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved5()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved5();
            }

            return VSConstants.E_NOTIMPL;
        }

        public int Reserved6()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved6();
            }

            return VSConstants.E_NOTIMPL;
        }

        public int Reserved7()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved7();
            }

            return VSConstants.E_NOTIMPL;
        }

        public int Reserved8()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved8();
            }

            return VSConstants.E_NOTIMPL;
        }

        public int Reserved9()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved9();
            }

            return VSConstants.E_NOTIMPL;
        }

        public int Reserved10()
        {
            if (this.TextBuffer != null)
            {
                return this.TextBuffer.Reserved10();
            }

            return VSConstants.E_NOTIMPL;
        }

        #endregion VsTextBuffer Members

        #region Properties

        /// <summary>
        /// Gets or sets the Filemodel of this document.
        /// </summary>
        public GlobalVariableList GlobalVariableList
        {
            // Alias of the base FileModel. OnChangedFileModel below raises PropertyChanged under
            // this property's name, so bindings to GlobalVariableList refresh when the base
            // reports a model change.
            get
            {
                return this.FileModel;
            }
            set
            {
                this.FileModel = value;
            }
        }

        /// <summary>
        /// Walks from the hierarchy to the safety hierarchy node, then to its project node, then to
        /// the project's directory. A null or a failed cast at any step yields null. That includes
        /// a directory that is not the concrete GlobalVariablesDirectory type.
        /// </summary>
        internal GlobalVariablesDirectory GlobalVariablesDirectory
        {
            get
            {
                ISafetyHierarchyNode safetyHierarchyNode = this.Hierarchy as ISafetyHierarchyNode;
                if (null == safetyHierarchyNode)
                {
                    return null;
                }

                ISafetyProjectNode safetyProjectNode = safetyHierarchyNode.ISafetyProjectNode;
                if (null == safetyProjectNode)
                {
                    return null;
                }

                return safetyProjectNode.GlobalVariablesDirectory as GlobalVariablesDirectory;
            }
        }

        /// <summary>
        /// Resolves the project node through the directory and looks up this document's ItemId in
        /// it. The result is null if the directory or project cannot be found, or if the node is
        /// not a SafetyFileNode.
        /// </summary>
        public SafetyFileNode SafetyFileNode
        {
            get
            {
                GlobalVariablesDirectory globalVariablesDirectory = GlobalVariablesDirectory;
                if (null == globalVariablesDirectory)
                {
                    return null;
                }

                SafetyProjectNode safetyProjectNode = globalVariablesDirectory.ProjectNode as SafetyProjectNode;
                if (null == safetyProjectNode)
                {
                    return null;
                }

                return safetyProjectNode.NodeFromItemId(this.ItemId) as SafetyFileNode;
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
		/// Initializes a new instance of <see cref="GlobalVariableListDocData"/> with the specified package
		/// and factory GUID.
		/// </summary>
		/// <param name="package">The managed package.</param>
		/// <param name="factoryGuid">The GUID of the editor factory that creates this editor instance.</param>
        public GlobalVariableListDocData(Package package, Guid factoryGuid) : base(package, factoryGuid)
        {
            // Adds Save As and silent save to the base class's set of save modes that this
            // document does not support.
            this.UnsupportedVsSaveFlags.Add(VSSAVEFLAGS.VSSAVE_SaveAs);
            this.UnsupportedVsSaveFlags.Add(VSSAVEFLAGS.VSSAVE_SilentSave);
        }

        /// <summary>
		/// Gets the format list.
		/// </summary>
		public override string FormatList
        {
            get
            {
                // File dialog filter: the display text comes before the "|" and the file pattern
                // after it.
                return "Global Variable List (*.sgvl)|*.sgvl";
            }
        }

        /// <summary>
        /// Loads the file with the specified name.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="isReload">Whether the file is reloaded.</param>
        protected override void Load(string fileName, bool isReload)
        {
            // Without a directory the method returns without loading, and the current model is
            // left in place.
            GlobalVariablesDirectory globalVariablesDirectory = GlobalVariablesDirectory;
            if (null == globalVariablesDirectory)
            {
                return;
            }

            // On a reload that already has a model, the directory is told to reload both the item
            // and the old model. The property is then cleared, so the following fetch installs a
            // replacement rather than keeping the stale instance.
            if (isReload && null != GlobalVariableList)
            {
                globalVariablesDirectory.Reload(ItemId);
                globalVariablesDirectory.Reload(GlobalVariableList);
                GlobalVariableList = null;
            }

            // fileName is not used. The model is always looked up by ItemId through the directory.
            GlobalVariableList = globalVariablesDirectory.GetFileModel(ItemId, true);
        }

        /// <summary>
        /// Saves the document to the specified file name.
        /// </summary>
        /// <param name="fileName">The name of the file to which to save the document.</param>
        protected override void Save(string fileName)
        {            
            // Writing goes through the directory's SaveAs with the given target name. Nothing is
            // written if the directory or the model is missing.
            GlobalVariablesDirectory globalVariablesDirectory = GlobalVariablesDirectory;
            if (null != globalVariablesDirectory && null != GlobalVariableList)
            {
                globalVariablesDirectory.SaveAs(GlobalVariableList, fileName);
            }
        }

        /// <summary>
        /// Called after the file model has been changed to perform necessary actions.
        /// </summary>
        protected override void OnChangedFileModel()
        {
            // The base handling runs first, so listeners notified for GlobalVariableList see the
            // model change after the base has processed it.
            base.OnChangedFileModel();
            OnPropertyChanged("GlobalVariableList");
        }

        protected override void OnDocumentClosing()
        {
            // The base closing logic runs before the directory is asked to end editing of the
            // current model, which may be null at this point.
            base.OnDocumentClosing();
            GlobalVariablesDirectory globalVariablesDirectory = GlobalVariablesDirectory;
            if (null != globalVariablesDirectory)
            {
                globalVariablesDirectory.EndEdit(GlobalVariableList);
            }
        }

        /// <summary>
        /// Connects the specified file model and hooks up all corresponding event handlers.
        /// </summary>
        /// <param name="fileModel">The file model.</param>
        protected override void ConnectFileModel(GlobalVariableList fileModel)
        {
            // After the base connects the model, the model's change query is pointed at this
            // instance. Every attempted change is then checked against CanEdit and brings up the
            // editor window.
            base.ConnectFileModel(fileModel);

            if (fileModel != null)
            {
                fileModel.QueryCanChangeCallback = CanEditAndEnsureOpenedEditor;
            }
        }

        /// <summary>
        /// Checks whether the file can be edited or not and ensures that the editor window is opened.
        /// </summary>
        private bool CanEditAndEnsureOpenedEditor()
        {
            // The CanEdit result is returned unchanged. The editor is opened only when editing is
            // allowed and the file node can be resolved, and it opens with forceOpenEditor true
            // and activation off, which gives ShowNoActivate.
            bool canEdit = CanEdit();
            if (canEdit && null != this.SafetyFileNode)
            {
                Open(this.SafetyFileNode, true);
            }

            return canEdit;
        }

        #endregion

        /// <summary>
        /// Returns the existing or newly created document data for a global variable list node. It
        /// returns null for a null node, a node of another file type, a missing document manager,
        /// or a project without a site.
        /// </summary>
        public static GlobalVariableListDocData Open(SafetyFileNode safetyFileNode, bool forceOpenEditor = false, bool activateEditorWindow = false)
        {
            if (null == safetyFileNode)
            {
                return null;
            }
            if (SafetyFileType.GlobalVariableList != safetyFileNode.Type)
            {
                return null;
            }

            DocumentManager documentManger = safetyFileNode.GetDocumentManager();
            if (null == documentManger)
            {
                return null;
            }

            if (null == safetyFileNode.ProjectMgr || null == safetyFileNode.ProjectMgr.Site)
            {
                return null;
            }

            System.IServiceProvider serviceProvider = safetyFileNode.ProjectMgr.Site;

            bool lockFlag, saveFlag, newFlag;
            uint editorCookie;
            IVsPersistDocData docData;
            // docData comes back null when the document is not open. If it is open with document
            // data of another type, the `as` cast below yields null and the create path is taken.
            documentManger.GetDocInfo(out lockFlag, out saveFlag, out newFlag, out editorCookie, out docData); // returns null if no file is opened

            GlobalVariableListDocData globalVariableListDocData = docData as GlobalVariableListDocData;
            // Windows are activated only when the caller both forces opening and asks for
            // activation. For example, Open(node, true) gives ShowNoActivate and Open(node, true,
            // true) gives Show.
            WindowFrameShowAction windowFrameAction = forceOpenEditor && activateEditorWindow ? WindowFrameShowAction.Show : WindowFrameShowAction.ShowNoActivate;
            // With existing document data and forceOpenEditor false, the data is returned without
            // any window being opened or shown.
            if (null != globalVariableListDocData)
            {
                if (forceOpenEditor)
                {
                    // Force open the editor window if the file is already opened so that the showing of the window can be forced.
                    string mkDocument = safetyFileNode.GetMkDocument();
                    // The primary logical view is the one checked for an open frame and used to
                    // open a new one.
                    Guid logicalView = VSConstants.LOGVIEWID_Primary;
                    IVsUIHierarchy hierarchy = null;
                    uint itemId = 0;
                    IVsWindowFrame windowFrame = null;
                    // The file might not be opened currently but the document data can exist in cache
                    if (false == VsShellUtilities.IsDocumentOpen(serviceProvider, mkDocument, logicalView, out hierarchy, out itemId, out windowFrame) && null == windowFrame)
                    {
                        // No frame exists, so a window is opened on the cached document data.
                        // GetIUnknownForObject adds a COM reference, which the finally block
                        // releases even when Open throws.
                        IntPtr pUnkDocData = Marshal.GetIUnknownForObject(globalVariableListDocData);
                        try
                        {
                            documentManger.Open(ref logicalView, pUnkDocData, out windowFrame, windowFrameAction);
                        }
                        finally
                        {
                            if (IntPtr.Zero != pUnkDocData)
                            {
                                Marshal.Release(pUnkDocData);
                            }
                        }
                    }
                    else if (null != windowFrame && windowFrameAction == WindowFrameShowAction.Show)
                    {
                        // The frame already exists, so it is only shown when activation was
                        // requested. With ShowNoActivate an existing frame is left as it is.
                        windowFrame.Show();
                    }
                }
            }
            else
            {
                // Document data does not exist, so create it
                IntPtr pUnkDocData = docData == null ?
                IntPtr.Zero :
                Marshal.GetIUnknownForObject(docData);

                // When docData is null, a zero pointer is passed to Open, so the document manager
                // creates the document data itself. A non-null docData of another type is passed
                // through as its IUnknown and released afterwards.
                try
                {
                    Guid logicalView = VSConstants.LOGVIEWID_Primary;
                    IVsWindowFrame windowFrame = null;
                    documentManger.Open(ref logicalView, pUnkDocData, out windowFrame, windowFrameAction);

                    // Fetch doc data again to get the created document data object
                    documentManger.GetDocInfo(out lockFlag, out saveFlag, out newFlag, out editorCookie, out docData);
                    // Document data is read again after opening. The result is still null if the
                    // document data now attached is not a GlobalVariableListDocData.
                    globalVariableListDocData = docData as GlobalVariableListDocData;
                }
                finally
                {
                    if (IntPtr.Zero != pUnkDocData)
                    {
                        Marshal.Release(pUnkDocData);
                    }
                }
            }

            // The result is null when no document data of this type exists after the steps above.
            return globalVariableListDocData;
        }
    }
}
