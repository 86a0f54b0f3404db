namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// How a standard alias device exchanges data with the logic: Send for a device with outputs
    /// (the logic sends to it), Receive for one with inputs only.
    /// </summary>
    public enum StandardExchangeModes
    {
        Send,
        Receive,
    }

    /// <summary>
    /// How a safety alias device exchanges data with the logic: Send for a device with outputs,
    /// Receive for one with inputs only.
    /// </summary>
    public enum SafetyExchangeModes
    {
        Send,
        Receive,
    }
}
