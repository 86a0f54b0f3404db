namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// States of a parameter port's check box (ParameterPort.Checkbox): a boolean parameter stores
    /// Convert.ToInt16 of its value, so unchecked is 0 and checked 1; a port whose value comes
    /// from a table (the load sensing block) stores Table.
    /// </summary>
    public enum CheckBox : byte
    {
        Unchecked = 0,
        Checked = 1,
        Table = 2
    }
}
