/*
 * COM-visible contract of a safety project node. It looks up hierarchy nodes by item id or file
 * name and exposes the system manager hierarchy. It also gives access to the project's alias
 * device directory, group, LUTS, DTS and multi-setting handlers, and global variables directory.
 * It offers steps for after a project is opened, such as an initial process image update and
 * getting the online project CRC.
 */
using System;


using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// ComVisible exposes the interface to COM clients as well as .NET callers.
    /// </summary>
    [ComVisible(true)]
    public interface ISafetyProjectNode
    {

        ISafetyHierarchyNode GetHierarchyNode(UInt32 itemId);
        ISafetyHierarchyNode GetHierarchyNode(string fileName);

        /// <summary>
        /// Returns the system manager through TCatSysManagerLib's ITcSysManager5 interface.
        /// </summary>
        TCatSysManagerLib.ITcSysManager5 GetSysManagerHierarchy();

		AliasDeviceDirectory AliasDeviceDirectory { get; }
		GroupConfigHandler GroupConfigHandler { get; }
		ProjectLUTSConfigHandler ProjectLUTSConfigHandler { get; }
		ProjectDTSConfigHandler ProjectDTSConfigHandler { get; }
		Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase.IFileModelDirectory GlobalVariablesDirectory { get; }
		MultiSettingHandler MultiSettingHandler { get; }

		void InitialProcessImageUpdate();
        void TryToGetOnlineProjectCrcAfterOpenProject();

        void InitializeCustomToolboxItems();

        void RemoveTemporarilyCreateadUserFbFilesFromLibraries();
    }


}
