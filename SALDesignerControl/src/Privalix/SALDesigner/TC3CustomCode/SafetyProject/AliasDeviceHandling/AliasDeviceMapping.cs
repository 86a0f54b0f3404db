namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// A safety alias device's mapping onto a TC safety device: the device it is mapped onto, whether
    /// the mapping may be written by the logic, and whether it is a direct (unbuffered) mapping. The
    /// logic's data set sizes are summed over these.
    /// </summary>
    public class AliasDeviceMapping
    {
        public AliasDevice MappedAliasDevice { get; set; }

        public bool IsMappingAllowed { get; set; }

        public bool IsDirectMapping { get; set; }
    }
}
