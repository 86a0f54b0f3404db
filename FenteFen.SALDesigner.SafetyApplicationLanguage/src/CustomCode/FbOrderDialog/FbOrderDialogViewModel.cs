using System;
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.FbOrderDialog
{
   /// <summary>
   /// Represent the MVVM Model for a FbOrder Dialog
   /// </summary>
   class FbOrderDialogViewModel : INotifyPropertyChanged
   {
      #region Class Variables
      /// <summary>
      /// Backing variable for the function block collection displayed in the dialog
      /// </summary>
      private ObservableCollection<FbOrderDialogModelItem> mFunctionBlockCollection;

      /// <summary>
      /// Backing variable for the Ok Button in the dialog
      /// </summary>
      private bool mEnableOkButton;
      #endregion



      #region Text Strings that are displayed in Dialog
      /// <summary>
      /// String displayed as Title of the dialog
      /// </summary>
      public String Dialog_Title { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_ChangeExecOfFBs; } }

      /// <summary>
      /// String displayed in the header of the network column
      /// </summary>
      public String ColumnHeader_Text_Network { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Network; } }

      /// <summary>
      /// String displayed in the header of the function block column
      /// </summary>
      public String ColumnHeader_Text_FunctionBlock { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_FunctionBlock; } }

      /// <summary>
      /// String displayed in the header of the Current Value colum
      /// </summary>
      public String ColumnHeader_Text_CurrentValue { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_CurrentValue; } }

      /// <summary>
      /// String displayed in the header of the New Value column
      /// </summary>
      public String ColumnHeader_Text_NewValue { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_NewValue; } }

      /// <summary>
      /// String displayed on OK Button
      /// </summary>
      public String Button_OK_Text { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_OK; } }

      /// <summary>
      /// String displayed on Cancel Button
      /// </summary>
      public String Button_Cancel_Text { get { return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Cancel; } }
      #endregion


      #region Accessors for View
      /// <summary>
      /// Contains a collection of the FbOrder Dialog Model Items that will be displayed in the dialog
      /// Based on FbOrderDialogModelItem, the FunctionBlockCollection is the Model for the dialog
      /// </summary>
      public ObservableCollection<FbOrderDialogModelItem> FunctionBlockCollection
      {
         get { return mFunctionBlockCollection; }
         set
         {
            // The notification fires on every assignment, even the same instance or null. Adding
            // or removing items is reported by the ObservableCollection itself; this notification
            // is needed only when the whole collection is replaced, so the view rebinds to the new
            // instance.
            mFunctionBlockCollection = value;
            OnPropertyChanged("FunctionBlockCollection");
         }
      }

      /// <summary>
      /// Property bound to the OK Button in the Dialog
      /// </summary>
      public bool EnableOkButton
      {
         get { return mEnableOkButton; }
         set
         {
            // Notifies only on a real change, so setting the same value repeatedly sends no extra
            // events to the view.
            if (mEnableOkButton != value)
            {
               mEnableOkButton = value;
               OnPropertyChanged("EnableOkButton");
            }
         }
      }
      #endregion



      #region PropertyChangedNotifications
      /// <summary>
      /// Event which is raised when a change is encountered in one of data items of the dialog
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// This method is raised whenever one of the displayed values is changed 
      /// Every control in the XAML which has a binding is monitored for changes
      /// If a change is encountered, the change is broadcasted via the PropertyChanged event
      /// to which the Dialog subscribes 
      /// </summary>
      /// <param name="propertyName"></param>
      protected virtual void OnPropertyChanged(string propertyName)
      {
         // The handler is copied to a local first, so a subscriber that unsubscribes between the
         // null check and the call cannot cause a NullReferenceException.
         PropertyChangedEventHandler handler = PropertyChanged;
         if (handler != null)
         {
            // WPF matches the name against the bound property, so it must equal the property name
            // exactly, or the view will not refresh.
            handler(this, new PropertyChangedEventArgs(propertyName));
         }       
      }
      #endregion
   }
}
