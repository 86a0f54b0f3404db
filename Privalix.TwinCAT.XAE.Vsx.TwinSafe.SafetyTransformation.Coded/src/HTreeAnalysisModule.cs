/*
 * Checks a parsed safety-module XML tree against coding rules and splits it for two outputs.
 * DoProcess walks the tree in several passes. It collects errors, which make the run fail, and
 * naming-convention warnings, which don't. It also fills the struct and array tables of the shared
 * CodingTransformationObject singleton, which the optional module-database rewrite later in the
 * same run reads. The main output gets the input document with its UserDefinedDefines content
 * cleared. The crossfeed output gets a new document holding copies of the variables, functions and
 * defines plus the input's crc32. Any exception during the passes becomes a single internal-error
 * report, and neither output is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Transformation.Errors;
using System.Xml.Linq;
using System.Diagnostics;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public class HTreeAnalysisModule : ForkModuleBase<IPipelineXmlData>
    {
        public XmlRequestForwardPort        XmlIn;
        public XmlProvidePort               XmlOut;
        public XmlProvidePort               CrossfeedXmlOut;
        CodingTransformationObject          mTrafoObject;

        /// <summary>
        /// Position of the element being examined. Each pass updates these so the catch block in
        /// DoProcess can report where an internal error happened.
        /// </summary>
        int line;
        String name;

        public HTreeAnalysisModule(string name, params object[] list)
            : base(name, list)
        {
            this.RPort = new XmlRequestForwardPort(this);
            // Index 0 carries the checked main document and index 1 the crossfeed document. The
            // typed fields below alias these same port objects.
            this.PPort = new XmlProvidePort[2] {new XmlProvidePort(this), new XmlProvidePort(this) };
            this.XmlIn = (XmlRequestForwardPort) this.RPort;
            this.XmlOut = (XmlProvidePort) this.PPort[0];
            this.CrossfeedXmlOut = (XmlProvidePort)this.PPort[1];
            this.mTrafoObject = CodingTransformationObject.Instance;
        }

        public override bool DoInit()
        {
            return true;
        }

        public override bool DoReinit()
        {
            return true;
        }

        public override void DoCleanup()
        {  
        }

        /// <summary>
        /// For an MVD member, builds an access path of alternating MVA marker and ID elements. It
        /// then adds the path under tmp's FB child as an S2 element with a 'target' ID and a nested
        /// SX element with a 'source' ID. For an MSD, it recurses into every child of the CBH that
        /// follows it, so nested structs yield one S2 per member.
        /// </summary>
        private void GenStructCodedTypeAssignments(System.Xml.Linq.XElement el, System.Xml.Linq.XElement tmp)
        {
            if (el.Name.ToString().Equals("MVD"))
            {
                List<XElement> MVA = new List<XElement>();
                for (System.Xml.Linq.XElement it = el; it.Parent.Parent.Name.ToString().Equals("CBH"); it = it.Parent)
                {
                    if (it.Parent.ElementsAfterSelf("MSI") != null)
                    {
                        // Inserting at 0 and then 1 puts each level's pair in front of the pairs
                        // from inner levels, so the outermost level ends up first. The member's
                        // own MVA and ID are appended last.
                        MVA.Insert(0, new XElement("MVA"));
                        MVA.Insert(1, it.Parent.ElementsAfterSelf("MSI").First().Element("ID"));
                    }
                }
                MVA.Add(new XElement("MVA"));
                MVA.Add(new XElement("ID", el.Element("ID").Value));

                // Once the first of the two wrappers is built, the path elements already have a
                // parent, so LINQ to XML clones them for the other. Both wrappers therefore carry
                // equal content.
                tmp.Element("FB").Add(new XElement("S2", new XElement("ID", "target"), MVA
                                                  , new XElement("SX", new XElement("ID", "source"), MVA)
                                      )
                     );
            }
            else if (el.Name.ToString().Equals("MSD"))
            {
                foreach (XElement i in el.ElementsAfterSelf("CBH").First().Elements())
                {
                    this.GenStructCodedTypeAssignments(i, tmp);
                }
            }
        }

        /// <summary>
        /// Records every member variable declared anywhere inside a struct body as a (dotted name,
        /// type) pair, in document order. The list is stored in the shared mModuleUserStructs under
        /// the struct's name attribute.
        /// </summary>
        private void GenFlatListOfStructMembers(System.Xml.Linq.XElement msd, System.Xml.Linq.XElement cbh)
        {
            System.Collections.Generic.List<Tuple<string, string> > CMVLs = new System.Collections.Generic.List<Tuple<string, string> >();

            foreach (System.Xml.Linq.XElement m in cbh.Descendants("MVD"))
            {
                string name = m.Element("ID").Value;

                // A member directly in cbh keeps its plain ID. For a member in a nested body,
                // ancestors are climbed and the ID of the MSI following each is prepended. The
                // climb stops at the first ancestor with no following MSI. For example, 'u8A'
                // whose body is followed by MSI 'inner' becomes 'inner.u8A' before any outer level
                // is prepended.
                System.Xml.Linq.XElement p = m;
                while (m.Parent.Name.ToString().Equals("CBH") && m.Parent != cbh)
                {
                    p = p.Parent;

                    if (p.ElementsAfterSelf("MSI").Count() == 0)
                        break;

                    name = p.ElementsAfterSelf("MSI").First().Element("ID").Value + "." + name;
                }

                CMVLs.Add(new Tuple<string, string>(name, m.Attribute("type").Value));
            }

            // This is an indexer assignment, so a struct name seen twice keeps only the last list.
            mTrafoObject.mModuleUserStructs[msd.Attribute("name").Value] = CMVLs;
        }

        public override bool DoProcess()
        {
            // All edits below, such as clearing the defines, are made on this new document, which
            // becomes the main output.
            System.Xml.Linq.XDocument xdocIn = new System.Xml.Linq.XDocument(((XmlRequestPort) XmlIn).GetXmlData());
            // A missing crc32 attribute on the input root throws here, before the try block. That
            // exception is therefore not turned into a T1600 report.
            System.Xml.Linq.XDocument crossfeed = new XDocument(new System.Xml.Linq.XElement("Crossfeed", new System.Xml.Linq.XAttribute("crc32", xdocIn.Root.Attribute("crc32").Value)));

            // Cleared by any rule violation reported as an error. Checks keep running after a
            // failure so one run reports every error, and warnings never change it.
            Boolean bSuccess = true;

            try
            {             
                /*check usage reserved identifier */
                Dictionary<string,XElement> mDefinedFunctions = new Dictionary<string, XElement>();

                // Visits every ID element in document order. One ID may raise several independent
                // errors, each reported twice: as a ReportItem and as a coded text line.
                foreach (System.Xml.Linq.XElement itID in from e in xdocIn.Descendants() where e.Name == "ID" select e)
                {
                    line = XmlRequestPort.GetInputLineByElement(itID, 0);
                    name = itID.Name.ToString();
                    if (itID.Name.ToString().Equals("ID"))
                    {
                        // The identifier value is checked against the built-in pure-function
                        // names and the two runtime names.
                        if (mTrafoObject.mGlobalPureFunctions.Contains(itID.Value) || itID.Value.Equals("____SPLCRuntime____") || itID.Value.Equals("_____SPLCRuntime_____"))
                        {
                            Errors.AddItem(new ReportItem((int)TECP.ReportEvent.UndefinedDataIdentifier, line, String.Format("not allowed use of reserved identifier '{0}'", itID.Value), false));
                            Errors.AddItem(String.Format("T6012 at line {0}: not allowed use of reserved identifier '{1}'.", line, itID.Value));
                            bSuccess = false;
                        }
                    }

                    // An ID directly under MFD is a function's name. The first declaration of a
                    // name is kept in mDefinedFunctions, and a later one with the same name is
                    // T6013. The duplicate still goes through the forbidden-name check below.
                    if (itID.Parent.Name.ToString().Equals("MFD"))
                    {
                        if (mDefinedFunctions.ContainsKey(itID.Value))
                        {
                            Errors.AddItem(new ReportItem((int)TECP.ReportEvent.OverloadingFunctionDeclaration, line, String.Format("not allowed overloading function declaration '{0}'", itID.Value), false));
                            Errors.AddItem(String.Format("T6013 at line {0}: not allowed overloading function declaration '{1}'", line, itID.Value));
                            bSuccess = false;
                        }                        
                        else
                        {                           
                            mDefinedFunctions[itID.Value] = itID.Parent;
                        }


                        // Modules named as one of the three helper libraries may use names from
                        // mForbiddenTypenames. Any other module gets T6018 for such a function
                        // name.
                        switch (CodingTransformationObject.Instance.mModuleName)
                        {
                            case "PrivalixSafeHelperLib":
                            case "PrivalixSafeFloatLib":
                            case "PrivalixCephesSingleLib":
                                // allow 
                                break;
                            default:                               
                                if(mTrafoObject.mForbiddenTypenames.Contains(itID.Value))
                                {
                                    Errors.AddItem(new ReportItem((int)TECP.ReportEvent.ForbiddenFunctionName, line, String.Format("not allowed user-defined function name '{0}'", itID.Value), false));
                                    Errors.AddItem(String.Format("T6018 at line {0}: not allowed user-defined function name '{1}'", line, itID.Value));
                                    bSuccess = false;
                                }
                                break;
                        }

                    }

                }

                /*Gen Struct type list*/
                CodingTransformationObject.Instance.mModuleUserStructs = new Dictionary<string,List<Tuple<string,string>> > ();

                // Without a UserDefinedTypes element, udt is null, so the loops below throw and
                // the run ends in T1600.
                System.Xml.Linq.XElement udt = xdocIn.Root.Element("UserDefinedTypes");
                foreach (System.Xml.Linq.XElement msd in udt.Elements("MSD"))
                {
                    line = XmlRequestPort.GetInputLineByElement(msd, 0);
                    name = msd.Name.ToString();

                    // Each MSD's members are read from the first CBH sibling that follows it.
                    System.Xml.Linq.XElement cbh = msd.ElementsAfterSelf("CBH").First();
                    this.GenFlatListOfStructMembers(msd, cbh);
                }

                /*Gen array type list*/
                CodingTransformationObject.Instance.mModuleUserArrays = new Dictionary<string, Tuple<string, int,int,int>>();

                foreach (System.Xml.Linq.XElement A in udt.Elements("A1D").Concat(udt.Elements("A2D")).Concat(udt.Elements("A3D"))) 
                {
                    line = XmlRequestPort.GetInputLineByElement(A, 0);
                    string An = A.Name.ToString();
                    // Missing dimensions stay 1. int.TryParse writes 0 for a non-numeric value, so
                    // n="x" gives dim1 = 0 and later an array type with no DataField entries. A
                    // missing attribute throws instead.
                    int dim1 = 1, dim2 = 1, dim3 = 1;

                    switch(An)
                    {
                        case "A1D":
                            int.TryParse(A.Attribute("n").Value, out dim1);
                            break;
                        case "A2D":
                            int.TryParse(A.Attribute("n").Value, out dim1);
                            int.TryParse(A.Attribute("k").Value, out dim2);
                            break;
                        case "A3D":
                            int.TryParse(A.Attribute("n").Value, out dim1);
                            int.TryParse(A.Attribute("k").Value, out dim2);
                            int.TryParse(A.Attribute("l").Value, out dim3);
                            break;
                    }

                    // Stored as (element type, n, k, l) under the array's name. A later array with
                    // the same name replaces the earlier one.
                    mTrafoObject.mModuleUserArrays[A.Attribute("name").Value] = new Tuple<string,int,int,int>(A.Attribute("type").Value, dim1, dim2, dim3);
                }


                /*check variable name convention*/
                Dictionary<string, String> mNamePrefix = new Dictionary<string, string>() 
                   {
                       {"INT8","i8"},{"UINT8","u8"},{"INT16","i16"},{"UINT16","u16"},{"INT32","i32"},{"UINT32","u32"},{"SINT","i8"},{"USINT","u8"},{"INT","i16"},{"UINT","u16"},{"DINT","i32"},{"UDINT","u32"},{"FLOAT","r32"},{"REAL","r32"},{"DOUBLE","r64"},{"LREAL","r64"},
                       {"safeINT8","i8"},{"safeUINT8","u8"},{"safeINT16","i16"},{"safeUINT16","u16"},{"safeINT32","i32"},{"safeUINT32","u32"},{"safeSINT","i8"},{"safeUSINT","u8"},{"safeINT","i16"},{"safeUINT","u16"},{"safeDINT","i32"},{"safeUDINT","u32"},{"safeFLOAT","r32"},{"safeREAL","r32"},{"safeDOUBLE","r64"},{"safeLREAL","r64"}
                   };

                // mNamePrefix maps each integer and floating type, plain and safe variant alike,
                // to the prefix its names should start with. For example, UINT16 and safeUINT16
                // both want 'u16'. This pass checks every member variable except
                // SAFETY_PROJECT_FCS.
                foreach (System.Xml.Linq.XElement mv in xdocIn.Descendants("MVD"))
                {
                    line = XmlRequestPort.GetInputLineByElement(mv, 0); 
                    String t = mv.Attribute("type").Value;
                    String n = mv.Element("ID").Value;

                    if (! n.Equals("SAFETY_PROJECT_FCS"))
                    {
                        if (mNamePrefix.ContainsKey(t))
                        {
                            // For a known type, the name must begin with that type's prefix, so a
                            // UINT16 named 'speed' gets W6510 asking for 'u16'. The length test
                            // keeps Substring from throwing on names shorter than the prefix.
                            if (n.Length < mNamePrefix[t].Length || !n.Substring(0, mNamePrefix[t].Length).Equals(mNamePrefix[t]))
                            {
                                Warnings.AddItem(new ReportItem((int)TECP.ReportEvent.VariableNameConvention, line, String.Format("name of user-defined {1} module/struct variable '{0}' should indicate type by prefix '{2}'", n, t, mNamePrefix[t]), false));
                                Warnings.AddItem(String.Format("W6510 at line {0}: name of user-defined {2} module/struct variable '{1}' should indicate type by prefix '{3}'", line, n, t, mNamePrefix[t]));
                            }
                        }
                        else if (n.Length == 2 && mNamePrefix.ContainsValue(n.Substring(0, 2)) ||
                            n.Length >= 3 && mNamePrefix.ContainsValue(n.Substring(0, 3)))
                        {
                            // Types not in the map get W6511 when the name begins with any type
                            // prefix. A two-character prefix is compared only when the name is
                            // exactly two characters long; otherwise the first three characters
                            // are compared. So a BOOL named 'i16Flag' is flagged.
                            Warnings.AddItem(new ReportItem((int)TECP.ReportEvent.ConfusingVariableName, line, String.Format("name of user-defined {1} module/struct variable '{0}' has confusing name prefix", n, t), false));
                            Warnings.AddItem(String.Format("W6511 at line {0}: name of user-defined {2} module/struct variable '{1}' has confusing name prefix", line, n, t));
                        }
                    }
                }

                foreach (System.Xml.Linq.XElement mv in xdocIn.Descendants("AG"))
                {
                    line = XmlRequestPort.GetInputLineByElement(mv, 0); 
                    String t = mv.Attribute("type").Value;
                    String n = mv.Element("ID").Value;
                    // A function argument gets W6512 only when its type is known and its name
                    // starts with a prefix belonging to a different type. For example, a REAL
                    // argument 'i32Val' has prefix 'i32' where 'r32' is expected. A missing prefix
                    // is not reported for arguments.
                    if ((n.Length == 2 && mNamePrefix.ContainsValue(n.Substring(0, 2)) && mNamePrefix.ContainsKey(t) && !mNamePrefix[t].Equals(n.Substring(0,2))) ||
                            (n.Length >= 3 && mNamePrefix.ContainsValue(n.Substring(0, 3)) && mNamePrefix.ContainsKey(t) && !mNamePrefix[t].Equals(n.Substring(0, 3))) )
                    {
                        Warnings.AddItem(new ReportItem((int)TECP.ReportEvent.ConfusingVariableName, line, String.Format("name of user-defined {1} function argument '{0}' has confusing name prefix", n, t), false));
                        Warnings.AddItem(String.Format("W6512 at line {0}: name of user-defined {2} function argument '{1}' has confusing name prefix", line, n, t));
                    }
                }

                // Counts the entries in the shared mModuleVariables: more than 250 gives only
                // W6536, and 51 to 250 gives W6509. The report uses the line and name left by the
                // preceding loops.
                if (CodingTransformationObject.Instance.mModuleVariables.Keys.ToList().Count() > 250)
                {
                    Warnings.AddItem(new ReportItem((int)TECP.ReportEvent.NumberOfVariablesGreatest250, line, String.Format("user-defined module variable count for safe module '{0}' is >250  (break down your application into smaller modules)", name), false));
                    Warnings.AddItem(String.Format("W6536 at line {0}: user-defined module variable count for safe module '{1}' is >250  (break down your application into smaller modules)", line, name));
                }
                else if (CodingTransformationObject.Instance.mModuleVariables.Keys.ToList().Count() > 50)
                {
                    Warnings.AddItem(new ReportItem((int)TECP.ReportEvent.NumberOfVariablesGreatest50, line, String.Format("user-defined module variable count for safe module '{0}' is >50 (break down your application into smaller modules)", name), false));
                    Warnings.AddItem(String.Format("W6509 at line {0}: user-defined module variable count for safe module '{1}' is >50 (break down your application into smaller modules)", line, name));
                }

                /* floating point literal */

                foreach (System.Xml.Linq.XElement lit in xdocIn.Descendants("F"))
                {
                    String s = lit.Attribute("s").Value;
                    // A floating-point literal must carry the suffix f or F, and any other value
                    // in s is T6017.
                    if (!s.Equals("f") && !s.Equals("F"))
                    {
                        line = XmlRequestPort.GetInputLineByElement(lit, 0);
                        Errors.AddItem(new ReportItem((int)TECP.ReportEvent.FloatingPointLiteral, line, String.Format("not allowed floating point literal '{0}' (decimal with type suffix f/F is allowed only)", lit.Attribute("v").Value), false));
                        Errors.AddItem(String.Format("T6017 at line {0}: not allowed floating point literal '{1}'(decimal with type suffix f / F is allowed only)", line, lit.Attribute("v").Value));
                        bSuccess = false;
                    }
                }

                /* pragma directive */
                foreach (System.Xml.Linq.XElement prgm in xdocIn.Descendants("PRGM"))
                {
                    if (!prgm.Attribute("op").Value.Equals("once"))
                    {
                        line = XmlRequestPort.GetInputLineByElement(prgm, 0);
                        Errors.AddItem(new ReportItem((int)TECP.ReportEvent.IlladvisedPragma, line, String.Format("not allowed pragma directive"), false));
                        Errors.AddItem(String.Format("T6019 at line {0}: not allowed pragma directive", line));
                        bSuccess = false;
                    }
                }

                /* redefinition*/
                HashSet<string> definitions = new HashSet<string>();
                foreach (System.Xml.Linq.XElement def in xdocIn.Descendants("DEFN"))
                {
                    // Define names must be unique across the whole document. The first DEFN of a
                    // name is recorded, and each later one is T6016.
                    if (!definitions.Contains(def.Element("ID").Value))
                    {
                        definitions.Add(def.Element("ID").Value);
                    }
                    else
                    {
                        line = XmlRequestPort.GetInputLineByElement(def, 0);
                        name = def.Element("ID").Value;
                        Errors.AddItem(new ReportItem((int)TECP.ReportEvent.Redefinition, line, String.Format("not allowed redefinition of prepocessor define '{0}'", name), false));
                        Errors.AddItem(String.Format("T6016 at line {0}: not allowed redefinition of prepocessor define '{1}'", line, name));
                        bSuccess = false;
                    }
                }

                /*module database update*/
                if (mTrafoObject.mUpdateModuleDatabase)
	            {
                    // Rebuilds the first UserDeclaration of the module database from scratch.
                    // RemoveAll drops its children and attributes, then the five sections are
                    // added in a fixed order and filled below.
                    XElement modDecla = mTrafoObject.currModuleDatabaseRef.Root.Descendants("UserDeclaration").First();
                    modDecla.RemoveAll();                    

                    modDecla.Add(new XElement("UserIncludes"));
                    modDecla.Add(new XElement("UserDefines"));
                    modDecla.Add(new XElement("UserTypes"));
                    modDecla.Add(new XElement("UserVariables"));
                    modDecla.Add(new XElement("UserFunctions"));

                    /* global variables */
                    foreach (System.Xml.Linq.XElement mv in xdocIn.Descendants("CBH").Last().Elements("MVD"))
                    {
                        // Global variables are the MVD children of the last CBH in document order.
                        // They are listed before the entries of mModuleVariables.
                        modDecla.Element("UserVariables").Add(new XElement("ModuleVariable"
                                                        , new XAttribute("name", mv.Element("ID").Value)
                                                        , new XAttribute("type", mv.Attribute("type").Value)
                                                        ));
                    }
                    foreach (KeyValuePair<string, Tuple<string, int> > mv in mTrafoObject.mModuleVariables)
                    {
                        modDecla.Element("UserVariables").Add(new XElement("ModuleVariable"
                                                        , new XAttribute("name", mv.Key)
                                                        , new XAttribute("type", mv.Value.Item1)
                                                        ));
                    }

                    /* user-defined types */
                    foreach (KeyValuePair<string, List<Tuple<string, string>>> mvd in mTrafoObject.mModuleUserStructs)
                    {
                        // Each struct becomes a CustomType with one DataField per member, using
                        // the dotted names from GenFlatListOfStructMembers.
                        XElement cMVD = new XElement("CustomType"
                                            , new XAttribute("name", mvd.Key)
                                            , new XAttribute("concept", "struct"));
                        foreach (Tuple<string, string> m in mvd.Value)
                        {
                            cMVD.Add(new XElement("DataField"
                                              , new XAttribute("type",m.Item2)
                                              , new XAttribute("name",m.Item1)
                                    ));
                        }
                        modDecla.Element("UserTypes").Add(cMVD);
                    }

                    foreach (KeyValuePair<String, Tuple<string, int, int, int>> mvd in mTrafoObject.mModuleUserArrays)
                    {
                        XElement cMVD = new XElement("CustomType"
                                            , new XAttribute("name", mvd.Key)
                                            , new XAttribute("concept", "array"));

                        // Every index combination becomes a DataField. A2D n=2, k=3 gives [0][0]
                        // through [1][2], six fields. A3D n=2, k=1, l=2 gives [0][0][0],
                        // [0][0][1], [1][0][0] and [1][0][1].
                        int dim1 = mvd.Value.Item2, dim2 = mvd.Value.Item3, dim3 = mvd.Value.Item4;
                        for (int i = 0; i < dim1; i++)
                        {
                            // A dimension of 1 is treated as absent, so a 2D array declared with
                            // k=1 is listed with single-index names; a 3D array with l>1 keeps k.
                            if (dim2 > 1 || dim3 > 1)
                            {
                                for (int j = 0; j < dim2; j++)
                                {
                                    if (dim3 > 1)
                                    {
                                        for (int k = 0; k < dim3; k++)
                                        {
                                            cMVD.Add(new XElement("DataField",
                                                            new XAttribute("type", mvd.Value.Item1),
                                                            new XAttribute("name", String.Format("[{0}][{1}][{2}]",i,j,k)))

                                            );
                                        }
                                    }
                                    else
                                    {
                                        cMVD.Add(new XElement("DataField",
                                                            new XAttribute("type", mvd.Value.Item1),
                                                            new XAttribute("name", String.Format("[{0}][{1}]", i, j)))

                                          );
                                    }
                                }
                            }
                            else
                            {
                                cMVD.Add(new XElement("DataField",
                                                    new XAttribute("type", mvd.Value.Item1),
                                                    new XAttribute("name", String.Format("[{0}]", i)))

                                  );
                            }
                        }

                        modDecla.Element("UserTypes").Add(cMVD);
                    }

                    /* user-defined functions */
                    foreach (System.Xml.Linq.XElement mf in xdocIn.Descendants("CBH").Last().Elements("MFD"))
                    {
                        // Functions of the last CBH become ModuleFunction entries with their AL/AG
                        // arguments in order. ReturnValue gets a copy of the type attribute, and a
                        // function without one gets no ReturnValue.
                        XElement cMFD = new XElement("ModuleFunction"
                                            , new XAttribute("name", mf.Element("ID").Value));

                        foreach (XElement mp in mf.Element("AL").Elements("AG"))
                        {
                            cMFD.Add(new XElement("FunctionArgument"
                                                , new XAttribute("name", mp.Element("ID").Value)
                                                , new XAttribute("type", mp.Attribute("type").Value)
                                        ));
                        }
                        if (mf.Attribute("type") != null)
                        {
                            cMFD.Add(new XElement("ReturnValue", mf.Attributes("type")));
                        }

                        modDecla.Element("UserFunctions").Add(cMFD);
                    }

                    // The functions under the first UserDefinedFunctions element are added the
                    // same way, except the one named SafeAssignment.
                    foreach (System.Xml.Linq.XElement mf in xdocIn.Descendants("UserDefinedFunctions").First().Elements("MFD"))
                    {
                        if (!mf.Element("ID").Value.Equals("SafeAssignment"))
                        {
                            XElement cMFD = new XElement("ModuleFunction"
                                                    , new XAttribute("name", mf.Element("ID").Value));

                            foreach (XElement mp in mf.Element("AL").Elements("AG"))
                            {
                                cMFD.Add(new XElement("FunctionArgument"
                                                    , new XAttribute("name", mp.Element("ID").Value)
                                                    , new XAttribute("type", mp.Attribute("type").Value)
                                            ));
                            }
                            if (mf.Attribute("type") != null)
                            {
                                cMFD.Add(new XElement("ReturnValue", mf.Attributes("type")));
                            }

                            modDecla.Element("UserFunctions").Add(cMFD);
                        }
                    }

                    /*user-defined defines*/
                    foreach (XElement mdef in xdocIn.Descendants("UserDefinedDefines").First().Elements("DEFN"))
                    {
                        // Rebuilds the define's value as source text. A leading RB means the
                        // expression sits in RB/EX and the result is wrapped in parentheses. An
                        // ETC child adds a cast, ADD or SUB adds a sign, and the last child must
                        // be a literal. For example, RB/EX holding ETC type UINT16, SUB and D v=5
                        // gives '((UINT16)-5)'.
                        XElement cDef = new XElement("ConstantDefine"
                                            , new XAttribute("name", mdef.Element("ID").Value));
                        XElement vl = mdef.Element("VL");
                        bool is_rb = false;
                        if (vl.Elements().First().Name.ToString().Equals("RB"))
                        {
                            vl = vl.Element("RB").Element("EX");
                            is_rb = true;
                        }
                        String vlCode = "";
                        if (vl.Element("ETC") != null)
                        {
                            vlCode = "(" + vl.Element("ETC").Attribute("type").Value + ")";
                        }
                        if (vl.Element("ADD") != null)
                        {
                            vlCode += "+";
                        }
                        else if (vl.Element("SUB") != null)
                        {
                            vlCode += "-";
                        }
                        XElement vK = vl.Elements().Last();
                        switch (vK.Name.ToString())
                        {
                            case "L":
                            case "B":
                            case "D":
                            case "X":
                            case "F":
                                // B and X get their 0b or 0x base prefix before the value, and an
                                // s attribute is appended as the suffix.
                                if (vK.Name.ToString().Equals("B"))
                                {
                                    vlCode += "0b";
                                }
                                else if (vK.Name.ToString().Equals("X"))
                                {
                                    vlCode += "0x";
                                }
                                vlCode += vK.Attribute("v").Value;
                                if (vK.Attribute("s") != null)
                                {
                                    vlCode += vK.Attribute("s").Value;
                                }
                                break;
                            default:
                                // Any other last child ends up in the catch below as T1600, and
                                // the run returns false.
                                throw new Exception();
                        }
                        if (is_rb)
                        {
                            vlCode = "(" + vlCode + ")";
                        }
                        cDef.Add(new XAttribute("value", vlCode));
                        modDecla.Element("UserDefines").Add(cDef);
                    }
                }

                /*cut unused elements for crossfeed generator*/
                crossfeed.Root.Add(xdocIn.Root.Element("CBH").Element("UserDefinedVariables"));
                crossfeed.Root.Add(xdocIn.Root.Element("CBH").Element("UserDefinedFunctions"));
                crossfeed.Root.Add(xdocIn.Root.Element("UserDefinedDefines"));

                // The sections above were added as copies, because Add clones elements that
                // already have a parent. Clearing the defines here therefore empties them only in
                // the main output. RemoveAll also drops the element's attributes, and the copy
                // must come first or the crossfeed would lose its defines.
                xdocIn.Root.Element("UserDefinedDefines").RemoveAll();
            }
            catch (Exception e)
            {
                // Any exception from the passes ends here, including those from missing elements
                // or attributes. It produces a T1600 report with the last recorded name and line,
                // and an early return that stores neither output.
                Trace.WriteLine(e.Message);
                Errors.AddItem(String.Format("T1600: internal transformation model error related to element {0} close to line {1}", name, line));
                Errors.AddItem(new ReportItem((int)TECP.CgtrEvent.InternalTrafoError, line, String.Format("internal transformation model error"), false));
                return false;
            }

            // Both outputs are stored only after every pass finishes. The result is false if any
            // error was reported above; warnings alone leave it true.
            XmlOut.StoreXmlData(xdocIn);
            CrossfeedXmlOut.StoreXmlData(crossfeed);
            return bSuccess;

        }
    }
}
