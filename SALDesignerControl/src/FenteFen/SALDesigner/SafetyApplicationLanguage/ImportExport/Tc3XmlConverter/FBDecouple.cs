/*
 * Describes a decouple function block with eight input ports and eight output ports on top of
 * FunctionBlock. Overrides give the base class the type code and the two port ID lists. Each
 * DecInN or DecOutN property resolves its port on demand through the base FBPort lookup by ID. A
 * matching Specified flag is true when that lookup yields a port of the right kind. The class has
 * no parameters of its own and keeps no per-instance state beyond what the base class holds.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBDecouple : FunctionBlock
    {
        public const uint FbType = 0x00000024u;

        /// <summary>
        /// The parent network is passed straight to the base constructor; nothing else is set up
        /// here.
        /// </summary>
        public FBDecouple(Network parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Input N uses second byte 0x07 + N, so DecIn1 is 0x08 and DecIn8 is 0x0f. The matching
        /// output differs only in the top byte: for example, DecIn3 is 0x010a0024 and DecOut3 is
        /// 0x020a0024. The low 16 bits of every ID equal FbType.
        /// </summary>
        public const uint PORTID_DECOUPLE_DECIN1 = 0x01080024;
        public const uint PORTID_DECOUPLE_DECIN2 = 0x01090024;
        public const uint PORTID_DECOUPLE_DECIN3 = 0x010a0024;
        public const uint PORTID_DECOUPLE_DECIN4 = 0x010b0024;
        public const uint PORTID_DECOUPLE_DECIN5 = 0x010c0024;
        public const uint PORTID_DECOUPLE_DECIN6 = 0x010d0024;
        public const uint PORTID_DECOUPLE_DECIN7 = 0x010e0024;
        public const uint PORTID_DECOUPLE_DECIN8 = 0x010f0024;
        public const uint PORTID_DECOUPLE_DECOUT1 = 0x02080024;
        public const uint PORTID_DECOUPLE_DECOUT2 = 0x02090024;
        public const uint PORTID_DECOUPLE_DECOUT3 = 0x020a0024;
        public const uint PORTID_DECOUPLE_DECOUT4 = 0x020b0024;
        public const uint PORTID_DECOUPLE_DECOUT5 = 0x020c0024;
        public const uint PORTID_DECOUPLE_DECOUT6 = 0x020d0024;
        public const uint PORTID_DECOUPLE_DECOUT7 = 0x020e0024;
        public const uint PORTID_DECOUPLE_DECOUT8 = 0x020f0024;

        protected override uint DefaultType
        {
            get { return FbType; }
        }

        protected override IEnumerable<uint> InPortIds
        {
            get { return mInPortIds; }
        }

        protected override IEnumerable<uint> OutPortIds
        {
            get { return mOutPortIds; }
        }

        /// <summary>
        /// Each of the eight input flags reads its port property, so every read re-runs the FBPort
        /// lookup and the as cast. A flag is false both when FBPort returns null and when the
        /// object found is not an InPort.
        /// </summary>
        public bool DecIn1Specified
        {
            get { return DecIn1 != null; }
        }

        public bool DecIn2Specified
        {
            get { return DecIn2 != null; }
        }

        public bool DecIn3Specified
        {
            get { return DecIn3 != null; }
        }

        public bool DecIn4Specified
        {
            get { return DecIn4 != null; }
        }

        public bool DecIn5Specified
        {
            get { return DecIn5 != null; }
        }

        public bool DecIn6Specified
        {
            get { return DecIn6 != null; }
        }

        public bool DecIn7Specified
        {
            get { return DecIn7 != null; }
        }

        public bool DecIn8Specified
        {
            get { return DecIn8 != null; }
        }

        /// <summary>
        /// The output flags follow the same rule, with OutPort as the required type.
        /// </summary>
        public bool DecOut1Specified
        {
            get { return DecOut1 != null; }
        }

        public bool DecOut2Specified
        {
            get { return DecOut2 != null; }
        }

        public bool DecOut3Specified
        {
            get { return DecOut3 != null; }
        }

        public bool DecOut4Specified
        {
            get { return DecOut4 != null; }
        }

        public bool DecOut5Specified
        {
            get { return DecOut5 != null; }
        }

        public bool DecOut6Specified
        {
            get { return DecOut6 != null; }
        }

        public bool DecOut7Specified
        {
            get { return DecOut7 != null; }
        }

        public bool DecOut8Specified
        {
            get { return DecOut8 != null; }
        }

        /// <summary>
        /// Inputs resolve with an as cast to InPort, so a missing or wrongly typed port shows up as
        /// null rather than as an exception. Check the Specified flag, or check for null, before
        /// dereferencing.
        /// </summary>
        public InPort DecIn1
        {
            get { return FBPort(PORTID_DECOUPLE_DECIN1) as InPort; }
        }

        public InPort DecIn2
        {
            get { return FBPort(PORTID_DECOUPLE_DECIN2) as InPort; }
        }

        public InPort DecIn3
        {
            get { return FBPort(PORTID_DECOUPLE_DECIN3) as InPort; }
        }

        public InPort DecIn4
        {
            get { return FBPort(PORTID_DECOUPLE_DECIN4) as InPort; }
        }

        public InPort DecIn5
        {
            get { return FBPort(PORTID_DECOUPLE_DECIN5) as InPort; }
        }

        public InPort DecIn6
        {
            get { return FBPort(PORTID_DECOUPLE_DECIN6) as InPort; }
        }

        public InPort DecIn7
        {
            get { return FBPort(PORTID_DECOUPLE_DECIN7) as InPort; }
        }

        public InPort DecIn8
        {
            get { return FBPort(PORTID_DECOUPLE_DECIN8) as InPort; }
        }

        /// <summary>
        /// Outputs resolve the same way but cast to OutPort, so an ID that maps to an InPort reads
        /// back as null here.
        /// </summary>
        public OutPort DecOut1
        {
            get { return FBPort(PORTID_DECOUPLE_DECOUT1) as OutPort; }
        }

        public OutPort DecOut2
        {
            get { return FBPort(PORTID_DECOUPLE_DECOUT2) as OutPort; }
        }

        public OutPort DecOut3
        {
            get { return FBPort(PORTID_DECOUPLE_DECOUT3) as OutPort; }
        }

        public OutPort DecOut4
        {
            get { return FBPort(PORTID_DECOUPLE_DECOUT4) as OutPort; }
        }

        public OutPort DecOut5
        {
            get { return FBPort(PORTID_DECOUPLE_DECOUT5) as OutPort; }
        }

        public OutPort DecOut6
        {
            get { return FBPort(PORTID_DECOUPLE_DECOUT6) as OutPort; }
        }

        public OutPort DecOut7
        {
            get { return FBPort(PORTID_DECOUPLE_DECOUT7) as OutPort; }
        }

        public OutPort DecOut8
        {
            get { return FBPort(PORTID_DECOUPLE_DECOUT8) as OutPort; }
        }

        /// <summary>
        /// These static arrays are shared by every FBDecouple instance and are returned as they are
        /// by InPortIds and OutPortIds. Their order, DecIn1 through DecIn8 and DecOut1 through
        /// DecOut8, is the order callers see when they enumerate. They are built only from
        /// constants, so their position after the properties does not affect when the values are
        /// available.
        /// </summary>
        private static uint[] mInPortIds = new uint[]
        {
            PORTID_DECOUPLE_DECIN1, PORTID_DECOUPLE_DECIN2, PORTID_DECOUPLE_DECIN3, PORTID_DECOUPLE_DECIN4,
            PORTID_DECOUPLE_DECIN5, PORTID_DECOUPLE_DECIN6, PORTID_DECOUPLE_DECIN7, PORTID_DECOUPLE_DECIN8
        };

        private static uint[] mOutPortIds = new uint[]
        {
            PORTID_DECOUPLE_DECOUT1, PORTID_DECOUPLE_DECOUT2, PORTID_DECOUPLE_DECOUT3, PORTID_DECOUPLE_DECOUT4,
            PORTID_DECOUPLE_DECOUT5, PORTID_DECOUPLE_DECOUT6, PORTID_DECOUPLE_DECOUT7, PORTID_DECOUPLE_DECOUT8
        };
    }
}
