namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ViewModel
{
    /// <summary>
    /// Base of the view models of the project's lookup table editor (EditorBaseViewModel holds all of it).
    /// </summary>
    public abstract class ProjectLUTSConfigBaseViewModel : EditorBaseViewModel
    {
    }
}
