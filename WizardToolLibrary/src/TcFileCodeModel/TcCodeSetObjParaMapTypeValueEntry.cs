/*
 * Represents one SETOBJPARA_TYPE_VALUE line, which holds a parameter id, a type and a value
 * variable. Instances come either from ParseMapEntry on a source line or from the three-value
 * constructor. Text always rebuilds the line from those three fields.
 */
using System;

namespace WizardToolLibrary.TcFileCodeModel
{
    public class TcCodeSetObjParaMapTypeValueEntry : TcCodeMapEntry
    {
        private string _pidVariableName = null;
        private string _typeString = null;
        private string _valueVariableName = null;

        public TcCodeSetObjParaMapTypeValueEntry(string line)
            : base(line)
        {
        }

        /// <summary>
        /// Used by TcCodeSetObjParaMap.AddTypeValueEntry; the base receives a null line because the
        /// output comes from the properties.
        /// </summary>
        public TcCodeSetObjParaMapTypeValueEntry(string pidVariableName, string typeString, string valueVariableName)
            : base(null)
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
                // The output is fixed-format: a leading tab, the three fields joined by ", " and a
                // CRLF ending, so the original spacing of a parsed line is not preserved.
                return string.Format("\tSETOBJPARA_TYPE_VALUE({0}, {1}, {2})\r\n", _pidVariableName, _typeString, _valueVariableName);
            }
        }

        public static bool IsMapEntry(string line)
        {
            if (line != null)
            {
                int iZPosKeyWord = line.IndexOf("SETOBJPARA_TYPE_VALUE");
                // Requires an index above 0 and a whitespace-only prefix, so "
                // SETOBJPARA_TYPE_VALUE(a, b, c)" qualifies, while a line whose keyword starts at
                // index 0 or follows other text does not.
                if (iZPosKeyWord > 0)
                {
                    string prefix = line.Substring(0, iZPosKeyWord);
                    if (string.IsNullOrWhiteSpace(prefix))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static TcCodeSetObjParaMapTypeValueEntry ParseMapEntry(string line)
        {
            int iStart, iEnd;
            TcCodeSetObjParaMapTypeValueEntry mapEntry = new TcCodeSetObjParaMapTypeValueEntry(line);

            // For "\tSETOBJPARA_TYPE_VALUE( PID_A ,int, m_a)" the trimmed fields are "PID_A",
            // "int" and "m_a"; if a comma or the closing parenthesis is missing, iEnd is -1, the
            // next start becomes 0 and the guards leave the remaining fields null.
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
