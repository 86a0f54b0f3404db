using System;
using System.ComponentModel;
using System.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ShowReferences
{
    /// <summary>
    /// Description attribute whose text is the resource of the given key in the given resources class.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly string mResourceKey;
        private readonly ResourceManager mResourceManager;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            this.mResourceKey = resourceKey;
            this.mResourceManager = new ResourceManager(resourceType);
        }

        public override string Description
        {
            get
            {
                return this.mResourceManager.GetString(this.mResourceKey) ?? this.mResourceKey;
            }
        }
    }
}
