/*
 * Backs the general tab of the group configuration editor by exposing localized label texts from
 * Resources and reading and writing the general settings of a held GroupConfig. The MapDiag and
 * MapState setters write straight into that GroupConfig, raise a property-change notification and
 * then call OnChanged, which passes the change up to the parent view model. OnGroupConfigChanged
 * swaps the held instance. The static factory checks both arguments for null and builds the
 * general, ports or process-image tab view models.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    /// <summary>
    /// ViewModel for General Group Configuration
    /// </summary>
    public class GroupConfigTabViewModel : GroupConfigBaseTabViewModel
    {
        #region Fields

        /// <summary>
        /// GroupConfig instance to be modified
        /// </summary>
        protected GroupConfig mGroupConfig;

        #endregion

        public string InfoDataMappingHeader
        {
            get
            {
                return Resources.GroupConfigEditor_GroupGeneralConfig_GroupHeaderInfo;
            }
        }

        public string GroupOrderIdLabel
        {
            get
            {
                return Resources.GroupConfigEditor_GroupOderIdLabel;
            }
        }

        public string MapDiagLabel
        {
            get
            {
                return Resources.GroupConfigEditor_MapDiagLabel;
            }
        }

        public string MapStateLabel
        {
            get
            {
                return Resources.GroupConfigEditor_MapStateLabel;
            }
        }

        public string GroupOrderId
        {
            get
            {
                // Read-only: the number is turned into text for display, and there is no setter,
                // so the view cannot edit it.
                return mGroupConfig.GroupGeneralConfig.GroupOrderId.ToString();
            }
        }

        public bool MapDiag
        {
            get
            {
                return mGroupConfig.GroupGeneralConfig.MapDiag;
            }
            set
            {
                // The model is updated before the notification, so a view that reads MapDiag in
                // response gets the new value; OnChanged then tells the parent that the
                // configuration was modified.
                mGroupConfig.GroupGeneralConfig.MapDiag = value;
                OnPropertyChanged("MapDiag");
                this.OnChanged();
            }
        }

        public bool MapState
        {
            get
            {
                return mGroupConfig.GroupGeneralConfig.MapState;
            }
            set
            {
                // Same order as in MapDiag: write the model, notify bound views, then tell the
                // parent view model.
                mGroupConfig.GroupGeneralConfig.MapState = value;
                OnPropertyChanged("MapState");
                this.OnChanged();
            }
        }

        #region Constructors

        /// <summary>
        /// Constructor for GroupConfigTabViewModel
        /// </summary>
        /// <param name="parentViewModel">GroupConfigViewModel for the current TabView</param>
        /// <param name="groupConfig">GroupConfig instance to be modified when user triggers a property change</param>
        public GroupConfigTabViewModel(GroupConfigViewModel parentViewModel, GroupConfig groupConfig)
            : base(parentViewModel)
        {
            // The tab title comes from the resource class, and TabType marks this instance as the
            // general tab.
            TabName = Resources.GroupConfigEditor_GroupConfigTabName;
            TabType = GroupConfigViewModelTabType.GeneralTab;

            this.mGroupConfig = groupConfig;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Only replaces the reference; no property-change notification is raised here.
        /// </summary>
        public override void OnGroupConfigChanged(GroupConfig groupConfig)
        {
            this.mGroupConfig = groupConfig;
        }

        #endregion
    }

    /// <summary>
    /// Each method checks parentViewModel first and then groupConfig, and throws
    /// ArgumentNullException naming the first one that is null. The ports and process-image methods
    /// return the base tab type, while the general one returns the concrete
    /// GroupConfigTabViewModel.
    /// </summary>
    public static class GroupConfigTabViewModelFactory
    {
        #region public methods

        public static GroupConfigTabViewModel CreateGeneralGroupConfigTabViewModel(GroupConfigViewModel parentViewModel, GroupConfig groupConfig)
        {
            if (parentViewModel == null)
            {
                throw new System.ArgumentNullException("parentViewModel");
            }

            if (groupConfig == null)
            {
                throw new System.ArgumentNullException("groupConfig");
            }

            return new GroupConfigTabViewModel(parentViewModel, groupConfig);
        }

        public static GroupConfigBaseTabViewModel CreateGroupPortsTabViewModel(GroupConfigViewModel parentViewModel, GroupConfig groupConfig)
        {
            if (parentViewModel == null)
            {
                throw new System.ArgumentNullException("parentViewModel");
            }

            if (groupConfig == null)
            {
                throw new System.ArgumentNullException("groupConfig");
            }

            return new GroupPortsTabViewModel(parentViewModel, groupConfig);
        }

        public static GroupConfigBaseTabViewModel CreateGroupProcessImageTabViewModel(GroupConfigViewModel parentViewModel, GroupConfig groupConfig)
        {
            if (parentViewModel == null)
            {
                throw new System.ArgumentNullException("parentViewModel");
            }

            if (groupConfig == null)
            {
                throw new System.ArgumentNullException("groupConfig");
            }

            return new GroupProcessImageTabViewModel(parentViewModel, groupConfig);
        }

        #endregion
    }
}
