/*
 * Dialog for saving selected user FBs as a library. The caller builds it from the safety project
 * and the FB list, shows it, and afterwards reads OkButtonExecuted to learn whether OK closed it
 * or the user cancelled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// Interaktionslogik für SaveUserFbsAsLibView.xaml
    /// </summary>
    public partial class SaveUserFbsAsLibView : Window
    {
        private SaveUserFbsAsLibViewModel mViewModel;
        internal SaveUserFbsAsLibViewModel ViewModel { get { return mViewModel; } }
        /// <summary>
        /// Stays false unless OK is clicked, so closing any other way counts as cancel.
        /// </summary>
        public bool OkButtonExecuted { get; set; }

        public SaveUserFbsAsLibView(SafetyProjectNode spn, List<UserFbItem> userFbs)
        {
            InitializeComponent();
            mViewModel = new SaveUserFbsAsLibViewModel(spn, userFbs);
            this.DataContext = mViewModel;
            OkButtonExecuted = false;
            // OK starts disabled, so the dialog cannot be confirmed until something else enables
            // it.
            OkButton.IsEnabled = false;
        }

        private void OkButtonClick(Object sender, RoutedEventArgs e)
        {
            OkButtonExecuted = true;
            this.Close();
        }
    }
}
