/*
 * Represents a #include line kept verbatim; IsInclude accepts any line whose first non-blank text
 * is "#include" and returns false for null.
 */
using System;

namespace WizardToolLibrary.TcFileCodeModel
{
	internal class TcCodeInclude : TcCodeLine
    {
        public static bool IsInclude(string line)
        {
            // #include "TcOci.h"
            if (line != null)
            {
                return line.TrimStart().StartsWith("#include");
            }

            return false;
        }

        public TcCodeInclude(string line)
            :base (line)
        {

        }
	}
}
