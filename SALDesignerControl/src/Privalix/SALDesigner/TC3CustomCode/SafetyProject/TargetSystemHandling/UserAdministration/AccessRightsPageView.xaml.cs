/*
 * Code-behind for a WPF control that builds its own AccessRightsPageViewModel when constructed,
 * sets it as the data context for the XAML bindings, and exposes that instance read-only.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class AccessRightsPageView : UserControl
    {
        /// <summary>
        /// Assigned only in the constructor, so ViewModel returns the instance given to DataContext
        /// there.
        /// </summary>
        private AccessRightsPageViewModel mViewModel;

        public AccessRightsPageViewModel ViewModel
        {
            get
            {
                return mViewModel;
            }
        }
       
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessRightsPageView"/> class.
        /// </summary>
        public AccessRightsPageView()
        {
            InitializeComponent();
            mViewModel = new AccessRightsPageViewModel();
            // Set after InitializeComponent so the bindings declared in XAML resolve against this
            // view model.
            DataContext = mViewModel;
        }
    }
}
