/*
 * Wraps an object whose subindex 1 holds a 16-bit safe address and whose subindex 2 holds a 32-bit
 * word with the generator polynomial in the upper 16 bits and its type in the lower 16 bits; the
 * constructor rejects any object not laid out this way. Getters and setters move values through
 * four-byte buffers in machine byte order. To change one half of the polynomial word, a setter
 * reads the whole word, replaces that half and writes it back. The watchdog time is kept only in a
 * field, not in the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
    public class SafetySettingsObject
    {
        const UInt32 SUBINDEX_SAFE_ADDRESS = 0x01;
        const UInt32 SUBINDEX_GENERATOR_POLYNOMIAL = 0x02;
        ObjectType mObject;
        int mWatchdog;

        /// <summary>
        /// Lists only the items not flagged read-only; it is empty when no object is held.
        /// </summary>
        public IEnumerable<ObjectTypeItem> Items
        {
            get
            {
                if (this.mObject == null)
                {
                    return new List<ObjectTypeItem>();
                }
                return mObject.Items.Where(i => !i.Flags.AccessIsReadOnly );
            }
        }
    

        /// <summary>
        /// Throws ArgumentNullException or ArgumentException before storing obj, so the accessors
        /// can index subindices 1 and 2 without further checks. The watchdog starts at 100.
        /// </summary>
        internal SafetySettingsObject(ObjectType obj)
        {
            if (obj == null)
            {
                throw (new ArgumentNullException("obj"));
            }

            if (obj.Items == null)
            {
                throw (new ArgumentException("'obj' does not have any items", "obj"));
            }
            
            if (!obj.Items.Contains(SUBINDEX_SAFE_ADDRESS))
            {
                throw (new ArgumentException(string.Format("'obj' does not have an item with SubIndex {0} which is used for safe address.", SUBINDEX_SAFE_ADDRESS), "obj"));
            }

            if (obj.Items[SUBINDEX_SAFE_ADDRESS].BitSize != 16)
            {
                throw (new ArgumentException(string.Format("The item in 'obj' with SubIndex {0} which is used for safe address does not have a BitSize of 16.", SUBINDEX_SAFE_ADDRESS), "obj"));
            }

            if (!obj.Items.Contains(SUBINDEX_GENERATOR_POLYNOMIAL))
            {
                throw (new ArgumentException(string.Format("'obj' does not have an item with SubIndex {0} which is used for the generator polynomial and its type.", SUBINDEX_GENERATOR_POLYNOMIAL), "obj"));
            }

            if (obj.Items[SUBINDEX_GENERATOR_POLYNOMIAL].BitSize != 0x20)
            {
                throw (new ArgumentException(string.Format("The item in 'obj' with SubIndex {0} which is used for the generator polynomial and its type does not have a BitSize of 32.", SUBINDEX_GENERATOR_POLYNOMIAL), "obj"));
            }

            this.mObject = obj;
            this.mWatchdog = 100;
        }

        /// <summary>
        /// Compares by reference against the current subindex 2 item.
        /// </summary>
        public bool IsPolynomialSettingsObjectTypeItem(ObjectTypeItem item)
        {
            return(item != null && item == this.GetGeneratorPolynomialObjectTypeItem() );
        }

        public bool IsSafeAddressItem(ObjectTypeItem item)
        {
            return (item != null && item == this.GetSafeAddressObjectTypeItem());
        }

        /// <summary>
        /// Accepts exactly four bytes, read as one UInt32 that covers both the polynomial and the
        /// type; any other length returns false without writing.
        /// </summary>
        public Boolean LoadGeneratorPolynomalItem(byte[] polynomialItemData)
        {
            if (polynomialItemData.Length == 4)
            {
                UInt32 value = BitConverter.ToUInt32(polynomialItemData, 0);
               
                ObjectTypeItem generatorPolynomialObjectTypeItem = GetGeneratorPolynomialObjectTypeItem();
                return SetValue(generatorPolynomialObjectTypeItem, value);
            }
            return false;
        }


        public Boolean SetWatchdogTime(int value)
        {

            // Accepts 1 to 60000 inclusive; 0, negative and larger values are refused and leave
            // the stored value unchanged.
            if (0 < value && value <= 60000)
            {
                this.mWatchdog = value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always succeeds, returning the last accepted value or 100.
        /// </summary>
        public Boolean GetWatchdogTime(out int value)
        {
            
            value = this.mWatchdog;
            return true;
        }

        public ObjectTypeItem GetSafeAddressObjectTypeItem()
        {
            return mObject.Items[SUBINDEX_SAFE_ADDRESS];
        }

        public Boolean GetSafeAddress(out UInt32 safeAddress)
        {
            ObjectTypeItem safeAddressObjectTypeItem = GetSafeAddressObjectTypeItem();

            return GetValue(safeAddressObjectTypeItem, out safeAddress);
        }

        /// <summary>
        /// SetValue passes the four bytes of the UInt32 value to the item's SetData.
        /// </summary>
        public Boolean SetSafeAddress(UInt32 value)
        {
            ObjectTypeItem safeAddressObjectTypeItem = GetSafeAddressObjectTypeItem();
            return SetValue(safeAddressObjectTypeItem, value);
        }

        public ObjectTypeItem GetGeneratorPolynomialObjectTypeItem()
        {
            return mObject.Items[SUBINDEX_GENERATOR_POLYNOMIAL];
        }

        /// <summary>
        /// Takes the upper half of the word, e.g. 0x1234ABCD gives 0x1234; if the read fails, the
        /// result is 0.
        /// </summary>
        public Boolean GetGeneratorPolynomial(out UInt16 polynomial)
        {
            ObjectTypeItem generatorPolynomialObjectTypeItem = GetGeneratorPolynomialObjectTypeItem();

            UInt32 value;
            Boolean wasSuccessful = GetValue(generatorPolynomialObjectTypeItem, out value);

            polynomial = (UInt16)(value >> 16); 
            
            return wasSuccessful;
        }

        public Boolean SetGeneratorPolynomial(UInt16 polynomial)
        {
            Boolean wasSuccessful = false;
            ObjectTypeItem generatorPolynomialObjectTypeItem = GetGeneratorPolynomialObjectTypeItem();

            UInt32 value;
            wasSuccessful = GetValue(generatorPolynomialObjectTypeItem, out value);

            if (wasSuccessful)
            {
                // Keeps the type half: a stored 0x1234ABCD with polynomial 0x5678 becomes
                // 0x5678ABCD.
                value = (value & 0xFFFF) | ((UInt32)polynomial << 16);
                wasSuccessful = SetValue(generatorPolynomialObjectTypeItem, value);
            }
            return wasSuccessful;
        }

        public Boolean GetGeneratorPolynomialType(out UInt16 type)
        {
            ObjectTypeItem generatorPolynomialObjectTypeItem = GetGeneratorPolynomialObjectTypeItem();

            UInt32 value;
            Boolean wasSuccessful = GetValue(generatorPolynomialObjectTypeItem, out value);

            // Lower half, e.g. 0xABCD from 0x1234ABCD.
            type = (UInt16)(value & 0xFFFF);

            return wasSuccessful;
        }

        public Boolean SetGeneratorPolynomialType(UInt16 type)
        {
            Boolean wasSuccessful = false;
            ObjectTypeItem generatorPolynomialObjectTypeItem = GetGeneratorPolynomialObjectTypeItem();

            UInt32 value;
            wasSuccessful = GetValue(generatorPolynomialObjectTypeItem, out value);
            if (wasSuccessful)
            {
                // Keeps the polynomial half: 0x1234ABCD with type 0x0001 becomes 0x12340001.
                value = (value & 0xFFFF0000u) | type;
                wasSuccessful = SetValue(generatorPolynomialObjectTypeItem, value);
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Zero-extends up to four data bytes into a UInt32; it returns false only for a missing or
        /// zero-width item.
        /// </summary>
        private Boolean GetValue(ObjectTypeItem item, out UInt32 value)
        {
            value = 0;

            if ((item != null) && (item.BitSize > 0))
            {
                byte[] tmp = new byte[4];
                Array.Clear(tmp, 0, 4);
                Array.Copy(item.Data, tmp, Math.Min(item.Data.Length, tmp.Length));
                value = BitConverter.ToUInt32(tmp, 0);
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes BitConverter's four bytes in machine byte order, passing null for the other
        /// SetData arguments.
        /// </summary>
        private Boolean SetValue(ObjectTypeItem item, UInt32 value)
        {
            if (item != null)
            {
                byte[] tmp = BitConverter.GetBytes(value);
                
                item.SetData(tmp, null, null, null);
                return true;
            }
            return false;
        }
    }
}
