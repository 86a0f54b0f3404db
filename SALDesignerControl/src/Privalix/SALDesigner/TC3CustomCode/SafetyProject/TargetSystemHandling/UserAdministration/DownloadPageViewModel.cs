/*
 * View model for a page that shows one DownloadInfo row per configuration dataset, with
 * resource-backed column header texts. The page counts as valid only when every row's
 * DownloadResult is true. CfgDownloadCollection is assigned from outside and raises a change
 * notification on each assignment.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    public class DownloadPageViewModel : HostWizardPageViewModelBase
    {
        /// <inheritdoc/>
        public override bool IsValid
        {
            // Counts the rows with DownloadResult true and compares that count with the total. For
            // example, 3 successes out of 3 rows gives true, while 2 out of 3 gives false. An
            // empty collection gives true, and CfgDownloadCollection must be assigned before
            // IsValid is read.
            get { return (CfgDownloadCollection.Where(c => c.DownloadResult).Count() == mDownloadInfoCollection.Count); }
            set { }
        }
        public string ColumnHeader_Text_ConfigurationDatasets                                               { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Download_ConfigurationDatasets;        } }
        public string ColumnHeader_Text_DownloadResult                                                      { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_DownloadResult;        } }


        private ObservableCollection<DownloadInfo> mDownloadInfoCollection;

        public ObservableCollection<DownloadInfo> CfgDownloadCollection
        {
            get { return mDownloadInfoCollection; }
            set
            {
                mDownloadInfoCollection = value;
                OnPropertyChanged("CfgDownloadCollection");
            }
        }
    }
}
