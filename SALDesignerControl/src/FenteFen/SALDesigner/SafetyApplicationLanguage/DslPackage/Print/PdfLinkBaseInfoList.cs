/*
 * Builds, once at construction, the lookup tables the PDF documentation printer reads:
 * table-of-contents entries per Content kind, and rows of linked cells (PdfLinkBaseInfo, whose
 * column 0 holds the row's own item). Rows exist for hash value definitions, global and local
 * variables, function block ports, comments, backup/restore settings, reference links, alias
 * devices and internal process image data. The constructor calls Initialize and then
 * InitializeContent. Initialize walks hash values, global variables, each safety application and
 * each used user FB, collecting alias device IO usages into mSafetyDeviceIOs and
 * mStandardDeviceIOs, which the device builders at its end turn into device rows.
 * InitializeContent runs last because it checks the reference-link and comment maps to decide
 * which entries exist, and readers use the typed indexers, which return null for objects without
 * an entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
using Privalix.TwinCAT.XAE.Vsx;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

using TCatSysManagerLib;

using Microsoft.VisualStudio.Modeling;

using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ShowReferences;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Exposes the built tables through typed indexers and three public collections; no method
    /// rebuilds the tables after the constructor, so a changed project needs a new instance.
    /// </summary>
    public class PdfLinkBaseInfoList
    {
        /// <summary>
        /// Copied once from the target system configuration; when true, GetItemLinkObject
        /// re-resolves safety alias device IOs by SdsId, channel and function, and
        /// GetMultiSettingAliasDeviceIO returns null whenever it is false.
        /// </summary>
        private bool mIsMultiSetting;
        private SafetyProjectNode mSafetyProjectNode;
        private PdfTCatSysManagerInfos mPdfTCatSysManagerInfos;
        private TargetSystemConfigHSafetyPLC mTscEdit;
        private SafetyDsl mSafetyDsl;
        /// <summary>
        /// The resolvers below are created once in the constructor over the same project node; they
        /// turn usage objects into the ports, group ports and IOs they point to, and into the
        /// display strings used as cell texts.
        /// </summary>
        private IGlobalRefLinkResolver mGlobalRefLinkResolver;
        private IGlobalVariableReferenceResolver mGlobalVariableReferenceResolver;
        private IFbPortUsageResolver mFbPortUsageResolver;
        private IGroupPortUsageResolver mGroupPortUsageResolver;
        private IAliasDeviceIoUsageResolver mIoUsageResolver;
        /// <summary>
        /// The same object as mIoUsageResolver seen through IAliasDeviceIoResolver; the as-cast
        /// leaves it null if that object does not implement the interface.
        /// </summary>
        private IAliasDeviceIoResolver mIoResolver;
        /// <summary>
        /// Source of every localized caption; keys such as PDF_GroupPort are looked up on the
        /// PrintDocumentDialog resources, and a key missing there returns null, which string
        /// concatenation turns into nothing.
        /// </summary>
        private ComponentResourceManager mResources;
        private DocumentationSetting mDocumentationSetting;

        /// <summary>
        /// Content kind to table-of-contents entries. Content.All gathers every section plus
        /// separator items whose LinkObject is null; each other key holds one section and exists
        /// only when that section has entries.
        /// </summary>
        private Dictionary<Content, List<PdfLinkBase>> mContentToTextInfo;
        /// <summary>
        /// Alias device to its rows. A safety device gets one two-column row per IO (IO name,
        /// variables using it); a standard device gets one three-column row (device name, source
        /// cells, target cells).
        /// </summary>
        private Dictionary<AliasDevice, List<PdfLinkBaseInfo>> mAliasDeviceToConnectionInfo;
        /// <summary>
        /// Each global variable maps to one row: the variable itself, cells for its source usages
        /// and cells for its target usages.
        /// </summary>
        private Dictionary<GlobalVariable, PdfLinkBaseInfo> mGlobalVariableToConnectionInfo;
        /// <summary>
        /// Same three-column shape as the global map, for variables of a safety application; filled
        /// only by InitializeSafetyApplication.
        /// </summary>
        private Dictionary<Variable, PdfLinkBaseInfo> mLocalVariableToConnectionInfo;
        /// <summary>
        /// In and out ports to their connection row: port label, connected objects and, for out
        /// ports, a count cell when there are two or more connections. Rows from InitializeInPort
        /// have only the first two columns.
        /// </summary>
        private Dictionary<FunctionBlockPort, PdfLinkBaseInfo> mFunctionBlockPortToConnectionInfo;
        /// <summary>
        /// Public so the printer can list, per application or user FB, the commented elements;
        /// InitializeComment keeps each element at most once per list, in the order first
        /// commented.
        /// </summary>
        public Dictionary<SafetyApplication, List<ModelElement>> SafetyApplicationToModelElementInfo;
        /// <summary>
        /// Commented element to a row of its label and all its comment texts; more comments on the
        /// same element add text cells, not rows.
        /// </summary>
        private Dictionary<ModelElement, PdfLinkBaseInfo> mModelElementToCommentInfo;
        /// <summary>
        /// Backup/restore object to the row of its safety alias device with the CRC option cells;
        /// all objects matching one device within a call share one row instance.
        /// </summary>
        private Dictionary<SafetyAliasDeviceBackupRestoreObject, PdfLinkBaseInfo> mBackupRestoreToSafetyDeviceInfo;
        /// <summary>
        /// Application or user FB to the rows of its reference-link table; an entry exists only
        /// when the references view model returned at least one row, which the content builders use
        /// to decide on a table entry.
        /// </summary>
        private Dictionary<SafetyApplication, List<PdfLinkBaseInfo>> mSafetyApplicationToRefLinkInfo;
        /// <summary>
        /// Filled while variable usages are scanned: each safety alias device IO maps to link items
        /// for the global or local variables using it. One item is added per usage, so a variable
        /// used twice on one IO appears twice. Read by InitializeSafetyAliasDevices.
        /// </summary>
        private Dictionary<IAliasDeviceIO, List<PdfLinkBase>> mSafetyDeviceIOs = new Dictionary<IAliasDeviceIO, List<PdfLinkBase>>();
        private Dictionary<IAliasDeviceIO, List<PdfLinkBase>> mSafetyDeviceLocalIOs = new Dictionary<IAliasDeviceIO, List<PdfLinkBase>>();
        /// <summary>
        /// Pairs of a standard alias device IO and the variable link item using it, one pair per
        /// usage; grouped by device in InitializeStandardAliasDevices.
        /// </summary>
        private List<Tuple<IAliasDeviceIO, PdfLinkBase>> mStandardDeviceIOs = new List<Tuple<IAliasDeviceIO, PdfLinkBase>>();
        /// <summary>
        /// Hash value definition to a row of name, calculated hash and comment.
        /// </summary>
        private Dictionary<IHashValueDefinition, PdfLinkBaseInfo> mHashValueDeinitionToRefLinkInfo;
        /// <summary>
        /// Internal IO of a local safety alias device to rows of name, data type, size and
        /// position, one row per mapped process image entry that matched the IO.
        /// </summary>
        private Dictionary<IAliasDeviceIO, List<PdfLinkBaseInfo>> mInternalProcessImageInfoDataToRefLinkInfo;

        /// <summary>
        /// All safety application models of the language package; set before SchematicSafetys and
        /// walked by Initialize and by the content builders.
        /// </summary>
        public List<SafetyApplication> Safetys { get; set; }
        /// <summary>
        /// User FB models used in at least one application, keyed by file name without extension
        /// and kept sorted by that key, which fixes the user FB section order and supplies the
        /// suffix from GetUserFBName.
        /// </summary>
        public SortedList<string, SafetyApplication> SchematicSafetys { get; set; }
        /// <summary>
        /// One view model per local safety alias device, paired with the device; emptied again in
        /// InitializeInternalProcessImageInfoData while no internal IO has mapped rows.
        /// </summary>
        public List<Tuple<LocalSafeProcessImageTabViewModel, SafetyAliasDevice>> LocalSafeProcessImageTabViewModels { get; set; }

        #region Index Operations
        /// <summary>
        /// Every indexer returns the stored list or row object itself, or null when the object has
        /// no entry, so callers must test for null and any change they make to a returned list
        /// shows up in later reads.
        /// </summary>
        public List<PdfLinkBase> this[Content content]
        {
            get
            {
                if (mContentToTextInfo.ContainsKey(content))
                {
                    return mContentToTextInfo[content];
                }
                return null;
            }
        }

        /// <summary>
        /// For a safety device the list holds one row per IO in IO-name order; for a standard
        /// device it holds one row whose columns may have grown by merging.
        /// </summary>
        public List<PdfLinkBaseInfo> this[AliasDevice device]
        {
            get
            {
                if (mAliasDeviceToConnectionInfo.ContainsKey(device))
                {
                    return mAliasDeviceToConnectionInfo[device];
                }
                return null;
            }
        }

        public PdfLinkBaseInfo this[GlobalVariable global]
        {
            get
            {
                if (mGlobalVariableToConnectionInfo.ContainsKey(global))
                {
                    return mGlobalVariableToConnectionInfo[global];
                }
                return null;
            }
        }

        public PdfLinkBaseInfo this[Variable local]
        {
            get
            {
                if (mLocalVariableToConnectionInfo.ContainsKey(local))
                {
                    return mLocalVariableToConnectionInfo[local];
                }
                return null;
            }
        }

        public PdfLinkBaseInfo this[FunctionBlockPort port]
        {
            get
            {
                if (mFunctionBlockPortToConnectionInfo.ContainsKey(port))
                {
                    return mFunctionBlockPortToConnectionInfo[port];
                }
                return null;
            }
        }

        /// <summary>
        /// A SafetyApplication is also used as a key here, but an argument of static type
        /// SafetyApplication binds to the SafetyApplication indexer below, which is the exact
        /// match; cast it to ModelElement to reach its comment row.
        /// </summary>
        public PdfLinkBaseInfo this[ModelElement element]
        {
            get
            {
                if (mModelElementToCommentInfo.ContainsKey(element))
                {
                    return mModelElementToCommentInfo[element];
                }
                return null;
            }
        }

        public PdfLinkBaseInfo this[SafetyAliasDeviceBackupRestoreObject backupRestore]
        {
            get
            {
                if (mBackupRestoreToSafetyDeviceInfo.ContainsKey(backupRestore))
                {
                    return mBackupRestoreToSafetyDeviceInfo[backupRestore];
                }
                return null;
            }
        }

        public List<PdfLinkBaseInfo> this[SafetyApplication safety]
        {
            get
            {
                if (mSafetyApplicationToRefLinkInfo.ContainsKey(safety))
                {
                    return mSafetyApplicationToRefLinkInfo[safety];
                }
                return null;
            }
        }

        public PdfLinkBaseInfo this[IHashValueDefinition hashValueDefinition]
        {
            get
            {
                if (mHashValueDeinitionToRefLinkInfo.ContainsKey(hashValueDefinition))
                {
                    return mHashValueDeinitionToRefLinkInfo[hashValueDefinition];
                }
                return null;
            }
        }

        /// <summary>
        /// Keyed by the internal IO object; when several process image entries matched the same IO,
        /// all their rows are listed under that one IO.
        /// </summary>
        public List<PdfLinkBaseInfo> this[IAliasDeviceIO internalProcessImageInfoData]
        {
            get
            {
                if (mInternalProcessImageInfoDataToRefLinkInfo.ContainsKey(internalProcessImageInfoData))
                {
                    return mInternalProcessImageInfoDataToRefLinkInfo[internalProcessImageInfoData];
                }
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Requires a non-null tscEdit, whose flag and language package are read first. The order
        /// below matters: resolvers and resources before any builder, all maps before Initialize,
        /// Safetys before SchematicSafetys, and Initialize before InitializeContent.
        /// </summary>
        public PdfLinkBaseInfoList(SafetyProjectNode safetyProjectNode, DocumentationSetting documentationSetting,
            PdfTCatSysManagerInfos pdfTCatSysManagerInfos, TargetSystemConfigHSafetyPLC tscEdit)
        {
            mIsMultiSetting = tscEdit.IsMultiSetting;
            mSafetyProjectNode = safetyProjectNode;
            mPdfTCatSysManagerInfos = pdfTCatSysManagerInfos;
            mTscEdit = tscEdit;
            // The language package supplies the application models, model names and folder nodes
            // used by every builder.
            mSafetyDsl = tscEdit.ApplicationLanguage;
            mDocumentationSetting = documentationSetting;
            mGlobalRefLinkResolver = new GlobalRefLinkResolver(mSafetyProjectNode);
            mGlobalVariableReferenceResolver = new GlobalVariableReferenceResolver(mSafetyProjectNode);
            mFbPortUsageResolver = new FbPortUsageResolver(mSafetyProjectNode);
            mGroupPortUsageResolver = new GroupPortUsageResolver(mSafetyProjectNode);
            mIoUsageResolver = new AliasDeviceIoUsageResolver(mSafetyProjectNode);
            mIoResolver = mIoUsageResolver as IAliasDeviceIoResolver;
            // Resources are bound to the print dialog type, so the PDF_ captions come from that
            // dialog's resource set.
            mResources = new ComponentResourceManager(typeof(PrintDocumentDialog));
            // At this point only the field-initialized collections exist; Clear empties and nulls
            // mSafetyDeviceIOs, and the lines below create every map anew, so the tables start
            // empty.
            Clear();
            mContentToTextInfo = new Dictionary<Content, List<PdfLinkBase>>();
            mAliasDeviceToConnectionInfo = new Dictionary<AliasDevice, List<PdfLinkBaseInfo>>();
            mGlobalVariableToConnectionInfo = new Dictionary<GlobalVariable, PdfLinkBaseInfo>();
            mLocalVariableToConnectionInfo = new Dictionary<Variable, PdfLinkBaseInfo>();
            mFunctionBlockPortToConnectionInfo = new Dictionary<FunctionBlockPort, PdfLinkBaseInfo>();
            mBackupRestoreToSafetyDeviceInfo = new Dictionary<SafetyAliasDeviceBackupRestoreObject, PdfLinkBaseInfo>();
            mHashValueDeinitionToRefLinkInfo = new Dictionary<IHashValueDefinition, PdfLinkBaseInfo>();
            mInternalProcessImageInfoDataToRefLinkInfo = new Dictionary<IAliasDeviceIO, List<PdfLinkBaseInfo>>();
            SafetyApplicationToModelElementInfo = new Dictionary<SafetyApplication, List<ModelElement>>();
            mModelElementToCommentInfo = new Dictionary<ModelElement, PdfLinkBaseInfo>();
            mSafetyApplicationToRefLinkInfo = new Dictionary<SafetyApplication, List<PdfLinkBaseInfo>>();
            // Created again because Clear set it to null; the first alias IO usage recorded by a
            // builder writes into it.
            mSafetyDeviceIOs = new Dictionary<IAliasDeviceIO, List<PdfLinkBase>>();
            mSafetyDeviceLocalIOs = new Dictionary<IAliasDeviceIO, List<PdfLinkBase>>();
            mStandardDeviceIOs = new List<Tuple<IAliasDeviceIO, PdfLinkBase>>();
            // Needed before Initialize and before the content builders, which both iterate it.
            Safetys = mSafetyDsl.GetAllModels();
            // The sorted list must exist before Initialize, whose second loop and GetUserFBName
            // read it.
            SchematicSafetys = UserFbSortingByName();
            LocalSafeProcessImageTabViewModels = new List<Tuple<LocalSafeProcessImageTabViewModel, SafetyAliasDevice>>();
            // Fills every row map and, along the way, the device IO collections and
            // LocalSafeProcessImageTabViewModels.
            Initialize();
            // Must follow Initialize: the function block and user FB sections test
            // mSafetyApplicationToRefLinkInfo and SafetyApplicationToModelElementInfo to decide on
            // reference-link and comment entries.
            InitializeContent();
        }

        /// <summary>
        /// Empties and drops each map that is not null. It leaves mSafetyDeviceLocalIOs,
        /// mStandardDeviceIOs, Safetys, SchematicSafetys and LocalSafeProcessImageTabViewModels as
        /// they are, and afterwards the indexers throw on their null maps until the maps are
        /// created again.
        /// </summary>
        private void Clear()
        {
            if (mContentToTextInfo != null)
            {
                mContentToTextInfo.Clear();
                mContentToTextInfo = null;
            }

            if (mAliasDeviceToConnectionInfo != null)
            {
                mAliasDeviceToConnectionInfo.Clear();
                mAliasDeviceToConnectionInfo = null;
            }

            if (mGlobalVariableToConnectionInfo != null)
            {
                mGlobalVariableToConnectionInfo.Clear();
                mGlobalVariableToConnectionInfo = null;
            }

            if (mLocalVariableToConnectionInfo != null)
            {
                mLocalVariableToConnectionInfo.Clear();
                mLocalVariableToConnectionInfo = null;
            }

            if (mFunctionBlockPortToConnectionInfo != null)
            {
                mFunctionBlockPortToConnectionInfo.Clear();
                mFunctionBlockPortToConnectionInfo = null;
            }

            if (SafetyApplicationToModelElementInfo != null)
            {
                SafetyApplicationToModelElementInfo.Clear();
                SafetyApplicationToModelElementInfo = null;
            }

            if (mModelElementToCommentInfo != null)
            {
                mModelElementToCommentInfo.Clear();
                mModelElementToCommentInfo = null;
            }

            if (mBackupRestoreToSafetyDeviceInfo != null)
            {
                mBackupRestoreToSafetyDeviceInfo.Clear();
                mBackupRestoreToSafetyDeviceInfo = null;
            }

            if (mSafetyApplicationToRefLinkInfo != null)
            {
                mSafetyApplicationToRefLinkInfo.Clear();
                mSafetyApplicationToRefLinkInfo = null;
            }

            if (mSafetyDeviceIOs != null)
            {
                mSafetyDeviceIOs.Clear();
                mSafetyDeviceIOs = null;
            }

            if (mHashValueDeinitionToRefLinkInfo != null)
            {
                mHashValueDeinitionToRefLinkInfo.Clear();
                mHashValueDeinitionToRefLinkInfo = null;
            }

            if (mInternalProcessImageInfoDataToRefLinkInfo != null)
            {
                mInternalProcessImageInfoDataToRefLinkInfo.Clear();
                mInternalProcessImageInfoDataToRefLinkInfo = null;
            }
        }

        /// <summary>
        /// Order matters: hashes are calculated before rows read them, and global variables and
        /// safety applications record alias IO usages that the three device builders at the end
        /// consume. User FBs are walked after all applications, with their file-name suffix instead
        /// of a group name.
        /// </summary>
        private void Initialize()
        {
            InitializeHashValueDefinition();
            InitializeGlobalVariable();

            // Each application gets variable rows, comments, port rows, backup/restore rows and
            // reference-link rows, in that order.
            foreach (SafetyApplication safety in Safetys)
            {
                // Hold only the resolvers created in this iteration, so the finally block can tell
                // them apart from resolvers the application already had.
                GlobalRefLinkResolver globalRefLinkResolver = null;
                GlobalVariableReferenceResolver globalVariableReferenceResolver = null;

                try
                {
                    // InitializeInPort and InitializeOutPort resolve cross-application port
                    // references through the port's own application resolver, so one must be
                    // present while this application is processed; an existing resolver is reused
                    // and left in place.
                    if (safety.GlobalRefLinkResolver == null)
                    {
                        safety.GlobalRefLinkResolver = globalRefLinkResolver = new GlobalRefLinkResolver(mSafetyProjectNode);
                    }

                    if (safety.GlobalVariableReferenceResolver == null)
                    {
                        safety.GlobalVariableReferenceResolver = globalVariableReferenceResolver = new GlobalVariableReferenceResolver(mSafetyProjectNode);
                    }

                    // Suffix such as " (G1)" for an application named G1, or empty when the model
                    // has no name; InitializeSafetyApplication appends it to variable names in
                    // device IO items.
                    string group = GetSafetyApplicationGroupName(safety);
                    InitializeSafetyApplication(safety, group);
                    // Backup/restore rows depend only on the devices in this application's folder,
                    // not on the rows built above.
                    InitializeBackupRestore(safety);
                    InitializeReferenceLinks(safety, group);
                }
                finally
                {
                    // Removes only what this iteration added, even when a builder throws, so each
                    // application ends with the resolvers it had before.
                    if (globalRefLinkResolver != null)
                    {
                        safety.GlobalRefLinkResolver = null;
                    }

                    if (globalVariableReferenceResolver != null)
                    {
                        safety.GlobalVariableReferenceResolver = null;
                    }
                }
            }

            // Same resolver handling for each used user FB, walked in the key order of
            // SchematicSafetys.
            foreach (SafetyApplication safety in SchematicSafetys.Values)
            {
                GlobalRefLinkResolver globalRefLinkResolver = null;
                GlobalVariableReferenceResolver globalVariableReferenceResolver = null;

                try
                {
                    if (safety.GlobalRefLinkResolver == null)
                    {
                        safety.GlobalRefLinkResolver = globalRefLinkResolver = new GlobalRefLinkResolver(mSafetyProjectNode);
                    }

                    if (safety.GlobalVariableReferenceResolver == null)
                    {
                        safety.GlobalVariableReferenceResolver = globalVariableReferenceResolver = new GlobalVariableReferenceResolver(mSafetyProjectNode);
                    }

                    // File-name suffix, e.g. " (MyFb)" for the key MyFb; used in comment labels
                    // and at the end of connection texts.
                    string ufb = GetUserFBName(safety);
                    InitializeUserFB(safety, ufb);
                    // Reference-link rows of a user FB go into the same map as those of
                    // applications, keyed by the user FB model.
                    InitializeReferenceLinks(safety, ufb);
                }
                finally
                {
                    if (globalRefLinkResolver != null)
                    {
                        safety.GlobalRefLinkResolver = null;
                    }

                    if (globalVariableReferenceResolver != null)
                    {
                        safety.GlobalVariableReferenceResolver = null;
                    }
                }
            }

            // Run only after both loops, because these turn the usages collected in
            // mSafetyDeviceIOs and mStandardDeviceIOs into device rows;
            // InitializeLocalSafetyAliasDevice does not depend on them and fills only the internal
            // IO map.
            InitializeSafetyAliasDevices();
            InitializeLocalSafetyAliasDevice();
            InitializeStandardAliasDevices();
        }

        /// <summary>
        /// Does nothing when the setting has no definition list. Otherwise it first calculates the
        /// hashes of every definition and only then builds rows, so each row reads a calculated
        /// HashValueOfCompleteDefinition.
        /// </summary>
        private void InitializeHashValueDefinition()
        {
            if (mDocumentationSetting.HashValueDefinitions != null)
            {
                foreach (IHashValueDefinition hashValueDefinition in mDocumentationSetting.HashValueDefinitions)
                {
                    mDocumentationSetting.HashValueList.CalculateHashes(mSafetyProjectNode, hashValueDefinition);
                }

                foreach (IHashValueDefinition hashValueDefinition in mDocumentationSetting.HashValueDefinitions)
                {
                    // Row shape: column 0 the definition name, column 1 the hash as text, column 2
                    // the comment; the hash cell links to the hash value object itself.
                    List<PdfLinkBase> hashValueColumn = new List<PdfLinkBase>();
                    List<PdfLinkBase> commentColumn = new List<PdfLinkBase>();
                    PdfLinkBase hashValueLinkObject = new PdfLinkBase() { LinkObject = hashValueDefinition.HashValueOfCompleteDefinition, LinkObjectText = hashValueDefinition.HashValueOfCompleteDefinition.ToString() };
                    hashValueColumn.Add(hashValueLinkObject);
                    hashValueLinkObject = new PdfLinkBase() { LinkObject = hashValueDefinition.Comment, LinkObjectText = hashValueDefinition.Comment };
                    commentColumn.Add(hashValueLinkObject);
                    PdfLinkBase item = new PdfLinkBase() { LinkObject = hashValueDefinition.Name, LinkObjectText = hashValueDefinition.Name };
                    PdfLinkBaseInfo info = new PdfLinkBaseInfo();
                    info.Item = item;
                    info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { item }));
                    info.Columns.Add(new PdfLinkBaseList(hashValueColumn));
                    info.Columns.Add(new PdfLinkBaseList(commentColumn));

                    // A definition that occurs twice in the list keeps its first row and gets the
                    // second hash and comment cells appended, so that row shows two cells in
                    // columns 1 and 2.
                    if (!mHashValueDeinitionToRefLinkInfo.ContainsKey(hashValueDefinition))
                    {
                        mHashValueDeinitionToRefLinkInfo.Add(hashValueDefinition, info);
                    }
                    else
                    {
                        // Starts at 1 so the item column is not doubled, and skips empty columns.
                        // Example: stored [A],[s1],[t1] plus new [A],[],[t2] becomes
                        // [A],[s1],[t1,t2]. The other single-row builders merge the same way.
                        for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                        {
                            if (info.Columns.ElementAt(colIndex).Count > 0)
                            {
                                mHashValueDeinitionToRefLinkInfo[hashValueDefinition].Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row per global variable across all global lists and, for each usage tied to
        /// an alias device IO, records the variable against that IO for the device tables. Usages
        /// are classified by the interfaces they implement; any other usage type adds no cell.
        /// </summary>
        private void InitializeGlobalVariable()
        {
            IEnumerable<GlobalVariableList> globalLists = mSafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists;
            // Skips everything when there are no lists or every list is empty; the inner check
            // still skips empty or null lists one by one.
            if (globalLists != null && globalLists.Any(x => x.Count > 0))
            {
                foreach (GlobalVariableList globalList in globalLists)
                {
                    if (globalList != null && globalList.Count > 0)
                    {
                        foreach (GlobalVariable global in globalList)
                        {
                            List<PdfLinkBase> sourceColumn = new List<PdfLinkBase>();
                            List<PdfLinkBase> targetColumn = new List<PdfLinkBase>();

                            //sources
                            foreach (GlobalVariableUsage usage in global.SourceUsages)
                            {
                                // FB port usage: the cell links to the resolved port and shows the
                                // resolver's text for the usage.
                                if (usage is IFbPortUsage)
                                {
                                    IFbPortUsage portUsage = usage as IFbPortUsage;
                                    PdfLinkBase item = new PdfLinkBase()
                                    {
                                        LinkObject = GetItemLinkObject(portUsage),
                                        LinkObjectText = mFbPortUsageResolver.ToString(portUsage)
                                    };
                                    sourceColumn.Add(item);
                                }
                                else if (usage is IGroupPortUsage)
                                {
                                    // Group port usage: linked to the resolved group port, with
                                    // the localized group port tag appended in parentheses.
                                    IGroupPortUsage portUsage = usage as IGroupPortUsage;
                                    PdfLinkBase item = new PdfLinkBase()
                                    {
                                        LinkObject = GetItemLinkObject(portUsage),
                                        LinkObjectText = mGroupPortUsageResolver.ToString(portUsage) + " (" + mResources.GetString("PDF_GroupPort") + ")"
                                    };
                                    sourceColumn.Add(item);
                                }
                                else if (usage is IAliasDeviceIoUsage)
                                {
                                    IAliasDeviceIoUsage aliasUsage = usage as IAliasDeviceIoUsage;
                                    // The cast needs the usage to resolve to an IAliasDeviceIO;
                                    // with the multi-setting flag the IO may come from
                                    // GetMultiSettingAliasDeviceIO rather than the plain resolver.
                                    IAliasDeviceIO aliasDeviceIO = (IAliasDeviceIO)GetItemLinkObject(aliasUsage);
                                    // The variable's cell links to the owning device, not the IO,
                                    // so following it leads to the device's table.
                                    PdfLinkBase item = new PdfLinkBase()
                                    {
                                        LinkObject = aliasDeviceIO.AliasDevice,
                                        LinkObjectText = mIoUsageResolver.ToString(aliasUsage)
                                    };
                                    sourceColumn.Add(item);

                                    // Also records the reverse link, the variable on the IO, with
                                    // text "Name (container)", e.g. "Var1 (GVL1)"; safety device
                                    // IOs are keyed by IO, standard device IOs kept as pairs, and
                                    // IOs of any other device class are not recorded.
                                    if (aliasDeviceIO.AliasDevice is SafetyAliasDevice)
                                    {
                                        PdfLinkBase item1 = new PdfLinkBase()
                                        {
                                            LinkObject = global,
                                            LinkObjectText = global.Name + " (" + globalList.VariableContainerName + ")"
                                        };

                                        // The first usage of an IO creates its list; each later
                                        // usage, from this or another variable, appends to it.
                                        if (!mSafetyDeviceIOs.ContainsKey(aliasDeviceIO))
                                        {
                                            mSafetyDeviceIOs.Add(aliasDeviceIO, new List<PdfLinkBase>() { item1 });
                                        }
                                        else
                                        {
                                            mSafetyDeviceIOs[aliasDeviceIO].Add(item1);
                                        }
                                    }
                                    else if (aliasDeviceIO.AliasDevice is StandardAliasDevice)
                                    {
                                        PdfLinkBase item1 = new PdfLinkBase()
                                        {
                                            LinkObject = global,
                                            LinkObjectText = global.Name + " (" + globalList.VariableContainerName + ")"
                                        };

                                        mStandardDeviceIOs.Add(new Tuple<IAliasDeviceIO, PdfLinkBase>(aliasDeviceIO, item1));
                                    }
                                }
                            }

                            //targets
                            foreach (GlobalVariableUsage usage in global.TargetUsages)
                            {
                                // Targets use the same classification as sources and fill the
                                // third column.
                                if (usage is IFbPortUsage)
                                {
                                    IFbPortUsage portUsage = usage as IFbPortUsage;
                                    PdfLinkBase item = new PdfLinkBase()
                                    {
                                        LinkObject = GetItemLinkObject(portUsage),
                                        LinkObjectText = mFbPortUsageResolver.ToString(portUsage)
                                    };
                                    targetColumn.Add(item);
                                }
                                else if (usage is IGroupPortUsage)
                                {
                                    IGroupPortUsage portUsage = usage as IGroupPortUsage;
                                    PdfLinkBase item = new PdfLinkBase()
                                    {
                                        LinkObject = mGroupPortUsageResolver.Resolve(portUsage),
                                        LinkObjectText = mGroupPortUsageResolver.ToString(portUsage) + " (" + mResources.GetString("PDF_GroupPort") + ")"
                                    };
                                    targetColumn.Add(item);
                                }
                                else if (usage is IAliasDeviceIoUsage)
                                {
                                    IAliasDeviceIoUsage aliasUsage = usage as IAliasDeviceIoUsage;
                                    IAliasDeviceIO aliasDeviceIO = (IAliasDeviceIO)GetItemLinkObject(aliasUsage);
                                    PdfLinkBase item = new PdfLinkBase()
                                    {
                                        LinkObject = aliasDeviceIO.AliasDevice,
                                        LinkObjectText = mIoUsageResolver.ToString(aliasUsage)
                                    };
                                    targetColumn.Add(item);

                                    if (aliasDeviceIO.AliasDevice is SafetyAliasDevice)
                                    {
                                        PdfLinkBase item1 = new PdfLinkBase()
                                        {
                                            LinkObject = global,
                                            LinkObjectText = global.Name + " (" + globalList.VariableContainerName + ")"
                                        };

                                        if (!mSafetyDeviceIOs.ContainsKey(aliasDeviceIO))
                                        {
                                            mSafetyDeviceIOs.Add(aliasDeviceIO, new List<PdfLinkBase>() { item1 });
                                        }
                                        else
                                        {
                                            mSafetyDeviceIOs[aliasDeviceIO].Add(item1);
                                        }
                                    }
                                    else if (aliasDeviceIO.AliasDevice is StandardAliasDevice)
                                    {
                                        PdfLinkBase item1 = new PdfLinkBase()
                                        {
                                            LinkObject = global,
                                            LinkObjectText = global.Name + " (" + globalList.VariableContainerName + ")"
                                        };

                                        mStandardDeviceIOs.Add(new Tuple<IAliasDeviceIO, PdfLinkBase>(aliasDeviceIO, item1));
                                    }
                                }
                            }

                            //global variable
                            PdfLinkBase item3 = new PdfLinkBase()
                            {
                                LinkObject = global,
                                LinkObjectText = global.Name
                            };

                            // Row: the variable, its source cells, its target cells.
                            PdfLinkBaseInfo info = new PdfLinkBaseInfo();
                            info.Item = item3;
                            info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { item3 }));
                            info.Columns.Add(new PdfLinkBaseList(sourceColumn));
                            info.Columns.Add(new PdfLinkBaseList(targetColumn));

                            // A global reached again merges its usage cells into its first row by
                            // the column rule described in InitializeHashValueDefinition.
                            if (!mGlobalVariableToConnectionInfo.ContainsKey(global))
                            {
                                mGlobalVariableToConnectionInfo.Add(global, info);
                            }
                            else
                            {
                                for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                                {
                                    if (info.Columns.ElementAt(colIndex).Count > 0)
                                    {
                                        mGlobalVariableToConnectionInfo[global].Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each safety alias device in the application's folder, builds a row headed "Name
        /// (group caption)" and registers it under every backup/restore object whose SdsId matches
        /// the device; a device with no matching object gets no entry. All matching objects share
        /// this one row, which gains the option cells of each, so two matching objects with options
        /// set under the default branch give 1 + 4 + 4 = 9 columns.
        /// </summary>
        private void InitializeBackupRestore(SafetyApplication safety)
        {
            List<SafetyAliasDevice> aliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(mSafetyDsl.GetFolderNodeByModel(safety));
            foreach (SafetyAliasDevice aliasDevice in aliasDevices)
            {
                PdfLinkBase info1 = new PdfLinkBase()
                {
                    LinkObject = aliasDevice,
                    LinkObjectText = aliasDevice.Name + " (" + aliasDevice.GroupNode.Caption + ")"
                };

                PdfLinkBaseInfo info = new PdfLinkBaseInfo();
                info.Item = info1;
                info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { info1 }));

                // Zero, one or several objects may match a device; they are handled in list order.
                SafetyAliasDeviceBackupRestoreObject[] backupRestores = mTscEdit.SafetyAliasDeviceBackupRestoreObjectList.Where(x => x.SdsId == aliasDevice.SdsId).ToArray();

                foreach (var backupRestore in backupRestores)
                {
                    // The subtype decides which CRC options are printed: the two listed subtypes
                    // show only StoreProjectCrcInSlave, every other subtype shows all four.
                    switch (mTscEdit.TargetSystemSubType)
                    {
                        case @"EL6900":
                        case @"EL6930":
                            {
                                // Skip unless the device supports the option and the object has it
                                // set; supported but not set adds no column.
                                bool bSkip = (!aliasDevice.SupportsStoreProjectCrcInSlave) || (!backupRestore.StoreProjectCrcInSlave);
                                if (!bSkip)
                                {
                                    PdfLinkBase backupRestoreCrcInSlave = new PdfLinkBase()
                                    {
                                        LinkObject = backupRestore.StoreProjectCrcInSlave,
                                        LinkObjectText = "StoreProjectCrcInSlave",
                                        IsComboBox = true
                                    };

                                    info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { backupRestoreCrcInSlave }));
                                }
                            }
                            break;

                        default:
                            {
                                // Skip only when the device supports none of the four options or
                                // the object has none of them set; otherwise all four cells are
                                // added, including options that are false or unsupported.
                                bool bSkip = (!aliasDevice.SupportsStoreProjectCrcInSlave && !aliasDevice.SupportsStoreSlaveProjectCrcInMaster && !aliasDevice.SupportsStoreMasterProjectCrcInSlave && !aliasDevice.SupportsReadProjectCrcFromMaster)
                                         || (!backupRestore.StoreProjectCrcInSlave && !backupRestore.StoreSlaveProjectCrcInMaster && !backupRestore.StoreMasterProjectCrcInSlave && !backupRestore.ReadProjectCrcFromMaster);

                                if (!bSkip)
                                {
                                    // Each option cell links to its boolean value, is flagged as a
                                    // combo box, and uses the option's property name as text.
                                    PdfLinkBase backupRestoreCrcInSlave = new PdfLinkBase()
                                    {
                                        LinkObject = backupRestore.StoreProjectCrcInSlave,
                                        LinkObjectText = "StoreProjectCrcInSlave",
                                        IsComboBox = true
                                    };

                                    info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { backupRestoreCrcInSlave }));

                                    PdfLinkBase backupRestoreSlaveCrcInMaster = new PdfLinkBase()
                                    {
                                        LinkObject = backupRestore.StoreSlaveProjectCrcInMaster,
                                        LinkObjectText = "StoreSlaveProjectCrcInMaster",
                                        IsComboBox = true
                                    };

                                    info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { backupRestoreSlaveCrcInMaster }));

                                    PdfLinkBase backupRestoreMasterCrcInSlave = new PdfLinkBase()
                                    {
                                        LinkObject = backupRestore.StoreMasterProjectCrcInSlave,
                                        LinkObjectText = "StoreMasterProjectCrcInSlave",
                                        IsComboBox = true
                                    };

                                    info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { backupRestoreMasterCrcInSlave }));

                                    PdfLinkBase backupRestoreReadCrcFromMaster = new PdfLinkBase()
                                    {
                                        LinkObject = backupRestore.ReadProjectCrcFromMaster,
                                        LinkObjectText = "ReadProjectCrcFromMaster",
                                        IsComboBox = true
                                    };

                                    info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { backupRestoreReadCrcFromMaster }));
                                }
                            }
                            break;
                    }

                    // A key met again, in this or a later call, has this row's columns from index
                    // 1 appended to its stored row by position.
                    if (!mBackupRestoreToSafetyDeviceInfo.ContainsKey(backupRestore))
                    {
                        mBackupRestoreToSafetyDeviceInfo.Add(backupRestore, info);
                    }
                    else
                    {
                        for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                        {
                            if (info.Columns.ElementAt(colIndex).Count > 0)
                            {
                                mBackupRestoreToSafetyDeviceInfo[backupRestore].Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each row of the references view model for one application or user FB into a table
        /// row: reference text, assignment cells and usage cells.
        /// </summary>
        private void InitializeReferenceLinks(SafetyApplication safety, string modelName)
        {
            // The view model computes the references from the model and the project node; only its
            // ReferencesList is read here.
            ShowReferencesDialogViewModel refLinkModel = new ShowReferencesDialogViewModel(safety, mSafetyProjectNode);

            foreach (ShowReferencesDialogModelRow row in refLinkModel.ReferencesList)
            {
                List<PdfLinkBase> assignmentColumn = new List<PdfLinkBase>();
                List<PdfLinkBase> usageColumn = new List<PdfLinkBase>();

                //assignments
                foreach (ReferenceUsage item in row.Assignment)
                {
                    // Each cell links to the resolved object; an IO is replaced by its owning
                    // device so the link leads to the device table, and other objects, including
                    // those GetItemLinkObject passes through unchanged, link as they are.
                    object itemLinkObject = GetItemLinkObject(item.Item);
                    PdfLinkBase item1 = new PdfLinkBase()
                    {
                        LinkObject = itemLinkObject is IAliasDeviceIO ? ((IAliasDeviceIO)itemLinkObject).AliasDevice : itemLinkObject,
                        LinkObjectText = item.Name
                    };
                    assignmentColumn.Add(item1);
                }

                //usages
                foreach (ReferenceUsage item in row.Usage)
                {
                    object itemLinkObject = GetItemLinkObject(item.Item);
                    PdfLinkBase item1 = new PdfLinkBase()
                    {
                        LinkObject = itemLinkObject is IAliasDeviceIO ? ((IAliasDeviceIO)itemLinkObject).AliasDevice : itemLinkObject,
                        LinkObjectText = item.Name
                    };
                    usageColumn.Add(item1);
                }

                //reference 
                string variableReferenceText = String.Empty;
                // Text rule: with both sides filled, "Name (Type)", or just the type when the name
                // is empty; with one side filled, the name tagged Input or Output by the first
                // item on that side; otherwise, or when that item is no port, the text stays
                // empty. Example: name x, one assignment from an InPort and no usages gives "x ("
                // + PDF_Input + ")".
                if (assignmentColumn.Count == 0 || usageColumn.Count == 0)
                {
                    if (assignmentColumn.Count > 0)
                    {
                        ReferenceUsage usage = row.Assignment.ElementAt(0);
                        if (usage != null)
                        {
                            if (usage.Item is InPort)
                            {
                                variableReferenceText = row.VariableName.Value + " (" + mResources.GetString("PDF_Input") + ")";
                            }
                            else if (usage.Item is OutPort)
                            {
                                variableReferenceText = row.VariableName.Value + " (" + mResources.GetString("PDF_Output") + ")";
                            }
                        }
                    }
                    else if (usageColumn.Count > 0)
                    {
                        ReferenceUsage usage = row.Usage.ElementAt(0);
                        if (usage != null)
                        {
                            if (usage.Item is InPort)
                            {
                                variableReferenceText = row.VariableName.Value + " (" + mResources.GetString("PDF_Input") + ")";
                            }
                            else if (usage.Item is OutPort)
                            {
                                variableReferenceText = row.VariableName.Value + " (" + mResources.GetString("PDF_Output") + ")";
                            }
                        }
                    }
                }
                else
                {
                    variableReferenceText = String.IsNullOrEmpty(row.VariableName.Value) ? row.VariableType.Value : row.VariableName.Value + " (" + row.VariableType.Value + ")";
                }


                // The cell links to the view model row itself; that reference is also the merge
                // key below.
                PdfLinkBase info1 = new PdfLinkBase()
                {
                    LinkObject = row,
                    LinkObjectText = variableReferenceText,
                };

                PdfLinkBaseInfo info = new PdfLinkBaseInfo();
                info.Item = info1;
                info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { info1 }));
                info.Columns.Add(new PdfLinkBaseList(assignmentColumn));
                info.Columns.Add(new PdfLinkBaseList(usageColumn));

                // The first row of an application creates its list; an application whose view
                // model returned no rows gets no entry.
                if (!mSafetyApplicationToRefLinkInfo.ContainsKey(safety))
                {
                    mSafetyApplicationToRefLinkInfo.Add(safety, new List<PdfLinkBaseInfo>() { info });
                }
                else
                {
                    // Matches by reference, as LinkObject is typed object; a row seen again merges
                    // its assignment and usage cells, otherwise it is appended in view model
                    // order.
                    PdfLinkBaseInfo referenceLinkColInfo = mSafetyApplicationToRefLinkInfo[safety].Find(x => x.Item.LinkObject == info.Item.LinkObject);

                    if (referenceLinkColInfo != null)
                    {
                        int index = mSafetyApplicationToRefLinkInfo[safety].IndexOf(referenceLinkColInfo);

                        for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                        {
                            if (info.Columns.ElementAt(colIndex).Count > 0)
                            {
                                mSafetyApplicationToRefLinkInfo[safety].ElementAt(index).Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                            }
                        }
                    }
                    else
                    {
                        mSafetyApplicationToRefLinkInfo[safety].Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// Registers comments and port connection rows for one user FB model. Unlike
        /// InitializeSafetyApplication it builds no variable rows and no group port comments, and
        /// it uses the Meta port builders, which end every connection text with the user FB's
        /// file-name suffix.
        /// </summary>
        private void InitializeUserFB(SafetyApplication safety, string ufbName)
        {
            //safety application
            if (!string.IsNullOrEmpty(safety.Notes))
            {
                // The label is the localized user FB caption followed directly by the suffix, e.g.
                // caption + " (MyFb)".
                InitializeComment(safety, safety, mResources.GetString("PDF_UserFb") + ufbName, safety.Notes);
            }
            foreach (Comment comment in safety.Comments)
            {
                // Only free comments, attached to neither a function block nor a network, belong
                // to the model itself.
                if (comment.FunctionBlockBases.Count == 0 && comment.Networks.Count == 0)
                {
                    InitializeComment(safety, safety, mResources.GetString("PDF_UserFb") + ufbName, comment.Text);
                }
            }

            //items
            foreach (Network network in safety.Networks)
            {
                if (!string.IsNullOrEmpty(network.Notes))
                {
                    InitializeComment(safety, network, mResources.GetString("PDF_Network") + network.NetworkName, network.Notes);
                }
                foreach (Comment comment in network.Comments)
                {
                    // Comments attached to a function block are skipped at network level.
                    if (comment.FunctionBlockBases.Count == 0)
                    {
                        InitializeComment(safety, network, mResources.GetString("PDF_Network") + network.NetworkName, comment.Text);
                    }
                }
                foreach (FunctionBlockBase fb in network.FunctionBlockBases)
                {
                    if (!string.IsNullOrEmpty(fb.Notes))
                    {
                        InitializeComment(safety, fb, mResources.GetString("PDF_FB") + fb.InstanceName, fb.Notes);
                    }
                    foreach (Comment comment in fb.Comments)
                    {
                        // Every comment of the block is added without filter, one text cell each.
                        InitializeComment(safety, fb, mResources.GetString("PDF_FB") + fb.InstanceName, comment.Text);
                    }
                    foreach (InPort inport in fb.InPorts)
                    {
                        if (!string.IsNullOrEmpty(inport.Notes))
                        {
                            InitializeComment(safety, inport, mResources.GetString("PDF_InPort_Colon") + inport.PortName + " (" + inport.FbBase.InstanceName + ")", inport.Notes);
                        }
                        // The connection row is built whether or not the port has notes.
                        InitializeMetaInPort(inport, ufbName);
                    }
                    foreach (OutPort outport in fb.OutPorts)
                    {
                        if (!string.IsNullOrEmpty(outport.Notes))
                        {
                            InitializeComment(safety, outport, mResources.GetString("PDF_OutPort_Colon") + outport.PortName + " (" + outport.FbBase.InstanceName + ")", outport.Notes);
                        }
                        InitializeMetaOutPort(outport, ufbName);
                    }
                    // Parameter ports get comment rows only, no connection row.
                    foreach (ParameterPort paraPort in fb.ParameterPorts)
                    {
                        if (!string.IsNullOrEmpty(paraPort.Notes))
                        {
                            InitializeComment(safety, paraPort, mResources.GetString("PDF_ParameterPort_Colon") + paraPort.PortName + " (" + paraPort.FbBase.InstanceName + ")", paraPort.Notes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For one application: builds a row per local variable and records alias IO usages as
        /// InitializeGlobalVariable does, then registers comments for the application, its group
        /// alias ports, networks, blocks and ports, and builds connection rows for every in and out
        /// port.
        /// </summary>
        private void InitializeSafetyApplication(SafetyApplication safety, string group)
        {
            //variables
            foreach (Variable variable in safety.Variables)
            {
                List<PdfLinkBase> sourceColumn = new List<PdfLinkBase>();
                List<PdfLinkBase> targetColumn = new List<PdfLinkBase>();

                //sources
                foreach (VariableUsage usage in variable.SourceUsages.Usages)
                {
                    // Usages are classified by concrete class here, unlike the interface tests
                    // used for globals; a usage of any other class adds no cell.
                    if (usage is FbPortUsage)
                    {
                        IFbPortUsage fbPortUsage = usage as IFbPortUsage;
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = GetItemLinkObject(fbPortUsage),
                            LinkObjectText = mFbPortUsageResolver.ToString(fbPortUsage)
                        };
                        sourceColumn.Add(item);
                    }
                    else if (usage is GroupPortUsage)
                    {
                        IGroupPortUsage fbPortUsage = usage as IGroupPortUsage;
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = GetItemLinkObject(fbPortUsage),
                            LinkObjectText = mGroupPortUsageResolver.ToString(fbPortUsage) + " (" + mResources.GetString("PDF_GroupPort") + ")"
                        };
                        sourceColumn.Add(item);
                    }
                    else if (usage is AliasDeviceIoUsage)
                    {
                        IAliasDeviceIoUsage aliasUsage = usage as IAliasDeviceIoUsage;
                        IAliasDeviceIO aliasDeviceIO = (IAliasDeviceIO)GetItemLinkObject(aliasUsage);
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = aliasDeviceIO.AliasDevice,
                            LinkObjectText = mIoUsageResolver.ToString(aliasUsage)
                        };
                        sourceColumn.Add(item);

                        // The reverse item text is the variable name plus the group suffix, e.g.
                        // "x (G1)", so device tables show which application the variable belongs
                        // to.
                        if (aliasDeviceIO.AliasDevice is SafetyAliasDevice)
                        {
                            PdfLinkBase item1 = new PdfLinkBase()
                            {
                                LinkObject = variable,
                                LinkObjectText = variable.Name + group
                            };

                            if (!mSafetyDeviceIOs.ContainsKey(aliasDeviceIO))
                            {
                                mSafetyDeviceIOs.Add(aliasDeviceIO, new List<PdfLinkBase>() { item1 });
                            }
                            else
                            {
                                mSafetyDeviceIOs[aliasDeviceIO].Add(item1);
                            }
                        }
                        else if (aliasDeviceIO.AliasDevice is StandardAliasDevice)
                        {
                            PdfLinkBase item1 = new PdfLinkBase()
                            {
                                LinkObject = variable,
                                LinkObjectText = variable.Name + group
                            };

                            mStandardDeviceIOs.Add(new Tuple<IAliasDeviceIO, PdfLinkBase>(aliasDeviceIO, item1));
                        }
                    }
                }

                //targets
                foreach (VariableUsage usage in variable.TargetUsages.Usages)
                {
                    if (usage is FbPortUsage)
                    {
                        IFbPortUsage fbPortUsage = usage as IFbPortUsage;
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = GetItemLinkObject(fbPortUsage),
                            LinkObjectText = mFbPortUsageResolver.ToString(fbPortUsage)
                        };
                        targetColumn.Add(item);
                    }
                    else if (usage is GroupPortUsage)
                    {
                        IGroupPortUsage fbPortUsage = usage as IGroupPortUsage;
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = GetItemLinkObject(fbPortUsage),
                            LinkObjectText = mGroupPortUsageResolver.ToString(fbPortUsage) + " (" + mResources.GetString("PDF_GroupPort") + ")"
                        };
                        targetColumn.Add(item);
                    }
                    else if (usage is AliasDeviceIoUsage)
                    {
                        IAliasDeviceIoUsage aliasUsage = usage as IAliasDeviceIoUsage;
                        IAliasDeviceIO aliasDeviceIO = (IAliasDeviceIO)GetItemLinkObject(aliasUsage);
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = aliasDeviceIO.AliasDevice,
                            LinkObjectText = mIoUsageResolver.ToString(aliasUsage)
                        };
                        targetColumn.Add(item);

                        if (aliasDeviceIO.AliasDevice is SafetyAliasDevice)
                        {
                            PdfLinkBase item1 = new PdfLinkBase()
                            {
                                LinkObject = variable,
                                LinkObjectText = variable.Name + group
                            };

                            if (!mSafetyDeviceIOs.ContainsKey(aliasDeviceIO))
                            {
                                mSafetyDeviceIOs.Add(aliasDeviceIO, new List<PdfLinkBase>() { item1 });
                            }
                            else
                            {
                                mSafetyDeviceIOs[aliasDeviceIO].Add(item1);
                            }
                        }
                        else if (aliasDeviceIO.AliasDevice is StandardAliasDevice)
                        {
                            PdfLinkBase item1 = new PdfLinkBase()
                            {
                                LinkObject = variable,
                                LinkObjectText = variable.Name + group
                            };

                            mStandardDeviceIOs.Add(new Tuple<IAliasDeviceIO, PdfLinkBase>(aliasDeviceIO, item1));
                        }
                    }
                }

                //local variable
                PdfLinkBase item2 = new PdfLinkBase()
                {
                    LinkObject = variable,
                    LinkObjectText = variable.Name
                };

                // Row: the variable, its source cells, its target cells; a variable met again
                // merges by the usual column rule.
                PdfLinkBaseInfo info = new PdfLinkBaseInfo();
                info.Item = item2;
                info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { item2 }));
                info.Columns.Add(new PdfLinkBaseList(sourceColumn));
                info.Columns.Add(new PdfLinkBaseList(targetColumn));

                if (!mLocalVariableToConnectionInfo.ContainsKey(variable))
                {
                    mLocalVariableToConnectionInfo.Add(variable, info);
                }
                else
                {
                    for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                    {
                        if (info.Columns.ElementAt(colIndex).Count > 0)
                        {
                            mLocalVariableToConnectionInfo[variable].Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                        }
                    }
                }
            }

            //safety
            if (!string.IsNullOrEmpty(safety.Notes))
            {
                // Notes and each free comment use the same label, so the application's row keeps
                // that label and gathers all texts.
                InitializeComment(safety, safety, mResources.GetString("PDF_TwinSAFEGroup") + mSafetyDsl.GetModelName(safety), safety.Notes);
            }
            foreach (Comment comment in safety.Comments)
            {
                if (comment.FunctionBlockBases.Count == 0 && comment.Networks.Count == 0)
                {
                    InitializeComment(safety, safety, mResources.GetString("PDF_TwinSAFEGroup") + mSafetyDsl.GetModelName(safety), comment.Text);
                }
            }
            foreach (TwinSAFEGroupAliasPort port in safety.TwinSAFEGroupAliasPorts)
            {
                if (!string.IsNullOrEmpty(port.Notes))
                {
                    InitializeComment(safety, port, mResources.GetString("PDF_GroupPort") + port.Name, port.Notes);
                }
                // Each group port usage exposes a variable; a variable with a comment is
                // registered under its own element, labelled with the group port usage's display
                // name.
                foreach (GroupPortUsage usages in port.GroupPortUsages)
                {
                    if (!string.IsNullOrEmpty(usages.Variable.Comment))
                    {
                        InitializeComment(safety, usages.Variable, mResources.GetString("PDF_Variable") + " (" + mResources.GetString("PDF_GroupPort") + "):" + usages.DisplayName, usages.Variable.Comment);
                    }
                }
            }

            //items
            foreach (Network network in safety.Networks)
            {
                if (!string.IsNullOrEmpty(network.Notes))
                {
                    InitializeComment(safety, network, mResources.GetString("PDF_Network") + network.NetworkName, network.Notes);
                }
                foreach (Comment comment in network.Comments)
                {
                    if (comment.FunctionBlockBases.Count == 0)
                    {
                        InitializeComment(safety, network, mResources.GetString("PDF_Network") + network.NetworkName, comment.Text);
                    }
                }
                foreach (FunctionBlockBase fb in network.FunctionBlockBases)
                {
                    if (!string.IsNullOrEmpty(fb.Notes))
                    {
                        InitializeComment(safety, fb, mResources.GetString("PDF_FB") + fb.InstanceName, fb.Notes);
                    }
                    foreach (Comment comment in fb.Comments)
                    {
                        InitializeComment(safety, fb, mResources.GetString("PDF_FB") + fb.InstanceName, comment.Text);
                    }
                    foreach (InPort inport in fb.InPorts)
                    {
                        if (!string.IsNullOrEmpty(inport.Notes))
                        {
                            InitializeComment(safety, inport, mResources.GetString("PDF_InPort_Colon") + inport.PortName + " (" + inport.FbBase.InstanceName + ")", inport.Notes);
                        }
                        // InitializeInPort resolves cross-application references through this
                        // application's GlobalRefLinkResolver, which Initialize sets for the
                        // duration of this call.
                        InitializeInPort(inport);
                    }
                    foreach (OutPort outport in fb.OutPorts)
                    {
                        if (!string.IsNullOrEmpty(outport.Notes))
                        {
                            InitializeComment(safety, outport, mResources.GetString("PDF_OutPort_Colon") + outport.PortName + " (" + outport.FbBase.InstanceName + ")", outport.Notes);
                        }
                        InitializeOutPort(outport);
                    }
                    foreach (ParameterPort paraPort in fb.ParameterPorts)
                    {
                        if (!string.IsNullOrEmpty(paraPort.Notes))
                        {
                            InitializeComment(safety, paraPort, mResources.GetString("PDF_ParameterPort_Colon") + paraPort.PortName + " (" + paraPort.FbBase.InstanceName + ")", paraPort.Notes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one text cell for an element, creating its row on the first call and appending on
        /// later ones, and records the element in the application's comment list. The label of the
        /// first call stays in column 0; later labels are dropped. Example: a block with notes and
        /// two comments ends as [label],[notes, text1, text2].
        /// </summary>
        private void InitializeComment(SafetyApplication safety, ModelElement element, string elementName, string text)
        {
            List<PdfLinkBase> textColumn = new List<PdfLinkBase>();

            PdfLinkBase item = new PdfLinkBase()
            {
                LinkObject = element,
                LinkObjectText = elementName
            };

            // Only the label cell is a link; the text cell is marked as not one, though it still
            // records the element.
            PdfLinkBase textItem = new PdfLinkBase()
            {
                HaveLink = false,
                LinkObject = element,
                LinkObjectText = text
            };
            textColumn.Add(textItem);

            //comment table
            if (!SafetyApplicationToModelElementInfo.ContainsKey(safety))
            {
                SafetyApplicationToModelElementInfo.Add(safety, new List<ModelElement>() { element });
            }
            else if (!SafetyApplicationToModelElementInfo[safety].Contains(element))
            {
                SafetyApplicationToModelElementInfo[safety].Add(element);
            }

            PdfLinkBaseInfo info = new PdfLinkBaseInfo();
            info.Item = item;
            info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { item }));
            info.Columns.Add(new PdfLinkBaseList(textColumn));

            // First comment creates the element's row; later ones fall through to the append
            // branch below.
            if (!mModelElementToCommentInfo.ContainsKey(element))
            {
                mModelElementToCommentInfo.Add(element, info);
            }
            else
            {
                for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                {
                    if (info.Columns.ElementAt(colIndex).Count > 0)
                    {
                        // PdfLinkBases, which DrawTable reads, and the column itself are separate lists, so
                        // the text goes into both once.
                        mModelElementToCommentInfo[element].Columns.ElementAt(colIndex).PdfLinkBases.AddRange(info.Columns.ElementAt(colIndex));
                        mModelElementToCommentInfo[element].Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the connection row of an in port inside a user FB: linked out ports via direct
        /// and local reference links, plus the variables attached through port usages, each text
        /// ending with the user FB suffix. The third column is created but left empty.
        /// </summary>
        private void InitializeMetaInPort(InPort inp, string ufbName)
        {
            OutPort outp = null;
            List<PdfLinkBase> textColumn = new List<PdfLinkBase>();
            List<PdfLinkBase> connectionColumn = new List<PdfLinkBase>();

            // The Count check skips the role lookup for an empty relationship. GetLinkedElements
            // returns the elements linked to the port through the collection's source role, and
            // the as-cast drops any that are not out ports.
            if (inp.TargetFunctionBlockPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = inp.TargetFunctionBlockPorts.SourceDomainRole.GetLinkedElements(inp);
                for (int i = 0; i < elements.Count; i++)
                {
                    outp = elements[i] as OutPort;

                    if (outp != null)
                    {
                        // Text is Network.Instance.Port plus suffix, e.g. "N1.FB1.Q (MyFb)"; the
                        // cell links to the other block, not its port.
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = outp.FunctionBlockBase,
                            LinkObjectText = outp.FunctionBlockBase.Network.NetworkName + "." + outp.FunctionBlockBase.InstanceName + "." + outp.PortName + ufbName
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            // Same walk over the source-side relationship collection.
            if (inp.SourceFunctionBlockPorts.Count > 0)
            {

                LinkedElementCollection<ModelElement> elements = inp.SourceFunctionBlockPorts.SourceDomainRole.GetLinkedElements(inp);
                for (int i = 0; i < elements.Count; i++)
                {
                    outp = elements[i] as OutPort;

                    if (outp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = outp.FunctionBlockBase,
                            LinkObjectText = outp.FunctionBlockBase.Network.NetworkName + "." + outp.FunctionBlockBase.InstanceName + "." + outp.PortName + ufbName
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            // Local reference links show the linked port's LocalReferenceLinkPath instead of
            // building Network.Instance.Port.
            if (inp.LocalRefLinkTargetFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = inp.LocalRefLinkTargetFBPorts.SourceDomainRole.GetLinkedElements(inp);
                for (int i = 0; i < elements.Count; i++)
                {
                    outp = elements[i] as OutPort;

                    if (outp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = outp.FunctionBlockBase,
                            LinkObjectText = outp.LocalReferenceLinkPath + ufbName
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            if (inp.LocalRefLinkSourceFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = inp.LocalRefLinkSourceFBPorts.SourceDomainRole.GetLinkedElements(inp);
                for (int i = 0; i < elements.Count; i++)
                {
                    outp = elements[i] as OutPort;

                    if (outp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = outp.FunctionBlockBase,
                            LinkObjectText = outp.LocalReferenceLinkPath + ufbName
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            // Each variable attached to the port gets a cell, and its comment, if any, is
            // registered under the port's application.
            foreach (FbPortUsage usage in inp.FbPortUsages)
            {
                PdfLinkBase item = new PdfLinkBase()
                {
                    LinkObject = usage.Variable,
                    LinkObjectText = usage.DisplayName + ufbName
                };
                connectionColumn.Add(item);

                if (!string.IsNullOrEmpty(usage.Variable.Comment))
                {
                    InitializeComment(inp.SafetyApplication, usage.Variable, mResources.GetString("PDF_Variable_Colon") + usage.DisplayName, usage.Variable.Comment);
                }
            }

            //fb 
            PdfLinkBase item2 = new PdfLinkBase()
            {
                LinkObject = inp.FbBase,
                LinkObjectText = mResources.GetString("PDF_InPort_Colon") + " " + inp.PortName
            };

            // The label is the localized in-port caption, a space and the port name; it links to
            // the owning block.
            PdfLinkBaseInfo info = new PdfLinkBaseInfo();
            info.Item = item2;
            info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { item2 }));
            info.Columns.Add(new PdfLinkBaseList(connectionColumn));
            info.Columns.Add(new PdfLinkBaseList(textColumn));

            // A port met again merges its cells by the usual column rule.
            if (!mFunctionBlockPortToConnectionInfo.ContainsKey(inp))
            {
                mFunctionBlockPortToConnectionInfo.Add(inp, info);
            }
            else
            {
                for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                {
                    if (info.Columns.ElementAt(colIndex).Count > 0)
                    {
                        mFunctionBlockPortToConnectionInfo[inp].Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of InitializeMetaInPort for out ports: looks for linked InPort elements and fills
        /// the third column with a count cell when there are two or more connections.
        /// </summary>
        private void InitializeMetaOutPort(OutPort outp, string ufbName)
        {
            InPort inp = null;
            List<PdfLinkBase> textColumn = new List<PdfLinkBase>();
            List<PdfLinkBase> connectionColumn = new List<PdfLinkBase>();

            // Each linked in port shows as Network.Instance.Port plus the user FB suffix and links
            // to its block.
            if (outp.SourceFunctionBlockPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = outp.SourceFunctionBlockPorts.SourceDomainRole.GetLinkedElements(outp);
                for (int i = 0; i < elements.Count; i++)
                {
                    inp = elements[i] as InPort;

                    if (inp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase();
                        item.LinkObject = inp.FunctionBlockBase;
                        item.LinkObjectText = inp.FunctionBlockBase.Network.NetworkName + "." + inp.FunctionBlockBase.InstanceName + "." + inp.PortName + ufbName;
                        connectionColumn.Add(item);
                    }
                }
            }

            if (outp.TargetFunctionBlockPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = outp.TargetFunctionBlockPorts.SourceDomainRole.GetLinkedElements(outp);
                for (int i = 0; i < elements.Count; i++)
                {
                    inp = elements[i] as InPort;

                    if (inp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase();
                        item.LinkObject = inp.FunctionBlockBase;
                        item.LinkObjectText = inp.FunctionBlockBase.Network.NetworkName + "." + inp.FunctionBlockBase.InstanceName + "." + inp.PortName + ufbName;
                        connectionColumn.Add(item);
                    }
                }
            }

            if (outp.LocalRefLinkTargetFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = outp.LocalRefLinkTargetFBPorts.SourceDomainRole.GetLinkedElements(outp);
                for (int i = 0; i < elements.Count; i++)
                {
                    inp = elements[i] as InPort;

                    if (inp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = inp.FunctionBlockBase,
                            LinkObjectText = inp.LocalReferenceLinkPath + ufbName
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            if (outp.LocalRefLinkSourceFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = outp.LocalRefLinkSourceFBPorts.SourceDomainRole.GetLinkedElements(outp);
                for (int i = 0; i < elements.Count; i++)
                {
                    inp = elements[i] as InPort;

                    if (inp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = inp.FunctionBlockBase,
                            LinkObjectText = inp.LocalReferenceLinkPath + ufbName
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            // Variables attached to the out port add cells and register their comments as in the
            // in-port version.
            foreach (FbPortUsage usage in outp.FbPortUsages)
            {
                PdfLinkBase item = new PdfLinkBase()
                {
                    LinkObject = usage.Variable,
                    LinkObjectText = usage.DisplayName + ufbName
                };
                connectionColumn.Add(item);

                if (!string.IsNullOrEmpty(usage.Variable.Comment))
                {
                    InitializeComment(outp.SafetyApplication, usage.Variable, mResources.GetString("PDF_Variable_Colon") + usage.DisplayName, usage.Variable.Comment);
                }
            }

            //fb group
            if (connectionColumn.Count > 1)
            {
                // Only with two or more connections: the text is the count and the localized
                // connections caption, e.g. "3 " + PDF_Connections; LinkObject pairs the same
                // connection list instance with the port.
                PdfLinkBase groupItem = new PdfLinkBase()
                {
                    LinkObject = new Tuple<List<PdfLinkBase>, OutPort>(connectionColumn, outp),
                    LinkObjectText = connectionColumn.Count.ToString() + " " + mResources.GetString("PDF_Connections")
                };
                textColumn.Add(groupItem);
            }

            //fb 
            PdfLinkBase item2 = new PdfLinkBase()
            {
                LinkObject = outp.FbBase,
                LinkObjectText = mResources.GetString("PDF_OutPort_Colon") + " " + outp.PortName
            };

            // Row: port label, connection cells, count cell or empty column.
            PdfLinkBaseInfo info = new PdfLinkBaseInfo();
            info.Item = item2;
            info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { item2 }));
            info.Columns.Add(new PdfLinkBaseList(connectionColumn));
            info.Columns.Add(new PdfLinkBaseList(textColumn));

            if (!mFunctionBlockPortToConnectionInfo.ContainsKey(outp))
            {
                mFunctionBlockPortToConnectionInfo.Add(outp, info);
            }
            else
            {
                for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                {
                    if (info.Columns.ElementAt(colIndex).Count > 0)
                    {
                        mFunctionBlockPortToConnectionInfo[outp].Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                    }
                }
            }
        }


        /// <summary>
        /// Builds the two-column connection row of an in port in a safety application: direct and
        /// local reference links to out ports, globals referenced by name, out ports of other
        /// applications reached through port references, and the counterparts of every variable
        /// usage. Texts end with the group suffix of the other side's application, e.g. "N1.FB1.Q
        /// (G2)".
        /// </summary>
        private void InitializeInPort(InPort inp)
        {
            OutPort outp = null;
            List<PdfLinkBase> connectionColumn = new List<PdfLinkBase>();
            if (inp.TargetFunctionBlockPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = inp.TargetFunctionBlockPorts.SourceDomainRole.GetLinkedElements(inp);
                for (int i = 0; i < elements.Count; i++)
                {
                    outp = elements[i] as OutPort;

                    if (outp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase();
                        item.LinkObject = outp.FunctionBlockBase;
                        item.LinkObjectText = outp.FunctionBlockBase.Network.NetworkName + "." + outp.FunctionBlockBase.InstanceName + "." + outp.PortName + GetSafetyApplicationGroupName(outp.FunctionBlockBase.Network.SafetyApplication);
                        connectionColumn.Add(item);
                    }
                }
            }
            // Same walk over the source-side relationship collection.
            if (inp.SourceFunctionBlockPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = inp.SourceFunctionBlockPorts.SourceDomainRole.GetLinkedElements(inp);
                for (int i = 0; i < elements.Count; i++)
                {
                    outp = elements[i] as OutPort;

                    if (outp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase();
                        item.LinkObject = outp.FunctionBlockBase;
                        item.LinkObjectText = outp.FunctionBlockBase.Network.NetworkName + "." + outp.FunctionBlockBase.InstanceName + "." + outp.PortName + GetSafetyApplicationGroupName(outp.FunctionBlockBase.Network.SafetyApplication);
                        connectionColumn.Add(item);
                    }
                }
            }
            // Each reference is resolved by display name; only the first matching global is
            // linked, shown as "Name (container)", and an unresolved name adds nothing.
            if (inp.FbPortGlobalVariableReferences.Count > 0)
            {
                foreach (FbPortGlobalVariableReference fbPortGlobalRef in inp.FbPortGlobalVariableReferences)
                {
                    IEnumerable<GlobalVariable> globalVariables = mGlobalVariableReferenceResolver.Resolve<GlobalVariable>(fbPortGlobalRef.DisplayName);

                    if (globalVariables != null && globalVariables.Count() > 0)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = globalVariables.ElementAt(0),
                            LinkObjectText = fbPortGlobalRef.DisplayName + " (" + globalVariables.ElementAt(0).GlobalVariableList.VariableContainerName + ")"
                        };
                        connectionColumn.Add(item);
                    }
                }
            }
            // Resolved through the application's GlobalRefLinkResolver, set by Initialize; only
            // out ports that belong to a different application are kept.
            if (inp.FunctionBlockPortReferences.Count > 0)
            {
                foreach (FunctionBlockPortReference fbPortRef in inp.FunctionBlockPortReferences)
                {
                    outp = inp.SafetyApplication.GlobalRefLinkResolver.Resolve(fbPortRef) as OutPort;

                    if (outp != null && inp.SafetyApplication != outp.SafetyApplication)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = outp.FunctionBlockBase,
                            LinkObjectText = outp.LocalReferenceLinkPath + GetSafetyApplicationGroupName(outp.FunctionBlockBase.Network.SafetyApplication)
                        };
                        connectionColumn.Add(item);
                    }
                }
            }
            // Local reference links show the linked port's LocalReferenceLinkPath plus its
            // application's suffix.
            if (inp.LocalRefLinkTargetFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = inp.LocalRefLinkTargetFBPorts.SourceDomainRole.GetLinkedElements(inp);
                for (int i = 0; i < elements.Count; i++)
                {
                    outp = elements[i] as OutPort;

                    if (outp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = outp.FunctionBlockBase,
                            LinkObjectText = outp.LocalReferenceLinkPath + GetSafetyApplicationGroupName(outp.FunctionBlockBase.Network.SafetyApplication)
                        };
                        connectionColumn.Add(item);
                    }
                }
            }
            if (inp.LocalRefLinkSourceFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = inp.LocalRefLinkSourceFBPorts.SourceDomainRole.GetLinkedElements(inp);
                for (int i = 0; i < elements.Count; i++)
                {
                    outp = elements[i] as OutPort;

                    if (outp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = outp.FunctionBlockBase,
                            LinkObjectText = outp.LocalReferenceLinkPath + GetSafetyApplicationGroupName(outp.FunctionBlockBase.Network.SafetyApplication)
                        };
                        connectionColumn.Add(item);
                    }
                }
            }
            // For each usage of the port, the counterpart usages from GetCounterParts are split by
            // class: alias IOs, group ports and other block ports.
            foreach (FbPortUsage usage in inp.FbPortUsages)
            {
                IEnumerable<AliasDeviceIoUsage> counterPartsAlias = usage.GetCounterParts<AliasDeviceIoUsage>();
                IEnumerable<GroupPortUsage> counterPartsGroup = usage.GetCounterParts<GroupPortUsage>();
                IEnumerable<FbPortUsage> counterPartsFb = usage.GetCounterParts<FbPortUsage>();

                //alias device usages
                foreach (AliasDeviceIoUsage alias in counterPartsAlias)
                {
                    // Resolved with the plain IO resolver, so no multi-setting lookup applies
                    // here; the result must not be null, as its device is read next.
                    IAliasDeviceIO resolvedAlias = mIoUsageResolver.Resolve<IAliasDeviceIO>(alias);
                    PdfLinkBase item = new PdfLinkBase()
                    {
                        LinkObject = resolvedAlias.AliasDevice,
                        LinkObjectText = alias.DisplayName + " (" + mIoUsageResolver.ToString(alias) + ")"
                    };
                    connectionColumn.Add(item);
                }

                //group usages
                foreach (GroupPortUsage group in counterPartsGroup)
                {
                    TwinSAFEGroupAliasPort port = group.TwinSAFEGroupAliasPort;
                    // Group port counterparts link back to this port's own block, with the group
                    // port caption and resolver text in parentheses.
                    PdfLinkBase item = new PdfLinkBase()
                    {
                        LinkObject = inp.FunctionBlockBase,
                        LinkObjectText = group.DisplayName + " (" + mResources.GetString("PDF_GroupPort_Colon") + mGroupPortUsageResolver.ToString(group) + ")"
                    };
                    connectionColumn.Add(item);
                }

                //fb port usages
                foreach (FbPortUsage fbUsage in counterPartsFb)
                {
                    // Only out-port counterparts add a cell, but the counterpart variable's
                    // comment is registered either way.
                    outp = fbUsage.UsingObject as OutPort;
                    if (outp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = fbUsage.Variable,
                            LinkObjectText = fbUsage.DisplayName + " (" + outp.FunctionBlockBase.Network.NetworkName + "." + outp.FunctionBlockBase.InstanceName + "." + outp.PortName + GetSafetyApplicationGroupName(fbUsage.SafetyApplication) + ")"
                        };
                        connectionColumn.Add(item);
                    }
                    if (!string.IsNullOrEmpty(fbUsage.Variable.Comment))
                    {
                        InitializeComment(inp.SafetyApplication, fbUsage.Variable, mResources.GetString("PDF_Variable_Colon") + fbUsage.DisplayName, fbUsage.Variable.Comment);
                    }
                }
            }

            //fb 
            PdfLinkBase item2 = new PdfLinkBase()
            {
                LinkObject = inp.FbBase,
                LinkObjectText = mResources.GetString("PDF_InPort_Colon") + " " + inp.PortName
            };

            // Only two columns, unlike the three of out-port and meta in-port rows.
            PdfLinkBaseInfo info = new PdfLinkBaseInfo();
            info.Item = item2;
            info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { item2 }));
            info.Columns.Add(new PdfLinkBaseList(connectionColumn));

            // A port met again merges its connection cells by the usual column rule.
            if (!mFunctionBlockPortToConnectionInfo.ContainsKey(inp))
            {
                mFunctionBlockPortToConnectionInfo.Add(inp, info);
            }
            else
            {
                for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                {
                    if (info.Columns.ElementAt(colIndex).Count > 0)
                    {
                        mFunctionBlockPortToConnectionInfo[inp].Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of InitializeInPort for out ports: looks for linked InPort elements and in-port
        /// counterparts, and adds the count cell of InitializeMetaOutPort as a third column.
        /// </summary>
        private void InitializeOutPort(OutPort outp)
        {
            InPort inp = null;
            List<PdfLinkBase> connectionColumn = new List<PdfLinkBase>();
            List<PdfLinkBase> textColumn = new List<PdfLinkBase>();

            if (outp.SourceFunctionBlockPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = outp.SourceFunctionBlockPorts.SourceDomainRole.GetLinkedElements(outp);
                for (int i = 0; i < elements.Count; i++)
                {
                    inp = elements[i] as InPort;

                    if (inp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase();
                        item.LinkObject = inp.FunctionBlockBase;
                        item.LinkObjectText = inp.FunctionBlockBase.Network.NetworkName + "." + inp.FunctionBlockBase.InstanceName + "." + inp.PortName + GetSafetyApplicationGroupName(inp.FunctionBlockBase.Network.SafetyApplication);
                        connectionColumn.Add(item);
                    }
                }
            }

            if (outp.TargetFunctionBlockPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = outp.TargetFunctionBlockPorts.SourceDomainRole.GetLinkedElements(outp);
                for (int i = 0; i < elements.Count; i++)
                {
                    inp = elements[i] as InPort;

                    if (inp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase();
                        item.LinkObject = inp.FunctionBlockBase;
                        item.LinkObjectText = inp.FunctionBlockBase.Network.NetworkName + "." + inp.FunctionBlockBase.InstanceName + "." + inp.PortName + GetSafetyApplicationGroupName(inp.FunctionBlockBase.Network.SafetyApplication);
                        connectionColumn.Add(item);
                    }
                }
            }

            // Globals referenced by name are resolved as for in ports; only the first match is
            // linked.
            if (outp.FbPortGlobalVariableReferences.Count > 0)
            {
                foreach (FbPortGlobalVariableReference fbPortGlobalRef in outp.FbPortGlobalVariableReferences)
                {
                    IEnumerable<GlobalVariable> globalVariables = mGlobalVariableReferenceResolver.Resolve<GlobalVariable>(fbPortGlobalRef.DisplayName);

                    if (globalVariables != null && globalVariables.Count() > 0)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = globalVariables.ElementAt(0),
                            LinkObjectText = fbPortGlobalRef.DisplayName + " (" + globalVariables.ElementAt(0).GlobalVariableList.VariableContainerName + ")"
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            if (outp.FunctionBlockPortReferences.Count > 0)
            {
                foreach (FunctionBlockPortReference fbPortRef in outp.FunctionBlockPortReferences)
                {
                    // Kept only when the resolved in port belongs to a different application.
                    inp = outp.SafetyApplication.GlobalRefLinkResolver.Resolve(fbPortRef) as InPort;

                    if (inp != null && inp.SafetyApplication != outp.SafetyApplication)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = inp.FunctionBlockBase,
                            LinkObjectText = inp.LocalReferenceLinkPath + GetSafetyApplicationGroupName(inp.FunctionBlockBase.Network.SafetyApplication)
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            if (outp.LocalRefLinkTargetFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = outp.LocalRefLinkTargetFBPorts.SourceDomainRole.GetLinkedElements(outp);
                for (int i = 0; i < elements.Count; i++)
                {
                    inp = elements[i] as InPort;

                    if (inp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = inp.FunctionBlockBase,
                            LinkObjectText = inp.LocalReferenceLinkPath + GetSafetyApplicationGroupName(inp.FunctionBlockBase.Network.SafetyApplication)
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            if (outp.LocalRefLinkSourceFBPorts.Count > 0)
            {
                LinkedElementCollection<ModelElement> elements = outp.LocalRefLinkSourceFBPorts.SourceDomainRole.GetLinkedElements(outp);
                for (int i = 0; i < elements.Count; i++)
                {
                    inp = elements[i] as InPort;

                    if (inp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = inp.FunctionBlockBase,
                            LinkObjectText = inp.LocalReferenceLinkPath + GetSafetyApplicationGroupName(inp.FunctionBlockBase.Network.SafetyApplication)
                        };
                        connectionColumn.Add(item);
                    }
                }
            }

            // Counterparts are split by class as in InitializeInPort, with in ports taking the
            // place of out ports.
            foreach (FbPortUsage usage in outp.FbPortUsages)
            {
                IEnumerable<AliasDeviceIoUsage> counterPartsAlias = usage.GetCounterParts<AliasDeviceIoUsage>();
                IEnumerable<GroupPortUsage> counterPartsGroup = usage.GetCounterParts<GroupPortUsage>();
                IEnumerable<FbPortUsage> counterPartsFb = usage.GetCounterParts<FbPortUsage>();

                //alias device usages
                foreach (AliasDeviceIoUsage alias in counterPartsAlias)
                {
                    IAliasDeviceIO resolvedAlias = mIoUsageResolver.Resolve<IAliasDeviceIO>(alias);
                    PdfLinkBase item = new PdfLinkBase()
                    {
                        LinkObject = resolvedAlias.AliasDevice,
                        LinkObjectText = alias.DisplayName + " (" + mIoUsageResolver.ToString(alias) + ")"
                    };
                    connectionColumn.Add(item);
                }

                //group usages
                foreach (GroupPortUsage group in counterPartsGroup)
                {
                    TwinSAFEGroupAliasPort port = group.TwinSAFEGroupAliasPort;
                    PdfLinkBase item = new PdfLinkBase()
                    {
                        LinkObject = outp.FunctionBlockBase,
                        LinkObjectText = group.DisplayName + " (" + mResources.GetString("PDF_GroupPort_Colon") + mGroupPortUsageResolver.ToString(group) + ")"
                    };
                    connectionColumn.Add(item);
                }

                //fb port usages
                foreach (FbPortUsage fbUsage in counterPartsFb)
                {
                    inp = fbUsage.UsingObject as InPort;
                    if (inp != null)
                    {
                        PdfLinkBase item = new PdfLinkBase()
                        {
                            LinkObject = fbUsage.Variable,
                            LinkObjectText = fbUsage.DisplayName + " (" + inp.FunctionBlockBase.Network.NetworkName + "." + inp.FunctionBlockBase.InstanceName + "." + inp.PortName + GetSafetyApplicationGroupName(fbUsage.SafetyApplication) + ")"
                        };
                        connectionColumn.Add(item);
                    }
                    if (!string.IsNullOrEmpty(fbUsage.Variable.Comment))
                    {
                        InitializeComment(outp.SafetyApplication, fbUsage.Variable, mResources.GetString("PDF_Variable_Colon") + fbUsage.DisplayName, fbUsage.Variable.Comment);
                    }
                }
            }

            //fb group
            if (connectionColumn.Count > 1)
            {
                // Same count cell as in InitializeMetaOutPort; the count includes global,
                // cross-application and counterpart cells.
                PdfLinkBase groupItem = new PdfLinkBase()
                {
                    LinkObject = new Tuple<List<PdfLinkBase>, OutPort>(connectionColumn, outp),
                    LinkObjectText = connectionColumn.Count.ToString() + " " + mResources.GetString("PDF_Connections")
                };
                textColumn.Add(groupItem);
            }

            //fb 
            PdfLinkBase item2 = new PdfLinkBase()
            {
                LinkObject = outp.FbBase,
                LinkObjectText = mResources.GetString("PDF_OutPort_Colon") + " " + outp.PortName
            };

            PdfLinkBaseInfo info = new PdfLinkBaseInfo();
            info.Item = item2;
            info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { item2 }));
            info.Columns.Add(new PdfLinkBaseList(connectionColumn));
            info.Columns.Add(new PdfLinkBaseList(textColumn));

            // A port met again merges its connection and count cells by the usual column rule.
            if (!mFunctionBlockPortToConnectionInfo.ContainsKey(outp))
            {
                mFunctionBlockPortToConnectionInfo.Add(outp, info);
            }
            else
            {
                for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                {
                    if (info.Columns.ElementAt(colIndex).Count > 0)
                    {
                        mFunctionBlockPortToConnectionInfo[outp].Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                    }
                }
            }
        }

        /// <summary>
        /// Turns mSafetyDeviceIOs into device rows. Entries are ordered by IO name and then grouped
        /// by device; GroupBy keeps that order, so devices appear in the order of their
        /// alphabetically first IO and rows inside a device stay sorted. Example: D1 with IOs B and
        /// A and D2 with C gives D1 rows [A, B] then D2 rows [C].
        /// </summary>
        private void InitializeSafetyAliasDevices()
        {
            foreach (IGrouping<AliasDevice, KeyValuePair<IAliasDeviceIO, List<PdfLinkBase>>> device in mSafetyDeviceIOs.OrderBy(x => x.Key.Name).GroupBy(x => x.Key.AliasDevice))
            {
                List<PdfLinkBaseInfo> infos = new List<PdfLinkBaseInfo>();

                foreach (KeyValuePair<IAliasDeviceIO, List<PdfLinkBase>> io in device)
                {
                    List<PdfLinkBase> textColumn = new List<PdfLinkBase>();
                    PdfLinkBase io1 = new PdfLinkBase()
                    {
                        LinkObject = io.Key,
                        LinkObjectText = io.Key.Name
                    };

                    // Column 1 holds every variable item recorded for the IO, one per usage.
                    textColumn.AddRange(io.Value);

                    PdfLinkBaseInfo info = new PdfLinkBaseInfo();
                    info.Item = io1;
                    info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { io1 }));
                    info.Columns.Add(new PdfLinkBaseList(textColumn));

                    // Merges into an existing row for the same IO object, by reference, if one is
                    // already in this device's list.
                    PdfLinkBaseInfo info1 = infos.FirstOrDefault(x => x.Item.LinkObject == io.Key);

                    if (info1 != null)
                    {
                        int index = infos.IndexOf(info1);
                        infos[index].Columns.ElementAt(1).AddRange(io.Value);
                    }
                    else
                    {
                        infos.Add(info);
                    }
                }

                // A device key is added once per group; AddRange applies only when the key was
                // already present.
                if (!mAliasDeviceToConnectionInfo.ContainsKey(device.Key))
                {
                    mAliasDeviceToConnectionInfo.Add(device.Key, infos);
                }
                else if (infos.Count > 0)
                {
                    mAliasDeviceToConnectionInfo[device.Key].AddRange(infos);
                }
            }
        }

        private void InitializeLocalSafetyAliasDevice()
        {
            // ToList iterates a snapshot of the local safety devices, each handled by
            // InitializeInternalProcessImageInfoData.
            foreach (SafetyAliasDevice aliasDevice in mTscEdit.LocalSafetyAliasDevices.ToList())
            {
                InitializeInternalProcessImageInfoData(aliasDevice);
            }
        }

        /// <summary>
        /// Creates the process image view model of one local device, keeps it in
        /// LocalSafeProcessImageTabViewModels, and adds name/type/size/position rows for entries
        /// flagged MapInfoData.
        /// </summary>
        private void InitializeInternalProcessImageInfoData(SafetyAliasDevice aliasDevice)
        {
            //save being initializeed LocalSafeProcessImageTabViewModel and Alias Devices
            LocalSafeProcessImageTabViewModel localSpi = new LocalSafeProcessImageTabViewModel(null, aliasDevice);
            LocalSafeProcessImageTabViewModels.Add(new Tuple<LocalSafeProcessImageTabViewModel, SafetyAliasDevice>(localSpi, aliasDevice));

            // Internal IOs of direction In that carry any SafetyAny bit, sorted by message bit
            // offset so FirstOrDefault below takes the one with the lowest offset.
            List<IAliasDeviceIO> InputList = aliasDevice.InternalIOs.Where(io => io.Direction == IoDirection.In && ((io.SafetyType & IoSafetyType.SafetyAny) != 0)).OrderBy(io => io.BitOffsMessage).ToList();

            foreach (LocalProcessIOViewModel input in localSpi.Inputs)
            {
                // Matched by owning device only, so all entries of one device land on the same
                // lowest-offset IO; an entry whose device has no listed IO is skipped.
                IAliasDeviceIO io = InputList.FirstOrDefault(x => x.AliasDevice == input.AliasDeviceIO.AliasDevice);
                if (io != null)
                {
                    if (input.MapInfoData)
                    {
                        InitializeInternalProcessImageInfoData(io, input.Name, input.DataType, input.Size, input.Position);
                    }
                }
            }

            // Same filtering and matching for outputs.
            List<IAliasDeviceIO> OutputList = aliasDevice.InternalIOs.Where(io => io.Direction == IoDirection.Out && ((io.SafetyType & IoSafetyType.SafetyAny) != 0)).OrderBy(io => io.BitOffsMessage).ToList();

            foreach (LocalProcessIOViewModel output in localSpi.Outputs)
            {
                IAliasDeviceIO io = OutputList.FirstOrDefault(x => x.AliasDevice == output.AliasDeviceIO.AliasDevice);
                if (io != null)
                {
                    if (output.MapInfoData)
                    {
                        InitializeInternalProcessImageInfoData(io, output.Name, output.DataType, output.Size, output.Position);
                    }
                }
            }

            // The map is shared by all devices, so this clears only while no device so far has
            // mapped rows, and it removes earlier devices' view models too. Example: D1 maps
            // nothing, D2 maps rows, D3 maps nothing leaves [D2, D3].
            if (mInternalProcessImageInfoDataToRefLinkInfo.Count == 0)
            {
                LocalSafeProcessImageTabViewModels.RemoveRange(0, LocalSafeProcessImageTabViewModels.Count);
            }
        }

        /// <summary>
        /// Entries without a name add nothing. Otherwise one row of four single-cell columns, all
        /// linked to the IO, is appended under it; Item is not set on these rows.
        /// </summary>
        private void InitializeInternalProcessImageInfoData(IAliasDeviceIO io, string name, string dataType, string size, string position)
        {
            if (!(string.IsNullOrEmpty(name)))
            {
                PdfLinkBase nameinMapping = new PdfLinkBase() { LinkObject = io, LinkObjectText = name };
                PdfLinkBase dataTypeinMapping = new PdfLinkBase() { LinkObject = io, LinkObjectText = dataType };
                PdfLinkBase sizeInMapping = new PdfLinkBase() { LinkObject = io, LinkObjectText = size };
                PdfLinkBase positionInMapping = new PdfLinkBase() { LinkObject = io, LinkObjectText = position };

                PdfLinkBaseInfo info = new PdfLinkBaseInfo();
                info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { nameinMapping }));
                info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { dataTypeinMapping }));
                info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { sizeInMapping }));
                info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { positionInMapping }));

                if (!mInternalProcessImageInfoDataToRefLinkInfo.ContainsKey(io))
                {
                    mInternalProcessImageInfoDataToRefLinkInfo.Add(io, new List<PdfLinkBaseInfo>() { info });
                }
                else
                {
                    mInternalProcessImageInfoDataToRefLinkInfo[io].Add(info);
                }
            }
        }

        /// <summary>
        /// Turns mStandardDeviceIOs into one row per standard device, pairing each variable item
        /// with the system manager variables linked to the device's process image entry. Columns
        /// follow the direction of the device's first IO: In puts the system side in the source
        /// column and the variable in the target column, Out the reverse.
        /// </summary>
        private void InitializeStandardAliasDevices()
        {
            // Null when the target system has no tree item; then no lookup is made and every
            // device falls into the empty-text branch below.
            ITcSmTreeItem targetSystemNode = mPdfTCatSysManagerInfos.GetTreeItemByObjectId(mTscEdit.TargetSystemObjectId);
            Tuple<ITcSmTreeItem, ITcVariable> systemManagerConnection = null;

            // Same order-then-group pattern as the safety devices: devices appear by their
            // alphabetically first IO.
            foreach (IGrouping<AliasDevice, Tuple<IAliasDeviceIO, PdfLinkBase>> devices in mStandardDeviceIOs.OrderBy(x => x.Item1.Name).GroupBy(x => x.Item1.AliasDevice))
            {
                List<PdfLinkBase> sourceColumn = new List<PdfLinkBase>();
                List<PdfLinkBase> targetColumn = new List<PdfLinkBase>();

                StandardAliasDevice standardDevice = devices.Key as StandardAliasDevice;
                // The keys here come from usages whose device is a StandardAliasDevice, so the
                // cast succeeds; the lookup needs the target system tree item as well.
                if (targetSystemNode != null && standardDevice != null)
                {
                    systemManagerConnection = GetSystemManagerConnection(standardDevice, targetSystemNode);
                }

                // GetSystemManagerConnection returns a tuple even when its lookup fails, so null
                // parts mean the process image entry was not found; that case adds no cells,
                // leaving empty source and target columns.
                if (systemManagerConnection != null && systemManagerConnection.Item1 != null && systemManagerConnection.Item2 != null)
                {
                    // Every linked variable is combined with every usage: with 2 linked variables
                    // and 3 usages each column gets 6 cells, the variable items repeated once per
                    // linked variable.
                    for (int index = 0; index < systemManagerConnection.Item2.LinkCount; index++)
                    {
                        // PathName is the full tree path of the linked variable, shown with the
                        // data type of the device's first IO.
                        string variableName = systemManagerConnection.Item2.GetLinkedVariable(index).PathName;

                        //sources or targets based on the device's direction
                        if (standardDevice.IOs[0].Direction == IoDirection.In)
                        {
                            foreach (Tuple<IAliasDeviceIO, PdfLinkBase> io in devices)
                            {
                                PdfLinkBase item = new PdfLinkBase()
                                {
                                    LinkObject = io.Item1,
                                    LinkObjectText = variableName + " (" + mResources.GetString("PDF_Type_Colon") + " " + standardDevice.IOs[0].DataType + ")"
                                };

                                sourceColumn.Add(item);
                                targetColumn.Add(io.Item2);
                            }
                        }
                        else if (standardDevice.IOs[0].Direction == IoDirection.Out)
                        {
                            foreach (Tuple<IAliasDeviceIO, PdfLinkBase> io in devices)
                            {
                                PdfLinkBase item = new PdfLinkBase()
                                {
                                    LinkObject = io.Item1,
                                    LinkObjectText = variableName + " (" + mResources.GetString("PDF_Type_Colon") + " " + standardDevice.IOs[0].DataType + ")"
                                };

                                sourceColumn.Add(io.Item2);
                                targetColumn.Add(item);
                            }
                        }
                    }

                    // An entry with no links still lists each usage, with an empty-text cell on
                    // the system side.
                    if (systemManagerConnection.Item2.LinkCount == 0)
                    {
                        if (standardDevice.IOs[0].Direction == IoDirection.In)
                        {
                            foreach (Tuple<IAliasDeviceIO, PdfLinkBase> io in devices)
                            {
                                PdfLinkBase item = new PdfLinkBase()
                                {
                                    LinkObject = io.Item1,
                                    LinkObjectText = String.Empty
                                };

                                sourceColumn.Add(item);
                                targetColumn.Add(io.Item2);
                            }
                        }
                        else if (standardDevice.IOs[0].Direction == IoDirection.Out)
                        {
                            foreach (Tuple<IAliasDeviceIO, PdfLinkBase> io in devices)
                            {
                                PdfLinkBase item = new PdfLinkBase()
                                {
                                    LinkObject = io.Item1,
                                    LinkObjectText = String.Empty
                                };

                                sourceColumn.Add(io.Item2);
                                targetColumn.Add(item);
                            }
                        }
                    }
                }
                else if (systemManagerConnection == null && standardDevice != null)
                {
                    // Reached when no lookup was made; each usage gets an empty system-side cell.
                    if (standardDevice.IOs[0].Direction == IoDirection.In)
                    {
                        foreach (Tuple<IAliasDeviceIO, PdfLinkBase> io in devices)
                        {
                            PdfLinkBase item = new PdfLinkBase()
                            {
                                LinkObject = io.Item1,
                                LinkObjectText = String.Empty
                            };

                            sourceColumn.Add(item);
                            targetColumn.Add(io.Item2);
                        }
                    }
                    else if (standardDevice.IOs[0].Direction == IoDirection.Out)
                    {
                        foreach (Tuple<IAliasDeviceIO, PdfLinkBase> io in devices)
                        {
                            PdfLinkBase item = new PdfLinkBase()
                            {
                                LinkObject = io.Item1,
                                LinkObjectText = String.Empty
                            };

                            sourceColumn.Add(io.Item2);
                            targetColumn.Add(item);
                        }
                    }
                }

                //alias device
                PdfLinkBase item2 = new PdfLinkBase()
                {
                    LinkObject = devices.Key,
                    LinkObjectText = devices.Key.Name
                };

                // Row: device name, source cells, target cells.
                PdfLinkBaseInfo info = new PdfLinkBaseInfo();
                info.Item = item2;
                info.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { item2 }));
                info.Columns.Add(new PdfLinkBaseList(sourceColumn));
                info.Columns.Add(new PdfLinkBaseList(targetColumn));

                // A device that already has rows merges into the first row of its list by the
                // usual column rule.
                if (!mAliasDeviceToConnectionInfo.ContainsKey(devices.Key))
                {
                    mAliasDeviceToConnectionInfo.Add(devices.Key, new List<PdfLinkBaseInfo>() { info });
                }
                else
                {
                    for (int colIndex = 1; colIndex < info.Columns.Count; colIndex++)
                    {
                        if (info.Columns.ElementAt(colIndex).Count > 0)
                        {
                            mAliasDeviceToConnectionInfo[devices.Key].ElementAt(0).Columns.ElementAt(colIndex).AddRange(info.Columns.ElementAt(colIndex));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds Content.All, starting with fixed headings chosen by the documentation settings,
        /// then lets each section builder add its own list and a copy of it to Content.All.
        /// </summary>
        private void InitializeContent()
        {
            List<PdfLinkBase> allContentList = new List<PdfLinkBase>();

            //all
            PdfLinkBase item1 = new PdfLinkBase()
            {
                LinkObject = mResources.GetString("PDF_TargetSystem"),
                LinkObjectText = mResources.GetString("PDF_TargetSystem"),
                IsBold = true
            };
            // The target system heading is always added, so Content.All always exists and the
            // section builders can index it without checking.
            allContentList.Add(item1);

            // The hash table heading needs both a hash table and the setting that adds its pages.
            if (mDocumentationSetting.HasHashValueTable && mDocumentationSetting.AddHashValueTablePages)
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_HashValueTable"),
                    LinkObjectText = mResources.GetString("PDF_HashValueTable"),
                    IsBold = true
                };
                allContentList.Add(item1);
            }

            if (mDocumentationSetting.AddUserAdministrationPages)
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_UserAdministration"),
                    LinkObjectText = mResources.GetString("PDF_UserAdministration"),
                    IsBold = true
                };
                allContentList.Add(item1);
            }

            // The backup/restore heading depends on the target configuration being activated, not
            // on a documentation setting.
            if (mTscEdit.Activated)
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_BackupRestore_Title"),
                    LinkObjectText = mResources.GetString("PDF_BackupRestore_Title"),
                    IsBold = true
                };
                allContentList.Add(item1);
            }

            // The version history heading also needs at least one recorded history entry.
            if (mDocumentationSetting.AddProjectVersionHistoryPages && mSafetyProjectNode.ProjectVersionHistories.ProjectVersionHistories.Count > 0)
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_ProjectVersionHistoryTable"),
                    LinkObjectText = mResources.GetString("PDF_ProjectVersionHistoryTable"),
                    IsBold = true
                };
                allContentList.Add(item1);
            }

            if (mDocumentationSetting.AddCustomPages)
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_Notes"),
                    LinkObjectText = mResources.GetString("PDF_Notes"),
                    IsBold = true
                };
                allContentList.Add(item1);
            }

            if (allContentList.Count != 0)
            {
                mContentToTextInfo.Add(Content.All, allContentList);
            }

            // The call order here is the order of the sections inside Content.All.
            InitiliazeAliasDevicesContent();
            InitiliazeVariablesContent();
            InitiliazeFunctionBlocksContent();
            InitiliazeUserFbsContent();
        }

        /// <summary>
        /// Alias device section: per application with any device, a group heading, its safety
        /// devices, the local devices of its folder with their linking mode, and one entry for the
        /// standard device table.
        /// </summary>
        private void InitiliazeAliasDevicesContent()
        {
            List<PdfLinkBase> aliasContentList = new List<PdfLinkBase>();
            PdfLinkBase item1 = null;

            // The overview heading depends only on safety and local safety devices; a project with
            // standard devices only gets section entries without it.
            if (mSafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices.Count > 0 || mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices.Count > 0)
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_AliasDevicesOverview"),
                    LinkObjectText = mResources.GetString("PDF_AliasDevicesOverview"),
                    IsBold = true
                };
                // A separator item with a null LinkObject precedes each overview heading in
                // Content.All.
                mContentToTextInfo[Content.All].Add(new PdfLinkBase() { LinkObject = null });
                mContentToTextInfo[Content.All].Add(item1);
            }

            foreach (SafetyApplication safety in Safetys)
            {
                List<SafetyAliasDevice> aliases = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(mSafetyDsl.GetFolderNodeByModel(safety)).ToList();
                // Local devices are taken project-wide, so their count makes the condition below
                // true for every application whenever any local device exists; the loop then keeps
                // only those whose GroupNode is this application's folder.
                List<SafetyAliasDevice> localAliases = mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices.ToList();
                List<StandardAliasDevice> standardAliases = mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(mSafetyDsl.GetFolderNodeByModel(safety)).OrderBy(alias => alias.Name).ToList();

                if (aliases.Count + localAliases.Count + standardAliases.Count > 0)
                {
                    // LinkObject is the application Id as text, which identifies this group
                    // heading.
                    item1 = new PdfLinkBase()
                    {
                        LinkObject = safety.Id.ToString(),
                        LinkObjectText = mResources.GetString("PDF_TwinSAFEGroup") + " " + mSafetyDsl.GetModelName(safety),
                        IsBold = true
                    };
                    aliasContentList.Add(item1);

                    //safety
                    foreach (SafetyAliasDevice safetydevice in aliases)
                    {
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = safetydevice,
                            LinkObjectText = safetydevice.Name
                        };
                        aliasContentList.Add(item1);
                    }

                    //safety local
                    foreach (SafetyAliasDevice localDevice in localAliases)
                    {
                        if (localDevice.GroupNode == mSafetyDsl.GetFolderNodeByModel(safety))
                        {
                            item1 = new PdfLinkBase()
                            {
                                LinkObject = localDevice,
                                LinkObjectText = localDevice.Name + " (" + localDevice.LinkingMode.ToString() + ")"
                            };
                            aliasContentList.Add(item1);
                        }
                    }

                    //standard
                    if (standardAliases.Count > 0)
                    {
                        // One entry stands for the whole standard device table and links to the
                        // first device in name order.
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = standardAliases.ElementAt(0),
                            LinkObjectText = mResources.GetString("PDF_StandardAliasDevicesTable")
                        };
                        aliasContentList.Add(item1);
                    }
                }
            }

            if (aliasContentList.Count != 0)
            {
                // Content.All receives the list PdfPrintHelper.Clone returns, while the section
                // key keeps this list.
                List<PdfLinkBase> clone = PdfPrintHelper.Clone(aliasContentList);
                mContentToTextInfo[Content.All].AddRange(clone);
                mContentToTextInfo.Add(Content.AliasDevices, aliasContentList);
            }
        }

        /// <summary>
        /// Variables section: a global table heading with one entry per non-empty list, then, per
        /// application with local variables, a heading and a local table entry.
        /// </summary>
        private void InitiliazeVariablesContent()
        {
            List<PdfLinkBase> variablesContentList = new List<PdfLinkBase>();
            PdfLinkBase item1 = null;

            // The overview heading appears when any global list has variables or any alias device
            // exists, even if the section list stays empty.
            if (mSafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists.Any(x => x.Count > 0) || mSafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices.Count > 0 || mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices.Count > 0 || mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices.Count > 0)
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_VariablesOverview"),
                    LinkObjectText = mResources.GetString("PDF_VariablesOverview"),
                    IsBold = true
                };
                mContentToTextInfo[Content.All].Add(new PdfLinkBase() { LinkObject = null });
                mContentToTextInfo[Content.All].Add(item1);
            }

            IEnumerable<GlobalVariableList> globalLists = mSafetyProjectNode.GlobalVariablesDirectory.GlobalVariableLists;
            if (globalLists != null && globalLists.Any(x => x.Count > 0))
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_GlobalVariablesTable"),
                    LinkObjectText = mResources.GetString("PDF_GlobalVariablesTable"),
                    IsBold = true
                };
                variablesContentList.Add(item1);

                foreach (GlobalVariableList globalList in globalLists)
                {
                    if (globalList != null && globalList.Count > 0)
                    {
                        // Each list entry links to the list's first variable.
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = globalList.ElementAt(0),
                            LinkObjectText = globalList.VariableContainerName + " " + mResources.GetString("PDF_Table")
                        };
                        variablesContentList.Add(item1);
                    }
                }
            }

            foreach (SafetyApplication safety in Safetys)
            {
                if (safety.Variables.Count > 0)
                {
                    // The heading is keyed by the application's Crc as text, while the alias
                    // section keys the same application by Id.
                    item1 = new PdfLinkBase()
                    {
                        LinkObject = safety.Crc.ToString(),
                        LinkObjectText = mResources.GetString("PDF_TwinSAFEGroup") + " " + mSafetyDsl.GetModelName(safety),
                        IsBold = true
                    };
                    variablesContentList.Add(item1);

                    if (safety.Variables.Count > 0)
                    {
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = safety.Variables.ElementAt(0),
                            LinkObjectText = mResources.GetString("PDF_LocalVariablesTable")
                        };
                        variablesContentList.Add(item1);
                    }
                }
            }

            if (variablesContentList.Count != 0)
            {
                List<PdfLinkBase> clone = PdfPrintHelper.Clone(variablesContentList);
                mContentToTextInfo[Content.All].AddRange(clone);
                mContentToTextInfo.Add(Content.Variables, variablesContentList);
            }
        }

        private void InitiliazeFunctionBlocksContent()
        {
            List<PdfLinkBase> fbsContentList = new List<PdfLinkBase>();
            PdfLinkBase item1 = null;

            // The overview heading needs some application with function blocks, yet every
            // application below gets its own heading regardless.
            if (Safetys.SelectMany(x => x.Functionblocks).Count() > 0)
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_FunctionBlocksOverview"),
                    LinkObjectText = mResources.GetString("PDF_FunctionBlocksOverview"),
                    IsBold = true
                };
                mContentToTextInfo[Content.All].Add(new PdfLinkBase() { LinkObject = null });
                mContentToTextInfo[Content.All].Add(item1);
            }

            foreach (SafetyApplication safety in Safetys)
            {
                item1 = new PdfLinkBase()
                {
                    LinkObject = safety,
                    LinkObjectText = mResources.GetString("PDF_TwinSAFEGroup") + " " + mSafetyDsl.GetModelName(safety),
                    IsBold = true
                };
                fbsContentList.Add(item1);

                foreach (Network network in safety.Networks)
                {
                    // Networks without blocks get no entry.
                    if (network.FunctionBlockBases.Any())
                    {
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = network,
                            LinkObjectText = mResources.GetString("PDF_Network") + " " + network.NetworkName,
                            IsBold = true
                        };
                        fbsContentList.Add(item1);
                        // Blocks are listed in execution order.
                        foreach (FunctionBlockBase fb in network.FunctionBlockBases.OrderBy(x => x.OrderOfExecution))
                        {
                            item1 = new PdfLinkBase()
                            {
                                LinkObject = fb,
                                LinkObjectText = fb.InstanceName
                            };
                            fbsContentList.Add(item1);
                        }
                    }
                }
                // These entries exist only if Initialize built reference-link or comment rows for
                // the application; their LinkObject strings are the Id followed by the model name,
                // and the Id followed by the Crc.
                if (mSafetyApplicationToRefLinkInfo.ContainsKey(safety))
                {
                    item1 = new PdfLinkBase()
                    {
                        LinkObject = safety.Id.ToString() + mSafetyDsl.GetModelName(safety),
                        LinkObjectText = mResources.GetString("PDF_ReferenceLinkTable_Colon") + " " + mSafetyDsl.GetModelName(safety)
                    };
                    fbsContentList.Add(item1);
                }
                if (SafetyApplicationToModelElementInfo.ContainsKey(safety))
                {
                    item1 = new PdfLinkBase()
                    {
                        LinkObject = safety.Id.ToString() + safety.Crc.ToString(),
                        LinkObjectText = mResources.GetString("PDF_Comment_Colon") + " " + mSafetyDsl.GetModelName(safety),
                        IsBold = true
                    };
                    fbsContentList.Add(item1);
                }
            }

            if (fbsContentList.Count != 0)
            {
                List<PdfLinkBase> clone = PdfPrintHelper.Clone(fbsContentList);
                mContentToTextInfo[Content.All].AddRange(clone);
                mContentToTextInfo.Add(Content.FunctionBlocks, fbsContentList);
            }
        }

        private void InitiliazeUserFbsContent()
        {
            List<PdfLinkBase> ufsContentList = new List<PdfLinkBase>();
            // The section exists only when a used user FB has function blocks or a user FB library
            // is used; otherwise nothing is added.
            if (SchematicSafetys.Values.Any(x => x.Functionblocks.Count > 0) || mSafetyProjectNode.UserFbLibraryHandler.UsedUserFbLibraries.Count > 0)
            {
                PdfLinkBase item1 = new PdfLinkBase()
                {
                    LinkObject = mResources.GetString("PDF_UserFbsOverview"),
                    LinkObjectText = mResources.GetString("PDF_UserFbsOverview"),
                    IsBold = true
                };
                mContentToTextInfo[Content.All].Add(new PdfLinkBase() { LinkObject = null });
                mContentToTextInfo[Content.All].Add(item1);

                if (mSafetyProjectNode.UserFbLibraryHandler.UsedUserFbLibraries.Count > 0)
                {
                    foreach (UserFbLibrary library in mSafetyProjectNode.UserFbLibraryHandler.UsedUserFbLibraries)
                    {
                        // A library entry shows name and version, followed by one entry per user
                        // FB of that library linking to its model.
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = library,
                            LinkObjectText = mResources.GetString("PDF_UserFbLibrary_Colon") + " " + library.Name + " " + library.Version
                        };
                        ufsContentList.Add(item1);

                        {
                            UserFbLibrary ufLibraryNodeLibrary = library;

                            if (ufLibraryNodeLibrary != null)
                            {
                                foreach (LibraryUserFbData libraryUfbData in ufLibraryNodeLibrary.UserFbs)
                                {
                                    item1 = new PdfLinkBase()
                                    {
                                        LinkObject = libraryUfbData.Model,
                                        LinkObjectText = libraryUfbData.Name + " (" + mResources.GetString("PDF_Library") + ")"
                                    };
                                    ufsContentList.Add(item1);
                                }
                            }
                        }
                    }
                }

                // Walked in SchematicSafetys key order, that is by file name. Blocks are listed in
                // network collection order, not by execution order as in the function block
                // section.
                foreach (var schematicSafety in SchematicSafetys)
                {
                    if (schematicSafety.Value.Functionblocks.Count > 0)
                    {
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = schematicSafety.Value,
                            LinkObjectText = mResources.GetString("PDF_UserFbDefinition") + " " + schematicSafety.Key,
                            IsBold = true
                        };
                        ufsContentList.Add(item1);

                        // A second heading for the same user FB links to its UserFbId as text.
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = schematicSafety.Value.UserFbId.ToString(),
                            LinkObjectText = mResources.GetString("PDF_UserFb") + " " + schematicSafety.Key,
                            IsBold = true
                        };
                        ufsContentList.Add(item1);

                        foreach (Network network in schematicSafety.Value.Networks)
                        {
                            item1 = new PdfLinkBase()
                            {
                                LinkObject = network,
                                LinkObjectText = mResources.GetString("PDF_Network") + " " + network.NetworkName,
                                IsBold = true
                            };
                            ufsContentList.Add(item1);
                            foreach (FunctionBlockBase fb in network.FunctionBlockBases)
                            {
                                item1 = new PdfLinkBase()
                                {
                                    LinkObject = fb,
                                    LinkObjectText = fb.InstanceName
                                };
                                ufsContentList.Add(item1);
                            }
                        }
                    }
                    // Reference-link and comment entries are added even for a user FB without
                    // function blocks.
                    if (mSafetyApplicationToRefLinkInfo.ContainsKey(schematicSafety.Value))
                    {
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = schematicSafety.Value.Id.ToString() + schematicSafety.Key,
                            LinkObjectText = mResources.GetString("PDF_ReferenceLinkTable_Colon") + " " + schematicSafety.Key,
                            IsBold = true
                        };
                        ufsContentList.Add(item1);
                    }
                    if (SafetyApplicationToModelElementInfo.ContainsKey(schematicSafety.Value))
                    {
                        item1 = new PdfLinkBase()
                        {
                            LinkObject = schematicSafety.Value.Id.ToString() + schematicSafety.Value.Crc.ToString(),
                            LinkObjectText = mResources.GetString("PDF_Comment_Colon") + " " + schematicSafety.Key,
                            IsBold = true
                        };
                        ufsContentList.Add(item1);
                    }
                }
            }

            if (ufsContentList.Count != 0)
            {
                List<PdfLinkBase> clone = PdfPrintHelper.Clone(ufsContentList);
                mContentToTextInfo[Content.All].AddRange(clone);
                mContentToTextInfo.Add(Content.UserFBs, ufsContentList);
            }
        }

        /// <summary>
        /// Collects user FB models used in any application, keyed by file name without extension;
        /// SortedList keeps the keys ordered, and Add throws ArgumentException when two used user
        /// FBs share a file name.
        /// </summary>
        private SortedList<string, SafetyApplication> UserFbSortingByName()
        {
            SortedList<string, SafetyApplication> schematicSafetyList = new SortedList<string, SafetyApplication>();
            foreach (var safety in mSafetyProjectNode.UserFbHandler.GetAllModels())
            {
                SafetyFileNode node = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(safety.UserFbId);
                if (mSafetyProjectNode.UserFbHandler.IsUserFunctionBlockUsedInAnyApplication(node))
                {
                    string fileName = System.IO.Path.GetFileNameWithoutExtension(node.Url);
                    schematicSafetyList.Add(fileName, safety);
                }
            }
            return schematicSafetyList;
        }

        /// <summary>
        /// Finds the system manager tree item of a standard device's process image entry: for an In
        /// device under the standard outputs node, for an Out device under the standard inputs
        /// node. Exceptions during the lookup are swallowed, so the tuple may carry a found parent
        /// with a null child, or two nulls; a device whose first IO is neither In nor Out also gets
        /// two nulls.
        /// </summary>
        private Tuple<ITcSmTreeItem, ITcVariable> GetSystemManagerConnection(StandardAliasDevice aliasDevice, ITcSmTreeItem targetSystemObjectNode)
        {
            Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.ITargetSystemProcessImage selectedTargetSystem = aliasDevice.AliasDeviceDirectory.TargetSystemProcessImage;
            ITcSmTreeItem xouts = null;
            ITcSmTreeItem xous = null;

            //output
            if (aliasDevice.IOs[0].Direction == IoDirection.In)
            {
                try
                {
                    // ProcessImageHSafetyPlcAX891x images supply their own PDO tree item and entry
                    // name; other targets look up a fixed child name under the target system node
                    // and take the entry name from the configuration's process image.
                    if (selectedTargetSystem is ProcessImageHSafetyPlcAX891x)
                    {
                        ProcessImageHSafetyPlcAX891x processImageHSafetyPlC = selectedTargetSystem as ProcessImageHSafetyPlcAX891x;
                        if (processImageHSafetyPlC != null)
                        {
                            xouts = processImageHSafetyPlC.StandardOutputsPdoTreeItem;
                            xous = xouts.LookupChild(processImageHSafetyPlC.ProcessImageAliasDeviceName(aliasDevice));
                        }
                    }
                    else
                    {
                        xouts = targetSystemObjectNode.LookupChild("StandardOutputs");
                        xous = xouts.LookupChild(mTscEdit.TargetSystemProcessImage.ProcessImageAliasDeviceName(aliasDevice));
                    }

                }
                catch
                {

                }
            }
            //input
            else if (aliasDevice.IOs[0].Direction == IoDirection.Out)
            {
                try
                {
                    if (selectedTargetSystem is ProcessImageHSafetyPlcAX891x)
                    {
                        ProcessImageHSafetyPlcAX891x processImageHSafetyPlC = selectedTargetSystem as ProcessImageHSafetyPlcAX891x;
                        if (processImageHSafetyPlC != null)
                        {
                            xouts = processImageHSafetyPlC.StandardInputsPdoTreeItem;
                            xous = xouts.LookupChild(processImageHSafetyPlC.ProcessImageAliasDeviceName(aliasDevice));
                        }
                    }
                    else
                    {
                        xouts = targetSystemObjectNode.LookupChild("StandardInputs");
                        xous = xouts.LookupChild(mTscEdit.TargetSystemProcessImage.ProcessImageAliasDeviceName(aliasDevice));
                    }

                }
                catch
                {

                }
            }

            // The cast only converts the found child to ITcVariable; a null child stays null.
            return new Tuple<ITcSmTreeItem, ITcVariable>(xouts, (ITcVariable)xous);
        }

        /// <summary>
        /// Returns " (G1)" for a model named G1; a null or empty name is returned as it is, which
        /// adds nothing when concatenated.
        /// </summary>
        private string GetSafetyApplicationGroupName(SafetyApplication safety)
        {
            string safetyModelName = string.Empty;
            safetyModelName = mSafetyDsl.GetModelName(safety);
            if (!String.IsNullOrEmpty(safetyModelName))
            {
                safetyModelName = " (" + safetyModelName + ")";
            }

            return safetyModelName;
        }

        /// <summary>
        /// Finds the key of a user FB model by value, a linear search, and wraps it, e.g. "
        /// (MyFb)"; the model must be in SchematicSafetys, since IndexOfValue returns -1 otherwise
        /// and ElementAt then throws. Initialize only passes its values.
        /// </summary>
        private string GetUserFBName(SafetyApplication safety)
        {
            int index = SchematicSafetys.IndexOfValue(safety);
            string userFbName = SchematicSafetys.ElementAt(index).Key;
            if (!String.IsNullOrEmpty(userFbName))
            {
                userFbName = " (" + userFbName + ")";
            }

            return userFbName;
        }

        /// <summary>
        /// Maps a usage to the object its cell links to: a group or FB port usage to its resolved
        /// port, an alias IO usage to its IO, and any other object to itself. Group port usage is
        /// tested first, so an object implementing both interfaces is treated as a group port
        /// usage.
        /// </summary>
        private object GetItemLinkObject(object usage)
        {
            if (usage is IGroupPortUsage)
            {
                return mGroupPortUsageResolver.Resolve((IGroupPortUsage)usage);
            }
            else if (usage is IFbPortUsage)
            {
                return mFbPortUsageResolver.Resolve((IFbPortUsage)usage);
            }
            else if (usage is IAliasDeviceIoUsage)
            {
                IAliasDeviceIO resolvedAlias = mIoUsageResolver.Resolve<IAliasDeviceIO>((IAliasDeviceIoUsage)usage);

                // Multi-setting re-resolution applies only to safety devices and only when the
                // plain resolver found an IO.
                if (resolvedAlias != null && mIsMultiSetting && resolvedAlias.AliasDevice is SafetyAliasDevice)
                {
                    // This result replaces the first resolution only when the lookup finds an
                    // IO. Otherwise the first resolution is kept.
                    resolvedAlias = GetMultiSettingAliasDeviceIO((IAliasDeviceIoUsage)usage) ?? resolvedAlias;
                }

                return resolvedAlias;
            }
            else
            {
                return usage;
            }
        }

        /// <summary>
        /// Derives the lookup arguments from the usage: TargetAssignsValueToVariable gives
        /// direction In, otherwise Out; ChannelId counts from 1 while the bit offset counts from 0,
        /// so channel 3 looks for BitOffsData 2.
        /// </summary>
        private IAliasDeviceIO GetMultiSettingAliasDeviceIO(IAliasDeviceIoUsage aliasDeviceIoSpecifier)
        {
            if (aliasDeviceIoSpecifier == null)
            {
                return null;
            }

            IoDirection direction;
            if (aliasDeviceIoSpecifier.TargetAssignsValueToVariable)
            {
                direction = IoDirection.In;
            }
            else
            {
                direction = IoDirection.Out;
            }
            return GetMultiSettingAliasDeviceIO(direction, aliasDeviceIoSpecifier.SdsId, aliasDeviceIoSpecifier.ChannelId - 1, aliasDeviceIoSpecifier.FunctionId);
        }

        /// <summary>
        /// Returns null unless multi-setting is on and a device with the SdsId exists, local
        /// devices taking precedence; the first regular IO, or else the first internal IO, passing
        /// the filter wins.
        /// </summary>
        private IAliasDeviceIO GetMultiSettingAliasDeviceIO(IoDirection direction, int sdsId, int bitOffsData, int functionId)
        {
            IAliasDeviceIO processImage = null;
            if (mIsMultiSetting)
            {
                SafetyAliasDevice device = null;

                device = mTscEdit.LocalSafetyAliasDevices.FirstOrDefault(s => s.SdsId == sdsId);

                if (device == null)
                {
                    device = mTscEdit.SafetyAliasDevices.FirstOrDefault(s => s.SdsId == sdsId);
                }

                if (device != null)
                {
                    Func<IAliasDeviceIO, bool> alasDeviceFilter = x =>
                    {
                        // A matching IO has the wanted direction, a non-blank name and data type,
                        // the exact bit offset, and a compatible function id: 0 on either side
                        // acts as a wildcard, so functionId 5 matches IOs with 5 or 0, and
                        // functionId 0 matches any.
                        if ((x.Direction == direction) && (!String.IsNullOrWhiteSpace(x.Name) && !String.IsNullOrWhiteSpace(x.DataType)))
                        {
                            if ((functionId == 0) || (functionId == x.FunctionId) || (x.FunctionId == 0))
                            {
                                if (bitOffsData == x.BitOffsData)
                                {
                                    return true;
                                }
                            }
                        }
                        return false;
                    };

                    if (device.IOs != null)
                    {
                        processImage = device.IOs.FirstOrDefault(alasDeviceFilter);
                    }

                    // Internal IOs are searched only when the regular IOs gave nothing and the
                    // device can have them.
                    if (processImage == null && device.CanHaveInternalIOs && device.InternalIOs != null)
                    {
                        processImage = device.InternalIOs.FirstOrDefault(alasDeviceFilter);
                    }
                }
            }
            return processImage;
        }
    }
}
