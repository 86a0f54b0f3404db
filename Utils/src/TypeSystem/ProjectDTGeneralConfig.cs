using System;
using TCatSysManagerLib;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.TypeSystem
{
    /// <summary>
    /// A data type of the project: its guid, comment and XML description as kept in the project
    /// data types file, and the type instance of the system manager it resolves to.
    /// </summary>
    public class ProjectDTGeneralConfig
    {
        public Guid GUID { get; set; }

        public string Comment { get; set; }

        public string XMLDescription { get; set; }

        public ITcTypeInstance8 TypeInstance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the type is one of the fixed base types.
        /// </summary>
        public bool IsBaseType { get; set; }

        /// <summary>
        /// Gets the name of the resolved type instance; null while unresolved.
        /// </summary>
        public string Name
        {
            get { return TypeInstance == null ? null : TypeInstance.Name; }
        }
    }
}
