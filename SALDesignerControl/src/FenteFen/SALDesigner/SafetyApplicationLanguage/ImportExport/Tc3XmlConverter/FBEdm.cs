/*
 * Describes the Edm function block on top of FunctionBlock, with two inputs and one error output.
 * Ports resolve by ID through the base FBPort lookup, and the two int time settings forward to
 * base-class storage.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBEdm : FunctionBlock
    {
        public const uint FbType = 0x00000027u;

        /// <summary>
        /// The in-port IDs have top byte 0x01 and the out-port ID has top byte 0x02; each has low
        /// 16 bits equal to FbType.
        /// </summary>
        public const uint PORTID_EDM_MON1 = 0x01080027;
        public const uint PORTID_EDM_MON2 = 0x01090027;
        public const uint PORTID_EDM_ERROR = 0x02000027;

        public FBEdm(Network parent)
            : base(parent)
        {
        }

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
        /// The value and its Specified state are separate base-class members. The setters are
        /// internal, so only code in this assembly assigns them.
        /// </summary>
        public bool SwitchOnTimeSpecified => SwitchOnTimeSpecifiedInternal;

        public int SwitchOnTime
        {
            get { return SwitchOnTimeInternal; }
            internal set { SwitchOnTimeInternal = value; }
        }

        public bool SwitchOffTimeSpecified => SwitchOffTimeSpecifiedInternal;

        public int SwitchOffTime
        {
            get { return SwitchOffTimeInternal; }
            internal set { SwitchOffTimeInternal = value; }
        }

        /// <summary>
        /// Each flag repeats the FBPort lookup and is true only for a non-null result of the
        /// matching port type.
        /// </summary>
        public bool Mon1Specified => Mon1 != null;
        public bool Mon2Specified => Mon2 != null;
        public bool ErrorSpecified => Error != null;

        public InPort Mon1 => FBPort(PORTID_EDM_MON1) as InPort;
        public InPort Mon2 => FBPort(PORTID_EDM_MON2) as InPort;
        public OutPort Error => FBPort(PORTID_EDM_ERROR) as OutPort;

        private static uint[] mInPortIds = new uint[] { PORTID_EDM_MON1, PORTID_EDM_MON2 };
        private static uint[] mOutPortIds = new uint[] { PORTID_EDM_ERROR };
    }
}
