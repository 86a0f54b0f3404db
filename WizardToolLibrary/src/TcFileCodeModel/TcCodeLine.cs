/*
 * Wraps one source line, which was read without its terminator, and appends Environment.NewLine in
 * Text, so the output uses the platform line ending.
 */
using System;

namespace WizardToolLibrary.TcFileCodeModel
{
    public class TcCodeLine : TcCodeElement
    {

        public TcCodeLine(string line)
            : base(line)
        {
        }

        public override string Text
        {
            get
            {
                return base.Text + Environment.NewLine;
            }
        }
    }
}
