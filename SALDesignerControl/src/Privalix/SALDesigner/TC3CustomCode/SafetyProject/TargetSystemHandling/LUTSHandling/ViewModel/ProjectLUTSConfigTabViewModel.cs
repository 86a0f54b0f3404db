/*
 * View model for the LUT overview tab, exposing localized labels, a list of LUT entries, and edit,
 * add and remove commands that act on the shared ProjectLUTSConfig. Each command receives the
 * control's selected items as an IList and unwraps one ProjectLUTConfigViewModel, or several for
 * remove. Add and edit open a LUTDialog and change the configuration only when the dialog returns
 * true. Each applied change calls OnChanged and raises a ListOfLuts notice so the list is rebuilt.
 * After a document reload, the parent swaps in the new configuration through
 * OnProjectLUTSConfigChanged.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ViewModel
{
    public class ProjectLUTSConfigTabViewModel : ProjectLUTSConfigBaseTabViewModel
    {
        #region Attributes

        /// <summary>
        /// The configuration every command reads and modifies; OnProjectLUTSConfigChanged replaces
        /// it.
        /// </summary>
        protected ProjectLUTSConfig mProjectLUTSConfig;

        /// <summary>
        /// Backing fields for EditLutCmd, AddLutCmd and RemoveLutCmd, created once in the
        /// constructor.
        /// </summary>
        DelegateCommand mEditLutCmd;
        DelegateCommand mAddLutCmd;
        DelegateCommand mRemoveLutCmd;

        #endregion


        #region Properties

        #region General Properties

        /// <summary>
        /// Label texts come from localized resources and are virtual, so a subclass can replace
        /// them.
        /// </summary>
        public virtual string EditButtonText
        {
            get { return Resources.GeneralStrings_Edit; }
        }

        public virtual string AddButtonText
        {
            get { return Resources.GeneralStrings_Add; }
        }

        public virtual string RemoveButtonText
        {
            get { return Resources.GeneralStrings_Remove; }
        }

        public virtual string NameHeader
        {
            get { return Resources.GeneralStrings_Name; }
        }

        public virtual string CommentHeader
        {
            get { return Resources.GeneralStrings_Comment; }
        }

        public virtual string DataHeader
        {
            get { return Resources.LUTHandling_LUTOverviewDataHeader; }
        }

        public virtual string SizeHeader
        {
            get { return Resources.LUTHandling_LUTOverviewDataSizeHeader; }
        }

        public virtual string DataTypeHeader
        {
            get { return Resources.LUTHandling_LUTOverviewDataTypeHeader; }
        }

        public virtual string LutsHeader
        {
            get { return Resources.LUTHandling_LUTOverviewGroupLabel; }
        }


        public ICommand EditLutCmd
        {
            get
            {
                return mEditLutCmd;
            }
        }

        public ICommand AddLutCmd
        {
            get
            {
                return mAddLutCmd;
            }
        }

        public ICommand RemoveLutCmd
        {
            get
            {
                return mRemoveLutCmd;
            }
        }

        #endregion

        #region Extended Properties

        /// <summary>
        /// Every read builds a new collection of new wrappers around the current configuration, so
        /// the view only sees changes after it re-reads the property on a ListOfLuts notice.
        /// </summary>
        public ObservableCollection<ProjectLUTConfigViewModel> ListOfLuts
        {
            get
            {
                ObservableCollection<ProjectLUTConfigViewModel> projectLutsList = new ObservableCollection<ProjectLUTConfigViewModel>();
                foreach (ProjectLUTConfig lutGeneralConfig in mProjectLUTSConfig.ProjectLUTS)
                {
                    projectLutsList.Add(new ProjectLUTConfigViewModel(lutGeneralConfig, mProjectLUTSConfig));
                }
                return projectLutsList;
            }
        }
        #endregion

        #endregion


        #region Constructor

        public ProjectLUTSConfigTabViewModel(ProjectLUTSConfigViewModel parentViewModel, ProjectLUTSConfig projectLUTSConfig)
            : base(parentViewModel)
        {
            TabName = Resources.LUTHandling_LUTOverviewTabName;
            TabType = ProjectLUTSConfigViewModelTabType.GeneralTab;

            //Set LUTS configuration to internal variable
            mProjectLUTSConfig = projectLUTSConfig;

            // Each command passes its parameter, the selected items, to the matching overloads;
            // Add ignores the parameter.
            mEditLutCmd = new DelegateCommand(param => Edit(param), param => CanEdit(param));
            mAddLutCmd = new DelegateCommand(param => Add(), param => CanAdd());
            mRemoveLutCmd = new DelegateCommand(param => Remove(param), param => CanRemove(param));
        }

        #endregion


        #region Overrides / New Methods

        /// <summary>
        /// Called by the parent after a document reload; it only swaps the reference, and the
        /// parent calls CompleteRefresh afterwards.
        /// </summary>
        public override void OnProjectLUTSConfigChanged(ProjectLUTSConfig projectLUTSConfig)
        {
            mProjectLUTSConfig = projectLUTSConfig;
        }


        #region Edit

        /// <summary>Processes the given edit command.</summary>
        public void Edit(object param)
        {
            // Repeats the CanEdit check, so a direct call with an unusable selection does nothing.
            if (CanEdit(param))
            {
                IList listOfItems = param as IList;
                ProjectLUTConfigViewModel config = null;

                // Only a single selected item is editable; with zero or several items config stays
                // null.
                if (listOfItems != null && listOfItems.Count == 1)
                    config = listOfItems[0] as ProjectLUTConfigViewModel;

                // Because config is declared as ProjectLUTConfigViewModel, this call binds to the
                // typed overload and does not recurse into Edit(object).
                Edit(config);
            }
        }

        /// <summary>Implements the Edit process.</summary>
        public virtual void EditImpl(ProjectLUTConfigViewModel item)
        {
            if (item != null)
            {
                // The dialog works on a clone, and its result is taken only when the dialog
                // returns true.
                LUTDialog dialog = new LUTDialog((ProjectLUTConfigViewModel)item.Clone(), mProjectLUTSConfig);

                //Open dialog
                bool? dialogResult = dialog.ShowDialog();

                // A null or false dialog result discards the edits.
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    item = dialog.GeneralConfig;
                    // Reassigning item only changes the local variable; the stored configuration
                    // is updated here, and the ListOfLuts notice rebuilds the list from it.
                    mProjectLUTSConfig.UpdateProjectLUTGeneralConfig(item.ProjectLUTConfig);

                    OnChanged();
                    OnPropertyChanged("ListOfLuts");
                }
            }
        }

        /// <summary>Processes the given edit command for the given item.</summary>
        public void Edit(ProjectLUTConfigViewModel item)
        {
            EditImpl(item);
        }

        /// <summary>True, if an edit process could be executed.</summary>
        public bool CanEdit(object param)
        {
            // Uses the same single-item unwrapping as Edit, so a multi-selection or an item of
            // another type disables the command.
            IList listOfItems = param as IList;
            ProjectLUTConfigViewModel glc = null;

            if (listOfItems != null && listOfItems.Count == 1)
                glc = listOfItems[0] as ProjectLUTConfigViewModel;

            return CanEdit(glc);
        }

        /// <summary>True, if an edit process could be executed.</summary>
        internal bool CanEdit(ProjectLUTConfigViewModel item)
        {
            return CanEditImpl(item);
        }

        /// <summary>Implements the CanEdit process.</summary>
        public virtual bool CanEditImpl(ProjectLUTConfigViewModel item)
        {
            if (item == null)
            {
                return false;
            }
            return true;
        }
        #endregion


        #region Add
        /// <summary>Processes the add command.</summary>
        protected void Add()
        {
            if (CanAdd())
            {
                ProjectLUTConfig pLutConfig = new ProjectLUTConfig();
                // The new LUT gets its ID from the handler before the dialog opens.
                pLutConfig.LUTID = mProjectLUTSConfig.ProjectLUTSConfigHandler.GetNextID();

                ProjectLUTConfigViewModel lutConfigViewModel = new ProjectLUTConfigViewModel(pLutConfig, mProjectLUTSConfig);

                LUTDialog dialog = new LUTDialog(lutConfigViewModel, mProjectLUTSConfig);

                //Open dialog
                bool? dialogResult = dialog.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    lutConfigViewModel = dialog.GeneralConfig;
                    // The entry joins the configuration only after the dialog is confirmed;
                    // cancelling drops the new LUT.
                    mProjectLUTSConfig.ProjectLUTS.Add(lutConfigViewModel.ProjectLUTConfig);

                    OnChanged();
                    OnPropertyChanged("ListOfLuts");
                }
            }
        }

        #endregion


        #region Remove

        /// <summary>Processes the remove commands.</summary>
        protected void Remove(List<ProjectLUTConfigViewModel> listOfParams)
        {
            // Each item is checked on its own, and null entries (items that were not view models)
            // are skipped.
            foreach (var item in listOfParams)
            {
                if (CanRemove(item))
                    mProjectLUTSConfig.RemoveProjectLUTGeneralConfig(item.ProjectLUTConfig);
            }

            // The notices are raised once after the whole batch, even if nothing was removed.
            OnChanged();
            OnPropertyChanged("ListOfLuts");
        }


        /// <summary>Processes the remove command.</summary>
        protected void Remove(ProjectLUTConfigViewModel param)
        {
            if (CanRemove(param))
            {
                mProjectLUTSConfig.RemoveProjectLUTGeneralConfig(param.ProjectLUTConfig);

                OnChanged();
                OnPropertyChanged("ListOfLuts");
            }
        }

        /// <summary>Processes the remove command.</summary>
        protected void Remove(object param)
        {
            // Dispatches on selection size: one item goes to the single remove, several go to the
            // batch remove, and null or an empty list does nothing.
            IList listOfItems = param as IList;

            if (listOfItems != null && listOfItems.Count == 1)
            {
                ProjectLUTConfigViewModel item = listOfItems[0] as ProjectLUTConfigViewModel;
                Remove(item);
            }
            else if (listOfItems != null && listOfItems.Count > 1)
            {
                List<ProjectLUTConfigViewModel> listOfProjectLUTs = new List<ProjectLUTConfigViewModel>();

                for (int i = 0; i < listOfItems.Count; i++)
                {
                    // The as cast turns items of another type into null, which the batch remove
                    // skips.
                    listOfProjectLUTs.Add(listOfItems[i] as ProjectLUTConfigViewModel);
                }

                Remove(listOfProjectLUTs);
            }
        }


        /// <summary>True, if an add process could be executed.</summary>
        protected bool CanAdd()
        {
            //Add should always be possible. Because the first LUT must be added in every case.
            return true;
        }

        /// <summary>True, if an remove process could be executed.</summary>
        protected bool CanRemove(object param)
        {
            IList listOfItems = param as IList;
            ProjectLUTConfigViewModel item = null;

            // A single selection is checked as in Edit; with several items, the command is enabled
            // only if every item passes.
            if (listOfItems != null && listOfItems.Count == 1)
                item = listOfItems[0] as ProjectLUTConfigViewModel;
            else if (listOfItems != null && listOfItems.Count > 1)
            {
                //Normal remove process would not work, because of the select of multiple items
                //Therefore other method will be called, which could work with multiple items
                bool canRemoveAll = true;

                for (int i = 0; i < listOfItems.Count; i++)
                {
                    // This direct cast throws InvalidCastException for an item of another type,
                    // where the single-item path returns false; once canRemoveAll is false, &&
                    // skips the remaining checks.
                    canRemoveAll = canRemoveAll && CanRemove((ProjectLUTConfigViewModel)listOfItems[i]);
                }

                return canRemoveAll;
            }

            // Also reached with null or an empty list, where item stays null and the result is
            // false.
            return CanRemove(item);
        }

        /// <summary>True, if an remove process could be executed.</summary>
        internal bool CanRemove(ProjectLUTConfigViewModel item)
        {
            if (item == null)
            {
                return false;
            }
            return true;
        }

        #endregion Remove

        #endregion
    }
}
