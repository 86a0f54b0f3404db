namespace WizardToolLibrary.TemplateProcessing
{
    using System;

    /// <summary>
    /// Definition for tokens that are strings.
    /// </summary>
    internal class StringTokenDefinition : ITokenDefinition
    {
        #region CTOR
        public StringTokenDefinition()
        {
        }
        #endregion
        
        #region ITokenDefinition Members

        // See ITokenDefinition.Type
        public TokenType Type
        {
            get { return TokenType.String; }
        }

        // See ITokenDefinition.Match(TokenData tokenData)
        public TokenMatch Match(TokenData tokenData)
        {
            if (tokenData.Data != null)
            {
                throw new InvalidOperationException();
            }

            if (char.IsLetter(tokenData.NewChar) || char.IsDigit(tokenData.NewChar))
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
            if (!previousMatch.IsMatching)
            {
                throw new InvalidOperationException();
            }

            if (char.IsLetter(previousMatch.TokenData.NewChar) || char.IsDigit(previousMatch.TokenData.NewChar))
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
