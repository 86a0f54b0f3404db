/*
 * Hosts the multi setting editor in a shell window pane. The constructor wraps the document data
 * in a view model and a WPF control, and makes the control the pane's content. The internal
 * methods refresh the data table, select a project data row by id or cache column filters, and
 * each does nothing when a needed part is missing. Dispose releases the view model before the base
 * pane.
 */
using System.Linq;
using System.Windows;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.View;
using Microsoft.VisualStudio.Shell;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    // Document view creating UI elements for viewing.
    public class MultiSettingDocView : WindowPane
    {
        private MultiSettingDocData mDocData;
        private MultiSettingViewModel mViewModel;
        private MultiSettingControl mControl;

        public MultiSettingDocView(MultiSettingDocData docData) : base(docData)
        {
            mDocData = docData;

            // The view model gets both the document data and this pane, and the control gets the
            // document data directly, so all three share one MultiSetting.
            mViewModel = new MultiSettingViewModel(docData, this);

            mControl = new MultiSettingControl(docData);
            mControl.DataContext = mViewModel;
            Content = mControl;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (mViewModel != null)
                {
                    mViewModel.Dispose();
                    mViewModel = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        internal void Refreh()
        {
            if (mViewModel != null)
            {
                mViewModel.CompleteDataTableRefresh();
            }
        }

        internal void ActivateViewModel(int msId)
        {
            if (mControl == null)
            {
                return;
            }

            if (mViewModel == null)
            {
                return;
            }

            if (mViewModel.MultiSetting == null)
            {
                return;
            }

            if (msId < 2)
            {
                return;
            }

            // Ids below 2 have already returned, so only larger ids are looked up; if no entry
            // matches, nothing happens.
            var projectData = mViewModel.MultiSetting.ProjectDataList.FirstOrDefault(i => msId == i.Id);
            if (projectData != null)
            {
                // If the grid has no rows yet, the selection is stored on the view model to be
                // applied once loading finishes; otherwise the row is selected at once.
                if (mControl.MultiSettingDataGrid != null && mControl.MultiSettingDataGrid.Items.Count == 0)
                {
                    mViewModel.ProjectDataToSelectIfLoading = projectData;
                }
                else
                {
                    mControl.SelectRow(projectData);
                }
            }
        }

        internal void CacheColumnFilters()
        {
            if (mControl == null)
            {
                return;
            }
            mControl.CacheColumnFilters();
        }
    }
}
