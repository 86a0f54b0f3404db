namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// A landscape page holds 18 lines; 18 lines at 20 each plus the 27-high head is 387, so the
    /// table ends at about 135 + 387 = 522.
    /// </summary>
    public static class TableConstant
    {
        public const int X_LANDSCAPE = 45;                            //X-Startpos of table in PDF landscape
        public const int Y_LANDSCAPE = 135;                           //Y-Startpos of table in PDF lanscape
        public const int X_PORTRAIT = 10;                             //X-Startpos of table in PDF portrait
        public const int Y_PORTRAIT = 50;                             //Y-Startpos of table in PDF portrait
        public const int HEAD_H = 27;                                 //Height of table head in PDF
        public const int TABLE_H = 20;                                //Height of table cell in PDF
        /// <summary>
        /// Equal to TABLE_H, so each new line starts right below the cell above it.
        /// </summary>
        public const int NEXT_LINE = 20;                              //Y-axis difference when line feed in PDF
        public const int MAX_LINE_TABLE_LANDSCAPE = 18;               //Max lines of table when page orientation landscape in PDF
        public const int MAX_LINE_TABLE_PORTRAIT = 35;                //Max lines of table when page orientation portrait in PDF
        public const int INDENT = 2;                                  //Indent
        public const int BULLET_SIZE = 5;                             //Size of bullet
        public const int RADIO_BUTTON_SIZE = 10;                      //Size of RadioButton
    }
}
