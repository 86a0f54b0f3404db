using System;

namespace WizardToolLibrary.TemplateProcessing
{
    /// <summary>
    /// Accumulates the characters of one candidate token. Data holds everything except the last
    /// character, and NewChar holds the last one.
    /// </summary>
    class TokenData
    {
        #region private members
        private CharPosition _startPosition;
        private CharPosition _currentPosition;
        /// <summary>
        /// The found data. This is everything except the last character (_newChar).
        /// </summary>
        /// <example>
        /// main [!if ...]
        ///      ^  ^^
        ///      1  23
        /// ^ are the first events and 
        /// 2 and 3 are the latest.
        /// Position 1 can already be a match for Text. Position 2 is a match for <c>[!if</c> and position 3 as well, 
        /// but here the whole sequence of characters is an exact match.
        /// <see cref="_data"></see> contains <c>[!i</c> in position 2 and <c>[!if</c> in position 3. 
        /// This is what definitions can test for a match. <see cref="_newChar"></see> is always one character ahead
        /// of _data. In position 1, <see cref="_data"></see> is null and <see cref="_newChar"></see> contains <c>[</c>,
        /// in position 2 _data contains <c>[!</c> and <c>i</c> is in _newChar.
        /// </example>
        private string _data;
        /// <summary>
        /// The character of the current position. The current character is one character ahead of 
        /// <see cref="_data"></see> so it can't be contained in <see cref="_data"></see>.
        /// </summary>
        private char? _newChar;
        #endregion

        #region constructors
        private TokenData()
        {
        }

        public TokenData(CharPosition position, char ch)
        {
            _startPosition = position;
            _currentPosition = _startPosition;
            // _newChar has no value yet at this point, so this only sets the character and leaves
            // Data null.
            NewChar = ch;
        }
        #endregion

        #region public properties
        public CharPosition StartPosition
        {
            get { return _startPosition; }
        }

        public CharPosition Current
        {
            get { return _currentPosition; }
            set
            {
                _currentPosition = value;
            }
        }

        public string Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Setting a new character moves the previous NewChar onto the end of Data. For example,
        /// after reading 'a', 'b', 'c', Data is "ab" and NewChar is 'c'. Reading NewChar before any
        /// character has been set throws.
        /// </summary>
        public char NewChar
        {
            get { return _newChar.Value; }
            set
            {
                if (_newChar.HasValue)
                {
                    _data += _newChar.Value.ToString();
                }
                _newChar = value;
            }
        }

        public string AllData
        {
            get
            {
                if (_data != null)
                {
                    return _data + _newChar.Value.ToString();
                }
                else if (_newChar.HasValue)
                {
                    return _newChar.Value.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// Always matches AllData.Length. For example, Data "ab" plus NewChar 'c' gives 3.
        /// </summary>
        public int Length
        {
            get
            {
                if (_data != null)
                {
                    return _data.Length + 1;
                }
                else if (_newChar.HasValue)
                {
                    return 1;
                }

                return 0;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns the characters left after the first consumedChars as new data, or null when
        /// nothing is left. For example, AllData "[!if" with 2 consumed characters leaves "if".
        /// Positions are not carried over, and the counted newlines are not stored.
        /// </summary>
        public TokenData CreateTokenData(int consumedChars)
        {
            TokenData newTokenData = null;

            int allDataLength = Length;

            if (consumedChars < allDataLength && allDataLength > 0)
            {
                string allData = AllData;
                allData = allData.Substring(consumedChars);
                newTokenData = new TokenData();
                newTokenData._data = allData;
                int hit = 0;
                int newLineCount = 0;
                // count the new line characters
                while ((hit = allData.IndexOf('\n', hit)) >= 0)
                {
                    newLineCount++;
                    hit++;
                }
            }

            return newTokenData;
        }
        #endregion
    }
}
