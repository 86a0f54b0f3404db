using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using __VSPTIP_MODE = Microsoft.VisualStudio.Shell.Interop.__VSPTIP_MODE;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The text image of a project file that no editor has open (asked for by the project's text
    /// image provider, e.g. for find in files): the document data of the file's model, or of the
    /// global variable list loaded from the file, registered in the running document table under
    /// the file's moniker with a read lock (an edit lock for a read-write image) until
    /// DestroyAndUnregister.
    /// </summary>
    internal static class TransientDocData
    {
        private static readonly Dictionary<string, Tuple<IVsRunningDocumentTable, uint, uint>> mRegistered =
            new Dictionary<string, Tuple<IVsRunningDocumentTable, uint, uint>>(StringComparer.OrdinalIgnoreCase);

        internal static VsTextImage CreateAndRegister(string moniker, ISafetyHierarchyNode node, SafetyProjectNode project, SafetyApplication model, uint grfMode)
        {
            VsTextImage docData;
            if (model != null)
            {
                docData = SafetyApplicationLanguageDocData.Create(model, project, project.Site, moniker);
            }
            else
            {
                GlobalVariableListDocData gvlDocData = GlobalVariableListDocData.Create(project.Package, moniker);
                ErrorHandler.ThrowOnFailure(((IVsPersistDocData)gvlDocData).LoadDocData(moniker));
                docData = gvlDocData;
            }

            var runningDocumentTable = project.Site.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
            if (runningDocumentTable != null)
            {
                uint lockType = grfMode == (uint)__VSPTIP_MODE.VSPTIP_ReadWrite ? (uint)_VSRDTFLAGS.RDT_EditLock : (uint)_VSRDTFLAGS.RDT_ReadLock;
                uint cookie;
                IntPtr punkDocData = Marshal.GetIUnknownForObject(docData);
                try
                {
                    ErrorHandler.ThrowOnFailure(runningDocumentTable.RegisterAndLockDocument(lockType, moniker, project, ((HierarchyNode)node).ID, punkDocData, out cookie));
                }
                finally
                {
                    Marshal.Release(punkDocData);
                }
                mRegistered[moniker] = Tuple.Create(runningDocumentTable, lockType, cookie);
            }
            return docData;
        }

        internal static void DestroyAndUnregister(string moniker)
        {
            Tuple<IVsRunningDocumentTable, uint, uint> registration;
            if (moniker != null && mRegistered.TryGetValue(moniker, out registration))
            {
                mRegistered.Remove(moniker);
                registration.Item1.UnlockDocument(registration.Item2, registration.Item3);
            }
        }
    }
}
