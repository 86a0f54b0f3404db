namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Decimal prefix for a power of ten. The factor carries the part the symbol cannot express,
    /// e.g. "x 10" together with "k" for 10^4.
    /// </summary>
    public struct UnitPrefix
    {
        #region FIELDS

        /// <summary>
        /// Gets the prefix factor.
        /// </summary>
        public string SymbolFactor;

        /// <summary>
        /// Gets the prefix symbol.
        /// </summary>
        public string Symbol;

        /// <summary>
        /// Gets the prefix factor.
        /// </summary>
        public string NameFactor;

        /// <summary>
        /// Gets the prefix name.
        /// </summary>
        public string Name;

        #endregion

        #region PROPERTIES

        public string SymbolComplete
        {
            get
            {
                return GetCompletePrefix(SymbolFactor, Symbol);
            }
        }

        public string NameComplete
        {
            get
            {
                return GetCompletePrefix(NameFactor, Name);
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// A null part counts as empty. Trim drops the separating space when either part is empty,
        /// e.g. ("", "k") gives "k" and ("x 10", "") gives "x 10".
        /// </summary>
        private string GetCompletePrefix(string factorPrefix, string textPrefix)
        {
            string completePrefix = string.Format("{0} {1}", factorPrefix != null ? factorPrefix : string.Empty, textPrefix != null ? textPrefix : string.Empty).Trim();
            return completePrefix;
        }

        #endregion
    }
}
