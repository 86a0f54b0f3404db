using System;
using System.ComponentModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Specifies the category in which the property or event will be displayed in a
    /// designer. Used for  globalization.
    /// This can be used for invoking of localization utilities.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field,
        Inherited = false, AllowMultiple = false)]
    internal sealed class LocResourceCategory : CategoryAttribute
    {
        // Fields
        private string mName;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocResourceCategory"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public LocResourceCategory(string name)
        {
            this.mName = name;
        }

        /// <summary>
        /// Gets the localized string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.String.</returns>
        protected override string GetLocalizedString(string value)
        {
            string result = null;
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
