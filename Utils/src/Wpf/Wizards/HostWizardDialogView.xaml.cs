/*
 * Hosts a wizard window whose view model is built from the maximum window width and height and
 * bound as DataContext.
 */
using System;
using System.Windows;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards
{
  public partial class HostWizardDialogView : Window
  {
    #region CTORs

    public HostWizardDialogView(Int32 maxWindowWidth, Int32 maxWindowHeight)
    {      
      InitializeComponent();
      this.mViewModel = new HostWizardDialogViewModel(maxWindowWidth, maxWindowHeight);
      this.DataContext = mViewModel;
      this.Closed += new EventHandler(ClosedWindow);
    }
    #endregion CTORs
  
    #region Properties

    private HostWizardDialogViewModel mViewModel;
    public HostWizardDialogViewModel ViewModel
    {
      get { return mViewModel; }
    }

    public bool IsClosed { get; private set; }

    #endregion Properties


    #region Methods

    public void ClosedWindow(object sender, EventArgs e)
    {
      // Lets owners tell whether the window has closed, since a closed WPF Window cannot be shown
      // again.
      this.IsClosed = true;
    }


    #endregion Methods
  }
}
