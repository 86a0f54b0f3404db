/*
 * Models a GETOBJPARA map of type/value entries, parsed the same way as the class map. ParseMap
 * reads lines after the given start line until one contains the map's EndMapMakro. Entry lines are
 * parsed and collected in TypeValueEntries, other lines are kept as TcCodeLine elements, and the
 * end line is consumed without being stored.
 */
using System.Collections.Generic;
using System.IO;

namespace WizardToolLibrary.TcFileCodeModel
{
    public class TcCodeGetObjParaMap : TcCodeMap
    {
        /// <summary>
        /// Created on first use by TypeValueEntries. While it is null, TypeValueEntryCount reports
        /// 0 without creating it.
        /// </summary>
        private List<TcCodeGetObjParaMapTypeValueEntry> _typeValueEntries = null;

        public TcCodeGetObjParaMap(string line)
            : base(line, "GETOBJPARA")
        {
        }

        public static TcCodeGetObjParaMap ParseMap(string lineMapStart, TextReader reader)
        {
            string className;
            TcCodeGetObjParaMap map = null;

            className = ParseMapName(lineMapStart);
            map = new TcCodeGetObjParaMap(lineMapStart);

            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (TcCodeGetObjParaMapTypeValueEntry.IsMapEntry(line))
                {
                    TcCodeGetObjParaMapTypeValueEntry entry = TcCodeGetObjParaMapTypeValueEntry.ParseMapEntry(line);
                    // Parsed entries go only into TypeValueEntries, whereas AddTypeValueEntry also
                    // registers each entry through AddEntry.
                    map.TypeValueEntries.Add(entry);
                    continue;
                }
                if (line.Contains(map.EndMapMakro))
                {
                    break;
                }
                map.AddCodeElement(new TcCodeLine(line));
            }

            return map;
        }

        #region public properties
        public int TypeValueEntryCount
        {
            get
            {
                if (_typeValueEntries == null)
                {
                    return 0;
                }
                return _typeValueEntries.Count;
            }
        }

        public List<TcCodeGetObjParaMapTypeValueEntry> TypeValueEntries
        {
            get
            {
                if (_typeValueEntries == null)
                {
                    _typeValueEntries = new List<TcCodeGetObjParaMapTypeValueEntry>();
                }
                return _typeValueEntries;
            }
        }
        #endregion

        public void AddTypeValueEntry(string pidVariableName, string typeString, string valueVariableName)
        {
            TcCodeGetObjParaMapTypeValueEntry entry = new TcCodeGetObjParaMapTypeValueEntry(pidVariableName, typeString, valueVariableName);
            TypeValueEntries.Add(entry);
            AddEntry(entry);
        }
    }
}
