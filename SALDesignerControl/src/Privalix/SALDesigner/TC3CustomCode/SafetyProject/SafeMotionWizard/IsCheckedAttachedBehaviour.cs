/*
 * Lets any input element toggle a bindable checked flag with the space bar. Setting the attached
 * IsEnabled property to true subscribes one shared static KeyDown handler, and setting it to false
 * removes it. The handler flips the attached IsChecked value. Because IsChecked binds two-way by
 * default, the toggled value flows back to whatever it is bound to.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public static class IsCheckedAttachedBehaviour
    {
        /// <summary>
        /// The default is false, so no key handler is attached until IsEnabled is set to true on an
        /// element.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(Boolean), typeof(IsCheckedAttachedBehaviour), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsEnabledChanged)));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.RegisterAttached("IsChecked", typeof(Boolean), typeof(IsCheckedAttachedBehaviour), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        public static bool GetIsChecked(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsCheckedProperty);
        }

        public static void SetIsChecked(DependencyObject obj, bool value)
        {
            obj.SetValue(IsCheckedProperty, value);
        }

        private static void OnIsEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var inputElement = obj as IInputElement;
            // On objects that are not input elements, IsEnabled is stored but has no effect.
            if (inputElement != null)
            {
                if ((bool)e.NewValue)
                {
                    // The callback runs only when the value actually changes, so setting true
                    // twice does not subscribe the handler twice.
                    inputElement.KeyDown += InputElement_KeyDown;
                }
                else
                {
                    inputElement.KeyDown -= InputElement_KeyDown;
                }
            }
        }

        private static void InputElement_KeyDown(object sender, KeyEventArgs e)
        {
            // Checking OriginalSource ignores Space presses that bubble up from child elements.
            // Requiring no modifiers leaves combinations such as Ctrl+Space or Shift+Space alone.
            if (sender == e.OriginalSource && Key.Space == e.Key && Keyboard.Modifiers == ModifierKeys.None)
            {
                ToggleIsChecked(sender as DependencyObject);
                // Marking the event handled stops later handlers from also acting on this Space
                // press.
                e.Handled = true;
            }
        }

        private static void ToggleIsChecked(DependencyObject obj)
        {
            var isChecked = GetIsChecked(obj);
            SetIsChecked(obj, !isChecked);
        }
    }
}
