/*
 * Supplies the calculated OutValue for these three function block bases: each
 * OutValuePropertyHandler.GetValue calls GetOutValueValue, which mirrors the OutValue of the out
 * port whose ObjectIndex is 1.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
    public abstract partial class FBSrBase
    {
        public bool GetOutValueValue()
        {
            // If several ports have index 1, the first in OutPorts order wins; if none does, the
            // result is null.
            var outPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
            // Without that port the property reads false instead of throwing.
            return outPort == null ? false : outPort.OutValue;
        }
    }

    [DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
    public abstract partial class FBTofBase
    {
        public bool GetOutValueValue()
        {
           // Same lookup as FBSrBase.
           var outPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
           return outPort == null ? false : outPort.OutValue;
        }
    }

    [DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
    public abstract partial class FBTonBase
    {
        public bool GetOutValueValue()
        {
            // Same lookup as FBSrBase.
            var outPort = OutPorts.FirstOrDefault(p => p.ObjectIndex == 1);
            return outPort == null ? false : outPort.OutValue;
        }
    }
}
