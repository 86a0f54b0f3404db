/*
 * Keeps a safety PLC's target-system settings in step with the device and with the project's XML,
 * and builds the download wizard pages. Project values come from AdsCommunicator. The
 * BackupRestore element and its Id children are read into
 * SafetyAliasDeviceBackupRestoreObjectList, and any missing attribute is written back with a
 * default. Wizard pages go into a dictionary that maps each page view model to its view and its
 * Next and Back delegates. The wizard view model and progress bar must be set through
 * SetWizardAndVsProgressBar_MultiDownload before any page delegate or multi-download credential
 * method runs, because those methods use these fields without checking them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;

using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Controls;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Project.Automation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using TwinCAT.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
	public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
	{
		
		#region Methods

		internal override void UpdateProjectValues()
		{
            // Reads the device serial number and FSoE address, then recalculates the offline CRC
            // before the online CRC is queried.
            SerialNumber = AdsCommunicator.GetSerialNumber();
            DipSwitch = AdsCommunicator.GetFsoeAddress();
			CalculateOfflineProjectCrc();

            OnlineProjectCRC = AdsCommunicator.GetOnlineProjectCRC();
            // When the device reports no CRC, ProjectCrc is set to -1; otherwise it mirrors the
            // online value. For example, an online CRC of 0x1234 sets ProjectCrc to 0x1234.
            if (OnlineProjectCRC == CRC_UNAVAILABLE)
            {
                ProjectCrc = -1;
            }
            else
            {
                ProjectCrc = OnlineProjectCRC;
            }
		}

		/// <summary>
		/// Get currently selected Safety node
		/// </summary>
		private bool GetSelectedSafetyNode(out SafetyProjectNode spn)
		{
			// Starts as failure with a null node, so every early exit below returns false and a
			// null spn.
			bool returnValue = false;
			spn = null;

			IVsMultiItemSelect mis;
			uint id;
			IntPtr ppHier, ppContainer;

			// The shell selection service supplies the current hierarchy pointer, item id,
			// multi-select object and container pointer.
			IVsMonitorSelection monitorSelection = Package.GetGlobalService(typeof(IVsMonitorSelection)) as IVsMonitorSelection;

			if (monitorSelection.GetCurrentSelection(out ppHier, out id, out mis, out ppContainer) == VSConstants.S_OK)
			{
				if (ppHier != IntPtr.Zero)
				{
					// The IUnknown pointer is wrapped as a managed IVsHierarchy, and then the
					// reference handed out by GetCurrentSelection is released; the runtime wrapper
					// holds its own reference.
					var currentHier = (IVsHierarchy)Marshal.GetTypedObjectForIUnknown(ppHier, typeof(IVsHierarchy));
					Marshal.Release(ppHier);

					// check for "Nothing selected"
					if (id != ((uint)VSConstants.VSITEMID.Nil))
					{
						Object selectedObj = null;
						// Its a treenode to get the ExtObject or Property Browser object
						currentHier.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ExtObject, out selectedObj);

						ProjectNode projectNode = null;
						if (selectedObj is OAProject)
						{
							OAProject oaProject = selectedObj as OAProject;
							if (oaProject != null)
							{
								projectNode = oaProject.Project;
							}
						}

						// Only a project whose node is a SafetyProjectNode counts; any other
						// project type leaves the result false.
						if (projectNode != null && projectNode is SafetyProjectNode)
						{
							spn = projectNode as SafetyProjectNode;
							returnValue = true;
						}
					}
				}

				// The container pointer is released whether or not a hierarchy was returned.
				if (ppContainer != IntPtr.Zero)
					Marshal.Release(ppContainer);
			}

			return returnValue;
		}


		internal override void UpdateOnlineProjectCRC()
		{
            // Unlike UpdateProjectValues, only the online CRC is refreshed here, and ProjectCrc is
            // left untouched.
            int actual = AdsCommunicator.GetOnlineProjectCRC();
            if (actual != OnlineProjectCRC)
            {
                OnlineProjectCRC = actual;

                // The project node is told of the change only when this config is not a
                // multi-setting and the value actually differs, so repeated polling with an
                // unchanged CRC raises nothing.
                if (!IsMultiSetting)
                {
                    mSafetyProjectNode.ProjectCrcChanged();
                }
            }
		}

		private AmsNetId GetAmsNetIdFromTSCXmlStringEmpty(XmlNode targetConfig, string nodeName)
		{
			// The child named nodeName must exist, because InnerText is read directly from the
			// result of SelectSingleNode.
			string amsNetIdText = targetConfig.SelectSingleNode(nodeName).InnerText;
			AmsNetId amsNetId = null;
			if (!string.IsNullOrEmpty(amsNetIdText))
			{
				// Whitespace-only text trims to an empty string, which fails TryParse and yields
				// AmsNetId.Empty, so blank and unparsable text give the same result.
				amsNetIdText = amsNetIdText.Trim();
				if (AmsNetId.TryParse(amsNetIdText, out amsNetId))
				{
					return amsNetId;
				}
				return AmsNetId.Empty;
			}
			return AmsNetId.Empty;
		}

		// init the first time when adding a hsafety device
        /// <summary>
        /// This method writes potential missing BackupRestore data into the corresponding xml node and adds a list
        /// containing all user administration fbs for later backup/restore processes.
        /// </summary>
		protected virtual void InitializeBackupRestoreXmlNode()
		{
			// Expects a TargetSystemConfig root, because configNode is used without a null check.
			XmlNode configNode = XmlDocument.SelectSingleNode("TargetSystemConfig");
			XmlElement backupRestoreElement = configNode.SelectSingleNode("BackupRestore") as XmlElement;
			if (backupRestoreElement == null)
			{
				// A new BackupRestore element gets default attributes and an empty list, and the
				// method returns before the Id scan.
				backupRestoreElement = XmlDocument.CreateElement("BackupRestore");
				configNode.AppendChild(backupRestoreElement);
				
				// new behavior
				backupRestoreElement.SetAttribute("Needed", "0");
				backupRestoreElement.SetAttribute("Activated", "false");

				Needed = 0;
				Activated = false;
				SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject>();
				return;
			}

			// Missing attributes are written into the document with their defaults, so the XML is
			// complete after loading.
			if (backupRestoreElement.Attributes["Needed"] == null)
			{
				// old behavior
				backupRestoreElement.SetAttribute("Needed", "0");
				Needed = 0;
			}
			else
			{
				// Int32.Parse throws if the stored value is not an integer.
				Needed = Int32.Parse(backupRestoreElement.Attributes["Needed"].Value);
			}
			if (backupRestoreElement.Attributes["Activated"] == null)
			{
				// new behavior
				backupRestoreElement.SetAttribute("Activated", "false");
				Activated = false;
			}
			else
			{
				// Boolean.Parse accepts "true" and "false" in any letter case and throws on any
				// other text.
				Activated = Boolean.Parse(backupRestoreElement.Attributes["Activated"].Value);
			}
			// An existing list is kept and appended to, so entries already in it remain.
			if (SafetyAliasDeviceBackupRestoreObjectList == null)
			{
				SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject>();
			}
			// The "//" paths match Id elements at any depth below any BackupRestore element in the
			// whole document.
			XmlNodeList backupIDs = XmlDocument.SelectNodes(@"//BackupRestore//Id");
			foreach (XmlNode node in backupIDs)
			{
				// Each Id becomes an entry with an empty name, the first flag set to true and the
				// other three set to false; Convert.ToInt32 throws on non-numeric text.
				SafetyAliasDeviceBackupRestoreObject obj = new SafetyAliasDeviceBackupRestoreObject(Convert.ToInt32(node.InnerText), String.Empty, true, false, false, false);
				SafetyAliasDeviceBackupRestoreObjectList.Add(obj);
			}
		}

		// init the first time when adding a hsafety device
		protected void InitializeBackupRestoreXmlNode_Load_1_4()
		{
			// Same steps as InitializeBackupRestoreXmlNode, plus the RestoreUserAdministration
			// setting and four per-Id CRC flags read from attributes.
			XmlNode configNode = XmlDocument.SelectSingleNode("TargetSystemConfig");
			XmlElement backupRestoreElement = configNode.SelectSingleNode("BackupRestore") as XmlElement;
			if (backupRestoreElement == null)
			{
				backupRestoreElement = XmlDocument.CreateElement("BackupRestore");
				configNode.AppendChild(backupRestoreElement);

				// new behavior
				backupRestoreElement.SetAttribute("Needed", "0");
				backupRestoreElement.SetAttribute("Activated", "false");
				backupRestoreElement.SetAttribute("RestoreUserAdministration", "false");

				Activated = false;
				Needed = 0;
				RestoreUserAdministration = false;
				SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject>();
				return;
			}

			if (backupRestoreElement.Attributes["Needed"] == null)
			{
				// old behavior, equal to new behavior
				backupRestoreElement.SetAttribute("Needed", "0");
				Needed = 0;
			}
			else
			{
				Needed = Int32.Parse(backupRestoreElement.Attributes["Needed"].Value);
			}

			if (backupRestoreElement.Attributes["Activated"] == null)
			{
				// new behavior
				backupRestoreElement.SetAttribute("Activated", "false");
				Activated = false;
			}
			else
			{
				Activated = Boolean.Parse(backupRestoreElement.Attributes["Activated"].Value);
			}
			// Called only after the block above has ensured that BackupRestore exists, which
			// LoadUserAdministrationSettings requires.
			LoadUserAdministrationSettings();

			if (SafetyAliasDeviceBackupRestoreObjectList == null)
			{
				SafetyAliasDeviceBackupRestoreObjectList = new List<SafetyAliasDeviceBackupRestoreObject>();
			}
			
			foreach (XmlNode node in XmlDocument.SelectNodes(@"//BackupRestore//Id"))
			{
				int Id = Convert.ToInt32(node.InnerText);
				string safetyTcmName = "";
				bool storeProjectCrcInSlave = false;
				string sStoreAualInMaster = string.Empty;
				bool storeMasterProjectCrcInSlave = false;
				bool ReadProjectCrcFromMaster = false;

				// A missing flag attribute is written back as "false" and the local default of
				// false is kept; a present attribute is parsed instead.
				if (node.Attributes["StoreProjectCrcInSlave"] == null)
				{
					// default behavior
					((XmlElement)node).SetAttribute("StoreProjectCrcInSlave", "false");
				}	
				else
				{
					storeProjectCrcInSlave = StringParsing.ParseBool(node.Attributes["StoreProjectCrcInSlave"].Value);
				}
				if (node.Attributes["StoreSlaveProjectCrcInMaster"] == null)
				{
					// default behavior
					((XmlElement)node).SetAttribute("StoreSlaveProjectCrcInMaster", "false");
				}
				else
				{
					// Kept as raw text because this attribute may hold either a boolean or an
					// address, which is resolved below.
					sStoreAualInMaster = node.Attributes["StoreSlaveProjectCrcInMaster"].Value;
				}
				if (node.Attributes["StoreMasterProjectCrcInSlave"] == null)
				{
					// default behavior
					((XmlElement)node).SetAttribute("StoreMasterProjectCrcInSlave", "false");
				}
				else
				{
					storeMasterProjectCrcInSlave = StringParsing.ParseBool(node.Attributes["StoreMasterProjectCrcInSlave"].Value);
				}
				if (node.Attributes["ReadProjectCrcFromMaster"] == null)
				{
					// default behavior
					((XmlElement)node).SetAttribute("ReadProjectCrcFromMaster", "false");
				}
				else
				{
					ReadProjectCrcFromMaster = StringParsing.ParseBool(node.Attributes["ReadProjectCrcFromMaster"].Value);
				}

				bool storeAtualInMaster = false;
				// A boolean string is used as it stands. Any other non-blank text counts as true
				// only if TryParseHexDecValue accepts it as a ushort address, and it counts as
				// false otherwise. A missing or blank attribute also gives false.
				if (!String.IsNullOrWhiteSpace(sStoreAualInMaster))
				{
					if (!StringParsing.TryParseBool(sStoreAualInMaster, out storeAtualInMaster))
					{
						ushort address;
						storeAtualInMaster = StringParsing.TryParseHexDecValue(sStoreAualInMaster, out address);
					}
				}

				// The name passed here is always empty.
				SafetyAliasDeviceBackupRestoreObject obj = new SafetyAliasDeviceBackupRestoreObject(Id,
					safetyTcmName,
					storeProjectCrcInSlave,
					storeAtualInMaster,
					storeMasterProjectCrcInSlave,
					ReadProjectCrcFromMaster);

				SafetyAliasDeviceBackupRestoreObjectList.Add(obj);
			}
		}

		protected void LoadUserAdministrationSettings()
		{
			// Requires TargetSystemConfig/BackupRestore to exist; neither lookup is checked for
			// null.
			XmlElement configNode = XmlDocument.SelectSingleNode("TargetSystemConfig").SelectSingleNode("BackupRestore") as XmlElement;
			if (configNode.Attributes["RestoreUserAdministration"] == null)
			{
				configNode.SetAttribute("RestoreUserAdministration", "false");
				RestoreUserAdministration = false;
			}
			else
			{
				// bool.Parse throws on any value other than "true" or "false".
				RestoreUserAdministration = bool.Parse(configNode.Attributes["RestoreUserAdministration"].Value);
			}
		}

		protected void RemoveDisplayedErrors()
		{
			// remove error messages
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("adsError");
			// The project file path is used as a message code too, so messages filed under the
			// project file are removed along with the fixed codes.
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode(mSafetyProjectNode.ProjectFile);
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("verifyTargetSystem");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("verifyProcessImage");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("singleTSGroupVerification");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("singleUserFbVerification");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("singleFBVerification");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("SingleFBVerificationInPortSafetyLevel");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("UserFunctionBlockVerification");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("libraryVerification");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerification");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerificationAdds");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerificationNotMapped");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerificationNotExisting");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerificationWatchdog");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("verifyBackupAndRestore");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("deletionProcessFailed");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("downloadProcessFailed");
			mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("dataSetVerification");
		}

		internal bool VerifyComplete(out bool existAnyFirmwareVersionDependentError, bool removeErrMsgs = true)
		{
			// The flag is reset before verifying, so a value left over from an earlier run is not
			// reported.
			Verifier.ExitsAnySoftwareVersionDependentError = false;
			existAnyFirmwareVersionDependentError = false;
			// Success needs the CurrentValid flag set in the result. On failure the out value
			// stays false even if firmware-dependent errors were found.
			if (!Verify(VerificationLevel.Complete, removeErrMsgs, null).HasFlag(VerificationResult.CurrentValid))
			{
				return false;
			}
			existAnyFirmwareVersionDependentError = Verifier.ExitsAnySoftwareVersionDependentError;
            return true;
		}

		// filling the reference to the wizard
		internal void SetWizardAndVsProgressBar_MultiDownload(HostWizardViewModel hwvm, HostWizardDialogView hwdv, VisualStudioProgressBar vspb)
		{
			// These references are used later by the Next delegates and by the multi-download
			// credential and page logic.
			mHostWizardViewModel = hwvm;
			mHostWizardDialogWindow = hwdv;
			mVsProgressBar = vspb;
		}

		#endregion

		#region Wizard pages
		/// <summary>
		/// Called for all desired HSafety Plc TSC-Types
		/// </summary>
		internal void InitializeWarningWizardPage(ref Dictionary<HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, MoveNextAction, MoveBackAction>> dict)
		{
		}


		internal void InitializeEsiModuleCrcMismatchDownloadWizardPage(ref Dictionary<HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, MoveNextAction, MoveBackAction>> dict)
		{
			// Fsoe-Device warnings in case of assigned modules mismatch with actual modules
			// new WarningWindow, Dialog with Esi-Name and info text & continue button
			// get info and content from FSoE Devices
            mFSoESlaveModuleCrcMismatchWarningView = new TextBoxPageView();
            mFSoESlaveModuleCrcMismatchWarningViewModel = new FSoESlaveModuleCrcMismatchWarningTextBoxViewModel(mSafetyProjectNode.AliasDeviceDirectory);
            mFSoESlaveModuleCrcMismatchWarningView.ViewModel = mFSoESlaveModuleCrcMismatchWarningViewModel;
            // The page is added only when the view model produced some text, so with no module CRC
            // mismatches the wizard has no such page. Next always succeeds, and there is no Back
            // action.
            if (!String.IsNullOrWhiteSpace(mFSoESlaveModuleCrcMismatchWarningViewModel.UserInfoText))
            {
                dict.Add(mFSoESlaveModuleCrcMismatchWarningViewModel, new Tuple<System.Windows.Controls.UserControl, MoveNextAction, MoveBackAction>(mFSoESlaveModuleCrcMismatchWarningView, new MoveNextAction(DelegateUserInfoText), null));
            }
		}


		protected bool DelegateUserInfoText()
		{
			// Clears the wizard status, marks publishing as successful and returns true, so Next
			// is always allowed from this page.
			mHostWizardViewModel.StatusMessage = string.Empty;
			return mPublishingSuccessful = true;
		}

		protected bool DelegateFirmwareVersionUpgradeMessage()
		{
			mHostWizardViewModel.StatusMessage = string.Empty;
			// On the last page the Visual Studio progress bar is aborted, because the wizard ends
			// on this warning and no download follows.
			if (mHostWizardViewModel.IsOnLastPage)
			{
				mVsProgressBar.ProgressBarAbort();
			}
			return mPublishingSuccessful = true;
		}


		/// <summary>
		/// Intitalize the login pages for downlaod
		/// </summary>
		internal void InitializeLoginWizardPage(string displayName)
		{
			// Login page
			mLoginPageView = new UserAdministration.LoginPageView();
			// The view model is taken from the view itself, so the page's view and view model stay
			// paired.
			mLoginPageViewModel = mLoginPageView.ViewModel;

			// A blank display name falls back to the generic login title.
			if (string.IsNullOrWhiteSpace(displayName))
			{
				mLoginPageViewModel.DisplayName = Resources.GeneralStrings_Login;
			}
			else
			{
				mLoginPageViewModel.DisplayName = displayName;
			}
		}


		

		/// <summary>
		/// Fills wizard with the firmware upgrade page.
		/// </summary>
		/// <param name="dict">Wizard dictionary</param>
		protected void InitializeFirmwareVersionWizardPage(
				ref Dictionary<HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, MoveNextAction, MoveBackAction>> dict 
		)
		{
			// The upgrade warning is shown in red, bold, 12-point text.
			TextPageView tpv = new TextPageView(System.Windows.Media.Brushes.Red, System.Windows.FontWeights.Bold, 12.0);
			TextPageViewModel tpvm = tpv.ViewModel;
			tpvm.DisplayName = Resources.TargetSystem_Download_UpgradeDevice;
			tpvm.UserInfoText = Resources.DownloadProcess_UpgradeDevice_Message;

			// A fresh view model is created on each call, so this key never collides with an
			// existing dictionary entry.
			dict.Add(
					tpvm,
					new Tuple<System.Windows.Controls.UserControl, MoveNextAction, MoveBackAction>(
						tpv,
						new MoveNextAction(DelegateFirmwareVersionUpgradeMessage),
						null
					)
			);
		}


		/// <summary>
		/// FwUpdater-Implementation
		/// </summary>
		internal void InitializeGeneralDownloadWizardPages(
			ref Dictionary<HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, MoveNextAction, MoveBackAction>> dict
		)
		{
			// The warning-page method has an empty body. The firmware upgrade page and the ESI CRC
			// mismatch page exclude each other, chosen by a flag that VerifyComplete resets and
			// then sets, so verification must run first.
			InitializeWarningWizardPage(dict: ref dict);

			if (Verifier.ExitsAnySoftwareVersionDependentError)
			{
				InitializeFirmwareVersionWizardPage(ref dict);
			}
			else
			{
				InitializeEsiModuleCrcMismatchDownloadWizardPage(ref dict);
			}
		}


		internal void InitializeWizardPages_SuccessiveMultiDownload(
			 ref Dictionary<HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, MoveNextAction, MoveBackAction>> dict,
			 int userLoginSettings)
		{
			// plc- and c-specific wizard pages
			InitializeDownloadWizardPages(ref dict);

			// fill in logged user info for intern use when start (MultiDownloadToAll)
			mLoginPageViewModel.DisplayName = Resources.GeneralStrings_Login + " (" + mSafetyProjectNode.GetRelationalName() + ")";
			// The title gets the device's relational name, e.g. "Login (Device1)" when the
			// relational name is Device1, so each device's login page can be told apart in a
			// combined wizard.
			IntendDisplayNamesOfDownloadWizardPages();	

			mLoginPageViewModel.IsLoginWithinMultiDownload = true;
			mLoginPageViewModel.TargetDevieName = TargetSystemObjectName;
			// Any value above -1 enables the credential copying in
			// InitializeUserLoginCredentialsFromOtherProjectDownload_MultiDownload.
			mUseLoginSettings_MultiDownload = userLoginSettings;

			// The serial number is fixed to the value last read from the device and cannot be
			// edited.
			mLoginPageViewModel.SerialNumberTextbox = SerialNumber.ToString();
			mLoginPageViewModel.IsSerialNumberTextboxEnabled = false;
		}


		internal void InitializeUserLoginCredentialsFromOtherProjectDownload_MultiDownload()
		{
			// fill in active user credentials in Login-Page of all pending downloads after chanfing the usersettings using a non-DownloadWizardPage
			if (mUseLoginSettings_MultiDownload > -1)
			{
				// Works only on the page directly after the current one. For example, with the
				// current page at index 1 and a login page at index 2, credentials are copied into
				// page 2.
				int currentPageIndex = mHostWizardViewModel.Pages.IndexOf(mHostWizardViewModel.CurrentPage);

                // On the last page there is no next page, and returning here keeps the index below
                // from going out of range.
                if (currentPageIndex == mHostWizardViewModel.Pages.Count - 1)
                {
                    return;
                }

				LoginPageViewModel nextLoginPageViewModelSample = mHostWizardViewModel.Pages[currentPageIndex + 1] as LoginPageViewModel;

                if (nextLoginPageViewModelSample == null)
                {
                    return;
                }

                // Throws if the next view model is not a key in the wizard dictionary.
                LoginPageView nextLoginPageView = mHostWizardViewModel.Dictionary[nextLoginPageViewModelSample].Item1 as LoginPageView;

				// activeLoginPageViewModel could be a cast of an UserAdministration.LoginPageViewModel or Activation.LoginPageViewModel and should be overwritten
				LoginPageViewModel activeLoginPageViewModel = mHostWizardViewModel.Pages.FirstOrDefault(p => p.GetType() == typeof(LoginPageViewModel)) as LoginPageViewModel;

				if (nextLoginPageView != null && activeLoginPageViewModel != null)
				{
					 // merge login credentials
					nextLoginPageViewModelSample.UserNameTextbox = activeLoginPageViewModel.UserNameTextbox;
					// The password is set through the view, while the user name goes to the view
					// model.
					nextLoginPageView.ChangePassword(activeLoginPageViewModel.Password);
				}
			}
		}


		/// <summary>
		///    - checks the upload of the current project
		///    - checks the upload of the stored project in the target
		///    - checks the rights of the user
		///    - tries to change the password
		///    - tries to log in
		/// </summary>
		internal virtual bool CanCustomizeProject(string userName)
		{
			// The base version ignores userName and returns only the customizable flag; derived
			// configs can override it.
			return IsTargetSystemCustomizable;
		}


		/// <summary>
		/// Checks whether the logged-in user can customize the project
		/// </summary>
		internal bool CanCurrentUserCustomizeProject()
		{
			// With no logged-in user name the result is false, and CanCustomizeProject is not
			// called.
			return !string.IsNullOrEmpty(mLoginUserName)
				   && this.CanCustomizeProject(mLoginUserName);
		}


		internal void SetLogincredentialsForComplete_MultiDwonload(string userName, string userPassword, string serialNumber)
		{
			// The credentials are stored first and then pushed into whichever page view models
			// already exist, so this works before or after the pages are built.
			mLoginUserName = userName;
			mLoginSerial = serialNumber;
			mLoginPass = userPassword;

			if (mLoginPageViewModel != null)
			{
				mLoginPageViewModel.UserNameTextbox = mLoginUserName;
				mLoginPageViewModel.SerialNumberTextbox = mLoginSerial;
				mLoginPageViewModel.Password = mLoginPass;
			}

			if (mActivationPageViewModel != null)
			{
				mActivationPageViewModel.Password = mLoginPass;
			}
		}


		/// <summary>
		/// Called in DownloadToAllHSafetyPlc
		/// </summary>
		internal virtual bool PublishCompleteProject_MultiDownload()
		{
			// The base version only adds the result page and always reports success.
			InitializeDownloadResultWizardPage();
			return true;
		}

		internal virtual bool CustomizeProjectAfterMultiDownload()
		{
			// The base version never customizes a project.
			return false;
		}


		/// <summary>
		/// Called by VerifyUserFBAlias()
		/// </summary>
		public bool VerifyModel(SafetyApplication sapp)
		{
			// Verifier must be a VerifierHSafetyPLC, because the "as" casts below are used without
			// a null check.
			bool returnValue = false;
			VerificationResult vr = VerificationResult.Invalid;
			if (sapp.IsFileExtensionSalCallback())
			{
				vr = (Verifier as TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC).VerifyModels(sapp);
			}
			else
			{
				vr = (Verifier as TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC).ValidateUserFb(null, sapp);
			}
			// Only a result exactly equal to Valid returns true; any other value, including
			// Invalid, returns false.
			if (vr == VerificationResult.Valid)
			{
				returnValue = true;
			}
			return returnValue;
		}
		#endregion
	}
}
