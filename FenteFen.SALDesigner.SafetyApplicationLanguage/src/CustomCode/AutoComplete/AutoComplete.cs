/*
 * Builds autocomplete suggestions for a function block port's text field and shows them in a list
 * view inside a panel on the diagram view. AutoComplete gathers the suggestions once: variables,
 * ports of the opposite direction from every network, and, in callback-sal files, global reference
 * links and global variables. AutoCompleteListView turns them into icon items and rebuilds the
 * items when the filter buttons ask. On click or double-click it commits the pending edit, then
 * splices the chosen name into the semicolon-separated text. The list and the filter buttons share
 * the text field's TriggertByAutoCompleteControls flag: mouse activation sets it, and a mouse
 * leave while it is set clears it and removes the controls from the DiagramClientView.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.AutoComplete {
    /// <summary>
    /// This class filters the variables and function block ports depending on ShapeElement and FunctionBlockPort.
    /// </summary>
    class AutoComplete {
        #region Fields
        /// <summary>
        /// Taken from the port in the constructor; supplies the variables, networks and both global
        /// resolvers read by Initialize.
        /// </summary>
        private SafetyApplication    mSafetyApplication;
        private List<AutoCompleteSuggestion> mSuggestions;
        /// <summary>
        /// The port being edited; its direction decides which ports are offered, and it is passed
        /// to the global reference link resolver.
        /// </summary>
        private FunctionBlockPort mFunctionBlockPort;
        #endregion
    
        #region Properties
        public List<AutoCompleteSuggestion> Suggestions { get { return this.mSuggestions; } }
        #endregion
    
        #region Constructor
        /// <summary>
        /// fbp is dereferenced at once, so it must not be null. The suggestion list is built here
        /// and never rebuilt, so it reflects the model as it was at construction.
        /// </summary>
        public AutoComplete(FunctionBlockPort fbp) {
            this.mSuggestions           = new List<AutoCompleteSuggestion>();
            this.mSafetyApplication     = fbp.SafetyApplication;
            this.mFunctionBlockPort     = fbp;
            this.Initialize();
        }
        #endregion

        #region Events
        /// <summary>
        /// fills the variables and function block ports to the list.
        /// </summary>
        private void Initialize() {
            // In callback files every variable is added unchanged and keeps IsLocalVariable true
            // from the Variable constructor.
            if(mSafetyApplication.IsFileExtensionSalCallback()) {
                foreach (Variable v in mSafetyApplication.Variables)
                {
                    var auto = new AutoCompleteSuggestion(v);
                    this.mSuggestions.Add(auto);
                }
            } else {
                // Elsewhere all variables are still added, but non-local ones get IsLocalVariable
                // cleared, so FilterListView groups them with the global suggestions.
                foreach(Variable v in this.mSafetyApplication.Variables) {
                    var auto = new AutoCompleteSuggestion(v);
                    //Hide Process Image Local Variables in TSM Files
                    if(!v.IsLocal) {
                        auto.IsLocalVariable = false; 
                    }
                    this.mSuggestions.Add(auto);
                } 
            }
            // Each block in each network contributes ports, including the block that owns the
            // edited port. Editing an OutPort offers every InPort; editing any other port offers
            // every OutPort.
            foreach(Network net in this.mSafetyApplication.Networks) {
                foreach(FunctionBlockBase fbb in net.FunctionBlockBases) {
                    // A fresh list per block, filled with one direction only.
                    List<FunctionBlockPort> allports = new List<FunctionBlockPort>();
                    if(this.mFunctionBlockPort is OutPort) {
                        allports.AddRange(fbb.InPorts);
                    } else {
                        allports.AddRange(fbb.OutPorts);
                    }
                    foreach(FunctionBlockPort fbp in allports) {
                        AutoCompleteSuggestion auto = new AutoCompleteSuggestion(fbp);
                        this.Suggestions.Add(auto);
                    }
                }
            }
            // Global suggestions exist only for callback files; both kinds leave IsLocalVariable
            // and IsLocalPortPath false, so the filters treat them as global.
            if (mSafetyApplication.IsFileExtensionSalCallback()) {
                if(mSafetyApplication.GlobalRefLinkResolver != null && mFunctionBlockPort != null) {
                    var possibleConnections = mSafetyApplication.GlobalRefLinkResolver.PossibleGlobalRefLinksAndComments(mFunctionBlockPort);
                    foreach(var port in possibleConnections) {
                        // Each pair's key becomes the suggestion text and its value the comment.
                        // IsVariable is false, so these links get port icons and are filtered
                        // together with the ports.
                        AutoCompleteSuggestion auto = new AutoCompleteSuggestion(port.Key, port.Value, false);
                        Suggestions.Add(auto);
                    }
                }
                if (mSafetyApplication.GlobalVariableReferenceResolver != null) {
                    var possibleConnections = mSafetyApplication.GlobalVariableReferenceResolver.GlobalVariablePaths();
                    foreach(var port in possibleConnections) {
                        var globalVariables = mSafetyApplication.GlobalVariableReferenceResolver.Resolve<IVariable>(port);
                        // Only paths that resolve to exactly one IVariable are offered; paths with
                        // no match or with several matches are skipped.
                        if(globalVariables != null && globalVariables.Count() == 1) {
                            IVariable variable = globalVariables.First();
                            AutoCompleteSuggestion auto = new AutoCompleteSuggestion(variable, true);
                            Suggestions.Add(auto);
                        }
                    }
                }
            }
        }
        #endregion
    }


    /// <summary>
    /// Plain data record. IsVariable picks the icon and the variable-or-port filter group, and
    /// IsLocalVariable or IsLocalPortPath decides local versus global inside that group.
    /// </summary>
    class AutoCompleteSuggestion {
        #region Properties
        public string Suggestion { get; set; }
        public string Comment { get; set; }
        public bool IsVariable { get; set; }
        public bool IsLocalVariable { get; set; }
        public bool IsLocalPortPath { get; set; }
        #endregion

        #region Constructors
        public AutoCompleteSuggestion(Variable v) {
            this.Suggestion = v.Name;
            this.Comment = v.Comment;
            this.IsVariable = true;
            this.IsLocalVariable = true;
            this.IsLocalPortPath = false;
        }

        /// <summary>
        /// Port suggestions show the port's LocalReferenceLinkPath, use its Notes as the comment,
        /// and count as local port paths.
        /// </summary>
        public AutoCompleteSuggestion(FunctionBlockPort fbp) {
            this.Suggestion = fbp.LocalReferenceLinkPath;
            this.Comment = fbp.Notes;
            this.IsVariable = false;
            this.IsLocalVariable = false;
            this.IsLocalPortPath = true;
        }

        /// <summary>
        /// Used for global reference links; marked neither local variable nor local port path.
        /// </summary>
        public AutoCompleteSuggestion(string suggestion, string comment, bool isVariable) {
            this.Suggestion = suggestion;
            this.Comment = comment;
            this.IsVariable = isVariable;
            this.IsLocalVariable = false;
            this.IsLocalPortPath = false;
        }

        /// <summary>
        /// Used for resolved global variables; the text is the variable's display name.
        /// </summary>
        public AutoCompleteSuggestion(IVariable var, bool isVariable) {
            this.Suggestion = var.GetDisplayName();
            this.Comment = var.Comment;
            this.IsVariable = isVariable;
            this.IsLocalVariable = false;
            this.IsLocalPortPath = false;
        }
        #endregion
    }

    /// <summary>
    /// This class implements a button to filter the variables or function block ports.
    /// </summary>
    class AutoCompleteFilterButton : System.Windows.Forms.Button {
        /// <summary>
        /// Standard Win32 message identifiers for mouse activation and for the mouse leaving the
        /// client area.
        /// </summary>
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int WM_MOUSELEAVE = 0x02A3;

        private AutoCompletePanel mAutoCompletePanel;
        public AutoCompleteFilterButton(AutoCompletePanel parent) {
            this.Height = 20;
            this.Width = 20;
            this.ImageAlign = ContentAlignment.MiddleCenter;
            this.TextAlign = ContentAlignment.MiddleCenter;
            this.FlatAppearance.BorderSize = 0;
            this.FlatStyle = FlatStyle.Flat;
            this.mAutoCompletePanel = parent;
        }
        /// <summary>
        /// Mouse activation sets the shared flag. A mouse leave acts only while the flag is set: it
        /// clears the flag and closes the whole popup through the list view. base.WndProc always
        /// runs, so normal button handling continues.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if (m.Msg == WM_MOUSEACTIVATE) {
                if(this.mAutoCompletePanel != null && this.mAutoCompletePanel.TextField != null) { 
                    this.mAutoCompletePanel.TextField.TriggertByAutoCompleteControls = true;
                }
            }
            else if(m.Msg == WM_MOUSELEAVE) {
                if (this.mAutoCompletePanel != null && this.mAutoCompletePanel.TextField != null && 
                    this.mAutoCompletePanel.TextField.TriggertByAutoCompleteControls && this.mAutoCompletePanel.AutoCompleteListView != null) {
                    this.mAutoCompletePanel.TextField.TriggertByAutoCompleteControls = false;
                    this.mAutoCompletePanel.AutoCompleteListView.RemoveAutoCompleteControls();
                }
            }
            base.WndProc(ref m);
        }
    }

    class AutoCompletePortFilterButton : AutoCompleteFilterButton {
        private FunctionBlockPort mFunctionBlockPort;
        public AutoCompletePortFilterButton(AutoCompletePanel parent, FunctionBlockPort fbp) : base(parent) {
            this.mFunctionBlockPort = fbp;
            if (this.mFunctionBlockPort is InPort) {
                // The image is the opposite of the port's direction, so an InPort shows the Out
                // image, matching the OutPorts it is offered.
                this.Image = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_UnSelected_FSoE_Transparent_Out;
            } else {
                this.Image = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_UnSelected_FSoE_Transparent_In;
            }
            this.Paint += AutoCompleteFilterButton_Paint;
        }

        /// <summary>
        /// Redraws the image centred after turning white pixels transparent. For example, a
        /// 20-pixel button with a 16-pixel bitmap draws it at x = (20 - 16) / 2 = 2.
        /// </summary>
        private void AutoCompleteFilterButton_Paint(object sender, PaintEventArgs e) {
            var bitmap = this.Image as Bitmap;
            if(bitmap == null) {
                return;
            }
            bitmap.MakeTransparent(Color.White);
            int x = (this.Width - bitmap.Width) / 2;
            int y = (this.Height - bitmap.Height) / 2;
            e.Graphics.DrawImage(bitmap, x, y);
        }
    }

    class AutoCompleteTextFilterButton : AutoCompleteFilterButton {
        public AutoCompleteTextFilterButton(AutoCompletePanel parent, string label) : base(parent) {
            // The label is rendered into a bitmap and used as Image, so the text is centred like
            // the icon buttons.
            this.Image = DrawTextImage(label, new Font(Control.DefaultFont, FontStyle.Regular), Color.Black);
        }

        /// <summary>
        /// Measures the string on a 1x1 scratch bitmap, then draws it onto a bitmap of the measured
        /// size with the fractions truncated. For example, a measured size of 23.7 x 15.2 gives a
        /// 23 x 15 bitmap.
        /// </summary>
        private Image DrawTextImage(string label, Font font, Color textColor) {
            SizeF stringSize;

            using (Image usingDrawingSize = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(usingDrawingSize))
                {
                    stringSize = g.MeasureString(label, font);
                }
            }

            Image resultImage = new Bitmap((int)stringSize.Width, (int)stringSize.Height);
            using (Graphics g = Graphics.FromImage(resultImage))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                using (Brush brush = new SolidBrush(textColor))
                {
                    g.DrawString(label, font, brush, 0, 0);
                    g.Save();
                }
            }
            return resultImage;
        }
    }

    class AutoCompleteListView : ListView {
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSELEAVE = 0x02A3;
        /// <summary>
        /// Expected lParam of WM_MOUSEACTIVATE for a left-button press in the client area; other
        /// buttons or hit areas do not set the flag.
        /// </summary>
        private const int MOUSEACTIVATE_LBUTTONDOWN_CLIENT = 0x02010001;

        #region Fields
        /// <summary>
        /// Source of the suggestions.
        /// </summary>
        private AutoComplete mAutoComplete;

        /// <summary>
        /// Function block port the suggestions are made for.
        /// </summary>
        private FunctionBlockPort mFunctionBlockPort;

        private AutoCompletePanel mAutoCompletePanel;

        /// <summary>
        /// Comment for understand variable.
        /// </summary>
        private Label mCommentTextBox;

        #endregion
        #region Properties
        public TextBox TextboxControl { get; set; }
        /// <summary>
        /// These saved text, selection and location values are restored by EditTextBox, and only
        /// when the text, the start and the length are all set.
        /// </summary>
        internal string TextboxAfterLeave { get; set; }
        internal int? TextboxSelectionStart { get; set; }
        internal int? TextboxSelectionLength { get; set; }
        internal string TextboxSelectedText { get; set; }
        internal List<string> TextboxSuggestions { get; set; }
        internal Point TextboxLocation { get; set; }
        internal ShapeElement TextboxShapeElement { get; set; }
        internal DiagramClientView DiagramClientView { get; set; }
        internal AutoCompletePanel ParentPanel { get { return mAutoCompletePanel; } }
        internal Label AutoCompleteCommentTextBox { get { return mCommentTextBox; } }
        #endregion

        #region Constructor

        /// <summary>
        /// The items are filled at once from ac, whose suggestion list is also the only source for
        /// later filtering.
        /// </summary>
        public AutoCompleteListView(AutoCompletePanel parent, FunctionBlockPort fbp, AutoComplete ac) {
            this.mAutoCompletePanel = parent;
            this.mFunctionBlockPort = fbp;
            this.mAutoComplete = ac;
            this.InitializeControl();
            this.AddListViewItems();
        }
        #endregion

        #region Events
        /// <summary>
        /// The chosen item is found by BackColor rather than Selected, because the selection
        /// handler removes the native selection and paints the item with the highlight colour
        /// instead. The edit is committed first so that the text and caret are restored before the
        /// new name is spliced in.
        /// </summary>
        private void AutoCompleteListView_Click(object sender, EventArgs e) {
            if(this.DiagramClientView != null) {
                ListViewItem selection = null;
                foreach(ListViewItem item in this.Items) {
                    if(item.BackColor == SystemColors.Highlight) { //Hervorgehobenes Feld suchen
                        selection = item;
                    }
                }
                if(selection != null) { //Wenn ein hervorgehobenes Feld gefunden wurde dieses einf??gen
                    this.EditTextBox(); //Edit the textbox beforehand
                    this.InsertTextAfterClickOnListViewItem(selection.Text);
                    // Setting Selected raises ItemSelectionChanged again, which deselects the item
                    // and keeps it highlighted.
                    selection.Selected = true;
                    this.EnsureVisible(selection.Index);
                    this.ShowCommentBox(selection);
                }
            }
        }

        /// <summary>
        /// Replaces the native selection with a BackColor highlight. Deselecting the item re-enters
        /// this handler with IsSelected false, which only clears the highlights; the outer call
        /// then paints the new item, so just one item stays highlighted.
        /// </summary>
        private void AutoCompleteListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
            foreach (ListViewItem item in Items) {
                if (item.BackColor == SystemColors.Highlight) {
                    item.BackColor = BackColor;
                }
            }
            if (e.IsSelected) {
                e.Item.Selected = false;
                e.Item.BackColor = SystemColors.Highlight;
            }
        }

        /// <summary>
        /// Inserts the highlighted item like Click does, but shows no comment. The popup is removed
        /// afterwards even when nothing was highlighted or no view is set.
        /// </summary>
        private void AutoCompleteListView_DoubleClick(object sender, EventArgs e) {
            if (this.DiagramClientView != null) {
                ListViewItem selection = null;
                foreach (ListViewItem item in this.Items) {
                    if (item.BackColor == SystemColors.Highlight) { //Hervorgehobenes Feld suchen
                        selection = item;
                    }
                }
                if (selection != null) { //Wenn ein hervorgehobenes Feld gefunden wurde dieses einf??gen
                    this.EditTextBox(); //Edit the textbox beforehand
                    this.InsertTextAfterClickOnListViewItem(selection.Text);
                }
            }
            this.RemoveAutoCompleteControls();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Initializes the listview settings and size.
        /// </summary>
        private void InitializeControl() {
            // Fixed 250x105 size. The single column is narrowed by the vertical scroll bar width,
            // for example 250 - 4 - 17 = 229 with a 17-pixel scroll bar.
            this.Width = 250;
            this.Height = 105;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.AllowDrop = false;
            this.Scrollable = true;
            this.FullRowSelect = true;
            this.ShowItemToolTips = true;
            this.HideSelection = false;
            this.MultiSelect = false;
            // Ascending sort, so the items appear alphabetically whatever order the suggestions
            // were added in.
            this.Sorting = SortOrder.Ascending;
            this.View = System.Windows.Forms.View.Details;
            this.HeaderStyle = ColumnHeaderStyle.None;
            this.Columns.Add("Variables");
            this.Columns[0].Width = this.Width - 4 - SystemInformation.VerticalScrollBarWidth;
            this.TabStop = false;
            this.HideSelection = false;
            this.Dock = DockStyle.Top;
            // The order matters: index 0 is the variable icon, 1 the In image and 2 the Out image,
            // matching the ImageIndex values set when items are added.
            ImageList imgList = new ImageList();
            imgList.Images.Add("img1", Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_UnUsed_Variable);
            imgList.Images.Add("img2", Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_UnSelected_FSoE_Transparent_In);
            imgList.Images.Add("img3", Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Mapping_UnSelected_FSoE_Transparent_Out);
            this.SmallImageList = imgList;
            this.ItemSelectionChanged += this.AutoCompleteListView_ItemSelectionChanged;
            this.DoubleClick += AutoCompleteListView_DoubleClick;
            this.Click += AutoCompleteListView_Click;
        }

        /// <summary>
        /// Adds all variables and FunctionBlockPorts to the Listview.
        /// </summary>
        private void AddListViewItems() {
            // Variables get icon 0. Port suggestions and global links get icon 2 (Out) when an
            // InPort is edited, since OutPorts are then offered, and icon 1 (In) otherwise.
            foreach (AutoCompleteSuggestion auto in this.mAutoComplete.Suggestions) {
                ListViewItem listViewitem = new ListViewItem(auto.Suggestion);
                if (!String.IsNullOrEmpty(auto.Comment)) {
                    // The tooltip doubles as the text of the comment label, so suggestions without
                    // a comment get no label.
                    listViewitem.ToolTipText = auto.Suggestion + "\nComment: " + auto.Comment;
                }

                if (auto.IsVariable) {
                    listViewitem.ImageIndex = 0;
                }
                else if(this.mFunctionBlockPort is InPort) {
                    listViewitem.ImageIndex = 2;
                } else {
                    listViewitem.ImageIndex = 1;
                }
                this.Items.Add(listViewitem);
            }
        }

        /// <summary>
        /// Updates the list view depending on the filter buttons.
        /// </summary>
        internal void FilterListView(bool addVar, bool addPortPath, bool global, bool local) {
            this.EditTextBox(); //Edit the textbox beforehand
            // Removes all items from the end backwards, then re-adds the ones that pass the filter
            // from the full suggestion list.
            for(int i = this.Items.Count - 1; i >= 0; i--) {
                this.Items.RemoveAt(i);
            }
            foreach(AutoCompleteSuggestion suggestion in this.mAutoComplete.Suggestions) {
                if(suggestion.IsVariable) {
                    if (!addVar && addPortPath) {
                        continue;
                    }
                    // Variables: local ones are dropped when only global is wanted, and non-local
                    // ones when only local is wanted.
                    if(suggestion.IsLocalVariable) {
                        if(!local && @global) {
                            continue;
                        }
                    } else {
                        if (local && !(@global)) {
                            continue;
                        }
                    }
                } else {
                    if (addVar && !addPortPath) {
                        continue;
                    }
                    // Ports and global links follow the same rule, using IsLocalPortPath in place
                    // of IsLocalVariable.
                    if (suggestion.IsLocalPortPath) {
                        if (!local && @global) {
                            continue;
                        }
                    } else {
                        if (local && !(@global)) {
                            continue;
                        }
                    }
                }
                ListViewItem listViewitem = new ListViewItem(suggestion.Suggestion);
                if (!String.IsNullOrEmpty(suggestion.Comment)) {
                    listViewitem.ToolTipText = suggestion.Suggestion + "\nComment: " + suggestion.Comment;
                }

                if (suggestion.IsVariable) {
                    listViewitem.ImageIndex = 0;
                }
                else if(this.mFunctionBlockPort is InPort) {
                    listViewitem.ImageIndex = 2;
                } else {
                    listViewitem.ImageIndex = 1;
                }
                this.Items.Add(listViewitem);
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Commit changes to textbox.
        /// </summary>
        private void EditTextBox() {
            if (this.TextboxControl != null && this.TextboxShapeElement != null && this.DiagramClientView != null) {
                ((ShapeField)this.ParentPanel.TextField).EditValue(this.TextboxShapeElement, this.DiagramClientView);
                if (this.ParentPanel.TextField != null) {
                    this.ParentPanel.TextField.TriggertByAutoCompleteControls = false;
                }
                if (this.TextboxAfterLeave != null) {
                    if (this.TextboxSelectionStart.HasValue) {
                        if (this.TextboxSelectionLength.HasValue) {
                            this.TextboxControl.Text = this.TextboxAfterLeave;
                            this.TextboxControl.SelectionStart = this.TextboxSelectionStart.Value;
                            this.TextboxControl.SelectionLength = this.TextboxSelectionLength.Value;
                            this.TextboxControl.Location = this.TextboxLocation;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the autocomplete controls from its parent.
        /// </summary>
        internal void RemoveAutoCompleteControls() {
            if (this.DiagramClientView != null) {
                var seluam = this.DiagramClientView.Diagram.ModelElement as SafetyApplication;
                if (seluam != null) {
                    if(seluam.AutoCompleteView != null) {
                        if (mCommentTextBox != null && this.DiagramClientView.Controls.Contains(this.mCommentTextBox)) {
                            this.DiagramClientView.Controls.Remove(mCommentTextBox);
                        }
                        this.DiagramClientView.Controls.Remove(seluam.AutoCompleteView);
                    }
                }
            }
        }

        /// <summary>
        /// Gives the textbox the new text after an click on an listview item.
        /// </summary>
        private void InsertTextAfterClickOnListViewItem(string newName) {
            TextBox textbox = this.TextboxControl;
            string[] variables = textbox.Text.Split(';');
            int markedVariableIndex = -1;
            int charcounter = 0;
            if (variables.Length != 0) {
                foreach (string variable in variables) {
                    markedVariableIndex++;
                    // The bounds are inclusive, so a caret right after a segment counts as inside
                    // it, not in the next one.
                    if (textbox.SelectionStart + textbox.SelectionLength >= charcounter &&
                        textbox.SelectionStart + textbox.SelectionLength <= charcounter + variable.Length) { //Check if the cursor is in an variable
                        break;
                    } else {
                        try {
                            if (textbox.Text.Length >= charcounter + variable.Length + 1 &&
                                textbox.Text.ElementAt(charcounter + variable.Length) == ';') {
                                charcounter++; //Add a char for the ';'
                            }
                        } catch {
                            //Nothing to do
                        }
                        charcounter += variable.Length;
                    }
                }
            }
            // With no ';' the whole text is replaced.
            if(variables.Count() == 1) {
                textbox.Text = newName;
            } else {
                // An empty segment, such as the end of "a;", removes nothing, and the name is
                // inserted at the caret's position.
                if (variables[markedVariableIndex].Length > 0) {
                    if (textbox.Text.Length >= charcounter + variables[markedVariableIndex].Length) {
                        textbox.Text = textbox.Text.Remove(charcounter, variables[markedVariableIndex].Length); //Remove old variable name
                    }
                }
                // Keeps the insert position inside the text so that Insert cannot run past the
                // end.
                if (charcounter > textbox.Text.Length) {
                    charcounter--;
                }
                textbox.Text = textbox.Text.Insert(charcounter, newName); //Inserts the new variable name at the cursor
            }
            textbox.SelectionStart = charcounter + newName.Length; //Move the cursor to the end of the variable
        }

        /// <summary>
        /// Displays the variable comment next to the autocomplete box.
        /// </summary>
        internal void ShowCommentBox(ListViewItem item) {
            if(this.DiagramClientView == null) {
                return;
            }
            if (this.DiagramClientView.Controls.Contains(this.mCommentTextBox)) {
                this.DiagramClientView.Controls.Remove(mCommentTextBox);
            }

            if(item != null && !String.IsNullOrEmpty(item.ToolTipText)) {
                this.mCommentTextBox = new Label();
                this.mCommentTextBox.BorderStyle = BorderStyle.FixedSingle;
                this.mCommentTextBox.AutoSize = true;
                this.mCommentTextBox.Text = item.ToolTipText;
                this.mCommentTextBox.TextAlign = ContentAlignment.TopLeft;
                this.mCommentTextBox.BackColor = Color.Beige;
                this.mCommentTextBox.Location = new Point(this.ParentPanel.Location.X + this.ParentPanel.Bounds.Width,
                                                        this.ParentPanel.Location.Y);

                this.DiagramClientView.Controls.Add(this.mCommentTextBox);
                this.mCommentTextBox.BringToFront();
            }
        }
        #endregion

        /// <summary>
        /// A left click in the client area sets the shared flag, and vertical scrolling clears it,
        /// so a mouse leave after scrolling no longer closes the popup. A mouse leave while the
        /// flag is set clears it and removes the controls.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if (m.Msg == WM_MOUSEACTIVATE) {
                if (this.ParentPanel.TextField != null && (int)m.LParam == MOUSEACTIVATE_LBUTTONDOWN_CLIENT) {
                    this.ParentPanel.TextField.TriggertByAutoCompleteControls = true;
                }
            }
            else if(m.Msg == WM_VSCROLL) {
                if (this.ParentPanel.TextField != null) { 
                    this.ParentPanel.TextField.TriggertByAutoCompleteControls = false;
                }
            } else if(m.Msg == WM_MOUSELEAVE) {
                if (this.ParentPanel.TextField != null && this.ParentPanel.TextField.TriggertByAutoCompleteControls) {
                    this.ParentPanel.TextField.TriggertByAutoCompleteControls = false;
                    this.RemoveAutoCompleteControls();
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Unhooks the three handlers and drops the textbox reference before the base control
        /// disposes.
        /// </summary>
        protected override void Dispose(bool disposing) {
            this.ItemSelectionChanged -= this.AutoCompleteListView_ItemSelectionChanged;
            this.DoubleClick -= this.AutoCompleteListView_DoubleClick;
            this.Click -= this.AutoCompleteListView_Click;
            this.TextboxControl = null;
            base.Dispose(disposing);
        }
    }
}
