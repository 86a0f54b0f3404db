using System;

namespace WizardToolLibrary.TemplateProcessing
{
    /// <summary>
    /// A method to identify a complete string or begin of string token.
    /// </summary>
    class TokenMatch
    {
        #region private members
        /// <summary>
        /// One candidate token that one definition is following over a shared TokenData. All
        /// candidates see the same characters as they arrive.
        /// </summary>
        private TokenData _data;
        private ITokenDefinition _definition;
        private int _matchingChars;
        private bool _isExactMatch;
        private bool _isMatching;
        private bool _isComplete;
        private CharPosition _startPosition;
        private CharPosition _endPosition;
        #endregion

        #region constructor
        public TokenMatch(ITokenDefinition definition, TokenData tokenData, bool isMatching)
        {
            _definition = definition;
            _data = tokenData;
            _startPosition = tokenData.StartPosition;
            _endPosition = _startPosition;
            _isMatching = isMatching;

        }
        #endregion

        #region public properties
        public TokenData TokenData
        {
            get { return _data; }
        }
        public ITokenDefinition Definition
        {
            get { return _definition; }
        }
        /// <summary>
        /// Number of characters that are already matched.
        /// </summary>
        public int MatchingChars
        {
            get { return _matchingChars; }
            set { _matchingChars = value; }
        }
        /// <summary>
        /// Flags that the match is complete and the token may be closed.
        /// </summary>
        public bool IsExactMatch
        {
            get { return _isExactMatch; }
            set { _isExactMatch = value; }
        }
        /// <summary>
        /// Flags that the token data is still on the right way and a following character could still be a match.
        /// </summary>
        public bool IsMatching
        {
            get { return _isMatching; }
            set { _isMatching = value; }
        }
        /// <summary>
        /// Flags that the matching is completed. This means IsExactMatch or it is a valid partial match. It should
        /// be set as soon as this is known. This can be the case when enough information for a valid match is there or an exact match is one
        /// character ahead of the last valid match.
        /// </summary>
        public bool IsComplete
        {
            get { return _isComplete; }
            set { _isComplete = value; }
        }
        /// <summary>
        /// CharPosition of the fist character of the match.
        /// </summary>
        public CharPosition StartPosition
        {
            get { return _startPosition; }
        }
        /// <summary>
        /// CharPosition of the last matching character.
        /// </summary>
        public CharPosition EndPosition
        {
            get { return _endPosition; }
        }
        #endregion

        /// <summary>
        /// Called to test the matching with the new character.
        /// </summary>
        /// <returns>True if still matching, false otherwie (removal required).</returns>
        public bool Update()
        {
            // The definition updates this match's flags and counters. The end position only
            // advances while the match is still alive, so it marks the last accepted character.
            _definition.Match(this);
            if (IsMatching)
            {
                _endPosition = _data.Current;
            }

            return IsMatching;
        }

        /// <summary>
        /// The token text depends on whether the final character was consumed. For example, if Data
        /// is "ab", NewChar is 'c' and MatchingChars is 2, the text is "ab". Otherwise the text is
        /// the first MatchingChars characters of AllData, also for an exact match held while more
        /// characters were read. A single character needs MatchingChars 1, otherwise this throws.
        /// </summary>
        public Token CreateToken()
        {
            Token token = null;
            if (_data.Data == null)
            {
                if (_matchingChars == 1)
                {
                    token = new Token(_definition.Type, _startPosition, _endPosition, _data.NewChar);
                }
            }
            else
            {
                if (_matchingChars == _data.Data.Length)
                {
                    token = new Token(_definition.Type, _startPosition, _endPosition, _data.Data);
                }
                else
                {
                    token = new Token(_definition.Type, _startPosition, _endPosition, _data.AllData.Substring(0, _matchingChars));
                }
            }
            if (token == null)
            {
                throw new InvalidOperationException();
            }
            return token;
        }
    }
}
