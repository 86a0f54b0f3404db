/*
 * Editor factory the shell uses to open .pluts files. After SetSite supplies the service provider,
 * CreateEditorInstance builds a new ProjectLUTSConfigDocData with that provider and a
 * ProjectLUTSConfigDocView over it, and returns both as COM pointers. Only the primary logical
 * view is mapped, and Close or Dispose release the wrapped provider.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling
{
	#region ProjectLUTSConfigEditorFactory
	[Guid("AFC78B0D-1A39-4952-8AAB-252E4FA5AD39")]
	internal sealed class ProjectLUTSConfigEditorFactory : IVsEditorFactory, IDisposable, System.IServiceProvider
	{
		#region Fields
		/// <summary>
		/// Matches the Guid attribute on the class; each document receives it as its class ID, and
		/// it is reported as the command UI GUID.
		/// </summary>
		public static readonly Guid GuidProjectLUTSConfigEditorFactory = new Guid("AFC78B0D-1A39-4952-8AAB-252E4FA5AD39");
		public const string Extension = ".pluts";
		private ServiceProvider mServiceProvider;

		#endregion

		#region Interface
		#region IVsEditorFactory
		public int Close()
		{
			((IDisposable)this).Dispose();
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Requires CEF_OPENFILE or CEF_SILENT in grfCreateDoc and refuses to share existing
		/// document data with VS_E_INCOMPATIBLEDOCDATA, so each call creates a fresh document and
		/// view. The out values are preset so every early return leaves null pointers.
		/// </summary>
		public int CreateEditorInstance(
						uint          grfCreateDoc,
						string        pszMkDocument,
						string        pszPhysicalView,
						IVsHierarchy  pvHier,
						uint          itemid,
						System.IntPtr punkDocDataExisting,
						out System.IntPtr ppunkDocView,
						out System.IntPtr ppunkDocData,
						out string pbstrEditorCaption,
						out Guid pguidCmdUI,
						out int pgrfCDW)
		{
			// Initialize to null
			ppunkDocView = IntPtr.Zero;
			ppunkDocData = IntPtr.Zero;
			pguidCmdUI = ProjectLUTSConfigEditorFactory.GuidProjectLUTSConfigEditorFactory;
			pgrfCDW = 0;
			pbstrEditorCaption = null;

			// Validate inputs
			if((grfCreateDoc & (VSConstants.CEF_OPENFILE | VSConstants.CEF_SILENT)) == 0)
			{
				return VSConstants.E_INVALIDARG;
			}

			if(punkDocDataExisting != IntPtr.Zero)
			{
				return VSConstants.VS_E_INCOMPATIBLEDOCDATA;
			}

			// Create the Document (editor)
			ProjectLUTSConfigDocData docData = new ProjectLUTSConfigDocData(this.mServiceProvider, pvHier, itemid, GuidProjectLUTSConfigEditorFactory);
			var docView = new ProjectLUTSConfigDocView(docData);

			// Get Docdata for running document table
			ppunkDocData = Marshal.GetIUnknownForObject(docData);
			ppunkDocView = Marshal.GetIUnknownForObject(docView);

			pbstrEditorCaption = string.Empty;
			return VSConstants.S_OK;
		}

		public int MapLogicalView(ref Guid rguidLogicalView, out string pbstrPhysicalView)
		{
			pbstrPhysicalView = null;
			if(VSConstants.LOGVIEWID_Primary == rguidLogicalView)
			{
				return VSConstants.S_OK;
			}
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// Must run before CreateEditorInstance, which passes mServiceProvider to the new document
		/// data.
		/// </summary>
		public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp)
		{
			this.mServiceProvider = new ServiceProvider(psp);

			return VSConstants.S_OK;
		}
		#endregion

		#region IDisposable

		public void Dispose()
		{
			if(this.mServiceProvider != null)
				this.mServiceProvider.Dispose();
		}
		#endregion

		#region IServiceProvider
		public object GetService(Type serviceType)
		{
			return this.mServiceProvider.GetService(serviceType);
		}
		#endregion

		#endregion
	}
	#endregion
}
