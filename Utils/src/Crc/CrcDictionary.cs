/*
 * Holds CRC values keyed by a string local name, each paired with its bit size, together with the
 * generator polynomial, initial value and text encoding used to compute them. The inherited
 * dictionary does the storage. The extra Add overload wraps a CRC and its bit size in a Value
 * before inserting it, so a duplicate name throws just as any Dictionary add does.
 */
using System.Collections.Generic;
using System.Text;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc
{
    /// <summary>
    /// describes a dictionary that maps local names (relative path) to CRC values
    /// </summary>
    public class CrcDictionary<T> : Dictionary<string, CrcDictionary<T>.Value> where T : struct
    {
        public T GeneratorPolynomial { get; private set; }
        public T InitialValue { get; private set; }
        public Encoding Encoding { get; private set; }

        public CrcDictionary(T generatorPolynomial, T initialValue, Encoding encoding)
        {
            GeneratorPolynomial = generatorPolynomial;
            InitialValue = initialValue;
            Encoding = encoding;
        }

        public void Add(string localName, T crc, int bitSize)
        {
            var v = new Value(crc, bitSize);
            Add(localName, v);
        }

        public class Value
        {
            public T Crc { get; private set; }
            public int BitSize { get; private set; }

            public Value(T crc, int bitSize)
            {
                Crc = crc;
                BitSize = bitSize;
            }
        }
    }
}
