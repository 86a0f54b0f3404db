/*
 * Holds the settings of the group diagram editor's options page: seven values in private fields,
 * each exposed as a property tagged with localized category, display name and description resource
 * keys, while the public constants carry the page and profile names and resource IDs. Only
 * FbPortDoubleClickAction announces changes, through PropertyChanged and only when the value
 * really differs; every other setter just stores its value, so a listener learns of those changes
 * only by reading the property again.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    /// <summary>
    /// Options of the group diagram editor. A change of the port double-click action is announced
    /// through PropertyChanged, so an open editor's fast switch buttons follow it.
    /// </summary>
    [CLSCompliant(false), ComVisible(true)]
    [Guid("A7E72480-FA62-4ED1-9372-948146B75624")]
    public class TwinSafeOptionsGroupDiagramEditor : TwinSafeOptionsDialogPageBase, INotifyPropertyChanged
    {
        // ReSharper disable InconsistentNaming
        public const string ProvideOptionPage_PageName = "Group Diagram Editor";
        /// <summary>
        /// Page name and profile object name share both their text and the resource ID 110.
        /// </summary>
        public const short ProvideOptionPage_PageNameResourceID = 110;
        public const bool ProvideOptionPage_SupportsAutomation = true;

        public const string ProvideProfile_ObjectName = "Group Diagram Editor";
        public const short ProvideProfile_ObjectNameResourceID = 110;
        public const bool ProvideProfile_IsToolsOptionPage = true;
        public const short ProvideProfile_DescriptionResourceID = 107;
        // ReSharper restore InconsistentNaming

        private bool mShowOnlineValues;
        /// <summary>
        /// These backing fields start at their type's default, false for the flags and the zero
        /// value for the two enums, until a setter runs.
        /// </summary>
        private bool mHighlightFbPortsAndConnectors;
        private bool mActivateKeyboardNavigation;
        private bool mEnsureVisibleInUndoRedo;
        private FbPortDoubleClickAction mFbPortDoubleClickAction;
        private AutoCompleteMode mAutoCompleteMode;
        private bool mMergeInPortsIfCreateUserFb;

        /// <summary>
        /// Raised only by the FbPortDoubleClickAction setter; no other option fires it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The first five properties share this category key, while AutoCompleteMode and
        /// MergeInPortsIfCreateUserFb each carry a key of their own.
        /// </summary>
        [LocResourceCategory(@"TwinSafeOptionsGroupDiagramEditor_GroupDiagramEditorSettings_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsGroupDiagramEditor_ShowAlwaysOnlineValues_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsGroupDiagramEditor_ShowAlwaysOnlineValues_Description")]
        public bool ShowOnlineValues
        {
            get { return mShowOnlineValues; }
            // Like the other plain setters, this stores the value without notifying anyone, so a
            // reader sees it only on its next read.
            set { mShowOnlineValues = value; }
        }

        [LocResourceCategory(@"TwinSafeOptionsGroupDiagramEditor_GroupDiagramEditorSettings_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsGroupDiagramEditor_HighlightFBPortsAndConnectors_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsGroupDiagramEditor_HighlightFBPortsAndConnector_Description")]
        public bool HighlightFbPortsAndConnectors
        {
            get { return mHighlightFbPortsAndConnectors; }
            set { mHighlightFbPortsAndConnectors = value; }
        }

        [LocResourceCategory(@"TwinSafeOptionsGroupDiagramEditor_GroupDiagramEditorSettings_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsGroupDiagramEditor_ActivateKeyboardNavigation_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsGroupDiagramEditor_ActivateKeyboardNavigation_Description")]
        public bool ActivateKeyboardNavigation
        {
            get { return mActivateKeyboardNavigation; }
            set { mActivateKeyboardNavigation = value; }
        }

        [LocResourceCategory(@"TwinSafeOptionsGroupDiagramEditor_GroupDiagramEditorSettings_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsGroupDiagramEditor_EnsureVisibilityAfterUndoRedo_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsGroupDiagramEditor_EnsureVisibilityAfterUndoRedo_Description")]
        public bool EnsureVisibleInUndoRedo
        {
            get { return mEnsureVisibleInUndoRedo; }
            set { mEnsureVisibleInUndoRedo = value; }
        }

        [LocResourceCategory(@"TwinSafeOptionsGroupDiagramEditor_GroupDiagramEditorSettings_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsGroupDiagramEditor_ActionOnFBPortDoubleClick_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsGroupDiagramEditor_ActionOnFBPortDoubleClick_Description")]
        public FbPortDoubleClickAction FbPortDoubleClickAction
        {
            get { return mFbPortDoubleClickAction; }
            set
            {
                // Comparing first means that assigning the current action again, for example the
                // same value twice in a row, raises no event the second time.
                if (mFbPortDoubleClickAction != value)
                {
                    mFbPortDoubleClickAction = value;
                    // nameof gives the string FbPortDoubleClickAction, which follows a rename of
                    // the property; with no subscriber the null-conditional call does nothing.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FbPortDoubleClickAction)));
                }
            }
        }

        /// <summary>
        /// Sits in a category of its own, apart from the editor settings above.
        /// </summary>
        [LocResourceCategory(@"TwinSafeOptionsGroupDiagramEditor_AutocompleteSettings_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsGroupDiagramEditor_Mode_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsGroupDiagramEditor_Mode_Description")]
        public AutoCompleteMode AutoCompleteMode
        {
            get { return mAutoCompleteMode; }
            set { mAutoCompleteMode = value; }
        }

        /// <summary>
        /// The only option in its category, stored with no change event like every setter here
        /// besides the port action.
        /// </summary>
        [LocResourceCategory(@"TwinSafeOptionsGroupDiagramEditor_UserFBSettings_Category")]
        [LocResourceDisplayName(@"TwinSafeOptionsGroupDiagramEditor_MergeInports_DisplayName")]
        [LocResourceDescription(@"TwinSafeOptionsGroupDiagramEditor_MergeInports_Description")]
        public bool MergeInPortsIfCreateUserFb
        {
            get { return mMergeInPortsIfCreateUserFb; }
            set { mMergeInPortsIfCreateUserFb = value; }
        }
    }
}
