/*
 * Chooses the data template for a link row by the link interface the item implements, so one list
 * can mix target-system, automatic and manual alias-device links, each with its own settable
 * template property.
 */
using System.Windows;
using System.Windows.Controls;

#pragma warning disable 1591 // disable warning C1591 'Missing XML comment for publicly visible type or member'

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public class LinkItemTemplateSelector : DataTemplateSelector
    {
        #region Public .NET Properties and Indexers

        /// <summary>
        /// Any of these may be left null, and matching items then fall back to the base selector.
        /// </summary>
        public DataTemplate TargetSystemTemplate { get; set; }
        public DataTemplate AliasDeviceAutomaticTemplate { get; set; }
        public DataTemplate AliasDeviceManualTemplate { get; set; }

        #endregion

        #region Public Methods and Operators

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The checks run in this order, so an item implementing several link interfaces gets
            // the first match; if that template is null, the later interfaces are not tried.
            if (item is ITargetSystemLink)
            {
                if (TargetSystemTemplate != null)
                {
                    return TargetSystemTemplate;
                }
            }
            else if (item is IAliasDeviceAutomaticLink)
            {
                if (AliasDeviceAutomaticTemplate != null)
                {
                    return AliasDeviceAutomaticTemplate;
                }
            }
            else if (item is IAliasDeviceManualLink)
            {
                if (AliasDeviceManualTemplate != null)
                {
                    return AliasDeviceManualTemplate;
                }
            }

            // Reached for unknown items and for null templates, where the base
            // DataTemplateSelector result is used.
            return base.SelectTemplate(item, container);
        }

        #endregion
    }
}
