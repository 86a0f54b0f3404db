/*
 * Holds layout numbers for drawing function block pages into a PDF. They cover port capacity per
 * page orientation, block and parameter frame geometry, negation marks, and the load-sensing
 * summary and table grid.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public static class FbPageConstant
    {
        //FB Frame
        public const int MAX_PORT_PER_LANDSCAPE = 20;
        /// <summary>
        /// Landscape holds 20 ports but only 10 parameter ports, and portrait doubles both to 40
        /// and 20.
        /// </summary>
        public const int MAX_PARAMETER_PORT_PER_LANDSCAPE = 10;
        public const int MAX_PORT_PER_PORTRAIT = 40;
        public const int MAX_PARAMETER_PORT_PER_PORTRAIT = 20;
        public const int SPACE = 15;
        public const int FB_SIDE_CUT = 12;
        public const int DOT_SIZE = 2;
        public const int INDENT = 2;
        /// <summary>
        /// The parameter box sits at right edge x 580 and y 520 and is 200 wide and 32 high; with
        /// several blocks, the y step is 90.
        /// </summary>
        public const int PARAMETER_X_RIGHT = 580;
        public const int PARAMETER_Y = 520;
        public const int PARAMETER_Y_MULTIPLE_BLOCK = 90;
        public const int PARAMETER_W = 200;
        public const int PARAMETER_H = 32;
        /// <summary>
        /// Offsets and size of the negation mark drawn at a port.
        /// </summary>
        public const int NegationX = 2;
        public const int NegationY = 1;
        public const int NegationSize = 3;

        //Block Frame
        public const int FB_DEFAULT_SIZE_LANDSCAPE = 270;
        /// <summary>
        /// Default block size is 270 in landscape and 200 in portrait.
        /// </summary>
        public const int FB_DEFAULT_SIZE_PORTRAIT = 200;

        //Function Block Left and Right side number
        public const int FB_CAM_MONITOR_TEXTFIELD_MIN = 4;
        /// <summary>
        /// Lower and upper bounds, 4 and 12, for the cam monitor block's text field count per side.
        /// </summary>
        public const int FB_CAM_MONITOR_TEXTFIELD_MAX = 12;

        //FB_LoadSensing Summary
        public const int FB_LOADSENSING_X = 155;
        public const int FB_LOADSENSING_W = 150;

        //FB_LoadSensing
        public const int FB_LOADSENSING_GRID = 10;
        public const int FB_LOADSENSING_ROW = 25;
        /// <summary>
        /// The load-sensing table starts at y 260 and is 300 wide and 260 high.
        /// </summary>
        public const int FB_LOADSENSING_TABLE_Y = 260;
        public const int FB_LOADSENSING_TABLE_W = 300;
        public const int FB_LOADSENSING_TABLE_H = 260;
        public const int FB_LOADSENSING_COLUMN = 5;
        public const int FB_LOADSENSING_COLUMN_W = 5;
        public const int FB_LOADSENSING_COLUMN_H = 5;
        /// <summary>
        /// Column positions step by 50, from 50 to 250, which gives five columns, as
        /// FB_LOADSENSING_COLUMN says, all inside the 300-wide table.
        /// </summary>
        public const int FB_LOADSENSING_COLUMN1 = 50;
        public const int FB_LOADSENSING_COLUMN2 = 100;
        public const int FB_LOADSENSING_COLUMN3 = 150;
        public const int FB_LOADSENSING_COLUMN4 = 200;
        public const int FB_LOADSENSING_COLUMN5 = 250;
    }
}
