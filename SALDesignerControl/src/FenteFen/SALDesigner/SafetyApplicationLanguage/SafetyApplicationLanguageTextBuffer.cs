/*
 * Builds a line-by-line text view of a SafetyApplication model and tracks when that view goes
 * stale. Reload walks function blocks, their ports, networks and comments, and appends one
 * LineElement per shown, non-empty text, so each list index is a line number. Comment texts are
 * split into one line per CRLF-separated line. Assigning DocData hooks the document's Loaded and
 * Reloaded events, and the assignment and both events resolve the model root, subscribe to store
 * change events and reload. The store handlers only set IsDirty, which Reload clears again, and
 * GetLineElementsByPrimaryShape maps a diagram shape back to the spans of its lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Represents a single language intellisense source in text form.
    /// 
    /// Manages GraphOutline Elements (Functionblocks and Texts) in LineElements and shows them in Designer (TextEditor).
    /// LineTexts like FB Name, port name, port description, network description, which were changed in Designer,
    /// Are now automatically changed in TextEditor as well
    /// </summary>
    [ComVisible(true)]
    public class SafetyApplicationLanguageTextBuffer : SafetyApplicationLanguageTextBufferBase<LineElement>
    {
        #region Private fields

        /// <summary>
        /// Current SAL SafetyApplication
        /// </summary>
        private SafetyApplication mSafetyApp;

        /// <summary>
        /// Document Data and Buffer are connected resp. have an one-to-one relationship.
        /// 
        /// When mDocData stuff was changed, we need to Update our Data accordingly
        /// </summary>
        private SafetyApplicationLanguageDocData mDocData;
        #endregion Private fields






        #region properties
        /// <summary>
        /// The description of the single language source.
        /// </summary>
        internal SafetyApplicationLanguageDocData DocData
        {
            get { return mDocData; }
            set
            {
                // Reassigning the same instance does nothing, so no document handlers are hooked
                // twice and no reload runs.
                if (value != mDocData)
                {
                    // unregister old events
                    if (mDocData != null)
                    {
                        // Detach from the outgoing document before swapping so it no longer
                        // triggers rebuilds of this buffer; a freshly created delegate still
                        // removes the registered one because delegates compare by target and
                        // method.
                        mDocData.DocumentLoaded -= new EventHandler(this.DocData_DocumentLoaded);
                        mDocData.DocumentReloaded -= new EventHandler(this.DocData_DocumentReloaded);
                    }
                    mDocData = value;
                    // This runs even when the new value is null; UpdateDocDataRelated then keeps
                    // the previous mSafetyApp, so it still subscribes and reloads against that
                    // model if one was set.
                    UpdateDocDataRelated();
                    if (mDocData != null)
                    {
                        // Each later load or reload of the document rebuilds the lines through
                        // UpdateDocDataRelated.
                        mDocData.DocumentLoaded += new EventHandler(this.DocData_DocumentLoaded);
                        mDocData.DocumentReloaded += new EventHandler(this.DocData_DocumentReloaded);
                    }
                }
            }
        }

        /// <summary>
        /// File Name of Temporary File
        /// </summary>
        public string TmpFileName;
        #endregion properties








        #region ctor
        /// <summary>
        /// Constructor for the SafetyApplicationLanguageSource.
        /// </summary>
        internal SafetyApplicationLanguageTextBuffer(SafetyApplicationLanguageDocData docData, SafetyApplication app, string fileName)
        {
            // Initialize members
            this.mSafetyApp = app;
            // Assigned through the property rather than the field, so the setter runs here: it
            // hooks the document events, resolves the model, subscribes and reloads. mSafetyApp is
            // set first so the passed app serves as the fallback when the document has no root
            // element.
            this.DocData = docData;
            // Set after the reload, so TmpFileName is still null while the first Reload runs.
            this.TmpFileName = fileName;
        }
        #endregion ctor






        #region temp
        /// <summary>
        /// Watch Changes to Elements, which are converted to TextBuffer Text so we might continu to change TextEditor View,
        /// when such an element text changes.
        /// </summary>
        public override void SubscribeToChangeEvents()
        {
            //
            // subscribe to change notifications from SAL Model;
            // see http://msdn2.microsoft.com/en-us/library/bb126538.aspx
            //

            if (mSafetyApp == null)
            {
                // Without a model there is no store, so nothing is registered.
                return;
            }

            // Both directories belong to the model's store: the first resolves classes and
            // properties, the second holds the per-property and per-class handler lists.
            DomainDataDirectory domainDataDirectory = mSafetyApp.Store.DomainDataDirectory;
            EventManagerDirectory eventDirectory = mSafetyApp.Store.EventManagerDirectory;

            DomainClassInfo FBClassInfo = domainDataDirectory.FindDomainClass(typeof(FunctionBlockBase));
            DomainClassInfo commentClassInfo = domainDataDirectory.FindDomainClass(typeof(Comment));
            DomainClassInfo networkClassInfo = domainDataDirectory.FindDomainClass(typeof(Network));

            // attach property changed handlers for Domain Elements, whose changes we want to track to perform according
            // changes within TextEditor as well (fb name, fb timing, port name, port description, network description)
            foreach (System.Reflection.FieldInfo fi in typeof(FunctionBlockBase).GetFields())
            {
                // Each public Guid field is read as a static value and used as a domain property
                // id; any id that does not resolve to a property is skipped. GetFields() without
                // FlattenHierarchy returns no statics inherited from base classes, so only ids
                // declared on FunctionBlockBase itself are hooked.
                if (fi.FieldType == typeof(Guid))
                {
                    Guid id = (Guid)fi.GetValue(null);
                    DomainPropertyInfo prop = domainDataDirectory.FindDomainProperty(id);
                    if (prop != null)
                    {
                        eventDirectory.ElementPropertyChanged.Add(prop, new EventHandler<ElementPropertyChangedEventArgs>(PropertyChangedHandler));
                    }
                }
            }

            // The same scan runs for the properties declared on FunctionBlockPort.
            foreach (System.Reflection.FieldInfo fi in typeof(FunctionBlockPort).GetFields())
            {
                if (fi.FieldType == typeof(Guid))
                {
                    Guid id = (Guid)fi.GetValue(null);
                    DomainPropertyInfo prop = domainDataDirectory.FindDomainProperty(id);
                    if (prop != null)
                    {
                        eventDirectory.ElementPropertyChanged.Add(prop, new EventHandler<ElementPropertyChangedEventArgs>(PropertyChangedHandler));
                    }
                }
            }

            // The same scan runs for Comment and Network, whose texts Reload also turns into
            // lines.
            foreach (System.Reflection.FieldInfo fi in typeof(Comment).GetFields())
            {
                if (fi.FieldType == typeof(Guid))
                {
                    Guid id = (Guid)fi.GetValue(null);
                    DomainPropertyInfo prop = domainDataDirectory.FindDomainProperty(id);
                    if (prop != null)
                    {
                        eventDirectory.ElementPropertyChanged.Add(prop, new EventHandler<ElementPropertyChangedEventArgs>(PropertyChangedHandler));
                    }
                }
            }

            foreach (System.Reflection.FieldInfo fi in typeof(Network).GetFields())
            {
                if (fi.FieldType == typeof(Guid))
                {
                    Guid id = (Guid)fi.GetValue(null);
                    DomainPropertyInfo prop = domainDataDirectory.FindDomainProperty(id);
                    if (prop != null)
                    {
                        eventDirectory.ElementPropertyChanged.Add(prop, new EventHandler<ElementPropertyChangedEventArgs>(PropertyChangedHandler));
                    }
                }
            }

            // attach their delete and add handlers as well, so these changes will also be visible in the TextViews
            eventDirectory.ElementAdded.Add(FBClassInfo, new EventHandler<ElementAddedEventArgs>(ElementAddedHandler));
            // Add and delete handlers per class let elements that appear or disappear, not only
            // property edits, mark the buffer dirty.
            eventDirectory.ElementDeleted.Add(FBClassInfo, new EventHandler<ElementDeletedEventArgs>(ElementDeletedHandler));

            // do the same as above once for comments...
            eventDirectory.ElementAdded.Add(commentClassInfo, new EventHandler<ElementAddedEventArgs>(ElementAddedHandler));
            eventDirectory.ElementDeleted.Add(commentClassInfo, new EventHandler<ElementDeletedEventArgs>(ElementDeletedHandler));

            // ... and networks too
            eventDirectory.ElementAdded.Add(networkClassInfo, new EventHandler<ElementAddedEventArgs>(ElementAddedHandler));
            eventDirectory.ElementDeleted.Add(networkClassInfo, new EventHandler<ElementDeletedEventArgs>(ElementDeletedHandler));
        }
        /// <summary>
        /// stop watching ...
        /// </summary>
        public override void UnsubscribeToChangeEvents()
        {
            // unsubscribe
            if (mSafetyApp == null
                || mSafetyApp.Store == null
                || mSafetyApp.Store.DomainDataDirectory == null
            )
            {
                // Unlike SubscribeToChangeEvents, this also returns early when the store or its
                // data directory is null, because the lookups below need both.
                return;
            }

            // These lookups repeat those of SubscribeToChangeEvents, so removal uses the same
            // property and class keys. The new delegate instances match the registered ones
            // because they wrap the same method on this object.
            DomainDataDirectory domainDataDirectory = mSafetyApp.Store.DomainDataDirectory;
            EventManagerDirectory eventDirectory = mSafetyApp.Store.EventManagerDirectory;

            DomainClassInfo FBClassInfo = domainDataDirectory.FindDomainClass(typeof(FunctionBlockBase));
            DomainClassInfo commentClassInfo = domainDataDirectory.FindDomainClass(typeof(Comment));
            DomainClassInfo networkClassInfo = domainDataDirectory.FindDomainClass(typeof(Network));

            // remove all event handler
            foreach (System.Reflection.FieldInfo fi in typeof(FunctionBlockBase).GetFields())
            {
                if (fi.FieldType == typeof(Guid))
                {
                    Guid id = (Guid)fi.GetValue(null);
                    DomainPropertyInfo prop = domainDataDirectory.FindDomainProperty(id);
                    if (prop != null)
                    {
                        eventDirectory.ElementPropertyChanged.Remove(prop, new EventHandler<ElementPropertyChangedEventArgs>(PropertyChangedHandler));
                    }
                }
            }
            foreach (System.Reflection.FieldInfo fi in typeof(FunctionBlockPort).GetFields())
            {
                if (fi.FieldType == typeof(Guid))
                {
                    Guid id = (Guid)fi.GetValue(null);
                    DomainPropertyInfo prop = domainDataDirectory.FindDomainProperty(id);
                    if (prop != null)
                    {
                        eventDirectory.ElementPropertyChanged.Remove(prop, new EventHandler<ElementPropertyChangedEventArgs>(PropertyChangedHandler));
                    }
                }
            }

            foreach (System.Reflection.FieldInfo fi in typeof(Comment).GetFields())
            {
                if (fi.FieldType == typeof(Guid))
                {
                    Guid id = (Guid)fi.GetValue(null);
                    DomainPropertyInfo prop = domainDataDirectory.FindDomainProperty(id);
                    if (prop != null)
                    {
                        eventDirectory.ElementPropertyChanged.Remove(prop, new EventHandler<ElementPropertyChangedEventArgs>(PropertyChangedHandler));
                    }
                }
            }
            foreach (System.Reflection.FieldInfo fi in typeof(Network).GetFields())
            {
                if (fi.FieldType == typeof(Guid))
                {
                    Guid id = (Guid)fi.GetValue(null);
                    DomainPropertyInfo prop = domainDataDirectory.FindDomainProperty(id);
                    if (prop != null)
                    {
                        eventDirectory.ElementPropertyChanged.Remove(prop, new EventHandler<ElementPropertyChangedEventArgs>(PropertyChangedHandler));
                    }
                }
            }


            eventDirectory.ElementAdded.Remove(FBClassInfo, new EventHandler<ElementAddedEventArgs>(ElementAddedHandler));
            eventDirectory.ElementDeleted.Remove(FBClassInfo, new EventHandler<ElementDeletedEventArgs>(ElementDeletedHandler));

            eventDirectory.ElementAdded.Remove(commentClassInfo, new EventHandler<ElementAddedEventArgs>(ElementAddedHandler));
            eventDirectory.ElementDeleted.Remove(commentClassInfo, new EventHandler<ElementDeletedEventArgs>(ElementDeletedHandler));

            eventDirectory.ElementAdded.Remove(networkClassInfo, new EventHandler<ElementAddedEventArgs>(ElementAddedHandler));
            eventDirectory.ElementDeleted.Remove(networkClassInfo, new EventHandler<ElementDeletedEventArgs>(ElementDeletedHandler));
        }

        /// <summary>
        /// A tracked property edit only flags the text as stale; Reload rebuilds the lines and
        /// resets the flag.
        /// </summary>
        private void PropertyChangedHandler(object sender, ElementPropertyChangedEventArgs e)
        {
            IsDirty = true;
        }

        /// <summary>
        /// Deleting or adding a tracked element likewise only marks the buffer dirty.
        /// </summary>
        private void ElementDeletedHandler(object sender, ElementDeletedEventArgs e)
        {
            IsDirty = true;
        }

        private void ElementAddedHandler(object sender, ElementAddedEventArgs e)
        {
            IsDirty = true;
        }


        /// <summary>
        /// Get all Text Elements which belong to SAL designer element (shape), e.g. the lines of a comment.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        internal List<TextSpan> GetLineElementsByPrimaryShape(ShapeElement shape)
        {
            // One span is made per buffer line whose primary shape is the given shape or lies
            // inside it. The buffer index doubles as the line number, and each span covers the
            // whole line from column 0.
            List<TextSpan> textSpanList = new List<TextSpan>();
            List<int> shapeElementLines = System.Linq.Enumerable.ToList<int>(
                from i in System.Linq.Enumerable.Range(0, mLineBuffer.Count)
                where Contains(shape, mLineBuffer[i].PrimaryShape)
                select i
            );
            foreach (int idx in shapeElementLines)
            {
                TextSpan textspan = new TextSpan();
                textspan.iStartLine = idx;
                textspan.iEndLine = idx;
                textspan.iStartIndex = 0;
                // The end column is the line's length, so the span selects the entire line.
                textspan.iEndIndex = mLineBuffer[idx].Text.Length;
                textSpanList.Add(textspan);
            }
            return textSpanList;
        }

        /// <summary>
        /// Tests whether child is parent or one of its descendants by walking ParentShape upward
        /// until it meets parent or runs out. Example: for a chain label, block, lane,
        /// Contains(lane, label) recurses twice and returns true, while Contains(block, lane)
        /// reaches null and returns false.
        /// </summary>
        private bool Contains(ShapeElement parent, ShapeElement child)
        {
            //recursive abort criterion
            if (child == null)
            {
                // The walk reached the top of the shape tree without meeting parent.
                return false;
            }

            // A comment box is matched to a lane only through GetNetwork(), and that answer is
            // final: no ParentShape walk follows for it, whether the box is the original child or
            // is reached during recursion.
            if ((child is CommentBoxShape) && (parent is NetworkSwimLane))
            {
                return ((child as CommentBoxShape).GetNetwork() == parent);
            }

            //recursive abort criterion
            if (parent == child)
            {
                return true;
            }

            // next element; == recursiv
            return Contains(parent, child.ParentShape);
        }
        
        /// <summary>
        /// Keeps the model's relative child shapes whose first shape field is a TextField but not
        /// an OnlineValueTextfield; Reload reads these labels and uses the out shape as primary
        /// shape.
        /// </summary>
        private List<ShapeElement> GetSearchableRelativeChildShapes(ModelElement model , out ShapeElement element)
        {
            // element is the first shape that presents the model element. If there is none,
            // element is null and an empty list is returned.
            element = PresentationViewsSubject.GetPresentation(model).OfType<ShapeElement>().FirstOrDefault();
            if (element == null)
            {
                return new List<ShapeElement>();
            }
            return (from cc in element.RelativeChildShapes.FindAll(
                                                    c => (c.ShapeFields != null && c.ShapeFields.Count > 0 && ((c.ShapeFields[0] is TextField) && (!(c.ShapeFields[0] is OnlineValueTextfield))))
                                                 ) orderby "cc" select cc).ToList();
        }

        /// <summary>
        /// Reloads the buffer from the source file.
        /// </summary>
        /// <param name="fUndoable"> Indicate whether the reload should be undoable. 1 to indicate yes, 0 to
        /// indicate no.</param>
        /// <returns>If the method succeeds, it returns <see cref="VSConstants.S_OK"/>. If it fails, it
        /// returns COM error code.</returns>
        public override int Reload(int fUndoable)
        {
            // The buffer is cleared before the null check, so a failed reload leaves an empty
            // buffer rather than stale lines.
            mLineBuffer.Clear();

            if (mSafetyApp == null)
            {
                return VSConstants.E_FAIL;
            }

            // This is the shared target of the out parameter: each
            // GetSearchableRelativeChildShapes call overwrites it with the current element's own
            // shape, which becomes the primary shape of that element's lines.
            ShapeElement main = null;

            // Buffer order, and with it the line numbers, follows this traversal: for each block
            // its own fields, then its in-, out- and parameter-port labels plus one timing line
            // per parameter port that has a shape. Networks come after all blocks, and comments
            // come last.
            foreach (FunctionBlockBase fb in mSafetyApp.Functionblocks)
            {
                // Only the first ShapeElement presenting the block is used; a block without a
                // shape adds no field lines, but its ports are still scanned.
                ShapeElement blockShape = PresentationViewsSubject.GetPresentation(fb).OfType<ShapeElement>().FirstOrDefault();
                if (blockShape != null)
                {
                    foreach (ShapeField field in blockShape.ShapeFields)
                    {
                        // Non-focusable fields, the field named "state" and empty values are left
                        // out, so only focusable, non-empty block texts get lines; GetValue is
                        // evaluated again for each check.
                        if ((field is TextField) && field.GetValue(blockShape) != null && field.GetFocusable(blockShape) &&
                            !string.IsNullOrEmpty(field.GetValue(blockShape).ToString()) && field.Name != "state")
                        {
                            // The block shape is both the item's shape and the primary shape, so
                            // GetLineElementsByPrimaryShape(blockShape) finds these lines
                            // directly.
                            mLineBuffer.Add(new LineElement(new DiagramItem(blockShape, field),
                                fb, field.GetValue(blockShape).ToString(), blockShape));
                        }
                    }
                }
                // InPort, OutPort, Parameterport comments
                foreach (InPort inport in fb.InPorts)
                {
                    // Port lines come from the labels attached to the port's own shape. main, the
                    // port's first shape, becomes their primary shape, so they are found under
                    // that shape and under any ancestor of it. A port without a shape gives an
                    // empty list.
                    foreach (ShapeElement relativeChild in GetSearchableRelativeChildShapes(inport, out main) )
                    {
                        // Every field of a qualifying label is read, although only its first field
                        // was checked to be a text field.
                        foreach (ShapeField relativeChildField in relativeChild.ShapeFields)
                        {
                            // A null value becomes null through ?. and is skipped together with
                            // empty strings.
                            string text = relativeChildField.GetValue(relativeChild)?.ToString();
                            if (!string.IsNullOrEmpty(text))
                            {
                                mLineBuffer.Add(new LineElement(new DiagramItem(relativeChild, relativeChildField),
                                            inport as ModelElement, text, main));
                            }
                        }
                    }
                }
                foreach (OutPort outport in fb.OutPorts)
                {
                    foreach (ShapeElement relativeChild in GetSearchableRelativeChildShapes(outport, out main))
                    {
                        foreach (ShapeField relativeChildField in relativeChild.ShapeFields)
                        {
                            string text = relativeChildField.GetValue(relativeChild)?.ToString();
                            if (!string.IsNullOrEmpty(text))
                            {
                                mLineBuffer.Add(new LineElement(new DiagramItem(relativeChild, relativeChildField),
                                            outport as ModelElement, text, main));
                            }
                        }
                    }
                }
                foreach (ParameterPort paramport in fb.ParameterPorts)
                {
                    foreach (ShapeElement relativeChild in GetSearchableRelativeChildShapes(paramport, out main))
                    {
                        foreach (ShapeField relativeChildField in relativeChild.ShapeFields)
                        {
                            string text = relativeChildField.GetValue(relativeChild)?.ToString();
                            if (!string.IsNullOrEmpty(text))
                            {
                                mLineBuffer.Add(new LineElement(new DiagramItem(relativeChild, relativeChildField),
                                            paramport as ModelElement, text, main));
                            }
                        }
                    }

                    // paramport timing            
                    if (main != null)
                    {
                        mLineBuffer.Add(new LineElement(new DiagramItem(main),
                            paramport as ModelElement, paramport.Timing, main));
                    }
                }
            }


            // network
            foreach (Network network in mSafetyApp.Networks)
            {
                // Only the out shape is needed here, and the returned label list is discarded; a
                // network without a shape is skipped.
                GetSearchableRelativeChildShapes(network, out main);
                if (main == null)
                {
                    continue;
                }
                // Each non-empty text field of the network's own shape becomes one line.
                foreach (ShapeField entry in main.ShapeFields)
                {
                    if (entry is TextField)
                    {
                        string text = entry.GetValue(main)?.ToString();
                        if (!string.IsNullOrEmpty(text))
                        {
                            mLineBuffer.Add(new LineElement(new DiagramItem(main, entry),
                                        network as ModelElement, text, main));
                        }
                    }
                }
            }



            // comment
            foreach (Comment D_Comment in mSafetyApp.Comments)
            {
                // Comments follow the network pattern, except that each text field is split into
                // several lines.
                GetSearchableRelativeChildShapes(D_Comment, out main);
                if (main == null)
                {
                    continue;
                }
                foreach (ShapeField entry in main.ShapeFields)
                {
                    if (entry is TextField)
                    {
                        string fieldText = entry.GetValue(main)?.ToString();
                        if (!string.IsNullOrEmpty(fieldText))
                        {
                            // The split happens only on CRLF and keeps empty entries, so a blank
                            // line in the comment still takes a buffer line, while a lone LF stays
                            // inside one line.
                            List<string> textLines = fieldText.Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList();
                            int idxOffest = 0;
                            foreach (string line in textLines)
                            {
                                // LineIndex receives the character offset of the line within the
                                // whole field text, not a line counter. Example: "a\r\n\r\nb"
                                // gives "a" at 0, "" at 3 and "b" at 5.
                                mLineBuffer.Add(new LineElement(new DiagramItem(main, entry), D_Comment, line, main, idxOffest));
                                idxOffest += (line.Length + "\r\n".Length);
                            }
                        }
                    }
                }
            }


            // The buffer now matches the model; the store handlers set the flag again on the next
            // tracked change.
            IsDirty = false;
            return VSConstants.S_OK;
        }


        /// <summary>
        /// The DocData setter and both document events share this method: it rebinds to the model,
        /// subscribes to store events and rebuilds the lines.
        /// </summary>
        private void UpdateDocDataRelated()
        {
            // The document's root element is used when both the document and its root exist; a
            // root that is not a SafetyApplication yields null through as. Otherwise the current
            // model is kept.
            mSafetyApp = mDocData != null && mDocData.RootElement != null ? mDocData.RootElement as SafetyApplication : mSafetyApp;
            if (mSafetyApp == null)
            {
                // With no model there are no subscriptions, and the buffer is left as it was.
                return;
            }

            //subscribe to change events to get visible with DSL Model changes
            SubscribeToChangeEvents();

            //reload our lines
            Reload(0);
        }

        /// <summary>
        /// Document reloads and first loads both rebind and rebuild through the same path.
        /// </summary>
        private void DocData_DocumentReloaded(object sender, EventArgs e)
        {
            UpdateDocDataRelated();
        }

        private void DocData_DocumentLoaded(object sender, EventArgs e)
        {
            UpdateDocDataRelated();
        }
        #endregion temp
    }
}
