namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling.ViewModel
{
    /// <summary>
    /// Base of the view models of the project's data type editor (EditorBaseViewModel holds all of it).
    /// </summary>
    public abstract class ProjectDTSConfigBaseViewModel : EditorBaseViewModel
    {
    }
}
