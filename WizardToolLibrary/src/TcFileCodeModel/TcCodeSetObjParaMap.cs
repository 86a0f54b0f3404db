/*
 * Specialises the map for SETOBJPARA blocks and keeps the typed SETOBJPARA_TYPE_VALUE entries in a
 * lazily created list alongside the generic code elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WizardToolLibrary.TcFileCodeModel
{
	public class TcCodeSetObjParaMap : TcCodeMap
	{
        private List<TcCodeSetObjParaMapTypeValueEntry> _typeValueEntries = null;

		/// <summary>
		/// The fixed name makes the END line "END_SETOBJPARA_MAP()".
		/// </summary>
		public TcCodeSetObjParaMap(string line)
            : base(line, "SETOBJPARA")
		{
		}

        /// <summary>
        /// Type-value lines are parsed into TypeValueEntries; other lines up to the END line become
        /// plain code elements inside the block.
        /// </summary>
        public static TcCodeSetObjParaMap ParseMap(string lineMapStart, System.IO.TextReader reader)
        {
            string line;
            string mapName;
            TcCodeSetObjParaMap setMap = null;

            mapName = ParseMapName(lineMapStart);
            setMap = new TcCodeSetObjParaMap(lineMapStart);

            while ((line = reader.ReadLine()) != null)
            {
                if(TcCodeSetObjParaMapTypeValueEntry.IsMapEntry(line))
                {
                    TcCodeSetObjParaMapTypeValueEntry typeValueEntry = TcCodeSetObjParaMapTypeValueEntry.ParseMapEntry(line);
                    setMap.TypeValueEntries.Add(typeValueEntry);
                    continue;
                }
                if (line.Contains(setMap.EndMapMakro))
                {
                    break;
                }
                else
                {
                    setMap.AddCodeElement(new TcCodeLine(line));
                }
            }

            return setMap;
        }

        /// <summary>
        /// Reports 0 without creating the list, unlike the TypeValueEntries getter.
        /// </summary>
        public int TypeValueEntryCount
        {
            get
            {
                if(_typeValueEntries == null)
                {
                    return 0;
                }
                else
                {
                    return _typeValueEntries.Count;
                }
            }
        }

        public List<TcCodeSetObjParaMapTypeValueEntry> TypeValueEntries
        {
            get
            {
                if (_typeValueEntries == null)
                {
                    _typeValueEntries = new List<TcCodeSetObjParaMapTypeValueEntry>();
                }
                return _typeValueEntries;
            }
        }

        /// <summary>
        /// Records the entry both in TypeValueEntries and, through AddEntry, in the base entry list
        /// and among the code elements before the END line.
        /// </summary>
        public void AddTypeValueEntry(string pidVariableName, string typeString, string valueVariableName)
        {
            TcCodeSetObjParaMapTypeValueEntry entry = new TcCodeSetObjParaMapTypeValueEntry(pidVariableName, typeString, valueVariableName);
            TypeValueEntries.Add(entry);
            AddEntry(entry);
        }
	}
}
