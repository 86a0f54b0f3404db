/*
 * Loads a C++ source file into an ordered list of top-level elements by reading it line by line.
 * Lines that open a map, a wizard section or an include become specialised elements, and the map
 * and section parsers consume their following lines from the same reader. Typed lists hold the
 * same objects for direct access. Edits insert into both the ordered list and a typed list, and
 * Save and GetText concatenate each element's Text in order, so the ordered list alone decides the
 * output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace WizardToolLibrary.TcFileCodeModel
{
    /// <summary>  
    /// TwinCAT C++ Wizard and CodeModel wrapper class to grabe all related information of a class file.
    /// </summary>
	public class TcFileCodeModel
	{
        /// <summary>
        /// Holds the top-level elements in file order; this is the only list that Save and GetText
        /// write.
        /// </summary>
        private List<TcCodeElement> _codeElements = null;
        private List<TcCodeMap> _codeMaps = null;

        private List<TcCodeClassMap> _classMaps = null;
        /// <summary>
        /// These three lists start null and are created on first use by their properties; the count
        /// properties report 0 without creating them.
        /// </summary>
        private List<TcCodeSetObjParaMap> _setObjParaMaps = null;
        private List<TcCodeGetObjParaMap> _getObjParaMaps = null;
        private List<TcCodeWizardSection> _wizardSections = null;
        
        private List<TcCodeInclude> _codeIncludes = null;

        /// <summary>
        ///  Creates a TwinCAT file code model instance.
        /// </summary>
        /// <param name="fileName"></param>
		public TcFileCodeModel(string fileName)
		{
            _codeElements = new List<TcCodeElement>();
            _codeMaps = new List<TcCodeMap>();

            _classMaps = new List<TcCodeClassMap>();
            _codeIncludes = new List<TcCodeInclude>();

            // All parsing happens here; the reader is closed after ParseLines has consumed every
            // line and returned.
            StreamReader reader = new StreamReader(fileName);

            ParseLines(reader);
			
            reader.Close();
		}

        public int ClassMapCount
        {
            get { return _classMaps.Count; }
        }

        public int SetObjParaMapCount
        {
            get 
            {
                if(_setObjParaMaps == null)
                {
                    return 0;
                }
                else
                {
                    return _setObjParaMaps.Count;
                }
            }
        }

        public List<TcCodeSetObjParaMap> TcSetObjParaMaps
        {
            get 
            {
                if(_setObjParaMaps == null)
                {
                    _setObjParaMaps = new List<TcCodeSetObjParaMap>();
                }
                return _setObjParaMaps;
            }
        }

        public int TcGetObjParaMapCount
        {
            get
            {
                if (_getObjParaMaps == null)
                {
                    return 0;
                }
                else
                {
                    return _getObjParaMaps.Count;
                }
            }
        }

        public List<TcCodeGetObjParaMap> TcGetObjParaMaps
        {
            get
            {
                if (_getObjParaMaps == null)
                {
                    _getObjParaMaps = new List<TcCodeGetObjParaMap>();
                }
                return _getObjParaMaps;
            }
        }
        
        public int WizardSectionCount
        {
            get 
            {
                if(_wizardSections == null)
                {
                    return 0;
                }
                else
                {
                    return _wizardSections.Count;
                }
            }
        }

        public List<TcCodeWizardSection> WizardSections
        {
            get 
            {
                if(_wizardSections == null)
                {
                    _wizardSections = new List<TcCodeWizardSection>();
                }
                return _wizardSections;
            }
        }

        /// <summary>
        /// Appends the new section, with default markers, after all existing elements, which places
        /// it at the end of the file.
        /// </summary>
        public TcCodeWizardSection AddWizardSection()
        {
            TcCodeWizardSection wizardSection = new TcCodeWizardSection();
            WizardSections.Add(wizardSection);
            _codeElements.Add(wizardSection);
            return wizardSection;
        }

        public void AddInclude(string includeFile)
        {
            TcCodeInclude include = new TcCodeInclude("#include \"" + includeFile + "\"");

            // The index must be computed before the new include joins _codeIncludes; otherwise
            // LastIncludeCodeElement would return this include, which is not yet in _codeElements,
            // IndexOf would give -1 and the include would go to position 0.
            int insertIdx = GetInsertIdx();
            _codeIncludes.Add(include);
            _codeElements.Insert(insertIdx, include);
        }

        /// <summary>
        /// When includes exist, returns the slot after the last one, so a last include at index 2
        /// gives 3; without any, returns 4 when there are more than four elements and otherwise the
        /// current count, which appends.
        /// </summary>
        private int GetInsertIdx()
        {
            if(_codeIncludes.Count > 0)
            {
                // append after last include
                return _codeElements.IndexOf(LastIncludeCodeElement()) + 1;
            }
            else
            {
                // insert after 4 first elements or at the end if less code elements.
                return _codeElements.Count > 4  ? 4 : _codeElements.Count;
            }
        }

        private TcCodeInclude LastIncludeCodeElement()
        {
            return _codeIncludes.ElementAt(_codeIncludes.Count -1);
        }

        /// <summary>
        /// Indexes only CLASS maps, in file order; an out-of-range index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public TcCodeClassMap GetClassMap(int index)
        {
            return _classMaps[index];
        }

        public void Save(string fileName)
        {
            StreamWriter writer = new StreamWriter(fileName);

            // Writes each element's Text back to back with no separators, because each element
            // supplies its own line endings.
            foreach (TcCodeElement codeElement in _codeElements)
            {
                writer.Write(codeElement.Text);
            }

            writer.Close();
        }

        public string GetText()
        {
            StringBuilder builder = new StringBuilder();

            foreach (TcCodeElement codeElement in _codeElements)
            {
                builder.Append(codeElement.Text);
            }

            return builder.ToString();
        }

        private void ParseLines(StreamReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // The checks run in this order, so a line that matches the map pattern is never
                // treated as a wizard marker or an include, and lines consumed by a map or section
                // parser never reach these checks.
                if (TcCodeMap.IsMap(line))
                {
                    string mapType = TcCodeMap.ParseMapName(line);
                    TcCodeMap tcMap = null;

                    // CLASS, SETOBJPARA and GETOBJPARA maps go to their specialised parsers and
                    // typed lists; any other map name is parsed as a generic map held only in
                    // _codeMaps and _codeElements.
                    if (mapType.Equals("CLASS"))
                    {
                        TcCodeClassMap classMap = TcCodeClassMap.ParseMap(line, reader);
                        _classMaps.Add(classMap);
                        tcMap = classMap;
                    }
                    else if (mapType.Equals("SETOBJPARA"))
                    {
                        TcCodeSetObjParaMap setObjParaMap = TcCodeSetObjParaMap.ParseMap(line, reader);
                        TcSetObjParaMaps.Add(setObjParaMap);
                        tcMap = setObjParaMap;
                    }
                    else if (mapType.Equals("GETOBJPARA"))
                    {
                        TcCodeGetObjParaMap getObjParaMap = TcCodeGetObjParaMap.ParseMap(line, reader);
                        TcGetObjParaMaps.Add(getObjParaMap);
                        tcMap = getObjParaMap;
                    }
                    else
                    {
                        tcMap = TcCodeMap.ParseMap(line, reader);
                    }

                    if (tcMap != null)
                    {
                        _codeMaps.Add(tcMap);
                        _codeElements.Add(tcMap);
                    }
                }
                else if (TcCodeWizardSection.IsBeginWizardSection(line))
                {
                    TcCodeWizardSection wizardSection = TcCodeWizardSection.ParseWizardSection(line, reader);
                    WizardSections.Add(wizardSection);
                    _codeElements.Add(wizardSection);
                }
                else if (TcCodeInclude.IsInclude(line))
                {
                    TcCodeInclude include = new TcCodeInclude(line);
                    _codeIncludes.Add(include);
                    _codeElements.Add(include);
                }
                else
                {
                    _codeElements.Add(new TcCodeLine(line));
                }

            }
        }
    }
}
