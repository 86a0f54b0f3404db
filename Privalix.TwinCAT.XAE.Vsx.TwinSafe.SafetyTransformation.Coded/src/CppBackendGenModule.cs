/*
 * Turns an XML syntax tree into one string of C++ source text. DoProcess copies the input document
 * into the static xml field, opens a new StringWriter and calls GenCppCodeFromXmlDoc. That method
 * walks the nodes around and under the root, and GenCppCodeFromXml recurses through the tree,
 * mapping each element name to the text it emits, from single operators up to statements, blocks
 * and function definitions. The writer, document, debug switch and indent depth are all static
 * fields shared by every instance, so the static methods work only after DoProcess has set them.
 * The finished text goes both to the log and to the text output under key 0.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Generation C++/CLI code from xml tree
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Instantiated from XML")]
    public class CppBackendGenModule : XmlTextTrafoModuleBase
    {

        /// <summary>
        /// Target of every Write and WriteLine call. DoProcess creates this writer before
        /// generation and closes it afterwards.
        /// </summary>
        static StringWriter stream;
        /// <summary>
        /// Copy of the input document. CRC output reads the root's TsGroup ns from it, and #line
        /// output reads the root's path and file attributes.
        /// </summary>
        static XDocument xml;
        /// <summary>
        /// When true, output is laid out line by line with tabs. DoInit and DoProcess both set it
        /// false, which gives one continuous line except where preprocessor lines force a break.
        /// </summary>
        static Boolean isDebugOutput;
        /// <summary>
        /// Open-block depth. It is raised and lowered around each braced block and is turned into
        /// tabs only in debug mode.
        /// </summary>
        static Int32 indentLevel;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="name"> sets module name </param>
        /// <param name="list"> no use </param>
        public CppBackendGenModule(string name, params object[] list)
            : base(name, list)
        { }

        /// <summary>
        /// function initialized for instance
        ///   - set value at Boolean isDebugOutput
        ///   - set value at Int32 indentLevel
        /// </summary>
        /// <returns> true </returns>
        public override bool DoInit()
        {
            isDebugOutput = false;
            indentLevel = 0;
            return true;
        }

        /// <summary>
        /// function reinitialized for instance
        ///   - do simple init by using DoInit()
        ///   - do flush to log
        /// </summary>
        /// <returns> true </returns>
        public override bool DoReinit()
        {
            // Resets the static settings, then flushes the log.
            DoInit();
            Log.Flush();
            return true;
        }

        /// <summary>
        /// cleanup for instance
        ///   - currently none process
        /// </summary>
        public override void DoCleanup()
        { }

        /// <summary>
        /// indentation function
        /// </summary>
        public static void GenIndentation()
        {
            // Emits one tab per open block, so indentLevel 3 gives three tabs; outside debug mode
            // it writes nothing.
            if (isDebugOutput)
            {
                for (int i = indentLevel; i > 0; i--)
                    stream.Write("\t");
            }
        }

        /// <summary>
        /// function to generate cpp code with stream.write 
        /// </summary>
        /// <param name="str"> cpp code for writing stream.Write() </param>
        public static void Write(String str)
        {
            // Writes the text as given, with no indentation and no line break, whatever the debug
            // setting.
            stream.Write(str);
        }

        /// <summary>
        /// function to generate cpp code with stream.WriteLine 
        /// </summary>
        /// <param name="str"> cpp code for writing stream.WriteLine() </param>
        public static void WriteLine(String str)
        {
            // Outside debug mode the line ending is dropped, so a statement's ';' is followed
            // directly by the next statement's text.
            if (isDebugOutput)
            {
                stream.WriteLine(str);
            }
            else
            {
                stream.Write(str);
            }
        }

        /// <summary>
        /// Function for generating cpp code from XML node.
        /// </summary>
        /// 
        public static void GenCppCodeFromXml(XNode nd)
        {
            // Only elements and comments produce output. Text nodes are never written on their
            // own, so element text reaches the stream only through ID, which writes el.Value.
            if (nd.NodeType == XmlNodeType.Element)
            {
                XElement el = (XElement)nd;

#pragma warning disable 1070
                // Dispatches on the element's tag. Unknown tags fall to default and are
                // transparent: only their children are written.
                switch (el.Name.ToString())
                {
                    //
                    // Element Name
                    //
                    case "ID":
                        {
                            // Value is the joined text of the element and all its descendants, so
                            // <ID>counter</ID> writes counter.
                            Write(el.Value.ToString());
                            break;
                        }
                    case "D":
                        {
                            // D and L take their literal text from the v attribute and ignore any
                            // children.
                            Write(el.Attribute("v").Value.ToString());
                            break;
                        }
                    case "L":
                        {
                            Write(el.Attribute("v").Value.ToString());
                            break;
                        }
                    //
                    // Element Symbols
                    //
                    case "RB":
                        {
                            //write Expression in Parenthesis : expr = (expr)
                            Write("(");
                            // Children are written between the parentheses with no separators
                            // added; commas and operators come from child elements such as CM.
                            foreach (XNode rightNode in el.Nodes())
                                GenCppCodeFromXml(rightNode);
                            Write(")");
                            break;
                        }
                    case "SB":
                        {
                            //write Expression in square brackets : variable[3] = 1;
                            Write("[");
                            foreach (XNode rightNode in el.Nodes())
                                GenCppCodeFromXml(rightNode);
                            Write("]");
                            break;
                        }
                    case "LNT":
                        {
                            // Operator elements are leaves: each writes only its symbol and never
                            // visits children. The surrounding sibling elements supply the
                            // operands, so ID a, ADD, ID b written in order gives a+b.
                            Write("!");
                            break;
                        }
                    case "LAN":
                        {
                            Write("&&");
                            break;
                        }
                    case "LOR":
                        {
                            Write("||");
                            break;
                        }

                    case "ADD":
                        {
                            Write("+");
                            break;
                        }
                    case "SUB":
                        {
                            Write("-");
                            break;
                        }
                    case "MUL":
                        {
                            Write("*");
                            break;
                        }
                    case "DIV":
                        {
                            Write("/");
                            break;
                        }
                    case "MOD":
                        {
                            Write("%");
                            break;
                        }

                    case "ADA":
                        {
                            Write("+=");
                            break;
                        }
                    case "SBA":
                        {
                            Write("-=");
                            break;
                        }
                    case "MLA":
                        {
                            Write("*=");
                            break;
                        }
                    case "DVA":
                        {
                            Write("/=");
                            break;
                        }
                    case "MDA":
                        {
                            Write("%=");
                            break;
                        }

                    case "CEQ":
                        {
                            Write("==");
                            break;
                        }
                    case "CNE":
                        {
                            Write("!=");
                            break;
                        }
                    case "CLT":
                        {
                            Write("<");
                            break;
                        }
                    case "CGT":
                        {
                            Write(">");
                            break;
                        }
                    case "CLE":
                        {
                            Write("<=");
                            break;
                        }
                    case "CGE":
                        {
                            Write(">=");
                            break;
                        }



                    case "BNT":
                        {
                            Write("~");
                            break;
                        }
                    case "BAN":
                        {
                            Write("&");
                            break;
                        }
                    case "BOR":
                        {
                            Write("|");
                            break;
                        }
                    case "BXR":
                        {
                            Write("^");
                            break;
                        }
                    case "BLS":
                        {
                            Write("<<");
                            break;
                        }
                    case "BRS":
                        {
                            Write(">>");
                            break;
                        }
                    case "BAA":
                        {
                            Write("&=");
                            break;
                        }
                    case "BOA":
                        {
                            Write("|=");
                            break;
                        }
                    case "BXA":
                        {
                            Write("^=");
                            break;
                        }
                    case "BLA":
                        {
                            Write("<<=");
                            break;
                        }
                    case "BRA":
                        {
                            Write(">>=");
                            break;
                        }

                    //
                    // Element Expression
                    //
                    case "MVA":
                        {//Member Variable Access
                            //write Dot
                            Write(".");
                            break;
                        }
                    case "QAL":
                        {//Qualified Access
                            //write scope operator
                            Write("::");
                            break;
                        }
                    case "CM":
                        {//Comma
                            //write Comma
                            Write(",");
                            break;
                        }
                    case "FC":
                    case "PFC":
                        { //General/Parameterized Function Call
                            //Ident and "(" ")" is same, but with or 
                            //without surround parenthesis can be distinguished 
                            //by ident.
                            foreach (XNode o in el.Element("ID").NodesBeforeSelf())
                                GenCppCodeFromXml(o);
                            // The first ID child is the callee. Nodes before it come first, and
                            // nodes after it form the argument list. Example: ID f, ID x, CM, ID y
                            // gives f(x,y).
                            GenCppCodeFromXml(el.Element("ID"));
                            Write("(");
                            foreach (XNode o in el.Element("ID").NodesAfterSelf())
                                GenCppCodeFromXml(o);
                            Write(")");
                            break;
                        }
                    case "ETC":
                        {//Expliisit Type Casting
                            // Writes only the cast prefix with its type attribute; the ETC
                            // element's own children are not written.
                            Write("EXPL_CAST(" + el.Attribute("type").Value.ToString() + ")");
                            break;
                        }
                    case "ATC":
                        {//Auto Type Casting
                            //Prefix to mark transparent expression
                            Write("AUTO_CAST(");
                            // The first and last child elements are written back to back inside
                            // AUTO_CAST( ) with no separator between them.
                            GenCppCodeFromXml(el.Elements().First());
                            GenCppCodeFromXml(el.Elements().Last());
                            Write(")");
                            break;
                        }

                    //
                    // Element Statement
                    //
                    case "SXC":
                        {//Simple Statement Expression
                            // An expression element is preceded by ', ' when the sibling element
                            // just before it has a tag matching [CBS]XC. Two SXC siblings holding
                            // x=1 and y=2 therefore give x=1, y=2, and the first element in a run
                            // gets no comma.
                            if ((el.ElementsBeforeSelf().Count() > 0)
                                && Regex.Match(el.ElementsBeforeSelf().Last().Name.ToString(), "[CBS]XC").Success
                                )
                            {//Insert Comma
                                Write(", ");
                            }
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            break;
                        }

                    case "CXC":
                        {//Composite Statement Expression
                            // Uses the same comma rule as SXC.
                            if ((el.ElementsBeforeSelf().Count() > 0)
                                && Regex.Match(el.ElementsBeforeSelf().Last().Name.ToString(), "[CBS]XC").Success
                                )
                            {//Insert Comma
                                Write(", ");
                            }
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            break;
                        }

                    case "BXC":
                        {//Branch Statement Control Expression
                            // Uses the same comma rule as SXC.
                            if ((el.ElementsBeforeSelf().Count() > 0)
                                && Regex.Match(el.ElementsBeforeSelf().Last().Name.ToString(), "[CBS]XC").Success
                                )
                            {//Insert Comma
                                Write(", ");
                            }
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            break;
                        }

                    case "S0C":
                        {//Simple Statement
                            // Statements open with indentation and end with ';'. Outside debug
                            // mode no line break follows the ';'.
                            GenIndentation();
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine(";");
                            break;
                        }
                    case "S1C":
                        {//Declaration with Initialization
                            GenIndentation();
                            // Only the presence of a const attribute matters; its value is not
                            // read. The output is the optional const, the type attribute, a space,
                            // the children and ';'.
                            if (el.Attributes("const").Count() > 0)
                                Write("const ");
                            Write(el.Attribute("type").Value.ToString() + " ");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine(";");
                            break;
                        }
                    case "S2C":
                        {//Assinment Statement
                            GenIndentation();
                            // The first SXC child is the right-hand side. Nodes before it form the
                            // target, then come '=', the SXC itself and any trailing nodes.
                            // Example: ID x followed by SXC holding ID y gives x=y;.
                            foreach (XNode o in el.Element("SXC").NodesBeforeSelf())
                                GenCppCodeFromXml(o);
                            Write("=");
                            GenCppCodeFromXml(el.Element("SXC"));
                            foreach (XNode o in el.Element("SXC").NodesAfterSelf())
                                GenCppCodeFromXml(o);
                            WriteLine(";");
                            break;
                        }
                    case "PREI":
                        {//Initializer Process for input
                            GenIndentation();
                            // PREI, LEPI and PREL require an id attribute and write it before the
                            // children. The forms with an optional id write empty parentheses when
                            // it is absent, for example PSTI();.
                            Write("PREI(" + el.Attribute("id").Value.ToString() + ", ");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine(");");
                            break;
                        }
                    case "PSTI":
                        {//Initializer Process for input (status);
                            GenIndentation();
                            Write("PSTI(");
                            if (el.Attributes("id").Count() > 0)
                                Write(el.Attribute("id").Value.ToString());
                            WriteLine(");");
                            break;
                        }
                    case "IPRO":
                        {//Initializer Proceed for output (status)
                            GenIndentation();
                            Write("IPRO(");
                            if (el.Attributes("id").Count() > 0)
                                Write(el.Attribute("id").Value.ToString());
                            WriteLine(");");
                            break;
                        }
                    case "EPRO":
                        {//Execution Proceed for output (status)
                            GenIndentation();
                            Write("EPRO(");
                            if (el.Attributes("id").Count() > 0)
                                Write(el.Attribute("id").Value.ToString());
                            WriteLine(");");
                            break;
                        }
                    case "IEPI":
                        {//Input for execution process
                            GenIndentation();
                            Write("IEPI(");
                            if (el.Attributes("id").Count() > 0)
                                Write(el.Attribute("id").Value.ToString());
                            WriteLine(");");
                            break;
                        }
                    case "EEPI":
                        {//Execution Proceed for Initializer (status)
                            GenIndentation();
                            Write("EEPI(");
                            if (el.Attributes("id").Count() > 0)
                                Write(el.Attribute("id").Value.ToString());
                            WriteLine(");");
                            break;
                        }
                    case "LPRO":
                        {//Leave Proceed
                            GenIndentation();
                            Write("LPRO(");
                            if (el.Attributes("id").Count() > 0)
                                Write(el.Attribute("id").Value.ToString());
                            WriteLine(");");
                            break;
                        }

                    case "LEPI":
                        {//Leave Execution process Input
                            GenIndentation();
                            Write("LEPI(" + el.Attribute("id").Value.ToString() + ", ");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine(");");
                            break;
                        }
                    case "PREL":
                        {//Leave Process Epilogue
                            GenIndentation();
                            Write("PREL(" + el.Attribute("id").Value.ToString() + ", ");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine(");");
                            break;
                        }
                    case "PSTL":
                        {//Leave Process Postamble
                            GenIndentation();
                            Write("PSTL(");
                            if (el.Attributes("id").Count() > 0)
                                Write(el.Attribute("id").Value.ToString());
                            WriteLine(");");
                            break;
                        }
                    case "FPRO":
                        {//Finalize Process
                            GenIndentation();
                            Write("FPRO(");
                            if (el.Attributes("id").Count() > 0)
                                Write(el.Attribute("id").Value.ToString());
                            WriteLine(");");
                            break;
                        }
                    case "FEPI":
                        {//Finalize Execution Process (status);
                            GenIndentation();
                            Write("FEPI(");
                            if (el.Attributes("id").Count() > 0)
                                Write(el.Attribute("id").Value.ToString());
                            WriteLine(");");
                            break;
                        }
                    case "CC1":
                        {
                            GenIndentation();
                            // CC1 and CC2 require the N attribute; N=5 gives CC1(5);.
                            WriteLine("CC1(" + el.Attribute("N").Value.ToString() + ");");
                            break;
                        }
                    case "CC2":
                        {
                            GenIndentation();
                            WriteLine("CC2(" + el.Attribute("N").Value.ToString() + ");");
                            break;
                        }
                    case "CodedConstValues":
                        {//Coded constant declaration section
                            WriteLine("/*<CodedConstValues>*/");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine("/*</CodedConstValues>*/");
                            break;
                        }
                    case "CV":
                        {
                            GenIndentation();
                            // Declares a static coded constant built from its cc1 and cc2
                            // attributes. Type T, child ID k, cc1=a and cc2=b give static T k(a,
                            // b);.
                            Write("static " + el.Attribute("type").Value.ToString() + " ");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine("(" + el.Attribute("cc1").Value.ToString() + ", " + el.Attribute("cc2").Value.ToString() + ");");
                            break;
                        }
                    //
                    //Branching Statemen
                    //
                    case "IF":
                        {//"if" statement
                            GenIndentation();
                            // The condition is not written bare: the BXC expression's Value() is
                            // compared with _cnst_val_t.Value(). For example, BXC holding ID c
                            // gives if (((c).Value())==(_cnst_val_t.Value())). The children are
                            // then written in order: up to the first BBC, that block, up to EL,
                            // the EL itself as else, up to the next BBC, that block, and the rest.
                            Write("if (((");
                            foreach (XNode o in el.Element("BXC").NodesBeforeSelf())
                                GenCppCodeFromXml(o);
                            GenCppCodeFromXml(el.Element("BXC"));
                            WriteLine(").Value())==(_cnst_val_t.Value()))");
                            foreach (XNode o in el.Element("BXC").NodesAfterSelf().TakeWhile(o => ((o is XElement) ? ((XElement)o).Name.ToString().Equals("BBC") != true : true)))
                                GenCppCodeFromXml(o);
                            GenCppCodeFromXml(el.Element("BBC"));
                            foreach (XNode o in el.Element("BBC").NodesAfterSelf().TakeWhile(o => ((o is XElement) ? ((XElement)o).Name.ToString().Equals("EL") != true : true)))
                                GenCppCodeFromXml(o);
                            // An EL child followed by a BBC is required. Without EL,
                            // GenCppCodeFromXml receives null and throws NullReferenceException;
                            // without a BBC after EL, First() throws InvalidOperationException.
                            GenCppCodeFromXml(el.Element("EL"));
                            foreach (XNode o in el.Element("EL").NodesAfterSelf().TakeWhile(o => ((o is XElement) ? ((XElement)o).Name.ToString().Equals("BBC") != true : true)))
                                GenCppCodeFromXml(o);
                            GenCppCodeFromXml(el.Element("EL").ElementsAfterSelf("BBC").First());
                            foreach (XNode o in el.Element("EL").ElementsAfterSelf("BBC").First().NodesAfterSelf())
                                GenCppCodeFromXml(o);
                            break;
                        }
                    case "EL":
                        {//"else"
                            GenIndentation();
                            WriteLine("else");
                            break;
                        }
                    case "WL":
                        {//"while" statement
                            GenIndentation();
                            // Uses the same condition form as IF; the loop body is the first LBC
                            // child.
                            Write("while (((");
                            foreach (XNode o in el.Element("BXC").NodesBeforeSelf())
                                GenCppCodeFromXml(o);
                            GenCppCodeFromXml(el.Element("BXC"));
                            WriteLine(").Value())==(_cnst_val_t.Value()))");
                            foreach (XNode o in el.Element("BXC").NodesAfterSelf().TakeWhile(o => ((o is XElement) ? ((XElement)o).Name.ToString().Equals("LBC") != true : true)))
                                GenCppCodeFromXml(o);
                            GenCppCodeFromXml(el.Element("LBC"));
                            foreach (XNode o in el.Element("LBC").NodesAfterSelf())
                                GenCppCodeFromXml(o);
                            break;
                        }
                    case "RT":
                        {//Return
                            GenIndentation();
                            Write("return ");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine(";");
                            break;
                        }

                    //
                    // Element Block
                    //
                    case "AL":
                        {//Argument List
                            // Arguments go inside the parentheses. The closing WriteLine adds a
                            // line break only in debug mode.
                            Write("(");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o); WriteLine(")");
                            break;
                        }
                    case "AG":
                        {//Argument
                            // An AG is preceded by ', ' whenever any sibling element comes before
                            // it. Example: AG type=T holding ID a, then AG type=U with isref
                            // holding ID b, gives T a, U& b.
                            if (el.ElementsBeforeSelf().Count() > 0)
                            {//Comma
                                Write(", ");
                            }
                            Write(el.Attribute("type").Value.ToString());
                            // Only the presence of isref matters; its value is not read.
                            if (el.Attribute("isref") != null)
                                Write("&");
                            Write(" ");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            break;
                        }
                    case "FBC":
                    case "VBC":
                    case "LBC":
                    case "BBC":
                        {//Main block
                            GenIndentation();
                            WriteLine("{");
                            // Depth rises for the body and falls before the closing brace, so in
                            // debug output the closing brace lines up with the opening one.
                            indentLevel++;
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            indentLevel--;
                            GenIndentation();
                            WriteLine("}");
                            break;
                        }
                    case "CRC":
                        {//CRC
                            GenIndentation();
                            // The namespace comes from the root's TsGroup child, which must exist.
                            // The prefix and crc32 values come from the CRC element itself.
                            WriteLine("CODED_REF_TO_UNCODED_CRC_SYMBOL(" + xml.Root.Element("TsGroup").Attribute("ns").Value.ToString() + ", "
                                                                         + el.Attribute("prefix").Value.ToString() + ", "
                                                                         + el.Attribute("crc32").Value.ToString() + ");");
                            break;
                        }
                    //
                    // DOM Level 2 Symbols
                    //
                    case "PRGM":
                        {//Linkage Extension
                            GenIndentation();
                            // A preprocessor directive must stand on a line of its own. Outside
                            // debug mode a line break is therefore forced before it, and
                            // stream.WriteLine is used instead of WriteLine so a break always
                            // follows it.
                            if (!isDebugOutput)
                                stream.WriteLine();
                            stream.WriteLine("#pragma " + el.Attribute("op").Value.ToString());
                            break;
                        }
                    case "INCL":
                        {//Include statement
                            GenIndentation();
                            if (!isDebugOutput)
                                stream.WriteLine();
                            // The header attribute is given without an extension, and .h is
                            // appended.
                            stream.WriteLine("#include \"" + el.Attribute("header").Value.ToString() + ".h\"");
                            break;
                        }
                    case "UDF":
                        {//User-Defined-Function statement
                            GenIndentation();
                            // Writes the return type and class qualifier, so type void and class C
                            // give void C::, and the children follow directly.
                            Write(el.Attribute("type").Value.ToString() + " " + el.Attribute("class").Value.ToString() + "::");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            break;
                        }
                    case "TcInit":
                        {//Init with line behavior
                            GenIndentation();
                            // Each Tc* element writes the same type-and-class:: form, wrapped in
                            // start and end marker comments named after the element.
                            WriteLine("/*<TcInit>*/");
                            GenIndentation();
                            Write(el.Attribute("type").Value.ToString() + " " + el.Attribute("class").Value.ToString() + "::");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            GenIndentation();
                            WriteLine("/*</TcInit>*/");
                            break;
                        }
                    case "TcInputUpdate":
                        {//InputUpdate with line behavior
                            GenIndentation();
                            WriteLine("/*<TcInputUpdate>*/");
                            GenIndentation();
                            Write(el.Attribute("type").Value.ToString() + " " + el.Attribute("class").Value.ToString() + "::");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            GenIndentation();
                            WriteLine("/*</TcInputUpdate>*/");
                            break;
                        }
                    case "TcOutputUpdate":
                        {//OutputUpdate with line behavior
                            WriteLine("/*<TcOutputUpdate>*/");
                            Write(el.Attribute("type").Value.ToString() + " " + el.Attribute("class").Value.ToString() + "::");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine("/*</TcOutputUpdate>*/");
                            break;
                        }
                    case "TcCycleUpdate":
                        {//CycleUpdate with line behavior
                            WriteLine("/*<TcCycleUpdate>*/");
                            Write(el.Attribute("type").Value.ToString() + " " + el.Attribute("class").Value.ToString() + "::");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine("/*</TcCycleUpdate>*/");
                            break;
                        }
                    case "TsGroup":
                        {
                            GenIndentation();
                            // Appends Coded to the ns attribute, so ns N gives
                            // USE_NAMESPACE(NCoded); and the children are not visited.
                            WriteLine("USE_NAMESPACE(" + el.Attribute("ns").Value.ToString() + "Coded);");
                            break;
                        }
                    case "UserDefinedFunctionsDef":
                        {
                            GenIndentation();
                            WriteLine("/*<UserDefinedFunctionsDef>*/");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            GenIndentation();
                            WriteLine("/*</UserDefinedFunctionsDef>*/");
                            break;
                        }
                    case "SafeUserApplicationCppCoded":
                        {
                            GenIndentation();
                            // Opens with a marker carrying the crc32 attribute and writes the
                            // matching closing marker after all the children.
                            WriteLine("/*<SafeUserApplicationCppBackend crc32=\"" + el.Attribute("crc32").Value.ToString() + "\">*/");
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            WriteLine("/*</SafeUserApplicationCppBackend>*/");
                            break;
                        }
                    default:
                        {
                            foreach (XNode o in el.Nodes())
                                GenCppCodeFromXml(o);
                            break;
                        }
                }
#pragma warning restore 1070
            }
            else if (nd.NodeType == XmlNodeType.Comment)
            {
                XComment cm = (XComment)nd;
                GenIndentation();
                if (isDebugOutput)
                    stream.WriteLine("/*<" + cm.Value.ToString() + ">*/ ");
                else
                {
                    string path = "";
                    if (xml.Root.Attributes("path").Count() > 0)
                        path = xml.Root.Attribute("path").Value.ToString();
                    stream.WriteLine();
                    stream.WriteLine("#line " + cm.Value.ToString() + " \"" + path + xml.Root.Attribute("file").Value.ToString() + "\"");

                }
            }
        }

        /// <summary>
        /// function to generate cpp code from xml document 
        ///   - set XML root
        ///   - generate cpp code to stream from document 
        /// </summary>
        /// <param name="doc"> XML document for converting cpp code </param>
        public static void GenCppCodeFromXmlDoc(XDocument doc)
        {
            // Walks the static xml field set by DoProcess, not the doc argument, so xml must be
            // assigned first. Nodes before the root, then the root, then nodes after it are
            // written in document order.
            XNode root = xml.Root;
            foreach (XNode nd in root.NodesBeforeSelf())
                GenCppCodeFromXml(nd);
            GenCppCodeFromXml(root);
            foreach (XNode nd in root.NodesAfterSelf())
                GenCppCodeFromXml(nd);
        }

        /// <summary>
        /// Process call of C++ backend generation module
        ///   - generate cpp code
        ///   - add generated code to log
        ///   - return true
        /// </summary>
        /// <returns> true </returns>
        public override bool DoProcess()
        {
            // The XDocument copy constructor makes a deep copy, so generation works on its own
            // copy of the input. The writer and debug switch are reset so that each run starts
            // with empty, compact output.
            xml = new XDocument((XDocument)XmlIn.GetXmlData());
            Dictionary<int, List<String>> returnValue = new Dictionary<int, List<String>>();
            stream = new StringWriter();
            isDebugOutput = false;
            GenCppCodeFromXmlDoc(xml);
            returnValue[0] = new List<string>();
            // The whole generated text is stored as the single entry under key 0.
            returnValue[0].Add(stream.ToString());
            // The text is read out before the writer is closed.
            stream.Close();
            // The log receives the same text that is stored in returnValue[0].
            Log.AddItem(((IEnumerable<string>)returnValue[0]).First<string>());

            TextOut.StoreTextData(returnValue);
            return true;
        }
    }
}
