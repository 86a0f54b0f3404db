using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The solution could not resolve a dropped project reference (IVsSolution.GetItemOfProjref
    /// failed with the HRESULT given).
    /// </summary>
    internal class GetItemOfProjrefException : COMException
    {
        public GetItemOfProjrefException(IVsSolution solution, string projectRef, int hr)
            : base(string.Format("The project reference '{0}' could not be resolved.", projectRef), hr)
        {
        }
    }
}
