/*
 * Shows the customize page and creates a CustomizeProjectsViewModel as its DataContext. A button
 * click takes the ProjectModel held in the clicked button's DataContext and passes it to the view
 * model to customize.
 */
using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    public partial class CustomizeProjectsView : UserControl
    {
        private CustomizeProjectsViewModel mViewModel;
        public CustomizeProjectsViewModel ViewModel
        {
            get { return this.mViewModel; }
        }


        public CustomizeProjectsView()
        {
            InitializeComponent();
            mViewModel = new CustomizeProjectsViewModel();
            DataContext = this.mViewModel;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // cast the sender to a button
            Button objButton = sender as Button;

            // check if the cast succeded
            if (objButton == null)
            {
                return;
            }

            // get the bound project
            ProjectModel pm = objButton.DataContext as ProjectModel;

            if (pm != null)
            {
                this.ViewModel.CustomizeProject(pm);
            }
        }
    }
}
