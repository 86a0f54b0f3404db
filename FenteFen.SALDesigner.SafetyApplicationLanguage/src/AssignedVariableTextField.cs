/*
 * Adds autocomplete to the in-place editor of a port's assigned-variable text field, and picks the
 * field's background from the port. OnBeginEdit reads the mode from the SafetyApplication's
 * AutoCompleteModeCallback, builds an AutoComplete for the port, creates or reuses a list panel in
 * modes 1 and 3, and hooks key and leave handlers to the editor text box. The text holds variables
 * separated by ';'. AnalyseTextboxText finds the segment under the caret, and the handlers
 * complete it inline (modes above 1) or move the list selection with Up/Down. Three fields carry
 * state between keystrokes; Tb_Leave copies them into the list view, ViewItem reads them back, and
 * OnEndEdit clears them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.AutoComplete;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
        /// <summary>
        /// Text decorator field that adds autocomplete while its text is edited in place; the field
        /// is limited to a maximum width.
        /// </summary>
        internal class AssignedVariableTextField : MaxWidthTextField
        {
        /// <summary>
        /// Set to true by other code when an edit begins or ends because of the autocomplete
        /// controls. While it is true, OnEndEdit leaves the panel in the view and OnBeginEdit
        /// reuses the panel stored on the SafetyApplication. OnBeginEdit sets it back to false in
        /// list modes.
        /// </summary>
        internal bool TriggertByAutoCompleteControls { get; set; }
     
        /// <summary>
        /// Static brushes shared by every instance; GetBackgroundBrush returns one of these two and
        /// never a new brush.
        /// </summary>
        private static readonly SolidBrush mSemiTransparentBackgroundBrush = new SolidBrush(Color.FromArgb(173, Color.White)); //70%
        private static readonly SolidBrush mFullTransparentBackgroundBrush = new SolidBrush(Color.Empty); //0%
      
        /// <summary>
        /// Panel hosting the suggestion list; it is also stored on the SafetyApplication so a later
        /// edit can reuse it.
        /// </summary>
        private AutoCompletePanel mAutoCompletePanel = null;
        /// <summary>
        /// List of suggestions inside the panel. When it is null, the code falls back to
        /// mAutoComplete.Suggestions and skips every list-selection step.
        /// </summary>
        private AutoCompleteListView mAutoCompleteListView = null;
        /// <summary>
        /// Port whose assigned variable is being edited; OnBeginEdit sets it and hands it to
        /// AutoComplete and AutoCompletePanel.
        /// </summary>
        private FunctionBlockPort mFunctionBlockPort = null;

        /// <summary>
        /// Sorted candidate names for the segment under the caret; Up/Down cycle through it. It is
        /// created in OnBeginEdit only when autocomplete is on, and OnEndEdit sets it to null.
        /// </summary>
        private List<String> mPossibleAutoCompleteStrings = null;
        /// <summary>
        /// Text that the code last inserted and selected as a completion, or the selection recorded
        /// on a navigation key; null means no completion is pending.
        /// </summary>
        private string mLastSelectedText = null;
        /// <summary>
        /// Start index in the text box of mLastSelectedText. Navigation only acts while the caret
        /// is still at this index.
        /// </summary>
        private int mLastSelectedStartIndex = 0;
        /// <summary>
        /// Source of suggestions for the port; each entry has a Suggestion string and an
        /// IsLocalVariable flag.
        /// </summary>
        private AutoComplete mAutoComplete = null;
      

        /// <summary>
        /// Copies the prototype and its own MaxWidth. FillBackground is set so the brush from
        /// GetBackgroundBrush is painted.
        /// </summary>
        public AssignedVariableTextField(MaxWidthTextField prototype): base(prototype, prototype.MaxWidth)
        {
            FillBackground = true;
        }
        
        public AssignedVariableTextField(TextField prototype, float maxWidth): base(prototype, maxWidth)
        {
            FillBackground = true;
        }

        /// <summary>
        /// Sets up autocomplete for one edit session. Mode 0 or no mode returns before any state is
        /// created, so the key handlers are never attached.
        /// </summary>
        protected override void OnBeginEdit(DiagramItemEventArgs e)
        {

            base.OnBeginEdit(e);
            // The guards below stop quietly when the diagram or its SafetyApplication is missing;
            // no handlers are attached in those cases.
            if (e.DiagramItem == null) return;
            if (e.DiagramItem.Diagram == null) return;
            SafetyApplication sapp = e.DiagramItem.Diagram.ModelElement as SafetyApplication;
            if (sapp == null) return;
            //No autocomplete
            if (!sapp.AutoCompleteModeCallback().HasValue || sapp.AutoCompleteModeCallback().Value == 0) return;
            // In mode 2 there is no list view, so later steps fall back to
            // mAutoComplete.Suggestions.
            if (sapp.AutoCompleteModeCallback().Value == 2) mAutoCompleteListView = null;
 
            mPossibleAutoCompleteStrings = new List<string>();
            // The text field's shape has a parent shape whose model element is the edited port.
            mFunctionBlockPort = e.DiagramItem.Shape.ParentShape.ModelElement as FunctionBlockPort;
            mAutoComplete = new AutoComplete(mFunctionBlockPort);

            // The editor is fetched before the panel is built, because ShowAutoCompleteView places
            // the panel under it and the handlers are attached to it.
            Control activeInPlaceEditor = GetActiveInPlaceEditor(e.DiagramItem.Shape, e.DiagramClientView);


            if (sapp.AutoCompleteModeCallback().Value == 1 || sapp.AutoCompleteModeCallback().Value == 3) //ListBox mode
            {
                // A new panel is built unless one is already stored and this edit was started by
                // the autocomplete controls. In that case the stored panel is reused as it stands.
                if (sapp.AutoCompleteView == null || !TriggertByAutoCompleteControls)
                {
                    mAutoCompletePanel = new AutoCompletePanel(this, mFunctionBlockPort, mAutoComplete);
                    mAutoCompletePanel.SuspendLayout();
                    mAutoCompleteListView = mAutoCompletePanel.AutoCompleteListView;

                    // An empty list ends setup here: the panel is not stored on the
                    // SafetyApplication, and no key handlers are attached for this edit.
                    if (mAutoCompleteListView.Items.Count == 0) return;

                    mAutoCompleteListView.TextboxShapeElement = e.DiagramItem.Shape;
                    mAutoCompleteListView.DiagramClientView = e.DiagramClientView;
                    mAutoCompletePanel.Controls.Add(mAutoCompleteListView);
                    // Storing the panel on the SafetyApplication lets OnEndEdit remove it, and
                    // lets the next edit reuse it.
                    sapp.AutoCompleteView = mAutoCompletePanel;

                }
                else
                {
                    mAutoCompletePanel = sapp.AutoCompleteView;
                }

                // Adds the panel to the view under the editor, unless it is already there, and
                // selects the list item matching the current text.
                ShowAutoCompleteView(sapp, e.DiagramClientView, (TextBox)activeInPlaceEditor);
                TriggertByAutoCompleteControls = false;
            }
            // Handlers are attached on every begin-edit; Tb_Leave detaches them, so they do not
            // pile up across edits.
            if (activeInPlaceEditor != null)
            {
                activeInPlaceEditor.Leave += Tb_Leave;
                activeInPlaceEditor.KeyDown += Tb_KeyDown;
                activeInPlaceEditor.KeyUp += Tb_KeyUp;
                // The list view keeps a link to the editor's text box so the list side can write
                // into it.
                if (mAutoCompleteListView != null) mAutoCompleteListView.TextboxControl = activeInPlaceEditor as TextBox;
            }
        }

        /// <summary>
        /// Clears the per-edit completion state, then removes the comment box and the panel from
        /// the view, unless this edit ended because of the autocomplete controls.
        /// </summary>
        protected override void OnEndEdit(DiagramItemEventArgs e)
        {
            mLastSelectedText = null;
            mLastSelectedStartIndex = 0;
            mPossibleAutoCompleteStrings = null;
            mFunctionBlockPort = null;
            SafetyApplication sapp = e.DiagramClientView.Diagram.ModelElement as SafetyApplication;
            // While TriggertByAutoCompleteControls is true the panel stays in the view, so the
            // next OnBeginEdit can reuse it without rebuilding.
            if (sapp != null && sapp.AutoCompleteView != null && !TriggertByAutoCompleteControls)
            {
                if (sapp.AutoCompleteView.AutoCompleteListView != null && sapp.AutoCompleteView.AutoCompleteListView.AutoCompleteCommentTextBox != null)
                {
                    if (e.DiagramClientView.Controls.Contains(sapp.AutoCompleteView.AutoCompleteListView.AutoCompleteCommentTextBox))
                    {
                        e.DiagramClientView.Controls.Remove(sapp.AutoCompleteView.AutoCompleteListView.AutoCompleteCommentTextBox);
                    }
                }
                if (e.DiagramClientView.Controls.Contains(sapp.AutoCompleteView))
                {
                    e.DiagramClientView.Controls.Remove(sapp.AutoCompleteView);
                }
                TriggertByAutoCompleteControls = false;
            }

            // The base call runs last, after the view has been cleaned up.
            base.OnEndEdit(e);
        }

        /// <summary>
        /// Runs when the editor loses focus. It copies the text, caret, selection and candidates
        /// into the list view so ViewItem can restore them later, then detaches all three handlers.
        /// </summary>
        private void Tb_Leave(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                // The snapshot is taken only when the text box can still take focus and a list
                // view exists.
                if (tb.CanFocus && mAutoCompleteListView != null)
                {
                    mAutoCompleteListView.TextboxAfterLeave = tb.Text;
                    mAutoCompleteListView.TextboxSelectionStart = tb.SelectionStart;
                    mAutoCompleteListView.TextboxSelectionLength = tb.SelectionLength;
                    mAutoCompleteListView.TextboxSelectedText = mLastSelectedText;
                    mAutoCompleteListView.TextboxLocation = tb.Location;
                    mAutoCompleteListView.TextboxSuggestions = mPossibleAutoCompleteStrings;
                }
                tb.KeyUp -=Tb_KeyUp;
                tb.Leave -= Tb_Leave;
                tb.KeyDown -= Tb_KeyDown;
            }
          
        }

        /// <summary>
        /// Catches Up and Down before the text box acts on them and routes them to
        /// ManageNavigation.
        /// </summary>
        private void Tb_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null) return;

            DiagramClientView dcv = tb.Parent as DiagramClientView;
            if (dcv == null || dcv.Diagram == null) return;

            SafetyApplication sapp = dcv.Diagram.ModelElement as SafetyApplication;
            if (sapp == null) return;

            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up )
            {

                ManageNavigation(e, tb, sapp);
                // Marking the key handled keeps the text box from also handling the arrow.
                e.Handled = true;
            }

        }

        /// <summary>
        /// Decides per released key what to do. Ctrl+Space opens the list and may insert a
        /// suggestion. Navigation, modifier and function keys only record the caret and selection.
        /// Any other key counts as typing and calls AppendSelectedText.
        /// </summary>
        private void Tb_KeyUp(object sender, KeyEventArgs e)
        {

            TextBox tb = sender as TextBox;
            if (tb == null) return;

            DiagramClientView dcv = tb.Parent as DiagramClientView;
            if (dcv == null || dcv.Diagram == null) return;

            SafetyApplication sapp = dcv.Diagram.ModelElement as SafetyApplication;
            if (sapp == null) return;

            if ((e.Modifiers & Keys.Control) == Keys.Control && e.KeyCode == Keys.Space)
            {
                ShowAutoCompleteView(sapp, dcv, tb);
                //Suggest mode
                if (sapp.AutoCompleteModeCallback().Value < 2) return;
                // This search matches only a segment that is whitespace of length one or more and
                // contains the caret. Example: "a; " with the caret at 3 splits into "a" and " ".
                // After "a", tbIndex steps over ';' to 2; the caret lies in (2, 3], so atIndex
                // becomes true.
                var splittedStrings = tb.Text.Split(';');
                bool atIndex = false;
                if (splittedStrings.Length > 0)
                {
                    int tbIndex = 0;
                    foreach (var item in splittedStrings)
                    {
                        if (string.IsNullOrEmpty(item.Trim()) && tb.SelectionStart > tbIndex && tb.SelectionStart <= tbIndex + item.Length)
                        {
                            atIndex = true;
                            break;
                        }
                        try
                        {
                            // Moves tbIndex past the ';' that follows the segment, so tbIndex
                            // marks where the next segment starts.
                            if (tb.Text.Length >= (tbIndex + item.Length + 1) && tb.Text.ElementAt(tbIndex + item.Length) == ';')
                            {
                                tbIndex++;
                            }
                        }
                        catch { }
                        tbIndex += item.Length;
                    }
                }
                // The caret is on a blank segment, so the first sorted candidate is inserted
                // there. In the example above, the caret moves back to 2 and candidate s is
                // inserted. Trim turns "a;s " into "a;s", and s is then selected.
                if (atIndex)
                {

                    mPossibleAutoCompleteStrings.Clear();
                    if (mAutoCompleteListView != null)
                    {
                        foreach (ListViewItem item in mAutoCompleteListView.Items)
                        {
                            mPossibleAutoCompleteStrings.Add(item.Text);
                        }
                        // Candidates come from the visible list when there is one, otherwise from
                        // all suggestions. In both cases they are sorted.
                        mPossibleAutoCompleteStrings = mPossibleAutoCompleteStrings.OrderBy(i => i).ToList();
                    }
                    else
                    {
                        mPossibleAutoCompleteStrings.AddRange(mAutoComplete.Suggestions.Select(i => i.Suggestion).OrderBy(i => i));
                    }

                    if (!mPossibleAutoCompleteStrings.Any()) return;
                    // Inserting one character to the left puts the candidate right after the ';'
                    // and not after the blank.
                    if (tb.SelectionStart > 0)
                    {
                        tb.SelectionStart--;

                    }
                    mLastSelectedStartIndex = tb.SelectionStart;
                    String unionString = mPossibleAutoCompleteStrings.First();
                    tb.Text = tb.Text.Insert(mLastSelectedStartIndex, unionString).Trim();
                    tb.Select(mLastSelectedStartIndex, unionString.Length);
                    mLastSelectedText = unionString;

                    if (sapp.AutoCompleteModeCallback().Value == 1 || sapp.AutoCompleteModeCallback().Value == 3)
                    {
                        SelectInAutoCompleteListView(unionString);
                    }
                    return;
                }
                else if (tb.SelectionStart > 0)
                {
                    // The caret is not on a blank segment: it moves one character left, and the
                    // segment text so far is completed as if typed.
                    tb.SelectionStart--;
                    AppendSelectedText(tb, sapp, dcv);
                }
            }
            else if ((e.Modifiers & Keys.Control) == Keys.Control || e.KeyData == Keys.Delete || e.KeyData == Keys.Back
                || e.KeyData == Keys.ControlKey || e.KeyData == Keys.ShiftKey
                || e.KeyData == Keys.Right || e.KeyData == Keys.Left || e.KeyData == Keys.Space || (e.KeyData >= Keys.F1 && e.KeyData <= Keys.F24)
                || e.KeyData == Keys.Oemcomma || e.KeyData == Keys.PrintScreen || e.KeyData == Keys.Scroll || e.KeyData == Keys.Pause || e.KeyData == Keys.Insert
                || e.KeyData == Keys.Home || e.KeyData == Keys.PageUp || e.KeyData == Keys.PageDown || e.KeyData == Keys.PageDown || e.KeyData == Keys.End
                || e.KeyData == Keys.PageDown || e.KeyData == Keys.NumLock || e.KeyData == Keys.CapsLock || e.KeyData == Keys.Menu || e.KeyData == Keys.RWin
                || e.KeyData == Keys.LWin || e.KeyData == (Keys.LButton | Keys.ShiftKey | Keys.Alt) || e.KeyData == Keys.Apps
                || e.KeyData == (Keys.MButton | Keys.Back | Keys.Shift | Keys.Space | Keys.F17 | Keys.ShiftKey))
            {
                // These keys do not change the variable being typed, so only the caret and the
                // current selection are recorded for later navigation.
                mLastSelectedStartIndex = tb.SelectionStart;
                mLastSelectedText = tb.SelectedText;
            }
            else
            {
                // Any other key is treated as typing, and the segment under the caret is completed
                // again.
                AppendSelectedText(tb, sapp, dcv);
            }
        }

        /// <summary>
        /// Handles Up/Down. Mode 1 goes straight to list navigation. Other modes first check that a
        /// recorded completion is still at the caret. With nothing recorded and no candidates, the
        /// first candidate (Down) or the last (Up) is inserted. With a recorded completion it is
        /// swapped for its neighbour, or list navigation is used instead.
        /// </summary>
        private void ManageNavigation(KeyEventArgs e, TextBox tb, SafetyApplication sapp)
        {
            

            int indexVar = -1;
            int tbIndex = 0;
            bool selectFromListBox = false;
            // indexVar is the segment under the caret, and tbIndex is where that segment starts in
            // the text.
            var newValueSemicolaSplitted = AnalyseTextboxText(tb, out indexVar, out tbIndex);

            if (sapp.AutoCompleteModeCallback().Value == 1 )//Suggest mode only
            {
                Navigation_SuggestMode(e.KeyCode,  sapp, newValueSemicolaSplitted, tbIndex, indexVar, tb);
                return;
            }

            if (newValueSemicolaSplitted.Count() == 0)
            {
                mLastSelectedText = null;
                mPossibleAutoCompleteStrings.Clear();
            }
            else
            {
                var editVarName = newValueSemicolaSplitted[indexVar].Trim();

                // A blank segment drops any pending completion, so the branch below can insert a
                // fresh candidate.
                if (string.IsNullOrEmpty(editVarName))
                {
                    mLastSelectedText = null;
                    mPossibleAutoCompleteStrings.Clear();
                }
                else
                {
                    // In mode 3, a segment equal to the selected text is taken as the current
                    // completion. With nothing selected, a segment that exactly matches a
                    // suggestion is accepted as chosen from the list: the caret moves to its end
                    // and all candidates are reloaded.
                    if(sapp.AutoCompleteModeCallback().Value == 3)
                    {

                        if(editVarName.CompareTo(tb.SelectedText) == 0)
                        {
                            mLastSelectedText = editVarName;
                        }
                        else if (String.IsNullOrEmpty(tb.SelectedText) && mAutoComplete.Suggestions.Any(i => i.Suggestion.CompareTo(editVarName) == 0))
                        {
                            selectFromListBox = true;//accepta selectie de la tastatura
                            mLastSelectedText = editVarName;
                            mLastSelectedStartIndex = tbIndex + newValueSemicolaSplitted[indexVar].Length; //setez selectionStart pentru ca nu exista alte sugestii
                            tb.SelectionStart = mLastSelectedStartIndex;
                            mPossibleAutoCompleteStrings.Clear();
                            if (mAutoCompleteListView != null)
                            {

                                foreach (ListViewItem item in mAutoCompleteListView.Items)
                                {
                                    mPossibleAutoCompleteStrings.Add(item.Text);
                                }
                                mPossibleAutoCompleteStrings = mPossibleAutoCompleteStrings.OrderBy(i => i).ToList();
                            }
                            else
                            {
                                mPossibleAutoCompleteStrings.AddRange(mAutoComplete.Suggestions.Select(i => i.Suggestion).OrderBy(i => i));
                            }

                        }
                       


                    }
                    else if(String.IsNullOrEmpty(tb.SelectedText) && mAutoComplete.Suggestions.Any(i => i.Suggestion.CompareTo(editVarName) == 0))
                    {
                        return;
                    }
                  
                    // Without a recorded completion, or with the caret moved away from where it
                    // was recorded, the key does nothing.
                    if (mLastSelectedText == null)
                    {
                        return;
                    }
                    if (tb.SelectionStart != mLastSelectedStartIndex)
                    {
                        return;
                    }
                }


            }


            //Afisez toate variabilele posibile
            if (mLastSelectedText == null && !mPossibleAutoCompleteStrings.Any())
            {
                // Nothing is recorded and no candidates exist: the full sorted list is loaded, and
                // the key picks its first or last entry.
                mPossibleAutoCompleteStrings.Clear();
                if (mAutoCompleteListView != null)
                {
                    foreach (ListViewItem item in mAutoCompleteListView.Items)
                    {
                        mPossibleAutoCompleteStrings.Add(item.Text);
                    }
                    mPossibleAutoCompleteStrings = mPossibleAutoCompleteStrings.OrderBy(i => i).ToList();
                }
                else
                {
                    mPossibleAutoCompleteStrings.AddRange(mAutoComplete.Suggestions.Select(i => i.Suggestion).OrderBy(i => i));
                }
                if (!mPossibleAutoCompleteStrings.Any()) return;
                string insertString = string.Empty;
                int selectedStartIndex = tb.SelectionStart;
                mLastSelectedStartIndex = selectedStartIndex;
                //Suggest mode
                if (e.KeyCode == Keys.Down)
                {
                    insertString = mPossibleAutoCompleteStrings.First();

                }
                else if (e.KeyCode == Keys.Up)
                {
                    insertString = mPossibleAutoCompleteStrings.Last();
                }

                // The candidate is inserted at the caret and left selected, so the next Up/Down
                // can replace it.
                tb.Text = tb.Text.Insert(selectedStartIndex, insertString);
                tb.Select(selectedStartIndex, insertString.Length);
                mLastSelectedText = insertString;

                if (sapp.AutoCompleteModeCallback().Value == 1 || sapp.AutoCompleteModeCallback().Value == 3)
                {
                    SelectInAutoCompleteListView(insertString);
                }
            }
            else if (!string.IsNullOrEmpty(mLastSelectedText) && mPossibleAutoCompleteStrings.Count > 0) //dupa ce am selectat o posibilitate
            {
                // Finds the list item drawn with the highlight colour, meaning the one currently
                // selected in the list.
                string listItem = null; 
                if (mAutoCompleteListView != null)
                {
                    foreach (ListViewItem item in mAutoCompleteListView.Items)
                    {
                        if (item.BackColor == SystemColors.Highlight)
                        {
                            listItem = item.Text;
                            break;
                        }
                    }

                    // When the recorded completion matches the list, or is one of the candidates,
                    // moving through the list takes over from inline cycling.
                    if (selectFromListBox || mLastSelectedText.CompareTo(listItem) == 0 || mPossibleAutoCompleteStrings.Any(i => i.CompareTo(mLastSelectedText) == 0))
                    {
                        Navigation_SuggestMode(e.KeyCode, sapp, newValueSemicolaSplitted, tbIndex, indexVar, tb);

                        return;
                    }
                }

                // Guards: the recorded text, or its start, no longer fits in the text box after
                // further typing.
                int textboxCurrentLenght = tb.Text.Length;
                //if operator has written in tb then mLastSelected is no more relevant
                if (mLastSelectedText.Length > textboxCurrentLenght)
                {
                    return;
                }
                if (mLastSelectedStartIndex + 1 > textboxCurrentLenght)
                {
                    return;
                }

                // Finds the full candidate that ends with the inserted part and with which the
                // segment ends. Example: after "Speed" was inserted to form "Motor.Speed", this
                // finds "Motor.Speed".
                string newSelectedText = mPossibleAutoCompleteStrings.FirstOrDefault(i => i.EndsWith(mLastSelectedText) && newValueSemicolaSplitted[indexVar].Trim().EndsWith(i));
                if (string.IsNullOrEmpty(newSelectedText))
                {
                    if (mAutoCompleteListView != null)
                    {
                        // Fallback used only with a list view: the recorded text itself counts
                        // when it is a full suggestion.
                        if (mAutoComplete.Suggestions.Any(i => i.Suggestion.CompareTo(mLastSelectedText) == 0))
                        {
                            newSelectedText = mLastSelectedText;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // Steps from the found candidate. Down past the last entry wraps to the first; Up
                // before the first wraps to the last.
                int lastSelectedStringIndex = mPossibleAutoCompleteStrings.IndexOf(newSelectedText);


                string insertString = string.Empty;
                if (e.KeyCode == Keys.Down)
                {
                    //Din final in nou
                    if (lastSelectedStringIndex == mPossibleAutoCompleteStrings.Count - 1)
                    {
                        insertString = mPossibleAutoCompleteStrings[0];
                    }
                    else
                    {
                        lastSelectedStringIndex++;
                        if (lastSelectedStringIndex > mPossibleAutoCompleteStrings.Count - 1)
                        {
                            insertString = mPossibleAutoCompleteStrings.Last();
                        }
                        else
                        {
                            insertString = mPossibleAutoCompleteStrings[lastSelectedStringIndex];
                        }
                    }
                }
                else if (e.KeyCode == Keys.Up)
                {
                    //Din primul in ultimul
                    if (lastSelectedStringIndex == 0)
                    {
                        insertString = mPossibleAutoCompleteStrings.Last();
                    }
                    else
                    {
                        lastSelectedStringIndex--;
                        if (lastSelectedStringIndex < 0)
                        {
                            insertString = mPossibleAutoCompleteStrings[0];
                        }
                        else
                        {
                            insertString = mPossibleAutoCompleteStrings[lastSelectedStringIndex];
                        }
                    }

                }

                if (sapp.AutoCompleteModeCallback().Value == 1 || sapp.AutoCompleteModeCallback().Value == 3)
                {
                    SelectInAutoCompleteListView(insertString);
                }

                //Gata completarea
                string subPrefix = insertString.Substring(0, (newSelectedText.Length - mLastSelectedText.Length));
                // Drops as many leading characters as the found candidate has before the inserted
                // part. Example: "Motor.Speed" minus "Speed" leaves 6, so the next candidate
                // "Motor.Start" becomes "Start".
                insertString = insertString.Substring(subPrefix.Length);
                // Ensures the recorded range still lies inside the text before it is removed.
                if (tb.Text.Length < mLastSelectedStartIndex + mLastSelectedText.Length)
                {
                    return;
                }
                // The old inserted part is replaced by the new one, which stays selected with its
                // start unchanged, so the next key can cycle again.
                tb.Text = tb.Text.Remove(mLastSelectedStartIndex, mLastSelectedText.Length);
                tb.Text = tb.Text.Insert(mLastSelectedStartIndex, insertString);
                tb.Select(mLastSelectedStartIndex, insertString.Length);
                mLastSelectedText = insertString;
            }

            else if (!string.IsNullOrEmpty(mLastSelectedText) && mPossibleAutoCompleteStrings.Count == 0)
            {
                // A completion is recorded but there are no candidates, so moving through the list
                // picks the next entry.
                Navigation_SuggestMode(e.KeyCode, sapp, newValueSemicolaSplitted, tbIndex, indexVar, tb);
            }
           
        }

        /// <summary>
        /// Moves the list selection one step and writes the chosen name over the segment under the
        /// caret. It runs only with a list view in mode 1 or 3, and it rebuilds
        /// mPossibleAutoCompleteStrings from all list items.
        /// </summary>
        private void Navigation_SuggestMode(Keys keys, SafetyApplication sapp, String[] newValueSemicolaSplitted, int tbIndex, int indexVar, TextBox tb)
        {
            if (mAutoCompleteListView == null) return;
            if (sapp.AutoCompleteModeCallback().Value != 1 && sapp.AutoCompleteModeCallback().Value != 3) return;
            mPossibleAutoCompleteStrings.Clear();
            string itemVarName = null;
            // When several items carry the highlight colour, the last one wins. A segment that
            // exactly matches a list entry overrides it.
            foreach (ListViewItem item in mAutoCompleteListView.Items)
            {
                if (item.BackColor == SystemColors.Highlight)
                {
                    itemVarName = item.Text;
                }
                mPossibleAutoCompleteStrings.Add(item.Text);
            }
            mPossibleAutoCompleteStrings = mPossibleAutoCompleteStrings.OrderBy(i => i).ToList();

            if (mPossibleAutoCompleteStrings.Contains(newValueSemicolaSplitted[indexVar].Trim()))
            {
                itemVarName = newValueSemicolaSplitted[indexVar].Trim();
            }
            bool dateSchimbate = false;
            // With no starting item, the first entry (Down) or the last (Up) is used, and
            // dateSchimbate makes the step below land on that end instead of moving past it.
            if (String.IsNullOrEmpty(itemVarName))
            {
                if (keys == Keys.Down)
                {
                    itemVarName = mPossibleAutoCompleteStrings[0];
                }
                else
                {
                    itemVarName = mPossibleAutoCompleteStrings.Last();
                }
                dateSchimbate = true;
            }
            // Wraps at both ends of the sorted list. Example: the list is a, b, c and the current
            // entry is c; Down gives a.
            String newVariableName = mPossibleAutoCompleteStrings.FirstOrDefault(i => itemVarName.CompareTo(i) == 0);
            int lastSelectedStringIndex = mPossibleAutoCompleteStrings.IndexOf(newVariableName);
            string insertString = string.Empty;
            if (keys == Keys.Down)
            {
                //Din final in nou
                if ((lastSelectedStringIndex == mPossibleAutoCompleteStrings.Count - 1) | dateSchimbate)
                {
                    insertString = mPossibleAutoCompleteStrings[0];
                }
                else
                {
                    lastSelectedStringIndex++;
                    insertString = mPossibleAutoCompleteStrings[lastSelectedStringIndex];
                }
            }
            else if (keys == Keys.Up)
            {
                //Din primul in ultimul
                if ((lastSelectedStringIndex == 0 )| dateSchimbate)
                {
                    insertString = mPossibleAutoCompleteStrings.Last();
                }
                else
                {
                    lastSelectedStringIndex--;
                    insertString = mPossibleAutoCompleteStrings[lastSelectedStringIndex];
                }

            }

            // A single segment is replaced whole. Otherwise the segment, with its surrounding
            // blanks, is removed at tbIndex and the name is inserted there. Example: "a;b" with
            // the caret on b and Down to c gives "a;c".
            if (newValueSemicolaSplitted.Count() == 1)
            {
                tb.Text = insertString;
            }
            else
            {
                if (newValueSemicolaSplitted[indexVar].Length > 0 && tb.Text.Length >= tbIndex + newValueSemicolaSplitted[indexVar].Length)
                {
                    tb.Text = tb.Text.Remove(tbIndex, newValueSemicolaSplitted[indexVar].Length);
                }
                // Keeps the insert index inside the text.
                if(tbIndex > tb.Text.Length)
                {
                    tbIndex--;
                }
                tb.Text = tb.Text.Insert(tbIndex, insertString);
            }

            
            // The caret goes after the inserted name; in mode 3 the name is also selected, so a
            // later key can replace it.
            tb.SelectionStart = (tbIndex + insertString.Length);

            if(sapp.AutoCompleteModeCallback().Value == 3)
            {
                mLastSelectedText = insertString;
                mLastSelectedStartIndex = tb.SelectionStart - insertString.Length;
                tb.Select(mLastSelectedStartIndex, insertString.Length); 
            }

          

            SelectInAutoCompleteListView(insertString);
        }

        /// <summary>
        /// Shows the panel and selects the item matching the editor's whole current text.
        /// </summary>
        private void ShowAutoCompleteView(SafetyApplication sapp, DiagramClientView dcv, TextBox tb)
        {
            ShowAutoCompleteView(sapp, dcv, tb, tb != null ? tb.Text : null);
        }

        /// <summary>
        /// Shows the panel only when a list view exists, the mode is 1 or 3, and the panel is not
        /// already in the view.
        /// </summary>
        private void ShowAutoCompleteView(SafetyApplication sapp, DiagramClientView dcv, TextBox tb, string selectedText)
        {
            if (mAutoCompleteListView != null && sapp != null && dcv != null && tb != null && (sapp.AutoCompleteModeCallback().Value == 1 || sapp.AutoCompleteModeCallback().Value == 3) 
                && !dcv.Controls.Contains(mAutoCompletePanel))
            {
                
                mAutoCompletePanel.Height = mAutoCompleteListView.Height + 22; // #22 e inaltimea textbox+ 2
                mAutoCompletePanel.Width = mAutoCompleteListView.Width;
                mAutoCompletePanel.Location = new Point(tb.Location.X, tb.Location.Y + tb.Bounds.Height + 2);
                // Scrolls the diagram so the panel's area, converted to world coordinates, is
                // visible.
                dcv.EnsureVisible(dcv.DeviceToWorld(mAutoCompletePanel.Bounds), DiagramClientView.EnsureVisiblePreferences.SmallChange);
                // Set again after EnsureVisible, so the panel is placed from the editor's position
                // as it stands after any scroll.
                mAutoCompletePanel.Location = new Point(tb.Location.X, tb.Location.Y + tb.Bounds.Height + 2);
                dcv.Controls.Add(mAutoCompletePanel);
  
                // Matches the SuspendLayout call made when OnBeginEdit built the panel.
                mAutoCompletePanel.ResumeLayout(true);
                mAutoCompletePanel.BringToFront();
               
                SelectInAutoCompleteListView(selectedText);

            }
        }

        /// <summary>
        /// Completes the segment under the caret after typing. A segment that is already a full
        /// suggestion only updates the list selection. Otherwise the candidates that start with the
        /// typed text are gathered, and in modes above 1 the rest of the first candidate is
        /// inserted and selected.
        /// </summary>
        private void AppendSelectedText(TextBox tb, SafetyApplication sapp, DiagramClientView dcv)
        {
            int indexVar = -1;
            int indexText = 0;
            var arrStr = AnalyseTextboxText(tb, out indexVar, out indexText);

            // A blank segment returns without any change.
            String newSelectedText = arrStr[indexVar].Trim();
            //daca e gol operatorul a scris ';'
            if (string.IsNullOrEmpty(newSelectedText))
            {
                return;
            }
            // Dotted names are cut at the first dotted part that starts with the typed text.
            // Example: typed "A.B" and suggestion "A.B.C": "A" does not start with "A.B", "A.B"
            // does, so "A.B" is kept. Local variables are kept whole.
            List<string> distinctSuggestions = new List<string>();
            foreach (var item in mAutoComplete.Suggestions)
            {
                String suggestion = item.Suggestion;
                if (item.IsLocalVariable)
                {
                    distinctSuggestions.Add(suggestion);
                }
                else
                {
                    var splittedSuggesitions = suggestion.Split('.');
                    var concatSuggestion = splittedSuggesitions[0];
                    for (int i = 1; i < splittedSuggesitions.Length; i++)
                    {
                        if (concatSuggestion.StartsWith(newSelectedText))
                        {
                            break;
                        }
                        else
                        {
                            concatSuggestion += "." + splittedSuggesitions[i];
                        }
                    }
                    if (!distinctSuggestions.Contains(concatSuggestion))
                    {
                        distinctSuggestions.Add(concatSuggestion);
                    }

                }

            }
            // The typed segment equals a suggestion, so there is nothing to insert. The recorded
            // text is updated only when nothing is selected.
            if (distinctSuggestions.Any(i => i.CompareTo(newSelectedText) == 0))//suggestion is complete
            {
                mLastSelectedStartIndex = tb.SelectionStart;
                if (tb.SelectionLength == 0) mLastSelectedText = newSelectedText;//nu fac nimic pentru ca s-a apasat cu space si s-a pierdut selected text

                if (sapp.AutoCompleteModeCallback().Value == 1 || sapp.AutoCompleteModeCallback().Value == 3)
                {
                    if (mAutoCompletePanel != null && !dcv.Controls.Contains(mAutoCompletePanel))
                    {
                        ShowAutoCompleteView(sapp, dcv, tb, newSelectedText);
                    }
                    else
                    {
                        SelectInAutoCompleteListView(newSelectedText);
                    }
                }
                return;
            }

            //Daca pana aici inseamna ca inca nu am terminat de scris suggestia - cauta suggestii dupa DisplayName si le afiseaza
            mPossibleAutoCompleteStrings.Clear();
            // Candidates must start with the typed text but not equal it, and are cut at dotted
            // parts as above. Example: typed "A." and list item "A.B.C" give the candidate "A.B".
            if (mAutoCompleteListView != null)
            {
                foreach (ListViewItem itemList in mAutoCompleteListView.Items)
                {
                    String suggestion = itemList.Text;
                    // Matching is case-sensitive by default; mode 1 only selects in the list and
                    // inserts no text, so it ignores case.
                    StringComparison strCompMode = StringComparison.CurrentCulture; //sensitive to all
                    if (sapp.AutoCompleteModeCallback().Value == 1)
                    {
                        strCompMode = StringComparison.CurrentCultureIgnoreCase;
                    }
                    if (suggestion.StartsWith(newSelectedText, strCompMode) && newSelectedText.CompareTo(suggestion) != 0)
                    {
                        var splittedSuggesitions = suggestion.Split('.');
                        var concatSuggestion = splittedSuggesitions[0];
                        for (int i = 1; i < splittedSuggesitions.Length; i++)
                        {

                            if (concatSuggestion.StartsWith(newSelectedText, strCompMode))
                            {
                                break;
                            }
                            else
                            {
                                concatSuggestion += "." + splittedSuggesitions[i];
                            }

                        }
                        if (!mPossibleAutoCompleteStrings.Contains(concatSuggestion))
                        {
                            mPossibleAutoCompleteStrings.Add(concatSuggestion);
                        }

                    }
                }
                mPossibleAutoCompleteStrings = mPossibleAutoCompleteStrings.OrderBy(i => i).ToList();


            }
            else
            {
                // Without a list view, matching always uses the current culture and is
                // case-sensitive.
                foreach (var item in mAutoComplete.Suggestions)
                {
                    String suggestion = item.Suggestion;
                    if (item.IsLocalVariable)
                    {
                        if (suggestion.StartsWith(newSelectedText) && newSelectedText.CompareTo(suggestion) != 0)
                            mPossibleAutoCompleteStrings.Add(suggestion);
                    }
                    else if (suggestion.StartsWith(newSelectedText) && newSelectedText.CompareTo(suggestion) != 0)
                    {
                        var splittedSuggesitions = suggestion.Split('.');
                        var concatSuggestion = splittedSuggesitions[0];
                        for (int i = 1; i < splittedSuggesitions.Length; i++)
                        {

                            if (concatSuggestion.StartsWith(newSelectedText))
                            {
                                break;
                            }
                            else
                            {
                                concatSuggestion += "." + splittedSuggesitions[i];
                            }

                        }
                        if (!mPossibleAutoCompleteStrings.Contains(concatSuggestion))
                        {
                            mPossibleAutoCompleteStrings.Add(concatSuggestion);
                        }

                    }
                }
                mPossibleAutoCompleteStrings = mPossibleAutoCompleteStrings.OrderBy(i => i).ToList();
            }

         
            
            var firstDisplayName = mPossibleAutoCompleteStrings.FirstOrDefault();
            if (!string.IsNullOrEmpty(firstDisplayName))
            {
                if (sapp.AutoCompleteModeCallback().Value > 1)
                {
                    // Only the part after the typed text is inserted. Example: typed "A." and
                    // candidate "A.B" insert "B" and leave it selected.
                    var restOfDisplayNameToComplete = firstDisplayName.Substring(arrStr[indexVar].Trim().Length);
                    var selIndexStart = tb.SelectionStart;
                    // A caret anywhere other than the end of the segment's text, trailing blanks
                    // excluded, is moved there before inserting.
                    if (selIndexStart < indexText + arrStr[indexVar].TrimEnd().Length || selIndexStart > indexText + arrStr[indexVar].TrimEnd().Length)
                    {
                        selIndexStart = indexText + arrStr[indexVar].TrimEnd().Length;
                    }
                    tb.Text = tb.Text.Insert(selIndexStart, restOfDisplayNameToComplete).Trim();
                    tb.Select(selIndexStart, restOfDisplayNameToComplete.Length);
                    mLastSelectedStartIndex = tb.SelectionStart;
                    mLastSelectedText = restOfDisplayNameToComplete;
                }

                // In modes 1 and 3 the panel is shown if it is not in the view yet, and the list
                // selection follows the first candidate.
                if (sapp.AutoCompleteModeCallback().Value == 1 || sapp.AutoCompleteModeCallback().Value == 3)
                {
                    if (mAutoCompletePanel != null && !dcv.Controls.Contains(mAutoCompletePanel))
                    {
                        ShowAutoCompleteView(sapp, dcv, tb, firstDisplayName);
                    }
                    else
                    {
                        SelectInAutoCompleteListView(firstDisplayName);
                    }

                }
                
            }
            else
            {
                // No candidate matched, so the pending completion is dropped.
                mLastSelectedText = null;

            }
        }

        /// <summary>
        /// Called from outside this class with the editor and application; it runs only in modes 1
        /// and 3. It selects the list item for the segment under the caret and restores the state
        /// that Tb_Leave stored in the list view.
        /// </summary>
        internal void ViewItem(TextBox tb, SafetyApplication sapp)
        {
            if (sapp.AutoCompleteModeCallback().Value != 1 && sapp.AutoCompleteModeCallback().Value != 3) return;
            mPossibleAutoCompleteStrings.Clear();
            int indexVar = -1;
            var arrStr = AnalyseTextboxText(tb, out indexVar);

            String newSelectedText = arrStr[indexVar].Trim();
            if (string.IsNullOrEmpty(newSelectedText))
            {
                return;
            }
            // Counts the segments whose trimmed text appears inside the selection. When two or
            // more do, the list selection is left alone.
            int numVarInSelectedText = 0;
            if (!string.IsNullOrEmpty(tb.SelectedText))
            {
                foreach (var str in arrStr)
                {
                    if (tb.SelectedText.Contains(str.Trim())) numVarInSelectedText++;
                }
            }
            if (numVarInSelectedText <= 1)
            {
                mPossibleAutoCompleteStrings.AddRange(mAutoComplete.Suggestions.Select(i => i.Suggestion).
                    Where(i => i.StartsWith(newSelectedText)).OrderBy(i => i));
                string exactDisplayName = mPossibleAutoCompleteStrings.FirstOrDefault();
                if (!string.IsNullOrEmpty(exactDisplayName))
                {
                    SelectInAutoCompleteListView(exactDisplayName);
                }
            }

            // Reads back the caret, selected text and candidates that Tb_Leave copied into the
            // list view.
            mLastSelectedStartIndex = mAutoCompleteListView.TextboxSelectionStart.HasValue?mAutoCompleteListView.TextboxSelectionStart.Value:0;
            mLastSelectedText = mAutoCompleteListView.TextboxSelectedText;
            mPossibleAutoCompleteStrings = mAutoCompleteListView.TextboxSuggestions;
            List<string> copy = new List<string>();
            foreach (ListViewItem item in mAutoCompleteListView.Items)
            {
                copy.Add(item.Text);
            }
            copy = copy.OrderBy(i => i).ToList();
            // The stored candidates are replaced by all list items, sorted, when nothing was
            // selected, when the segment equals the stored selection, or when the segment is not
            // itself a list entry.
            if (string.IsNullOrEmpty(mLastSelectedText) || newSelectedText.CompareTo(mLastSelectedText.Trim()) == 0 ||
                !copy.Any(i => i.CompareTo(newSelectedText) == 0))
            {
                mPossibleAutoCompleteStrings = copy;
            }

        }

        /// <summary>
        /// Selects the list item whose text starts with itemName, scrolls to it and shows its
        /// comment box. Null or empty names do nothing.
        /// </summary>
        private void SelectInAutoCompleteListView(string itemName)
        {
            if (mAutoCompleteListView != null && !string.IsNullOrEmpty(itemName))
            {
                ListViewItem newItemSelected=null;
                try
                {
                   // FindItemWithText matches the first item whose text begins with itemName. Any
                   // exception leaves newItemSelected null, so nothing changes.
                   newItemSelected = mAutoCompleteListView.FindItemWithText(itemName);
                }
                catch
                {

                }
                if (newItemSelected != null)
                {
                    newItemSelected.Selected = true;
                    mAutoCompleteListView.EnsureVisible(newItemSelected.Index);
                    mAutoCompleteListView.ShowCommentBox(newItemSelected);
                }
            }
        }

        /// <summary>
        /// Selects an item by position. It requires itemIndex to be above zero; an out-of-range
        /// index is caught and leaves the selection unchanged.
        /// </summary>
        private void SelectInAutoCompleteListView(int itemIndex)
        {
            if (mAutoCompleteListView != null && itemIndex > 0)
            {
                ListViewItem newItemSelected = null;
                try
                {
                    newItemSelected = mAutoCompleteListView.Items[itemIndex];
                }
                catch
                {

                }
                if (newItemSelected != null)
                {
                    newItemSelected.Selected = true;
                    mAutoCompleteListView.EnsureVisible(newItemSelected.Index);
                    mAutoCompleteListView.ShowCommentBox(newItemSelected);
                }
            }
        }

        /// <summary>
        /// Splits the text at ';'. It returns the segments, the index of the segment holding the
        /// caret, and that segment's start in the text. A caret right before a ';' belongs to the
        /// segment on its left. Example: "ab;cd" with the caret at 4 gives indexVar 1 and indexText
        /// 3.
        /// </summary>
        private string[] AnalyseTextboxText(TextBox tb,  out int indexVar, out int indexText)
        {
            var splittedStrings = tb.Text.Split(';');
             indexVar = -1;
             indexText = 0;
            if (splittedStrings.Length > 0)
            {
                foreach (var item in splittedStrings)
                {
                    indexVar += 1;
                    // Split always yields at least one segment, and together the segments and
                    // separators span the whole text, so a caret within the text always ends the
                    // loop here.
                    if (tb.SelectionStart >= indexText && tb.SelectionStart <= indexText + item.Length)
                    {
                        
                        break;
                    }
                    try
                    {
                        // Steps over the ';' after the segment, so that indexText marks where the
                        // next segment starts.
                        if (tb.Text.Length >= (indexText + item.Length + 1) && tb.Text.ElementAt(indexText + item.Length) == ';')
                        {
                            indexText++;
                        }
                    }
                    catch { }
                    indexText += item.Length;
                }
            }

            return splittedStrings;
        }

        /// <summary>
        /// Overload for callers that need only the segment index.
        /// </summary>
        private string[] AnalyseTextboxText(TextBox tb,  out int indexVar)
        {
             indexVar = -1;
            int indexText = 0;
            return AnalyseTextboxText(tb, out indexVar, out indexText);
            
        }

        /// <summary>
        /// The helper is built once for all instances and keyed on the port's AssignedVariable
        /// domain property.
        /// </summary>
        private DecoratorHostShapeZOrderHelper ZOrderHelper
        {
            get
            {
                // it's ok if multiple threads create the helper and make multiple
                // calls to ToArray, because the helper is immutable so there's no
                // risk.  It'll just create a tiny bit of garbage.
                if (mZOrderHelper == null)
                {
                    mZOrderHelper = new DecoratorHostShapeZOrderHelper(new Guid[] { FunctionBlockPort.AssignedVariableDomainPropertyId });
                }

                return mZOrderHelper;
            }
        }
        /// <summary>
        /// Static, so every instance shares one helper.
        /// </summary>
        private static DecoratorHostShapeZOrderHelper mZOrderHelper;

        /// <summary>
        /// Returns the base text unchanged. When the text is not blank, it also raises the host
        /// shape above wired links so the text is not hidden behind them.
        /// </summary>
        public override string GetDisplayText(ShapeElement parentShape)
        {
            string displayText = base.GetDisplayText(parentShape);

            if (!String.IsNullOrWhiteSpace(displayText))
                ZOrderHelper.ShiftAboveWiredLinks(parentShape);

            return displayText;
        }

        /// <summary>
        /// The base call is kept for its effect on oldColor and its result is not used. An InPort
        /// or OutPort with a non-blank assigned variable gets the semi-transparent brush; every
        /// other case gets the fully transparent one. oldColor is set to match either way.
        /// </summary>
        public override Brush GetBackgroundBrush(DiagramClientView view, ShapeElement parentShape, ref Color oldColor)
        {
            base.GetBackgroundBrush(view, parentShape, ref oldColor);

            if (parentShape != null && parentShape.ParentShape != null && parentShape.ParentShape.ModelElement != null)
            {
                FunctionBlockPort fbp = parentShape.ParentShape.ModelElement as FunctionBlockPort;

                if (fbp is InPort || fbp is OutPort)
                {
                    if (!string.IsNullOrWhiteSpace(fbp.AssignedVariable))
                    {
                        oldColor = mSemiTransparentBackgroundBrush.Color;
                        return mSemiTransparentBackgroundBrush;
                    }
                }
            }

            // Ports of other kinds, ports without an assigned variable, and shapes without a
            // parent element all end here.
            oldColor = mFullTransparentBackgroundBrush.Color;
            return mFullTransparentBackgroundBrush;
        }
    }
}
