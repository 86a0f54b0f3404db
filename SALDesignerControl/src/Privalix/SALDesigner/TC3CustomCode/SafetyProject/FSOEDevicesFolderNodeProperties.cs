using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;

using EnvDTE;
using EnvDTE80;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Will be displayed when selecting a FSoE Devices Folder.
    /// Should return a class name that maches one of the Enum values in the EnvDTE.__PROPERTIESCATEGORYID enumeration.
    /// </summary>
    [CLSCompliant(false), ComVisible(true)]
    public class FSOEDevicesFolderNodeProperties : NodeProperties
    {
        [SRCategory("Misc")]
        [LocDisplayName("FolderName")]
        [SRDescription("FolderNameDescription")]
        [AutomationBrowsable(false)]
        public string FolderName 
        {
            // Read-only: no setter is declared, so the grid shows the caption but cannot rename
            // the folder through it.
            get
            {
                return Node.Caption;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FSOEDevicesFolderNodeProperties"/> class.
        /// </summary>
        public FSOEDevicesFolderNodeProperties(HierarchyNode node)
            : base(node)
        {
        }

        /// <summary>
        /// Both folder property classes return the same folder-properties class name, so the grid
        /// treats them alike.
        /// </summary>
        public override string GetClassName()
        {
            return SR.GetString(SR.FolderProperties, CultureInfo.CurrentUICulture);
        }
    }
}
