/*
 * Chooses a tree view item style from the type of the bound item: categories get CategoryStyle,
 * devices get DeviceStyle, and any other item falls back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public class TreeViewItemStyleSelector : StyleSelector
    {
        public Style CategoryStyle { get; set; }
        public Style DeviceStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is DeviceCategoryViewModel)
                return CategoryStyle;

            // DeviceAssignmentViewModel derives from DeviceViewModel, so its items also receive
            // DeviceStyle.
            if (item is DeviceViewModel)
                return DeviceStyle;

            return base.SelectStyle(item, container);
        }
    }
}
