/*
 * Models a block between "// @WIZARD_BEGIN" and "// @WIZARD_END" comment lines. ParseWizardSection
 * copies every line in between as a plain line. The markers are kept as given or fall back to
 * fixed defaults, and Text writes the start marker, the contents and the end marker in that order.
 */
using System;
using System.Linq;
using System.Text;

namespace WizardToolLibrary.TcFileCodeModel
{
    public class TcCodeWizardSection : TcCodeElement
    {
        private TcCodeLine _startMarker = null;
        private TcCodeLine _endMarker = null;

        /// <summary>
        /// Used for new sections; both markers come from the getters' defaults.
        /// </summary>
        public TcCodeWizardSection()
            :base(null)
        {

        }

        public TcCodeWizardSection(string line)
            :base(line)
        {
            // Goes through the setter, so a line that is not a begin marker is ignored and the
            // default start marker is used instead.
            StartMarker = new TcCodeLine(line);
        }

        public TcCodeLine StartMarker
        {
            get
            {
                if (_startMarker == null)
                {
                    // Fixed default value
                    _startMarker = new TcCodeLine("// @WIZARD_BEGIN // Do not touch the comment. This section is used by the Wizard to insert generated code.");
                }
                return _startMarker;
            }
            // Keeps the previous or default marker without error when the value's Text, after
            // leading whitespace, does not start with the marker; the trailing newline that
            // TcCodeLine adds does not affect this check.
            set
            {
                if(IsBeginWizardSection(value.Text))
                {
                    _startMarker = value;
                }
            }
        }

        public TcCodeLine EndMarker
        {
            get
            {
                if (_endMarker == null)
                {
                    // Fixed default value
                    _endMarker = new TcCodeLine("// @WIZARD_END // Do not touch the comment. The section used by the wizard ends here.");

                }
                return _endMarker;

            }
            set
            {
                if (IsEndWizardSection(value.Text))
                {
                    _endMarker = value;
                }
            }
        }

        public override string Text
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                
                // Each marker's Text already ends with a newline, so the markers sit on their own
                // lines around the contents.
                builder.Append(StartMarker.Text);
                foreach (TcCodeElement element in CodeElements)
                {
                    builder.Append(element);
                }
                builder.Append(EndMarker.Text);
                return builder.ToString();
            }
        }

        public static bool IsBeginWizardSection(string line)
        {
            if(line != null)
            {
                return line.TrimStart().StartsWith("// @WIZARD_BEGIN");
            }

            return false;
        }

        public static bool IsEndWizardSection(string line)
        {
            if (line != null)
            {
                return line.TrimStart().StartsWith("// @WIZARD_END");
            }

            return false;
        }

        public static TcCodeWizardSection ParseWizardSection(string lineStart, System.IO.TextReader reader)
        {
            string line;
            TcCodeWizardSection wizardSection = new TcCodeWizardSection(lineStart);

            // Lines inside the section are not checked for maps or includes; if the reader ends
            // before an end marker, Text writes the default end marker.
            while ((line = reader.ReadLine()) != null)
            {
                if (IsEndWizardSection(line))
                {
                    wizardSection.EndMarker = new TcCodeLine(line);
                    break;
                }
                wizardSection.CodeElements.Add(new TcCodeLine(line));
            }

            return wizardSection;
        }
    }
}
