namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

    /// <summary>
    /// Holds the combo box label, the list of configuration data items and the selected item for
    /// the access rights wizard page.
    /// </summary>
    public class AccessRightsPageViewModel : HostWizardPageViewModelBase
    {
        /// <summary>
        /// The page always reports itself as valid, so it never blocks the wizard.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }

            // Writes are ignored so that the base class or bindings cannot make the page invalid.
            set
            {
                // do not change IsValid
            }
        }
        
        private string mComboBoxLabel;
        /// <summary>
        /// Gets or sets the combo box label.
        /// </summary>
        /// <value>
        /// The combo box label.
        /// </value>
        public string ComboBoxLabel
        {
            get
            {
                return mComboBoxLabel;
            }

            set
            {
                // Setting the same value again raises no PropertyChanged notification.
                if (mComboBoxLabel == value)
                {
                    return;
                }

                mComboBoxLabel = value;
                OnPropertyChanged("ComboBoxLabel");
            }
        }

        private ComboBoxItemWithImage mSelectedCfgDataItem;
        public ComboBoxItemWithImage SelectedCfgDataItem
        {
            get
            {
                return mSelectedCfgDataItem;
            }

            set
            {
                // Equality here is by reference, so only assigning a different item object raises
                // PropertyChanged.
                if (mSelectedCfgDataItem == value)
                {
                    return;
                }

                mSelectedCfgDataItem = value;
                OnPropertyChanged("SelectedCfgDataItem");
            }
        }

        private List<ComboBoxItemWithImage> mListCfgData;
        public List<ComboBoxItemWithImage> CfgDataList
        {
            get
            {
                return mListCfgData;
            }

            set
            {
                // Only replacing the list raises PropertyChanged; adding to or removing from the
                // same List is not announced to the view.
                if (mListCfgData == value)
                {
                    return;
                }

                mListCfgData = value;
                OnPropertyChanged("CfgDataList");
            }
        }
    }

    /// <summary>
    /// Class for holding information required in the UserAdministrationDataSelectionDlg
    /// combo boxes.
    /// </summary>
    public class ComboBoxItemWithImage
    {
        /// <summary>
        /// Gets or sets the Image that is displayed besides the display text in combo box.
        /// </summary>
        /// <value>
        /// The image for the combo box.
        /// </value>
        public ImageSource Image { get; set; }
        /// <summary>
        /// Gets or sets the name of the object that is displayed in a combo box.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the tool tip text for a combo box item.
        /// </summary>
        /// <value>
        /// The tool tip text.
        /// </value>
        public string ToolTipText { get; set; }
        /// <summary>
        /// Gets or sets the access right from global variable list "GlobalParameter.WriteProtection" in SAL.
        /// </summary>
        public System.Enum AccessRight { get; set; }
    }
}
