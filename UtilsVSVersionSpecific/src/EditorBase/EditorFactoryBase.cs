/*
 * Implements the Visual Studio editor factory on two abstract hooks: CreateDocData builds document
 * data for a file and CreateDocView builds a view over it. CreateEditorInstance either creates new
 * document data or accepts the object the shell passes in. It then creates a view, adds the view
 * to the data's DocViews list and returns both as COM IUnknown pointers. SetSite stores a service
 * provider that GetService forwards to, and Dispose, also reached through Close, releases it once.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase
{
    public abstract class EditorFactoryBase : IVsEditorFactory, IDisposable
    {
        protected abstract Guid EditorFactoryGuid { get; }

        private Package mPackage;
        private object mLock = new object();
        private ServiceProvider mVsServiceProvider;
        private bool mIsDisposed = false;

        protected Package Package { get { return mPackage; } }

        public EditorFactoryBase(Package package)
        {
            mPackage = package;
        }

        public int Close()
        {
            Dispose();
            return VSConstants.S_OK;
        }

        public abstract DocDataBase CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId);

        public abstract DocViewBase CreateDocView(DocDataBase docData, out string editorCaption);

        public int CreateEditorInstance(uint grfCreateDoc, string pszMkDocument, string pszPhysicalView, IVsHierarchy pvHier, uint itemid,
                                        IntPtr punkDocDataExisting, out IntPtr ppunkDocView, out IntPtr ppunkDocData, out string pbstrEditorCaption,
                                        out Guid pguidCmdUI, out int pgrfCDW)
        {
            ppunkDocView = IntPtr.Zero;
            ppunkDocData = IntPtr.Zero;
            pbstrEditorCaption = null;
            // The out values are set before any check, so even the early incompatible-data return
            // hands back this factory's command UI guid.
            pguidCmdUI = EditorFactoryGuid;
            pgrfCDW = 0;

            // At least one of the open or silent flags must be set; a request with neither, for
            // example grfCreateDoc of 0, throws.
            if ((grfCreateDoc & (VSConstants.CEF_OPENFILE | VSConstants.CEF_SILENT)) == 0)
            {
                throw new ArgumentException("Only Open or Silent is valid");
            }

            DocDataBase docData = null;
            DocViewBase docView = null;

            if (punkDocDataExisting == IntPtr.Zero)
            {
                try
                {
                    docData = CreateDocData(pszMkDocument, pvHier, itemid);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else 
            { 
                // Existing document data may come from another editor: anything that is not a
                // DocDataBase, or that IsDocDataCompatible rejects, yields
                // VS_E_INCOMPATIBLEDOCDATA and no view.
                object obj = Marshal.GetObjectForIUnknown(punkDocDataExisting);
                docData = GetDocData(obj);
                if (docData == null || !IsDocDataCompatible(docData))
                {
                    return VSConstants.VS_E_INCOMPATIBLEDOCDATA;
                }
            }

            try
            {
                docView = CreateDocView(docData, out pbstrEditorCaption);
            }
            catch (Exception)
            {
                throw;
            }

            if (docData != null && docView != null)
            {
                // Registering the view here pairs with DocViewBase.Dispose, which removes it from
                // the same list.
                docData.DocViews.Add(docView);
            }

            if (docData != null)
            {
                // Marshal.GetIUnknownForObject adds a COM reference, which the receiver of each
                // returned pointer has to release.
                ppunkDocData = Marshal.GetIUnknownForObject(docData);
            }

            if (docView != null)
            {
                ppunkDocView = Marshal.GetIUnknownForObject(docView);
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Only the primary logical view is supported, mapped to a null physical view name; any
        /// other view yields E_NOTIMPL.
        /// </summary>
        public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
        {
            int hr = VSConstants.E_NOTIMPL;
            pbstrPhysicalView = null;
            if (rguidLogicalView.Equals(VSConstants.LOGVIEWID_Primary))
            {
                hr = VSConstants.S_OK;
            }
            return hr;
        }

        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
        {
            mVsServiceProvider = new ServiceProvider(psp);
            return VSConstants.S_OK;
        }

        public object GetService(Type serviceType)
        {
            return mVsServiceProvider.GetService(serviceType);
        }

        /// <summary>
        /// The lock and flag make only the first call release the service provider; later calls,
        /// including through Close, do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (mLock)
            {
                if (!mIsDisposed)
                {
                    if (disposing && mVsServiceProvider != null)
                    {
                        mVsServiceProvider.Dispose();
                        mVsServiceProvider = null;
                    }
                    mIsDisposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public DocDataBase GetDocData(object obj)
        {
            return obj as DocDataBase;
        }

        /// <summary>
        /// The default accepts any non-null data; overrides can narrow which document data this
        /// editor will share.
        /// </summary>
        public virtual bool IsDocDataCompatible(DocDataBase docData)
        {
            return docData != null;
        }
    }
}
