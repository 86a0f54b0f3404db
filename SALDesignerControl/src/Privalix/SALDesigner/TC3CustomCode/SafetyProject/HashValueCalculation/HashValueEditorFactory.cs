/*
 * Provides the editor factory for ".shv" files, identified by a fixed GUID, and keeps the most
 * recently constructed instance in a static field that Instance exposes. CreateDocData builds a
 * HashValueDocData from the package and factory GUID, without using the file name, hierarchy or
 * item id. CreateDocView wraps that document data in a HashValueDocView, which supplies the editor
 * caption. Dispose clears the static reference only while it still points at this object.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// The attribute and EditorFactoryGuid both come from the same string constant, so they always
    /// match.
    /// </summary>
    [Guid(GuidEditorFactoryString)]
    public class HashValueEditorFactory : EditorFactoryBase
    {
        public const string Extension = ".shv";
        public const string GuidEditorFactoryString = "E252D2F6-5A72-4986-AFBD-F4B953C634A8";

        public static readonly Guid GuidEditorFactory = new Guid(GuidEditorFactoryString);

        private static HashValueEditorFactory mInstance;
        public static HashValueEditorFactory Instance
        {
            get
            {
                return mInstance;
            }
        }

        internal HashValueEditorFactory(SafetyApplicationLanguagePackage package)
            : base(package)
        {
            // Each construction overwrites the static reference, so a later factory replaces an
            // earlier one.
            mInstance = this;
        }

        protected override Guid EditorFactoryGuid
        {
            get
            {
                return GuidEditorFactory;
            }
        }

        public override DocDataBase CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId)
        {
            // The "as" cast yields null when Package is not a SafetyApplicationLanguagePackage.
            return new HashValueDocData(this.Package as SafetyApplicationLanguagePackage, this.EditorFactoryGuid);
        }

        public override DocViewBase CreateDocView(DocDataBase docData, out string editorCaption)
        {
            return new HashValueDocView(this.Package as SafetyApplicationLanguagePackage, docData, out editorCaption);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The identity check stops an older, replaced factory from clearing the reference
                // that a newer one set.
                if (disposing && mInstance != null && mInstance == this)
                {
                    mInstance = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
