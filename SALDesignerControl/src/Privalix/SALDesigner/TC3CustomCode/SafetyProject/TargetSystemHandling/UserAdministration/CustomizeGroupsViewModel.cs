/*
 * View model for a page that lists groups, each with four choice flags: activate, passivate,
 * deactivate temporarily and deactivate permanently. CustomizeGroupsCollection is assigned from
 * outside, and the view binds the column headers and select-all captions to resource-backed text
 * properties. The four select-all commands are created in the constructor and all route to
 * SelectAll. For each group that allows the chosen choice, SelectAll sets that flag and clears the
 * other three. CanChange and CanChangeReason hold an edit state for bindings, and
 * SetExpectedReadBackDataset stores a byte array that ExpectedReadBackDataset returns.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Property change notification comes from HostWizardPageViewModelBase through
    /// OnPropertyChanged.
    /// </summary>
    public class CustomizeGroupsViewModel : HostWizardPageViewModelBase
    {
        /// <inheritdoc/>
        public override bool IsValid
        {
            // The page reports itself valid regardless of the group flags, and assignments to
            // IsValid are ignored.
            get { return true;  }
            set { }
        }

        // UI texts
        public string ColumnHeader_Text_TwinsafeGroup
                                        { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_TwinSafeGroup;   } }
        /// <summary>
        /// Each text property reads its resource string on every get and raises no change
        /// notification.
        /// </summary>
        public string ColumnHeader_Text_Activate
                                        { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Activate;          } }
        public string ColumnHeader_Text_Passivate
                                        { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Passivate;         } }
        public string ColumnHeader_Text_DeactivateTemporarily
                                        { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_DeactivateTemporarily; } }
        public string ColumnHeader_Text_DeactivatePermanently
                                        { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_DeactivatePermanently; } }
        public string SelectAllText     { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Customization_SelectAllText;    } }
        public string SelectAllToolTip  { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Customization_SelectAllTooltip;} }


        ObservableCollection<CustomizeGroups> mCustomizeGroupsCollection;
        public ObservableCollection<CustomizeGroups> CustomizeGroupsCollection
        {
            get { return mCustomizeGroupsCollection; }
            set
            {
                mCustomizeGroupsCollection = value;
                // The notification is raised on every assignment, even when the same collection
                // instance is assigned again.
                OnPropertyChanged("CustomizeGroupsCollection");
            }
        }

         private bool mCanChange;
        public bool CanChange
        {
            get { return mCanChange; }
            internal set
            {
                // Notification is raised only on an actual change, so repeating the current value
                // stays silent.
                if (value != mCanChange)
                {
                    mCanChange = value;
                    OnPropertyChanged("CanChange");
                }
            }
        }

        private string mCanChangeReason;
        public string CanChangeReason
        {
            get { return mCanChangeReason; }
            internal set
            {
                // Strings are compared by value here, so assigning equal text raises no
                // notification.
                if (value != mCanChangeReason)
                {
                    mCanChangeReason = value;
                    OnPropertyChanged("CanChangeReason");
                }
            }
        }

        #region Select ALL

        /// <summary>
        /// Unknown is the default value of 0 and is rejected by SelectAll, like any value beyond
        /// DeactivatePermanently.
        /// </summary>
        private enum SelectAllCategory
        {
            Unknown = 0,
            Activate,
            Passivate,
            DeactivateTemporarily,
            DeactivatePermanently
        }

        private ICommand mSelectAllActivateCmd;
        public ICommand SelectAllActivateCmd
        {
            get { return mSelectAllActivateCmd; }
            private set
            {
                // The commands are assigned once in the constructor, so this notification fires
                // only during construction.
                if (value != mSelectAllActivateCmd)
                {
                    mSelectAllActivateCmd = value;
                    OnPropertyChanged("SelectAllActivateCmd");
                }
            }
        }

        private ICommand mSelectAllPassivateCmd;
        public ICommand SelectAllPassivateCmd
        {
            get { return mSelectAllPassivateCmd; }
            private set
            {
                if (value != mSelectAllPassivateCmd)
                {
                    mSelectAllPassivateCmd = value;
                    OnPropertyChanged("SelectAllPassivateCmd");
                }
            }
        }

        private ICommand mSelectAllDeactivateTemporarilyCmd;
        public ICommand SelectAllDeactivateTemporarilyCmd
        {
            get { return mSelectAllDeactivateTemporarilyCmd; }
            private set
            {
                if (value != mSelectAllDeactivateTemporarilyCmd)
                {
                    mSelectAllDeactivateTemporarilyCmd = value;
                    OnPropertyChanged("SelectAllDeactivateTemporarilyCmd");
                }
            }
        }

        private ICommand mSelectAllDeactivatePermanentlyCmd;
        public ICommand SelectAllDeactivatePermanentlyCmd
        {
            get { return mSelectAllDeactivatePermanentlyCmd; }
            private set
            {
                if (value != mSelectAllDeactivatePermanentlyCmd)
                {
                    mSelectAllDeactivatePermanentlyCmd = value;
                    OnPropertyChanged("SelectAllDeactivatePermanentlyCmd");
                }
            }
        }

        /// <summary>
        /// Applies one choice to every eligible group in CustomizeGroupsCollection and leaves
        /// groups that do not allow that choice untouched.
        /// </summary>
        private void SelectAll(SelectAllCategory category)
        {
            // With no collection assigned there is nothing to update, so a select-all click does
            // nothing.
            if (CustomizeGroupsCollection == null)
            {
                return;
            }

            // A cast integer can hold a value outside the declared members, so the range check
            // rejects such values as well as Unknown.
            if (category == SelectAllCategory.Unknown ||
                (int)category > (int)SelectAllCategory.DeactivatePermanently)
            {
                return;
            }

            foreach (var g in CustomizeGroupsCollection)
            {
                // Null entries in the collection are skipped rather than dereferenced.
                if (g == null)
                {
                    continue;
                }

                // Inside this switch, continue moves on to the next group in the foreach, so a
                // group whose matching IsEnabled flag is false keeps all four of its flags
                // unchanged.
                switch (category)
                {
                    case SelectAllCategory.Activate:                { if (!g.IsEnabledActivate)                { continue; } break; }
                    case SelectAllCategory.Passivate:               { if (!g.IsEnabledPassivate)               { continue; } break; }
                    case SelectAllCategory.DeactivateTemporarily:   { if (!g.IsEnabledDeactivateTemporarily)   { continue; } break; }
                    case SelectAllCategory.DeactivatePermanently:   { if (!g.IsEnabledDeactivatePermanently)   { continue; } break; }
                }

                // Exactly one of the four assignments is true. For example, Passivate on a group
                // with IsEnabledPassivate true sets Activate false, Passivate true,
                // DeactivateTemporarily false and DeactivatePermanently false.
                g.Activate =                (category == SelectAllCategory.Activate);
                g.Passivate =               (category == SelectAllCategory.Passivate);
                g.DeactivateTemporarily =   (category == SelectAllCategory.DeactivateTemporarily);
                g.DeactivatePermanently =   (category == SelectAllCategory.DeactivatePermanently);
            }
        }

        #endregion

        /// <summary>
        /// Expected read back dataset.
        /// </summary>
        private byte[] mExpectedReadBackDataset;
        /// <summary>
        /// The property is read-only. The value can be changed only through
        /// SetExpectedReadBackDataset and is null until that is called.
        /// </summary>
        public byte[] ExpectedReadBackDataset
        {
            get { return mExpectedReadBackDataset; }
        }

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public CustomizeGroupsViewModel()
        {
            // Initialize change state
            CanChange = true;
            // A null reason goes with the initial CanChange of true.
            CanChangeReason = null;

            // Each lambda ignores the command parameter x and fixes the category, so every button
            // maps to one SelectAll call.
            SelectAllActivateCmd =          new DelegateCommand((x) => SelectAll(SelectAllCategory.Activate));
            SelectAllPassivateCmd =         new DelegateCommand((x) => SelectAll(SelectAllCategory.Passivate));
            SelectAllDeactivateTemporarilyCmd =     new DelegateCommand((x) => SelectAll(SelectAllCategory.DeactivateTemporarily));
            SelectAllDeactivatePermanentlyCmd =  new DelegateCommand((x) => SelectAll(SelectAllCategory.DeactivatePermanently));

            // Initialize read back reference datasets
            mExpectedReadBackDataset = null;
        }

        /// <summary>
        /// Store the expected read back dataset
        /// </summary>
        public void SetExpectedReadBackDataset(byte[] expReadBackDataset)
        {
            // The given array reference is stored as is, so later changes by the caller to that
            // array are visible through ExpectedReadBackDataset.
            mExpectedReadBackDataset = expReadBackDataset;
        }
    }
}
