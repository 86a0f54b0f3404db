/*
 * Turns a packed 32-bit unit code into a readable symbol or name by looking up unit types keyed by
 * their notation index. The constructor fills the collection with built-in SI and common units,
 * and Add(XmlNode) can extend it with UnitType entries read from XML. GetUnitSymbol and
 * GetUnitName each split the code into a signed power of ten, a numerator type and a denominator
 * type. They check all three, then build the text from an optional factor or prefix, the numerator
 * and an optional per unit. GetPrefixes supplies the prefix tables, mapping each power of ten to a
 * metric prefix plus a leftover factor.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;

using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Items are keyed by NotationIndex (see GetKeyForItem), so the type bytes of a unit code index
    /// this collection directly, and two types with the same notation index cannot both be stored.
    /// </summary>
    public class UnitTypeCollection : KeyedCollection<uint, UnitType>
    {
        #region XML Constants

        private const string XML_UNITTYPE = "UnitType";

        #endregion

        /// <summary>
        /// Splits the value into its four bytes and passes them to the byte-array overload.
        /// </summary>
        public string GetUnitSymbol(UInt32 unit)
        {
            // BitConverter follows the machine's byte order. On a little-endian machine byte 3 is
            // the most significant, so 0xFD260000 gives prefix 0xFD (-3), numerator 0x26 (38,
            // volt) and denominator 0.
            Byte[] unitByte = BitConverter.GetBytes(unit);
            string unitSymbol = GetUnitSymbol(unitByte);
            return unitSymbol;
        }

        /// <summary>
        /// Builds a symbol such as "mV", "m/s" or "x 10^3 kg" from a four-byte code. An unknown
        /// type or an out-of-range prefix yields an empty string rather than an exception; only a
        /// wrong array length throws.
        /// </summary>
        public string GetUnitSymbol(Byte[] unit)
        {
            if (unit.Length != 4)
            {
                throw new ArgumentException("\"unit\" is not a byte[4] array.");
            }

            // Byte 3 is read as a signed power of ten, byte 2 as the numerator type and byte 1 as
            // the denominator type; byte 0 is not read.
            SByte unitPrefix = (SByte)unit[3];
            UInt32 unitType1 = unit[2];
            UInt32 unitType2 = unit[1];
            //unit[0] is of unknown ?
            if (unitType1 == unitType2)
            {
                // Equal numerator and denominator cancel, so the code is treated as dimensionless
                // type 0. This also covers the plain case where both bytes are already 0.
                unitType1 = unitType2 = 0;
            }

            // Check the base units
            if (this.Contains(unitType1) == false)
            {
                // Any type byte with no entry in the collection, such as 8 or 52 among the
                // defaults, makes the whole result empty.
                return string.Empty;
            }
            if (this.Contains(unitType2) == false)
            {
                return string.Empty;
            }

            // Check the prefix
            if (unitPrefix > 18 || unitPrefix < -18)
            {
                // Powers beyond ±18 lie outside the prefix tables, so they are rejected instead of
                // formatted.
                return string.Empty;
            }

            StringBuilder unitSymbol = new StringBuilder();

            string unitPrefixString = string.Empty;
            string unitPrefixSymbol = string.Empty;
            // For a dimensionless code both lookups hit type 0, whose symbol is "1".
            string unitSymbolString = this[unitType1].Symbol;
            string perUnitSymbolString = this[unitType2].Symbol;
            if (unitPrefix != 0)
            {
                // A named prefix is used only for a single unit without a denominator whose prefix
                // table holds this power. For example, volt with -3 gives factor "" and symbol
                // "m", so the result is "mV".
                if (unitType1 != 0 && unitType2 == 0 && this[unitType1].Prefixes.ContainsKey(unitPrefix))
                {
                    UnitPrefix foundUnitPrefix = this[unitType1].Prefixes[unitPrefix];
                    unitPrefixString = foundUnitPrefix.SymbolFactor;
                    unitPrefixSymbol = foundUnitPrefix.Symbol;
                }
                else
                {
                    // Otherwise the power is written as a factor in front of the symbol. Kilogram
                    // has no prefix table, so 3 gives "x 10^3 kg", and metre per second with -1
                    // gives "x 0.1 m/s".
                    switch (unitPrefix)
                    {
                        case -1:
                            //e.g. ➞ "°C x 0.1"
                            unitPrefixString = "x 0.1";
                            break;
                        case 1:
                            //e.g. ➞ "second x 10"
                            unitPrefixString = "x 10";
                            break;
                        default:
                            //e.g. ➞ "second x 10^4"
                            unitPrefixString = string.Format("x 10^{0}", unitPrefix);
                            break;
                    }
                }
            }
            if (string.IsNullOrWhiteSpace(unitPrefixSymbol) == false)
            {
                // The prefix symbol is joined to the unit symbol with no space, while a leftover
                // factor stays separate, so metre with 2 ends as "x 0.1 km".
                unitSymbolString = string.Format("{0}{1}", unitPrefixSymbol, unitSymbolString);
            }

            // A compound symbol is put in brackets only when it is the numerator over another
            // unit, e.g. "Pa s" over second gives "(Pa s)/s".
            if (unitType1 != 0 && unitType2 != 0)
            {
                if (unitSymbolString.Contains(' ') ||
                    unitSymbolString.Contains('(') ||
                    unitSymbolString.Contains(')') ||
                    unitSymbolString.Contains('/'))
                {
                    unitSymbolString = string.Format("({0})", unitSymbolString);
                }
            }
            // The denominator gets the same bracketing, so "W/(m² sr)" used as a denominator keeps
            // its own grouping.
            if (unitType2 != 0)
            {
                if (perUnitSymbolString.Contains(' ') ||
                    perUnitSymbolString.Contains('(') ||
                    perUnitSymbolString.Contains(')') ||
                    perUnitSymbolString.Contains('/'))
                {
                    perUnitSymbolString = string.Format("({0})", perUnitSymbolString);
                }
            }

            if (string.IsNullOrWhiteSpace(unitPrefixString) == false)
            {
                unitSymbol.AppendFormat(" {0}", unitPrefixString);
            }
            // With type 0 in the numerator and a real denominator, its "1" is still written,
            // giving "1/s". For a fully dimensionless code only the factor remains, or an empty
            // string.
            if (unitType1 != 0 || unitType2 != 0)
            {
                unitSymbol.AppendFormat(" {0}", unitSymbolString);
            }
            if (unitType2 != 0 && string.IsNullOrWhiteSpace(perUnitSymbolString) == false)
            {
                unitSymbol.AppendFormat("/{0}", perUnitSymbolString);
            }

            // Each part is appended with a leading space, so trimming removes the one in front of
            // the first part.
            return unitSymbol.ToString().Trim();
        }

        /// <summary>
        /// Splits the value into bytes the same way as GetUnitSymbol(UInt32) and passes them to the
        /// name-building overload.
        /// </summary>
        public string GetUnitName(UInt32 unit)
        {
            Byte[] unitByte = BitConverter.GetBytes(unit);
            string unitName = GetUnitName(unitByte);
            return unitName;
        }

        /// <summary>
        /// Mirrors GetUnitSymbol but joins full names with "per". For example, metre over second
        /// gives "metres per second", and metre with -3 gives "millimetres".
        /// </summary>
        public string GetUnitName(Byte[] unit)
        {
            if (unit.Length != 4)
            {
                throw new ArgumentException("\"unit\" is not a byte[4] array.");
            }

            SByte unitPrefix = (SByte)unit[3];
            UInt32 unitType1 = (UInt32)unit[2];
            UInt32 unitType2 = (UInt32)unit[1];
            //unit[0] is of unknown ?
            if (unitType1 == unitType2)
            {
                unitType1 = unitType2 = 0;
            }

            // Check the base units
            if (this.Contains(unitType1) == false)
            {
                return string.Empty;
            }
            if (this.Contains(unitType2) == false)
            {
                return string.Empty;
            }

            // Check the prefix
            if (unitPrefix > 18 || unitPrefix < -18)
            {
                return string.Empty;
            }

            StringBuilder unitName = new StringBuilder();

            string unitPrefixString = string.Empty;
            string unitPrefixName = string.Empty;
            // The numerator uses the plural name and the denominator the singular one; type 0 has
            // an empty name.
            string unitNameString = this[unitType1].NamePlural;
            string perUnitNameString = this[unitType2].Name;
            if (unitPrefix != 0)
            {
                // Same prefix rule as the symbol path, but it takes NameFactor and Name from the
                // prefix entry.
                if (unitType1 != 0 && unitType2 == 0 && this[unitType1].Prefixes.ContainsKey(unitPrefix))
                {
                    UnitPrefix foundUnitPrefix = this[unitType1].Prefixes[unitPrefix];
                    unitPrefixString = foundUnitPrefix.NameFactor;
                    unitPrefixName = foundUnitPrefix.Name;
                }
                else
                {
                    switch (unitPrefix)
                    {
                        case -1:
                            //e.g. ➞ "°C x 0.1"
                            unitPrefixString = "x 0.1";
                            break;
                        case 1:
                            //e.g. ➞ "second x 10"
                            unitPrefixString = "x 10";
                            break;
                        default:
                            //e.g. ➞ "second x 10^4"
                            unitPrefixString = string.Format("x 10^{0}", unitPrefix);
                            break;
                    }
                }
            }
            if (string.IsNullOrWhiteSpace(unitPrefixName) == false)
            {
                unitNameString = string.Format("{0}{1}", unitPrefixName, unitNameString);
            }

            if (unitType1 != 0 && unitType2 != 0)
            {
                if (unitNameString.Contains(' ') ||
                    unitNameString.Contains('(') ||
                    unitNameString.Contains(')') ||
                    unitNameString.Contains('/'))
                {
                    unitNameString = string.Format("({0})", unitNameString);
                }
            }
            if (unitType2 != 0)
            {
                if (perUnitNameString.Contains(' ') ||
                    perUnitNameString.Contains('(') ||
                    perUnitNameString.Contains(')') ||
                    perUnitNameString.Contains('/'))
                {
                    perUnitNameString = string.Format("({0})", perUnitNameString);
                }
            }

            if (string.IsNullOrWhiteSpace(unitPrefixString) == false)
            {
                unitName.AppendFormat(" {0}", unitPrefixString);
            }
            // Unlike the symbol path, the numerator is written only for a non-zero type, so type 0
            // over second yields "per second" with nothing in front.
            if (unitType1 != 0)
            {
                unitName.AppendFormat(" {0}", unitNameString);
            }
            if (unitType2 != 0 && string.IsNullOrWhiteSpace(perUnitNameString) == false)
            {
                unitName.AppendFormat(" per {0}", perUnitNameString);
            }

            return unitName.ToString().Trim();
        }

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor  for an Unit Type Collection.
        /// </summary>
        public UnitTypeCollection()
        {
            // Defaults are loaded first, so type 0 and the built-in types are present before any
            // XML types are added.
            InitDefaultUnitTypes();
        }

        #endregion

        /// <summary>
        /// Adds one UnitType for each direct child named "UnitType", in document order, and ignores
        /// other children; a node without children adds nothing.
        /// </summary>
        public void Add(XmlNode node)
        {
            if (node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name == XML_UNITTYPE)
                    {
                        UnitType unitType = new UnitType(child);
                        // KeyedCollection throws ArgumentException on a duplicate key. A UnitType
                        // whose NotationIndex is already present stops the loop at that child;
                        // this includes a default, or an index left at 0 because the XML lacks
                        // that element.
                        Add(unitType);
                    }
                }
            }
        }

        /// <summary>
        /// The lookup key is NotationIndex, not Index; Index is only carried along as data.
        /// </summary>
        protected override uint GetKeyForItem(UnitType item)
        {
            return item.NotationIndex;
        }

        #region INIT

        /// <summary>
        /// Notation indexes are not contiguous (for example 8 to 15 and 52 to 63 are absent). Index
        /// is passed explicitly as 0x0400 plus the notation index, so IndexSpecified is true for
        /// each default. Types built without a prefix range get an empty prefix table, so any
        /// non-zero power for them is shown as a factor.
        /// </summary>
        private void InitDefaultUnitTypes()
        {
            // Type 0 is the dimensionless unit, with an empty name and the symbol "1".
            Add(new UnitType(0, 0x0400 + 0, string.Empty, "1"));
            Add(new UnitType(1, 0x0400 + 1, "metre", "metres", "m", GetPrefixes(-18, 18)));
            Add(new UnitType(2, 0x0400 + 2, "kilogram", "kilograms", "kg"));
            Add(new UnitType(3, 0x0400 + 3, "second", "seconds", "s", GetPrefixes(-18, 1)));
            Add(new UnitType(4, 0x0400 + 4, "ampere", "amperes", "A", GetPrefixes(-18, 18)));
            Add(new UnitType(5, 0x0400 + 5, "kelvin", "kelvins", "K", GetPrefixes(-18, 18)));
            Add(new UnitType(6, 0x0400 + 6, "mole", "moles", "mol", GetPrefixes(-18, 18)));
            Add(new UnitType(7, 0x0400 + 7, "candela", "candelas", "cd", GetPrefixes(-18, 18)));
            Add(new UnitType(16, 0x0400 + 16, "radian", "radians", "rad"));
            Add(new UnitType(17, 0x0400 + 17, "steradian", "steradians", "sr"));
            // Hertz has prefixes only for powers 0 to 13, so -3, for example, falls through to "x
            // 10^-3 Hz".
            Add(new UnitType(32, 0x0400 + 32, "hertz", "hertz", "Hz", GetPrefixes(0, 13)));
            Add(new UnitType(33, 0x0400 + 33, "newton", "newtons", "N", GetPrefixes(-18, 18)));
            Add(new UnitType(34, 0x0400 + 34, "pascal", "pascals", "Pa", GetPrefixes(-18, 18)));
            Add(new UnitType(35, 0x0400 + 35, "joule", "joules", "J", GetPrefixes(-18, 18)));
            Add(new UnitType(36, 0x0400 + 36, "watt", "watts", "W", GetPrefixes(-18, 18)));
            Add(new UnitType(37, 0x0400 + 37, "coulomb", "coulombs", "C", GetPrefixes(-18, 18)));
            Add(new UnitType(38, 0x0400 + 38, "volt", "volts", "V", GetPrefixes(-18, 18)));
            Add(new UnitType(39, 0x0400 + 39, "farad", "farads", "F", GetPrefixes(-18, 18)));
            Add(new UnitType(40, 0x0400 + 40, "ohm", "ohms", "Ω", GetPrefixes(-18, 18)));
            Add(new UnitType(41, 0x0400 + 41, "siemens", "siemens", "S", GetPrefixes(-18, 18)));
            Add(new UnitType(42, 0x0400 + 42, "weber", "webers", "Wb", GetPrefixes(-10, 0)));
            Add(new UnitType(43, 0x0400 + 43, "tesla", "teslas", "T", GetPrefixes(-18, 0)));
            Add(new UnitType(44, 0x0400 + 44, "henry", "henries", "H"));
            Add(new UnitType(45, 0x0400 + 45, "degree Celcius", "degree Celcius", "°C"));
            Add(new UnitType(46, 0x0400 + 46, "lumen", "lumens", "lm"));
            Add(new UnitType(47, 0x0400 + 47, "lux", "lux", "lx", GetPrefixes(-18, 18)));
            Add(new UnitType(48, 0x0400 + 48, "becquerel", "becquerels", "Bq", GetPrefixes(-18, 18)));
            Add(new UnitType(49, 0x0400 + 49, "gray", "grays", "Gy", GetPrefixes(-18, 18)));
            Add(new UnitType(50, 0x0400 + 50, "sievert", "sieverts", "Sv", GetPrefixes(-18, 18)));
            Add(new UnitType(51, 0x0400 + 51, "katal", "katals", "kat", GetPrefixes(-18, 18)));
            Add(new UnitType(64, 0x0400 + 64, "grade", "grades", "g*"));
            Add(new UnitType(65, 0x0400 + 65, "angle degree", "angle degrees", "°"));
            Add(new UnitType(66, 0x0400 + 66, "angle minute", "angle minutes", "'"));
            Add(new UnitType(67, 0x0400 + 67, "angle second", "angle seconds", "\""));
            Add(new UnitType(68, 0x0400 + 68, "litre", "litres", "l", GetPrefixes(-18, 1)));
            Add(new UnitType(69, 0x0400 + 69, "ar", "ars", "a"));
            Add(new UnitType(70, 0x0400 + 70, "hectare", "hectares", "ha"));
            Add(new UnitType(71, 0x0400 + 71, "minute", "minutes", "min"));
            Add(new UnitType(72, 0x0400 + 72, "hour", "hours", "h"));
            Add(new UnitType(73, 0x0400 + 73, "day", "days", "d"));
            Add(new UnitType(74, 0x0400 + 74, "year", "years", "a"));
            Add(new UnitType(75, 0x0400 + 75, "gram", "grams", "g", GetPrefixes(-18, 18)));
            Add(new UnitType(76, 0x0400 + 76, "ton", "tons", "t"));
            Add(new UnitType(78, 0x0400 + 78, "bar", "bars", "bar", GetPrefixes(-18, 18)));
            Add(new UnitType(79, 0x0400 + 79, "poise", "poises", "P"));
            Add(new UnitType(80, 0x0400 + 80, "stokes", "stokes", "St"));
            Add(new UnitType(81, 0x0400 + 81, "electronvolt", "electronvolts", "eV", GetPrefixes(-18, 18)));
            Add(new UnitType(82, 0x0400 + 82, "atomic mass unit", "atomic mass units", "u"));
            Add(new UnitType(83, 0x0400 + 83, "astronomical unit", "astronomical units", "AU"));
            Add(new UnitType(84, 0x0400 + 84, "parsec", "parsecs", "pc"));
            Add(new UnitType(85, 0x0400 + 85, "metres per square second", "metres per square second", "m/s²"));
            Add(new UnitType(86, 0x0400 + 86, "newton metre", "newton metres", "Nm"));
            Add(new UnitType(87, 0x0400 + 87, "square second", "square seconds", "s²"));
            Add(new UnitType(88, 0x0400 + 88, "square metre", "square metres", "m²"));
            Add(new UnitType(89, 0x0400 + 89, "cubic metre", "cubic metres", "m³"));
            Add(new UnitType(90, 0x0400 + 90, "pascal second", "pascal seconds", "Pa s"));
            Add(new UnitType(91, 0x0400 + 91, "joule per kilogram kelvin", "joules per kilogram kelvin", "J/(kg K)"));
            Add(new UnitType(92, 0x0400 + 92, "watt per meter kelvin", "watts per meter kelvin", "W/(m K)"));
            Add(new UnitType(93, 0x0400 + 93, "joule per mole kelvin", "joules per mole kelvin", "J/(mol K)"));
            Add(new UnitType(94, 0x0400 + 94, "watt per square metre steradian", "watts per square metre steradian", "W/(m² sr)"));
            Add(new UnitType(95, 0x0400 + 95, "katal per cubic metre", "katals per cubic metre", "kat/m³"));
        }

        /// <summary>
        /// Builds a prefix entry for every power from minPrefix to maxPrefix inclusive. Inside
        /// -18..18 each power is split into a metric prefix at a multiple of three plus a factor of
        /// 1, 10 or 0.1. Outside that range the power is written as "x 10^n" with no prefix.
        /// </summary>
        private Dictionary<sbyte, UnitPrefix> GetPrefixes(sbyte minPrefix, sbyte maxPrefix)
        {
            // The 13 entries cover powers -18 to 18 in steps of three; the empty middle entry
            // stands for power 0.
            string[] symbols = { "a", "f", "p", "n", "µ", "m", "", "k", "M", "G", "T", "P", "E" };
            string[] names = { "atto", "femto", "pico", "nano", "micro", "milli", "", "kilo", "mega", "giga", "tera", "peta", "exa" };
            // Index 0 means no factor, 1 means one power above a prefix, and 2 means one power
            // below the next prefix.
            string[] factors = { "", "x 10", "x 0.1" };
            Dictionary<sbyte, UnitPrefix> prefixes = new Dictionary<sbyte, UnitPrefix>();

            sbyte prefix;
            // The ranges used in InitDefaultUnitTypes all lie within -18..18, so this loop and the
            // last one add nothing for them.
            for (prefix = minPrefix; prefix < -18; prefix++)
            {
                prefixes.Add(prefix, new UnitPrefix()
                {
                    SymbolFactor = string.Format("x 10^{0}", prefix),
                    Symbol = string.Empty,
                    NameFactor = string.Format("x 10^{0}", prefix),
                    Name = string.Empty,
                });
            }
            for (; prefix <= maxPrefix && prefix <= 18; prefix++)
            {
                // Shifting by 18 makes i run from 0 to 36 so the arrays can be indexed. The
                // remainder chooses the factor, and (i + 1) / 3 picks the nearest prefix. For
                // example, -2 gives i = 16, factor "x 10", prefix "m"; -1 gives i = 17, factor "x
                // 0.1", no prefix; 2 gives i = 20, factor "x 0.1", prefix "k".
                int i = prefix + 18;
                int factorIndex = i % 3;
                int prefixIndex = (i + 1) / 3;

                prefixes.Add(prefix, new UnitPrefix()
                {
                    SymbolFactor = factors[factorIndex],
                    Symbol = symbols[prefixIndex],
                    NameFactor = factors[factorIndex],
                    Name = names[prefixIndex],
                });
            }
            // Continues from where the middle loop stopped, so any power above 18 gets a plain "x
            // 10^n" entry.
            for (; prefix <= maxPrefix; prefix++)
            {
                prefixes.Add(prefix, new UnitPrefix()
                {
                    SymbolFactor = string.Format("x 10^{0}", prefix),
                    Symbol = string.Empty,
                    NameFactor = string.Format("x 10^{0}", prefix),
                    Name = string.Empty,
                });
            }
            return prefixes;
        }

        #endregion
    }
}
