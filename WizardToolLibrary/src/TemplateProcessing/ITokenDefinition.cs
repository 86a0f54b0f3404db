/*
 * Describes a token kind by its type and two Match overloads, one taking token data and one taking
 * a previous match.
 */
namespace WizardToolLibrary.TemplateProcessing
{
    internal interface ITokenDefinition
    {
        TokenType Type { get; }
        TokenMatch Match(TokenData tokenData);
        void Match(TokenMatch previousMatch);
    }
}
