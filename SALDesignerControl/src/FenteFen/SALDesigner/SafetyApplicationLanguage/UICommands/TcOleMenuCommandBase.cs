namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    using System.ComponentModel.Design;
    using Microsoft.VisualStudio.Shell;

    /// <summary>
    /// Helper base class for OleMenuCommands that support dynamic naming
    /// </summary>
    public abstract class TcOleMenuCommandBase : OleMenuCommand
    {
        protected abstract void QueryStatus();
        protected abstract void Invoke(System.EventArgs e);

        /// <summary>
        /// The static handlers pass each call on to the instance's abstract methods; the change
        /// handler is null.
        /// </summary>
        public TcOleMenuCommandBase(CommandID id)
        : base(new System.EventHandler(TcOleMenuCommandBase.Invoke), (System.EventHandler)null, new System.EventHandler(TcOleMenuCommandBase.QueryStatus), id)
        {
        }

        public TcOleMenuCommandBase(CommandID id, string text) : base(new System.EventHandler(TcOleMenuCommandBase.Invoke), (System.EventHandler)null, new System.EventHandler(TcOleMenuCommandBase.QueryStatus), id, text)
        {
        }

        /// <summary>
        /// Returning false means this command never claims other command IDs as dynamic items, so
        /// each ID needs its own instance.
        /// </summary>
        public override bool DynamicItemMatch(int cmdId)
        {
            return false;
        }

        /// <summary>
        /// obj is the command itself, as sent by OleMenuCommand, so the cast always targets the
        /// subclass that was registered.
        /// </summary>
        private static void Invoke(object obj, System.EventArgs e)
        {
            ((TcOleMenuCommandBase)obj).Invoke(e);
        }

        private static void QueryStatus(object obj, System.EventArgs e)
        {
            ((TcOleMenuCommandBase)obj).QueryStatus();
        }

        /// <summary>
        /// Updates the menu text before it is returned
        /// </summary>
        protected virtual void QueryText()
        {
            // Default do nothing
        }

        /// <summary>
        /// Query dynamic text name (the main reason for this helper class)
        /// </summary>
        public override string Text
        {
            // Text is recomputed on every read, so menu text that depends on resources or the
            // selection stays current.
            get
            {
                // Query (and possibly update) before returning
                QueryText();

                return base.Text;
            }

            set
            {
                // The setter does not call QueryText, so on the next read QueryText can overwrite
                // a value set here.
                base.Text = value;
            }
        }
    }
}
