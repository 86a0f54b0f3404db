/*
 * Cross-checks the module functions declared in the module database against the ones implemented.
 * It reports W6601 when a declared function has no implementation and W6600 when an implemented
 * function's arguments differ from its declaration. DoProcess takes the header tree from input 0
 * and the C++ tree from input 1, runs FinalTreeAnalysis on them, and then passes each input
 * document unchanged to the output with the same index. The check runs only when the shared
 * CodingTransformationObject instance has mUpdateModuleDatabase set; that object's
 * currModuleDatabaseRef supplies both name lists. Problems are reported as warnings, and the
 * analysis result is always true.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using System.Diagnostics.CodeAnalysis;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Common Tree Analysis Module
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Instantiated from XML")]
    public class CommonTreeAnalysisModule : XmlJoinForkModule
    {

        /// <summary>
        /// Shared transformation state, taken from CodingTransformationObject.Instance at
        /// construction. FinalTreeAnalysis reads its database flag and its database document.
        /// </summary>
        private CodingTransformationObject mTrafoObject;

        /// <summary>
        /// Init function of Common Tree Analysis Module
        /// </summary>
        /// <returns> true </returns>
        public override bool DoInit()
        {
            return true;
        }

        /// <summary>
        /// Function to reinit instance of Common Tree Analysis Module
        /// </summary>
        public override bool DoReinit()
        {
            // This module keeps no state of its own to reset, so reinitialising simply repeats
            // DoInit.
            return this.DoInit();
        }

        /// <summary>
        /// Cleanup function of Common Tree Analysis Module
        /// </summary>
        public override void DoCleanup()
        { }

        /// <summary>
        /// Constructor for tree analysis module class.
        /// </summary>
        /// <param name="name">Transformation module file name</param>
        public CommonTreeAnalysisModule(string name)
            : base(name, 2)
        {
            this.mTrafoObject = CodingTransformationObject.Instance;
        }

        /// <summary>
        /// function to tree analysis
        ///  - checks declared module functions against their implementation.
        /// </summary>
        /// <param name="htree"></param>
        /// <param name="cpptree"></param>
        /// <returns></returns>
        public bool FinalTreeAnalysis(XDocument htree, XDocument cpptree)
        {
            // Nothing below changes this flag, so the method returns true whatever warnings it
            // raises.
            bool errorFlag = true;

            if (mTrafoObject.mUpdateModuleDatabase)
            {
                // The declared list is the UserFunctions child of the first UserDeclaration.
                // First() throws InvalidOperationException if the database has no UserDeclaration
                // or no UserImplementation element.
                XElement userFunctionsDecl = (XElement)((IEnumerable<XElement>)mTrafoObject.currModuleDatabaseRef.Root.Descendants("UserDeclaration")).First<XElement>().Element("UserFunctions");
                XElement userFunction = ((IEnumerable<XElement>)mTrafoObject.currModuleDatabaseRef.Root.Descendants("UserImplementation")).First<XElement>();

                int lineNr;

                // Implemented names are collected first so that each declared name can be looked
                // up directly.
                HashSet<string> functionList = new HashSet<string>();
                foreach (XElement element in userFunction.Elements("ModuleFunction"))
                {
                    functionList.Add(element.Attribute("name").Value); //HashSetの中に既に関数は格納されているのであれば何もしない。
                }
                foreach (XElement element in userFunctionsDecl.Elements("ModuleFunction"))
                {
                    string FunctionName = element.Attribute("name").Value;
                    if (!functionList.Contains(FunctionName))
                    {
                        // A missing implementation has no element of its own, so the warning
                        // reports the line of the first UserDefinedFunctionsDef element in the C++
                        // tree.
                        lineNr = XmlRequestPort.GetInputLineByElement(((IEnumerable<XElement>)cpptree.Descendants("UserDefinedFunctionsDef")).First<XElement>(), 0);
                        Warnings.AddItem("W6601 at line " + lineNr + ":module function '" + FunctionName + "' declared but not implemented");
                        Warnings.AddItem(new ReportItem(6601, lineNr, "module function '" + FunctionName + "' declared but not implemented", false));
                    }
                    else if (!System.Text.RegularExpressions.Regex.Match(FunctionName, "^(Init|InputUpdate|OutputUpdate|CycleUpdate)$").Success)
                    { //もし、ファンクションが見つかったとき
                        // The exact-match regex above skips Init, InputUpdate, OutputUpdate and
                        // CycleUpdate. For every other function, the declaration (MFD) and the
                        // implementation (UDF) are found by ID, and First() throws if either tree
                        // has no match.
                        XElement fD = htree.Descendants("MFD").Where(x => x.Element("ID").Value.Equals(FunctionName)).First();
                        XElement fT = cpptree.Descendants("UDF").Where(x => x.Element("ID").Value.Equals(FunctionName)).First();

                        if (fT.Descendants("AG").Count() > 0)
                        {
                            // Arguments are paired by position. argSearchT moves one step through
                            // the implementation's AG list for each declared AG and stays on its
                            // last element once that list runs out. Example: declared (a, b)
                            // against implemented (a, c) compares a with a, then b with c, and
                            // warns once.
                            XElement argSearchT = fT.Descendants("AG").First();
                            foreach (XElement argSearchD in fD.Descendants("AG"))
                            {
                                lineNr = XmlRequestPort.GetInputLineByElement(fT, 0);

                                if ((argSearchT.Element("ID").Value != argSearchD.Element("ID").Value) || (argSearchT.Attribute("type").Value != argSearchD.Attribute("type").Value))
                                {
                                    Warnings.AddItem("W6600 at line " + lineNr + ": implementation of module function '" + FunctionName + "' deviates from declaration");
                                    Warnings.AddItem(new ReportItem(6600, lineNr, "implementation of module function '" + FunctionName + "' deviates from declaration", false));
                                }
                                if (argSearchT.ElementsAfterSelf("AG").Count() > 0)
                                {
                                    argSearchT = argSearchT.ElementsAfterSelf("AG").First();
                                }
                            }
                        }
                    }
                }
            }

            return (errorFlag);
        }

        /// <summary>
        /// Process call of Common Tree Analysis Module:
        /// </summary>
        /// <returns>
        ///  - true
        /// </returns>
        public override bool DoProcess()
        {         
            // Input order matters: port 0 holds the header tree and port 1 holds the C++ tree.
            XDocument htree = XmlIn[0].GetXmlData();
            XDocument cpptree = XmlIn[1].GetXmlData();

            bool analysisPassed = true;
            analysisPassed &= this.FinalTreeAnalysis(htree, cpptree);

            // Each output receives the document from the input with the same index, so this loop
            // needs at least as many inputs as outputs.
            for (int count = 0; count < XmlOut.Count(); count++)
            {
                this.XmlOut[count].StoreXmlData(XmlIn[count].GetXmlData());
            }
            return (analysisPassed);
        }
    }
}
