/*
 * Hosts a Windows Forms property page that reads a safety controller's user list through the
 * target system handler and opens modal WPF wizards to add users, delete users, change a password
 * or change access rights. Initialize must be called with the project node before the page is
 * used. It subscribes to handler events that keep the device texts and button states current, and
 * Dispose removes those subscriptions. Each button click checks reachability, may ask for
 * confirmation when the target is running, then builds a wizard whose pages are paired with
 * callbacks. The callbacks log in on the device, download a user data set and publish a logout,
 * sharing the login page's name and password through fields.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using global::TwinCAT.Ads;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
    using TCatSysManagerLib;

    /// <summary>
    /// Class for the graphical user interface for user administration.
    /// </summary>
    public class UserAdministrationPropertyPageControl : UserControl
    {
        /// <summary>
        /// The login page view.
        /// </summary>
        private LoginPageView mLoginPageView;

        /// <summary>
        /// The login page view model, that belongs to the login page view.
        /// </summary>
        private LoginPageViewModel mLoginPageViewModel;

        /// <summary>
        /// The add user view, that is used using a target device witout user acccess rights support.
        /// </summary>
        private AddUserWithoutAccessRightsPageView mAddUserWithoutAccessRightsPageView;

        /// <summary>
        /// The view model for the add user page without user access rights, that belongs to the add user view,
        /// that is used using a target device without user access rights support.
        /// </summary>
        private AddUserWithoutAccessRightsPageViewModel mAddUserWithoutAccessRightsPageViewModel;

        /// <summary>
        /// The add user view, that is used using a target device with user acccess rights support.
        /// </summary>
        private AddUserWithAccessRightsPageView mAddUserWithAccessRightsPageView;

        /// <summary>
        /// The view model for the add user page with user access rights, that belongs to the add user view,
        /// that is used using a target device with user access rights support.
        /// </summary>
        private AddUserWithAccessRightsPageViewModel mAddUserWithAccessRightsPageViewModel;

        /// <summary>
        /// The host wizard view window.
        /// </summary>
        private HostWizardDialogView mHostWizardDialogWindow;

        /// <summary>
        /// The host wizard view model, that belongs to the host wizard view.
        /// </summary>
        private HostWizardViewModel mHostWizardViewModel;

        /// <summary>
        /// The change user access rights view.
        /// </summary>
        private ChangeUserAccessRightsPageView mChangeUserAccessRightsPageView;

        /// <summary>
        /// The view model for the change user access rights, that belongs to the change user access rights view.
        /// </summary>
        private ChangeUserAccessRightsPageViewModel mChangeUserAccessRightsPageViewModel;

        /// <summary>
        /// The Father of this control.
        /// The Parent is actually the parent control.
        /// The display parent is the parent window.
        /// We don’t want to use the display parent, because this could be the VS environment.
        /// </summary>
        private UserAdministrationPropertyPage mFather;

        /// <summary>
        /// The safety project node.
        /// </summary>
        private SafetyProjectNode mProjectNode;

        /// <summary>
        /// The local instance of the error list handling class.
        /// </summary>
        private ErrorListHandler mErrorHandler;

        /// <summary>
        /// The user name of the administrator.
        /// </summary>
        private const string ADMINISTRATOR = "Administrator";

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAdministrationPropertyPageControl"/> class.
        /// </summary>
        /// <param name="father">the father of this control</param>
        public UserAdministrationPropertyPageControl(UserAdministrationPropertyPage father)
        {
            // Stored before InitializeComponent so that Initialize can later call SetDirty(false)
            // on the owning page.
            this.mFather = father;
            // Creates the designer controls; every label and button assignment below depends on
            // it, since those fields are null until it has run.
            this.InitializeComponent();

            // Set the texts of the labels to the resx string
            this.mUserListLabel.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_UserList;
            // The designer texts are replaced by localized resource strings at runtime, so the
            // English texts in InitializeComponent only appear in the designer.
            this.mGetUserListButton.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_GetUserList;
            this.mAddUserButton.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_AddUsers;
            this.mDeleteUserButton.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_DeleteUsers;
            this.mChangePassButton.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_ChangePassword;
            // label10, label4 and label1 caption the physical device, serial number and target
            // system text boxes, matching their positions in the layout.
            this.label10.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_PhysicalDevice_Colon;
            this.label4.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_SerialNumber_Colon;
            this.label1.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_TargetSystem_Colon;
            // The text is set even though Initialize or the config-changed handler may hide this
            // button later.
            this.mChangeAccessRightsButton.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_ChangeAccessRights;
        }

        /// <summary>
        /// Initialize the datas from the SafeProject.
        /// </summary>
        /// <param name="safetyProjectNode">the current instance of the safety project node </param>
        internal void Initialize(SafetyProjectNode safetyProjectNode)
        {
            // Precondition for the whole page: every click handler and event handler reads
            // mProjectNode, so Initialize must run before the user interacts with the control.
            this.mProjectNode = safetyProjectNode;
            this.mErrorHandler = safetyProjectNode.ErrorListHandler;

            // Only the HSafetyPLC target type is handled; for any other type the text boxes stay
            // empty, no events are subscribed and the dirty flag is left as it is.
            switch (this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.TargetSystemType)
            {
            case TargetSystemTypeEnum.HSafetyPLC:
                {
                    // Fills the device texts and resets the button states before the subscriptions
                    // below, so the first display does not wait for an event.
                    this.InitializeComponentsWithValues();

                    // Devices without access-right support hide the button here;
                    // TargetSystemHandler_TargetSystemConfigChanged re-evaluates visibility in
                    // both directions when the configuration is saved.
                    if (!((TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig).IsSupportedUserAccessRight)
                    {
                        this.mChangeAccessRightsButton.Visible = false;
                    }

                    // These three subscriptions keep the page in step with the handler;
                    // OnDisposing removes exactly these three, so any new subscription has to be
                    // removed there too.
                    this.mProjectNode.TargetSystemHandler.Saved += new EventHandler<TargetSystemConfigSavedEventArgs>(this.TargetSystemHandler_TargetSystemConfigChanged);
                    this.mProjectNode.TargetSystemHandler.OnlineViewStateChanged += new EventHandler<OnlineViewStateChangedEventArgs>(this.TargetSystemHandler_OnlineViewStateChanged);
                    this.mProjectNode.TargetSystemHandler.ActiveTargetDeviceChanged += new EventHandler<ActiveTargetDeviceChangedEventArgs>(this.TargetSystemHandler_ActiveTargetDeviceChanged);
                    // Filling the page is not a user edit, so the owning property page is marked
                    // clean afterwards.
                    this.mFather.SetDirty(false);
                    break;
                }
            }
        }

        /// <summary>
        /// An event handler to unsubscribe registered events, when property page view is closed.
        /// </summary>
        /// <param name="disposing">
        /// True, for deleting the instance.
        /// </param>
        protected void OnDisposing(bool disposing)
        {
            // The null checks cover a control that is disposed without Initialize having run, or
            // whose project node has no handler.
            if (this.mProjectNode != null && this.mProjectNode.TargetSystemHandler != null)
            {
                // Removing with a freshly created delegate works because delegates compare equal
                // when they wrap the same method on the same instance; removing a handler that was
                // never added, as for non-HSafetyPLC projects, has no effect.
                this.mProjectNode.TargetSystemHandler.Saved -= new EventHandler<TargetSystemConfigSavedEventArgs>(this.TargetSystemHandler_TargetSystemConfigChanged);
                this.mProjectNode.TargetSystemHandler.OnlineViewStateChanged -= new EventHandler<OnlineViewStateChangedEventArgs>(this.TargetSystemHandler_OnlineViewStateChanged);
                this.mProjectNode.TargetSystemHandler.ActiveTargetDeviceChanged -= new EventHandler<ActiveTargetDeviceChangedEventArgs>(this.TargetSystemHandler_ActiveTargetDeviceChanged);
            }
        }

        /// <summary>
        /// Initializes the components with the values.
        /// </summary>
        private void InitializeComponentsWithValues()
        {
            // Callers must make sure the active config is a TargetSystemConfigHSafetyPLC;
            // Initialize calls this method only in that branch.
            TargetSystemConfigHSafetyPLC tSettings = this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig as TargetSystemConfigHSafetyPLC;

            // Get User List depends on addresses and online state, while the other four buttons
            // stay disabled until a user in a freshly read list is selected.
            this.UpdateGetUserListButtonEnable();
            this.DisableAddDeleteChangeButtons();

            this.mTargetSystemTextbox.Text = tSettings.TargetSystemSubType.ToString();

            // A serial number of -1 is shown as the not-available text; any other value, including
            // 0, is shown as a number.
            if (tSettings.SerialNumber == -1)
            {
                this.mSerialNumberTextBox.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_ValueNotAvailable;
            }
            else
            {
                this.mSerialNumberTextBox.Text = tSettings.SerialNumber.ToString();
            }

            // An empty object name shows the not-available text; a non-empty name is trimmed
            // first, so a name made only of spaces appears as an empty box.
            if (tSettings.TargetSystemObjectName != string.Empty)
            {
                this.mChosenTerminalTextBox.Text = tSettings.TargetSystemObjectName.Trim();
            }
            else
            {
                this.mChosenTerminalTextBox.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_ValueNotAvailable;
            }

            // Repaints at once so the new texts are visible immediately.
            this.Refresh();
        }

        /// <summary>
        /// Updates the ui and enables or disables the GetUserListButton after a terminal or chain was selected or hardware verification check was done.
        /// </summary>
        /// <param name="sender">object that sends the event</param>
        /// <param name="e">events arguments</param>
        public void TargetSystemHandler_TargetSystemConfigChanged(object sender, EventArgs e)
        {
            // It is subscribed only from the HSafetyPLC branch of Initialize, and the cast expects
            // the active config to still be of that type.
            TargetSystemConfigHSafetyPLC tSettings = (TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
            // ListView.Clear removes items and columns, so a list read from the previous device
            // disappears and has to be fetched again with Get User List.
            this.mUserListListView.Clear();

            // Visibility follows the device's access-right support both ways, unlike Initialize,
            // which only hides the button.
            if (tSettings.IsSupportedUserAccessRight)
            {
                this.mChangeAccessRightsButton.Visible = true;
            }
            else
            {
                this.mChangeAccessRightsButton.Visible = false;
            }

            this.mTargetSystemTextbox.Text = tSettings.TargetSystemSubType.ToString();

            // Here the object id decides: -1 puts the not-available text in both boxes, otherwise
            // the name is shown untrimmed together with the serial number.
            if (tSettings.TargetSystemObjectId == -1)
            {
                this.mChosenTerminalTextBox.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_ValueNotAvailable;
                this.mSerialNumberTextBox.Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_ValueNotAvailable;
            }
            else
            {
                this.mChosenTerminalTextBox.Text = tSettings.TargetSystemObjectName;
                this.mSerialNumberTextBox.Text = tSettings.SerialNumber.ToString();
            }

            // Same reset as in InitializeComponentsWithValues; the list-dependent buttons are
            // disabled because the list was just cleared.
            this.UpdateGetUserListButtonEnable();
            this.DisableAddDeleteChangeButtons();
        }

        /// <summary>
        /// Updates the ui and enables or disables the GetUserListButton after a new physical device was selected.
        /// </summary>
        /// <param name="sender">object that sends the event</param>
        /// <param name="e">events arguments</param>
        private void TargetSystemHandler_ActiveTargetDeviceChanged(object sender, ActiveTargetDeviceChangedEventArgs e)
        {
            // A device change is handled exactly like a saved configuration; the event arguments
            // are passed on but not read.
            this.TargetSystemHandler_TargetSystemConfigChanged(sender, e);
        }

        /// <summary>
        /// An event handler for user administration data set: The Get User List button was clicked.
        /// </summary>
        /// <param name="sender">object which sends the event</param>
        /// <param name="e">events arguments</param>
        private void mGetUserListButton_Click(object sender, EventArgs e)
        {
            // A true result means the target system tree item is disabled; an error has already
            // been added to the error list and nothing is read.
            if (this.CanDoActionsOnUserButtons())
            {
                return;
            }

            // RefreshUserList also clears the items itself; its result is not used here, so a
            // failed read leaves an empty list.
            this.mUserListListView.Items.Clear();
            this.RefreshUserList();
            this.Refresh();

            // The first item is always the bold Administrator entry added by RefreshUserList;
            // selecting it raises SelectedIndexChanged, which runs UserListView_Select to set the
            // button states, and Focus returns keyboard focus to the page.
            if (this.mUserListListView.Items.Count > 0)
            {
                this.mUserListListView.Select();
                this.mUserListListView.Items[0].Selected = true;
                this.mUserListListView.Items[0].Focused = true;
                this.Focus();
            }
        }

        /// <summary>
        /// An event handler for user administration data set: The Add Users button was clicked.
        /// </summary>
        /// <param name="sender">object which sends the event</param>
        /// <param name="e">events arguments</param>
        private void mAddUserButton_Click(object sender, EventArgs e)
        {
            // Each wizard button runs the same two guards in this order: stop if the target system
            // item is disabled, then stop unless ShowWarningDialogBeforeLogin allows the action.
            if (this.CanDoActionsOnUserButtons())
            {
                return;
            }

            if (!this.ShowWarningDialogBeforeLogin())
            {
                return;
            }

            // The list is read again from the device so the wizard sees the current users; if the
            // read returns null, the click ends with an empty list and no wizard.
            this.mUserListListView.Items.Clear();
            TargetSystemConfigHSafetyPLC tSettings = (TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
            if (!this.RefreshUserList())
            {
                return;
            }

            // Only names are copied into the collection shown on the add page, and the collection
            // includes the locally added Administrator row as well as every device user.
            var displayedUserInfo = new ObservableCollection<UserInfo>();

            foreach (ListViewItem user in this.mUserListListView.Items)
            {
                UserInfo userInfo = new UserInfo();
                userInfo.UserName = user.Text.Trim();
                displayedUserInfo.Add(userInfo);
            }

            // The login page fixes the user name to Administrator and is paired with LoginUser as
            // its MoveNextAction.
            this.mLoginPageView = new LoginPageView();
            this.mLoginPageViewModel = this.mLoginPageView.ViewModel;
            this.mLoginPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Login;
            this.mLoginPageViewModel.UserNameTextbox = ADMINISTRATOR;
            this.mLoginPageViewModel.IsUserNameTextboxEnabled = false;
            // Each wizard page is one dictionary entry, keyed by its view model and holding the
            // WPF view together with the callback for that page.
            var wizardViewModels = new Dictionary<HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, MoveNextAction>>();
            wizardViewModels.Add(this.mLoginPageViewModel, Tuple.Create<System.Windows.Controls.UserControl, MoveNextAction>(this.mLoginPageView, this.LoginUser));

            // Devices without access-right support get the simpler add page; both variants receive
            // the current users and the device's Max_UserCount, and both are paired with
            // AddNewUser.
            if (!tSettings.IsSupportedUserAccessRight)
            {
                this.mAddUserWithoutAccessRightsPageView = new AddUserWithoutAccessRightsPageView();
                this.mAddUserWithoutAccessRightsPageViewModel = this.mAddUserWithoutAccessRightsPageView.ViewModel;
                this.mAddUserWithoutAccessRightsPageViewModel.TerminalUserInfoCollection = displayedUserInfo;
                this.mAddUserWithoutAccessRightsPageViewModel.MaximumUserCount = tSettings.Max_UserCount;
                this.mAddUserWithoutAccessRightsPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_AddUsers;

                wizardViewModels.Add(this.mAddUserWithoutAccessRightsPageViewModel, Tuple.Create<System.Windows.Controls.UserControl, MoveNextAction>(this.mAddUserWithoutAccessRightsPageView, this.AddNewUser));
                this.mHostWizardViewModel = new HostWizardViewModel(wizardViewModels);
                var hostWizardView = new HostWizardView(this.mHostWizardViewModel);
                this.mHostWizardDialogWindow = new HostWizardDialogView(590, 420);

                this.mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                this.mHostWizardDialogWindow.ViewModel.WizardTitle = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_AddUsers;
                this.mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;
            }
            else
            {
                this.mAddUserWithAccessRightsPageView = new AddUserWithAccessRightsPageView();
                this.mAddUserWithAccessRightsPageViewModel = this.mAddUserWithAccessRightsPageView.ViewModel;
                this.mAddUserWithAccessRightsPageViewModel.TerminalUserInfoCollection = displayedUserInfo;
                this.mAddUserWithAccessRightsPageViewModel.MaximumUserCount = tSettings.Max_UserCount;
                // Passing true leaves out the entry with value 7, the one shown with the
                // restore-project icon, from the checkboxes offered for new users.
                this.mAddUserWithAccessRightsPageViewModel.AccessRightsCheckBoxList = this.GetAccessRightsList(true);
                this.mAddUserWithAccessRightsPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_AddUsers;

                wizardViewModels.Add(this.mAddUserWithAccessRightsPageViewModel, Tuple.Create<System.Windows.Controls.UserControl, MoveNextAction>(this.mAddUserWithAccessRightsPageView, this.AddNewUser));
                this.mHostWizardViewModel = new HostWizardViewModel(wizardViewModels);
                var hostWizardView = new HostWizardView(this.mHostWizardViewModel);
                this.mHostWizardDialogWindow = new HostWizardDialogView(590, 420);
                // Only this larger page gets minimum sizes and a resize grip; the other wizards
                // only pass a size to the dialog constructor.
                this.mHostWizardDialogWindow.MinWidth = 590;
                this.mHostWizardDialogWindow.MinHeight = 420;

                this.mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                this.mHostWizardDialogWindow.ViewModel.WizardTitle = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_AddUsers;
                this.mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;
                this.mHostWizardDialogWindow.ResizeMode = ResizeMode.CanResizeWithGrip;
            }

            // ShowModal blocks until the dialog closes, so the check below sees the wizard's final
            // state.
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(this.mHostWizardDialogWindow);

            // The list is read again only when the wizard ended with Finish; otherwise the list
            // keeps the copy read before the wizard opened.
            if (this.mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Finish)
            {
                this.RefreshUserList();
            }

            // The buttons are disabled whatever the outcome, so the user has to select a row again
            // to enable them.
            this.DisableAddDeleteChangeButtons();
        }

        /// <summary>
        /// An event handler for user administration data set: The Delete Users button was clicked.
        /// </summary>
        /// <param name="sender">object which sends the event</param>
        /// <param name="e">events arguments</param>
        private void mDeleteUserButton_Click(object sender, EventArgs e)
        {
            // Same two guards as in mAddUserButton_Click.
            if (this.CanDoActionsOnUserButtons())
            {
                return;
            }

            if (!this.ShowWarningDialogBeforeLogin())
            {
                return;
            }

            // Deletion uses only the login page, paired directly with DeleteUsers rather than
            // LoginUser; DeleteUsers logs in itself and acts on the rows selected in the list.
            this.mLoginPageView = new LoginPageView();
            this.mLoginPageViewModel = this.mLoginPageView.ViewModel;
            this.mLoginPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_LoginDeleteUsers;
            this.mLoginPageViewModel.UserNameTextbox = ADMINISTRATOR;
            this.mLoginPageViewModel.IsUserNameTextboxEnabled = false;

            var wizardViewModels = new Dictionary<HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, MoveNextAction>>();
            wizardViewModels.Add(this.mLoginPageViewModel, Tuple.Create<System.Windows.Controls.UserControl, MoveNextAction>(this.mLoginPageView, this.DeleteUsers));

            this.mHostWizardViewModel = new HostWizardViewModel(wizardViewModels);
            var hostWizardView = new HostWizardView(this.mHostWizardViewModel);
            this.mHostWizardDialogWindow = new HostWizardDialogView(600, 400);

            this.mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.mHostWizardDialogWindow.ViewModel.WizardTitle = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_DeleteUsers;
            this.mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;

            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(this.mHostWizardDialogWindow);

            // As with adding, the list is read again only after Finish.
            if (this.mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Finish)
            {
                this.RefreshUserList();
            }

            this.DisableAddDeleteChangeButtons();
        }

        /// <summary>
        /// An event handler for user administration data set: The Change Password button was clicked.
        /// </summary>
        /// <param name="sender">object which sends the event</param>
        /// <param name="e">events arguments</param>
        private void mChangePassButton_Click(object sender, EventArgs e)
        {
            // Same two guards as in mAddUserButton_Click; the warning runs before the selection
            // checks below.
            if (this.CanDoActionsOnUserButtons())
            {
                return;
            }

            if (!this.ShowWarningDialogBeforeLogin())
            {
                return;
            }

            // Together these checks open the wizard only when at least one row is selected; the
            // first selected row is the user whose password changes.
            if (this.mUserListListView == null)
            {
                return;
            }

            if (this.mUserListListView.SelectedItems.Count < 1)
            {
                return;
            }

            UserInfo user = new UserInfo();
            user.UserName = this.mUserListListView.SelectedItems[0].Text.Trim();

            this.mLoginPageView = new LoginPageView();
            this.mLoginPageViewModel = this.mLoginPageView.ViewModel;
            this.mLoginPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Login;
            // Unlike the other wizards, the login name is editable: LoginUser accepts either
            // Administrator or the selected user, so a user can change their own password.
            this.mLoginPageViewModel.IsUserNameTextboxEnabled = true;

            // The add-user page without access rights is reused as a password form: the user name
            // is fixed, the add, delete and list controls are collapsed, and the labels are
            // switched to new and repeated password.
            this.mAddUserWithoutAccessRightsPageView = new AddUserWithoutAccessRightsPageView();
            this.mAddUserWithoutAccessRightsPageViewModel = this.mAddUserWithoutAccessRightsPageView.ViewModel;
            this.mAddUserWithoutAccessRightsPageViewModel.IsUserNameTextboxEnabled = false;
            var displayedUserInfo = new List<UserInfo>();
            displayedUserInfo.Add(user);
            this.mAddUserWithoutAccessRightsPageViewModel.UserInfoCollection = new ObservableCollection<UserInfo>(displayedUserInfo);
            this.mAddUserWithoutAccessRightsPageViewModel.IsValid = false;
            this.mAddUserWithoutAccessRightsPageViewModel.VisibilityAddButton = Visibility.Collapsed;
            this.mAddUserWithoutAccessRightsPageViewModel.VisibilityDeleteButton = Visibility.Collapsed;
            this.mAddUserWithoutAccessRightsPageViewModel.VisibilityListView = Visibility.Collapsed;
            this.mAddUserWithoutAccessRightsPageViewModel.PasswordLabel = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_NewPassword_Colon;
            this.mAddUserWithoutAccessRightsPageViewModel.RepeatPasswordLabel = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_RepeatPassword_Colon;
            this.mAddUserWithoutAccessRightsPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_ChangePassword;

            var wizardViewModels = new Dictionary<HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, MoveNextAction>>();
            // LoginUser is paired with the login page and ChangeUserPassword with the password
            // page.
            wizardViewModels.Add(this.mLoginPageViewModel, Tuple.Create<System.Windows.Controls.UserControl, MoveNextAction>(this.mLoginPageView, this.LoginUser));
            wizardViewModels.Add(this.mAddUserWithoutAccessRightsPageViewModel, Tuple.Create<System.Windows.Controls.UserControl, MoveNextAction>(this.mAddUserWithoutAccessRightsPageView, this.ChangeUserPassword));

            this.mHostWizardViewModel = new HostWizardViewModel(wizardViewModels);
            var hostWizardView = new HostWizardView(this.mHostWizardViewModel);

            this.mHostWizardDialogWindow = new HostWizardDialogView(600, 400);

            this.mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.mHostWizardDialogWindow.ViewModel.WizardTitle = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_ChangePassword;
            this.mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;

            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(this.mHostWizardDialogWindow);

            // Unlike adding and deleting, the list is not read again after this wizard.
            this.DisableAddDeleteChangeButtons();
        }

        /// <summary>
        /// An event handler for user administration data set: The Change Access Rights button was clicked.
        /// </summary>
        /// <param name="sender">object which sends the event</param>
        /// <param name="e">events arguments</param>
        private void mChangeAccessRightsButton_Click(object sender, EventArgs e)
        {
            // Same two guards as in mAddUserButton_Click.
            if (this.CanDoActionsOnUserButtons())
            {
                return;
            }

            if (!this.ShowWarningDialogBeforeLogin())
            {
                return;
            }

            // The login name is fixed to Administrator; the rights page starts without a checkbox
            // list, which LoginUser fills from the selected user's current rights once the login
            // succeeds.
            this.mLoginPageView = new LoginPageView();
            this.mLoginPageViewModel = this.mLoginPageView.ViewModel;
            this.mLoginPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Login;
            this.mLoginPageViewModel.UserNameTextbox = ADMINISTRATOR;
            this.mLoginPageViewModel.IsUserNameTextboxEnabled = false;

            this.mChangeUserAccessRightsPageView = new ChangeUserAccessRightsPageView();
            this.mChangeUserAccessRightsPageViewModel = this.mChangeUserAccessRightsPageView.ViewModel;
            this.mChangeUserAccessRightsPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_ChangeAccessRights;

            var wizardViewModels = new Dictionary<HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, MoveNextAction>>();
            wizardViewModels.Add(this.mLoginPageViewModel, Tuple.Create<System.Windows.Controls.UserControl, MoveNextAction>(this.mLoginPageView, this.LoginUser));
            wizardViewModels.Add(this.mChangeUserAccessRightsPageViewModel, Tuple.Create<System.Windows.Controls.UserControl, MoveNextAction>(this.mChangeUserAccessRightsPageView, this.ChangeUserAccessRights));

            this.mHostWizardViewModel = new HostWizardViewModel(wizardViewModels);
            var hostWizardView = new HostWizardView(this.mHostWizardViewModel);
            this.mHostWizardDialogWindow = new HostWizardDialogView(600, 400);

            this.mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.mHostWizardDialogWindow.ViewModel.WizardTitle = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_ChangeAccessRights;
            this.mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;

            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(this.mHostWizardDialogWindow);

            this.DisableAddDeleteChangeButtons();
        }

        /// <summary>
        /// An event handler for user administration data set: An Item in the user list was selected.
        /// </summary>
        /// <param name="sender">object which sends the event</param>
        /// <param name="e">events arguments</param>
        private void UserListView_Select(object sender, EventArgs e)
        {
            // In online view every user action is locked: Get User List and the four list buttons
            // are disabled whatever is selected.
            if (this.mProjectNode.TargetSystemHandler.IsOnlineViewActivated)
            {
                this.mGetUserListButton.Enabled = false;
                this.DisableAddDeleteChangeButtons();
                return;
            }

            if (this.mUserListListView.SelectedItems.Count > 0)
            {
                // FindItemWithText returns the first item whose text starts with the given string,
                // which after RefreshUserList is the Administrator row at index 0, or null when
                // nothing matches.
                ListViewItem admin = this.mUserListListView.FindItemWithText(ADMINISTRATOR);
                if (this.mUserListListView.SelectedItems.Contains(admin))
                {
                    this.mDeleteUserButton.Enabled = false;
                    this.mChangeAccessRightsButton.Enabled = false;
                    TargetSystemConfigHSafetyPLC tSettings = (TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
                    // Items.Count - 1 leaves out the Administrator row and counts only device
                    // users. Example: Max_UserCount 3 with Administrator plus three users gives 4
                    // - 1 = 3 >= 3, so Add stays disabled; with two users 2 < 3 enables it, unless
                    // more than one row is selected.
                    if (this.mUserListListView.Items.Count - 1 >= tSettings.Max_UserCount || this.mUserListListView.SelectedItems.Count > 1)
                    {
                        this.mAddUserButton.Enabled = false;
                    }
                    else
                    {
                        this.mAddUserButton.Enabled = true;
                    }
                }
                else
                {
                    // Selecting ordinary users allows deleting and changing rights but not adding,
                    // which is offered only from the Administrator row.
                    this.mDeleteUserButton.Enabled = true;
                    this.mAddUserButton.Enabled = false;
                    this.mChangeAccessRightsButton.Enabled = true;
                }

                // Password and access-right changes act on one user, so a multi-selection disables
                // both; a single non-admin row enables both, while a single Administrator row
                // allows only the password change.
                if (this.mUserListListView.SelectedItems.Count == 1)
                {
                    this.mChangePassButton.Enabled = true;
                    if (!this.mUserListListView.SelectedItems.Contains(admin))
                    {
                        this.mChangeAccessRightsButton.Enabled = true;
                    }
                }
                else
                {
                    this.mChangePassButton.Enabled = false;
                    this.mChangeAccessRightsButton.Enabled = false;
                }
            }
            else
            {
                // An empty selection disables the four list buttons; Get User List is left as it
                // is.
                this.DisableAddDeleteChangeButtons();
            }
        }

        /// <summary>
        /// An event handler for user administration data set: The online mode changed.
        /// </summary>
        /// <param name="sender">object which sends the event</param>
        /// <param name="e">events arguments</param>
        private void TargetSystemHandler_OnlineViewStateChanged(object sender, OnlineViewStateChangedEventArgs e)
        {
            // Entering or leaving online view re-evaluates Get User List and disables the list
            // buttons until a new selection is made.
            this.UpdateGetUserListButtonEnable();
            this.DisableAddDeleteChangeButtons();
        }

        /// <summary>
        /// Gets the list of access rights for the actual selected target device.
        /// </summary>
        /// <param name="withoutRestoreProjectRight">
        /// Indicates whether the list shall be created without the restore function. <br/>
        /// True, if so.
        /// </param>
        /// <returns>
        /// The access rights list.
        /// </returns>
        private ObservableCollection<AccessRights> GetAccessRightsList(bool withoutRestoreProjectRight = false)
        {
            // Each entry of the device's name-to-value dictionary becomes one checkbox whose text
            // is the name and whose icon is chosen by the value.
            ObservableCollection<AccessRights> data = new ObservableCollection<AccessRights>();
            // Callers reach this only on paths guarded by IsSupportedUserAccessRight, where the
            // active config is used as a TargetSystemConfigEL6910.
            TargetSystemConfigEL6910 tsSettings = (TargetSystemConfigEL6910)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
            if (tsSettings != null)
            {
                foreach (KeyValuePair<string, uint> keyValuePair in tsSettings.GetAccessRightsAsDictionary)
                {
                    AccessRights accessRightsContainer = new AccessRights();
                    // A value without a case here, for example 1, still produces a checkbox, only
                    // without an icon.
                    switch (keyValuePair.Value)
                    {
                    case 2:
                        // Each icon handle is turned into a WPF bitmap source; Int32Rect.Empty
                        // takes the whole icon.
                        accessRightsContainer.CheckBoxImage = Imaging.CreateBitmapSourceFromHIcon(Images.UserAccessRight_ChangePassword.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        break;

                    case 3:
                        accessRightsContainer.CheckBoxImage = Imaging.CreateBitmapSourceFromHIcon(Images.UserAccessRight_DownloadLogicData.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        break;

                    case 4:
                        accessRightsContainer.CheckBoxImage = Imaging.CreateBitmapSourceFromHIcon(Images.UserAccessRight_DownloadMappingData.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        break;

                    case 5:
                        accessRightsContainer.CheckBoxImage = Imaging.CreateBitmapSourceFromHIcon(Images.UserAccessRight_DownloadSafeUserParamData.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        break;

                    case 6:
                        accessRightsContainer.CheckBoxImage = Imaging.CreateBitmapSourceFromHIcon(Images.UserAccessRight_DownloadInfoData.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        break;

                    case 7:
                        // continue skips the Add below, so with the flag set the value-7 entry is
                        // left out entirely instead of being shown without an icon.
                        if (withoutRestoreProjectRight)
                        {
                            continue;
                        }

                        accessRightsContainer.CheckBoxImage = Imaging.CreateBitmapSourceFromHIcon(Images.UserAccessRight_RestoreProject.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        break;

                    case 16:
                        accessRightsContainer.CheckBoxImage = Imaging.CreateBitmapSourceFromHIcon(Images.CustomizeGroups.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        break;
                    }

                    // The name is the identity of the right: LoginUser compares it with the names
                    // the device returns for a user.
                    accessRightsContainer.CheckBoxText = keyValuePair.Key;
                    data.Add(accessRightsContainer);
                }
            }

            return data;
        }

        /// <summary>
        /// An event handler to check if the target is running and if yes, warning dialog is shown. If not, nothing happens.
        /// </summary>
        /// <returns>
        /// Value that indicates whether the user wants to proceed with login.<br/>
        /// True, if so.
        /// </returns>
        private bool ShowWarningDialogBeforeLogin()
        {
            // Defaults to proceeding; the action stops only on a missing system manager or net id,
            // an exception, or a run state answered with anything but OK.
            bool ok = true;
            try
            {
                ITcSysManager5 sysManager = this.mProjectNode.GetSysManagerHierarchy();
                if (sysManager == null)
                {
                    return false;
                }

                string netId = sysManager.GetTargetNetId();
                if (string.IsNullOrWhiteSpace(netId))
                {
                    return false;
                }

                // Failing to parse the net id, connect or read the state throws, and the catch
                // turns that into false, so an unreachable target blocks the action without a
                // dialog.
                var amsNetId = new AmsNetId(netId);
                // The using block disposes the ADS client when the state check ends, whether the
                // warning was shown or an exception left the block.
                using (var mClient = new TcAdsClient())
                {
                    mClient.Connect(amsNetId, 10000);
                    // Only the Run state asks for confirmation; any other state that can be read
                    // proceeds without a prompt.
                    if (mClient.ReadState().AdsState == AdsState.Run)
                    {
                        string message = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_LoginWarning;
                        string caption = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration;
                        if (System.Windows.Forms.MessageBox.Show(message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
                        {
                            ok = false;
                        }
                    }
                }
            }
            catch
            {
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// This method should be set in HostWizardViewModel for the login. Here the user administration instance is invoked.
        /// </summary>
        /// <returns>
        /// True, if no error.
        /// </returns>
        private bool LoginUser()
        {
            TargetSystemConfigHSafetyPLC tSettings = (TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;

            // A name other than Administrator has to equal the first selected row's text exactly,
            // untrimmed, which lets the password wizard accept the selected user; wizards with the
            // name fixed to Administrator pass straight through.
            if (this.mLoginPageViewModel.UserNameTextbox != ADMINISTRATOR && this.mLoginPageViewModel.UserNameTextbox != this.mUserListListView.SelectedItems[0].Text)
            {
                this.mHostWizardViewModel.StatusMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_NotValidUsername;
                return false;
            }

            // DoLoginOnUserAdminPage reports failure with a positive value; the serial number
            // typed on the login page is passed along.
            if (tSettings.DoLoginOnUserAdminPage(this.mLoginPageViewModel.UserNameTextbox, this.mLoginPageViewModel.Password, this.mLoginPageViewModel.SerialNumberTextbox) > 0)
            {
                this.mHostWizardViewModel.StatusMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_LoginFailed;
                return false;
            }

            // The password page takes its user name from the first selected row at this point;
            // these view model fields keep whatever the last wizard built, so the null check only
            // tells whether such a page was ever created.
            if (this.mAddUserWithoutAccessRightsPageViewModel != null && this.mUserListListView.SelectedItems.Count > 0)
            {
                this.mAddUserWithoutAccessRightsPageViewModel.UserNameTextbox = this.mUserListListView.SelectedItems[0].Text;
            }

            // For a non-admin login on a device with access rights, the user must hold the right
            // whose value is 2, the value GetAccessRightsList pairs with the change-password icon;
            // otherwise the session is logged out and the step fails.
            if (tSettings.IsSupportedUserAccessRight && this.mLoginPageViewModel.UserNameTextbox != ADMINISTRATOR)
            {
                if (!((TargetSystemConfigEL6910.AdsCommunicatorEL6910)tSettings.AdsCommunicator).GetUserAccessRightsToChange(this.mLoginPageViewModel.UserNameTextbox)
                        .Contains(((TargetSystemConfigEL6910)tSettings).GetAccessRightsAsDictionary.First(v => v.Value == 2).Key))
                {
                    this.mHostWizardViewModel.StatusMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_NoAccessRightToChangeThePassword;
                    tSettings.Publisher.PublishLogoutDataSet();
                    return false;
                }
            }
            else if (tSettings.IsSupportedUserAccessRight && this.mLoginPageViewModel.UserNameTextbox == ADMINISTRATOR && this.mChangeUserAccessRightsPageViewModel != null && this.mUserListListView.SelectedItems.Count > 0)
            {
                string selectedUserName = this.mUserListListView.SelectedItems[0].Text;
                List<string> resultUserRights = ((TargetSystemConfigEL6910.AdsCommunicatorEL6910)tSettings.AdsCommunicator).GetUserAccessRightsToChange(selectedUserName);

                ObservableCollection<AccessRights> newAccessRightsList = new ObservableCollection<AccessRights>();
                // The full list, including the value-7 entry, is loaded, and each checkbox whose
                // text appears among the user's rights on the device is preselected.
                foreach (AccessRights accessRight in this.GetAccessRightsList())
                {
                    if (resultUserRights.Contains(accessRight.CheckBoxText))
                    {
                        accessRight.IsSelected = true;
                    }

                    // The restore-mode download right is shown only when the user already holds
                    // it, and then as a checked, disabled box; when it is not held it is left out.
                    if (accessRight.CheckBoxText == Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.UserAdministration_DownloadProjectDataInRestoreMode)
                    {
                        if (!accessRight.IsSelected)
                        {
                            continue;
                        }

                        accessRight.IsEnabled = false;
                    }

                    newAccessRightsList.Add(accessRight);
                }

                this.mChangeUserAccessRightsPageViewModel.AccessRightsCheckBoxList = newAccessRightsList;
            }

            // Success clears any earlier status text and logs out, so each later callback such as
            // AddNewUser opens its own session again.
            this.mHostWizardViewModel.StatusMessage = string.Empty;
            tSettings.Publisher.PublishLogoutDataSet();
            return true;
        }

        /// <summary>
        /// This method should be set in HostWizardViewModel for adding new users. Here the user administration instance is invoked.
        /// </summary>
        /// <returns>
        /// True, if no error.
        /// </returns>
        private bool AddNewUser()
        {
            // Reads the new users from whichever add page mAddUserButton_Click built, chosen by
            // the same IsSupportedUserAccessRight test.
            TargetSystemConfigHSafetyPLC tSettings = (TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;

            ObservableCollection<UserInfo> newUsers = new ObservableCollection<UserInfo>();

            if (tSettings.IsSupportedUserAccessRight)
            {
                newUsers = this.mAddUserWithAccessRightsPageViewModel.UserInfoCollection;
            }
            else
            {
                newUsers = this.mAddUserWithoutAccessRightsPageViewModel.UserInfoCollection;
            }

            // The login credentials are packed into a UserInfo so the device receives them
            // alongside each new user; only the branch without access rights uses it.
            UserInfo admin = new UserInfo();
            admin.UserName = this.mLoginPageViewModel.UserNameTextbox;
            admin.Password = this.mLoginPageViewModel.Password;

            if (!tSettings.IsSupportedUserAccessRight)
            {
                // Without access rights, users are written one at a time: each pass logs in again
                // and sends two sets, one for the new user and one carrying the admin credentials,
                // both built with the current device user count plus 1. Example: with 2 users on
                // the device the first sets use 3, and if the count rises after the download, the
                // next user's sets use 4.
                foreach (UserInfo user in newUsers)
                {
                    tSettings.DoLoginOnUserAdminPage(this.mLoginPageViewModel.UserNameTextbox, this.mLoginPageViewModel.Password, tSettings.SerialNumber.ToString());
                    var set = tSettings.Publisher.BuildSafeUserDataSet(tSettings.AdsCommunicator.GetCurrentUserCount() + 1, user, TargetSystemConfigHSafetyPLC.UserAdministrationActions.Add, string.Empty);
                    var set2 = tSettings.Publisher.BuildSafeUserDataSet(tSettings.AdsCommunicator.GetCurrentUserCount() + 1, admin, TargetSystemConfigHSafetyPLC.UserAdministrationActions.Add, string.Empty);
                    tSettings.AdsCommunicator.DownloadSafeUserDataSet(set, set2);
                }
            }
            else
            {
                // With access rights, one login covers the whole batch, which is built from the
                // complete collection as a single set.
                tSettings.DoLoginOnUserAdminPage(this.mLoginPageViewModel.UserNameTextbox, this.mLoginPageViewModel.Password, tSettings.SerialNumber.ToString());
                var data = ((TargetSystemConfigEL6910.PublisherEL6910)tSettings.Publisher).BuildSafeUserDataSet(newUsers, TargetSystemConfigHSafetyPLC.UserAdministrationActions.Add);
                tSettings.AdsCommunicator.DownloadSafeUserDataSet(data, string.Empty);
            }

            // Logs out once at the end and returns true in both branches.
            tSettings.Publisher.PublishLogoutDataSet();
            return true;
        }

        /// <summary>
        /// This method deletes users, all selected users that are not administrators.
        /// </summary>
        /// <returns>
        /// True, if no error.
        /// </returns>
        private bool DeleteUsers()
        {
            int i;
            TargetSystemConfigHSafetyPLC tSettings = (TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;

            // Both collections hold list positions: the list fixes the processing order, the
            // dictionary gives the name at a position.
            List<int> userIndicesToDelete = new List<int>();
            Dictionary<int, string> userIndicesAndName = new Dictionary<int, string>();

            ObservableCollection<UserInfo> newUsers = new ObservableCollection<UserInfo>();
            // Each selected row is located by trimmed text among all rows, and the position
            // counter includes the Administrator row at 0. Example: rows Administrator, A, B, C
            // with A and C selected give positions 1 and 3 with names A and C.
            foreach (ListViewItem selectedUser in this.mUserListListView.SelectedItems)
            {
                int counter = 0;
                foreach (ListViewItem user in this.mUserListListView.Items)
                {
                    if (user.Text.Trim() == selectedUser.Text.Trim())
                    {
                        UserInfo userInfo = new UserInfo();
                        userInfo.UserName = user.Text;
                        newUsers.Add(userInfo);
                        userIndicesToDelete.Add(counter);
                        userIndicesAndName.Add(counter, user.Text);
                    }

                    counter++;
                }
            }

            // Positions are processed from highest to lowest, so in the example C at 3 is sent
            // before A at 1.
            userIndicesToDelete = userIndicesToDelete.OrderByDescending(l => l).ToList();

            // Without access rights each user is removed separately with a fresh login; a failed
            // login stops at that user, leaving the deletions already sent in place, and shows the
            // login-failed text.
            if (!tSettings.IsSupportedUserAccessRight)
            {
                UserInfo admin = new UserInfo();
                admin.UserName = this.mLoginPageViewModel.UserNameTextbox;
                admin.Password = this.mLoginPageViewModel.Password;

                for (i = 0; i < userIndicesToDelete.Count; i++)
                {
                    if (tSettings.DoLoginOnUserAdminPage(this.mLoginPageViewModel.UserNameTextbox, this.mLoginPageViewModel.Password, this.mLoginPageViewModel.SerialNumberTextbox) > 0)
                    {
                        this.mHostWizardViewModel.StatusMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_LoginFailed;
                        return false;
                    }

                    string userName = userIndicesAndName.First(v => v.Key == userIndicesToDelete[i]).Value;
                    // The set is built with the device user count minus 1 and the admin
                    // credentials, names the user to remove, and is downloaded with that user's
                    // list position.
                    var set = tSettings.Publisher.BuildSafeUserDataSet(tSettings.AdsCommunicator.GetCurrentUserCount() - 1, admin, TargetSystemConfigHSafetyPLC.UserAdministrationActions.Delete, userName);
                    tSettings.AdsCommunicator.DownloadSafeUserDataSet(set, userIndicesToDelete[i]);
                }
            }
            else
            {
                // With access rights there is one login for the batch and one set holding every
                // selected user.
                if (tSettings.DoLoginOnUserAdminPage(this.mLoginPageViewModel.UserNameTextbox, this.mLoginPageViewModel.Password, this.mLoginPageViewModel.SerialNumberTextbox) > 0)
                {
                    this.mHostWizardViewModel.StatusMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_LoginFailed;
                    return false;
                }

                var data = ((TargetSystemConfigEL6910.PublisherEL6910)tSettings.Publisher).BuildSafeUserDataSet(newUsers, TargetSystemConfigHSafetyPLC.UserAdministrationActions.Delete);
                tSettings.AdsCommunicator.DownloadSafeUserDataSet(data, string.Empty);
            }

            tSettings.Publisher.PublishLogoutDataSet();
            return true;
        }

        /// <summary>
        /// This method changes the password of a selected user.
        /// </summary>
        /// <returns>
        /// True, if no error.
        /// </returns>
        private bool ChangeUserPassword()
        {
            TargetSystemConfigHSafetyPLC tSettings = (TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
            // LoginUser checked these credentials and logged out before this page, so a session is
            // opened again here.
            tSettings.DoLoginOnUserAdminPage(this.mLoginPageViewModel.UserNameTextbox, this.mLoginPageViewModel.Password, this.mLoginPageViewModel.SerialNumberTextbox);

            UserInfo newUser = new UserInfo();
            // The target is the first selected row, with the new password taken from the reused
            // add-user page; the count passed is the current device user count, unchanged.
            newUser.UserName = this.mUserListListView.SelectedItems[0].Text;
            newUser.Password = this.mAddUserWithoutAccessRightsPageViewModel.Password;
            var data = tSettings.Publisher.BuildSafeUserDataSet(tSettings.AdsCommunicator.GetCurrentUserCount(), newUser, TargetSystemConfigHSafetyPLC.UserAdministrationActions.ChangePassword, string.Empty);
            tSettings.AdsCommunicator.DownloadSafeUserDataSet(data, newUser.UserName);

            tSettings.Publisher.PublishLogoutDataSet();
            return true;
        }

        /// <summary>
        /// This method changes the access rights of a selected user in the current Target System Configuration Settings.
        /// </summary>
        /// <returns>
        /// True, if no error.
        /// </returns>
        private bool ChangeUserAccessRights()
        {
            TargetSystemConfigHSafetyPLC tSettings = (TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
            // LoginUser checked these admin credentials and logged out before this page, so a
            // session is opened again here.
            tSettings.DoLoginOnUserAdminPage(this.mLoginPageViewModel.UserNameTextbox, this.mLoginPageViewModel.Password, this.mLoginPageViewModel.SerialNumberTextbox);

            UserInfo userInfo = new UserInfo();
            // The UserInfo carries the admin's credentials, not the target user's; the target's
            // name goes separately as the last argument, and the rights are built from every
            // checkbox on the page, checked or not.
            userInfo.UserName = this.mLoginPageViewModel.UserNameTextbox;
            userInfo.Password = this.mLoginPageViewModel.Password;
            userInfo.AccesRights = new Collection<AccessRights>();
            foreach (AccessRights accessRights in this.mChangeUserAccessRightsPageViewModel.AccessRightsCheckBoxList)
            {
                userInfo.AccesRights.Add(new AccessRights(accessRights));
            }

            string userName = this.mUserListListView.SelectedItems[0].Text;
            var data = tSettings.Publisher.BuildSafeUserDataSet(tSettings.AdsCommunicator.GetCurrentUserCount(), userInfo, TargetSystemConfigHSafetyPLC.UserAdministrationActions.ChangeAccessRights, userName);
            tSettings.AdsCommunicator.DownloadSafeUserDataSet(data, string.Empty);

            tSettings.Publisher.PublishLogoutDataSet();
            return true;
        }

        /// <summary>
        /// Refreshes the user list.
        /// </summary>
        /// <returns> indicates whether refreshing was possible </returns>
        private bool RefreshUserList()
        {
            // A null list means the read failed: the items are still cleared and false is
            // returned, so mAddUserButton_Click stops before opening its wizard.
            List<string> userList = ((TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig).AdsCommunicator.GetCurrentUserList();
            this.mUserListListView.Items.Clear();

            if (userList != null)
            {
                // Administrator is not taken from the device list but inserted first, in bold;
                // UserListView_Select finds it by text, and the position count in DeleteUsers
                // starts with it at 0.
                var listViewItem = new ListViewItem { Text = ADMINISTRATOR };
                var ff = new Font(listViewItem.Font.Name, listViewItem.Font.Size, System.Drawing.FontStyle.Bold);
                listViewItem.Font = ff;
                this.mUserListListView.Items.Add(listViewItem);

                // An empty device list still gives a one-row list holding just Administrator, and
                // true is returned.
                if (userList.Count != 0)
                {
                    foreach (string user in userList)
                    {
                        listViewItem = new ListViewItem { Text = user };
                        this.mUserListListView.Items.Add(listViewItem);
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This method returns the value <see langword="false"/>, if there is no problem to operate a button. 
        /// </summary>
        /// <returns>True, if there is some problem.</returns>
        private bool CanDoActionsOnUserButtons()
        {
            // True means the action must not run: the target system tree item is disabled, and an
            // error naming the project is added to the error list, with
            // Path.GetFileNameWithoutExtension reducing a file such as Safety.proj to Safety.
            bool returnToEditor = ((TargetSystemConfigHSafetyPLC)this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig).IsTargetSystemTreeItemDisabled;
            if (returnToEditor)
            {
                string errorMessage = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.ProjectConfigVerification_TargetSystemNotReachable, Path.GetFileNameWithoutExtension(this.mProjectNode.ProjectFile));
                this.mProjectNode.ErrorListHandler.AddErrorMessage(errorMessage, this.mProjectNode.ProjectFile, this.mProjectNode.ProjectFile, 0, 0, "error", "adsError");
            }

            return returnToEditor;
        }

        /// <summary>
        /// Enables the GetUserListButton depending on the requirements.
        /// </summary>
        private void UpdateGetUserListButtonEnable()
        {
            // The HSafetyPLC result is used directly, while the EL6910 result may be null, which
            // the middle clause below checks.
            TargetSystemConfigHSafetyPLC hSafetyPlc = this.mProjectNode.TargetSystemHandler.ActiveTargetSystemConfig as TargetSystemConfigHSafetyPLC;
            TargetSystemConfigEL6910 targetSystemConfigEl6910 = hSafetyPlc as TargetSystemConfigEL6910;

            // Enabled when the FSoE address equals the DIP switch, or is 0 on an EL6910 config
            // whose logic device does not support running without a DIP switch, or when the DIP
            // switch is -1; an AMS net id must also be set and online view be off. Example:
            // address 5 with switch 5 enables the button, while address 0 with switch 5 does so
            // only in the EL6910 case.
            bool enabled = (hSafetyPlc.FsoeAddress == hSafetyPlc.DipSwitch
                            || (hSafetyPlc.FsoeAddress == 0 && targetSystemConfigEl6910 != null && targetSystemConfigEl6910.DeviceTwinSAFELogic != null && !targetSystemConfigEl6910.DeviceTwinSAFELogic.IsSupportedNoDipSwitch)
                            || hSafetyPlc.DipSwitch == -1)
                           && AmsNetId.Empty != hSafetyPlc.AmsNetId
                           && !this.mProjectNode.TargetSystemHandler.IsOnlineViewActivated;

            this.mGetUserListButton.Enabled = enabled;
        }

        /// <summary>
        /// Disables the AddUserButton, the DeleteUserButton, the ChangePasswordButton and the ChangeAccessRightsButton.
        /// </summary>
        private void DisableAddDeleteChangeButtons()
        {
            // Called after every wizard, configuration change and online change;
            // UserListView_Select is the only place that enables these four buttons again.
            this.mAddUserButton.Enabled = false;
            this.mDeleteUserButton.Enabled = false;
            this.mChangePassButton.Enabled = false;
            this.mChangeAccessRightsButton.Enabled = false;
        }

        /// <summary>
        /// Disposes the components and unsubscribes registered events, when property page view is closed.
        /// </summary>
        /// <param name="disposing">
        /// True, for deleting the instance.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, while OnDisposing runs
            // on both paths and base.Dispose comes last.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            this.OnDisposing(disposing);
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mUserListLabel = new System.Windows.Forms.Label();
            this.mUserListListView = new System.Windows.Forms.ListView();
            this.mGetUserListButton = new System.Windows.Forms.Button();
            this.mAddUserButton = new System.Windows.Forms.Button();
            this.mDeleteUserButton = new System.Windows.Forms.Button();
            this.mChangePassButton = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.mChosenTerminalTextBox = new System.Windows.Forms.TextBox();
            this.mSerialNumberTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.mChangeAccessRightsButton = new System.Windows.Forms.Button();
            this.mTargetSystemTextbox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // mUserListLabel
            // 
            this.mUserListLabel.AutoSize = true;
            this.mUserListLabel.Location = new System.Drawing.Point(20, 79);
            this.mUserListLabel.Name = "mUserListLabel";
            this.mUserListLabel.Size = new System.Drawing.Size(48, 13);
            this.mUserListLabel.TabIndex = 0;
            this.mUserListLabel.Text = "User List";
            // 
            // mUserListListView
            // 
            this.mUserListListView.FullRowSelect = true;
            this.mUserListListView.HideSelection = false;
            this.mUserListListView.Location = new System.Drawing.Point(23, 99);
            this.mUserListListView.Name = "mUserListListView";
            this.mUserListListView.Size = new System.Drawing.Size(276, 164);
            this.mUserListListView.TabIndex = 1;
            this.mUserListListView.UseCompatibleStateImageBehavior = false;
            this.mUserListListView.View = System.Windows.Forms.View.List;
            this.mUserListListView.SelectedIndexChanged += new System.EventHandler(this.UserListView_Select);
            // 
            // mGetUserListButton
            // 
            this.mGetUserListButton.Location = new System.Drawing.Point(305, 99);
            this.mGetUserListButton.Name = "mGetUserListButton";
            this.mGetUserListButton.Size = new System.Drawing.Size(140, 28);
            this.mGetUserListButton.TabIndex = 2;
            this.mGetUserListButton.Text = "Get User List";
            this.mGetUserListButton.UseVisualStyleBackColor = true;
            this.mGetUserListButton.Click += new System.EventHandler(this.mGetUserListButton_Click);
            // 
            // mAddUserButton
            // 
            this.mAddUserButton.Location = new System.Drawing.Point(305, 133);
            this.mAddUserButton.Name = "mAddUserButton";
            this.mAddUserButton.Size = new System.Drawing.Size(140, 28);
            this.mAddUserButton.TabIndex = 3;
            this.mAddUserButton.Text = "Add User(s)";
            this.mAddUserButton.UseVisualStyleBackColor = true;
            this.mAddUserButton.Click += new System.EventHandler(this.mAddUserButton_Click);
            // 
            // mDeleteUserButton
            // 
            this.mDeleteUserButton.Location = new System.Drawing.Point(305, 167);
            this.mDeleteUserButton.Name = "mDeleteUserButton";
            this.mDeleteUserButton.Size = new System.Drawing.Size(140, 28);
            this.mDeleteUserButton.TabIndex = 4;
            this.mDeleteUserButton.Text = "Delete User(s)";
            this.mDeleteUserButton.UseVisualStyleBackColor = true;
            this.mDeleteUserButton.Click += new System.EventHandler(this.mDeleteUserButton_Click);
            // 
            // mChangePassButton
            // 
            this.mChangePassButton.Location = new System.Drawing.Point(305, 201);
            this.mChangePassButton.Name = "mChangePassButton";
            this.mChangePassButton.Size = new System.Drawing.Size(140, 28);
            this.mChangePassButton.TabIndex = 5;
            this.mChangePassButton.Text = "Change Password";
            this.mChangePassButton.UseVisualStyleBackColor = true;
            this.mChangePassButton.Click += new System.EventHandler(this.mChangePassButton_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Cursor = System.Windows.Forms.Cursors.Default;
            this.label10.Location = new System.Drawing.Point(20, 30);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(86, 13);
            this.label10.TabIndex = 21;
            this.label10.Text = "Physical Device:";
            // 
            // mChosenTerminalTextBox
            // 
            this.mChosenTerminalTextBox.Location = new System.Drawing.Point(135, 27);
            this.mChosenTerminalTextBox.Name = "mChosenTerminalTextBox";
            this.mChosenTerminalTextBox.ReadOnly = true;
            this.mChosenTerminalTextBox.Size = new System.Drawing.Size(164, 20);
            this.mChosenTerminalTextBox.TabIndex = 18;
            // 
            // mSerialNumberTextBox
            // 
            this.mSerialNumberTextBox.Location = new System.Drawing.Point(135, 51);
            this.mSerialNumberTextBox.Name = "mSerialNumberTextBox";
            this.mSerialNumberTextBox.ReadOnly = true;
            this.mSerialNumberTextBox.Size = new System.Drawing.Size(164, 20);
            this.mSerialNumberTextBox.TabIndex = 19;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.label4.Location = new System.Drawing.Point(20, 54);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "Serial Number:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.label1.Location = new System.Drawing.Point(20, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Target System:";
            // 
            // mChangeAccessRightsButton
            // 
            this.mChangeAccessRightsButton.Location = new System.Drawing.Point(305, 235);
            this.mChangeAccessRightsButton.Name = "mChangeAccessRightsButton";
            this.mChangeAccessRightsButton.Size = new System.Drawing.Size(140, 28);
            this.mChangeAccessRightsButton.TabIndex = 23;
            this.mChangeAccessRightsButton.Text = "Change Access Rights";
            this.mChangeAccessRightsButton.UseVisualStyleBackColor = true;
            this.mChangeAccessRightsButton.Click += new System.EventHandler(this.mChangeAccessRightsButton_Click);
            // 
            // mTargetSystemTextbox
            // 
            this.mTargetSystemTextbox.Location = new System.Drawing.Point(135, 3);
            this.mTargetSystemTextbox.Name = "mTargetSystemTextbox";
            this.mTargetSystemTextbox.ReadOnly = true;
            this.mTargetSystemTextbox.Size = new System.Drawing.Size(164, 20);
            this.mTargetSystemTextbox.TabIndex = 24;
            // 
            // UserAdministrationPropertyPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mTargetSystemTextbox);
            this.Controls.Add(this.mChangeAccessRightsButton);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.mChosenTerminalTextBox);
            this.Controls.Add(this.mSerialNumberTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mChangePassButton);
            this.Controls.Add(this.mDeleteUserButton);
            this.Controls.Add(this.mAddUserButton);
            this.Controls.Add(this.mGetUserListButton);
            this.Controls.Add(this.mUserListListView);
            this.Controls.Add(this.mUserListLabel);
            this.Name = "UserAdministrationPropertyPageControl";
            this.Size = new System.Drawing.Size(470, 285);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// The components that are used to administrate the user.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Label to show "User List".
        /// </summary>
        private Label mUserListLabel;

        /// <summary>
        /// The ListView to show the User List.
        /// </summary>
        private ListView mUserListListView;

        /// <summary>
        /// Represent the Button for getting the User List.
        /// </summary>
        private Button mGetUserListButton;

        /// <summary>
        /// Represent the Button for adding the User(s).
        /// </summary>
        private Button mAddUserButton;

        /// <summary>
        /// Represent the Button for deleting the User(s).
        /// </summary>
        private Button mDeleteUserButton;

        /// <summary>
        /// Represent the button for changing the Password.
        /// </summary>
        private Button mChangePassButton;

        /// <summary>
        /// Label to show the physical device name.
        /// </summary>
        private Label label10;

        /// <summary>
        /// The text box where the chosen device can be seen. (From IO Device Tree)
        /// </summary>
        private TextBox mChosenTerminalTextBox;

        /// <summary>
        /// The text box where the serial number of the chosen device can be seen.
        /// </summary>
        private TextBox mSerialNumberTextBox;

        /// <summary>
        /// Label to show the serial number of the physical device.
        /// </summary>
        private Label label4;

        /// <summary>
        /// Label to show the target system.
        /// </summary>
        private Label label1;

        /// <summary>
        /// The Button to change Access rights
        /// </summary>
        private Button mChangeAccessRightsButton;

        /// <summary>
        /// Textbox to show the targeted device.
        /// </summary>
        private TextBox mTargetSystemTextbox;
    }
}
