using System;

namespace WizardToolLibrary.TemplateProcessing
{
    /// <summary>
    /// Represents a string based token definition for a token type.
    /// </summary>
    internal class StringBasedTokenDefinition : ITokenDefinition
    {
        private TokenType _type;
        private string _definition;

        /// <summary>
        /// Initializes a new instance of the StringBasedTokenDefinition class.
        /// </summary>
        /// <param name="type">The type of the token being matched.</param>
        /// <param name="definition">The definition of the token.</param>
        public StringBasedTokenDefinition(TokenType type, string definition)
        {
            _type = type;
            _definition = definition;
        }

        /// <summary>
        /// Gets the type of token.
        /// </summary>
        public TokenType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Matches the incoming character sent by the TokenData instance.
        /// </summary>
        /// <param name="tokenData">TokenData instance containing the incoming character fiels.</param>
        /// <returns>A TokenMatch instance if the character matches the start of the token, otherwise NULL.</returns>
        public TokenMatch Match(TokenData tokenData)
        {
            // This overload starts a new match only. TokenData that already carries Data is
            // rejected.
            if (tokenData.Data != null)
            {
                throw new InvalidOperationException();
            }
            // The definition must hold at least one character, or indexing it throws.
            if (_definition[0] == tokenData.NewChar)
            {
                TokenMatch match = new TokenMatch(this, tokenData, true);
                // One character has matched so far; the next overload continues from this count.
                match.MatchingChars = 1;
                // A one-character definition, such as "{", finishes on its first character, so it
                // is flagged exact and complete at once.
                if (_definition.Length == 1)
                {
                    match.IsExactMatch = true;
                    match.IsComplete = true;
                }
                return match;
            }
            return null;
        }

        /// <summary>
        /// Matches the incoming character in the TokenData object with the next character in the token definition.
        /// </summary>
        /// <param name="previousMatch">The previous token match.</param>
        public void Match(TokenMatch previousMatch)
        {
            // Once IsMatching is false the match stays dead, and feeding it again throws.
            if (!previousMatch.IsMatching)
            {
                throw new InvalidOperationException();
            }
            // MatchingChars is the index of the next expected character. With "<%" and one char
            // matched, index 1 is checked. It must stay below the definition length, so do not
            // call this after IsComplete.
            if (_definition[previousMatch.MatchingChars] == previousMatch.TokenData.NewChar)
            {
                previousMatch.MatchingChars++;
                if (previousMatch.MatchingChars == _definition.Length)
                {
                    previousMatch.IsExactMatch = true;
                    previousMatch.IsComplete = true;
                }
            }
            else
            {
                // A single mismatch ends the match for good. The count stays at the length of the
                // prefix that did match.
                previousMatch.IsMatching = false;
            }
        }
    }
}
