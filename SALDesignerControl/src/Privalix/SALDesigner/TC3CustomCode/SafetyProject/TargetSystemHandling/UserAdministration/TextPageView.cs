/*
 * Two WPF views for text-only wizard pages, each binding its text control to UserInfoText of a
 * TextPageViewModel through DataContext. TextPageView gets its font settings and view model in the
 * constructor, or a new, empty view model when none is passed. TextBoxPageView gets its model
 * later through the ViewModel setter, which also sets DataContext, so no text shows until that
 * assignment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Wizard page showing its view model's text in the given brush, weight and size.
    /// </summary>
    public class TextPageView : UserControl
    {
        public TextPageView(Brush foreground, FontWeight fontWeight, double fontSize)
            : this(foreground, fontWeight, fontSize, new TextPageViewModel())
        {
        }

        public TextPageView(Brush foreground, FontWeight fontWeight, double fontSize, TextPageViewModel viewModel)
        {
            TextBlock text = new TextBlock();
            text.Margin = new Thickness(10);
            text.TextWrapping = TextWrapping.Wrap;
            text.Foreground = foreground;
            text.FontWeight = fontWeight;
            text.FontSize = fontSize;
            // The path resolves against the DataContext set below, so the text follows the view
            // model's property changes.
            text.SetBinding(TextBlock.TextProperty, new Binding("UserInfoText"));
            Content = text;
            // ViewModel and DataContext hold the same object, so the page's logic and its binding
            // see one model.
            ViewModel = viewModel;
            DataContext = viewModel;
        }

        public TextPageViewModel ViewModel { get; private set; }
    }

    /// <summary>
    /// Wizard page showing a longer text of its view model in a read-only, scrolling text box.
    /// </summary>
    public class TextBoxPageView : UserControl
    {
        private TextPageViewModel mViewModel;

        public TextBoxPageView()
        {
            TextBox text = new TextBox();
            text.Margin = new Thickness(10);
            text.IsReadOnly = true;
            text.TextWrapping = TextWrapping.Wrap;
            text.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            // OneWay keeps the read-only box from writing back, since a TextBox text binding is
            // two-way by default.
            text.SetBinding(TextBox.TextProperty, new Binding("UserInfoText") { Mode = BindingMode.OneWay });
            Content = text;
        }

        public TextPageViewModel ViewModel
        {
            get { return mViewModel; }
            set
            {
                mViewModel = value;
                // Changing DataContext makes the binding read the new model's text; null leaves
                // the box empty.
                DataContext = value;
            }
        }
    }
}
