using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// What an alias device's icon is made of: the base picture and the marks drawn on it
    /// (AliasDeviceIconGenerator.CreateIcon).
    /// </summary>
    public class AliasDeviceIconSettings
    {
        public AliasDeviceIconSettings()
        {
            Icon = AliasDeviceIconGenerator.IconBase.Unknown;
            Decorators = new List<AliasDeviceIconGenerator.IconDecorator>();
        }

        public AliasDeviceIconGenerator.IconBase Icon { get; set; }

        public List<AliasDeviceIconGenerator.IconDecorator> Decorators { get; private set; }
    }
}
