/*
 * Sets up a validator for C++ sources that are already modelled as XML, and turns raw schema
 * errors into readable messages. DoConfig first hands the module the schema text. It then fills
 * the shared XName2Text map from short element names to English phrases, and registers numbered
 * rules that match an error name plus up to three arguments. Each rule's formatter calls X2T when
 * a message is built. X2T rewrites element names, or comma-separated lists of them, through the
 * map. It therefore relies on DoConfig having filled the map first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
   public class CppXsdValidatorConfig
   {
      /// <summary>
      /// Static and shared by every caller. DoConfig fills it with indexer assignment, so calling
      /// DoConfig again overwrites the same keys instead of throwing on duplicates. Before DoConfig
      /// runs the map is empty, and X2T then only does its comma-to-"or" step.
      /// </summary>
      public static Dictionary<string, string> XName2Text = new Dictionary<string, string>();

      /// <summary>
      /// Rewrites one name or a list of names by walking every map entry, then joins the last two
      /// list items with "or". For example, "ID, EX, FC" becomes "identifier, expression, impure
      /// function call" and then "identifier, expression or impure function call". Each entry is
      /// applied to the result of the previous one, so the final text can depend on the order in
      /// which the map is enumerated.
      /// </summary>
      public static string X2T(string xname)
      {
         foreach (var k in XName2Text)
         {
            // A whole-string match covers the common case where the argument is a single element
            // name, such as "RT" becoming "'return statement'".
            if (xname.Equals(k.Key))
               xname = k.Value;
            else
            {
               // These four patterns replace a key only when it is a whole list token: at the
               // start before a comma, between a space and a comma, between two spaces, or after a
               // space at the end. Because of this, "B" is not replaced inside "BK", and "ID" is
               // not replaced inside "UserDefinedFunctionsDef". None of the keys contain regex
               // metacharacters, so they are inserted into the patterns unescaped.
               xname = Regex.Replace(xname, string.Format("^({0}),", k.Key), string.Format("{0},", k.Value));
               xname = Regex.Replace(xname, string.Format(" ({0}),", k.Key), string.Format(" {0},", k.Value));
               xname = Regex.Replace(xname, string.Format(" ({0}) ", k.Key), string.Format(" {0} ", k.Value));
               xname = Regex.Replace(xname, string.Format(" ({0})$", k.Key), string.Format(" {0}", k.Value));
            }
         }
         // Only the last comma changes. "a, b" becomes "a" + " or" + " b", which gives "a or b",
         // and any earlier commas stay. No mapped value contains a comma, so the comma found here
         // always comes from the original list.
         var j = xname.LastIndexOf(",");
         if (j >= 0)
            xname = xname.Remove(j, 1).Insert(j, " or");
         return xname;
      }

      /// <summary>
      /// The schema is set before the rules are added, and the map is filled before any rule is
      /// registered. The formatters call X2T lazily, so the map only needs to be complete by the
      /// time an error is formatted.
      /// </summary>
      public static void DoConfig(XsdValidatorModule m)
      {
         m.SetSchemaData(SafeUserApplicationTrafoXsd.mContent);
         XName2Text["ID"]  = "identifier";
         XName2Text["QAL"] = "':: operator'";
         XName2Text["DEFN"] = "preprocessor define";
         XName2Text["MF"] = "member function";
         XName2Text["AL"] = "function argument list";
         XName2Text["AG"] = "function argument";
         XName2Text["RB"] = "'() parenthesis'";
         XName2Text["CB"] = "'{} parenthesis'";
         XName2Text["RT"] = "'return statement'";
         XName2Text["IF"] = "'if statement'";
         XName2Text["EL"] = "'else statement'";
         XName2Text["FL"] = "'for statement'";
         XName2Text["WL"] = "'while statement'";
         XName2Text["SW"] = "'switch statement'";

         // Several pairs map to the same phrase, such as FBC/FB, S0C/S0 and CXC/CX. Either element
         // name therefore yields an identical message.
         XName2Text["FBC"] = "non-void function body";
         XName2Text["VBC"] = "void function body";
         XName2Text["BBC"] = "if/else body";
         XName2Text["LBC"] = "loop body";

         XName2Text["FB"] = "non-void function body";
         XName2Text["VB"] = "void function body";
         XName2Text["BB"] = "if/else body";
         XName2Text["LB"] = "loop body";
         XName2Text["AB"] = "case/default body";

         XName2Text["CS"] = "'case statement'";
         XName2Text["JL"] = "jump label";
         XName2Text["CT"] = "'continue statement'";
         XName2Text["BK"] = "'break statement'";
         XName2Text["DF"] = "'default statement'";

         XName2Text["S0C"] = "'type-0 statement'";
         XName2Text["S1C"] = "'type-1 statement'";
         XName2Text["S2C"] = "'type-2 statement'";
         XName2Text["S3C"] = "'type-3 statement'";

         XName2Text["S0"] = "'type-0 statement'";
         XName2Text["S1"] = "'type-1 statement'";
         XName2Text["S2"] = "'type-2 statement'";
         XName2Text["S3"] = "'type-3 statement'";

         XName2Text["EX"] = "expression";
         XName2Text["CXC"] = "condition expression";
         XName2Text["SXC"] = "statement expression";
         XName2Text["BXC"] = "branch expression";

         XName2Text["CX"] = "condition expression";
         XName2Text["SX"] = "statement expression";
         XName2Text["BX"] = "branch expression";

         XName2Text["PFC"] = "pure function call";
         XName2Text["FC"] = "impure function call";
         XName2Text["ASS"] = "assignment";
         XName2Text["CM"] = "comma operator";
         
         XName2Text["SB"] = "'[] operator'";
         XName2Text["MVA"] = "'. operator'";
         XName2Text["LAN"] = "'&& operator'";
         XName2Text["LOR"] = "'|| operator'";
         XName2Text["LNT"] = "'! operator'";
         XName2Text["ADD"] = "'+ operator'";
         XName2Text["SUB"] = "'- operator'";
         XName2Text["MUL"] = "'* operator'";
         XName2Text["DIV"] = "'/ operator'";
         XName2Text["MOD"] = "'% operator'";
         XName2Text["BAN"] = "'& operator'";
         XName2Text["BOR"] = "'| operator'";
         XName2Text["BXR"] = "'^ operator'";
         XName2Text["BLS"] = "'<< operator'";
         XName2Text["BRS"] = "'>> operator'";

         XName2Text["INCL"] = "include directive";
         XName2Text["INC"] = "increment operator";
         XName2Text["DEC"] = "decrement operator";
         XName2Text["CEQ"] = "'== operator'";
         XName2Text["CNE"] = "'!= operator'";
         XName2Text["CLT"] = "'< operator'";
         XName2Text["CGT"] = "'> operator'";
         XName2Text["CLE"] = "'<= operator'";
         XName2Text["CGE"] = "'>= operator'";
         XName2Text["ETC"] = "'() operator'";
         XName2Text["PRGM"] = "pragma directive";

         // Section and module names are full words rather than short codes. The token-boundary
         // patterns in X2T still match them the same way.
         XName2Text["SafeUserApplicationCppFrontend"] = "/*<SafeUserApplicationCppFrontend/>*/ section";
         XName2Text["SafeUserFunctionBlockCppFrontend"] = "/*<SafeUserFunctionBlockCppFrontend/>*/ section";
         XName2Text["TcInit"] = "/*<TcInit/>*/ section";
         XName2Text["TcInputUpdate"] = "/*<TcInputUpdate/>*/ section";
         XName2Text["TcOutputUpdate"] = "/*<TcOutputUpdate/>*/ section";
         XName2Text["TcCycleUpdate"] = "/*<TcCycleUpdate/>*/ section";
         XName2Text["UserDefinedFunctionsDef"] = "/*<UserDefinedFunctionsDef/>*/ section";
         XName2Text["TsGroup"] = "safe module definition";
         XName2Text["SME"] = "safe module export macro";

         XName2Text["VL"] = "constant literal value";
         XName2Text["B"] = "boolean literal value";
         XName2Text["D"] = "decimal literal value";
         XName2Text["X"] = "hexadecimal literal value";
         XName2Text["F"] = "floating point literal value";

         // Each registration passes a number and a rule. The rule holds an error-name pattern,
         // three argument patterns and a formatter that receives the element, the error match and
         // the argument matches. Here, an unexpected return inside any element gives, say,
         // "unexpected 'return statement' below loop body" when the first argument is "LB".
         m.AddXsdErrorMessaging
         (
            0, new XsdErrorMessaging("InvalidElementContentExpecting", ".*", "RT", "[^.]*",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} below {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         // For example, argmatch "FB" and "RT" yields "missing final 'return statement' at end of
         // non-void function body".
         m.AddXsdErrorMessaging
         (
            1, new XsdErrorMessaging("IncompleteContentExpecting", "FB", "RT", ".*",
               (elem, errmatch, argmatch) => string.Format("missing final {1} at end of {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         m.AddXsdErrorMessaging
         (
            2, new XsdErrorMessaging("IncompleteContentExpecting", "AB", "BK", ".*",
               (elem, errmatch, argmatch) => string.Format("missing final {1} at end of {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         m.AddXsdErrorMessaging
         (
            3, new XsdErrorMessaging("InvalidElementContentExpecting", ".*", "BK", ".*",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} below {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         // This formatter reads the third argument, not the second. An unexpected default where a
         // case was expected is reported as "missing 'case statement' below 'switch statement'".
         m.AddXsdErrorMessaging
         (
            4, new XsdErrorMessaging("InvalidElementContentExpecting", "SW", "DF", "CS",
               (elem, errmatch, argmatch) => string.Format("missing {1} below {0}", X2T(argmatch[0]), X2T(argmatch[2])))
         );
         // The text is fixed and ignores all arguments. Any error whose third argument is "EL"
         // gives the same message.
         m.AddXsdErrorMessaging
         (
            5, new XsdErrorMessaging("InvalidElementContentExpecting", ".*", ".*", "EL",
               (elem, errmatch, argmatch) => string.Format("missing 'else statement' below 'if statement'"))
         );
         m.AddXsdErrorMessaging
         (
            6, new XsdErrorMessaging("InvalidElementContentExpecting", "EX", "ASS", ".*",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} in {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         m.AddXsdErrorMessaging
         (
            7, new XsdErrorMessaging("InvalidElementContent", ".*", "MF", "<NOTHING>",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} below {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         // Only the first argument is used, so whatever text was found is reported simply as an
         // unexpected construct.
         m.AddXsdErrorMessaging
         (
            8, new XsdErrorMessaging("InvalidTextInElementExpecting", ".*", ".*", ".*",
               (elem, errmatch, argmatch) => string.Format("unexpected construct below {0}", X2T(argmatch[0])))
         );

         m.AddXsdErrorMessaging
         (
            9, new XsdErrorMessaging("InvalidElementContent", ".*", "FC", ".*",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} below {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         // Rules 10, 11 and 12 use ".*" for the element, so they cover whatever the earlier, more
         // specific numbered rules for the same error names do not single out.
         m.AddXsdErrorMessaging
         (
            10, new XsdErrorMessaging("InvalidElementContent", ".*", ".*", ".*",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} below {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         m.AddXsdErrorMessaging
         (
            11, new XsdErrorMessaging("InvalidElementContentExpecting", ".*", ".*", ".*",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} below {0} where {2} was expected", X2T(argmatch[0]), X2T(argmatch[1]), X2T(argmatch[2])))
         );
         m.AddXsdErrorMessaging
         (
            12, new XsdErrorMessaging("IncompleteContentExpecting", ".*", ".*", "<NOTHING>",
               (elem, errmatch, argmatch) => string.Format("missing {1} below {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );

         // Attribute errors are numbered from 500. Wherever a slot is given as "<NOTHING>", that
         // formatter never reads that argument.
         m.AddXsdErrorMessaging
         (
            500, new XsdErrorMessaging("DupAttribute", ".*", ".*", "<NOTHING>",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} below {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         m.AddXsdErrorMessaging
         (
            501, new XsdErrorMessaging("UnsupportedAttribute", ".*", ".*", "<NOTHING>",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} below {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         m.AddXsdErrorMessaging
         (
            502, new XsdErrorMessaging("UndeclaredAttribute", ".*", ".*", "<NOTHING>",
               (elem, errmatch, argmatch) => string.Format("unexpected {1} below {0}", X2T(argmatch[0]), X2T(argmatch[1])))
         );
         m.AddXsdErrorMessaging
         (
            503, new XsdErrorMessaging("MissAttribute", ".*", "<NOTHING>", "<NOTHING>",
               (elem, errmatch, argmatch) => string.Format("missing {0}", X2T(argmatch[0])))
         );
         // Here the first pattern is a literal attribute name, "type" or "id", which picks a fixed
         // message for that attribute.
         m.AddXsdErrorMessaging
         (
            504, new XsdErrorMessaging("MissRequiredAttribute", "type", "<NOTHING>", "<NOTHING>",
               (elem, errmatch, argmatch) => string.Format("missing type or identifier"))
         );
         m.AddXsdErrorMessaging
         (
            505, new XsdErrorMessaging("MissRequiredAttribute", "id", "<NOTHING>", "<NOTHING>",
               (elem, errmatch, argmatch) => string.Format("missing id attribute"))
         );
         // Every pattern is ".*". The formatter chooses its wording from the argument count: one,
         // two or three arguments are listed raw without X2T, and any other count prints only the
         // error name.
         m.AddXsdErrorMessaging
         (
            1000, new XsdErrorMessaging(".*", ".*", ".*", ".*",
               (el, err, args) => args.Count() == 1 ? string.Format("internal model error {0} with argument {1}", err, args[0]) :
                                  args.Count() == 2 ? string.Format("internal model error {0} with arguments {1}, {2}", err, args[0], args[1]) :
                                  args.Count() == 3 ? string.Format("internal model error {0} with arguments {1}, {2}, {3}", err, args[0], args[1], args[2]) :
                                                      string.Format("internal model error {0}", err))
         );
      }

   }

}
