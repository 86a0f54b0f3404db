/*
 * Lets the user view and edit a safety project node's settings on a property page. Three
 * verification settings are copied from the node into fields by BindProperties. They are edited
 * there with dirty tracking and written back only by ApplyChanges. Three session-only dialog flags
 * skip that path and read and write the node directly. Between OnActivated and OnDeactivated the
 * page listens to the node's change events, so edits made elsewhere show up on the page. The
 * expected order is BindProperties, then the setters, then ApplyChanges.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using System;
using System.ComponentModel;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The class is exposed to COM under a fixed GUID, so the host can create and identify the page
    /// by that class ID.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("8A4E65D7-4E57-4E14-A149-02F9FDEE3C47")]
    public class ProjectSettingsPropertyPage : OnlineViewDeactivatingPropertyPageBase
    {
        #region member Variables

        /// <summary>
        /// Pending value of the setting on this page. It may differ from the node's value until
        /// ApplyChanges copies it over.
        /// </summary>
        SafeAddressVerificationType mSafeAddressVerificationType;
        /// <summary>
        /// Lazily built list of every value of the enum, used as the choices for the matching
        /// setting. It stays null until first read.
        /// </summary>
        SafeAddressVerificationType[] mSafeAddressVerificationTypes;

        /// <summary>
        /// Pending FB InPort value, handled the same way as the safe address pair above.
        /// </summary>
        FbInPortActivationVerificationType mFbInPortActivationVerificationType;
        FbInPortActivationVerificationType[] mFbInPortActivationVerificationTypes;

        /// <summary>
        /// Pending alias device value, handled the same way as the safe address pair above.
        /// </summary>
        AliasDeviceAutoLinkingVerificationType mAliasDeviceAutoLinkingVerificationType;
        AliasDeviceAutoLinkingVerificationType[] mAliasDeviceAutoLinkingVerificationTypes;
        #endregion

        #region constructor

        /// <summary>
        /// The DefaultValue attributes below do not assign the fields. Each setting holds its
        /// enum's zero value until BindProperties copies the node's values in.
        /// </summary>
        public ProjectSettingsPropertyPage()
        {
            this.TabName = "Project Settings";
            // The page passes itself to its control, which is assigned to the base class field
            // mControl.
            mControl = new ProjectSettingsControl(this);
        }
        #endregion
        #region properties

        [Browsable(true)]
        [DisplayName("Safe Address Verification")]
        [Description("Select the strength of safe address verification")]
        [Category("Verification")]
        [DefaultValue(SafeAddressVerificationType.ProjectWideUnique)]
        [PropertyPageTypeConverter(typeof(SafeAddressVerificationTypeToStringConverter))]
        public SafeAddressVerificationType SafeAddressVerificationSetting
        {
            get => mSafeAddressVerificationType;
            set
            {
                // The && short-circuits, so QueryEditProjectFile runs only for a real change. The
                // field changes and the page is marked dirty only if that call returns true.
                // Example: from ProjectWideUnique, choosing ProjectWideUnique again asks nothing
                // and changes nothing.
                if (value != mSafeAddressVerificationType && this.SafetyProjectNode.QueryEditProjectFile(false))
                {
                    mSafeAddressVerificationType = value;
                    IsDirty = true;
                }
                // The event is raised even when the value was equal or the edit was refused. Views
                // then re-read the getter and show the value the page really holds.
                OnPropertyChanged(nameof(SafeAddressVerificationSetting));
            }
        }

        [Browsable(false)]
        [AutomationBrowsable(false)]
        [TypeConverter(typeof(SafeAddressVerificationTypeToStringConverter))]
        public SafeAddressVerificationType[] SafeAddressVerificationTypes
        {
            get
            {
                // Built once from Enum.GetValues, so the choices follow that method's order, which
                // is by numeric value. The same array instance is returned on every later call.
                if (mSafeAddressVerificationTypes == null)
                {
                    mSafeAddressVerificationTypes = Enum.GetValues(typeof(SafeAddressVerificationType)).Cast<SafeAddressVerificationType>().ToArray();
                }
                return mSafeAddressVerificationTypes;
            }
        }

        [Browsable(true)]
        [DisplayName("FB InPort Activation Verification")]
        [Description("Select the strength of FB InPort activation verification")]
        [Category("Verification")]
        [DefaultValue(FbInPortActivationVerificationType.Strict)]
        [PropertyPageTypeConverter(typeof(FbInPortActivationVerificationTypeToStringConverter))]
        public FbInPortActivationVerificationType FbInPortActivationVerificationSetting
        {
            get => mFbInPortActivationVerificationType;
            set
            {
                // Same gate as the safe address setter: an edit is accepted only if the value
                // differs and QueryEditProjectFile(false) returns true. Only then is IsDirty set.
                if (value != mFbInPortActivationVerificationType && this.SafetyProjectNode.QueryEditProjectFile(false))
                {
                    mFbInPortActivationVerificationType = value;
                    IsDirty = true;
                }
                // Raised on every assignment, so a refused edit makes the view show the old value
                // again.
                OnPropertyChanged(nameof(FbInPortActivationVerificationSetting));
            }
        }

        [Browsable(false)]
        [AutomationBrowsable(false)]
        [TypeConverter(typeof(FbInPortActivationVerificationTypeToStringConverter))]
        public FbInPortActivationVerificationType[] FbInPortActivationVerificationTypes
        {
            get
            {
                // Lazily cached like the safe address list, in Enum.GetValues order.
                if (mFbInPortActivationVerificationTypes == null)
                {
                    mFbInPortActivationVerificationTypes = Enum.GetValues(typeof(FbInPortActivationVerificationType)).Cast<FbInPortActivationVerificationType>().ToArray();
                }
                return mFbInPortActivationVerificationTypes;
            }
        }

        [Browsable(true)]
        [DisplayName("Alias device mapping verification")]
        [Description("Select the strength of the alias device mapping verification")]
        [Category("Verification")]
        [DefaultValue(AliasDeviceAutoLinkingVerificationType.MismatchAsError)]
        [PropertyPageTypeConverter(typeof(AliasDeviceAutoLinkingVerificationTypeToStringConverter))]
        public AliasDeviceAutoLinkingVerificationType AliasDeviceAutoLinkingVerificationSetting
        {
            get => mAliasDeviceAutoLinkingVerificationType;
            set
            {
                // Same change-and-query gate as the other two verification setters. Only an
                // accepted change sets IsDirty.
                if (value != mAliasDeviceAutoLinkingVerificationType && this.SafetyProjectNode.QueryEditProjectFile(false))
                {
                    mAliasDeviceAutoLinkingVerificationType = value;
                    IsDirty = true;
                }
                OnPropertyChanged(nameof(AliasDeviceAutoLinkingVerificationSetting));
            }
        }

        [Browsable(false)]
        [AutomationBrowsable(false)]
        [TypeConverter(typeof(AliasDeviceAutoLinkingVerificationTypeToStringConverter))]
        public AliasDeviceAutoLinkingVerificationType[] AliasDeviceAutoLinkingVerificationTypes
        {
            get
            {
                // Lazily cached like the other two lists.
                if (mAliasDeviceAutoLinkingVerificationTypes == null)
                {
                    mAliasDeviceAutoLinkingVerificationTypes = Enum.GetValues(typeof(AliasDeviceAutoLinkingVerificationType)).Cast<AliasDeviceAutoLinkingVerificationType>().ToArray();
                }
                return mAliasDeviceAutoLinkingVerificationTypes;
            }
        }

        [Browsable(true)]
        [DisplayName("Do not show target system mismatch error during process image update")]
        [Description("Do not show the error dialog during process image update when the saved target system does not match the type of the currently evaluated item. " +
            "If it is set, the error dialog is not shown again in the current session or until the mapping was fixed. This setting will not be saved and its changes are immediate.")]
        [Category("Dialog settings")]
        [DefaultValue(false)]
        public bool DoNotShowAgain_TargetSystemMismatch_Error
        {
            // Reads the node directly, with no local copy. It returns false when there is no node.
            get => this.SafetyProjectNode != null && this.SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Error;
            set
            {
                // The change goes straight to the node, with no IsDirty and no ApplyChanges step,
                // so it takes effect at once. With no node the assignment is dropped, but the
                // notification below still fires.
                if (this.SafetyProjectNode != null && value != this.DoNotShowAgain_TargetSystemMismatch_Error)
                {
                    this.SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Error = value;
                }
                OnPropertyChanged(nameof(DoNotShowAgain_TargetSystemMismatch_Error));
            }
        }

        [Browsable(true)]
        [DisplayName("Do not show target system mismatch warning during process image update")]
        [Description("Do not show the dialog during process image update whether to update the process image when the saved target system matches the type of the currently evaluated item, " +
            "but not all saved properties (e.g. AmsAddress) match the values of the evaluated item. " +
            "If it is set, the warning is not shown again in the current session or until the mapping was fixed. This setting will not be saved and its changes are immediate.")]
        [Category("Dialog settings")]
        [DefaultValue(false)]
        public bool DoNotShowAgain_TargetSystemMismatch_Warning
        {
            // Like the error flag, this reads the node and returns false when there is no node.
            get => this.SafetyProjectNode != null && this.SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning;
            set
            {
                // This compares against the node's field directly, while the error flag compares
                // through its own getter. Both give the same result once the node is known to be
                // non-null.
                if (this.SafetyProjectNode != null && value != this.SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning)
                {
                    this.SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning = value;
                }
                OnPropertyChanged(nameof(DoNotShowAgain_TargetSystemMismatch_Warning));
            }
        }

        [Browsable(true)]
        [DisplayName("Do not show target system linking warning during process image update")]
        [Description("Do not show the warning dialog during process image update when links of safe connection could not be created or updated automatically because" +
			" the corresponding alias devices are mapped, but the mapped target is either of an incompatible type or is not present anymore. " +
			"If it is set, the error dialog is not shown again in the current session or until all mappings were fixed. This setting will not be saved and its changes are immediate.")]
        [Category("Dialog settings")]
        [DefaultValue(false)]
        public bool DoNotShowAgain_TargetSystemAutoLink_Warning
        {
            // Read from the node, so it reflects the current session's state.
            get => this.SafetyProjectNode != null && this.SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning;
            set
            {
                // Written straight to the node, without the dirty tracking the verification
                // settings use.
                if (this.SafetyProjectNode != null && value != this.SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning)
                {
                    this.SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning = value;
                }
                OnPropertyChanged(nameof(DoNotShowAgain_TargetSystemAutoLink_Warning));
            }
        }

        #endregion

        #region base class overrides

        /// <summary>
        /// Applies the changed settings to the safety project node.
        /// </summary>
        /// <returns>An HRESULT value</returns>
        public override int ApplyChanges()
        {
            // Only the three verification fields are pushed to the node. The dialog flags were
            // already written by their setters.
            if (SafetyProjectNode != null)
            {
                SafetyProjectNode.SafeAddressVerificationSetting = this.mSafeAddressVerificationType;
                SafetyProjectNode.FbInPortActivationVerificationSetting = this.mFbInPortActivationVerificationType;
                SafetyProjectNode.AliasDeviceAutoLinkingVerificationSetting = this.mAliasDeviceAutoLinkingVerificationType;

                // The dirty state is cleared only after all three values are copied. If there is
                // no node, S_FALSE is returned and IsDirty stays as it was, so pending edits are
                // kept.
                IsDirty = false;
                return VSConstants.S_OK;
            }
            else
            {
                return VSConstants.S_FALSE;
            }
        }

        /// <summary>
        /// Loads the node's current verification values into the pending fields. This overwrites
        /// any unapplied edits and leaves IsDirty untouched. With no node the fields keep their
        /// previous values.
        /// </summary>
        public override void BindProperties()
        {
            if (SafetyProjectNode != null)
            {
                mSafeAddressVerificationType = SafetyProjectNode.SafeAddressVerificationSetting;
                mFbInPortActivationVerificationType = SafetyProjectNode.FbInPortActivationVerificationSetting;
                mAliasDeviceAutoLinkingVerificationType = SafetyProjectNode.AliasDeviceAutoLinkingVerificationSetting;
            }
        }

        protected override void OnActivated()
        {
            // The base activation runs first, then the page subscribes to the node's events.
            base.OnActivated();
            if (this.SafetyProjectNode != null)
            {
                // While subscribed, the node holds a reference to this page through these
                // handlers. That is why OnDeactivated must remove exactly these two.
                this.SafetyProjectNode.OnProjectPropertyChanged += SafetyProjectNode_OnProjectPropertyChanged;
                this.SafetyProjectNode.OnSessionProjectPropertyChanged += SafetyProjectNode_OnSessionProjectPropertyChanged;
            }
        }

        protected override void OnDeactivated()
        {
            // Unsubscribing mirrors OnActivated in reverse order, so a deactivated page no longer
            // reacts to the node's changes.
            if (this.SafetyProjectNode != null)
            {
                this.SafetyProjectNode.OnProjectPropertyChanged -= SafetyProjectNode_OnProjectPropertyChanged;
                this.SafetyProjectNode.OnSessionProjectPropertyChanged -= SafetyProjectNode_OnSessionProjectPropertyChanged;
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Matches the changed property by its string name and copies the node's new value into the
        /// pending field. This replaces any unapplied edit on this page without changing IsDirty.
        /// </summary>
        private void SafetyProjectNode_OnProjectPropertyChanged(object sender, ProjectPropertyChangedArgs e)
        {
            if (e.PropertyName == "SafeAddressVerification")
            {
                SafeAddressVerificationType val = SafetyProjectNode.SafeAddressVerificationSetting;
                // The comparison skips notifying when the page already shows that value, for
                // example right after this page's own ApplyChanges.
                if (val != mSafeAddressVerificationType)
                {
                    mSafeAddressVerificationType = val;
                    OnPropertyChanged(nameof(SafeAddressVerificationSetting));
                }
            }
            else if (e.PropertyName == "FbInPortActivationVerification")
            {
                // Same refresh for the FB InPort setting.
                FbInPortActivationVerificationType val = SafetyProjectNode.FbInPortActivationVerificationSetting;
                if (val != mFbInPortActivationVerificationType)
                {
                    mFbInPortActivationVerificationType = val;
                    OnPropertyChanged(nameof(FbInPortActivationVerificationSetting));
                }
            }
            else if (e.PropertyName == "AliasDeviceAutoLinkingVerification")
            {
                // Same refresh for the alias device setting. Any other property name is ignored.
                AliasDeviceAutoLinkingVerificationType val = SafetyProjectNode.AliasDeviceAutoLinkingVerificationSetting;
                if (val != mAliasDeviceAutoLinkingVerificationType)
                {
                    mAliasDeviceAutoLinkingVerificationType = val;
                    OnPropertyChanged(nameof(AliasDeviceAutoLinkingVerificationSetting));
                }
            }
        }

		/// <summary>
		/// The session flags have no local copy, so only a notification is needed. The getters then
		/// read the node's new value.
		/// </summary>
		private void SafetyProjectNode_OnSessionProjectPropertyChanged(object sender, SessionProjectPropertyChangedArgs e)
		{
			// The incoming ID is compared with the ID the node exposes for each flag. An ID that
			// matches none of the three is ignored.
			if(e.PropertyId == SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Error_PropertyId) {
				this.OnPropertyChanged(nameof(this.DoNotShowAgain_TargetSystemMismatch_Error));
			} else if(e.PropertyId == SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Warning_PropertyId) {
				this.OnPropertyChanged(nameof(this.DoNotShowAgain_TargetSystemMismatch_Warning));
			} else if(e.PropertyId == SafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning_PropertyId) {
				this.OnPropertyChanged(nameof(this.DoNotShowAgain_TargetSystemAutoLink_Warning));
			}
		}
		#endregion

	}
}
