/*
 * Registers the forbidden-construct rules on a RegexValidatorModule by pairing each rule number
 * with a .NET regular expression and a message template; most patterns wrap a word list in the
 * same identifier-boundary lookarounds so that only whole tokens are reported.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Rejects forbidden constructs; each message puts the match in place of {3}.
	/// </summary>
	public class HRegexValidatorConfig
	{
    /// <summary>
    /// Sets each rule on the given module in ascending rule-number order, passing true as the first
    /// constructor argument every time.
    /// </summary>
    public static void DoConfig ( RegexValidatorModule m )
    {
      // The lookbehind and lookahead on identifier characters keep a keyword from matching inside
      // a longer name such as "intValue".
      m.SetValidationRule(1, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(void|bool|((un)?signed )?((__)?w?char(16|32)?(_t)?|short|(long )?(long|(__)?int(8|16|32|64|128)?)( int)?))(?=[^A-Za-z0-9_]|$)", "not allowed data type '{3}'"));
			// Example: "long double x" is reported with the match "long double", because the
			// optional "long " prefix belongs to the group.
			m.SetValidationRule(2, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(float|(long )?double)(?=[^A-Za-z0-9_]|$)", "not allowed data type '{3}'"));
			// Catches pointer and reference forms of the listed type names, with or without the
			// "safe" prefix and with one optional space, such as "safeUDINT*" or "DINT &"; no
			// trailing boundary check is needed because the "*" or "&" ends the match.
			m.SetValidationRule(3, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(safe)?(VOID|BOOL|U?(INT(8|16|32)|(S|D)?INT)) ?(\\*|&)", "not allowed pointer or reference type '{3}'"));
			m.SetValidationRule(4, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(this|NULL|null|nullptr|__ptr(32|64))(?=[^A-Za-z0-9_]|$)", "not allowed keyword '{3}'"));
			m.SetValidationRule(5, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(union|enum)(?=[^A-Za-z0-9_]|$)", "not allowed custom declaration '{3}'"));
			// The pattern is greedy, so on "'a' + 'b'" a single match runs from the first quote to
			// the last.
			m.SetValidationRule(6, new RegexValidationRule(true, "['].*[']", "not allowed string/character literal {3}"));
			// This pattern is also greedy, so "a[i] + b[j]" yields the single match "[i] + b[j]";
			// the "?" alternative catches the conditional operator.
			m.SetValidationRule(7, new RegexValidationRule(true, "(\\[.*\\]|->|>>=?|<<=?|\\?)", "not allowed operator '{3}'"));
			m.SetValidationRule(8, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(const|static|volatile|extern|export)(?=[^A-Za-z0-9_]|$)", "not allowed keyword '{3}'"));
			m.SetValidationRule(9, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(sizeof|typeid|alignof|_Alignof|typename|decltype)(?=[^A-Za-z0-9_]|$)", "not allowed keyword '{3}'"));
			m.SetValidationRule(10, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(dynamic|const|static|reinterpret)_cast(?=[^A-Za-z0-9_]|$)", "not allowed operator '{3}_cast<>'"));
			m.SetValidationRule(11, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(new|delete|malloc)(?=[^A-Za-z0-9_]|$)", "not allowed dynamic memory operator '{3}'"));
			m.SetValidationRule(12, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(inline|friend|mutable|private|public|protected|virtual|override|final|using|auto|operator)(?=[^A-Za-z0-9_]|$)", "not allowed keyword '{3}'"));
			// No boundary follows the name, and "#ifdef" is tried before "#if", so the full
			// "#ifdef" is reported; "#include" and "#define" are not in the list.
			m.SetValidationRule(13, new RegexValidationRule(true, "#(ifdef|ifndef|elif|undef|else|endif|line|error|if|using)", "not allowed preprocessor statement '{3}'"));
			m.SetValidationRule(14, new RegexValidationRule(true, "#?__(LINE|FILE|DATE|TIME)__", "not allowed compiler macro '{3}'"));
			// "else if" needs exactly one space between the words; a plain "else" or "if" is not
			// matched.
			m.SetValidationRule(15, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(do|continue|goto|try|catch|throw|else if)(?=[^A-Za-z0-9_]|$)", "not allowed control flow statement '{3}'"));
			m.SetValidationRule(16, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(alignas|asm|constexpr|explicit|namespace|noexcept|register|static_assert|template|thread_local)(?=[^A-Za-z0-9_]|$)", "not allowed keyword/construct '{3}'"));
			m.SetValidationRule(17, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_]|^)(and|and_eq|bitand|bitor|compl|complnot|not|not_eq|or|or_eq|xor|xor_eq)(?=[^A-Za-z0-9_]|$)", "not allowed operator '{3}'"));
			// Matches two single "=" tokens in one statement; comparisons such as "==", "<=" and
			// "!=" are excluded by the surrounding classes.
			m.SetValidationRule(19, new RegexValidationRule(true, "[^=><!]=(?=[^=]).*[^=><!+\\-*/%]=(?=[^=])", "multiple assignments per statement are not allowed"));
			// A suffix containing l or L is required, so "10ul" and "0xFFLL" are flagged while
			// "10u" passes; the lookbehind also keeps digits inside a name such as "x10l" from
			// being read as a literal.
			m.SetValidationRule(20, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_])(0[xX][0-9a-fA-F]+|[0-9]+)[uU]?(ll?|LL?)[uU]?", "not allowed integral literal '{3}' (type suffix u/U is allowed only)"));
			// Example: "1.5L" and "2eP3L" match, while "1.5f" and "1.5" have no L suffix and pass.
			m.SetValidationRule(21, new RegexValidationRule(true, "(?<=[^A-Za-z0-9_])((([0-9]+\\.?[0-9]*)|([0-9]*\\.?[0-9]+))((e|E)[PN]?[0-9]+)?)(l|L)", "not allowed floating point literal '{3}' (decimal with type suffix f/F is allowed only)"));
			// Relies on the P/N exponent form produced by the normalizer rules 2100 and 2200.
			m.SetValidationRule(22, new RegexValidationRule(true, "[0-9]\\.(e|E)[PN]?[0-9]+(f|F)", "not allowed token due to ambiguity between floating point literal and member access"));
			m.SetValidationRule(23, new RegexValidationRule(true, "/\\*</?[\\w/]+( [^>]+)?>[^*]+\\*/", "ill-formed protected XML comment (check for correct syntax forms '/*<ID[ (...)]>*/', '/*</ID[ (...)]>*/' or '/*<ID[ (...)]/>*/')"));
			m.SetValidationRule(24, new RegexValidationRule(true, "/\\*<(IntentionallyEmpty|NOP|DefensiveBranch|LoopBound|AssignedLater|CyclomaticComplexity|HalsteadLength|EnableCodedDebugTrace|EnableLambdaExpressions|AllowRedundantTypecasts)( [^/]+)?>\\*/", "ill-formed protected XML inline comment (check for correct syntax form '/*<ID[ (...)]/>*/')"));
    }
	}
}
