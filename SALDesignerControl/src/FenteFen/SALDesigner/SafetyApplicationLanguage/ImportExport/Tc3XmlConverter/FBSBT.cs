/*
 * Gives a function block of type 0x4F five in-ports, three out-ports and five numeric parameters.
 * The base FunctionBlock reads the type and the two static id lists through the overrides. Every
 * port property looks up its port via FBPort by constant id, and its Specified flag is true only
 * when that lookup yields a port of the expected kind. Parameter values and their Specified flags
 * live in base-class members, reached through the Internal properties.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBSBT : FunctionBlock
    {
        public const uint FbType = 0x4F;

        // --------------------------IN PORTS----------------------
        public const uint PORTID_SBT_SBT = 0x100004f;
        public const uint PORTID_SBT_SBCIN = 0x101004f;
        public const uint PORTID_SBT_SINGLETURNPOS = 0x110004f;
        public const uint PORTID_SBT_ACTCURRENTIQ = 0x111004f;
        public const uint PORTID_SBT_MINCURRENTIQ = 0x112004f;

        // --------------------------OUT PORTS----------------------
        public const uint PORTID_SBT_TESTEROOR = 0x201004f;
        public const uint PORTID_SBT_BRAKEVALID = 0x202004f;
        public const uint PORTID_SBT_REMAININGTIME = 0x210004f;

        public FBSBT(Network parent) : base(parent) { }
        protected override uint DefaultType { get => FbType; }

        protected override IEnumerable<uint> InPortIds { get => mInPortIds; }
        protected override IEnumerable<uint> OutPortIds { get => mOutPortIds; }
        /// <summary>
        /// The base class receives the ports in this order: SBT leads the in-ports and TestError
        /// leads the out-ports.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { PORTID_SBT_SBT, PORTID_SBT_SBCIN, PORTID_SBT_SINGLETURNPOS, PORTID_SBT_ACTCURRENTIQ, PORTID_SBT_MINCURRENTIQ };
        private static uint[] mOutPortIds = new uint[] { PORTID_SBT_TESTEROOR, PORTID_SBT_BRAKEVALID, PORTID_SBT_REMAININGTIME };

        // ---------------------Parameter-------------------------
        public bool BrakeTestIntervalSpecified { get => BrakeTestIntervalSpecifiedInternal; }
        public uint BrakeTestInterval { get => BrakeTestIntervalInternal; internal set => BrakeTestIntervalInternal = value; }
        public bool MinCurrentIqSpecified { get => MinCurrentIqSpecifiedInternal; }
        public int MinCurrentIq { get => MinCurrentIqInternal; internal set => MinCurrentIqInternal = value; }
        public bool MaxPositionDeviationSpecified { get => MaxPositionDeviationSpecifiedInternal; }
        public uint MaxPositionDeviation { get => MaxPositionDeviationInternal; internal set => MaxPositionDeviationInternal = value; }
        public bool MinDurationSpecified { get => MinDurationSpecifiedInternal; }
        /// <summary>
        /// MinDuration and MaxDuration are ushort, so they hold 0 to 65535, while the other
        /// parameters are int or uint.
        /// </summary>
        public ushort MinDuration { get => MinDurationInternal; internal set => MinDurationInternal = value; }
        public bool MaxDurationSpecified { get => MaxDurationSpecifiedInternal; }
        public ushort MaxDuration { get => MaxDurationInternal; internal set => MaxDurationInternal = value; }

        // ---------------------In Ports-------------------------
        public bool SBTSpecified { get => SBT != null; }
        public bool SBCSpecified { get => SBCIn != null; }
        public bool SingleturnPosSpecified { get => SingleturnPos != null; }
        public bool ActCurrentIqSpecified { get => ActCurrentIq != null; }
        /// <summary>
        /// The InPort suffix keeps this port property apart from the int parameter MinCurrentIq,
        /// since one class cannot hold two members with the same name, and this block has both.
        /// </summary>
        public bool MinCurrentIqInPortSpecified { get => MinCurrentIqInPort != null; }

        // ---------------------Out Ports-------------------------
        public bool TestErrorSpecified { get => TestError != null; }
        public bool BrakeValidSpecified { get => BrakeValid != null; }
        public bool RemainingTimeSpecified { get => RemainingTime != null; }

        // ---------------------Properties-------------------------
        public InPort SBT { get => FBPort(PORTID_SBT_SBT) as InPort; }
        public InPort SBCIn { get => FBPort(PORTID_SBT_SBCIN) as InPort; }
        public InPort SingleturnPos { get => FBPort(PORTID_SBT_SINGLETURNPOS) as InPort; }
        public InPort ActCurrentIq { get => FBPort(PORTID_SBT_ACTCURRENTIQ) as InPort; }
        public InPort MinCurrentIqInPort { get => FBPort(PORTID_SBT_MINCURRENTIQ) as InPort; }
        /// <summary>
        /// Cast with as, so a port that is not an OutPort reads as null and TestErrorSpecified
        /// becomes false.
        /// </summary>
        public OutPort TestError { get => FBPort(PORTID_SBT_TESTEROOR) as OutPort; }
        public OutPort BrakeValid { get => FBPort(PORTID_SBT_BRAKEVALID) as OutPort; }
        public OutPort RemainingTime { get => FBPort(PORTID_SBT_REMAININGTIME) as OutPort; }
    }
}
