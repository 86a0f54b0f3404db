/*
 * Base node of the file code model: each element holds an optional line of text and an ordered
 * list of child elements that subclasses fill while parsing.
 */
using System.Collections.Generic;

namespace WizardToolLibrary.TcFileCodeModel
{
    public class TcCodeElement
    {
        protected List<TcCodeElement> _codeElements;
        protected string _text = null;

        public TcCodeElement(string line)
        {
            _text = line;
            _codeElements = new List<TcCodeElement>();
        }

        public virtual void AddCodeElement(TcCodeElement element)
        {
            _codeElements.Add(element);
        }

        /// <summary>
        /// Returns Text, which subclasses may compute, and falls back to the type name when Text is
        /// null.
        /// </summary>
        public override string ToString()
        {
            string text = Text;
            if (text != null)
            {
                return text;
            }
            return base.ToString();
        }

        public virtual string Text
        {
            get { return _text; }
        }

        public List<TcCodeElement> CodeElements
        {
            get { return _codeElements; }
        }
    }
}
