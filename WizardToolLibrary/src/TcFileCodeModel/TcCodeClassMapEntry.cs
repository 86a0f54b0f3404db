/*
 * Represents one CLASS_ENTRY line of a class map as three names: the class id variable, the
 * service constant and the class name. ParseMapEntry splits a source line into these names,
 * IsMapEntry decides which lines are entries, and Text writes the names back in the same macro
 * form. Text output parses back to the same three names.
 */
using System;

namespace WizardToolLibrary.TcFileCodeModel
{
    public class TcCodeClassMapEntry : TcCodeMapEntry
    {
        private string _cidVariableName;
        private string _serviceConstantName;
        private string _className;

        public TcCodeClassMapEntry(string line) : base(line)
        {
        }

        /// <summary>
        /// Each setter rejects null, empty or whitespace-only values with ArgumentException, so an
        /// entry built through this constructor always holds three non-blank names.
        /// </summary>
        public TcCodeClassMapEntry(string cidVariableName, string serviceConstantName, string className)
            : base(null)
        {
            CidVariableName = cidVariableName;
            ServiceConstantName = serviceConstantName;
            ClassName = className;
        }

        #region public properties
        public string CidVariableName
        {
            get { return _cidVariableName; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentException("Name of class id variable is invalid.");
                }
                _cidVariableName = value;
            }
        }

        public string ClassName
        {
            get { return _className; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentException("Name of the class is invalid.");
                }
                _className = value;
            }
        }

        public string ServiceConstantName
        {
            get { return _serviceConstantName; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentException("Name of the service constant is invalid.");
                }
                _serviceConstantName = value;
            }
        }

        public override string Text
        {
            // Example: CID_A, SRV_B and Foo produce a tab, then CLASS_ENTRY(CID_A, SRV_B "!Foo",
            // Foo), then CRLF. The class name appears twice, once quoted with a leading !, and no
            // comma separates the service constant from the quoted name.
            get { return string.Format("\tCLASS_ENTRY({0}, {1} \"!{2}\", {2})\r\n", _cidVariableName, _serviceConstantName, _className); }
        }
        #endregion

        /// <summary>
        /// Returns false for null and for lines without CLASS_ENTRY. Only the first occurrence is
        /// checked, so a line such as // CLASS_ENTRY(...) is rejected because its prefix is not
        /// blank.
        /// </summary>
        public static bool IsMapEntry(string line)
        {
            if (line != null)
            {
                // Only whitespace may precede the entry, so commented out entries are skipped.
                // Some users tend to comment the first entry.
                int startLine = line.IndexOf("CLASS_ENTRY");
                if (startLine >= 0)
                {
                    string comment = line.Substring(0, startLine);
                    if (string.IsNullOrWhiteSpace(comment))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Splits the line by position. The id variable lies between the first ( and the following
        /// comma, the service constant between that comma and the next double quote, and the class
        /// name between the first comma after that quote and the next ). Example:
        /// CLASS_ENTRY(CID_A, SRV_B "!Foo", Foo) yields CID_A, SRV_B and Foo, each trimmed.
        /// </summary>
        public static TcCodeClassMapEntry ParseMapEntry(string line)
        {
            int startPos, endPos;
            string cidVariable = null;
            string serviceConstant = null;
            string className = null;
            TcCodeClassMapEntry entry = null;

            startPos = line.IndexOf('(') + 1;
            endPos = line.IndexOf(',', startPos);
            if (startPos > 0 && endPos > startPos)
            {
                cidVariable = line.Substring(startPos, endPos - startPos).Trim();
            }
            startPos = endPos + 1;
            endPos = line.IndexOf('"', startPos);
            if (startPos > 0 && endPos > startPos)
            {
                serviceConstant = line.Substring(startPos, endPos - startPos).Trim();
            }
            startPos = line.IndexOf(',', endPos) + 1;
            endPos = line.IndexOf(')', startPos);
            if (startPos > 0 && endPos > startPos)
            {
                className = line.Substring(startPos, endPos - startPos).Trim();
            }
            // A part whose delimiters are not found stays null, and the constructor's setters then
            // throw ArgumentException instead of returning a partial entry.
            entry = new TcCodeClassMapEntry(cidVariable, serviceConstant, className);
            return entry;
        }
    }
}
