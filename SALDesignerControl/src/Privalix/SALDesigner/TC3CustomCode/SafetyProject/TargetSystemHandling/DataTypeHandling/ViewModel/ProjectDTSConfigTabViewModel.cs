/*
 * Provides the general tab that lists project data types and lets the user add, edit or remove
 * them through dialogs and bound commands. A static factory checks its arguments and builds the
 * tab. The constructor subscribes to the configuration's list-changed event, so both model changes
 * and confirmed dialogs end in OnChanged and a ListOfDts notification. OnChanged marks the
 * document changed through the parent, and the notification makes the view rebuild its list. Edit
 * and Remove take the view's selection as an IList and act only when exactly one non-base-type
 * entry is selected, while Add is always allowed.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling.ViewModel
{
    #region ProjectDTSConfigTabViewModel

    /// <summary>
    /// Throws ArgumentNullException for either null argument, so a tab never starts without a
    /// parent or a configuration.
    /// </summary>
    public static class ProjectDTSConfigTabViewModelFactory
    {
        public static ProjectDTSConfigTabViewModel CreateGeneralProjectDTSConfigTabViewModel(ProjectDTSConfigViewModel parentViewModel, 
            ProjectDTSConfig projectDTSConfig)
        {
            if (parentViewModel == null)
            {
                throw new ArgumentNullException(nameof(parentViewModel));
            }
            if (projectDTSConfig == null)
            {
                throw new ArgumentNullException(nameof(projectDTSConfig));
            }
            return new ProjectDTSConfigTabViewModel(parentViewModel, projectDTSConfig);
        }
    }

    public class ProjectDTSConfigTabViewModel : ProjectDTSConfigBaseTabViewModel
    {
        #region constructors

        public ProjectDTSConfigTabViewModel(ProjectDTSConfigViewModel parentViewModel, ProjectDTSConfig projectDTSConfig) : base(parentViewModel)
        {
            TabName = Resources.DTHandling_DTOverviewTabName;
            TabType = ProjectDTSConfigViewModelTabType.GeneralTab;
            mProjectDTSConfig = projectDTSConfig;
            // List changes made by the model itself, not only by this tab's dialogs, then refresh
            // the view and mark the document changed.
            mProjectDTSConfig.ProjectDTSListChanged += MProjectDTSConfig_ProjectDTSListChanged;
            // Each command forwards its raw parameter, typically the selection list, to the object
            // overloads below. The can-execute delegates enable or disable the bound buttons.
            mEditDtCmd = new DelegateCommand(param =>
            { Edit(param); }, param => CanEdit(param));
            mAddDtCmd = new DelegateCommand(param =>
            { Add(param); }, param => CanAdd(param));
            mRemoveDtCmd = new DelegateCommand(param =>
            { Remove(param); }, param => CanRemove(param));
        }

        /// <summary>
        /// Mirrors the dialog paths: marks the document changed through the parent chain and tells
        /// bindings to reread ListOfDts.
        /// </summary>
        private void MProjectDTSConfig_ProjectDTSListChanged(object sender, EventArgs e)
        {
            OnChanged();
            OnPropertyChanged(nameof(ListOfDts));
        }

        #endregion constructors

        #region method overrides

        /// <summary>
        /// The reference is replaced and the list-changed subscription moves to the new
        /// configuration object.
        /// </summary>
        public override void OnProjectDTSConfigChanged(ProjectDTSConfig projectDTSConfig)
        {
            // Detaching from the old object first stops it from raising refreshes into this tab. A
            // null argument leaves the tab with no subscription.
            if (mProjectDTSConfig != null)
            {
                mProjectDTSConfig.ProjectDTSListChanged -= MProjectDTSConfig_ProjectDTSListChanged;
            }
            mProjectDTSConfig = projectDTSConfig;
            if (mProjectDTSConfig != null)
            {
                mProjectDTSConfig.ProjectDTSListChanged += MProjectDTSConfig_ProjectDTSListChanged;
            }
        }

        #endregion method overrides

        #region properties

        protected ProjectDTSConfig mProjectDTSConfig;

        public virtual string EditButtonText => Resources.GeneralStrings_Edit;

        public virtual string AddButtonText => Resources.DTHandling_DTOverviewDataAddButtonText;

        public virtual string RemoveButtonText => Resources.GeneralStrings_Remove;

        /// <summary>
        /// Builds a fresh collection on every read, with project-specific types first and base
        /// types after. Changing the returned collection does not change the configuration, and the
        /// view only refreshes when PropertyChanged is raised for this name.
        /// </summary>
        public ObservableCollection<ProjectDTGeneralConfig> ListOfDts
        {
            get
            {
                var list = new ObservableCollection<ProjectDTGeneralConfig>();
                foreach (var item in mProjectDTSConfig.ProjectDTSList)
                {
                    list.Add(item);
                }

                foreach (var item in mProjectDTSConfig.ProjectBaseDTSList)
                {
                    list.Add(item);
                }

                return list;
            }
        }

        #endregion properties

        #region commands

        public ICommand EditDtCmd { get { return mEditDtCmd; } }
        private readonly DelegateCommand mEditDtCmd;

        public ICommand AddDtCmd { get { return mAddDtCmd; } }
        private readonly DelegateCommand mAddDtCmd;

        public ICommand RemoveDtCmd { get { return mRemoveDtCmd; } }
        private readonly DelegateCommand mRemoveDtCmd;
        #endregion commands

        #region methods

        #region Edit

        /// <summary>
        /// Resolves the selection to one item. A list with exactly one element yields that element,
        /// while an empty list, two selected rows or a non-list parameter yields null, which
        /// CanEdit rejects.
        /// </summary>
        public void Edit(object param)
        {
            if (CanEdit(param))
            {
                var list = param as IList;
                ProjectDTGeneralConfig item = null;

                if (list != null && list.Count == 1)
                {
                    item = list[0] as ProjectDTGeneralConfig;
                }

                Edit(item);
            }
        }

        /// <summary>
        /// Overridable hook. The dialog works on the item itself, so only a result of true triggers
        /// the change notification, while false or no result leaves everything as is.
        /// </summary>
        public virtual void EditImpl(ProjectDTGeneralConfig item)
        {
            if (item != null)
            {
                var dialog = new DTEditDialog(item);
                var dialogResult = dialog.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    OnChanged();
                    OnPropertyChanged("ListOfDts");
                }
            }
        }

        /// <summary>
        /// Candidates come from the configuration's type system and feed the Add dialog.
        /// </summary>
        private List<ProjectDTGeneralConfig> GetListOfCandidates()
        {
            return mProjectDTSConfig.TypeSystem.GetListOfDTSCandidates();
        }

        public void Edit(ProjectDTGeneralConfig item)
        {
            EditImpl(item);
        }

        public bool CanEdit(object param)
        {
            var list = param as IList;
            ProjectDTGeneralConfig item = null;

            if (list != null && list.Count == 1)
            {
                item = list[0] as ProjectDTGeneralConfig;

            }
            return CanEdit(item);
        }

        internal bool CanEdit(ProjectDTGeneralConfig item)
        {
            return CanEditImpl(item);
        }

        /// <summary>
        /// Base types appear in the list but are never editable. Subclasses may change this rule by
        /// overriding.
        /// </summary>
        public virtual bool CanEditImpl(ProjectDTGeneralConfig item)
        {
            if (item == null)
            {
                return false;
            }

            if (item.IsBaseType)
            {
                return false;
            }

            return true;
        }
        #endregion Edit

        #region Add

        /// <summary>
        /// Each type chosen in the dialog is added in turn. Notification happens once after the
        /// loop, and only when the dialog was confirmed.
        /// </summary>
        protected void Add(object param)
        {
            if (CanAdd(param))
            {
                var dialog = new DTDialog(GetListOfCandidates());
                var dialogResult = dialog.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    foreach (var item in dialog.ListOfChosenDts)
                    {
                        mProjectDTSConfig.AddDataType(item);
                    }
                    OnChanged();
                    OnPropertyChanged("ListOfDts");
                }
            }
        }
        #endregion Add
        #region Remove

        /// <summary>
        /// Re-checks CanRemove, so a null or base-type item is ignored even when this is called
        /// directly.
        /// </summary>
        protected void Remove(ProjectDTGeneralConfig param)
        {
            if (CanRemove(param))
            {
                mProjectDTSConfig.RemoveProjectDTGeneralConfig(param);
                OnChanged();
                OnPropertyChanged("ListOfDts");
            }
        }

        /// <summary>
        /// Example: a selection of one project type resolves to that item and removes it. A
        /// selection of two items resolves to null, and the typed overload does nothing.
        /// </summary>
        protected void Remove(object param)
        {
            var list = param as IList;
            ProjectDTGeneralConfig item = null;

            if (list != null && list.Count == 1)
            {
                item = list[0] as ProjectDTGeneralConfig;
            }

            Remove(item);
        }

        /// <summary>
        /// Add never depends on the selection, so its button stays enabled whenever the command is
        /// bound.
        /// </summary>
        protected bool CanAdd(object param)
        {
            return true;
        }

        protected bool CanRemove(object param)
        {
            var list = param as IList;
            ProjectDTGeneralConfig item = null;

            if (list != null && list.Count == 1)
            {
                item = list[0] as ProjectDTGeneralConfig;
            }
            return CanRemove(item);
        }

        /// <summary>
        /// Same rule as CanEditImpl but not overridable: null and base types cannot be removed.
        /// </summary>
        internal bool CanRemove(ProjectDTGeneralConfig item)
        {
            return !(item == null || item.IsBaseType);
        }
        #endregion Remove
        #endregion methods
    }
    #endregion ProjectDTSConfigTabViewModel
}
