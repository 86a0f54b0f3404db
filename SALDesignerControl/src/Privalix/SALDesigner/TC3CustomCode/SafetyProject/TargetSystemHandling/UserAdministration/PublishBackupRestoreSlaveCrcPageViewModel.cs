/*
 * Backs a wizard page that stores a safety application CRC through
 * StoreSlaveBackupRestoreCrcHelper and tracks the outcome per item and overall. Items holds one
 * view model per alias device. PublishCommand takes null to publish for every qualifying item
 * through one helper call, or a single item to publish for that item only; both paths require Crc
 * to be set. Each item's PublishSuccess is null before an attempt and true or false afterwards.
 * Every publish ends by folding those values into StoreSlaveBackupRestoreCrcResults, while IsValid
 * is a plain flag that publish results do not touch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    internal class PublishBackupRestoreSlaveCrcPageViewModel : HostWizardPageViewModelBase
    {
        public PublishBackupRestoreSlaveCrcPageViewModel()
        {
            this.DisplayName = Resources.TargetSystem_Download_PublishSlaveCrcsTitle;
            mIsValid = true;

            // The overall result starts as Rejected and changes only after a publish runs
            // UpdateStoreSlaveBackupRestoreCrcResults.
            mStoreSlaveBackupRestoreCrcResults = StoreSlaveBackupRestoreCrcResults.Rejected;

            mItems = new ObservableCollection<PublishBackupRestoreSlaveCrcItemViewModel>();

            // The command parameter selects the scope: null publishes for all items, and an item
            // view model publishes for that item alone. CanPublish gates both.
            PublishCommand = new DelegateCommand(
            x =>
            {
                Publish(x);
            },
            x =>
            {
                return CanPublish(x);
            });
        }

        #region Local/private data members

        private ObservableCollection<PublishBackupRestoreSlaveCrcItemViewModel> mItems;
        private ICommand mPublishCommand;
        private bool mIsValid = true;
        private StoreSlaveBackupRestoreCrcResults mStoreSlaveBackupRestoreCrcResults;

        #endregion

        #region Public properties

        /// <summary>
        /// Description of this page.
        /// </summary>
        public string Description
        {
            get { return Resources.TargetSystem_Download_PublishSlaveCrcsDescription; }
        }

        /// <summary>
        /// Column header description for the AliasDevice-Column.
        /// </summary>
        public string AliasDeviceColumnHeader
        {
            get { return  Resources.GeneralStrings_AliasDevice; }
        }
        /// <summary>
        /// Column header description for the Target-Project-Column.
        /// </summary>
        public string TargetProjectColumnHeader
        {
            get { return Resources.MultiDownload_Column_BackupRestoreDependentOnMasterProjects; }
        }
        /// <summary>
        /// Column header description for the Column for the SuccessFul-Check
        /// </summary>
        public string SuccessColumnHeader
        {
            get { return Resources.TargetSystem_Download_PublishSlaveCrcsSuccessHeader; }
        }

        /// <summary>
        /// Column header description for the button column.
        /// </summary>
        public string PublishColumnHeader
        {
            get { return Resources.TargetSystem_Download_PublishSlaveCrcs; }
        }
        /// <summary>
        /// Button Text
        /// </summary>
        public string PublishButtonText
        {
            get { return Resources.TargetSystem_Download_PublishSlaveCrcsAll; }
        }
        /// <summary>
        /// Button Tooltip
        /// </summary>
        public string PublishButtonToolTip
        {
            get { return Resources.TargetSystem_Download_PublishSlaveCrcsAllToolTip; }
        }

        /// <summary>
        /// Sequence of items to display (slave order).
        /// </summary>
        public ObservableCollection<PublishBackupRestoreSlaveCrcItemViewModel> Items 
        {
            get { return mItems; }
        }

        /// <summary>
        /// The CRC of the safety application to validate with
        /// </summary>
        internal ushort? Crc { get; set; }

        /// <summary>
        /// Publish command
        /// </summary>
        public ICommand PublishCommand
        {
            get 
            {
                return mPublishCommand;
            }
            private set
            {
                // Compared as object references; it is assigned only once, in the constructor.
                if ((object)value != (object)mPublishCommand)
                {
                    mPublishCommand = value;
                    OnPropertyChanged("PublishCommand");
                }
            }
        }

        /// <summary>
        /// Overall outcome of the last publish, recomputed from the items' PublishSuccess values;
        /// it notifies only when it changes.
        /// </summary>
        internal StoreSlaveBackupRestoreCrcResults StoreSlaveBackupRestoreCrcResults 
        {
            get
            {
                return mStoreSlaveBackupRestoreCrcResults;
            }

            private set
            {
                if(value != mStoreSlaveBackupRestoreCrcResults)
                {
                    mStoreSlaveBackupRestoreCrcResults = value;
                    OnPropertyChanged(nameof(StoreSlaveBackupRestoreCrcResults));
                }
            }
        }
        #endregion

        /// <summary>
        /// Indicates if this page is valid and the wizard can proceed.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Depends only on the flag and not on StoreSlaveBackupRestoreCrcResults, so failed
                // publishes leave the page's validity unchanged.
                return (mIsValid);
            }
            set
            {
                mIsValid = value;
            }
        }

        private bool CanPublish(object obj)
        {
            // Without a Crc nothing can be published; this also keeps the later cast of Crc to
            // ushort from meeting null.
            if (!Crc.HasValue)
            {
                return false;
            }

            if (null == obj)
            {
                // For publish-all, at least one enabled item must reach a SafetyProjectNode
                // through its linking info, because Publish takes the project from such an item.
                return Items.Any(
                    x => null != x &&
                        x.IsEnabled &&
                        null != x.LocalCustomFsoeAliasDeviceAutoLinkingInfo && 
                        null != x.LocalCustomFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice &&
                        null != x.LocalCustomFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.AliasDeviceDirectory &&
                        null != x.LocalCustomFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode);
            }

            // An item parameter only has to be enabled; any other non-null object gives false.
            var castedObj = obj as PublishBackupRestoreSlaveCrcItemViewModel;
            return null != castedObj &&
                castedObj.IsEnabled;
        }

        private void Publish(object obj)
        {
            // Rechecked here because the command can be executed without consulting CanExecute. It
            // makes sure Crc has a value and, for publish-all, that a qualifying item exists.
            if (!CanPublish(obj))
            {
                return;
            }

            if (null == obj)
            {
                //publish all

                //reset ui
                foreach (var item in Items)
                {
                    // Every item, enabled or not, is cleared to null (not attempted); disabled
                    // items are not set again below, so after publish-all they stay null.
                    item.PublishSuccess = null;
                }

                // get one BackupRestore-AliasDevice from the list of items
                var single = Items.FirstOrDefault(
                    x => null != x &&
                        x.IsEnabled &&
                        null != x.LocalCustomFsoeAliasDeviceAutoLinkingInfo && 
                        null != x.LocalCustomFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice &&
                        null != x.LocalCustomFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.AliasDeviceDirectory && 
                        null != x.LocalCustomFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode);
                    
                // if we can find such an object, then get all masters.
                if (null != single)
                {
                    // The predicate above matches CanPublish's, so an item is found here. The
                    // helper is then called once with that item's project node and multi-setting
                    // id, and it returns (linking info, result code) pairs.
                    SafetyProjectNode selectedProject = single.LocalCustomFsoeAliasDeviceAutoLinkingInfo.CustomFsoeAliasDevice.AliasDeviceDirectory.SafetyProjectNode;
                    int multiSettingId = single.LocalCustomFsoeAliasDeviceAutoLinkingInfo.MultiSettingId;

                    // store the crc-values.
                    ulong? safetyApplicationCrc = Crc;

                    List<Tuple<CustomFsoeAliasDeviceAutoLinkingInfo, StoreSlaveBackupRestoreCrcResults>> singleResults = null;
                    // Crc is widened to ulong? and cast back to ushort, so the value is unchanged,
                    // e.g. 4660 stays 4660.
                    StoreSlaveBackupRestoreCrcHelper.StoreSlaveBackupRestoreCrc(
                        selectedProject, 
                        multiSettingId,
                        (ushort)safetyApplicationCrc, 
                        out singleResults);

                    if (null != singleResults)
                    {
                        foreach (Tuple<CustomFsoeAliasDeviceAutoLinkingInfo, StoreSlaveBackupRestoreCrcResults> singleResult in singleResults)
                        {
                            // Results are matched to items by Equals on the linking info; a result
                            // with no matching item, or with a disabled one, is dropped.
                            var item = Items.FirstOrDefault(x => null != x && null != x.LocalCustomFsoeAliasDeviceAutoLinkingInfo && x.LocalCustomFsoeAliasDeviceAutoLinkingInfo.Equals(singleResult.Item1));
                            if (null != item && item.IsEnabled)
                            {
                                item.PublishSuccess = singleResult.Item2.Succeeded();
                            }
                        }
                    }
                    else
                    {
                        // otherwise mark all enabled items as failed
                        foreach (PublishBackupRestoreSlaveCrcItemViewModel item in Items)
                        {
                            // Without a result list, each enabled item is marked failed, while
                            // disabled ones stay null.
                            if (item.IsEnabled)
                            {
                                item.PublishSuccess = false;
                            }
                        }
                    }
                }

            }
            else
            {
                //publish one - cast
                var singleItem = obj as PublishBackupRestoreSlaveCrcItemViewModel;

                // store the crc-values.
                ulong? safetyApplicationCrc = Crc;

                // Single publish calls the helper overload for one linking info, and Succeeded
                // turns the returned code into the item's true or false.
                var resultCode = StoreSlaveBackupRestoreCrcHelper.StoreSlaveBackupRestoreCrc((obj as PublishBackupRestoreSlaveCrcItemViewModel).LocalCustomFsoeAliasDeviceAutoLinkingInfo, (ushort)safetyApplicationCrc);

                singleItem.PublishSuccess = resultCode.Succeeded();
            }

            //evaluate global-result...
            UpdateStoreSlaveBackupRestoreCrcResults();
        }

        /// <summary>
        /// The checks run in order and the first match wins. No items or all true gives success;
        /// all null, or a mix of null and true, gives Rejected; any false gives SingleStoreFailed.
        /// E.g. [true, null] is Rejected and [true, null, false] is SingleStoreFailed. Right after
        /// publish-all, a disabled item stays null, so success cannot be reached while any item is
        /// disabled.
        /// </summary>
        private void UpdateStoreSlaveBackupRestoreCrcResults()
        {
            var newResult = StoreSlaveBackupRestoreCrcResults.Rejected;

            if (this.Items.Count == 0)
            {
                newResult = StoreSlaveBackupRestoreCrcResults.PublishingCrcToMasterSucceeded;
            }
            else if (this.Items.All(x => x.PublishSuccess.HasValue && (bool)x.PublishSuccess))
            {
                newResult = StoreSlaveBackupRestoreCrcResults.PublishingCrcToMasterSucceeded;
            }
            else if (this.Items.All(x => !x.PublishSuccess.HasValue))
            {
                newResult = StoreSlaveBackupRestoreCrcResults.Rejected;
            }
            else if (this.Items.All(x => (!x.PublishSuccess.HasValue) || (bool)x.PublishSuccess))
            {
                newResult = StoreSlaveBackupRestoreCrcResults.Rejected;
            }
            else if (this.Items.Any(x => x.PublishSuccess.HasValue && !((bool)x.PublishSuccess)))
            {
                newResult = StoreSlaveBackupRestoreCrcResults.SingleStoreFailed;
            }
            else
            {
                newResult = StoreSlaveBackupRestoreCrcResults.UnexpectedException;
            }

            StoreSlaveBackupRestoreCrcResults = newResult;
        }

    }
}
