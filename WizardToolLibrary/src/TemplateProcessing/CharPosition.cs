/*
 * Tracks line, column and absolute character count for a stream of characters fed one at a time
 * through Update. A default or Reset value counts as not yet started, and IsValid stays false
 * until the first Update.
 */
namespace WizardToolLibrary.TemplateProcessing
{
    internal struct CharPosition
    {
        private int _line;
        private int _column;
        private int _position;

        public CharPosition(int line, int column, int position)
        {
            _line = line;
            _column = column;
            _position = position;
        }

        public bool IsValid
        {
            get { return _position > 0; }
        }

        public int Line
        {
            get { return _line; }
        }

        public int Column
        {
            get { return _column; }
        }

        public int Position
        {
            get { return _position; }
        }

        public void Update(char c)
        {
            if (_position == 0)
            {
                _line = 1;
                _column = 0;
                _position = 0;
            }

            if (c == '\n')
            {
                _line++;
                _column = 1;
            }
            else
            {
                _column++;
            }

            _position++;
        }

        public void Reset()
        {
            _line = 0;
            _column = 0;
            _position = 0;
        }

        public override string ToString()
        {
            return string.Format("Line={0} Column={1} Position={2}", Line, Column, Position);
        }
    }
}
