namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    /// <summary>
    /// Base of the view models of the project's group config editor (EditorBaseViewModel holds all of it).
    /// </summary>
    public abstract class GroupConfigBaseViewModel : EditorBaseViewModel
    {
    }
}
