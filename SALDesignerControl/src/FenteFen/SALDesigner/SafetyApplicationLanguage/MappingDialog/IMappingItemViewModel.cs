/*
 * Tracks the selection and in-use state of a mapping item. In-use state is set from one user or
 * from several, and selection is set from an item; each initializer returns a bool.
 */
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.MappingDialog
{
    public interface IMappingItemViewModel
    {
        bool IsSelected { get; set; }
        bool IsAlreadyInUse { get;  }
        IEnumerable<object> IsAlreadyInUseBy { get; }
        bool InitializeInUse(object item, object usedBy);
        bool InitializeInUse(object item, IEnumerable<object> usedBy);
        bool InitializeSelection(object item);
    }
}
