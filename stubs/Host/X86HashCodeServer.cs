// Stand-in for the out-of-process 32-bit COM server that 013's FunctionIdCalculationHelper asks in a
// 64-bit process for the 32-bit hash of a string (late bound: GetX86HashCodeOf). The server is not
// in the tree and COM activation does not exist here; the host (a test) hands this object to the
// helper in place of the activated one. It computes the hash a 32-bit process gives for the string.
namespace Host
{
    public class X86HashCodeServer
    {
        public int GetX86HashCodeOf(string str)
        {
            unchecked
            {
                int hash1 = (5381 << 16) + 5381;
                int hash2 = hash1;
                int index = 0;
                int length = str.Length;
                while (length > 2)
                {
                    hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ Pair(str, index);
                    hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ Pair(str, index + 2);
                    index += 4;
                    length -= 4;
                }
                if (length > 0)
                {
                    hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ Pair(str, index);
                }
                return hash1 + (hash2 * 1566083941);
            }
        }

        // Two UTF-16 units read as one little-endian int; the string ends in a zero unit.
        private static int Pair(string str, int index)
        {
            int low = index < str.Length ? str[index] : 0;
            int high = index + 1 < str.Length ? str[index + 1] : 0;
            return low | (high << 16);
        }
    }
}
