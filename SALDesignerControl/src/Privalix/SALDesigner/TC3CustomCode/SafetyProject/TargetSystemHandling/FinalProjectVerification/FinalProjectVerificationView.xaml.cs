/*
 * WPF user control for the final project verification step; its code-behind only connects a view
 * model. The parameterless constructor creates a fresh one, and the other constructor takes one
 * supplied by the caller and makes it the binding source.
 */
using System.Windows;
using System.Windows.Controls;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification
{
    /// <summary>
    /// Interaktionslogik für FinalProjectVerificationView.xaml
    /// </summary>
    public partial class FinalProjectVerificationView : UserControl
    {
        public FinalProjectVerificationViewModel ViewModel { get; set; }

        /// <summary>Constructor</summary>
        public FinalProjectVerificationView() :
            this(new FinalProjectVerificationViewModel())
        {
        }

        /// <summary>Constructor</summary>
        /// <param name="viewModel">The ViewModel for this view.</param>
        public FinalProjectVerificationView(FinalProjectVerificationViewModel viewModel)
        {
            this.InitializeComponent();

            ViewModel = viewModel;
            // Child elements inherit this DataContext, so bindings declared in the XAML resolve
            // against the view model.
            this.DataContext = ViewModel;
        }
    }
}
