using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
	public class HNormalizerConfig
	{
	  /// <summary>
	  /// Passed as the first argument only to rule 1200; most rules pass 1 there, and rule 1400
	  /// passes 100.
	  /// </summary>
	  private const Int32 MAX_RULE_APPLICATION = 65536;

    public static void DoConfig ( RegexTrafoModule m )
    {
			m.SetTrafoRule(25, new RegexTrafoRule(1, false, ".*", "#line ([0-9]+) (\".*?\")", "", new Int32[] {
			}));
			m.SetTrafoRule(30, new RegexTrafoRule(1, false, ".*", "(?<=[^\\*])//.*", "", new Int32[] {
				25,
			}));
			m.SetTrafoRule(40, new RegexTrafoRule(1, false, ".*", "/\\*[^<].*?[^>]\\*/", "", new Int32[] {
				30,
			}));
			m.SetTrafoRule(50, new RegexTrafoRule(1, false, ".*", "(/\\*<[0-9]+>\\*/)(.+)\\*/", "$2*/$1", new Int32[] {
				40,
			}));
			m.SetTrafoRule(100, new RegexTrafoRule(1, true, ".*", "/\\*[^<].*?[^>]\\*/", "", new Int32[] {
				50,
			}));
			m.SetTrafoRule(300, new RegexTrafoRule(1, false, ".*", "[ \\t]+", " ", new Int32[] {
				100,
			}));
			m.SetTrafoRule(400, new RegexTrafoRule(1, false, ".*", "((^[ \\t])|([ \\t]$))", "", new Int32[] {
				300,
			}));
			// Removes one blank on each side of an operator or punctuation mark, so 'a = b ;'
			// becomes 'a=b;'; rules 1202 and 1900 repeat this after later rewrites.
			m.SetTrafoRule(500, new RegexTrafoRule(1, false, ".*", "[ \\t]?([=\\+\\-\\*\\/\\%\\!\\{\\}\\;\\(\\)\\:\\$\\§\\^\\.\\~\\\\|\\,\\?\\&\\#<>])[ \\t]?", "$1", new Int32[] {
				400,
			}));
			m.SetTrafoRule(600, new RegexTrafoRule(1, true, ".*", "\\r?\\n|\\r", " ", new Int32[] {
				500,
			}));
			// Turns the semicolons inside for(...) into commas so that the line breaks rule 1000
			// adds after each ';' do not split loop headers; rule 1400 restores them.
			m.SetTrafoRule(700, new RegexTrafoRule(1, true, ".*", "for\\((.*?);(.*?);(.*?)\\)", "for($1,$2,$3)", new Int32[] {
				600,
			}));
			m.SetTrafoRule(800, new RegexTrafoRule(1, false, ".*", "(/\\*<[0-9]+>\\*/)+", "$1", new Int32[] {
				700,
			}));
			m.SetTrafoRule(850, new RegexTrafoRule(1, true, ".*", "(public|private|protected|PUBLIC|PRIVATE|PROTECTED):", "$1:\n", new Int32[] {
				800,
			}));
			m.SetTrafoRule(875, new RegexTrafoRule(1, true, ".*", "[ \\t]*/\\*<[0-9]+>\\*/[ \\t]*;", ";", new Int32[] {
				850,
			}));
			m.SetTrafoRule(900, new RegexTrafoRule(1, true, ".*", "({|};?)", "\n$1\n", new Int32[] {
				875,
			}));
			m.SetTrafoRule(1000, new RegexTrafoRule(1, true, ".*", ";", ";\n", new Int32[] {
				900,
			}));
			m.SetTrafoRule(1100, new RegexTrafoRule(1, true, ".*", "(?<=[^\\n])#", "\n#", new Int32[] {
				1000,
			}));
			m.SetTrafoRule(1150, new RegexTrafoRule(1, true, ".*", "(#[^/]*)(?=/\\*)", "$1\n", new Int32[] {
				1100,
			}));
			m.SetTrafoRule(1200, new RegexTrafoRule(MAX_RULE_APPLICATION, false, ".*", "/\\*<([,0-9]+)>\\*/(.+)/\\*<([0-9]+)>\\*/", "/*<$1,$3>*/$2", new Int32[] {
				1150,
			}));
			m.SetTrafoRule(1201, new RegexTrafoRule(1, false, ".*", "/\\*<([0-9]+),([0-9]+)([,0-9]+)?>\\*/", "/*<$1>*//*<$2>*/", new Int32[] {
				1200,
			}));
			m.SetTrafoRule(1202, new RegexTrafoRule(1, false, ".*", "[ \\t]?([=\\+\\-\\*\\/\\%\\!\\{\\}\\;\\(\\)\\:\\$\\§\\^\\.\\~\\\\|\\,\\?\\&\\#<>])[ \\t]?", "$1", new Int32[] {
				1201,
			}));
			m.SetTrafoRule(1203, new RegexTrafoRule(1, false, ".*", "^[ \\t](.*)$", "$1", new Int32[] {
				1202,
			}));
			m.SetTrafoRule(1300, new RegexTrafoRule(1, true, ".*", "(/\\*<[^>]*>\\*/)(?!\\n)", "$1\n", new Int32[] {
				1203,
			}));
			m.SetTrafoRule(1400, new RegexTrafoRule(100, false, ".*", "for\\((.*),(.*),(.*)\\)", "for($1;$2;$3)", new Int32[] {
				1300,
			}));
			m.SetTrafoRule(1500, new RegexTrafoRule(1, false, ".*", "[ \\t]*([=\\+\\-\\*\\/\\%\\!\\{\\}\\;\\(\\)\\:\\$\\§\\^\\.\\~\\\\|\\,\\?\\&\\#<>])[ \\t]*", "$1", new Int32[] {
				1400,
			}));
			m.SetTrafoRule(1600, new RegexTrafoRule(1, false, ".*", "typedef struct", "struct", new Int32[] {
				1500,
			}));
			m.SetTrafoRule(1700, new RegexTrafoRule(1, false, ".*", "^[\\t ]*", "", new Int32[] {
				1600,
			}));
			m.SetTrafoRule(1800, new RegexTrafoRule(1, false, ".*", "[ \\t]+", " ", new Int32[] {
				1700,
			}));
			m.SetTrafoRule(1900, new RegexTrafoRule(1, false, ".*", "[ \\t]?([=\\+\\-\\*\\/\\%\\!\\{\\}\\;\\(\\)\\:\\$\\§\\^\\.\\~\\\\|\\,\\?\\&\\#<>])[ \\t]?", "$1", new Int32[] {
				1800,
			}));
			m.SetTrafoRule(2000, new RegexTrafoRule(1, false, ".*", "extern ?(UINT32 SAFETY_PROJECT_FCS;)", "$1", new Int32[] {
				1900,
			}));
			// Replaces the exponent sign of a float literal with a letter: '1.5e+3f' becomes
			// '1.5eP3f', and rule 2200 turns '2E-4F' into '2EN4F'.
			m.SetTrafoRule(2100, new RegexTrafoRule(1, false, ".*", "(([0-9]+\\.?[0-9]*)|([0-9]*\\.?[0-9]+))(e|E)\\+([0-9]+(f|F))", "$1$4P$5", new Int32[] {
				2000,
			}));
			m.SetTrafoRule(2200, new RegexTrafoRule(1, false, ".*", "(([0-9]+\\.?[0-9]*)|([0-9]*\\.?[0-9]+))(e|E)\\-([0-9]+(f|F))", "$1$4N$5", new Int32[] {
				2100,
			}));
    }
	}
}
