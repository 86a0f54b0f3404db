/*
 * One line of text in the global variable list view, tied to the GlobalVariable it was produced
 * from, so that a line found by a search can be traced back to its variable.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.Find.GlobalVariableList
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

    public class GlobalVariableListLineElement : LineElementBase
    {
        GlobalVariable mVariable;
        public GlobalVariable Variable
        {
            get { return mVariable; }
            set { mVariable = value; }
        }

        /// <summary>
        /// For a line taken from a variable's comment, the character offset where that line starts
        /// inside the comment; for example the comment "ab\ncd" gives 0 and 3. Other lines keep the
        /// default 0.
        /// </summary>
        int mLineIndex;
        public int LineIndex
        {
            get { return mLineIndex; }
            set { this.mLineIndex = value; }
        }

        public GlobalVariableListLineElement(string text, GlobalVariable variable) : base(text)
        {
            this.mVariable = variable;
        }

        public GlobalVariableListLineElement(string text, GlobalVariable variable, int lineIndex) : this(text, variable)
        {
            this.LineIndex = lineIndex;
        }
    }
}
