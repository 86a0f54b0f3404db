using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        /// <summary>
        /// Holds the export info.
        /// </summary>
        private class ExportInfos : System.IDisposable
        {
            #region Fields
            private bool mIsDisposed;

            /// <summary>
            /// Instance of the safety project node.
            /// </summary>
            private Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode mSafetyProjectNode;

            /// <summary>
            /// The target system config.
            /// </summary>
            private Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfig mTsc;

            /// <summary>
            /// The safety DSL of the target system config.
            /// </summary>
            private Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl mSafetyDsl;

            /// <summary>
            /// The safety alias devices.
            /// </summary>
            private System.Collections.Generic.List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice> mSafetyAliasDevices;

            /// <summary>
            /// The standard alias devices.
            /// </summary>
            private System.Collections.Generic.List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDevice> mStandardAliasDevices;

            /// <summary>
            /// User function block resolver.
            /// </summary>
            private UserFunctionBlockResolver mUserFunctionBlockResolver;

            /// <summary>
            /// The global reference resolver.
            /// </summary>
            private IGlobalRefLinkResolver mIGlobalRefLinkResolver;

            /// <summary>
            /// The global variable reference resolver.
            /// </summary>
            private IGlobalVariableReferenceResolver mIGlobalVariableReferenceResolver;

            /// <summary>
            /// The function block port usage resolver.
            /// </summary>
            private IFbPortUsageResolver mFbPortUsageResolver;

            /// <summary>
            /// Assigns the alias devices that are exported.
            /// </summary>
            private System.Collections.Generic.Dictionary<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice, AliasDevice> mAliasDeviceToExport;

            /// <summary>
            /// Assigns the safety application function block ports that are exported.
            /// </summary>
            private System.Collections.Generic.Dictionary<FunctionBlockPort, FBPort> mFbPortToExport;

            /// <summary>
            /// Assigns the safety application function block parameter ports that are exported.
            /// </summary>
            private System.Collections.Generic.Dictionary<ParameterPort, FbParameterPort> mFbParamPortToExport;

            /// <summary>
            /// Contains all user function blocks used by any safety application in project and 
            /// the corresponding id used within exported file.
            /// </summary>
            private System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyFileNode, SafetyApplication>> mUsedUserFbs;

            /// <summary>
            /// Contains all ids of user function blocks used by safety application in project and corresponding id used in exported file.
            /// </summary>
            private System.Collections.Generic.Dictionary<System.Guid, string> mUsedUserFbIds;

            /// <summary>
            /// Contains all user function block libraries used in project and corresponding id used in exported file.
            /// </summary>
            private System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyReferenceNode, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary>> mUsedUserFbLibs;

            /// <summary>
            /// Contains all ids of user function block libraries used by safety application in project and corresponding id used in exported file.
            /// </summary>
            private System.Collections.Generic.Dictionary<System.Guid, string> mUsedUserFbLibIds;

            /// <summary>
            /// Contains the exported ids used for user function blocks depending on the library.
            /// </summary>
            private System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, string>> mUsedUserFbIdsinLibs;

            /// <summary>
            /// Determines if multi settings will be added; typically disabled within backup export.
            /// </summary>
            private bool mAddMultiSetting;
            #endregion

            #region CTor/DTor
            /// <summary>
            /// Initializes a new instance of the <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter.Tc3XmlExporter+ExportInfos"/> class.
            /// </summary>
            /// <param name="safetyProjectNode">Safety project node.</param>
            /// <param name="addMultiSetting">If set to <c>false</c>, multi setting is not handled.</param>
            public ExportInfos(Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode safetyProjectNode, bool addMultiSetting = true)
            {
                // The resolvers and id tables below are all built from the same project node when
                // this instance is created. They do not reflect project changes made after
                // construction.
                mSafetyProjectNode = safetyProjectNode;
                mAddMultiSetting = addMultiSetting;
                mTsc = safetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig;
                // This cast assumes the stored target system config is always a
                // TargetSystemConfigHSafetyPLC; any other config type throws InvalidCastException
                // in the constructor.
                mSafetyDsl = ((Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigHSafetyPLC)(mTsc)).ApplicationLanguage;
                mSafetyAliasDevices = safetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices;
                mStandardAliasDevices = safetyProjectNode.AliasDeviceDirectory.StandardAliasDevices;
                mUserFunctionBlockResolver = new UserFunctionBlockResolver(safetyProjectNode);
                mIGlobalRefLinkResolver = new GlobalRefLinkResolver(safetyProjectNode);
                mIGlobalVariableReferenceResolver = new GlobalVariableReferenceResolver(safetyProjectNode);
                mFbPortUsageResolver = new FbPortUsageResolver(safetyProjectNode);
                mAliasDeviceToExport = new System.Collections.Generic.Dictionary<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice, AliasDevice>();
                mFbPortToExport = new System.Collections.Generic.Dictionary<FunctionBlockPort, FBPort>();
                mFbParamPortToExport = new System.Collections.Generic.Dictionary<ParameterPort, FbParameterPort>();
                mUsedUserFbs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyFileNode, SafetyApplication>>();
                mUsedUserFbIds = new System.Collections.Generic.Dictionary<System.Guid, string>();
                /*
                 * for each used user function block an id is assigned
                 */
                int userFbId = 1;
                // User function blocks get export ids "u1", "u2", ... in the order the handler
                // returns them; the counter only advances for blocks that some application uses,
                // so the ids stay gapless. For example, if three blocks are listed and only the
                // first and third are used, they become "u1" and "u2".
                foreach (System.Collections.Generic.KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyFileNode, SafetyApplication> sfnToApp in SafetyProjectNode.UserFbHandler.GetAllSafetyFileNodesAndModels())
                {
                    if (SafetyProjectNode.UserFbHandler.IsUserFunctionBlockUsedInAnyApplication(sfnToApp.Key))
                    {
                        string id = string.Format("u{0}", userFbId);
                        mUsedUserFbs.Add(id, sfnToApp);
                        // UserFbId is the key here, so two models that share the same UserFbId
                        // make Add throw and end construction of this instance.
                        mUsedUserFbIds.Add(sfnToApp.Value.UserFbId, id);
                        ++userFbId;
                    }
                }
                mUsedUserFbLibs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyReferenceNode, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary>>();
                mUsedUserFbLibIds = new System.Collections.Generic.Dictionary<System.Guid, string>();
                mUsedUserFbIdsinLibs = new System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, string>>();
                // The counter is reset so that libraries are numbered independently of user
                // function blocks, starting again at 1 with the "r" prefix.
                userFbId = 1;
                /*
                 * for each used user function block library an id is assigned
                 */
                foreach (System.Collections.Generic.KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyReferenceNode, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary> refToLib in SafetyProjectNode.UserFbLibraryHandler.AllUserFbLibrariesInProject)
                {
                    string id = string.Format("r{0}", userFbId);
                    mUsedUserFbLibs.Add(id, refToLib);
                    mUsedUserFbLibIds.Add(refToLib.Value.Id, id);
                    // The index restarts at 1 for each library, so ids inside a library are unique
                    // only together with the library prefix.
                    int userFbInLibIndex = 1;
                    System.Collections.Generic.Dictionary<System.Guid, string> libToUserFbIdInLibs = new System.Collections.Generic.Dictionary<System.Guid, string>();
                    foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.LibraryUserFbData l in refToLib.Value.UserFbs)
                    {
                        // The id combines the library id and the block's position in the library.
                        // For example, the second block of the third library gets "r3_u2".
                        string usedId = string.Format("{0}_u{1}", id, userFbInLibIndex);
                        libToUserFbIdInLibs.Add(l.Model.UserFbId, usedId);
                        ++userFbInLibIndex;
                    }
                    // This is keyed by library Id, so a library Id listed twice makes Add throw.
                    mUsedUserFbIdsinLibs.Add(refToLib.Value.Id, libToUserFbIdInLibs);
                    ++userFbId;
                }
            }

            /// <summary>
            /// Finalizes an instance of the <see cref="T:FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter.Tc3XmlExporter+ExportInfos"/> class.
            /// </summary>
            ~ExportInfos()
            {
                this.Dispose(false);
            }
            #endregion

            #region Properties
            /// <summary>
            /// Gets a value indicating whether this instance is disposed.
            /// </summary>
            /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
            protected bool IsDisposed
            {
                get { return mIsDisposed; }
            }

            /// <summary>
            /// Gets the safety project node.
            /// </summary>
            /// <value>The safety project node.</value>
            public Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyProjectNode SafetyProjectNode
            {
                get { return mSafetyProjectNode; }
            }

            /// <summary>
            /// Gets the target system config.
            /// </summary>
            /// <value>The target system config.</value>
            internal Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfig TargetSystemConfig
            {
                get { return mTsc; }
            }

            /// <summary>
            /// Gets the safety DSL of the target system config.
            /// </summary>
            /// <value>The safety DSL.</value>
            public Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl SafetyDsl
            {
                get { return mSafetyDsl; }
            }

            /// <summary>
            /// Gets the safety alias devices.
            /// </summary>
            /// <value>The safety alias devices.</value>
            internal System.Collections.Generic.List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice> SafetyAliasDevices
            {
                get {return mSafetyAliasDevices;}
            }

            /// <summary>
            /// Gets the standard alias devices.
            /// </summary>
            /// <value>The standard alias devices.</value>
            internal System.Collections.Generic.List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDevice> StandardAliasDevices
            {
                get{return mStandardAliasDevices;}
            }

            /// <summary>
            /// Gets the user function block resolver.
            /// </summary>
            /// <value>The user function block resolver.</value>
            public UserFunctionBlockResolver UserFunctionBlockResolver
            {
                get { return mUserFunctionBlockResolver; }
            }

            /// <summary>
            /// Gets the global reference link resolver.
            /// </summary>
            /// <value>The global reference link resolver.</value>
            public IGlobalRefLinkResolver GlobalRefLinkResolver
            {
                get { return mIGlobalRefLinkResolver; }
            }

            /// <summary>
            /// Gets the global variable reference resolver.
            /// </summary>
            /// <value>The global variable reference resolver.</value>
            public IGlobalVariableReferenceResolver GlobalVariableReferenceResolver
            {
                get { return mIGlobalVariableReferenceResolver; }
            }

            /// <summary>
            /// Gets the function block port usage resolver.
            /// </summary>
            /// <value>The function block port usage resolver.</value>
            public IFbPortUsageResolver FbPortUsageResolver
            {
                get { return mFbPortUsageResolver; }
            }

            /// <summary>
            /// Gets the alias devices that are exported.
            /// </summary>
            /// <value>The alias device to export.</value>
            public System.Collections.Generic.Dictionary<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice, AliasDevice> AliasDeviceToExport
            {
                get { return mAliasDeviceToExport; }
            }

            /// <summary>
            /// Gets the function block ports of the safety applications that are exported.
            /// </summary>
            /// <value>The fb port to export.</value>
            public System.Collections.Generic.Dictionary<FunctionBlockPort, FBPort> FbPortToExport
            {
                get { return mFbPortToExport; }
            }

            /// <summary>
            /// Gets the function block parameter ports of the safety applications that are exported.
            /// </summary>
            /// <value>The fb param port to export.</value>
            public System.Collections.Generic.Dictionary<ParameterPort, FbParameterPort> FbParamPortToExport
            {
                get { return mFbParamPortToExport; }
            }

            /// <summary>
            /// Gets all user function blocks that are used in safety applications in project and their corresponding id used 
            /// within the exported file.
            /// </summary>
            /// <value>The user fbs.</value>
            public System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyFileNode, SafetyApplication>> UsedUserFbs
            {
                get { return mUsedUserFbs; }
            }

            /// <summary>
            /// Gets all user function block libraries used in the project.
            /// </summary>
            /// <value>The user fb libs.</value>
            public System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafetyReferenceNode, Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling.UserFbLibrary>> UsedUserFbLibs
            {
                get { return mUsedUserFbLibs; }
            }

            /// <summary>
            /// Gets the used user function block ids.
            /// </summary>
            /// <value>The user fb unique ids.</value>
            public System.Collections.Generic.Dictionary<System.Guid, string> UsedUserFbIds
            {
                get { return mUsedUserFbIds; }
            }

            /// <summary>
            /// Gets the user function block library ids.
            /// </summary>
            /// <value>The user fb library unique ids.</value>
            public System.Collections.Generic.Dictionary<System.Guid, string> UsedUserFbLibIds
            {
                get { return mUsedUserFbLibIds; }
            }

            /// <summary>
            /// Gets the exported used user function block ids.
            /// </summary>
            /// <value>The used user fb ids in libs.</value>
            public System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, string>> UsedUserFbIdsinLibs
            {
                get { return mUsedUserFbIdsinLibs; }
            }

            /// <summary>
            /// Gets a value indicating whether multi setting should be added.
            /// </summary>
            /// <value><c>true</c> if add multi setting; otherwise, <c>false</c>.</value>
            public bool AddMultiSetting
            {
                get { return mAddMultiSetting; }
            }
            #endregion

            #region IDisposable
            /// <summary>
            /// Marks this instance as disposed.
            /// </summary>
            /// <param name="isDisposing"><c>true</c> if called from <see cref="Dispose()"/>; <c>false</c> if called from the finalizer.</param>
            protected virtual void Dispose(bool isDisposing)
            {
                mIsDisposed = true;
            }

            /// <summary>
            /// Releases this instance.
            /// </summary>
            public void Dispose()
            {
                this.Dispose(true);
                // The finalizer would only set the flag again, so it is suppressed once Dispose
                // has run.
                System.GC.SuppressFinalize(this);
            }
            #endregion
        }

        #region TargetSystem
        /// <summary>
        /// Initializes the multi setting.
        /// </summary>
        /// <param name="messages">Conversion messages.</param>
        /// <param name="export">Export.</param>
        private void InitializeMultiSetting(ConversionMessages messages, TwinCATExport export)
        {
            try
            {
                Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MultiSettingHandler multiHandler = mExportInfos.SafetyProjectNode.MultiSettingHandler;
                // A missing handler or an empty project list leaves export.MultiSetting unset, so
                // nothing about multi settings is written.
                if (multiHandler is null)
                    return;
                Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MultiSetting multiSetting = multiHandler.GetMultiSetting(false);
                if (multiSetting is null || multiSetting.ProjectDataList is null || !multiSetting.ProjectDataList.Any())
                    return;
                export.MultiSetting = new Tc3XmlMultiSetting(export);
                foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MsProjectData project in multiSetting.ProjectDataList)
                {
                    // Only projects with Id 2 or higher are exported; lower ids are skipped.
                    if (project.Id < 2)
                        continue;

                    Tc3XmlMsProjectData exportProject = new Tc3XmlMsProjectData(export.MultiSetting);
                    // The id is written in lower case, so ids that differ only by case end up the
                    // same in the export.
                    exportProject.Id = project.IdString.ToLower();
                    // The config returned here is disposed after the CRC is read, so it must not
                    // be kept beyond this block.
                    using (Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigHSafetyPLC targetSystemConfig = multiSetting.GetTargetSystemConfig(project, false))
                    {
                        if (targetSystemConfig != null)
                        {
                            // The CRC is computed before it is read, so the value reflects the
                            // current offline project.
                            targetSystemConfig.CalculateOfflineProjectCrc();
                            // A CRC of -40000 leaves ProjectCrc unset. Any other value, negative
                            // ones included, is reinterpreted as uint.
                            if (targetSystemConfig.OfflineProjectCRC != -40000)
                                exportProject.ProjectCrc = (uint)targetSystemConfig.OfflineProjectCRC;
                        }
                    }
                    if (project.TargetSystem != null)
                    {
                        exportProject.TargetSystem = new Tc3XmlMsTargetSystem(exportProject);
                        // The variant's target system points back to the base target system by id,
                        // and only when the base has an id.
                        if (export.TargetSystemConfiguration.IdSpecified)
                            exportProject.TargetSystem.BaseId = export.TargetSystemConfiguration.Id;
                        if (project.TargetSystem.SafeAddress.HasValue)
                            exportProject.TargetSystem.SafeAddress = (int)project.TargetSystem.SafeAddress.Value;
                        // Only positive object ids are resolved to an IO path; zero or an absent
                        // object id leaves IoPath unset.
                        if (project.TargetSystem.ObjectId.HasValue && project.TargetSystem.ObjectId.Value > 0)
                        {
                            exportProject.TargetSystem.IoPath = GetTargetSystemIoPath((int)project.TargetSystem.ObjectId.Value);
                        }
                    }
                    if (project.SafetyAliasDevices != null && project.SafetyAliasDevices.Any())
                    {
                        Tc3XmlMsAliasDevices xmlSads = new Tc3XmlMsAliasDevices(exportProject);
                        foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MsSafetyAliasDevice msSad in project.SafetyAliasDevices)
                        {
                            Tc3XmlMsSafetyAliasDevice xmlMsSad = new Tc3XmlMsSafetyAliasDevice(xmlSads);
                            if (msSad.SdsId.HasValue)
                            {
                                // The alias device is matched by SdsId through a linear search.
                                // FirstOrDefault on the key/value pairs returns a pair with null
                                // members when nothing matches, which is why both Key and Value
                                // are checked.
                                KeyValuePair<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice, AliasDevice> aliasDeviceToExport = mExportInfos.AliasDeviceToExport.FirstOrDefault((i) => i.Key.SdsId == msSad.SdsId.Value);
                                if (aliasDeviceToExport.Key != null && aliasDeviceToExport.Value != null && aliasDeviceToExport.Value.IdSpecified)
                                {
                                    xmlMsSad.BaseId = aliasDeviceToExport.Value.Id;
                                    // An IO path is resolved only when both the project-side and
                                    // the export-side device are safety alias devices; standard
                                    // alias devices get only a BaseId.
                                    if (msSad.ObjectId.HasValue &&
                                        aliasDeviceToExport.Key is Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice &&
                                        aliasDeviceToExport.Value is SafetyAliasDevice)
                                    {
                                        xmlMsSad.IoPath = GetIoPath((SafetyAliasDevice)aliasDeviceToExport.Value, (Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.SafetyAliasDevice)aliasDeviceToExport.Key, (int)msSad.ObjectId.Value);
                                    }
                                }
                            }
                            if (msSad.SafeAddress.HasValue)
                                xmlMsSad.SafeAddress = (int)msSad.SafeAddress.Value;
                            if (msSad.Watchdog.HasValue)
                                xmlMsSad.Watchdog = (ushort)msSad.Watchdog.Value;
                            if (msSad.CustomFsoeConnectionGuid.HasValue)
                                xmlMsSad.CustomFsoeConnectionGuid = msSad.CustomFsoeConnectionGuid.Value;
                            if (msSad.Parameters != null && msSad.Parameters.Any())
                            {
                                Tc3XmlMsSafeParameters xmlMsParams = new Tc3XmlMsSafeParameters(xmlMsSad);
                                foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MsSafeParameter msSafeParam in msSad.Parameters)
                                {
                                    Tc3XmlMsSafeParameter xmlParam = new Tc3XmlMsSafeParameter(xmlMsParams);
                                    if (!string.IsNullOrEmpty(msSafeParam.Name))
                                        xmlParam.Name = msSafeParam.Name;
                                    // This calls Value.ToString() directly, so a null Value throws
                                    // and aborts the whole multi setting export through the catch
                                    // below.
                                    if (!string.IsNullOrEmpty(msSafeParam.Value.ToString()))
                                        xmlParam.Value = msSafeParam.Value.ToString();
                                    xmlMsParams.Add(xmlParam);
                                }
                                xmlMsSad.SafeParameters = xmlMsParams;
                            }
                            xmlSads.Add(xmlMsSad);
                        }
                        exportProject.AliasDevices = xmlSads;
                    }
                    List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MsFbParameter> parameter = project.FbParameters();
                    if (parameter != null && parameter.Any())
                    {
                        Tc3XmlMsFbParameters fbParams = new Tc3XmlMsFbParameters(exportProject);
                        foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MsFbParameter fbParam in parameter)
                        {
                            Tc3XmlMsFbParameter fbp = new Tc3XmlMsFbParameter(fbParams);
                            // A function block parameter without a name is looked up among the
                            // parameter ports; a named one is looked up among the regular function
                            // block ports. In both cases the port id, function block id and
                            // application id must all match.
                            if (string.IsNullOrEmpty(fbParam.Name))
                            {
                                var fbParamPort = mExportInfos.FbParamPortToExport.FirstOrDefault(i => i.Key.Id == fbParam.PortId && i.Key.FbBase.Id == fbParam.FbId && i.Key.SafetyApplication.Id == fbParam.ApplicationId);
                                // A parameter whose port was not exported, or has no id, is
                                // skipped entirely instead of being written without a BaseId.
                                if (fbParamPort.Key == null || fbParamPort.Value == null || !fbParamPort.Value.IdSpecified)
                                    continue;
                                fbp.BaseId = fbParamPort.Value.Id;
                            }
                            else
                            {
                                var fbPort = mExportInfos.FbPortToExport.FirstOrDefault((i) => i.Key.Id == fbParam.PortId && i.Key.FbBase.Id == fbParam.FbId && i.Key.SafetyApplication.Id == fbParam.ApplicationId);
                                if (fbPort.Key == null || fbPort.Value == null || !fbPort.Value.IdSpecified)
                                    continue;
                                fbp.BaseId = fbPort.Value.Id;
                            }
                            if (!string.IsNullOrEmpty(fbParam.Name))
                                fbp.Name = fbParam.Name;
                            if (!string.IsNullOrEmpty(fbParam.Value))
                                fbp.Value = fbParam.Value;
                            fbParams.Add(fbp);
                        }
                        exportProject.FbParameters = fbParams;
                    }
                    if (!string.IsNullOrEmpty(project.Comment))
                        exportProject.Comment = project.Comment;
                    // A project entry is added even if it has no target system, alias devices or
                    // parameters, and then carries only its id and possibly the CRC.
                    export.MultiSetting.Add(exportProject);
                }
            }
            catch (System.Exception ex)
            {
                messages.AddMessage(ConversionMessageKind.Error, ex);
                // The Info message is added after the Error, so a failure always produces both
                // messages.
                messages.AddMessage(ConversionMessageKind.Info, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc3XmlExporter_InitializeReferences_References);
            }
        }

        /// <summary>
        /// Gets the target system io path.
        /// </summary>
        /// <returns>The target system io path.</returns>
        /// <param name="objectId">Object Id.</param>
        private string GetTargetSystemIoPath(int objectId)
        {
            string _Value = null;
            // The system manager is fetched outside the try block, so a failure here reaches the
            // caller, unlike a failure in the lookup.
            TCatSysManagerLib.ITcSysManager5 sysMan = mExportInfos.SafetyProjectNode.GetSysManagerHierarchy();
            try
            {
                // Any exception from the lookup or from reading the item, including a null item,
                // is swallowed, and the result stays null.
                TCatSysManagerLib.ITcSmTreeItem lookUpTreeItem = sysMan.LookupTreeItemById(0, objectId);
                if (lookUpTreeItem.ItemType == (int)TCatSysManagerLib.TREEITEMTYPES.TREEITEMTYPE_BOX && lookUpTreeItem.ItemSubType == 9099)
                {
                    _Value = lookUpTreeItem.PathName;
                }
            }
            catch
            {
            }
            return _Value;
        }
        #endregion
    }
}
