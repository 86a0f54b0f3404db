using System;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region SafetyApplicationLanguageCopyClosure

    /// <summary>
    /// Specialized SafetyApplicationLanguageCopyClosureBase to implement all custom copy operations for s SafetyApplicationLanguage model
    /// </summary>
    [CLSCompliant(true)]
    public class SafetyApplicationLanguageCopyClosure : SafetyApplicationLanguageCopyClosureBase, IElementVisitorFilter
    {
        /// <summary>
        ///  Controls if a role player must be visited.
        /// </summary>
        /// <param name="walker">ElementWalker object</param>
        /// <param name="sourceElement">current element</param>
        /// <param name="elementLink">Link to use</param>
        /// <param name="targetDomainRole">type of reference attribute</param>
        /// <param name="targetRolePlayer">Object to be visited</param>
        /// <returns>value which suggests that the object must be visited or not</returns>
        public override VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker
            , ModelElement sourceElement, ElementLink elementLink
            , DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
        {
            // A global reference link whose port still has references is left out of the copy
            // closure, so the referenced element is not copied along.
            GlobalReferenceLink globalReferenceLink = elementLink as GlobalReferenceLink;

            if (globalReferenceLink != null
                && globalReferenceLink.FunctionBlockPort != null
                && globalReferenceLink.FunctionBlockPort.FunctionBlockPortReferences != null
                && globalReferenceLink.FunctionBlockPort.FunctionBlockPortReferences.Any())
            {
                return VisitorFilterResult.Never;
            }

            // The same applies to a port's global variable reference link when that port still has
            // variable references.
            FunctionBlockPortHasFbPortGlobalVariableReferences globalVarLink = elementLink as FunctionBlockPortHasFbPortGlobalVariableReferences;

            if (globalVarLink != null
                && globalVarLink.FunctionBlockPort != null
                && globalVarLink.FunctionBlockPort.FbPortGlobalVariableReferences != null
                && globalVarLink.FunctionBlockPort.FbPortGlobalVariableReferences.Any())
            {
                return VisitorFilterResult.Never;
            }

            // All other links fall back to the generated closure rules.
            return base.ShouldVisitRolePlayer(walker, sourceElement, elementLink, targetDomainRole, targetRolePlayer);
        }
    }

    #endregion SafetyApplicationLanguageCopyClosure
}
