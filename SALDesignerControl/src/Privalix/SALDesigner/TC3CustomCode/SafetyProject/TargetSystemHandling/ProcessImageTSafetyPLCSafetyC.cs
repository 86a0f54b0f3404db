/*
 * Extends the safety PLC process image for projects whose application language is SafetyC, keeping
 * that language object once at construction.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    internal partial class ProcessImageTSafetyPLCSafetyC : ProcessImageTSafetyPLC
    {
        private SafetyC mSafetyC;
        public ProcessImageTSafetyPLCSafetyC(TargetSystemConfigTSafetyPLC tscSafetyPLC, SafetyProjectNode spn) : base(tscSafetyPLC, spn)
        {
            // The direct cast throws InvalidCastException when the project's application language
            // is non-null but not SafetyC.
            mSafetyC = (SafetyC)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;
        }
    }
}
