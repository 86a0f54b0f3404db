namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public class CppNormalizerConfig
    {
        /// <summary>
        /// Upper bound on repeated applications for rule 1200, which must run until no two marker
        /// groups can merge any more.
        /// </summary>
        const int MAX_RULE_APPLICATION = 0x10000;

        /// <summary>
        /// Rules are keyed by number, and each one lists the rules it depends on. Here every rule
        /// names only its predecessor, so the steps form one chain from 25 to 2200. The second
        /// argument is true for rules that must match across line breaks. Examples are 600, which
        /// turns all line ends into spaces, and 900 and 1000, which insert new ones.
        /// </summary>
        public static void DoConfig(RegexTrafoModule m)
        {
            // remove '#line' macros
            m.SetTrafoRule(25, new RegexTrafoRule(1, false, ".*",
                "#line ([0-9]+) (\".*?\")", "", new int[0]));

            // exclude '//' comments from detailed comment marker extraction via /*<n>*// removal
            m.SetTrafoRule(30, new RegexTrafoRule(1, false, ".*",
                @"(?<!\*)//.*", @"", new int[] { 25 }));

            // remove '/* comment */' components from all lines
            m.SetTrafoRule(40, new RegexTrafoRule(1, false, ".*",
                @"/\*[^<].*?[^>]\*/", @"", new int[] { 30 }));

            // move detailed comment markers '/*<n>*/' right in front of tokens
            m.SetTrafoRule(50, new RegexTrafoRule(1, false, ".*",
                @"(/\*<[0-9]+>\*/)(.+)\*/", @"$2*/$1", new int[] { 40 }));

            // remove single line protected comments (regex trafo driven)
            m.SetTrafoRule(100, new RegexTrafoRule(1, true, ".*",
                @"/\*[^<].*?[^>]\*/", @"", new int[] { 50 }));

            // replace all serial spaces from token stream
            m.SetTrafoRule(300, new RegexTrafoRule(1, false, ".*",
                @"[ \t]+", @" ", new int[] { 100 }));

            // remove all residual line space padding (hard mode)
            m.SetTrafoRule(400, new RegexTrafoRule(1, false, ".*",
                @"((^[ \t])|([ \t]$))", @"", new int[] { 300 }));

            // remove spaces neighbouring to control symbols
            m.SetTrafoRule(500, new RegexTrafoRule(1, false, ".*",
                @"[ \t]?([=\+\-\*\/\%\!\{\}\;\(\)\:\$\§\^\.\~\\\|\,\?\&\#<>])[ \t]?", @"$1", new int[] { 400 }));

            // replace end of lines by space (soft mode)
            m.SetTrafoRule(600, new RegexTrafoRule(1, true, ".*",
                @"\r?\n|\r", @" ", new int[] { 500 }));

            // adjust 'for' syntax
            m.SetTrafoRule(700, new RegexTrafoRule(1, true, ".*",
                @"for\((.*?);(.*?);(.*?)\)", @"for($1,$2,$3)", new int[] { 600 }));

            // elliminate detailed comment marker stacks
            m.SetTrafoRule(800, new RegexTrafoRule(1, false, ".*",
                @"(/\*<[0-9]+>\*/)+", @"$1", new int[] { 700 }));

            // circumfix new lines around new block "borders"
            m.SetTrafoRule(900, new RegexTrafoRule(1, true, ".*",
                @"({|})", "\n" + @"$1" + "\n", new int[] { 800 }));

            // integrate new lines after semicolons
            m.SetTrafoRule(1000, new RegexTrafoRule(1, true, ".*",
                @";", ";"+"\n", new int[] { 900 }));

            // new line before pragma
            m.SetTrafoRule(1100, new RegexTrafoRule(1, true, ".*",
	            @"(?<=[^\n])#", "\n" + @"#", new int[] { 1000 }));

            // new line between pragma and a following comment
            m.SetTrafoRule(1150, new RegexTrafoRule(1, true, ".*",
	            @"(#[^/]*)(?=/\*)", @"$1" + "\n", new int[] { 1100 }));

            // put detailed comments behind each set of separated detailed comments
            // i.e. move level markers '/*<n>*/' after non-protected token lists
            // (this saves individual ordering of multiple consecutive markers)
            m.SetTrafoRule(1200, new RegexTrafoRule(MAX_RULE_APPLICATION, false, ".*",
                @"/\*<([,0-9]+)>\*/(.+)/\*<([0-9]+)>\*/", @"/*<$1,$3>*/$2", new int[] { 1150 }));

            // split up multi-line spanning comments into distinct level marker sub-sets
            m.SetTrafoRule(1201, new RegexTrafoRule(1, false, ".*",
                @"/\*<([0-9]+),([0-9]+)([,0-9]+)?>\*/", @"/*<$1>*//*<$2>*/", new int[] { 1200 }));

            // do spaces treatment again (needed after segment markers removal)
            m.SetTrafoRule(1202, new RegexTrafoRule(1, false, ".*",
                @"[ \t]?([=\+\-\*\/\%\!\{\}\;\(\)\:\$\§\^\.\~\\\|\,\?\&\#<>])[ \t]?", @"$1", new int[] { 1201 }));

            // remove leading space padding!
            m.SetTrafoRule(1203, new RegexTrafoRule(1, false, ".*",
                @"^[ \t](.*)$", @"$1", new int[] { 1202 }));

            // new line after the last comments of a detailed segment too
            m.SetTrafoRule(1300, new RegexTrafoRule(1, true, ".*",
                @"(/\*<[^>]*>\*/)(?!\n)", @"$1" + "\n", new int[] { 1203 }));

            // new lines between neightbour switch case statements
            m.SetTrafoRule(1301, new RegexTrafoRule(1, true, ".*",
                @"(case[^:]+:|default:)", @"$1"+"\n", new int[] { 1300 }));

            // reapply the for-loop semicolon transformation
            // (needed because normalization has removed the semicolons there)
            m.SetTrafoRule(1400, new RegexTrafoRule(100, false, ".*",
                @"for\((.*),(.*),(.*)\)", @"for($1;$2;$3)", new int[] { 1301 }));

            // (re-)remove spaces neighbouring to control symbols
            // indeed the cppcheck contract was that no (!) spaces are required!
            m.SetTrafoRule(1500, new RegexTrafoRule(1, false, ".*",
                @"[ \t]*([=\+\-\*\/\%\!\{\}\;\(\)\:\$\§\^\.\~\\\|\,\?\&\#<>])[ \t]*", @"$1", new int[] { 1400 }));

            // all details shall start at the line beginning
            m.SetTrafoRule(1600, new RegexTrafoRule(1, false, ".*",
                @"^[\t ]*", @"", new int[] { 1500 }));

            // replace serial spaces once more
            m.SetTrafoRule(1800, new RegexTrafoRule(1, false, ".*",
                @"[ \t]+", @" ", new int[] { 1600 }));

            // remove spaces neighbouring to control symbols once more
            m.SetTrafoRule(1900, new RegexTrafoRule(1, false, ".*",
                @"[ \t]?([=\+\-\*\/\%\!\{\}\;\(\)\:\$\§\^\.\~\\\|\,\?\&\#<>])[ \t]?", @"$1", new int[] { 1800 }));

            // drop 'extern' from the safety project FCS declaration
            m.SetTrafoRule(2000, new RegexTrafoRule(1, false, ".*",
                @"extern ?(UINT32 SAFETY_PROJECT_FCS;)", @"$1", new int[] { 1900 }));

            // encode positive floating point exponents as 'P'
            m.SetTrafoRule(2100, new RegexTrafoRule(1, false, ".*",
                @"(([0-9]+\.?[0-9]*)|([0-9]*\.?[0-9]+))(e|E)\+([0-9]+(f|F))", @"$1$4P$5", new int[] { 2000 }));

            // encode negative floating point exponents as 'N'
            m.SetTrafoRule(2200, new RegexTrafoRule(1, false, ".*",
                @"(([0-9]+\.?[0-9]*)|([0-9]*\.?[0-9]+))(e|E)\-([0-9]+(f|F))", @"$1$4N$5", new int[] { 2100 }));

            return;
        }
    }
}
