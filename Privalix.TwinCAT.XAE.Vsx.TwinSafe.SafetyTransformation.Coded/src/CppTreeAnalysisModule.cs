namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    using System.Diagnostics;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Pipeline module with one XML input port and two XML output ports. DoInit must run before
    /// DoProcess, because DoProcess adds edges to CallGraph and a null graph would throw inside the
    /// walk. DoReinit resets the graph the same way. Warnings and Errors are the report sinks every
    /// analysis method writes to.
    /// </summary>
    public class CppTreeAnalysisModule : 
        ForkModuleBase<IPipelineXmlData>
    {
        /// <summary>
        /// TsGroup XML data inport (input node data) 
        /// </summary>
        public XmlRequestForwardPort XmlIn = null;

        /// <summary>
        /// TsGroup XML data outport
        /// </summary>
        public XmlProvidePort XmlOut = null;

        /// <summary>
        /// Crossfeed data (crc32 of the processed tree) in XML form
        /// </summary>
        public XmlProvidePort CrossfeedXmlOut = null;
        
        /// <summary>
        /// Stack for backup of call graph when performing unrolling of recursive calls
        /// </summary>
        private Stack<Dictionary<string, Dictionary<string, bool>>> CallGraphBackup = new Stack<Dictionary<string, Dictionary<string, bool>>>();

        /// <summary>
        /// Call graph keyed by caller name, then by callee name. A true value marks an edge that
        /// RecursionAnalysis has not yet taken on its current search path. That method sets edges
        /// to false while following them and restores them afterwards, so outside the search every
        /// recorded edge is true. DoInit seeds the graph and DoProcess adds one edge for each FC
        /// call found in a function body. FunctionsCalledByInit and PureUserFunctionsAnalysis only
        /// follow edges whose value is true.
        /// </summary>
        public Dictionary<string, Dictionary<string, bool>> CallGraph;


        /// <summary>
        /// Shared CodingTransformationObject singleton. Module-database updates, forbidden type
        /// names and purity lookups come from it, and several methods also reach the same object
        /// through CodingTransformationObject.Instance.
        /// </summary>
        private CodingTransformationObject mTrafoObject = null;


        /// <summary>
        /// Create object and instantiate ports and ports automatism configurations
        /// </summary>
        /// <param name="name">module name</param>
        /// <param name="list">args</param>
        public CppTreeAnalysisModule(string name,
            params object[] list)
            : base(name, list)
        {
            // -- # Data Ports
            // == 1 Xml Input Port
            RPort = new XmlRequestForwardPort(this);

            // == 2 Xml Output Ports
            this.PPort = new XmlProvidePort[2] { null, null };
            // Creates both provide ports. Index 0 becomes XmlOut for the analysed tree and index 1
            // becomes CrossfeedXmlOut for the crc32 record, as the casts below bind them.
            for (int i = 0; (i < 2); ++i)
            {
                // provide port input annotation data
                this.PPort[i] = new XmlProvidePort(this);
            }

            // initialize individual ports separately
            XmlIn = (XmlRequestForwardPort)RPort;
            XmlOut = (XmlProvidePort)PPort[0];
            CrossfeedXmlOut = (XmlProvidePort)PPort[1];

            mTrafoObject = CodingTransformationObject.Instance;
        }


        /// <summary>
        /// Pushes a two-level copy of CallGraph onto CallGraphBackup. Each inner dictionary has to
        /// be copied because RecursionAnalysis flips inner values to false right after this call; a
        /// copy of only the outer dictionary would share those inner objects and lose the original
        /// true values. Each call must be paired with exactly one RestoreCallGraph so the stack
        /// stays balanced.
        /// </summary>
        public void BackupCallGraph()
        {
            // tree-copy of class member
            var clone = new Dictionary<string, Dictionary<string, bool>>();
            foreach (var key in this.CallGraph)
            {
                clone[key.Key] = new Dictionary<string, bool>(key.Value);
            }
            // push to backup stack
            CallGraphBackup.Push(clone);
        }

        /// <summary>
        /// Pops the latest snapshot and writes a fresh copy of each saved inner dictionary back
        /// into CallGraph, so every edge flipped since the matching BackupCallGraph is true again.
        /// Callers that are in CallGraph but not in the snapshot are left unchanged. Popping from
        /// an empty stack throws InvalidOperationException.
        /// </summary>
        public void RestoreCallGraph()
        {
            // pop from backup stack
            foreach (var key in CallGraphBackup.Pop())
            {
                // tree-copy of pop clone
                this.CallGraph[key.Key] = new Dictionary<string, bool>(key.Value);
            }
        }

        /// <summary>
        /// Resets CallGraph to one synthetic root node whose four edges lead to the module
        /// interface functions. RecursionAnalysis starts its search from this root, so it finds a
        /// cycle reachable from Init, InputUpdate, OutputUpdate or CycleUpdate. It does not search
        /// functions that none of them reach.
        /// </summary>
        public override bool DoInit()
        {
            // init call graph with functions to explicitly enumerate alle graph edges
            this.CallGraph = new Dictionary<string,Dictionary<string,bool>>();
            // enumeration of class members
            this.CallGraph["____SPLCRuntime____"] = new Dictionary<string, bool>();
            this.CallGraph["____SPLCRuntime____"]["Init"] = true;
            this.CallGraph["____SPLCRuntime____"]["InputUpdate"] = true;
            this.CallGraph["____SPLCRuntime____"]["OutputUpdate"] = true;
            this.CallGraph["____SPLCRuntime____"]["CycleUpdate"] = true;
            return true;
        }

        /// <summary>
        /// Re-running DoInit drops every edge recorded from a previous document. Without it, stale
        /// edges would remain in the graph.
        /// </summary>
        public override bool DoReinit()
        {
            this.DoInit();
            return true;
        }

        /// <summary>
        /// Nothing is released here. CallGraph is reset only by DoInit or DoReinit.
        /// </summary>
        public override void DoCleanup()
        {
        }


        /// <summary>
        /// Returns true as soon as any element in the subtree, the root included, has a name
        /// outside the allowed bracket, chain, operator and literal tags. ID, MVA, FC and PFC are
        /// not allowed, so any identifier, member access or call makes the tree non-constant.
        /// Returns false only when every element is allowed, for example a subtree made only of SX
        /// and RB wrappers around D literals joined by ADD.
        /// </summary>
        public bool IsNonConstantExpressionTree(/*const*/XElement xml)
        {
            foreach (var el in xml.DescendantsAndSelf())
            {
                // reject non-aritmetic/boolean operations and function calls
                switch (el.Name.ToString())
                {
                    case "CX": break; // paren expression
                    case "BX": break; // bracket expression
                    case "SX": break; // subexpression
                    case "RB": break; // round bracket expression
                    case "ETC": break; // chain

                    // LOGICAL
                    case "LNT": break; // (!)
                    case "BNT": break; // (~)
                    case "CNE": break; // (!=)
                    case "LAN": break; // (&&)
                    case "BAN": break; // (&)
                    case "LOR": break; // (||)
                    case "MOD": break; // (%)
                    case "BOR": break; // (|)

                    // ARITHMETIC
                    case "ADD": break; // (+)
                    case "SUB": break; // (-)
                    case "MUL": break; // (*)
                    case "DIV": break; // (/)
                    case "BXR": break; // (^)
                    case "BLS": break; // (<<)
                    case "CLE": break; // (<=)
                    case "CLT": break; // (<)
                    case "BRS": break; // (>>)
                    case "CEQ": break; // (==)
                    case "CGE": break; // (>=)
                    case "CGT": break; // (>)

                    // BASIC OPERANDS
                    case "B": break;
                    case "D": break;
                    case "F": break; ///< may not occour
                    case "L": break;
                    case "X": break;

                    default:
                        return true;
                }
            }
            // Reached only when every element was in the allowed set, so the subtree holds
            // literals and operators alone.
            return false;
        }


        /// <summary>
        /// Returns the value of the one D or X literal in the subtree when every other element is a
        /// CX, BX, SX, RB or ETC wrapper; otherwise returns -1. The literal's v attribute is read
        /// with Int64.TryParse, so it must be plain decimal text. A second literal, a failed parse,
        /// any other tag, or no literal at all gives -1. A parsed zero or negative number is
        /// returned as is, and the shift rule in DoProcess accepts only 1 to 32. Example: a D with
        /// v="32" wrapped in RB and SX gives 32.
        /// </summary>
        public long IsUnsignedIntegerLiteralWithOptionalCastsAndParenthesis(/*const*/XElement xml)
        {
            bool found = false;
            long value = -1;
            foreach (var el in xml.DescendantsAndSelf())
            {
                switch (el.Name.ToString())
                {
                    case "D": // hexadecimal or decimal literal
                    case "X":
                        // The found flag rejects a second literal, so the result never depends on
                        // which of two literals happened to be read last.
                        if (found || !Int64.TryParse(el.Attribute("v").Value, out value))
                        {
                            return -1;
                        }
                        else
                        {
                            found = true;
                        }
                        break;

                    case "CX": break;
                    case "BX": break;
                    case "SX": break;
                    case "RB": break;
                    case "ETC": break;

                    default:
                        return -1;
                }
            }
            // value is still -1 here when no literal was seen.
            return value;
        }


        /// <summary>
        /// Computes a McCabe index and a logical-lines-of-code count for each VB and FB body from
        /// counts of descendant tags, warns on limits, and sums module totals. McCabe starts at 1
        /// and adds one per IF, CS, WL and FL. LLoC adds one per IF, CS, WL, EL, SW, BK, DF, RT,
        /// S0, S1, S2 and S3, plus three per FL. Example: a body with 2 IF, 1 FL and 5 S2 gives
        /// McCabe 1+2+1 = 4 and LLoC 2+5+3 = 10. Always returns true.
        /// </summary>
        private bool ComplexityAnalysis(XDocument xml)
        {
            // When the module database is being updated, the LinesOfCode and McCabeIndex nodes
            // under the first CodeMetrics element are emptied (RemoveAll drops both children and
            // attributes) or created. Each run therefore rewrites them rather than adding to old
            // figures. First() throws when the database has no CodeMetrics element.
            if (mTrafoObject.mUpdateModuleDatabase)
            {
                XElement oMetricsElement = mTrafoObject.currModuleDatabaseRef.Root.Descendants("CodeMetrics").First();
                // remove
                if (oMetricsElement.Elements("LinesOfCode").Count() > 0)
                    oMetricsElement.Element("LinesOfCode").RemoveAll();
                else
                    oMetricsElement.Add(new XElement("LinesOfCode"));

                if (oMetricsElement.Elements("McCabeIndex").Count() > 0)
                    oMetricsElement.Element("McCabeIndex").RemoveAll();
                else
                    oMetricsElement.Add(new XElement("McCabeIndex"));
            }

            int nLineNumber = 0;
            string pszFuncName = "";
            int d = 0;
            int mccabe_index = 0, lloc = 0, total_mccabe_index = 0, total_lloc = 0;

            foreach (XElement oElement in xml.Descendants("VB").Concat(xml.Descendants("FB")))
            {
                nLineNumber = XmlRequestPort.GetInputLineByElement(oElement);
                // The function name is the first ID sibling before the body. A body with no such
                // ID makes First() throw, which DoProcess turns into T1600.
                pszFuncName = oElement.ElementsBeforeSelf("ID").First().Value;
                lloc = 0;
                mccabe_index = 1;

                d = oElement.Descendants("IF").Count();
                lloc += d;
                mccabe_index += d;

                d = oElement.Descendants("CS").Count();
                lloc += d;
                mccabe_index += d;

                d = oElement.Descendants("WL").Count();
                lloc += d;
                mccabe_index += d;

                mccabe_index += oElement.Descendants("FL").Count();

                lloc += oElement.Descendants("EL").Count();
                lloc += oElement.Descendants("SW").Count();
                lloc += oElement.Descendants("BK").Count();
                lloc += oElement.Descendants("DF").Count();
                lloc += oElement.Descendants("RT").Count();
                lloc += oElement.Descendants("S0").Count();
                lloc += oElement.Descendants("S1").Count();
                lloc += oElement.Descendants("S2").Count();
                lloc += oElement.Descendants("S3").Count();
                lloc += 3 * oElement.Descendants("FL").Count();

                // Per-function limits: a McCabe index above 20 gives W6533 and an LLoC count above
                // 200 gives W6516. Both are reported at the line of the body element.
                if (mccabe_index > 20)
                {
                    Warnings.AddItem(new ReportItem(6533, nLineNumber, String.Format("cyclomatic complexity (McCabe index) of module function '{0}' is >20 (break down your application into smaller functions)", pszFuncName), false));
                    Warnings.AddItem(String.Format("W6533 at line {0}: cyclomatic complexity (McCabe index) of module function '{1}' is >20 (break down your application into smaller functions)", nLineNumber, pszFuncName));
                }

                if (lloc > 200)
                {
                    Warnings.AddItem(new ReportItem(6516, nLineNumber, String.Format("logical lines of code (LLoC) count for module function '{0}' is >200 (break down your application into smaller functions)", pszFuncName), false));
                    Warnings.AddItem(String.Format("W6516 at line {0}: logical lines of code (LLoC) count for module function '{1}' is >200 (break down your application into smaller functions)", nLineNumber, pszFuncName));
                }

                // Appends one Function child per body, named after the preceding ID, under each of
                // the two metrics nodes cleared at the start.
                if (mTrafoObject.mUpdateModuleDatabase)
                {
                    XElement oMetricsElement = mTrafoObject.currModuleDatabaseRef.Root.Descendants("CodeMetrics").First();
                    oMetricsElement.Element("McCabeIndex").Add(new XElement("Function"
                        , new XAttribute("name", oElement.ElementsBeforeSelf("ID").First().Value)
                        , new XAttribute("index", String.Format("{0}", mccabe_index))));
                    oMetricsElement.Element("LinesOfCode").Add(new XElement("Function"
                        , new XAttribute("name", oElement.ElementsBeforeSelf("ID").First().Value)
                        , new XAttribute("lloc", String.Format("{0}", lloc))));
                }

                total_mccabe_index += mccabe_index;
                total_lloc += lloc;
            }

            // Module totals are reported at the line of the root's TsGroup child, whose ns
            // attribute names the module. The root must have such a child.
            nLineNumber = XmlRequestPort.GetInputLineByElement(xml.Root.Element("TsGroup"));
            pszFuncName = xml.Root.Element("TsGroup").Attribute("ns").Value;
            if (mTrafoObject.mUpdateModuleDatabase)
            {
                XElement oMetricsElement = mTrafoObject.currModuleDatabaseRef.Root.Descendants("CodeMetrics").First();
                // Totals are stored as attributes on the same two nodes that hold the per-function
                // children.
                oMetricsElement.Element("McCabeIndex").Add(new XAttribute("index", String.Format("{0}", total_mccabe_index)));
                oMetricsElement.Element("LinesOfCode").Add(new XAttribute("lloc", String.Format("{0}", total_lloc)));
            }

            // At most one total-complexity warning is raised: above 250 gives W6535, otherwise
            // above 50 gives W6534. Example: a total of 60 gives W6534 only; a total of 300 gives
            // W6535 only.
            if (total_mccabe_index > 250)
            {
                Warnings.AddItem(new ReportItem(6535, nLineNumber, String.Format("total cyclomatic complexity (McCabe index) of safe module '{0}' is >250 (break down your application into smaller modules)", pszFuncName), false));
                Warnings.AddItem(String.Format("W6535 at line {0}: total cyclomatic complexity (McCabe index) of safe module '{1}' is >250 (break down your application into smaller modules)", nLineNumber, pszFuncName));
            }
            else if (total_mccabe_index > 50)
            {
                Warnings.AddItem(new ReportItem(6534, nLineNumber, String.Format("total cyclomatic complexity (McCabe index) of safe module '{0}' is >50 (break down your application into smaller modules)", pszFuncName), false));
                Warnings.AddItem(String.Format("W6534 at line {0}: total cyclomatic complexity (McCabe index) of safe module '{1}' is >50 (break down your application into smaller modules)", nLineNumber, pszFuncName));
            }
            return (true);
        }


        /// <summary>
        /// Checks how module variables (the keys of mModuleVariables) and declared locals are used.
        /// It reports module variables never assigned in the Init set, module variables never
        /// referenced outside it, float module variables both read and written outside it, fixed
        /// interface names used in the wrong direction, writes from pure functions, and
        /// non-primitive locals never read. The Init set comes from FunctionsCalledByInit, so
        /// CallGraph must already hold every edge. bSuccess is never changed, so the method always
        /// returns true.
        /// </summary>
        private bool DataFlowAnomalyAnalysis(XDocument xml)
        {
            bool bSuccess = true;
            // === detect read-before-write-anomaly (use of uninitialized variable - initialization forgotten!)

            // - are all user-defined module variables allways initialized (before first read)

            // a) populate set with module variable candidates
            List<string> candidates = CodingTransformationObject.Instance.mModuleVariables.Keys.ToList();

            // b) remove module variable candidates referenced from Init function or subroutine
            HashSet<string> markedInitFuncs = FunctionsCalledByInit();
            // Init is added by hand because FunctionsCalledByInit returns only the functions Init
            // reaches. Init itself is in that set only when a cycle leads back to it.
            markedInitFuncs.Add("Init");

            // A module variable counts as initialised when it is the first ID child of some S2
            // inside a function of the Init set. The enclosing function is the nearest FB
            // ancestor-or-self, or the nearest VB when there is no FB, and its name is the ID
            // before it. Example: Init calls Setup and Setup assigns x, so x is dropped from the
            // candidates.
            foreach (var el in xml.Descendants("S2"))
            {
                string functionName = el.AncestorsAndSelf("FB").Concat(el.AncestorsAndSelf("VB")).First().ElementsBeforeSelf("ID").First().Value;
                if (markedInitFuncs.Contains(functionName))
                {
                    if (candidates.Contains(el.Element("ID").Value))
                    {
                        candidates.Remove(el.Element("ID").Value);
                    }
                }
            }

            // c) report missing initialization statements for remaining module variable candidates
            int nLineNumber = XmlRequestPort.GetInputLineByElement(xml.Root.Element("TcInit").Element("VB"));
            // Each remaining candidate is reported as W6508 at the line of the TcInit body, since
            // there is no single assignment to point at. An absent TcInit or VB element throws,
            // and DoProcess turns that into T1600.
            foreach (var el in candidates)
            {
                Warnings.AddItem(new ReportItem(6508, nLineNumber, String.Format("missing initialization statement in module function 'Init' or subroutine for user-defined module variable '{0}'", el), false));
                Warnings.AddItem(String.Format("W6508 at line {0}: missing initialization statement in module function 'Init' or subroutine for user-defined module variable '{1}'", nLineNumber, el));
            }

            // - detect concurrent read and write accesses to define module variables on RTE thread level

            // e) re-initialize variable candidates
            candidates.Clear();
            // These sets collect module variables used outside the Init set, split into writes and
            // reads. One name can be in both.
            HashSet<string> pureReadRefs = new HashSet<string>();
            HashSet<string> pureWriteRefs = new HashSet<string>();
            candidates = CodingTransformationObject.Instance.mModuleVariables.Keys.ToList();

            nLineNumber = XmlRequestPort.GetInputLineByElement(xml.Root.Element("TcCycleUpdate").Element("VB"));
            // Scans every ID that names a module variable and lies outside the Init set. IDs whose
            // earliest preceding sibling is an MVA element are skipped. Each remaining use removes
            // the name from the candidates. A use whose parent is S2 counts as a write and any
            // other use counts as a read, so a variable that is both assigned and read in cyclic
            // functions lands in both sets.
            foreach (var el in xml.Descendants("ID"))
            {
                if (CodingTransformationObject.Instance.mModuleVariables.ContainsKey(el.Value))
                {
                    if (!markedInitFuncs.Contains(el.AncestorsAndSelf("FB").Concat(el.AncestorsAndSelf("VB")).First().ElementsBeforeSelf("ID").First().Value))
                    {
                        if (el.ElementsBeforeSelf().Count() <= 0 || !el.ElementsBeforeSelf().First().Name.ToString().Equals("MVA"))
                        {
                            // referenced from cyclic context
                            if (candidates.Contains(el.Value))
                                candidates.Remove(el.Value);

                            // detect simple assignment instruction
                            if (el.Parent.Name.ToString().Equals("S2"))
                            {
                                pureWriteRefs.Add(el.Value);
                            }
                            // all other references are reads
                            else
                            {
                                pureReadRefs.Add(el.Value);
                            }
                        }
                    }
                }
            }

            // Only variables that are both written and read outside the Init set are tested, and
            // W6543 follows only when the type is exactly FLOAT32 or REAL, with or without the
            // safe prefix. The anchored regex excludes every other type, FLOAT64 included. All of
            // these warnings use the line of the TcCycleUpdate body.
            foreach (var el in pureWriteRefs)
            {
                if (pureReadRefs.Contains(el))
                {
                    Tuple<string, int> type_dims = CodingTransformationObject.Instance.mModuleVariables[el];
                    if (System.Text.RegularExpressions.Regex.Match(type_dims.Item1, @"^(safe)?(FLOAT32|REAL)$").Success)
                    {
                        nLineNumber = XmlRequestPort.GetInputLineByElement(xml.Root.Element("TcCycleUpdate").Element("VB"));
                        Warnings.AddItem(new ReportItem(6543, nLineNumber, String.Format("module variable '{0}' of type '{1}' is accessed both for reading and writing from cyclic context (check for rounding errors possibly accumulated across cycles)", el, type_dims.Item1), false));
                        Warnings.AddItem(String.Format("W6543 at line {0}: module variable '{1}' of type '{2}' is accessed both for reading and writing from cyclic context (check for rounding errors possibly accumulated across cycles)", nLineNumber, el, type_dims.Item1));
                    }
                }
            }

            // f) report missing reference errors for remaining module variable candidates
            foreach (var el in candidates)
            {
                // Candidates still left here were never referenced outside the Init set. They are
                // reported as W6506 at the TcCycleUpdate body line held in nLineNumber.
                Warnings.AddItem(new ReportItem(6506, nLineNumber, String.Format("missing reference to user-defined module variable '{0}' from cyclic context", el), false));
                Warnings.AddItem(String.Format("W6506 at line {0}: missing reference to user-defined module variable '{1}' from cyclic context", nLineNumber, el));
            }
            candidates.Clear();

            // define unwritable variables
            string safeTimer = "u16SafeTimer";
            string safeInputStruct = "sStandardInputs";
            string safeInputStructSafety = "sSafetyInputs";
            string safeOutputStruct = "sStandardOutputs";
            string safeOutputStructSafety = "sSafetyOutputs";
            string safeTrafoData = "sTSGData";

            // Checks every ID against the fixed interface names. The timer gives W6523 when it is
            // an S2 target and W6524 when it is used otherwise inside the Init set. The two input
            // structs give W6525 when they are S2 targets. The two output structs give W6522 for
            // any use whose parent is not S2. The only write test is whether the parent element is
            // S2.
            foreach (var el in xml.Descendants("ID"))
            {
                if (el.Value.Equals(safeTimer))
                {
                    if (el.Parent.Name.ToString().Equals("S2"))
                    {
                        // check if it is a write access
                        nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                        Warnings.AddItem(new ReportItem(6523, nLineNumber, String.Format("suspect write access to variable 'u16SafeTimer'"), false));
                        Warnings.AddItem(String.Format("W6523 at line {0}: suspect write access to variable 'u16SafeTimer'", nLineNumber));
                    }
                    else
                    {
                        string function = el.AncestorsAndSelf("FB").Concat(el.AncestorsAndSelf("VB")).First().ElementsBeforeSelf("ID").First().Value;
                        if (markedInitFuncs.Contains(function))
                        {
                            nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                            Warnings.AddItem(new ReportItem(6524, nLineNumber, String.Format("suspect reference to variable 'u16SafeTimer' within module function 'Init' or subroutine"), false));
                            Warnings.AddItem(String.Format("W6524 at line {0}: suspect reference to variable 'u16SafeTimer' within module function 'Init' function or subroutine", nLineNumber));
                        }
                    }
                }
                if (el.Value.Equals(safeInputStruct) || el.Value.Equals(safeInputStructSafety))
                {
                    if (el.Parent.Name.ToString().Equals("S2"))
                    {
                        // check if it is a write access
                        nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                        Warnings.AddItem(new ReportItem(6525, nLineNumber, String.Format("suspect write access to input struct '{0}'", el.Value), false));
                        Warnings.AddItem(String.Format("W6525 at line {0}: suspect write access to input struct '{1}'", nLineNumber, el.Value));
                    }
                }
                if (el.Value.Equals(safeOutputStruct) || el.Value.Equals(safeOutputStructSafety))
                {
                    if (!el.Parent.Name.ToString().Equals("S2"))
                    {
                        // check if it is a read access
                        nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                        Warnings.AddItem(new ReportItem(6522, nLineNumber, String.Format("suspect reference to output struct '{0}'", el.Value), false));
                        Warnings.AddItem(String.Format("W6522 at line {0}: suspect reference to output struct '{1}'", nLineNumber, el.Value));
                    }
                }
                // A write to an output struct, to sTSGData or to any module variable gives W6526
                // when IsPureFunction reports the enclosing function as pure. The function is
                // resolved the same way as above: nearest FB, otherwise nearest VB.
                if (el.Value.Equals(safeOutputStruct) || el.Value.Equals(safeOutputStructSafety) || el.Value.Equals(safeTrafoData) ||
                    CodingTransformationObject.Instance.mModuleVariables.Keys.ToList().Contains(el.Value))
                {
                    string function = el.AncestorsAndSelf("FB").Concat(el.AncestorsAndSelf("VB")).First().ElementsBeforeSelf("ID").First().Value;
                    if (el.Parent.Name.ToString().Equals("S2") && CodingTransformationObject.Instance.IsPureFunction(function))
                    {
                        // check if it is a write access
                        nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                        Warnings.AddItem(new ReportItem(6526, nLineNumber, String.Format("suspect write access to non-local target '{0}' from pure module function '{1}'", el.Value, function), false));
                        Warnings.AddItem(String.Format("W6526 at line {0}: suspect write access to non-local target '{1}' from pure module function '{2}'", nLineNumber, el.Value, function));
                    }
                }
            }

            // === detect unreferenced user-defined local variables of non-primitive type
            foreach (var el in xml.Descendants("S1").Concat(xml.Descendants("S3")))
            {
                // Only declared locals whose type is not in primitiveTypeNames are checked. The
                // search covers every ID with the same name under the declaration's parent. It
                // skips the declared ID itself, IDs whose last preceding sibling is MVA, and IDs
                // whose parent is S2, and the first other match counts as a read. Example: a
                // struct local that is only ever assigned gives W6544, while any other reference
                // such as a call argument clears it.
                if (!primitiveTypeNames.Contains(el.Attribute("type").Value))
                {
                    // query other accesses to current reference
                    bool found = false;
                    XElement nameRef = el.Element("ID");
                    foreach (var it in el.Parent.Descendants("ID"))
                    {
                        if (it.Value.Equals(nameRef.Value))
                        {
                            // exclude member accesses
                            if (it.ElementsBeforeSelf().Count() <= 0 || !it.ElementsBeforeSelf().Last().Name.ToString().Equals("MVA"))
                            {
                                // any other reference that is not a simple assignment
                                if (it != nameRef && !it.Parent.Name.ToString().Equals("S2"))
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (!found)
                    {
                        nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                        Warnings.AddItem(new ReportItem(6544, nLineNumber, string.Format("missing reference to user-defined local variable '{0}'", nameRef.Value), false));
                        Warnings.AddItem(string.Format("W6544 at line {0}: missing reference to user-defined local variable '{1}'", nLineNumber, nameRef.Value));
                    }
                }
            }

            // bSuccess keeps its initial true value, so the data-flow findings never fail the run.
            return bSuccess;
        }


        /// <summary>
        /// Runs the recursion search first, then checks every FC and PFC call and reports user
        /// functions nobody calls. A call to one of the four interface functions is T6009. Other
        /// patterns give warnings: init-only functions called from outside the Init set, float
        /// equality helpers, float bit reinterpretation, and unused return values. Returns false
        /// when recursion or an interface-function call was found, and the remaining checks still
        /// run after a recursion error.
        /// </summary>
        private bool ControlFlowAnomalyAnalysis(XDocument xml)
        {
            bool bSuccess = true;

            // 1) detect recursion
            bSuccess &= RecursionAnalysis("____SPLCRuntime____", new List<string>());

            // a) FunctionCall-ReturnValue-Not-Checked-Anomaly (unused return value)

            // collect functions called by init
            HashSet<string> markedInitFuncs = FunctionsCalledByInit();
            markedInitFuncs.Add("Init");

            // collect user-defined dignature function names
            HashSet<string> userDefCalls = new HashSet<string>();
            // userDefCalls holds the name of every function with a VB body anywhere in the
            // document. The unused-return check below skips calls to these names.
            foreach (var el in xml.Descendants("VB"))
            {
                userDefCalls.Add(el.ElementsBeforeSelf("ID").First().Value);
            }

            // 2) detect redundant but valid checks for user-defined module function signatures

            if (xml.Root.Name.ToString().Equals("SafeUserApplicationCppIntermediate"))
            {
                // Applies only to a SafeUserApplicationCppIntermediate root: when no StartUpChecks
                // body exists, W6521 is reported at the line of the UserDefinedFunctionsDef
                // element.
                if (!userDefCalls.Contains("StartUpChecks"))
                {
                    int nLineNumber = XmlRequestPort.GetInputLineByElement(xml.Descendants("UserDefinedFunctionsDef").First());
                    Warnings.AddItem(new ReportItem(6521, nLineNumber, String.Format("module function 'StartUpChecks' has been removed from TwinSAFE group source code template"), false));
                    Warnings.AddItem(String.Format("W6521 at line {0}: module function 'StartUpChecks' has been removed from TwinSAFE group source code template", nLineNumber));
                }
            }

            // 3 collect calls to user-defined functions
            // 3.1 collect userdefined function signatures
            Dictionary<string, bool> modulefunctions = new Dictionary<string, bool>();
            // Every user function with a VB or FB body under UserDefinedFunctionsDef starts out
            // marked as uncalled. Only FC calls set entries to true below, so a PFC naming a user
            // function does not count as a call. FC names that are not user functions are added as
            // true and are never reported.
            foreach (var el in xml.Root.Element("UserDefinedFunctionsDef").Descendants("VB").Concat(xml.Root.Element("UserDefinedFunctionsDef").Descendants("FB")))
            {
                modulefunctions[el.ElementsBeforeSelf("ID").First().Value] = false;
            }

            foreach (var el in xml.Descendants("FC").Concat(xml.Descendants("PFC")))
            {
                string functionName = el.Element("ID").Value;



                // Calling Init, InputUpdate, OutputUpdate or CycleUpdate from code is an error and
                // makes the method return false, but the other checks on this call still run.
                if (functionName == "Init" || functionName == "InputUpdate" || functionName == "OutputUpdate" || functionName == "CycleUpdate")
                {
                    int nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                    Errors.AddItem(new ReportItem(6009, nLineNumber, String.Format("invalid call of module interface function '{0}'", el.Element("ID").Value), false));
                    Errors.AddItem(String.Format("T6009 at line {0}: invalid call of module interface function '{1}'", nLineNumber, el.Element("ID").Value));
                    // bail out (no need to generate code)
                    bSuccess = false;
                }

                // 4.3 function call analysis - warn for calls to functions that are not allowed from init context
                string function = el.Element("ID").Value;
                // W6540: a function in the Init set that is not in mGlobalPureFunctions is called
                // from a function outside that set. Example: Init and CycleUpdate both call Setup,
                // so the call in CycleUpdate is reported. The caller is resolved as nearest FB,
                // otherwise nearest VB.
                if (markedInitFuncs.Contains(function) && !mTrafoObject.mGlobalPureFunctions.Contains(function))
                {
                    string caller = el.AncestorsAndSelf("FB").Concat(el.AncestorsAndSelf("VB")).First().ElementsBeforeSelf("ID").First().Value;
                    if (!markedInitFuncs.Contains(caller))
                    {
                        int nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                        Warnings.AddItem(new ReportItem(6540, nLineNumber, String.Format("module function '{0}' called by 'Init' or subroutine should not have caller '{1}' not being called by 'Init' or subroutine", function, caller), false));
                        Warnings.AddItem(String.Format("W6540 at line {0}: module function '{1}' called by 'Init' or subroutine should not have caller '{2}' not being called by 'Init' or subroutine", nLineNumber, function, caller));
                    }
                }

                // warn for calls to functions that should be avoided usually given the current state of the implementation
                if (function.Equals("CEQF32") || function.Equals("CNEF32"))
                {
                    int nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                    Warnings.AddItem(new ReportItem(6541, nLineNumber, String.Format("floating point comparison for equality or inequality (use an appropriate safe compare method to avoid warning)"), false));
                    Warnings.AddItem(String.Format("W6541 at line {0}: floating point comparison for equality or inequality (use an appropriate safe compare method to avoid warning)", nLineNumber));
                }

                if (function.Equals("HEXTOF32") || function.Equals("F32TOHEX"))
                {
                    int nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                    Warnings.AddItem(new ReportItem(6542, nLineNumber, String.Format("non-standard floating point bitstring reinterpretation function call '{0}' (use with special care)", function), false));
                    Warnings.AddItem(String.Format("W6542 at line {0}: non-standard floating point bitstring reinterpretation function call '{1}' (use with special care)", nLineNumber, function));
                }

                // Only FC elements mark a user function as called for the W6520 loop below.
                if (el.Name.ToString().Equals("FC"))
                {
                    modulefunctions[el.Element("ID").Value] = true;
                }

                // The unused-return check covers calls to names without a VB body in this document
                // that lie somewhere under an S0 expression statement. The trace, assert and
                // event-log macros matched by the regex are excluded.
                if (!userDefCalls.Contains(el.Element("ID").Value)) // do not detect call to user-defined function signatures
                {
                    if (el.Ancestors("S0").Count() > 0 &&
                        !System.Text.RegularExpressions.Regex.Match(el.Element("ID").Value, @"^((DEBUG|FAILSAFE)_ASSERT|(DEBUG|BRANCH)_TRACE|RTM_EVENT_LOG)$").Success)
                    {
                        // reference of return value not used within statement
                        // detect F(X) OR (F(X) OR G(Y))
                        // detect F(X) AND (F(X) AND G(Y))))

                        XElement current = el.Parent;

                        // Walks up from the call's parent. A single-child SX whose parent is RB
                        // moves to that RB's parent, a single-child SX under S0 stops there, and a
                        // single-child SX anywhere else ends the walk with current set to null. If
                        // the parent is not an SX, the loop never runs and no warning follows. A
                        // multi-child SX at any depth also stops the loop.
                        while (current.Name.ToString().Equals("SX") && current.Elements().Count() == 1)
                        {
                            if (current.Parent.Name.ToString().Equals("RB"))
                            {
                                current = current.Parent.Parent;
                            }
                            else if (current.Parent.Name.ToString().Equals("S0"))
                            {
                                break;
                            }
                            else
                            {
                                current = null;
                                break;
                            }
                        }

                        // A warning follows whenever the walk ends on an SX. That happens when the
                        // call is the whole statement, possibly in parentheses, or sits beside
                        // other operands in one SX.
                        if (current != null && current.Name.ToString().Equals("SX"))
                        {
                            int nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                            Warnings.AddItem(new ReportItem(6519, nLineNumber, String.Format("non-void function call '{0}' with unused return expression", el.Element("ID").Value), false));
                            Warnings.AddItem(String.Format("W6519 at line {0}: non-void function call '{1}' with unused return expression", nLineNumber, el.Element("ID").Value));
                        }
                    }
                }
            }

            // 4.4 detect user.defined functions that have never been called
            foreach (var el in modulefunctions)
            {
                // Each user function still marked false is reported at the line of its own body.
                // If several bodies share the name, each one gets a warning.
                if (el.Value == false)
                {
                    foreach (var it in xml.Root.Element("UserDefinedFunctionsDef").Descendants("VB").Concat(xml.Root.Element("UserDefinedFunctionsDef").Descendants("FB")))
                    {
                        if (it.ElementsBeforeSelf("ID").First().Value.Equals(el.Key))
                        {
                            int nLineNumber = XmlRequestPort.GetInputLineByElement(it);
                            Warnings.AddItem(new ReportItem(6520, nLineNumber, String.Format("missing call to user-defined module function '{0}'", el.Key), false));
                            Warnings.AddItem(String.Format("W6520 at line {0}: missing call to user-defined module function '{1}'", nLineNumber, el.Key));
                        }
                    }
                }
            }

            return (bSuccess);
        }


        /// <summary>
        /// Marks UDF definitions as pure when their last preceding sibling element is PureFunction,
        /// adding the names to mPureFunctions. It then checks each pure function's CallGraph edges.
        /// The first pass finishes before the second so that a pure function may call another pure
        /// function defined later in the document. Any callee on a true edge that is not in
        /// mPureFunctions gives W6038 at the UDF line, and a pure function with no CallGraph entry
        /// is not checked. Always returns true.
        /// </summary>
        private bool PureUserFunctionsAnalysis(XDocument xml)
        {
            foreach (var el in xml.Descendants("UDF"))
            {
                if (el.ElementsBeforeSelf().Count() > 0 && el.ElementsBeforeSelf().Last().Name.ToString().Equals("PureFunction"))
                {
                    CodingTransformationObject.Instance.mPureFunctions.Add(el.Element("ID").Value);
                }
            }

            foreach (var el in xml.Descendants("UDF"))
            {
                if (el.ElementsBeforeSelf().Count() > 0 && el.ElementsBeforeSelf().Last().Name.ToString().Equals("PureFunction"))
                {
                    string call = el.Element("ID").Value;
                    if (CallGraph.ContainsKey(call))
                    {
                        foreach (var it in CallGraph[call])
                        {
                            if (it.Value && !CodingTransformationObject.Instance.mPureFunctions.Contains(it.Key))
                            {
                                // potential error condition - check if it is a user-defined function or libary function or operator
                                int nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                                Warnings.AddItem(new ReportItem(6038, nLineNumber, String.Format("non-pure function call '{1}' from pure function '{0}'", call, it.Key), false));
                                Warnings.AddItem(String.Format("W6038 at line {0}: non-pure function call '{2}' from pure function '{1}'", nLineNumber, call, it.Key));
                            }
                        }
                    }
                }
            }
            return (true);
        }


        /// <summary>
        /// Depth-first search from caller that reports the first call cycle found. Each true edge
        /// is set to false, followed, and restored through BackupCallGraph and RestoreCallGraph, so
        /// a false edge seen later means the search has come back along an edge already on the
        /// current path. callstack is shared by every frame: each frame appends its caller on entry
        /// and removes it on exit. Callees with no CallGraph entry, such as library functions, end
        /// a path.
        /// </summary>
        private bool RecursionAnalysis(string caller, List<string> callstack)
        {
            // add caller so we can catch n-cyclic closed paths
            callstack.Add(caller);

            bool bSuccess = true;

            // DFS across directed graph cycle unrolling
            if (CallGraph.ContainsKey(caller))
            {
                // Keys.ToList() copies the callee names before the loop. Setting a value through
                // the indexer and RestoreCallGraph both change or replace the inner dictionary
                // while the loop runs, which would break direct enumeration of its keys.
                foreach (string call in CallGraph[caller].Keys.ToList())
                {
                    if (CallGraph[caller][call])
                    {
                        // acknowledge call
                        BackupCallGraph();
                        // The edge stays false only while the search below it runs. After the
                        // restore, later sibling paths see it as true again.
                        CallGraph[caller][call] = false;

                        // search paths
                        bSuccess &= RecursionAnalysis(call, callstack);

                        RestoreCallGraph();
                    }
                    else
                    {
                        // report error
                        // 1) calculate path
                        string path = callstack[callstack.Count - 1];
                        // Builds the cycle text by walking callstack backwards from the current
                        // caller to its earlier occurrence. Example: with callstack Root,
                        // CycleUpdate, A, B, A and edge A->B already false, the path is A->B->A
                        // and i stops at the first A, so callstack[i + 1] is B.
                        int i = callstack.Count - 2;
                        for (; i >= 0; i--)
                        {
                            path = callstack[i] + "->" + path;
                            if (callstack[i].Equals(callstack[callstack.Count - 1]))// last appearance!
                            {
                                break;
                            }
                        }
                        // 2) calculate line number
                        int nLineNumber = 1; // default line 1

                        foreach (var id in ((XmlRequestPort)XmlIn).GetXmlData().Descendants("ID"))
                        {
                            if (id.ElementsAfterSelf("VB").Count() > 0 || id.ElementsAfterSelf("FB").Count() > 0)
                            {
                                if (id.Value.Equals(callstack[callstack.Count - 1]))
                                {
                                    foreach (var el in id.Parent.Descendants("FC"))
                                    {
                                        if (el.Element("ID").Value.Equals(callstack[i + 1]))
                                        {
                                            nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        Errors.AddItem(new ReportItem(6000, nLineNumber, String.Format("not allowed function call recursion path '{0}'", path), false));
                        Errors.AddItem(String.Format("T6000 at line {0}: not allowed function call recursion path '{1}'", nLineNumber, path));
                        bSuccess = false;
                    }
                    // Stops at the first error. The false result makes every enclosing frame stop
                    // too, after its own RestoreCallGraph has run, so CallGraph is back to
                    // all-true edges when the search returns.
                    if (!bSuccess)
                    {
                        break; // bail out on first error
                    }
                }
            }

            // remove current frame from calls stack
            callstack.RemoveAt(callstack.Count - 1);

            return bSuccess;
        }


        /// <summary>
        /// Breadth-first walk over true edges that returns every function reachable from Init.
        /// nodes serves as both the work queue and the result, and markFuncs keeps each name from
        /// being queued twice. Returns an empty set when Init has no CallGraph entry. Example:
        /// edges Init-&gt;A, A-&gt;B and A-&gt;C give {A, B, C}; Init is included only if some edge
        /// leads back to it.
        /// </summary>
        private HashSet<string> FunctionsCalledByInit()
        {
            List<string> nodes = new List<string>();
            if (CallGraph.ContainsKey("Init"))
            {
                nodes.AddRange(CallGraph["Init"].Where(kvp => kvp.Value).Select(kvp => kvp.Key).ToList());
            }

            HashSet<string> markFuncs = new HashSet<string>(nodes);

            for (int i = 0; i < nodes.Count; i++)
            {
                if (CallGraph.ContainsKey(nodes[i]))
                {
                    // calls is a lazy query, evaluated once by AddRange and again by the foreach.
                    // Both evaluations see markFuncs before it is updated, so they yield the same
                    // names.
                    var calls = CallGraph[nodes[i]].Where(kvp => kvp.Value && !markFuncs.Contains(kvp.Key)).Select(kvp => kvp.Key); // must have been called before
                    nodes.AddRange(calls);
                    foreach (var el in calls)
                    {
                        markFuncs.Add(el);
                    }
                }
            }

            // nodes holds no duplicates, so this set has the same names as markFuncs.
            return new HashSet<string>(nodes);
        }


        /// <summary>
        /// Integer and BOOL type names, with and without the safe prefix; no floating point type is
        /// listed. DataFlowAnomalyAnalysis applies the W6544 unread-local rule only to locals whose
        /// type is not in this set.
        /// </summary>
        public static HashSet<string> primitiveTypeNames = new HashSet<string>() {
            "BOOL",
            "safeBOOL",
            "INT8",
            "safeINT8",
            "UINT8",
            "safeUINT8",
            "INT16",
            "safeINT16",
            "UINT16",
            "safeUINT16",
            "INT32",
            "safeINT32",
            "UINT32",
            "safeUINT32",
            "INT",
            "safeINT",
            "UINT",
            "safeUINT",
            "DINT",
            "safeDINT",
            "UDINT",
            "safeUDINT"
        };


        /// <summary>
        /// Decides whether one element may appear in a loop bound that CheckIfRegularForLoop
        /// accepts. An ID or RB passes when it is last or is followed by MVA or SB. An MVA passes
        /// when it is last or is followed by ID. A PFC fails only when it is last and its name is
        /// not DIM1I32, DIM2I32, DIM3I32 or COUNTI32. Every other tag, SB and FC included, fails.
        /// </summary>
        private bool DetectArrayBoundCheck(/*const*/XElement el)
        {
            switch (el.Name.ToString())
            {
                case "ID":
                    if (el.ElementsAfterSelf().Count() > 0
                        && !el.ElementsAfterSelf().First().Name.ToString().Equals("MVA")
                        && !el.ElementsAfterSelf().First().Name.ToString().Equals("SB"))
                    {
                        return false;
                    }
                    break;

                case "RB":
                    if (el.ElementsAfterSelf().Count() > 0
                        && !el.ElementsAfterSelf().First().Name.ToString().Equals("MVA")
                        && !el.ElementsAfterSelf().First().Name.ToString().Equals("SB"))
                    {
                        return false;
                    }
                    break;

                case "MVA":
                    if (el.ElementsAfterSelf().Count() > 0
                        && !el.ElementsAfterSelf().First().Name.ToString().Equals("ID"))
                    {
                        return false;
                    }
                    break;

                case "PFC":
                    if (el.ElementsAfterSelf().Count() == 0
                        && !el.Element("ID").Value.Equals("DIM1I32")
                        && !el.Element("ID").Value.Equals("DIM2I32")
                        && !el.Element("ID").Value.Equals("DIM3I32")
                        && !el.Element("ID").Value.Equals("COUNTI32"))
                    {
                        return false;
                    }
                    break;

                default:
                    return false;
            }
            // Reached only by an ID, RB, MVA or PFC whose condition above did not reject it.
            return true;
        }


        /// <summary>
        /// Decides whether an FL element is a regular counted loop. Its first child must be an S3
        /// declaring the iterator. Its BX condition must start with that iterator's ID followed by
        /// CGE, CLE, CGT or CLT. The last condition element must be an acceptable bound, and the LB
        /// body must not have the iterator as an S2 or S3 child. Example: condition elements ID i,
        /// CLT, D 10 pass; a condition ending in another ID fails.
        /// </summary>
        private bool CheckIfRegularForLoop(/*const*/XElement el)
        {
            XElement S3 = el.Elements().First();
            if (!S3.Name.ToString().Equals("S3"))
            {
                return (false);
            }

            string iterator_name = S3.Element("ID").Value;
            // Any ID in the initialiser, such as a start value taken from another variable, makes
            // the loop irregular.
            if (S3.Element("SX").Descendants("ID").Count() != 0)
            {
                return (false);
            }

            XElement bx = el.Element("BX");
            if (!bx.Elements().First().Name.ToString().Equals("ID") || !bx.Elements().First().Value.Equals(iterator_name))
            {
                return (false);
            }
            if (!System.Text.RegularExpressions.Regex.IsMatch(bx.Elements().ToArray()[1].Name.ToString(), @"^(CGE|CLE|CGT|CLT)$"))
            {
                return (false);
            }

            // The bound is the condition's last element. A B, D or X literal is accepted as is, an
            // RB is accepted only after the inner check below, and any other tag rejects the loop.
            string type = bx.Elements().Last().Name.ToString();
            if (type.Equals("B") || type.Equals("D") || type.Equals("X"))
            {
                ; // cool, we're fine!
            }
            else if (type.Equals("RB"))
            {
                // For an RB bound, checks the children found along the CX, RB, CX path inside it.
                // An ETC must come first, a literal must come last, and SUB is allowed. MVA, ID,
                // RB, SB and FC go through DetectArrayBoundCheck, and any other tag rejects the
                // loop.
                foreach (var it in bx.Elements().Last().Element("CX").Element("RB").Element("CX").Elements())
                {
                    switch (it.Name.ToString())
                    {
                        case "ETC":
                            if (it.ElementsBeforeSelf().Count() > 0)
                                return false;
                            if (bx.Elements().Count() < 2)
                                return false;
                            break;

                        case "SUB":
                            if (bx.Elements().Count() < 2)
                                return false;
                            break;

                        case "B":
                        case "D":
                        case "X":
                            if (it.ElementsAfterSelf().Count() > 0)
                                return false;
                            break;

                        case "MVA":
                        case "ID":
                        case "RB":
                        case "SB":
                        case "FC":
                            if (!DetectArrayBoundCheck(it))
                                return false;
                            break;

                        default:
                            return false;
                    }
                }
            }
            else
            {
                return (false);
            }

            // detect potential iterator misuse in for loop block
            foreach (var id in el.Element("LB").Descendants("ID"))
            {
                // An iterator-named ID whose parent is S2 or S3 inside the body means the body
                // assigns or redeclares the iterator, so the loop is not regular.
                if (id.Value.Equals(iterator_name))
                {
                    // error assignemnt inside loop body - misuse!

                    if (id.Parent.Name.ToString().Equals("S2") || id.Parent.Name.ToString().Equals("S3"))
                    {
                        return false;
                    }
                }
            }
            // Reached only when every check above passed.
            return (true);
        }


        public override bool DoProcess()
        {
            XDocument xml = new XDocument(((XmlRequestPort)XmlIn).GetXmlData());
            bool bSuccess = true;

            bool bAssertTrace = false;
            // Branch-trace rules (W6503 to W6505) are enabled only when at least one ID anywhere
            // in the document is BRANCH_TRACE. A module with no trace call gets none of them.
            foreach (var id in xml.Descendants("ID"))
            {
                if (id.Value.Equals("BRANCH_TRACE"))
                {
                    bAssertTrace = true;
                    break;
                }
            }

            // Counts traced branches written to the module database. It starts at -1 so the first
            // recorded CodeBranch gets id 0.
            int traceId = -1;


            if (mTrafoObject.mUpdateModuleDatabase)
            {
                // Empties the UserImplementation node, children and attributes, so the branch and
                // assertion records added during the walk describe only this run.
                mTrafoObject.currModuleDatabaseRef.Root.Descendants("UserImplementation").First().RemoveAll();
            }
            

            // nLineNumber and elementName are updated as elements are visited, so the catch block
            // can report roughly where an exception happened.
            int nLineNumber = XmlRequestPort.GetInputLineByElement(xml.Root);
            string elementName = xml.Root.ToString();

            try
            {
                // check module flags
                if (xml.Descendants("EnableLambdaExpressions").Count() > 0)
                {
                    // Each module flag is a marker element. When present, the flag is set on the
                    // shared singleton and every such marker is removed from the tree; when
                    // absent, the flag is set to false, so no flag carries over from a previous
                    // document.
                    CodingTransformationObject.Instance.mUserFlags.EnableLambdas = true;
                    xml.Descendants("EnableLambdaExpressions").Remove();
                }
                else
                {
                    CodingTransformationObject.Instance.mUserFlags.EnableLambdas = false;
                }

                if (xml.Descendants("EnableCodedDebugTrace").Count() > 0)
                {
                    CodingTransformationObject.Instance.mUserFlags.CodedDebugTrace = true;
                    xml.Descendants("EnableCodedDebugTrace").Remove();
                }
                else
                {
                    CodingTransformationObject.Instance.mUserFlags.CodedDebugTrace = false;
                }

                if (xml.Descendants("EnableCodedRTMEventLog").Count() > 0)
                {
                    CodingTransformationObject.Instance.mUserFlags.CodedRTMEventLog = true;
                    xml.Descendants("EnableCodedRTMEventLog").Remove();
                }
                else
                {
                    CodingTransformationObject.Instance.mUserFlags.CodedRTMEventLog = false;
                }

                if (xml.Descendants("AllowRedundantTypecasts").Count() > 0)
                {
                    CodingTransformationObject.Instance.mUserFlags.AllowRedundantTypecasts = true;
                    xml.Descendants("AllowRedundantTypecasts").Remove();
                }
                else
                {
                    CodingTransformationObject.Instance.mUserFlags.AllowRedundantTypecasts = false;
                }

                if (xml.Descendants("UseOptimizedCodedUInt32Ops").Count() > 0)
                {
                    CodingTransformationObject.Instance.mUserFlags.UseNewUint32Implementation = true;
                    xml.Descendants("UseOptimizedCodedUInt32Ops").Remove();
                }
                else
                {
                    CodingTransformationObject.Instance.mUserFlags.UseNewUint32Implementation = false;
                }


                // This flag stays local. It only decides whether LAN and LOR become W6545 warnings
                // or T6022 errors during the walk.
                bool bNonStandardLogicalFuncs = false;
                if (xml.Descendants("EnableNonStandardLogicalOperators").Count() > 0)
                {
                    bNonStandardLogicalFuncs = true;
                    xml.Descendants("EnableNonStandardLogicalOperators").Remove();
                }
                else
                {
                    bNonStandardLogicalFuncs = false;
                }


                // check module warning suppression flags
                foreach (var el in xml.Descendants("DisableWarning"))
                {
                    // Each DisableWarning element produces an audit warning: W6529 when it
                    // disables W6528 itself, and W6528 naming the id otherwise. The id is then
                    // added to mFilteredWarnings, or W6530 is raised if it is already there. A
                    // non-integer id gives W6527 and filters nothing. Example: two DisableWarning
                    // elements with id 6500 give W6528 twice and one W6530.
                    nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                    int warningId = 0;

                    if (Int32.TryParse(el.Attribute("id").Value, out warningId))
                    {
                        if (warningId == 6528)
                        {
                            Warnings.AddItem(new ReportItem(6529, nLineNumber, String.Format("be sure to consider the impact of all suppressed warnings"), false));
                            Warnings.AddItem(String.Format("W6529 at line {0}: be sure to consider the impact of all suppressed warnings", nLineNumber));
                        }
                        else
                        {
                            Warnings.AddItem(new ReportItem(6528, nLineNumber, String.Format("warning type with id '{0}' is disabled at module-level scope (add rationale to your code or documentation!)", warningId), false));
                            Warnings.AddItem(String.Format("W6528 at line {0}: warning type with id '{1}' is disabled at module-level scope (add rationale to your code or documentation!)", nLineNumber, warningId));
                        }


                        if (CodingTransformationObject.Instance.mFilteredWarnings.Contains(warningId))
                        {
                            Warnings.AddItem(new ReportItem(6530, nLineNumber, String.Format("disable warning statement has no effect since warning type id '{0}' is already deactivated", warningId), false));
                            Warnings.AddItem(String.Format("W6530 at line {0}: disable warning statement has no effect since warning type id '{1}' is already deactivated", nLineNumber, warningId));
                        }
                        else
                        {
                            CodingTransformationObject.Instance.mFilteredWarnings.Add(warningId);
                        }
                    }
                    else
                    {
                        Warnings.AddItem(new ReportItem(6527, nLineNumber, String.Format("disable warning statement has no effect since id attribute '{0}' could not be parsed to an integer", el.Attribute("id").Value), false));
                        Warnings.AddItem(String.Format("W6527 at line {0}: disable warning statement has no effect since id attribute '{1}' could not be parsed to an integer", nLineNumber, el.Attribute("id").Value));
                    }
                }

                // check for allowed pragma directives
                {
                    // check allowed compiler pragma directives
                    HashSet<string> found = new HashSet<string>();
                    foreach (var el in xml.Descendants("PRGM"))
                    {
                        XAttribute opAttribute = el.Attribute("op");
                        XAttribute argAttribute = el.Attribute("arg");
                        nLineNumber = XmlRequestPort.GetInputLineByElement(el);

                        if (opAttribute != null && argAttribute != null && opAttribute.Value.Equals("warning"))
                        {
                            Match match = Regex.Match(argAttribute.Value, @"disable_[0-9]{4,4}");

                            switch (match.Value)
                            {
                                case "disable_4100":
                                    {
                                        if (found.Contains(match.Value))
                                        {
                                            Warnings.AddItem(new ReportItem(6532, nLineNumber, String.Format("disable warning pragma directive has no effect since warning/error type id '{0}' is already deactivated", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6532 at line {0}: disable warning pragma directive has no effect since warning/error type id '{1}' is already deactivated", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        else
                                        {
                                            found.Add(match.Value);
                                            Warnings.AddItem(new ReportItem(6531, nLineNumber, String.Format("warning/error type with id '{0}' is disabled at module-level scope (add rationale to your code or documentation!)", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6531 at line {0}: warning/error type with id '{1}' is disabled at module-level scope (add rationale to your code or documentation!)", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        break;
                                    }
                                case "disable_4101":
                                    {
                                        if (found.Contains(match.Value))
                                        {
                                            Warnings.AddItem(new ReportItem(6532, nLineNumber, String.Format("disable warning pragma directive has no effect since warning/error type id '{0}' is already deactivated", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6532 at line {0}: disable warning pragma directive has no effect since warning/error type id '{1}' is already deactivated", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        else
                                        {
                                            found.Add(match.Value);
                                            Warnings.AddItem(new ReportItem(6531, nLineNumber, String.Format("warning/error type with id '{0}' is disabled at module-level scope (add rationale to your code or documentation!)", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6531 at line {0}: warning/error type with id '{1}' is disabled at module-level scope (add rationale to your code or documentation!)", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        break;
                                    }
                                case "disable_4189":
                                    {
                                        if (found.Contains(match.Value))
                                        {
                                            Warnings.AddItem(new ReportItem(6532, nLineNumber, String.Format("disable warning pragma directive has no effect since warning/error type id '{0}' is already deactivated", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6532 at line {0}: disable warning pragma directive has no effect since warning/error type id '{1}' is already deactivated", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        else
                                        {
                                            found.Add(match.Value);
                                            Warnings.AddItem(new ReportItem(6531, nLineNumber, String.Format("warning/error type with id '{0}' is disabled at module-level scope (add rationale to your code or documentation!)", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6531 at line {0}: warning/error type with id '{1}' is disabled at module-level scope (add rationale to your code or documentation!)", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        break;
                                    }
                                case "disable_4996":
                                    {
                                        if (found.Contains(match.Value))
                                        {
                                            Warnings.AddItem(new ReportItem(6532, nLineNumber, String.Format("disable warning pragma directive has no effect since warning/error type id '{0}' is already deactivated", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6532 at line {0}: disable warning pragma directive has no effect since warning/error type id '{1}' is already deactivated", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        else
                                        {
                                            found.Add(match.Value);
                                            Warnings.AddItem(new ReportItem(6531, nLineNumber, String.Format("warning/error type with id '{0}' is disabled at module-level scope (add rationale to your code or documentation!)", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6531 at line {0}: warning/error type with id '{1}' is disabled at module-level scope (add rationale to your code or documentation!)", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        break;
                                    }
                                case "disable_6262":
                                    {
                                        if (found.Contains(match.Value))
                                        {
                                            Warnings.AddItem(new ReportItem(6532, nLineNumber, String.Format("disable warning pragma directive has no effect since warning/error type id '{0}' is already deactivated", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6532 at line {0}: disable warning pragma directive has no effect since warning/error type id '{1}' is already deactivated", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        else
                                        {
                                            found.Add(match.Value);
                                            Warnings.AddItem(new ReportItem(6531, nLineNumber, String.Format("warning/error type with id '{0}' is disabled at module-level scope (add rationale to your code or documentation!)", match.Value.Replace("disable_", "")), false));
                                            Warnings.AddItem(String.Format("W6531 at line {0}: warning/error type with id '{1}' is disabled at module-level scope (add rationale to your code or documentation!)", nLineNumber, match.Value.Replace("disable_", "")));
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        Errors.AddItem(new ReportItem(6020, nLineNumber, String.Format("not allowed pragma directive disabling warning/error type id"), false));
                                        Errors.AddItem(String.Format("T6020 at line {0}: not allowed pragma directive disabling warning/error type id", nLineNumber));
                                        bSuccess = false;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            Errors.AddItem(new ReportItem(6019, nLineNumber, String.Format("not allowed pragma directive"), false));
                            Errors.AddItem(String.Format("T6019 at line {0}: not allowed pragma directive", nLineNumber));
                            bSuccess = false;
                        }
                    }

                    // Maps integer and floating type names, with and without the safe prefix, to
                    // the variable name prefix expected for them. The confusing-prefix rules for
                    // locals (W6513) and arguments (W6512) use it.
                    Dictionary<string, string> primitiveTypes = new Dictionary<string, string>() { 
                        { "INT8", "i8" },
                        { "UINT8", "u8" },
                        { "INT16", "i16" },
                        { "UINT16", "u16" },
                        { "INT32", "i32" },
                        { "UINT32", "u32" },
                        { "SINT", "i8" },
                        { "USINT", "u8" },
                        { "INT", "i16" },
                        { "UINT", "u16" },
                        { "DINT", "i32" },
                        { "UDINT", "u32" },
                        { "FLOAT", "r32" },
                        { "REAL", "r32" },
                        { "DOUBLE", "r64" },
                        { "LREAL", "r64" },
                        { "safeINT8", "i8" },
                        { "safeUINT8", "u8" },
                        { "safeINT16", "i16" },
                        { "safeUINT16", "u16" },
                        { "safeINT32", "i32" },
                        { "safeUINT32", "u32" },
                        { "safeSINT", "i8" },
                        { "safeUSINT", "u8" },
                        { "safeINT", "i16" },
                        { "safeUINT", "u16" },
                        { "safeDINT", "i32" },
                        { "safeUDINT", "u32" },
                        { "safeFLOAT", "r32" },
                        { "safeREAL", "r32" },
                        { "safeDOUBLE", "r64" },
                        { "safeLREAL", "r64" }
                    };

                    // check builtin type names
                    // check for user-defined type names in variable declarations - prefixed with safe datatype name
                    foreach (var el in xml.Descendants())
                    {
                        // One pass over every element in the document. Each rule below tests the
                        // element name on its own, so a single element can trigger several rules.
                        nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                        elementName = el.Name.ToString();

                        // filter forbidden external datatypes
                        if (el.Attribute("type") != null && mTrafoObject.IsForbiddenTypename(el.Attribute("type").Value))
                        {
                            // T6001 for any element whose type attribute IsForbiddenTypename
                            // rejects. This fails the run but the walk continues.
                            Errors.AddItem(new ReportItem(6001, nLineNumber, String.Format("not allowed use of type '{0}'", el.Attribute("type").Value), false));
                            Errors.AddItem(String.Format("T6001 at line {0}: not allowed use of type '{1}'", nLineNumber, el.Attribute("type").Value));
                            bSuccess = false;
                        }

                        // type analysis
                        if (el.Name.ToString().Equals("S1") || el.Name.ToString().Equals("S3"))
                        {
                            // S1 and S3 declarations must carry a type attribute and an ID child.
                            // If either is absent, an exception ends the run as T1600.
                            string type = el.Attribute("type").Value;
                            string name = el.Element("ID").Value;

                            // Warns when the name starts with a known prefix that differs from the
                            // one mapped to the declared type. A two-character prefix is checked
                            // only when the whole name is two characters long; otherwise the first
                            // three characters are compared. Example: UINT16 i16Count warns
                            // because i16 is known but UINT16 maps to u16, while UINT8 u8Count
                            // does not because u8C is no known prefix. Types not in the map, such
                            // as BOOL, never warn.
                            if (name.Length == 2 && primitiveTypes.ContainsValue(name.Substring(0, 2)) && primitiveTypes.ContainsKey(type) && !primitiveTypes[type].Equals(name.Substring(0, 2))
                                || name.Length >= 3 && primitiveTypes.ContainsValue(name.Substring(0, 3)) && primitiveTypes.ContainsKey(type) && !primitiveTypes[type].Equals(name.Substring(0, 3)))
                            {
                                Warnings.AddItem(new ReportItem(6513, nLineNumber, String.Format("name of user-defined local {1} variable '{0}' has confusing name prefix", name, type), false));
                                Warnings.AddItem(String.Format("W6513 at line {0}: name of user-defined local {2} variable '{1}' has confusing name prefix", nLineNumber, name, type));
                            }

                            // Plain S1 declarations of the listed integer and BOOL types are
                            // accepted as they are. Any other type, floats and structs included,
                            // must be the target of some S2 in the same parent subtree or W6539
                            // follows. Even when assigned, W6517 is raised unless the very next
                            // sibling is an AssignedLater marker.
                            if (el.Name.ToString().Equals("S1"))
                            {
                                switch (type)
                                {
                                    case "BOOL": break;
                                    case "INT8": break;
                                    case "SINT": break;
                                    case "UINT": break;
                                    case "DINT": break;
                                    case "safeBOOL": break;
                                    case "safeINT8": break;
                                    case "safeSINT": break;
                                    case "safeUINT": break;
                                    case "safeDINT": break;
                                    case "UINT8": break;
                                    case "USINT": break;
                                    case "INT16": break;
                                    case "INT32": break;
                                    case "UDINT": break;
                                    case "safeUINT8": break;
                                    case "safeUSINT": break;
                                    case "safeINT16": break;
                                    case "safeINT32": break;
                                    case "safeUDINT": break;
                                    case "INT": break;
                                    case "safeINT": break;
                                    case "UINT16": break;
                                    case "UINT32": break;
                                    case "safeUINT16": break;
                                    case "safeUINT32": break;
                                    default:
                                        {
                                            bool assigned = false;
                                            foreach (var it in el.Parent.Descendants("S2"))
                                            {
                                                if (it.Element("ID").Value.Equals(name))
                                                {
                                                    assigned = true;
                                                }
                                            }

                                            if (!assigned)
                                            {
                                                Warnings.AddItem(new ReportItem(6539, nLineNumber, String.Format("missing assignment of declared variable '{0}' of type '{1}'", name, type), false));
                                                Warnings.AddItem(String.Format("T6539 at line {0}:missing assignment of declared variable '{1}' of type '{2}'", nLineNumber, name, type));
                                            }
                                            else
                                            {
                                                if (el.ElementsAfterSelf().Count() < 1 || !el.ElementsAfterSelf().First().Name.ToString().Equals("AssignedLater"))
                                                {
                                                    Warnings.AddItem(new ReportItem(6517, nLineNumber, String.Format("be sure declared variable '{0}' of type '{1}' is assigned before reading (put /*<AssignedLater/>*/ behind declaration statement to disable warning)", name, type), false));
                                                    Warnings.AddItem(String.Format("W6517 at line {0}: be sure declared variable '{1}' of type '{2}' is assigned before reading (put /*<AssignedLater/>*/ behind declaration statement to disable warning)", nLineNumber, name, type));
                                                }
                                            }
                                            break;
                                        }
                                }
                            }
                        }
                        else if (el.Name.ToString().Equals("AG"))
                        {
                            string type = el.Attribute("type").Value;
                            string name = el.Element("ID").Value;

                            // Same prefix rule as for locals, applied to function arguments (AG)
                            // and reported as W6512.
                            if (name.Length == 2 && primitiveTypes.ContainsValue(name.Substring(0, 2)) && primitiveTypes.ContainsKey(type) && !primitiveTypes[type].Equals(name.Substring(0, 2))
                                || name.Length >= 3 && primitiveTypes.ContainsValue(name.Substring(0, 3)) && primitiveTypes.ContainsKey(type) && !primitiveTypes[type].Equals(name.Substring(0, 3)))
                            {
                                Warnings.AddItem(new ReportItem(6512, nLineNumber, String.Format("name of user-defined {1} function argument '{0}' has confusing name prefix", name, type), false));
                                Warnings.AddItem(String.Format("W6512 at line {0}: name of user-defined {2} function argument '{1}' has confusing name prefix", nLineNumber, name, type));
                            }
                        }

                        // 4.1 parse function call graph for analysis
                        if (elementName.Equals("VB") || elementName.Equals("FB"))
                        {
                            // Each FC anywhere inside a function body adds a true edge from that
                            // function, named by the ID before the body, to the called name. Calls
                            // nested inside arguments become edges too, and PFC macro calls are
                            // not recorded.
                            string caller = el.ElementsBeforeSelf("ID").First().Value;
                            foreach (var it in el.Descendants("FC"))
                            {
                                string callee = it.Element("ID").Value;
                                if (!CallGraph.ContainsKey(caller))
                                {
                                    CallGraph[caller] = new Dictionary<string, bool>();
                                }
                                CallGraph[caller][callee] = true;
                            }
                        }

                        // RULE: all do-while loops must declare a maximum number of possible loop iterations
                        if (el.Name.ToString().Equals("WL"))
                        {
                            // Every WL needs a LoopBound element as a direct child of its LB body,
                            // or W6500 follows. Its max attribute must parse as an integer of at
                            // least 2, or W6501 follows. Example: max="1" and max="n" both give
                            // W6501.
                            if (el.Element("LB").Elements("LoopBound").Count() == 0)
                            {
                                Warnings.AddItem(new ReportItem(6500, nLineNumber, String.Format("no upper loop bound provided for 'while' loop (put /*<LoopBound max=\"n\"/>*/ at beginning of loop body or use regular 'for' loop to disable warning)"), false));
                                Warnings.AddItem(String.Format("W6500 at line {0}: no upper loop bound provided for 'while' loop (put /*<LoopBound max=\"n\"/>*/ at beginning of loop body or use regular 'for' loop to disable warning)", nLineNumber));
                            }
                            else
                            {
                                int ubound = 0;
                                if (el.Element("LB").Element("LoopBound").Attribute("max") == null || !Int32.TryParse(el.Element("LB").Element("LoopBound").Attribute("max").Value, out ubound) || ubound < 2)
                                {
                                    Warnings.AddItem(new ReportItem(6501, nLineNumber, String.Format("upper loop bound shall be an integer value >=2"), false));
                                    Warnings.AddItem(String.Format("W6501 at line {0}: upper loop bound shall be an integer value >=2", nLineNumber));
                                }
                            }
                        }

                        if (el.Name.ToString().Equals("FL"))
                        {
                            bool warn = false;
                            // The regex is unanchored, so any iterator type that contains FLOAT32,
                            // REAL, FLOAT64 or LREAL matches. Only such loops then need a
                            // LoopBound, checked like the WL rule, and integer for loops are not
                            // bound-checked here.
                            if (System.Text.RegularExpressions.Regex.Match(el.Element("S3").Attribute("type").Value, @"(safe)?(FLOAT32|REAL|FLOAT64|LREAL)").Success)
                            {
                                Warnings.AddItem(new ReportItem(6518, nLineNumber, String.Format("suspect 'for' loop with floating point iterator type"), false));
                                Warnings.AddItem(String.Format("W6518 at line {0}: suspect 'for' loop with floating point iterator type", nLineNumber));
                                warn = true;
                            }

                            if (warn)
                            {
                                if (el.Element("LB").Elements("LoopBound").Count() == 0)
                                {
                                    Warnings.AddItem(new ReportItem(6506, nLineNumber, String.Format("no upper loop bound provided for irregular 'for' loop (put /*<LoopBound max=\"n\"/>*/ at beginning of loop body or use regular 'for' loop to disable warning)"), false));
                                    Warnings.AddItem(String.Format("W6506 at line {0}: no upper loop bound provided for irregular 'for' loop (put /*<LoopBound max=\"n\"/>*/ at beginning of loop body or use regular 'for' loop to disable warning)", nLineNumber));
                                }
                                else
                                {
                                    int ubound = 0;
                                    if (el.Element("LB").Element("LoopBound").Attribute("max") == null || !Int32.TryParse(el.Element("LB").Element("LoopBound").Attribute("max").Value, out ubound) || ubound < 2)
                                    {
                                        Warnings.AddItem(new ReportItem(6501, nLineNumber, String.Format("upper loop bound shall be an integer value >=2"), false));
                                        Warnings.AddItem(String.Format("W6501 at line {0}: upper loop bound shall be an integer value >=2", nLineNumber));
                                    }
                                }
                            }
                        }

                        // RULE: all branch bodies must not be empty
                        if (el.Name.ToString().Equals("AB") || el.Name.ToString().Equals("BB") || el.Name.ToString().Equals("FB") || el.Name.ToString().Equals("LB") || el.Name.ToString().Equals("VB"))
                        {
                            bool foundTrace = false;
                            // The body's end line is read from comment nodes in its subtree. Each
                            // comment is parsed in turn and the last one wins, and Int32.TryParse
                            // writes 0 when that comment is not an integer. With no comments,
                            // lineEnd equals lineBegin.
                            int lineBegin = XmlRequestPort.GetInputLineByElement(el);
                            int lineEnd = lineBegin;
                            if (el.Nodes().Count() > 0)
                            {
                                foreach (var node in el.DescendantNodes())
                                {
                                    if (node.NodeType == XmlNodeType.Comment)
                                        Int32.TryParse(((System.Xml.Linq.XComment)node).Value, out lineEnd);
                                }
                            }

                            // The enclosing function is the nearest FB ancestor-or-self, or the
                            // nearest VB when there is none. Its name is the ID before it.
                            XElement branch = el.AncestorsAndSelf("FB").Concat(el.AncestorsAndSelf("VB")).First();
                            string function = branch.ElementsBeforeSelf("ID").First().Value;

                            // A body counts as empty when it has no child elements or only a BK.
                            // IntentionallyEmpty and NOP markers are child elements, so they
                            // suppress W6502.
                            if (!el.HasElements || (el.Elements().Count() == 1 && el.Element("BK") != null)) // pseudo empty code branch via break statement
                            {
                                Warnings.AddItem(new ReportItem(6502, lineBegin, String.Format("empty branch body (put /*<IntentionallyEmpty/>*/ in branch body to disable warning)"), false));
                                Warnings.AddItem(String.Format("W6502 at line {0}: empty branch body (put /*<IntentionallyEmpty/>*/ in branch body to disable warning)", lineBegin));
                            }
                            // These markers are removed as soon as the emptiness test has used
                            // them.
                            el.Elements("NOP").Remove(); // remove code branch preservation hint
                            el.Elements("IntentionallyEmpty").Remove(); // remove empty branch error suppression

                            // With branch tracing on, only direct S0 children whose SX holds an FC
                            // named BRANCH_TRACE count. The first one sets foundTrace and later
                            // ones give W6503. After a trace call the body may hold at most one
                            // more statement, an RT or a BK, or W6504 follows. With no trace call
                            // the body needs a DefensiveBranch marker, or W6505 is reported at the
                            // body's end line.
                            if (bAssertTrace)
                            {
                                // detect optional branch trace statement
                                foreach (var it in el.Elements("S0"))
                                {
                                    if (it.Element("SX").Element("FC") != null && it.Element("SX").Element("FC").Element("ID").Value.Equals("BRANCH_TRACE"))
                                    {
                                        nLineNumber = XmlRequestPort.GetInputLineByElement(it);
                                        if (!foundTrace)
                                        {
                                            foundTrace = true;
                                        }
                                        else
                                        {
                                            Warnings.AddItem(new ReportItem(6503, nLineNumber, String.Format("redundant BRANCH_TRACE() statement"), false));
                                            Warnings.AddItem(String.Format("W6503 at line {0}: redundant BRANCH_TRACE() statement", nLineNumber));
                                        }

                                        // detect optional empty branch backdoor statement
                                        if (it.ElementsAfterSelf().Count() > 0)
                                        {
                                            if (it.ElementsAfterSelf().Count() > 1 || (it.ElementsAfterSelf("RT").Count() == 0 && it.ElementsAfterSelf("BK").Count() == 0))
                                            {
                                                Warnings.AddItem(new ReportItem(6504, nLineNumber, String.Format("statement after BRANCH_TRACE() shall be return or break only"), false));
                                                Warnings.AddItem(String.Format("W6504 at line {0}: statement after BRANCH_TRACE() shall be return or break only", nLineNumber));
                                            }
                                        }
                                    }
                                }

                                if (!foundTrace)
                                {
                                    if (el.Elements("DefensiveBranch").Count() == 0)
                                    {
                                        Warnings.AddItem(new ReportItem(6505, lineEnd, String.Format("missing BRANCH_TRACE() statement (put /*<DefensiveBranch/>*/ in branch body to disable warning)"), false));
                                        Warnings.AddItem(String.Format("W6505 at line {0}: missing BRANCH_TRACE() statement (put /*<DefensiveBranch/>*/ in branch body to disable warning)", lineEnd));
                                    }
                                    // The DefensiveBranch marker is removed here only on this
                                    // path; the final cleanup removes any that remain.
                                    el.Elements("DefensiveBranch").Remove(); // remove traceability requirement suppression
                                }
                            }
                            // Untraced branches are recorded whenever the module database is being
                            // updated, whether or not tracing rules are on. A ModuleFunction entry
                            // is created on first use with its four empty child lists.
                            if (mTrafoObject.mUpdateModuleDatabase && !foundTrace)
                            {
                                XElement userAssertTree = mTrafoObject.currModuleDatabaseRef.Root.Descendants("UserImplementation").First();

                                var findFunc = from o in userAssertTree.Descendants("ModuleFunction") where o.Attribute("name").Value.Equals(function) select o;
                                XElement currFunc = null;
                                if (findFunc.Count() == 0)
                                {
                                    currFunc = new XElement("ModuleFunction"
                                        , new XAttribute("name", function)
                                        , new XElement("TracedBranches")
                                        , new XElement("UntracedBranches")
                                        , new XElement("DebugAssertions")
                                        , new XElement("FailsafeAssertions"));

                                    userAssertTree.Add(currFunc);
                                }
                                else
                                {
                                    currFunc = findFunc.First();
                                }

                                // add branch untraced branch entry
                                currFunc.Element("UntracedBranches").Add(new XElement("CodeBranch"
                                    , new XAttribute("start", lineBegin.ToString())
                                    , new XAttribute("end", lineEnd.ToString())));
                            }
                        }

                        // RULE: the return statement may not be used in an subexpression
                        if (elementName.Equals("RT"))
                        {
                            // W6515 when any element under the return's SX is not RB, SX, ID, MVA
                            // or a literal, which means it is an operator or a call.
                            bool valid = true;
                            foreach (var it in el.Element("SX").Descendants())
                            {
                                if (!System.Text.RegularExpressions.Regex.IsMatch(it.Name.ToString(), "^(RB|SX|ID|L|B|D|X|F|MVA)$"))
                                    valid = false;
                            }
                            if (!valid)
                            {
                                Warnings.AddItem(new ReportItem(6515, nLineNumber, String.Format("operator or function call in return statement expression (use local return variable to disable warning)"), false));
                                Warnings.AddItem(String.Format("W6515 at line {0}: operator or function call in return statement expression (use local return variable to disable warning)", nLineNumber));
                            }
                        }

                        // RULE: disable mixing of identifiers that may become emited with other macro command prefixes
                        if (elementName.Equals("ID"))
                        {
                            // The assert and failsafe macro names may appear only as a PFC call
                            // that forms a whole S0 statement, or T6003 follows. The call's first
                            // CX sibling must have exactly one child element and that child must
                            // be an ID, or T6004 follows. The assertion records below read their
                            // id from the second ID under the PFC, which this rule expects to be
                            // that argument.
                            if (Regex.IsMatch(el.Value, @"^(_(DEBUG|FAILSAFE)_ASSERT_|(DEBUG|FAILSAFE)_ASSERT|FAILSAFE|_FAILSAFE_)$"))
                            {
                                if (!el.Parent.Name.ToString().Equals("PFC") ||
                                    !el.Parent.Parent.Name.ToString().Equals("SX") ||
                                    !el.Parent.Parent.Parent.Name.ToString().Equals("S0"))
                                {
                                    // error illegal use of macro identifier without call
                                    Errors.AddItem(new ReportItem(6003, nLineNumber, String.Format("invalid use of macro '{0}()' in subexpression", el.Value), false));
                                    Errors.AddItem(String.Format("T6003 at line {0}: invalid use of macro '{1}()' in subexpression", nLineNumber, el.Value));
                                    bSuccess = false;
                                }
                                if (el.ElementsAfterSelf("CX").Count() == 0
                                    || el.ElementsAfterSelf("CX").First().Elements().Count() > 1
                                    || el.ElementsAfterSelf("CX").First().Elements("ID").Count() == 0)
                                {
                                    // error illegal macro call for first expression must be an identifier
                                    Errors.AddItem(new ReportItem(6004, nLineNumber, String.Format("first argument of macro '{0}()' must be an identifier", el.Value), false));
                                    Errors.AddItem(String.Format("T6004 at line {0}: first argument of macro '{1}()' must be an identifier", nLineNumber, el.Value));
                                    bSuccess = false;
                                }
                            }

                            // detect optional branch trace statement
                            if (el.Value.Equals("BRANCH_TRACE"))
                            {
                                // For each BRANCH_TRACE identifier, the branch is the parent of
                                // its nearest S0 ancestor, and the function is the nearest VB
                                // ancestor, otherwise the nearest FB. The line range is worked out
                                // as for untraced branches, and the entry is stored under
                                // TracedBranches with the next traceId.
                                if (mTrafoObject.mUpdateModuleDatabase)
                                {
                                    string function = el.Ancestors("VB").Concat(el.Ancestors("FB")).First().ElementsBeforeSelf("ID").First().Value;
                                    XElement currBranch = el.Ancestors("S0").First().Parent;

                                    int lineBegin = XmlRequestPort.GetInputLineByElement(currBranch);
                                    int lineEnd = lineBegin;
                                    if (currBranch.Nodes().Count() > 0)
                                    {
                                        foreach (var node in currBranch.DescendantNodes())
                                        {
                                            if (node.NodeType == XmlNodeType.Comment)
                                                Int32.TryParse(((System.Xml.Linq.XComment)node).Value, out lineEnd);
                                        };
                                    }

                                    XElement userAssertTree = mTrafoObject.currModuleDatabaseRef.Root.Descendants("UserImplementation").First();

                                    var findFunc = from o in userAssertTree.Descendants("ModuleFunction") where o.Attribute("name").Value.Equals(function) select o;
                                    XElement currFunc = null;
                                    if (findFunc.Count() == 0)
                                    {
                                        currFunc = new XElement("ModuleFunction"
                                            , new XAttribute("name", function)
                                            , new XElement("TracedBranches")
                                            , new XElement("UntracedBranches")
                                            , new XElement("DebugAssertions")
                                            , new XElement("FailsafeAssertions"));

                                        userAssertTree.Add(currFunc);
                                    }
                                    else
                                    {
                                        currFunc = findFunc.First();
                                    }

                                    traceId++;
                                    currFunc.Element("TracedBranches").Add(new XElement("CodeBranch"
                                        , new XAttribute("id", traceId)
                                        , new XAttribute("start", lineBegin.ToString())
                                        , new XAttribute("end", lineEnd.ToString())));
                                }
                            }
                        }

                        // RULE: the etc shall only be used in arithmetic expression operands context >1C+(2A). ...
                        if (elementName.Equals("ETC"))
                        {
                            // detect redundant ETC within ETC chains ...
                            if (el.ElementsAfterSelf().First().Name.ToString().Equals("ETC"))
                            {
                                // Two ETC siblings in a row give T6014 and end DoProcess at once
                                // with false, before the later rules, the analyses and output
                                // storage.
                                nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                                Errors.AddItem(new ReportItem(6014, nLineNumber, String.Format("redundant use of '() operator'"), false));
                                Errors.AddItem(String.Format("T6014 at line {0}: redundant use of '() operator'", nLineNumber));

                                // return bail out for missing XElement assertions (replaced to ETC instruction)
                                return (false);
                            }

                            {
                                // xtrem lists the siblings after the ETC in reverse, so xtrem[0]
                                // is the last sibling and, with two siblings, xtrem[1] is the one
                                // right after the ETC. Accepted: one sibling that is B, D, X or
                                // ID, or two siblings where the first is SUB or the last is B, D,
                                // X or ID. Anything else gives T6021 and ends DoProcess with
                                // false, unless the sibling right after the ETC is an RB. Example:
                                // ETC, SUB, D passes; ETC, ID, MVA, ID fails.
                                XElement[] xtrem = el.ElementsAfterSelf().Reverse().ToArray();
                                int len = xtrem.Count();
                                if (len <= 0 || len > 2 || (len != 2 || !xtrem[1].Name.ToString().Equals("SUB")) && !Regex.IsMatch(xtrem[0].Name.ToString(), @"^(B|D|X|ID)$"))
                                {
                                    if (!el.ElementsAfterSelf().First().Name.ToString().Equals("RB")) // exception
                                    {
                                        nLineNumber = XmlRequestPort.GetInputLineByElement(el);
                                        Errors.AddItem(new ReportItem(6021, nLineNumber, String.Format("missing '() parenthesis' after potentially ambiguous use of '() operator'"), false));
                                        Errors.AddItem(String.Format("T6021 at line {0}: missing '() parenthesis' after potentially ambiguous use of '() operator'", nLineNumber));

                                        // return bail out for missing XElement assertions (replaced to ETC instruction)
                                        return (false);
                                    }
                                }
                            }
                        }

                        // RULE: warn when explicit constant division by zero occours (flag anomaly)
                        if (elementName.Equals("DIV") || elementName.Equals("MOD"))
                        {
                            // Follows the right operand through, in this order, an RB, an ETC,
                            // another RB and a leading SUB, each step optional. A D or X literal
                            // whose v parses to 0 then gives T6002 at the operator's line.
                            // Example: an RB whose inner list starts with SUB followed by D v="0"
                            // is caught; an ID divisor is not checked.
                            XElement xtrem = el.ElementsAfterSelf().First();
                            if (xtrem.Name.ToString().Equals("RB"))
                            {
                                xtrem = xtrem.Elements().First().Elements().First();
                            }
                            if (xtrem.Name.ToString().Equals("ETC"))
                            {
                                xtrem = xtrem.ElementsAfterSelf().First();
                            }
                            if (xtrem.Name.ToString().Equals("RB"))
                            {
                                xtrem = xtrem.Elements().First().Elements().First();
                            }
                            if (xtrem.Name.ToString().Equals("SUB"))
                            {
                                xtrem = xtrem.ElementsAfterSelf().First();
                            }
                            if (xtrem.Name.ToString().Equals("D") || xtrem.Name.ToString().Equals("X"))
                            {
                                int value = 0;
                                if (Int32.TryParse(xtrem.Attribute("v").Value, out value) && value == 0)
                                {
                                    // error integer division by zero
                                    Errors.AddItem(new ReportItem(6002, nLineNumber, String.Format("undefined integer division/modulo by zero operation"), false));
                                    Errors.AddItem(String.Format("T6002 at line {0}: undefined integer division/modulo by zero operation", nLineNumber));
                                    bSuccess = false;
                                }
                            }
                        }

                        // RULE: shift operands must be constant or bounded by modulo
                        if (elementName.Equals("BLS") || elementName.Equals("BRS"))
                        {
                            // A shift amount that IsNonConstantExpressionTree reports as constant
                            // passes. Otherwise the amount must be an RB; after unwrapping nested
                            // single RB wrappers, its inner list must start with an ID or RB
                            // followed by MOD and a literal from 1 to 32. Anything else gives
                            // W6514. Example: RB holding ID, MOD, D v="32" passes; with v="64", or
                            // with a bare ID as the amount, it warns.
                            XElement xtrem = el.ElementsAfterSelf().First();
                            if (xtrem.Name.ToString().Equals("ETC"))
                            {
                                xtrem = xtrem.ElementsAfterSelf().First();
                            }

                            if (IsNonConstantExpressionTree(xtrem))
                            {
                                bool foundMod32 = false;

                                if (xtrem.Name.ToString().Equals("RB"))
                                {
                                    while (xtrem.Elements().First().Elements().Count() == 1 && xtrem.Elements().First().Element("RB") != null)
                                    {
                                        xtrem = xtrem.Elements().First().Element("RB");
                                    }

                                    xtrem = xtrem.Elements().First().Elements().First();

                                    if (xtrem.Name.ToString().Equals("ID") ||
                                        xtrem.Name.ToString().Equals("RB"))
                                    {
                                        if (xtrem.ElementsAfterSelf().Count() >= 2)
                                        {
                                            xtrem = xtrem.ElementsAfterSelf().First();
                                            if (xtrem.Name.ToString().Equals("MOD"))
                                            {
                                                xtrem = xtrem.ElementsAfterSelf().First();
                                                long value = IsUnsignedIntegerLiteralWithOptionalCastsAndParenthesis(xtrem);
                                                if (value > 0 && value <= 32)
                                                {
                                                    foundMod32 = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (!foundMod32)
                                {
                                    Warnings.AddItem(new ReportItem(6514, nLineNumber, String.Format("potential non-safe use of shift operator may lead to undefined behavior (use safe SHR/SHL shift helpers or bound shift operand by modulo to disable warning)"), false));
                                    Warnings.AddItem(String.Format("W6514 at line {0}: potential non-safe use of shift operator may lead to undefined behavior (use safe SHR/SHL shift helpers or bound shift operand by modulo to disable warning)", nLineNumber));
                                }
                            }
                        }

                        // RULE 32: use of logical operators with possible usage violation patterns
                        if (elementName.Equals("LAN") || elementName.Equals("LOR"))
                        {
                            // LAN and LOR map to && and || in the message text. They are T6022
                            // errors that fail the run unless the
                            // EnableNonStandardLogicalOperators marker was present, in which case
                            // they are W6545 warnings.
                            string elementName2 = "";
                            if (elementName.Equals("LAN"))
                            {
                                elementName2 = "&&";
                            }
                            else
                            {
                                elementName2 = "||";
                            }

                            if (bNonStandardLogicalFuncs)
                            {
                                Warnings.AddItem(new ReportItem(6545, nLineNumber, String.Format("use of logical operator '{0}' with non-standard evaluation behavior (use safe AND/OR helpers or prove absence of side-effects in right-hand side operand expression)", elementName2), false));
                                Warnings.AddItem(String.Format("W6545 at line {0}:use of logical operator '{1}' with non-standard evaluation behavior (use safe AND/OR helpers or prove absence of side-effects in right-hand side operand expression)", nLineNumber, elementName2));
                            }
                            else
                            {
                                Errors.AddItem(new ReportItem(6022, nLineNumber, String.Format("not allowed use of logical operator '{0}' with non-standard evaluation behavior (use safe AND/OR helpers or allow operator use with module-level switch /*<EnableNonStandardLogicalOperators/>*/)", elementName2), false));
                                Errors.AddItem(String.Format("T6022 at line {0}: not allowed use of logical operator '{1}' with non-standard evaluation behavior (use safe AND/OR helpers or allow operator use with module-level switch /*<EnableNonStandardLogicalOperators/>*/)", nLineNumber, elementName2));
                                bSuccess = false;
                            }
                        }

                        // record assertions in module database
                        if (elementName.Equals("PFC")) // macro call
                        {
                            // FAILSAFE_ASSERT and DEBUG_ASSERT calls are listed per function in
                            // the module database with their id and line. The id is read from the
                            // second ID under the PFC. findFunc is a deferred query, so the
                            // First() calls below also find an entry created by the Add just
                            // before them.
                            if (el.Element("ID").Value.Equals("FAILSAFE_ASSERT") || el.Element("ID").Value.Equals("DEBUG_ASSERT"))
                            {
                                // assertion detected - store information and attributions (step and line number) in module database here
                                string function = el.Ancestors("VB").Concat(el.Ancestors("FB")).First().ElementsBeforeSelf("ID").First().Value;
                                if (mTrafoObject.mUpdateModuleDatabase)
                                {
                                    XElement userAssertTree = mTrafoObject.currModuleDatabaseRef.Root.Descendants("UserImplementation").First();

                                    var findFunc = from o in userAssertTree.Descendants("ModuleFunction") where o.Attribute("name").Value.Equals(function) select o;
                                    if (findFunc.Count() == 0)
                                    {
                                        XElement tmpFunc = new XElement("ModuleFunction"
                                            , new XAttribute("name", function)
                                            , new XElement("TracedBranches")
                                            , new XElement("UntracedBranches")
                                            , new XElement("DebugAssertions")
                                            , new XElement("FailsafeAssertions"));

                                        userAssertTree.Add(tmpFunc);
                                    }

                                    if (el.Element("ID").Value.Equals("FAILSAFE_ASSERT"))
                                    {
                                        findFunc.First().Element("FailsafeAssertions").Add(new XElement("AssertStatement"
                                            , new XAttribute("id", el.Descendants("ID").ToArray()[1].Value)
                                            , new XAttribute("line", String.Format("{0}", nLineNumber))));
                                    }

                                    if (el.Element("ID").Value.Equals("DEBUG_ASSERT"))
                                    {
                                        findFunc.First().Element("DebugAssertions").Add(new XElement("AssertStatement"
                                            , new XAttribute("id", el.Descendants("ID").ToArray()[1].Value)
                                            , new XAttribute("line", String.Format("{0}", nLineNumber))));
                                    }
                                }
                            }
                        }

                        // RULE: detect illegal F32 constant expressions that cannot be handled by the compiler
                        if (elementName.Equals("F"))
                        {
                            // Float literals must carry an f or F suffix, read from the s
                            // attribute. Any other suffix gives T6017 and fails the run.
                            string value = el.Attribute("s").Value;
                            if (!value.Equals("f") && !value.Equals("F"))
                            {
                                Errors.AddItem(new ReportItem(6017, nLineNumber, String.Format("not allowed floating point literal '{0}' (decimal with type suffix 'F' or 'f' is allowed only)", el.Attribute("v").Value), false));
                                Errors.AddItem(String.Format("T6017 at line {0}: not allowed floating point literal '{1}'(decimal with type suffix 'F' or 'f' is allowed only)", nLineNumber, el.Attribute("v").Value));
                                bSuccess = false;
                            }
                        }
                    }

                    // run structure analysis
                    bSuccess &= ComplexityAnalysis(xml);
                    // ComplexityAnalysis always returns true, so this early return fires only when
                    // a check in the walk has already failed. The remaining analyses and the
                    // output ports are then skipped.
                    if (!bSuccess)
                    {
                        // bail out here
                        return (bSuccess);
                    }

                    // Adds the names marked pure in this document to mPureFunctions on the shared
                    // object before the control-flow and data-flow analyses run.
                    bSuccess &= PureUserFunctionsAnalysis(xml);

                    // run control flow anomaly analysis
                    bSuccess &= ControlFlowAnomalyAnalysis(xml);

                    // run data flow analysis
                    bSuccess &= DataFlowAnomalyAnalysis(xml);

                    // check statement expression for evaluation anomalies
                    foreach (var node in xml.Descendants())
                    {
                        // Counts FC calls under each S0, S2 or S3 whose callee IsPureFunction does
                        // not report as pure. More than one such call in one statement gives
                        // W6537. PFC macro calls are not counted.
                        string nodeName = node.Name.ToString();
                        if (nodeName.Equals("S0") || // expression statement
                            nodeName.Equals("S2") || // assignment statement
                            nodeName.Equals("S3"))   // assignment statement (implicit initializaion)
                        {
                            // detect unclear operator precedence (count function invocations ...)
                            // optimum: 0 or 1 function invocations
                            int functionCallsWithSideEffects = 0;
                            foreach (var it in node.Descendants("FC"))
                            {
                                if (!mTrafoObject.IsPureFunction(it.Element("ID").Value))
                                {
                                    functionCallsWithSideEffects++;
                                }
                            }
                            if (functionCallsWithSideEffects > 1)
                            {
                                nLineNumber = XmlRequestPort.GetInputLineByElement(node);
                                Warnings.AddItem(new ReportItem(6537, nLineNumber, String.Format("more than one impure function call in statement expression may lead to undefined behavior (break down statement or declare functions as pure)"), false));
                                Warnings.AddItem(String.Format("W6537 at line {0}: more than one impure function call in statement expression may lead to undefined behavior (break down statement or declare functions as pure)", nLineNumber));
                            }
                        }
                    }

                    // remove external marker tags used for note statements and analysis
                    xml.Descendants("IntentionallyEmpty").Remove(); // remove empty branch error suppression
                    // Strips every marker and flag element, including any the walk did not already
                    // remove, so none of them reaches the stored tree.
                    xml.Descendants("NOP").Remove(); // remove code branch under test statement
                    xml.Descendants("DefensiveBranch").Remove();
                    xml.Descendants("AssignedLater").Remove(); // remove read write error suppression of user-defined variable
                    xml.Descendants("EnableLambdaExpressions").Remove(); // remove flag for pure function check recursion
                    xml.Descendants("EnableCodedDebugTrace").Remove(); // remove flag for debug coded debug trace output
                    xml.Descendants("AllowRedundantTypecasts").Remove(); // remove flag for redundant type cast check
                    xml.Descendants("UseOptimizedCodedUInt32Ops").Remove();
                    xml.Descendants("DeclareSafeContext").Remove(); // remove flag for safe context declaration
                    xml.Descendants("DeclareNonSafeContext").Remove(); // remove flag for non-safe context declaration
                    xml.Descendants("CyclomaticComplexity").Remove();
                    xml.Descendants("HalsteadLength").Remove();
                    xml.Descendants("EnableSafeDatatypeAnalysis").Remove();
                    xml.Descendants("EnableSafeContextAnalysis").Remove();
                    xml.Descendants("LoopBound").Remove(); // remove while loop no runtime violation warning suppression
                    xml.Descendants("DisableWarning").Remove(); // remove warning filter pragma
                    xml.Descendants("PureFunction").Remove(); // remove pure function qualifiers
                }
            }
            catch (Exception e)
            {
                // Any exception in the steps above, for example from an expected child element
                // that is absent, becomes T1600 with the last element name and line recorded
                // during the walk. The output ports are not written.
                Trace.WriteLine(e.Message);

                Errors.AddItem(String.Format("T1600: internal transformation model error related to element {0} close to line {1}", elementName, nLineNumber));
                Errors.AddItem(new ReportItem(1600, nLineNumber, String.Format("internal transformation model error"), false));

                return false;
            }

            // The analysed tree goes to port 0. Port 1 gets a one-element Crossfeed document
            // carrying the root's crc32 attribute value. This line is outside the try block, so a
            // root without crc32 raises an exception here instead of T1600.
            XmlOut.StoreXmlData(xml);
            CrossfeedXmlOut.StoreXmlData(new XDocument(new XElement("Crossfeed", new XAttribute("crc32", xml.Root.Attribute("crc32").Value))));

            return bSuccess;
        }
    }
}
