/*
 * Hosts the LUTS configuration editor as a shell window pane. The constructor builds a view model
 * over the document data and a WPF control bound to it; ActivateViewModel switches the control to
 * a requested tab by walking its visual tree, and Dispose releases the view model.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.VisualStudio.Shell;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ViewModel;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ViewModel.ProjectLUTSConfigBaseTabViewModel;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling
{
	#region ProjectLUTSConfigDocView
	internal class ProjectLUTSConfigDocView : WindowPane
	{
		private ProjectLUTSConfigDocData mDocData;
		private ProjectLUTSConfigViewModel mViewModel;
		private ProjectLUTSConfigControl mControl;

		public ProjectLUTSConfigDocView(ProjectLUTSConfigDocData docData) : base(docData)
		{
			mDocData = docData;
			mViewModel = new ProjectLUTSConfigViewModel(mDocData);
			mControl = new ProjectLUTSConfigControl();
			mControl.DataContext = mViewModel;
			this.Content = mControl;
		}

		public void ActivateViewModel(ProjectLUTSConfigViewModelTabType tabTypeToNavigateTo)
		{
			// Layout is forced first so the tab items exist in the visual tree before the search.
			mControl.UpdateLayout();
			var tabs = FindVisualChildren<TabItem>((DependencyObject)mControl.Content);
			foreach(var tab in tabs)
			{
				if(tab.HasHeader)
				{
					// Every tab with a header must carry a ProjectLUTSConfigBaseTabViewModel, or
					// the cast throws; each tab whose TabType matches is selected.
					if(tabTypeToNavigateTo == ((ProjectLUTSConfigBaseTabViewModel)tab.Header).TabType)
					{
						tab.IsSelected = true;
					}
				}
			}
		}

		/// <summary>
		/// Lazy depth-first walk: each match is yielded before its own descendants, and a null root
		/// yields nothing.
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

		/// <summary>
		/// The view model is nulled after disposal so a repeated Dispose skips it, and base
		/// disposal runs even if the view model throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if(mViewModel != null)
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
	#endregion
}
