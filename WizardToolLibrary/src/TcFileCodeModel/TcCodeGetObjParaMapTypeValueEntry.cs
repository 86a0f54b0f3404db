/*
 * Models one GETOBJPARA_TYPE_VALUE line inside a map. An instance is built either from a source
 * line, whose three arguments ParseMapEntry extracts, or directly from three values. In both cases
 * Text regenerates the line from the three fields rather than echoing the original text.
 */
using System;

namespace WizardToolLibrary.TcFileCodeModel
{
	public class TcCodeGetObjParaMapTypeValueEntry : TcCodeMapEntry
	{
        private string _pidVariableName = null;
        private string _typeString = null;
        private string _valueVariableName = null;

		public TcCodeGetObjParaMapTypeValueEntry(string line)
            : base(line)
		{
		}

        /// <summary>
        /// Passes a null line to the base because the output comes only from the three properties.
        /// </summary>
        public TcCodeGetObjParaMapTypeValueEntry(string pidVariableName, string typeString, string valueVariableName)
            :base (null)
        {
            PidVariableName = pidVariableName;
            TypeString = typeString;
            ValueVariableName = valueVariableName;
        }


        public string PidVariableName
        {
            get { return _pidVariableName; }
            set { _pidVariableName = value; }
        }

        public string TypeString
        {
            get { return _typeString; }
            set { _typeString = value; }
        }

        public string ValueVariableName
        {
            get { return _valueVariableName; }
            set { _valueVariableName = value; }
        }

        public override string Text
        {
            get
            {
                // Uses a fixed format: for PID_X, int and m_x the result is
                // "\tGETOBJPARA_TYPE_VALUE(PID_X, int, m_x)\r\n", and null fields format as empty
                // text.
                return string.Format("\tGETOBJPARA_TYPE_VALUE({0}, {1}, {2})\r\n", _pidVariableName, _typeString, _valueVariableName);
            }
        }

        public static bool IsMapEntry(string line)
        {
            if(line != null)
            {
                int iZPosKeyWord = line.IndexOf("GETOBJPARA_TYPE_VALUE");
                // The keyword must start at index 1 or later with only whitespace before it, so a
                // tab-indented line passes while a line that starts with the keyword does not.
                if(iZPosKeyWord > 0)
                {
                    string prefix = line.Substring(0, iZPosKeyWord);
                    if(string.IsNullOrWhiteSpace(prefix))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static TcCodeGetObjParaMapTypeValueEntry ParseMapEntry(string line)
        {
            int iStart, iEnd;
            TcCodeGetObjParaMapTypeValueEntry mapEntry = new TcCodeGetObjParaMapTypeValueEntry(line);

            // Each field is cut between successive delimiters and trimmed; if a comma or the
            // closing parenthesis is missing, iEnd is -1, the guard fails and that field and the
            // following ones stay null.
            iStart = line.IndexOf('(') + 1;
            iEnd = line.IndexOf(',', iStart);
            if (iStart > 0 && iEnd > iStart)
            {
                mapEntry.PidVariableName = line.Substring(iStart, iEnd - iStart).Trim();
            }
            iStart = iEnd + 1;
            iEnd = line.IndexOf(',', iStart);
            if (iStart > 0 && iEnd > iStart)
            {
                mapEntry.TypeString = line.Substring(iStart, iEnd - iStart).Trim();
            }
            iStart = iEnd + 1;
            iEnd = line.IndexOf(')', iStart);
            if (iStart > 0 && iEnd > iStart)
            {
                mapEntry.ValueVariableName = line.Substring(iStart, iEnd - iStart).Trim();
            }

            return mapEntry;
        }
    }
}
