namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree
{
    /// <summary>
    /// The I/O tree item types the import dialog reads (the host's TREEITEMTYPES numbers).
    /// </summary>
    public enum ItemTypes
    {
        Device = 2,
        Box = 5,
        Terminal = 6,
        EtherCATModule = 60,
    }
}
