/*
 * Turns a deserialized XML safety project into project files. The nested ImportInfos registry
 * hands out one import record per deserialized element, holding a unique C-compliant name and, for
 * alias devices, a relative .sds path and a sequence id. Lookups are get-or-create: the first call
 * for an element fixes its name, and later calls return the same record. Names are made unique by
 * appending "_1", "_2" and so on within the relevant scope. The WriteFiles overloads read those
 * records, serialize each imported alias device to its path under ResultProjectFolder and register
 * the path in one shared MSBuild project, and disposing the registry disposes every record it
 * created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;

using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

using Privalix.SALDesigner.TC3CustomCode;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter {
    internal partial class Tc2XmlImporter : ISafetyProjectImporter {
        #region constructors

        #endregion
        #region ISafetyProjectImporter Members

        #region Supported Files
        /// <summary>
        /// Static and shared by every importer instance; its single entry limits this list of
        /// supported files to the XML extension.
        /// </summary>
        private static List<string> mSupportedExtensions = new List<string>(new string[] { ".xml" });
        /// <summary>
        /// Type/subtype pairs this importer declares support for; both are Hardware entries that
        /// differ only in subtype.
        /// </summary>
        private static Tuple<TypeEnum, SubTypeEnum>[] mSupportedTypeSubTypes = new Tuple<TypeEnum, SubTypeEnum>[] 
        {
            Tuple.Create<TypeEnum, SubTypeEnum>(TypeEnum.Hardware, SubTypeEnum.EL6900),
            Tuple.Create<TypeEnum, SubTypeEnum>(TypeEnum.Hardware, SubTypeEnum.EL6930),
        }; 
        #endregion
        #region ImportInfos
        /// <summary>
        /// Per-import registry that maps each deserialized element to its single import record and
        /// keeps the names it hands out unique; it owns every record it creates and disposes them
        /// in Clear.
        /// </summary>
        private class ImportInfos : IDisposable
        {
            #region fields
            /// <summary>
            /// Root folder of the resulting project; alias-device paths are combined with it for
            /// the length check, and Path.Combine throws if it is still null when the first alias
            /// device is looked up.
            /// </summary>
            private string mResultProjectFolder;

            /// <summary>
            /// Created lazily by GetTargetSystemConfiguration and released by Clear.
            /// </summary>
            private TargetSystemConfigHSafetyPLCXml mTargetSystemConfiguration;
            /// <summary>
            /// MSBuild project shared by all WriteFiles calls; created lazily by GetBuildProject
            /// and released by Clear.
            /// </summary>
            private Project mBuildProject;
            /// <summary>
            /// Standard and safety alias devices share one name space per group and one id
            /// sequence, so both this dictionary and the next are read whenever either kind is
            /// named or numbered.
            /// </summary>
            private Dictionary<Link, Tc2XmlImporter.StdAliasDeviceImportInfo> mStdAliasDeviceToImportInfo;
            private Dictionary<Connection, Tc2XmlImporter.SafetyAliasDeviceImportInfo> mSafetyAliasDeviceToImportInfo;
            private Dictionary<Group, Tc2XmlImporter.GroupImportInfo> mTwinSafeGroupToImportInfo;
            private Dictionary<FBs, Tc2XmlImporter.NetworkImportInfo> mNetworkToImportInfo;
            private Dictionary<FB, Tc2XmlImporter.FunctionBlockImportInfo> mFunctionBlockToImportInfo;
            private Dictionary<Var, Tc2XmlImporter.InPortImportInfo> mInPortToImportInfo;
            private Dictionary<Var, Tc2XmlImporter.OutPortImportInfo> mOutPortToImportInfo;
            /// <summary>
            /// Records for ports reached through the (Var, String) lookup; the alias of such a port
            /// is stored on the in-port record for the same Var, not here.
            /// </summary>
            private Dictionary<Var, GroupPortImportInfo> mGroupPortToImportInfo;
            /// <summary>
            /// Set once disposal starts and never reset; most methods check it and throw
            /// ObjectDisposedException.
            /// </summary>
            private bool mIsDisposed;
            #endregion
            #region properties
            /// <summary>
            /// Not reset by Clear or Dispose, so it survives re-initialization.
            /// </summary>
            public string ResultProjectFolder
            {
                get { return mResultProjectFolder; }
                set { mResultProjectFolder = value; }
            }

            #endregion
            #region constructors
            /// <summary>
            /// Starts with empty dictionaries; at this point Clear finds nothing to dispose.
            /// </summary>
            public ImportInfos()
            {
                Initialize();
            }

            #endregion
            #region destructor
            /// <summary>
            /// The finalizer only marks the object disposed; Dispose(false) skips Clear, so the
            /// records are never touched from the finalizer thread.
            /// </summary>
            ~ImportInfos()
            {
                Dispose(false);
            }

            #endregion
            #region methods
            /// <summary>
            /// Rebuilds the registry from scratch: Clear disposes any existing records, then fresh
            /// empty dictionaries are created so that no lookup meets a null dictionary.
            /// </summary>
            private void Initialize()
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                Clear();

                mStdAliasDeviceToImportInfo = new Dictionary<Link, StdAliasDeviceImportInfo>();
                mSafetyAliasDeviceToImportInfo = new Dictionary<Connection, SafetyAliasDeviceImportInfo>();
                mTwinSafeGroupToImportInfo = new Dictionary<Group, GroupImportInfo>();
                mNetworkToImportInfo = new Dictionary<FBs, NetworkImportInfo>();
                mFunctionBlockToImportInfo = new Dictionary<FB, FunctionBlockImportInfo>();
                mInPortToImportInfo = new Dictionary<Var, InPortImportInfo>();
                mOutPortToImportInfo = new Dictionary<Var, OutPortImportInfo>();
                mGroupPortToImportInfo = new Dictionary<Var, GroupPortImportInfo>();
            }

            /// <summary>
            /// Disposes every record in each dictionary and then drops the dictionaries, leaving
            /// them null; Initialize must run after it before any lookup, or the lookups throw
            /// NullReferenceException.
            /// </summary>
            private void Clear()
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // Releasing these references lets the next GetBuildProject or
                // GetTargetSystemConfiguration call create new instances.
                if (mBuildProject != null)
                {
                    mBuildProject = null;
                }

                if (mTargetSystemConfiguration != null)
                {
                    mTargetSystemConfiguration = null;
                }

                if (mStdAliasDeviceToImportInfo != null)
                {
                    // Each record is disposed before the dictionary is emptied; for group records
                    // this also disposes the modeling store of the imported application.
                    foreach (KeyValuePair<Link, StdAliasDeviceImportInfo> kvp in mStdAliasDeviceToImportInfo)
                    {
                        kvp.Value.Dispose();
                    }
                    mStdAliasDeviceToImportInfo.Clear();
                    mStdAliasDeviceToImportInfo = null;
                }

                if (mSafetyAliasDeviceToImportInfo != null)
                {
                    foreach (KeyValuePair<Connection, SafetyAliasDeviceImportInfo> kvp in mSafetyAliasDeviceToImportInfo)
                    {
                        kvp.Value.Dispose();
                    }
                    mSafetyAliasDeviceToImportInfo.Clear();
                    mSafetyAliasDeviceToImportInfo = null;
                }

                if (mTwinSafeGroupToImportInfo != null)
                {
                    foreach (KeyValuePair<Group, GroupImportInfo> kvp in mTwinSafeGroupToImportInfo)
                    {
                        kvp.Value.Dispose();
                    }
                    mTwinSafeGroupToImportInfo.Clear();
                    mTwinSafeGroupToImportInfo = null;
                }

                if (mNetworkToImportInfo != null)
                {
                    foreach (KeyValuePair<FBs, NetworkImportInfo> kvp in mNetworkToImportInfo)
                    {
                        kvp.Value.Dispose();
                    }
                    mNetworkToImportInfo.Clear();
                    mNetworkToImportInfo = null;
                }

                if (mFunctionBlockToImportInfo != null)
                {
                    foreach (KeyValuePair<FB, FunctionBlockImportInfo> kvp in mFunctionBlockToImportInfo)
                    {
                        kvp.Value.Dispose();
                    }
                    mFunctionBlockToImportInfo.Clear();
                    mFunctionBlockToImportInfo = null;
                }

                if (mInPortToImportInfo != null)
                {
                    foreach (KeyValuePair<Var, InPortImportInfo> kvp in mInPortToImportInfo)
                    {
                        kvp.Value.Dispose();
                    }
                    mInPortToImportInfo.Clear();
                    mInPortToImportInfo = null;
                }

                if (mOutPortToImportInfo != null)
                {
                    foreach (KeyValuePair<Var, OutPortImportInfo> kvp in mOutPortToImportInfo)
                    {
                        kvp.Value.Dispose();
                    }
                    mOutPortToImportInfo.Clear();
                    mOutPortToImportInfo = null;
                }

                if (mGroupPortToImportInfo != null)
                {
                    foreach (KeyValuePair<Var, GroupPortImportInfo> kvp in mGroupPortToImportInfo)
                    {
                        kvp.Value.Dispose();
                    }
                    mGroupPortToImportInfo.Clear();
                    mGroupPortToImportInfo = null;
                }
            }

            /// <summary>
            /// Returns the record for a standard alias device, creating it on the first request;
            /// returns null when the link carries no alias.
            /// </summary>
            public StdAliasDeviceImportInfo GetImportInfo(Link aliasDevice)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (!aliasDevice.AliasSpecified)
                {
                    return null;
                }

                StdAliasDeviceImportInfo result = null;

                // Only the first request for a link computes its name, path and id; later requests
                // return the stored record unchanged.
                if (!mStdAliasDeviceToImportInfo.TryGetValue(aliasDevice, out result))
                {
                    // Deferred query, so each Contains check below re-reads both dictionaries;
                    // names only have to be unique among alias devices of the same group, whether
                    // standard or safety.
                    IEnumerable<string> usedNames = (from kvp in mStdAliasDeviceToImportInfo.Where(kvp => kvp.Key.Group == aliasDevice.Group)
                                                     select kvp.Value.Name).Concat(
                                                    from kvp in mSafetyAliasDeviceToImportInfo.Where(kvp => kvp.Key.Group == aliasDevice.Group)
                                                    select kvp.Value.Name);
                    // The base name comes from the trimmed standard variable name, passed through
                    // MakeCCompliant and RemoveMultipleUnderscores.
                    string desiredName = Tc2XmlStringValidation.RemoveMultipleUnderscores(StringValidation.MakeCCompliant(aliasDevice.StandardVarName.Trim()));
                    // Looking up the group here creates the group's record if it does not exist
                    // yet, so group names can be fixed by the first alias device seen in that
                    // group.
                    string groupName = GetImportInfo(aliasDevice.Group).Name;
                    string tmpRelativePath = Path.Combine(groupName, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices, desiredName + ".sds");

                    // The length test uses the candidate path before any numeric suffix is added;
                    // above 260 characters the base name is passed to ShortenFileName together
                    // with the full path length.
                    string tmpAbsolutePath = Path.Combine(mResultProjectFolder, tmpRelativePath);
                    if (tmpAbsolutePath.Length > 260)
                    {
                        desiredName = StringValidation.ShortenFileName(desiredName, tmpAbsolutePath.Length);
                    }

                    string fName = desiredName;
                    int num = 1;
                    // Tries the base name, then base_1, base_2 and so on; example: with Estop and
                    // Estop_1 already used in the group, the loop tests Estop, then Estop_1, and
                    // settles on Estop_2.
                    while (usedNames.Contains(fName))
                    {
                        // The suffix is always appended to desiredName, not to the previous
                        // attempt, and the result goes through RemoveMultipleUnderscores again
                        // because desiredName may end in an underscore.
                        fName = Tc2XmlStringValidation.RemoveMultipleUnderscores(String.Format("{0}_{1}", desiredName, num));
                        ++num;
                    }

                    // The final path uses the unique name; StdAliasDeviceImportInfo derives its
                    // Name from this file name, which is what later devices in the group are
                    // compared against.
                    string relativePath = Path.Combine(groupName, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices, fName + ".sds");
                    // Ids form one sequence over both alias-device kinds: with two standard
                    // devices and one safety device already registered, this device gets 4;
                    // entries are only removed by Clear, so ids are not reused.
                    result = new StdAliasDeviceImportInfo(aliasDevice, relativePath, mSafetyAliasDeviceToImportInfo.Count + mStdAliasDeviceToImportInfo.Count + 1);
                    mStdAliasDeviceToImportInfo.Add(aliasDevice, result);
                }

                return result;
            }

            /// <summary>
            /// Reverse lookup over already-registered standard alias devices only: returns the
            /// first link that matches both the parent id and the direction (ordinal string
            /// comparison), or null; it never creates a record.
            /// </summary>
            public StdAliasDeviceImportInfo GetImportInfo(int parentId, string direction)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                foreach (KeyValuePair<Link, StdAliasDeviceImportInfo> kvp in mStdAliasDeviceToImportInfo)
                {
                    if (kvp.Key.ParentId == parentId && kvp.Key.Direction == direction)
                        return kvp.Value;
                }

                return null;
            }



            /// <summary>
            /// Safety counterpart of the Link overload, with the same group scope, naming, length
            /// check and shared id sequence; the base name comes from the connection's Name, and a
            /// connection without a name yields null.
            /// </summary>
            public SafetyAliasDeviceImportInfo GetImportInfo(Connection aliasDevice)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (!aliasDevice.NameSpecified)
                {
                    return null;
                }

                SafetyAliasDeviceImportInfo result = null;

                if (!mSafetyAliasDeviceToImportInfo.TryGetValue(aliasDevice, out result))
                {
                    IEnumerable<string> usedNames = (from kvp in mSafetyAliasDeviceToImportInfo.Where(kvp => kvp.Key.Group == aliasDevice.Group)
                                                     select kvp.Value.Name).Concat(
                                                    from kvp in mStdAliasDeviceToImportInfo.Where(kvp => kvp.Key.Group == aliasDevice.Group)
                                                    select kvp.Value.Name);
                    string desiredName = Tc2XmlStringValidation.RemoveMultipleUnderscores(StringValidation.MakeCCompliant(aliasDevice.Name.Trim()));
                    string groupName = GetImportInfo(aliasDevice.Group).Name;
                    string tmpRelativePath = Path.Combine(groupName, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices, desiredName + ".sds");

                    string tmpAbsolutePath = Path.Combine(mResultProjectFolder, tmpRelativePath);
                    if (tmpAbsolutePath.Length > 260)
                    {
                        desiredName = StringValidation.ShortenFileName(desiredName, tmpAbsolutePath.Length);
                    }

                    string fName = desiredName;
                    int num = 1;
                    while (usedNames.Contains(fName))
                    {
                        fName = Tc2XmlStringValidation.RemoveMultipleUnderscores(String.Format("{0}_{1}", desiredName, num));
                        ++num;
                    }

                    string relativePath = Path.Combine(groupName, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.FOLDER_FSOEDevices, fName + ".sds");

                    // The id counts records of both kinds, so a safety device registered after two
                    // standard ones gets 3.
                    result = new SafetyAliasDeviceImportInfo(aliasDevice, relativePath, mSafetyAliasDeviceToImportInfo.Count + mStdAliasDeviceToImportInfo.Count + 1);
                    mSafetyAliasDeviceToImportInfo.Add(aliasDevice, result);
                }

                return result;
            }

            /// <summary>
            /// Returns the group record, creating it with a name that is unique across all groups;
            /// a null group, or a group without an Id, gets no record and null is returned.
            /// </summary>
            public GroupImportInfo GetImportInfo(Group twinSafeGroup)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (twinSafeGroup == null)
                {
                    return null;
                }

                if (!twinSafeGroup.IdSpecified)
                {
                    return null;
                }

                GroupImportInfo result = null;

                if (!mTwinSafeGroupToImportInfo.TryGetValue(twinSafeGroup, out result))
                {
                    IEnumerable<string> usedNames = from kvp in mTwinSafeGroupToImportInfo
                                                    select kvp.Value.Name;
                    // Unnamed groups fall back to TwinSafeGroup, so several of them become
                    // TwinSafeGroup, TwinSafeGroup_1, and so on.
                    string desiredName = Tc2XmlStringValidation.RemoveMultipleUnderscores(StringValidation.MakeCCompliant(twinSafeGroup.NameSpecified ? twinSafeGroup.Name : "TwinSafeGroup"));

                    string groupName = desiredName;
                    int num = 1;
                    while (usedNames.Contains(groupName))
                    {
                        groupName = Tc2XmlStringValidation.RemoveMultipleUnderscores(String.Format("{0}_{1}", desiredName, num));
                        ++num;
                    }

                    // The unique name is used both as the group's folder (RelativePath) and as its
                    // Name, and alias-device paths begin with it.
                    result = new GroupImportInfo(twinSafeGroup, groupName);
                    mTwinSafeGroupToImportInfo.Add(twinSafeGroup, result);
                }

                return result;
            }

            /// <summary>
            /// Same get-or-create pattern as for groups; network names are unique across the whole
            /// import, not per group, and unnamed networks default to Network.
            /// </summary>
            public NetworkImportInfo GetImportInfo(FBs network)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (network == null)
                {
                    return null;
                }

                if (!network.IdSpecified)
                {
                    return null;
                }

                NetworkImportInfo result = null;

                if (!mNetworkToImportInfo.TryGetValue(network, out result))
                {
                    IEnumerable<string> usedNames = from kvp in mNetworkToImportInfo
                                                    select kvp.Value.Name;

                    string desiredName = Tc2XmlStringValidation.RemoveMultipleUnderscores(StringValidation.MakeCCompliant(network.NameSpecified ? network.Name : "Network"));

                    string networkName = desiredName;
                    int num = 1;
                    while (usedNames.Contains(networkName))
                    {
                        networkName = Tc2XmlStringValidation.RemoveMultipleUnderscores(String.Format("{0}_{1}", desiredName, num));
                        ++num;
                    }

                    result = new NetworkImportInfo(network, networkName);
                    mNetworkToImportInfo.Add(network, result);
                }

                return result;
            }

            /// <summary>
            /// Function-block names are unique across the whole import; unlike groups and networks,
            /// there is no default name and no Id check.
            /// </summary>
            public FunctionBlockImportInfo GetImportInfo(FB functionBlock)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (functionBlock == null)
                {
                    return null;
                }

                FunctionBlockImportInfo result = null;

                if (!mFunctionBlockToImportInfo.TryGetValue(functionBlock, out result))
                {
                    IEnumerable<string> usedNames = from kvp in mFunctionBlockToImportInfo
                                                    select kvp.Value.Name;

                    string desiredName = Tc2XmlStringValidation.RemoveMultipleUnderscores(StringValidation.MakeCCompliant(functionBlock.Name));

                    string functionBlockName = desiredName;
                    int num = 1;
                    while (usedNames.Contains(functionBlockName))
                    {
                        functionBlockName = Tc2XmlStringValidation.RemoveMultipleUnderscores(String.Format("{0}_{1}", desiredName, num));
                        ++num;
                    }

                    result = new FunctionBlockImportInfo(functionBlock, functionBlockName);
                    mFunctionBlockToImportInfo.Add(functionBlock, result);
                }

                return result;
            }

            /// <summary>
            /// Creates the in-port record on the first request and, when the variable has a name,
            /// gives it an alias through SetVariableInPort using the variable's Alias as the
            /// proposal.
            /// </summary>
            public InPortImportInfo GetImportInfo(Var inPort)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (inPort == null)
                {
                    return null;
                }

                InPortImportInfo result = null;

                if (!mInPortToImportInfo.TryGetValue(inPort, out result))
                {
                    result = new InPortImportInfo(inPort);
                    // The record must be registered before SetVariableInPort runs, because that
                    // method calls back into this lookup; the callback then finds the entry
                    // instead of recursing.
                    mInPortToImportInfo.Add(inPort, result);
                    if (inPort.NameSpecified)
                    {
                        SetVariableInPort(inPort, inPort.Alias);
                    }
                }

                return result;
            }

            /// <summary>
            /// Out-port counterpart of the in-port lookup with its own dictionary, so the same Var
            /// can hold separate in-port and out-port records.
            /// </summary>
            public OutPortImportInfo GetImportInfo(Var outPort, bool IsInport)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (outPort == null)
                {
                    return null;
                }

                OutPortImportInfo result = null;

                if (!mOutPortToImportInfo.TryGetValue(outPort, out result))
                {
                    result = new OutPortImportInfo(outPort);
                    mOutPortToImportInfo.Add(outPort, result);
                    if (outPort.NameSpecified)
                    {
                        SetVariableOutPort(outPort, outPort.Alias);
                    }
                }

                return result;
            }

            /// <summary>
            /// Group-port records are kept in their own dictionary, but a named port's alias is set
            /// through SetVariableInPort, so it lands on the in-port record for the same Var, which
            /// is created if missing.
            /// </summary>
            public GroupPortImportInfo GetImportInfo(Var Port,String portName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (Port == null)
                {
                    return null;
                }

                GroupPortImportInfo result = null;

                if (!mGroupPortToImportInfo.TryGetValue(Port, out result))
                {
                    result = new GroupPortImportInfo(Port);
                    mGroupPortToImportInfo.Add(Port, result);
                    if (Port.NameSpecified)
                    {
                        SetVariableInPort(Port, Port.Alias);
                    }
                }
                
                return result;
            }

            /// <summary>
            /// Lazily creates the single MSBuild project that all WriteFiles calls add items to; it
            /// lives until Clear.
            /// </summary>
            public Project GetBuildProject()
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (mBuildProject == null)
                {
                    mBuildProject = new Project();
                }

                return mBuildProject;
            }

            /// <summary>
            /// Checks if the variable name already exists. If yes, it changes the name.
            /// </summary>
            public string SetVariableInPort(Var inPort, string variableNameProposal)
            {
                // Goes through the get-or-create lookup, so calling this for a new Var also
                // registers it; returns null only for a null Var.
                InPortImportInfo importInfo = GetImportInfo(inPort);
                if (importInfo == null)
                {
                    return null;
                }

                // An alias, once set, is kept: later proposals are ignored, so the first non-blank
                // result wins.
                if (string.IsNullOrWhiteSpace(importInfo.Alias))
                {
                    importInfo.Alias = GetUniqueVariableName(inPort.SafetyApplication, variableNameProposal);
                }

                // var is the name GetUniqueVariableName substitutes for a blank proposal; an alias
                // that is exactly var is cleared to empty, so the next call tries again, whereas a
                // clash that produced var_1 is kept.
                if (importInfo.Alias == "var")
                {
                    importInfo.Alias = string.Empty;
                }

                return importInfo.Alias;
            }

            /// <summary>
            /// Checks if the variable name already exists. If yes, it changes the name.
            /// </summary>
            public string SetVariableOutPort(Var outPort, string variableNameProposal)
            {
                // Mirror of SetVariableInPort that works on the out-port record and its
                // dictionary.
                OutPortImportInfo importInfo = GetImportInfo(outPort, false);
                if (importInfo == null)
                {
                    return null;
                }

                if (string.IsNullOrWhiteSpace(importInfo.Alias))
                {
                    importInfo.Alias = GetUniqueVariableName(outPort.SafetyApplication, variableNameProposal);
                }

                if (importInfo.Alias == "var")
                {
                    importInfo.Alias = string.Empty;
                }

                return importInfo.Alias;
            }

            /// <summary>
            /// Sum of standard and safety alias-device records; because ids are assigned as count
            /// plus one, this also equals the highest SdsId handed out so far.
            /// </summary>
            public int GetAliasCount()
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                return mStdAliasDeviceToImportInfo.Count + mSafetyAliasDeviceToImportInfo.Count;
            }

            /// <summary>
            /// Picks a name not yet assigned to any FunctionBlockPort in the application's modeling
            /// store; without an application it returns null, which leaves the caller's alias blank
            /// so that a later call retries.
            /// </summary>
            private string GetUniqueVariableName(SafetyApplication application, string variableNameProposal)
            {
                if (application == null)
                {
                    return null;
                }

                if (string.IsNullOrWhiteSpace(variableNameProposal))
                {
                    variableNameProposal = "var";
                }

                // Deferred query re-evaluated on every loop test; names handed out earlier by this
                // registry only count as used once they appear as a port's AssignedVariable in the
                // store.
                IEnumerable<string> usedNames = GetUsedVariableNames(application);
                string desiredName = Tc2XmlStringValidation.RemoveMultipleUnderscores(StringValidation.MakeCCompliant(variableNameProposal));

                string result = desiredName;
                int num = 1;
                // Example: proposal Start, with Start and Start_1 already assigned, yields
                // Start_2.
                while (usedNames.Contains(result))
                {
                    result = Tc2XmlStringValidation.RemoveMultipleUnderscores(String.Format("{0}_{1}", desiredName, num));
                    ++num;
                }

                return result;
            }

            /// <summary>
            /// Searches every FunctionBlockPort in the store that holds the application, not only
            /// the application's own ports.
            /// </summary>
            private IEnumerable<string> GetUsedVariableNames(SafetyApplication application)
            {
                return from x in application.Store.ElementDirectory.FindElements<FunctionBlockPort>()
                       select x.AssignedVariable;
            }

            /// <summary>
            /// Null-tolerant wrapper; a non-null group goes through the same get-or-create lookup,
            /// including its disposal check.
            /// </summary>
            public GroupImportInfo GetGroupImportInfo(Group group)
            {
                if (group == null)
                {
                    return null;
                }

                return GetImportInfo(group);
            }

            /// <summary>
            /// Lazily created and shared for the whole import, until Clear.
            /// </summary>
            public TargetSystemConfigHSafetyPLCXml GetTargetSystemConfiguration()
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (mTargetSystemConfiguration == null)
                {
                    mTargetSystemConfiguration = new TargetSystemConfigHSafetyPLCXml();
                }

                return mTargetSystemConfiguration;
            }

            #endregion
            #region IDisposable Members
            protected bool IsDisposed
            {
                get { return mIsDisposed; }
            }

            /// <summary>
            /// Suppressing finalization after the explicit dispose stops the finalizer from running
            /// Dispose(false) later.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only the first call with isDisposing true clears the records; the flag is set in
            /// finally, so the object counts as disposed even if Clear throws, and any later call
            /// does nothing.
            /// </summary>
            protected virtual void Dispose(bool isDisposing)
            {
                try
                {
                    if (!IsDisposed)
                    {
                        if (isDisposing)
                        {
                            Clear();
                        }
                    }
                }
                finally
                {
                    mIsDisposed = true;
                }
            }
            #endregion
        }

        #endregion

        /// <summary>
        /// Serializes the imported safety alias device of a connection to its .sds path under
        /// ResultProjectFolder and adds that path to the shared build project; a record whose
        /// ImportedObject is null produces neither a file nor a project item.
        /// </summary>
        private ConversionMessages WriteFiles(Connection aliasDevice)
        {
            ConversionMessages result = new ConversionMessages();

            // A null argument is recorded as a message in the returned collection.
            if (aliasDevice == null)
            {
                result.InvalidArgumentNull(this.GetType().Name, "aliasDevice");
            }
            Project project = mImportInfos.GetBuildProject();
            // Get-or-create: if no record exists yet, its name, path and id are assigned by this
            // call.
            SafetyAliasDeviceImportInfo importInfo = mImportInfos.GetImportInfo(aliasDevice);
            string relativePath = importInfo.RelativePath;
            string absolutePath = Path.Combine(ResultProjectFolder, relativePath);
            AliasDevice aliasDeviceObject = importInfo.ImportedObject;
            if (aliasDeviceObject != null)
            {
                // Serializing into memory first means a failed ToXml throws before the target file
                // is opened, so no partial .sds file is written.
                using (MemoryStream stream = new MemoryStream())
                {
                    bool conversionSuccessful = aliasDeviceObject.ToXml(stream);
                    if (!conversionSuccessful)
                    {
                        // An error occured during serialization
                        throw new XmlException(string.Format(ErrorLists.Tc2XmlImporter_WriteFiles,
                                                                 Path.GetFileNameWithoutExtension(Tc2XmlStringValidation.RemoveMultipleUnderscores(StringValidation.MakeCCompliant(aliasDevice.Name)))));
                    }
                    // FileMode.Create replaces an existing file of the same name; FileStream does
                    // not create directories, so the group's device folder must already exist.
                    using (FileStream fileStream = new FileStream(absolutePath, FileMode.Create))
                    {
                        stream.WriteTo(fileStream);
                    }
                }

                // The path is escaped because MSBuild treats characters such as %, $, @, ; and *
                // in item specs as special; the file is added as a None item.
                project.AddItem("None", Microsoft.Build.Evaluation.ProjectCollection.Escape(relativePath));
            }
            return result;
        }

        /// <summary>
        /// Same sequence for a standard alias device; here the error text is built from the link's
        /// Alias, while the file name came from its standard variable name.
        /// </summary>
        private ConversionMessages WriteFiles(Link aliasDevice)
        {
            ConversionMessages result = new ConversionMessages();

            if (aliasDevice == null)
            {
                result.InvalidArgumentNull(this.GetType().Name, "aliasDevice");
            }

            Project project = mImportInfos.GetBuildProject();
            StdAliasDeviceImportInfo importInfo = mImportInfos.GetImportInfo(aliasDevice);
            string relativePath = importInfo.RelativePath;
            string absolutePath = Path.Combine(ResultProjectFolder, relativePath);
            AliasDevice aliasDeviceObject = importInfo.ImportedObject;
            if (aliasDeviceObject != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    bool conversionSuccessful = aliasDeviceObject.ToXml(stream);
                    if (!conversionSuccessful)
                    {
                        // An error occured during serialization
                        throw new XmlException(string.Format(ErrorLists.Tc2XmlImporter_WriteFiles,
                                                                 Path.GetFileNameWithoutExtension(Tc2XmlStringValidation.RemoveMultipleUnderscores(StringValidation.MakeCCompliant(aliasDevice.Alias)))));
                    }
                    using (FileStream fileStream = new FileStream(absolutePath, FileMode.Create))
                    {
                        stream.WriteTo(fileStream);
                    }
                }

                project.AddItem("None", Microsoft.Build.Evaluation.ProjectCollection.Escape(relativePath));
            }

            return result;
        }

        #endregion
        #region ImportInfo
        /// <summary>
        /// Common record that pairs a deserialized element (T) with the object built from it (U),
        /// plus the relative path and name assigned by ImportInfos; path and name are set only by
        /// subclasses.
        /// </summary>
        private class ImportInfo<T, U> : IDisposable
            where T : SerializationElement
            where U : class
        {
            #region fields
            private bool mIsDisposed;
            #endregion
            #region properties
            public T DeserializedElement
            {
                get;
                protected set;
            }

            /// <summary>
            /// Publicly settable, unlike the other properties, and null until assigned; WriteFiles
            /// skips a record whose value is still null.
            /// </summary>
            public U ImportedObject
            {
                get;
                set;
            }

            public string RelativePath
            {
                get;
                protected set;
            }

            public string Name
            {
                get;
                protected set;
            }
            #endregion
            #region constructors
            /// <summary>
            /// Protected, so records are only created through subclasses.
            /// </summary>
            protected ImportInfo(T deserializedElement)
            {
                DeserializedElement = deserializedElement;
            }
            #endregion
            #region IDisposable Members

            protected bool IsDisposed
            {
                get { return mIsDisposed; }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only drops references; subclasses that own resources release them first and call
            /// this in finally.
            /// </summary>
            protected virtual void Dispose(bool isDisposing)
            {
                try
                {
                    if (!IsDisposed)
                    {
                        if (isDisposing)
                        {
                            DeserializedElement = null;
                            ImportedObject = null;
                        }
                    }
                }
                finally
                {
                    mIsDisposed = true;
                }
            }
            #endregion
        }

        /// <summary>
        /// Record for a group whose imported object is a SafetyApplication; disposing the record
        /// also disposes that application's modeling store.
        /// </summary>
        private sealed class GroupImportInfo : ImportInfo<Group, SafetyApplication>
        {
            /// <summary>
            /// Ordering key taken from the group's Id; 0 once the element has been released by
            /// disposal or when no Id is specified.
            /// </summary>
            public int OrderId
            {
                get
                {
                    if (DeserializedElement == null || !DeserializedElement.IdSpecified)
                    {
                        return 0;
                    }

                    return DeserializedElement.Id;
                }
            }

            /// <summary>
            /// RelativePath equals the name, so each group's folder sits directly below the result
            /// project folder.
            /// </summary>
            public GroupImportInfo(Group group, string groupName)
                : base(group)
            {
                RelativePath = groupName;
                Name = groupName;
            }

            /// <summary>
            /// Unlike the base class, this record has a finalizer; it runs Dispose(false), which
            /// leaves the store alone.
            /// </summary>
            ~GroupImportInfo()
            {
                Dispose(false);
            }

            protected override void Dispose(bool isDisposing)
            {
                try
                {
                    if (!IsDisposed)
                    {
                        if (isDisposing)
                        {
                            if (ImportedObject != null)
                            {
                                // The record owns the store behind ImportedObject and disposes it
                                // together with itself.
                                ImportedObject.Store.Dispose();
                                ImportedObject = null;
                            }
                        }
                    }
                }
                finally
                {
                    // Calling base in finally ensures the references are dropped and the flag is
                    // set even if disposing the store throws.
                    base.Dispose(isDisposing);
                }
            }
        }

        /// <summary>
        /// Record for a standard alias device (a Link); it carries the shared sequence id and an
        /// alias-device type that callers can set.
        /// </summary>
        private sealed class StdAliasDeviceImportInfo : ImportInfo<Link, AliasDevice>
        {
            public int SdsId
            {
                get;
                private set;
            }
            public AliasDeviceType AliasDeviceType
            {
                get;
                set;
            }
            /// <summary>
            /// Name is derived from the path, so it equals the unique name chosen in
            /// GetImportInfo(Link) without the .sds extension.
            /// </summary>
            public StdAliasDeviceImportInfo(Link aliasDevice, string relativePath, int sdsId)
                : base(aliasDevice)
            {
                RelativePath = relativePath;
                Name = Path.GetFileNameWithoutExtension(RelativePath);
                SdsId = sdsId;
            }
        }

        private sealed partial class SafetyAliasDeviceImportInfo : ImportInfo<Connection, AliasDevice>
        {
            /// <summary>
            /// GetImportInfo(Connection) supplies this value from the same sequence as the standard
            /// devices.
            /// </summary>
            public int SdsId
            {
                get;
                private set;
            }
        }
        #endregion
    }
} 
