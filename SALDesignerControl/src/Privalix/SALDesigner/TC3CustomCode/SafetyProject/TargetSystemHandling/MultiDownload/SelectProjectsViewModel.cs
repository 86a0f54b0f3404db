/*
 * View model for the wizard page where the user picks projects for a multi-download. IsValid walks
 * ProjectCollection, rejects any selected project whose target configuration is incomplete or
 * whose resolved AMS address repeats another selected one, then requires at least one selection.
 * While the ignore-backup-restore checkbox is visible and unticked, every project with a
 * backup/restore dependency expander enabled must also be valid and selected. The checkbox setter
 * pushes its value to every project and, when unticked, selects such dependent projects.
 * ProjectCollection must be assigned before IsValid is read, because the loop dereferences it
 * without a null check.
 */
using System;
using System.Linq;
using System.Windows;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;

using System.Collections.ObjectModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    /**
     *  \defgroup group_class_SelectProjectsViewModel Class SelectProjectsViewModel 
     *  \{
     */
    /// <summary>
    /// This class represents the view model of the dialog 'Select projects' to do a multi-download.
    /// </summary>
    public class SelectProjectsViewModel : HostWizardPageViewModelBase
    {
        #region ### Members ###

        /// <summary>
        /// Shared by IsValid and the IsCheckedIgnoreBackupRestore setter; a null value makes the
        /// foreach in IsValid throw, since that loop sits outside the try block.
        /// </summary>
        ObservableCollection<ProjectModel> mProjectCollection;
        bool mIsCheckedIgnoreBackupRestore;
        /// <summary>
        /// Starts as Visible, so the dependency rule in IsValid applies until a caller hides the
        /// checkbox.
        /// </summary>
        Visibility mVisibileIgnoreBackupRestoreCheckbox = Visibility.Visible;
        #endregion


        #region ### Public Properites ###

        /// <summary>
        /// Gets a value indicating whether the current project selection is valid.
        /// </summary>
        /// <seealso cref="HostWizardPageViewModelBase.IsValid"/>
        public override bool IsValid
        {
            get
            {
                bool retVal = true;

                // Collects the resolved address of each selected project; a failed Add means two
                // selected projects target the same endpoint.
                System.Collections.Generic.HashSet<global::TwinCAT.Ads.AmsAddress> existingAmsAddresses = new System.Collections.Generic.HashSet<global::TwinCAT.Ads.AmsAddress>();

                foreach (var project in mProjectCollection)
                {
                    try
                    {
                        // Projects that are invalid or not marked for download are skipped
                        // entirely and cannot make the page invalid here.
                        if (project != null && project.Valid && project.Download)
                        {
                            // One selected project lacking a net id, having port 0, or lacking its
                            // project reference makes the whole page invalid.
                            if (project == null ||
                                project.TargetSystemConfig == null ||
                                null == project.TargetSystemConfig.AmsNetId ||
                                project.TargetSystemConfig.AmsPort == 0 ||
                                project.Project == null)
                            {
                                return false;
                            }

                            global::TwinCAT.Ads.AmsAddress ads_address = new global::TwinCAT.Ads.AmsAddress(project.TargetSystemConfig.AmsNetId, project.TargetSystemConfig.AmsPort);
                            // The address is passed through ResolveRelative with the owning
                            // project before the duplicate check, so the comparison uses the
                            // resolved value rather than the configured one.
                            ads_address = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads.AmsAddressExtensions.ResolveRelative(ads_address, project.Project);

                            if (!existingAmsAddresses.Add(ads_address))
                            {
                                return false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while building or resolving an address counts as invalid
                        // instead of escaping the getter.
                        return false;
                    }
                }

                // Example: three projects, all valid but none marked for download, give false here
                // even though the loop passed.
                retVal = mProjectCollection.Any(pm => pm.Valid && pm.Download);

                // The dependency rule applies only when the user can see the checkbox and has left
                // it unticked.
                if (IsCheckedIgnoreBackupRestore == false && VisibileIgnoreBackupRestoreCheckbox == Visibility.Visible)
                {
                    // Example: a project with IsEnabledBackupRestoreDependentOnMastersExpander set
                    // but Download false makes this false; if no project has either expander
                    // enabled, All over the empty sequence yields true.
                    retVal = retVal && mProjectCollection.Where(i => i.IsEnabledBackupRestoreDependentOnMastersExpander || i.IsEnabledBackupRestoreDependentOnSlavesExpander).All(i => i.Valid && i.Download);
                }

                return retVal;
            }
            // Assignments are discarded; validity is always recomputed from the collection.
            set {; /* Valid is checked programmatically */ }
        }
        #endregion

        #region ### Public Properites for String-Ressources (Bindings) ###

        public string ColumnHeader_Text_Download
        {
            get { return Resources.TargetSystem_Download; }
        }

        public string ColumnHeader_Text_ProjectName
        {
            get { return Resources.TargetSystem_Download_ProjectName; }
        }

        public string ColumnHeader_Text_PhysicalDevice
        {
            get { return Resources.GeneralStrings_PhysicalDevice; }
        }

        public string ColumnHeader_Text_Crcs
        {
            get { return Resources.TargetSystem_Download_Crcs; }
        }

        public string ColumnHeader_Text_TargetSystem
        {
            get { return Resources.GeneralStrings_TargetSystem; }
        }

        public string ColumnHeader_Text_BackupRestoreDependentOnMasterProject
        {
            get { return Resources.MultiDownload_Column_BackupRestoreDependentOnMasterProjects; }
        }

        public string ColumnHeader_ToolTip_BackupRestoreDependentOnMasterProject
        {
            get { return Resources.MultiDownload_Column_Tooltip_BackupRestoreDependentOnMasterProjects; }
        }

        public string ColumnHeader_Text_BackupRestoreDependentOnSlaveProject
        {
            get { return Resources.MultiDownload_Column_BackupRestoreDependentOnSlaveProjects; }
        }

        public string ColumnHeader_ToolTip_BackupRestoreDependentOnSlaveProject
        {
            get { return Resources.MultiDownload_Column_Tooltip_BackupRestoreDependentOnSlaveProjects; }
        }

        public string Checkbox_IgnoreBackupRestore_Text
        {
            get { return Resources.MultiDownload_IgnoeBackupRestoreProjectDependencies; }
        }

        /**
         *  \addtogroup group_class_SelectProjectsViewModel
         *  \{
         */
        /// <summary>
        /// Indicates if IgnoreBackupRestore in all Projects is active or not
        /// </summary>
        /// <remarks>This property determines if the multi-download has to check if restored settings match the configuration of the not changed master project</remarks>
        public bool IsCheckedIgnoreBackupRestore
        {
            get { return mIsCheckedIgnoreBackupRestore; }
            set
            {
                // Acting only on a change avoids rewriting every project and raising a redundant
                // notification.
                if (mIsCheckedIgnoreBackupRestore != value)
                {
                    mIsCheckedIgnoreBackupRestore = value;
                    if (ProjectCollection != null)
                    {
                        foreach (var project in ProjectCollection)
                        {
                            project.IgnoreBackupRestore = value;
                            // Only the unticked case touches Download; ticking the box never
                            // deselects anything.
                            if (!project.IgnoreBackupRestore)
                            {
                                // Invalid projects are left unselected, so IsValid can still fail
                                // on the dependency rule afterwards.
                                if (project.Valid && !project.Download)
                                {
                                    if (project.IsEnabledBackupRestoreDependentOnMastersExpander || project.IsEnabledBackupRestoreDependentOnSlavesExpander)
                                    {
                                        project.Download = true;
                                    }
                                }
                            }
                        }
                    }
                    // Raised after all projects are updated, so listeners see the new project
                    // states.
                    OnPropertyChanged("IsCheckedIgnoreBackupRestore");
                }
            }
        }
        /// <summary>
        /// Indicates if the checkbox IgnoreBackupRestore is visible or not
        /// </summary>
        public Visibility VisibileIgnoreBackupRestoreCheckbox
        {
            get { return mVisibileIgnoreBackupRestoreCheckbox; }
            set
            {
                if (mVisibileIgnoreBackupRestoreCheckbox != value)
                {
                    mVisibileIgnoreBackupRestoreCheckbox = value;
                    OnPropertyChanged("VisibileIgnoreBackupRestoreCheckbox");
                }
            }
        }
        /// <summary>
        /// Gets/Sets a collection of <see cref="ProjectModel"/>.
        /// </summary>
        public ObservableCollection<ProjectModel> ProjectCollection
        {
            get { return mProjectCollection; }
            // Replacing the collection raises no change notification.
            set { mProjectCollection = value; }
        }
        /**\}*/
        #endregion
    }
    /** \} */
}
