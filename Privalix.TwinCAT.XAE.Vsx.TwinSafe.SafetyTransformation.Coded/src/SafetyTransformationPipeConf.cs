/*
 * Sets up two stages of a safety-code transformation pipeline. HXmlMarkupConfig registers an
 * ordered chain of regex rewrite rules that turn C-like header text into XML markup.
 * HXsdValidatorConfig loads the XSD schema and a table of readable names for element tags. It also
 * registers templates that turn schema validation errors into user messages. The static XName2Text
 * table is shared state: it is filled by HXsdValidatorConfig.DoConfig and read by X2T inside every
 * message template. The last markup rule points the root element at SafeUserApplicationTrafo.xsd,
 * the schema the validator loads.
 */
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	/// <summary>
	/// Holds only the rule set for the regex transformation module. Order matters throughout: later
	/// patterns rely on markup produced by earlier ones.
	/// </summary>
	public class HXmlMarkupConfig
	{
		/// <summary>
		/// Passed as the first rule argument only for rules 2000, 2100 and 4700, which rewrite
		/// patterns that repeat within one input (each '&lt;', each '&gt;', each middle argument).
		/// All other rules pass 1.
		/// </summary>
		static private int MAX_RULE_APPLICATION = 65536;

		public static void DoConfig( RegexTrafoModule m )
		{
			// transform 'aa<bb' to 'aa``bb'
			m.SetTrafoRule( 2000, new RegexTrafoRule(MAX_RULE_APPLICATION, false, ".*", @"([^\*])<", @"$1``") );

			// transform 'aa>bb' to 'aa´´bb'
			m.SetTrafoRule( 2100, new RegexTrafoRule(MAX_RULE_APPLICATION, false, ".*", @">([^\*])", @"´´$1", 2000) );

			// transform 'aa/bb' to 'aa$bb'
			m.SetTrafoRule( 2200, new RegexTrafoRule(1, false, ".*", @"(?<=[^\*<])/(?=[^\*>])", @"$$", 2100) );

			// transform 'aa/*<bb>*/cc/*</bb>*/' to 'aabbcc' // v0.1.3
			m.SetTrafoRule( 2300, new RegexTrafoRule(1, false, ".*", @"/\*(<.*?>)\*/", @"$1", 2200) );

			// transform pseudo-namespace declarations to groups

			m.SetTrafoRule( 2400, new RegexTrafoRule(1, true , ".*", @"namespace ([^\n]+)\n{(.*)};?", @"<TsGroup ns=""$1""/>$2", 2300) );
			// Same rewrite as 2400 for the macro form, e.g. 'NAMESPACE(A)\n{ body };' becomes
			// '<TsGroup ns="A"/> body'. The greedy (.*) runs to the last closing brace, so the
			// namespace braces are consumed here and never reach the class-body rules 2700/2800.
			m.SetTrafoRule( 2450, new RegexTrafoRule(1, true , ".*", @"NAMESPACE ?\(([^\n]+)\)\n{(.*)};?", @"<TsGroup ns=""$1""/>$2", 2400) );

			// ignore region information

			m.SetTrafoRule( 2475, new RegexTrafoRule(1, false , ".*", @"#pragma (region |endregion)(.*)", @"", 2450) );

			// transform pragmas

			m.SetTrafoRule( 2485, new RegexTrafoRule(1, false , ".*", @"#pragma once", @"<PRGM op=""once""/>", 2475) );
			m.SetTrafoRule( 2500, new RegexTrafoRule(1, false , ".*", @"#pragma (.*)", @"<PRGM op=""unsupported""/>", 2485) );

			// transform preprocessor defines

			m.SetTrafoRule( 2525, new RegexTrafoRule(1, false , ".*", @"#define ([^ ]+) ([^; ]+);?", @"<DEFN>$1<VL>$2</VL></DEFN>", 2500) );
			// Handles defines whose value is not separated by a space, e.g. '#define N-1' splits
			// at the '-' into name 'N' and value '-1'. Rule 2525 handles the spaced form, e.g.
			// '#define MAX 10;' becomes '<DEFN>MAX<VL>10</VL></DEFN>'.
			m.SetTrafoRule( 2530, new RegexTrafoRule(1, false , ".*", @"#define ([^\(\-]+)([^; ]+);?", @"<DEFN>$1<VL>$2</VL></DEFN>", 2525) );
			// A define with no value, e.g. '#define FLAG', becomes '<DEFN>FLAG</DEFN>'.
			m.SetTrafoRule( 2550, new RegexTrafoRule(1, false , ".*", @"#define ([^; ]+);?", @"<DEFN>$1</DEFN>", 2530) );

			// transform preprocessor include

			m.SetTrafoRule( 2600, new RegexTrafoRule(1, false , ".*", @"#include ""(.*)\.h""", @"<INCL header=""$1""/>", 2550) );

			// transform class body bracket

			m.SetTrafoRule( 2700, new RegexTrafoRule(1, false , ".*", @"{", @"<CBH>", 2600) );
			// Accepts '}' with or without a trailing ';' as the end of a class or struct body.
			m.SetTrafoRule( 2800, new RegexTrafoRule(1, false , ".*", @"};?", @"</CBH>", 2700) );

			// remove 'invisible' markup before line break and line break markup

			m.SetTrafoRule( 3300, new RegexTrafoRule(1, true , ".*", @"<BR/>", "\n", 2800) );

			// transform coded variable declarations

			m.SetTrafoRule( 4000, new RegexTrafoRule(1, false , ".*", @"CCodedType``(.+)´´(.+)\(-?\(INT64\)([0-9]+),\-?\(INT64\)([0-9]+)\);", @"<CV type=""$1"" cc1=""$3"" cc2=""$4"">$2</CV>", 3300) );
			// Rule 4000 relies on 2000/2100 having turned '<' and '>' into the `` and ´´ markers.
			// For example, 'CCodedType<INT32> x(-(INT64)5,-(INT64)7);' yields '<CV type="INT32"
			// cc1="5" cc2="7"> x</CV>'; the minus signs sit outside the groups and are dropped.
			// Any other CCodedType<T> use is reduced to 'CCodedType ' here.
			m.SetTrafoRule( 4100, new RegexTrafoRule(1, false , ".*", @"CCodedType``(.+?)´´", @"CCodedType ", 4000) );

			// transform pseudo-class declarations

			m.SetTrafoRule( 4125, new RegexTrafoRule(1, false , ".*", @" ?SAFE_MODULE\(([^)]+)\)", @"<UserClassDeclaration name=""C$1""/>", 4100) );
			// Must run before 4200; otherwise 'class A:B' would match the plain form with 'A:B' as
			// the name. Rule 4125 prefixes 'C' to the SAFE_MODULE argument, so SAFE_MODULE(X)
			// yields name "CX".
			m.SetTrafoRule( 4150, new RegexTrafoRule(1, false , ".*", @" ?class ([^ ]+):([^ ]+)", @"<UserClassDeclaration name=""$1"" base=""$2""/>", 4125) );
			// Plain 'class Name' with no base, e.g. 'class Foo' becomes '<UserClassDeclaration
			// name="Foo"/>'.
			m.SetTrafoRule( 4200, new RegexTrafoRule(1, false , ".*", @" ?class ([^ ]+)", @"<UserClassDeclaration name=""$1""/>", 4150) );

			// transform pseudo-struct declarations

			m.SetTrafoRule( 4250, new RegexTrafoRule(1, false , ".*", @" ?struct ([^ ]+)", @"<MSD name=""$1""/>", 4200) );
			// The macro form yields the same element as 'struct Name' from rule 4250.
			m.SetTrafoRule( 4265, new RegexTrafoRule(1, false , ".*", @"DEF_STRUCT_TYPE\(([^\)]+)\)", @"<MSD name=""$1""/>", 4250) );
			// Any 'struct' keyword still left after the named forms becomes an anonymous '<MSD/>'.
			m.SetTrafoRule( 4275, new RegexTrafoRule(1, false , ".*", @" ?struct ?", @"<MSD/>", 4265) );

			// transform 1D array definitions

			m.SetTrafoRule( 4285, new RegexTrafoRule(1, false , ".*", @"DEF_ARRAY_TYPE\(([^,]+),([^,]+),([^\)]+)\);?", @"<A1D name=""$1"" type=""$3"" n=""$2""/>", 4275) );

			// transform 2D array definitions

			m.SetTrafoRule( 4286, new RegexTrafoRule(1, false , ".*", @"DEF_ARRAY_TYPE_2D\(([^,]+),([^,]+),([^,]+),([^\)]+)\);?", @"<A2D name=""$1"" type=""$4"" n=""$2"" k=""$3""/>", 4285) );

			// transform 3D array definitions

			m.SetTrafoRule( 4287, new RegexTrafoRule(1, false , ".*", @"DEF_ARRAY_TYPE_3D\(([^,]+),([^,]+),([^,]+),([^,]+),([^\)]+)\);?", @"<A3D name=""$1"" type=""$5"" n=""$2"" k=""$3"" l=""$4""/>", 4286) );

			// transform visibility labels

			m.SetTrafoRule( 4300, new RegexTrafoRule(1, false , ".*", @"(public|PUBLIC):", @"<PB/>", 4287) );
			// Both lower- and upper-case spellings are accepted for the labels.
			m.SetTrafoRule( 4350, new RegexTrafoRule(1, false , ".*", @"(private|PRIVATE):", @"<PV/>", 4300) );

			// transform special markup

			m.SetTrafoRule( 4360, new RegexTrafoRule(1, false , ".*", @"CODED_CONSTRUCTOR\(([^)]+)\);?", @"<CTR/>", 4350) );
			// The macros here become fixed tags before the declaration rules 4400 to 5600. Those
			// rules match text ending in ';' and could otherwise also take these macro calls.
			m.SetTrafoRule( 4375, new RegexTrafoRule(1, false , ".*", @"CODED_TYPE_ASSIGNMENT;?", @"<CTA/>", 4360) );
			// The macro argument is discarded; only the '<DLI/>' marker remains.
			m.SetTrafoRule( 4385, new RegexTrafoRule(1, false , ".*", @"DYNAMIC_LIBRARY_INTERFACE\(([^)]+)\);?", @"<DLI/>", 4375) );
			// The argument may be empty ([^)]*), which gives name="".
			m.SetTrafoRule( 4387, new RegexTrafoRule(1, false , ".*", @"SAFE_MODULE_EXPORT\(([^)]*)\);?", @"<SME name=""$1""/>", 4385) );
			// Of the three macro arguments the first is dropped, and the second and third become
			// prefix and crc32.
			m.SetTrafoRule( 4390, new RegexTrafoRule(1, false , ".*", @"CODED_REF_TO_UNCODED_CRC_SYMBOL\(([^,]+),([^,]+),([^)]+)\);?", @"<CRC prefix=""$2"" crc32=""$3""/>", 4387) );

			// transform function declarations

			m.SetTrafoRule( 4400, new RegexTrafoRule(1, false , ".*", @"inline (.+) (.+)\((.*)\);", @"<MFD type=""$1"" keyword=""inline"">$2<AL>$3</AL></MFD>", 4390) );
			// Runs after the inline form. For example, 'INT32 f(INT32 a,BOOL b);' becomes '<MFD
			// type="INT32">f<AL>INT32 a,BOOL b</AL></MFD>': the regex backtracks to the first
			// space because no '(' follows the later one.
			m.SetTrafoRule( 4500, new RegexTrafoRule(1, false , ".*", @"(.+) (.+)\((.*)\);", @"<MFD type=""$1"">$2<AL>$3</AL></MFD>", 4400) );

			// Wraps the first comma-terminated argument. Continuing the example, this gives
			// '<AL><AG>INT32 a</AG>BOOL b</AL>'.
			m.SetTrafoRule( 4600, new RegexTrafoRule(1, false , ".*", @"<AL>([^,]+),", @"<AL><AG>$1</AG>", 4500) );
			// Wraps each middle argument that lies between a closed <AG> and another comma.
			m.SetTrafoRule( 4700, new RegexTrafoRule(MAX_RULE_APPLICATION, false , ".*", @"</AG>([^,<]+),", @"</AG><AG>$1</AG>", 4600) );
			// Wraps the last argument of a multi-argument list, giving '<AG>INT32 a</AG><AG>BOOL
			// b</AG></AL>'.
			m.SetTrafoRule( 4800, new RegexTrafoRule(1, false , ".*", @"</AG>([^<]+)</AL>", @"</AG><AG>$1</AG></AL>", 4700) );
			// Handles a single-argument list, which the comma-based rules above never match.
			m.SetTrafoRule( 4900, new RegexTrafoRule(1, false , ".*", @"<AL>([^<]+)</AL>", @"<AL><AG>$1</AG></AL>", 4800) );
			// Splits 'type name' inside an argument, e.g. '<AG>INT32 a</AG>' becomes '<AG
			// type="INT32">a</AG>'. An argument without exactly one inner space keeps its plain
			// text.
			m.SetTrafoRule( 5000, new RegexTrafoRule(1, false , ".*", @"<AG>([^ ]+) ([^ ]+)</AG>", @"<AG type=""$1"">$2</AG>", 4900) );

			// transform variable declarations
			// transform variable assignments
			// transform variable declaration with assignment

			m.SetTrafoRule( 5500, new RegexTrafoRule(1, false , ".*", @"(.+) (.+);", @"<MVD type=""$1"">$2</MVD>", 5000) );
			// Runs after 5500, so 'INT32 x;' already became '<MVD type="INT32">x</MVD>'. What is
			// left ending in ';', e.g. 'x;', becomes '<MSI>x</MSI>'.
			m.SetTrafoRule( 5600, new RegexTrafoRule(1, false , ".*", @"(.+);", @"<MSI>$1</MSI>", 5500) );

			// transform parentheses

			// transform type conversion

			m.SetTrafoRule( 5900, new RegexTrafoRule(1, false , ".*", @"\(((safe)?(void|BOOL|FLOAT32|REAL|U?(INT(8|16|32)|(S|D)?INT)))\)", @"<ETC type=""$1""/>", 5600) );

			// Rule 5900 turns casts such as '(UINT16)' or '(DINT)' into '<ETC type="..."/>' first,
			// so only the remaining '(' characters open a bracket and expression here.
			m.SetTrafoRule( 6000, new RegexTrafoRule(1, false , ".*", @"\(", @"<RB><EX>", 5900) );
			// Closes in reverse nesting order of 6000, so each '(...)' becomes
			// '<RB><EX>...</EX></RB>'.
			m.SetTrafoRule( 6100, new RegexTrafoRule(1, false , ".*", @"\)", @"</EX></RB>", 6000) );
			// Square brackets get a single wrapper with no inner expression element.
			m.SetTrafoRule( 6200, new RegexTrafoRule(1, false , ".*", @"\[", @"<SB>", 6100) );
			m.SetTrafoRule( 6300, new RegexTrafoRule(1, false , ".*", @"\]", @"</SB>", 6200) );

			// transform operators and special characters


			m.SetTrafoRule( 8200, new RegexTrafoRule(1, false , ".*", @"::", @"<QAL/>", 6200) );
			// Rule 8200 rewrites '::' before rule 9500 handles single ':', so scope qualifiers are
			// not read as two colons.
			m.SetTrafoRule( 8800, new RegexTrafoRule(1, false , ".*", @"\+", @"<ADD/>", 8200) );
			m.SetTrafoRule( 8900, new RegexTrafoRule(1, false , ".*", @"\-", @"<SUB/>", 8800) );
			// Commas in argument lists were already consumed by rules 4600 to 4800; this handles
			// the rest.
			m.SetTrafoRule( 9300, new RegexTrafoRule(1, false , ".*", @",", @"<CM/>", 8900) );
			// Works only on text standing alone between two tags. For example, '>2f<' becomes '><F
			// v="2" s="f"/><'; group 7 holds the suffix.
			m.SetTrafoRule( 9400, new RegexTrafoRule(1, false , ".*", @">((([0-9]+\.?[0-9]*)|([0-9]*\.?[0-9]+))((e|E)[PN]?[0-9]+)?)(f|F)<", @"><F v=""$1"" s=""$7""/><", 9300) );
			// Covers floats without a suffix but requires a '.', e.g. '>0.25<' gives v="0.25" with
			// an empty s. Plain integers are left for rule 10400.
			m.SetTrafoRule( 9401, new RegexTrafoRule(1, false , ".*", @">((([0-9]+\.[0-9]*)|([0-9]*\.[0-9]+))((e|E)[PN]?[0-9]+)?)(f|F)?<", @"><F v=""$1"" s=""$7""/><", 9400) );
			// Must stay before 10600, which adds 'xmlns:xsi'; that colon would otherwise also
			// become '<CAS/>'.
			m.SetTrafoRule( 9500, new RegexTrafoRule(1, false , ".*", @"\:", @"<CAS/>", 9400) );
			// The [^"'] guard skips the '=' in attribute values written by earlier rules, such as
			// type="...". The character after '=' is kept through $1.
			m.SetTrafoRule( 9600, new RegexTrafoRule(1, false , ".*", @"=([^""'])", @"<ASS/>$1", 9500) );

			// Only a '.' followed by a non-digit becomes member access, so 'a.b' gives 'a<MVA/>b'
			// while '1.5' is left intact.
			m.SetTrafoRule( 9700, new RegexTrafoRule(1, false , ".*", @"(?!<=[0-9])\.([^0-9""'])", @"<MVA/>$1", 9600) );

			// transform literal values

			m.SetTrafoRule( 9800, new RegexTrafoRule(1, false , ".*", @">0[bB]([01]+)<", @"><B v=""$1""/><", 9700) );
			// Same as 9800 with a 'u' or 'U' suffix kept in s.
			m.SetTrafoRule( 9850, new RegexTrafoRule(1, false , ".*", @">0[bB]([01]+)([uU])<", @"><B v=""$1"" s=""$2""/><", 9800) );
			// A leading 0 followed by octal digits, e.g. '>017<' gives v="17". A lone '>0<' has no
			// digit after the 0, so it falls through to rule 10400 as decimal.
			m.SetTrafoRule( 9900, new RegexTrafoRule(1, false , ".*", @">0([0-7]+)<", @"><O v=""$1""/><", 9850) );
			// Octal with an unsigned suffix.
			m.SetTrafoRule( 9950, new RegexTrafoRule(1, false , ".*", @">0([0-7]+)([uU])<", @"><O v=""$1"" s=""$2""/><", 9900) );
			// Hex literals, e.g. '>0x1F<' becomes '><X v="1F"/><'.
			m.SetTrafoRule( 10000, new RegexTrafoRule(1, false , ".*", @">0[xX]([0-9a-fA-F]+)<", @"><X v=""$1""/><", 9950) );
			// Hex with an unsigned suffix kept in s.
			m.SetTrafoRule( 10050, new RegexTrafoRule(1, false , ".*", @">0[xX]([0-9a-fA-F]+)([uU])<", @"><X v=""$1"" s=""$2""/><", 10000) );
			// Boolean keywords are matched before rule 10300, which would otherwise tag 'true' and
			// 'false' as identifiers.
			m.SetTrafoRule( 10100, new RegexTrafoRule(1, false , ".*", @">true<", @"><L v=""true""/><", 10050) );
			m.SetTrafoRule( 10200, new RegexTrafoRule(1, false , ".*", @">false<", @"><L v=""false""/><", 10100) );
			// Any remaining C-style name between tags becomes an identifier element.
			m.SetTrafoRule( 10300, new RegexTrafoRule(1, false , ".*", @">([_A-Za-z][_A-Za-z0-9]*)<", @"><ID>$1</ID><", 10200) );
			// Runs after the octal rules, so only numbers not already tagged reach here.
			m.SetTrafoRule( 10400, new RegexTrafoRule(1, false , ".*", @">([0-9]+)<", @"><D v=""$1""/><", 10300) );
			// For example, '>10u<' becomes '><D v="10" s="u"/><'.
			m.SetTrafoRule( 10450, new RegexTrafoRule(1, false , ".*", @">([0-9]+)([uU])<", @"><D v=""$1"" s=""$2""/><", 10400) );


			// transform 'invisibles' into double bracket comments

			m.SetTrafoRule( 10500, new RegexTrafoRule(1, false , ".*", @"<([0-9]+)>", @"<!--$1-->", 10450) );


			// Adds the XSD namespace attributes to the root element, e.g.
			// '<SafeUserApplicationHFrontend>'. At least one character must follow the 'H'.
			m.SetTrafoRule( 10600, new RegexTrafoRule(1, false , ".*", @"<Safe((UserApplication|FunctionBlock)H[^>]+)>", @"<Safe$1 xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='SafeUserApplicationTrafo.xsd'>" , 10500) );
		}
	}

	/// <summary>
	/// Configures the XSD validator and turns raw schema error arguments into readable messages.
	/// </summary>
	public class HXsdValidatorConfig
	{
		/// <summary>
		/// Shared across calls: written by DoConfig through the indexer, so a repeated DoConfig
		/// overwrites entries instead of throwing. It is read by X2T. Before DoConfig runs, X2T
		/// only changes the last comma.
		/// </summary>
		static public System.Collections.Generic.Dictionary<string,string> XName2Text = new System.Collections.Generic.Dictionary<string,string>();

		/// <summary>
		/// Rewrites an element name, or a comma-and-space separated list of names, into display
		/// text.
		/// </summary>
		static public string X2T( string xname )
		{
			// When the whole string equals a key it becomes that key's text, and the following
			// keys are then tested against this new text.
			foreach( System.Collections.Generic.KeyValuePair<string,string> k in XName2Text ) // replace exact match first
				if( xname.Equals( k.Key ) )
					xname = k.Value;
				else
				{
					// Keys are inserted into the pattern as written. The four patterns cover a
					// name at the list start, one followed by a comma, one surrounded by spaces,
					// and one at the end.
					xname = System.Text.RegularExpressions.Regex.Replace( xname, string.Format(@"^({0}),",k.Key), string.Format(@"{0},",k.Value) );
					xname = System.Text.RegularExpressions.Regex.Replace( xname, string.Format(@" ({0}),",k.Key), string.Format(@" {0},",k.Value) );
					xname = System.Text.RegularExpressions.Regex.Replace( xname, string.Format(@" ({0}) ",k.Key), string.Format(@" {0} ",k.Value) );
					xname = System.Text.RegularExpressions.Regex.Replace( xname, string.Format(@" ({0})$",k.Key), string.Format(@" {0}",k.Value) );
				}

			// For example, 'RT, BK' becomes "'return statement', 'break statement'" above. This
			// step then yields "'return statement' or 'break statement'".
			int d = xname.LastIndexOf(@",");

			// With no comma, d is -1 and the text is returned unchanged.
			if( d >= 0 )
				xname = xname.Remove(d,1).Insert(d," or");

			return xname;
		}

		/// <summary>
		/// Loads the schema, fills the name table and registers the message templates. Each
		/// template gets the argument strings as its third parameter and renders them through X2T.
		/// </summary>
		public static void DoConfig( XsdValidatorModule m )
		{
			// This schema content matches the file name that rule 10600 writes into the root
			// element.
			m.SetSchemaData( SafeUserApplicationTrafoXsd.mContent );

			XName2Text["ID"]                        = "identifier";
			XName2Text["QAL"]                       = "':: operator'";

			XName2Text["INCL"]                      = "include directive";
			XName2Text["DEFN"]                       = "preprocessor define";

			XName2Text["MF"]                        = "member function";

			XName2Text["AL"]                        = "function argument list";
			XName2Text["AG"]                        = "function argument";

			XName2Text["RB"]                        = "'() parenthesis'";

			XName2Text["RT"]                        = "'return statement'";

			XName2Text["IF"]                        = "'if statement'";
			XName2Text["EL"]                        = "'else statement'";
			XName2Text["FL"]                        = "'for statement'";
			XName2Text["WL"]                        = "'while statement'";
			XName2Text["SW"]                        = "'switch statement'";

			XName2Text["FB"]                        = "non-void function body";
			XName2Text["VB"]                        = "void function body";
			XName2Text["BB"]                        = "if/else body";
			XName2Text["LB"]                        = "loop body";
			XName2Text["AB"]                        = "case/default body";

			XName2Text["CS"]                        = "'case statement'";
			XName2Text["JL"]                        = "jump label";

			XName2Text["CT"]                        = "'continue statement'";
			XName2Text["BK"]                        = "'break statement'";

			XName2Text["DF"]                        = "'default statement'";

			XName2Text["S0"]                        = "'type-0 statement'";
			XName2Text["S1"]                        = "'type-1 statement'";
			XName2Text["S2"]                        = "'type-2 statement'";
			XName2Text["S3"]                        = "'type-3 statement'";

			XName2Text["EX"]                        = "expression";
			XName2Text["CX"]                        = "condition expression";
			XName2Text["SX"]                        = "statement expression";
			XName2Text["BX"]                        = "branch expression";
			XName2Text["FC"]                        = "function call";
			XName2Text["ASS"]                       = "assignment";
			XName2Text["CM"]                        = "comma operator";
			XName2Text["MVA"]                       = "'. operator'";
			XName2Text["LAN"]                       = "'&& operator'";
			XName2Text["LOR"]                       = "'|| operator'";
			XName2Text["LNT"]                       = "'! operator'";
			XName2Text["ADD"]                       = "'+ operator'";
			XName2Text["SUB"]                       = "'- operator'";
			XName2Text["MUL"]                       = "'* operator'";
			XName2Text["DIV"]                       = "'/ operator'";
			XName2Text["MOD"]                       = "'% operator'";
			XName2Text["BAN"]                       = "'& operator'";
			XName2Text["BOR"]                       = "'| operator'";
			XName2Text["BXR"]                       = "'^ operator'";
			XName2Text["BLS"]                       = "'<< operator'";
			XName2Text["BRS"]                       = "'>> operator'";
			XName2Text["CEQ"]                       = "'== operator'";
			XName2Text["CNE"]                       = "'!= operator'";
			XName2Text["CLT"]                       = "'< operator'";
			XName2Text["CGT"]                       = "'> operator'";
			XName2Text["CLE"]                       = "'<= operator'";
			XName2Text["CGE"]                       = "'>= operator'";
			XName2Text["ETC"]                       = "type conversion operator";

			XName2Text["PRGM"]                      = "pragma directive";

			XName2Text["PB"]                        = "'public' label";
			XName2Text["PV"]                        = "'private' label";

			XName2Text["MFD"]                       = "function declaration";
			XName2Text["MVD"]                       = "variable declaration";
			XName2Text["CBH"]                       = "class/struct body";

			XName2Text["MSI"]                       = "struct variable";
			XName2Text["MSD"]                       = "struct declaration";

			// All three array kinds share one display text, so messages do not tell them apart.
			XName2Text["A1D"]                       = "array type definition";
			XName2Text["A2D"]                       = "array type definition";
			XName2Text["A3D"]                       = "array type definition";

			XName2Text["SafeUserApplicationHFrontend"] = "/*<SafeUserApplicationHFrontend/>*/ section";
			XName2Text["SafeUserFunctionBlockHFrontend"] = "/*<SafeUserFunctionBlockHFrontend/>*/ section";
			XName2Text["UserDefinedDefines"] = "/*<UserDefinedDefines/>*/ section";
			XName2Text["UserDefinedIncludes"] = "/*<UserDefinedIncludes/>*/ section";
			XName2Text["UserDefinedTypes"] = "/*<UserDefinedTypes/>*/ section";
			XName2Text["TcCycleUpdate"] = "/*<TcCycleUpdate/>*/ section";
			XName2Text["UserDefinedVariables"] = "/*<UserDefinedVariables/>*/ section";
			XName2Text["UserDefinedFunctions"] = "/*<UserDefinedFunctions/>*/ section";
			XName2Text["UserClassDeclaration"] = "safe module declaration";
			XName2Text["TsGroup"] = "safe module namespace";
			XName2Text["SME"] = "safe module export macro";

			XName2Text["VL"]                        = "constant literal value";
			XName2Text["B"]                        = "boolean literal value";
			XName2Text["D"]                        = "decimal literal value";
			XName2Text["X"]                        = "hexadecimal literal value";
			XName2Text["F"]                        = "floating point literal value";

			// Entries are numbered 0 to 12, then 500 to 505 and 1000; the specific cases carry
			// lower numbers than the wildcard-only fallbacks 10 to 12 and 1000.
			m.AddXsdErrorMessaging( 0, new XsdErrorMessaging( "InvalidElementContentExpecting", @".*", "RT", @"[^.]*", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} below {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );
			// Matches a non-void function body that ends without the required return, e.g.
			// "missing final 'return statement' at end of non-void function body".
			m.AddXsdErrorMessaging( 1, new XsdErrorMessaging( "IncompleteContentExpecting", "FB", @"RT", @".*", (elem,errmatch,argmatch) => string.Format( @"missing final {1} at end of {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );
			m.AddXsdErrorMessaging( 2, new XsdErrorMessaging( "IncompleteContentExpecting", @"AB", @"BK", @".*", (elem,errmatch,argmatch) => string.Format( @"missing final {1} at end of {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );
			m.AddXsdErrorMessaging( 3, new XsdErrorMessaging( "InvalidElementContentExpecting", @".*", "BK", @".*", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} below {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );
			// Names the third argument, not the second, in the message, so a switch missing a case
			// reports the 'case statement'.
			m.AddXsdErrorMessaging( 4, new XsdErrorMessaging( "InvalidElementContentExpecting", @"SW", @"DF", @"CS", (elem,errmatch,argmatch) => string.Format( @"missing {1} below {0}", X2T(argmatch[0]),X2T(argmatch[2]) ) ) );
			// string.Format with no arguments returns the literal text unchanged.
			m.AddXsdErrorMessaging( 5, new XsdErrorMessaging( "InvalidElementContentExpecting", @".*", @".*", @"EL", (elem,errmatch,argmatch) => string.Format( @"missing 'else statement' below 'if statement'" ) ) );

			m.AddXsdErrorMessaging( 6, new XsdErrorMessaging( "InvalidElementContentExpecting", @"EX", @"ASS", @".*", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} in {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );

			m.AddXsdErrorMessaging( 7, new XsdErrorMessaging( "InvalidElementContent", @".*", "MF", @"<NOTHING>", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} below {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );

			// Only the first argument is used, so the reported text never names the offending
			// construct.
			m.AddXsdErrorMessaging( 8, new XsdErrorMessaging( "InvalidTextInElementExpecting", @".*", @".*", @".*", (elem,errmatch,argmatch) => string.Format( @"unexpected construct below {0}", X2T(argmatch[0]) ) ) );
			m.AddXsdErrorMessaging( 9, new XsdErrorMessaging( "InvalidElementContent", @".*", "FC", @".*", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} below {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );

			m.AddXsdErrorMessaging( 10, new XsdErrorMessaging( "InvalidElementContent", @".*", @".*", @".*", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} below {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );
			// For example, arguments FB, MF and RT give "unexpected member function below non-void
			// function body where 'return statement' was expected".
			m.AddXsdErrorMessaging( 11, new XsdErrorMessaging( "InvalidElementContentExpecting", @".*", @".*", @".*", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} below {0} where {2} was expected", X2T(argmatch[0]),X2T(argmatch[1]),X2T(argmatch[2]) ) ) );
			m.AddXsdErrorMessaging( 12, new XsdErrorMessaging( "IncompleteContentExpecting", @".*", @".*", "<NOTHING>", (elem,errmatch,argmatch) => string.Format( @"missing {1} below {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );

			m.AddXsdErrorMessaging( 500, new XsdErrorMessaging( "DupAttribute", @".*", @".*", "<NOTHING>", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} below {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );
			m.AddXsdErrorMessaging( 501, new XsdErrorMessaging( "UnsupportedAttribute", @".*", @".*", "<NOTHING>", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} below {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );
			m.AddXsdErrorMessaging( 502, new XsdErrorMessaging( "UndeclaredAttribute", @".*", @".*", "<NOTHING>", (elem,errmatch,argmatch) => string.Format( @"unexpected {1} below {0}", X2T(argmatch[0]),X2T(argmatch[1]) ) ) );
			// Only the first argument appears in the message.
			m.AddXsdErrorMessaging( 503, new XsdErrorMessaging( "MissAttribute", @".*", @"<NOTHING>", "<NOTHING>", (elem,errmatch,argmatch) => string.Format( @"missing {0}", X2T(argmatch[0]) ) ) );

			// Chosen by the attribute name 'type' and returns fixed text.
			m.AddXsdErrorMessaging( 504, new XsdErrorMessaging( "MissRequiredAttribute", "type", @"<NOTHING>", "<NOTHING>", (elem,errmatch,argmatch) => string.Format( @"missing type or identifier" ) ) );
			m.AddXsdErrorMessaging( 505, new XsdErrorMessaging( "MissRequiredAttribute", "id", @"<NOTHING>", "<NOTHING>", (elem,errmatch,argmatch) => string.Format( @"missing id attribute" ) ) );

			// The catch-all entry. Count() comes from System.Linq: 1 to 3 arguments are listed,
			// e.g. error E with a and b gives 'internal model error E with arguments a, b'. Zero
			// or more than three arguments report only the error.
			m.AddXsdErrorMessaging( 1000, new XsdErrorMessaging( @".*", @".*", @".*", @".*", (el,err,args) => args.Count() == 1 ? string.Format(@"internal model error {0} with argument {1}",err,args[0]) :
			                                                                               args.Count() == 2 ? string.Format(@"internal model error {0} with arguments {1}, {2}",err,args[0],args[1]) :
			                                                                               args.Count() == 3 ? string.Format(@"internal model error {0} with arguments {1}, {2}, {3}",err,args[0],args[1],args[2]) :
			                                                                               string.Format(@"internal model error {0}",err) ) );
		}
	}

}
