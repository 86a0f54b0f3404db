/*
 * Holds one immutable message produced during import or export conversion: its kind, line and
 * column, a location text and the message text, all set once by the constructor.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport
{
    public class ConversionMessage
    {
        public ConversionMessageKind Kind { get; private set; }
        public int Line { get; private set; }
        public int Column { get; private set; }
        public string Location { get; private set; }
        public string Message { get; private set; }
        /// <summary>
        /// All five values are stored as given and cannot be changed afterwards, because every
        /// setter is private.
        /// </summary>
        public ConversionMessage(ConversionMessageKind kind, int line, int column, string location, string message)
        {
            Kind = kind;
            Line = line;
            Column = column;
            Location = location;
            Message = message;
        }
    }
}
