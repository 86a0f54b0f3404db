namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;

    /// <summary>
    /// This is a flags enum, so the bits combine; HexAndDec is 1 + 2 = 3, the same as Hex | Dec.
    /// There is no zero member, so default(OnlineValueDesiredTextFormat) names no format.
    /// </summary>
    [Flags]
    public enum OnlineValueDesiredTextFormat : int
    {
        /// <summary>
        /// Text in containing hex is desired
        /// </summary>
        Hex = 1,

        /// <summary>
        /// Text containing decimals is desired
        /// </summary>
        Dec = 2,

        /// <summary>
        /// Text containing both, hex and dec are desired
        /// </summary>
        HexAndDec = Hex + Dec,

        /// <summary>
        /// The names the containers and ports use for the same formats; the container picks
        /// the format for Text and SelectFormatAutomatically.
        /// </summary>
        Hexadecimal = Hex,
        DecimalRepresentation = Dec,
        HexAndDecimalRepresentation = HexAndDec,
        DataType = Dec,
        HexadecimalAndDataType = HexAndDec,
        Value = Dec,
        SelectFormatAutomatically = 4,
        Text = SelectFormatAutomatically,
    }
}
