using System;
using System.Collections.Generic;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Unit read from an ESI UnitType node or built in code. Index falls back to 0x0400 plus
    /// NotationIndex while no explicit Index has been set.
    /// </summary>
    public class UnitType
    {
        #region XML Constants

        const string XML_NOTATIONINDEX = "NotationIndex";
        const string XML_INDEX = "Index";
        const string XML_NAME = "Name";
        const string XML_SYMBOL = "Symbol";

        #endregion

        #region FIELDS

        /// <summary>
        /// Null means no Index was given; Index then derives its value and IndexSpecified reports
        /// false.
        /// </summary>
        uint? mIndex;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Notation Index of the UnitType.
        /// </summary>
        public uint NotationIndex { get; private set; }

        /// <summary>
        /// Get the Notation Index as specified, or 0x0400 plus NotationIndex.
        /// <remarks>
        /// This is a default mechanism in TwinSAFE Loader to identify units.
        /// </remarks>
        /// </summary>
        public uint Index
        {
            get
            {
                if (mIndex.HasValue)
                {
                    return mIndex.Value;
                }
                else
                {
                    // Derived default, e.g. NotationIndex 38 gives 0x0400 + 38 = 0x0426.
                    return 0x0400 + NotationIndex;
                }
            }
            private set
            {
                mIndex = value;
            }
        }

        /// <summary>
        /// Is true, if the Index is specified in TwinSAFEAssist.
        /// </summary>
        public bool IndexSpecified
        {
            get
            {
                return mIndex.HasValue;
            }
        }

        /// <summary>
        /// Gets the name of the UnitType, e.g. ampere, metre, etc.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the plural name of the UnitType, e.g. amperes, metres, etc.
        /// </summary>
        public string NamePlural { get; private set; }

        /// <summary>
        /// Gets the Symbol of the UnitType.
        /// </summary>
        /// <remarks>
        /// In case of "degree Celcius" the Symbol is "°C". TwinSAFE Loader default mechanism
        /// for formatting gets the value with an addition space, e.g. "23 °C" or "23 x10^2 °C".
        /// </remarks>
        public string Symbol { get; private set; }

        /// <summary>
        /// Gets all defined Prefixes.
        /// </summary>
        public Dictionary<sbyte, UnitPrefix> Prefixes { get; private set; }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor  for an Unit Type.
        /// </summary>
        /// <param name="node">Xml Node of the Unit Type.</param>
        public UnitType(XmlNode node)
        {
            // Unknown child elements are ignored. A repeated element overwrites the earlier value,
            // so the last one wins.
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case XML_NOTATIONINDEX:
                        // The cast to uint keeps only the low 32 bits of whatever ParseHexDecValue
                        // returns, so a negative result wraps to a large value.
                        NotationIndex = (uint)child.InnerText.ParseHexDecValue();
                        break;
                    case XML_INDEX:
                        Index = (uint)child.InnerText.ParseHexDecValue();
                        break;
                    case XML_NAME:
                        Name = child.InnerText;
                        // XML carries no plural, so the plural name starts equal to the singular.
                        NamePlural = Name;
                        break;
                    case XML_SYMBOL:
                        Symbol = child.InnerText;
                        break;
                    default:
                        break;
                }
            }
            // Units read from XML never get prefixes, so GetUnitSymbol and GetUnitName fall back
            // to "x 10^n" text for them.
            Prefixes = new Dictionary<sbyte, UnitPrefix>();
        }

        internal UnitType(uint notationIndex, uint? index, string name, string symbol)
            : this(notationIndex, index, name, symbol, new Dictionary<sbyte, UnitPrefix>())
        { }

        internal UnitType(uint notationIndex, uint? index, string name, string namePlural, string symbol)
            : this(notationIndex, index, name, namePlural, symbol, new Dictionary<sbyte, UnitPrefix>())
        { }

        internal UnitType(uint notationIndex, uint? index, string name, string symbol, Dictionary<sbyte, UnitPrefix> prefixes)
            : this(notationIndex, index, name, name, symbol, prefixes)
        { }

        /// <summary>
        /// The prefixes dictionary is stored as given, not copied, so later changes by the caller
        /// show through.
        /// </summary>
        internal UnitType(uint notationIndex, uint? index, string name, string namePlural, string symbol, Dictionary<sbyte, UnitPrefix> prefixes)
        {
            this.NotationIndex = notationIndex;
            this.mIndex = index;
            this.Name = name;
            this.NamePlural = namePlural;
            this.Symbol = symbol;
            this.Prefixes = prefixes;
        }

        #endregion
    }
}
