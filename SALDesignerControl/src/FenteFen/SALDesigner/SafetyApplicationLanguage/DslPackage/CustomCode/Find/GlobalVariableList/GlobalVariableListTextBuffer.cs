/*
 * Presents a global variable list as a buffer of text lines for search. Each variable is flattened
 * into lines for its name, scope, usage names, comment lines and container name, and each line
 * keeps a reference to its variable. The constructor subscribes to the list's Changed event and
 * loads the lines. Reload rebuilds them from the doc data, loading the list first when it is still
 * missing. A change only marks the buffer dirty until the next Reload. GetLineElementsByVariableId
 * turns a variable id back into whole-line spans.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.Find.GlobalVariableList
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;

    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;

    public class GlobalVariableListTextBuffer : SafetyApplicationLanguageTextBufferBase<GlobalVariableListLineElement>, VsTextBuffer
    {
        GlobalVariableListDocData mDocData;

        /// <summary>
        /// Subscribes before the first load. If the list is still null at this point, the load
        /// inside Reload subscribes instead once it has loaded the list.
        /// </summary>
        internal GlobalVariableListTextBuffer(GlobalVariableListDocData docData) : base()
        {
            mDocData = docData;
            this.SubscribeToChangeEvents();
            this.Reload(0);
        }

        public override int Reload(int fUndoable)
        {
            // Old lines are always dropped first, so when E_FAIL is returned the buffer is left
            // empty.
            this.mLineBuffer.Clear();
            // The list is loaded lazily from the moniker only when it is still missing and a
            // directory is known to load it from; a list loaded here is subscribed to here.
            if (mDocData.GlobalVariableList == null && mDocData.GlobalVariablesDirectory != null)
            {
                ((IVsPersistDocData)mDocData).LoadDocData(mDocData.Moniker);
                this.SubscribeToChangeEvents();
            }

            if (mDocData.GlobalVariableList != null)
            {
                foreach (GlobalVariable item in mDocData.GlobalVariableList)
                {
                    // A null name skips only the name line; the scope line is always added, so the
                    // number of lines per variable differs.
                    if (item.Name != null)
                    {
                        mLineBuffer.Add(new GlobalVariableListLineElement(item.Name, item));
                    }
                    this.mLineBuffer.Add(new GlobalVariableListLineElement(item.Scope.ToString(), item));

                    foreach (GlobalVariableUsage sourceUsage in item.SourceUsages)
                    {
                        // A usage adds a line only when its name resolves to a non-empty string.
                        string targetName = mDocData.GetVariableUsageName(sourceUsage);
                        if (!string.IsNullOrEmpty(targetName))
                        {
                            this.mLineBuffer.Add(new GlobalVariableListLineElement(targetName, item));
                        }
                    }

                    foreach (GlobalVariableUsage targetUsage in item.TargetUsages)
                    {
                        string sourceName = mDocData.GetVariableUsageName(targetUsage);
                        if (!string.IsNullOrEmpty(sourceName))
                        {
                            this.mLineBuffer.Add(new GlobalVariableListLineElement(sourceName, item));
                        }
                    }

                    if (item.Comment != null)
                    {
                        // Splitting on "\n" keeps empty pieces, so blank comment lines and a
                        // trailing newline each give an empty line, and a "\r" from CRLF text
                        // stays at the end of a line.
                        List<string> commentList = item.Comment.Split(new string[] { "\n" }, StringSplitOptions.None).ToList();
                        int lineIndex = 0;
                        foreach (string line in commentList)
                        {
                            this.mLineBuffer.Add(new GlobalVariableListLineElement(line, item, lineIndex));
                            // Moves past the line and its newline: for "ab\ncd" the first line
                            // starts at 0 and the next at 0 + 2 + 1 = 3.
                            lineIndex = lineIndex + line.Length + "\n".Length;
                        }
                    }

                    if (item.VariableContainer != null && item.VariableContainer.VariableContainerName != null)
                    {
                        this.mLineBuffer.Add(new GlobalVariableListLineElement(item.VariableContainer.VariableContainerName, item));
                    }
                }

                // Only a successful rebuild clears the dirty flag that GlobalVariableList_Changed
                // sets.
                this.IsDirty = false;
                return VSConstants.S_OK;
            }
            else
            {
                // Returned when the list is still null after the load attempt, for example when no
                // directory is known.
                return VSConstants.E_FAIL;
            }
        }

        public override void SubscribeToChangeEvents()
        {
            if (mDocData.GlobalVariableList != null)
            {
                mDocData.GlobalVariableList.Changed += new EventHandler<GlobalVariableListChangedEventArgs>(GlobalVariableList_Changed);
            }
        }

        public override void UnsubscribeToChangeEvents()
        {
            if (mDocData.GlobalVariableList != null)
            {
                // A new delegate with the same target and method compares equal to the one added,
                // so this removes the earlier subscription.
                mDocData.GlobalVariableList.Changed -= new EventHandler<GlobalVariableListChangedEventArgs>(GlobalVariableList_Changed);
            }
        }

        /// <summary>
        /// Only flags the buffer; its lines are not refreshed until Reload runs again.
        /// </summary>
        void GlobalVariableList_Changed(object sender, GlobalVariableListChangedEventArgs e)
        {
            this.IsDirty = true;
        }

        internal List<TextSpan> GetLineElementsByVariableId(Guid id)
        {
            List<TextSpan> textSpans = new List<TextSpan>();
            // Checks every line, so all lines produced for the variable are found: name, scope,
            // usages, comment lines and container.
            List<int> indexList = Enumerable.Range(0, this.mLineBuffer.Count).Where(i => this.mLineBuffer[i].Variable.Id == id).ToList();
            foreach (int i in indexList)
            {
                TextSpan textSpan = new TextSpan();
                // Buffer indices are used directly as line numbers, and each span covers its whole
                // line from column 0 to the end of the text.
                textSpan.iStartLine = i;
                textSpan.iEndLine = i;
                textSpan.iStartIndex = 0;
                textSpan.iEndIndex = this.mLineBuffer[i].Text.Length;
                textSpans.Add(textSpan);
            }
            return textSpans;
        }
    }
}
