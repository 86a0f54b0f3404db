/*
 * Code-behind for the target-selection page: it builds its view model from either a safety project
 * node or a tree filter, binds it as DataContext, and lets the Space key toggle the checkbox of
 * the selected tree item.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
	/// <summary>
	/// Interaction logic for SelectPhysicalTerminalPageView.xaml
	/// </summary>
	public partial class SelectPhysicalTerminalPageView : UserControl
	{
		#region Private Fields

		private SelectPhysicalTerminalPageViewModel mViewModel;

		#endregion

		#region Constructor

		internal SelectPhysicalTerminalPageView(Dictionary<string, ITcSysManager4> sysManHierarchyDict, SafetyApplicationLanguagePackage package, SafetyProjectNode spn)
		{
			InitializeComponent();
			mViewModel = new SelectPhysicalTerminalPageViewModel(sysManHierarchyDict, package, spn);
			// Bindings in the XAML resolve against this view model, which callers reach through
			// ViewModel.
			base.DataContext = mViewModel;
		}

		internal SelectPhysicalTerminalPageView(Dictionary<string, ITcSysManager4> sysManHierarchyDict, SafetyApplicationLanguagePackage package, SelectTreeFilter filter)
		{
			InitializeComponent();
			mViewModel = new SelectPhysicalTerminalPageViewModel(sysManHierarchyDict, package, filter);
			base.DataContext = mViewModel;
		}

		#endregion

		#region Public Properties

		public SelectPhysicalTerminalPageViewModel ViewModel
		{
			get
			{
				return mViewModel;
			}
		}
		#endregion

		#region EventHandler TreeView

		/// <summary>
		/// Space toggles the checkbox only when the selected item is a TargetItemViewModel that is
		/// enabled, markable and has a visible checkbox; other keys and other items are ignored.
		/// </summary>
		private void TreeView_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				TargetItemViewModel targetItemViewModel = (sender as TreeView).SelectedItem as TargetItemViewModel;
				if (targetItemViewModel != null && targetItemViewModel.IsEnabled && targetItemViewModel.IsCheckBoxMarkable && targetItemViewModel.IsCheckBoxVisible)
				{
					targetItemViewModel.IsCheckBoxMarked = !targetItemViewModel.IsCheckBoxMarked;
				}
			}
		}
		#endregion
	}
}
