/*
 * A WPF window that creates its own view model after InitializeComponent and sets it as
 * DataContext, so the XAML bindings read from that instance; the OK button only closes the window.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DisplayDataSetCrcsDialog
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Display dialog for displaying the configuration crcs of all data sets.
    /// </summary>
    public partial class DisplayDataCrcsDialogView : Window
    {
        #region Private Fields

        private DisplayDataCrcsDialogViewModel mViewModel;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Exposes the instance the bindings use, letting code in the same assembly fill it before
        /// the window is shown.
        /// </summary>
        internal DisplayDataCrcsDialogViewModel ViewModel
        {
            get { return mViewModel; }
        }
        #endregion Public Properties

        #region Constructors

        public DisplayDataCrcsDialogView()
        {
            this.InitializeComponent();
            this.mViewModel = new DisplayDataCrcsDialogViewModel();
            this.DataContext = this.mViewModel;
        }

        #endregion Constructors

        #region Event Handlers


        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion Event Handlers
    }
}
