/*
 * Backs the wizard page that lists projects for customization after a multi-download. It supplies
 * header texts and the project collection, never blocks the wizard, and forwards each customize
 * request to the project's target system configuration.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System.Collections.ObjectModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    public class CustomizeProjectsViewModel : HostWizardPageViewModelBase
    {
        private ObservableCollection<ProjectModel> mProjectCollection;

        public override bool IsValid
        {
            get
            {
                // The page's validity doesn't depend on the projects or on whether any of them
                // were customized.
                return true;
            }
            set { }
        }

        public string ColumnHeader_Text_ProjectName { get { return Resources.TargetSystem_Download_ProjectName; } }

        public string ColumnHeader_Text_PhysicalDevice { get { return Resources.GeneralStrings_PhysicalDevice; } }

        public string ColumnHeader_Text_TargetSystem { get { return Resources.GeneralStrings_TargetSystem; } }

        public string ColumnHeader_Text_Customize { get { return Resources.TargetSystem_Customize; } }

        /// <summary>
        /// This column's header text is empty.
        /// </summary>
        public string ColumnHeader_Text_CountCustomizedGroups { get { return string.Empty; } }

        /// <summary>
        /// Observable collection of projects
        /// </summary>
        public ObservableCollection<ProjectModel> ProjectCollection
        {
            get
            {
                return this.mProjectCollection;
            }
            set
            {
                this.mProjectCollection = value;
                this.OnPropertyChanged("ProjectCollection");
            }
        }


        /// <summary>
        /// Starts the customizing of the target system data of the given project
        /// </summary>
        internal void CustomizeProject(ProjectModel pm)
        {
            // Customizing runs first and the customizing info is refreshed afterwards, so the info
            // shown reflects what was just changed. The caller passes pm only when it is not null.
            pm.TargetSystemConfig.CustomizeProjectAfterMultiDownload();

            pm.UpdateCustomizingInfo();
        }
    }
}
