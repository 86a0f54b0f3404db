namespace WizardToolLibrary.TemplateProcessing
{
    using System;

    /// <summary>
    /// Definition for tokens that are identifiers.
    /// </summary>
    internal class IdentifierStringTokenDefinition : ITokenDefinition
    {
        #region CTOR
        public IdentifierStringTokenDefinition()
        {
        }
        #endregion

        #region ITokenDefinition Members

        // See ITokenDefinition.Type
        public TokenType Type
        {
            get { return TokenType.IdentifierString; }
        }

        // See ITokenDefinition.Match(TokenData tokenData)
        public TokenMatch Match(TokenData tokenData)
        {
            if (tokenData.Data != null)
            {
                throw new InvalidOperationException();
            }

            if (char.IsLetter(tokenData.NewChar))
            {
                // Create a TokenMatch object for the new chararcter           
                TokenMatch newMatch = new TokenMatch(this, tokenData, true);

                // This token has just one character at this state.
                newMatch.MatchingChars = 1;
                newMatch.IsComplete = true;
                
                return newMatch;
            }

            return null;

        }

        // See ITokenDefinition.Match(TokenMatch previousMatch)
        public void Match(TokenMatch previousMatch)
        {
            // Callers must stop calling once the match has ended.
            if (!previousMatch.IsMatching)
            {
                throw new InvalidOperationException();
            }

            char c = previousMatch.TokenData.NewChar;

            if ( char.IsLetter(c) || char.IsDigit(c) || c == '_')
            {
                // The token is still matching.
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
