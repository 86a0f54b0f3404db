namespace WizardToolLibrary.TemplateProcessing
{
	using System;
    /// <summary>
    /// Definition for a token dedicated to a single symbol.
    /// </summary>
    internal class AnySymbolTokenDefinition : ITokenDefinition
    {
        #region CTOR
        public AnySymbolTokenDefinition()
        {
        }
        #endregion

        #region ITokenDefinition Members

        // See ITokenDefinition.Type
        public TokenType Type
        {
            get { return TokenType.AnySymbol; }
        }

        // See ITokenDefinition.Match(TokenData tokenData)
        public TokenMatch Match(TokenData tokenData)
        {
            // A fresh match must start from empty token data.
            if (tokenData.Data != null)
            {
                throw new InvalidOperationException();
            }

            if(char.IsSymbol(tokenData.NewChar) || char.IsPunctuation(tokenData.NewChar))
            {
                // Create a TokenMatch object for the new chararcter           
                TokenMatch newMatch = new TokenMatch(this, tokenData, true);

                // This token has one character.
                newMatch.MatchingChars = 1;
                newMatch.IsComplete = true;
                newMatch.IsExactMatch = true;

                return newMatch;
            }

            return null;

        }

        // See ITokenDefinition.Match(TokenMatch previousMatch)
        public void Match(TokenMatch previousMatch)
        {
            throw new InvalidOperationException("A symbol consits of one character!");
        }

        #endregion
    }
}
