/*
 * Answers designer questions about user function blocks against one safety project node: display
 * color and name, toolbox filter category, library company, name, version and debug flag, whether
 * a model is present in the project, and whether a model verifies against the stored target
 * system. The other main job is to follow a meta port on a user FB instance into that FB's
 * schematic model and collect the concrete ports behind it, optionally recording the chain of user
 * FB instances passed on the way. Both walks resolve the schematic model with the same rule. A
 * library GUID on the block, on the network's application, or inherited from the calling level
 * selects the library handler; otherwise the project-local user FB handler is used.
 * FunctionBlockPortWrapper bundles one port with its names for the port configuration dialog.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Each constructor fills exactly one of InPort, OutPort or ParameterPort and leaves the other
    /// two null; FunctionBlock, ClassType and CheckboxGuid keep their defaults here.
    /// </summary>
    public class FunctionBlockPortWrapper
    {
        public InPort InPort;
        public OutPort OutPort;
        public ParameterPort ParameterPort;
        public FunctionBlock FunctionBlock;
        public Type ClassType;
        public Guid CheckboxGuid = Guid.Empty;
        public string Name = string.Empty;
        public string PortName = string.Empty;
        public string AssignedVariable = string.Empty;

        /// <summary>
        /// Only the InPort constructor sets this; for the other wrappers it stays null, and their
        /// null InPort already makes IsInPortAddedByDialog false.
        /// </summary>
        private ChangePortConfigDialogViewModel mChangePortConfigDialogViewModel;
        /// <summary>
        /// True for an in-port wrapper when the dialog has no port item list, or when exactly one
        /// checked and enabled item refers to the same InPort. Example: two such items with this
        /// InPort give a count of 2, so the result is false.
        /// </summary>
        internal bool IsInPortAddedByDialog
        {
            get
            {
                bool result = InPort != null;
                if (result
                    && mChangePortConfigDialogViewModel != null
                    && mChangePortConfigDialogViewModel.FbPortItems != null)
                {
                    result = mChangePortConfigDialogViewModel.FbPortItems.Count(i =>
                                 i.IsChecked &&
                                 i.IsCheckboxEnabled &&
                                 i.Object.InPort == InPort) == 1;
                }
                return result;
            }
        }

        public FunctionBlockPortWrapper(InPort port, ChangePortConfigDialogViewModel rootViewModel)
        {
            InPort = port;
            // Name joins the internal names, so network "N1", block "FB2" and port "In1" give
            // "N1_FB2_In1". PortName below uses the instance and port display names instead.
            Name = port.FunctionBlockBase.Network.Name + "_" + port.FunctionBlockBase.Name + "_" + port.Name;

            // The network name is prefixed only when the dialog covers more than one network; with
            // a single network, PortName is just InstanceName_PortName.
            if (rootViewModel.NetworkCount > 1)
            {
                PortName = port.FunctionBlockBase.Network.NetworkName + "_" + port.FunctionBlockBase.InstanceName + "_" + port.PortName;
            }
            else
            {
                PortName = port.FunctionBlockBase.InstanceName + "_" + port.PortName;
            }

            AssignedVariable = port.AssignedVariable;
            mChangePortConfigDialogViewModel = rootViewModel;
        }
        public FunctionBlockPortWrapper(OutPort port, ChangePortConfigDialogViewModel rootViewModel)
        {
            OutPort = port;
            Name = port.FunctionBlockBase.Network.Name + "_" + port.FunctionBlockBase.Name + "_" + port.Name;

            if (rootViewModel.NetworkCount > 1)
            {
                PortName = port.FunctionBlockBase.Network.NetworkName + "_" + port.FunctionBlockBase.InstanceName + "_" + port.PortName;
            }
            else
            {
                PortName = port.FunctionBlockBase.InstanceName + "_" + port.PortName;
            }

            AssignedVariable = port.AssignedVariable;
        }
        public FunctionBlockPortWrapper(ParameterPort port, ChangePortConfigDialogViewModel rootViewModel)
        {
            ParameterPort = port;
            Name = port.FunctionBlockBase.Network.Name + "_" + port.FunctionBlockBase.Name + "_" + port.Name;

            if (rootViewModel.NetworkCount > 1)
            {
                // Parameter ports use port.Name for the display part, not a PortName.
                // AssignedVariable stays empty for these wrappers.
                PortName = port.FunctionBlockBase.Network.NetworkName + "_" + port.FunctionBlockBase.InstanceName + "_" + port.Name;
            }
            else
            {
                PortName = port.FunctionBlockBase.InstanceName + "_" + port.Name;
            }
        }
    }

    public class UserFunctionBlockResolver : IUserFunctionBlockResolver
    {
        /// <summary>
        /// ToColor, ToString, ToToolboxFilterString, the library lookups and the Is checks return
        /// their fallback value when this node or a handler they need is null.
        /// </summary>
        private SafetyProjectNode mSafetyProjectNode;

        public UserFunctionBlockResolver(SafetyProjectNode spn)
        {
            mSafetyProjectNode = spn;
        }

        /// <summary>
        /// Collects the ports behind a meta port. With recursive true, nested meta ports are
        /// expanded until only base ports remain; with false, they are returned as found. A null or
        /// non-meta port gives an empty list.
        /// </summary>
        public List<FunctionBlockPort> GetBasePortsFromMetaPort(FunctionBlockPort fbp, bool recursive = true)
        {
            var basePorts = new List<FunctionBlockPort>();
            GetBasePortsFromMetaPort(ref basePorts, fbp, Guid.Empty, recursive);
            return basePorts;
        }
        /// <summary>
        /// Same walk, but libraryGuid serves as the inherited library for blocks that carry no
        /// library GUID of their own.
        /// </summary>
        public List<FunctionBlockPort> GetBasePortsFromMetaPort(FunctionBlockPort fbp, Guid libraryGuid, bool recursive = true)
        {
            var basePorts = new List<FunctionBlockPort>();
            GetBasePortsFromMetaPort(ref basePorts, fbp, libraryGuid, recursive);
            return basePorts;
        }
        public Color ToColor(Guid elementId, Guid libId)
        {
            // Fallback color, opaque ARGB 255/240/228/140, returned when the node, either handler
            // or the model cannot be found.
            var bgc = Color.FromArgb(255, 240, 228, 140);

            // Must always be able to locate a safety project node!
            if (mSafetyProjectNode == null)
                return bgc;

            if (mSafetyProjectNode.UserFbHandler == null)
                return bgc;

            if (mSafetyProjectNode.UserFbLibraryHandler == null)
                return bgc;

            // An empty libId means a project-local user FB looked up by element id; otherwise the
            // library handler resolves the library and element pair.
            if (libId == Guid.Empty)
            {
                var kvp = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeAndModelByUserFbId(elementId);
                // A lookup that finds nothing returns a pair whose Value is null, so the fallback
                // color is kept.
                if (kvp.Value != null)
                    bgc = kvp.Value.UserFbIconBackgroundColor;
            }
            else
            {
                var kvp = mSafetyProjectNode.UserFbLibraryHandler.GetModelAndName(libId, elementId);
                if (kvp.Value != null)
                    bgc = kvp.Value.UserFbIconBackgroundColor;
            }

            return bgc;
        }
        public string ToString(Guid elementId, Guid libId)
        {
            // Fallback display name, used when the node, a handler or the model is missing.
            string name = "safeUserFB";

            // Must always be able to locate a safety project node!
            if (mSafetyProjectNode == null)
                return name;

            if (mSafetyProjectNode.UserFbHandler == null)
                return name;

            if (mSafetyProjectNode.UserFbLibraryHandler == null)
                return name;

            if (libId == Guid.Empty)
            {
                // Project-local lookup: the first file node whose model has this user FB id. If
                // none matches, FirstOrDefault gives a default pair whose Key is null.
                var kvp = mSafetyProjectNode.UserFbHandler.GetAllSafetyFileNodesAndModels().FirstOrDefault(i => i.Value.UserFbId == elementId);
                if (kvp.Key != null)
                    return Path.GetFileNameWithoutExtension(kvp.Key.Caption);
            }
            else
            {
                var kvp = mSafetyProjectNode.UserFbLibraryHandler.GetModelAndName(libId, elementId);
                // A library entry with a null or empty name keeps the fallback.
                if (!string.IsNullOrEmpty(kvp.Key))
                    name = kvp.Key;
            }

            return name;
        }
        /// <summary>
        /// Returns a toolbox category only for items of this session's project whose user FB model
        /// exists in the project; in every other case it returns null.
        /// </summary>
        public string ToToolboxFilterString(string toolboxItemId)
        {
            string category = null;

            // Must always be able to locate a safety project node!
            if (mSafetyProjectNode == null)
                return category;

            if (mSafetyProjectNode.UserFbHandler == null)
                return category;

            // The id must have exactly two underscore-separated parts, project GUID then FB id;
            // "a_b_c" gives three parts and null.
            string[] ids = toolboxItemId.Split(new char[] { '_' });
            if (ids.Count() != 2)
                return category;

            Guid projGuid, fbId;
            Guid.TryParse(ids[0], out projGuid);
            Guid.TryParse(ids[1], out fbId);

            if (mSafetyProjectNode.SessionProjectGuid != projGuid)
                return category;

            if (mSafetyProjectNode.UserFbHandler.GetModel(fbId) != null)
            {
                // The category is the session project GUID followed by a fixed type-name suffix,
                // so each project gets its own toolbox category.
                category = (mSafetyProjectNode.SessionProjectGuid.ToString() + "_FenteFen.SALDesigner.SafetyApplicationLanguage.CustomUserFunctionBlockToolboxItem");
            }

            return category;
        }
        /// <summary>
        /// Defaults to true when the node or a handler is missing. It returns false only when the
        /// project's user FB handler has no model for this library and element pair.
        /// </summary>
        public bool IsCopiedOrDropedToSameProject(Guid libId, Guid elementId)
        {
            bool result = true;

            // Must always be able to locate a safety project node!
            if (mSafetyProjectNode == null)
                return result;

            if (mSafetyProjectNode.UserFbHandler == null)
                return result;

            if (mSafetyProjectNode.UserFbLibraryHandler == null)
                return result;

            if (mSafetyProjectNode.UserFbHandler.GetModel(libId, elementId) == null)
            {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// False unless the stored target system is a TargetSystemConfigHSafetyPLC, the project has
        /// a model for elementId, and that model passes VerifyModel.
        /// </summary>
        public bool IsApplModelValid(Guid elementId)
        {
            bool result = false;

            // Must always be able to locate a safety project node!
            if (mSafetyProjectNode == null)
                return result;

            if (mSafetyProjectNode.TargetSystemHandler == null)
                return result;

            if (mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig == null)
                return result; // Applications can not contain hardware!

            if (mSafetyProjectNode.UserFbHandler == null)
                return result;

            // The 'as' cast turns any other target configuration type into null, and that gives
            // false.
            var targetConfig = mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigHSafetyPLC;
            if (targetConfig == null)
                return result; // Applications can not contain hardware!

            var appl = mSafetyProjectNode.UserFbHandler.GetModel(elementId);
            if (appl != null)
            {
                // Verify with internal routines.
                var supressMessages = mSafetyProjectNode.ErrorListHandler.SuppressMessages;
                // Error-list output is switched off only while VerifyModel runs. The finally block
                // restores the earlier setting even if verification throws.
                try
                {
                    mSafetyProjectNode.ErrorListHandler.SuppressMessages = true;
                    result = targetConfig.VerifyModel(appl);
                }
                finally
                {
                    mSafetyProjectNode.ErrorListHandler.SuppressMessages = supressMessages;
                }
            }

            return result;
        }
        /// <summary>
        /// Scans every safety library reference for one whose GUID matches and returns its company,
        /// or an empty string. The loop does not stop early, so if several references match, the
        /// last one wins.
        /// </summary>
        public string ToLibraryCompany(Guid libGuid)
        {
            var result = string.Empty;

            // Must always be able to locate a safety project node!
            if (mSafetyProjectNode == null)
                return result;

            if (mSafetyProjectNode.SafetyReferenceContainerNode == null)
                return result;

            foreach (var libRef in mSafetyProjectNode.SafetyReferenceContainerNode.EnumReferences())
            {
                var safeRef = libRef as SafetyReferenceNode;
                if (safeRef == null)
                    continue; // Tools do not have compile information.

                Guid id;
                string title, company, version;
                uint ioVersion;
                // References whose info cannot be read are skipped.
                if (safeRef.GetLibraryInfo(out id, out company, out title, out version, out ioVersion))
                {
                    if (libGuid == id)
                        result = company;
                }
            }

            return result;
        }
        /// <summary>
        /// Same scan as ToLibraryCompany, returning the library title instead.
        /// </summary>
        public string ToLibraryName(Guid libGuid)
        {
            var result = string.Empty;

            // Must always be able to locate a safety project node!
            if (mSafetyProjectNode == null)
                return result;

            if (mSafetyProjectNode.SafetyReferenceContainerNode == null)
                return result;

            foreach (var libRef in mSafetyProjectNode.SafetyReferenceContainerNode.EnumReferences())
            {
                var safeRef = libRef as SafetyReferenceNode;
                if (safeRef == null)
                    continue; // Tools do not have compile information.

                Guid id;
                string title, company, version;
                uint ioVersion;
                if (safeRef.GetLibraryInfo(out id, out company, out title, out version, out ioVersion))
                {
                    if (libGuid == id)
                        result = title;
                }
            }

            return result;
        }
        /// <summary>
        /// Same scan again, returning the version string.
        /// </summary>
        public string ToLibraryVersion(Guid libGuid)
        {
            var result = string.Empty;

            // Must always be able to locate a safety project node!
            if (mSafetyProjectNode == null)
                return result;

            if (mSafetyProjectNode.SafetyReferenceContainerNode == null)
                return result;

            foreach (var libRef in mSafetyProjectNode.SafetyReferenceContainerNode.EnumReferences())
            {
                var safeRef = libRef as SafetyReferenceNode;
                if (safeRef == null)
                    continue; // Tools do not have compile information.

                Guid id;
                string title, company, version;
                uint ioVersion;
                if (safeRef.GetLibraryInfo(out id, out company, out title, out version, out ioVersion))
                {
                    if (libGuid == id)
                        result = version;
                }
            }

            return result;
        }
        /// <summary>
        /// Returns the Debug flag of the user FB library with this GUID; false if the project has
        /// no user FB libraries or none has this GUID.
        /// </summary>
        public bool ToLibraryDebug(Guid libGuid)
        {
            var result = false;

            // Must always be able to locate a safety project node!
            if (mSafetyProjectNode == null)
                return result;

            if (mSafetyProjectNode.UserFbLibraryHandler == null)
                return result;

            if (!mSafetyProjectNode.UserFbLibraryHandler.AllUserFbLibrariesInProject.Any())
                return result;

            var userFbLib = mSafetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryById(libGuid);
            if (userFbLib != null)
                result = userFbLib.Debug;

            return result;
        }

        /// <summary>
        /// Like GetBasePortsFromMetaPort, but pairs each base port with the user FB instances
        /// walked to reach it, outermost first. The walk starts with no inherited library.
        /// </summary>
        public List<KeyValuePair<FunctionBlockPort, List<UserFunctionBlock>>> GetBasePortsAndUfbsFromMetaPort(FunctionBlockPort fbp)
        {
            var basePorts = new List<KeyValuePair<FunctionBlockPort, List<UserFunctionBlock>>>();
            var ufbs = new List<UserFunctionBlock>();
            GetBasePortsFromMetaPort(ref basePorts, fbp, ufbs, Guid.Empty);
            return basePorts;
        }
        private void GetBasePortsFromMetaPort(ref List<KeyValuePair<FunctionBlockPort, List<UserFunctionBlock>>> basePorts, FunctionBlockPort fbp, List<UserFunctionBlock> ufbs, Guid parentLibId)
        {
            if (fbp == null)
                return;

            if (!fbp.IsMetaPort)
                return;

            var ufb = fbp.FbBase as UserFunctionBlock;
            if (ufb == null)
                return;

            SafetyApplication appl = null;
            // Model resolution: a block without its own library GUID that sits in an application
            // from a user FB library uses that library, which is then inherited by deeper levels.
            // Otherwise an inherited parentLibId selects the library, and with neither the
            // project-local handler is used. A block with its own library GUID always uses that
            // library.
            if (ufb.IsLibraryGuidEmpty)
            {
                if (ufb.Network != null
                    && ufb.Network.SafetyApplication != null
                    && ufb.Network.SafetyApplication.IsFromUserFbLibrary)
                {
                    appl = mSafetyProjectNode.UserFbLibraryHandler.GetModel(ufb.Network.SafetyApplication.LibraryGuid, ufb.SchematicGuid);
                    parentLibId = ufb.Network.SafetyApplication.LibraryGuid;
                }
                else if (parentLibId != Guid.Empty)
                {
                    appl = mSafetyProjectNode.UserFbLibraryHandler.GetModel(parentLibId, ufb.SchematicGuid);
                }
                else
                {
                    appl = mSafetyProjectNode.UserFbHandler.GetModel(ufb.SchematicGuid);
                }
            }
            else
            {
                appl = mSafetyProjectNode.UserFbLibraryHandler.GetModel(ufb.LibraryGuid, ufb.SchematicGuid);
                parentLibId = ufb.LibraryGuid;
            }

            // No model found means this meta port contributes nothing, and the walk stops here.
            if (appl == null)
                return;

            // ufbs is the path of user FB instances walked so far, and this block is appended to
            // the caller's list.
            ufbs.Add(ufb);

            // Snapshot of the path at this level. Base ports found here are paired with it, and
            // the in-port loop resets ufbs to it before each usage. Example: with path [A],
            // recursing into B makes ufbs [A, B], and the next usage starts again from [A].
            List<UserFunctionBlock> clonedUfbs = new List<UserFunctionBlock>();
            clonedUfbs.AddRange(ufbs);

            // A meta in port is followed through the schematic variable's TargetUsages, the places
            // that read it.
            if (fbp is MetaInPort)
            {
                var schemVar = appl.Variables.FirstOrDefault(i => i.Id == ((MetaInPort)fbp).SchematicVarId);
                // A missing variable or an empty usage list ends the walk with no ports added.
                if (schemVar == null || schemVar.TargetUsages == null || schemVar.TargetUsages.Usages.Count == 0)
                    return;

                foreach (FbPortUsage fbVar in schemVar.TargetUsages.Usages)
                {
                    ufbs.Clear();
                    ufbs.AddRange(clonedUfbs);

                    if (fbVar.FunctionBlockPort != null)
                    {
                        if (!fbVar.FunctionBlockPort.IsMetaPort)
                        {
                            basePorts.Add(new KeyValuePair<FunctionBlockPort, List<UserFunctionBlock>>(fbVar.FunctionBlockPort, clonedUfbs));
                        }
                        else
                        {
                            GetBasePortsFromMetaPort(ref basePorts, fbVar.FunctionBlockPort, ufbs, parentLibId);
                        }
                    }
                }
            }
            else
            {
                // A meta out port is resolved by scanning every out port of every block in the
                // model for a usage that writes the variable behind this meta port.
                foreach (var outPort in appl.Functionblocks.SelectMany(i => i.OutPorts))
                {
                    if (outPort.FbPortUsages.Any(k => k.Variable.Id == ((MetaOutPort)fbp).SchematicVarId))
                    {
                        if (!outPort.IsMetaPort)
                        {
                            basePorts.Add(new KeyValuePair<FunctionBlockPort, List<UserFunctionBlock>>(outPort, clonedUfbs));
                        }
                        else
                        {
                            GetBasePortsFromMetaPort(ref basePorts, outPort, ufbs, parentLibId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Example: a meta in port of user FB A whose variable feeds plain port P and a meta port
        /// of nested FB B whose variable feeds Q gives [P, Q] with recursive true, and [P, B's meta
        /// port] with false.
        /// </summary>
        private void GetBasePortsFromMetaPort(ref List<FunctionBlockPort> basePorts, FunctionBlockPort fbp, Guid parentLibId, bool recursive)
        {
            if (fbp == null)
                return;

            if (!fbp.IsMetaPort)
                return;

            var ufb = fbp.FbBase as UserFunctionBlock;
            if (ufb == null)
                return;

            SafetyApplication appl = null;
            if (ufb.IsLibraryGuidEmpty)
            {
                if (ufb.Network != null
                    && ufb.Network.SafetyApplication != null
                    && ufb.Network.SafetyApplication.IsFromUserFbLibrary)
                {
                    appl = mSafetyProjectNode.UserFbLibraryHandler.GetModel(ufb.Network.SafetyApplication.LibraryGuid, ufb.SchematicGuid);
                    parentLibId = ufb.Network.SafetyApplication.LibraryGuid;
                }
                else if (parentLibId != Guid.Empty)
                {
                    appl = mSafetyProjectNode.UserFbLibraryHandler.GetModel(parentLibId, ufb.SchematicGuid);
                }
                else
                {
                    appl = mSafetyProjectNode.UserFbHandler.GetModel(ufb.SchematicGuid);
                }
            }
            else
            {
                appl = mSafetyProjectNode.UserFbLibraryHandler.GetModel(ufb.LibraryGuid, ufb.SchematicGuid);
                parentLibId = ufb.LibraryGuid;
            }

            if (appl == null)
                return;

            // In ports follow TargetUsages and out ports follow SourceUsages; a meta port of any
            // other kind leaves usages null and adds nothing.
            VariableUsages usages = null;
            if (fbp is MetaInPort)
            {
                var schemVar = appl.Variables.FirstOrDefault(i => i.Id == ((MetaInPort)fbp).SchematicVarId);
                if (schemVar == null || schemVar.TargetUsages == null)
                    return;

                usages = schemVar.TargetUsages;
            }

            else if (fbp is MetaOutPort)
            {
                var schemVar = appl.Variables.FirstOrDefault(i => i.Id == ((MetaOutPort)fbp).SchematicVarId);
                if (schemVar == null || schemVar.SourceUsages == null)
                    return;

                usages = schemVar.SourceUsages;
            }

            if (usages != null && usages.Usages != null)
            {
                // Only function block port usages count; other usage kinds are filtered out by
                // OfType.
                foreach (var var in usages.Usages.OfType<FbPortUsage>())
                {
                    if (var != null && var.FunctionBlockPort != null)
                    {
                        // Nested meta ports are expanded with the possibly updated parentLibId;
                        // without recursion they are added as they are.
                        if (var.FunctionBlockPort.IsMetaPort && recursive)
                        {
                            GetBasePortsFromMetaPort(ref basePorts, var.FunctionBlockPort, parentLibId, recursive);
                        }
                        else
                        {
                            basePorts.Add(var.FunctionBlockPort);
                        }
                    }
                }
            }
        }
    }
}
