using System;
using System.ComponentModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Specifies the description for a property or event. Used for globalization.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
        Inherited = false, AllowMultiple = false)]
    internal sealed class LocResourceDescription : DescriptionAttribute
    {
        // Fields
        private string mName;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocResourceDescription"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public LocResourceDescription(string name)
        {
            this.mName = name;
        }

        /// <summary>
        /// Gets an informational description of this element.
        /// </summary>
        public override string Description
        {
            get
            {
                string result = null;
                // Like the display-name attribute, this yields null when there is no resource
                // manager and the key when only the entry is missing.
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
