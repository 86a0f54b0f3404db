/*
 * Hosts a diagram view of a safety application model and lets Visual Studio's find machinery treat
 * it like a text view. When the diagram view is created, it adds thumbnail and zoom buttons in the
 * bottom-right corner and a row of radio buttons in the bottom-left that switch the FB port
 * double-click option. For user FB or library files in online view, it also adds a combo box of
 * instance paths. Resize handlers shrink the scrollbars to leave room for these controls. Find
 * requests run over the document data's text buffer, whose lines map to line elements carrying a
 * diagram item and shape; a match is shown by selecting and scrolling to that item. The current
 * match is kept in mSelection and is the start point of the next Find, and Dispose removes the
 * options listener and the online-view subscription made in CreateDiagramView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using System.Xml.XPath;
using System.Xml.Schema;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// The interfaces make this diagram view usable as a find target: searches run over the
    /// document data's text buffer, and results are shown as diagram selections and scrolling.
    /// </summary>
    [ComVisibleAttribute(true)]
    class SafetyApplicationLanguageDocView : SafetyApplicationLanguageDocViewBase, IVsExtensibleObject,
        IWeakEventListener, IVsFindTarget, IVsTextView, IVsCodeWindow
    {
        #region IVsFindTarget Member Variables
        /// <summary>
        /// Span of the current find match in buffer coordinates. Find starts after it;
        /// GetMatchRect, GetCurrentSpan and GetSelectionSpan report it; NavigateTo replaces it only
        /// with a non-empty span.
        /// </summary>
        private TextSpan mSelection;
        /// <summary>
        /// Opaque object the find manager stores through SetFindState and reads back through
        /// GetFindState; this view never looks into it.
        /// </summary>
        private Object mFindState;
        #endregion

        #region Member Variables
        /// <summary>
        /// Wrapper around the base window, created lazily by Container; Window hands this wrapper
        /// out instead of the base window.
        /// </summary>
        private CustomDocView mContainer;
        private FbPortAndConnectorHighlightor mFbPortAndConnectorHighlightor;
        private Panel mPanel;
        /// <summary>
        /// Total height of the three zoom buttons; ClientSizeChangedHandler takes it off the
        /// vertical scrollbar so the bar ends above them.
        /// </summary>
        private int mScrollbarHeightAdjustment;
        private VScrollBar mVscroll;
        /// <summary>
        /// Width of the double-click fast switch panel. The horizontal scrollbar is moved right by
        /// it once and shortened by it on every resize; it stays zero when no options object is
        /// found.
        /// </summary>
        private int mScrollbarWidthAdjustment;
        private HScrollBar mHscroll;
        private VSDiagramView mView;
        private Panel mUfbInstancePanel;
        private ComboBox mUfbInstanceCombobox;
        private TwinSafeOptionsGroupDiagramEditor mOptions;
        /// <summary>
        /// Two-way map between each FbPortDoubleClickAction value and its radio button, filled by
        /// CreateFbPortDoubleClickActionFastSwitchPanel. The first maps option changes to a button;
        /// the second maps button clicks to an option value.
        /// </summary>
        private Dictionary<FbPortDoubleClickAction, RadioButton> mDictActionToRadioButton = new Dictionary<FbPortDoubleClickAction, RadioButton>();
        private Dictionary<RadioButton, FbPortDoubleClickAction> mDictRadioButtonToAction = new Dictionary<RadioButton, FbPortDoubleClickAction>();
        /// <summary>
        /// Used both for the weak PropertyChanged subscription and for the TypeDescriptor lookup,
        /// so it must match the property name on TwinSafeOptionsGroupDiagramEditor.
        /// </summary>
        private const string FbPortDoubleClickActionPropertyName = "FbPortDoubleClickAction";
        private ToolTip mToolTip;
        /// <summary>
        /// Project node whose OnlineViewStateChanged event CreateDiagramView subscribed to; it is
        /// kept so Dispose can unsubscribe from the same object.
        /// </summary>
        private SafetyProjectNode mOnlineViewStateProjectNode;

        /// <summary>
        /// Find target bits OR-ed into the capabilities; GetCapabilities then clears the
        /// UnsupportedFindTargets bits from them.
        /// </summary>
        private const uint AllFindTargets = 0x00F80000;
        private const uint UnsupportedFindTargets = 0x00C00000;

        /// <summary>
        /// Property ids answered by GetProperty; any other id gets E_NOTIMPL.
        /// </summary>
        private const uint FindTargetPropertySearchSubject = 0;
        private const uint FindTargetPropertyMultipleSearchSpan = 1;
        private const uint FindTargetPropertyRegExCapabilities = 3;
        private const uint FindTargetPropertySearchPattern = 4;
        private const uint FindTargetPropertyNavInfo = 5;
        #endregion

        #region Loading
        #region Container and FBPortAndConnectorHighlightor
        /// <summary>
        /// Created on first access and kept for the life of the view; LoadView attaches it to the
        /// root element, and OnSelectionChanged refreshes it.
        /// </summary>
        private FbPortAndConnectorHighlightor FbPortAndConnectorHighlightor
        {
            get
            {
                if (mFbPortAndConnectorHighlightor == null)
                {
                    mFbPortAndConnectorHighlightor = new FbPortAndConnectorHighlightor();
                }

                return mFbPortAndConnectorHighlightor;
            }
        }

        /// <summary>
        /// Lazily wraps base.Window, cast to Control, in a CustomDocView that also receives this
        /// view; LoadView and ChangedGroupStateMessage use it for the group state message.
        /// </summary>
        private CustomDocView Container
        {
            get
            {
                if (mContainer == null)
                {
                    mContainer = new CustomDocView(this, (Control)base.Window);
                }

                return mContainer;
            }
        }
        /// <summary>
        /// Returns the wrapper instead of the base window, so every caller of Window gets the
        /// CustomDocView.
        /// </summary>
        public override IWin32Window Window
        {
            get
            {
                return Container;
            }
        }
        #endregion

        public SafetyApplicationLanguageDocView(ModelingDocData docData, System.IServiceProvider serviceProvider)
            : base(docData, serviceProvider)
        {
        }

        /// <summary>
        /// Loads through the base class, then subscribes to changes of the group state message and
        /// of the online data view flag. It also attaches the port and connector highlighter to the
        /// root safety application and initialises the container's message from the model. The
        /// result of base.LoadView is returned unchanged.
        /// </summary>
        protected override bool LoadView()
        {
            bool loadView;
            if (Diagram != null)
            {
                //workaround to make diagram appearing like it the hole content would be shown
                //for diagrams smaller than 100% which are happening if a Group is disabled
                //basically it is a repaint in big
                loadView = base.LoadView();
                // Nudges the client view's horizontal scroll after loading, which forces the
                // repaint described above; this runs only when a diagram exists.
                CurrentDesigner.DiagramClientView.HorizontalScrollPosition = 1;
            }
            else
            {
                loadView = base.LoadView();
            }

            // Handlers are registered per domain property, so they fire when that property changes
            // on any element in the store, not just on this view's root.
            Store store = DocData.Store;
            EventManagerDirectory events = store.EventManagerDirectory;

            DomainPropertyInfo groupStateMessageDomainPropertyInfo =
                store.DomainDataDirectory.FindDomainProperty(SafetyApplicationBase.GroupStateMessageDomainPropertyId);
            events.ElementPropertyChanged.Add(groupStateMessageDomainPropertyInfo, new EventHandler<ElementPropertyChangedEventArgs>(ChangedGroupStateMessage));

            DomainPropertyInfo isInOnlineDataViewDomainPropertyInfo =
                store.DomainDataDirectory.FindDomainProperty(SafetyApplicationBase.IsInOnlineDataViewDomainPropertyId);
            events.ElementPropertyChanged.Add(isInOnlineDataViewDomainPropertyInfo, new EventHandler<ElementPropertyChangedEventArgs>(ChangedOnlineViewState));

            // A root that is not a SafetyApplication is passed on as null.
            FbPortAndConnectorHighlightor.Attach(DocData.RootElement as SafetyApplication);

            if (Container != null)
            {
                Container.InitMessageFromModel();
            }

            return loadView;
        }

        /// <summary>
        /// Reacts to every change of IsInOnlineDataView, but only the switch to false matters. It
        /// then asks RemoveUfbInstancePanel to drop the instance panel, which that method itself
        /// skips for user FB or library files.
        /// </summary>
        private void ChangedOnlineViewState(object sender, ElementPropertyChangedEventArgs e)
        {
            // The flag is read from the current diagram's element, not from the event arguments.
            var safeApp = this.CurrentDiagram.ModelElement as SafetyApplication;
            if (safeApp == null) return;
            if (safeApp.IsInOnlineDataView == false)
            {
                RemoveUfbInstancePanel();
            }

        }

        /// <summary>
        /// Refreshes the container's message whenever any group state message in the store changes.
        /// </summary>
        private void ChangedGroupStateMessage(object sender, ElementPropertyChangedEventArgs e)
        {
            Container.UpdateMessage();
        }
        #endregion

        #region ISelectionListener
        /// <summary>
        /// Highlights depend on the selection, so they are recomputed after the base class has
        /// updated it.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            FbPortAndConnectorHighlightor.UpdateHighlights();
        }
        #endregion

        #region IVsExtensibleObject Members
        /// <summary>
        /// The property name is ignored: every request gets the current diagram and a result of 0
        /// (S_OK).
        /// </summary>
        public int GetAutomationObject(String propertyName, out Object extensibleObject)
        {
            extensibleObject = CurrentDiagram;
            return 0;
        }
        #endregion

        /// <summary>
        /// True when the document is a UserFB file node, or when its root safety application is
        /// marked as coming from a user FB library. It reads UserFbFileNode first, which
        /// dereferences mView, so it may be used only after CreateDiagramView has run.
        /// </summary>
        public bool IsUserFbOrLibFile
        {
            get
            {
                bool isUserFBFile = false;
                if (UserFbFileNode != null)
                {
                    isUserFBFile = true;
                }
                else
                {
                    SafetyApplicationLanguageDocData docData = DocData as SafetyApplicationLanguageDocData;
                    if (docData != null)
                    {
                        SafetyApplication safetyApplication = docData.RootElement as SafetyApplication;
                        if (safetyApplication != null && safetyApplication.IsFromUserFbLibrary == true)
                        {
                            isUserFBFile = true;
                        }
                    }
                }

                return isUserFBFile;
            }
        }

        /// <summary>
        /// Returns the document's hierarchy node only when it is a SafetyFileNode of type UserFB.
        /// Any other node, or no node, gives null.
        /// </summary>
        public SafetyFileNode UserFbFileNode
        {
            get
            {
                SafetyFileNode userFbFileNode = null;
                SafetyApplicationLanguageDocData docData = mView.DocData as SafetyApplicationLanguageDocData;
                if (docData != null)
                {
                    SafetyFileNode safetyFileNode = null;
                    HierarchyNode hierarchyNode = docData.GetHierarchyNode();
                    if (hierarchyNode != null)
                    {
                        safetyFileNode = hierarchyNode as SafetyFileNode;
                    }

                    if (safetyFileNode != null && safetyFileNode.Type == SafetyFileType.UserFB)
                    {
                        userFbFileNode = safetyFileNode;
                    }
                }

                return userFbFileNode;
            }

        }

        /// <summary>
        /// Project manager of the document's SafetyFileNode, or null when there is no such node;
        /// the instance panel code then falls back to
        /// docData.SafetyProjectNodeUsedByTempUserFbFromLibrary.
        /// </summary>
        public SafetyProjectNode SafetyProjectNode
        {
            get
            {
                SafetyProjectNode safetyProjectNode = null;
                SafetyApplicationLanguageDocData docData = mView.DocData as SafetyApplicationLanguageDocData;
                if (docData != null)
                {
                    SafetyFileNode safetyFileNode = null;
                    HierarchyNode hierarchyNode = docData.GetHierarchyNode();
                    if (hierarchyNode != null)
                    {
                        safetyFileNode = hierarchyNode as SafetyFileNode;
                    }

                    if (safetyFileNode != null)
                    {
                        safetyProjectNode = safetyFileNode.ProjectMgr as SafetyProjectNode;
                    }
                }

                return safetyProjectNode;
            }
        }

        #region CreateDiagramView
        public override VSDiagramView CreateDiagramView()
        {
            mView = base.CreateDiagramView();

            // Only direct children whose exact type is VScrollBar or HScrollBar are found. If
            // either is missing, none of the extra controls are added and the plain view is
            // returned.
            mVscroll = GetControl<VScrollBar>(mView.Controls) as VScrollBar;
            mHscroll = GetControl<HScrollBar>(mView.Controls) as HScrollBar;
            if (mVscroll == null || mHscroll == null)
            {
                return mView;
            }

            // Every corner button takes the horizontal bar's height and the vertical bar's width,
            // matching the square where the two bars meet.
            int height = mHscroll.Height;
            int width = mVscroll.Width;

            mPanel = CreatePanel(Images.DslDiagramViewTool_ThumbnailView, mView, height, width);
            mPanel.MouseDown += PanelPanelMouseDownHandler;

            Panel zoomInPanel = CreatePanel(Images.DslDiagramViewTool_ZoomInButton, mView, height, width);
            zoomInPanel.Click += ZoomInPanelClickHandler;

            Panel zoom100Panel = CreatePanel(Images.DslDiagramViewTool_Zoom100Button, mView, height, width);
            zoom100Panel.Click += Zoom100PanelClickHandler;

            Panel zoomOutPanel = CreatePanel(Images.DslDiagramViewTool_ZoomOutButton, mView, height, width);
            zoomOutPanel.Click += ZoomOutPanelClickHandler;

            // Buttons are stacked upward from the bottom edge. Example: view height 500 and
            // scrollbar height 17 give the thumbnail panel Top 483, zoom out 466, zoom 100 449 and
            // zoom in 432.
            mPanel.Top = mView.Height - mPanel.Height;
            zoomOutPanel.Top = mPanel.Top - zoomOutPanel.Height;
            zoom100Panel.Top = zoomOutPanel.Top - zoom100Panel.Height;
            zoomInPanel.Top = zoom100Panel.Top - zoomInPanel.Height;

            // All four share one column at the right edge, the width of the vertical scrollbar.
            mPanel.Left = mView.Width - mPanel.Width;
            zoomOutPanel.Left = mPanel.Left;
            zoom100Panel.Left = mPanel.Left;
            zoomInPanel.Left = mPanel.Left;

            // Only the three zoom buttons are counted, because the thumbnail panel occupies the
            // bottom corner row. Example: 17 pixel buttons give an adjustment of 51.
            mScrollbarHeightAdjustment = zoom100Panel.Height + zoomInPanel.Height + zoomOutPanel.Height;


            // Without the options object there is no fast switch panel and no width adjustment,
            // and the horizontal scrollbar keeps its place.
            mOptions = GetGroupDiagramEditorOptions(mView);
            if (mOptions != null)
            {
                // A weak listener keeps the options object from holding this view alive.
                // ReceiveWeakEvent gets the change, and Dispose removes the listener.
                PropertyChangedEventManager.AddListener(mOptions, this, FbPortDoubleClickActionPropertyName);

                Panel fastSwitchPanel = CreateFbPortDoubleClickActionFastSwitchPanel(mView, height);
                fastSwitchPanel.Left = 0;
                // Placed at the bottom-left on the horizontal scrollbar's row; the scrollbar is
                // then moved right by the panel's width so the two do not overlap.
                fastSwitchPanel.Top = mView.Height - height;

                mScrollbarWidthAdjustment = fastSwitchPanel.Width;
                mHscroll.Left += mScrollbarWidthAdjustment;
            }


            // The instance combo box is built only for user FB or library files whose online view
            // is already on. The subscription is made for such files either way, so later online
            // view switches can add or remove the panel.
            var safetyProjectNode = SafetyProjectNode;
            if (safetyProjectNode != null && IsUserFbOrLibFile == true)
            {             
                if (safetyProjectNode.TargetSystemHandler.IsOnlineViewActivated == true)
                {
                    // Centred on the view's current width; for example, a 300 pixel panel in an
                    // 800 pixel view gets Left 250.
                    this.mUfbInstancePanel = CreateUserFbInstanceComboboxPanel(mView, mHscroll.Height);
                    this.mUfbInstancePanel.Left = (mView.Bounds.Width / 2) - (this.mUfbInstancePanel.Width / 2);
                    this.mUfbInstancePanel.Top = mView.Height;
                }

                safetyProjectNode.TargetSystemHandler.OnlineViewStateChanged += TargetSystemHandler_OnlineViewStateChanged;
                mOnlineViewStateProjectNode = safetyProjectNode;
            }

            // Both handlers drop auto-complete controls from the diagram; a resize also shrinks
            // the scrollbars.
            mView.ClientSizeChanged += ClientSizeChangedHandler;
            if (mView.DiagramClientView != null)
            {
                mView.DiagramClientView.ScrollPositionChanged += DiagramClientView_ScrollPositionChanged;
            }

            return mView;
        }

        /// <summary>
        /// Will be called whenever the file will be scrolled and used to delete Autocomplete Control from container transparent panel
        /// if current user was in middle of inserting something and until then scrolling, this event will happen but nothing will be lost since data will be saved again after hide back.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiagramClientView_ScrollPositionChanged(object sender, DiagramEventArgs e)
        {
            //if for some reason document is newly open or view didnt set up, then no invocation will be performed.
            if (mView == null || mView.DiagramClientView == null || mView.DocData == null) return;
            DiagramClientView view = mView.DiagramClientView;
            SafetyApplication safetyApp = ((mView.DocData as SafetyApplicationLanguageDocData).RootElement as SafetyApplication);
            if (safetyApp != null)
            {
                safetyApp.RemoveAutoCompleteControls(view);
            }


        }

        /// <summary>
        /// Resets the zoom to 100 percent around the centre of the visible area.
        /// </summary>
        private void Zoom100PanelClickHandler(object sender, EventArgs e)
        {
            ((DiagramView)(this.CurrentDesigner)).ZoomAtViewCenter(1.0f);
        }

        private void ZoomOutPanelClickHandler(object sender, EventArgs e)
        {
            ((DiagramView)(this.CurrentDesigner)).ZoomOut();
        }

        private void ZoomInPanelClickHandler(object sender, EventArgs e)
        {
            ((DiagramView)(this.CurrentDesigner)).ZoomIn();
        }

        /// <summary>
        /// Pressing the thumbnail corner opens a modal ThumbnailViewForm built on that panel and
        /// the designer's client view; the call blocks until the form closes.
        /// </summary>
        private void PanelPanelMouseDownHandler(object sender, MouseEventArgs e)
        {
            var thumbNailViewForm = new ThumbnailViewForm(mPanel, ((DiagramView)(this.CurrentDesigner)).DiagramClientView);
            thumbNailViewForm.ShowDialog();
        }

        /// <summary>
        /// Each resize shortens the vertical bar by the zoom button stack and the horizontal bar by
        /// the fast switch panel, so neither bar runs under the added controls. Auto-complete
        /// controls are then dropped, as on scrolling.
        /// </summary>
        private void ClientSizeChangedHandler(object sender, EventArgs e)
        {
            mVscroll.Height -= mScrollbarHeightAdjustment;
            mHscroll.Width -= mScrollbarWidthAdjustment;

            //if for some reason document is newly open or view didnt set up, then no invocation will be performed.
            if (mView == null || mView.DiagramClientView == null || mView.DocData == null) return;
            DiagramClientView view = mView.DiagramClientView;
            SafetyApplication safetyApp = ((mView.DocData as SafetyApplicationLanguageDocData).RootElement as SafetyApplication);
            if (safetyApp != null)
            {
                safetyApp.RemoveAutoCompleteControls(view);
            }
        }

        /// <summary>
        /// Collects the instance paths of this user FB and builds the combo box panel from them. A
        /// UserFB file node is looked up by file node, and a library user FB by library GUID and
        /// user FB id. With no project node, or neither case, the list stays empty.
        /// </summary>
        private Panel CreateUserFbInstanceComboboxPanel(Control view, int height)
        {
            List<string> ufbInstanceList = new List<string>();
            var safetyProjectNode = SafetyProjectNode;
            SafetyApplicationLanguageDocData docData = mView.DocData as SafetyApplicationLanguageDocData;
            SafetyApplication safetyApplication = (docData.RootElement as SafetyApplication);
            if (safetyProjectNode == null)
            {
                safetyProjectNode = docData.SafetyProjectNodeUsedByTempUserFbFromLibrary;
            }

            if (safetyProjectNode != null)
            {
                SafetyFileNode userFbFileNode = this.UserFbFileNode;
                if (userFbFileNode != null)
                {
                    ufbInstanceList.AddRange(safetyProjectNode.UserFbHandler.GetUfbInstancePathOfUserFunctionBlocks(userFbFileNode));
                }
                else
                {
                    if (safetyApplication.IsFromUserFbLibrary == true)
                    {
                        ufbInstanceList.AddRange(safetyProjectNode.UserFbHandler.GetUfbInstancePathOfUserFBsFromLib(safetyApplication.LibraryGuid, safetyApplication.UserFbId));
                    }
                }
            }

            return CreateUserFbInstanceComboboxPanel(view, height, ufbInstanceList);
        }

        /// <summary>
        /// Builds the instance panel for a library user FB once the document data knows its project
        /// node, and does nothing when the panel already exists. It uses only
        /// SafetyProjectNodeUsedByTempUserFbFromLibrary and leaves the panel's Top as created. It
        /// needs mView and mHscroll from CreateDiagramView.
        /// </summary>
        public void CreateUserFbLibraryInstanceComboboxPanel()
        {
            if (this.mUfbInstancePanel != null)
            {
                return;
            }

            SafetyProjectNode safetyProjectNode = null;
            SafetyApplicationLanguageDocData docData = mView.DocData as SafetyApplicationLanguageDocData;
            if(docData != null)
            {
                safetyProjectNode = docData.SafetyProjectNodeUsedByTempUserFbFromLibrary;
            }
       

            if (safetyProjectNode != null && IsUserFbOrLibFile == true)
            {

                if (safetyProjectNode.TargetSystemHandler.IsOnlineViewActivated == true)
                {
                    this.mUfbInstancePanel = CreateUserFbInstanceComboboxPanel(mView, mHscroll.Height);
                    this.mUfbInstancePanel.Left = (mView.Bounds.Width / 2) - (this.mUfbInstancePanel.Width / 2);
                }

                safetyProjectNode.TargetSystemHandler.OnlineViewStateChanged += TargetSystemHandler_OnlineViewStateChanged;
            }
        }


        /// <summary>
        /// Takes the instance panel off the view and clears the field; does nothing when there is
        /// no panel.
        /// </summary>
        public void RemoveUfbInstancePanel()
        {
            if (this.mUfbInstancePanel == null)
            {
                return;
            }

            //can be used UserFB or from UserFB Library for x time
            if (IsUserFbOrLibFile == true)
            {
                return;
            }


            mView.Controls.Remove(this.mUfbInstancePanel);

            this.mUfbInstancePanel = null;
        }


        /// <summary>
        /// With an empty list, the returned panel is empty and never added to the view, so nothing
        /// shows. Otherwise a 300 pixel drop-down list holds the paths sorted with the default
        /// string comparer, and the first sorted path is selected. The panel is 5 pixels taller
        /// than the height passed in and is added to the view in front.
        /// </summary>
        private Panel CreateUserFbInstanceComboboxPanel(Control view, int height, List<string> ufbInstanceList)
        {
            Panel panel = new ThemedScrollBarPanel();
            if (ufbInstanceList.Any() == false)
            {
                return panel;
            }

            panel.SuspendLayout();
            // Stored in a field so SetUserFbInstanceInOnlineView and
            // GetSelectedUserFbInstanceInOnlineView can reach it; each call with a non-empty list
            // replaces it.
            this.mUfbInstanceCombobox = new ComboBoxWithItemToolTip();
            mUfbInstanceCombobox.Width = 300;
            mUfbInstanceCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            mUfbInstanceCombobox.DropDownWidth = 300;
            foreach (string ufbInstance in ufbInstanceList.OrderBy(i => i))
            {
                mUfbInstanceCombobox.Items.Add(ufbInstance);
            }
            // Index 0 exists because the empty case returned above. Example: paths B.x and A.y are
            // listed as A.y, B.x, with A.y selected.
            mUfbInstanceCombobox.SelectedItem = mUfbInstanceCombobox.Items[0];

            panel.Controls.Add(mUfbInstanceCombobox);

            panel.Height = height + 5;
            panel.Width = mUfbInstanceCombobox.Width;
            // Anchored to the top only, so on resize it keeps its top and stays horizontally
            // centred.
            panel.Anchor = AnchorStyles.Top;
            view.Controls.Add(panel);
            panel.ResumeLayout(true);
            panel.BringToFront();

            return panel;
        }

        /// <summary>
        /// Selects the given path only when it is already in the list; unknown paths, and calls
        /// with no combo box, are ignored.
        /// </summary>
        public void SetUserFbInstanceInOnlineView(string userFbInstancePath)
        {
            if(mUfbInstanceCombobox != null)
            {
                if (mUfbInstanceCombobox.Items.Contains(userFbInstancePath) == true)
                {
                    mUfbInstanceCombobox.SelectedItem = userFbInstancePath;
                }
            }
        }

        /// <summary>
        /// Empty string when no combo box exists; null when the combo box has no selected item.
        /// </summary>
        public string GetSelectedUserFbInstanceInOnlineView()
        {
            string selectedUserFbInstancePath = string.Empty;
            if (mUfbInstanceCombobox != null)
            {
                selectedUserFbInstancePath = mUfbInstanceCombobox.SelectedItem as string;
            }

            return selectedUserFbInstancePath;
        }


        /// <summary>
        /// Follows online view switches for user FB or library files only. Switching on builds a
        /// new panel from the current instance list and centres it; switching off takes the current
        /// panel out of the view's controls.
        /// </summary>
        private void TargetSystemHandler_OnlineViewStateChanged(object sender, OnlineViewStateChangedEventArgs e)
        {
            if (IsUserFbOrLibFile == false || mView == null)
            {
                return;
            }

            if (e.NewValue == true)
            {              
                mUfbInstancePanel = CreateUserFbInstanceComboboxPanel(mView, mHscroll.Height);
                mUfbInstancePanel.Left =  (mView.Bounds.Width / 2) - (mUfbInstancePanel.Width / 2);
                return;
            }

            mView.Controls.Remove(this.mUfbInstancePanel);
        }

        /// <summary>
        /// Builds one corner button. The bitmap's bottom-left pixel colour becomes transparent, the
        /// themed panel recolours the image, and the panel is added to the view, sized to the
        /// scrollbar corner and anchored bottom-right so it follows resizes.
        /// </summary>
        private Panel CreatePanel(Bitmap imageResourceName, VSDiagramView view, int height, int width)
        {
            Panel panel = new ThemedScrollBarPanel();

            if (imageResourceName != null)
            {
                // MakeTransparent changes the passed bitmap itself before it is assigned.
                imageResourceName.MakeTransparent(imageResourceName.GetPixel(0, imageResourceName.Height - 1));
                panel.BackgroundImage = imageResourceName;
                panel.BackgroundImageLayout = ImageLayout.Center;
            }

            view.Controls.Add(panel);
            panel.Height = height;
            panel.Width = width;
            panel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            panel.BringToFront();

            return panel;
        }

        /// <summary>
        /// Unsubscribing happens only when disposing. base.Dispose runs in finally, so it is
        /// reached even if unsubscribing throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (mOptions != null)
                    {
                        PropertyChangedEventManager.RemoveListener(mOptions, this, FbPortDoubleClickActionPropertyName);
                        mOptions = null;
                    }

                    if (mOnlineViewStateProjectNode != null)
                    {
                        mOnlineViewStateProjectNode.TargetSystemHandler.OnlineViewStateChanged -= TargetSystemHandler_OnlineViewStateChanged;
                        mOnlineViewStateProjectNode = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion

        /// <summary>
        /// Returns the first direct child whose runtime type equals TControl exactly. Derived types
        /// do not match, nested children are not searched, and null is returned when none fits. The
        /// return type is Control, so callers cast.
        /// </summary>
        static private Control GetControl<TControl>(Control.ControlCollection controls)
        {
            Control control = null;
            foreach (Control c in controls)
            {
                if (c.GetType() == typeof(TControl))
                {
                    control = c;
                    break;
                }
            }

            return control;
        }


        /// <summary>
        /// Walks document data, hierarchy node, project manager and package, returning null at the
        /// first missing link; the options come from the SafetyApplicationLanguagePackage that owns
        /// the project.
        /// </summary>
        private TwinSafeOptionsGroupDiagramEditor GetGroupDiagramEditorOptions(VSDiagramView view)
        {

            if (view == null)
            {
                return null;
            }

            SafetyApplicationLanguageDocData docData = view.DocData as SafetyApplicationLanguageDocData;
            if (docData == null)
            {
                return null;
            }

            HierarchyNode hierarchyNode = docData.GetHierarchyNode();
            if (hierarchyNode == null || hierarchyNode.ProjectMgr == null)
            {
                return null;
            }

            SafetyApplicationLanguagePackage package = hierarchyNode.ProjectMgr.Package as SafetyApplicationLanguagePackage;
            if (package == null)
            {
                return null;
            }

            return package.TwinSafeOptionsGroupDiagramEditor;
        }

        /// <summary>
        /// Checking one radio button unchecks the others in the same panel, and both raise
        /// CheckedChanged; only the newly checked one writes its action to the options. That write
        /// comes back through ReceiveWeakEvent and checks the same button again, which changes
        /// nothing and raises no further event.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb != null && mDictRadioButtonToAction.ContainsKey(rb))
            {
                if (rb.Checked == true)
                {
                    FbPortDoubleClickAction fbPortDoubleClickAction = mDictRadioButtonToAction[rb];
                    mOptions.FbPortDoubleClickAction = fbPortDoubleClickAction;
                }
            }
        }

        /// <summary>
        /// Builds one square button per FbPortDoubleClickAction value, laid left to right in enum
        /// value order, with the button for the current option checked. Example: three values and
        /// height 17 give buttons at Left 0, 17 and 34 and a panel 51 wide. It runs once per view,
        /// since a second run would Add the same actions to the dictionaries again and throw.
        /// </summary>
        private Panel CreateFbPortDoubleClickActionFastSwitchPanel(Control parentControl, int height)
        {
            mToolTip = new ToolTip();
            Panel panel = new ThemedScrollBarPanel();

            panel.SuspendLayout();
            parentControl.Controls.Add(panel);

            // Tooltips need both the property's display name and its converter; if either is
            // missing, the buttons get no tooltip.
            string propertyDisplayName = null;
            TypeConverter typeConverter = null;
            if (mOptions != null)
            {
                PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(mOptions);
                if (propertyDescriptorCollection != null)
                {
                    PropertyDescriptor propertyDescriptor = propertyDescriptorCollection[FbPortDoubleClickActionPropertyName];
                    if (propertyDescriptor != null)
                    {
                        if (string.IsNullOrWhiteSpace(propertyDescriptor.DisplayName) == false)
                        {
                            propertyDisplayName = propertyDescriptor.DisplayName;
                        }

                        if (propertyDescriptor.Converter != null)
                        {
                            typeConverter = propertyDescriptor.Converter;
                        }
                    }
                }
            }
         
            int width = 0;
            foreach (FbPortDoubleClickAction action in Enum.GetValues(typeof(FbPortDoubleClickAction)).Cast<FbPortDoubleClickAction>())
            {
                RadioButton rb = CreateRadioButton(action, panel, height, height);
                rb.Checked = mOptions.FbPortDoubleClickAction == action;
                rb.CheckedChanged += CheckBox_CheckedChanged;

                rb.Top = 0;
                rb.Left = width;

                if (propertyDisplayName != null && typeConverter != null)
                {
                    // Tooltip text has the form display name, colon, then the converter's text for
                    // the action.
                    string tooltipLabel = string.Format("{0}: {1}", propertyDisplayName, typeConverter.ConvertToString(action));
                    mToolTip.SetToolTip(rb, tooltipLabel);
                }

                mDictActionToRadioButton.Add(action, rb);
                mDictRadioButtonToAction.Add(rb, action);

                width += rb.Width;
            }

            panel.Width = width;
            panel.Height = height;
            panel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panel.ResumeLayout(true);
            panel.BringToFront();

            return panel;
        }

        /// <summary>
        /// Looks up the icon under a resource name built from the action's name. A missing
        /// resource, or an exception during lookup, leaves the button without an image. Magenta
        /// pixels become transparent before the themed button recolours the icon.
        /// </summary>
        private RadioButton CreateRadioButton(FbPortDoubleClickAction fbPortDoubleClickAction, Control parentControl, int height, int width)
        {
            RadioButton radioButton = new ThemedScrollBarRadioButton();

            Bitmap bitmap = null;
            // Example: an action named X is looked up as
            // DslDiagramViewTool_PortDoubleClickAsXIcon.
            string resourceName = string.Format("DslDiagramViewTool_PortDoubleClickAs{0}Icon", fbPortDoubleClickAction.ToString());
            try
            {
              bitmap = Images.ResourceManager.GetObject(resourceName, Images.Culture) as Bitmap;
            }
            catch (Exception)
            {
            }

            if (bitmap != null)
            {
                bitmap.MakeTransparent(Color.Magenta);
                radioButton.BackgroundImage = bitmap;
                radioButton.BackgroundImageLayout = ImageLayout.Center;
            }

            parentControl.Controls.Add(radioButton);
            radioButton.Height = height;
            radioButton.Width = width;

            //without a padding of 0, mouse clicks are not passed to the control
            radioButton.Padding = new Padding(0);

            radioButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            radioButton.BringToFront();
            return radioButton;
        }

        /// <summary>
        /// Brings the radio buttons in line with the option after it changed elsewhere; an action
        /// without a button is ignored, and checking one button unchecks the others in the panel.
        /// </summary>
        private void OnFbPortDoubleClickActionChanged()
        {
            RadioButton activeRadioButton = null;
            if(mOptions != null && mDictActionToRadioButton.TryGetValue(mOptions.FbPortDoubleClickAction, out activeRadioButton) == true)
            {
                activeRadioButton.Checked = true;
            }
        }

        /// <summary>
        /// Handles only PropertyChanged from the options object for the double-click property,
        /// returning true then; every other weak event returns false.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if(managerType == typeof(PropertyChangedEventManager))
            {
                TwinSafeOptionsGroupDiagramEditor obj = sender as TwinSafeOptionsGroupDiagramEditor;
                System.ComponentModel.PropertyChangedEventArgs pce = e as System.ComponentModel.PropertyChangedEventArgs;
                if(obj != null && pce != null && pce.PropertyName == FbPortDoubleClickActionPropertyName)
                {
                    OnFbPortDoubleClickActionChanged();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Panel that takes the theme's scrollbar arrow background colour and recolours its
        /// background image to match, again on every theme change.
        /// </summary>
        protected class ThemedScrollBarPanel : Panel
        {
            /// <summary>
            /// The image as it was set, before theming; theme changes recolour from it, so
            /// recolouring never starts from an already themed image.
            /// </summary>
            private Image mOriginalBackgroundImage;
            public override Image BackgroundImage
            {
                get
                {
                    return base.BackgroundImage;
                }
                set
                {
                    // The setter stores the original and passes the image through
                    // ApplyThemeOnImage, while the getter returns the themed image.
                    mOriginalBackgroundImage = value;
                    base.BackgroundImage = ApplyThemeOnImage(value);
                }
            }

            public ThemedScrollBarPanel()
            {
                SetThemeColors();

                // The static theme event holds a reference to the panel until Dispose removes the
                // handler.
                Microsoft.VisualStudio.PlatformUI.VSColorTheme.ThemeChanged += VSColorTheme_ThemeChanged;
            }

            private void SetThemeColors()
            {
                BackColor = Microsoft.VisualStudio.PlatformUI.VSColorTheme.GetThemedColor(Microsoft.VisualStudio.PlatformUI.EnvironmentColors.ScrollBarArrowBackgroundBrushKey);
                // BackgroundImage is the themed image here and only tells whether an image was
                // set.
                if (BackgroundImage != null)
                {
                    //make sure that the theme is applied on the image
                    base.BackgroundImage = ApplyThemeOnImage(mOriginalBackgroundImage);
                }
            }

            private void VSColorTheme_ThemeChanged(Microsoft.VisualStudio.PlatformUI.ThemeChangedEventArgs e)
            {
                //Call automatically method ApplyThemeOnImage in SetThemeColors if BackgroundImage is not null
                SetThemeColors();
            }

            /// <summary>
            /// Non-bitmap images come back unchanged; bitmaps are themed against the current
            /// BackColor, so BackColor has to be set first, as SetThemeColors does.
            /// </summary>
            private Image ApplyThemeOnImage(Image value)
            {
                Image result = value;

                Bitmap bitmapValue = value as Bitmap;
                if (bitmapValue != null)
                {
                    //apply new theme color that corresponds to the user selection of the VS theme
                    result = UIImageThemingHelper.GetThemedImage(bitmapValue, BackColor);
                }

                return result;
            }

            /// <summary>
            /// Removes the theme handler and disposes the original image, so an image given to
            /// BackgroundImage is owned by the panel from then on.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                try
                {
                    Microsoft.VisualStudio.PlatformUI.VSColorTheme.ThemeChanged -= VSColorTheme_ThemeChanged;
                    if (mOriginalBackgroundImage != null)
                    {
                        mOriginalBackgroundImage.Dispose();
                        mOriginalBackgroundImage = null;
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        /// <summary>
        /// Radio button drawn as a flat toggle tile without a focus rectangle, themed like the
        /// panels; only a checked button shows a border.
        /// </summary>
        protected class ThemedScrollBarRadioButton : RadioButton
        {
            private Image mOriginalBackgroundImage;
            public override Image BackgroundImage
            {
                get
                {
                    return base.BackgroundImage;
                }
                set
                {
                    mOriginalBackgroundImage = value;
                    base.BackgroundImage = ApplyThemeOnImage(value);
                }
            }

            protected override bool ShowFocusCues
            {
                get
                {
                    return false;
                }
            }

            public ThemedScrollBarRadioButton()
            {
                // Button appearance turns the radio into a toggle tile, and the border starts at 0
                // until it is checked.
                Appearance = Appearance.Button;
                FlatStyle = FlatStyle.Flat;
                FlatAppearance.BorderSize = 0;

                SetThemeColors();

                Microsoft.VisualStudio.PlatformUI.VSColorTheme.ThemeChanged += VSColorTheme_ThemeChanged;
            }

            private Image ApplyThemeOnImage(Image value)
            {
                Image result = value;

                Bitmap bitmapValue = value as Bitmap;
                if (bitmapValue != null)
                {
                    //apply new theme color that corresponds to the user selection of the VS theme
                    result = UIImageThemingHelper.GetThemedImage(bitmapValue, this.BackColor);
                }

                return result;
            }

            /// <summary>
            /// Besides the background, the border, checked, hover and pressed colours come from
            /// command bar theme keys; hover and pressed share one colour.
            /// </summary>
            private void SetThemeColors()
            {
                BackColor = Microsoft.VisualStudio.PlatformUI.VSColorTheme.GetThemedColor(Microsoft.VisualStudio.PlatformUI.EnvironmentColors.ScrollBarArrowBackgroundBrushKey);
                FlatAppearance.BorderColor = Microsoft.VisualStudio.PlatformUI.VSColorTheme.GetThemedColor(Microsoft.VisualStudio.PlatformUI.EnvironmentColors.CommandBarSelectedBorderColorKey);
                FlatAppearance.CheckedBackColor = Microsoft.VisualStudio.PlatformUI.VSColorTheme.GetThemedColor(Microsoft.VisualStudio.PlatformUI.EnvironmentColors.CommandBarSelectedColorKey);
                FlatAppearance.MouseOverBackColor = Microsoft.VisualStudio.PlatformUI.VSColorTheme.GetThemedColor(Microsoft.VisualStudio.PlatformUI.EnvironmentColors.CommandBarMenuItemMouseOverColorKey);
                FlatAppearance.MouseDownBackColor = Microsoft.VisualStudio.PlatformUI.VSColorTheme.GetThemedColor(Microsoft.VisualStudio.PlatformUI.EnvironmentColors.CommandBarMenuItemMouseOverColorKey);

                if (BackgroundImage != null)
                {
                    //make sure that the theme is applied on the image
                    base.BackgroundImage = ApplyThemeOnImage(mOriginalBackgroundImage);
                }
            }

            private void VSColorTheme_ThemeChanged(Microsoft.VisualStudio.PlatformUI.ThemeChangedEventArgs e)
            {
                //Call automatically method ApplyThemeOnImage in SetThemeColors if BackgroundImage is not null
                SetThemeColors();
            }
            protected override void Dispose(bool disposing)
            {
                try
                {
                    Microsoft.VisualStudio.PlatformUI.VSColorTheme.ThemeChanged -= VSColorTheme_ThemeChanged;
                    if (mOriginalBackgroundImage != null)
                    {
                        mOriginalBackgroundImage.Dispose();
                        mOriginalBackgroundImage = null;
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }

            /// <summary>
            /// The border width shows which action is active: 1 pixel when checked, 0 otherwise.
            /// </summary>
            protected override void OnCheckedChanged(EventArgs e)
            {
                base.OnCheckedChanged(e);
                FlatAppearance.BorderSize = Checked ? 1 : 0;
            }
        }

        #region IVsTextView Members

        private Microsoft.VisualStudio.TextManager.Interop.TextSpan Selection { get { return mSelection; } }

        /// <summary>
        /// Walks up the parent chain to the first item whose shape is a FunctionBlockPortShape;
        /// returns null for a null start or when no such ancestor exists.
        /// </summary>
        private DiagramItem GetPortDiagramItem(DiagramItem portItem)
        {
            if (portItem == null)
            {
                return null;
            }

            if (portItem.Shape is FunctionBlockPortShape)
            {
                return portItem;
            }

            return GetPortDiagramItem(portItem.Parent);
        }
        #endregion

        #region NavigateTo
        /// <summary>
        /// Uses the view's own project node; the public overload falls back further when that is
        /// null.
        /// </summary>
        private bool NavigateTo(
            DiagramItem nextDiagramItem,
            Microsoft.VisualStudio.Modeling.Diagrams.DiagramClientView view)
        {
            return NavigateTo(nextDiagramItem, view, SafetyProjectNode);
        }

        /// <summary>
        /// Selects, focuses and scrolls to a diagram item. With a project node (the given one or,
        /// failing that, the one kept for a temporary library user FB), the package's Locator
        /// navigates and its result is returned. Otherwise the selection is fixed up here and true
        /// is returned. Either way the given item becomes the focused item and is scrolled into
        /// view.
        /// </summary>
        public bool NavigateTo(
            DiagramItem nextDiagramItem,
            Microsoft.VisualStudio.Modeling.Diagrams.DiagramClientView view,
            SafetyProjectNode spn)
        {
            // The first selectable item at or above the given one; only the Locator path uses it,
            // and the other path replaces it.
            DiagramItem gotoDiagramItem = Microsoft.VisualStudio.Modeling.Diagrams.SelectedShapesCollection.FindFirstSelectableDiagramItem(nextDiagramItem);
            var SPN = (spn == null) ? ((SafetyApplicationLanguageDocData)DocData).SafetyProjectNodeUsedByTempUserFbFromLibrary : spn;
            bool res = true;
            if (SPN != null)
            {
                res = ((SafetyApplicationLanguagePackage)(SPN.Package)).Locator
                    .NavigateTo(VSConstants.LOGVIEWID_Primary, gotoDiagramItem, null);
            }
            else
            {
                //ports, FB, Networks and CommentBoxes can be "primary" in "Selection" for shortkeys
                gotoDiagramItem = nextDiagramItem;
                // Items that are not ports, function blocks, comment boxes or networks, such as
                // parts of a line, are replaced by their enclosing port item.
                if (!(nextDiagramItem.Shape is FunctionBlockPortShape) && !(nextDiagramItem.Shape is FunctionBlockBaseShape)
                    && !(nextDiagramItem.Shape is CommentBoxShape) && !(nextDiagramItem.Shape is NetworkSwimLane))
                {
                    gotoDiagramItem = GetPortDiagramItem(nextDiagramItem);
                }

                //make the item, not the line, primary selection so property bag shows items properties
                if (gotoDiagramItem != view.Selection.PrimaryItem
                    || view.Selection.RepresentedElements.Count > 1)  //in case of 1 element "Selection::PrimaryItem" manifests core of "Selection"
                {
                    // Only a different item becomes the new primary item, set as a fresh
                    // DiagramItem on its shape.
                    if (gotoDiagramItem != view.Selection.PrimaryItem)
                        view.Selection.PrimaryItem = new DiagramItem(gotoDiagramItem.Shape);

                    //this hack is used to cover "Selection" errors where not all elements which are not gotoDiagramItem.Shape will be removed
                    ModelElement[] temp = new ModelElement[view.Selection.RepresentedElements.Count];
                    view.Selection.RepresentedElements.CopyTo(temp, 0);
                    foreach (ShapeElement shape in temp)
                    {
                        if (shape != null && shape != gotoDiagramItem.Shape)
                        {
                            DiagramItemCollection items = view.Selection.GetDiagramItemsContainingShape(shape);
                            view.Selection.Remove(items);
                        }
                    }

                    // The anchor also moves to the target, so the target is primary, anchor and
                    // only remaining element.
                    view.Selection.AnchorItem = new DiagramItem(gotoDiagramItem.Shape);
                }
            }

            // Focus goes to the item that was passed in, even when a port or a located item was
            // chosen for the selection.
            view.Selection.FocusedItem = nextDiagramItem;
            view.EnsureVisible(nextDiagramItem.AbsoluteBoundingBox);

            return res;
        }

        #endregion

        #region GetInitialSearchString
        /// <summary>
        /// Seeds the find box with the in-place editor's selected text if it has any, else the text
        /// value of the focused item's field, else empty. With no focused item it returns empty
        /// even while the editor is open.
        /// </summary>
        private void GetInitialSearchString(out string pvar)
        {
            pvar = string.Empty;

            DiagramItem diagramItem = CurrentDesigner.Selection.FocusedItem;
            if (diagramItem == null)
            {
                return;
            }

            if (InPlaceTextEditor.Instance.InUse)
            {
                // The cast requires the in-place editor control to be a WinForms TextBox.
                pvar = ((System.Windows.Forms.TextBox)(InPlaceTextEditor.Instance.EditorControl)).SelectedText;
            }

            if (!string.IsNullOrEmpty(pvar))
            {
                return;
            }

            if (diagramItem.Field is TextField)
            {
                // A null field value gives null rather than an empty string.
                pvar = diagramItem.Field.GetValue(diagramItem.Shape)?.ToString();
            }
        }

        /// <summary>
        /// First ShapeElement presenting the model element; null for a null element or one without
        /// any shape.
        /// </summary>
        private ShapeElement GetGotoUsageTargetShape(ModelElement port)
        {
            ShapeElement target = null;

            if (port != null)
            {
                target = PresentationViewsSubject.GetPresentation(port).OfType<ShapeElement>().FirstOrDefault();
            }

            return target;
        }
        #endregion

        #region IVsFindTarget Members

        /// <summary>
        /// Reports that a search image is supported and which find options apply: backwards, match
        /// case, whole word, wildcards and the find target bits left after UnsupportedFindTargets
        /// is cleared. Selection is added when an item is focused. Regular expressions are set and
        /// then cleared, so they are never offered.
        /// </summary>
        public int GetCapabilities(bool[] pfImage, uint[] pgrfOptions)
        {
            if (pfImage != null && pfImage.Length != 0)
            {
                pfImage[0] = true;
            }

            if (pgrfOptions != null && pgrfOptions.Length != 0)
            {
                pgrfOptions[0] = (uint)__VSFINDOPTIONS.FR_Backwards;
                pgrfOptions[0] |= (uint)__VSFINDOPTIONS.FR_MatchCase;
                pgrfOptions[0] |= (uint)__VSFINDOPTIONS.FR_WholeWord;
                pgrfOptions[0] |= (uint)__VSFINDOPTIONS.FR_Selection;

                pgrfOptions[0] |= AllFindTargets;

                pgrfOptions[0] |= (uint)__VSFINDOPTIONS.FR_Wildcard | (uint)__VSFINDOPTIONS.FR_RegExpr;

                pgrfOptions[0] &= ~(uint)__VSFINDOPTIONS.FR_RegExpr;                 // regular expressions are not supported
                pgrfOptions[0] &= ~UnsupportedFindTargets;

                // Search in selection is offered only while an item is focused.
                if (CurrentDesigner.Selection.FocusedItem == null)
                {
                    pgrfOptions[0] &= ~(uint)__VSFINDOPTIONS.FR_Selection;
                }
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Answers the find manager's property queries with S_OK: the file name as the subject, the
        /// initial search string for both pattern ids, the window frame for navigation and true for
        /// multiple search spans. Other ids get E_NOTIMPL with a null value.
        /// </summary>
        public int GetProperty(uint propid, out object pvar)
        {
            pvar = null;

            switch (propid)
            {
                case FindTargetPropertySearchSubject:
                    pvar = ((SafetyApplicationLanguageDocData)DocData).FileName;
                    break;
                case FindTargetPropertyRegExCapabilities:    // to get free text search we need to return the same values that is returned for id == VSFTPROPID_SearchPattern
                case FindTargetPropertySearchPattern:
                    string pattern;
                    GetInitialSearchString(out pattern);
                    pvar = pattern;
                    break;
                case FindTargetPropertyNavInfo:
                    // The window frame service is preferred; when it is not available, the view's
                    // Frame is used.
                    pvar = ((IVsWindowFrame)GetService(typeof(SVsWindowFrame)));
                    if (pvar == null)
                    {
                        pvar = Frame;
                    }
                    break;
                case FindTargetPropertyMultipleSearchSpan:
                    pvar = true;
                    break;
                default:
                    return VSConstants.E_NOTIMPL;
            }

            return VSConstants.S_OK;
        }

        public int SetFindState(object pUnk)
        {
            mFindState = pUnk;
            return VSConstants.S_OK;
        }
        public int GetFindState(out object ppunk)
        {
            ppunk = mFindState;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Hands out the document data as the search image. For a selection search, the spans are
        /// the buffer lines of every selected shape: the first span creates the set, and later ones
        /// are added. A selection without lines leaves the set null, and the caller gets that null.
        /// Any other search gets a set covering the entire text.
        /// </summary>
        public int GetSearchImage(
            uint grfOptions,
            IVsTextSpanSet[] ppSpans,
            out IVsTextImage ppTextImage)
        {
            ppTextImage = DocData as IVsTextImage;
            SafetyApplicationLanguageTextSpanSet textSpanSet = null;
            if ((grfOptions & (uint)__VSFINDOPTIONS.FR_Selection) == (uint)__VSFINDOPTIONS.FR_Selection)
            {
                // Each represented element of the selection is cast to ShapeElement as the loop
                // takes it.
                foreach (ShapeElement shape in CurrentDesigner.Selection.RepresentedElements)
                {
                    foreach (TextSpan lineStartAbsolut in ((SafetyApplicationLanguageDocData)DocData).TextBuffer.GetLineElementsByPrimaryShape(shape))
                    {
                        if (textSpanSet == null)
                        {
                            textSpanSet = new SafetyApplicationLanguageTextSpanSet(ppTextImage, lineStartAbsolut);
                        }
                        else
                        {
                            textSpanSet.Add(lineStartAbsolut);
                        }
                    }
                }
            }
            else
            {
                textSpanSet = new SafetyApplicationLanguageTextSpanSet(ppTextImage);     // search image relative to the entire text
            }

            if (ppSpans != null && ppSpans.Length != 0)
            {
                ppSpans[0] = textSpanSet;
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Finds the next match of the search text in the view's text buffer (the text of the
        /// model the search image shows), after the current match or, going backwards, before it;
        /// the search wraps once around the text. A match is navigated to and becomes the current
        /// match. Match case, whole word, wildcards (* and ?) and backwards are honoured.
        /// </summary>
        public int Find(string pszSearch, uint grfOptions, int fResetStartPoint, IVsFindHelper pHelper, out uint pResult)
        {
            // Starts as not found; empty search text or an empty buffer ends here with S_OK.
            pResult = (uint)__VSFINDRESULT.VSFR_NotFound;
            if (string.IsNullOrEmpty(pszSearch))
            {
                return VSConstants.S_OK;
            }

            var buffer = ((SafetyApplicationLanguageDocData)DocData).TextBuffer;
            int lineCount;
            buffer.GetLineCount(out lineCount);
            if (lineCount <= 0)
            {
                return VSConstants.S_OK;
            }

            // The text is searched literally: escaping makes every special character literal, and
            // wildcards are then let back in. Example: a*b? becomes a\*b\? and then a.*b., which
            // matches axxbz.
            string pattern = System.Text.RegularExpressions.Regex.Escape(pszSearch);
            if ((grfOptions & (uint)__VSFINDOPTIONS.FR_Wildcard) != 0)
            {
                pattern = pattern.Replace(@"\*", ".*").Replace(@"\?", ".");
            }
            if ((grfOptions & (uint)__VSFINDOPTIONS.FR_WholeWord) != 0)
            {
                // Word boundaries on both sides make Run match in Run x but not in Running.
                pattern = @"\b" + pattern + @"\b";
            }
            bool backwards = (grfOptions & (uint)__VSFINDOPTIONS.FR_Backwards) != 0;
            var regexOptions = (grfOptions & (uint)__VSFINDOPTIONS.FR_MatchCase) != 0
                ? System.Text.RegularExpressions.RegexOptions.None
                : System.Text.RegularExpressions.RegexOptions.IgnoreCase;
            if (backwards)
            {
                // Backward search uses a right-to-left regex, so a match is the last occurrence in
                // the searched range.
                regexOptions |= System.Text.RegularExpressions.RegexOptions.RightToLeft;
            }
            var regex = new System.Text.RegularExpressions.Regex(pattern, regexOptions);

            // Start just after (or, backwards, just before) the current match.
            bool reset = fResetStartPoint != 0;
            // With reset, the search starts at the first line, or at the last line going
            // backwards, and startIndex -1 switches off the partial-line cases below. Otherwise a
            // forward search starts at the end of the current match and a backward search at its
            // start.
            int startLine = reset ? (backwards ? lineCount - 1 : 0) : (backwards ? mSelection.iStartLine : mSelection.iEndLine);
            int startIndex = reset ? -1 : (backwards ? mSelection.iStartIndex : mSelection.iEndIndex);

            // lineCount + 1 steps visit every line once and then return to the start line, so the
            // search wraps around exactly once.
            for (int step = 0; step <= lineCount; step++)
            {
                int line = ((backwards ? startLine - step : startLine + step) % lineCount + lineCount) % lineCount;
                int length;
                string text;
                buffer.GetLengthOfLine(line, out length);
                buffer.GetLineText(line, 0, line, length, out text);
                // A null line text is treated as empty.
                text = text ?? string.Empty;

                System.Text.RegularExpressions.Match match;
                if (step == 0 && startIndex >= 0)
                {
                    // On the first line only the part after the start index (forward) or before it
                    // (backward) is searched, so the current match is not found again, and the
                    // index is clamped to the line length. Example forward: in abc abc abc the
                    // current match ends at index 7, so the search starts at 7 and finds the third
                    // abc at 8.
                    match = backwards ? regex.Match(text, 0, Math.Min(startIndex, text.Length)) : regex.Match(text, Math.Min(startIndex, text.Length));
                }
                else if (step == lineCount && startIndex >= 0)
                {
                    // Back at the start line after wrapping: only the part not searched at first.
                    match = backwards ? regex.Match(text, Math.Min(startIndex, text.Length)) : regex.Match(text, 0, Math.Min(startIndex, text.Length));
                }
                else
                {
                    // Every other line is searched as a whole.
                    match = regex.Match(text);
                }

                // A zero-length match, such as .* on an empty line, counts as no match on that
                // line.
                if (match.Success && match.Length > 0)
                {
                    // The match becomes a single-line span with an exclusive end index. It is
                    // navigated to and then stored as the current match, so the next Find
                    // continues after it.
                    var span = new TextSpan { iStartLine = line, iStartIndex = match.Index, iEndLine = line, iEndIndex = match.Index + match.Length };
                    NavigateTo(new[] { span });
                    mSelection = span;
                    pResult = (uint)__VSFINDRESULT.VSFR_Found;
                    return VSConstants.S_OK;
                }
            }
            // A full wrap without a match returns S_OK with the result left at not found.
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The text is made from the model (names, values of the shapes); the image and buffer
        /// have no writable text to replace it in, so the view offers no replace.
        /// </summary>
        public int Replace(string pszSearch, string pszReplace, uint grfOptions, int fResetStartPoint, IVsFindHelper pHelper, out int pfReplaced)
        {
            pfReplaced = 0;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// The screen rectangle of the current match: the bounds of the shape its line stands for.
        /// </summary>
        public int GetMatchRect(RECT[] prc)
        {
            if (prc == null || prc.Length == 0)
            {
                return VSConstants.E_INVALIDARG;
            }
            // The current match's start line is mapped back to its line element, and the primary
            // shape's world bounds are converted to device pixels and then to screen coordinates.
            var lineElement = ((SafetyApplicationLanguageDocData)DocData).TextBuffer.GetLineElementByBufferLine(mSelection.iStartLine);
            var shape = lineElement?.PrimaryShape;
            var clientView = CurrentDesigner?.DiagramClientView;
            if (shape == null || clientView == null)
            {
                // A line without a shape, or no client view, gives E_FAIL and leaves the array
                // untouched.
                return VSConstants.E_FAIL;
            }
            Rectangle bounds = clientView.RectangleToScreen(clientView.WorldToDevice(shape.AbsoluteBoundingBox));
            prc[0] = new RECT { left = bounds.Left, top = bounds.Top, right = bounds.Right, bottom = bounds.Bottom };
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Marks the spans (e.g. bookmark all): the diagram items of their lines are added to the
        /// diagram's selection.
        /// </summary>
        public int MarkSpan(TextSpan[] pts)
        {
            // Each span is mapped through its start line only. Lines without an item, and items
            // already selected, are skipped, so the selection only grows.
            if (pts == null)
            {
                return VSConstants.E_INVALIDARG;
            }
            var buffer = ((SafetyApplicationLanguageDocData)DocData).TextBuffer;
            foreach (var span in pts)
            {
                var item = buffer.GetLineElementByBufferLine(span.iStartLine)?.Item;
                if (item != null && !CurrentDesigner.Selection.Contains(item))
                {
                    CurrentDesigner.Selection.Add(item);
                }
            }
            return VSConstants.S_OK;
        }

        #endregion

        #region IVsFindTarget, IVsTextView and IVsCodeWindow Members
        /// <summary>
        /// Navigates to the diagram item of the first span's start line and ignores any further
        /// spans. Null or empty input throws instead of returning an HRESULT. A non-empty span
        /// becomes the current match; an empty one, for example start and end index both 4, leaves
        /// the current match as it was.
        /// </summary>
        public int NavigateTo(TextSpan[] pts)
        {
            if (pts == null)
                throw new System.ArgumentNullException("pts");
            if (pts.Length == 0)
                throw new System.ArgumentOutOfRangeException("pts");
            // Only the line matters here, because the buffer maps lines to line elements; columns
            // play no part in choosing the item.
            LineElement cLineElement = ((SafetyApplicationLanguageDocData)DocData).TextBuffer.GetLineElementByBufferLine(pts[0].iStartLine);
            ShapeElement target = GetGotoUsageTargetShape(cLineElement.Model);
            NavigateTo(cLineElement.Item, CurrentDesigner.DiagramClientView);
            if(pts[0].iEndIndex - pts[0].iStartIndex > 0)
            {
                mSelection = pts[0];
            }

            return VSConstants.S_OK;
        }


        /// <summary>
        /// Reports the current match span, the same value GetSelectionSpan returns.
        /// </summary>
        public int GetCurrentSpan(TextSpan[] pts)
        {
            if (pts == null || pts.Length == 0)
            {
                return VSConstants.E_INVALIDARG;
            }

            pts[0] = Selection;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Find notifications are accepted without any action.
        /// </summary>
        public int NotifyFindTarget(uint notification)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Many text view and code window members below have no counterpart in a diagram: they
        /// return E_NOTIMPL and set their out values to -1 or null. A few report S_OK without
        /// acting, and the buffer and view getters return real objects.
        /// </summary>
        public int Initialize(IVsTextLines pBuffer, IntPtr hwndParent, uint InitFlags, INITVIEW[] pInitView)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int CloseView()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetCaretPos(out int piLine, out int piColumn)
        {
            piLine = -1;
            piColumn = -1;
            return VSConstants.E_NOTIMPL;
        }


        public int SetCaretPos(int iLine, int iColumn)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetSelectionSpan(TextSpan[] pSpan)
        {
            if (pSpan == null || pSpan.Length == 0)
            {
                return VSConstants.E_INVALIDARG;
            }

            pSpan[0] = Selection;
            return VSConstants.S_OK;
        }

        public int GetSelection(out int piAnchorLine, out int piAnchorCol, out int piEndLine, out int piEndCol)
        {
            piAnchorLine = -1;
            piAnchorCol = -1;
            piEndLine = -1;
            piEndCol = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int SetSelection(int iAnchorLine, int iAnchorCol, int iEndLine, int iEndCol)
        {
            if (iAnchorLine < iEndLine || iAnchorCol < iEndCol)
            {
                TextSpan selection = new TextSpan();
                selection.iStartLine = iAnchorLine;
                selection.iStartIndex = iAnchorCol;
                selection.iEndLine = iEndLine;
                selection.iEndIndex = iEndCol;
                mSelection = selection;
            }
            else
            {
                TextSpan[] selection = new TextSpan[1];
                selection[0] = new TextSpan();
                selection[0].iStartLine = iAnchorLine;
                selection[0].iStartIndex = iAnchorCol;
                selection[0].iEndLine = iEndLine;
                selection[0].iEndIndex = iEndCol;
                NavigateTo(selection);
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Selection is always reported as stream mode.
        /// </summary>
        public TextSelMode GetSelectionMode()
        {
            return TextSelMode.SM_STREAM;
        }

        public int SetSelectionMode(TextSelMode iSelMode)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int ClearSelection(int fMoveToAnchor)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int CenterLines(int iTopLine, int iCount)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetSelectedText(out string pbstrText)
        {
            pbstrText = null;
            return VSConstants.E_NOTIMPL;
        }

        public int GetSelectionDataObject(out Microsoft.VisualStudio.OLE.Interop.IDataObject ppIDataObject)
        {
            ppIDataObject = null;
            return VSConstants.E_NOTIMPL;
        }

        public int GetTextStream(int iTopLine, int iTopCol, int iBottomLine, int iBottomCol, out string pbstrText)
        {
            pbstrText = null;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// The same text buffer that Find searches and that line elements are looked up in.
        /// </summary>
        public int GetBuffer(out IVsTextLines ppBuffer)
        {
            ppBuffer = ((SafetyApplicationLanguageDocData)DocData).TextBuffer;
            return VSConstants.S_OK;
        }

        public int SetBuffer(IVsTextLines pBuffer)
        {
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// No window handle is reported for this view.
        /// </summary>
        public IntPtr GetWindowHandle()
        {
            return IntPtr.Zero;
        }

        public int GetScrollInfo(int iBar, out int piMinUnit, out int piMaxUnit, out int piVisibleUnits, out int piFirstVisibleUnit)
        {
            piMinUnit = -1;
            piMaxUnit = -1;
            piVisibleUnits = -1;
            piFirstVisibleUnit = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int SetScrollPosition(int iBar, int iFirstVisibleUnit)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int AddCommandFilter(IOleCommandTarget pNewCmdTarg, out IOleCommandTarget ppNextCmdTarg)
        {
            ppNextCmdTarg = null;
            return VSConstants.E_NOTIMPL;
        }

        public int RemoveCommandFilter(IOleCommandTarget pCmdTarg)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int UpdateCompletionStatus(IVsCompletionSet pCompSet, uint dwFlags)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int UpdateTipWindow(IVsTipWindow pTipWindow, uint dwFlags)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetWordExtent(int iLine, int iCol, uint dwFlags, TextSpan[] pSpan)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int RestrictViewRange(int iMinLine, int iMaxLine, IVsViewRangeClient pClient)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int ReplaceTextOnLine(int iLine, int iStartCol, int iCharsToReplace, string pszNewText, int iNewLen)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetLineAndColumn(int iPos, out int piLine, out int piIndex)
        {
            piLine = -1;
            piIndex = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int GetNearestPosition(int iLine, int iCol, out int piPos, out int piVirtualSpaces)
        {
            piPos = -1;
            piVirtualSpaces = -1;
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Reports success without changing anything; EnsureSpanVisible below does the same, since
        /// NavigateTo already scrolls the diagram to the item.
        /// </summary>
        public int UpdateViewFrameCaption()
        {
            return VSConstants.S_OK;
        }

        public int CenterColumns(int iLine, int iLeftCol, int iColCount)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int EnsureSpanVisible(TextSpan span)
        {
            return VSConstants.S_OK;
        }

        public int PositionCaretForEditing(int iLine, int cIndentLevels)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetPointOfLineColumn(int iLine, int iCol, POINT[] ppt)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetLineHeight(out int piLineHeight)
        {
            piLineHeight = -1;
            return VSConstants.E_NOTIMPL;
        }

        public int HighlightMatchingBrace(uint dwFlags, uint cSpans, TextSpan[] rgBaseSpans)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int SendExplicitFocus()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int SetTopLine(int iBaseLine)
        {
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// The view serves as its own primary text view, and GetLastActiveView below returns it
        /// too; there is no secondary view.
        /// </summary>
        public int GetPrimaryView(out IVsTextView ppView)
        {
            ppView = this as IVsTextView;
            return VSConstants.S_OK;
        }

        public int GetSecondaryView(out IVsTextView ppView)
        {
            ppView = null;
            return VSConstants.E_NOTIMPL;
        }

        public int SetViewClassID(ref Guid clsidView)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetViewClassID(out Guid pclsidView)
        {
            pclsidView = Guid.Empty;
            return VSConstants.E_NOTIMPL;
        }

        public int SetBaseEditorCaption(string[] pszBaseEditorCaption)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetEditorCaption(READONLYSTATUS dwReadOnly, out string pbstrEditorCaption)
        {
            pbstrEditorCaption = null;
            return VSConstants.E_NOTIMPL;
        }

        public int Close()
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetLastActiveView(out IVsTextView ppView)
        {
            ppView = this as IVsTextView;
            return VSConstants.S_OK;
        }


        #endregion
    }
}
