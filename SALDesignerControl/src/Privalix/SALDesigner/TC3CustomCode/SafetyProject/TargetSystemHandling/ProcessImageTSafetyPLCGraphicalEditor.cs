/*
 * Builds the module-instance XML for one TwinSAFE group and returns it as a string. One XmlWriter
 * pass writes a fixed module header, the parameter definitions, the data areas and the parameter
 * values. Each definition registers a name, index and byte length on a coded parameter set. The
 * data-area loops record symbol offsets in four maps and add sizes to inherited fields, and the
 * value section reads both to set uncoded values, from which the CRC and the coded blocks follow.
 * Type declarations found in the data areas are gathered separately and spliced into the leading
 * DataTypes element after the text is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Project;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// This class overrides the ProcessImageTSafetyPLC class.
    /// </summary>
    internal class ProcessImageTSafetyPLCGraphicalEditor : ProcessImageTSafetyPLC
    {
        /// <summary>
        /// The safety DSL.
        /// </summary>
        private SafetyDsl mSafetyDsl;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="tscSafetyPLC">Target system configuration for the safetySPS system.</param>
        /// <param name="spn">The safety project node.</param>
        public ProcessImageTSafetyPLCGraphicalEditor(TargetSystemConfigTSafetyPLC tscSafetyPLC, SafetyProjectNode spn)
            : base(tscSafetyPLC, spn)
        {
            // Throws InvalidCastException if the project's application language is not a
            // SafetyDsl. Every later model lookup relies on this cast.
            mSafetyDsl = (SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;
        }

        /// <summary>
        /// Creates the TMI string for the given TwinSAFE group.
        /// </summary>
        /// <param name="e">Event arguments containing necessary information for the build process.</param>
        /// <param name="groupFolder">The user groups folder node.</param>
        /// <returns>The TMI string as XML.</returns>
        protected override string CreateTmiString_GroupInstance(EventArgs e, SafetyFolderNode groupFolder)
        {
            // The model, safe aliases and standard aliases are all taken for this one group
            // folder. Every data area and parameter value below describes only this group.
            var safetyApplication = mSafetyDsl.GetModel(groupFolder);
            // Only the safe alias devices of this group feed the SafetyInputs, SafetyOutputs and
            // both Misc areas, and their total count becomes NumberOfSafeConnections. The
            // collection is filtered and enumerated several times below, so each pass must see the
            // devices in the same order for the Misc symbols to line up with the safety symbols.
            var safeAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetSafetyAliasDevices(groupFolder);
            // The standard alias devices of this group are walked for the two standard data areas,
            // the DataType_n definitions, the element values and the NumberOfStandard counts. The
            // definition loops and the value loops rely on getting these devices in the same order
            // every time.
            var standardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.GetStandardAliasDevices(groupFolder);

            // don't include function blocks whoose MapDiag="no" and MapState="no"
            var fblocks = mSafetyDsl.AllFunctionBlocks.Where(fblock => (fblock.FunctionBlock.MapDiag && (mTscSafetyPLC.FbDiagnoseByteLength(fblock.FunctionBlock.GetDomainClass().Id) > 0)) || fblock.FunctionBlock.MapState).ToList();

            
            // Collects every group parameter's index, length and uncoded value. It produces both
            // the coded parameter blocks and the CRC.
            var codedParameters = new CodedGroupParameter(this.mSafetyProjectNode, groupFolder);
            
            // Separate coded sets holding only the element data types, which are filled in
            // parallel with the main set.
            var codedStandardInputElementsParameter = new CodedGroupStandardInputElementsParameter(this.mSafetyProjectNode, groupFolder);
            // Both element sets receive values only in the value section, under the short names
            // DataType_n. Each is written as its own coded parameter and its own coded value block
            // after the main set.
            var codedStandardOutputElementsParameter = new CodedGroupStandardOutputElementsParameter(this.mSafetyProjectNode, groupFolder);
            

            // Keyed by offset. The standard maps hold bit offsets and the safe maps hold byte
            // offsets, and the group port values below rely on that difference.
            var uncodedStandardInputsMap = new Dictionary<UInt32, AliasDevice>();
            // Filled while StandardOutputs is written. It is read by the ComErr, FbErr and OutErr
            // offset values when their port points at a standard alias device.
            var uncodedStandardOutputMap = new Dictionary<UInt32, AliasDevice>();
            // Filled while SafetyInputs is written. It is read by the ErrAck and Run offset values
            // when their port points at an alias device that is not a StandardAliasDevice.
            var uncodedSafePhysInputsMap = new Dictionary<UInt32, AliasDevice>();
            // Filled while SafetyOutputs is written. It is read by the ComErr, FbErr and OutErr
            // offsets for non-standard alias devices. The two Misc areas add nothing to any of the
            // four maps.
            var uncodedSafePhysOutputsMap = new Dictionary<UInt32, AliasDevice>();

            // Collects the XML declarations of the structured types used by symbols in the data
            // areas. These are spliced into the output only after the writer has closed, because
            // the set of types is known only once every area has been written.
            XmlDocument sTS_DataTypes = new XmlDocument();
            // Only the InnerXml of this root is copied into the output, so its own element name
            // never appears there. The output supplies its own DataTypes element as the
            // placeholder.
            XmlElement sTS_Root = sTS_DataTypes.CreateElement("DataTypes");
            // Appending the root makes it part of sTS_DataTypes. That document's
            // CreateDocumentFragment builds every fragment appended under the root, so the
            // fragments and the root share one owner document and need no import.
            sTS_DataTypes.AppendChild(sTS_Root);
            // Type names already declared. The first declaration seen for a name is the one kept,
            // and later ones with the same name are dropped, so two different declarations sharing
            // a name would keep only the first.
            SortedSet<String> sTS_DataTypeSet = new SortedSet<String>();

            // Receives the complete XML text. It is read only after the using block has disposed
            // the writer, which flushes any pending output into it.
            var stb = new StringBuilder();
            // Default settings, so the writer produces a declaration, which is rewritten after
            // loading.
            var xws = new XmlWriterSettings() {};

            // The whole XML is built in one pass. The data areas must come before the parameter
            // values because the area loops fill the size fields and the offset maps those values
            // read.
            using (var xw = XmlWriter.Create(stb, xws))
            {
                // The declaration written here becomes the first child of the reloaded document,
                // and its text is replaced at the end of the method.
                xw.WriteStartDocument();

                // Root element. The final splice finds it with SelectSingleNode by this exact
                // name, so renaming it here would make that lookup return null.
                xw.WriteStartElement("TcModuleInstance");

                    // This empty DataTypes element must stay the first child of TcModuleInstance.
                    // After writing, its InnerXml is replaced with the collected type declarations
                    // from sTS_DataTypes. If anything is written before it, the splice replaces
                    // the wrong element.
                    xw.WriteStartElement("DataTypes");
                    xw.WriteEndElement();

                    // The Module element holds everything after the DataTypes placeholder,
                    // including InstanceName, ParentOTCID and ParameterValues. It is closed just
                    // before the root at the end of the pass.
                    xw.WriteStartElement("Module");
                    xw.WriteAttributeString("GUID", "2DEE137E-A94B-422D-A119-FA2854E1EC89");
                    xw.WriteElementString("Name", "TwinSAFEGroup");
                    // The CLSID text repeats the module GUID written as an attribute above, and
                    // the class factory name is a fixed string.
                    xw.WriteStartElement("CLSID");
                    xw.WriteAttributeString("ClassFactory", "TcTwinSAFEGroup");
                    xw.WriteString("2DEE137E-A94B-422D-A119-FA2854E1EC89");
                    xw.WriteEndElement();
                    // A single fixed license entry is listed, the same for every group.
                    xw.WriteStartElement("Licenses");
                    xw.WriteStartElement("License");
                    xw.WriteElementString("LicenseId", "304D006A-8299-4560-AB79-438534B50288");
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    // Fixed module identity, interfaces and init sequence written the same way for
                    // every group.
                    xw.WriteElementString("InitSequence", "SO");

                    // One context with Id 1 is declared. Every data area below refers to it with
                    // ContextId 1, so adding or renumbering contexts would require those
                    // references to change as well.
                    xw.WriteStartElement("Contexts");
                    xw.WriteStartElement("Context");
                    xw.WriteElementString("Id", "1");
                    xw.WriteStartElement("ManualConfig");
                    // The context's task id comes from the target system configuration.
                    xw.WriteElementString("OTCID", mTscSafetyPLC.TaskId.ToString());
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteEndElement();

                    // Three fixed interfaces are listed, each given by a literal GUID and a type
                    // name. Nothing in this element depends on the group.
                    xw.WriteStartElement("Interfaces");
                    xw.WriteStartElement("Interface");
                    xw.WriteStartElement("Type");
                    xw.WriteAttributeString("GUID", "00000012-0000-0000-E000-000000000064");
                    xw.WriteString("ITComObject");
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteStartElement("Interface");
                    xw.WriteStartElement("Type");
                    xw.WriteAttributeString("GUID", "03000012-0000-0000-E000-000000000064");
                    xw.WriteString("ITcADI");
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteStartElement("Interface");
                    xw.WriteStartElement("Type");
                    xw.WriteAttributeString("GUID", "03000018-0000-0000-E000-000000000064");
                    xw.WriteString("ITcWatchSource");
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteEndElement();

                    // Each fixed parameter uses one number both as its PTCID and as the index
                    // handed to the coded set, together with its byte length: 4 for UDINT and 1
                    // for BOOL. Index and length must stay consistent with the type written.
                    Int32 xOffset = 0;
                    // The current parameter name doubles as the key for codedParameters. The value
                    // section must pass exactly the same string to SetUncodedValue that the
                    // definition passed when registering the index and length.
                    string localParameterName = string.Empty;
                    // Parameters holds every fixed and element definition. After them it also
                    // holds the coded parameter definitions of all three coded sets.
                    xw.WriteStartElement("Parameters");

                    // TraceLevelMax is the one fixed parameter never registered on
                    // codedParameters, so it stays out of the coded blocks and out of the CRC.
                    xw.WriteStartElement("Parameter");
                    // Hidden and read-only unless in debugging mode. The bool is lowercased to
                    // "true" or "false".
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteElementString("Name", "TraceLevelMax");
                    xw.WriteStartElement("BaseType");
                    // Its BaseType GUID is a literal, while every other parameter resolves its
                    // type GUID through mTcTypeDictionary.
                    xw.WriteAttributeString("GUID", @"8007AE3B-86BB-40F2-B385-EF87FCC239A4");
                    xw.WriteString("TcTraceLevel");
                    xw.WriteEndElement();
                    xw.WriteElementString("PTCID", "#x03002103");
                    xw.WriteEndElement();
                    
                    // ErrAckOffset starts the per-port triple: an Offset (UDINT, 4 bytes), a
                    // Connected flag and an IsStandard flag (BOOL, 1 byte each). The same
                    // three-parameter layout repeats for the Run, ComErr, FbErr and OutErr ports.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "ErrAckOffset";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        // Each block has its own braces so localDataTypeGuid and localDataType can
                        // be declared afresh. The GUID starts as Guid.Empty and is passed by ref
                        // so the dictionary lookup can fill it.
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);

                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        // The PTCID is written as a plain decimal number, unlike TraceLevelMax,
                        // which uses the #x form.
                        xOffset = 49;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        // Registers the name, index and byte length. The value is supplied later
                        // under the same name in ParameterValues.
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Connected flag for the ErrAck port. Its value is TRUE only when the group
                    // model has a port of the ErrAck type.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "ErrAckConnected";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 65;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // Standard flag for the ErrAck port, registered at index 81 with one byte.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "IsErrAckStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 81;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // RunOffset uses index 50, one above ErrAckOffset. Its Connected and
                    // IsStandard flags likewise use 66 and 82, one above the ErrAck flags.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "RunOffset";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 50;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Connected flag for the Run port, registered at index 66.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "RunConnected";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 66;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // Standard flag for the Run port, registered at index 82.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "IsRunStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 82;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // The ComErr triple uses indices 51, 67 and 83. In the value section its
                    // offset is looked up among outputs, unlike ErrAck and Run, which use inputs.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "ComErrOffset";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 51;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Connected flag for the ComErr port at index 67.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "ComErrConnected";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 67;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // Standard flag for the ComErr port at index 83.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "IsComErrStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 83;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // The FbErr triple uses indices 52, 68 and 84 and is also resolved against the
                    // output maps.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "FbErrOffset";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 52;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Connected flag for the FbErr port at index 68.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "FbErrConnected";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 68;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // Standard flag for the FbErr port at index 84.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "IsFbErrStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 84;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // The OutErr triple uses indices 53, 69 and 85 and is the last of the five
                    // port triples.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "OutErrOffset";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 53;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Connected flag for the OutErr port at index 69.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "OutErrConnected";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 69;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // Standard flag for the OutErr port at index 85.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "IsOutErrStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 85;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // The eight length parameters take the consecutive indices 17 to 24, each a
                    // UDINT of 4 bytes. Their values come from sizes summed while the data areas
                    // are written.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "StandardInputsLength";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 17;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Byte length of the StandardOutputs area, derived from the bits summed for
                    // standard outputs.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "StandardOutputsLength";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 18;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Byte length summed over the SafetyInputs symbols.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "SafetyInputsUncodedLength";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 19;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Byte length summed over the SafetyOutputs symbols.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "SafetyOutputsUncodedLength";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 20;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Byte length summed over the SafetyInputsMisc symbols. This depends on
                    // whether the debug or the release data type is used.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "SafetyInputsCodedLength";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 21;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Byte length summed over the SafetyOutputsMisc symbols, again dependent on
                    // the debugging mode.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "SafetyOutputsCodedLength";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 22;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Byte length of the group info struct. The value section computes it from
                    // GroupInfoTargetSystemDependent.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "TwinSAFEGroupInfoDataLength";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 23;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Byte length of all function block info symbols that belong to this group.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "FunctionBlockInfoDataLength";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 24;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Parameter");
                    // MapDiag and MapState stay visible and are read-only only outside debugging
                    // mode.
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    // The value is the group model's MapDiag flag. The same flag decides whether
                    // the Diag symbols appear in the group info area.
                    localParameterName = "MapDiag";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 25;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    // The value comes from the model's MapState flag. That flag also controls the
                    // State symbol and, together with MapDiag, whether the group info area is
                    // written at all.
                    localParameterName = "MapState";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "BOOL";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        // MapState sits at index 32 and MapDiag at 25. The element parameters take
                        // 28 and 29 in between.
                        xOffset = 32;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                    }
                    xw.WriteEndElement();

                    // The counts of typed standard input IOs and typed standard output IOs use
                    // indices 26 and 27.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "NumberOfStandardInputs";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 26;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Count of typed standard output IOs, registered at index 27 with 4 bytes.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "NumberOfStandardOutputs";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 27;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    {
                        // StandardInputElements is one parameter with one SubItem per typed
                        // standard input IO, named DataType_1, DataType_2 and so on.
                        xw.WriteStartElement("Parameter");
                        // Every DataType_n sub-item shares index 28 with a length of 1 byte, so
                        // the coded set receives one entry per element under the same index.
                        xOffset = 28;
                        xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                        xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                        xw.WriteElementString("Name", "StandardInputElements");
                        // i is the next element number. It is still 1 after the loops only when no
                        // IO matched, and that case triggers the placeholder below.
                        int i = 1;
                        foreach (StandardAliasDevice alias in standardAliasDevices)
                        {
                            // Numbering runs across all standard alias devices in order, counting
                            // only IOs with a data type. The value loop must use the same order
                            // and filter.
                            foreach (var io in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                            {
                                // SubItem elements carry only a name and a type. Their values are
                                // written later under StandardInputElements.DataType_n.
                                xw.WriteStartElement("SubItem");
                                xw.WriteElementString("Name", "DataType_" + i);
                                {
                                    Guid localDataTypeGuid = Guid.Empty;
                                    // The sub-item declaration is always SINT whatever the IO's
                                    // type. The IO's actual type goes into the value through
                                    // ConvertIoDataTypeStringToIntRepresentation.
                                    String localDataType = "SINT";
                                    mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                    xw.WriteStartElement("Type");
                                    xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                    xw.WriteString(localDataType);
                                    xw.WriteEndElement();
                                }
                                xw.WriteEndElement();
                                // The dotted name ties the sub-item to its value entry in the main
                                // coded set.
                                localParameterName = "StandardInputElements.DataType_" + i;
                                codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                                i++;
                            }
                        }
                        // With no typed inputs, one DataType_1 sub-item is written so the
                        // parameter never has zero elements. The value section writes BIT for it.
                        if (i == 1)
                        {
                            xw.WriteStartElement("SubItem");
                            xw.WriteElementString("Name", "DataType_" + i);
                            {
                                Guid localDataTypeGuid = Guid.Empty;
                                String localDataType = "SINT";
                                mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                xw.WriteStartElement("Type");
                                xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                xw.WriteString(localDataType);
                                xw.WriteEndElement();
                            }
                            xw.WriteEndElement();
                            localParameterName = "StandardInputElements.DataType_" + i;
                            codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                        }
                        // Here the PTCID follows the sub-items, whereas the fixed parameters write
                        // it right after BaseType.
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        xw.WriteEndElement();

                        xw.WriteStartElement("Parameter");
                        // Output elements use index 29. The numbering restarts at 1 independently
                        // of the inputs.
                        xOffset = 29;
                        xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                        xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                        xw.WriteElementString("Name", "StandardOutputElements");
                        // Reset for the output elements. For example, three typed inputs and two
                        // typed outputs give DataType_1 to DataType_3 for inputs and DataType_1 to
                        // DataType_2 for outputs.
                        i = 1;
                        foreach (StandardAliasDevice alias in standardAliasDevices)
                        {
                            // This is the input filter with the direction swapped. The output
                            // value loop must use exactly this filter and order.
                            foreach (var io in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                            {
                                xw.WriteStartElement("SubItem");
                                xw.WriteElementString("Name", "DataType_" + i);
                                {
                                    Guid localDataTypeGuid = Guid.Empty;
                                    String localDataType = "SINT";
                                    mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                    xw.WriteStartElement("Type");
                                    xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                    xw.WriteString(localDataType);
                                    xw.WriteEndElement();
                                }
                                xw.WriteEndElement();
                                // Each output sub-item is registered in the main coded set under
                                // its dotted name, sharing index 29.
                                localParameterName = "StandardOutputElements.DataType_" + i;
                                codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                                i++;
                            }
                        }
                        // Placeholder for an empty output list, matched by the BIT value written
                        // later.
                        if (i == 1)
                        {
                            xw.WriteStartElement("SubItem");
                            xw.WriteElementString("Name", "DataType_" + i);
                            {
                                Guid localDataTypeGuid = Guid.Empty;
                                String localDataType = "SINT";
                                mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                xw.WriteStartElement("Type");
                                xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                xw.WriteString(localDataType);
                                xw.WriteEndElement();
                            }
                            xw.WriteEndElement();
                            localParameterName = "StandardOutputElements.DataType_" + i;
                            codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 1);
                        }
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        xw.WriteEndElement();
                    }

                    // NumberOfSafeConnections sits at index 33 and is filled from the count of
                    // safe alias devices.
                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    localParameterName = "NumberOfSafeConnections";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 33;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Parameter");
                    xw.WriteAttributeString("HideParameter", (!mDebuggingMode).ToString().ToLower());
                    xw.WriteAttributeString("ReadOnly", (!mDebuggingMode).ToString().ToLower());
                    // CRC at index 35 is registered with 4 bytes like the other UDINT parameters.
                    // Its value is computed from the coded set rather than set on it.
                    localParameterName = "CRC";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        Guid localDataTypeGuid = Guid.Empty;
                        String localDataType = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                        xw.WriteStartElement("BaseType");
                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                        xw.WriteString(localDataType);
                        xw.WriteEndElement();
                        xOffset = 35;
                        xw.WriteElementString("PTCID", xOffset.ToString());
                        codedParameters.SetIndexAndDataTypeByteLength(localParameterName, xOffset, 4);
                    }
                    xw.WriteEndElement();

                    // Writes the coded form of the main parameter set. Every name registered above
                    // is part of it.
                    WriteCodedParameters(xw, codedParameters);

                    // The element sets get their own parameter names with fixed indices 116 and
                    // 117.
                    WriteCodedParameters(xw, codedStandardInputElementsParameter, "CodedParameters_StandardInputElements", 116);
                    // The output element set is written as its own coded parameter with index 117.
                    WriteCodedParameters(xw, codedStandardOutputElementsParameter, "CodedParameters_StandardOutputElements", 117);

                    // Closes Parameters. The coded parameter definitions above are its last
                    // children.
                    xw.WriteEndElement();

                    // Up to eight data areas follow, numbered 1 to 8 by fixed AreaNo values. A
                    // skipped area leaves a gap instead of renumbering the rest.
                    xw.WriteStartElement("DataAreas");

                    // Both standard areas are skipped when the group has no standard alias
                    // devices. Each area additionally requires at least one alias device with an
                    // IO in that direction.
                    if (standardAliasDevices.Any())
                    {
                        // Only alias devices with at least one input IO take part, and their IO
                        // data type need not be set. Unlike the element filter, this means a
                        // device with only untyped inputs gets a symbol but no DataType_n element.
                        if (standardAliasDevices.Count(alias => alias.IOs.Count(io => io.Direction == IoDirection.In) > 0) > 0)
                        {
                            // Area 1 is of type InputDst and holds one symbol per qualifying
                            // standard alias device.
                            xw.WriteStartElement("DataArea");

                            xw.WriteStartElement("AreaNo");
                            xw.WriteAttributeString("AreaType", "InputDst");
                            xw.WriteString("1");
                            xw.WriteEndElement();

                            xw.WriteElementString("Name", "StandardInputs");

                            xw.WriteElementString("ContextId", "1");


                            // Bit counter local to this area. It starts at 0 on each call.
                            UInt32 stInputOffs = 0;
                            UInt32 bitSize;

                            // Offsets in this area are counted in bits, unlike the safety areas,
                            // which count bytes.
                            foreach (StandardAliasDevice alias in standardAliasDevices.Where(alias => alias.IOs.Count(io => io.Direction == IoDirection.In) > 0))
                            {
                                // Generic Profisafe and FSoE master devices count dimensions ×
                                // element bit size using the regular parameter-definition
                                // conversion. For example, 2 × 3 × 1 × 8 = 48 bits. All other
                                // devices use the TcPlc30 size of their data type.
                                if ((alias.Type.SubType != SafetyAliasDeviceSubType.GenericProfisafe && alias.Type.SubType != SafetyAliasDeviceSubType.GenericFSOEMaster))
                                {
                                    // Accumulated into an instance field. The matching length
                                    // parameter value reads it later in this method.
                                    mBitSize_StandardInput_Group += (alias.DataType as StandardAliasDeviceDataType).GetBitSize(DataTypeConversionTarget.TcPlc30);
                                }
                                else
                                {
                                    UInt32 aliasDevSize = alias.NumberOfElementsDim1 *
                                                            alias.NumberOfElementsDim2 *
                                                            alias.NumberOfElementsDim3 *
                                                            (alias.DataType as StandardAliasDeviceDataType).GetBitSize(DataTypeConversionTarget.TcPlcTwinSafeParameterDefinitionRegular);

                                    mBitSize_StandardInput_Group += aliasDevSize;
                                }

                                // Symbols are named after the alias device SdsId, so two devices
                                // with the same SdsId would produce symbols with the same name.
                                xw.WriteStartElement("Symbol");
                                xw.WriteElementString("Name", "Standard In Var " + alias.SdsId);

                                // Everything from the XML name to the offset advance sits in one
                                // try. Any exception inside is therefore replaced by an
                                // ArgumentException, and its original type and message are lost.
                                try
                                {
                                    // When no XML name exists for TcPlc30, the symbol keeps only
                                    // its Name: no BaseType, no BitOffs, no map entry and no
                                    // offset advance, although its size was already added to the
                                    // group length. A port pointing at such a device then finds no
                                    // map entry, and its First call throws.
                                    if (alias.DataType.CanGetXmlName(DataTypeConversionTarget.TcPlc30))
                                    {
                                        Guid localDataTypeGuid = Guid.Empty;
                                        // The XML name also serves as the key for removing
                                        // duplicate type declarations.
                                        String localDataType = alias.DataType.GetXmlName(DataTypeConversionTarget.TcPlc30, mTcTypeDictionary);

                                        if (alias.DataType.CanGetXmlDecl(DataTypeConversionTarget.TcPlc30))
                                        {
                                            // The fragment is created from sTS_DataTypes, so it
                                            // can be appended under sTS_Root without importing.
                                            var dataTypeFragment = sTS_DataTypes.CreateDocumentFragment();
                                            // Assigning InnerXml parses the declaration, so
                                            // malformed XML throws here. The throw is caught below
                                            // and reported with the alias SdsId.
                                            dataTypeFragment.InnerXml = alias.DataType.GetXmlDecl(DataTypeConversionTarget.TcPlc30, mTcTypeDictionary);
                                            // The SortedSet is used only as a name set. Its
                                            // ordering plays no part, only membership does.
                                            if (!sTS_DataTypeSet.Contains(localDataType))
                                            {
                                                sTS_DataTypeSet.Add(localDataType);
                                                sTS_Root.AppendChild(dataTypeFragment);
                                            }
                                            // Types declared in DataTypes are referenced by name
                                            // only, without a GUID attribute.
                                            xw.WriteElementString("BaseType", localDataType);
                                        }
                                        else
                                        {
                                            // Types without a declaration get their GUID from
                                            // mTcTypeDictionary and are written with it.
                                            mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                            xw.WriteStartElement("BaseType");
                                            xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                            xw.WriteString(localDataType);
                                            xw.WriteEndElement();
                                        }

                                        // The symbol width uses the TcPlc30 target. For the
                                        // generic subtypes, the group size above uses the
                                        // parameter-definition conversion with dimensions, so the
                                        // layout and the length can differ for those devices.
                                        bitSize = alias.DataType.GetBitSize(DataTypeConversionTarget.TcPlc30);

                                        // 8, 16 and 32-bit types start on a byte boundary, and
                                        // other sizes are packed bit by bit. For example, offset 3
                                        // with a 16-bit type moves to 8, writes BitOffs 8, and
                                        // leaves the next offset at 24.
                                        switch (bitSize)
                                        {
                                            // Only sizes of exactly 8, 16 or 32 bits are aligned,
                                            // and any other width keeps the current offset. For
                                            // example, after 1-bit symbols at 0, 1 and 2 the
                                            // offset is 3, and the next 1-bit symbol is placed at
                                            // 3.
                                            case 8:
                                            case 16:
                                            case 32:
                                                if ((stInputOffs % 8) > 0)
                                                {
                                                    stInputOffs = stInputOffs + 8U - (stInputOffs % 8U);
                                                }
                                                break;
                                            default:
                                                break;
                                        }

                                        // The map is keyed by the bit offset after alignment. Two
                                        // alias devices reaching the same offset make Add throw,
                                        // and that is reported through the catch below.
                                        uncodedStandardInputsMap.Add(stInputOffs, alias);

                                        // BitOffs is written after alignment, so the symbol
                                        // position is the aligned offset.
                                        xw.WriteElementString("BitOffs", stInputOffs.ToString());
                                        // The counter advances by the full bit size. The standard
                                        // areas do no rounding to bytes.
                                        stInputOffs += bitSize;
                                    }
                                }
                                catch
                                {
                                    // Every failure for this alias device, including duplicate map
                                    // keys, is reported as ArgumentException naming its SdsId.
                                    throw new ArgumentException("ProcessImageSafetyPLC - DataArea - StandardInputs - Alias Device - " + alias.SdsId + ".");
                                }

                                // Closes the Symbol element whether or not a type and an offset
                                // were written.
                                xw.WriteEndElement();
                            }

                            // Closes area 1.
                            xw.WriteEndElement();
                        }

                        // Output area condition: at least one standard alias device with at least
                        // one output IO, whether or not that IO has a data type.
                        if (standardAliasDevices.Count(alias => alias.IOs.Count(io => io.Direction == IoDirection.Out) > 0) > 0)
                        {
                            // Area 2 is of type OutputSrc and holds one symbol per qualifying
                            // standard alias device.
                            xw.WriteStartElement("DataArea");

                            xw.WriteStartElement("AreaNo");
                            xw.WriteAttributeString("AreaType", "OutputSrc");
                            xw.WriteString("2");
                            xw.WriteEndElement();

                            xw.WriteElementString("Name", "StandardOutputs");

                            xw.WriteElementString("ContextId", "1");


                            // Bit counter for the output area, independent of the input counter
                            // and starting at 0.
                            UInt32 stOutputOffs = 0;
                            UInt32 bitSize;

                            foreach (StandardAliasDevice alias in standardAliasDevices.Where(alias => alias.IOs.Count(io => io.Direction == IoDirection.Out) > 0))
                            {
                                // Output size always uses the TcPlc30Output conversion. Unlike
                                // inputs, the generic subtypes get no dimension product.
                                mBitSize_StandardOutput_Group += (alias.DataType as StandardAliasDeviceDataType).GetBitSize(DataTypeConversionTarget.TcPlc30Output);

                                // Output symbols are named after the SdsId with the prefix
                                // Standard Out Var.
                                xw.WriteStartElement("Symbol");
                                xw.WriteElementString("Name", "Standard Out Var " + alias.SdsId);

                                try
                                {
                                    // Without an XML name for TcPlc30Output the symbol gets no
                                    // type and no offset, and the device stays out of the output
                                    // map.
                                    if (alias.DataType.CanGetXmlName(DataTypeConversionTarget.TcPlc30Output))
                                    {
                                        Guid localDataTypeGuid = Guid.Empty;
                                        String localDataType = alias.DataType.GetXmlName(DataTypeConversionTarget.TcPlc30Output, mTcTypeDictionary);

                                        if (alias.DataType.CanGetXmlDecl(DataTypeConversionTarget.TcPlc30Output))
                                        {
                                            var dataTypeFragment = sTS_DataTypes.CreateDocumentFragment();
                                            // Malformed declaration XML throws here and is
                                            // reported with the alias SdsId by the catch below.
                                            dataTypeFragment.InnerXml = alias.DataType.GetXmlDecl(DataTypeConversionTarget.TcPlc30Output, mTcTypeDictionary);
                                            if (!sTS_DataTypeSet.Contains(localDataType))
                                            {
                                                sTS_DataTypeSet.Add(localDataType);
                                                sTS_Root.AppendChild(dataTypeFragment);
                                            }
                                            xw.WriteElementString("BaseType", localDataType);
                                        }
                                        else
                                        {
                                            mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                            xw.WriteStartElement("BaseType");
                                            xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                            xw.WriteString(localDataType);
                                            xw.WriteEndElement();
                                        }

                                        // Uses the same TcPlc30Output target as the group size
                                        // added above.
                                        bitSize = alias.DataType.GetBitSize(DataTypeConversionTarget.TcPlc30Output);

                                        switch (bitSize)
                                        {
                                            case 8:
                                            case 16:
                                            case 32:
                                                // Same bit alignment as the standard inputs. For
                                                // example, offset 5 with an 8-bit type moves to 8.
                                                if ((stOutputOffs % 8) > 0)
                                                {
                                                    stOutputOffs = stOutputOffs + 8U - (stOutputOffs % 8U);
                                                }
                                                break;
                                            default:
                                                break;
                                        }

                                        // Keyed by the aligned bit offset. A duplicate offset
                                        // makes Add throw, which is reported through the catch
                                        // below.
                                        uncodedStandardOutputMap.Add(stOutputOffs, alias);
                                        xw.WriteElementString("BitOffs", stOutputOffs.ToString());
                                        // Advances by the full bit size without rounding to bytes.
                                        stOutputOffs += bitSize;
                                    }
                                }
                                catch
                                {
                                    throw new ArgumentException("ProcessImageSafetyPLC - DataArea - StandardOutputs - Alias Device - " + alias.SdsId + ".");
                                }

                                xw.WriteEndElement();
                            }

                            // Closes area 2.
                            xw.WriteEndElement();
                        }
                    }

                    // The group info area exists only if diagnosis or state is mapped and the
                    // target supports group info data. With MapDiag but no diag support, the area
                    // can contain only the State symbol or be empty.
                    if (safetyApplication.MapDiag || safetyApplication.MapState)
                    {
                        // When the target does not support group info data, the area is left out
                        // even if MapDiag or MapState is set. The MapDiag and MapState parameter
                        // values are written in either case.
                        if (mTscSafetyPLC.GroupInfoDataSupported)
                        {
                            // Area 3 is of type OutputSrc, and its symbols carry no BitOffs
                            // element.
                            xw.WriteStartElement("DataArea");

                            xw.WriteStartElement("AreaNo");
                            xw.WriteAttributeString("AreaType", "OutputSrc");
                            xw.WriteString("3");
                            xw.WriteEndElement();

                            xw.WriteElementString("Name", "TwinSAFE Group Info Data");

                            xw.WriteElementString("ContextId", "1");

                            // Diag, Diag Info C1 and Diag Info C2 are written in this order,
                            // before State. The symbol order defines the area layout.
                            if (safetyApplication.MapDiag && mTscSafetyPLC.GroupInfoDiagSupported)
                            {
                                // Diag is a UINT symbol without the CreateSymbol attribute. The
                                // two USINT Diag Info symbols that follow set CreateSymbol to
                                // true.
                                xw.WriteStartElement("Symbol");
                                
                                xw.WriteElementString("Name", "Diag");
                                {
                                    Guid localDataTypeGuid = Guid.Empty;
                                    String localDataType = "UINT";
                                    mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                    xw.WriteStartElement("BaseType");
                                    xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                    xw.WriteString(localDataType);
                                    xw.WriteEndElement();
                                }
                                xw.WriteEndElement();

                                // Diag Info C1 is a one-byte USINT symbol that is written only
                                // together with Diag.
                                xw.WriteStartElement("Symbol");
                                xw.WriteAttributeString("CreateSymbol","true");
                                xw.WriteElementString("Name", "Diag Info C1");
                                {
                                    Guid localDataTypeGuid = Guid.Empty;
                                    String localDataType = "USINT";
                                    mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                    xw.WriteStartElement("BaseType");
                                    xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                    xw.WriteString(localDataType);
                                    xw.WriteEndElement();
                                }
                                xw.WriteEndElement();

                                // Diag Info C2 follows C1 with the same type and attribute.
                                xw.WriteStartElement("Symbol");
                                xw.WriteAttributeString("CreateSymbol","true");
                                xw.WriteElementString("Name", "Diag Info C2");
                                {
                                    Guid localDataTypeGuid = Guid.Empty;
                                    String localDataType = "USINT";
                                    mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                    xw.WriteStartElement("BaseType");
                                    xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                    xw.WriteString(localDataType);
                                    xw.WriteEndElement();
                                }
                                xw.WriteEndElement();
                            }

                            // State depends only on MapState and not on GroupInfoDiagSupported, so
                            // it can appear alone in the area.
                            if (safetyApplication.MapState)
                            {
                                xw.WriteStartElement("Symbol");

                                xw.WriteElementString("Name", "State");
                                {
                                    Guid localDataTypeGuid = Guid.Empty;
                                    String localDataType = "UINT";
                                    mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                    xw.WriteStartElement("BaseType");
                                    xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                    xw.WriteString(localDataType);
                                    xw.WriteEndElement();
                                }
                                xw.WriteEndElement();
                            }

                            // Closes area 3.
                            xw.WriteEndElement();
                        }
                    }

                    // The Function Block Info Data area is written only when at least one filtered
                    // function block belongs to this group and the target supports FB info data.
                    // An empty area is never emitted.
                    if (fblocks.Count(fb => mSafetyDsl.GetModelName(fb.Network.SafetyApplication) == groupFolder.GetRelationalName()) > 0 &&
                        mTscSafetyPLC.FBInfoDataSupported)
                    {
                        // Area 4 is of type OutputSrc, with one symbol per filtered function block
                        // of this group.
                        xw.WriteStartElement("DataArea");

                        xw.WriteStartElement("AreaNo");
                        xw.WriteAttributeString("AreaType", "OutputSrc");
                        xw.WriteString("4");
                        xw.WriteEndElement();

                        xw.WriteElementString("Name", "Function Block Info Data");

                        xw.WriteElementString("ContextId", "1");

                        // The same group filter as the condition above, so every block iterated
                        // here produces one symbol.
                        foreach (FunctionBlockWrapper fb in fblocks.Where(fb => mSafetyDsl.GetModelName(fb.Network.SafetyApplication) == groupFolder.GetRelationalName()))
                        {
                            xw.WriteStartElement("Symbol");

                            // The name joins the network name, the block instance name and the
                            // suffix Info Data. Equal instance names in different networks
                            // therefore give different symbol names as long as the network names
                            // differ.
                            xw.WriteElementString("Name", fb.Network.NetworkName + "." + fb.FunctionBlock.InstanceName + " Info Data");

                            try
                            {
                                // When the info type has no XML name for this target, the symbol
                                // is written with only its name and no BaseType.
                                var fBlockInfo = new FbInfoTargetSystemDependent(fb.FunctionBlock, mTscSafetyPLC);
                                
                                // The info type depends on both the block and the target
                                // configuration. It uses the TcPlcTwinSafeInfoVar target, which
                                // the FunctionBlockInfoDataLength value also uses.
                                if (fBlockInfo.CanGetXmlName(DataTypeConversionTarget.TcPlcTwinSafeInfoVar))
                                {
                                    Guid localDataTypeGuid = Guid.Empty;
                                    String localDataType = fBlockInfo.GetXmlName(DataTypeConversionTarget.TcPlcTwinSafeInfoVar, mTcTypeDictionary);

                                    if (fBlockInfo.CanGetXmlDecl(DataTypeConversionTarget.TcPlcTwinSafeInfoVar))
                                    {
                                        var dataTypeFragment = sTS_DataTypes.CreateDocumentFragment();
                                        // Declarations are kept only once per name, so several
                                        // blocks sharing an info type add it to DataTypes once.
                                        dataTypeFragment.InnerXml = fBlockInfo.GetXmlDecl(DataTypeConversionTarget.TcPlcTwinSafeInfoVar, mTcTypeDictionary);
                                        if (!sTS_DataTypeSet.Contains(localDataType))
                                        {
                                            sTS_DataTypeSet.Add(localDataType);
                                            sTS_Root.AppendChild(dataTypeFragment);
                                        }
                                        xw.WriteElementString("BaseType", localDataType);
                                    }
                                    else
                                    {
                                        mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                        xw.WriteStartElement("BaseType");
                                        xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                        xw.WriteString(localDataType);
                                        xw.WriteEndElement();
                                    }
                                }
                            }
                            catch
                            {
                                // Any failure while building the type, including malformed
                                // declaration XML from InnerXml, is reported as this
                                // ArgumentException without the block name.
                                throw new ArgumentException("ProcessImageSafetyPLCGraphicalEditor - DataArea - FBInfoData");
                            }


                            // Closes the symbol. No BitOffs is written in this area.
                            xw.WriteEndElement();
                        }

                        // Closes area 4.
                        xw.WriteEndElement();
                    }

                    // With no safe alias devices, areas 5 to 8 are all skipped. The safe maps then
                    // stay empty, so no port offset can be resolved from them.
                    if (safeAliasDevices.Any())
                    {
                        // Only safe alias devices with an input IO that has a safety type flag and
                        // a non-blank data type produce SafetyInputs symbols. The same filter
                        // selects SafetyInputsMisc below, so both areas list the same devices in
                        // the same order.
                        if (safeAliasDevices.Count(alias => alias.IOs.Count(io =>
                                                                            io.Direction == IoDirection.In &&
                                                                            (io.SafetyType &
                                                                             IoSafetyType.SafetyAny) != 0 &&
                                                                            !string.IsNullOrWhiteSpace(io.DataType)) > 0) > 0)
                        {
                            // Area 5 is of type Standard and lists one symbol per safe alias
                            // device that has a typed, safety-flagged input IO.
                            xw.WriteStartElement("DataArea");

                            xw.WriteStartElement("AreaNo");
                            xw.WriteAttributeString("AreaType", "Standard");
                            xw.WriteString("5");
                            xw.WriteEndElement();

                            xw.WriteElementString("Name", "SafetyInputs");

                            xw.WriteElementString("ContextId", "1");

                            // siInputOffs counts bytes, unlike the bit counters of the standard
                            // areas.
                            UInt32 siInputOffs = 0;
                            UInt32 bitSize;

                            foreach (SafetyAliasDevice alias in safeAliasDevices.Where(
                                alias => alias.IOs.Count(io =>
                                                        io.Direction == IoDirection.In &&
                                                        (io.SafetyType &
                                                            IoSafetyType.SafetyAny) != 0 &&
                                                        !string.IsNullOrWhiteSpace(io.DataType)) > 0))
                            {
                                // The device's own data type serves for size, name and
                                // declaration, all through the TcPlc30Defs_SfString target.
                                var dt = alias.DataType;

                                // The size is added before the try and whether or not an XML name
                                // exists. A device without a name still counts toward
                                // SafetyInputsUncodedLength.
                                if (dt.CanGetBitSize(DataTypeConversionTarget.TcPlc30Defs_SfString))
                                {
                                    // Rounded per device. For example, 12 bits adds 2 bytes, so
                                    // the total can exceed the rounded sum of all bits.
                                    mByteSize_SafetyInputsUncoded_Group += (dt.GetBitSize(DataTypeConversionTarget.TcPlc30Defs_SfString) + 7) / 8;
                                }

                                xw.WriteStartElement("Symbol");
                                // Safety symbols are named by alias.Name, whereas the error
                                // messages use the SdsId.
                                xw.WriteElementString("Name", alias.Name);

                                try
                                {
                                    // Without an XML name the symbol has no type, no BitOffs and
                                    // no map entry, and the byte counter does not move.
                                    if (dt.CanGetXmlName(DataTypeConversionTarget.TcPlc30Defs_SfString))
                                    {
                                        Guid localDataTypeGuid = Guid.Empty;
                                        String localDataType = dt.GetXmlName(DataTypeConversionTarget.TcPlc30Defs_SfString, mTcTypeDictionary);

                                        if (dt.CanGetXmlDecl(DataTypeConversionTarget.TcPlc30Defs_SfString))
                                        {
                                            var dataTypeFragment = sTS_DataTypes.CreateDocumentFragment();
                                            dataTypeFragment.InnerXml = dt.GetXmlDecl(DataTypeConversionTarget.TcPlc30Defs_SfString, mTcTypeDictionary);
                                            if (!sTS_DataTypeSet.Contains(localDataType))
                                            {
                                                sTS_DataTypeSet.Add(localDataType);
                                                sTS_Root.AppendChild(dataTypeFragment);
                                            }
                                            xw.WriteElementString("BaseType", localDataType);
                                        }
                                        else
                                        {
                                            mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                            xw.WriteStartElement("BaseType");
                                            xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                            xw.WriteString(localDataType);
                                            xw.WriteEndElement();
                                        }

                                        // siInputOffs counts bytes, so BitOffs is the byte offset
                                        // times 8.
                                        UInt32 bitOffset = siInputOffs * 8;
                                        xw.WriteElementString("BitOffs", bitOffset.ToString());

                                        // This is the same target as the size added to the group
                                        // length, so both use the same bit count.
                                        bitSize = dt.GetBitSize(DataTypeConversionTarget.TcPlc30Defs_SfString);
                                        // The map is keyed by byte offset, which is why the group
                                        // port offsets multiply the key by 8.
                                        uncodedSafePhysInputsMap.Add(siInputOffs, alias);

                                        // For 8, 16 and 32-bit types the byte counter is rounded
                                        // up to a multiple of 8 after this symbol's BitOffs is
                                        // written. The rounding therefore moves the next symbol,
                                        // not this one. For example, 3 becomes 8, then 8 + 2 = 10
                                        // for a 16-bit type.
                                        switch(bitSize)
                                        {
                                            // Alignment applies only to exactly 8, 16 or 32 bits.
                                            // Other widths continue at the current byte.
                                            case 8:
                                            case 16:
                                            case 32:
                                                if ((siInputOffs % 8) > 0)
                                                {
                                                    siInputOffs = siInputOffs + 8U - (siInputOffs % 8U);
                                                }
                                                break;
                                            default:
                                                break;
                                        }

                                        // Advances by the size rounded to whole bytes. For
                                        // example, 9 bits advances by 2.
                                        siInputOffs += (bitSize + 7) / 8;
                                    }
                                }
                                catch
                                {
                                    throw new ArgumentException("ProcessImageSafetyPLCGraphicalEditor - DataArea - SafetyInputs - Alias Device - " + alias.SdsId + ".");
                                }

                                xw.WriteEndElement();
                            }

                            // Closes area 5.
                            xw.WriteEndElement();
                        }

                        // Output condition: at least one safe alias device with a safety-flagged
                        // output IO that has a data type.
                        if (safeAliasDevices.Count(alias => alias.IOs.Count(io =>
                                                                            io.Direction == IoDirection.Out &&
                                                                            (io.SafetyType &
                                                                             IoSafetyType.SafetyAny) != 0 &&
                                                                            !string.IsNullOrWhiteSpace(io.DataType)) > 0) > 0)
                        {
                            // Area 6 is of type Standard and holds the safe output symbols.
                            xw.WriteStartElement("DataArea");

                            xw.WriteStartElement("AreaNo");
                            xw.WriteAttributeString("AreaType", "Standard");
                            xw.WriteString("6");
                            xw.WriteEndElement();

                            xw.WriteElementString("Name", "SafetyOutputs");

                            xw.WriteElementString("ContextId", "1");

                            // Byte counter for the safe outputs, starting at 0.
                            UInt32 soOutputOffs = 0;
                            UInt32 bitSize;

                            foreach (SafetyAliasDevice alias in safeAliasDevices.Where(
                                alias => alias.IOs.Count(io =>
                                                        io.Direction == IoDirection.Out &&
                                                        (io.SafetyType &
                                                            IoSafetyType.SafetyAny) != 0 &&
                                                        !string.IsNullOrWhiteSpace(io.DataType)) > 0))
                            {
                                var dt = alias.DataType;

                                // Safe outputs use the SbString conversion, while inputs use
                                // SfString.
                                if (dt.CanGetBitSize(DataTypeConversionTarget.TcPlc30Defs_SbString))
                                {
                                    // Added per device before the try, as for inputs, so a device
                                    // without an XML name still counts.
                                    mByteSize_SafetyOutputsUncoded_Group += (dt.GetBitSize(DataTypeConversionTarget.TcPlc30Defs_SbString) + 7) / 8;
                                }

                                xw.WriteStartElement("Symbol");
                                // Safe output symbols are named by alias.Name.
                                xw.WriteElementString("Name", alias.Name);

                                try
                                {
                                    if (dt.CanGetXmlName(DataTypeConversionTarget.TcPlc30Defs_SbString))
                                    {
                                        Guid localDataTypeGuid = Guid.Empty;
                                        String localDataType = dt.GetXmlName(DataTypeConversionTarget.TcPlc30Defs_SbString, mTcTypeDictionary);

                                        if (dt.CanGetXmlDecl(DataTypeConversionTarget.TcPlc30Defs_SbString))
                                        {
                                            var dataTypeFragment = sTS_DataTypes.CreateDocumentFragment();
                                            dataTypeFragment.InnerXml = dt.GetXmlDecl(DataTypeConversionTarget.TcPlc30Defs_SbString, mTcTypeDictionary);
                                            if (!sTS_DataTypeSet.Contains(localDataType))
                                            {
                                                sTS_DataTypeSet.Add(localDataType);
                                                sTS_Root.AppendChild(dataTypeFragment);
                                            }
                                            xw.WriteElementString("BaseType", localDataType);
                                        }
                                        else
                                        {
                                            mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                            xw.WriteStartElement("BaseType");
                                            xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                            xw.WriteString(localDataType);
                                            xw.WriteEndElement();
                                        }

                                        // Converts the byte counter to a bit position. For
                                        // example, byte offset 10 gives BitOffs 80.
                                        UInt32 bitOffset = soOutputOffs * 8;
                                        xw.WriteElementString("BitOffs", bitOffset.ToString());

                                        bitSize = dt.GetBitSize(DataTypeConversionTarget.TcPlc30Defs_SbString);
                                        // Byte-offset key, as for inputs. Output port offsets
                                        // multiply it by 8.
                                        uncodedSafePhysOutputsMap.Add(soOutputOffs, alias);

                                        switch (bitSize)
                                        {
                                            case 8:
                                            case 16:
                                            case 32:
                                                if ((soOutputOffs % 8) > 0)
                                                {
                                                    // Same byte-counter rounding as for safe inputs.
                                                    soOutputOffs = soOutputOffs + 8U - (soOutputOffs % 8U);
                                                }
                                                break;
                                            default:
                                                break;
                                        }

                                        // Advances by whole bytes. For example, a 1-bit type moves
                                        // the counter by 1 and a 16-bit type by 2.
                                        soOutputOffs += (bitSize + 7) / 8;
                                    }
                                }
                                catch
                                {
                                    throw new ArgumentException("ProcessImageSafetyPLCGraphicalEditor - DataArea - SafetyOutputs - Alias Device - " + alias.SdsId + ".");
                                }

                                xw.WriteEndElement();
                            }

                            // Closes area 6.
                            xw.WriteEndElement();
                        }

                        // Uses the same input filter as SafetyInputs, so the n-th SafetyInputsMisc
                        // symbol belongs to the n-th SafetyInputs alias device.
                        if (safeAliasDevices.Count(alias => alias.IOs.Count(io =>
                                                                            io.Direction == IoDirection.In &&
                                                                            (io.SafetyType &
                                                                             IoSafetyType.SafetyAny) != 0 &&
                                                                            !string.IsNullOrWhiteSpace(io.DataType)) > 0) > 0)
                        {
                            // Area 7 is of type Standard and holds one coded-input symbol per
                            // device listed in SafetyInputs.
                            xw.WriteStartElement("DataArea");

                            xw.WriteStartElement("AreaNo");
                            xw.WriteAttributeString("AreaType", "Standard");
                            xw.WriteString("7");
                            xw.WriteEndElement();

                            xw.WriteElementString("Name", "SafetyInputsMisc");

                            xw.WriteElementString("ContextId", "1");

                            // counter numbers the Misc symbols. It advances for every device,
                            // including one without an XML name, so the numbering always follows
                            // iteration order.
                            UInt32 counter = 0;
                            foreach (SafetyAliasDevice alias in safeAliasDevices.Where(
                                alias => alias.IOs.Count(io =>
                                                        io.Direction == IoDirection.In &&
                                                        (io.SafetyType &
                                                            IoSafetyType.SafetyAny) != 0 &&
                                                        !string.IsNullOrWhiteSpace(io.DataType)) > 0))
                            {
                                SafetyAliasDeviceDataTypeExtDebug dt;
                                // The data type declared as SafetyAliasDeviceDataTypeExtDebug is
                                // always used, and in release mode the ExtRelease variant is
                                // assigned to it. Its size feeds the coded length, so the build
                                // mode changes the parameter values and the CRC.
                                if (mDebuggingMode)
                                {
                                    // The debug data type is built from the alias device and the
                                    // target configuration.
                                    dt = new SafetyAliasDeviceDataTypeExtDebug(alias, mTscSafetyPLC);
                                }
                                else
                                {
                                    dt = new SafetyAliasDeviceDataTypeExtRelease(alias, mTscSafetyPLC);
                                }

                                // The Misc size is added before the try and whether or not an XML
                                // name exists.
                                if (dt.CanGetBitSize(DataTypeConversionTarget.TcPlc30Defs_SfMisc))
                                {
                                    // Per-device byte rounding of the Misc size, summed into the
                                    // coded input length.
                                    mByteSize_SafetyInputsCoded_Group += (dt.GetBitSize(DataTypeConversionTarget.TcPlc30Defs_SfMisc) + 7) / 8;
                                }

                                xw.WriteStartElement("Symbol");
                                // Misc symbols are numbered from 0 in iteration order rather than
                                // named after the alias device.
                                xw.WriteElementString("Name", "SafetyInputsMisc" + counter);

                                try
                                {
                                    // Misc symbols get only a Name and, if available, a BaseType.
                                    // No BitOffs is written and no map entry is made.
                                    if (dt.CanGetXmlName(DataTypeConversionTarget.TcPlc30Defs_SfMisc))
                                    {
                                        Guid localDataTypeGuid = Guid.Empty;
                                        String localDataType = dt.GetXmlName(DataTypeConversionTarget.TcPlc30Defs_SfMisc, mTcTypeDictionary);

                                        if (dt.CanGetXmlDecl(DataTypeConversionTarget.TcPlc30Defs_SfMisc))
                                        {
                                            var dataTypeFragment = sTS_DataTypes.CreateDocumentFragment();
                                            // The Misc declarations join the same de-duplicated
                                            // type set as all other areas.
                                            dataTypeFragment.InnerXml = dt.GetXmlDecl(DataTypeConversionTarget.TcPlc30Defs_SfMisc, mTcTypeDictionary);
                                            if (!sTS_DataTypeSet.Contains(localDataType))
                                            {
                                                sTS_DataTypeSet.Add(localDataType);
                                                sTS_Root.AppendChild(dataTypeFragment);
                                            }
                                            xw.WriteElementString("BaseType", localDataType);
                                        }
                                        else
                                        {
                                            mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                            xw.WriteStartElement("BaseType");
                                            xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                            xw.WriteString(localDataType);
                                            xw.WriteEndElement();
                                        }
                                    }
                                }
                                catch
                                {
                                    throw new ArgumentException("ProcessImageSafetyPLCGraphicalEditor - DataArea - SafetyInputsMisc - Alias Device - " + alias.SdsId + ".");
                                }

                                xw.WriteEndElement();
                                // Incremented after every device, so the names form an unbroken
                                // sequence from 0.
                                counter++;
                            }

                            // Closes area 7.
                            xw.WriteEndElement();
                        }

                        // The same output filter as SafetyOutputs keeps the Misc symbols in the
                        // same order as the output alias devices.
                        if (safeAliasDevices.Count(alias => alias.IOs.Count(io =>
                                                                            io.Direction == IoDirection.Out &&
                                                                            (io.SafetyType &
                                                                             IoSafetyType.SafetyAny) != 0 &&
                                                                            !string.IsNullOrWhiteSpace(io.DataType)) > 0) > 0)
                        {
                            // Area 8 is of type Standard and holds one coded-output symbol per
                            // device listed in SafetyOutputs.
                            xw.WriteStartElement("DataArea");

                            xw.WriteStartElement("AreaNo");
                            xw.WriteAttributeString("AreaType", "Standard");
                            xw.WriteString("8");
                            xw.WriteEndElement();

                            xw.WriteElementString("Name", "SafetyOutputsMisc");

                            xw.WriteElementString("ContextId", "1");

                            // Numbering restarts at 0 for the output Misc symbols.
                            UInt32 counter = 0;
                            foreach (SafetyAliasDevice alias in safeAliasDevices.Where(
                                alias => alias.IOs.Count(io =>
                                                        io.Direction == IoDirection.Out &&
                                                        (io.SafetyType &
                                                            IoSafetyType.SafetyAny) != 0 &&
                                                        !string.IsNullOrWhiteSpace(io.DataType)) > 0))
                            {
                                // The debug or release variant is chosen the same way as for
                                // inputs, here with the SbMisc target.
                                SafetyAliasDeviceDataTypeExtDebug dt;
                                if (mDebuggingMode)
                                {
                                    dt = new SafetyAliasDeviceDataTypeExtDebug(alias, mTscSafetyPLC);
                                }
                                else
                                {
                                    dt = new SafetyAliasDeviceDataTypeExtRelease(alias, mTscSafetyPLC);
                                }

                                if (dt.CanGetBitSize(DataTypeConversionTarget.TcPlc30Defs_SbMisc))
                                {
                                    // Per-device byte rounding of the Misc output size.
                                    mByteSize_SafetyOutputsCoded_Group += (dt.GetBitSize(DataTypeConversionTarget.TcPlc30Defs_SbMisc) + 7) / 8;
                                }

                                xw.WriteStartElement("Symbol");
                                // Names run SafetyOutputsMisc0, SafetyOutputsMisc1 and so on.
                                xw.WriteElementString("Name", "SafetyOutputsMisc" + counter);

                                try
                                {
                                    if (dt.CanGetXmlName(DataTypeConversionTarget.TcPlc30Defs_SbMisc))
                                    {
                                        Guid localDataTypeGuid = Guid.Empty;
                                        String localDataType = dt.GetXmlName(DataTypeConversionTarget.TcPlc30Defs_SbMisc, mTcTypeDictionary);

                                        if (dt.CanGetXmlDecl(DataTypeConversionTarget.TcPlc30Defs_SbMisc))
                                        {
                                            var dataTypeFragment = sTS_DataTypes.CreateDocumentFragment();
                                            dataTypeFragment.InnerXml = dt.GetXmlDecl(DataTypeConversionTarget.TcPlc30Defs_SbMisc, mTcTypeDictionary);
                                            if (!sTS_DataTypeSet.Contains(localDataType))
                                            {
                                                sTS_DataTypeSet.Add(localDataType);
                                                sTS_Root.AppendChild(dataTypeFragment);
                                            }
                                            xw.WriteElementString("BaseType", localDataType);
                                        }
                                        else
                                        {
                                            mTcTypeDictionary.GetTypeGuid(localDataType, ref localDataTypeGuid);
                                            xw.WriteStartElement("BaseType");
                                            xw.WriteAttributeString("GUID", localDataTypeGuid.ToString());
                                            xw.WriteString(localDataType);
                                            xw.WriteEndElement();
                                        }
                                    }
                                }
                                catch
                                {
                                    throw new ArgumentException("ProcessImageSafetyPLCGraphicalEditor - DataArea - SafetyOutputsMisc - Alias Device - " + alias.SdsId + ".");
                                }

                                xw.WriteEndElement();
                                // Incremented after every device, including one that has no XML
                                // name.
                                counter++;
                            }

                            // Closes area 8.
                            xw.WriteEndElement();
                        }
                    }

                    // Closes DataAreas. From here on every size field and offset map is complete.
                    xw.WriteEndElement();
                    // The instance name is the group folder's relational name. This is the same
                    // name used to pick this group's function blocks.
                    xw.WriteElementString("InstanceName", groupFolder.GetRelationalName());
                    // The parent object id comes from the target system configuration.
                    xw.WriteElementString("ParentOTCID", mTscSafetyPLC.TargetSystemObjectId.ToString());
                    // Shared by every Value block below and overwritten by each one before it is
                    // used.
                    Int64 uncodedValue = 0;

                    // The values use the names the definitions registered. Each registered name
                    // except CRC gets its uncoded value here.
                    xw.WriteStartElement("ParameterValues");

                    // TraceLevelMax is given as enum text and stays out of the coded set.
                    xw.WriteStartElement("Value");
                    xw.WriteElementString("Name", "TraceLevelMax");
                    // TraceLevelMax is always written as tlVerbose and is not part of the coded
                    // set.
                    xw.WriteElementString("EnumText", "tlVerbose");
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    {
                        localParameterName = "ErrAckOffset";

                        // Only the first port of type ErrAck counts, and any further ports of that
                        // type are ignored. The model is cast to SafetyApplicationBase to reach
                        // the port list.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase) safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.ErrAck);

                        // With no ErrAck port, the offset keeps the value uncodedValue already
                        // holds at this point, which is its initial 0.
                        if (assignedAliasPort != null)
                        {
                            // The port is cast to TwinSAFEGroupAliasPortBase to read its sdsId,
                            // which resolves the alias device from the project's directory.
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            // The runtime type picks the map. StandardAliasDevice uses the
                            // standard input map, and anything else uses the safe input map.
                            if (ad is StandardAliasDevice)
                            {
                                // Standard-input keys are already bit offsets, so they are used
                                // unscaled. First throws InvalidOperationException when the
                                // referenced alias device never entered the map, for example when
                                // its data type had no XML name for this target.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedStandardInputsMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = kvp.Key;
                            }
                            else
                            {
                                // Lookup in the safe physical inputs area. Like the standard case,
                                // this throws if the alias device was not placed in that area.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedSafePhysInputsMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = (UInt32)(kvp.Key * 8);
                                // The safe-input map holds byte offsets, so the key is multiplied
                                // by 8 to give bits, and then the channel position is added. This
                                // assumes channelId starts at 1. For example, key 3 with channelId
                                // 10 gives 24 + 9 / 8 + 9 % 8 = 24 + 1 + 1 = 26. For channelId 1
                                // it gives 24.
                                uncodedValue += (UInt32)(assignedAliasPort.channelId - 1) / 8 + (UInt32)(assignedAliasPort.channelId - 1) % 8;
                            }
                        }

                        // Name and Value are written once the offset is known, inside the same
                        // Value element.
                        xw.WriteElementString("Name", localParameterName);
                        xw.WriteElementString("Value", uncodedValue.ToString());
                        // Stores the offset under the name that the definition registered with
                        // index 49.
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "ErrAckConnected";
                    xw.WriteElementString("Name", localParameterName);
                    // The port list is searched again. The Connected flag depends only on whether
                    // a port of this type exists.
                    if (((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.ErrAck) != null)
                    {
                        // Connected is TRUE exactly when the group has a port of the ErrAck type.
                        // It is not checked whether the referenced alias device exists.
                        xw.WriteElementString("EnumText", "TRUE");
                        uncodedValue = 1;
                    }
                    else
                    {
                        xw.WriteElementString("EnumText", "FALSE");
                        uncodedValue = 0;
                    }
                    // TRUE is stored as 1 and FALSE as 0 in the coded set.
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "IsErrAckStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        // Same first-port lookup as for the offset, so the flag and the offset
                        // describe the same port.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.ErrAck);
                        if (assignedAliasPort != null)
                        {
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            // Checks only the runtime type of the resolved device. No map lookup
                            // is made here.
                            if (ad is StandardAliasDevice)
                            {
                                // The flag depends only on the runtime type of the alias device
                                // the port references: StandardAliasDevice gives TRUE, and every
                                // other alias type gives FALSE.
                                xw.WriteElementString("EnumText", "TRUE");
                                uncodedValue = 1;
                            }
                            else
                            {
                                xw.WriteElementString("EnumText", "FALSE");
                                uncodedValue = 0;
                            }
                        }
                        else
                        {
                            // An unconnected port is reported as standard (TRUE). Only a port
                            // bound to a non-standard alias device gives FALSE.
                            xw.WriteElementString("EnumText", "TRUE");
                            uncodedValue = 1;
                        }
                        // Stored as 1 or 0 on the coded set.
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    {
                        localParameterName = "RunOffset";

                        // RunOffset is resolved from the first port of type RunStop.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase) safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.RunStop);

                        if (assignedAliasPort != null)
                        {
                            // The alias device is resolved by the port's sdsId, as for ErrAck.
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            if (ad is StandardAliasDevice)
                            {
                                // The Run port offset is looked up among inputs, like ErrAck. The
                                // ComErr, Fb and OutErr offsets below are looked up among outputs.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedStandardInputsMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = kvp.Key;
                            }
                            else
                            {
                                // Non-standard devices are looked up among the safe inputs. The
                                // bit offset uses the same channel arithmetic as ErrAck.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedSafePhysInputsMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = (UInt32)(kvp.Key * 8);
                                uncodedValue += (UInt32)(assignedAliasPort.channelId - 1) / 8 + (UInt32)(assignedAliasPort.channelId - 1) % 8;
                            }
                        }

                        xw.WriteElementString("Name", localParameterName);
                        xw.WriteElementString("Value", uncodedValue.ToString());
                        // Stores the Run offset under the name registered with index 50.
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "RunConnected";
                    xw.WriteElementString("Name", localParameterName);
                    // RunConnected is TRUE exactly when a RunStop port exists.
                    if (((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.RunStop) != null)
                    {
                        xw.WriteElementString("EnumText", "TRUE");
                        uncodedValue = 1;
                    }
                    else
                    {
                        xw.WriteElementString("EnumText", "FALSE");
                        uncodedValue = 0;
                    }
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "IsRunStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        // IsRunStandard applies the IsErrAckStandard rule to the RunStop port.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.RunStop);
                        if (assignedAliasPort != null)
                        {
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            if (ad is StandardAliasDevice)
                            {
                                xw.WriteElementString("EnumText", "TRUE");
                                uncodedValue = 1;
                            }
                            else
                            {
                                xw.WriteElementString("EnumText", "FALSE");
                                uncodedValue = 0;
                            }
                        }
                        else
                        {
                            xw.WriteElementString("EnumText", "TRUE");
                            uncodedValue = 1;
                        }
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    {
                        localParameterName = "ComErrOffset";

                        // ComErrOffset comes from the first port of type ComErr. Unlike ErrAck and
                        // Run, it reads the output maps.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase) safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.ComErr);

                        if (assignedAliasPort != null)
                        {
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            if (ad is StandardAliasDevice)
                            {
                                // Error signals are taken from the output maps, so the referenced
                                // alias device must have been placed in StandardOutputs or
                                // SafetyOutputs.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedStandardOutputMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = kvp.Key;
                            }
                            else
                            {
                                // Same bit arithmetic as the input case. The byte key times 8,
                                // plus (channelId - 1) / 8, plus (channelId - 1) % 8. For example,
                                // key 2 with channelId 3 gives 16 + 0 + 2 = 18.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedSafePhysOutputsMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = (UInt32)(kvp.Key * 8);
                                uncodedValue += (UInt32)(assignedAliasPort.channelId - 1) / 8 + (UInt32)(assignedAliasPort.channelId - 1) % 8;
                            }
                        }

                        xw.WriteElementString("Name", localParameterName);
                        xw.WriteElementString("Value", uncodedValue.ToString());
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "ComErrConnected";
                    xw.WriteElementString("Name", localParameterName);
                    // ComErrConnected is TRUE exactly when a ComErr port exists.
                    if (((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.ComErr) != null)
                    {
                        xw.WriteElementString("EnumText", "TRUE");
                        uncodedValue = 1;
                    }
                    else
                    {
                        xw.WriteElementString("EnumText", "FALSE");
                        uncodedValue = 0;
                    }
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "IsComErrStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        // IsComErrStandard follows the same rule as the other IsStandard flags: a
                        // standard device gives TRUE, any other device gives FALSE, and no port
                        // gives TRUE.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.ComErr);
                        if (assignedAliasPort != null)
                        {
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            if (ad is StandardAliasDevice)
                            {
                                xw.WriteElementString("EnumText", "TRUE");
                                uncodedValue = 1;
                            }
                            else
                            {
                                xw.WriteElementString("EnumText", "FALSE");
                                uncodedValue = 0;
                            }
                        }
                        else
                        {
                            xw.WriteElementString("EnumText", "TRUE");
                            uncodedValue = 1;
                        }
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    {
                        localParameterName = "FbErrOffset";

                        // FbErrOffset comes from the first port of type FbErr.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase) safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.FbErr);

                        if (assignedAliasPort != null)
                        {
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            if (ad is StandardAliasDevice)
                            {
                                // Standard-output keys are already bit offsets and are used as
                                // they are.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedStandardOutputMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = kvp.Key;
                            }
                            else
                            {
                                // Safe output lookup for the Fb port. It throws if the referenced
                                // device is not in SafetyOutputs.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedSafePhysOutputsMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = (UInt32)(kvp.Key * 8);
                                uncodedValue += (UInt32)(assignedAliasPort.channelId - 1) / 8 + (UInt32)(assignedAliasPort.channelId - 1) % 8;
                            }
                        }

                        xw.WriteElementString("Name", localParameterName);
                        xw.WriteElementString("Value", uncodedValue.ToString());
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "FbErrConnected";
                    xw.WriteElementString("Name", localParameterName);
                    // FbErrConnected is TRUE exactly when an FbErr port exists.
                    if (((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.FbErr) != null)
                    {
                        xw.WriteElementString("EnumText", "TRUE");
                        uncodedValue = 1;
                    }
                    else
                    {
                        xw.WriteElementString("EnumText", "FALSE");
                        uncodedValue = 0;
                    }
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "IsFbErrStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        // IsFbErrStandard uses the same three-way rule, applied to the FbErr port.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.FbErr);
                        if (assignedAliasPort != null)
                        {
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            if (ad is StandardAliasDevice)
                            {
                                xw.WriteElementString("EnumText", "TRUE");
                                uncodedValue = 1;
                            }
                            else
                            {
                                xw.WriteElementString("EnumText", "FALSE");
                                uncodedValue = 0;
                            }
                        }
                        else
                        {
                            xw.WriteElementString("EnumText", "TRUE");
                            uncodedValue = 1;
                        }
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    {
                        localParameterName = "OutErrOffset";

                        // OutErrOffset comes from the first port of type OutErr.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase) safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.OutErr);

                        if (assignedAliasPort != null)
                        {
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            if (ad is StandardAliasDevice)
                            {
                                // First throws when the referenced standard device was never
                                // placed in StandardOutputs.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedStandardOutputMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = kvp.Key;
                            }
                            else
                            {
                                // Safe output lookup for the OutError port, using the same bit
                                // arithmetic as the other safe offsets.
                                KeyValuePair<UInt32, AliasDevice> kvp = uncodedSafePhysOutputsMap.First(p => p.Value.SdsId == ad.SdsId);
                                uncodedValue = (UInt32)(kvp.Key * 8);
                                uncodedValue += (UInt32)(assignedAliasPort.channelId - 1) / 8 + (UInt32)(assignedAliasPort.channelId - 1) % 8;
                            }
                        }

                        xw.WriteElementString("Name", localParameterName);
                        xw.WriteElementString("Value", uncodedValue.ToString());
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "OutErrConnected";
                    xw.WriteElementString("Name", localParameterName);
                    // OutErrConnected is TRUE exactly when an OutErr port exists.
                    if (((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.OutErr) != null)
                    {
                        xw.WriteElementString("EnumText", "TRUE");
                        uncodedValue = 1;
                    }
                    else
                    {
                        xw.WriteElementString("EnumText", "FALSE");
                        uncodedValue = 0;
                    }
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "IsOutErrStandard";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        // IsOutErrStandard uses the same three-way rule, applied to the OutErr
                        // port.
                        FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPort assignedAliasPort = ((FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationBase)safetyApplication).TwinSAFEGroupAliasPorts.FirstOrDefault(p => p.Type == FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType.OutErr);
                        if (assignedAliasPort != null)
                        {
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(((FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortBase)assignedAliasPort).sdsId);
                            if (ad is StandardAliasDevice)
                            {
                                xw.WriteElementString("EnumText", "TRUE");
                                uncodedValue = 1;
                            }
                            else
                            {
                                xw.WriteElementString("EnumText", "FALSE");
                                uncodedValue = 0;
                            }
                        }
                        else
                        {
                            xw.WriteElementString("EnumText", "TRUE");
                            uncodedValue = 1;
                        }
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "TwinSAFEGroupInfoDataLength";
                    xw.WriteElementString("Name", localParameterName);
                    {
                        // Built from the group model and the target configuration. Only its
                        // TcPlcTwinSafeInfoStruct bit size is used here.
                        GroupInfoTargetSystemDependent groupInfo = new GroupInfoTargetSystemDependent(safetyApplication, mTscSafetyPLC);
                        if (groupInfo.CanGetBitSize(DataTypeConversionTarget.TcPlcTwinSafeInfoStruct))
                        {
                            // Rounds bits up to whole bytes. For example, 17 bits gives (17 + 7) /
                            // 8 = 3. When the size is not available for this target, the length is
                            // 0.
                            uncodedValue = (groupInfo.GetBitSize(DataTypeConversionTarget.TcPlcTwinSafeInfoStruct) + 7) / 8;
                        }
                        else
                        {
                            uncodedValue = 0;
                        }
                        // Written as decimal text and then stored on the coded set under the same
                        // name.
                        xw.WriteElementString("Value", uncodedValue.ToString());
                        codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    }
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "MapDiag";
                    // Convert.ToInt64 maps true to 1 and false to 0. The EnumText line writes the
                    // same flag as "TRUE" or "FALSE".
                    uncodedValue = Convert.ToInt64(safetyApplication.MapDiag);
                    xw.WriteElementString("Name", localParameterName);
                    // bool.ToString gives True or False, and ToUpper turns that into TRUE or
                    // FALSE.
                    xw.WriteElementString("EnumText", safetyApplication.MapDiag.ToString().ToUpper());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "MapState";
                    uncodedValue = Convert.ToInt64(safetyApplication.MapState);
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("EnumText", safetyApplication.MapState.ToString().ToUpper());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "FunctionBlockInfoDataLength";
                    // Bit sizes of this group's function block info structs are summed first and
                    // rounded to bytes once. For example, three blocks of 12 bits give 36 bits,
                    // which becomes 5 bytes, not 3 × 2 = 6. Blocks whose size is unavailable add
                    // nothing.
                    uncodedValue = (UInt32)fblocks.Where(fb => mSafetyDsl.GetModelName(fb.Network.SafetyApplication) == groupFolder.GetRelationalName()).Where(fb => new FbInfoTargetSystemDependent(fb.FunctionBlock, mTscSafetyPLC).CanGetBitSize(DataTypeConversionTarget.TcPlcTwinSafeInfoVar)).Sum(fb => new FbInfoTargetSystemDependent(fb.FunctionBlock, mTscSafetyPLC).GetBitSize(DataTypeConversionTarget.TcPlcTwinSafeInfoVar));
                    // Integer division rounds the summed bits up to whole bytes, and 0 bits stays
                    // 0.
                    uncodedValue = (uncodedValue + 7) / 8;
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "StandardInputsLength";
                    // mBitSize_StandardInput_Group is accumulated while the StandardInputs data
                    // area is written, so the data areas must be emitted before this value. For
                    // example, 13 bits gives 2 bytes.
                    uncodedValue = (mBitSize_StandardInput_Group + 7) / 8;
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "StandardOutputsLength";
                    // Filled while writing the StandardOutputs area. If that area was skipped, the
                    // field keeps whatever it held before this call.
                    uncodedValue = (mBitSize_StandardOutput_Group + 7) / 8;
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "SafetyInputsUncodedLength";
                    // Already a byte count. Each safe input alias device added its own size
                    // rounded up to whole bytes while SafetyInputs was written.
                    uncodedValue = mByteSize_SafetyInputsUncoded_Group;
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "SafetyOutputsUncodedLength";
                    // Already a byte count, summed per device while SafetyOutputs was written.
                    uncodedValue = mByteSize_SafetyOutputsUncoded_Group;
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "SafetyInputsCodedLength";
                    // Summed from the Misc data types, which depend on the debugging mode, so the
                    // coded lengths differ between debug and release builds.
                    uncodedValue = mByteSize_SafetyInputsCoded_Group;
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "SafetyOutputsCodedLength";
                    // Summed from the SbMisc sizes while SafetyOutputsMisc was written, so it
                    // depends on the debugging mode.
                    uncodedValue = mByteSize_SafetyOutputsCoded_Group;
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "NumberOfStandardInputs";
                    // Reset here because uncodedValue still holds the previous parameter's value.
                    uncodedValue = 0;
                    // For example, two standard devices with 3 and 0 typed input IOs give a count
                    // of 3.
                    foreach (StandardAliasDevice alias in standardAliasDevices)
                    {
                        // Counts only standard input IOs with a non-blank data type. This is the
                        // same filter that numbers the DataType_n sub-items, so the count equals
                        // the number of sub-items except when there are none.
                        uncodedValue += alias.IOs.Count(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In);
                    }
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "NumberOfStandardOutputs";
                    uncodedValue = 0;
                    // Same count for outputs. A device with only untyped outputs adds 0 here even
                    // though it has a StandardOutputs symbol.
                    foreach (StandardAliasDevice alias in standardAliasDevices)
                    {
                        uncodedValue += alias.IOs.Count(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out);
                    }
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    {
                        // The numbering here must match the definition loop for
                        // StandardInputElements. Both walk standardAliasDevices and the same IO
                        // filter in the same order, so DataType_n names the same IO in the
                        // definition and in the values.
                        Int32 i = 1;

                        foreach (StandardAliasDevice alias in standardAliasDevices)
                        {
                            foreach (var io in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                            {
                                xw.WriteStartElement("Value");
                                localParameterName = "StandardInputElements.DataType_" + i;
                                xw.WriteElementString("Name", localParameterName);
                                // The value is whatever ConvertIoDataTypeStringToIntRepresentation
                                // returns for the IO's type string.
                                uncodedValue = ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                                xw.WriteElementString("Value", uncodedValue.ToString());
                                codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                                // Each element type is stored twice: as a member of the main coded
                                // set, and in the dedicated coded element set under the short name
                                // DataType_n.
                                codedStandardInputElementsParameter.SetUncodedValue("DataType_" + i.ToString(), uncodedValue);
                                xw.WriteEndElement();
                                i++;
                            }
                        }
                        // With no standard inputs, one placeholder element DataType_1 is written
                        // with the BIT type. This pairs with the placeholder sub-item in the
                        // parameter definition, so the parameter always has at least one element.
                        if (i == 1)
                        {
                            xw.WriteStartElement("Value");
                            localParameterName = "StandardInputElements.DataType_" + i;
                            xw.WriteElementString("Name", localParameterName);
                            // The placeholder uses the BIT type string in place of an IO's type.
                            uncodedValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                            xw.WriteElementString("Value", uncodedValue.ToString());
                            codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                            codedStandardInputElementsParameter.SetUncodedValue("DataType_" + i.ToString(), uncodedValue);
                            xw.WriteEndElement();
                        }
                    }

                    {
                        // Output numbering restarts at 1 to match the StandardOutputElements
                        // definition loop.
                        Int32 i = 1;
                        
                        foreach (StandardAliasDevice alias in standardAliasDevices)
                        {
                            // Same filter and order as the output definition loop, so DataType_n
                            // names the same IO in both places.
                            foreach (var io in alias.IOs.Where(io => !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                            {
                                xw.WriteStartElement("Value");
                                localParameterName = "StandardOutputElements.DataType_" + i;
                                xw.WriteElementString("Name", localParameterName);
                                uncodedValue = ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                                xw.WriteElementString("Value", uncodedValue.ToString());
                                codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                                // Also stored under DataType_n in the output element set.
                                codedStandardOutputElementsParameter.SetUncodedValue("DataType_" + i.ToString(), uncodedValue);
                                xw.WriteEndElement();
                                i++;
                            }
                        }
                        // Placeholder for an empty output list. It must stay in step with the
                        // placeholder sub-item written for StandardOutputElements.
                        if (i == 1)
                        {
                            xw.WriteStartElement("Value");
                            localParameterName = "StandardOutputElements.DataType_" + i;
                            xw.WriteElementString("Name", localParameterName);
                            uncodedValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                            xw.WriteElementString("Value", uncodedValue.ToString());
                            codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                            codedStandardOutputElementsParameter.SetUncodedValue("DataType_" + i.ToString(), uncodedValue);
                            xw.WriteEndElement();
                        }
                    }

                    xw.WriteStartElement("Value");
                    localParameterName = "NumberOfSafeConnections";
                    // Counts every safe alias device of the group, including ones with no
                    // data-typed input or output that appear in no safety data area.
                    uncodedValue = (UInt32)safeAliasDevices.Count;
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    codedParameters.SetUncodedValue(localParameterName, uncodedValue);
                    xw.WriteEndElement();

                    xw.WriteStartElement("Value");
                    localParameterName = "CRC";
                    // The CRC is taken over every uncoded value set on codedParameters above, so
                    // it must stay after the last SetUncodedValue call. CRC itself is never passed
                    // to SetUncodedValue, so the checksum does not cover its own value.
                    uncodedValue = codedParameters.CalculateUncodedParametersCrc();
                    // CRC is written as a plain decimal value inside ParameterValues.
                    xw.WriteElementString("Name", localParameterName);
                    xw.WriteElementString("Value", uncodedValue.ToString());
                    xw.WriteEndElement();

                    // The coded value blocks are written after the CRC, so they reflect the
                    // complete set of uncoded values, including the element data types.
                    WriteCodedParameterValues(xw, codedParameters);
                    // Input element values are written under
                    // CodedParameters_StandardInputElements, the name defined with index 116.
                    WriteCodedParameterValues(xw, codedStandardInputElementsParameter, "CodedParameters_StandardInputElements");
                    // Output element values are written under
                    // CodedParameters_StandardOutputElements, the name defined with index 117.
                    WriteCodedParameterValues(xw, codedStandardOutputElementsParameter, "CodedParameters_StandardOutputElements");

                    // Closes ParameterValues.
                    xw.WriteEndElement();
                    // Closes Module.
                    xw.WriteEndElement();
                // Closes TcModuleInstance.
                xw.WriteEndElement();
                // Ends the document. The using block then disposes the writer and flushes the text
                // into stb.
                xw.WriteEndDocument();
            }

            // add datatypes element
            var resultXmlDocument = new XmlDocument();
            // Reloaded so the declaration and the DataTypes placeholder can be edited as nodes.
            resultXmlDocument.LoadXml(stb.ToString());
            // The writer targets a StringBuilder, so its declaration names utf-16. Setting the
            // declaration's text here makes the returned string declare utf-8 instead, even though
            // it is still a .NET string.
            resultXmlDocument.FirstChild.InnerText = "version=\"1.0\" encoding=\"utf-8\"";
            (resultXmlDocument.SelectSingleNode("TcModuleInstance") as XmlElement).FirstChild.InnerXml = sTS_Root.InnerXml;


            // Returns the serialized document, including the rewritten declaration and the spliced
            // data types.
            return resultXmlDocument.InnerXml;
        }
    }
}
