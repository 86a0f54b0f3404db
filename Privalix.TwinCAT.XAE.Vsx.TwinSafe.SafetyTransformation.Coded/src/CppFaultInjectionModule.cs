/*
 * Injects random structural faults into a new XML document built from the input. DoProcess decides
 * how many faults to apply, then repeatedly draws a random element that carries no FI attribute
 * and hands it to one of seven Try methods chosen at random: checksum, operator, operand, delete,
 * empty, duplicate or control flow. Each Try method returns false without a change when the
 * element does not suit it, and DoProcess then draws again. On success most of them mark the
 * element with an FI attribute, and each adds a warning naming the change and the line kept in the
 * line field. The result goes to the output port unless an exception occurred.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class CppFaultInjectionModule : XmlTrafoModuleBase
    {
        #region Members

        private CodingTransformationObject mTrafoObject;
        /// <summary>
        /// Single generator for the module; every random draw, from the fault count to the new
        /// checksum text, comes from it.
        /// </summary>
        private Random mRand;

        #endregion

        #region Constructor / Destructor

        
        public CppFaultInjectionModule(string name, params object[] list)
            : base(name, list)
        {
            // init variables
            mTrafoObject = CodingTransformationObject.Instance;
            mRand = new Random();
        }              
        #endregion

        #region Methods
                                
        public override bool DoInit()
        {
            return true;
        }

        public override bool DoReinit()
        {
            // Resets the details of the last drawn element before a rerun.
            name = "";
            line = 0;
            return true;
        }

        public override void DoCleanup()
        {
        }

        /// <summary>
        /// Input line of the element drawn last, set by DoProcess before it calls a Try method and
        /// used in their warning texts.
        /// </summary>
        int line;
        string name = "";

        /// <summary>
        /// Only a CRC element is changed: its crc32 value is kept in the FI attribute and replaced
        /// by CRC32_ followed by a random number in upper-case hex, so Next() returning 255 gives
        /// CRC32_FF. A CRC without crc32 makes the Value access throw, which DoProcess reports as
        /// an error.
        /// </summary>
        public bool TryApplyingChecksumFaults(XElement xel)
        {            
            if (xel.Name.ToString().Equals("CRC"))
            {
                xel.Add(new XAttribute("FI", string.Format("Changed from {0}", xel.Attribute("crc32").Value)));
                xel.Attribute("crc32").Value = string.Format("CRC32_{0:X}", mRand.Next());
                Warnings.AddItem(string.Format("FIT: Modified crc32 attribute of <CRC> element.", line));
                return true;
            }
            return false;
        }

        public bool TryApplyingOperatorFaults(XElement xel)
        {
            // Each group maps its members to indices 0..n-1, and a fault only swaps a member for
            // another member of the same group; an element in no group returns false.
            Dictionary<string, int> fop = null;
            switch (xel.Name.ToString())
            {
                case "ADD":
                case "SUB":
                case "MUL":
                case "DIV":
                case "MOD":
                    fop = new Dictionary<string, int>() { { "ADD", 0 }, { "SUB", 1 }, { "MUL", 2 }, { "DIV", 3 }, { "MOD", 4 } };
                    break;
                case "BOR":
                case "BAN":
                case "BXR":
                case "BLS":
                case "BRS":
                    fop = new Dictionary<string, int>() { { "BAN", 0 }, { "BOR", 1 }, { "BXR", 2 }, { "BLS", 3 }, { "BRS", 4 } };
                    break;
                case "CEQ":
                case "CNE":
                    fop = new Dictionary<string, int>() { { "CEQ", 0 }, { "CNE", 1 } };
                    break;
                case "CLT":
                case "CLE":
                case "CGT":
                case "CGE":
                    fop = new Dictionary<string, int>() { { "CGT", 0 }, { "CLT", 1 }, { "CGE", 2 }, { "CLE", 3 } };
                    break;
                case "LOR":
                case "LAN":
                    fop = new Dictionary<string, int>() { { "LAN", 0 }, { "LOR", 1 } };
                    break;
                case "ETC":
                    fop = new Dictionary<string, int>() { { "BOOL", 0 }, { "INT8", 1 }, { "UINT8", 2 }, { "INT16", 3 }, { "UINT16", 4 }, { "INT32", 5 }, { "UINT32", 6 } };
                    break;
            }
            if (fop != null)
            {
                if (!xel.Name.ToString().Equals("ETC"))
                {
                    string old_op = xel.Name.ToString();
                    xel.Add(new XAttribute("FI", string.Format("Changed from {0}", xel.Name.ToString())));
                    // Adding 1..n-1 before the modulo guarantees a different member: ADD is 0 in a
                    // group of five, and Next() % 4 = 2 gives (0 + 3) % 5 = 3, which is DIV.
                    int new_op = (fop[xel.Name.ToString()] + (mRand.Next() % (fop.Count() - 1) + 1)) % fop.Count();
                    xel.Name = fop.FirstOrDefault(x => x.Value == new_op).Key;
                    Warnings.AddItem(string.Format("FIT: Modified operator from <{1}> to <{2}> (~input line {0}).", line, old_op, xel.Name.ToString()));
                }
                else
                {
                    // For ETC, the type attribute is changed instead of the element name. A type
                    // outside this table, such as FLOAT32, fails, so another element is drawn.
                    string old_op = xel.Attribute("type").Value;
                    if (!fop.ContainsKey(old_op))
                    {
                        return false;
                    }
                    xel.Add(new XAttribute("FI", string.Format("Changed from {0}", xel.Name.ToString())));
                    int new_op = (fop[old_op] + (mRand.Next() % (fop.Count() - 1) + 1)) % fop.Count();
                    xel.Attribute("type").Value = fop.FirstOrDefault(x => x.Value == new_op).Key;
                    Warnings.AddItem(string.Format("FIT: Modified operator from <ETC type=\"{1}\"> to <ETC type=\"{2}\"> (~input line {0}).", line, old_op, xel.Attribute("type").Value));
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Listed operators get their operands swapped, CV gets new checksum values, and any other
        /// element is left alone.
        /// </summary>
        public bool TryApplyingOperandFaults(XElement xel)
        {
            switch (xel.Name.ToString())
            {
                case "SUB":
                case "DIV":
                case "MOD":
                case "BLS":
                case "CLT":
                case "CLE":
                case "BRS":
                case "CGT":
                case "CGE":
                    // flip RHS/LHS
                    xel.Add(xel.ElementsBeforeSelf());
                    xel.ElementsBeforeSelf().Remove();
                    xel.Parent.AddFirst(xel.ElementsAfterSelf());
                    xel.ElementsAfterSelf().Remove();
                    xel.AddAfterSelf(xel.Elements());
                    xel.Elements().Remove();
                    
                    xel.Add(new XAttribute("FI", "RHS/LHS flip"));
                    Warnings.AddItem(string.Format("FIT: Flipped LHS/RHS of element <{1}> (~input line {0}).", line, xel.Name.ToString()));
                    return true;
                case "CV":
                    // Replaces cc1, cc2 or both with a product of two Next() values; each factor
                    // is below 2^31, so the product stays below 2^62 and fits in ulong.
                    switch (mRand.Next() % 3)
                    {
                        case 0:
                            xel.Attribute("cc1").Value = string.Format("{0}", (ulong)mRand.Next() * (ulong)mRand.Next());
                            xel.Add(new XAttribute("FI", string.Format("CC1 change")));
                            break;
                        case 1:
                            xel.Attribute("cc2").Value = string.Format("{0}", (ulong)mRand.Next() * (ulong)mRand.Next());
                            xel.Add(new XAttribute("FI", string.Format("CC2 change")));
                            break;
                        case 2:
                            xel.Attribute("cc1").Value = string.Format("{0}", (ulong)mRand.Next() * (ulong)mRand.Next());
                            xel.Attribute("cc2").Value = string.Format("{0}", (ulong)mRand.Next() * (ulong)mRand.Next());
                            xel.Add(new XAttribute("FI", string.Format("CC1+CC2 change")));
                            break;
                    }
                    // A CV without an ID child makes this line throw, which DoProcess reports as
                    // an error.
                    Warnings.AddItem(string.Format("FIT: Changed cc1/cc2 value of element <CV>-><ID:{1}> (~input line {0}).", line, xel.Element("ID").Name.ToString()));
                    return true;
            }
            return false;
        }

        public bool TryApplyingControlFlowFaults(XElement xel)
        {
            switch (xel.Name.ToString())
            {
                case "ELSE": //if branches exchange
                case "BBC":
                case "IF":
                    // ELSE and BBC are handled on their parent, so only the IF element itself gets
                    // the FI mark. An IF that already carries it is not changed twice.
                    if (!xel.Name.ToString().Equals("IF"))
                    {
                        xel = xel.Parent;
                        if (xel.Attribute("FI") != null)
                        {
                            return false;
                        }
                    }
                    // Works on the layout BXC, BBC A, EL, BBC B: A is copied to the end and
                    // removed, a copy of B is put after BXC, and the original B, now the first BBC
                    // after EL, is removed, so the IF ends as BXC, B, EL, A. If BXC or EL is
                    // missing, a null access throws and DoProcess reports an error.
                    xel.Add(new XAttribute("FI", string.Format("Branches exhanged")));
                    Warnings.AddItem(string.Format("FIT: Changed <BBC> elements of if/else branch (~input line {0}).", line));
                    xel.Add(xel.Element("BBC"));
                    xel.Element("BBC").Remove();
                    xel.Element("BXC").AddAfterSelf(xel.Element("BBC"));
                    xel.Element("EL").ElementsAfterSelf("BBC").First().Remove();
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Removes the element with its whole subtree; no FI mark is set because the element is
        /// gone.
        /// </summary>
        public bool TryApplyingDeleteFaults(XElement xel)
        {
            switch (xel.Name.ToString())
            {
                case "S0C":
                case "S1C":
                case "S2C":
                case "S3C":
                case "CC1":
                case "CC2":
                case "ETC":
                case "PREI":
                case "PSTI":
                case "PREL":
                case "PSTL":
                case "IPRO":
                case "EPRO":
                case "LPRO":
                case "LEPI":
                case "IF":
                case "WL":
                    Warnings.AddItem(string.Format("FIT: Removed element <{1}> (~input line {0}).", line, xel.Name.ToString()));
                    xel.Remove();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For CC1 only the unbroken run of CC2 siblings right after it is removed, and for CC2 the
        /// run of CC1; if the next sibling is of another kind nothing is removed, yet true is still
        /// returned and the fault counted. VBC, BBC and LBC lose all their children.
        /// </summary>
        public bool TryApplyingEmptyFaults(XElement xel)
        {
            switch (xel.Name.ToString())
            {
                case "CC1":
                    Warnings.AddItem(string.Format("FIT: Removed elements after <{1}> statements (~input line {0}).", line, xel.Name.ToString()));
                    xel.ElementsAfterSelf().TakeWhile(o => o.Name.ToString().Equals("CC2")).Remove();
                    return true;
                case "CC2":
                    Warnings.AddItem(string.Format("FIT: Removed elements after <{1}> statements (~input line {0}).", line, xel.Name.ToString()));
                    xel.ElementsAfterSelf().TakeWhile(o => o.Name.ToString().Equals("CC1")).Remove();
                    return true;
                case "VBC":
                case "BBC":
                case "LBC":
                    Warnings.AddItem(string.Format("FIT: Removed all elements below <{1}> element (~input line {0}).", line, xel.Name.ToString()));
                    xel.Elements().Remove();
                    return true;

            }
            return false;
        }

        public bool TryApplyingDuplicateFaults(XElement xel)
        {
            switch (xel.Name.ToString())
            {
                case "S0C":
                case "S1C":
                case "S2C":
                case "S3C":
                case "CC1":
                case "CC2":
                case "IF":
                case "WL":
                    // The FI mark is set before copying, and since xel already has a parent,
                    // AddAfterSelf inserts a copy that carries the mark too, so neither element is
                    // drawn again.
                    xel.Add(new XAttribute("FI", string.Format("Duplicated")));
                    xel.AddAfterSelf(xel);
                    Warnings.AddItem(string.Format("FIT: Duplicated element <{1}> (~input line {0}).", line, xel.Name.ToString()));
                    return true;
            }
            return false;
        }

        public override bool DoProcess()
        {
            XDocument doc = new XDocument(XmlIn.GetXmlData());
            bool success = true;
            int tries = 0;
            // Fault count is one, plus one for each draw at or below 0.333, so it is usually one
            // and rarely more than three.
            int count = 1;
            while (mRand.NextDouble() <= 0.333)
            {
                count++;
            }
            try
            {
                while (count > 0)
                {
                    // Draws uniformly from every element of the document, the root included; an
                    // element already marked FI is redrawn until an unmarked one comes up.
                    XElement xel = doc.Descendants().ToArray()[mRand.Next() % doc.Descendants().Count()];
                    while (xel.Attribute("FI") != null) // don't taint an element that is already modified
                    {
                        xel = doc.Descendants().ToArray()[mRand.Next() % doc.Descendants().Count()];
                    }
                    line = XmlRequestPort.GetInputLineByElement(xel);
                    name = xel.Name.ToString();
                    success = false;
                    // The category is drawn independently of the element, so a draw fails whenever
                    // the element does not fit the category, and the loop then tries a new element
                    // and category.
                    switch (mRand.Next() % 7)
                    {
                        case 0:
                            success = TryApplyingChecksumFaults(xel);
                            break;
                        case 1:
                            success = TryApplyingOperatorFaults(xel);
                            break;
                        case 2:
                            success = TryApplyingOperandFaults(xel);
                            break;
                        case 3:
                            success = TryApplyingDeleteFaults(xel);
                            break;
                        case 4:
                            success = TryApplyingEmptyFaults(xel);
                            break;
                        case 5:
                            success = TryApplyingDuplicateFaults(xel);
                            break;
                        case 6:
                            success = TryApplyingControlFlowFaults(xel);
                            break;
                    }
                    if (success)
                    {
                        count--;
                    }
                    else
                    {
                        // tries counts failures over the whole run and is never reset on success;
                        // after 100000 failures the loop stops with a warning, and the faults made
                        // so far are still stored.
                        tries++;
                        if (tries > 100000) // or timeout
                        {
                            Warnings.AddItem("FIT: No or not enough faults injected due to timeout!");
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception discards the work: an error is reported, false is returned and
                // nothing is stored.
                Errors.AddItem("FIT: Failed due to unkown internal error!");
                return false;
            }

            XmlOut.StoreXmlData(doc);
            return true;
        }
        #endregion
    }
}
