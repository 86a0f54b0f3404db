/*
 * Describes one process-image data type by name, bit size and safe-timer flag, with value equality
 * so that equal descriptions can be compared or used as dictionary and set keys.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class CustomizeProcessImageDataType
    {
        #region Properties

        public string Name { get; private set; }

        public int BitSize { get; private set; }

        public bool IsSafeTimer { get; private set; }
        #endregion Properties

        /// <summary>
        /// This overload creates a type that is not a safe timer.
        /// </summary>
        public CustomizeProcessImageDataType(string name, int bitSize)
            : this(name, bitSize, false)
        { }

        public CustomizeProcessImageDataType(string name, int bitSize, bool isSafeTimer)
        {
            this.Name = name;
            this.BitSize = bitSize;
            this.IsSafeTimer = isSafeTimer;
        }

        /// <summary>
        /// Two instances are equal only when the name (compared ordinally), the bit size and the
        /// safe-timer flag all match; null or any object that is not this type gives false.
        /// </summary>
        public override bool Equals(object obj)        
        {
            if (obj == null)
            {
                return false;
            }

            CustomizeProcessImageDataType other = obj as CustomizeProcessImageDataType;
            if (other == null)
            {
                return false;
            }

            return this.Name == other.Name
                && this.BitSize == other.BitSize
                && this.IsSafeTimer == other.IsSafeTimer;
        }

        /// <summary>
        /// Each field's hash is multiplied by a different constant and the results are added, so
        /// equal instances always hash alike. Name must be non-null here because its GetHashCode is
        /// called directly.
        /// </summary>
        public override int GetHashCode()
        {
            const int factor1 = 983;
            const int factor2 = 991;
            const int factor3 = 997;

            return this.Name.GetHashCode() * factor1
                + this.BitSize.GetHashCode() * factor2
                + (this.IsSafeTimer ? 1 : 0) * factor3;
        }
    }
}
