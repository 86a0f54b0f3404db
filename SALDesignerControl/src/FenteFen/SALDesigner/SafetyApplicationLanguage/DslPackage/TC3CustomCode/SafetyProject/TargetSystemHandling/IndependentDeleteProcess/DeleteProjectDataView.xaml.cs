using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    /// <summary>
    /// Interaktionslogik für DeleteProjectDataView.xaml
    /// </summary>
    /// 
    public partial class DeleteProjectDataView : UserControl
    {
        #region Private Fields

        /// <summary>
        /// ViewModel that contains all the properties of the user control.
        /// </summary>
        private DeleteProjectDataViewModel mViewModel;

        /// <summary>
        /// Minimaux width of the columns
        /// </summary>
        private const double MIN_COL_WIDTH = 35;

        #endregion Private Fields

        #region Dependency Properties

        /// <summary>
        /// Attached property used to bind the secure password of the password box
        /// </summary>
        public static readonly DependencyProperty SecurePasswordProperty = DependencyProperty.RegisterAttached("SecurePassword", typeof(SecureString), typeof(DeleteProjectDataView));

        #endregion Dependency Properties

        #region Public Properties

        /// <summary>
        /// Read-only ViewModel that contains the properties of the user controls.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Setter is never called and object disposed via Dispose()")]
        public DeleteProjectDataViewModel ViewModel
        {
            get { return this.mViewModel; }
        }


        /// <summary>
        /// Label for the verified column
        /// </summary>
        public static string VerifiedLabel
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Verified;
            }
        }


        /// <summary>
        /// Label for the safety address column
        /// </summary>
        public static string SafeAddressLabel
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_FSoEAddress;
            }
        }


        /// <summary>
        /// Label for the physical device column
        /// </summary>
        public static string PhysicalDeviceLabel
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_PhysicalDevice;
            }
        }

        /// <summary>
        /// Label for the project CRC column
        /// </summary>
        public static string ProjectCrcLabel
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_ProjectCRC;
            }
        }

        /// <summary>
        /// Label for the serial number
        /// </summary>
        public static string SerialNumberLabel
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_SerialNumber;
            }
        }

        /// <summary>
        /// Label for the AMS Net ID column
        /// </summary>
        public static string AmsNetIdLabel
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_AmsNetId;
            }
        }

        /// <summary>
        /// Label for the AMS port column
        /// </summary>
        public static string AmsPortLabel
        {
            get
            {
                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_AmsPort;
            }
        }

        /// <summary>
        /// Label for tool tip "Verified" column
        /// </summary>
        public static string ToolTipVerifiedLabel
        {
            get
            {
                return String.Format("{0}:", VerifiedLabel);
            }
        }

        /// <summary>
        /// Label for tool tip "Safe Address" column
        /// </summary>
        public static string ToolTipSafeAddressLabel
        {
            get
            {
                return String.Format("{0}:", SafeAddressLabel);
            }
        }

        /// <summary>
        /// Label for tool tip "Physical Device" column
        /// </summary>
        public static string ToolTipPhysicalDeviceLabel
        {
            get
            {
                return String.Format("{0}:", PhysicalDeviceLabel);
            }
        }

        /// <summary>
        /// Label for tool tip "ProjectCRC" column
        /// </summary>
        public static string ToolTipProjectCrcLabel
        {
            get
            {
                return String.Format("{0}:", ProjectCrcLabel);
            }
        }

        /// <summary>
        /// Label for tool tip "SerialNumber" column
        /// </summary>
        public static string ToolTipSerialNumberLabel
        {
            get
            {
                return String.Format("{0}:", SerialNumberLabel);
            }
        }

        /// <summary>
        /// Label for tool tip "AmsNetID" column
        /// </summary>
        public static string ToolTipAmsNetIdLabel
        {
            get
            {
                return String.Format("{0}:", AmsNetIdLabel);
            }
        }

        /// <summary>
        /// Label for tool tip "AmsPort" column
        /// </summary>
        public static string ToolTipAmsPortLabel
        {
            get
            {
                return String.Format("{0}:", AmsPortLabel);
            }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Standard constructor
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Override methods used only for AddHandler/RemoveHandler of own user controls"),
            SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Object is disposed of via Dispose()")]
        public DeleteProjectDataView() : base()
        {
            this.InitializeComponent();
            this.mViewModel = new DeleteProjectDataViewModel();
            this.DataContext = this.mViewModel;
            // The path is the name of the attached property, "SecurePassword". It resolves against
            // the view model as Source, not against the PasswordBox.
            Binding passwordBinding = new Binding(DeleteProjectDataView.SecurePasswordProperty.Name);
            passwordBinding.Source = this.mViewModel;
            passwordBinding.ValidatesOnDataErrors = true;
            passwordBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            passwordBinding.Mode = BindingMode.TwoWay;
            // The PasswordBox cannot bind its password directly, so the attached property carries
            // the binding and its data-error validation.
            this.LoginPassword.SetBinding(DeleteProjectDataView.SecurePasswordProperty, passwordBinding);

            // The validation trick in the Loaded handler needs the bindings to be live, which they
            // are not yet inside the constructor.
            this.Loaded += LoginPageView_Loaded;
            UserNameTextBox.PreviewKeyDown += UserNameTextBox_PreviewKeyDown;
            LoginPassword.PreviewKeyDown += PasswordName_PreviewKeyDown;

            // handledEventsToo is true, so the width clamp still runs after the header thumb has
            // already marked the drag event handled.
            this.mListView.AddHandler(
        Thumb.DragDeltaEvent,
        new DragDeltaEventHandler(Thumb_DragDelta),
        true);
        }
        #endregion Constructor

        #region Private event handler

        /// <summary>
        /// Space is blocked in the login fields, so neither the user name nor the password can
        /// contain a blank.
        /// </summary>
        private void PasswordName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
                e.Handled = true;
        }

        private void UserNameTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
                e.Handled = true;
        }

        /// <summary>
        /// Handling of changing passwords entries
        /// </summary>
        /// <param name="sender">Object that called the method</param>
        /// <param name="args">Arguments of Password changed event</param>
        private void Password_Changed(object sender, RoutedEventArgs args)
        {
            PasswordBox box = sender as PasswordBox;

            if (box != null)
            {
                // Both the plain and the secure form are passed on, so the view model sees every
                // change. A null args is accepted here.
                this.mViewModel.Password = box.Password;
                this.mViewModel.SecurePassword = box.SecurePassword;
            }
        }

        /// <summary>
        /// Handling of the loaded event (called after object has been constructed and given to clients)
        /// </summary>
        /// <param name="sender">Object sent the method</param>
        /// <param name="e">Arguments of Routed event</param>
        private void LoginPageView_Loaded(object sender, RoutedEventArgs e)
        {
            // encrypt the dummy password 
            SecureString securePassword = new SecureString();
            // The view model's SecurePassword is first set to a non-empty value. The assignment
            // that follows is then always a real change, so validation runs again.
            string dummyString = "abcdef"; ;
            foreach (char c in dummyString.ToCharArray())
            {
                securePassword.AppendChar(c);
            }
            this.ViewModel.SecurePassword = securePassword;

            // An empty box leaves an empty SecureString, so the password starts out invalid.
            // Otherwise the current box content is pushed as if the user had edited it.
            if (String.IsNullOrEmpty(this.LoginPassword.Password))
            {
                this.ViewModel.SecurePassword = new SecureString();
            }
            else
            {
                this.Password_Changed(this.LoginPassword, null);
            }

            // "emulate" changing of text box text in order to trigger all validation rules
            string tmpUserLoginText = ViewModel.UserNameTextbox;
            // first change it to something different but no empty (otherwise no event is raised)
            ViewModel.UserNameTextbox = "abc";
            // then empty it again
            ViewModel.UserNameTextbox = string.Empty;
            // restore current values
            ViewModel.UserNameTextbox = tmpUserLoginText;

            // same procedure for user serial number
            string tmpSerialNumber = ViewModel.SerialNumberTextbox;
            // Works the same way as the user name above. Setting the same value again would raise
            // no change, so the field goes through a different value, then empty, and then back,
            // which makes validation run on the restored value.
            ViewModel.SerialNumberTextbox = "123";
            ViewModel.SerialNumberTextbox = string.Empty;
            ViewModel.SerialNumberTextbox = tmpSerialNumber;
        }

        /// <summary>
        /// Handling of the key down event of an used control of the list view item
        /// </summary>
        /// <param name="sender">Element, whose KeyDown event was raised</param>
        /// <param name="e">Event arguments describing if and how the key has been pressed</param>
        private void ListViewItem_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only a plain, non-repeating Space toggles the row. If the key is held down, the
                // checkbox does not flicker, and shortcut key combinations are left alone.
                if (e.Key == Key.Space && !e.IsRepeat && Keyboard.Modifiers == ModifierKeys.None)
                {
                    FrameworkElement senderElement = sender as FrameworkElement;
                    // Rows whose data is not a TargetModel are ignored. Any exception in this
                    // handler is swallowed, so a keystroke cannot crash the wizard.
                    if (senderElement != null && senderElement.DataContext is TargetModel)
                    {
                        var virtualDevice = senderElement.DataContext as TargetModel;
                        virtualDevice.CheckSerialNumber = !virtualDevice.CheckSerialNumber;
                    } // endif senderElement not null and data context is TargetModel
                } // endif keyboard
            }
            catch (Exception)
            {
            }
        } // ListViewItem_KeyDown()

        /// <summary>
        /// Handling of dragging on the list view thumbs
        /// </summary>
        /// <param name="sender">Object that called the method</param>
        /// <param name="e">Event arguments</param>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                Thumb thumb = e.OriginalSource as Thumb;
                if (thumb == null)
                    return;

                GridViewColumnHeader columnHeader = thumb.TemplatedParent as GridViewColumnHeader;
                if (columnHeader == null)
                    return;

                GridViewColumn column = columnHeader.Column;
                if (column == null)
                    return;

                // The minimum is enforced after each drag step. For example, dragging a column
                // down to 20 sets it back to 35, which keeps headers such as the checkbox column
                // clickable.
                if (column.ActualWidth < MIN_COL_WIDTH)
                {
                    // avoid too tiny columns in the "table"
                    column.Width = MIN_COL_WIDTH;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Private event handler
    }

    #region DeleteProjectDataViewModel
    /// <summary>
    /// View model of the class DeleteProjectDataView
    /// </summary>
    public class DeleteProjectDataViewModel : LoginPageViewModel
    {
        #region Private Fields

        /// <summary>
        /// List of representatives of the target collection
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TargetModel> mTargetCollection;

        #endregion Private Fields       

        #region Public Properties

        /// <summary>
        /// List of representatives of the target collection
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TargetModel> TargetCollection
        {
            // Created lazily, so the getter never returns null. IsValid can therefore enumerate it
            // without a check.
            get
            {
                if (this.mTargetCollection == null)
                {
                    this.mTargetCollection = new System.Collections.ObjectModel.ObservableCollection<TargetModel>();
                }
                return this.mTargetCollection;
            }
            set
            {
                this.mTargetCollection = value;
                this.OnPropertyChanged("TargetCollection");
            }
        }


        #region IsValid

        /// <summary>
        /// Property that indicates if the login data are valid and the serial numbers of all targets have been checked.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                
                // All() is true when the collection is empty. With no targets, only the login
                // state decides whether the page is valid.
                bool allSerialNumbers = TargetCollection.All(tc => tc.CheckSerialNumber);
                // Every condition has to hold. The login data and the password must be valid, and
                // every target's serial number must be confirmed, before the delete can go on.
                return base.mIsValid && base.mUserNameValid && base.mPasswordValid && allSerialNumbers;
            }
            set
            {
                // Only the base flag is stored here. The getter still combines it with the user
                // name, password and serial-number checks.
                this.mIsValid = value;
            }
        }
        #endregion IsValid

        /// <summary>
        /// Label for the check serial number column
        /// </summary>
        public string CheckSerialNumberLabel
        {
            get
            {
                return Resources.IndependentDelete_CheckSerialNumberLabel;
            }
        }
        #endregion Public Properties

        #region Constructor 
        /// <summary>
        /// Standard constructor
        /// </summary>
        public DeleteProjectDataViewModel() : base()
        {
        }
        #endregion Constructor
    }
    #endregion DeleteProjectDataViewModel
}
