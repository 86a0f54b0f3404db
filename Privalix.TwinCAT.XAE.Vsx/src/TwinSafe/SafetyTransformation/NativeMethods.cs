/*
 * Declares P/Invoke entry points into kernel32, User32 and ole32 for loading a DLL, looking up an
 * exported function, freeing the module, and getting a COM bind context and the running object
 * table.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    static class NativeMethods
    {
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// The module handle must come from LoadLibrary; the result is IntPtr.Zero when the export
        /// is not found.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, String procedureName);

        /// <summary>
        /// Releases a handle obtained from LoadLibrary; after this, pointers taken from
        /// GetProcAddress on it must not be called.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);

        //To bring window to front
        [DllImport("User32")]
        private static extern int ShowWindow(int hwnd, int nCmdShow);

        [DllImport("ole32.dll")]
        public static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);

        /// <summary>
        /// The reserved argument must be 0; a zero return means success.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable prot);
    }
}
