using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Modeling.Shell;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    internal abstract class SafetyApplicationLanguageEditorFactoryBase : ModelingEditorFactory
    {
        protected SafetyApplicationLanguageEditorFactoryBase(System.IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        /// <summary>
        /// Create a document data for a new document
        /// </summary>
        /// <param name="fileName">Full path to the document</param>
        /// <param name="hierarchy">Hierarchy in which this item lives</param>
        /// <param name="itemId">Item ID of this document</param>
        /// <returns>DocData instance for the new document</returns>
        public override ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId)
        {
			// The file name, hierarchy and item id are not passed on; every document gets a new
			// doc data tied to this editor factory's GUID.
			return new SafetyApplicationLanguageDocData(this.ServiceProvider,
			     typeof(SafetyApplicationLanguageEditorFactory).GUID);
        }

        /// <summary>
        /// Create a new document view
        /// </summary>
        /// <param name="docData">DocData instance which will hold the model for this view</param>
        /// <param name="physicalView">For 2005 SDK compatibility</param>
        /// <param name="editorCaption">Editor caption to use for this window</param>
        protected override ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption)
        {
            // An empty caption leaves the window title to the shell's default.
            editorCaption = string.Empty;
            return new SafetyApplicationLanguageDocView(docData, this.ServiceProvider);
        }
    }
}
