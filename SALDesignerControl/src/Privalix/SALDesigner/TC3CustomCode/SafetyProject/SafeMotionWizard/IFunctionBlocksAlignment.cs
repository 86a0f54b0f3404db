/*
 * A single operation that takes a modeling Store and the SafetyApplication whose function blocks
 * it handles.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public interface IFunctionBlocksAlignment
    {
        void FunctionBlocksAlignment(Store store, SafetyApplication safety);
    }
}
