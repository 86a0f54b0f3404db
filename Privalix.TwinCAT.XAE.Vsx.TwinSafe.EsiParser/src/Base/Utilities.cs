/*
 * Holds two helpers: a native CRC calculation bound to one of two DLLs by process bitness, and a
 * chooser that picks a localized name from a list. TCMODULEVERIFIERCALCULATECRCS forwards its
 * arguments unchanged to the import that matches the running process. GetName prefers the current
 * culture, then LCID 1033, then the first entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    static class UnsafeNativeMethods
    {
        #region 32 bit

        /// <summary>
        /// Both nested classes bind the same entry point but name different DLL files. P/Invoke
        /// resolves a library on its first call, so only the DLL actually called is loaded.
        /// </summary>
        static class X86
        {
            private const string TCMODULEVERIFIER_DLL_PATH = "TcModuleCrcVerifier.dll";
            [System.Runtime.InteropServices.DllImport(TCMODULEVERIFIER_DLL_PATH, EntryPoint = "TCMODULEVERIFIERCALCULATECRCS")]
            internal static extern int TCMODULEVERIFIERCALCULATECRCS(
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
                System.String modulePath,
                uint nSize,
                uint[] moduleIdents,
                int[] results,
                uint[] calculatedCrc,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
                System.String logFileDirectory);

        }

        #endregion

        #region 64 bit

        static class X64
        {
            private const string TCMODULEVERIFIER_DLL_PATH = "TcModuleCrcVerifier.x64.dll";
            [System.Runtime.InteropServices.DllImport(TCMODULEVERIFIER_DLL_PATH, EntryPoint = "TCMODULEVERIFIERCALCULATECRCS")]
            internal static extern int TCMODULEVERIFIERCALCULATECRCS(
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
                System.String modulePath,
                uint nSize,
                uint[] moduleIdents,
                int[] results,
                uint[] calculatedCrc,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
                System.String logFileDirectory);
        }

        #endregion

        /// <summary>
        /// Environment.Is64BitProcess selects the x64 import in a 64-bit process and the x86 import
        /// otherwise; the arguments and the int result pass through unchanged.
        /// </summary>
        internal static int TCMODULEVERIFIERCALCULATECRCS(
            System.String modulePath,
            uint nSize,
            uint[] moduleIdents,
            int[] results,
            uint[] calculatedCrc,
            System.String logFileDirectory
            )
        {
            bool is64 = Environment.Is64BitProcess;
            if (is64)
            {
                return X64.TCMODULEVERIFIERCALCULATECRCS(modulePath, nSize, moduleIdents, results, calculatedCrc, logFileDirectory);
            }
            return X86.TCMODULEVERIFIERCALCULATECRCS(modulePath, nSize, moduleIdents, results, calculatedCrc, logFileDirectory);
        }

    }

    public static class Utilities
    {
        /// <summary>
        /// Read once, when the class is first used, so later changes to the thread's culture do not
        /// affect GetName.
        /// </summary>
        static CultureInfo NameTypeParsingCulture = System.Globalization.CultureInfo.CurrentCulture;

        /// <summary>
        /// LCID 1033 is English (United States), used when the current culture has no entry.
        /// </summary>
        static CultureInfo NameTypeFallbackCulture = new CultureInfo(1033);

        /// <summary>
        /// For entries [1031 "A", 1033 "B"] this returns "A" under culture 1031 and "B" under 1036.
        /// For [1031 "A"] under 1036 it returns "A". A null or empty list gives an empty string.
        /// </summary>
        internal static string GetName(List<Name> names)
        {
            if (names == null || names.Count == 0)
            {
                return string.Empty;
            }

            string nameString = names[0].Value;
            foreach (var name in names)
            {
                // An exact culture match returns at once. A fallback match only records its value
                // and the scan continues, so the last 1033 entry wins.
                if (name.LcId == NameTypeParsingCulture.LCID)
                {
                    return name.Value;
                }
                else if (name.LcId == NameTypeFallbackCulture.LCID)
                {
                    nameString = name.Value;
                }
            }

            return nameString;
        }
    }
}
