namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public enum IoDirection
    {
        In = 0,
        Out = 1,
        // data the slave sends is an input of the logic, data sent to it an output
        FromSlave = In,
        ToSlave = Out,
    }
}
