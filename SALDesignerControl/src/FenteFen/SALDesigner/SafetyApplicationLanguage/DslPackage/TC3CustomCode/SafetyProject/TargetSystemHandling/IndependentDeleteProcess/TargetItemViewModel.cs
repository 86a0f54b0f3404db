using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    /// <summary>
    /// Node of the device trees a safety logic is picked from (project, I/O device, box, terminal).
    /// The node reads its tree item's XML once, finds the logic sub type from the EtherCAT vendor id
    /// and product code, and builds its children at once. A tree item that passes the filter can be
    /// checked; a node whose subtree holds a checkable node is visible as a branch; a checked node
    /// clears the others when the page allows one selection only.
    /// </summary>
    public abstract class TargetItemViewModel : INotifyPropertyChanged
    {
        private readonly ObservableCollection<TargetItemViewModel> mChildren = new ObservableCollection<TargetItemViewModel>();
        private bool mIsCheckBoxMarked;
        private bool mIsCheckBoxMarkable;
        private bool mIsCheckBoxVisible;
        private bool mIsEnabled = true;
        private string mSafeAddress = string.Empty;
        private Brush mNameColor = SystemColors.WindowTextBrush;

        internal TargetItemViewModel(ITcSmTreeItem tcSmTreeItem, TargetItemViewModel parent, SelectTreeFilter filter, SafetyApplicationLanguagePackage package, ITcSysManager4 sysManager, ITargetItemViewProvider pageViewProvider)
        {
            TcSmTreeItem = tcSmTreeItem;
            Parent = parent;
            Filter = filter;
            Package = package;
            SysManager = sysManager;
            PageViewModel = pageViewProvider;

            if (tcSmTreeItem != null)
            {
                TcSmTreeItemProducedXml = new XmlDocument();
                TcSmTreeItemProducedXml.LoadXml(tcSmTreeItem.ProduceXml(false));
                mIsEnabled = tcSmTreeItem.Disabled == DISABLED_STATE.SMDS_NOT_DISABLED;

                XmlText vendorIdText = TcSmTreeItemProducedXml.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/VendorId/text()") as XmlText;
                XmlText productCodeText = TcSmTreeItemProducedXml.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/ProductCode/text()") as XmlText;
                int vendorId;
                int productCode;
                if (package != null && vendorIdText != null && productCodeText != null &&
                    StringParsing.TryParseHexDecValue(vendorIdText.Value, out vendorId) &&
                    StringParsing.TryParseHexDecValue(productCodeText.Value, out productCode))
                {
                    TargetSystemSubType = package.TargetSystemTemplateSettings.GetHSafetyPLCTargetSystemSubType(vendorId, productCode);
                }
            }

            LoadChildren();

            // Only tree items can be chosen as a target, never the project root.
            mIsCheckBoxVisible = tcSmTreeItem != null && MatchesFilter();
            mIsCheckBoxMarkable = mIsCheckBoxVisible;
            IsVisible = mChildren.Any(c => c.IsVisible || c.IsCheckBoxVisible);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ITcSmTreeItem TcSmTreeItem { get; private set; }

        public XmlDocument TcSmTreeItemProducedXml { get; private set; }

        public TargetItemViewModel Parent { get; private set; }

        internal SelectTreeFilter Filter { get; private set; }

        internal SafetyApplicationLanguagePackage Package { get; private set; }

        public ITcSysManager4 SysManager { get; private set; }

        public ITargetItemViewProvider PageViewModel { get; private set; }

        public ObservableCollection<TargetItemViewModel> Children
        {
            get { return mChildren; }
        }

        /// <summary>
        /// The logic sub type of the item, null where it is no safety logic.
        /// </summary>
        public TargetSystemTemplateSettings.TargetSystemSubType TargetSystemSubType { get; private set; }

        public virtual string Name
        {
            get { return TcSmTreeItem != null ? TcSmTreeItem.Name : string.Empty; }
        }

        /// <summary>
        /// True where the subtree holds an item that can be checked.
        /// </summary>
        public bool IsVisible { get; protected set; }

        public bool IsEnabled
        {
            get { return mIsEnabled; }
            set { SetField(ref mIsEnabled, value, "IsEnabled"); }
        }

        public bool IsCheckBoxVisible
        {
            get { return mIsCheckBoxVisible; }
            set { SetField(ref mIsCheckBoxVisible, value, "IsCheckBoxVisible"); }
        }

        public bool IsCheckBoxMarkable
        {
            get { return mIsCheckBoxMarkable; }
            set { SetField(ref mIsCheckBoxMarkable, value, "IsCheckBoxMarkable"); }
        }

        public bool IsCheckBoxMarked
        {
            get { return mIsCheckBoxMarked; }
            set
            {
                if (SetField(ref mIsCheckBoxMarked, value, "IsCheckBoxMarked") && value &&
                    PageViewModel != null && PageViewModel.IsSingleSelection())
                {
                    PageViewModel.UncheckOthers(this);
                }
            }
        }

        public Brush NameColor
        {
            get { return mNameColor; }
            set { SetField(ref mNameColor, value, "NameColor"); }
        }

        /// <summary>
        /// The safe address as entered (decimal or 0x hex).
        /// </summary>
        public string SafeAddress
        {
            get { return mSafeAddress; }
            set
            {
                if (SetField(ref mSafeAddress, value ?? string.Empty, "SafeAddress"))
                {
                    OnPropertyChanged("IntSafeAddress");
                }
            }
        }

        /// <summary>
        /// The safe address as number; 0 while the text is no number.
        /// </summary>
        public int IntSafeAddress
        {
            get
            {
                int value;
                return StringParsing.TryParseHexDecValue(mSafeAddress, out value) ? value : 0;
            }
        }

        protected abstract void LoadChildren();

        protected abstract bool MatchesFilter();

        /// <summary>
        /// Clears the check of every other item of this subtree once the given item is checked.
        /// </summary>
        public void UncheckOthers(TargetItemViewModel checkedDevice)
        {
            if (checkedDevice == null || !checkedDevice.IsCheckBoxMarked)
            {
                return;
            }
            if (!ReferenceEquals(this, checkedDevice) && IsCheckBoxMarked)
            {
                IsCheckBoxMarked = false;
            }
            foreach (TargetItemViewModel child in mChildren)
            {
                child.UncheckOthers(checkedDevice);
            }
        }

        public bool HasLogicDevice()
        {
            return IsCheckBoxVisible || mChildren.Any(c => c.HasLogicDevice());
        }

        public bool IsTargetChecked()
        {
            return IsCheckBoxMarked || mChildren.Any(c => c.IsTargetChecked());
        }

        /// <summary>
        /// The checked items of this subtree, this item first.
        /// </summary>
        public List<TargetItemViewModel> GetResultCollection()
        {
            List<TargetItemViewModel> result = new List<TargetItemViewModel>();
            if (IsCheckBoxMarked)
            {
                result.Add(this);
            }
            foreach (TargetItemViewModel child in mChildren)
            {
                result.AddRange(child.GetResultCollection());
            }
            return result;
        }

        public void MarkAll()
        {
            if (IsEnabled && IsCheckBoxVisible && IsCheckBoxMarkable)
            {
                IsCheckBoxMarked = true;
            }
            foreach (TargetItemViewModel child in mChildren)
            {
                child.MarkAll();
            }
        }

        public void UnMarkAll()
        {
            IsCheckBoxMarked = false;
            foreach (TargetItemViewModel child in mChildren)
            {
                child.UnMarkAll();
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool SetField<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
