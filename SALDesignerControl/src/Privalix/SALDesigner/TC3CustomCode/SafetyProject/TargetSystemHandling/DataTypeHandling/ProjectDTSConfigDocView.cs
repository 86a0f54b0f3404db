/*
 * Hosts the data type configuration editor as a Visual Studio window pane: the constructor builds
 * a view model over the document data, binds it as the data context of a WPF control and sets that
 * control as the pane's content. ActivateViewModel selects the tab matching a requested tab type
 * by walking the control's visual tree, and Dispose releases the view model before the pane
 * itself.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling.ViewModel;
using Microsoft.VisualStudio.Shell;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling.ViewModel.ProjectDTSConfigBaseTabViewModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling
{
    internal class ProjectDTSConfigDocView : WindowPane
    {
        private ProjectDTSConfigDocData mDocData;
        private ProjectDTSConfigViewModel mViewModel;
        private ProjectDTSConfigControl mControl;

        public ProjectDTSConfigDocView(ProjectDTSConfigDocData docData) : base(docData)
        {
            mDocData = docData;
            mViewModel = new ProjectDTSConfigViewModel(mDocData);
            mControl = new ProjectDTSConfigControl();
            mControl.DataContext = mViewModel;
            Content = mControl;
        }

        public void ActivateViewModel(ProjectDTSConfigViewModelTabType tabTypeToNavigateTo)
        {
            // Forces a layout pass first so templates are applied and the tab items are part of
            // the visual tree the search walks.
            mControl.UpdateLayout();
            foreach (TabItem tabItem in FindVisualChildren<TabItem>((DependencyObject)mControl.Content))
            {
                // Each header is cast to ProjectDTSConfigBaseTabViewModel, so a TabItem with
                // another header type throws InvalidCastException; every matching tab is selected.
                if (tabItem.HasHeader && tabTypeToNavigateTo == ((ProjectDTSConfigBaseTabViewModel)tabItem.Header).TabType)
                {
                    tabItem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order walk that yields each descendant of type T, including ones nested
        /// inside a match; a null root yields nothing.
        /// </summary>
        public IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The finally block runs base disposal even if the view model's Dispose throws, and
            // nulling the field keeps a second call from disposing it again.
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
    }
}
