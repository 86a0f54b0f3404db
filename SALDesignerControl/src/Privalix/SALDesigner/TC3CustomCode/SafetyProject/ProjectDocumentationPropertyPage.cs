/*
 * Holds a safety project node's documentation settings as an editable property page.
 * BindProperties copies the node's DocumentationSetting values into private fields, the public
 * setters change them while marking the page dirty and raising change notifications, and
 * ApplyChanges hands them back to the node. While the page is active, three handlers keep the
 * fields in step with the node, the print document dialog and saved target system configurations.
 * OnActivated subscribes them and OnDeactivated removes them, so the two calls must come in pairs.
 * Whether the user administration pages option may be edited follows from the active target system
 * configuration; when it may not, that option is forced to true.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{

    /// <summary>
    /// Defines a project documentation property page.
    /// </summary>
    /// <seealso cref="Privalix.SALDesigner.TC3CustomCode.SafetyProject.OnlineViewDeactivatingPropertyPageBase" />
    [ComVisible(true)]
    [Guid("65A600FB-4452-4BB6-9D36-154B473B9E10")]
    public class ProjectDocumentationPropertyPage : OnlineViewDeactivatingPropertyPageBase
    {
        /// <summary>
        /// Backing field of DocuEditor. Like the other m-prefixed fields, BindProperties and the
        /// event handlers below write it directly, bypassing the setter.
        /// </summary>
        private string mDocuEditor;
        /// <summary>
        /// Gets or sets the DocuEditor.
        /// </summary>
        /// <value>
        /// The name of the Embedded Documentation company.
        /// </value>
        public string DocuEditor
        {
            get { return mDocuEditor; }

            set
            { 
                // Setting an equal value returns without effect, so entering the same text again
                // neither marks the page dirty nor raises a notification. String inequality here
                // compares by value and is case sensitive.
                if (value != mDocuEditor)
                {
                    mDocuEditor = value;
                    // Marking the page dirty records that it holds edits not yet written back.
                    // ApplyChanges clears the flag again, but only on success.
                    IsDirty = true;
                    // The notification comes after the field and the flag are updated, so a
                    // listener reading DocuEditor already sees the new value.
                    OnPropertyChanged(nameof(DocuEditor));
                }
            }
        }
        private DateTime mPlotDate;
        /// <summary>
        /// Gets or sets the PlotDate.
        /// </summary>
        /// <value>
        /// The publication date.
        /// </value>
        public DateTime PlotDate
        {
            get { return mPlotDate; }

            set
            { 
                // DateTime comparison includes the time of day, so a value that differs only in
                // its time still counts as a change.
                if (value != mPlotDate)
                {
                    mPlotDate = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(PlotDate));
                }
            }
        }
        private string mCompanyName;
        /// <summary>
        /// Gets or sets the CompanyName.
        /// </summary>
        /// <value>
        /// The name of the company.
        /// </value>
        public string CompanyName
        {
            get { return mCompanyName; }

            set
            { 
                if (value != mCompanyName)
                {
                    mCompanyName = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(CompanyName));
                }
            }
        }
        private string mCompanyLogo;
        /// <summary>
        /// Gets or sets the CompanyLogo.
        /// </summary>
        /// <value>
        /// The company logo.
        /// </value>
        public string CompanyLogo
        {
            get { return mCompanyLogo; }

            set
            { 
                if (value != mCompanyLogo)
                {
                    mCompanyLogo = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(CompanyLogo));
                }
            }
        }
        private int mFbPerPage;
        /// <summary>
        /// Gets or sets the FbPerPage.
        /// </summary>
        /// <value>
        /// The function blocks per page.
        /// </value>
        public int FbPerPage
        {
            get { return mFbPerPage; }

            set
            { 
                // No range check is made, so zero or a negative count is stored like any other
                // number.
                if (value != mFbPerPage)
                {
                    mFbPerPage = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(FbPerPage));
                }
            }
        }
        private bool mAddUserAdministrationPages;
        /// <summary>
        /// Gets or sets the AddUserAdministrationPages.
        /// </summary>
        /// <value>
        /// If set: the user administration pages
        /// </value>
        public bool AddUserAdministrationPages
        {
            get { return mAddUserAdministrationPages; }

            set
            { 
                if (value != mAddUserAdministrationPages)
                {
                    mAddUserAdministrationPages = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(AddUserAdministrationPages));
                }
            }
        }
        private bool mAddUserAdministrationPagesEnabled;
        /// <summary>
        /// Gets or sets the AddUserAdministrationPagesEnabled
        /// </summary>
        /// <value>
        /// the enabled state of the AddUserAdministrationPages
        /// </value>
        /// <remarks>
        /// If disabled the documentation must with user administration, because the user administration is restored to the target.
        /// </remarks>
        public bool AddUserAdministrationPagesEnabled
        {
            get { return mAddUserAdministrationPagesEnabled; }

            set
            {
                // This enabled flag takes the same dirty-and-notify path as the data properties.
                // Recomputing it in TargetSystemConfigSavedEvent therefore dirties the page
                // whenever its value flips, even if no setting changed.
                if (value != mAddUserAdministrationPagesEnabled)
                {
                    mAddUserAdministrationPagesEnabled = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(AddUserAdministrationPagesEnabled));
                }
            }
        }
        private bool mAddProjectVersionHistoryPages;
        /// <summary>
        /// Gets or sets the AddProjectVersionHistoryPages.
        /// </summary>
        /// <value>
        /// If set: the project version history pages
        /// </value>
        public bool AddProjectVersionHistoryPages
        {
            get { return mAddProjectVersionHistoryPages; }

            set
            { 
                if (value != mAddProjectVersionHistoryPages)
                {
                    mAddProjectVersionHistoryPages = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(AddProjectVersionHistoryPages));
                }
            }
        }
        private bool mAddCustomPages;
        /// <summary>
        /// Gets or sets the AddCustomPages.
        /// </summary>
        /// <value>
        /// If set: the project custom pages
        /// </value>
        public bool AddCustomPages
        {
            get { return mAddCustomPages; }

            set
            { 
                if (value != mAddCustomPages)
                {
                    mAddCustomPages = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(AddCustomPages));
                }
            }
        }
        private string mTextBox;
        /// <summary>
        /// Gets or sets the TextBox.
        /// </summary>
        /// <value>
        /// The custom text for the general notes.
        /// </value>
        public string TextBox
        {
            get { return mTextBox; }

            set
            { 
                if (value != mTextBox)
                {
                    mTextBox = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(TextBox));
                }
            }
        }
        private bool mAddMultiSettingDocuments;
        /// <summary>
        /// Gets or sets the AddMultiSettingDocuments.
        /// </summary>
        /// <value>
        /// If set: the multi setting documents will be added to the documentation
        /// </value>
        public bool AddMultiSettingDocuments
        {
            get { return mAddMultiSettingDocuments; }

            set
            { 
                if (value != mAddMultiSettingDocuments)
                {
                    mAddMultiSettingDocuments = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(AddMultiSettingDocuments));
                }
            }
        }
        /// <summary>
        /// new bool() yields false, the same value the field would have without an initializer.
        /// </summary>
        private bool mAddHashValueTablePages = new bool();
        /// <summary>
        /// Gets or sets the AddHashValueTablePages.
        /// </summary>
        /// <value>
        /// If set: the hash value table pages
        /// </value>
        public bool AddHashValueTablePages
        {
            get { return mAddHashValueTablePages; }

            set
            { 
                if (value != mAddHashValueTablePages)
                {
                    mAddHashValueTablePages = value;
                    IsDirty = true;
                    OnPropertyChanged(nameof(AddHashValueTablePages));
                }
            }
        }
        /// <summary>
        /// Gets the DocumentationSetting.
        /// </summary>
        /// <value>
        /// The documentation setting.
        /// </value>
        public DocumentationSetting DocumentationSetting { get; set; }
        /// <summary>
        /// Gets the ProjectVersionHistories.
        /// </summary>
        /// <value>
        /// The project version histories.
        /// </value>
        public ProjectVersionHistoryList ProjectVersionHistories { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectDocumentationPropertyPage"/> class.
        /// </summary>
        public ProjectDocumentationPropertyPage()
        {
            // The tab caption comes from the shared resource strings.
            TabName = Resources.GeneralStrings_Documentation;
            // The control receives this page. BindProperties later reaches it through Control and
            // casts it back to DocumentationControl, so that cast depends on the control created
            // here.
            mControl = new DocumentationControl(this);
        }

        /// <summary>
        /// Applies the changes.
        /// </summary>
        /// <returns></returns>
        public override int ApplyChanges()
        {
            // Changes are written only when a node exists and its project file can be edited.
            // Otherwise S_FALSE is returned and the dirty flag stays set, so the edits remain
            // pending.
            if (SafetyProjectNode != null && SafetyProjectNode.CanEditFile(SafetyProjectNode.Url))
            {
                // Clone is called on the node's current setting with this page as argument, and
                // the result is assigned to the node as a whole.
                var newDocSetting = SafetyProjectNode.DocumentationSetting.Clone(this);
                this.SafetyProjectNode.DocumentationSetting = newDocSetting;
                // Version histories are not part of the setting, so they are passed back
                // separately from the page's own property.
                this.SafetyProjectNode.ProjectVersionHistories = this.ProjectVersionHistories;
                // The flag is cleared only after both assignments, so a page that has returned
                // S_OK holds nothing unsaved.
                IsDirty = false;
                return VSConstants.S_OK;
            }
            return VSConstants.S_FALSE;
        }

        /// <summary>
        /// Binds the properties.
        /// </summary>
        public override void BindProperties()
        {
            // Without a node nothing is loaded, and the fields keep their previous values.
            if (SafetyProjectNode != null)
            {
                (Control as DocumentationControl).Initialize(SafetyProjectNode);

                // Fields are assigned directly rather than through the setters, so loading neither
                // marks the page dirty nor raises per-property notifications.
                mDocuEditor = this.SafetyProjectNode.DocumentationSetting.DocuEditor;
                mPlotDate = this.SafetyProjectNode.DocumentationSetting.PlotDate;
                mCompanyName = this.SafetyProjectNode.DocumentationSetting.CompanyName;
                mCompanyLogo = this.SafetyProjectNode.DocumentationSetting.CompanyLogo;
                mFbPerPage = this.SafetyProjectNode.DocumentationSetting.FbPerPage;
                mAddUserAdministrationPages = this.SafetyProjectNode.DocumentationSetting.AddUserAdministrationPages;
                mAddProjectVersionHistoryPages = this.SafetyProjectNode.DocumentationSetting.AddProjectVersionHistoryPages;
                mAddCustomPages = this.SafetyProjectNode.DocumentationSetting.AddCustomPages;
                mTextBox = this.SafetyProjectNode.DocumentationSetting.TextBox;
                mAddMultiSettingDocuments = this.SafetyProjectNode.DocumentationSetting.AddMultiSettingDocuments;
                mAddHashValueTablePages = this.SafetyProjectNode.DocumentationSetting.AddHashValueTablePages;
                DocumentationSetting = this.SafetyProjectNode.DocumentationSetting;
                ProjectVersionHistories = this.SafetyProjectNode.ProjectVersionHistories;

                // if backup restore for user admin is active the user administration pages must be printed
                var targetSystemConfig = (TargetSystemConfigHSafetyPLC) this.SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
                // Editing is allowed unless all three conditions hold: backup restore for user
                // administration is supported, the configuration is activated, and restoring user
                // administration is switched on. With all three true the result is false; any one
                // false gives true. The explicit cast requires the active configuration to be a
                // TargetSystemConfigHSafetyPLC, otherwise it throws InvalidCastException.
                mAddUserAdministrationPagesEnabled = !targetSystemConfig.IsSupportedBackupRestoreForUserAdmin || !targetSystemConfig.Activated || !targetSystemConfig.RestoreUserAdministration;
                if (!mAddUserAdministrationPagesEnabled)
                {
                    // The forced value is written to the field. Unlike the same step in
                    // TargetSystemConfigSavedEvent, it does not mark the page dirty or raise a
                    // notification.
                    mAddUserAdministrationPages = true;
                }
            }
        }

        /// <summary>
        /// Called when [activated].
        /// </summary>
        protected override void OnActivated()
        {
            // The base call runs first, so the online view subscription and the initial enabled
            // state are in place before these handlers are added.
            base.OnActivated();
            // Each subscription added here is removed in OnDeactivated. A second activation
            // without a deactivation in between would add each handler twice, and every event
            // would then be handled twice.
            if (SafetyProjectNode != null)
            {
                // register the callback methodes
                SafetyProjectNode.OnProjectPropertyChanged += SafetyProjectNodePropertyChangedEvent;
                // The print dialog event is reached through the node's DocumentationHandler, and
                // saves through its TargetSystemHandler, so both are read here as soon as a node
                // exists.
                SafetyProjectNode.DocumentationHandler.OnPrintDocumentDialogChanged += PrintDocumentDialogEvent;
                SafetyProjectNode.TargetSystemHandler.Saved += TargetSystemConfigSavedEvent;
            }
        }

        /// <summary>
        /// Called when [deactivated].
        /// </summary>
        protected override void OnDeactivated()
        {
            // Handlers are removed before the base call, mirroring the order in OnActivated, so
            // the node's events stop reaching this page once it is deactivated.
            if (SafetyProjectNode != null)
            {
                // unregister the callback methodes
                SafetyProjectNode.OnProjectPropertyChanged -= SafetyProjectNodePropertyChangedEvent;
                SafetyProjectNode.DocumentationHandler.OnPrintDocumentDialogChanged -= PrintDocumentDialogEvent;
                SafetyProjectNode.TargetSystemHandler.Saved -= TargetSystemConfigSavedEvent;
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Occurs when [safety project node property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Microsoft.VisualStudio.Project.ProjectPropertyChangedArgs"/> instance containing the event data.</param>
        private void SafetyProjectNodePropertyChangedEvent(object sender, Microsoft.VisualStudio.Project.ProjectPropertyChangedArgs e)
        {
            // documentation settings
            if (e.PropertyName == nameof(DocuEditor))
            {
                // Changes reported by the node update the field and notify, but do not mark the
                // page dirty, since the value came from the node itself.
                if (e.NewValue != mDocuEditor)
                {
                    mDocuEditor = e.NewValue;
                    OnPropertyChanged(nameof(DocuEditor));
                }
            }
            else if (e.PropertyName == nameof(PlotDate))
            {
                // The node supplies the date as a string, so it is compared with the short date
                // text of the stored value in the current culture. A string in another format, or
                // one with a time part, always counts as different and is parsed again.
                if (e.NewValue != mPlotDate.ToShortDateString())
                {
                    // Convert.ToDateTime parses with the current culture and throws
                    // FormatException on text it cannot read. A null string yields
                    // DateTime.MinValue.
                    mPlotDate = Convert.ToDateTime(e.NewValue);
                    OnPropertyChanged(nameof(PlotDate));
                }
            }
            else if (e.PropertyName == nameof(CompanyName))
            {
                if (e.NewValue != mCompanyName)
                {
                    mCompanyName = e.NewValue;
                    OnPropertyChanged(nameof(CompanyName));
                }
            }
            else if (e.PropertyName == nameof(CompanyLogo))
            {
                if (e.NewValue != mCompanyLogo)
                {
                    mCompanyLogo = e.NewValue;
                    OnPropertyChanged(nameof(CompanyLogo));
                }
            }
            else if (e.PropertyName == nameof(FbPerPage))
            {
                // The integer is compared as text. A new value of "8" against a stored 8 matches
                // and is skipped, while "08" differs, parses to 8 and still raises the
                // notification.
                if (e.NewValue != mFbPerPage.ToString())
                {
                    // Convert.ToInt32 returns 0 for a null string and throws on text that is not a
                    // number or lies outside the Int32 range.
                    mFbPerPage = Convert.ToInt32(e.NewValue);
                    OnPropertyChanged(nameof(FbPerPage));
                }
            }
            else if (e.PropertyName == nameof(AddUserAdministrationPages))
            {
                // bool.ToString gives "True" or "False", so the test is case sensitive. For
                // example, "true" with the field already true differs from "True";
                // Convert.ToBoolean still parses it to true, and a notification is raised although
                // the value is unchanged.
                if (e.NewValue != mAddUserAdministrationPages.ToString())
                {
                    // Convert.ToBoolean returns false for a null string and throws FormatException
                    // for any text other than true or false.
                    mAddUserAdministrationPages = Convert.ToBoolean(e.NewValue);
                    OnPropertyChanged(nameof(AddUserAdministrationPages));
                }
            }
            else if (e.PropertyName == nameof(AddProjectVersionHistoryPages))
            {
                if (e.NewValue != mAddProjectVersionHistoryPages.ToString())
                {
                    mAddProjectVersionHistoryPages = Convert.ToBoolean(e.NewValue);
                    OnPropertyChanged(nameof(AddProjectVersionHistoryPages));
                }
            }
            else if (e.PropertyName == nameof(AddCustomPages))
            {
                if (e.NewValue != mAddCustomPages.ToString())
                {
                    mAddCustomPages = Convert.ToBoolean(e.NewValue);
                    OnPropertyChanged(nameof(AddCustomPages));
                }
            }
            else if (e.PropertyName == nameof(TextBox))
            {
                if (e.NewValue != mTextBox)
                {
                    mTextBox = e.NewValue;
                    OnPropertyChanged(nameof(TextBox));
                }
            }
            else if (e.PropertyName == nameof(AddMultiSettingDocuments))
            {
                if (e.NewValue != mAddMultiSettingDocuments.ToString())
                {
                    mAddMultiSettingDocuments = Convert.ToBoolean(e.NewValue);
                    OnPropertyChanged(nameof(AddMultiSettingDocuments));
                }
            }
            else if (e.PropertyName == nameof(AddHashValueTablePages) && e.NewValue != mAddHashValueTablePages.ToString())
            {
                // Here the name test and the value test share one condition. A matching name with
                // an equal value falls off the end of the chain and nothing happens, the same
                // result as the nested form above.
                mAddHashValueTablePages = Convert.ToBoolean(e.NewValue);
                OnPropertyChanged(nameof(AddHashValueTablePages));
            }
        }

        /// <summary>
        /// Occurs when [print document dialog changed event].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PrintDocumentDialogChangedEventArgs"/> instance containing the event data.</param>
        private void PrintDocumentDialogEvent(object sender, PrintDocumentDialogChangedEventArgs e)
        {
            // The event carries the dialog itself, and the dialog's DocumentationSetting is read
            // as the source of the new values.
            FenteFen.SALDesigner.SafetyApplicationLanguage.PrintDocumentDialog dialog = e.PrintDocumentDialog;

            // A null dialog leaves the page unchanged.
            if (dialog != null)
            {
                // The branches form one else-if chain, checked in the order listed. A single event
                // copies only the first property that differs; any later differences are taken
                // only by further events.
                if (dialog.DocumentationSetting.DocuEditor != mDocuEditor)
                {
                    mDocuEditor = dialog.DocumentationSetting.DocuEditor;
                    OnPropertyChanged(nameof(DocuEditor));
                    // Unlike changes reported by the node, a change from the dialog marks the page
                    // dirty, so ApplyChanges treats it as a pending edit.
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.PlotDate != mPlotDate)
                {
                    mPlotDate = dialog.DocumentationSetting.PlotDate;
                    OnPropertyChanged(nameof(PlotDate));
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.CompanyName != mCompanyName)
                {
                    mCompanyName = dialog.DocumentationSetting.CompanyName;
                    OnPropertyChanged(nameof(CompanyName));
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.CompanyLogo != mCompanyLogo)
                {
                    mCompanyLogo = dialog.DocumentationSetting.CompanyLogo;
                    OnPropertyChanged(nameof(CompanyLogo));
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.FbPerPage != mFbPerPage)
                {
                    mFbPerPage = dialog.DocumentationSetting.FbPerPage;
                    OnPropertyChanged(nameof(FbPerPage));
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.AddUserAdministrationPages != mAddUserAdministrationPages)
                {
                    mAddUserAdministrationPages = dialog.DocumentationSetting.AddUserAdministrationPages;
                    OnPropertyChanged(nameof(AddUserAdministrationPages));
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.AddProjectVersionHistoryPages != mAddProjectVersionHistoryPages)
                {
                    mAddProjectVersionHistoryPages = dialog.DocumentationSetting.AddProjectVersionHistoryPages;
                    OnPropertyChanged(nameof(AddProjectVersionHistoryPages));
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.AddCustomPages != mAddCustomPages)
                {
                    mAddCustomPages = dialog.DocumentationSetting.AddCustomPages;
                    OnPropertyChanged(nameof(AddCustomPages));
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.TextBox != mTextBox)
                {
                    mTextBox = dialog.DocumentationSetting.TextBox;
                    OnPropertyChanged(nameof(TextBox));
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.AddMultiSettingDocuments != mAddMultiSettingDocuments)
                {
                    mAddMultiSettingDocuments = dialog.DocumentationSetting.AddMultiSettingDocuments;
                    OnPropertyChanged(nameof(AddMultiSettingDocuments));
                    SetDirty(true);
                }
                else if (dialog.DocumentationSetting.AddHashValueTablePages != mAddHashValueTablePages)
                {
                    mAddHashValueTablePages = dialog.DocumentationSetting.AddHashValueTablePages;
                    OnPropertyChanged(nameof(AddHashValueTablePages));
                    SetDirty(true);
                }
            }
        }

        /// <summary>
        /// Occurs when [target system configuration saved event].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="TargetSystemConfigSavedEventArgs"/> instance containing the event data.</param>
        private void TargetSystemConfigSavedEvent(object sender, TargetSystemConfigSavedEventArgs e)
        {
            // Without a node there is no configuration to read, so the handler returns at once.
            if (this.SafetyProjectNode == null) return;

            // if backup restore for user admin is active the user administration pages must be printed
            var targetSystemConfig = (TargetSystemConfigHSafetyPLC)this.SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
            // The rule is the same as in BindProperties, but it is assigned through the public
            // property. A change in the enabled state therefore marks the page dirty and raises a
            // notification.
            AddUserAdministrationPagesEnabled = !targetSystemConfig.IsSupportedBackupRestoreForUserAdmin || !targetSystemConfig.Activated || !targetSystemConfig.RestoreUserAdministration;
            if (!AddUserAdministrationPagesEnabled)
            {
                // Because this goes through the setter, forcing the option to true dirties the
                // page only if it was false before; an already true value causes nothing.
                AddUserAdministrationPages = true;
            }
        }

        /// <summary>
        /// Set the PropertyPage to dirty manually
        /// </summary>
        /// <param name="value"></param>
        public void SetDirty(bool value)
        {
            // Passing false clears the flag without writing anything to the node, so pending edits
            // are then treated as saved.
            IsDirty = value;
        }
    }
}
