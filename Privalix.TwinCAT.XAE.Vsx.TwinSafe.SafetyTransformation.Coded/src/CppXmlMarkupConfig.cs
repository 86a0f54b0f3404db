using System.Xml.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public class CppXmlMarkupConfig
    {
        /// <summary>
        /// 0x10000 (65536), used instead of 1 as the first argument of rules 2000, 2100 and 4700,
        /// where a single regex pass cannot reach every occurrence.
        /// </summary>
        const int MAX_RULE_APPLICATION = 0x10000;

        /// <summary>
        /// Rule 2000 carries an empty id array and so opens the chain.
        /// </summary>
        public static void DoConfig(RegexTrafoModule m)
        {
            // encode XML-supported special chars
            m.SetTrafoRule(2000, new RegexTrafoRule(MAX_RULE_APPLICATION, false, ".*", // "<" -> "``"!
                @"([^\*])<", @"$1``", new int[0]));
            m.SetTrafoRule(2100, new RegexTrafoRule(MAX_RULE_APPLICATION, false, ".*", // ">" -> "´´"!
                @">([^\*])", @"´´$1", new int[] { 2000 }));
            m.SetTrafoRule(2200, new RegexTrafoRule(1, false, ".*", // "/" -> "$"!
                @"(?<=[^\*<])/(?=[^\*>])", @"$$", new int[] { 2100 }));
            // Hiding '==' here means the '=' patterns of rules 5100 to 5400 and 9600 never see a
            // comparison; rule 7900 later turns '§§' into <CEQ/>.
            m.SetTrafoRule(2250, new RegexTrafoRule(1, false, ".*", // "==" -> "§§"!
                @"==", @"§§", new int[] { 2200 }));

            // remove simple CMT (aka '/* comment */' comments)
            m.SetTrafoRule(2300, new RegexTrafoRule(1, false, ".*",
                @"/\*(<.*?>)\*/", @"$1", new int[] { 2250 }));

            // convert namespace declarations to TreeShake (TS) group markers
            m.SetTrafoRule(2400, new RegexTrafoRule(1, true, ".*",
                @"namespace ([^\n]+)\n{(.*)}(\n);?", @"<TsGroup ns=""$1""/>$2$3", new int[] { 2300 }));

            // convert safe module definitions to TreeShake (TS) group markers
            m.SetTrafoRule(2450, new RegexTrafoRule(1, true, ".*",
                @"SAFE_MODULE_DEF ?\(([^\n]+)\)\n{(.*)}(\n);?", @"<TsGroup ns=""$1""/>$2$3", new int[] { 2400 }));

            // drop IDE specific pragmas ...
            m.SetTrafoRule(2475, new RegexTrafoRule(1, false, ".*",
                @"#pragma (region |endregion)(.*)", @"", new int[] { 2450 }));

            // ... but keep the code constructs manually (currently only warning configuration is on demand!!!)
            m.SetTrafoRule(2480, new RegexTrafoRule(1, false, ".*",
                @"#pragma warning\(disable:([0-9]{4,4})\)", @"<PRGM op=""warning"" arg=""disable_$1""/>", new int[] { 2475 }));
            // all other pragmas are unsupported
            m.SetTrafoRule(2500, new RegexTrafoRule(1, false, ".*",
                @"#pragma (.*)", @"<PRGM op=""unsupported""/>", new int[] { 2480 }));
            // translate include constructs
            m.SetTrafoRule(2600, new RegexTrafoRule(1, false, ".*",
                @"#include ""(.*)\.h""", @"<INCL header=""$1""/>", new int[] { 2500 }));

            // replace the '{' of code block scopes
            m.SetTrafoRule(2700, new RegexTrafoRule(1, false, ".*",
                @"{", @"<CB>", new int[] { 2600 }));
            // ensure that structured blocks of code are identified automatically
            m.SetTrafoRule(2800, new RegexTrafoRule(1, false, ".*",
                @"};?", @"</CB>", new int[] { 2700 }));

            // processing of <IF> scoped expressions
            m.SetTrafoRule(2900, new RegexTrafoRule(1, false, ".*",
                @"if\((.+)\)", @"<IF><EX>$1</EX></IF>", new int[] { 2800 }));
            // Any 'else' becomes the empty marker <EL/>; its block has already become a <CB>
            // element at 2700 and 2800.
            m.SetTrafoRule(3000, new RegexTrafoRule(1, false, ".*",
                @"else", @"<EL/>", new int[] { 2900 }));

            // processing of <while> blocks
            m.SetTrafoRule(3100, new RegexTrafoRule(1, false, ".*",
                @"while\((.+)\)", @"<WL><EX>$1</EX></WL>", new int[] { 3000 }));

            // processing of <for> blocks
            m.SetTrafoRule(3200, new RegexTrafoRule(1, false, ".*",
                @"for\((.*);(.*);(.*)\)", "<FL>" + "<BR/>" +
                                          "<INIT/>" + "<BR/>" + @"$1" + ";<BR/>" +
                                          "<COND/>" + "<BR/>" + @"$2" + ";<BR/>" +
                                          "<ITER/>" + "<BR/>" + @"$3" + ";<BR/>" +
                                          "</FL>", new int[] { 3100 }));

            // construct multi-line expressions
            m.SetTrafoRule(3300, new RegexTrafoRule(1, true, ".*",
                @"<BR/>", "\n", new int[] { 3200 }));

            // processing of <switch> blocks
            m.SetTrafoRule(3400, new RegexTrafoRule(1, false, ".*",
                @"switch\((.+)\)", @"<SW><EX>$1</EX></SW>", new int[] { 3300 }));
            // 'case 3:' becomes '<CS><EX>3</EX></CS>'; taking case labels here, and 'default:' at
            // 3800, keeps them from rule 3900, which wraps any other line ending in ':' as a jump
            // label.
            m.SetTrafoRule(3500, new RegexTrafoRule(1, false, ".*",
                @"case ?(.+):", @"<CS><EX>$1</EX></CS>", new int[] { 3400 }));
            m.SetTrafoRule(3600, new RegexTrafoRule(1, false, ".*",
                @"break;", @"<BK/>", new int[] { 3500 }));

            // processing of <return> expressions
            m.SetTrafoRule(3700, new RegexTrafoRule(1, false, ".*",
                @"return (.+)?;", @"<RT><EX>$1</EX></RT>", new int[] { 3600 }));
            // Covers 'return' directly followed by '!', '(', '-' or '+', because 3700 needs a
            // space: 'return(a);' gives '<RT><EX>(a)</EX></RT>'.
            m.SetTrafoRule(3705, new RegexTrafoRule(1, false, ".*",
                @"return([!(\-\+].+);", @"<RT><EX>$1</EX></RT>", new int[] { 3700 }));
            // 'return;' matches neither earlier form and gets an empty <EX>.
            m.SetTrafoRule(3710, new RegexTrafoRule(1, false, ".*",
                @"return;", @"<RT><EX></EX></RT>", new int[] { 3705 }));

            // processing of <default/> expressions
            m.SetTrafoRule(3800, new RegexTrafoRule(1, false, ".*",
                @"default:", @"<DF/>", new int[] { 3710 }));
            // processing of jump labels
            m.SetTrafoRule(3900, new RegexTrafoRule(1, false, ".*",
                @"(.+):$", @"<JL>$1</JL>", new int[] { 3800 }));

            // special treatment of template definition
            m.SetTrafoRule(4000, new RegexTrafoRule(1, false, ".*",
                @"(static )?CCodedType``(.+)´´(.+)\(-?\(INT64\)([0-9]+),\-?\(INT64\)([0-9]+)\);",
                @"<CV type=""$2"" cc1=""$4"" cc2=""$5"">$3</CV>", new int[] { 3900 }));
            // Rule 4000 turns 'CCodedType``INT32´´x(-(INT64)12,(INT64)34);' into '<CV type="INT32"
            // cc1="12" cc2="34">x</CV>', capturing only the digits. Any other use loses its
            // template argument here, so 'CCodedType``INT32´´y;' becomes 'CCodedType y;' and then
            // '<S1 type="CCodedType">y</S1>' at 5500.
            m.SetTrafoRule(4100, new RegexTrafoRule(1, false, ".*",
                @"CCodedType``(.+?)´´", @"CCodedType ", new int[] { 4000 }));

            // extract C++ destructors ...
            m.SetTrafoRule(4200, new RegexTrafoRule(1, false, ".*",
                @"(.+)::~\1\(\)", @"<CD>$1</CD>", new int[] { 4100 }));

            // extract safe module exports ...
            m.SetTrafoRule(4225, new RegexTrafoRule(1, false, ".*",
                @"SAFE_MODULE_DEF_EXPORT\(([^)]*)\);?", @"<SME name=""$1""/>", new int[] { 4200 }));

            // normalize variations of SafeTypesLib using directives to one single type ...
            m.SetTrafoRule(4240, new RegexTrafoRule(1, false, ".*",
                @"USE_NAMESPACE\(([^)]+)\);?", @"<TsGroup ns=""$1""/>", new int[] { 4225 }));

            // extract CRC symbol references ...
            m.SetTrafoRule(4250, new RegexTrafoRule(1, false, ".*",
                @"CODED_REF_TO_UNCODED_CRC_SYMBOL\(([^,]+),([^,]+),([^)]+)\);?", @"<CRC prefix=""$2"" crc32=""$3""/>", new int[] { 4240 }));

            // extract class constructor declarations ...
            m.SetTrafoRule(4300, new RegexTrafoRule(1, false, ".*",
                @"(.+)::\1\((.*)\)", @"<CC>$1<AL>$2</AL></CC>", new int[] { 4250 }));
            // extract class method declarations ...
            m.SetTrafoRule(4400, new RegexTrafoRule(1, false, ".*",
                @"inline (.+) (.+)::(.+)\((.*)\)", @"<MF type=""$1"" class=""$2"" keyword=""inline"">$3<AL>$4</AL></MF>", new int[] { 4300 }));
            // Runs after 4400, so 'inline INT32 A::f()' gets keyword="inline" rather than
            // type="inline INT32"; 'INT32 A::f(BOOL b)' gives '<MF type="INT32"
            // class="A">f<AL>BOOL b</AL></MF>'. Rules 4200 and 4300 have already taken 'A::~A()'
            // and 'A::A(...)', their '\1' requiring equal names on both sides of '::'.
            m.SetTrafoRule(4500, new RegexTrafoRule(1, false, ".*",
                @"(.+) (.+)::(.+)\((.*)\)", @"<MF type=""$1"" class=""$2"">$3<AL>$4</AL></MF>", new int[] { 4400 }));

            // protocol function argument lists ...
            m.SetTrafoRule(4600, new RegexTrafoRule(1, false, ".*",
                @"<AL>([^,]+),", @"<AL><AG>$1</AG>", new int[] { 4500 }));
            // Only the last '</AG>' is ever followed by text, so each pass wraps one more
            // argument. For 'INT32 a,INT32 b,BOOL c', 4600 wraps 'INT32 a', one pass here wraps
            // 'INT32 b', and 4800 wraps the comma-free 'BOOL c'.
            m.SetTrafoRule(4700, new RegexTrafoRule(MAX_RULE_APPLICATION, false, ".*",
                @"</AG>([^,<]+),", @"</AG><AG>$1</AG>", new int[] { 4600 }));
            m.SetTrafoRule(4800, new RegexTrafoRule(1, false, ".*",
                @"</AG>([^<]+)</AL>", @"</AG><AG>$1</AG></AL>", new int[] { 4700 }));
            // Comma-free lists gained no <AG> at 4600, so their single argument is wrapped here;
            // an empty '<AL></AL>' stays unchanged because '[^<]+' needs at least one character.
            m.SetTrafoRule(4900, new RegexTrafoRule(1, false, ".*",
                @"<AL>([^<]+)</AL>", @"<AL><AG>$1</AG></AL>", new int[] { 4800 }));
            // Only two-word arguments gain a type: '<AG>INT32 a</AG>' becomes '<AG
            // type="INT32">a</AG>'.
            m.SetTrafoRule(5000, new RegexTrafoRule(1, false, ".*",
                @"<AG>([^ ]+) ([^ ]+)</AG>", @"<AG type=""$1"">$2</AG>", new int[] { 4900 }));

            // process variable definition expressions ...
            m.SetTrafoRule(5100, new RegexTrafoRule(1, false, ".*",
                @"const (.+) ([^&|*^/%+\-!`´]+)=(.+);", @"<S3 const=""yes"" type=""$1"">$2<EX>$3</EX></S3>", new int[] { 5000 }));
            // 'INT32 x=5;' gives '<S3 type="INT32">x<EX>5</EX></S3>'; a line with no space before
            // the name, such as 'x=5;', falls through to 5400 as an <S2>.
            m.SetTrafoRule(5200, new RegexTrafoRule(1, false, ".*",
                @"([^>]+) ([^&|*^/%+\-!`´]+)=(.+);", @"<S3 type=""$1"">$2<EX>$3</EX></S3>", new int[] { 5100 }));

            // process value assignments ...
            m.SetTrafoRule(5400, new RegexTrafoRule(1, false, ".*",
                @"([^=]*[^>&|*$^%+\-!`´])=(.+);", @"<S2>$1<EX>$2</EX></S2>", new int[] { 5200 }));

            // process variable definitions ...
            m.SetTrafoRule(5500, new RegexTrafoRule(1, false, ".*",
                 @"(.+) (.+);", @"<S1 type=""$1"">$2</S1>", new int[] { 5400 }));

            // process increment statements ...
            m.SetTrafoRule(5600, new RegexTrafoRule(1, false, ".*",
                 @"(.*)\+\+;", @"<S2>$1<EX>$1<MVA/>SafeIncrement<RB><EX/></RB></EX></S2>", new int[] { 5500 }));
            // Together with 5600, this rewrites 'i--;' as
            // '<S2>i<EX>i<MVA/>SafeDecrement<RB><EX/></RB></EX></S2>'. Compound forms such as
            // 'x+=1;' miss 5400, whose character before '=' may not be an operator, and end at
            // 5800 as '<S0><EX>x+=1</EX></S0>'.
            m.SetTrafoRule(5700, new RegexTrafoRule(1, false, ".*",
                 @"(.*)--;", @"<S2>$1<EX>$1<MVA/>SafeDecrement<RB><EX/></RB></EX></S2>", new int[] { 5600 }));

            // process 'SafeType' blind statements ...
            m.SetTrafoRule(5800, new RegexTrafoRule(1, false, ".*",
                 @"(.*);", @"<S0><EX>$1</EX></S0>", new int[] { 5700 }));

            // process explicit typecast statements ...
            m.SetTrafoRule(5900, new RegexTrafoRule(1, false, ".*",
                 @"\(((safe)?(void|BOOL|FLOAT32|REAL|U?(INT(8|16|32)|(S|D)?INT)))\)", @"<ETC type=""$1""/>", new int[] { 5800 }));
            // process expression parentheses ...
            m.SetTrafoRule(6000, new RegexTrafoRule(1, false, ".*",
                 @"\(", @"<RB><EX>", new int[] { 5900 }));
            // Casts such as '(INT32)' became '<ETC type="INT32"/>' at 5900 first, so only grouping
            // and call parentheses remain: 'foo(x)' gives 'foo<RB><EX>x</EX></RB>'.
            m.SetTrafoRule(6100, new RegexTrafoRule(1, false, ".*",
                 @"\)", @"</EX></RB>", new int[] { 6000 }));
            // process expression bracketing ...
            m.SetTrafoRule(6200, new RegexTrafoRule(1, false, ".*",
                 @"\[", @"<SB><EX>", new int[] { 6100 }));
            m.SetTrafoRule(6300, new RegexTrafoRule(1, false, ".*",
                 @"\]", @"</EX></SB>", new int[] { 6200 }));

            // postprocess compound assignment, comparison and other multi-char operators ...
            m.SetTrafoRule(6400, new RegexTrafoRule(1, false, ".*",
                 @"&=", @"<BAA/>", new int[] { 6300 }));
            m.SetTrafoRule(6500, new RegexTrafoRule(1, false, ".*",
                 @"\|=", @"<BOA/>", new int[] { 6400 }));
            m.SetTrafoRule(6600, new RegexTrafoRule(1, false, ".*",
                 @"\^=", @"<BXA/>", new int[] { 6500 }));
            m.SetTrafoRule(6700, new RegexTrafoRule(1, false, ".*",
                 @"\$=", @"<DVA/>", new int[] { 6600 }));
            m.SetTrafoRule(6800, new RegexTrafoRule(1, false, ".*",
                 @"\*=", @"<MLA/>", new int[] { 6700 }));
            m.SetTrafoRule(6900, new RegexTrafoRule(1, false, ".*",
                 @"\%=", @"<MDA/>", new int[] { 6800 }));
            m.SetTrafoRule(7000, new RegexTrafoRule(1, false, ".*",
                 @"\+=", @"<ADA/>", new int[] { 6900 }));
            m.SetTrafoRule(7100, new RegexTrafoRule(1, false, ".*",
                 @"\-=", @"<SBA/>", new int[] { 7000 }));
            m.SetTrafoRule(7200, new RegexTrafoRule(1, false, ".*",
                 @"\!=", @"<CNE/>", new int[] { 7100 }));
            // '<<=' arrives as '````=' from rule 2000. Because it is handled before '``=' at 7350
            // and '``' at 7500, it is not split into '``<CLE/>'; 7400 does the same for '>>='.
            m.SetTrafoRule(7300, new RegexTrafoRule(1, false, ".*",
                 @"````=", @"<BLA/>", new int[] { 7200 }));
            m.SetTrafoRule(7350, new RegexTrafoRule(1, false, ".*",
                 @"``=", @"<CLE/>", new int[] { 7300 }));
            m.SetTrafoRule(7400, new RegexTrafoRule(1, false, ".*",
                 @"´´´´=", @"<BRA/>", new int[] { 7350 }));
            m.SetTrafoRule(7450, new RegexTrafoRule(1, false, ".*",
                 @"´´=", @"<CGE/>", new int[] { 7400 }));
            m.SetTrafoRule(7500, new RegexTrafoRule(1, false, ".*",
                 @"``", @"<CLT/>", new int[] { 7450 }));
            m.SetTrafoRule(7600, new RegexTrafoRule(1, false, ".*",
                 @"´´", @"<CGT/>", new int[] { 7500 }));
            // '&&' and '||' come before the single '&' and '|' at 8500 and 8600, which would
            // otherwise give two <BAN/> or <BOR/> elements.
            m.SetTrafoRule(7700, new RegexTrafoRule(1, false, ".*",
                 @"&&", @"<LAN/>", new int[] { 7600 }));
            m.SetTrafoRule(7800, new RegexTrafoRule(1, false, ".*",
                 @"\|\|", @"<LOR/>", new int[] { 7700 }));
            m.SetTrafoRule(7900, new RegexTrafoRule(1, false, ".*",
                 @"§§", @"<CEQ/>", new int[] { 7800 }));
            // 5600 and 5700 only rewrote whole 'x++;' and 'x--;' statements; increments inside
            // expressions become <INC/> and <DEC/> here, before '+' and '-' are handled at 8800
            // and 8900.
            m.SetTrafoRule(8000, new RegexTrafoRule(1, false, ".*",
                 @"\+\+", @"<INC/>", new int[] { 7900 }));
            m.SetTrafoRule(8100, new RegexTrafoRule(1, false, ".*",
                 @"\-\-", @"<DEC/>", new int[] { 8000 }));
            // Must come before ':' at 9500, which yields <CAS/>.
            m.SetTrafoRule(8200, new RegexTrafoRule(1, false, ".*",
                 @"::", @"<QAL/>", new int[] { 8100 }));
            m.SetTrafoRule(8300, new RegexTrafoRule(1, false, ".*",
                 @"\!", @"<LNT/>", new int[] { 8200 }));
            m.SetTrafoRule(8400, new RegexTrafoRule(1, false, ".*",
                 @"\~", @"<BNT/>", new int[] { 8300 }));
            m.SetTrafoRule(8500, new RegexTrafoRule(1, false, ".*",
                 @"\&", @"<BAN/>", new int[] { 8400 }));
            m.SetTrafoRule(8600, new RegexTrafoRule(1, false, ".*",
                 @"\|", @"<BOR/>", new int[] { 8500 }));
            m.SetTrafoRule(8700, new RegexTrafoRule(1, false, ".*",
                 @"\^", @"<BXR/>", new int[] { 8600 }));
            m.SetTrafoRule(8800, new RegexTrafoRule(1, false, ".*",
                 @"\+", @"<ADD/>", new int[] { 8700 }));
            m.SetTrafoRule(8900, new RegexTrafoRule(1, false, ".*",
                 @"\-", @"<SUB/>", new int[] { 8800 }));
            m.SetTrafoRule(9000, new RegexTrafoRule(1, false, ".*",
                 @"\*", @"<MUL/>", new int[] { 8900 }));
            // '$' is the '/' placeholder from rule 2200; '/=' was already taken as '$=' at 6700.
            m.SetTrafoRule(9100, new RegexTrafoRule(1, false, ".*",
                 @"\$", @"<DIV/>", new int[] { 9000 }));
            m.SetTrafoRule(9200, new RegexTrafoRule(1, false, ".*",
                 @"%", @"<MOD/>", new int[] { 9100 }));
            m.SetTrafoRule(9300, new RegexTrafoRule(1, false, ".*",
                 @",", @"<CM/>", new int[] { 9200 }));

            // extract the floating point numeric values
            m.SetTrafoRule(9400, new RegexTrafoRule(1, false, ".*",
                 @">((([0-9]+\.?[0-9]*)|([0-9]*\.?[0-9]+))((e|E)[PN]?[0-9]+)?)(f|F)<", "><F v=\"$1\" s=\"$7\"/><", new int[] { 9300 }));
            // 9400 needs an f/F suffix and makes the dot optional, so '>1.5f<' gives '><F v="1.5"
            // s="f"/><'. This rule needs the dot instead and leaves s empty, as for '>2.0<'. The
            // literal must stand alone between '>' and '<', and [PN] accepts the exponent-sign
            // letters from CppNormalizerConfig, since a literal '+' or '-' would already be <ADD/>
            // or <SUB/>.
            m.SetTrafoRule(9401, new RegexTrafoRule(1, false, ".*",
                 @">((([0-9]+\.[0-9]*)|([0-9]*\.[0-9]+))((e|E)[PN]?[0-9]+)?)(f|F)?<", "><F v=\"$1\" s=\"$7\"/><", new int[] { 9400 }));

            // postprocess single-type operators ...
            m.SetTrafoRule(9500, new RegexTrafoRule(1, false, ".*",
                 @"\:", @"<CAS/>", new int[] { 9401 }));
            // Skipping an '=' that comes before a quote leaves attributes such as type="INT32"
            // intact; the compound and comparison operators containing '=' were replaced earlier.
            m.SetTrafoRule(9600, new RegexTrafoRule(1, false, ".*",
                 @"=([^""'])", @"<ASS/>$1", new int[] { 9500 }));

            // postprocess selection operators ...
            m.SetTrafoRule(9700, new RegexTrafoRule(1, false, ".*",
                 @"(?!<=[0-9])\.([^0-9""'])", @"<MVA/>$1", new int[] { 9600 }));

            // postprocess binary discrete values to be standard numbers
            m.SetTrafoRule(9800, new RegexTrafoRule(1, false, ".*",
                 @">0[bB]([01]+)<", @"><B v=""$1""/><", new int[] { 9700 }));
            // Each pair handles the literal with and without a u/U suffix. Octal needs a digit
            // after the leading 0, so a lone '0' becomes '<D v="0"/>' at 10400, and '017' gives
            // '<O v="17"/>'.
            m.SetTrafoRule(9850, new RegexTrafoRule(1, false, ".*",
                 @">0[bB]([01]+)([uU])<", @"><B v=""$1"" s=""$2""/><", new int[] { 9800 }));
            // postprocess octal discrete values to be standard numbers
            m.SetTrafoRule(9900, new RegexTrafoRule(1, false, ".*",
                 @">0([0-7]+)<", @"><O v=""$1""/><", new int[] { 9850 }));
            m.SetTrafoRule(9950, new RegexTrafoRule(1, false, ".*",
                 @">0([0-7]+)([uU])<", @"><O v=""$1"" s=""$2""/><", new int[] { 9900 }));
            // postprocess hexdecimal discrete values to be standard numbers
            m.SetTrafoRule(10000, new RegexTrafoRule(1, false, ".*",
                 @">0[xX]([0-9a-fA-F]+)<", @"><X v=""$1""/><", new int[] { 9950 }));
            m.SetTrafoRule(10050, new RegexTrafoRule(1, false, ".*",
                 @">0[xX]([0-9a-fA-F]+)([uU])<", @"><X v=""$1"" s=""$2""/><", new int[] { 10000 }));
            // transform C++ stype boolean literals
            m.SetTrafoRule(10100, new RegexTrafoRule(1, false, ".*",
                 @">true<", @"><L v=""true""/><", new int[] { 10050 }));
            // 'true' and 'false' are matched before 10300, which would otherwise wrap them as
            // <ID>.
            m.SetTrafoRule(10200, new RegexTrafoRule(1, false, ".*",
                 @">false<", @"><L v=""false""/><", new int[] { 10100 }));

            // substitute single generic labels with "<ID>" encapsulation
            m.SetTrafoRule(10300, new RegexTrafoRule(1, false, ".*",
                 @">([_A-Za-z][_A-Za-z0-9]*)<", @"><ID>$1</ID><", new int[] { 10200 }));

            // substitute single generic numbers with "<D>" encapsulation
            m.SetTrafoRule(10400, new RegexTrafoRule(1, false, ".*",
                 @">([0-9]+)<", @"><D v=""$1""/><", new int[] { 10300 }));
            // 10400 cannot take '42u' because '<' must follow the digits directly; here it gives
            // '<D v="42" s="u"/>'.
            m.SetTrafoRule(10450, new RegexTrafoRule(1, false, ".*",
                 @">([0-9]+)([uU])<", @"><D v=""$1"" s=""$2""/><", new int[] { 10400 }));

            // re-substitute the comment markers in XML-"comment"-style
            m.SetTrafoRule(10500, new RegexTrafoRule(1, false, ".*",
                 @"<([0-9]+)>", @"<!--$1-->", new int[] { 10450 }));

            // add XML schema instance namespace & schema location attributes to the root node...
            m.SetTrafoRule(10600, new RegexTrafoRule(1, false, ".*",
                 @"<Safe((UserApplicationCpp[^>]+)|(FunctionBlockCpp[^>]+))>",
                 @"<Safe$1 xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='SafeUserApplicationTrafo.xsd'>", new int[] { 10500 }));

            return;
        }
    }
}
