/*
 * Runs a wizard that turns devices found in the system manager trees into new safety projects,
 * plus master logic projects that connect to them. InitData scans each system manager once, and
 * four family builders claim matching tree items from one shared list; the items left over are
 * offered as master logic targets. Run then shows seven pages whose forward actions rebuild the
 * project models from the selections. Only a Finish press leads to OnFinished, which assigns
 * external safe addresses, creates or updates the projects through the system managers and maps
 * the connections between them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using TCatSysManagerLib;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Internal.VisualStudio.PlatformUI;

using FenteFen;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemTemplateSettings;

using Microsoft.VisualStudio.Project.Automation;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using System.Windows.Forms;
using System.Windows;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using System.Windows.Controls;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    using XmlTextNode = System.Xml.XmlText;
    using UserControl = System.Windows.Controls.UserControl;

    /// <summary>
    /// Holds the state of one wizard session. That state is the device and category lists per
    /// device-family key, the planned safety and master logic projects, and, per system manager,
    /// its project folder and the names already in it. Each page view model is constructed with
    /// this instance, so they all share that state. The private wizard actions reconcile it
    /// whenever the user leaves a page.
    /// </summary>
    public class SafeMotionWizard
    {

        #region fields

        /// <summary>
        /// Package passed to the constructor. It supplies the target system template settings, the
        /// alias device prototype directory, the list of open safety projects and the service
        /// provider for the status bar. It is also passed as the first argument of every dialog
        /// shown here.
        /// </summary>
        private SafetyApplicationLanguagePackage mPackage;

        /// <summary>
        /// Category trees for the device-selection page, keyed by device-family key such as
        /// "AX891x". Each list holds one root category per system manager key, with an available
        /// branch for devices found in the tree and a branch for devices without a tree item.
        /// Filled by InitData; a key exists only when its builder produced at least one device.
        /// </summary>
        private Dictionary<string, System.Collections.Generic.List<DeviceCategory>> mCategoriesDict;

        /// <summary>
        /// Flat list of every DeviceModel created for a family key, both tree-backed and untargeted
        /// ones. Each builder adds its entry here and to mCategoriesDict in one step, and InitData
        /// recreates both together, so both dictionaries always hold the same keys.
        /// </summary>
        private Dictionary<string, System.Collections.Generic.List<DeviceModel>> mDevicesDict;

        // selected via wizard
        private System.Collections.Generic.List<ProjectModel> mProjects;

        // existing projects in which selected devices can be used
        private System.Collections.Generic.List<ProjectModel> mMasterLogicProjects;

        /// <summary>
        /// Maps each system manager key to its project directory, as read from the hierarchy root
        /// in GetSystemManagerProjectFolder. New safety and master projects copy their
        /// SystemManagerProjectFolder from this map.
        /// </summary>
        private Dictionary<string, string> mSysManagerKeyToSysManagerFolder;

        /// <summary>
        /// File-name part of every file and folder that was in each system manager's project
        /// directory, compared ignoring case, so "Name1" and "NAME1" count as the same entry.
        /// GetProjectNameProposal avoids these names and FileSystemEntryAlreadyExists checks
        /// against them. The snapshot is taken only in InitData and does not grow when projects are
        /// created later.
        /// </summary>
        private Dictionary<string, HashSet<string>> mSysManagerKeyToExistingFileSystemEntries;

        /// <summary>
        /// One entry per wizard page. The key is the page's view model; the value pairs the page's
        /// view with the action run when moving forward past the page and the action run when
        /// moving back. The whole map goes to the host view model in Run.
        /// </summary>
        private Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> mWizardViewModelsToViews;

        #endregion fields

        #region events

        /// <summary>
        /// Raised by OnDevicesSelected each time the user moves forward from the device-selection
        /// page, with this wizard as sender and empty event arguments.
        /// </summary>
        internal event EventHandler DevicesSelected;

        #endregion events

        #region properties

        /// <summary>
        /// System managers keyed by a caller-chosen name. The keys become root category names and
        /// project SystemManagerKey values, and they are the lookup keys for folders, folder-entry
        /// sets and the target lists built in InitData. A null value is skipped when logic targets
        /// are collected.
        /// </summary>
        internal Dictionary<string, ITcSysManager4> SysManagers { get; private set; }

        /// <summary>
        /// Devices of the currently selected family. The stored list itself is returned, so changes
        /// made through it reach mDevicesDict. When no type is selected or the type has no entry, a
        /// fresh empty list is returned on each call, and anything added to that list is lost.
        /// Reading this with a type set before InitData has created mDevicesDict throws
        /// NullReferenceException.
        /// </summary>
        internal System.Collections.Generic.IList<DeviceModel> Devices
        {
            get
            {
                System.Collections.Generic.List<DeviceModel> res = null;

                if (this.SelectedDeviceType != null)
                {
                    // TryGetValue leaves res null for an unknown key, which the return below turns
                    // into an empty list.
                    this.mDevicesDict.TryGetValue(this.SelectedDeviceType, out res);
                }

                return (null == res) ? new System.Collections.Generic.List<DeviceModel>() : res;
            }
        }

        /// <summary>
        /// Same lookup as Devices, but for the category tree of the selected family. The same
        /// live-list, empty-list and InitData rules apply.
        /// </summary>
        internal System.Collections.Generic.IList<DeviceCategory> Categories
        {
            get
            {
                System.Collections.Generic.List<DeviceCategory> res = null;

                if (this.SelectedDeviceType != null)
                {
                    this.mCategoriesDict.TryGetValue(this.SelectedDeviceType, out res);
                }

                return (null == res) ? new System.Collections.Generic.List<DeviceCategory>() : res;
            }
        }

        /// <summary>
        /// Safety projects planned for creation. OnSafetyFunctionsSelected rebuilds them from the
        /// selected devices. The live field is returned, so callers see later changes and their own
        /// changes are kept.
        /// </summary>
        internal System.Collections.Generic.IList<ProjectModel> Projects
        {
            get
            {
                return this.mProjects;
            }
        }

        /// <summary>
        /// Master logic projects proposed in InitData, one for each leftover logic tree item that
        /// matches the whitelisted subtype. Like Projects, this is the live list.
        /// </summary>
        internal System.Collections.Generic.IList<ProjectModel> MasterLogicProjects
        {
            get
            {
                return this.mMasterLogicProjects;
            }
        }

        internal SafetyApplicationLanguagePackage Package
        {
            get
            {
                return this.mPackage;
            }
        }

        /// <summary>
        /// Family key that Devices and Categories look up. It is meant to be one of DeviceTypes;
        /// while it is null, both properties return empty lists.
        /// </summary>
        public string SelectedDeviceType { get; internal set; }

        /// <summary>
        /// Family keys that produced devices in InitData, taken from mCategoriesDict. The result is
        /// null before InitData runs and empty when no family matched.
        /// </summary>
        public string[] DeviceTypes
        {
            get
            {
                if (null == mCategoriesDict)
                {
                    return null;
                }
                else
                {
                    return this.mCategoriesDict.Keys.ToArray();
                }
            }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// Only stores the package and the system managers; nothing is scanned here. InitData
        /// builds the data that the pages read.
        /// </summary>
        internal SafeMotionWizard(FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguagePackage package, Dictionary<string, ITcSysManager4> sysManagers)
        {
            mPackage = package;
            this.SysManagers = sysManagers;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Builds the seven pages, shows them in a modal host dialog and, once it closes, runs
        /// OnFinished only if the last button used was Finish. Each page is set up the same way: a
        /// view model constructed with this wizard (except the warning page), a view whose
        /// DataContext is that view model, and the forward and back actions registered together in
        /// mWizardViewModelsToViews.
        /// </summary>
        internal void Run()
        {
            // A fresh map on every call, so a second Run starts with new view models and views
            // instead of pages left from an earlier session.
            this.mWizardViewModelsToViews = new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();

            {
                // Device-selection page. Moving forward raises DevicesSelected; moving back does
                // nothing beyond returning true.
                DeviceSelectionViewModel mm = new DeviceSelectionViewModel(this);
                DeviceSelectionView mn = new DeviceSelectionView();

                // Binding the view to its own view model is the only link between them. The view
                // model in turn holds this wizard.
                mn.DataContext = mm;

                this.mWizardViewModelsToViews.Add(mm, new Tuple<UserControl, MoveNextAction, MoveBackAction>(mn, this.OnDevicesSelected, this.OnDevicesDeselected));
            }

            {
                // Feedback page. Moving forward passes every channel of the selected devices of
                // the current family to
                // SafeMotionSafetyFunctionUpdator.EnableDisableSafetyFunctions.
                FeedbackSelectionViewModel mm = new FeedbackSelectionViewModel(this);
                FeedbackSelectionView mn = new FeedbackSelectionView();

                mn.DataContext = mm;

                this.mWizardViewModelsToViews.Add(mm, new Tuple<UserControl, MoveNextAction, MoveBackAction>(mn, this.OnEncodersSelected, this.OnEncodersDeselected));
            }

            {
                // Safety-function page. Moving forward runs OnSafetyFunctionsSelected, which
                // groups the selected devices into planned safety projects and fills in missing
                // project names.
                SafetyFunctionSelectionViewModel mm = new SafetyFunctionSelectionViewModel(this);
                SafetyFunctionSelectionView mn = new SafetyFunctionSelectionView();

                mn.DataContext = mm;

                this.mWizardViewModelsToViews.Add(mm, new Tuple<UserControl, MoveNextAction, MoveBackAction>(mn, this.OnSafetyFunctionsSelected, this.OnSafetyFunctionsDeselected));
            }

            {
                // Project page. Moving forward links each device to its project, clears master
                // logic choices that disagree within one project, and names master logic projects
                // that are still unnamed.
                ProjectSelectionViewModel mm = new ProjectSelectionViewModel(this);
                ProjectSelectionView mn = new ProjectSelectionView();

                mn.DataContext = mm;

                this.mWizardViewModelsToViews.Add(mm, new Tuple<UserControl, MoveNextAction, MoveBackAction>(mn, this.OnProjectsSelected, this.OnProjectsDeselected));
            }

            {
                // Master logic page. Neither of its actions does anything but return true.
                MasterLogicSelectionViewModel mm = new MasterLogicSelectionViewModel(this);
                MasterLogicSelectionView mn = new MasterLogicSelectionView();

                mn.DataContext = mm;

                this.mWizardViewModelsToViews.Add(mm, new Tuple<UserControl, MoveNextAction, MoveBackAction>(mn, this.OnMasterLogicSelected, this.OnMasterLogicDeselected));
            }

            {
                // Safe address page. No work is done when leaving it in either direction; the
                // addresses are only assigned in OnFinished.
                SafeAddressesSelectionViewModel mm = new SafeAddressesSelectionViewModel(this);
                SafeAddressesSelectionView mn = new SafeAddressesSelectionView();

                mn.DataContext = mm;

                this.mWizardViewModelsToViews.Add(mm, new Tuple<UserControl, MoveNextAction, MoveBackAction>(mn, this.OnSafeAddressesSelected, this.OnSafeAddressesDeselected));
            }

            {
                // Confirmation page built from four resource texts. Unlike the other pages, its
                // view model is not given this wizard.
                WarningViewModel mm = new WarningViewModel(Resources.SafeMotionWizard_FinalizationWarningPageTitle, Resources.SafeMotionWizard_FinalizationWarningTitle, Resources.SafeMotionWizard_FinalizationWarningText, Resources.SafeMotionWizard_FinalizationWarningConfirmationText);
                WarningView mn = new WarningView();

                mn.DataContext = mm;

                this.mWizardViewModelsToViews.Add(mm, new Tuple<UserControl, MoveNextAction, MoveBackAction>(mn, this.OnWarningSelected, this.OnWarningDeselected));
            }

            // The host view model receives the whole page map. The Previous button is made visible
            // so that the registered back actions can be reached.
            HostWizardViewModel mm_ = new HostWizardViewModel(this.mWizardViewModelsToViews);
            mm_.IsVisiblePreviousButton = Visibility.Visible;
            // The host view stretches horizontally inside the dialog.
            HostWizardView mn_ = new HostWizardView(mm_, System.Windows.HorizontalAlignment.Stretch);

            // Blocks until the dialog closes. LastButtonActivation is read only after this call
            // returns.
            WindowHelper.ShowModal(new HostWizardDialogView(800, 600)
            {
                MinWidth = 600,
                MinHeight = 400,
                ResizeMode = ResizeMode.CanResizeWithGrip,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ViewModel =
                {
                    WizardTitle = Resources.SafeMotionWizard_WizardTitle,
                    SetUserControl = mn_,
                },
            });

            // Only a Finish press leads to project creation. Closing the dialog in any other way
            // returns without touching the system managers.
            if (HostWizardViewModel.ButtonText.Finish == mm_.LastButtonActivation)
            {
                this.OnFinished();
            }
        }

        /// <summary>
        /// Rebuilds all selection data from the current system managers. It records each project
        /// folder and its existing entries, gathers every logic tree item per system manager into
        /// one list, lets the four family builders claim items from that list in turn, and turns
        /// the remaining items that match the whitelisted master module into master logic project
        /// proposals. The order matters: every builder removes the items it claims, so an item used
        /// as a device is never also offered as a master target.
        /// </summary>
        internal void InitData()
        {
            // Recreating both dictionaries also resets the already-done guards at the top of each
            // builder, so a repeated InitData builds every family again. Planned projects and
            // master proposals are discarded as well.
            this.mDevicesDict = new Dictionary<string, System.Collections.Generic.List<DeviceModel>>();
            this.mCategoriesDict = new Dictionary<string, System.Collections.Generic.List<DeviceCategory>>();

            this.mProjects = new System.Collections.Generic.List<ProjectModel>();
            this.mMasterLogicProjects = new System.Collections.Generic.List<ProjectModel>();

            this.mSysManagerKeyToSysManagerFolder = new Dictionary<string, string>();
            this.mSysManagerKeyToExistingFileSystemEntries = new Dictionary<string, HashSet<string>>();

            foreach (string sysManagerKey in this.SysManagers.Keys)
            {
                // The folder is stored even when it is null, so every system manager key has an
                // entry for the project models created later.
                string sysManagerFolder = this.GetSystemManagerProjectFolder(sysManagerKey);
                this.mSysManagerKeyToSysManagerFolder.Add(sysManagerKey, sysManagerFolder);
                // The entry set ignores case when comparing names, matching how
                // GetProjectNameProposal and FileSystemEntryAlreadyExists test for collisions.
                this.mSysManagerKeyToExistingFileSystemEntries.Add(sysManagerKey, new HashSet<string>(StringComparer.OrdinalIgnoreCase));

                {
                    foreach (var fileSystemEntry in Directory.EnumerateFileSystemEntries(sysManagerFolder))
                    {
                        // Only the direct entries of the folder are listed, files and subfolders
                        // alike, and only their names are kept. No recursion into subfolders takes
                        // place.
                        this.mSysManagerKeyToExistingFileSystemEntries[sysManagerKey].Add(Path.GetFileName(fileSystemEntry));
                    }
                }
            }

            // Resolved once here for the master module lookup at the end. Each builder resolves
            // the target system type again on its own.
            TargetSystemType am = this.GetTargetSystemType();

            // selectable targets per system manager
            var targets = new Dictionary<string, List<TcTreeItemXml>>();
            foreach (string sysManagerKey in this.SysManagers.Keys)
            {
                var sysManager = this.SysManagers[sysManagerKey];
                // A null system manager gets no list in targets and contributes no logic items.
                if (null != sysManager)
                {
                    // obtain all items "TwinSAFE Logic"
                    var selectableTargetsPerSysManager = new List<TcTreeItemXml>();
                    // Gathers every tree item of the queried logic type for this system manager.
                    var items = sysManager.QueryTreeItems("TwinSAFELogic");
                    {
                        ITcSmTreeItem item;
                        uint fetched;

                        // The enumerator is advanced one item at a time until it yields null. An
                        // empty result therefore adds nothing but still leaves an empty list
                        // stored for the key.
                        items.Next(1, out item, out fetched);
                        while (null != item)
                        {
                            selectableTargetsPerSysManager.Add(new TcTreeItemXml { TcTreeItem = item });
                            items.Next(1, out item, out fetched);
                        }
                    }

                    // Every builder and the final master loop receive this same dictionary, so
                    // removals and additions made by one step are visible to all later steps.
                    targets.Add(sysManagerKey, selectableTargetsPerSysManager);
                }
            }

            // Each builder runs in its own try block and any exception is dropped. A failing
            // family then simply has no key in DeviceTypes while the others are still built. Items
            // that the failing builder had already removed from the shared lists before it threw
            // stay removed.
            try
            {
                this.InitDataAX891x(targets);
            }
            catch (System.Exception)
            {
            }

            try
            {
                this.InitDataAMP891x(targets);
            }
            catch (System.Exception)
            {
            }

            try
            {
                this.InitDataAMI891x(targets);
            }
            catch (System.Exception)
            {
            }

            try
            {
                this.InitDataELM891x(targets);
            }
            catch (System.Exception)
            {
            }

            {
                // Get TargetSystem for master project proposals
                var whiteList = new HashSet<string> { "EL6910" };
                // Only subtypes whose type is "EL6910" may act as master module. Logic items that
                // match any other subtype are never proposed as master logic targets.
                var selectableMasterModules = am.TargetSystemSubTypes.Where(x => whiteList.Contains(x.Type)).ToList();

                // Runs after all builders, so each list now holds only items that no family
                // claimed, plus any slaves that the AMI891x builder appended during its tree walk
                // and did not claim.
                foreach (string sysManagerKey in this.SysManagers.Keys)
                {
                    var selectablePlcs = targets[sysManagerKey];
                    for (int i = 0; i < selectablePlcs.Count; i++) // selectablePlcs.Count might change during iteration
                    {
                        TcTreeItemXml treeItemContainer = selectablePlcs[i];
                        // Items without produced XML cannot be identified and stay in the list
                        // untouched.
                        if (null != treeItemContainer.ProducedXml)
                        {
                            // VendorId and ProductCode
                            XmlTextNode vendorIdNode = treeItemContainer.ProducedXml.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/VendorId/text()") as XmlTextNode;
                            XmlTextNode productCodeNode = treeItemContainer.ProducedXml.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/ProductCode/text()") as XmlTextNode;

                            TargetSystemTemplateSettings.TargetSystemSubType tsst = null;
                            int vendorId = 0;
                            int productCode = 0;
                            // Vendor id and product code come from the slave info in the produced
                            // XML. Each is trimmed and parsed with
                            // StringParsing.TryParseHexDecValue. If either node is missing or
                            // unparsable, tsst stays null and the item is skipped.
                            if ((null != selectableMasterModules) &&
                                (null != vendorIdNode) && (null != vendorIdNode.Value) &&
                                (null != productCodeNode) && (null != productCodeNode.Value) &&
                                StringParsing.TryParseHexDecValue(vendorIdNode.Value.Trim(), out vendorId) &&
                                StringParsing.TryParseHexDecValue(productCodeNode.Value.Trim(), out productCode))
                            {
                                // The first whitelisted subtype whose device list contains this
                                // exact pair of vendor id and product code is taken; no later
                                // subtype is considered.
                                tsst = selectableMasterModules.FirstOrDefault(t => t.Devices.DeviceList.Any(j => (j.VendorId == vendorId) && (j.ProductCode == productCode)));
                            }

                            // A matched item becomes both a DeviceModel, with ModuleIdent 0 and an
                            // empty channel list, and a MasterProject model targeting that single
                            // device.
                            if (null != tsst)
                            {
                                // every selectablePlc is added here
                                DeviceModel dm = new DeviceModel
                                {
                                    IsSelected = false,
                                    ModuleIdent = 0,
                                    TargetSystemSubType = tsst,
                                    SystemManagerKey = sysManagerKey,
                                    TcTreeItemXml = treeItemContainer,
                                    Name = treeItemContainer.TcTreeItem.Name,
                                    AdditionalInfo = treeItemContainer.TcTreeItem.PathName,
                                    Channels = new System.Collections.Generic.List<Channel>(),
                                };

                                // The project name is left empty here. OnProjectsSelected later
                                // fills it, either from an existing safety project that already
                                // uses this device or from a fresh proposal.
                                ProjectModel pm = new ProjectModel
                                {
                                    TargetDevices = new System.Collections.Generic.List<DeviceModel>
                                    {
                                        dm
                                    },
                                    TargetSystemSubType = tsst,
                                    SystemManagerKey = sysManagerKey,
                                    SystemManagerProjectFolder = this.mSysManagerKeyToSysManagerFolder[sysManagerKey],
                                    NameError = new System.Collections.Generic.Dictionary<ErrorClass, System.String>(),
                                    ProjectType = ProjectModelType.MasterProject,
                                };

                                this.mMasterLogicProjects.Add(pm);

                                // Removing the item and stepping i back keeps the index on the
                                // next item. Example: with items P, Q, R and Q matched at i = 1, Q
                                // is removed, i becomes 0, and the loop's increment moves on to R,
                                // now at index 1.
                                selectablePlcs.RemoveAt(i);
                                --i;
                            }

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Builds the "AX891x" family. Every logic item whose subtype name starts with "AX8" and
        /// that carries a supported, known ModuleIdent becomes a targeted device and is removed
        /// from the shared list. For each system manager, one single-axis and one two-axis
        /// untargeted device per eligible ident are added for projects without a tree item. Nothing
        /// is stored unless some device was created, and nothing is redone while the key exists.
        /// Unlike the other builders, this one is internal.
        /// </summary>
        internal void InitDataAX891x(Dictionary<string, List<TcTreeItemXml>> selectableTargets)
        {
            // AX891x ->

            // DeviceModel entries, lists for displaying are created for each subtype, later
            if (this.mCategoriesDict.ContainsKey("AX891x") || this.mDevicesDict.ContainsKey("AX891x"))
            {
                // we assume that this has already been done: this method has been executed correctly before
            }
            else
            {
                // The key serves both to find the template subtype and as the dictionary key, so
                // DeviceTypes shows exactly this text.
                string subTypeKey = "AX891x";
                var am = this.GetTargetSystemType();
                TargetSystemTemplateSettings.TargetSystemSubType targetSubType = null;
                if (null != am)
                {
                    targetSubType = am.TargetSystemSubTypes.FirstOrDefault(x => x.Type == subTypeKey);
                }

                // Without a target system type, without this subtype, or with no integrated
                // modules, the method ends with nothing registered.
                if ((null != targetSubType) && targetSubType.HasIntegratedModules)
                {
                    // Collects every ModuleIdent of the subtype's integrated modules. It then
                    // keeps only those for which the alias device prototype directory reports
                    // support as an ESI alias device type with the fixed last argument 2. Only
                    // idents in this filtered set can produce devices, whether targeted or
                    // untargeted.
                    var moduleIdents = new HashSet<int>(targetSubType.IntegratedModules.Modules.SelectMany(x => x.ModuleIdents));
                    moduleIdents = new HashSet<int>(moduleIdents.Where(x => mPackage.AliasDevicePrototypeDirectory.IsSupported(new AliasDeviceType(AliasDeviceTypeEnum.Esi, x, (UInt32)2u))));

                    // With no supported ident the family is skipped entirely, and no categories
                    // are created.
                    if (0 < moduleIdents.Count)
                    {
                        var addedDevices = new System.Collections.Generic.List<DeviceModel>();
                        var createdCategories = new System.Collections.Generic.List<DeviceCategory>();

                        // The first entry of Tc2AndLogicConnectionTypes whose value equals this
                        // subtype's type supplies the connection type. When none matches,
                        // FirstOrDefault yields the default pair with key 0, which becomes null. A
                        // key of 0 is therefore treated as no connection type.
                        int? tc2ConnectionType =
                            (new System.Func<int?>(() =>
                            {
                                var data = this.mPackage.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes.FirstOrDefault(kvp => kvp.Value == targetSubType.Type);
                                return (0 == data.Key) ? (int?)null : (int?)data.Key;
                            }))();

                        // for too many alias device prototype will be created throwing exceptions: never ever use moduleIdent as unique key in dictionaries, never ever use only moduleIdent for cast generation purposes (e.g. toString()), only use moduleIdent in STO_SS1 where it doesn't matter
                        #region super sick

                        var knownModuleIdentsSto = new Dictionary<int, string>()
                        {
                            { 6750320, Resources.SafeMotionWizard_Untargeted0x670070DeviceName },
                            { 6815856, Resources.SafeMotionWizard_Untargeted0x680070DeviceName },
                            { 6881392, Resources.SafeMotionWizard_Untargeted0x690070DeviceName },
                            { 6946928, Resources.SafeMotionWizard_Untargeted0x6a0070DeviceName },
                        };

                        // Known idents fall into two tables: those in knownModuleIdentsSto go
                        // under the STO branch, and those here go under the safe motion branch,
                        // each with a display name from resources. An ident found in neither table
                        // is ignored even if it passed the support filter.
                        var knownModuleIdentsSm = new Dictionary<int, string>()
                        {
                            { 6750321, Resources.SafeMotionWizard_Untargeted0x670071DeviceName },
                            { 6815857, Resources.SafeMotionWizard_Untargeted0x680071DeviceName },
                            { 6881393, Resources.SafeMotionWizard_Untargeted0x690071DeviceName },
                            { 6946929, Resources.SafeMotionWizard_Untargeted0x6a0071DeviceName },
                        };

                        // Safety function names offered per ident. STO idents offer only
                        // "STO_SS1"; the other idents offer longer lists, and the first safe
                        // motion ident lacks "SLP". Each set object is shared by every device
                        // created for that ident in this call.
                        var knownModuleIdentsSupportedSafetyFunctions = new Dictionary<int, HashSet<string>>()
                        {
                            { 6750320, new HashSet<string> { "STO_SS1" } },
                            { 6815856, new HashSet<string> { "STO_SS1" } },
                            { 6881392, new HashSet<string> { "STO_SS1" } },
                            { 6946928, new HashSet<string> { "STO_SS1" } },
                            { 6750321, new HashSet<string> { "STO_SS1", "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS" } },
                            { 6815857, new HashSet<string> { "STO_SS1", "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS", "SLP" } },
                            { 6881393, new HashSet<string> { "STO_SS1", "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS", "SLP" } },
                            { 6946929, new HashSet<string> { "STO_SS1", "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS", "SLP" } },
                        };

                        // must be a subset of knownModuleIdentsSto and knownModuleIdentsSafeMotion
                        var knownModuleIdentHiddenDevices = new Dictionary<int, bool>()
                        {
                            { 6750320, true },
                            { 6750321, true },
                            { 6815856, true },
                            { 6815857, true },
                            { 6881392, true },
                            { 6881393, true },
                            { 6946928, false },
                            { 6946929, false },
                        };

                        #endregion super sick

                        // One root category per system manager, named by its key and expanded. The
                        // available branch comes first, and the untargeted branch is appended
                        // after the tree scan.
                        foreach (string sysManagerKey in this.SysManagers.Keys)
                        {
                            var category = new DeviceCategory
                            {
                                IsExpanded = true,
                                Name = sysManagerKey,
                                Children = new System.Collections.Generic.List<object>()
                            };
                            createdCategories.Add(category);

                            var categoryAvailable = new DeviceCategory
                            {
                                IsExpanded = true,
                                Name = Resources.SafeMotionWizard_CategoryAvailable,
                                Children = new System.Collections.Generic.List<object>(),
                            };
                            category.Children.Add(categoryAvailable);

                            // This is the shared list from InitData. Removing an item here hides
                            // it from the later builders and from the master logic proposals.
                            var selectablePlcs = selectableTargets[sysManagerKey];
                            for (int i = 0; i < selectablePlcs.Count; i++) // selectablePlcs.Count might change during iteration
                            {
                                TcTreeItemXml treeItemContainer = selectablePlcs[i];
                                // Only items whose subtype name starts with "AX8" and that have
                                // produced XML are inspected. Their module slots are checked in
                                // document order, and the first slot that yields a device ends the
                                // scan of the item.
                                if (treeItemContainer.TcTreeItem.ItemSubTypeName.StartsWith("AX8")
                                    && (null != treeItemContainer.ProducedXml))
                                {
                                    foreach (XmlTextNode moduleIdentNode in treeItemContainer.ProducedXml.SelectNodes("/TreeItem/EtherCAT/Slave/Slot/Module/ModuleIdent/text()").OfType<XmlTextNode>())
                                    {
                                        int moduleIdent;
                                        // The slot's ident text is parsed with
                                        // StringParsing.TryParseHexDecValue. Unparsable or
                                        // unsupported values just move on to the next slot.
                                        if (StringParsing.TryParseHexDecValue(moduleIdentNode.Value, out moduleIdent)
                                            && moduleIdents.Contains(moduleIdent))
                                        {
                                            // for distict modules with identical ModuleIdent e.g. AX8000-0001 vs. AX8000-0004 a different handling might be in place in the future, currently these values are skipped as for ALL others are skipped like AX5000 or AX8350 etc.
                                            if (knownModuleIdentsSto.ContainsKey(moduleIdent)
                                                || knownModuleIdentsSm.ContainsKey(moduleIdent))
                                            {
                                                // One feedback generator is created per matched slot
                                                // and handed to that device only.
                                                IFeedbackChoiceVmGenerator feedbackChoiceGenerator = new FeedbackChoiceVmGenerator();

                                                int nAxes = 0;
                                                // The axis count comes from the item's subtype name:
                                                // a name starting with "AX81" gives 1 and one
                                                // starting with "AX82" gives 2. Any other "AX8" name
                                                // skips this slot and tries the next, so such an
                                                // item never becomes a device and stays in the
                                                // shared list for the later steps.
                                                if (treeItemContainer.TcTreeItem.ItemSubTypeName.StartsWith("AX81"))
                                                {
                                                    nAxes = 1;
                                                }
                                                else if (treeItemContainer.TcTreeItem.ItemSubTypeName.StartsWith("AX82"))
                                                {
                                                    nAxes = 2;
                                                }
                                                else
                                                {
                                                    continue;
                                                }

                                                if ((0 >= nAxes) || (2 < nAxes))
                                                {
                                                    break;
                                                }

                                                // can the number of channels really be determined in some elegant way, without knowing the info from the sps file?

                                                {
                                                    // Targeted device: it keeps the tree item, takes its
                                                    // name and path from the tree, and gets channels
                                                    // from Create with the derived axis count. For an
                                                    // "AX82" name that means two channels, ChA and ChB.
                                                    var dm = new DeviceModel
                                                    {
                                                        IsSelected = false,
                                                        ModuleIdent = moduleIdent,
                                                        TargetSystemSubType = targetSubType,
                                                        Tc2ConnectionType = tc2ConnectionType,
                                                        SystemManagerKey = sysManagerKey,
                                                        TcTreeItemXml = treeItemContainer,
                                                        Name = treeItemContainer.TcTreeItem.Name,
                                                        AdditionalInfo = treeItemContainer.TcTreeItem.PathName,
                                                        Channels = this.Create(nAxes, moduleIdent),
                                                        SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                        FeedbackChoiceGenerator = feedbackChoiceGenerator,
                                                    };

                                                    // The same object goes into the flat device list and
                                                    // under the available branch, so a change made
                                                    // through either view of it is seen by the other.
                                                    addedDevices.Add(dm);
                                                    categoryAvailable.Children.Add(dm);
                                                }

                                                // remove device from list of selected devices

                                                selectablePlcs.RemoveAt(i);
                                                --i;
                                                // Stepping i back keeps the outer loop on the item
                                                // that followed the removed one. The break stops
                                                // scanning further slots of the removed item, so
                                                // each item yields at most one device.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // create devices which are not present in the target

                            var categoryNotAvailable = new DeviceCategory
                            {
                                Name = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                Children = new System.Collections.Generic.List<object>(),
                            };
                            // The untargeted branch is built for every system manager whether or
                            // not any tree item matched, so these devices are offered even on a
                            // system manager without such hardware in its tree.
                            category.Children.Add(categoryNotAvailable);

                            {
                                // Only known STO idents that also passed the support filter are
                                // listed, and the branch is added only when there is at least one.
                                // Example: if two of the four STO idents are supported, the STO
                                // branch gets two single-axis and two two-axis devices per system
                                // manager.
                                System.Collections.Generic.IList<int> eligibleIdentsSto = moduleIdents.Intersect(knownModuleIdentsSto.Keys).ToList();
                                if (eligibleIdentsSto.Any())
                                {
                                    var categorySto = new DeviceCategory
                                    {
                                        Name = Resources.SafeMotionWizard_CategorySTO,
                                        Children = new System.Collections.Generic.List<object>(),
                                    };
                                    categoryNotAvailable.Children.Add(categorySto);

                                    {
                                        var category1Axis = new DeviceCategory
                                        {
                                            Name = Resources.SafeMotionWizard_SingleAxis,
                                            Children = new System.Collections.Generic.List<object>(),
                                        };
                                        categorySto.Children.Add(category1Axis);

                                        // One single-axis device per eligible STO ident, named by
                                        // its resource text and without a tree item.
                                        // IsHiddenDevice comes from knownModuleIdentHiddenDevices
                                        // and falls back to false for an ident missing there.
                                        foreach (int moduleIdent in eligibleIdentsSto)
                                        {
                                            bool isHiddenDevice = false;
                                            if (!knownModuleIdentHiddenDevices.TryGetValue(moduleIdent, out isHiddenDevice))
                                            {
                                                isHiddenDevice = false;
                                            }

                                            // Untargeted devices here set
                                            // UseSafeMotionProjectNameForMasterProjectAliasDeviceName,
                                            // which only this family's builder does. Each one gets
                                            // its own feedback generator.
                                            var dm = new DeviceModel
                                            {
                                                IsSelected = false,
                                                ModuleIdent = moduleIdent,
                                                IsHiddenDevice = isHiddenDevice,
                                                TargetSystemSubType = targetSubType,
                                                Tc2ConnectionType = tc2ConnectionType,
                                                SystemManagerKey = sysManagerKey,
                                                TcTreeItemXml = null,
                                                Name = knownModuleIdentsSto[moduleIdent],
                                                AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                                Channels = this.Create(1, moduleIdent),
                                                SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                UseSafeMotionProjectNameForMasterProjectAliasDeviceName = true,
                                            };
                                            addedDevices.Add(dm);
                                            category1Axis.Children.Add(dm);
                                        }

                                        #region 2 axes

                                        var category2Axes = new DeviceCategory
                                        {
                                            Name = Resources.SafeMotionWizard_TwoAxes,
                                            Children = new System.Collections.Generic.List<object>(),
                                        };
                                        categorySto.Children.Add(category2Axes);

                                        // The same idents again, now as two-axis devices with
                                        // channels ChA and ChB. The two variants share name,
                                        // hidden flag and safety function set, and differ only in
                                        // Channels and in the subcategory they sit under.
                                        foreach (int moduleIdent in eligibleIdentsSto)
                                        {
                                            bool isHiddenDevice = false;
                                            if (!knownModuleIdentHiddenDevices.TryGetValue(moduleIdent, out isHiddenDevice))
                                            {
                                                isHiddenDevice = false;
                                            }

                                            var dm = new DeviceModel
                                            {
                                                IsSelected = false,
                                                ModuleIdent = moduleIdent,
                                                IsHiddenDevice = isHiddenDevice,
                                                TargetSystemSubType = targetSubType,
                                                Tc2ConnectionType = tc2ConnectionType,
                                                SystemManagerKey = sysManagerKey,
                                                TcTreeItemXml = null,
                                                Name = knownModuleIdentsSto[moduleIdent],
                                                AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                                Channels = this.Create(2, moduleIdent),
                                                SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                UseSafeMotionProjectNameForMasterProjectAliasDeviceName = true,
                                            };
                                            addedDevices.Add(dm);
                                            category2Axes.Children.Add(dm);
                                        }

                                        #endregion 2 axes
                                    }
                                }

                                // Safe motion idents follow the STO pattern: one single-axis and
                                // one two-axis device per eligible ident. With all four STO and
                                // all four safe motion idents supported, each system manager gets
                                // 16 untargeted devices in this family.
                                System.Collections.Generic.IList<int> eligibleIdentsSm = moduleIdents.Intersect(knownModuleIdentsSm.Keys).ToList();
                                if (eligibleIdentsSm.Any())
                                {
                                    var categorySafeMotion = new DeviceCategory
                                    {
                                        Name = Resources.SafeMotionWizard_CategorySafeMotion,
                                        Children = new System.Collections.Generic.List<object>(),
                                    };
                                    categoryNotAvailable.Children.Add(categorySafeMotion);

                                    {
                                        var category1Axis = new DeviceCategory
                                        {
                                            Name = Resources.SafeMotionWizard_SingleAxis,
                                            Children = new System.Collections.Generic.List<object>(),
                                        };
                                        categorySafeMotion.Children.Add(category1Axis);

                                        foreach (int moduleIdent in eligibleIdentsSm)
                                        {
                                            bool isHiddenDevice = false;
                                            if (!knownModuleIdentHiddenDevices.TryGetValue(moduleIdent, out isHiddenDevice))
                                            {
                                                isHiddenDevice = false;
                                            }

                                            var dm = new DeviceModel
                                            {
                                                IsSelected = false,
                                                ModuleIdent = moduleIdent,
                                                IsHiddenDevice = isHiddenDevice,
                                                TargetSystemSubType = targetSubType,
                                                Tc2ConnectionType = tc2ConnectionType,
                                                SystemManagerKey = sysManagerKey,
                                                TcTreeItemXml = null,
                                                Name = knownModuleIdentsSm[moduleIdent],
                                                AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                                Channels = this.Create(1, moduleIdent),
                                                SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                UseSafeMotionProjectNameForMasterProjectAliasDeviceName = true,
                                            };
                                            addedDevices.Add(dm);
                                            category1Axis.Children.Add(dm);
                                        }

                                        #region 2 axes

                                        var category2Axes = new DeviceCategory
                                        {
                                            Name = Resources.SafeMotionWizard_TwoAxes,
                                            Children = new System.Collections.Generic.List<object>(),
                                        };
                                        categorySafeMotion.Children.Add(category2Axes);

                                        foreach (int moduleIdent in eligibleIdentsSm)
                                        {
                                            bool isHiddenDevice = false;
                                            if (!knownModuleIdentHiddenDevices.TryGetValue(moduleIdent, out isHiddenDevice))
                                            {
                                                isHiddenDevice = false;
                                            }

                                            var dm = new DeviceModel
                                            {
                                                IsSelected = false,
                                                ModuleIdent = moduleIdent,
                                                IsHiddenDevice = isHiddenDevice,
                                                TargetSystemSubType = targetSubType,
                                                Tc2ConnectionType = tc2ConnectionType,
                                                SystemManagerKey = sysManagerKey,
                                                TcTreeItemXml = null,
                                                Name = knownModuleIdentsSm[moduleIdent],
                                                AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                                Channels = this.Create(2, moduleIdent),
                                                SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                UseSafeMotionProjectNameForMasterProjectAliasDeviceName = true,
                                            };
                                            addedDevices.Add(dm);
                                            category2Axes.Children.Add(dm);
                                        }

                                        #endregion 2 axes
                                    }
                                }
                            }

                        }

                        // Registers the family only if something was created. createdCategories
                        // then holds a root for every system manager key, even one whose branches
                        // stayed empty.
                        if (0 < addedDevices.Count)
                        {
                            this.mCategoriesDict.Add(subTypeKey, createdCategories);
                            this.mDevicesDict.Add(subTypeKey, addedDevices);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the "AMP891x" family like InitDataAX891x, with these differences: items must have
        /// a subtype name starting with "AMP8", every device has one axis, targeted devices also
        /// take IsHiddenDevice from the table, and untargeted devices sit directly under the STO or
        /// safe motion branch without axis subcategories. None of them sets
        /// UseSafeMotionProjectNameForMasterProjectAliasDeviceName.
        /// </summary>
        private void InitDataAMP891x(Dictionary<string, List<TcTreeItemXml>> selectableTargets)
        {
            // AMP891x ->

            // DeviceModel entries, lists for displaying are created for each subtype, later
            if (this.mCategoriesDict.ContainsKey("AMP891x") || this.mDevicesDict.ContainsKey("AMP891x"))
            {
                // we assume that this has already been done: this method has been executed correctly before
            }
            else
            {
                string subTypeKey = "AMP891x";
                var am = this.GetTargetSystemType();
                TargetSystemTemplateSettings.TargetSystemSubType targetSubType = null;
                if (null != am)
                {
                    targetSubType = am.TargetSystemSubTypes.FirstOrDefault(x => x.Type == subTypeKey);
                }

                if ((null != targetSubType) && targetSubType.HasIntegratedModules)
                {
                    // Same ident collection and support filter as in InitDataAX891x:
                    // integrated-module idents, kept only when the prototype directory supports
                    // them as ESI alias device types with last argument 2.
                    var moduleIdents = new HashSet<int>(targetSubType.IntegratedModules.Modules.SelectMany(x => x.ModuleIdents));
                    moduleIdents = new HashSet<int>(moduleIdents.Where(x => mPackage.AliasDevicePrototypeDirectory.IsSupported(new AliasDeviceType(AliasDeviceTypeEnum.Esi, x, (UInt32)2u))));

                    if (0 < moduleIdents.Count)
                    {
                        var addedDevices = new System.Collections.Generic.List<DeviceModel>();
                        var createdCategories = new System.Collections.Generic.List<DeviceCategory>();

                        // Connection type lookup as in InitDataAX891x: no matching entry, or an
                        // entry with key 0, gives null.
                        int? tc2ConnectionType =
                            (new System.Func<int?>(() =>
                            {
                                var data = this.mPackage.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes.FirstOrDefault(kvp => kvp.Value == targetSubType.Type);
                                return (0 == data.Key) ? (int?)null : (int?)data.Key;
                            }))();

                        // for too many alias device prototype will be created throwing exceptions: never ever use moduleIdent as unique key in dictionaries, never ever use only moduleIdent for cast generation purposes (e.g. toString()), only use moduleIdent in STO_SS1 where it doesn't matter
                        #region super sick

                        var knownModuleIdentsSto = new Dictionary<int, string>()
                        {
                            { 6815858, Resources.SafeMotionWizard_AmpSto0x680072 },
                            { 6881394, Resources.SafeMotionWizard_AmpSto0x690072 },
                        };

                        var knownModuleIdentsSm = new Dictionary<int, string>()
                        {
                            { 6815859, Resources.SafeMotionWizard_AmpSafeMotion0x680073 },
                            { 6881395, Resources.SafeMotionWizard_AmpSafeMotion0x690073 },
                        };

                        // Both safe motion idents of this family offer the full list including
                        // "SLP", while the two STO idents offer only "STO_SS1".
                        var knownModuleIdentsSupportedSafetyFunctions = new Dictionary<int, HashSet<string>>()
                        {
                            { 6815858, new HashSet<string> { "STO_SS1" } },
                            { 6881394, new HashSet<string> { "STO_SS1" } },
                            { 6815859, new HashSet<string> { "STO_SS1", "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS", "SLP" } },
                            { 6881395, new HashSet<string> { "STO_SS1", "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS", "SLP" } },
                        };

                        // must be a subset of knownModuleIdentsSto and knownModuleIdentsSafeMotion
                        var knownModuleIdentHiddenDevices = new Dictionary<int, bool>()
                        {
                            { 6815858, true },
                            { 6881394, false },
                            { 6815859, true },
                            { 6881395, false },
                        };

                        #endregion super sick

                        // One expanded root category per system manager. The available branch
                        // comes first and the untargeted branch follows after the scan.
                        foreach (string sysManagerKey in this.SysManagers.Keys)
                        {
                            var category = new DeviceCategory
                            {
                                IsExpanded = true,
                                Name = sysManagerKey,
                                Children = new System.Collections.Generic.List<object>()
                            };
                            createdCategories.Add(category);

                            var categoryAvailable = new DeviceCategory
                            {
                                IsExpanded = true,
                                Name = Resources.SafeMotionWizard_CategoryAvailable,
                                Children = new System.Collections.Generic.List<object>(),
                            };
                            category.Children.Add(categoryAvailable);

                            var selectablePlcs = selectableTargets[sysManagerKey];
                            for (int i = 0; i < selectablePlcs.Count; i++) // selectablePlcs.Count might change during iteration
                            {
                                TcTreeItemXml treeItemContainer = selectablePlcs[i];
                                // An item qualifies when its subtype name starts with "AMP8", it
                                // has produced XML, and one of its module slots carries an ident
                                // that parses, is supported and is known. The first such slot
                                // decides.
                                if (treeItemContainer.TcTreeItem.ItemSubTypeName.StartsWith("AMP8")
                                    && (null != treeItemContainer.ProducedXml))
                                {
                                    foreach (XmlTextNode moduleIdentNode in treeItemContainer.ProducedXml.SelectNodes("/TreeItem/EtherCAT/Slave/Slot/Module/ModuleIdent/text()").OfType<XmlTextNode>())
                                    {
                                        int moduleIdent;
                                        if (StringParsing.TryParseHexDecValue(moduleIdentNode.Value, out moduleIdent)
                                            && moduleIdents.Contains(moduleIdent))
                                        {
                                            // for distict modules with identical ModuleIdent e.g. AX8000-0001 vs. AX8000-0004 a different handling might be in place in the future, currently these values are skipped as for ALL others are skipped like AX5000 or AX8350 etc.
                                            if (knownModuleIdentsSto.ContainsKey(moduleIdent)
                                                || knownModuleIdentsSm.ContainsKey(moduleIdent))
                                            {
                                                // Unlike the AX891x builder, targeted devices here
                                                // also take IsHiddenDevice from the table, with
                                                // false for an ident missing from it.
                                                bool isHiddenDevice = false;
                                                if (!knownModuleIdentHiddenDevices.TryGetValue(moduleIdent, out isHiddenDevice))
                                                {
                                                    isHiddenDevice = false;
                                                }

                                                // The axis count is fixed at 1 for this family, so
                                                // Create yields only channel ChA.
                                                int nAxes = 1;

                                                // can the number of channels really be determined in some elegant way, without knowing the info from the sps file?

                                                {
                                                    var dm = new DeviceModel
                                                    {
                                                        IsSelected = false,
                                                        ModuleIdent = moduleIdent,
                                                        IsHiddenDevice = isHiddenDevice,
                                                        TargetSystemSubType = targetSubType,
                                                        Tc2ConnectionType = tc2ConnectionType,
                                                        SystemManagerKey = sysManagerKey,
                                                        TcTreeItemXml = treeItemContainer,
                                                        Name = treeItemContainer.TcTreeItem.Name,
                                                        AdditionalInfo = treeItemContainer.TcTreeItem.PathName,
                                                        Channels = this.Create(nAxes, moduleIdent),
                                                        SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                        FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                    };

                                                    addedDevices.Add(dm);
                                                    categoryAvailable.Children.Add(dm);
                                                }

                                                // remove device from list of selected devices

                                                selectablePlcs.RemoveAt(i);
                                                // Same removal and index step as in the other
                                                // builders. The break ends the slot scan after the
                                                // first device.
                                                --i;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // create devices which are not present in the target

                            var categoryNotAvailable = new DeviceCategory
                            {
                                Name = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                Children = new System.Collections.Generic.List<object>(),
                            };
                            category.Children.Add(categoryNotAvailable);

                            {
                                // One single-axis device per eligible STO ident, added straight
                                // under the STO branch with no axis subcategory.
                                System.Collections.Generic.IList<int> eligibleIdentsSto = moduleIdents.Intersect(knownModuleIdentsSto.Keys).ToList();
                                if (eligibleIdentsSto.Any())
                                {
                                    var categorySto = new DeviceCategory
                                    {
                                        Name = Resources.SafeMotionWizard_CategorySTO,
                                        Children = new System.Collections.Generic.List<object>(),
                                    };
                                    categoryNotAvailable.Children.Add(categorySto);

                                    foreach (int moduleIdent in eligibleIdentsSto)
                                    {
                                        bool isHiddenDevice = false;
                                        if (!knownModuleIdentHiddenDevices.TryGetValue(moduleIdent, out isHiddenDevice))
                                        {
                                            isHiddenDevice = false;
                                        }

                                        var dm = new DeviceModel
                                        {
                                            IsSelected = false,
                                            ModuleIdent = moduleIdent,
                                            IsHiddenDevice = isHiddenDevice,
                                            TargetSystemSubType = targetSubType,
                                            Tc2ConnectionType = tc2ConnectionType,
                                            SystemManagerKey = sysManagerKey,
                                            TcTreeItemXml = null,
                                            Name = knownModuleIdentsSto[moduleIdent],
                                            AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                            Channels = this.Create(1, moduleIdent),
                                            SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                            FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                        };
                                        addedDevices.Add(dm);
                                        categorySto.Children.Add(dm);
                                    }
                                }

                                // One single-axis device per eligible safe motion ident under the
                                // safe motion branch. With both STO and both safe motion idents
                                // supported, that makes four untargeted devices per system
                                // manager.
                                System.Collections.Generic.IList<int> eligibleIdentsSm = moduleIdents.Intersect(knownModuleIdentsSm.Keys).ToList();
                                if (eligibleIdentsSm.Any())
                                {
                                    var categorySafeMotion = new DeviceCategory
                                    {
                                        Name = Resources.SafeMotionWizard_CategorySafeMotion,
                                        Children = new System.Collections.Generic.List<object>(),
                                    };
                                    categoryNotAvailable.Children.Add(categorySafeMotion);

                                    foreach (int moduleIdent in eligibleIdentsSm)
                                    {
                                        bool isHiddenDevice = false;
                                        if (!knownModuleIdentHiddenDevices.TryGetValue(moduleIdent, out isHiddenDevice))
                                        {
                                            isHiddenDevice = false;
                                        }

                                        var dm = new DeviceModel
                                        {
                                            IsSelected = false,
                                            ModuleIdent = moduleIdent,
                                            IsHiddenDevice = isHiddenDevice,
                                            TargetSystemSubType = targetSubType,
                                            Tc2ConnectionType = tc2ConnectionType,
                                            SystemManagerKey = sysManagerKey,
                                            TcTreeItemXml = null,
                                            Name = knownModuleIdentsSm[moduleIdent],
                                            AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                            Channels = this.Create(1, moduleIdent),
                                            SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                            FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                        };
                                        addedDevices.Add(dm);
                                        categorySafeMotion.Children.Add(dm);
                                    }
                                }
                            }

                        }

                        // Both dictionaries receive the key together, and only when at least one
                        // device was created.
                        if (0 < addedDevices.Count)
                        {
                            this.mCategoriesDict.Add(subTypeKey, createdCategories);
                            this.mDevicesDict.Add(subTypeKey, addedDevices);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the "AMI891x" family. Unlike the other builders, it first walks each system
        /// manager's device tree and appends to the shared target list every EtherCAT slave whose
        /// vendor id and product code appear in the subtype's device list, so devices outside the
        /// logic query can be claimed too. The only known ident is 8911, with one axis and only
        /// "STO_SS1"; untargeted devices go directly under an STO branch.
        /// </summary>
        private void InitDataAMI891x(Dictionary<string, List<TcTreeItemXml>> selectableTargets)
        {
            // AMI891x ->

            // DeviceModel entries, lists for displaying are created for each subtype, later
            if (this.mCategoriesDict.ContainsKey("AMI891x") || this.mDevicesDict.ContainsKey("AMI891x"))
            {
                // we assume that this has already been done: this method has been executed correctly before
            }
            else
            {
                string subTypeKey = "AMI891x";
                var am = this.GetTargetSystemType();
                TargetSystemTemplateSettings.TargetSystemSubType targetSubType = null;
                if (null != am)
                {
                    targetSubType = am.TargetSystemSubTypes.FirstOrDefault(x => x.Type == subTypeKey);
                }

                if ((null != targetSubType) && (targetSubType.HasIntegratedModules))
                {
                    var addedDevices = new System.Collections.Generic.List<DeviceModel>();
                    var createdCategories = new System.Collections.Generic.List<DeviceCategory>();

                    // Same ident collection and support filter as the other builders. Here the
                    // device and category lists are created before that filter runs.
                    var moduleIdents = new HashSet<int>(targetSubType.IntegratedModules.Modules.SelectMany(x => x.ModuleIdents));
                    moduleIdents = new HashSet<int>(moduleIdents.Where(x => mPackage.AliasDevicePrototypeDirectory.IsSupported(new AliasDeviceType(AliasDeviceTypeEnum.Esi, x, (UInt32)2u))));

                    if (0 < moduleIdents.Count)
                    {
                        int? tc2ConnectionType =
                            (new System.Func<int?>(() =>
                            {
                                var data = this.mPackage.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes.FirstOrDefault(kvp => kvp.Value == targetSubType.Type);
                                return (0 == data.Key) ? (int?)null : (int?)data.Key;
                            }))();

                        {
                            // The whole tree walk is guarded. If it throws, the slaves appended so
                            // far stay in the lists and the builder continues with the matching
                            // below.
                            try
                            {
                                if ((null != targetSubType.Devices) && (null != targetSubType.Devices.DeviceList))
                                {
                                    // Pairs of vendor id and product code from the subtype's
                                    // device list, both cast to UInt32 so they compare equal to
                                    // the values read from the slave. An empty list skips the
                                    // walk.
                                    var knownVendorIdAndProductCodes = new HashSet<Tuple<UInt32, UInt32>>(targetSubType.Devices.DeviceList.Select(d => Tuple.Create((UInt32)d.VendorId, (UInt32)d.ProductCode)));
                                    if (knownVendorIdAndProductCodes.Any())
                                    {
                                        foreach (string sysManagerKey in this.SysManagers.Keys)
                                        {
                                            List<TcTreeItemXml> selectablePlcs = null;
                                            // A missing or null list for the key is replaced by a
                                            // new list stored back into selectableTargets, so the
                                            // matching below and the later steps can index it.
                                            if (!selectableTargets.TryGetValue(sysManagerKey, out selectablePlcs) || (null == selectablePlcs))
                                            {
                                                selectablePlcs = new List<TcTreeItemXml>();
                                                selectableTargets[sysManagerKey] = selectablePlcs;
                                            }

                                            // Tree items already in the list are collected so the
                                            // walk does not append them a second time.
                                            var tciiItems = new HashSet<ITcSmTreeItem>();

                                            foreach (TcTreeItemXml ttix in selectablePlcs)
                                            {
                                                if ((null != ttix) && (null != ttix.TcTreeItem))
                                                {
                                                    tciiItems.Add(ttix.TcTreeItem);
                                                }

                                            }

                                            {
                                                // The walk starts at the tree item looked up as
                                                // "TIID". If that lookup yields null, nothing is
                                                // appended for this system manager.
                                                var node = this.SysManagers[sysManagerKey].LookupTreeItem("TIID");

                                                if (node != null)
                                                {
                                                    var visited = new HashSet<ITcSmTreeItem>();

                                                    // Iterative depth-first walk with an explicit stack.
                                                    // The visited set keeps each item from being
                                                    // processed twice.
                                                    var stack = new Stack<ITcSmTreeItem>();
                                                    stack.Push(node); // top node of device tree

                                                    while (0 < stack.Count)
                                                    {
                                                        var treeItem = stack.Pop();

                                                        if ((null != treeItem) && !visited.Contains(treeItem))
                                                        {
                                                            visited.Add(treeItem);

                                                            // Items already in the list are not appended again,
                                                            // but their children are still walked.
                                                            if (!tciiItems.Contains(treeItem))
                                                            {
                                                                var ecatEntry = treeItem as ITcEtherCATSlave;
                                                                // Only items that are EtherCAT slaves with a
                                                                // matching pair of vendor id and product code are
                                                                // appended, wrapped like the logic items collected
                                                                // in InitData.
                                                                if ((null != ecatEntry) && knownVendorIdAndProductCodes.Contains(Tuple.Create((UInt32)ecatEntry.vendorId, (UInt32)ecatEntry.ProductCode)))
                                                                {
                                                                    selectablePlcs.Add(new TcTreeItemXml { TcTreeItem = treeItem });
                                                                }
                                                            }

                                                            // Children are read through the indexer from
                                                            // ChildCount down to 1 and pushed in that order, so
                                                            // child 1 ends up on top and is processed first.
                                                            // Example: with three children the pushes are 3, 2,
                                                            // 1 and the pops 1, 2, 3.
                                                            for (Int32 i = treeItem.ChildCount; 0 < i; --i)
                                                            {
                                                                if (!visited.Contains(treeItem[i]))
                                                                {
                                                                    stack.Push(treeItem[i]);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }


                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }

                            // for too many alias device prototype will be created throwing exceptions: never ever use moduleIdent as unique key in dictionaries, never ever use only moduleIdent for cast generation purposes (e.g. toString()), only use moduleIdent in STO_SS1 where it doesn't matter
                            #region super sick

                            var knownModuleIdentsSto = new Dictionary<int, string>()
                            {
                                { 8911, "AMI8xxx-x1xx-xxxx" }
                            };

                            // Ident 8911 is the only entry, so only that ident can produce AMI891x
                            // devices, and it offers only "STO_SS1". Its untargeted display name
                            // is the literal text above rather than a resource string.
                            var knownModuleIdentsSupportedSafetyFunctions = new Dictionary<int, HashSet<string>>()
                            {
                                { 8911, new HashSet<string> { "STO_SS1" } },
                            };

                            #endregion super sick

                            foreach (string sysManagerKey in this.SysManagers.Keys)
                            {
                                var category = new DeviceCategory
                                {
                                    IsExpanded = true,
                                    Name = sysManagerKey,
                                    Children = new System.Collections.Generic.List<object>()
                                };
                                createdCategories.Add(category);

                                var categoryAvailable = new DeviceCategory
                                {
                                    IsExpanded = true,
                                    Name = Resources.SafeMotionWizard_CategoryAvailable,
                                    Children = new System.Collections.Generic.List<object>(),
                                };
                                category.Children.Add(categoryAvailable);

                                // This list already contains the slaves appended by the walk, and
                                // they are matched by the same prefix and slot rules as the logic
                                // items.
                                var selectablePlcs = selectableTargets[sysManagerKey];
                                for (int i = 0; i < selectablePlcs.Count; i++) // selectablePlcs.Count might change during iteration
                                {
                                    TcTreeItemXml treeItemContainer = selectablePlcs[i];

                                    if (treeItemContainer.TcTreeItem.ItemSubTypeName.StartsWith("AMI8")
                                        && (null != treeItemContainer.ProducedXml))
                                    {
                                        foreach (XmlTextNode moduleIdentNode in treeItemContainer.ProducedXml.SelectNodes("/TreeItem/EtherCAT/Slave/Slot/Module/ModuleIdent/text()").OfType<XmlTextNode>())
                                        {
                                            int moduleIdent;
                                            // The ident must parse, be in the filtered set and be
                                            // known. The first slot that passes creates a one-axis
                                            // device and removes the item.
                                            if (StringParsing.TryParseHexDecValue(moduleIdentNode.Value, out moduleIdent)
                                                && moduleIdents.Contains(moduleIdent)
                                                && knownModuleIdentsSto.ContainsKey(moduleIdent))
                                            {
                                                int nAxes = 1;

                                                // can the number of channels really be determined in some elegant way, without knowing the info from the sps file?

                                                {
                                                    var dm = new DeviceModel
                                                    {
                                                        IsSelected = false,
                                                        ModuleIdent = moduleIdent,
                                                        TargetSystemSubType = targetSubType,
                                                        Tc2ConnectionType = tc2ConnectionType,
                                                        SystemManagerKey = sysManagerKey,
                                                        TcTreeItemXml = treeItemContainer,
                                                        Name = treeItemContainer.TcTreeItem.Name,
                                                        AdditionalInfo = treeItemContainer.TcTreeItem.PathName,
                                                        Channels = this.Create(nAxes, moduleIdent),
                                                        SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                        FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                    };

                                                    addedDevices.Add(dm);
                                                    categoryAvailable.Children.Add(dm);
                                                }

                                                // remove device from list of selected devices

                                                selectablePlcs.RemoveAt(i);
                                                --i;
                                                break;
                                            }

                                        }
                                    }
                                }

                                // create devices which are not present in the target

                                var categoryNotAvailable = new DeviceCategory
                                {
                                    Name = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                    Children = new System.Collections.Generic.List<object>(),
                                };
                                category.Children.Add(categoryNotAvailable);

                                {
                                    // Ident 8911 gives one untargeted single-axis device per
                                    // system manager when it passed the support filter.
                                    System.Collections.Generic.IList<int> eligibleIdentsSto = moduleIdents.Intersect(knownModuleIdentsSto.Keys).ToList();
                                    if (eligibleIdentsSto.Any())
                                    {
                                        var categorySto = new DeviceCategory
                                        {
                                            Name = Resources.SafeMotionWizard_CategorySTO,
                                            Children = new System.Collections.Generic.List<object>(),
                                        };
                                        categoryNotAvailable.Children.Add(categorySto);

                                        foreach (int moduleIdent in eligibleIdentsSto)
                                        {
                                            var dm = new DeviceModel
                                            {
                                                IsSelected = false,
                                                ModuleIdent = moduleIdent,
                                                TargetSystemSubType = targetSubType,
                                                Tc2ConnectionType = tc2ConnectionType,
                                                SystemManagerKey = sysManagerKey,
                                                TcTreeItemXml = null,
                                                Name = knownModuleIdentsSto[moduleIdent],
                                                AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                                Channels = this.Create(1, moduleIdent),
                                                SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                            };
                                            addedDevices.Add(dm);
                                            categorySto.Children.Add(dm);
                                        }
                                    }
                                }
                            }
                        }

                        // Both dictionaries receive the key together, and only when a device was
                        // created.
                        if (0 < addedDevices.Count)
                        {
                            this.mCategoriesDict.Add(subTypeKey, createdCategories);
                            this.mDevicesDict.Add(subTypeKey, addedDevices);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the "ELM891x" family from items whose subtype name starts with "ELM72". Unlike
        /// the AX891x builder, the axis count comes from the ident itself, and the untargeted
        /// branch places each ident only in the axis subcategory that matches it instead of listing
        /// every ident twice. All devices here have IsHiddenDevice false.
        /// </summary>
        private void InitDataELM891x(Dictionary<string, List<TcTreeItemXml>> selectableTargets)
        {
            // ELM891x ->

            // device models
            if (this.mCategoriesDict.ContainsKey("ELM891x") || this.mDevicesDict.ContainsKey("ELM891x"))
            {
                // we assume that this has already been done: this method has been executed correctly before
            }
            else
            {
                string subTypeKey = "ELM891x";

                // Resolves the target system type with the same query as GetTargetSystemType.
                TargetSystemType am = null;
                if ((null != mPackage) && (null != mPackage.TargetSystemTemplateSettings) && (null != mPackage.TargetSystemTemplateSettings.TargetSystemSettings))
                {
                    am = mPackage.TargetSystemTemplateSettings.TargetSystemSettings.SupportedTargetSystemTypes.FirstOrDefault(i => i.Type == TargetSystemTypeEnum.HSafetyPLC);
                }

                TargetSystemTemplateSettings.TargetSystemSubType targetSubType = null;
                if (null != am)
                {
                    targetSubType = am.TargetSystemSubTypes.FirstOrDefault(x => x.Type == subTypeKey);
                }

                if ((null != targetSubType) && (targetSubType.HasIntegratedModules))
                {
                    // Same ident collection and support filter as the other builders.
                    var moduleIdents = new HashSet<int>(targetSubType.IntegratedModules.Modules.SelectMany(x => x.ModuleIdents));
                    moduleIdents = new HashSet<int>(moduleIdents.Where(x => mPackage.AliasDevicePrototypeDirectory.IsSupported(new AliasDeviceType(AliasDeviceTypeEnum.Esi, x, (UInt32)2u))));

                    if (0 < moduleIdents.Count)
                    {
                        var addedDevices = new System.Collections.Generic.List<DeviceModel>();
                        var createdCategories = new System.Collections.Generic.List<DeviceCategory>();

                        // Connection type lookup as in the other builders: no match, or key 0,
                        // gives null.
                        int? tc2ConnectionType =
                            (new System.Func<int?>(() =>
                            {
                                var data = this.mPackage.TargetSystemTemplateSettings.Tc2AndLogicConnectionTypes.FirstOrDefault(kvp => kvp.Value == targetSubType.Type);
                                return (0 == data.Key) ? (int?) null : (int?) data.Key;
                            }))();

                        // for too many alias device prototype will be created throwing exceptions: never ever use moduleIdent as unique key in dictionaries, never ever use only moduleIdent for cast generation purposes (e.g. toString()), only use moduleIdent in STO_SS1 where it doesn't matter
                        #region super sick

                        var knownModuleIdentsSto = new Dictionary<int, string>()
                        {
                            { 1057497, Resources.SafeMotionWizard_ElmSto0x1022d9 },
                            { 1057498, Resources.SafeMotionWizard_ElmSto0x1022da },
                        };

                        var knownModuleIdentsSm = new Dictionary<int, string>()
                        {
                            { 1581785, Resources.SafeMotionWizard_ElmSafeMotion0x1822d9 },
                            { 1581786, Resources.SafeMotionWizard_ElmSafeMotion0x1822da },
                        };

                        // Both safe motion idents offer the full list including "SLP", while the
                        // two STO idents offer only "STO_SS1".
                        var knownModuleIdentsSupportedSafetyFunctions = new Dictionary<int, HashSet<string>>()
                        {
                            { 1057497, new HashSet<string> { "STO_SS1" } },
                            { 1057498, new HashSet<string> { "STO_SS1" } },
                            { 1581785, new HashSet<string> { "STO_SS1", "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS", "SLP" } },
                            { 1581786, new HashSet<string> { "STO_SS1", "STO_SS1", "SS2_SOS", "SSM", "SSR", "SDIp", "SDIn", "SLS", "SLP" } },
                        };

                        #endregion super sick

                        foreach (string sysManagerKey in this.SysManagers.Keys)
                        {
                            var category = new DeviceCategory
                            {
                                IsExpanded = true,
                                Name = sysManagerKey,
                                Children = new System.Collections.Generic.List<object>(),
                            };
                            createdCategories.Add(category);

                            var categoryAvailable = new DeviceCategory
                            {
                                IsExpanded = true,
                                Name = Resources.SafeMotionWizard_CategoryAvailable,
                                Children = new System.Collections.Generic.List<object>(),
                            };
                            category.Children.Add(categoryAvailable);

                            // The shared list, already reduced by the earlier builders and
                            // possibly extended by the AMI891x walk.
                            var selectablePlcs = selectableTargets[sysManagerKey];
                            for (int i = 0; i < selectablePlcs.Count; i++) // selectablePlcs.Count might change during iteration
                            {
                                TcTreeItemXml treeItemContainer = selectablePlcs[i];
                                if (treeItemContainer.TcTreeItem.ItemSubTypeName.StartsWith("ELM72")
                                    && (null != treeItemContainer.ProducedXml))
                                {
                                    foreach (XmlTextNode moduleIdentNode in treeItemContainer.ProducedXml.SelectNodes("/TreeItem/EtherCAT/Slave/Slot/Module/ModuleIdent/text()").OfType<XmlTextNode>())
                                    {
                                        int moduleIdent;
                                        if (StringParsing.TryParseHexDecValue(moduleIdentNode.Value, out moduleIdent)
                                            && moduleIdents.Contains(moduleIdent))
                                        {

                                            // for distict modules with identical ModuleIdent e.g. AX8000-0001 vs. AX8000-0004 a different handling might be in place in the future, currently these values are skipped as for ALL others are skipped like AX5000 or AX8350 etc.
                                            if (knownModuleIdentsSto.ContainsKey(moduleIdent)
                                                || knownModuleIdentsSm.ContainsKey(moduleIdent))
                                            {
                                                int nAxes = 1;
                                                // Axis count by ident: 1057497 and 1581785 give one
                                                // axis, 1057498 and 1581786 give two. Any other
                                                // known ident would skip to the next slot. Example:
                                                // a slot carrying 1581786 yields a device with
                                                // channels ChA and ChB.
                                                if ((moduleIdent == 1057497) || (moduleIdent == 1581785))
                                                {
                                                    nAxes = 1;
                                                }
                                                else if ((moduleIdent == 1057498) || (moduleIdent == 1581786))
                                                {
                                                    nAxes = 2;
                                                }
                                                else
                                                {
                                                    continue;
                                                }

                                                // can the number of channels really be determined in some elegant way, without knowing the info from the sps file?

                                                {
                                                    // Targeted device with channels for the derived axis
                                                    // count and its name and path from the tree item.
                                                    var dm = new DeviceModel
                                                    {
                                                        IsSelected = false,
                                                        ModuleIdent = moduleIdent,
                                                        IsHiddenDevice = false,
                                                        TargetSystemSubType = targetSubType,
                                                        Tc2ConnectionType = tc2ConnectionType,
                                                        SystemManagerKey = sysManagerKey,
                                                        TcTreeItemXml = treeItemContainer,
                                                        Name = treeItemContainer.TcTreeItem.Name,
                                                        AdditionalInfo = treeItemContainer.TcTreeItem.PathName,
                                                        Channels = this.Create(nAxes, moduleIdent),
                                                        SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                        FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                    };

                                                    addedDevices.Add(dm);
                                                    categoryAvailable.Children.Add(dm);
                                                }

                                                // remove device from list of selected devices

                                                selectablePlcs.RemoveAt(i);
                                                // Same removal and index step as in the other
                                                // builders. The break ends the slot scan after the
                                                // first device.
                                                --i;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // create devices which are not present in the target

                            var categoryNotAvailable = new DeviceCategory
                            {
                                Name = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                Children = new System.Collections.Generic.List<object>(),
                            };
                            category.Children.Add(categoryNotAvailable);

                            {
                                System.Collections.Generic.IList<int> eligibleIdentsSto = moduleIdents.Intersect(knownModuleIdentsSto.Keys).ToList();
                                if (eligibleIdentsSto.Any())
                                {
                                    var categorySto = new DeviceCategory
                                    {
                                        Name = Resources.SafeMotionWizard_CategorySTO,
                                        Children = new System.Collections.Generic.List<object>(),
                                    };
                                    categoryNotAvailable.Children.Add(categorySto);

                                    {
                                        var category1Axis = new DeviceCategory
                                        {
                                            Name = Resources.SafeMotionWizard_SingleAxis,
                                            Children = new System.Collections.Generic.List<object>(),
                                        };
                                        categorySto.Children.Add(category1Axis);

                                        // edit specific stuff
                                        foreach (int moduleIdent in eligibleIdentsSto)
                                        {
                                            // Only 1057497 lands under single axis; the loop over
                                            // all eligible STO idents passes over the rest.
                                            if (moduleIdent == 1057497)
                                            {
                                                var dm = new DeviceModel
                                                {
                                                    IsSelected = false,
                                                    ModuleIdent = moduleIdent,
                                                    IsHiddenDevice = false,
                                                    TargetSystemSubType = targetSubType,
                                                    Tc2ConnectionType = tc2ConnectionType,
                                                    SystemManagerKey = sysManagerKey,
                                                    TcTreeItemXml = null,
                                                    Name = knownModuleIdentsSto[moduleIdent],
                                                    AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                                    Channels = this.Create(1, moduleIdent),
                                                    SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                    FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                };
                                                addedDevices.Add(dm);
                                                category1Axis.Children.Add(dm);
                                            }
                                        }

                                        #region 2 axes

                                        var category2Axes = new DeviceCategory
                                        {
                                            Name = Resources.SafeMotionWizard_TwoAxes,
                                            Children = new System.Collections.Generic.List<object>(),
                                        };
                                        categorySto.Children.Add(category2Axes);

                                        // edit specific stuff
                                        foreach (int moduleIdent in eligibleIdentsSto)
                                        {
                                            // Only 1057498 lands under two axes, so each STO ident
                                            // appears once in this family's untargeted branch.
                                            if (moduleIdent == 1057498)
                                            {
                                                var dm = new DeviceModel
                                                {
                                                    IsSelected = false,
                                                    ModuleIdent = moduleIdent,
                                                    IsHiddenDevice = false,
                                                    TargetSystemSubType = targetSubType,
                                                    Tc2ConnectionType = tc2ConnectionType,
                                                    SystemManagerKey = sysManagerKey,
                                                    TcTreeItemXml = null,
                                                    Name = knownModuleIdentsSto[moduleIdent],
                                                    AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                                    Channels = this.Create(2, moduleIdent),
                                                    SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                    FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                };
                                                addedDevices.Add(dm);
                                                category2Axes.Children.Add(dm);
                                            }
                                        }

                                        #endregion 2 axes
                                    }
                                }

                                System.Collections.Generic.IList<int> eligibleIdentsSm = moduleIdents.Intersect(knownModuleIdentsSm.Keys).ToList();
                                if (eligibleIdentsSm.Any())
                                {
                                    var categorySafeMotion = new DeviceCategory
                                    {
                                        Name = Resources.SafeMotionWizard_CategorySafeMotion,
                                        Children = new System.Collections.Generic.List<object>(),
                                    };
                                    categoryNotAvailable.Children.Add(categorySafeMotion);

                                    {
                                        var category1Axis = new DeviceCategory
                                        {
                                            Name = Resources.SafeMotionWizard_SingleAxis,
                                            Children = new System.Collections.Generic.List<object>(),
                                        };
                                        categorySafeMotion.Children.Add(category1Axis);

                                        // edit specific stuff
                                        foreach (int moduleIdent in eligibleIdentsSm)
                                        {
                                            // Only 1581785 lands under single axis in the safe
                                            // motion branch.
                                            if (moduleIdent == 1581785)
                                            {
                                                var dm = new DeviceModel
                                                {
                                                    IsSelected = false,
                                                    ModuleIdent = moduleIdent,
                                                    IsHiddenDevice = false,
                                                    TargetSystemSubType = targetSubType,
                                                    Tc2ConnectionType = tc2ConnectionType,
                                                    SystemManagerKey = sysManagerKey,
                                                    TcTreeItemXml = null,
                                                    Name = knownModuleIdentsSm[moduleIdent],
                                                    AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                                    Channels = this.Create(1, moduleIdent),
                                                    SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                    FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                };
                                                addedDevices.Add(dm);
                                                category1Axis.Children.Add(dm);
                                            }
                                        }

                                        #region 2 axes

                                        var category2Axes = new DeviceCategory
                                        {
                                            Name = Resources.SafeMotionWizard_TwoAxes,
                                            Children = new System.Collections.Generic.List<object>(),
                                        };
                                        categorySafeMotion.Children.Add(category2Axes);

                                        // edit specific stuff
                                        foreach (int moduleIdent in eligibleIdentsSm)
                                        {
                                            // Only 1581786 lands under two axes. With all four
                                            // idents supported, each system manager gets four
                                            // untargeted devices here.
                                            if (moduleIdent == 1581786)
                                            {
                                                var dm = new DeviceModel
                                                {
                                                    IsSelected = false,
                                                    ModuleIdent = moduleIdent,
                                                    IsHiddenDevice = false,
                                                    TargetSystemSubType = targetSubType,
                                                    Tc2ConnectionType = tc2ConnectionType,
                                                    SystemManagerKey = sysManagerKey,
                                                    TcTreeItemXml = null,
                                                    Name = knownModuleIdentsSm[moduleIdent],
                                                    AdditionalInfo = Resources.SafeMotionWizard_ForUntargetSafeMotionProject,
                                                    Channels = this.Create(2, moduleIdent),
                                                    SupportedSafetyFunctions = knownModuleIdentsSupportedSafetyFunctions[moduleIdent],
                                                    FeedbackChoiceGenerator = new FeedbackChoiceVmGenerator(),
                                                };
                                                addedDevices.Add(dm);
                                                category2Axes.Children.Add(dm);
                                            }
                                        }

                                        #endregion 2 axes
                                    }
                                }
                            }
                        }

                        // Both dictionaries receive the key together, and only when a device was
                        // created.
                        if (0 < addedDevices.Count)
                        {
                            this.mCategoriesDict.Add(subTypeKey, createdCategories);
                            this.mDevicesDict.Add(subTypeKey, addedDevices);
                        }
                    }

                }
            }
        }

        #region group helpers

        /// <summary>
        /// Returns the first supported target system type of kind HSafetyPLC from the package
        /// settings. It returns null when the package, its template settings or its target system
        /// settings are missing, or when no such type exists.
        /// </summary>
        private TargetSystemType GetTargetSystemType()
        {
            TargetSystemType res = null;
            if ((null != this.mPackage) && (null != this.mPackage.TargetSystemTemplateSettings) && (null != this.mPackage.TargetSystemTemplateSettings.TargetSystemSettings))
            {
                res = this.mPackage.TargetSystemTemplateSettings.TargetSystemSettings.SupportedTargetSystemTypes.FirstOrDefault(i => i.Type == TargetSystemTypeEnum.HSafetyPLC);
            }

            return res;
        }

        /// <summary>
        /// True when the project's name matches, ignoring case, a file or folder that was in its
        /// system manager's project directory when InitData ran. The project's SystemManagerKey
        /// must be one that InitData saw, otherwise the indexer throws KeyNotFoundException.
        /// </summary>
        internal bool FileSystemEntryAlreadyExists(ProjectModel project)
        {
            return this.mSysManagerKeyToExistingFileSystemEntries[project.SystemManagerKey].Contains(project.ProjectName);
        }

        #endregion group helpers

        #region wizard actions

        /// <summary>
        /// Every wizard action in this class returns true. Leaving the device page backwards needs
        /// no work.
        /// </summary>
        private bool OnDevicesDeselected()
        {
            return true;
        }

        /// <summary>
        /// Raises DevicesSelected through a local copy of the delegate, so a handler removed
        /// between the null check and the call cannot lead to a call on null.
        /// </summary>
        private bool OnDevicesSelected()
        {
            EventHandler handler = this.DevicesSelected;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            return true;
        }

        private bool OnEncodersDeselected()
        {
            return true;
        }

        /// <summary>
        /// For each selected device of the current family, passes every channel to
        /// SafeMotionSafetyFunctionUpdator.EnableDisableSafetyFunctions. Unselected devices and
        /// devices of other families are not touched.
        /// </summary>
        private bool OnEncodersSelected()
        {
            var affectedSelectedDevices = this.Devices.Where(d => d.IsSelected);
            foreach (var device in affectedSelectedDevices)
            {
                foreach (var channel in device.Channels)
                {
                    SafeMotionSafetyFunctionUpdator.EnableDisableSafetyFunctions(device, channel);
                }
            }

            return true;
        }

        private bool OnSafetyFunctionsDeselected()
        {
            return true;
        }

        /// <summary>
        /// Reconciles Projects with the current selection in four passes. It drops devices that no
        /// longer fit their project, puts each remaining selected device into the project matching
        /// its system manager and project key, removes projects left empty, and names unnamed ones.
        /// Example: two selected devices with key K on manager M share one project, while a third
        /// with key L on M gets its own.
        /// </summary>
        private bool OnSafetyFunctionsSelected()
        {
            // create project(s) of the selected devices

            System.Collections.Generic.HashSet<DeviceModel> deviceUsedInProject = new System.Collections.Generic.HashSet<DeviceModel>();
            foreach (ProjectModel pm in this.Projects)
            {
                // Iterating backwards lets Remove take items out without skipping the one after. A
                // device leaves its project if it is not in the current family's Devices, is no
                // longer selected, or now yields a different project key; otherwise it is marked
                // as placed.
                for (int i = pm.TargetDevices.Count - 1; 0 <= i; --i)
                {
                    DeviceModel device = pm.TargetDevices[i];
                    if (!this.Devices.Contains(device) || !device.IsSelected || !pm.ProjectDevicesKey.Equals(device.GetProjectKey()))
                    {
                        pm.TargetDevices.Remove(device);
                    }
                    else
                    {
                        deviceUsedInProject.Add(device);
                    }
                }
            }

            // Each selected device not yet placed joins the first project matching both its system
            // manager and its project key, or else a new SafeMotionProject built from it.
            foreach (var device in this.Devices)
            {
                if (device.IsSelected && !deviceUsedInProject.Contains(device))
                {
                    string projectKey = device.GetProjectKey();
                    var project = this.Projects.FirstOrDefault(p => (p.SystemManagerKey == device.SystemManagerKey) && (p.ProjectDevicesKey == projectKey));
                    if (null == project)
                    {
                        // A new project takes its subtype and system manager from the first device
                        // that needs it, and its folder from mSysManagerKeyToSysManagerFolder.
                        project = new ProjectModel
                        {
                            ProjectDevicesKey = projectKey,
                            TargetDevices = new System.Collections.Generic.List<DeviceModel>(),
                            TargetSystemSubType = device.TargetSystemSubType,
                            SystemManagerKey = device.SystemManagerKey,
                            SystemManagerProjectFolder = this.mSysManagerKeyToSysManagerFolder[device.SystemManagerKey],
                            NameError = new System.Collections.Generic.Dictionary<ErrorClass, string>(),
                            ProjectType = ProjectModelType.SafeMotionProject,
                        };
                        this.Projects.Add(project);
                    }

                    project.TargetDevices.Add(device);
                    deviceUsedInProject.Add(device);
                }
            }

            // Backwards again so that removals keep the remaining indexes valid. A project whose
            // devices were all deselected disappears, together with any name it had.
            for (int i = this.Projects.Count - 1; 0 <= i; --i)
            {
                ProjectModel pm = this.Projects[i];
                if (!pm.TargetDevices.Any())
                {
                    this.Projects.Remove(pm);
                }
            }

            foreach (ProjectModel pm in this.Projects)
            {
                if (string.IsNullOrWhiteSpace(pm.ProjectName))
                {
                    // initial proposal
                    string sysManagerKey = pm.SystemManagerKey;
                    // Projects are named one at a time, and each name is stored before the next
                    // proposal, so GetProjectNameProposal sees it. Two new projects on an empty
                    // folder therefore get the base name with 1 and with 2.
                    string projectNameProposal = this.GetProjectNameProposal(sysManagerKey);

                    // set proposal if project name is empty
                    pm.ProjectName = projectNameProposal;
                }
            }

            return true;
        }

        private bool OnProjectsDeselected()
        {
            return true;
        }

        /// <summary>
        /// Runs three passes. First it links each device to the project holding it and clears that
        /// link for the rest of the current family. Then it clears the master logic choice of every
        /// device in a project whose devices disagree on it. Finally it names master logic projects
        /// that are still unnamed.
        /// </summary>
        private bool OnProjectsSelected()
        {
            // update which project has been selected

            var notMatchingDevicesForProjects = new HashSet<DeviceModel>(this.Devices);
            foreach (var project in this.Projects)
            {
                foreach (var device in project.TargetDevices)
                {
                    device.SafemotionProject = project;

                    // Whatever is left in the set after all projects were visited belongs to no
                    // project and is unlinked in the next loop.
                    notMatchingDevicesForProjects.Remove(device);
                }
            }

            foreach (var device in notMatchingDevicesForProjects)
            {
                device.SafemotionProject = null;
            }

            // check if devices are used in different master devicevice projects, by design the master modules of the projects are always taken from the current project here ;)

            foreach (var project in this.Projects)
            {
                ProjectModel masterProject = null;
                if ((null != project) && (null != project.TargetDevices) && project.TargetDevices.Any())
                {
                    masterProject = project.TargetDevices.First().MasterLogicProject;
                    // If any device differs from the first one's master logic project, all devices
                    // of that project lose theirs. Example: devices A and B in one project
                    // pointing to masters M1 and M2 both end up with null, so
                    // GetMasterLogicProjectsToSlaveDevicesDict leaves both out.
                    if (project.TargetDevices.Any(p => masterProject != p.MasterLogicProject))
                    {
                        // obtain target device per project

                        foreach (var targetDevice in project.TargetDevices)
                        {
                            targetDevice.MasterLogicProject = null;
                        }
                    }
                }
            }


            // initial proposals for safe motion capable master lofgic projects that alread contain safemotion projects

            foreach (ProjectModel pm in this.MasterLogicProjects.Where(p => string.IsNullOrWhiteSpace(p.ProjectName)))
            {
                // Only master logic projects with a blank name are filled. If the first target
                // device is not used by an open safety project, a fresh editable name is proposed
                // and any earlier node and multisetting ids are cleared. Otherwise the first
                // matching project supplies its caption as a read-only name, its node and its
                // multisetting ids; that node later makes the master project count as existing.
                System.Collections.Generic.Dictionary<SafetyProjectNode, System.Collections.Generic.List<int>> project = null;
                if (!this.IsDeviceModelUsedInAnyProject(pm.TargetDevices.FirstOrDefault(), out project))
                {
                    // initial proposal
                    pm.ProjectName = GetProjectNameProposal(pm.SystemManagerKey);
                    pm.NameIsReadOnly = false;

                    // unset project to avoid misslead
                    pm.ProjectNode = null;
                    pm.MultisettingIds = null;
                }
                else
                {
                    var kvp = project.FirstOrDefault();

                    pm.ProjectName = kvp.Key.Caption;
                    pm.NameIsReadOnly = true;
                    pm.ProjectNode = kvp.Key;
                    pm.MultisettingIds = kvp.Value;
                }
            }

            return true;
        }

        private bool OnMasterLogicSelected()
        {
            return true;
        }

        private bool OnMasterLogicDeselected()
        {
            return true;
        }

        private bool OnSafeAddressesDeselected()
        {
            return true;
        }

        private bool OnSafeAddressesSelected()
        {
            return true;
        }

        private bool OnWarningSelected()
        {
            return true;
        }

        private bool OnWarningDeselected()
        {
            return true;
        }

        #endregion wizard actions

        #region finish


        /// <summary>
        /// Creates everything in a fixed order: group selected devices by master logic project,
        /// decide which of those projects exist, assign external safe addresses, create each safety
        /// project with its counterpart connections, create or update each master project and map
        /// its connections, then show a summary. Any failure aborts the progress bar, reports the
        /// error and stops; nothing already created in the system managers is removed.
        /// </summary>
        private void OnFinished()
        {
            VisualStudioProgressBar pb = null;
            try
            {
                // The progress bar is optional. Without a status bar service pb stays null, and
                // every pb?. call is skipped.
                var statusBar = ((IServiceProvider)this.mPackage).GetService(typeof(SVsStatusbar)) as IVsStatusbar;
                if (null != statusBar)
                {
                    pb = new VisualStudioProgressBar(statusBar);
                }

                // create projects

                // obtain devices (regardless of projects) which should be referenced by safe motion projects if no fsoe connection can be used

                var masterLogicProjectToSlaveDevicesDict = this.GetMasterLogicProjectsToSlaveDevicesDict();
                // A master project counts as existing when it has devices and a ProjectNode, which
                // OnProjectsSelected sets when the master device is already used by an open safety
                // project.
                var existingMasterLogicProjects = this.GetExistingMasterLogicProjects(masterLogicProjectToSlaveDevicesDict);

                // set common safe address for connections

                this.SetExternalConnectionSafeAddresses(masterLogicProjectToSlaveDevicesDict, existingMasterLogicProjects);

                // SetExternalConnectionSafeAddresses has to run before the project loop, because
                // each counterpart connection below reads ExternalSafeAddress. Steps are one per
                // safety project, one per master project and one final. Example: 2 safety projects
                // and 1 master project give 4, the last step taken by the increase after both
                // loops.
                uint progressBarSteps = (uint)(this.Projects.Count + masterLogicProjectToSlaveDevicesDict.Count + 1);
                string progressBarLabel = string.Empty;
                pb?.ProgressBarInit(string.Format(Resources.SafeMotionWizard_GenerateSafeMotionProjects, "..."), progressBarSteps);

                // Counterpart connection per device, filled while the safety projects are created
                // and read when their master projects are built. Add throws on a repeated key, so
                // each device may appear only once across all projects.
                var counterPartOfConnectionIdDict = new Dictionary<DeviceModel, CustomFsoeAliasDevice>();

                // in multisettings sm projects: afterwards to choose the right master xti

                foreach (ProjectModel pm in this.Projects)
                {
                    try
                    {
                        progressBarLabel = string.Format(Resources.SafeMotionWizard_CreateSafeMotionProject, pm.ProjectName);
                        pb?.ProgressBarIncreaseValue(progressBarLabel);

                        var safemotionProjectFilesGenerator = new SafeMotionProjectFilesGenerator(this.mPackage);

                        string tsmParams;
                        CustomFsoeAliasDevice myAliasDevicePrototype = null;
                        // The generator yields the creation parameters for the new tree item and
                        // the alias device prototype of the project's own connection.
                        safemotionProjectFilesGenerator.Run(pm, out tsmParams, out myAliasDevicePrototype);

                        var tsm = this.SysManagers[pm.SystemManagerKey];
                        // The project is created as a child named after ProjectName under the tree
                        // item looked up as "TISC".
                        ITcSmTreeItem newSafetyProjectTreeItem = tsm.LookupTreeItem("TISC").CreateChild(pm.ProjectName, 0, null, tsmParams);

                        #region add & map device connections

                        // connection for device A on this project is connected with the connection of the master device M which I expect to be on the partners project given device B, connections for B are created once we process the project containign B

                        foreach (var device in pm.TargetDevices)
                        {
                            // For each target device, the prototype is cloned and turned into its
                            // counterpart. Its SafeAddress is the device's ExternalSafeAddress
                            // when the device uses a project-defined address, otherwise its
                            // LocalSafeAddress. Example: local 3, external 4 and the flag set give
                            // 4.
                            var counterPartOfConnection = myAliasDevicePrototype.Clone() as CustomFsoeAliasDevice;
                            counterPartOfConnection.ConfigureAsCounterPartOf(myAliasDevicePrototype);
                            counterPartOfConnection.SafeAddress = device.UseProjectDefinedSafeAddressInFsoeConnection ? device.ExternalSafeAddress : device.LocalSafeAddress;

                            counterPartOfConnectionIdDict.Add(device, counterPartOfConnection);
                        }
                        #endregion add & map device connections

                        {
                            // The SafetyProjectNode is looked up among the new tree item's
                            // children and stored in ProjectNode. If it is null, the multisetting
                            // update is skipped, and the later mapping gets null for this
                            // project's own connection.
                            var safetyProjectTreeItem = GetSafetyProjectNodeOfNewProjectITcSmTreeItem(newSafetyProjectTreeItem);
                            pm.ProjectNode = safetyProjectTreeItem;

                            // handle multisettings
                            if ((null != safetyProjectTreeItem) && (null != safetyProjectTreeItem.MultiSettingHandler))
                            {
                                // If the new project has a multisetting, its process images are
                                // updated right after creation.
                                var multisetting = safetyProjectTreeItem.MultiSettingHandler.GetMultiSetting(false);
                                if (null != multisetting)
                                {
                                    multisetting.UpdateProcessImages();
                                }
                            }
                        }
                    }
                    catch (SafeMotionWizardException ex)
                    {
                        // The specific catch comes first, so the ReportError overload that also
                        // shows the inner exception message is chosen. Either way the project name
                        // goes into the title and OnFinished returns, leaving the projects created
                        // so far in place.
                        pb?.ProgressBarAbort();
                        string messageTitle = string.Format(Resources.SafeMotionWizard_FinalFeedback_SafemotionProject_Failure, pm.ProjectName);
                        this.ReportError(ex, messageTitle);
                        return;
                    }
                    catch (Exception ex)
                    {
                        pb?.ProgressBarAbort();
                        string messageTitle = string.Format(Resources.SafeMotionWizard_FinalFeedback_SafemotionProject_Failure, pm.ProjectName);
                        this.ReportError(ex, messageTitle);
                        return;
                    }

                }

                // update existing projects or create new master project ...

                // ... create empty master project(s) which contain the safe motion device(s), their connections are not connected at all and need to be adapted afterwards

                // create new projects and fill them with RTE information
                // RTE information can only be added by a couple of additional DTE commands, afterwards another save can be called

                foreach (ProjectModel masterProject in masterLogicProjectToSlaveDevicesDict.Keys)
                {
                    // Master projects without devices are skipped. For each device, the
                    // counterpart created in the safety project loop is looked up; a device that
                    // got none is mapped to null.
                    var devices = masterLogicProjectToSlaveDevicesDict[masterProject];
                    if ((null != devices) && devices.Any())
                    {
                        var targetDevicesAndCounterPartOfConnectionId = new Dictionary<DeviceModel, CustomFsoeAliasDevice>();
                        CustomFsoeAliasDevice cc = null;

                        foreach (DeviceModel dm in devices)
                        {
                            cc = null;
                            counterPartOfConnectionIdDict.TryGetValue(dm, out cc);
                            targetDevicesAndCounterPartOfConnectionId.Add(dm, cc);
                        }

                        // An existing master project is updated through its node. Any other one is
                        // generated and created under "TISC", and sp becomes the node found under
                        // the new item.
                        SafetyProjectNode sp = existingMasterLogicProjects.Contains(masterProject) ? masterProject.ProjectNode : null;
                        string masterProjectTsmParams;

                        if (null != sp)
                        {
                            // Updating an existing master project takes one progress step, like
                            // creating a new one.
                            progressBarLabel = string.Format(Resources.SafeMotionWizard_UpdateMasterProject, masterProject.ProjectName);
                            pb?.ProgressBarIncreaseValue(progressBarLabel);

                            try
                            {
                                var masterProjectFilesUpdator = new MasterProjectFilesUpdator(mPackage);

                                masterProjectFilesUpdator.Run(masterProject, targetDevicesAndCounterPartOfConnectionId);
                            }
                            catch (SafeMotionWizardException ex)
                            {
                                pb?.ProgressBarAbort();
                                string messageTitle = string.Format(Resources.SafeMotionWizard_FinalFeedback_MasterProject_Failure, masterProject.ProjectName);
                                this.ReportError(ex, messageTitle);
                                return;
                            }
                            catch (Exception ex)
                            {
                                pb?.ProgressBarAbort();
                                string messageTitle = string.Format(Resources.SafeMotionWizard_FinalFeedback_MasterProject_Failure, masterProject.ProjectName);
                                this.ReportError(ex, messageTitle);
                                return;
                            }
                        }
                        else
                        {
                            progressBarLabel = string.Format(Resources.SafeMotionWizard_CreateMasterProject, masterProject.ProjectName);
                            pb?.ProgressBarIncreaseValue(progressBarLabel);

                            masterProjectTsmParams = null;
                            var masterProjectFilesGenerator = new MasterProjectFilesGenerator(this.mPackage);

                            try
                            {
                                masterProjectFilesGenerator.Run(masterProject, targetDevicesAndCounterPartOfConnectionId, out masterProjectTsmParams);

                                var tsm = this.SysManagers[masterProject.SystemManagerKey];
                                // Created like the safety projects: the generator's parameters go
                                // to CreateChild under the "TISC" tree item.
                                ITcSmTreeItem newProjectItem = tsm.LookupTreeItem("TISC").CreateChild(masterProject.ProjectName, 0, null, masterProjectTsmParams);

                                sp = this.GetSafetyProjectNodeOfNewProjectITcSmTreeItem(newProjectItem);
                            }
                            catch (SafeMotionWizardException ex)
                            {
                                pb?.ProgressBarAbort();
                                string messageTitle = string.Format(Resources.SafeMotionWizard_FinalFeedback_MasterProject_Failure, masterProject.ProjectName);
                                this.ReportError(ex, messageTitle);
                                return;
                            }
                            catch (Exception ex)
                            {
                                pb?.ProgressBarAbort();
                                string messageTitle = string.Format(Resources.SafeMotionWizard_FinalFeedback_MasterProject_Failure, masterProject.ProjectName);
                                this.ReportError(ex, messageTitle);
                                return;
                            }
                        }

                        // Connection mapping needs the master node. If none was found, mapping for
                        // this master project is skipped without an error.
                        if (null != sp)
                        {
                            ProcessImageHSafetyPLC processImageHSafetyPLC = null;

                            Dictionary<SafetyProjectNode, System.Collections.Generic.List<int>> projects = new Dictionary<SafetyProjectNode, System.Collections.Generic.List<int>>();
                            // Chooses the process image to map into. When no multisetting ids are
                            // found for the first matching project, the stored target system
                            // config of sp provides it. Otherwise the multisetting entry with the
                            // first id is loaded, its values are updated and its process image is
                            // used.
                            IsDeviceModelUsedInAnyProject(masterProject.TargetDevices.FirstOrDefault(), out projects);

                            KeyValuePair<SafetyProjectNode, System.Collections.Generic.List<int>> kvp = (null != projects) ? projects.FirstOrDefault() : default(KeyValuePair<SafetyProjectNode, System.Collections.Generic.List<int>>);

                            if ((null == kvp.Value) || (0 == kvp.Value.Count))
                            {
                                processImageHSafetyPLC = sp.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage as ProcessImageHSafetyPLC;
                            }
                            else
                            {
                                var ms = sp.MultiSettingHandler.GetMultiSetting(false);
                                if ((null != ms) && (null != ms.ProjectDataList) && ms.ProjectDataList.Any())
                                {
                                    var projectData = ms.ProjectDataList.FirstOrDefault(i => i.Id == kvp.Value.FirstOrDefault());
                                    if (null != projectData)
                                    {
                                        using (var tscHSafetyPLC = ms.GetTargetSystemConfig(projectData, false) as TargetSystemConfigHSafetyPLC)
                                        {
                                            if (null != tscHSafetyPLC)
                                            {
                                                tscHSafetyPLC.UpdateProjectValues();

                                                processImageHSafetyPLC = tscHSafetyPLC.TargetSystemProcessImage as ProcessImageHSafetyPLC;

                                                ms.UpdateProcessImage(projectData.IdString); // not so elegant, but can be used to ensure maximum value is met
                                            }
                                        }
                                    }
                                }
                            }

                            // For each device, the first alias device of its own safety project is
                            // paired with the master's alias device whose ConnectionId equals the
                            // counterpart's, together with the device's MultiSettingId. Without a
                            // process image no mapping is made.
                            if (null != processImageHSafetyPLC)
                            {
                                foreach (var kvpTargetDeviceToCounterPartCustomFsoeAliasDevice in targetDevicesAndCounterPartOfConnectionId)
                                {
                                    SafetyAliasDevice myFsoeConnection = kvpTargetDeviceToCounterPartCustomFsoeAliasDevice.Key.SafemotionProject?.ProjectNode?.AliasDeviceDirectory?.SafetyAliasDevices?.FirstOrDefault();

                                    SafetyAliasDevice counterPartFsoeConnection = sp.AliasDeviceDirectory?.SafetyAliasDevices?.FirstOrDefault(i => i.ConnectionId == kvpTargetDeviceToCounterPartCustomFsoeAliasDevice.Value.ConnectionId);

                                    // workaround -> create mapping between connection and symbol x mode
                                    processImageHSafetyPLC.CreateMappingBetweenConnections(counterPartFsoeConnection, new KeyValuePair<SafetyAliasDevice, uint?>(myFsoeConnection, kvpTargetDeviceToCounterPartCustomFsoeAliasDevice.Key.MultiSettingId));
                                }
                            }
                        }
                    }
                }

                // The extra step counted at the start is used up here, before the bar is finished.
                pb?.ProgressBarIncreaseValue();
                pb?.ProgressBarFinish();

                // final feedback
                {
                    // The summary has one entry listing every safety project and, when master
                    // projects were handled, a second entry listing them. Each entry has an
                    // information icon and collapsed details, and each name is prefixed with " -
                    // ".
                    var safetyApplicationLanguagePackage = this.Package;

                    List<string> messageOrCommandLineParams = new List<string>();
                    List<string> messageText = new List<string>();
                    List<MessageBoxIcon> messageIcon = new List<MessageBoxIcon>();
                    List<bool> detailsExpanded = new List<bool>();

                    {
                        messageText.Add(Resources.SafeMotionWizard_FinalFeedback_SafemotionProjects_Success);
                        messageIcon.Add(MessageBoxIcon.Information);
                        detailsExpanded.Add(false);

                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        foreach (var kvp in this.Projects)
                        {
                            sb.Append(" - ").AppendLine(kvp.ProjectName);
                        }
                        // TrimEnd drops the line break after the last name.
                        messageOrCommandLineParams.Add(sb.ToString().TrimEnd());


                        if (0 < masterLogicProjectToSlaveDevicesDict.Count)
                        {
                            messageText.Add(Resources.SafeMotionWizard_FinalFeedback_MasterProjects_Success);
                            messageIcon.Add(MessageBoxIcon.Information);
                            detailsExpanded.Add(false);

                            System.Text.StringBuilder sb2 = new System.Text.StringBuilder();
                            foreach (var kvp in masterLogicProjectToSlaveDevicesDict.Keys)
                            {
                                sb2.Append(" - ").AppendLine(kvp.ProjectName);
                            }
                            messageOrCommandLineParams.Add(sb2.ToString().TrimEnd());
                        }
                    }

                    // The count passed equals the number of entries, so the four arrays stay
                    // aligned.
                    MultiMessageDialog.ShowModal(safetyApplicationLanguagePackage, null, messageText.Count, messageOrCommandLineParams.ToArray(), messageText.ToArray(), messageIcon.ToArray(), detailsExpanded.ToArray(), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
                }
            }
            catch (SafeMotionWizardException ex)
            {
                // Failures outside the per-project blocks, such as in grouping, address assignment
                // or the summary, land here with the general failure title.
                pb?.ProgressBarAbort();
                string messageTitle = Resources.SafeMotionWizard_FinalFeedback_FailureTitle;
                this.ReportError(ex, messageTitle);
            }
            catch (Exception ex)
            {
                pb?.ProgressBarAbort();
                string messageTitle = Resources.SafeMotionWizard_FinalFeedback_FailureTitle;
                this.ReportError(ex, messageTitle);
            }
        }

        /// <summary>
        /// Shows the exception message in a scrollable error dialog with details expanded. When
        /// there is an inner exception, its message follows on a new line; example: message "A"
        /// with inner "B" becomes "A", a line break, then "B".
        /// </summary>
        private void ReportError(SafeMotionWizardException ex, string messageTitle)
        {
            var safetyApplicationLanguagePackage = this.Package;
            string messageText = ex.Message;
            if ((null != ex.InnerException) && (null != ex.InnerException.Message))
            {
                messageText = string.Format("{0}{1}{2}", messageText, Environment.NewLine, ex.InnerException.Message);
            }
            bool detailsExpanded = true;

            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs.ScrollableMessageDialog.ShowModal(safetyApplicationLanguagePackage, messageText, messageTitle, detailsExpanded, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Same dialog for any other exception, but only its own message is shown; inner exceptions
        /// are left out.
        /// </summary>
        private void ReportError(Exception ex, string messageTitle)
        {
            var safetyApplicationLanguagePackage = this.Package;
            string messageText = ex.Message;
            bool detailsExpanded = true;

            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs.ScrollableMessageDialog.ShowModal(safetyApplicationLanguagePackage, messageText, messageTitle, detailsExpanded, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Finds the safety project node behind a newly created tree item. It goes through the
        /// items the new item enumerates and returns, for the first one whose VSProjectItem is an
        /// OAProject, that project's Project cast to SafetyProjectNode, which may be null. A null
        /// input, no such item, or any exception gives null.
        /// </summary>
        private SafetyProjectNode GetSafetyProjectNodeOfNewProjectITcSmTreeItem(ITcSmTreeItem newSafetyProjectTreeItem)
        {
            if (null == newSafetyProjectTreeItem)
            {
                return null;
            }

            try
            {

                foreach (var t in newSafetyProjectTreeItem)
                {
                    var ti9 = t as ITcSmTreeItem9;
                    if ((null != ti9) && (null != ti9.VSProjectItem))
                    {
                        var project = ti9.VSProjectItem as OAProject;
                        if (null != project)
                        {
                            return project.Project as SafetyProjectNode;
                        }
                    }

                }
            }
            catch (Exception)
            {
                // do nothing

            }

            return null;
        }

        #region hot swap

        /// <summary>
        /// Groups the selected devices of the current family by their MasterLogicProject. Devices
        /// without one are left out, so a project whose choices were cleared in OnProjectsSelected
        /// contributes none of its devices.
        /// </summary>
        private IDictionary<ProjectModel, HashSet<DeviceModel>> GetMasterLogicProjectsToSlaveDevicesDict()
        {
            Dictionary<ProjectModel, HashSet<DeviceModel>> masterLogicProjectToSlaveDevicesDict = new Dictionary<ProjectModel, HashSet<DeviceModel>>();

            foreach (var device in Devices.Where(d => d.IsSelected))
            {
                ProjectModel mlProjectSetDevice = device.MasterLogicProject;
                if (null != mlProjectSetDevice)
                {
                    HashSet<DeviceModel> setAfterAdding = null;

                    // A missing or null set is created and stored before adding, so each master
                    // project ends up with one set holding all its devices.
                    if (!masterLogicProjectToSlaveDevicesDict.TryGetValue(mlProjectSetDevice, out setAfterAdding) || (null == setAfterAdding))
                    {
                        setAfterAdding = new HashSet<DeviceModel>();

                        masterLogicProjectToSlaveDevicesDict.Add(mlProjectSetDevice, setAfterAdding);
                    }

                    setAfterAdding.Add(device);
                }
            }

            return masterLogicProjectToSlaveDevicesDict;
        }

        /// <summary>
        /// Keeps only the master projects that have devices and already carry a ProjectNode;
        /// OnFinished updates these in place instead of creating them.
        /// </summary>
        private HashSet<ProjectModel> GetExistingMasterLogicProjects(IDictionary<ProjectModel, HashSet<DeviceModel>> masterLogicDeviceToSlaveDevicesDict)
        {
            var existingMasterLogicProjects = new HashSet<ProjectModel>();

            foreach (ProjectModel mp in masterLogicDeviceToSlaveDevicesDict.Keys)
            {
                var slaveDevices = masterLogicDeviceToSlaveDevicesDict[mp];
                if ((null != slaveDevices) && slaveDevices.Any() && (null != mp.ProjectNode))
                {
                    // is provided when the master logic project already exists

                    existingMasterLogicProjects.Add(mp);
                }
            }

            return existingMasterLogicProjects;
        }

        /// <summary>
        /// Gives each selected device an ExternalSafeAddress. It is 0 when the device does not use
        /// a project-defined address; otherwise it is the lowest address from 1 to 0xffff that
        /// differs from the device's LocalSafeAddress and, for devices with a master logic project,
        /// is not yet used there. Devices handled in the first pass leave devicesForNewSafeAddress,
        /// and whatever remains goes through the second pass.
        /// </summary>
        private void SetExternalConnectionSafeAddresses(IDictionary<ProjectModel, HashSet<DeviceModel>> masterLogicDeviceToSlaveDevicesDict, HashSet<ProjectModel> existingMasterLogicProjects)
        {
            var devicesForNewSafeAddress = new HashSet<DeviceModel>(this.Devices.Where(d => d.IsSelected));

            uint safeAddressMax = 0xffff;

            // handle multi devices per master logic project and independent projects
            foreach (var mp in masterLogicDeviceToSlaveDevicesDict.Keys)
            {
                // For a master project that does not exist yet, the only reserved address is the
                // LocalSafeAddress of its own first target device.
                var targetDevice = mp.TargetDevices.FirstOrDefault();

                var mpDevices = masterLogicDeviceToSlaveDevicesDict[mp];
                if ((null != mpDevices) && mpDevices.Any())
                {
                    HashSet<uint> safeAddressesInUse = null;

                    var safetyprojectNode = existingMasterLogicProjects.Contains(mp) ? mp.ProjectNode : null;

                    // For an existing master project the reserved addresses come from its
                    // configuration. The first multisetting id is used, defaulting to 1. An id
                    // above 1 reads that project data entry's addressed alias devices and its
                    // target system address; an id of 1 reads the project's alias device directory
                    // and, when above 0, its stored FSoE address.
                    if (null != safetyprojectNode)
                    {
                        // query safe addresses of existing entries

                        int multiSettingId = 1;
                        if ((null != mp.MultisettingIds) && mp.MultisettingIds.Any())
                        {
                            multiSettingId = mp.MultisettingIds.FirstOrDefault();
                        }

                        if (1 < multiSettingId)
                        {
                            var msp = safetyprojectNode.MultiSettingHandler.GetMultiSetting(false).ProjectDataList.FirstOrDefault(p => multiSettingId == p.Id);

                            // 1st case: legacy configurations maximum one safemotion device per masterlogic project leads ot compatibility with existing legacy project
                            // 2nd case: fsoe connections may lead to a conflict with legacy devices that have been generated for existing master logic project
                            // 3rd case: redundant entry is needed because otherwise safe addresses might conflict, but this safe address is never used (muted safety group)
                            safeAddressesInUse =
                                new  HashSet<UInt32>(

                                    msp.SafetyAliasDevices.Where(a => a.SafeAddress.HasValue)
                                                   .Select(a => a.SafeAddress.Value)
                                );

                            if (null != msp.TargetSystem.SafeAddress)
                            {
                                safeAddressesInUse.Add((uint) msp.TargetSystem.SafeAddress);
                            }
                        }
                        else
                        {
                            safeAddressesInUse =
                                new  HashSet<uint>(

                                    safetyprojectNode.AliasDeviceDirectory.SafetyAliasDevices
                                                   .Select(a => a.SafeAddress)
                                );

                            if (0 < safetyprojectNode.TargetSystemHandler.StoredTargetSystemConfig.FsoeAddress)
                            {
                                safeAddressesInUse.Add((uint) safetyprojectNode.TargetSystemHandler.StoredTargetSystemConfig.FsoeAddress);
                            }
                        }
                    }
                    else
                    {
                        safeAddressesInUse =
                            new HashSet<uint>(
                                new uint[] { targetDevice.LocalSafeAddress }
                            );
                    }

                    foreach (var mpDevice in mpDevices)
                    {
                        // same alias device directory -> same fsoe connections can NOT use the same address ever
                        if (mpDevice.UseProjectDefinedSafeAddressInFsoeConnection)
                        {
                            uint newSafeAddress = 0;

                        // The loop stops at the first free candidate. Example: with reserved {1,
                        // 2, 5} and local 3, a device gets 4, which is then reserved too, so a
                        // second device on the same master with local 3 gets 6.
                        for (uint safeAddress = 1; safeAddress <= safeAddressMax && 0 == newSafeAddress; safeAddress++)
                        {
                            if (mpDevice.LocalSafeAddress != safeAddress && !safeAddressesInUse.Contains(safeAddress))
                            {
                                newSafeAddress = safeAddress;
                            }
                        }


                        // If no address in range is free, ExternalSafeAddress keeps its old value
                        // and the device stays in the set, so the second pass handles it as well.
                        if ((0 < newSafeAddress) && (newSafeAddress <= safeAddressMax))
                        {
                            mpDevice.ExternalSafeAddress = newSafeAddress;
                            safeAddressesInUse.Add(newSafeAddress);

                            devicesForNewSafeAddress.Remove(mpDevice);
                        }
                        }
                        else
                        {
                            mpDevice.ExternalSafeAddress = 0;
                            devicesForNewSafeAddress.Remove(mpDevice);
                        }

                    }
                }
            }

            // new projects for master logic are created
            foreach (var device in devicesForNewSafeAddress.ToList())
            {
                // The loop runs over a copy because devices are removed from the set inside it.
                // Only the device's own LocalSafeAddress is avoided here, so the result is 1, or 2
                // when the local address is 1.
                if (device.UseProjectDefinedSafeAddressInFsoeConnection)
                {
                    uint newSafeAddress = 0;
                    for (uint safeAddress = 1; safeAddress <= safeAddressMax && 0 == newSafeAddress; safeAddress++)
                    {
                        if (device.LocalSafeAddress != safeAddress)
                        {
                            newSafeAddress = safeAddress;
                        }
                    }

                    if ((0 < newSafeAddress) && (newSafeAddress <= safeAddressMax))
                    {
                        device.ExternalSafeAddress = newSafeAddress;
                        devicesForNewSafeAddress.Remove(device);
                    }
                }
                else
                {
                    device.ExternalSafeAddress = 0;
                    devicesForNewSafeAddress.Remove(device);
                }
            }
        }

        #endregion hot swap

        #endregion finish

        #region helpers

        /// <summary>
        /// Reads a system manager's project directory by treating it as an IVsHierarchy and asking
        /// the root item for VSHPROPID_ProjectDir. An unknown key or a non-string value gives null.
        /// </summary>
        private string GetSystemManagerProjectFolder(string systemManagerKey)
        {
            string sysManagerProjectFolder = null;

            ITcSysManager4 sm = null;

            if (this.SysManagers.TryGetValue(systemManagerKey, out sm))
            {
                var health = sm as IVsHierarchy;
                object extObject;
                health.GetProperty(VSConstants.VSITEMID_ROOT, (int) __VSHPROPID.VSHPROPID_ProjectDir, out extObject);
                sysManagerProjectFolder = extObject as string;
            }

            return sysManagerProjectFolder;
        }

        /// <summary>
        /// Proposes the resource base name followed by the first counter from 1 whose result is not
        /// already the name of a safety or master logic project on the same system manager, nor an
        /// entry in its folder, compared ignoring case. Blank project names are ignored. Example:
        /// with base1 in the folder and base2 as a named project, the result is base3.
        /// </summary>
        private string GetProjectNameProposal(string systemManagerKey)
        {
            HashSet<string> formerPossibilities = null;
            if (!this.mSysManagerKeyToExistingFileSystemEntries.TryGetValue(systemManagerKey, out formerPossibilities))
            {
                formerPossibilities = new HashSet<string>();
            }

            var temporaryPossibilities = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var pm in this.Projects.Where(p => p.SystemManagerKey == systemManagerKey))
            {
                if (!string.IsNullOrWhiteSpace(pm.ProjectName))
                {
                    temporaryPossibilities.Add(pm.ProjectName);
                }
            }

            foreach (var pm in this.MasterLogicProjects.Where(p => p.SystemManagerKey == systemManagerKey))
            {
                if (!string.IsNullOrWhiteSpace(pm.ProjectName))
                {
                    temporaryPossibilities.Add(pm.ProjectName);
                }
            }

            string nameBase = Resources.SafeMotionWizard_ProjectNameProposalBase;

            string namePattern = "{0}{1}";
            uint i = 0;

            string proposal = string.Format(namePattern, nameBase, ++i);
            while (temporaryPossibilities.Contains(proposal) || formerPossibilities.Contains(proposal))
            {
                proposal = string.Format(namePattern, nameBase, ++i);
            }

            return proposal;
        }

        /// <summary>
        /// Looks for open safety projects that already target the device behind this tree item. The
        /// first ObjectId anywhere in the produced XML is compared with each project's stored
        /// target system object id, which records the project with a null list, and with each
        /// multisetting entry's target system ObjectId, which adds that entry's Id. Returns true
        /// when any project matched; otherwise dict stays null.
        /// </summary>
        private bool IsDeviceModelUsedInAnyProject(DeviceModel dm, out System.Collections.Generic.Dictionary<SafetyProjectNode, System.Collections.Generic.List<int>> dict)
        {
            bool isUsed = false;
            dict = null;

            if (null != dm)
            {
                if (null != dm.TcTreeItemXml)
                {
                    if (null != dm.TcTreeItemXml.ProducedXml)
                    {
                        if (null != this.mPackage)
                        {
                            XmlTextNode objectIdNode = dm.TcTreeItemXml.ProducedXml.SelectSingleNode("//ObjectId/text()") as XmlTextNode;

                            UInt32 objectId = 0;
                            // A device without a tree item, XML, package or parsable ObjectId
                            // never matches, so untargeted devices always yield false.
                            if ((null != objectIdNode) && (null != objectIdNode.Value) && StringParsing.TryParseHexDecValue(objectIdNode.Value, out objectId))
                            {
                                foreach (SafetyProjectNode p in this.mPackage.Projects)
                                {
                                    if (null != p.TargetSystemHandler)
                                    {
                                        if (null != p.TargetSystemHandler.StoredTargetSystemConfig)
                                        {
                                            if ((long) objectId == p.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemObjectId)
                                            {
                                                if (null == dict)
                                                {
                                                    dict = new System.Collections.Generic.Dictionary<SafetyProjectNode, System.Collections.Generic.List<int>>();
                                                }
                                                dict.Add(p, null); // add without msp
                                            }

                                            // multisetting handler
                                            {
                                                if (null != p.MultiSettingHandler)
                                                {
                                                    MultiSetting ms = p.MultiSettingHandler.GetMultiSetting(false);
                                                    if ((null != ms) && (null != ms.ProjectDataList) && ms.ProjectDataList.Any())
                                                    {
                                                        foreach (var msp in ms.ProjectDataList)
                                                        {
                                                            if (null != msp.TargetSystem)
                                                            {
                                                                if (null != msp.TargetSystem.ObjectId)
                                                                {
                                                                    if (objectId == msp.TargetSystem.ObjectId)
                                                                    {
                                                                        if (null == dict)
                                                                        {
                                                                            dict = new System.Collections.Generic.Dictionary<SafetyProjectNode, System.Collections.Generic.List<int>>();
                                                                        }

                                                                        // A project already recorded by the stored-id check
                                                                        // has a null list, which is replaced here by a new
                                                                        // list holding the entry id, so the caller then sees
                                                                        // multisetting ids for it.
                                                                        if (dict.ContainsKey(p))
                                                                        {
                                                                            var item = dict[p] ?? new System.Collections.Generic.List<int>();

                                                                            item.Add(msp.Id);

                                                                            dict[p] = item;
                                                                        }
                                                                        else
                                                                        {
                                                                            System.Collections.Generic.List<int> item = new System.Collections.Generic.List<int>();
                                                                            item.Add(msp.Id);
                                                                            dict.Add(p, item);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }

                        }
                        // nothing to do without package
                    }
                    // nothing to do without producedxml
                }
                // nothing to do without treeitemxml
            }
            // nothing to do without devicemodel

            if ((null != dict) && dict.Any())
            {
                isUsed = true;
            }

            return isUsed;
        }

        /// <summary>
        /// Builds nAxes channels named ChA and ChB, each with the same fixed set of safety
        /// functions and one-bit IOs. A value of nAxes outside 1 to 2 throws
        /// ArgumentOutOfRangeException. flavour is stored on each channel as
        /// ProjectGenerationFlavour, and every caller passes the module ident there.
        /// </summary>
        private System.Collections.Generic.IList<Channel> Create(int nAxes, int flavour)
        {
            bool selectedByDefault = false;

            if ((nAxes < 1) || (2 < nAxes))
            {
                throw new ArgumentOutOfRangeException("nAxes");
            }

            System.Collections.Generic.IList<Channel> res = new System.Collections.Generic.List<Channel>();

            // Letters for the channel names; two are enough, matching the nAxes check above.
            string[] xChars = new string[] { "A", "B", };
            // Bit offset of the current channel's data, advanced by 16 per channel, so channel ChA
            // uses bits 0 to 15 and ChB bits 16 to 31.
            int dummyBitOffsData = 0;

            for (int axis = 0; axis < nAxes; ++axis)
            {
                string xChar = xChars[axis];

                var ch = new Channel
                {
                    Name = string.Format("Ch{0}", xChar),
                    ChannelIndex = axis,
                    ProjectGenerationFlavour = flavour,
                };
                res.Add(ch);

                // STO_SS1
                {
                    // STO_SS1 is selected and cannot be deselected. Its inputs use bit 0 for STO,
                    // bit 1 for SS1 and bit 7 for the error acknowledge; its outputs use bit 0 for
                    // STO active and bit 7 for acknowledge required. An input and an output may
                    // share an offset, as at bit 0.
                    SafetyFunction mySto = new SafetyFunction
                    {
                        FunctionName = "STO_SS1",
                        Name = string.Format("STO_Ch{0}", xChar),
                        Description = "TODO....",
                        IsSelected = true,
                        IsSelectedChangeable = false, // STO is mandatory !!!! must not be deselected
                        InstanceIndex = 0
                    };
                    mySto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("STO_Ch{0}", xChar),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    mySto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("STO_active_Ch{0}", xChar),
                        Direction = IoDirection.Out,
                        BitOffsData = dummyBitOffsData,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    mySto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SS1_Ch{0}", xChar),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData + 1,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    mySto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("Error_Ack_Ch{0}", xChar),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData + 7,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    mySto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("Error_AckReq_Ch{0}", xChar),
                        Direction = IoDirection.Out,
                        BitOffsData = dummyBitOffsData + 7,
                        BitSize = 1,
                        DataType = "BIT",
                    });

                    ch.SafetyFunctions.Add(mySto);
                }

                // SS2_SOS
                {
                    // The remaining functions start unselected because selectedByDefault is false.
                    // SS2_SOS uses input bits 2 and 3 and output bit 3.
                    SafetyFunction myRto = new SafetyFunction
                    {
                        FunctionName = "SS2_SOS",
                        Name = string.Format("SS2_1_Ch{0}", xChar),
                        Description = "TODO....",
                        IsSelected = selectedByDefault,
                        InstanceIndex = 0
                    };
                    myRto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SS2_Ch{0}", xChar),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData + 2,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    myRto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SOS_Ch{0}", xChar),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData + 3,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    myRto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SOS_active_Ch{0}", xChar),
                        Direction = IoDirection.Out,
                        BitOffsData = dummyBitOffsData + 3,
                        BitSize = 1,
                        DataType = "BIT",
                    });

                    ch.SafetyFunctions.Add(myRto);
                }

                // SSM
                for (int i = 0; i < 2; ++i)
                {
                    // Two SSM instances with InstanceIndex 0 and 1, named SSM_1 and SSM_2. They
                    // have outputs only, at bits 1 and 2, which overlap the input offsets of SS1
                    // and SS2.
                    SafetyFunction mySsm = new SafetyFunction
                    {
                        FunctionName = "SSM",
                        Name = string.Format("SSM_{1}_Ch{0}", xChar, i + 1),
                        Description = "TODO....",
                        IsSelected = selectedByDefault,
                        InstanceIndex = i
                    };
                    mySsm.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SSM_{1}_Ch{0}", xChar, i + 1),
                        Direction = IoDirection.Out,
                        BitOffsData = dummyBitOffsData + 1 + i,
                        BitSize = 1,
                        DataType = "BIT",
                    });

                    ch.SafetyFunctions.Add(mySsm);
                }

                // SSR
                {
                    // SSR uses bit 4 for both its input and its active output.
                    SafetyFunction myRto = new SafetyFunction
                    {
                        FunctionName = "SSR",
                        Name = string.Format("SSR_1_Ch{0}", xChar),
                        Description = "TODO....",
                        IsSelected = selectedByDefault,
                        InstanceIndex = 0
                    };
                    myRto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SSR_Ch{0}", xChar),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData + 4,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    myRto.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SSR_active_Ch{0}", xChar),
                        Direction = IoDirection.Out,
                        BitOffsData = dummyBitOffsData + 4,
                        BitSize = 1,
                        DataType = "BIT",
                    });

                    ch.SafetyFunctions.Add(myRto);
                }

                // SDIp
                {
                    // SDIp uses bit 5 for both its input and its active output.
                    SafetyFunction mySdi = new SafetyFunction
                    {
                        FunctionName = "SDIp",
                        Name = string.Format("SDIp_Ch{0}", xChar),
                        Description = "TODO....",
                        IsSelected = selectedByDefault,
                        InstanceIndex = 0
                    };
                    mySdi.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SDIp_Ch{0}", xChar),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData + 5,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    mySdi.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SDIp_active_Ch{0}", xChar),
                        Direction = IoDirection.Out,
                        BitOffsData = dummyBitOffsData + 5,
                        BitSize = 1,
                        DataType = "BIT",
                    });

                    ch.SafetyFunctions.Add(mySdi);
                }

                // SDIn
                {
                    // SDIn uses bit 6 for both its input and its active output.
                    SafetyFunction mySdi = new SafetyFunction
                    {
                        FunctionName = "SDIn",
                        Name = string.Format("SDIn_Ch{0}", xChar),
                        Description = "TODO....",
                        IsSelected = selectedByDefault,
                        InstanceIndex = 0
                    };
                    mySdi.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SDIn_Ch{0}", xChar),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData + 6,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    mySdi.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SDIn_active_Ch{0}", xChar),
                        Direction = IoDirection.Out,
                        BitOffsData = dummyBitOffsData + 6,
                        BitSize = 1,
                        DataType = "BIT",
                    });

                    ch.SafetyFunctions.Add(mySdi);
                }

                // SLS
                for (int i = 0; i < 4; ++i)
                {
                    // Four SLS instances with input and output at bits 8 to 11. Example: SLS_3 on
                    // channel ChB uses bit 16 + 8 + 2 = 26 and is named SLS_3_ChB.
                    SafetyFunction mySls = new SafetyFunction
                    {
                        FunctionName = "SLS",
                        Name = string.Format("SLS_{1}_Ch{0}", xChar, i + 1),
                        Description = "TODO....",
                        IsSelected = selectedByDefault,
                        InstanceIndex = i
                    };
                    mySls.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SLS_{1}_Ch{0}", xChar, i + 1),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData + 8 + i,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    mySls.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SLS_{1}_active_Ch{0}", xChar, i + 1),
                        Direction = IoDirection.Out,
                        BitOffsData = dummyBitOffsData + 8 + i,
                        BitSize = 1,
                        DataType = "BIT",
                    });

                    ch.SafetyFunctions.Add(mySls);
                }

                // SLP
                for (int i = 0; i < 4; ++i)
                {
                    // Four SLP instances on bits 12 to 15, which fills each channel's 16 bits:
                    // SLP_4 on channel ChA sits at bit 15, and on ChB at bit 31.
                    SafetyFunction mySlp = new SafetyFunction
                    {
                        FunctionName = "SLP",
                        Name = string.Format("SLP_{1}_Ch{0}", xChar, i + 1),
                        Description = "TODO....",
                        IsSelected = selectedByDefault,
                        InstanceIndex = i
                    };
                    mySlp.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SLP_{1}_Ch{0}", xChar, i + 1),
                        Direction = IoDirection.In,
                        BitOffsData = dummyBitOffsData + 12 + i,
                        BitSize = 1,
                        DataType = "BIT",
                    });
                    mySlp.IOs.Add(new ConfiguringAliasDeviceIO
                    {
                        Name = string.Format("SLP_{1}_active_Ch{0}", xChar, i + 1),
                        Direction = IoDirection.Out,
                        BitOffsData = dummyBitOffsData + 12 + i,
                        BitSize = 1,
                        DataType = "BIT",
                    });

                    ch.SafetyFunctions.Add(mySlp);
                }

                dummyBitOffsData += 2 * 8; //16bit per channel usage
            }

            return res;
        }


        #endregion helpers

        #endregion methods

    }

}
