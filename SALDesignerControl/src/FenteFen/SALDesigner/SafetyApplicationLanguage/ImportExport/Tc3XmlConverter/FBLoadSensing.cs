/*
 * Describes the load-sensing function block on top of FunctionBlock, with three inputs and two
 * outputs resolved by ID through the base FBPort lookup. It also has a bool Outside setting and an
 * FBLoadSensingTable object, both forwarding to base-class storage.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class FBLoadSensing : FunctionBlock
    {
        public const uint FbType = 0x0000004au;

        /// <summary>
        /// Input IDs have top byte 0x01 and output IDs top byte 0x02, with low 16 bits equal to
        /// FbType.
        /// </summary>
        public const uint PORTID_LOADSENSING_INACTIVE = 0x0106004a;
        public const uint PORTID_LOADSENSING_ANALOGINX = 0x0110004a;
        public const uint PORTID_LOADSENSING_ANALOGINY = 0x0111004a;
        public const uint PORTID_LOADSENSING_VALID = 0x0201004a;
        public const uint PORTID_LOADSENSING_WARNING = 0x0202004a;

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
        /// Each flag repeats the port lookup and is true only for a non-null FBPort result of the
        /// expected port type.
        /// </summary>
        public bool InactiveSpecified => Inactive != null;
        public bool AnalogInXSpecified => AnalogInX != null;
        public bool AnalogInYSpecified => AnalogInY != null;
        public bool ValidSpecified => Valid != null;
        public bool WarningSpecified => Warning != null;

        public InPort Inactive => FBPort(PORTID_LOADSENSING_INACTIVE) as InPort;
        public InPort AnalogInX => FBPort(PORTID_LOADSENSING_ANALOGINX) as InPort;
        public InPort AnalogInY => FBPort(PORTID_LOADSENSING_ANALOGINY) as InPort;
        public OutPort Valid => FBPort(PORTID_LOADSENSING_VALID) as OutPort;
        public OutPort Warning => FBPort(PORTID_LOADSENSING_WARNING) as OutPort;

        public bool OutsideSpecified => OutsideSpecifiedInternal;

        public bool Outside
        {
            get { return OutsideInternal; }
            internal set { OutsideInternal = value; }
        }

        /// <summary>
        /// LoadSensingTableSpecified reads separate base-class state, so it is not tied to whether
        /// LoadSensingTable is null.
        /// </summary>
        public bool LoadSensingTableSpecified => LoadSensingTableSpecifiedInternal;

        public FBLoadSensingTable LoadSensingTable
        {
            get { return LoadSensingTableInternal; }
            internal set { LoadSensingTableInternal = value; }
        }

        public FBLoadSensing(Network parent)
            : base(parent)
        {
        }

        /// <summary>
        /// The array is static and shared by every instance; its order is the order the port ID
        /// overrides yield.
        /// </summary>
        private static uint[] mInPortIds = new uint[] {
            PORTID_LOADSENSING_INACTIVE, PORTID_LOADSENSING_ANALOGINX, PORTID_LOADSENSING_ANALOGINY
        };

        private static uint[] mOutPortIds = new uint[] {
            PORTID_LOADSENSING_VALID, PORTID_LOADSENSING_WARNING
        };
    }
}
