/*
 * Builds lookup tables that tie names from an exported safety-project model to items in a live
 * system-manager tree, so links can be restored on import. The constructor stores the system
 * manager, allocates every table and caches six top-level nodes. The caller then assigns
 * StdAliasDevices and SafetyAliasDevices and calls GroupingVariableNames. That call first scans
 * the tree for items whose names occur in the model, then splits the hits into the per-direction
 * tables exposed as properties. XML produced for a tree item and items found by object id are
 * cached, and most lookups return null or 0 instead of throwing.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using Tc2XmlConverter = FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ImportExport
{
    public class Tc2XmlTCatSysManagerInfos
    {
        /// <summary>
        /// Set once by the constructor; every tree lookup, path lookup and lookup by object id goes
        /// through it.
        /// </summary>
        private ITcSysManager6 mTCatSysManager;
        /// <summary>
        /// Filled by Initialize with six fixed names. InitalizeVarNameToTreeItemTc2XmlInfo walks
        /// each of these nodes, and GetObjectIdByName searches only below the "TIID" entry.
        /// </summary>
        Dictionary<String, ITcSmTreeItem> mNodeNameToTreeItemTc2XmlInfo;
        /// <summary>
        /// Cache for GetTreeItemByObjectId, holding whatever LookupTreeItemById returned (null
        /// included), so a repeated id never queries the system manager again.
        /// </summary>
        Dictionary<int, ITcSmTreeItem> mObjectIdToTreeItemTc2XmlInfo;
        /// <summary>
        /// Cache for GetXmlDocumentByTreeItem. GroupingSafetyVariableNames reads it directly, so it
        /// depends on the documents stored while the tree was scanned.
        /// </summary>
        Dictionary<ITcSmTreeItem, XmlDocument> mTreeItemToXmlDocumentTc2XmlInfo;
        /// <summary>
        /// Returns the stored list itself for a name collected by GroupingVariableNames, so edits
        /// by the caller change the table; a name never found gives null, and a null name makes
        /// ContainsKey throw ArgumentNullException.
        /// </summary>
        public List<ITcSmTreeItem> this[string varName]
        {
            get
            {
                if (mVarNameToTreeItemListTc2XmlInfo.ContainsKey(varName))
                    return mVarNameToTreeItemListTc2XmlInfo[varName];
                else
                    return null;
            }
        }

        //Globale Daten -- Anfang
        HashSet<string> mVarNames;
        /// <summary>
        /// Name to every matching tree item found during the scan. Only names in mVarNames, the set
        /// built from the exported model, get entries, and only items whose XML could be produced
        /// are added.
        /// </summary>
        Dictionary<string, List<ITcSmTreeItem>> mVarNameToTreeItemListTc2XmlInfo;

        /// <summary>
        /// Both alias lists are supplied by the caller and are never allocated here;
        /// InitalizeVarNameToTreeItemTc2XmlInfo reads them first thing, so they must be set before
        /// GroupingVariableNames.
        /// </summary>
        public List<Tc2XmlConverter.Link> StdAliasDevices { get => mStdAliasDevices; set => mStdAliasDevices = value; }
        public List<Tc2XmlConverter.Connection> SafetyAliasDevices { get => mSafetyAliasDevices; set => mSafetyAliasDevices = value; }
        /// <summary>
        /// The key is the list instance that GroupBy produced for one connection name, so a lookup
        /// needs that same list object. The value holds the distinct object ids of the matching
        /// tree items, or null when no tree item had that name.
        /// </summary>
        public Dictionary<List<Tc2XmlConverter.Connection>, List<uint>> SafetyVarInfo { get => mSafetyVarInfo; set => mSafetyVarInfo = value; }
        /// <summary>
        /// Keyed by StandardVarName; Item1 is every link with that name and direction, and Item2 is
        /// the shared tree-item list or null when nothing in the tree matched.
        /// </summary>
        public Dictionary<string, Tuple<List<Tc2XmlConverter.Link>, List<TCatSysManagerLib.ITcSmTreeItem>>> StdVarInInfo { get => mStdVarInInfo; set => mStdVarInInfo = value; }
        public Dictionary<string, Tuple<List<Tc2XmlConverter.Link>, List<TCatSysManagerLib.ITcSmTreeItem>>> StdVarOutInfo { get => mStdVarOutInfo; set => mStdVarOutInfo = value; }
        /// <summary>
        /// Same layout as the standard tables but keyed by LinkedInVar.Text or LinkedOutVar.Text,
        /// so one connection can appear in both the In and the Out table.
        /// </summary>
        public Dictionary<string, Tuple<List<Tc2XmlConverter.Connection>, List<TCatSysManagerLib.ITcSmTreeItem>>> StdVarExternalInInfo { get => mStdVarExternalInInfo; set => mStdVarExternalInInfo = value; }
        public Dictionary<string, Tuple<List<Tc2XmlConverter.Connection>, List<TCatSysManagerLib.ITcSmTreeItem>>> StdVarExternalOutInfo { get => mStdVarExternalOutInfo; set => mStdVarExternalOutInfo = value; }
        /// <summary>
        /// InitializeInfoDataVarToTreeItemDict fills this table with helpers of every
        /// RestoreLinksTypeEnum kind, keyed by ModuleFSOELastString; the next three tables start
        /// empty here and change only through their setters.
        /// </summary>
        public Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>> DeviceInfoDataToPathNameInfo { get => mDeviceInfoDataToPathNameInfo; set => mDeviceInfoDataToPathNameInfo = value; }
        public Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>> TwinSAFEGroupInfoDataToPathNameInfo { get => mTwinSAFEGroupInfoDataToPathNameInfo; set => mTwinSAFEGroupInfoDataToPathNameInfo = value; }
        public Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>> FunctionBlockInfoDataToPathNameInfo { get => mFunctionBlockInfoDataToPathNameInfo; set => mFunctionBlockInfoDataToPathNameInfo = value; }
        public Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>> ConnectionInfoDataToPathNameInfo { get => mConnectionInfoDataToPathNameInfo; set => mConnectionInfoDataToPathNameInfo = value; }
        /// <summary>
        /// Filled by the public GetInfoDataVar walk, one helper per tree item; Dictionary.Add
        /// throws for an item already present, and that exception ends the walk in the public
        /// method's catch.
        /// </summary>
        public Dictionary<ITcSmTreeItem, Tc2XmlConverter.InfoDataVarStringHelper> DataInfoToTreeItemTc2XmlInfo { get => mDataInfoToTreeItemTc2XmlInfo; set => mDataInfoToTreeItemTc2XmlInfo = value; }

        /// <summary>
        /// Backing fields for the properties above; a setter swaps in the caller's object, so later
        /// grouping steps write into it.
        /// </summary>
        List<Tc2XmlConverter.Link> mStdAliasDevices;
        List<Tc2XmlConverter.Connection> mSafetyAliasDevices;
        Dictionary<List<Tc2XmlConverter.Connection>, List<uint>> mSafetyVarInfo;
        Dictionary<string, Tuple<List<Tc2XmlConverter.Link>, List<TCatSysManagerLib.ITcSmTreeItem>>> mStdVarInInfo;
        Dictionary<string, Tuple<List<Tc2XmlConverter.Link>, List<TCatSysManagerLib.ITcSmTreeItem>>> mStdVarOutInfo;
        Dictionary<string, Tuple<List<Tc2XmlConverter.Connection>, List<TCatSysManagerLib.ITcSmTreeItem>>> mStdVarExternalInInfo;
        Dictionary<string, Tuple<List<Tc2XmlConverter.Connection>, List<TCatSysManagerLib.ITcSmTreeItem>>> mStdVarExternalOutInfo;
        Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>> mDeviceInfoDataToPathNameInfo;
        Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>> mTwinSAFEGroupInfoDataToPathNameInfo;
        Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>> mFunctionBlockInfoDataToPathNameInfo;
        Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>> mConnectionInfoDataToPathNameInfo;
        Dictionary<ITcSmTreeItem, Tc2XmlConverter.InfoDataVarStringHelper> mDataInfoToTreeItemTc2XmlInfo;
        //Globale Daten Ende

        public Tc2XmlTCatSysManagerInfos(ITcSysManager6 sysManHierarchy)
        {
            mTCatSysManager = sysManHierarchy;

            Clear();

            // Initialize replaces this dictionary with a new one, so the six cached nodes end up
            // in the instance created there.
            mNodeNameToTreeItemTc2XmlInfo = new Dictionary<string, ITcSmTreeItem>();
            mVarNameToTreeItemListTc2XmlInfo = new Dictionary<string, List<ITcSmTreeItem>>();
            mTreeItemToXmlDocumentTc2XmlInfo = new Dictionary<ITcSmTreeItem, XmlDocument>();
            mObjectIdToTreeItemTc2XmlInfo = new Dictionary<int, ITcSmTreeItem>();

            // Only the output tables are created here; the two alias lists remain null until the
            // caller assigns them.
            mSafetyVarInfo = new Dictionary<List<Tc2XmlConverter.Connection>, List<uint>>();
            mStdVarInInfo = new Dictionary<string, Tuple<List<Tc2XmlConverter.Link>, List<ITcSmTreeItem>>>();
            mStdVarOutInfo = new Dictionary<string, Tuple<List<Tc2XmlConverter.Link>, List<ITcSmTreeItem>>>();
            mStdVarExternalInInfo = new Dictionary<string, Tuple<List<Tc2XmlConverter.Connection>, List<ITcSmTreeItem>>>();
            mStdVarExternalOutInfo = new Dictionary<string, Tuple<List<Tc2XmlConverter.Connection>, List<ITcSmTreeItem>>>();
            mDeviceInfoDataToPathNameInfo = new Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>>();
            mTwinSAFEGroupInfoDataToPathNameInfo = new Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>>();
            mFunctionBlockInfoDataToPathNameInfo = new Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>>();
            mConnectionInfoDataToPathNameInfo = new Dictionary<string, List<Tc2XmlConverter.InfoDataVarStringHelper>>();
            mDataInfoToTreeItemTc2XmlInfo = new Dictionary<ITcSmTreeItem, Tc2XmlConverter.InfoDataVarStringHelper>();

            // Needs mTCatSysManager, set above. Initialize has no catch, so a failing
            // LookupTreeItem propagates out of the constructor.
            Initialize();
        }

        /// <summary>
        /// Empties each table and sets it to null, so any member that touches a table afterwards
        /// throws NullReferenceException until it is allocated again. mVarNames, the alias lists
        /// and mTCatSysManager are left as they are.
        /// </summary>
        void Clear()
        {
            if (mNodeNameToTreeItemTc2XmlInfo != null)
            {
                mNodeNameToTreeItemTc2XmlInfo.Clear();
                mNodeNameToTreeItemTc2XmlInfo = null;
            }

            if (mVarNameToTreeItemListTc2XmlInfo != null)
            {
                mVarNameToTreeItemListTc2XmlInfo.Clear();
                mVarNameToTreeItemListTc2XmlInfo = null;
            }

            if (mTreeItemToXmlDocumentTc2XmlInfo != null)
            {
                mTreeItemToXmlDocumentTc2XmlInfo.Clear();
                mTreeItemToXmlDocumentTc2XmlInfo = null;
            }

            if (mObjectIdToTreeItemTc2XmlInfo != null)
            {
                mObjectIdToTreeItemTc2XmlInfo.Clear();
                mObjectIdToTreeItemTc2XmlInfo = null;
            }

            if (mSafetyVarInfo != null)
            {
                mSafetyVarInfo.Clear();
                mSafetyVarInfo = null;
            }

            if (mStdVarInInfo != null)
            {
                mStdVarInInfo.Clear();
                mStdVarInInfo = null;
            }

            if (mStdVarOutInfo != null)
            {
                mStdVarOutInfo.Clear();
                mStdVarOutInfo = null;
            }
            if (mStdVarExternalInInfo != null)
            {
                mStdVarExternalInInfo.Clear();
                mStdVarExternalInInfo = null;
            }

            if (mStdVarExternalOutInfo != null)
            {
                mStdVarExternalOutInfo.Clear();
                mStdVarExternalOutInfo = null;
            }

            if (mDataInfoToTreeItemTc2XmlInfo != null)
            {
                mDataInfoToTreeItemTc2XmlInfo.Clear();
                mDataInfoToTreeItemTc2XmlInfo = null;
            }

            if (mDeviceInfoDataToPathNameInfo != null)
            {
                mDeviceInfoDataToPathNameInfo.Clear();
                mDeviceInfoDataToPathNameInfo = null;
            }

            if (mTwinSAFEGroupInfoDataToPathNameInfo != null)
            {
                mTwinSAFEGroupInfoDataToPathNameInfo.Clear();
                mTwinSAFEGroupInfoDataToPathNameInfo = null;
            }

            if (mFunctionBlockInfoDataToPathNameInfo != null)
            {
                mFunctionBlockInfoDataToPathNameInfo.Clear();
                mFunctionBlockInfoDataToPathNameInfo = null;
            }

            if (mConnectionInfoDataToPathNameInfo != null)
            {
                mConnectionInfoDataToPathNameInfo.Clear();
                mConnectionInfoDataToPathNameInfo = null;
            }
        }

        void Initialize()
        {
            // Add rejects a repeated key, so each of the six names appears once; a lookup that
            // yields null is stored as a null value, not skipped.
            mNodeNameToTreeItemTc2XmlInfo = new Dictionary<string, ITcSmTreeItem>();
            mNodeNameToTreeItemTc2XmlInfo.Add("TIRT", mTCatSysManager.LookupTreeItem(string.Format("TIRT")));
            mNodeNameToTreeItemTc2XmlInfo.Add("TIPC", mTCatSysManager.LookupTreeItem(string.Format("TIPC")));
            mNodeNameToTreeItemTc2XmlInfo.Add("TIID", mTCatSysManager.LookupTreeItem(string.Format("TIID")));
            mNodeNameToTreeItemTc2XmlInfo.Add("TINC", mTCatSysManager.LookupTreeItem(string.Format("TINC")));
            mNodeNameToTreeItemTc2XmlInfo.Add("TICC", mTCatSysManager.LookupTreeItem(string.Format("TICC")));
            mNodeNameToTreeItemTc2XmlInfo.Add("TIAC", mTCatSysManager.LookupTreeItem(string.Format("TIAC")));
        }

        /// <summary>
        /// Finds the first item named name, depth-first below the "TIID" node, and parses the first
        /// ObjectId element in its XML with TryParseHexDecValue. Returns 0 when the item, its XML,
        /// the element or the parse is missing or when anything throws, so 0 also means "not
        /// found".
        /// </summary>
        public UInt32 GetObjectIdByName(string name)
        {
            // Initialize always adds this key, so the indexer does not throw; if its value is
            // null, GetTreeItemByName fails on treeItem.Name inside its own try and returns null.
            ITcSmTreeItem safetyItem = mNodeNameToTreeItemTc2XmlInfo["TIID"];
            ITcSmTreeItem childSafetyItem = GetTreeItemByName(safetyItem, name);
            try
            {
                if (childSafetyItem != null)
                {
                    XmlDocument xmlDocument = GetXmlDocumentByTreeItem(childSafetyItem);
                    if (xmlDocument != null)
                    {
                        // The XPath searches the whole document, and SelectSingleNode returns the
                        // first ObjectId text in document order.
                        if (xmlDocument.SelectSingleNode("//ObjectId/text()") is XmlText xmlTextParam)
                        {
                            UInt32 objectId;
                            if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(xmlTextParam.Value, out objectId))
                                return objectId;
                        }
                    }
                }
            }
            catch { }

            return 0;
        }

        /// <summary>
        /// Ids of zero or below return null without a lookup. A found id is answered from the
        /// cache; a failed lookup that threw leaves nothing cached, so the next call tries again.
        /// </summary>
        public ITcSmTreeItem GetTreeItemByObjectId(int objectId)
        {
            ITcSmTreeItem treeItem = null;
            try
            {
                if (objectId > 0 && !mObjectIdToTreeItemTc2XmlInfo.TryGetValue(objectId, out treeItem))
                {
                    treeItem = mTCatSysManager.LookupTreeItemById(0, objectId);
                    // Stores the result even when it is null, so an id that resolved to nothing
                    // keeps returning null without a new lookup.
                    mObjectIdToTreeItemTc2XmlInfo.Add(objectId, treeItem);
                }
            }
            catch { }

            return treeItem;
        }

        /// <summary>
        /// Pre-order depth-first search that returns the first item whose Name equals name by
        /// String.CompareTo, which is culture-sensitive and case-sensitive. Example: root R with
        /// children X (which holds A) and A, in that order; a search for "A" returns the A under X
        /// because X is searched first.
        /// </summary>
        ITcSmTreeItem GetTreeItemByName(ITcSmTreeItem treeItem, string name)
        {
            // A null name throws on CompareTo and yields null. An exception inside a child's
            // search is caught by that child's call, so the siblings are still searched; a failure
            // while enumerating this item's children ends the search at this level.
            try
            {
                if (name.CompareTo(treeItem.Name) == 0)
                {
                    return treeItem;
                }
                foreach (ITcSmTreeItem childTreeItem in treeItem)
                {
                    ITcSmTreeItem resTreeItem = GetTreeItemByName(childTreeItem, name);
                    if (resTreeItem != null)
                    {
                        return resTreeItem;
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns the cached document for an item, or produces its XML once and caches it. A null
        /// item gives null. If ProduceXml throws, the result stays null. If LoadXml throws, the
        /// new, empty document is returned without being cached.
        /// </summary>
        public XmlDocument GetXmlDocumentByTreeItem(ITcSmTreeItem treeItem)
        {
            XmlDocument xmlDocument = null;
            try
            {
                // On a miss, TryGetValue sets xmlDocument to null, which is what gets returned
                // when ProduceXml throws.
                if (treeItem != null && !mTreeItemToXmlDocumentTc2XmlInfo.TryGetValue(treeItem, out xmlDocument))
                {
                    string strItemXml = treeItem.ProduceXml(true);
                    xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(strItemXml);
                    mTreeItemToXmlDocumentTc2XmlInfo.Add(treeItem, xmlDocument);
                }
            }
            catch { }

            return xmlDocument;
        }

        //異なった箇所のconventor用のリストを作る
        public void GroupingVariableNames(Tc2XmlConverter.Tc2XmlHeaderNode exported)
        {
            // Must run first, because the three grouping steps after it read the name-to-items
            // table it fills. The tables are not reset, so on a second call Dictionary.Add of an
            // existing key throws and that step's catch ends its loop.
            InitalizeVarNameToTreeItemTc2XmlInfo(exported);

            GroupingSafetyVariableNames();
            GroupingStandardVariableNames();
            GroupingExternalDeviceVariableNames();
            GroupingInfoDataVariableNames(exported);
        }

        /// <summary>
        /// Gathers every name the exported model refers to into mVarNames, then walks all six
        /// cached nodes and records the matching tree items in mVarNameToTreeItemListTc2XmlInfo.
        /// The XML of every recorded item is cached as a side effect of that walk.
        /// </summary>
        void InitalizeVarNameToTreeItemTc2XmlInfo(Tc2XmlConverter.Tc2XmlHeaderNode exported)
        {
            Dictionary<string, List<ITcSmTreeItem>> varInToPathNameTreeItemCollectionInfo = new Dictionary<string, List<ITcSmTreeItem>>();
            Dictionary<string, List<ITcSmTreeItem>> varOutToPathNameTreeItemCollectionInfo = new Dictionary<string, List<ITcSmTreeItem>>();
            // Select on a null SafetyAliasDevices or mStdAliasDevices throws
            // ArgumentNullException, and nothing here catches it.
            mVarNames = new HashSet<string>(SafetyAliasDevices.Select(x => x.Name));
            mVarNames.UnionWith(mStdAliasDevices.Select(l => l.StandardVarName));
            // A null LinkedInVar or LinkedOutVar throws NullReferenceException, while a null Text
            // is allowed and removed below.
            mVarNames.UnionWith(SafetyAliasDevices.Select(x => x.LinkedInVar.Text));
            mVarNames.UnionWith(SafetyAliasDevices.Select(x => x.LinkedOutVar.Text));
            // Link names are taken from the same four places that GroupingInfoDataVariableNames
            // reads: top-level info-data vars, vars in each group, vars inside each FB of each FBs
            // node in a group, and vars in each connection.
            mVarNames.UnionWith(exported.Children.Where(x => x is Tc2XmlConverter.InfoDataVar).Cast<Tc2XmlConverter.InfoDataVar>().SelectMany(x => x.LinkInfoDataVarList).Select(x => x.Name));
            mVarNames.UnionWith(exported.GroupsInformation.Where(x => x != null).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.InfoDataVar).Cast<Tc2XmlConverter.InfoDataVar>().SelectMany(x => x.LinkInfoDataVarList).Select(x => x.Name));
            mVarNames.UnionWith(exported.GroupsInformation.Where(x => x != null).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.FBs).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.FB).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.InfoDataVar).Cast<Tc2XmlConverter.InfoDataVar>().SelectMany(x => x.LinkInfoDataVarList).Select(x => x.Name));
            mVarNames.UnionWith(exported.ConnectionsInformation.Where(x => x != null).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.InfoDataVar).Cast<Tc2XmlConverter.InfoDataVar>().SelectMany(x => x.LinkInfoDataVarList).Select(x => x.Name));
            // The set can hold a single null from alias fields; removing it means the later
            // Contains checks only match real names.
            mVarNames.RemoveWhere(x => x == null);
            // The "TIID" node gets an extra pass for connection items before the general walk, and
            // it is walked with IsIONode set, which swaps where variable kinds 0 and 1 are
            // collected.
            foreach (KeyValuePair<string, ITcSmTreeItem> pair in mNodeNameToTreeItemTc2XmlInfo)
            {
                bool IsIONode = false;
                if (pair.Key == "TIID")
                {
                    IsIONode = true;
                    InitializeSafetyVarNameToTreeItemDict(pair.Value, ref varInToPathNameTreeItemCollectionInfo);
                }
                InitializeVarNameToTreeItemDict(pair.Value, IsIONode, ref varInToPathNameTreeItemCollectionInfo, ref varOutToPathNameTreeItemCollectionInfo);
            }
        }

        /// <summary>
        /// For an enabled item, reads both variable kinds through get_VarCount and get_Var and
        /// tests each variable by name. It then recurses into every child, even when this item is
        /// disabled, so the descendants of a disabled item are still scanned.
        /// </summary>
        void InitializeVarNameToTreeItemDict(ITcSmTreeItem treeItem, bool IsIONode, ref Dictionary<string, List<ITcSmTreeItem>> varInToPathNameTreeItemCollectionInfo, ref Dictionary<string, List<ITcSmTreeItem>> varOutToPathNameTreeItemCollectionInfo)
        {
            try
            {
                if (treeItem.Disabled == 0)
                {
                    // Kind 0 is collected as "out" on the "TIID" node and as "in" on the other
                    // nodes; kind 1 is collected the other way round.
                    for (int index = 0; index < 2; index++)
                    {
                        Dictionary<string, List<ITcSmTreeItem>> dict = null;

                        if (IsIONode)
                        {
                            dict = index == 0 ? varOutToPathNameTreeItemCollectionInfo : varInToPathNameTreeItemCollectionInfo;
                        }
                        else
                        {
                            dict = index == 0 ? varInToPathNameTreeItemCollectionInfo : varOutToPathNameTreeItemCollectionInfo;
                        }

                        int varCount = treeItem.get_VarCount(index);

                        for (int varIndex = 0; varIndex < varCount; varIndex++)
                        {
                            // get_Var is called with a 1-based index, so varIndex runs from 0 to
                            // varCount-1 and is passed as varIndex+1.
                            ITcSmTreeItem varTreeItem = treeItem.get_Var(index, varIndex + 1);

                            InitializeVarNameToTreeItemDict(varTreeItem, ref dict);
                        }

                        // An item with no variables of this kind has its direct children tested by
                        // name instead. When both kinds have zero variables, the children are
                        // tested twice; the second time the Contains check finds them and nothing
                        // is added.
                        if (varCount == 0 && treeItem.ChildCount > 0)
                        {
                            foreach (ITcSmTreeItem childTreeItem in treeItem)
                            {
                                InitializeVarNameToTreeItemDict(childTreeItem, ref dict);
                            }
                        }
                    }
                }              


                //再帰に処理させる
                foreach (ITcSmTreeItem childTreeItem in treeItem)
                {
                    // Each child call has its own try, so an exception ends only that child's
                    // subtree and the loop moves on to the next sibling.
                    InitializeVarNameToTreeItemDict(childTreeItem, IsIONode, ref varInToPathNameTreeItemCollectionInfo, ref varOutToPathNameTreeItemCollectionInfo);
                }
            }
            catch (Exception ex)
            {
                // Failures are written to the trace output and not rethrown, so the scan of the
                // remaining siblings and nodes continues.
                System.Diagnostics.Trace.WriteLine(string.Format(ErrorLists.GeneralString_CriticalExceptionCaught, ex));
            }
        }

        /// <summary>
        /// Adds an item under its name when the name is wanted and its XML can be obtained. The
        /// first sighting creates a list in both tables; a later sighting appends unless the item
        /// is already in the shared list. Nothing is caught here, so a failure reaches the caller's
        /// catch.
        /// </summary>
        void InitializeVarNameToTreeItemDict(ITcSmTreeItem varTreeItem, ref Dictionary<string, List<ITcSmTreeItem>> insertDict)
        {
            if (mVarNames.Contains(varTreeItem.Name))
            {
                // The shared table can already hold a name that insertDict lacks, when the
                // connection pass or the other direction recorded it first; the else branch
                // handles that case with ContainsKey.
                if (!mVarNameToTreeItemListTc2XmlInfo.ContainsKey(varTreeItem.Name))
                {
                    // Fetching the XML here also fills the document cache that
                    // GroupingSafetyVariableNames relies on.
                    XmlDocument xmlDocument = GetXmlDocumentByTreeItem(varTreeItem);
                    if (xmlDocument != null)
                    {
                        mVarNameToTreeItemListTc2XmlInfo.Add(varTreeItem.Name, new List<ITcSmTreeItem> { varTreeItem });
                        insertDict.Add(varTreeItem.Name, new List<ITcSmTreeItem> { varTreeItem });
                    }
                }
                else
                {
                    if (!mVarNameToTreeItemListTc2XmlInfo[varTreeItem.Name].Contains(varTreeItem))
                    {
                        XmlDocument xmlDocument = GetXmlDocumentByTreeItem(varTreeItem);
                        if (xmlDocument != null)
                        {
                            mVarNameToTreeItemListTc2XmlInfo[varTreeItem.Name].Add(varTreeItem);
                            if (insertDict.ContainsKey(varTreeItem.Name))
                                insertDict[varTreeItem.Name].Add(varTreeItem);
                            else
                                insertDict.Add(varTreeItem.Name, new List<ITcSmTreeItem> { varTreeItem });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the whole subtree under the given node. Every direct child whose ItemType is the
        /// connection type and whose name is wanted is added to the shared name table. Children are
        /// indexed from 1 to ChildCount.
        /// </summary>
        void InitializeSafetyVarNameToTreeItemDict(ITcSmTreeItem treeItem, ref Dictionary<string, List<ITcSmTreeItem>> insertDict)
        {
            try
            {
                for (int childIndex = 1; childIndex <= treeItem.ChildCount; childIndex++)
                {
                    ITcSmTreeItem safetyItem = treeItem[childIndex];
                    if (safetyItem.ItemType == (int)Privalix.TwinCAT.XAE.Vsx.TwinSafe.SysManExtensions.TreeItemType.TwinSAFEConnection
                            && mVarNames.Contains(safetyItem.Name))
                    {
                        // Because this pass runs before the general walk of the same node, the
                        // items it adds are already present there, and the general walk's Contains
                        // check skips them.
                        if (!mVarNameToTreeItemListTc2XmlInfo.ContainsKey(safetyItem.Name))
                        {
                            XmlDocument xmlDocument = GetXmlDocumentByTreeItem(safetyItem);
                            if (xmlDocument != null)
                            {
                                mVarNameToTreeItemListTc2XmlInfo.Add(safetyItem.Name, new List<ITcSmTreeItem> { safetyItem });
                            }
                        }
                        else
                        {
                            XmlDocument xmlDocument = GetXmlDocumentByTreeItem(safetyItem);
                            if (xmlDocument != null)
                            {
                                mVarNameToTreeItemListTc2XmlInfo[safetyItem.Name].Add(safetyItem);
                            }
                        }

                    }

                }

                // Recurses into every child whatever its type, so connection items are found at
                // any depth. Any exception stops only the level where it happened.
                foreach (ITcSmTreeItem childTreeItem in treeItem)
                {
                    InitializeSafetyVarNameToTreeItemDict(childTreeItem, ref insertDict);
                }
            }
            catch { }
        }

        /// <summary>
        /// Groups the safety alias connections by Name and records, for each group, the distinct
        /// object ids of the tree items with that name, or null when none was found. Example: three
        /// items whose ObjectIds parse to 5, 5 and 9 give the list [5, 9].
        /// </summary>
        void GroupingSafetyVariableNames()
        {
            Dictionary<string, List<Tc2XmlConverter.Connection>> dictSafetyAliasDevices = new Dictionary<string, List<Tc2XmlConverter.Connection>>();

            //入出力と安全があったり、VarNameが同一の物を一つにまとめる
            dictSafetyAliasDevices = SafetyAliasDevices.GroupBy(x => x.Name).ToDictionary(x => x.Key, y => y.ToList());

            try
            {
                foreach (KeyValuePair<string, List<Tc2XmlConverter.Connection>> dict in dictSafetyAliasDevices)
                {
                    List<ITcSmTreeItem> items = new List<ITcSmTreeItem>();
                    if (mVarNameToTreeItemListTc2XmlInfo.TryGetValue(dict.Key, out items))
                    {
                        List<uint> objectIds = new List<uint>();
                        foreach (ITcSmTreeItem item in items)
                        {
                            XmlDocument xmlDocument = null;
                            // Reads the cache directly instead of producing XML, which works
                            // because each item in the table was cached when it was added.
                            if (mTreeItemToXmlDocumentTc2XmlInfo.TryGetValue(item, out xmlDocument))
                            {
                                UInt32 objectId = 0;
                                if (xmlDocument.SelectSingleNode("//ObjectId/text()") is XmlText xmlTextParam
                                    && Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(xmlTextParam.Value, out objectId)
                                    && !objectIds.Contains(objectId))
                                    objectIds.Add(objectId);
                            }
                        }
                        // Keyed by the group's own list, so two groups never share a key even when
                        // their contents are equal.
                        mSafetyVarInfo.Add(dict.Value, objectIds);

                    }
                    else
                    {
                        mSafetyVarInfo.Add(dict.Value, null);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Splits the standard links by Direction, comparing case-sensitively with "In" and "Out"
        /// and dropping any other value. Each direction's links are grouped by StandardVarName and
        /// paired with the shared tree-item list or with null.
        /// </summary>
        void GroupingStandardVariableNames()
        {
            Dictionary<string, List<Tc2XmlConverter.Link>> dictStdAliasInDevices = new Dictionary<string, List<Tc2XmlConverter.Link>>();
            Dictionary<string, List<Tc2XmlConverter.Link>> dictStdAliasOutDevices = new Dictionary<string, List<Tc2XmlConverter.Link>>();

            // Also outside the try: a null StandardVarName makes ToDictionary throw
            // ArgumentNullException.
            dictStdAliasInDevices = StdAliasDevices.Where(x => x.Direction == "In").GroupBy(l => l.StandardVarName).ToDictionary(x => x.Key, y => y.ToList());
            dictStdAliasOutDevices = StdAliasDevices.Where(x => x.Direction == "Out").GroupBy(l => l.StandardVarName).ToDictionary(x => x.Key, y => y.ToList());

            try
            {
                foreach (KeyValuePair<string, List<Tc2XmlConverter.Link>> dict in dictStdAliasInDevices)
                {
                    List<ITcSmTreeItem> items = new List<ITcSmTreeItem>();
                    if (mVarNameToTreeItemListTc2XmlInfo.TryGetValue(dict.Key, out items))
                    {
                        // Item2 is the same list instance held in
                        // mVarNameToTreeItemListTc2XmlInfo, so later additions to either are
                        // visible through both.
                        mStdVarInInfo.Add(dict.Key, new Tuple<List<Tc2XmlConverter.Link>, List<ITcSmTreeItem>>(dict.Value, items));

                    }
                    else
                    {
                        mStdVarInInfo.Add(dict.Key, new Tuple<List<Tc2XmlConverter.Link>, List<ITcSmTreeItem>>(dict.Value, null));
                    }
                }

                foreach (KeyValuePair<string, List<Tc2XmlConverter.Link>> dict in dictStdAliasOutDevices)
                {
                    List<ITcSmTreeItem> items = new List<ITcSmTreeItem>();
                    if (mVarNameToTreeItemListTc2XmlInfo.TryGetValue(dict.Key, out items))
                    {
                        mStdVarOutInfo.Add(dict.Key, new Tuple<List<Tc2XmlConverter.Link>, List<ITcSmTreeItem>>(dict.Value, items));

                    }
                    else
                    {
                        mStdVarOutInfo.Add(dict.Key, new Tuple<List<Tc2XmlConverter.Link>, List<ITcSmTreeItem>>(dict.Value, null));
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Groups the safety connections by their linked input text and, separately, by their
        /// linked output text. Each group is paired with the tree items of that name, or with null
        /// when none was found.
        /// </summary>
        void GroupingExternalDeviceVariableNames()
        {
            Dictionary<string, List<Tc2XmlConverter.Connection>> dictInAliasDevices = new Dictionary<string, List<Tc2XmlConverter.Connection>>();
            Dictionary<string, List<Tc2XmlConverter.Connection>> dictOutAliasDevices = new Dictionary<string, List<Tc2XmlConverter.Connection>>();

            // Entries with a null Text are filtered out first, because ToDictionary rejects a null
            // key.
            dictInAliasDevices = SafetyAliasDevices.Where(x => x.LinkedInVar.Text != null).GroupBy(l => l.LinkedInVar.Text).ToDictionary(x => x.Key, y => y.ToList());
            dictOutAliasDevices = SafetyAliasDevices.Where(x => x.LinkedOutVar.Text != null).GroupBy(l => l.LinkedOutVar.Text).ToDictionary(x => x.Key, y => y.ToList());

            try
            {
                foreach (KeyValuePair<string, List<Tc2XmlConverter.Connection>> dict in dictInAliasDevices)
                {
                    List<ITcSmTreeItem> items = new List<ITcSmTreeItem>();
                    if (mVarNameToTreeItemListTc2XmlInfo.TryGetValue(dict.Key, out items))
                    {
                        mStdVarExternalInInfo.Add(dict.Key, new Tuple<List<Tc2XmlConverter.Connection>, List<ITcSmTreeItem>>(dict.Value, items));

                    }
                    else
                    {
                        mStdVarExternalInInfo.Add(dict.Key, new Tuple<List<Tc2XmlConverter.Connection>, List<ITcSmTreeItem>>(dict.Value, null));
                    }
                }

                foreach (KeyValuePair<string, List<Tc2XmlConverter.Connection>> dict in dictOutAliasDevices)
                {
                    List<ITcSmTreeItem> items = new List<ITcSmTreeItem>();
                    if (mVarNameToTreeItemListTc2XmlInfo.TryGetValue(dict.Key, out items))
                    {
                        mStdVarExternalOutInfo.Add(dict.Key, new Tuple<List<Tc2XmlConverter.Connection>, List<ITcSmTreeItem>>(dict.Value, items));

                    }
                    else
                    {
                        mStdVarExternalOutInfo.Add(dict.Key, new Tuple<List<Tc2XmlConverter.Connection>, List<ITcSmTreeItem>>(dict.Value, null));
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Turns every named link under info-data vars into a helper tagged with the place it came
        /// from. The places are device, group, function block and connection. It then resolves all
        /// the helpers against the scanned tree in one pass.
        /// </summary>
        void GroupingInfoDataVariableNames(Tc2XmlConverter.Tc2XmlHeaderNode exported)
        {
            List<Tc2XmlConverter.InfoDataVarStringHelper> infoDataVarStringHelper = new List<Tc2XmlConverter.InfoDataVarStringHelper>();

            infoDataVarStringHelper.AddRange(GetInfoDataVarStringHelper(exported.Children.Where(x => x is Tc2XmlConverter.InfoDataVar).Cast<Tc2XmlConverter.InfoDataVar>(), Tc2XmlConverter.RestoreLinksTypeEnum.DeviceInfo));

            infoDataVarStringHelper.AddRange(GetInfoDataVarStringHelper(exported.GroupsInformation.Where(x => x != null).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.InfoDataVar).Cast<Tc2XmlConverter.InfoDataVar>(), Tc2XmlConverter.RestoreLinksTypeEnum.GroupInfo));

            //Functionblockの割当て
            infoDataVarStringHelper.AddRange(GetInfoDataVarStringHelper(exported.GroupsInformation.Where(x => x != null).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.FBs).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.FB).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.InfoDataVar).Cast<Tc2XmlConverter.InfoDataVar>(), Tc2XmlConverter.RestoreLinksTypeEnum.FBInfo));

            infoDataVarStringHelper.AddRange(GetInfoDataVarStringHelper(exported.ConnectionsInformation.Where(x => x != null).SelectMany(x => x.Children).Where(x => x is Tc2XmlConverter.InfoDataVar).Cast<Tc2XmlConverter.InfoDataVar>(), Tc2XmlConverter.RestoreLinksTypeEnum.ConnectionInfo));

            InitializeInfoDataVarToTreeItemDict(infoDataVarStringHelper);
        }

        /// <summary>
        /// Skips vars with an empty name. It adds a helper for each var link with a non-empty name,
        /// then for each named sub-variable adds one for every one of its links, without the name
        /// check. Example: var V with links L1 and "" and sub-variable S with link L2 gives (V,L1)
        /// and (S,L2).
        /// </summary>
        List<Tc2XmlConverter.InfoDataVarStringHelper> GetInfoDataVarStringHelper(IEnumerable<Tc2XmlConverter.InfoDataVar> infoDataVarList, Tc2XmlConverter.RestoreLinksTypeEnum type)
        {
            List<Tc2XmlConverter.InfoDataVarStringHelper> res = new List<Tc2XmlConverter.InfoDataVarStringHelper>();
            foreach (Tc2XmlConverter.InfoDataVar infoDataVar in infoDataVarList)
            {
                if (!string.IsNullOrEmpty(infoDataVar.Name))
                {
                    foreach (Tc2XmlConverter.LinkInfoDataVar linkInfoDataVar in infoDataVar.LinkInfoDataVarList)
                    {
                        if (!string.IsNullOrEmpty(linkInfoDataVar.Name))
                        {
                            res.Add(new Tc2XmlConverter.InfoDataVarStringHelper(infoDataVar, linkInfoDataVar, type));
                        }
                    }
                    foreach (Tc2XmlConverter.SubVar subVar in infoDataVar)
                    {
                        if (!string.IsNullOrEmpty(subVar.Name))
                        {
                            foreach (Tc2XmlConverter.LinkInfoDataVar linkInfoDataVar in subVar.LinkInfoDataVarList)
                            {
                                res.Add(new Tc2XmlConverter.InfoDataVarStringHelper(subVar, linkInfoDataVar, type));
                            }

                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Resolves each helper and appends it to DeviceInfoDataToPathNameInfo under its
        /// ModuleFSOELastString. The key is tested before GetInfoDataVar runs, but the Add or
        /// append uses the key read after it.
        /// </summary>
        void InitializeInfoDataVarToTreeItemDict(List<Tc2XmlConverter.InfoDataVarStringHelper> infoDataVarStringHelper)
        {
            for (int index = 0; index < infoDataVarStringHelper.Count; index++)
            {
                Tc2XmlConverter.InfoDataVarStringHelper helper = infoDataVarStringHelper[index];
                if (!DeviceInfoDataToPathNameInfo.ContainsKey(helper.ModuleFSOELastString))
                {
                    // Passing by ref lets GetInfoDataVar write into the local helper, and the
                    // table then stores that local.
                    GetInfoDataVar(ref helper);
                    DeviceInfoDataToPathNameInfo.Add(helper.ModuleFSOELastString, new List<Tc2XmlConverter.InfoDataVarStringHelper> { helper });
                }
                else
                {
                    GetInfoDataVar(ref helper);
                    DeviceInfoDataToPathNameInfo[helper.ModuleFSOELastString].Add(helper);
                }
            }
        }

        /// <summary>
        /// Uses the last '^' segment of TaskSysManString as the variable name. For every scanned
        /// item of that name whose PathName contains the whole string, it records the segment and
        /// the PathName. Example: "Dev^Box^Var A" matches an item at "Dev^Box^Var A" and also one
        /// at "Dev^Box^Var AB".
        /// </summary>
        void GetInfoDataVar(ref Tc2XmlConverter.InfoDataVarStringHelper infoDataVarStringHelper)
        {
            // Split runs before the try, so a null TaskSysManString throws out of
            // GroupingVariableNames.
            string[] strs = infoDataVarStringHelper.TaskSysManString.Split('^');
            // index is the last position, so strs[index] is the same segment as varName.
            int index = strs.Length - 1;
            string varName = strs[strs.Length - 1];

            try
            {
                List<ITcSmTreeItem> items = new List<ITcSmTreeItem>();
                if (mVarNameToTreeItemListTc2XmlInfo.TryGetValue(varName, out items))
                {
                    foreach (ITcSmTreeItem item in items)
                    {
                        if (item.PathName.Contains(infoDataVarStringHelper.TaskSysManString))
                        {
                            infoDataVarStringHelper.TaskSysManStringList.Add(strs[index]);
                            infoDataVarStringHelper.TaskSysManPathList.Add(item.PathName);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Resolves the target-system item by its object id and looks up its six info-data and
        /// connection child nodes. Every item beneath them is parsed into
        /// DataInfoToTreeItemTc2XmlInfo. Any exception silently ends the walk, and entries added
        /// before it remain.
        /// </summary>
        public void GetInfoDataVar(TargetSystemConfigEL6900 tscEdit)
        {
            try
            {
                // An object id of zero or below, or one that cannot be resolved, gives null, and
                // nothing is recorded.
                ITcSmTreeItem treeItem = GetTreeItemByObjectId(tscEdit.TargetSystemObjectId);
                if (treeItem != null)
                {
                    List<string> paths = new List<string>();
                    paths.Add(treeItem.PathName + "^ConnectionInputs");
                    paths.Add(treeItem.PathName + "^ConnectionOutputs");
                    paths.Add(treeItem.PathName + "^Device Info Data");
                    paths.Add(treeItem.PathName + "^TwinSAFE Group Info Data");
                    paths.Add(treeItem.PathName + "^Function Block Info Data");
                    paths.Add(treeItem.PathName + "^Connection Info Data");
                    foreach (string path in paths)
                    {
                        ITcSmTreeItem childTreeItem = null;
                        if (mTCatSysManager.TryLookupTreeItem(path, out childTreeItem))
                        {
                            // Children are indexed from 1 to ChildCount; each one starts a
                            // recursive walk of its own subtree.
                            for (int i = 1; i <= childTreeItem.ChildCount; i++)
                            {
                                ITcSmTreeItem item = childTreeItem[i];
                                if (item != null)
                                {
                                    GetInfoDataVar(item, path);

                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Chooses the entry type by which suffix path contains, taking the first match in the
        /// listed order. The same path is passed through the whole subtree, so every descendant,
        /// inner nodes included, is parsed with the same type.
        /// </summary>
        void GetInfoDataVar(ITcSmTreeItem treeItem, string path)
        {


            if (path.Contains("^ConnectionInputs"))
            {
                GetInfoDataVar(treeItem, Tc2XmlConverter.RestoreLinksTypeEnum.External, "ConnectionInputs");
            }
            else if (path.Contains("^ConnectionOutputs"))
            {
                GetInfoDataVar(treeItem, Tc2XmlConverter.RestoreLinksTypeEnum.External, "ConnectionOutputs");
            }
            else if (path.Contains("^Device Info Data"))
            {
                GetInfoDataVar(treeItem, Tc2XmlConverter.RestoreLinksTypeEnum.DeviceInfo, "Device Info Data");
            }
            else if (path.Contains("^TwinSAFE Group Info Data"))
            {
                GetInfoDataVar(treeItem, Tc2XmlConverter.RestoreLinksTypeEnum.GroupInfo, "TwinSAFE Group Info Data");
            }
            else if (path.Contains("^Function Block Info Data"))
            {
                GetInfoDataVar(treeItem, Tc2XmlConverter.RestoreLinksTypeEnum.FBInfo, "Function Block Info Data");
            }
            else if (path.Contains("^Connection Info Data"))
            {
                GetInfoDataVar(treeItem, Tc2XmlConverter.RestoreLinksTypeEnum.ConnectionInfo, "Connection Info Data");
            }

            foreach (ITcSmTreeItem childTreeItem in treeItem)
            {
                GetInfoDataVar(childTreeItem, path);
            }
        }

        /// <summary>
        /// Builds one helper from the item's XML: its PathName, the sub-variable flag, its parent
        /// entry, a comparison key for the type and every LinkedWith target. External entries are
        /// stored only when they pass the check below, and all other types are always stored.
        /// </summary>
        void GetInfoDataVar(ITcSmTreeItem treeItem, Tc2XmlConverter.RestoreLinksTypeEnum type, string path)
        {
            XmlDocument xmlDocument = GetXmlDocumentByTreeItem(treeItem);

            if (xmlDocument != null)
            {
                Tc2XmlConverter.InfoDataVarStringHelper helper = new Tc2XmlConverter.InfoDataVarStringHelper(type);

                // Only the first PathName text in the document is used; without one,
                // ModuleFSOEString stays as the helper constructor left it.
                if (xmlDocument.SelectSingleNode("//PathName/text()") is XmlText xmlTextParam0)
                    helper.ModuleFSOEString = xmlTextParam0.Value;

                // IsSubVar is set when at least two entries follow path. Example: 5 entries with
                // path at 2 gives 5-2=3, so it is a sub-variable, while 4 entries give 2, so it is
                // not. A missing path gives index -1, so the parent becomes entry 0.
                int index = helper.ModuleFSOEStringList.IndexOf(path);
                if ((helper.ModuleFSOEStringList.Count - index) > 2)
                    helper.IsSubVar = true;
                else
                    helper.IsSubVar = false;

                // When path is the last entry, index+1 is out of range; the exception reaches the
                // public method's catch and ends the walk.
                helper.ParentModuleFSOEString = helper.ModuleFSOEStringList[index + 1];
                switch (type)
                {
                    case Tc2XmlConverter.RestoreLinksTypeEnum.External:
                        helper.CompareString = GetConnectionId(helper.ParentModuleFSOEString);
                        if (path.Contains("ConnectionInputs"))
                            helper.IsInput = true;
                        else
                            helper.IsInput = false;
                        break;
                    case Tc2XmlConverter.RestoreLinksTypeEnum.GroupInfo:
                        // The parent's last '.' part with " Info Data" removed is the key.
                        // Example: "X.Group 1 Info Data" gives "Group 1".
                        helper.CompareString = GetGroupName(helper.ParentModuleFSOEString.Split('.').Last());
                        break;
                    case Tc2XmlConverter.RestoreLinksTypeEnum.FBInfo:
                        helper.CompareString = GetFBInstanceName(helper.ParentModuleFSOEString.Split('.').Last());
                        break;
                    case Tc2XmlConverter.RestoreLinksTypeEnum.ConnectionInfo:
                        helper.CompareString = GetConnectionId(helper.ParentModuleFSOEString);
                        break;
                }

                // Collects the LinkedWith text of every VarDef in the document, including nested
                // ones, in document order.
                foreach (XmlText xmlTextParam in xmlDocument.SelectNodes("//VarDef/LinkedWith/text()"))
                {
                    helper.TaskSysManPathList.Add(xmlTextParam.Value);
                }

                if (type == Tc2XmlConverter.RestoreLinksTypeEnum.External)
                {
                    // An External entry is kept only when its parent's first digit run is exactly
                    // "1" and the list has six entries; "01" fails this check because the
                    // comparison is on text.
                    if (helper.CompareString == "1" && helper.ModuleFSOEStringList.Count == 6)
                    {
                        mDataInfoToTreeItemTc2XmlInfo.Add(treeItem, helper);
                    }
                }
                else
                {
                    mDataInfoToTreeItemTc2XmlInfo.Add(treeItem, helper);
                }
            }
        }

        /// <summary>
        /// Removes every occurrence of " Info Data"; a null or empty input gives an empty string.
        /// </summary>
        string GetGroupName(string groupInfo)
        {
            string result = string.Empty;

            if (!string.IsNullOrEmpty(groupInfo))
            {
                result = groupInfo.Replace(" Info Data", "");
            }

            return result;
        }

        /// <summary>
        /// Same rule as GetGroupName. Example: "FB1 Info Data" gives "FB1".
        /// </summary>
        string GetFBInstanceName(string fbInfo)
        {
            string result = string.Empty;

            if (!string.IsNullOrEmpty(fbInfo))
            {
                result = fbInfo.Replace(" Info Data", "");
            }

            return result;
        }

        /// <summary>
        /// Returns the first run of consecutive digits as text, keeping leading zeros, or an empty
        /// string when there is none. Example: "Conn 12 Info 3" gives "12". A null input throws
        /// NullReferenceException.
        /// </summary>
        string GetConnectionId(string connectionInfo)
        {

            string digits = string.Empty;
            for (int index = 0; index < connectionInfo.Length; index++)
            {
                if (char.IsDigit(connectionInfo[index]))
                {
                    digits += connectionInfo[index];
                }else if (digits.Length != 0)
                {
                    break;
                }
            }

            int res = 0;
            // char.IsDigit also accepts non-ASCII decimal digits, which Int32.Parse rejects with
            // FormatException, and a run beyond Int32 such as 3000000000 throws OverflowException.
            // Either exception leaves this method.
            if(digits.Length > 0)
                res = Int32.Parse(digits);

            if (string.IsNullOrEmpty(digits))
                return string.Empty;



            return digits;
        }

        /// <summary>
        /// A collection keyed by PathName: adding two items with the same PathName throws
        /// ArgumentException. A null item gives a null key, which KeyedCollection keeps without a
        /// lookup entry, so that item can be reached by index but not by key.
        /// </summary>
        private class PathNameKeyedITcSmTreeItemCollection : KeyedCollection<string, ITcSmTreeItem>
        {
            protected override string GetKeyForItem(ITcSmTreeItem item)
            {
                if (item == null)
                {
                    return null;
                }

                return item.PathName;
            }
        }
    }
}
