/*
 * Restricts a TextBox to hexadecimal digits and colours its text by whether the length is odd or
 * even. Typed text, pasted text and the space key are each checked before the base TextBox acts on
 * them. After every text change the length is tested, and the private IsTextLengthOdd setter swaps
 * Foreground between the OddForeground and EvenForeground brushes. The two brush change callbacks
 * reapply a brush only when it matches the current parity.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf
{
  public class SimpleHexTextBox : TextBox
  {
    #region Constructor

    public SimpleHexTextBox()
      : base()
    { 
      // Only a CanExecute handler is supplied, and it enables or disables Paste according to the
      // clipboard content.
      CommandBindings.Add( new CommandBinding( ApplicationCommands.Paste, null, CanExecutePaste ) );
    }

    #endregion Constructor


    #region CommandBinding

    private void CanExecutePaste( Object sender, CanExecuteRoutedEventArgs e )
    {
      // Starts disabled, so any path that never reaches the clipboard check leaves Paste
      // unavailable.
      e.CanExecute = false;
      SimpleHexTextBox sender_ = sender as SimpleHexTextBox;
      if( sender_ != null )
      {
        if( sender_ != this )
        {
          e.Handled = true;
          return;
        }
        if( Clipboard.ContainsText() )
        { 
          // The whole clipboard text must be hex: "1A2b" enables Paste, but "1A 2b" does not,
          // because the pattern is anchored and excludes spaces.
          e.CanExecute = HexRegex.IsMatch( Clipboard.GetText() );
        }
      }
      e.Handled = true;
    }
    #endregion CommandBinding


    #region overrides

    protected override void OnPreviewTextInput( TextCompositionEventArgs e )
    {
      if( !HexRegex.IsMatch( e.Text ) )
      {
        e.Handled = true;
        return;
      }

      base.OnPreviewTextInput( e );
    }

    protected override void OnPreviewKeyDown( KeyEventArgs e )
    {
      // The expression is zero when no modifier other than Shift is held. With Shift,
      // ~(~Shift|Shift) is 0 and the space is swallowed; with Control, its bit survives, so
      // Ctrl+Space reaches the base.
      if( e.Key == Key.Space
      &&  ( ~( ~e.KeyboardDevice.Modifiers | ModifierKeys.Shift ) == 0 ) )
      {
        e.Handled = true;
        return;
      }

      base.OnPreviewKeyDown( e );
    }

    protected override void OnTextChanged( TextChangedEventArgs e )
    {
      base.OnTextChanged( e );
      // Example: "ABC" has length 3, so the odd brush is applied; typing a fourth digit switches
      // to the even brush.
      IsTextLengthOdd = Text != null && Text.Length % 2 == 1;
    }


    #endregion overrides


    #region Dependency Properties

    //Regex for test
    protected static readonly Regex HexRegex = new Regex("^[0-9a-fA-F]*$", RegexOptions.Compiled);

    // IsTextLengthOdd
    private Boolean mIsTextLengthOdd;
    public Boolean IsTextLengthOdd
    {
      get { return mIsTextLengthOdd; }
      private set
      {
        if( value != mIsTextLengthOdd )
        {
          mIsTextLengthOdd = value;
          // Foreground is written only when the parity flips, so brush changes made in between
          // rely on the property callbacks.
          SetValue( TextBox.ForegroundProperty, value ? GetValue( OddForegroundProperty ) : GetValue(EvenForegroundProperty));
        }        
      }
    }

    // IsTextLengthEven
    public Boolean IsTextLengthEven
    {
      get { return !IsTextLengthOdd; }
    }

    // EvenForeground
    public Brush EvenForeground
    {
      get { return (Brush)GetValue(EvenForegroundProperty); }
      set { SetValue(EvenForegroundProperty, value); }
    }

    public static readonly DependencyProperty EvenForegroundProperty =
        DependencyProperty.Register("EvenForeground", typeof( Brush ), typeof( SimpleHexTextBox),
        new FrameworkPropertyMetadata(SystemColors.WindowTextBrush, OnEvenForegroundChanged));

    // OddForeground
    public Brush OddForeground
    {
      get { return (Brush)GetValue(OddForegroundProperty); }
      set { SetValue(OddForegroundProperty, value); }
    }

    public static readonly DependencyProperty OddForegroundProperty =
        DependencyProperty.Register("OddForeground", typeof( Brush ), typeof( SimpleHexTextBox),
        new FrameworkPropertyMetadata(SystemColors.WindowTextBrush, OnOddForegroundChanged));
    #endregion Dependency Properties


    #region Instance Methods

    private static void OnOddForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      Object sender = d as SimpleHexTextBox;
      SimpleHexTextBox sender_ = null;
      
      if( sender != null )
      { 
        sender_ = sender as SimpleHexTextBox;
      }

      if( sender_ != null )
      {
        // A new odd brush is always stored, but it is only shown while the length is odd;
        // otherwise it appears at the next parity switch.
        if( sender_.IsTextLengthOdd )
        { 
          sender_.SetValue(ForegroundProperty, sender_.GetValue( OddForegroundProperty ) );
        }
      }
    }

    private static void OnEvenForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      Object sender = d as SimpleHexTextBox;
      SimpleHexTextBox sender_ = null;
      
      if( sender != null )
      { 
        sender_ = sender as SimpleHexTextBox;
      }

      if( sender_ != null )
      {
        if( !sender_.IsTextLengthOdd )
        { 
          sender_.SetValue(ForegroundProperty, sender_.GetValue( EvenForegroundProperty ) );
        }
      }
    }

    #endregion Instance Methods
  }
}
