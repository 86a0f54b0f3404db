/*
 * Turns an intermediate safety-program XML document into a coded form. It copies the first input,
 * renames identifiers, types and element names, and adds a block of coded constant values. Each
 * constant x is stored as two long values: cc1 = x*A_cc1 + B_cc1 and cc2 = x*A_cc2 + B_cc2. These
 * are later rewritten as INT64-cast literals. DoProcess runs the steps in a fixed order: FCS
 * module removal, identifier renaming, type and constant rewriting, then the CTR, CTA, CRC and DLI
 * additions and block renaming. The second input only supplies its root crc32 value, and line and
 * name record the current element for the T1700 error report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Xml.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    /// <summary>
    /// Join module with two XML inputs and one XML output; the transformed copy of input 0 is
    /// published on XmlOut only when DoProcess succeeds.
    /// </summary>
    public class HCodingTransformatorModule : JoinModuleBase<IPipelineXmlData>
    {
        //input ports
        public XmlRequestForwardPort[] XmlIn;

        //output ports
        public XmlProvidePort XmlOut;

        /// <summary>
        /// Line of the element most recently visited by the transformation loops; read only by the
        /// error report in DoProcess, so it shows roughly where a failure happened.
        /// </summary>
        private int line = 0;
        /// <summary>
        /// Element name most recently visited, paired with line for the T1700 message; an empty
        /// string means no element has been visited since the last reinit.
        /// </summary>
        private string name = "";

        /// <summary>
        /// The two channels use different multipliers and offsets of opposite sign. For x = 1, cc1
        /// = 42701 + 42698 = 85399 and cc2 = -42703 - 42699 = -85402. The same input therefore
        /// never produces the same number on both channels.
        /// </summary>
        private const long A_cc1 = 42701;
        private const long A_cc2 = -42703;
        private const long B_cc1 = 42698;
        private const long B_cc2 = -42699;

        /// <summary>
        /// Builds the ports and exposes them through typed fields; port index 0 is the document
        /// that gets transformed, index 1 is only read for its crc32.
        /// </summary>
        public HCodingTransformatorModule(string name, params object[] list)
            : base(name, list) {

            // initiate output ports
            PPort = new XmlProvidePort(this);

            // initiate input port
            RPort = new XmlRequestForwardPort[2];
            // Exactly two request ports are created, matching the XmlIn[0] and XmlIn[1] accesses
            // in DoProcess; a different count would make those indexes fail or leave inputs
            // unused.
            for (int i = 0; i < 2; i++)
            {
                RPort[i] = new XmlRequestForwardPort(this);
            }

            // specify module ports
            XmlIn = (XmlRequestForwardPort[])RPort;
            // XmlIn and XmlOut alias the base-class RPort and PPort objects, so storing through
            // XmlOut is the same as storing through PPort.
            XmlOut = (XmlProvidePort)PPort;
        }

        /// <summary>
        /// No setup is needed before processing; the error-position fields start at their declared
        /// defaults.
        /// </summary>
        public override Boolean DoInit()
        {
            return true;
        }

        /// <summary>
        /// Clears the error-position fields so a report from a new run never shows the element or
        /// line of a previous one.
        /// </summary>
        public override Boolean DoReinit()
        {
            line = 0;
            name = "";
            return true;
        }

        /// <summary>
        /// Holds no resources, so there is nothing to release.
        /// </summary>
        public override void DoCleanup()
        {
        }

        /// <summary>
        /// The int input is widened to long before multiplying by the long constant, so even
        /// int.MinValue stays in range: -2147483648*42701 + 42698 fits in a long. For 0 the result
        /// is just B_cc1 = 42698.
        /// </summary>
        private long GetCodedValue_INT32_CC1(int input)
        {
            return (input * A_cc1 + B_cc1);
        }

        /// <summary>
        /// uint times long is computed in long, so UInt32.MaxValue is coded without wrap-around;
        /// for 0 and 1 it matches the INT32 variant (42698 and 85399).
        /// </summary>
        private long GetCodedValue_UINT32_CC1(uint input)
        {
            return (input * A_cc1 + B_cc1);
        }

        /// <summary>
        /// Second channel with a negative multiplier: 0 gives -42699, 1 gives -85402, and 127 gives
        /// 127*(-42703) - 42699 = -5465980.
        /// </summary>
        private long GetCodedValue_INT32_CC2(int input)
        {
            return (input * A_cc2 + B_cc2);
        }

        /// <summary>
        /// Unsigned counterpart of the second channel; used for BOOL and FLOAT32 constants so
        /// values above int.MaxValue are accepted.
        /// </summary>
        private long GetCodedValue_UINT32_CC2(uint input)
        {
            return (input * A_cc2 + B_cc2);
        }

        private long GetDecodedValue_INT32(long z_cc1, long z_cc2)
        {
            return (z_cc1 + z_cc2 - 1) / 2;
        }

        /// <summary>
        /// Rewrites the text of every ID element. The names CSafeUserApplication, Init,
        /// InputUpdate, OutputUpdate, CycleUpdate and SafeAssignment get special handling; every
        /// other identifier x becomes _x_. DoProcess calls this before adding the constants, so
        /// injected IDs such as _FALSE_ are not wrapped a second time.
        /// </summary>
        private void TransformIndentifiers(XDocument xml)
        {

            foreach (XElement element in xml.Descendants("ID"))
            {
                // Position is captured before the change so an exception raised for this element
                // is reported at its line.
                line = XmlRequestPort.GetInputLineByElement(element, 0);
                name = element.Name.ToString();

                string value = element.Value.ToString();

                // SafeAssignment is excluded here and matches neither branch below, so it passes
                // through unchanged.
                if (!value.Equals("CSafeUserApplication") && !value.Equals("Init") && !value.Equals("InputUpdate") && !value.Equals("OutputUpdate") && !value.Equals("CycleUpdate") && !value.Equals("SafeAssignment"))
                {
                    // An ordinary identifier such as counter becomes _counter_.
                    element.Value = "_" + value + "_";
                }
                else if (value.Equals("CSafeUserApplication"))
                {
                    // The application class name gets a prefix: CSafeUserApplication becomes
                    // CodedCSafeUserApplication.
                    element.Value = "Coded" + value;
                } else if (value.Equals("Init") || value.Equals("InputUpdate") || value.Equals("OutputUpdate") || value.Equals("CycleUpdate"))
                {
                    // The four cycle entry points get a suffix, e.g. Init becomes InitCoded and
                    // CycleUpdate becomes CycleUpdateCoded.
                    element.Value = value + "Coded";
                }

            }
        }

        /// <summary>
        /// Rewrites includes and the user class, adds a CodedConstValues block after the last
        /// TsGroup, wraps typed elements in CCodedType&lt;&gt;, casts constant literals to INT64
        /// and drops UserDefinedDefines. Calls to Last() and First() throw when INCL,
        /// UserClassDeclaration or TsGroup is missing; DoProcess turns that into T1700. The result
        /// is always true.
        /// </summary>
        private bool TransformTypesAndConstants(XDocument xml)
        {
            //Inject include-Elements
            foreach (XElement element in xml.Descendants("INCL"))
            {
                // Every existing header gets the suffix before the two new includes are appended,
                // so the new ones do not receive it; an INCL without a header attribute throws
                // here.
                element.Attribute("header").Value += "Coded";
            }
            // Each Last() is evaluated after the previous insertion, so CodedType is placed after
            // the original includes and SafeModuleCodedBase after CodedType.
            xml.Descendants("INCL").Last().AddAfterSelf(
                new XElement("INCL", new XAttribute("header", "CodedType")));
            xml.Descendants("INCL").Last().AddAfterSelf(
                new XElement("INCL", new XAttribute("header", "SafeModuleCodedBase")));

            // apply constant values to UserClassDeclaration
            xml.Descendants("UserClassDeclaration").First().Attribute("name").Value += "Coded";
            // Only the first UserClassDeclaration is renamed and given the base attribute;
            // DoProcess later reads the renamed name from the root's direct child to name the CTR
            // element.
            xml.Descendants("UserClassDeclaration").First().Add(
                new XAttribute("base", "CSafeModuleCodedBase"));

            // inject xml constant nodes

            // Boolean
            XElement boolean_false = new XElement("CV",
                new XElement("ID", "_FALSE_"),
                new XAttribute("type", "BOOL"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(0))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(0))));
            // TRUE is coded from 1: cc1 85399, cc2 -85402; FALSE uses 0: cc1 42698, cc2 -42699.
            XElement boolean_true = new XElement("CV",
                new XElement("ID", "_TRUE_"),
                new XAttribute("type", "BOOL"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1))));
            // _cnst_val_t carries the same coded pair as _TRUE_, and _cnst_val_f below the same as
            // _FALSE_; only the ID differs.
            XElement boolean_true_t = new XElement("CV",
                new XElement("ID", "_cnst_val_t"),
                new XAttribute("type", "BOOL"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1))));
            XElement boolean_false_f = new XElement("CV",
                new XElement("ID", "_cnst_val_f"),
                new XAttribute("type", "BOOL"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(0))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(0))));
            // INT8
            XElement int8_min = new XElement("CV",
                new XElement("ID", "_I8_MIN_"),
                new XAttribute("type", "INT8"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(sbyte.MinValue))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(sbyte.MinValue))));
            // Every ZERO constant of an integer type has the same pair (42698, -42699), since only
            // the type attribute differs.
            XElement int8_zero = new XElement("CV",
                new XElement("ID", "_I8_ZERO_"),
                new XAttribute("type", "INT8"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(0))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(0))));
            // sbyte.MaxValue 127 gives cc1 127*42701 + 42698 = 5465725 and cc2 -5465980.
            XElement int8_max = new XElement("CV",
                new XElement("ID", "_I8_MAX_"),
                new XAttribute("type", "INT8"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(sbyte.MaxValue))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(sbyte.MaxValue))));
            // INT16
            XElement int16_min = new XElement("CV",
                new XElement("ID", "_I16_MIN_"),
                new XAttribute("type", "INT16"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(Int16.MinValue))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(Int16.MinValue))));
            // Int16 bounds go through the INT32 coder; the int16 value widens to int and then to
            // long, so no overflow occurs.
            XElement int16_zero = new XElement("CV",
                new XElement("ID", "_I16_ZERO_"),
                new XAttribute("type", "INT16"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(0))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(0))));
            XElement int16_max = new XElement("CV",
                new XElement("ID", "_I16_MAX_"),
                new XAttribute("type", "INT16"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(Int16.MaxValue))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(Int16.MaxValue))));
            // INT32
            XElement int32_min = new XElement("CV",
                new XElement("ID", "_I32_MIN_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(int.MinValue))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(int.MinValue))));
            // There is no INT32 ZERO entry, unlike INT8 and INT16.
            XElement int32_max = new XElement("CV",
                new XElement("ID", "_I32_MAX_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(int.MaxValue))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(int.MaxValue))));
            // UINT8
            XElement uint8_zero = new XElement("CV",
                new XElement("ID", "_U8_ZERO_"),
                new XAttribute("type", "UINT8"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(0))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(0))));
            // Unsigned 8- and 16-bit constants use the INT32 coder; for these non-negative values
            // the result equals the UINT32 coder's.
            XElement uint8_max = new XElement("CV",
                new XElement("ID", "_U8_MAX_"),
                new XAttribute("type", "UINT8"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(byte.MaxValue))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(byte.MaxValue))));
            // UINT16
            XElement uint16_zero = new XElement("CV",
                new XElement("ID", "_U16_ZERO_"),
                new XAttribute("type", "UINT16"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(0))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(0))));
            // UInt16.MaxValue 65535 still fits an int, so the signed coder receives it unchanged.
            XElement uint16_max = new XElement("CV",
                new XElement("ID", "_U16_MAX_"),
                new XAttribute("type", "UINT16"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(UInt16.MaxValue))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(UInt16.MaxValue))));
            // UINT32
            XElement uint32_max = new XElement("CV",
                new XElement("ID", "_U32_MAX_"),
                new XAttribute("type", "UINT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(UInt32.MaxValue))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(UInt32.MaxValue))));
            // FLOAT32
            XElement float_nan = new XElement("CV",
                new XElement("ID", "_F32_NAN_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(2143289344))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(2143289344))));
            // FLOAT32 constants are coded from the integer literals written in the code, through
            // the unsigned coder, and not from float values; FLOAT32 zero therefore shares the
            // pair (42698, -42699) with the integer zeros.
            XElement float_zero = new XElement("CV",
                new XElement("ID", "_F32_ZERO_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(0))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(0))));
            // The integer literals of the FLOAT32 entries are used as given; changing one changes
            // both coded attributes of that constant.
            XElement float_one = new XElement("CV",
                new XElement("ID", "_F32_ONE_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1065353216))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1065353216))));
            // Each entry keeps the same three-part layout: an ID child, a type and two coded
            // attributes; the later loops depend on this.
            XElement float_min = new XElement("CV",
                new XElement("ID", "_F32_MIN_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(8388608))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(8388608))));
            // Same pattern as the other FLOAT32 entries: the literal is passed to both unsigned
            // coders.
            XElement float_max = new XElement("CV",
                new XElement("ID", "_F32_MAX_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(2139095039))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(2139095039))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_inf = new XElement("CV",
                new XElement("ID", "_F32_INF_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(2139095040))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(2139095040))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_pi = new XElement("CV",
                new XElement("ID", "_F32_PI_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1078530011))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1078530011))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_pi_2 = new XElement("CV",
                new XElement("ID", "_F32_PI_2_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1070141403))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1070141403))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_pi_4 = new XElement("CV",
                new XElement("ID", "_F32_PI_4_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1061752795))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1061752795))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_1_pi = new XElement("CV",
                new XElement("ID", "_F32_1_PI_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1050868099))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1050868099))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_2_pi = new XElement("CV",
                new XElement("ID", "_F32_2_PI_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1059256707))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1059256707))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_4_pi = new XElement("CV",
                new XElement("ID", "_F32_4_PI_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1067645315))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1067645315))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_e = new XElement("CV",
                new XElement("ID", "_F32_E_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1076754516))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1076754516))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_log2e = new XElement("CV",
                new XElement("ID", "_F32_LOG2E_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1069066811))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1069066811))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_log10e = new XElement("CV",
                new XElement("ID", "_F32_LOG10E_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1054759897))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1054759897))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_sqrt2 = new XElement("CV",
                new XElement("ID", "_F32_SQRT2_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1068827891))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1068827891))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_2_sqrtpi = new XElement("CV",
                new XElement("ID", "_F32_2_SQRTPI_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1066430139))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1066430139))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_sqrt1_2 = new XElement("CV",
                new XElement("ID", "_F32_SQRT1_2_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1060439283))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1060439283))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_ln2 = new XElement("CV",
                new XElement("ID", "_F32_LN2_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1060205080))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1060205080))));
            // Same pattern: the literal is coded on both channels through the unsigned coders.
            XElement float_ln10 = new XElement("CV",
                new XElement("ID", "_F32_LN10_"),
                new XAttribute("type", "FLOAT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_UINT32_CC1(1075010958))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_UINT32_CC2(1075010958))));
            // FP type constants
            XElement fp_NaN = new XElement("CV",
                new XElement("ID", "_I32_FP_NOT_A_NUMBER_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(1))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(1))));
            // The FP_ category constants are INT32 values numbered 1 to 9; NOT_A_NUMBER is 1, so
            // its pair equals TRUE's (85399, -85402).
            XElement fp_negative_inf = new XElement("CV",
                new XElement("ID", "_I32_FP_NEGATIVE_INFINITE_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(2))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(2))));
            // Category 3 gives cc1 3*42701 + 42698 = 170801 and cc2 -170808.
            XElement fp_negative_normal = new XElement("CV",
                new XElement("ID", "_I32_FP_NEGATIVE_NORMAL_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(3))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(3))));
            // Category 4 is coded like the others: cc1 4*42701 + 42698, cc2 4*(-42703) - 42699.
            XElement fp_negative_subnormal = new XElement("CV",
                new XElement("ID", "_I32_FP_NEGATIVE_SUBNORMAL_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(4))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(4))));
            // Category 5 follows the same formula on both channels.
            XElement fp_negative_zero = new XElement("CV",
                new XElement("ID", "_I32_FP_NEGATIVE_ZERO_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(5))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(5))));
            // Category 6 follows the same formula on both channels.
            XElement fp_positive_zero = new XElement("CV",
                new XElement("ID", "_I32_FP_POSITIVE_ZERO_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(6))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(6))));
            // Category 7 follows the same formula on both channels.
            XElement fp_positive_subnormal = new XElement("CV",
                new XElement("ID", "_I32_FP_POSITIVE_SUBNORMAL_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(7))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(7))));
            // Category 8 follows the same formula on both channels.
            XElement fp_positive_normal = new XElement("CV",
                new XElement("ID", "_I32_FP_POSITIVE_NORMAL_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(8))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(8))));
            // The highest category, 9, gives cc1 427007 and cc2 -427026.
            XElement fp_positive_inf = new XElement("CV",
                new XElement("ID", "_I32_FP_POSITIVE_INFINITE_"),
                new XAttribute("type", "INT32"),
                new XAttribute("cc1", string.Format("{0}", GetCodedValue_INT32_CC1(9))),
                new XAttribute("cc2", string.Format("{0}", GetCodedValue_INT32_CC2(9))));


            // Constants are emitted in this list's order, not declaration order; for example,
            // uint8_max comes before uint8_zero. Placing the block after the last TsGroup puts it
            // before the type loop below, so these CV type attributes are rewritten too.
            xml.Descendants("TsGroup").Last().AddAfterSelf(
                new XElement("CodedConstValues",
                    boolean_true_t, boolean_false_f,
                    boolean_true, boolean_false,
                    int8_min, int8_zero, int8_max,
                    int16_min, int16_zero, int16_max,
                    int32_min, int32_max,
                    uint8_max, uint8_zero,
                    uint16_max, uint16_zero,
                    uint32_max,
                    float_nan, float_zero, float_one,
                    float_min, float_max, float_inf,
                    float_pi, float_pi_2, float_pi_4,
                    float_1_pi, float_2_pi, float_4_pi,
                    float_e, float_log2e, float_log10e,
                    float_sqrt2, float_2_sqrtpi, float_sqrt1_2,
                    float_ln2, float_ln10, fp_NaN, 
                    fp_negative_inf, fp_negative_normal, fp_negative_subnormal, fp_negative_zero,
                    fp_positive_zero, fp_positive_subnormal, fp_positive_normal, fp_positive_inf
                    ));


            // iterate over all elements with a type attribute except of VOID and the I/O types
            foreach (XElement element in xml.Descendants())
            {
                // Every descendant updates the error position, including elements without a type
                // attribute.
                line = XmlRequestPort.GetInputLineByElement(element, 0);
                name = element.Name.ToString();

                // VOID and the four I/O structure types are skipped, so they keep their plain
                // names.
                if (element.Attribute("type") != null && !element.Attribute("type").Value.Equals("VOID")
                        && !element.Attribute("type").Value.Equals("SafetyInputs") && !element.Attribute("type").Value.Equals("SafetyOutputs")
                        && !element.Attribute("type").Value.Equals("StandardInputs") && !element.Attribute("type").Value.Equals("StandardOutputs"))
                {
                    // Types accepted by the other module's check are wrapped; for example, INT32
                    // becomes CCodedType<INT32>, which also applies to the injected constants'
                    // types.
                    if (CppCodingTransformatorModule.IsAllowedTypename(element.Attribute("type").Value))
                    {
                        // SetValue replaces the attribute text in place; a second pass would wrap
                        // again, so this loop must run only once per document.
                        element.Attribute("type").SetValue(String.Format("CCodedType<{0}>",element.Attribute("type").Value));
                    }
                    else if (element.Attribute("type").Value.Equals("CSafeModule"))
                    {
                        // The module type gets a coded variant name instead of the generic
                        // wrapper.
                        element.Attribute("type").SetValue("CSafeModuleCoded");
                    }
                }                
            }

            // cast the coded values of all constants to INT64
            foreach (XElement element in xml.Descendants("CV"))
            {
                // Prefixes each digit run with a cast and keeps any minus sign in front. For
                // example, cc2 -85402 becomes -(INT64)85402 and cc1 42698 becomes (INT64)42698.
                // Every CV element is rewritten, including any from the input, and a CV without
                // cc1 or cc2 throws.
                element.Attribute("cc1").Value = System.Text.RegularExpressions.Regex.Replace(element.Attribute("cc1").Value, "(-?)([0-9]+)", "$1(INT64)$2", System.Text.RegularExpressions.RegexOptions.Singleline);
                // Same rewrite for the second channel.
                element.Attribute("cc2").Value = System.Text.RegularExpressions.Regex.Replace(element.Attribute("cc2").Value, "(-?)([0-9]+)", "$1(INT64)$2", System.Text.RegularExpressions.RegexOptions.Singleline);
            }
            // remove UserDefinedDefines
            xml.Descendants("UserDefinedDefines").Remove();


            // No branch in this method reports failure; errors surface only as exceptions caught
            // by DoProcess.
            return true;
        }

        /// <summary>
        /// Entry point per run. It copies input 0 so the upstream document is not modified, then
        /// transforms the copy and stores it only if every step succeeds. Any exception in the try
        /// block becomes a T1700 report and a false result.
        /// </summary>
        public override Boolean DoProcess()
        {
            // copy input xml
            XDocument hxml = new XDocument(XmlIn[0].GetXmlData());
            // load second input xml
            XDocument cxml = XmlIn[1].GetXmlData();
            // Root renaming and crc copying run before the try block, so an exception here, such
            // as a missing crc32 attribute on input 1, propagates to the caller instead of
            // producing T1700. A root name containing Intermediate gets Coded in its place.
            hxml.Root.Name = hxml.Root.Name.ToString().Replace("Intermediate", "Coded");
            // The stored cross_crc32 value is read back later to build the CRC element.
            hxml.Root.Add(new XAttribute("cross_crc32", cxml.Root.Attribute("crc32").Value));

            try
            {
                // remove the safety project FCS module
                foreach (XElement module in hxml.Root.Elements("MVD"))
                {
                    // Removal must happen before TransformIndentifiers; afterwards this ID would
                    // read _SAFETY_PROJECT_FCS_ and no longer match.
                    if (module.Element("ID").Value.Equals("SAFETY_PROJECT_FCS"))
                    {
                        // Only the first matching direct MVD child of the root is removed.
                        module.Remove();
                        // Leaves the loop immediately after the removal, so enumeration does not
                        // continue over the changed element list.
                        break;
                    }
                }

                // Runs before TransformTypesAndConstants so the injected constant IDs keep their
                // own form.
                TransformIndentifiers(hxml);

                // This check never takes the false branch, because the callee returns only true.
                if (!TransformTypesAndConstants(hxml))
                {
                    // Returns without storing output, so XmlOut keeps whatever it held before.
                    return false;
                }

                // add after first PB a CTR named after UserClassDeclaration::Attribute("name")
                hxml.Descendants("PB").First().AddAfterSelf(
                    new XElement("CTR",
                        new XAttribute("name", hxml.Root.Element("UserClassDeclaration").Attribute("name").Value)));

                // add CTA
                hxml.Descendants("UserDefinedFunctions").First().Add(
                    new XElement("CTA"));

                // add CRC after last root element
                hxml.Root.Elements().Last().AddAfterSelf(
                    new XElement("CRC",
                        new XAttribute("prefix", "CPP"),
                        new XAttribute("crc32", "CRC32_" + hxml.Root.Attribute("cross_crc32").Value)));

                // add DLI after last CRC
                hxml.Root.Elements().Last().AddAfterSelf(
                    new XElement("DLI",
                        new XAttribute("name", hxml.Root.Element("TsGroup").Attribute("ns").Value)));

                // iterate over the block and statement elements and append "C" to name
                foreach (XElement element in hxml.Descendants())
                {
                    // Only these ten block and statement element names are renamed; all other
                    // elements keep their names.
                    if (element.Name.ToString().Equals("FB") || element.Name.ToString().Equals("VB") || element.Name.ToString().Equals("BB") || element.Name.ToString().Equals("LB")
                        || element.Name.ToString().Equals("BX") || element.Name.ToString().Equals("CX") || element.Name.ToString().Equals("SX")
                        || element.Name.ToString().Equals("S0") || element.Name.ToString().Equals("S1") || element.Name.ToString().Equals("S2"))
                    {
                        // Appends a C to the element name, e.g. FB becomes FBC and S0 becomes S0C.
                        element.Name = element.Name + "C";
                    }
                }

            }
            catch (Exception e)
            {
                // The exception text goes to trace output only; the error list receives just the
                // position-based messages.
                Trace.WriteLine(e.Message);
                // Reports the name and line of the element most recently recorded by the loops,
                // which may be earlier than the failing step if later steps do not update them.
                Errors.AddItem(String.Format("T1700: internal transformation model error related to element {0} close to line {1}", name, line));
                // Adds the same failure as a structured item with code 1700 and the recorded line.
                Errors.AddItem(new ReportItem(1700, line, String.Format("internal transformation model error", line), false));
                return false;
            }

            // store processing result as an output
            this.XmlOut.StoreXmlData(hxml);
            return true;
        }

    }
}
