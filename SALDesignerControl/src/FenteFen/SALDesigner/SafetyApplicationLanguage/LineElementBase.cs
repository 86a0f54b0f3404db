/*
 * Abstract base that holds one line's text; the constructor stores it, and it stays settable
 * afterwards.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public abstract class LineElementBase
    {
        private string mText;

        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }

        protected LineElementBase(string text)
        {
            Text = text;
        }
    }
}
