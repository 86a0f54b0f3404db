using System.Windows.Controls;
using System.Windows;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Picks the local template for GroupPortUsage items and the global template for
    /// GroupPortGlobalVariableReference items.
    /// </summary>
    public class GroupPortUsageItemTemplateSelector : DataTemplateSelector
    {
        #region Properties

        /// <summary>
        /// Gets or sets the template for local usages
        /// </summary>
        public DataTemplate LocalUsageTemplate { get; set; }

        /// <summary>
        /// Gets or sets the template for global variable references
        /// </summary>
        public DataTemplate GlobalUsageTemplate { get; set; }

        #endregion

        #region Implementation of DataTemplateSelector

        /// <summary>
        /// Selects the data template
        /// </summary>
        /// <param name="item">The item to select the template for</param>
        /// <param name="container">The dependency object container</param>
        /// <returns>The selected data template</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Check if type is GroupPortUsage
            if ( item is GroupPortUsage )
            {
                // An unset template falls through to the base selector instead of returning null.
                if ( LocalUsageTemplate != null )
                {
                    return LocalUsageTemplate;
                }
            }
            else if ( item is GroupPortGlobalVariableReference )
            {
                if ( GlobalUsageTemplate != null )
                {
                    return GlobalUsageTemplate;
                }
            }

            // Do default
            return base.SelectTemplate(item, container);
        }

        #endregion
    }
}
