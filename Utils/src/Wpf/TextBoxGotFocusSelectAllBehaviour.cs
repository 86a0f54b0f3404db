using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf
{
  /// <summary>
  /// There may be cases where when the user clicks on the control, the carat is placed
  /// in said position, you can then highlight the text and the text is in “selected” mode. 
  /// When you tab off, the text is highlighted but the control loses focus and when you tab 
  /// back onto the control, the text stops being selected.
  /// </summary>
  /// <remarks>
  /// Null checks are done in the cases where the sender isnt a TextBox.
  /// </remarks>
  public static class TextBoxGotFocusSelectAllBehaviour
  {
    /// <summary>
    /// The value is inherited, so setting it on a container turns the behaviour on for every text
    /// box below it.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(TextBoxGotFocusSelectAllBehaviour),
                                            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits,
                                                                          IsEnabledProperty_PropertyChanged));

    public static bool GetIsEnabled(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
      obj.SetValue(IsEnabledProperty, value);
    }

    /// <summary>
    /// Handlers are removed for the old value before being added for the new one, so toggling the
    /// property never leaves handlers attached twice.
    /// </summary>
    static void IsEnabledProperty_PropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      TextBoxBase textBoxBase = sender as TextBoxBase;

      if (textBoxBase != null)
      {
        bool oldValue = (bool)e.OldValue, newValue = (bool)e.NewValue;
        if (oldValue)
        {
          textBoxBase.GotFocus -= TextBoxBase_GotFocus;
          textBoxBase.GotKeyboardFocus -= TextBoxBase_GotKeyboardFocus;
          textBoxBase.PreviewMouseDown -= TextBoxBase_PreviewMouseDown;
        }
        if (newValue)
        {
          textBoxBase.GotFocus += TextBoxBase_GotFocus;
          textBoxBase.GotKeyboardFocus += TextBoxBase_GotKeyboardFocus;
          textBoxBase.PreviewMouseDown += TextBoxBase_PreviewMouseDown;
        }
      }
    }

    static void TextBoxBase_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      TextBoxBase textBoxBase = sender as TextBoxBase;

      if (textBoxBase != null)
      {
        if (IsEditable(textBoxBase))
        {
          // The first click on an unfocused box only gives it focus and is marked handled when
          // focusing succeeds, so the caret placement from the click cannot undo the select-all.
          if (!textBoxBase.IsKeyboardFocusWithin || !textBoxBase.IsKeyboardFocused)
          {
            // If the text box is not yet focussed, give it the focus and
            // stop further processing of this click event.
            e.Handled = textBoxBase.Focus();
          }
        }
      }
    }

    static void TextBoxBase_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      TextBoxBase textBoxBase = sender as TextBoxBase;

      if (textBoxBase != null)
      {
        if (IsEditable(textBoxBase))
        {
          // SelectAll is deferred through the dispatcher so it runs after the focus change and its
          // default caret handling have finished.
          textBoxBase.Dispatcher.BeginInvoke(new Action(() => { textBoxBase.SelectAll(); }));
        }
      }
    }

    static void TextBoxBase_GotFocus(object sender, RoutedEventArgs e)
    {
      TextBoxBase textBoxBase = sender as TextBoxBase;

      if (textBoxBase != null)
      {
        if (IsEditable(textBoxBase))
        {
          // Fixes issue with initial click
          if (!textBoxBase.IsKeyboardFocusWithin) return;

          textBoxBase.Dispatcher.BeginInvoke(new Action(() => { textBoxBase.SelectAll(); }));
        }
      }
    }

    /// <summary>
    /// Disabled and read-only boxes are left alone, so their text is never auto-selected.
    /// </summary>
    static bool IsEditable(TextBoxBase textBoxBase)
    {
      return (textBoxBase != null) && textBoxBase.IsEnabled && !textBoxBase.IsReadOnly;
    }
  }
}
