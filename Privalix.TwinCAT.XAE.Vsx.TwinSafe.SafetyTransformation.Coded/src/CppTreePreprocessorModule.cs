/*
 * Rewrites a compiler-frontend XML tree into a restructured intermediate tree. DoProcess reads the
 * tree from the input port, renames its root, runs the top-level, control-structure and expression
 * passes in that order, and stores the result on the output port. The order matters because later
 * steps match names that earlier ones create, such as the CB wrappers added to case labels before
 * the switch step, the S2 and RB elements, and the EX elements later split into SX, BX and CX. The
 * fields line and name record the element last visited, so an exception in any pass can be
 * reported as error T1400 near that element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using System.Xml.Schema;
using System.Text.RegularExpressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{    
    /// <summary>
    /// Tree preprocessing in order to make the compiler frontend tree suitable
    /// for subsequent safety verification.    
    /// </summary>
    public class CppTreePreprocessorModule : XmlTrafoModuleBase
    {
        /// <summary>
        /// Source of the pure-function test used when FC nodes are reclassified as PFC at the end
        /// of the expression pass.
        /// </summary>
        CodingTransformationObject mTrafoObject;
        
        /// <summary>
        /// Input line of the last element a pass visited; reported with error T1400 if a pass
        /// throws.
        /// </summary>
        int line;
        /// <summary>
        /// Name of the last visited element, reported together with line; it starts empty, so a
        /// failure before any visit reports no name.
        /// </summary>
        string name = "";
        
        /// <summary>
        /// Passes its arguments to the base module and takes the CodingTransformationObject from
        /// its Instance property.
        /// </summary>
        public CppTreePreprocessorModule(string name, params object[] list)
            : base(name, list)
        {            
            mTrafoObject = CodingTransformationObject.Instance;
        }
        
        /// <summary>
        /// There is nothing to prepare, so initialisation returns true.
        /// </summary>
        public override bool DoInit()
        {
            return true;
        }

        /// <summary>
        /// Clears the failure context so that an error report from a new run does not show the
        /// element of a previous one.
        /// </summary>
        public override bool DoReinit()
        {
            name = "";
            line = 0;
            return true;
        }

        /// <summary>
        /// The module holds no resources, so there is nothing to release.
        /// </summary>
        public override void DoCleanup()
        {
        }        
        
        /// <summary>
        /// Reshapes each root child that has CB children. Ordinary elements lose their first child
        /// wrapper and get their body renamed VB; the UserDefinedFunctionsDef element is split into
        /// one UDF per MF child, each holding the nodes that follow it.
        /// </summary>
        private void PreprocessTopLevelTreeElements(XDocument xml)
        {            
            foreach(XElement topLevelCEl in xml.Root.Elements().Where(el => el.Elements("CB").Count() > 0))
            {                
                // Recorded before any change, so an exception below is reported against this
                // element.
                line = XmlRequestPort.GetInputLineByElement(topLevelCEl, 0);
                name = topLevelCEl.Name.ToString();

                if (!name.Equals("UserDefinedFunctionsDef"))
                {
                    // The first child element is unwrapped: its attributes move onto the parent
                    // and its content takes its place. A CB must then still be among the children,
                    // because Element returns null otherwise and the rename throws, which
                    // DoProcess reports as T1400.
                    XElement curCBEl = topLevelCEl.Elements().First();
                    topLevelCEl.Add(curCBEl.Attributes());
                    curCBEl.ReplaceWith(curCBEl.Nodes());

                    if (name.Equals("ClassConstructor") || name.Equals("ClassDestructor"))
                        topLevelCEl.Element("CB").Name = "VB";
                    else
                        topLevelCEl.Element("CB").Name = "VB";
                }
                else
                {
                    foreach (XElement mfEl in topLevelCEl.Elements("MF"))
                    {
                        line = XmlRequestPort.GetInputLineByElement(topLevelCEl, 0);
                        name = topLevelCEl.Name.ToString();

                        mfEl.Name = "UDF";
                        // Every sibling up to the next MF or PureFunction element, non-element
                        // nodes included, is moved into the renamed element; for MF, X, CB, MF the
                        // first UDF receives X and CB.
                        var curCEl = mfEl.NodesAfterSelf().TakeWhile(
                            node => node.NodeType != XmlNodeType.Element  ||
                                    ((!((XElement)node).Name.ToString().Equals("MF")) &&
                                    !((XElement)node).Name.ToString().Equals("PureFunction")));
                        // Add copies nodes that still have a parent, so the originals are removed
                        // afterwards; the query is lazy and Remove evaluates it again, so removing
                        // first would make Add see different siblings.
                        mfEl.Add(curCEl);
                        curCEl.Remove();

                        // The type attribute must exist; a VOID function gets its body named VB,
                        // any other type FB.
                        if (mfEl.Attribute("type").Value.Equals("VOID"))
                            mfEl.Element("CB").Name = "VB";
                        else
                            mfEl.Element("CB").Name = "FB";
                    }
                }
            }
        }

        /// <summary>
        /// Moves each control structure's trailing siblings into it and names its bodies: IF bodies
        /// BB, loop bodies LB, switch case bodies AB. Case labels are normalised before the switch
        /// step so that each CS and DF is followed by a CB.
        /// </summary>
        private void PreprocessControlStructureTrees(XDocument xml)
        {
            foreach (XElement selEl in xml.Descendants("IF"))
            {                
                line = XmlRequestPort.GetInputLineByElement(selEl, 0);
                name = selEl.Name.ToString();

                // Takes following siblings while the node before each is not a CB, so the run ends
                // with the first CB included; for IF, X, CB, Y it moves X and CB but leaves Y.
                var curCEl = selEl.NodesAfterSelf().TakeWhile(
                    node => node.PreviousNode.NodeType != XmlNodeType.Element ||
                            ((!((XElement)node.PreviousNode).Name.ToString().Equals("CB"))));
                selEl.Add(curCEl);
                curCEl.Remove();
                // Element returns the first CB child, the one just moved in; renaming it lets the
                // second run below find the next CB.
                selEl.Element("CB").Name = "BB";

                // The same move a second time, taking the siblings through the next CB, which is
                // also named BB.
                curCEl = selEl.NodesAfterSelf().TakeWhile(
                    node => node.PreviousNode.NodeType != XmlNodeType.Element ||
                            ((!((XElement)node.PreviousNode).Name.ToString().Equals("CB"))));
                selEl.Add(curCEl);
                curCEl.Remove();
                selEl.Element("CB").Name = "BB";
            }

            foreach (XElement selEl in xml.Descendants("WL"))
            {                
                line = XmlRequestPort.GetInputLineByElement(selEl, 0);
                name = selEl.Name.ToString();

                var curCEl = selEl.NodesAfterSelf().TakeWhile(
                    node => node.PreviousNode.NodeType != XmlNodeType.Element ||
                            ((!((XElement)node.PreviousNode).Name.ToString().Equals("CB"))));
                selEl.Add(curCEl);
                curCEl.Remove();
                selEl.Element("CB").Name = "LB";
            }

            foreach (XElement selEl in xml.Descendants("FL"))
            {                
                line = XmlRequestPort.GetInputLineByElement(selEl, 0);
                name = selEl.Name.ToString();

                var curCEl = selEl.NodesAfterSelf().TakeWhile(
                    node => node.PreviousNode.NodeType != XmlNodeType.Element ||
                            ((!((XElement)node.PreviousNode).Name.ToString().Equals("CB"))));
                selEl.Add(curCEl);
                curCEl.Remove();
                selEl.Element("CB").Name = "LB";

                selEl.Element("COND").ElementsAfterSelf("S0").First().Element("EX").Name = "EX";
                // The content of the first S0 after COND is lifted into the loop right after COND
                // and that S0 is removed.
                selEl.Element("COND").AddAfterSelf(selEl.Element("COND").ElementsAfterSelf("S0").First().Nodes());
                selEl.Element("COND").ElementsAfterSelf("S0").First().Remove();

                // INIT, COND and ITER are dropped, so each must be present, or Element returns
                // null and the pass fails.
                selEl.Element("INIT").Remove();
                selEl.Element("COND").Remove();
                selEl.Element("ITER").Remove();                
            }

            foreach (XElement selEl in xml.Descendants("CS"))
            {
                // A case label not already followed by a CB gets one: the siblings up to the next
                // CS or DF are copied into a new CB, the originals removed and the CB inserted
                // after the label, so CS, A, B, CS becomes CS, CB(A, B), CS.
                if (selEl.ElementsAfterSelf().Count() > 0 && 
                    !selEl.ElementsAfterSelf().First().Name.ToString().Equals("CB"))
                {                    
                    var curCEl = new XElement("CB", selEl.ElementsAfterSelf()
                        .TakeWhile(o => !o.Name.ToString().Equals("CS") && !o.Name.ToString().Equals("DF")));
                    
                    selEl.ElementsAfterSelf()
                        .TakeWhile(o => !o.Name.ToString().Equals("CS") && !o.Name.ToString().Equals("DF")).Remove();
                    
                    selEl.AddAfterSelf(curCEl);
                }
            }

            foreach (XElement selEl in xml.Descendants("DF"))
            {                
                if (selEl.ElementsAfterSelf().Count() > 0 &&
                    !selEl.ElementsAfterSelf().First().Name.ToString().Equals("CB"))
                {
                    // For the default label the new CB takes every following sibling, with no stop
                    // at a later label.
                    var curCEl = new XElement("CB", selEl.ElementsAfterSelf());
                    selEl.ElementsAfterSelf().Remove();

                    selEl.AddAfterSelf(curCEl);
                }
            }            
            
            foreach (XElement swEl in xml.Descendants("SW"))
            {                
                line = XmlRequestPort.GetInputLineByElement(swEl, 0);
                name = swEl.Name.ToString();

                // The switch absorbs its siblings through the first CB, then that CB is unwrapped
                // so the case labels become direct children of SW.
                var curCEl = swEl.NodesAfterSelf().TakeWhile(
                    node => node.PreviousNode.NodeType != XmlNodeType.Element ||
                            ((!((XElement)node.PreviousNode).Name.ToString().Equals("CB"))));
                swEl.Add(curCEl);
                curCEl.Remove();

                swEl.Element("CB").ReplaceWith(swEl.Element("CB").Nodes());                             
                
                // Each label then absorbs its own body through the CB that the case-label step
                // placed after it, and that body is named AB.
                foreach(XElement el in swEl.Elements())
                    if (el.Name.ToString().Equals("CS") || el.Name.ToString().Equals("DF"))
                    {
                        curCEl = el.NodesAfterSelf().TakeWhile(
                            node => node.PreviousNode.NodeType != XmlNodeType.Element ||
                                    ((!((XElement)node.PreviousNode).Name.ToString().Equals("CB"))));
                        el.Add(curCEl);
                        curCEl.Remove();
                        el.Element("CB").Name = "AB";
                    }
            }
        }
                
        /// <summary>
        /// Normalises expressions in a fixed sequence: wraps short operands after ETC, groups
        /// member-access chains into RB, collapses nested RB, rewrites compound assignments, merges
        /// doubled shift tokens, renames EX by context, turns calls into FC with split arguments
        /// and marks assertions and pure functions as PFC.
        /// </summary>
        private void PreprocessExpressionTrees(XDocument xml)
        {
            foreach (XElement etcEl in xml.Descendants("ETC"))
            {
                // Siblings up to the next CM are collected and reversed, so exprArr[0] is the last
                // of them and exprArr[1], when present, the first.
                XElement[] exprArr = etcEl.ElementsAfterSelf().TakeWhile(o => !o.Name.ToString().Equals("CM")).Reverse().ToArray();
                
                int cnt = exprArr.Count();
                if (cnt > 0 && cnt <= 2)
                {
                    // One or two operands are wrapped when the first of two is SUB or the last is
                    // B, D, X or ID. For ETC, SUB, ID, CM the array is [ID, SUB], the test holds
                    // and the result is ETC, RB(EX(SUB, ID)), CM.
                    if ((cnt == 2 && exprArr[1].Name.ToString().Equals("SUB")) || Regex.IsMatch(exprArr[0].Name.ToString(), "^(B|D|X|ID)$"))
                    {
                        // The originals are removed before the wrapper is built, so the array's
                        // elements are moved without parents, reversed back to document order.
                        etcEl.ElementsAfterSelf().TakeWhile(o => !o.Name.ToString().Equals("CM")).Remove();
                        etcEl.AddAfterSelf(new XElement("RB", new XElement("EX", exprArr.Reverse())));
                    }
                }
            }

            foreach (XElement idEl in xml.Descendants("ID"))
            {
                // An ID inside an expression, not already the content of an RB, that starts a
                // chain (no MVA right before it, an MVA right after it) gets an RB holding a
                // placeholder inserted before it, filled by the next step.
                if (idEl.Ancestors("EX").Count() > 0 && !idEl.Parent.Name.ToString().Equals("RB"))
                {
                    int cnt = idEl.ElementsBeforeSelf().Count();
                    if (cnt == 0 ||
                        (cnt > 0 && !idEl.ElementsBeforeSelf().Last().Name.ToString().Equals("MVA")))
                        if (idEl.ElementsAfterSelf().Count() > 0 &&
                            idEl.ElementsAfterSelf().First().Name.ToString().Equals("MVA"))
                            idEl.AddBeforeSelf(new XElement("RB", new XElement("TemporaryPlaceholder")));
                }
            }

            foreach (XElement rbEl in xml.Descendants("RB"))
            {
                if (rbEl.Elements("TemporaryPlaceholder").Count() > 0)
                {
                    // The placeholder becomes an EX holding the run of following MVA, ID or
                    // RB-with-only-an-empty-EX siblings, then those originals are removed, so ID,
                    // MVA, ID becomes RB(EX(ID, MVA, ID)).
                    rbEl.Element("TemporaryPlaceholder").
                        ReplaceWith(new XElement("EX", rbEl.ElementsAfterSelf().
                        TakeWhile(
                            x => x.Name.ToString().Equals("MVA") ||
                                 x.Name.ToString().Equals("ID") ||
                                 x.Name.ToString().Equals("RB") && x.Elements().Count() == 1 &&
                                    x.Element("EX") != null && x.Element("EX").Elements().Count() == 0)));

                    rbEl.ElementsAfterSelf().
                        TakeWhile(
                            x => x.Name.ToString().Equals("MVA") ||
                                 x.Name.ToString().Equals("ID") ||
                                 x.Name.ToString().Equals("RB") && x.Elements().Count() == 1 &&
                                    x.Element("EX") != null && x.Element("EX").Elements().Count() == 0).Remove();
                }
            }

            foreach (XElement rbEl in xml.Descendants("RB"))
            {
                // An RB whose only child is an RB takes over that inner RB's content.
                if (rbEl.Elements().Count() == 1)
                {
                    var rbChildEl = rbEl.Element("RB");
                    if (rbChildEl != null)
                    {
                        rbEl.Add(rbChildEl.Nodes());
                        rbChildEl.Remove();
                    }
                }

                // An RB whose only child is an EX holding only an RB takes over that inner RB's
                // content and drops the EX, so RB(EX(RB(EX(ID)))) becomes RB(EX(ID)).
                if (rbEl.Elements().Count() == 1)
                {
                    var exChildEl = rbEl.Element("EX");
                    if (exChildEl.Elements().Count() == 1)
                    {
                        var rbChildEl = exChildEl.Element("RB");
                        if (rbChildEl != null)
                        {
                            rbEl.Add(rbChildEl.Nodes());
                            exChildEl.Remove();
                        }
                    }
                }
            }

            // Marks each S0 that contains a compound-assignment operator: the operator's preceding
            // sibling nodes are copied in front of the S0's first EX child, the S0 is renamed and
            // the operator name is kept in an op attribute. Other descendants are skipped.
            foreach (XElement s0Node in xml.Descendants("S0"))
                foreach (XElement unOpNode in  s0Node.Descendants())
                {
                    switch(unOpNode.Name.ToString())
                    {
                        case "ADA": case "MDA": case "SBA": case "MLA": case "BLA":
                        case "DVA": case "BAA": case "BOA": case "BXA": case  "BRA":
                            s0Node.Element("EX").AddBeforeSelf(unOpNode.NodesBeforeSelf());                  
                            s0Node.Name = "S0_COMPOUND_STATEMENT";
                            s0Node.Add(new XAttribute("op",unOpNode.Name.ToString()));
                            break;
                        default:
                            continue;
                    }                    
                }

            foreach (XElement s0cNode in xml.Descendants("S0_COMPOUND_STATEMENT"))
            {                
                // The first descendant with the recorded operator name is the one marked above;
                // its following siblings are copied into a new RB(EX(...)) placed after it, and
                // the originals after that RB are removed.
                string unOp = s0cNode.Attribute("op").Value;
                XElement unOpNode = s0cNode.Descendants(unOp).First();                
                unOpNode.AddAfterSelf(new XElement("RB", new XElement("EX",unOpNode.ElementsAfterSelf())));
                unOpNode.ElementsAfterSelf("RB").First().ElementsAfterSelf().Remove();

                // Each compound operator becomes its plain binary counterpart, for example ADA to
                // ADD and BRA to BRS.
                switch (unOp)
                {
                    case "ADA": unOpNode.Name = "ADD"; break;
                    case "SBA": unOpNode.Name = "SUB"; break;
                    case "MLA": unOpNode.Name = "MUL"; break;
                    case "DVA": unOpNode.Name = "DIV"; break;
                    case "MDA": unOpNode.Name = "MOD"; break;
                    case "BAA": unOpNode.Name = "BAN"; break;
                    case "BOA": unOpNode.Name = "BOR"; break;
                    case "BXA": unOpNode.Name = "BXR"; break;
                    case "BRA": unOpNode.Name = "BRS"; break;
                    case "BLA": unOpNode.Name = "BLS"; break;
                }

                // The node becomes an S2 and the marker attribute is dropped, so later steps treat
                // it as any other S2.
                s0cNode.Name = "S2";                
                s0cNode.Attribute("op").Remove();
                
                // The elements copied ahead of the EX form the left part; a deep copy of the EX,
                // now holding the plain operator, forms the right part.
                XElement curExLeftOpEl = new XElement("EX", s0cNode.Element("EX").ElementsBeforeSelf());                
                XElement curExRightOpEl = new XElement(s0cNode.Element("EX"));
                s0cNode.Element("EX").Remove();

                // The rebuilt EX holds an ATC with the left EX and the right part wrapped as
                // EX(RB(...)).
                s0cNode.Add(new XElement("EX", new XElement("ATC")));
                s0cNode.Element("EX").Element("ATC").Add(curExLeftOpEl);
                s0cNode.Element("EX").Element("ATC").Add(new XElement("EX", new XElement("RB", curExRightOpEl)));
                
                // A leading RB is replaced by the elements of its EX; if the first EX under ATC
                // holds an RB, that EX is replaced by the RB's own EX, removing one level of
                // wrapping.
                if (s0cNode.Elements().First().Name.ToString().Equals("RB"))
                    s0cNode.Element("RB").ReplaceWith(s0cNode.Element("RB").Element("EX").Elements());
                
                if (s0cNode.Element("EX").Element("ATC").Element("EX").Element("RB") != null)
                    s0cNode.Element("EX").Element("ATC").Element("EX").ReplaceWith(s0cNode.Element("EX").Element("ATC").Element("EX").Element("RB").Element("EX"));                                                                                                                        
            }

            // Two adjacent CGT elements merge into one BRS and two adjacent CLT into one BLS. A
            // CGT or CLT needs a following sibling element, since First throws otherwise and the
            // run fails with T1400.
            foreach (XElement el in xml.Descendants())
            {
                string unOp = el.Name.ToString();
                switch (unOp)
                {
                    case "CGT":
                        XElement curEl = el.ElementsAfterSelf().First();
                        if (curEl.Name.ToString().Equals(unOp))
                        {
                            el.Name = "BRS";
                            curEl.Remove();
                        }
                        break;
                    case "CLT":
                        curEl = el.ElementsAfterSelf().First();
                        if (curEl.Name.ToString().Equals(unOp))
                        {
                            el.Name = "BLS";
                            curEl.Remove();
                        }
                        break;
                }                
            }

            List<string> listOfUDFNames = new List<string>() { "Init", "InputUpdate", "CycleUpdate", "OutputUpdate" };
            listOfUDFNames.AddRange(mTrafoObject.mPureFunctions);
            foreach (XElement udfEl in xml.Descendants("UDF"))
                listOfUDFNames.Add(udfEl.Element("ID").Value.ToString());
            
            // Every EX under S0, S2, S3 or RT becomes SX; this runs after the compound step, so
            // the S2 elements it created are included.
            List<XElement> exprList = new List<XElement>(xml.Descendants("S0"));
            exprList.AddRange(xml.Descendants("S2"));
            exprList.AddRange(xml.Descendants("S3"));
            exprList.AddRange(xml.Descendants("RT"));
            foreach (XElement curNode in exprList)
                foreach (XElement el in curNode.Descendants("EX"))
                    el.Name = "SX";

            // The remaining EX are named by their parent.
            foreach (XElement exNode in xml.Descendants("EX"))
            {
                // boolean expressions
                if (exNode.Parent.Name.ToString().Equals("IF") ||
                    exNode.Parent.Name.ToString().Equals("WL") ||
                    exNode.Parent.Name.ToString().Equals("FL"))
                    exNode.Name = "BX";
                // non-boolean expressions
                else
                    exNode.Name = "CX";
            }

            foreach (XElement exCNode in xml.Descendants("CX"))
            {
                // An ID directly followed by an RB is a call: the RB's first CX is split at each
                // CM into separate CX elements, which replace the ID's content, the RB is removed
                // and the name is stored first in an FN child. ID f, RB(CX(a, CM, b)) gives FC(FN
                // f, CX(a), CX(b)); a list without CM yields one CX.
                foreach (XElement idNode in exCNode.Descendants("ID"))
                {
                    int cnt = idNode.ElementsAfterSelf().Count();
                    if (cnt > 0 && idNode.ElementsAfterSelf().First().Name.ToString().Equals("RB"))
                    {
                        idNode.Name = "FC"; // tentatively functional call
                        // The name is read before ReplaceAll discards the ID's text.
                        string func = idNode.Value;
                        XElement curNode = new XElement("temporary", new XElement("CX"));
                        foreach (XElement curChildNode in idNode.ElementsAfterSelf("RB").First().Element("CX").Elements())
                        {
                            if (curChildNode.Name.ToString().Equals("CM"))
                                curNode.Add(new XElement("CX"));
                            else
                                curNode.Elements("CX").Last().Add(curChildNode);
                        }
                        idNode.ReplaceAll(curNode.Elements("CX"));
                        idNode.ElementsAfterSelf("RB").First().Remove();
                        idNode.AddFirst(new XElement("FN", func)); // temporarily store the function name
                    }
                }
            }

            foreach (XElement bxNode in xml.Descendants("BX"))
            {
                // Calls inside conditions are handled the same way; their argument lists are CX,
                // since an EX directly under RB was named CX above.
                foreach (XElement idNode in bxNode.Descendants("ID"))
                {
                    int cnt = idNode.ElementsAfterSelf().Count();
                    if (cnt > 0 && idNode.ElementsAfterSelf().First().Name.ToString().Equals("RB"))
                    {
                        idNode.Name = "FC"; // tentatively functional call
                        string func = idNode.Value;
                        XElement curNode = new XElement("temporary", new XElement("CX"));
                        foreach (XElement curChildNode in idNode.ElementsAfterSelf("RB").First().Element("CX").Elements())
                        {
                            if (curChildNode.Name.ToString().Equals("CM"))
                                curNode.Add(new XElement("CX"));
                            else
                                curNode.Elements("CX").Last().Add(curChildNode);
                        }
                        idNode.ReplaceAll(curNode.Elements("CX"));
                        idNode.ElementsAfterSelf("RB").First().Remove();
                        idNode.AddFirst(new XElement("FN", func)); // temporarily store the function name
                    }
                }
            }

            foreach (XElement sxNode in xml.Descendants("SX"))
            {
                // Calls inside SX trees are split the same way, but into SX elements.
                foreach (XElement idNode in sxNode.Descendants("ID"))
                {
                    int cnt = idNode.ElementsAfterSelf().Count();
                    if (cnt > 0 && idNode.ElementsAfterSelf().First().Name.ToString().Equals("RB"))
                    {
                        idNode.Name = "FC"; // tentatively functional call
                        string func = idNode.Value;
                        XElement curNode = new XElement("temporary", new XElement("SX"));
                        foreach (XElement curChildNode in idNode.ElementsAfterSelf("RB").First().Element("SX").Elements())
                        {
                            if (curChildNode.Name.ToString().Equals("CM"))
                                curNode.Add(new XElement("SX"));
                            else
                                curNode.Elements("SX").Last().Add(curChildNode);
                        }
                        idNode.ReplaceAll(curNode.Elements("SX"));
                        idNode.ElementsAfterSelf("RB").First().Remove();
                        idNode.AddFirst(new XElement("FN", func)); // temporarily store the function name
                    }
                }
            }

            // With all calls converted, the stored names become ID again, which the following
            // steps read.
            foreach (XElement fnNode in xml.Descendants("FN"))
                fnNode.Name = "ID";

            // identifying pseudo-functions originating from keywords like assertions
            foreach (XElement fnNode in xml.Descendants("FC"))
            {
                // The pattern matches exactly DEBUG_ASSERT and FAILSAFE_ASSERT, alone or with one
                // leading and one trailing underscore. Such a call becomes PFC, its last SX
                // argument BX and every other SX below it CX.
                if (Regex.IsMatch(fnNode.Element("ID").Value, "^(_(DEBUG|FAILSAFE)_ASSERT_|(DEBUG|FAILSAFE)_ASSERT)$"))
                {
                    fnNode.Name = "PFC";
                    fnNode.Elements("SX").Last().Name = "BX";
                    foreach (XElement x in fnNode.Descendants("SX"))
                    {
                        x.Name = "CX";
                    }
                }
            }

            // tentatively functional calls that might be pseudo functions
            foreach (XElement fnNode in xml.Descendants("FC"))
            {
                // Only calls placed directly in a CX or BX are checked; a name counts as pure as
                // written or with leading and trailing underscores trimmed, so __f__ is also
                // tested as f.
                if (fnNode.Parent.Name.ToString().Equals("CX") || fnNode.Parent.Name.ToString().Equals("BX"))
                {
                    string func = fnNode.Element("ID").Value;

                     // replacing functional call
                    if (mTrafoObject.IsPureFunction(func) ||
                        mTrafoObject.IsPureFunction(func.Trim(new char[]{'_'})))
                        fnNode.Name = "PFC";
                }
            }
        }

        /// <summary>
        /// Strips a leading safe from every type attribute, so safeINT becomes INT; the check is
        /// case-sensitive and other values stay unchanged.
        /// </summary>
        private void PreprocessTypenames(XDocument xml)
        {
            foreach (XElement el in xml.Descendants())
            {
                XAttribute attr = el.Attribute("type");
                if (attr != null && attr.Value.StartsWith("safe"))
                    attr.Value = attr.Value.Substring(4);
            }
        }

        public override bool DoProcess()
        {
            // Frontend in the root name is replaced by Intermediate and Backend by Verified, so a
            // root named FrontendTree becomes IntermediateTree.
            XDocument xml = new XDocument(((XmlRequestPort)XmlIn).GetXmlData());
            xml.Root.Name = xml.Root.Name.ToString().Replace("Frontend","Intermediate");
            xml.Root.Name = xml.Root.Name.ToString().Replace("Backend","Verified");

            // Any exception from a pass ends the run: the message goes to the trace output, two
            // T1400 entries with the last visited element and line are recorded, and false is
            // returned without storing output.
            try 
            {
                PreprocessTopLevelTreeElements(xml);                
                PreprocessControlStructureTrees(xml);
                PreprocessExpressionTrees(xml);                
            }
            catch(System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                
                Errors.AddItem(string.Format("T1400: internal transformation model error related to element {0} close to line {1}",name,line));
                Errors.AddItem(new ReportItem(1400,line,string.Format("internal transformation model error"),false));
                return false;
            }

            // The input file path is attached to the root with each backslash doubled, so C:\a\b
            // is stored as C:\\a\\b.
            if (Config.HasAttrib("InputFile"))
                xml.Root.Add(new XAttribute("file", ((string)Config.GetAttrib("InputFile")).Replace("\\", "\\\\")));

            // Output is stored only when all passes have completed.
            XmlOut.StoreXmlData(xml);
            return true;
        }
    }
}
