/*
 * Controls selection across target items: it unchecks all but a given model, marks or unmarks all,
 * and reports whether selection is single.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
    public interface ITargetItemViewProvider
    {
        void UncheckOthers(TargetItemViewModel model);
        void MarkAll();
        void UnMarkAll();
        bool IsSingleSelection();
    }
}
