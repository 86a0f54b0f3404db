/*
 * Models a BEGIN_..._MAP block. The start line and a generated END_<name>_MAP() line bracket the
 * child elements. ParseMap consumes lines from the shared reader until that END line and stores
 * entry lines and other lines between the two. Subclasses reuse the constructor, the insertion
 * order of AddCodeElement and AddEntry to build specialised maps.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace WizardToolLibrary.TcFileCodeModel
{
    public class TcCodeMap : TcCodeElement
    {
        /// <summary>
        /// Matches, anywhere in a line, an uppercase map keyword followed by a parenthesised list
        /// of identifiers, commas and whitespace, such as "BEGIN_CLASS_MAP(CFoo)"; an empty "()"
        /// also matches.
        /// </summary>
        private static readonly Regex _isMapRegex = new Regex("BEGIN_[A-Z_]+_MAP\\((([a-zA-Z][a-zA-Z0-9_]*)|(\\,)|(\\s))*\\)");

        protected List<TcCodeMapEntry> _entries = null;

        private string _endMapMakro;

        public TcCodeMap(string line, string name)
            :base(line)
        {
            // The END line is built from the name, so the name must be set before that line is
            // added below; an empty or blank name throws ArgumentException.
            EndMapMakro = name;

            base.AddCodeElement(new TcCodeLine(line));
            base.AddCodeElement(new TcCodeLine(EndMapMakro));
            _entries = new List<TcCodeMapEntry>();
        }

        public int EntryCount
        {
            get { return _entries.Count; }
        }

        public override string Text
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                foreach (TcCodeElement element in CodeElements)
                {
                    builder.Append(element);
                }

                return builder.ToString();
            }
        }

        public string EndMapMakro
        {
            get { return _endMapMakro; }
            private set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentException("Map name cannot be empty.");
                }
                _endMapMakro = string.Format("END_{0}_MAP()", value);
            }
        }

        /// <summary>
        /// Inserts before the current last element, which after the constructor is the END line, so
        /// each added element lands inside the block.
        /// </summary>
        public override void AddCodeElement(TcCodeElement element)
        {
            _codeElements.Insert(_codeElements.Count - 1, element);
        }

        protected void AddEntry(TcCodeMapEntry entry)
        {
            _entries.Add(entry);
            AddCodeElement(entry);
        }

        protected void AddEntry(string line)
        {
            // Unlike the other overload, this one does not record the line in _entries, so
            // EntryCount leaves it out.
            TcCodeMapEntry mapEntry = new TcCodeMapEntry(line);
            AddCodeElement(mapEntry);
        }

        public static bool IsMap(string line)
        {
            return _isMapRegex.IsMatch(line);
        }
        public static string ParseMapName(string lineMapStart)
        {
            // find MapType keyword and read chars from this index up to the following '_MAP' keyword 
            int iStart = lineMapStart.IndexOf("BEGIN_") + 6;
            int iEnd = lineMapStart.IndexOf("_MAP", iStart);
            if(iStart > 0 && iEnd > iStart)
            {
                return lineMapStart.Substring(iStart, iEnd - iStart);
            }
            return null;
        }
        public static TcCodeMap ParseMap(string lineMapStart, TextReader reader)
        {
            string line;
            string mapName;
            TcCodeMap tcMap = null;

            mapName = ParseMapName(lineMapStart);
            tcMap= new TcCodeMap(lineMapStart, mapName);

            // The END line itself is consumed but not stored because the constructor already added
            // one; if the reader runs out first, the map keeps whatever was read.
            while ((line = reader.ReadLine()) != null)
            {
                if(TcCodeClassMapEntry.IsMapEntry(line))
                {
                    tcMap.AddEntry(line);
                    continue;
                }
                if(line.Contains(tcMap.EndMapMakro))
                {
                    break;
                }
                else
                {
                    tcMap.AddCodeElement(new TcCodeLine(line));
                }
            }

            return tcMap;
        }
    }
}
