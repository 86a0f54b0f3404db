/*
 * Plain data holder for one IO device: a name, three element counts and a list of IoExchangeData
 * entries, with no logic or validation.
 */
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface
{
    public class IoDeviceExchangeData
    {
        public string IoDeviceName { get; set; }
        public uint NumberOfElementsDim1 { get; set; }
        public uint NumberOfElementsDim2 { get; set; }
        public uint NumberOfElementsDim3 { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        public List<IoExchangeData> ListOfIos { get; set; }
    }
}
