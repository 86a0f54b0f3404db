/*
 * Builds the process image of an HSafetyPLC target as module-instance XML and keeps the variables
 * and links of the matching system manager tree item in step with the safety project. An update
 * first checks the tree item in IsExistTargetSystemObjectNode, which matches the subtype from its
 * vendor id and product code, compares name and AMS address and may ask the user.
 * UpdateSystemManagerHSafetyPLC then removes stale connection links, lets the nested updaters
 * record the existing links, builds mTmiString in CreateTmiString, imports it through
 * ExportTmiString and afterwards writes the recorded links back. Symbol names come from
 * ProcessImageAliasDeviceName, and GetPath, GetName, CreateMapping and
 * GetSafetyAliasDeviceCounterParts use the same names and area names to find the variables again.
 * The nested updaters rely on each area having the same layout when they record and when they
 * restore, so their selection and order rules follow those of CreateTmiString.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

using Microsoft.Build.BackEnd;
using Microsoft.Build.Evaluation;
using Microsoft.Build.Execution;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Flavor;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Project;
using ErrorHandler = Microsoft.VisualStudio.ErrorHandler;


using TCatSysManagerLib;
using TwinCAT.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    #region ProcessImageHSafetyPLC

    /// <summary>
    /// Process image of an HSafetyPLC target. It writes a TcModuleInstance XML with connection,
    /// standard I/O, FB, connection, group and device info areas, and imports it into the target
    /// tree item. Links are kept across re-imports by backing them up per position and restoring
    /// them by id.
    /// </summary>
    internal class ProcessImageHSafetyPLC : TargetSystemProcessImage
    {
        #region protected fields

        /// <summary>
        /// Configuration of the target this image belongs to. It supplies the saved object id and
        /// name, the AMS address, the name take-over options and the support flags that decide
        /// which data areas CreateTmiString writes.
        /// </summary>
        private TargetSystemConfigHSafetyPLC mTscHSafetyPLC;

        /// <summary>
        /// Holds the module-instance XML last built by CreateTmiString or CreateEmptyTmiString, and
        /// ExportTmiString imports its InnerXml into the tree item. The same document object is
        /// kept for the life of this instance, and each build replaces its content.
        /// </summary>
        protected XmlDocument mTmiString = new XmlDocument();

        /// <summary>
        /// Set only by the two-argument constructor. CreateTmiString and GetUniqueFbInfoDataName
        /// use it for model names, and UpdateSystemManagerHSafetyPLC passes it to
        /// InitialProcessImageUpdaterHSafetyPLC.
        /// </summary>
        protected Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl mSafetyDsl;
        /// <summary>
        /// Every function block wrapper of the language, taken once at construction.
        /// CreateTmiString and FbInfoLinksProcessImageUpdater each filter it by MapState and
        /// MapDiag.
        /// </summary>
        protected List<FunctionBlockWrapper> mAllFunctionBlocks;
        /// <summary>
        /// Every safety application of the language, taken once at construction. The group info
        /// area and GroupInfoLinksProcessImageUpdater both filter it by MapState and by MapDiag
        /// together with group diagnosis support.
        /// </summary>
        protected List<SafetyApplication> mAllModels;

        /// <summary>
        /// The five updater fields are replaced at the start of every UpdateSystemManagerHSafetyPLC
        /// call, so backups recorded during one update are never restored by a later one. This one
        /// covers the TxPDO and RxPDO variables of the two connection areas.
        /// </summary>
        protected ConnectionLinksProcessImageUpdater mConnectionLinksProcessImageUpdater;
        /// <summary>
        /// Covers the Connection Info Data area, with backups keyed by SdsId.
        /// </summary>
        protected ConnectionInfoLinksProcessImageUpdater mConnectionInfoLinksProcessImageUpdater;
        /// <summary>
        /// Covers the StandardInputs and StandardOutputs areas, with separate backups per area.
        /// </summary>
        protected StandardConnectionLinksProcessImageUpdater mStandardConnectionLinksProcessImageUpdater;
        /// <summary>
        /// Covers the group info area, with backups keyed by group order id.
        /// </summary>
        protected GroupInfoLinksProcessImageUpdater mGroupInfoLinksProcessImageUpdater;
        /// <summary>
        /// Covers the Function Block Info Data area, with backups keyed by group order id and
        /// execution order.
        /// </summary>
        protected FbInfoLinksProcessImageUpdater mFbInfoLinksProcessImageUpdater;

        /// <summary>
        /// Written while IsExistTargetSystemObjectNode scans the tree item XML of an EL6910
        /// configuration, and read by CreateTmiString when it chooses the device info area number.
        /// </summary>
        private bool mChangeDeviceInfoIndex;

        /// <summary>
        /// Vendor id and product code as parsed from the tree item XML by the last
        /// IsExistTargetSystemObjectNode run that got that far; both stay 0 until then. Derived
        /// classes read them through VendorId and ProductCode.
        /// </summary>
        private int mVendorId_TargetSystemObjectNode;
        private int mProductCode_TargetSystemObjectNode;

        #endregion protected fields


        #region NET methods

        #region overrides

        /// <summary>
        /// Removes the links of a safety alias device's TxPDO and RxPDO variables when the alias
        /// directory reports a change or reload that alters the device's identity or linking mode.
        /// UpdateSystemManagerHSafetyPLC calls it before anything is rebuilt, so the import that
        /// follows cannot keep the old links. Every other kind of event leaves the tree untouched.
        /// </summary>
        protected override void LinkRemovals(EventArgs e)
        {
            // The as cast yields null for every other kind of event arguments, including null, and
            // the method then does nothing.
            AliasDeviceDirectoryChangedEventArgs adopceArgs = e as AliasDeviceDirectoryChangedEventArgs;
            if (null != adopceArgs)
            {
                // Renames are not handled here; UpdateSystemManagerHSafetyPLC records and restores
                // their links instead.
                if (AliasDeviceDirectoryChangedType.AliasChanged == adopceArgs.ChangedType || AliasDeviceDirectoryChangedType.AliasReloaded == adopceArgs.ChangedType)
                {
                    // Standard alias devices have no connection PDO variables, so only a safety
                    // device on both sides is considered.
                    if (adopceArgs.NewValue is SafetyAliasDevice &&
                        adopceArgs.OldValue is SafetyAliasDevice)
                    {
                        SafetyAliasDevice sadNew = adopceArgs.NewValue as SafetyAliasDevice;
                        SafetyAliasDevice sadOld = adopceArgs.OldValue as SafetyAliasDevice;
                        // Links are dropped only when the object id changes, or when the device
                        // switches between automatic and non-automatic linking. A plain reload
                        // with the same id and mode keeps them.
                        if (sadNew.ObjectId != sadOld.ObjectId ||
                            (AliasDeviceHandling.LinkingModeEnum.Automatic == sadNew.LinkingMode) != (sadOld.LinkingMode == AliasDeviceHandling.LinkingModeEnum.Automatic))
                        {
                            // Parent area and child symbol name for each direction, built the same
                            // way as in WriteSafetyAliasDeviceAreas. The names are computed from
                            // the new device, so a variable is found only while its name equals
                            // the one the new device yields.
                            Tuple<string, string>[] tuples = new Tuple<string, string>[] {
                        new Tuple<string, string>("ConnectionInputs", ProcessImageAliasDeviceName(adopceArgs.NewValue) + " TxPDO"),
                        new Tuple<string, string>("ConnectionOutputs", ProcessImageAliasDeviceName(adopceArgs.NewValue) + " RxPDO") };
                            // Each direction runs in its own try, so a missing ConnectionInputs
                            // variable does not stop the ConnectionOutputs variable from being
                            // unlinked.
                            foreach (Tuple<string, string> tuple in tuples)
                            {
                                try
                                {
                                    // Whether LookupChild throws or returns null for a missing
                                    // child, the outcome is the same: nothing is unlinked for this
                                    // direction.
                                    ITcSmTreeItem childitem = TargetSystemObjectNode.LookupChild(tuple.Item1);
                                    ITcSmTreeItem childChilditem = null;
                                    if (null != childitem)
                                    {
                                        childChilditem = childitem.LookupChild(tuple.Item2);
                                    }
                                    // The links are removed through the project's system manager
                                    // hierarchy, which addresses the variable by its full path
                                    // name.
                                    if (childChilditem != null)
                                        mSafetyProjectNode.GetSysManagerHierarchy().UnlinkVariables(childChilditem.PathName, "");
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Virtual so that derived process images can supply their own connection updater.
        /// </summary>
        protected virtual ConnectionLinksProcessImageUpdater GetConnectionLinksProcessImageUpdater
        {
            // Each read creates a new updater whose device list is filtered from
            // mSafetyAliasDevices at that moment; UpdateSystemManagerHSafetyPLC reads it once per
            // update.
            get { return new ConnectionLinksProcessImageUpdater(this); }
        }

        /// <summary>
        /// Both return the values cached by IsExistTargetSystemObjectNode, not a fresh read of the
        /// tree item.
        /// </summary>
        protected int VendorId { get { return mVendorId_TargetSystemObjectNode; } }
        protected int ProductCode { get { return mProductCode_TargetSystemObjectNode; } }

        #endregion overrides

        #endregion NET methods


        #region public methods

        /// <summary>
        /// Full constructor used for updates. It takes the language and its model and function
        /// block lists from the project node once, when the object is created.
        /// </summary>
        public ProcessImageHSafetyPLC(TargetSystemConfigHSafetyPLC tscHSafetyPLC, SafetyProjectNode spn)
            : base(tscHSafetyPLC, spn)
        {
            this.mTscHSafetyPLC = tscHSafetyPLC;

            // The one-argument constructor leaves these three fields null. Only members that do
            // not read them can be used on such an instance.
            this.mSafetyDsl = mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl;
            // The application language must be a SafetyDsl: for any other object, or none, the as
            // cast gives null and this call throws NullReferenceException.
            this.mAllModels = mSafetyDsl.GetAllModels();
            this.mAllFunctionBlocks = mSafetyDsl.AllFunctionBlocks;
        }

        /// <summary>
        /// Stores only the configuration. Members that read mSafetyDsl, mAllModels or
        /// mAllFunctionBlocks, such as CreateTmiString, GetUniqueFbInfoDataName and the group and
        /// FB info updaters, need the other constructor.
        /// </summary>
        public ProcessImageHSafetyPLC(TargetSystemConfigHSafetyPLC tscHSafetyPLC)
            : base(tscHSafetyPLC)
        {
            this.mTscHSafetyPLC = tscHSafetyPLC;
        }

        /// <summary>
        /// The conditions are evaluated left to right with short-circuit &amp;&amp;, so
        /// IsExistTargetSystemObjectNode, which parses the tree item, may open dialogs and updates
        /// cached state, runs only when the base check passes and a target has been saved.
        /// </summary>
        protected override bool CanUpdateProcessImageTargetSystemDependent()
        {
            // Without a saved target (id -1) or a matching tree item, no update is attempted.
            return (base.CanUpdateProcessImageTargetSystemDependent() &&
                mTscHSafetyPLC.TargetSystemObjectId != -1 &&
                IsExistTargetSystemObjectNode());
        }

        /// <summary>
        /// Passes the triggering event arguments on unchanged; UpdateSystemManagerHSafetyPLC uses
        /// their type and change kind to decide which links to carry across the re-import.
        /// </summary>
        protected override void UpdateProcessImageImpl(EventArgs e)
        {
            UpdateSystemManagerHSafetyPLC( e );
        }

        /// <summary>
        /// Returns the full path of the connection variable that carries the given direction of a
        /// safety alias device. Example: for a device named "G1.Dev_7", In gives the path of
        /// "G1.Dev_7 TxPDO" under ConnectionInputs and Out gives that of "G1.Dev_7 RxPDO" under
        /// ConnectionOutputs.
        /// </summary>
        public override bool GetPath(AliasDeviceHandling.AliasDevice alias, AliasDeviceHandling.IoDirection direction, out string path)
        {
            // path is empty on every false return, so callers can rely on it never being null.
            path = string.Empty;

            if (null == TargetSystemObjectNode)
                return false;

            // Locally linked devices never get a path here.
            if (LinkingModeEnum.Local == alias.LinkingMode) return false;
            AliasDeviceTypeEnum adtEnum = alias.Type.Type;
            // Only these four device types have connection variables looked up here; any other
            // type falls through to false.
            switch (adtEnum)
            {
                case AliasDeviceTypeEnum.Esi:
                case AliasDeviceTypeEnum.LegacyKL:
                case AliasDeviceTypeEnum.CustomFSoE:
                case AliasDeviceTypeEnum.PROFIsafe:
                    switch (direction)
                    {
                        case IoDirection.In:
                            try
                            {
                                // LookupChild throws for a missing child, which reports false
                                // instead of raising.
                                ITcSmTreeItem item = TargetSystemObjectNode.LookupChild("ConnectionInputs").LookupChild(ProcessImageAliasDeviceName(alias) + " TxPDO");
                                path = item.PathName;
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        case IoDirection.Out:
                            try
                            {
                                ITcSmTreeItem item = TargetSystemObjectNode.LookupChild("ConnectionOutputs").LookupChild(ProcessImageAliasDeviceName(alias) + " RxPDO");
                                path = item.PathName;
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                    };
                    // Reached only for a direction other than In and Out, which then returns false
                    // below.
                    break;
            };

            return false;
        }

        /// <summary>
        /// Returns the path of the symbol that holds a standard IO's alias device in StandardInputs
        /// or StandardOutputs. IOs of any other safety type return false with an empty path.
        /// </summary>
        public override bool GetPath(AliasDeviceHandling.IAliasDeviceIO io, out string path)
        {
            path = string.Empty;

            if (null == TargetSystemObjectNode)
                return false;


            if (IoSafetyType.Standard == io.SafetyType)
            {
                switch (io.Direction)
                {
                    case IoDirection.In:
                        try
                        {
                            // An In IO is looked up in StandardOutputs and an Out IO in
                            // StandardInputs, matching the areas written in CreateTmiString.
                            ITcSmTreeItem item = TargetSystemObjectNode.LookupChild("StandardOutputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            path = item.PathName;
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    case IoDirection.Out:
                        try
                        {
                            ITcSmTreeItem item = TargetSystemObjectNode.LookupChild("StandardInputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            path = item.PathName;
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                };//switch
            }

            return false;
        }


        /// <summary>
        /// Returns the base symbol name a device has in the current tree, or false if its variables
        /// are not present under the expected names. A safety device yields the name without the "
        /// TxPDO" or " RxPDO" suffix, and a standard device yields the tree item's own Name.
        /// </summary>
        public override bool GetName(AliasDeviceHandling.AliasDevice ad, out string name)
        {
            name = string.Empty;
            ITcSmTreeItem node = null;

            if (null == TargetSystemObjectNode)
                return false;

            // A device without group or file node makes ProcessImageAliasDeviceName throw; that
            // and any failed lookup end in the catch with a false result.
            try
            {
                if (ad is SafetyAliasDevice) // ConnectionInputs & ConnectionOutputs byte array var
                {
                    string varName = ProcessImageAliasDeviceName(ad);
                    node = TargetSystemObjectNode.LookupChild("ConnectionOutputs").LookupChild(varName + " RxPDO");
                    ITcSmTreeItem txPdoNode = TargetSystemObjectNode.LookupChild("ConnectionInputs").LookupChild(varName + " TxPDO");
                    // Both the RxPDO and the TxPDO variable must exist under the expected names
                    // for the name to count.
                    if (null != node && varName + " RxPDO" == node.Name && null != txPdoNode && varName + " TxPDO" == txPdoNode.Name)
                    {
                        name = varName;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (ad is StandardAliasDevice)// StandardInputs & standardOutputs - Structures
                {
                    // Only standard devices with exactly one IO can be named; more or fewer IOs
                    // return false.
                    if (ad.IOs.Count == 1 && ad.IOs.First().Direction == IoDirection.In)
                    {
                        // Whether LookupChild throws or returns null for a missing child, the
                        // result is false, since reading Name from null also throws into the
                        // catch.
                        node = TargetSystemObjectNode.LookupChild("StandardOutputs").LookupChild(ProcessImageAliasDeviceName(ad));
                        name = node.Name;
                    }
                    else if (ad.IOs.Count == 1 && ad.IOs.First().Direction == IoDirection.Out)
                    {
                        node = TargetSystemObjectNode.LookupChild("StandardInputs").LookupChild(ProcessImageAliasDeviceName(ad));
                        name = node.Name;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Alias devices of any other class are not named here.
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only checks that a target has been saved. The tree item, linking mode and device type
        /// are not checked, so CreateMapping can still return false after this returns true.
        /// </summary>
        public override bool CanCreateMapping(AliasDeviceHandling.AliasDevice alias, AliasDeviceHandling.IoDirection direction)
        {
            if (mTscHSafetyPLC.TargetSystemObjectId == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same saved-target check as the overload above; the IO's safety type is checked only in
        /// CreateMapping.
        /// </summary>
        public override bool CanCreateMapping(AliasDeviceHandling.IAliasDeviceIO io)
        {
            if (mTscHSafetyPLC.TargetSystemObjectId == -1)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Opens the modal link dialog on the device's connection variable and reports the links it
        /// has afterwards, as paths and as resolved tree items. Both lists are created before any
        /// check, so callers always receive non-null lists, empty whenever nothing was found.
        /// </summary>
        public override bool CreateMapping(AliasDeviceHandling.AliasDevice alias, AliasDeviceHandling.IoDirection direction, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems)
        {
            linkTargets = new List<string>();
            treeItems = new List<ITcSmTreeItem>();

            if (null == TargetSystemObjectNode)
                return false;

            // Fails in the same cases as GetPath for devices, and also when the found tree item is
            // not an ITcVariable2.
            if (LinkingModeEnum.Local == alias.LinkingMode) return false;
            AliasDeviceTypeEnum adtEnum = alias.Type.Type;
            switch (adtEnum)
            {
                case AliasDeviceTypeEnum.Esi:
                case AliasDeviceTypeEnum.LegacyKL:
                case AliasDeviceTypeEnum.CustomFSoE:
                case AliasDeviceTypeEnum.PROFIsafe:
                    switch (direction)
                    {
                        case IoDirection.In:
                            try
                            {
                                // If the child is not an ITcVariable2 the cast throws, and the
                                // catch reports false.
                                ITcVariable2 item = (ITcVariable2)TargetSystemObjectNode.LookupChild("ConnectionInputs").LookupChild(ProcessImageAliasDeviceName(alias) + " TxPDO");
                                // The link dialog is modal. The links that exist after it closes
                                // are returned.
                                item.OpenLinkToDialog("");
                                // Every link present after the dialog is listed, including links
                                // that existed before it opened.
                                for (int j = 0; j < item.LinkCount; j++)
                                {
                                    linkTargets.Add(item.GetPathOfLinkedVariable(j));
                                    // For each link, the target path and the resolved tree item
                                    // are added at the same position, so both lists stay parallel.
                                    treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(item.GetPathOfLinkedVariable(j)));
                                }
                                // True also when the variable has no links after the dialog.
                                return true;
                            }
                            catch
                            {
                                // An exception inside the loop leaves the entries already added in
                                // both lists, even though false is returned.
                                return false;
                            }
                        case IoDirection.Out:
                            try
                            {
                                ITcVariable2 item = (ITcVariable2)TargetSystemObjectNode.LookupChild("ConnectionOutputs").LookupChild(ProcessImageAliasDeviceName(alias) + " RxPDO");
                                item.OpenLinkToDialog("");
                                for (int j = 0; j < item.LinkCount; j++)
                                {
                                    linkTargets.Add(item.GetPathOfLinkedVariable(j));
                                    treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(item.GetPathOfLinkedVariable(j)));
                                }
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                    };//switch
                    // Reached only for a direction other than In and Out.
                    break;
            };//switch

            return false;
        }

        /// <summary>
        /// Finds this target's TxPDO and RxPDO variables for a safety device by name.
        /// CreateMappingBetweenConnections calls it on the master's image and on the slave's image
        /// to find both ends of a connection.
        /// </summary>
        public override void GetSafetyAliasDeviceCounterParts(SafetyAliasDevice sad, out ITcSmTreeItem rxpdo, out ITcSmTreeItem txpdo)
        {
            // Both outputs stay null on any failure, so callers must check each one.
            rxpdo = null;
            txpdo = null;
            if (null == sad)
                return;

            ITcSmTreeItem tsoNode = TargetSystemObjectNode;
            if (null == tsoNode)
                return;

            string name = ProcessImageAliasDeviceName(sad);
            // An empty name cannot match a variable, so the lookups are skipped.
            if (string.IsNullOrEmpty(name))
                return;

            // One try covers both lookups: if the ConnectionInputs lookup throws,
            // ConnectionOutputs is never searched and rxpdo stays null too.
            try
            {
                ITcSmTreeItem inputs = tsoNode.LookupChild("ConnectionInputs");
                if (null != inputs)
                {
                    txpdo = inputs.LookupChild(name + " TxPDO");
                }

                ITcSmTreeItem outputs = tsoNode.LookupChild("ConnectionOutputs");
                if (null != outputs)
                {
                    rxpdo = outputs.LookupChild(name + " RxPDO");
                }
            }
            catch { }
        }

        /// <summary>
        /// Links a master safety device's connection variables in this project to the counterpart
        /// variables of a slave device, which may belong to another project. The pair's value
        /// chooses the slave configuration: no value means the slave's stored configuration, a
        /// value means the multi-setting project data entry with that id.
        /// </summary>
        public void CreateMappingBetweenConnections(SafetyAliasDevice fromMasterSad, KeyValuePair<SafetyAliasDevice, uint?> fromSlave)
        {
            // KeyValuePair is a struct, so only its Key can be null.
            if (null == fromMasterSad || null == fromSlave.Key)
                return;

            // A device not attached to an alias directory has no project to resolve, so nothing is
            // linked.
            if (null == fromMasterSad.AliasDeviceDirectory ||
                null == fromSlave.Key.AliasDeviceDirectory)
                return;

            // Only a master belonging to this project can be linked from here.
            if (mSafetyProjectNode != fromMasterSad.AliasDeviceDirectory.SafetyProjectNode)
                return;

            // The slave's project node decides which process image is searched for the slave's
            // variables.
            SafetyProjectNode spnSlave = fromSlave.Key.AliasDeviceDirectory.SafetyProjectNode;
            if (null == spnSlave)
                return;

            // The master's variables come from this image, since the master was checked to belong
            // to this project.
            ITcSmTreeItem masterRxpdo = null, masterTxpdo = null;
            GetSafetyAliasDeviceCounterParts(fromMasterSad, out masterRxpdo, out masterTxpdo);

            ITcSmTreeItem rxpdo = null, txpdo = null;
            // Without a multi-setting id, the slave's own stored target configuration is used.
            // With one, the configuration of that project data entry is used.
            if (!fromSlave.Value.HasValue)
            {
                if (null == spnSlave.TargetSystemHandler ||
                    null == spnSlave.TargetSystemHandler.StoredTargetSystemConfig)
                    return;

                // The stored configuration brings its own process image, and the lookup runs in
                // that image.
                spnSlave.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage.GetSafetyAliasDeviceCounterParts(fromSlave.Key, out rxpdo, out txpdo);
            }
            else
            {

                //get multi setting of slave
                MultiSetting ms = spnSlave.MultiSettingHandler.GetMultiSetting(false);
                // A missing multi setting, an empty project data list or an id with no matching
                // entry leaves rxpdo and txpdo null, so no link is added below.
                if (null != ms)
                {
                    if (null != ms && null != ms.ProjectDataList && ms.ProjectDataList.Any())
                    {
                        MsProjectData ms_rhdv;
                        // The first entry whose Id equals the given value is used.
                        ms_rhdv = ms.ProjectDataList.FirstOrDefault(i => i.Id == fromSlave.Value.Value);
                        if (null != ms_rhdv)
                        {
                            // The temporary configuration is disposed after use. Only the tree
                            // items looked up through it are kept.
                            using (TargetSystemConfigHSafetyPLC tscHsp = (TargetSystemConfigHSafetyPLC)ms.GetTargetSystemConfig(ms_rhdv,false))
                            {
                                if (null != tscHsp)
                                {
                                    // The temporary configuration's values are refreshed from its
                                    // project before its process image is read.
                                    tscHsp.UpdateProjectValues();
                                    // This cast, like the one on the configuration above, assumes
                                    // the slave's multi-setting target is an HSafetyPLC
                                    // configuration; any other type throws InvalidCastException
                                    // out of this method.
                                    ProcessImageHSafetyPLC piHsp =(ProcessImageHSafetyPLC) tscHsp.TargetSystemProcessImage;
                                    // The slave's process image is rebuilt before the lookup so
                                    // that its connection variables exist.
                                    ms.UpdateProcessImage(ms_rhdv.IdString);
                                    piHsp.GetSafetyAliasDeviceCounterParts(fromSlave.Key, out rxpdo, out txpdo);
                                }
                            }
                        }
                    }
                }
            }


            // A null tree item casts to null and is skipped by the checks below; a non-null item
            // that is not an ITcVariable2 throws InvalidCastException.
            ITcVariable2 masterRxpdoVar = (ITcVariable2)masterRxpdo;
            ITcVariable2 masterTxpdoVar = (ITcVariable2)masterTxpdo;

            // Each master output is linked to the slave input and the other way round: master
            // TxPDO to slave RxPDO, master RxPDO to slave TxPDO. A side that was not found is
            // skipped.
            if (null != masterTxpdoVar && null != rxpdo)
                masterTxpdoVar.AddLinkToVariable(rxpdo.PathName, 0, 0, 0);

            if (null != masterRxpdoVar && null != txpdo)
                masterRxpdoVar.AddLinkToVariable(txpdo.PathName, 0, 0, 0); 
        }


        /// <summary>
        /// Standard-IO counterpart of the alias overload: it uses the same area pairing as GetPath
        /// for IOs, and the same dialog, result and list behaviour. IOs of any other safety type
        /// return false with empty lists.
        /// </summary>
        public override bool CreateMapping(AliasDeviceHandling.IAliasDeviceIO io, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems)
        {
            linkTargets = new List<string>();
            treeItems = new List<ITcSmTreeItem>();

            if (null == TargetSystemObjectNode)
                return false;

            if (IoSafetyType.Standard == io.SafetyType)
            {
                switch (io.Direction)
                {
                    case IoDirection.In:
                        try
                        {
                            ITcVariable2 item = (ITcVariable2)TargetSystemObjectNode.LookupChild("StandardOutputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            item.OpenLinkToDialog("");
                            for (int j = 0; j < item.LinkCount; j++)
                            {
                                linkTargets.Add(item.GetPathOfLinkedVariable(j));
                                treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(item.GetPathOfLinkedVariable(j)));
                            }
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    case IoDirection.Out:
                        try
                        {
                            ITcVariable2 item = (ITcVariable2)TargetSystemObjectNode.LookupChild("StandardInputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            item.OpenLinkToDialog("");
                            for (int j = 0; j < item.LinkCount; j++)
                            {
                                linkTargets.Add(item.GetPathOfLinkedVariable(j));
                                treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(item.GetPathOfLinkedVariable(j)));
                            }
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                };//switch
            }

            return false;
        }

        /// <summary>
        /// Adds the given link targets to a standard IO's variable without opening a dialog. The
        /// targets are path strings such as those CreateMapping returns in linkTargets.
        /// </summary>
        public override bool CreateMapping(AliasDeviceHandling.IAliasDeviceIO io, List<string> linkTargets)
        {
            if (null == TargetSystemObjectNode)
                return false;

            if (IoSafetyType.Standard == io.SafetyType)
            {
                switch (io.Direction)
                {
                    case IoDirection.In:
                        try
                        {
                            ITcVariable2 item = (ITcVariable2)TargetSystemObjectNode.LookupChild("StandardOutputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            // A null lookup result casts to null and is reported as false before
                            // any link is added.
                            if (null == item)
                                return false;

                            // A null linkTargets list makes foreach throw inside the try, so false
                            // is returned.
                            foreach (string target in linkTargets)
                            {
                                // Empty targets are skipped; every other target adds a link,
                                // including ones that already exist.
                                if (!string.IsNullOrEmpty(target))
                                    item.AddLinkToVariable(target, 0, 0, 0);
                            }
                            // True only once every non-empty target was added; an exception from
                            // AddLinkToVariable ends the loop with false and keeps the links added
                            // before it.
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    case IoDirection.Out:
                        try
                        {
                            ITcVariable2 item = (ITcVariable2)TargetSystemObjectNode.LookupChild("StandardInputs").LookupChild(ProcessImageAliasDeviceName(io.AliasDevice));
                            if (null == item)
                                return false;

                            foreach (string target in linkTargets)
                            {
                                if (!string.IsNullOrEmpty(target))
                                    item.AddLinkToVariable(target, 0, 0, 0);
                            }
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                };//switch
            }

            return false;
        }

        /// <summary>
        /// Every symbol name written by CreateTmiString and WriteSafetyAliasDeviceAreas, and every
        /// lookup by name in GetPath, GetName, CreateMapping and GetSafetyAliasDeviceCounterParts,
        /// goes through this method, so its output must stay the same between an import and the
        /// lookups that follow it.
        /// </summary>
        public override string ProcessImageAliasDeviceName(AliasDeviceHandling.AliasDevice ad)
        {
            // The base name is computed before the null checks, so for a null device the base
            // class behaviour applies first.
            string name = base.ProcessImageAliasDeviceName(ad);

            // A device without group or file node cannot be named, even when the take-over options
            // are off.
            if (null == ad || null == ad.GroupNode || null == ad.SafetyFileNode)
            {
                throw new Exception(Resources.ProcessImage_AliasDeviceNamingFailed);
            }

            try
            {
                // The long group.name_id form is used only when the matching take-over option is
                // on; otherwise the base name is kept. Switching the option renames every symbol,
                // which is why UpdateSystemManagerHSafetyPLC re-analyzes links when it changes.
                if ((mTscHSafetyPLC.TakeOverSafetyAliasDeviceNamesInProcessImage && ad is SafetyAliasDevice) ||
                    (mTscHSafetyPLC.TakeOverStandardAliasDeviceNamesInProcessImage && ad is StandardAliasDevice))
                {
                    name = ad.GroupNode.Caption;
                    name += ("." + ad.Name);
                    name += ("_" + ad.SdsId.ToString());
                    // Runs of underscores are collapsed into one. Example: caption "G1", name
                    // "Dev_", SdsId 7 give "G1.Dev__7", which becomes "G1.Dev_7".
                    name = Regex.Replace(name, "_{2,}", "_");
                }
            }
            catch
            {
                // Any failure while building the long form is reported with the same naming
                // message as a missing group or file node.
                throw new Exception(Resources.ProcessImage_AliasDeviceNamingFailed);
            }

            return name;
        }
        #endregion public methods


        #region protected methods

        /// <summary>
        /// Checks that the saved target's tree item exists and fits the configuration, and asks the
        /// user when details differ. It returns false when the subtype cannot be matched, when the
        /// user declines or a remembered refusal applies, or when anything throws. Besides its
        /// result it caches vendor id and product code, resets session dialog flags and may set
        /// mChangeDeviceInfoIndex.
        /// </summary>
        protected bool IsExistTargetSystemObjectNode()
        {
            // These defaults are used only if parsing leaves the values untouched.
            int vendorId = 2; // Default vendor id
            int productCode = 0;
            if (null == TargetSystemObjectNode)
                return false;

            try
            {
                // All later reads, including the AMS address and the TxPdo indexes, come from this
                // single XML snapshot of the tree item.
                string xml = TargetSystemObjectNode.ProduceXml(true);
                XmlDocument xdoc = new XmlDocument();
                xdoc.LoadXml(xml);
                // SelectSingleNode returns null both for a missing element and for one without
                // text, and InnerText on that null then throws.
                XmlText vendorIdText = xdoc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/VendorId/text()") as XmlText;//EtherCAT
                XmlText productCodeText = xdoc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/ProductCode/text()") as XmlText;//EtherCAT

                // A missing VendorId or ProductCode node makes InnerText throw; the catch below
                // then returns false.
                StringParsing.TryParseHexDecValue(vendorIdText.InnerText, out vendorId);
                StringParsing.TryParseHexDecValue(productCodeText.InnerText, out productCode);

                // Cached before the subtype check, so VendorId and ProductCode hold these values
                // even when the check below fails.
                mVendorId_TargetSystemObjectNode = vendorId;
                mProductCode_TargetSystemObjectNode = productCode;

                //search found target subtype and compare with taget subtype of target config
                var tsts = ((SafetyApplicationLanguagePackage)mSafetyProjectNode.Package).TargetSystemTemplateSettings.GetHSafetyPLCTargetSystemSubType(vendorId, productCode);
                // The subtype is looked up from the vendor id and product code read from the tree
                // item. An unknown pair, or one that does not match the configured subtype, stops
                // the update.
                if (null == tsts || (null != tsts && tsts.Type != mTscHSafetyPLC.TargetSystemSubType))
                {
                    // The error is shown only interactively, and only if the user has not
                    // suppressed it for this session and no other process image dialog is already
                    // open.
                    if ((null == mSafetyProjectNode.Site || !Utilities.IsInAutomationFunction(mSafetyProjectNode.Site)) && !mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Error && !SafetyProjectNode.IsShowProcessImageUpdate_WarningError_Dialog)
                    {
                        string windowTitle = Resources.TargetSystemProcessImageUpdate_Dialog_WindowTitle;
                        string messageTitle = ErrorLists.ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_FailToUpdateTargetSystemProcessImage;
                        string message = string.Format(ErrorLists.ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveTargetSystemDoesNotExist,
                            (object)mTscHSafetyPLC.TargetSystemObjectName,
                            mSafetyProjectNode.Caption);
                        // Uses the single-message overload: an error box with only an OK button,
                        // whose checkbox can suppress this error for the rest of the session.
                        ShowMessage(windowTitle, messageTitle, message);
                    }

                    // False whatever the user clicked, so a subtype mismatch always stops the
                    // update.
                    return false;
                }

                //compare saved values with treeitem values
                mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Error = false;
                string buildMessage = string.Empty;
                bool bContainsWarning = false;
                // Collects one line per mismatch in the order found; all of them are shown
                // together in one dialog.
                List<string> buildMessages = new List<string>();

                //compare saved target nodeid with tsonode name
                if (TargetSystemObjectNode.Name.CompareTo(mTscHSafetyPLC.TargetSystemObjectName) != 0)
                {
                    // Reached when the names differ under string.CompareTo, which compares
                    // culture-sensitively and case-sensitively.
                    buildMessage = string.Format(ErrorLists.ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveTargetSystemNameNotMatchTreeItemName,
                        (object)mTscHSafetyPLC.TargetSystemObjectName,
                        TargetSystemObjectNode.Name);
                    buildMessages.Add(buildMessage);
                    bContainsWarning = true;
                }

                //compare saved ams net id with tsonode ams net id
                AmsNetId amsNetId = null;
                // Both stay null unless the tree item has an AmsAddress whose parts parse.
                int? amsPort = null;
                var amsAddress = xdoc.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress");//TreeItem/EtherCAT
                if (null != amsAddress)
                {
                    var netIdNode = amsAddress.SelectSingleNode("AmsNetId/text()") as XmlText;
                    AmsNetId netId;
                    // A blank or unparsable net id leaves amsNetId null, just as a missing one
                    // does.
                    if (null != netIdNode && !string.IsNullOrWhiteSpace(netIdNode.Value) && AmsNetId.TryParse(netIdNode.Value, out netId))
                    {
                        amsNetId = netId;
                    }

                    var portNode = amsAddress.SelectSingleNode("AmsPort/text()") as XmlText;
                    int port;
                    // The same holds for the port: a blank or non-numeric value leaves amsPort
                    // null.
                    if (null != portNode && !string.IsNullOrWhiteSpace(portNode.Value) && Int32.TryParse(portNode.Value, out port))
                    {
                        amsPort = port;
                    }
                }
                // Null on either side counts as a value. A tree item without an AmsAddress
                // therefore mismatches a saved address, and two missing addresses match.
                if (amsNetId != mTscHSafetyPLC.AmsNetId)
                {
                    buildMessage = string.Format(ErrorLists.ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveAmsNetIdNotMatchTreeItemAmsNetId,
                        (object)mTscHSafetyPLC.TargetSystemObjectName);
                    buildMessages.Add(buildMessage);
                    bContainsWarning = true;
                }
                // Lifted int? equality: two nulls are equal, and null against a saved port, or the
                // reverse, counts as a mismatch. Example: a saved port 100 against an unparsable
                // tree value gives null != 100, which adds a warning line.
                if (amsPort != mTscHSafetyPLC.AmsPort)
                {
                    buildMessage = string.Format(ErrorLists.ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveAmsNetIdNotMatchTreeItemAmsNetId,
                        (object)mTscHSafetyPLC.TargetSystemObjectName);
                    buildMessages.Add(buildMessage);
                    bContainsWarning = true;
                }

                // With at least one mismatch the user is asked unless session settings already
                // decide; with none, the else branch resets the warning suppression.
                if (bContainsWarning)
                {
                    buildMessage += " " + Resources.ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_ProceedTargetSystemProcessImageUpdate;

                    // In automation mode, mismatches are accepted without asking.
                    if (null != mSafetyProjectNode.Site && Utilities.IsInAutomationFunction(mSafetyProjectNode.Site))
                    {
                    }
                    else if (!mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning && !SafetyProjectNode.IsShowProcessImageUpdate_WarningError_Dialog)
                    {
                        string windowTitle = Resources.TargetSystemProcessImageUpdate_Dialog_WindowTitle;
                        string messageTitle = Resources.ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_ProceedTargetSystemProcessImageUpdate;

                        // The list overload shows a warning with Yes and No buttons, No being the
                        // default.
                        var dialogResult = ShowMessage(windowTitle, messageTitle, buildMessages);

                        // When the user ticked the checkbox, the answer is remembered so that the
                        // branch below can repeat it without showing the dialog again.
                        if (mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning)
                        {
                            mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning_Result = dialogResult == DialogResult.Yes ? true : false;
                        }

                        // No, or closing the dialog any other way, aborts the update.
                        if (DialogResult.Yes != dialogResult)
                        {
                            return false;//abort
                        }
                    }
                    else if (!mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning_Result)
                    {
                        // Reached when the dialog is not shown because warnings are suppressed for
                        // the session or another process image dialog is open; the remembered
                        // answer then decides, and a remembered false aborts.
                        return false;
                    }
                }
                else
                {
                    // A clean comparison forgets both the suppression and the remembered answer.
                    mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning = false;
                    mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning_Result = false;
                }

                // The TxPdo Index scan runs only for EL6910 configurations. One match among all
                // slot modules is enough, indexes that do not parse are ignored, and no match
                // leaves the flag as it was.
                if (mTscHSafetyPLC is TargetSystemConfigEL6910)
                {
                    foreach (XmlNode moduleIndex in xdoc.SelectNodes("/TreeItem/EtherCAT/Slave/Slot/Module/TxPdo/Index")) //TreeItem/EtherCAT
                    {
                        string innerText = moduleIndex.InnerText;
                        int indexValue = 0;
                        if (StringParsing.TryParseHexDecValue(innerText, out indexValue))
                        {
                            // Only EL6910 configurations are checked; the result decides the area
                            // number of the device info data in CreateTmiString.
                            if (indexValue == (int)0x1BFE)
                                mChangeDeviceInfoIndex = true;
                        }
                    }
                }
            }
            catch
            {
                // Any exception, such as unreadable XML, a missing VendorId or ProductCode, or a
                // failed cast, returns false without a dialog. Values cached earlier in this run
                // keep what they were set to.
                return false;
            }


            return true;
        }

        /// <summary>
        /// Shows an error dialog with one bullet line and an OK button. The checkbox starts from
        /// the session's error suppression flag, and the only caller reaches this method while that
        /// flag is false, so it starts unticked.
        /// </summary>
        private void ShowMessage(string windowTitle, string messageTitle, string message)
        {
            // The leading "- " matches the bullet style of the list overload.
            string scrollableInnerMsg = "- " + message;

            bool showMessage = true;
            System.Windows.Forms.MessageBoxIcon msgboxIcon = MessageBoxIcon.Error;
            System.Windows.Forms.MessageBoxButtons msgboxButton = MessageBoxButtons.OK;
            System.Windows.Forms.MessageBoxDefaultButton msgboxDefaultButton = MessageBoxDefaultButton.Button1;
            string msgboxCheckboxText = Resources.Dialog_CheckboxText_DoNotShowAgain;

            bool doNotShowAgain = mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Error;
            try
            {
                // This static flag blocks other process image dialogs while this one is open. The
                // finally block clears it even if the dialog throws.
                SafetyProjectNode.IsShowProcessImageUpdate_WarningError_Dialog = true;
                // The dialog result is not used; only the checkbox state returned through ref
                // matters here.
                ScrollableMessageDialog.ShowModal(mSafetyProjectNode.Site, windowTitle, scrollableInnerMsg,
                    messageTitle, showMessage, msgboxButton, msgboxIcon, msgboxDefaultButton, msgboxCheckboxText, ref doNotShowAgain);

                // The checkbox state is stored back so that later error dialogs in this session
                // are skipped.
                mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Error = doNotShowAgain;
            }
            finally
            {
                SafetyProjectNode.IsShowProcessImageUpdate_WarningError_Dialog = false;
            }
        }

        /// <summary>
        /// Shows all mismatch lines as bullets in one warning dialog with Yes and No and returns
        /// the button chosen. The checkbox starts from the session's warning suppression flag.
        /// </summary>
        private DialogResult ShowMessage(string windowTitle, string messageTitle, List<string> messages)
        {
            StringBuilder scrollableInnerMsgBuilder = new StringBuilder();


            foreach (string message in messages)
            {
                scrollableInnerMsgBuilder.AppendLine("- " + message);
            }

            // TrimEnd drops the line break after the last entry. Example: messages "A" and "B"
            // give "- A", a newline and "- B", with nothing after it.
            string scrollableInnerMsg = scrollableInnerMsgBuilder.ToString().TrimEnd();


            bool showMessage = true;
            System.Windows.Forms.MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
            System.Windows.Forms.MessageBoxButtons msgboxButton = MessageBoxButtons.YesNo;
            System.Windows.Forms.MessageBoxDefaultButton msgboxDefaultButton = MessageBoxDefaultButton.Button2;
            string msgboxCheckboxText = Resources.Dialog_CheckboxText_DoNotShowAgain;

            bool doNotShowAgain = mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning;
            try
            {
                SafetyProjectNode.IsShowProcessImageUpdate_WarningError_Dialog = true;
                // The result goes back to IsExistTargetSystemObjectNode, which aborts on anything
                // but Yes.
                var dialogResult = ScrollableMessageDialog.ShowModal(mSafetyProjectNode.Site, windowTitle, scrollableInnerMsg,
                    messageTitle, showMessage, msgboxButton, msgboxIcon, msgboxDefaultButton, msgboxCheckboxText, ref doNotShowAgain);
                // Stored so that IsExistTargetSystemObjectNode can apply the remembered answer
                // next time.
                mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning = doNotShowAgain;

                // Returning from inside try still runs the finally block, so the dialog flag is
                // cleared on every path.
                return dialogResult;
            }
            finally
            {
                SafetyProjectNode.IsShowProcessImageUpdate_WarningError_Dialog = false;
            }
        }

        /// <summary>
        /// Runs one complete update of the target's process image. The order is fixed: stale
        /// connection links are removed, the links that must survive are recorded from the current
        /// tree, the new module instance is built and imported, and the recorded links are then
        /// written onto the newly imported variables.
        /// </summary>
        private void UpdateSystemManagerHSafetyPLC(EventArgs e)
        {
            // Without a tree item nothing happens, not even the link removal.
            if (null == TargetSystemObjectNode)
                return;

            // Links of connections whose alias device changed identity or linking mode are removed
            // first, so that the rebuilt image does not inherit them.
            LinkRemovals(e);


            //   initia process update - only once after project is loaded
            //   reload configuration
            //   rename fb and diag item
            //   saved twinsafe target system was changed

            InitialProcessImageUpdater initialProcessUpdater = new InitialProcessImageUpdaterHSafetyPLC(mSafetyProjectNode, this, mSafetyDsl);
            // Each flag pairs with one updater and is set only where that updater's
            // AnalyzeCurrentProcessImage has run, because UpdateLinks restores from the backups
            // that analysis recorded.
            bool performConnectionLinksUpdate = false;
            bool performConnectionInfoLinksUpdate = false;
            bool performStandardConnectionLinksUpdate = false;
            bool performGroupInfoLinksUpdate = false;
            bool performFbInfoLinksUpdate = false;

            // Read through the virtual property, so a derived image can substitute its own
            // connection updater; the other four are fixed.
            mConnectionLinksProcessImageUpdater = GetConnectionLinksProcessImageUpdater;
            mConnectionInfoLinksProcessImageUpdater = new ConnectionInfoLinksProcessImageUpdater(this);
            mStandardConnectionLinksProcessImageUpdater = new StandardConnectionLinksProcessImageUpdater(this);
            mGroupInfoLinksProcessImageUpdater = new GroupInfoLinksProcessImageUpdater(this);
            mFbInfoLinksProcessImageUpdater = new FbInfoLinksProcessImageUpdater(this);

            //analyze current link order of tc - initial only
            if (!mSafetyProjectNode.TargetSystemHandler.InitialProcessUpdatePerformed)
            {
                // This has to run before CreateTmiString/ExportTmiString below, because the import
                // replaces the children whose links are being backed up.
                initialProcessUpdater.AnalyzeCurrentProcessImage();

                // On the first update the connection info links are recorded whatever the event,
                // and the flag below schedules their restore.
                mConnectionInfoLinksProcessImageUpdater = new ConnectionInfoLinksProcessImageUpdater(this);
                mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();

                performConnectionInfoLinksUpdate = true;
            }

            // With null event arguments only the first-update handling applies before the rebuild.
            if (null != e)
            {
                if (e is TargetSystemConfigSavedEventArgs)
                {
                    TargetSystemConfigSavedEventArgs tscsArgs = e as TargetSystemConfigSavedEventArgs;
                    // Link take-over applies only when the same target object is kept; switching
                    // to another target rebuilds without restoring links.
                    if (null != tscsArgs.NewValue && null != tscsArgs.OldValue && tscsArgs.NewValue.TargetSystemObjectId == tscsArgs.OldValue.TargetSystemObjectId)
                    {
                        // Switching the safety name option renames every connection and connection
                        // info symbol, so both sets of links are recorded while the old names
                        // still exist.
                        if (((TargetSystemConfigHSafetyPLC)tscsArgs.NewValue).TakeOverSafetyAliasDeviceNamesInProcessImage != ((TargetSystemConfigHSafetyPLC)tscsArgs.OldValue).TakeOverSafetyAliasDeviceNamesInProcessImage)
                        {
                            mConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                            performConnectionLinksUpdate = true;

                            mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                            performConnectionInfoLinksUpdate = true;
                        }

                        // Switching the standard name option renames the StandardInputs and
                        // StandardOutputs symbols.
                        if (((TargetSystemConfigHSafetyPLC)tscsArgs.NewValue).TakeOverStandardAliasDeviceNamesInProcessImage != ((TargetSystemConfigHSafetyPLC)tscsArgs.OldValue).TakeOverStandardAliasDeviceNamesInProcessImage)
                        {
                            performStandardConnectionLinksUpdate = true;
                            mStandardConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                        }

                        // In interactive use the user may decline. In that case all three restore
                        // steps are skipped, but the image is still rebuilt.
                        if ((null == mSafetyProjectNode.Site || !Utilities.IsInAutomationFunction(mSafetyProjectNode.Site)) && (performConnectionInfoLinksUpdate || performStandardConnectionLinksUpdate || performConnectionLinksUpdate))
                        {
                            string windowTitle = "Try to take over existing links?";
                            // Any answer other than Yes clears all three flags, which also cancels
                            // the connection info restore scheduled by a first update; the
                            // first-update restore of the initial updater still runs.
                            if (MessageBoxHelper.ShowMessageBox(mSafetyProjectNode.Site, windowTitle, null, OLEMSGICON.OLEMSGICON_QUERY, OLEMSGBUTTON.OLEMSGBUTTON_YESNO, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST) != (int)DialogResult.Yes)
                            {
                                performConnectionInfoLinksUpdate = performStandardConnectionLinksUpdate = performConnectionLinksUpdate = false;
                            }
                        }
                    }
                }
                else if (e is AliasDeviceDirectoryChangedEventArgs)
                {
                    AliasDeviceDirectoryChangedEventArgs adopceArgs = e as AliasDeviceDirectoryChangedEventArgs;
                    // Only renames need the links carried over, and only when the renamed device's
                    // names are actually used in the process image.
                    if (AliasDeviceDirectoryChangedType.AliasRenamed == adopceArgs.ChangedType)
                    {
                        if (mTscHSafetyPLC.TakeOverSafetyAliasDeviceNamesInProcessImage)
                        {
                            if (adopceArgs.NewValue is SafetyAliasDevice)
                            {
                                mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                                performConnectionInfoLinksUpdate = true;

                                mConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                                performConnectionLinksUpdate = true;
                            }
                        }

                        if (mTscHSafetyPLC.TakeOverStandardAliasDeviceNamesInProcessImage)
                        {
                            if (adopceArgs.NewValue is StandardAliasDevice)
                            {
                                performStandardConnectionLinksUpdate = true;
                                mStandardConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                            }
                        }
                    }
                }
                else if (e is ApplicationLanguageHandling.ApplicationLanguageChangedEventArgs)
                {
                    // A renamed application changes group, FB info and, with take-over on,
                    // connection names. Every affected area is analyzed before the re-import.
                    if (((ApplicationLanguageHandling.ApplicationLanguageChangedEventArgs)e).ChangedType == ApplicationLanguageHandling.ApplicationLanguageChangedType.AppLangRenamed)
                    {
                        // Group info symbol names are built from GetModelName in CreateTmiString,
                        // so they change with the application name.
                        mGroupInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                        performGroupInfoLinksUpdate = true;

                        if (mTscHSafetyPLC.TakeOverSafetyAliasDeviceNamesInProcessImage)
                        {
                            mConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                            performConnectionLinksUpdate = true;

                            mConnectionInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                            performConnectionInfoLinksUpdate = true;
                        }

                        if (mTscHSafetyPLC.TakeOverStandardAliasDeviceNamesInProcessImage)
                        {
                            performStandardConnectionLinksUpdate = true;
                            mStandardConnectionLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                        }

                        // FB info names come from GetUniqueFbInfoDataName, which starts with the
                        // model name, so they change on a rename too.
                        mFbInfoLinksProcessImageUpdater.AnalyzeCurrentProcessImage();
                        performFbInfoLinksUpdate = true;
                    }
                }
            }

            // CreateTmiString throws when a name or a symbol's type cannot be produced; the
            // exception leaves this method before the import, so no links are restored.
            CreateTmiString(e);
            // Saved links are restored only after the new image has actually been imported. The
            // flag is set only on success, so a failed import retries the initial link take-over
            // on the next update.
            if (ExportTmiString() && !mSafetyProjectNode.TargetSystemHandler.InitialProcessUpdatePerformed)
            {
                // Writes the links recorded by the first-update analysis onto the newly imported
                // variables.
                initialProcessUpdater.UpdateLinks();
                mSafetyProjectNode.TargetSystemHandler.InitialProcessUpdatePerformed = true;
            }
            // The remaining restores run in a fixed order after the import attempt; each reads its
            // area from the tree again, so it sees the children as they are now.
            if (performConnectionLinksUpdate)
            {
                mConnectionLinksProcessImageUpdater.UpdateLinks();
            }

            if (performConnectionInfoLinksUpdate)
            {
                mConnectionInfoLinksProcessImageUpdater.UpdateLinks();
            }

            if (performStandardConnectionLinksUpdate)
            {
                mStandardConnectionLinksProcessImageUpdater.UpdateLinks();
            }

            if (performGroupInfoLinksUpdate)
            {
                mGroupInfoLinksProcessImageUpdater.UpdateLinks();
            }

            if (performFbInfoLinksUpdate)
            {
                mFbInfoLinksProcessImageUpdater.UpdateLinks();
            }
        }

        /// <summary>
        /// Returns the ConnectionInputs node that holds a safety device's TxPDO variable, or null
        /// for a locally linked device or a missing node. ConnectionLinksProcessImageUpdater stops
        /// when it gets null, and derived images can override this lookup.
        /// </summary>
        protected virtual ITcSmTreeItem GetParentConnectionTxPdoITcSmTreeItem(SafetyAliasDevice sad)
        {
            ITcSmTreeItem connectionTxPdoParent = null;
            if (sad.LinkingMode == LinkingModeEnum.Local)
                return connectionTxPdoParent;

            // LookupChild failures are caught, so callers see only the node or null.
            try
            {
                connectionTxPdoParent = TargetSystemObjectNode.LookupChild("ConnectionInputs");
            }
            catch
            {
                return connectionTxPdoParent;
            }

            return connectionTxPdoParent;
        }

        /// <summary>
        /// RxPDO counterpart: returns the ConnectionOutputs node, or null in the same cases.
        /// </summary>
        protected virtual ITcSmTreeItem GetParentConnectionRxPdoITcSmTreeItem(SafetyAliasDevice sad)
        {
            ITcSmTreeItem connectionRxPdoParent = null;
            if (sad.LinkingMode == LinkingModeEnum.Local)
                return connectionRxPdoParent;

            try
            {
                connectionRxPdoParent = TargetSystemObjectNode.LookupChild("ConnectionOutputs");
            }
            catch
            {
                return connectionRxPdoParent;
            }

            return connectionRxPdoParent;
        }

        /// <summary>
        /// Clears the process image of a saved target by importing an empty module instance; with
        /// no tree item or no saved target nothing happens.
        /// </summary>
        public virtual void DeleteProcessImage()
        {
            if (null == TargetSystemObjectNode)
                return;

            //delete TargetSystemProsessImage if target system was saved
            if (mTscHSafetyPLC.TargetSystemObjectId != -1)
            {
                // An empty module instance with no data areas is imported, which removes all
                // process image variables of a saved target.
                CreateEmptyTmiString();

                // The result of the import is not passed on; ExportTmiString writes any error to
                // the console only.
                ExportTmiString();
            }
        }

        /// <summary>
        /// Writes a module instance with the same Name, CLSID, InstanceName and OTCID as
        /// CreateTmiString but with empty DataTypes, DataAreas and DataAreaSymbolLinks.
        /// </summary>
        private void CreateEmptyTmiString()
        {
            #region create xml data

            //build empty string
            StringBuilder strBuilder = new StringBuilder();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            // The writer must be disposed before strBuilder is read, since XmlWriter buffers its
            // output; the using block ensures that.
            using (XmlWriter tmiWriter = XmlWriter.Create(strBuilder, xmlWriterSettings))
            {
                tmiWriter.WriteStartDocument();
                tmiWriter.WriteStartElement("TcModuleInstance");

                tmiWriter.WriteStartElement("DataTypes");
                tmiWriter.WriteEndElement();

                tmiWriter.WriteStartElement("Module");
                tmiWriter.WriteElementString("Name", mTscHSafetyPLC.TargetSystemObjectName);
                tmiWriter.WriteStartElement("CLSID");
                {
                    // The class factory attribute and CLSID text are the same fixed values
                    // CreateTmiString writes, so both documents address the same kind of module.
                    tmiWriter.WriteAttributeString("ClassFactory", string.Empty, "TcIoECat");
                    tmiWriter.WriteString("EDA7B966-0D43-4060-95BB-FBB0CDC8502C");
                }
                tmiWriter.WriteEndElement();

                tmiWriter.WriteStartElement("DataAreas");
                tmiWriter.WriteEndElement();

                tmiWriter.WriteElementString("InstanceName", mTscHSafetyPLC.TargetSystemObjectName);
                // The saved object id is written as a decimal string.
                tmiWriter.WriteElementString("OTCID", mTscHSafetyPLC.TargetSystemObjectId.ToString());

                tmiWriter.WriteStartElement("DataAreaSymbolLinks");
                tmiWriter.WriteEndElement();

                tmiWriter.WriteEndElement();//Module
                tmiWriter.WriteEndElement();//TcModuleInstance
                tmiWriter.WriteEndDocument();
            }
            // Clears the previous document so that only the empty instance is loaded.
            mTmiString.RemoveAll();
            mTmiString.LoadXml(strBuilder.ToString());

            #endregion create xml data

        }

        /// <summary>
        /// Builds the full module instance into mTmiString. Areas are written in a fixed order: the
        /// connection areas from WriteSafetyAliasDeviceAreas, StandardInputs, StandardOutputs,
        /// function block info, connection info, group info and device info, then one symbol link
        /// entry per safety alias device. Any failure throws, and because mTmiString is loaded only
        /// after the writer finishes, it then keeps its previous content.
        /// </summary>
        private void CreateTmiString(EventArgs e)
        {
            #region create xml data

            // A scratch document that only owns the declaration fragments; it is never imported
            // itself.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement dataTypes = xmlDoc.CreateElement("DataTypes");
            // dataTypes becomes its root, so fragments created by xmlDoc can be appended to it.
            xmlDoc.AppendChild(dataTypes);
            // Each declaration is added to DataTypes once per type name, however many symbols use
            // it. The XmlWriter cannot go back and fill DataTypes, so the declarations are
            // gathered here and inserted after writing.
            SortedSet<string> dataTypeSet = new SortedSet<string>();

            StringBuilder strBuilder = new StringBuilder();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

            // The same flag selects the old or new type for both connection info and device info,
            // so the two are always switched together.
            DataTypeConversionTarget connectionInfoDataDataTypeConversionTarget = mTscHSafetyPLC.ConnectionInfoDataConfigOld ? DataTypeConversionTarget.ConnectionInfoDataTypeOld : DataTypeConversionTarget.ConnectionInfoDataType;
            DataTypeConversionTarget deviceInfoDataDataTypeConversionTarget = mTscHSafetyPLC.ConnectionInfoDataConfigOld ? DataTypeConversionTarget.DeviceInfoDataTypeOld : DataTypeConversionTarget.DeviceInfoDataType;

            // The using block disposes the writer, which flushes everything into strBuilder before
            // it is loaded below.
            using (XmlWriter tmiWriter = XmlWriter.Create(strBuilder, xmlWriterSettings))
            {
                tmiWriter.WriteStartDocument();
                tmiWriter.WriteStartElement("TcModuleInstance");

                // Written empty as the first child of TcModuleInstance; the final step of this
                // method finds it by that position and copies the collected declarations into it.
                tmiWriter.WriteStartElement("DataTypes");

                tmiWriter.WriteEndElement();

                tmiWriter.WriteStartElement("Module");
                // The target object's name serves both as the module Name here and as the
                // InstanceName further down.
                tmiWriter.WriteElementString("Name", mTscHSafetyPLC.TargetSystemObjectName);
                tmiWriter.WriteStartElement("CLSID");
                {
                    tmiWriter.WriteAttributeString("ClassFactory", string.Empty, "TcIoECat");
                    tmiWriter.WriteString("EDA7B966-0D43-4060-95BB-FBB0CDC8502C");
                }
                tmiWriter.WriteEndElement();


                tmiWriter.WriteStartElement("DataAreas");

                // Virtual, so a derived image can write its own connection areas; whatever it
                // writes must still use the area and symbol names that the lookups in this class
                // expect.
                WriteSafetyAliasDeviceAreas(xmlDoc, dataTypes, dataTypeSet, tmiWriter);

                // DataArea standard inputs and outputs
                if (mStandardAliasDevices.Count > 0)
                {
                    // StandardInputs holds devices with at least one Out IO; the direction is seen
                    // from the safety logic, so its outputs are inputs of this area. GetPath and
                    // CreateMapping use the same pairing.
                    IEnumerable<StandardAliasDevice> standardInputDevices = mStandardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out).Any());
                    // The area is left out when no device has an Out IO; StandardInputs then does
                    // not exist in the tree, and lookups for such IOs return false.
                    if (standardInputDevices.Any())
                    {
                        tmiWriter.WriteStartElement("DataArea");
                        {
                            tmiWriter.WriteStartElement("AreaNo");
                            tmiWriter.WriteAttributeString("AreaType", "InputSrc");
                            tmiWriter.WriteString("#x1BF0");
                            tmiWriter.WriteEndElement();

                            // GetPath, GetName, CreateMapping and the standard updater look the
                            // area up by this name.
                            tmiWriter.WriteElementString("Name", "StandardInputs");

                            // BitOffs of each symbol is counted from the start of this area.
                            uint bitOffset = 0;
                            uint bitSize = 0;
                            foreach (StandardAliasDevice stad in standardInputDevices)
                            {
                                tmiWriter.WriteStartElement("Symbol");
                                {
                                    // A device with IOs in both directions gets the same symbol
                                    // name here and in StandardOutputs.
                                    tmiWriter.WriteElementString("Name", ProcessImageAliasDeviceName(stad));
                                    try
                                    {
                                        DataTypeConversionTarget dtct = DataTypeConversionTarget.StandardInputType;
                                        // A type that cannot give an XML name produces a symbol
                                        // with only a Name: no BaseType, no BitOffs, and bitOffset
                                        // does not advance.
                                        if (stad.DataType.CanGetXmlName(dtct))
                                        {
                                            Guid typeGuid = Guid.Empty;
                                            // The type dictionary resolves the XML name for this
                                            // conversion target, and that name is also the key for
                                            // de-duplicating declarations.
                                            string baseTypeName = ((DataType)stad.DataType).GetXmlName(dtct, mTcTypeDictionary);
                                            if (stad.DataType.CanGetXmlDecl(dtct))//types with corresponding tmi subnode
                                            {
                                                XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                                // The fragment is parsed every time, so a malformed
                                                // declaration throws even when its type name was
                                                // already registered.
                                                xdf.InnerXml = ((DataType)stad.DataType).GetXmlDecl(dtct, mTcTypeDictionary);
                                                if (!dataTypeSet.Contains(baseTypeName))
                                                {
                                                    dataTypeSet.Add(baseTypeName);
                                                    dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                                }
                                                tmiWriter.WriteElementString("BaseType", baseTypeName);
                                            }
                                            else
                                            {
                                                // Types without their own declaration are referenced
                                                // by name together with the GUID that GetTypeGuid
                                                // fills in from the type dictionary.
                                                mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                                tmiWriter.WriteStartElement("BaseType");
                                                tmiWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                                tmiWriter.WriteString(baseTypeName);
                                                tmiWriter.WriteEndElement();
                                            }

                                            //byte, word and dword variables start at a byte boundary
                                            bitSize = stad.DataType.GetBitSize(dtct);
                                            // Byte, word and dword symbols are pushed up to the
                                            // next multiple of 8, while other sizes (single bits,
                                            // for example) are packed straight after the previous
                                            // symbol. Example: after a 3-bit run bitOffset is 3; a
                                            // 16-bit symbol gives 3 % 8 = 3, so 8 - 3 = 5 is
                                            // added, BitOffs becomes 8 and the next symbol starts
                                            // at 24.
                                            if ((bitSize == 8 || bitSize == 16 || bitSize == 32) && bitOffset % 8 > 0)
                                            {
                                                bitOffset += 8 - bitOffset % 8;
                                            }
                                            // Only the two standard areas write BitOffs; symbols
                                            // in the other areas carry none.
                                            tmiWriter.WriteElementString("BitOffs", bitOffset.ToString());
                                            // The next symbol starts right after this one; only
                                            // the byte, word and dword alignment above can push it
                                            // further.
                                            bitOffset += bitSize;
                                        }
                                    }
                                    catch
                                    {
                                        // Any failure while typing a symbol aborts the whole
                                        // build, with the device's SdsId in the message.
                                        throw new ArgumentException("ProcessImageHSafetyPLC - DataArea - StandardInputs - Alias Device - " + stad.SdsId.ToString() + ".");
                                    }
                                }
                                tmiWriter.WriteEndElement();
                            }
                        }
                        tmiWriter.WriteEndElement();
                    }

                    // StandardOutputs likewise holds devices with an In IO. A device with IOs in
                    // both directions appears in both areas.
                    IEnumerable<StandardAliasDevice> standardOutputDevices = mStandardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.In).Any());
                    // Left out when no device has an In IO.
                    if (standardOutputDevices.Any())
                    {
                        tmiWriter.WriteStartElement("DataArea");
                        {
                            tmiWriter.WriteStartElement("AreaNo");
                            tmiWriter.WriteAttributeString("AreaType", "OutputDst");
                            tmiWriter.WriteString("#x17F0");
                            tmiWriter.WriteEndElement();

                            // Looked up by this name for In IOs in GetPath, GetName, CreateMapping
                            // and the standard updater.
                            tmiWriter.WriteElementString("Name", "StandardOutputs");

                            // Offsets restart at 0 for each data area.
                            uint bitOffset = 0;
                            uint bitSize = 0;
                            foreach (StandardAliasDevice stad in standardOutputDevices)
                            {
                                tmiWriter.WriteStartElement("Symbol");
                                {
                                    tmiWriter.WriteElementString("Name", ProcessImageAliasDeviceName(stad));
                                    try
                                    {
                                        // Same layout and packing as StandardInputs, with the
                                        // output conversion target.
                                        DataTypeConversionTarget dtct = DataTypeConversionTarget.StandardOutputType;
                                        if (stad.DataType.CanGetXmlName(dtct))
                                        {
                                            Guid typeGuid = Guid.Empty;
                                            string baseTypeName = ((DataType)stad.DataType).GetXmlName(dtct, mTcTypeDictionary);
                                            if (stad.DataType.CanGetXmlDecl(dtct))//types with corresponding tmi subnode
                                            {
                                                XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                                xdf.InnerXml = ((DataType)stad.DataType).GetXmlDecl(dtct, mTcTypeDictionary);
                                                if (!dataTypeSet.Contains(baseTypeName))
                                                {
                                                    dataTypeSet.Add(baseTypeName);
                                                    dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                                }
                                                tmiWriter.WriteElementString("BaseType", baseTypeName);
                                            }
                                            else
                                            {
                                                mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                                tmiWriter.WriteStartElement("BaseType");
                                                tmiWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                                tmiWriter.WriteString(baseTypeName);
                                                tmiWriter.WriteEndElement();
                                            }

                                            //byte, word and dword variables start at a byte boundary
                                            bitSize = stad.DataType.GetBitSize(dtct);
                                            if ((bitSize == 8 || bitSize == 16 || bitSize == 32) && bitOffset % 8 > 0)
                                            {
                                                bitOffset += 8 - bitOffset % 8;
                                            }
                                            tmiWriter.WriteElementString("BitOffs", bitOffset.ToString());
                                            bitOffset += bitSize;
                                        }
                                    }
                                    catch
                                    {
                                        throw new ArgumentException("ProcessImageHSafetyPLC- DataArea - StandardInOutputs - Alias Device - " + stad.SdsId.ToString() + ".");
                                    }
                                }
                                tmiWriter.WriteEndElement();
                            }
                        }
                        tmiWriter.WriteEndElement();
                    }
                }

                // An FB gets a symbol when it maps state, or when it maps diagnosis and the target
                // reports a nonzero diagnosis length for its class. The whole area is left out
                // when the target does not support FB info data.
                List<FunctionBlockWrapper> fblockList = mAllFunctionBlocks.Where(fblock => (fblock.FunctionBlock.MapDiag && mTscHSafetyPLC.FbDiagnoseByteLength(fblock.FunctionBlock.GetDomainClass().Id) > 0) || fblock.FunctionBlock.MapState).ToList();
                // The area is written only if at least one FB qualifies and the target supports FB
                // info data; otherwise the imported tree has no function block info area and
                // FbInfoLinksProcessImageUpdater finds no IoItem.
                if (fblockList.Count > 0 && mTscHSafetyPLC.FBInfoDataSupported)
                {
                    tmiWriter.WriteStartElement("DataArea");
                    {
                        tmiWriter.WriteStartElement("AreaNo");
                        tmiWriter.WriteAttributeString("AreaType", "InputSrc");
                        tmiWriter.WriteString("#x1BF8");
                        tmiWriter.WriteEndElement();

                        // Must stay equal to the name FbInfoLinksProcessImageUpdater looks up.
                        tmiWriter.WriteElementString("Name", "Function Block Info Data");

                        foreach (FunctionBlockWrapper fblock in fblockList)
                        {
                            tmiWriter.WriteStartElement("Symbol");
                            {
                                // The name comes from GetUniqueFbInfoDataName, so each FB instance
                                // gets exactly one symbol.
                                string fbWholeLocalPath = GetUniqueFbInfoDataName(fblock);
                                tmiWriter.WriteElementString("Name", fbWholeLocalPath);
                                try
                                {
                                    // The info type depends on both the block and the target
                                    // configuration.
                                    DataType dataType = new FbInfoTargetSystemDependent(fblock.FunctionBlock, mTscHSafetyPLC);

                                    // FB info symbols carry no BitOffs, and a type without an XML
                                    // name leaves the symbol with only its Name.
                                    if (dataType.CanGetXmlName(DataTypeConversionTarget.FBInfoDataType))
                                    {
                                        Guid typeGuid = Guid.Empty;
                                        string baseTypeName = ((DataType)dataType).GetXmlName(DataTypeConversionTarget.FBInfoDataType, mTcTypeDictionary);
                                        if (dataType.CanGetXmlDecl(DataTypeConversionTarget.FBInfoDataType))//types with corresponding tmi subnode
                                        {
                                            XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                            xdf.InnerXml = ((DataType)dataType).GetXmlDecl(DataTypeConversionTarget.FBInfoDataType, mTcTypeDictionary);
                                            if (!dataTypeSet.Contains(baseTypeName))
                                            {
                                                dataTypeSet.Add(baseTypeName);
                                                dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                            }
                                            tmiWriter.WriteElementString("BaseType", baseTypeName);
                                        }
                                        else
                                        {
                                            mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                            tmiWriter.WriteStartElement("BaseType");
                                            tmiWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                            tmiWriter.WriteString(baseTypeName);
                                            tmiWriter.WriteEndElement();
                                        }
                                    }
                                }
                                catch
                                {
                                    // The original exception is dropped; only the block's Id is
                                    // reported.
                                    throw new ArgumentException("ProcessImageHSafetyPLC - DataArea - FBInfoData " + fblock.FunctionBlock.Id.ToString() + ".");
                                }
                            }
                            tmiWriter.WriteEndElement();
                        }
                    }
                    tmiWriter.WriteEndElement();
                }

                // Only devices whose type can be expressed as connection info data get a symbol.
                // The old or new info type is chosen from ConnectionInfoDataConfigOld.
                List<SafetyAliasDevice> sads = mSafetyAliasDevices.Where(ad => ad.DataType.CanGetXmlName(connectionInfoDataDataTypeConversionTarget)).ToList();
                // Without support for connection info data the area is left out even when devices
                // qualify.
                if (mTscHSafetyPLC.ConnectionInfoDataSupported && sads.Any())
                {
                    tmiWriter.WriteStartElement("DataArea");
                    {
                        tmiWriter.WriteStartElement("AreaNo");
                        tmiWriter.WriteAttributeString("AreaType", "InputSrc");
                        tmiWriter.WriteString("#x1BF9");
                        tmiWriter.WriteEndElement();

                        // Must stay equal to the name ConnectionInfoLinksProcessImageUpdater looks
                        // up.
                        tmiWriter.WriteElementString("Name", "Connection Info Data");

                        foreach (AliasDevice ad2 in sads)
                        {
                            tmiWriter.WriteStartElement("Symbol");
                            {
                                // The suffix distinguishes the info symbol from the TxPDO/RxPDO
                                // symbols of the same device.
                                string ciDataName = ProcessImageAliasDeviceName(ad2) + " Info Data";
                                // Example: a device named "G1.Dev_7" gets the info symbol
                                // "G1.Dev_7 Info Data".
                                tmiWriter.WriteElementString("Name", ciDataName);
                                try
                                {
                                    Guid typeGuid = Guid.Empty;
                                    string baseTypeName = ((DataType)ad2.DataType).GetXmlName(connectionInfoDataDataTypeConversionTarget, mTcTypeDictionary);
                                    if (ad2.DataType.CanGetXmlDecl(connectionInfoDataDataTypeConversionTarget))
                                    {
                                        XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                        xdf.InnerXml = ((DataType)ad2.DataType).GetXmlDecl(connectionInfoDataDataTypeConversionTarget, mTcTypeDictionary);
                                        if (!dataTypeSet.Contains(baseTypeName))
                                        {
                                            dataTypeSet.Add(baseTypeName);
                                            dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                        }
                                        tmiWriter.WriteElementString("BaseType", baseTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                        tmiWriter.WriteStartElement("BaseType");
                                        tmiWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                        tmiWriter.WriteString(baseTypeName);
                                        tmiWriter.WriteEndElement();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw new ArgumentException("ProcessImageHSafetyPLC- DataArea - ConnectionInfo - Alias Device - " + ad2.SdsId.ToString() + ".", ex);
                                }
                            }
                            tmiWriter.WriteEndElement();
                        }
                    }
                    tmiWriter.WriteEndElement();
                }

                // Diagnosis alone qualifies a group only if the target supports group diagnosis;
                // mapped state always qualifies.
                List<SafetyApplication> saAll = mAllModels.Where(sap => sap.MapState || (sap.MapDiag && mTscHSafetyPLC.GroupInfoDiagSupported)).ToList();
                // The selection uses the same rule as GroupInfoLinksProcessImageUpdater, whose
                // positional backups depend on it.
                if (saAll.Count > 0 && mTscHSafetyPLC.GroupInfoDataSupported)
                {
                    tmiWriter.WriteStartElement("DataArea");
                    {
                        tmiWriter.WriteStartElement("AreaNo");
                        tmiWriter.WriteAttributeString("AreaType", "InputSrc");
                        tmiWriter.WriteString("#x1BFA");
                        tmiWriter.WriteEndElement();

                        // Must stay equal to the name GroupInfoLinksProcessImageUpdater looks up.
                        tmiWriter.WriteElementString("Name", "TwinSAFE Group Info Data");

                        foreach (SafetyApplication sa in saAll)
                        {
                            tmiWriter.WriteStartElement("Symbol");
                            {
                                // Example: a model named "Safety1" gets the symbol "Safety1 Info
                                // Data".
                                tmiWriter.WriteElementString("Name", mSafetyDsl.GetModelName(sa) + " Info Data");
                                try
                                {
                                    // Built per application from the application and the target
                                    // configuration, and converted with the GroupState target.
                                    DataType dataType = new GroupInfoTargetSystemDependent(sa, mTscHSafetyPLC);
                                    if (dataType.CanGetXmlName(DataTypeConversionTarget.GroupState))
                                    {
                                        Guid typeGuid = Guid.Empty;
                                        string baseTypeName = ((DataType)dataType).GetXmlName(DataTypeConversionTarget.GroupState, mTcTypeDictionary);
                                        if (dataType.CanGetXmlDecl(DataTypeConversionTarget.GroupState))//types with corresponding tmi subnode
                                        {
                                            XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                            xdf.InnerXml = ((DataType)dataType).GetXmlDecl(DataTypeConversionTarget.GroupState, mTcTypeDictionary);
                                            if (!dataTypeSet.Contains(baseTypeName))
                                            {
                                                dataTypeSet.Add(baseTypeName);
                                                dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                            }
                                            tmiWriter.WriteElementString("BaseType", baseTypeName);
                                        }
                                        else
                                        {
                                            mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                            tmiWriter.WriteStartElement("BaseType");
                                            tmiWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                            tmiWriter.WriteString(baseTypeName);
                                            tmiWriter.WriteEndElement();
                                        }
                                    }
                                }
                                catch
                                {
                                    throw new ArgumentException("ProcessImageHSafetyPLC- DataArea - GroupInfoData " + sa.GroupOrderId.ToString() + ".");
                                }
                            }
                            tmiWriter.WriteEndElement();
                        }
                    }
                    tmiWriter.WriteEndElement();
                }

                // DataArea device info
                bool isTargetLocalIoIO = false;
                // Stays null unless there is exactly one local safety alias device.
                SafetyAliasDevice isTargetLocalAlias = null;
                // Internal I/O is added only when there is exactly one local safety alias device,
                // the target allows it to be local, and its type has a device info declaration.
                if (mLocalSafetyAliasDevices.Count == 1)
                {
                    isTargetLocalAlias = mLocalSafetyAliasDevices.FirstOrDefault();
                    isTargetLocalIoIO = ((null != isTargetLocalAlias) && mTscHSafetyPLC.SupportedLocalIOAliasDeviceConfigurations.CanBeLocal(isTargetLocalAlias.Type) && isTargetLocalAlias.DataType.CanGetXmlDecl(deviceInfoDataDataTypeConversionTarget));
                }

                // The device info area is written only if it has at least one symbol.
                if ((mTscHSafetyPLC.MapProjectCrc ||
                    mTscHSafetyPLC.MapSerialNumber) ||
                    isTargetLocalIoIO)
                {
                    tmiWriter.WriteStartElement("DataArea");
                    {
                        tmiWriter.WriteStartElement("AreaNo");
                        tmiWriter.WriteAttributeString("AreaType", "InputSrc");
                        // Uses #x1BFB instead of #x1BFE when IsExistTargetSystemObjectNode found
                        // an existing TxPdo with index 0x1BFE on an EL6910 configuration. This
                        // class only ever sets the flag to true, so it stays set for the life of
                        // the instance.
                        if (mChangeDeviceInfoIndex)
                        {
                            tmiWriter.WriteString("#x1BFB");
                        }
                        else
                        {
                            tmiWriter.WriteString("#x1BFE");
                        }
                        tmiWriter.WriteEndElement();

                        tmiWriter.WriteElementString("Name", "Device Info Data");

                        // typeGuid and baseTypeName are shared by the symbols below; each symbol
                        // sets baseTypeName again before using it.
                        Guid typeGuid = Guid.Empty;
                        string baseTypeName = string.Empty;
                        if (mTscHSafetyPLC.MapProjectCrc)
                        {
                            tmiWriter.WriteStartElement("Symbol");
                            {
                                // Symbol name and base type come from attributes on the
                                // configuration's ProjectCrc property, so changing that attribute
                                // renames or retypes the symbol.
                                tmiWriter.WriteElementString("Name", mTscHSafetyPLC.PropertyAttribute((TargetSystemConfigHSafetyPLC t) => t.ProjectCrc).DisplayName);
                                baseTypeName = mTscHSafetyPLC.PropertyAttribute((TargetSystemConfigHSafetyPLC t) => t.ProjectCrc).TcBaseTypeName;
                                mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                tmiWriter.WriteStartElement("BaseType");
                                tmiWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                tmiWriter.WriteString(baseTypeName);
                                tmiWriter.WriteEndElement();
                            }
                            tmiWriter.WriteEndElement();
                        }

                        if (mTscHSafetyPLC.MapSerialNumber)
                        {
                            tmiWriter.WriteStartElement("Symbol");
                            {
                                // The serial number symbol is built from the attributes of the
                                // SerialNumber property in the same way.
                                tmiWriter.WriteElementString("Name", mTscHSafetyPLC.PropertyAttribute((TargetSystemConfigHSafetyPLC t) => t.SerialNumber).DisplayName);
                                baseTypeName = mTscHSafetyPLC.PropertyAttribute((TargetSystemConfigHSafetyPLC t) => t.SerialNumber).TcBaseTypeName;
                                mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                tmiWriter.WriteStartElement("BaseType");
                                tmiWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                tmiWriter.WriteString(baseTypeName);
                                tmiWriter.WriteEndElement();
                            }
                            tmiWriter.WriteEndElement();
                        }


                        if (isTargetLocalIoIO)
                        {
                            tmiWriter.WriteStartElement("Symbol");
                            {
                                // Fixed symbol name of the local device's data within the device
                                // info area.
                                string internalIoName = "Internal I/O";
                                tmiWriter.WriteElementString("Name", internalIoName);
                                try
                                {
                                    typeGuid = Guid.Empty;
                                    // Typed with the device info conversion target, old or new as
                                    // chosen at the top of this method.
                                    baseTypeName = ((DataType)isTargetLocalAlias.DataType).GetXmlName(deviceInfoDataDataTypeConversionTarget, mTcTypeDictionary);
                                    if (isTargetLocalAlias.DataType.CanGetXmlDecl(deviceInfoDataDataTypeConversionTarget))
                                    {
                                        XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                        xdf.InnerXml = ((DataType)isTargetLocalAlias.DataType).GetXmlDecl(deviceInfoDataDataTypeConversionTarget, mTcTypeDictionary);
                                        if (!dataTypeSet.Contains(baseTypeName))
                                        {
                                            dataTypeSet.Add(baseTypeName);
                                            dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                        }
                                        tmiWriter.WriteElementString("BaseType", baseTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                        tmiWriter.WriteStartElement("BaseType");
                                        tmiWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                        tmiWriter.WriteString(baseTypeName);
                                        tmiWriter.WriteEndElement();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw new ArgumentException("ProcessImageHSafetyPLC- DataArea - DeviceInfo - Target Alias Device - " + isTargetLocalAlias.SdsId.ToString() + ".", ex);
                                }
                            }
                            tmiWriter.WriteEndElement();
                        }


                    }
                    tmiWriter.WriteEndElement();
                }

                tmiWriter.WriteEndElement();//DataAreas

                tmiWriter.WriteElementString("InstanceName", mTscHSafetyPLC.TargetSystemObjectName);
                // OTCID carries the saved object id as a decimal string, as in
                // CreateEmptyTmiString.
                tmiWriter.WriteElementString("OTCID", mTscHSafetyPLC.TargetSystemObjectId.ToString());

                tmiWriter.WriteStartElement("DataAreaSymbolLinks");
                // One call per entry of mSafetyAliasDevices, independent of the type and support
                // filters used for the connection areas.
                foreach (SafetyAliasDevice sa in mSafetyAliasDevices)
                {
                    CreateTmiString_AddDataAreaSymbolLinkValue(sa, tmiWriter);
                }
                tmiWriter.WriteEndElement();//end DataAreaSymbolLinks
                tmiWriter.WriteEndElement();//end Module
                tmiWriter.WriteEndElement();//end TcModuleInstance
                tmiWriter.WriteEndDocument();
            }
            // LoadXml replaces whatever the document held before, so nothing from the previous
            // build remains.
            mTmiString.LoadXml(strBuilder.ToString());
            // The first child is the XML declaration written by WriteStartDocument. Its text is
            // replaced so the imported string declares utf-8 rather than the encoding of the
            // StringBuilder writer.
            mTmiString.FirstChild.InnerText = "version=\"1.0\" encoding=\"utf-8\"";
            ((XmlElement)mTmiString.SelectSingleNode("TcModuleInstance")).FirstChild.InnerXml = dataTypes.InnerXml;
            #endregion create xml data
        }

        /// <summary>
        /// get a unique name of a fb info data variable in target system
        /// of an instance of a function block
        /// using: after logic name renaming
        /// ensures that instances of a function block are always mapped to exactly one single fb info data variable 
        /// instead of one fb info data variable per logic element
        /// </summary>
        protected string GetUniqueFbInfoDataName(FunctionBlockWrapper fbw)
        {
            // Example: model "G1", network "Net", local path "FB1" give "G1.Net.FB1 Info Data".
            return String.Format("{0}.{1}.{2} Info Data",
                mSafetyDsl.GetModelName(fbw.Network.SafetyApplication),
                fbw.Network.NetworkName,
                fbw.LocalPathOfOriginalFb);
        }

        /// <summary>
        /// Writes the ConnectionInputs area with one TxPDO symbol per device and the
        /// ConnectionOutputs area with one RxPDO symbol per device. A device that is neither a
        /// ProfiSafeAliasDevice with a supported connection type and mode nor an FsoeAliasDevice
        /// gets no symbols.
        /// </summary>
        protected virtual void WriteSafetyAliasDeviceAreas(XmlDocument xmlDoc, XmlElement dataTypes, SortedSet<string> dataTypeSet, XmlWriter xw)
        {
            // Without safety alias devices neither area is written, so later lookups under
            // ConnectionInputs and ConnectionOutputs fail.
            if (mSafetyAliasDevices.Count > 0)
            {
                // PROFIsafe devices are included only for connection types and modes the target
                // supports; FSoE devices are always included. Both areas list PROFIsafe first and
                // then FSoE, in the same order. The position-based link updaters depend on this
                // order.
                IEnumerable<SafetyAliasDevice> safetyIoConnections = mSafetyAliasDevices.Where(sa => sa is ProfiSafeAliasDevice && mTscHSafetyPLC.SupportedConnectionTypesAndModes.Contains(sa.ConnectionTypeAndMode));
                // Both sequences are lazy Where queries, so the name loops and both areas filter
                // mSafetyAliasDevices again each time, always in the same order.
                IEnumerable<SafetyAliasDevice> fsoeIoConnections = mSafetyAliasDevices.Where(sa => sa is FsoeAliasDevice);
                // All names are computed before any element is written, so a naming failure throws
                // before either area is opened.
                Dictionary<SafetyAliasDevice, string> connectionNames = new Dictionary<SafetyAliasDevice, string>();
                foreach (var safetyIoConnection in safetyIoConnections)
                {
                    // Names are computed once, so the input and output symbols of a connection
                    // always share the same name.
                    connectionNames.Add(safetyIoConnection, ProcessImageAliasDeviceName(safetyIoConnection));
                }

                foreach (var fsoeIoConnection in fsoeIoConnections)
                {
                    connectionNames.Add(fsoeIoConnection, ProcessImageAliasDeviceName(fsoeIoConnection));
                }

                // The area is written whenever any safety alias device exists, even if none passes
                // the filters, in which case it holds no symbols.
                xw.WriteStartElement("DataArea");
                {
                    xw.WriteStartElement("AreaNo");
                    xw.WriteAttributeString("AreaType", "InputSrc");
                    xw.WriteString("#x1A00");
                    xw.WriteEndElement();

                    // GetPath, GetName, CreateMapping, LinkRemovals and
                    // GetParentConnectionTxPdoITcSmTreeItem look the area up by this name.
                    xw.WriteElementString("Name", "ConnectionInputs");

                    #region write connection TxPDO data

                    foreach (var safetyIoConnection in safetyIoConnections)
                    {
                        xw.WriteStartElement("Symbol");
                        {
                            // Example: a device named "G1.Dev_7" gets "G1.Dev_7 TxPDO" here and
                            // "G1.Dev_7 RxPDO" in ConnectionOutputs.
                            string aliasName = connectionNames[safetyIoConnection] + " TxPDO";
                            xw.WriteElementString("Name", aliasName);
                            try
                            {
                                // The TxPDO symbol uses the PDO2 type and the RxPDO symbol below
                                // uses PDO1.
                                DataTypeConversionTarget dtct = DataTypeConversionTarget.ConnectionType_PDO2;
                                // A type without an XML name leaves the symbol with only its Name;
                                // connection symbols never carry BitOffs.
                                if (safetyIoConnection.DataType.CanGetXmlName(dtct))
                                {
                                    Guid typeGuid = Guid.Empty;
                                    string baseTypeName = ((DataType)safetyIoConnection.DataType).GetXmlName(dtct, mTcTypeDictionary);
                                    if (safetyIoConnection.DataType.CanGetXmlDecl(dtct))//types with corresponding tmi subnode
                                    {
                                        XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                        xdf.InnerXml = ((DataType)safetyIoConnection.DataType).GetXmlDecl(dtct, mTcTypeDictionary);
                                        if (!dataTypeSet.Contains(baseTypeName))
                                        {
                                            dataTypeSet.Add(baseTypeName);
                                            dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                        }
                                        xw.WriteElementString("BaseType", baseTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                        xw.WriteStartElement("BaseType");
                                        xw.WriteAttributeString("GUID", typeGuid.ToString());
                                        xw.WriteString(baseTypeName);
                                        xw.WriteEndElement();
                                    }
                                }
                            }
                            catch
                            {
                                // The original exception is dropped; only the SdsId is reported.
                                throw new ArgumentException("ProcessImageHSafetyPLC- DataArea - ConnectionInputs - Alias Device - " +
                                safetyIoConnection.SdsId.ToString() + ".");
                            }
                        }
                        xw.WriteEndElement();
                    }

                    // FsoeAliasDevice symbols follow the ProfiSafeAliasDevice ones, each group in
                    // mSafetyAliasDevices order.
                    foreach (var fsoeIoConnection in fsoeIoConnections)
                    {
                        xw.WriteStartElement("Symbol");
                        {
                            string aliasName = connectionNames[fsoeIoConnection] + " TxPDO";
                            xw.WriteElementString("Name", aliasName);
                            try
                            {
                                DataTypeConversionTarget dtct = DataTypeConversionTarget.ConnectionType_PDO2;
                                if (fsoeIoConnection.DataType.CanGetXmlName(dtct))
                                {
                                    Guid typeGuid = Guid.Empty;
                                    string baseTypeName = ((DataType)fsoeIoConnection.DataType).GetXmlName(dtct, mTcTypeDictionary);
                                    if (fsoeIoConnection.DataType.CanGetXmlDecl(dtct))//types with corresponding tmi subnode
                                    {
                                        XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                        xdf.InnerXml = ((DataType)fsoeIoConnection.DataType).GetXmlDecl(dtct, mTcTypeDictionary);
                                        if (!dataTypeSet.Contains(baseTypeName))
                                        {
                                            dataTypeSet.Add(baseTypeName);
                                            dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                        }
                                        xw.WriteElementString("BaseType", baseTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                        xw.WriteStartElement("BaseType");
                                        xw.WriteAttributeString("GUID", typeGuid.ToString());
                                        xw.WriteString(baseTypeName);
                                        xw.WriteEndElement();
                                    }
                                }
                            }
                            catch
                            {
                                throw new ArgumentException("ProcessImageHSafetyPLC- DataArea - ConnectionInputs - Alias Device - " +
                                fsoeIoConnection.SdsId.ToString() + ".");
                            }
                        }
                        xw.WriteEndElement();
                    }

                    #endregion write connection TxPDO data
                }
                xw.WriteEndElement();


                // Same devices, order and names as ConnectionInputs, so a device's TxPDO and RxPDO
                // symbols sit at the same position in both areas.
                xw.WriteStartElement("DataArea");
                {
                    xw.WriteStartElement("AreaNo");
                    xw.WriteAttributeString("AreaType", "OutputDst");
                    xw.WriteString("#x1600");
                    xw.WriteEndElement();

                    // The RxPDO variables are looked up under this name.
                    xw.WriteElementString("Name", "ConnectionOutputs");

                    #region write connection RxPDO data

                    foreach (var safetyIoConnection in safetyIoConnections)
                    {
                        xw.WriteStartElement("Symbol");
                        {
                            string aliasName = connectionNames[safetyIoConnection] + " RxPDO";
                            xw.WriteElementString("Name", aliasName);
                            try
                            {
                                DataTypeConversionTarget dtct = DataTypeConversionTarget.ConnectionType_PDO1;
                                if (safetyIoConnection.DataType.CanGetXmlName(dtct))
                                {
                                    Guid typeGuid = Guid.Empty;
                                    string baseTypeName = ((DataType)safetyIoConnection.DataType).GetXmlName(dtct, mTcTypeDictionary);
                                    if (safetyIoConnection.DataType.CanGetXmlDecl(dtct))//types with corresponding tmi subnode
                                    {
                                        XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                        xdf.InnerXml = ((DataType)safetyIoConnection.DataType).GetXmlDecl(dtct, mTcTypeDictionary);
                                        if (!dataTypeSet.Contains(baseTypeName))
                                        {
                                            dataTypeSet.Add(baseTypeName);
                                            dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                        }
                                        xw.WriteElementString("BaseType", baseTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                        xw.WriteStartElement("BaseType");
                                        xw.WriteAttributeString("GUID", typeGuid.ToString());
                                        xw.WriteString(baseTypeName);
                                        xw.WriteEndElement();
                                    }
                                }
                            }
                            catch
                            {
                                throw new ArgumentException("ProcessImageHSafetyPLC- DataArea - ConnectionOutputs - Alias Device - " +
                                safetyIoConnection.SdsId.ToString() + ".");
                            }
                        }
                        xw.WriteEndElement();
                    }

                    foreach (var fsoeIoConnection in fsoeIoConnections)
                    {
                        xw.WriteStartElement("Symbol");
                        {
                            string aliasName = connectionNames[fsoeIoConnection] + " RxPDO";
                            xw.WriteElementString("Name", aliasName);
                            try
                            {
                                DataTypeConversionTarget dtct = DataTypeConversionTarget.ConnectionType_PDO1;
                                if (fsoeIoConnection.DataType.CanGetXmlName(dtct))
                                {
                                    Guid typeGuid = Guid.Empty;
                                    string baseTypeName = ((DataType)fsoeIoConnection.DataType).GetXmlName(dtct, mTcTypeDictionary);
                                    if (fsoeIoConnection.DataType.CanGetXmlDecl(dtct))//types with corresponding tmi subnode
                                    {
                                        XmlDocumentFragment xdf = xmlDoc.CreateDocumentFragment();
                                        xdf.InnerXml = ((DataType)fsoeIoConnection.DataType).GetXmlDecl(dtct, mTcTypeDictionary);
                                        if (!dataTypeSet.Contains(baseTypeName))
                                        {
                                            dataTypeSet.Add(baseTypeName);
                                            dataTypes.AppendChild(xdf);//add xml structure element to TcModuleInstance element
                                        }
                                        xw.WriteElementString("BaseType", baseTypeName);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(baseTypeName, ref typeGuid);
                                        xw.WriteStartElement("BaseType");
                                        xw.WriteAttributeString("GUID", typeGuid.ToString());
                                        xw.WriteString(baseTypeName);
                                        xw.WriteEndElement();
                                    }
                                }
                            }
                            catch
                            {
                                throw new ArgumentException("ProcessImageHSafetyPLC- DataArea - ConnectionOutputs - Alias Device - " +
                                fsoeIoConnection.SdsId.ToString() + ".");
                            }
                        }
                        xw.WriteEndElement();
                    }

                    #endregion write connection RxPDO data
                }
                xw.WriteEndElement();
            }

        }

        /// <summary>
        /// Imports mTmiString into the target's tree item as a module instance. Any exception,
        /// including a null tree item or one that is not an ITcModuleInstance, returns false and
        /// writes the message to the console only.
        /// </summary>
        protected virtual bool ExportTmiString()
        {
            try
            {
                ((ITcModuleInstance)TargetSystemObjectNode).ImportXml(mTmiString.InnerXml);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error:" + e.Message);
                return false;
            }
        }

        #region imported initial update process image functionality

        /// <summary>
        /// Backs up and restores the links of the ConnectionInputs/ConnectionOutputs variables of
        /// non-local safety alias devices. A missing parent node during analysis disables the
        /// restore step.
        /// </summary>
        protected class ConnectionLinksProcessImageUpdater : InitialProcessImageUpdater
        {
            /// <summary>
            /// The image whose tree item and parent lookups this updater uses; set once in the
            /// constructor.
            /// </summary>
            internal ProcessImageHSafetyPLC TargetSystemProcessImage { get; private set; }

            protected List<SafetyAliasDevice> mSafetyAliasDevices;
            /// <summary>
            /// Starts true; any failure during analysis clears it, and UpdateLinks then does
            /// nothing.
            /// </summary>
            protected bool mUpdateLinks = true;

            /// <summary>
            /// Backups keyed by SdsId, one dictionary per direction; each VarBackup also receives
            /// the position it was taken from.
            /// </summary>
            protected Dictionary<int, VarBackup> mConnectionTxpdoVars = new Dictionary<int, VarBackup>();
            protected Dictionary<int, VarBackup> mConnectionRxpdoVars = new Dictionary<int, VarBackup>();


            /// <summary>
            /// The device list is fixed here, from mSafetyAliasDevices at the time
            /// UpdateSystemManagerHSafetyPLC creates the updater.
            /// </summary>
            internal ConnectionLinksProcessImageUpdater(ProcessImageHSafetyPLC processImage)
            {
                TargetSystemProcessImage = processImage;
                // Local devices have no connection symbols, so they are left out to keep positions
                // aligned.
                mSafetyAliasDevices = processImage.mSafetyAliasDevices.Where(a => !(a.LinkingMode == LinkingModeEnum.Local)).ToList();
            }

            /// <summary>
            /// Records the TxPDO and RxPDO variables of each selected device, walking the devices
            /// and the children of both parent nodes in step. It must run once per instance and
            /// before the new module instance is imported.
            /// </summary>
            public override void AnalyzeCurrentProcessImage()
            {
                try
                {
                    int idx = 1;
                    foreach (SafetyAliasDevice sa in mSafetyAliasDevices)
                    {
                        // A null parent stops the analysis and disables the restore, so any
                        // backups already taken are never used.
                        ITcSmTreeItem connection_txpdo_data = TargetSystemProcessImage.GetParentConnectionTxPdoITcSmTreeItem(sa);
                        if (null == connection_txpdo_data)
                        {
                            mUpdateLinks = false;
                            return;
                        }
                        // Backups are taken by position. The n-th non-local safety alias device is
                        // taken to own the n-th child (1-based) of both the ConnectionInputs and
                        // ConnectionOutputs nodes. This holds only while the tree still has the
                        // layout written by the previous import, so analysis must run before the
                        // new TMI is imported.
                        VarBackup varBackup = new VarBackup(connection_txpdo_data[idx] as ITcVariable2, idx);
                        // A duplicate SdsId, or a second analysis on the same instance, makes Add
                        // throw; the catch then disables the restore.
                        mConnectionTxpdoVars.Add(sa.SdsId, varBackup);

                        ITcSmTreeItem connection_rxpdo_data = TargetSystemProcessImage.GetParentConnectionRxPdoITcSmTreeItem(sa);
                        if (null == connection_rxpdo_data)
                        {
                            mUpdateLinks = false;
                            return;
                        }
                        varBackup = new VarBackup(connection_rxpdo_data[idx] as ITcVariable2, idx);
                        mConnectionRxpdoVars.Add(sa.SdsId, varBackup);

                        // The position advances once per device, so both parents are read at the
                        // same index for a given device.
                        idx++;
                    }
                }
                catch
                {
                    // Any exception while recording disables the restore entirely.
                    mUpdateLinks = false;
                }
            }

            /// <summary>
            /// Puts the recorded links onto the variables now at each device's position in the
            /// newly imported connection areas.
            /// </summary>
            public override void UpdateLinks()
            {
                if (!mUpdateLinks)
                    return;

                try
                {
                    int idx = 1;
                    foreach (SafetyAliasDevice sa in mSafetyAliasDevices)
                    {
                        ITcSmTreeItem connection_txpdo_data = TargetSystemProcessImage.GetParentConnectionTxPdoITcSmTreeItem(sa);
                        if (null == connection_txpdo_data)
                        {
                            // A missing parent ends the restore; devices not yet handled get no
                            // links back.
                            return;
                        }
                        ITcVariable2 vb = connection_txpdo_data[idx] as ITcVariable2;
                        // The backup is found by SdsId, but the target variable is found by
                        // position in the newly imported area. A renamed device therefore gets its
                        // old links back as long as its position is unchanged. If no backup exists
                        // for an SdsId, FirstOrDefault yields a null Value; the call then throws,
                        // the catch below swallows it, and no later device is restored.
                        mConnectionTxpdoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value.Restore(vb);

                        ITcSmTreeItem connection_rxpdo_data = TargetSystemProcessImage.GetParentConnectionRxPdoITcSmTreeItem(sa);
                        if (null == connection_rxpdo_data)
                        {
                            return;
                        }
                        vb = connection_rxpdo_data[idx] as ITcVariable2;
                        mConnectionRxpdoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value.Restore(vb);

                        idx++;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Backs up and restores the links of "Connection Info Data" by position. The device
        /// selection is fixed when the instance is created.
        /// </summary>
        protected class ConnectionInfoLinksProcessImageUpdater : InitialProcessImageUpdater
        {
            internal ProcessImageHSafetyPLC TargetSystemProcessImage { get; private set; }

            protected List<SafetyAliasDevice> mSafetyAliasDevices;
            protected bool mUpdateLinks = true;

            /// <summary>
            /// Backups keyed by SdsId, taken by position from the Connection Info Data area.
            /// </summary>
            protected Dictionary<int, VarBackup> mConnectionInfoVars = new Dictionary<int, VarBackup>();

            /// <summary>
            /// Finds the area by the name CreateTmiString gives it; null when the area does not
            /// exist, for example when connection info data is not supported.
            /// </summary>
            internal virtual ITcSmTreeItem IoItem
            {
                get
                {
                    ITcSmTreeItem retItem = null;

                    try
                    {
                        retItem = TargetSystemProcessImage.TargetSystemObjectNode.LookupChild("Connection Info Data");
                        return retItem;
                    }
                    catch
                    {
                        return retItem;
                    }
                }
            }

            internal ConnectionInfoLinksProcessImageUpdater(ProcessImageHSafetyPLC processImage)
            {
                TargetSystemProcessImage = processImage;
                // Selects the devices with any of the four map flags set; their positions in this
                // list are matched with the area's children.
                mSafetyAliasDevices = processImage.mSafetyAliasDevices.Where((sa) => sa.MapDiag || sa.MapInputs || sa.MapOutputs || sa.MapState).ToList();

            }

            /// <summary>
            /// Records one backup per selected device from the area's children, starting at
            /// position 1 and in list order.
            /// </summary>
            public override void AnalyzeCurrentProcessImage()
            {
                try
                {
                    List<SafetyAliasDevice> saAll = mSafetyAliasDevices;
                    if (saAll.Count > 0)
                    {
                        ITcSmTreeItem xTarget = IoItem;
                        // A missing area returns without disabling the restore; UpdateLinks then
                        // finds no backups and, since it skips missing ones, restores nothing.
                        if (null == xTarget)
                            return;

                        int idx = 1;
                        foreach (SafetyAliasDevice sa in saAll)
                        {
                            VarBackup varBackup = new VarBackup(xTarget[idx] as ITcVariable2, idx);
                            // A duplicate SdsId makes Add throw and disables the restore.
                            mConnectionInfoVars.Add(sa.SdsId, varBackup);
                            idx++;
                        }
                    }
                    else
                    {
                        // With no qualifying devices there is nothing to restore.
                        mUpdateLinks = false;
                    }
                }
                catch
                {
                    mUpdateLinks = false;
                }

            }

            /// <summary>
            /// Restores each recorded link set onto the child now at the same position in the area.
            /// </summary>
            public override void UpdateLinks()
            {
                if (!mUpdateLinks)
                    return;

                try
                {
                    if (mSafetyAliasDevices.Count > 0)
                    {
                        ITcSmTreeItem xTarget = IoItem;
                        if (null == xTarget)
                            return;

                        int idx = 1;
                        foreach (SafetyAliasDevice sa in mSafetyAliasDevices)
                        {
                            ITcVariable2 vb = xTarget[idx] as ITcVariable2;
                            // Unlike the other updaters, a missing backup here is skipped, so the
                            // remaining devices are still restored.
                            VarBackup vs = mConnectionInfoVars.FirstOrDefault(par => par.Key == sa.SdsId).Value;
                            if (null != vs)
                                vs.Restore(vb);

                            idx++;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Backs up and restores the links of the StandardInputs and StandardOutputs areas. Each
        /// area is numbered from 1 on its own.
        /// </summary>
        protected class StandardConnectionLinksProcessImageUpdater : InitialProcessImageUpdater
        {
            internal ProcessImageHSafetyPLC TargetSystemProcessImage { get; private set; }

            protected List<StandardAliasDevice> mStandardAliasDevices;
            protected bool mUpdateLinks = true;

            /// <summary>
            /// Separate backups for the two areas, both keyed by SdsId.
            /// </summary>
            protected Dictionary<int, VarBackup> mStandardConnectionInVars = new Dictionary<int, VarBackup>();
            protected Dictionary<int, VarBackup> mStandardConnectionOutVars = new Dictionary<int, VarBackup>();

            /// <summary>
            /// StandardInputs area of the current tree, or null when the lookup fails.
            /// </summary>
            internal virtual ITcSmTreeItem IoItemIn
            {
                get
                {
                    ITcSmTreeItem retItem = null;

                    try
                    {
                        retItem = TargetSystemProcessImage.TargetSystemObjectNode.LookupChild("StandardInputs");
                        return retItem;
                    }
                    catch
                    {
                        return retItem;
                    }
                }
            }

            /// <summary>
            /// StandardOutputs area of the current tree, or null when the lookup fails.
            /// </summary>
            internal virtual ITcSmTreeItem IoItemOut
            {
                get
                {
                    ITcSmTreeItem retItem = null;

                    try
                    {
                        retItem = TargetSystemProcessImage.TargetSystemObjectNode.LookupChild("StandardOutputs");
                        return retItem;
                    }
                    catch
                    {
                        return retItem;
                    }
                }
            }

            internal StandardConnectionLinksProcessImageUpdater(ProcessImageHSafetyPLC processImage)
            {
                TargetSystemProcessImage = processImage;
                // A reference to the image's list, not a copy, so the selections below are
                // evaluated on that list each time analysis or restore runs.
                mStandardAliasDevices = processImage.mStandardAliasDevices;
            }

            /// <summary>
            /// Records the input area first and the output area second. A missing area is skipped
            /// while the other is still recorded; any exception disables the whole restore.
            /// </summary>
            public override void AnalyzeCurrentProcessImage()
            {
                try
                {
                    int idx = 1;

                    /*in inputs written*/

                    ITcSmTreeItem xInput = IoItemIn;
                    if (null != xInput)
                    {
                        // Same selection and order as the StandardInputs area in CreateTmiString:
                        // devices with at least one Out IO.
                        IEnumerable<StandardAliasDevice> _selection = mStandardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out).Count() > 0);
                        foreach (StandardAliasDevice stad in _selection)
                        {
                            VarBackup varBackup = new VarBackup(xInput[idx] as ITcVariable2, idx);
                            // Input and output backups live in separate dictionaries, so a device
                            // present in both areas is recorded twice without a key clash.
                            mStandardConnectionInVars.Add(stad.SdsId, varBackup);
                            idx++;
                        }
                        // The output area is numbered again from 1.
                        idx = 1;
                    }

                    /* out puts read*/
                    ITcSmTreeItem xOut = IoItemOut;
                    if (null != xOut)
                    {
                        // Devices with at least one In IO, matching the StandardOutputs area.
                        IEnumerable<StandardAliasDevice> _selection = mStandardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.In).Count() > 0);
                        foreach (StandardAliasDevice stad in _selection)
                        {
                            VarBackup varBackup = new VarBackup(xOut[idx] as ITcVariable2, idx);
                            mStandardConnectionOutVars.Add(stad.SdsId, varBackup);
                            idx++;
                        }
                    }

                }
                catch
                {
                    mUpdateLinks = false;
                }

            }

            /// <summary>
            /// Restores both areas in the order they were recorded. A missing backup makes the
            /// Restore call throw, which ends the restore for every later device in both areas.
            /// </summary>
            public override void UpdateLinks()
            {
                if (!mUpdateLinks)
                    return;

                try
                {
                    int idx = 1;

                    ITcSmTreeItem xInput = IoItemIn;
                    if (null != xInput)
                    {
                        IEnumerable<StandardAliasDevice> _selection = mStandardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.Out).Count() > 0);
                        foreach (StandardAliasDevice stad in _selection)
                        {
                            ITcVariable2 vb = xInput[idx] as ITcVariable2;
                            // This must select the same devices in the same order as
                            // AnalyzeCurrentProcessImage and the StandardInputs area in
                            // CreateTmiString. Otherwise the positions no longer line up with the
                            // saved backups.
                            mStandardConnectionInVars.FirstOrDefault(par => par.Key == stad.SdsId).Value.Restore(vb);

                            idx++;
                        }

                        idx = 1;
                    }

                    ITcSmTreeItem xOut = IoItemOut;
                    if (null != xOut)
                    {
                        IEnumerable<StandardAliasDevice> _selection = mStandardAliasDevices.Where(alias => alias.IOs.Where(io => io.Direction == IoDirection.In).Count() > 0);
                        foreach (StandardAliasDevice stad in _selection)
                        {
                            ITcVariable2 vb = xOut[idx] as ITcVariable2;
                            mStandardConnectionOutVars.FirstOrDefault(par => par.Key == stad.SdsId).Value.Restore(vb);

                            idx++;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Backs up and restores the "TwinSAFE Group Info Data" links for models that map state, or
        /// diagnosis when the target supports group diagnosis.
        /// </summary>
        protected class GroupInfoLinksProcessImageUpdater : InitialProcessImageUpdater
        {
            internal ProcessImageHSafetyPLC TargetSystemProcessImage { get; private set; }

            /// <summary>
            /// Models that have a group info symbol, selected once in the constructor.
            /// </summary>
            internal List<SafetyApplication> AllModelsWithInfoData { get; private set; }
            protected bool mUpdateLinks = true;

            /// <summary>
            /// Backups keyed by group order id.
            /// </summary>
            protected Dictionary<int, VarBackup> mGroupInfoLinksVars = new Dictionary<int, VarBackup>();

            /// <summary>
            /// Finds the group info area by the name CreateTmiString gives it; null when it is
            /// missing.
            /// </summary>
            internal virtual ITcSmTreeItem IoItem
            {
                get
                {
                    ITcSmTreeItem retItem = null;

                    try
                    {
                        retItem = TargetSystemProcessImage.TargetSystemObjectNode.LookupChild("TwinSAFE Group Info Data");
                        return retItem;
                    }
                    catch
                    {
                        return retItem;
                    }
                }
            }

            internal GroupInfoLinksProcessImageUpdater(ProcessImageHSafetyPLC processImage)
            {
                TargetSystemProcessImage = processImage;
                // Uses the same MapState and MapDiag rule as the group info area in
                // CreateTmiString, fixed at construction.
                AllModelsWithInfoData = processImage.mAllModels.Where(m => m.MapState || (m.MapDiag && processImage.mTscHSafetyPLC.GroupInfoDiagSupported)).ToList();
            }

            /// <summary>
            /// Records one backup per selected model, in list order, from the area's children
            /// starting at position 1.
            /// </summary>
            public override void AnalyzeCurrentProcessImage()
            {
                // No qualifying model means no area and nothing to restore.
                if (!AllModelsWithInfoData.Any())
                {
                    mUpdateLinks = false;
                    return;
                }

                try
                {
                    ITcSmTreeItem xTarget = IoItem;
                    // A missing area returns without disabling UpdateLinks. UpdateLinks then finds
                    // no backups and its first restore throws into the catch.
                    if (null == xTarget)
                        return;

                    int idx = 1;
                    foreach (SafetyApplication sa in AllModelsWithInfoData)
                    {
                        VarBackup varBackup = new VarBackup(xTarget[idx] as ITcVariable2, idx);
                        // The key is the group order id, so a renamed group keeps its links. Two
                        // models with the same id make Add throw, which disables the restore step.
                        mGroupInfoLinksVars.Add((int)sa.GroupOrderId, varBackup);

                        idx++;
                    }
                }
                catch
                {
                    mUpdateLinks = false;
                }
            }

            /// <summary>
            /// Writes each model's backup onto the child at the model's position in the new area. A
            /// model without a backup makes Restore throw, which stops the restore for all later
            /// models.
            /// </summary>
            public override void UpdateLinks()
            {
                if (!mUpdateLinks)
                    return;

                try
                {
                    ITcSmTreeItem xTarget = IoItem;
                    if (null == xTarget)
                        return;

                    int idx = 1;
                    foreach (SafetyApplication sa in AllModelsWithInfoData)
                    {

                        ITcVariable2 vb = xTarget[idx] as ITcVariable2;
                        mGroupInfoLinksVars.FirstOrDefault(par => par.Key == (int)sa.GroupOrderId).Value.Restore(vb);


                        idx++;
                    }

                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Backs up and restores the "Function Block Info Data" links. Its selection uses the same
        /// state and diagnosis-length rule as the area written in CreateTmiString.
        /// </summary>
        protected class FbInfoLinksProcessImageUpdater : InitialProcessImageUpdater
        {
            internal ProcessImageHSafetyPLC TargetSystemProcessImage { get; private set; }
            /// <summary>
            /// Function blocks that get an FB info symbol, selected once in the constructor.
            /// </summary>
            internal List<FunctionBlockWrapper> AllFunctionBlocksWithInfoData { get; private set; }
            protected bool mUpdateLinks = true;

            /// <summary>
            /// Keyed by the block's group order id, stored as ushort, and its order of execution.
            /// </summary>
            protected Dictionary<Tuple<ushort, Int64>, VarBackup> mFbInfoLinksVars = new Dictionary<Tuple<ushort, Int64>, VarBackup>();

            internal virtual ITcSmTreeItem IoItem
            {
                get
                {
                    ITcSmTreeItem retItem = null;

                    try
                    {
                        retItem = TargetSystemProcessImage.TargetSystemObjectNode.LookupChild("Function Block Info Data");
                        return retItem;
                    }
                    catch
                    {
                        return retItem;
                    }
                }
            }

            internal FbInfoLinksProcessImageUpdater(ProcessImageHSafetyPLC processImage)
            {
                TargetSystemProcessImage = processImage;
                // A block qualifies when it maps state, or when it maps diagnosis and the target's
                // diagnosis length for its class is not 0.
                AllFunctionBlocksWithInfoData = processImage.mAllFunctionBlocks.Where((m) => m.FunctionBlock.MapState ||
                    (m.FunctionBlock.MapDiag && TargetSystemProcessImage.mTscHSafetyPLC.FbDiagnoseByteLength(m.FunctionBlock.GetDomainClass().Id) != 0)).ToList();
            }

            /// <summary>
            /// Records one backup per selected block, in list order, from the area's children
            /// starting at position 1; an empty selection disables the restore.
            /// </summary>
            public override void AnalyzeCurrentProcessImage()
            {
                if (!AllFunctionBlocksWithInfoData.Any())
                {
                    mUpdateLinks = false;
                    return;
                }

                try
                {
                    ITcSmTreeItem xTarget = IoItem;
                    // A missing area returns without disabling the restore; UpdateLinks then finds
                    // no backup for its first block, its first Restore call throws into the catch,
                    // and nothing is restored.
                    if (null == xTarget)
                        return;

                    int idx = 1;
                    foreach (FunctionBlockWrapper fbw in AllFunctionBlocksWithInfoData)
                    {
                        VarBackup varBackup = new VarBackup(xTarget[idx] as ITcVariable2, idx);
                        // The key is the group order id plus the execution order, not the name. An
                        // instance renamed through the logic therefore maps back to the same
                        // backup, as long as its group and execution order are kept.
                        mFbInfoLinksVars.Add(
                            Tuple.Create((ushort)fbw.Network.SafetyApplication.GroupOrderId, fbw.OrderOfExecution),
                            varBackup);

                        idx++;
                    }
                }
                catch
                {
                    mUpdateLinks = false;
                }

            }

            /// <summary>
            /// Writes each block's backup onto the child at its position in the new area; a block
            /// without a backup throws on Restore and ends the restore for all blocks after it.
            /// </summary>
            public override void UpdateLinks()
            {
                if (!mUpdateLinks)
                    return;

                try
                {
                    ITcSmTreeItem xTarget = IoItem;
                    if (null == xTarget)
                        return;

                    int idx = 1;
                    foreach (FunctionBlockWrapper fbw in AllFunctionBlocksWithInfoData)
                    {
                        ITcVariable2 vb = xTarget[idx] as ITcVariable2;
                        // The group id is compared as int against the ushort key, so both sides
                        // must refer to the same group numbering.
                        mFbInfoLinksVars.FirstOrDefault(par => par.Key.Item1 == (int)fbw.Network.SafetyApplication.GroupOrderId && par.Key.Item2 == fbw.OrderOfExecution).Value.Restore(vb);


                        idx++;
                    }
                }
                catch
                {
                }
            }
        }

        #endregion imported initial update process image functionality

        #endregion private methods
    }

    #endregion ProcessImageHSafetyPLC
}
