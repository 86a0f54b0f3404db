/*
 * Describes one safety parameter from a fixed set. Create gives it a bit width, an access right, a
 * default value, inclusive allowed ranges and, for some parameters, a table of display names.
 * Writes to CurrentValue pass through SetCurrentValue, which keeps a value only if the access
 * rules and Verify allow it. UpdateByTreeItem reads a separate value from XML into
 * CurrentValueOnTreeItem and leaves CurrentValue alone. GetDataString, ExportData and ImportData
 * pick a text format first by whether a name table exists and then by bit width. Clone copies
 * every field, and the copy gets its own range list and name table.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// One safety parameter with its bit width, access right, current value and optional allowed
    /// ranges and display names.
    /// </summary>
    public class ProfiSafeFParameter : ICloneable
    {
        /// <summary>
        /// The numeric order matters: SetCurrentValue compares Access against RW with "&lt;", so
        /// any right below RW counts as not editable.
        /// </summary>
        public enum AccessRights
        {
            /// <summary>
            /// Fixed is reported as R through the Access property but still blocks every write
            /// through CurrentValue.
            /// </summary>
            Fixed = 1,  // Value is predefined and read-only
            R = 2,      // Value is defined by the context (e.g. safety project), and read-only
            RW = 3      // Value is user editable
        }

        /// <summary>
        /// Each member's ToString() is used as the default Name and as the XML element name
        /// searched by UpdateByTreeItem, so renaming a member changes both.
        /// </summary>
        public enum ParameterType
        {
            F_Check_Seq_Nr,
            F_Check_iPar,
            F_SIL,
            F_CRC_Length,
            F_Prm_Flag1_ReservedBit6,
            F_Prm_Flag1_ReservedBit7,
            F_Prm_Flag2_ReservedBit0,
            F_Prm_Flag2_ReservedBit1,
            F_Prm_Flag2_ReservedBit2,
            F_Block_ID,
            F_Par_Version,
            F_Source_Add,
            F_Dest_Add,
            F_WD_Time,
            F_iPar_CRC,
            F_Par_CRC
        }

        #region Constructors

        /// <summary>
        /// Constructors are private, so instances come only from Create or Clone; mName is left
        /// null here, which makes Name fall back to the enum member's name.
        /// </summary>
        private ProfiSafeFParameter(ParameterType parameter, int bitSize)
        {
            mParameter = parameter;
            mBitSize = bitSize;
        }

        /// <summary>
        /// The current value is assigned straight to the field, bypassing SetCurrentValue, so
        /// defaults are not checked by Verify; each default Create passes lies inside its own range
        /// and name table anyway.
        /// </summary>
        private ProfiSafeFParameter(ParameterType parameter, int bitSize, string name, AccessRights access, uint currentValue)
            : this(parameter, bitSize)
        {
            mName = name;
            mAccess = access;
            mCurrentValue = currentValue;
        }

        /// <summary>
        /// The list reference is stored as given, not copied; Create builds a fresh list for each
        /// call, so instances do not share one.
        /// </summary>
        private ProfiSafeFParameter(ParameterType parameter, int bitSize, string name, AccessRights access, uint currentValue, List<Tuple<uint, uint>> allowedValueRanges)
            : this(parameter, bitSize, name, access, currentValue)
        {
            mAllowedValueRanges = allowedValueRanges;
        }

        private ProfiSafeFParameter(ParameterType parameter, int bitSize, string name, AccessRights access, uint currentValue, List<Tuple<uint, uint>> allowedValueRanges, Dictionary<int, string> enumDictionary)
            : this(parameter, bitSize, name, access, currentValue, allowedValueRanges)
        {
            mEnumDictionary = enumDictionary;
        }

        /// <summary>
        /// Builds a parameter with its default value, allowed ranges and display names; an enum
        /// member not handled here throws NotSupportedException.
        /// </summary>
        public static ProfiSafeFParameter Create(ParameterType parameter)
        {
            ProfiSafeFParameter instance = null;

            // verification value ranges
            List<Tuple<uint, uint>> rangeList = null;
            // The first switch picks the inclusive allowed range; every member gets exactly one
            // range, so Verify's "no ranges" path is not used by instances from Create.
            switch (parameter)
            {
                case ParameterType.F_iPar_CRC:
                    // This range spans the whole uint domain, so the range check never rejects an
                    // F_iPar_CRC value.
                    rangeList = new List<Tuple<uint, uint>>(new[] { new Tuple<uint, uint>(0, 0xFFFFFFFF) });
                    break;

                case ParameterType.F_Check_Seq_Nr:
                case ParameterType.F_Check_iPar:
                case ParameterType.F_Prm_Flag1_ReservedBit6:
                case ParameterType.F_Prm_Flag1_ReservedBit7:
                case ParameterType.F_Prm_Flag2_ReservedBit0:
                case ParameterType.F_Prm_Flag2_ReservedBit1:
                case ParameterType.F_Prm_Flag2_ReservedBit2:
                case ParameterType.F_Block_ID:
                    rangeList = new List<Tuple<uint, uint>>(new[] { new Tuple<uint, uint>(0, 1) });
                    break;

                case ParameterType.F_SIL:
                    rangeList = new List<Tuple<uint, uint>>(new[] { new Tuple<uint, uint>(0, 3) });
                    break;

                case ParameterType.F_CRC_Length:
                    rangeList = new List<Tuple<uint, uint>>(new[] { new Tuple<uint, uint>(0, 2) });
                    break;

                case ParameterType.F_Par_Version:
                    // Only version 1 passes verification although the display names also list
                    // version 0.
                    rangeList = new List<Tuple<uint, uint>>(new[] { new Tuple<uint, uint>(1, 1) });
                    break;

                case ParameterType.F_Source_Add:
                    // Both bounds are inclusive: 1 and 65534 pass, while 0 and 65535 fail Verify
                    // and are rejected by the setter.
                    rangeList = new List<Tuple<uint, uint>>(new[] { new Tuple<uint, uint>(1, 65534) });
                    break;

                case ParameterType.F_Dest_Add:
                    rangeList = new List<Tuple<uint, uint>>(new[] { new Tuple<uint, uint>(0, 65534) });
                    break;

                case ParameterType.F_WD_Time:
                    // The watchdog time rejects only 0; any other 16-bit value passes.
                    rangeList = new List<Tuple<uint, uint>>(new[] { new Tuple<uint, uint>(1, 65535) });
                    break;

                case ParameterType.F_Par_CRC:
                    rangeList = new List<Tuple<uint, uint>>(new[] { new Tuple<uint, uint>(0, 65535) });
                    break;

                default:
                    break;
            }

            // enum values
            Dictionary<int, string> enumDictionary = null;
            // The second switch gives a name table only to the one-bit flags, F_Block_ID, F_SIL,
            // F_CRC_Length and F_Par_Version; that table makes IsEnum true and changes how these
            // values are formatted, exported and imported.
            switch (parameter)
            {
                case ParameterType.F_Check_Seq_Nr:
                case ParameterType.F_Check_iPar:
                case ParameterType.F_Prm_Flag1_ReservedBit6:
                case ParameterType.F_Prm_Flag1_ReservedBit7:
                case ParameterType.F_Prm_Flag2_ReservedBit0:
                case ParameterType.F_Prm_Flag2_ReservedBit1:
                case ParameterType.F_Prm_Flag2_ReservedBit2:
                case ParameterType.F_Block_ID:
                    // The name table is checked as well as the range, so a value must appear in
                    // both to be valid.
                    enumDictionary = new Dictionary<int, string> { { 0, "0" }, { 1, "1" } };
                    break;

                case ParameterType.F_SIL:
                    // Keys 0 to 3 match the range 0 to 3, so all four SIL values pass both checks.
                    enumDictionary = new Dictionary<int, string> { { 0, "SIL1" }, { 1, "SIL2" }, { 2, "SIL3" }, { 3, "NoSIL" } };
                    break;

                case ParameterType.F_CRC_Length:
                    // Keys 0 to 2 match the range 0 to 2; a value of 3 fails both checks.
                    enumDictionary = new Dictionary<int, string> { { 0, "3-Byte-CRC" }, { 1, "2-Byte-CRC" }, { 2, "4-Byte-CRC" } };
                    break;

                case ParameterType.F_Par_Version:
                    enumDictionary = new Dictionary<int, string> { { 0, "V1-mode" }, { 1, "V2-mode" } };
                    break;

                default:
                    break;
            }

            // instance
            switch (parameter)
            {
                // The third switch sets bit width, access right and default value; width only
                // chooses the text format, while the range and name table limit the values.
                case ParameterType.F_Check_Seq_Nr:
                    instance = new ProfiSafeFParameter(parameter, 1, null, AccessRights.RW, 0, rangeList, enumDictionary);
                    break;
                case ParameterType.F_Check_iPar:
                    instance = new ProfiSafeFParameter(parameter, 1, null, AccessRights.RW, 0, rangeList, enumDictionary);
                    break;

                case ParameterType.F_SIL:
                    // Default SIL value 2, shown as SIL3.
                    instance = new ProfiSafeFParameter(parameter, 2, null, AccessRights.RW, 2, rangeList, enumDictionary);
                    break;

                case ParameterType.F_CRC_Length:
                    // CRC length is Fixed, so it always stays at its default 0 even when a loaded
                    // block holds another value.
                    instance = new ProfiSafeFParameter(parameter, 2, null, AccessRights.Fixed, 0, rangeList, enumDictionary);
                    break;

                case ParameterType.F_Prm_Flag1_ReservedBit6:
                case ParameterType.F_Prm_Flag1_ReservedBit7:
                    instance = new ProfiSafeFParameter(parameter, 1, null, AccessRights.Fixed, 0, rangeList, enumDictionary);
                    break;

                case ParameterType.F_Prm_Flag2_ReservedBit0:
                case ParameterType.F_Prm_Flag2_ReservedBit1:
                case ParameterType.F_Prm_Flag2_ReservedBit2:
                    instance = new ProfiSafeFParameter(parameter, 1, null, AccessRights.Fixed, 0, rangeList, enumDictionary);
                    break;

                case ParameterType.F_Block_ID:
                    // Block ID is 3 bits wide in the block, but its allowed range is 0 to 1.
                    instance = new ProfiSafeFParameter(parameter, 3, null, AccessRights.RW, 0, rangeList, enumDictionary);
                    break;

                case ParameterType.F_Par_Version:
                    // The default 1 is valid, so Verify() is true from the start and the non-RW
                    // check in SetCurrentValue turns away every later write.
                    instance = new ProfiSafeFParameter(parameter, 2, null, AccessRights.Fixed, 1, rangeList, enumDictionary);
                    break;

                case ParameterType.F_Source_Add:
                    // The default 1 is the lowest value the source address range allows.
                    instance = new ProfiSafeFParameter(parameter, 16, null, AccessRights.RW, 0x0001, rangeList, enumDictionary);
                    break;

                case ParameterType.F_Dest_Add:
                    instance = new ProfiSafeFParameter(parameter, 16, null, AccessRights.RW, 0x0001, rangeList, enumDictionary);
                    break;

                case ParameterType.F_WD_Time:
                    // Default 100 with width 16 is shown by GetDataString as "0x0064 (100)".
                    instance = new ProfiSafeFParameter(parameter, 16, null, AccessRights.RW, 100, rangeList, enumDictionary);
                    break;

                case ParameterType.F_iPar_CRC:
                    // A 32-bit width makes GetDataString print eight hex digits, e.g. "0x00000000
                    // (0)" for the default.
                    instance = new ProfiSafeFParameter(parameter, 32, null, AccessRights.RW, 0, rangeList, enumDictionary);
                    break;

                case ParameterType.F_Par_CRC:
                    instance = new ProfiSafeFParameter(parameter, 16, null, AccessRights.RW, 0, rangeList, enumDictionary);
                    break;

                default:
                    throw new NotSupportedException(parameter.ToString());
            }

            return instance;
        }
        #endregion // Constructors


        #region Current Value Setting
        /// <summary>
        /// Returns whether the value was taken; the CurrentValue setter discards this result, so a
        /// rejected write fails silently.
        /// </summary>
        private bool SetCurrentValue(uint val)
        {
            // don't overwrite read-only values
            if (AccessRights.Fixed == Access)
            {
                return false;
            }
            // Non-RW parameters may only be written while their current value is invalid, which
            // lets a context value be set once.
            if (Verify() && (Access < AccessRights.RW))
            {
                return false;
            }

            // only set valid values
            if (!Verify(val))
            {
                // Example: writing 4 to F_SIL fails the 0 to 3 range, returns false and keeps the
                // previous value.
                return false;
            }

            // The field is changed only after the access check and validation have both passed.
            mCurrentValue = val;
            return true;
        }
        #endregion // Current Value Setting


        #region Tree Item
        /// <summary>
        /// Takes the value of this parameter from the tree item's XML (the element named like the
        /// parameter) into CurrentValueOnTreeItem; false when the element is missing or unreadable.
        /// </summary>
        public bool UpdateByTreeItem(XmlDocument xdoc, XPathNavigator xnav)
        {
            // Cleared first so that a failed read leaves null rather than a value from an earlier
            // call.
            mCurrentValueOnTreeItem = null;

            // local-name() ignores namespaces, and "//" searches the whole document; if several
            // elements share the name, the first one in document order is used.
            XPathNavigator node = xnav.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "//*[local-name()='{0}']", Parameter));
            uint val;
            // The element's text is trimmed before parsing; a missing element and a failed parse
            // both leave CurrentValueOnTreeItem null.
            if (node == null || !StringParsing.TryParseHexDecValue(node.Value.Trim(), out val))
            {
                return false;
            }

            mCurrentValueOnTreeItem = val;
            return true;
        }
        #endregion // Tree Item


        #region Validation
        /// <summary>
        /// Checks the stored value with the same rules SetCurrentValue applies to new values.
        /// </summary>
        public bool Verify()
        {
            return Verify(CurrentValue);
        }

        /// <summary>
        /// The range check and the name table check are separate and both must pass.
        /// </summary>
        private bool Verify(uint val)
        {
            // No ranges, or an empty list, accepts any value.
            bool rangeValid = (mAllowedValueRanges == null) || (mAllowedValueRanges.Count == 0)
                || mAllowedValueRanges.Any(tuple => (tuple.Item1 <= val) && (val <= tuple.Item2));

            // Without a name table, this check accepts any value; with one, the value must be one
            // of its keys.
            bool enumValid = (mEnumDictionary == null)
                || mEnumDictionary.Any(kvp => (int)val == kvp.Key);

            return (rangeValid && enumValid);
        }
        #endregion // Validation


        #region Data Representation
        /// <summary>
        /// CurrentValue is never null, so this overload never returns the empty string.
        /// </summary>
        public string GetDataString()
        {
            return GetDataString(CurrentValue);
        }

        /// <summary>
        /// A null argument, such as CurrentValueOnTreeItem before a successful read, returns an
        /// empty string.
        /// </summary>
        public string GetDataString(uint? val)
        {
            if (!val.HasValue)
            {
                return string.Empty;
            }

            uint v = val.GetValueOrDefault();

            StringBuilder sb = new StringBuilder();

            // Named parameters always print the display name and the decimal value, whatever their
            // bit width.
            if (IsEnum)
            {
                // Throws KeyNotFoundException for values missing from the name table, e.g. a
                // loaded F_CRC_Length of 3.
                int intVal = (int)v;

                Dictionary<int, string> enumDictionary = EnumDictionary;
                sb.Append(enumDictionary[intVal]);
                // Example: F_SIL with value 2 gives "SIL3 (2)".
                sb.AppendFormat(" ({0})", v);
            }
            else if (BitSize <= (sizeof(byte) * 8))
            {
                // Widths between 9 and 15 or above 32 bits match no branch and give an empty
                // string.
                sb.AppendFormat("0x{0:X2} ({0})", (byte)v);
            }
            else if (BitSize == (sizeof(ushort) * 8))
            {
                // The cast keeps the low 16 bits, and both the hex and decimal parts use the cast
                // value, e.g. F_Source_Add 1 gives "0x0001 (1)".
                sb.AppendFormat("0x{0:X4} ({0})", (ushort)v);
            }
            else if (BitSize == (sizeof(uint) * 8))
            {
                // A full 32-bit value is printed without a cast, e.g. 0xFFFFFFFF gives "0xFFFFFFFF
                // (4294967295)".
                sb.AppendFormat("0x{0:X8} ({0})", v);
            }

            return sb.ToString().TrimEnd();
        }


        /// <summary>
        /// Produces decimal text in the invariant culture, never hex or display names; every
        /// parameter Create builds either has a name table or is 16 or 32 bits wide, so the
        /// throwing branch is not reached for them.
        /// </summary>
        internal string ExportData()
        {
            string result = null;

            CultureInfo cultureInfo = CultureInfo.InvariantCulture;
            if (IsEnum)
            {
                // Enum values are exported as plain decimal numbers, not display names.
                result = Convert.ToString(CurrentValue, cultureInfo);
            }
            else if (BitSize <= (sizeof(byte) * 8))
            {
                result = Convert.ToString((byte)CurrentValue, cultureInfo);
            }
            else if (BitSize == (sizeof(ushort) * 8))
            {
                result = Convert.ToString((ushort)CurrentValue, cultureInfo);
            }
            else if (BitSize == (sizeof(uint) * 8))
            {
                result = Convert.ToString((uint)CurrentValue, cultureInfo);
            }
            else
            {
                throw new NotImplementedException(ErrorLists.ProfiSafeAliasDevice_ExportData_ExportDataMissingImplementation);
            }

            return result;
        }


        /// <summary>
        /// Parses text back into CurrentValue. Branches run in the same order as ExportData, so
        /// exported text can be read back: a named parameter is parsed as a number, not as its
        /// display name.
        /// </summary>
        internal void ImportData(string stringValue)
        {
            uint? val = null;

            CultureInfo cultureInfo = CultureInfo.InvariantCulture;
            // Every one-bit parameter Create builds has a name table, so it takes this branch and
            // not the bool branch below.
            if (IsEnum)
            {
                uint tmpVal;
                if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(stringValue, out tmpVal))
                {
                    throw new FormatException();
                }
                val = tmpVal;
            }
            else if (BitSize == 1)
            {
                bool tmpVal = StringParsing.ParseBool(stringValue);
                val = tmpVal ? 1u : 0u;
            }
            else if (BitSize <= (sizeof(byte) * 8))
            {
                byte tmpVal;
                // Each width parses into a type of that size; a failed parse throws
                // FormatException before CurrentValue is touched.
                if (!StringParsing.TryParseHexDecValue(stringValue, out tmpVal))
                {
                    throw new FormatException();
                }
                val = tmpVal;
            }
            else if (BitSize == (sizeof(ushort) * 8))
            {
                ushort tmpVal;
                if (!StringParsing.TryParseHexDecValue(stringValue, out tmpVal))
                {
                    throw new FormatException();
                }
                val = tmpVal;
            }
            else if (BitSize == (sizeof(uint) * 8))
            {
                uint tmpVal;
                if (!StringParsing.TryParseHexDecValue(stringValue, out tmpVal))
                {
                    throw new FormatException();
                }
                val = tmpVal;
            }
            else
            {
                // A null value marks a width with no parser and leads to the
                // NotImplementedException below.
                val = null;
            }

            if (!val.HasValue)
            {
                throw new NotImplementedException(ErrorLists.ProfiSafeAliasDevice_ImportData_ImportDataMissingImplementation);
            }

            // Goes through the setter, so an invalid or read-only value is dropped without an
            // exception.
            CurrentValue = val.Value;
        }
        #endregion // Data Representation


        #region Object Overrides
        public object Clone()
        {
            // The fields are passed directly, not through the Access and CurrentValue properties,
            // so a Fixed right stays Fixed in the copy and the value is copied without validation.
            ProfiSafeFParameter clone = new ProfiSafeFParameter(mParameter, mBitSize, mName, mAccess, mCurrentValue);

            // The tree-item and default values are copied as well, as they are not part of the
            // constructor.
            clone.mCurrentValueOnTreeItem = mCurrentValueOnTreeItem;
            clone.mDefaultValue = mDefaultValue;

            if (mAllowedValueRanges != null)
            {
                clone.mAllowedValueRanges = new List<Tuple<uint, uint>>();

                foreach (Tuple<uint, uint> range in mAllowedValueRanges)
                {
                    // New tuples go into a new list, so changing the copy's list leaves the
                    // original's ranges unchanged.
                    clone.mAllowedValueRanges.Add(Tuple.Create(range.Item1, range.Item2));
                }
            }

            if (mEnumDictionary != null)
            {
                // The dictionary copy constructor gives the clone its own table with the same key
                // and name pairs.
                clone.mEnumDictionary = new Dictionary<int, string>(EnumDictionary);
            }

            return clone;
        }
        #endregion


        #region Properties

        public ParameterType Parameter
        {
            get
            {
                return mParameter;
            }
            private set
            {
                mParameter = value;
            }
        }

        public string Name
        {
            get
            {
                // Create always passes a null name, so Name is the enum member's name, e.g.
                // "F_WD_Time".
                return mName ?? Parameter.ToString();
            }
            private set
            {
                mName = value;
            }
        }

        public AccessRights Access
        {
            get
            {
                // Callers never see Fixed; it appears as R, while SetCurrentValue reads the same
                // property, so its Fixed check never matches and R handling applies.
                return (mAccess == AccessRights.Fixed) ? AccessRights.R : mAccess;
            }
            private set
            {
                // Once Fixed, the access right cannot be changed.
                mAccess = (mAccess == AccessRights.Fixed) ? AccessRights.Fixed : value;
            }
        }

        /// <summary>
        /// Used only to choose the format in GetDataString, ExportData and ImportData; it does not
        /// limit values, e.g. F_Block_ID is 3 bits wide but only 0 and 1 pass Verify.
        /// </summary>
        public int BitSize
        {
            get { return mBitSize; }
        }

        public uint CurrentValue
        {
            get
            {
                return mCurrentValue;
            }
            set
            {
                // Goes through validation and access checks; a rejected value leaves the old one
                // unchanged.
                SetCurrentValue(value);
            }
        }

        /// <summary>
        /// Holds the value read by UpdateByTreeItem, kept apart from CurrentValue; the public
        /// setter stores any value with no access or range check.
        /// </summary>
        public uint? CurrentValueOnTreeItem
        {
            get
            {
                return mCurrentValueOnTreeItem;
            }
            set
            {
                mCurrentValueOnTreeItem = value;
            }
        }

        /// <summary>
        /// Create never sets this, so it stays null until a caller assigns it; Clone carries it
        /// over.
        /// </summary>
        public uint? DefaultValue
        {
            get
            {
                return mDefaultValue;
            }
            set
            {
                mDefaultValue = value;
            }
        }

        #region Enum Access
        /// <summary>
        /// True exactly for the parameters Create gave a name table, which switches formatting and
        /// import to the named paths.
        /// </summary>
        public bool IsEnum
        {
            get
            {
                return mEnumDictionary != null;
            }
        }
        /// <summary>
        /// Throws for parameters without a name table; check IsEnum first.
        /// </summary>
        public Dictionary<int, string> EnumDictionary
        {
            get
            {
                if (!IsEnum)
                {
                    throw new NotSupportedException();
                }

                return mEnumDictionary;
            }
        }
        #endregion // Enum Access

        #endregion // Properties

        #region Members
        private ParameterType mParameter;
        private string mName;
        private AccessRights mAccess;
        private int mBitSize;
        /// <summary>
        /// Written only by the constructor and by SetCurrentValue once its checks pass.
        /// </summary>
        private uint mCurrentValue;
        /// <summary>
        /// Null means no value has been read from a tree item, or the last read failed.
        /// </summary>
        private uint? mCurrentValueOnTreeItem;
        private uint? mDefaultValue;
        /// <summary>
        /// Each tuple holds an inclusive lower bound in Item1 and upper bound in Item2; a value
        /// passes if any one tuple contains it.
        /// </summary>
        private List<Tuple<uint, uint>> mAllowedValueRanges;
        /// <summary>
        /// Keys are raw parameter values and values are display texts; GetDataString looks up a key
        /// directly, so a value missing from the table cannot be formatted.
        /// </summary>
        private Dictionary<int, string> mEnumDictionary;
        #endregion // Members
    }
}
