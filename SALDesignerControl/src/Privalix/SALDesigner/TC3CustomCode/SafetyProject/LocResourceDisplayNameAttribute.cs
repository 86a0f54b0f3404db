using System;
using System.ComponentModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// <para>Specifies the display name for a property or event found via the designer. Used
    /// for globalization.</para>
    /// <para>This can be used for invoking of localization utilities.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    internal sealed class LocResourceDisplayNameAttribute : DisplayNameAttribute
    {
        // Fields
        private string mName;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocResourceDisplayNameAttribute"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public LocResourceDisplayNameAttribute(string name)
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
                string result = null;
                // If the resource manager is unavailable the name is null, not the key; only a
                // missing entry falls back to the key.
                if (Resources.ResourceManager != null)
                {
                    result = Resources.ResourceManager.GetString(mName);

                    if (result == null)
                    {
                        result = this.mName;
                    }
                }

                return result;
            }
        }
    }
}
