/*
 * Hosts the WPF group configuration control in a Visual Studio window pane. The pane is built on
 * the document data, which also acts as its service provider, and wraps that data in a view model
 * set as the control's data context. A tab can be selected by its type by walking the control's
 * visual tree. Disposing the pane disposes the view model before the base pane.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.View;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel;
using Microsoft.VisualStudio.Shell;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;

internal class GroupConfigDocView : WindowPane
{
    private GroupConfigDocData mDocData;

    private GroupConfigViewModel mViewModel;

    private GroupConfigControl mControl;

    public GroupConfigDocView(GroupConfigDocData docData)
        : base(docData)
    {
        mDocData = docData;
        mViewModel = new GroupConfigViewModel(mDocData);
        mControl = new GroupConfigControl();
        mControl.DataContext = mViewModel;
        Content = mControl;
    }

    public void ActivateViewModel(GroupConfigBaseTabViewModel.GroupConfigViewModelTabType tabTypeToNavigateTo)
    {
        // The layout is forced first so the tab items exist in the visual tree before the search
        // runs.
        mControl.UpdateLayout();
        foreach (TabItem item in FindVisualChildren<TabItem>((DependencyObject)mControl.Content))
        {
            // Every matching tab gets selected. Each header must be a GroupConfigBaseTabViewModel,
            // or the cast throws.
            if (item.HasHeader && tabTypeToNavigateTo == ((GroupConfigBaseTabViewModel)item.Header).TabType)
            {
                item.IsSelected = true;
            }
        }
    }

    /// <summary>
    /// Walks the tree lazily, depth-first, yielding a parent before its descendants. A null start
    /// yields nothing.
    /// </summary>
    public IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
    {
        if (!(depObj == null))
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                if (child != null && child is T)
                {
                    yield return (T)child;
                }
                foreach (T item in FindVisualChildren<T>(child))
                {
                    yield return item;
                }
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The finally ensures the base pane is disposed even if the view model's Dispose throws.
        // Clearing the field makes a second call skip it.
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
