/*
 * Shows a wizard view model in a user control and closes the containing window when the view model
 * raises RequestClose. The window is looked up once the control has loaded, and the steps list is
 * kept scrolled to the current page.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards
{
  public partial class HostWizardView : UserControl
  {
    #region CTORS
    private HostWizardViewModel mViewModel;
    private Window mParentWindow;
    private HostWizardPageViewModelBase mHwpvmb;

    public HostWizardView(HostWizardViewModel hwvm)
    {
      InitializeComponent();
      this.mViewModel = hwvm;
      this.DataContext = mViewModel;
      hwvm.RequestClose += Hwvm_RequestClose;
      this.Loaded += new RoutedEventHandler(HostWizardView_Loaded);
      // This constructor left-aligns the content area; the other constructor takes the alignment
      // as an argument.
      this.UserControlArea.HorizontalAlignment = HorizontalAlignment.Left;
    }

    public HostWizardView(HostWizardViewModel hwvm, HorizontalAlignment hav)
    {
      InitializeComponent();
      this.mViewModel = hwvm;
      this.DataContext = mViewModel;
      hwvm.RequestClose += Hwvm_RequestClose;
      this.Loaded += new RoutedEventHandler(HostWizardView_Loaded);
      this.UserControlArea.HorizontalAlignment = hav;
    }
    #endregion CTORS
    
    #region Properties

    public HostWizardViewModel GetViewModel
    {
      get
      {
        return mViewModel;
      }
    }
    #endregion Properties

    #region Methods
    public void UpdateUserControlAreaHorizontalAlignment(HorizontalAlignment hav) 
    {
      UserControlArea.HorizontalAlignment = hav;
    }

    private void Hwvm_RequestClose(object sender, EventArgs e)
    {
      mParentWindow.Close();
    }

    private void HostWizardView_Loaded(object sender, RoutedEventArgs e)
    {
      // The parent window is known only once the control is in a visual tree, so it is resolved on
      // Loaded.
      this.mParentWindow = Window.GetWindow(this);
    }

    private void StepsControl_LayoutUpdated(object sender, EventArgs e)
    {
      // LayoutUpdated fires on every layout pass, so the view scrolls only when the current page
      // differs by reference from the page it last scrolled to.
      if( mHwpvmb == null || ( mHwpvmb != null && ( object )mHwpvmb != ( object )mViewModel.CurrentPage))
      { 
        StepsControl.ScrollIntoView(this.mViewModel.CurrentPage);
        mHwpvmb = mViewModel.CurrentPage;
      }
    }
    #endregion Methods
  }
}
