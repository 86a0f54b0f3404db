namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Container interface of an online view value
    /// </summary>
    public interface IOnlineValueContainer
    {
        /// <summary>
        /// Gets the online values
        /// </summary>
        OnlineValue OnlineValue { get; }

        /// <summary>
        /// Converts the online value to string in the format currently used by Online View.
        /// </summary>
        /// <param name="value">The online value</param>
        /// <returns>the online object as string in hexadecimal and decimal</returns>
        string ConvertOnlineValueToString(OnlineValue value);

        /// <summary>
        /// Converts the online value to string according to the desired format.
        /// </summary>
        /// <param name="value">The online value</param>
        /// <param name="desiredFormat">The desired format</param>
        /// <returns>the online object as string in the desired format</returns>
        string ConvertOnlineValueToString(OnlineValue value, OnlineValueDesiredTextFormat desiredFormat);
    }
}
