/*
 * Visual Studio editor factory for .sgvl global variable list files. The constructor registers the
 * factory in a static field that Instance exposes. The shell first gets a document data object
 * from CreateDocData, then passes it to CreateDocView, which builds the view and sets the editor
 * caption. Dispose removes the static registration only if it still points to this object.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Runtime.InteropServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    /// <summary>
    /// This GUID must match GuidEditorFactoryString, because EditorFactoryGuid reports the
    /// constant's value as the factory's identity.
    /// </summary>
    [Guid("AFD5C562-0641-4F72-BA03-7F0187C51168")]
    public class GlobalVariableListEditorFactory : EditorFactoryBase
    {
        internal GlobalVariableListEditorFactory(SafetyApplicationLanguagePackage package) : base(package)
        {
            // The most recently constructed factory becomes Instance, which stays null until a
            // factory is constructed.
            mInstance = this;
        }

        #region Constants and fields

        public const string Extension = ".sgvl";
        public static readonly Guid GuidEditorFactory = new Guid(GuidEditorFactoryString);
        public const string GuidEditorFactoryString = "AFD5C562-0641-4F72-BA03-7F0187C51168";

        private static GlobalVariableListEditorFactory mInstance;

        #endregion

        #region Properties
        public static GlobalVariableListEditorFactory Instance
        {
            get { return mInstance; }
        }

        protected override Guid EditorFactoryGuid
        {
            get { return GuidEditorFactory; }
        }
        #endregion

        #region Public methods
        public override DocDataBase CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId)
        {
            // The "as" cast passes null if Package is not a SafetyApplicationLanguagePackage.
            var docData = new GlobalVariableListDocData(Package as SafetyApplicationLanguagePackage, EditorFactoryGuid);
            return docData;
        }

        public override DocViewBase CreateDocView(DocDataBase docData, out string editorCaption)
        {
            // The view constructor fills in the editor caption through the out parameter.
            var docView = new GlobalVariableListDocView(Package as SafetyApplicationLanguagePackage, docData, out editorCaption);
            return docView;
        }
        #endregion

        #region Protected methods
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // Clearing only a matching reference keeps a newer factory registered when an
                    // older one is disposed.
                    if (mInstance != null && mInstance == this)
                    {
                        mInstance = null;
                    }
                }
            }
            finally
            {
                // The finally block ensures base disposal runs even if the clean-up above throws.
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
