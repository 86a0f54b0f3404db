/*
 * Injects one or more random data faults into a program XML document, using variable declarations
 * from a second input. DoProcess builds a new document from the first input port and draws a
 * variable from the MVD elements under the second input's UserDefinedVariables. It builds an S2
 * element that refers to that variable's ID and inserts it at a random spot under a randomly
 * chosen FB, VB, LB, BB or AB element. Each injection is reported to Warnings with the line found
 * for the insertion point, which is also kept in the line field. The changed document is stored on
 * the output port only when no exception occurred.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class CppDataManipulationModule : JoinModuleBase<IPipelineXmlData>
    {
        #region Members

        CodingTransformationObject              mTrafoObject;
        /// <summary>
        /// One generator per module instance, shared by every draw in DoProcess, so the fault
        /// count, the variable, the bit and the insertion point all come from the same sequence.
        /// </summary>
        Random                                  mRand;

        #endregion

        #region Properties

        /// <summary>
        /// Index 0 supplies the program document to change and index 1 the document holding the
        /// variable declarations; both refer to the same port objects as the base RPort array.
        /// </summary>
        public XmlRequestForwardPort[]          XmlIn;
        public XmlProvidePort                   XmlOut;


        #endregion

        #region Constructor / Destructor


        public CppDataManipulationModule(string name, params object[] list)
            : base(name, list)
        {
            // init variables
            mTrafoObject = CodingTransformationObject.Instance;
            mRand = new Random();

            // create ports
            RPort = new XmlRequestForwardPort[2];
            this.PPort = new XmlProvidePort(this);

            for (int i = 0; i < 2; i++)
            {
                RPort[i] = new XmlRequestForwardPort(this);
            }

            this.XmlIn = (XmlRequestForwardPort[])this.RPort;
            this.XmlOut = (XmlProvidePort)this.PPort;
        }

        #endregion

        #region Methods

        public override bool DoInit()
        {           
            return true;
        }

        public override bool DoReinit()
        {
            // Clears the line of the last injection so a rerun does not start with an old value.
            line = 0;
            return true;
        }

        public override void DoCleanup()
        {
        }

        int line;

        public override bool DoProcess()
        {
            XDocument xdoc = new XDocument(XmlIn[0].GetXmlData());
            XDocument mdoc = XmlIn[1].GetXmlData();
            // Number of faults starts at one and grows by one for each draw at or below 0.333, so
            // one fault happens about two times in three, two about two times in nine, and so on.
            int count = 1;
            while (mRand.NextDouble() <= 0.333)
            {
                count++;
            }
            try
            {
                // First() throws when the declarations hold no UserDefinedVariables element; the
                // catch below then reports the error and nothing is stored.
                XElement mvds = mdoc.Descendants("UserDefinedVariables").First();
                int mvd_count = mvds.Elements("MVD").Count();
                // With no MVD entries nothing is injected and the new document is passed on
                // unchanged.
                if (mvd_count > 0)
                {
                    // Holds distinct variables with unsupported types, compared by reference, so
                    // the retry in the default case can stop once every declared variable has been
                    // seen.
                    HashSet<XElement> skipped = new HashSet<XElement>();
                    while (count > 0)
                    {
                        count--;
                        XElement mod = mvds.Elements("MVD").ToArray()[mRand.Next() % mvd_count];
                        XElement target;
                        int bit = -1;
                        string id = mod.Element("ID").Value;
                        // For the two boolean types the fault is an S2 element holding the
                        // variable's ID and an SX element made of LNT followed by that ID; no bit
                        // is involved, so bit stays -1.
                        if (mod.Attribute("type").Value.Equals("BOOL") || mod.Attribute("type").Value.Equals("safeBOOL"))
                        {
                            target = new XElement("S2",
                            mod.Element("ID"),
                            new XElement("SX",
                                new XElement("LNT"),
                                mod.Element("ID")));
                        }
                        else
                        {
                            int bits;
                            switch (mod.Attribute("type").Value)
                            {
                                case "INT8":
                                case "safeINT8":
                                case "UINT8":
                                case "safeUINT8":
                                    bits = 8;
                                    break;
                                case "INT16":
                                case "safeINT16":
                                case "UINT16":
                                case "safeUINT16":
                                    bits = 16;
                                    break;
                                case "INT32":
                                case "safeINT32":
                                case "UINT32":
                                case "safeUINT32":
                                    bits = 32;
                                    break;
                                default:
                                    // Once every declared variable has been drawn with an
                                    // unsupported type, count is no longer restored and the loop ends.
                                    skipped.Add(mod);
                                    if (skipped.Count < mvd_count)
                                    {
                                        count++;
                                    }
                                    continue;
                            }
                            // Next() is never negative, so the bit index lies in 0..bits-1; for a
                            // UINT16 variable and Next() returning 37, bit is 37 % 16 = 5.
                            bit = (mRand.Next() % bits);

                            // The integer fault nests, under S2 and SX, an ETC carrying the
                            // variable's type, the variable read through an ETC of type UINT32, a
                            // BXR element, and the constant 1 followed by BLS and the bit index,
                            // each constant as a D element with s set to U.
                            target = new XElement("S2",
                                        mod.Element("ID"),
                                        new XElement("SX",
                                            new XElement("ETC", mod.Attribute("type")),
                                            new XElement("RB",
                                                new XElement("SX",
                                                    new XElement("RB",
                                                        new XElement("SX",
                                                            new XElement("ETC", new XAttribute("type", "UINT32")),
                                                            mod.Element("ID"))),
                                                    new XElement("BXR"),
                                                    new XElement("RB",
                                                        new XElement("SX",
                                                            new XElement("D", new XAttribute("v", "1"), new XAttribute("s", "U")),
                                                            new XElement("BLS"),
                                                            new XElement("D", new XAttribute("v", bit.ToString()), new XAttribute("s", "U"))))))));
                        }
                        // Candidate containers are all FB, VB, LB, BB and AB elements of the new
                        // document; if there are none, the modulo by zero on the next line throws
                        // and the catch reports an error.
                        IEnumerable<XElement> targets = from x in xdoc.Descendants() where (x.Name.ToString().Equals("FB") || x.Name.ToString().Equals("VB") || x.Name.ToString().Equals("LB") || x.Name.ToString().Equals("BB") || x.Name.ToString().Equals("AB")) select x;

                        // mod is reused from here on: it now names the container that receives the
                        // fault, not the drawn declaration.
                        mod = targets.ToArray()[mRand.Next() % targets.Count()];
                        XElement preferedtarget = null;
                        bool injected = false;
                        // mod stays fixed in this loop. An empty container gets the fault as its
                        // only child; otherwise a random child is drawn and, with chance one half,
                        // the fault goes before it. When that coin fails, a child other than RT or
                        // BK ends the loop so the fault goes after it, while an RT or BK child
                        // leads to a new draw, so the fault is never placed directly after RT or
                        // BK.
                        while (true)
                        {
                            if (mod.Elements().Count() == 0)
                            {
                                mod.Add(target);
                                line = XmlRequestPort.GetInputLineByElement(mod);
                                Warnings.AddItem(string.Format("FIT: Injected data fault into boolean variable {0} (~input line {1}).", id, line));
                                injected = true;
                                break;
                            }

                            preferedtarget = mod.Elements().ToArray()[mRand.Next() % mod.Elements().Count()];
                            if (mRand.NextDouble() <= 0.5)
                            {
                                preferedtarget.AddBeforeSelf(target);
                                line = XmlRequestPort.GetInputLineByElement(preferedtarget);
                                Warnings.AddItem(string.Format("FIT: Injected data fault into integer variable {0} at bit {1}  (~input line {2}).", id, bit, line));
                                injected = true;
                                break;
                            }
                            if (!preferedtarget.Name.ToString().Equals("RT") && !preferedtarget.Name.ToString().Equals("BK"))
                            {
                                break;
                            }
                        }
                        // Reached only through the break on a child that is neither RT nor BK, so
                        // preferedtarget is set here.
                        if (!injected)
                        {
                            preferedtarget.AddAfterSelf(target);
                            line = XmlRequestPort.GetInputLineByElement(preferedtarget);
                            Warnings.AddItem(string.Format("FIT: Injected data fault into integer variable {0} at bit {1}  (~input line {2}).", id, bit, line));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception aborts the whole injection: an error is reported, false is
                // returned and the partly changed document is not stored.
                Errors.AddItem("FIT: Failed due to unkown internal error!");
                return false;
            }


            XmlOut.StoreXmlData(xdoc);
            return true;
        }
        #endregion
    }
}
