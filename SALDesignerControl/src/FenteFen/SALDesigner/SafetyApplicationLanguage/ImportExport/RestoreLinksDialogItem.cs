namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// One link the restore dialog offers: the variable, where it was linked to, and how the link
    /// is made again. Items start selected; the dialog hands back the ones still selected.
    /// </summary>
    public abstract class RestoreLinksDialogItem
    {
        private bool mIsSelected = true;

        public bool IsSelected
        {
            get { return this.mIsSelected; }
            set { this.mIsSelected = value; }
        }

        public abstract string VariableName { get; }

        public abstract string LinkTo { get; }

        public void Restore()
        {
            this.RestoreImpl();
        }

        protected abstract void RestoreImpl();
    }
}
