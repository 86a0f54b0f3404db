// Stand-in for two Visual Studio services that a project's Add Item runs through when the item is
// a wizard (.vsz): the shell (IVsShell: its properties, e.g. the install directory) and the
// extensibility service (registered as EnvDTE.IVsExtensibility and used as that or as
// IVsExtensibility3: the automation depth, RunWizardFileEx). RunWizardFileEx runs a .vsz file as Visual Studio does: the line
// "Wizard=<ProgID>" names the wizard (a type registered here, as COM registration registers it),
// its "Param=<value>" lines are the wizard's custom parameters, followed by the caller's; the
// wizard's IDTWizard.Execute gets the context parameters and gives the result.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project.StandIn
{
    /// <summary>The shell's properties by id (__VSSPROPID); the rest of the shell is not called.</summary>
    public class Shell : IVsShell
    {
        private readonly Dictionary<int, object> properties = new Dictionary<int, object>();

        public int GetProperty(int propid, out object pvar)
        {
            // A property that was never set with SetProperty gives E_INVALIDARG in this stub,
            // whereas Visual Studio's shell answers its own properties, such as the install
            // directory, without their being set.
            return properties.TryGetValue(propid, out pvar) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        }

        public int SetProperty(int propid, object var)
        {
            properties[propid] = var;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This member and the other package and event members below only return E_NOTIMPL, unlike
        /// Visual Studio's shell, which carries them out.
        /// </summary>
        public int GetPackageEnum(out IEnumPackages ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        public int AdviseBroadcastMessages(IVsBroadcastMessageEvents pSink, out uint pdwCookie) { pdwCookie = 0; return VSConstants.E_NOTIMPL; }
        public int UnadviseBroadcastMessages(uint dwCookie) { return VSConstants.E_NOTIMPL; }
        public int AdviseShellPropertyChanges(IVsShellPropertyEvents pSink, out uint pdwCookie) { pdwCookie = 0; return VSConstants.E_NOTIMPL; }
        public int UnadviseShellPropertyChanges(uint dwCookie) { return VSConstants.E_NOTIMPL; }
        public int LoadPackage(ref Guid guidPackage, out IVsPackage ppPackage) { ppPackage = null; return VSConstants.E_NOTIMPL; }
        public int LoadPackageString(ref Guid guidPackage, uint resid, out string pbstrOut) { pbstrOut = null; return VSConstants.E_NOTIMPL; }
        public int LoadUILibrary(ref Guid guidPackage, uint dwExFlags, out IntPtr phinstOut) { phinstOut = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
        public int IsPackageInstalled(ref Guid guidPackage, out int pfInstalled) { pfInstalled = 0; return VSConstants.E_NOTIMPL; }
        public int IsPackageLoaded(ref Guid guidPackage, out IVsPackage ppPackage) { ppPackage = null; return VSConstants.E_NOTIMPL; }
    }

    /// <summary>The extensibility service: automation depth and .vsz wizards; its other members are not called.</summary>
    public class Extensibility : IVsExtensibility3, EnvDTE.IVsExtensibility
    {
        private readonly Dictionary<string, Type> wizards = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private int automation;

        /// <summary>The DTE handed to wizards.</summary>
        public object Application { get; set; }

        /// <summary>Registers a wizard under its ProgId, as COM registration does.</summary>
        public void Register(Type wizard)
        {
            var progId = (ProgIdAttribute)Attribute.GetCustomAttribute(wizard, typeof(ProgIdAttribute));
            wizards[progId != null ? progId.Value : wizard.FullName] = wizard;
        }

        public int RunWizardFileEx(string bstrWizFilename, IntPtr hwndOwner, ref Array vContextParams, ref Array vCustomParams, out int pResult)
        {
            pResult = (int)wizardResult.wizardResultFailure;
            string progId = null;
            var custom = new List<object>();
            foreach (string line in File.ReadAllLines(bstrWizFilename))
            {
                int equals = line.IndexOf('=');
                if (equals < 0) continue;
                string key = line.Substring(0, equals).Trim();
                string value = line.Substring(equals + 1).Trim();
                if (key.Equals("Wizard", StringComparison.OrdinalIgnoreCase)) progId = value;
                else if (key.Equals("Param", StringComparison.OrdinalIgnoreCase)) custom.Add(value);
            }
            Type wizard;
            if (progId == null || !wizards.TryGetValue(progId, out wizard)) return unchecked((int)0x80040154); // REGDB_E_CLASSNOTREG
            if (vCustomParams != null) custom.AddRange(vCustomParams.Cast<object>());
            object[] context = vContextParams == null ? new object[0] : vContextParams.Cast<object>().ToArray();
            object[] customParams = custom.ToArray();
            var result = wizardResult.wizardResultFailure;
            ((IDTWizard)Activator.CreateInstance(wizard)).Execute(Application, hwndOwner, ref context, ref customParams, ref result);
            pResult = (int)result;
            return VSConstants.S_OK;
        }

        public int RunWizardFile(string bstrWizFilename, IntPtr hwndOwner, ref Array vContextParams, out int pResult)
        {
            Array custom = null;
            return RunWizardFileEx(bstrWizFilename, hwndOwner, ref vContextParams, ref custom, out pResult);
        }

        public int EnterAutomationFunction() { automation++; return VSConstants.S_OK; }
        public int ExitAutomationFunction() { automation--; return VSConstants.S_OK; }
        public int IsInAutomationFunction(out int pfInAutoFunc) { pfInAutoFunc = automation > 0 ? 1 : 0; return VSConstants.S_OK; }

        /// <summary>
        /// These extensibility members return E_NOTIMPL, and the EnvDTE ones further down throw
        /// NotImplementedException. Visual Studio's extensibility service carries all of them out.
        /// </summary>
        public int GetProperties(object pParent, object pdispPropObj, out object ppProperties) { ppProperties = null; return VSConstants.E_NOTIMPL; }
        public int GetUserControl(out bool fUserControl) { fUserControl = false; return VSConstants.E_NOTIMPL; }
        public int SetUserControl(bool fUserControl) { return VSConstants.E_NOTIMPL; }
        public int SetUserControlUnlatched(bool fUserControl) { return VSConstants.E_NOTIMPL; }
        public int LockServer(bool __MIDL_0010) { return VSConstants.E_NOTIMPL; }
        public int GetLockCount(out int pCount) { pCount = 0; return VSConstants.E_NOTIMPL; }
        public int TestForShutdown(out bool fShutdown) { fShutdown = false; return VSConstants.E_NOTIMPL; }
        public int GetGlobalsObject(object ExtractFrom, out object ppGlobals) { ppGlobals = null; return VSConstants.E_NOTIMPL; }
        public int GetConfigMgr(object pIVsProject, uint itemid, out object ppCfgMgr) { ppCfgMgr = null; return VSConstants.E_NOTIMPL; }
        public int FireMacroReset() { return VSConstants.E_NOTIMPL; }
        public int GetDocumentFromDocCookie(int lDocCookie, out object ppDoc) { ppDoc = null; return VSConstants.E_NOTIMPL; }
        public int IsMethodDisabled(ref Guid pGuid, int dispid) { return VSConstants.E_NOTIMPL; }
        public int SetSuppressUI(bool In) { return VSConstants.E_NOTIMPL; }
        public int GetSuppressUI(ref bool pOut) { return VSConstants.E_NOTIMPL; }
        public int FireProjectsEvent_ItemAdded(object Project) { return VSConstants.E_NOTIMPL; }
        public int FireProjectsEvent_ItemRemoved(object Project) { return VSConstants.E_NOTIMPL; }
        public int FireProjectsEvent_ItemRenamed(object Project, string OldName) { return VSConstants.E_NOTIMPL; }
        public int FireProjectItemsEvent_ItemAdded(object ProjectItem) { return VSConstants.E_NOTIMPL; }
        public int FireProjectItemsEvent_ItemRemoved(object ProjectItem) { return VSConstants.E_NOTIMPL; }
        public int FireProjectItemsEvent_ItemRenamed(object ProjectItem, string OldName) { return VSConstants.E_NOTIMPL; }
        public int IsFireCodeModelEventNeeded(ref bool vbNeeded) { return VSConstants.E_NOTIMPL; }
        public int FireCodeModelEvent3(int dispid, object pParent, object pElement, int changeKind) { return VSConstants.E_NOTIMPL; }

        // The same service as EnvDTE.IVsExtensibility: automation depth and .vsz wizards.
        void EnvDTE.IVsExtensibility.EnterAutomationFunction() { EnterAutomationFunction(); }
        void EnvDTE.IVsExtensibility.ExitAutomationFunction() { ExitAutomationFunction(); }
        int EnvDTE.IVsExtensibility.IsInAutomationFunction() { return automation > 0 ? 1 : 0; }
        wizardResult EnvDTE.IVsExtensibility.RunWizardFile(string bstrWizFilename, IntPtr hwndOwner, ref object[] vContextParams)
        {
            Array context = vContextParams;
            ErrorHandler.ThrowOnFailure(RunWizardFile(bstrWizFilename, hwndOwner, ref context, out int result));
            return (wizardResult)result;
        }
        void EnvDTE.IVsExtensibility.FireMacroReset() { throw new NotImplementedException(); }
        void EnvDTE.IVsExtensibility.get_Properties(ISupportVSProperties pParent, object pdispPropObj, out Properties ppProperties) { throw new NotImplementedException(); }
        TextBuffer EnvDTE.IVsExtensibility.Get_TextBuffer(object pVsTextStream, IExtensibleObjectSite pParent) { throw new NotImplementedException(); }
        ConfigurationManager EnvDTE.IVsExtensibility.GetConfigMgr(object pIVsProject, uint itemid) { throw new NotImplementedException(); }
        Document EnvDTE.IVsExtensibility.GetDocumentFromDocCookie(int lDocCookie) { throw new NotImplementedException(); }
        Globals EnvDTE.IVsExtensibility.GetGlobalsObject(object ExtractFrom) { throw new NotImplementedException(); }
        int EnvDTE.IVsExtensibility.GetLockCount() { throw new NotImplementedException(); }
        void EnvDTE.IVsExtensibility.GetSuppressUI(ref bool pOut) { throw new NotImplementedException(); }
        void EnvDTE.IVsExtensibility.GetUserControl(out bool fUserControl) { throw new NotImplementedException(); }
        void EnvDTE.IVsExtensibility.IsMethodDisabled(ref Guid pGUID, int dispid) { throw new NotImplementedException(); }
        void EnvDTE.IVsExtensibility.LockServer(bool __MIDL_0010) { throw new NotImplementedException(); }
        void EnvDTE.IVsExtensibility.SetSuppressUI(bool In) { throw new NotImplementedException(); }
        void EnvDTE.IVsExtensibility.SetUserControl(bool fUserControl) { throw new NotImplementedException(); }
        void EnvDTE.IVsExtensibility.SetUserControlUnlatched(bool fUserControl) { throw new NotImplementedException(); }
        bool EnvDTE.IVsExtensibility.TestForShutdown() { throw new NotImplementedException(); }
    }
}
