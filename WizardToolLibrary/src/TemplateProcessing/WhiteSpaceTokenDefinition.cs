/*
 * Recognizes runs of whitespace as WhiteSpace tokens for the tokenizer. A run starts on a single
 * whitespace character and grows one character at a time until a non-whitespace character appears.
 */
using System;

namespace WizardToolLibrary.TemplateProcessing
{
    class WhiteSpaceTokenDefinition : ITokenDefinition
    {
        public WhiteSpaceTokenDefinition()
        {
        }

        #region Implementation of ITokenDefinition

        public TokenType Type
        {
            get { return TokenType.WhiteSpace; }
        }

        /// <summary>
        /// Valid only as the first step, while Data is still null. The match starts with one
        /// character and IsComplete set but not IsExactMatch, so the tokenizer keeps extending it.
        /// </summary>
        public TokenMatch Match(TokenData tokenData)
        {
            if(tokenData.Data != null)
            {
                throw new InvalidOperationException();
            }
            if (char.IsWhiteSpace(tokenData.NewChar))
            {
                TokenMatch match = new TokenMatch(this, tokenData, true);
                match.MatchingChars = 1;
                match.IsComplete = true;
                return match;
            }
            return null;
        }

        /// <summary>
        /// Example: for two spaces followed by x, MatchingChars goes from 1 to 2, then x sets
        /// IsMatching to false and the run ends at two characters.
        /// </summary>
        public void Match(TokenMatch previousMatch)
        {
            if (!previousMatch.IsMatching)
            {
                throw new InvalidOperationException();
            }
            if (char.IsWhiteSpace(previousMatch.TokenData.NewChar))
            {
                previousMatch.MatchingChars += 1;
            }
            else
            {
                previousMatch.IsMatching = false;
            }
        }
        #endregion
    }
}
