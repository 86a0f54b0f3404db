/*
 * Holds one map entry line as text; IsMapEntry treats any non-null line that contains "_ENTRY" as
 * an entry.
 */
using System;
using System.Linq;

namespace WizardToolLibrary.TcFileCodeModel
{
    public class TcCodeMapEntry : TcCodeElement
    {

        public TcCodeMapEntry(string line)
            :base(line)
        {

        }

        public static bool IsMapEntry(string line)
        {
            return line != null && line.Contains("_ENTRY");
        }

        public static TcCodeMapEntry ParseMapEntry(string line)
        {
            TcCodeMapEntry entry = null;
            return entry;
        }
    }
}
