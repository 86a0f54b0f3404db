/// @brief Describes the IO exchange data

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface
{
    /// <summary>
    /// The explicit values fix the integer each direction maps to: In is 0 and Out is 1.
    /// </summary>
    public enum  IoDirection : int { In = 0, Out = 1 }

    public class IoExchangeData
    {
        public string Name { get; set; }

        public string DataType { get; set; }

        public IoDirection Direction { get; set; }

        public int BitSize { get; set; }

        /// <summary>
        /// Can hold a combination of values, since ExchangeIoSafetyType is marked as flags.
        /// </summary>
        public ExchangeIoSafetyType SafetyType { get; set; }
    }
}
