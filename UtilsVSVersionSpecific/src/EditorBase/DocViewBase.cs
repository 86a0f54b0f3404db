/*
 * Base window pane for document views: it creates the editor's UI control through CreateControl
 * and shows it as the pane content. On disposal it hands the control back to CleanUpControl and
 * removes itself from its document data's DocViews list. The generic subclass only narrows DocData
 * to a concrete type.
 */
using System.Diagnostics;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase
{
    public abstract class DocViewBase<T> : DocViewBase
        where T : DocDataBase
    {
        /// <summary>
        /// Casts on every read, and the constructor accepts any DocDataBase, so data of another
        /// type throws InvalidCastException here rather than at construction.
        /// </summary>
        public new T DocData { get { return (T)base.DocData; } }

        public DocViewBase(Package package, DocDataBase docData, out string editorCaption) : base(package, docData, out editorCaption) { }
    }

    public abstract class DocViewBase : WindowPane
    {
        private DocDataBase mDocData;
        private Package mPackage;

        protected abstract string EditorCaption { get; }
        protected abstract object CreateControl();
        protected abstract void CleanUpControl(object control);

        public DocDataBase DocData { get { return mDocData; } }
        public Package Package { get { return mPackage; } }

        protected virtual object Control { get; set; }

        /// <summary>
        /// EditorCaption and CreateControl are called from this base constructor, so derived
        /// overrides run before the derived constructor body and must not rely on fields it sets.
        /// </summary>
        public DocViewBase(Package package, DocDataBase docData, out string editorCaption)
        {
            Debug.Assert(package != null);
            Debug.Assert(docData != null);

            mPackage = package;
            mDocData = docData;

            editorCaption = this.EditorCaption;
            Control = CreateControl();
            Content = Control;
        }

        /// <summary>
        /// The control is detached, then released, then the view unregisters; fields are nulled so
        /// a second call skips each step, and base disposal still runs if one throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (Content != null)
                    {
                        Content = null;
                    }
                    if (Control != null)
                    {
                        CleanUpControl(Control);
                        Control = null;
                    }
                    if (mDocData != null)
                    {
                        if(mDocData.DocViews != null)
                        {
                            mDocData.DocViews.Remove(this);
                        }
                        mDocData = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
