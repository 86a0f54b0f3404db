/*
 * A named, numbered channel of an alias device, grouping its IOs and linking back to the device
 * that owns it.
 */
using System.Collections.Generic;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public interface IAliasDeviceChannel
    {
        List<IAliasDeviceIO> IOs { get; }
        int Id { get; }
        string Name { get; }
        AliasDevice AliasDevice { get; }
    }

}
