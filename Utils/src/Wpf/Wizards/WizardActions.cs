namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards
{
    /// <summary>
    ///     Defins a callback method handling the move to next event.
    /// </summary>
    /// <returns><value>true</value> when user is allowed to move to the next page; otherwise <value>false</value>.</returns>
    public delegate bool MoveNextAction();

    /// <summary>
    ///     Defins a callback method handling the move to previous event.
    /// </summary>
    /// <returns><value>true</value> when user is allowed to move to the previous page; otherwise <value>false</value>.</returns>
    public delegate bool MoveBackAction();
}
