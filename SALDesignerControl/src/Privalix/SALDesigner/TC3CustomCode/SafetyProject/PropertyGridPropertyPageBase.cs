using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// A property page whose control is a panel (mPanel) with a property grid of the page's own
    /// properties.
    /// </summary>
    [ComVisible(true)]
    public abstract class PropertyGridPropertyPageBase : PropertyPageBase
    {
        protected Panel mPanel;

        protected PropertyGridPropertyPageBase()
        {
            mPanel = new PropertyPageGridPanel(this);
            mControl = mPanel;
        }
    }
}
