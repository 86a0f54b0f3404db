/*
 * Drives the wizard page where the user picks a target device type and the devices to use. The
 * constructor shows a loading state and runs the wizard's InitData on a BackgroundWorker. When
 * that finishes, the page announces DeviceTypes, selects the first type and clears the loading
 * state. Choosing a type rebuilds the category view models from the wizard's categories, and a
 * filtered collection view exposes them to the view. Visibility is pushed down to each tree item
 * through FilterDevices, which hides devices marked hidden unless ShowHiddenDevices is on, and
 * that choice is remembered in a static field for the next page.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
  /// <summary>
  /// View model binding into the master view, selecting the master connections to open / create.
  /// </summary>
  public class DeviceSelectionViewModel : HostWizardPageViewModelBase
  {
    private SafeMotionWizard mWizard;
    private ObservableCollection<DeviceCategoryViewModel> mCategories;
    private ICollectionView mCategoriesCollView;

    public string SelectTargetTypeLabel
    {
      get { return Resources.SafeMotionWizard_TargetTypeLabel; }
    }
    public string ShowHiddenDevicesLabel
    {
      get { return Resources.SafeMotionWizard_ShowHiddenDevices; }
    }

    public override bool IsValid
    {
      get
      {
        // The page is complete only after loading, with at least one category, a selected type and
        // at least one device selected in the wizard.
        return !IsLoading
          && mWizard != null
          && mCategories.Any()
          && SelectedDeviceType != null
          && mWizard.Devices.Any(d => d.IsSelected);
      }
      set
      {
        // Setting is refused because the value is computed anew on each read.
        throw new InvalidOperationException("Cannot set the IsValid property, because it is calculated every time it is queried.");
      }
    }

    private bool mIsLoading = false;

    public bool IsLoading
    {
      get { return mIsLoading; }
      set
      {
        if (value != mIsLoading)
        {
          mIsLoading = value;
          OnPropertyChanged("IsLoading");
        }
      }
    }

    public string[] DeviceTypes
    {
      get { return mWizard.DeviceTypes; }
    }

    public string SelectedDeviceType
    {
      get { return mWizard.SelectedDeviceType; }
      set
      {
        // The wizard's type is set before its Categories are read, since the loop builds the new
        // view models from them; the old view models are dropped first.
        if (value != this.SelectedDeviceType)
        {
          mWizard.SelectedDeviceType = value;
          mCategories.Clear();

          foreach (DeviceCategory category in mWizard.Categories)
          {
            DeviceCategoryViewModel categoryViewModel = new DeviceCategoryViewModel(category);
            mCategories.Add(categoryViewModel);
          }

          UpdateVisibility();
          this.OnPropertyChanged("SelectedDeviceType");
        }
      }
    }

    /// <summary>
    /// Static, so a new page starts with the previous page's hidden-devices choice.
    /// </summary>
    private static bool mLastRunShowHiddenDevices;

    private Boolean mShowHiddenDevices;
    public bool ShowHiddenDevices
    {
      get { return mShowHiddenDevices; }
      set
      {
        if(value != mShowHiddenDevices)
        {
          mShowHiddenDevices = value;
          mLastRunShowHiddenDevices = value;
          OnPropertyChanged("ShowHiddenDevices");
        }
        // Runs even when the value is unchanged, so assigning the same value still refreshes
        // visibility.
        UpdateVisibility();
      }
    }

    public ICollectionView Categories
    {
      get { return mCategoriesCollView; }
      private set
      {
        if (value != mCategoriesCollView)
        {
          mCategoriesCollView = value;
          OnPropertyChanged("Categories");
        }
      }
    }

    /// <summary>
    /// Constructor for the dialog view model.
    /// </summary>
    internal DeviceSelectionViewModel(SafeMotionWizard wizard)
    {
      this.DisplayName = Resources.SafeMotionWizard_SelectProjectTargetsDisplayName;
      mCategories = new OnItemsPropertyChangedReactingObservableCollection<DeviceCategoryViewModel>();

      mCategoriesCollView = CollectionViewSource.GetDefaultView(mCategories);

      // Entries that are not tree items always pass; tree items pass when the IsVisible flag set
      // by UpdateVisibility is true.
      mCategoriesCollView.Filter = x => !(x is IDeviceSelectionTreeItem) || ((IDeviceSelectionTreeItem)x).IsVisible;

      // At this point mCategories is empty, so the visibility update triggered by the setter has
      // nothing to visit.
      ShowHiddenDevices = mLastRunShowHiddenDevices;
      mWizard = wizard;

      // show the loading screen and start the initialisation in the non-UI thread
      // When the init finished in the worker thread, close the loading screen and initialise UI state
      IsLoading = true; // Activate the loading screen to have loading time

      // InitData runs off the UI thread; RunWorkerCompleted is raised through the synchronization
      // context captured when RunWorkerAsync is called.
      BackgroundWorker wrk = new BackgroundWorker();
      wrk.WorkerSupportsCancellation = false;
      wrk.WorkerReportsProgress = false;
      wrk.DoWork += Worker_DoWork;
      wrk.RunWorkerCompleted += Worker_RunWorkerCompleted;
      wrk.RunWorkerAsync();
    }

    private void Worker_DoWork(object sender, DoWorkEventArgs e)
    {
      // perform long running operations like InitData while in the new thread
      mWizard.InitData();
    }

    private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // data is loaded; reset the UI states
      OnPropertyChanged("DeviceTypes");

      BackgroundWorker wrk = sender as BackgroundWorker;
      // Handlers are detached before disposal so the worker no longer references this page.
      wrk.DoWork -= Worker_DoWork;
      wrk.RunWorkerCompleted -= Worker_RunWorkerCompleted;
      wrk.Dispose();

      // Setting the first type loads its categories; with no types FirstOrDefault gives null,
      // which changes nothing while no type is selected.
      SelectedDeviceType = this.DeviceTypes.FirstOrDefault();

      IsLoading = false;
    }

    private void UpdateVisibility()
    {
      foreach (IDeviceSelectionTreeItem item in mCategories.OfType<IDeviceSelectionTreeItem>())
      {
        item.UpdateVisibility(FilterDevices);
      }
      // Prompts WPF to re-evaluate command availability after visibility has changed.
      CommandManager.InvalidateRequerySuggested();
    }

    private bool FilterDevices(object obj)
    {
      DeviceViewModel device = obj as DeviceViewModel;
      // Anything that is not a DeviceViewModel is rejected; a device is accepted unless it is
      // hidden while ShowHiddenDevices is off.
      return device != null && (this.ShowHiddenDevices || !device.IsHiddenDevice);
    }
  }
}
