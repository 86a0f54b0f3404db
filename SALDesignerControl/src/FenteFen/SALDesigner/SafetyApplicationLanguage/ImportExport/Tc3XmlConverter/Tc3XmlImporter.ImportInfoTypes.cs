/*
 * Holds the bookkeeping an importer keeps while it turns deserialized exchange elements into
 * designer model objects. ImportInfos finds group and user function block records from ports by
 * walking up to the owning group or user FB and handing it to GetImportInfo. It also creates
 * shared state on first request and reuses it afterwards: global variable lists kept by name in
 * mGvlNameToGvl, the target system configuration, a build Project and a MultiSetting; those
 * accessors throw ObjectDisposedException once it is disposed. ImportInfo<T, U> pairs each
 * deserialized element with the object imported from it, plus a relative path and a name, and its
 * subclasses add data for each kind of element. Group and user FB records own the model store of
 * their imported SafetyApplication, dispose it along with themselves, and save their model as a
 * .sal or .ufb file below a project folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        #region Nested classes

        private partial class ImportInfos : IDisposable
        {
            /// <summary>
            /// Given the safety program's <paramref name="inPort"/> (used as input pin at a function block),
            /// gets the imported information for the group which contains the output port to which the specified
            /// <paramref name="inPort"/> is connected to.
            /// </summary>
            /// <param name="inPort">Safety program's port the group info is relevant for.</param>
            /// <returns>Imported information for the group.</returns>
            public GroupImportInfo GetGroupImportInfo(InPort inPort)
            {
                // A null port yields null instead of an exception; otherwise the port is followed
                // through its port collection, function block, network and application up to the
                // TwinSafeGroup, whose record GetImportInfo supplies.
                if (inPort == null)
                {
                    return null;
                }

                return GetImportInfo(inPort.Inports.FunctionBlock.Network.Application.TwinSafeGroup);
            }
            /// <summary>
            /// Given the safety program's <paramref name="outPort"/> (used as output pin at a function block),
            /// gets the imported information for the group the port is relevant for.
            /// </summary>
            /// <param name="outPort">Safety program's port the group info is relevant for.</param>
            /// <returns>Imported information for the group.</returns>
            public GroupImportInfo GetGroupImportInfo(OutPort outPort)
            {
                // Same walk as the InPort overload, but it starts from the port's Outports
                // collection; a null port yields null.
                if (outPort == null)
                {
                    return null;
                }

                return GetImportInfo(outPort.Outports.FunctionBlock.Network.Application.TwinSafeGroup);
            }
            /// <summary>
            /// Given the safety program's <paramref name="inPort"/> (used as input pin at a function block),
            /// gets the imported information for the user function block which contains the output port to which the
            /// specified <paramref name="inPort"/> is connected to.
            /// </summary>
            /// <param name="inPort">Safety program's port the group info is relevant for.</param>
            /// <returns>Imported information for the group.</returns>
            public UserFbImportInfo GetUserFbImportInfo(InPort inPort)
            {
                // Walks up to the application's UserFB rather than its group, so the result is the
                // user FB record, not the group record.
                if (inPort == null)
                {
                    return null;
                }

                return GetImportInfo(inPort.Inports.FunctionBlock.Network.Application.UserFB);
            }
            /// <summary>
            /// Given the safety program's <paramref name="outPort"/> (used as output pin at a function block),
            /// gets the imported information for the user function block the port is relevant for.
            /// </summary>
            /// <param name="outPort">Safety program's port the group info is relevant for.</param>
            /// <returns>Imported information for the group.</returns>
            public UserFbImportInfo GetUserFbImportInfo(OutPort outPort)
            {
                // Output-port counterpart of the InPort overload above; a null port yields null.
                if (outPort == null)
                {
                    return null;
                }

                return GetImportInfo(outPort.Outports.FunctionBlock.Network.Application.UserFB);
            }
            /// <summary>
            /// Given the safety program's <paramref name="groupPort"/> (used as port an alias device or the group.
            /// itself), gets the imported information for the group which contains those ports.
            /// </summary>
            public GroupImportInfo GetGroupImportInfo(GroupPort groupPort)
            {
                if (groupPort == null)
                {
                    return null;
                }
                // Group ports hang directly off the group through GroupPorts, so no function
                // block, network or application is involved in this lookup.
                return GetImportInfo(groupPort.GroupPorts.TwinSafeGroup);
            }
            /// <summary>
            /// Gets a global variable either identified by its name as it is shown in the graphical user interface
            /// ("GvlName.VarName") or, if not yet existing, creates it.
            /// </summary>
            /// <remarks>
            /// For performance reasons no checks are done concerning the validity of <paramref name="globalVariableSpecifier"/>.
            /// </remarks>
            /// <param name="globalVariableSpecifier">
            /// Specifies the global variable to return. Must be scoped with the name of the global variable list and
            /// the separator '.', e.g. gvlName.gvVariableName.
            /// </param>
            /// <returns>Global variable identified by <paramref name="globalVariableSpecifier"/> or <c>null</c>.</returns>
            internal GlobalVariable GetGlobalVariable(string globalVariableSpecifier)
            {
                // The disposal check comes before the argument check, so a disposed instance
                // throws even for blank input.
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (string.IsNullOrWhiteSpace(globalVariableSpecifier))
                {
                    return null;
                }

                // Splits on '.', drops empty pieces and trims each one. For example " Gvl1 . Var1
                // " gives "Gvl1" and "Var1", while "A.B.C" gives three parts and ".Var1" gives
                // one; both of those return null below.
                string[] parts = globalVariableSpecifier.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < parts.Length; i++)
                {
                    parts[i] = parts[i].Trim();
                }
                if (parts.Length != 2)
                {
                    return null;
                }
                // GetGvl creates a missing list, so this is null only when the first part is blank
                // after trimming, and an unknown list name still leads to a new list holding a new
                // variable.
                GlobalVariableList gvl = GetGvl(parts[0]);
                if (gvl == null)
                {
                    return null;
                }
                // The variable name must equal the trimmed second part exactly.
                GlobalVariable gv = gvl.FirstOrDefault(v => v.Name == parts[1]);
                if (gv == null)
                {
                    // perhaps we found a global variable which was not serialized completely
                    gv = new GlobalVariable(parts[1]);
                    // The new variable is stored in the list, so the next lookup with the same
                    // specifier finds it instead of creating another one.
                    gvl.Add(gv);
                }
                return gv;
            }
            /// <summary>
            /// Gets a global variable list either identified by its name or, if not yet existing, creates it.
            /// </summary>
            /// <param name="gvlName">Specifies the global variable list to return.</param>
            /// <returns>Global variable list identified by <paramref name="gvlName"/> or <c>null</c>.</returns>
            internal GlobalVariableList GetGvl(string gvlName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // A blank name returns null and creates nothing, so this method stores no list
                // under a blank key.
                if (string.IsNullOrWhiteSpace(gvlName))
                {
                    return null;
                }

                GlobalVariableList gvl = null;
                // The name is looked up as given, without trimming; a missing entry, or one stored
                // as null, leads to a new list.
                if (!mGvlNameToGvl.TryGetValue(gvlName, out gvl)
                    || gvl == null)
                {
                    gvl = new GlobalVariableList();
                    gvl.VariableContainerName = gvlName;
                    // The callback answers true every time, so whenever this list asks whether it
                    // may change, the answer is yes.
                    gvl.QueryCanChangeCallback = () => true;
                    // Storing the new list makes it the instance that every later call with this
                    // name returns.
                    mGvlNameToGvl.Add(gvlName, gvl);
                }
                return gvl;
            }

            internal IEnumerable<GlobalVariableList> GetGvls()
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // Yields every list stored so far, including those created as a side effect of
                // GetGlobalVariable.
                return mGvlNameToGvl.Values;
            }
            /// <summary>
            /// Retrieves the target system configuration information.
            /// </summary>
            /// <returns>Target system configuration.</returns>
            public TargetSystemConfigHSafetyPLCXml GetTargetSystemConfiguration()
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // Created on the first request and then reused, so every caller works on the same
                // configuration object.
                if (mTargetSystemConfiguration == null)
                {
                    mTargetSystemConfiguration = new TargetSystemConfigHSafetyPLCXml();
                }
                return mTargetSystemConfiguration;
            }
            /// <summary>
            /// Gets a <see cref="Project"/> instance which is being used for reading imported properties.
            /// </summary>
            /// <returns><see cref="Project"/> instance.</returns>
            public Project GetBuildProject()
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // Created once on first use; later calls return the same Project instance.
                if (mBuildProject == null)
                {
                    mBuildProject = new Project();
                }
                return mBuildProject;
            }

            public MultiSetting GetMultiSetting()
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (mMultiSetting == null)
                {
                    // On first use the MultiSetting is built around a fresh MultiSettingHandler,
                    // and that MultiSetting is cached for later calls.
                    MultiSettingHandler multiSettingHandler = new MultiSettingHandler();
                    mMultiSetting = new MultiSetting(multiSettingHandler);
                }
                return mMultiSetting;
            }
            #region IDisposable Members

            protected bool IsDisposed
            {
                get { return mIsDisposed; }
            }

            public void Dispose()
            {
                // Calls Dispose(true) and then suppresses finalization, following the usual
                // dispose pattern.
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            protected virtual void Dispose(bool isDisposing)
            {
                // The flag is set in finally, so it is set even if Clear throws, and a second
                // Dispose call then does nothing. When isDisposing is false, only the flag
                // changes.
                try
                {
                    if (!this.IsDisposed)
                    {
                        if (isDisposing)
                        {
                            Clear();
                        }
                    }
                }
                finally
                {
                    this.mIsDisposed = true;
                }
            }

            #endregion
        }
        /// <summary>
        /// Base record that pairs a deserialized element (T) with the model object created from it
        /// (U). RelativePath and Name are set only by subclass constructors, and ImportedObject can
        /// be set publicly; it starts as null except in GroupPortImportInfo.
        /// </summary>
        private class ImportInfo<T, U> : IDisposable where T : SerializationElement where U : class
        {
            private bool mIsDisposed;

            public T DeserializedElement
            {
                get;
                protected set;
            }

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
            protected ImportInfo(T deserializedElement)
            {
                DeserializedElement = deserializedElement;
            }

            #region IDisposable Members

            protected bool IsDisposed
            {
                get { return mIsDisposed; }
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            protected virtual void Dispose(bool isDisposing)
            {
                try
                {
                    if (!this.IsDisposed)
                    {
                        if (isDisposing)
                        {
                            // Only the references are dropped here. GroupImportInfo and
                            // UserFbImportInfo dispose their model store before reaching this
                            // point.
                            DeserializedElement = default(T);
                            ImportedObject = default(U);
                        }
                    }
                }
                finally
                {
                    // As in ImportInfos, the flag is set even if clearing throws, so a repeated
                    // call does nothing.
                    this.mIsDisposed = true;
                }
            }

            #endregion
        }
        /// <summary>
        /// Record for an alias device read from a file. The deserialized element type and the
        /// imported type share the name AliasDevice but come from different namespaces.
        /// </summary>
        private sealed class AliasDeviceImportInfo : ImportInfo<AliasDevice, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice>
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

            public TwinSafeGroup TwinSafeGroup
            {
                get 
                {
                    if (DeserializedElement == null)
                    {
                        return null;
                    }
                    // The owning group is read through the element's AliasDevices collection; once
                    // disposal has cleared the element, this yields null.
                    return DeserializedElement.AliasDevices.TwinSafeGroup;
                }
            }
            public AliasDeviceImportInfo(AliasDevice aliasDevice, string relativePath, int sdsId)
                : base(aliasDevice)
            {
                RelativePath = relativePath;
                // The name is the file name of the relative path without its folder or extension,
                // e.g. "Devices/Dev1.sds" gives "Dev1".
                Name = Path.GetFileNameWithoutExtension(RelativePath);
                SdsId = sdsId;
            }
        }

        private sealed class GroupImportInfo : ImportInfo<TwinSafeGroup, SafetyApplication>
        {
            public int OrderId
            {
                get
                {
                    // Returns 0 when the element is gone or carries no OrderId, so an unspecified
                    // order and an explicit 0 read the same.
                    if (DeserializedElement == null
                        || !DeserializedElement.OrderIdSpecified)
                    {
                        return 0;
                    }
                    return DeserializedElement.OrderId;
                }
            }
            public GroupImportInfo(TwinSafeGroup group, string groupName)
                : base(group)
            {
                // The group name serves as both folder and file name, so SaveModel writes group
                // "G1" to <project>/G1/G1.sal.
                RelativePath = groupName;
                Name = groupName;
            }

            ~GroupImportInfo()
            {
                // Finalizer path: Dispose(false) leaves the model store alone and only marks the
                // record disposed.
                Dispose(false);
            }

            internal void SaveModel(string projectFolderPath)
            {
                try
                {
                    // Any failure while saving is passed on to the caller.
                    string savedModelFilePath = Path.Combine(RelativePath, Name) 
                        + ".sal";
                    string savedModelAbsoluteFilePath = Path.Combine(projectFolderPath, savedModelFilePath);
                    SerializationResult serializationResult = new SerializationResult();

                    // Writes ImportedObject to the absolute path built from the project folder,
                    // the relative path and the name.
                    SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(serializationResult, ImportedObject, savedModelAbsoluteFilePath);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            #region IDisposable Members

            protected override void Dispose(bool isDisposing)
            {
                try
                {
                    if (!IsDisposed)
                    {
                        if (isDisposing)
                        {
                            // The imported SafetyApplication's store is disposed before the
                            // reference is cleared. base.Dispose runs in finally, so the record is
                            // marked disposed even if disposing the store throws.
                            if (ImportedObject != null)
                            {
                                // clean up ModelStore first
                                ImportedObject.Store.Dispose();
                                ImportedObject = null;
                            }
                        }
                    }
                }
                finally
                {
                    base.Dispose(isDisposing);
                }
            }

            #endregion
        }
        private sealed class UserFbImportInfo : ImportInfo<UserFB, SafetyApplication>
        {
            internal uint? CrcOfModelFile
            {
                get;
                set;
            }

            public UserFbImportInfo(UserFB userFB, string userFbName)
                : base(userFB)
            {
                // Every user FB shares the fixed folder "User FBs", so "MyFb" is saved to
                // <project>/User FBs/MyFb.ufb.
                RelativePath = "User FBs";
                Name = userFbName;
            }
            ~UserFbImportInfo()
            {
                // As in GroupImportInfo, the finalizer leaves the model store untouched.
                Dispose(false);
            }

            internal void SaveModel(string projectFolderPath)
            {
                try
                {
                    string savedModelFilePath = Path.Combine(RelativePath, Name)
                        + ".ufb";
                    string savedModelAbsoluteFilePath = Path.Combine(projectFolderPath, savedModelFilePath);
                    SerializationResult serializationResult = new SerializationResult();

                    SafetyApplicationLanguageSerializationHelper.Instance.SaveModel(serializationResult, ImportedObject, savedModelAbsoluteFilePath);
                    // calculate crc for new file
                    uint crc = 0;
                    // After saving, the file is opened again to read the checksum the serializer
                    // wrote into its root element.
                    using (FileStream fileStream = File.OpenRead(savedModelAbsoluteFilePath))
                    {
                        // Files of 5 bytes or fewer are skipped, which leaves CrcOfModelFile
                        // unchanged.
                        if (fileStream.Length > 5)
                        {
                            XmlReaderSettings settings = new XmlReaderSettings();
                            using (XmlReader reader = XmlReader.Create(fileStream, settings))
                            {
                                reader.Read(); // read xml tag
                                // Read lands on the first node, usually the XML declaration, and
                                // MoveToContent then moves on to the root element so that its
                                // attributes can be read.
                                reader.MoveToContent(); // read first element
                                string crcString = reader.GetAttribute("Crc");
                                // The Crc text is parsed by a helper that accepts hex or decimal;
                                // a missing or unparsable value leaves CrcOfModelFile as it was,
                                // which is null if it was never set.
                                if (crcString != null && Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(crcString, out crc))
                                {
                                    CrcOfModelFile = crc;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            protected override void Dispose(bool isDisposing)
            {
                try
                {
                    if (!IsDisposed)
                    {
                        if (isDisposing)
                        {
                            // Same order as GroupImportInfo: the store is disposed first, then the
                            // reference is cleared, and base disposal runs in finally.
                            if (ImportedObject != null)
                            {
                                // clean up ModelStore first
                                ImportedObject.Store.Dispose();
                                ImportedObject = null;
                            }
                        }
                    }
                }
                finally
                {
                    base.Dispose(isDisposing);
                }
            }
        }
        /// <summary>
        /// Network and function block records use their name as both RelativePath and Name and add
        /// nothing else.
        /// </summary>
        private sealed class NetworkImportInfo : ImportInfo<Network, FenteFen.SALDesigner.SafetyApplicationLanguage.Network>
        {
            public NetworkImportInfo(Network network, string networkName)
                : base(network)
            {
                RelativePath = networkName;
                Name = networkName;
            }
        }

        private sealed class FunctionBlockImportInfo : ImportInfo<FunctionBlockBase, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBase>
        {
            public FunctionBlockImportInfo(FunctionBlockBase functionBlock, string functionBlockName)
                : base(functionBlock)
            {
                RelativePath = functionBlockName;
                Name = functionBlockName;
            }
        }

        private sealed class FbParameterPortImportInfo : ImportInfo<FbParameterPort, ParameterPort>
        {

            public FbParameterPortImportInfo(FbParameterPort parameterPort)
                : base(parameterPort)
            {
                // Only the port name is taken; RelativePath stays null for parameter ports.
                Name = parameterPort.PortName;
            }
        }
        private sealed class InPortImportInfo : ImportInfo<InPort, FenteFen.SALDesigner.SafetyApplicationLanguage.InPort>
        {
            public bool DefaultVariableSpecified
            {
                // True when the element's alias was specified or when DefaultVariable has text, so
                // clearing DefaultVariable does not make this false while the element still has an
                // alias.
                get { return (DeserializedElement != null ? DeserializedElement.AliasSpecified : false) || !string.IsNullOrWhiteSpace(this.DefaultVariable); }
            }
            public string DefaultVariable
            {
                get;
                set;
            }
            public InPortImportInfo(InPort inPort) : base(inPort)
            {
                // Starts from the element's alias when one is specified; a null element or an
                // unspecified alias leaves it null.
                DefaultVariable = inPort != null && inPort.AliasSpecified ? inPort.Alias : null;
            }
        }
        private sealed class OutPortImportInfo : ImportInfo<OutPort, FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort>
        {
            public bool DefaultVariableSpecified
            {
                // Same rule as InPortImportInfo: an alias specified on the element, or non-blank
                // text in DefaultVariable.
                get { return (DeserializedElement != null ? DeserializedElement.AliasSpecified : false) || !string.IsNullOrWhiteSpace(this.DefaultVariable); }
            }
            public string DefaultVariable
            {
                get;
                set;
            }
            public OutPortImportInfo(OutPort outPort) : base(outPort)
            {
                DefaultVariable = outPort != null && outPort.AliasSpecified ? outPort.Alias : null;
            }
        }
        private sealed class GroupPortImportInfo : ImportInfo<GroupPort, System.Collections.Generic.List<TwinSAFEGroupAliasPort>>
        {
            public TwinSAFEGroupAliasPortType TwinSAFEGroupAliasPortType
            {
                get
                {
                    // The flags are tested in a fixed order and the first one that is set wins, so
                    // a port with both IsErrAck and IsFbErr maps to ErrAck.
                    if (DeserializedElement.IsRunStop)
                    {
                        return TwinSAFEGroupAliasPortType.RunStop;
                    }
                    if (DeserializedElement.IsErrAck)
                    {
                        return TwinSAFEGroupAliasPortType.ErrAck;
                    }
                    if (DeserializedElement.IsFbErr)
                    {
                        return TwinSAFEGroupAliasPortType.FbErr;
                    }
                    if (DeserializedElement.IsComErr)
                    {
                        return TwinSAFEGroupAliasPortType.ComErr;
                    }
                    if (DeserializedElement.IsOutErr)
                    {
                        return TwinSAFEGroupAliasPortType.OutErr;
                    }
                    if (DeserializedElement.IsComStartup)
                    {
                        return TwinSAFEGroupAliasPortType.ComStartup;
                    }
                    if (DeserializedElement.IsFbDeactive)
                    {
                        return TwinSAFEGroupAliasPortType.FbDeactive;
                    }
                    if (DeserializedElement.IsFbRun)
                    {
                        return TwinSAFEGroupAliasPortType.FbRun;
                    }
                    if (DeserializedElement.IsModuleFault)
                    {
                        return TwinSAFEGroupAliasPortType.ModuleFault;
                    }
                    if (DeserializedElement.IsOtherErr)
                    {
                        return TwinSAFEGroupAliasPortType.OtherErr;
                    }
                    if (DeserializedElement.IsInRun)
                    {
                        return TwinSAFEGroupAliasPortType.InRun;
                    }
                    // A port with none of the tested flags set throws, with its PortId formatted
                    // as eight hex digits, e.g. 0x0000002A.
                    throw new NotImplementedException(string.Format("Conversion from group's port with id '0x{0:X8}' to the internal group port type is not implemented yet.", DeserializedElement.PortId));
                }
            }
            public bool DefaultVariableSpecified
            {
                // Unlike the in and out port records, this depends only on DefaultVariable, whose
                // setter is internal.
                get { return !string.IsNullOrWhiteSpace(this.DefaultVariable); }
            }
            public string DefaultVariable
            {
                get;
                internal set;
            }
            public GroupPortImportInfo(GroupPort groupPort)
                : base(groupPort)
            {
                // Starts with an empty list, so alias ports can be added without a null check.
                ImportedObject = new System.Collections.Generic.List<TwinSAFEGroupAliasPort>();
            }
        }
        /// <summary>
        /// IAliasDeviceIO built from the values passed to the constructor, with no channel or alias
        /// device behind it. Its members are implemented explicitly, so they are reachable only
        /// through the interface.
        /// </summary>
        private class CustomizableProcessImageIO : IAliasDeviceIO
        {
            private string mName;
            private IoDirection mIoDirection;
            private IoSafetyType mIoSafetyType;
            private int mBitSize;
            private string mDataType;
            private int mBitOffsetData;
            private bool mIsSafeTimer;
            private bool mIsChannelsModuleFault;
            private bool mIsChannelsErrorAck;

            public CustomizableProcessImageIO(string name, IoDirection direction, IoSafetyType safetyType, 
                int bitSize, string dataType, int bitOffsData, bool isSafeTimer, bool isChannelsModuleFault, bool isChannelsErrorAck)
            {
                mName = name;
                mIoDirection = direction;
                mIoSafetyType = safetyType;
                mBitSize = bitSize;
                mDataType = dataType;
                mBitOffsetData = bitOffsData;
                mIsSafeTimer = isSafeTimer;
                mIsChannelsModuleFault = isChannelsModuleFault;
                mIsChannelsErrorAck = isChannelsErrorAck;
            }

            #region IAliasDeviceIO Members

            string IAliasDeviceIO.BaseName
            {
                // BaseName and Name read the same field, so renaming through Name also changes
                // BaseName.
                get { return mName; }
            }

            string IAliasDeviceIO.Name
            {
                get
                {
                    return mName;
                }
                set
                {
                    mName = value;
                }
            }

            bool IAliasDeviceIO.HasUserDefinedName
            {
                get { return true; }
            }

            IAliasDeviceChannel IAliasDeviceIO.Channel
            {
                get
                {
                    // Always null; any value assigned to Channel is discarded.
                    return null;
                }
                set
                {
                    return;
                }
            }

            IoDirection IAliasDeviceIO.Direction
            {
                get { return mIoDirection; }
            }

            IoSafetyType IAliasDeviceIO.SafetyType
            {
                get { return mIoSafetyType; }
            }

            int IAliasDeviceIO.BitSize
            {
                get { return mBitSize; }
            }

            bool IAliasDeviceIO.IsSigned
            {
                // Signedness and floating point are not stored; TcDataTypeConverter derives them
                // from the DataType string each time they are read.
                get { return Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.TcDataTypeConverter.IsSigned(((IAliasDeviceIO)this).DataType); }
            }

            bool IAliasDeviceIO.IsFloating
            {
                get { return Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.TcDataTypeConverter.IsFloating(((IAliasDeviceIO)this).DataType); }
            }

            string IAliasDeviceIO.DataType
            {
                get { return mDataType; }
            }

            int IAliasDeviceIO.FunctionId
            {
                // FunctionId 0, BitOffsMessage -1 and a null AliasDevice are fixed values for
                // every instance.
                get { return 0; }
            }

            int IAliasDeviceIO.BitOffsMessage
            {
                get { return -1; }
            }

            int IAliasDeviceIO.BitOffsData
            {
                get { return mBitOffsetData; }
            }

            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice IAliasDeviceIO.AliasDevice
            {
                get { return null; }
            }

            bool IAliasDeviceIO.IsSafeTimer
            {
                get { return mIsSafeTimer; }
            }

            bool IAliasDeviceIO.IsChannelsModuleFault
            {
                get { return mIsChannelsModuleFault; }
            }

            bool IAliasDeviceIO.IsChannelsErrorAck
            {
                get { return mIsChannelsErrorAck; }
            }

            #endregion
        }
        #endregion
    }
}
