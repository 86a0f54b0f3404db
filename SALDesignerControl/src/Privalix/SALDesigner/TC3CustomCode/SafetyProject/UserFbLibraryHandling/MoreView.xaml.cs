/*
 * Hosts a window that shows one UserFbLibrary: the constructor wraps the library in a
 * MoreViewModel and makes it the data context for the XAML bindings.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;
using System.Windows;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling
{
    /// <summary>
    /// Interaction logic for MoreView.xaml
    /// </summary>
    public partial class MoreView : Window
    {
        private MoreViewModel mViewModel;
        internal MoreViewModel ViewModel
        {
            get
            {
                return mViewModel;
            }
        }

        public MoreView(UserFbLibrary ufbLib)
        {
            InitializeComponent();

            mViewModel = new MoreViewModel(ufbLib);
            DataContext = mViewModel;
        }
    }
}
