namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DisplayDataSetCrcsDialog
{
    using System.Windows.Controls;

    /// <summary>
    /// View model of the dialog that shows the configuration CRCs of all data sets: the control
    /// listing them is handed in by the command that opens the dialog.
    /// </summary>
    internal class DisplayDataCrcsDialogViewModel
    {
        public UserControl UserControl { get; set; }
    }
}
