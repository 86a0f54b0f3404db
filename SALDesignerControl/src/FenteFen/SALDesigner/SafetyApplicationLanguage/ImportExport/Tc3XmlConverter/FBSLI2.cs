/*
 * Gives a function block of type 0x1db2 two in-ports, five out-ports and four parameters: two
 * boolean flags and two uint limits. The base FunctionBlock reads the type and the static id lists
 * through the overrides. Every port property finds its port through FBPort by constant id, and its
 * Specified flag is true only when that lookup returns a port of the expected kind. Parameter
 * values and their Specified flags sit in base-class members.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBSLI2 : FunctionBlock
    {
        /// <summary>
        /// Every port id below ends in 1DB2, which fills the full low 16 bits. A leading 1 marks
        /// in-port ids and a leading 2 marks out-port ids.
        /// </summary>
        public const uint FbType = 0x1db2;

        // --------------------------IN PORTS----------------------
        public const uint PORTID_SLI_SLI = 0x1001DB2;
        public const uint PORTID_SLI_POSITION = 0x1101DB2;

        // --------------------------OUT PORTS----------------------
        public const uint PORTID_SLI_EROOR = 0x2001DB2;
        public const uint PORTID_SLI_SLIACTIVE = 0x2011DB2;
        public const uint PORTID_SLI_BELOWMIN = 0x2021DB2;
        public const uint PORTID_SLI_ABOVEMAX = 0x2031DB2;
        public const uint PORTID_SLI_POSITIONDIFF = 0x2101DB2;

        public FBSLI2(Network parent) : base(parent) { }

        protected override uint DefaultType { get => FbType; }
        protected override IEnumerable<uint> InPortIds { get => mInPortIds; }
        protected override IEnumerable<uint> OutPortIds { get => mOutPortIds; }

        private static uint[] mInPortIds = new uint[] { PORTID_SLI_SLI, PORTID_SLI_POSITION };
        /// <summary>
        /// BelowMin and AboveMax sit between SLIActive and PositionDiff, matching their id prefixes
        /// 0x202 and 0x203 against PositionDiff's 0x210.
        /// </summary>
        private static uint[] mOutPortIds = new uint[] { PORTID_SLI_EROOR, PORTID_SLI_SLIACTIVE, PORTID_SLI_BELOWMIN, PORTID_SLI_ABOVEMAX, PORTID_SLI_POSITIONDIFF };

        // ---------------------Parameter-------------------------
        public bool OverflowAllowedSpecified { get => OverflowAllowedSpecifiedInternal; }
        /// <summary>
        /// Both boolean parameters are read and written through base-class Internal members, with
        /// separate Specified flags that this class only reads.
        /// </summary>
        public bool OverflowAllowed { get => OverflowAllowedInternal; internal set => OverflowAllowedInternal = value; }
        public bool ExceededSupportSpecified { get => ExceededSupportSpecifiedInternal; }
        public bool ExceededSupport { get => ExceededSupportInternal; internal set => ExceededSupportInternal = value; }
        public bool LimitPosSpecified { get => LimitPosSpecifiedInternal; }
        public uint LimitPos { get => LimitPosInternal; internal set => LimitPosInternal = value; }
        public bool LimitNegSpecified { get => LimitNegSpecifiedInternal; }
        public uint LimitNeg { get => LimitNegInternal; internal set => LimitNegInternal = value; }

        // ---------------------In Ports-------------------------
        public bool SLISpecified { get => SLI != null; }
        public bool PositionSpecified { get => Position != null; }
        
        // ---------------------Out Ports-------------------------
        public bool ErrorSpecified { get => Error != null; }
        public bool SLIActiveSpecified { get => SLIActive != null; }
        public bool BelowMinSpecified { get => BelowMin != null; }
        public bool AboveMaxSpecified { get => AboveMax != null; }
        public bool PositionDiffSpecified { get => PositionDiff != null; }

        // ---------------------Properties-------------------------
        public InPort SLI { get => FBPort(PORTID_SLI_SLI) as InPort; }
        public InPort Position { get => FBPort(PORTID_SLI_POSITION) as InPort; }
        public OutPort Error { get => FBPort(PORTID_SLI_EROOR) as OutPort; }
        public OutPort SLIActive { get => FBPort(PORTID_SLI_SLIACTIVE) as OutPort; }
        public OutPort BelowMin { get => FBPort(PORTID_SLI_BELOWMIN) as OutPort; }
        public OutPort AboveMax { get => FBPort(PORTID_SLI_ABOVEMAX) as OutPort; }
        public OutPort PositionDiff { get => FBPort(PORTID_SLI_POSITIONDIFF) as OutPort; }
    }
}
