namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;

    /// <summary>
    ///     View model for the dialog for displaying multiple messages.
    /// </summary>
    public class MultiMessageDialogViewModel : ButtonDialogViewModel
    {
        private bool mOptionalCheckboxIsChecked;

        #region Properties

        /// <summary>
        ///     Gets the copy command.
        /// </summary>
        public ICommand CopyCommand { get; private set; }

        /// <summary>
        ///     Gets the messages to display.
        /// </summary>
        public IEnumerable<object> Messages { get; private set; }

        /// <summary>
        ///     Gets the display text of the optional checkbox.
        /// </summary>
        /// <remarks>
        ///     Optional means, that the checkbox will not be shown in the dialog, if the text is <see langword="null"/> or white space.
        /// </remarks>
        public string OptionalCheckboxText { get; private set; }

        /// <summary>
        ///     Gets if the option checkbox is visible in the dialog.
        /// </summary>
        /// <remarks>
        ///     The optional checkbox is visible when it has a text to show.
        /// </remarks>
        public bool OptionalCheckboxIsVisible { get; private set; }

        /// <summary>
        ///     Gets or sets if the optional check box is checked.
        /// </summary>
        /// <seealso cref="OptionalCheckboxIsVisible"/>
        /// <seealso cref="OptionalCheckboxText"/>
        public bool OptionalCheckboxIsChecked
        {
            get
            {
                return mOptionalCheckboxIsChecked;
            }
            set
            {
                // A notification is raised only on an actual change, so bindings are not refreshed
                // when the same value is assigned again.
                if (value != mOptionalCheckboxIsChecked)
                {
                    mOptionalCheckboxIsChecked = value;
                    OnPropertyChanged(nameof(OptionalCheckboxIsChecked));
                }
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMessageDialogViewModel"/> class.
        /// </summary>
        /// <param name="nMessages">
        ///     The number of messages.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        ///     These are merged with the titles or icons where available to form the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        ///     These are merged with the contents or icons where available to form the messages.
        /// </param>
        /// <param name="icons">
        ///     The icons of the messages.
        ///     These are merged with the contents or titles where available to form the messages.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display.
        /// </param>
        public MultiMessageDialogViewModel(
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            MessageBoxButtons buttons)
            : this(null, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMessageDialogViewModel"/> class.
        /// </summary>
        /// <param name="nMessages">
        ///     The number of messages.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        ///     These are merged with the titles or icons where available to form the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        ///     These are merged with the contents or icons where available to form the messages.
        /// </param>
        /// <param name="icons">
        ///     The icons of the messages.
        ///     These are merged with the contents or titles where available to form the messages.
        /// </param>
        /// <param name="wrapContents">
        ///     Flags that indicate for each content neighter text wrapping is allowed.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display.
        /// </param>
        public MultiMessageDialogViewModel(
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            bool[] wrapContents,
            MessageBoxButtons buttons)
            : this(null, nMessages, contents, titles, icons, wrapContents, buttons, MessageBoxDefaultButton.Button1)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMessageDialogViewModel"/> class.
        /// </summary>
        /// <param name="windowTitle">
        ///     The title of the dialog window.
        /// </param>
        /// <param name="nMessages">
        ///     The number of messages.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        ///     These are merged with the titles or icons where available to form the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        ///     These are merged with the contents or icons where available to form the messages.
        /// </param>
        /// <param name="icons">
        ///     The icons of the messages.
        ///     These are merged with the contents or titles where available to form the messages.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display.
        /// </param>
        public MultiMessageDialogViewModel(
            string windowTitle,
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            MessageBoxButtons buttons)
            : this(windowTitle, nMessages, contents, titles, icons, buttons, MessageBoxDefaultButton.Button1)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMessageDialogViewModel"/> class.
        /// </summary>
        /// <param name="windowTitle">
        ///     The title of the dialog window.
        /// </param>
        /// <param name="nMessages">
        ///     The number of messages.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        ///     These are merged with the titles or icons where available to form the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        ///     These are merged with the contents or icons where available to form the messages.
        /// </param>
        /// <param name="icons">
        ///     The icons of the messages.
        ///     These are merged with the contents or titles where available to form the messages.
        /// </param>
        /// <param name="wrapContents">
        ///     Flags that indicate for each content neighter text wrapping is allowed.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display.
        /// </param>
        public MultiMessageDialogViewModel(
            string windowTitle,
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            bool[] wrapContents,
            MessageBoxButtons buttons)
            : this(
                windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, MessageBoxDefaultButton.Button1)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMessageDialogViewModel"/> class.
        /// </summary>
        /// <param name="nMessages">
        ///     The number of messages.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        ///     These are merged with the titles or icons where available to form the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        ///     These are merged with the contents or icons where available to form the messages.
        /// </param>
        /// <param name="icons">
        ///     The icons of the messages.
        ///     These are merged with the contents or titles where available to form the messages.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display.
        /// </param>
        /// <param name="defaultButton">
        ///     The default button.
        /// </param>
        public MultiMessageDialogViewModel(
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton)
            : this(null, nMessages, contents, titles, icons, buttons, defaultButton)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMessageDialogViewModel"/> class.
        /// </summary>
        /// <param name="nMessages">
        ///     The number of messages.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        ///     These are merged with the titles or icons where available to form the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        ///     These are merged with the contents or icons where available to form the messages.
        /// </param>
        /// <param name="icons">
        ///     The icons of the messages.
        ///     These are merged with the contents or titles where available to form the messages.
        /// </param>
        /// <param name="wrapContents">
        ///     Flags that indicate for each content neighter text wrapping is allowed.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display.
        /// </param>
        /// <param name="defaultButton">
        ///     The default button.
        /// </param>
        public MultiMessageDialogViewModel(
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            bool[] wrapContents,
            MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton)
            : this(
                null, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMessageDialogViewModel"/> class.
        /// </summary>
        /// <param name="windowTitle">
        ///     The title of the dialog window.
        /// </param>
        /// <param name="nMessages">
        ///     The number of messages.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        ///     These are merged with the titles or icons where available to form the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        ///     These are merged with the contents or icons where available to form the messages.
        /// </param>
        /// <param name="icons">
        ///     The icons of the messages.
        ///     These are merged with the contents or titles where available to form the messages.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display.
        /// </param>
        /// <param name="defaultButton">
        ///     The default button.
        /// </param>
        public MultiMessageDialogViewModel(
            string windowTitle,
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton)
            : this(windowTitle, nMessages, contents, titles, icons, null, buttons, defaultButton)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMessageDialogViewModel"/> class.
        /// </summary>
        /// <param name="windowTitle">
        ///     The title of the dialog window.
        /// </param>
        /// <param name="nMessages">
        ///     The number of messages.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        ///     These are merged with the titles or icons where available to form the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        ///     These are merged with the contents or icons where available to form the messages.
        /// </param>
        /// <param name="icons">
        ///     The icons of the messages.
        ///     These are merged with the contents or titles where available to form the messages.
        /// </param>
        /// <param name="wrapContents">
        ///     Flags that indicate for each content neighter text wrapping is allowed.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display.
        /// </param>
        /// <param name="defaultButton">
        ///     The default button.
        /// </param>
        public MultiMessageDialogViewModel(
            string windowTitle,
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            bool[] wrapContents,
            MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton)
            : this(
                windowTitle, nMessages, contents, titles, icons, wrapContents, buttons, defaultButton, null, false)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiMessageDialogViewModel"/> class.
        /// </summary>
        /// <param name="windowTitle">
        ///     The title of the dialog window.
        /// </param>
        /// <param name="nMessages">
        ///     The number of messages.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        ///     These are merged with the titles or icons where available to form the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        ///     These are merged with the contents or icons where available to form the messages.
        /// </param>
        /// <param name="icons">
        ///     The icons of the messages.
        ///     These are merged with the contents or titles where available to form the messages.
        /// </param>
        /// <param name="wrapContents">
        ///     Flags that indicate for each content neighter text wrapping is allowed.
        /// </param>
        /// <param name="buttons">
        ///     The buttons to display.
        /// </param>
        /// <param name="defaultButton">
        ///     The default button.
        /// </param>
        /// <param name="optionalCheckboxText">
        ///     The display text of an optional checkbox.
        ///     Optional means, that the checkbox will not be shown in the dialog, if the text is <see langword="null"/> or white space.
        /// </param>
        /// <param name="optionalCheckboxIsChecked">
        ///     The initial check state of the optional checkbox.
        /// </param>
        /// <seealso cref="OptionalCheckboxText"/>
        /// <seealso cref="OptionalCheckboxIsChecked"/>
        public MultiMessageDialogViewModel(
            string windowTitle,
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            bool[] wrapContents,
            MessageBoxButtons buttons,
            MessageBoxDefaultButton defaultButton,
            string optionalCheckboxText,
            bool optionalCheckboxIsChecked)
            : base(windowTitle, buttons, defaultButton)
        {
            // Messages must be created before the copy command, because CanCopy reads Messages.
            Messages = CreateMessages(nMessages, contents, titles, icons, wrapContents);
            // The command is named after the standard Copy command, with Copy as its action and
            // CanCopy as its enabled condition.
            CopyCommand = new ButtonDialogCommand(ApplicationCommands.Copy.Name, false, false, Copy, CanCopy);

            // The checkbox is set up last, after the base class has initialized the buttons and
            // window title.
            InitOptionalCheckbox(optionalCheckboxText, optionalCheckboxIsChecked);
        }

        #endregion Constructor

        /// <summary>
        /// Visibility and text are derived from the same input. White-space text hides the
        /// checkbox, and the stored text is then normalized to an empty string instead of null.
        /// </summary>
        private void InitOptionalCheckbox(string optionalCheckboxText, bool optionalCheckboxIsChecked)
        {
            // This goes through the property setter, so a change notification is raised only when
            // the initial state is true.
            OptionalCheckboxIsChecked = optionalCheckboxIsChecked;
            OptionalCheckboxIsVisible = !string.IsNullOrWhiteSpace(optionalCheckboxText);
            OptionalCheckboxText = OptionalCheckboxIsVisible ? optionalCheckboxText : string.Empty;
        }

        /// <summary>
        /// Copy is enabled only when at least one message has a title or content that is not white
        /// space. It is disabled before Messages is set and for a message list that is empty.
        /// </summary>
        private bool CanCopy()
        {
            if (Messages == null)
            {
                return false;
            }

            return Messages.OfType<Message>()
                .Any(m => m.HasTitle || m.HasContent);
        }

        private void Copy()
        {
            // The condition is checked again because the command may be executed without the
            // caller consulting CanCopy first.
            if (CanCopy())
            {
                string text = GetTextForClipboard();

                // Text that is empty or only white space never reaches the clipboard, so existing
                // clipboard contents are left untouched.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // Uses the WPF clipboard explicitly, because the Windows Forms Clipboard class
                    // is also in scope through the usings.
                    System.Windows.Clipboard.SetText(text);
                }
            }
        }

        /// <summary>
        ///     Gets the text of all messages for displaying in the clipboard.
        /// </summary>
        protected virtual string GetTextForClipboard()
        {
            // Only Message instances contribute. Any other objects in Messages are skipped.
            IEnumerable<Message> messages = Messages.OfType<Message>();
            return GetTextForClipboard(messages);
        }

        /// <summary>
        ///     Gets the text of all messages for displaying in the clipboard, with the given contents and titles for the
        ///     messages.
        /// </summary>
        /// <param name="nMessages">
        ///     The number of message.
        /// </param>
        /// <param name="contents">
        ///     The contents of the messages.
        /// </param>
        /// <param name="titles">
        ///     The titles of the messages.
        /// </param>
        public static string GetTextForClipboard(int nMessages, string[] contents, string[] titles)
        {
            // Icons and wrap flags do not affect the text, so they are passed as null. This means
            // no bitmaps are created just to build the clipboard text.
            return
                GetTextForClipboard(CreateMessages(nMessages, contents, titles, null, null));
        }

        /// <summary>
        /// Each message adds its title line (if any), its content line (if any) and one blank
        /// separator line. Titles and contents that are null or white space are skipped. For
        /// example, titles {"A", null} and contents {"x", "y"} give "A\r\nx\r\n\r\ny".
        /// </summary>
        private static string GetTextForClipboard(IEnumerable<Message> messages)
        {
            StringBuilder textBuilder = new StringBuilder();

            foreach (Message message in messages)
            {
                if (message.HasTitle)
                {
                    textBuilder.AppendLine(message.Title);
                }

                if (message.HasContent)
                {
                    textBuilder.AppendLine(message.Content);
                }

                textBuilder.AppendLine();
            }

            // TrimEnd removes the separator after the last message, along with any trailing white
            // space of the last text.
            return textBuilder.ToString().TrimEnd();
        }

        #region IDisposable members

        /// <summary>
        /// Releases the copy command when the dialog closes. The finally block ensures
        /// base.OnClosed runs even if disposing the command throws.
        /// </summary>
        protected internal override void OnClosed()
        {
            try
            {
                if (CopyCommand != null)
                {
                    if (CopyCommand is IDisposable command)
                    {
                        command.Dispose();
                    }

                    // Clearing the reference makes a repeated close skip the disposal step.
                    CopyCommand = null;
                }
            }
            finally
            {
                base.OnClosed();
            }
        }

        #endregion IDisposable members

        /// <summary>
        /// Builds one Message per index from 0 to nMessages - 1. Any array that is passed must have
        /// at least nMessages entries, or the loop below throws IndexOutOfRangeException. Extra
        /// entries beyond nMessages are ignored. A nMessages of zero yields an empty list, and the
        /// Copy command then stays disabled.
        /// </summary>
        private static List<Message> CreateMessages(
            int nMessages,
            string[] contents,
            string[] titles,
            MessageBoxIcon[] icons,
            bool[] wrapContents)
        {
            // A missing titles, contents or wrapContents array is replaced by one of default
            // values. That means null titles and contents, and no wrapping, for every message.
            if (titles == null)
            {
                titles = new string[nMessages];
            }

            if (contents == null)
            {
                contents = new string[nMessages];
            }

            if (wrapContents == null)
            {
                wrapContents = new bool[nMessages];
            }

            // A missing icons array becomes all MessageBoxIcon.None, which CreateIcon maps to no
            // icon at all.
            if (icons == null)
            {
                icons = new MessageBoxIcon[nMessages];

                for (int i = 0; i < nMessages; i++)
                {
                    icons[i] = MessageBoxIcon.None;
                }
            }

            List<Message> messages = new List<Message>();

            for (int i = 0; i < nMessages; i++)
            {
                string title = titles[i];
                string content = contents[i];
                bool wrapContent = wrapContents[i];
                // The icon is converted per message, so every message with an icon gets its own
                // BitmapSource, even if several use the same kind.
                BitmapSource icon = CreateIcon(icons[i]);

                Message message = new Message(title, content, icon, wrapContent);
                messages.Add(message);
            }

            return messages;
        }

        /// <summary>
        /// Maps a standard message box icon to a WPF bitmap of the matching system icon.
        /// MessageBoxIcon.Information, Error/Stop and Warning share values with Asterisk, Hand and
        /// Exclamation, so these four cases cover all named members except None.
        /// </summary>
        private static BitmapSource CreateIcon(MessageBoxIcon icon)
        {
            IntPtr iconHandle = IntPtr.Zero;

            switch (icon)
            {
                // None returns null rather than an empty bitmap, so Message.HasIcon is false for
                // it.
                case MessageBoxIcon.None:
                    return null;
                case MessageBoxIcon.Asterisk:
                    iconHandle = SystemIcons.Information.Handle;
                    break;
                case MessageBoxIcon.Hand:
                    iconHandle = SystemIcons.Error.Handle;
                    break;
                case MessageBoxIcon.Exclamation:
                    iconHandle = SystemIcons.Warning.Handle;
                    break;
                case MessageBoxIcon.Question:
                    iconHandle = SystemIcons.Question.Handle;
                    break;
                // A value outside the enum's named members cannot be shown and aborts construction
                // of the whole dialog.
                default:
                    throw new NotSupportedException(Resources.InvalidMessageBoxIcon);
            }

            // Int32Rect.Empty converts the entire icon, using the default size options.
            return Imaging.CreateBitmapSourceFromHIcon(iconHandle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        #region inner class Message

        /// <summary>
        /// One displayed message. All values are assigned once through private setters in the
        /// constructor, so the notifications from those setters fire before any listener can be
        /// attached.
        /// </summary>
        private class Message : INotifyPropertyChanged
        {
            private BitmapSource mIcon;
            private string mTitle;
            private string mContent;
            private bool mWrapContent;

            #region Properties

            public BitmapSource Icon
            {
                get
                {
                    return mIcon;
                }

                private set
                {
                    // Reference comparison is used, so an equal but different bitmap instance
                    // still counts as a change.
                    if (!ReferenceEquals(value, mIcon))
                    {
                        mIcon = value;
                        OnPropertyChanged(nameof(Icon));
                    }
                }
            }

            /// <summary>
            /// True only when CreateIcon produced a bitmap, which means the icon was not
            /// MessageBoxIcon.None.
            /// </summary>
            public bool HasIcon
            {
                get
                {
                    return !ReferenceEquals(Icon, null);
                }
            }

            public string Title
            {
                get
                {
                    return mTitle;
                }

                private set
                {
                    if (value != mTitle)
                    {
                        mTitle = value;
                        OnPropertyChanged(nameof(Title));
                    }
                }
            }

            /// <summary>
            /// A title made of white space counts as no title, for both display and copying.
            /// </summary>
            public bool HasTitle
            {
                get
                {
                    return !string.IsNullOrWhiteSpace(Title);
                }
            }

            public string Content
            {
                get
                {
                    return mContent;
                }

                private set
                {
                    if (value != mContent)
                    {
                        mContent = value;
                        OnPropertyChanged(nameof(Content));
                    }
                }
            }

            /// <summary>
            /// A content made of white space counts as no content, for both display and copying.
            /// </summary>
            public bool HasContent
            {
                get
                {
                    return !string.IsNullOrWhiteSpace(Content);
                }
            }

            public bool WrapContent
            {
                get
                {
                    return mWrapContent;
                }

                private set
                {
                    if (value != mWrapContent)
                    {
                        mWrapContent = value;
                        OnPropertyChanged(nameof(WrapContent));
                    }
                }
            }

            /// <summary>
            /// True only when both parts have visible text.
            /// </summary>
            public bool HasTitleAndContent
            {
                get
                {
                    return HasTitle && HasContent;
                }
            }
            #endregion

            #region Constructor

            public Message(string title, string content, BitmapSource icon, bool wrapContent)
            {
                Title = title;
                Content = content;
                Icon = icon;
                WrapContent = wrapContent;
            }

            #endregion Constructor

            #region INotifyPropertyChanged members

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The handler is copied to a local first, so a listener removed on another thread
            /// between the check and the call cannot cause a null invocation. A null names array
            /// raises nothing, and each name raises its own event in the order given.
            /// </summary>
            protected virtual void OnPropertyChanged(params string[] propertyNames)
            {
                var handler = PropertyChanged;

                if (!ReferenceEquals(handler, null) && !ReferenceEquals(propertyNames, null))
                {
                    foreach (string propertyName in propertyNames)
                    {
                        handler(this, new PropertyChangedEventArgs(propertyName));
                    }
                }
            }

            #endregion INotifyPropertyChanged members
        }

        #endregion inner class Message
    }
}
