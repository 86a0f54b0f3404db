namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomToolboxHandling
{
    /// <summary>
    /// What a user function block's toolbox item shows: name, tab (category), tooltip
    /// (description), and the version and company of the library it comes from.
    /// </summary>
    public class ToolboxItemViewModel
    {
        public string Name { get; set; }

        public string Category { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public string Company { get; set; }
    }
}
