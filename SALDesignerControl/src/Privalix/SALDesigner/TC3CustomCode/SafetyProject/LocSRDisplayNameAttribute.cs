using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Project;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{

    /// <summary>
    /// <para>Specifies the display name for a property or event found via the designer. Used
    /// for globalization.</para>
    /// <para>This can be used for invoking of localization utilities.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
        Inherited = false, AllowMultiple = false)]
    internal sealed class LocSRDisplayNameAttribute : DisplayNameAttribute
    {
        // Fields
        private string mName;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocSRDisplayNameAttribute"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public LocSRDisplayNameAttribute(string name)
        {
            this.mName = name;
        }

        /// <summary>
        /// Gets the name for the display.
        /// </summary>
        /// <value>The display name.</value>
        public override string DisplayName
        {
            get
            {
                // When a key has no SR string, the key itself is shown as the name, so a missing
                // entry is visible instead of blank.
                var name = SR.GetString(this.mName);

                if (name == null)
                {
                    name = mName;
                }

                return name;
            }
        }
    }
}
