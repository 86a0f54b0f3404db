/*
 * Holds a reference to a safety project node and to a TwinCAT system manager. Only the project
 * node is exposed, through a read-only property, and no method here reads or assigns either field.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using EnvDTE;
using EnvDTE80;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using TwinCAT;
using TCatSysManagerLib;
using TwinCAT.Ads;
using System.Windows;
using System.Windows.Markup;

namespace Privalix.SALDesigner.TC3CustomCode;

internal class DragDropManager
{
    private ISafetyProjectNode dittoProject;

    private ITcSysManager14 mSysManager;

    public ISafetyProjectNode DittoProject => dittoProject;
}
