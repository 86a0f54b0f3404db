/*
 * Exposes the object behind a view model as type T.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    public interface IItemViewModel<T>
    {
        T Object { get; }
    }
}
