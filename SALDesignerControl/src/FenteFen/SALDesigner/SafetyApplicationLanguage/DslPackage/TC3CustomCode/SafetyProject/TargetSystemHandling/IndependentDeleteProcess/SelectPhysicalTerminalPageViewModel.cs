/*
 * Drives a wizard page for choosing one safety target. The target is either the active target
 * system of a safety project node or a single checked box in the device tree of a loaded system
 * manager. Each system manager whose "TIID" item has children adds one project root, and the page
 * listens to these roots so that marking one item unchecks the others. Marking the project-target
 * checkbox clears all tree marks, and IsValid turns true once either kind of target is checked.
 * GetTargetSystem then turns the choice into a TargetSystemConfigHSafetyPLC filled with values
 * queried over ADS, returning false when a query fails.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    public class SelectPhysicalTerminalPageViewModel : HostWizardPageViewModelBase, ITargetItemViewProvider
    {
        /// <summary>
        /// Holds the project roots, one per system manager that has devices; the page's tree
        /// operations fan out over them.
        /// </summary>
        private readonly ObservableCollection<ProjectTargetItemViewModel> _children;
        private Dictionary<string, ITcSysManager4> _sysManHierarchyDict;
        private SafetyApplicationLanguagePackage mPackage;
        private SelectTreeFilter _filter;
        private bool mIsNodeSelected;
        private bool mIsCheckBoxTargetSystemMarkable;
        private bool mIsCheckBoxTargetSystemMarked;
        private bool mIsCheckBoxTargetSystemVisible;
        /// <summary>
        /// Points to the safety project node whose active target system can be chosen directly; it
        /// is null when the page is built with the filter-taking or parameterless constructor.
        /// </summary>
        private SafetyProjectNode spn;
        private bool mIsTargetNotChecked;
        private string mProjectTargetItemName;

        /// <summary>
        /// Builds the page around a safety project node. The filter comes from the package's
        /// HSafetyPLC subtypes, so mPackage has to be assigned before SetFilter runs.
        /// </summary>
        internal SelectPhysicalTerminalPageViewModel(Dictionary<string, ITcSysManager4> sysManHierarchyDict, SafetyApplicationLanguagePackage package,
            SafetyProjectNode spn)
        {
            mPackage = package;
            SetFilter();
            _sysManHierarchyDict = sysManHierarchyDict;
            this.spn = spn;
            mIsNodeSelected = false;
            mIsCheckBoxTargetSystemMarkable = false;
            mIsTargetNotChecked = true;

            // When a node is given, the project-target checkbox becomes markable, and the node
            // counts as selected unless its AmsPort is -1. The active config must be a
            // TargetSystemConfigHSafetyPLC, or the cast throws.
            if (spn != null)
            {
                mIsNodeSelected = true;
                mIsCheckBoxTargetSystemMarkable = true;
                var tscHSafetyPLC = (TargetSystemConfigHSafetyPLC)spn.TargetSystemHandler.ActiveTargetSystemConfig;
                if (tscHSafetyPLC.AmsPort == -1)
                {
                    mIsNodeSelected = false;
                }
                // An external device is labelled with its AmsNetId and AmsPort, and a single
                // setting with the object name. A multi-setting gets "(IdString) name" only when
                // the saved multi-setting has project data with the matching id; otherwise the
                // label stays null.
                if (tscHSafetyPLC.IsExternal)
                {
                    ProjectTargetItemName = string.Format("External Device (AmsNetId: {0}, AmsPort: {1})", tscHSafetyPLC.AmsNetId, tscHSafetyPLC.AmsPort);
                }
                else
                {
                    if (!tscHSafetyPLC.IsMultiSetting)
                    {
                        ProjectTargetItemName = tscHSafetyPLC.TargetSystemObjectName;
                    }
                    else
                    {
                        MultiSetting multiSettingHandler = spn.MultiSettingHandler?.MultiSettingSaved;
                        if (multiSettingHandler != null)
                        {
                            MsProjectData msProjectData = multiSettingHandler.ProjectDataList.FirstOrDefault(i => i.Id == tscHSafetyPLC.MultiSettingId);
                            if (msProjectData != null)
                            {
                                ProjectTargetItemName = string.Format("({0}) {1}", msProjectData.IdString, tscHSafetyPLC.TargetSystemObjectName);
                            }
                        }
                    }
                }
            }
            _children = new ObservableCollection<ProjectTargetItemViewModel>();
            // A manager whose "TIID" item has no children gets no root, so a project without
            // devices never appears in the tree.
            foreach (var hierarchyValue in sysManHierarchyDict)
            {
                if (hierarchyValue.Value.LookupTreeItem("TIID").ChildCount > 0)
                {
                    var dm = new ProjectTargetItemViewModel(_filter, package, hierarchyValue.Value, this, hierarchyValue.Key);
                    dm.PropertyChanged += Model_PropertyChanged;
                    _children.Add(dm);
                }
            }
        }

        // für Independent Delete
        internal SelectPhysicalTerminalPageViewModel(Dictionary<string, ITcSysManager4> sysManHierarchyDict, SafetyApplicationLanguagePackage package,
            SelectTreeFilter filter)
        {
            // Uses the caller's filter and no safety project node, so the project-target checkbox
            // stays unmarkable and SafetyProjectNodeCaptionLabel formats as "():".
            mPackage = package;
            _filter = filter;
            _sysManHierarchyDict = sysManHierarchyDict;
            mIsNodeSelected = false;
            mIsCheckBoxTargetSystemMarkable = false;
            mIsTargetNotChecked = true;

            _children = new ObservableCollection<ProjectTargetItemViewModel>();
            foreach (var hierarchyValue in sysManHierarchyDict)
            {
                if (hierarchyValue.Value.LookupTreeItem("TIID").ChildCount > 0)
                {
                    var dm = new ProjectTargetItemViewModel(_filter, package, hierarchyValue.Value, this, hierarchyValue.Key);
                    dm.PropertyChanged += Model_PropertyChanged;
                    _children.Add(dm);
                }
            }
        }

        /// <summary>
        /// Leaves the children collection, the filter and the node unset.
        /// </summary>
        public SelectPhysicalTerminalPageViewModel() { }

        public ObservableCollection<ProjectTargetItemViewModel> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Validity is recomputed from the current marks on each read; assigned values are ignored.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return IsTargetChecked();
            }
            set
            {
                // do nothing
            }
        }

        public bool IsCheckBoxTargetSystemMarkable
        {
            get
            {
                return mIsCheckBoxTargetSystemMarkable;
            }
            set
            {
                mIsCheckBoxTargetSystemMarkable = value;
                OnPropertyChanged("IsCheckBoxTargetSystemMarkable");
            }
        }

        public bool IsCheckBoxTargetSystemMarked
        {
            get
            {
                return mIsCheckBoxTargetSystemMarked;
            }
            // Marking the project target clears all tree marks first, so a node target and a tree
            // item are never chosen together; IsTargetNotChecked mirrors the new value. Unmarking
            // leaves the tree marks as they are.
            set
            {
                mIsCheckBoxTargetSystemMarked = value;
                IsTargetNotChecked = !mIsCheckBoxTargetSystemMarked;
                if (mIsCheckBoxTargetSystemMarked)
                {
                    UnMarkAll();
                }
                OnPropertyChanged("IsCheckBoxTargetSystemMarked");
            }
        }

        public bool IsCheckBoxTargetSystemVisible
        {
            get
            {
                return mIsCheckBoxTargetSystemVisible;
            }
            set
            {
                mIsCheckBoxTargetSystemVisible = value;
                OnPropertyChanged("IsCheckBoxTargetSystemVisible");
            }
        }

        public bool IsNodeSelected
        {
            get
            {
                return mIsNodeSelected;
            }
            set
            {
                mIsNodeSelected = value;
                OnPropertyChanged("IsNodeSelected");
            }
        }

        /// <summary>
        /// True when any project root reports a logic device; it is evaluated on each read and
        /// raises no change notification of its own.
        /// </summary>
        public bool DevicesExist
        {
            get
            {
                return HasLogicDevice();
            }
        }

        public bool IsTargetNotChecked
        {
            get
            {
                return mIsTargetNotChecked;
            }
            set
            {
                mIsTargetNotChecked = value;
                OnPropertyChanged("IsTargetNotChecked");
            }
        }

        public string ProjectTargetItemName
        {
            get
            {
                return mProjectTargetItemName;
            }
            set
            {
                mProjectTargetItemName = value;
                OnPropertyChanged("ProjectTargetItemName");
            }
        }

        public string SelectProjectTargetItemLabel
        {
            get
            {
                return Resources.IndependentDelete_SelectProjectTargetItemLabel;
            }
        }

        public string SafetyProjectNodeCaptionLabel
        {
            get
            {
                // With no node, the null caption formats as empty, which gives "():".
                return string.Format("({0}):", spn?.Caption);
            }
        }

        public string SelectFromDeviceTreeLabel
        {
            get
            {
                // Picks the wording by whether the node target was marked as selected, either in
                // the constructor or later through IsNodeSelected.
                if (mIsNodeSelected)
                {
                    return Resources.IndependentDelete_SelectFromDeviceTreeLabel1;
                }
                else
                {
                    return Resources.IndependentDelete_SelectFromDeviceTreeLabel2;
                }
            }
        }



        /// <summary>
        /// Only IsCheckBoxMarked changes matter. The sender is passed on so the other items across
        /// all roots get unchecked, which keeps the selection to one item. A sender that is not a
        /// TargetItemViewModel is passed as null.
        /// </summary>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCheckBoxMarked")
            {
                UncheckOthers(sender as TargetItemViewModel);
            }
        }

        private void SetFilter()
        {
            List<TargetSystemTemplateSettings.TargetSystemSubType> targetSystemSubTypeList = mPackage.TargetSystemTemplateSettings.GetHSafetyPLCTargetSystemSubTypes();
            _filter = new SelectTreeFilter(targetSystemSubTypeList);
        }

        public void UncheckOthers(TargetItemViewModel checkedDevice)
        {
            foreach (var child in _children)
            {
                child.UncheckOthers(checkedDevice);
            }
        }

        private bool HasLogicDevice()
        {
            foreach (var child in _children)
            {
                if (child.HasLogicDevice())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When the project-target checkbox is marked, the node's active config is reused. Its
        /// project CRC, serial number and FSoE address are refreshed in that order, and the method
        /// stops at the first failure value: -40000 for the CRC, -1 for the others. On such a stop,
        /// targetSystemConfig still holds the partly updated config and sysManager stays null.
        /// </summary>
        public bool GetTargetSystem(out TargetSystemConfigHSafetyPLC targetSystemConfig, out ITcSysManager5 sysManager)
        {
            targetSystemConfig = null;
            sysManager = null;
            bool result = false;

            if (IsCheckBoxTargetSystemMarked)
            {
                targetSystemConfig = spn.TargetSystemHandler.ActiveTargetSystemConfig as TargetSystemConfigHSafetyPLC;
                targetSystemConfig.UpdateProjectCRC();
                if (targetSystemConfig.OnlineProjectCRC == -40000)
                {
                    return false;
                }
                targetSystemConfig.SerialNumber = targetSystemConfig.AdsCommunicator.GetSerialNumber();
                if (targetSystemConfig.SerialNumber == -1)
                {
                    return false;
                }
                targetSystemConfig.FsoeAddress = targetSystemConfig.AdsCommunicator.GetFsoeAddress();
                if (targetSystemConfig.FsoeAddress == -1)
                {
                    return false;
                }
                sysManager = spn.GetSysManagerHierarchy();
                return true;
            }
            else
            {
                // Otherwise the result collections of all roots are joined in root order and the
                // first item is used; with single selection this is the one checked tree item.
                List<TargetItemViewModel> resultCollection = new List<TargetItemViewModel>();
                foreach (var child in _children)
                {
                    resultCollection.AddRange(child.GetResultCollection());
                }
                TargetItemViewModel selectedTargetSystem = resultCollection.FirstOrDefault();
                result = GetTargetSystem(selectedTargetSystem, out targetSystemConfig, out sysManager);
                return result;
            }
        }

        /// <summary>
        /// Builds a fresh config for a tree item. The EtherCAT AMS port and net id, the item name
        /// and the object id are read from the item's produced XML, and the system manager is the
        /// item's own, cast to ITcSysManager5.
        /// </summary>
        internal bool GetTargetSystem(TargetItemViewModel treeItem, out TargetSystemConfigHSafetyPLC targetSystemConfig, out ITcSysManager5 sysManager)
        {
            bool result = false;
            sysManager = null;
            var valAmsPort = treeItem.TcSmTreeItemProducedXml.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress/AmsPort/text()") as System.Xml.XmlText;
            var valAmsNetId = treeItem.TcSmTreeItemProducedXml.SelectSingleNode("/TreeItem/EtherCAT/AmsAddress/AmsNetId/text()") as System.Xml.XmlText;
            var valName = treeItem.TcSmTreeItemProducedXml.SelectSingleNode("/TreeItem/ItemName/text()") as System.Xml.XmlText;
            var valObjId = treeItem.TcSmTreeItemProducedXml.SelectSingleNode("/TreeItem/ObjectId/text()") as System.Xml.XmlText;

            // set create parameter
            int valAmsPortParsed = Int32.Parse(valAmsPort == null || valAmsPort.Value == null ? String.Empty : valAmsPort.Value);
            TwinCAT.Ads.AmsNetId valAmsNetIdParsed = TwinCAT.Ads.AmsNetId.Parse(valAmsNetId == null || valAmsNetId.Value == null ? String.Empty : valAmsNetId.Value);
            string valNameParsed = valName == null || valName.Value == null ? String.Empty : valName.Value;
            sysManager = treeItem.SysManager as ITcSysManager5;
            int valObjIdParsed;
            StringParsing.TryParseHexDecValue(valObjId.Value, out valObjIdParsed);

            // The address fields and the communicator's SysManager are set before any query,
            // because the three queries below run through that communicator with the parsed
            // address.
            var handler = new TargetSystemHandler();
            targetSystemConfig = handler.CreateTargetSystemConfigIndepedentFromFile(
                TargetSystemTypeEnum.HSafetyPLC, treeItem.TargetSystemSubType.Type) as TargetSystemConfigHSafetyPLC;
            targetSystemConfig.AmsNetId = valAmsNetIdParsed;
            targetSystemConfig.AmsPort = valAmsPortParsed;
            targetSystemConfig.TargetSystemObjectName = valNameParsed;
            targetSystemConfig.TargetSystemObjectId = valObjIdParsed;
            targetSystemConfig.AdsCommunicator.SysManager = sysManager;

            // request values
            int valSn = targetSystemConfig.AdsCommunicator.GetSerialNumber(valAmsNetIdParsed, valAmsPortParsed);
            int valSafeAddr = targetSystemConfig.AdsCommunicator.GetFsoeAddress(valAmsNetIdParsed, valAmsPortParsed);
            int valCrcConf = targetSystemConfig.AdsCommunicator.GetOnlineProjectCRC(valAmsNetIdParsed, valAmsPortParsed);
            // Any failure value ends the method with false. The new config is still returned but
            // has no serial number, FSoE address or CRC set.
            if (valSn == -1 || valSafeAddr == -1 || valCrcConf == -40000)
            {
                return result;
            }

            // set param
            targetSystemConfig.SerialNumber = valSn;
            targetSystemConfig.FsoeAddress = valSafeAddr;
            // The FSoE address is also written back to the tree item as decimal text, so 17
            // becomes "17".
            treeItem.SafeAddress = valSafeAddr.ToString();

            targetSystemConfig.OnlineProjectCRC = valCrcConf;
            result = true;
            return result;
        }

        /// <summary>
        /// Tree marks are checked before the project-target checkbox; either one alone is enough.
        /// </summary>
        private bool IsTargetChecked()
        {
            foreach (var child in _children)
            {
                if (child.IsTargetChecked())
                {
                    return true;
                }
            }

            if (IsCheckBoxTargetSystemMarked)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns without marking anything while single selection is in force.
        /// </summary>
        public void MarkAll()
        {
            if (IsSingleSelection())
            {
                return;
            }
            foreach (var child in Children)
            {
                child.MarkAll();
            }
        }

        public void UnMarkAll()
        {
            foreach (var child in Children)
            {
                child.UnMarkAll();
            }
        }

        /// <summary>
        /// Fixed to true, which makes this page a single-choice selection.
        /// </summary>
        public bool IsSingleSelection()
        {
            return true;
        }

        /// <summary>
        /// Walks the tree depth-first, starting from the project roots unless a start list is
        /// given. Marked descendants are added before their parent, so a marked box B holding a
        /// marked terminal T yields [T, B].
        /// </summary>
        public List<TargetItemViewModel> GetSelectedDevices(List<TargetItemViewModel> targets = null)
        {
            List<TargetItemViewModel> result = new List<TargetItemViewModel>();
            if (targets == null)
            {
                targets = new List<TargetItemViewModel>(Children);
            }

            foreach (var target in targets)
            {
                if (target.Children.Count > 0)
                {
                    result.AddRange(GetSelectedDevices(new List<TargetItemViewModel>(target.Children)));
                }
                if (target.IsCheckBoxMarked)
                {
                    result.Add(target);
                }
            }
            return result;
        }
    }
}
