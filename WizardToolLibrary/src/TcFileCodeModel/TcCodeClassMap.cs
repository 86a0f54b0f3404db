/*
 * Builds a class map model from source text. ParseMap takes the opening line the caller has
 * already read, then pulls lines from the reader until one contains END_CLASS_MAP(). Entry lines
 * become TcCodeClassMapEntry objects, other lines are kept as TcCodeLine elements, and the closing
 * line is consumed but not stored.
 */
using System.IO;

namespace WizardToolLibrary.TcFileCodeModel
{
    public class TcCodeClassMap : TcCodeMap
    {
        public TcCodeClassMap(string line)
            : base(line, "CLASS")
        {
        }

        public void AddEntry(string cidVariableName, string serviceName, string className)
        {
            TcCodeClassMapEntry entry = new TcCodeClassMapEntry(cidVariableName, serviceName, className);
            AddEntry((TcCodeMapEntry)entry);
        }

        public static TcCodeClassMap ParseMap(string lineMapStart, TextReader reader)
        {
            string className;
            const string mapEndLine = "END_CLASS_MAP()";
            TcCodeClassMap map = null;

            className = ParseMapName(lineMapStart);
            map = new TcCodeClassMap(lineMapStart);

            string line;
            // If the reader runs out before the closing line appears, the map is still returned
            // with whatever was read.
            while((line = reader.ReadLine()) != null)
            {
                if (TcCodeClassMapEntry.IsMapEntry(line))
                {
                    map.AddEntry(TcCodeClassMapEntry.ParseMapEntry(line));
                    continue;
                }
                if (line.Contains(mapEndLine))
                {
                    break;
                }
                map.AddCodeElement(new TcCodeLine(line));
            }
            
            return map;
        }
    }
}
