/*
 * Gives a function block of type 0x4C two in-ports, three out-ports and two uint limit parameters.
 * Port properties resolve through the base FunctionBlock's FBPort by constant id, and each
 * Specified flag is true only when that lookup yields the expected port kind. The limits and their
 * flags are stored in base-class members.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBSLI : FunctionBlock
    {
        public const uint FbType = 0x4C;

        // --------------------------IN PORTS----------------------
        public const uint PORTID_SLI_SLI = 0x100004C;
        public const uint PORTID_SLI_POSITION = 0x110004C;
    

        // --------------------------OUT PORTS----------------------
        public const uint PORTID_SLI_EROOR = 0x200004C;
        public const uint PORTID_SLI_SLIACTIVE = 0x201004C;
        public const uint PORTID_SLI_POSITIONDIFF = 0x210004C;

        public FBSLI(Network parent) : base(parent) { }

        protected override uint DefaultType { get => FbType; }
        protected override IEnumerable<uint> InPortIds { get => mInPortIds; }
        protected override IEnumerable<uint> OutPortIds { get => mOutPortIds; }

        /// <summary>
        /// Shared static arrays. SLI comes before Position, and the error port leads the out-ports.
        /// </summary>
        private static uint[] mInPortIds = new uint[] { PORTID_SLI_SLI, PORTID_SLI_POSITION };
        private static uint[] mOutPortIds = new uint[] { PORTID_SLI_EROOR, PORTID_SLI_SLIACTIVE, PORTID_SLI_POSITIONDIFF };

        // ---------------------Parameter-------------------------
        public bool LimitPosSpecified { get => LimitPosSpecifiedInternal; }
        /// <summary>
        /// Both limits are uint, so neither can hold a negative value, LimitNeg included.
        /// </summary>
        public uint LimitPos { get => LimitPosInternal; internal set => LimitPosInternal = value; }
        public bool LimitNegSpecified { get => LimitNegSpecifiedInternal; }
        public uint LimitNeg { get => LimitNegInternal; internal set => LimitNegInternal = value; }

        // ---------------------In Ports-------------------------
        public bool SLISpecified { get => SLI != null; }
        public bool PositionSpecified { get => Position != null; }
       
        // ---------------------Out Ports-------------------------
        public bool ErrorSpecified { get => Error != null; }
        public bool SLIActiveSpecified { get => SLIActive != null; }
        public bool PositionDiffSpecified { get => PositionDiff != null; }

        // ---------------------Properties-------------------------
        public InPort SLI { get => FBPort(PORTID_SLI_SLI) as InPort; }
        public InPort Position { get => FBPort(PORTID_SLI_POSITION) as InPort; }
        public OutPort Error { get => FBPort(PORTID_SLI_EROOR) as OutPort; }
        public OutPort SLIActive { get => FBPort(PORTID_SLI_SLIACTIVE) as OutPort; }
        public OutPort PositionDiff { get => FBPort(PORTID_SLI_POSITIONDIFF) as OutPort; }
    }
}
