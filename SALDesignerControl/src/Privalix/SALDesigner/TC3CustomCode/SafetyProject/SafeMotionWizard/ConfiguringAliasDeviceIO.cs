/*
 * Implements IAliasDeviceIO for an I/O entry that the wizard configures itself. Name, direction,
 * bit size, data type, data bit offset and the module-fault and error-ack flags are set from
 * outside. Every other member returns a fixed value: the name counts as user-defined and BaseName
 * mirrors it, the safety type is SIL3, the function id is 0, the message offset is -1, there is no
 * alias device and it is not a safe timer.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
  internal class ConfiguringAliasDeviceIO : IAliasDeviceIO
  {
    public string BaseName
    {
      get { return this.Name; }
    }

    public string Name { get; set; }

    public bool HasUserDefinedName
    {
      get { return true; }
    }

    public IAliasDeviceChannel Channel
    {
      get
      {
        return null;
      }
      // Assignments are discarded, so Channel reads null even after being set.
      set
      {
      }
    }

    public IoDirection Direction { get; set; }

    public IoSafetyType SafetyType
    {
      get { return IoSafetyType.SafetySil3; }
    }

    public int BitSize { get; set; }

    public bool IsSigned
    {
      // Both flags are derived from the DataType string on each read, so changing DataType changes
      // them too.
      get { return TcDataTypeConverter.IsSigned(this.DataType); }
    }

    public bool IsFloating
    {
      get { return TcDataTypeConverter.IsFloating(this.DataType); }
    }

    public string DataType { get; set; }

    public int FunctionId
    {
      get { return 0; }
    }

    public int BitOffsMessage
    {
      get { return -1; }
    }

    public int BitOffsData { get; set; }

    public AliasDevice AliasDevice
    {
      get { return null; }
    }

    public bool IsSafeTimer
    {
      get { return false; }
    }

    public bool IsChannelsModuleFault { get; set; }

    public bool IsChannelsErrorAck { get; set; }
  }
}
