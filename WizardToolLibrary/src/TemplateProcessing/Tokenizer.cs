using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WizardToolLibrary.TemplateProcessing
{
    /// <summary>
    /// Turns the whole input into a token list up front. GetNextToken then hands the tokens out in
    /// order.
    /// </summary>
    class Tokenizer
    {
        #region data types
        /// <summary>
        /// To properly find the longest exact matching token is not for free because
        /// at the very first character a branch of matching potential tokens could be created
        /// where one branch just finds an shorter exact match while there could be another branch
        /// that will also find an exact match but of the longer token type. To select the right one,
        /// all branches must be followed until one token is closed but still a new match is found. Then
        /// all of the branches are left and the longest match is used.
        /// </summary>
        private class MyCharEnumerator
        {
            #region private members
            private char[] _data;
            CharPosition _chPosition;
            #endregion

            #region constructors
            public MyCharEnumerator(string input)
            {
                if (input == null)
                {
                    throw new ArgumentNullException("input");
                }
                _data = input.ToCharArray();
                _chPosition.Reset();
            }
            #endregion

            #region public properties
            public char Current
            {
                get 
                {
                    if (_data == null)
                    {
                        throw new InvalidOperationException("No data is set.");
                    }
                    // The upper bound is <= rather than < because Position counts characters
                    // already read, so the last valid index is Position - 1.
                    if (_chPosition.IsValid && _chPosition.Position <= _data.Length)
                    {
                        // -1 because _chPosition points always behind the last read character
                        return _data[_chPosition.Position - 1];
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid enumerator position.");
                    }
                }
            }

            public CharPosition Position
            {
                get { return _chPosition; }
            }
            #endregion

            #region public methods
            /// <summary>
            /// Enumerator next character. If <seealso cref="CharPosition"/> is valid, the new character is read as well.
            /// </summary>
            /// <returns>True if there is another character, false othewise.</returns>
            public bool MoveNext()
            {
                if (_data == null)
                {
                    throw new InvalidOperationException();
                }
                if (_data.Length == 0)
                {
                    return false;
                }
                else if (_chPosition.Position < _data.Length)
                {
                    _chPosition.Update(_data[_chPosition.Position]);
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Used to rewind to the end of a chosen token, so the characters read past it while
            /// looking for a longer match are scanned again. A position beyond the data is refused
            /// and returns false.
            /// </summary>
            public bool GoTo(CharPosition chPosition)
            {
                if (chPosition.IsValid && chPosition.Position <= _data.Length)
                {
                    _chPosition = chPosition;
                    return true;
                }

                return false;
            }

            public void Reset()
            {
                _chPosition.Reset();
            }
            #endregion
        }
        #endregion


        #region private members
        private List<ITokenDefinition> _tokenDefinitions;
        private List<Token> _tokens;
        private List<TokenMatch> _currentMatches;
        // Will hold a TokenMatch when a definition identifies a string sequence for a token.
        // From here on still all started tokens must be followed to be sure that no longer
        // token match is possible.
        private TokenMatch _exactTokenMatch = null;
        #endregion

        #region private properties
        IEnumerator<Token> _tokenEnumerator = null;
        #endregion

        #region constructors
        public Tokenizer(string input)
        {
            if (input == null)
			{
				throw new ArgumentNullException("input");
			}
			// An empty input produces an empty token list.
			Initialize();
			if (input.Length > 0)
            {
                Tokenize(new MyCharEnumerator(input));
            }
        }
        #endregion

        #region public properties
        public IEnumerable<Token> Tokens
        {
            get { return _tokens; }
        }
        #endregion

        #region public methods
        /// <summary>
        /// The enumerator is created lazily and never reset, so tokens can be consumed only once
        /// per Tokenizer instance.
        /// </summary>
        public Token GetNextToken()
        {
            if (_tokenEnumerator == null)
            {
                _tokenEnumerator = _tokens.GetEnumerator();
            }
            if (_tokenEnumerator.MoveNext())
            {
                return _tokenEnumerator.Current;
            }
            else
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Definition order matters. InitialTokenScan tries every definition, and when two exact
        /// matches have the same length SetExactMatch keeps the one found first.
        /// </summary>
        private void Initialize()
        {
            _tokens = new List<Token>();
            _currentMatches = new List<TokenMatch>();
            _tokenDefinitions = new List<ITokenDefinition>();
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.EndOp, "]"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.OpOutput, "[!output"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.OpIf, "[!if"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.OpElse, "[!else"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.OpEndif, "[!endif"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.OpLoop, "[!loop"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.OpEndloop, "[!endloop"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.Add, "+"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.Sub, "-"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.Assign, "="));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.NotEqual, "!="));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.Equal, "=="));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.Or, "||"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.And, "&&"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.Not, "!"));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.LeftParen, "("));
            _tokenDefinitions.Add(new StringBasedTokenDefinition(TokenType.RightParen, ")"));
            _tokenDefinitions.Add(new IdentifierStringTokenDefinition());
            // The one character definitions  should me last 'cause they are not as exact as the other in many cases.
            _tokenDefinitions.Add(new WhiteSpaceTokenDefinition());
            _tokenDefinitions.Add(new AnySymbolTokenDefinition());
            _tokenDefinitions.Add(new StringTokenDefinition());
        }

        /// <summary>
        /// To properly tokenize a string all matching tokens must be found. To do so,
        /// all definitions are called. As some definitions use similar begins, often
        /// more than one match is possible. All found matches must then be followed, until
        /// one or more exact matches are found. When there is no match found, the exact
        /// one(s) with the most characters are used.
        /// </summary>
        /// <remarks>This code is not completely correct. The token definition should
        /// prioritize the exact matches. At the moment the first longest exact match is used.
        /// This may not be able to follow patterns where a longer token may not match anymore
        /// while a exact match scenario was found earlier we come back after all matching
        /// definitions failed. If this happens, we should determine the best exact match
        /// with a flag in a tokendefinition stating it is a complete token. When no further
        /// pattern is found the exact match with this flag and the most characters will win.</remarks>
        private void Tokenize(MyCharEnumerator charEnumerator)
        {
            TokenData tokenData = null;
            TokenMatch completeMatch = null;
            Token exactMatchToken = null;
            while (charEnumerator.MoveNext())
            {
                exactMatchToken = null;
                completeMatch = null;
                if (tokenData == null)
                {
                    tokenData = new TokenData(charEnumerator.Position, charEnumerator.Current);
                    InitialTokenScan(tokenData);
                }
                else
                {
                    tokenData.NewChar = charEnumerator.Current;
                    tokenData.Current = charEnumerator.Position;
                    // Iterates over a copy because matches are removed from _currentMatches inside
                    // the loop.
                    TokenMatch[] tokenMatches = new TokenMatch[_currentMatches.Count];
                    _currentMatches.CopyTo(tokenMatches);
                    completeMatch = null;
                    foreach (TokenMatch match in tokenMatches)
                    {
                        // completeMatch is only recorded before the match is advanced with the new
                        // character, so it reflects the state up to the previous character.
                        if (completeMatch == null)
                        {
                            if (match.IsComplete)
                            {
                                completeMatch = match;
                            }
                        }
                        if (match.Update())
                        {
                            if (match.IsExactMatch)
                            {
                                // we are in an exact match but have to continue testing
                                // to get the longest exact match. So wee store it here.
                                SetExactMatch(match);
                                // no need to test it further
                                _currentMatches.Remove(match);
                            }
                            // otherwise still got to test
                        }
                        else
                        {
                            _currentMatches.Remove(match);
                        }
                    }
                }
                if (_currentMatches.Count == 0)
                {
                    if (_exactTokenMatch != null)
                    {
                        // Start new cycle with initial token scan based on a found exact match.
                        exactMatchToken = _exactTokenMatch.CreateToken();
                    }
                    else if (completeMatch != null)
                    {
                        // Start new cycle with initial token scan bases on found complete match.
                        exactMatchToken = completeMatch.CreateToken();
                    }
                    else
                    {
                        // Every candidate died and none had reached a usable state. For example, a
                        // character that no definition accepts ends tokenizing here.
                        throw new InvalidDataException("Invalid token detected.");
                    }
                }
                if (exactMatchToken != null)
                {
                    // Clearing tokenData makes the next character start a fresh scan. GoTo places
                    // the enumerator at the end of the chosen token, so the next MoveNext reads
                    // the first character after it.
                    tokenData = null;
                    charEnumerator.GoTo(exactMatchToken.EndPosition);
                    _tokens.Add(exactMatchToken);
                }
            }
            // At end of input the first complete match that is still pending becomes the last
            // token. If none is complete, the held exact match is used and the characters after
            // it are scanned again; without one the input is invalid.
            if (tokenData != null && _currentMatches.Count > 0)
            {
                // We must be at the end of the string.
                foreach (TokenMatch match in _currentMatches)
                {
                    if (match.IsComplete)
                    {
                        _tokens.Add(match.CreateToken());
                        return;
                    }
                }
                if (_exactTokenMatch == null)
                {
                    throw new InvalidDataException("Invalid token detected.");
                }
                Token lastToken = _exactTokenMatch.CreateToken();
                _tokens.Add(lastToken);
                _currentMatches.Clear();
                charEnumerator.GoTo(lastToken.EndPosition);
                Tokenize(charEnumerator);
            }
        }

        /// <summary>
        /// Overload taking a CharEnumerator, which the constructor does not call. It tracks line
        /// and column, and it rescans the leftover characters from the same TokenData instead of
        /// rewinding the enumerator.
        /// </summary>
        private void Tokenize(CharEnumerator chEnum)
        {
            // line ad column counter
            int line = 1;
            int col = 0;
            TokenData tokenData = null;
            bool newCharScanRequested = false;

            while (chEnum.MoveNext())
            {
                if (chEnum.Current == '\n')
                {
                    line++;
                    col = 0;
                }
                else
                {
                    col++;
                }
                if (tokenData == null)
                {
                    _exactTokenMatch = null;
                    tokenData = InitialTokenScan(tokenData);
                }
                else
                {
                    tokenData.NewChar = chEnum.Current;
                    if (_currentMatches.Count > 0)
                    {
                        TokenMatch completeMatch = null;
                        // There is data from a previous position to focus on. It is first tested further.
                        // At the first level of testing we just test the definitions that started before.
                        TokenMatch[] tokenMatches = new TokenMatch[_currentMatches.Count];
                        _currentMatches.CopyTo(tokenMatches);
                        
                        foreach (TokenMatch match in tokenMatches)
                        {
                            if (completeMatch == null)
                            {
                                if (match.IsComplete)
                                {
                                    completeMatch = match;
                                }
                            }
                            if (match.Update())
                            {
                                if (match.IsExactMatch)
                                {
                                    // we are in an exact match but have to continue testing
                                    // to get the longest exact match. So wee store it here.
                                    SetExactMatch(match);
                                    // no need to test it further
                                    _currentMatches.Remove(match);
                                }
                                // otherwise still got to test
                            }
                            else
                            {
                                _currentMatches.Remove(match);
                            }
                        }
                        // No new match could be started AND the last token match is complete > start all over
                        if (_currentMatches.Count == 0 && completeMatch != null)
                        {
                            if (_exactTokenMatch == null)
                            {
                                _tokens.Add(completeMatch.CreateToken());
                            }
                            newCharScanRequested = true;
                        }
                    }
                }
                if (_currentMatches.Count == 0 && _exactTokenMatch != null)
                {
                    // check if there is a begin of a new token that confirms its match exactly
                    _tokens.Add(_exactTokenMatch.CreateToken());
                    if (_exactTokenMatch.MatchingChars < tokenData.Length)
                    {
                        newCharScanRequested = true;
                    }
                }
                if (newCharScanRequested)
                {
                    // start all over, but use characters from tokendata
                    tokenData = InitialTokenScan(tokenData);
                    newCharScanRequested = false;
                }
                if (tokenData != null && _currentMatches.Count == 0)
                {
                    // No match found. Must mean there is nothing more to look for. Maybe there are some better matches yet.
                    throw new InvalidDataException("Invalid token detected.");
                }

            }
            if (_currentMatches.Count > 0)
            {
                TokenMatch[] matches = new TokenMatch[_currentMatches.Count];
                _currentMatches.CopyTo(matches);
                foreach (TokenMatch match in matches)
                {
                    if (match.IsComplete)
                    {
                        _tokens.Add(match.CreateToken());
                        return;
                    }
                }
                throw new InvalidDataException("Invalid token detected.");
            }
        }

        /// <summary>
        /// Clears the previous exact match and offers the data to every definition. Exact matches
        /// are kept aside and partial ones are queued for further characters. Returns the same
        /// TokenData instance.
        /// </summary>
        private TokenData InitialTokenScan(TokenData tokenData)
        {
            _exactTokenMatch = null;
            // start new round of pattern detection
            TokenMatch aMatch;
            foreach (ITokenDefinition tokenDefinition in _tokenDefinitions)
            {
                aMatch = tokenDefinition.Match(tokenData);
                if (aMatch != null && aMatch.IsMatching)
                {
                    if (aMatch.IsExactMatch)
                    {
                        SetExactMatch(aMatch);
                    }
                    else
                    {
                        _currentMatches.Add(aMatch);
                    }
                }
            }
            return tokenData;
        }

        /// <summary>
        /// Keeps the longest exact match. On equal length the earlier one wins, so the definition
        /// order in Initialize breaks ties.
        /// </summary>
        private void SetExactMatch(TokenMatch match)
        {
            if (_exactTokenMatch == null)
            {
                _exactTokenMatch = match;
            }
            else
            {
                if (_exactTokenMatch.MatchingChars < match.MatchingChars)
                {
                    _exactTokenMatch = match;
                }
            }
        }
    }
}
