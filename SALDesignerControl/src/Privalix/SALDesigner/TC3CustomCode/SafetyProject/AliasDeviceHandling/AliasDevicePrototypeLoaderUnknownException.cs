using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// No prototype loader is registered for the alias device kind.
    /// </summary>
    public class AliasDevicePrototypeLoaderUnknownException : Exception
    {
        public AliasDevicePrototypeLoaderUnknownException(AliasDeviceTypeEnum type)
            : base(string.Format("No prototype loader is registered for alias devices of type '{0}'.", type))
        {
            Type = type;
        }

        public AliasDeviceTypeEnum Type { get; private set; }
    }
}
