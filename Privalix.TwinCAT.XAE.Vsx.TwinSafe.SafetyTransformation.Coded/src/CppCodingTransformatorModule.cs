/*
 * Turns the intermediate XML of a program into its coded XML: DoProcess copies the document from
 * the first request port, merges UDF elements from the second (crossfeed) port, runs five rewrites
 * in a fixed order and stores the result on the provide port. The rewrites lower for-loops and
 * switch statements to WL and IF blocks, check integer initialisers against their declared type
 * and split declarations, inline crossfeed definitions and decorate identifiers, replace literals
 * by deduplicated constants coded two ways as input*A+B, and duplicate top-level statements
 * between CC1 and CC2 markers while adding numbered prologue and epilogue markers. Floating-point
 * literals are converted by an external MSBuild run whose output file is read back. The fields i,
 * k, line and name carry state across the rewrites and are reset only by DoReinit; any exception
 * inside the rewrite sequence becomes error T1700.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using System;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Linq;
using System.Numerics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// CppCodingTransformatorModule implements a coding transformation from '_Intermediate_.xml' to '_Coded_.xml'
    /// </summary>
    public class CppCodingTransformatorModule : JoinModuleBase<IPipelineXmlData>
    {
        /// <summary>
        /// Shared singleton that supplies the module variable table, the per-body counter map, the
        /// MSBuild executable path and the selected platform toolset.
        /// </summary>
        CodingTransformationObject mTrafoObject;

        /// <summary>
        /// XmlIn port representing list of request ports \ref XmlRequestForwardPort
        /// connected to transformation steps in chronological order required by semantic information
        /// comprised by the data structures that are passed through the ports in the specific order
        /// </summary>
        public new XmlRequestForwardPort[] XmlIn = null;
        
        /// <summary>
        /// XmlOut port representing the \ref XmlProvidePort
        /// that holds the '_Coded_.xml' PLCopen XML with eventually transformed code
        /// </summary>
        public new XmlProvidePort XmlOut = null;

        /// <summary>
        /// Suffix counter appended to for-loop variable names; it keeps growing across calls until
        /// DoReinit, so every lowered loop in a run gets a distinct suffix.
        /// </summary>
        private uint i = 0u;
        /// <summary>
        /// Running index for the generated _cnst_val_ names; like i it is only reset by DoReinit.
        /// </summary>
        private uint k = 0u;
        /// <summary>
        /// Input line of the element last visited, used in error and warning messages and in the
        /// T1700 report when an exception escapes.
        /// </summary>
        private int line = 0;
        private string name = "";

        /// <summary>
        /// Coefficient and offset pairs for the two codings; every coded constant stores both
        /// input*A_cc1+B_cc1 and input*A_cc2+B_cc2.
        /// </summary>
        private long A_cc1 = 42701;
        private long A_cc2 = -42703;
        private long B_cc1 = 42698;
        private long B_cc2 = -42699;

        /// <summary>
        /// Constructor of CppCodingTransformatorModule instance
        /// Implements List initialization of M request port and 1 provide port of type IIntermediateXmlData
        /// </summary>
        /// <param name="name">Name of the module</param>
        /// <param name="list">Object parameter list</param>
        public CppCodingTransformatorModule(string name, params object[] list)
            : base(name, list)
        {
            // Allocates exactly two request ports: [0] delivers the intermediate document to
            // transform, [1] the crossfeed document with definitions, UDFs and a crc32.
            mTrafoObject = CodingTransformationObject.Instance;
            RPort = new XmlRequestForwardPort[2];
            PPort = new XmlProvidePort(this);
            
            for (int m = 0; m < 2; m++)
            {
                RPort[m] = new XmlRequestForwardPort(this);
            }

            // XmlIn and XmlOut are typed aliases of the base class port fields, so both names
            // refer to the same port objects.
            XmlIn = (XmlRequestForwardPort[])RPort;
            XmlOut = (XmlProvidePort)PPort;
        }
        
        /// <summary>
        /// Reimplements JoinModuleBase::DoInit
        /// Setups prerequisites before stream processing starts.
        /// </summary>
        /// <returns>true on success</returns>
        public override bool DoInit()
        {
            return true;
        }
        
        /// <summary>
        /// Reimplements JoinModuleBase::DoReinit
        /// To be able to reinitialize before stream processing starts,
        /// reset any internal variables that may have changed during \ref DoProcess or \ref DoPeekProcess .
        /// </summary>
        /// <returns>true on success, otherwise request stops</returns>
        public override bool DoReinit()
        {
            // Only these four counters and trackers are reset; the coding constants and the shared
            // transformation object keep their values.
            i = 0u;
            k = 0u;
            line = 0;
            name = "";
            return true;
        }
        
        /// <summary>
        /// Reimplements JoinModuleBase::DoCleanup
        /// Reset any prerequisites before stream processing ends
        /// </summary>
        public override void DoCleanup()
        {
        }
        
        /// <summary>
        /// The int operand is widened to long before multiplying, so no 32-bit overflow occurs; for
        /// input 3 the result is 3*42701+42698 = 170801.
        /// </summary>
        private long GetCodedValue_INT32_CC1(int input)
        {
            return input * A_cc1 + B_cc1;
        }

        /// <summary>
        /// Same coding as the INT32 variant but takes the raw unsigned value, used for values of
        /// 0x80000000 and above and for float bit patterns, which would turn negative as int.
        /// </summary>
        private long GetCodedValue_UINT32_CC1(uint input)
        {
            return input * A_cc1 + B_cc1;
        }

        /// <summary>
        /// Second coding with negative coefficient and offset; for input 3 it yields
        /// 3*(-42703)+(-42699) = -170808.
        /// </summary>
        private long GetCodedValue_INT32_CC2(int input)
        {
            return input * A_cc2 + B_cc2;
        }

        private long GetCodedValue_UINT32_CC2(uint input)
        {
            return input * A_cc2 + B_cc2;
        }

        /// <summary>
        /// Adds both coded values, subtracts one and halves with C# truncating long division.
        /// </summary>
        private long GetDecodedValue_INT32(long z_cc1, long z_cc2)
        {
            return (z_cc1 + z_cc2 - 1) / 2;
        }


        public static bool IsAllowedTypename(string str)
        {
            // Accepts an optional "safe" prefix followed by BOOL, FLOAT32, REAL, or an optionally
            // U-prefixed INT8, INT16, INT32, INT, SINT or DINT; for example "safeUDINT" matches
            // while "LINT" or "UINT64" do not.
            Regex r = new Regex(@"^(safe)?(BOOL|U?(INT(8|16|32)|(S|D)?INT)|FLOAT32|REAL)$");
            return r.IsMatch(str);
        }

        private void TransformControlStructures(XDocument xml)
        {
            // Each FL element is expected to have four children in order: initialiser, condition,
            // step and body; the loop is rewritten in place into a WL with condition and body.
            foreach (XElement el in xml.Descendants("FL"))
            {
                line = XmlRequestPort.GetInputLineByElement(el, 0);
                name = el.Name.ToString();

                // Children are snapshotted into an array because the loop below removes and moves
                // them while still indexing into the original positions.
                XElement[] nd = el.Elements().ToArray();
                el.Name = "WL";
                // When the initialiser is a declaration, every ID in the loop equal to the
                // declared name gets the current value of i appended, e.g. variable n in the third
                // lowered loop of a run becomes n2, keeping loop variables of different loops
                // distinct.
                if (nd[0].Name.ToString().Equals("S1") || nd[0].Name.ToString().Equals("S3"))
                {
                    string id_str = nd[0].Element("ID").Value.ToString();
                    foreach (XElement e in el.Descendants("ID"))
                    {
                        if (e.Value.ToString().Equals(id_str))
                        {
                            e.Value = string.Format("{0}{1}", id_str, i);
                        }
                    }
                }

                // LINQ to XML clones an element that already has a parent when it is added
                // elsewhere, so this inserts a copy of the initialiser before the loop and the
                // Remove below drops the original; an initialiser with an empty SX is simply
                // dropped.
                if (nd[0].Element("SX").HasElements)
                {
                    el.AddBeforeSelf(nd[0]);
                }

                nd[0].Remove();
                // An empty condition is replaced by a constant L element with val 1 so the
                // resulting WL always has a condition.
                if (!nd[1].HasElements)
                {
                    nd[1].Add(new XElement("L", new XAttribute("val", "1")));
                }

                // The step is only kept when the for-loop actually has a step statement.
                if (nd[2].HasElements)
                {
                    // The step is cloned to the end of the body, so it runs after each iteration;
                    // the original slot is removed next in every case.
                    nd[3].Add(nd[2]);
                }

                nd[2].Remove();

                ++i;
            }

            // Second pass over all elements lowers switch statements: SW becomes an IF whose cases
            // turn into a chain of nested IF blocks in their else branches, with BK children
            // removed.
            foreach (XElement el in xml.Descendants())
            {
                line = XmlRequestPort.GetInputLineByElement(el, 0);
                name = el.Name.ToString();
                
                if (name.Equals("SW"))
                {
                    el.Name = "IF";
                    // For every case after the first, the case CX becomes a comparison of a copy
                    // of the switch expression with the case value, (RB switchCX) CEQ (RB caseCX),
                    // and is renamed to BX so it works as an IF condition.
                    foreach (XElement case_el in el.Elements("CS").Skip(1))
                    {
                        case_el.Element("CX").ReplaceAll(
                            new XElement("RB", el.Element("CX")),
                            new XElement("CEQ"),
                            new XElement("RB", case_el.Element("CX"))
                        );

                        case_el.Element("CX").Name = "BX";
                    }
                    
                    // The switch's own CX is turned into the comparison against the first case's
                    // value, so the first case becomes the positive branch of the outer IF.
                    el.Element("CX").ReplaceAll(
                        new XElement("RB", el.Element("CX")),
                        new XElement("CEQ"),
                        new XElement("RB", el.Element("CS").Element("CX"))
                        );

                    el.Element("CX").Name = "BX";

                    // The first case body replaces the whole CS content; its BK child is removed
                    // and the element becomes the IF's BB branch.
                    el.Element("CS").ReplaceAll(el.Element("CS").Element("AB").Nodes());
                    el.Element("CS").Element("BK").Remove();
                    el.Element("CS").Name = "BB";
                }
                else if (name.Equals("CS"))
                {
                    // A later case becomes an EL marker followed by a BB that contains a new IF
                    // holding this case's condition and body plus every sibling that followed it,
                    // giving nested else-if blocks.
                    el.Name = "EL";
                    el.Element("AB").Element("BK").Remove();
                    el.Element("AB").Name = "BB";

                    // Following siblings are copied to a list and detached first; detached nodes
                    // move into the new IF without cloning, while the case's own nodes are cloned
                    // and then cleared from the EL.
                    var remain = new List<XNode>(el.NodesAfterSelf());
                    el.NodesAfterSelf().Remove();
                    el.AddAfterSelf(new XElement("BB", new XElement("IF", el.Nodes(), remain)));
                    el.RemoveNodes();
                }
                else if (name.Equals("DF"))
                {
                    // A default label becomes an empty EL followed by a BB holding the default
                    // body with its AB wrapper and BK removed.
                    el.AddBeforeSelf(new XElement("EL"));

                    el.Name = "BB";
                    el.Element("AB").AddBeforeSelf(el.Element("AB").Nodes());
                    el.Element("AB").Remove();
                    el.Element("BK").Remove();
                }
            }
        }

        /// <summary>
        /// Returns false when any integer initialiser is out of range or has the wrong U suffix;
        /// errors are recorded but processing continues so all of them are reported.
        /// </summary>
        private bool TransformSinglelineStatements(XDocument xml) 
        {
            bool ok = true;
            // Only the first top-level S1 declaring SAFETY_PROJECT_FCS is removed; the break also
            // avoids continuing to enumerate a sequence after removing from it.
            foreach (var statement in xml.Root.Elements("S1")) {
                if (statement.Element("ID").Value.Equals("SAFETY_PROJECT_FCS")) {
                    statement.Remove();
                    break;
                }

            }

            // S3 declarations with initialiser and S2 assignments are checked only when their SX
            // is a single literal or a literal preceded by one other element such as SUB.
            foreach (XElement sel in xml.Descendants("S3").Concat(xml.Descendants("S2")))
            {
                line = XmlRequestPort.GetInputLineByElement(sel, 0);
                string str_suffix = "";
                long nConstVal = 0x100000000;
                // The initial 0x100000000 is always overwritten, since any literal other than B, D
                // or X skips the statement via continue.
                if (sel.Element("SX").Elements().Count() <= 2)
                {
                    XElement literal = sel.Element("SX").Elements().Last();
                    switch (literal.Name.ToString())
                    {
                        case "B":
                            nConstVal = Convert.ToInt64(literal.Attribute("v").Value, 2);
                            break;
                        case "D":
                            nConstVal = Convert.ToInt64(literal.Attribute("v").Value, 10);
                            break;
                        case "X":
                            nConstVal = Convert.ToInt64(literal.Attribute("v").Value, 16);
                            break;
                        default:
                            continue;
                    }

                    // negative literal
                    if (sel.Element("SX").Elements().Count() > 1)
                    {
                        // A two-element SX counts as a negative literal only when exactly one of
                        // its elements is SUB; any other prefix leaves the statement unchecked.
                        if (sel.Element("SX").Elements("SUB").Count() != 1)
                        {
                            continue;
                        }

                        nConstVal = -nConstVal;
                    }

                    if (literal.Attribute("s") != null)
                    {
                        str_suffix = literal.Attribute("s").Value;
                    }

                    // The type comes from the S3 type attribute or, for S2, from the module
                    // variable table keyed by the raw identifier; if neither applies type stays
                    // empty and the default case skips the statement.
                    bool outOfRange = false;
                    string type = "";
                    if (sel.Name.ToString().Equals("S3"))
                    {
                        type = sel.Attribute("type").Value;
                    }
                    else if (mTrafoObject.mModuleVariables.ContainsKey(sel.Element("ID").Value))
                    {
                        type = mTrafoObject.mModuleVariables[sel.Element("ID").Value].Item1;
                    }

                    // Range check per declared width, e.g. a safeUSINT initialised with -1 or 256
                    // is out of range, while 255 passes; types not listed, such as BOOL or
                    // FLOAT32, are skipped.
                    switch (type)
                    {
                        case "safeUINT8":
                        case "safeUSINT":
                        case "UINT8":
                        case "USINT":
                            outOfRange = nConstVal < 0 || nConstVal > 255;
                            break;
                        case "safeINT8":
                        case "safeSINT":
                        case "INT8":
                        case "SINT":
                            outOfRange = nConstVal < -128 || nConstVal > 127;
                            break;
                        case "safeUINT":
                        case "UINT":
                        case "safeUINT16":
                        case "UINT16":
                            outOfRange = nConstVal < 0 || nConstVal > 65535;
                            break;
                        case "safeINT16":
                        case "INT16":
                        case "safeINT":
                        case "INT":
                            outOfRange = nConstVal < -32768 || nConstVal > 32767;
                            break;
                        case "safeUDINT":
                        case "UDINT":
                        case "safeUINT32":
                        case "UINT32":
                            outOfRange = nConstVal < 0 || nConstVal > 4294967295;
                            break;
                        case "safeINT32":
                        case "INT32":
                        case "safeDINT":
                        case "DINT":
                            outOfRange = nConstVal < -2147483648 || nConstVal > 2147483647;
                            break;
                        default:
                            continue;
                    }

                    if (outOfRange)
                    {
                        string sMsg = string.Format("T7002 at line {2}: integer literal {0} does not fit {1} type range", nConstVal, type, line);
                        Errors.AddItem(sMsg);
                        Errors.AddItem(new ReportItem(7002, line, string.Format("integer literal {0} does not fit {1} type range", nConstVal, type), false));
                        ok = false;
                    }
                    else
                    {
                        // Signed types reject a U or u suffix (T7004) and unsigned types require
                        // one (T7003); the literal's own s attribute is the only source of the
                        // suffix.
                        switch (type)
                        {
                            case "safeINT8":
                            case "safeSINT":
                            case "safeDINT":
                            case "INT8":
                            case "SINT":
                            case "DINT":
                            case "safeINT16":
                            case "safeINT32":
                            case "safeINT":
                            case "INT16":
                            case "INT32":
                            case "INT":
                                if (str_suffix.Equals("U") || str_suffix.Equals("u"))
                                {
                                    string sMsg = string.Format("T7004 at line {0}: initialization of {1} variable by constant literal with suffix 'U' or 'u'", line, type);
                                    Errors.AddItem(sMsg);
                                    Errors.AddItem(new ReportItem(7004, line, string.Format("initialization of {0} variable by constant literal with suffix 'U' or 'u'", type), false));
                                    ok = false;
                                }
                                break;
                            case "safeUINT":
                            case "UINT":
                            case "safeUINT8":
                            case "safeUSINT":
                            case "safeUDINT":
                            case "UINT8":
                            case "USINT":
                            case "UDINT":
                            case "safeUINT16":
                            case "safeUINT32":
                            case "UINT16":
                            case "UINT32":
                                if (!str_suffix.Equals("U") && !str_suffix.Equals("u"))
                                {
                                    string sMsg = string.Format("T7003 at line {0}: missing constant literal suffix 'U' or 'u' for initialization of {1} variable", line, type);
                                    Errors.AddItem(sMsg);
                                    Errors.AddItem(new ReportItem(7003, line, string.Format("missing constant literal suffix 'U' or 'u' for initialization of {0} variable", type), false));
                                    ok = false;
                                }
                                break;
                        }

                        // ok is cumulative, so once any earlier statement failed no further
                        // literals are wrapped; otherwise every type narrower or other than the
                        // 32-bit ones gets its SX wrapped as SX(ETC type, RB(old SX)).
                        if (ok && !Regex.IsMatch(type, @"^(safe)?(U)?(DINT|INT32)$"))
                        {
                            sel.Element("SX").ReplaceWith(new XElement("SX", new XElement("RB", sel.Element("SX"))));
                            sel.Element("SX").AddFirst(new XElement("ETC", new XAttribute("type", type)));
                        }
                    }
                }
            }

            // Each S3 is split into an S1 declaration without initialiser followed by an S2
            // assignment holding the initialiser.
            foreach (XElement el in xml.Descendants("S3"))
            {
                line = XmlRequestPort.GetInputLineByElement(el, 0);
                name = el.Name.ToString();

                // The clone is inserted right after el, so ElementsAfterSelf First finds it; it
                // loses all attributes, including type, and is renamed S2 before the traversal
                // reaches it, so it is not split again.
                el.AddAfterSelf(new XElement(el));
                el.Name = "S1";
                el.Element("SX").Remove();
                el.ElementsAfterSelf("S3").First().RemoveAttributes();
                el.ElementsAfterSelf("S3").First().Name = "S2";
            }

            return ok;
        }
        
        /// <summary>
        /// First inlines crossfeed DEFN values in place of matching identifiers, then renames every
        /// remaining identifier.
        /// </summary>
        private void TransformIndentifiers(XDocument xml,XDocument crossfeed)
        {
            List<XElement> remain = new List<XElement>();
            // Quadratic match: every DEFN is compared against every ID of the document by exact
            // value.
            foreach (XElement defn in crossfeed.Root.Descendants("DEFN"))
            {
                foreach (XElement id in xml.Descendants("ID"))
                {
                    if (defn.Element("ID").Value.Equals(id.Value))
                    {
                        // Works on a copy of the definition value; an RB wrapping an EX is
                        // unwrapped so the inserted elements are the expression itself.
                        XElement vl = new XElement(defn.Element("VL"));
                        if (vl.Element("RB") != null && vl.Element("RB").Element("EX") != null)
                        {
                            vl = vl.Element("RB").Element("EX");
                        }

                        if (defn.Descendants("ETC").Count() > 0) // is enumerator 
                        {
                            string xtension = "";
                            if (id.Ancestors("BX").Count() > 0 || defn.Ancestors("CX").Count() > 0) // enumerator used in expression -> add context
                            {
                                xtension = "CX";
                            }
                            else if (id.Ancestors("SX").Count() > 0) // enumerator used in statement -> add context
                            {
                                xtension = "SX";
                            }

                            // For enumerator values the elements after ETC are wrapped into RB(CX
                            // or SX) chosen by the usage context, and everything after that new RB
                            // is removed.
                            vl.Element("ETC").AddAfterSelf(
                                new XElement("RB", new XElement(xtension, vl.Element("ETC").ElementsAfterSelf()))
                            );
                            vl.Element("RB").ElementsAfterSelf().Remove();
                        }

                        // The inlined value is wrapped in RB with CX or SX matching the parent of
                        // the identifier, so it stays a parenthesised sub-expression of the right
                        // kind; in other positions its elements are inserted bare.
                        if (id.Parent.Name.ToString().Equals("BX") || id.Parent.Name.ToString().Equals("CX"))
                        {
                            id.AddBeforeSelf(new XElement("RB", new XElement("CX", vl.Elements())));
                        }
                        else if (id.Parent.Name.ToString().Equals("SX"))
                        {
                            id.AddBeforeSelf(new XElement("RB", new XElement("SX", vl.Elements())));
                        }
                        else
                        {
                            id.AddBeforeSelf(vl.Elements());
                        }

                        // Matched IDs are collected and removed only after both loops, since
                        // removing them while Descendants is being enumerated would disturb the
                        // enumeration.
                        remain.Add(id);
                    }
                }
            }

            foreach (XElement el in remain)
            {
                el.Remove();
            }

            foreach (XElement el in xml.Descendants("ID"))
            {
                line = XmlRequestPort.GetInputLineByElement(el, 0);
                name = el.Name.ToString();


                string val = el.Value.ToString();

                // Names outside the reserved list get underscores, e.g. n2 becomes _n2_;
                // CSafeUserApplication gets a Coded prefix, the four update methods a Coded
                // suffix, and the three Safe helper names stay unchanged.
                if (!val.Equals("CSafeUserApplication") &&
                    !val.Equals("Init") &&
                    !val.Equals("InputUpdate") &&
                    !val.Equals("OutputUpdate") &&
                    !val.Equals("CycleUpdate") &&
                    !val.Equals("SafeAssignment") &&
                    !val.Equals("SafeIncrement") &&
                    !val.Equals("SafeDecrement"))
                {
                    el.Value = "_" + val + "_";
                }
                else if (val.Equals("CSafeUserApplication"))
                {
                    el.Value = "Coded" + val;
                }
                else if (val.Equals("Init") || val.Equals("InputUpdate") || val.Equals("OutputUpdate") || val.Equals("CycleUpdate"))
                {
                    el.Value = val + "Coded";
                }
            }
        }

        /// <summary>
        /// Parses hex digit pairs into bytes in reverse order, so "0A0B" gives {0x0B, 0x0A}; on a
        /// little-endian machine BitConverter then reads the hex string as a most-significant-first
        /// value. An odd trailing digit is ignored.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            int NumberChars = hex.Length / 2;
            byte[] bytes = new byte[NumberChars];
            for (int i = 0; i < NumberChars; i++) 
            {
                bytes[NumberChars - i - 1] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// Decides whether a decimal literal is exactly representable as a single-precision value
        /// and returns its exponent field and mantissa with the leading bit included, e.g. "0.5"
        /// gives exponent 126 and mantissa 8388608, while "0.1" returns false.
        /// </summary>
        private bool TryParseFloatExactly(string sNumber, out int nExpOut, out UInt32 nMantOut)
        {
            string sNrmBits = sNumber;
            BigInteger biMantissa;
            int nExpIn = 0;
            // The value is tracked as mantissa*2^exp with exp starting at 150; for "0.5" the
            // digits become 5 with decimal exponent -1, so exp starts at 149.
            int nExpOut_internal = 150;

            // The exponent after E or e is folded into nExpIn, and every digit after the decimal
            // point lowers it by one, e.g. "1.25E2" yields digits 125 with nExpIn 0.
            int eIdx = sNrmBits.LastIndexOfAny(new char[] { 'E', 'e' });
            if (eIdx != -1)
            {
                nExpIn = int.Parse(sNrmBits.Substring(eIdx + 1));
                sNrmBits = sNrmBits.Substring(0, eIdx);
            }

            int dotIdx = sNrmBits.IndexOf('.');
            if (dotIdx != -1)
            {
                nExpIn -= (sNrmBits.Length - dotIdx - 1);
                sNrmBits = sNrmBits.Remove(dotIdx, 1);
            }

            // Trailing zeros are moved into the decimal exponent, e.g. "100" becomes digits 1 with
            // nExpIn 2; a string of only zeros returns zero exactly.
            int i = sNrmBits.Length - 1;
            while (sNrmBits[i] == '0')
            {
                if (i == 0)
                {
                    nExpOut = 0;
                    nMantOut = 0u;
                    return true;
                }

                --i;
                ++nExpIn;
            }

            biMantissa = BigInteger.Parse(sNrmBits.Substring(0, i + 1));
            // Since 10^e = 2^e*5^e, the power of two goes into the binary exponent here and the
            // power of five is applied to the mantissa below; factors of two in the mantissa also
            // move to the exponent.
            nExpOut_internal += nExpIn;
            while (biMantissa.IsEven && !biMantissa.IsZero)
            {
                biMantissa = biMantissa >> 1;
                ++nExpOut_internal;
            }

            // A negative decimal exponent needs exact division by 5^-e; any remainder means the
            // value is not exact, e.g. "0.1" gives 1/5.
            if (nExpIn < 0)
            {
                BigInteger rem;
                biMantissa = BigInteger.DivRem(biMantissa, BigInteger.Pow(5, -nExpIn), out rem);
                if (!rem.IsZero)
                {
                    nExpOut = 0;
                    nMantOut = 0u;
                    return false;
                }
            }
            else if (nExpIn > 0)
            {
                biMantissa *= BigInteger.Pow(5, nExpIn);
            }

            // Only mantissas up to 2^24-1 can fit; larger ones are reported as not exact.
            if (biMantissa <= 16777215)
            {
                UInt32 nMantOut_internal = 0u;
                nMantOut_internal = (UInt32)biMantissa;

                // Shifts the mantissa up to 2^23 while lowering the exponent; for 0.5 the mantissa
                // 1 needs 23 steps, taking exp from 149 to 126. When exp reaches 0 the last shift
                // is skipped, leaving a subnormal mantissa.
                while (nMantOut_internal < 8388608u && nExpOut_internal > 0)
                {
                    --nExpOut_internal;
                    if (nExpOut_internal > 0)
                    {
                        nMantOut_internal <<= 1;
                    }
                }

                // Accepts a normal exponent from 1 to 254, or exponent 0 with a mantissa below
                // 2^23; everything else, including overflow, returns false with zero outputs.
                if ((nExpOut_internal > 0 && nExpOut_internal < 255) || (nExpOut_internal == 0 && nMantOut_internal < 8388608u))
                {
                    nExpOut = nExpOut_internal;
                    nMantOut = nMantOut_internal;
                    return true;
                }
            }

            nExpOut = 0;
            nMantOut = 0u;

            return false;
        }

        private bool CheckFloatLiteral(XElement el, string strHexFloat)
        {
            // Trailing f or F suffixes are stripped and P and N are mapped back to + and - before
            // the exact parse.
            string strDecFloat = el.Attribute("v").Value.TrimEnd(new char[] { 'f', 'F' });
            strDecFloat = strDecFloat.Replace('P', '+');
            strDecFloat = strDecFloat.Replace('N', '-');

            // The compiled hex string is turned into the float value so its exact decimal
            // expansion can be shown in the warning.
            byte[] bInRange = StringToByteArray(strHexFloat);
            float fTest = BitConverter.ToSingle(bInRange, 0);
            UInt32 nTest = BitConverter.ToUInt32(bInRange, 0);

            int nExpOut;
            UInt32 nMantOut;

            string strRounded = DoubleConverter.ToExactString(fTest);


            // A literal that cannot be represented exactly only produces warning W7500 naming the
            // rounded value; the literal is still accepted.
            if (!this.TryParseFloatExactly(strDecFloat, out nExpOut, out nMantOut))
            {
                int nLine = XmlRequestPort.GetInputLineByElement(el, 0);
                Warnings.AddItem(new ReportItem(7500, nLine, string.Format("rounding conversion of decimal floating point literal '{0}' to single precision binary format '0x{1}' representing '{2}'", strDecFloat, strHexFloat, strRounded), false));
                Warnings.AddItem(string.Format("W7500 at line {0}: rounding conversion of decimal floating point literal '{1}' to single precision binary format '0x{2}' representing '{3}'", nLine, strDecFloat, strHexFloat, strRounded));
            }

            return true;
        }

        /// <summary>
        /// Replaces the v attribute of every F element with the hexadecimal bit pattern produced by
        /// compiling the literals with MSBuild; returns true at once when there are none.
        /// </summary>
        private bool CompileFloatingPointLiterals(XDocument xml)
        {
            List<string> lstDecimal = new List<string>();

            // Each literal goes on its own line with a trailing comma, in document order; the
            // output file must keep this order because it is matched back by line index.
            foreach (XElement el in xml.Descendants("F"))
            {
                string sNrmBits = el.Attribute("v").Value;
                sNrmBits = sNrmBits.Replace('P', '+');
                sNrmBits = sNrmBits.Replace('N', '-');
                lstDecimal.Add(sNrmBits + ",");
            }

            if (lstDecimal.Count == 0)
            {
                return true;
            }

            // The FPLConv project folder is found four directory levels above RelPath, under
            // Build/FPLConv.
            string solutionDir = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(PipelineModuleBase.RelPath))));
            File.WriteAllLines(Path.Combine(solutionDir, "Build", "FPLConv", "FloatLiterals.csv"), lstDecimal);

            string msbuildexe = mTrafoObject.MSBuildProc.StartInfo.FileName;

            // The child process inherits the host environment, so these IDE-related variables are
            // removed to keep them from reaching the MSBuild run.
            Process msbuild = new Process();
            msbuild.StartInfo.EnvironmentVariables.Remove("VisualStudioDir");
            msbuild.StartInfo.EnvironmentVariables.Remove("VisualStudioEdition");
            msbuild.StartInfo.EnvironmentVariables.Remove("VisualStudioVersion");
            msbuild.StartInfo.EnvironmentVariables.Remove("PkgDefApplicationConfigFile");
            msbuild.StartInfo.EnvironmentVariables.Remove("XTC_IDE");
            msbuild.StartInfo.RedirectStandardOutput = true;
            msbuild.StartInfo.UseShellExecute = false;
            msbuild.StartInfo.CreateNoWindow = true;
            msbuild.StartInfo.FileName = msbuildexe;
            msbuild.StartInfo.WorkingDirectory = Path.Combine(solutionDir, "Build", "FPLConv");
            msbuild.StartInfo.Arguments = "/p:PlatformToolset=" + mTrafoObject.PlatformToolsetSelected + " /nologo /verbosity:q";
            msbuild.Start();

            // The build is given 10 seconds and must exit with code 0. FloatLiterals.txt must
            // also exist, and an exception is thrown if it does not.
            if (!msbuild.WaitForExit(10000) || msbuild.ExitCode != 0)
            {
                throw new System.Exception("MSBuild.exe failed or timed out!");
            }

            if (!File.Exists(Path.Combine(solutionDir, "Build", "FPLConv", "FloatLiterals.txt")))
            {
                throw new System.Exception("Compilation of floating-point literals failed!");
            }

            // Line n of FloatLiterals.txt is taken as the result for the nth F element; the file
            // must have at least as many lines as there are F elements.
            string[] lstHexadecimal = File.ReadAllLines(Path.Combine(solutionDir, "Build", "FPLConv", "FloatLiterals.txt"));

            int nLine = 0;

            // Iterates F elements in the same document order as the collection loop, which pairs
            // each element with its output line.
            foreach (XElement el in xml.Descendants("F"))
            {
                if (CheckFloatLiteral(el, lstHexadecimal[nLine]) == false)
                {
                    return false;
                }

                el.Attribute("v").Value = lstHexadecimal[nLine++];
            }

            return true;
        }

        /// <summary>
        /// Renames interface classes to their Coded variants, wraps allowed types in CCodedType,
        /// replaces every literal by an ID naming an entry in CodedConstValues and finally merges
        /// identical entries. Returns false on the first out-of-range literal.
        /// </summary>
        private bool TransformTypesAndConstants(XDocument xml)
        {
            //Prepare coded constant element
            xml.Descendants("TsGroup").Last().AddAfterSelf(new XElement("CodedConstValues"));

            // The return value is not used; an exception from the MSBuild step propagates to
            // DoProcess and is reported as T1700. It must run before the loop, which reads F
            // values as hex.
            CompileFloatingPointLiterals(xml);

            // Elements are renamed in place while traversing; line and name are updated per
            // element for error reporting.
            foreach (XElement el in xml.Descendants())
            {
                line = XmlRequestPort.GetInputLineByElement(el, 0);
                name = el.Name.ToString();

                // Interface :
                if (el.Name.ToString().Equals("UDF") || el.Name.ToString().Equals("TcInit") || el.Name.ToString().Equals("TcInputUpdate") ||
                    el.Name.ToString().Equals("TcOutputUpdate") || el.Name.ToString().Equals("TcCycleUpdate"))
                {
                    el.Attribute("class").Value += "Coded";
                }

                // Variables :
                if (el.Attribute("type") != null && !el.Attribute("type").Value.Equals("VOID") && !el.Name.ToString().Equals("ETC"))
                {
                    // type holds the element name here, not the attribute, so the update methods
                    // and the application class get VOID while other elements are rewritten by
                    // their type attribute, e.g. safeINT becomes CCodedType<safeINT>.
                    string type = el.Name.ToString();

                    if (type.Equals("TcInit") || type.Equals("TcInputUpdate") || type.Equals("TcOutputUpdate") || type.Equals("TcCycleUpdate"))
                    {
                        el.Attribute("type").SetValue(string.Format("VOID"));
                    }
                    else if (type.Equals("CSafeUserApplication"))
                    {
                        el.Attribute("type").SetValue(string.Format("VOID"));
                    }
                    else if (IsAllowedTypename(el.Attribute("type").Value))
                    {
                        el.Attribute("type").SetValue(string.Format("CCodedType<{0}>", el.Attribute("type").Value));

                    }
                    // Safe System Variables :
                    else if (el.Attribute("type").Value.Equals("CSafeModule"))
                    {
                        el.Attribute("type").SetValue("CSafeModuleCoded");
                    }
                }

                // Constants :
                #region Constant Transformation
                if (el.Name.ToString().Equals("RT") && el.Parent.Parent.Parent == xml.Root)
                {
                    // Removes the SX of an RT element whose great-grandparent is the root element.
                    el.Element("SX").Remove();
                }

                // transform constants within the xml with their value
                if (el.Name.ToString().Equals("L"))
                {
                    // Boolean literals map to the two fixed IDs _cnst_val_t and _cnst_val_f; any v
                    // other than "true" becomes false.
                    el.Name = "ID";
                    if (el.Attribute("v").Value.Equals("true"))
                    {
                        el.Value = string.Format("_cnst_val_t");
                    }
                    else
                    {
                        el.Value = string.Format("_cnst_val_f");
                    }
                }
                else if (el.Name.ToString().Equals("B") || el.Name.ToString().Equals("D") || el.Name.ToString().Equals("X") || el.Name.ToString().Equals("F"))
                {
                    // F values are already hex bit patterns from CompileFloatingPointLiterals, so
                    // they are parsed with base 16 like X literals.
                    Int64 nConstVal = 0;
                    string strConstVal = el.Attribute("v").Value;

                    switch (el.Name.ToString())
                    {
                        case "B":
                            nConstVal = Convert.ToInt64(strConstVal, 2);
                            break;
                        case "D":
                            nConstVal = Convert.ToInt64(strConstVal, 10);
                            break;
                        case "X":
                        case "F":
                            nConstVal = Convert.ToInt64(strConstVal, 16);
                            break;
                    }

                    //check for span overflow
                    if (el.Name.ToString().Equals("F"))
                    {
                        // Patterns at or above 0x7F800000, the all-ones exponent in IEEE 754
                        // single precision, are rejected as outside the finite FLOAT32 range and
                        // stop the method.
                        if (nConstVal >= 0x7F800000)
                        {
                            string sMsg = string.Format("T7005 at line {1}: floating point literal exceeds finite range of FLOAT32 type", nConstVal, line);
                            Errors.AddItem(sMsg);
                            Errors.AddItem(new ReportItem(7005, line, string.Format("floating point literal exceeds finite range of FLOAT32 type", nConstVal), false));
                            return false;
                        }

                        xml.Descendants("CodedConstValues").First().Add(new XElement("CV",
                                                                          new XElement("ID", string.Format("_cnst_val_{0}", k)),
                                                                          new XAttribute("type", "CCodedType<FLOAT32>"),
                                                                          new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1((uint)nConstVal))),
                                                                          new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2((uint)nConstVal)))));
                    }
                    else
                    {

                        // Integer literals must lie between -2^31 and 2^32-1, e.g. 4294967296 or
                        // -2147483649 raise T7001 and stop the method.
                        if (nConstVal >= 0x100000000 || -nConstVal > 0x80000000)
                        {
                            string sMsg = string.Format("T7001 at line {1}: integer literal {0} neither fits INT32 type nor UINT32 type", nConstVal, line);
                            Errors.AddItem(sMsg);
                            Errors.AddItem(new ReportItem(7001, line, string.Format("integer literal {0} neither fits INT32 type nor UINT32 type", nConstVal), false));
                            return false;
                        }

                        // Values from 0x80000000 up are coded as UINT32, e.g. 3000000000; smaller
                        // values are coded as INT32 or, with a U or u suffix, UINT32 using the
                        // signed coding, which gives the same numbers for non-negative values.
                        if (nConstVal >= 0x80000000)
                        {
                            xml.Descendants("CodedConstValues").First().Add(new XElement("CV",
                                                                             new XElement("ID", string.Format("_cnst_val_{0}", k)),
                                                                             new XAttribute("type", "CCodedType<UINT32>"),
                                                                             new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1((uint)nConstVal))),
                                                                             new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2((uint)nConstVal)))));
                        }
                        else
                        {
                            string sIsUnsigned = "";
                            XAttribute xSuffix = el.Attribute("s");
                            if (xSuffix != null && (xSuffix.Value.Equals("U") || xSuffix.Value.Equals("u")))
                            {
                                sIsUnsigned = "U";
                            }

                            xml.Descendants("CodedConstValues").First().Add(new XElement("CV",
                                                                              new XElement("ID", string.Format("_cnst_val_{0}", k)),
                                                                              new XAttribute("type", "CCodedType<" + sIsUnsigned + "INT32>"),
                                                                              new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1((int)nConstVal))),
                                                                              new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2((int)nConstVal)))));
                        }
                    }

                    // The literal becomes an ID element naming its coded constant; k is
                    // incremented so each literal gets a new name before deduplication.
                    el.Name = "ID";
                    el.Value = string.Format("_cnst_val_{0}", k);
                    ++k;
                }
                #endregion
            }

            //Add INT64 casts to coded constant values
            var CodedConstElements = xml.Descendants("CV");
            // Each number in the coded values gets an INT64 cast, keeping its sign outside:
            // "-170808" becomes "-(INT64)170808".
            foreach (XElement el in CodedConstElements)
            {
                el.Attribute("cc1").Value = Regex.Replace(el.Attribute("cc1").Value, @"(-?)([0-9]+)", "$1(INT64)$2", RegexOptions.Singleline);
                el.Attribute("cc2").Value = Regex.Replace(el.Attribute("cc2").Value, @"(-?)([0-9]+)", "$1(INT64)$2", RegexOptions.Singleline);
            }

            //Process duplicated coded constant values
            Dictionary<Tuple<string, string, string>, string> codedConstValues = new Dictionary<Tuple<string, string, string>, string>();
            // Entries are keyed by type and both coded values; the first occurrence keeps its ID,
            // later ones are removed and mapped to it. ToList snapshots the query because entries
            // are removed during the loop.
            Dictionary<string, string> duplicatedCodedConstValues = new Dictionary<string, string>();
            foreach (XElement el in CodedConstElements.ToList())
            {
                Tuple<string, string, string> key = new Tuple<string, string, string>(el.Attribute("type").Value, el.Attribute("cc1").Value, el.Attribute("cc2").Value);
                if (!codedConstValues.ContainsKey(key))
                {
                    codedConstValues[key] = el.Element("ID").Value;
                }
                else
                {
                    duplicatedCodedConstValues[el.Element("ID").Value] = codedConstValues[key];
                    el.Remove();
                }
            }

            // Every reference to a removed duplicate is redirected to the kept ID, e.g. a second
            // literal 5 referring to _cnst_val_3 is pointed at _cnst_val_0.
            foreach (XElement el in xml.Descendants("ID"))
            {
                if (duplicatedCodedConstValues.ContainsKey(el.Value))
                {
                    el.Value = duplicatedCodedConstValues[el.Value];
                }
            }

            return true;
        }

        /// <summary>
        /// Prepares multichannel execution: statements of top-level bodies are doubled between CC1
        /// and CC2 markers, conditions of IF and WL are hoisted into numbered markers, and function
        /// bodies get numbered prologue and epilogue markers.
        /// </summary>
        private void TransformForMultichannelExec(XDocument xml)
        {
            // Only VB elements whose grandparent is the root element are processed; j counts
            // statements per body.
            foreach (XElement el in xml.Root.Descendants("VB").Where(x => x.Parent.Parent == xml.Root))
            {
                int j = 0;
                foreach (XElement el2 in el.Elements())
                {
                    line = XmlRequestPort.GetInputLineByElement(el2, 0);
                    name = el2.Name.ToString();

                    if (el2.Name.ToString().Equals("S0") || el2.Name.ToString().Equals("S2") || el2.Name.ToString().Equals("S3"))
                    {
                        // Produces the sequence CC1 N=j, copy of the statement, CC2 N=j, original
                        // statement; inserting only before el2 keeps the lazy Elements enumeration
                        // from revisiting the new nodes.
                        el2.AddBeforeSelf(new XElement("CC1", new XAttribute("N", j.ToString())));
                        el2.AddBeforeSelf(new XElement(el2)); // copy statement
                        el2.AddBeforeSelf(new XElement("CC2", new XAttribute("N", j.ToString())));
                        ++j;
                    }
                    else if (el2.Name.ToString().Equals("IF") || el2.Name.ToString().Equals("WL"))
                    {
                        //add preliminarily counter id to node to prevent implicit prologues and epilogues
                        el2.AddBeforeSelf(new XElement("CC1", new XAttribute("N", j.ToString())));
                        // Because el2 has a parent, this adds a clone of the IF or WL together
                        // with any non-element nodes that start the sibling list, between the CC1
                        // and CC2 markers.
                        el2.AddBeforeSelf(el2, el2.NodesBeforeSelf().TakeWhile(x => !(x.NodeType == XmlNodeType.Element)));
                        el2.AddBeforeSelf(new XElement("CC2", new XAttribute("N", j.ToString())));
                        ++j;
                    }
                }
                // The statement count of each body is stored in the shared counter map under the
                // name of the body's parent element, so bodies with the same parent name overwrite
                // each other's entry.
                mTrafoObject.mCounters[el.Parent.Name.ToString()] = j;
            }


            //Add prologues and epilogues for branch statements and loop statements
            int i = 0;
            // Local i, not the field, numbers every IF and WL in document order, including the
            // copies just made, so each gets its own _cond_ ID.
            foreach (XElement el in xml.Descendants())
            {
                if (el.Name.ToString().Equals("IF"))
                {
                    // The condition is copied into a PREI marker before the IF and replaced by the
                    // ID _cond_i; the first BB gets IPRO, the second EPRO and a PSTI follows the
                    // IF, so an IF needs two BB branches here.
                    el.AddBeforeSelf(new XElement("PREI", new XAttribute("id", i.ToString()), el.Element("BX")));
                    el.Element("BX").ReplaceAll(new XElement("ID", "_cond_" + i.ToString()));
                    el.Elements("BB").ToArray()[0].AddFirst(new XElement("IPRO")); // first IPRO then EPRO will be added
                    el.Elements("BB").ToArray()[1].AddFirst(new XElement("EPRO"));
                    el.AddAfterSelf(new XElement("PSTI")); // add explicit shared epilogue
                    ++i;
                }
                else if (el.Name.ToString().Equals("WL")) // same procedure as in case of if-statements
                {
                    // For loops the condition is copied twice: into PREL before the loop and into
                    // LEPI at the end of the body, so it is evaluated before entry and after each
                    // iteration; LPRO opens the body and PSTL follows the loop.
                    el.AddBeforeSelf(new XElement("PREL", new XAttribute("id", i.ToString()), el.Element("BX")));
                    el.Element("LB").Add(new XElement("LEPI", new XAttribute("id", i.ToString()), el.Element("BX")));
                    el.Element("BX").ReplaceAll(new XElement("ID", "_cond_" + i.ToString()));
                    el.Element("LB").AddFirst(new XElement("LPRO"));
                    el.AddAfterSelf(new XElement("PSTL")); // add explicit shared epilogue
                    ++i;
                }
            }

            //Add prologues and epilogues for complete function and function block bodies
            foreach (XElement el in xml.Descendants())
            {
                // Each VB or FB gets FPRO id 0 first; the IPRO, EPRO, LPRO, PSTI and PSTL markers
                // inside are then numbered from 1 in document order.
                if (el.Name.ToString().Equals("VB") || el.Name.ToString().Equals("FB"))
                {
                    el.AddFirst(new XElement("FPRO", new XAttribute("id", "0"))); // prologue to functions variable body
                    int k = 1;

                    foreach (XElement el2 in el.Descendants()) // prologues and epilogues should be numbered in order of their definition
                    {
                        if (el2.Name.ToString().Equals("IPRO") || el2.Name.ToString().Equals("EPRO") || el2.Name.ToString().Equals("LPRO") || el2.Name.ToString().Equals("PSTI") || el2.Name.ToString().Equals("PSTL"))
                        {
                            el2.Add(new XAttribute("id", k));
                            ++k;
                        }
                    }

                    // A function block places FEPI before its RT element, other bodies append FEPI
                    // at the end.
                    if (el.Name.ToString().Equals("FB"))
                    {
                        el.Element("RT").AddBeforeSelf(new XElement("FEPI")); // epilogue to function block body
                    }
                    else
                    {
                        el.Add(new XElement("FEPI")); // epilogue to function body
                    }
                }

                else if (el.Name.ToString().Equals("BB"))
                {
                    // A BB with exactly one EL sibling before it gets EEPI appended, any other BB
                    // gets IEPI.
                    if (el.ElementsBeforeSelf("EL").Count() == 1)
                    {
                        el.Add(new XElement("EEPI")); // add explicit epilogue after evaluating positive expression of if/case statements
                    }
                    else
                    {
                        el.Add(new XElement("IEPI")); // add explicit epilogue after evaluating negative expression of if/case statements
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites each S2 assignment not already passed to SafeAssignment into an S0 calling
        /// SafeAssignment with the target nodes and the value SX as arguments.
        /// </summary>
        public void TransformS2Assignments(XDocument xml)
        {
            foreach (XElement el in xml.Descendants("S2"))
            {
                line = XmlRequestPort.GetInputLineByElement(el, 0);
                name = el.Name.ToString();

                // Skips assignments whose parent is preceded by an ID named SafeAssignment.
                if (!(el.Parent.ElementsBeforeSelf("ID").Count() > 0 && el.Parent.ElementsBeforeSelf("ID").First().Value.Equals("SafeAssignment")))
                {
                    // The target nodes and the SX are cloned into the call, since they still have
                    // a parent; the original S2 is removed in the second loop so the first
                    // enumeration is not disturbed.
                    el.AddAfterSelf(new XElement("NEW_S2",
                        new XElement("SX",
                            new XElement("FC",
                                new XElement("ID", "SafeAssignment"),
                                new XElement("SX",
                                    el.Element("SX").NodesBeforeSelf()
                                ),
                                el.Element("SX")
                            )
                        )
                    ));
                }
            }

            foreach (XElement el in xml.Descendants("NEW_S2"))
            {
                el.ElementsBeforeSelf("S2").First().Remove();

                el.Name = "S0";
            }
        }

        /// <summary>
        /// Walks the given sequence, remembering the last prologue or epilogue marker seen and
        /// skipping every other element; it returns early when FEPI directly follows FPRO, PSTL or
        /// PSTI. It returns nothing and changes no element.
        /// </summary>
        public void RecursiveCfgAnalysis(IEnumerable<XElement> level, XElement top = null)
        {
            XElement top_node = top;
            foreach (XElement el in level)
            {
                string top_name;
                switch (el.Name.ToString())
                {
                    case "PREI":
                    case "PREL":
                    case "IPRO":
                    case "EPRO":
                    case "PSTL":
                    case "PSTI":
                    case "LPRO":
                    case "LEPI":
                        // top_node is null until a marker has been seen, so a marker other than
                        // FPRO before any FPRO would raise an exception when top is not given.
                        top_name = top_node.Name.ToString();
                        break;
                    case "FEPI":
                        top_name = top_node.Name.ToString();
                        if (top_name == "FPRO" || top_name == "PSTL" || top_name == "PSTI")
                        {
                            return;
                        }
                        break;
                    case "FPRO":
                        break;
                    default:
                        continue;
                }
                top_node = el;
            }
        }



        /// <summary>
        /// Reimplements JoinModuleBase::DoProcess.
        /// The module holds 0..M request ports of type \ref XmlRequestForwardPort , a parameter free provide port of type \ref XmlProvidePort.
        /// The \ref XmlRequestForwardPort s are invoked by the provide port and ordered in their succesive association, whereas [0] is the last one of the chain.
        /// The provide port implements three fundamental parts:
        /// - pre-evaluation: before requesting the first forward port
        /// - result: after requesting all forward ports
        /// the association of \ref XmlRequestForwardPort ports is called in the result phase.
        /// 
        /// After the module is pushed on initialization, the pipeline engine ensures that the provide port is called by a following module in case of the post-chain module.
        /// </summary>
        /// <returns>true on success, otherwise request stops</returns>
        public override bool DoProcess()
        {
            bool ok = true;

            // The intermediate document is deep-copied into a new XDocument, so the rewrites do
            // not change the data held by request port 0; the crossfeed document is used as
            // delivered.
            XDocument currentXML = new XDocument(((XmlRequestPort)XmlIn[0]).GetXmlData());
            XDocument crossfeedXML = ((XmlRequestPort)XmlIn[1]).GetXmlData();

            // These three edits happen before the try block, so a missing crc32 attribute or INCL
            // element throws out of DoProcess instead of becoming T1700.
            currentXML.Root.Name = currentXML.Root.Name.ToString().Replace("Intermediate", "Coded");
            currentXML.Root.Add(new XAttribute("cross_crc32", crossfeedXML.Root.Attribute("crc32").Value));
            currentXML.Root.Element("INCL").Attribute("header").Value += "Coded";

            //Try-catch-block to prevent application from crash on unknown exceptions
            try
            {
                // Crossfeed UDF elements are cloned into the first UserDefinedFunctionsDef,
                // because Add copies elements that already have a parent, leaving the crossfeed
                // document unchanged.
                XElement memberList = currentXML.Descendants("UserDefinedFunctionsDef").First();
                foreach (XElement el in crossfeedXML.Descendants("UDF"))
                {
                    memberList.Add(el);
                }

                // The order matters: loops and switches are lowered first so later steps see only
                // IF and WL; literal checks run on raw names before identifiers get underscores;
                // constants are named after the renaming so their IDs stay unchanged; multichannel
                // markers come last.
                TransformControlStructures(currentXML);
                // Errors from the literal checks clear ok but do not stop the remaining steps, so
                // the document is still stored and the caller sees false.
                ok &= TransformSinglelineStatements(currentXML);
                TransformIndentifiers(currentXML, crossfeedXML);
                ok &= TransformTypesAndConstants(currentXML);
                TransformForMultichannelExec(currentXML);

                // Add CRC element after last project group element
                currentXML.Root.Elements().Last().AddAfterSelf(
                    new XElement("CRC",
                        new XAttribute("prefix", "H"),
                        new XAttribute("crc32", "CRC32_" + currentXML.Root.Attribute("cross_crc32").Value))
                );

                // After all rewrites the structural elements get a C suffix, e.g. BB becomes BBC
                // and S2 becomes S2C.
                foreach (XElement el in currentXML.Descendants())
                {
                    if (el.Name.ToString().Equals("FB") ||
                        el.Name.ToString().Equals("VB") ||
                        el.Name.ToString().Equals("BB") ||
                        el.Name.ToString().Equals("LB") ||
                        el.Name.ToString().Equals("BX") ||
                        el.Name.ToString().Equals("CX") ||
                        el.Name.ToString().Equals("SX") ||
                        el.Name.ToString().Equals("S0") ||
                        el.Name.ToString().Equals("S1") ||
                        el.Name.ToString().Equals("S2"))
                    {
                        el.Name += "C";
                    }
                }
            }
            catch
            {
                // Any exception in the rewrite sequence is reported with the element name and line
                // last recorded by the steps; the method returns false without storing output.
                Errors.AddItem(string.Format("T1700: internal transformation model error related to element {0} close to line {1}", name, line));
                Errors.AddItem(new ReportItem(1700, line, string.Format("internal transformation model error", line), false));
                return false;
            }

            // The provide port receives the coded document even when ok is false because of
            // reported literal errors.
            XmlOut.StoreXmlData(currentXML);

            return ok;
        }
    }
}
