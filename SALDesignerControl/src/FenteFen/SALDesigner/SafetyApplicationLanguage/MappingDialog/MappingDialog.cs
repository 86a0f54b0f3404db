/*
 * A WPF window in which the user picks items from a tree, backed by a view model built from the
 * settings given to the constructor and used as the DataContext. Single clicks, the Space key and
 * double clicks on the tree all go through ChangeSelection, which hands the clicked item and the
 * Ctrl state to the view model and then refreshes the item count. OK copies the view model's
 * selection into SelectedItems before setting DialogResult, so a caller reads SelectedItems after
 * the dialog returns true. Size and position are written to static fields when the window closes
 * and applied to the next instance, so all dialogs in the process share them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System.Collections.Generic;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.VisualStudio;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Extensions;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
  /// <summary>
  /// Interaction logic for MappingDialog.xaml
  /// </summary>
  public partial class MappingDialog : System.Windows.Window
  {
    #region Attributes

    /// <summary>
    /// All selection state lives in this view model. The window only forwards input to it and reads
    /// the result back.
    /// </summary>
    private MappingDialogViewModel mViewModel;

    /// <summary>
    /// These fields are static, so one saved geometry is shared by every instance. The flag stays
    /// false until a dialog has closed once, so the first dialog keeps the size and placement from
    /// its XAML.
    /// </summary>
    private static bool mCanRestoreWindowSize = false;
    private static double mWindowWidth = 0.0;
    private static double mWindowHeight = 0.0;
    /// <summary>
    /// The -1 defaults are never applied, because RestoreWindowSize only runs its body after
    /// SaveWindowSize has overwritten them.
    /// </summary>
    private static double mWindowTop = -1;
    private static double mWindowLeft = -1;

    #endregion

    #region Properties

    /// <summary>
    /// A non-empty current object name gives a specific title, for example "Input1" becomes "Map
    /// Input1 to ...". A null or empty name falls back to the generic resource title.
    /// </summary>
    public string WindowTitle
    {
      get
      {
        if (!string.IsNullOrEmpty(mViewModel.FilterVariable.CurrentObjectName))
        {
          return string.Format("Map {0} to ...", mViewModel.FilterVariable.CurrentObjectName);
        }
        return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_WindowTitle;
      }
    }

    /// <summary>
    /// This and the label properties below only return localized resource strings and hold no
    /// state.
    /// </summary>
    public string FunctionBlockPortsGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_FunctionBlockPort; }
    }

    public string VariableGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_Variables; }
    }

    public string GroupPortsGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_GroupPort; }
    }

    public string SafeIoGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_SafeIo; }
    }

    public string StandardIoGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_StandardIo; }
    }

    public string InternalSafeIoGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_InternalSafeIo; }
    }

    public string InternalStandardIoGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_InternalStandardIo; }
    }

    public string LocalGroupCheckBoxLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupSelection_LocalGroup; }
    }

    public string OtherGroupsCheckBoxLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupSelection_OtherGroups; }
    }

    public string GlobalVariablesCheckBoxLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupSelection_GlobalVariableLists; }
    }

    public string UsageGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_Usage; }
    }

    public string UnusedOnlyRadioButtonLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_Usage_UnusedOnly; }
    }

    public string UsedAndUnusedRadioButtonLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_Usage_UsedAndUnused; }
    }

    public string DirectionGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_Direction; }
    }

    public string InRadioButtonLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_Direction_In; }
    }

    public string OutRadioButtonLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_Direction_Out; }
    }

    public string VariableTypeGroupHeaderName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_GroupHeader_VariableType; }
    }

    public string MatchingTypeCheckBoxLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_VariableType_MatchingType; }
    }

    public string MatchingSizeCheckBoxLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_VariableType_MatchingSize; }
    }

    public string ClearButtonLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Clear; }
    }

    public string OkButtonLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_OK; }
    }

    public string CancelButtonLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Cancel; }
    }

    public string SearchLabelName
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Search_Colon; }
    }

    public string SearchAllLevelsCheckBoxLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_SearchAllLevels; }
    }

    public string SelectedItemsCountLabel
    {
      get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.MappingDialog_SelectedItemsCount; }
    }

    /// <summary>
    /// Stays null until Ok runs, so it is only meaningful after the dialog was confirmed.
    /// </summary>
    public List<object> SelectedItems { get; private set; }

    #endregion

    #region Constructor

    public MappingDialog(MappingDialogSettings settings)
    {
      mViewModel = new MappingDialogViewModel(settings);
      // The DataContext is assigned before InitializeComponent, so bindings already find the view
      // model when the XAML is loaded.
      this.DataContext = mViewModel;
      
      this.InitializeComponent();
      // Restoring after InitializeComponent lets the saved values override the width, height and
      // position set in the XAML.
      this.RestoreWindowSize();
    }

    #endregion

    #region Event-Handler

    /// <summary>
    /// A null treeView or a click on a Grid sends null to the view model instead of the tree's
    /// SelectedItem. When the view model reports true, the container's own IsSelected is cleared
    /// and focus returns to the tree, leaving the selection to the view model. The count is
    /// refreshed in every case, whether or not the selection changed.
    /// </summary>
    private void ChangeSelection(TreeView treeView, bool gridIsOriginalSource, bool isCtrlPressed)
    {
      object selectedItem = null;
      if (treeView != null && !gridIsOriginalSource)
      {
        selectedItem = treeView.SelectedItem;
      }

      if (mViewModel.ChangeSelection(selectedItem, isCtrlPressed))
      {
        if (treeView != null)
        {
          TreeViewItem treeViewItem = treeView.GetTreeViewItem(treeView.SelectedItem);
          // No container may be found for the selected item; in that case nothing is unselected
          // and focus does not move.
          if (treeViewItem != null)
          {
            treeViewItem.IsSelected = false;
            treeView.Focus();
          }
        }
      }

      mViewModel.RefreshItemsCount();
    }

    private void ClearSelection()
    {
      // This sends a null item with Ctrl off, the same request a click on a Grid makes.
      ChangeSelection(mTreeView, true, false);
    }

    private void Ok()
    {
      // The selection is copied before DialogResult is set, because setting DialogResult on a
      // window shown with ShowDialog closes it at once.
      SelectedItems = mViewModel.GetSelection();
      DialogResult = true;
    }

    #endregion

    #region Events

    private void TreeView_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // Either Ctrl key counts, read from the keyboard state at the time the mouse button is
      // released.
      bool isCtrlPressed = (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl));
      TreeView treeView = sender as TreeView;
      // A click whose original source is a Grid is passed on as a click on no item.
      bool gridIsOriginalSource = e.OriginalSource is Grid;

      ChangeSelection(treeView, gridIsOriginalSource, isCtrlPressed);
    }

    /// <summary>
    /// Handles the mouse double click on a tree view element
    /// </summary>
    /// <param name="sender">Sending treeViewItem</param>
    /// <param name="e">Arguments</param>
    private void TreeView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      TreeView treeView = sender as TreeView;
      bool? isItemSelectable = null;

      // Select item first (goes up visual tree until something is found)
      for (DependencyObject source = e.OriginalSource as DependencyObject; source != null && !isItemSelectable.HasValue; source = VisualTreeHelper.GetParent(source))
      {
        // The walk climbs visual parents from the clicked element and stops once IsItemSelectable
        // gives a value. A DataContext that is not a BaseItemViewModel is passed in as null.
        FrameworkElement frameworkElement = source as FrameworkElement;
        if (frameworkElement != null)
        {
          isItemSelectable = mViewModel.IsItemSelectable(frameworkElement.DataContext as BaseItemViewModel);
        }
      }

      // Only a selectable item is handled. It is selected with Ctrl treated as released, and the
      // dialog closes as if OK were pressed, but only when the resulting selection is non-empty.
      if (treeView != null && isItemSelectable.HasValue && isItemSelectable.Value)
      {
        ChangeSelection(treeView, false, false);

        // Close the window
        if (mViewModel.GetSelection().Count > 0)
        {
          this.Ok();
        }
      }
    }

    private void TreeView_KeyUp(object sender, KeyEventArgs e)
    {
      // Ctrl is read on every key release, but only Space changes the selection; all other keys
      // are ignored.
      bool isCtrlPressed = (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl));

      if (e.Key == Key.Space)
      {
        TreeView treeView = sender as TreeView;
        bool gridIsOriginalSource = e.OriginalSource is Grid;

        ChangeSelection(treeView, gridIsOriginalSource, isCtrlPressed);
      }
    }

    private void mClearButton_Click(object sender, RoutedEventArgs e)
    {
      this.ClearSelection();
    }

    private void mOkButton_Click(object sender, RoutedEventArgs e)
    {
      this.Ok();
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // This runs on every close path, OK, a double-click, Cancel or the title bar, so even a
      // cancelled dialog's geometry is remembered.
      SaveWindowSize();
    }

    #endregion

    #region Helper methods

    private void RestoreWindowSize()
    {
      if (mCanRestoreWindowSize)
      {
        // Manual startup placement is needed for the restored Top and Left to take effect; any
        // other startup location would position the window itself.
        this.WindowStartupLocation = WindowStartupLocation.Manual;

        this.Width = mWindowWidth;
        this.Height = mWindowHeight;
        this.Top = mWindowTop;
        this.Left = mWindowLeft;
      }
    }
    private void SaveWindowSize()
    {
      // The values are read while the window is still open and closing, so they reflect its final
      // size and position.
      mCanRestoreWindowSize = true;
      mWindowHeight = this.Height;
      mWindowWidth = this.Width;
      mWindowTop = this.Top;
      mWindowLeft = this.Left;
    }

    #endregion
  }
}
