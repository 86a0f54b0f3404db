/*
 * Turns an XML tree, read from XmlIn, into C++ header text and hands the result to TextOut as a
 * single string. DoProcess loads the tree into the static xml field, opens the static stream, and
 * calls GenCppCodeFromXmlDoc, which sends each top-level node to GenCppCodeFromXml.
 * GenCppCodeFromXml recurses through elements and maps each known element name to a fixed code
 * fragment or wrapper. All writing goes through the static helpers GenIndentation, Write and
 * WriteLine, whose layout depends on isDebugOutput and indentLevel. Because this state is static,
 * xml and stream must be assigned before generation starts, and instances of the class share one
 * output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Module implementation.
    /// </summary>
	public class HBackendGenModule : XmlTextTrafoModuleBase
    {
        /// <summary>
        /// Buffer that collects all generated text; DoProcess creates it before generation and
        /// closes it afterwards.
        /// </summary>
        static StringWriter stream;
        /// <summary>
        /// Document being translated; GenCppCodeFromXml reads its root for the TsGroup namespace
        /// and the #line file path, so it must be set before any node is visited.
        /// </summary>
        static XDocument xml;
        /// <summary>
        /// Switches output between a readable layout (tabs, line breaks, comment markers) and a
        /// compact layout with #line directives; DoInit and DoProcess both reset it to false.
        /// </summary>
        static bool isDebugOutput;
        /// <summary>
        /// Number of tabs GenIndentation writes in debug layout; DoInit resets it to 0.
        /// </summary>
        static int indentLevel;

        public HBackendGenModule(string name, params object[] list): base(name, list)
        {}

        /// <summary>
        /// Resets the static layout state; returns true to report success.
        /// </summary>
        public override bool DoInit()
        { 
            isDebugOutput = false;
            indentLevel = 0;
            return true;
        }

        /// <summary>
        /// Runs the same reset as DoInit, then flushes Log.
        /// </summary>
        public override bool DoReinit()
        {
            DoInit();
            Log.Flush();
            return true;
        }

        public override void DoCleanup()
        {
        }

        /// <summary>
        /// Writes indentLevel tabs, but only in debug layout, so in compact layout it writes
        /// nothing.
        /// </summary>
        public static void GenIndentation()
        {
            if (isDebugOutput)
            {
                for (int i = indentLevel; i > 0; i--)
                {
                    stream.Write("\t");
                }
            }
        }

        /// <summary>
        /// Writes the text unchanged in both layouts.
        /// </summary>
        public static void Write(string str)
        {
            stream.Write(str);
        }

        /// <summary>
        /// Ends the line only in debug layout; in compact layout the text is written with no line
        /// break, so WriteLine("") writes nothing.
        /// </summary>
        public static void WriteLine(string str)
        {
            if (isDebugOutput)
                stream.WriteLine(str);
            else
                stream.Write(str);
        }

        /// <summary>
        /// Only element and comment nodes produce output, so text nodes are dropped unless an
        /// element case reads them through Value or an attribute.
        /// </summary>
        public static void GenCppCodeFromXml(XNode nd)
        {
            if (nd.NodeType == System.Xml.XmlNodeType.Element)
            {
                XElement node = (XElement)nd;
                string nodeName = node.Name.ToString();
                switch (nodeName)
                {
                    // Writes the element's full text content as an identifier.
                    case "ID":
                        Write(node.Value.ToString());
                        break;
                    case "D":
                        Write(node.Attribute("v").Value.ToString());
                        break;
                    case "L":
                        Write(node.Attribute("v").Value.ToString());
                        break;
                    case "RB":
                        Write("(");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        Write(")");
                        break;
                    case "CM":
                        Write(",");
                        break;
                    case "MVA":
                        Write(".");
                        break;
                    case "CodedConstValues":
                        WriteLine("/*<CodedConstValues>*/");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        WriteLine("/*</CodedConstValues>*/");
                        break;
                    // Emits a static declaration with two constructor arguments; for example
                    // type="int", a child ID "x", cc1="3" and cc2="5" produce static int x(3,5);.
                    case "CV":
                        GenIndentation();
                        Write("static " + node.Attribute("type").Value.ToString() + " ");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        WriteLine("(" + node.Attribute("cc1").Value.ToString() + "," + node.Attribute("cc2").Value.ToString() + ");");
                        break;
                    case "AL":
                        Write("(");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        Write(")");
                        break;
                    // Emits one parameter, with a leading ", " whenever an earlier sibling element
                    // exists; for example a second AG with type="int", an isref attribute and ID
                    // "a" gives , int& a.
                    case "AG":
                        if (node.ElementsBeforeSelf().Count() > 0) Write(", ");
                        Write(node.Attribute("type").Value.ToString());
                        if (node.Attribute("isref") != null)
                            Write("&");
                        Write(" ");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        break;
                    // The ID child is written first, and then every node after it, so nodes placed
                    // before the ID are skipped.
                    case "MFD":
                        GenIndentation();
                        Write(node.Attribute("type").Value.ToString() + " ");
                        GenCppCodeFromXml(node.Element("ID"));
                        foreach (XNode n in node.Element("ID").NodesAfterSelf())
                        {
                            GenCppCodeFromXml(n);
                        }
                        WriteLine(";");
                        break;
                    // Writes only the type and the ID child; any other children are ignored.
                    case "MVD":
                        GenIndentation();
                        Write(node.Attribute("type").Value.ToString() + " ");
                        GenCppCodeFromXml(node.Element("ID"));
                        WriteLine(";");
                        break;
                    // Writes only the struct keyword and the optional name and does not visit
                    // children, so the body has to come from a following element such as CBH.
                    case "MSD":
                        GenIndentation();
                        Write("struct ");
                        if (node.Attribute("name") != null)
                            Write(node.Attribute("name").Value.ToString());
                        break;
                    case "MSI":
                        GenIndentation();
                        GenCppCodeFromXml(node.Element("ID"));
                        break;
                    // Writes a brace-enclosed body; the semicolon attribute closes it with ;\n};,
                    // and a first preceding sibling named UserClassDeclaration adds one more
                    // closing brace. First throws if there is no preceding sibling element.
                    case "CBH":
                        GenIndentation();
                        WriteLine("\n{");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        Write("}");
                        if (node.Attribute("semicolon") != null)
                            Write(";\n};");
                        WriteLine("");
                        if (node.ElementsBeforeSelf().First().Name.ToString().Equals("UserClassDeclaration"))
                            WriteLine("}");
                        break;
                    // The namespace argument comes from the root's TsGroup child rather than from
                    // this node, so that child and its ns attribute must exist.
                    case "CRC":
                        GenIndentation();
                        WriteLine("CODED_REF_TO_UNCODED_CRC_SYMBOL(" + xml.Root.Element("TsGroup").Attribute("ns").Value.ToString() + "," +
                             node.Attribute("prefix").Value.ToString() + "," + node.Attribute("crc32").Value.ToString() + ");");
                        break;
                    case "PRGM":
                        GenIndentation();
                        WriteLine("#pragma " + node.Attribute("op").Value.ToString());
                        break;
                    case "INCL":
                        GenIndentation();
                        // Uses Environment.NewLine directly, so the include ends its line even in
                        // compact layout.
                        Write("#include \"" + node.Attribute("header").Value.ToString() + ".h\"" + System.Environment.NewLine);
                        break;
                    // Opens a namespace block without visiting children; the matching closing
                    // brace is written by the CBH case.
                    case "TsGroup":
                        GenIndentation();
                        WriteLine("NAMESPACE(" + node.Attribute("ns").Value.ToString() + "Coded) {");
                        break;
                    case "SafeUserApplicationHCoded":
                        GenIndentation();
                        WriteLine("/*<SafeUserApplicationHBackend crc32=\"" + node.Attribute("crc32").Value.ToString() + "\">*/");

                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }

                        GenIndentation();
                        WriteLine("/*</SafeUserApplicationHBackend>*/");
                        break;
                    case "UserDefinedIncludes":
                        GenIndentation();
                        WriteLine("/*<UserDefinedIncludes>*/");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        GenIndentation();
                        WriteLine("/*</UserDefinedIncludes>*/");
                        break;
                    case "UserClassDeclaration":
                        GenIndentation();
                        Write("SAFE_MODULE(" + node.Attribute("name").Value.ToString() + ")");
                        break;
                    case "CTR":
                        GenIndentation();
                        WriteLine("CODED_CONSTRUCTOR(" + node.Attribute("name").Value.ToString() + ");");
                        break;
                    case "CTA":
                        GenIndentation();
                        WriteLine("CODED_TYPE_ASSIGNMENT;");
                        break;
                    case "DLI":
                        GenIndentation();
                        WriteLine("DYNAMIC_LIBRARY_INTERFACE(" + node.Attribute("name").Value.ToString() + "Coded);");
                        break;
                    case "PB":
                        GenIndentation();
                        WriteLine("public:");
                        break;
                    case "PV":
                        GenIndentation();
                        WriteLine("public:");
                        break;
                    case "UserDefinedDefines":
                        GenIndentation();
                        WriteLine("/*<UserDefinedDefines>*/");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        GenIndentation();
                        WriteLine("/*</UserDefinedDefines>*/");
                        break;
                    case "UserDefinedTypes":
                        GenIndentation();
                        WriteLine("/*<UserDefinedTypes>*/");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        GenIndentation();
                        WriteLine("/*</UserDefinedTypes>*/");
                        break;
                    case "UserDefinedFunctions":
                        GenIndentation();
                        WriteLine("/*<UserDefinedFunctions>*/");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        GenIndentation();
                        WriteLine("/*</UserDefinedFunctions>*/");
                        break;
                    case "UserDefinedVariables":
                        GenIndentation();
                        WriteLine("/*<UserDefinedVariables>*/");
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        GenIndentation();
                        WriteLine("/*</UserDefinedVariables>*/");
                        break;
                    // Unknown element names produce no text of their own but still pass their
                    // children through.
                    default:
                        foreach (XNode n in node.Nodes())
                        {
                            GenCppCodeFromXml(n);
                        }
                        break;
                }
            }
            else if (nd.NodeType == System.Xml.XmlNodeType.Comment)
            {
                // XML comments carry source line information for the generated code.
                XComment node = (XComment)nd;
                GenIndentation();
                if (isDebugOutput)
                {
                    stream.WriteLine("/*<" + node.Value.ToString() + ">*/");
                }
                else
                {
                    string path = "";
                    if (xml.Root.Attributes("path").Count() > 0)
                        path = xml.Root.Attribute("path").Value.ToString();
                    // The blank line makes sure the directive starts on its own line even after
                    // WriteLine calls that did not end the line.
                    stream.WriteLine();
                    stream.WriteLine("#line " + node.Value.ToString() + " \"" + path + xml.Root.Attribute("file").Value.ToString() + "\"");
                }
            }
        }

        /// <summary>
        /// Processes the static xml field, which DoProcess must assign first, and visits nodes
        /// before the root, the root itself, and nodes after it, so top-level comments also become
        /// output.
        /// </summary>
        public static void GenCppCodeFromXmlDoc(XDocument doc)
        {
            XNode node = (XNode)xml.Root;
            foreach (XNode n in node.NodesBeforeSelf())
            {
                GenCppCodeFromXml(n);
            }
            GenCppCodeFromXml(node);
            foreach (XNode n in node.NodesAfterSelf())
            {
                GenCppCodeFromXml(n);
            }
        }

        /// <summary>
        /// Rebuilds the document from XmlIn on each call and generates into a fresh buffer.
        /// </summary>
        public override bool DoProcess()
        {
            xml = new XDocument(XmlIn.GetXmlData());
            
            // TextOut expects a dictionary of string lists; here key 0 holds one entry with the
            // complete output.
            Dictionary<int, List<string>> d = new Dictionary<int, List<string>> ();
            stream = new StringWriter();
            isDebugOutput = false;
            GenCppCodeFromXmlDoc(xml); 
            
            d[0] = new List<string>();
            d[0].Add(stream.ToString());
            // The text is copied out before Close, so closing the writer does not lose it.
            stream.Close();
            
            // Logs the full generated text before handing it on.
            Log.AddItem(d[0].First());
            TextOut.StoreTextData(d);
            
            return true;
        }
    }

}
