/*
 * A window that shows references for a safety application, built from the application, a project
 * node and document data, with a view model as its data context. Filter, clear, export and print
 * controls pass their events to the view model together with the mRoot element. A column-header
 * drag follows a fixed order: a left-button press stores startPoint, and later mouse moves measure
 * from it before asking the view model to start a drag. Drops go to the group bar or to mRoot, and
 * the view model handles each one.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ShowReferences
{
   public partial class ShowReferencesDialogViewDatagrid : Window
   {
      #region fields

      private ShowReferencesDialogViewModel mViewModel;
      /// <summary>
      /// Shared by both header button-down handlers and the header mouse-move handler. Its value is
      /// measured relative to the window root, because GetPosition is called with null.
      /// </summary>
      private Point startPoint;
      
      #endregion

      internal ShowReferencesDialogViewModel ViewModel
      {
         get { return mViewModel; }
      }

      internal ShowReferencesDialogViewDatagrid(SafetyApplication appl,
                                                        Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode spn,
                                                        SafetyApplicationLanguageDocData docData)
      {
         InitializeComponent();
         mViewModel = new ShowReferencesDialogViewModel(appl, spn, docData);
         // XAML bindings resolve against the view model only after this assignment.
         DataContext = mViewModel;
      }

      private void OkButtonClick(object sender,
                                     RoutedEventArgs e)
      {
         Close();
      }

      private void TextBox_TextChanged(object sender,
                                         System.Windows.Controls.TextChangedEventArgs e)
      {
         // Each filter control reapplies the whole filter set to mRoot, not just the control that
         // changed.
         ViewModel.UpdateFilter(mRoot);
      }

      private void ComboBox_SelectionChanged(object sender,
                                             RoutedEventArgs e)
      {
         ViewModel.UpdateFilter(mRoot);
      }


      private void CheckBox_Click(object sender, RoutedEventArgs e)
      {
         ViewModel.UpdateFilter(mRoot);
      }


      private void ClearAllFilters_Click(object sender, RoutedEventArgs e)
      {
         ViewModel.ClearAllFilters(mRoot);
      }

      private void DataGridColumnHeader_PreviewMouseMove(object sender,
                                                         MouseEventArgs e)
      {
         // Get the current mouse position
         var mousePos = e.GetPosition(null);
         // Example: start (100,100) and mouse (103,98) give diff (-3,2). With 4-pixel thresholds,
         // neither axis exceeds its limit, so no drag starts.
         var diff = startPoint - mousePos;

         // No drag starts while the view model reports a dropdown as open.
         if (e.LeftButton == MouseButtonState.Pressed && !ViewModel.IsDropDownOpen)
         {
            if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
            {
               ViewModel.DragFromDatagrid(sender, e);
            }
         }
      }


      private void GroupDescriptionsList_Drop(object sender,
                                              DragEventArgs e)
      {
         ViewModel.DropToGroupbar(sender, e);
      }


      private void MRoot_Drop(object sender, DragEventArgs e)
      {
         ViewModel.DropToDatagrid(sender, e);
      }


      private void GroupDescriptionsList_PreviewMouseMove(object sender, MouseEventArgs e)
      {

         // Unlike the header, this handler checks no distance threshold before passing the event
         // on.
         ViewModel.DragFromGroupBar(sender, e);
      }


      private void DataGridColumnHeader_PreviewMouseLeftButtonDown(object sender,
                                                                   MouseButtonEventArgs e)
      {
         startPoint = e.GetPosition(null);
      }

      private void ExportClick(object sender, RoutedEventArgs e)
      {
         ViewModel.ExportToCsv(mRoot);

      }
      
      private void Print_Click(object sender,
                               RoutedEventArgs e)
      {
         ViewModel.Print(this.mRoot);
      }

      
#region workaround for deleting of functions if query window is open       

      private void DataGridColumnHeader_PreviewMouseLeftButtonDown_1(object sender,
                                                                     MouseButtonEventArgs e)
      {
         // Stores the same start point as the other button-down handler and also gives the header
         // focus. The cast assumes the sender is a DataGridColumnHeader.
         startPoint = e.GetPosition(null);
         var columnHeader = sender as DataGridColumnHeader;
         if (!columnHeader.IsFocused)
         {
            columnHeader.Focus();
         }
      }

#endregion
   }
}
