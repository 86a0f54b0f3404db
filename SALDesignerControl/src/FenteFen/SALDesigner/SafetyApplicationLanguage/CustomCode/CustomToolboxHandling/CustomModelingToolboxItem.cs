/*
 * Defines a Visual Studio modeling toolbox item that passes an element group prototype, with its
 * tab, tooltip, help keyword and filter data, to the base ModelingToolboxItem. Every item built
 * through the main constructor is marked transient. The second constructor and the Serialize
 * override let the item take part in standard .NET serialization by deferring entirely to the base
 * class.
 */
using Microsoft.VisualStudio.Modeling.Design;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomToolboxHandling
{
    [Serializable]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    public class CustomModelingToolboxItem : ModelingToolboxItem
    {
        #region Constructors

        public CustomModelingToolboxItem(
            string id,
            int position,
            string displayName,
            Bitmap bitmap,
            string tabNameId,
            string tabName,
            string f1Keyword,
            string tooltip,
            Microsoft.VisualStudio.Modeling.ElementGroupPrototype prototype,
            ICollection toolboxFilters,
            string version,
            string company)
            : base(id, position, displayName, bitmap, tabNameId, tabName, f1Keyword, tooltip, prototype, toolboxFilters)
        {
            // Sets the inherited transient flag on each item created through this constructor; the
            // deserialization constructor does not set it here.
            IsTransient = true;
        }

        // Used by serialization
        public CustomModelingToolboxItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region Serialization

        protected override void Serialize(SerializationInfo info, StreamingContext context)
        {
            base.Serialize(info, context);
        }
        #endregion
    }
}
